using System.Windows;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Shows what went wrong reading a file (FileReadErrorViewModel is its DataContext; its XAML
    /// was not shipped: the plain form).
    /// </summary>
    public partial class FileReaderErrorView : Window
    {
        public FileReaderErrorView()
        {
            InitializeComponent();
        }
    }
}
