/*
 * Single notice that a hatch profile property has changed.
 */
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public interface IHatchProfileViewService
    {        
        void HatchProfilePropertyChanged();
    }    
}
