/*
 * Describes a wait on an I/O port for a trigger of a given polarity, with wait and debounce times,
 * and stores it as four 32-bit integers. Deserialize also reads an older, longer layout used at
 * version 31.05 and below and from 32.0 up to but not including 32.02.
 */
using System.IO;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class WaitForIOScanCommand : ScanCommand
    {
        #region properties

        public WaitForIOPort Port
        {
            get;
            set;
        }

        public WaitForIOTriggerPolarity TriggerPolarity
        {
            get;
            set;
        }

        public int DebounceTime
        {
            get;
            set;
        }

        public int WaitTime
        {
            get;
            set;
        }
        #endregion

        #region overriden methods
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.WaitForIO;
            }
        }

        /// <summary>
        /// Writes wait time before debounce time, the reverse of their declaration order. Only the
        /// newer four-integer layout is produced.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write((int)Port);
            writer.Write((int)TriggerPolarity);
            writer.Write(WaitTime);
            writer.Write(DebounceTime);
        }

        public override void Deserialize(BinaryReader reader, float version)
        {
            // The older layout puts two strings and two integers between the port and the trigger
            // type; they are read only to move past them. For example, 31.05 and 32.01 take this
            // branch, while 31.06 and 32.02 do not.
            if(version <= 31.05f || (version >= 32f && version < 32.02f))
            {
                int port = reader.ReadInt32();
                reader.ReadString();
                reader.ReadInt32();
                reader.ReadInt32();
                reader.ReadString();
                int triggerType = reader.ReadInt32();
                Port = (WaitForIOPort)port;
                TriggerPolarity = (WaitForIOTriggerPolarity)triggerType;
                WaitTime = reader.ReadInt32();
                DebounceTime = reader.ReadInt32();
            }
            else
            {
                Port = (WaitForIOPort)reader.ReadInt32();
                TriggerPolarity = (WaitForIOTriggerPolarity)reader.ReadInt32();
                WaitTime = reader.ReadInt32();
                DebounceTime = reader.ReadInt32();
            }
        }
        #endregion
    }
}
