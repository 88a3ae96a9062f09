/*
 * Orders the shapes of a set of layers with PathOptimizer.FindClosestPath and returns them as one
 * layer, along with the layers holding the shapes the path helper set aside. The constructors fix
 * the start point, sort direction, tolerance and search mode. Execute splits the shapes with
 * PathOptimizerHelper.Execute and regroups the bypassed shapes by layer. It can move the start
 * point to the shapes' bounds before running the path search. SetInput stores the scan layers that
 * GetOutput later hands to OperationHelper.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework;
using Ixtador.Framework.Util;

namespace WelveVex.Extension.SMAPI.Operation {
    [SmapiCppIgnored]
    public class PathOptimizeOperation : BaseOperation, IOperation, IOperationInternal {

        #region Private Fields

        /// <summary>
        /// Held only for GetOutput; SetInput has to be called first, otherwise GetOutput passes
        /// null to OperationHelper.GetOutputList.
        /// </summary>
        IList<ScanLayer> inputScanLayerList;
        /// <summary>
        /// Replaced on every Execute call, so a second call on the same instance returns only its
        /// own output.
        /// </summary>
        IList<IxtadorLayer> outputIxtadorLayerList = new List<IxtadorLayer>();

        OperationCompleteEventHandler operationContext;
        SortDirection sortDirection;
        /// <summary>
        /// The point the path search starts from. Execute replaces it with a point computed from
        /// the shapes' bounds when changeReferenceStartPoint is set and bounds are found, and that
        /// new point stays for later calls.
        /// </summary>
        IxtadorPoint startLocationPoint;
        /// <summary>
        /// Stays zero after the parameterless and one-argument constructors, because only the
        /// four-argument constructors assign it.
        /// </summary>
        float tolerancePercentage;
        bool considerAffectedZone;

        bool explodeComplexShapes;
        /// <summary>
        /// Only the four-argument constructors set this, from DefaultValue. The shorter chains
        /// leave it false, so Execute keeps startLocationPoint as given.
        /// </summary>
        bool changeReferenceStartPoint;
        ReferencePositionStyle referencePositionStyle;

        SortDirectionType sortDirectionType;
        #endregion        


        #region Constructors
        /// <summary>
        /// Every constructor chain ends here. sortDirection and sortDirectionType keep their enum
        /// defaults, and the start point is a new IxtadorPoint.
        /// </summary>
        public PathOptimizeOperation() {
            this.explodeComplexShapes = false;
            this.changeReferenceStartPoint = false;
            this.considerAffectedZone = DefaultValue.PathOptimizeOperation_ConsiderAffectedZone;
            this.referencePositionStyle = DefaultValue.PathOptimizeOperation_ReferencePositionStyle;
            this.startLocationPoint = new IxtadorPoint();
        }

        public PathOptimizeOperation(bool explodeComplexShapes) : this() {
            this.explodeComplexShapes = explodeComplexShapes;
        }

        /// <summary>
        /// Chains to the four-argument Point3D constructor with the default tolerance and
        /// LeftToRight order.
        /// </summary>
        public PathOptimizeOperation(bool explodeComplexShapes, WelveVex.ScanDevice.Base.Point3D startLocation) :
            this(explodeComplexShapes,
                DefaultValue.PathOptimizeOperation_TolerancePercentage,
                SortDirectionType.LeftToRight,
                startLocation) {

            this.considerAffectedZone = DefaultValue.PathOptimizeOperation_ConsiderAffectedZone;
        }

        /// <summary>
        /// Chains to the four-argument ReferencePositionType constructor with the default tolerance
        /// and LeftToRight order.
        /// </summary>
        public PathOptimizeOperation(bool explodeComplexShapes, ReferencePositionType startLocationType) :
            this(explodeComplexShapes,
                DefaultValue.PathOptimizeOperation_TolerancePercentage,
                SortDirectionType.LeftToRight,
                startLocationType) {

            this.considerAffectedZone = DefaultValue.PathOptimizeOperation_ConsiderAffectedZone;
        }

        public PathOptimizeOperation(bool explodeComplexShapes, float tolerancePercentage, SortDirectionType sortDirectionType, WelveVex.ScanDevice.Base.Point3D startLocation)
            : this(explodeComplexShapes) {

            this.considerAffectedZone = DefaultValue.PathOptimizeOperation_ConsiderAffectedZone;

            this.tolerancePercentage = tolerancePercentage;
            this.changeReferenceStartPoint = DefaultValue.PathOptimizeOperation_ChangeReferenceStartPoint;

            // Only the coordinates are taken, written into the existing startLocationPoint, so the
            // caller's Point3D object is not kept.
            startLocationPoint.Set(startLocation.X, startLocation.Y, startLocation.Z);

            this.sortDirectionType = sortDirectionType;
            // Same mapping as GetSortDirection, except that a value no case matches leaves
            // sortDirection at its enum default rather than the DefaultValue fallback.
            switch (sortDirectionType) {
                case SortDirectionType.LeftToRight:
                    this.sortDirection = SortDirection.LeftToRight;
                    break;
                case SortDirectionType.BottomToTop:
                    this.sortDirection = SortDirection.BottomToTop;
                    break;
                case SortDirectionType.RightToLeft:
                    this.sortDirection = SortDirection.RightToLeft;
                    break;
                case SortDirectionType.TopToBottom:
                    this.sortDirection = SortDirection.TopToBottom;
                    break;
            }
        }

        /// <summary>
        /// Uses a new Point3D as the start location and then takes referencePositionStyle from the
        /// position type. That style only matters when changeReferenceStartPoint makes Execute
        /// compute the start point from the shapes' bounds.
        /// </summary>
        public PathOptimizeOperation(bool explodeComplexShapes, float tolerancePercentage, SortDirectionType sortDirectionType, ReferencePositionType startLocationType)
            : this(explodeComplexShapes, tolerancePercentage, sortDirectionType, new WelveVex.ScanDevice.Base.Point3D()) {

            this.tolerancePercentage = tolerancePercentage;
            this.changeReferenceStartPoint = DefaultValue.PathOptimizeOperation_ChangeReferenceStartPoint;

            this.referencePositionStyle = BoundaryHelper.GetReferenceStyle(startLocationType);
        }

        #endregion

        #region Properties

        public override OperationType OpeartionType {
            get {
                return DefaultValue.PathOptimizeOperation_OpeartionType;
            }
        }

        public bool ExplodeComplexShapes {
            get {
                return explodeComplexShapes;
            }
            set {
                explodeComplexShapes = value;
            }
        }

        /// <summary>
        /// Setting this also updates sortDirection, which Execute actually uses.
        /// </summary>
        public SortDirectionType SortDirectionType {
            get {
                return sortDirectionType;
            }
            set {
                sortDirectionType = value;
                sortDirection = GetSortDirection(value);
            }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler {
            set {
                operationContext = value;
            }
        }

        #endregion

        #region Operation Logic

        static float GetTolerancePercentage(IList<IxtadorShape> shapes, SortDirection sortDirection) {
            float tolerancePercentage = DefaultValue.PathOptimizePanelOperation_TolerancePercentage;
            if (shapes.Count > DefaultValue.PathOptimizePanelOperation_MaxPossible ) {
                IxtadorRectangle boundingRectangle = IxtadorRectangle.Empty;
                bool boundingRectangleAvailable = ShapeUtil.Boundary(shapes, boundingRectangle);

                switch (sortDirection) {
                    case SortDirection.LeftToRight:
                    case SortDirection.RightToLeft:
                        tolerancePercentage = boundingRectangle.Width;
                        break;
                    case SortDirection.BottomToTop:
                    case SortDirection.TopToBottom:
                        tolerancePercentage = boundingRectangle.Height;
                        break;
                }

                if (tolerancePercentage <= DefaultValue.PathOptimizePanelOperation_MinPossible) {
                    tolerancePercentage = DefaultValue.PathOptimizePanelOperation_TolerancePercentage;
                }
            }

            return tolerancePercentage;
        }

        /// <summary>
        /// Maps the public enum to the algorithm's enum case by case. A value that matches no case
        /// yields DefaultValue.PathOptimizePanelOperation_SortDirection.
        /// </summary>
        static SortDirection GetSortDirection(SortDirectionType sortDirectionType) {

            SortDirection sortDirection = DefaultValue.PathOptimizePanelOperation_SortDirection;
            switch (sortDirectionType) {
                case SortDirectionType.LeftToRight:
                    sortDirection = SortDirection.LeftToRight;
                    break;
                case SortDirectionType.BottomToTop:
                    sortDirection = SortDirection.BottomToTop;
                    break;
                case SortDirectionType.RightToLeft:
                    sortDirection = SortDirection.RightToLeft;
                    break;
                case SortDirectionType.TopToBottom:
                    sortDirection = SortDirection.TopToBottom;
                    break;
            }

            return sortDirection;
        }

        /// <summary>
        /// Takes the Shape from each detail in order, so the bounds computed in Execute cover
        /// exactly the shapes that go into the path search.
        /// </summary>
        static List<IxtadorShape> GetShapes(IList<PathOptimizerShapeDetail> pathOptimizerShapes) {

            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (PathOptimizerShapeDetail pathOptimizerShape in pathOptimizerShapes) {
                shapes.Add(pathOptimizerShape.Shape);
            }

            return shapes;
        }

        #endregion

        #region IOperation Members
        #region Output/Input Processing Members

        /// <summary>
        /// Passes this instance and the layers stored by SetInput to OperationHelper.GetOutputList.
        /// </summary>
        public IList<ScanLayer> GetOutput() {
            return OperationHelper.GetOutputList(this, inputScanLayerList);
        }

        public void SetInput(IList<ScanLayer> layerList) {
            inputScanLayerList = layerList;
        }

        #endregion

        #region IExecuteOperation Members

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> ixtadorLayerList) {

            this.InitializeAfterAddInFeatureMachine();
            outputIxtadorLayerList = new List<IxtadorLayer>();

            // Null input skips all work and returns the empty list.
            if (ixtadorLayerList != null) {

                Unit unit = default(Unit);

                List<PathOptimizerShapeDetail> pathOptimizerShapes = new List<PathOptimizerShapeDetail>();
                IList<IxtadorShape> bypassedShapes = new List<IxtadorShape>();

                // Both lists start empty and are read afterwards. pathOptimizerShapes feeds the
                // path search, and bypassedShapes is regrouped by layer below.
                PathOptimizerHelper.Execute(ixtadorLayerList, unit, this.explodeComplexShapes, DefaultValue.MinimumSegmentSize,
                        pathOptimizerShapes, bypassedShapes);

                // For each input layer this collects the bypassed shapes found in it, compared
                // with ==, in bypassedShapes order. The break adds each one at most once per
                // layer. Only layers with at least one such shape get an output layer, and these
                // come before the ordered layer.
                foreach (IxtadorLayer ixtadorLayer in ixtadorLayerList) {
                    IxtadorLayer bypassedLayer = new IxtadorLayer();
                    foreach (IxtadorShape bypassedShape in bypassedShapes) {
                        foreach (IxtadorShape shape in ixtadorLayer.Shapes) {
                            if (shape == bypassedShape) {
                                bypassedLayer.Shapes.Add(bypassedShape);
                                break;
                            }
                        }
                    }

                    if (bypassedLayer.Shapes.Count > 0) {
                        bypassedLayer.Copy(ixtadorLayer);
                        outputIxtadorLayerList.Add(bypassedLayer);
                    }
                }

                // Recomputes the start point from the bounds of the shapes entering the search. If
                // Boundary reports no bounds, the previous startLocationPoint is kept.
                if (this.changeReferenceStartPoint) {
                    IxtadorRectangle clippingRectangle = IxtadorRectangle.Empty;
                    List<IxtadorShape> shapes = GetShapes(pathOptimizerShapes);
                    IxtadorRectangle boundingRectangle = IxtadorRectangle.Empty;
                    if (ShapeUtil.Boundary(shapes, boundingRectangle)) {
                        startLocationPoint = ShapeUtil.CalculateStartLocation(boundingRectangle, this.tolerancePercentage, this.sortDirection, this.referencePositionStyle, clippingRectangle);
                    }
                }

                IList<PathOptimizerShapeDetail> optimizedlist = null;
                // Without the affected zone, only the start point guides FindClosestPath. With it,
                // tolerancePercentage and sortDirection are passed as well.
                if (this.considerAffectedZone == false) {
                    optimizedlist = PathOptimizer.FindClosestPath(pathOptimizerShapes, startLocationPoint);
                } else {

                    optimizedlist = PathOptimizer.FindClosestPath(pathOptimizerShapes, this.tolerancePercentage, this.sortDirection, startLocationPoint);
                }

                // All ordered shapes go into one layer named from the resources and added last, so
                // the output is the bypassed layers followed by this layer.
                IxtadorLayer workingLayer = new IxtadorLayer();
                workingLayer.LayerName = Properties.Resources.PATHOPTIMIZE_LAYERNAME;
                IList<IxtadorShape> shapeList = new List<IxtadorShape>();
                // Keeps the order in which FindClosestPath returned the details.
                for (int i = 0; i < optimizedlist.Count; i += 1) {
                    IxtadorShape shape = optimizedlist[i].Shape;
                    shapeList.Add(shape);
                }
                workingLayer.AddShapes(shapeList);

                outputIxtadorLayerList.Add(workingLayer);
            }

            return outputIxtadorLayerList;
        }


        #endregion
        #endregion
    }
}
