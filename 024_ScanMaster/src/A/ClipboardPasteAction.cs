/*
 * Places a set of shapes on the canvas at a point the user picks. Initialize passes a new list to
 * Shape3DClipboard.A and keeps the returned units. It then gives path-text and hatch shapes their
 * own path and boundary copies, converts the shapes to the document's units, measures their
 * bounding box and starts a nested point-getting action. While that action runs, MouseMove redraws
 * deep-cloned previews so that the box's lower-left corner follows the acquired point. On
 * completion the originals are moved by the same offset, their laser variables are merged into the
 * project, and they are added under an undo token and selected. Complete disposes the previews and
 * raises ActionCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;

using ScanMasterDesigner.Framework;
using ScanMaster.ViewModel;

namespace A
	{
	/// <summary>
	/// Handles the IAction draw, keyboard and mouse callbacks. Placement uses the nested
	/// PointGettingAction's AcquiredPoint rather than the coordinates carried by the mouse events.
	/// </summary>
	internal class ClipboardPasteAction : IAction
		{
		IActionReceiver                     actionReceiver;
		/// <summary>
		/// Shapes that end up in the document. They stay at their converted position until a point
		/// is acquired and are then moved once.
		/// </summary>
		List<IxtadorShape>                      pastedShapes;
		/// <summary>
		/// Deep clones of pastedShapes, index for index, which are reset and offset on each mouse
		/// move and drawn by Draw. The constructor's empty list gives Complete something to walk
		/// when Initialize ends before cloning.
		/// </summary>
		IList<IxtadorShape>                     previewShapes;
		PointGettingAction                  pointGettingAction;
		/// <summary>
		/// Bounding box of pastedShapes after unit conversion. Its LowerLeftPoint is the anchor
		/// that is moved onto the acquired point.
		/// </summary>
		IxtadorRectangle                        boundary;
		/// <summary>
		/// Units returned by Shape3DClipboard.A, used as the original units in ConvertUnits.
		/// </summary>
		Unit                                sourceUnits;
		IScanProjectContext                                 owner;
		/// <summary>
		/// Created on the first AppendToContextMenu call and reused, so later menu builds add the
		/// same instance.
		/// </summary>
		ContextMenuItemInfo                 contextMenuItem;

		public ClipboardPasteAction
			(
			IScanProjectContext owner
			)
			{
			boundary = new IxtadorRectangle() ;
			previewShapes = new List<IxtadorShape>();
			this.owner = owner;
			}

		public event EventHandler<ActionResultEventArgs> ActionCompleted;

		public void Draw
			(
			IShapeDraw graphics
			)
			{
			graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
			graphics.DrawShapes(previewShapes);
			}

		public void AppendToContextMenu
			(
			IList<ContextMenuItemInfo> menus
			)
			{
			if (menus == null)
				{
				throw new ArgumentNullException();
				}
			// The item is built lazily, and its click commits the shapes through
			// OnContextMenuItemClick.
			if (contextMenuItem == null)
				{
				contextMenuItem = new ContextMenuItemInfo("Right Align" , "Right align the selected shapes" , OnContextMenuItemClick);
				}
			menus.Add(contextMenuItem);
			}

		public void Initialize
			(
			IActionReceiver actReceiver
			)
			{
			if (actReceiver == null)
				{
				throw new ArgumentNullException("actReceiver");
				}
			actionReceiver     = actReceiver;
			pastedShapes       = new List<IxtadorShape>();
			// The list passed here is the one that PrepareShapes, the boundary and every later
			// step work on.
			sourceUnits        = Shape3DClipboard.A(pastedShapes);
			// Detaching and unit conversion run before the boundary is taken, so the anchor and
			// all offsets are in document units.
			PrepareShapes();
			// When no boundary can be computed, the action ends at once, before any point-getting
			// action or previews exist.
			if ( !ShapeUtil.Boundary(pastedShapes, boundary) )
				{
				Complete(new ActionResultEventArgs(true, true));
				return;
				}
			pointGettingAction     = actionReceiver.CreatePointGettingAction();
			// OnPointAcquired is subscribed before the nested action is pushed and initialized
			// with the same receiver.
			pointGettingAction.ActionCompleted += OnPointAcquired;
			actionReceiver.PushAction(pointGettingAction);
			pointGettingAction.Initialize(actionReceiver);
			// Previews are cloned after conversion, so they match pastedShapes in count and order,
			// which MouseMove's shared index relies on.
			previewShapes = ShapeUtil.CreateDeepClone(pastedShapes);
			// The cursor is placed on the anchor corner of the converted shapes.
			actionReceiver.SetCursorPosition(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y);
			actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate);
			}

		public void KeyDown
			(
			CanvasKeyEventArgs keyEventArgs
			)
			{
			if ( keyEventArgs == null )
				{
				throw new ArgumentNullException("keyEventArgs");
				}
			// Escape ends the nested action and then this one, and marks the key as handled.
			if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
				{
				pointGettingAction.Terminate();
				keyEventArgs.Handled = true;
				Complete(new ActionResultEventArgs(true));
				actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate);
				}
			}

		public void KeyUp
			(
			CanvasKeyEventArgs keyEventArgs
			)
			{
			}

		public void MouseDown
			(
			CanvasMouseEventArgs mouseEventArgs
			)
			{
			if ( mouseEventArgs == null )
				{
				throw new ArgumentNullException("mouseEventArgs");
				}
			// Left clicks are only marked handled here. The shapes are committed when the
			// point-getting action completes, not in this handler.
			if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
				{
				mouseEventArgs.Handled = true;
				}
			}

		public void MouseMove
			(
			CanvasMouseEventArgs mouseEventArgs
			)
			{
			float offsetX ;
			float offsetY ;
			int   index ;
			if ( mouseEventArgs == null)
				{
				throw new ArgumentNullException("mouseEventArgs");
				}
			// Offset from the anchor to the acquired point; for example, anchor (10, 5) and point
			// (30, 20) give an offset of (20, 15).
			offsetX  = pointGettingAction.AcquiredPoint.X - boundary.LowerLeftPoint.X;
			offsetY  = pointGettingAction.AcquiredPoint.Y - boundary.LowerLeftPoint.Y;
			index    = 0;
			// Each preview is first reset from its original and then moved, so offsets never
			// accumulate across mouse moves.
			while (index < pastedShapes.Count)
				{
				previewShapes[index].Copy(pastedShapes[index]);
				previewShapes[index].Move(offsetX, offsetY);
				index++;
				}
			mouseEventArgs.Handled = true;
			actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate);
			}

		public void MouseUp
			(
			CanvasMouseEventArgs mouseEventArgs
			)
			{
			if ( mouseEventArgs == null )
				{
				throw new ArgumentNullException("mouseEventArgs");
				}
			// Handled is cleared so this action does not consume the mouse-up.
			mouseEventArgs.Handled = false;
			}

		public void MouseWheel
			(
			CanvasMouseEventArgs mouseEventArgs
			)
			{
			}

		public void Terminate()
			{
			// Ends the nested action first, then reports completion and repaints.
			pointGettingAction.Terminate();
			Complete(new ActionResultEventArgs(true, true));
			actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate);
			}

		void OnPointAcquired
			(
			object                sender,
			ActionResultEventArgs e
			)
			{
			float offsetX ;
			float offsetY ;
			ActionToken token ;
			int index;
			// The nested action is removed in either case, but only a normal completion commits
			// the shapes. On termination, Complete is left to the caller that terminated it.
			actionReceiver.RemoveAction(pointGettingAction);
			if (!e.TerminationOccurred)
				{
				// Same offset the previews used, now applied to the originals.
				offsetX   = pointGettingAction.AcquiredPoint.X - boundary.LowerLeftPoint.X;
				offsetY   = pointGettingAction.AcquiredPoint.Y - boundary.LowerLeftPoint.Y;

				index = 0;
				while (index < pastedShapes.Count)
					{
					pastedShapes[index].Move(offsetX, offsetY);
					// Laser variables are registered after the move, for each top-level shape and
					// recursively for its children.
					RegisterLaserVariables(pastedShapes[index]);
					index ++;
					}

				// The token is issued before AddNewShapes and returned right after it, so the
				// addition is bracketed under the "Right Align" label.
				token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "Right Align");
				actionReceiver.AddNewShapes(pastedShapes);
				actionReceiver.UndoRedoStack.ReturnToken(token);
				// The pasted shapes replace the current selection.
				actionReceiver.ClearSelectedShapes();
				actionReceiver.AddToSelectedShapes(pastedShapes);
				actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate );
				Complete(new ActionResultEventArgs(false, true));
				}
			}

		void RegisterLaserVariables
			(
			IxtadorShape shape
			)
			{
			IxtadorGroup                groupT;
			IxtadorPolarArray          arrayT;
			IxtadorRectangularArray      arrayS;
			IxtadorShapeType     shapeType ;

			shapeType = shape.ShapeType;
			switch (shapeType)
				{
				// Containers register their children first, recursively, and then their own
				// properties.
				case IxtadorShapeType.Group :
				{
				groupT = shape as IxtadorGroup;
				foreach (var child in groupT.ShapeList)
					{
					RegisterLaserVariables(child);
					}
				RegisterLaserVariable(groupT);
				break;
				}

				case IxtadorShapeType.PolarArray :
				{
				arrayT = shape as IxtadorPolarArray;
				foreach (var child in arrayT.BasicShapeList)
					{
					RegisterLaserVariables(child);
					}
				RegisterLaserVariable(arrayT);
				break;
				}

				case IxtadorShapeType.RectangularArray :
				{
				arrayS = shape as IxtadorRectangularArray;
				foreach (var child in arrayS.BasicShapeList)
					{
					RegisterLaserVariables(child);
					}
				RegisterLaserVariable(arrayS);
				break;
				}

				// Any other shape type registers only itself.
				default :
				{
				RegisterLaserVariable(shape);
				break;
				}
				}
			}

		void RegisterLaserVariable
			(
			IxtadorShape shape
			)
			{
			LaserProperties     property;
			ScanImageVM                 scanProject;
			System.Drawing.Color   color;
			LaserVariable       laserVariable2;
			string              name;
			System.Drawing.Color   color2;
			LaserVariable       laserVariable4;
			ScanImageVM                 scanProject5;
			LaserVariable       laserVariable6;

			// Shapes flagged as using parent settings register nothing.
			if (! LaserPropertyUtil.IsShapeUseParentSettings(shape))
			{
			property    = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
			// Only named variables are merged. An empty or null name leaves the project untouched.
			if (!string.IsNullOrEmpty(property.VariableName) )
				{
				// For a name the project does not know, the shape's properties and color become a
				// new project variable under the same name.
				if (! IsVariableDefined(property) )
					{
					color                   = IxtadorColor.GetColor(shape.Color);
					laserVariable2          = new LaserVariable(property , color);
					owner.ScanProject.LaserVariables.Add(property.VariableName, laserVariable2);
					}
				else if (! IsSameVariable(property.VariableName, property, shape.Color))
					{
					// The name exists but with different properties or color. A new name is
					// generated that no entry in owner.VariableNames or the project's variable
					// keys matches under StringExtensions.IsEqual, and the shape's settings are
					// stored under it.
					var allNames            = owner.VariableNames;
					name                    = UserTextInputValidator.GenerateUniqueVariableName(property.VariableName,
					    (_name) => !allNames.Any(s => ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(_name, s, true))
					            && !owner.ScanProject.LaserVariables.Keys.Any(s => ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(_name, s, true)));
					color2                  = IxtadorColor.GetColor(shape.Color);
					laserVariable4          = new LaserVariable(property , color2);
					laserVariable4.LaserProperties.VariableName = name;
					owner.ScanProject.LaserVariables.Add(name, laserVariable4);
					// The shape's property is pointed at the renamed variable and written back to
					// the extender only when the active editor is a ScanImageVM.
					scanProject5            = owner.S.ActiveEditor as ScanImageVM;
					if (scanProject5 != null)
						{
						property.SetLaserVariable(laserVariable4 , scanProject5);
						shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName , property);
						}
					}
				else
					{
					// An identical variable already exists, so the shape takes that variable's
					// color.
					laserVariable6          = owner.ScanProject.LaserVariables[property.VariableName];
					shape.Color             = IxtadorColor.FromRgb(laserVariable6.Color.R, laserVariable6.Color.G, laserVariable6.Color.B);
					}
				// In all three branches, when the active editor is a ScanImageVM, the property
				// refreshes its reference to the project variable.
				scanProject             = owner.S.ActiveEditor as ScanImageVM;
				if (scanProject != null)
					{
					property.UpdateLaserVariableReference(scanProject);
					}
				}
			}// if use parents setting
			}

		bool IsVariableDefined
			(
			LaserProperties properties
			)
			{
			return (owner.ScanProject.LaserVariables.ContainsKey(properties.VariableName));
			}

		/// <summary>
		/// Returns true only when a variable is stored under the name, its laser properties compare
		/// equal, and its color's ToArgb value equals the shape's integer color. Opaque red, for
		/// example, is -65536, so a shape color of -65536 matches it.
		/// </summary>
		bool IsSameVariable
			(
			string          variableName,
			LaserProperties properties,
			int             shapeColor
			)
			{
			bool      func;
			LaserVariable laserVariable;
			System.Drawing.Color color ;
			func                = false;
			laserVariable       = owner.ScanProject.LaserVariables[variableName];
			if (laserVariable != null)
				{
				if ( laserVariable.LaserProperties.AreEqualLaserProperties(properties) )
					{
					color           = laserVariable.Color;
					if (color.ToArgb() == shapeColor)
						{
						func            = true;
						}
					}
				}
			return func;
			}

		/// <summary>
		/// Reads the units from actionReceiver.Document, so Initialize must store the receiver
		/// before calling this.
		/// </summary>
		void PrepareShapes()
			{
			DetachAssociatedShapes();
			ConvertUnits(pastedShapes, actionReceiver.Document.Units, sourceUnits);
			}

		/// <summary>
		/// Only top-level path-text and hatch shapes are visited; shapes inside groups keep their
		/// references. Each visited shape gets Associativity set to true and its own copy of its
		/// path or boundary shapes.
		/// </summary>
		void DetachAssociatedShapes()
			{
			int         index;
			IxtadorShape        shape ;
			IxtadorShape        pathClone;
			IList<IxtadorShape> boundaryClones  ;
			IxtadorShapeType    shapeType  ;
			index   = 0;
			while (index < pastedShapes.Count)
				{
				shape       = pastedShapes[index];
				shapeType   = shape.ShapeType;
				switch (shapeType)
					{
					case IxtadorShapeType.PathText :
						{
						IxtadorPathText ixtadorPathText    = (IxtadorPathText)shape;
						ixtadorPathText.Associativity  = true;
						// The path is cloned and assigned back, so the shape stops sharing its
						// path object.
						pathClone                  = ixtadorPathText.Path.Clone();
						ixtadorPathText.Path           = pathClone;
						break;
						}
					case IxtadorShapeType.Hatch :
						{
						IxtadorHatch ixtadorHatch                   = (IxtadorHatch)shape;
						ixtadorHatch.Associativity              = true;
						// Boundaries are deep-cloned and swapped in after clearing, so the hatch
						// no longer holds the original boundary objects.
						boundaryClones                      = ShapeUtil.CreateDeepClone(ixtadorHatch.BoundaryShapeList);
						ixtadorHatch.ClearBoundaryShapes();
						ixtadorHatch.AddBoundaryShapes(boundaryClones);
						break;
						}
					}
				index++;
				}
			}

		static void ConvertUnits
			(
			List<IxtadorShape>  shapes,
			Unit            targetUnits,
			Unit            originalUnits
			)
			{
			float  factor;
			int    index;

			// Scaling happens only when both the unit type and the custom units per inch differ. A
			// change in only one of them leaves the shapes as they are. For example, an original
			// of 25.4 per inch and a target of 1 per inch give a factor of 1 / 25.4, about 0.0394.
			if (originalUnits.UnitType != targetUnits.UnitType && originalUnits.CustomUnitsPerInch != targetUnits.CustomUnitsPerInch )
				{
				factor  = targetUnits.CustomUnitsPerInch / originalUnits.CustomUnitsPerInch;
				index   = 0;
				while (index < shapes.Count)
					{
					IxtadorShape m  = shapes[index];
					// Geometry is scaled first. Then each separately stored size below is scaled
					// by the same factor.
					m.Scale(factor);
					ScaleHatchPatterns(m, factor);
					ScaleCharacterGaps(m, factor);
					ScaleZ(m, factor);
					ScaleLaserProperties(m, factor);
					ScalePenWidth(m, factor);
					index++;
					}
				}
			}

		static void ScalePenWidth
			(
			IxtadorShape    shape ,
			float       factor
			)
			{
			float penWidth ;

			if (shape.Extender != null)
				{
				// The pen width is scaled only when the extender has it registered; for example, a
				// width of 2 with factor 0.5 becomes 1.
				if (shape.Extender.IsPropertyRegistered("PenWidthKey"))
					{
					penWidth   = shape.Extender.GetProperty<float>("PenWidthKey");
					shape.Extender.SetProperty("PenWidthKey", penWidth * factor);
					}
				}
			}

		static void ScaleHatchPatterns
			(
			IxtadorShape    shape,
			float       factor
			)
			{
			IxtadorGroup    groupB;
			int         index      ;
			// For a group, only its direct hatch children are scaled and the method returns.
			// Hatches in nested groups are not reached.
			if ((shape.ShapeType == IxtadorShapeType.Group))
				{
				groupB      = (IxtadorGroup)shape;
				index       = 0;
				while (index < groupB.ShapeList.Count)
					{
					if ((groupB.ShapeList[index].ShapeType == IxtadorShapeType.Hatch))
						{
						ScaleHatch((IxtadorHatch)groupB.ShapeList[index], factor);
						}
					index ++;
					}
				return;
				}
			if ((shape.ShapeType == IxtadorShapeType.Hatch))
				{
				ScaleHatch((IxtadorHatch)shape, factor);
				}
			}

		static void ScaleHatch
			(
			IxtadorHatch    hatch ,
			float       factor
			)
			{
			int pattern ;
			pattern = 0;
			while (pattern < hatch.PatternList.Count)
				{
				// Math.Abs keeps the pattern scale positive even when the factor is negative.
				hatch.PatternList[pattern].Scale(Math.Abs(factor));
				pattern ++;
				}
			}

		void OnContextMenuItemClick
			(
			object  sender,
			EventArgs e
			)
			{
			ActionToken token ;

			// Commits the shapes where they already are, with no offset and no laser-variable
			// registration. The token is returned after Complete, so ActionCompleted is raised
			// while the token is still held.
			pointGettingAction.Terminate();
			token           = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, "Right Align");
			actionReceiver.AddNewShapes(pastedShapes);
			actionReceiver.ClearSelectedShapes();
			actionReceiver.AddToSelectedShapes(pastedShapes);
			actionReceiver.InvalidateView(InvalidateViewLevels.GraphicsUpdate);
			Complete(new ActionResultEventArgs(false, true));
			actionReceiver.UndoRedoStack.ReturnToken(token);
			}

		void Complete
			(
			ActionResultEventArgs e
			)
			{
			IDisposable           disposable    ;
			// Previews that implement IDisposable are disposed before listeners are notified.
			if (previewShapes != null)
				{
				foreach (IxtadorShape previewShape in previewShapes)
					{
					disposable          = previewShape as IDisposable;
					if (disposable != null)
						{
						disposable.Dispose();
						}
					}
				}
			if (ActionCompleted != null)
				{
				ActionCompleted(this, e);
				}
			}

		static void ScaleLaserProperties
			(
			IxtadorShape    shape,
			float       factor
			)
			{
			if (shape.Extender != null)
				{
				if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
					// Delegates to LaserPropertyUtil only when the property is registered and not
					// null.
					if (shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
						{
						LaserPropertyUtil.ScaleLaserProperties(shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName), factor);
						}
					}
				}
			}

		static void ScaleCharacterGaps
			(
			IxtadorShape    shape,
			float       factor
			)
			{
			if (shape.ShapeType == IxtadorShapeType.Text)
				{
				ScaleCharacterGap((IxtadorText)shape, factor);
				return;
				}
			if (shape.ShapeType == IxtadorShapeType.PathText)
				{
				ScaleCharacterGap((IxtadorPathText)shape, factor);
				}
			}

		static void ScaleCharacterGap
			(
			IxtadorText    text,
			float       factor
			)
			{
			if (text.Extender != null)
				{
				// Only dynamic text has its horizontal character gap scaled; for example, a gap of
				// 0.5 with factor 2 becomes 1.
				if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
				{
				text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).HorizontalCharacterGap *= factor;
				}
				}
			}

		static void ScaleCharacterGap
			(
			IxtadorPathText text,
			float       factor
			)
			{
			if (text.Extender != null)
				{
				// Path text follows the same rule: only a dynamic text gap is scaled.
				if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
					{
					text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).HorizontalCharacterGap *= factor;
					}
				}
			}

		static void ScaleZ
			(
			IxtadorShape    shape,
			float       factor
			)
			{
			IxtadorShapeType    shapeType           ;
			IxtadorPoint        ixtadorPoint            ;
			IxtadorLogo         ixtadorLogo             ;
			IxtadorPoint        ixtadorPoint2           ;
			IxtadorGroup        groupB              ;
			IxtadorPath         ixtadorPath             ;
			IxtadorRectangularArray    rectangularArray    ;
			IxtadorPathText     ixtadorPathText         ;
			// Each listed type scales the Z of its stored points. Types not listed are left
			// unchanged.
			shapeType = shape.ShapeType;
			switch (shapeType)
				{
				case IxtadorShapeType.Dot :
					{
					(shape as IxtadorDot).Z *= factor;
					break;
					}
				case IxtadorShapeType.PolyLine :
					{
					foreach (IxtadorPoint vertex in (shape as IxtadorPolyline).Vertices)
						{
						vertex.Z *= factor;
						}
					break;
					}
				case  IxtadorShapeType.Line :
					{
					IxtadorLine line     = shape as IxtadorLine;
					line.StartPoint.Z *= factor;
					line.EndPoint.Z *= factor;
					break;
					}
				case  IxtadorShapeType.EllipticalArc :
					{
					(shape as IxtadorEllipticalArc).CenterPoint.Z *= factor;
					break;
					}
				case  IxtadorShapeType.Text :
					{
					IxtadorText ixtadorTexts = shape as IxtadorText;
					// The location is copied into a point, scaled in Z and set back through
					// SetLocation instead of being changed in place.
					ixtadorPoint = (shape as IxtadorText).Location.ToIxtadorPoint();
					ixtadorPoint.Z *= factor;
					ixtadorTexts.SetLocation(ixtadorPoint);
					break;
					}
				case  IxtadorShapeType.Logo :
					{
					ixtadorLogo = shape as IxtadorLogo;
					// A new point is built from the logo's X and Y and its scaled Z, then set as
					// the location.
					ixtadorPoint2 = new IxtadorPoint();
					ixtadorPoint2.X = ixtadorLogo.Location.X;
					ixtadorPoint2.Y = ixtadorLogo.Location.Y;
					ixtadorPoint2.Z = ixtadorLogo.Location.Z * factor;
					ixtadorLogo.SetLocation(ixtadorPoint2);
					break;
					}
				case  IxtadorShapeType.Image :
					{
					(shape as IxtadorImage).Location.Z *= factor;
					break;
					}
				case  IxtadorShapeType.BezierPath :
					{
					foreach (IxtadorPoint controlPoint in (shape as IxtadorBezierPath).ControlPoints)
						{
						controlPoint.Z *= factor;
						}
					break;
					}
				case  IxtadorShapeType.Group :
					{
					groupB = shape as IxtadorGroup;
					// Group, Path, RectangularArray and PathText scale the float stored under
					// "LaserPropertiesKey" instead of a coordinate.
					groupB.Extender.SetProperty("LaserPropertiesKey", groupB.Extender.GetProperty<float>("LaserPropertiesKey") * factor);
					break;
					}
				case  IxtadorShapeType.Path :
					{
					ixtadorPath = shape as IxtadorPath;
					ixtadorPath.Extender.SetProperty("LaserPropertiesKey", ixtadorPath.Extender.GetProperty<float>("LaserPropertiesKey") * factor);
					break;
					}
				case  IxtadorShapeType.Spiral :
					{
					(shape as IxtadorSpiral).CenterPoint.Z *= factor;
					break;
					}
				case  IxtadorShapeType.RectangularArray :
					{
					rectangularArray = shape as IxtadorRectangularArray;
					rectangularArray.Extender.SetProperty("LaserPropertiesKey", rectangularArray.Extender.GetProperty<float>("LaserPropertiesKey") * factor);
					break;
					}
				case  IxtadorShapeType.PathText :
					{
					ixtadorPathText = shape as IxtadorPathText;
					ixtadorPathText.Extender.SetProperty("LaserPropertiesKey", ixtadorPathText.Extender.GetProperty<float>("LaserPropertiesKey") * factor);
					break;
					}
				case  IxtadorShapeType.PolarArray :
					{
					(shape as IxtadorPolarArray).Center.Z *= factor;
					break;
					}
				}
			}
		}
	}
