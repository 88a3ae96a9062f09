/*
 * Scales the selected composite-image boxes by factors entered in a modal scale dialog, with a
 * rectangle preview drawn while the dialog is open. Initialize collects the selection and its
 * boundary and calls ScaleImages. ScaleImages sets up the dialog, subscribes to its change events
 * and blocks on it. While the dialog is open, those events rebuild previewBoundary, and Draw
 * paints it only in one state. On OK, each image is scaled about a reference point taken from the
 * dialog's position style. Each image change is added to one undo token, and ActionCompleted is
 * raised with false after either outcome.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster;
using ScanMaster.UndoRedo;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace A;

internal class ImageScaleAction : IAction
{
	/// <summary>
	/// The phase of the action, kept in state. Draw reads it to decide whether the preview is
	/// shown, and ScaleImages and Terminate move it on.
	/// </summary>
	private enum ActionState
	{
		None,
		Initializing,
		Previewing,
		Applying,
		Cancelled,
		Completed,
		Terminated
	}

	private IActionReceiver actionReceiver;

	private ICompositeImageEditor editor;

	/// <summary>
	/// Filled by Initialize and passed to ScaleImages. OnReferenceLocationChanged and UpdatePreview
	/// read this same instance while the dialog is open.
	/// </summary>
	private IxtadorRectangle boundary;

	/// <summary>
	/// Stays null until the first dialog change event, so Draw shows nothing before the user edits
	/// a value.
	/// </summary>
	private IxtadorRectangle previewBoundary;

	private PointGettingAction pointGettingAction;

	private ActionState state;

	private List<IxtadorShape> selectedImages;

	private List<BoxGroupShape> images;

	private float scaleFactorX;

	private float scaleFactorY;

	private IxtadorPoint referencePoint;

	/// <summary>
	/// Kept as a field because the change handlers read its current scale factors and position
	/// style while its modal call is still running.
	/// </summary>
	private IScaleFactorDialog scaleDialog;

	public event EventHandler<ActionResultEventArgs> ActionCompleted;

	internal ImageScaleAction(ICompositeImageEditor imageEditor)
	{
		editor = imageEditor;
		state = (ActionState)ROK.A(96131);
		boundary = new IxtadorRectangle();
		selectedImages = new List<IxtadorShape>();
		images = new List<BoxGroupShape>();
		scaleFactorX = ROK.esw(96135);
		scaleFactorY = ROK.esw(96139);
	}

	public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
	{
	}

	public void Draw(IShapeDraw graphics)
	{
		// The preview shows only when it exists and the state matches the value tested here. The
		// drawing color is set back to the guides color afterward so later drawing is not tinted.
		if (previewBoundary != null && state == (ActionState)ROK.A(95979))
		{
			graphics.SetDrawingColor(actionReceiver.Environment.EditingShapeColor);
			graphics.DrawRectangle(previewBoundary);
			graphics.SetDrawingColor(actionReceiver.Environment.ActionGuidesAndTextColor);
		}
	}

	/// <summary>
	/// Unlike the move action, a successful boundary leaves raising ActionCompleted to ScaleImages,
	/// which raises it on both OK and cancel.
	/// </summary>
	public void Initialize(IActionReceiver actReceiver)
	{
		actionReceiver = actReceiver;
		if (actReceiver.SelectedShapes.Count > ROK.A(95983))
		{
			if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundary))
			{
				foreach (IxtadorShape selectedShape in actReceiver.SelectedShapes)
				{
					// The cast assumes every selected shape is a BoxGroupShape; any other shape type throws
					// InvalidCastException.
					BoxGroupShape item = (BoxGroupShape)selectedShape;
					selectedImages.Add(item);
				}
				ScaleImages(boundary);
			}
			else
			{
				if (ActionCompleted != null)
				{
					ActionCompleted(this, new ActionResultEventArgs(ROK.A(95987) != 0));
				}
				actReceiver.InvalidateView((InvalidateViewLevels)ROK.A(95991));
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
	/// Raises completion with two flags, then moves the state on before redrawing. Draw checks the
	/// state, so a stale preview is not repainted once the state leaves the preview value.
	/// </summary>
	public void Terminate()
	{
		if (ActionCompleted != null)
		{
			ActionCompleted(this, new ActionResultEventArgs(ROK.A(95995) != 0, ROK.A(95999) != 0));
		}
		state = (ActionState)ROK.A(96003);
		actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(96007));
	}

	/// <summary>
	/// Blocks on the modal dialog. The handlers subscribed here keep the preview up to date while
	/// it is open, and the chosen factors are applied only when its result matches the OK value
	/// tested below.
	/// </summary>
	private void ScaleImages(IxtadorRectangle boundaryRectangle)
	{
		bool keepAspectRatio = ROK.A(96011) != 0;
		scaleDialog = (IScaleFactorDialog)actionReceiver.CanvasDialogFactory.CreateDialog((CanvasDialogType)ROK.A(96015));
		scaleDialog.ShowReferanceLocation = ROK.A(96019) != 0;
		scaleDialog.ReferencePositionPositionType = (ReferencePositionStyle)ROK.A(96023);
		scaleDialog.Initialize(actionReceiver, boundaryRectangle.Width, boundaryRectangle.Height, keepAspectRatio);
		// Subscribed before ShowFormModal, because the dialog raises these events while the modal
		// call is still blocking.
		scaleDialog.ScaleFactorChanged += OnScaleFactorChanged;
		scaleDialog.ReferanceLocationChanged += OnReferenceLocationChanged;
		scaleDialog.BoundingBoxStartLocationX = boundaryRectangle.LowerLeftPoint.X;
		scaleDialog.BoundingBoxStartLocationY = boundaryRectangle.LowerLeftPoint.Y;
		// Set just before the modal call so that changes made in the dialog can be shown by Draw.
		state = (ActionState)ROK.A(96027);
		if ((int)scaleDialog.ShowFormModal() == ROK.A(96031))
		{
			// The factors are read once after the dialog closes, and every image gets the same
			// pair.
			float scaleX = scaleDialog.ScaleX;
			float scaleY = scaleDialog.ScaleY;
			ActionToken actionToken = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, MJJ.DynamicUIData_ScanImageEditor_ImageScaleCmd);
			IxtadorPoint referenceLocation = boundaryRectangle.LowerLeftPoint;
			foreach (BoxGroupShape image in selectedImages)
			{
				int imageIndex = image.ImageIndex;
				ImageExtensionParams changeInfo = new ImageExtensionParams();
				changeInfo.ImageIndex = imageIndex;
				changeInfo.Action = (ImageExtensionAction)ROK.A(96035);
				changeInfo.ScaleX = scaleX;
				changeInfo.ScaleY = scaleY;
				// Recomputed for each image, but it depends only on the dialog's style and the
				// shared boundary, so every image is scaled about the same point.
				referenceLocation = RectangleUtil.GetRefernacePoint(scaleDialog.ReferencePositionPositionType, boundaryRectangle);
				changeInfo.ReferencePoint = referenceLocation.Clone();
				// The command is created before Scale and ApplyImageChange, so anything it reads
				// at construction reflects the state before the scale.
				CompositeImageShapeChangedCmd compositeImageShapeChangedCmd = new CompositeImageShapeChangedCmd(editor.UndoRedoTargetDocumentId, imageIndex);
				image.Scale(scaleX, scaleY, boundaryRectangle, referenceLocation);
				changeInfo.BoundaryRectangle = boundaryRectangle;
				editor.ApplyImageChange(changeInfo);
				actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(96039));
				actionToken.AddCommand(compositeImageShapeChangedCmd);
			}
			actionReceiver.UndoRedoStack.ReturnToken(actionToken);
			// Set after the token is returned, and the view is redrawn so Draw stops showing the
			// preview.
			state = ActionState.Completed;
			actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(96039));
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs(false));
			}
		}
		else
		{
			// Cancel path: no token is issued and no image changes, but ActionCompleted is still
			// raised.
			state = (ActionState)ROK.A(96043);
			actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(96047));
			if (ActionCompleted != null)
			{
				ActionCompleted(this, new ActionResultEventArgs(false));
			}
		}
	}

	private void OnScaleFactorChanged(object sender, EventArgs e)
	{
		UpdatePreview();
	}

	private void OnReferenceLocationChanged(object sender, EventArgs e)
	{
		// Reads the boundary field, the same rectangle Initialize passed to ScaleImages. The
		// dialog's start location then follows the chosen anchor, not only the lower-left corner.
		IxtadorPoint refernacePoint = RectangleUtil.GetRefernacePoint(scaleDialog.ReferencePositionPositionType, boundary);
		scaleDialog.BoundingBoxStartLocationX = refernacePoint.X;
		scaleDialog.BoundingBoxStartLocationY = refernacePoint.Y;
		UpdatePreview();
	}

	private void UpdatePreview()
	{
		// The preview is the original boundary scaled by the dialog's current factors about the
		// chosen anchor. It is rebuilt on every change and never applied to the images.
		previewBoundary = RectangleUtil.Scale(boundary, scaleDialog.ScaleX, scaleDialog.ScaleY, scaleDialog.ReferencePositionPositionType);
		actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(96099), ROK.A(96103) != 0);
	}

	private static IxtadorRectangle GetBoundary(List<IxtadorShape> shapes)
	{
		// Images whose Boundary returns false are skipped. The cast uses as, so a non-BoxGroupShape item
		// gives null and throws on the call below.
		List<IxtadorRectangle> list = new List<IxtadorRectangle>();
		foreach (object item in shapes)
		{
			BoxGroupShape image = item as BoxGroupShape;
			IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
			if (image.Boundary(ixtadorRectangle))
			{
				list.Add(ixtadorRectangle);
			}
		}
		return GetBoundary(list);
	}

	/// <summary>
	/// Returns the union of the rectangles. With no rectangles it returns a new default
	/// IxtadorRectangle.
	/// </summary>
	private static IxtadorRectangle GetBoundary(List<IxtadorRectangle> rectangles)
	{
		IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
		if (rectangles.Count > ROK.A(96107))
		{
			ixtadorRectangle.LowerLeftPoint = rectangles[ROK.A(96111)].LowerLeftPoint;
			ixtadorRectangle.UpperRightPoint = rectangles[ROK.A(96115)].UpperRightPoint;
		}
		if (rectangles.Count > ROK.A(96119))
		{
			// Each rectangle visited can only lower the lower-left coordinates or raise the
			// upper-right ones. Example: current (0, 0)-(2, 2) and visited (1, -1)-(3, 1) give (0,
			// -1)-(3, 2).
			for (int i = ROK.A(96123); i < rectangles.Count; i += ROK.A(96127))
			{
				if (rectangles[i].LowerLeftPoint.X < ixtadorRectangle.LowerLeftPoint.X)
				{
					ixtadorRectangle.LowerLeftPoint.X = rectangles[i].LowerLeftPoint.X;
				}
				if (rectangles[i].LowerLeftPoint.Y < ixtadorRectangle.LowerLeftPoint.Y)
				{
					ixtadorRectangle.LowerLeftPoint.Y = rectangles[i].LowerLeftPoint.Y;
				}
				if (rectangles[i].UpperRightPoint.X > ixtadorRectangle.UpperRightPoint.X)
				{
					ixtadorRectangle.UpperRightPoint.X = rectangles[i].UpperRightPoint.X;
				}
				if (rectangles[i].UpperRightPoint.Y > ixtadorRectangle.UpperRightPoint.Y)
				{
					ixtadorRectangle.UpperRightPoint.Y = rectangles[i].UpperRightPoint.Y;
				}
			}
		}
		return ixtadorRectangle;
	}
}
