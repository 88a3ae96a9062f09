/*
 * Provides a canvas action that repaints the whole view as soon as it is initialized and then
 * reports that it has finished through ActionCompleted. Initialize does all of the work. The
 * drawing, context-menu, keyboard, mouse and Terminate hooks are empty, so the action never reacts
 * to input after it starts. Subscribing and unsubscribing swap the handler field without taking a
 * lock.
 */
using Ixtador.Forms.Cad;
using System;
using System.Collections.Generic;
using System.Threading;

namespace ScanMaster.Controls
{
    class RefreshViewAction : IAction
    {
        /// <summary>
        /// Backing delegate for ActionCompleted. The accessors replace this field with a new
        /// combined delegate and never change an existing one.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Adding a handler is a retry loop. It combines the handler with a snapshot of the
                // field, then stores the result only if the field still holds that snapshot. If
                // another thread changed the field first, the loop runs again with the newer
                // value, so neither subscription is lost.
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> eventHandler2 = eventHandler;
                    EventHandler<ActionResultEventArgs> eventHandler3 = (EventHandler<ActionResultEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.actionCompleted, eventHandler3, eventHandler2);
                    if (eventHandler == eventHandler2)
                    {
                        break;
                    }
                }
            }
            remove
            {
                EventHandler<ActionResultEventArgs> eventHandler = this.actionCompleted;
                while (true)
                {
                    EventHandler<ActionResultEventArgs> eventHandler2 = eventHandler;
                    // Removing a handler follows the same compare-and-retry pattern. After the
                    // last handler is removed, Delegate.Remove yields null, and the field goes
                    // back to null.
                    EventHandler<ActionResultEventArgs> eventHandler3 = (EventHandler<ActionResultEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.actionCompleted, eventHandler3, eventHandler2);
                    if (eventHandler == eventHandler2)
                    {
                        break;
                    }
                }
            }
        }

        public void Draw(IShapeDraw graphics)
        {
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            // Asks the receiver to redraw everything at InvalidateViewLevels.All.
            actReceiver.InvalidateView(InvalidateViewLevels.All);
            // Completion is raised only when at least one handler is subscribed.
            if (this.actionCompleted != null)
            {
                this.actionCompleted(this, new ActionResultEventArgs(false, false));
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

        public void Terminate()
        {
        }
    }
}
