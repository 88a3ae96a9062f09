/*
 * Dot overrides of Shape2DViewModel: a display name from the resource lookup, the DotShape.png
 * icon path and the Dot type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class DotViewModel : Shape2DViewModel
    {
        public DotViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Dot;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // A new Uri object is created on each read, so two reads give equal values but not
                // the same instance.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/DotShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Dot;
            }
        }
    }
}
