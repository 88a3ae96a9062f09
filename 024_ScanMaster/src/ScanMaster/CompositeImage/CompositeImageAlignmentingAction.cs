/*
 * A canvas action that runs one arrange operation (align, distribute or make-same-size) on the
 * selected composite-image shapes as a single undoable step. The constructor fixes which operation
 * and style are used. Initialize stores the receiver and collects the selection when more than one
 * shape is selected. It then calls Arrange, which asks ShapeArrangeUtil for per-shape
 * ShapeArrangeDetails. ApplyArrangement moves or scales each shape, pushes the matching
 * ImageExtensionParams to the editor, and adds a command to the shared undo token. Every path
 * through Initialize ends by raising ActionCompleted. Apart from MouseMove, which marks events
 * handled, the input callbacks do nothing.
 */
using A;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixtador.Forms.Cad;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;



using ScanMaster.UndoRedo;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace ScanMaster.CompositeImage {
public class CompositeImageAlignmentingAction : Ixtador.Forms.Cad.IAction {
	#region Enumeration
	/// <summary>
	/// This selects which ShapeArrangeUtil method Arrange calls. Only the constructor sets it.
	/// </summary>
	private enum ArrangeType {
		Align,
		Distribute,
		MakeSameSize
	}
	#endregion

	#region Private Member
	private Ixtador.Forms.Cad.IActionReceiver actionReceiver;

	private A.ICompositeImageEditor imageDocument;

	private List<Ixtador.Framework.Shapes.IxtadorShape> shapes;

	/// <summary>
	/// Only the style field that matches arrangeType is ever read. The other two keep their default
	/// values.
	/// </summary>
	private Ixtador.Framework.Shapes.AlignStyle alignStyle;	// When Align

	private Ixtador.Framework.Shapes.DistributeStyle distributeStyle;	// When Distribute

	private Ixtador.Framework.Shapes.MakeSameSizeStyle makeSameSizeStyle;	// When Make Same Size

	private CompositeImageAlignmentingAction.ArrangeType arrangeType;	// Align Type

	/// <summary>
	/// This is the backing delegate for the ActionCompleted event, and the accessors below update
	/// it.
	/// </summary>
	private EventHandler<ActionResultEventArgs> actionCompleted;
	#endregion

	#region Constructor/Destructor
	// 하나의 Alignment Action 을 선택해 주어야 한다.

	internal CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.AlignStyle style, A.ICompositeImageEditor document) {
		arrangeType = ArrangeType.Align;
		alignStyle = style;
		imageDocument = document;
		// The list starts empty here and is filled only by Initialize. Arrange must therefore run
		// after Initialize, which also sets actionReceiver.
		shapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
	}

	internal CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.DistributeStyle style, A.ICompositeImageEditor document) {
		arrangeType = ArrangeType.Distribute;
		distributeStyle = style;
		imageDocument = document;
		shapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
	}

	internal CompositeImageAlignmentingAction(Ixtador.Framework.Shapes.MakeSameSizeStyle style, A.ICompositeImageEditor document) {
		arrangeType = ArrangeType.MakeSameSize;
		makeSameSizeStyle = style;
		imageDocument = document;
		shapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
	}
	#endregion

	#region Method
	private void Arrange() {
		Ixtador.Framework.UndoRedo.ActionToken token = default(Ixtador.Framework.UndoRedo.ActionToken);
		List<ShapeArrangeDetails> list = null;
		ArrangeType type = default(ArrangeType);
		int i = 0;
		ShapeArrangeDetails shapeArrangeDetails = default(ShapeArrangeDetails);
		A.BoxGroupShape arrangedShape = default(A.BoxGroupShape);
		try {
			// The token is issued before any shape changes, so that every command from
			// ApplyArrangement lands in one undo step.
			token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, A.QOK.A(213677));
			list = new List<ShapeArrangeDetails>();
			type = arrangeType;
			// There is no default branch. An unmatched type leaves list empty, and the token is
			// then disposed.
			switch (type)
			{
			case ArrangeType.Align:
				ShapeArrangeUtil.Align(shapes, alignStyle, list);
				break;
			case ArrangeType.Distribute:
				ShapeArrangeUtil.Distribute(shapes, distributeStyle, list);
				break;
			case ArrangeType.MakeSameSize:
				ShapeArrangeUtil.MakeSameSize(shapes, makeSameSizeStyle, list);
				break;
			}
			if (list.Count > 0) {
				// All shapes in the list share one token, so the whole arrangement is undone
				// together.
				for (i=0;i<list.Count;i++) {
					shapeArrangeDetails = list[i];
					
					// Shape Arrangement 전의 Shape 의 상태를 Backup 한다.
					
					arrangedShape = (A.BoxGroupShape)shapeArrangeDetails.Shape;
					ApplyArrangement(arrangedShape, shapeArrangeDetails, token);
				}
				actionReceiver.InvalidateView((InvalidateViewLevels)A.ROK.A(95267));
				// The token is returned only after every detail has added its command. With no
				// details, the token is disposed instead, so no empty undo step is recorded.
				actionReceiver.UndoRedoStack.ReturnToken(token);
				return;
			}
			actionReceiver.UndoRedoStack.DisposeToken(token);
		} catch (System.Exception ex) {
			A.QPK.D(ex, this, token, list, type, i, shapeArrangeDetails, arrangedShape);
			throw;
		}
	}

	/// <summary>
	/// The change is mirrored to the shape itself, to the editor through ImageExtensionParams keyed
	/// by ImageIndex, and to the undo token. Detail types other than the two handled here leave all
	/// three untouched.
	/// </summary>
	private void ApplyArrangement(A.BoxGroupShape shape, ShapeArrangeDetails details, Ixtador.Framework.UndoRedo.ActionToken token) {
		int num = 0;
		A.ImageExtensionParams imageChange = null;
		CompositeImageShapeChangedCmd cmd = null;
		bool changed = false;
		float Dx = 0f;
		float Dy = 0f;
		float ScaleX = 0f;
		float ScaleY = 0f;
		IxtadorPoint ReferencePoint = null;
		try {
			// Shape 의 index 를 구한다.
			
			num = shape.ImageIndex;
			
			// Image ID 를 설정한다.

			imageChange = new A.ImageExtensionParams();
			// The editor uses ImageIndex to find which image the change applies to.
			imageChange.ImageIndex = num;
			
			// Image ID 및 Shape Detail 을 구해서 Command 를 등록한다.

			cmd = null;

			changed = false;
			if (details.DetailType == ShapeDetailType.Move) {
				changed = true;
				Dx = details.Dx;
				Dy = details.Dy;
				
				imageChange.Action = ImageExtensionAction.B;
				imageChange.XOffset = Dx;
				imageChange.YOffset = Dy;
				
				// The command is created before shape.Move alters the shape.
				cmd = new CompositeImageShapeChangedCmd(imageDocument.UndoRedoTargetDocumentId, num);
				shape.Move(Dx, Dy);
			} else if ((int)details.DetailType == A.ROK.A(95283)) {
				changed = true;
				ScaleX = details.ScaleX;
				ScaleY = details.ScaleY;
				ReferencePoint = details.ReferencePoint;
				
				// The scale is applied only when a reference point is supplied.
				if ((object)ReferencePoint != null) {
					imageChange.Action = ImageExtensionAction.C;
					imageChange.ScaleX = ScaleX;
					imageChange.ScaleY = ScaleY;
					imageChange.ReferencePoint = ReferencePoint.Clone();

					cmd = new CompositeImageShapeChangedCmd(imageDocument.UndoRedoTargetDocumentId, num);
					shape.Scale(ScaleX, ScaleY, ReferencePoint);
				}
			}
			
			// Applying the change to the editor and adding the command happen only when one of the
			// branches set changed.
			if (changed) {
				imageDocument.ApplyImageChange(imageChange);
				token.AddCommand(cmd);
			}
		} catch (System.Exception ex) {
			A.QPK.A(ex, new object[] { this, shape, details, token, num, imageChange, cmd, changed, Dx, Dy, ScaleX, ScaleY, ReferencePoint });
			throw;
		}
	}
#endregion

#region IAction 멤버
/// <summary>
/// No preview is drawn, because the arrangement is applied immediately in Initialize.
/// </summary>
public void Draw(Ixtador.Forms.Cad.IShapeDraw graphics) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, graphics);
		throw;
	}
}

public void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver) {
	Ixtador.Framework.Shapes.IxtadorRectangle boundary = default(Ixtador.Framework.Shapes.IxtadorRectangle);
	IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
	A.BoxGroupShape item = default(A.BoxGroupShape);
	try {
		if ((object)actReceiver == null) {
			throw new System.ArgumentNullException(A.QOK.A(206892));
		}
		actionReceiver = actReceiver;

		// ---------------------------------------------------------------------
		// 1) 가장 먼저 선택된 Shape 들을 Align 할 Shape 목록에 추가한다.

		if (1 < actReceiver.SelectedShapes.Count) {
			boundary = new IxtadorRectangle();
			// The shapes are collected only if ShapeUtil.Boundary reports success for the
			// selection.
			if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundary)) {
				enumerator = actReceiver.SelectedShapes.GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						// Every selected shape must be a BoxGroupShape, otherwise the cast throws
						// and the exception is rethrown after logging.
						item = (A.BoxGroupShape)enumerator.Current;
						shapes.Add(item);
					}
				} finally {
					if (enumerator != null) {
						enumerator.Dispose();
					}
				}
			}
		}
		// ---------------------------------------------------------------------
		// 2) 실제 alignment 작업을 수행한다.

		if (0 < shapes.Count) {
			this.Arrange();
			actionReceiver.InvalidateView((InvalidateViewLevels)A.ROK.A(95359));
			// The delegate is copied to a local before the null check, so an unsubscribe on
			// another thread cannot null it between the check and the call.
			EventHandler<ActionResultEventArgs> completedHandler = actionCompleted;
			if (completedHandler != null) {
				completedHandler(this, new ActionResultEventArgs(false, true));
			}
			return;
		}
		// The action also completes when no shapes qualified, so the caller is never left waiting
		// on it.
		EventHandler<ActionResultEventArgs> eventHandler = actionCompleted;
		if (eventHandler != null) {
			eventHandler(this, new ActionResultEventArgs(false, true));
		}
	} catch (System.Exception ex) {
		A.QPK.C(ex, this, actReceiver, boundary, enumerator, item);
		throw;
	}
}

public void KeyDown(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, keyEventArgs);
		throw;
	}
}

public void KeyUp(Ixtador.Forms.Cad.CanvasKeyEventArgs keyEventArgs) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, keyEventArgs);
		throw;
	}
}

public void MouseDown(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, mouseEventArgs);
		throw;
	}
}

public void MouseMove(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs) {
	try {
		if ((object)mouseEventArgs == null) {
			throw new System.ArgumentNullException(A.QOK.A(206915));
		}
		// The Handled flag is set from a value read from ROK.A rather than a literal.
		mouseEventArgs.Handled = (A.ROK.A(95371) != 0);
	} catch (System.Exception ex) {
		A.QPK.D(ex, this, mouseEventArgs);
		throw;
	}
}

public void MouseUp(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, mouseEventArgs);
		throw;
	}
}

public void MouseWheel(Ixtador.Forms.Cad.CanvasMouseEventArgs mouseEventArgs) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, mouseEventArgs);
		throw;
	}
}

public event EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> ActionCompleted {
	// This is a lock-free subscribe. If another thread replaced actionCompleted between the read
	// and the CompareExchange, the loop retries with the new value.
	add {
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler2 = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler3 = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		try {
			eventHandler = actionCompleted;
			do {
				eventHandler2 = eventHandler;
				eventHandler3 = (EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)System.Delegate.Combine(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange(ref actionCompleted, eventHandler3, eventHandler2);
			} while ((object)eventHandler != (object)eventHandler2);
		} catch (System.Exception ex) {
			A.QPK.C(ex, this, value, eventHandler, eventHandler2, eventHandler3);
			throw;
		}
	}
	remove {
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler2 = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs> eventHandler3 = default(EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>);
		try {
			eventHandler = actionCompleted;
			do {
				eventHandler2 = eventHandler;
				// Delegate.Remove returns the original delegate when value is not subscribed, so
				// removing an unknown handler leaves the event unchanged.
				eventHandler3 = (EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>)System.Delegate.Remove(eventHandler2, value);
				eventHandler = System.Threading.Interlocked.CompareExchange(ref actionCompleted, eventHandler3, eventHandler2);
			} while ((object)eventHandler != (object)eventHandler2);
		} catch (System.Exception ex) {
			A.QPK.C(ex, this, value, eventHandler, eventHandler2, eventHandler3);
			throw;
		}
	}
}
#endregion

#region IAction 멤버
public void AppendToContextMenu(System.Collections.Generic.IList<Ixtador.Forms.Cad.ContextMenuItemInfo> menus) {
	try {

	} catch (System.Exception ex) {
		A.QPK.D(ex, this, menus);
		throw;
	}
}

/// <summary>
/// Terminate raises ActionCompleted with the same arguments as Initialize. A caller that both
/// initializes and terminates the action receives the event twice.
/// </summary>
public void Terminate() {
	try {
		EventHandler<ActionResultEventArgs> eventHandler = actionCompleted;
		if (eventHandler != null) {
			eventHandler(this, new ActionResultEventArgs(false, true));
		}
	} catch (System.Exception ex) {
		A.QPK.A(ex, this);
		throw;
	}
}
#endregion
}
}
