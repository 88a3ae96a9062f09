/*
 * Rectangle wrapper over a PolylineEntity. Getters expose the rectangle's corner, size, angle and
 * winding, and JSON attributes rename two of them. The conversion builds a closed scanner polyline
 * from the entity's Point3D list, scaled from inches to millimetres. It then rotates the polyline
 * about a pivot computed from the first, second and fourth vertices. Because the pivot is computed
 * in millimetres too, the rotation acts in the same units as the vertices.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Drawing;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using WinMarkProConverter.Variables;
using WinMarkProConverter.Tools;

namespace WinMarkProConverter.Shapes
{
    class RectangleWM : IShape
    {
        private PolylineEntity polyE;
        

        public RectangleWM(PolylineEntity pE)
        {
            polyE = pE;
        }

        #region Get Set methods

        public string Shape
        {
            get
            { return "IxtadorRectangle"; }
        }
        /// <summary>
        /// Serialized by Newtonsoft as "Origin" instead of the property name.
        /// </summary>
        [JsonProperty("Origin")]
        public List<float> Lower_Left
        {
            get
            { return polyE.Lower_Left; }
        }
        public float Width
        {
            get
            { return polyE.Width; }
        }
        public float Height
        {
            get
            { return polyE.Height; }
        }
        public float Angle
        {
            get
            { return polyE.Angle; }
        }
        /// <summary>
        /// Serialized as "Clockwise".
        /// </summary>
        [JsonProperty("Clockwise")]
        public bool Is_Clockwise
        {
            get
            { return polyE.Is_Clockwise; }
        }
        public LaserProperties Laser_Properties
        {
            get { return polyE.Laser_Properties; }
        }
        public List<LinePattern> Hatch_Patterns
        {
            get { return polyE.Hatch_Patterns; }
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// ListOfPoint3D needs at least four points, because indices 0, 1 and 3 are read below.
        /// </summary>
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            float inchTommConvFactor = 25.4f;
            PolylineShape polyLine = new PolylineShape();
            // Always closed, whatever the entity's closed flag says.
            polyLine.Closed = true;
            
            List<Point3D> listOfPoints = new List<Point3D>();

            // assuming 1 = 1 inch and the value should be in mm
            foreach (Point3D pt in polyE.ListOfPoint3D)
            {
                polyLine.AddVertex(new Point3D(pt.X * inchTommConvFactor, pt.Y * inchTommConvFactor, pt.Z * inchTommConvFactor));
            }

            // The pivot X is the midpoint of vertices 0 and 1, and the pivot Y is the midpoint of
            // vertices 0 and 3. For corners (0,0), (2,0), (2,1) and (0,1) in inches, this gives pX
            // = (0+2)·25.4/2 = 25.4 and pY = (0+1)·25.4/2 = 12.7, the rectangle's centre in mm.
            float pX = ((polyE.ListOfPoint3D[0].X + polyE.ListOfPoint3D[1].X) * inchTommConvFactor) / 2;
            float pY = ((polyE.ListOfPoint3D[0].Y + polyE.ListOfPoint3D[3].Y) * inchTommConvFactor) / 2;
            
            // Angle is in degrees and is converted to radians, so 90 becomes about 1.5708. The
            // pivot's Z is fixed at 0.
            polyLine.Rotate(Angle * ((float)Math.PI) / 180, new Point3D(pX, pY, 0));

            iShapeBase.Add(polyLine);
        }

        #endregion
    }
}
