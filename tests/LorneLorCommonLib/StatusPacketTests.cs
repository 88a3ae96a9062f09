using System;
using System.Text;
using LorneLor.CommonLib.Protocol;
using Xunit;

namespace Tests.LorneLorCommonLib
{
    public class StatusPacketTests
    {
        [Fact]
        public void StatusFromAVersion2PacketReadsBackFromItsOwnBytes()
        {
            // Version 2 layout: 20-byte version slot, 16-bit positions, 4-byte DIO.
            byte[] packet = new byte[20 + 2 + 8 + 4 + 2 + 2 + 4 + 2 + 4];
            Encoding.ASCII.GetBytes("StreamVersion=2").CopyTo(packet, 0);
            BitConverter.GetBytes((short)-1234).CopyTo(packet, 22);
            BitConverter.GetBytes(0x12345678u).CopyTo(packet, 38);
            BitConverter.GetBytes(77).CopyTo(packet, 44);

            var status = new StatInfoData(new StatInfoData(packet).ToBytes());

            Assert.Equal(-1234, status.XPosition);
            Assert.Equal(0x12345678u, status.CurrentDIO);
            Assert.Equal(77, status.JobDataCounter);
        }
    }
}
