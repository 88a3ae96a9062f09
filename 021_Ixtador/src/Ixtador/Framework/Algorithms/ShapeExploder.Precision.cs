namespace Ixtador.Framework.Algorithms
{
    using Ixtador.Framework.Util;

    public sealed partial class ShapeExploder
    {
        /// <summary>
        /// The finest segmentation error a shape is exploded at: the precision of a length in
        /// drawing units.
        /// </summary>
        public const float MinimumCostGap = DefaultParameter.DefaultUnitPrecision;
    }
}
