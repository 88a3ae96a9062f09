namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// The scale between the viewport and the drawing, as the text manipulator reads it.
    /// </summary>
    internal static class ShapeTransformationHelper
    {
        /// <summary>
        /// The framework works in drawing units and has no viewport of its own, so a length in
        /// the viewport is the same length in the drawing.
        /// </summary>
        public static float ViewportScaleFactor()
        {
            return 1f;
        }
    }
}
