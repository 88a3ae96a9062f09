#region
using Ixtador.Framework.Shapes;
#endregion

namespace Ixtador.Forms.Cad.Snap;

/// <summary>
///     Draws a small circle to represent the display of a grid snap point onto a window
/// </summary>
public class GridSnapPoint : BasicSnapPoint {
    #region Constructors
    public GridSnapPoint(IxtadorPoint snapPoint, IActionReceiver iActReceiver)
        : base(snapPoint, iActReceiver) { }
    #endregion

    #region Methods
    #region Public Methods
    public override void Draw(IShapeDraw graphics) {
        // Nothing is drawn while no point is snapped.
        if (_objectSnappedTo != null) {
            float x       = _objectSnappedTo.X;
            float y       = _objectSnappedTo.Y;
            var   iactRec = _actReceiver;
            graphics.SetLineWidth(iactRec.ResizeForWindowZoom(2.0f));
            // Half of the zoom-scaled marker size is passed to DrawCircle.
            float diam = iactRec.ResizeForWindowZoom(iactRec.ActionArgs.SnapSettings.SnapMarkerSize) / 2.0f;
            graphics.SetLineColor(IxtadorBrushes.CornflowerBlue);
            graphics.DrawCircle(x, y, diam);
            // Put the line width back to one zoom-scaled unit so later shapes are not drawn with
            // the thicker marker stroke.
            graphics.SetLineWidth(iactRec.ResizeForWindowZoom(1.0f));
        }
    }

    #endregion
    #endregion
}
