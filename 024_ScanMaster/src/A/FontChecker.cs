using System;
using System.Collections.Generic;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Text;
using System.Drawing.Drawing2D;
using System.IO;
using Character = WelveVex.ScanDevice.Character;

namespace A
{
    /// <summary>
    /// Finds missing fonts by trying to assign each font name to a device Character. It can also
    /// rewrite RTF so that font files are replaced through a lookup dictionary.
    /// </summary>
    class FontChecker
    {
        CharacterSetting currentSetting;
        List<string> missingFonts;

        /// <summary>
        /// FontFaceName of the last character/word that cannot be found in the PC
        /// </summary>
        string lastMissingFont;
        List<CharacterSetting> characterSettings;
        Dictionary<string, string> fontReplacements;

        /// <summary>
        /// Constructor
        /// </summary>
        public FontChecker()
        {
        }

        /// <summary>
        /// Checking of true type fonts availability in the given text
        /// </summary>
        /// <param name="A">Text to be checked</param>
        /// <returns>
        /// true: if all the true type fonts are available
        /// false: if one or more fonts are not available
        /// </returns>
        public Boolean AreFontsAvailable(Ixtador.Framework.Shapes.IxtadorText A)
        {
            Boolean isEverythingValid = default(Boolean);
            try
            {
                missingFonts = new List<string>();
                lastMissingFont = null;
                try
                {
                    // Only the side effects of the conversion matter here: it fills missingFonts.
                    // The returned shape is discarded.
                    WelveVex.ScanDevice.TextShape textshape = ConvertToTextShape(A);
                }
                catch
                {
                    // Any failure in the conversion counts as "not valid" instead of being passed
                    // on to the caller.
                    isEverythingValid = false;
                    return isEverythingValid;
                }
                return missingFonts.Count == 0 ? true : false;
            }
            catch (System.Exception m)
            {
                QPK.B(m, this, A, isEverythingValid);
                throw;
            }
        }

        /// <summary>
        /// Transform an RTF string according to the rules defined in a dictionary (key is the file name to be replaced, value is the replacement file)
        /// </summary>
        /// <param name="A">Original RTF.</param>
        /// <param name="B">Replacement dictionary.</param>
        /// <returns>Transformed RTF string.</returns>
        public String ReplaceFontFiles(string A, Dictionary<string, string> B)
        {
            try
            {
                missingFonts = new List<string>();
                characterSettings = new List<CharacterSetting>();
                // Keys are bare file names. Font names from the RTF are reduced with
                // Path.GetFileName before lookup, so paths inside the RTF do not affect matching.
                fontReplacements = B;
                currentSetting = new CharacterSetting();
                var  b = new RtfParser();
                b.TextStateChanged += OnReplaceTextStateChanged;
                b.TextAppended += OnReplaceTextAppended;
                b.ParseRtf(A);
                // The output RTF is rebuilt only from the per-character settings collected during
                // parsing. Text with no characters produces RTF built from an empty list.
                return new RtfGenerator().GenerateRtf(characterSettings);
            }
            catch (System.Exception c)
            {
                QPK.B(c, this, A, B);
                throw;
            }
        }

        /// <summary>
        /// List the fonts used in a given RTF string that are not available.
        /// </summary>
        /// <param name="A">RTF text to be checked.</param>
        /// <returns>IEnumerable(Of String) containing the names of the missing fonts.</returns>
        public IEnumerable<string> GetMissingFonts(string A)
        {
            try
            {
                missingFonts = new List<string>();
                lastMissingFont = null;
                currentSetting = new CharacterSetting();
                var  b = new RtfParser();
                b.TextStateChanged += OnTextStateChanged;
                b.TextAppended += OnTextAppended;
                b.ParseRtf(A);
                // A name appears once for each separate run of missing characters. It can repeat
                // whenever another font comes between two uses of it.
                return missingFonts;
            }
            catch (System.Exception c)
            {
                QPK.D(c, this, A);
                throw;
            }
        }

        /// <summary>
        /// Convert ScanMaster IxtadorText to ScanHead API TextShape
        /// </summary>
        /// <param name="text">IxtadorText.</param>
        /// <returns>TextShape object.</returns>
        private WelveVex.ScanDevice.TextShape ConvertToTextShape(Ixtador.Framework.Shapes.IxtadorText text)
        {
            try
            {
                // Only a few layout properties are copied, because this shape is used just to
                // drive the font check. The Z offset and the character list are not filled in.
                var  textshape = new WelveVex.ScanDevice.TextShape()
                {
                    ItalicAngle = text.ItalicAngle,
                    Kerning = false
                };
                textshape.WordWrap = text.WordWrap;
                textshape.Location.Copy(text.Location.X, text.Location.Y, text.Location.Z);
                currentSetting = new CharacterSetting();
                var  y = new RtfParser();
                y.TextStateChanged += OnTextStateChanged;
                y.TextAppended += OnTextAppended;
                y.ParseRtf(text.Text);
                return textshape;
            }
            catch (System.Exception @as)
            {
                QPK.D(@as, this, text);
                throw;
            }
        }

        /// <summary>
        /// Check the availability of the type style of the given character.
        /// </summary>
        /// <param name="setting">Current character setting.</param>
        private void CheckFontAvailability(CharacterSetting setting)
        {
            Character character = default(Character);
            try
            {
                character = new Character();
                character.ItalicAngle = setting.CharacterObliqueAngle;
                character.FontStyle = setting.FontStyle;
                try
                {
                    // Fonts that differ from lastMissingFont only by case are treated as the same
                    // font and skipped. The comparison uses the current culture.
                    if (string.Compare(setting.FontFaceName, lastMissingFont, StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        // Assigning FontName is the actual availability test. A missing font is
                        // expected to throw ArgumentException or FileNotFoundException, and any
                        // other exception is logged and rethrown.
                        character.FontName = setting.FontFaceName;
                    }
                }
                catch (ArgumentException)
                {
                    lastMissingFont = setting.FontFaceName;
                    missingFonts.Add(setting.FontFaceName);
                }
                catch (FileNotFoundException)
                {
                    lastMissingFont = setting.FontFaceName;
                    missingFonts.Add(setting.FontFaceName);
                }
            }
            catch (System.Exception @do)
            {
                QPK.B(@do, this, setting, character);
                throw;
            }
        }

        private void OnTextAppended(object sender, TextAppendEventArgs e)
        {
            int i = default(int);
            try
            {
                i = 0;
                // The check runs once per character even though all characters in the run share
                // one setting. Repeats are suppressed only through lastMissingFont.
                while (i < e.Text.Length)
                {
                    CheckFontAvailability(currentSetting);
                    i += 1;
                }
            }
            catch (System.Exception d)
            {
                QPK.E(d, this, sender, e, i);
                throw;
            }
        }

        private void OnTextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            try
            {
                currentSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
            }
            catch (System.Exception d)
            {
                QPK.B(d, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Collects a copy of the current character setting for each appended character.
        /// </summary>
        private void OnReplaceTextAppended(object sender, TextAppendEventArgs e)
        {
            string text = default(string);
            int i = default(int);
            try
            {
                text = e.Text;
                for (i = 0; i < text.Length; i += 1)
                {
                    // The setting is cloned after the character is stored. Without the clone,
                    // every list entry would share one object and end up holding the last
                    // character and style.
                    currentSetting.Character = e.Text[i];
                    characterSettings.Add(currentSetting.Clone());
                }
            }
            catch (System.Exception n)
            {
                QPK.C(n, this, sender, e, text, i);
                throw;
            }
        }

        /// <summary>
        /// Applies the font file replacement before updating the current character setting.
        /// </summary>
        private void OnReplaceTextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            string fileName = default(string);
            try
            {
                // Only font-face changes are remapped. The replacement is written back into the
                // event arguments before the setting is updated, so the stored setting holds the
                // replacement value.
                if (e.TextProperty == TextStateProperty.FontFace)
                {
                    fileName = Path.GetFileName((string)e.PropertyValueObject);
                    // A file name with no entry in the dictionary is kept as it is.
                    if (fontReplacements.ContainsKey(fileName))
                    {
                        e.PropertyValueObject = fontReplacements[fileName];
                    }
                }
                currentSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
            }
            catch (System.Exception n)
            {
                QPK.E(n, this, sender, e, fileName);
                throw;
            }
        }
    }
}
