namespace Ixtador.Conversion.Files.Readers.Metafile
{
    /// <summary>
    ///  describes PenStyle
    /// </summary>
    internal enum PenStyle
    {
        /// <summary>
        /// ps cosmetic
        /// </summary>
        PsCosmetic = 0x00000000,

        /// <summary>
        /// ps end cap round
        /// </summary>
        PsEndCapRound = 0x00000000,

        /// <summary>
        /// ps join round
        /// </summary>
        PsJoinRound = 0x00000000,

        /// <summary>
        /// ps solid
        /// </summary>
        PsSolid = 0x00000000,

        /// <summary>
        /// ps dash
        /// </summary>
        PsDash = 0x00000001,

        /// <summary>
        /// ps dot
        /// </summary>
        PsDot = 0x00000002,

        /// <summary>
        /// ps dash dot
        /// </summary>
        PsDashDot = 0x00000003,

        /// <summary>
        /// ps dash dot dot
        /// </summary>
        PsDashDotDot = 0x00000004,

        /// <summary>
        /// ps null
        /// </summary>
        PsNull = 0x00000005,

        /// <summary>
        /// ps inside frame
        /// </summary>
        PsInsideFrame = 0x00000006,

        /// <summary>
        /// not supported
        /// </summary>
        PsUserStyle = 0x00000007,

        /// <summary>
        /// not supported
        /// </summary>
        PsAlternate = 0x00000008,

        /// <summary>
        /// ps end cap square
        /// </summary>
        PsEndCapSquare = 0x00000100,

        /// <summary>
        /// ps end cap flat
        /// </summary>
        PsEndCapFlat = 0x00000200,

        /// <summary>
        /// ps join bevel
        /// </summary>
        PsJoinBevel = 0x00001000,

        /// <summary>
        /// ps join_miter
        /// </summary>
        PsJoinMitter = 0x00002000,

        /// <summary>
        /// ps geometric
        /// </summary>
        PsGeometric = 0x00010000
    }
}
