using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for UserFileListView.xaml
    /// </summary>
    public partial class UserFileListView : UserControl
    {
       
        /// <summary>
        /// The file list binds to the DataContext inherited from its container; nothing else
        /// happens on construction.
        /// </summary>
        public UserFileListView()
        {
            InitializeComponent();
           
        }      

    }
}
