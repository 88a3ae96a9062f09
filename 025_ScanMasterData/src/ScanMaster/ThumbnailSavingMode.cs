/*
 * Choices for which images go into a saved thumbnail.
 */
namespace ScanMaster
{
    public enum ThumbnailSavingMode
    {
        FirstImageOnly,
        AllImagesOverlapped,
        AllImagesClearView
    }
}
