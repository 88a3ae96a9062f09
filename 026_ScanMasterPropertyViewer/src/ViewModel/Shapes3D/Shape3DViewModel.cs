using System;
using ScanMasterDesigner.Framework.Wpf;
using ThreeDCore;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes3D
{
    /// <summary>
    /// A 3D shape as the property pages show it, with the 3D engine's data model it belongs to.
    /// </summary>
    public abstract class Shape3DViewModel : PropertyStoreViewModelBase
    {
        public IntPtr DataModel { get; set; }

        public Shape3D Shape { get; set; }

        /// <summary>
        /// Reads the shape's properties from the data model, then tells the page they changed.
        /// </summary>
        public virtual void FillProperties()
        {
            this.Shape.FillProperties(this.DataModel);
            this.NotifyAllPropertiesChange();
        }

        protected virtual void NotifyAllPropertiesChange()
        {
            base.RaisePropertyChanged(() => this.Shape);
        }
    }
}
