namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Record codes of the font engine's XY code output (TtfReturnType.XYCodes), which passes only
    /// between the managed code and the engine (Ixtador.Ttf.DLL). The output is CBN
    /// data of three-int records, as LogoUtil reads it, so XYCode_XY is its move record. EOT ends
    /// the stream: the ASCII end-of-transmission code, which is no CBN record.
    /// </summary>
    public static class XYCode
    {
        public const int XYCode_XY = LogoUtil.LogoMove;
        public const int XYCode_EOT = 0x04;
    }
}
