#region Using

using System.Windows.Controls;

#endregion

namespace HelpViewer.View
{
    /// <summary>
    /// Interaction logic for HelpViewProjectUI.xaml
    /// </summary>
    internal partial class HelpViewProjectUI : UserControl
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpViewProjectUI"/> class.
        /// </summary>
        public HelpViewProjectUI()
        {
            // Builds the XAML-declared content, the help page control, which takes this view's
            // data; without this call the control shows nothing and its x:Class markup is never
            // applied.
            InitializeComponent();
        }

        #endregion
    }
}
