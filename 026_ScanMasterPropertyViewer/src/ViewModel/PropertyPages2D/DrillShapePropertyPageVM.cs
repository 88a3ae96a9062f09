using System;
using System.Collections.ObjectModel;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Property page of the selected drill shapes. Its drill patterns and pass recipes are edited
    /// through DrillInfoVM; the pattern and pass view models write to the shapes through the
    /// helpers here, which send the same change notices as the base page's setters.
    /// </summary>
    [DataTemplateView(typeof(DrillShapePropertyPage))]
    public class DrillShapePropertyPageVM : TwoDShapePropertyPageVM, ILaserPropertyViewService
    {
        public DrillShapePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeVMList, IShape2DPropertyPageService service)
            : base(shapeVMList, service)
        {
        }

        private DrillInfoPageVM drillInfoVM;

        /// <summary>
        /// The drill patterns and pass recipes of the selected shapes, made and loaded (with the
        /// stored recipe names) when first shown.
        /// </summary>
        public DrillInfoPageVM DrillInfoVM
        {
            get
            {
                if (drillInfoVM == null)
                {
                    drillInfoVM = new DrillInfoPageVM(this);
                    drillInfoVM.LoadDrillInfoVM();
                }
                return drillInfoVM;
            }
        }

        /// <summary>
        /// The laser settings the drill recipe dialogs start from.
        /// </summary>
        public LaserSettings LaserSettings
        {
            get { return Shape2DPropertyPageService.LaserPropertyEditingHelperService.LaserSettings; }
        }

        /// <summary>
        /// The pattern shared by every selected shape, or null when they differ or none is
        /// selected.
        /// </summary>
        public DrillPatternVM GetDrillPatternValue(Func<IxtadorShape, DrillPatternVM> getDrillPattern)
        {
            if (ShapeList.Count == 0)
                return null;
            var value = getDrillPattern(ShapeList[0].Shape);
            foreach (var shapeVM in ShapeList)
            {
                if (!ReferenceEquals(value, getDrillPattern(shapeVM.Shape)))
                    return null;
            }
            return value;
        }

        /// <summary>
        /// A null pattern changes nothing and gives false.
        /// </summary>
        public bool SetDrillPatternValue(Action<IxtadorShape, DrillPatternVM> setDrillPattern, DrillPatternVM value)
        {
            if (value == null)
                return false;
            return ApplyOnEachShape(shape => setDrillPattern(shape, value));
        }

        /// <summary>
        /// Runs the action on each selected shape between its changing and changed notices, then
        /// reports the change of the whole selection and redraws the canvas.
        /// </summary>
        public bool ApplyOnEachShape(Action<IxtadorShape> action)
        {
            foreach (var shapeVM in ShapeList)
            {
                var changedShape = shapeVM.ParentShape ?? shapeVM.Shape;
                Shape2DPropertyPageService.OnEachShapePropertyChanging(changedShape);
                action(shapeVM.Shape);
                Shape2DPropertyPageService.OnEachShapePropertyChanged(changedShape);
            }
            if (ShapeList.Count > 0)
                Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
            return true;
        }

        #region ILaserPropertyViewService (the pass and pattern laser property pages' owner)

        public Unit Units
        {
            get { return Shape2DPropertyPageService.CanvasDocumentUnit; }
        }

        public bool ShowModulationAsFrequency
        {
            get { return Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.ShowModulationAsFrequency; }
        }

        public bool ShowRepeatCount
        {
            get { return false; }
        }

        /// <summary>
        /// The marking field's width in the document's units, as the material library save dialog
        /// works it out from the project's X factor.
        /// </summary>
        public float MarkingFieldBaseWidth
        {
            get
            {
                float markingFieldWidthInMM = 100.17f / Shape2DPropertyPageService.LaserPropertyEditingHelperService.ScanProject.ProjectSettings.XFactor;
                return Unit.ConvertToUnits(Unit.Millimeters, Units, markingFieldWidthInMM);
            }
        }

        public bool IsEditingAllowed
        {
            get { return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty); }
        }

        /// <summary>
        /// A pass's laser properties belong to the selected shapes: they are told before and after.
        /// </summary>
        public void OnLaserPropertyValueChanging()
        {
            foreach (var shapeVM in ShapeList)
                Shape2DPropertyPageService.OnEachShapePropertyChanging(shapeVM.ParentShape ?? shapeVM.Shape);
        }

        public void OnLaserPropertyValueChanged()
        {
            foreach (var shapeVM in ShapeList)
                Shape2DPropertyPageService.OnEachShapePropertyChanged(shapeVM.ParentShape ?? shapeVM.Shape);
            Shape2DPropertyPageService.OnAllShapePropertyChanged();
            Shape2DPropertyPageService.UpdateCanvas();
        }

        #endregion
    }
}
