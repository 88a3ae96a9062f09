namespace A
{
    using System.Windows;

    /// <summary>
    /// The dialog that imports a 3D model file into a model (its data context is Import3DModelVM).
    /// </summary>
    internal partial class Import3DModelDialog : Window
    {
        public Import3DModelDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OK closes the dialog as confirmed; the model's editor imports the file only on a true
        /// DialogResult.
        /// </summary>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
