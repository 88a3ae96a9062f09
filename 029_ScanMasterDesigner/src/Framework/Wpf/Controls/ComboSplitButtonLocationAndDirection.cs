/*
 * Two layouts pairing a location with a direction; the first, value 0, is the default.
 */
namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public enum ComboSplitButtonLocationAndDirection
    {
        LocationDownAndDirectionRight,
        LocationRightAndDirectionDown
    }
}
