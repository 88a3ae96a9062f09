/*
 * Ellipse overrides of Shape2DViewModel: a display name from the resource lookup, the
 * EllipseShape.png icon path and the Ellipse type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class EllipseViewModel : Shape2DViewModel
    {
        public EllipseViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Ellipse;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // Built fresh on each read; UriKind.Relative means it is resolved as an
                // application resource path.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/EllipseShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Ellipse;
            }
        }
    }
}
