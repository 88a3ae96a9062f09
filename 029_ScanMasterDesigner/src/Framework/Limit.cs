namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// The scan controller's beam limits the 2D canvas is sized from. The controller drives the
    /// beam with signed 16-bit values, so from the field's centre to its edge it reaches 32768
    /// bits on each axis; the project's X and Y factors give the bits per millimetre.
    /// </summary>
    public static class Limit
    {
        /// <summary>
        /// The beam's reach from the centre along X, in controller bits.
        /// </summary>
        public const float MAX_BEAM_X = 32768f;

        /// <summary>
        /// The beam's reach from the centre along Y, in controller bits.
        /// </summary>
        public const float MAX_BEAM_Y = 32768f;

        /// <summary>
        /// The X reach per inch: divided by the bits per millimetre it gives the reach in inches.
        /// </summary>
        internal const float MAX_BEAM_X_IN_INCH = MAX_BEAM_X / 25.4f;

        internal const float CM_PER_INCH = 2.54f;
    }
}
