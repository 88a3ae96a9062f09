/*
 * Turns an MTEXT string with inline format codes into a flat list of per-character settings, and
 * measures its line heights. ProcessMtext is the entry point: it takes the caller's font caches,
 * picks the text style by name, and then runs ExplodeMtextString. That method walks the string and
 * keeps a stack of TextFormat states for brace groups. It flushes each run of plain text through
 * code-page decoding and caret cleanup into CharacterSetting entries, while SetFontFaceName
 * resolves each font and records whether it exists. CalculateMaxTextHeightAscentAndDescent later
 * measures glyph metrics through a native text handle. SetHatchPatternList must run before
 * ProcessMtext for the characters to carry the patterns.
 */
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Keeps its parsing state in fields. characterSettingList grows with every flush. Any font
    /// lookup that fails lowers allFontsAvailable. maxAscent and maxDescent start at
    /// float.MinValue, so the first measured value always replaces them.
    /// </summary>
    internal sealed class MtextShape : LorderiaDxfShape
    {
        private float rectangleWidth;
        private IxtadorPoint insertionPoint;
        private float directionX;
        private float directionY;
        private float horizontalWidthTotal;
        private float mtextHeight;
        private float spacingFactor;
        private float rotationAngle;
        private float initialTextHeight;
        private float textHeight;
        private float firstLineMaxTextHeight;
        private float maxTextHeight;
        private float maxAscent;
        private float maxDescent;

        /// <summary>
        /// ProcessMtext resets this to true and SetFontFaceName lowers it when a font cannot be
        /// found; ExplodeMtextString may restore the value seen for the style's primary font.
        /// </summary>
        private bool allFontsAvailable;
        private bool sameTextHeight;
        private int attachmentPoint;
        private int drawDirection;
        private int spacingStyle;

        private string textString;
        private string textStyleName;
        private Style textStyle;
        private IList<CharacterSetting> characterSettingList;
        /// <summary>
        /// Caches of upper-cased font names that ProcessMtext shares with the caller;
        /// availableFonts stays null until that call.
        /// </summary>
        private IList<string> unavailableFonts;
        private IList<string> availableFonts;
        private IList<HatchPattern> hatchPatternList;

        public float FirstLineMaxAscent => maxAscent;

        public float FirstLineMaxDescent => maxDescent;

        public float FirstLineMaxTextHeight => firstLineMaxTextHeight;

        public float MaxTextHeight => maxTextHeight;

        public bool FirstLineSameTextHeight => sameTextHeight;

        public IList<CharacterSetting> Characters => characterSettingList;

        public IxtadorPoint InsertionPoint => insertionPoint;
        /// <summary>
        /// True when the processed text holds a line break.
        /// </summary>
        public bool IsMultiLine => characterSettingList != null && characterSettingList.Any(c => c.Character == '\n');

        #region Public properties

        public float InitialTextHeight
        {
            get { return initialTextHeight; }
            set { initialTextHeight = value; }
        }

        public float RectangleWidth
        {
            get { return rectangleWidth; }
            set { rectangleWidth = value; }
        }

        public int AttachmentPoint
        {
            get { return attachmentPoint; }
            set { attachmentPoint = value; }
        }

        public int DrawingDirection
        {
            set { drawDirection = value; }
            get { return drawDirection; }
        }

        public string TextString
        {
            get { return textString; }
            set { textString = value; }
        }

        public string TextStyleName
        {
            get { return textStyleName; }
            set { textStyleName = value; }
        }

        public float DirectionX
        {
            set { directionX = value; }
            get { return directionX; }
        }

        public float DirectionY
        {
            set { directionY = value; }
            get { return directionY; }
        }

        public float RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        public float HorizontalWidthTotal
        {
            set { horizontalWidthTotal = value; }
            get { return horizontalWidthTotal; }
        }

        public float MtextHeight
        {
            set { mtextHeight = value; }
            get { return mtextHeight; }
        }

        public int SpacingStyle
        {
            get { return spacingStyle; }
            set { spacingStyle = value; }
        }

        public float SpacingFactor
        {
            get { return spacingFactor; }
            set { spacingFactor = value; }
        }

        public IList<HatchPattern> HatchPatternList => hatchPatternList;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public MtextShape()
        {
            SetShapeType(DxfShapeType.Mtext);
            insertionPoint = new IxtadorPoint();
            textStyleName = App.Fonts.ResourceStrings.DxfMTextStandardTextStyleName;
            unavailableFonts = new List<string>();
            characterSettingList = new List<CharacterSetting>();
            hatchPatternList = new List<HatchPattern>();
            spacingFactor = 1.0f;
            maxAscent = float.MinValue;
            maxDescent = float.MinValue;
            sameTextHeight = true;
        }

        #endregion

        #region SetTestStyle Method

        /// <summary>
        /// Picks the first style whose trimmed name matches TextStyleName without regard to case.
        /// The matched Style from the caller's list is used directly, so a blank
        /// PrimaryFontFileName is overwritten with txt.shx in that shared object. When no name
        /// matches, textStyle keeps its earlier value.
        /// </summary>
        private void SetTextStyle(IList<Style> styles)
        {
            // If the style table section, does not have any records, use Arial (txt.shx)
            if (styles.Count == 0)
            {
                textStyle = new Style();
                textStyle.PrimaryFontFileName = "txt.shx";
                return;
            }

            foreach (Style item in styles)
            {
                if (item.Name.ToUpperInvariant().Trim() == TextStyleName.ToUpperInvariant().Trim())
                {
                    textStyle = item;
                    if (string.IsNullOrEmpty(textStyle.PrimaryFontFileName.Trim()))
                    {
                        textStyle.PrimaryFontFileName = "txt.shx";
                    }

                    return;
                }
            }
        }

        #endregion

        #region CalculateMtextShapes Method

        /// <summary>
        /// Do all computation to prepare MText Object for drawing. 
        /// </summary>
        private void ExplodeMtextString()
        {
            double doubleWidth;
            int pos;
            int brace;
            int colorValue;
            float fValue;
            string currentText;
            bool sameFontFileName = false;
            bool currentBoolValue = true;

            TextFormat tff = new TextFormat();

            // tff is the format applied to text when it is flushed, and fontFormatStack holds one
            // entry per open brace group. The style's base format sits at index 0, so tff and the
            // stack top are the same object until a brace clones it.
            List<TextFormat> fontFormatStack = new List<TextFormat>();

            pos = 1;
            brace = 0;

            currentText = string.Empty;
            // The base format takes the style's primary font at the initial height.
            // SetFontFaceName then replaces FontFaceName with the resolved path or face name, and
            // may lower allFontsAvailable.
            tff.TextHeight = initialTextHeight;
            tff.FontFaceName = textStyle.PrimaryFontFileName;
            this.SetFontFaceName(tff, textStyle.PrimaryFontFileName);

            // currentBoolValue remembers whether the primary font was found, and the flag is reset
            // to true. If the string never switches font with \F or \f, the remembered value is
            // restored at the end. If it does switch, only the lookups for the switched fonts
            // decide the result.
            if (allFontsAvailable == false)
            {
                currentBoolValue = false;
                allFontsAvailable = true;
            }

            tff.TextStyle = textStyle.TextStyle;
            fontFormatStack.Add(tff);

            // Each character is one of three things. It is either a backslash code, an unescaped
            // brace that opens or closes a format group, or plain text that collects in
            // currentText until the next flush.
            for (int i = 0; i < textString.Length; i++)
            {
                // The index moves to the code letter; a lone backslash at the end stops the scan.
                if (textString[i] == '\\')
                {
                    i++;
                    if (i >= textString.Length)
                    {
                        break;
                    }

                    char currentChar = textString[i];
                    switch (currentChar)
                    {
                        case 'A':

                            // Like the other codes that take a value, \A reads up to the next ';'.
                            // Setting i to that ';' lets the loop's i++ step past it, and with no
                            // ';' the rest of the string is dropped.
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            if (float.TryParse(textString.Substring(i, Math.Max(0, brace - i - 1)), out fValue))
                            {
                                tff.TextHeight *= fValue;
                                tff.Alignment = (int)fValue;
                            }

                            i = brace;
                            continue;
                        case 'C':
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            // \C stores the integer before the ';' as ColorValue.
                            if (int.TryParse(textString.Substring(i, brace - i), out colorValue))
                            {
                                tff.ColorValue = colorValue;
                            }

                            i = brace;
                            continue;
                        // \P ends a paragraph: the pending text is flushed with the current
                        // format, then a newline entry is added.
                        case 'P':
                            pos++;
                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
                            InsertNewLineCharacterSetting();
                            continue;
                        // \H flushes first, so earlier text keeps the old height. A value ending
                        // in x scales the current height, so \H2x; on a height of 2.5 gives 5. Any
                        // other value replaces the height, so \H3; gives 3.
                        case 'H':
                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            if (textString[brace - 1] == 'x')
                            {
                                if (double.TryParse(textString.Substring(i, brace - i - 1), out doubleWidth))
                                {
                                    tff.TextHeight *= (float)doubleWidth;
                                }
                            }
                            else if (double.TryParse(textString.Substring(i, brace - i), out doubleWidth))
                            {
                                tff.TextHeight = (float)doubleWidth;
                            }

                            i = brace;
                            continue;
                        // \F flushes, then reads the face name up to '|' or ';' and resolves it.
                        // When a '|' follows, the flags up to ';' are read, and
                        // ReadAndProcessFlags leaves i on that ';'. sameFontFileName records that
                        // the string chose its own font.
                        case 'F':
                            sameFontFileName = true;
                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
                            ReadFontFaceName(ref i, tff);
                            SetFontFaceName(tff, tff.FontFaceName);
                            if (i >= textString.Length || textString[i] == ';')
                            {
                                continue;
                            }

                            ReadAndProcessFlags(ref i, tff);

                            // A name holding neither SHX nor TTF in upper case gets .shx appended;
                            // this step is reached only when flags follow the name.
                            if (tff.FontFaceName.ToUpperInvariant().IndexOf("SHX", StringComparison.Ordinal) < 0 && tff.FontFaceName.ToUpperInvariant().IndexOf("TTF", StringComparison.Ordinal) < 0)
                            {
                                tff.FontFaceName = tff.FontFaceName + ".shx";
                            }

                            continue;
                        // \f does the same as \F but never appends an extension.
                        case 'f':
                            sameFontFileName = true;
                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
                            ReadFontFaceName(ref i, tff);
                            SetFontFaceName(tff, tff.FontFaceName);
                            if (i >= textString.Length || textString[i] == ';')
                            {
                                continue;
                            }

                            ReadAndProcessFlags(ref i, tff);
                            continue;
                        case 'L':
                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);

                            // Start underline.
                            tff.TextStyle |= FontStyle.Underline;
                            continue;
                        case 'l':

                            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);

                            // Stop Underline
                            tff.TextStyle &= ~FontStyle.Underline;
                            continue;
                        case 'O':
                            // Start overline.
                            tff.Overline = true;
                            continue;
                        case 'o':

                            // Stop overline.
                            tff.Overline = false;
                            continue;
                        // An escaped brace or backslash becomes literal text, unlike the unescaped
                        // braces handled below, which open and close format groups.
                        case '{':

                            // Opening brace.
                            currentText = currentText + @"{";
                            continue;
                        case '}':

                            // Closing brace.
                            currentText = currentText + @"}";
                            continue;
                        case '\\':

                            // Backslash.
                            currentText = currentText + @"\";
                            continue;
                        case '~':

                            // Hard space..
                            currentText = currentText + " ";
                            continue;
                        // \U+XXXX needs the letter, the '+' and four hex digits, six characters
                        // counted from i; a shorter tail drops only the \U. With no code page, the
                        // digits become one char, so \U+0041 gives 'A'. With a code page, the
                        // sequence is kept so that ConvertToUnicode decodes it at flush time. i +=
                        // 5 leaves i on the last digit, and the loop's increment then moves past
                        // it.
                        case 'U':
                            if (i + 6 > textString.Length)
                            {
                                continue;
                            }

                            if (tff.CodePageValue == 0)
                            {
                                ushort unicodeValue;
                                if (ushort.TryParse(textString.Substring(i + 2, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out unicodeValue))
                                {
                                    currentText = currentText + (char)unicodeValue;
                                }
                            }
                            else
                            {
                                // Unicode Non-BMP
                                currentText = currentText + "\\U+" + textString.Substring(i + 2, 4);
                            }

                            i += 5;
                            continue;
                        case 'W':
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            // \W0.8; stores 0.8 as CharWidth, which becomes CharacterScaleX for
                            // the characters flushed afterwards.
                            if (float.TryParse(textString.Substring(i, brace - i), out fValue))
                            {
                                tff.CharWidth = fValue;
                            }

                            i = brace;
                            continue;
                        // \p paragraph settings are read up to the ';' and discarded.
                        case 'p':
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            i = brace;
                            continue;
                        case 'T':
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            // \T stores its value as CharGap.
                            if (float.TryParse(textString.Substring(i, brace - i), out fValue))
                            {
                                tff.CharGap = fValue;
                            }

                            i = brace;
                            continue;
                        // The value arrives in degrees, so \Q15; stores about 0.2618 radians.
                        case 'Q':
                            i++;
                            brace = textString.IndexOf(';', i);
                            if (brace < 0)
                            {
                                i = textString.Length;
                                continue;
                            }

                            // Convert degree to radian
                            if (float.TryParse(textString.Substring(i, brace - i), out fValue))
                            {
                                tff.ObliqueAngle = (float)(((fValue * Math.PI)) / 180.0);
                            }

                            i = brace;
                            continue;
                        // Unknown code letters are skipped together with their backslash.
                        default:
                            continue;
                    }
                }

                // An unescaped '{' flushes the text so far, then pushes a clone of the current
                // format, so codes inside the group change only the copy. For {\Labc}def, abc is
                // underlined and def is not.
                if (textString[i] == '{')
                {
                    ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
                    tff = tff.Clone();
                    fontFormatStack.Add(tff);
                }
                else if (textString[i] == '}')
                {
                    // On '}' the group's copy is popped, and a fresh clone of the enclosing format
                    // becomes current. A '}' with no open group removes the base entry and leaves
                    // tff unchanged.
                    ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);

                    if (fontFormatStack.Count > 0)
                    {
                        fontFormatStack.RemoveAt(fontFormatStack.Count - 1);
                    }

                    if (fontFormatStack.Count > 0)
                    {
                        tff = fontFormatStack[fontFormatStack.Count - 1].Clone();
                    }
                }
                else
                {
                    // Plain characters go through ReadCurrentText, which also expands %% codes and
                    // may move i forward.
                    ReadCurrentText(ref i, ref currentText);
                }
            }

            // Call ProcessFormatValuesAndUpdateCharacterList regardless of length as this function checks length
            ProcessFormatValuesAndUpdateCharacterList(ref currentText, tff);
            if (!sameFontFileName)
            {
                allFontsAvailable = currentBoolValue;
            }
        }

        #endregion

        #region ReadCurrentText Method

        /// <summary>
        /// Appends textString[index] to currentText, with one exception. %%d, %%p and %%c, in
        /// either case, become the degree, plus-minus and diameter signs, and index advances 2 so
        /// the loop lands after the code. For another letter, as in %%x, one '%' is appended and
        /// index stays put, so %%x comes out unchanged. A %% at the very end of the string adds
        /// nothing.
        /// </summary>
        private void ReadCurrentText(ref int index, ref string currentText)
        {
            char currentChar;
            if (textString[index] == '%' && textString.Length > index + 1)
            {
                if (textString[index + 1] == '%')
                {
                    if (textString.Length > index + 2)
                    {
                        currentChar = textString[index + 2];
                        switch (currentChar)
                        {
                            case 'D':
                            case 'd':
                                currentText = currentText + "°";
                                break;
                            case 'P':
                            case 'p':
                                currentText = currentText + "±";
                                break;
                            case 'C':
                            case 'c':
                                currentText = currentText + "Ø";
                                break;
                            default:
                                currentText = currentText + "%";

                                // decrement the index by 2, so that we can encounter this in the next
                                index = index - 2;
                                break;
                        }
                    }

                    index = index + 2;
                    return;
                }
            }

            currentText = currentText + textString[index];
        }

        #endregion

        #region ReadFontFaceName Method

        /// <summary>
        /// Starting after the code letter, collects characters up to '|', ';' or the end into
        /// FontFaceName and trims it. The index is left on the stop character, so for \Fabc|b1; it
        /// stops on the '|'.
        /// </summary>
        private void ReadFontFaceName(ref int index, TextFormat textFormat)
        {
            index = index + 1;
            textFormat.FontFaceName = string.Empty;
            while (index < textString.Length && textString[index] != '|' && textString[index] != ';')
            {
                textFormat.FontFaceName = textFormat.FontFaceName + textString[index];
                index = index + 1;
            }

            textFormat.FontFaceName = textFormat.FontFaceName.Trim();
        }

        #endregion

        #region Read Flags Method

        /// <summary>
        /// Reads the flags after the '|' up to the next ';' or the end, and appends a '|' so every
        /// flag ends with one. It moves index onto that ';'. Each flag is a letter plus a value: b
        /// and i set bold or italic on 1 and clear them otherwise, while c and p set CodePageValue
        /// and PenWidth when the number parses. So |b1|i0|c0|p34; sets bold, clears italic, and
        /// stores code page 0 and pen width 34.
        /// </summary>
        private void ReadAndProcessFlags(ref int index, TextFormat textFormat)
        {
            int nextIndex;
            int pos = 0;
            int currentCerPage;

            index = index + 1;
            int flagsEnd = textString.IndexOf(";", index, StringComparison.OrdinalIgnoreCase);
            if (flagsEnd < 0)
            {
                flagsEnd = textString.Length;
            }

            string cerFile = textString.Substring(index, flagsEnd - index);
            cerFile = cerFile.Insert(cerFile.Length, "|");
            index = index + (cerFile.Length - 1);

            pos = 0;
            // Scanning stops at the first empty flag, because the loop needs nextIndex > pos.
            for (nextIndex = cerFile.IndexOf("|", pos, StringComparison.OrdinalIgnoreCase); nextIndex > pos; pos = nextIndex + 1, nextIndex = cerFile.IndexOf("|", pos, StringComparison.Ordinal))
            {
                switch (cerFile.Substring(pos, 1))
                {
                    case "b":
                        if (cerFile[pos + 1] == '1')
                        {
                            // The text is Bold in nature
                            textFormat.TextStyle |= FontStyle.Bold;
                        }
                        else
                        {
                            // The text is not Bold in nature
                            textFormat.TextStyle &= ~FontStyle.Bold;
                        }

                        continue;
                    case "i":
                        if (cerFile[pos + 1] == '1')
                        {
                            // The text is Italics
                            textFormat.TextStyle |= FontStyle.Italic;
                        }
                        else
                        {
                            // The text is not Italics, therefore disable italics
                            textFormat.TextStyle &= ~FontStyle.Italic;
                        }

                        continue;
                    case "c":
                        if (int.TryParse(cerFile.Substring(pos + 1, nextIndex - pos - 1), out currentCerPage))
                        {
                            textFormat.CodePageValue = currentCerPage;
                        }

                        continue;
                    case "p":
                        if (int.TryParse(cerFile.Substring(pos + 1, nextIndex - pos - 1), out currentCerPage))
                        {
                            textFormat.PenWidth = currentCerPage;
                        }

                        continue;
                    default:

                        continue;
                }
            }
        }

        #endregion

        #region Process and update chacater setting list

        /// <summary>
        /// A set code page first decodes the run through ConvertToUnicode. Each character then gets
        /// a CharacterSetting in the current format, and currentText is emptied. Empty text adds
        /// nothing, so callers may flush before any format change.
        /// </summary>
        private void ProcessFormatValuesAndUpdateCharacterList(ref string currentText, TextFormat currentTextFormat)
        {
            if (!string.IsNullOrEmpty(currentText))
            {
                if (currentTextFormat.CodePageValue != 0)
                {
                    currentText = ConvertToUnicode(currentText, currentTextFormat.CodePageValue);
                }

                UpdateCharacterList(currentText, currentTextFormat);
                currentText = string.Empty;
            }
        }

        #region SetMaxAscentDescentAndHeight

        /// <summary>
        /// Loads the character's font, style and height into the native handle, appends a sample
        /// 'A' and reads the first line-gap entry. Ascent is divided by IntegerScale, and descent
        /// is divided and negated. Each raises maxAscent or maxDescent only if it is larger.
        /// textHeight is written only when the character's height exceeds firstLineMaxTextHeight.
        /// </summary>
        private void SetMaxAscentDescentAndHeight(IntPtr textHandle, CharacterSetting characterSetting, ref float textHeight)
        {
            TextNativeMethods.SetFontFace(textHandle, characterSetting.FontFaceName);
            TextNativeMethods.SetFontStyle(textHandle, (TtfFontStyle)characterSetting.FontStyle);
            TextNativeMethods.SetTextHeight(textHandle, characterSetting.TextHeight);

            TextNativeMethods.AppendCharacters(textHandle, "A");

            CharacterLineGapInfo[] lineGapInfo = TextUtil.GetCharacterLineGaps(textHandle);

            float lineAscent = (float)lineGapInfo[0].Ascent / TextNativeMethods.IntegerScale * 1.0f;
            float lineDecent = (float)lineGapInfo[0].Decent / TextNativeMethods.IntegerScale * -1.0f;

            if (lineAscent > this.maxAscent)
            {
                this.maxAscent = lineAscent;
            }

            if (lineDecent > this.maxDescent)
            {
                this.maxDescent = lineDecent;
            }

            if (characterSetting.TextHeight > firstLineMaxTextHeight)
            {
                textHeight = characterSetting.TextHeight;
            }
        }

        #endregion

        /// <summary>
        /// The newline entry copies the last character's settings, so the break keeps the current
        /// font and height; with no characters yet, it uses a default CharacterSetting.
        /// </summary>
        private void InsertNewLineCharacterSetting()
        {
            CharacterSetting newlineCs = new CharacterSetting();
            if (characterSettingList.Count > 0)
            {
                newlineCs = characterSettingList[characterSettingList.Count - 1].Clone();
            }

            newlineCs.Character = '\n';
            characterSettingList.Add(newlineCs);
        }

        private void UpdateCharacterList(string currentText, TextFormat currentTextFormat)
        {
            bool cont = true;
            int beginIndex = -1;

            currentText = currentText.Replace("Â", string.Empty);
            currentText = currentText.Replace("^I", "\t");

            while (cont)
            {
                beginIndex = currentText.IndexOf("^", beginIndex + 1, StringComparison.Ordinal);
                if (beginIndex != -1)
                {
                    if (currentText.Length > (beginIndex + 1))
                    {
                        if (currentText[beginIndex + 1] != ' ')
                        {
                            if (currentText.Length > (beginIndex + 2))
                            {
                                currentText = currentText.Substring(0, beginIndex) + " " + currentText.Substring(beginIndex + 2);
                            }
                            else
                            {
                                currentText = currentText.Substring(0, beginIndex) + " ";
                            }
                        }
                    }
                }
                else
                {
                    cont = false;
                }
            }

            // Remove Extra Spaces
            currentText = currentText.Replace("^ ", "^");

            // Each remaining character gets the group's font, style, height, width factor and
            // oblique angle, plus its own deep clone of hatchPatternList as it stands at this
            // point.
            foreach (char currentChar in currentText)
            {
                CharacterSetting cs = new CharacterSetting();
                cs.Character = currentChar;
                cs.FontFaceName = currentTextFormat.FontFaceName;
                cs.FontStyle = currentTextFormat.TextStyle;
                cs.TextHeight = currentTextFormat.TextHeight;
                cs.CharacterScaleX = currentTextFormat.CharWidth;
                if (currentTextFormat.CharGap != 0)
                {
                    float horizontalCharGap = 0.75f * currentTextFormat.CharGap;
                    horizontalCharGap = 0f;
                    cs.HorizontalCharGap = horizontalCharGap > 3f ? 3f : horizontalCharGap; // We better fit the text inside the boundingbox (this is experimental value)
                }

                cs.CharacterObliqueAngle = currentTextFormat.ObliqueAngle;
                cs.HatchPatternList = HatchUtil.CreateDeepClone(hatchPatternList);
                characterSettingList.Add(cs);
            }
        }

        #endregion

        #region Set Font Face Name Metod

        /// <summary>
        /// Each upper-cased name is checked with IsFontExist at most once per shared cache, and any
        /// miss, new or cached, sets allFontsAvailable to false. A blank name becomes TXT.SHX in
        /// the Fonts folder beside the executing assembly. Because that path is rooted, the
        /// Path.Combine in the SHX branch returns it unchanged.
        /// </summary>
        private void SetFontFaceName(TextFormat textFormat, string fontFileName)
        {
            // Get directory name of executing assembly.
            var executingAssemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            fontFileName = fontFileName.Trim();
            fontFileName = fontFileName.ToUpperInvariant();

            if (string.IsNullOrEmpty(fontFileName))
            {
                fontFileName = Path.Combine(Path.Combine(executingAssemblyDir, "Fonts"), "TXT.SHX");
            }

            // SHX fonts are named by their full path in that Fonts folder; the extension counts
            // only after the first character.
            if (fontFileName.ToUpperInvariant().IndexOf(".SHX", StringComparison.OrdinalIgnoreCase) > 0)
            {
                textFormat.FontFaceName = Path.Combine(Path.Combine(executingAssemblyDir, "Fonts"), fontFileName);
                if (!(this.availableFonts.Contains(fontFileName)))
                {
                    if (!this.unavailableFonts.Contains(fontFileName))
                    {
                        if (FileConversionUtil.IsFontExist(fontFileName))
                        {
                            this.availableFonts.Add(fontFileName);
                        }
                        else
                        {
                            this.unavailableFonts.Add(fontFileName);
                            allFontsAvailable = false;
                        }
                    }
                    else
                    {
                        this.allFontsAvailable = false;
                    }
                }
            }
            else if (fontFileName.ToUpperInvariant().IndexOf(".TTF", StringComparison.Ordinal) > 0)
            {
                if (this.availableFonts.Contains(fontFileName))
                {
                    textFormat.FontFaceName = FileConversionUtil.GetFontFaceNameFromFileName(fontFileName);
                }
                else if (this.unavailableFonts.Contains(fontFileName))
                {
                    textFormat.FontFaceName = fontFileName;
                    this.allFontsAvailable = false;
                }
                else
                {
                    if (FileConversionUtil.IsFontExist(fontFileName))
                    {
                        textFormat.FontFaceName = FileConversionUtil.GetFontFaceNameFromFileName(fontFileName);
                        this.availableFonts.Add(fontFileName);
                    }
                    else
                    {
                        this.unavailableFonts.Add(fontFileName);
                        textFormat.FontFaceName = fontFileName;
                        this.allFontsAvailable = false;
                    }
                }
            }
            else
            {
                if (!this.availableFonts.Contains(fontFileName))
                {
                    if (!this.unavailableFonts.Contains(fontFileName))
                    {
                        if (FileConversionUtil.IsFontExist(fontFileName))
                        {
                            this.availableFonts.Add(fontFileName);
                        }
                        else
                        {
                            this.unavailableFonts.Add(fontFileName);
                            this.allFontsAvailable = false;
                        }
                    }
                    else
                    {
                        this.allFontsAvailable = false;
                    }
                }

                textFormat.FontFaceName = fontFileName;
            }
        }

        #endregion

        #region Convert unicode Method

        /// <summary>
        /// Method that process text with \U+ symbols etc.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="charset"></param>
        /// <returns></returns>
        private static string ConvertToUnicode(string text, int charset)
        {
            // Text between \U+ markers holds code-page bytes stored one per char. The low byte of
            // each char is taken, and the bytes are converted from the code page
            // GetCodePageFromCharacterSet maps charset to, into little-endian UTF-16. Each byte
            // pair is then rebuilt as low + high * 256. Each \U+XXXX becomes the single char its
            // hex digits give, so for ab\U+0041c, ab is decoded, A is added, and then c is
            // decoded.
            string result = string.Empty;
            int start = 0;
            int lastIndex = text.IndexOf("\\U+", start, StringComparison.OrdinalIgnoreCase);
            int length;
            byte[] currentASCIIBytesBeforeU;
            byte[] storeUnicodeBytesBeforeU;
            if (lastIndex < 0)
            {
                length = text.Length;
                currentASCIIBytesBeforeU = new byte[length];

                // data in data contains bytes encoded with codepage, so hardcoding \p2;
                for (int j = 0; j < length; j++)
                {
                    currentASCIIBytesBeforeU[j] = (byte)text[start + j];
                }

                storeUnicodeBytesBeforeU = Encoding.Convert(Encoding.GetEncoding(FileConversionUtil.GetCodePageFromCharacterSet(charset)), Encoding.GetEncoding("UTF-16"), currentASCIIBytesBeforeU);

                for (int j = 0; j < storeUnicodeBytesBeforeU.Length; j = j + 2)
                {
                    int current = (storeUnicodeBytesBeforeU[j + 1] * 256) + storeUnicodeBytesBeforeU[j];
                    result = result + ((char)current).ToString();
                }
            }
            else
            {
                while (start < text.Length)
                {
                    length = lastIndex - start;
                    currentASCIIBytesBeforeU = new byte[length];

                    // data in data contains bytes encoded with codepage, so hardcoding \p2;
                    for (int j = 0; j < length; j++)
                    {
                        currentASCIIBytesBeforeU[j] = (byte)text[start + j];
                    }

                    storeUnicodeBytesBeforeU = Encoding.Convert(Encoding.GetEncoding(FileConversionUtil.GetCodePageFromCharacterSet(charset)), Encoding.GetEncoding("UTF-16"), currentASCIIBytesBeforeU);

                    for (int j = 0; j < storeUnicodeBytesBeforeU.Length; j = j + 2)
                    {
                        result = result + ((char)((storeUnicodeBytesBeforeU[j + 1] * 256) + storeUnicodeBytesBeforeU[j])).ToString();
                    }

                    if (lastIndex != text.Length)
                    {
                        ushort unicodeValue;
                        if (lastIndex + 7 <= text.Length && ushort.TryParse(text.Substring(lastIndex + 3, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out unicodeValue))
                        {
                            result = result + ((char)unicodeValue).ToString();
                        }

                        // Seven characters cover \U+ and four digits. When no marker remains,
                        // lastIndex becomes the text length, so the last segment runs to the end
                        // and the next pass stops.
                        start = Math.Min(lastIndex + 7, text.Length);
                        lastIndex = text.IndexOf("\\U+", start, StringComparison.OrdinalIgnoreCase);
                        if (lastIndex < 0)
                        {
                            lastIndex = text.Length;
                        }
                    }
                    else
                    {
                        start = text.Length;
                    }
                }
            }

            return result;
        }

        #endregion

        #region GenerateRtfString Method

        /// <summary>
        /// Delegates to RtfGenerator to turn the character settings into an RTF string.
        /// </summary>
        public static string GenerateRtfString(IList<CharacterSetting> characters)
        {
            RtfGenerator rtf = new RtfGenerator();
            return rtf.GenerateRtf(characters);
        }
        #endregion Methods

        /// <summary>
        /// The font caches belong to the caller and are filled in place, so several shapes can
        /// share them. Characters are appended to the existing list, which is not cleared between
        /// calls. Returns false if any font lookup failed, as ExplodeMtextString settles it.
        /// </summary>
        public bool ProcessMtext(IList<Style> styles, IList<string> availableFonts, IList<string> unavailableFonts)
        {
            this.availableFonts = availableFonts;
            this.unavailableFonts = unavailableFonts;
            this.allFontsAvailable = true;
            this.SetTextStyle(styles);
            this.ExplodeMtextString();
            return this.allFontsAvailable;
        }

        /// <summary>
        /// Stores the caller's list by reference; each character created afterwards gets a deep
        /// clone of it.
        /// </summary>
        public void SetHatchPatternList(IList<HatchPattern> hatchPatterns)
        {
            hatchPatternList = hatchPatterns;
        }

        /// <summary>
        /// Measures the first line, up to and including the first '\n', and calls
        /// SetMaxAscentDescentAndHeight only where the height differs from the last measured one. A
        /// change at the third character or later clears FirstLineSameTextHeight. Later lines are
        /// compared with the last first-line height and may raise MaxTextHeight, but the ascent and
        /// descent saved from the first line are put back. If the list starts with '\n', the first
        /// loop does not run and every character counts as a later line.
        /// </summary>
        public void CalculateMaxTextHeightAscentAndDescent(IList<CharacterSetting> characters)
        {
            if (characters.Count > 0)
            {
                int count = 0;

                CharacterSetting cs = characters[0];

                IntPtr textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
                TextNativeMethods.FinishText(textHandle);
                TextNativeMethods.SetDefaults(textHandle);

                this.textHeight = 0f;
                while (cs.Character != '\n' && count < characters.Count)
                {
                    cs = characters[count];
                    if (this.textHeight != cs.TextHeight)
                    {
                        if (count > 1)
                        {
                            this.sameTextHeight = false;
                        }

                        this.SetMaxAscentDescentAndHeight(textHandle, cs, ref firstLineMaxTextHeight);
                        this.textHeight = cs.TextHeight;
                    }

                    count++;
                }

                // MaxTextHeight starts from the first line's maximum and never drops below it.
                this.maxTextHeight = this.firstLineMaxTextHeight;
                if (count < characters.Count)
                {
                    float firstLineAscent = this.maxAscent;
                    float firstLineDescent = this.maxDescent;
                    for (int j = count; j < characters.Count; j++)
                    {
                        cs = characters[j];
                        if (this.textHeight != cs.TextHeight)
                        {
                            this.SetMaxAscentDescentAndHeight(textHandle, cs, ref maxTextHeight);
                        }
                    }

                    this.maxAscent = firstLineAscent;
                    this.maxDescent = firstLineDescent;
                }

                TextNativeMethods.FinishText(textHandle);
                TextNativeMethods.ReleaseTextHandle(textHandle);
            }
        }
    }

    /// <summary>
    /// Mutable format state for one brace group of an MTEXT string. ExplodeMtextString changes the
    /// current instance in place and clones it when a group opens or closes.
    /// </summary>
    internal class TextFormat
    {
        private string fontFaceName;
        private float textHeight;
        private float charWidth;
        private float charGap;
        private float obliqueAngle;
        private int colorValue;
        private int alignment;
        private int codePageValue;
        private int penWidth;
        private bool overline;
        private bool superscript;
        private FontStyle textStyle;

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TextFormat()
        { }

        #endregion

        #region Public properties

        public int PenWidth
        {
            set { penWidth = value; }
        }

        public int CodePageValue
        {
            get { return codePageValue; }
            set { codePageValue = value; }
        }

        public string FontFaceName
        {
            get { return fontFaceName; }
            set { fontFaceName = value; }
        }

        public float TextHeight
        {
            get { return textHeight; }
            set { textHeight = value; }
        }

        public float CharWidth
        {
            get { return charWidth; }
            set { charWidth = value; }
        }

        public float CharGap
        {
            get { return charGap; }
            set { charGap = value; }
        }

        public float ObliqueAngle
        {
            get { return obliqueAngle; }
            set { obliqueAngle = value; }
        }

        public int ColorValue
        {
            get { return colorValue; }
            set { colorValue = value; }
        }

        public int Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        public bool Overline
        {
            get { return overline; }
            set { overline = value; }
        }

        public FontStyle TextStyle
        {
            get { return textStyle; }
            set { textStyle = value; }
        }

        public bool Superscript
        {
            get { return superscript; }
            set { superscript = value; }
        }

        #endregion

        #region Methods

        #region Clone method

        /// <summary>
        /// Builds a new instance holding the same alignment, gap, width, colour, face, oblique
        /// angle, overline, superscript, height and style. The copy can change without touching the
        /// group it came from.
        /// </summary>
        public TextFormat Clone()
        {
            return new TextFormat()
            {
                alignment = this.Alignment,
                charGap = this.CharGap,
                CharWidth = this.CharWidth,
                ColorValue = this.ColorValue,
                fontFaceName = this.FontFaceName,
                ObliqueAngle=this.ObliqueAngle,
                Overline=this.Overline,
                Superscript=this.Superscript,               
                TextHeight=this.TextHeight,
                TextStyle=this.TextStyle
            };
        }
        #endregion

        #endregion
    }
}
