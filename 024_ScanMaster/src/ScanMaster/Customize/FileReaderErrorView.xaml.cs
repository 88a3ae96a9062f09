using System.Windows;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Shows what went wrong reading a file (FileReadErrorViewModel is its DataContext).
    /// </summary>
    public partial class FileReaderErrorView : Window
    {
        public FileReaderErrorView()
        {
            InitializeComponent();
        }
    }
}
