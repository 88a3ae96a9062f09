/*
 * Draws a grid snap point as a cornflower-blue circle at the snap position, sized from the
 * configured marker pixel size.
 */
#region
using Ixtador.Framework.Shapes;
using System.Drawing;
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
        // Nothing is drawn while no snap point is set.
        if (SnapPoint != null) {
            float x       = SnapPoint.X;
            float y       = SnapPoint.Y;
            var   iactRec = IActReceiver;
            graphics.SetLineThickness(2.0f);
            // The marker's pixel size is converted to drawing units and then halved. For example,
            // a converted size of 4.0 passes 2.0 to DrawCircle.
            float diam = iactRec.DistanceToReal(iactRec.Environment.SnapInfo.SnapMarkerPixelSize) / 2.0f;
            graphics.SetDrawingColor(Color.CornflowerBlue.ToArgb());
            graphics.DrawCircle(x, y, diam);
            // Puts the thickness back to 1.0 so later drawing on the same graphics is not done at
            // 2.0.
            graphics.SetLineThickness(1.0f);
        }
    }

    #endregion
    #endregion
}
