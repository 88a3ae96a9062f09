/*
 * Circle-specific overrides of Shape2DViewModel: a resource-backed display name, the
 * CircleShape.png icon path and the Circle type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class CircleViewModel : Shape2DViewModel
    {
        public CircleViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Circle;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // UriKind.Relative keeps this as a relative pack path, resolved against resources
                // of the ScanMaster.PropertyViewer assembly rather than a file path.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/CircleShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Circle;
            }
        }
    }
}
