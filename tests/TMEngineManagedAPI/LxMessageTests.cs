using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LorneLor.LxMessageMain;
using TMEngineManagedAPI;
using Xunit;

namespace Tests.TMEngineManagedAPI
{
    public class LxMessageTests
    {
        [Fact]
        public void PacksRequestsAndChecksResponseLengths()
        {
            var msg = new L2Msg2 { messageType = MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG, gsb_loc = 2, functionID = 29, dataLength = 3, data = Encoding.ASCII.GetBytes("abc") };
            byte[] bytes = LxMessage.ToBytes(ref msg);
            Assert.Equal(23, bytes.Length);
            Assert.Equal(9u, BitConverter.ToUInt32(bytes, 0));
            Assert.Equal(2u, BitConverter.ToUInt32(bytes, 4));
            Assert.Equal("abc", Encoding.ASCII.GetString(bytes, 20, 3));

            var reply = new byte[24 + 2];
            BitConverter.GetBytes(7u).CopyTo(reply, 12);   // function
            BitConverter.GetBytes(2u).CopyTo(reply, 20);   // data length
            reply[24] = 0x5A;
            L2MsgResponse2 response = LxMessage.ToL2MsgResponse(reply);
            Assert.Equal(0u, response.L2Error);
            Assert.Equal(7u, response.functionID);
            Assert.Equal(new byte[] { 0x5A, 0 }, response.data);

            BitConverter.GetBytes(5u).CopyTo(reply, 20);   // declares more than was sent
            Assert.Equal(43u, LxMessage.ToL2MsgResponse(reply).L2Error);
            Assert.Equal(43u, LxMessage.ToL2MsgResponse(new byte[10]).L2Error);
        }

        [Fact]
        public void PacksOnlyTheDeclaredLengthOfAPreallocatedBuffer()
        {
            var msg = new L2Msg2 { messageType = MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG, functionID = 29, dataLength = 3, data = new byte[128 * 1024] };
            Encoding.ASCII.GetBytes("abc").CopyTo(msg.data, 0);
            byte[] bytes = LxMessage.ToBytes(ref msg);
            Assert.Equal(23, bytes.Length);
            Assert.Equal(3u, BitConverter.ToUInt32(bytes, 16));
        }

        [Fact]
        public void EngineCallsGoThroughTheRelay()
        {
            using (var relay = new LxRelay.Relay())
            {
                var lx = new LxMessage();
                Assert.Equal(0u, lx.connect("", "127.0.0.1", relay.Port - 6, 5));
                var spk = new TMSpk(lx);

                Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, spk.spk_set_syncDomain_name(0, "Line 3"));
                string name;
                Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, spk.spk_get_syncDomain_name(0, out name));
                Assert.Equal("Line 3", name);

                // Nothing stored for the versions: the engine's L2 error comes back to the caller.
                L2_VersionInfo info;
                Assert.Equal(0x29u, spk.spk_get_controller_info(0, out info));

                Assert.Equal(0u, lx.disconnect(5));
                Assert.Equal(LSIErrors.SYNCDOMAIN_CONNECTION_ERROR, spk.spk_get_syncDomain_name(0, out name));
            }
        }

        [Fact]
        public void RepliesAreReadAgainAfterLoggingInAnew()
        {
            using (var relay = new LxRelay.Relay())
            {
                var lx = new LxMessage();
                var spk = new TMSpk(lx);
                Assert.Equal(0u, lx.connect("", "127.0.0.1", relay.Port - 6, 5));
                Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, spk.spk_set_syncDomain_name(0, "Line 3"));
                Assert.Equal(0u, lx.disconnect(5));
                Thread.Sleep(100);

                Assert.Equal(0u, lx.connect("", "127.0.0.1", relay.Port - 6, 5));
                string name;
                Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, spk.spk_get_syncDomain_name(0, out name));
                Assert.Equal("Line 3", name);
                Assert.Equal(0u, lx.disconnect(5));
            }
        }

        [Fact]
        public void DspErrorsBeforeTheRingWrapsAreReadFromSlotZero()
        {
            using (var relay = new LxRelay.Relay())
            {
                var lx = new LxMessage();
                var spk = new TMSpk(lx);
                Assert.Equal(0u, lx.connect("", "127.0.0.1", relay.Port - 6, 5));
                uint[] ring = new uint[65];
                ring[0] = 3;   // write index: three errors logged, in slots 0..2
                ring[1] = 11; ring[2] = 22; ring[3] = 33;
                var msg = new L2Msg2 { messageType = MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG, gsb_loc = 1, functionID = LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_ERRORS, dataLength = 65 * 4, data = new byte[128 * 1024] };
                Buffer.BlockCopy(ring, 0, msg.data, 0, 65 * 4);
                L2MsgResponse2 resp;
                Assert.Equal(0u, lx.sendAndGetLxData(ref msg, out resp, 5));

                List<uint> errors;
                Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, spk.spk_get_dsp_error_codes(0, 1, out errors));
                Assert.Equal(new uint[] { 11, 22, 33 }, errors);
                Assert.Equal(0u, lx.disconnect(5));
            }
        }

        [Fact]
        public void ReplyWhoseHeaderArrivesInTwoPiecesIsRead()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = new Thread(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // Answers one read with "Line 3", in the relay's packet layout, but sends the
                    // first 16 bytes of the 32-byte header on their own.
                    NetworkStream stream = client.GetStream();
                    byte[] header = ReadExactly(stream, 32);
                    byte[] request = ReadExactly(stream, (int)BitConverter.ToUInt32(header, 28));
                    byte[] text = Encoding.ASCII.GetBytes("Line 3");
                    var answer = new MemoryStream();
                    foreach (uint word in new uint[] { 0, BitConverter.ToUInt32(request, 0), BitConverter.ToUInt32(request, 4), BitConverter.ToUInt32(request, 8), BitConverter.ToUInt32(request, 12), (uint)text.Length })
                        answer.Write(BitConverter.GetBytes(word), 0, 4);
                    answer.Write(text, 0, text.Length);
                    var packet = new MemoryStream();
                    packet.Write(Encoding.ASCII.GetBytes("LECt"), 0, 4);
                    packet.Write(BitConverter.GetBytes(1u), 0, 4);
                    packet.Write(new byte[] { 127, 0, 0, 1, 0, 0, 0, 0, 127, 0, 0, 1, 0, 0, 0, 0 }, 0, 16);
                    packet.Write(header, 24, 4);
                    packet.Write(BitConverter.GetBytes((uint)(8 + answer.Length)), 0, 4);
                    packet.Write(BitConverter.GetBytes(9u), 0, 4);
                    packet.Write(BitConverter.GetBytes((uint)answer.Length), 0, 4);
                    packet.Write(answer.ToArray(), 0, (int)answer.Length);
                    byte[] bytes = packet.ToArray();
                    stream.Write(bytes, 0, 16);
                    Thread.Sleep(200);
                    stream.Write(bytes, 16, bytes.Length - 16);
                    stream.Read(new byte[64], 0, 64);   // until the session logs out
                }
            }) { IsBackground = true };
            server.Start();

            var lx = new LxMessage();
            Assert.Equal(0u, lx.connect("", "127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port - 6, 5));
            string name;
            Assert.Equal(LSIErrors.SYNCDOMAIN_SUCCESSFUL, new TMSpk(lx).spk_get_syncDomain_name(0, out name));
            Assert.Equal("Line 3", name);
            Assert.Equal(0u, lx.disconnect(5));
            listener.Stop();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count; )
            {
                int now = stream.Read(data, read, count - read);
                if (now <= 0)
                    throw new EndOfStreamException();
                read += now;
            }
            return data;
        }
    }
}
