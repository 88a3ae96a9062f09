/*
 * A docking tool window view model, displayed through YMJ, that names itself from MJJ, takes a
 * ContentId from QOK.A and keeps the 2D scan project editor it shows in the ToolWindowVM store.
 */
namespace A
{
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    [DataTemplateView(typeof(YMJ))]
    internal sealed class PropertiesToolWindowVM : ToolWindowVM
    {
        public PropertiesToolWindowVM()
        {
            this.Name = MJJ.ToolWindow_Name_Properties;
            ((ToolWindowVM)this).ContentId = QOK.A(159116);
        }

        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get
            {
                try
                {
                    // The explicit ToolWindowVM cast calls the same base store method as an
                    // unqualified call would; a lambda naming this property is passed with it.
                    return ((ToolWindowVM)this).GetFromStore<TwoDScanProjectEditorVM>(() => ScanProjectVM);
                }
                catch (global::System.Exception _exception_)
                {
                    // The exception is reported with this instance, and throw; rethrows it
                    // unchanged to the binding or caller.
                    QPK.A(_exception_, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    ((ToolWindowVM)this).SetToStore<TwoDScanProjectEditorVM>(() => ScanProjectVM, value);
                }
                catch (global::System.Exception _exception_)
                {
                    // The setter reports the rejected value too; the store call's return value is
                    // not used.
                    QPK.D(_exception_, (object)this, (object)value);
                    throw;
                }
            }
        }
    }
}
