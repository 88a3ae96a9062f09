/*
 * Host contract for a laser property view. It gives units, laser settings, display options,
 * marking field base width and whether editing is allowed, and takes notices before and after a
 * value change.
 */
using Ixtador.Framework;
using ScanMaster.Data.Laser;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    public interface ILaserPropertyViewService
    {
        Unit Units { get; }
        LaserSettings LaserSettings { get; }
        bool ShowModulationAsFrequency { get; }
        bool ShowRepeatCount { get; }		
		float MarkingFieldBaseWidth { get; }
        void OnLaserPropertyValueChanging();
        void OnLaserPropertyValueChanged();
        bool IsEditingAllowed { get; }
    }
}
