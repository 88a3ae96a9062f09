/*
 * Moves the shapes selected on a canvas so they are centred, then raises Completed. Attach copies
 * the current selection into a new list, hands it to CenterShapes, sets the canvas cursor, calls
 * the canvas's B method and raises Completed. The mode given to the constructor decides whether
 * the shapes move as one group around their shared box or each shape moves around its own box.
 * When the selection is empty, Attach raises Completed and does nothing else.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace A
{

    /// <summary>
    /// One-shot tool: all the work happens in Attach. The mouse, key and paint hooks are left empty on
    /// purpose.
    /// </summary>
    internal class CenterShapesTool : KME
    {
        /// <summary>
        /// Snapshot of the canvas selection, rebuilt on every non-empty Attach and then passed to
        /// CenterShapes.
        /// </summary>
        private List<ScanShape> shapes;
        /// <summary>
        /// Fixed at construction. CenterShapes compares it with MME.Individual to choose between
        /// group and per-shape centring.
        /// </summary>
        private MME mode;
        private EventHandler<EventArgs> completed;

        public CenterShapesTool(MME mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// Outside Individual mode and above the count threshold, all shapes move together by minus
        /// the centre of their combined box. For example, a box centred at (10,5) shifts every shape
        /// by (-10,-5), so the group keeps its layout.
        /// </summary>
        private void CenterShapes(List<ScanShape> list)
        {
            // The group branch runs only outside Individual mode when the list count passes the
            // threshold. In other modes, a list at or below the threshold matches neither branch
            // and nothing moves.
            if (this.mode != MME.Individual && COH.A(list) > YME.A(23084))
            {
                BoundingBox boundingBox = LQF.A();
                // When IJE.A returns false, no shape is moved and the method ends without trying
                // per-shape centring.
                if (IJE.A(list, boundingBox))
                {
                    Point3D center = UGF.A(boundingBox);
                    for (int i = YME.A(23088); i < COH.A(list); i += YME.A(23096))
                    {
                        // Every shape gets the same negated centre offset, so their positions
                        // relative to each other stay the same.
                        IJE.A(EOH.A(list, i), -TGF.A(center), -SGF.A(center), YME.drl(23092));
                    }
                    return;
                }
            }
            else if (this.mode == MME.Individual)
            {
                BoundingBox shapeBox = LQF.A();
                for (int j = YME.A(23100); j < COH.A(list); j += YME.A(23108))
                {
                    if (CQG.A(EOH.A(list, j), shapeBox))
                    {
                        Point3D shapeCenter = UGF.A(shapeBox);
                        IJE.A(EOH.A(list, j), -TGF.A(shapeCenter), -SGF.A(shapeCenter), YME.drl(23104));
                    }
                }
            }
        }

        /// <summary>
        /// The add and remove accessors read the current delegate and build a replacement through
        /// MKH.A or NKH.A. Interlocked.CompareExchange stores the replacement only if the field
        /// still holds the delegate that was read, and the loop retries otherwise, so two
        /// subscriptions made at once cannot overwrite each other.
        /// </summary>
        public event EventHandler<EventArgs> Completed
        {
            add
            {
                EventHandler<EventArgs> eventHandler = this.completed;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)(object)MKH.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.completed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<EventArgs> eventHandler = this.completed;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)(object)NKH.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.completed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public void Draw(IDraw draw)
        {
        }

        /// <summary>
        /// An empty selection with no subscriber returns without changing anything, and the cursor
        /// and the B call are skipped.
        /// </summary>
        public void Attach(CanvasControl canvasControl)
        {
            if (WII.A(VII.A(canvasControl)) == 0)
            {
                if (this.completed != null)
                {
                    this.completed(this, new EventArgs());
                    return;
                }
            }
            else
            {
                // Copying into a separate list lets CenterShapes work on a plain List rather than
                // the canvas's read-only collection.
                this.shapes = EOE.A();
                ReadOnlyCollection<ScanShape> selected = VII.A(canvasControl);
                for (int i = YME.A(23112); i < WII.A(selected); i += YME.A(23116))
                {
                    WCF.A(this.shapes, UII.A(selected, i));
                }
                this.CenterShapes(this.shapes);
                canvasControl.A = PreviewCanvasCursors.GetCursor((VLE)YME.A(23120));
                canvasControl.B((JME)YME.A(23124));
                // Completed is raised last, so subscribers see the shapes already moved and the
                // cursor already set.
                if (this.completed != null)
                {
                    this.completed(this, new EventArgs());
                }
            }
        }

        public void MouseDown(YLE e)
        {
        }

        public void MouseMove(YLE e)
        {
        }

        public void MouseUp(YLE e)
        {
        }

        public void KeyDown(KeyEventArgs e)
        {
        }

        public void Cancel()
        {
        }
    }
}
