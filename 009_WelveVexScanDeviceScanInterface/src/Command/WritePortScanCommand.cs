/*
 * Holds a port number and a value to write to it, stored as two 32-bit integers in that order.
 */
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    /// <summary>
    /// Write Port
    /// </summary>
    public class WritePortScanCommand : ScanCommand
    {
        #region private fields
        private int port;
        private int value;
        #endregion

        #region properties
        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // this.value is needed because the setter's implicit parameter is also named value
                // and would otherwise shadow the field.
                this.value = value;
            }
        }
        #endregion

        #region overriden method

        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.WritePort;
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(port);
            writer.Write(value);
        }

        public override void Deserialize(BinaryReader reader, float version)
        {
            // Records at 31.05 and below, and from 32.0 up to but not including 32.02, start with
            // one extra 32-bit value that is skipped. Later ones begin with the port, which is the
            // layout Serialize writes.
            if(version <= 31.05f || (version >= 32f && version < 32.02f))
            {
                reader.ReadInt32();
                port = reader.ReadInt32();
                value = reader.ReadInt32();
            }
            else
            {
                port = reader.ReadInt32();
                value = reader.ReadInt32();
            }
        }
        #endregion
    }
}
