using Ixtador.Forms.Cad;
using ScanMaster.Data.Laser;
namespace A
{
    /// <summary>
    /// Represents an user extended action.
    /// </summary>
    class CustomCutAction : IAction
    {
        #region Fields

        /// <summary>
        /// Set in Initialize; Terminate dereferences it, so Terminate must not run before a
        /// successful Initialize.
        /// </summary>
        IActionReceiver actionReceiver;
        /// <summary>
        /// Laser properties passed to the cut operation.
        /// </summary>
        LaserProperties laserProperties;
        IScanProjectContext controller;

        /// <summary>
        /// An event when the action has finished.
        /// </summary>
        private System.EventHandler<ActionResultEventArgs> actionCompleted;

        #endregion


        #region Constructors and finalizer

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCutAction"/> class.
        /// </summary>
        public CustomCutAction(LaserProperties laserProperties, IScanProjectContext controller)
        {
            this.laserProperties = laserProperties;
            this.controller = controller;
        }

        #endregion


        #region IAction メンバ

        /// <summary>
        /// Occurs when the action is completed.
        /// </summary>
        public event System.EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { actionCompleted += value; }
            remove { actionCompleted -= value; }
        }


        /// <summary>
        /// Called when the ongoing action need to draw on the screen.
        /// </summary>
        /// <param name="graphics">Target for drawing.</param>
        public void Draw(IShapeDraw graphics)
        {
        }


        /// <summary>
        /// Called when the context menu to be shown.
        /// </summary>
        /// <param name="menus">An arrayed context menu item list.</param>
        public void AppendToContextMenu(System.Collections.Generic.IList<ContextMenuItemInfo> menus)
        {
        }


        /// <summary>
        /// Called when the action is started.
        /// </summary>
        /// <param name="actReceiver">Action receiver object.</param>
        public void Initialize(IActionReceiver actReceiver)
        {    
            //Keep the reference.
            if (actReceiver == null)
            {
                // Fails before any shape is touched, so a null receiver never leaves a partial cut
                // behind.
                throw new System.ArgumentNullException(QOK.A(206892));
            }
            this.actionReceiver = actReceiver;

            var shapes = actionReceiver.SelectedShapes;
            // With no selection the action does nothing and leaves both the document and the view
            // unchanged.
            if (shapes.Count > ROK.A(81831))
            {
                // Get shapes that are not locked or not in locked layers
                var targetShapes = CanvasUtil.GetShapesNotLockedOrNotInLockedLayers(actionReceiver.SelectedShapes, actionReceiver.Document);
                // Locked shapes and shapes on locked layers are filtered out, so a selection made
                // up only of those is ignored without any message.
                if (targetShapes.Count > ROK.A(81835))
                {
                    //Call cut shape method
                    var roatetedshapes = new System.Collections.ObjectModel.ReadOnlyCollection<Ixtador.Framework.Shapes.IxtadorShape>(
                        targetShapes);
                    // The cut runs before the token is issued, so anything it adds to the document
                    // is not part of the undo step below.
                    Shape3DClipboard.A(roatetedshapes, actionReceiver.Document, this.laserProperties, controller.ScanProject.LaserVariables);

                    // Delete the original shapes.
                    var act = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId,
                            MJJ.CustomCutAction_CutShapes);
                    // The delete sits between issuing and returning the token, so undoing it
                    // brings back all the original shapes in one step.
                    this.actionReceiver.DeleteShapes(roatetedshapes);
                    // The token must always be returned once issued; if the delete throws, nothing
                    // here returns it.
                    this.actionReceiver.UndoRedoStack.ReturnToken(act);

                    //Deselect the previously selected shapes
                    this.actionReceiver.ClearSelectedShapes();

                    //Update the screen.
                    this.actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(81839), ROK.A(81843) != 0);
                }
            }  
        }


        /// <summary>
        /// Streaming the key-down event.
        /// </summary>
        /// <param name="keyEventArgs">Canvas key event arguments.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }


        /// <summary>
        /// Streaming the key-up event.
        /// </summary>
        /// <param name="keyEventArgs">Canvas key event arguments.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }


        /// <summary>
        /// Streaming the mouse-down event.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas mouse event arguments.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// Streaming the mouse-move event.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas mouse event arguments.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// Streaming the mouse-up event.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas mouse event arguments.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// Streaming the mouse-wheel event.
        /// </summary>
        /// <param name="mouseEventArgs">Canvas mouse event arguments.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// Completes the action.
        /// </summary>
        public void Terminate()
        {
            if (actionCompleted != null)
            {
                // The completion result is raised only when something has subscribed; the view is
                // redrawn either way.
                actionCompleted(this, new ActionResultEventArgs(ROK.A(81847) != 0, ROK.A(81851) != 0));
            }

            this.actionReceiver.InvalidateView((InvalidateViewLevels)ROK.A(81855));
        }

        #endregion
    }
}
