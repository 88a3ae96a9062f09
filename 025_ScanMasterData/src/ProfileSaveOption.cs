/*
 * Format choice for saving a profile: JSON or XML.
 */
namespace ScanMaster.Data
{
    public enum ProfileSaveOption
    {
        Json,
        Xml
    }
}
