/*
 * CaptionControl is a Windows Forms control that does all of its own drawing in OnPaint and
 * exposes a settings object of type ME through a read-only property.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace A;

[EditorBrowsable(EditorBrowsableState.Never)]
internal class CaptionControl : Control
{
    /// <summary>
    /// The ME instance is created once with the control and is never replaced in the code shown
    /// here, so every caller of Settings gets the same object.
    /// </summary>
    private ME settings = new ME();

    [Browsable(false)]
    public ME Settings
    {
        get
        {
            try
            {
                return settings;
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
    }

    public CaptionControl()
    {
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        try
        {
            // Painting takes two steps in a fixed order. FTC.A first gets the control and the
            // paint arguments. BTC.A then gets a value taken from the paint arguments, a value
            // looked up by number, a value taken from this control, the result of SAE.A, and a
            // PointF built from two numeric lookups.
            global::A.FTC.A(this, e);
            global::A.BTC.A(global::A.ITC.A(e), global::A.QI.A(15970), global::A.TAE.A(this), global::A.SAE.A(), new global::System.Drawing.PointF(global::A.RI.eiu(38768)
                , global::A.RI.eiu(38772)));
        }
        catch (Exception ex)
        {
            global::A.QJ.D(ex, this, e);
            throw;
        }
    }
}
