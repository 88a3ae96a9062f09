namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Bits of a DXF polyline's flag (group 70).
    /// </summary>
    internal enum DxfPolylineFlag
    {
        Closed = 1
    }
}
