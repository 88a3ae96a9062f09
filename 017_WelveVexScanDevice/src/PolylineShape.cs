using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// command to draw a polyline
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PolylineShape : ScanShape
    {
        /// <summary>
        /// define ShapeType as Polyline object
        /// </summary>
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.Polyline; }
        }

        #region Fields
        /// <summary>
        /// Owned by this shape and never exposed directly. Readers get a snapshot through
        /// VerticeList, and changes go through the Add and Clear methods.
        /// </summary>
        List<Point3D> verticeList;
        bool closed;
        float cutterCompensationWidth;
        CutterCompensationDirection cutterCompensationDirection;
        CutterCompensationExtensionStyle cutterCompensationExtensionStyle;
        #endregion
        #region Properties
        /// <summary>
        /// list of vertices
        /// </summary>
        [ComVisible(false)]
        [SmapiCppIncluded]
        public ReadOnlyCollection<Point3D> VerticeList
        {
            // The list is a new copy, so callers cannot add or remove vertices. The Point3D
            // objects inside are the same instances, so changing one changes this shape.
            get { return new List<Point3D>(this.verticeList).AsReadOnly(); }
        }

        /// <summary>
        /// Get/set whether the polyline is closed
        /// </summary>
        [SmapiCppIncluded]
        public bool Closed
        {
            get { return closed; }
            set { closed = value; }
        }
        /// <summary>
        /// cutter compensation width
        /// </summary>
        [SmapiCppIncluded]
        public float CutterCompensationWidth
        {
            get { return cutterCompensationWidth; }
            set { cutterCompensationWidth = value; }
        }
        /// <summary>
        /// cutter compensation direction
        /// </summary>
        [SmapiCppIncluded]
        public CutterCompensationDirection CutterCompensationDirection
        {
            get { return cutterCompensationDirection; }
            set { cutterCompensationDirection = value; }
        }
        /// <summary>
        /// cutter compensation extension style
        /// </summary>
        [SmapiCppIncluded]
        public CutterCompensationExtensionStyle CutterCompensationExtensionStyle
        {
            get { return cutterCompensationExtensionStyle; }
            set { cutterCompensationExtensionStyle = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Find the Polygon vertices
        /// </summary>
        /// <param name="centerPoint">center point of the polygon</param>
        /// <param name="noOfVertices">no. of sides</param>
        /// <param name="polygonRadius">radius of the polygon</param>
        /// <param name="isInscribePolygon">flag whether the polygon is inscribed in circle or boundry of the polygon outside the circle</param>
        /// <returns></returns>
        private List<Point3D> FindPolygonVertices(Point3D centerPoint, int noOfVertices, float polygonRadius, bool isInscribePolygon)
        {
            List<Point3D> vertexPointList = new List<Point3D>();
            double incAngle;
            double sectorAngle;
            double outAngle;
            ScanDevice.Base.Point3D firstPoint = new ScanDevice.Base.Point3D(0, 0, 0);
            double radius;

            // Angle between adjacent vertices. Example: 4 sides gives π/2, and 6 sides gives π/3.
            // A count of 0 divides by zero in double and gives infinity, which leads to no
            // vertices.
            incAngle = (2.0 * Math.PI) / noOfVertices;   // Increment of angle from point to point on circumference

            radius = polygonRadius;

            sectorAngle = 0.0;
            outAngle = 0.0;

            sectorAngle = 0.0;

            radius = polygonRadius;
            // Circumscribed case: the circle touches the middle of each side. The vertex distance
            // becomes r / cos(inc/2); for a square with r = 1 this is 1 / cos(π/4) ≈ 1.414. The
            // start is also turned by half a step so the sides, not the corners, face the axes.
            if (!isInscribePolygon)
            {
                // If polygon do not need to inscribed in circle, calculate the radius out of range
                radius = radius / Math.Cos(incAngle / 2);
                sectorAngle += incAngle / 2;
            }

            // Calculate the polygon vertices based on the center point, radius and the angle interpolation
            for (int noOfSides = 0; noOfSides < noOfVertices; noOfSides++)
            {
                // Angles decrease from vertex to vertex, so points come out clockwise in a y-up
                // frame. Example: an inscribed square with radius r about the origin gives (0,-r),
                // (-r,0), (0,r), (r,0), and the last one lies at -2π, the start direction.
                outAngle = sectorAngle -
                            ((noOfSides + 1) * incAngle);

                // firstPoint is reused only as scratch space; each vertex added to the list is a
                // new Point3D, so the list never holds the shared object.
                firstPoint.X = (float)(centerPoint.X + radius *
                                            Math.Cos(outAngle));
                firstPoint.Y =
                    (float)(centerPoint.Y + radius * Math.Sin(outAngle));
                
                vertexPointList.Add(new Point3D
                    (firstPoint.X, firstPoint.Y, centerPoint.Z));
            }
            return vertexPointList;
        }

        private void SetClockwise(bool needToReverse)
        {

            // Uses the sign of the shoelace area. A zero-area list (empty, one point, or collinear
            // points) counts as clockwise.
            bool isClockwise = IsPointsClockwise(verticeList);

            // If needToReverse and point array Clockwise is false or needToReverse is false and point array Clockwise is true we need to reverse the point array 
            if ((needToReverse && !isClockwise) || (!needToReverse & isClockwise))
            {
                // Reversing alone would put the first vertex last. Moving the last element back to
                // the front keeps the same start vertex: [A,B,C,D] becomes [D,C,B,A] and then
                // [A,D,C,B]. An empty list throws on the index below.
                verticeList.Reverse();

                Point3D tempPoint = verticeList[verticeList.Count - 1];
                verticeList.RemoveAt(verticeList.Count - 1);
                verticeList.Insert(0, tempPoint);
            }
        }

        /// <summary>
        /// Check whether the points are in clockwise
        /// </summary>
        /// <param name="pointList">List of points to be checked</param>
        /// <returns>If true,List of point are in clockwise order else counter clockwise order</returns>
        private static bool IsPointsClockwise(List<Point3D> pointList)
        {
            float area;
            area = FindAreaOfPoints(pointList);            // Find the area of polygon
            // Positive shoelace area means counterclockwise in a y-up frame; zero and negative
            // both return true.
            if (area > 0)
                // If the area is greater than 0 the points are counter clockwise
                return false;
            else
                // Otherwise the points are clockwise
                return true;
        }

        /// <summary>
        /// find the Area of the polygon Points
        /// </summary>
        /// <param name="pointList">Polygon points</param>
        /// <returns>area of the polygon</returns>
        public static float FindAreaOfPoints(List<Point3D> pointList)
        {
            float returnValue = 0;
            Point3D[] polygPoints;
            // An empty list skips the sum and returns 0, which IsPointsClockwise treats as
            // clockwise.
            if (pointList.Count > 0)
            {
                // These hold the negated first point, not a minimum. Adding them moves the polygon
                // so the first vertex is at the origin. The area does not change, and the float
                // products stay smaller for shapes far from the origin.
                float minX = -pointList[0].X;
                float minY = -pointList[0].Y;

                polygPoints = new Point3D[pointList.Count];
                for (int i = 0; i < pointList.Count; i++)
                {
                    polygPoints[i] = new Point3D(pointList[i].X + minX, pointList[i].Y + minY, pointList[i].Z);
                }
                // Shoelace sum over every edge. i % Length wraps the last vertex back to the
                // first, so the polygon is always treated as closed whatever Closed says. Z is
                // ignored.
                for (int i = 1; i <= polygPoints.Length; i++)
                    returnValue += (polygPoints[i - 1].X * polygPoints[i % polygPoints.Length].Y) - (polygPoints[i - 1].Y * polygPoints[i % polygPoints.Length].X);
            }
            // The shoelace sum is twice the signed area. Example: the counterclockwise unit square
            // (0,0), (1,0), (1,1), (0,1) sums to 2 and returns 1.
            return returnValue / 2;
        }
        #endregion
        #region ctor
        /// <summary>
        /// constructor: this only create a list object, you should do includeden the vertices yourself
        /// </summary>
        public PolylineShape()
        {
            this.verticeList = new List<Point3D>();
            ((IScanShape)this).ShapeName = "Polyline";
        }

        /// <summary>
        /// Constructor for polyline rectangle
        /// </summary>
        /// <param name="lowerLeftPoint">Lower left point</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        /// <param name="rectangleAngle">rotation angle of the rectangle around the lower left point</param>
        /// <param name="clockwise">clockwasedirection if true gives clock wise, if false gives anti-clock wise</param>
        public PolylineShape(Point3D lowerLeftPoint, float width, float height, float rectangleAngle, bool clockwise): this()
        {
            float left = lowerLeftPoint.X;
            float right = lowerLeftPoint.X + width;
            float bottom = lowerLeftPoint.Y;
            float top = lowerLeftPoint.Y + height;
            float z = lowerLeftPoint.Z;
            // The start is always the lower-left corner. Clockwise goes up the left side first,
            // and counterclockwise goes along the bottom first.
            if (clockwise == true)
            {
                this.verticeList.Add(new Point3D(left, bottom, z));
                this.verticeList.Add(new Point3D(left, top, z));
                this.verticeList.Add(new Point3D(right, top, z));
                this.verticeList.Add(new Point3D(right, bottom, z));
            }
            else
            {
                this.verticeList.Add(new Point3D(left, bottom, z));
                this.verticeList.Add(new Point3D(right, bottom, z));
                this.verticeList.Add(new Point3D(right, top, z));
                this.verticeList.Add(new Point3D(left, top, z));
            }
            // A copy of vertex 0 serves as the pivot, so the pivot stays fixed while vertices 1 to
            // 3 rotate about it. Vertex 0 is not rotated because it is the pivot.
            Point3D adjustPoint = new Point3D(this.verticeList[0].X, this.verticeList[0].Y, this.verticeList[0].Z);
            this.verticeList[1].Rotate(rectangleAngle, adjustPoint);
            this.verticeList[2].Rotate(rectangleAngle, adjustPoint);
            this.verticeList[3].Rotate(rectangleAngle, adjustPoint);
            // Rectangles and polygons built here are always closed; the parameterless constructor
            // leaves Closed false.
            this.closed = true;
        }

        /// <summary>
        /// Constructor for polyline equilateral polygon
        /// </summary>
        /// <param name="centerPoint">Center point</param>
        /// <param name="noOfSides">No. of sides</param>
        /// <param name="radius">Radius of the polygon</param>
        /// <param name="inscribedPolygon">If true inscribed in circle else boundry of the polygon outside the circle</param>
        /// <param name="clockwise">clockwise direction if true gives clock wise, if false gives anti-clock wise</param>
        public PolylineShape(Point3D centerPoint, int noOfSides, float radius, bool inscribedPolygon, bool clockwise): this()
        {
            foreach (Point3D eachPoint in FindPolygonVertices(centerPoint, noOfSides, radius, inscribedPolygon))
            {
                this.verticeList.Add(eachPoint);
            }
            this.closed = true;
            // Vertices come out clockwise from FindPolygonVertices. This reorders them only when
            // counterclockwise is asked for, and keeps the same first vertex.
            SetClockwise(clockwise);
        }
        #endregion

        #region Methods
        /// <summary>
        /// add a point to the list
        /// </summary>
        /// <param name="vertex"></param>
        [SmapiCppIncluded]
        public void AddVertex(Point3D vertex)
        {
            // The Point3D is stored by reference, so later changes by the caller move this vertex.
            // A null argument is added as is.
            this.verticeList.Add(vertex);
        }

        /// <summary>
        /// Adding vertices to vertex list, the raw array format is: pointList=[x0,y0,z0,x1,y1,z1,...,x(n-1),y(n-1),z(n-1)];
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="vertexCount"></param>
        [SmapiCppIncluded]
        public void AddRawVertexArray(float[] pointList, int vertexCount)
        {
            // pointList must hold at least 3 × vertexCount floats, or the read throws
            // IndexOutOfRangeException partway, leaving the vertices read so far already added. C#
            // evaluates arguments left to right, so the three index++ reads give X, Y and Z in
            // order.
            int index = 0;
            for (int i = 0; i < vertexCount; i++)
            {
                Point3D point = new Point3D(pointList[index++], pointList[index++], pointList[index++]);
                this.verticeList.Add(point);
            }
        }

        /// <summary>
        /// Adding vertices to vertex list, the raw array format is: pointList=[x0,y0,x1,y1,...,x(n-1),y(n-1)] the elevation is by 3rd parameter. 
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="vertexCount"></param>
        /// <param name="elevation"></param>
        [SmapiCppIncluded]
        public void AddRawVertexArray(float[] pointList, int vertexCount, float elevation)
        {
            // Needs at least 2 × vertexCount floats; every vertex gets the same Z from elevation.
            // Example: [1,2,3,4] with a count of 2 and elevation 5 gives (1,2,5) and (3,4,5).
            int index = 0;
            for (int i = 0; i < vertexCount; i++)
            {
                Point3D point = new Point3D(pointList[index++], pointList[index++], elevation);
                this.verticeList.Add(point);
            }
        }

        /// <summary>
        /// Adding multiple vertices from a point list
        /// </summary>
        /// <param name="points"></param>
        public void AddVertices(List<Point3D> points)
        {
            // A null list is ignored without error. The points are added by reference, not copied.
            if (points != null)
            {
                this.verticeList.AddRange(points);
            }
        }

        /// <summary>
        /// clear all the vertices
        /// </summary>
        [SmapiCppIncluded]
        public void ClearVertices()
        {
            this.verticeList.Clear();
        }

        /// <summary>
        /// clone an new instance of polyline
        /// </summary>
        /// <returns>cloned shape object</returns>
        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            // A default instance starts with an empty list and Closed false, and CopyShape then
            // fills both.
            PolylineShape returnValue = new PolylineShape();
            returnValue.Copy(this);
            return returnValue;
        }

        /// <summary>
        /// copy the property value of the source shape
        /// </summary>
        /// <param name="sourceShape">source shape</param>
        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // Direct cast: a source that is not a PolylineShape throws InvalidCastException.
            PolylineShape polyLine = (PolylineShape)sourceShape;
            // Cleared first, so copying onto a shape that already has vertices replaces them
            // instead of appending.
            this.verticeList.Clear();
            foreach (Point3D vertex in polyLine.VerticeList)
            {
                // New Point3D objects, so the copy and the source never share vertices even though
                // VerticeList hands out the original instances.
                Point3D point = new Point3D();
                point.Copy(vertex.X, vertex.Y, vertex.Z);
                this.verticeList.Add(point);
            }
            this.Closed = polyLine.Closed;
            this.CutterCompensationDirection = polyLine.CutterCompensationDirection;
            this.CutterCompensationExtensionStyle = polyLine.CutterCompensationExtensionStyle;
            this.CutterCompensationWidth = polyLine.CutterCompensationWidth;
        }
        #endregion
    }
}
