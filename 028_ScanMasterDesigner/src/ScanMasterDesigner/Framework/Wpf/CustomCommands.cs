using System.Windows.Input;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// The designer's own routed commands; their texts come from the localized resources.
    /// </summary>
    public static class CustomCommands
    {
        /// <summary>
        /// Removes an auto-saved file.
        /// </summary>
        public static readonly RoutedUICommand AutosaveRemove = new RoutedUICommand(LocalizingResources.ResourceManager.GetString("CustomCommands_AutosaveRemove", System.Globalization.CultureInfo.CurrentUICulture), "AutosaveRemove", typeof(CustomCommands));
    }
}
