/*
 * Drill shape view model: it overrides only the display name, the DrillShape.png icon path and the
 * DrillShape tag of Shape2DViewModel.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class DrillViewModel : Shape2DViewModel
    {
        public DrillViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // The resource key and the enum member both carry the Shape suffix, as the image
                // file name does.
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_DrillShape;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/DrillShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.DrillShape;
            }
        }
    }
}
