using System.Windows;
using ScanMasterDesigner.Framework.Wpf.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// The 2D image editor's view: the shape toolbar above the image's design canvas (a WinForms
    /// control, hosted), or the image's script when the code view is selected.
    /// </summary>
    internal partial class ScanImageView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The canvas the view model holds; the host shows it.
        /// </summary>
        public static readonly DependencyProperty CanvasControlProperty = DependencyProperty.Register(
            "CanvasControl", typeof(System.Windows.Forms.Control), typeof(ScanImageView),
            new PropertyMetadata(null, (d, e) => ((ScanImageView)d).CanvasHost.Child = (System.Windows.Forms.Control)e.NewValue));

        public ScanImageView()
        {
            InitializeComponent();
            SetBinding(CanvasControlProperty, new System.Windows.Data.Binding("CanvasControl"));
        }

        public System.Windows.Forms.Control CanvasControl
        {
            get { return (System.Windows.Forms.Control)GetValue(CanvasControlProperty); }
            set { SetValue(CanvasControlProperty, value); }
        }

        /// <summary>
        /// A shape toolbar button: as the entry's split button does, the button's shape becomes
        /// its entry's action, and the entry's command inserts it on the canvas.
        /// </summary>
        private void OnShapeButtonClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement button = (FrameworkElement)sender;
            MainButtonVM entry = (MainButtonVM)button.Tag;
            entry.ButtonAction = ((ButtonVM)button.DataContext).ButtonAction;
            entry.CommandX.Execute(null);
        }

        /// <summary>
        /// The cycle time button: the image's calculator times the shapes selected on the canvas.
        /// </summary>
        private void OnCycleTimeClick(object sender, RoutedEventArgs e)
        {
            ((ScanMaster.ViewModel.ScanImageVM)DataContext).DisplayCycleTimeSimulation();
        }
    }
}
