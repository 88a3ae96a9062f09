/*
 * Choice between primary and secondary, with explicit values 0 and 1.
 */
namespace ScanMaster.PropertyViewer.Control.ImageProfile
{
    internal enum ProfileToggle
    {
        Primary = 0,
        Secondary = 1
    }
}
