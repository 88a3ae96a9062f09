using System.IO;
using System.Linq;
using A;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Save and open a 2D project. The editor TwoDScanProjectEditorVM does not load under Mono (it is an
    // IProjectEditor, whose View is a WPF FrameworkElement) and the type manager's constructor
    // builds the WPF workspace TwoDWorkspace2DViewModel, so the project is made as the type manager's NewProject makes
    // it, written by the file writer of the editor's save (ProjectSaveHelper.SaveProject's
    // ProjectFileSaver) and read back as the type manager's PerformProjectOpen reads it (without
    // the editor's 3D core, whose native engine is not here; a project without models leaves it).
    public class TwoDProjectTests
    {
        [Fact]
        public void ASavedProjectOpensWithItsLayersAndShapes()
        {
            var project = new ScanProject();
            var image = new ScanImage(project.ProjectSettings) { DocumentName = "Image (1)" };
            image.LaserProperties = LaserPropertyUtil.GetLaserProperties(new LaserSettings(), project.ProjectSettings.DefaultUnit);
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.EndPoint.Copy(10, 5, 0);
            image.ShapeDocument.LayerList[0].AddShapes(new IxtadorShape[] { line });
            var holes = new IxtadorLayer { LayerName = "Holes" };
            holes.AddShapes(new[] { ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc) });
            image.ShapeDocument.Layers.Add(holes);
            project.ScanImageList.Add(image);
            string path = Path.GetTempFileName();

            var saver = new ProjectFileSaver(project, true, null);
            Assert.True(saver.Save(path));
            var opened = new ScanProject();
            using (var reader = new BinaryReader(File.Open(path, FileMode.Open)))
            {
                opened.Deserialize(reader, null, null);
            }

            ShapeDocument document = Assert.Single(opened.ScanImageList).ShapeDocument;
            Assert.Equal(new[] { image.ShapeDocument.LayerList[0].LayerName, "Holes" }, document.LayerList.Select(layer => layer.LayerName));
            var readLine = Assert.IsType<IxtadorLine>(Assert.Single(document.LayerList[0].ShapeList));
            Assert.Equal(10f, readLine.EndPoint.X);
            Assert.Equal(5f, readLine.EndPoint.Y);
            Assert.Equal(IxtadorShapeType.EllipticalArc, Assert.Single(document.LayerList[1].ShapeList).ShapeType);
        }
    }
}
