using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A shape read from a model file (IGES, STEP) as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.Compound3DPropertyPage))]
    public class General3DViewModel : Shape3DViewModel
    {
        public General3DViewModel(GeneralShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
