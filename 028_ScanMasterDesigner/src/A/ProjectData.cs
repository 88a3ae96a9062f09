/*
 * Declares shared project types: a two-valued save-dialog result, four event-handler delegates
 * that each pair a sender with a different argument type, and an obsolete preference-editor
 * interface.
 */
using System;
namespace A
{
    internal enum SaveFileDialogStatus
    {
        Cancel = 0,
        Accept = 1
    }
    internal delegate void RootViewModelChangedEventHandler(object sender, OAL e);
    internal delegate void ProjectModelChangedEventHandler(object sender, QAL e);
    internal delegate void ShellModelChangedEventHandler(object sender, SAL e);
    internal delegate void ProjectDocumentChangedEventHandler(object sender, UAL e);

    [Obsolete]
    internal interface IPreferenceEditor
    {
        string CategoryName { get; set; }
        string ItemName { get; set; }
        void UpdateUI();
        void UpdatePreferences();
        bool ValidatePreferences();
    }
}
