using A;
namespace ScanMaster {
    /// <summary>
    /// Records which of two kinds of value has been added since Reset. Once a side is seen, Add
    /// leaves its flag untouched.
    /// </summary>
    internal class ThermocoupleTopSide {
        private bool hotSeen;
        private bool coldSeen;

        /// <summary>
        /// Gets value for "top" side of the thermocouple.  If the values are both "hot" or "cold", then null is returned.
        /// </summary>
        public bool? TopSide {
            get {
                if (hotSeen == coldSeen) {
                    return null;
                }

                // Exactly one flag is set here, so true means only hot was seen and false means
                // only cold.
                return hotSeen;
            }
        }

        public void Reset() {
            hotSeen = ConstantTable.Get(96) != 0;
            coldSeen = ConstantTable.Get(100) != 0;
        }

        public void Add(bool isHot) {
            if (isHot) {
                if (!hotSeen) {
                    hotSeen = ConstantTable.Get(104) != 0;
                }
            } else {
                if (!coldSeen) {
                    coldSeen = ConstantTable.Get(108) != 0;
                }
            }
        }
    }
}
