/*
 * Search direction values; NotSet is 0, the default for an unassigned field.
 */
namespace ScanMasterDesigner.Framework.Scanning
{
    public enum PastSearchCriteria : int
    {
        NotSet,
        Forward,
        Beackword
    }
}
