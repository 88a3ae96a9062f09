/*
 * Turns the current selection into a single group shape as one undoable step. Initialize does all
 * the work as soon as the action starts. It copies the selection, and CheckCutOuts asks whether
 * associative hatch cutouts may be released, collecting the undo commands for that release before
 * an undo token is issued. ConfirmGroupAction then asks about arrays and images, and
 * ExtractGroupingCandidates explodes those and clones everything else into the new group, which
 * replaces the originals. ActionCompleted is raised on every path out of Initialize, and only
 * MouseMove does anything afterwards, refreshing the action layers.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using Ixtador.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Has no interactive phase: grouping finishes inside Initialize, so every input handler except
    /// MouseMove is empty.
    /// </summary>
    public class GroupingAction : IAction
    {
        /// <summary>
        /// Assigned only in Initialize and used by every helper for the document, selection, undo
        /// stack and view, so those helpers and MouseMove depend on Initialize having run first.
        /// </summary>
        IActionReceiver _actReceiver;

        /// <summary>
        /// Backing delegate for the ActionCompleted accessors; it stays null until a handler
        /// subscribes, which is why every raise checks for null first.
        /// </summary>
        EventHandler<ActionResultEventArgs> actionCompleted = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingAction" /> class.
        /// </summary>
        public GroupingAction()
        {
        }

        /// <summary>
        /// Returns false only when the cutout prompt was shown and the user answered No. With no
        /// associative hatch involved, or after a Yes, it returns true, and a Yes has already
        /// released the cutouts and appended their undo commands to paramUndoableList. The prompt
        /// appears at most once per call.
        /// </summary>
        bool CheckCutOuts(IList<IxtadorShape> paramSelectedShape, List<ICommand> paramUndoableList)
        {
            IList<IxtadorLayer> layerList = _actReceiver.Document.Layers;
            bool exValueFlag = false;
            // Records that the prompt was shown, so later matches neither ask again nor overwrite
            // the answer kept in exValueFlag.
            bool confirmDone = false;

            // 선택된 도형 검사
            foreach (IxtadorShape shape in paramSelectedShape)
            {
                // First pass: a selected hatch that is still associative is enough to trigger the
                // prompt.
                if (shape.ShapeType == IxtadorShapeType.Hatch)
                {
                    if (((IxtadorHatch)shape).Associativity)
                    {
                        if (!confirmDone)
                        {
                            // Right-to-left UI cultures get right-aligned, right-to-left reading;
                            // other cultures pass no options (0).
                            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                : 0;
                            // Button1, the Yes button, is the default, and the Warning icon marks
                            // the question as one that changes hatches.
                            if (MessageBox.Show(
                                Strings.AskRemoveCutouts,
                                Application.ProductName,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1,
                                options)
                                == DialogResult.Yes)
                            {
                                exValueFlag = true;
                            }
                            confirmDone = true;
                        }
                    }
                }
            }

            // 문서 내의 도형 고찰
            for (int i = 0; i < layerList.Count; i++)
            {
                // Second pass walks every hatch in every layer, selected or not, looking for
                // hatches whose boundary uses a selected shape.
                IList<IxtadorShape> curShapes = layerList[i].Shapes;
                for (int j = 0; j < curShapes.Count; j++)
                {
                    if (curShapes[j].ShapeType == IxtadorShapeType.Hatch)
                    {
                        IxtadorHatch hatch = (IxtadorHatch)curShapes[j];
                        // Each boundary shape of the hatch is compared with every selected shape.
                        foreach (IxtadorShape childItem in hatch.BoundaryShapeList)
                        {
                            foreach (IxtadorShape curSelectedItem in paramSelectedShape)
                            {
                                if (childItem == curSelectedItem)
                                {
                                    // A non-associative hatch that shares a boundary shape matches
                                    // here but never prompts.
                                    if (hatch.Associativity && !confirmDone)
                                    {
                                        MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                            ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                                            : 0;
                                        if (MessageBox.Show(
                                            Strings.AskRemoveCutouts,
                                            Application.ProductName,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Warning,
                                            MessageBoxDefaultButton.Button1,
                                            options)
                                            == DialogResult.Yes)
                                        {
                                            exValueFlag = true;
                                        }
                                        confirmDone = true;
                                    }
                                    // Leaves only the loop over selected shapes; the scan goes on
                                    // with this hatch's next boundary shape.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Release needs an explicit Yes; having shown the prompt is not enough.
            if (confirmDone && exValueFlag)
            {
                ReleaseCutOuts(paramSelectedShape, paramUndoableList);
            }
            // Not asked gives true, asked and Yes gives true, asked and No gives false.
            return (!confirmDone || exValueFlag);
        }

        /// <summary>
        /// Breaks associations in two ways: a selected associative hatch is detached from its
        /// boundary, and for any other selected shape each associated hatch found through the
        /// mediator is detached. Each detachment queues a HatchAssociationRemoveCmd and the
        /// commands returned by UnregisterAssociatedShape for the caller's undo token.
        /// </summary>
        void ReleaseCutOuts(IList<IxtadorShape> paramSelectedShape, List<ICommand> paramUndoableList)
        {
            var mediator = _actReceiver.Document.ShapeAssociations;
            foreach (IxtadorShape selectedShape in paramSelectedShape)
            {
                if (selectedShape.ShapeType == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch hatch = (IxtadorHatch)selectedShape;
                    if (hatch.Associativity)
                    {
                        hatch.Associativity = false;
                        var lineList = hatch.BoundaryShapeList;
                        // In this branch both boundary arguments are read before unregistering,
                        // and this command is queued ahead of the unregister commands.
                        ICommand cmd = new HatchAssociationRemoveCmd(
                            _actReceiver.UndoRedoTargetDocumentId,
                            _actReceiver.Document,
                            hatch,
                            lineList,
                            hatch.BoundaryShapeList);
                        paramUndoableList.Add(cmd);
                        // Unregistering returns its own undo commands, which are appended after
                        // the removal command.
                        IList<ICommand> commandList = mediator.UnregisterAssociatedShape(hatch, _actReceiver.UndoRedoTargetDocumentId);
                        paramUndoableList.AddRange(commandList);
                    }
                }
                else
                {
                    // ToList walks a fixed copy of the handlers, so the loop is not affected if
                    // UnregisterAssociatedShape changes the mediator's registrations.
                    foreach (IShapeAssociationHandler item in mediator.GetHandlers(selectedShape).ToList())
                    {
                        if (item.AssociatedShape.ShapeType == IxtadorShapeType.Hatch)
                        {
                            IxtadorHatch hatch = (IxtadorHatch)item.AssociatedShape;
                            hatch.Associativity = false;

                            // Captured before unregistering; the boundary list is read again
                            // afterwards for the command's last argument.
                            var olditems = hatch.BoundaryShapeList;

                            IList<ICommand> commandList = mediator.UnregisterAssociatedShape(hatch, _actReceiver.UndoRedoTargetDocumentId);
                            ICommand cmd = new HatchAssociationRemoveCmd(
                                _actReceiver.UndoRedoTargetDocumentId,
                                _actReceiver.Document,
                                hatch,
                                olditems,
                                hatch.BoundaryShapeList);
                            // Here the unregister commands are queued before the
                            // HatchAssociationRemoveCmd, the reverse of the hatch branch.
                            paramUndoableList.AddRange(commandList);
                            paramUndoableList.Add(cmd);
                        }
                    }
                }
            }
        }

        // 메시지 체크
        static bool ConfirmGroupAction(IList<IxtadorShape> paramSelectedShape)
        {
            // Image shapes count here along with both array types; any one of them is enough to
            // ask once.
            bool hasArray = false; // 어레이가 포함되어 있는지를 검사한다.
            bool proceedNext = true;

            foreach (IxtadorShape item in paramSelectedShape)
            {
                if (item.ShapeType == IxtadorShapeType.PolarArray || item.ShapeType == IxtadorShapeType.RectangularArray || item.ShapeType == IxtadorShapeType.Image)
                {
                    hasArray = true;
                    break;
                }
            }

            if (hasArray)
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                    ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign
                    : 0;
                // Only an explicit No cancels; Yes keeps proceedNext true, and a selection with no
                // array or image never shows the prompt.
                if (MessageBox.Show(
                    Strings.AskUseOfCommonVariable,
                    Application.ProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    options)
                    == DialogResult.No)
                {
                    proceedNext = false;
                }
            }
            return proceedNext;
        }

        /// <summary>
        /// Builds a new flat list for the group. Every entry is produced by Clone in the recursive
        /// overload, not taken from the selection, which is why Initialize can delete the selected
        /// shapes afterwards.
        /// </summary>
        static List<IxtadorShape> ExtractGroupingCandidates(IList<IxtadorShape> paramSelectedShape)
        {
            List<IxtadorShape> retVal = new List<IxtadorShape>();
            foreach (IxtadorShape item in paramSelectedShape)
            {
                ExtractGroupingCandidates(item, retVal);
            }
            return retVal;
        }

        // 재귀 그룹화 객체 추출
        static void ExtractGroupingCandidates(IxtadorShape paramSelectedShape, IList<IxtadorShape> paramShapeList)
        {
            // Null entries, including any null piece from an explosion, are skipped.
            if (paramSelectedShape != null)
            {
                // Arrays and images are exploded one level and each piece is fed back in, so
                // nesting is flattened until no array or image remains. For example, a rectangular
                // array whose item is a polar array of lines is exploded twice, and only the lines
                // are cloned into the list.
                if (paramSelectedShape.ShapeType == IxtadorShapeType.Image ||
                    paramSelectedShape.ShapeType == IxtadorShapeType.RectangularArray ||
                    paramSelectedShape.ShapeType == IxtadorShapeType.PolarArray)
                {
                    // The shapes are exploded one level with a scale of 1.0, so their geometry
                    // stays at its current size.
                    IEnumerable<IxtadorShape> explodeList = ShapeExploder.ExplodeShapes(paramSelectedShape, ExplodeOption.OneLevel, true, 1.0f).ResultShapes;
                    foreach (IxtadorShape item in explodeList)
                    {
                        ExtractGroupingCandidates(item, paramShapeList);
                    }
                }
                else
                {
                    // Any other shape, including a nested group, is cloned whole rather than
                    // flattened.
                    IxtadorShape anonymousShape = paramSelectedShape.Clone();
                    paramShapeList.Add(anonymousShape);
                }
            }
         
        }

        #region ===== IAction <Member> =====

        /// <summary>
        /// Occurs when the action ends.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                actionCompleted += value;
            }
            remove
            {
                actionCompleted -= value;
            }
        }

        /// <summary>
        /// Draws the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Appends the action-specific menu items.
        /// </summary>
        /// <param name="menus">The action-specific menu items.</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Initializes the specified action receiver.
        /// </summary>
        /// <param name="actReceiver">The action receiver.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Fails before any state is touched.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            _actReceiver = actReceiver;

            // A separate copy, so calls below that change the receiver's selection do not alter
            // the list being grouped and deleted.
            IList<IxtadorShape> paramSelectedShape = new List<IxtadorShape>(_actReceiver.SelectedShapes);
            // Cutout-release commands are produced before the token exists and are added to it
            // once it is issued.
            List<ICommand> tempUndoables = new List<ICommand>();
            // An empty selection, or a No at the cutout prompt, ends the action with no token and
            // no change.
            if (paramSelectedShape.Count > 0 && CheckCutOuts(paramSelectedShape, tempUndoables))
            {
                var token = _actReceiver.UndoRedoStack.IssueNewToken(
                    _actReceiver.CanvasId,
                    "DialogCreateGroup");
                token.AddCommand(tempUndoables);

                // The group is created before the array question and is simply dropped if the user
                // declines.
                IxtadorGroup shape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                if (ConfirmGroupAction(paramSelectedShape))
                {
                    shape.AddShapes(ExtractGroupingCandidates(paramSelectedShape));
                    // The originals are removed before the group is added, and the group is then
                    // selected so it replaces them in the document and in the selection.
                    _actReceiver.DeleteShapes(paramSelectedShape);
                    _actReceiver.AddNewShapes(shape);
                    _actReceiver.AddToSelectedShapes(shape);
                    _actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // Completion is reported before the token goes back to the undo stack.
                    if (actionCompleted != null)
                        actionCompleted(this, new ActionResultEventArgs());
                    _actReceiver.UndoRedoStack.ReturnToken(token);
                }
                else
                {
                    // Declining the array question disposes the token, along with any
                    // cutout-release commands already added to it, instead of returning it. The
                    // view is still refreshed and completion still raised.
                    _actReceiver.UndoRedoStack.DisposeToken(token);
                    _actReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    if (actionCompleted != null)
                        actionCompleted(this, new ActionResultEventArgs());
                }
            }
            else
            {
                // Reached for an empty selection or a No at the cutout prompt.
                if (actionCompleted != null)
                    actionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Fires when a key is pressed.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Fires when a key is unpressed.
        /// </summary>
        /// <param name="keyEventArgs">The <see cref="CanvasKeyEventArgs" /> instance containing the event data.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse button is pressed.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse pointer is moved.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Marks the move as consumed and redraws only the action layers.
            mouseEventArgs.Handled = true;
            _actReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Fires when a mouse button is unpressed.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse wheel is rotated.
        /// </summary>
        /// <param name="mouseEventArgs">The <see cref="CanvasMouseEventArgs" /> instance containing the event data.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates the action. It is called when the action is necessary to be released by others.
        /// </summary>
        public void Terminate()
        {
        }

        #endregion IAction <Member> =====
    }
}
