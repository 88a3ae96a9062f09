/*
 * Tool window view model displayed through EngravingSectionLaserPropertiesView. On construction it
 * sets its display name and content id. It keeps the scan project editor it works with in the base
 * class's property store.
 */
using System;
using ScanMaster.Scan3D.View.Engraving;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace A
{
    [DataTemplateView(typeof(EngravingSectionLaserPropertiesView))]
    internal sealed class LaserPropertiesToolWindowVM : ToolWindowVM
    {
        public LaserPropertiesToolWindowVM()
        {
            this.Name = MJJ.ToolWindow_Name_LaserProperties;
            base.ContentId = QOK.A(159157);
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get
            {
                try
                {
                    // The lambda identifies this property, which serves as the key for the stored
                    // value.
                    return base.GetFromStore(() => this.ScanProjectVM);
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    // The bare throw rethrows the original exception, so callers still see the
                    // failure.
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore(() => this.ScanProjectVM, value);
                }
                catch (Exception x)
                {
                    // The setter also hands the rejected value to QPK.D.
                    QPK.D(x, this, value);
                    throw;
                }
            }
        }
    }
}
