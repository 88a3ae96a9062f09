using System.Collections.Generic;
using Ixtador.Framework.Native;

namespace Ixtador.Framework.Native
{
    /// <summary>
    /// Contains measured TTF font offsets
    /// </summary>
    public struct CharacterOffsetData
    {
        /// <summary>
        /// Immutable apart from the contents of the list it holds.
        /// </summary>
        private readonly int characterCode;
        private readonly float averageCharWidth;
        private readonly float averageCharHeight;
        /// <summary>
        /// Filled from the minimumCharacterSize constructor argument and exposed as
        /// MinimumCharacterSize.
        /// </summary>
        private readonly float maxOffset;

        private readonly float yMin;
        private readonly float yMax;

        private readonly int numberOfOffsetEntries;
        private IList<OffsetInfo> offsetInformationList;

        /// <summary>
        /// Constructor
        /// </summary>
        public CharacterOffsetData(int characterId, int numberOfOffsetEntries, IList<OffsetInfo> offsetInformationList, float minimumCharacterSize, float averageCharWidth, float averageCharHeight, float yMin, float yMax)
        { 
            this.characterCode = characterId;
            this.averageCharWidth = averageCharWidth;
            this.averageCharHeight = averageCharHeight;
            this.maxOffset = minimumCharacterSize;
            this.yMax = yMax;
            this.yMin = yMin;
            // Not checked against the list's Count, so the two may differ.
            this.numberOfOffsetEntries = numberOfOffsetEntries;
            // Stores the caller's list without copying, so later changes to that list show up
            // here.
            this.offsetInformationList = offsetInformationList; 
        }

        /// <summary>
        /// TTF font character Y max extend
        /// </summary>
        public float YMax
        {
            get { return yMax; }
        }

        /// <summary>
        /// TTF font character Y min extend
        /// </summary>
        public float YMin
        {
            get { return yMin; } 
        }

        /// <summary>
        /// TTF font character average height
        /// </summary>
        public float AverageCharHeight
        {
            get { return averageCharHeight; }
        }

        /// <summary>
        /// TTF font character average width
        /// </summary>
        public float AverageCharWidth
        {
            get { return averageCharWidth; }
        }

        /// <summary>
        /// TTF font character minimum size
        /// </summary>
        public float MinimumCharacterSize
        {
            get { return maxOffset; }
        }

        /// <summary>
        /// TTF font character code
        /// </summary>
        public int CharacterCode
        {
            get { return characterCode; }
        }

        /// <summary>
        /// TTF font character offset data
        /// </summary>
        public IList<OffsetInfo> OffsetInformationList
        {
            get { return offsetInformationList;  }
        }

        /// <summary>
        /// TTF font character number of offset data entries
        /// </summary>
        public int NumberOfOffsetEntries
        {
            get { return numberOfOffsetEntries; }
        }

        /// <summary>
        /// Custom equals for structure
        /// </summary>
        public bool Equals(CharacterOffsetData characterOffsetData)
        {
            // Floats are compared exactly, and the list by reference. Equal contents in a
            // different list instance compare unequal.
            return ((characterOffsetData.characterCode == characterCode) &&
                (characterOffsetData.numberOfOffsetEntries == numberOfOffsetEntries) &&
                (characterOffsetData.maxOffset == maxOffset) &&
                (characterOffsetData.averageCharWidth == averageCharWidth) &&
                (characterOffsetData.averageCharHeight == averageCharHeight) &&
                (characterOffsetData.yMax == yMax) &&
                (characterOffsetData.yMin == yMin) &&
                (characterOffsetData.offsetInformationList == offsetInformationList));
        }

        /// <summary>
        /// Custom equals for the structure
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CharacterOffsetData)) { return false; }
            return this.Equals((CharacterOffsetData)obj);
        }

        /// <summary>
        /// Custom equal operator
        /// </summary>
        public static bool operator == (CharacterOffsetData value1, CharacterOffsetData value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Custom not equal operator
        /// </summary>
        public static bool operator != (CharacterOffsetData value1, CharacterOffsetData value2)
        {
            return !(value1.Equals(value2));
        }

        /// <summary>
        /// Hash code helper
        /// </summary>
        public override int GetHashCode()
        {
            // Uses only fields that Equals also compares, so equal values hash alike. For example,
            // 2 entries with code 65 give 130. Zero entries always give 0.
            return numberOfOffsetEntries * characterCode; // Don't use the offset array
        }
    }
}
