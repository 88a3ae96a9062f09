/*
 * Extends the empty FileInformation base with a DXF version string, stored as given.
 */
namespace Ixtador.Conversion.Files.Readers.Dxf
{
    public sealed class DxfFileInformation : FileInformation
    {
        private string dxfFileVersion;

        public DxfFileInformation()
        {

        }

        public string FileVersion
        {
            get { return this.dxfFileVersion; }
            set { this.dxfFileVersion = value; }
        }
    }
}
