using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using A;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.AppObject;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.ScanInterface.Command;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Job 4, tiling: a project's image laid out on a 3 x 2 grid of 10 x 10 cells gives each cell a
    // document holding the shapes whose middle it holds; a shape outside the grid is left out.
    public class TilingOfAProjectTests
    {
        /// <summary>The project's services, of which the tiling step reads the project.</summary>
        private class ProjectServices : RealProxy
        {
            private readonly ScanProject project;
            public ProjectServices(ScanProject project) : base(typeof(HKJ)) { this.project = project; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodName == "get_ScanProject" ? project : null, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IxtadorLine Line(float x0, float y0, float x1, float y1)
        {
            var line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.Set(x0, y0);
            line.EndPoint.Set(x1, y1);
            return line;
        }

        [Fact]
        public void EachCellGetsTheShapesWhoseMiddleItHolds()
        {
            var project = new ScanProject();
            var image = new ScanImage(project.ProjectSettings);
            image.ShapeDocument.LayerList[0].AddShapes(new IxtadorShape[] { Line(12, 2, 18, 8), Line(21, 12, 29, 18), Line(23, 11, 27, 19), Line(100, 100, 110, 100) });
            project.ScanImageList.Add(image);
            var grid = new RectangularCellTilingGrid();
            grid.A(new IxtadorPoint(0, 0), 3, 2, 10, 10);
            var tiling = new TilingAutomationObject(project) { TilingGrid = grid };
            tiling.ScanImageIds.Add(image.Id);

            var documents = FMK.A(FMK.B(tiling, project, null, false), project, null);

            Assert.Equal(6, documents.Count);
            var middles = documents.Select(document => string.Join(" ", document.LayerList[0].ShapeList.Cast<IxtadorLine>()
                .Select(line => (line.StartPoint.X + line.EndPoint.X) / 2 + "," + (line.StartPoint.Y + line.EndPoint.Y) / 2)));
            Assert.Equal(new[] { "", "", "", "", "15,5", "25,15 25,15" }, middles.OrderBy(text => text.Length).ThenBy(text => text));
        }
    
        // The marking's tiling step writes an image per cell document, its shapes moved to the
        // middle of its cell (a polygon the grid's lines make), then the tiling script from its
        // template, with the cells' middles; the comment on the cycle times is MJJ's text, which
        // its resource doesn't give (null, an empty comment). The shapes carry no laser
        // properties, whose constants are hidden.
        [Fact]
        public void TheMarkingWritesEachCellsImageAroundTheCellsMiddle()
        {
            var project = new ScanProject();
            var grid = new RectangularCellTilingGrid();
            grid.A(new IxtadorPoint(0, 0), 2, 1, 10, 10);
            var tiling = new TilingAutomationObject(project) { TilingGrid = grid, VariableName = "Plate" };
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList.Add(new ShapeDocument());
            grid.TilingGridCellList[1].LayerList[0].AddShapes(new IxtadorShape[] { Line(12, 2, 18, 8) });
            var unit = VectorDocumentUtil.ConvertSourceUnitType(project.ProjectSettings.DefaultUnit.UnitType);
            ScanDocument scanDocument = new ScanDeviceManager().CreateScanDocumentOffline(unit, true);

            FMK.A(tiling, (HKJ)new ProjectServices(project).GetTransparentProxy(), null, new LaserSettings(), scanDocument);

            var images = scanDocument.GetVectorImages();
            Assert.Equal(2, images.Count);
            var line = (LineScanCommand)images[1].ScanCommandSets.SelectMany(set => set.ScanCommands).Last();
            Assert.Equal(new[] { 3f, 3f }, new[] { line.Endpoint.X, line.Endpoint.Y });
            var script = scanDocument.Scripts.Single();
            var suffix = script.Name.Substring("hostJobProperties.scriptPlate".Length);
            Assert.Equal("Plate_1_" + suffix, images[1].Name);
            Assert.Contains("float Plate" + suffix + "_MiddleX[] = { 5,15, };", script.Script);
        }
    }
}
