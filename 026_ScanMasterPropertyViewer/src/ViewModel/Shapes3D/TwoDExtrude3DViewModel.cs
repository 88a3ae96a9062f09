using System;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A shape extruded from 2D shapes as the property pages show it.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes3D.TwoDExtrude3DPropertyPage))]
    public class TwoDExtrude3DViewModel : Shape3DViewModel
    {
        public TwoDExtrude3DViewModel(TwoDExtrudeShape3D shape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = shape;
        }
    }
}
