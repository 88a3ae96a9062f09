using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A cone as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.ConePropertyPage))]
    public class Cone3DViewModel : Shape3DViewModel
    {
        public Cone3DViewModel(ConeShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
