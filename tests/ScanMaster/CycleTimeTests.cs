using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// The image's cycle time (ScanImageView's button, ScanImageVM.DisplayCycleTimeSimulation,
    /// CycleTimeCalculator). The calculator reads the part's hidden constants from its first line
    /// (its delay factors and scales among them), so its arithmetic is run here as it times a line:
    /// the jump from the last point at the jump speed and the line at the mark speed, with no delays.
    /// </summary>
    public class CycleTimeTests
    {
        [Fact]
        public void TwoLinesAreTimedOnceAsTheScanApiTimesThem()
        {
            var layer = new ScanLayer { LaserParameters = new LaserParameters { MarkingSpeed = 100, JumpSpeed = 1000, MarkDelay = 0, JumpDelay = 0, PolyDelay = 0, RepeatCount = 1 } };
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(10, 0, 0), EndPoint = new Point3D(20, 0, 0) });
            layer.AddToShapeList(new LineShape { StartPoint = new Point3D(20, 10, 0), EndPoint = new Point3D(40, 10, 0) });
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(DistanceUnit.Millimeters, true);
            document.CreateVectorImage("Lines", new List<ScanLayer> { layer }, DistanceUnit.Millimeters);

            var lines = new List<IxtadorLine>();
            foreach (float[] ends in new[] { new float[] { 10, 0, 20, 0 }, new float[] { 20, 10, 40, 10 } })
            {
                var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.StartPoint = new IxtadorPoint(ends[0], ends[1]);
                line.EndPoint = new IxtadorPoint(ends[2], ends[3]);
                lines.Add(line);
            }

            var last = new IxtadorPoint();
            float time = 0;
            foreach (IxtadorLine line in lines)
            {
                // The explode arm's option hands a line back as it is: the calculator times a line
                // in its line arm only (timed in both it came to 0.65 s).
                IxtadorShape piece = Assert.Single(ShapeExploder.ExplodeShapes(line, ExplodeOption.DotsAndLines, false, 1f).ResultShapes);
                Assert.Same(line, piece);
                time += last.DistanceTo(line.StartPoint) / 1000f + line.StartPoint.DistanceTo(line.EndPoint) / 100f;
                last = line.EndPoint;
            }

            Assert.Equal(0.32f, document.GetEstimatedCycleTime(), 4);
            Assert.Equal(document.GetEstimatedCycleTime(), time, 4);
        }
    }
}
