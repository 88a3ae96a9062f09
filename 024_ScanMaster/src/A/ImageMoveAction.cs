/*
 * Moves every selected composite-image box to a position the user types into a modal dialog, as
 * one synchronous step that runs from Initialize. Initialize collects the selected shapes and
 * their common boundary and passes the boundary to MoveImages. MoveImages shows the dialog, turns
 * the chosen anchor and location into an X/Y offset, and applies that offset to each image and to
 * the editor. Each image change is recorded in one undo token. Mouse, key, draw and context-menu
 * hooks do nothing, so the action finishes without any canvas interaction.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster;
using ScanMaster.CadForms;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace A;

internal class ImageMoveAction : IAction
{
	private IActionReceiver actionReceiver;

	private ICompositeImageEditor editor;

	private IxtadorRectangle boundary;

	/// <summary>
	/// Filled by Initialize from the receiver's selection and walked by MoveImages; it must be
	/// filled before MoveImages runs, or nothing is moved.
	/// </summary>
	private List<IxtadorShape> selectedImages;

	private List<BoxGroupShape> images;

	public event EventHandler<ActionResultEventArgs> ActionCompleted;

	internal ImageMoveAction(ICompositeImageEditor imageEditor)
	{
		editor = imageEditor;
		boundary = new IxtadorRectangle();
		selectedImages = new List<IxtadorShape>();
		images = new List<BoxGroupShape>();
	}

	public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
	{
	}

	public void Draw(IShapeDraw graphics)
	{
	}

	/// <summary>
	/// All the work happens here, because the input handlers are empty. The receiver is stored
	/// first because MoveImages uses it for the undo stack and redraws.
	/// </summary>
	public void Initialize(IActionReceiver actReceiver)
	{
		actionReceiver = actReceiver;
		if (actReceiver.SelectedShapes.Count > ROK.A(95803))
		{
			IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
			// The common boundary goes into a fresh local rectangle, not the boundary field. If
			// ShapeUtil.Boundary returns false, no images are collected and the action only
			// signals completion and redraws.
			if (ShapeUtil.Boundary(actReceiver.SelectedShapes, ixtadorRectangle))
			{
				foreach (IxtadorShape selectedShape in actReceiver.SelectedShapes)
				{
					// The cast assumes every selected shape is a BoxGroupShape; any other shape type throws
					// InvalidCastException here.
					BoxGroupShape item = (BoxGroupShape)selectedShape;
					selectedImages.Add(item);
				}
				// MoveImages blocks on a modal dialog, so ActionCompleted is raised only after the
				// user closes it, whether the move was confirmed or not.
				MoveImages(ixtadorRectangle);
				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs(ROK.A(95807) != 0));
				}
				actReceiver.InvalidateView((InvalidateViewLevels)ROK.A(95811));
			}
			else
			{
				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs(ROK.A(95807) != 0));
				}
				actReceiver.InvalidateView((InvalidateViewLevels)ROK.A(95811));
			}
		}
	}

	public void KeyDown(CanvasKeyEventArgs keyEventArgs)
	{
	}

	public void KeyUp(CanvasKeyEventArgs keyEventArgs)
	{
	}

	public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
	{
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
	/// Raises ActionCompleted with two flags and redraws. It uses the receiver stored by
	/// Initialize, so it needs Initialize to have run first.
	/// </summary>
	public void Terminate()
	{
		if (ActionCompleted != null)
		{
			ActionCompleted(this, new ActionResultEventArgs(ROK.A(95815) != 0, ROK.A(95819) != 0));
		}
		actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(95823));
	}

	/// <summary>
	/// Offsets are the distance from the chosen anchor of the boundary to the location typed by the
	/// user. The same offset is applied to every image, so their layout relative to each other is
	/// kept.
	/// </summary>
	private void MoveImages(IxtadorRectangle boundaryRectangle)
	{
		// Taken before the dialog opens and later cloned as each change's reference point, so it
		// always refers to the boundary's original lower-left corner.
		IxtadorPoint lowerLeftPoint = boundaryRectangle.LowerLeftPoint;
		// These starting values are kept if the dialog returns true but the chosen style matches
		// none of the branches below.
		float offsetX = ROK.esw(95827);
		float offsetY = ROK.esw(95831);
		MoveToLocationWindow moveToLocationWindow = new MoveToLocationWindow();
		MoveToLocationVM moveToLocationVM = new MoveToLocationVM();
		moveToLocationVM.StartPositionType = (ReferencePositionStyle)ROK.A(95835);
		moveToLocationWindow.DataContext = moveToLocationVM;
		moveToLocationVM.StartLocationX = boundaryRectangle.LowerLeftPoint.X;
		moveToLocationVM.StartLocationY = boundaryRectangle.LowerLeftPoint.Y;
		bool moveConfirmed = ROK.A(95839) != 0;
		bool? dialogResult = WindowHelper.ShowDialog(moveToLocationWindow);
		// The dialog starts from the boundary's lower-left corner in the default style, so
		// accepting it without edits gives zero offsets in that style.
		if (dialogResult.Value)
		{
			float startLocationX = moveToLocationVM.StartLocationX;
			float startLocationY = moveToLocationVM.StartLocationY;
			ReferencePositionStyle startPositionType = moveToLocationVM.StartPositionType;
			if (startPositionType == default(ReferencePositionStyle))
			{
				// With the default style the anchor is the lower-left corner. Example: the corner
				// is at (10, 20) and the user enters (15, 5), so offsetX = 5 and offsetY = -15.
				offsetX = startLocationX - boundaryRectangle.LowerLeftPoint.X;
				offsetY = startLocationY - boundaryRectangle.LowerLeftPoint.Y;
			}
			else if ((int)startPositionType == ROK.A(95843))
			{
				offsetX = startLocationX - boundaryRectangle.LowerLeftPoint.X;
				// Here the anchor's Y is the top edge. Example: lower-left (10, 20), Height 30,
				// entry (10, 50) gives offsetY = 50 - 50 = 0, so no vertical move.
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height);
			}
			else if ((int)startPositionType == ROK.A(95847))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width);
				offsetY = startLocationY - boundaryRectangle.LowerLeftPoint.Y;
			}
			else if ((int)startPositionType == ROK.A(95851))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width);
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height);
			}
			else if ((int)startPositionType == ROK.A(95855))
			{
				offsetX = startLocationX - boundaryRectangle.LowerLeftPoint.X;
				// The anchor's Y here is the lower edge plus Height divided by a constant, so it
				// lies between the bottom and top edges. The branches below use the same pattern
				// for Width.
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height / ROK.esw(95859));
			}
			else if ((int)startPositionType == ROK.A(95863))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width);
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height / ROK.esw(95867));
			}
			else if ((int)startPositionType == ROK.A(95871))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width / ROK.esw(95875));
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height);
			}
			else if ((int)startPositionType == ROK.A(95879))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width / ROK.esw(95883));
				offsetY = startLocationY - boundaryRectangle.LowerLeftPoint.Y;
			}
			else if ((int)startPositionType == ROK.A(95887))
			{
				offsetX = startLocationX - (boundaryRectangle.LowerLeftPoint.X + boundaryRectangle.Width / ROK.esw(95891));
				offsetY = startLocationY - (boundaryRectangle.LowerLeftPoint.Y + boundaryRectangle.Height / ROK.esw(95895));
			}
			// The flag changes only on this path, so a dialog that does not return true leaves
			// moveConfirmed at its starting value.
			moveConfirmed = ROK.A(95899) != 0;
		}
		if (moveConfirmed)
		{
			// One token collects the command for every moved image and goes back to the stack only
			// after the loop, so the whole move is recorded together.
			ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, MJJ.DynamicUIData_ScanImageEditor_ImageMoveCmd);
			foreach (BoxGroupShape image in selectedImages)
			{
				int imageIndex = image.ImageIndex;
				ImageExtensionParams changeInfo = new ImageExtensionParams();
				changeInfo.ImageIndex = imageIndex;
				changeInfo.Action = (ImageExtensionAction)ROK.A(95903);
				changeInfo.XOffset = offsetX;
				changeInfo.YOffset = offsetY;
				changeInfo.ReferencePoint = lowerLeftPoint.Clone();
				// The command is built before Move and ApplyImageChange run, so anything it reads
				// at construction reflects the state before the move.
				CompositeImageShapeChangedCmd compositeImageShapeChangedCmd = new CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
				image.Move(offsetX, offsetY);
				// Every change gets the same boundary rectangle instance, the one measured before
				// the move.
				changeInfo.BoundaryRectangle = boundaryRectangle;
				editor.ApplyImageChange(changeInfo);
				// The view is redrawn once for each image, inside the loop.
				actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(95907));
				actionToken.AddCommand(compositeImageShapeChangedCmd);
			}
			actionReceiver.UndoRedoStack.ReturnToken(actionToken);
		}
	}
}
