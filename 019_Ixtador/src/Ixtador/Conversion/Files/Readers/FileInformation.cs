/*
 * Empty base type for per-format file details such as DxfFileInformation.
 */
namespace Ixtador.Conversion.Files.Readers
{
    public class FileInformation
    {
        public FileInformation()
        {

        }
    }
}
