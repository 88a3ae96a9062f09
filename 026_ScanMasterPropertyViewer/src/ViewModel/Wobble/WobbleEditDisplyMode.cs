/*
 * Whether the wobble editor shows all items or only the current one.
 */
namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    public enum WobbleEditDisplyMode
    {
        DisplayAllItems,
        DisplayCurrentItem
    }
}
