/*
 * Applies, all at once when the action is initialized, the moves that DLF.A computes for the
 * selected shapes under a DistributeStyle, with no mouse interaction. Initialize gathers the
 * shapes through FW.A, HHF.A and GHF.A, and DLF.A turns them into ShapeArrangeDetails.
 * DistributeShapes then applies each move entry through MoveShape, collecting one command per
 * moved shape under a single ActionToken before closing it. MoveShape builds image and non-image
 * commands differently, and in both the order of building the command and moving the shape
 * matters.
 */
using A;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// DistributingAction
    /// </summary>
    public class DistributingAction : IAction
    {
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Fixed at construction and passed to DLF.A.
        /// </summary>
        private DistributeStyle distributeStyle;
        private EventHandler<ActionResultEventArgs> actionCompleted;
        public DistributingAction(DistributeStyle distributeStyle)
        {
            this.distributeStyle = distributeStyle;
        }

        /// <summary>
        /// When DLF.A produces no details, nothing happens and no ActionToken is opened. Otherwise
        /// every moved shape adds its command to the one token. DNE.A then receives the full shape
        /// list, and VW.A closes the token after all the moves.
        /// </summary>
        private void DistributeShapes(IList<IxtadorShape> shapes)
        {
            IList<ShapeArrangeDetails> arrangeDetails = FHF.A();
            DLF.A(shapes, this.distributeStyle, arrangeDetails);
            if (YGF.A(arrangeDetails) > 0)
            {
                ActionToken actionToken = XW.A(EQB.A(this.actionReceiver), GQB.A(this.actionReceiver), VH.A(50868));
                for (int i = 0; i < YGF.A(arrangeDetails); i++)
                {
                    ShapeArrangeDetails objInfo = DHF.A(arrangeDetails, i);
                    // Only move entries are moved. Other detail entries are skipped.
                    if (CHF.A(objInfo) == ShapeDetailType.MoveDetail)
                    {
                        IxtadorShape shape = BHF.A(objInfo);
                        this.MoveShape(shape, AHF.A(objInfo), ZGF.A(objInfo), actionToken);
                    }
                }
                DNE.A(this.actionReceiver, shapes);
                VW.A(EQB.A(this.actionReceiver), actionToken);
            }
        }

        /// <summary>
        /// For images, the command is created before DLC.A moves the image, and UpdateImageCommand
        /// then gives it the moved image. For other shapes, LKC.A is called before the move, and
        /// its result is passed together with the moved shape.
        /// </summary>
        private void MoveShape(IxtadorShape shape, float offsetX, float offsetY, ActionToken actionToken)
        {
            if (XR.A(shape) == IxtadorShapeType.Image)
            {
                IxtadorImage image = (IxtadorImage)shape;
                ICommand cmd = this.CreateImageChangeCommand(image);
                DLC.A(shape, offsetX, offsetY);
                DistributingAction.UpdateImageCommand(image, cmd);
                XS.A(actionToken, cmd);
            }
            else
            {
                IxtadorShape oriShape = LKC.A(shape);
                DLC.A(shape, offsetX, offsetY);
                ICommand cmd2 = this.CreateShapeChangeCommand(oriShape, shape);
                XS.A(actionToken, cmd2);
            }
        }

        /// <summary>
        /// Throws LGE.A's exception when MGE.A finds no CompositeIndex for the shape; otherwise the
        /// index's DT.A and CT.A values go into the command.
        /// </summary>
        private ICommand CreateShapeChangeCommand(IxtadorShape oriShape, IxtadorShape shape)
        {
            CompositeIndex compositeIndex = MGE.A(this.actionReceiver, shape);
            if (compositeIndex == null)
            {
                throw LGE.A(VH.A(36320), VH.A(36498));
            }
            return SLE.A(GGE.A(this.actionReceiver), shape, oriShape, DT.A(compositeIndex), CT.A(compositeIndex));
        }

        /// <summary>
        /// Same pattern as CreateShapeChangeCommand, but the index comes from RGE.A on XT.A of the
        /// receiver.
        /// </summary>
        private ICommand CreateImageChangeCommand(IxtadorImage image)
        {
            CompositeIndex compositeIndex = RGE.A(XT.A(this.actionReceiver), image);
            if (compositeIndex == null)
            {
                throw LGE.A(VH.A(33967), VH.A(34155));
            }
            return QGE.A(GGE.A(this.actionReceiver), image, DT.A(compositeIndex), CT.A(compositeIndex));
        }

        /// <summary>
        /// Only an ImageWithoutRasterPropertyChangeCmd is updated; any other command is left as it
        /// was created.
        /// </summary>
        private static void UpdateImageCommand(IxtadorImage image, ICommand cmd)
        {
            ImageWithoutRasterPropertyChangeCmd imageCmd = cmd as ImageWithoutRasterPropertyChangeCmd;
            if (imageCmd != null)
            {
                SGE.A(imageCmd, image);
            }
        }

        /// <summary>
        /// Action가 종료되었을 때 발생하는 이벤트
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)NL.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
            remove
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                EventHandler<ActionResultEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> value2 = (EventHandler<ActionResultEventArgs>)OL.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this.actionCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// 초기화. Action이 실행이 되면 초기화하기 위한 단계
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            // A null receiver throws before anything is stored.
            if (actReceiver == null)
            {
                throw TQB.A(VH.A(14074));
            }
            this.actionReceiver = actReceiver;
            IList<IxtadorShape> shapes = GHF.A(HHF.A(FW.A(this.actionReceiver), this.actionReceiver));
            // Fewer than three shapes is rejected: completion is raised with XXC.A(true, true) and
            // nothing moves. On success the shape layers are invalidated before completion is
            // raised with XXC.A(false, true).
            if (ZS.A(shapes) > 2)
            {
                this.DistributeShapes(shapes);
                HP.A(this.actionReceiver, InvalidateViewLevels.ShapeLayers);
                if (this.actionCompleted != null)
                {
                    BQB.A(this.actionCompleted, this, XXC.A(false, true));
                }
            }
            else if (this.actionCompleted != null)
            {
                BQB.A(this.actionCompleted, this, XXC.A(true, true));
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
            // A null argument throws. Otherwise UQB.A is called with true and the action layers
            // are invalidated, even though Draw paints nothing.
            if (mouseEventArgs == null)
            {
                throw TQB.A(VH.A(14097));
            }
            UQB.A(mouseEventArgs, true);
            HP.A(this.actionReceiver, InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
        }
    }
}
