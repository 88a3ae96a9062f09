namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Defaults of the hatching action.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>
        /// The gap of a hatch made without the pattern window. Nothing fixes it; 0.1 drawing
        /// units is the conventional line spacing of a laser fill.
        /// </summary>
        internal const float DefaultHatchGap = 0.1f;
    }
}
