namespace ScanMaster.SerialNumber.View
{
    /// <summary>
    /// Interaction logic for SerialNumberVariableEditView.xaml
    /// </summary>
    public partial class SerialNumberVariableEditView
    {
        public SerialNumberVariableEditView()
        {
            InitializeComponent();
        }
    }
}
