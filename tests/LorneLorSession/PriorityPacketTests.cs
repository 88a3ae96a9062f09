using System;
using System.Linq;
using LorneLor.CommonLib.Protocol;
using Xunit;

namespace Tests.LorneLorSession
{
    public class PriorityPacketTests
    {
        [Fact]
        public void PicksThePriorityFromTheMsgId()
        {
            AtPriority oPriority = new AtPriority();
            Assert.Equal(PriorityIDs.InterlocksPolarity, oPriority.FromXML("<Data type='ServiceData'><Msg id='SetInterlockPolarity' config='1'/></Data>"));
            Assert.Equal(PriorityIDs.Flush, oPriority.FromXML("<Data type='ServiceData'><Msg id='Flush'/></Data>"));
            Assert.Equal(PriorityIDs.Unknown, oPriority.FromXML("<Data type='ServiceData'><Msg id='1125'/></Data>"));
            Assert.Equal(PriorityIDs.Unknown, oPriority.FromXML("<Data type='ServiceData'><Msg id='Flush'>"));
        }

        [Fact]
        public void DataRequestListsItsKeysAfterTheId()
        {
            AtDataRequest oRequest = new AtDataRequest();
            Assert.False(oRequest.FromXML("<Data type='ServiceData'><Msg id='DataRequest'/></Data>"));
            Assert.True(oRequest.FromXML("<Data type='ServiceData'><Msg id='DataRequest' keys='ab, c'/></Data>"));
            byte[] abyteExpected = BitConverter.GetBytes(1135).Concat(new byte[] { 2, 2, 0, (byte)'a', (byte)'b', 1, 0, (byte)'c' }).ToArray();
            Assert.Equal(abyteExpected, oRequest.ToBytes());
        }
    }
}
