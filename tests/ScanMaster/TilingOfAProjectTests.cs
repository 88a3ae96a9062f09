using System.Linq;
using A;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Job 4, tiling: a project's image laid out on a 3 x 2 grid of 10 x 10 cells gives each cell a
    // document holding the shapes whose middle it holds; a shape outside the grid is left out.
    public class TilingOfAProjectTests
    {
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
    }
}
