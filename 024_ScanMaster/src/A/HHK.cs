using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Image2D;

namespace A
{
    /// <summary>
    /// A tray's layout as EGK builds it for the tray marking script and the tray editor: one item
    /// per cell, in the tray's row-major cell order, and the tray's outline.
    /// </summary>
    internal class HHK
    {
        public HHK()
        {
            Cells = new List<LHK>();
            Outline = new List<IxtadorShape>();
        }

        public IList<LHK> Cells { get; private set; }

        public IList<IxtadorShape> Outline { get; private set; }

        public void A(List<LHK> cells)
        {
            Cells = cells;
        }

        public void A(List<IxtadorShape> outline)
        {
            Outline = outline;
        }
    }

    /// <summary>
    /// One cell of a tray's layout: its key (its index in the tray's cell list, as text), whether
    /// it is marked, the shapes of the scan images it marks placed at the cell, and its outline.
    /// </summary>
    internal class LHK
    {
        public LHK(string key, bool marking, IList<IxtadorShape> shapes, IxtadorShape outline)
        {
            Key = key;
            Marking = marking;
            Shapes = shapes;
            Outline = outline;
        }

        public string Key { get; private set; }

        public bool Marking { get; private set; }

        public IList<IxtadorShape> Shapes { get; private set; }

        public IxtadorShape Outline { get; private set; }
    }

    /// <summary>
    /// A tray cell's size and its place in the tray's layout.
    /// </summary>
    internal static class TrayCellLayout
    {
        /// <summary>
        /// The cell's size: a rectangular cell's width and height, a circular cell's bounding
        /// square.
        /// </summary>
        internal static SizeF fgy(this CellBase cell)
        {
            RectangularCell rectangularCell = cell as RectangularCell;
            if (rectangularCell != null)
            {
                return new SizeF(rectangularCell.Width, rectangularCell.Height);
            }
            float diameter = ((CircularCell)cell).Radius * 2f;
            return new SizeF(diameter, diameter);
        }

        /// <summary>
        /// The cell's layout item. The cell's centre is half a cell in from the tray's margin past
        /// the cells, gaps and group gaps before it, moved by the cell's offsets and its row's and
        /// column's shifts, turned by the tray's angle (radians) about the tray's location. The
        /// scan images the cell marks (its own list, else the tray marking's) are copied onto that
        /// centre and turned by the tray's and the cell's angles; the outline is the cell's
        /// rectangle or circle there. Whether the cell is on the tray's edge is not kept: nothing
        /// reads it.
        /// </summary>
        internal static LHK A(this CellBase cell, HKJ project, TrayMarkingAutomationObject automationObject, float angle, TrayRow row, TrayColumn column, bool isEdgeCell)
        {
            Tray tray = automationObject.MarkingTray;
            SizeF cellSize = cell.fgy();
            float groupOffsetX = tray.ColumnsPerGroup > 0 ? (column.Index / tray.ColumnsPerGroup) * tray.GroupColumnGap : 0f;
            float groupOffsetY = tray.RowsPerGroup > 0 ? (row.Index / tray.RowsPerGroup) * tray.GroupRowGap : 0f;
            float x = tray.MarginX + column.Index * (cellSize.Width + tray.ColumnGap) + groupOffsetX + cellSize.Width / 2f + cell.OffsetX + row.HorizontalShift + column.HorizontalShift;
            float y = tray.MarginY + row.Index * (cellSize.Height + tray.RowGap) + groupOffsetY + cellSize.Height / 2f + cell.OffsetY + row.VerticalShift + column.VerticalShift;
            IxtadorPoint center = new IxtadorPoint(
                x * (float)Math.Cos(angle) - y * (float)Math.Sin(angle) + tray.Location.X,
                x * (float)Math.Sin(angle) + y * (float)Math.Cos(angle) + tray.Location.Y);

            IList<Guid> imageIds = (IList<Guid>)cell.ScanImageIds ?? automationObject.ScanImageIds;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (ScanImage scanImage in project.ScanProject.ScanImageList.Where(image => imageIds.Contains(image.Id)))
            {
                foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
                {
                    foreach (IxtadorShape shape in layer.ShapeList)
                    {
                        IxtadorShape cellShape = shape.Clone();
                        cellShape.Rotate(angle + cell.Angle, new IxtadorPoint());
                        cellShape.Move(center.X, center.Y);
                        shapes.Add(cellShape);
                    }
                }
            }

            IxtadorShape outline;
            if (cell is CircularCell)
            {
                IxtadorEllipticalArc circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
                circle.CenterPoint = center;
                circle.MajorLength = cellSize.Width / 2f;
                circle.StartAngle = 0f;
                circle.SweepAngle = (float)(2 * Math.PI);
                outline = circle;
            }
            else
            {
                IxtadorPolyline rectangle = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                rectangle.Vertices.Add(new IxtadorPoint(center.X - cellSize.Width / 2f, center.Y - cellSize.Height / 2f));
                rectangle.Vertices.Add(new IxtadorPoint(center.X - cellSize.Width / 2f, center.Y + cellSize.Height / 2f));
                rectangle.Vertices.Add(new IxtadorPoint(center.X + cellSize.Width / 2f, center.Y + cellSize.Height / 2f));
                rectangle.Vertices.Add(new IxtadorPoint(center.X + cellSize.Width / 2f, center.Y - cellSize.Height / 2f));
                rectangle.Closed = true;
                ((IxtadorShape)rectangle).Rotate(angle + cell.Angle, center);
                outline = rectangle;
            }

            string key = (row.Index * tray.ColumnCount + column.Index).ToString(CultureInfo.InvariantCulture);
            return new LHK(key, cell.Marking, shapes, outline);
        }
    }
}
