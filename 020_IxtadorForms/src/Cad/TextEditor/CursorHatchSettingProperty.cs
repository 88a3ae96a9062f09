/*
 * Holds the hatch patterns under the cursor and whether they differ between items. A list converts
 * to and from this type implicitly. CheckPropertyForCommon compares another list item by item with
 * the held one, sets NotCommon and appends the patterns that differ, so the held list grows to
 * cover every pattern seen.
 */
using Ixtador.Framework.Hatch;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Forms.Cad.TextEditor
{
	public class CursorHatchSettingProperty
	{
		#region Fields

        private bool _notCommon = false;
        private List <HatchPattern> _hatchPatternList = new List<HatchPattern>();

		#endregion

		#region Properties

        public List<HatchPattern> HatchPatternList
        {
            get { return _hatchPatternList; }
            set { _hatchPatternList = value; }
        }

        public bool NotCommon
        {
            get { return _notCommon; }
            set { _notCommon = value; }
        }
        #endregion

		#region Constructors
		public CursorHatchSettingProperty(List<HatchPattern> patternList)
		{
            // Copies the list, so adding to HatchPatternList does not grow the caller's list; the
            // pattern objects themselves are shared.
            _hatchPatternList = new List<HatchPattern>(patternList);
		}

		public CursorHatchSettingProperty()
		{
            _hatchPatternList = new List<HatchPattern>();
		}
		#endregion

		#region Implicit Operator Overloading
		public static CursorHatchSettingProperty ToCursorHatchSettingProperty(List<HatchPattern> value)
		{
			return new CursorHatchSettingProperty(value);
		}

		public static implicit operator CursorHatchSettingProperty(List<HatchPattern> value)
		{
			return new CursorHatchSettingProperty(value);
		}

		public static List<HatchPattern> FromCursorHatchSettingProperty(CursorHatchSettingProperty value)
		{
			return value.HatchPatternList;
		}

		/// <summary>
		/// Returns the internal list itself, unlike the conversion from a list, which copies it.
		/// </summary>
		public static implicit operator List<HatchPattern>(CursorHatchSettingProperty value)
		{
			return value.HatchPatternList;
		}
		#endregion

        /// <summary>
        /// With [A,B] held and [A,C] checked, C differs, so NotCommon is set and a clone of C is
        /// appended, giving [A,B,C]; iCount is read before the loop, so appended items are not
        /// compared again. A list of different length is appended whole, without cloning.
        /// </summary>
        public void CheckPropertyForCommon(List<HatchPattern> patternListToCheck)
        {
            if (_hatchPatternList.Count == patternListToCheck.Count)
            {
                for (int i = 0, iCount = _hatchPatternList.Count; i < iCount; i++)
                {
                    if (!_hatchPatternList[i].Equals(patternListToCheck[i]))
                    {
                        _notCommon = true;
                        _hatchPatternList.Add(patternListToCheck[i].Clone());
                    }
                }
            }
            else
            {
                _hatchPatternList.AddRange(patternListToCheck);
                _notCommon = true;
            }
        }
	}
}
