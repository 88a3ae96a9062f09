/*
 * A WPF window confirmed by its OK button, which reports true to whoever opened it with
 * ShowDialog.
 */
using ScanMaster.PropertyViewer.ViewModel.Wobble;
using System.Windows;

namespace ScanMaster.PropertyViewer.View.Wobble
{
  public partial class AddWobble : Window
  {
    public AddWobble()
    {
      InitializeComponent();
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
      // ShowDialog hands this value back to the caller as its return value.
      DialogResult = new bool?(true);
      this.Close();
    }
  }
}
