/*
 * Rebuilds the material library item list or selects an item by file path.
 */
namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public interface IMaterialLibraryViewService
    {
        void CreateItemCollection();
        void SelectItemInItemList(string filePath);
    }
}
