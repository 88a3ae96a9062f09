namespace Ixtador.Conversion.Files.Readers.GCode
{
    /// <summary>
    /// Motion mode of the G-code program, kept for coordinates that follow without a G word:
    /// rapid positioning (G00) or linear interpolation (G01).
    /// </summary>
    internal enum MotionMode
    {
        Rapid,
        Linear
    }
}
