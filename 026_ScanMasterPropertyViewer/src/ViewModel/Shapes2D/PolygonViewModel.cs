/*
 * Polygon overrides of Shape2DViewModel: a fixed display name, the PolygonShape.png icon path and
 * the Polygon type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class PolygonViewModel : Shape2DViewModel
    {
        public PolygonViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                // A fixed literal rather than a resource lookup, so this name stays the same
                // whatever that lookup would return.
                return "Polygon";
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/PolygonShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Polygon;
            }
        }
    }
}
