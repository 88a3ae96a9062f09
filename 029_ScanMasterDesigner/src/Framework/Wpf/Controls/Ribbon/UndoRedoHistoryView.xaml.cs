namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    /// <summary>
    /// The undo or redo history a ribbon button drops down (its model is UndoRedoHistoryVM).
    /// </summary>
    public partial class UndoRedoHistoryView : System.Windows.Controls.UserControl
    {
        public UndoRedoHistoryView()
        {
            InitializeComponent();
        }
    }
}
