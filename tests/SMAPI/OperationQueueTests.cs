using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.SMAPI
{
    /// <summary>
    /// The queue's operations are refused without a licence (LicenceTests): these run the queue's
    /// own input and output, and the work its scale and move operations do (OperationHelper).
    /// </summary>
    public class OperationQueueTests
    {
        private static List<ScanLayer> TwoLayers()
        {
            var marking = new ScanLayer { LayerName = "Marking", LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000 } };
            marking.AddToShapeList(new LineShape { StartPoint = new Point3D(0, 0, 0), EndPoint = new Point3D(10, 0, 0) });
            var outline = new ScanLayer { LayerName = "Outline" };
            var polyline = new PolylineShape();
            polyline.AddVertex(new Point3D(0, 0, 0));
            polyline.AddVertex(new Point3D(10, 10, 0));
            outline.AddToShapeList(polyline);
            return new List<ScanLayer> { marking, outline };
        }

        [Fact]
        public void ScaleAndMoveGiveTheMovedShapes()
        {
            var queue = new OperationQueue();
            queue.SetInput(TwoLayers());
            queue.Perform();
            // The scale operation's work about the lower left corner, then the move's.
            OperationHelper.Scale(queue.OutputLayers, 2f, 2f, ReferencePositionStyle.LowerLeft);
            OperationHelper.Move(queue.OutputLayers, 5f, -5f);

            IList<ScanLayer> output = queue.GetOutput();
            Assert.Equal(new[] { "Marking", "Outline" }, output.Select(layer => layer.LayerName));
            Assert.Equal(100f, output[0].LaserParameters.MarkingSpeed);
            var line = Assert.IsType<LineShape>(Assert.Single(output[0].ShapeList));
            Assert.Equal(new[] { 5f, -5f, 25f, -5f }, new[] { line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y });
            var polyline = Assert.IsType<PolylineShape>(Assert.Single(output[1].ShapeList));
            Assert.Equal(new[] { 25f, 15f }, new[] { polyline.VerticeList[1].X, polyline.VerticeList[1].Y });
        }

        [Fact]
        public void QueueOutputMakesAVectorImage()
        {
            var queue = new OperationQueue();
            queue.SetInput(TwoLayers());
            queue.Perform();

            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            VectorImage image = document.CreateVectorImage("Queue", queue.GetOutput(), DistanceUnit.Millimeters);

            var commands = image.ScanCommandSets.SelectMany(set => set.ScanCommands).ToList();
            Assert.Equal(new[] { ScanCommandType.Line, ScanCommandType.Polyline }, commands.Select(command => command.ScanCommandType).ToArray());
            Assert.Equal(10f, ((LineScanCommand)commands[0]).Endpoint.X);
        }

        [Fact]
        public void TwoDModelOfAQueueMovesItsShapes()
        {
            var queue = new OperationQueue();
            queue.SetInput(TwoLayers());
            var model = new WelveVex.Extension.SMAPI.Model2D(queue);
            model.Move(5f, 1f);

            var line = (LineShape)model.ScanLayerList[0].ShapeList[0];
            Assert.Equal(new[] { 5f, 1f, 15f, 1f }, new[] { line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, line.EndPoint.Y });
            Assert.Equal(new System.Drawing.RectangleF(5f, 1f, 10f, 10f), model.BoundingRectangle);
        }
    }
}
