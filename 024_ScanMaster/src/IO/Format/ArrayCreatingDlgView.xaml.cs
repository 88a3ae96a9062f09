using System.Windows.Controls;

namespace IO.Format
{
    internal partial class ArrayCreatingDlgView : System.Windows.Window
    {
        /// <summary>
        /// The window binds to the given ArrayCreatingDlgVM instance as its DataContext.
        /// </summary>
        public ArrayCreatingDlgView(ScanMaster.PropertyViewer.ArrayCreatingDlgVM dataContext)
        {
            InitializeComponent();
            this.DataContext = dataContext;
        }
    }
}
