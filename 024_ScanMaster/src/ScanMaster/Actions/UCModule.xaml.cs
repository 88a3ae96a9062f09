using System.Windows;

namespace ScanMaster.Actions
{
    /// <summary>
    /// The window the spiral insert shows its dialog in (the spiral dialog's view model
    /// SpiralEditorViewModel is its DataContext): the spiral's pitch, radii, angle, rotations and
    /// directions; OK accepts them, Cancel drops the insert.
    /// </summary>
    internal partial class UCModule : Window
    {
        public UCModule(object module)
        {
            InitializeComponent();
            DataContext = module;
        }

        private void OnAccept(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
