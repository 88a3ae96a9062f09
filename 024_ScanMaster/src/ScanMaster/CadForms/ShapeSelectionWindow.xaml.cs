namespace ScanMaster.CadForms
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Shapes;

    /// <summary>
    /// The Shape Selection WPF form used to filter shapes that are displayed
    /// </summary>
    public partial class ShapeSelectionWindow : Window
    {
        /// <summary>
        /// parameterless constructor
        /// </summary>
        public ShapeSelectionWindow()
        {
            // Without a view model the controls load with no DataContext, so their bindings find
            // nothing to show.
            this.InitializeComponent();
        }

        /// <summary>
        /// constructor used
        /// </summary>
        /// <param name="filterShapesVM"></param>
        public ShapeSelectionWindow(ShapeSelectionVM filterShapesVM)
        {
            this.InitializeComponent();
            // Every binding in the window resolves against this view model, so it must be set
            // after InitializeComponent builds the controls; the selection choices come from the
            // supplied model.
            this.DataContext = filterShapesVM;
        }

        /// <summary>
        /// The Window Loaded method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShapeSelectionWindowLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// the shape type selection changed method- This is called automatically when the shape type selection changes.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event information</param>
        private void ShapeTypeSelectionChanged(object sender, RoutedEventArgs e)
        {
        }
    }
}
