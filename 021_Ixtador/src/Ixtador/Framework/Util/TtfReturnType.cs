namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Used in GetPolyPointsXxxx function. Used to identify what type of result is expected.
    /// </summary>
    public enum TtfReturnType
    {
        /// <summary>
        /// Names both what is returned and the order of the parts; OutlineAndHatch and
        /// HatchAndOutline return the same parts in a different order.
        /// </summary>
        OutlineOnly,
        HatchOnly,
        OffsetOnly,
        OutlineAndHatch,
        HatchAndOutline,
        OutlineOffsetHatch,
        /// <summary>
        /// TextUtil's names: the outline and hatch parts apart, and every part.
        /// </summary>
        DistinctHatchAndOutline = OutlineAndHatch,
        AllOutline = OutlineOffsetHatch,
        /// <summary>
        /// The simple text's output: CBN records (XYCode), ended by XYCode.XYCode_EOT.
        /// </summary>
        XYCodes = OutlineOffsetHatch + 1
    }
}
