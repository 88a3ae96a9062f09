/*
 * Builds the marking arguments for tray cells, keeps each cell's scan image selection, and defines
 * an undo/redo command for cell editor image changes. Image inclusion follows one rule: a cell
 * with a non-null ScanImageIds list uses that list, otherwise it inherits the processor's list,
 * and the add and remove helpers move a cell onto its own list. GetMarkingAlgorithmShape picks a
 * branch by cell type. Each branch shifts and rotates the cell center by the row, column and depth
 * values, then builds the outline, an X marker for unmarked cells, an algorithm shape with center
 * and size callbacks, optional sequence text, and the scan image shapes placed on the cell. The
 * command stores two integers and passes Undo and Redo to the editor it looks up by id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System.Xml.Serialization;
using Ixtador.Framework;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Automation.TrayMarking;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Extensions;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;


namespace ScanMaster.Automation.TrayMarking
{
    #region Editing
    #region Extensions

    /// <summary>
    /// Keeps the per-cell scan image selection. A null ScanImageIds means the cell follows the
    /// processor-wide list; a non-null list, even an empty one, overrides it.
    /// </summary>
    internal static class CellBaseExtensions
    {

        #region Image inclusion

        /// <summary>
        /// Returns the cell's own list when it is set, otherwise the processor's list. An empty
        /// cell list takes precedence over a full processor list, so such a cell includes nothing.
        /// </summary>
        public static Collection<Guid> GetInclusionList(this CellBase cell, TrayMarkingAutomationObject processor)
        {

            if (cell.ScanImageIds != null)
                return cell.ScanImageIds;
            else
                return processor.ScanImageIds;
        }

        /// <summary>
        /// Uses the same precedence as GetInclusionList and matches on the scan image's Id.
        /// </summary>
        public static bool IncludesScanImage(this CellBase cell, ScanImage scanImage, TrayMarkingAutomationObject processor)
        {
            if (cell.ScanImageIds != null)
                return cell.ScanImageIds.Contains(scanImage.Id);
            else
                return processor.ScanImageIds.Contains(scanImage.Id);
        }

        /// <summary>
        /// On a cell that inherits, a new empty list is created first. After the call the cell
        /// includes only this id and no longer follows the processor's list. Adding an id that is
        /// already present does nothing.
        /// </summary>
        public static void AddImage(this CellBase cell, Guid scanImageId)
        {
            if (cell.ScanImageIds == null)
                cell.SetScanImageIds(new Collection<Guid>());

            if (!cell.ScanImageIds.Contains(scanImageId))
                cell.ScanImageIds.Add(scanImageId);
        }

        /// <summary>
        /// When the cell inherits, nothing is removed by id. The given archive collection is
        /// assigned as the cell's list as it stands, and scanImageId is not used on that path.
        /// </summary>
        public static void RemoveImage(this CellBase cell, Collection<Guid> archive, Guid scanImageId)
        {

            //If cell has a scan image list, remove this image; otherwise, use the given scan image list

            if (cell.ScanImageIds != null)
                cell.ScanImageIds.RemoveIfExists(scanImageId);
            else
                cell.SetScanImageIds(archive);

        }

        /// <summary>
        /// For an inheriting cell this leaves an empty list of its own. The cell then includes no
        /// scan images at all, rather than the processor's list minus this id.
        /// </summary>
        public static void RemoveImage(this CellBase cell, Guid scanImageId)
        {

            //If cell has a scan image list, remove this image; otherwise, create an isolated scan image list

            if (cell.ScanImageIds != null)
                cell.ScanImageIds.RemoveIfExists(scanImageId);
            else
                cell.SetScanImageIds(new Collection<Guid>());
        }

        #endregion
    }


    /// <summary>
    /// Turns cells into the shapes and arguments used for marking, and reads or writes cell sizes
    /// for rectangular and circular cells.
    /// </summary>
    internal static class GeometryUtility
    {

        /// <summary>
        /// Walks the project's scan images in project order and keeps those whose id is in the
        /// cell's inclusion list. Ids with no matching scan image are skipped, and the result
        /// follows project order rather than list order. Shapes are taken in the project's default
        /// unit.
        /// </summary>
        public static IList<IxtadorShape> GetAssignedScanImageShapes(this CellBase cell, global::A.IScanProjectContext data, TrayMarkingAutomationObject settings)
        {
            var shapes = new List<IxtadorShape>();

            var list = cell.GetInclusionList(settings);

            foreach (var si in data.ScanProject.ScanImageList)
            {
                if (list.Contains(si.Id))
                {
                    var p = si.GetShapes(data.ScanProject.ProjectSettings.DefaultUnit);
                    shapes.AddRange( p );
                }
            }

            return shapes;
        }

        /// <summary>
        /// Returns the shape and its algorithm arguments for corresponding Cell
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="automationProcessor"></param>
        /// <param name="settings"></param>
        /// <param name="cellDepth"></param>
        /// <param name="trayRow"></param>
        /// <param name="trayColumn"></param>
        /// <param name="addSequenceNumber"></param>
        /// <returns></returns>
        public static SentinelArguments GetMarkingAlgorithmShape(this CellBase cell, global::A.IScanProjectContext automationProcessor,
                                                                 TrayMarkingAutomationObject settings, float cellDepth, TrayRow trayRow, TrayColumn trayColumn, bool addSequenceNumber)
        {
            // Any cell type other than Rectangular takes the circular branch. The as-casts give
            // null if the cell's actual class does not match its CellContainerType.
            if (cell.CellContainerType == CellType.Rectangular)
                return GetRectangleMarkingAlgorithmShape(cell as RectangularCell, automationProcessor, settings, cellDepth,
                                                                          trayRow, trayColumn, addSequenceNumber) as SentinelArguments;
            else
                return GetCircularMarkingAlgorithmShape(cell as CircularCell, automationProcessor, settings, cellDepth,
                                                                         trayRow, trayColumn, addSequenceNumber);
        }

        private static SentinelArguments GetCircularMarkingAlgorithmShape(this CircularCell cell, global::A.IScanProjectContext automationProcessor,
                                                                  TrayMarkingAutomationObject settings, float cellDepth, TrayRow trayRow, TrayColumn trayColumn, bool addSequenceNumber)
        {
            // Total rotation of the cell's content: the cell's own angle plus the depth angle.
            var radians = cell.Angle + cellDepth;

            var circularArguments = new SentinelArguments();

            // The cell offset plus the row and column shifts is rotated by cellDepth alone, using
            // the standard 2D rotation. Example: offsets summing to (1, 0) with cellDepth π/2 give
            // deltaX = 0 and deltaY = 1.
            float deltaX = (cell.OffsetX + trayRow.HorizontalShift + trayColumn.HorizontalShift) * (float)Math.Cos(cellDepth) -
                           (cell.OffsetY + trayRow.VerticalShift + trayColumn.VerticalShift ) * (float)Math.Sin(cellDepth);
            float deltaY = (cell.OffsetX + trayRow.HorizontalShift + trayColumn.HorizontalShift) * (float)Math.Sin(cellDepth) +
                                (cell.OffsetY + trayRow.VerticalShift + trayColumn.VerticalShift) * (float)Math.Cos(cellDepth);

            // All later geometry is built around this shifted center: outline, X, text angle and
            // inclusion shapes.
            var centerPoint = new IxtadorPoint(cell.CenterPoint.X + deltaX, cell.CenterPoint.Y + deltaY);

            //We polylinearize this arc with a line distance error tollerance of 2 percents
            var ellipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipticalArc.CenterPoint = centerPoint;
            // A full 0 to 360 sweep with the cell radius as major length gives the whole circle
            // outline.
            ellipticalArc.MajorLength = cell.Radius;
            ellipticalArc.StartAngle = 0.0f;
            ellipticalArc.SweepAngle = 360.0f;

            // The deviation is two percent of the radius, so radius 10 gives 0.2. The first
            // exploded result is taken as the outline polyline.
            var deviation = (2.0f *  cell.Radius) / 100.0f;
            var polyline = (IxtadorPolyline)ShapeExploder.ExplodeShapes(ellipticalArc,
                ExplodeOption.DotsAndPolylines, false, deviation).ResultShapes[0];

            circularArguments.SetPoints(polyline);

            //When the cell is not marked, we draw an x on the cell
            var deltaFromCenterPoint = cell.Radius * (float)Math.Cos(System.Math.PI / 4);
            // The offsets r·cos(π/4) and r·sin(π/4) put the line ends on the circle at 45°. For
            // radius 10 both are about 7.07, so the line spans the full diameter of 20.
            var deltaFromCenterPointY = cell.Radius * (float)Math.Sin(System.Math.PI / 4);

            // AddMarkingXShapes uses only the length of the line it is given, here the circle's
            // diameter, so the marker scales with the cell.
            if (!cell.Marking)
            {
                var bottomLeftLine = ( IxtadorLine ) ShapeFactory.CreateShape(IxtadorShapeType.Line);
                bottomLeftLine.StartPoint = new IxtadorPoint(centerPoint.X + deltaFromCenterPoint, centerPoint.Y + deltaFromCenterPointY);
                bottomLeftLine.EndPoint = new IxtadorPoint(centerPoint.X - deltaFromCenterPoint, centerPoint.Y - deltaFromCenterPointY);

                var topLeftLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                topLeftLine.StartPoint = new IxtadorPoint(centerPoint.X - deltaFromCenterPoint, centerPoint.Y + deltaFromCenterPointY);
                topLeftLine.EndPoint = new IxtadorPoint(centerPoint.X + deltaFromCenterPoint, centerPoint.Y - deltaFromCenterPointY);

                var xshape = new List<IxtadorShape>();
                AddMarkingXShapes(radians, centerPoint, xshape, bottomLeftLine);
                circularArguments.AddMarkingShapes(xshape);
            }

            // Marking is copied for marked cells as well, where no X shapes were added.
            circularArguments.Marking = cell.Marking;
            var circularAlgorithmShape = new CircularMarkingAlgorithmShape();
            circularAlgorithmShape.Radius = cell.Radius;
            circularAlgorithmShape.Center = centerPoint;
            circularArguments.AlgorithmShape = circularAlgorithmShape;
            // The callbacks are stored here, not called. Each takes a maximum image radius and the
            // shape object, which it casts to CircularMarkingAlgorithmShape, so they fit only this
            // AlgorithmShape.
            circularArguments.AlgorithmShapeCenterPointCalculator = CalculateAlgorithmShapeCenterPoint;
            circularArguments.AlgorithmShapeDimensionsLimitter = CalculateAlgorithmShapeDimensions;

            if (addSequenceNumber)
            {
                var tray = settings.MarkingTray;
                // The scan order comes from the cell's row and column index in the marking tray.
                // It is shown plus one, so order 0 prints as "1", and the text is turned by the
                // same angle as the cell.
                var index = settings.GetCellIndex(cell);

                var id = global::A.TrayLayout.GetScanOrder(tray, index.RowIndex, index.ColumnIndex);
                circularArguments.Text = (id + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
                circularArguments.TextRadians = radians;
                
            }
            else
                circularArguments.Text = string.Empty;

            var inclusionShapes = new List<IxtadorShape>();

            // Each assigned scan image shape is cloned, moved with the center coordinates, then
            // rotated about the center by the cell angle. The rotation therefore pivots on this
            // cell's center.
            foreach (var shape in cell.GetAssignedScanImageShapes(automationProcessor, settings))
            {
                var cloneShape = shape.Clone();
                cloneShape.Move(centerPoint.X, centerPoint.Y);
                cloneShape.Rotate(radians, centerPoint);

                inclusionShapes.Add(cloneShape);
            }
            circularArguments.SetInclusionShapes(inclusionShapes);
            // The Id is the cell's row and column index in the tray, taken from a second
            // GetCellIndex call.
            circularArguments.Id = settings.GetCellIndex(cell);

            return circularArguments;
                
        }
        
        /// <summary>
        /// The cross is first built as a plus sign around the origin. It is rotated about the
        /// origin before being moved to center; done in the other order, the rotation would swing
        /// it around the origin instead of around the cell.
        /// </summary>
        private static void AddMarkingXShapes(float angle, IxtadorPoint center, List<IxtadorShape> shapes, IxtadorLine line)
        {
            //The x is a cross with the length of the given line, turned by a quarter of pi
            float distX = line.EndPoint.X - line.StartPoint.X;
            var distY = line.EndPoint.Y - line.StartPoint.Y;
            // Thickness is a tenth of the line length, and each arm reaches armLength from the
            // middle. For a diameter of 20 that gives thickness 2 and armLength (20 − 4) / 2 = 8,
            // so the cross is 16 tip to tip and 2 wide.
            float length = (float)Math.Sqrt(distX * distX + distY * distY);
            var thickness = length / 10.0f;
            var armLength = (length - thickness * 2.0f) / 2.0f;

            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // The twelve vertices trace the outline arm by arm (up, right, down, left), passing
            // through the inner corners at ±thickness/2.
            polyline.Vertices.Add(new IxtadorPoint(-thickness / 2.0f, thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(-thickness / 2.0f, armLength));
            polyline.Vertices.Add(new IxtadorPoint(thickness / 2.0f, armLength));
            polyline.Vertices.Add(new IxtadorPoint(thickness / 2.0f, thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(armLength, thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(armLength, -thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(thickness / 2.0f, -thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(thickness / 2.0f, -armLength));
            polyline.Vertices.Add(new IxtadorPoint(-thickness / 2.0f, -armLength));
            polyline.Vertices.Add(new IxtadorPoint(-thickness / 2.0f, -thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(-armLength, -thickness / 2.0f));
            polyline.Vertices.Add(new IxtadorPoint(-armLength, thickness / 2.0f));
            // Closing joins the last vertex back to the first, which completes the left arm.
            polyline.Closed = true;

            polyline.Rotate(angle + (float)(Math.PI / 4.0), new IxtadorPoint(0, 0));
            polyline.Move(center.X, center.Y);

            shapes.Add(polyline);
        }

        /// <summary>
        /// Given tray rownumber, column number, row shift, and column shift, calculates the corners of the cell and returns the shape and algorithm
        /// arguments associated with the corresponding cell
        /// </summary>
        /// <param name="cell">Cell to find properties for</param>
        /// <param name="automationProcessor"><see cref="global::A.IScanProjectContext"/></param>
        /// <param name="settings"><see cref="TrayMarkingAutomationObject"/></param>
        /// <param name="cellDepth"></param>
        /// <param name="trayRow"><see cref="TrayRow"/> (Repeat entry)</param>
        /// <param name="trayColumn"><see cref="TrayColumn"/> (Repeat entry)</param>
        /// <param name="addSequenceNumber">True if it should find sequence number, false otherwise</param>
        /// <returns></returns>
        private static SentinelArguments GetRectangleMarkingAlgorithmShape(this RectangularCell cell, global::A.IScanProjectContext automationProcessor,
                                                                        TrayMarkingAutomationObject settings, float cellDepth, TrayRow trayRow, TrayColumn trayColumn, bool addSequenceNumber)
        {
            var radians = cell.Angle + cellDepth;

            var rectArguments = new SentinelArguments();


            // Same offset rotation as the circular branch. Only cellDepth turns the offset, while
            // the full angle later turns the outline about the shifted center.
            float deltaX = (cell.OffsetX + trayRow.HorizontalShift + trayColumn.HorizontalShift) * (float)Math.Cos(cellDepth) -
                           (cell.OffsetY + trayRow.VerticalShift + trayColumn.VerticalShift) * (float)Math.Sin(cellDepth);
            float deltaY = (cell.OffsetX + trayRow.HorizontalShift + trayColumn.HorizontalShift) * (float)Math.Sin(cellDepth) +
                                (cell.OffsetY + trayRow.VerticalShift + trayColumn.VerticalShift) * (float)Math.Cos(cellDepth);

            var centerPoint = new IxtadorPoint(cell.CenterPoint.X + deltaX, cell.CenterPoint.Y + deltaY);

            // The corners lie at (−w/2,−h/2), (+w/2,−h/2), (+w/2,+h/2) and (−w/2,+h/2) from the
            // center. Width 30 and height 40 at center (0,0) give (−15,−20), (15,−20), (15,20),
            // (−15,20).
            var firstEdge = new IxtadorPoint(centerPoint.X - (cell.Width / 2.0f),
                                         centerPoint.Y - (cell.Height / 2.0f));

            var secondEdge = new IxtadorPoint(centerPoint.X + (cell.Width / 2.0f),
                                         centerPoint.Y - (cell.Height / 2.0f));

            var thirdEdge = new IxtadorPoint(centerPoint.X + (cell.Width / 2.0f),
                                         centerPoint.Y + (cell.Height / 2.0f));

            var fourthEdge = new IxtadorPoint(centerPoint.X - (cell.Width / 2.0f),
                                         centerPoint.Y + (cell.Height / 2.0f));

            var rectPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            rectPolyline.Vertices.Add(firstEdge);
            rectPolyline.Vertices.Add(secondEdge);
            rectPolyline.Vertices.Add(thirdEdge);
            rectPolyline.Vertices.Add(fourthEdge);
            rectPolyline.Closed = true;

            rectPolyline.Rotate(radians, centerPoint);

            rectArguments.SetPoints(rectPolyline);

            if (!cell.Marking)
            {
                // The rectangular X is built directly from the cell's width and height instead of
                // from a line.
                var xshape = AddMarkingXShapes(cell, radians, centerPoint);
                rectArguments.AddMarkingShapes(xshape);
            }


            rectArguments.Marking = cell.Marking;
            var rectAlgorithmShape = new RectangularMarkingAlgorithmShape();
            rectAlgorithmShape.Height = cell.Height;
            rectAlgorithmShape.Width = cell.Width;
            rectAlgorithmShape.Angle = radians;
            // Center is set to fourthEdge, not centerPoint;
            // CalculateRectangularAlgorithmShapeCenterPoint starts from this point.
            rectAlgorithmShape.Center = fourthEdge;
            rectArguments.AlgorithmShape = rectAlgorithmShape;
            // Both callbacks expect a RectangularMarkingAlgorithmShape as their object argument.
            rectArguments.AlgorithmShapeCenterPointCalculator = new SentinelArguments.AlgorithmShapeCenterPointDelegate(CalculateRectangularAlgorithmShapeCenterPoint);
            rectArguments.AlgorithmShapeDimensionsLimitter = CalculateRectangularAlgorithmShapeDimensions;

            if (addSequenceNumber)
            {
                var tray = settings.MarkingTray;
                var index = settings.GetCellIndex(cell);

                var id = global::A.TrayLayout.GetScanOrder(tray, index.RowIndex, index.ColumnIndex);

                // As for the circular cell text, the starting sequence index is shown plus one,
                // formatted with the current culture.
                rectArguments.Text = (id + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
                rectArguments.TextRadians = radians;
            }
            else
                rectArguments.Text = string.Empty;


            //Locate shapes at the center point of cell
            var inclusionShapes = new List<IxtadorShape>();

            // Placed the same way as in the circular branch: clone, move with the center
            // coordinates, then rotate about the center.
            foreach (var shape in cell.GetAssignedScanImageShapes(automationProcessor, settings))
            {
                var cloneShape = shape.Clone();
                cloneShape.Move(centerPoint.X, centerPoint.Y);
                cloneShape.Rotate(radians, centerPoint);

                inclusionShapes.Add(cloneShape);
            }
            rectArguments.SetInclusionShapes(inclusionShapes);
            rectArguments.Id = settings.GetCellIndex(cell);
            return rectArguments;
        }

        /// <summary>
        /// a is a tenth of the diagonal, so width 30 and height 40 give a diagonal of 50 and a = 5.
        /// The twelve vertices outline an X whose arm tips sit a and 2a in from each corner, with
        /// waist points at (0,±a) and (±a,0). It is rotated about the origin by angle, with no
        /// extra π/4 as in the circular version, and then moved to center.
        /// </summary>
        private static List<IxtadorShape> AddMarkingXShapes(RectangularCell cell,  float angle, IxtadorPoint center)
        {
            var a = (float)Math.Sqrt((cell.Height * cell.Height) + (cell.Width * cell.Width));
            a = a / 10.0f;

            var polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polyline.Vertices.Add(new IxtadorPoint(-(cell.Width / 2) + a,         (cell.Height / 2) - (a * 2.0f)  )  );
            polyline.Vertices.Add(new IxtadorPoint(-(cell.Width / 2) + (a * 2.0f), (cell.Height / 2) - a));
            polyline.Vertices.Add(new IxtadorPoint(0, a));
            polyline.Vertices.Add(new IxtadorPoint((cell.Width / 2) - (a * 2.0f), (cell.Height / 2) - a));
            polyline.Vertices.Add(new IxtadorPoint((cell.Width / 2) - a, (cell.Height / 2) - (a * 2.0f) ));
            polyline.Vertices.Add(new IxtadorPoint(a, 0));
            polyline.Vertices.Add(new IxtadorPoint((cell.Width / 2.0f) - a, - (cell.Height / 2.0f) + (a * 2.0f) ));
            polyline.Vertices.Add(new IxtadorPoint((cell.Width / 2) - (a * 2.0f), -(cell.Height / 2) + a));
            polyline.Vertices.Add(new IxtadorPoint(0, -a));
            polyline.Vertices.Add(new IxtadorPoint(-(cell.Width / 2) + (a * 2.0f), -(cell.Height / 2) + a));
            polyline.Vertices.Add(new IxtadorPoint(-(cell.Width / 2) + a, -(cell.Height / 2) + (a * 2.0f) ));
            polyline.Vertices.Add(new IxtadorPoint(-a, 0));
            polyline.Closed = true;

            polyline.Rotate(angle, new IxtadorPoint(0, 0));
            polyline.Move(center.X, center.Y);
            return new List<IxtadorShape> { polyline };
        }


        /// <summary>
        /// Returns a boxed value: SizeF(width, height) for rectangular cells and the float radius
        /// for circular ones, so callers must know the cell type to unbox it.
        /// </summary>
        public static object GetCellSize(this CellBase cell)
        {
            if (cell.CellContainerType == CellType.Rectangular)
            {
                var rectCell = cell as RectangularCell;
                return new SizeF(rectCell.Width, rectCell.Height);
            }
            else
            {
                var circularCell = cell as CircularCell;
                return circularCell.Radius;
            }
        }

        /// <summary>
        /// value must match GetCellSize: a boxed SizeF for rectangular cells and a boxed float for
        /// circular ones. Any other boxed type throws InvalidCastException on unboxing. A null is
        /// ignored for circular cells, but for a rectangular cell it throws NullReferenceException
        /// when unboxed to SizeF.
        /// </summary>
        public static void SetCellSize(this CellBase cell, object value)
        {
            if (cell.CellContainerType == CellType.Rectangular)
            {
                var rectCell = cell as RectangularCell;
                var size = (SizeF)value;
                rectCell.Width = size.Width;
                rectCell.Height = size.Height;
            }
            else
            {
                var circularCell = cell as CircularCell;
                if (value != null)
                {
                    float radius = (float)value;
                    circularCell.Radius = radius;
                }
            }
        }

        /// <summary>
        /// Circular cells report their bounding square, so radius 5 gives 10 × 10.
        /// </summary>
        public static SizeF GetCellSizeAsSizeF(this CellBase cell)
        {
            if (cell.CellContainerType == CellType.Rectangular)
            {
                var rectCell = cell as RectangularCell;
                return new SizeF(rectCell.Width, rectCell.Height);
            }
            else
            {
                var circularCell = cell as CircularCell;
                return new SizeF(circularCell.Radius * 2.0f, circularCell.Radius * 2.0f);
            }
        }

        /// <summary>
        /// The square's side is min(2r, 2·max). The point keeps the center X and sets Y to center.Y
        /// + r − side. For r = 10 and max 4 the side is 8, giving (cx, cy + 2); with max ≥ 10 the
        /// side is 20, giving (cx, cy − 10).
        /// </summary>
        private static IxtadorPoint CalculateAlgorithmShapeCenterPoint(float maximumImageRadius, object algorithmShape)
        {
            var circle = algorithmShape as CircularMarkingAlgorithmShape;

            SizeF size = new SizeF(Math.Min((circle.Radius * 2.0f), maximumImageRadius * 2.0f ), Math.Min((circle.Radius * 2.0f), maximumImageRadius * 2.0f));

            var x = 0.0f;

            var y = circle.Radius;

            //Move the starting y coordinates up
            return new IxtadorPoint(circle.Center.X - x, circle.Center.Y + y - size.Height);

        }

        /// <summary>
        /// Returns the square of side min(2r, 2·max), the same size used in
        /// CalculateAlgorithmShapeCenterPoint.
        /// </summary>
        private static SizeF CalculateAlgorithmShapeDimensions(float maximumImageRadius, object algorithmShape)
        {
            var circle = algorithmShape as CircularMarkingAlgorithmShape;

            return new SizeF(Math.Min((circle.Radius * 2.0f), maximumImageRadius * 2.0f), Math.Min((circle.Radius * 2.0f), maximumImageRadius * 2.0f));

        }

        /// <summary>
        /// The limit takes its width from Height/2 and its height from Width/2, each capped at
        /// twice the maximum image radius. The result moves from Center by limit.Height along (sin,
        /// −cos) of the angle. At angle 0 with width 30 and max 10 that is min(15, 20) = 15, giving
        /// (Center.X, Center.Y − 15).
        /// </summary>
        private static IxtadorPoint CalculateRectangularAlgorithmShapeCenterPoint(float maximumImageRadius, object shape)
        {

            var rectangularAlgorithmShape = shape as RectangularMarkingAlgorithmShape;
            var rectangularLimit = new SizeF(Math.Min(rectangularAlgorithmShape.Height / 2.0f, maximumImageRadius * 2.0f),
                                         Math.Min(rectangularAlgorithmShape.Width / 2.0f, maximumImageRadius * 2.0f));

            return new IxtadorPoint(rectangularAlgorithmShape.Center.X + rectangularLimit.Height * (float)System.Math.Sin(rectangularAlgorithmShape.Angle),
                                rectangularAlgorithmShape.Center.Y - rectangularLimit.Height * (float)System.Math.Cos(rectangularAlgorithmShape.Angle));
        }

        /// <summary>
        /// Returns the same capped size as the center point calculation (width from Height/2,
        /// height from Width/2), so both callbacks agree.
        /// </summary>
        private static SizeF CalculateRectangularAlgorithmShapeDimensions(float maximumImageRadius, object algorithmShape)
        {
            var rectangularAlgorithmShape = algorithmShape as RectangularMarkingAlgorithmShape;
            var rectangularLimit = new SizeF(Math.Min(rectangularAlgorithmShape.Height / 2.0f, maximumImageRadius * 2.0f),
                                         Math.Min(rectangularAlgorithmShape.Width / 2.0f, maximumImageRadius * 2.0f));



            return rectangularLimit;
        }
    }
    #endregion
    #endregion
}

namespace ScanMaster.Automation.TrayMarking.CellViewer
{
    #region Command classes

    /// <summary>
    /// An undo/redo entry for a cell editor image change. It records only the target document id
    /// and the image index; undo and redo act on the tray cell editor (ITrayCellEditor) resolved from that id.
    /// </summary>
    [Serializable]
    internal class CellEditorImageChangedCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The command keeps these as integers, not references, so it serializes as two ints. The
        /// editor is looked up through the provider on each Undo or Redo.
        /// </summary>
        private int undoRedoTargetDocumentId;
        private int imageIndex;

        public CellEditorImageChangedCmd(int undoTargetId, int imageIndex)
        {
            this.undoRedoTargetDocumentId = undoTargetId;
            this.imageIndex = imageIndex;
        }

        #region ISerializable Members
        /// <summary>
        /// Deserialization constructor. The key names must match those written in GetObjectData, or
        /// GetInt32 throws SerializationException.
        /// </summary>
        protected CellEditorImageChangedCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.imageIndex = info.GetInt32("ImageIndex");
            this.undoRedoTargetDocumentId = info.GetInt32("UndoRedoTargetDocumentId");

        }
        #endregion

        #region ICommand Members

        /// <summary>
        /// The target must resolve to the tray cell editor (ITrayCellEditor); otherwise the cast throws.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((global::A.ITrayCellEditor)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId)).UndoImageEdit(imageIndex);
        }

        /// <summary>
        /// Uses the same lookup and cast as Undo, passing the same stored index to RedoImageEdit.
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((global::A.ITrayCellEditor)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetDocumentId)).RedoImageEdit(imageIndex);
        }

        /// <summary>
        /// Empty: the command does nothing when executed and only acts on Undo and Redo.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        { }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes both integers under the keys the protected constructor reads. The method is
        /// virtual, so a derived class can override it.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(
        System.Security.Permissions.SecurityAction.LinkDemand,
        Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("ImageIndex", this.imageIndex);
            info.AddValue("UndoRedoTargetDocumentId", this.undoRedoTargetDocumentId);
        }

        #endregion
    }
    #endregion
}
