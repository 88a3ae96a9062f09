namespace A
{
    using System.Windows;

    /// <summary>
    /// The DLL editor's member chooser (its data context is the chooser DllMemberChooserVM): the library's
    /// namespaces, classes and members, ticked to be offered to scripts.
    /// </summary>
    internal partial class DllMemberChooserWindow : Window
    {
        public DllMemberChooserWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the chooser as confirmed; the editor takes the ticked members only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
