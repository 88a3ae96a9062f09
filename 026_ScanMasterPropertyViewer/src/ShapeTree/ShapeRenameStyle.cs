/*
 * How a rename applies its text: as prefix, as suffix, or replacing the name.
 */
namespace ScanMaster.PropertyViewer.ShapeTree
{
    public enum ShapeRenameStyle
    {
        Prefix,
        Suffix,
        Replace
    }
}
