/*
 * Turns vector drawings into ordered laser-scan layers, either from a DXF file or from shapes
 * already in memory. Each public Prepare first checks the NickMarking license, then runs a chain
 * of OperationQueue passes, each queued, run with Execute and then read back with ExportShapes or
 * ExportLayers. The two ordering overloads accept input only when segmentation leaves nothing but
 * closed polylines, and they order whole layers by sorting one bounding-box polyline per layer.
 * The third overload adds short "nick" lines between nearby ends of open shapes before sorting.
 * The four tolerance and unit fields, set by the constructors and properties, feed every queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.Extension.SMAPI.License;

namespace WelveVex.Extension.SMAPI.NickMarking
{
    public partial class NickMarking
    {
        #region Private constant fields
        private const float DoubleEqualityTolerance = 1e-06f;
        /// <summary>
        /// Key under which each bounding-box polyline carries its LayerName index through the sort,
        /// so the sorted boxes can be mapped back to layers.
        /// </summary>
        private const string NickMarkingPropertyName = "nick";
        #endregion
        #region Fields
        /// <summary>
        /// The segmentation, joining and simplify tolerances below are passed to ExplodeShapes,
        /// JoinShapes and Simplify on every Prepare call; _unit is used only when reading DXF
        /// files.
        /// </summary>
        private float _maxSegmentationError;
        private float _joiningTolerance;
        private float _simplifyTolerance;
        private DistanceUnit _unit;
        #endregion
        #region Constructors

        /// <summary>
        /// Starts from the NickMarkingConstants defaults; the unit overload chains here before
        /// adjusting them.
        /// </summary>
        public NickMarking()
        {
            _maxSegmentationError = NickMarkingConstants.DefaultMaxSegmentError;
            _joiningTolerance = NickMarkingConstants.DefaultJoinTolerance;
            _simplifyTolerance = NickMarkingConstants.DefaultSimplifyTolerance;
            _unit = NickMarkingConstants.DefaultUnit;
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the divisions below act on the defaults.
        /// Only Metric rescales; any other unit keeps the defaults unchanged.
        /// </summary>
        public NickMarking(DistanceUnit unit)
            : this()
        {
            _unit = unit;
            if (unit == DistanceUnit.Metric)
            {
                // Each tolerance is divided by the same ratio, so they keep their proportions to
                // each other. Values assigned later through the properties are used as given and
                // are not rescaled.
                _maxSegmentationError /= NickMarkingConstants.MetricUnitConvertRatio;
                _joiningTolerance /= NickMarkingConstants.MetricUnitConvertRatio;
                _simplifyTolerance /= NickMarkingConstants.MetricUnitConvertRatio;
            }
        }
        #endregion
        #region Public properties

        [SmapiCppIncluded]
        public float MaxSegmentationError
        {
            get { return _maxSegmentationError; }
            set { _maxSegmentationError = value; }
        }

        [SmapiCppIncluded]
        public float JoiningTolerance
        {
            get { return _joiningTolerance; }
            set { _joiningTolerance = value; }
        }

        [SmapiCppIncluded]
        public float SimplifyTolerance
        {
            get { return _simplifyTolerance; }
            set { _simplifyTolerance = value; }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Throws NotSupportedException if the joined, segmented file holds anything but closed
        /// polylines. Shapes on the layer named nicksLayerName get copies of nickLaserParameters
        /// and all other layers get copies of cutLaserParameters. The layers come back in
        /// bounding-box order for the given direction.
        /// </summary>
        [SmapiCppIncluded]
        public IList<ScanLayer> Prepare(string fileName, string nicksLayerName, SortDirectionType direction,
            LaserParameters cutLaserParameters, LaserParameters nickLaserParameters)
        {
            // Throw exception if the license is invalid
            ThrowIfException();

            // Phase 1 is only a check: its joined shapes are examined and then thrown away.
            OperationQueue phase1 = new OperationQueue();
            phase1.ReadDxfFile(fileName, _unit);
            phase1.JoinShapes(_joiningTolerance);

            phase1.ExplodeShapes(WelveVex.Extension.SMAPI.Operation.ExplodeMode.Segment, _maxSegmentationError);
            phase1.Execute();
            IList<ScanShape> shapesList = phase1.ExportShapes();

            // The first open polyline or non-polyline ends the scan, so one bad shape is enough to
            // reject the whole file.
            bool nonClosedPolyFound = false;
            foreach (ScanShape shape in shapesList)
            {
                if (shape.ShapeType == ScanShapeType.Polyline)
                {
                    // The cast is safe because ShapeType was just checked to be Polyline.
                    if (!(shape as PolylineShape).IsClosed)
                    {
                        nonClosedPolyFound = true;
                        break;
                    }
                }
                else
                {
                    nonClosedPolyFound = true;
                    break;
                }
            }

            if (nonClosedPolyFound)
            {
                throw new NotSupportedException("The file contains unsupported shape type");
            }

            // Stays null unless enough bounding boxes come back from the sort, so callers can get
            // null rather than an empty list.
            IList<ScanLayer> layers = null;
            // Phase 2 reads the file again from scratch, without JoinShapes, and produces the
            // layers that are actually returned.
            OperationQueue phase2 = new OperationQueue();
            phase2.ReadDxfFile(fileName, _unit);
            phase2.ExplodeShapes(WelveVex.Extension.SMAPI.Operation.ExplodeMode.Segment, _maxSegmentationError);

            phase2.Simplify(_simplifyTolerance);
            phase2.Execute();
            IList<ScanLayer> originalLayers = phase2.ExportLayers();

            foreach (var layer in originalLayers)
            {
                // The nick layer is matched with a case-sensitive, exact string comparison.
                if (layer.LayerName == nicksLayerName)
                {
                    // A null parameter set leaves that group of shapes without new parameters
                    // rather than failing.
                    if (nickLaserParameters != null)
                    {
                        foreach (var shape in layer.ExportShapes())
                        {
                            // Each shape is given its own clone, so no two shapes share one
                            // LaserParameters instance.
                            shape.Retain(nickLaserParameters.Clone());
                        }
                    }
                }
                else
                {
                    if (cutLaserParameters != null)
                    {
                        foreach (var shape in layer.ExportShapes())
                        {
                            shape.Retain(cutLaserParameters.Clone());
                        }
                    }
                }
            }

            // Flips the shapes and orders the layers by name before indexing, so the index stored
            // in each box refers to this new order.
            OperationQueue phase4 = new OperationQueue();
            phase4.ImportLayers(originalLayers);
            phase4.FlipShapes();
            phase4.SortLayersByLayerName(NickMarkingConstants.SortLayerByLayerNameSortType);
            phase4.Execute();
            IList<ScanLayer> reorderedLayers = phase4.ExportLayers();

            var bboxShapes = new List<ScanShape>();
            int i = NickMarkingConstants.InitIndex;
            // Worked example: for three layers where only the middle one has a box, i still moves
            // past all three, so that box stores the middle layer's position and maps back to
            // reorderedLayers at that spot.
            foreach (ScanLayer layer in reorderedLayers)
            {
                // These defaults are overwritten by TryGetLayerBoundingBox through its out
                // parameters and are not read afterwards.
                float xMin = NickMarkingConstants.DefaultOuterMinX;
                float yMin = NickMarkingConstants.DefaultOuterMinY;
                float xMax = NickMarkingConstants.DefaultOuterMaxX;
                float yMax = NickMarkingConstants.DefaultOuterMaxY;
                // Layers without a bounding box get no box, but i still counts every layer, so the
                // stored indices match positions in reorderedLayers.
                if (layer.TryGetLayerBoundingBox(out xMin, out yMin, out xMax, out yMax))
                {
                    // Corners go counter-clockwise from (xMin, yMin) to (xMax, yMin), (xMax, yMax)
                    // and (xMin, yMax), and the polyline is closed, so each box is a single closed
                    // rectangle for the sort.
                    PolylineShape bbox = new PolylineShape();
                    bbox.Points.Add(new Point3D(xMin, yMin, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMax, yMin, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMax, yMax, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMin, yMax, NickMarkingConstants.DefaultXDimension));
                    bbox.IsClosed = true;
                    bbox.PropertyExtenders.Add(NickMarkingPropertyName, new LayerName(i));
                    bboxShapes.Add(bbox);
                }
                i += NickMarkingConstants.ShapeIndexIncrement;
            }

            OperationQueue phase5 = new OperationQueue();
            phase5.ImportShapes(bboxShapes);
            // Only the boxes are sorted, not the layer shapes, so each layer moves as a single
            // unit in the chosen direction.
            phase5.SortShapesAggressively(NickMarkingConstants.DefaultSortDistance, direction);
            phase5.Execute();
            IList<ScanShape> sortedBoundingBoxes = phase5.ExportShapes();

            if (sortedBoundingBoxes.Count > NickMarkingConstants.MinimumValidNumOfShapesToSort)
            {
                layers = new List<ScanLayer>();
                foreach (ScanShape shape in sortedBoundingBoxes)
                {
                    // The as-cast and null check skip any sorted shape that lacks a LayerName
                    // under this key. Layers that had no bounding box never appear in the result.
                    LayerName ext = shape.PropertyExtenders[NickMarkingPropertyName] as LayerName;
                    if (ext != null)
                    {
                        int originalLayerIndex = ext.Index;
                        layers.Add(reorderedLayers[originalLayerIndex]);
                    }
                }
            }

            return layers;
        }

        /// <summary>
        /// Works like the file overload, but takes shapes instead of a DXF file and assigns no
        /// laser parameters. It raises the same NotSupportedException with the same message when a
        /// shape is not a closed polyline.
        /// </summary>
        [SmapiCppIncluded]
        public IList<ScanLayer> Prepare(IList<ScanShape> shapeList, SortDirectionType direction)
        {
            // Throw exception if the license is invalid
            ThrowIfException();

            OperationQueue phase1 = new OperationQueue();
            phase1.ImportShapes(shapeList);
            phase1.JoinShapes(_joiningTolerance);

            phase1.ExplodeShapes(WelveVex.Extension.SMAPI.Operation.ExplodeMode.Segment, _maxSegmentationError);
            phase1.Execute();
            IList<ScanShape> shapesList = phase1.ExportShapes();

            bool nonClosedPolyFound = false;
            foreach (ScanShape shape in shapesList)
            {
                if (shape.ShapeType == ScanShapeType.Polyline)
                {
                    if (!(shape as PolylineShape).IsClosed)
                    {
                        nonClosedPolyFound = true;
                        break;
                    }
                }
                else
                {
                    nonClosedPolyFound = true;
                    break;
                }
            }

            if (nonClosedPolyFound)
            {
                throw new NotSupportedException("The file contains unsupported shape type");
            }

            IList<ScanLayer> layers = null;
            OperationQueue phase2 = new OperationQueue();
            // The same shapeList is imported again, without JoinShapes; phase 1 served only to
            // validate it.
            phase2.ImportShapes(shapeList);
            phase2.ExplodeShapes(WelveVex.Extension.SMAPI.Operation.ExplodeMode.Segment, _maxSegmentationError);

            phase2.Simplify(_simplifyTolerance);
            phase2.Execute();
            IList<ScanLayer> originalLayers = phase2.ExportLayers();

            OperationQueue phase4 = new OperationQueue();
            phase4.ImportLayers(originalLayers);
            phase4.FlipShapes();
            phase4.SortLayersByLayerName(NickMarkingConstants.SortLayerByLayerNameSortType);
            phase4.Execute();
            IList<ScanLayer> reorderedLayers = phase4.ExportLayers();

            var bboxShapes = new List<ScanShape>();
            int i = NickMarkingConstants.InitIndex;
            foreach (ScanLayer layer in reorderedLayers)
            {
                float xMin = NickMarkingConstants.DefaultOuterMinX;
                float yMin = NickMarkingConstants.DefaultOuterMinY;
                float xMax = NickMarkingConstants.DefaultOuterMaxX;
                float yMax = NickMarkingConstants.DefaultOuterMaxY;
                // As in the file overload, i counts every layer, so the stored indices match
                // positions in reorderedLayers.
                if (layer.TryGetLayerBoundingBox(out xMin, out yMin, out xMax, out yMax))
                {
                    PolylineShape bbox = new PolylineShape();
                    bbox.Points.Add(new Point3D(xMin, yMin, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMax, yMin, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMax, yMax, NickMarkingConstants.DefaultXDimension));
                    bbox.Points.Add(new Point3D(xMin, yMax, NickMarkingConstants.DefaultXDimension));
                    bbox.IsClosed = true;
                    bbox.PropertyExtenders.Add(NickMarkingPropertyName, new LayerName(i));
                    bboxShapes.Add(bbox);
                }
                i += NickMarkingConstants.ShapeIndexIncrement;
            }

            OperationQueue phase5 = new OperationQueue();
            phase5.ImportShapes(bboxShapes);
            phase5.SortShapesAggressively(NickMarkingConstants.DefaultSortDistance, direction);
            phase5.Execute();
            IList<ScanShape> sortedBoundingBoxes = phase5.ExportShapes();

            // As in the file overload, the result stays null unless the sorted box count exceeds
            // MinimumValidNumOfShapesToSort.
            if (sortedBoundingBoxes.Count > NickMarkingConstants.MinimumValidNumOfShapesToSort)
            {
                layers = new List<ScanLayer>();
                foreach (ScanShape shape in sortedBoundingBoxes)
                {
                    LayerName ext = shape.PropertyExtenders[NickMarkingPropertyName] as LayerName;
                    if (ext != null)
                    {
                        int originalLayerIndex = ext.Index;
                        layers.Add(reorderedLayers[originalLayerIndex]);
                    }
                }
            }

            return layers;
        }

        /// <summary>
        /// Walks the flattened shapes in layer order and inserts nick LineShapes carrying
        /// nickLaserParameters wherever two open-shape ends lie closer than nickSpaceThreshold. It
        /// then hands the longer list to SortLayers.
        /// </summary>
        [SmapiCppIncluded]
        public IList<ScanLayer> Prepare(IList<ScanShape> shapeList, SortDirectionType direction, float nickSpaceThreshold, LaserParameters nickLaserParameters)
        {
            // Throw exception if the license is invalid
            ThrowIfException();

            // Distances below are compared squared, which avoids square roots. Worked example: a
            // threshold of 6 gives 36, and ends at (0,0) and (3,4) are 25 apart squared, so they
            // get a nick.
            float nickSpaceThreshold2 = nickSpaceThreshold * nickSpaceThreshold;
            ReferencePositionType pos = ReferencePositionType.Left;
            // The reference side follows the sort direction; any direction other than the three
            // listed keeps Left.
            switch (direction)
            {
                case SortDirectionType.TopToBottom:
                    pos = ReferencePositionType.Top;
                    break;
                case SortDirectionType.BottomToTop:
                    pos = ReferencePositionType.Bottom;
                    break;
                case SortDirectionType.LeftToRight:
                    pos = ReferencePositionType.Left;
                    break;
                default:
                    break;
            }

            OperationQueue op1 = new OperationQueue();
            op1.ImportShapes(shapeList);
            op1.JoinShapes(_joiningTolerance);

            op1.ExplodeShapes(WelveVex.Extension.SMAPI.Operation.ExplodeMode.Segment, _maxSegmentationError);
            // Sets sub-curve direction from the reference side before the walk, so the start and
            // end points read below follow that orientation.
            op1.DefineSubCurveDirection(false, pos);
            op1.Execute();
            IList<ScanLayer> layers = op1.ExportLayers();

            // All layers are merged into one list, so the walk can link ends of shapes that came
            // from different layers.
            var shapesList = new List<ScanShape>();
            foreach (var layer in layers)
            {
                shapesList.AddRange(layer.ExportShapes());
            }

            int i = NickMarkingConstants.InitIndex;
            while (i < shapesList.Count)
            {
                // lastPt is the end of the chain so far and preLastPt is where the chain started.
                // Both stay null when the current shape is a closed polyline, which skips the nick
                // search for that shape.
                Point3D lastPt = null;
                Point3D preLastPt = null;

                var prevShape = shapesList[i];

                if (IsClosedPolyline(prevShape) == false)
                {
                    lastPt = new Point3D();
                    // Only these two Point3D objects exist per chain; the helpers overwrite them
                    // in place as the walk moves on.
                    GetEndPoint(prevShape, lastPt);

                    preLastPt = new Point3D();
                    GetStartPoint(prevShape, preLastPt);
                }

                if (lastPt != null)
                {
                    i += NickMarkingConstants.MinimumAllowedShapeForFind;

                    while (i < shapesList.Count)
                    {
                        var shape = shapesList[i];
                        if (IsClosedPolyline(shape) == false)
                        {
                            var curPt = new Point3D();
                            GetStartPoint(shape, curPt);

                            var dist = (lastPt.X - curPt.X) * (lastPt.X - curPt.X) + (lastPt.Y - curPt.Y) * (lastPt.Y - curPt.Y);
                            // The lower bound skips ends that already coincide within
                            // DoubleEqualityDistanceTolerance, so no zero-length nick is made.
                            // nickLaserParameters is cloned with no null check, so it must be
                            // non-null whenever a nick is inserted.
                            if (dist < nickSpaceThreshold2 && dist > NickMarkingConstants.DoubleEqualityDistanceTolerance)
                            {
                                LineShape line = new LineShape();
                                // The line's points get values copied from lastPt and curPt rather
                                // than holding them, since lastPt is overwritten by the next
                                // GetEndPoint.
                                line.P1.CopyFrom(lastPt);
                                line.P2.CopyFrom(curPt);
                                line.Retain(nickLaserParameters.Clone());
                                // Inserting at i puts the nick ahead of the current shape.
                                // Advancing i by ShapeIndexIncrement makes up for the line just
                                // inserted.
                                shapesList.Insert(i, line);
                                i += NickMarkingConstants.ShapeIndexIncrement;
                            }
                            else
                            {
                                // When the next shape is too far away, the chain is checked
                                // against its own start instead, which can close it with a nick
                                // back to preLastPt.
                                dist = (lastPt.X - preLastPt.X) * (lastPt.X - preLastPt.X) + (lastPt.Y - preLastPt.Y) * (lastPt.Y - preLastPt.Y);
                                if (dist < nickSpaceThreshold2 && dist > NickMarkingConstants.DoubleEqualityDistanceTolerance)
                                {
                                    LineShape line = new LineShape();
                                    line.P1.CopyFrom(lastPt);
                                    line.P2.CopyFrom(preLastPt);
                                    line.Retain(nickLaserParameters.Clone());
                                    shapesList.Insert(i, line);
                                    i += NickMarkingConstants.ShapeIndexIncrement;
                                    // After closing a chain this way, the current shape becomes
                                    // the start of a new chain.
                                    GetStartPoint(shape, preLastPt);
                                }
                            }

                            // Whether or not a nick was added, the current shape's end becomes the
                            // end to match against the next shape.
                            GetEndPoint(shape, lastPt);
                        }
                        else
                        {
                            // A closed polyline ends the chain; clearing lastPt stops the closing
                            // check after the loop for this chain.
                            lastPt = null;

                            break;
                        }
                        i += NickMarkingConstants.ShapeIndexIncrement;
                    }

                    // Reached only when the inner loop ran to the end of the list, so the last
                    // open chain may still be closed back to its start.
                    if (lastPt != null)
                    {
                        var dist = (lastPt.X - preLastPt.X) * (lastPt.X - preLastPt.X) + (lastPt.Y - preLastPt.Y) * (lastPt.Y - preLastPt.Y);
                        if (dist < nickSpaceThreshold2 && dist > NickMarkingConstants.DoubleEqualityDistanceTolerance)
                        {
                            LineShape line = new LineShape();
                            line.P1.CopyFrom(lastPt);
                            line.P2.CopyFrom(preLastPt);
                            line.Retain(nickLaserParameters.Clone());
                            shapesList.Insert(i, line);
                            i += NickMarkingConstants.ShapeIndexIncrement;
                        }
                    }
                }
                // Moves the outer index past the shape that ended or started the chain. On the
                // next pass a new chain can begin there.
                i += NickMarkingConstants.ShapeIncrement;
            }

            IList<ScanLayer> res = null;
            try
            {
                // An ArgumentException from SortLayers is turned into a NotSupportedException with
                // the nested-shape message. Any other exception passes through unchanged.
                res = SortLayers(shapesList, direction);
            }
            catch (System.ArgumentException)
            {
                throw new NotSupportedException("Could not sort shapes because of nested shape");
            }

            return res;
        }
        #endregion

        #region Private method

        /// <summary>
        /// True only for a Polyline whose IsClosed is set; lines and every other shape type count
        /// as open.
        /// </summary>
        private bool IsClosedPolyline(ScanShape shape)
        {
            bool res = false; ;
            if (shape.ShapeType == ScanShapeType.Polyline)
            {
                if ((shape as PolylineShape).IsClosed)
                {
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// A line yields P1 and a polyline its first point. Any other shape type leaves point
        /// unchanged, so a fresh Point3D keeps its initial value.
        /// </summary>
        private void GetStartPoint(ScanShape shape, Point3D point)
        {
            if (shape.ShapeType == ScanShapeType.Line)
            {
                point.CopyFrom((shape as LineShape).P1);
            }
            else if (shape.ShapeType == ScanShapeType.Polyline)
            {
                PolylineShape pl = shape as PolylineShape;
                point.CopyFrom(pl.Points[0]);
            }
        }

        /// <summary>
        /// For a line this copies P2, the end point of the line.
        /// </summary>
        private void GetEndPoint(ScanShape shape, Point3D point)
        {
            // A polyline yields its last point; any other type than line or polyline leaves point
            // unchanged.
            if (shape.ShapeType == ScanShapeType.Line)
            {
                point.CopyFrom((shape as LineShape).P2);
            }
            else if (shape.ShapeType == ScanShapeType.Polyline)
            {
                PolylineShape pl = shape as PolylineShape;
                point.CopyFrom(pl.Points[pl.Points.Count - 1]);
            }
        }

        /// <summary>
        /// Every public Prepare calls this first, so nothing is read or processed without the
        /// NickMarking feature. Callers see license problems only as InvalidOperationException.
        /// </summary>
        private void ThrowIfException()
        {
            LicenseFeature feature = LicenseFeature.NickMarking;
            try
            {
                if (!LicenseValidator.IsFeatureLicensed(feature))
                {
                    // This InvalidOperationException is not caught by the catch below, because
                    // that catch handles only LicenseException.
                    throw new InvalidOperationException(LicenseValidator.GetInvalidLicenseMessage());
                }
            }
            catch (LicenseException e)
            {
                // Wraps a LicenseException from the validator, keeping its message, so it matches
                // the unlicensed case.
                throw new InvalidOperationException(e.Message);
            }
        }
        #endregion
    }
}
