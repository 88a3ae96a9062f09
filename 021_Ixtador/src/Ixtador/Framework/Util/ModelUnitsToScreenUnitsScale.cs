namespace Ixtador.Framework.Util
{
    /// <summary>
    /// The factor between the model units of shape data and the units it is shown in.
    /// </summary>
    public static class ModelUnitsToScreenUnitsScale
    {
        /// <summary>
        /// 1: shape data is kept in model units, and a text's TransformationMatrix already maps
        /// its data to them (as TextUtil.GetTransformMatrix and the exploder use it); the view
        /// scale is the canvas's own.
        /// </summary>
        public static float InverseOfModelUnitsToScreenUnitsScale()
        {
            return 1f;
        }
    }
}
