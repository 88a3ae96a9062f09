namespace Ixtador.Conversion.Files.Readers.GCode
{
    /// <summary>
    /// enumeration for describing g commands internal values
    /// </summary>
    internal enum GCommand
    {
        /// <summary>
        /// rapid positioning command
        /// </summary>
        CmdRapidPos = 0,

        /// <summary>
        /// linear interpolation command
        /// </summary>
        CmdLinearIntpol = 1,

        /// <summary>
        /// circular interpolation command
        /// </summary>
        CmdCircularIntPol = 2
    };
}
