/*
 * Rebuilds the hatch library item list or selects an item by file path.
 */
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public interface IHatchLibraryViewService
    {
        void CreateItemCollection();
        void SelectItemInItemList(string filePath);
    }
}
