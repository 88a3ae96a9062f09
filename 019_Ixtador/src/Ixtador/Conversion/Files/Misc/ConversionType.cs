namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// Whether a file conversion component reads or writes its format.
    /// </summary>
    public enum ConversionType
    {
        Read,
        Write
    }
}
