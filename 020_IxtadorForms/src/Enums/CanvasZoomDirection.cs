namespace Ixtador.Forms.Enums
{
    /// <summary>
    /// Gives the direction to zoom in.
    /// </summary>
    public enum CanvasZoomDirection
    {
        /// <summary>
        /// Maps the mouse wheel direction to zooming in or zooming out.
        /// </summary>
        MouseWheelUpZoomIn,
        MouseWheelUpZoomOut,
    }
}
