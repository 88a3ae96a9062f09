/*
 * Swaps the manipulator on selected, unlocked elliptical-arc shapes of one manipulator type for
 * another as a single undoable step. All the work happens in Initialize, and the input and drawing
 * handlers do nothing. Initialize stores the receiver in the actionReceiver field, which
 * CreatePropertyChangeCommand and Terminate then read. So Initialize must run before either of
 * them.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;

namespace A
{
    internal class ConvertToCircularArcAction : IAction
    {
        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Does the whole conversion at once, then raises ActionCompleted with default arguments.
        /// That event fires even when nothing was selected or nothing qualified.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            IList<IxtadorShape> list;
            if (actReceiver == null)
            {
                throw new ArgumentNullException(QOK.A(206892));
            }
            // Stored before any other step because CreatePropertyChangeCommand and Terminate read
            // this field rather than a parameter.
            this.actionReceiver = actReceiver;
            if (this.actionReceiver.SelectedShapes.Count > ROK.A(59835))
            {
                // Drops locked shapes and shapes on locked layers, so they are neither converted
                // nor reselected.
                list = CanvasUtil.GetShapesNotLockedOrNotInLockedLayers(this.actionReceiver.SelectedShapes, this.actionReceiver.Document);
                if (list.Count > ROK.A(59839))
                {
                    List<IxtadorShape> list2 = new List<IxtadorShape>();
                    foreach (IxtadorShape ixtadorShape in list)
                    {
                        // A shape is kept only if both its shape type and its manipulator type
                        // match values from ROK.A. The cast on the next line relies on the
                        // shape-type check.
                        if (ixtadorShape.ShapeType == ((IxtadorShapeType)ROK.A(59843)))
                        {
                            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)ixtadorShape;
                            if (ixtadorEllipticalArc.Manipulator.ManipulatorType == ((IxtadorManipulatorType)ROK.A(59847)))
                            {
                                list2.Add(ixtadorEllipticalArc);
                            }
                        }
                    }
                    if (list2.Count > ROK.A(59851))
                    {
                        // One token groups every command, so a single undo reverts the whole
                        // batch. The same token is handed back to the stack after the selection is
                        // updated.
                        ActionToken actionToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, MJJ.ConvertToCircularArc);
                        List<ICommand> list3 = new List<ICommand>();
                        foreach (IxtadorShape ixtadorShape2 in list2)
                        {
                            IxtadorEllipticalArc ixtadorEllipticalArc2 = ixtadorShape2 as IxtadorEllipticalArc;
                            if (ixtadorEllipticalArc2 != null)
                            {
                                // The clone is taken before the manipulator is replaced, so the
                                // command can hold the shape's prior state for undo.
                                IxtadorShape ixtadorShape3 = ixtadorEllipticalArc2.Clone();
                                ixtadorEllipticalArc2.Manipulator = ShapeFactory.GetManipulator((IxtadorManipulatorType)ROK.A(59855));
                                ICommand command = this.CreatePropertyChangeCommand(ixtadorShape3, ixtadorEllipticalArc2);
                                list3.Add(command);
                            }
                        }
                        actionToken.AddCommand(list3);
                        // Listeners are notified first. Then the selection is replaced with
                        // exactly the converted shapes.
                        actReceiver.ShapePropertyChanged(list2);
                        actReceiver.ClearSelectedShapes();
                        actReceiver.AddToSelectedShapes(list2);
                        actReceiver.UndoRedoStack.ReturnToken(actionToken);
                    }
                    // This runs whenever unlocked shapes remained after filtering, even if none of
                    // them qualified for conversion.
                    this.actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(59859), ROK.A(59863) != 0);
                }
            }
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs());
            }
        }

        /// <summary>
        /// Finds the changed shape's shape index and layer index in the document, which the command
        /// needs to locate it on undo or redo. Throws ArgumentException if the shape is not found.
        /// </summary>
        private ICommand CreatePropertyChangeCommand(IxtadorShape oldShape, IxtadorShape changedShape)
        {
            CompositeIndex compositeIndex = this.actionReceiver.FindShapeIndex(changedShape);
            if (compositeIndex == null)
            {
                throw new ArgumentException(MJJ.ScanMaster_ChangedShapeDoesNotExists);
            }
            return new ShapePropertyChangeCmd(this.actionReceiver.UndoRedoTargetDocumentId, changedShape, oldShape, compositeIndex.ShapeIndex, compositeIndex.LayerIndex);
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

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
        /// Reads actionReceiver, so calling it before Initialize fails. It raises ActionCompleted
        /// with flags from ROK.A, then invalidates the view.
        /// </summary>
        public void Terminate()
        {
            if (this.ActionCompleted != null)
            {
                this.ActionCompleted(this, new ActionResultEventArgs(ROK.A(59923) != 0, ROK.A(59927) != 0));
            }
            this.actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(59931));
        }

        private IActionReceiver actionReceiver;
    }
}
