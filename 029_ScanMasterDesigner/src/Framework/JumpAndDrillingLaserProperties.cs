namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Values controlling jumping and drilling options.
    /// </summary>
    public class JumpAndDrillingLaserProperties
    {
        private float laserModulationDelay;
        private float laserPulseSkew;
        private float laserOffLag;

        /// <summary>
        /// Initializes a new instance of the <see cref="JumpAndDrillingLaserProperties" /> class.
        /// </summary>
        public JumpAndDrillingLaserProperties(float laserModulationDelay, float laserPulseSkew, float laserOffLag)
        {
            this.LaserModulationDelay = laserModulationDelay;
            this.LaserPulseSkew = laserPulseSkew;
            this.LaserOffLag = laserOffLag;
        }

        /// <summary>
        /// Gets or sets the Laser Modulation Delay used during jumping and drilling.
        /// </summary>
        public float LaserModulationDelay
        {
            get { return this.laserModulationDelay; }
            set { this.laserModulationDelay = value; }
        }

        /// <summary>
        /// Gets or sets the Laser Pulse Skew used during corners, jumping and drilling.
        /// </summary>
        public float LaserPulseSkew
        {
            get { return this.laserPulseSkew; }
            set { this.laserPulseSkew = value; }
        }

        /// <summary>
        /// Gets or sets the Laser Off lag used during jumping and drilling.
        /// </summary>
        public float LaserOffLag
        {
            get { return this.laserOffLag; }
            set { this.laserOffLag = value; }
        }
    }
}
