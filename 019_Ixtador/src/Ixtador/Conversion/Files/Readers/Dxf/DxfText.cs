using System;
using Ixtador.Framework.Text;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using Ixtador.Framework.Util;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using System.Drawing;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// A DXF TEXT entity. ProcessMtext resolves its style, splits the string into one
    /// CharacterSetting per char and reports whether every font it needs can be found.
    /// </summary>
    internal sealed class TextShape : LorderiaDxfShape
    {

        #region Private Properties

        /// <summary>
        /// stores first alignment point of the text
        /// </summary>
        private IxtadorPoint firstAlignmentPoint;

        /// <summary>
        /// stores second alignment point of the text
        /// </summary>
        private IxtadorPoint secondAlignmentPoint;

        /// <summary>
        /// stores height of the text for each character
        /// </summary>
        private float textHeight;

        /// <summary>
        /// stores rotation of the text
        /// </summary>
        private float textRotation;

        /// <summary>
        /// stores width factor of the text
        /// </summary>
        private float xScaleFactorWidth;

        /// <summary>
        /// stores oblique angle of the text
        /// </summary>
        private float obliqueAngle;

        /// <summary>
        /// stores max ascent for characters
        /// </summary>
        private float maxAscent;

        /// <summary>
        /// stores text generation flag of the text
        /// </summary>
        private int textGenerationFlag;

        /// <summary>
        /// stores horizontal text justification type of the text
        /// </summary>
        private int horizontalTextJustificationType;

        /// <summary>
        /// stores vertical text justification type of the text
        /// </summary>
        private int verticalTextJustificationType;

        /// <summary>
        /// stores the string itself 
        /// </summary>
        private string stringItself;

        /// <summary>
        /// stores the style name of the text
        /// </summary>
        private string textStyleName;

        /// <summary>
        /// it maintains character list of the text item, by parsing the entire text string
        /// </summary>
        private IList<CharacterSetting> characterSettingList;

        /// <summary>
        /// maintains HatchPatternList of the text
        /// </summary>
        private IList<HatchPattern> hatchPatternList = new List<HatchPattern>();

        /// <summary>
        /// list that mainatins not available fonts
        /// </summary>
        private IList<string> unavailableFonts;

        /// <summary>
        /// list that mainatins available fonts
        /// </summary>
        private IList<string> availableFonts;

        /// <summary>
        /// stores the style used by the text
        /// </summary>
        private Style textStyle;

        /// <summary>
        /// flag storing if all fonts are available
        /// </summary>
        private bool allFontsAvailable;

        #endregion

        #region Public Properties

        /// <summary>
        /// gets characters settings
        /// </summary>
        public IList<CharacterSetting> Characters
        {
            get
            {
                return characterSettingList;
            }
        }

        /// <summary>
        /// gets first alignment point
        /// </summary>
        public IxtadorPoint FirstAlignmentPoint
        {
            get
            {
                return firstAlignmentPoint;
            }
        }

        /// <summary>
        /// sets text height
        /// </summary>
        public float TextHeight
        {
            set
            {
                textHeight = value;
            }
        }

        /// <summary>
        /// gets/sets the string itself within the text
        /// </summary>
        public string StringItself
        {
            get
            {
                return stringItself;
            }

            set
            {
                stringItself = value;
            }
        }

        /// <summary>
        /// gets/sets the rotation of the text
        /// </summary>
        public float TextRotation
        {
            get
            {
                return textRotation;
            }

            set
            {
                textRotation = value;
            }
        }

        /// <summary>
        /// sets width factor of the text
        /// </summary>
        public float XScaleFactorWidth
        {
            set
            {
                xScaleFactorWidth = value;
            }
            get
            {
                return xScaleFactorWidth;
            }
        }

        /// <summary>
        /// sets oblique angle of the text
        /// </summary>
        public float ObliqueAngle
        {
            set
            {
                obliqueAngle = value;
            }
        }

        /// <summary>
        /// gets/sets text style name of the text
        /// </summary>
        public string TextStyleName
        {
            get
            {
                return textStyleName;
            }

            set
            {
                textStyleName = value;
            }
        }

        /// <summary>
        /// sets text generation flag of the text
        /// </summary>
        public int TextGenerationFlag
        {
            set
            {
                textGenerationFlag = value;
            }
        }

        /// <summary>
        /// sets horizontalTextJustificationType
        /// </summary>
        public int HorizontalTextJustificationType
        {
            set
            {
                horizontalTextJustificationType = value;
            }
        }

        /// <summary>
        /// gets second alignment point
        /// </summary>
        public IxtadorPoint SecondAlignmentPoint
        {
            get
            {
                return secondAlignmentPoint;
            }
        }

        /// <summary>
        /// sets vertical text justification type
        /// </summary>
        public int VerticalTextJustificationType
        {
            set
            {
                verticalTextJustificationType = value;
            }
        }

        /// <summary>
        /// gets hatch pattern list of the text
        /// </summary>
        public IList<HatchPattern> HatchPatternList
        {
            get
            {
                return hatchPatternList;
            }
        }

        /// <summary>
        /// gets max ascent
        /// </summary>
        public float LineHeight
        {
            get
            {
                return maxAscent;
            }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of TextShape object
        /// </summary>
        public TextShape()
        {
            SetShapeType(DxfShapeType.Text);
            firstAlignmentPoint = new IxtadorPoint();
            secondAlignmentPoint = new IxtadorPoint();
            xScaleFactorWidth = 1;
            // The default style name is matched against style names without regard to case or
            // surrounding blanks.
            textStyleName = "standard";
            // These font lists are placeholders; ProcessMtext swaps in the lists the caller shares
            // across texts.
            characterSettingList = new List<CharacterSetting>();
            unavailableFonts = new List<string>();
            availableFonts = new List<string>();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// checks for the text style and sets font name or returns standard font name(needs to be available !!)
        /// </summary>
        /// <param name="styles"></param>
        private void SetTextStyle(IList<Style> styles)
        {
            // no giving styles, so continue with a new one
            // set the primary font directly anyway, no need to set secondary for this case.
            if (styles.Count == 0)
            {
                // With no styles at all the text falls back to txt.shx and the default regular
                // font style.
                textStyle = new Style();
                textStyle.PrimaryFontFileName = "txt.shx";
                return;
            }

            // look for style matching with "TextStyleName"
            foreach (Style style in styles)
            {
                // search style object that has same name as "TextStyleName of the TextShape 
                if (style.Name.ToUpperInvariant().Trim() == TextStyleName.ToUpperInvariant().Trim())
                {
                    // The matched style is used as is, not copied, so the txt.shx fallback below
                    // is written into the shared style too.
                    textStyle = style;
                    // there is style, but do not have primary font. therefore, give standard txt.shx
                    if (!string.IsNullOrEmpty(textStyle.PrimaryFontFileName.Trim()))
                    {
                        break;
                    }
                    textStyle.PrimaryFontFileName = "txt.shx";
                    return;
                }
            }

            // no matching style, so continue with a new one
            if (textStyle == null)
            {
                textStyle = new Style();
                textStyle.PrimaryFontFileName = "txt.shx";
            }
        }

        /// <summary>
        /// fills character list of the text
        /// </summary>
        /// <param name="characters">char list to be filled up</param>
        /// <param name="currentText">text itself</param>
        /// <param name="fontFileName">font file name of the real letters. generally shx font or ttf font</param>
        /// <param name="fontStyle">font style</param>
        /// <param name="textHeight">text height</param>
        private void UpdateCharacterList(IList<CharacterSetting> characters, string currentText, string fontFileName, FontStyle fontStyle, double textHeight)
        {
            // Null or empty text adds no characters and leaves the list as it was.
            if (!string.IsNullOrEmpty(currentText))
            {
                string text = currentText;
                for (int i = 0; i < text.Length; i++)
                {
                    char oneChar = text[i];
                    CharacterSetting setting = new CharacterSetting();
                    setting.Character = oneChar;
                    // try to correct font file name before filling it to the setting
                    SetFontFaceName(setting, fontFileName);
                    // Every character gets its own deep copy of the patterns, so changing one
                    // character's patterns never alters another's.
                    setting.HatchPatternList = HatchUtil.CreateDeepClone(hatchPatternList);
                    setting.FontStyle = fontStyle;
                    setting.TextHeight = (float)textHeight;
                    characters.Add(setting);
                }
            }
        }

        /// <summary>
        /// tries to find the correct font file name, to convert it to font face name
        /// </summary>
        /// <param name="characterSetting">character setting object, font face will be set here</param>
        /// <param name="fontFileName">font file name of the character</param>
        private void SetFontFaceName(CharacterSetting characterSetting, string fontFileName)
        {
            // Names are trimmed and upper-cased first so the font lists hold one spelling per
            // file; fontFileName must not be null here.
            fontFileName = fontFileName.Trim();
            fontFileName = fontFileName.ToUpperInvariant();
            // this could be the case that there is no text style..
            if (string.IsNullOrEmpty(fontFileName))
            {
                fontFileName = "TXT.SHX";
            }

            // shape font
            if (fontFileName.IndexOf(".SHX", StringComparison.OrdinalIgnoreCase) > 0)
            {
                // Shape fonts keep the file name as the face name, whether or not the file exists.
                characterSetting.FontFaceName = fontFileName;
                if (!availableFonts.Contains(fontFileName))
                {
                    if (!unavailableFonts.Contains(fontFileName))
                    {
                        if (FileConversionUtil.IsFontExist(fontFileName))
                        {
                            availableFonts.Add(fontFileName);
                        }
                        else
                        {
                            unavailableFonts.Add(fontFileName);
                            // A font already marked missing still clears the flag, so every text
                            // using it reports false.
                            allFontsAvailable = false;
                        }
                    }
                    // font is not available
                    else
                    {
                        allFontsAvailable = false;
                    }

                }
                return;
            }
            // The name is already upper-case, so an ordinal compare is enough here.
            if (fontFileName.IndexOf(".TTF", StringComparison.Ordinal) > 0)
            {
                if (availableFonts.Contains(fontFileName))
                {
                    // Only a TrueType file that exists is turned into a face name; a missing one
                    // keeps its file name.
                    characterSetting.FontFaceName = FileConversionUtil.GetFontFaceNameFromFileName(fontFileName);
                    return;
                }
                if (unavailableFonts.Contains(fontFileName))
                {
                    characterSetting.FontFaceName = fontFileName;
                    allFontsAvailable = false;
                    return;
                }
                if (FileConversionUtil.IsFontExist(fontFileName))
                {
                    characterSetting.FontFaceName = FileConversionUtil.GetFontFaceNameFromFileName(fontFileName);
                    availableFonts.Add(fontFileName);
                }
                else
                {
                    unavailableFonts.Add(fontFileName);
                    characterSetting.FontFaceName = fontFileName;
                    allFontsAvailable = false;
                }
                return;
            }

            // Any other name is checked the same way as a shape font and kept as the face name.
            if (!availableFonts.Contains(fontFileName))
            {
                if (!unavailableFonts.Contains(fontFileName))
                {
                    if (FileConversionUtil.IsFontExist(fontFileName))
                    {
                        availableFonts.Add(fontFileName);
                    }
                    else
                    {
                        unavailableFonts.Add(fontFileName);
                        allFontsAvailable = false;
                    }
                }
                else
                {
                    allFontsAvailable = false;
                }
            }
            characterSetting.FontFaceName = fontFileName;

        }

        #endregion

        #region Public/Internal Methods

        /// <summary>
        /// fills the character list of the text and checks if its fonts are available
        /// </summary>
        /// <param name="styles"></param>
        /// <param name="availableFonts"></param>
        /// <param name="unavailableFonts"></param>
        /// <returns>true if all fonts are available</returns>
        public bool ProcessMtext(IList<Style> styles, IList<string> availableFonts, IList<string> unavailableFonts)
        {
            // The flag is reset on each call, and the caller's lists replace this object's own, so
            // font checks are shared and built up across texts.
            allFontsAvailable = true;
            this.unavailableFonts = unavailableFonts;
            this.availableFonts = availableFonts;
            // SetTextStyle must run first; it guarantees textStyle is not null before its font and
            // style are read.
            SetTextStyle(styles);
            double textHeight = this.textHeight;
            string fontFileName = textStyle.PrimaryFontFileName;
            // Characters are appended, so calling this twice on one text doubles the character
            // list.
            UpdateCharacterList(characterSettingList, stringItself, fontFileName, textStyle.TextStyle, textHeight);
            return allFontsAvailable;
        }

        /// <summary>
        /// generates rtf string that represents text file in rtf format
        /// </summary>
        /// <returns></returns>
        public string GenerateRtfString()
        {
            RtfGenerator rtfGenerator = new RtfGenerator();
            return rtfGenerator.GenerateRtf(characterSettingList);

        }

        /// <summary>
        /// sets hatch pattern list to text object
        /// </summary>
        /// <param name="hatchPatternList"></param>
        public void SetHatchPatternList(IList<HatchPattern> hatchPatternList)
        {
            // The list is stored by reference, not copied; it must be set before ProcessMtext for
            // the characters to receive these patterns.
            this.hatchPatternList = hatchPatternList;
        }

        /// <summary>
        /// gets Line height for native font engine
        /// </summary>
        /// <param name="characters"></param>
        public void CalculateLineHeight(IList<CharacterSetting> characters)
        {
            // Only the first character's face, style and height set the result; an empty list
            // leaves maxAscent unchanged.
            if (characters.Count > 0)
            {
                IntPtr createTextHandle = TextNativeMethods.CreateAndInitializeTextHandle();
                TextNativeMethods.FinishText(createTextHandle);
                TextNativeMethods.SetDefaults(createTextHandle);
                TextNativeMethods.SetFontFace(createTextHandle, characters[0].FontFaceName);
                TextNativeMethods.SetFontStyle(createTextHandle, (TtfFontStyle)characters[0].FontStyle);
                TextNativeMethods.SetTextHeight(createTextHandle, (float)characters[0].TextHeight);
                // The line height comes from measuring a single "A" with the native text engine.
                TextNativeMethods.AppendCharacters(createTextHandle, "A");

                CharacterLineGapInfo[] characterLineGaps = TextUtil.GetCharacterLineGaps(createTextHandle);

                TextNativeMethods.FinishText(createTextHandle);
                // The handle is released before the ascent is read, since only the managed array
                // is still used.
                TextNativeMethods.ReleaseTextHandle(createTextHandle);
                // The ascent is in the engine's integer units and is divided by IntegerScale to
                // return to text units.
                maxAscent = (characterLineGaps[0].Ascent / TextNativeMethods.IntegerScale) * 1.0f;
            }
        }
        #endregion
    }
}
