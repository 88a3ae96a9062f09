using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.Raster;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    public class RasterLineReaderTests
    {
        [Fact]
        public void ALeftToRightRasterIsScannedFromItsLeftmostLine()
        {
            var command = new RasterScanCommand
            {
                Location = new Point3D(0, 0, 0),
                Width = 3,
                Height = 2,
                DotsPerUnitLengthHorizontal = 1,
                DotsPerUnitLengthVertical = 1,
                RasterScanningDirection = RasterScanningDirection.LeftToRight,
                RawImageData = new byte[3 * 2 * 2]
            };
            var reader = new RawImageLineReader(command);
            reader.Reset();

            var lineXs = new List<float>();
            while (reader.NextLine())
                lineXs.Add(reader.StartPoint.X);
            Assert.Equal(new[] { 0f, 1.5f, 3f }, lineXs);
        }
    }
}
