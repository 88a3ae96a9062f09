/*
 * Checks RTF text for fonts that fail to load, and rewrites RTF with replacement font paths. Both
 * Check methods parse the RTF with handlers that build a throwaway device character per char and
 * record each font name whose assignment throws ArgumentException or FileNotFoundException. Update
 * uses a separate handler pair that swaps font faces through a caller-supplied dictionary,
 * snapshots the setting for every char, and regenerates RTF from those snapshots. Each public
 * method resets the fields it uses before parsing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Text;

namespace A
{
    /// <summary>
    /// Version이 낮은 text를 최신 version으로 변경할 경우,
    /// place text를 변환하여 설계도면을 사용하여 빌드하는 경우에 발생하는
    /// error를 check하고, rtf text 자체를 update하는 기능 제공
    /// </summary>
    class TextShapeValidator
    {
        /// <summary>
        /// Running format for the current parse; state changes mutate it and each appended char
        /// reads it.
        /// </summary>
        CharacterSetting _currentCharSetting;
        /// <summary>
        /// Fonts that failed in the current check; one name can appear more than once, as traced in
        /// makeCharacter.
        /// </summary>
        List<string> _errorFontList;
        /// <summary>
        /// Last font that failed; makeCharacter does not load it again while it is still the last
        /// failure.
        /// </summary>
        string _previousSizeErroredFontName;
        /// <summary>
        /// One cloned setting per char during Update, later fed to RtfGenerator.
        /// </summary>
        List<CharacterSetting> _charSetList;
        /// <summary>
        /// font name dictionary for string data's font name old, new dictionary
        /// key : old font name(fileinfo name), value : new font file path
        /// </summary>
        Dictionary<string, string> _dicFontOldNewpath;

        public TextShapeValidator()
        {
            
        }

        /// <summary>
        /// True only when parsing finishes and no font failed; any exception while building the
        /// shape gives false.
        /// </summary>
        public bool Check(Ixtador.Framework.Shapes.IxtadorText text)
        {
            bool result = false;

            this._errorFontList = new List<string>();

            this._previousSizeErroredFontName = null;

            try
            {
                // The shape itself is discarded; the check happens in the parse callbacks through
                // makeCharacter.
                var textShape = this.makeTextShape(text);
            }
            catch
            {
                result = false;

                return result;
            }

            return this._errorFontList.Count == 0;
        }

        /// <summary>
        /// Each FontFace whose file name is a key in dicfont is replaced by the mapped value; all
        /// other formatting passes through.
        /// </summary>
        public string Update(string rtfText, Dictionary<string, string> dicfont)
        {
            this._errorFontList = new List<string>();

            this._charSetList = new List<CharacterSetting>();

            this._dicFontOldNewpath = dicfont;

            _currentCharSetting = new CharacterSetting();

            RtfParser parser = new RtfParser();
            parser.TextStateChanged += update_parser_TextStateChanged;
            parser.TextAppended += update_parser_TextAppend;

            parser.ParseRtf(rtfText);

            // Built from per-char snapshots, so the output carries the settings after
            // substitution.
            return new RtfGenerator().GenerateRtf(_charSetList);
        }

        /// <summary>
        /// 폰트파일 오류 체크
        /// </summary>
        /// <param name="rtfText"></param>
        /// <returns></returns>
        public IEnumerable<string> Check(string rtfText)
        {
            // Unlike the shape overload, this returns the failed names themselves, empty when
            // every font loaded.
            this._errorFontList = new List<string>();

            this._previousSizeErroredFontName = null;

            _currentCharSetting = new CharacterSetting();

            RtfParser parser = new RtfParser();
            parser.TextStateChanged += parser_TextStateChanged;
            parser.TextAppended += parser_TextAppend;
            
            parser.ParseRtf(rtfText);
            
            return _errorFontList;
        }
        
        /// <summary>
        /// Carries only a few settings; parsing goes through the same handlers as Check(string).
        /// </summary>
        private WelveVex.ScanDevice.TextShape makeTextShape(Ixtador.Framework.Shapes.IxtadorText text)
        {
            WelveVex.ScanDevice.TextShape textShape = new WelveVex.ScanDevice.TextShape
            {
                ItalicAngle = text.ItalicAngle,
                Kerning = true,
                WordWrap = text.WordWrap
            };

            textShape.Location.Copy(text.Location.X, text.Location.Y, text.Location.Z);

            _currentCharSetting = new CharacterSetting();

            RtfParser parser = new RtfParser();

            parser.TextStateChanged += parser_TextStateChanged;
            parser.TextAppended += parser_TextAppend;

            parser.ParseRtf(text.Text);

            return textShape;
        }

        /// <summary>
        /// Assigning FontName is where a font gets loaded; a failure is recorded and remembered so
        /// later chars in that font do not retry it.
        /// </summary>
        private void makeCharacter(CharacterSetting charSetting)
        {
            WelveVex.ScanDevice.Character character = new WelveVex.ScanDevice.Character();
            character.ItalicAngle = charSetting.CharacterObliqueAngle;
            character.FontStyle = charSetting.FontStyle;

            try
            {
                // Case-insensitive; a null previous name differs from any non-null face. Example:
                // A fails, B loads, then A is skipped, as A is still the last failure; had C
                // failed in between, A would be tried and listed again.
                if (string.Compare(charSetting.FontFaceName, this._previousSizeErroredFontName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    character.FontName = charSetting.FontFaceName;
                }
            }
            catch (ArgumentException)
            {
                this._previousSizeErroredFontName = charSetting.FontFaceName;

                this._errorFontList.Add(charSetting.FontFaceName);
            }
            catch (System.IO.FileNotFoundException)
            {
                this._previousSizeErroredFontName = charSetting.FontFaceName;

                this._errorFontList.Add(charSetting.FontFaceName);
            }
        }

        /// <summary>
        /// Fonts are checked once per char, not once per run.
        /// </summary>
        private void parser_TextAppend(object sender, TextAppendEventArgs e)
        {
            for (int i = 0; i < e.Text.Length; i++)
            {
                this.makeCharacter(this._currentCharSetting);
            }
        }

        private void parser_TextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            _currentCharSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
        }

        private void update_parser_TextAppend(object sender, TextAppendEventArgs e)
        {
            string sampleString = e.Text;

            for (int i = 0; i < sampleString.Length; i++)
            {
                // The char is stored in the running setting, then cloned, so each snapshot keeps
                // its own char and format.
                _currentCharSetting.Character = e.Text[i];

                _charSetList.Add(_currentCharSetting.Clone());
            }
        }

        /// <summary>
        /// Substitution happens before the property reaches the running setting, so snapshots taken
        /// later carry the new path.
        /// </summary>
        private void update_parser_TextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            string fontName;

            // check font name
            if (e.TextProperty == TextStateProperty.FontFace)
            {
                // Lookup uses only the file name: a face given as a path is matched by its last
                // segment, such as old.ttf.
                fontName = System.IO.Path.GetFileName((string)e.PropertyValueObject);

                // 사용자가 선택한 Font_Name_Dictionary에 오류난 fontface가 있을 경우 변경해준다.
                if (_dicFontOldNewpath.ContainsKey(fontName))
                {
                    // Writing into the event args makes the replacement the value passed to
                    // UpdateCharacterProperty below.
                    e.PropertyValueObject = _dicFontOldNewpath[fontName];
                }
            }

            _currentCharSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
        }
    }
}
