/*
 * Image shape view model: a display name from the resource lookup, the ImageShape.png icon path
 * and the Image type tag override Shape2DViewModel.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    internal class ImageViewModel : Shape2DViewModel
    {
        public ImageViewModel()
        {
        }

        public override string ShapeTypeName
        {
            get
            {
                return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Image;
            }
        }

        public override Uri ImageUri
        {
            get
            {
                return new Uri("/ScanMaster.PropertyViewer;component/PropertyViewer/Images/ImageShape.png", UriKind.Relative);
            }
        }

        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                // Internal tag getter, readable only inside this assembly, that marks this view
                // model as the Image kind.
                return ShapeViewModelType.Image;
            }
        }
    }
}
