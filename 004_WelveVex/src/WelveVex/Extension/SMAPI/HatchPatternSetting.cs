/*
 * Pairs a hatch pattern with optional laser parameters in a plain holder whose properties read and
 * write the two backing fields with no checks.
 */
namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// Holds a hatch pattern together with its laser parameters.
    /// </summary>
    class HatchPatternSetting
    {
        ScanDevice.Base.HatchPattern _pattern;
        ScanDevice.Base.LaserParameters _laserParameters;
        public HatchPatternSetting(ScanDevice.Base.HatchPattern hatch)
        {
            // The pattern is stored as passed, null included, because the setter does no
            // validation.
            this.Pattern = hatch;
            // Without laser parameters this stays null, so readers must allow for it being unset.
            LaserParameters = null;
        }

        public HatchPatternSetting(ScanDevice.Base.HatchPattern hatch, ScanDevice.Base.LaserParameters laser)
        {
            this.Pattern = hatch;
            LaserParameters = laser;
        }

        public ScanDevice.Base.HatchPattern Pattern
        {
            get
            {
                return _pattern;
            }
            set
            {
                _pattern = value;
            }
        }

        public ScanDevice.Base.LaserParameters LaserParameters
        {
            get
            {
                return _laserParameters;
            }
            set
            {
                _laserParameters = value;
            }
        }
    }
}
