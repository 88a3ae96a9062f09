using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Panel behind a property page's controls (026's DynamicPathTextPropertyPage places one); it
    /// lays its children out as a grid and paints its Background.
    /// </summary>
    public class BackgroundPanel : Grid
    {
    }
}
