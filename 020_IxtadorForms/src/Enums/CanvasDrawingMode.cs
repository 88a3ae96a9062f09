/*
 * Names the canvas features grid, axis, layers, actions and snapping, plus None.
 */
namespace Ixtador.Forms.Enums
{
    public enum CanvasDrawingMode
    {
        None, Grid, Axis, Layers, Actions, Snapping
    }
}
