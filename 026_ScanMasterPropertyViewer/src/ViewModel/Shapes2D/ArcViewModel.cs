/*
 * Supplies the arc-specific values a Shape2DViewModel needs: a display name from a resource
 * lookup, an icon path and the Arc type tag. The constructor does no setup of its own.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class ArcViewModel : Shape2DViewModel
    {
        public ArcViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Arc;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // Each read builds a new relative URI in WPF pack form, pointing at ArcShape.png
                // compiled into the ScanMaster.PropertyViewer assembly.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/ArcShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Arc;
            }
        }
    }
}
