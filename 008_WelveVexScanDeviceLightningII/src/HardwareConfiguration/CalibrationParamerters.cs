namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
    /// <summary>
    /// Calibration Parameters
    /// </summary>
    internal struct CalibrationParamerters
    {
        private double xCalibrationFactor;

        private double yCalibrationFactor;

        private double zCalibrationFactor;

        /// <summary>
        /// Mirror and surface distances can only be set; this struct exposes no read of them.
        /// </summary>
        private double xyMirrorDistInMm;

        private double yMirrorToRefSurfaceDistInMm;

        private double refSurfaceToWorkSurfaceDistInMm;

        private double xgalvoMechHalfAngleDeg;

        private double ygalvoMechHalfAngleDeg;

        /// <summary>
        /// Records whether a third (z) axis is fitted.
        /// </summary>
        private bool thirdAxisPresent;

        /// <summary>
        /// Gets or sets the calibration factor specified in the machine configuration table for the
        /// x-axis of (Radians/Volts).
        /// </summary>
        public double XCalibrationFactor
        {
            get
            {
                return xCalibrationFactor;
            }

            set
            {
                xCalibrationFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the calibration factor specified in the machine configuration table for the
        /// y-axis of (Radians/Volts).
        /// </summary>
        public double YCalibrationFactor
        {
            get
            {
                return yCalibrationFactor;
            }

            set
            {
                yCalibrationFactor = value;
            }
        }

        /// <summary>
        /// Gets or sets the calibration factor specified in the machine configuration table for the
        /// z-axis of (Radians/Volts).
        /// </summary>
        public double ZCalibrationFactor
        {
            get
            {
                return zCalibrationFactor;
            }

            set
            {
                zCalibrationFactor = value;
            }
        }

        /// <summary>
        /// Sets the distance between x & y galvo mirror is Millimeters specified in the machine configuration table.
        /// </summary>
        public double XyMirrorDistInMm
        {
            set
            {
                xyMirrorDistInMm = value;
            }
        }

        /// <summary>
        /// Sets the distance from the middle of the y-galvo mirror to the reference surface in Millimeters specified in the machine configuraiton table.
        /// </summary>
        public double YMirrorToRefSurfaceDistInMm
        {
            set
            {
                yMirrorToRefSurfaceDistInMm = value;
            }
        }

        /// <summary>
        /// Sets the distance from the reference surface to the work surface in Millimeters as specified in the machine configuration table.
        /// </summary>
        public double RefSurfaceToWorkSurfaceDistInMm
        {
            set
            {
                refSurfaceToWorkSurfaceDistInMm = value;
            }
        }

        /// <summary>
        /// Gets or sets the galvo Y angle.
        /// </summary>
        public double YGalvoMechHalfAngleDeg
        {
            get
            {
                return ygalvoMechHalfAngleDeg;
            }

            set
            {
                ygalvoMechHalfAngleDeg = value;
            }
        }

        /// <summary>
        /// Gets or sets the galvo X angle.
        /// </summary>
        public double XGalvoMechHalfAngleDeg
        {
            get
            {
                return xgalvoMechHalfAngleDeg;
            }

            set
            {
                xgalvoMechHalfAngleDeg = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [third axis present].
        /// </summary>
        public bool ThirdAxisPresent
        {
            get
            {
                return thirdAxisPresent;
            }

            set
            {
                thirdAxisPresent = value;
            }
        }
    }
}
