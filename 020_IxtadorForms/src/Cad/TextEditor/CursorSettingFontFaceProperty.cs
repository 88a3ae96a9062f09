/*
 * Holds the font face under the cursor and whether the items checked against it use different
 * faces. It converts implicitly to and from string, and CheckPropertyForCommon only ever sets
 * NotCommon, never clears it.
 */
namespace Ixtador.Forms.Cad.TextEditor
{
	public class CursorSettingFontFaceProperty
	{
		#region Fields

		private string _fontFace = string.Empty;
        private bool _notCommon = false;
		#endregion

		#region Properties
		public string FontFace
		{
			get { return _fontFace; }
			set { _fontFace = value; }
		}

        public bool NotCommon
        {
            get { return _notCommon; }
            set { _notCommon = value; }
        }

		#endregion

		#region Constructors
		public CursorSettingFontFaceProperty(string fontFace)
		{
			_fontFace = fontFace;
		}

		public CursorSettingFontFaceProperty()
		{
			_fontFace = string.Empty;
		}
		#endregion

		#region Implicit Operator Overloading
		public static CursorSettingFontFaceProperty ToCursorSettingFontFaceProperty(string value)
		{
			return new CursorSettingFontFaceProperty(value);
		}

		public static implicit operator CursorSettingFontFaceProperty(string value)
		{
			return new CursorSettingFontFaceProperty(value);
		}

		public static string FromCursorSettingFontFaceProperty(CursorSettingFontFaceProperty value)
		{
			return value.FontFace;
		}

		public static implicit operator string(CursorSettingFontFaceProperty value)
		{
			return value.FontFace;
		}
		#endregion

        /// <summary>
        /// Null and empty count as the same face: held "" with null checked stays common, held ""
        /// with "X" checked sets NotCommon, and held "X" with null checked sets NotCommon. The
        /// comparison is ordinal and case-sensitive, so "x" also differs from "X".
        /// </summary>
        public void CheckPropertyForCommon(string fontFaceToCheck)
        {
            if (string.IsNullOrEmpty(_fontFace))
            {
                if (!string.IsNullOrEmpty(fontFaceToCheck))
                {
                    _notCommon = true;
                }
            }
            else
            {
                if (_fontFace != fontFaceToCheck)
                {
                    _notCommon = true;
                }
            }
        }
	}
}
