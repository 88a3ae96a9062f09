using System.Collections.Generic;
using System.IO;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Represents a group shape made up of many different shapes.
    /// </summary>
    public class Group : ShapeBase
    {
        #region | Declarations |

        /// <summary>
        /// The group owns its children. Clone deep-copies them, while every transform is forwarded
        /// to each child.
        /// </summary>
        private List<ShapeBase> groupedShapeList;

        #endregion

        #region | Constructor | Destructor |

        /// <summary>
        /// Initializes a new instance of the <see cref="Group"/> class.
        /// </summary>
        public Group()
        {
            groupedShapeList = new List<ShapeBase>();
        }

        #endregion

        #region | Properties |

        /// <summary>
        /// The list of shapes grouped by this group instance. This is the group.
        /// </summary>
        public IList<ShapeBase> ShapeList
        {
            // Returns the live list, so callers that edit it change the group directly.
            get { return groupedShapeList; }
        }

        #endregion

        #region | Methods |

        public void AddShapes(IEnumerable<ShapeBase> shapes)
        {
            // Adds references, not copies. A null sequence throws, and an instance added twice is
            // moved, rotated and scaled twice.
            this.groupedShapeList.AddRange(shapes);
        }

        /// <summary>
        /// The type of the shape.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Group; }
        }

        /// <summary>
        /// Copy the data from the given source to the current group instance.
        /// </summary>
        /// <param name="sourceShape">Source of the shape from where to copy the shape data properties.</param>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            Group group = (Group)sourceShape;

            // 清理当前状态
            this.groupedShapeList.Clear();

            // 复制所有子形状
            for (int i = 0; i < group.groupedShapeList.Count; i++)
            {
                // Each child is cloned so the copy and the source never share child instances.
                // Nested groups recurse through their own Clone.
                ShapeBase clonedShape = group.groupedShapeList[i].Clone();
                this.groupedShapeList.Add(clonedShape);
            }
        }

        /// <summary>
        /// Creates a new group instance which is a copy of this group instance.
        /// </summary>
        public override ShapeBase Clone()
        {
            // Create a new group instance.
            var newGroup = new Group();

            // Copy the shape data properties.
            newGroup.CopyShape(this);

            return newGroup;
        }

        public override void Move(float dx, float dy, float dz)
        {
            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
            {
                thisInstance.groupedShapeList[loopCount].Move(dx, dy, dz);
            }
        }

        /// <summary>
        /// Rotates each shape in the group around the given reference point by the specified angle.
        /// </summary>
        /// <param name="angle">Angle to rotate in radians.</param>
        /// <param name="refPointX">Reference point X to rotate the shapes about.</param>
        /// <param name="refPointY">Reference point Y to rotate the shapes about.</param>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
                thisInstance.groupedShapeList[loopCount].Rotate(angle, refPointX, refPointY);
        }

        /// <summary>
        /// Rotates each shape in the group around their center by the given angle.
        /// </summary>
        /// <param name="angle">Angle to rotate in radians.</param>
        public override void Rotate(float angle)
        {
            // Turns the group as a unit about the centre of its combined boundary. When no
            // boundary is found, the default Point3D is used as the centre.
            Group thisInstance = this;
            BoundingBox boundary = new BoundingBox();
            Point3D center = new Point3D();

            // Find the center of the shapes in the group.
            if (thisInstance.Boundary(boundary) == true)
            {
                center = boundary.Center;
            }

            // Get the X and Y coordinates of the center so that we can compute angle of rotation of each shape.
            float refPointX = center.X;
            float refPointY = center.Y;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
                thisInstance.groupedShapeList[loopCount].Rotate(angle, refPointX, refPointY);
        }

        /// <summary>
        /// Each child applies its own Scale. For a Dot that is about the origin, so gaps between
        /// children scale as well as their sizes.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
            {
                thisInstance.groupedShapeList[loopCount].Scale(scaleFactor);
            }
        }

        /// <summary>
        /// Returns the shortest distance from a given point to the nearest shape in the group.
        /// </summary>
        /// <param name="point">The point from which to find the shape nearest. Distance is found from this point.</param>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            // float.MaxValue marks that no distance has been found yet. Negative child results are
            // ignored, so children at 3, -1 and 5 give 3. The result is -1 when the group is empty
            // or no child gives a non-negative distance.
            float shortestDistance = float.MaxValue;

            Group thisInstance = this;

            if (thisInstance.groupedShapeList.Count > 0)
            {
                float currentDistance;

                for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
                {
                    currentDistance = thisInstance.groupedShapeList[loopCount].ShortestDistanceFromPoint(point);

                    if (currentDistance < shortestDistance && currentDistance >= 0.0f)
                    {
                        shortestDistance = currentDistance;
                    }
                }

                if (shortestDistance != float.MaxValue)
                    return shortestDistance;
                else
                    return -1f;
            }

            return -1f;
        }

        /// <summary>
        /// Draws this group's contents on the given Graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to draw with.</param>
        public override void Draw(ICanvasDraw graphics)
        {
            ShapeDrawer.DrawShapeList(graphics, this.groupedShapeList);
        }

        /// <summary>
        /// Checks if any shape within the group crosses an edge of the given rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to check against.</param>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            // True as soon as one child crosses; an empty group gives false.
            bool crosses = false;

            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
            {
                if (thisInstance.groupedShapeList[loopCount].CrossesRectangle(rect))
                {
                    crosses = true;
                    break;
                }
            }

            return crosses;
        }

        /// <summary>
        /// Checks if any shape within the group is within the rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to check against.</param>
        public override bool InsideRectangle(BoundingBox rect)
        {
            // True when any single child is inside, not only when all are, so a partly enclosed
            // group counts.
            bool inside = false;

            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
            {
                if (thisInstance.groupedShapeList[loopCount].InsideRectangle(rect))
                {
                    inside = true;
                    break;
                }
            }

            return inside;
        }

        /// <summary>
        /// Checks if any shape within the group either crosses an edge or is within the given rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to check against.</param>
        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            bool crossesOrInside = false;

            Group thisInstance = this;

            for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
            {
                if (thisInstance.groupedShapeList[loopCount].CrossesOrInsideRectangle(rect))
                {
                    crossesOrInside = true;
                    break;
                }
            }

            return crossesOrInside;
        }

        /// <summary>
        /// Sets the boundary that the shape fits inside.
        /// </summary>
        /// <param name="shapeBoundary">The rectangle that will fit the shape.</param>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            Group thisInstance = this;

            if (thisInstance.groupedShapeList.Count > 0)
            {
                // Only the four float accumulators carry the result. upperLeft and lowerRight are
                // overwritten for each child before being read.
                Point3D upperLeft = new Point3D(float.MaxValue, float.MaxValue, 0);
                float leftMostX = float.MaxValue;
                float topMostY = float.MaxValue;
                Point3D lowerRight = new Point3D(float.MinValue, float.MinValue, 0);
                float rightMostX = float.MinValue;
                float bottomMostY = float.MinValue;

                for (int loopCount = 0; loopCount < thisInstance.groupedShapeList.Count; loopCount++)
                {
                    BoundingBox boundary = new BoundingBox();

                    // Children that report no boundary are skipped and do not widen the box.
                    if (thisInstance.groupedShapeList[loopCount].Boundary(boundary))
                    {
                        upperLeft = boundary.TopLeft;
                        lowerRight = boundary.BottomRight;

                        if (upperLeft.X < leftMostX)
                        {
                            leftMostX = upperLeft.X;
                        }

                        if (upperLeft.Y < topMostY)
                        {
                            topMostY = upperLeft.Y;
                        }

                        if (lowerRight.X > rightMostX)
                        {
                            rightMostX = lowerRight.X;
                        }

                        if (lowerRight.Y > bottomMostY)
                        {
                            bottomMostY = lowerRight.Y;
                        }
                    }
                }

                // When no child produced a boundary, the method returns false and shapeBoundary is
                // left unchanged. Only X and Y of the corners are written.
                if ((leftMostX != float.MaxValue) && (topMostY != float.MaxValue) && (rightMostX != float.MinValue) && (bottomMostY != float.MinValue))
                {
                    shapeBoundary.TopLeft.X = leftMostX; shapeBoundary.TopLeft.Y = topMostY;
                    shapeBoundary.BottomRight.X = rightMostX; shapeBoundary.BottomRight.Y = bottomMostY;

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Adds a clone of each individual child of the group.
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            for (int loopCount = 0; loopCount < this.groupedShapeList.Count; loopCount++)
                explodedShapeList.Add(this.groupedShapeList[loopCount].Clone());
        }

        /// <summary>
        /// Serializes the properties of the shape data using the given binary writer.
        /// </summary>
        /// <param name="writer">The binary writer used for writing properties data of the shape.</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Serialize different properties of the shape.
            SerializeShapeProperties(this, writer, serializeVersion);

            // The layout is the child count, then for each child its type id followed by its own
            // data. Deserialize relies on reading this exact sequence.
            BinaryUtilities.Write(writer, this.groupedShapeList.Count);

            // Now serialize the group.
            for (int loopCount = 0; loopCount < this.groupedShapeList.Count; loopCount++)
            {
                BinaryUtilities.Write(writer, (int)this.groupedShapeList[loopCount].ShapeType);
                this.groupedShapeList[loopCount].Serialize(writer, serializeVersion);
            }
        }

        /// <summary>
        /// Deserializes the properties of the shape data using the given binary reader.
        /// </summary>
        /// <param name="reader">The binary reader used for reading properties data of the shape.</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Deserialize different properties of the shape.
            DeserializeShapeProperties(this, reader, deserializeVersion);

            int count = BinaryUtilities.ReadInt32(reader);

            // Children are appended to whatever the list already holds, so this expects a freshly
            // created group.
            for (int loopCount = 0; loopCount < count; loopCount++)
            {
                // The type id picks the concrete class. A null result means the child is skipped
                // and not added.
                ShapeBase shape = ShapeCreator.CreateShape((ShapeType)BinaryUtilities.ReadInt32(reader));

                if (shape != null)
                {
                    shape.Deserialize(reader, deserializeVersion);
                    this.groupedShapeList.Add(shape);
                }
            }
        }

        #endregion
    }
}
