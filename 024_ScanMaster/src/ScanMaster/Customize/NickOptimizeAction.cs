namespace ScanMaster.Customize
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Ixtador.Forms.Cad;
    using ScanMasterDesigner.Framework.Extensions;

    /// <summary>
    /// Handles the action triggered by the user to perform Nick optimization on the loaded geometry.
    /// </summary>
    /// <seealso cref="Ixtador.Forms.Cad.IAction" />
    public class NickOptimizeAction : IAction
    {
        /// <summary>
        /// The interaction receiver like ActionManager, ShapeWindow.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// The selected shapes on which the action is being applied.
        /// </summary>
        private IList<Ixtador.Framework.Shapes.IxtadorShape> selectedShapes;

        /// <summary>
        /// The scan project view model.
        /// </summary>
        private A.IScanProjectContext scanProjectVM;

        /// <summary>
        /// The PreProcessing Optimizer  View Model.
        /// </summary>
        private ScanMaster.CadForms.NickOptimizerVM preProcessingOptimizerVM;

        /// <summary>
        /// The window state.
        /// </summary>
        private WindowState windowState;

        /// <summary>
        /// The action completed event raised when visual edit action is done.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="NickOptimizeAction"/> class.
        /// </summary>
        /// <param name="scanProjectVM">The scan project view model.</param>
        internal NickOptimizeAction(A.IScanProjectContext scanProjectVM)
        {
            this.scanProjectVM = scanProjectVM;
            this.selectedShapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
        }

        /// <summary>
        /// Adds the locked layer of shape to the list.
        /// </summary>
        /// <param name="lockedLayerList">The layer list containing locked layers.</param>
        /// <returns><c>True</c> if locked layer is added else <c>false</c>.</returns>
        private bool AddLockedLayerOfShape(IList<Ixtador.Framework.Shapes.IxtadorLayer> lockedLayerList)
        {
            bool isAdded = false;
            Ixtador.Framework.Shapes.ShapeDocument shapeDocument = this.actionReceiver.Document;
            Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher searcher =
                        new Ixtador.Framework.Shapes.ShapeCompositeIndexSearcher(shapeDocument);

            try
            {
                // A layer is added once for each selected shape on it, so the list can hold the
                // same layer more than once.
                foreach (Ixtador.Framework.Shapes.IxtadorShape selectedShape in this.selectedShapes)
                {
                    bool isShapeAdded = false;
                    Ixtador.Framework.Shapes.CompositeIndex found_index = searcher.FindShapeIndex(selectedShape);
                    if (found_index is object)
                    {
                        var layerIndex = found_index.LayerIndex;
                        // A layer counts as locked when its Lock flag bit is set.
                        if ((shapeDocument.LayerList[layerIndex].LayerFlag
                               & Ixtador.Framework.Shapes.IxtadorLayerFlags.Locked) > 0)
                        {
                            isShapeAdded = true;
                            lockedLayerList.Add(shapeDocument.LayerList[layerIndex]);
                        }
                    }

                    isAdded |= isShapeAdded;
                }

                return isAdded;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Invalidates the window view and raises <see cref="ActionCompleted"/> event.
        /// </summary>
        private void InvokeActionCompletedEvent()
        {
            this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);

            this.actionCompleted?.Invoke(this, new ActionResultEventArgs(true));
        }

        /// <summary>
        /// Finds the path optimized layers.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        /// <param name="simplifyTolerance">The simplify tolerance.</param>
        /// <param name="joiningTolerance">The joining tolerance.</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns>The resultant list of PathOptimized layers.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorLayer> FindPathOptimizedLayers(
                                                            IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                            float segmentationError,
                                                            float simplifyTolerance,
                                                            float joiningTolerance,
                                                            Ixtador.Framework.Algorithms.SortDirection sortDirection)
        {
            IList<Ixtador.Framework.Shapes.IxtadorLayer> pathOptimizedLayerList = null;
            try
            {
                // The order is segment, simplify, sort, extract closed shapes, and then sort whole
                // layers. Simplification acts only on the polylines produced by segmentation.
                var segmentedShapeList = this.SegmentShapes(shapes, segmentationError);
                var simplifiedShapeList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
                var length = segmentedShapeList.Count;
                for (var index = 0; index < length; index++)
                {
                    Ixtador.Framework.Shapes.IxtadorShape shape = segmentedShapeList[index];
                    if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                    {
                        // Simplifies the polyline in place, so the same instance is added below.
                        Ixtador.Framework.Algorithms.PolylineSimplifier.SimplifyPolyline(
                                    shape as Ixtador.Framework.Shapes.IxtadorPolyline, simplifyTolerance);
                    }

                    simplifiedShapeList.Add(shape);
                }

                var optimizedLayers = this.CreateOptimizedPathLayers(simplifiedShapeList, sortDirection);
                var closedShapeLayers = this.ExtractClosedShapes(optimizedLayers, joiningTolerance);
                pathOptimizedLayerList = this.FindPathOptimizedLayers(
                                                closedShapeLayers, this.actionReceiver.Document.Units, sortDirection);

                return pathOptimizedLayerList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Determines whether shape is closed or not.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns><c>True</c> if shape is closed else <c>false</c>.</returns>
        private bool IsClosedShape(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            bool isClosedShape = false;
            try
            {
                // Only a polyline can count as closed. Every other type is treated as open.
                if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                {
                    var polyline = shape as Ixtador.Framework.Shapes.IxtadorPolyline;
                    if (polyline.Closed)
                    {
                        isClosedShape = true;
                    }
                }

                return isClosedShape;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the shape's start point.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        private void PointAtStartPointOfShape(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            // Only lines and polylines are read. For any other type the point is left as it was
            // constructed.
            if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                point.Copy((shape as Ixtador.Framework.Shapes.IxtadorLine).StartPoint);
            }
            else if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
            {
                var polyline = shape as Ixtador.Framework.Shapes.IxtadorPolyline;
                point.Copy(polyline.Vertices[0]);
            }
        }

        /// <summary>
        /// Updates the shape's end point.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        private void PointAtEndPointOfShape(Ixtador.Framework.Shapes.IxtadorShape shape, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line)
            {
                point.Copy((shape as Ixtador.Framework.Shapes.IxtadorLine).EndPoint);
            }
            else if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
            {
                var polyline = shape as Ixtador.Framework.Shapes.IxtadorPolyline;
                // Takes the last vertex. A polyline with no vertices would throw here.
                point.Copy(polyline.Vertices[polyline.Vertices.Count - 1]);
            }
        }

        /// <summary>
        /// Finds optimized shape layers by replacing long jumps if any.
        /// </summary>
        /// <param name="shapeDocuments">The shape documents.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        /// <param name="simplifyTolerance">The simplify polyline tolerance.</param>
        /// <param name="joiningTolerance">The joining tolerance.</param>
        /// <param name="modifiedSortDirection">The modified sort direction.</param>
        /// <param name="maxJumpLength">Maximum length of the jump.</param>
        /// <param name="optimizedShapesNamePrefix">The optimized shapes name prefix.</param>
        /// <returns>The optimized layers with possibly long jump replaced by polyline.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorLayer> FindOptimizedLayersWithPossiblyReplacementOfLongJumps(
                                                            IList<Ixtador.Framework.Shapes.IxtadorShape> shapeDocuments,
                                                            float segmentationError,
                                                            float simplifyTolerance,
                                                            float joiningTolerance,
                                                            Ixtador.Framework.Algorithms.SortDirection modifiedSortDirection,
                                                            float maxJumpLength,
                                                            string optimizedShapesNamePrefix)
        {
            // Squared once so every gap below can be compared without a square root. With a
            // maximum jump of 0.5 the limit is 0.25, so a gap of dx 0.3 and dy 0.4 gives exactly
            // 0.25 and is not bridged, because the test is strict.
            var maxJumpSq = maxJumpLength * maxJumpLength;
            // Shapes are joined before they are segmented, so that the jump test compares the ends
            // of joined pieces rather than of every fragment.
            var joinedShapes = this.JoinShapes(shapeDocuments, joiningTolerance);
            var segmentedShapes = this.SegmentShapes(joinedShapes, segmentationError);
            var optimizedLayers = this.CreateOptimizedPathLayers(segmentedShapes, modifiedSortDirection);
            var optimizedShapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
            foreach (Ixtador.Framework.Shapes.IxtadorLayer layer in optimizedLayers)
            {
                optimizedShapes.AddRange(layer.ShapeList);
            }

            // Walks the sorted shapes and bridges short gaps between open shapes by inserting
            // connecting lines into this same list. The index therefore has to be moved past each
            // inserted line as well as past each visited shape.
            for (var index = 0; index < optimizedShapes.Count; index++)
            {
                Ixtador.Framework.Shapes.IxtadorPoint startPoint = null;
                Ixtador.Framework.Shapes.IxtadorPoint endPoint = null;
                var currShape = optimizedShapes[index];
                // Only an open shape can start a chain. A closed polyline leaves both points null,
                // so the walk skips it.
                if (!this.IsClosedShape(currShape))
                {
                    // The names run the other way round. startPoint holds the current tail of the
                    // chain, which is the end of the last open shape. endPoint holds the head of
                    // the chain, which is the start of its first shape.
                    startPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                    this.PointAtEndPointOfShape(currShape, startPoint);
                    endPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                    this.PointAtStartPointOfShape(currShape, endPoint);
                }

                if (startPoint is object)
                {
                    // The chain continues from the following shape. When the while loop leaves,
                    // the outer for increment steps past the shape it stopped on.
                    ++index;
                    while (index < optimizedShapes.Count)
                    {
                        var nextShape = optimizedShapes[index];
                        // A closed shape ends the chain. Setting startPoint to null also skips the
                        // closing check after the loop.
                        if (!this.IsClosedShape(nextShape))
                        {
                            var nextShapeEndPoint = new Ixtador.Framework.Shapes.IxtadorPoint();
                            this.PointAtStartPointOfShape(nextShape, nextShapeEndPoint);
                            var distSqr_start =
                                                    (((startPoint.X - nextShapeEndPoint.X)
                                                            * (startPoint.X - nextShapeEndPoint.X))
                                                       + ((startPoint.Y - nextShapeEndPoint.Y)
                                                               * (startPoint.Y - nextShapeEndPoint.Y)));
                            // Bridges the tail to the next start only when the gap is shorter than
                            // the limit and not zero. Touching ends get no zero-length line.
                            if (distSqr_start < maxJumpSq && distSqr_start > 0)
                            {
                                var simpleLine =
                                    Ixtador.Framework.Factory.ShapeFactory.CreateShape(
                                                    Ixtador.Framework.Shapes.IxtadorShapeType.Line) as Ixtador.Framework.Shapes.IxtadorLine;
                                simpleLine.StartPoint.Copy(startPoint);
                                simpleLine.EndPoint.Copy(nextShapeEndPoint);
                                simpleLine.SetName(optimizedShapesNamePrefix + "_Line");
                                // Inserting at index pushes nextShape to index + 1. The increment
                                // that follows keeps index on nextShape.
                                optimizedShapes.Insert(index, simpleLine);

                                ++index;
                            }
                            else
                            {
                                // The next shape is too far away, so this checks instead whether
                                // the tail lies close to the head of the chain. If so, the chain
                                // is closed with a line back to its head.
                                var distSqr_end =
                                                        (((startPoint.X - endPoint.X)
                                                                * (startPoint.X - endPoint.X))
                                                            + ((startPoint.Y - endPoint.Y)
                                                                * (startPoint.Y - endPoint.Y)));
                                if (distSqr_end < maxJumpSq)
                                {
                                    if (distSqr_end > 0)
                                    {
                                        var simpleLine =
                                            Ixtador.Framework.Factory.ShapeFactory.CreateShape(
                                                    Ixtador.Framework.Shapes.IxtadorShapeType.Line) as Ixtador.Framework.Shapes.IxtadorLine;
                                        simpleLine.StartPoint.Copy(startPoint);
                                        simpleLine.EndPoint.Copy(endPoint);
                                        simpleLine.SetName(optimizedShapesNamePrefix + "_Line");
                                        optimizedShapes.Insert(index, simpleLine);

                                        ++index;
                                        // After closing back to the head, the next shape becomes
                                        // the head of a new chain.
                                        this.PointAtStartPointOfShape(nextShape, endPoint);
                                    }
                                }
                            }

                            // The tail always moves to the end of the shape just visited, whether
                            // or not a line was inserted.
                            this.PointAtEndPointOfShape(nextShape, startPoint);
                        }
                        else
                        {
                            startPoint = null;
                            break;
                        }

                        ++index;
                    }

                    // if you are at the last shape index, check for first shape start point too
                    if (startPoint is object)
                    {
                        // Reached only when the shapes run out while a chain is still open. The
                        // tail is compared with the head so the last chain can be closed as well.
                        var lastPointMinusFirstPoint =
                                                            (((startPoint.X - endPoint.X) * (startPoint.X - endPoint.X)) +
                                                             ((startPoint.Y - endPoint.Y) * (startPoint.Y - endPoint.Y)));

                        if (lastPointMinusFirstPoint < maxJumpSq)
                        {
                            if (lastPointMinusFirstPoint > 0)
                            {
                                var simpleLine =
                                    Ixtador.Framework.Factory.ShapeFactory.CreateShape(
                                                    Ixtador.Framework.Shapes.IxtadorShapeType.Line) as Ixtador.Framework.Shapes.IxtadorLine;
                                simpleLine.StartPoint.Copy(startPoint);
                                simpleLine.EndPoint.Copy(endPoint);
                                simpleLine.SetName(optimizedShapesNamePrefix + "_Line");
                                optimizedShapes.Insert(index, simpleLine);

                                ++index;
                            }
                        }
                    }
                }
            }

            // The list with its inserted lines runs through the full segment, simplify, sort and
            // extract steps again, so the new lines are ordered together with the original shapes.
            return this.FindPathOptimizedLayers(optimizedShapes, segmentationError, simplifyTolerance,
                                                joiningTolerance, modifiedSortDirection);
        }

        /// <summary>
        /// Finds the path optimized layers of a selected shape set.
        /// </summary>
        private void FindPathOptimizedLayers()
        {
            // The selection is read again from the canvas of the active image before any settings
            // are read.
            this.selectedShapes = this.actionReceiver.SelectedShapes;

            var lowSpeedSegmentationError = this.preProcessingOptimizerVM.MaxSegmentationError;
            var simplifyPolyLineTolerance = this.preProcessingOptimizerVM.SimplifyTolerance;
            var joiningTolerance = this.preProcessingOptimizerVM.JoiningTolerance;
            var maximinmJumpLength = this.preProcessingOptimizerVM.MaximinmJumpLength;
            var modifiedSortDirection = this.preProcessingOptimizerVM.SortDirection;
            var optimizedShapesNamePrefix = this.preProcessingOptimizerVM.ShapeNamePrefix;
            var isReplaceJumps = this.preProcessingOptimizerVM.IsReplaceJumps;
            var isAddedAsNewImage = this.preProcessingOptimizerVM.AddAsNewImage;
            // Without jump replacement, the shapes are optimized without joining first, and no
            // connecting lines are added.
            if (isReplaceJumps is false)
            {
                IList<Ixtador.Framework.Shapes.IxtadorLayer> pathOptimizationLayerList = null;
                pathOptimizationLayerList =
                           this.FindPathOptimizedLayers(this.selectedShapes,
                                                        lowSpeedSegmentationError,
                                                        simplifyPolyLineTolerance,
                                                        joiningTolerance,
                                                        modifiedSortDirection);

                this.AddLayerListToImage(pathOptimizationLayerList, isAddedAsNewImage);
            }
            else
            {
                var pathOptimizationLayerList =
                           this.FindOptimizedLayersWithPossiblyReplacementOfLongJumps(
                                                        this.selectedShapes,
                                                        lowSpeedSegmentationError,
                                                        simplifyPolyLineTolerance,
                                                        joiningTolerance,
                                                        modifiedSortDirection,
                                                        maximinmJumpLength,
                                                        optimizedShapesNamePrefix);

                AddLayerListToImage(pathOptimizationLayerList, isAddedAsNewImage);
            }
        }

        /// <summary>
        /// Segments a single shape and prefixes the names of the resulting shapes.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        /// <returns>The segmented shapes together with the shapes that could not be exploded.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorShape> SegmentShape(Ixtador.Framework.Shapes.IxtadorShape shape,
                                                                float segmentationError)
        {
            var segmentedShape = new List<Ixtador.Framework.Shapes.IxtadorShape>();
            Ixtador.Framework.Algorithms.ExplodeOption explodeOption = Ixtador.Framework.Algorithms.ExplodeOption.DotsAndPolylines;
            var explodeResult = Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(shape, explodeOption, false, segmentationError);
            // Children are renamed before they are merged with the shapes that could not be
            // exploded. Those keep their own names.
            SetNamePrefix(shape, explodeResult.ResultShapes);
            foreach (Ixtador.Framework.Shapes.IxtadorShape sh in explodeResult.ResultShapes)
            {
                segmentedShape.Add(sh);
            }

            foreach (Ixtador.Framework.Shapes.IxtadorShape sh in explodeResult.NonExplodedShapes)
            {
                segmentedShape.Add(sh);
            }

            return segmentedShape;
        }

        /// <summary>
        /// Segments the shapes and applies laser properties, level and low speed settings of the source shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        /// <returns>The resultant shape list.</returns>
        private List<Ixtador.Framework.Shapes.IxtadorShape> SegmentShapes(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                                  float segmentationError)
        {
            try
            {
                var segmentedShapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
                foreach (var shape in shapes)
                {
                    var shapeSegments = this.SegmentShape(shape, segmentationError);
                    // Level 2 and the low-speed value are written onto every segment. Laser
                    // properties come from the shape the segments were cut from.
                    ApplyLaserPropertiesAndLevels(shapeSegments, shape, 2, segmentationError);
                    segmentedShapes.AddRange(shapeSegments);
                }

                return segmentedShapes;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the shape name prefix as the current name concatenates with incoming string.
        /// </summary>
        /// <param name="shape">The shape whose name is used as prefix.</param>
        /// <param name="childShapes">The shapes to be renamed.</param>
        private static void SetNamePrefix(Ixtador.Framework.Shapes.IxtadorShape shape, IList<Ixtador.Framework.Shapes.IxtadorShape> childShapes)
        {
            var addPrefixName = ScanMasterDesigner.Framework.Extensions.IxtadorShapeExtensions.GetName(shape);
            // A source shape without a name leaves its children's names unchanged.
            if (!string.IsNullOrEmpty(addPrefixName))
            {
                var completeName = addPrefixName + "_";
                foreach (var child in childShapes)
                {
                    var childShapeName = ScanMasterDesigner.Framework.Extensions.IxtadorShapeExtensions.GetName(child);
                    child.SetName(completeName + childShapeName);
                }
            }
        }

        /// <summary>
        /// Optimizes the path of the shapes based on the sorting direction.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="direction">The sort direction.</param>
        /// <returns>The resultant list of shape layer.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorLayer> CreateOptimizedPathLayers(
                                                                                List<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                                                Ixtador.Framework.Algorithms.SortDirection direction)
        {
            try
            {
                // RightToLeft, and any direction not listed, keep UpperRight. TopToBottom and
                // LeftToRight share UpperLeft.
                Ixtador.Framework.Shapes.ReferencePositionStyle referencePositionStyle =
                    Ixtador.Framework.Shapes.ReferencePositionStyle.UpperRight;
                switch (direction)
                {
                    case Ixtador.Framework.Algorithms.SortDirection.TopToBottom:
                        referencePositionStyle = Ixtador.Framework.Shapes.ReferencePositionStyle.UpperLeft;
                        break;
                    case Ixtador.Framework.Algorithms.SortDirection.BottomToTop:
                        referencePositionStyle = Ixtador.Framework.Shapes.ReferencePositionStyle.LowerLeft;
                        break;
                    case Ixtador.Framework.Algorithms.SortDirection.LeftToRight:
                        referencePositionStyle = Ixtador.Framework.Shapes.ReferencePositionStyle.UpperLeft;
                        break;
                }

                IList<Ixtador.Framework.Shapes.IxtadorShape> optimizedShapes =
                    PathOptimizeUtil.FindOptimizedPaths(shapes, direction, referencePositionStyle,
                                                        this.actionReceiver.Document.Units);

                // All sorted shapes go into one layer. Later steps take this single layer as their
                // input.
                var resultLayers = new List<Ixtador.Framework.Shapes.IxtadorLayer>();
                var optimizedLayer = new Ixtador.Framework.Shapes.IxtadorLayer();
                foreach (var shape in optimizedShapes)
                {
                    optimizedLayer.ShapeList.Add(shape);
                }

                resultLayers.Add(optimizedLayer);
                return resultLayers;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Finds the path optimized layers.
        /// </summary>
        /// <param name="layers">The shape layers.</param>
        /// <param name="units">The units.</param>
        /// <param name="direction">The sort direction.</param>
        /// <returns>The list of optimized layers.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorLayer> FindPathOptimizedLayers(
                                                                IList<Ixtador.Framework.Shapes.IxtadorLayer> layers,
                                                                Ixtador.Framework.Unit units,
                                                                Ixtador.Framework.Algorithms.SortDirection direction)
        {
            IList<Ixtador.Framework.Shapes.IxtadorLayer> resultLayers = new List<Ixtador.Framework.Shapes.IxtadorLayer>();
            var layerIndex = 0;
            var shapeList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
            foreach (Ixtador.Framework.Shapes.IxtadorLayer lay in layers)
            {
                //Creating the square with the extents of shape to distinguish with each other
                Ixtador.Framework.Shapes.IxtadorRectangle shapeBoundingBox = new Ixtador.Framework.Shapes.IxtadorRectangle();
                bool isSuccess = Ixtador.Framework.Util.ShapeUtil.Boundary(lay.ShapeList, shapeBoundingBox);
                Ixtador.Framework.Shapes.IxtadorPolyline rectPolyline =
                    Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                                                            as Ixtador.Framework.Shapes.IxtadorPolyline;

                //Setting the LL,LR,UL,UR vertex to the identify and sort the shapelist
                var minX = shapeBoundingBox.LowerLeftPoint.X;
                var minY = shapeBoundingBox.LowerLeftPoint.Y;
                var maxX = shapeBoundingBox.UpperRightPoint.X;
                var maxY = shapeBoundingBox.UpperRightPoint.Y;
                rectPolyline.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(minX, minY, 0));
                rectPolyline.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(maxX, minY, 0));
                rectPolyline.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(maxX, maxY, 0));
                rectPolyline.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(minX, maxY, 0));
                rectPolyline.Closed = true;
                // Holds the position of this rectangle in the layers list, which is read back
                // after sorting. Because layerIndex counts in the same order as layers, the two
                // must stay in step.
                rectPolyline.Extender.RegisterProperty(ScanMasterDesigner.Framework.Constants.IndexPropertyName, layerIndex++);
                shapeList.Add(rectPolyline);
            }

            var pathOptimizeInput = new List<Ixtador.Framework.Algorithms.PathOptimizerShapeDetail>();
            var tempShapeList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
            var longestShape = this.FindShapeWithLongestDimension(this.selectedShapes, direction);
            // The sort tolerance is two percent of the selected shapes' longest extent. A length
            // of 250 gives 5, and the minimum of 10 gives 0.2.
            var assumedTolerance = longestShape * 2 / 100;
            foreach (var shape in shapeList)
            {
                A.ShapeGeometryUtil.CollectPathOptimizerDetails(shape, units, true,
                                                                                pathOptimizeInput, tempShapeList);
            }

            Ixtador.Framework.Algorithms.DirectionalOptimizer.Sort(pathOptimizeInput,
            assumedTolerance, direction, this.CloneShape);
            for (int index = 0; index < pathOptimizeInput.Count; index++)
            {
                // Sorting can reorder the entries. The index stored on each rectangle finds the
                // original layer, so the result holds the same layers in the new order.
                int layerIndex1 = (int)pathOptimizeInput[index].Shape.Extender.GetProperty(ScanMasterDesigner.Framework.Constants.IndexPropertyName);
                resultLayers.Add(layers[layerIndex1]);
            }

            return resultLayers;
        }

        /// <summary>
        /// Clones the shape for the directional sorting.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>The cloned shape.</returns>
        private Ixtador.Framework.Shapes.IxtadorShape CloneShape(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            return shape.Clone();
        }

        /// <summary>
        /// Joins the shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="joiningTolerance">The joining tolerance.</param>
        /// <returns>The resultant shape list.</returns>
        private List<Ixtador.Framework.Shapes.IxtadorShape> JoinShapes(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                               float joiningTolerance)
        {
            try
            {
                List<Ixtador.Framework.Shapes.IxtadorShape> joinedShapeList = new List<Ixtador.Framework.Shapes.IxtadorShape>();
                ScanMaster.Data.Util.JoinConflictDataInfo conflictData = new ScanMaster.Data.Util.JoinConflictDataInfo();
                var resultInfo = ScanMaster.Data.Util.JoiningAlgorithm.JoinShapes(
                                                                shapes,
                                                                joiningTolerance,
                                                                Ixtador.Framework.Algorithms.ClosingOption.MakeItDiscontinuous,
                                                                conflictData);
                // If joining gives no result, the input shapes pass through unchanged.
                if (resultInfo is object)
                {
                    foreach (var resultData in resultInfo.ResultShapeDataList)
                    {
                        joinedShapeList.Add(resultData.ResultShape);
                    }

                    foreach (var nonConnectedShape in resultInfo.NonJoinedShapes)
                    {
                        joinedShapeList.Add(nonConnectedShape);
                    }
                }
                else
                {
                    joinedShapeList.AddRange(shapes);
                }

                return joinedShapeList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Invalidates the view when a setting of the optimizer dialog changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOptimizerPropertyChanged(object sender, EventArgs e)
        {
            this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// On dialog window OK event, optimizes the selected shapes and raises action complete event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOkay(object sender, EventArgs e)
        {
            // CloseWindow raises Closed. Setting Cancel first stops OnWindowClosed from finishing
            // the action before the optimization below has run. Apply is restored once the window
            // is shut.
            this.windowState = WindowState.Cancel;
            this.preProcessingOptimizerVM.CloseWindow();
            this.windowState = WindowState.Apply;
            this.FindPathOptimizedLayers();
            InvokeActionCompletedEvent();
        }

        /// <summary>
        /// On dialog window cancel event, invalidate view and raise action complete event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCancel(object sender, EventArgs e)
        {
            this.windowState = WindowState.Cancel;
            this.preProcessingOptimizerVM.CloseWindow();
            this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
            this.actionCompleted?.Invoke(this, new ActionResultEventArgs(true));
        }

        /// <summary>
        /// Called when preprocessing window is closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Only the Apply state completes the action here. OnCancel and OnOkay set Cancel
            // before they close the window, so each close raises the completion event at most
            // once.
            if (this.windowState == WindowState.Apply)
            {
                this.windowState = WindowState.Cancel;
                this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
                this.actionCompleted?.Invoke(this, new ActionResultEventArgs(true));
            }
        }

        /// <summary>
        /// Copies the laser properties of the source shape to the shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="sourceShape">The source shape.</param>
        private static void CopyProperties(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                            Ixtador.Framework.Shapes.IxtadorShape sourceShape)
        {
            ScanMaster.Data.Laser.LaserProperties laserPropertyOfSourceShape = null;

            if (sourceShape.Extender != null)
            {
                if (sourceShape.Extender.IsPropertyRegistered(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName))
                { laserPropertyOfSourceShape = sourceShape.Extender.GetProperty<ScanMaster.Data.Laser.LaserProperties>(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName); }
            }

            foreach (var shape in shapes)
            {
                CopyProperties(shape, laserPropertyOfSourceShape);
            }
        }

        /// <summary>
        /// Copies the properties.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="laserPropertyOfSourceShape">The laser property of source shape.</param>
        private static void CopyProperties(Ixtador.Framework.Shapes.IxtadorShape shape, ScanMaster.Data.Laser.LaserProperties laserPropertyOfSourceShape)
        {
            // A source without laser properties leaves the target shapes untouched.
            if (laserPropertyOfSourceShape != null)
            {
                if (shape.Extender == null)
                {
                    shape.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
                }

                if (!(shape.Extender.IsPropertyRegistered(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName)))
                {
                    shape.Extender.RegisterProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, null);
                }

                // Each shape gets its own clone, so segments of one source do not share one
                // properties object.
                shape.Extender.SetProperty(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName, laserPropertyOfSourceShape.Clone());
            }
        }

        /// <summary>
        /// Applies the level index and the low speed setting to the shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="levelIndex">The level index.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        private static void ApplyLevelAndLowSpeedSettings(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                          int levelIndex,
                                                          float segmentationError)
        {
            foreach (var shape in shapes)
            {
                // The level is written only for elliptical arcs, lines and polylines. The low-speed
                // value below also covers splines.
                if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc
                    || shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line
                    || shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline)
                {
                    if (shape.Extender == null)
                    {
                        shape.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
                    }

                    if (!shape.Extender.IsPropertyRegistered("LevelIndexProperty"))
                    {
                        shape.Extender.RegisterProperty("LevelIndexProperty", levelIndex);
                    }

                    // Registering with a value only covers a missing property. SetProperty
                    // overwrites a value that is already there.
                    shape.Extender.SetProperty("LevelIndexProperty", levelIndex);
                }

                if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc
                    || shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Line
                    || shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Polyline || shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Spline)
                {
                    if (shape.Extender == null)
                    {
                        shape.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
                    }

                    if (!shape.Extender.IsPropertyRegistered(
                                            ScanMasterDesigner.Framework.LaserPropertyUtil.LowSpeedLevelPropertyName))
                    {
                        shape.Extender.RegisterProperty(ScanMasterDesigner.Framework.LaserPropertyUtil.LowSpeedLevelPropertyName, segmentationError);
                    }

                    shape.Extender.SetProperty(ScanMasterDesigner.Framework.LaserPropertyUtil.LowSpeedLevelPropertyName, segmentationError);
                }
            }
        }

        /// <summary>
        /// Applies the laser properties of the source shape, the level index and the low speed setting to the shapes.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="sourceShape">The source shape.</param>
        /// <param name="levelIndex">The level index.</param>
        /// <param name="segmentationError">The segmentation error.</param>
        private static void ApplyLaserPropertiesAndLevels(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                          Ixtador.Framework.Shapes.IxtadorShape sourceShape,
                                                          int levelIndex,
                                                          float segmentationError)
        {
            CopyProperties(shapes, sourceShape);
            ApplyLevelAndLowSpeedSettings(shapes, levelIndex, segmentationError);
        }

        /// <summary>
        /// Extracts the closed shapes of the layers.
        /// </summary>
        /// <param name="layers">The layers.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>The resultant layers.</returns>
        private IList<Ixtador.Framework.Shapes.IxtadorLayer> ExtractClosedShapes(
                                                                    IList<Ixtador.Framework.Shapes.IxtadorLayer> layers,
                                                                    float tolerance)
        {
            try
            {
                return Ixtador.Framework.Algorithm.ClosedShapeExtractor.ExtractClosedShapes(
                                                        layers,
                                                        tolerance);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Finds the maximum length among all the shape with respect to the sort direction.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns>The longest dimension shape length.</returns>
        private float FindShapeWithLongestDimension(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes,
                                                    Ixtador.Framework.Algorithms.SortDirection sortDirection)
        {
            var longestLength = 0.0f;
            // With no shapes the length stays 0 and the minimum is not applied.
            if (shapes.Count > 0)
            {
                Ixtador.Framework.Shapes.IxtadorRectangle boundary = new Ixtador.Framework.Shapes.IxtadorRectangle();
                var isSuccess = Ixtador.Framework.Util.ShapeUtil.Boundary(shapes, boundary);
                switch (sortDirection)
                {
                    case Ixtador.Framework.Algorithms.SortDirection.LeftToRight:
                    case Ixtador.Framework.Algorithms.SortDirection.RightToLeft:
                        longestLength = boundary.Width;
                        break;

                    case Ixtador.Framework.Algorithms.SortDirection.BottomToTop:
                    case Ixtador.Framework.Algorithms.SortDirection.TopToBottom:
                        longestLength = boundary.Height;
                        break;
                }

                // Lengths of 10 or less are raised to 10, so a small but non-empty set still gives
                // a usable tolerance.
                if (longestLength <= 10)
                {
                    longestLength = 10;
                }
            }

            return longestLength;
        }

        /// <summary>
        /// Adds the shape of shape list to activeEditor.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="isAddedAsNewImage">if set to <c>true</c> the layers are added as a new image.</param>
        private void AddLayerListToImage(IList<Ixtador.Framework.Shapes.IxtadorLayer> shapeList, bool isAddedAsNewImage)
        {
            ScanMaster.Data.Project.ScanProject scanProj;
            if (isAddedAsNewImage)
            {
                scanProj = this.scanProjectVM.ScanProject;

                var laserSettings = this.scanProjectVM.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(
                                                                 scanProj.ProjectSettings.LaserType);
                var scanImage =
                                new ScanMaster.Data.Image2D.ScanImage(scanProj.ProjectSettings);
                scanImage.LaserProperties = ScanMasterDesigner.Framework.LaserPropertyUtil.GetLaserProperties(
                                                 laserSettings,
                                                 this.actionReceiver.Document.Units);
                scanImage.DocumentName
                                = ScanMasterDesigner.Framework.UserTextInputValidator.GenerateUniqueVariableName(
                                                                        A.MJJ.DynamicUIData_General_DefaultImageNamePrefix,
                                                                        (i) => scanProj.ScanImageList.All(
                                                                                               x => i.IsEqual(x.DocumentName, true)
                                                                                                            == false));
                scanProj.ScanImageList.Add(scanImage);
                // The new image starts with no layers, so it holds only the optimized ones.
                scanImage.ShapeDocument.LayerList.Clear();
                var layerIndex = 1;
                foreach (var eachShape in shapeList)
                {
                    var prefixName = "Level";
                    // A single layer is named just Level. With several layers they are numbered
                    // Level_1, Level_2 and so on in sorted order.
                    if (shapeList.Count > 1)
                    {
                        prefixName += "_" + layerIndex++;
                    }

                    eachShape.LayerName = prefixName;
                    scanImage.ShapeDocument.LayerList.Add(eachShape);
                }

                // The last view model in the collection is taken as the editor for the image just
                // added.
                var scanImageVM = this.scanProjectVM.ProjectEditorVM.ScanImageVMCollection.LastOrDefault();
                this.scanProjectVM.ProjectEditorVM.ActiveEditor = scanImageVM;
                this.scanProjectVM.ProjectEditorVM.ProjectEditorDirty = true;
            }
            else
            {
                // An empty result adds nothing and issues no undo token.
                if (shapeList.Count > 0)
                {
                    // The token brackets AddNewShapes, so all added layers are undone as one step.
                    var actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId,
                                                                      A.MJJ.NickOptimizationAction_NickOptimization);
                    var pathOptimizedShapeDocument = new Ixtador.Framework.Shapes.ShapeDocument();
                    pathOptimizedShapeDocument.LayerList.Clear();
                    var count = 1;
                    foreach (var eachShape in shapeList)
                    {
                        var prefixName = "Level";
                        if (shapeList.Count > 1)
                        {
                            prefixName += "_" + count++;
                        }

                        // Names are made unique against the layers already in the drawing, so
                        // existing layers are never matched by name.
                        eachShape.LayerName = A.ShapeGeometryUtil.GetUniqueLayerName(prefixName,
                                                                                    this.actionReceiver.Document.LayerList);
                        pathOptimizedShapeDocument.LayerList.Add(eachShape);
                    }

                    this.actionReceiver.AddNewShapes(pathOptimizedShapeDocument);
                    this.actionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }
            }
        }

        #region IAction Implementation

        /// <summary>
        /// Occurs when the action has been completed.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // A lock-free add. Combine with the current list and swap it in only if no other
                // thread has changed the field meanwhile; otherwise retry with the newer list.
                EventHandler<ActionResultEventArgs> firstHandler = this.actionCompleted;

                EventHandler<ActionResultEventArgs> secondHandler;
                do
                {
                    secondHandler = firstHandler;
                    EventHandler<ActionResultEventArgs> value_event
                        = (EventHandler<ActionResultEventArgs>)System.Delegate.Combine(secondHandler, value);
                    firstHandler = System.Threading.Interlocked.CompareExchange(
                        ref this.actionCompleted, value_event, secondHandler);
                } while (!ReferenceEquals(firstHandler, secondHandler));
            }

            remove
            {
                // The same compare-and-swap retry as add, using Remove.
                EventHandler<ActionResultEventArgs> firstHandler = this.actionCompleted;

                EventHandler<ActionResultEventArgs> secondHandler;
                do
                {
                    secondHandler = firstHandler;
                    EventHandler<ActionResultEventArgs> value_event
                        = (EventHandler<ActionResultEventArgs>)System.Delegate.Remove(secondHandler, value);
                    firstHandler = System.Threading.Interlocked.CompareExchange(
                        ref this.actionCompleted, value_event, secondHandler);
                } while (!ReferenceEquals(firstHandler, secondHandler));
            }
        }

        /// <summary>
        /// Gets called on redraw.
        /// </summary>
        /// <param name="graphics">The graphics interface to draw on.</param>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Adds items to the context menu list, if it's supposed to appear.
        /// </summary>
        /// <param name="menus">List of ContextMenuStrips to which the action might append its own.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Initializes this action and passes it the IActionReceiver for interaction.
        /// </summary>
        /// <param name="actReceiver">The receiver to interact with the action.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                if (actReceiver == null)
                {
                    throw new System.ArgumentNullException(nameof(actReceiver));
                }

                this.actionReceiver = actReceiver;
                this.selectedShapes = this.actionReceiver.SelectedShapes;
                // With nothing selected, the action completes at once and no dialog is shown.
                if (this.selectedShapes.Count > 0)
                {
                    bool proceed = true;
                    List<Ixtador.Framework.Shapes.IxtadorLayer> lockedLayerList = new List<Ixtador.Framework.Shapes.IxtadorLayer>();
                    // If any selected shape sits on a locked layer, the user must confirm before
                    // going on. Cancel completes the action without optimizing.
                    if (this.AddLockedLayerOfShape(lockedLayerList))
                    {
                        var message = A.MJJ.PathOptimizationAction_ShapesInLockedLayers;
                        // Right-to-left cultures get RtlReading. All others use
                        // ServiceNotification.
                        var option = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ?
                                           System.Windows.Forms.MessageBoxOptions.RtlReading :
                                           System.Windows.Forms.MessageBoxOptions.ServiceNotification;
                        if (System.Windows.Forms.MessageBox.Show(message, Ixtador.Framework.ApplicationInformation.ApplicationName,
                                                                 System.Windows.Forms.MessageBoxButtons.OKCancel,
                                                                 System.Windows.Forms.MessageBoxIcon.Information,
                                                                 System.Windows.Forms.MessageBoxDefaultButton.Button1,
                                                                 option) != System.Windows.Forms.DialogResult.OK)
                        {
                            proceed = false;
                        }
                    }

                    if (proceed)
                    {
                        // Starts in Cancel, so closing the window before OK does not raise
                        // completion from OnWindowClosed.
                        this.windowState = WindowState.Cancel;

                        this.preProcessingOptimizerVM = new CadForms.NickOptimizerVM();
                        this.preProcessingOptimizerVM.PropertyChanged += this.OnOptimizerPropertyChanged;
                        preProcessingOptimizerVM.Terminated += this.OnCancel;
                        this.preProcessingOptimizerVM.ValueEntered += this.OnOkay;
                        this.preProcessingOptimizerVM.Closed += this.OnWindowClosed;
                        this.preProcessingOptimizerVM.Initialize(this.actionReceiver);
                        // Redraws before the dialog is shown, so the canvas is up to date behind
                        // it.
                        this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers, true);
                        this.preProcessingOptimizerVM.ShowWindow();
                    }
                    else
                    {
                        this.InvokeActionCompletedEvent();
                    }
                }
                else
                {
                    this.InvokeActionCompletedEvent();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// KeyDown event handler to determine key down detail.
        /// </summary>
        /// <param name="keyEventArgs">The detail of key pressed event.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                if (keyEventArgs is null)
                {
                    throw new System.ArgumentNullException(nameof(keyEventArgs));
                }

                if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    // The window is closed only in the Apply state. Cancel is set first, so the
                    // Closed handler does not raise completion a second time.
                    if (this.windowState == WindowState.Apply)
                    {
                        this.windowState = WindowState.Cancel;
                        this.preProcessingOptimizerVM.CloseWindow();
                    }

                    this.windowState = WindowState.Cancel;
                    keyEventArgs.Handled = true;

                    // Invalidates the region of the ViewPort where shapes are cleared, as well as
                    // where the currently drawn shape is removed.
                    this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
                    this.actionCompleted?.Invoke(this, new ActionResultEventArgs());
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// KeyUp event handler to determine key up detail.
        /// </summary>
        /// <param name="keyEventArgs">The detail of key up event.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// MouseDown event handler to determine mouse down detail.
        /// </summary>
        /// <param name="mouseEventArgs">The detail of mouse down event.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                // Marks every mouse press as handled so the canvas does not act on it while the
                // action runs.
                mouseEventArgs.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// MouseMove event handler to determine mouse move detail.
        /// </summary>
        /// <param name="mouseEventArgs">The detail of mouse move event.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// MouseUp event handler to determine mouse up detail.
        /// </summary>
        /// <param name="mouseEventArgs">The detail of mouse up event.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// MouseWheel event handler to determine mouse wheel detail.
        /// </summary>
        /// <param name="mouseEventArgs">The detail of mouse wheel event.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates this action.
        /// </summary>
        public void Terminate()
        {
            try
            {
                // Uses the same close-once order as KeyDown, and then always completes.
                if (this.windowState == WindowState.Apply)
                {
                    this.windowState = WindowState.Cancel;
                    this.preProcessingOptimizerVM.CloseWindow();
                }

                this.windowState = WindowState.Cancel;
                this.actionCompleted?.Invoke(this, new ActionResultEventArgs());
                this.actionReceiver.InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.ActionLayers);
            }
            catch
            {
                throw;
            }
        }

        #endregion IAction Implementation

        /// <summary>
        /// Enumeration to define the window state.
        /// </summary>
        private enum WindowState
        {
            Cancel = 0,
            Apply = 1
        }
    }
}
