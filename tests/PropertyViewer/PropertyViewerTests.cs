using System;
using System.IO;
using System.Linq;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.ViewModel.Wobble;
using WelveVex.ScanDevice.Base;
using Xunit;
using MarkingOrder = Ixtador.Framework.MarkingOrder;

namespace Tests.PropertyViewer
{
    public class PropertyViewerTests
    {
        private static LaserSettings Laser(float frequencyMin, float frequencyMax)
        {
            var settings = new LaserSettings();
            settings.Config.MinMax.FrequencyMin = frequencyMin;
            settings.Config.MinMax.FrequencyMax = frequencyMax;
            settings.Config.MinMax.DutyCycleMin = 10;
            settings.Config.MinMax.DutyCycleMax = 90;
            return settings;
        }

        [Fact]
        public void LaserPropertyLimitsFollowTheLaserAndTheUnit()
        {
            var config = new LaserPropertiesUIConfig();
            config.Update(Unit.Millimeters, Laser(20, 100000));

            Assert.Equal(20, config.Frequency.Min);
            Assert.Equal(1f / 100000, config.PulsePeriod.Min, 6);
            Assert.Equal(1f / 20, config.PulsePeriod.Max, 6);
            Assert.Equal(1f / 100000 * 10 / 100, config.PulseWidth1.Min, 8);
            Assert.Equal(1f / 20 * 90 / 100, config.PulseWidth2.Max, 6);
            Assert.Equal(100000f * 25.4f / 1000, config.MarkSpeed.Max, 2);
            Assert.Equal(100f, config.MarkSpeed.Min);
            Assert.True(config.MarkSpeed.CanSetMaximum);
            Assert.False(config.CWMode.CanSetMinimum);
            // Millimetres are not custom units: the wobble widths stay in millimetres.
            Assert.Equal(WobbleConstants.LissajousXWidthMaxInMM, config.LissajousWobbleXWidth.Max);
            Assert.Equal(WobbleConstants.LissajousDefaultXWidthInMM, config.LissajousWobbleYWidth.Value);
            Assert.Equal(WobbleConstants.TableWobbleXDefaultFreqInHz, config.TableWobbleXFrequency.Value);
        }

        [Fact]
        public void CustomUnitsScaleTheWobbleWidthsAndAZeroFrequencyGivesNoPeriod()
        {
            var config = new LaserPropertiesUIConfig();
            // 2000 units an inch: the scaling factor is 2.
            config.Update(new Unit(UnitType.Custom, 2000f, "units"), Laser(0, 50000));

            Assert.Equal(WobbleConstants.LissajousXWidthMaxInMM / 2, config.LissajousWobbleXWidth.Max, 5);
            Assert.Equal(WobbleConstants.LissajousDefaultXWidthInMM / 2, config.LissajousWobbleXWidth.Value, 5);
            Assert.Equal(WobbleConstants.CircularDefaultThicknessInMM / 2, config.CircularThickness.Value, 5);
            Assert.Equal(100000f * 2, config.JumpSpeed.Max, 1);
            Assert.Equal(0f, config.PulsePeriod.Max);
            Assert.Equal(0f, config.PulseWidth1.Max);

            config.UpdateCircularWobbleSecondParamLimits(0.1f, 0.5f);
            Assert.Equal(0.5f, config.CircularOverlap.Max);
            Assert.Equal(0.2f, config.CircularOverlap.Value);
        }

        [Fact]
        public void AddingAWobbleNeedsANameNotYetTaken()
        {
            var addWobble = new RWobbleAddViewModel();
            addWobble.WobbleNameList.Add("Spiral");
            Assert.Equal(new[] { "Predefined", "Custom", "Circular" }, addWobble.WobbleTypes);
            Assert.False(addWobble.EnableOkButton);

            addWobble.WobbleName = "Spiral";
            Assert.False(addWobble.EnableOkButton);
            addWobble.WobbleName = "spiral";
            Assert.True(addWobble.EnableOkButton);
            // An emptied name disables the button.
            addWobble.WobbleName = string.Empty;
            Assert.False(addWobble.EnableOkButton);
        }

        [Fact]
        public void MarkingOrderChoicesKeepTheirOrderAndValues()
        {
            var comboBox = new ComboBoxEx();
            BarcodePropertyUtil.FillMarkingOrderTypesComboBox(comboBox);

            var items = comboBox.Items.Cast<DevComponents.DotNetBar.ComboBoxItem>().ToList();
            Assert.Equal(new object[] { MarkingOrder.HatchBeforeOutline, MarkingOrder.HatchOnly, MarkingOrder.OutlineBeforeHatch, MarkingOrder.OutlineOnly },
                items.Select(item => item.Tag));
            Assert.All(items, item => Assert.False(string.IsNullOrEmpty(item.Text)));
        }

        [Fact]
        public void BarHeightOfALinearBarcodeFollowsItsHeightRatio()
        {
            var linear = new LinearBarcodeSettings { Height = 10f, HeightRatio = 0.5f };
            Assert.Equal(5f, BarcodePropertyUtil.GetBarcodeBarHeight(linear));

            var qrCode = new QRCodeSettings { Height = 10f };
            Assert.Equal(10f, BarcodePropertyUtil.GetBarcodeBarHeight(qrCode));
            // Only linear barcodes are resized.
            BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(qrCode);
            Assert.Equal(10f, qrCode.Height);
        }

        [Fact]
        public void TheMaterialLibraryIsCreatedOnceAndReadBack()
        {
            string profileFolder = ApplicationFolders.ProfileFolder;
            string folder = Path.Combine(Path.GetTempPath(), "propview-" + Guid.NewGuid().ToString("N"));
            try
            {
                ApplicationFolders.ProfileFolder = folder;
                var created = new ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.LaserProfileViewer();
                Assert.Empty(created.LaserProfileLibrary.MaterialList);

                created.LaserProfileLibrary.MaterialList.Add("Steel");
                created.LaserProfileLibrary.XmlSerialize(Path.Combine(folder, "MaterialLibrary.xml"));
                var read = new ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.LaserProfileViewer();
                Assert.Equal(new[] { "Steel" }, read.LaserProfileLibrary.MaterialList);
            }
            finally
            {
                ApplicationFolders.ProfileFolder = profileFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
