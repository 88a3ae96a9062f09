/*
 * A spiral shape view model that only supplies fixed identity data: its shape type name, a bitmap
 * icon, and the Spiral member of ShapeViewModelType.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    class SpiralVM : Shape2DViewModel
    {
        public SpiralVM()
        {
        }
        public override string ShapeTypeName
        {
            get { return A.VPK.DynamicUIData_PropertyEditor_ShapeType_Spiral; }
        }
       public override Uri ImageUri
        {
            get
            {
                // A relative pack URI to a bitmap in the ScanMaster.PropertyViewer assembly; each
                // get builds a new Uri.
                return new Uri("/ScanMaster.PropertyViewer;component/Images/Shape2D_Spiral.bmp", UriKind.Relative);
            }
        }
        internal override ShapeViewModelType ShapeVMType
        {
            get
            {
                return ShapeViewModelType.Spiral;
            }
        }
    }
}
