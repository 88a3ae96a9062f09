/*
 * Identifies a hardware profile by its name and hardware type. Clone copies both, and IsEqual
 * compares them.
 */
using System;

namespace ScanMasterDesigner.Framework.Hardware
{
    public class HardwareProfileIdentity
    {
        public string Name { get; set; }
        public HardwareType HardwareType { get; set; }

        #region Clone

        public HardwareProfileIdentity Clone()
        {
            HardwareProfileIdentity clone = new HardwareProfileIdentity();
            clone.Name = this.Name;
            clone.HardwareType = this.HardwareType;
            return clone;
        }
        #endregion

        #region Comparison
        /// <summary>
        /// A null argument returns false. Names compare ordinally while ignoring case, so "XY1" and
        /// "xy1" with the same type are equal, and two null names also match.
        /// </summary>
        public bool IsEqual(HardwareProfileIdentity hardwareProfileIdentity)
        {
            return (hardwareProfileIdentity != null &&
                    hardwareProfileIdentity.HardwareType == this.HardwareType &&
                    string.Compare(hardwareProfileIdentity.Name, this.Name, StringComparison.OrdinalIgnoreCase) == 0);
        }
        #endregion
    }
}
