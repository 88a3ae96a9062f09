using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using LorneLor.CommonLib.Protocol;
using Tests.LorneLorSession;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.ScanInterface;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// The SMC device's requests to the controller stand-in through the session's priority
    /// messages: its registers and calibration factors as the status the device manager reads, the
    /// clock, data requests, script commands, interlocks, resets and scan head messages, and the
    /// marking mode and correction tables of its control configuration.
    /// </summary>
    [Collection("Controller")]
    public class SMCRequestTests
    {
        private readonly ControllerFixture m_oFixture;

        public SMCRequestTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        /// <summary>Reads until done says so, 10 s at most.</summary>
        internal static T Until<T>(Func<T> read, Func<T, bool> done, [CallerLineNumber] int line = 0)
        {
            T value = read();
            for (int i = 0; i < 100 && !done(value); i++)
            {
                Thread.Sleep(100);
                value = read();
            }
            Assert.True(done(value), "still waiting at line " + line);
            return value;
        }

        [Fact]
        public void StatusComesFromTheControllersRegistersOnlyWhenAskedFor()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                controller.Inputs = 0x3;
                controller.Outputs = 0x8;
                controller.GSBStatus = 0x7;
                controller.Motf1Position = -56;
                controller.CalFactors[0] = 100;
                controller.CalFactors[1] = 50;
                controller.Position[0] = 1000;
                controller.Position[1] = -500;
                device.OnDeviceStatusUpdating(DeviceStatusCategories.ConnectionStatus | DeviceStatusCategories.DigitalInputStatus | DeviceStatusCategories.LaserPositionStatus);

                Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => device.DigitalInputStatus[i].PinValue).ToArray());
                Assert.True(device.DigitalOutputStatus[3].PinValue);
                Assert.Equal(7u, device.GSBGalvoStatus);
                Assert.Equal(-56, device.MOTF1Position);
                Assert.Equal(new[] { 10f, -10f, 0f }, new[] { device.LaserPositionStatus.X, device.LaserPositionStatus.Y, device.LaserPositionStatus.Z });
                Assert.Equal(100f, device.GetDeviceConfigurationData().XFactor);

                controller.Inputs = 0;
                device.OnDeviceStatusUpdating(DeviceStatusCategories.ConnectionStatus | DeviceStatusCategories.ScanningStatus);
                Assert.True(device.DigitalInputStatus[0].PinValue);
            }
            finally
            {
                controller.CalFactors[0] = controller.CalFactors[1] = 500;
                device.Disconnect();
            }
        }

        [Fact]
        public void AWatchedInputRaisesTheStatusChangeOnTheEdgeAskedFor()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                int changes = 0;
                device.StatusChanged += (sender, e) => changes++;
                Assert.Equal(9u, device.EnableFastIOMonitoring("Start", true, true));
                Assert.Equal(0u, device.EnableFastIOMonitoring("UserIn2", true, false));
                foreach (int inputs in new[] { 0, 2, 2, 0 })
                {
                    controller.Inputs = inputs;
                    device.OnDeviceStatusUpdating(DeviceStatusCategories.None);
                }
                Assert.Equal(1, changes);
            }
            finally
            {
                device.Disconnect();
            }
        }

        [Fact]
        public void ClockAndDataRequestsAnswerWithoutHoldingTheSessionsNextRequest()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                controller.ClockOffset = TimeSpan.FromDays(-3);
                Assert.Equal(0u, device.SetControllerTime());
                Until(() => controller.ClockOffset, offset => Math.Abs(offset.TotalSeconds) < 5);

                Stopwatch watch = Stopwatch.StartNew();
                Assert.Equal(controller.Name, device.GetDeviceInternalInformation("Name"));
                Assert.Equal(500f, device.GetDeviceConfigurationData().XFactor);
                Assert.True(watch.Elapsed.TotalSeconds < 5);
                device.SetDeviceInternalInformation("Name", "Line 2");
                Assert.Equal("Line 2", device.GetDeviceInternalInformation("Name"));
            }
            finally
            {
                device.Disconnect();
            }
        }

        [Fact]
        public void CommandsInterlocksResetsAndScanHeadMessagesReachTheController()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                while (controller.Commands.TryDequeue(out _)) { }
                Assert.Equal(0u, device.SendCommand("MessageBoxResult", new[] { "1", "OK" }));
                Assert.Equal(new[] { "MessageBoxResult", "1", "OK" }, Until(() => { string[] command; return controller.Commands.TryDequeue(out command) ? command : null; }, command => command != null));

                controller.TrippedInterlocks = 0xF;
                Assert.Equal(0u, device.ClearInterlock("Interlock2"));
                Until(() => controller.TrippedInterlocks, tripped => tripped == 0xD);
                Assert.Equal(0u, device.ClearInterlock("Estop"));
                Until(() => controller.TrippedInterlocks, tripped => tripped == 0);

                controller.Jobs.Enqueue(new byte[4]);
                Assert.Equal(0u, device.ResetController());
                Assert.Equal(DeviceScanningStatus.NotScanning, device.ScanningStatus);
                Until(() => controller.Jobs.IsEmpty, empty => empty);

                int restarts = controller.ScannerRestarts;
                Assert.Equal(0u, device.ResetScanners());
                Assert.Equal(restarts + 1, controller.ScannerRestarts);
                Assert.Equal("1.0", device.GetScannerInfo(0));
                Assert.Equal(string.Empty, device.GetScannerInfo(5));
            }
            finally
            {
                device.Disconnect();
            }
        }

        [Fact]
        public void MarkingModeAndCorrectionTablesAreTheControlConfigurations()
        {
            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                Assert.Equal(0u, device.SendFixedData(new ControllerConfiguration { CommandGenerationModeType = CommandGenerationMode.Traditional }.Serialize(DeviceType.SMC), "ControlConfig.xml", 10));
                Assert.Equal(CommandGenerationMode.Traditional, device.MarkingMode());
                Assert.True(device.SetMarkingMode(CommandGenerationMode.ScanPack));
                Assert.Equal(CorrectionFileUploadCallStatus.Success, device.UploadCorrectionFile(new CorrTableData().ToXML(), "Lens2", true, 2).Status);
                Assert.Equal(CorrectionFileUploadCallStatus.Failure, device.UploadCorrectionFile(new CorrTableData().ToXML(), "Lens6", true, 6).Status);

                string xml;
                Assert.Equal(0u, device.RequestFixedData("ControlConfig.xml", (int)FixedDataType.FDT_ControlConfig, out xml, 10));
                DeserializationState state;
                ControllerConfiguration saved = ControllerConfiguration.Deserialize(xml, out state);
                Assert.Equal(CommandGenerationMode.ScanPack, saved.CommandGenerationModeType);
                Assert.Equal("Lens2", saved.CorrectionFile2);
                Assert.True(System.IO.File.Exists(m_oFixture.DeviceFile("/Disk/LEC/Config/Lens2.xml")));
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}
