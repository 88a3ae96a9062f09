using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A cylinder as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.Cylinder3DPropertyPage))]
    public class Cylinder3DViewModel : Shape3DViewModel
    {
        public Cylinder3DViewModel(CylinderShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
