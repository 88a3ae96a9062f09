using System;
using System.Linq;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster;
using ScanMaster.AppObject;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Marking: a 2D project's line and circular arc are written into an offline 017 scan
    // document the way the marking builder writes a project's shapes (VectorDocumentUtil, whose
    // arcs go through ScanDeviceShapeConverter), and the image's commands carry their geometry.
    public class ScanDocumentConversionTests
    {
        [Fact]
        public void ALineAndACircularArcBecomeTheImagesLineAndArcCommands()
        {
            var project = new ScanProject();
            Unit unit = project.ProjectSettings.DefaultUnit;
            ScanDocument document = new ScanDeviceManager().CreateScanDocumentOffline(VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType), true);
            VectorImage image = document.CreateVectorImage("Plate", VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType));
            var line = new IxtadorLine { StartPoint = new IxtadorPoint(0f, 0f), EndPoint = new IxtadorPoint(40f, 10f) };
            var arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
            arc.CenterPoint = new IxtadorPoint(20f, 10f);
            arc.MajorLength = 5f;
            arc.RatioMinorMajor = 1f;
            arc.StartAngle = 0f;
            arc.SweepAngle = (float)Math.PI / 2;

            VectorDocumentUtil.UpdateScanImageVectorDocument(new LaserSettings(), line, null, project, image, unit, true);
            ScanDeviceShapeConverter.AddShape(image, arc, 0f, 0.01f);

            var commands = image.ScanCommandSets.SelectMany(set => set.ScanCommands).ToList();
            Assert.Equal(new[] { ScanCommandType.Line, ScanCommandType.EllipticalArc }, commands.Select(c => c.ScanCommandType).ToArray());
            var lineCommand = (LineScanCommand)commands[0];
            Assert.Equal(new[] { 40f, 10f }, new[] { lineCommand.Endpoint.X, lineCommand.Endpoint.Y });
            var arcCommand = (EllipticalArcScanCommand)commands[1];
            Assert.Equal(new[] { 20f, 10f, 5f }, new[] { arcCommand.CenterPoint.X, arcCommand.CenterPoint.Y, arcCommand.MajorAxisLength });
            Assert.Equal((float)Math.PI / 2, arcCommand.SweepAngle, 4);
        }
    }
}
