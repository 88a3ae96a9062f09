/*
 * Hatch shape view model: it overrides the display name, the HatchShape.png icon path and the
 * Hatch type tag of Shape2DViewModel.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class HatchViewModel : Shape2DViewModel
    {
        public HatchViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Hatch;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // Each read creates a new relative pack URI for the icon embedded in the
                // ScanMaster.PropertyViewer assembly.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/HatchShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Hatch;
            }
        }
    }
}
