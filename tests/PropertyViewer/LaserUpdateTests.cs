using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.PropertyViewer
{
    public class LaserUpdateTests
    {
        [Fact]
        public void APowerModulatedImagesSpeedFollowsItsFrequencyWhileALineKeepsItsOwn()
        {
            var polygon = new PolygonScanningHeadSettings();
            var unit = new Unit(UnitType.Millimeter);
            var image = new IxtadorImage { Extender = new PropertyExtender() };
            image.Extender.RegisterProperty(ImageProperties.ImagePropertiesPropertyName, new ImageProperties
            {
                PixelModulation = PixelModulation.Power,
                RasterScanningDirection = RasterScanningDirection.LeftToRight,
                DpiVertical = 254
            });
            var laser = new LaserProperties { ModulationFrequency = 20, MarkingSpeed = 1, JumpSpeed = 7, DutyCycleOne = 40, DutyCycleTwo = 10 };

            ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(image, laser, polygon, unit);

            // A pixel every 50 microseconds (20 kHz) at 10 pixels a millimetre: 2000 mm/s.
            Assert.Equal(2000f, laser.MarkingSpeed, 1);
            Assert.Equal(20f, laser.ModulationFrequency);
            Assert.Equal(7f, laser.JumpSpeed);
            Assert.Equal(40f, laser.DutyCycleTwo);

            var line = ShapeFactory.CreateShape(IxtadorShapeType.Line);
            laser.MarkingSpeed = 1;
            ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(line, laser, polygon, unit);
            Assert.Equal(1f, laser.MarkingSpeed);
        }
    }
}
