/*
 * Elliptical arc view model: it supplies only the display name, the EllipticalArcShape.png icon
 * path and the EllipticalArc tag to Shape2DViewModel.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class EllipticalArcViewModel : Shape2DViewModel
    {
        public EllipticalArcViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_EllipticalArc;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/EllipticalArcShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // This tag is EllipticalArc, not Arc, so code that branches on the tag treats the
                // two arc kinds apart.
                return ShapeViewModelType.EllipticalArc;
            }
        }
    }
}
