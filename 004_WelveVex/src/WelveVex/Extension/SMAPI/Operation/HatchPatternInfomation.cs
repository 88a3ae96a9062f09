using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// One hatch pattern of a hatch operation with the laser parameters for it (null: the
    /// operation's own).
    /// </summary>
    internal class HatchPatternInfomation
    {
        public HatchPatternInfomation(HatchPattern hatchPattern) : this(hatchPattern, null)
        {
        }

        public HatchPatternInfomation(HatchPattern hatchPattern, LaserParameters laserParameters)
        {
            this.HatchPattern = hatchPattern;
            this.LaserParameters = laserParameters;
        }

        public HatchPattern HatchPattern { get; }

        public LaserParameters LaserParameters { get; }
    }
}
