/*
 * Declares two callback contracts: one reports a changed preference's name and value, the other
 * returns the key gesture assigned to a named command.
 */
namespace ScanMasterDesigner
{
    public interface IApplicationPreferenceEditorServices
    {
        void OnApplicationPreferenceChanged(string changedPropertyName, object propertyValue);
    }
}
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    public interface IShortcutCommandEditorServices
    {
        Framework.Wpf.CustomKeyGesture GetAssignedShortcut(string command);
    }
}
