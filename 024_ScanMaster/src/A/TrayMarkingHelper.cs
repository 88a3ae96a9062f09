/*
 * Turns a tray-marking automation object and its project into marking geometry and a generated
 * tray script. Markable shapes come from the selected scan images and are cloned into the
 * project's default unit. Cell outlines come from the tray's cell type, and a layout whose cells
 * are keyed by list position feeds the serial-number criteria. CreateTrayScript is the main path:
 * it derives scan directions, groups cells by their image inclusion lists, formats row, column and
 * cell adjustments and update criteria, and fills a 50-slot template that AddTrayScript stores in
 * a document under a GUID-suffixed name. Each method runs inside a try block whose catch hands the
 * exception and the arguments to QPK and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Common;
using ScanMaster.AppObject;

namespace A
{
	using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
	using HatchingStyle = Ixtador.Framework.Hatch.HatchingStyle;
	using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
	using HatchPatternRectLine = Ixtador.Framework.Hatch.HatchPatternRectLine;
	using HatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
	using HatchPatternOffsetInOut = Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
	using HatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;

	internal static class TrayMarkingHelper
	{
		/// <summary>
		/// Returns clones of an image's visible, markable shapes, converted from the image
		/// document's unit into targetUnit, or an empty list when the image carries the Hidden
		/// attribute. Filtering happens at three levels: image attributes, then layer flags, then
		/// shape flags. CloneInUnits already drops shapes whose flag is exactly NotMarkable; the
		/// test below also drops shapes that have the Hidden or NotMarkable bit alongside other
		/// bits.
		/// </summary>
		public static IList<IxtadorShape> GetMarkableShapes(ScanImage scanImage, Unit targetUnit)
		{
			try
			{
				List<IxtadorShape> list = new List<IxtadorShape>();
				// Hidden images contribute no shapes.
				if ((scanImage.ScanImageAttributes & ScanImageAttributes.Hidden) != ScanImageAttributes.Hidden)
				{
					foreach (IxtadorLayer layer in scanImage.ShapeDocument.LayerList)
					{
						// A layer is taken only when neither its NotMarkable nor its Hidden bit is
						// set; the same test applies to shapes.
						if ((layer.LayerFlag & IxtadorLayerFlags.NotMarkable) <= 0 && (layer.LayerFlag & IxtadorLayerFlags.Hidden) <= 0)
						{
							// Cloning and unit conversion happen before the shape flags below are
							// tested, so shapes that are then dropped are still cloned and
							// converted.
							foreach (IxtadorShape item in TrayMarkingHelper.CloneInUnits(layer.ShapeList, scanImage.ShapeDocument.Units, targetUnit))
							{
								if ((item.ShapeFlag & IxtadorShapeFlags.Hidden) <= 0 && (item.ShapeFlag & IxtadorShapeFlags.NotMarkable) <= 0)
								{
									list.Add(item);
								}
							}
						}
					}
				}
				return list;
			}
			catch (Exception ex)
			{
				QPK.D(ex, scanImage, targetUnit, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Assembles the tray script by formatting one template with 50 arguments. It reads the
		/// tray's scan settings, groups cells by image inclusion lists, formats shifts and per-cell
		/// overrides, builds optional hook functions, and builds a keyed layout for the
		/// serial-number criteria. Only then does it call string.Format once. Every helper call
		/// must finish before the argument array is built, because their out values and returned
		/// arrays fill template slots.
		/// </summary>
		public static string CreateTrayScript(TrayMarkingAutomationObject trayObject, IScanProjectContext project)
		{
			try
			{
				string variableName = trayObject.VariableName;
				string markOnLine = string.Format(CultureInfo.InvariantCulture, QOK.A(240150), variableName);
				string prefixText = QOK.A(240209);
				string suffixText = QOK.A(240226);
				// These starting values are overwritten: ConvertScanDirection receives the tray's
				// starting cell and scan direction and sets both out values, whose enum names are
				// then written into the two direction lines.
				ScanMaster.Automation.TrayMarking.TrayScanningDirection trayScanningDirection = ScanMaster.Automation.TrayMarking.TrayScanningDirection.RowWiseTopToBottom;
				ScanMaster.Automation.TrayMarking.CellScanningDirection cellScanningDirection = ScanMaster.Automation.TrayMarking.CellScanningDirection.LeftToRight;
				TrayLayout.ConvertScanDirection(trayObject.MarkingTray.StartingCell, trayObject.MarkingTray.ScanDirection, out trayScanningDirection, out cellScanningDirection);
				string trayDirectionLine = string.Format(CultureInfo.InvariantCulture, QOK.A(240249), trayScanningDirection.ToString());
				string cellDirectionLine = string.Format(CultureInfo.InvariantCulture, QOK.A(240300), cellScanningDirection.ToString());
				string cellName = string.Empty;
				string imageAssignments = string.Empty;
				string groupLines = string.Empty;
				string cellLines = string.Empty;
				string groupingMode = string.Empty;
				TrayMarkingHelper.ReadCellList(trayObject, project);
				// Produces the five grouping strings used in slot 4 and slots 35 to 38: the
				// per-group image assignment block, the group and cell override lines, the
				// common-cell variable name, and the grouping mode chosen by comparing the row and
				// column scores.
				TrayMarkingHelper.BuildImageGrouping(trayObject, project, variableName, out cellName, out imageAssignments, out groupingMode, out groupLines, out cellLines);
				// Both arrays always have four entries, so the fixed indices 0 to 3 used in the
				// argument list below are always valid. For a tray with no shifts or overrides,
				// each entry stays empty.
				string[] rowColumnShifts = TrayMarkingHelper.FormatRowColumnShifts(trayObject);
				string[] cellSettings = TrayMarkingHelper.FormatCellSettings(trayObject);
				string scriptPart1 = QOK.A(240351);
				string scriptPart2 = QOK.A(240380);
				string beforeCellCall = string.Empty;
				string afterCellCall = string.Empty;
				string beforeCellBlock = string.Empty;
				string afterCellBlock = string.Empty;
				string scriptPart3 = QOK.A(240405);
				string scriptPart4 = QOK.A(240424);
				string scriptPart5 = QOK.A(240441);
				string beforeTrayCall = string.Empty;
				string afterTrayCall = string.Empty;
				string beforeTrayBlock = string.Empty;
				string afterTrayBlock = string.Empty;
				// Each of the four hook pairs is built only when its function name is set.
				// Otherwise both the call line and the function block stay empty, and the template
				// receives empty strings in slots 31 to 34 and 44 to 47.
				if (!string.IsNullOrEmpty(trayObject.BeforeCellFunctionName))
				{
					// The before-cell block is the only hook block that embeds extra script text,
					// passing the three script parts as format arguments 1 to 3 after the function
					// name. The other three blocks share one format that takes only the name.
					beforeCellBlock = string.Format(CultureInfo.InvariantCulture, QOK.A(240464), trayObject.BeforeCellFunctionName, scriptPart3, scriptPart4, scriptPart5);
					beforeCellCall = string.Format(CultureInfo.InvariantCulture, QOK.A(240543), trayObject.BeforeCellFunctionName);
				}
				if (!string.IsNullOrEmpty(trayObject.AfterCellFunctionName))
				{
					afterCellBlock = string.Format(CultureInfo.InvariantCulture, QOK.A(193564), trayObject.AfterCellFunctionName);
					afterCellCall = string.Format(CultureInfo.InvariantCulture, QOK.A(240813), trayObject.AfterCellFunctionName);
				}
				if (!string.IsNullOrEmpty(trayObject.BeforeTrayFunctionName))
				{
					beforeTrayBlock = string.Format(CultureInfo.InvariantCulture, QOK.A(193564), trayObject.BeforeTrayFunctionName);
					beforeTrayCall = string.Format(CultureInfo.InvariantCulture, QOK.A(241081), trayObject.BeforeTrayFunctionName);
				}
				if (!string.IsNullOrEmpty(trayObject.AfterTrayFunctionName))
				{
					afterTrayBlock = string.Format(CultureInfo.InvariantCulture, QOK.A(193564), trayObject.AfterTrayFunctionName);
					afterTrayCall = string.Format(CultureInfo.InvariantCulture, QOK.A(241341), trayObject.AfterTrayFunctionName);
				}
				string serialNumberVariableNamesString = trayObject.SerialNumberVariableNamesString;
				// The layout is built here only to give the criteria builder cells whose keys are
				// their list positions.
				TrayMarkingLayout layout = TrayMarkingHelper.CreateLayout(trayObject, project);
				// Only the StepAll entries of the criteria returned by CreateCellSerialUpdateCriteria are rendered into the
				// script.
				string updateCriteriaText = TrayMarkingHelper.FormatStepAllVariables(TrayMarkingHelper.CreateCellSerialUpdateCriteria(trayObject, project, layout.Cells));
				string format = ScriptTemplateHelper.ReadTemplate(QOK.A(241599), QOK.A(241622));
				// Slot order must match the template's placeholders: 0 to 4 naming and images; 5
				// to 13 tray size, angle, location, gaps and margins; 14 and 15 direction lines;
				// 16 and 17 fixed zeros; 18 and 19 first-cell height then width; 20 to 27 shift
				// and cell-setting strings; 28 and 29 fixed script parts; 30 empty; 31 to 34 cell
				// hooks; 35 to 42 grouping text and group sizes and gaps; 43 default unit; 44 to
				// 47 tray hooks; 48 serial names; 49 criteria. Slot 7 scales the angle by
				// 360/6.28, so 1.57 becomes 90.
				object[] args = new object[50]
				{
					variableName, markOnLine, prefixText, suffixText, imageAssignments, trayObject.MarkingTray.RowCount, trayObject.MarkingTray.ColumnCount, trayObject.MarkingTray.Angle * 360f / 6.28, trayObject.MarkingTray.Location.X, trayObject.MarkingTray.Location.Y,
					trayObject.MarkingTray.RowGap, trayObject.MarkingTray.ColumnGap, trayObject.MarkingTray.MarginX, trayObject.MarkingTray.MarginY, trayDirectionLine, cellDirectionLine, 0, 0, TrayExtensions.GetFirstCellSize(trayObject.MarkingTray).Height, TrayExtensions.GetFirstCellSize(trayObject.MarkingTray).Width,
					rowColumnShifts[0], rowColumnShifts[1], rowColumnShifts[2], rowColumnShifts[3], cellSettings[0], cellSettings[1], cellSettings[2], cellSettings[3], scriptPart1, scriptPart2,
					string.Empty, beforeCellCall, afterCellCall, beforeCellBlock, afterCellBlock, groupLines, cellLines, cellName, groupingMode, trayObject.MarkingTray.RowsPerGroup,
					trayObject.MarkingTray.ColumnsPerGroup, trayObject.MarkingTray.GroupRowGap, trayObject.MarkingTray.GroupColumnGap, project.ScanProject.ProjectSettings.DefaultUnit.ToString(), beforeTrayCall, afterTrayCall, beforeTrayBlock, afterTrayBlock, serialNumberVariableNamesString, updateCriteriaText
				};
				// Formatting with the invariant culture writes every number with a period as the
				// decimal separator, whatever the machine locale. A template that refers to a slot
				// above 49 makes string.Format throw FormatException, which the catch reports and
				// rethrows.
				return string.Format(CultureInfo.InvariantCulture, format, args);
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[36];
				msgParams[0] = trayObject;
				msgParams[1] = project;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Appends the generated script to the document's script list, then calls a document method
		/// found by name through reflection, passing a fixed string and the text 0.
		/// </summary>
		public static void AddTrayScript(TrayMarkingAutomationObject trayObject, IScanProjectContext project, ScanDocument document)
		{
			try
			{
				// The GUID suffix gives each added script a distinct name, so calling this twice
				// for the same tray produces two differently named chunks.
				string scriptName = QOK.A(241665) + TrayMarkingHelper.CreateGuidSuffix();
				document.Scripts.Add(new ScanningScriptChunk(scriptName, TrayMarkingHelper.CreateTrayScript(trayObject, project)));
				int index = 0;
				// The document's runtime type must expose a public instance method with this name
				// that accepts two arguments. If none exists, GetMethod returns null and the
				// Invoke call throws, after the script has already been added to the list.
				MethodInfo method = document.GetType().GetMethod(QOK.A(84345), BindingFlags.Instance | BindingFlags.Public);
				method.Invoke(document, new object[2]
				{
					QOK.A(84368),
					index.ToString(CultureInfo.InvariantCulture)
				});
			}
			catch (Exception ex)
			{
				QPK.C(ex, trayObject, project, document, null, null);
				throw;
			}
		}

		/// <summary>
		/// Multiplies one float property, read from the hatch's extender, by factor and writes it
		/// back, then scales the length fields of every pattern. For example, factor 10 turns a
		/// stored 0.05 into 0.5. Calling it twice compounds the scaling.
		/// </summary>
		public static void ScaleHatch(float factor, IxtadorHatch hatch)
		{
			try
			{
				hatch.Extender.SetProperty(QOK.A(82505), hatch.Extender.GetProperty<float>(QOK.A(82505)) * factor);
				TrayMarkingHelper.ScaleHatchPatterns(hatch, factor);
			}
			catch (Exception ex)
			{
				QPK.D(ex, factor, hatch);
				throw;
			}
		}

		/// <summary>
		/// Only distance fields are scaled: spacing, border gap and base point for Line and
		/// RectLine, plus start and end offsets and line reduction for RectLine, the single gap for
		/// Offset and Helix, and both gaps for OffsetInOut. Fields not listed here and patterns
		/// with any other style are left as they are. Each cast relies on Style matching the
		/// pattern's class.
		/// </summary>
		public static void ScaleHatchPatterns(IxtadorHatch hatch, float factor)
		{
			try
			{
				foreach (HatchPattern pattern in hatch.PatternList)
				{
					switch (pattern.Style)
					{
					case HatchingStyle.Line:
					{
						HatchPatternLine linePattern = (HatchPatternLine)pattern;
						linePattern.Spacing *= factor;
						linePattern.BorderGap *= factor;
						linePattern.BaseX *= factor;
						linePattern.BaseY *= factor;
						break;
					}
					case HatchingStyle.RectLine:
					{
						HatchPatternRectLine rectPattern = (HatchPatternRectLine)pattern;
						rectPattern.Spacing *= factor;
						rectPattern.BorderGap *= factor;
						rectPattern.BaseX *= factor;
						rectPattern.BaseY *= factor;
						rectPattern.StartOffset *= factor;
						rectPattern.EndOffset *= factor;
						rectPattern.LineReduction *= factor;
						break;
					}
					case HatchingStyle.Offset:
						((HatchPatternOffset)pattern).OffsetGap *= factor;
						break;
					case HatchingStyle.OffsetInOut:
					{
						HatchPatternOffsetInOut offsetPattern = (HatchPatternOffsetInOut)pattern;
						offsetPattern.InsideOffsetGap *= factor;
						offsetPattern.OutsideOffsetGap *= factor;
						break;
					}
					case HatchingStyle.Helix:
						((HatchPatternHelix)pattern).HelixGap *= factor;
						break;
					}
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, hatch, factor, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Returns true at the first layout cell whose outline lies within tolerance of the point.
		/// The comparison is inclusive, so a distance equal to tolerance counts, and an empty
		/// layout yields false.
		/// </summary>
		public static bool IsNearCellOutline(float tolerance, IxtadorPoint point, TrayMarkingLayout layout)
		{
			try
			{
				foreach (SentinelArguments cell in layout.Cells)
				{
					if (cell.Outline.ShortestDistanceFromPoint(point) <= tolerance)
					{
						return true;
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.C(ex, tolerance, point, layout, null, null);
				throw;
			}
		}

		/// <summary>
		/// Tests the point against a single template cell shape rather than against the placed
		/// layout cells. The rectangular template is centred on the origin, so the point is
		/// measured relative to that one outline. Cell types other than Rectangular and Circular
		/// always return false.
		/// </summary>
		public static bool IsNearCellShape(Tray tray, float tolerance, IxtadorPoint point)
		{
			try
			{
				if (tray.MarkingCellType == CellType.Rectangular)
				{
					foreach (IxtadorShape item in TrayMarkingHelper.CreateRectangularCellShapes(tray))
					{
						if (item.ShortestDistanceFromPoint(point) <= tolerance)
						{
							return true;
						}
					}
				}
				else if (tray.MarkingCellType == CellType.Circular)
				{
					foreach (IxtadorShape item2 in TrayMarkingHelper.CreateCircularCellShapes(tray))
					{
						if (item2.ShortestDistanceFromPoint(point) <= tolerance)
						{
							return true;
						}
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.C(ex, tray, tolerance, point, null, null);
				throw;
			}
		}

		/// <summary>
		/// Walks the layout cells in list order and stops at the first whose outline reports the
		/// point as Inside; any other location result does not count. On success index is that
		/// cell's position, for example 2 for the third cell. On failure index equals the number of
		/// cells, which is not a valid position.
		/// </summary>
		internal static bool FindCellContaining(IxtadorPoint point, TrayMarkingLayout layout, out int index)
		{
			try
			{
				index = 0;
				foreach (SentinelArguments cell in layout.Cells)
				{
					if (cell.Outline.WhereThePointIs(point) == PointLocation.Inside)
					{
						return true;
					}
					index++;
				}
				return false;
			}
			catch (Exception ex)
			{
				QPK.C(ex, point, layout, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Builds the layout through TrayExtensions, then overwrites every cell key with its
		/// invariant-culture list index, so keys run 0, 1, 2 and so on without gaps, whatever keys
		/// the layout arrived with.
		/// </summary>
		public static TrayMarkingLayout CreateLayout(TrayMarkingAutomationObject trayObject, IScanProjectContext project)
		{
			try
			{
				TrayMarkingLayout layout = TrayExtensions.CreateMarkingLayout(trayObject, project);
				for (int i = 0; i < layout.Cells.Count; i++)
				{
					// A cell's key is its row-major index in the tray's cell list, as the serial
					// update criteria look cells up.
					layout.Cells[i].Key = i.ToString(CultureInfo.InvariantCulture);
				}
				return layout;
			}
			catch (Exception ex)
			{
				QPK.D(ex, trayObject, project);
				throw;
			}
		}

		/// <summary>
		/// Returns a one-element list holding a template outline for Rectangular or Circular cells,
		/// and null for any other cell type, so callers that add to the result must handle null.
		/// </summary>
		public static List<IxtadorShape> GetCellShapes(TrayMarkingAutomationObject trayObject)
		{
			try
			{
				CellType markingCellType = trayObject.MarkingTray.MarkingCellType;
				if (markingCellType != CellType.Rectangular)
				{
					if (markingCellType == CellType.Circular)
					{
						return TrayMarkingHelper.CreateCircularCellShapes(trayObject.MarkingTray);
					}
				}
				else
				{
					return TrayMarkingHelper.CreateRectangularCellShapes(trayObject.MarkingTray);
				}
				return null;
			}
			catch (Exception ex)
			{
				QPK.D(ex, trayObject, null);
				throw;
			}
		}

		/// <summary>
		/// Creates one elliptical arc whose MajorLength comes from the tray's circular cell size
		/// and whose sweep runs a full 360 degrees from 0, giving a closed outline. Other arc
		/// properties keep the values ShapeFactory gave them.
		/// </summary>
		public static List<IxtadorShape> CreateCircularCellShapes(Tray tray)
		{
			try
			{
				List<IxtadorShape> list = new List<IxtadorShape>();
				IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
				ixtadorEllipticalArc.MajorLength = (float)TrayLayout.GetCellSize(tray, CellType.Circular);
				ixtadorEllipticalArc.StartAngle = 0f;
				ixtadorEllipticalArc.SweepAngle = 360f;
				list.Add(ixtadorEllipticalArc);
				return list;
			}
			catch (Exception ex)
			{
				QPK.D(ex, tray, null);
				throw;
			}
		}

		/// <summary>
		/// Creates one closed four-vertex polyline centred on the origin. For a cell size of 10 by
		/// 4 the vertices are (-5,-2), (-5,2), (5,2) and (5,-2): up the left side, across the top
		/// and down the right. Setting Closed joins the last vertex back to the first.
		/// </summary>
		public static List<IxtadorShape> CreateRectangularCellShapes(Tray tray)
		{
			try
			{
				List<IxtadorShape> list = new List<IxtadorShape>();
				SizeF sizeF = (SizeF)TrayLayout.GetCellSize(tray, CellType.Rectangular);
				IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
				ixtadorPolyline.Vertices.Add(new IxtadorPoint((0f - sizeF.Width) / 2f, (0f - sizeF.Height) / 2f));
				ixtadorPolyline.Vertices.Add(new IxtadorPoint((0f - sizeF.Width) / 2f, sizeF.Height / 2f));
				ixtadorPolyline.Vertices.Add(new IxtadorPoint(sizeF.Width / 2f, sizeF.Height / 2f));
				ixtadorPolyline.Vertices.Add(new IxtadorPoint(sizeF.Width / 2f, (0f - sizeF.Height) / 2f));
				ixtadorPolyline.Closed = true;
				list.Add(ixtadorPolyline);
				return list;
			}
			catch (Exception ex)
			{
				QPK.B(ex, tray, null, null);
				throw;
			}
		}

		/// <summary>
		/// Converts the tray with a single factor, the value of one fromUnit expressed in toUnit,
		/// which is passed to the tray's ConvertToNewUnits.
		/// </summary>
		public static void ConvertUnits(TrayMarkingAutomationObject trayObject, Unit fromUnit, Unit toUnit)
		{
			try
			{
				float factor = Unit.ConvertToUnits(fromUnit, toUnit, 1f);
				trayObject.MarkingTray.ConvertToNewUnits(factor);
			}
			catch (Exception ex)
			{
				QPK.E(ex, trayObject, fromUnit, toUnit, null);
				throw;
			}
		}

		/// <summary>
		/// Collects markable shapes from each project image whose Id is in the tray's ScanImageIds,
		/// in the project's image-list order, converted to the project's default unit. Because the
		/// loop runs over the project list, an id repeated in ScanImageIds does not add an image
		/// twice, and ids with no matching image are ignored.
		/// </summary>
		public static IList<IxtadorShape> GetImageShapes(TrayMarkingAutomationObject trayObject, IScanProjectContext project)
		{
			try
			{
				List<IxtadorShape> list = new List<IxtadorShape>();
				foreach (ScanImage scanImage in project.ScanProject.ScanImageList)
				{
					if (trayObject.ScanImageIds.Contains(scanImage.Id))
					{
						list.AddRange(TrayMarkingHelper.GetMarkableShapes(scanImage, project.ScanProject.ProjectSettings.DefaultUnit));
					}
				}
				return list;
			}
			catch (Exception ex)
			{
				QPK.C(ex, trayObject, project, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Starts from a default IxtadorRectangle, so the result always includes that rectangle's
		/// initial corners as well as the shapes' bounds. Shapes whose corner query fails are
		/// skipped.
		/// </summary>
		public static IxtadorRectangle GetBounds(TrayMarkingAutomationObject trayObject, IScanProjectContext project)
		{
			try
			{
				// Throws NullReferenceException when the tray's cell type is neither Grid nor
				// Polar, because GetCellShapes returns null.
				List<IxtadorShape> list = TrayMarkingHelper.GetCellShapes(trayObject);
				// Image shapes are appended to the cell template list, so the bounds cover both
				// the template cell outline and every selected image's markable shapes.
				list.AddRange(TrayMarkingHelper.GetImageShapes(trayObject, project));
				IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
				foreach (IxtadorShape item in list)
				{
					IxtadorPoint lowerLeft = new IxtadorPoint();
					IxtadorPoint upperRight = new IxtadorPoint();
					// Each axis is updated on its own, keeping the current value unless the shape
					// reaches further. A current lower-left of (0,0) and a shape lower-left of
					// (-3,2) give (-3,0).
					float x = ixtadorRectangle.LowerLeftPoint.X;
					float y = ixtadorRectangle.LowerLeftPoint.Y;
					if (item.BoundaryLowerLeftCorner(lowerLeft))
					{
						if (ixtadorRectangle.LowerLeftPoint.X > lowerLeft.X)
						{
							x = lowerLeft.X;
						}
						if (ixtadorRectangle.LowerLeftPoint.Y > lowerLeft.Y)
						{
							y = lowerLeft.Y;
						}
						ixtadorRectangle.LowerLeftPoint = new IxtadorPoint(x, y);
					}
					// The upper-right corner follows the same rule with larger values winning, and
					// is updated only when the shape reports that corner.
					x = ixtadorRectangle.UpperRightPoint.X;
					y = ixtadorRectangle.UpperRightPoint.Y;
					if (item.BoundaryUpperRightCorner(upperRight))
					{
						if (ixtadorRectangle.UpperRightPoint.X < upperRight.X)
						{
							x = upperRight.X;
						}
						if (ixtadorRectangle.UpperRightPoint.Y < upperRight.Y)
						{
							y = upperRight.Y;
						}
						ixtadorRectangle.UpperRightPoint = new IxtadorPoint(x, y);
					}
				}
				return ixtadorRectangle;
			}
			catch (Exception ex)
			{
				QPK.G(ex, trayObject, project, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Returns the text of a new GUID with each occurrence of the value of QOK.A(84452)
		/// removed; AddTrayScript uses it to make script names distinct.
		/// </summary>
		public static string CreateGuidSuffix()
		{
			// The GUID is declared outside the try block so the catch can report it. It stays at
			// the empty default value if the failure happens before assignment.
			Guid guid = default(Guid);
			try
			{
				guid = Guid.NewGuid();
				return guid.ToString().Replace(QOK.A(84452), string.Empty);
			}
			catch (Exception ex)
			{
				QPK.A(ex, guid);
				throw;
			}
		}

		/// <summary>
		/// Returns the union of the shapes' boundaries, or null for an empty list. Shapes whose
		/// Boundary call returns false are skipped.
		/// </summary>
		public static IxtadorRectangle GetBoundingBox(List<IxtadorShape> shapes)
		{
			try
			{
				if (shapes.Count <= 0)
				{
					return null;
				}
				// All four extremes start at 0, so the box always contains the origin. Shapes
				// bounded by (2,3) and (5,7) give a box from (0,0) to (5,7).
				float minX = 0f;
				float minY = 0f;
				float maxX = 0f;
				float maxY = 0f;
				foreach (IxtadorShape item in shapes)
				{
					IxtadorRectangle boundingBox = new IxtadorRectangle();
					if (item.Boundary(boundingBox))
					{
						minX = Math.Min(minX, boundingBox.LowerLeftPoint.X);
						minY = Math.Min(minY, boundingBox.LowerLeftPoint.Y);
						maxX = Math.Max(maxX, boundingBox.UpperRightPoint.X);
						maxY = Math.Max(maxY, boundingBox.UpperRightPoint.Y);
					}
				}
				// Null is returned only when both axes collapse, which, given the zero start,
				// means no shape pushed the box away from the origin on either axis. A box that is
				// flat on just one axis is still returned.
				if (minX != maxX || minY != maxY)
				{
					return new IxtadorRectangle(new IxtadorPoint(minX, minY), new IxtadorPoint(maxX, maxY));
				}
				return null;
			}
			catch (Exception ex)
			{
				QPK.D(ex, shapes, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Renders one line per dictionary entry, in the dictionary's enumeration order, between a
		/// fixed opening and closing text. Each line starts with the same opening text, lists the
		/// variable name of every StepAll item followed by a separator, and ends with a fixed
		/// terminator. An entry without StepAll items still produces a line with no names, and an
		/// empty dictionary gives just the opening and closing text.
		/// </summary>
		public static string FormatStepAllVariables(Dictionary<string, List<TraySerialUpdateItem>> lookup)
		{
			try
			{
				string text = QOK.A(163068);
				for (int i = 0; i < lookup.Count; i++)
				{
					List<TraySerialUpdateItem> value = lookup.ElementAt(i).Value;
					string line = QOK.A(163068);
					foreach (TraySerialUpdateItem item in value)
					{
						if (item.Operation == TraySerialUpdateOperation.StepAll)
						{
							SerialNumberVariableSettings data = item.VariableSettings;
							line = line + data.VariableName + QOK.A(114062);
						}
					}
					line += QOK.A(241702);
					text += line;
				}
				text += QOK.A(238999);
				return text;
			}
			catch (Exception ex)
			{
				QPK.G(ex, lookup, null, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Produces text in exactly the same layout as FormatStepAllVariables, but lists only items
		/// whose Operation is IncrementAll. Both can be run on the same criteria to render the two
		/// operations separately.
		/// </summary>
		public static string FormatIncrementAllVariables(Dictionary<string, List<TraySerialUpdateItem>> lookup)
		{
			try
			{
				string text = QOK.A(163068);
				for (int i = 0; i < lookup.Count; i++)
				{
					List<TraySerialUpdateItem> value = lookup.ElementAt(i).Value;
					string line = QOK.A(163068);
					foreach (TraySerialUpdateItem item in value)
					{
						if (item.Operation == TraySerialUpdateOperation.IncrementAll)
						{
							SerialNumberVariableSettings data = item.VariableSettings;
							line = line + data.VariableName + QOK.A(114062);
						}
					}
					line += QOK.A(241702);
					text += line;
				}
				text += QOK.A(238999);
				return text;
			}
			catch (Exception ex)
			{
				QPK.G(ex, lookup, null, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Builds serial update criteria per cell key while walking cells in list order. column
		/// counts from 1 to columnCount and wraps, so the list is treated as row-major. Only the
		/// first TraySerialUpdateItem per serial variable per cell is kept.
		/// </summary>
		public static Dictionary<string, List<TraySerialUpdateItem>> CreateSerialUpdateCriteria(TrayMarkingAutomationObject trayObject, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				// column is 1-based and resets after columnCount cells, so it names the current
				// cell's column within its row.
				int column = 1;
				int unmarkedCount = 1;
				int rowCount = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = new Dictionary<string, List<TraySerialUpdateItem>>();
				// An entry of columnMarking is false for a column counted as fully unmarked. It
				// chooses between the row-with-marking cases and the last-cell-only case below.
				List<bool> columnMarking = TrayMarkingHelper.GetColumnMarking(cells, columnCount);
				foreach (SentinelArguments cell in cells)
				{
					if (!cell.Marking)
					{
						unmarkedCount++;
					}
					foreach (IxtadorShape shape in cell.Shapes)
					{
						// Only text and path-text shapes can carry a serial-number variable; every
						// other shape type is skipped before the project lookup.
						if (shape.ShapeType != IxtadorShapeType.Text && shape.ShapeType != IxtadorShapeType.PathText && shape.ShapeType != IxtadorShapeType.PathText)
						{
							continue;
						}
						SerialNumberVariableSettings serialVariable = VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project.ScanProject);
						if (serialVariable == null)
						{
							continue;
						}
						List<TraySerialUpdateItem> list = null;
						// A cell gets a dictionary entry only when one of its text shapes has a
						// serial variable. Cells without one are absent from the result, unlike
						// criteria built through CreateEmptyCriteria.
						if (!dictionary.ContainsKey(cell.Key))
						{
							list = new List<TraySerialUpdateItem>();
							dictionary[cell.Key] = list;
						}
						else
						{
							list = dictionary[cell.Key];
						}
						bool found = false;
						foreach (TraySerialUpdateItem item in list)
						{
							if (item.GetVariableId() == serialVariable.VariableId)
							{
								found = true;
								break;
							}
						}
						// Variables marked SameForAll never get an item here, and neither do
						// CellWise variables, since only the RowWise branch below adds anything.
						if (found || serialVariable.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.SameForAll)
						{
							continue;
						}
						// For a RowWise variable in column c: if columnMarking[c-1] is false,
						// every cell adds RowWithSerialMarking except the last column, which adds
						// RowWithSerialMarkingAndLastCell. If it is true, only the last column
						// adds LastCellOnly. With columnCount 3 and all columns marked, cells in
						// columns 1 and 2 add nothing and column 3 adds LastCellOnly.
						if (serialVariable.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.RowWise)
						{
							if (!columnMarking[column - 1])
							{
								if (column == columnCount)
								{
									list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.RowWithSerialMarkingAndLastCell, serialVariable));
								}
								else
								{
									list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.RowWithSerialMarking, serialVariable));
								}
							}
							else if (column == columnCount)
							{
								list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.LastCellOnly, serialVariable));
							}
						}
					}
					// Wrapping at columnCount treats every columnCount consecutive cells as one
					// row; the number of cells is not checked against rowCount.
					if (column == columnCount)
					{
						column = 1;
						unmarkedCount = 1;
					}
					else
					{
						column++;
					}
				}
				return dictionary;
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[16];
				msgParams[0] = trayObject;
				msgParams[1] = project;
				msgParams[2] = cells;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Starts from an empty list for every layout cell and then adds the cell-wise items. The
		/// result has one entry per key even where no item applies, so FormatStepAllVariables
		/// writes one line per cell. trayObject is used only when reporting a failure.
		/// </summary>
		public static Dictionary<string, List<TraySerialUpdateItem>> CreateCellSerialUpdateCriteria(TrayMarkingAutomationObject trayObject, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = TrayMarkingHelper.CreateEmptyCriteria(cells);
				TrayMarkingHelper.AddCellWiseCriteria(dictionary, project, cells);
				return dictionary;
			}
			catch (Exception ex)
			{
				QPK.B(ex, trayObject, project, cells);
				throw;
			}
		}

		/// <summary>
		/// Gives each cell key a fresh empty list; a key repeated in cells keeps a single entry.
		/// Each key is also written to the console after a fixed prefix.
		/// </summary>
		private static Dictionary<string, List<TraySerialUpdateItem>> CreateEmptyCriteria(IList<SentinelArguments> cells)
		{
			try
			{
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = new Dictionary<string, List<TraySerialUpdateItem>>();
				foreach (SentinelArguments cell in cells)
				{
					dictionary[cell.Key] = new List<TraySerialUpdateItem>();
					Console.WriteLine(QOK.A(241707) + cell.Key);
				}
				return dictionary;
			}
			catch (Exception ex)
			{
				QPK.C(ex, cells, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// For every marked cell, each distinct CellWise serial variable found in its text shapes
		/// receives one FirstCellOnRow item. lookup must already hold a list for every cell key, as
		/// CreateEmptyCriteria provides; a missing key makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		private static void AddCellWiseCriteria(Dictionary<string, List<TraySerialUpdateItem>> lookup, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				foreach (SentinelArguments cell in cells)
				{
					foreach (IxtadorShape shape in cell.Shapes)
					{
						if (shape.ShapeType != IxtadorShapeType.Text && shape.ShapeType != IxtadorShapeType.PathText && shape.ShapeType != IxtadorShapeType.PathText)
						{
							continue;
						}
						SerialNumberVariableSettings serialVariable = VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project.ScanProject);
						if (serialVariable == null)
						{
							continue;
						}
						List<TraySerialUpdateItem> list = lookup[cell.Key];
						// Comparing variable ids stops two text shapes that use the same variable
						// from adding two items to one cell.
						bool found = false;
						foreach (TraySerialUpdateItem item in list)
						{
							if (item.GetVariableId() == serialVariable.VariableId)
							{
								found = true;
								break;
							}
						}
						// Unmarked cells, and variables with any other criteria, add nothing here.
						if (!found && serialVariable.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise && cell.Marking)
						{
							list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.FirstCellOnRow, serialVariable));
						}
					}
				}
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[11];
				msgParams[0] = lookup;
				msgParams[1] = project;
				msgParams[2] = cells;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		private static void AddScanOrderCriteria(Dictionary<string, List<TraySerialUpdateItem>> lookup, TrayMarkingAutomationObject trayObject, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				int rowCount = trayObject.MarkingTray.RowCount;
				_ = trayObject.MarkingTray.ColumnCount;
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = null;
				if (trayObject.MarkingTray.ScanDirection == CellScanDirection.Horizontal || trayObject.MarkingTray.ScanDirection == CellScanDirection.HorizontalSerpentine)
				{
					dictionary = TrayMarkingHelper.CreateRowCriteria(trayObject, project, cells);
					TrayMarkingHelper.ReorderRowCriteria(dictionary, trayObject);
				}
				else if (trayObject.MarkingTray.ScanDirection == CellScanDirection.Vertical || trayObject.MarkingTray.ScanDirection == CellScanDirection.VerticalSerpentine)
				{
					dictionary = TrayMarkingHelper.CreateColumnCriteria(trayObject, project, cells);
					TrayMarkingHelper.ReorderColumnCriteria(dictionary, trayObject);
				}
				if (dictionary == null)
				{
					return;
				}
				foreach (string key in dictionary.Keys)
				{
					List<TraySerialUpdateItem> list = dictionary[key];
					if (list == null || list.Count <= 0)
					{
						continue;
					}
					foreach (TraySerialUpdateItem item in list)
					{
						lookup[key].Add(item);
					}
				}
			}
			catch (Exception ex)
			{
				QPK.H(ex, lookup, trayObject, project, cells, null, null, null, null, null, null);
				throw;
			}
		}

		private static void ReorderColumnCriteria(Dictionary<string, List<TraySerialUpdateItem>> lookup, TrayMarkingAutomationObject trayObject)
		{
			try
			{
				_ = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				if (trayObject.MarkingTray.StartingCell == ScanStartingCell.UpperLeft)
				{
					CellScanDirection scanDirection = trayObject.MarkingTray.ScanDirection;
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, lookup, trayObject);
				throw;
			}
		}

		private static void ReorderRowCriteria(Dictionary<string, List<TraySerialUpdateItem>> lookup, TrayMarkingAutomationObject trayObject)
		{
			try
			{
				int rowCount = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				int start = 0;
				if (trayObject.MarkingTray.StartingCell == ScanStartingCell.UpperLeft)
				{
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.HorizontalSerpentine)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j += 2)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								for (int k = 0; k < criteria.Count; k += 2)
								{
									copy.Add(criteria[k]);
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j += 2)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					if (trayObject.MarkingTray.ScanDirection != CellScanDirection.Horizontal)
					{
						foreach (KeyValuePair<string, List<TraySerialUpdateItem>> item in lookup)
						{
							item.Value.Clear();
						}
					}
				}
				else if (trayObject.MarkingTray.StartingCell == ScanStartingCell.LowerLeft)
				{
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.HorizontalSerpentine)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								for (int k = 0; k < criteria.Count; k++)
								{
									copy.Add(criteria[k]);
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					if (trayObject.MarkingTray.ScanDirection != CellScanDirection.Horizontal)
					{
						foreach (KeyValuePair<string, List<TraySerialUpdateItem>> item in lookup)
						{
							item.Value.Clear();
						}
					}
				}
				else if (trayObject.MarkingTray.StartingCell == ScanStartingCell.LowerRight)
				{
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.Horizontal)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								for (int k = 0; k < criteria.Count; k++)
								{
									copy.Add(criteria[k]);
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.HorizontalSerpentine)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								int k = 1;
								while (k < criteria.Count)
								{
									copy.Add(criteria[k]);
									k += 2;
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					foreach (KeyValuePair<string, List<TraySerialUpdateItem>> item in lookup)
					{
						item.Value.Clear();
					}
				}
				else if (trayObject.MarkingTray.StartingCell == ScanStartingCell.UpperRight)
				{
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.Horizontal)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								for (int k = 0; k < criteria.Count; k++)
								{
									copy.Add(criteria[k]);
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					if (trayObject.MarkingTray.ScanDirection == CellScanDirection.HorizontalSerpentine)
					{
						for (int i = 0; i < rowCount; i += 2)
						{
							start = i * columnCount;
							List<List<TraySerialUpdateItem>> reversed = new List<List<TraySerialUpdateItem>>();
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								List<TraySerialUpdateItem> copy = new List<TraySerialUpdateItem>();
								int k = 1;
								while (k < criteria.Count)
								{
									copy.Add(criteria[k]);
									k += 2;
								}
								reversed.Add(copy);
							}
							reversed.Reverse();
							int position = 0;
							for (int j = start; j < start + columnCount; j++)
							{
								List<TraySerialUpdateItem> criteria = lookup.ElementAt(j).Value;
								criteria.Clear();
								criteria.AddRange(reversed[position++]);
							}
						}
						return;
					}
					foreach (KeyValuePair<string, List<TraySerialUpdateItem>> item in lookup)
					{
						item.Value.Clear();
					}
				}
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[70];
				msgParams[0] = lookup;
				msgParams[1] = trayObject;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		private static Dictionary<string, List<TraySerialUpdateItem>> CreateColumnCriteria(TrayMarkingAutomationObject trayObject, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				int position = 1;
				int unmarkedCount = 1;
				int rowCount = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = TrayMarkingHelper.CreateEmptyCriteria(cells);
				// Copies the lists for keys 0 to rowCount*columnCount-1 into a second dictionary
				// that shares the same list objects. The cells must supply every one of those
				// keys, and a cell whose key lies outside that range makes the later lookup throw.
				Dictionary<string, List<TraySerialUpdateItem>> dictionary2 = new Dictionary<string, List<TraySerialUpdateItem>>();
				for (int i = 0; i < rowCount * columnCount; i++)
				{
					dictionary2.Add(i.ToString(), dictionary[i.ToString()]);
				}
				foreach (SentinelArguments cell in cells)
				{
					if (!cell.Marking)
					{
						unmarkedCount++;
					}
					foreach (IxtadorShape shape in cell.Shapes)
					{
						if (shape.ShapeType != IxtadorShapeType.Text && shape.ShapeType != IxtadorShapeType.PathText && shape.ShapeType != IxtadorShapeType.PathText)
						{
							continue;
						}
						SerialNumberVariableSettings serialVariable = VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project.ScanProject);
						if (serialVariable == null)
						{
							continue;
						}
						List<TraySerialUpdateItem> list = dictionary2[cell.Key];
						bool found = false;
						foreach (TraySerialUpdateItem item in list)
						{
							if (item.GetVariableId() == serialVariable.VariableId)
							{
								found = true;
								break;
							}
						}
						if (!found && serialVariable.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise)
						{
							if (position >= rowCount * columnCount - columnCount)
							{
								list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.LastCellOnEachColumn, serialVariable));
							}
							else
							{
								list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.FirstCellOnEachColumn, serialVariable));
							}
						}
					}
					position++;
				}
				return dictionary2;
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[18];
				msgParams[0] = trayObject;
				msgParams[1] = project;
				msgParams[2] = cells;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Adds cell-wise items only at the last cell of each row, treating every columnCount
		/// consecutive cells in list order as one row.
		/// </summary>
		private static Dictionary<string, List<TraySerialUpdateItem>> CreateRowCriteria(TrayMarkingAutomationObject trayObject, IScanProjectContext project, IList<SentinelArguments> cells)
		{
			try
			{
				int column = 1;
				int unmarkedCount = 1;
				_ = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				Dictionary<string, List<TraySerialUpdateItem>> dictionary = TrayMarkingHelper.CreateEmptyCriteria(cells);
				foreach (SentinelArguments cell in cells)
				{
					if (!cell.Marking)
					{
						unmarkedCount++;
					}
					foreach (IxtadorShape shape in cell.Shapes)
					{
						if (shape.ShapeType != IxtadorShapeType.Text && shape.ShapeType != IxtadorShapeType.PathText && shape.ShapeType != IxtadorShapeType.PathText)
						{
							continue;
						}
						SerialNumberVariableSettings serialVariable = VectorDocumentUtil.GetSerialNumberVariableSettings(shape, project.ScanProject);
						if (serialVariable == null)
						{
							continue;
						}
						List<TraySerialUpdateItem> list = dictionary[cell.Key];
						bool found = false;
						foreach (TraySerialUpdateItem item in list)
						{
							if (item.GetVariableId() == serialVariable.VariableId)
							{
								found = true;
								break;
							}
						}
						if (!found && serialVariable.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise && column == columnCount && unmarkedCount != columnCount)
						{
							if (!cell.Marking)
							{
								// For an unmarked last cell, the item goes to the nearest marked
								// cell before it. With key 8 and columnCount 3, keys 7, 6 and 5
								// are checked in that order, and the first marked one receives
								// StartOfNextRowOrTillThis. If none is marked, nothing is added.
								int index = int.Parse(cell.Key);
								for (int remaining = columnCount; remaining > 0; remaining--)
								{
									index--;
									if (TrayMarkingHelper.IsCellMarked(cells, index.ToString()))
									{
										dictionary[index.ToString()].Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.StartOfNextRowOrTillThis, serialVariable));
										break;
									}
								}
							}
							else
							{
								list.Add(new TraySerialUpdateItem(TraySerialUpdateCriteria.FirstCellOnRowAfterVeryFirstRow, serialVariable));
							}
						}
					}
					if (column == columnCount)
					{
						column = 1;
						unmarkedCount = 1;
					}
					else
					{
						column++;
					}
				}
				return dictionary;
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[17];
				msgParams[0] = trayObject;
				msgParams[1] = project;
				msgParams[2] = cells;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Returns the Marking flag of the last cell whose key matches, scanning the whole list,
		/// and false when no cell has the key.
		/// </summary>
		private static bool IsCellMarked(IList<SentinelArguments> cells, string key)
		{
			try
			{
				bool result = false;
				foreach (SentinelArguments cell in cells)
				{
					if (cell.Key == key)
					{
						result = cell.Marking;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.C(ex, cells, key, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Counts unmarked cells per column, with the column index cycling from 0 to columnCount-1
		/// over cells in list order. A column whose unmarked count equals columnCount gets false,
		/// and all other columns stay true. With columnCount 3 and nine cells where the three in
		/// column 0 are unmarked, the result is false, true, true.
		/// </summary>
		private static List<bool> GetColumnMarking(IList<SentinelArguments> cells, int columnCount)
		{
			try
			{
				int column = 0;
				List<bool> list = new List<bool>(Enumerable.Repeat(element: true, columnCount));
				List<int> unmarkedPerColumn = new List<int>(Enumerable.Repeat(0, columnCount));
				foreach (SentinelArguments cell in cells)
				{
					if (!cell.Marking)
					{
						unmarkedPerColumn[column]++;
					}
					if (column == columnCount - 1)
					{
						column = 0;
					}
					else
					{
						column++;
					}
				}
				for (int i = 0; i < columnCount; i++)
				{
					if (unmarkedPerColumn[i] == columnCount)
					{
						list[i] = false;
					}
				}
				return list;
			}
			catch (Exception ex)
			{
				QPK.E(ex, cells, columnCount, null, null, null, null, null, null, null);
				throw;
			}
		}

		private static void ReadCellList(TrayMarkingAutomationObject trayObject, IScanProjectContext project)
		{
			try
			{
				_ = trayObject.MarkingTray.CellList;
			}
			catch (Exception ex)
			{
				QPK.D(ex, trayObject, project);
				throw;
			}
		}

		/// <summary>
		/// Returns clones of every shape whose flag is not exactly NotMarkable; a shape with
		/// NotMarkable combined with another flag is still cloned. Scaling happens only when the
		/// two units have different UnitType values, and uses the size of one fromUnit in toUnit as
		/// the multiplier.
		/// </summary>
		private static List<IxtadorShape> CloneInUnits(IList<IxtadorShape> shapes, Unit fromUnit, Unit toUnit)
		{
			try
			{
				List<IxtadorShape> list = new List<IxtadorShape>();
				float multiplier = Unit.ConvertToUnits(fromUnit, toUnit, 1f);
				foreach (IxtadorShape shape in shapes)
				{
					if (shape.ShapeFlag != IxtadorShapeFlags.NotMarkable)
					{
						IxtadorShape item = shape.Clone();
						list.Add(item);
						if (fromUnit.UnitType != toUnit.UnitType)
						{
							if (shape.ShapeType == IxtadorShapeType.Hatch)
							{
								ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(item, ExplodeOption.DotsAndPolylines, true, 1E-05f);
								for (int i = explodeResult.ExplodedShapes.Count - 1; i >= 0; i--)
								{
									explodeResult.ExplodedShapes[i].Scale(multiplier);
								}
							}
							else
							{
								item.Scale(multiplier);
							}
						}
					}
				}
				return list;
			}
			catch (Exception ex)
			{
				QPK.H(ex, shapes, fromUnit, toUnit, null, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Returns four strings: index 0 collects column vertical shifts, 1 column horizontal
		/// shifts, 2 row vertical shifts and 3 row horizontal shifts. Each non-zero shift is
		/// appended as one formatted entry of its index and value, and zero shifts are omitted.
		/// ColumnData and RowData must hold at least ColumnCount and RowCount entries.
		/// </summary>
		private static string[] FormatRowColumnShifts(TrayMarkingAutomationObject trayObject)
		{
			try
			{
				string[] array = new string[4]
				{
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty
				};
				for (int i = 0; i < trayObject.MarkingTray.ColumnCount; i++)
				{
					TrayColumn trayColumn = trayObject.MarkingTray.ColumnData[i];
					if (trayColumn.VerticalShift != 0f)
					{
						array[0] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), i, trayColumn.VerticalShift);
					}
					if (trayColumn.HorizontalShift != 0f)
					{
						array[1] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), i, trayColumn.HorizontalShift);
					}
				}
				for (int j = 0; j < trayObject.MarkingTray.RowCount; j++)
				{
					TrayRow trayRow = trayObject.MarkingTray.RowData[j];
					if (trayRow.VerticalShift != 0f)
					{
						array[2] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), j, trayRow.VerticalShift);
					}
					if (trayRow.HorizontalShift != 0f)
					{
						array[3] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), j, trayRow.HorizontalShift);
					}
				}
				return array;
			}
			catch (Exception ex)
			{
				QPK.F(ex, trayObject, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Returns four strings of per-cell overrides in row-major order: index 0 angles in
		/// degrees, 1 Y offsets, 2 X offsets and 3 unmarked cells. Only non-zero values, or cells
		/// with Marking false, produce entries, each formatted with the cell number and the value.
		/// </summary>
		private static string[] FormatCellSettings(TrayMarkingAutomationObject trayObject)
		{
			try
			{
				string[] array = new string[4]
				{
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty
				};
				for (int i = 0; i < trayObject.MarkingTray.RowCount; i++)
				{
					for (int j = 0; j < trayObject.MarkingTray.ColumnCount; j++)
					{
						// Cells are numbered row-major. With 4 columns, row 1 column 2 is number
						// 6, which is also its CellList position.
						int index = j + i * trayObject.MarkingTray.ColumnCount;
						CellBase cellBase = trayObject.MarkingTray.CellList[index];
						int cellNumber = j + i * trayObject.MarkingTray.ColumnCount;
						if (cellBase.Angle != 0f)
						{
							array[0] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), cellNumber, cellBase.Angle * 360f / 6.28);
						}
						if (cellBase.OffsetY != 0f)
						{
							array[1] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), cellNumber, cellBase.OffsetY);
						}
						if (cellBase.OffsetX != 0f)
						{
							array[2] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), cellNumber, cellBase.OffsetX);
						}
						if (!cellBase.Marking)
						{
							// The boolean is written in lower case, and since only unmarked cells
							// reach this line, every entry in this slot carries false.
							array[3] += string.Format(CultureInfo.InvariantCulture, QOK.A(241734), cellNumber, cellBase.Marking.ToString().ToLower(CultureInfo.InvariantCulture));
						}
					}
				}
				return array;
			}
			catch (Exception ex)
			{
				QPK.G(ex, trayObject, null, null, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Groups cells by identical image inclusion lists, then picks row or column grouping by
		/// comparing ScoreRowGrouping with ScoreColumnGrouping; rows win ties. In the chosen mode
		/// it writes group lines for the even-numbered rows or columns it inspects, cell lines for
		/// cells outside a uniform row or column, and an image assignment block per group. Cells in
		/// the most common group get no group or cell line.
		/// </summary>
		private static void BuildImageGrouping(TrayMarkingAutomationObject trayObject, IScanProjectContext project, string variableName, out string cellName, out string imageAssignments, out string groupingMode, out string groupLines, out string cellLines)
		{
			try
			{
				string cellPrefix = string.Format(CultureInfo.InvariantCulture, QOK.A(241755));
				cellName = string.Format(CultureInfo.InvariantCulture, QOK.A(241768), variableName);
				int rowCount = trayObject.MarkingTray.RowCount;
				int columnCount = trayObject.MarkingTray.ColumnCount;
				// The angle 90 is written into every line for a mixed row or column.
				int angle = 90;
				List<int> uniformRows = new List<int>();
				List<int> uniformColumns = new List<int>();
				List<Collection<Guid>> imageGroups = new List<Collection<Guid>>();
				int commonGroup = 0;
				int[][] cells = TrayMarkingHelper.GroupCellsByImages(trayObject, out imageGroups, out commonGroup);
				int group;
				if (TrayMarkingHelper.ScoreRowGrouping(cells, trayObject.MarkingTray.RowCount, trayObject.MarkingTray.ColumnCount, commonGroup) <= TrayMarkingHelper.ScoreColumnGrouping(cells, trayObject.MarkingTray.RowCount, trayObject.MarkingTray.ColumnCount, commonGroup))
				{
					groupingMode = QOK.A(191770);
					groupLines = string.Empty;
					// Only rows 0, 2, 4 and so on are tested, and within a row only columns 0, 2,
					// 4 and so on are compared, each with the one two places to the right. A row
					// with any difference gets a line carrying its index and the angle. A uniform
					// row outside the common group gets a line naming its group, and uniform rows
					// are recorded so their cells need no separate lines.
					for (int i = 0; i < rowCount; i += 2)
					{
						bool mixed = false;
						for (int j = 0; j < columnCount - 2; j += 2)
						{
							if (cells[i][j] != cells[i][j + 2])
							{
								groupLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241803), i, angle.ToString(CultureInfo.InvariantCulture));
								mixed = true;
								break;
							}
						}
						if (mixed)
						{
							continue;
						}
						group = cells[i][0];
						if (group != commonGroup)
						{
							groupLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241826), i.ToString(CultureInfo.InvariantCulture), cellPrefix, group.ToString(CultureInfo.InvariantCulture));
						}
						uniformRows.Add(i);
					}
					cellLines = string.Empty;
					// Every cell in a row not recorded as uniform, including all odd rows, gets a
					// line with its row-major index and group unless it belongs to the common
					// group.
					for (int k = 0; k < trayObject.MarkingTray.RowCount; k++)
					{
						for (int l = 0; l < trayObject.MarkingTray.ColumnCount; l++)
						{
							int index = l + k * trayObject.MarkingTray.ColumnCount;
							if (!uniformRows.Contains(k))
							{
								group = cells[k][l];
								if (group != commonGroup)
								{
									cellLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241826), index, cellPrefix, group);
								}
							}
						}
					}
				}
				else
				{
					// Column mode mirrors row mode: columns 0, 2, 4 and so on are tested by
					// comparing rows two apart, and uniform columns are recorded.
					groupingMode = QOK.A(191759);
					groupLines = string.Empty;
					for (int m = 0; m < columnCount; m += 2)
					{
						bool mixed = false;
						for (int n = 0; n < rowCount - 2; n += 2)
						{
							if (cells[n][m] != cells[n + 2][m])
							{
								groupLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241803), m, angle.ToString(CultureInfo.InvariantCulture));
								mixed = true;
								break;
							}
						}
						if (mixed)
						{
							continue;
						}
						group = cells[0][m];
						if (group != commonGroup)
						{
							groupLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241826), m.ToString(CultureInfo.InvariantCulture), cellPrefix, group.ToString(CultureInfo.InvariantCulture));
						}
						uniformColumns.Add(m);
					}
					cellLines = string.Empty;
					for (int row = 0; row < trayObject.MarkingTray.RowCount; row++)
					{
						for (int column = 0; column < trayObject.MarkingTray.ColumnCount; column++)
						{
							int index = column + row * trayObject.MarkingTray.ColumnCount;
							if (!uniformColumns.Contains(column))
							{
								group = cells[row][column];
								if (group != commonGroup)
								{
									cellLines += string.Format(CultureInfo.InvariantCulture, QOK.A(241826), index, cellPrefix, group);
								}
							}
						}
					}
				}
				imageAssignments = string.Empty;
				// Writes one block per group in first-seen order. A non-common group is headed
				// with the cell prefix and its index, and the common group with cellName. Each
				// block then lists the document name of each of the group's images that lacks the
				// NotMarkable attribute, followed by a closing text. Every image id must exist in
				// the project list, since a missing one leaves scanImage null and the attribute
				// test throws.
				for (int groupIndex = 0; groupIndex < imageGroups.Count; groupIndex++)
				{
					Collection<Guid> imageIds = imageGroups[groupIndex];
					if (groupIndex != commonGroup)
					{
						imageAssignments += string.Format(CultureInfo.InvariantCulture, QOK.A(241855), cellPrefix, groupIndex);
					}
					else
					{
						imageAssignments += string.Format(CultureInfo.InvariantCulture, QOK.A(241894), cellName);
					}
					foreach (Guid imageId in imageIds)
					{
						ScanImage scanImage = project.ScanProject.ScanImageList.FirstOrDefault((ScanImage img) => img.Id == imageId);
						if ((scanImage.ScanImageAttributes & ScanImageAttributes.NotMarkable) == 0)
						{
							string documentName = scanImage.DocumentName;
							imageAssignments += string.Format(CultureInfo.InvariantCulture, QOK.A(241874), documentName);
						}
					}
					imageAssignments += QOK.A(241889);
				}
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[42];
				msgParams[0] = trayObject;
				msgParams[1] = project;
				msgParams[2] = variableName;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Estimates the cost of row grouping. Each inspected even row costs columnCount+1 when its
		/// sampled cells differ, 1 when uniform but outside the common group, and 0 otherwise. With
		/// 4 columns and commonGroup 0, a mixed row 0 and a uniform row 2 in group 1 score 5 + 1 =
		/// 6.
		/// </summary>
		private static int ScoreRowGrouping(int[][] cells, int rowCount, int columnCount, int commonGroup)
		{
			try
			{
				int score = 0;
				for (int i = 0; i < rowCount; i += 2)
				{
					bool mixed = false;
					int group = commonGroup;
					for (int j = 0; j < columnCount - 2; j += 2)
					{
						if (cells[i][j] != cells[i][j + 2])
						{
							mixed = true;
						}
						// group ends as the last sampled cell, which for a uniform row is the
						// row's group. When columnCount is 2 or less no cell is sampled, and the
						// row counts as common.
						group = cells[i][j];
					}
					if (mixed)
					{
						score += columnCount + 1;
					}
					else if (group != commonGroup)
					{
						score++;
					}
				}
				return score;
			}
			catch (Exception ex)
			{
				QPK.E(ex, cells, rowCount, columnCount, commonGroup, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Applies the same cost rule to columns: each inspected even column costs rowCount+1 when
		/// mixed and 1 when uniform in a non-common group.
		/// </summary>
		private static int ScoreColumnGrouping(int[][] cells, int rowCount, int columnCount, int commonGroup)
		{
			try
			{
				int score = 0;
				for (int i = 0; i < columnCount; i += 2)
				{
					bool mixed = false;
					int group = commonGroup;
					for (int j = 0; j < rowCount - 2; j += 2)
					{
						if (cells[j][i] != cells[j + 2][i])
						{
							mixed = true;
						}
						group = cells[j][i];
					}
					if (mixed)
					{
						score += rowCount + 1;
					}
					else if (group != commonGroup)
					{
						score++;
					}
				}
				return score;
			}
			catch (Exception ex)
			{
				QPK.E(ex, cells, rowCount, columnCount, commonGroup, null, null, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Builds a rowCount by columnCount matrix of group numbers. Groups are numbered in
		/// first-seen row-major order, and two cells share a group when HaveSameImageIds matches
		/// their inclusion lists. commonGroup is the group with the most cells, with the lowest
		/// number winning ties. For a 2 by 2 tray with lists A, A, B, A the matrix is [[0,0],[1,0]]
		/// and commonGroup is 0.
		/// </summary>
		private static int[][] GroupCellsByImages(TrayMarkingAutomationObject trayObject, out List<Collection<Guid>> imageGroups, out int commonGroup)
		{
			try
			{
				int[][] array = new int[trayObject.MarkingTray.RowCount][];
				for (int i = 0; i < trayObject.MarkingTray.RowCount; i++)
				{
					array[i] = new int[trayObject.MarkingTray.ColumnCount];
				}
				imageGroups = new List<Collection<Guid>>();
				List<int> groupCounts = new List<int>();
				for (int j = 0; j < trayObject.MarkingTray.RowCount; j++)
				{
					for (int k = 0; k < trayObject.MarkingTray.ColumnCount; k++)
					{
						CellBase cellBase = trayObject.MarkingTray.CellList[k + j * trayObject.MarkingTray.ColumnCount];
						bool found = false;
						for (int l = 0; l < imageGroups.Count; l++)
						{
							Collection<Guid> imageIds = imageGroups[l];
							if (TrayMarkingHelper.HaveSameImageIds(cellBase.GetInclusionList(trayObject), imageIds))
							{
								found = true;
								array[j][k] = l;
								groupCounts[l]++;
								break;
							}
						}
						if (!found)
						{
							imageGroups.Add(cellBase.GetInclusionList(trayObject));
							array[j][k] = imageGroups.Count - 1;
							groupCounts.Add(1);
						}
					}
				}
				commonGroup = 0;
				for (int m = 1; m < groupCounts.Count; m++)
				{
					if (groupCounts[commonGroup] < groupCounts[m])
					{
						commonGroup = m;
					}
				}
				return array;
			}
			catch (Exception ex)
			{
				object[] msgParams = new object[15];
				msgParams[0] = trayObject;
				QPK.A(ex, msgParams);
				throw;
			}
		}

		/// <summary>
		/// Two lists match when they have the same count and every id of the first occurs in the
		/// second; order does not matter. With repeated ids, lists such as a, a, b and a, b, b also
		/// match.
		/// </summary>
		private static bool HaveSameImageIds(Collection<Guid> first, Collection<Guid> second)
		{
			try
			{
				bool result = true;
				if (first.Count == second.Count)
				{
					foreach (Guid item in first)
					{
						if (!second.Contains(item))
						{
							result = false;
							break;
						}
					}
				}
				else
				{
					result = false;
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.C(ex, first, second, null, null, null);
				throw;
			}
		}

		/// <summary>
		/// Finds a cell's row and column by scanning CellList in row-major order. The object cast
		/// makes the test reference identity, so only the very same instance matches. With 5
		/// columns, list position 7 gives row 1, column 2. Returns null when the cell is not among
		/// the first RowCount times ColumnCount entries.
		/// </summary>
		internal static CellIndex GetCellIndex(TrayMarkingAutomationObject trayObject, CellBase cell)
		{
			try
			{
				for (int i = 0; i < trayObject.MarkingTray.RowCount; i++)
				{
					for (int j = 0; j < trayObject.MarkingTray.ColumnCount; j++)
					{
						int index = j + i * trayObject.MarkingTray.ColumnCount;
						if ((object)trayObject.MarkingTray.CellList[index] == cell)
						{
							return new CellIndex(i, j);
						}
					}
				}
				return null;
			}
			catch (Exception ex)
			{
				QPK.C(ex, trayObject, cell, null, null, null);
				throw;
			}
		}
	}
}
