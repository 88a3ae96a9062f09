using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// An <see cref="LorderiaDxfShape"/> that maps to the LWPolyline object in dxf.
    /// </summary>
    /// <seealso cref="DxfGroupValue"/>
    internal sealed class DxfLwPolyline : LorderiaDxfShape
    {
        /// <summary>
        /// verticesCount is set separately from the vertices list. The loops index the list up to
        /// verticesCount - 1, so the list must already hold that many entries.
        /// </summary>
        private int flag, verticesCount = 0;
        private List<DxfGroupValue> vertices;
        private List<IxtadorShape> shapeList;
        /// <summary>
        /// Set once the list is built, so repeated calls do not append the same shapes again.
        /// </summary>
        private bool shapeListConstructed = false;

        /// <summary>
        /// Sets the number of the vertices.
        /// </summary>
        public int VerticesCount
        {
            set { verticesCount = value; }
        }

        /// <summary>
        /// Gets or sets the flag.
        /// </summary>
        public int Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        /// <summary>
        /// Gets the vertices.
        /// </summary>
        public IList<DxfGroupValue> Vertices
        {
            get { return vertices; }
        }

        /// <summary>
        /// Gets the shape list to which this dxf shape maps.
        /// </summary>
        public IList<IxtadorShape> ShapeList
        {
            get { return shapeList; }
        }

        /// <summary>
        /// Initialize an instance of <see cref="DxfLwPolyline"/>
        /// </summary>
        public DxfLwPolyline()
        {
            SetShapeType(DxfShapeType.LwPolyline);
            vertices = new List<DxfGroupValue>();
            shapeList = new List<IxtadorShape>();
        }

        /// <summary>
        /// Converts the points in OCS into WCS if PointsRelativeToOcs is true.
        /// Constructs windows shape list.
        /// </summary>
        public void ConstructShapeList()
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // This runs on every call, before the guard below, so each call scales the vertex
            // locations again.
            this.ConvertToWCS();

            if (!shapeListConstructed)
            {
                // Each pass handles the segment from vertex i to i + 1. With fewer than two
                // vertices the loop does not run.
                for (int i = 0; i < verticesCount - 1; i++)
                {
                    DxfGroupValue firstVertex = vertices[i];
                    DxfGroupValue secondVertex = vertices[i + 1];

                    //if it can be represented as a ixtador polyline, add the first vertex to a ixtador polyline
                    if (IsNearZero(firstVertex))
                    {
                        // Only the start of a straight segment is added here. Its end is added by
                        // the next segment, by the closing step or by the open-end step below.
                        polyline.Vertices.Add(firstVertex.Location.Clone());
                    }
                    //if it can not be represented as a ixtador polyline
                    else
                    {                        
                        //add the second point to polyline, add the polyline to the shapelist and start a new polyline
                        if (polyline.Vertices.Count > 0)
                        {
                            // The arc's start vertex ends the pending straight run, so that
                            // polyline stops where the arc begins.
                            polyline.Vertices.Add(firstVertex.Location.Clone());
                            shapeList.Add(polyline);
                            polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        }

                        //create arc from the polyline vertices, add the elliptic to the shapelist, end the previous polyline.
                        IxtadorEllipticalArc eArc = CreateArc(firstVertex, secondVertex);
                        // A null arc means the two vertices coincide, and that segment adds no
                        // shape.
                        if(eArc != null)
                        {
                            shapeList.Add(eArc);
                        }
                    }
                }
                /*A closed polyline is draw from the last vertex to the first vertex*/
                if ((flag & 1) == 1 && verticesCount > 0)
                {
                    // The closing segment runs from the last vertex back to the first and uses the
                    // last vertex's bulge. Any flag with the closed bit set takes this branch.
                    DxfGroupValue firstVertex = vertices[verticesCount - 1];
                    DxfGroupValue secondVertex = vertices[0];
                    //if it can be represented as a ixtador polyline
                    if (IsNearZero(firstVertex))
                    {
                        //create the lwpolyline
                        polyline.Vertices.Add(firstVertex.Location.Clone());
                        // Adding the first vertex again ends the run on the start point. The
                        // polyline itself is not marked closed.
                        polyline.Vertices.Add(secondVertex.Location.Clone());
                        shapeList.Add(polyline);
                    }
                    //if it can not be represented as a ixtador polyline
                    else
                    {
                        //add the newpoint to polyline and add the lwpolyline to the shapelist
                        if (polyline.Vertices.Count > 0)
                        {
                            polyline.Vertices.Add(firstVertex.Location.Clone());
                            shapeList.Add(polyline);
                        }

                        //add the elliptic to the shapelist and end the previous polyline.
                        IxtadorEllipticalArc eArc = CreateArc(firstVertex, secondVertex);
                        if (eArc != null)
                        {
                            shapeList.Add(eArc);
                        }
                    }
                   
                }
                else
                {
                    // For an open polyline the loop never adds the last vertex, so it ends the
                    // pending run here. If the last segment was an arc, nothing is pending.
                    if (polyline.Vertices.Count > 0)
                    {
                        polyline.Vertices.Add(vertices[verticesCount - 1].Location.Clone());
                        shapeList.Add(polyline);
                    }
                }
                shapeListConstructed = true;
            }
        }

        /// <summary>
        /// Converts the points in OCS into WCS if PointsRelativeToOcs is true.
        /// </summary>
        private void ConvertToWCS()
        {
            // Only X and Y are scaled, by factors derived from the extrusion direction. Z stays as
            // read.
            if (this.PointsRelativeToOcs)
            {
                float scaleX = 1f, scaleY = 1f;
                float[] scaleXY = FileConversionUtil.CalculateConversionFactorsForOCSToWCS(this.Extrusion);
                scaleX = scaleXY[0]; scaleY = scaleXY[1];

                // Factors of 1 would leave every point unchanged, so the loop is skipped.
                if (scaleX != 1 || scaleY != 1)
                {
                    for (int i = 0; i < verticesCount; i++)
                    {
                        vertices[i].Location.X = vertices[i].Location.X * scaleX;
                        vertices[i].Location.Y = vertices[i].Location.Y * scaleY;
                    }
                }
            }
        }

        /// <summary>
        /// Create IXTADOR arc between two adjacent vertices.
        /// </summary>
        /// <param name="firstPoint"> The starting dxf vertex. </param>
        /// <param name="secondPoint"> The ending dxf vertex.</param>
        /// <returns> Null if the two points are too close. </returns>
        public static IxtadorEllipticalArc CreateArc(DxfGroupValue firstPoint, DxfGroupValue secondPoint)
        {
            // Builds a circular arc from a DXF bulge. The bulge is the tangent of a quarter of the
            // included angle, and its sign gives the direction.
            IxtadorEllipticalArc circleArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            //set manipulator
            circleArc.Manipulator = ShapeFactory.GetManipulator(Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.CircularArc);

            double chordLength, subtense;
            double xi = firstPoint.Location.X, yi = firstPoint.Location.Y, 
                xj = secondPoint.Location.X, yj = secondPoint.Location.Y;
            // A vertical chord gives an infinite slope, which the first branch below handles.
            // Coincident points give NaN here, but the method returns before the value is used.
            double chordSlope = (yj - yi) / (xj - xi);
            chordLength = Math.Sqrt(Math.Pow(xi - xj, 2) + Math.Pow(yi - yj, 2));
            // These two points are too close to each other, no need to create an arc, return null.
            if (chordLength == 0)
            {
                return null;
            }

            // The sagitta s is |bulge| times half the chord c, and the radius is (s*s +
            // (c/2)*(c/2)) / (2s). Example: c = 2 and bulge 1 give s = 1 and radius 1, a half
            // circle. The sign of the bulge only picks the branch below.
            subtense = Math.Abs(firstPoint.Bulge * chordLength / 2);
            
            //calculate IXTADOR arc properties
            circleArc.MajorLength = (float)((subtense * subtense + chordLength / 2 * (chordLength / 2)) / (2 * subtense));
            // A ratio of 1 makes the elliptical arc a circle.
            circleArc.RatioMinorMajor = 1.0f;
           
            double startAngle, endAngle, subTenseToChordCenter;

            // Vertical chord
            if (double.IsInfinity(chordSlope))
            {
                // Distance from chord center to arc center point
                subTenseToChordCenter = circleArc.MajorLength - subtense;

                // For a vertical chord the centre lies on the horizontal line through the chord
                // midpoint, radius minus sagitta away from it. Example: radius 1.25 and sagitta
                // 0.5 put it 0.75 away.
                startAngle = Math.Atan2(yi - (yi + yj) / 2, xi - (xi + xj) / 2 - subTenseToChordCenter);
                endAngle = Math.Atan2(yj - (yi + yj) / 2, xj - (xi + xj) / 2 - subTenseToChordCenter);
                circleArc.CenterPoint.Y = (float)(yi + yj) / 2;
                // A positive bulge runs counter-clockwise from the first vertex to the second.
                if (firstPoint.Bulge > 0) // Counter clockwise
                {
                    if (yi > yj) // Arc bulges to right(east)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 + subTenseToChordCenter);
                        // Adding 2PI and taking the remainder maps the Atan2 range (-PI, PI] onto
                        // [0, 2PI).
                        startAngle = (startAngle + 2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                        endAngle = (endAngle + 2 * Math.PI) % (2 * Math.PI);
                    }
                    else // Arc bulges to left(west)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 - subTenseToChordCenter);
                        // The angles are measured again from the centre on the west side, because
                        // the ones above assume the east side.
                        startAngle = (Math.Atan2(yi - (yi + yj) / 2, xi - (xi + xj) / 2 + subTenseToChordCenter) +
                           2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle;
                        endAngle = (Math.Atan2(yj - (yi + yj) / 2, xj - (xi + xj) / 2 +
                            subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI); // Normalize to [0, 2PI]
                    }
                    // A counter-clockwise arc gets a sweep in [0, 2PI).
                    circleArc.SweepAngle = CalculateSweepAngleForCCWArc((float)startAngle, (float)endAngle);
                }
                else // Clockwise
                {
                    if (yi < yj) // Arc bulges to right(east)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 + subTenseToChordCenter);
                        endAngle = (endAngle + 2 * Math.PI) % (2 * Math.PI);
                        startAngle = (startAngle + 2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                    }
                    else // Arc bulges to left(west)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 - subTenseToChordCenter);
                        startAngle = (Math.Atan2(yi - (yi + yj) / 2, xi - (xi + xj) / 2 + subTenseToChordCenter) +
                           2 * Math.PI) % (2 * Math.PI);
                        endAngle = (Math.Atan2(yj - (yi + yj) / 2, xj - (xi + xj) / 2 +
                            subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI); // Normalize to [0, 2PI]
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                    }
                    // A clockwise arc gets a sweep in (-2PI, 0].
                    circleArc.SweepAngle = CalculateSweepAngleForCWArc((float)startAngle, (float)endAngle);
                }
            }
            // Regular slope
            else
            {
                // Distance from chord center to arc center point
                subTenseToChordCenter = (circleArc.MajorLength - subtense) / Math.Sqrt(1 + chordSlope * chordSlope);

                // Here the centre distance is divided by sqrt(1 + slope*slope), so it is the Y
                // part of the centre's shift along the chord normal. The X part is slope times
                // that value. Example: slope 1 and distance 0.75 give about 0.53 on each axis.
                startAngle = Math.Atan2(yi - ((yi + yj) / 2 - subTenseToChordCenter), xi - (xi + xj) / 2 -
                    chordSlope * subTenseToChordCenter);
                endAngle = Math.Atan2(yj - ((yi + yj) / 2 - subTenseToChordCenter), xj - (xi + xj) / 2 -
                    chordSlope * subTenseToChordCenter);

                if (firstPoint.Bulge > 0) // Counter clockwise
                {
                    if (Math.Abs(startAngle) <= Math.Abs(endAngle)) // Arc bulges to right(east)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 + chordSlope * subTenseToChordCenter);
                        circleArc.CenterPoint.Y = (float)((yi + yj) / 2 - subTenseToChordCenter);
                        startAngle = (startAngle + 2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                        endAngle = (endAngle + 2 * Math.PI) % (2 * Math.PI);
                    }
                    else // Arc bulges to left(west)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 - chordSlope * subTenseToChordCenter);
                        circleArc.CenterPoint.Y = (float)((yi + yj) / 2 + subTenseToChordCenter);
                        startAngle = (Math.Atan2(yi - ((yi + yj) / 2 + subTenseToChordCenter), xi - (xi + xj) / 2 +
                            chordSlope * subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle;
                        endAngle = (Math.Atan2(yj - ((yi + yj) / 2 + subTenseToChordCenter), xj - (xi + xj) / 2 +
                            chordSlope * subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI); // Normalize to [0, 2PI]
                    }
                    circleArc.SweepAngle = CalculateSweepAngleForCCWArc((float)startAngle, (float)endAngle); 
                }
                else // Clockwise
                {
                    if (Math.Abs(startAngle) >= Math.Abs(endAngle)) // Arc bulges to right(east)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 + chordSlope * subTenseToChordCenter);
                        circleArc.CenterPoint.Y = (float)((yi + yj) / 2 - subTenseToChordCenter);
                        endAngle = (endAngle + 2 * Math.PI) % (2 * Math.PI);
                        startAngle = (startAngle + 2 * Math.PI) % (2 * Math.PI);
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                    }
                    else // Arc bulges to left(west)
                    {
                        circleArc.CenterPoint.X = (float)((xi + xj) / 2 - chordSlope * subTenseToChordCenter);
                        circleArc.CenterPoint.Y = (float)((yi + yj) / 2 + subTenseToChordCenter);
                        startAngle = (Math.Atan2(yi - ((yi + yj) / 2 + subTenseToChordCenter), xi - (xi + xj) / 2 +
                            chordSlope * subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI);
                        endAngle = (Math.Atan2(yj - ((yi + yj) / 2 + subTenseToChordCenter), xj - (xi + xj) / 2 +
                            chordSlope * subTenseToChordCenter) + 2 * Math.PI) % (2 * Math.PI); // Normalize to [0, 2PI]
                        circleArc.StartAngle = (float)startAngle; // Normalize to [0, 2PI]
                    }
                    circleArc.SweepAngle = CalculateSweepAngleForCWArc((float)startAngle, (float)endAngle);
                }
            }

            return circleArc;
        }

        /// <summary>
        /// The result is in [0, 2PI), and equal angles give 0. Example: start 3PI/2 and end PI/2
        /// give PI.
        /// </summary>
        private static float CalculateSweepAngleForCCWArc(float startAngle, float endAngle)
        {
            while (endAngle > startAngle)
            {
                endAngle -= 2 * (float)Math.PI;
            }

            while (endAngle < startAngle)
            {
                endAngle += 2 * (float)Math.PI;
            }

            return endAngle - startAngle;
        }

        /// <summary>
        /// The result is a negative sweep in (-2PI, 0]. Example: start PI/2 and end 3PI/2 give -PI.
        /// </summary>
        private static float CalculateSweepAngleForCWArc(float startAngle, float endAngle)
        {
            while (startAngle > endAngle)
            {
                startAngle -= 2 * (float)Math.PI;
            }

            while (startAngle < endAngle)
            {
                startAngle += 2 * (float)Math.PI;
            }

            return endAngle - startAngle;
        }
    }
}
