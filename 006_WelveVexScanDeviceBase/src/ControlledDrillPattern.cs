/*
 * An abstract drill-pattern base that adds a LaserParameters value. The value is kept in a private
 * auto-property that starts null, and subclasses may override the virtual property.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class ControlledDrillPattern : DrillPattern
    {
        private LaserParameters _laserParameters { get; set; }
        public virtual LaserParameters LaserParameters
        {
            get { return _laserParameters; }
            set { _laserParameters = value; }
        }

        protected ControlledDrillPattern()
        {
        }
    }
}
