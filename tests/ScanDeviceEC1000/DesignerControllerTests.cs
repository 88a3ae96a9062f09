using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster;
using ScanMaster.NewStructure;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Scanning;
using ScanMasterDesigner.Framework.Wpf;
using Tests.LorneLorSession;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// Marking from the designer's scanning service (028 Designer.ScanningService) as the main window's
    /// application starts it: its device manager loads the shipped hardware configuration (the SMC
    /// gateway), starts the hardware and the status thread, finds the controller stand-in through the
    /// gateway's adverts (settings point them at 127.0.0.1), connects, reads its status and IO, marks a
    /// polyline and an arc converted by ScanDeviceShapeConverter and restarts the controller. The
    /// service's constructor and Initialize read the application service, and its device list
    /// handler refreshes WPF's commands: Mono loads neither (WPF's assemblies), so the test runs the
    /// constructor's lists and Initialize's device manager step itself and takes that handler off
    /// before the first list change; every other step is the service's or its manager's.
    /// </summary>
    [Collection("Controller")]
    public class DesignerControllerTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private readonly ControllerFixture m_oFixture;

        public DesignerControllerTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        /// <summary>
        /// The scanning service with its device manager, its WPF list handler taken off; call runs
        /// its members.
        /// </summary>
        private object StartService(out Func<string, object[], object> call, out ScanDeviceManager manager)
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            Environment.SetEnvironmentVariable("RENBETIX_BROADCAST_ADDRESS", "127.0.0.1");
            Environment.SetEnvironmentVariable("RENBETIX_BROADCAST_PORT", controller.AdvertTarget.Port.ToString());
            Environment.SetEnvironmentVariable("RENBETIX_SESSION_PORT", controller.SessionPort.ToString());
            Type serviceType = Assembly.Load("ScanMasterDesigner").GetType("ScanMasterDesigner.Designer.ScanningService");
            object service = FormatterServices.GetUninitializedObject(serviceType);
            serviceType.GetField("_detectedDevices", Private).SetValue(service, new List<ScanningDevice>());
            serviceType.GetField("_acquiredDevices", Private).SetValue(service, new Hashtable());
            call = (name, args) => serviceType.GetMethod(name, Private).Invoke(service, args);
            lock (((ICollection)NetDeviceMgr.Instance.ConnectedNetDeviceList).SyncRoot)
            {
                call("InitializeDeviceManager", new object[0]);
                manager = (ScanDeviceManager)serviceType.GetProperty("DeviceManager").GetValue(service);
                manager.DeviceListChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), service, serviceType.GetMethod("OnDeviceListChanged", Private));
            }
            return service;
        }

        private static void StopService(Func<string, object[], object> call)
        {
            call("Close", new object[0]);
            Environment.SetEnvironmentVariable("RENBETIX_BROADCAST_ADDRESS", null);
            Environment.SetEnvironmentVariable("RENBETIX_BROADCAST_PORT", null);
            Environment.SetEnvironmentVariable("RENBETIX_SESSION_PORT", null);
        }

        [Fact]
        public void TheScanningServiceFindsConnectsReadsMarksAndRestartsTheController()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            Func<string, object[], object> call;
            ScanDeviceManager manager;
            object service = StartService(out call, out manager);
            Type serviceType = service.GetType();
            try
            {
                string mac = SMCRequestTests.Until(() => manager.GetDeviceList(), list => list.Length == 1).Single();
                Assert.Equal(controller.Mac, mac);
                ScanningDevice device = new ScanningDevice(mac, manager.GetDeviceFriendlyName(mac));
                Func<DeviceStatusSnapshot> snapshot = () => (DeviceStatusSnapshot)call("GetDeviceStatusSnapshot", new object[] { device });

                call("ConnectToDevice", new object[] { mac });
                SMCRequestTests.Until(snapshot, s => s.ConnectionStatus == ConnectionStatus.Connected);
                Assert.Equal(DocumentScanningStatus.NotScanning, snapshot().ScanningStatus);

                // The IO status window's categories.
                controller.Inputs = 0x5;
                controller.Outputs = 0x2;
                controller.XY2Status = 0x21;
                controller.Motf0Position = 1234;
                serviceType.GetProperty("EnabledStatusCategories").SetValue(service, manager.EnabledStatusCategories | DeviceStatusCategories.MOTF0Position | DeviceStatusCategories.MOTF1Position
                    | DeviceStatusCategories.GSBGalvoStatus | DeviceStatusCategories.DigitalInputStatus | DeviceStatusCategories.DigitalOutputStatus | DeviceStatusCategories.XY2GalvoStatus | DeviceStatusCategories.PGTM);
                DeviceStatusSnapshot status = SMCRequestTests.Until(snapshot, s => s.MOTF0Position == 1234);
                Assert.Equal(new[] { true, false, true, false }, Enumerable.Range(0, 4).Select(i => status.DigitalInputStatus[i].PinValue).ToArray());
                Assert.Equal("UserOut2", Enumerable.Range(0, 4).Select(i => status.DigitalOutputStatus[i]).Single(pin => pin.PinValue).PinName);
                Assert.Equal(0x21u, status.XY2Status);

                ScanDocument document = manager.CreateScanDocument(mac, DistanceUnit.Millimeters, true);
                VectorImage image = document.CreateVectorImage("Plate", DistanceUnit.Millimeters);
                var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                polyline.Vertices.AddRange(new[] { new IxtadorPoint(30f, 0f), new IxtadorPoint(31f, 1f), new IxtadorPoint(32f, 0f) });
                var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                arc.CenterPoint = new IxtadorPoint(5f, 5f);
                arc.MajorLength = 2f;
                arc.RatioMinorMajor = 1f;
                arc.SweepAngle = (float)Math.PI;
                image.AddShape(polyline, 0f);
                image.AddShape(arc, 0f, 0.01f);
                while (controller.Jobs.TryDequeue(out _)) { }
                document.StartScanning();
                byte[] job = SMCRequestTests.Until(() => { byte[] sent; return controller.Jobs.TryDequeue(out sent) ? sent : null; }, sent => sent != null);
                byte[] vectorImage = SMCJobTests.Segments(job).Single(s => s.Key == 1).Value;
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0xB000, 30f, 0f, 0f, 0xB003, 31f, 1f, 0f, 0xB000, 31f, 1f, 0f, 0xB003, 32f, 0f, 0f));
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0xD00E, 5f, 5f, 0f, 2f, 0f, (float)Math.PI));

                serviceType.GetField("_selectedDevice", Private).SetValue(service, device);
                int restarts = controller.Restarts;
                call("RestartSelectedDeviceController", new object[0]);
                Assert.Equal(restarts + 1, controller.Restarts);
                SMCRequestTests.Until(snapshot, s => s.ConnectionStatus == ConnectionStatus.NotConnected);
            }
            finally
            {
                StopService(call);
            }
        }

        /// <summary>
        /// The device explorer's load configuration: the service answers from the selected device
        /// (no session, nothing to load), and once connected its device manager reads the
        /// controller's control configuration and the laser file it names into the SMC device. The
        /// service runs the load on a thread named by a hidden string, so the test runs the
        /// manager's call that thread makes.
        /// </summary>
        [Fact]
        public void TheSelectedControllersConfigurationLoadsOnceConnected()
        {
            Func<string, object[], object> call;
            ScanDeviceManager manager;
            object service = StartService(out call, out manager);
            Type serviceType = service.GetType();
            try
            {
                string mac = SMCRequestTests.Until(() => manager.GetDeviceList(), list => list.Length == 1).Single();
                ScanningDevice device = new ScanningDevice(mac, manager.GetDeviceFriendlyName(mac));
                serviceType.GetField("_selectedDevice", Private).SetValue(service, device);
                Func<bool> canLoad = () => (bool)serviceType.GetProperty("CanLoadConfigurationFromSelectedDevice").GetValue(service);
                var smc = (SMCDevice)manager.GetType().GetMethod("GetDevice", Private).Invoke(manager, new object[] { mac });
                Assert.False(canLoad());
                manager.LoadConfigurationDataFromScanDevice(mac);
                Assert.Null(smc.Configuration);

                call("ConnectToDevice", new object[] { mac });
                SMCRequestTests.Until(() => smc.ConnectionStatus, status => status == WelveVex.ScanDevice.ScanInterface.DeviceConnectionStatus.Connected);
                Assert.True(canLoad());
                manager.SendConfigData(mac, new LorneLor.CommonLib.Protocol.ControlConfigData { LaserFile = "Fiber30", PipelineDelay = 7 }.ToXML(), "ControlConfig.xml", 10);
                manager.SendConfigData(mac, new LorneLor.CommonLib.Protocol.LaserConfigData { LaserName = "Fiber", MaxBits = 127 }.ToXML(), "Fiber30.xml", 10);
                manager.LoadConfigurationDataFromScanDevice(mac);
                Assert.Equal(7, ((WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel.ControlConfigurationVM)smc.Configuration.ViewModels["ControlConfig.xml"]).LaserPipelineDelay);
                Assert.Equal(127, ((WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel.LaserConfigurationSMCVM)smc.Configuration.ViewModels["Fiber30.xml"]).BitValueMax);
            }
            finally
            {
                StopService(call);
            }
        }

        /// <summary>
        /// The Mark group from where WPF lets it run: for each scope (project, active image,
        /// selection) the start/stop toggle reads the selected device's status as the service keeps
        /// it and starts that scope's scan; its job, started by the designer's ScanningHelper,
        /// reaches the controller; the toggle then stops, and the stop the project editor gives
        /// (StopScanning) reaches the controller, whose abort ends the document's scanning, so the
        /// toggle starts again. An interlock tripped on the controller reaches the device manager's
        /// event through the device and its gateway, and is cleared as the service clears it once
        /// its message is read.
        /// </summary>
        [Fact]
        public void EachScopeStartsAJobThatStopsAndATrippedInterlockIsReportedAndCleared()
        {
            ControllerStandIn.Controller controller = m_oFixture.Controller;
            Func<string, object[], object> call;
            ScanDeviceManager manager;
            object service = StartService(out call, out manager);
            DispatcherHelper.Initialize();
            try
            {
                string mac = SMCRequestTests.Until(() => manager.GetDeviceList(), list => list.Length == 1).Single();
                ScanningDevice device = new ScanningDevice(mac, manager.GetDeviceFriendlyName(mac));
                ((List<ScanningDevice>)service.GetType().GetField("_detectedDevices", Private).GetValue(service)).Add(device);
                call("ConnectToDevice", new object[] { mac });
                SMCRequestTests.Until(() => device.ConnectionStatus, status => status == ConnectionStatus.Connected);
                var helper = new ScanningHelper(null);
                ScanDocument document = null;
                foreach (A.MarkingModeKey scope in new[] { A.MarkingModeKey.A, A.MarkingModeKey.B, A.MarkingModeKey.C })
                {
                    Assert.Equal(TwoDConstants.UIShortcutCommand.GetScanOfProjectType(scope), TwoDConstants.UIShortcutCommand.GetStartOrStop(device.ScanningStatus, scope));
                    document = manager.CreateScanDocument(mac, DistanceUnit.Millimeters, true);
                    var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    polyline.Vertices.AddRange(new[] { new IxtadorPoint(1f, 0f), new IxtadorPoint(2f, 2f) });
                    document.CreateVectorImage("Plate", DistanceUnit.Millimeters).AddShape(polyline, 0f);
                    var ends = new List<DocumentScanningStatusEventArgs>();
                    document.DocumentScanningStatusChanged += (sender, e) => { lock (ends) ends.Add(e); };
                    while (controller.Jobs.TryDequeue(out _)) { }

                    Assert.True(helper.StartScanningScanDocument(document));
                    byte[] job = SMCRequestTests.Until(() => { byte[] sent; return controller.Jobs.TryDequeue(out sent) ? sent : null; }, sent => sent != null);
                    Assert.True(SMCJobTests.HasCommands(SMCJobTests.Segments(job).Single(s => s.Key == 1).Value, 0xB000, 1f, 0f, 0f, 0xB003, 2f, 2f, 0f));
                    SMCRequestTests.Until(() => device.ScanningStatus, status => status == DocumentScanningStatus.Scanning);
                    Assert.Equal(OpenEditorImageTypes.HardwareStop, TwoDConstants.UIShortcutCommand.GetStartOrStop(device.ScanningStatus, scope));

                    document.StopScanning();
                    DocumentScanningStatusEventArgs end = SMCRequestTests.Until(() => { lock (ends) return ends.LastOrDefault(); }, e => e != null && e.ScanningStatus == DocumentScanningStatus.NotScanning);
                    Assert.Equal(DocumentScanningStatusChangeReason.Aborted, end.ScanningStatusChangeReason);
                    SMCRequestTests.Until(() => device.ScanningStatus, status => status == DocumentScanningStatus.NotScanning);
                    // The document wakes its script worker a second after the job ends; the next
                    // document disposes this one, and Mono aborts on a release of a closed semaphore.
                    Thread.Sleep(1100);
                }
                // For the same reason the last one goes before the service's Close aborts the marks.
                document.Dispose();
                Assert.Equal(OpenEditorImageTypes.ScanProject, TwoDConstants.UIShortcutCommand.GetStartOrStop(device.ScanningStatus, A.MarkingModeKey.A));

                var interlocks = new List<DeviceInterlockEventArgs>();
                manager.DeviceInterlockTriggered -= (EventHandler<DeviceInterlockEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<DeviceInterlockEventArgs>), service, service.GetType().GetMethod("OnDeviceInterlockTriggered", Private));
                manager.DeviceInterlockTriggered += (sender, e) => { lock (interlocks) interlocks.Add(e); manager.ClearInterlock(e.DeviceUniqueName, e.InterlockName); };
                controller.TrippedInterlocks = 0x2;
                DeviceInterlockEventArgs tripped = SMCRequestTests.Until(() => { lock (interlocks) return interlocks.SingleOrDefault(); }, e => e != null);
                Assert.Equal(new[] { mac, "Interlock2" }, new[] { tripped.DeviceUniqueName, tripped.InterlockName });
                SMCRequestTests.Until(() => controller.TrippedInterlocks, bits => bits == 0);
            }
            finally
            {
                StopService(call);
            }
        }
    }
}
