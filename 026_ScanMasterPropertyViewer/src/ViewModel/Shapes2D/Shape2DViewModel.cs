using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// A shape as the 2D tree and the property pages show it: the shape, its display name, icon and
    /// kind, and its place in the tree.
    /// </summary>
    public abstract class Shape2DViewModel : PropertyStoreViewModelBase, IShapeNode
    {
        public abstract string ShapeTypeName { get; }

        public abstract Uri ImageUri { get; }

        internal abstract ShapeViewModelType ShapeVMType { get; }

        public IxtadorShape Shape
        {
            get { return GetFromStore(() => Shape); }
            set { SetToStore(() => Shape, value); }
        }

        public string ContainerName
        {
            get { return GetFromStore(() => ContainerName); }
            set { SetToStore(() => ContainerName, value); }
        }

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        public bool IsExpanded
        {
            get { return GetFromStore(() => IsExpanded); }
            set { SetToStore(() => IsExpanded, value); }
        }

        public IShapeNode Parent
        {
            get { return GetFromStore(() => Parent); }
            set { SetToStore(() => Parent, value); }
        }

        /// <summary>
        /// The shape this one is nested in (the original shape of a cutter-compensated or
        /// lead-in/lead-out shape); null for a shape of its own.
        /// </summary>
        public IxtadorShape ParentShape
        {
            get { return GetFromStore(() => ParentShape); }
            set { SetToStore(() => ParentShape, value); }
        }

        public Layer2DVM Layer2DVM
        {
            get { return GetFromStore(() => Layer2DVM); }
            set { SetToStore(() => Layer2DVM, value); }
        }

        public IShape2DPropertyPageService Shape2DPropertyPageService { get; set; }

        /// <summary>
        /// Set while the shape's change joins an undo step already open (a layer change), so no
        /// overall change is reported for it alone.
        /// </summary>
        public bool AddToExistingUndoRedoToken { get; set; }

        public bool IsHidden
        {
            get { return (Shape.ShapeFlag & IxtadorShapeFlags.Hidden) != 0; }
        }

        public bool IsMarkable
        {
            get { return (Shape.ShapeFlag & IxtadorShapeFlags.NotMarkable) == 0; }
        }

        /// <summary>
        /// Writes the shape's flags between the changing and changed notices, as Layer2DVM does
        /// for its layer.
        /// </summary>
        public void SetShapeFlag(IxtadorShapeFlags shapeFlag)
        {
            Shape2DPropertyPageService.OnEachShapePropertyChanging(Shape);
            Shape.ShapeFlag = shapeFlag;
            RaisePropertyChanged(() => IsHidden);
            RaisePropertyChanged(() => IsMarkable);
            Shape2DPropertyPageService.OnEachShapePropertyChanged(Shape);
            if (!AddToExistingUndoRedoToken)
            {
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            }
        }

        /// <summary>
        /// The view model for a shape by its kind; null for a kind the tree does not show.
        /// </summary>
        public static Shape2DViewModel Create(IxtadorShape shape, IShape2DPropertyPageService shape2DPropertyPageService)
        {
            Shape2DViewModel shapeVM = null;
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    shapeVM = new LineViewModel();
                    break;
                case IxtadorShapeType.EllipticalArc:
                    var arc = (IxtadorEllipticalArc)shape;
                    bool isFull = MathUtil.FloatEq(Math.Abs(arc.SweepAngle), (float)(2.0 * Math.PI), 1E-05f);
                    if (arc.RatioMinorMajor == 1.0f)
                        shapeVM = isFull ? (Shape2DViewModel)new CircleViewModel() : new ArcViewModel();
                    else
                        shapeVM = isFull ? (Shape2DViewModel)new EllipseViewModel() : new EllipticalArcViewModel();
                    break;
                case IxtadorShapeType.Polyline:
                    shapeVM = ((IxtadorPolyline)shape).Closed ? (Shape2DViewModel)new PolygonViewModel() : new PolyLineViewModel();
                    break;
                case IxtadorShapeType.BezierPath:
                    shapeVM = new BezierPathViewModel();
                    break;
                case IxtadorShapeType.Dot:
                    shapeVM = new DotViewModel();
                    break;
                case IxtadorShapeType.Delay:
                case IxtadorShapeType.WaitForIO:
                case IxtadorShapeType.WritePort:
                    shapeVM = new ScanCommandViewModel();
                    break;
                case IxtadorShapeType.Image:
                    shapeVM = new ImageViewModel();
                    break;
                case IxtadorShapeType.Group:
                    shapeVM = new GroupViewModel();
                    break;
                case IxtadorShapeType.Hatch:
                    shapeVM = new HatchViewModel();
                    break;
                case IxtadorShapeType.Barcode:
                    shapeVM = new DataMatrixViewModel();
                    break;
                case IxtadorShapeType.Text:
                    var textProperties = shape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    shapeVM = (textProperties != null && textProperties.IsDynamic) ? (Shape2DViewModel)new DynamicTextViewModel() : new TextVM();
                    break;
                case IxtadorShapeType.PathText:
                    shapeVM = new DynamicPathTextViewModel();
                    break;
                case IxtadorShapeType.Spiral:
                    shapeVM = new SpiralVM();
                    break;
                case IxtadorShapeType.PolarArray:
                    shapeVM = new PolarArrayViewModel();
                    break;
                case IxtadorShapeType.RectangularArray:
                    shapeVM = new RectangularArrayViewModel();
                    break;
                case DrillShape.DrillShapeType:
                    shapeVM = new DrillViewModel();
                    break;
                case CutterCompensatedShape.CutterCompensatedShapeType:
                    shapeVM = new CutterCompensationViewModel();
                    break;
                case LeadInLeadOutShape.LeadInLeadOutShapeType:
                    shapeVM = new LeadInLeadOutViewModel();
                    break;
            }
            if (shapeVM != null)
            {
                shapeVM.Shape = shape;
                shapeVM.Shape2DPropertyPageService = shape2DPropertyPageService;
            }
            return shapeVM;
        }
    }
}
