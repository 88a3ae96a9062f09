using System.Windows.Controls;

namespace HelpViewer.View
{
    /// <summary>
    /// The help file's table of contents as a tree (DataContext: HelpContentViewModel); selecting
    /// an entry shows its page.
    /// </summary>
    internal partial class HelpContentTreeView : UserControl
    {
        public HelpContentTreeView()
        {
            InitializeComponent();
        }
    }
}
