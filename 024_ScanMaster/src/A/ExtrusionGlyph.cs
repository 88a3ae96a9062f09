namespace A
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// One glyph of a text to extrude in 3D: its outlines, extruded together or only the first.
    /// </summary>
    internal class ExtrusionGlyph
    {
        public List<IxtadorPolyline> Outlines { get; } = new List<IxtadorPolyline>();

        public bool ExtrudeAsSingleUnit { get; set; }
    }
}
