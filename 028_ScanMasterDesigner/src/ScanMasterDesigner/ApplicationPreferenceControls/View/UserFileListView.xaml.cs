using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.ApplicationPreferenceControls.View
{
    /// <summary>
    /// Interaction logic for UserFileListView.xaml
    /// </summary>
    public partial class UserFileListView : UserControl
    {
        /// <summary>
        /// The page's user job file editor; the host shows it.
        /// </summary>
        public static readonly DependencyProperty UserJobFileEditorProperty = DependencyProperty.Register(
            "UserJobFileEditor", typeof(System.Windows.Forms.Control), typeof(UserFileListView),
            new PropertyMetadata(null, (d, e) => ((UserFileListView)d).UserJobFileEditorHost.Child = (System.Windows.Forms.Control)e.NewValue));
       
        /// <summary>
        /// The file list binds to the DataContext inherited from its container: the page's editor
        /// is shown in the host.
        /// </summary>
        public UserFileListView()
        {
            InitializeComponent();
            SetBinding(UserJobFileEditorProperty, new System.Windows.Data.Binding("UserJobFileEditor"));
        }      

    }
}
