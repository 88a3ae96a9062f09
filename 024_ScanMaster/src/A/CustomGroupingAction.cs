/*
 * Groups the selected, unlocked canvas shapes into one new group shape, doing all its work inside
 * Initialize and then raising ActionCompleted. Initialize first calls ConfirmRemoveAssociations,
 * which looks for hatch associations touching the selection, may prompt, and can have
 * RemoveHatchAssociations append undo commands to a shared list. That list goes into an undo
 * token. ConfirmExplode then checks for three shape kinds and may prompt again, and ExplodeShapes
 * with the recursive CollectShapes builds the group's contents as clones. Of the input members,
 * only MouseMove does anything: it marks the event handled and repaints.
 */
using Ixtador.Framework.Factory;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;

namespace A
{
    //自定义成组控件实现类
    class CustomGroupingAction : IAction
    {
        /// <summary>
        /// Set by Initialize; MouseMove reads it with no null check, so Initialize must run first.
        /// </summary>
        private IActionReceiver receiver;

        /// <summary>
        /// Every exit path of Initialize raises this, whether or not a group was made.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// The asked flag guards each prompt, so once it is set no further dialog is shown. Removal
        /// runs here, before Initialize issues its token, so the commands list is already filled
        /// when the token receives it.
        /// </summary>
        private bool ConfirmRemoveAssociations(IList<IxtadorShape> shapes, List<ICommand> commands)
        {
            IList<IxtadorLayer> layerList = receiver.Document.LayerList;
            bool accepted = ROK.A(82775) != 0;
            bool asked = ROK.A(82779) != 0;
            // First pass: hatches inside the selection itself.
            foreach (IxtadorShape ixtadorShape in shapes)
            {
                if ((int)ixtadorShape.ShapeType == ROK.A(82783))
                {
                    IxtadorHatch ixtadorHatch = (IxtadorHatch)ixtadorShape;
                    if (ixtadorHatch.Associativity && !asked)
                    {
                        MessageBoxOptions messageBoxOptions = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions)ROK.A(82791) : (MessageBoxOptions)ROK.A(82787);
                        DialogResult dialogResult = MessageBox.Show(MJJ.ErrorMsg_CustomGroupingAction_RemoveAssociationBeforeGroup, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(82795), (MessageBoxIcon)ROK.A(82799), (MessageBoxDefaultButton)ROK.A(82803), messageBoxOptions);
                        if ((int)dialogResult == ROK.A(82807))
                        {
                            accepted = ROK.A(82811) != 0;
                        }
                        asked = ROK.A(82815) != 0;
                    }
                }
            }
            // Second pass: every shape of every layer, so hatches outside the selection are also
            // found when their boundary uses a selected shape. The cost grows as shapes × boundary
            // shapes × selected shapes.
            for (int layerIndex = ROK.A(82819); layerIndex < layerList.Count; layerIndex += ROK.A(82867))
            {
                IList<IxtadorShape> shapeList = layerList[layerIndex].ShapeList;
                for (int shapeIndex = ROK.A(82823); shapeIndex < shapeList.Count; shapeIndex += ROK.A(82863))
                {
                    if ((int)shapeList[shapeIndex].ShapeType == ROK.A(82827))
                    {
                        IxtadorHatch ixtadorHatch2 = (IxtadorHatch)shapeList[shapeIndex];
                        foreach (IxtadorShape shape in ixtadorHatch2.BoundaryShapeList)
                        {
                            foreach (IxtadorShape selectedShape in shapes)
                            {
                                if (shape == selectedShape)
                                {
                                    if (!ixtadorHatch2.Associativity || asked)
                                    {
                                        // This break leaves only the inner loop over the
                                        // selection; the scan goes on with the hatch's next
                                        // boundary shape.
                                        break;
                                    }
                                    MessageBoxOptions messageBoxOptions2 = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions)ROK.A(82835) : (MessageBoxOptions)ROK.A(82831);
                                    DialogResult dialogResult2 = MessageBox.Show(MJJ.ErrorMsg_CustomGroupingAction_RemoveAssociationBeforeGroup, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(82839), (MessageBoxIcon)ROK.A(82843), (MessageBoxDefaultButton)ROK.A(82847), messageBoxOptions2);
                                    if ((int)dialogResult2 == ROK.A(82851))
                                    {
                                        accepted = ROK.A(82855) != 0;
                                    }
                                    asked = ROK.A(82859) != 0;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Both flags must be set, so an associative hatch must have been found and the answer
            // accepted.
            if (asked & accepted)
            {
                this.RemoveHatchAssociations(shapes, commands);
            }
            // The result combines whether a prompt was reached with the answer given; Initialize
            // continues only when it is true.
            bool result = (asked ? 1 : 0) == ROK.A(82871) | accepted;
            return result;
        }

        /// <summary>
        /// Detaches hatches from the shapes they are associated with and records how to undo this.
        /// A selected hatch is handled directly. For any other selected shape, each hatch
        /// registered against it through an association handler is handled. In both cases the
        /// hatch's boundary is replaced by deep clones, so it no longer shares boundary objects
        /// with other shapes.
        /// </summary>
        private void RemoveHatchAssociations(IList<IxtadorShape> shapes, List<ICommand> commands)
        {
            var shapeAssociations = receiver.Document.ShapeAssociations;
            foreach (IxtadorShape ixtadorShape in shapes)
            {
                if ((int)ixtadorShape.ShapeType == ROK.A(82947))
                {
                    IxtadorHatch ixtadorHatch = (IxtadorHatch)ixtadorShape;
                    if (ixtadorHatch.Associativity)
                    {
                        ixtadorHatch.Associativity = (ROK.A(82951) != 0);
                        // The old list is read before clearing so that the remove command can
                        // record both the old boundary and the new clones.
                        IList<IxtadorShape> boundaryShapeList = ixtadorHatch.BoundaryShapeList;
                        ixtadorHatch.ClearBoundaryShapes();
                        ixtadorHatch.AddBoundaryShapes(ShapeUtil.CreateDeepClone(boundaryShapeList));
                        ICommand item = new HatchAssociationRemoveCmd(receiver.UndoRedoTargetDocumentId, receiver.Document, ixtadorHatch, boundaryShapeList, ixtadorHatch.BoundaryShapeList);
                        commands.Add(item);
                        // The registry's own undo commands follow the hatch command in this
                        // branch. In the other branch they come first.
                        IList<ICommand> collection = shapeAssociations.UnregisterAssociatedShape(ixtadorHatch, receiver.UndoRedoTargetDocumentId);
                        commands.AddRange(collection);
                    }
                }
                else
                {
                    // The handlers are copied into a new list so that unregistering inside the
                    // loop does not change the sequence being enumerated.
                    foreach (IShapeAssociationHandler shapeAssociationHandler in new List<IShapeAssociationHandler>(shapeAssociations.GetHandlers(ixtadorShape)))
                    {
                        // Unlike the branch above, Associativity is not checked here before the
                        // hatch is detached.
                        if ((int)shapeAssociationHandler.AssociatedShape.ShapeType == ROK.A(82955))
                        {
                            IxtadorHatch ixtadorHatch2 = (IxtadorHatch)shapeAssociationHandler.AssociatedShape;
                            ixtadorHatch2.Associativity = (ROK.A(82959) != 0);
                            IList<IxtadorShape> boundaryShapeList2 = ixtadorHatch2.BoundaryShapeList;
                            ixtadorHatch2.ClearBoundaryShapes();
                            ixtadorHatch2.AddBoundaryShapes(ShapeUtil.CreateDeepClone(boundaryShapeList2));
                            IList<ICommand> collection2 = receiver.Document.ShapeAssociations.UnregisterAssociatedShape(ixtadorHatch2, receiver.UndoRedoTargetDocumentId);
                            ICommand item2 = new HatchAssociationRemoveCmd(receiver.UndoRedoTargetDocumentId, receiver.Document, ixtadorHatch2, boundaryShapeList2, ixtadorHatch2.BoundaryShapeList);
                            commands.AddRange(collection2);
                            commands.Add(item2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prompts only when some selected shape is one of the three kinds tested. The loop stops
        /// at the first match, and with no match the initial flag value is returned without any
        /// dialog.
        /// </summary>
        private static bool ConfirmExplode(IList<IxtadorShape> shapes)
        {
            bool needsExplode = ROK.A(83027) != 0;
            bool confirmed = ROK.A(83031) != 0;
            foreach (IxtadorShape ixtadorShape in shapes)
            {
                if ((int)ixtadorShape.ShapeType == ROK.A(83035) || (int)ixtadorShape.ShapeType == ROK.A(83039) || (int)ixtadorShape.ShapeType == ROK.A(83043))
                {
                    needsExplode = (ROK.A(83047) != 0);
                    break;
                }
            }
            if (needsExplode)
            {
                System.Globalization.CultureInfo currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
                MessageBoxOptions messageBoxOptions = currentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions)ROK.A(83055) : (MessageBoxOptions)ROK.A(83051);
                DialogResult dialogResult = MessageBox.Show(MJJ.ErrorMsg_CustomGroupingAction_ExplodeBeforeGroup, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(83059), (MessageBoxIcon)ROK.A(83063), (MessageBoxDefaultButton)ROK.A(83067), messageBoxOptions);
                if ((int)dialogResult == ROK.A(83071))
                {
                    confirmed = (ROK.A(83075) != 0);
                }
            }
            return confirmed;
        }

        /// <summary>
        /// Builds a new flat list; the input list and its shapes are left in place for Initialize
        /// to delete.
        /// </summary>
        private static List<IxtadorShape> ExplodeShapes(IList<IxtadorShape> shapes)
        {
            List<IxtadorShape> list = new List<IxtadorShape>();
            foreach (IxtadorShape ixtadorShape in shapes)
            {
                CustomGroupingAction.CollectShapes(ixtadorShape, list);
            }
            return list;
        }

        /// <summary>
        /// Recursive: a null shape adds nothing, each exploded piece is fed back in so nested
        /// pieces of the same kinds are broken down too, and any other shape is added as a clone.
        /// </summary>
        private static void CollectShapes(IxtadorShape shape, IList<IxtadorShape> result)
        {
            if (shape != null)
            {
                if ((int)shape.ShapeType == ROK.A(83079) || (int)shape.ShapeType == ROK.A(83083) || (int)shape.ShapeType == ROK.A(83087))
                {
                    // Read from the parent before exploding. Each piece is shifted by it before
                    // recursing, so a piece that is exploded again passes on its shifted value.
                    float scale = ShapeExtenderExtensions.GetZ(shape);
                    foreach (IxtadorShape ixtadorShape in ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(83091), ROK.A(83095) != 0, ROK.esw(83099)).ResultShapes)
                    {
                        ShapeExtenderExtensions.ShiftZ(ixtadorShape, scale);
                        CustomGroupingAction.CollectShapes(ixtadorShape, result);
                    }
                    return;
                }
                result.Add(shape.Clone());
            }
        }

        //创建群组动作，无绘画图层，无Cad菜单
        public void Draw(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// No context menu entries are added while this action runs.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }
        //函数过程主体部分，包括创建信息，创建图层，检查过滤判断函数，撤销命令管理，取消选中
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(QOK.A(206892));
            }
            this.receiver = actReceiver;
            // Locked shapes are dropped here, so they are never checked, grouped or deleted.
            IList<IxtadorShape> ixtadorShapeList = CanvasUtil.FilterLockedShapes(receiver.SelectedShapes, receiver);
            List<ICommand> list = new List<ICommand>();
            // Short-circuit: the association check and its prompt run only when the filtered count
            // passes the threshold.
            if (ixtadorShapeList.Count > ROK.A(83103) && this.ConfirmRemoveAssociations(ixtadorShapeList, list))
            {
                // Commands from association removal go into the same token as the grouping, so one
                // undo step reverses both.
                ActionToken actionToken = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId, QOK.A(90404));
                actionToken.AddCommand(list);
                IxtadorGroup ixtadorGroup = (IxtadorGroup)ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(83107));
                if (CustomGroupingAction.ConfirmExplode(ixtadorShapeList))
                {
                    ixtadorGroup.AddShapes(CustomGroupingAction.ExplodeShapes(ixtadorShapeList));
                    // Called with the original shapes before they are deleted and before the group
                    // is added.
                    CanvasUtil.GetLayerFromUserAndActivateAsRequired(receiver, ixtadorShapeList);
                    receiver.DeleteShapes(ixtadorShapeList);
                    receiver.AddNewShapes(ixtadorGroup);
                    // The selection is replaced so that only the new group is selected.
                    receiver.ClearSelectedShapes();
                    receiver.AddToSelectedShapes(ixtadorGroup);
                    receiver.InvalidateView((InvalidateViewLevels)ROK.A(83111));
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }
                    // The token is returned only after listeners have been notified.
                    receiver.UndoRedoStack.ReturnToken(actionToken);
                    return;
                }
                // Declining the explode prompt discards the token unless associations were already
                // removed, in which case the token is kept so that removal can be undone.
                if (list.Count > 0)
                {
                    receiver.UndoRedoStack.ReturnToken(actionToken);
                }
                else
                {
                    receiver.UndoRedoStack.DisposeToken(actionToken);
                }
                receiver.InvalidateView((InvalidateViewLevels)ROK.A(83115));
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
                return;
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs());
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

        /// <summary>
        /// Throws on a null argument; otherwise it marks every move handled and repaints, so moves
        /// do not reach other handlers while this action is active.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(QOK.A(206915));
            }
            mouseEventArgs.Handled = (ROK.A(83119) != 0);
            receiver.InvalidateView((InvalidateViewLevels)ROK.A(83123));
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Initialize has already finished all the work, so nothing is left to release here.
        /// </summary>
        public void Terminate()
        {
        }
    }
}
