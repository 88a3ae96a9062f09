/*
 * Draws two overlays onto a canvas, to either a Graphics or an OB target, through two painters,
 * and exposes the pens, font and spacing it creates through read-only properties. The constructor
 * hands both painters the canvas and this renderer, then builds the drawing resources and turns
 * both overlays on. Each Draw overload runs the primary painter before the secondary one and skips
 * whichever is switched off. Dispose hands the font and pens on once, and later calls return at
 * once.
 */
using A;
using WelveVex.Extension.Controls;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Shapes;
using System;
using System.Drawing;

namespace WelveVex.Extension.Forms.Lib.Processor;

internal sealed class CanvasOverlayRenderer : IDisposable
{
    private Pen linePen;
    private Pen highlightPen;
    private Pen accentPen;
    private Color highlightColor;
    private int spacing;
    private bool showSecondary;
    private bool showPrimary;
    private Font textFont;
    private TB primaryPainter;
    private TB secondaryPainter;
    private bool disposed;

    public CanvasOverlayRenderer(CanvasControl canvas)
    {
        primaryPainter = new SB();
        secondaryPainter = new JB();
        primaryPainter.A(canvas, this);
        secondaryPainter.A(canvas, this);
        spacing = 12;
        linePen = new Pen(WFC.A());
        highlightColor = SBD.A();
        linePen = new Pen(RBD.A());
        highlightPen = new Pen(highlightColor);
        accentPen = new Pen(HTC.A());
        textFont = new Font("simsun", 10.5f, FontStyle.Bold);
        // showPrimary starts false, so this assignment goes through OnChanged, but no handler can
        // be attached yet inside the constructor, so no event is seen.
        this.ShowPrimary = true;
        this.ShowSecondary = true;
    }

    public event EventHandler? Changed;

    public bool ShowSecondary
    {
        set
        {
            // Only ShowPrimary raises Changed; setting this property just stores the flag.
            showSecondary = value;
        }
        get
        {
            return showSecondary;
        }
    }

    public Pen HighlightPen => highlightPen;

    public Pen LinePen => linePen;

    public Pen AccentPen => accentPen;

    public Font TextFont => textFont;

    public int Spacing => spacing;

    public bool ShowPrimary
    {
        get
        {
            return showPrimary;
        }
        set
        {
            // Changed fires only on a real change; assigning the current value again raises
            // nothing.
            if (showPrimary != value)
            {
                showPrimary = value;
                OnChanged();
            }
        }
    }

    private void OnChanged()
    {
        if (this.Changed != null)
        {
            this.Changed(this, EventArgs.Empty);
        }
    }

    public void Draw(Graphics graphics)
    {
        if (showPrimary)
        {
            primaryPainter.B(graphics);
        }

        if (showSecondary)
        {
            secondaryPainter.B(graphics);
        }
    }

    public void Draw(OB draw)
    {
        if (showPrimary)
        {
            primaryPainter.C(draw);
        }

        if (showSecondary)
        {
            secondaryPainter.C(draw);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GBD.A(this);
    }

    private void Dispose(bool disposing)
    {
        // Guards repeated calls; disposed is set only on the disposing path, after the font and
        // pens have been passed on.
        if (this.disposed)
        {
            return;
        }

        if (disposing)
        {
            if (textFont != null)
            {
                TBD.A(textFont);
            }

            if (linePen != null)
            {
                AZC.A(linePen);
            }
            if (highlightPen != null)
            {
                AZC.A(highlightPen);
            }
            if (accentPen != null)
            {
                AZC.A(accentPen);
            }
            this.disposed = true;
        }
    }
}
