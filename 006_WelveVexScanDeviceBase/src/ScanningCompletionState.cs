/*
 * COM-visible settings for what happens when scanning ends: whether the laser is disabled or left
 * on, and whether and where the beam is sent home.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScanningCompletionState
    {
        private bool beamHomeEnabled;
        private bool disableLaser;
        private Point3D beamHomePosition;
        private bool setLaserOn;
        [SmapiCppIncluded]
        public bool SetLaserOn
        {
            get
            {
                return setLaserOn;
            }
            set
            {
                setLaserOn = value;
            }
        }
        [SmapiCppIncluded]
        public bool BeamHomeEnabled
        {
            get { return beamHomeEnabled; }
            set { beamHomeEnabled = value; }
        }
        [SmapiCppIncluded]
        public Point3D BeamHomePosition
        {
            get { return beamHomePosition; }
            set { beamHomePosition = value; }
        }
        [SmapiCppIncluded]
        public bool DisableLaser
        {
            get { return disableLaser; }
            set { disableLaser = value; }
        }
        [SmapiCppIncluded]
        public ScanningCompletionState()
        {
            // A new state disables the laser and holds a default home position, while
            // BeamHomeEnabled and SetLaserOn start as false.
            beamHomePosition = new Point3D();
            this.disableLaser = true;
        }
    }
}
