/*
 * Holds one laser head's settings as a mutable object: a head type, two integer bit values and a
 * master oscillator delay, all set to fixed defaults at construction.
 */
namespace WelveVex.ScanDevice.LightningII
{
    internal class LaserConfiguration
    {
        private LaserHeadType headType;
        private int masterOscBit;
        private int guidLaserBit;
        private int masterOscDelay;
        #region Accessors
        /// <summary>
        /// Stores any int as given, negatives included, since the setter applies no range check.
        /// </summary>
        public int MasterOscillatorDelay
        {
            get { return masterOscDelay; }
            set { masterOscDelay = value; }
        }
        public int GuidLaserBit
        {
            get { return guidLaserBit; }
            set { guidLaserBit = value; }
        }
        public int MOBit
        {
            get { return masterOscBit; }
            set { masterOscBit = value; }
        }
        public LaserHeadType HeadType
        {
            get { return headType; }
            set { headType = value; }
        }
        #endregion
        /// <summary>
        /// Sets every field through its property, giving Default, zero, zero and 7.
        /// </summary>
        public LaserConfiguration()
        {
            HeadType = LaserHeadType.Default;
            MOBit = 0;
            GuidLaserBit = 0;
            MasterOscillatorDelay = 7;
        }
    }
}
