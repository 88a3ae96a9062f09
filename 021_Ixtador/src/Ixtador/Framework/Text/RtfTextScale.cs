/*
 * Rewrites an RTF string in three steps: it parses the string into one CharacterSetting per
 * character or variable plus a sorted list of indent positions, changes those settings, and
 * rebuilds RTF from them with RtfGenerator. Each public method creates an RtfParser, attaches the
 * three handlers and calls Parse. The handlers fill listSetting slot by slot, with each new slot
 * cloning the one before it so that formatting carries forward, while state changes edit the
 * setting at the current position. The method then scales, renames the font, resets the height or
 * replaces the text, and hands the list and the indents to the generator. No field is reset
 * between calls, so a second call on the same instance starts from the settings and indents that
 * the first call left behind.
 */
namespace Ixtador.Framework.Text
{
    using System;
    using System.Collections.Generic;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Hatch;
    using System.Drawing;
    using Ixtador.Framework.Util;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// 지정한 Rtf 문자열을 Rtf 파서를 이용하여 반복 분석한뒤 문자열의 배율, 폰트명, 문자열의 높이, 해치 패턴 스케일 팩터를 변경하여 Rtf 문자열을 생성하는 클래스입니다.
    /// </summary>
    public class RtfTextScale
    {
        /// <summary>
        /// This is the slot where the next character or variable setting is stored, and it equals
        /// the number stored so far. It also decides which setting state changes modify.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// This is the base setting while no character has been recorded yet; state changes that
        /// come before any text are applied here.
        /// </summary>
        private CharacterSetting currentSetting = null;
        /// <summary>
        /// Holds one setting per parsed character or variable, in text order. The generator builds
        /// the output from this list.
        /// </summary>
        private List<CharacterSetting> listSetting = new List<CharacterSetting>();
        /// <summary>
        /// Holds the indent positions reported by the parser, kept sorted in ascending order and
        /// handed to the generator as its IndentPosition list.
        /// </summary>
        private List<float> indentPosition = new List<float>();

        /// <summary>
        /// 생성자
        /// </summary>
        public RtfTextScale()
        {
            currentSetting = new CharacterSetting();
        }

        #region Event Handlers

        /// <summary>
        /// A variable takes one slot, like a single character. Its setting is a clone of the
        /// setting at the previous position, marked as a variable and given the variable's name.
        /// </summary>
        private void Parser_OnVariableAppend(object sender, VariableAppendEventArgs e)
        {
            string variableName = e.VariableName;

            CharacterSetting baseSetting = this.CheckAndGetCurrentSetting();
            CharacterSetting newCharacterSetting = baseSetting.Clone();
            // When the clone comes back without a hatch pattern list, it takes the base setting's
            // list object, so both settings then share one list.
            if (newCharacterSetting.HatchPatterns == null)
            {
                newCharacterSetting.HatchPatterns = baseSetting.HatchPatterns;
            }
            newCharacterSetting.IsVariable = true;
            newCharacterSetting.VariableName = variableName;
            IndexHelper.SetCharacterSetting(listSetting, currentIndex, newCharacterSetting);
            currentIndex += 1;
        }

        /// <summary>
        /// Applies a parsed formatting change to the setting returned by CheckAndGetCurrentSetting.
        /// Every later character or variable clones the setting before it, so the change carries
        /// forward to the text that follows.
        /// </summary>
        private void Parser_OnTextStateChange(object sender, TextStateChangeEventArgs e)
        {
            TextStateProperty str = e.TextProperty;
            object param = e.PropertyValueObject;

            CharacterSetting baseSetting = this.CheckAndGetCurrentSetting();

            // The value's runtime type must match the cast in its case; otherwise an
            // InvalidCastException is thrown.
            switch (str)
            {
                case (TextStateProperty.Extender):
                    IPropertyExtender extender = (IPropertyExtender)param;
                    baseSetting.Extender = extender;
                    break;
                case (TextStateProperty.FontFace):
                    string font = (string)param;
                    baseSetting.FontFace = font;
                    break;
                case (TextStateProperty.FontStyle):
                    FontStyle ftStyle = (FontStyle)param;
                    baseSetting.FontStyle = ftStyle;
                    break;
                case (TextStateProperty.AutoKerning):
                    bool isAutoKerning = (bool)param;
                    baseSetting.AutoKerning = isAutoKerning;
                    break;
                case (TextStateProperty.MarkingOrder):
                    MarkingOrder mo = (MarkingOrder)param;
                    baseSetting.MarkingOrder = mo;
                    break;
                case (TextStateProperty.BackwardCharacter):
                    bool ib = (bool)param;
                    baseSetting.BackwardCharacter = ib;
                    break;
                case (TextStateProperty.CharacterObliqueAngle):
                    float oa = (float)param;
                    baseSetting.CharacterObliqueAngle = oa;
                    break;
                case (TextStateProperty.CharacterRotation):
                    float rot = (float)param;
                    baseSetting.CharacterRotation = rot;
                    break;
                case (TextStateProperty.CharacterScaleX):
                    float scx = (float)param;
                    baseSetting.CharacterScaleX = scx;
                    break;
                case (TextStateProperty.CharacterScaleY):
                    float scy = (float)param;
                    baseSetting.CharacterScaleY = scy;
                    break;
                case (TextStateProperty.ScriptMode):
                    TextScript scrMode = (TextScript)param;
                    baseSetting.ScriptMode = scrMode;
                    break;
                case (TextStateProperty.SubscriptOffsetScale):
                    float soScale = (float)param;
                    baseSetting.SubscriptOffsetScale = soScale;
                    break;
                case (TextStateProperty.SubscriptScale):
                    float sScale = (float)param;
                    baseSetting.SubscriptScale = sScale;
                    break;
                case (TextStateProperty.SuperscriptOffsetScale):
                    float scOff = (float)param;
                    baseSetting.SuperscriptOffsetScale = scOff;
                    break;
                case (TextStateProperty.SuperscriptScale):
                    float spScale = (float)param;
                    baseSetting.SuperscriptScale = spScale;
                    break;
                case (TextStateProperty.TextHeight):
                    float ht = (float)param;
                    baseSetting.TextHeight = ht;
                    break;
                case (TextStateProperty.UpsideDownCharacter):
                    bool isUpsidedown = (bool)param;
                    baseSetting.UpsideDownCharacter = isUpsidedown;
                    break;
                // Each position is added and the list is re-sorted, so positions stay ascending
                // whatever order the parser reports them in. Duplicates are kept.
                case (TextStateProperty.IndentPosition):
                    float posIndent = (float)param;
                    indentPosition.Add(posIndent);
                    indentPosition.Sort();
                    break;
                case (TextStateProperty.IndentPositionsClear):
                    indentPosition.Clear();
                    break;
                case (TextStateProperty.HorizontalCharGap):
                    float cgap = (float)param;
                    baseSetting.CharHorizontalGap = cgap;
                    break;
                // Clears the list in place, which also empties it for any other setting that
                // shares the same list object.
                case (TextStateProperty.HatchPatternClear):
                    baseSetting.HatchPatterns.Clear();
                    break;
                // Patterns are appended to the existing list rather than replacing it, so
                // successive events accumulate until a clear event arrives.
                case (TextStateProperty.HatchPatterns):
                    List<HatchPattern> hatchPatterns = (List<HatchPattern>)param;
                    baseSetting.HatchPatterns.AddRange(hatchPatterns);
                    break;

                // These paragraph-level and box-level properties are not stored in any setting or
                // list here, so this class does not pass them to the generator.
                case (TextStateProperty.LineSpaceStyle):
                case (TextStateProperty.LineSpace):
                case (TextStateProperty.IncludeBorder):
                case (TextStateProperty.HorizontalAlignment):
                case (TextStateProperty.VerticalAlignment):
                case (TextStateProperty.WordWrapping):
                case (TextStateProperty.TextBoxWidth):
                case (TextStateProperty.TextBoxHeight):
                default:
                    break;
            }
        }

        /// <summary>
        /// Splits the appended run into characters and gives each its own slot, cloned from the
        /// previous slot. For "ab" with currentIndex at 0, 'a' clones currentSetting into slot 0,
        /// then 'b' clones slot 0 into slot 1, and currentIndex ends at 2.
        /// </summary>
        private void Parser_OnTextAppend(object sender, TextAppendEventArgs e)
        {
            string text = e.Text;

            for (int i = 0; i < text.Length; i++)
            {
                CharacterSetting baseSetting = this.CheckAndGetCurrentSetting();
                CharacterSetting newCharacterSetting = baseSetting.Clone();
                if (newCharacterSetting.HatchPatterns == null)
                {
                    newCharacterSetting.HatchPatterns = baseSetting.HatchPatterns;
                }
                newCharacterSetting.Character = text[i];
                IndexHelper.SetCharacterSetting(listSetting, currentIndex, newCharacterSetting);
                currentIndex += 1;
            }
        }

        #endregion

        #region Setting Helpers

        /// <summary>
        /// 현재 위치의 문자 설정을 가져옵니다.
        /// </summary>
        /// <returns>현재 문자 설정</returns>
        private CharacterSetting CheckAndGetCurrentSetting()
        {
            // Before any slot is filled there is no previous character, so the standalone initial
            // setting is used instead.
            if (currentIndex == 0)
            {
                return currentSetting;
            }

            // Relies on SetCharacterSetting having filled the slot just before currentIndex.
            return listSetting[currentIndex - 1];
        }

        /// <summary>
        /// 문자 간격과 해치 패턴 또는 인덴트 위치에 스케일을 적용합니다.
        /// </summary>
        /// <param name="scaleFactor">스케일 조절 팩터</param>
        /// <param name="isHatchPatternNeedToScale">해치 패턴 스케일 여부</param>
        private void ScaleSetting(float scaleFactor, bool isHatchPatternNeedToScale)
        {
            // The sign is dropped, so a factor of -2 scales by 2.
            float scale = Math.Abs(scaleFactor);
            // The two paths are exclusive. With hatch scaling, character gaps and hatch patterns
            // are scaled and indents are left alone; without it, only the indent positions are
            // scaled. Text height is unchanged on both paths.
            if (isHatchPatternNeedToScale)
            {
                this.ScaleCharacterGapAndHatchPatterns(scale);
                return;
            }
            ScaleIndentPositions(scale);
        }

        /// <summary>
        /// 글자 높이, 문자 간격, 해치 패턴, 인덴트 위치에 스케일을 적용합니다.
        /// </summary>
        /// <param name="scaleFactor">스케일 조절 팩터</param>
        private void ScaleSetting(float scaleFactor)
        {
            // For example, a factor of -1.5 gives a scale of 1.5. A height of 10 becomes 15, a gap
            // of 2 becomes 3, an indent at 20 becomes 30, and each hatch pattern receives
            // Scale(1.5).
            float scale = Math.Abs(scaleFactor);
            for (int i = 0; i < listSetting.Count; i++)
            {
                CharacterSetting setting = listSetting[i];
                setting.TextHeight = setting.TextHeight * scale;
                setting.CharHorizontalGap = setting.CharHorizontalGap * scale;
                // Expects every setting to hold a hatch pattern list; a null list throws here.
                for (int j = 0; j < setting.HatchPatterns.Count; j++)
                {
                    setting.HatchPatterns[j].Scale(scale);
                }
            }

            for (int i = 0; i < indentPosition.Count; i++)
            {
                indentPosition[i] = indentPosition[i] * scale;
            }
        }

        /// <summary>
        /// 문자 간격과 해치 패턴에 스케일을 적용합니다.
        /// </summary>
        /// <param name="scale">스케일</param>
        private void ScaleCharacterGapAndHatchPatterns(float scale)
        {
            for (int i = 0; i < listSetting.Count; i++)
            {
                CharacterSetting setting = listSetting[i];
                setting.CharHorizontalGap = setting.CharHorizontalGap * scale;
                // Like the full scaling, this expects each setting to have a non-null hatch
                // pattern list.
                for (int j = 0; j < setting.HatchPatterns.Count; j++)
                {
                    setting.HatchPatterns[j].Scale(scale);
                }
            }
        }

        /// <summary>
        /// 인덴트 위치에 스케일을 적용합니다.
        /// </summary>
        /// <param name="scale">스케일</param>
        private void ScaleIndentPositions(float scale)
        {
            for (int i = 0; i < indentPosition.Count; i++)
            {
                indentPosition[i] = indentPosition[i] * scale;
            }
        }

        #endregion

        #region Text Scale Method

        /// <summary>
        /// 스캐일이 적용된 Rtf 문자열을 생성합니다.
        /// </summary>
        /// <param name="rtfText"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="isHatchPatternNeedToScale"></param>
        /// <returns></returns>
        public string FindScaledText(string rtfText, float scaleFactor, bool isHatchPatternNeedToScale)
        {
            // The handlers must be attached before Parse, because the parse fills listSetting and
            // indentPosition through them.
            RtfParser parser = RtfParser.CreateInstance();

            parser.OnTextAppend += new EventHandler<TextAppendEventArgs>(this.Parser_OnTextAppend);
            parser.OnTextStateChange += new EventHandler<TextStateChangeEventArgs>(this.Parser_OnTextStateChange);
            parser.OnVariableAppend += new EventHandler<VariableAppendEventArgs>(this.Parser_OnVariableAppend);

            parser.Parse(rtfText);

            // Scaling runs only after the whole text has been parsed, so every recorded setting is
            // scaled exactly once.
            this.ScaleSetting(scaleFactor, isHatchPatternNeedToScale);

            RtfGenerator g = RtfGenerator.CreateInstance();

            // The generator receives this instance's own indent list, already scaled.
            g.IndentPosition = indentPosition;

            return g.Generate(listSetting);
        }

        /// <summary>
        /// 스캐일이 적용된 Rtf 문자열을 생성합니다.
        /// </summary>
        /// <param name="rtfText">rtf 문자열</param>
        /// <param name="scaleFactor">스케일 조절 팩터</param>
        /// <returns>스케일이 적용된 rtf 문자열</returns>
        public string FindScaledText(string rtfText, float scaleFactor)
        {
            RtfParser parser = RtfParser.CreateInstance();

            parser.OnTextAppend += new EventHandler<TextAppendEventArgs>(this.Parser_OnTextAppend);
            parser.OnTextStateChange += new EventHandler<TextStateChangeEventArgs>(this.Parser_OnTextStateChange);
            parser.OnVariableAppend += new EventHandler<VariableAppendEventArgs>(this.Parser_OnVariableAppend);

            parser.Parse(rtfText);

            // This overload scales heights, gaps, hatch patterns and indents together.
            this.ScaleSetting(scaleFactor);

            RtfGenerator g = RtfGenerator.CreateInstance();

            g.IndentPosition = indentPosition;

            return g.Generate(listSetting);
        }

        /// <summary>
        /// 폰트 문자열을 변경된 rtf 문자열을 생성합니다.
        /// </summary>
        /// <param name="rtfText">rtf 문자열</param>
        /// <param name="fontFaceName">폰트 이름</param>
        /// <returns>폰트 이름이 변경된 rtf 문자열</returns>
        public string GenerateRtfTextWithFontFaceName(string rtfText, string fontFaceName)
        {
            RtfParser parser = RtfParser.CreateInstance();

            parser.OnTextAppend += new EventHandler<TextAppendEventArgs>(this.Parser_OnTextAppend);
            parser.OnTextStateChange += new EventHandler<TextStateChangeEventArgs>(this.Parser_OnTextStateChange);
            parser.OnVariableAppend += new EventHandler<VariableAppendEventArgs>(this.Parser_OnVariableAppend);

            parser.Parse(rtfText);

            // Overwrites the font face of every recorded setting, so any font changes inside the
            // input are replaced by the single given name.
            foreach (CharacterSetting setting in listSetting)
            {
                setting.FontFace = fontFaceName;
            }

            RtfGenerator g = RtfGenerator.CreateInstance();

            g.IndentPosition = indentPosition;

            return g.Generate(listSetting);
        }

        /// <summary>
        /// 글자 높이가 변경된 rtf 문자열을 생성합니다.
        /// </summary>
        /// <param name="rtfText"></param>
        /// <param name="textHeight"></param>
        /// <returns></returns>
        public string GenerateRtfTextWithTextHeight(string rtfText, float textHeight)
        {
            RtfParser parser = RtfParser.CreateInstance();

            parser.OnTextAppend += new EventHandler<TextAppendEventArgs>(this.Parser_OnTextAppend);
            parser.OnTextStateChange += new EventHandler<TextStateChangeEventArgs>(this.Parser_OnTextStateChange);
            parser.OnVariableAppend += new EventHandler<VariableAppendEventArgs>(this.Parser_OnVariableAppend);

            parser.Parse(rtfText);

            // Sets the same absolute height on every setting instead of scaling it; gaps, hatch
            // patterns and indents are left as parsed.
            foreach (CharacterSetting cs in listSetting)
            {
                cs.TextHeight = textHeight;
            }

            RtfGenerator g = RtfGenerator.CreateInstance();

            g.IndentPosition = indentPosition;
            
            return g.Generate(listSetting);
        }

        /// <summary>
        /// 글자 내용이 교체된 rtf 문자열을 생성합니다
        /// </summary>
        /// <param name="rtfText"></param>
        /// <param name="textToSet"></param>
        /// <returns></returns>
        public string GenerateRtfTextWithText(string rtfText, string textToSet)
        {
            RtfParser parser = RtfParser.CreateInstance();
            parser.OnTextAppend += new EventHandler<TextAppendEventArgs>(this.Parser_OnTextAppend);
            parser.OnTextStateChange += new EventHandler<TextStateChangeEventArgs>(this.Parser_OnTextStateChange);
            parser.OnVariableAppend += new EventHandler<VariableAppendEventArgs>(this.Parser_OnVariableAppend);
            parser.Parse(rtfText);

            // set text
            if (listSetting.Count > 1)
            {
                // With two or more parsed settings, a clone of the second setting becomes the
                // template for the new text and the parsed settings are discarded. With zero or
                // one, the list is kept and the new characters are added after it, using
                // currentSetting as the template.
                currentSetting = listSetting[1].Clone();
                listSetting.Clear();
            }

            char[] chars = textToSet.ToCharArray();
            // Every new character clones the same template, so the whole replacement text shares
            // one formatting. Unlike the parse handlers, this loop appends with Add and does not
            // advance currentIndex.
            for (int i = 0; i < chars.Length; i++)
            {
                char ch = chars[i];
                CharacterSetting cs = currentSetting.Clone();
                cs.Character = ch;
                if (cs.HatchPatterns == null)
                {
                    cs.HatchPatterns = currentSetting.HatchPatterns;
                }
                listSetting.Add(cs);
            }

            RtfGenerator g = RtfGenerator.CreateInstance();

            g.IndentPosition = indentPosition;
            return g.Generate(listSetting);
        }

        /// <summary>
        /// The decimal factor is cast to float before scaling, so any precision beyond float is
        /// lost.
        /// </summary>
        public string Scale(string rtfText, decimal scaleFactor, bool isHatchPatternNeedToScale) { return FindScaledText(rtfText, (float)scaleFactor, isHatchPatternNeedToScale); }
        /// <summary>
        /// Runs the overload that scales heights, gaps, hatch patterns and indents together.
        /// </summary>
        public string ScaleWithoutHatchFont(string rtfText, decimal scaleFactor) { return FindScaledText(rtfText, (float)scaleFactor); }
        public string SetText(string rtfText, string textToSet) { return GenerateRtfTextWithText(rtfText, textToSet); }
        public string SetFontFaceName(string rtfText, string fontFaceName) { return GenerateRtfTextWithFontFaceName(rtfText, fontFaceName); }
        public string SetTextHeight(string rtfText, float textHeight) { return GenerateRtfTextWithTextHeight(rtfText, textHeight); }
        #endregion
    }
}
