/*
 * Lets the user import a vector drawing from a file and place it on the canvas as an interactive
 * action. Initialize shows an import dialog, reads the file into a temporary shape document and
 * measures its boundary. If the action was constructed with setsLocation true, the drawing is
 * inserted at once, scaled only for unit conversion. Otherwise two point-getting sub-actions are
 * pushed in turn: the first fixes a corner and the second fixes a rectangle locked to the
 * drawing's aspect ratio. InsertDocument then moves and scales the shapes, handles hatches and
 * tool mapping, and adds everything under one undo token. ActionCompleted is raised when insertion
 * finishes or on Terminate.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Writers.Logo;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer;

namespace A
{
	/// <summary>
	/// A class to handle the vector image inserting action.
	/// </summary>
	internal partial class VectorLogoInsertingAction : IAction, IDisposable
	{
		#region Members.

		/// <summary>
		/// Drives OnPointGettingActionCompleted, GetConstrainedPoint, Draw and Terminate; None
		/// means no point is being requested.
		/// </summary>
		private enum InsertionState
		{
			None,
			SpecifyingLocation, //Specifying the insertion point [by setting location].
			SpecifyingSize, //Specifying the size factors.
		}
		
		/// <summary>
		/// A new instance is created for each point request, and each one is wired to
		/// OnPointGettingActionCompleted before it is pushed.
		/// </summary>
		private PointGettingAction pointGettingAction;
		
		private InsertionState state;
		
		private IActionReceiver actionReceiver;

		/// <summary>
		/// Set from the first acquired point; it is the fixed corner of the rectangle the user
		/// drags out.
		/// </summary>
		private IxtadorPoint insertionPoint; //!< The insertion base point.
		
		private Unit imageUnits; //!< The unit for the vector image.
		
		private bool setsLocation; //!< Indicates whether the logo is inserted by setting the location.
		
		/// <summary>
		/// Copies of the boundary corners, assigned in Initialize, whose width-to-height ratio
		/// GetConstrainedPoint enforces; they stay null until a drawing has been read.
		/// </summary>
		private IxtadorPoint upperRightPoint; //!< The upper right point of the boundary.
		
		private IxtadorPoint lowerLeftPoint; //!< The lower left point of the boundary.
		
		/// <summary>
		/// Filled by ShapeUtil.Boundary in Initialize; its width and height are the divisors for
		/// the user-chosen scale factors.
		/// </summary>
		private IxtadorRectangle boundary;

		/// <summary>
		/// The shapes in this document are moved and scaled in place and then added to the canvas
		/// document.
		/// </summary>
		private ShapeDocument imageDocument; //!< The temporary document.

		private IScanProjectContext scanMaster;
		
		private string imageFileName;
		
		/// <summary>
		/// Cleared in Initialize unless the dialog's F flag is set, and passed to the tool-mapping
		/// calls in InsertDocument.
		/// </summary>
		private string mappingFileName;
		
		#endregion



		#region Members for the events.
		/// <summary>
		/// The ActionCompleted event.
		/// </summary>
		public event EventHandler<ActionResultEventArgs> ActionCompleted;
		#endregion
		
		#region Constructors.
		/// <summary>
		/// The constructor.
		/// </summary>
		public VectorLogoInsertingAction(bool setsLocation, IScanProjectContext scanMaster)
		{
			this.setsLocation = setsLocation;
			this.scanMaster = scanMaster;
			// Created up front because Initialize hands this instance to ShapeUtil.Boundary and
			// then reads its corners.
			this.boundary = new IxtadorRectangle();
		}
		#endregion
		
		#region Event handlers.
		/// <summary>
		/// Observes the PointGettingAction.ActionCompleted event.
		/// </summary>
		private void OnPointGettingActionCompleted(object sender, ActionResultEventArgs e)
		{
			// Removed whether the sub-action finished or was terminated, so it does not stay on
			// the receiver's action stack.
			actionReceiver.RemoveAction(this.pointGettingAction);
			
			if(!e.TerminationOccurred)
			{
				if (this.state == VectorLogoInsertingAction.InsertionState.SpecifyingLocation)
				{
					// The first point becomes the fixed corner; a fresh point-getting action then
					// asks for the opposite corner and the state moves on to sizing.
					this.insertionPoint = this.pointGettingAction.AcquiredPoint.Clone2D();
					
					this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
					this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingActionCompleted);
					this.pointGettingAction.Initialize(this.actionReceiver);
					this.pointGettingAction.Tooltip = MJJ.VectorImageInsertingAction_SpecifySize;
					this.actionReceiver.PushAction(this.pointGettingAction);
					
					this.state = VectorLogoInsertingAction.InsertionState.SpecifyingSize;
					
					return;
				}
				else if (this.state == VectorLogoInsertingAction.InsertionState.SpecifyingSize)
				{
					#region Get the current mouse position.
					// Uses the constrained point, not the raw one, so the inserted rectangle
					// matches the preview drawn in Draw.
					IxtadorPoint point = this.GetConstrainedPoint();
					#endregion

					#region Scale and move the shapes.
					bool inserted = false;
					
					#region Check if the two points define a valid rectangle region.
					// If both points are equal there is no rectangle, inserted stays false and the
					// second point is requested again.
					if ((point.X != this.insertionPoint.X) || (point.Y != this.insertionPoint.Y))
					{
						float left = System.Math.Min(this.insertionPoint.X, point.X);
						float bottom = System.Math.Min(this.insertionPoint.Y, point.Y);
						
						float right = System.Math.Max(this.insertionPoint.X, point.X);
						float top = System.Math.Max(this.insertionPoint.Y, point.Y);
						
						float width = right - left;
						float height = top - bottom;
						
						float boundaryHeight = this.boundary.Height;
						float boundaryWidth = this.boundary.Width;
						
						float scaleX = width/boundaryWidth;
						float scaleY = height/boundaryHeight;
						
						// At least one axis must have both a nonzero drag length and a nonzero
						// boundary length; the scale values computed just above are recomputed
						// below with guards.
						if (((height != 0.0f) && (boundaryHeight != 0.0f)) || ((boundaryWidth != 0.0f) && (width != 0.0f)))
						{
							#region Calculate the scale factor.
							// An axis with zero length keeps a factor of 1, e.g. a boundary of 10
							// by 5 dragged to 40 by 20 gives 4 and 4, while a drag of 0 by 20
							// gives 1 and 4.
							scaleX = (0.0f != boundaryWidth) && (0.0f != width) ? width / boundaryWidth : 1.0f;
							scaleY = (0.0f != boundaryHeight) && (0.0f != height) ? height / boundaryHeight : 1.0f;
							#endregion
							
							if ((scaleX != 0.0f) && (scaleY != 0.0f))
							{
								#region Enlarge or shrink the shapes.
								inserted = true;
								
								// Shapes are moved first so the boundary's lower-left corner lands
								// on the rectangle's lower-left corner, e.g. corner (2,3) to left
								// 10, bottom 20 gives offset (8,17); scaling then uses that corner
								// as the base point, so it stays fixed.
								float offsetX = left - this.boundary.LowerLeftPoint.X;
								float offsetY = bottom - this.boundary.LowerLeftPoint.Y;
								
								#region Calculate the zoom factor.
								Unit documentUnits = this.actionReceiver.Document.Units;
								// Ratio of document units to image units per inch, e.g. 100
								// document units and 10 image units per inch give a zoom of 10.
								float zoom = documentUnits.CustomUnitsPerInch/this.imageUnits.CustomUnitsPerInch;

								// For a metric image whose unit name is "mil" placed into an inch
								// document, the factor is further divided by the document's units
								// per inch; Initialize applies the same rule.
								if (this.imageUnits.UnitType == UnitType.Metric)
								{
									if (this.imageUnits.UnitName == "mil")
									{
										documentUnits = this.actionReceiver.Document.Units;
										
										if (documentUnits.UnitType == UnitType.Inch)
										{
											zoom *= (1.0f/documentUnits.CustomUnitsPerInch);
										}
									}
								}
								#endregion

								#region Scale the shapes.
								IxtadorPoint basePoint = new IxtadorPoint(left, bottom);
								
								// The zoom reaches only the hatch-specific call inside the
								// five-argument ScaleShape; the geometry itself is scaled by
								// scaleX and scaleY around basePoint.
								InsertDocument(this.imageDocument, zoom, scaleX, scaleY, basePoint, offsetX, offsetY, true);
								#endregion
								#endregion
							}
						}
					}
					#endregion

					// The state stays SpecifyingSize, so the next completed point is handled by
					// the sizing branch again; this retry sets no tooltip.
					if (!inserted)
					{
						#region Get second point of the inserting region again.
						this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
						this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingActionCompleted);
						this.pointGettingAction.Initialize(this.actionReceiver);
						this.actionReceiver.PushAction(this.pointGettingAction);

						#endregion
					}
					#endregion
				}
			}
		}
		#endregion

		#region Method (shape processing).
		/// <summary>
		/// Collects the document's shapes whose flags have neither the Text nor the BarCode bit
		/// into a new group, giving each one default extender properties first.
		/// </summary>
		private IxtadorGroup CreateGroup(ShapeDocument document)
		{
			IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

			System.Collections.Generic.IEnumerator<IxtadorShape> enumerator = document.GetEnumerator();
			
			List<IxtadorShape> shapes = new List<IxtadorShape>();
			
			// The project's maximum segmentation error is stored in the project default unit and
			// converted to document units before use.
			float segmentationError = Unit.ConvertToUnits(this.scanMaster.ScanProject.ProjectSettings.DefaultUnit, this.actionReceiver.Document.Units, this.scanMaster.ScanProject.ProjectSettings.MaximumSegmentationError);
			
			#region Copy the shapes to a new group.
			while (enumerator.MoveNext())
			{
				IxtadorShape shape = enumerator.Current;
				
				if ((shape.ShapeFlag & (IxtadorShapeFlag.Text | IxtadorShapeFlag.BarCode)) <= IxtadorShapeFlag.None)
				{
					#region Assign the extender properties.
					LaserPropertiesUtilityFunctions.SetDefaultExtenderProperties(shape, segmentationError);
					#endregion

					shapes.Add(shape);
				}
			}
			#endregion

			group.AddShapes(shapes);

			return group;
		}

		/// <summary>
		/// In the sizing state, extends the shorter side of the dragged rectangle so that it takes
		/// the drawing's aspect ratio. With a boundary of 10 by 5, an insertion point of (0,0) and
		/// a cursor at (8,8), the ratio 2 is not below 1, so X becomes 0+8*10/5=16, giving 16 by 8.
		/// A cursor at (8,2) has ratio 4, so Y becomes 8*5/10=4, giving 8 by 4. In any other state
		/// the acquired point is returned unchanged.
		/// </summary>
		private IxtadorPoint GetConstrainedPoint()
		{
			IxtadorPoint point = this.pointGettingAction.AcquiredPoint.Clone2D();

			if (this.state == VectorLogoInsertingAction.InsertionState.SpecifyingSize)
			{
				#region Get the boundary of the inserting region.
				IxtadorPoint minimum;
				IxtadorPoint maximum = null;

				minimum = new IxtadorPoint();
				maximum = new IxtadorPoint();

				minimum.X = System.Math.Min(this.insertionPoint.X, point.X);
				minimum.Y = System.Math.Min(this.insertionPoint.Y, point.Y);
				maximum.X = System.Math.Max(this.insertionPoint.X, point.X);
				maximum.Y = System.Math.Max(this.insertionPoint.Y, point.Y);
				#endregion

				#region Move the second point, considering the ratio.
				float dx = 0.0f, dy = 0.0f;
				
				if (null != this.upperRightPoint && null != this.lowerLeftPoint)
				{
					#region Get the direction vector of the rectangle of the document.
					dx = this.upperRightPoint.X - this.lowerLeftPoint.X;
					dy = this.upperRightPoint.Y - this.lowerLeftPoint.Y;
					#endregion
				}
				
				// A zero-width drawing pins X to the insertion point, so the rectangle has zero
				// width and the sizing branch falls back to a factor of 1 on that axis.
				if (dx == 0.0f)
				{
					point.X = this.insertionPoint.X;
				}
				else if (dy == 0.0f)
				{
					point.Y = this.insertionPoint.Y;
				}
				else if (dx/dy < (maximum.X - minimum.X) / (maximum.Y - minimum.Y))
				{
					if (point.Y > this.insertionPoint.Y)
					{
						point.Y = minimum.Y + (maximum.X - minimum.X) * dy / dx;
					}
					else
					{
						point.Y = maximum.Y - (maximum.X - minimum.X) * dy / dx;
					}
				}
				else
				{
					if (point.X > this.insertionPoint.X)
					{
						point.X = minimum.X + (maximum.Y - minimum.Y) * dx / dy;
					}
					else
					{
						point.X = maximum.X - (maximum.Y - minimum.Y) * dx / dy;
					}
				}
				#endregion
			}

			return point;
		}

		/// <summary>
		/// Used by both insertion paths. With movesShapes true and a base point, each shape is
		/// offset and then scaled per axis; otherwise each is scaled uniformly by scale. Afterwards
		/// hatches and tool mapping are processed, layers renamed, shapes added and selected, the
		/// state reset and ActionCompleted raised without termination.
		/// </summary>
		private void InsertDocument(ShapeDocument document, float scale, float scaleX, float scaleY, IxtadorPoint basePoint, float offsetX, float offsetY, bool movesShapes)
		{
			List<IxtadorShape> shapes = new List<IxtadorShape>();

			System.Collections.Generic.IEnumerator<IxtadorShape> enumerator = document.GetEnumerator();
			
			float segmentationError = Unit.ConvertToUnits(this.scanMaster.ScanProject.ProjectSettings.DefaultUnit, this.actionReceiver.Document.Units, this.scanMaster.ScanProject.ProjectSettings.MaximumSegmentationError);
			
			#region Hatch shape list.
			IList<IxtadorHatch> hatches = new List<IxtadorHatch>();
			#endregion

			#region Move and Scale the shapes.
			// Initialize passes a null base point, which selects the uniform-scale branch below
			// with no move.
			if(movesShapes && (null != basePoint))
			{
				while (enumerator.MoveNext())
				{
					IxtadorShape shape = enumerator.Current;
					
					// For associative path text the path is moved instead of the text itself, and
					// the text's loaded data is invalidated before scaling.
					if(shape.ShapeType == IxtadorShapeType.Text)
					{
						if (!((IxtadorPathText)shape).Associativity)
						{
							shape.Move(offsetX, offsetY);
							
							ScaleShape(shape, scale, scaleX, scaleY, basePoint);
							
							this.CollectShape(shape, shapes, hatches, segmentationError);
						}
						else
						{
							((IxtadorPathText)shape).Path.Move(offsetX, offsetY);
							((IxtadorPathText)shape).InvalidateLoadedData();
							
							ScaleShape(shape, scale, scaleX, scaleY, basePoint);
							
							this.CollectShape(shape, shapes, hatches, segmentationError);
						}
					}
					else
					{
						shape.Move(offsetX, offsetY);
						
						ScaleShape(shape, scale, scaleX, scaleY, basePoint);
						
						this.CollectShape(shape, shapes, hatches, segmentationError);
					}
				}
			}
			else
			{
				while (enumerator.MoveNext())
				{
					IxtadorShape shape = enumerator.Current;

					ScaleShape(shape, scale);

					this.CollectShape(shape, shapes, hatches, segmentationError);
				}
			}
			#endregion

			#region Get 3D Logo properties.
			bool is3DLogo = GBK.fdo(this.imageFileName);
			#endregion

			#region Combine hatch shapes.
			// The hatches gathered by CollectShape go through this call twice: here with the 3D
			// result and true, and again after tool mapping with both flags false.
			GBK.A(hatches, document, is3DLogo, true, this.actionReceiver, shapes, segmentationError);
			#endregion

			#region Clip shapes from a text.
			LaserToolMapMode mapMode = LaserToolMapMode.Neither;
			// mapMode starts as Neither and, being passed by ref, can be changed by the call; the
			// returned map and mode feed both mapping steps below.
			Dictionary<string, LaserToolMapDetails> toolMap = NXJ.A(this.mappingFileName, ref mapMode);
			
			IList<IxtadorHatch> mappedHatches = CreateMappedHatches(document, toolMap, mapMode);

			// Mapped hatches join the shape list so they are selected together with the rest, and
			// they get their hatch associations after being added.
			shapes.AddRange(mappedHatches);
			#endregion

			#region Clip shapes from a 3D group.
			this.ApplyToolMapping(document, toolMap, mapMode);
			#endregion
			
			#region Notch hatch shapes.
			GBK.A(hatches, document, false, false, this.actionReceiver, shapes, segmentationError);
			#endregion

			#region Change name of layers that have a name of layer already exists.
			// Runs before AddNewShapes so that the incoming layers are named before they join the
			// canvas document.
			this.RenameDuplicateLayers(document);
			#endregion

			#region Insert the generated shapes.
			// The token is issued before and returned after the additions and associations,
			// bracketing them for the undo stack.
			ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, EMJ.UndoRedoToken_VectorImageInsertingAction_LogoInsert);
			
			this.actionReceiver.AddNewShapes(document);

			this.AddHatchAssociations(mappedHatches);
			
			if (this.imageFileName != null)
			{
				// Path-text associations are created only for files whose extension equals this
				// drawing-file constant.
				if (Path.GetExtension(this.imageFileName) == ScanMasterDesignerMessage.SynradWinMakProDrawingsFileExtension)
				{
					this.AddPathTextAssociations(document);
				}
			}
			
			this.actionReceiver.UndoRedoStack.ReturnToken(token);
			#endregion

			this.actionReceiver.InvalidateView(InvalidateViewLevels.Viewport);

			#region Select the inserted shapes.
			// Replaces the current selection with the collected shapes, which excludes empty
			// groups.
			this.actionReceiver.ClearSelectedShapes();
			this.actionReceiver.AddToSelectedShapes(shapes);
			#endregion
			
			// Reset so that a later Terminate does not try to end a point-getting action that has
			// already been removed.
			this.state = VectorLogoInsertingAction.InsertionState.None;
			
			if(this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(false, false));
			}
		}
		
		/// <summary>
		/// Adds shape associations for paths of the texts.
		/// </summary>
		/// <param name="document">The inserted document.</param>
		private void AddPathTextAssociations(ShapeDocument document)
		{
			// Two passes keep the handlers and the texts in matching order, so index i pairs each
			// path with its own handler in the loop below.
			var enumerator = document.GetEnumerator();
			
			IList<IxtadorPathText> texts = new List<IxtadorPathText>();
			IList<IShapeAssociationHandler> handlers = new List<IShapeAssociationHandler>();
			
			while (enumerator.MoveNext())
			{
				var shape = enumerator.Current;
				
				if (shape.ShapeType == IxtadorShapeType.Text)
				{
					#region Make path group from text.
					IxtadorPathText text = shape as IxtadorPathText;
					
					IShapeAssociationHandler handler = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.PathText, this.actionReceiver.Document);
					handler.Initialize(text, text.Path);
					
					texts.Add(text);
					handlers.Add(handler);
					#endregion
				}
			}
			
			#region Insert the paths and add the shape associations.
			for(int i = 0;i < texts.Count;i += 1)
			{
				List<IxtadorShape> paths = new List<IxtadorShape>();
				
				paths.Add(texts[i].Path);
				
				// Each text's path is inserted in relation to its text, then registered with the
				// handler that links it back to that text.
				this.actionReceiver.InsertShapes(texts[i], paths);
				this.actionReceiver.AddShapeAssociation(texts[i].Path, handlers[i]);
			}
			#endregion
		}
		
		/// <summary>
		/// Processes a shape before inserting a document into a document.
		/// </summary>
		/// <param name="shape">Target shape.</param>
		/// <param name="shapes">Shape list.</param>
		/// <param name="hatches">Hatch shape list.</param>
		/// <param name="segmentationError">The maximum segmentation error in document units.</param>
		private void CollectShape(IxtadorShape shape, IList<IxtadorShape> shapes, IList<IxtadorHatch> hatches, float segmentationError)
		{
			#region Assign the extender properties.
			// Extender properties are set on every shape, including empty groups that are left out
			// of the list.
			LaserPropertiesUtilityFunctions.SetDefaultExtenderProperties(shape, segmentationError);
			#endregion
			
			bool addsShape = true;

			// Hatches go into both lists, since they are later processed as hatches and also
			// selected as shapes.
			if (shape.ShapeType == IxtadorShapeType.Hatch)
			{
				IxtadorHatch hatch = shape as IxtadorHatch;

				hatches.Add(hatch);
			}
			else if(shape.ShapeType == IxtadorShapeType.Group)
			{
				addsShape = (shape as IxtadorGroup).ShapeList.Count > 0;
			}

			if (addsShape)
			{
				shapes.Add(shape);
			}
		}
		
		/// <summary>
		/// Uniform scaling for the unpositioned insert; for text the path, the text geometry and
		/// StartOffset are all scaled, e.g. an offset of 2 at scale 10 becomes 20.
		/// </summary>
		private static void ScaleShape(IxtadorShape shape, float scale)
		{
			if (shape.ShapeType == IxtadorShapeType.Text)
			{
				IxtadorShape path = ((IxtadorPathText)shape).Path;
				
				if (null != path)
				{
					path.Scale(scale);
				}

				ShapeGeometryUtil.ScalePathText((IxtadorPathText)shape, scale);
				RXJ.B(shape, scale);
				((IxtadorPathText)shape).StartOffset = ((IxtadorPathText)shape).StartOffset*scale;
			}
			else
			{
				shape.Scale(scale);
			}
			
			if(shape.ShapeType == IxtadorShapeType.Hatch)
			{
				RXJ.A(shape as IxtadorHatch, scale);
				
				(shape as IxtadorHatch).InvalidateLoadedData();
			}
		}

		/// <summary>
		/// Per-axis scaling about basePoint; text geometry and StartOffset use only scaleX, and the
		/// hatch call receives the unit zoom rather than scaleX or scaleY.
		/// </summary>
		private static void ScaleShape(IxtadorShape shape, float scale, float scaleX, float scaleY, IxtadorPoint basePoint)
		{
			if (shape.ShapeType == IxtadorShapeType.Text)
			{
				IxtadorShape path = ((IxtadorPathText)shape).Path;
				
				if (null != path)
				{
					path.Scale(scaleX, scaleY, basePoint);
				}

				ShapeGeometryUtil.ScalePathText((IxtadorPathText)shape, scaleX);
				((IxtadorPathText)shape).StartOffset = ((IxtadorPathText)shape).StartOffset*scaleX;
			}
			else
			{
				shape.Scale(scaleX, scaleY, basePoint);
			}
			
			if(shape.ShapeType == IxtadorShapeType.Hatch)
			{
				RXJ.A(shape as IxtadorHatch, scale);
				
				(shape as IxtadorHatch).InvalidateLoadedData();
			}
		}
		
		/// <summary>
		/// Gives each incoming layer a name that differs, ignoring case, from every canvas layer
		/// and from every incoming layer already processed. A clash appends the separator and the
		/// first free number: with "Cut" and "Cut" plus separator plus "1" present, an incoming
		/// "cut" becomes "cut" plus separator plus "2".
		/// </summary>
		private void RenameDuplicateLayers(ShapeDocument document)
		{
			#region Make a list of layers for the board.
			var layerNames = new List<string>();
			
			var layerEnumerator = this.actionReceiver.Document.LayerList.GetEnumerator();
			
			while(layerEnumerator.MoveNext())
			{
				var layer = layerEnumerator.Current;
				
				layerNames.Add(layer.LayerName);
			}
			#endregion

			#region Set the layer name obtain a new name in the board.
			for (int layerIndex = 0;layerIndex < document.LayerList.Count;layerIndex += 1)
			{
				string layerName = document.LayerList[layerIndex].LayerName;
				
				string newName = layerName;

				bool exists = false;

				for (int nameIndex = 0; nameIndex < layerNames.Count; nameIndex += 1)
				{
					if(layerNames[nameIndex].Equals(layerName, StringComparison.OrdinalIgnoreCase))
					{
						exists = true;

						break;
					}
				}
				
				#region Let the layer have a new name.
				if (exists)
				{
					#region Find a new layer name that is not existing yet.
					int number = 1;

					// Each hit bumps the number and rescans the whole list; the loop ends because
					// the list is finite.
					while (true)
					{
						bool found = false;

						newName = layerName
							+ ScannerDataConst.LogoUnderlineCharactor
							+ number.ToString(CultureInfo.CurrentCulture);

						var nameEnumerator = layerNames.GetEnumerator();
						while (nameEnumerator.MoveNext())
						{
							if (nameEnumerator.Current.Equals(newName, StringComparison.OrdinalIgnoreCase))
							{
								number += 1;
								found = true;

								break;
							}
						}
						
						if (!found)
						{
							document.LayerList[layerIndex].LayerName = newName;

							break;
						}
					}
					#endregion
				}
				#endregion
				
				// Every final name, renamed or not, is recorded, so two incoming layers that share
				// a name get distinct names too.
				layerNames.Add(newName);
			}
			#endregion
		}
		
		/// <summary>
		/// Applies the mapping file's tool settings to the document, then variable laser colors to
		/// the image document, which is the same object in the only call from InsertDocument.
		/// </summary>
		private void ApplyToolMapping(ShapeDocument document, Dictionary<string, LaserToolMapDetails> toolMap, LaserToolMapMode mapMode)
		{
			NXJ.A(document, this.mappingFileName, toolMap, mapMode, this.actionReceiver.Document.Units, this.scanMaster);

			LaserProperties laserProperties = null;

			LaserVariableColorHelper.ApplyVariableColors(this.imageDocument, laserProperties, this.scanMaster);
		}
		
		private IList<IxtadorHatch> CreateMappedHatches(ShapeDocument document, Dictionary<string, LaserToolMapDetails> toolMap, LaserToolMapMode mapMode)
		{
			return NXJ.fbp(document, this.mappingFileName, toolMap, mapMode, this.actionReceiver.Document.Units, this.scanMaster);
		}
		
		/// <summary>
		/// A null list is ignored. Each hatch is made non-associative and gets one hatch handler
		/// per boundary shape, registered on that boundary shape.
		/// </summary>
		private void AddHatchAssociations(IList<IxtadorHatch> hatches)
		{
			if (null != hatches)
			{
				foreach (IxtadorHatch hatch in hatches)
				{
					hatch.Associativity = false;

					foreach (IxtadorShape boundaryShape in hatch.BoundaryShapeList)
					{
						IShapeAssociationHandler handler = ShapeFactory.GetAssociationHandler(IxtadorAssociationHandlerType.Hatch, this.actionReceiver.Document);
						handler.Initialize(hatch, boundaryShape);
						
						this.actionReceiver.AddShapeAssociation(boundaryShape, handler);
					}
				}
			}
		}
		#endregion

		#region Methods implementing the IAction interface.
		/// <summary>
		/// The Draw event.
		/// </summary>
		public void Draw(IShapeDraw graphics)
		{
			// Previews only while sizing, using the same constrained point as the final insertion
			// so the outline matches the result.
			if (this.state == VectorLogoInsertingAction.InsertionState.SpecifyingSize)
			{
				#region Get the boundary of the inserting region.
				IxtadorPoint point = this.GetConstrainedPoint();
				
				float left = System.Math.Min(this.insertionPoint.X, point.X);
				float bottom = System.Math.Min(this.insertionPoint.Y, point.Y);
				
				float right = System.Math.Max(this.insertionPoint.X, point.X);
				float top = System.Math.Max(this.insertionPoint.Y, point.Y);
				#endregion

				#region Draw the temporary rectangle.
				graphics.SetDrawingColor(this.actionReceiver.Environment.EditingShapeColor);
				graphics.DrawRectangle(left, bottom, right, top);
				#endregion
			}
		}

		/// <summary>
		/// The AppendToContextMenu event.
		/// </summary>
		/// <param name="menus"></param>
		public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
		{
		}

		/// <summary>
		/// The Initialize event.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver)
		{		
			// Returns through one of three outcomes: an immediate insert, an error message, or a
			// pushed point-getting action. Cancelling the dialog or getting no document leaves
			// skipsCompletion false and the state None, so ActionCompleted is raised at the end.
			this.actionReceiver = actReceiver;

			#region Get options.
			// Message boxes use right-to-left reading and alignment when the current UI culture is
			// right-to-left.
			MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
			#endregion
			
			EWJ dialog = new EWJ(MyFileOpenType.Logo_SIN, this.actionReceiver.Document.Units);
			
			#region Show open file dialog and get selected file name.
			((ZVJ)dialog).C = ShapeGeometryUtil.GetImportFileFilter(true, false);
			((ZVJ)dialog).E = 1;
			
			// Set to true once the outcome has been handled here, either by inserting
			// (InsertDocument already raised ActionCompleted) or by showing a message box.
			bool skipsCompletion = false;
			
			if (dialog.fak() == DialogResult.OK)
			{
				GBK reader = new GBK(((ZVJ)dialog).C, false, false, dialog.C);
				
				#region Store the vector image's file name.
				this.imageFileName = ((ZVJ)dialog).C;
				#endregion
				
				#region Set the vector image order file name if the user uses it.
				if (dialog.F)
				{
					this.mappingFileName = dialog.MappingFileName;
				}
				else
				{
					this.mappingFileName = String.Empty;
				}
				#endregion
				
				#region Process the vector image.
				LaserProperties laserProperties = new LaserProperties();
				
				this.imageDocument = reader.A(ref laserProperties);

				if (null != this.imageDocument)
				{
					skipsCompletion = false;
					
					#region Check the vector image's unit.
					this.imageUnits = this.imageDocument.Units;
					#endregion

					#region Register a WriterSettingRequesting event handler for the LogoCbnWriter.
					new LogoCbnWriter().WriterSettingRequesting += new EventHandler<WriterSettingRequestingEventArgs>(this.C);
					#endregion
					
					#region Get the boundary of the vector image.
					this.lowerLeftPoint = new IxtadorPoint();
					this.upperRightPoint = new IxtadorPoint();
					
					// A false result from ShapeUtil.Boundary shows the empty-drawing message; a
					// boundary whose corners coincide shows the zero-boundary message.
					if ((ShapeUtil.Boundary(this.imageDocument, this.boundary)) && (null != this.upperRightPoint) && (null != this.lowerLeftPoint))
					{
						this.lowerLeftPoint = this.boundary.LowerLeftPoint;
						this.upperRightPoint = this.boundary.UpperRightPoint;

						if ((this.upperRightPoint.X != this.lowerLeftPoint.X) || (this.upperRightPoint.Y != this.lowerLeftPoint.Y))
						{
							#region If the document does not have a valid boundary, additional checking will be bypassed.
							if (this.setsLocation)
							{
								#region Get the scale factor.
								// Same unit factor as in the sizing path, applied here uniformly
								// with no user-chosen scale.
								float scale = this.actionReceiver.Document.Units.CustomUnitsPerInch / this.imageUnits.CustomUnitsPerInch;
								
								if (this.imageUnits.UnitType == UnitType.Metric)
								{
									if (this.imageUnits.UnitName == "mil")
									{
										if (this.actionReceiver.Document.Units.UnitType == UnitType.Inch)
										{
											scale *= (1.0f/this.actionReceiver.Document.Units.CustomUnitsPerInch);
										}
									}
								}
								#endregion
								
								#region Move to the origin, scale and move to the target point.
								#region Scale she shapes.
								// A null base point makes InsertDocument scale uniformly without
								// moving the shapes.
								this.InsertDocument(this.imageDocument, scale, scale, scale, null, 0.0f, 0.0f, true);
								skipsCompletion = true;
								#endregion
								#endregion
							}
							else
							{
								// Interactive path: asks for the insertion point and enters
								// SpecifyingLocation, which also keeps the completion check below
								// from firing.
								this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();
								this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingActionCompleted);
								this.pointGettingAction.Initialize(this.actionReceiver);
								this.pointGettingAction.Tooltip = MJJ.VectorImageInsertingAction_SpecifyLocation;
								this.actionReceiver.PushAction(this.pointGettingAction);
								
								this.state = VectorLogoInsertingAction.InsertionState.SpecifyingLocation;
							}
							#endregion
						}
						else
						{
							DialogResult result = MessageBox.Show(MJJ.ErrorMsg_VectorImageInsertingAction_ZeroBoundaryDrawing, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
							skipsCompletion = true;
						}
					}
					else
					{
						DialogResult result = MessageBox.Show(MJJ.ErrorMsg_VectorImageInsertingAction_EmptyDrawing, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
						skipsCompletion = true;
					}
					#endregion
				}
				#endregion
			}
			#endregion

			if(skipsCompletion == false)
			{
				dialog.Dispose();

				this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Insertion);

				if ((this.ActionCompleted != null) && (this.state == VectorLogoInsertingAction.InsertionState.None))
				{
					this.ActionCompleted(this, new ActionResultEventArgs(false, false));
				}
				
				#region Invalidate the view.
				this.actionReceiver.InvalidateView(InvalidateViewLevels.Viewport);
				#endregion
			}
		}

		/// <summary>
		/// The KeyDown event.
		/// </summary>
		public void KeyDown(CanvasKeyEventArgs keyEventArgs)
		{
			// Escape ends the action through Terminate and marks the key as handled.
			if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
			{
				this.Terminate();
				
				keyEventArgs.Handled = true;
			}
		}

		/// <summary>
		/// The KeyUp event.
		/// </summary>
		public void KeyUp(CanvasKeyEventArgs keyEventArgs)
		{
		}

		/// <summary>
		/// The MouseDown event.
		/// </summary>
		public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
		{
			// Right clicks are marked handled and do nothing else.
			if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Right)
			{
				mouseEventArgs.Handled = true;
			}
		}

		/// <summary>
		/// The MouseMove event.
		/// </summary>
		public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
		{
			#region Updates the view.
			// Requests a redraw at graphic level on every move so the preview rectangle follows
			// the cursor.
			this.actionReceiver.InvalidateView(InvalidateViewLevels.Graphic);
			#endregion
			
			mouseEventArgs.Handled = true;
		}

		/// <summary>
		/// The MouseUp event.
		/// </summary>
		public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// The MouseWheel event.
		/// </summary>
		public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
		{
		}

		/// <summary>
		/// The Terminate event.
		/// </summary>
		public void Terminate()
		{
			// A pending sub-action exists only in these two states; ActionCompleted is then raised
			// with the termination flag in all cases.
			if ((this.state == VectorLogoInsertingAction.InsertionState.SpecifyingLocation) || (this.state == VectorLogoInsertingAction.InsertionState.SpecifyingSize))
			{
				this.pointGettingAction.Terminate();
				
				this.state = VectorLogoInsertingAction.InsertionState.None;
			}
			
			if (this.ActionCompleted != null)
			{
				this.ActionCompleted(this, new ActionResultEventArgs(true));
			}
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Calls Dispose(true), which only sets the disposed flag, and suppresses finalization.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Dispose of the managed and unmanaged resources used.
			Dispose(true);
					
			// Tell the garbage collector not to call the finalizer when this
			// object is garbage collected
			GC.SuppressFinalize(this);
		}
		#endregion

		#region IDisposable Pattern
		/// <summary>
		/// Set by Dispose and not read anywhere else in this class.
		/// </summary>
		private bool disposed;
		
		/// <summary>
		/// This method disposes the managed and unmanaged resources used.
		/// </summary>
		/// <param name="disposing">true to relinquish managed and unmanaged resources,
		/// false to relinquish only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			this.disposed = true;
		}
		#endregion
	}
}
