using System;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A box as the property pages show it.
    /// </summary>
    public class Box3DViewModel : Shape3DViewModel
    {
        public Box3DViewModel(BoxShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
