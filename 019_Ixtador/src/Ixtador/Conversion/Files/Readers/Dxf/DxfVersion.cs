namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// AutoCAD release a DXF file was written by, from its $ACADVER header variable.
    /// </summary>
    public enum DxfVersion
    {
        Unknown,
        R10,
        R11AndR12,
        R13,
        R14,
        AutoCad2000,
        AutoCad2004,
        AutoCad2007,
        AutoCad2010
    }
}
