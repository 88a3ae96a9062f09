using System.Windows;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Applies the application-wide look to the open windows.
    /// </summary>
    public static class ThemeHelper
    {
        /// <summary>
        /// Sets the flow direction of every open window of the application, as when the
        /// interface language changes between left-to-right and right-to-left.
        /// </summary>
        public static void UpdateFlowDirection(FlowDirection flowDirection)
        {
            if (Application.Current == null)
            {
                return;
            }

            foreach (Window window in Application.Current.Windows)
            {
                window.FlowDirection = flowDirection;
            }
        }
    }
}
