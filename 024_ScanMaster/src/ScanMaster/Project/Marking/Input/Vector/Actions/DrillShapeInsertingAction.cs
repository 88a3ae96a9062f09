/*
 * Inserts the holes of a drill file onto the design canvas as drill shapes. Initialize shows a
 * file dialog, reads the chosen file into a shape document and records its bounding box. It then
 * either places the shapes at once at their file coordinates scaled to canvas pixels, or pushes
 * point-getting child actions so the user clicks a location and then a size point, which is held
 * to the data's aspect ratio. Both paths build drill shapes from the document's dots, scale and
 * place them, attach drilling recipes from an optional name-mapping file, and add them to the
 * receiver under one undo token before raising ActionCompleted. mCurrentState tracks the click
 * sequence and is read by the completion handler, Draw and Terminate.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Newtonsoft.Json;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMaster.Designer.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Drill;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.License;
using A;

namespace ScanMaster.Project.Marking.Input.Vector.Actions
{
	/// <summary>
	/// Canvas action driven by the receiver: Initialize must run first, because it sets
	/// mActionReceiver, which almost every other member dereferences.
	/// </summary>
	internal class DrillShapeInsertingAction : IAction, IDisposable
	{
		/// <summary>
		/// The flag decides the placement path in Initialize: true inserts at the file's own
		/// coordinates with no clicks, false asks the user for a location and a size.
		/// </summary>
		public DrillShapeInsertingAction(bool allowSizeRatioChange)
		{
			this.mAllowSizeRatioChange = allowSizeRatioChange;
		}

		/// <summary>
		/// Custom accessors update the handler field with a compare-and-swap loop, so a concurrent
		/// add or remove that changes the field between the read and the swap makes the loop retry
		/// instead of losing a subscriber.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted
		{
			add
			{
				EventHandler<ActionResultEventArgs> eventHandler = this.mActionCompleted;
				EventHandler<ActionResultEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ActionResultEventArgs> eventHandler3 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.mActionCompleted, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler<ActionResultEventArgs> eventHandler = this.mActionCompleted;
				EventHandler<ActionResultEventArgs> eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler<ActionResultEventArgs> eventHandler3 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler<ActionResultEventArgs>>(ref this.mActionCompleted, eventHandler3, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		/// <summary>
		/// Runs when a child point-getting action ends; the child is popped from the receiver first
		/// so a replacement can be pushed cleanly. A terminated child changes nothing here, since
		/// Terminate does the cleanup.
		/// </summary>
		private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
		{
			this.mActionReceiver.RemoveAction(this.mPointGettingAction);
			if (!e.TerminationOccurred)
			{
				// First click: remember the corner, then chain a second point-getting action for
				// the size and advance the state, so the next completion takes the branch below.
				if (this.mCurrentState == DrillShapeInsertingAction.State.None)
				{
					this.mFirstPoint = this.mPointGettingAction.AcquiredPoint.Clone2D();
					this.mPointGettingAction = this.mActionReceiver.CreatePointGettingAction();
					this.mPointGettingAction.ActionCompleted += this.PointGettingAction_ActionCompleted;
					this.mPointGettingAction.Initialize(this.mActionReceiver);
					this.mPointGettingAction.Tooltip = MJJ.DrillShapeInsertingAction_SpecifySize;
					this.mActionReceiver.PushAction(this.mPointGettingAction);
					this.mCurrentState = DrillShapeInsertingAction.State.GotFirstLocration;
					return;
				}
				if (this.mCurrentState == DrillShapeInsertingAction.State.GotFirstLocration)
				{
					// The second point is constrained to the data's aspect ratio by
					// GetSecondPoint, the same call Draw uses, so the inserted shapes match the
					// previewed rectangle.
					IxtadorPoint ixtadorPoint = this.GetSecondPoint();
					// A size point equal to the first corner would give a zero rectangle, so the
					// else branch asks for the size point again and keeps the state at
					// GotFirstLocration.
					if (ixtadorPoint.X != this.mFirstPoint.X || ixtadorPoint.Y != this.mFirstPoint.Y)
					{
						float num = Math.Min(this.mFirstPoint.X, ixtadorPoint.X);
						float num2 = Math.Min(this.mFirstPoint.Y, ixtadorPoint.Y);
						float num3 = Math.Max(this.mFirstPoint.X, ixtadorPoint.X);
						float num4 = Math.Max(this.mFirstPoint.Y, ixtadorPoint.Y);
						List<DrillShape> list = new List<DrillShape>();
						IList<IxtadorLayer> splitedLayerList = DrillShapeInsertingAction.GenerateAndGetSplitedLayerList(this.mShapeDocumentOfDrillFile, this.mAcquiredData.AddPrefixOfLayerNameToShape, list);
						string text = this.mAcquiredData.EnableShapeNameMapping ? this.mAcquiredData.MappingFileName : string.Empty;
						this.PrepareDrillShape(list, num, num2, num3, num4, text);
						// Everything between issuing and returning this token (clearing the
						// selection and adding shapes or layers) is grouped as one undoable step.
						ActionToken actionToken = this.mActionReceiver.UndoRedoStack.IssueNewToken(this.mActionReceiver.CanvasId, EMJ.UndoRedoToken_VectorImageInsertingAction_DrillShapeInsert);
						this.mActionReceiver.ClearSelectedShapes();
						// A non-null list means the file's layers were grouped by name prefix, and
						// those groups are inserted as new layers; otherwise the drill shapes are
						// added directly and selected.
						if (splitedLayerList != null)
						{
							this.AddNewLayers(splitedLayerList);
						}
						else
						{
							this.mActionReceiver.AddNewShapes(list);
							this.mActionReceiver.AddToSelectedShapes(DrillShapeInsertingAction.ConvertDrillShapes(list));
						}
						this.mActionReceiver.UndoRedoStack.ReturnToken(actionToken);
						this.mActionReceiver.InvalidateView(InvalidateViewLevels.All);
						this.mCurrentState = DrillShapeInsertingAction.State.Completed;
						if (this.mActionCompleted != null)
						{
							this.mActionCompleted(this, new ActionResultEventArgs(false, true));
							return;
						}
					}
					else
					{
						this.mPointGettingAction = this.mActionReceiver.CreatePointGettingAction();
						this.mPointGettingAction.ActionCompleted += this.PointGettingAction_ActionCompleted;
						this.mPointGettingAction.Initialize(this.mActionReceiver);
						this.mActionReceiver.PushAction(this.mPointGettingAction);
					}
				}
			}
		}

		/// <summary>
		/// Returns the child action's current point, and while waiting for the size point moves one
		/// of its coordinates so the rectangle from mFirstPoint keeps the width-to-height ratio of
		/// the drill data. Example: data 10 wide and 5 high, first point (0,0), cursor (4,4):
		/// 10/5=2 is not below 4/4=1, so X becomes 0+4*10/5=8, giving an 8x4 rectangle. With cursor
		/// (10,2), 2 is below 10/2=5, so Y becomes 0+10*5/10=5.
		/// </summary>
		private IxtadorPoint GetSecondPoint()
		{
			IxtadorPoint ixtadorPoint = this.mPointGettingAction.AcquiredPoint.Clone2D();
			if (this.mCurrentState == DrillShapeInsertingAction.State.GotFirstLocration)
			{
				IxtadorPoint ixtadorPoint2 = new IxtadorPoint();
				IxtadorPoint ixtadorPoint3 = new IxtadorPoint();
				ixtadorPoint2.X = Math.Min(this.mFirstPoint.X, ixtadorPoint.X);
				ixtadorPoint2.Y = Math.Min(this.mFirstPoint.Y, ixtadorPoint.Y);
				ixtadorPoint3.X = Math.Max(this.mFirstPoint.X, ixtadorPoint.X);
				ixtadorPoint3.Y = Math.Max(this.mFirstPoint.Y, ixtadorPoint.Y);
				float num = 0f;
				float num2 = 0f;
				// Both boundary points are null until Initialize reads a bounding box; the ratio
				// then stays 0/0 and the X branch below applies.
				if (this.mDataBoundaryUpperRight != null && this.mDataBoundaryLowerLeft != null)
				{
					num = this.mDataBoundaryUpperRight.X - this.mDataBoundaryLowerLeft.X;
					num2 = this.mDataBoundaryUpperRight.Y - this.mDataBoundaryLowerLeft.Y;
				}
				// Data with no width (holes on a vertical line) pins X to the first corner so the
				// preview collapses to a vertical segment; zero height likewise pins Y.
				if (num == 0f)
				{
					ixtadorPoint.X = this.mFirstPoint.X;
				}
				else if (num2 == 0f)
				{
					ixtadorPoint.Y = this.mFirstPoint.Y;
				}
				else if (num / num2 < (ixtadorPoint3.X - ixtadorPoint2.X) / (ixtadorPoint3.Y - ixtadorPoint2.Y))
				{
					// Direction matters: dragging upward grows from the lower edge, dragging
					// downward from the upper edge, so the constrained edge stays on the cursor's
					// side of the first corner.
					if (ixtadorPoint.Y > this.mFirstPoint.Y)
					{
						ixtadorPoint.Y = ixtadorPoint2.Y + (ixtadorPoint3.X - ixtadorPoint2.X) * num2 / num;
					}
					else
					{
						ixtadorPoint.Y = ixtadorPoint3.Y - (ixtadorPoint3.X - ixtadorPoint2.X) * num2 / num;
					}
				}
				else if (ixtadorPoint.X > this.mFirstPoint.X)
				{
					ixtadorPoint.X = ixtadorPoint2.X + (ixtadorPoint3.Y - ixtadorPoint2.Y) * num / num2;
				}
				else
				{
					ixtadorPoint.X = ixtadorPoint3.X - (ixtadorPoint3.Y - ixtadorPoint2.Y) * num / num2;
				}
			}
			return ixtadorPoint;
		}

		/// <summary>
		/// Fills drillShapeList and returns layers to insert, or null. With per-layer creation off,
		/// or a single layer, every dot in the document becomes one unnamed drill shape and null is
		/// returned. With several layers, each layer becomes its own drill shape, and the grouped
		/// layers from the split are returned. A document with no layers and per-layer creation on
		/// adds nothing.
		/// </summary>
		private static IList<IxtadorLayer> GenerateAndGetSplitedLayerList(ShapeDocument shapeDocumentOfDrillFile, bool createLayerForEachDrillShape, IList<DrillShape> drillShapeList)
		{
			List<IxtadorLayer> list = null;
			if (!createLayerForEachDrillShape || shapeDocumentOfDrillFile.LayerList.Count == 1)
			{
				DrillShape drillShape = (DrillShape)ShapeFactory.CreateShape(DrillShape.DrillShapeType);
				foreach (IxtadorShape ixtadorShape in shapeDocumentOfDrillFile)
				{
					IxtadorDot ixtadorDot = ixtadorShape as IxtadorDot;
					if (ixtadorDot != null)
					{
						drillShape.AddPoint(ixtadorDot.X, ixtadorDot.Y, ixtadorDot.Z);
					}
				}
				drillShapeList.Add(drillShape);
			}
			else
			{
				if (shapeDocumentOfDrillFile.LayerList.Count > 0)
				{
					list = DrillShapeInsertingAction.SplitShapeDocument_InternalGetNotSplitedLayers(shapeDocumentOfDrillFile, drillShapeList);
				}
			}
			return list;
		}

		/// <summary>
		/// Used when no clicks are needed: each shape keeps its file position and size, multiplied
		/// by PixelsPerMilimeter. Example: at 10 pixels per millimeter, points spanning (2,3) to
		/// (7,5) give location (20,30), width 50 and height 20.
		/// </summary>
		private void PrepareDrillShapeAtOriginalLocation(IList<DrillShape> drillShapeList, string mappingFilePath)
		{
			float pixelsPerMilimeter = this.mAcquiredData.PixelsPerMilimeter;
			IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
			if (drillShapeList.Count > 0)
			{
				float offsetX = 0f;
				float offsetY = 0f;
				// The reference point is taken from the whole data boundary, already scaled to
				// pixels, and every shape is later moved by its negative, so that point of the
				// drawing lands on the canvas origin.
				if (this.mAcquiredData.AlignToReferencePosition)
				{
					IxtadorRectangle dataBoundary = new IxtadorRectangle(
						new IxtadorPoint(this.mDataBoundaryLowerLeft.X * pixelsPerMilimeter, this.mDataBoundaryLowerLeft.Y * pixelsPerMilimeter),
						new IxtadorPoint(this.mDataBoundaryUpperRight.X * pixelsPerMilimeter, this.mDataBoundaryUpperRight.Y * pixelsPerMilimeter));
					IxtadorPointReadOnly referencePoint = ShapeUtil.FindPointOfTheBoundary(ApplicationPreference.Instance.ShapeDefaultReferencePosition, dataBoundary);
					offsetX = -referencePoint.X;
					offsetY = -referencePoint.Y;
				}
				foreach (DrillShape drillShape in drillShapeList)
				{
					if (DrillShapeInsertingAction.GetDrillShapeDataBoundary(drillShape, ixtadorRectangle))
					{
						IxtadorPoint lowerLeft = ixtadorRectangle.LowerLeftPoint.Clone2D();
						IxtadorPoint upperRight = ixtadorRectangle.UpperRightPoint.Clone2D();
						// Shapes whose points all coincide (one hole) or that have no points keep
						// their factory location and size.
						if (upperRight.X != lowerLeft.X || upperRight.Y != lowerLeft.Y)
						{
							float width = (upperRight.X - lowerLeft.X) * pixelsPerMilimeter;
							float height = (upperRight.Y - lowerLeft.Y) * pixelsPerMilimeter;
							drillShape.SetOriginalDataBoundary(lowerLeft, upperRight);
							drillShape.SetLocation(lowerLeft.X * pixelsPerMilimeter, lowerLeft.Y * pixelsPerMilimeter, lowerLeft.Z * pixelsPerMilimeter);
							drillShape.Width = width;
							drillShape.Height = height;
							if (this.mAcquiredData.AlignToReferencePosition)
							{
								drillShape.Move(offsetX, offsetY);
							}
						}
					}
				}
				this.PostProcessDrillShape(drillShapeList, mappingFilePath);
			}
		}

		/// <summary>
		/// Places the drill shapes inside the user's rectangle (x0,y0)-(x1,y1) in canvas units. One
		/// shape fills the rectangle and keeps the whole data boundary as its original boundary.
		/// Several shapes are scaled and offset by their share of the document bounding box.
		/// </summary>
		private void PrepareDrillShape(IList<DrillShape> drillShapeList, float x0, float y0, float x1, float y1, string mappingFilePath)
		{
			IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
			ShapeDocument shapeDocumentOfDrillFile = this.mShapeDocumentOfDrillFile;
			float num = x1 - x0;
			float num2 = y1 - y0;
			float num3 = 0f;
			if (drillShapeList.Count == 1)
			{
				DrillShape drillShape = drillShapeList[0];
				drillShape.SetOriginalDataBoundary(this.mDataBoundaryLowerLeft, this.mDataBoundaryUpperRight);
				// The third coordinate of the location is always 0 here; the rectangle is
				// two-dimensional.
				drillShape.SetLocation(x0, y0, num3);
				drillShape.Width = num;
				drillShape.Height = num2;
			}
			else if (drillShapeList.Count > 0)
			{
				float num4 = 0f;
				float num5 = 0f;
				float num6 = 0f;
				float num7 = 0f;
				foreach (DrillShape drillShape2 in drillShapeList)
				{
					if (DrillShapeInsertingAction.GetDrillShapeDataBoundary(drillShape2, ixtadorRectangle))
					{
						IxtadorPoint ixtadorPoint = ixtadorRectangle.LowerLeftPoint.Clone2D();
						IxtadorPoint ixtadorPoint2 = ixtadorRectangle.UpperRightPoint.Clone2D();
						if (ixtadorPoint2.X != ixtadorPoint.X || ixtadorPoint2.Y != ixtadorPoint.Y)
						{
							// Example: document box x from 0 to 100, rectangle 50 wide at x0=10,
							// shape points x from 20 to 40: width 50*20/100=10, offset
							// 50*20/100=10, so the shape sits at x=20. Y is handled the same way
							// with heights.
							num4 = ixtadorPoint.X - shapeDocumentOfDrillFile.DocumentBoundingBox.LowerLeftPoint.X;
							num5 = ixtadorPoint.Y - shapeDocumentOfDrillFile.DocumentBoundingBox.LowerLeftPoint.Y;
							drillShape2.Width = num * ixtadorRectangle.Width / shapeDocumentOfDrillFile.DocumentBoundingBox.Width;
							drillShape2.Height = num2 * ixtadorRectangle.Height / shapeDocumentOfDrillFile.DocumentBoundingBox.Height;
							num6 = num * num4 / shapeDocumentOfDrillFile.DocumentBoundingBox.Width;
							num7 = num2 * num5 / shapeDocumentOfDrillFile.DocumentBoundingBox.Height;
							drillShape2.SetOriginalDataBoundary(ixtadorPoint, ixtadorPoint2);
							drillShape2.SetLocation(x0 + num6, y0 + num7, num3);
						}
					}
				}
			}
			this.PostProcessDrillShape(drillShapeList, mappingFilePath);
		}

		/// <summary>
		/// Attaches recipes after geometry is set. A mapping file switches on the multiple-recipe
		/// preference; without one each shape's own name is used as the recipe name.
		/// </summary>
		private void PostProcessDrillShape(IList<DrillShape> drillShapeList, string mappingFilePath)
		{
			bool flag = false;
			Dictionary<string, string> drillShapeMappingData = this.GetDrillShapeMappingData(mappingFilePath);
			if (drillShapeMappingData != null)
			{
				flag = ApplicationPreference.Instance.ImportIntoMultipleDrillShapes;
			}
			foreach (DrillShape drillShape in drillShapeList)
			{
				bool flag2 = false;
				string name = drillShape.GetName();
				if (!string.IsNullOrEmpty(name))
				{
					DrillingRecipe drillingRecipe = this.GenerateDrillingRecipe(name, flag, drillShapeMappingData);
					if (drillingRecipe != null)
					{
						flag2 = true;
						drillShape.UseDrillingRecipe = true;
						drillShape.DrillRecipeOfUseRecipeMode = drillingRecipe;
						drillShape.UsePassRecipesOfDrllRecipe = true;
					}
				}
				// Shapes with no name, or whose name yields no recipe, fall back to a manual
				// recipe with a jump-and-drill pattern and one pass named "Pass 1".
				if (!flag2)
				{
					drillShape.DrillRecipeOfManualMode.DrillPattern = new JumpAndDrillPattern();
					drillShape.DrillRecipeOfManualMode.AddPassRecipe(new JumpAndDrillPassRecipe
					{
						PassName = "Pass 1"
					});
				}
			}
		}

		private void AddNewLayers(IList<IxtadorLayer> splitedLayerList)
		{
			this.AddNewLayersTask(splitedLayerList);
		}

		/// <summary>
		/// Builds two new layers with names not used by the document's layers or by each other. The
		/// first gets each grouped shape renamed with its group name as a prefix; the second gets a
		/// clone of that shape moved by the group's offset converted to pixels. Both layers go to
		/// the receiver in one new shape document.
		/// </summary>
		private void AddNewLayersTask(IList<IxtadorLayer> splitedLayerList)
		{
			List<IxtadorLayer> list = new List<IxtadorLayer>();
			list.AddRange(this.mActionReceiver.Document.LayerList);
			List<IxtadorLayer> list2 = new List<IxtadorLayer>();
			string text = MJJ.DrillShapeInsertingAction_SplitedLayerForMappedShapeName;
			// The working list starts with the document's layers and gains each new layer as soon
			// as it is named, so the second name is also checked against the first.
			string text2 = this.GenerateUnduplicatedName(text, list);
			IxtadorLayer ixtadorLayer = new IxtadorLayer();
			ixtadorLayer.LayerName = text2;
			list.Add(ixtadorLayer);
			list2.Add(ixtadorLayer);
			string text3 = MJJ.DrillShapeInsertingAction_SplitedLayerForUnmappedShapeName;
			string text4 = this.GenerateUnduplicatedName(text3, list);
			IxtadorLayer ixtadorLayer2 = new IxtadorLayer();
			ixtadorLayer2.LayerName = text4;
			list.Add(ixtadorLayer2);
			list2.Add(ixtadorLayer2);
			float pixelsPerMilimeter = this.mAcquiredData.PixelsPerMilimeter;
			float num = 0f;
			float num2 = 0f;
			foreach (IxtadorLayer ixtadorLayer3 in splitedLayerList)
			{
				string layerName = ixtadorLayer3.LayerName;
				num = ixtadorLayer3.OffsetX * pixelsPerMilimeter;
				num2 = ixtadorLayer3.OffsetY * pixelsPerMilimeter;
				foreach (IxtadorShape ixtadorShape in ixtadorLayer3.ShapeList)
				{
					string text5 = ixtadorShape.GetName();
					if (!string.IsNullOrEmpty(layerName))
					{
						text5 = layerName + MJJ.DrillShapeInsertingAction_LayerNameAndShapeNameDelimeter + text5;
					}
					ixtadorShape.SetName(text5);
					// Rotate(0f) is applied to every shape before it is stored in the first layer;
					// the clone for the second layer is made afterwards.
					ixtadorShape.Rotate(0f);
					ixtadorLayer.ShapeList.Add(ixtadorShape);
					IxtadorShape ixtadorShape2 = ixtadorShape.Clone();
					ixtadorShape2.Move(num, num2);
					ixtadorLayer2.ShapeList.Add(ixtadorShape2);
				}
			}
			if (list2.Count > 0)
			{
				ShapeDocument shapeDocument = new ShapeDocument();
				// The fresh document's default layers are cleared so only the two new layers are
				// passed to AddNewShapes.
				shapeDocument.LayerList.Clear();
				foreach (IxtadorLayer ixtadorLayer4 in list2)
				{
					shapeDocument.LayerList.Add(ixtadorLayer4);
				}
				this.mActionReceiver.AddNewShapes(shapeDocument);
			}
		}

		/// <summary>
		/// Appends a counter starting at 2 until the name is free: if "Base" exists the result is
		/// "Base2", and if that exists too, "Base3".
		/// </summary>
		private string GenerateUnduplicatedName(string baseName, List<IxtadorLayer> layerList)
		{
			string text = baseName;
			int num = 1;
			while (this.ExistNameInList(text, layerList))
			{
				num++;
				text = baseName + num.ToString();
			}
			return text;
		}

		/// <summary>
		/// Exact, case-sensitive match on LayerName.
		/// </summary>
		private bool ExistNameInList(string name, List<IxtadorLayer> layerList)
		{
			return layerList.Find((IxtadorLayer l) => l.LayerName == name) != null;
		}

		/// <summary>
		/// Reads the mapping as JSON from the DrillPatterns folder under the profile folder,
		/// appending the mapping file extension to the given name. An empty name or a missing file
		/// returns null; a file whose mapping is empty returns an empty dictionary.
		/// </summary>
		private Dictionary<string, string> GetDrillShapeMappingData(string mappingFilePath)
		{
			Dictionary<string, string> dictionary = null;
			if (!string.IsNullOrEmpty(mappingFilePath))
			{
				string text = mappingFilePath + ScanMasterDesignerMessage.DrillShape_MappingFileExtension;
				string text2 = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, "DrillPatterns"), text);
				if (File.Exists(text2))
				{
					dictionary = new Dictionary<string, string>();
					DrillMappingData drillMappingData = JsonConvert.DeserializeObject<DrillMappingData>(File.ReadAllText(text2));
					foreach (KeyValuePair<string, string> keyValuePair in drillMappingData.MappingData)
					{
						dictionary = drillMappingData.MappingData;
					}
				}
			}
			return dictionary;
		}

		/// <summary>
		/// Chooses the recipe name for a shape and builds the recipe in the document's unit type.
		/// With multiple recipes the exact shape name is looked up first and the "*" entry is the
		/// fallback; a missing or empty value gives no recipe. Otherwise the shape name itself is
		/// the recipe name. The mapping is only read on the multiple-recipe path.
		/// </summary>
		private DrillingRecipe GenerateDrillingRecipe(string shapeName, bool importIntoMultipleRecipes, Dictionary<string, string> mappingData)
		{
			DrillingRecipe drillingRecipe = null;
			string text = string.Empty;
			if (!string.IsNullOrEmpty(shapeName))
			{
				if (importIntoMultipleRecipes)
				{
					if (mappingData.ContainsKey(shapeName))
					{
						string text2 = mappingData[shapeName];
						if (!string.IsNullOrEmpty(text2))
						{
							text = text2;
						}
					}
					if (string.IsNullOrEmpty(text))
					{
						string text3 = "*";
						if (mappingData.ContainsKey(text3))
						{
							string text4 = mappingData[text3];
							if (!string.IsNullOrEmpty(text4))
							{
								text = text4;
							}
						}
					}
				}
				else
				{
					text = shapeName;
				}
				if (!string.IsNullOrEmpty(text))
				{
					drillingRecipe = DrillShapePropertyUtil.GenerateDrillingRecipe(text, this.mActionReceiver.Document.Units.UnitType);
				}
			}
			return drillingRecipe;
		}

		/// <summary>
		/// Writes the X/Y extent of the shape's drill points into the caller's rectangle, ignoring
		/// Z, and returns true. With no points it returns false and leaves the rectangle unchanged,
		/// so callers must not read it then.
		/// </summary>
		private static bool GetDrillShapeDataBoundary(DrillShape drillShape, IxtadorRectangle boundary)
		{
			List<IxtadorPoint> list = new List<IxtadorPoint>();
			foreach (DrillPoint drillPoint in drillShape.DrillPointList)
			{
				list.Add(new IxtadorPoint(drillPoint.X, drillPoint.Y, drillPoint.Z));
			}
			if (list.Count > 0)
			{
				// Starting from the opposite float extremes lets the first point set all four
				// bounds.
				boundary.UpperRightPoint.X = float.MinValue;
				boundary.UpperRightPoint.Y = float.MinValue;
				boundary.LowerLeftPoint.X = float.MaxValue;
				boundary.LowerLeftPoint.Y = float.MaxValue;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].X < boundary.LowerLeftPoint.X)
					{
						boundary.LowerLeftPoint.X = list[i].X;
					}
					if (list[i].Y < boundary.LowerLeftPoint.Y)
					{
						boundary.LowerLeftPoint.Y = list[i].Y;
					}
					if (list[i].X > boundary.UpperRightPoint.X)
					{
						boundary.UpperRightPoint.X = list[i].X;
					}
					if (list[i].Y > boundary.UpperRightPoint.Y)
					{
						boundary.UpperRightPoint.Y = list[i].Y;
					}
				}
				return true;
			}
			return false;
		}

		private static IList<IxtadorShape> ConvertDrillShapes(IList<DrillShape> drillShapeList)
		{
			List<IxtadorShape> list = new List<IxtadorShape>();
			foreach (DrillShape drillShape in drillShapeList)
			{
				list.Add(drillShape);
			}
			return list;
		}

		/// <summary>
		/// Turns each layer of the document into a drill shape named after the last segment of its
		/// layer name, split on the separator character. The second-to-last segment names a group
		/// layer that collects those drill shapes. The group is created on first sight with that
		/// layer's offsets, and the segments before it are dropped. Returns null when no layer name
		/// contained the separator.
		/// </summary>
		private static List<IxtadorLayer> SplitShapeDocument_InternalGetNotSplitedLayers(ShapeDocument shapeDoc, IList<DrillShape> drillShapeList)
		{
			List<IxtadorLayer> list = new List<IxtadorLayer>();
			IxtadorLayer ixtadorLayer = null;
			foreach (IxtadorLayer ixtadorLayer2 in shapeDoc.LayerList)
			{
				ixtadorLayer = null;
				string text = ixtadorLayer2.LayerName;
				string[] array = ixtadorLayer2.LayerName.Split(new char[] { '\u001d' });
				if (array.Length > 1)
				{
					text = array[array.Length - 1];
					string layerNameWithoutPrefix = array[array.Length - 2];
					// ixtadorLayer is cleared for every layer and set only when a delimiter is
					// present. A layer without one is passed null.
					ixtadorLayer = list.Find((IxtadorLayer l) => l.LayerName == layerNameWithoutPrefix);
					if (ixtadorLayer == null)
					{
						ixtadorLayer = new IxtadorLayer();
						ixtadorLayer.LayerName = layerNameWithoutPrefix;
						ixtadorLayer.OffsetX = ixtadorLayer2.OffsetX;
						ixtadorLayer.OffsetY = ixtadorLayer2.OffsetY;
						list.Add(ixtadorLayer);
					}
				}
				DrillShapeInsertingAction.PrepareDrillShapeConsideringMultipleSplitedLayers(ixtadorLayer2.ShapeList, text, ixtadorLayer, drillShapeList);
			}
			if (list.Count == 0)
			{
				list = null;
			}
			return list;
		}

		/// <summary>
		/// Builds one drill shape named shapeName from the dots in the given shapes; any other
		/// shape type is skipped.
		/// </summary>
		private static DrillShape PrepareDrillShape_InternalCreateDrillShape(IList<IxtadorShape> ixtadorShapeList, string shapeName)
		{
			DrillShape drillShape = (DrillShape)ShapeFactory.CreateShape(DrillShape.DrillShapeType);
			drillShape.SetName(shapeName);
			foreach (IxtadorShape ixtadorShape in ixtadorShapeList)
			{
				IxtadorDot ixtadorDot = ixtadorShape as IxtadorDot;
				if (ixtadorDot != null)
				{
					drillShape.AddPoint(ixtadorDot.X, ixtadorDot.Y, ixtadorDot.Z);
				}
			}
			return drillShape;
		}

		/// <summary>
		/// The new shape always goes to drillShapeList, and also into multipleLayer when a group
		/// was found for its source layer.
		/// </summary>
		private static void PrepareDrillShapeConsideringMultipleSplitedLayers(IList<IxtadorShape> ixtadorShapeList, string shapeName, IxtadorLayer multipleLayer, IList<DrillShape> drillShapeList)
		{
			DrillShape drillShape = DrillShapeInsertingAction.PrepareDrillShape_InternalCreateDrillShape(ixtadorShapeList, shapeName);
			if (multipleLayer != null)
			{
				multipleLayer.ShapeList.Add(drillShape);
			}
			drillShapeList.Add(drillShape);
		}

		/// <summary>
		/// Preview for the size click: draws the rectangle the shapes would fill, using the same
		/// constrained point as the completion handler. MouseMove invalidates the view so this is
		/// redrawn as the cursor moves.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			if (this.mCurrentState == DrillShapeInsertingAction.State.GotFirstLocration)
			{
				IxtadorPoint secondPoint = this.GetSecondPoint();
				float x0 = Math.Min(this.mFirstPoint.X, secondPoint.X);
				float y0 = Math.Min(this.mFirstPoint.Y, secondPoint.Y);
				float x1 = Math.Max(this.mFirstPoint.X, secondPoint.X);
				float y1 = Math.Max(this.mFirstPoint.Y, secondPoint.Y);
				graphics.SetDrawingColor(this.mActionReceiver.Environment.EditingShapeColor);
				graphics.DrawRectangle(x0, y0, x1, y1);
			}
		}

		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// Builds the dialog filter as the combined entry followed by the per-type entries. The
		/// drill formats are added only when the DXF import feature is licensed; otherwise only the
		/// combined entry is returned. Trailing '|' and ';' left by the appended pieces are
		/// trimmed, and a '|' is put between the two parts only when per-type entries exist.
		/// </summary>
		public static string GetOpenFileFilter()
		{
			string filters = string.Empty;
			string allSupportedFilter = ScanMasterDesignerMessage.AllSupportedFilesOpenFilterName;
			string filesName = MJJ.DynamicUIData_General_FilesNameForFilter;
			if (FeatureManager.Allows(FeatureMatrix.Marking.ImportExport.ImportDxf))
			{
				filters += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.NCDrillFilesOpenFilterName, filesName);
				allSupportedFilter += ScanMasterDesignerMessage.DrdFilesOpenFilter;
				allSupportedFilter += ScanMasterDesignerMessage.DrlFilesOpenFilter;
				allSupportedFilter += ScanMasterDesignerMessage.TapFilesOpenFilter;
				filters += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.CsvDrillFilesOpenFilterName, filesName);
				allSupportedFilter += ScanMasterDesignerMessage.CsvFilesOpenFilter;
				allSupportedFilter += ScanMasterDesignerMessage.TxtFilesOpenFilter;
				filters += string.Format(CultureInfo.CurrentCulture, ScanMasterDesignerMessage.SADrillFilesOpenFilterName, filesName);
				allSupportedFilter += ScanMasterDesignerMessage.SADrillFilesOpenFilter;
			}
			filters = filters.TrimEnd(new char[] { '|' });
			allSupportedFilter = allSupportedFilter.TrimEnd(new char[] { ';' });
			if (!string.IsNullOrEmpty(filters))
			{
				filters = "|" + filters;
			}
			return allSupportedFilter + filters;
		}

		public void Initialize(IActionReceiver actReceiver)
		{
			this.mActionReceiver = actReceiver;
			// Right-to-left UI cultures get right-aligned, RTL message boxes for the errors below.
			MessageBoxOptions messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
				? (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading)
				: (MessageBoxOptions)0;
			this.mAcquiredData = new DrillFileOpeningData(MyFileOpenType.Drill, this.mActionReceiver.Document.Units);
			this.mAcquiredData.CanChangeLocation = this.mAllowSizeRatioChange;
			this.mAcquiredData.Title = MJJ.DrillShapeInsertingAction_OpenFileDialogCaption;
			this.mAcquiredData.Filter = DrillShapeInsertingAction.GetOpenFileFilter();
			// The combined entry comes first in the filter string built by GetOpenFileFilter.
			this.mAcquiredData.FilterIndex = 1;
			// Stays false on cancel, an unreadable file, an empty drawing or a zero-size drawing;
			// the block at the end then ends the action as terminated.
			bool actionStarted = false;
			if (this.mAcquiredData.ShowDialog() == DialogResult.OK)
			{
				DrillFileReader drillFileReader = new DrillFileReader();
				drillFileReader.DrillFileDataFormat = this.mAcquiredData.DrillFileDataFormat;
				this.mShapeDocumentOfDrillFile = drillFileReader.Read(this.mAcquiredData.FileName);
				if (this.mShapeDocumentOfDrillFile != null)
				{
					actionStarted = true;
					IxtadorRectangle documentBoundingBox = this.mShapeDocumentOfDrillFile.DocumentBoundingBox;
					if (documentBoundingBox != null)
					{
						this.mDataBoundaryLowerLeft = documentBoundingBox.LowerLeftPoint.Clone2D();
						this.mDataBoundaryUpperRight = documentBoundingBox.UpperRightPoint.Clone2D();
						// Only a box with no extent in both directions is rejected; zero width or
						// zero height alone is accepted and handled by GetSecondPoint.
						if (this.mDataBoundaryUpperRight.X != this.mDataBoundaryLowerLeft.X || this.mDataBoundaryUpperRight.Y != this.mDataBoundaryLowerLeft.Y)
						{
							if (this.mAllowSizeRatioChange)
							{
								List<DrillShape> list = new List<DrillShape>();
								IList<IxtadorLayer> splitedLayerList = DrillShapeInsertingAction.GenerateAndGetSplitedLayerList(this.mShapeDocumentOfDrillFile, this.mAcquiredData.AddPrefixOfLayerNameToShape, list);
								string mappingFilePath = this.mAcquiredData.EnableShapeNameMapping ? this.mAcquiredData.MappingFileName : string.Empty;
								this.PrepareDrillShapeAtOriginalLocation(list, mappingFilePath);
								ActionToken actionToken = this.mActionReceiver.UndoRedoStack.IssueNewToken(this.mActionReceiver.CanvasId, EMJ.UndoRedoToken_VectorImageInsertingAction_DrillShapeInsert);
								this.mActionReceiver.ClearSelectedShapes();
								if (splitedLayerList != null)
								{
									this.AddNewLayers(splitedLayerList);
								}
								else
								{
									this.mActionReceiver.AddNewShapes(list);
									this.mActionReceiver.AddToSelectedShapes(DrillShapeInsertingAction.ConvertDrillShapes(list));
								}
								this.mActionReceiver.UndoRedoStack.ReturnToken(actionToken);
								this.mActionReceiver.InvalidateView(InvalidateViewLevels.All);
								this.mCurrentState = DrillShapeInsertingAction.State.Completed;
								if (this.mActionCompleted != null)
								{
									this.mActionCompleted(this, new ActionResultEventArgs(false, true));
								}
							}
							else
							{
								this.mPointGettingAction = this.mActionReceiver.CreatePointGettingAction();
								this.mPointGettingAction.ActionCompleted += this.PointGettingAction_ActionCompleted;
								this.mPointGettingAction.Initialize(this.mActionReceiver);
								this.mPointGettingAction.Tooltip = MJJ.DrillShapeInsertingAction_SpecifyLocation;
								this.mActionReceiver.PushAction(this.mPointGettingAction);
								// None here means the pushed child is waiting for the location
								// click.
								this.mCurrentState = DrillShapeInsertingAction.State.None;
							}
						}
						else
						{
							MessageBox.Show(MJJ.ErrorMsg_DrillShapeInsertingAction_ZeroBoundaryDrawing, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageBoxOptions);
							actionStarted = false;
						}
					}
					else
					{
						MessageBox.Show(MJJ.ErrorMsg_DrillShapeInsertingAction_EmptyDrawing, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messageBoxOptions);
						actionStarted = false;
					}
				}
			}
			// Failure cleanup: dispose the dialog data, restore the selecting cursor, and report
			// termination without a result.
			if (!actionStarted)
			{
				this.mAcquiredData.Dispose();
				this.mActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
				if (this.mActionCompleted != null)
				{
					this.mActionCompleted(this, new ActionResultEventArgs(true, false));
				}
				this.mActionReceiver.InvalidateView(InvalidateViewLevels.All);
			}
		}

		/// <summary>
		/// Escape ends the action through Terminate, which also stops any pending point-getting
		/// child.
		/// </summary>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.KeyCode == Keys.Escape)
			{
				this.Terminate();
				keyEventArgs.Handled = true;
			}
		}

		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		/// <summary>
		/// Right-button presses are marked handled; other buttons are left unhandled.
		/// </summary>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			if (mouseEventArgs.Button == MouseButtons.Right)
			{
				mouseEventArgs.Handled = true;
			}
		}

		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			this.mActionReceiver.InvalidateView(InvalidateViewLevels.All);
			mouseEventArgs.Handled = true;
		}

		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// A child point-getting action is terminated while one of the two clicks is pending.
		/// ActionCompleted is raised with the termination flag whatever the state.
		/// </summary>
		public void Terminate()
		{
			if (this.mCurrentState == DrillShapeInsertingAction.State.None || this.mCurrentState == DrillShapeInsertingAction.State.GotFirstLocration)
			{
				this.mPointGettingAction.Terminate();
				this.mCurrentState = DrillShapeInsertingAction.State.Completed;
			}
			if (this.mActionCompleted != null)
			{
				this.mActionCompleted(this, new ActionResultEventArgs(true));
			}
		}

		void IDisposable.Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.isDisposed)
			{
				this.isDisposed = true;
			}
		}

		/// <summary>
		/// The child that supplies clicks; it is replaced for each click, and this action
		/// subscribes to its completion.
		/// </summary>
		private PointGettingAction mPointGettingAction;

		/// <summary>
		/// None waits for the location click, GotFirstLocration for the size click, and Completed
		/// ends the sequence; Draw and GetSecondPoint act only in GotFirstLocration.
		/// </summary>
		private DrillShapeInsertingAction.State mCurrentState;

		private IActionReceiver mActionReceiver;

		/// <summary>
		/// First corner of the placement rectangle, in canvas coordinates, set by the location
		/// click.
		/// </summary>
		private IxtadorPoint mFirstPoint;

		private bool mAllowSizeRatioChange;

		/// <summary>
		/// Corners of the drill document's bounding box in file units, set in Initialize. They give
		/// the aspect ratio for the size click and the original boundary of a single inserted
		/// shape.
		/// </summary>
		private IxtadorPoint mDataBoundaryUpperRight;

		private IxtadorPoint mDataBoundaryLowerLeft;

		private ShapeDocument mShapeDocumentOfDrillFile;

		/// <summary>
		/// Dialog settings and the user's choices: file, format, mapping file, layer-prefix option,
		/// pixel scale and alignment.
		/// </summary>
		private DrillFileOpeningData mAcquiredData;

		private EventHandler<ActionResultEventArgs> mActionCompleted;

		private bool isDisposed;

		/// <summary>
		/// Steps of the click sequence; the default None is also the state before Initialize runs.
		/// </summary>
		private enum State
		{
			None,
			GotFirstLocration,
			Completed
		}
	}
}
