/*
 * Abstract base for scan commands: each subclass reports its ScanCommandType and writes and reads
 * its own binary layout.
 */
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public abstract class ScanCommand
    {
        public abstract ScanCommandType ScanCommandType { get; }
        public abstract void Serialize(BinaryWriter writer);
        public abstract void Deserialize(BinaryReader reader, float version);
    }

}
