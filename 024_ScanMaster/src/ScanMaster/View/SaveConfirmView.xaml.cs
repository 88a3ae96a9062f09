using System.Windows;

namespace ScanMaster.View
{
    /// <summary>
    /// The save confirmation window of a modified file (A.SaveConfirmVM is its DataContext).
    /// </summary>
    public partial class SaveConfirmView : Window
    {
        public SaveConfirmView()
        {
            InitializeComponent();
        }
    }
}
