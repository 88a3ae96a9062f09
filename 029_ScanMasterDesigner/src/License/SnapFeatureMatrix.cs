/*
 * Declares an empty snap feature matrix that is visible only inside its assembly.
 */
namespace ScanMasterDesigner.License
{
    internal sealed class SnapFeatureMatrix
    {
        internal SnapFeatureMatrix() { }
    }
}
