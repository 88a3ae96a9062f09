using System;
using System.IO;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.AppObject;
using ScanMaster.Customize;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using WelveVex.ScanDevice;
using DistanceUnit = WelveVex.ScanDevice.Base.DistanceUnit;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;
using HelixBarcodeHatchPattern = Ixtador.Framework.Barcode.HelixBarcodeHatchPattern;

namespace Tests.Ixtador
{
    /// <summary>
    /// Shapes made by the 2D project's shape factory (registered as the type manager
    /// registers it, with its property factory) keep their values when saved and reopened or pasted (the barcode and the delay
    /// are written and read as the clipboard and the project writer do) and when duplicated (cloned and moved as
    /// the canvas's cloning does), and a barcode and a delay mark with them. A barcode's marking
    /// stops at the native barcode engine, which is not here.
    /// </summary>
    public class CommandAndBarcodeShapeCopyTests
    {
        private static T Reopened<T>(T shape) where T : IxtadorShape
        {
            var stream = new MemoryStream();
            shape.Serialize(new BinaryWriter(stream), FileHeader.Version);
            var reopened = (T)ShapeFactory.CreateShape(shape.ShapeType);
            reopened.Deserialize(new BinaryReader(new MemoryStream(stream.ToArray())), FileHeader.Version);
            return reopened;
        }

        [Fact]
        public void BarcodeDelayWaitAndPortKeepTheirValuesWhenReopenedPastedOrDuplicated()
        {
            PropertyFactory.AddCustomPropertyFactoryInstance(new ExtendedPropertyFactory());
            ShapeFactory.AddCustomShapeFactoryInstance(new ExtendedCustomShapeFactory());
            ShapeFactory.IgnoreDefaultFactory = true;
            try
            {
                var project = new ScanProject();
                var unit = new Unit(UnitType.Millimeter);
                VectorImage image = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true).CreateVectorImage("Plate", DistanceUnit.Millimeters);
                Action<IxtadorShape> mark = shape => VectorDocumentUtil.ProcessMarkingAShape(shape, new LaserSettings(), new LaserProperties(), VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project), 0f, image, project.ProjectSettings, unit, true);

                var barcode = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                barcode.BarcodeSettings.BarcodeType = BarcodeType.Codabar;
                barcode.BarcodeSettings.Text = "12345678";
                barcode.BarcodeSettings.Height = 5f;
                Assert.Contains("Barcode", Assert.Throws<DllNotFoundException>(() => mark(barcode)).Message);
                barcode.BarcodeSettings.HatchPattern = new HelixBarcodeHatchPattern { Pitch = 0.1f };
                Assert.Equal(0.1f, Assert.IsType<HelixBarcodeHatchPattern>(Reopened(barcode).BarcodeSettings.HatchPattern).Pitch);

                var delay = (IxtadorDelay)ShapeFactory.CreateShape(IxtadorShapeType.Delay);
                delay.SleepParameterValue = 1500f;
                mark(Reopened(delay));
                Assert.Equal(1500, image.ScanCommandSets.SelectMany(set => set.ScanCommands).OfType<DelayScanCommand>().Single().SleepTime);

                var wait = (IxtadorWaitForIO)ShapeFactory.CreateShape(IxtadorShapeType.WaitForIO);
                wait.SelectedPin = new WaitForIOPin { PinIndex = 1 };
                wait.SelectedTrigger = new WaitForIOTrigger { TriggerValue = 1 };
                wait.WaitTime = 12f;
                wait.DebounceTime = 3f;
                wait.X = 10f;
                var waitCopy = (IxtadorWaitForIO)wait.Clone();
                waitCopy.Move(0.1f, 0.1f);
                Assert.Equal(new[] { 1f, 1f, 12f, 3f, 10.1f, 0.1f }, new[] { waitCopy.SelectedPin.PinIndex, waitCopy.SelectedTrigger.TriggerValue, waitCopy.WaitTime, waitCopy.DebounceTime, waitCopy.X, waitCopy.Y });

                var port = (IxtadorWritePort)ShapeFactory.CreateShape(IxtadorShapeType.WritePort);
                port.X = 10f;
                port.Y = 20f;
                var portCopy = (IxtadorWritePort)port.Clone();
                portCopy.Move(0.1f, 0.1f);
                Assert.Equal(new[] { 10.1f, 20.1f }, new[] { portCopy.X, portCopy.Y });
            }
            finally
            {
                ShapeFactory.IgnoreDefaultFactory = false;
            }
        }

        // A layer just added, holding a text just inserted, is saved before either is named or
        // given text.
        [Fact]
        public void ANewLayerWithANewTextIsSavedAndReopened()
        {
            PropertyFactory.AddCustomPropertyFactoryInstance(new ExtendedPropertyFactory());
            var layer = new IxtadorLayer();
            layer.AddShapes(ShapeFactory.CreateShape(IxtadorShapeType.Text));
            var stream = new MemoryStream();
            layer.Serialize(new BinaryWriter(stream), FileHeader.Version);
            var reopened = new IxtadorLayer();
            reopened.Deserialize(new BinaryReader(new MemoryStream(stream.ToArray())), FileHeader.Version);

            Assert.IsType<IxtadorText>(reopened.ShapeList.Single());
        }

        [Fact]
        public void ARectangleShownAsTextReadsBack()
        {
            var rectangle = new IxtadorRectangle();
            rectangle.P2.Xc = 10.5f;
            rectangle.P2.Yc = 4f;
            var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(IxtadorRectangle));

            var read = (IxtadorRectangle)converter.ConvertFrom(converter.ConvertTo(rectangle, typeof(string)));

            Assert.Equal(new[] { 10.5f, 4f }, new[] { read.P2.Xc, read.P2.Yc });
        }
    }
}
