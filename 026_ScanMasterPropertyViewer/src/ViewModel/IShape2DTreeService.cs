/*
 * Selection calls on a 2D shape tree using Layer2DVM and Shape2DViewModel, plus its name and a
 * canvas refresh.
 */
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;

namespace ScanMaster.PropertyViewer.ViewModel
{
    public interface IShape2DTreeService
    {
        string Name { get; }
        void ClearSelection();
        void SelectImage();        
        void SelectLayer(Layer2DVM layer);
        void SelectShape(Layer2DVM layer2DVM, Shape2DViewModel shape2DVM);
        void UpdateCanvas();
    }
}
