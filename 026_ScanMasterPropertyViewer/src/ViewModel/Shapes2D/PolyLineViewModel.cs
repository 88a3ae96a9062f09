/*
 * Polyline overrides of Shape2DViewModel: a display name from the resource lookup, the
 * PolyLineShape.png icon path and the PolyLine type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class PolyLineViewModel : Shape2DViewModel
    {
        public PolyLineViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // The resource key spells Polyline, while the enum member and the image file use
                // PolyLine.
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Polyline;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/PolyLineShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.PolyLine;
            }
        }
    }
}
