/*
 * WPF user control that, whenever its data context changes, gives the docking manager from its
 * XAML layout to the new context if that is a TwoDWorkspace2DViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.AvalonDock.Controls;

namespace ScanMaster.View
{
    /// <summary>
    /// Interaction logic for Scan2DProjectUIManager.xaml
    /// </summary>
    public partial class Scan2DProjectUIManager : UserControl
    {
        public Scan2DProjectUIManager()
        {
            // Must run before the handler is registered, so the dockingManager field exists when a
            // data context arrives.
            InitializeComponent();
            // register events 
            this.DataContextChanged += Scan2DProjectUIManager_DataContextChanged;
        }

        private void Scan2DProjectUIManager_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // setting the DockingManager helps the ViewModel orchestrate derived processes properly
                if (DataContext is A.TwoDWorkspace2DViewModel vm)
                {
                    // A null or other-typed context assigns nothing, so an earlier view model
                    // keeps its reference.
                    vm.DockingManager = dockingManager;
                }
            }
            catch (System.Exception)
            {

                throw;
            }
        }
    }
}
