namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Defaults of the hatching action.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>
        /// The gap of a hatch made without the pattern window: 0.1 drawing units, the
        /// conventional line spacing of a laser fill.
        /// </summary>
        internal const float DefaultHatchGap = 0.1f;
    }
}
