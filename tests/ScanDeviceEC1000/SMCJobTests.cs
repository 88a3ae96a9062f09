using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LorneLor.BroadcastMain;
using Tests.LorneLorSession;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.ScanInterface;
using Xunit;

namespace Tests.ScanDeviceEC1000
{
    /// <summary>
    /// A scan document started on the SMC device made from the stand-in's adverts reaches the
    /// stand-in as one job packet, and stored, as a job file in its flash folder.
    /// </summary>
    [Collection("Controller")]
    public class SMCJobTests
    {
        private readonly ControllerFixture m_oFixture;

        public SMCJobTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        internal SMCDevice ConnectedDevice()
        {
            Broadcast broadcast = Broadcast.Instance;
            int client = -1;
            Assert.Equal(0u, broadcast.clientAttachBroadcast("127.0.0.1", "127.0.0.1", m_oFixture.Controller.AdvertTarget.Port, ref client));
            string info = null;
            for (int i = 0; i < 50 && broadcast.getBroadcastData(client, "SMC-StandIn", 1, out info) != 0; i++)
                Thread.Sleep(100);
            broadcast.clientDetachBroadcast(client);
            NetDevice netDevice = new NetDevice { LecDevice = new LEC { MAC = "00-1B-2C-3D-4E-5F" }, BroadcastSystemInfo = BroadcastSystemInfo.Deserialize(info) };
            SMCDevice device = new SMCDevice(netDevice) { SessionPort = m_oFixture.Controller.SessionPort };
            Assert.Equal(ConnectCallStatus.Success, device.Connect().ConnectionStatus);
            return device;
        }

        private static ScanDocument Plate(SMCDevice device)
        {
            var layer = new ScanLayer { LayerName = "Marking", LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, RepeatCount = 1 } };
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) });
            layer.AddToShapeList(new ArcShape { CenterPoint = new Point3D(5, 5, 0), Radius = 2, SweepAngle = (float)Math.PI });
            var polyline = new PolylineShape();
            polyline.AddVertex(new Point3D(30, 0, 0));
            polyline.AddVertex(new Point3D(31, 1, 0));
            polyline.AddVertex(new Point3D(32, 0, 0));
            layer.AddToShapeList(polyline);
            var document = new ScanDocument(device, DistanceUnit.Millimeters);
            document.CreateVectorImage("Plate", new List<ScanLayer> { layer }, DistanceUnit.Millimeters);
            return document;
        }

        /// <summary>The job's segments by type (the table's offset sits before the checksum).</summary>
        internal static List<KeyValuePair<int, byte[]>> Segments(byte[] job)
        {
            var segments = new List<KeyValuePair<int, byte[]>>();
            for (int entry = BitConverter.ToInt32(job, job.Length - 8); entry < job.Length - 8; entry += 16)
                segments.Add(new KeyValuePair<int, byte[]>(BitConverter.ToInt32(job, entry), job.Skip(BitConverter.ToInt32(job, entry + 8)).Take(BitConverter.ToInt32(job, entry + 12)).ToArray()));
            return segments;
        }

        /// <summary>Whether the data holds the commands in a row: opcodes (int) and floats.</summary>
        internal static bool HasCommands(byte[] data, params object[] words)
        {
            byte[] pattern = words.SelectMany(w => w is int ? BitConverter.GetBytes((int)w) : BitConverter.GetBytes((float)w)).ToArray();
            return Enumerable.Range(0, data.Length - pattern.Length + 1).Any(i => data.Skip(i).Take(pattern.Length).SequenceEqual(pattern));
        }

        [Fact]
        public void StartedDocumentReachesTheControllerAsOneJob()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                while (m_oFixture.Controller.Jobs.TryDequeue(out _)) { }
                Plate(device).StartScanning();
                byte[] job = null;
                for (int i = 0; i < 50 && !m_oFixture.Controller.Jobs.TryDequeue(out job); i++)
                    Thread.Sleep(100);

                Assert.True(new SMCDeviceGateway().IsStoredDocumentDataCompatible(job));
                var segments = Segments(job);
                Assert.Equal(0, segments[0].Key);
                byte[] vectorImage = Assert.Single(segments, s => s.Key == 1).Value;
                Assert.True(HasCommands(vectorImage, 0xB000, 10f, 0f, 0f, 0xB003, 20f, 0f, 0f));
                Assert.True(HasCommands(vectorImage, 0xD00E, 5f, 5f, 0f, 2f, 0f, (float)Math.PI));
                Assert.True(HasCommands(vectorImage, 0xB000, 30f, 0f, 0f, 0xB003, 31f, 1f, 0f, 0xB000, 31f, 1f, 0f, 0xB003, 32f, 0f, 0f));
                Assert.Equal(DeviceScanningStatus.Scanning, device.ScanningStatus);
                Assert.True(m_oFixture.Controller.Jobs.IsEmpty);
            }
            finally
            {
                device.Disconnect();
            }
        }

        // With sky writing a dot (a line whose start is its end) gets its lead-in and lead-out on
        // the dot itself.
        [Fact]
        public void ASkyWrittenDotIsJumpedToAsAPoint()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                while (m_oFixture.Controller.Jobs.TryDequeue(out _)) { }
                var layer = new ScanLayer { LayerName = "Dot", LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, MarkDelay = 100, RepeatCount = 1 } };
                layer.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(10, 0, 0) });
                var document = new ScanDocument(device, DistanceUnit.Millimeters);
                document.CreateVectorImage("Dot", new List<ScanLayer> { layer }, DistanceUnit.Millimeters).SkyWritingEnabled = true;
                document.StartScanning();
                byte[] job = null;
                for (int i = 0; i < 50 && !m_oFixture.Controller.Jobs.TryDequeue(out job); i++)
                    Thread.Sleep(100);

                byte[] vectorImage = Assert.Single(Segments(job), s => s.Key == 1).Value;
                Assert.True(HasCommands(vectorImage, 0xB003, 10f, 0f, 0f));
                Assert.All(Enumerable.Range(0, vectorImage.Length - 15).Where(i => BitConverter.ToInt32(vectorImage, i) == 0xB000),
                    i => Assert.Equal(10f, BitConverter.ToSingle(vectorImage, i + 4)));
            }
            finally
            {
                device.Disconnect();
            }
        }

        // The output pane lists what the document's ScriptMessageReceived gives (TwoDScanProjectEditorVM, WPF here).
        [Fact]
        public void AReportOfTheControllersScriptReachesTheStartedDocument()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                ScanDocument document = Plate(device);
                var received = new System.Collections.Concurrent.BlockingCollection<ScriptMessage>();
                document.ScriptMessageReceived += (sender, e) => received.Add(e.ScriptMessage);
                document.StartScanning();
                m_oFixture.Controller.Report("Part 7 marked");
                Assert.True(received.TryTake(out ScriptMessage message, 5000));
                Assert.Equal("Part 7 marked", Assert.IsType<WelveVex.ScanDevice.Base.ScriptMessaging.ReportMessage>(message).Text);
            }
            finally
            {
                device.Disconnect();
            }
        }

        // The document stops its script worker a second after a run ends; a start made within
        // that second keeps its own worker.
        [Fact]
        public void ADocumentStartedAgainRightAfterItsRunEndedStillGetsTheControllersReports()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                ScanDocument document = Plate(device);
                var received = new System.Collections.Concurrent.BlockingCollection<ScriptMessage>();
                var statuses = new List<DocumentScanningStatus>();
                document.ScriptMessageReceived += (sender, e) => received.Add(e.ScriptMessage);
                document.DocumentScanningStatusChanged += (sender, e) => { lock (statuses) statuses.Add(e.ScanningStatus); };
                document.StartScanning();
                SMCRequestTests.Until(() => device.ScanningStatus, status => status == DeviceScanningStatus.Scanning);
                document.StopScanning();
                SMCRequestTests.Until(() => { lock (statuses) return statuses.LastOrDefault(); }, status => status == DocumentScanningStatus.NotScanning);
                document.StartScanning();
                Thread.Sleep(1500);
                m_oFixture.Controller.Report("Part 8 marked");
                Assert.True(received.TryTake(out ScriptMessage message, 5000));
                Assert.Equal("Part 8 marked", Assert.IsType<WelveVex.ScanDevice.Base.ScriptMessaging.ReportMessage>(message).Text);
                document.StopScanning();
                SMCRequestTests.Until(() => device.ScanningStatus, status => status == DeviceScanningStatus.NotScanning);
            }
            finally
            {
                device.Disconnect();
            }
        }

        // The script worker is a foreground thread: it ends a second after the run, even with no
        // status subscriber, or the program could not exit.
        [Fact]
        public void ARunEndsItsScriptWorkerWithNoStatusSubscriber()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                ScanDocument document = Plate(device);
                document.ScriptMessageReceived += (sender, e) => { };
                document.StartScanning();
                var worker = (Thread)typeof(ScanDocument).GetField("scriptEventProcessingThread", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(document);
                SMCRequestTests.Until(() => device.ScanningStatus, status => status == DeviceScanningStatus.Scanning);
                document.StopScanning();
                SMCRequestTests.Until(() => device.ScanningStatus, status => status == DeviceScanningStatus.NotScanning);
                Assert.True(worker.Join(5000));
            }
            finally
            {
                device.Disconnect();
            }
        }

        // ImageMagick's native library does not load beside Mono's GDI+ here, so the image is its
        // raw pixels: 8 x 6, grey, one dot a millimetre, scanned row by row.
        [Fact]
        public void ARasterImageReachesTheControllerOneRasterLineAPixelRow()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                while (m_oFixture.Controller.Jobs.TryDequeue(out _)) { }
                var document = new ScanDocument(device, DistanceUnit.Millimeters);
                VectorImage image = document.CreateVectorImage("Raster", DistanceUnit.Millimeters);
                image.SetLaserProperties(new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, RepeatCount = 1 });
                image.AddRasterImage(new RasterImageShape
                {
                    RawImageData = Enumerable.Repeat(new byte[] { 128, 0 }, 48).SelectMany(pixel => pixel).ToArray(),
                    Width = 8, Height = 6, DotsPerUnitLengthHorizontal = 1, DotsPerUnitLengthVertical = 1,
                    PixelModulation = PixelModulation.JumpAndFire, RasterScanningDirection = RasterScanningDirection.TopToBottom,
                });
                document.StartScanning();
                byte[] job = null;
                for (int i = 0; i < 50 && !m_oFixture.Controller.Jobs.TryDequeue(out job); i++)
                    Thread.Sleep(100);

                byte[] raster = Assert.Single(Segments(job), s => s.Key == 2).Value;
                Assert.Equal(0xD005, BitConverter.ToInt32(raster, 0));
                Assert.Equal(6, Enumerable.Range(0, raster.Length - 3).Count(i => BitConverter.ToInt32(raster, i) == 0xD107));
            }
            finally
            {
                device.Disconnect();
            }
        }

        // The before-line call (0xD006) sits before the same scanned line whichever end the scan
        // starts from.
        [Fact]
        public void ARasterImageScannedBottomToTopCallsTheLineFunctionAsTopToBottomDoes()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                Func<RasterScanningDirection, int> linesBeforeCall = direction =>
                {
                    while (m_oFixture.Controller.Jobs.TryDequeue(out _)) { }
                    var document = new ScanDocument(device, DistanceUnit.Millimeters);
                    VectorImage image = document.CreateVectorImage("Raster", DistanceUnit.Millimeters);
                    image.SetLaserProperties(new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, RepeatCount = 1 });
                    image.AddRasterImage(new RasterImageShape
                    {
                        RawImageData = Enumerable.Repeat(new byte[] { 128, 0 }, 48).SelectMany(pixel => pixel).ToArray(),
                        Width = 8, Height = 6, DotsPerUnitLengthHorizontal = 1, DotsPerUnitLengthVertical = 1,
                        PixelModulation = PixelModulation.JumpAndFire, RasterScanningDirection = direction,
                    });
                    document.StartScanning();
                    byte[] job = null;
                    for (int i = 0; i < 50 && !m_oFixture.Controller.Jobs.TryDequeue(out job); i++)
                        Thread.Sleep(100);
                    byte[] raster = Assert.Single(Segments(job), s => s.Key == 2).Value;
                    int call = Enumerable.Range(0, raster.Length - 3).First(i => BitConverter.ToInt32(raster, i) == 0xD006);
                    return Enumerable.Range(0, call).Count(i => BitConverter.ToInt32(raster, i) == 0xD107);
                };

                Assert.Equal(linesBeforeCall(RasterScanningDirection.TopToBottom), linesBeforeCall(RasterScanningDirection.BottomToTop));
            }
            finally
            {
                device.Disconnect();
            }
        }

        [Fact]
        public void StoredDocumentArrivesAsAJobFile()
        {
            SMCDevice device = ConnectedDevice();
            try
            {
                Plate(device).StoreScanDocument(new StoredScanDocumentEntry("Plate", StorageLocation.Flash));
                string file = Assert.Single(Directory.GetFiles(m_oFixture.Controller.Root, "Plate.job", SearchOption.AllDirectories));
                byte[] job = File.ReadAllBytes(file);
                Assert.True(new SMCDeviceGateway().IsStoredDocumentDataCompatible(job));
                Assert.Contains(Segments(job), s => s.Key == 1);
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}
