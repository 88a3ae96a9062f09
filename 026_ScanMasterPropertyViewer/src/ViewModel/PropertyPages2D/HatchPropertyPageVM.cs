/*
 * View model for the hatch property page, tied to the HatchPropertyPage view by its attribute.
 * Getters read a value across the selected shapes through the base class's Get*PropertyValue
 * helpers. Setters apply a delegate to each shape through the Set*PropertyValue helpers, and only
 * when that reports a change do they record the value with SetToStore and raise notifications. The
 * pattern list, active pattern and rectangle boundary are filled only when exactly one shape is
 * selected. The range properties derive their limits from the page service's canvas limit,
 * document unit, device scale factor and project settings, and this page is handed to the pattern
 * view models as their helper.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    [DataTemplateView(typeof(HatchPropertyPage))]
    internal class HatchPropertyPageVM : TwoDShapePropertyPageVM, IHatchPatternHelper
    {
        /// <summary>
        /// Created in the constructor; the setter replaces the container without raising a change
        /// notification.
        /// </summary>
        public Ixtador.Forms.Wpf.Controls.ErrorContainer ErrorContainer
        {
            get
            {
                return errorContainer;
            }
            set
            {
                errorContainer = value;
            }
        }

        public HatchPropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService shape2DPropertyPageService)
            : base(shapeList, shape2DPropertyPageService)
        {
            ErrorContainer = new Ixtador.Forms.Wpf.Controls.ErrorContainer();
            // Created before the single-selection check, so HatchPatterns is never null and simply
            // stays empty when several shapes are selected.
            hatchPatterns = new ObservableCollection<HatchPatternVM>();
            if (ShapeList.Count == 1)
            {
                // This assumes the single selected shape is a IxtadorHatch. Any other shape yields
                // null here and fails on the next line.
                Ixtador.Framework.Shapes.IxtadorHatch hatch = ShapeList[0].Shape as Ixtador.Framework.Shapes.IxtadorHatch;
                IList<Ixtador.Framework.Shapes.IxtadorShape> boundaryShapeList = hatch.BoundaryShapeList;
                // The boundary counts as a rectangle only when there is exactly one boundary shape
                // and its manipulator is a rectangle's. Only then is RectangleHatchPatternBoundaryShape
                // set.
                isHatchBoundaryRectangle = boundaryShapeList.Count == 1 && boundaryShapeList[0].Manipulator.ManipulatorType == Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.Rectangle;
                if (isHatchBoundaryRectangle)
                {
                    // The cast uses 'as', so a rectangle-manipulated boundary that is not an
                    // IxtadorPolyline leaves the field null.
                    rectangleHatchPatternBoundaryShape = (boundaryShapeList[0] as Ixtador.Framework.Shapes.IxtadorPolyline);
                }
                // This page is passed in as the helper, together with the collection to be
                // populated from the hatch's pattern list.
                HatchPatternVM.UpdatePatternList(hatch.PatternList, false, hatch, this, Shape2DPropertyPageService, hatchPatterns);
                // FirstOrDefault leaves the active pattern null when the hatch has no patterns.
                ActiveHatchPatternVM = hatchPatterns.FirstOrDefault<HatchPatternVM>();
            }
        }

        public float? ZOffset
        {
            get
            {
                return GetFloatPropertyValue((Ixtador.Framework.Shapes.IxtadorShape shape) => shape.Extender.GetProperty<float>(TwoDShapePropertyPageVM.ElevationName));
            }
            set
            {
                // A null value, such as an empty field in the UI, is ignored and the shapes are
                // left untouched.
                if (value != null)
                {
                    // A value that fails location validation is dropped silently, and nothing is
                    // stored or raised.
                    if (ValidateLocationProperty(value.Value))
                    {
                        bool changed = SetFloatPropertyValue(delegate(Ixtador.Framework.Shapes.IxtadorShape shape, float val)
                        {
                            Ixtador.Framework.Shapes.IxtadorHatch ixtadorHatch = shape as Ixtador.Framework.Shapes.IxtadorHatch;
                            ixtadorHatch.Extender.SetProperty(TwoDShapePropertyPageVM.ElevationName, val);
                            // Marks the hatch's loaded data as stale once the elevation is written
                            // to its extender.
                            ixtadorHatch.InvalidateLoadedData();
                        }, value.Value);
                        if (changed)
                        {
                            // Stores the value only when at least one shape reported a change.
                            base.SetToStore(() => ZOffset, value);
                        }
                    }
                }
            }
        }

        public bool? Associative
        {
            get
            {
                return GetBoolPropertyValue((Ixtador.Framework.Shapes.IxtadorShape shape) => (shape as Ixtador.Framework.Shapes.IxtadorHatch).Associativity);
            }
            set
            {
                if (SetBoolPropertyValue(delegate(Ixtador.Framework.Shapes.IxtadorShape shape, bool val)
                {
                    // With true the delegate does nothing, so this path can remove associativity
                    // but cannot restore it.
                    if (!val)
                    {
                        (shape as Ixtador.Framework.Shapes.IxtadorHatch).Associativity = val;
                        Ixtador.Framework.Shapes.IxtadorHatch ixtadorHatch = shape as Ixtador.Framework.Shapes.IxtadorHatch;
                        IEnumerable<Ixtador.Framework.Shapes.IxtadorShape> enumerable = ixtadorHatch.BoundaryShapeList;
                        ixtadorHatch.ClearBoundaryShapes();
                        // The boundary shapes are replaced by the clones returned by
                        // ShapeUtil.CreateDeepClone, so the hatch stops using the shape objects it
                        // was associated with.
                        ixtadorHatch.AddBoundaryShapes(ShapeUtil.CreateDeepClone(enumerable));
                        ixtadorHatch.InvalidateLoadedData();
                    }
                }, value))
                {
                    base.SetToStore(() => Associative, value);
                    base.RaisePropertyChanged(() => Associative);
                    // CanSetAssociative is derived from Associative, so it must be re-raised
                    // whenever Associative changes.
                    base.RaisePropertyChanged(() => CanSetAssociative);
                    UpdateReferencePositionUI();
                }
            }
        }

        public bool CanSetAssociative
        {
            get
            {
                // Three gates apply in order: the feature must be allowed, Associative must not
                // already be false, and the shapes must not be locked. For example, an allowed
                // user with Associative null and unlocked shapes gets true, while Associative
                // false always gives false.
                if (ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.DesignCanvasRule.ModifyProperties.HandleAssociasion))
                {
                    bool? associative = Associative;
                    if (associative == false)
                    {
                        return false;
                    }
                    return !IsLockedShapes;
                }
                return false;
            }
        }

        public ObservableCollection<HatchPatternVM> HatchPatterns
        {
            get
            {
                return hatchPatterns;
            }
        }

        public float HatchPatternLocationMinimumValue
        {
            get
            {
                // The location range is symmetric about zero: a canvas limit L gives the range -L
                // to L.
                return -Shape2DPropertyPageService.CanvasMaximumLimit;
            }
        }

        public float HatchPatternLocationMaximumValue
        {
            get
            {
                return Shape2DPropertyPageService.CanvasMaximumLimit;
            }
        }

        public float HatchPatternLineGapMinimumValue
        {
            get
            {
                return BarcodePropertyUtil.GetMinimumLineGapValue(Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.DeviceScaleFactor);
            }
        }

        public float HatchPatternLineGapMaximumValue
        {
            get
            {
                return BarcodePropertyUtil.GetMaximumLineGapValue(Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.DeviceScaleFactor);
            }
        }

        public float HatchPatternBeamOverlapPercentageMinimumValue
        {
            get
            {
                // The smallest overlap percentage is computed from the beam width at the largest
                // allowed line gap.
                return HatchSupportiveFunctions.GetPercentageGap(BeamWidth, HatchPatternLineGapMaximumValue);
            }
        }

        public float BeamWidth
        {
            get
            {
                // Converts the laser beam width from the project's default unit into the canvas
                // document unit, so it is in the same unit as the line gap limits.
                return Unit.ConvertToUnits(Shape2DPropertyPageService.ScanProject.ProjectSettings.DefaultUnit, Shape2DPropertyPageService.CanvasDocumentUnit, Shape2DPropertyPageService.ScanProject.ProjectSettings.LaserBeamWidth);
            }
        }

        public HatchPatternVM ActiveHatchPatternVM
        {
            get
            {
                return base.GetFromStore(() => ActiveHatchPatternVM);
            }
            set
            {
                bool flag = base.SetToStore(() => ActiveHatchPatternVM, value);
                // The notification is raised on every set, even when the stored value did not
                // change.
                base.RaisePropertyChanged(() => ActiveHatchPatternVM);
            }
        }

        public bool IsHatchPatternPropertyEditable
        {
            get
            {
                // Mirrors the base page's IsPropertyEditable.
                return IsPropertyEditable;
            }
        }

        public Ixtador.Framework.Shapes.IxtadorPolyline RectangleHatchPatternBoundaryShape
        {
            get
            {
                // Null unless exactly one shape was selected and its single boundary is a
                // rectangle polyline.
                return rectangleHatchPatternBoundaryShape;
            }
        }

        /// <summary>
        /// Empty override, so a change of reference position triggers no update on this page.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
        }

        /// <summary>
        /// Set only in the constructor and false when several shapes are selected.
        /// </summary>
        private bool isHatchBoundaryRectangle;

        private ObservableCollection<HatchPatternVM> hatchPatterns;

        private Ixtador.Framework.Shapes.IxtadorPolyline rectangleHatchPatternBoundaryShape;

        private Ixtador.Forms.Wpf.Controls.ErrorContainer errorContainer;
    }
}
