using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Enums;
using Ixtador.Framework.Shapes;

namespace A
{
    /// <summary>
    /// Draws the scan images (TrayCellImageShape) of the tray cell editor's canvas as their shapes; the canvas
    /// draws every other shape itself.
    /// </summary>
    internal class TrayCellImageDrawHandler : IShapeDrawCustom
    {
        public bool CustomDrawSupported(IxtadorShape shape)
        {
            try
            {
                return shape is TrayCellImageShape;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shape);
                throw;
            }
        }

        public void DrawShapeWithShapeColors(IxtadorShape shape, CanvasDrawingMode drawingMode, IShapeDraw graphics)
        {
            try
            {
                foreach (IxtadorShape member in ((TrayCellImageShape)shape).Shapes)
                {
                    graphics.DrawShapesWithShapeColors(member);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, drawingMode, graphics);
                throw;
            }
        }

        public void DrawShape(IxtadorShape shape, CanvasDrawingMode drawingMode, IShapeDraw graphics)
        {
            try
            {
                graphics.DrawShapes(((TrayCellImageShape)shape).Shapes);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, drawingMode, graphics);
                throw;
            }
        }
    }
}
