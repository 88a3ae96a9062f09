using System.Windows;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Represents a view with a data template
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Gets the view template
        /// </summary>
        DataTemplate Template { get; }
        /// <summary>
        /// Gets the view model
        /// </summary>
        object ViewModel { get; }
    }
}
