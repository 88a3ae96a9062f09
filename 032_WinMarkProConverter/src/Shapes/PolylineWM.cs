/*
 * Polyline wrapper that turns stored vertices into a scanner PolylineShape. The points are treated
 * as inches and converted to millimetres. It can be built from a PolylineEntity or from raw
 * points. After construction both paths read only the copied fields, so the conversion and getters
 * behave the same either way. Newtonsoft JSON attributes rename Points and Is_Closed on
 * serialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;

namespace WinMarkProConverter.Shapes
{
    class PolylineWM : IShape
    {
        private PolylineEntity polyE;
        private List<List<float>> points;
        private bool isClosed;
        private List<LinePattern> hatchPatterns;
        private LaserProperties polyLaserProp;

        /// <summary>
        /// Copies the entity's references for points, closed flag, laser properties and hatch
        /// patterns. It does not make deep copies.
        /// </summary>
        public PolylineWM(PolylineEntity pE)
        {
            polyE = pE;
            points = polyE.Points;
            isClosed = polyE.Is_closed;
            polyLaserProp = polyE.Laser_Properties;
            hatchPatterns = polyE.Hatch_Patterns;
        }

        /// <summary>
        /// polyE stays null in this constructor. That works because no member reads polyE, and
        /// Hatch_Patterns returns null.
        /// </summary>
        public PolylineWM(List<List<float>> points, bool isClosed, LaserProperties laserProp)
        {
            this.points = points;
            this.isClosed = isClosed;
            this.polyLaserProp = laserProp;
            this.hatchPatterns = null;
        }
        #region Get Set Members

        public string Shape
        {
            get { return "IxtadorPolyline"; }
        }
        [JsonProperty("Vertices")]
        public List<List<float>> Points
        {
            get { return points; }
        }
        [JsonProperty("Closed")]
        public bool Is_Closed
        {
            get { return isClosed; }
        }
        public LaserProperties Laser_Properties
        {
            get { return polyLaserProp; }
        }
        public List<LinePattern> Hatch_Patterns
        {
            get { return hatchPatterns;  }
        }
        #endregion

        #region IShape Members

        /// <summary>
        /// Each inner point list must hold at least three values (X, Y, Z), or indexing throws
        /// ArgumentOutOfRangeException. Each coordinate is multiplied by 25.4. For example, [1,
        /// 0.5, 0] becomes the vertex (25.4, 12.7, 0). With an empty Points list, an empty polyline
        /// is still added.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float inchTommConvFactor = 25.4f;
            PolylineShape polyLine = new PolylineShape();
            polyLine.Closed = this.Is_Closed;
            List<Point3D> listOfPoints = new List<Point3D>();
            
            // assuming 1 = 1 inch and the value should be in mm
            for (int i = 0; i < Points.Count; i++)
                polyLine.AddVertex(new Point3D(Points[i][0] * inchTommConvFactor, Points[i][1] * inchTommConvFactor, Points[i][2] * inchTommConvFactor));
            
            iShapeBase.Add(polyLine);
        }

        #endregion
    }
}
