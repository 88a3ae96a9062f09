using System;
using System.Net;
using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using Xunit;

namespace Tests.LorneLorCommonLib
{
    public class ConfigTests
    {
        [Fact]
        public void LensConfigRoundTripsThroughXmlAndPacket()
        {
            var lens = new LensConfigData { LensName = "F-Theta 163", KFactor = 812.5f, YKFactor = 790f, Table2XOffset = -40 };

            var fromXml = new LensConfigData();
            fromXml.FromXML(lens.ToXML());
            Assert.True(lens.Equals(fromXml));
            Assert.Equal(790f, fromXml.YKFactor);

            // The UTF-16 name sits in a 256-byte slot: only the name comes back, not the padding.
            Assert.Equal(343, lens.ToBytes().Length);
            var fromBytes = new LensConfigData(lens.ToBytes());
            Assert.Equal(812.5f, fromBytes.KFactor);
            Assert.Equal("F-Theta 163", fromBytes.LensName);
            Assert.Equal(-40, fromBytes.Table2XOffset);
        }

        [Theory]
        [InlineData(1023.75f, 990.5f, 640.25f, 1)]
        [InlineData(812f, 790.125f, 500f, 0)]
        public void LensFileReadsBackItsKFactorsAnd3DMode(float k, float yk, float zk, int zMode)
        {
            string path = System.IO.Path.GetTempFileName();
            new LensConfigData { LensName = "F-Theta 254", KFactor = k, YKFactor = yk, ZKFactor = zk, ZMode = (short)zMode, FocalLength = 254 }.ToFile(path);

            var back = new LensConfigData(path);
            System.IO.File.Delete(path);
            Assert.Equal(new[] { k, yk, zk }, new[] { back.KFactor, back.YKFactor, back.ZKFactor });
            Assert.Equal(zMode, (int)back.ZMode);
            Assert.Equal(254, back.FocalLength);
        }

        [Fact]
        public void ControlConfigPacketKeepsAsciiFileNames()
        {
            var control = new ControlConfigData { CorrFile2 = "Head2.xml", LensFile = "Lens.xml" };
            var back = new ControlConfigData(control.ToBytes());
            Assert.Equal("Head2.xml", back.CorrFile2);
            Assert.Equal("Lens.xml", back.LensFile);
            Assert.Equal("SMCCorr1", back.CorrFile1);
        }

        [Fact]
        public void AdminConfigReadsBackTheLogFileItWrote()
        {
            var back = new AdminConfigData();
            back.FromXML(new AdminConfigData { LogFile = "/Disk/SMC/api.log" }.ToXML());
            Assert.Equal("/Disk/SMC/api.log", back.LogFile);
        }

        [Fact]
        public void SyncMasterConfigReadsBackAnEmptyVersionAndAHighPort()
        {
            var back = new SyncMasterConfigData();
            back.FromXML(new SyncMasterConfigData { Port = 40000 }.ToXML());
            Assert.Equal("", back.VersionNumber);
            Assert.Equal(40000, back.Port);
        }

        [Fact]
        public void ReaderRejectsXmlOfAnotherType()
        {
            string lensXml = new LensConfigData().ToXML();
            Assert.Throws<FormatException>(() => new UserConfigReader().FromXML(lensXml));
        }

        [Fact]
        public void ServerAdvertRoundTripsAndChecksItsHeader()
        {
            var ad = new ServerAdPacket { Address = IPAddress.Parse("127.0.0.1"), Opcode = 7, PacketCount = 2, Data = new byte[] { 1, 2, 3 }, DataSize = 3 };
            byte[] bytes = ad.ToBytes();

            var back = new ServerAdPacket(bytes);
            Assert.Equal(IPAddress.Parse("127.0.0.1"), back.Address);
            Assert.Equal(7u, back.Opcode);
            Assert.Equal((ushort)2, back.PacketCount);
            Assert.Equal(new byte[] { 1, 2, 3 }, back.Data);

            bytes[0] = (byte)'X';
            Assert.Null(new ServerAdPacket(bytes).Address);

            var truncated = new byte[bytes.Length - 1];
            Array.Copy(ad.ToBytes(), truncated, truncated.Length);
            Assert.Throws<ArgumentException>(() => new ServerAdPacket(truncated));
        }

        [Fact]
        public void CorrectionTableRoundTripsAndReadsRev2Parameters()
        {
            var table = new CorrTableData();
            table.FromXML("<Data type=\"CorrTableData\" rev=\"1.0\"><x-axis>1,4</x-axis><y-axis>2,5</y-axis><z-axis>3,6</z-axis></Data>");
            Assert.Equal(2, table.TotalPoints);

            var back = new CorrTableData();
            back.FromXML(table.ToXML());
            Assert.True(table.Equals(back));
            Assert.Equal(6, back.CorrectOffsets[1].Z);

            var rev2 = new CorrTableReader();
            rev2.FromXML("<Data type=\"CorrTableData\" rev=\"2.3\"><TableParams><Configuration><ActuatorUnits>bits-20</ActuatorUnits></Configuration>"
                + "<HeadParameters><XtoYMirrorDist-mm>15</XtoYMirrorDist-mm></HeadParameters>"
                + "<mmToActuatorSpaceTransform><Xx>1000</Xx><Yy>1001</Yy><Dx>12</Dx></mmToActuatorSpaceTransform></TableParams>"
                + "<x-axis>7,8,9,10</x-axis><y-axis>0,0,0,0</y-axis><z-axis></z-axis>"
                + "<SupplementalLayers><Layer ZOffset=\"1\"><x-axis>1,1,1,1,1,1</x-axis></Layer></SupplementalLayers></Data>");
            Assert.Equal(ActuatorUnits.bits20, rev2.CorrTableActuatorUnits);
            Assert.Equal(15, rev2.XYMirrorDistInMm);
            Assert.Equal(1001f, rev2.YKFactor);
            Assert.Equal(12f, rev2.XOffset);
            Assert.Equal(4, rev2.TotalPoints);
            Assert.Equal(10, rev2.CorrectOffsets[3].X);
        }

        [Fact]
        public void TransformedTableIsPackedForTheController()
        {
            var table = new CorrTableReader();
            table.FromXML("<Data type=\"CorrTableData\"><x-axis>0,0,0,0</x-axis><y-axis>0,0,0,5</y-axis></Data>");
            var shiftAndDouble = new Matrix();
            shiftAndDouble.SetMatrix(new double[] { 2, 0, 0, 2, 10, 0 });

            CorrTableReader moved = table.TransformTable(table, shiftAndDouble);

            // 2x2 grid over the 16-bit range: point 3 sits at (32768, 32768) and has Y offset 5.
            Assert.Equal(32768 + 10, moved.CorrectOffsets[3].X);
            Assert.Equal(32768 + 10, moved.CorrectOffsets[3].Y);
            Assert.Equal(5, table.CorrectOffsets[3].Y);

            byte[] packet = new byte[moved.TotalPoints * 3 * 8];
            int size, bin = 0, points;
            moved.ProcessCorrectionData(moved, ref packet, out size, ref bin, out points);
            Assert.Equal(96, size);
            Assert.Equal(32768 + 10, BitConverter.ToDouble(packet, 3 * 24 + 8));
        }
    }
}
