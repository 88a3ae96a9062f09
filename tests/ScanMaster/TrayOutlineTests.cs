using System.Linq;
using A;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tray automation: a tray of 3 columns by 2 rows, its cells 10 by 5, is outlined from
    // its location by its cell size, margins, gaps and the gaps between its column groups.
    public class TrayOutlineTests
    {
        [Fact]
        public void ATrayOutlineSpansItsCellsMarginsAndGaps()
        {
            var tray = new Tray { RowCount = 2, ColumnCount = 3, MarginX = 1f, MarginY = 1f, RowGap = 2f, ColumnGap = 2f, ColumnsPerGroup = 2, GroupColumnGap = 3f };
            for (int i = 0; i < 6; i++)
            {
                tray.CellList.Add(new RectangularCell { Width = 10f, Height = 5f });
            }

            var outline = (IxtadorPolyline)Assert.Single(tray.CreateOutline());

            Assert.True(outline.Closed);
            Assert.Equal(new[] { 0f, 39f, 39f, 0f }, outline.Vertices.Select(v => v.X));
            Assert.Equal(new[] { 0f, 0f, 14f, 14f }, outline.Vertices.Select(v => v.Y));
        }
    }
}
