namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Manipulates a hatch through its boundary shapes. The hatch lines are laid out again from
    /// the boundaries, so every change marks the loaded hatch data stale.
    /// </summary>
    public sealed class HatchManipulator : IShapeManipulator
    {
        public HatchManipulator()
        {
        }

        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.Hatch; }
        }

        public IxtadorShape Clone(IxtadorShape shape)
        {
            IxtadorHatch clone = new IxtadorHatch();
            clone.Copy(shape);
            return clone;
        }

        public void Move(IxtadorShape shape, float dx, float dy)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Move(dx, dy);
            }
            hatch.InvalidateLoadedData();
        }

        public void Rotate(IxtadorShape shape, float angle)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Rotate(angle);
            }
            hatch.InvalidateLoadedData();
        }

        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Rotate(angle, refPoint);
            }
            hatch.InvalidateLoadedData();
        }

        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Scale(scaleFactor);
            }
            hatch.InvalidateLoadedData();
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Scale(scaleX, scaleY);
            }
            hatch.InvalidateLoadedData();
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Scale(scaleX, scaleY, refPoint);
            }
            hatch.InvalidateLoadedData();
        }

        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                boundary.Scale(scaleX, scaleY, shapeBoundary, refPoint);
            }
            hatch.InvalidateLoadedData();
        }

        /// <summary>
        /// Returns a new hatch with the same patterns over the transformed boundaries.
        /// </summary>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorHatch hatch = (IxtadorHatch)shape;
            IxtadorHatch transformedHatch = new IxtadorHatch();
            foreach (IxtadorShape boundary in hatch.BoundaryShapeList)
            {
                transformedHatch.AddBoundaryShapes(new IxtadorShape[] { boundary.Transform(a, b, c, d, xShift, yShift) });
            }
            transformedHatch.AddHatchPatterns(hatch.PatternList);
            return transformedHatch;
        }

        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                if (boundary.IsPointOnTheShape(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inside when the point is inside an odd number of boundaries, as the hatch fills them.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            int insideCount = 0;
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                PointLocation location = boundary.WhereThePointIs(point);
                if (location == PointLocation.OnTheShape)
                {
                    return location;
                }
                if (location == PointLocation.Inside)
                {
                    insideCount++;
                }
            }
            return (insideCount % 2 == 1) ? PointLocation.Inside : PointLocation.Outside;
        }

        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                if (boundary.CrossesRectangle(rect))
                {
                    return true;
                }
            }
            return false;
        }

        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            bool inside = false;
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                if (!boundary.InsideRectangle(rect))
                {
                    return false;
                }
                inside = true;
            }
            return inside;
        }

        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                if (boundary.CrossesOrInsideRectangle(rect))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shortest distance to a boundary, or -1 when the hatch has none.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            float shortestDistance = -1;
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                float distance = boundary.ShortestDistanceFromPoint(point);
                if (distance >= 0 && (shortestDistance < 0 || distance < shortestDistance))
                {
                    shortestDistance = distance;
                }
            }
            return shortestDistance;
        }

        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorPoint closestPoint = null;
            float shortestDistance = float.MaxValue;
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                IxtadorPoint boundaryPoint = boundary.ClosestPointTo(point);
                if (boundaryPoint != null)
                {
                    float distance = IxtadorPoint.Distance(point, boundaryPoint);
                    if (distance < shortestDistance)
                    {
                        shortestDistance = distance;
                        closestPoint = boundaryPoint;
                    }
                }
            }
            return closestPoint;
        }

        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                minimumX = boundary.LowerLeftCorner.X;
                return true;
            }
            return false;
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                minimumY = boundary.LowerLeftCorner.Y;
                return true;
            }
            return false;
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                maximumX = boundary.UpperRightCorner.X;
                return true;
            }
            return false;
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                maximumY = boundary.UpperRightCorner.Y;
                return true;
            }
            return false;
        }

        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                lowerLeftCorner.X = boundary.LowerLeftCorner.X;
                lowerLeftCorner.Y = boundary.LowerLeftCorner.Y;
                return true;
            }
            return false;
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                upperRightCorner.X = boundary.UpperRightCorner.X;
                upperRightCorner.Y = boundary.UpperRightCorner.Y;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The box around all boundary shapes; false when no boundary has one.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            bool found = false;
            float minX = 0, minY = 0, maxX = 0, maxY = 0;
            IxtadorRectangle boundaryBox = new IxtadorRectangle();
            foreach (IxtadorShape boundary in ((IxtadorHatch)shape).BoundaryShapeList)
            {
                if (boundary.Boundary(boundaryBox))
                {
                    if (!found || boundaryBox.LowerLeftCorner.X < minX) minX = boundaryBox.LowerLeftCorner.X;
                    if (!found || boundaryBox.LowerLeftCorner.Y < minY) minY = boundaryBox.LowerLeftCorner.Y;
                    if (!found || boundaryBox.UpperRightCorner.X > maxX) maxX = boundaryBox.UpperRightCorner.X;
                    if (!found || boundaryBox.UpperRightCorner.Y > maxY) maxY = boundaryBox.UpperRightCorner.Y;
                    found = true;
                }
            }
            if (found)
            {
                shapeBoundary.LowerLeftCorner.X = minX;
                shapeBoundary.LowerLeftCorner.Y = minY;
                shapeBoundary.UpperRightCorner.X = maxX;
                shapeBoundary.UpperRightCorner.Y = maxY;
            }
            return found;
        }

        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                width = boundary.UpperRightCorner.X - boundary.LowerLeftCorner.X;
                return true;
            }
            return false;
        }

        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (Boundary(shape, boundary))
            {
                height = boundary.UpperRightCorner.Y - boundary.LowerLeftCorner.Y;
                return true;
            }
            return false;
        }
    }
}
