/*
 * Dynamic path text overrides of Shape2DViewModel: a resource-backed display name, the
 * DynamicPathTextShape.png icon path and the DynamicPathText type tag.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class DynamicPathTextViewModel : Shape2DViewModel
    {
        public DynamicPathTextViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_DynamicPathText;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/DynamicPathTextShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // Internal, so the type tag is visible only within this assembly, unlike the
                // public name and icon.
                return ShapeViewModelType.DynamicPathText;
            }
        }
    }
}
