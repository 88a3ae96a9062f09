namespace Ixtador.Forms.Editors
{
    /// <summary>
    /// The surface the text editor draws on, in view units. Colours are the editor's colour
    /// indexes. Glyphs are the font engine's XY code records (see <see cref="DrawGlyphs"/>).
    /// </summary>
    internal interface ITextEditorGraphics
    {
        void BeginGuides();

        void EndGuides();

        void BeginSelection();

        void EndSelection();

        void SetLineWidth(int width);

        void DrawLine(int color, float x1, float y1, float x2, float y2);

        /// <summary>Fills the rectangle with corners (x1, y1) and (x2, y2).</summary>
        void FillRectangle(int color, float x1, float y1, float x2, float y2);

        /// <summary>
        /// Draws XY code records of four values, positions divided by scale: 40 moves the pen
        /// by (dx, dy), 41 draws a segment by (dx, dy), 466 draws a point, 42 an arc.
        /// </summary>
        void DrawGlyphs(int color, int[] glyphs, float scale);
    }
}
