/*
 * License mechanisms with fixed values 0 to 3; None is 0, the default.
 */
namespace ScanMasterDesigner.License
{
    public enum LicenseMechanism
    {
        None = 0,
        Basic = 1,
        Dongle = 2,
        Software = 3
    }
}
