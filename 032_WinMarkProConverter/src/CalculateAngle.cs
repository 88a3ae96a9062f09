/*
 * Shared geometry for shapes given as four corner points. It finds extreme points, moves a shape
 * so its bounding-box center sits at the origin and back, and measures the rotation of the edge
 * from point 1 to point 0. It also undoes that rotation to get width and height, and finds a
 * circle center for text along an arc. FindMinMax fills the index fields, ShiftShape(false) reads
 * them to store and subtract the center, and ShiftShape(true) adds it back, so methods that move
 * points call them in that order. All this state belongs to the instance and is overwritten by
 * every call, and points are moved in place in the caller's list.
 */
using WelveVex.ScanDevice.Base;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WinMarkProConverter
{
    public abstract class CalculateAngle
    {
        /// <summary>
        /// Indices into the point list, not coordinates; FindMinMax resets them to 0 before each
        /// scan.
        /// </summary>
        int maxX = 0, minX = 0, maxY = 0, minY = 0, lowestPoint = 0;
        /// <summary>
        /// Center offset of the last forward shift. A back shift negates it, so after
        /// ShiftShape(true) these hold the negated center until the next forward shift or
        /// CenterOfShape.
        /// </summary>
        float xCenter, yCenter;
        /// <summary>
        /// Reused list holding point 3's X, Y and a 0 after the latest shift. FindAngle hands out
        /// this same instance, so a later call overwrites what an earlier caller received.
        /// </summary>
        private List<float> lowerPoint = new List<float>();

        /// <summary>
        /// A forward shift takes the midpoint of the extreme X and Y values, each sum rounded to 5
        /// decimals before halving, and subtracts it from every point. For example, extremes at X 2
        /// and 10 give a center of 6. A back shift subtracts the negated stored center, which adds
        /// it back. Points change in place, the same list is returned, and point 3 must exist.
        /// </summary>
        List<Point3D> ShiftShape(List<Point3D> listPoints, bool isShift)
        {
            if (!isShift) // Forward Shift
            {
                xCenter = (float)System.Math.Round(listPoints[minX].X + listPoints[maxX].X, 5) / 2;
                yCenter = (float)System.Math.Round(listPoints[minY].Y + listPoints[maxY].Y, 5) / 2;
                isShift = true;
            }
            else  // Back Shift
            {
                xCenter = -xCenter;
                yCenter = -yCenter;
                isShift = false;
            }

            for (int i = 0; i < listPoints.Count; i++)
            {
                listPoints[i].X = listPoints[i].X - xCenter;
                listPoints[i].Y = listPoints[i].Y - yCenter;
            }
            lowerPoint.Clear();
            lowerPoint.Add(listPoints[3].X);
            lowerPoint.Add(listPoints[3].Y);
            lowerPoint.Add(0);
            return listPoints;
        }

        /// <summary>
        /// Point 0 - Bottom Left
        /// Point 1 - Bottom Right
        /// Point 2 - Top Right
        /// Point 3 - Top Left
        /// </summary>
        void FindMinMax(List<Point3D> listPoint3D)
        {
            // Starts at 1 because each index begins at point 0; an empty list does
            // nothing here, and the later index reads then throw.
            maxX = 0; minX = 0; maxY = 0; minY = 0; lowestPoint = 0;
            for (int i = 1; i < listPoint3D.Count; i++)
            {
                if (listPoint3D[maxX].X < listPoint3D[i].X)
                {
                    maxX = i;
                }
                if (listPoint3D[minX].X > listPoint3D[i].X)
                {
                    minX = i;
                }
                if (listPoint3D[maxY].Y < listPoint3D[i].Y)
                {
                    maxY = i;
                }
                if (listPoint3D[minY].Y > listPoint3D[i].Y)
                {
                    minY = i;
                }
                // Moves when a point is lower, or equally low and further left.
                if (listPoint3D[lowestPoint].Y > listPoint3D[i].Y
            || (listPoint3D[lowestPoint].Y == listPoint3D[i].Y && listPoint3D[lowestPoint].X > listPoint3D[i].X))
                {
                    lowestPoint = i;
                }
            }
        }

        /// <summary>
        /// Width comes from points 0 and 1 and height from points 0 and 3; these are sizes along
        /// the axes only once the shape has been unrotated.
        /// </summary>
        float CalculateWidth(List<Point3D> listPoint3D)
        {
            return (float)System.Math.Abs(listPoint3D[0].X - listPoint3D[1].X);
        }

        float CalculateHeight(List<Point3D> listPoint3D)
        {
            return (float)System.Math.Abs(listPoint3D[0].Y - listPoint3D[3].Y);
        }

        /// <summary>
        /// Used by those who need center of the Shape
        /// </summary>
        public List<float> CenterOfShape(List<Point3D> listPoint3D)
        {
            // Same bounding-box midpoint as a forward shift, but rounded to 4 decimals and without
            // moving any points; it still overwrites xCenter and yCenter.
            FindMinMax(listPoint3D);

            xCenter = ((float)System.Math.Round(listPoint3D[minX].X + listPoint3D[maxX].X, 4)) / 2;
            yCenter = (float)System.Math.Round(listPoint3D[minY].Y + listPoint3D[maxY].Y, 4);
            yCenter = yCenter / 2;

            return new List<float>() { xCenter, yCenter, 0 };
        }

        protected List<float> DeltaCenter(List<Point3D> point3DList)
        {
            // Leaves the points centered on the origin, with no back shift, and returns the offset
            // that was removed.
            FindMinMax(point3DList);
            ShiftShape(point3DList, false);

            return new List<float>() { xCenter, yCenter };
        }

        #region "Text Cordinates"
        protected List<float> FindCenter(List<Point3D> point3DList, float textRadius, float textHeight, float angle)
        {
            // Works on the centered shape. It fits a circle through point 3, through point 2, and
            // through a point on X = 0 that sits half a text height below point 0 (positive
            // radius) or below point 2 (otherwise). The slopes of chords 1-2 and 2-3 give the
            // circumcenter X, and the perpendicular bisector of chord 1-2 gives its Y.
            FindMinMax(point3DList);
            point3DList = ShiftShape(point3DList, false);

            float tempXc, tempYc;
            float x1 = point3DList[3].X;
            float y1 = point3DList[3].Y;

            float x2 = 0;
            float y2 = textRadius > 0 ? (point3DList[0].Y - textHeight / 2) : (point3DList[2].Y - textHeight / 2);

            float x3 = point3DList[2].X;
            float y3 = point3DList[2].Y;

            float slope12 = (y2 - y1) / (x2 - x1);
            float slope23 = (y3 - y2) / (x3 - x2);

            float prependicular21 = -1 / slope12;
            float prependicular32 = -1 / slope23;

            tempXc = (float)System.Math.Round((slope12 * slope23 * (y1 - y3) + slope23 * (x1 + x2) - slope12 * (x2 + x3)) / (2 * (slope23 - slope12)), 5);
            tempYc = prependicular21 * (tempXc - (x1 + x2) / 2) + (y1 + y2) / 2;

            float radiusAB = (float)System.Math.Sqrt(System.Math.Pow((tempXc - x1), 2) + System.Math.Pow((tempYc - y1), 2));
            // The surplus is how far the requested radius plus half the text height exceeds the
            // fitted radius. The center moves down by it for a positive radius and up by it for a
            // negative one.
            float heightSurplus = System.Math.Abs(textRadius) - radiusAB + textHeight / 2;

            tempYc = textRadius > 0 ? (tempYc - heightSurplus) : (tempYc + heightSurplus);

            // The center is rotated about the origin by angle in degrees and moved back by the
            // forward center. This has to happen before the back shift below negates xCenter and
            // yCenter.
            List<float> newCenter = CalculateMatrixFloat(tempXc, tempYc, (float)(angle * System.Math.PI / 180));
            newCenter[0] += xCenter;
            newCenter[1] += yCenter;
            point3DList = ShiftShape(point3DList, true);

            return newCenter;
        }
        #endregion

        protected float FindAngle(ref List<Point3D> listPoint3D)
        {
            List<float> tmp; float width, height;
            return FindAngle(ref listPoint3D, out tmp, out width, out height);
        }

        protected float FindAngle(ref List<Point3D> listPoint3D, out List<float> _lowerPoint, out float width, out float height)
        {
            // Gives the angle in degrees of the vector from point 1 to point 0, after centering
            // and with both deltas rounded to 5 decimals. Axis cases are fixed: horizontal gives
            // 0, or -180 when point 0 lies to the right; vertical gives -90 when point 0 has the
            // larger Y, else -270.
            FindMinMax(listPoint3D);
            listPoint3D = ShiftShape(listPoint3D, false);

            float angle;
            float deltaX = (float)System.Math.Round(listPoint3D[0].X - listPoint3D[1].X, 5);
            float deltaY = (float)System.Math.Round(listPoint3D[0].Y - listPoint3D[1].Y, 5);
            if (deltaY == 0)
            {
                if (deltaX > 0)
                {
                    angle = -180;
                }
                else
                {
                    angle = 0;
                }
            }
            else if (deltaX == 0)
            {
                if (deltaY > 0)
                {
                    angle = -90;
                }
                else
                {
                    angle = -270;
                }
            }
            else
            {
                // Atan covers only -90 to 90, so a positive deltaX moves the result by -180. Point
                // 0 at (1, 1) and point 1 at (0, 0) give 45 - 180 = -135.
                angle = (float)System.Math.Atan(deltaY / deltaX);
                angle = (float)(angle * 180 / System.Math.PI);
                if (deltaX > 0 && (angle % 90 != 0))
                {
                    angle = angle - 180;
                }
            }

            // Each point is rotated by the negated angle into a new list, which drops Z. The
            // caller's original list is then emptied, the ref parameter is pointed at the new
            // list, and that list is moved back by the center.
            List<Point3D> temp = new List<Point3D>();
            for (int i = 0; i < listPoint3D.Count; i++)
            {
                temp.Add(CalculateMatrix(listPoint3D[i].X, listPoint3D[i].Y, -(float)(angle * System.Math.PI / 180)));
            }

            listPoint3D.Clear();
            listPoint3D = ShiftShape(temp, true);
            width = CalculateWidth(listPoint3D);
            height = CalculateHeight(listPoint3D);
            _lowerPoint = lowerPoint;

            return angle;
        }

        /// <summary>
        /// Counterclockwise rotation by angle in radians, rounded to 5 decimals so tiny values such
        /// as cos(π/2) become 0; rotating (1, 0) by π/2 gives (0, 1).
        /// </summary>
        Point3D CalculateMatrix(float x, float y, float angle)
        {
            float newX = (float)System.Math.Round((System.Math.Cos(angle) * x) - (System.Math.Sin(angle) * y), 5);
            float newY = (float)System.Math.Round(System.Math.Sin(angle) * x + System.Math.Cos(angle) * y, 5);

            return new Point3D(newX, newY, 0.0f);
        }

        protected List<float> CalculateMatrixFloat(float x, float y, float angle)
        {
            float newX = (float)System.Math.Round((System.Math.Cos(angle) * x) - (System.Math.Sin(angle) * y), 5);
            float newY = (float)System.Math.Round(System.Math.Sin(angle) * x + System.Math.Cos(angle) * y, 5);

            return new List<float> { newX, newY, 0 };
        }

        protected int LowestPoint(List<Point3D> list)
        {
            // Returns the index of the point with the smallest Y, with the smaller X breaking
            // ties.
            FindMinMax(list);
            return lowestPoint;
        }
        protected float ConvertToRadian(float angleInDegrees)
        {
            return (float)(angleInDegrees * System.Math.PI / 180);
        }
        protected float ConvertToDegree(float angleInRadian)
        {
            return (float)(angleInRadian * 180 / System.Math.PI);
        }
    }
}
