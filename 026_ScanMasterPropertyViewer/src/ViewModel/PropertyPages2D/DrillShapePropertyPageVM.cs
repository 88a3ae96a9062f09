using System;
using System.Collections.ObjectModel;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Property page of the selected drill shapes. Its drill patterns and pass recipes are edited
    /// through DrillInfoVM; the pattern and pass view models write to the shapes through the
    /// helpers here, which send the same change notices as the base page's setters.
    /// </summary>
    [DataTemplateView(typeof(DrillShapePropertyPage))]
    public class DrillShapePropertyPageVM : TwoDShapePropertyPageVM
    {
        public DrillShapePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeVMList, IShape2DPropertyPageService service)
            : base(shapeVMList, service)
        {
        }

        /// <summary>
        /// The laser settings the drill recipe dialogs start from.
        /// </summary>
        public LaserSettings LaserSettings
        {
            get { return Shape2DPropertyPageService.LaserPropertyEditingHelperService.LaserSettings; }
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
    }
}
