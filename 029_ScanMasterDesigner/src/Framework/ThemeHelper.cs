using System.Windows;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Applies the application-wide look to the open windows.
    /// </summary>
    public static class ThemeHelper
    {
        /// <summary>
        /// The application resource that holds the display format of the numeric text boxes.
        /// </summary>
        public const string NumericTextBoxFormatKey = "NumericTextBoxFormat";

        /// <summary>
        /// Puts the application-wide look in place before the first window opens: the dialogs
        /// built on WinForms take the visual style of Windows.
        /// </summary>
        public static void Initialize()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        /// <summary>
        /// Sets the format that numeric text boxes show to the given number of decimals.
        /// </summary>
        public static void UpdateNumericTextBoxFormat(int decimalPlacesToShow)
        {
            if (Application.Current == null)
            {
                return;
            }

            Application.Current.Resources[NumericTextBoxFormatKey] = StringExtensions.GenerateNumericTextBoxTextFormat(decimalPlacesToShow);
        }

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

        private static ResourceDictionary genericDictionary;

        /// <summary>
        /// The shared dictionary of themed styles that a view merges into its own resources; it
        /// holds none.
        /// </summary>
        public static ResourceDictionary GenericDictionary
        {
            get { return genericDictionary ?? (genericDictionary = new ResourceDictionary()); }
        }
    }
}
