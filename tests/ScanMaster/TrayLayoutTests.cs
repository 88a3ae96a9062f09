using System;
using System.Drawing;
using System.Linq;
using A;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Tray automation: a tray of 5 rows by 3 columns of 10 x 4 cells, with gaps, margins and
    // rows grouped in twos, is laid out: its size and the outline drawn at its place, turned by its
    // angle.
    public class TrayLayoutTests
    {
        [Fact]
        public void ATrayIsSizedByItsCellsGapsMarginsAndGroupsAndOutlinedAtItsPlace()
        {
            var tray = new Tray { RowCount = 5, ColumnCount = 3, RowGap = 2, ColumnGap = 1, MarginX = 3, MarginY = 1, RowsPerGroup = 2, GroupRowGap = 5 };
            tray.Location = new IxtadorPoint(100, 50);
            tray.Angle = (float)(Math.PI / 2);
            for (int i = 0; i < 15; i++)
            {
                tray.CellList.Add(new RectangularCell { Width = 10, Height = 4 });
            }

            Assert.Equal(new SizeF(10, 4), tray.GetFirstCellSize());
            Assert.Equal(new SizeF(38, 40), tray.GetTraySize(tray.GetFirstCellSize()));

            var outline = (IxtadorPolyline)Assert.Single(tray.CreateOutline());
            Assert.True(outline.Closed);
            var corners = outline.Vertices.Select(v => (Math.Round(v.X, 3), Math.Round(v.Y, 3)));
            Assert.Equal(new[] { (100.0, 50.0), (100.0, 88.0), (60.0, 88.0), (60.0, 50.0) }, corners);
        }

        // A column's angle reaches every row of a tray with more rows than columns.
        [Fact]
        public void AColumnsAngleReachesEveryRowOfATallTray()
        {
            var tray = new Tray { RowCount = 5, ColumnCount = 3 };
            for (int i = 0; i < 15; i++)
            {
                tray.CellList.Add(new RectangularCell { Width = 10, Height = 4 });
            }

            TrayExtensions.SetColumnAngle(tray, 1, 30f);

            Assert.Equal(new[] { 0f, 30f, 0f, 0f, 30f, 0f, 0f, 30f, 0f, 0f, 30f, 0f, 0f, 30f, 0f }, tray.CellList.Select(cell => cell.Angle));
        }
    }
}
