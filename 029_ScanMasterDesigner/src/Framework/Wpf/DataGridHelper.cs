using System.Windows;
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.Wpf
{
    /// <summary>
    /// Provides helper methods that help formatting a datagrid.
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// When true, the selected cell is committed upon even minor changes to the grid.
        /// </summary>
        public static readonly DependencyProperty CommitEachCellProperty = DependencyProperty.RegisterAttached("CommitEachCell", typeof(bool), typeof(DataGridHelper), new UIPropertyMetadata(CommitEachCellPropertyChanged));

        /// <summary>
        /// Gets the CommitEachCellProperty value.
        /// </summary>
        /// <param name="obj">The dependency object that has the CommitEachCellProperty.</param>
        /// <returns>The value of the CommitEachCellProperty.</returns>
        public static bool GetCommitEachCell(DependencyObject obj)
        {
            return (bool)obj.GetValue(CommitEachCellProperty);
        }

        /// <summary>
        /// Sets the CommitEachCellProperty value.
        /// </summary>
        /// <param name="obj">The dependency object that has the CommitEachCellProperty.</param>
        /// <param name="value">the value to set.</param>
        public static void SetCommitEachCell(DependencyObject obj, bool value)
        {
            obj.SetValue(CommitEachCellProperty, value);
        }

        /// <summary>
        /// Adds the handler when the new value is true and removes it when false, so toggling the
        /// property off leaves no handler on the grid. The sender is expected to be a DataGrid.
        /// </summary>
        private static void CommitEachCellPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if ((bool)e.NewValue)
                dataGrid.CurrentCellChanged += DataGridCurrentCellChanged;
            else
                dataGrid.CurrentCellChanged -= DataGridCurrentCellChanged;
        }

        /// <summary>
        /// Runs each time the current cell moves, so the edit in the cell just left is committed to
        /// its bound item before the next cell is used.
        /// </summary>
        private static void DataGridCurrentCellChanged(object sender, System.EventArgs e)
        {
            (sender as DataGrid).CommitEdit();
        }
    }
}
