namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Move and Scale modifications can be deferred. To effectively perform an
    /// undo/redo with these operations, we often need to remember the other object's
    /// size or location, AND if it is scaling or moving. This tag provides the
    /// latter.
    /// </summary>
    public enum ShapeDetailType
    {
        /// <summary>
        /// Records whether a deferred change moved or scaled the shape, so undo knows how to use
        /// the stored size or location.
        /// </summary>
        MoveDetail,
        ScaleDetail     // This handles Rotations as well.
    }
}
