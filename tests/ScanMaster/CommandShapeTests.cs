using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster;
using ScanMaster.AppObject;
using ScanMaster.Customize;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Tests.IxtadorForms;
using Tests.LorneLorSession;
using Tests.ScanDeviceEC1000;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000;
using Xunit;
using RecordingService = Tests.PropertyViewer.ShapeTreeAndPageBaseTests.RecordingService;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// The command shapes: a delay, a wait for input and a port write are inserted
    /// on the canvas by its inserting actions with the 2D project's shape factory (registered as
    /// the type manager registers it), survive the next mouse move, take the values typed on their
    /// pages, and reach the controller stand-in through the designer's marking (VectorDocumentUtil)
    /// with them, as does a dot with the duration set on its page; a copied delay keeps its time.
    /// The page factory's GetViewModel names the rectangle page, whose base Mono cannot load (WPF),
    /// so the pages are made as its arms make them.
    /// </summary>
    [Collection("Controller")]
    public class CommandShapeTests
    {
        private static readonly RecordingService Service = new RecordingService();

        private readonly ControllerFixture m_oFixture;

        static CommandShapeTests()
        {
            PropertyFactory.AddCustomPropertyFactoryInstance(new ExtendedPropertyFactory());
            ShapeFactory.IgnoreDefaultFactory = true;
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
            // WPF registers the pack: scheme of the pin status images when it loads; it does not run here.
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
        }

        public CommandShapeTests(ControllerFixture oFixture)
        {
            m_oFixture = oFixture;
        }

        private static T Inserted<T>(Canvas canvas, InsertingAction insert, int x, out ObservableCollection<Shape2DViewModel> selection) where T : IxtadorShape
        {
            canvas.StartInsertingNewShape(insert);
            CanvasEditingTests.Click(canvas, x, 10);
            CanvasEditingTests.Mouse(canvas, "Move", MouseButtons.None, x + 5, 15);
            T shape = canvas.Document.Layers.SelectMany(layer => layer.ShapeList).OfType<T>().Single();
            selection = new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(shape, Service) };
            return shape;
        }

        [Fact]
        public void CommandShapesAreInsertedEditedOnTheirPagesCopiedAndMarked()
        {
            Canvas canvas = CanvasEditingTests.NewCanvas();
            ObservableCollection<Shape2DViewModel> selection;
            var delay = Inserted<IxtadorDelay>(canvas, InsertingAction.Delay, -40, out selection);
            new DelayPropertyPageVM(selection, Service).SleepParameterValue = 0.25f;
            var wait = Inserted<IxtadorWaitForIO>(canvas, InsertingAction.WaitForIO, -20, out selection);
            var waitPage = new WaitForIOProperties(selection, Service);
            waitPage.SelectedPinSource = waitPage.DinPINSource[2];
            waitPage.IsLevelHigh = true;
            waitPage.WaitTime = 7f;
            var writePort = Inserted<IxtadorWritePort>(canvas, InsertingAction.WritePort, 0, out selection);
            var writePage = new WritePortPropertyPageVM(selection, Service);
            writePage.SelectedPortType = WritePortStyle.DigitalPower;
            writePage.StatusItemList[1][1].SelectedStatus = WritePinStatus.Set;
            // The dot's insert reads its tooltip as a hidden string: the dot is made as it makes it.
            var dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = 20f;
            dot.Y = 10f;
            var dotPage = new DotPropertyPageVM(new ObservableCollection<Shape2DViewModel> { Shape2DViewModel.Create(dot, Service) }, Service);
            Assert.Equal(1000f, dotPage.DotDuration);
            dotPage.DotDuration = 100f;
            Assert.Equal(-40f, delay.X, 3);

            var copy = (IxtadorDelay)delay.Clone();
            Assert.Equal(new[] { 250f, -40f, 10f }, new[] { copy.SleepParameterValue, (float)System.Math.Round(copy.X), (float)System.Math.Round(copy.Y) });

            SMCDevice device = new SMCJobTests(m_oFixture).ConnectedDevice();
            try
            {
                var project = new ScanProject();
                var document = new ScanDocument(device, DistanceUnit.Millimeters);
                VectorImage image = document.CreateVectorImage("Plate", DistanceUnit.Millimeters);
                foreach (IxtadorShape shape in new IxtadorShape[] { copy, wait, writePort, dot })
                    VectorDocumentUtil.UpdateScanImageVectorDocument(new LaserSettings(), shape, null, project, image, project.ProjectSettings.DefaultUnit, false);
                while (m_oFixture.Controller.Jobs.TryDequeue(out _)) { }
                document.StartScanning();
                byte[] job = null;
                for (int i = 0; i < 50 && !m_oFixture.Controller.Jobs.TryDequeue(out job); i++)
                    Thread.Sleep(100);

                byte[] vectorImage = SMCJobTests.Segments(job).Single(s => s.Key == 1).Value;
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0xD014, 250));
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0xD015, 2 | 1 << 16, 7, 0));
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0x400C, 102, 8));
                Assert.True(SMCJobTests.HasCommands(vectorImage, 0xB000, dot.X, dot.Y, 0f, 0x3001, 100));
            }
            finally
            {
                device.Disconnect();
            }
        }
    }
}
