/*
 * Contract for a scale with minimum and maximum values, Refresh and an active flag.
 */
namespace ScanMaster.PropertyViewer.Control.ImageProfile
{
    internal interface IProfileScale
    {
        float MinimumValue { get; }
        float MaximumValue { get; }
        void Refresh();
        bool IsActive { get; set; }
    }
}
