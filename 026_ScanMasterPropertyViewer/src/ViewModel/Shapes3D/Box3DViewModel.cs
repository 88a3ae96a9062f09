using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A box as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.Box3DPropertyPage))]
    public class Box3DViewModel : Shape3DViewModel
    {
        public Box3DViewModel(BoxShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
