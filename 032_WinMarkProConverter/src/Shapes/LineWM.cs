/*
 * Represents a straight segment, built either from a PolylineEntity's start and end or from
 * explicit points plus laser settings. The points are captured at construction and serialized as
 * StartPoint and EndPoint. AddShapeFromExtentionDLL scales them by 25.4 into a scan-device
 * LineShape.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using Newtonsoft.Json;
using WinMarkProConverter.Variables;

namespace WinMarkProConverter.Shapes
{
    class LineWM : IShape
    {
        LaserProperties lineLaserProp=null;
        PolylineEntity polyE = null;
        /// <summary>
        /// These store references to the lists passed in, so later changes to those lists show
        /// through Start and End.
        /// </summary>
        List<float> StartPoint = null;
        List<float> EndPoint = null;

        
        public LineWM(PolylineEntity pE)
        {
            polyE = pE;
            StartPoint = pE.Start;
            EndPoint = pE.End;
            lineLaserProp = pE.Laser_Properties;
        }
        /// <summary>
        /// Builds a line without a PolylineEntity. polyE stays null here, and nothing in this class
        /// reads it.
        /// </summary>
        public LineWM(List<float> startPoint, List<float> endPoint, LaserProperties laserProp)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            lineLaserProp = laserProp;
        }
        public string Shape
        {
            get { return "IxtadorLine"; }
        }
        [JsonProperty("StartPoint")]
        public List<float> Start
        {
            get { return StartPoint; }
        }
        [JsonProperty("EndPoint")]
        public List<float> End
        {
            get { return EndPoint; }
        }

        public LaserProperties Laser_Properties
        {
            get { return lineLaserProp; }
        }
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            LineShape iS = new LineShape();
            float ifChangeValue = (float)25.4;
            // Each point needs three coordinates: (1, 0, 0) to (2, 0, 0) becomes (25.4, 0, 0) to
            // (50.8, 0, 0).
            iS.StartPoint = new Point3D((float)Start[0] * ifChangeValue, (float)Start[1] * ifChangeValue, (float)Start[2] * ifChangeValue);
            iS.EndPoint = new Point3D((float)End[0] * ifChangeValue, (float)End[1] * ifChangeValue, (float)End[2] * ifChangeValue);
            iShapeBase.Add(iS);
        }

    }
}
