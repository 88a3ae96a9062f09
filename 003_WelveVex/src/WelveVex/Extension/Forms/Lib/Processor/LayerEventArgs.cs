/*
 * Event data carrying one layer, fixed at construction and exposed read-only.
 */
using WelveVex.Extension.Shapes;
using System;

namespace WelveVex.Extension.Forms.Lib.Processor;

internal class LayerEventArgs : EventArgs
{
    private Layer layer;

    public LayerEventArgs(Layer layer)
    {
        this.layer = layer;
    }

    public Layer Layer => layer;
}
