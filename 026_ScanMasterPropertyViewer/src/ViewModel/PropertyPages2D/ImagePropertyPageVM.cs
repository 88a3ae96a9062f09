using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System.Collections.ObjectModel;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Property page for image shapes: the properties every shape page shows.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes2D.ImagePropertyPage))]
    class ImagePropertyPageVM : TwoDShapePropertyPageVM
    {
        public ImagePropertyPageVM(ObservableCollection<Shape2DViewModel> shapesVM, IShape2DPropertyPageService propertyPageService) : base(shapesVM, propertyPageService)
        {
        }
    }
}
