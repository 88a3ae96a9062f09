/*
 * Dialog window whose code only loads the content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for ChooseLoopCountView.xaml
    /// </summary>
    public partial class ChooseLoopCountView : Window
    {
        public ChooseLoopCountView()
        {
            // Creates the named elements declared in markup.
            this.InitializeComponent();

        }
    }
}
