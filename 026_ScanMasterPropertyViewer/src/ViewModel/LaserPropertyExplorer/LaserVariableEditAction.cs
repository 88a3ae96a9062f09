/*
 * Kind of change to a laser variable: add, remove, rename or update.
 */
namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    public enum LaserVariableEditAction
    {
        Add,
        Remove,
        Rename,
        Update
    }
}
