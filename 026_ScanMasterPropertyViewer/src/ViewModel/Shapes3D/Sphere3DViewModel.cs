using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A sphere as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.SpherePropertyPage))]
    public class Sphere3DViewModel : Shape3DViewModel
    {
        public Sphere3DViewModel(SphereShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
