/*
 * View model for a docked tool window showing an engraving section's laser properties. It keeps a
 * reference to the 2D scan project editor view model in the base class's store and sets its name
 * and content id when built. Store failures are reported, then rethrown.
 */
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;

namespace A
{
    /// <summary>
    /// Links this view model to the view type it is displayed with.
    /// </summary>
    [ScanMasterDesigner.Framework.Wpf.Controls.Docking.DataTemplateView(typeof(ScanMaster.Scan3D.View.Engraving.EngravingSectionLaserPropertiesView))]
    internal sealed class EngravingSectionLaserPropertiesVM : ScanMasterDesigner.Framework.Wpf.Controls.Docking.ToolWindowVM
    {
        public TwoDScanProjectEditorVM ScanProjectVM
        {
            get
            {
                try
                {
                    return this.GetFromStore<TwoDScanProjectEditorVM>(() => this.ScanProjectVM);
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this);
                    // A bare throw keeps the original stack trace, so callers still see the
                    // failure after it is reported.
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore<TwoDScanProjectEditorVM>(() => this.ScanProjectVM, value);
                }
                catch (Exception ex)
                {
                    ErrorReporter.Report(ex, this, value);
                    throw;
                }
            }
        }

        public EngravingSectionLaserPropertiesVM()
        {
            this.Name = MJJ.ToolWindow_Name_LaserProperties;
            // The content id comes from a string-table lookup rather than a literal.
            base.ContentId = StringTable.Get(154529);
        }
    }
}
