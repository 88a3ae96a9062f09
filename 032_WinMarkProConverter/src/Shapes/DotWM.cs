/*
 * Wraps a SpotEntity as a single dot. The getters expose location, duration and laser settings for
 * JSON output. AddShapeFromExtentionDLL adds a scan-device DotShape whose X, Y and Z are the
 * location scaled by 25.4.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;

namespace WinMarkProConverter.Shapes
{
    class DotWM : IShape
    {
        private SpotEntity spotE;
        public DotWM(SpotEntity spotE)
        {
            this.spotE = spotE;
        }
        public string Shape
        {
            get { return "IxtadorDot"; }
        }
        public List<float> Location
        {
            get { return spotE.Location; }
        }

        public float Duration
        {
            get { return spotE.Duration; }
        }

        public LaserProperties Laser_Properties
        {
            get { return spotE.Laser_Properties; }
        }
        /// <summary>
        /// Only the position reaches the DotShape; this method does not set Duration or the laser
        /// settings on it. Location needs three entries; (0.5, 1, 0) becomes (12.7, 25.4, 0).
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            DotShape iDot = new DotShape();
            float ifChangeValue = (float)25.4;
            iDot.X = (float)Location[0] * ifChangeValue;
            iDot.Y = (float)Location[1] * ifChangeValue;
            iDot.Z = (float)Location[2] * ifChangeValue;
            iShapeBase.Add(iDot);
        }
    }
}
