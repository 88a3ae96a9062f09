/*
 * A docking tool window view model, displayed through ToolPathLaserPropertiesView, that sets its
 * window name and content id when built and keeps the 2D scan project editor it shows in the base
 * class store.
 */
namespace A
{
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    [DataTemplateView(typeof(ToolPathLaserPropertiesView))]
    internal sealed class LaserPropertiesToolWindowVM : ToolWindowVM
    {
        public LaserPropertiesToolWindowVM()
        {
            // The name comes from the MJJ resource table and ContentId from QOK.A with a fixed
            // argument, both set once per instance.
            this.Name = MJJ.ToolWindow_Name_LaserProperties;
            ((ToolWindowVM)this).ContentId = QOK.A(159295);
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get
            {
                // Exceptions go with this instance to QPK.A, then throw; rethrows them with the
                // original stack trace kept.
                try
                {
                    return this.GetFromStore<TwoDScanProjectEditorVM>(() => ScanProjectVM);
                }
                catch (global::System.Exception _exception_)
                {
                    QPK.A(_exception_, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool result = this.SetToStore<TwoDScanProjectEditorVM>(() => ScanProjectVM, value);
                }
                catch (global::System.Exception _exception_)
                {
                    // The setter's report also passes the value that failed to store.
                    QPK.D(_exception_, (object)this, (object)value);
                    throw;
                }
            }
        }
    }
}
