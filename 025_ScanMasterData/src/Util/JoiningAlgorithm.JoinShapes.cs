/*
 * Joins shapes end to end into chains. Every shape's endpoints go into a 2D tree. Starting from
 * the first element not yet used, the method repeatedly looks within closingTolerance for the
 * nearest other shape at the current shape's start or end, joins the two with JoinTwoShapes, and
 * carries on from the combined result. When nothing more can be joined, it tries to close the
 * chain on itself with CloseShape, records the outcome, and moves on to the next unused tree
 * element. Laser properties and conflict data for the current chain are gathered in a working
 * JoinConflictDataInfo and passed on to the caller's finalConflictDataInfo.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Util;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Util
{
    public sealed partial class JoiningAlgorithm
    {
        /// <summary>
        /// Says which endpoint of Shape1 met which endpoint of Shape2. The self-closing path passes
        /// EndStart.
        /// </summary>
        private enum ShapesClosestType
        {
            StartStart = 0,
            StartEnd = 1,
            EndStart = 2,
            EndEnd = 3,
        }

        private enum GapClosingTypeOfLineArc
        {
            StartStart = 0,
            StartEnd = 1,
            EndStart = 2,
            EndEnd = 3,
        }

        /// <summary>
        /// Result of one nearest-neighbour search. It holds the shape searched from, the neighbour
        /// found and the neighbour's tree element, which endpoints met, their distance, and whether
        /// anything was found at all. Every field is set only in the constructor.
        /// </summary>
        private struct ClosestShapeDetail
        {
            private IxtadorShape shape1;

            public IxtadorShape Shape1
            {
                get { return shape1; }
            }

            private IxtadorShape shape2;

            public IxtadorShape Shape2
            {
                get { return shape2; }
            }

            private ShapesClosestType shape1ToShape2ClosestType;

            public ShapesClosestType Shape1ToShape2ClosestType
            {
                get { return shape1ToShape2ClosestType; }
            }

            private bool closestShapeFound;

            public bool ClosestShapeFound
            {
                get { return closestShapeFound; }
            }

            private float closestDistanceBetweenShapes;

            public float ClosestDistanceBetweenShapes
            {
                get { return closestDistanceBetweenShapes; }
            }

            private TreeElement treeElementOfShape2;

            public TreeElement TreeElementOfShape2
            {
                get { return treeElementOfShape2; }
            }

            public ClosestShapeDetail(IxtadorShape shape1,
                                      IxtadorShape shape2,
                                      TreeElement treeElementOfShape2,
                                      ShapesClosestType shape1ToShape2ClosestType,
                                      float closestDistanceBetweenShapes,
                                      bool closestShapeFound
                                      )
            {
                this.shape1 = shape1;
                this.shape2 = shape2;
                this.shape1ToShape2ClosestType = shape1ToShape2ClosestType;
                this.closestShapeFound = closestShapeFound;
                this.closestDistanceBetweenShapes = closestDistanceBetweenShapes;
                this.treeElementOfShape2 = treeElementOfShape2;
            }
        }

        /// <summary>
        /// One endpoint of a shape stored in the 2D tree. ShapeAdded marks the shape as used, so
        /// later searches and scans skip it.
        /// </summary>
        private class TreeElement : ITwoDTreeElement
        {
            private IxtadorShape shape;

            private TreeElement pair;

            public TreeElement Pair
            {
                get { return pair; }
                set { pair = value; }
            }

            public IxtadorShape Shape
            {
                get { return shape; }
            }

            private PointType pointType;

            public PointType PointType
            {
                get { return pointType; }
            }

            private bool shapeAdded;

            public bool ShapeAdded
            {
                get { return shapeAdded; }
                set { shapeAdded = value; }
            }

            /// <summary>
            /// X and Y are copied from the point when the element is built. Moving the shape
            /// afterwards does not move its element in the tree.
            /// </summary>
            public TreeElement(IxtadorPoint point, IxtadorShape shape, PointType pointType)
            {
                x = point.X;
                y = point.Y;
                this.shape = shape;
                this.pointType = pointType;
            }

            #region ITwoDTreeElement Members

            private float x;

            public float X
            {
                get { return x; }
            }

            private float y;

            public float Y
            {
                get { return y; }
            }

            #endregion
        }

        private enum PointType
        {
            StartPoint = 0,
            EndPoint = 1,
        }

        private enum JoinStatus
        {
            None = 0,
            JoinAtStartPointOfJoinShape = 1,
            JoinAtEndPointOfJoinShape = 2
        }

        /// <summary>
        /// Does nothing unless the flag is set and laserProperties is not null. Otherwise it
        /// creates the extender if the shape has none, then stores laserProperties.Clone() under
        /// LaserPropertiesPropertyName. The property is registered the first time and overwritten
        /// after that.
        /// </summary>
        private static void SetLaserProperties(IxtadorShape shape, LaserProperties laserProperties, bool needToConsiderLaserPropertyValues)
        {
            if (needToConsiderLaserPropertyValues && (laserProperties != null))
            {
                if (shape.Extender == null)
                {
                    shape.Extender = new PropertyExtender();
                }

                if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                }
                else
                {
                    shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                }

            }
        }

        /// <summary>
        /// Copies the original shape's laser properties, as found by GetShapeLaserProperties, onto
        /// the resulting shape. When none are found it uses a new default LaserProperties, so a
        /// non-null resulting shape always gets an entry whenever the flag is set.
        /// </summary>
        private static void SetLaserProperties(IxtadorShape resultedShape, IxtadorShape originalShape, JoinCloserLaserInfo laserInfo, bool needToConsiderLaserPropertyValues)
        {
            if ((resultedShape != null) && needToConsiderLaserPropertyValues)
            {
                LaserProperties laserProperties = GetShapeLaserProperties(originalShape, laserInfo);
                if (laserProperties == null)
                {
                    laserProperties = new LaserProperties();
                }

                SetLaserProperties(resultedShape, laserProperties, needToConsiderLaserPropertyValues);
            }
        }

        public static JoinResultInfo JoinShapes(IEnumerable<IxtadorShape> shapeListToJoin,
                                                float closingTolerance,
                                                ClosingOption option,
                                                JoinConflictDataInfo finalConflictDataInfo)
        {
            JoinResultInfo joinResult = new JoinResultInfo();

            IxtadorShape goingToJoinishape = null;

            // Reused on every pass: UpdateEndPoints fills both points for the current shape.
            IxtadorPoint startPoint = new IxtadorPoint();

            IxtadorPoint endPoint = new IxtadorPoint();

            IList<IxtadorShape> ignoredShapeList = new List<IxtadorShape>();

            IList<IxtadorShape> shapesWithLaserProperties = new List<IxtadorShape>();

            // CreateTree also fills two lists: shapes left out of the tree, and shapes that carry
            // laser properties. The left-out shapes go straight into NonJoinedShapes.
            TwoDTree tree = CreateTree(shapeListToJoin, ignoredShapeList, shapesWithLaserProperties);

            foreach (IxtadorShape ignoredShape in ignoredShapeList)
            {
                joinResult.NonJoinedShapes.Add(ignoredShape);
            }

            // This one enumerator is shared with ExtractNonAddedShape. Each scan for an unused
            // shape therefore resumes where the previous one stopped instead of starting over.
            IEnumerator<ITwoDTreeElement> treeEnumerator = tree.GetEnumerator();

            // Takes the first element not yet used and marks both it and its Pair as added.
            while (treeEnumerator.MoveNext())
            {
                if (((TreeElement)treeEnumerator.Current).ShapeAdded)
                {
                    continue;
                }

                goingToJoinishape = ((TreeElement)treeEnumerator.Current).Shape;
                ((TreeElement)treeEnumerator.Current).ShapeAdded = true;
                ((TreeElement)treeEnumerator.Current).Pair.ShapeAdded = true;

                break;
            }

            // The tree had no unused element, so only the left-out shapes are reported.
            if (goingToJoinishape == null)
            {
                return joinResult;
            }

            // True while the current chain has not yet put its starting shape into any result
            // list. It is set back to true whenever a new chain starts.
            bool nonJoin = true;

            IxtadorShape s1 = null;

            IxtadorShape s2 = null;

            IxtadorShape currentShape = null;

            JoinStatus joinStatus = JoinStatus.None;

            bool joinedNaturally = false;

            bool joinedConflict = false;

            JoinConflictDataInfo conflictDataInfo = new JoinConflictDataInfo();

            UpdateCurrentShapeElevationAndLaserInfo(conflictDataInfo, finalConflictDataInfo);

            // Worked out once for the whole run from the shapes with laser properties and the
            // working laser info.
            bool needToConsiderLaserProperties = IsNeedToConsiderLaserProperties(shapesWithLaserProperties, conflictDataInfo.LaserInfo);

            while (goingToJoinishape != null)
            {
                s1 = null;

                s2 = null;

                currentShape = goingToJoinishape;

                // The working conflict data is cleared on every pass, so each join step starts
                // from a clean record.
                ResetCurrentConflictDataInfo(conflictDataInfo);

                // When UpdateEndPoints returns false, no tree search is done and the shape is
                // finished as it is in the outer else branch.
                if (Ixtador.Framework.Util.ShapeUtil.UpdateEndPoints(currentShape, startPoint, endPoint))
                {
                    ClosestShapeDetail startPointShapeDetail = ExtractClosestShape(tree, currentShape, startPoint, PointType.StartPoint, closingTolerance);

                    ClosestShapeDetail endPointShapeDetail = ExtractClosestShape(tree, currentShape, endPoint, PointType.EndPoint, closingTolerance);

                    if (startPointShapeDetail.ClosestShapeFound && endPointShapeDetail.ClosestShapeFound)
                    {
                        // The nearer neighbour wins, and the comparison is strict, so a tie goes
                        // to the end point. For example, 0.2 at both start and end gives
                        // JoinAtEndPointOfJoinShape.
                        if (startPointShapeDetail.ClosestDistanceBetweenShapes < endPointShapeDetail.ClosestDistanceBetweenShapes)
                        {
                            joinStatus = JoinStatus.JoinAtStartPointOfJoinShape;
                        }
                        else
                        {
                            joinStatus = JoinStatus.JoinAtEndPointOfJoinShape;
                        }
                    }
                    else if (startPointShapeDetail.ClosestShapeFound)
                    {
                        joinStatus = JoinStatus.JoinAtStartPointOfJoinShape;
                    }
                    else if (endPointShapeDetail.ClosestShapeFound)
                    {
                        joinStatus = JoinStatus.JoinAtEndPointOfJoinShape;
                    }
                    else
                    {
                        joinStatus = JoinStatus.None;

                        s1 = null;
                    }

                    // This value is passed by ref into JoinTwoShapes, which may change it before
                    // UpdateConflictedLaserInfo reads it.
                    ShapesClosestType closestType = startPointShapeDetail.Shape1ToShape2ClosestType;

                    if (joinStatus == JoinStatus.JoinAtStartPointOfJoinShape)
                    {
                        currentShape = startPointShapeDetail.Shape1;

                        s2 = startPointShapeDetail.Shape2;

                        // The neighbour is marked as used before the join, so it cannot be found
                        // again even if the join fails.
                        UpdateTreeElementAsAddedShape(startPointShapeDetail.TreeElementOfShape2);

                        closestType = startPointShapeDetail.Shape1ToShape2ClosestType;

                        s1 = JoinTwoShapes(startPointShapeDetail.Shape1,
                                           startPointShapeDetail.Shape2,
                                           nonJoin,
                                           ref closestType,
                                           closingTolerance,
                                           option,
                                           conflictDataInfo);
                    }
                    else if (joinStatus == JoinStatus.JoinAtEndPointOfJoinShape)
                    {
                        currentShape = endPointShapeDetail.Shape1;

                        s2 = endPointShapeDetail.Shape2;

                        UpdateTreeElementAsAddedShape(endPointShapeDetail.TreeElementOfShape2);

                        closestType = endPointShapeDetail.Shape1ToShape2ClosestType;

                        s1 = JoinTwoShapes(endPointShapeDetail.Shape1,
                                           endPointShapeDetail.Shape2,
                                           nonJoin,
                                           ref closestType,
                                           closingTolerance,
                                           option,
                                           conflictDataInfo);
                    }

                    // A non-null s1 is the joined shape. It becomes the next shape to extend, so
                    // the chain keeps growing from the combined geometry.
                    if (s1 != null)
                    {
                        // On the first join of a chain, the starting shape is recorded as well.
                        // Later joins add only the newly attached shape s2.
                        if (nonJoin && currentShape != null)
                        {
                            joinResult.JoinedShapes.Add(currentShape);

                            nonJoin = false;
                        }

                        if (s2 != null)
                        {
                            joinResult.JoinedShapes.Add(s2);
                        }

                        goingToJoinishape = s1;

                        if (needToConsiderLaserProperties)
                        {
                            UpdateCurrentJoiningInfo(currentShape, s2, nonJoin, conflictDataInfo);

                            UpdateConflictedLaserInfo(s1, conflictDataInfo, closestType, needToConsiderLaserProperties);
                        }

                        UpdateResultedData(conflictDataInfo, ref joinedNaturally, ref joinedConflict, finalConflictDataInfo);
                    }
                    else
                    {
                        // Reached when no neighbour was in tolerance or JoinTwoShapes returned
                        // null. The chain is then offered to CloseShape to be closed on itself.
                        s1 = CloseShape(currentShape, closingTolerance, option, conflictDataInfo, needToConsiderLaserProperties);

                        if (s1 != null)
                        {
                            if (nonJoin)
                            {
                                joinResult.JoinedShapes.Add(currentShape);

                                nonJoin = false;
                            }

                            if (needToConsiderLaserProperties)
                            {
                                UpdateCurrentJoiningInfoForSelfJoin(currentShape, nonJoin, option, conflictDataInfo);

                                UpdateConflictedLaserInfo(s1, conflictDataInfo, ShapesClosestType.EndStart, needToConsiderLaserProperties);
                            }

                            UpdateResultedData(conflictDataInfo, ref joinedNaturally, ref joinedConflict, finalConflictDataInfo);

                            // A closed chain is stored in ResultShapeDataList along with the
                            // current natural or conflict join flags.
                            AddResultedData(s1, ref joinedNaturally, ref joinedConflict, joinResult.ResultShapeDataList);
                        }
                        else
                        {
                            // If the chain never got past its starting shape, that shape counts as
                            // not joined. Otherwise the open chain built so far is stored as a
                            // result.
                            if (nonJoin)
                            {
                                joinResult.NonJoinedShapes.Add(currentShape);

                                nonJoin = false;
                            }
                            else
                            {
                                AddResultedData(currentShape, ref joinedNaturally, ref joinedConflict, joinResult.ResultShapeDataList);
                            }
                        }

                        // A non-null s2 here means a neighbour was found but the join returned
                        // null. That neighbour, already marked as used, starts the next chain.
                        // Otherwise the shared enumerator supplies the next unused shape, and the
                        // loop ends once it yields null.
                        if (s2 != null)
                        {
                            goingToJoinishape = s2;

                            nonJoin = true;
                        }
                        else
                        {
                            goingToJoinishape = ExtractNonAddedShape(treeEnumerator);

                            nonJoin = true;
                        }

                        // The joined flags are cleared so that the next chain is recorded on its
                        // own.
                        ResetResultJoiningInfo(conflictDataInfo, ref joinedNaturally, ref joinedConflict);
                    }
                }
                else
                {
                    // A shape whose endpoints could not be read ends its chain the same way as a
                    // failed close.
                    if (nonJoin)
                    {
                        joinResult.NonJoinedShapes.Add(currentShape);

                        nonJoin = false;
                    }
                    else
                    {
                        AddResultedData(currentShape, ref joinedNaturally, ref joinedConflict, joinResult.ResultShapeDataList);
                    }

                    goingToJoinishape = ExtractNonAddedShape(treeEnumerator);

                    nonJoin = true;

                    ResetResultJoiningInfo(conflictDataInfo, ref joinedNaturally, ref joinedConflict);
                }
            }

            return joinResult;
        }
    }
}
