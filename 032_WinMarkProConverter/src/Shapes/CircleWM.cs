/*
 * Wraps an ArcEntity as a full circle. The getters feed JSON output, and AddShapeFromExtentionDLL
 * builds a scan-device CircleShape from the centre and radius, each scaled by 25.4 (inches to
 * millimetres).
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using WinMarkProConverter.Variables;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;

namespace WinMarkProConverter.Shapes
{
    class CircleWM : IShape
    {
        ArcEntity arcE =null;
        public CircleWM(ArcEntity aE)
        {
            arcE = aE;
        }
        public string Shape
        {
            get { return "IxtadorCircle"; }
        }

        [JsonProperty("Point")]
        public List<float> Center
        {
            get { return arcE.Center; }
        }
        public float Radius
        {
            get { return arcE.Radius; }
        }
        /// <summary>
        /// Serialized as a constant 0. The CircleShape built below takes its Z from the third
        /// centre coordinate, not from this value.
        /// </summary>
        public float Elevation
        { 
            get { return (float)0.0; }
        }
        public LaserProperties Laser_Properties
        {
            get { return arcE.Laser_Properties; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            CircleShape iS = new CircleShape();
            float ifChangeValue = (float)25.4;
            float C_X = (float)Center[0] * ifChangeValue;
            float C_Y = (float)Center[1] * ifChangeValue;
            // The third centre entry, scaled like X and Y, becomes the circle's Z, so Center needs
            // at least three values. Example: centre (1, 1, 0.5) with radius 1 gives (25.4, 25.4,
            // 12.7) and radius 25.4.
            float elevation = (float)Center[2] * ifChangeValue;
            iS.CenterPoint = new Point3D(C_X, C_Y, elevation);
            iS.Radius = (float)Radius * ifChangeValue;

            iShapeBase.Add(iS);
        }
    }
}
