/*
 * A value type that pairs a border fill mode with a gap distance. Its fields are laid out in
 * declaration order. It has value equality over both fields, so Equals, == and != give the same
 * answer.
 */
using System.Runtime.InteropServices;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /// <summary>
    /// Sequential layout keeps the fill type before the gap in memory when the struct is marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TextBorderFill
    {
        TtfReturnType _BorderFillType;

        float _BorderGap;

        public TtfReturnType BorderFillType
        {
            get
            {
                return _BorderFillType;
            }
            set
            {
                _BorderFillType = value;
            }
        }

        public float BorderGap
        {
            get
            {
                return _BorderGap;
            }
            set
            {
                _BorderGap = value;
            }
        }

        /// <summary>
        /// A zeroed struct starts with fill type value zero and gap 0. This sets the hatch-only
        /// fill type explicitly.
        /// </summary>
        public void InitializeToDefaultValues()
        {
            _BorderFillType = TtfReturnType.HatchOnly;
            _BorderGap = 0;
        }

        public bool Equals(TextBorderFill borderFill)
        {
            // The float comparison is exact, so a NaN gap is never equal to anything, not even
            // itself.
            if(borderFill.BorderGap != this._BorderGap)
                return false;
            if(borderFill.BorderFillType != this._BorderFillType)
                return false;
            return true;
        }

        public override bool Equals(object obj)
        { 
            if (!(obj is TextBorderFill)) return false;
            return Equals((TextBorderFill)obj);
        }

        public override int GetHashCode()
        {
            // Only the gap feeds the hash. For example, 1.5 formats as "1.5", which gives 3.
            // Values that differ only in fill type get the same hash.
            return _BorderGap.ToString(System.Globalization.CultureInfo.InvariantCulture).Length;
        }

        public static bool operator ==(TextBorderFill borderFill1, TextBorderFill borderFill2)
        { 
          return borderFill1.Equals(borderFill2);
        }
 
        public static bool operator !=(TextBorderFill borderFill1, TextBorderFill borderFill2)
        { 
          return !borderFill1.Equals(borderFill2);
        }
    }
}
