/*
 * Gives dynamic text its display name, icon path and DynamicText type tag through three
 * Shape2DViewModel overrides; the constructor is empty.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class DynamicTextViewModel : Shape2DViewModel
    {
        public DynamicTextViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_DynamicText;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                // The path is a relative WPF pack URI naming DynamicTextShape.png inside the
                // ScanMaster.PropertyViewer assembly.
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/DynamicTextShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.DynamicText;
            }
        }
    }
}
