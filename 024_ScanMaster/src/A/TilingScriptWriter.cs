/*
 * Splits the shapes of a tiling automation's scan images into grid cells, optimizes each cell, and
 * writes and runs the script that steps a scanner through the cells. SectionScanImages builds the
 * cell structure and section generator, sets a per-image diameter and unit scale, and sends each
 * shape through SectionShape. SectionShape dispatches by shape type and keeps a shape whole when
 * all its pieces fall in one cell. Other public methods reorder, optimize or wrap those cells in
 * documents. WriteTilingScript fills an embedded template from TilingCellDocumentBuilder's cell
 * documents, and RunTilingScript loads it with profile scripts onto the selected device.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.Automation.Tiling;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Util;
using Ixtador.Sectioning;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using DrillShape = ScanMaster.Data.Shapes.DrillShape;
using ScanMaster.AppObject;

namespace A {
internal partial class TilingScriptWriter
{
    /// <summary>
    /// Tiling settings read throughout: grid type, scanning order, overlap length, post-processing
    /// and optimization options. It stays null when only the one-argument constructor ran, so the
    /// sectioning and optimization paths cannot be used then.
    /// </summary>
    private TilingAutomationObject tilingAutomation;
    /// <summary>
    /// Source of the scan images, the laser variables and the default unit; sectioned shapes are
    /// scaled from each image's units into this project's default unit.
    /// </summary>
    private ScanProject project;
    private LaserSettings laserSettings;
    private ScanDocument scanDocument;
    /// <summary>
    /// Set per scan image in SectionScanImages, and once in BuildTilingScript, to 0.4 times the
    /// unit's custom units per inch. The Section methods use it as the fallback Diameter and
    /// explode tolerance, so it must be set before any shape is sectioned.
    /// </summary>
    private float defaultDiameter;
    /// <summary>
    /// Factor from the current scan image's units to the project's default unit, set per image in
    /// SectionScanImages. A value of exactly 1 makes ScaleToProjectUnits return the shape itself
    /// instead of a scaled clone.
    /// </summary>
    private float unitScale;
    /// <summary>
    /// Created in SectionScanImages before the first shape is sectioned. Every Section method calls
    /// it with cellStructure, so neither may be used before that method has run.
    /// </summary>
    private SectionGenerator sectionGenerator;
    /// <summary>
    /// Cell layout, rebuilt on each SectionScanImages call. Every cell list in this class has
    /// FaceList.Count minus one entries.
    /// </summary>
    private HalfEdgeStructure cellStructure;
    /// <summary>
    /// Random number text appended to image names, jump labels and script chunk names, so that all
    /// of them carry the same suffix within one writer instance. It stays null with the
    /// one-argument constructor, and string.Format renders null as empty.
    /// </summary>
    private string scriptSuffix;
    /// <summary>
    /// Passed to TilingCellDocumentBuilder and used to refresh the laser variable reference on
    /// scaled laser properties.
    /// </summary>
    private ILaserVariableService laserVariableService;

    /// <summary>
    /// Chains to the one-argument constructor first, so laserVariableService is set before the
    /// remaining fields.
    /// </summary>
    public TilingScriptWriter(TilingAutomationObject automation, ScanProject project, ILaserVariableService laserVariableService, LaserSettings laserSettings, ScanDocument scanDocument)
        : this(laserVariableService)
    {
        this.tilingAutomation = automation;
        this.project = project;
        this.scanDocument = scanDocument;
        this.laserSettings = laserSettings;
        // Random.Next has an exclusive upper bound, so the suffix is a ten-digit number from
        // 1090000000 to 1099999999.
        this.scriptSuffix = new Random()
            .Next(1090000000, 1100000000).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sets only laserVariableService; tilingAutomation, project and the other fields keep their
    /// defaults. With this constructor, only members that take the automation and project as
    /// arguments, such as WriteTilingScript and GetCellDocument, have what they need.
    /// </summary>
    public TilingScriptWriter(ILaserVariableService laserVariableService)
    {
        this.laserVariableService = laserVariableService;
    }

    /// <summary>
    /// These three flags forward the automation's optimization switches. GetOptimizedCells reads
    /// them once and passes them to OptimizeCell.
    /// </summary>
    private bool IsDirectionalOptimizationApplied
    {
        get
        {
            return tilingAutomation.IsDirectionalOptimizationApplied;
        }
    }

    private bool IsPathOptimizationApplied
    {
        get
        {
            return tilingAutomation.IsPathOptimizationApplied;
        }
    }

    private bool IsJoinOperationApplied
    {
        get
        {
            return tilingAutomation.IsJoinOperationApplied;
        }
    }

    /// <summary>
    /// Recursively breaks polylines, paths and the listed hatch types into simpler shapes and
    /// appends them to result; every other shape type is appended unchanged. Result shapes from one
    /// explode step are exploded again, while shapes the exploder reports as non-exploded are
    /// appended as they are.
    /// </summary>
    private static void ExplodeShape(List<IxtadorShape> result, IxtadorShape shape)
    {
        switch (shape.ShapeType)
        {
            case IxtadorShapeType.Polyline:
            case IxtadorShapeType.Path:
            case IxtadorShapeType.HorizontalHatch:
            case IxtadorShapeType.VerticalHatch:
            case IxtadorShapeType.B45HorizontalHatch:
            case IxtadorShapeType.F45HorizontalHatch:
                {
                    // The shape's own Diameter wins; otherwise a fifth of its bounding-box
                    // diagonal is used.
                    float tolerance = TilingScriptWriter.GetExplodeTolerance(shape);
                    // Zero means neither a Diameter nor a usable boundary was found, so a fixed
                    // tolerance of 0.01 keeps the exploder from receiving zero.
                    if (tolerance == 0.0f)
                    {
                        tolerance = 0.01f;
                    }

                    // Asks for boundary shapes and group results. The pieces are new shapes and do
                    // not carry the source's laser properties by themselves.
                    ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.YieldBoundaryShapes | ExplodeOption.YieldIxtadorGroup, false, tolerance);
                    // Copied before recursion, so pieces of pieces inherit the properties through
                    // the same call at each level.
                    TilingScriptWriter.CopyLaserProperties(explodeResult.ResultShapes, shape);

                    foreach (IxtadorShape resultShape in explodeResult.ResultShapes)
                    {
                        TilingScriptWriter.ExplodeShape(result, resultShape);
                    }

                    foreach (IxtadorShape nonExplodedShape in explodeResult.NonExplodedShapes)
                    {
                        result.Add(nonExplodedShape);
                    }

                    break;
                }
            // Every type not listed above ends the recursion here.
            default:
                {
                    result.Add(shape);
                    break;
                }
        }
    }

    /// <summary>
    /// Copies the source's LaserProperties onto each shape in the list, but only when the source
    /// has an extender with that property registered and non-null; otherwise the list is left
    /// untouched. Each shape receives the result of a separate Clone() call through
    /// SetLaserProperties.
    /// </summary>
    private static void CopyLaserProperties(IList<IxtadorShape> shapes, IxtadorShape source)
    {
        LaserProperties laserProperties = null;
        if (source.Extender != null)
        {
            if (source.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
            {
                laserProperties = source.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
            }
        }

        if (laserProperties != null)
        {
            foreach (IxtadorShape shape in shapes)
            {
                TilingScriptWriter.SetLaserProperties(shape, laserProperties);
            }
        }
    }

    /// <summary>
    /// Attaches laserProperties to the shape. It creates the extender when it is missing and
    /// registers the property with a null value before setting it, so the call works on fresh
    /// shapes and on shapes that already carry properties.
    /// </summary>
    private static void SetLaserProperties(IxtadorShape shape, LaserProperties laserProperties)
    {
        if (shape.Extender == null)
        {
            shape.Extender = new PropertyExtender();
        }

        if (!shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
        {
            shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, null);
        }

        // Stores the result of laserProperties.Clone(), not the argument itself.
        shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
    }

    /// <summary>
    /// Returns the shape's Diameter property if it is registered and non-zero, else 0.2 times the
    /// diagonal of its bounding box. Example: a 3 by 4 box has a diagonal of 5, giving 1.0. A
    /// degenerate box with a zero diagonal yields 0.01. If Boundary fails, the result stays 0 and
    /// ExplodeShape substitutes 0.01.
    /// </summary>
    private static float GetExplodeTolerance(IxtadorShape shape)
    {
        float tolerance = 0.0f;
        if (shape.Extender != null)
        {
            if (shape.Extender.IsPropertyRegistered("Diameter"))
            {
                tolerance = shape.Extender.GetProperty<float>("Diameter");
            }
        }

        if (tolerance == 0.0f)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (shape.Boundary(boundary))
            {
                tolerance = (float)Math.Sqrt(boundary.Width * boundary.Width + boundary.Height * boundary.Height) * 0.2f;
                tolerance = tolerance == 0.0f ? 0.01f : tolerance;
            }
        }

        return tolerance;
    }

    /// <summary>
    /// Flattens a section result into one list by appending each cell's shapes in cell index order;
    /// residue shapes are not included.
    /// </summary>
    private static List<IxtadorShape> GetAllCellShapes(SectionResult result)
    {
        List<IxtadorShape> shapes = new List<IxtadorShape>();

        for (int cellIndex = 0; cellIndex < result.CellCount; cellIndex++)
        {
            IList<IxtadorShape> cellShapes = result.GetCellShapes(cellIndex);
            shapes.AddRange(cellShapes);
        }

        return shapes;
    }

    /// <summary>
    /// Returns the shape itself when unitScale is exactly 1, otherwise a clone scaled by unitScale.
    /// Callers that go on to mutate the returned shape therefore touch the original only in the
    /// unscaled case. Example: if the conversion factor is 25.4, a segment of length 2 becomes 50.8
    /// long.
    /// </summary>
    private IxtadorShape ScaleToProjectUnits(IxtadorShape shape)
    {
        if (unitScale != 1.0f)
        {
            shape = shape.Clone();
            shape.Scale(unitScale);
        }
        return shape;
    }

    /// <summary>
    /// Sections a dot after scaling and tags every resulting cell shape with a laser properties
    /// clone; dot pieces also get the original StartPointIndex. SectionShape then decides whether
    /// to keep the dot whole.
    /// </summary>
    private SectionResult SectionDot(IxtadorShape shape, LaserProperties laserProperties, float overlap)
    {
        // Read from the unscaled shape before ScaleToProjectUnits and without a null check, so a
        // dot reaching here must already have an extender holding StartPointIndex.
        int startPointIndex = shape.Extender.GetProperty<int>("StartPointIndex");
        shape = ScaleToProjectUnits(shape);

        SectionResult result = this.sectionGenerator.Section(this.cellStructure, shape, overlap);
        foreach (IxtadorShape cellShape in TilingScriptWriter.GetAllCellShapes(result))
        {
            if (cellShape.ShapeType == IxtadorShapeType.Dot)
            {
                ShapeExtenderExtensions.SetExtenderProperty(cellShape, "StartPointIndex", startPointIndex);
            }

            ShapeExtenderExtensions.SetExtenderProperty(cellShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
        }

        return result;
    }

    /// <summary>
    /// Like SectionDot but for Cartesian hatches. Each cell piece gets a laser properties clone and
    /// the Diameter of the source hatch, or defaultDiameter when the hatch has none. The Diameter
    /// value is copied unchanged, not multiplied by unitScale.
    /// </summary>
    private SectionResult SectionHatch(IxtadorShape shape, LaserProperties laserProperties, float overlap)
    {
        float diameter = this.defaultDiameter;
        if (shape.Extender != null)
        {
            if (shape.Extender.IsPropertyRegistered("Diameter"))
            {
                diameter = shape.Extender.GetProperty<float>("Diameter");
            }
        }

        IxtadorShape scaledShape = ScaleToProjectUnits(shape);
        SectionResult result = this.sectionGenerator.Section(this.cellStructure, scaledShape, overlap);
        foreach (IxtadorShape cellShape in TilingScriptWriter.GetAllCellShapes(result))
        {
            ShapeExtenderExtensions.SetExtenderProperty(cellShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
            ShapeExtenderExtensions.SetExtenderProperty(cellShape, "Diameter", diameter);
        }

        return result;
    }

    /// <summary>
    /// Elliptical and circular arcs are sectioned the same way: scale, section, then stamp a laser
    /// properties clone on every piece. These helpers return the raw result, and SectionShape
    /// passes it through KeepWholeIfInSingleCell.
    /// </summary>
    private SectionResult SectionEllipticalArc(IxtadorShape shape, LaserProperties laserProperties, float overlap)
    {
        shape = ScaleToProjectUnits(shape);

        SectionResult result = this.sectionGenerator.Section(this.cellStructure, shape, overlap);
        foreach (IxtadorShape cellShape in TilingScriptWriter.GetAllCellShapes(result))
        {
            ShapeExtenderExtensions.SetExtenderProperty(cellShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
        }

        return result;
    }

    private SectionResult SectionCircularArc(IxtadorShape shape, LaserProperties laserProperties, float overlap)
    {
        shape = ScaleToProjectUnits(shape);

        SectionResult result = this.sectionGenerator.Section(this.cellStructure, shape, overlap);
        foreach (IxtadorShape cellShape in TilingScriptWriter.GetAllCellShapes(result))
        {
            ShapeExtenderExtensions.SetExtenderProperty(cellShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
        }

        return result;
    }

    /// <summary>
    /// Splits a drill shape's points across cells and adds one drill shape per occupied cell
    /// straight into cells. The points are first moved through the shape's transformation matrix,
    /// so sectioning happens in the same coordinates as for the other shapes.
    /// </summary>
    private SectionResult SectionDrillShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlap)
    {
        // Same Diameter lookup as SectionHatch; the value ends up on every per-cell drill shape.
        float diameter = this.defaultDiameter;
        if (shape.Extender != null)
        {
            if (shape.Extender.IsPropertyRegistered("Diameter"))
            {
                diameter = shape.Extender.GetProperty<float>("Diameter");
            }
        }

        SectionResult result = null;
        // The cast yields null for any shape that is not a DrillShape; in that case nothing is
        // added and null is returned.
        DrillShape drillShape = ScaleToProjectUnits(shape) as DrillShape;

        if (drillShape != null)
        {
            System.Drawing.Drawing2D.Matrix matrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);

            // The pattern comes from the recipe-mode or the manual-mode recipe, depending on
            // UseDrillingRecipe; either may be null.
            DrillPattern pattern;
            if (drillShape.UseDrillingRecipe)
            {
                pattern = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern;
            }
            else
            {
                pattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
            }

            // A missing pattern counts as RotateByAngle, so the rotated path, which keeps a
            // per-point angle, is the default.
            bool rotateByAngle = true;

            if (pattern != null)
            {
                rotateByAngle = pattern.DrillingType == DrillingType.RotateByAngle;
            }

            if (!rotateByAngle)
            {
                // Only X, Y and Z survive in this branch; the per-point Radius is not carried into
                // the sectioned dots.
                IList<IxtadorDot> dots = TilingScriptWriter.TransformDrillPoints(drillShape, matrix);

                // All dots are sectioned in one call, so cell index i of dotResult lines up with
                // cells[i]. Residue shapes of this result are not read.
                SectionResult dotResult = this.sectionGenerator.Section(this.cellStructure, dots, overlap);
                if (dotResult != null)
                {
                    // A cell that receives no dots produces an empty point list, for which
                    // CreateCellDrillShape returns null, so no empty drill shape is added.
                    for (int cellIndex = 0; cellIndex < dotResult.CellCount; cellIndex++)
                    {
                        List<DrillPoint> cellPoints = new List<DrillPoint>();

                        IList<IxtadorShape> cellShapes = dotResult.GetCellShapes(cellIndex);
                        if (cellShapes.Count > 0)
                        {
                            foreach (IxtadorShape cellShape in cellShapes)
                            {
                                if (cellShape.ShapeType == IxtadorShapeType.Dot)
                                {
                                    IxtadorDot dot = (IxtadorDot)cellShape;
                                    cellPoints.Add(new DrillPoint(dot.X, dot.Y, dot.Z));
                                }
                            }
                        }

                        DrillShape cellDrillShape = TilingScriptWriter.CreateCellDrillShape(drillShape, cellPoints, laserProperties, diameter);
                        if (cellDrillShape != null)
                        {
                            cells[cellIndex].Shapes.Add(cellDrillShape);
                        }
                    }
                }
            }
            else
            {
                // Angle-driven patterns need each point's angle carried through sectioning, which
                // the separate method does with an extender property.
                this.SectionRotatedDrillShape(drillShape, matrix, laserProperties, cells, overlap, diameter);
            }
            // The GDI+ matrix is disposed once whichever branch ran has read its elements.
            matrix.Dispose();
        }

        // result is never assigned in this method, so callers receive null and SectionShape
        // returns that null directly. The per-cell drill shapes reach the caller only through
        // cells.
        return result;
    }

    /// <summary>
    /// Applies the affine matrix to every drill point and returns new dots. Matrix.Elements is
    /// ordered m11, m12, m21, m22, dx, dy, so x' = m11·x + m21·y + dx and y' = m12·x + m22·y + dy.
    /// Example: elements 0, 1, -1, 0 with offset (10, 0) map the point (2, 3) to (7, 2). Z is
    /// copied unchanged.
    /// </summary>
    private static IList<IxtadorDot> TransformDrillPoints(DrillShape drillShape, System.Drawing.Drawing2D.Matrix matrix)
    {
        float element0 = matrix.Elements[0];
        float element1 = matrix.Elements[1];
        float element2 = matrix.Elements[2];
        float element3 = matrix.Elements[3];
        float offsetX = matrix.OffsetX;
        float offsetY = matrix.OffsetY;

        List<DrillPoint> drillPoints = drillShape.DrillPointList.ToList();

        List<IxtadorDot> dots = new List<IxtadorDot>();
        foreach (DrillPoint point in drillPoints)
        {
            IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);

            dot.X = element0 * point.X + element2 * point.Y + offsetX;
            dot.Y = element1 * point.X + element3 * point.Y + offsetY;
            dot.Z = point.Z;

            dots.Add(dot);
        }

        return dots;
    }

    /// <summary>
    /// Same transform and sectioning as the non-rotated branch. Each point's Radius value travels
    /// with its dot under the extender key Angle and becomes the fourth DrillPoint argument again
    /// after sectioning.
    /// </summary>
    private void SectionRotatedDrillShape(DrillShape drillShape, System.Drawing.Drawing2D.Matrix matrix, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlap, float diameter)
    {
        string angleKey = "Angle";
        float element0 = matrix.Elements[0];
        float element1 = matrix.Elements[1];
        float element2 = matrix.Elements[2];
        float element3 = matrix.Elements[3];
        float offsetX = matrix.OffsetX;
        float offsetY = matrix.OffsetY;

        List<DrillPoint> drillPoints = drillShape.DrillPointList.ToList();

        List<IxtadorDot> dots = new List<IxtadorDot>();
        foreach (DrillPoint point in drillPoints)
        {
            IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);

            dot.X = element0 * point.X + element2 * point.Y + offsetX;
            dot.Y = element1 * point.X + element3 * point.Y + offsetY;
            dot.Z = point.Z;
            // The value kept under Angle is the point's Radius member, used as it stands.
            float angle = point.Radius;

            if (dot.Extender == null)
            {
                dot.Extender = new PropertyExtender();
            }

            // Set when already registered, otherwise registered with the value; either way the dot
            // carries Angle before sectioning.
            if (dot.Extender.IsPropertyRegistered(angleKey))
            {
                dot.Extender.SetProperty(angleKey, angle);
            }
            else
            {
                dot.Extender.RegisterProperty(angleKey, angle);
            }

            dots.Add(dot);
        }

        SectionResult dotResult = this.sectionGenerator.Section(this.cellStructure, dots, overlap);
        if (dotResult != null)
        {
            for (int cellIndex = 0; cellIndex < dotResult.CellCount; cellIndex++)
            {
                List<DrillPoint> cellPoints = new List<DrillPoint>();

                IList<IxtadorShape> cellShapes = dotResult.GetCellShapes(cellIndex);
                if (cellShapes.Count > 0)
                {
                    foreach (IxtadorShape cellShape in cellShapes)
                    {
                        if (cellShape.ShapeType == IxtadorShapeType.Dot)
                        {
                            IxtadorDot dot = (IxtadorDot)cellShape;
                            // Read without a check, so this relies on the section generator
                            // returning dot pieces whose extender still holds Angle.
                            float pointAngle = dot.Extender.GetProperty<float>(angleKey);

                            cellPoints.Add(new DrillPoint(dot.X, dot.Y, dot.Z, pointAngle));
                        }
                    }
                }

                DrillShape cellDrillShape = TilingScriptWriter.CreateCellDrillShape(drillShape, cellPoints, laserProperties, diameter);
                if (cellDrillShape != null)
                {
                    cells[cellIndex].Shapes.Add(cellDrillShape);
                }
            }
        }
    }

    /// <summary>
    /// Builds a per-cell copy of a drill shape holding only the given points, or returns null when
    /// there are none. The clone keeps the source's settings, replaces its point list, and takes
    /// its location, size and Cbn corners from the points' bounding box. Example: points (1, 2) and
    /// (4, 6) give location (1, 2), width 3, height 4 and upper-right corner (4, 6).
    /// </summary>
    private static DrillShape CreateCellDrillShape(DrillShape source, List<DrillPoint> points, LaserProperties laserProperties, float diameter)
    {
        DrillShape cellShape = null;

        if (points.Count > 0)
        {
            IxtadorRectangle bounds = TilingScriptWriter.GetBoundingBox(points);

            if (bounds != null)
            {
                cellShape = (DrillShape)source.Clone();

                // Cleared before adding, so the clone holds only this cell's points and not the
                // source's full list.
                cellShape.DrillPointList.Clear();
                foreach (DrillPoint point in points)
                {
                    cellShape.AddPoint(point.X, point.Y, point.Z, point.Radius);
                }

                // Laser properties and Diameter are set on the per-cell shape here, because the
                // drill paths add it to cells directly instead of passing through the stamping
                // loops of the other Section methods.
                ShapeExtenderExtensions.SetExtenderProperty(cellShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
                ShapeExtenderExtensions.SetExtenderProperty(cellShape, "Diameter", diameter);

                cellShape.SetLocation(bounds.LowerLeftPoint.Clone());
                cellShape.Width = bounds.Width;
                cellShape.Height = bounds.Height;

                cellShape.SetCbnLowerLeftCorner(new IxtadorPoint(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y));
                cellShape.SetCbnUpperRightCorner(new IxtadorPoint(bounds.LowerLeftPoint.X + cellShape.Width, bounds.LowerLeftPoint.Y + cellShape.Height));
            }
        }

        return cellShape;
    }

    /// <summary>
    /// Returns the axis-aligned box of the points' X and Y, or null for an empty list. Starting
    /// from inverted extremes makes the first point set all four sides, and a single point gives a
    /// zero-size box. Z is ignored.
    /// </summary>
    private static IxtadorRectangle GetBoundingBox(List<DrillPoint> points)
    {
        IxtadorRectangle bounds = null;

        if (points.Count > 0)
        {
            bounds = new IxtadorRectangle();

            bounds.UpperRightPoint.X = float.MinValue;
            bounds.UpperRightPoint.Y = float.MinValue;
            bounds.LowerLeftPoint.X = float.MaxValue;
            bounds.LowerLeftPoint.Y = float.MaxValue;

            for (int index = 0; index < points.Count; index++)
            {
                if (points[index].X < bounds.LowerLeftPoint.X)
                {
                    bounds.LowerLeftPoint.X = points[index].X;
                }

                if (points[index].Y < bounds.LowerLeftPoint.Y)
                {
                    bounds.LowerLeftPoint.Y = points[index].Y;
                }

                if (points[index].X > bounds.UpperRightPoint.X)
                {
                    bounds.UpperRightPoint.X = points[index].X;
                }

                if (points[index].Y > bounds.UpperRightPoint.Y)
                {
                    bounds.UpperRightPoint.Y = points[index].Y;
                }
            }
        }

        return bounds;
    }

    /// <summary>
    /// If every piece of result lies in the same cell and nothing is left as residue, adds the
    /// whole scaled shape to that cell and returns null, so the caller does not also add the
    /// pieces. Otherwise, including when no cell holds any piece, the result is returned unchanged.
    /// </summary>
    private SectionResult KeepWholeIfInSingleCell(IxtadorShape shape, SectionResult result, List<SectionedCellContent> cells)
    {
        int cellIndex = -1;
        bool inSingleCell = true;

        // Scans the cells in index order and stops at the second distinct occupied cell.
        for (int index = 0; index < cells.Count; index++)
        {
            if (result.GetCellShapes(index).Count > 0)
            {
                if (cellIndex == -1)
                {
                    cellIndex = index;
                }
                else if (cellIndex != index)
                {
                    inSingleCell = false;
                    break;
                }
            }
        }

        if (inSingleCell && cellIndex > -1)
        {
            if (result.GetResidueShapes().Count == 0)
            {
                cells[cellIndex].Shapes.Add(ScaleToProjectUnits(shape));
                // Null tells the caller that cells already holds the shape.
                return null;
            }
        }

        return result;
    }

    /// <summary>
    /// Decides per cell whether a cutter-compensated shape touches it by sectioning both its
    /// resulting cutter shapes and its original shape into scratch cell lists. Each touched cell
    /// then gets a whole clone of the compensated shape, clipped to that cell's rectangle widened
    /// by overlap. The sectioned pieces serve only as an occupancy test and are discarded. Always
    /// returns null.
    /// </summary>
    private SectionResult SectionCutterCompensatedShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlap)
    {
        SectionResult result = null;
        CutterCompensatedShape compensatedShape = shape as CutterCompensatedShape;

        if (compensatedShape != null)
        {
            // Scratch lists sized like the caller's cells, one per face minus one, so the indices
            // match cellBounds and cells.
            List<SectionedCellContent> cutterCells = new List<SectionedCellContent>();
            for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
            {
                cutterCells.Add(new SectionedCellContent());
            }

            foreach (IxtadorShape cutterShape in compensatedShape.ResultedCutterShapeList)
            {
                // The recursive SectionShape may place pieces into cutterCells itself and return
                // null, or return a result whose pieces are appended next.
                SectionResult cutterResult = this.SectionShape(cutterShape, laserProperties, cutterCells, overlap);
                if (cutterResult != null)
                {
                    TilingScriptWriter.AddSectionResult(cutterCells, cutterResult);
                }
            }

            List<SectionedCellContent> originalCells = new List<SectionedCellContent>();
            for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
            {
                originalCells.Add(new SectionedCellContent());
            }

            SectionResult originalResult = this.SectionShape(compensatedShape.OriginalShape, laserProperties, originalCells, overlap);
            if (originalResult != null)
            {
                TilingScriptWriter.AddSectionResult(originalCells, originalResult);
            }

            // One rectangle per cell, read by the same index as the scratch lists.
            List<IxtadorRectangle> cellBounds = HalfEdgeTools.GetBoundingRectangles(this.cellStructure);

            for (int index = 0; index < cutterCells.Count; index++)
            {
                // A cell counts as occupied if either the cutter pieces or the original pieces
                // landed in it.
                if (cutterCells[index].Shapes.Count > 0 || originalCells[index].Shapes.Count > 0)
                {
                    CutterCompensatedShape cellShape = (CutterCompensatedShape)compensatedShape.Clone();
                    // The clipping corners are appended to whatever clipping points the clone
                    // already carries.
                    cellShape.ClippingBoundaryPointList.AddRange(this.GetExpandedCorners(cellBounds[index], overlap));

                    // Called after the clipping points change.
                    cellShape.InvalidateResultedData();

                    cells[index].Shapes.Add(cellShape);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the four corners of bounds grown by margin on every side, in the order lower-left,
    /// upper-left, upper-right, lower-right; returns an empty list for null bounds. Example: bounds
    /// (0, 0)-(10, 5) with margin 1 give (-1, -1), (-1, 6), (11, 6) and (11, -1). A negative margin
    /// shrinks the rectangle.
    /// </summary>
    private List<IxtadorPoint> GetExpandedCorners(IxtadorRectangle bounds, float margin)
    {
        List<IxtadorPoint> corners = new List<IxtadorPoint>();

        if (bounds != null)
        {
            // Corner points are clones or new points, so the offsets below do not move bounds
            // itself.
            corners.Add(bounds.LowerLeftPoint.Clone());
            corners.Add(new IxtadorPoint(bounds.LowerLeftPoint.X, bounds.UpperRightPoint.Y));
            corners.Add(bounds.UpperRightPoint.Clone());
            corners.Add(new IxtadorPoint(bounds.UpperRightPoint.X, bounds.LowerLeftPoint.Y));

            corners[0].X -= margin;
            corners[0].Y -= margin;

            corners[1].X -= margin;
            corners[1].Y += margin;

            corners[2].X += margin;
            corners[2].Y += margin;

            corners[3].X += margin;
            corners[3].Y -= margin;
        }

        return corners;
    }

    /// <summary>
    /// Central dispatcher, also called recursively. Simple types are sectioned and possibly kept
    /// whole; drill and cutter-compensated shapes place their per-cell shapes into cells
    /// themselves, and ArcDrillShape adds nothing. Every other type is exploded into pieces that
    /// are sectioned one by one. A non-null return value means the caller must still append the
    /// result's cell shapes; null means cells already holds everything.
    /// </summary>
    private SectionResult SectionShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlap)
    {
        SectionResult result;

        switch (shape.ShapeType)
        {
            case IxtadorShapeType.Dot:
                result = this.SectionDot(shape, laserProperties, overlap);
                return this.KeepWholeIfInSingleCell(shape, result, cells);
            case IxtadorShapeType.CircularArc:
                result = this.SectionCircularArc(shape, laserProperties, overlap);
                return this.KeepWholeIfInSingleCell(shape, result, cells);
            case IxtadorShapeType.EllipticalArc:
                result = this.SectionEllipticalArc(shape, laserProperties, overlap);
                return this.KeepWholeIfInSingleCell(shape, result, cells);
            case IxtadorShapeType.CartesianHatch:
                result = this.SectionHatch(shape, laserProperties, overlap);
                return this.KeepWholeIfInSingleCell(shape, result, cells);
            case IxtadorShapeType.DrillShape:
                return this.SectionDrillShape(shape, laserProperties, cells, overlap);
            case IxtadorShapeType.CutterCompensatedShape:
                return this.SectionCutterCompensatedShape(shape, laserProperties, cells, overlap);
        }

        // ArcDrillShape skips the block below, so such shapes add nothing to cells.
        if (shape.ShapeType != IxtadorShapeType.ArcDrillShape)
        {
            // wholeShapeInSingleCell and shapeCellIndex track all pieces together; the piece flags
            // are reset for every piece.
            bool wholeShapeInSingleCell = true;
            bool pieceInSingleCell = true;
            int shapeCellIndex = -1;
            int pieceCellIndex = -1;
            List<SectionResult> pieceResults = new List<SectionResult>();

            // Explodes with defaultDiameter as the tolerance and asks only for group results,
            // unlike ExplodeShape.
            ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.YieldIxtadorGroup, false, this.defaultDiameter);

            // Pieces are first collected in a private list, so they can be discarded if the whole
            // shape turns out to fit in one cell.
            List<SectionedCellContent> shapeCells = new List<SectionedCellContent>();
            for (int index = 0; index < cells.Count; index++)
            {
                shapeCells.Add(new SectionedCellContent());
            }

            foreach (IxtadorShape piece in explodeResult.ResultShapes)
            {
                pieceCellIndex = -1;
                pieceInSingleCell = true;
                // Each piece is handled by a recursive call, so composite pieces are split
                // further. Pieces kept whole by that call land directly in shapeCells, and the
                // call returns null.
                result = this.SectionShape(piece, laserProperties, shapeCells, overlap);
                if (result != null)
                {
                    for (int index = 0; index < shapeCells.Count; index++)
                    {
                        // A piece that spans cells sets pieceInSingleCell false and ends the scan.
                        // wholeShapeInSingleCell has been cleared by then at the same index or
                        // earlier, because any second distinct cell also differs from the overall
                        // cell.
                        if (result.GetCellShapes(index).Count > 0)
                        {
                            if (shapeCellIndex == -1)
                            {
                                shapeCellIndex = index;
                            }
                            else if (shapeCellIndex != index)
                            {
                                wholeShapeInSingleCell = false;
                            }

                            if (pieceCellIndex == -1)
                            {
                                pieceCellIndex = index;
                            }
                            else if (pieceCellIndex != index)
                            {
                                pieceInSingleCell = false;
                                break;
                            }
                        }
                    }

                    // Any residue means the piece, and therefore the whole shape, cannot be kept
                    // whole.
                    if (result.GetResidueShapes().Count > 0)
                    {
                        pieceInSingleCell = false;
                        wholeShapeInSingleCell = false;
                    }

                    // A piece wholly inside one cell goes in as an unsectioned, scaled copy with
                    // laser properties; otherwise its sectioned result is kept for later.
                    if (pieceInSingleCell && pieceCellIndex > -1)
                    {
                        this.AddWholeShapeToCell(piece, shapeCells, pieceCellIndex, laserProperties);
                    }
                    else
                    {
                        pieceResults.Add(result);
                    }
                }
                else
                {
                    // A null result means the recursive call has already filled shapeCells, so the
                    // occupied cells are read from shapeCells instead.
                    for (int index = 0; index < shapeCells.Count; index++)
                    {
                        if (shapeCells[index].Shapes.Count > 0)
                        {
                            if (shapeCellIndex == -1)
                            {
                                shapeCellIndex = index;
                            }
                            else if (shapeCellIndex != index)
                            {
                                wholeShapeInSingleCell = false;
                            }
                        }
                    }
                }
            }

            // Example: a polyline exploded into three segments that all fall in cell 2 ends up as
            // one scaled copy of the whole polyline in cell 2. If one segment crosses into cell 3,
            // the other two segments stay whole in cell 2, and the crossing segment's pieces are
            // added to cells 2 and 3.
            if (wholeShapeInSingleCell && shapeCellIndex > -1)
            {
                for (int index = 0; index < shapeCells.Count; index++)
                {
                    // Clearing drops the pieces already placed whole, which would otherwise appear
                    // next to the whole shape.
                    shapeCells[index].Shapes.Clear();
                }

                this.AddWholeShapeToCell(shape, shapeCells, shapeCellIndex, laserProperties);
            }
            else
            {
                // Only pieces that were not kept whole are appended here, so no piece appears
                // twice.
                foreach (SectionResult pieceResult in pieceResults)
                {
                    if (pieceResult != null)
                    {
                        TilingScriptWriter.AddSectionResult(shapeCells, pieceResult);
                    }
                }

                // For a group, each occupied cell's pieces are wrapped back into a clone of the
                // group.
                if (shape.ShapeType == IxtadorShapeType.Group)
                {
                    TilingScriptWriter.RegroupCellShapes(shapeCells, (IxtadorGroup)shape, laserProperties);
                }
            }

            // Copied into the caller's cells, which is why this path returns null.
            for (int index = 0; index < shapeCells.Count; index++)
            {
                cells[index].Shapes.AddRange(shapeCells[index].Shapes);
            }
        }

        return null;
    }

    /// <summary>
    /// Adds the scaled shape, with a fresh laser properties clone, to the given cell. When
    /// unitScale is 1 this is the shape itself.
    /// </summary>
    private void AddWholeShapeToCell(IxtadorShape shape, List<SectionedCellContent> cells, int cellIndex, LaserProperties laserProperties)
    {
        IxtadorShape scaledShape = ScaleToProjectUnits(shape);
        ShapeExtenderExtensions.SetExtenderProperty(scaledShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
        cells[cellIndex].Shapes.Add(scaledShape);
    }

    /// <summary>
    /// Keeps the project's order of scan images, filtered to those whose Id appears in
    /// ScanImageIds.
    /// </summary>
    public static List<ScanImage> GetTilingScanImages(TilingAutomationObject automation, ScanProject project)
    {
        return project.ScanImageList.Where(image => automation.ScanImageIds.Contains(image.Id)).ToList();
    }

    /// <summary>
    /// Rectangular grids build a new half-edge grid from the grid's X and Y position collections.
    /// Mosaic grids reuse the grid's own structure instance. Any other grid type gets an empty
    /// structure.
    /// </summary>
    private static HalfEdgeStructure BuildCellStructure(TilingAutomationObject automation)
    {
        HalfEdgeStructure structure = new HalfEdgeStructure();

        switch (automation.TilingGrid.TilingGridType)
        {
            case TilingGridType.RectangularCell:
            case TilingGridType.RectangularCellWithoutCut:
                {
                    // The as-cast relies on the grid type value matching the grid object;
                    // otherwise grid is null and reading XPositions throws.
                    RectangularCellTilingGrid grid = automation.TilingGrid as RectangularCellTilingGrid;

                    Collection<float> xPositions = grid.XPositions;
                    Collection<float> yPositions = grid.YPositions;

                    float[] xValues = new float[xPositions.Count];
                    float[] yValues = new float[yPositions.Count];

                    xPositions.CopyTo(xValues, 0);
                    yPositions.CopyTo(yValues, 0);

                    // Copied into arrays first because GridInitialize takes float arrays, not
                    // collections.
                    structure.GridInitialize(xValues, yValues);
                }

                break;

            case TilingGridType.Mosaic:
                {
                    structure = (automation.TilingGrid as MosaicCellTilingGrid).HalfEdgeStructure;
                }

                break;
        }

        return structure;
    }

    /// <summary>
    /// 0.4 inch expressed in the given unit. Example: a unit with 25.4 custom units per inch gives
    /// 10.16.
    /// </summary>
    private static float GetDefaultDiameter(Unit unit)
    {
        return 0.4f * unit.CustomUnitsPerInch;
    }

    /// <summary>
    /// Appends the result's shapes for every index of cells, so the result's cell numbering must
    /// match the list.
    /// </summary>
    private static void AddSectionResult(List<SectionedCellContent> cells, SectionResult result)
    {
        for (int index = 0; index < cells.Count; index++)
        {
            IList<IxtadorShape> cellShapes = result.GetCellShapes(index);
            cells[index].Shapes.AddRange(cellShapes);
        }
    }

    /// <summary>
    /// Replaces the content of every non-empty cell with a single clone of the group that holds
    /// that cell's shapes and carries laserProperties. Empty cells are left empty.
    /// </summary>
    private static void RegroupCellShapes(List<SectionedCellContent> cells, IxtadorGroup group, LaserProperties laserProperties)
    {
        for (int index = 0; index < cells.Count; index++)
        {
            IList<IxtadorShape> cellShapes = cells[index].Shapes;
            if (cellShapes.Count > 0)
            {
                // The clone keeps the group's own settings, while ClearShapes removes the members
                // it carried over.
                IxtadorGroup cellGroup = (IxtadorGroup)group.Clone();
                cellGroup.ClearShapes();
                TilingScriptWriter.SetLaserProperties(cellGroup, laserProperties);
                // The shapes are handed to the group before the cell list is cleared, and the
                // group then becomes the cell's only entry.
                cellGroup.AddShapes(cellShapes);

                cells[index].Shapes.Clear();
                cells[index].Shapes.Add(cellGroup);
            }
        }
    }

    /// <summary>
    /// Sections every shape of every tiling scan image into cells and returns one content list per
    /// cell, in face order. It first resets its state: a new cell structure and section generator,
    /// and a new diameter and unit scale for each image. An associative hatch may be re-hatched per
    /// cell from its sectioned boundaries; otherwise a clone of the shape is sectioned. Flags,
    /// default extender properties and scaled laser properties are applied to the pieces before
    /// they are appended.
    /// </summary>
    private List<SectionedCellContent> SectionScanImages(float overlap)
    {
        List<ScanImage> scanImages = TilingScriptWriter.GetTilingScanImages(this.tilingAutomation, this.project);
        this.cellStructure = TilingScriptWriter.BuildCellStructure(this.tilingAutomation);

        List<SectionedCellContent> cells = new List<SectionedCellContent>();
        // Two lists of equal length: cells accumulates everything, and shapeCells is reused for
        // each shape and cleared before each one.
        for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
        {
            cells.Add(new SectionedCellContent());
        }

        List<SectionedCellContent> shapeCells = new List<SectionedCellContent>();
        for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
        {
            shapeCells.Add(new SectionedCellContent());
        }

        // A new generator for each call.
        this.sectionGenerator = new SectionGenerator();
        for (int imageIndex = 0; imageIndex < scanImages.Count; imageIndex++)
        {
            ScanImage scanImage = scanImages[imageIndex];

            Mediator associations = scanImage.ShapeDocument.ShapeAssociations;

            // Both values depend on the image's units, so they are reset here before any of that
            // image's shapes are sectioned.
            this.defaultDiameter = TilingScriptWriter.GetDefaultDiameter(scanImage.ShapeDocument.Units);
            this.unitScale = Unit.ConvertToUnits(scanImage.ShapeDocument.Units, this.project.ProjectSettings.DefaultUnit, 1.0f);

            foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    IxtadorShapeFlags flags = IxtadorShapeFlags.None;

                    // Flags from the image attributes, the layer and the shape itself are merged
                    // into one set, used for all pieces of this shape.
                    this.CollectShapeFlags(ref flags, shape.ShapeFlag, layer.LayerFlag, scanImage.ScanImageAttributes);

                    // Laser properties are resolved once per shape and reused for every piece.
                    LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, scanImage);

                    for (int index = 0; index < shapeCells.Count; index++)
                    {
                        shapeCells[index].Shapes.Clear();
                    }

                    List<IxtadorShape> boundaryShapes = new List<IxtadorShape>();
                    bool hatchReapplied = false;

                    // Tried only when the post-processing option is on and the shape is an
                    // associative Cartesian hatch whose associated shapes are all closed. A hatch
                    // with no associated shapes also passes this check, but it then gets no cell
                    // hatches and falls through to normal sectioning.
                    if (this.tilingAutomation.TilingPostProcessData.ReApplyHatchForClosedShapes && TilingScriptWriter.TryGetClosedHatchBoundaries(shape, associations, boundaryShapes))
                    {
                        List<SectionedCellContent> boundaryCells = new List<SectionedCellContent>();

                        for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
                        {
                            boundaryCells.Add(new SectionedCellContent());
                        }

                        // Each boundary is sectioned into its own scratch list, and
                        // CellBoundarySplitter then distributes it into boundaryCells using the
                        // cell structure.
                        foreach (IxtadorShape boundaryShape in boundaryShapes)
                        {
                            List<SectionedCellContent> boundaryShapeCells = new List<SectionedCellContent>();
                            for (int index = 0; index < this.cellStructure.FaceList.Count - 1; index++)
                            {
                                boundaryShapeCells.Add(new SectionedCellContent());
                            }

                            SectionResult boundaryResult = this.SectionShape(boundaryShape, laserProperties, boundaryShapeCells, overlap);
                            if (boundaryResult != null)
                            {
                                TilingScriptWriter.AddSectionResult(boundaryShapeCells, boundaryResult);
                            }

                            CellBoundarySplitter.SplitIntoCells(boundaryShape, boundaryShapeCells, boundaryCells, this.cellStructure);
                        }

                        // Each cell with boundary pieces gets an associative clone of the hatch
                        // whose boundary shapes are replaced by that cell's pieces, followed by
                        // InvalidateLoadedData. If any cell is reapplied, hatchReapplied is set
                        // and the normal sectioning below is skipped.
                        for (int index = 0; index < boundaryCells.Count; index++)
                        {
                            if (boundaryCells[index].Shapes.Count > 0)
                            {
                                IxtadorHatch cellHatch = (IxtadorHatch)shape.Clone();
                                cellHatch.Associativity = true;

                                cellHatch.ClearBoundaryShapes();

                                List<IxtadorShape> cellBoundaries = new List<IxtadorShape>();
                                cellBoundaries.AddRange(boundaryCells[index].Shapes);

                                cellHatch.AddBoundaryShapes(cellBoundaries);
                                cellHatch.InvalidateLoadedData();

                                shapeCells[index].Shapes.Add(cellHatch);

                                hatchReapplied = true;
                            }
                        }
                    }

                    // A clone is sectioned rather than the document's own shape.
                    if (!hatchReapplied)
                    {
                        IxtadorShape shapeCopy = shape.Clone();

                        SectionResult result = this.SectionShape(shapeCopy, laserProperties, shapeCells, overlap);
                        if (result != null)
                        {
                            TilingScriptWriter.AddSectionResult(shapeCells, result);
                        }
                    }

                    // Every piece gets default extender properties, laser properties scaled for
                    // this image and the collected flags, in that order, before it joins the
                    // overall cell list.
                    for (int index = 0; index < shapeCells.Count; index++)
                    {
                        foreach (IxtadorShape cellShape in shapeCells[index].Shapes)
                        {
                            LaserPropertiesUtilityFunctions.SetDefaultExtenderProperties(cellShape, this.defaultDiameter);
                            this.ApplyLaserProperties(cellShape, laserProperties);

                            this.ApplyShapeFlags(cellShape, flags);
                        }

                        cells[index].Shapes.AddRange(shapeCells[index].Shapes);
                    }
                }
            }
        }

        return cells;
    }

    /// <summary>
    /// Stores a clone of laserProperties, scaled by unitScale, on the shape and refreshes its laser
    /// variable reference. If the properties name a laser variable, the shape also takes that
    /// variable's RGB color, looked up by name in the project's LaserVariables without a check.
    /// </summary>
    private void ApplyLaserProperties(IxtadorShape shape, LaserProperties laserProperties)
    {
        LaserProperties scaledProperties = laserProperties.Clone();
        ScanMasterDesigner.Framework.LaserPropertyUtil.ScaleLaserProperties(scaledProperties, this.unitScale);

        ShapeExtenderExtensions.SetLaserProperties(shape, scaledProperties);
        scaledProperties.UpdateLaserVariableReference(this.laserVariableService);

        // The variable name is read from the unscaled argument.
        if (!string.IsNullOrEmpty(laserProperties.VariableName))
        {
            LaserVariable variable = this.project.LaserVariables[laserProperties.VariableName];

            shape.Color = IxtadorColor.FromRgb(
                variable.Color.R,
                variable.Color.G,
                variable.Color.B);
        }
    }

    /// <summary>
    /// ORs each of the five layer flags into flags as its shape-flag counterpart; flags already set
    /// are never removed.
    /// </summary>
    private void AddLayerFlags(ref IxtadorShapeFlags flags, IxtadorLayerFlags layerFlags)
    {
        if ((layerFlags & IxtadorLayerFlags.Protected) == IxtadorLayerFlags.Protected)
        {
            flags = flags | IxtadorShapeFlags.Protected;
        }

        if ((layerFlags & IxtadorLayerFlags.NoAnnoate) == IxtadorLayerFlags.NoAnnoate)
        {
            flags = flags | IxtadorShapeFlags.NoAnnoate;
        }

        if ((layerFlags & IxtadorLayerFlags.NoDelete) == IxtadorLayerFlags.NoDelete)
        {
            flags = flags | IxtadorShapeFlags.NoDelete;
        }

        if ((layerFlags & IxtadorLayerFlags.NoMove) == IxtadorLayerFlags.NoMove)
        {
            flags = flags | IxtadorShapeFlags.NoMove;
        }

        if ((layerFlags & IxtadorLayerFlags.NoModify) == IxtadorLayerFlags.NoModify)
        {
            flags = flags | IxtadorShapeFlags.NoModify;
        }
    }

    /// <summary>
    /// Handles the same five flags, taken from the shape's own flag set; other shape flag bits are
    /// not carried over.
    /// </summary>
    private void AddShapeFlags(ref IxtadorShapeFlags flags, IxtadorShapeFlags shapeFlags)
    {
        if ((shapeFlags & IxtadorShapeFlags.NoMove) == IxtadorShapeFlags.NoMove)
        {
            flags = flags | IxtadorShapeFlags.NoMove;
        }

        if ((shapeFlags & IxtadorShapeFlags.NoModify) == IxtadorShapeFlags.NoModify)
        {
            flags = flags | IxtadorShapeFlags.NoModify;
        }

        if ((shapeFlags & IxtadorShapeFlags.NoDelete) == IxtadorShapeFlags.NoDelete)
        {
            flags = flags | IxtadorShapeFlags.NoDelete;
        }

        if ((shapeFlags & IxtadorShapeFlags.NoAnnoate) == IxtadorShapeFlags.NoAnnoate)
        {
            flags = flags | IxtadorShapeFlags.NoAnnoate;
        }

        if ((shapeFlags & IxtadorShapeFlags.Protected) == IxtadorShapeFlags.Protected)
        {
            flags = flags | IxtadorShapeFlags.Protected;
        }
    }

    /// <summary>
    /// ORs the five collected flags onto the shape; bits the shape already has are kept.
    /// </summary>
    private void ApplyShapeFlags(IxtadorShape shape, IxtadorShapeFlags flags)
    {
        if ((flags & IxtadorShapeFlags.Protected) == IxtadorShapeFlags.Protected)
        {
            shape.ShapeFlag = shape.ShapeFlag | IxtadorShapeFlags.Protected;
        }

        if ((flags & IxtadorShapeFlags.NoAnnoate) == IxtadorShapeFlags.NoAnnoate)
        {
            shape.ShapeFlag = shape.ShapeFlag | IxtadorShapeFlags.NoAnnoate;
        }

        if ((flags & IxtadorShapeFlags.NoDelete) == IxtadorShapeFlags.NoDelete)
        {
            shape.ShapeFlag = shape.ShapeFlag | IxtadorShapeFlags.NoDelete;
        }

        if ((flags & IxtadorShapeFlags.NoModify) == IxtadorShapeFlags.NoModify)
        {
            shape.ShapeFlag = shape.ShapeFlag | IxtadorShapeFlags.NoModify;
        }

        if ((flags & IxtadorShapeFlags.NoMove) == IxtadorShapeFlags.NoMove)
        {
            shape.ShapeFlag = shape.ShapeFlag | IxtadorShapeFlags.NoMove;
        }
    }

    /// <summary>
    /// Builds the flag set for one shape: ImageProtected adds Protected and ImageNoModify adds
    /// NoModify, then the layer and shape flags are added. Every step only ORs, so the order does
    /// not matter and a flag set at any level applies. Example: a NoMove layer and a Protected
    /// shape in an ImageNoModify image give Protected, NoModify and NoMove.
    /// </summary>
    private void CollectShapeFlags(ref IxtadorShapeFlags flags, IxtadorShapeFlags shapeFlags, IxtadorLayerFlags layerFlags, ScanImageAttributes imageAttributes)
    {
        if ((imageAttributes & ScanImageAttributes.ImageProtected) == ScanImageAttributes.ImageProtected)
        {
            flags = flags | IxtadorShapeFlags.Protected;
        }

        if ((imageAttributes & ScanImageAttributes.ImageNoModify) == ScanImageAttributes.ImageNoModify)
        {
            flags = flags | IxtadorShapeFlags.NoModify;
        }

        this.AddLayerFlags(ref flags, layerFlags);

        this.AddShapeFlags(ref flags, shapeFlags);
    }

    /// <summary>
    /// Returns true only for an associative Cartesian hatch whose associated dependent shapes are
    /// all closed, and fills boundaries with them. At the first open one it returns false, leaving
    /// the closed ones found so far in the list. An associative hatch with no handlers returns true
    /// with nothing added.
    /// </summary>
    private static bool TryGetClosedHatchBoundaries(IxtadorShape shape, Mediator associations, IList<IxtadorShape> boundaries)
    {
        bool allClosed = false;

        if (shape.ShapeType == IxtadorShapeType.CartesianHatch)
        {
            if (((IxtadorHatch)shape).Associativity)
            {
                allClosed = true;
                // The handlers are copied into a new list before iteration, so the loop runs over
                // a snapshot of what the mediator returned.
                foreach (IShapeAssociationHandler handler in new List<IShapeAssociationHandler>(associations.GetHandlersForAssociatedShape(shape)))
                {
                    if (TilingScriptWriter.IsClosedShape(handler.DependentShape))
                    {
                        boundaries.Add(handler.DependentShape);
                    }
                    else
                    {
                        allClosed = false;
                        break;
                    }
                }
            }
        }

        return allClosed;
    }

    /// <summary>
    /// Polylines and paths use their Closed flag, Bezier paths are checked by BezierUtil, and
    /// elliptical arcs count as closed for full or partial ellipse manipulators. Any other type,
    /// such as a circular arc, counts as open.
    /// </summary>
    private static bool IsClosedShape(IxtadorShape shape)
    {
        bool closed = false;

        if (shape.ShapeType == IxtadorShapeType.Polyline)
        {
            closed = (shape as IxtadorPolyline).Closed;
        }
        else if (shape.ShapeType == IxtadorShapeType.Path)
        {
            closed = (shape as IxtadorPath).Closed;
        }
        else if (shape.ShapeType == IxtadorShapeType.BezierPath)
        {
            closed = BezierUtil.IsBezierClosed(shape as IxtadorBezierPath);
        }
        else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
        {
            IxtadorEllipticalArc arc = shape as IxtadorEllipticalArc;
            closed = (arc.Manipulator.ManipulatorType == ManipulatorTypes.FullEllipse || arc.Manipulator.ManipulatorType == ManipulatorTypes.PartialEllipse);
        }

        return closed;
    }

    /// <summary>
    /// Fills script from the tiling template. Per-cell jump labels, centers, bounding boxes, sizes,
    /// names and cycle times become comma-terminated lists. When document is non-null, a vector
    /// image of each cell's makable shapes is created too. Cells are taken in cellDocuments order,
    /// after the names have been re-indexed by scanning order. Returns null; the output is the text
    /// appended to script.
    /// </summary>
    private List<VectorImage> BuildTilingScript(TilingAutomationObject automation, IList<ShapeDocument> cellDocuments, ScanProject scanProject, ScanDocument document, LaserSettings settings, StringBuilder script)
    {
        Unit defaultUnit = scanProject.ProjectSettings.DefaultUnit;
        // Resets defaultDiameter to the project's default unit, overwriting any value left over
        // from sectioning an image.
        this.defaultDiameter = TilingScriptWriter.GetDefaultDiameter(defaultUnit);

        StringBuilder jumpLabels = new StringBuilder();
        StringBuilder xPositionList = new StringBuilder();
        StringBuilder yPositionList = new StringBuilder();
        StringBuilder boxXList = new StringBuilder();
        StringBuilder boxYList = new StringBuilder();
        StringBuilder widthList = new StringBuilder();
        StringBuilder heightList = new StringBuilder();
        StringBuilder boxChangeComments = new StringBuilder();
        StringBuilder cellNameLabels = new StringBuilder();
        StringBuilder cycleTimeList = new StringBuilder();

        // Passed as template argument 22, or 25 in the XY-table template.
        string cycleTimeComment = MJJ.DynamicUIData_Comment_EstimatedCycleTimeInSeconds;

        // Reused for every cell; only the success of the Boundary call is used, to choose the
        // bounding box comment text.
        IxtadorRectangle boundary = new IxtadorRectangle();

        List<float> xPositions = null;
        List<float> yPositions = null;
        IList<string> cellNames = new List<string>();

        // Both branches produce centers and names indexed by cell: a rectangular grid gets them
        // from the helper in scan order, a mosaic from face centroids and the grid's friendly
        // names.
        if (automation.TilingGrid.TilingGridType == TilingGridType.RectangularCell || automation.TilingGrid.TilingGridType == TilingGridType.RectangularCellWithoutCut)
        {
            RectangularCellTilingGrid rectangularGrid = automation.TilingGrid as RectangularCellTilingGrid;
            xPositions = RectangularCellTilingGridHelper.GetColumnCentersInScanOrder(rectangularGrid);
            yPositions = RectangularCellTilingGridHelper.GetRowCentersInScanOrder(rectangularGrid);
            cellNames = RectangularCellTilingGridHelper.GetCellFriendlyNames(rectangularGrid);

            IList<string> orderedNames = RectangularCellTilingGridHelper.GetCellFriendlyNames(rectangularGrid);
            // The scanning order lists cell indices, and the k-th name in orderedNames is written
            // to position order[k]. Example: order 2, 0, 1 with names A, B, C yields B, C, A.
            List<int> scanningOrder = new List<int>(CellScanInfo.GetScanningOrderAsList(rectangularGrid.GetTileScanningOrder(), rectangularGrid.YPositions.Count - 1, rectangularGrid.XPositions.Count - 1));

            int nameIndex = 0;
            foreach (int cellIndex in scanningOrder)
            {
                cellNames[cellIndex] = orderedNames[nameIndex];
                nameIndex += 1;
            }
        }
        else
        {
            MosaicCellTilingGrid mosaicGrid = automation.TilingGrid as MosaicCellTilingGrid;

            xPositions = HalfEdgeTools.GetFaceCentroidsX(mosaicGrid.HalfEdgeStructure);
            yPositions = HalfEdgeTools.GetFaceCentroidsY(mosaicGrid.HalfEdgeStructure);
            // cellNames and orderedNames are two separate lists from ToList, so rewriting
            // cellNames leaves the source of the names intact.
            cellNames = mosaicGrid.CellFriendlyNames.ToList();

            IList<string> orderedNames = mosaicGrid.CellFriendlyNames.ToList();
            Collection<int> scanningOrder = mosaicGrid.ScanningOrder;

            int nameIndex = 0;
            foreach (int cellIndex in scanningOrder)
            {
                cellNames[cellIndex] = orderedNames[nameIndex];
                nameIndex += 1;
            }
        }

        // Left and bottom edges come from each cell's filtered bounding box and fall back to the
        // cell center when a cell has none; widths and heights fall back to 0.
        List<float> boxXs = TilingScriptWriter.GetLefts(cellDocuments, xPositions);
        List<float> boxYs = TilingScriptWriter.GetBottoms(cellDocuments, yPositions);

        List<float> widths = TilingScriptWriter.GetWidths(cellDocuments);
        List<float> heights = TilingScriptWriter.GetHeights(cellDocuments);
        IList<float> cycleTimes = TilingScriptWriter.GetCycleTimes(cellDocuments);

        for (int cellIndex = 0; cellIndex < cellDocuments.Count; cellIndex++)
        {
            // Example: VariableName T and cell 3 give T_3_ followed by the suffix. The same text
            // serves as the jump label and as the vector image name.
            string imageName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", automation.VariableName, cellIndex, this.scriptSuffix);
            jumpLabels.Append("JUMP ");
            jumpLabels.Append(imageName);
            jumpLabels.Append(": \r\n");

            // Unit of the created vector image, derived from the project's default unit.
            DistanceUnit hardwareUnit = VectorDocumentUtil.ConvertSourceUnitType(scanProject.ProjectSettings.DefaultUnit.UnitType);

            ShapeDocument cellDocument = cellDocuments[cellIndex];
            IList<IxtadorShape> makableShapes = TilingUtil.GetMakableShapeList(cellDocument);

            // Fallback laser properties for shapes that have none, taken from the cell document's
            // first layer; may be null.
            LaserProperties documentLaserProperties = this.GetDocumentLaserProperties(cellDocument);

            if (ShapeUtil.Boundary(makableShapes, boundary))
            {
                boxChangeComments.Append("CHANGED BBOX S ");
            }
            else
            {
                boxChangeComments.Append("NO CHANGED BBOX S ");
            }

            // Every value is written with the invariant culture and followed by a comma, so each
            // list ends with a trailing comma, for example 12.5,37.5, for two cells. Invariant
            // formatting keeps the decimal separator from clashing with the comma separator.
            xPositionList.Append(xPositions[cellIndex].ToString(CultureInfo.InvariantCulture));
            xPositionList.Append(",");

            yPositionList.Append(yPositions[cellIndex].ToString(CultureInfo.InvariantCulture));
            yPositionList.Append(",");

            boxXList.Append(boxXs[cellIndex].ToString(CultureInfo.InvariantCulture));
            boxXList.Append(",");

            boxYList.Append(boxYs[cellIndex].ToString(CultureInfo.InvariantCulture));
            boxYList.Append(",");

            widthList.Append(widths[cellIndex].ToString(CultureInfo.InvariantCulture));
            widthList.Append(",");

            heightList.Append(heights[cellIndex].ToString(CultureInfo.InvariantCulture));
            heightList.Append(",");

            // A second label per cell uses the cell's friendly name.
            cellNameLabels.Append("JUMP ");
            cellNameLabels.Append(cellNames[cellIndex]);
            cellNameLabels.Append(": \r\n");

            cycleTimeList.Append(cycleTimes[cellIndex].ToString(CultureInfo.InvariantCulture));
            cycleTimeList.Append(",");

            // Without a document, only the script text is produced.
            if (document != null)
            {
                VectorImage vectorImage = document.CreateVectorImage(imageName, hardwareUnit);
                foreach (IxtadorShape shape in makableShapes)
                {
                    // In-place mode shifts each shape by minus the cell center, so its coordinates
                    // become relative to that center; the shapes of cellDocuments themselves are
                    // moved. Example: center (50, 25) moves a point at (60, 30) to (10, 5).
                    if (automation.TilingDataMode == TilingDataMode.InPlace)
                    {
                        shape.Move(-xPositions[cellIndex], -yPositions[cellIndex]);
                    }

                    LaserProperties shapeLaserProperties = null;

                    if (shape.Extender != null)
                    {
                        if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                        {
                            shapeLaserProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                        }
                    }

                    // A shape's own laser properties win over the document fallback.
                    if (shapeLaserProperties == null)
                    {
                        shapeLaserProperties = documentLaserProperties;
                    }

                    VectorDocumentUtil.UpdateScanImageVectorDocument(settings, shape, shapeLaserProperties, scanProject, vectorImage, scanProject.ProjectSettings.DefaultUnit, true);
                }
            }
        }

        // All optional fragments default to empty strings, so the template slots for a function
        // that is not configured receive nothing.
        string beforeCellAttributes = string.Empty;
        string afterCellAttributes = string.Empty;
        string beforeCellAppend = string.Empty;
        string afterCellAppend = string.Empty;
        string beforeTilingName = string.Empty;
        string afterTilingName = string.Empty;
        string beforeTilingSize = string.Empty;
        string afterTilingSize = string.Empty;

        if (!string.IsNullOrEmpty(automation.BeforeTilingFunctionName))
        {
            // The name and size fragments are produced only when a before- or after-tiling
            // function is configured; the size gives TotalPartSize twice, as X and Y, with a Z of
            // 0.0.
            beforeTilingName = string.Format(CultureInfo.InvariantCulture, "and set_string(SRN_MID, SSTR_NAME_S, \"{0}\")", automation.BeforeTilingFunctionName);
            beforeTilingSize = string.Format(CultureInfo.InvariantCulture, "struct_append(&{0}->Attributes, SRN_MID, SSTR_SIZE_S, \"FLOAT3,{1},{1},0.0\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", automation.BeforeTilingFunctionName, automation.TotalPartSize);
        }

        if (!string.IsNullOrEmpty(automation.AfterTilingFunctionName))
        {
            afterTilingName = string.Format(CultureInfo.InvariantCulture, "and set_string(SRN_MID, SSTR_NAME_S, \"{0}\")", automation.AfterTilingFunctionName);
            afterTilingSize = string.Format(CultureInfo.InvariantCulture, "struct_append(&{0}->Attributes, SRN_MID, SSTR_SIZE_S, \"FLOAT3,{1},{1},0.0\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", automation.AfterTilingFunctionName, automation.TotalPartSize);
        }

        if (!string.IsNullOrEmpty(automation.BeforeCellFunctionName))
        {
            // The cell fragments refer to the function's Attributes and append a set entry to the
            // automation variable, again only when the function name is set.
            beforeCellAttributes = string.Format(CultureInfo.InvariantCulture, "&{0}->Attributes", automation.BeforeCellFunctionName);
            beforeCellAppend = string.Format(CultureInfo.InvariantCulture, "struct_append({0}, SRN_MID, SSTR_SET_S, \"{1}\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", automation.VariableName, automation.BeforeCellFunctionName);
        }

        if (!string.IsNullOrEmpty(automation.AfterCellFunctionName))
        {
            afterCellAttributes = string.Format(CultureInfo.InvariantCulture, "&{0}->Attributes", automation.AfterCellFunctionName);
            afterCellAppend = string.Format(CultureInfo.InvariantCulture, "struct_append({0}, SRN_MID, SSTR_SET_S, \"{1}\", empty_string, empty_string, empty_string, empty_string, empty_string, empty_string, empty_string)", automation.VariableName, automation.AfterCellFunctionName);
        }

        string xPositionText = xPositionList.ToString();
        string yPositionText = yPositionList.ToString();

        // The two templates take different argument lists. Without an XY table there are 24
        // arguments, indices 0 to 23. With a table there are 27: the X and Y table offsets take
        // indices 5 and 6 and the table name takes index 11, shifting the rest. A template change
        // must keep this numbering, and literal braces in the template must be doubled for
        // AppendFormat.
        if (automation.XYTableIdentity == null)
        {
            script.AppendFormat(CultureInfo.InvariantCulture, this.LoadScriptTemplate(false), automation.VariableName, this.scriptSuffix, jumpLabels.ToString(), xPositionText, yPositionText, automation.BeforeTilingFunctionName, automation.AfterTilingFunctionName, automation.BeforeCellFunctionName, automation.AfterCellFunctionName, beforeTilingName, afterTilingName, beforeCellAttributes, afterCellAttributes, beforeTilingSize, beforeCellAppend, afterCellAppend, afterTilingSize, boxXList, boxYList, widthList, heightList, cellNameLabels, cycleTimeComment, cycleTimeList);
        }
        else
        {
            script.AppendFormat(CultureInfo.InvariantCulture, this.LoadScriptTemplate(true), automation.VariableName, this.scriptSuffix, jumpLabels.ToString(), xPositionText, yPositionText, automation.TilingGrid.XYTableXOffset, automation.TilingGrid.XYTableYOffset, automation.BeforeTilingFunctionName, automation.AfterTilingFunctionName, automation.BeforeCellFunctionName, automation.AfterCellFunctionName, automation.XYTableIdentity.Name, beforeTilingName, afterTilingName, beforeCellAttributes, afterCellAttributes, beforeTilingSize, beforeCellAppend, afterCellAppend, afterTilingSize, boxXList, boxYList, widthList, heightList, cellNameLabels, cycleTimeComment, cycleTimeList);
        }
        return null;
    }

    /// <summary>
    /// Returns the LaserProperties registered on the first layer, or null when there are no layers,
    /// no extender or no such property.
    /// </summary>
    private LaserProperties GetDocumentLaserProperties(ShapeDocument document)
    {
        LaserProperties laserProperties = null;
        if (document.LayerList.Count > 0)
        {
            IxtadorLayer layer = document.LayerList[0];
            if (layer.Extender != null)
            {
                if (layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    laserProperties = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                }
            }
        }

        return laserProperties;
    }

    /// <summary>
    /// NoSort unless directional optimization is on; then the automation's configured direction.
    /// </summary>
    private Ixtador.Framework.Algorithms.SortDirection GetSortDirection(bool directionalOptimization)
    {
        Ixtador.Framework.Algorithms.SortDirection sortDirection = Ixtador.Framework.Algorithms.SortDirection.NoSort;
        if (directionalOptimization)
        {
            sortDirection = this.tilingAutomation.TilingDirectionalOptimizeInfo.SortDirection;
        }

        return sortDirection;
    }

    /// <summary>
    /// Runs up to three passes over a cell's shapes, in the fixed order directional, path, join.
    /// Each enabled pass replaces the cell's shapes with clones of what its TilingUtil call
    /// returns, so a later pass sees the output of an earlier one.
    /// </summary>
    private void OptimizeCell(SectionedCellContent cell, Ixtador.Framework.Algorithms.SortDirection sortDirection, bool directionalOptimization, bool pathOptimization, bool joinOperation, float tolerance)
    {
        if (directionalOptimization)
        {
            bool explodeComplexShapes = this.tilingAutomation.TilingDirectionalOptimizeInfo.IsExplodeComplexShapes;

            // The explode option and the tolerance from GetDirectionalTolerance apply only to this
            // pass.
            IList<IxtadorShape> optimizedShapes = TilingUtil.A(cell.Shapes, explodeComplexShapes, tolerance, sortDirection);

            cell.Shapes.Clear();

            foreach (IxtadorShape optimizedShape in optimizedShapes)
            {
                cell.Shapes.Add(optimizedShape.Clone());
            }
        }

        if (pathOptimization)
        {
            bool explodeComplexShapes = this.tilingAutomation.TilingPathOptimizeInfo.IsExplodeComplexShapes;

            IList<IxtadorShape> optimizedShapes = TilingUtil.A(cell.Shapes, explodeComplexShapes);

            cell.Shapes.Clear();
            foreach (IxtadorShape optimizedShape in optimizedShapes)
            {
                cell.Shapes.Add(optimizedShape.Clone());
            }
        }

        if (joinOperation)
        {
            IList<IxtadorShape> joinedShapes = TilingUtil.A(cell.Shapes, this.tilingAutomation.TilingJoinOperationInfo);

            cell.Shapes.Clear();
            foreach (IxtadorShape joinedShape in joinedShapes)
            {
                cell.Shapes.Add(joinedShape.Clone());
            }
        }
    }

    /// <summary>
    /// Tolerance for the directional pass: the configured Tolerance divided by 10, times the cell's
    /// width for horizontal scan directions or its height for vertical ones; 1.0 for any other
    /// direction. Example: Tolerance 2 and width 50 give 10.
    /// </summary>
    private float GetDirectionalTolerance(int cellIndex, List<float> widths, List<float> heights)
    {
        float tolerance = 1.0f;
        float factor = this.tilingAutomation.TilingDirectionalOptimizeInfo.Tolerance / 10.0f;

        switch (this.tilingAutomation.TilingGrid.CellScanInfo.CellScanDirection)
        {
            case CellScanDirection.LeftRight:
            case CellScanDirection.RightLeft:
                {
                    tolerance = widths[cellIndex] * factor;
                    break;
                }

            case CellScanDirection.TopDown:
            case CellScanDirection.BottomUp:
                {
                    tolerance = heights[cellIndex] * factor;
                    break;
                }
        }

        return tolerance;
    }

    /// <summary>
    /// GetHeights and GetWidths return one entry per document, in document order.
    /// </summary>
    private static List<float> GetHeights(IList<ShapeDocument> documents)
    {
        List<float> heights = new List<float>();

        for (int index = 0; index < documents.Count; index++)
        {
            heights.Add(TilingScriptWriter.GetHeight(documents[index]));
        }

        return heights;
    }

    private static List<float> GetWidths(IList<ShapeDocument> documents)
    {
        List<float> widths = new List<float>();

        for (int index = 0; index < documents.Count; index++)
        {
            widths.Add(TilingScriptWriter.GetWidth(documents[index]));
        }

        return widths;
    }

    /// <summary>
    /// Width of the filtered-shape bounding box, or 0 when the document has none; GetHeight does
    /// the same for the height.
    /// </summary>
    private static float GetWidth(ShapeDocument document)
    {
        float width = 0.0f;

        if (TilingUtil.CalculateBoundingBoxForFilteredShapes(document) != null)
        {
            width = TilingUtil.CalculateBoundingBoxForFilteredShapes(document).Width;
        }

        return width;
    }

    private static float GetHeight(ShapeDocument document)
    {
        float height = 0.0f;

        if (TilingUtil.CalculateBoundingBoxForFilteredShapes(document) != null)
        {
            height = TilingUtil.CalculateBoundingBoxForFilteredShapes(document).Height;
        }

        return height;
    }

    /// <summary>
    /// Lower edge of each document's filtered bounding box. A document without one takes the entry
    /// at the same index in fallbackPositions, which must be at least as long as documents.
    /// GetLefts does the same for the left edge.
    /// </summary>
    private static List<float> GetBottoms(IList<ShapeDocument> documents, List<float> fallbackPositions)
    {
        List<float> bottoms = new List<float>();

        for (int index = 0; index < documents.Count; index++)
        {
            if (TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[index]) != null)
            {
                bottoms.Add(TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[index]).LowerLeftPoint.Y);
            }
            else
            {
                bottoms.Add(fallbackPositions[index]);
            }
        }

        return bottoms;
    }

    private static List<float> GetLefts(IList<ShapeDocument> documents, List<float> fallbackPositions)
    {
        List<float> lefts = new List<float>();

        for (int index = 0; index < documents.Count; index++)
        {
            if (TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[index]) != null)
            {
                lefts.Add(TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[index]).LowerLeftPoint.X);
            }
            else
            {
                lefts.Add(fallbackPositions[index]);
            }
        }

        return lefts;
    }

    /// <summary>
    /// One total time per document, in document order, read from a fresh CycleTimeInfo after the
    /// call that receives it together with the document.
    /// </summary>
    private static List<float> GetCycleTimes(IList<ShapeDocument> documents)
    {
        List<float> cycleTimes = new List<float>();

        for (int index = 0; index < documents.Count; index++)
        {
            ShapeDocument document = documents[index];

            CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
            WJJ.WE(document, cycleTimeInfo);

            // Hashtable.Add throws ArgumentException on a repeated key, so two non-null shapes
            // with the same Id in one document make this method throw; null entries are skipped.
            Hashtable shapeIds = new Hashtable();
            foreach (IxtadorShape shape in document)
            {
                if (shape != null)
                {
                    shapeIds.Add(shape.Id, null);
                }
            }
            cycleTimes.Add(cycleTimeInfo.TotalTime);
        }

        return cycleTimes;
    }

    /// <summary>
    /// Reads the tiling template from an embedded resource of this assembly, using the XY-table
    /// variant when requested. A missing resource gives a null stream, and the StreamReader
    /// constructor then throws; the finally block closes whatever was opened.
    /// </summary>
    private string LoadScriptTemplate(bool withXYTable)
    {
        Stream stream = null;
        StreamReader reader = null;
        string template = string.Empty;
        try
        {
            string resourceName = "ScanMaster.Automation.Tiling.baf";
            if (withXYTable)
            {
                resourceName = "ScanMaster.Automation.Tiling.01.baf";
            }

            stream = this.GetType().Assembly.GetManifestResourceStream(resourceName);
            reader = new StreamReader(stream);
            template = reader.ReadToEnd();
        }
        finally
        {
            if (reader != null) reader.Close();
            if (stream != null) stream.Close();
        }

        return template;
    }

    /// <summary>
    /// Returns an empty string when the automation has no grid. Otherwise it builds the cell
    /// documents and fills the template. For a non-null document it adds the text as a script chunk
    /// named hostJobProperties.script followed by VariableName and scriptSuffix. The returned text
    /// equals the chunk content.
    /// </summary>
    public string WriteTilingScript(TilingAutomationObject automation, IScanProjectContext projectContext, LaserSettings settings, ScanDocument document)
    {
        string script;

        if (automation.TilingGrid != null)
        {
            // The cell documents come from TilingCellDocumentBuilder rather than
            // SectionScanImages, so this path does not depend on the fields set during sectioning.
            IList<ShapeDocument> cellDocuments = TilingCellDocumentBuilder.GetCellDocuments(automation, projectContext, this.laserVariableService, true);
            StringBuilder builder = new StringBuilder();
            this.BuildTilingScript(automation, cellDocuments, projectContext.ScanProject, document, settings, builder);

            if (document != null)
            {
                document.Scripts.Add(new ScanningScriptChunk(string.Format(CultureInfo.CurrentCulture, "hostJobProperties.script{0}{1}", automation.VariableName, this.scriptSuffix), builder.ToString()));
            }
            script = builder.ToString();
        }
        else
        {
            script = string.Empty;
        }

        return script;
    }

    /// <summary>
    /// Writes the tiling script, adds it to the document as a chunk named from VariableName and
    /// scriptSuffix, then invokes a non-public document method by name. The document must be
    /// non-null here, since its Scripts and its type are used without a check.
    /// </summary>
    public void fjf(TilingAutomationObject automation, IScanProjectContext projectContext, LaserSettings settings, ScanDocument document)
    {
        string script = this.WriteTilingScript(automation, projectContext, settings, document);

        // A further chunk is added whose name follows the same hostJobProperties.script pattern
        // and whose content is the returned script.
        document.Scripts.Add(new ScanningScriptChunk("hostJobProperties.script{0}{1}".FormatInvariant(automation.VariableName, this.scriptSuffix), script));

        // Looks up a non-public instance method of the document's runtime type by its exact name
        // and invokes it with the strings Command2 and 1. If no such method exists, GetMethod
        // returns null and the Invoke call throws NullReferenceException.
        MethodInfo commandMethod = document.GetType().GetMethod("ÁB˲čĹˇĹˇçуТʬщъ", BindingFlags.NonPublic | BindingFlags.Instance);
        int commandValue = 1;
        commandMethod.Invoke(document, new object[]
            {
                "Command2",
                commandValue.ToString(CultureInfo.InvariantCulture)
            });
    }

    /// <summary>
    /// Builds all cell documents and returns the one at cellIndex. In in-place mode its makable
    /// shapes are moved to coordinates relative to the cell center. Each shape is given its own
    /// laser properties, or the first layer's when it has none, stored as a clone.
    /// </summary>
    public ShapeDocument GetCellDocument(TilingAutomationObject automation, IScanProjectContext projectContext, int cellIndex)
    {
        // Every cell document is rebuilt to return a single index.
        ShapeDocument cellDocument = TilingCellDocumentBuilder.GetCellDocuments(automation, projectContext, this.laserVariableService, true)[cellIndex];
        LaserProperties documentLaserProperties = this.GetDocumentLaserProperties(cellDocument);

        List<float> xPositions = null;
        List<float> yPositions = null;

        if (automation.TilingGrid.TilingGridType == TilingGridType.RectangularCell || automation.TilingGrid.TilingGridType == TilingGridType.RectangularCellWithoutCut)
        {
            RectangularCellTilingGrid rectangularGrid = automation.TilingGrid as RectangularCellTilingGrid;
            xPositions = RectangularCellTilingGridHelper.GetColumnCentersInScanOrder(rectangularGrid);
            yPositions = RectangularCellTilingGridHelper.GetRowCentersInScanOrder(rectangularGrid);
        }
        else
        {
            MosaicCellTilingGrid mosaicGrid = automation.TilingGrid as MosaicCellTilingGrid;

            xPositions = HalfEdgeTools.GetFaceCentroidsX(mosaicGrid.HalfEdgeStructure);
            yPositions = HalfEdgeTools.GetFaceCentroidsY(mosaicGrid.HalfEdgeStructure);
        }

        // Applies the same move and laser-property fallback as the per-cell loop of
        // BuildTilingScript.
        foreach (IxtadorShape shape in TilingUtil.GetMakableShapeList(cellDocument))
        {
            if (automation.TilingDataMode == TilingDataMode.InPlace)
            {
                shape.Move(-xPositions[cellIndex], -yPositions[cellIndex]);
            }

            LaserProperties shapeLaserProperties = null;

            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    shapeLaserProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                }
            }

            if (shapeLaserProperties == null)
            {
                shapeLaserProperties = documentLaserProperties;
            }

            TilingScriptWriter.SetLaserProperties(shape, shapeLaserProperties);
        }

        return cellDocument;
    }

    /// <summary>
    /// Sections all images, then reorders the face-ordered cells so that the k-th sectioned cell is
    /// placed at position order[k]. Example: order 1, 2, 0 puts cells 0, 1, 2 at positions 1, 2, 0.
    /// Positions the order never names keep a new empty cell. Without an order, the face order is
    /// returned unchanged.
    /// </summary>
    public List<SectionedCellContent> GetScanOrderedCells()
    {
        List<SectionedCellContent> cells = this.SectionScanImages(this.tilingAutomation.OverlappingLength);
        if (this.tilingAutomation.TilingGrid.TilingGridType == TilingGridType.RectangularCell || this.tilingAutomation.TilingGrid.TilingGridType == TilingGridType.RectangularCellWithoutCut)
        {
            RectangularCellTilingGrid grid = this.tilingAutomation.TilingGrid as RectangularCellTilingGrid;

            int[][] tileOrder = grid.GetTileScanningOrder();

            if (tileOrder != null)
            {
                // The order is flattened from the tile order, with YPositions.Count minus 1 and
                // XPositions.Count minus 1 as the counts, the same counts BuildTilingScript uses.
                List<int> scanningOrder = new List<int>(CellScanInfo.GetScanningOrderAsList(tileOrder, grid.YPositions.Count - 1, grid.XPositions.Count - 1));

                List<SectionedCellContent> orderedCells = new List<SectionedCellContent>();
                for (int index = 0; index < cells.Count; index++)
                {
                    orderedCells.Add(new SectionedCellContent());
                }

                int sourceIndex = 0;
                foreach (int cellIndex in scanningOrder)
                {
                    orderedCells[cellIndex] = cells[sourceIndex];
                    sourceIndex += 1;
                }

                cells = orderedCells;
            }
        }
        else if (this.tilingAutomation.TilingGrid.TilingGridType == TilingGridType.Mosaic)
        {
            // Mosaic grids use their ScanningOrder collection directly, with the same placement
            // rule.
            Collection<int> scanningOrder = (this.tilingAutomation.TilingGrid as MosaicCellTilingGrid).ScanningOrder;

            if (scanningOrder != null)
            {
                List<SectionedCellContent> orderedCells = new List<SectionedCellContent>();
                for (int index = 0; index < cells.Count; index++)
                {
                    orderedCells.Add(new SectionedCellContent());
                }

                int sourceIndex = 0;
                foreach (int cellIndex in scanningOrder)
                {
                    orderedCells[cellIndex] = cells[sourceIndex];
                    sourceIndex += 1;
                }

                cells = orderedCells;
            }
        }

        return cells;
    }

    /// <summary>
    /// Wraps a cell in a new document in the project's default unit, without any shift.
    /// </summary>
    private static ShapeDocument CreateDocument(SectionedCellContent cell, ProjectSettings settings)
    {
        return TilingScriptWriter.CreateDocument(cell, settings, 0.0f, 0.0f);
    }

    /// <summary>
    /// Moves each of the cell's shapes by minus the offset and adds it to the first layer of a new
    /// document. The same shape instances are moved and added, so the cell's content changes too.
    /// This relies on a new ShapeDocument having at least one layer.
    /// </summary>
    private static ShapeDocument CreateDocument(SectionedCellContent cell, ProjectSettings settings, float offsetX, float offsetY)
    {
        ShapeDocument document = new ShapeDocument();
        document.Units = settings.DefaultUnit;

        foreach (IxtadorShape shape in cell.Shapes)
        {
            shape.Move(-offsetX, -offsetY);

            document.LayerList[0].ShapeList.Add(shape);
        }

        return document;
    }

    /// <summary>
    /// The optimized cells, each wrapped unshifted in its own document, in face order.
    /// </summary>
    public List<ShapeDocument> GetOptimizedCellDocuments()
    {
        List<SectionedCellContent> cells = this.GetOptimizedCells();

        List<ShapeDocument> documents = new List<ShapeDocument>();
        foreach (SectionedCellContent cell in cells)
        {
            documents.Add(TilingScriptWriter.CreateDocument(cell, this.project.ProjectSettings));
        }

        return documents;
    }

    /// <summary>
    /// Widths and heights come from a separate, scan-ordered sectioning pass, while cells come from
    /// GetFaceOrderedCells().
    /// </summary>
    private List<SectionedCellContent> GetOptimizedCells()
    {
        // GetFaceOrderedCells and GetScanOrderedCellDocuments each run SectionScanImages. The
        // images are therefore sectioned twice, and cellStructure and sectionGenerator end up as
        // built by the second run.
        List<SectionedCellContent> cells = this.GetFaceOrderedCells();

        List<ShapeDocument> cellDocuments = this.GetScanOrderedCellDocuments();
        List<float> widths = TilingScriptWriter.GetWidths(cellDocuments);
        List<float> heights = TilingScriptWriter.GetHeights(cellDocuments);

        bool directionalOptimization = this.IsDirectionalOptimizationApplied;
        bool pathOptimization = this.IsPathOptimizationApplied;
        bool joinOperation = this.IsJoinOperationApplied;
        // The sort direction and the three flags are fixed for all cells; only the tolerance
        // varies per cell.
        Ixtador.Framework.Algorithms.SortDirection sortDirection = this.GetSortDirection(this.IsDirectionalOptimizationApplied);

        for (int cellIndex = 0; cellIndex < cells.Count; cellIndex++)
        {
            SectionedCellContent cell = cells[cellIndex];

            float tolerance = this.GetDirectionalTolerance(cellIndex, widths, heights);
            this.OptimizeCell(cell, sortDirection, directionalOptimization, pathOptimization, joinOperation, tolerance);
        }

        return cells;
    }

    /// <summary>
    /// Cells in the face order of the cell structure, without scan reordering or optimization.
    /// </summary>
    internal List<SectionedCellContent> GetFaceOrderedCells()
    {
        return this.SectionScanImages(this.tilingAutomation.OverlappingLength);
    }

    /// <summary>
    /// The scan-ordered cells, each wrapped unshifted in its own document.
    /// </summary>
    public List<ShapeDocument> GetScanOrderedCellDocuments()
    {
        List<SectionedCellContent> cells = this.GetScanOrderedCells();

        List<ShapeDocument> documents = new List<ShapeDocument>();
        foreach (SectionedCellContent cell in cells)
        {
            documents.Add(TilingScriptWriter.CreateDocument(cell, this.project.ProjectSettings));
        }

        return documents;
    }

    /// <summary>
    /// Runs a tiling script on the selected device. A connected device is acquired, and a new scan
    /// document gets a base script, the profile's second script and the tiling script, in that
    /// order, before scanning starts. The device is released when scanning completes or starting
    /// fails. A null device name does nothing; a missing snapshot or an unconnected device leads to
    /// a release and an error message.
    /// </summary>
    public static void RunTilingScript(IScanningService scanningService, TwoDScanProjectEditorVM projectEditor, XYTableProfile profile, ScanningScriptChunk tilingScript)
    {
        // SelectedDevice is dereferenced without a check.
        ScanningDevice device = scanningService.SelectedDevice;

        string deviceName = device.DeviceUniqueName;
        ScanDocument document = null;

        if (deviceName != null)
        {
            DeviceStatusSnapshot status = scanningService.GetDeviceStatusSnapshot(device);
            if (status != null)
            {
                if (status.ConnectionStatus == ConnectionStatus.Connected)
                {
                    DeviceLockInfo lockInfo = scanningService.AcquireScanningDevice(device, projectEditor);
                    try
                    {
                        // If the device disappears or is taken between acquiring and creating, the
                        // exception is caught. document then stays null, the device is released,
                        // an error is shown and the method returns.
                        document = scanningService.CreateScanDocument(device, lockInfo, DistanceUnit.CustomProfile, true);
                    }
                    catch (DeviceNotFoundException)
                    {
                    }
                    catch (DeviceAlreadyInUseException)
                    {
                    }

                    // Either caught exception above, or a null return, leads here.
                    if (document == null)
                    {
                        scanningService.ReleaseDevice(device);
                        MessageBoxUtil.ShowError("Device is unavailable. Job cannot be completed without this device.");
                        return;
                    }

                    // Only the Completed status releases the device through this handler.
                    document.DocumentScanningStatusChanged += (sender, args) =>
                    {
                        if (args.ScanningStatus == DocumentScanningStatus.Completed)
                        {
                            scanningService.ReleaseDevice(device);
                        }
                    };

                    // Chunk names are the profile name plus a random ten-digit number. The ranges
                    // 1050000000 to 1059999999 and 1070000000 to 1079999999 overlap neither each
                    // other nor the writer's suffix range.
                    string profileScriptId = new Random()
                        .Next(1050000000, 1060000000).ToString(CultureInfo.InvariantCulture);
                    // Scripts[1] is the second entry, so the profile must hold at least two
                    // scripts.
                    ScanningScriptChunk profileScript = new ScanningScriptChunk(profile.Name + profileScriptId, profile.Scripts[1].Script);

                    string baseScriptId = new Random()
                        .Next(1070000000, 1080000000).ToString(CultureInfo.InvariantCulture);
                    ScanningScriptChunk baseScript = new ScanningScriptChunk(profile.Name + baseScriptId, profile.BaseScript);

                    // Base script first, then the profile script, then the tiling script.
                    document.Scripts.Add(baseScript);
                    document.Scripts.Add(profileScript);
                    document.Scripts.Add(tilingScript);

                    // Each of the three caught failures writes a message to the console and
                    // releases the device.
                    try
                    {
                        document.StartScanning();
                    }
                    catch (DeviceNotConnectedException)
                    {
                        Console.WriteLine("Device is not connected. Operation cancelled.");
                        scanningService.ReleaseDevice(device);
                    }
                    catch (DeviceCommunicationFailureException exception)
                    {
                        Console.WriteLine("Device communication problem occurred.<br />\r\nDevice Message: " + exception.DeviceMessage);
                        scanningService.ReleaseDevice(device);
                    }
                    catch (DeviceFailureException exception)
                    {
                        Console.WriteLine("A device failure occurred.<br />\r\nDevice Message: " + exception.DeviceMessage);
                        scanningService.ReleaseDevice(device);
                    }

                    // Returns whether or not scanning started, so the release and error message
                    // below run only when the device was not connected.
                    return;
                }
            }

            // Reached when no status snapshot exists or the device is not connected.
            scanningService.ReleaseDevice(device);
            MessageBoxUtil.ShowError("Device is unavailable. Job cannot be completed without this device.");
        }
    }
}
}
