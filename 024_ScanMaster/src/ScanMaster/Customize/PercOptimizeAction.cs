/*
 * Turns the selected line, polyline and elliptical-arc shapes into raster image shapes for
 * percussion drilling. Initialize does all the work in one pass. It filters the canvas selection,
 * warns about locked layers, shows the optimizer dialog and then runs the pipeline. Curves are cut
 * into short lines, and lines are split into horizontal rows, vertical columns and single angled
 * lines. Rows and columns are ordered from the chosen start corner, optionally in serpentine
 * fashion. Each row becomes a GDI+ bitmap wrapped in an IxtadorImage, placed on three new layers,
 * either in a freshly added scan image or in the current document under an undo token.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Properties;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.CadForms;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.Misc;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace ScanMaster.Customize
{
	/// <summary>
	/// This action is used for performing the percussion drilling optimization
	/// of the selected circular shapes
	/// </summary>
	public class PercOptimizeAction : IAction
	{
		/// <summary>
		/// Set in Initialize; KeyDown, Terminate and every output step use it, so they assume
		/// Initialize has already run.
		/// </summary>
		private IActionReceiver actionReceiver;
		/// <summary>
		/// Rebuilt by SelectShapes on each Initialize and the only source shapes for the
		/// optimization; despite the name it holds whatever passes the flag test.
		/// </summary>
		private IList<IxtadorShape> selectedCircularShapes;
		/// <summary>
		/// Supplies the project, laser settings and editor view models for the new-image branch,
		/// and the polygon-head settings read in CreateImageShape.
		/// </summary>
		private A.IScanProjectContext createScanImageVM;

		internal PercOptimizeAction(A.IScanProjectContext createScanImageVM)
		{
			this.createScanImageVM = createScanImageVM;

			this.selectedCircularShapes = new List<IxtadorShape>();
		}

		/// <summary>
		/// Raised with different arguments: (true) at the end of Initialize, default arguments on
		/// Escape, and (false, true) from Terminate.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public void Draw(IShapeDraw graphics)
		{
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// The whole action runs synchronously here; OnActionCompleted is reached after an empty
		/// selection, a No answer, a cancelled dialog or a finished run alike.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver)
		{
			if (actReceiver == null)
			{
				throw new ArgumentNullException("actReceiver");
			}
			this.actionReceiver = actReceiver;
			this.SelectShapes();
			if (this.selectedCircularShapes.Count > 0)
			{
				bool confirm = true;
				IList<IxtadorLayer> lockedLayers = new List<IxtadorLayer>();
				// A Yes/No prompt appears only when at least one selected shape sits on a layer
				// that HasLockedLayers flags; any answer but Yes skips the optimization.
				if (this.HasLockedLayers(lockedLayers))
				{
					string message = A.MJJ.PathOptimizationAction_ShapesInLockedLayers;
					// Right-to-left UI cultures get right-aligned RTL message text; otherwise no
					// options are passed.
					MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) : 0;
					if (MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, options) != DialogResult.Yes)
					{
						confirm = false;
					}
				}
				if (confirm)
				{
					PercOptimizerVM percOptimizer = new PercOptimizerVM();
					percOptimizer.Initialize();
					bool? showResult = WindowHelper.ShowDialog(new PercOptimizerView(percOptimizer));
					// Only a true dialog result runs the optimization.
					if (showResult.Value)
					{
						PercPositionStyle startPositionType = percOptimizer.StartPositionType;
						bool isSerpentineEnabled = percOptimizer.IsSerpentineEnabled;
						bool addAsNewImage = percOptimizer.AddAsNewImage;
						// Fixed at 1; downstream it is the pixel size used when a bitmap dimension
						// rounds to zero, and the pen width in pixels.
						int imageIndexForOutputShapes = 1;
						float dpi = percOptimizer.DPI;
						this.DoPercOptimize(startPositionType, isSerpentineEnabled, addAsNewImage, imageIndexForOutputShapes, dpi);
					}
				}
			}
			this.OnActionCompleted();
		}

		/// <summary>
		/// Escape ends the action with default event arguments after repainting the shape layers;
		/// other keys are left unhandled.
		/// </summary>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs == null)
			{
				throw new ArgumentNullException("keyEventArgs");
			}
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				keyEventArgs.Handled = true;
				this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
				if (this.ActionCompleted != null)
				{
					this.ActionCompleted(this, new ActionResultEventArgs());
				}
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			// Every mouse press is marked handled while this action is active.
			mouseEventArgs.Handled = true;
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// Raises completion before the repaint, the reverse order of OnActionCompleted.
		/// </summary>
		public void Terminate()
		{
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(false, true));
			}
			this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
		}

		/// <summary>
		/// Keeps a selected shape when its ShapeFlag masked with 56 is at most 8; shape types other
		/// than line, polyline and elliptical arc are dropped later in CircleInterpolation.
		/// </summary>
		private void SelectShapes()
		{
			this.selectedCircularShapes.Clear();
			using (IEnumerator<IxtadorShape> enumerator = this.actionReceiver.SelectedShapes.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					IxtadorShape shape = enumerator.Current;
					if (((int)shape.ShapeFlag & 56) <= 8)
					{
						this.selectedCircularShapes.Add(shape);
					}
				}
			}
		}

		/// <summary>
		/// Locates each shape's layer through a composite index search; a shape with no index
		/// counts as not locked. A layer whose flag has any of its three low bits set is appended
		/// once per shape on it, so the list can repeat a layer.
		/// </summary>
		private bool HasLockedLayers(IList<IxtadorLayer> lockedLayers)
		{
			bool hasLockedLayers = false;
			ShapeDocument shapeDocument = this.actionReceiver.Document;
			ShapeCompositeIndexSearcher searcher = new ShapeCompositeIndexSearcher(shapeDocument);
			foreach (IxtadorShape shape in this.selectedCircularShapes)
			{
				bool isLockedLayer = false;
				CompositeIndex idx = searcher.FindShapeIndex(shape);
				if (idx != null)
				{
					int layerIdx = idx.LayerIndex;
					if (((int)shapeDocument.LayerList[layerIdx].LayerFlag & 7) >= 1)
					{
						isLockedLayer = true;
						lockedLayers.Add(shapeDocument.LayerList[layerIdx]);
					}
				}
				// Accumulating with |= means one shape on such a layer is enough to return true.
				hasLockedLayers |= isLockedLayer;
			}
			return hasLockedLayers;
		}

		private void OnActionCompleted()
		{
			this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
		}

		/// <summary>
		/// Three stages in order: curves become lines, lines are grouped and ordered into scan
		/// lines, and scan lines become image shapes on new layers.
		/// </summary>
		private void DoPercOptimize(PercPositionStyle startPositionType, bool isSerpentineEnabled, bool addAsNewImage, int imageIndexForOutputShapes, float dpi)
		{
			List<PercOptimizeAction.PercScanLine> horizontalScanLineList = new List<PercOptimizeAction.PercScanLine>();
			List<PercOptimizeAction.PercScanLine> verticalScanLineList = new List<PercOptimizeAction.PercScanLine>();
			List<PercOptimizeAction.PercScanLine> angledScanLineList = new List<PercOptimizeAction.PercScanLine>();
			// The returned list holds only line shapes, so CategorizePercOptimize never sees
			// curves.
			IList<IxtadorShape> startShapeList = PercOptimizeAction.CircleInterpolation(this.selectedCircularShapes);
			this.CategorizePercOptimize(startShapeList, startPositionType, isSerpentineEnabled, horizontalScanLineList, verticalScanLineList, angledScanLineList);
			this.DoPercOptimize(horizontalScanLineList, verticalScanLineList, angledScanLineList, addAsNewImage, imageIndexForOutputShapes, dpi);
		}

		/// <summary>
		/// Chooses where the three result layers go: into a new scan image added to the project, or
		/// into the canvas document as one undoable addition.
		/// </summary>
		private void DoPercOptimize(List<PercOptimizeAction.PercScanLine> horizontalScanLineList, List<PercOptimizeAction.PercScanLine> verticalScanLineList, List<PercOptimizeAction.PercScanLine> angledScanLineList, bool addAsNewImage, int imageIndexForOutputShapes, float dpi)
		{
			IList<IxtadorLayer> layerList = this.actionReceiver.Document.LayerList;
			ScanImage outputImage = null;
			if (addAsNewImage)
			{
				ScanProject project = this.createScanImageVM.ScanProject;
				LaserSettings laserSettings = this.createScanImageVM.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(project.ProjectSettings.LaserType);
				outputImage = new ScanImage(project.ProjectSettings);
				outputImage.LaserProperties = LaserPropertyUtil.GetLaserProperties(laserSettings, project.ProjectSettings.DefaultUnit);
				// The name is built from the default prefix and accepted only when no existing
				// image in the project has an equal document name.
				outputImage.DocumentName = UserTextInputValidator.GenerateUniqueVariableName(A.MJJ.DynamicUIData_General_DefaultImageNamePrefix, name => Enumerable.All<ScanImage>(project.ScanImageList, img => !ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(name, img.DocumentName, false)));
				project.ScanImageList.Add(outputImage);
				// Emptying the new image's layers leaves only the three result layers, and
				// pointing layerList here makes CreateUniqueLayer check names against this empty
				// list.
				outputImage.ShapeDocument.LayerList.Clear();
				layerList = outputImage.ShapeDocument.LayerList;
			}
			// Each layer is named uniquely against the target list; the layers reach it below.
			IxtadorLayer hLayer = A.ShapeGeometryUtil.CreateUniqueLayer(A.MJJ.PercOptLayer_HorizontalScanLineLayerName, layerList);
			this.OutputShapes(horizontalScanLineList, hLayer, imageIndexForOutputShapes, dpi);
			IxtadorLayer vLayer = A.ShapeGeometryUtil.CreateUniqueLayer(A.MJJ.PercOptLayer_VerticalScanLineLayerName, layerList);
			this.OutputShapes(verticalScanLineList, vLayer, imageIndexForOutputShapes, dpi);
			IxtadorLayer aLayer = A.ShapeGeometryUtil.CreateUniqueLayer(A.MJJ.PercOptLayer_AngledScanLineLayerName, layerList);
			this.OutputShapes(angledScanLineList, aLayer, imageIndexForOutputShapes, dpi);
			// The new-image branch attaches the layers directly, makes the last entry of the
			// editor collection active and marks the project editor dirty.
			if (outputImage != null)
			{
				outputImage.ShapeDocument.LayerList.Add(hLayer);
				outputImage.ShapeDocument.LayerList.Add(vLayer);
				outputImage.ShapeDocument.LayerList.Add(aLayer);
				ScanMaster.ViewModel.ScanImageVM newActiveEditor = Enumerable.LastOrDefault<ScanMaster.ViewModel.ScanImageVM>(this.createScanImageVM.ProjectEditorVM.ScanImageVMCollection);
				this.createScanImageVM.ProjectEditorVM.ActiveEditor = newActiveEditor;
				this.createScanImageVM.ProjectEditorVM.ProjectEditorDirty = true;
			}
			else
			{
				// The layers are gathered in a temporary ShapeDocument and passed to AddNewShapes
				// between IssueNewToken and ReturnToken on the undo stack.
				ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, A.MJJ.PercOptimizationAction_PercOptimization);
				ShapeDocument newShapeDoc = new ShapeDocument();
				newShapeDoc.LayerList.Clear();
				this.AddNewLayer(hLayer, newShapeDoc);
				this.AddNewLayer(vLayer, newShapeDoc);
				this.AddNewLayer(aLayer, newShapeDoc);
				this.actionReceiver.AddNewShapes(newShapeDoc);
				this.actionReceiver.UndoRedoStack.ReturnToken(token);
			}
		}

		/// <summary>
		/// Appends the layer to the given document's layer list.
		/// </summary>
		private void AddNewLayer(IxtadorLayer layer, ShapeDocument shapeDoc)
		{
			LayerAddCmd newCmd = new LayerAddCmd(this.actionReceiver.UndoRedoTargetDocumentId, layer, this.actionReceiver.Document.LayerList.Count);
			shapeDoc.LayerList.Add(layer);
		}

		private void AddScanLineShapes(List<PercOptimizeAction.PercScanLine> scanLineList, IxtadorLayer outputLayer)
		{
			foreach (PercOptimizeAction.PercScanLine scanLine in scanLineList)
			{
				this.AddScanLineShapes(scanLine.LineList, outputLayer);
			}
		}

		private void AddScanLineShapes(List<IxtadorLine> lineList, IxtadorLayer outputLayer)
		{
			if (lineList != null)
			{
				foreach (IxtadorLine line in lineList)
				{
					if (line != null)
					{
						outputLayer.AddShapes(line);
					}
				}
			}
		}

		/// <summary>
		/// Orders angled lines as a nearest-neighbour path from startPoint. The path optimizer
		/// receives clones wrapped in PathOptimizerShapeDetail and may mark each one as reversed.
		/// </summary>
		private IList<IxtadorLine> OptimizeScanLines(IList<IxtadorLine> unsortedLines, IxtadorPoint startPoint)
		{
			IList<IxtadorLine> scanLines = new List<IxtadorLine>();
			IList<PathOptimizerShapeDetail> pathOptShapeList = new List<PathOptimizerShapeDetail>();
			foreach (IxtadorLine line in unsortedLines)
			{
				IxtadorPoint startPoint2 = line.StartPoint.Clone();
				IxtadorPoint endPoint = line.EndPoint.Clone();
				pathOptShapeList.Add(new PathOptimizerShapeDetail(line.Clone(), startPoint2, endPoint, false));
			}
			IList<PathOptimizerShapeDetail> sortedLines = PathOptimizer.FindClosestPath(pathOptShapeList, startPoint);
			int i = 0;
			while (i < sortedLines.Count)
			{
				IxtadorShape line2 = sortedLines[i].Shape;
				// A reversed result is turned around with ReverseShape; if that returns null the
				// line keeps its stored direction.
				if (sortedLines[i].ShapeReversed)
				{
					IxtadorShape reversedLine = A.ShapeGeometryUtil.ReverseShape(line2);
					if (reversedLine != null)
					{
						line2 = reversedLine;
					}
				}
				// Anything that is not a line after reversal is left out of the result.
				if (line2.ShapeType == IxtadorShapeType.Line)
				{
					scanLines.Add((IxtadorLine)line2);
				}
				i += 1;
			}
			return scanLines;
		}

		/// <summary>
		/// Widens min and max in place. Example: min (2,5), max (4,7) and a line (1,6)-(3,9) give
		/// min (1,5) and max (4,9).
		/// </summary>
		private void FindMinMaxXYValue(IxtadorLine line, IxtadorPoint min, IxtadorPoint max)
		{
			float minX = Math.Min(line.StartPoint.X, line.EndPoint.X);
			float minY = Math.Min(line.StartPoint.Y, line.EndPoint.Y);
			float maxX = Math.Max(line.StartPoint.X, line.EndPoint.X);
			float maxY = Math.Max(line.StartPoint.Y, line.EndPoint.Y);
			min.X = Math.Min(min.X, minX);
			min.Y = Math.Min(min.Y, minY);
			max.X = Math.Max(max.X, maxX);
			max.Y = Math.Max(max.Y, maxY);
		}

		/// <summary>
		/// Splits lines by direction with a 0.001 tolerance, testing dx first, so a line with both
		/// deltas near zero counts as vertical. Example: (0,0)-(0.0005,5) is vertical,
		/// (0,2)-(5,2.0004) horizontal, (0,0)-(3,4) angled. Rows and columns are ordered by start
		/// corner; angled lines are ordered by path.
		/// </summary>
		private void CategorizePercOptimize(IList<IxtadorShape> startShapeList, PercPositionStyle startPositionType, bool isSerpentineEnabled, List<PercOptimizeAction.PercScanLine> horizontalScanLineList, List<PercOptimizeAction.PercScanLine> verticalScanLineList, List<PercOptimizeAction.PercScanLine> angledScanLineList)
		{
			List<IxtadorLine> horizontalScanLines = new List<IxtadorLine>();
			List<IxtadorLine> verticalScanLines = new List<IxtadorLine>();
			// The bounding box is seeded from the first line's start point and not from (0,0), so
			// the corner start point is not pulled toward the origin. If no line exists it stays
			// at the IxtadorPoint default.
			IxtadorPoint baseMinPoint = new IxtadorPoint();
			IxtadorPoint baseMaxPoint = new IxtadorPoint();
			foreach (IxtadorShape shape in startShapeList)
			{
				if (shape.ShapeType == IxtadorShapeType.Line)
				{
					IxtadorLine basisLine = shape as IxtadorLine;
					baseMinPoint.X = basisLine.StartPoint.X;
					baseMinPoint.Y = basisLine.StartPoint.Y;
					baseMaxPoint.X = basisLine.StartPoint.X;
					baseMaxPoint.Y = basisLine.StartPoint.Y;
					break;
				}
			}
			List<IxtadorLine> angledScanLines = new List<IxtadorLine>();
			foreach (IxtadorShape shape2 in startShapeList)
			{
				if (shape2.ShapeType == IxtadorShapeType.Line)
				{
					IxtadorLine line = shape2 as IxtadorLine;
					float dx = line.EndPoint.X - line.StartPoint.X;
					float dy = line.EndPoint.Y - line.StartPoint.Y;
					if (MathUtil.FloatEq(0f, dx, 0.001f))
					{
						verticalScanLines.Add(line);
					}
					else if (MathUtil.FloatEq(0f, dy, 0.001f))
					{
						horizontalScanLines.Add(line);
					}
					else
					{
						angledScanLines.Add(line);
					}
					// Every line, whatever its category, widens the box that supplies the corner
					// start point.
					this.FindMinMaxXYValue(line, baseMinPoint, baseMaxPoint);
				}
			}
			// Horizontal lines are grouped into rows keyed by start Y, then given row order and
			// direction.
			this.OrderScanLineList(horizontalScanLines, horizontalScanLineList, new PercOptimizeAction.LinePositionGetter(this.GetYPositionOfLine));
			this.OrderHorizontalScanLineStartPosition(horizontalScanLineList, startPositionType, isSerpentineEnabled);
			int logParam = 0;
			// Adds the line count to logParam and reports whether any line's key differs from its
			// row's Parameter.
			this.CheckOrderedLines(horizontalScanLineList, new PercOptimizeAction.LinePositionGetter(this.GetYPositionOfLine), ref logParam);
			this.OrderScanLineList(verticalScanLines, verticalScanLineList, new PercOptimizeAction.LinePositionGetter(this.GetXPositionOfLine));
			this.OrderVerticalScanLineStartPosition(verticalScanLineList, startPositionType, isSerpentineEnabled);
			bool hasPntOutOfOrder = this.CheckOrderedLines(verticalScanLineList, new PercOptimizeAction.LinePositionGetter(this.GetXPositionOfLine), ref logParam);
			// For Auto the start point stays at the IxtadorPoint default, so the angled lines' path
			// search begins from that default point.
			IxtadorPoint outputStartPoint = new IxtadorPoint();
			// The corner comes from the bounding box; for example LowerRight uses (max X, min Y)
			// and UpperLeft uses (min X, max Y).
			switch (startPositionType)
			{
			case PercPositionStyle.Auto:
				break;
			case PercPositionStyle.LowerLeft:
				outputStartPoint.X = baseMinPoint.X;
				outputStartPoint.Y = baseMinPoint.Y;
				break;
			case PercPositionStyle.LowerRight:
				outputStartPoint.X = baseMaxPoint.X;
				outputStartPoint.Y = baseMinPoint.Y;
				break;
			case PercPositionStyle.UpperLeft:
				outputStartPoint.X = baseMinPoint.X;
				outputStartPoint.Y = baseMaxPoint.Y;
				break;
			case PercPositionStyle.UpperRight:
				outputStartPoint.X = baseMaxPoint.X;
				outputStartPoint.Y = baseMaxPoint.Y;
				break;
			}
			// Each angled line becomes its own PercScanLine with Parameter 0 and IsAscending
			// false, which later makes CreateImageShape turn and mirror its image.
			foreach (IxtadorLine line2 in this.OptimizeScanLines(angledScanLines, outputStartPoint))
			{
				PercOptimizeAction.PercScanLine newScanLine = new PercOptimizeAction.PercScanLine(0f, line2);
				newScanLine.LineType = PercOptimizeAction.PercScanLineType.Angled;
				newScanLine.IsAscending = false;
				angledScanLineList.Add(newScanLine);
			}
		}

		/// <summary>
		/// Applies the organizer to every line in the row, swapping endpoints in place so each line
		/// runs in the row's current direction.
		/// </summary>
		private void OrderScanLine(PercOptimizeAction.PercScanLine scanLine, PercOptimizeAction.ScanLineOrganizer organizer)
		{
			List<IxtadorLine> lines = scanLine.LineList;
			for (int i = 0; i < lines.Count; i++)
			{
				organizer.CheckAndArrangeLine(lines[i]);
			}
		}

		/// <summary>
		/// Runs only with at least two rows. Auto and lower corners put the lowest Y row first and
		/// upper corners the highest. Auto and left corners run rows toward increasing X, right
		/// corners toward decreasing X.
		/// </summary>
		private void OrderHorizontalScanLineStartPosition(List<PercOptimizeAction.PercScanLine> orderedHLineList, PercPositionStyle positionStyle, bool isSerpentineEnabled)
		{
			if (orderedHLineList.Count > 1)
			{
				float param1 = orderedHLineList[0].Parameter;
				float param2 = orderedHLineList[orderedHLineList.Count - 1].Parameter;
				if (positionStyle == PercPositionStyle.Auto || positionStyle == PercPositionStyle.LowerLeft || positionStyle == PercPositionStyle.LowerRight)
				{
					if (param1 > param2)
					{
						orderedHLineList.Reverse();
					}
				}
				else if (positionStyle == PercPositionStyle.UpperLeft || positionStyle == PercPositionStyle.UpperRight)
				{
					if (param1 < param2)
					{
						orderedHLineList.Reverse();
					}
				}
				PercOptimizeAction.ScanLineOrganizer lineOrg = null;
				if (positionStyle == PercPositionStyle.Auto || positionStyle == PercPositionStyle.LowerLeft || positionStyle == PercPositionStyle.UpperLeft)
				{
					lineOrg = new PercOptimizeAction.HorizontalScanLineOrganizer(true);
				}
				else if (positionStyle == PercPositionStyle.LowerRight || positionStyle == PercPositionStyle.UpperRight)
				{
					lineOrg = new PercOptimizeAction.HorizontalScanLineOrganizer(false);
				}
				// Example with LowerLeft and serpentine on three rows: bottom row left to right,
				// middle row right to left, top row left to right again; without serpentine all
				// run left to right.
				for (int i = 0; i < orderedHLineList.Count; i++)
				{
					PercOptimizeAction.PercScanLine scanLine = orderedHLineList[i];
					// Sorting compares the stored start X before CheckAndArrangeLine swaps any
					// endpoints.
					scanLine.LineList.Sort(lineOrg);
					scanLine.LineType = PercOptimizeAction.PercScanLineType.Horizontal;
					scanLine.IsAscending = lineOrg.IsAscending;
					this.OrderScanLine(scanLine, lineOrg);
					if (isSerpentineEnabled)
					{
						lineOrg.SwitchDirection();
					}
				}
			}
		}

		/// <summary>
		/// Same scheme as the horizontal case, for columns keyed by X: column order comes from the
		/// left or right side of the corner, and direction within a column from the lower or upper
		/// side.
		/// </summary>
		private void OrderVerticalScanLineStartPosition(List<PercOptimizeAction.PercScanLine> orderedVLineList, PercPositionStyle positionStyle, bool isSerpentineEnabled)
		{
			if (orderedVLineList.Count > 1)
			{
				float param1 = orderedVLineList[0].Parameter;
				float param2 = orderedVLineList[orderedVLineList.Count - 1].Parameter;
				// Rows are reversed so the first row is the leftmost for left corners and Auto,
				// and the rightmost for right corners; Auto and lower corners scan upward within
				// a row.
				if (positionStyle == PercPositionStyle.LowerRight || positionStyle == PercPositionStyle.UpperRight)
				{
					if (param1 < param2)
					{
						orderedVLineList.Reverse();
					}
				}
				else if ((positionStyle == PercPositionStyle.Auto || positionStyle == PercPositionStyle.LowerLeft || positionStyle == PercPositionStyle.UpperLeft) && param1 > param2)
				{
					orderedVLineList.Reverse();
				}
				// Auto and lower corners scan each column toward increasing Y, upper corners
				// toward decreasing Y.
				PercOptimizeAction.ScanLineOrganizer lineOrg = null;
				if (positionStyle == PercPositionStyle.Auto || positionStyle == PercPositionStyle.LowerLeft || positionStyle == PercPositionStyle.LowerRight)
				{
					lineOrg = new PercOptimizeAction.VerticalScanLineOrganizer(true);
				}
				else if (positionStyle == PercPositionStyle.UpperRight || positionStyle == PercPositionStyle.UpperLeft)
				{
					lineOrg = new PercOptimizeAction.VerticalScanLineOrganizer(false);
				}
				for (int i = 0; i < orderedVLineList.Count; i++)
				{
					PercOptimizeAction.PercScanLine scanLine = orderedVLineList[i];
					scanLine.LineList.Sort(lineOrg);
					scanLine.LineType = PercOptimizeAction.PercScanLineType.Vertical;
					scanLine.IsAscending = lineOrg.IsAscending;
					this.OrderScanLine(scanLine, lineOrg);
					if (isSerpentineEnabled)
					{
						lineOrg.SwitchDirection();
					}
				}
			}
		}

		/// <summary>
		/// Inserts a line into a list kept in ascending Parameter order, joining an existing entry
		/// only on exact float equality. Append and prepend are tried first, then a binary search.
		/// Example: with keys [1,3,5] and key 4, the search stops at bottom 1 and upper 2, and 4 is
		/// inserted at index 2, giving [1,3,4,5].
		/// </summary>
		private static void OrderPercScanLine(List<PercOptimizeAction.PercScanLine> sortedList, float param, IxtadorLine line)
		{
			bool addNew = false;
			if (sortedList.Count > 0)
			{
				if (sortedList[sortedList.Count - 1].Parameter <= param)
				{
					if (sortedList[sortedList.Count - 1].Parameter != param)
					{
						sortedList.Add(new PercOptimizeAction.PercScanLine(param, line));
					}
					else
					{
						sortedList[sortedList.Count - 1].LineList.Add(line);
					}
					addNew = true;
				}
				else if (sortedList[0].Parameter >= param)
				{
					if (sortedList[0].Parameter != param)
					{
						sortedList.Insert(0, new PercOptimizeAction.PercScanLine(param, line));
					}
					else
					{
						sortedList[0].LineList.Add(line);
					}
					addNew = true;
				}
			}
			if (!addNew)
			{
				int bottomIndex = 0;
				int upperIndex = sortedList.Count - 1;
				// An empty list starts with both bounds at 0, skips the loop and reaches the plain
				// Add below.
				if (upperIndex < 0)
				{
					upperIndex = 0;
				}
				// The search stops when the bounds meet on an equal key or become adjacent.
				while (bottomIndex != upperIndex && upperIndex != bottomIndex + 1)
				{
					int midIndex = (bottomIndex + upperIndex) / 2;
					float midValue = sortedList[midIndex].Parameter;
					if (param == midValue)
					{
						upperIndex = midIndex;
						bottomIndex = midIndex;
						break;
					}
					if (param > midValue)
					{
						bottomIndex = midIndex;
					}
					else
					{
						upperIndex = midIndex;
					}
				}
				int insertIndex = upperIndex;
				// Bounds meet only on an exact match, so the line joins that entry; the insert and
				// tail branches cover remaining cases.
				if (insertIndex == bottomIndex)
				{
					if (sortedList.Count > insertIndex + 1)
					{
						if (sortedList[insertIndex].Parameter != param)
						{
							sortedList.Insert(insertIndex + 1, new PercOptimizeAction.PercScanLine(param, line));
						}
						else
						{
							sortedList[insertIndex].LineList.Add(line);
						}
					}
					else if (sortedList.Count > 0)
					{
						if (sortedList[sortedList.Count - 1].Parameter != param)
						{
							sortedList.Add(new PercOptimizeAction.PercScanLine(param, line));
						}
						else
						{
							sortedList[sortedList.Count - 1].LineList.Add(line);
						}
					}
					else
					{
						sortedList.Add(new PercOptimizeAction.PercScanLine(param, line));
					}
				}
				else if (sortedList[insertIndex].Parameter != param)
				{
					sortedList.Insert(insertIndex, new PercOptimizeAction.PercScanLine(param, line));
				}
				else
				{
					sortedList[insertIndex].LineList.Add(line);
				}
			}
		}

		/// <summary>
		/// Row key for horizontal lines. Because grouping needs exact equality, lines whose start Y
		/// differs even slightly land in separate rows.
		/// </summary>
		private float GetYPositionOfLine(IxtadorLine line)
		{
			return line.StartPoint.Y;
		}

		/// <summary>
		/// Column key for vertical lines, taken from the start point in the same way.
		/// </summary>
		private float GetXPositionOfLine(IxtadorLine line)
		{
			return line.StartPoint.X;
		}

		/// <summary>
		/// Feeds each line through OrderPercScanLine, so orderedLineList ends ascending by key with
		/// lines of equal key grouped.
		/// </summary>
		private void OrderScanLineList(List<IxtadorLine> scanLines, List<PercOptimizeAction.PercScanLine> orderedLineList, PercOptimizeAction.LinePositionGetter GetPositionOfLine)
		{
			for (int i = 0; i < scanLines.Count; i++)
			{
				IxtadorLine line = scanLines[i];
				float position = GetPositionOfLine(line);
				PercOptimizeAction.OrderPercScanLine(orderedLineList, position, line);
			}
		}

		/// <summary>
		/// Compares each line's current key with its row's Parameter; logParam is increased by the
		/// total line count.
		/// </summary>
		private bool CheckOrderedLines(List<PercOptimizeAction.PercScanLine> orderedLineList, PercOptimizeAction.LinePositionGetter PositionOfLine, ref int logParam)
		{
			bool hasPntOutOfOrder = false;
			for (int i = 0; i < orderedLineList.Count; i++)
			{
				PercOptimizeAction.PercScanLine line = orderedLineList[i];
				float param = line.Parameter;
				for (int j = 0; j < line.LineList.Count; j++)
				{
					if (PositionOfLine(line.LineList[j]) != param)
					{
						hasPntOutOfOrder = true;
					}
				}
				logParam += line.LineList.Count;
			}
			return hasPntOutOfOrder;
		}

		/// <summary>
		/// Elliptical arcs are exploded to polylines and then cut into lines, polylines are cut
		/// directly, and lines pass through unchanged; any other shape type is dropped.
		/// </summary>
		private static IList<IxtadorShape> CircleInterpolation(IList<IxtadorShape> shapes)
		{
			IList<IxtadorShape> startShapeList = new List<IxtadorShape>();
			foreach (IxtadorShape shape in shapes)
			{
				if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
				{
					float angularSegmentLength = PercOptimizeAction.GetSegmentLength(shape);
					foreach (IxtadorShape shapeInExplodedShapes in ShapeExploder.ExplodeShapes(shape, ExplodeOption.ToPolylines, true, angularSegmentLength).ResultShapes)
					{
						if (shapeInExplodedShapes.ShapeType == IxtadorShapeType.Polyline)
						{
							PercOptimizeAction.InterpolateArc((IxtadorPolyline)shapeInExplodedShapes, angularSegmentLength, startShapeList);
						}
					}
				}
				else if (shape.ShapeType == IxtadorShapeType.Polyline)
				{
					float percSegmentLength = PercOptimizeAction.GetSegmentLength(shape);
					PercOptimizeAction.InterpolateArc((IxtadorPolyline)shape, percSegmentLength, startShapeList);
				}
				else if (shape.ShapeType == IxtadorShapeType.Line)
				{
					startShapeList.Add(shape);
				}
			}
			return startShapeList;
		}

		/// <summary>
		/// Starts at 0.01 and takes the shape's registered DisplayHatchSegmentLength when present.
		/// </summary>
		private static float GetSegmentLength(IxtadorShape shape)
		{
			float length = 0.01f;
			if (shape.Extender != null && shape.Extender.IsPropertyRegistered("DisplayHatchSegmentLength"))
			{
				length = shape.Extender.GetProperty<float>("DisplayHatchSegmentLength");
			}
			// This branch runs only when that property is registered with value 0. Example: a 30
			// by 40 boundary has diagonal 50, giving 0.05; a zero diagonal falls back to 0.1.
			if (length == 0f)
			{
				IxtadorRectangle boundary = new IxtadorRectangle();
				if (shape.Boundary(boundary))
				{
					length = (float)Math.Sqrt((double)(boundary.Width * boundary.Width + boundary.Height * boundary.Height)) * 0.001f;
					float percSegmentLength;
					if (length != 0f)
					{
						percSegmentLength = length;
					}
					else
					{
						percSegmentLength = 0.1f;
					}
					length = percSegmentLength;
				}
			}
			return length;
		}

		/// <summary>
		/// Simplifies the polyline with tolerance 0.002, then explodes it into dots and lines at
		/// the segment length and keeps only the lines.
		/// </summary>
		private static void InterpolateArc(IxtadorPolyline polyline, float percSegmentLength, IList<IxtadorShape> startShapeList)
		{
			float tolerance = 0.002f;
			PolylineSimplifier.SimplifyPolyline(polyline, tolerance);
			foreach (IxtadorShape shape in ShapeExploder.ExplodeShapes(polyline, ExplodeOption.DotsAndLines, true, percSegmentLength).ResultShapes)
			{
				if (shape.ShapeType == IxtadorShapeType.Line)
				{
					startShapeList.Add(shape);
				}
			}
		}

		/// <summary>
		/// Builds one image shape per scan line and adds it to the layer, skipping a null result.
		/// </summary>
		private void OutputShapes(List<PercOptimizeAction.PercScanLine> scanLineList, IxtadorLayer outputLayer, int imageIndexForOutputShapes, float percDpi)
		{
			float mmUnitFactor = 0.01f;
			string notValidSize = string.Empty;
			foreach (PercOptimizeAction.PercScanLine scanLine in scanLineList)
			{
				IxtadorImage imageShape = this.CreateImageShape(scanLine, this.actionReceiver.Document.Units, percDpi, imageIndexForOutputShapes, mmUnitFactor, ref notValidSize);
				if (imageShape != null)
				{
					outputLayer.AddShapes(imageShape);
				}
			}
		}

		/// <summary>
		/// Returns an image shape for one row, column or angled line. The bitmap is drawn as if
		/// horizontal, then sized from pixels and dpi and turned into place. If the boundary or
		/// bitmap cannot be made, the shape is returned without image data.
		/// </summary>
		private IxtadorImage CreateImageShape(PercOptimizeAction.PercScanLine scanLine, Unit unitsOfDocument, float percDpi, int imageIndex, float mmUnitFactor, ref string notValidSize)
		{
			List<IxtadorLine> lineList = scanLine.LineList;
			IxtadorImage image = ShapeFactory.CreateShape(IxtadorShapeType.Image) as IxtadorImage;
			image.SetReferencePointStyle(ReferencePositionStyle.Automatic, true);
			IxtadorRectangle rect = new IxtadorRectangle();
			if (Ixtador.Framework.Util.ShapeUtil.Boundary(lineList, rect))
			{
				Bitmap scanImage = PercOptimizeAction.CreateBitmapOfPercImage(scanLine, rect, unitsOfDocument, percDpi, imageIndex, mmUnitFactor, ref notValidSize);
				float angle = 0f;
				// Column bitmaps are drawn lying along X, so the image is turned by -π/2.
				if (scanLine.LineType == PercOptimizeAction.PercScanLineType.Vertical)
				{
					angle = -1.5707964f;
				}
				else if (scanLine.LineType == PercOptimizeAction.PercScanLineType.Angled && scanLine.LineList.Count > 0)
				{
					IxtadorLine leastLine = scanLine.LineList[0];
					float dx = leastLine.EndPoint.X - leastLine.StartPoint.X;
					float dy = leastLine.EndPoint.Y - leastLine.StartPoint.Y;
					rect.LowerLeftPoint.X = leastLine.StartPoint.X;
					rect.LowerLeftPoint.Y = leastLine.StartPoint.Y;
					angle = (float)Math.Atan2((double)dy, (double)dx);
				}
				if (scanImage != null)
				{
					// Pixels over dpi give inches, then document units. Example: 394 pixels at
					// 1000 dpi is 0.394 inch, about 10.01 if one inch is 25.4 document units.
					float imgHeightToPaper = (float)scanImage.Height / percDpi;
					float imgWidthToPaper = (float)scanImage.Width / percDpi;
					float inch2UserUnit = Unit.ConvertToUnits(Unit.Inches, unitsOfDocument, 1f);
					float height = imgHeightToPaper * inch2UserUnit;
					float width = imgWidthToPaper * inch2UserUnit;
					image.ImageMagickImageData = ImageUtil.GetMagickImage(scanImage);
					image.ImageHeight = height;
					image.ImageWidth = width;
					image.Location = rect.LowerLeftPoint;
					image.SetReferencePointStyle(ReferencePositionStyle.Automatic, true);
					image.Rotate(angle, image.BasePoint.ToIxtadorPoint());
					ImageProperties properties = (ImageProperties)PropertyFactory.CreateProperty(ImageProperties.ImagePropertiesPropertyType);
					properties.DpiHorizontal = percDpi;
					properties.DpiVertical = percDpi;
					properties.AdjustPercPixelAlignment = false;
					properties.PixelScanningDirection = WelveVex.ScanDevice.Base.PixelScanningDirection.Forward;
					// Turning the image by π about its base point and mirroring its pixels left to
					// right makes the image's own x axis point the other way along the row. The
					// measured base-point shift is then undone by Move.
					if (!scanLine.IsAscending)
					{
						IxtadorPointReadOnly oldBasePt = image.BasePoint;
						image.Rotate(3.1415927f, image.BasePoint.ToIxtadorPoint());
						IxtadorPointReadOnly newBasePt = image.BasePoint;
						float dxBasePt = oldBasePt.X - newBasePt.X;
						float dyBasePt = oldBasePt.Y - newBasePt.Y;
						image.ImageMagickImageData.Flop();
						image.Move(dxBasePt, dyBasePt);
					}
					// With polygon scanning enabled, the output colour depth is set to one bit per
					// pixel.
					if (this.createScanImageVM.ScanProject.ProjectSettings.PolygonScanningHeadSupportData != null)
					{
						if (this.createScanImageVM.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
						{
							properties.OutputImageColorDepth = WelveVex.ScanDevice.Base.OutputImageColorDepthStyle.OneBpp;
						}
					}
					// The energy profile is built from four fixed control points and stored with
					// the other image properties.
					ScanMaster.Data.Shapes.BezierCurveEnergyProfile energyProfile = new ScanMaster.Data.Shapes.BezierCurveEnergyProfile();
					energyProfile.SetEnergyProfile(new Collection<IxtadorPoint>
					{
						new IxtadorPoint(0f, 0f),
						new IxtadorPoint(60f, 0f),
						new IxtadorPoint(40f, 1f),
						new IxtadorPoint(100f, 1f)
					});
					properties.EnergyProfileOne = energyProfile;
					image.Extender.SetProperty("ImageProperties", properties);
				}
			}
			return image;
		}

		/// <summary>
		/// Renders one scan line into a 24-bit white bitmap with black strokes, sized from the
		/// row's boundary and the dpi; returns null when the bitmap cannot be allocated.
		/// </summary>
		private static Bitmap CreateBitmapOfPercImage(PercOptimizeAction.PercScanLine scanLine, IxtadorRectangle boundary, Unit unit, float scanDpi, int imageIndex, float mmUnitFactor, ref string notValidSize)
		{
			bool isAlright = false;
			Bitmap resultImage = null;
			notValidSize = string.Empty;
			List<IxtadorLine> lineList = scanLine.LineList;
			// Converts dpi into pixels per document unit. Example: 1000 dpi with
			// CustomUnitsPerInch 25.4 gives about 39.37, so a 10-unit-wide row becomes 394 pixels.
			float modifiedScanDpi = scanDpi / unit.CustomUnitsPerInch;
			// Column boundaries are cloned and their X and Y swapped, so the bitmap is laid out as
			// a horizontal row; DrawBasisLine swaps coordinates to match.
			if (scanLine.LineType == PercOptimizeAction.PercScanLineType.Vertical)
			{
				boundary = boundary.Clone();
				float y = boundary.UpperRightPoint.X;
				boundary.UpperRightPoint.X = boundary.UpperRightPoint.Y;
				boundary.UpperRightPoint.Y = y;
				y = boundary.LowerLeftPoint.X;
				boundary.LowerLeftPoint.X = boundary.LowerLeftPoint.Y;
				boundary.LowerLeftPoint.Y = y;
			}
			else if (scanLine.LineType == PercOptimizeAction.PercScanLineType.Angled && scanLine.LineList.Count > 0)
			{
				IxtadorLine firstLine = (IxtadorLine)scanLine.LineList[0].Clone();
				float dx = firstLine.EndPoint.X - firstLine.StartPoint.X;
				double angle = Math.Atan2((double)(firstLine.EndPoint.Y - firstLine.StartPoint.Y), (double)dx);
				firstLine.Rotate(-(float)angle, firstLine.StartPoint);
				boundary = boundary.Clone();
				firstLine.Boundary(boundary);
				scanLine = new PercOptimizeAction.PercScanLine(0f, firstLine);
				scanLine.LineType = PercOptimizeAction.PercScanLineType.Horizontal;
				lineList = scanLine.LineList;
			}
			// Line coordinates are drawn relative to this boundary centre.
			IxtadorPoint offsetPoint = new IxtadorPoint((boundary.UpperRightPoint.X + boundary.LowerLeftPoint.X) / 2f, (boundary.UpperRightPoint.Y + boundary.LowerLeftPoint.Y) / 2f);
			double modifiedImgHeight = (double)boundary.Height * (double)modifiedScanDpi;
			double modifiedImgWidth = (double)boundary.Width * (double)modifiedScanDpi;
			double integerImgHeight = modifiedImgHeight;
			int heightOfImage = (int)Math.Round(integerImgHeight);
			int widthOfImage = (int)Math.Round(modifiedImgWidth);
			// A zero extent, such as the height of a horizontal row, is replaced by imageIndex
			// pixels, and the output extent becomes imageIndex divided by the dpi in document
			// units.
			if (heightOfImage == 0)
			{
				heightOfImage = imageIndex;
			}
			if (widthOfImage == 0)
			{
				widthOfImage = imageIndex;
			}
			float outputImgHeight = (float)((heightOfImage == imageIndex) ? ((double)imageIndex / (double)modifiedScanDpi) : ((double)boundary.Height));
			float outputImgWidth = (float)((widthOfImage == imageIndex) ? ((double)imageIndex / (double)modifiedScanDpi) : ((double)boundary.Width));
			float oneOfThatOutputWidth = outputImgWidth / 2f;
			float oneOfThatOutputHeight = outputImgHeight / 2f;
			try
			{
				resultImage = new Bitmap(widthOfImage, heightOfImage, PixelFormat.Format24bppRgb);
			}
			catch (OutOfMemoryException)
			{
				notValidSize = $"0x{imageIndex:X4}";
				isAlright = true;
			}
			if (!isAlright)
			{
				// Nearest-neighbour interpolation and default smoothing are set before the lines
				// are drawn on the white background.
				System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(resultImage);
				g.Clear(System.Drawing.Color.White);
				g.SmoothingMode = SmoothingMode.Default;
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				PercOptimizeAction.RenderBasisLine(g, (float)modifiedScanDpi, imageIndex, lineList.GetEnumerator(), mmUnitFactor, oneOfThatOutputWidth, oneOfThatOutputHeight, offsetPoint, scanLine.LineType);
				g.Dispose();
			}
			return resultImage;
		}

		/// <summary>
		/// GDI+ prepends these transforms, so each point is translated by half the output size and
		/// then scaled with Y negated. An x from -w/2 to w/2 lands on pixels 0 to w times dpi; a y
		/// from h/2 down to -h/2 lands on rows 0 to h times dpi.
		/// </summary>
		private static void RenderBasisLine(System.Drawing.Graphics g, float modifiedScanDpi, int imageIndex, IEnumerator<IxtadorLine> lineListEmuerator, float mmUnitFactor, float widthOfBoundary, float heightOfBoundary, IxtadorPoint offsetPoint, PercOptimizeAction.PercScanLineType scanLineType)
		{
			g.ScaleTransform(modifiedScanDpi, -modifiedScanDpi);
			g.TranslateTransform(widthOfBoundary, -heightOfBoundary);
			System.Drawing.Color color = System.Drawing.Color.Black;
			// A pen width of imageIndex divided by dpi is imageIndex pixels after scaling, so the
			// default strokes are one pixel wide.
			Pen pen = new Pen(color, (float)imageIndex / modifiedScanDpi)
			{
				EndCap = LineCap.Flat,
				StartCap = LineCap.Flat
			};
			Brush brush = new SolidBrush(color);
			// Half the pen width in document units; DrawBasisLine shifts every stroke left by this
			// amount.
			float pixelSize = 0.5f * (float)imageIndex / modifiedScanDpi;
			while (lineListEmuerator.MoveNext())
			{
				PercOptimizeAction.DrawBasisLine(lineListEmuerator.Current, g, pen, brush, offsetPoint, modifiedScanDpi, modifiedScanDpi, mmUnitFactor, scanLineType, pixelSize);
			}
			brush.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// Column lines swap X and Y to match the swapped boundary; both branches draw the stroke
		/// half a pixel to the left of the line.
		/// </summary>
		private static void DrawBasisLine(IxtadorLine line, System.Drawing.Graphics g, Pen pen, Brush brush, IxtadorPoint offsetPoint, float horizontalScale, float verticalScale, float mmUnitFactor, PercOptimizeAction.PercScanLineType scanLineType, float pixelSize)
		{
			IxtadorLine basisLine = line;
			if (scanLineType == PercOptimizeAction.PercScanLineType.Vertical)
			{
				PointF start = PercOptimizeAction.CreatePntF(basisLine.StartPoint.Y, basisLine.StartPoint.X, offsetPoint);
				PointF end = PercOptimizeAction.CreatePntF(basisLine.EndPoint.Y, basisLine.EndPoint.X, offsetPoint);
				g.DrawLine(pen, start.X - pixelSize, start.Y, end.X - pixelSize, end.Y);
			}
			else
			{
				PointF start2 = PercOptimizeAction.CreatePntF(basisLine.StartPoint.X, basisLine.StartPoint.Y, offsetPoint);
				PointF end2 = PercOptimizeAction.CreatePntF(basisLine.EndPoint.X, basisLine.EndPoint.Y, offsetPoint);
				g.DrawLine(pen, start2.X - pixelSize, start2.Y, end2.X - pixelSize, end2.Y);
			}
		}

		/// <summary>
		/// Expresses a point relative to the boundary centre used by RenderBasisLine.
		/// </summary>
		private static PointF CreatePntF(float x, float y, IxtadorPoint offset)
		{
			return new PointF(x - offset.X, y - offset.Y);
		}

		/// <summary>
		/// Chooses which start-point coordinate keys a line: Y for rows, X for columns.
		/// </summary>
		private delegate float LinePositionGetter(IxtadorLine line);

		public enum PercScanLineType
		{
			Horizontal,
			Vertical,
			Angled
		}

		/// <summary>
		/// One row, column or angled line; the constructor always adds one line, so LineList starts
		/// non-empty.
		/// </summary>
		public class PercScanLine
		{
			/// <summary>
			/// The shared key: start Y for rows, start X for columns, and 0 for angled lines.
			/// </summary>
			public float Parameter;

			/// <summary>
			/// Copied from the organizer's direction; false makes CreateImageShape turn and mirror
			/// the image.
			/// </summary>
			public bool IsAscending;

			public PercOptimizeAction.PercScanLineType LineType;

			public List<IxtadorLine> LineList;

			public PercScanLine(float parameter, IxtadorLine line)
			{
				this.Parameter = parameter;
				this.LineList = new List<IxtadorLine>();
				this.LineList.Add(line);
				this.IsAscending = true;
				this.LineType = PercOptimizeAction.PercScanLineType.Horizontal;
			}
		}

		/// <summary>
		/// Sorts a row by start X and turns each line so it runs in the organizer's current
		/// direction.
		/// </summary>
		public class HorizontalScanLineOrganizer : PercOptimizeAction.ScanLineOrganizer
		{
			public HorizontalScanLineOrganizer(bool ascendingOrder)
			{
				this.AscendingOrder = ascendingOrder;
			}

			/// <summary>
			/// Ascending compares start X low to high, otherwise high to low; equal X gives 0.
			/// </summary>
			public override int Compare(IxtadorLine line0, IxtadorLine line1)
			{
				int result = 0;
				if (this.AscendingOrder)
				{
					if (line0.StartPoint.X < line1.StartPoint.X)
					{
						result = -1;
					}
					else if (line0.StartPoint.X > line1.StartPoint.X)
					{
						result = 1;
					}
				}
				else if (line0.StartPoint.X > line1.StartPoint.X)
				{
					result = -1;
				}
				else if (line0.StartPoint.X < line1.StartPoint.X)
				{
					result = 1;
				}
				return result;
			}

			/// <summary>
			/// Swaps endpoints in place when a line runs against the current direction; for
			/// example, ascending turns (5,0)-(2,0) into (2,0)-(5,0).
			/// </summary>
			public override void CheckAndArrangeLine(IxtadorLine line)
			{
				if (this.AscendingOrder)
				{
					if (line.StartPoint.X > line.EndPoint.X)
					{
						IxtadorPoint start = line.StartPoint;
						line.StartPoint = line.EndPoint;
						line.EndPoint = start;
					}
				}
				else if (line.StartPoint.X < line.EndPoint.X)
				{
					IxtadorPoint start2 = line.StartPoint;
					line.StartPoint = line.EndPoint;
					line.EndPoint = start2;
				}
			}
		}

		/// <summary>
		/// The column counterpart of HorizontalScanLineOrganizer, using Y in place of X.
		/// </summary>
		public class VerticalScanLineOrganizer : PercOptimizeAction.ScanLineOrganizer
		{
			public VerticalScanLineOrganizer(bool ascendingOrder)
			{
				this.AscendingOrder = ascendingOrder;
			}

			public override int Compare(IxtadorLine line0, IxtadorLine line1)
			{
				int result = 0;
				if (this.AscendingOrder)
				{
					if (line0.StartPoint.Y < line1.StartPoint.Y)
					{
						result = -1;
					}
					else if (line0.StartPoint.Y > line1.StartPoint.Y)
					{
						result = 1;
					}
				}
				else if (line0.StartPoint.Y > line1.StartPoint.Y)
				{
					result = -1;
				}
				else if (line0.StartPoint.Y < line1.StartPoint.Y)
				{
					result = 1;
				}
				return result;
			}

			public override void CheckAndArrangeLine(IxtadorLine line)
			{
				if (this.AscendingOrder)
				{
					if (line.StartPoint.Y > line.EndPoint.Y)
					{
						IxtadorPoint start = line.StartPoint;
						line.StartPoint = line.EndPoint;
						line.EndPoint = start;
					}
				}
				else if (line.StartPoint.Y < line.EndPoint.Y)
				{
					IxtadorPoint start2 = line.StartPoint;
					line.StartPoint = line.EndPoint;
					line.EndPoint = start2;
				}
			}
		}

		/// <summary>
		/// Base comparer whose direction flag is shared by sorting and endpoint arranging; its own
		/// Compare treats all lines as equal and CheckAndArrangeLine does nothing.
		/// </summary>
		public class ScanLineOrganizer : IComparer<IxtadorLine>
		{
			protected bool AscendingOrder;

			public ScanLineOrganizer()
			{
			}

			public bool IsAscending
			{
				get
				{
					return this.AscendingOrder;
				}
			}

			public virtual int Compare(IxtadorLine line0, IxtadorLine line1)
			{
				return 0;
			}

			public virtual void CheckAndArrangeLine(IxtadorLine line)
			{
			}

			/// <summary>
			/// Flipped after each row when serpentine is enabled, so consecutive rows alternate
			/// direction.
			/// </summary>
			public void SwitchDirection()
			{
				this.AscendingOrder = !this.AscendingOrder;
			}
		}
	}
}
