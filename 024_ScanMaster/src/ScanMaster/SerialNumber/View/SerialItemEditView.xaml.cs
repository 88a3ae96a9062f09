namespace ScanMaster.SerialNumber.View
{
    /// <summary>
    /// Interaction logic for SerialItemEditView.xaml
    /// </summary>
    public partial class SerialItemEditView
    {
        public SerialItemEditView()
        {
            InitializeComponent();
        }
    }
}
