namespace Ixtador.Framework.Hatch
{
    /// <summary>
    /// Changes applied to hatch patterns read from rtf text.
    /// </summary>
    public static class HatchManager
    {
        /// <summary>
        /// Sets the direction a helix or offset hatch runs in: reversed runs from the inside out.
        /// </summary>
        public static void ReversePatternDirection(HatchPattern pattern, bool reverse)
        {
            if (pattern is HatchPatternHelix helix)
            {
                helix.HelixStyle = reverse ? HelixStyle.InwardToOut : HelixStyle.OutToInward;
            }
            else if (pattern is HatchPatternOffset offset)
            {
                offset.OffsetStyle = reverse ? HatchOffsetStyle.InwardToOut : HatchOffsetStyle.OutToInward;
            }
        }
    }
}
