using System.Windows.Controls;

namespace IO.Format
{
    internal partial class IDK : System.Windows.Window
    {
        /// <summary>
        /// The window binds to the given ArrayCreatingDlgVM instance as its DataContext.
        /// </summary>
        public IDK(ScanMaster.PropertyViewer.ArrayCreatingDlgVM dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
        }
    }
}
