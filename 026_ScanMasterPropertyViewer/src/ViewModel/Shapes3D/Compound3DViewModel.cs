/*
 * Exposes a compound 3D shape to its property page, storing the shape and the data-model pointer
 * in inherited base fields.
 */
using System;

using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    [DataTemplateView(typeof(View.Shapes3D.Compound3DPropertyPage))]
    public class Compound3DViewModel : Shape3DViewModel
    {
       
        public Compound3DViewModel(CompoundShape3D compoundShape, IntPtr dataModel)
        {
            this.DataModel = dataModel;
            this.Shape = compoundShape;
        }

        public static Uri ImageURI
        {
            get
            {
                // The relative URI points into this assembly's resources, and a new instance is
                // built on each read.
                return new Uri("/ScanMaster.PropertyViewer;component/Resources/3dObj.png", UriKind.Relative);
            }
        }

    }
}
