/*
 * Stores three laser timing values for jump-and-fire drilling as mutable floats. The constructor
 * fills all three, and the properties read or replace them with no range checks.
 */
namespace ScanMasterDesigner.Framework
{
    public class JumpAndFireDrillingLaserProperties
    {
        #region Fields

        float mLaserModulationDelay;
        float mLaserPulseSkew;
        float mLaserOffLag;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Assigns through the properties rather than the fields, so any checks later added to the
        /// setters also apply to constructor arguments.
        /// </summary>
        public JumpAndFireDrillingLaserProperties(float laserModulationDelay, float laserPulseSkew, float laserOffLag)
        {
            LaserModulationDelay = laserModulationDelay;
            LaserPulseSkew = laserPulseSkew;
            LaserOffLag = laserOffLag;
        }

        #endregion Constructors

        #region Properties

        public float LaserModulationDelay { get { return this.mLaserModulationDelay; } set { mLaserModulationDelay = value; } }
        public float LaserPulseSkew { get { return mLaserPulseSkew; } set { mLaserPulseSkew = value; } }
        public float LaserOffLag { get { return mLaserOffLag; } set { mLaserOffLag = value; } }

        #endregion Properties
    }
}
