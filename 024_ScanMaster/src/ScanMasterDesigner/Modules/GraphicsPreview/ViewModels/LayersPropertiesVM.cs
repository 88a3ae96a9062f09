/*
 * Tool window view model whose display name and content id are set once at construction, and which
 * keeps a scan project editor reference in the base class store.
 */
using A;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
namespace ScanMasterDesigner.Modules.GraphicsPreview.ViewModels;

[DataTemplateView(typeof(Views.LayersPropertiesV))]
internal sealed class LayersPropertiesVM : ToolWindowVM
{
    public LayersPropertiesVM()
    {
        this.Name = MJJ.ToolWindow_Name_EngravedLayers;
        this.ContentId = QOK.A(158997);
    }
    public TwoDScanProjectEditorVM ScanProjectVM
    {
        // The lambda names the property, so get and set reach the same store entry; any failure is
        // logged with this instance and rethrown.
        get { try { return GetFromStore(() => this.ScanProjectVM); } catch (Exception ex) { ex.LogError(this); throw; } }
        // The setter's error log also records the value being stored.
        set { try { SetToStore(() => this.ScanProjectVM, value); } catch (Exception ex) { ex.LogError(this, value); throw; } }
    }
}
