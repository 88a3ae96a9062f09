using System;
using System.Globalization;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents character line gap info
    /// </summary>
    public struct CharacterLineGapInfo
    {
        private float ascent;
        private float decent;
        private float lineGap;

        /// <summary>
        /// Returns ascent
        /// </summary>
        public float Ascent
        {
            get { return ascent; }
            set { ascent = value; }
        }

        /// <summary>
        /// Returns decent
        /// </summary>
        public float Decent
        {
            get { return decent; }
            set { decent = value; }
        }

        public float Descent { get { return decent; } set { decent = value; } }

        /// <summary>
        /// Returns line gap
        /// </summary>
        public float LineGap
        {
            get { return lineGap; }
            set { lineGap = value; }
        }

        /// <summary>
        /// Returns a string that represents character's line gap info
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(Ascent: {0}, Decent: {1}, LineGap: {2})", ascent, decent, lineGap);
        }

        /// <summary>
        /// Determines whether character's line gap info's are equal
        /// </summary>
        /// <param name="obj">The line gap info to compare with.</param>
        public override bool Equals(Object obj)
        {
            // The unboxing cast throws for null or other types instead of returning false.
            return this == (CharacterLineGapInfo) obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses the default value-type hash, which is computed separately from the fields
            // compared by ==.
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether two <c>CharacterLineGapInfo<c/> are equal. This overload of the == operator exists to overcome the boxing-unboxing issue while comparing these structs.
        /// </summary>
        /// <param name="characterGapInfo1">The first character line gap info to compare.</param>
        /// <param name="characterGapInfo2">The second character line gap info to compare.</param>
        /// <returns>true if the line gap infos are equal, false otherwise</returns>
        public static bool operator ==(CharacterLineGapInfo characterGapInfo1, CharacterLineGapInfo characterGapInfo2)
        {
            // All three metrics must match exactly as floats; there is no tolerance for rounding
            // differences.
            return 
                characterGapInfo1.Ascent == characterGapInfo2.Ascent && 
                characterGapInfo1.Decent == characterGapInfo2.Decent && 
                characterGapInfo1.LineGap == characterGapInfo2.LineGap;
        }

        /// <summary>
        /// Determines wheter two <c>CharacterLineGapInfo<c/> are not equal. This overload of the != operator exists to overcome the boxing-unboxing issue while comparing these structs.
        /// </summary>
        /// <param name="characterGapInfo1">The first character line gap info to compare.</param>
        /// <param name="characterGapInfo2">The second character line gap info to compare.</param>
        /// <returns>true if the line gap infos are not equal, false otherwise</returns>
        public static bool operator !=(CharacterLineGapInfo characterGapInfo1, CharacterLineGapInfo characterGapInfo2)
        {
            // Defined through == so the two operators always agree.
            return !(characterGapInfo1 == characterGapInfo2);
        }
    }
}
