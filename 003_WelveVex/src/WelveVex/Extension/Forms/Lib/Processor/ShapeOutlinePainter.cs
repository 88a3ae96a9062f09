/*
 * Draws a cached set of outline shapes derived from the canvas layers, rebuilding that cache
 * lazily on the first Draw and after Invalidate. Nothing is drawn until Enabled is set to true,
 * since enabled starts false.
 */
using A;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Controls;
using WelveVex.Extension.Shapes;
using System.Collections.Generic;

namespace WelveVex.Extension.Forms.Lib.Processor;

internal class ShapeOutlinePainter
{
    private bool needsRebuild;
    private bool enabled;
    private CanvasControl canvas;
    private List<ShapeBase> outlineShapes;

    public ShapeOutlinePainter(CanvasControl canvas)
    {
        this.canvas = canvas;
        this.outlineShapes = new List<ShapeBase>();
        needsRebuild = true;
    }

    internal bool Enabled
    {
        set
        {
            enabled = value;
        }
    }

    private void RebuildShapes()
    {
        // Clearing first makes each rebuild replace the cache instead of appending to it; layers
        // and their shapes are walked in stored order, and hidden shapes or types other than
        // polyline and circle add nothing.
        outlineShapes.Clear();
        IList<Layer> layers = ZWC.A(canvas).Layers;
        for (int i = 0; i < layers.Count; i++)
        {
            IList<ShapeBase> list = layers[i].Shapes;
            for (int j = 0; j < list.Count; j++)
            {
                ShapeBase shapeBase = list[j];
                if (shapeBase.Visible)
                {
                    if (shapeBase.ShapeType == ShapeType.PolylineShape)
                    {
                        IList<ShapeBase> list2 = VBD.A((Polyline)shapeBase);
                        // A null result means this polyline contributes no outline shapes; the
                        // circle branch below skips a null result the same way.
                        if (list2 != null)
                        {
                            outlineShapes.AddRange(list2);
                        }
                    }
                    else if (shapeBase.ShapeType == ShapeType.Circle)
                    {
                        Circle circle = UBD.A((Circle)shapeBase);
                        if (circle != null)
                        {
                            outlineShapes.Add(circle);
                        }
                    }
                }
            }
        }
    }

    public void Invalidate()
    {
        // While disabled the flag is left as it is, so calls made then do not mark the cache
        // stale.
        if (enabled)
        {
            needsRebuild = true;
        }
    }

    public void Draw(ICanvasDraw draw)
    {
        if (!this.enabled)
        {
            return;
        }

        if (this.needsRebuild)
        {
            this.RebuildShapes();
            // Cleared only after the rebuild returns, so if RebuildShapes throws, the next Draw
            // tries again.
            this.needsRebuild = false;
        }


        YBD.A(draw);
        XBD.A(draw, JZC.A(1, -1, 2, -1));
        TYB.A(draw, this.outlineShapes);
        WBD.A(draw);
    }
}
