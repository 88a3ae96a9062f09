/*
 * Finds the tilt, extents and an arc center of a 2D point set, changing the caller's points in
 * place. GetIndexOfMinMax stores the indices of extreme points in fields, and most entry points
 * run it first. TranslatePointToOrigin shifts every point by the stored center. Called with
 * isReset true, it first flips the center's sign, so two such calls in a row cancel out.
 * CenterOfShape computes the center from the points. The other entry points pass isReset true, so
 * they only flip and apply whatever center is stored.
 */
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    public abstract class CalculateAngle
    {
        /// <summary>
        /// Indices into the last scanned list, kept between calls. GetIndexOfMinMax never resets
        /// them, so each scan starts from the previous result, which must still be a valid index.
        /// By the comparisons, lowestPoint ends at a point with the largest X, highestPoint at the
        /// smallest X, rightMostPoint at the largest Y and leftMostPoint at the smallest Y.
        /// </summary>
        private int lowestPoint = 0;
        private int highestPoint = 0;
        private int rightMostPoint = 0;
        private int leftMostPoint = 0;
        /// <summary>
        /// Moves only to a point with both smaller Y and smaller X than the current one, so it need
        /// not be either minimum. From (2,2), a point (1,3) is skipped and (1,1) is taken.
        /// </summary>
        private int leftLowestPoint = 0;
        /// <summary>
        /// Shared center. TranslatePointToOrigin subtracts it from every point and negates it first
        /// on reset calls.
        /// </summary>
        private float centerX = 0;
        private float centerY = 0;
        /// <summary>
        /// Holds X, Y and 0 of the left-lowest point after the latest translation. FindAngle hands
        /// out this same list instance.
        /// </summary>
        private List<float> _lowerPoint = new List<float>();

        /// <summary>
        /// Shifts every point by the negated center and returns the same list. With isReset false,
        /// the center becomes the midpoint of the X extremes and of the Y extremes. With true it is
        /// negated first: a stored center of 5 makes one call add 5 to each X and the next subtract
        /// it.
        /// </summary>
        private List<Point3D> TranslatePointToOrigin(List<Point3D> point3DList, bool isReset)
        {
            try
            {
                int i;
                if (!isReset)
                {
                    // The sum is rounded to 3 decimals before halving, so the midpoint itself can
                    // carry a fourth decimal.
                    centerX = (float)Math.Round((double)(point3DList[highestPoint].X + point3DList[lowestPoint].X) , 3) / 2;
                    centerY = (float)Math.Round((double)(point3DList[leftMostPoint].Y + point3DList[rightMostPoint].Y) , 3) / 2;
                    isReset = false;
                }
                else
                {
                    centerX = - centerX;
                    centerY = - centerY;
                    isReset = false;
                }

                for (i = 0; i < point3DList.Count; i++)
                {
                    // This element assignment only compiles if Point3D is a reference type, so the
                    // caller's point objects are modified.
                    point3DList[i].X = point3DList[i].X - centerX;
                    point3DList[i].Y = point3DList[i].Y - centerY;

                }
                // Uses the index from the last GetIndexOfMinMax, which every shown caller runs
                // before translating.
                _lowerPoint.Clear();
                _lowerPoint.Add(point3DList[leftLowestPoint].X);
                _lowerPoint.Add(point3DList[leftLowestPoint].Y);
                _lowerPoint.Add(0);
                return point3DList;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Single pass with strict comparisons, so on ties the index already held stays. An empty
        /// list leaves all indices unchanged.
        /// </summary>
        private void GetIndexOfMinMax(List<Point3D> point3DList)
        {
            int i;
            try
            {
                for (i = 0; i < point3DList.Count; i++)
                {
                    if (point3DList[lowestPoint].X < point3DList[i].X)
                    {
                        lowestPoint = i;
                    }
                    if (point3DList[highestPoint].X > point3DList[i].X)
                    {
                        highestPoint = i;
                    }
                    if (point3DList[rightMostPoint].Y < point3DList[i].Y)
                    {
                        rightMostPoint = i;
                    }
                    if (point3DList[leftMostPoint].Y > point3DList[i].Y)
                    {
                        leftMostPoint = i;
                    }
                    if(point3DList[leftLowestPoint].Y > point3DList[i].Y)
                    {
                        if(point3DList[leftLowestPoint].X > point3DList[i].X)
                        {
                            leftLowestPoint = i;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// X distance between the smallest-Y and largest-Y points, using indices from the last
        /// scan. In FindAngle those were found before the rotation.
        /// </summary>
        private float Width(List<Point3D> point3DList)
        {
            try
            {
                return Math.Abs(point3DList[leftMostPoint].X - point3DList[rightMostPoint].X);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Y distance between the largest-X and smallest-X points, with the same index caveat as
        /// Width.
        /// </summary>
        private float Height(List<Point3D> point3DList)
        {
            try
            {
                return Math.Abs(point3DList[lowestPoint].Y - point3DList[highestPoint].Y);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the shared center to the midpoint of the X and Y extremes without moving the
        /// points. X from -2 to 6 and Y from 1 to 3 give [2, 2, 0].
        /// </summary>
        public List<float> CenterOfShape(List<Point3D> listPoint3D)
        {
            try
            {
                GetIndexOfMinMax(listPoint3D);
                centerX = (float)Math.Round((double)(listPoint3D[highestPoint].X + listPoint3D[lowestPoint].X), 3) / 2;
                centerY = (float)Math.Round((double)(listPoint3D[leftMostPoint].Y + listPoint3D[rightMostPoint].Y), 3) / 2;
                return new List<float> { centerX,
                                         centerY,
                                         0};
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Negates the stored center and applies it, moving the points in place by the former
        /// center. It returns the negated value as [x, y].
        /// </summary>
        protected List<float> DeltaCenter(List<Point3D> point3DList)
        {
            try
            {
                GetIndexOfMinMax(point3DList);
                List<Point3D> point3DListInverse = TranslatePointToOrigin(point3DList, true);
                return new List<float> { centerX, centerY };
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fits a circle through three points of the shifted shape, moves its center to match the
        /// text radius, then rotates it by angle degrees. The two reset translations cancel,
        /// leaving the points and the stored center as they were.
        /// </summary>
        protected List<float> FindCenter(List<Point3D> point3DList, float textRadius, float textHeight, float angle)
        {
            float x2 = 0, y2 = 0, x1 = 0, y1 = 0, x3 = 0, y3 = 0, x4 = 0, y4 = 0, m1 = 0, m2 = 0, newX = 0, newY = 0, radius, offset;
            List<float> afterCenter = new List<float>();
            try
            {
                GetIndexOfMinMax(point3DList);
                point3DList = TranslatePointToOrigin(point3DList, true);

                // Point 1 takes the X of the smallest-Y point and the Y of the left-lowest point.
                // Point 2 lies on x = 0, half a text height below an extreme. Point 3 takes the X
                // of the largest-Y point and the Y of the smallest-X point.
                x1 = point3DList[leftMostPoint].X;
                y1 = point3DList[leftLowestPoint].Y;
                x2 = 0;
                float tempY;
                // A positive radius uses the Y of the largest-X point (lowestPoint); otherwise the
                // Y of the smallest-X point is used.
                if(textRadius > 0)
                {
                    tempY = point3DList[lowestPoint].Y - textHeight/2;
                }
                else
                {
                    tempY = point3DList[highestPoint].Y - textHeight / 2;
                }

                y2 = tempY;

                x3 = point3DList[rightMostPoint].X;
                y3 = point3DList[highestPoint].Y;

                // These are the slopes of chords 1→2 and 2→3. Float division yields infinity or
                // NaN here instead of throwing.
                m1 = (y2 - y1) / (x2 - x1);
                m2 = (y3 - y2) / (x3 - x2);

                float x5 = -1 / m1;
                float y5 = 1 / m2;

                // Circumcenter X, then newY from the perpendicular bisector of chord 1→2 (slope
                // -1/m1 through its midpoint). For points (-1,0), (0,-1), (1,0): m1 = -1, m2 = 1,
                // newX = 0, newY = 0, and the radius is 1.
                newX = (float)Math.Round((m1 * m2 * (y1 - y3) + m2 * (x1 + x2) - m1 * (x2 + x3)) / (2 * (m2 - m1)), 3);
                newY = (float)x5 * (newX - (x1 + x2) / 2) + (y1 + y2) / 2;

                radius = (float)Math.Sqrt(Math.Pow(newX - x1, 2) + Math.Pow(newY - y1, 2));
                // The offset is how far the fitted radius falls short of |textRadius| plus half
                // the text height. With textRadius 10, a fitted radius of 8 and height 2, the
                // offset is 3. It is subtracted from Y for a positive textRadius and added for a
                // negative one.
                offset = Math.Abs(textRadius) - radius + (textHeight / 2);
                newY = textRadius > 0 ? newY - offset : newY + offset;

                // angle*2π/360 converts degrees to radians. The rotated center is then shifted by
                // the stored center, which the first reset call negated.
                List<float> centerMatrix = CalculateMatrixFloat(newX, newY, (float)(angle * 2 * Math.PI / 360));
                centerMatrix[0] = centerMatrix[0] + centerX;
                centerMatrix[1] = centerMatrix[1] + centerY;


                // Shifts the points back and restores the stored center's sign.
                point3DList = TranslatePointToOrigin(point3DList, true);

                return centerMatrix;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Overload that discards the width, height and lower point. The local _lowerPoint hides
        /// the field.
        /// </summary>
        protected float FindAngle(ref List<Point3D> listPoint3D)
        {
            List<float> _lowerPoint = null;
            float width = 0, height = 0;
            try
            {
                _lowerPoint = new List<float>();
                return FindAngle(ref listPoint3D, out _lowerPoint, out width, out height);
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Derives the tilt in degrees from two extreme-point differences, then rotates the points
        /// by its negative into new objects. It reports the width, height and left-lowest point of
        /// the result. Since listPoint3D is ref, the caller's original list is cleared and the
        /// variable is replaced by the rotated list.
        /// </summary>
        protected float FindAngle(ref List<Point3D> listPoint3D, out List<float> _lowerPoint, out float width, out float height)
        {
            float angle = 0, deltaX = 0, deltaY = 0;

            List<Point3D> point3DList = null;
            int index;
            try
            {
                GetIndexOfMinMax(listPoint3D);
                listPoint3D = TranslatePointToOrigin(listPoint3D, true);

                // deltaX runs from the smallest-Y point to the largest-Y point. deltaY runs from
                // the largest-X point to the smallest-X point.
                deltaX = (float)Math.Round((double)(listPoint3D[rightMostPoint].X - listPoint3D[leftMostPoint].X), 3);
                deltaY = (float)Math.Round((double)(listPoint3D[highestPoint].Y - listPoint3D[lowestPoint].Y), 3);
            

                // Axis cases bypass Atan. When both deltas are 0, the first branch yields 270.
                if (deltaY == 0.0f)
                {
                    if (deltaX > 0.0f)
                    {
                        angle = 90.0f;
                    }
                    else
                    {
                        angle = 270.0f;
                    }
                }
                else if (deltaX == 0.0f)
                {
                    if (deltaY > 0.0f)
                    {
                        angle = 0.0f;
                    }
                    else
                    {
                        angle = 180.0f;
                    }
                }
                else
                {
                     // Atan gives degrees in (-90, 90), and a positive deltaX shifts the result by
                     // -90. deltaX 1, deltaY 1 gives 45, then -45; deltaX -1, deltaY 1 gives -45
                     // unchanged.
                     angle = (float)Math.Atan(deltaY / deltaX);
                    angle = (float)(angle * 180 / Math.PI);
                    if (deltaX > 0.0f)
                    {
                        if((angle % 90) != 0)
                        {
                            angle -= 90;
                        }
                    }
                }

                // The rotated points are new objects with Z set to 0, so the input Z values are
                // not carried over.
                point3DList = new List<Point3D>();
                for (index = 0; index < listPoint3D.Count; index++)
                {
                    point3DList.Add(
                        PointAfterRotating(
                            listPoint3D[index].X,
                            listPoint3D[index].Y,
                            -(float)(angle * 2 * Math.PI / 360)));
                }
                listPoint3D.Clear();
                // Shifts the rotated points back by the restored center and refills _lowerPoint.
                // Width and Height below still use indices found before the rotation.
                listPoint3D = TranslatePointToOrigin(point3DList, true);
                width = Width(listPoint3D);
                height = Height(listPoint3D);

                // The caller receives the field's own list, so a later translation clears and
                // refills it.
                _lowerPoint = this._lowerPoint;

                return angle;
            }
            catch (Exception)
            {
                throw;
            }
        }



        /// <summary>
        /// Counterclockwise rotation about the origin by angle radians, with each coordinate
        /// rounded to 3 decimals. (1, 0) rotated by π/2 gives (0, 1).
        /// </summary>
        private Point3D PointAfterRotating(float x, float y, float angle)
        {
            float newY;
            try
            {
                float newX = (float)Math.Round(Math.Cos((double)angle) * x - Math.Sin((double) angle) * y, 3);
                newY = (float)Math.Round(Math.Sin((double) angle) * x + Math.Cos((double) angle) * y, 3);
                return new Point3D(newX, newY, 0.0f);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same rotation as PointAfterRotating, returned as [x, y, 0].
        /// </summary>
        protected List<float> CalculateMatrixFloat(float x, float y, float angle)
        {
            try
            {
                float newX = (float)Math.Round(Math.Cos(angle) * x - Math.Sin(angle) * y, 3);
                float newY = (float)Math.Round(Math.Sin(angle) * x + Math.Cos(angle) * y, 3);
                return new List<float> { newX, newY, 0 };
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rescans and returns the leftLowestPoint index, not a coordinate.
        /// </summary>
        protected int LowestPoint(List<Point3D> list)
        {
            try
            {
                GetIndexOfMinMax(list);
                return leftLowestPoint;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 180 degrees gives π, narrowed to float.
        /// </summary>
        protected float ConvertToRadian(float angleInDegrees)
        {
            try
            {
                return (float)(angleInDegrees * Math.PI / 180);
            }
            catch (Exception)
            {
                throw;
            }
        }
        protected float ConvertToDegree(float angleInRadian)
        {
            try
            {
                return (float)(angleInRadian * 180 / Math.PI);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
