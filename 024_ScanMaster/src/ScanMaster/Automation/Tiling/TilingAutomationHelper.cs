/*
 * Cuts the shapes of a tiling's scan images into per-cell content over a half-edge cell structure,
 * turns that content into shape documents, and builds the scanning script that runs the cells.
 * SectionTilingShapes walks every scan image, layer and shape and sends each shape through
 * SectionShape to a sectioner for its type; a shape that fits inside one cell is kept whole, and
 * every piece is given laser properties, flags and tracking ids. CreateCellDocuments wraps cell
 * content in documents, and UpdateTilingGrid stores those documents on the grid.
 * GenerateTilingScript and BuildTilingScript fill an embedded template with per-cell centers,
 * bounds, names and cycle times, and add vector images to a scan document. MergeEditedCellContents
 * maps edited shapes back onto newly sectioned ones by tracking id, and RunXYTableScript runs
 * motion scripts on a connected device.
 */
using A;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Util;
using Ixtador.Sectioning;
using ImageMagick;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using DrillShape = ScanMaster.Data.Shapes.DrillShape;
using DrillPoint = ScanMaster.Data.Shapes.DrillPoint;
using ScanDocument = WelveVex.ScanDevice.ScanDocument;
using ShapeLaserProperties = ScanMaster.PropertyViewer.LaserPropertiesUtilityFunctions;

namespace ScanMaster.Automation.Tiling
{
	/// <summary>
	/// Every member is static and the class keeps no state of its own apart from two constants, so
	/// each call works only on the objects passed to it.
	/// </summary>
	internal class TilingAutomationHelper
	{
		/// <summary>
		/// Extender key for a per-shape maximum dimension. GetMaximumDimension reads it as an
		/// explode tolerance, the sectioners write it onto pieces, and the radius-keeping drill
		/// path reuses the same key to carry each dot's radius through sectioning.
		/// </summary>
		private const string MaximumDimensionPropertyName = "TilingCell_IxtadorShapeMaximumDimension";

		/// <summary>
		/// Sorted intersection parameters closer together than this are treated as one point by
		/// RemoveDuplicateParameters. A scan line that passes through a grid vertex is hit by
		/// several edges, and without this tolerance those hits would produce zero-length pieces.
		/// </summary>
		private static readonly double DuplicateParameterTolerance = 1E-06;

		/// <summary>
		/// Convenience overload that takes the tiling object and the unordered cell document list
		/// from the cache.
		/// </summary>
		internal static void UpdateTilingGrid(TilingCache cache, ScriptBuildContext context, ILaserVariableService laserVariableService, bool forceUpdate)
		{
			UpdateTilingGrid(cache.TilingAutomationObject, cache.TilingCacheDataHolder.DocumentListWithoutOrder, context, laserVariableService, forceUpdate);
		}

		internal static void UpdateTilingGrid(TilingAutomationObject tiling, List<ShapeDocument> documents, ScriptBuildContext context, ILaserVariableService laserVariableService, bool forceUpdate)
		{
			// The list is rebuilt when the grid is synchronized with the scan images and
			// forceUpdate is set, or when the tiling reports RecalculateTilingGridNeed. For
			// example, forceUpdate set on an unsynchronized grid with no recalculation need still
			// returns without any change.
			if (!(tiling.TilingGrid.IsSynchronizedWithScanImages && forceUpdate))
			{
				if (!tiling.RecalculateTilingGridNeed)
				{
					return;
				}
			}
			TilingGridBase tilingGrid = tiling.TilingGrid;
			IList<ShapeDocument> list = documents;
			// The cell list is replaced wholesale. Documents are added by reference in the order
			// given, so grid cell i is documents[i] after this call.
			tilingGrid.TilingGridCellList.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				ShapeDocument item = list[i];
				tilingGrid.TilingGridCellList.Add(item);
			}
		}

		/// <summary>
		/// Returns the grid's stored cell list. When fromDataMode is true, it returns the list that
		/// TilingUtil derives from the tiling's data mode instead.
		/// </summary>
		internal static IList<ShapeDocument> GetTilingGridCellList(TilingAutomationObject tiling, ScriptBuildContext context, ILaserVariableService laserVariableService, bool fromDataMode)
		{
			IList<ShapeDocument> result = tiling.TilingGrid.TilingGridCellList;
			if (fromDataMode)
			{
				result = GetTilingGridCellListFromDataMode(tiling);
			}
			return result;
		}

		internal static IList<ShapeDocument> GetTilingGridCellListFromDataMode(TilingAutomationObject tiling)
		{
			return TilingUtil.GetTilingGridCellListFromDataMode(tiling);
		}

		/// <summary>
		/// Flattens a shape into leaf shapes. Text, barcode and every type from Spiral through
		/// Group in enum order are exploded and each result piece is flattened again; any other
		/// type is appended unchanged. The range test depends on how the enum is ordered.
		/// </summary>
		private static void ExplodeShapeRecursively(List<IxtadorShape> result, IxtadorShape shape)
		{
			IxtadorShapeType shapeType = shape.ShapeType;
			if (shapeType == IxtadorShapeType.Text || shapeType == IxtadorShapeType.Barcode || (shapeType >= IxtadorShapeType.Spiral && shapeType <= IxtadorShapeType.Group))
			{
				// A stored or boundary-derived tolerance is used. When that comes out as 0 (no
				// stored value and no boundary), 0.05 is used instead.
				float tolerance = GetMaximumDimension(shape);
				if (tolerance == 0f)
				{
					tolerance = 0.05f;
				}
				ShapeExplodeResult shapeExplodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.None, true, tolerance);
				// Copied before the recursion, so each level passes its laser properties down to
				// its own pieces in turn. NonExplodedShapes are appended as they are, without this
				// copy.
				ApplySourceLaserProperties(shapeExplodeResult.ResultShapes, shape);
				foreach (IxtadorShape resultShape in shapeExplodeResult.ResultShapes)
				{
					ExplodeShapeRecursively(result, resultShape);
				}
				foreach (IxtadorShape item in shapeExplodeResult.NonExplodedShapes)
				{
					result.Add(item);
				}
				return;
			}
			result.Add(shape);
		}

		/// <summary>
		/// Copies the source's registered laser properties onto every shape in the list; each
		/// target gets its own Clone() through SetLaserProperties. Nothing changes when the source
		/// has no extender or has no such property.
		/// </summary>
		private static void ApplySourceLaserProperties(IList<IxtadorShape> shapes, IxtadorShape source)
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
					SetLaserProperties(shape, laserProperties);
				}
			}
		}

		/// <summary>
		/// Creates an extender if needed and registers the laser-property key with a null value
		/// when it is absent. It then stores the result of laserProperties.Clone(), so the caller
		/// must not pass null.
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
			shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
		}

		/// <summary>
		/// Reads the stored maximum dimension. When that is absent or 0 and the shape has a
		/// boundary, it uses a tenth of the boundary's diagonal: a 30 x 40 box gives sqrt(900 +
		/// 1600) = 50, times 0.1 = 5. A zero diagonal falls back to 25.4. If Boundary returns
		/// false, the result stays 0.
		/// </summary>
		private static float GetMaximumDimension(IxtadorShape shape)
		{
			float num = 0f;
			if (shape.Extender != null)
			{
				if (shape.Extender.IsPropertyRegistered(MaximumDimensionPropertyName))
				{
					num = shape.Extender.GetProperty<float>(MaximumDimensionPropertyName);
				}
			}
			if (num == 0f)
			{
				IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
				if (shape.Boundary(ixtadorRectangle))
				{
					num = (float)Math.Sqrt((double)(ixtadorRectangle.Width * ixtadorRectangle.Width + ixtadorRectangle.Height * ixtadorRectangle.Height)) * 0.1f;
					num = (num == 0f) ? 25.4f : num;
				}
			}
			return num;
		}

		/// <summary>
		/// Concatenates the shapes of all cells in cell order, so callers can post-process every
		/// sectioned piece without caring which cell it is in.
		/// </summary>
		private static List<IxtadorShape> CollectSectionShapes(SectionResult sectionResult)
		{
			List<IxtadorShape> list = new List<IxtadorShape>();
			for (int i = 0; i < sectionResult.CellCount; i++)
			{
				IList<IxtadorShape> cellShapes = sectionResult.GetCellShapes(i);
				list.AddRange(cellShapes);
			}
			return list;
		}

		/// <summary>
		/// Returns the same shape when scale is exactly 1. Otherwise it scales a clone, so the
		/// caller's shape keeps its size; callers must not assume the return value is a separate
		/// object.
		/// </summary>
		private static IxtadorShape ScaleShape(IxtadorShape shape, float scale)
		{
			if (scale != 1f)
			{
				shape = shape.Clone();
				shape.Scale(scale);
			}
			return shape;
		}

		/// <summary>
		/// Maps each drill point through the matrix elements [m11, m12, m21, m22] plus the offsets:
		/// x' = m11*x + m21*y + dx and y' = m12*x + m22*y + dy. Z is copied without change. For
		/// example, the translation (1, 0, 0, 1, 5, 2) moves (3, 4) to (8, 6).
		/// </summary>
		private static IList<IxtadorDot> CreateTransformedDots(DrillShape drillShape, Matrix matrix)
		{
			float m11 = matrix.Elements[0];
			float m12 = matrix.Elements[1];
			float m21 = matrix.Elements[2];
			float m22 = matrix.Elements[3];
			float offsetX = matrix.OffsetX;
			float offsetY = matrix.OffsetY;
			List<DrillPoint> list = drillShape.DrillPointList.ToList<DrillPoint>();
			List<IxtadorDot> dots = new List<IxtadorDot>();
			foreach (DrillPoint drillPoint in list)
			{
				IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
				float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
				float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
				ixtadorDot.X = x;
				ixtadorDot.Y = y;
				ixtadorDot.Z = drillPoint.Z;
				dots.Add(ixtadorDot);
			}
			return dots;
		}

		/// <summary>
		/// Dot path used for trepanning drills. Each transformed dot carries its drill point's
		/// radius in its extender, the dots are sectioned, and the radius is read back from each
		/// cell's dots when the DrillPoints are rebuilt. A cell with no dots gets nothing, because
		/// CreateCellDrillShape returns null for it.
		/// </summary>
		private static void SectionDrillPointsWithRadius(DrillShape drillShape, Matrix matrix, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlappingLength, float maximumDimension, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure)
		{
			// Reuses the maximum-dimension key as the radius slot on these newly created dots; the
			// value only has to survive the trip through the generator.
			string radiusPropertyName = MaximumDimensionPropertyName;
			float m11 = matrix.Elements[0];
			float m12 = matrix.Elements[1];
			float m21 = matrix.Elements[2];
			float m22 = matrix.Elements[3];
			float offsetX = matrix.OffsetX;
			float offsetY = matrix.OffsetY;
			List<DrillPoint> list = drillShape.DrillPointList.ToList<DrillPoint>();
			List<IxtadorDot> dots = new List<IxtadorDot>();
			foreach (DrillPoint drillPoint in list)
			{
				IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
				float x = m11 * drillPoint.X + m21 * drillPoint.Y + offsetX;
				float y = m12 * drillPoint.X + m22 * drillPoint.Y + offsetY;
				ixtadorDot.X = x;
				ixtadorDot.Y = y;
				ixtadorDot.Z = drillPoint.Z;
				float radius = drillPoint.Radius;
				if (ixtadorDot.Extender == null)
				{
					ixtadorDot.Extender = new PropertyExtender();
				}
				if (ixtadorDot.Extender.IsPropertyRegistered(radiusPropertyName))
				{
					ixtadorDot.Extender.SetProperty(radiusPropertyName, radius);
				}
				else
				{
					ixtadorDot.Extender.RegisterProperty(radiusPropertyName, radius);
				}
				dots.Add(ixtadorDot);
			}
			// A null section result leaves cells untouched. Cell i of the result is written into
			// cells[i], so cells needs at least CellCount entries.
			SectionResult sectionResult = generator.Section(halfEdgeStructure, dots, overlappingLength);
			if (sectionResult != null)
			{
				for (int i = 0; i < sectionResult.CellCount; i++)
				{
					List<DrillPoint> cellPoints = new List<DrillPoint>();
					IList<IxtadorShape> cellShapes = sectionResult.GetCellShapes(i);
					if (cellShapes.Count > 0)
					{
						foreach (IxtadorShape ixtadorShape in cellShapes)
						{
							// Only dot pieces are turned back into drill points; pieces of any
							// other type in the cell are ignored.
							if (ixtadorShape.ShapeType == IxtadorShapeType.Dot)
							{
								IxtadorDot cellDot = (IxtadorDot)ixtadorShape;
								// Reads the radius that was stored on the dot before sectioning,
								// so the rebuilt point keeps its radius.
								float property = cellDot.Extender.GetProperty<float>(radiusPropertyName);
								cellPoints.Add(new DrillPoint(cellDot.X, cellDot.Y, cellDot.Z, property));
							}
						}
					}
					DrillShape cellDrillShape = CreateCellDrillShape(drillShape, cellPoints, laserProperties, maximumDimension);
					if (cellDrillShape != null)
					{
						cells[i].Shapes.Add(cellDrillShape);
					}
				}
			}
		}

		/// <summary>
		/// Builds one cell's drill shape. It copies the source's settings, replaces the point list
		/// with the cell's points, adds laser properties and the maximum dimension, and sets
		/// location, size and the Cbn corners from the points' bounding box. For example, points
		/// (1,2) and (4,6) give location (1,2), width 3, height 4 and upper-right corner (4,6). An
		/// empty list returns null.
		/// </summary>
		private static DrillShape CreateCellDrillShape(DrillShape source, List<DrillPoint> points, LaserProperties laserProperties, float maximumDimension)
		{
			DrillShape drillShape = null;
			if (points.Count > 0)
			{
				IxtadorRectangle ixtadorRectangle = GetDrillPointBounds(points);
				if (ixtadorRectangle != null)
				{
					drillShape = CloneDrillShape(source);
					drillShape.DrillPointList.Clear();
					foreach (DrillPoint drillPoint in points)
					{
						drillShape.AddPoint(drillPoint.X, drillPoint.Y, drillPoint.Z, drillPoint.Radius);
					}
					PropertiesUtil.AddOrReplaceProperty(drillShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
					PropertiesUtil.AddOrReplaceProperty(drillShape, MaximumDimensionPropertyName, maximumDimension);
					drillShape.SetLocation(ixtadorRectangle.LowerLeftPoint.Clone());
					drillShape.Width = ixtadorRectangle.Width;
					drillShape.Height = ixtadorRectangle.Height;
					drillShape.SetCbnLowerLeftCorner(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X, ixtadorRectangle.LowerLeftPoint.Y));
					drillShape.SetCbnUpperRightCorner(new IxtadorPoint(ixtadorRectangle.LowerLeftPoint.X + drillShape.Width, ixtadorRectangle.LowerLeftPoint.Y + drillShape.Height));
				}
			}
			return drillShape;
		}

		/// <summary>
		/// Builds a new drill shape and copies the source's fields one by one. The extender and
		/// both drill recipes are copied with Clone(); Manipulator and GetShapeScope are assigned
		/// directly. CreateCellDrillShape replaces the point list and the bounds afterwards.
		/// </summary>
		private static DrillShape CloneDrillShape(DrillShape source)
		{
			DrillShape drillShape = new DrillShape();
			drillShape.Color = source.Color;
			drillShape.Thickness = source.Thickness;
			drillShape.ShapeFlag = source.ShapeFlag;
			if (source.Extender != null)
			{
				drillShape.Extender = source.Extender.Clone();
			}
			else
			{
				drillShape.Extender = null;
			}
			drillShape.Manipulator = source.Manipulator;
			drillShape.GetShapeScope = source.GetShapeScope;
			drillShape.SetReferencePointStyle(source.ReferencePosition, false);
			drillShape.SetCbnLowerLeftCorner(source.CbnLowerLeftCorner.ToIxtadorPoint());
			drillShape.SetCbnUpperRightCorner(source.CbnUpperRightCorner.ToIxtadorPoint());
			drillShape.SetLocation(source.Location);
			drillShape.FlippedHorizontally = source.FlippedHorizontally;
			drillShape.Height = source.Height;
			drillShape.ItalicAngle = source.ItalicAngle;
			drillShape.DrillShapeAngle = source.DrillShapeAngle;
			drillShape.Width = source.Width;
			drillShape.UseDrillingRecipe = source.UseDrillingRecipe;
			drillShape.UsePassRecipesOfDrllRecipe = source.UsePassRecipesOfDrllRecipe;
			drillShape.DrillRecipeOfUseRecipeMode = source.DrillRecipeOfUseRecipeMode.Clone();
			drillShape.DrillRecipeOfManualMode = source.DrillRecipeOfManualMode.Clone();
			return drillShape;
		}

		/// <summary>
		/// Axis-aligned bounds of the points. The corners start at the opposite float extremes, so
		/// the first point sets both of them. A single point gives a zero-size rectangle at that
		/// point, and an empty list returns null.
		/// </summary>
		private static IxtadorRectangle GetDrillPointBounds(List<DrillPoint> points)
		{
			IxtadorRectangle result = null;
			if (points.Count > 0)
			{
				result = new IxtadorRectangle();
				result.UpperRightPoint.X = float.MinValue;
				result.UpperRightPoint.Y = float.MinValue;
				result.LowerLeftPoint.X = float.MaxValue;
				result.LowerLeftPoint.Y = float.MaxValue;
				for (int i = 0; i < points.Count; i++)
				{
					if (points[i].X < result.LowerLeftPoint.X)
					{
						result.LowerLeftPoint.X = points[i].X;
					}
					if (points[i].Y < result.LowerLeftPoint.Y)
					{
						result.LowerLeftPoint.Y = points[i].Y;
					}
					if (points[i].X > result.UpperRightPoint.X)
					{
						result.UpperRightPoint.X = points[i].X;
					}
					if (points[i].Y > result.UpperRightPoint.Y)
					{
						result.UpperRightPoint.Y = points[i].Y;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the four corners in the order lower-left, upper-left, upper-right, lower-right,
		/// each pushed outward by margin. For example, (0,0)-(10,5) with margin 1 gives (-1,-1),
		/// (-1,6), (11,6), (11,-1). The two existing corners are cloned before they are shifted. A
		/// null rectangle gives an empty list.
		/// </summary>
		private static List<IxtadorPoint> GetExpandedCorners(IxtadorRectangle rectangle, float margin)
		{
			List<IxtadorPoint> list = new List<IxtadorPoint>();
			if (rectangle != null)
			{
				list.Add(rectangle.LowerLeftPoint.Clone());
				list.Add(new IxtadorPoint(rectangle.LowerLeftPoint.X, rectangle.UpperRightPoint.Y));
				list.Add(rectangle.UpperRightPoint.Clone());
				list.Add(new IxtadorPoint(rectangle.UpperRightPoint.X, rectangle.LowerLeftPoint.Y));
				list[0].X -= margin;
				list[0].Y -= margin;
				list[1].X -= margin;
				list[1].Y += margin;
				list[2].X += margin;
				list[2].Y += margin;
				list[3].X += margin;
				list[3].Y -= margin;
			}
			return list;
		}

		/// <summary>
		/// Puts the shape, scaled when scale is not 1, into one cell, with a fresh clone of the
		/// laser properties replacing any it had. When scale is 1, the shape object itself is
		/// placed and changed.
		/// </summary>
		private static void AddScaledShapeToCell(IxtadorShape shape, List<SectionedCellContent> cells, int cellIndex, LaserProperties laserProperties, float scale)
		{
			IList<IxtadorShape> list = new List<IxtadorShape>();
			IxtadorShape item = ScaleShape(shape, scale);
			PropertiesUtil.AddOrReplaceProperty(item, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
			list.Add(item);
			cells[cellIndex].Shapes.AddRange(list);
		}

		/// <summary>
		/// Keeps the project's scan images whose Id is in the tiling's ScanImageIds, in project
		/// order rather than the order of the id list.
		/// </summary>
		public static List<ScanImage> GetTilingScanImages(TilingAutomationObject tiling, ScanProject project)
		{
			return project.ScanImageList.Where((ScanImage scanImage) => tiling.ScanImageIds.Contains(scanImage.Id)).ToList<ScanImage>();
		}

		/// <summary>
		/// Rectangular and uniform grids get a new structure built from their X and Y cut
		/// positions. Mosaic grids return their own stored structure, so callers work on that same
		/// instance, and any other grid type gets an empty one. Callers treat face 0 as the
		/// outside, so the cell count is FaceList.Count - 1.
		/// </summary>
		private static HalfEdgeStructure CreateHalfEdgeStructure(TilingAutomationObject tiling)
		{
			HalfEdgeStructure halfEdgeStructure = new HalfEdgeStructure();
			switch (tiling.TilingGrid.TilingGridType)
			{
			case TilingGridType.Rectangular:
			case TilingGridType.Uniform:
			{
				RectangularCellTilingGrid rectangularCellTilingGrid = tiling.TilingGrid as RectangularCellTilingGrid;
				Collection<float> xPositions = rectangularCellTilingGrid.XPositions;
				Collection<float> yPositions = rectangularCellTilingGrid.YPositions;
				float[] xArray = new float[xPositions.Count];
				float[] yArray = new float[yPositions.Count];
				xPositions.CopyTo(xArray, 0);
				yPositions.CopyTo(yArray, 0);
				halfEdgeStructure.GridInitialize(xArray, yArray);
				break;
			}
			case TilingGridType.Mosaic:
				halfEdgeStructure = (tiling.TilingGrid as MosaicCellTilingGrid).HalfEdgeStructure;
				break;
			}
			return halfEdgeStructure;
		}

		/// <summary>
		/// One thousandth of an inch in the document's units; for example, 0.0254 when
		/// CustomUnitsPerInch is 25.4.
		/// </summary>
		private static float GetExplodeTolerance(Ixtador.Framework.Unit unit)
		{
			return 0.001f * unit.CustomUnitsPerInch;
		}

		/// <summary>
		/// Appends each cell's section output to the matching cell entry. The loop runs over
		/// cells.Count, so the result must have at least that many cells.
		/// </summary>
		private static void AddSectionResultToCells(List<SectionedCellContent> cells, SectionResult sectionResult)
		{
			for (int i = 0; i < cells.Count; i++)
			{
				IList<IxtadorShape> cellShapes = sectionResult.GetCellShapes(i);
				cells[i].Shapes.AddRange(cellShapes);
			}
		}

		/// <summary>
		/// Replaces the shapes of each non-empty cell with a single group: a clone of the source
		/// group emptied of its children, given the laser properties, then filled with that cell's
		/// pieces. Empty cells stay empty.
		/// </summary>
		private static void WrapCellsInGroup(List<SectionedCellContent> cells, IxtadorGroup group, LaserProperties laserProperties)
		{
			for (int i = 0; i < cells.Count; i++)
			{
				IList<IxtadorShape> shapes = cells[i].Shapes;
				if (shapes.Count > 0)
				{
					IxtadorGroup cellGroup = (IxtadorGroup)group.Clone();
					cellGroup.ClearShapes();
					SetLaserProperties(cellGroup, laserProperties);
					cellGroup.AddShapes(shapes);
					cells[i].Shapes.Clear();
					cells[i].Shapes.Add(cellGroup);
				}
			}
		}

		/// <summary>
		/// Core sectioning pass. Tracking ids are set on the images first. Each shape of each layer
		/// of each tiling image is then sectioned into shapeCells, a scratch list that is cleared
		/// for every shape, post-processed, and appended to result. Both lists hold one entry per
		/// cell. Geometry is scaled from each document's units into the project's default unit.
		/// </summary>
		private static List<SectionedCellContent> SectionTilingShapes(TilingAutomationObject tiling, ScanProject project, ILaserVariableService laserVariableService, float overlappingLength, float interleaveDistance, bool assignTrackingIds)
		{
			List<ScanImage> scanImages = GetTilingScanImages(tiling, project);
			// Always runs, even when assignTrackingIds is false, so every source shape has an id
			// before its pieces are numbered.
			AssignShapeTrackingIds(scanImages);
			HalfEdgeStructure halfEdgeStructure = CreateHalfEdgeStructure(tiling);
			List<SectionedCellContent> result = new List<SectionedCellContent>();
			// FaceList includes the outer face 0, so the number of cells is FaceList.Count - 1.
			for (int i = 0; i < halfEdgeStructure.FaceList.Count - 1; i++)
			{
				result.Add(new SectionedCellContent());
			}
			List<SectionedCellContent> shapeCells = new List<SectionedCellContent>();
			for (int j = 0; j < halfEdgeStructure.FaceList.Count - 1; j++)
			{
				shapeCells.Add(new SectionedCellContent());
			}
			SectionGenerator sectionGenerator = new SectionGenerator();
			for (int imageIndex = 0; imageIndex < scanImages.Count; imageIndex++)
			{
				ScanImage scanImage = scanImages[imageIndex];
				Mediator shapeAssociations = scanImage.ShapeDocument.ShapeAssociations;
				float explodeTolerance = GetExplodeTolerance(scanImage.ShapeDocument.Units);
				// Factor from converting 1 unit of the image's units into the project's default
				// unit. It scales both the geometry and the laser properties.
				float scale = Ixtador.Framework.Unit.ConvertToUnits(scanImage.ShapeDocument.Units, project.ProjectSettings.DefaultUnit, 1f);
				foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
				{
					foreach (IxtadorShape ixtadorShape in layer.ShapeList)
					{
						IxtadorShapeFlags ixtadorShapeFlags = IxtadorShapeFlags.None;
						// Collects image, layer and shape flags into one set, which
						// ApplyShapeFlags later puts on every piece made from this shape.
						CollectShapeFlags(ref ixtadorShapeFlags, ixtadorShape.ShapeFlag, layer.LayerFlag, scanImage.ScanImageAttributes);
						LaserProperties shapeLaserProperties = ShapeLaserProperties.GetShapeLaserProperties(ixtadorShape, layer, scanImage);
						// The scratch cells are reused for every source shape, so they are emptied
						// before each one.
						for (int k = 0; k < shapeCells.Count; k++)
						{
							shapeCells[k].Shapes.Clear();
						}
						List<IxtadorShape> boundaryShapes = new List<IxtadorShape>();
						bool hatchApplied = false;
						// With hatch re-application on, an associative hatch whose boundaries are
						// all closed is not cut itself. Its boundaries are sectioned and merged
						// per cell, and a clone of the hatch is rebuilt on each cell's merged
						// boundaries.
						if (tiling.TilingPostProcessData.ReApplyHatchForClosedShapes)
						{
							if (GetClosedHatchBoundaries(ixtadorShape, shapeAssociations, boundaryShapes))
							{
								List<SectionedCellContent> mergedBoundaryCells = new List<SectionedCellContent>();
								for (int l = 0; l < halfEdgeStructure.FaceList.Count - 1; l++)
								{
									mergedBoundaryCells.Add(new SectionedCellContent());
								}
								// Each boundary is sectioned into its own cell list, then
								// HatchBoundaryUtil merges those pieces into mergedBoundaryCells
								// cell by cell.
								foreach (IxtadorShape boundaryShape in boundaryShapes)
								{
									List<SectionedCellContent> boundaryCells = new List<SectionedCellContent>();
									for (int m = 0; m < halfEdgeStructure.FaceList.Count - 1; m++)
									{
										boundaryCells.Add(new SectionedCellContent());
									}
									SectionResult sectionResult = SectionShape(boundaryShape, shapeLaserProperties, boundaryCells, overlappingLength, interleaveDistance, sectionGenerator, halfEdgeStructure, explodeTolerance, scale);
									if (sectionResult != null)
									{
										AddSectionResultToCells(boundaryCells, sectionResult);
									}
									HatchBoundaryUtil.MergeSectionedBoundary(boundaryShape, boundaryCells, mergedBoundaryCells, halfEdgeStructure);
								}
								for (int n = 0; n < mergedBoundaryCells.Count; n++)
								{
									if (mergedBoundaryCells[n].Shapes.Count > 0)
									{
										// The cast holds because GetClosedHatchBoundaries returns
										// true only for Hatch shapes. The clone keeps the hatch
										// settings, gets the cell's merged boundaries, and has its
										// loaded data invalidated after the swap.
										IxtadorHatch ixtadorHatch = (IxtadorHatch)ixtadorShape.Clone();
										ixtadorHatch.Associativity = true;
										ixtadorHatch.ClearBoundaryShapes();
										List<IxtadorShape> hatchBoundaries = new List<IxtadorShape>();
										hatchBoundaries.AddRange(mergedBoundaryCells[n].Shapes);
										ixtadorHatch.AddBoundaryShapes(hatchBoundaries);
										ixtadorHatch.InvalidateLoadedData();
										shapeCells[n].Shapes.Add(ixtadorHatch);
										hatchApplied = true;
									}
								}
							}
						}
						// Normal sectioning runs when re-application is off, when the hatch test
						// fails, or when no merged cell has a boundary. A clone is sectioned, so
						// the shape in the image keeps its geometry.
						if (!hatchApplied)
						{
							SectionResult shapeSectionResult = SectionShape(ixtadorShape.Clone(), shapeLaserProperties, shapeCells, overlappingLength, interleaveDistance, sectionGenerator, halfEdgeStructure, explodeTolerance, scale);
							if (shapeSectionResult != null)
							{
								// Only pieces in a returned section result are renumbered; shapes
								// that SectionShape placed itself (null result) are not renumbered
								// here.
								if (assignTrackingIds)
								{
									AssignTiledTrackingIds(shapeSectionResult, ixtadorShape.TrackingId);
								}
								AddSectionResultToCells(shapeCells, shapeSectionResult);
							}
						}
						// Every piece in this shape's cells gets default extender values, its
						// laser properties scaled into project units, and the collected flags. The
						// pieces are then appended to the final cell at the same index.
						for (int cellIndex = 0; cellIndex < shapeCells.Count; cellIndex++)
						{
							foreach (IxtadorShape cellShape in shapeCells[cellIndex].Shapes)
							{
								ShapeLaserProperties.SetDefaultExtenderProperties(cellShape, explodeTolerance);
								ApplyLaserProperties(project, laserVariableService, cellShape, shapeLaserProperties, scale);
								ApplyShapeFlags(cellShape, ixtadorShapeFlags);
							}
							result[cellIndex].Shapes.AddRange(shapeCells[cellIndex].Shapes);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gives ids to images and shapes that still have 0. A shape id is the image id shifted
		/// left 8 bits ORed with a per-image sequence shifted left 20 bits; for example, image 3
		/// with sequence 2 gives 768 | 2097152 = 2097920. The low 8 bits stay 0 for
		/// AssignTiledTrackingIds to fill with piece numbers.
		/// </summary>
		private static void AssignShapeTrackingIds(List<ScanImage> scanImages)
		{
			int trackingId = 0;
			foreach (ScanImage scanImage in scanImages)
			{
				// An image without an id gets one first, so its shapes are numbered from a nonzero
				// image id.
				if (scanImage.TrackingId == 0)
				{
					AssignScanImageTrackingId(scanImage, scanImages);
				}
				// Sequence numbers continue after ShapeTrackingIdMax, which is raised as ids are
				// handed out, so existing shape ids are not handed out again.
				int nextShapeId = 1;
				if (scanImage.ShapeTrackingIdMax > 0)
				{
					nextShapeId = scanImage.ShapeTrackingIdMax + 1;
				}
				foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
				{
					foreach (IxtadorShape ixtadorShape in layer.ShapeList)
					{
						if (ixtadorShape.TrackingId == 0)
						{
							trackingId = scanImage.TrackingId;
							trackingId <<= 8;
							int shapePart = nextShapeId;
							shapePart <<= 20;
							trackingId |= shapePart;
							ixtadorShape.TrackingId = trackingId;
							scanImage.ShapeTrackingIdMax = nextShapeId;
							nextShapeId++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Numbers each cell's pieces from 1, ORs the number into the source id, and marks each
		/// piece as tiled. For example, source id 2097920 with two pieces in a cell gives 2097921
		/// and 2097922. Numbering restarts in every cell, so pieces in different cells can share an
		/// id; MergeEditedCellContents only looks ids up within one cell.
		/// </summary>
		private static void AssignTiledTrackingIds(SectionResult sectionResult, int sourceTrackingId)
		{
			for (int i = 0; i < sectionResult.CellCount; i++)
			{
				IList<IxtadorShape> cellShapes = sectionResult.GetCellShapes(i);
				int pieceNumber = 1;
				foreach (IxtadorShape ixtadorShape in cellShapes)
				{
					ixtadorShape.TrackingId = (sourceTrackingId | pieceNumber);
					ixtadorShape.ShapeFlag |= IxtadorShapeFlags.TiledShape;
					pieceNumber++;
				}
			}
		}

		/// <summary>
		/// Sets the image id to one more than the largest positive id in the list, or 1 when none
		/// is positive; for example, ids 0, 2 and 5 give 6.
		/// </summary>
		private static void AssignScanImageTrackingId(ScanImage scanImage, List<ScanImage> scanImages)
		{
			int num = 0;
			foreach (ScanImage other in scanImages)
			{
				if (other.TrackingId > 0)
				{
					if (other.TrackingId > num)
					{
						num = other.TrackingId;
					}
				}
			}
			if (num > 0)
			{
				scanImage.TrackingId = num + 1;
				return;
			}
			scanImage.TrackingId = 1;
		}

		/// <summary>
		/// Scales a clone of the laser properties by the unit factor, stores it on the shape, then
		/// resolves its laser variable reference. When the unscaled properties name a variable, the
		/// shape's color is taken from that project variable's RGB.
		/// </summary>
		private static void ApplyLaserProperties(ScanProject project, ILaserVariableService laserVariableService, IxtadorShape shape, LaserProperties laserProperties, float scale)
		{
			LaserProperties scaledProperties = laserProperties.Clone();
			LaserPropertyUtil.ScaleLaserProperties(scaledProperties, scale);
			PropertiesUtil.SetLaserPropertiesToShape(shape, scaledProperties);
			scaledProperties.UpdateLaserVariableReference(laserVariableService);
			if (!string.IsNullOrEmpty(laserProperties.VariableName))
			{
				LaserVariable laserVariable = project.LaserVariables[laserProperties.VariableName];
				shape.Color = IxtadorColor.FromRgb((int)laserVariable.Color.R, (int)laserVariable.Color.G, (int)laserVariable.Color.B);
			}
		}

		/// <summary>
		/// Maps each layer visibility flag to its shape-flag counterpart. Flags are only ORed in,
		/// never cleared, so the result builds on what earlier steps collected.
		/// </summary>
		private static void CollectLayerFlags(ref IxtadorShapeFlags flags, IxtadorLayerFlags layerFlags)
		{
			if ((layerFlags & IxtadorLayerFlags.FillVisible) != IxtadorLayerFlags.None)
			{
				flags |= IxtadorShapeFlags.ScanFillShape;
			}
			if ((layerFlags & IxtadorLayerFlags.Visible) != IxtadorLayerFlags.None)
			{
				flags |= IxtadorShapeFlags.ScanShape;
			}
			if ((layerFlags & IxtadorLayerFlags.JumpVisible) != IxtadorLayerFlags.None)
			{
				flags |= IxtadorShapeFlags.JumpShape;
			}
			if ((layerFlags & IxtadorLayerFlags.JumpFillVisible) != IxtadorLayerFlags.None)
			{
				flags |= IxtadorShapeFlags.JumpFillShape;
			}
			if ((layerFlags & IxtadorLayerFlags.BeforeTiling) != IxtadorLayerFlags.None)
			{
				flags |= IxtadorShapeFlags.BeforeTilingSort;
			}
		}

		/// <summary>
		/// Copies the fill, scan, jump, sort-for-tiling and jump-fill bits that the shape itself
		/// carries; any other bit of shapeFlags is not carried over.
		/// </summary>
		private static void CollectShapeFlags(ref IxtadorShapeFlags flags, IxtadorShapeFlags shapeFlags)
		{
			if ((shapeFlags & IxtadorShapeFlags.FillShape) != IxtadorShapeFlags.None)
			{
				flags |= IxtadorShapeFlags.FillShape;
			}
			if ((shapeFlags & IxtadorShapeFlags.ScanShape) != IxtadorShapeFlags.None)
			{
				flags |= IxtadorShapeFlags.ScanShape;
			}
			if ((shapeFlags & IxtadorShapeFlags.JumpShape) != IxtadorShapeFlags.None)
			{
				flags |= IxtadorShapeFlags.JumpShape;
			}
			if ((shapeFlags & IxtadorShapeFlags.SortForTilingShape) != IxtadorShapeFlags.None)
			{
				flags |= IxtadorShapeFlags.SortForTilingShape;
			}
			if ((shapeFlags & IxtadorShapeFlags.JumpFillShape) != IxtadorShapeFlags.None)
			{
				flags |= IxtadorShapeFlags.JumpFillShape;
			}
		}

		/// <summary>
		/// Puts ScanFillShape, ScanShape, JumpShape, JumpFillShape and SortForTilingShape onto the
		/// shape when they are set in flags. Other bits in flags are not copied by this method.
		/// </summary>
		private static void ApplyShapeFlags(IxtadorShape shape, IxtadorShapeFlags flags)
		{
			if ((flags & IxtadorShapeFlags.ScanFillShape) != IxtadorShapeFlags.None)
			{
				shape.ShapeFlag |= IxtadorShapeFlags.ScanFillShape;
			}
			if ((flags & IxtadorShapeFlags.ScanShape) != IxtadorShapeFlags.None)
			{
				shape.ShapeFlag |= IxtadorShapeFlags.ScanShape;
			}
			if ((flags & IxtadorShapeFlags.JumpShape) != IxtadorShapeFlags.None)
			{
				shape.ShapeFlag |= IxtadorShapeFlags.JumpShape;
			}
			if ((flags & IxtadorShapeFlags.JumpFillShape) != IxtadorShapeFlags.None)
			{
				shape.ShapeFlag |= IxtadorShapeFlags.JumpFillShape;
			}
			if ((flags & IxtadorShapeFlags.SortForTilingShape) != IxtadorShapeFlags.None)
			{
				shape.ShapeFlag |= IxtadorShapeFlags.SortForTilingShape;
			}
		}

		/// <summary>
		/// Full flag set for one source shape: image attributes (visible, distortion corrected)
		/// first, then layer flags, then the shape's own flags.
		/// </summary>
		private static void CollectShapeFlags(ref IxtadorShapeFlags flags, IxtadorShapeFlags shapeFlags, IxtadorLayerFlags layerFlags, ScanImageAttributes attributes)
		{
			if ((attributes & ScanImageAttributes.Visible) != ScanImageAttributes.None)
			{
				flags |= IxtadorShapeFlags.VisibleScanImageShape;
			}
			if ((attributes & ScanImageAttributes.HasCalibrationDistortion) != ScanImageAttributes.None)
			{
				flags |= IxtadorShapeFlags.ScanDistortionCorrectedImageShape;
			}
			CollectLayerFlags(ref flags, layerFlags);
			CollectShapeFlags(ref flags, shapeFlags);
		}

		/// <summary>
		/// True only for an associative hatch whose associated dependent shapes are all closed;
		/// those shapes are appended to boundaries. At the first open one it returns false, but
		/// shapes added before it stay in the list. An associative hatch with no handlers returns
		/// true and adds nothing. The handlers are copied to a list before the loop.
		/// </summary>
		private static bool GetClosedHatchBoundaries(IxtadorShape shape, Mediator associations, IList<IxtadorShape> boundaries)
		{
			bool flag = false;
			if (shape.ShapeType == IxtadorShapeType.Hatch)
			{
				if (((IxtadorHatch)shape).Associativity)
				{
					flag = true;
					foreach (IShapeAssociationHandler shapeAssociationHandler in new List<IShapeAssociationHandler>(associations.GetHandlersForAssociatedShape(shape)))
					{
						if (IsClosedShape(shapeAssociationHandler.DependentShape))
						{
							boundaries.Add(shapeAssociationHandler.DependentShape);
						}
						else
						{
							flag = false;
							break;
						}
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Polylines and paths count as closed by their Closed flag, Bezier paths by BezierUtil,
		/// and elliptical arcs only when their manipulator is a circle or an ellipse. Every other
		/// type counts as open.
		/// </summary>
		private static bool IsClosedShape(IxtadorShape shape)
		{
			bool result = false;
			if (shape.ShapeType == IxtadorShapeType.Polyline)
			{
				result = (shape as IxtadorPolyline).Closed;
			}
			else if (shape.ShapeType == IxtadorShapeType.Path)
			{
				result = (shape as IxtadorPath).Closed;
			}
			else if (shape.ShapeType == IxtadorShapeType.BezierPath)
			{
				result = BezierUtil.IsBezierClosed(shape as IxtadorBezierPath);
			}
			else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				IxtadorEllipticalArc ixtadorEllipticalArc = shape as IxtadorEllipticalArc;
				result = (ixtadorEllipticalArc.Manipulator.ManipulatorType == ManipulatorType.Circle || ixtadorEllipticalArc.Manipulator.ManipulatorType == ManipulatorType.Ellipse);
			}
			return result;
		}

		/// <summary>
		/// Fills the script template for the tiling's cells. It gathers per-cell centers,
		/// lower-left corners, widths, heights, names and estimated cycle times as separator-joined
		/// text, builds optional before and after hook calls and declarations, and appends the
		/// result to script. Cell i of cellDocuments is paired with entry i of the ordered center
		/// lists and names. When scanDocument is set, it also creates one processed vector image
		/// per cell.
		/// </summary>
		private static List<VectorImage> BuildTilingScript(TilingAutomationObject tiling, IList<ShapeDocument> cellDocuments, ScanProject project, ScanDocument scanDocument, LaserSettings laserSettings, StringBuilder script)
		{
			StringBuilder imageNames = new StringBuilder();
			StringBuilder centerXValues = new StringBuilder();
			StringBuilder centerYValues = new StringBuilder();
			StringBuilder lowerLeftXValues = new StringBuilder();
			StringBuilder lowerLeftYValues = new StringBuilder();
			StringBuilder widthValues = new StringBuilder();
			StringBuilder heightValues = new StringBuilder();
			StringBuilder cellNameValues = new StringBuilder();
			StringBuilder cycleTimeValues = new StringBuilder();
			string cycleTimeComment = Strings.DynamicUIData_Comment_EstimatedCycleTimeInSeconds;
			string separator = StringTable.Get(161436);
			List<float> centerXList = null;
			List<float> centerYList = null;
			IList<string> cellNames;
			// Rectangular and uniform grids supply ordered centers and names through extension
			// methods; any other grid type is treated as a mosaic.
			if (tiling.TilingGrid.TilingGridType == TilingGridType.Rectangular || tiling.TilingGrid.TilingGridType == TilingGridType.Uniform)
			{
				RectangularCellTilingGrid rectangularCellTilingGrid = tiling.TilingGrid as RectangularCellTilingGrid;
				centerXList = RectangularCellTilingGridExtensions.GetOrderedCenterXList(rectangularCellTilingGrid);
				centerYList = RectangularCellTilingGridExtensions.GetOrderedCenterYList(rectangularCellTilingGrid);
				cellNames = RectangularCellTilingGridExtensions.GetCellFriendlyNames(rectangularCellTilingGrid);
				IList<string> friendlyNames = RectangularCellTilingGridExtensions.GetCellFriendlyNames(rectangularCellTilingGrid);
				// The scanning order is a list of cell indexes, and the k-th index in that order
				// gets the k-th friendly name. Rows and columns are the cut-position counts minus
				// one; for example, 4 X positions bound 3 columns.
				List<int> scanningOrder = new List<int>(CellScanInfo.GetScanningOrderAsList(rectangularCellTilingGrid.GetTileScanningOrder(), rectangularCellTilingGrid.YPositions.Count - 1, rectangularCellTilingGrid.XPositions.Count - 1));
				int nameIndex = 0;
				foreach (int cellIndex in scanningOrder)
				{
					cellNames[cellIndex] = friendlyNames[nameIndex];
					nameIndex++;
				}
			}
			else
			{
				MosaicCellTilingGrid mosaicCellTilingGrid = tiling.TilingGrid as MosaicCellTilingGrid;
				centerXList = MosaicCellTilingGridExtensions.GetOrderedCenterXList(mosaicCellTilingGrid);
				centerYList = MosaicCellTilingGridExtensions.GetOrderedCenterYList(mosaicCellTilingGrid);
				cellNames = mosaicCellTilingGrid.CellFriendlyNames.ToList<string>();
				IList<string> friendlyNames = mosaicCellTilingGrid.CellFriendlyNames.ToList<string>();
				Collection<int> scanningOrder = mosaicCellTilingGrid.ScanningOrder;
				int nameIndex = 0;
				foreach (int cellIndex in scanningOrder)
				{
					cellNames[cellIndex] = friendlyNames[nameIndex];
					nameIndex++;
				}
			}
			// Lower-left corners come from each document's filtered-shape bounding box. A document
			// without one falls back to its cell's center value.
			List<float> lowerLeftXList = GetLowerLeftXList(cellDocuments, centerXList);
			List<float> lowerLeftYList = GetLowerLeftYList(cellDocuments, centerYList);
			List<float> widthList = GetWidthList(cellDocuments);
			List<float> heightList = GetHeightList(cellDocuments);
			IList<float> cycleTimeList = GetCycleTimeList(cellDocuments);
			// Random suffix in [1234, 5678), since the upper bound of Next is exclusive. It is
			// added to every image name in this call and passed to the template.
			int randomNumber = new Random().Next(1234, 5678);
			string suffix = randomNumber.ToString(CultureInfo.InvariantCulture);
			for (int i = 0; i < cellDocuments.Count; i++)
			{
				string imageName = string.Format(CultureInfo.InvariantCulture, StringTable.Get(186314), tiling.VariableName, i, suffix);
				imageNames.Append(StringTable.Get(251941));
				imageNames.Append(imageName);
				imageNames.Append(StringTable.Get(251944));
				Ixtador.Framework.Unit defaultUnit = project.ProjectSettings.DefaultUnit;
				DistanceUnit distanceUnit = ScanDocumentConverter.ToDistanceUnit(defaultUnit.UnitType);
				ShapeDocument cellDocument = cellDocuments[i];
				IList<IxtadorShape> makableShapes = TilingUtil.GetMakableShapeList(cellDocument);
				LaserProperties documentLaserProperties = GetDocumentLaserProperties(cellDocument);
				// Each value is written with the invariant culture and followed by the separator,
				// so every joined list ends with a separator.
				centerXValues.Append(centerXList[i].ToString(CultureInfo.InvariantCulture));
				centerXValues.Append(separator);
				centerYValues.Append(centerYList[i].ToString(CultureInfo.InvariantCulture));
				centerYValues.Append(separator);
				lowerLeftXValues.Append(lowerLeftXList[i].ToString(CultureInfo.InvariantCulture));
				lowerLeftXValues.Append(separator);
				lowerLeftYValues.Append(lowerLeftYList[i].ToString(CultureInfo.InvariantCulture));
				lowerLeftYValues.Append(separator);
				widthValues.Append(widthList[i].ToString(CultureInfo.InvariantCulture));
				widthValues.Append(separator);
				heightValues.Append(heightList[i].ToString(CultureInfo.InvariantCulture));
				heightValues.Append(separator);
				cellNameValues.Append(StringTable.Get(251941));
				cellNameValues.Append(cellNames[i]);
				cellNameValues.Append(StringTable.Get(251944));
				cycleTimeValues.Append(cycleTimeList[i].ToString(CultureInfo.InvariantCulture));
				cycleTimeValues.Append(separator);
				if (scanDocument != null)
				{
					VectorImage vectorImage = scanDocument.CreateVectorImage(imageName, distanceUnit);
					vectorImage.IsProcessedImage = true;
					foreach (IxtadorShape ixtadorShape in makableShapes)
					{
						// In normalized mode each shape is moved in place so that the cell center
						// becomes the origin; for example, center (50, 20) moves (55, 22) to (5,
						// 2).
						if (tiling.TilingDataMode == TilingDataMode.Normalized)
						{
							ixtadorShape.Move(-centerXList[i], -centerYList[i]);
						}
						// A shape's own laser properties are used first. Otherwise the cell
						// document's first-layer properties are used, and those can be null.
						LaserProperties laserProperties = null;
						if (ixtadorShape.Extender != null)
						{
							if (ixtadorShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
							{
								laserProperties = ixtadorShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
							}
						}
						if (laserProperties == null)
						{
							laserProperties = documentLaserProperties;
						}
						ScanDocumentConverter.AddShapeToVectorImage(laserSettings, ixtadorShape, laserProperties, project, vectorImage, project.ProjectSettings.DefaultUnit, false);
					}
				}
			}
			string beforeCellCall = string.Empty;
			string afterCellCall = string.Empty;
			string beforeCellDeclaration = string.Empty;
			string afterCellDeclaration = string.Empty;
			string beforeTilingCall = string.Empty;
			string afterTilingCall = string.Empty;
			string beforeTilingDeclaration = string.Empty;
			string afterTilingDeclaration = string.Empty;
			// Each hook is emitted only when its function name is set. Otherwise both its call and
			// its declaration stay empty strings in the template.
			if (!string.IsNullOrEmpty(tiling.BeforeTilingFunctionName))
			{
				beforeTilingCall = string.Format(CultureInfo.InvariantCulture, StringTable.Get(251975), tiling.BeforeTilingFunctionName);
				beforeTilingDeclaration = string.Format(CultureInfo.InvariantCulture, StringTable.Get(193635), tiling.BeforeTilingFunctionName, tiling.TotalPartSize);
			}
			if (!string.IsNullOrEmpty(tiling.AfterTilingFunctionName))
			{
				afterTilingCall = string.Format(CultureInfo.InvariantCulture, StringTable.Get(252251), tiling.AfterTilingFunctionName);
				afterTilingDeclaration = string.Format(CultureInfo.InvariantCulture, StringTable.Get(193635), tiling.AfterTilingFunctionName, tiling.TotalPartSize);
			}
			if (!string.IsNullOrEmpty(tiling.BeforeCellFunctionName))
			{
				beforeCellCall = string.Format(CultureInfo.InvariantCulture, StringTable.Get(252525), tiling.BeforeCellFunctionName);
				beforeCellDeclaration = string.Format(CultureInfo.InvariantCulture, StringTable.Get(252807), tiling.VariableName, tiling.BeforeCellFunctionName);
			}
			if (!string.IsNullOrEmpty(tiling.AfterCellFunctionName))
			{
				afterCellCall = string.Format(CultureInfo.InvariantCulture, StringTable.Get(252971), tiling.AfterCellFunctionName);
				afterCellDeclaration = string.Format(CultureInfo.InvariantCulture, StringTable.Get(253251), tiling.AfterCellFunctionName);
			}
			string centerXText = centerXValues.ToString();
			string centerYText = centerYValues.ToString();
			string partGap = string.Format(CultureInfo.InvariantCulture, StringTable.Get(253855), tiling.PartGap);
			// Without an XY-table identity the plain template is used. With one, a second template
			// also takes the grid's XY-table offsets and the table name. The argument order must
			// match each template's numbered placeholders.
			if (tiling.XYTableIdentity == null)
			{
				script.AppendFormat(CultureInfo.InvariantCulture, LoadScriptTemplate(false), new object[]
				{
					tiling.VariableName,
					suffix,
					imageNames.ToString(),
					centerXText,
					centerYText,
					tiling.BeforeTilingFunctionName,
					tiling.AfterTilingFunctionName,
					tiling.BeforeCellFunctionName,
					tiling.AfterCellFunctionName,
					beforeTilingCall,
					afterTilingCall,
					beforeCellCall,
					afterCellCall,
					beforeTilingDeclaration,
					beforeCellDeclaration,
					afterCellDeclaration,
					afterTilingDeclaration,
					lowerLeftXValues,
					lowerLeftYValues,
					widthValues,
					heightValues,
					cellNameValues,
					cycleTimeComment,
					cycleTimeValues,
					partGap
				});
			}
			else
			{
				script.AppendFormat(CultureInfo.InvariantCulture, LoadScriptTemplate(true), new object[]
				{
					tiling.VariableName,
					suffix,
					imageNames.ToString(),
					centerXText,
					centerYText,
					tiling.TilingGrid.XYTableXOffset,
					tiling.TilingGrid.XYTableYOffset,
					tiling.BeforeTilingFunctionName,
					tiling.AfterTilingFunctionName,
					tiling.BeforeCellFunctionName,
					tiling.AfterCellFunctionName,
					tiling.XYTableIdentity.Name,
					beforeTilingCall,
					afterTilingCall,
					beforeCellCall,
					afterCellCall,
					beforeTilingDeclaration,
					beforeCellDeclaration,
					afterCellDeclaration,
					afterTilingDeclaration,
					lowerLeftXValues,
					lowerLeftYValues,
					widthValues,
					heightValues,
					cellNameValues,
					cycleTimeComment,
					cycleTimeValues,
					partGap
				});
			}
			return null;
		}

		/// <summary>
		/// Laser properties registered on the first layer, or null when there are no layers or the
		/// key is not registered.
		/// </summary>
		private static LaserProperties GetDocumentLaserProperties(ShapeDocument document)
		{
			LaserProperties result = null;
			if (document.LayerList.Count > 0)
			{
				IxtadorLayer layer = document.LayerList[0];
				if (layer.Extender != null)
				{
					if (layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
						result = layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The configured sort direction when directional optimizing is on, else the enum's default
		/// value.
		/// </summary>
		private static SortDirection GetSortDirection(TilingAutomationObject tiling, bool useDirectionalOptimize)
		{
			SortDirection sortDirection = default(SortDirection);
			if (useDirectionalOptimize)
			{
				sortDirection = tiling.TilingDirectionalOptimizeInfo.SortDirection;
			}
			return sortDirection;
		}

		/// <summary>
		/// Runs up to three passes in a fixed order: directional sort, path optimization, then
		/// joining. Each pass replaces the cell's shapes with clones of its output, so each pass
		/// sees the previous pass's result.
		/// </summary>
		private static void OptimizeCellShapes(TilingAutomationObject tiling, SectionedCellContent cell, SortDirection sortDirection, bool directionalOptimize, bool pathOptimize, bool joinShapes, float tolerance)
		{
			if (directionalOptimize)
			{
				bool explodeComplexShapes = tiling.TilingDirectionalOptimizeInfo.IsExplodeComplexShapes;
				IList<IxtadorShape> sortedShapes = TilingUtil.SortShapesDirectionally(cell.Shapes, explodeComplexShapes, tolerance, sortDirection);
				cell.Shapes.Clear();
				foreach (IxtadorShape ixtadorShape in sortedShapes)
				{
					cell.Shapes.Add(ixtadorShape.Clone());
				}
			}
			if (pathOptimize)
			{
				bool explodeComplexShapes = tiling.TilingPathOptimizeInfo.IsExplodeComplexShapes;
				IList<IxtadorShape> optimizedShapes = TilingUtil.OptimizeShapePath(cell.Shapes, explodeComplexShapes);
				cell.Shapes.Clear();
				foreach (IxtadorShape ixtadorShape in optimizedShapes)
				{
					cell.Shapes.Add(ixtadorShape.Clone());
				}
			}
			if (joinShapes)
			{
				IList<IxtadorShape> joinedShapes = TilingUtil.JoinShapes(cell.Shapes, tiling.TilingJoinOperationInfo);
				cell.Shapes.Clear();
				foreach (IxtadorShape ixtadorShape in joinedShapes)
				{
					cell.Shapes.Add(ixtadorShape.Clone());
				}
			}
		}

		/// <summary>
		/// A percentage of the cell's extent along the scan direction; for example, 5 percent of a
		/// 40-wide cell scanned left to right gives 2. Any other scan direction gives 0.
		/// </summary>
		private static float GetDirectionalTolerance(TilingAutomationObject tiling, int cellIndex, List<float> widths, List<float> heights)
		{
			float result = 0f;
			float ratio = tiling.TilingDirectionalOptimizeInfo.Tolerance / 100f;
			switch (tiling.TilingGrid.CellScanInfo.CellScanDirection)
			{
			case CellScanDirection.LeftToRight:
			case CellScanDirection.RightToLeft:
				result = widths[cellIndex] * ratio;
				break;
			case CellScanDirection.TopToBottom:
			case CellScanDirection.BottomToTop:
				result = heights[cellIndex] * ratio;
				break;
			}
			return result;
		}

		/// <summary>
		/// One height per document, with 0 when there is no filtered bounding box, so entries stay
		/// aligned with the document indexes.
		/// </summary>
		private static List<float> GetHeightList(IList<ShapeDocument> documents)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < documents.Count; i++)
			{
				list.Add(GetDocumentHeight(documents[i]));
			}
			return list;
		}

		/// <summary>
		/// One width per document, with 0 when there is no filtered bounding box, so entries stay
		/// aligned with the document indexes.
		/// </summary>
		private static List<float> GetWidthList(IList<ShapeDocument> documents)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < documents.Count; i++)
			{
				list.Add(GetDocumentWidth(documents[i]));
			}
			return list;
		}

		private static float GetDocumentWidth(ShapeDocument document)
		{
			float result = 0f;
			if (TilingUtil.CalculateBoundingBoxForFilteredShapes(document) != null)
			{
				result = TilingUtil.CalculateBoundingBoxForFilteredShapes(document).Width;
			}
			return result;
		}

		private static float GetDocumentHeight(ShapeDocument document)
		{
			float result = 0f;
			if (TilingUtil.CalculateBoundingBoxForFilteredShapes(document) != null)
			{
				result = TilingUtil.CalculateBoundingBoxForFilteredShapes(document).Height;
			}
			return result;
		}

		/// <summary>
		/// Unlike the per-document width and height lists, documents without a bounding box are
		/// skipped here, so entry i need not belong to document i.
		/// </summary>
		private static List<IxtadorRectangle> GetBoundingBoxes(IList<ShapeDocument> documents)
		{
			List<IxtadorRectangle> list = new List<IxtadorRectangle>();
			for (int i = 0; i < documents.Count; i++)
			{
				IxtadorRectangle boundingBox = TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[i]);
				if (boundingBox != null)
				{
					list.Add(boundingBox);
				}
			}
			return list;
		}

		/// <summary>
		/// Widths of the given rectangles, in list order.
		/// </summary>
		private static List<float> GetWidthList(List<IxtadorRectangle> rectangles)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < rectangles.Count; i++)
			{
				list.Add(rectangles[i].Width);
			}
			return list;
		}

		/// <summary>
		/// Heights of the given rectangles, in list order.
		/// </summary>
		private static List<float> GetHeightList(List<IxtadorRectangle> rectangles)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < rectangles.Count; i++)
			{
				list.Add(rectangles[i].Height);
			}
			return list;
		}

		/// <summary>
		/// Lower-left Y of each document's filtered bounding box. A document without one uses
		/// fallbackValues[i], so the fallback list needs at least as many entries as documents.
		/// </summary>
		private static List<float> GetLowerLeftYList(IList<ShapeDocument> documents, List<float> fallbackValues)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < documents.Count; i++)
			{
				if (TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[i]) != null)
				{
					list.Add(TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[i]).LowerLeftPoint.Y);
				}
				else
				{
					list.Add(fallbackValues[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Lower-left X of each document's filtered bounding box. A document without one uses
		/// fallbackValues[i], so the fallback list needs at least as many entries as documents.
		/// </summary>
		private static List<float> GetLowerLeftXList(IList<ShapeDocument> documents, List<float> fallbackValues)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < documents.Count; i++)
			{
				if (TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[i]) != null)
				{
					list.Add(TilingUtil.CalculateBoundingBoxForFilteredShapes(documents[i]).LowerLeftPoint.X);
				}
				else
				{
					list.Add(fallbackValues[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Total time from CycleTimeCalculator for each document, in document order;
		/// BuildTilingScript writes these next to the cycle-time comment.
		/// </summary>
		private static List<float> GetCycleTimeList(IList<ShapeDocument> documents)
		{
			List<float> list = new List<float>();
			for (int i = 0; i < documents.Count; i++)
			{
				ShapeDocument document = documents[i];
				CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
				CycleTimeCalculator.CalculateCycleTime(document, cycleTimeInfo);
				list.Add(cycleTimeInfo.TotalTime);
			}
			return list;
		}

		/// <summary>
		/// Reads one of two template texts from this assembly's manifest resources. The choice
		/// depends on whether an XY table is used, and both resource names come from the string
		/// table.
		/// </summary>
		private static string LoadScriptTemplate(bool withXYTable)
		{
			string resourceName = StringTable.Get(253280);
			if (withXYTable)
			{
				resourceName = StringTable.Get(253371);
			}
			using (Stream stream = typeof(TilingAutomationHelper).Assembly.GetManifestResourceStream(resourceName))
			using (StreamReader streamReader = new StreamReader(stream))
			{
				return streamReader.ReadToEnd();
			}
		}

		/// <summary>
		/// Overload with zero offset, so shapes keep their coordinates.
		/// </summary>
		private static ShapeDocument CreateCellDocument(SectionedCellContent cell, ProjectSettings projectSettings)
		{
			return CreateCellDocument(cell, projectSettings, 0f, 0f);
		}

		/// <summary>
		/// Moves each cell shape in place by the negated offset and adds it to the first layer of a
		/// new document in the project's default unit. The document holds the cell's own shape
		/// objects, not copies.
		/// </summary>
		private static ShapeDocument CreateCellDocument(SectionedCellContent cell, ProjectSettings projectSettings, float offsetX, float offsetY)
		{
			ShapeDocument shapeDocument = new ShapeDocument();
			shapeDocument.Units = projectSettings.DefaultUnit;
			foreach (IxtadorShape ixtadorShape in cell.Shapes)
			{
				ixtadorShape.Move(-offsetX, -offsetY);
				shapeDocument.LayerList[0].ShapeList.Add(ixtadorShape);
			}
			return shapeDocument;
		}

		/// <summary>
		/// Dispatches on shape type. Polylines, lines, Bezier paths and elliptical arcs are cut by
		/// the generator and then kept whole if they fit in one cell. Images, drills and
		/// cutter-compensated shapes have their own routines, dimensions and annotations are
		/// dropped, and other non-dot shapes are exploded below. A null return means the shape is
		/// already in cells or was dropped; a result must be added by the caller.
		/// </summary>
		private static SectionResult SectionShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlappingLength, float interleaveDistance, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float explodeTolerance, float scale)
		{
			SectionResult sectionResult;
			switch (shape.ShapeType)
			{
			case IxtadorShapeType.Polyline:
				sectionResult = SectionShapeKeepingStartVertex(shape, laserProperties, overlappingLength, generator, halfEdgeStructure, scale);
				return KeepShapeInSingleCell(shape, sectionResult, cells, scale);
			case IxtadorShapeType.Line:
				sectionResult = SectionLine(shape, laserProperties, overlappingLength, generator, halfEdgeStructure, scale);
				return KeepShapeInSingleCell(shape, sectionResult, cells, scale);
			case IxtadorShapeType.BezierPath:
				sectionResult = SectionBasicShape(shape, laserProperties, overlappingLength, generator, halfEdgeStructure, scale);
				return KeepShapeInSingleCell(shape, sectionResult, cells, scale);
			case IxtadorShapeType.EllipticalArc:
				sectionResult = SectionShapeWithMaximumDimension(shape, laserProperties, overlappingLength, generator, halfEdgeStructure, explodeTolerance, scale);
				return KeepShapeInSingleCell(shape, sectionResult, cells, scale);
			case IxtadorShapeType.Image:
				return SectionImage(shape, laserProperties, overlappingLength, interleaveDistance, generator, halfEdgeStructure, scale);
			case IxtadorShapeType.Drill:
				return SectionDrillShape(shape, laserProperties, cells, overlappingLength, generator, halfEdgeStructure, explodeTolerance, scale);
			case IxtadorShapeType.CutterCompensated:
				return SectionCutterCompensatedShape(shape, laserProperties, cells, overlappingLength, generator, halfEdgeStructure, explodeTolerance, scale);
			case IxtadorShapeType.Dimension:
			case IxtadorShapeType.Annotation:
				return null;
			}
			// Composite path: explode the shape, section each piece recursively into localCells,
			// and track whether all output shares one cell (allInOneCell) and whether the current
			// piece stays in one cell (subShapeInOneCell). Dots skip this block and are dropped.
			if (shape.ShapeType != IxtadorShapeType.Dot)
			{
				bool allInOneCell = true;
				bool subShapeInOneCell = true;
				int firstCellIndex = -1;
				int subShapeCellIndex = -1;
				List<SectionResult> pendingResults = new List<SectionResult>();
				ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.None, true, explodeTolerance);
				List<SectionedCellContent> localCells = new List<SectionedCellContent>();
				for (int i = 0; i < cells.Count; i++)
				{
					localCells.Add(new SectionedCellContent());
				}
				foreach (IxtadorShape subShape in explodeResult.ResultShapes)
				{
					subShapeCellIndex = -1;
					subShapeInOneCell = true;
					// A piece the recursion placed itself returns null and is already in
					// localCells; a returned result means the piece was cut.
					sectionResult = SectionShape(subShape, laserProperties, localCells, overlappingLength, interleaveDistance, generator, halfEdgeStructure, explodeTolerance, scale);
					if (sectionResult != null)
					{
						for (int cellIndex = 0; cellIndex < localCells.Count; cellIndex++)
						{
							// Records the first cell with output. A second, different cell clears
							// the flags, and for the current piece the scan stops at that point.
							if (sectionResult.GetCellShapes(cellIndex).Count > 0)
							{
								if (firstCellIndex == -1)
								{
									firstCellIndex = cellIndex;
								}
								else if (firstCellIndex != cellIndex)
								{
									allInOneCell = false;
								}
								if (subShapeCellIndex == -1)
								{
									subShapeCellIndex = cellIndex;
								}
								else if (subShapeCellIndex != cellIndex)
								{
									subShapeInOneCell = false;
									break;
								}
							}
						}
						// Residue is output outside every cell, so neither the piece nor the whole
						// shape is contained in one cell.
						if (sectionResult.GetResidueShapes().Count > 0)
						{
							subShapeInOneCell = false;
							allInOneCell = false;
						}
						// A cut result that lies wholly in one cell is replaced by the uncut
						// piece; otherwise the result is kept for use later.
						if (subShapeInOneCell && subShapeCellIndex > -1)
						{
							AddScaledShapeToCell(subShape, localCells, subShapeCellIndex, laserProperties, scale);
						}
						else
						{
							pendingResults.Add(sectionResult);
						}
					}
					else
					{
						// When the recursion placed the piece itself, the cells are inspected
						// instead. This scan covers all of localCells, including output from
						// earlier pieces.
						for (int cellIndex = 0; cellIndex < localCells.Count; cellIndex++)
						{
							if (localCells[cellIndex].Shapes.Count > 0)
							{
								if (firstCellIndex == -1)
								{
									firstCellIndex = cellIndex;
								}
								else if (firstCellIndex != cellIndex)
								{
									allInOneCell = false;
								}
							}
						}
					}
				}
				// When all output fell in one cell, the per-piece output is discarded and the
				// unexploded shape is placed there whole. For example, a text shape lying inside
				// one cell stays one text shape rather than its exploded pieces.
				if (allInOneCell && firstCellIndex > -1)
				{
					for (int i = 0; i < localCells.Count; i++)
					{
						localCells[i].Shapes.Clear();
					}
					AddScaledShapeToCell(shape, localCells, firstCellIndex, laserProperties, scale);
				}
				else
				{
					// Otherwise the kept cut results are added, and for a group each cell's pieces
					// are wrapped in a copy of the group.
					foreach (SectionResult pendingResult in pendingResults)
					{
						if (pendingResult != null)
						{
							AddSectionResultToCells(localCells, pendingResult);
						}
					}
					if (shape.ShapeType == IxtadorShapeType.Group)
					{
						WrapCellsInGroup(localCells, (IxtadorGroup)shape, laserProperties);
					}
				}
				for (int i = 0; i < localCells.Count; i++)
				{
					cells[i].Shapes.AddRange(localCells[i].Shapes);
				}
			}
			// Every path through the composite branch returns null, so callers never add a section
			// result for composite shapes or dots.
			return null;
		}

		/// <summary>
		/// If the generator's output lies in exactly one cell with no residue, the uncut shape
		/// (scaled when needed) goes into that cell, shape is flagged as tiled, and null is
		/// returned. Otherwise the cut result is returned for the caller to add. For example, a
		/// line that lies fully inside cell 3 stays one line.
		/// </summary>
		private static SectionResult KeepShapeInSingleCell(IxtadorShape shape, SectionResult sectionResult, List<SectionedCellContent> cells, float scale)
		{
			int cellIndex = -1;
			bool inOneCell = true;
			for (int i = 0; i < cells.Count; i++)
			{
				if (sectionResult.GetCellShapes(i).Count > 0)
				{
					if (cellIndex == -1)
					{
						cellIndex = i;
					}
					else if (cellIndex != i)
					{
						inOneCell = false;
						break;
					}
				}
			}
			if (inOneCell && cellIndex > -1)
			{
				if (sectionResult.GetResidueShapes().Count == 0)
				{
					cells[cellIndex].Shapes.Add(ScaleShape(shape, scale));
					shape.ShapeFlag |= IxtadorShapeFlags.TiledShape;
					return null;
				}
			}
			return sectionResult;
		}

		/// <summary>
		/// Sections the resulting cutter shapes and OriginalShape only to find which cells they
		/// touch; their pieces are not placed. Each touched cell instead gets a clone of the whole
		/// cutter-compensated shape, whose clipping boundary is that cell's face rectangle widened
		/// by the overlap length and whose resulted data is invalidated. Always returns null.
		/// </summary>
		private static SectionResult SectionCutterCompensatedShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float explodeTolerance, float scale)
		{
			SectionResult result = null;
			CutterCompensatedShape cutterShape = shape as CutterCompensatedShape;
			if (cutterShape != null)
			{
				List<SectionedCellContent> resultCells = new List<SectionedCellContent>();
				for (int i = 0; i < halfEdgeStructure.FaceList.Count - 1; i++)
				{
					resultCells.Add(new SectionedCellContent());
				}
				foreach (IxtadorShape resultedShape in cutterShape.ResultedCutterShapeList)
				{
					SectionResult sectionResult = SectionShape(resultedShape, laserProperties, resultCells, overlappingLength, 0f, generator, halfEdgeStructure, explodeTolerance, scale);
					if (sectionResult != null)
					{
						AddSectionResultToCells(resultCells, sectionResult);
					}
				}
				List<SectionedCellContent> originalCells = new List<SectionedCellContent>();
				for (int j = 0; j < halfEdgeStructure.FaceList.Count - 1; j++)
				{
					originalCells.Add(new SectionedCellContent());
				}
				SectionResult originalResult = SectionShape(cutterShape.OriginalShape, laserProperties, originalCells, overlappingLength, 0f, generator, halfEdgeStructure, explodeTolerance, scale);
				if (originalResult != null)
				{
					AddSectionResultToCells(originalCells, originalResult);
				}
				// faceBoundaries[k] is used as the rectangle of cell k when the clipping corners
				// are built.
				List<IxtadorRectangle> faceBoundaries = HalfEdgeStructureExtensions.GetFaceBoundaries(halfEdgeStructure);
				for (int k = 0; k < resultCells.Count; k++)
				{
					if (resultCells[k].Shapes.Count > 0 || originalCells[k].Shapes.Count > 0)
					{
						CutterCompensatedShape cellShape = (CutterCompensatedShape)cutterShape.Clone();
						cellShape.ClippingBoundaryPointList.AddRange(GetExpandedCorners(faceBoundaries[k], overlappingLength));
						cellShape.InvalidateResultedData();
						cells[k].Shapes.Add(cellShape);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Polyline sectioning that keeps a start-vertex setting. The value is read from the source
		/// before scaling and copied onto every polyline piece, and all pieces get the laser
		/// properties.
		/// </summary>
		private static SectionResult SectionShapeKeepingStartVertex(IxtadorShape shape, LaserProperties laserProperties, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float scale)
		{
			string startVertexPropertyName = StringTable.Get(81823);
			bool hasStartVertex = shape.Extender != null && shape.Extender.IsPropertyRegistered(startVertexPropertyName);
			int startVertex = 0;
			if (hasStartVertex)
			{
				startVertex = shape.Extender.GetProperty<int>(startVertexPropertyName);
			}
			shape = ScaleShape(shape, scale);
			SectionResult sectionResult = generator.Section(halfEdgeStructure, shape, overlappingLength);
			foreach (IxtadorShape ixtadorShape in CollectSectionShapes(sectionResult))
			{
				if (hasStartVertex && ixtadorShape.ShapeType == IxtadorShapeType.Polyline)
				{
					PropertiesUtil.AddOrReplaceProperty(ixtadorShape, startVertexPropertyName, startVertex);
				}
				PropertiesUtil.AddOrReplaceProperty(ixtadorShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
			}
			return sectionResult;
		}

		/// <summary>
		/// Arc sectioning. Each piece gets the laser properties and the shape's stored maximum
		/// dimension, or the caller's default (the explode tolerance) when none is stored.
		/// </summary>
		private static SectionResult SectionShapeWithMaximumDimension(IxtadorShape shape, LaserProperties laserProperties, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float defaultMaximumDimension, float scale)
		{
			float maximumDimension;
			if (shape.Extender != null && shape.Extender.IsPropertyRegistered(MaximumDimensionPropertyName))
			{
				maximumDimension = shape.Extender.GetProperty<float>(MaximumDimensionPropertyName);
			}
			else
			{
				maximumDimension = defaultMaximumDimension;
			}
			IxtadorShape scaledShape = ScaleShape(shape, scale);
			SectionResult sectionResult = generator.Section(halfEdgeStructure, scaledShape, overlappingLength);
			foreach (IxtadorShape ixtadorShape in CollectSectionShapes(sectionResult))
			{
				PropertiesUtil.AddOrReplaceProperty(ixtadorShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
				PropertiesUtil.AddOrReplaceProperty(ixtadorShape, MaximumDimensionPropertyName, maximumDimension);
			}
			return sectionResult;
		}

		/// <summary>
		/// Sections a scaled copy and puts the laser properties on every piece.
		/// </summary>
		private static SectionResult SectionBasicShape(IxtadorShape shape, LaserProperties laserProperties, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float scale)
		{
			shape = ScaleShape(shape, scale);
			SectionResult sectionResult = generator.Section(halfEdgeStructure, shape, overlappingLength);
			foreach (IxtadorShape ixtadorShape in CollectSectionShapes(sectionResult))
			{
				PropertiesUtil.AddOrReplaceProperty(ixtadorShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
			}
			return sectionResult;
		}

		/// <summary>
		/// Adds the parameter t (0 at start, 1 at end) where the segment crosses the line through
		/// one half-edge. For example, segment (0,0)-(10,0) and edge (4,-1)-&gt;(4,1) give
		/// numerator 0*1 - 2*(-4) = 8 and denominator 2*10 - 0 = 20, so t = 0.4 and x = 4. Only the
		/// segment's range is checked; extra splits from an edge's extended line are merged later
		/// by face.
		/// </summary>
		private static void AddEdgeIntersections(double startX, double startY, double endX, double endY, HalfEdge edge, List<double> parameters)
		{
			double offsetY = startY - edge.Vertex.Y;
			double offsetX = startX - edge.Vertex.X;
			double edgeX = (double)edge.Pair.Vertex.X - (double)edge.Vertex.X;
			double edgeY = (double)edge.Pair.Vertex.Y - (double)edge.Vertex.Y;
			double lineX = endX - startX;
			double lineY = endY - startY;
			double numerator = edgeX * offsetY - edgeY * offsetX;
			double denominator = edgeY * lineX - edgeX * lineY;
			if (denominator == 0.0)
			{
				// Parallel case: the edge's endpoints are projected onto the segment, and added
				// when in range, only if the edge lies on the segment's line within 1e-6.
				if (Math.Abs((edge.Vertex.X - startX) * lineY - (edge.Vertex.Y - startY) * lineX) / Math.Sqrt(lineX * lineX + lineY * lineY) < 1E-06)
				{
					double vertexParameter = ((edge.Vertex.Y - startY) * lineY + (edge.Vertex.X - startX) * lineX) / (lineX * lineX + lineY * lineY);
					double pairParameter = ((edge.Pair.Vertex.Y - startY) * lineY + (edge.Pair.Vertex.X - startX) * lineX) / (lineX * lineX + lineY * lineY);
					if (MathUtil.ValueOnOrInsideRange(vertexParameter, 0.0, 1.0))
					{
						parameters.Add(vertexParameter);
					}
					if (MathUtil.ValueOnOrInsideRange(pairParameter, 0.0, 1.0))
					{
						parameters.Add(pairParameter);
					}
				}
			}
			else
			{
				double parameter = numerator / denominator;
				if (MathUtil.ValueOnOrInsideRange(parameter, 0.0, 1.0))
				{
					parameters.Add(parameter);
				}
			}
		}

		/// <summary>
		/// Expects sorted parameters. Walking from the end, it drops the later value of each
		/// near-equal neighbour pair, so a run keeps its first value; for example, [0, 0.4,
		/// 0.4000004, 1] becomes [0, 0.4, 1].
		/// </summary>
		private static void RemoveDuplicateParameters(List<double> parameters)
		{
			for (int i = parameters.Count - 2; i >= 0; i--)
			{
				if (MathUtil.DoubleEq(parameters[i + 1], parameters[i], DuplicateParameterTolerance))
				{
					parameters.RemoveAt(i + 1);
				}
			}
		}

		/// <summary>
		/// True when the point is within 1e-6 of the edge's line and its projection lies between
		/// the edge's endpoints, that is, on the edge segment itself.
		/// </summary>
		private static bool IsPointOnEdge(HalfEdge edge, float x, float y)
		{
			float edgeX = edge.Pair.Vertex.X - edge.Vertex.X;
			float edgeY = edge.Pair.Vertex.Y - edge.Vertex.Y;
			if (Math.Abs((x - edge.Vertex.X) * edgeY - (y - edge.Vertex.Y) * edgeX) / Math.Sqrt((double)(edgeX * edgeX + edgeY * edgeY)) <= 1E-06)
			{
				return MathUtil.ValueOnOrInsideRange((((double)y - (double)edge.Vertex.Y) * edgeY + ((double)x - (double)edge.Vertex.X) * edgeX) / (edgeX * edgeX + edgeY * edgeY), 0.0, 1.0);
			}
			return false;
		}

		/// <summary>
		/// Index of the first inner face (searched from 1) that contains the point. Failing that,
		/// the face of the first edge the point lies on, switching to the twin's face when the edge
		/// borders face 0. Returns -1 when neither is found.
		/// </summary>
		private static int FindFaceIndex(float x, float y, HalfEdgeStructure halfEdgeStructure)
		{
			int faceIndex = -1;
			for (int i = 1; i < halfEdgeStructure.FaceList.Count; i++)
			{
				if (halfEdgeStructure.FaceList[i].IsPointInFace(x, y))
				{
					faceIndex = i;
					break;
				}
			}
			if (faceIndex < 0)
			{
				for (int j = 0; j < halfEdgeStructure.EdgeList.Count; j++)
				{
					HalfEdge halfEdge = halfEdgeStructure.EdgeList[j];
					if (IsPointOnEdge(halfEdge, x, y))
					{
						int edgeFaceIndex = halfEdgeStructure.FaceList.IndexOf(halfEdge.Face);
						if (edgeFaceIndex == 0)
						{
							edgeFaceIndex = halfEdgeStructure.FaceList.IndexOf(halfEdge.Pair.Face);
						}
						faceIndex = edgeFaceIndex;
						break;
					}
				}
			}
			return faceIndex;
		}

		/// <summary>
		/// Joins neighbouring segments that have the same face into one, so splits from extended
		/// edge lines disappear. For example, faces [1,1,2,2,0] over parameters 0..5 become (0-2,
		/// face 1), (2-4, face 2), (4-5, face 0). Expects at least one segment.
		/// </summary>
		private static void MergeSegmentsInSameFace(List<SectionGenerator.IntermediateSectionData> segments)
		{
			int i = 0;
			while (i != segments.Count - 1)
			{
				if (segments[i].FaceIndex == segments[i + 1].FaceIndex)
				{
					SectionGenerator.IntermediateSectionData merged = new SectionGenerator.IntermediateSectionData(segments[i].StartIndex, segments[i + 1].EndIndex, segments[i].FaceIndex);
					segments.RemoveAt(i + 1);
					segments[i] = merged;
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Face of the midpoint between two parameters, given in either order. Returns -1 when an
		/// index is out of range, such as index -1 before the first piece or Count after the last.
		/// </summary>
		private static int GetSegmentFaceIndex(HalfEdgeStructure halfEdgeStructure, IxtadorLine line, List<double> parameters, int firstIndex, int secondIndex)
		{
			int faceIndex = -1;
			if (firstIndex < parameters.Count)
			{
				if (secondIndex < parameters.Count && firstIndex >= 0 && secondIndex >= 0)
				{
					double lineX = (double)line.EndPoint.X - (double)line.StartPoint.X;
					double lineY = (double)line.EndPoint.Y - (double)line.StartPoint.Y;
					double first = parameters[firstIndex];
					double second = parameters[secondIndex];
					double middle = (first + second) / 2.0;
					float x = (float)(line.StartPoint.X + middle * lineX);
					float y = (float)(line.StartPoint.Y + middle * lineY);
					faceIndex = FindFaceIndex(x, y, halfEdgeStructure);
				}
			}
			return faceIndex;
		}

		/// <summary>
		/// Cuts each raster scan line at every cell boundary and assigns the pieces to cells by the
		/// face at their midpoint. A piece next to another cell is extended by the overlap at its
		/// start or end, chosen at random per line, plus a random interleave at its end, with
		/// positions snapped to whole pixels. Face f is stored at index f - 1.
		/// </summary>
		private static List<List<IxtadorShape>> SplitScanLines(List<IxtadorShape> scanLines, float overlappingLength, float interleaveDistance, HalfEdgeStructure halfEdgeStructure, float pixelsPerUnitX, float pixelsPerUnitY)
		{
			List<List<IxtadorShape>> result = new List<List<IxtadorShape>>();
			for (int i = 0; i < halfEdgeStructure.FaceList.Count; i++)
			{
				result.Add(new List<IxtadorShape>());
			}
			// Two generators: one decides per line whether the overlap goes at a piece's start or
			// its end, the other draws the interleave amount.
			Random interleaveRandom = new Random();
			Random directionRandom = new Random();
			for (int lineIndex = 0; lineIndex < scanLines.Count; lineIndex++)
			{
				IxtadorLine line = scanLines[lineIndex] as IxtadorLine;
				IList<HalfEdge> edgeList = halfEdgeStructure.EdgeList;
				List<double> parameters = new List<double>();
				// Parameters start at 0, collect every edge crossing, are sorted, end at 1 and are
				// de-duplicated; consecutive pairs then bound the candidate pieces.
				parameters.Add(0.0);
				foreach (HalfEdge edge in edgeList)
				{
					AddEdgeIntersections(line.StartPoint.X, line.StartPoint.Y, line.EndPoint.X, (double)line.EndPoint.Y, edge, parameters);
				}
				parameters.Sort();
				parameters.Add(1.0);
				RemoveDuplicateParameters(parameters);
				double lineX = (double)line.EndPoint.X - (double)line.StartPoint.X;
				double lineY = (double)line.EndPoint.Y - (double)line.StartPoint.Y;
				List<SectionGenerator.IntermediateSectionData> segments = new List<SectionGenerator.IntermediateSectionData>();
				for (int j = 0; j < parameters.Count - 1; j++)
				{
					int faceIndex = GetSegmentFaceIndex(halfEdgeStructure, line, parameters, j, j + 1);
					SectionGenerator.IntermediateSectionData item = new SectionGenerator.IntermediateSectionData(j, j + 1, faceIndex);
					segments.Add(item);
				}
				MergeSegmentsInSameFace(segments);
				// Next(0, 2) returns 0 or 1, so the overlap goes at the end on about half the
				// lines.
				bool overlapAtEnd = directionRandom.Next(0, 2) > 0;
				foreach (SectionGenerator.IntermediateSectionData segment in segments)
				{
					// Pieces outside every cell (face 0 or -1) are dropped.
					if (segment.FaceIndex > 0)
					{
						double startParameter = parameters[segment.StartIndex];
						double endParameter = parameters[segment.EndIndex];
						double adjustedEnd = endParameter;
						double adjustedStart = startParameter;
						float startX = (float)(line.StartPoint.X + startParameter * lineX);
						float startY = (float)(line.StartPoint.Y + startParameter * lineY);
						float endX = (float)(line.StartPoint.X + adjustedEnd * lineX);
						float endY = (float)(line.StartPoint.Y + adjustedEnd * lineY);
						float lineLength = (float)Math.Sqrt((double)((line.StartPoint.X - line.EndPoint.X) * (line.StartPoint.X - line.EndPoint.X) + (line.StartPoint.Y - line.EndPoint.Y) * (line.StartPoint.Y - line.EndPoint.Y)));
						int previousFaceIndex = GetSegmentFaceIndex(halfEdgeStructure, line, parameters, segment.StartIndex, segment.StartIndex - 1);
						if (!overlapAtEnd)
						{
							// The start is moved back by the overlap as a fraction of the line
							// length; for example, overlap 0.5 on a 10-long line subtracts 0.05. A
							// result below 0 is clamped to 0.
							if (adjustedStart > 0.0 && previousFaceIndex > 0)
							{
								adjustedStart = startParameter - overlappingLength / lineLength;
								if (adjustedStart < 0.0)
								{
									adjustedStart = 0.0;
								}
								else
								{
									startX = (float)(line.StartPoint.X + adjustedStart * lineX);
									startY = (float)(line.StartPoint.Y + adjustedStart * lineY);
								}
								// The distance from the line start is snapped to the nearest whole
								// pixel, rounding half up, and the parameter is corrected to
								// match. For example, 3.26 units at 10 px per unit is 32.6 px,
								// which becomes 33 px and adds (3.3 - 3.26) / length.
								float startDistance = (float)Math.Sqrt((double)((line.StartPoint.X - startX) * (line.StartPoint.X - startX) + (line.StartPoint.Y - startY) * (line.StartPoint.Y - startY)));
								float startPixels = startDistance * pixelsPerUnitX;
								float fraction = startPixels - (int)startPixels;
								if (!MathUtil.FloatEq(fraction, 0f, 0.0001f))
								{
									if (fraction >= 0.5f)
									{
										startPixels = (int)startPixels + 1f;
									}
									else
									{
										startPixels = (int)startPixels;
									}
									float correction = (startPixels / pixelsPerUnitX - startDistance) / lineLength;
									adjustedStart += correction;
									startX = (float)(line.StartPoint.X + adjustedStart * lineX);
									startY = (float)(line.StartPoint.Y + adjustedStart * lineY);
								}
							}
						}
						int nextFaceIndex = GetSegmentFaceIndex(halfEdgeStructure, line, parameters, segment.EndIndex, segment.EndIndex + 1);
						// Only when another cell follows is the end pushed forward by the
						// interleave plus, on lines with overlap at the end, the overlap. The
						// result is clamped to [0, 1] and snapped to a whole pixel in the same
						// way.
						if (adjustedEnd < 1.0 && nextFaceIndex > 0)
						{
							// Next(0, 100) gives 0 to 99, so the interleave is between 0 and 0.99
							// times interleaveDistance.
							float interleave = interleaveRandom.Next(0, 100) * interleaveDistance / 100f;
							float overlap = 0f;
							if (overlapAtEnd)
							{
								overlap = overlappingLength;
							}
							adjustedEnd = endParameter + (interleave + overlap) / lineLength;
							if (adjustedEnd > 1.0)
							{
								adjustedEnd = 1.0;
							}
							else if (adjustedEnd < 0.0)
							{
								adjustedEnd = 0.0;
							}
							endX = (float)(line.StartPoint.X + adjustedEnd * lineX);
							endY = (float)(line.StartPoint.Y + adjustedEnd * lineY);
							float endDistance = (float)Math.Sqrt((double)((line.StartPoint.X - endX) * (line.StartPoint.X - endX) + (line.StartPoint.Y - endY) * (line.StartPoint.Y - endY)));
							float endPixels = endDistance * pixelsPerUnitX;
							float endFraction = endPixels - (int)endPixels;
							if (endFraction > 0f)
							{
								if (endFraction >= 0.5f)
								{
									endPixels = (int)endPixels + 1f;
								}
								else
								{
									endPixels = (int)endPixels;
								}
								float endCorrection = (endPixels / pixelsPerUnitX - endDistance) / lineLength;
								adjustedEnd += endCorrection;
								endX = (float)(line.StartPoint.X + adjustedEnd * lineX);
								endY = (float)(line.StartPoint.Y + adjustedEnd * lineY);
							}
							// The next piece starts after the interleave alone, without the
							// overlap. Writing that value into parameters at this piece's end
							// index makes the next segment, which starts at that index, begin
							// there, so neighbouring cells overlap by about the overlap length.
							double nextStart = endParameter + interleave / lineLength;
							if (nextStart > 1.0)
							{
								nextStart = 1.0;
							}
							else if (nextStart < 0.0)
							{
								nextStart = 0.0;
							}
							float nextStartX = (float)(line.StartPoint.X + nextStart * lineX);
							float nextStartY = (float)(line.StartPoint.Y + nextStart * lineY);
							endDistance = (float)Math.Sqrt((double)((line.StartPoint.X - nextStartX) * (line.StartPoint.X - nextStartX) + (line.StartPoint.Y - nextStartY) * (line.StartPoint.Y - nextStartY)));
							endPixels = endDistance * pixelsPerUnitX;
							endFraction = endPixels - (int)endPixels;
							if (endFraction > 0f)
							{
								if (endFraction >= 0.5f)
								{
									endPixels = (int)endPixels + 1f;
								}
								else
								{
									endPixels = (int)endPixels;
								}
								float nextCorrection = (endPixels / pixelsPerUnitX - endDistance) / lineLength;
								nextStart += nextCorrection;
								parameters[segment.EndIndex] = nextStart;
							}
							else
							{
								parameters[segment.EndIndex] = nextStart;
							}
						}
						IxtadorLine cellLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
						cellLine.StartPoint.X = startX;
						cellLine.StartPoint.Y = startY;
						cellLine.EndPoint.X = endX;
						cellLine.EndPoint.Y = endY;
						// Face f goes into result[f - 1] because face 0 is outside the cells.
						result[segment.FaceIndex - 1].Add(cellLine);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Raster sectioning. The image's rotated outline gives one scan line per pixel row, and
		/// SplitScanLines distributes the row pieces into cells. For each non-empty cell, a
		/// transparent PNG tile is filled by copying the matching source pixels row by row. The
		/// tile becomes a clone of the image placed at the cell's bounds, giving one tile per
		/// non-empty cell.
		/// </summary>
		private static SectionResult SectionImage(IxtadorShape shape, LaserProperties laserProperties, float overlappingLength, float interleaveDistance, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float scale)
		{
			int cellCount = halfEdgeStructure.FaceList.Count - 1;
			SectionResult sectionResult = new SectionResult(cellCount);
			IxtadorImage image = shape as IxtadorImage;
			MagickImage sourceImage = image.ImageMagickImageData;
			int pixelRows = sourceImage.Height;
			int pixelColumns = sourceImage.Width;
			// Rotation about the image's lower-left location. ImageAngle is in radians and is
			// converted to degrees for Matrix.Rotate.
			Matrix rotation = new Matrix();
			rotation.Translate(-image.Location.X, -image.Location.Y, MatrixOrder.Append);
			rotation.Rotate(image.ImageAngle * 180f / 3.1415927f, MatrixOrder.Append);
			rotation.Translate(image.Location.X, image.Location.Y, MatrixOrder.Append);
			IxtadorPoint lowerLeft = image.Location.Clone();
			IxtadorPoint upperLeft = new IxtadorPoint(image.Location.X, image.Location.Y + image.ImageHeight);
			IxtadorPoint upperRight = new IxtadorPoint(image.Location.X + image.ImageWidth, image.Location.Y + image.ImageHeight);
			IxtadorPoint lowerRight = new IxtadorPoint(image.Location.X + image.ImageWidth, image.Location.Y);
			// Pixels per unit on each axis; for example, 1000 columns over a 50-wide image gives
			// 20.
			float pixelsPerUnitX = pixelColumns / image.ImageWidth;
			float pixelsPerUnitY = pixelRows / image.ImageHeight;
			lowerLeft.Transform(rotation);
			upperLeft.Transform(rotation);
			upperRight.Transform(rotation);
			lowerRight.Transform(rotation);
			List<IxtadorShape> scanLines = new List<IxtadorShape>();
			// Row r starts at lowerLeft + (upperLeft - lowerLeft) * r / rows and runs parallel to
			// the bottom edge. Row 0 lies on the bottom edge, and no row is placed on the top
			// edge.
			for (int row = 0; row < pixelRows; row++)
			{
				IxtadorLine scanLine = new IxtadorLine();
				scanLine.StartPoint.X = lowerLeft.X + (upperLeft.X - lowerLeft.X) * row / pixelRows;
				scanLine.StartPoint.Y = lowerLeft.Y + (upperLeft.Y - lowerLeft.Y) * row / pixelRows;
				scanLine.EndPoint.X = lowerRight.X + (upperLeft.X - lowerLeft.X) * row / pixelRows;
				scanLine.EndPoint.Y = lowerRight.Y + (upperLeft.Y - lowerLeft.Y) * row / pixelRows;
				scanLines.Add(scanLine);
			}
			generator.Section(halfEdgeStructure, scanLines, overlappingLength);
			List<List<IxtadorShape>> cellLines = SplitScanLines(scanLines, overlappingLength, interleaveDistance, halfEdgeStructure, pixelsPerUnitX, pixelsPerUnitY);
			for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
			{
				IList<IxtadorShape> lines = cellLines[cellIndex];
				if (lines.Count > 0)
				{
					IxtadorRectangle bounds = new IxtadorRectangle();
					ShapeUtil.Boundary(lines, bounds);
					// Rotates the cell's pieces by -ImageAngle, using offsets built from their
					// lower-left bound, so that rows line up with the tile's pixel rows. The
					// bounds are then measured again on the aligned pieces.
					float angle = -image.ImageAngle;
					float cos = (float)Math.Cos((double)angle);
					float sin = (float)Math.Sin((double)angle);
					float m11 = cos;
					float m12 = -sin;
					float m21 = sin;
					float m22 = cos;
					float originX = bounds.LowerLeftPoint.X;
					float originY = bounds.LowerLeftPoint.Y;
					float offsetX = -originX * cos + originY * sin;
					float offsetY = -originX * sin - originY * cos;
					List<IxtadorShape> alignedLines = new List<IxtadorShape>();
					foreach (IxtadorShape cellLine in lines)
					{
						alignedLines.Add(cellLine.Transform(m11, m12, m21, m22, offsetX, offsetY));
					}
					ShapeUtil.Boundary(alignedLines, bounds);
					// The image's lower-left corner under the same transform is the reference
					// point for source pixel positions.
					IxtadorPoint alignedOrigin = lowerLeft.Clone();
					alignedOrigin.Transform(m11, m12, m21, m22, offsetX, offsetY);
					// Tile size in pixels, rounded to nearest. One extra row is added to the
					// height, matching the extra row height given to the tile image below; for
					// example, 2.5 x 1.0 units at 20 px per unit gives 50 x 21.
					int tileWidth = (int)(bounds.Width * pixelsPerUnitX + 0.5f);
					int tileHeight = (int)(bounds.Height * pixelsPerUnitY + 0.5f) + 1;
					MagickImage tileImage = new MagickImage(MagickColors.Transparent, tileWidth, tileHeight);
					tileImage.Settings.AntiAlias = false;
					tileImage.Settings.FillColor = new MagickColor(MagickColors.Transparent);
					tileImage.Format = MagickFormat.Png;
					float boundsX = bounds.LowerLeftPoint.X;
					float boundsY = bounds.LowerLeftPoint.Y;
					IPixelCollection<byte> tilePixels = tileImage.GetPixels();
					IPixelCollection<byte> sourcePixels = sourceImage.GetPixels();
					for (int lineIndex = 0; lineIndex < alignedLines.Count; lineIndex++)
					{
						IxtadorShape alignedShape = alignedLines[lineIndex];
						if (alignedShape.ShapeType == IxtadorShapeType.Line)
						{
							IxtadorLine alignedLine = alignedShape as IxtadorLine;
							float tileStartX = alignedLine.StartPoint.X - boundsX;
							float tileStartY = alignedLine.StartPoint.Y - boundsY;
							float tileEndX = alignedLine.EndPoint.X - boundsX;
							float sourceStartX = alignedLine.StartPoint.X - alignedOrigin.X;
							float sourceStartY = alignedLine.StartPoint.Y - alignedOrigin.Y;
							// Pixel rows count down from the top while Y grows upward, so rows are
							// flipped: row = height - 1 - round(y * ppu). For example, with
							// tileHeight 21, y = 0 gives row 20.
							int tileRow = tileHeight - 1 - (int)(tileStartY * pixelsPerUnitY + 0.5f);
							int tileColumn = (int)(tileStartX * pixelsPerUnitX + 0.5f);
							int pixelCount = (int)(tileEndX * pixelsPerUnitX + 0.5f) - tileColumn;
							int sourceRow = pixelRows - 1 - (int)(sourceStartY * pixelsPerUnitY + 0.5f);
							int sourceColumn = (int)(sourceStartX * pixelsPerUnitX + 0.5f);
							// Drops one pixel from the run when it would end past the source row
							// or past the tile width.
							if (sourceColumn + pixelCount - 1 >= pixelColumns || pixelCount - 1 >= tileWidth)
							{
								pixelCount--;
							}
							try
							{
								if (pixelCount > 0)
								{
									// Reads whole rows at once. The first three channels of each
									// source pixel are copied into the tile, which is indexed as 4
									// channels, and alpha is set to 255. Source channels per pixel
									// come from the row length, for example 3 for RGB or 4 for
									// RGBA.
									byte[] tileRowData = tilePixels.GetArea(0, tileRow, tileWidth, 1);
									byte[] sourceRowData = sourcePixels.GetArea(0, sourceRow, pixelColumns, 1);
									int channels = sourceRowData.Length / pixelColumns;
									for (int pixel = 0; pixel < pixelCount; pixel++)
									{
										tileRowData[4 * (pixel + tileColumn)] = sourceRowData[channels * (pixel + sourceColumn)];
										tileRowData[4 * (pixel + tileColumn) + 1] = sourceRowData[channels * (pixel + sourceColumn) + 1];
										tileRowData[4 * (pixel + tileColumn) + 2] = sourceRowData[channels * (pixel + sourceColumn) + 2];
										tileRowData[4 * (pixel + tileColumn) + 3] = byte.MaxValue;
									}
									tilePixels.SetArea(0, tileRow, tileWidth, 1, tileRowData);
								}
							}
							catch (Exception ex)
							{
								Console.WriteLine(ex.Message);
							}
						}
					}
					// The tile's location is the aligned lower-left bound transformed back by the
					// opposite rotation, with the pre-alignment bound as offset. Its height
					// includes one extra pixel row to cover the extra tile row.
					IxtadorPoint tileLocation = new IxtadorPoint(bounds.LowerLeftPoint.X, bounds.LowerLeftPoint.Y);
					float rowHeight = 1f / pixelsPerUnitY;
					float tileImageHeight = bounds.Height;
					tileImageHeight += rowHeight;
					tileLocation.Transform(cos, sin, -sin, cos, originX, originY);
					IxtadorImage tile = (IxtadorImage)image.Clone();
					tile.Location.X = tileLocation.X;
					tile.Location.Y = tileLocation.Y;
					tile.ImageWidth = bounds.Width;
					tile.ImageHeight = tileImageHeight;
					tile.ImageMagickImageData = tileImage;
					sectionResult.AddShapes(cellIndex, tile);
				}
			}
			return sectionResult;
		}

		/// <summary>
		/// Sections a scaled copy and gives every piece the laser properties. When the source is
		/// dashed, each line piece gets its own DashStrokeSettings copied from the source's.
		/// </summary>
		private static SectionResult SectionLine(IxtadorShape shape, LaserProperties laserProperties, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float scale)
		{
			shape = ScaleShape(shape, scale);
			SectionResult sectionResult = generator.Section(halfEdgeStructure, shape, overlappingLength);
			IxtadorLine sourceLine = shape as IxtadorLine;
			DashStrokeSettings dashStrokeSettings = null;
			if (sourceLine != null)
			{
				if (sourceLine.PatternType == LinePatternType.Dashed)
				{
					dashStrokeSettings = sourceLine.LineStrokeSettings as DashStrokeSettings;
				}
			}
			foreach (IxtadorShape ixtadorShape in CollectSectionShapes(sectionResult))
			{
				PropertiesUtil.AddOrReplaceProperty(ixtadorShape, LaserProperties.LaserPropertiesPropertyName, laserProperties.Clone());
				IxtadorLine cellLine = ixtadorShape as IxtadorLine;
				if (cellLine != null && dashStrokeSettings != null)
				{
					DashStrokeSettings cellStrokeSettings = new DashStrokeSettings();
					cellStrokeSettings.CopyStrokeSettings(dashStrokeSettings);
					cellLine.LineStrokeSettings = cellStrokeSettings;
				}
			}
			return sectionResult;
		}

		/// <summary>
		/// Drill sectioning. Points are transformed by the shape's matrix into dots, and every cell
		/// whose dots come back gets a rebuilt drill shape. Trepanning patterns go through
		/// SectionDrillPointsWithRadius so each point keeps its radius. The matrix is disposed
		/// afterwards, and null is always returned because cells are filled directly.
		/// </summary>
		private static SectionResult SectionDrillShape(IxtadorShape shape, LaserProperties laserProperties, List<SectionedCellContent> cells, float overlappingLength, SectionGenerator generator, HalfEdgeStructure halfEdgeStructure, float defaultMaximumDimension, float scale)
		{
			float maximumDimension;
			if (shape.Extender != null && shape.Extender.IsPropertyRegistered(MaximumDimensionPropertyName))
			{
				maximumDimension = shape.Extender.GetProperty<float>(MaximumDimensionPropertyName);
			}
			else
			{
				maximumDimension = defaultMaximumDimension;
			}
			SectionResult result = null;
			DrillShape drillShape = ScaleShape(shape, scale) as DrillShape;
			if (drillShape != null)
			{
				Matrix transformationMatrix = DrillShapeSupportiveFunctions.GetTransformationMatrix(drillShape);
				DrillPattern drillPattern;
				if (drillShape.UseDrillingRecipe)
				{
					drillPattern = drillShape.DrillRecipeOfUseRecipeMode.DrillPattern;
				}
				else
				{
					drillPattern = drillShape.DrillRecipeOfManualMode.DrillPattern;
				}
				bool usesRadius = false;
				if (drillPattern != null)
				{
					usesRadius = drillPattern.DrillingType == DrillingType.Trepanning;
				}
				if (!usesRadius)
				{
					IList<IxtadorDot> dots = CreateTransformedDots(drillShape, transformationMatrix);
					SectionResult sectionResult = generator.Section(halfEdgeStructure, dots, overlappingLength);
					if (sectionResult != null)
					{
						for (int i = 0; i < sectionResult.CellCount; i++)
						{
							List<DrillPoint> cellPoints = new List<DrillPoint>();
							IList<IxtadorShape> cellShapes = sectionResult.GetCellShapes(i);
							if (cellShapes.Count > 0)
							{
								foreach (IxtadorShape ixtadorShape in cellShapes)
								{
									if (ixtadorShape.ShapeType == IxtadorShapeType.Dot)
									{
										IxtadorDot ixtadorDot = (IxtadorDot)ixtadorShape;
										// Points in this path are rebuilt without a radius.
										cellPoints.Add(new DrillPoint(ixtadorDot.X, ixtadorDot.Y, ixtadorDot.Z));
									}
								}
							}
							DrillShape cellDrillShape = CreateCellDrillShape(drillShape, cellPoints, laserProperties, maximumDimension);
							if (cellDrillShape != null)
							{
								cells[i].Shapes.Add(cellDrillShape);
							}
						}
					}
				}
				else
				{
					SectionDrillPointsWithRadius(drillShape, transformationMatrix, laserProperties, cells, overlappingLength, maximumDimension, generator, halfEdgeStructure);
				}
				transformationMatrix.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Returns the filled template text for the tiling's cells, or an empty string when the
		/// tiling has no grid. As a side effect, vector images are added to scanDocument when it is
		/// not null.
		/// </summary>
		internal static string GenerateTilingScript(TilingAutomationObject tiling, ScriptBuildContext context, ILaserVariableService laserVariableService, LaserSettings laserSettings, ScanDocument scanDocument, bool fromDataMode)
		{
			string result;
			if (tiling.TilingGrid != null)
			{
				IList<ShapeDocument> list = GetTilingGridCellList(tiling, context, laserVariableService, fromDataMode);
				StringBuilder stringBuilder = new StringBuilder();
				BuildTilingScript(tiling, list, context.ScanProject, scanDocument, laserSettings, stringBuilder);
				result = stringBuilder.ToString();
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Adds the generated script, taken in data mode, as a chunk named from the variable name
		/// and a random suffix. It then looks up RegisterScriptVariable on the document by
		/// reflection, including non-public instance methods, and calls it with a string-table name
		/// and the text 10000.
		/// </summary>
		public static void AddTilingScript(TilingAutomationObject tiling, ScriptBuildContext context, ILaserVariableService laserVariableService, LaserSettings laserSettings, ScanDocument scanDocument)
		{
			int randomNumber = new Random().Next(1234, 5678);
			string suffix = randomNumber.ToString(CultureInfo.InvariantCulture);
			string text = GenerateTilingScript(tiling, context, laserVariableService, laserSettings, scanDocument, true);
			scanDocument.Scripts.Add(new ScanningScriptChunk("{0}_ScriptChunk_Begin{1}".FormatInvariant(tiling.VariableName, suffix), text));
			MethodInfo method = scanDocument.GetType().GetMethod("RegisterScriptVariable", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method.Invoke(scanDocument, new object[]
			{
				StringTable.Get(84368),
				10000.ToString(CultureInfo.InvariantCulture)
			});
		}

		/// <summary>
		/// Returns the grid list's stored document at cellIndex. Its makable shapes are moved so
		/// the cell center is the origin when data is normalized. Each shape then gets a fresh
		/// clone of its own laser properties, or of the document's first-layer ones when it has
		/// none.
		/// </summary>
		public static ShapeDocument GetCellShapeDocument(TilingAutomationObject tiling, ScriptBuildContext context, ILaserVariableService laserVariableService, int cellIndex)
		{
			ShapeDocument shapeDocument = GetTilingGridCellList(tiling, context, laserVariableService, false)[cellIndex];
			LaserProperties shapeDocumentLaserProperties = GetDocumentLaserProperties(shapeDocument);
			List<float> centerXList = null;
			List<float> centerYList = null;
			if (tiling.TilingGrid.TilingGridType == TilingGridType.Rectangular || tiling.TilingGrid.TilingGridType == TilingGridType.Uniform)
			{
				RectangularCellTilingGrid rectangularCellTilingGrid = tiling.TilingGrid as RectangularCellTilingGrid;
				centerXList = RectangularCellTilingGridExtensions.GetOrderedCenterXList(rectangularCellTilingGrid);
				centerYList = RectangularCellTilingGridExtensions.GetOrderedCenterYList(rectangularCellTilingGrid);
			}
			else
			{
				MosaicCellTilingGrid mosaicCellTilingGrid = tiling.TilingGrid as MosaicCellTilingGrid;
				centerXList = MosaicCellTilingGridExtensions.GetOrderedCenterXList(mosaicCellTilingGrid);
				centerYList = MosaicCellTilingGridExtensions.GetOrderedCenterYList(mosaicCellTilingGrid);
			}
			foreach (IxtadorShape ixtadorShape in TilingUtil.GetMakableShapeList(shapeDocument))
			{
				if (tiling.TilingDataMode == TilingDataMode.Normalized)
				{
					ixtadorShape.Move(-centerXList[cellIndex], -centerYList[cellIndex]);
				}
				LaserProperties laserProperties = null;
				if (ixtadorShape.Extender != null)
				{
					if (ixtadorShape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
						laserProperties = ixtadorShape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
					}
				}
				if (laserProperties == null)
				{
					laserProperties = shapeDocumentLaserProperties;
				}
				// Even a shape's own properties are stored again, replaced by a clone, so every
				// makable shape ends up with an explicit laser-property entry.
				SetLaserProperties(ixtadorShape, laserProperties);
			}
			return shapeDocument;
		}

		/// <summary>
		/// One document per entry in the cache's unordered content list, each holding that cell's
		/// own shape objects.
		/// </summary>
		public static List<ShapeDocument> CreateCellDocuments(TilingCache cache, ScanProject project, ILaserVariableService laserVariableService)
		{
			List<SectionedCellContent> sectionedCellContentListWithoutOrder = cache.TilingCacheDataHolder.SectionedCellContentListWithoutOrder;
			List<ShapeDocument> list = new List<ShapeDocument>();
			foreach (SectionedCellContent sectionedCellContent in sectionedCellContentListWithoutOrder)
			{
				ShapeDocument item = CreateCellDocument(sectionedCellContent, project.ProjectSettings);
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Same as the cache overload, but for a given list of cell content, in list order.
		/// </summary>
		public static List<ShapeDocument> CreateCellDocuments(List<SectionedCellContent> sectionedCellContentList, ScanProject project, ILaserVariableService laserVariableService)
		{
			List<ShapeDocument> list = new List<ShapeDocument>();
			foreach (SectionedCellContent sectionedCellContent in sectionedCellContentList)
			{
				ShapeDocument item = CreateCellDocument(sectionedCellContent, project.ProjectSettings);
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// Public entry that uses the tiling's own overlap length and interleave distance.
		/// </summary>
		public static List<SectionedCellContent> SectionTilingShapes(TilingAutomationObject tiling, ScanProject project, ILaserVariableService laserVariableService, bool assignTrackingIds)
		{
			return SectionTilingShapes(tiling, project, laserVariableService, tiling.OverlappingLength, tiling.InterleaveDistance, assignTrackingIds);
		}

		/// <summary>
		/// Asks a Yes/No question with No as the default button, right-aligned for right-to-left UI
		/// cultures. It returns false only for Yes, so No or closing the box counts as cancelled.
		/// </summary>
		public static bool IsAddingAllTilesCancelled()
		{
			MessageBoxOptions messageBoxOptions;
			if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
			{
				messageBoxOptions = default(MessageBoxOptions);
			}
			else
			{
				messageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
			}
			if (MessageBox.Show(Strings.TilingAddAllTilesToProjectWarningMessage, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, messageBoxOptions) == DialogResult.Yes)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Runs an XY-table motion on the selected device. When the device is connected, it locks
		/// the device, creates a centimetre scan document, adds the profile's base script, its
		/// first script and the motion script in that order, and starts scanning. If the device is
		/// not connected, it is released and an error is shown; nothing happens when the device has
		/// no unique name.
		/// </summary>
		public static void RunXYTableScript(IScanningService scanningService, ProjectEditor projectEditor, XYTableProfile profile, ScanningScriptChunk motionScript)
		{
			ScanningDevice device = scanningService.SelectedDevice;
			string deviceUniqueName = device.DeviceUniqueName;
			ScanDocument scanDocument = null;
			if (deviceUniqueName != null)
			{
				DeviceStatusSnapshot deviceStatusSnapshot = scanningService.GetDeviceStatusSnapshot(device);
				if (deviceStatusSnapshot != null)
				{
					if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
					{
						DeviceLockInfo deviceLockInfo = scanningService.AcquireScanningDevice(device, (IProjectEditor)projectEditor);
						try
						{
							scanDocument = scanningService.CreateScanDocument(device, deviceLockInfo, DistanceUnit.Centimeter, false);
						}
						catch (DeviceNotFoundException ex0)
						{
							Console.WriteLine("Device Not Found: " + ex0.Message);
						}
						catch (DeviceAlreadyInUseException ex1)
						{
							Console.WriteLine("Device Already In Use: " + ex1.Message);
						}
						if (scanDocument == null)
						{
							// When no document could be made the lock is released and the method
							// returns.
							scanningService.ReleaseDevice(device);
							return;
						}
						// Release is tied to the Finished status, so the device stays locked for
						// the whole scan unless starting throws.
						scanDocument.DocumentScanningStatusChanged += delegate(object sender, DocumentScanningStatusEventArgs e)
						{
							if (e.ScanningStatus == ScanningStatus.Finished)
							{
								scanningService.ReleaseDevice(device);
							}
						};
						// Chunk names are the profile name plus a random number, with a separate
						// draw for each of the two profile chunks.
						int num = new Random().Next(12341, 112630);
						string scriptName = num.ToString(CultureInfo.InvariantCulture);
						ScanningScriptChunk item = new ScanningScriptChunk(profile.Name + scriptName.ToString(), profile.Scripts[0].Script);
						num = new Random().Next(1234, 112640);
						string scriptName2 = num.ToString(CultureInfo.InvariantCulture);
						ScanningScriptChunk item2 = new ScanningScriptChunk(profile.Name + scriptName2.ToString(), profile.BaseScript);
						scanDocument.Scripts.Add(item2);
						scanDocument.Scripts.Add(item);
						scanDocument.Scripts.Add(motionScript);
						try
						{
							scanDocument.StartScanning();
						}
						catch (DeviceNotConnectedException)
						{
							Console.WriteLine("Device Not Connected");
							scanningService.ReleaseDevice(device);
						}
						catch (DeviceCommunicationFailureException ex)
						{
							Console.WriteLine("Device Communication Failure: " + ex.DeviceMessage);
							scanningService.ReleaseDevice(device);
						}
						catch (DeviceFailureException ex2)
						{
							Console.WriteLine("Device Failure: " + ex2.DeviceMessage);
							scanningService.ReleaseDevice(device);
						}
						return;
					}
				}
				scanningService.ReleaseDevice(device);
				MessageBoxUtil.ShowError("DeviceAbnormalConnection");
			}
		}

		/// <summary>
		/// Carries edits from documents back onto newly sectioned cells. In cell i, each edited
		/// shape with a positive tracking id is matched to the sectioned shape with the same id,
		/// which takes the edited shape's laser properties, direction and start and is listed in
		/// edited order; unmatched sectioned shapes follow. Matched shapes are removed from the
		/// input cells. A null editedDocuments, a null sectionedCells or a count mismatch returns
		/// sectionedCells unchanged.
		/// </summary>
		public static List<SectionedCellContent> MergeEditedCellContents(IList<ShapeDocument> editedDocuments, List<SectionedCellContent> sectionedCells, float tolerance)
		{
			List<SectionedCellContent> result = null;
			if (editedDocuments == null)
			{
				result = sectionedCells;
			}
			else if (sectionedCells != null && editedDocuments.Count == sectionedCells.Count)
			{
				result = new List<SectionedCellContent>();
				for (int i = 0; i < editedDocuments.Count; i++)
				{
					SectionedCellContent sectionedCellContent = new SectionedCellContent();
					SectionedCellContent sectionedCellContent2 = sectionedCells[i];
					// When there is no layer list or its first entry is null, the cell's sectioned
					// shapes are taken unchanged.
					if (editedDocuments[i].LayerList != null)
					{
						if (editedDocuments[i].LayerList[0] != null)
						{
							IxtadorLayer layer = editedDocuments[i].LayerList[0];
							for (int j = 0; j < layer.ShapeList.Count; j++)
							{
								IxtadorShape ixtadorShape = layer.ShapeList[j];
								if (ixtadorShape.TrackingId > 0)
								{
									int num = FindShapeIndexByTrackingId(sectionedCellContent2, ixtadorShape.TrackingId);
									if (num != -1)
									{
										IxtadorShape ixtadorShape2 = sectionedCellContent2.Shapes[num];
										CopyLaserProperties(ixtadorShape, ixtadorShape2);
										AlignShapeDirection(ixtadorShape, ixtadorShape2);
										AlignStartPoint(ixtadorShape, ixtadorShape2, tolerance);
										sectionedCellContent.Shapes.Add(ixtadorShape2);
										sectionedCellContent2.Shapes.RemoveAt(num);
									}
								}
							}
							if (sectionedCellContent2.Shapes.Count > 0)
							{
								sectionedCellContent.Shapes.AddRange(sectionedCellContent2.Shapes);
							}
							result.Add(sectionedCellContent);
							continue;
						}
					}
					if (sectionedCellContent2.Shapes != null)
					{
						if (sectionedCellContent2.Shapes.Count > 0)
						{
							sectionedCellContent.Shapes.AddRange(sectionedCellContent2.Shapes);
						}
					}
					result.Add(sectionedCellContent);
				}
			}
			else
			{
				result = sectionedCells;
			}
			return result;
		}

		/// <summary>
		/// Index of the first non-null shape with the id, or -1 when there is none.
		/// </summary>
		private static int FindShapeIndexByTrackingId(SectionedCellContent cell, int trackingId)
		{
			int result = -1;
			for (int i = 0; i < cell.Shapes.Count; i++)
			{
				if (cell.Shapes[i] != null)
				{
					if (cell.Shapes[i].TrackingId == trackingId)
					{
						result = i;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Stores a clone of the source's laser properties on the target, creating the extender and
		/// registering the key as needed. A source without them leaves the target unchanged.
		/// </summary>
		private static void CopyLaserProperties(IxtadorShape source, IxtadorShape target)
		{
			if (source.Extender != null)
			{
				if (source.Extender.GetProperty(LaserProperties.LaserPropertiesPropertyName) != null)
				{
					LaserProperties property = (LaserProperties)source.Extender.GetProperty(LaserProperties.LaserPropertiesPropertyName);
					if (target.Extender == null)
					{
						target.Extender = new PropertyExtender();
					}
					if (target.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
						target.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, property.Clone());
						return;
					}
					target.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, property.Clone());
				}
			}
		}

		/// <summary>
		/// Makes the target run the same way as the source; shapes of different types are left
		/// alone. An arc with the other winding gets start + sweep as its start and its direction
		/// flipped: start 30 with sweep 90 becomes start 120 running the other way. Lines and
		/// two-vertex polylines are swapped end for end; longer polylines are reversed when their
		/// areas differ in sign.
		/// </summary>
		private static void AlignShapeDirection(IxtadorShape source, IxtadorShape target)
		{
			if (source.ShapeType != target.ShapeType)
			{
				return;
			}
			if (source.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				IxtadorEllipticalArc targetArc = (IxtadorEllipticalArc)target;
				if (targetArc.Clockwise != ((IxtadorEllipticalArc)source).Clockwise)
				{
					targetArc.StartAngle = targetArc.StartAngle + targetArc.SweepAngle;
					targetArc.Clockwise = !targetArc.Clockwise;
				}
				return;
			}
			if (source.ShapeType == IxtadorShapeType.Line)
			{
				if (!IsSameDirection((IxtadorLine)source, (IxtadorLine)target))
				{
					ReverseLine((IxtadorLine)target);
				}
				return;
			}
			if (source.ShapeType == IxtadorShapeType.Polyline)
			{
				IxtadorPolyline sourcePolyline = (IxtadorPolyline)source;
				IxtadorPolyline targetPolyline = (IxtadorPolyline)target;
				if (sourcePolyline.Vertices.Count == 2)
				{
					IxtadorLine sourceLine = new IxtadorLine
					{
						StartPoint = new IxtadorPoint(sourcePolyline.Vertices[0].X, sourcePolyline.Vertices[0].Y)
					};
					sourceLine.EndPoint = new IxtadorPoint(sourcePolyline.Vertices[1].X, sourcePolyline.Vertices[1].Y);
					IxtadorLine targetLine = new IxtadorLine();
					targetLine.StartPoint = new IxtadorPoint(targetPolyline.Vertices[0].X, targetPolyline.Vertices[0].Y);
					targetLine.EndPoint = new IxtadorPoint(targetPolyline.Vertices[1].X, targetPolyline.Vertices[1].Y);
					if (!IsSameDirection(sourceLine, targetLine))
					{
						IxtadorPoint ixtadorPoint = targetPolyline.Vertices[0];
						IxtadorPoint ixtadorPoint2 = targetPolyline.Vertices[1];
						targetPolyline.Vertices[0] = ixtadorPoint2;
						targetPolyline.Vertices[1] = ixtadorPoint;
					}
				}
				else if (!IsSameOrientation(sourcePolyline, targetPolyline))
				{
					ReversePolyline(targetPolyline);
				}
			}
		}

		/// <summary>
		/// Moves the target's start to match the source. Circles with equal major length and
		/// centers closer than tolerance take the source's start angle. Polylines with the same
		/// vertex count and closedness are rotated to begin at the index stored on the source; for
		/// example, index 2 turns [A,B,C,D] into [C,D,A,B]. The index is then stored on the target.
		/// </summary>
		private static void AlignStartPoint(IxtadorShape source, IxtadorShape target, float tolerance)
		{
			if (source.ShapeType != target.ShapeType)
			{
				return;
			}
			if (source.ShapeType == IxtadorShapeType.EllipticalArc)
			{
				if (source.Manipulator != null && source.Manipulator.ManipulatorType == ManipulatorType.Circle && target.Manipulator != null && target.Manipulator.ManipulatorType == ManipulatorType.Circle)
				{
					IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)source;
					IxtadorEllipticalArc ixtadorEllipticalArc2 = (IxtadorEllipticalArc)target;
					if (ixtadorEllipticalArc.MajorLength == ixtadorEllipticalArc2.MajorLength && PointUtil.Distance(ixtadorEllipticalArc.CenterPoint.X, ixtadorEllipticalArc.CenterPoint.Y, ixtadorEllipticalArc2.CenterPoint.X, ixtadorEllipticalArc2.CenterPoint.Y) < tolerance)
					{
						ixtadorEllipticalArc2.StartAngle = ixtadorEllipticalArc.StartAngle;
					}
				}
			}
			else if (source.ShapeType == IxtadorShapeType.Polyline)
			{
				IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)source;
				IxtadorPolyline ixtadorPolyline2 = (IxtadorPolyline)target;
				if (ixtadorPolyline.Vertices.Count == ixtadorPolyline2.Vertices.Count && ixtadorPolyline.Closed == ixtadorPolyline2.Closed)
				{
					if (ixtadorPolyline.Extender.IsPropertyRegistered(TilingUtil.TilingCell_SourceStartingVertexPosition))
					{
						object property = ixtadorPolyline.Extender.GetProperty(TilingUtil.TilingCell_SourceStartingVertexPosition);
						if (property != null)
						{
							int num = (int)property;
							List<IxtadorPoint> list = new List<IxtadorPoint>();
							for (int i = num; i < ixtadorPolyline2.Vertices.Count; i++)
							{
								list.Add(ixtadorPolyline2.Vertices[i]);
							}
							for (int j = 0; j < num; j++)
							{
								list.Add(ixtadorPolyline2.Vertices[j]);
							}
							ixtadorPolyline2.Vertices.Clear();
							ixtadorPolyline2.Vertices = list;
							if (ixtadorPolyline2.Extender == null)
							{
								ixtadorPolyline2.Extender = new PropertyExtender();
							}
							if (ixtadorPolyline2.Extender.IsPropertyRegistered(TilingUtil.TilingCell_SourceStartingVertexPosition))
							{
								ixtadorPolyline2.Extender.SetProperty(TilingUtil.TilingCell_SourceStartingVertexPosition, num);
								return;
							}
							ixtadorPolyline2.Extender.RegisterProperty(TilingUtil.TilingCell_SourceStartingVertexPosition, num);
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the unit direction vectors' dot product is above cos(pi/8), about 0.924, that
		/// is, when the lines point within 22.5 degrees of each other. Opposite or more divergent
		/// lines give false, and a zero-length line gives NaN and so false.
		/// </summary>
		private static bool IsSameDirection(IxtadorLine first, IxtadorLine second)
		{
			float firstX = first.EndPoint.X - first.StartPoint.X;
			float firstY = first.EndPoint.Y - first.StartPoint.Y;
			double firstLength = Math.Sqrt(Math.Pow((double)firstX, 2.0) + Math.Pow((double)firstY, 2.0));
			double firstUnitX = firstX / firstLength;
			double firstUnitY = firstY / firstLength;
			float secondX = second.EndPoint.X - second.StartPoint.X;
			float secondY = second.EndPoint.Y - second.StartPoint.Y;
			double secondLength = Math.Sqrt(Math.Pow((double)secondX, 2.0) + Math.Pow((double)secondY, 2.0));
			double secondUnitX = secondX / secondLength;
			double secondUnitY = secondY / secondLength;
			double dotProduct = firstUnitX * secondUnitX + firstUnitY * secondUnitY;
			double maximumAngle = 0.39269908169872414;
			if (Math.Abs(dotProduct) > Math.Cos(maximumAngle))
			{
				if (dotProduct > 0.0)
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Compares the signs of two polyline areas from PolylineUtil. A negative product means
		/// opposite winding; a product of zero, from a degenerate area, counts as the same.
		/// </summary>
		private static bool IsSameOrientation(IxtadorPolyline first, IxtadorPolyline second)
		{
			IxtadorPolyline closedFirst = (IxtadorPolyline)first.Clone();
			if (!closedFirst.Closed)
			{
				closedFirst.Closed = true;
			}
			IxtadorPolyline closedSecond = (IxtadorPolyline)second.Clone();
			if (!closedSecond.Closed)
			{
				closedSecond.Closed = true;
			}
			float firstArea = PolylineUtil.FindAreaOfPolyline(first);
			float secondArea = PolylineUtil.FindAreaOfPolyline(closedSecond);
			if (firstArea * secondArea < 0f)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Swaps the endpoints: the old start object becomes the end, and the new start is a clone
		/// of the old end.
		/// </summary>
		private static void ReverseLine(IxtadorLine line)
		{
			IxtadorPoint startPoint = line.StartPoint;
			line.StartPoint = line.EndPoint.Clone();
			line.EndPoint = startPoint;
		}

		/// <summary>
		/// Reverses the vertex order. For a closed polyline the last reversed vertex is moved to
		/// the front so the start vertex stays first: closed [A,B,C,D] becomes [A,D,C,B], while
		/// open [A,B,C,D] becomes [D,C,B,A].
		/// </summary>
		private static void ReversePolyline(IxtadorPolyline polyline)
		{
			List<IxtadorPoint> list = new List<IxtadorPoint>();
			for (int i = 0; i < polyline.Vertices.Count; i++)
			{
				list.Add(polyline.Vertices[i]);
			}
			list.Reverse();
			if (polyline.Closed && list.Count > 0)
			{
				IxtadorPoint item = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				list.Insert(0, item);
			}
			polyline.Vertices.Clear();
			foreach (IxtadorPoint ixtadorPoint in list)
			{
				polyline.Vertices.Add(ixtadorPoint);
			}
		}
	}
}
