using System;
using System.Text;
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
    }
}
