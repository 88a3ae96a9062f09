/*
 * Draws a freehand cubic Bezier path while the mouse is dragged and inserts it on release.
 * MouseDown starts a path at the pointer. MouseMove shapes the current segment in currentSegment
 * and, through ExtendSegment, either stretches it or commits it to points and starts a new one at
 * its end. points holds the first point followed by three entries per committed segment, and
 * connectionModes holds one Smooth entry per committed segment. MouseUp inserts the path when at
 * least one segment was committed and resets for the next path; the action stays active, and only
 * Terminate raises ActionCompleted.
 */
namespace Ixtador.Forms.Cad.Insert
{
    public class FreehandPathInsertingAction : IAction
    {
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Idle between paths. MouseDown leaves Idle, MouseMove walks the other states, and MouseUp
        /// returns to Idle.
        /// </summary>
        private DrawingState state;

        /// <summary>
        /// Flat list: index 0 is the first point, and each committed segment then adds its two
        /// control points and its end point, so anchors sit at 0, 3, 6 and so on.
        /// </summary>
        private System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> points;

        private System.Collections.Generic.List<global::Ixtador.Framework.Shapes.BezierConnectionMode> connectionModes;

        /// <summary>
        /// Four entries: start, start control, end control and end of the segment being drawn. Only
        /// entries 1 to 3 are copied out on commit, because entry 0 is the previous end, which is
        /// already in points.
        /// </summary>
        private global::Ixtador.Framework.Shapes.IxtadorPoint[] currentSegment;

        private System.EventHandler<ActionResultEventArgs> actionCompleted;

        public FreehandPathInsertingAction()
        {
        }

        /// <summary>
        /// Called on each move once state is Extending, with the pointer position.
        /// </summary>
        private void ExtendSegment(global::Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            float tolerance = 1f;
            // The end tangent is kept as the angle of the last control leg, in the same unit as the
            // drag direction.
            float endTangent = (float)global::A.PJC.A(-3f * global::A.KK.A(currentSegment[2]) + 3f * global::A.KK.A(currentSegment[3]), -3f * global::A.LK.A(currentSegment[2]) + 3f * global::A.LK.A(currentSegment[3]));
            float direction = (float)global::A.PJC.A(global::A.KK.A(currentSegment[3]) - global::A.KK.A(point), global::A.LK.A(currentSegment[3]) - global::A.LK.A(point));
            // Compares the two directions through tan(a-b), so opposite directions count as equal,
            // with the tolerance in the unit that CLC returns.
            if (global::A.XKC.A((float)global::A.CLC.A(global::A.TIB.A((float)System.Math.Tan(endTangent - direction))), 0f, tolerance))
            {
                // Same direction within tolerance: the segment is stretched in place. Only its end
                // control and end point change, and nothing is committed.
                global::Ixtador.Framework.Shapes.IxtadorPoint endControl = global::A.OM.A();
                global::A.IS.A(endControl, (float)(global::A.LK.A(currentSegment[3]) - 1d * global::A.XL.A(direction)));
                global::A.FS.A(endControl, (float)(global::A.KK.A(currentSegment[3]) - 1d * global::A.WL.A(direction)));
                currentSegment[2] = endControl;
                global::A.MM.A(currentSegment[3], point);
            }
            else
            {
                // The direction turned past the tolerance. The start control is recomputed from
                // the end tangent and the end control from the new direction, and then the segment
                // is committed.
                global::Ixtador.Framework.Shapes.IxtadorPoint startControl = global::A.OM.A();
                global::A.IS.A(startControl, (float)(global::A.LK.A(currentSegment[0]) + 1d * global::A.XL.A(endTangent)));
                global::A.FS.A(startControl, (float)(global::A.KK.A(currentSegment[0]) + 1d * global::A.WL.A(endTangent)));
                global::Ixtador.Framework.Shapes.IxtadorPoint endControl = global::A.OM.A();
                global::A.IS.A(endControl, (float)(global::A.LK.A(currentSegment[3]) - 1d * global::A.XL.A(direction)));
                global::A.FS.A(endControl, (float)(global::A.KK.A(currentSegment[3]) - 1d * global::A.WL.A(direction)));
                currentSegment[1] = startControl;
                currentSegment[2] = endControl;
                // Entries 1 to 3 are appended in order, keeping the three-per-segment layout of
                // points.
                for (int index = 1; index < 4; index++)
                {
                    global::A.APC.A(points, global::A.BPC.A(currentSegment[index]));
                }
                global::A.ZVD.A(connectionModes, global::Ixtador.Framework.Shapes.BezierConnectionMode.Smooth);
                // The next segment starts as four references to one copy of the committed end
                // point. NewSegment makes the next move set its start control.
                global::Ixtador.Framework.Shapes.IxtadorPoint nextStart = global::A.BPC.A(currentSegment[3]);
                currentSegment[0] = nextStart;
                currentSegment[1] = nextStart;
                currentSegment[2] = nextStart;
                currentSegment[3] = nextStart;
                state = DrawingState.NewSegment;
            }
        }

        private static global::Ixtador.Framework.Shapes.IxtadorBezierPath CreateBezierPath(System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> pathPoints, System.Collections.Generic.List<global::Ixtador.Framework.Shapes.BezierConnectionMode> modes)
        {
            // Used both for the inserted path and for every preview in Draw, so each repaint
            // builds a new path shape.
            global::Ixtador.Framework.Shapes.IxtadorBezierPath path = (global::Ixtador.Framework.Shapes.IxtadorBezierPath)global::A.KS.A(global::Ixtador.Framework.Shapes.IxtadorShapeType.BezierPath);
            SetPoints(path, pathPoints);
            SetConnectionModes(path, modes);
            return path;
        }

        private static void SetPoints(global::Ixtador.Framework.Shapes.IxtadorBezierPath path, System.Collections.Generic.IList<global::Ixtador.Framework.Shapes.IxtadorPoint> pathPoints)
        {
            // A call is made on the path's point collection before it is filled, and then each
            // point is passed in list order. The order matters because entries 0, 3, 6 and so on
            // are read as anchors.
            global::A.AWD.A(global::A.AKC.A(path));
            global::System.Collections.Generic.IEnumerator<global::Ixtador.Framework.Shapes.IxtadorPoint> enumerator = global::A.QWC.A(pathPoints);
            try
            {
                while (global::A.FN.A(enumerator))
                {
                    global::Ixtador.Framework.Shapes.IxtadorPoint point = global::A.PWC.A(enumerator);
                    global::A.FZC.A(global::A.AKC.A(path), point);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    global::A.ZR.A(enumerator);
                }
            }

        }

        private static void SetConnectionModes(global::Ixtador.Framework.Shapes.IxtadorBezierPath path, System.Collections.Generic.IList<global::Ixtador.Framework.Shapes.BezierConnectionMode> modes)
        {
            // Same pattern as SetPoints, for the connection modes.
            global::A.DWD.A(global::A.EVD.A(path));
            var enumerator = global::A.CWD.A(modes);
            try
            {
                while (global::A.FN.A(enumerator))
                {
                    global::Ixtador.Framework.Shapes.BezierConnectionMode mode = global::A.BWD.A(enumerator);
                    global::A.DVD.A(global::A.EVD.A(path), mode);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    global::A.ZR.A(enumerator);
                }
            }
        }

        private void InsertPath()
        {
            global::Ixtador.Framework.Shapes.IxtadorBezierPath path = CreateBezierPath(points, connectionModes);
            // The insertion is bracketed by an undo-redo token taken before the path is handed to
            // the receiver and handed back afterwards.
            global::Ixtador.Framework.UndoRedo.ActionToken token = global::A.XW.A(global::A.EQB.A(actionReceiver), global::A.GQB.A(actionReceiver), global::A.VH.A(29570));
            global::A.FQB.A(actionReceiver, path);
            global::A.VW.A(global::A.EQB.A(actionReceiver), token);
            // ActionCompleted is not raised here, so further paths can be drawn with the same
            // action.
            global::A.UW.A(actionReceiver);
            global::A.DQB.A(actionReceiver, path);
        }

        public event System.EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                // Lock-free add: the combined delegate is swapped in only if the field still holds
                // the value that was read, otherwise the loop retries.
                System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> current = actionCompleted;
                System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> combined = (System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>)global::A.NL.A(previous, value);
                    current = global::System.Threading.Interlocked.CompareExchange<System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>>(ref actionCompleted, combined, previous);
                }
                while (object.ReferenceEquals(current, previous) == false);
            }
            remove
            {
                // Same retry loop, swapping in the delegate with value taken out.
                System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> current = actionCompleted;
                System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> previous;
                do
                {
                    previous = current;
                    System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs> remaining = (System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>)global::A.OL.A(previous, value);
                    current = global::System.Threading.Interlocked.CompareExchange<System.EventHandler<global::Ixtador.Forms.Cad.ActionResultEventArgs>>(ref actionCompleted, remaining, previous);
                }
                while (object.ReferenceEquals(current, previous) == false);
            }
        }

        public void Draw(IShapeDraw graphics)
        {
            int color = global::A.PAC.A(global::A.CJ.A(actionReceiver));
            float markerSize = global::A.CM.A(actionReceiver, global::A.EAC.A(global::A.CJ.A(actionReceiver)));
            System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorPoint> previewPoints = global::A.CPC.A();
            // Markers go at every third entry, the anchors. With 7 points, markers are drawn at 0,
            // 3 and 6.
            for (int index = 0;  index < global::A.ZIC.A(points) ; index += 3)
            {
                global::A.EWD.A(graphics, global::A.LK.A(global::A.DKC.A(points, index)), global::A.KK.A(global::A.DKC.A(points, index)), markerSize, color);
            }
            // The preview is the committed points followed by entries 1 to 3 of currentSegment, so
            // the segment in progress is shown appended to the path.
            if (state != DrawingState.Idle)
            {
                global::A.DUD.A(previewPoints, global::A.ZOC.A(points));
                global::A.APC.A(previewPoints, global::A.BPC.A(currentSegment[1]));
                global::A.APC.A(previewPoints, global::A.BPC.A(currentSegment[2]));
                global::A.APC.A(previewPoints, global::A.BPC.A(currentSegment[3]));
                global::Ixtador.Framework.Shapes.IxtadorBezierPath previewPath = CreateBezierPath(previewPoints, connectionModes);
                global::A.QVD.A(graphics, previewPath);
            }
        }

        public void AppendToContextMenu(System.Collections.Generic.IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14074));
            }
            actionReceiver = actReceiver;
            // Must run before the mouse handlers, which use points, connectionModes and
            // currentSegment.
            state = DrawingState.Idle;
            points = global::A.CPC.A();
            connectionModes = global::A.IWD.A();
            currentSegment = new global::Ixtador.Framework.Shapes.IxtadorPoint[4];
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Only the null check; no key, Escape included, is handled by this action.
            if (keyEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(27359));
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            global::Ixtador.Framework.Shapes.IxtadorPoint point = global::A.OM.A();
            // Only an Idle action starts a new path, so a press during a drag does not restart it.
            if (state == DrawingState.Idle)
            {
                state = DrawingState.FirstPoint;
                point = global::A.OM.A();
                global::A.IS.A(point, global::A.IZ.A(mouseEventArgs));
                global::A.FS.A(point, global::A.HZ.A(mouseEventArgs));
                global::A.APC.A(points, global::A.BPC.A(point));
                currentSegment[0] = point;
                currentSegment[1] = point;
                currentSegment[2] = point;
                currentSegment[3] = point;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            global::Ixtador.Framework.Shapes.IxtadorPoint point = global::A.OM.A();
            global::A.IS.A(point, global::A.IZ.A(mouseEventArgs));
            global::A.FS.A(point, global::A.HZ.A(mouseEventArgs));
            // These checks are not exclusive. In a single call, FirstPoint or NewSegment passes
            // through StartTangent and EndPoint into Extending, so the first move sets the start
            // control and the end point and also calls ExtendSegment with the same point.
            if (state == DrawingState.FirstPoint || state == DrawingState.NewSegment)
            {
                // Angle from the pointer back to the segment start; the start control is placed
                // from the start along it.
                float direction = (float)global::A.PJC.A(global::A.KK.A(currentSegment[0]) - global::A.KK.A(point), global::A.LK.A(currentSegment[0]) - global::A.LK.A(point));
                global::Ixtador.Framework.Shapes.IxtadorPoint startControl = global::A.OM.A();
                global::A.IS.A(startControl, (float)(global::A.LK.A(currentSegment[0]) + 1d * global::A.XL.A(direction)));
                global::A.FS.A(startControl, (float)(global::A.KK.A(currentSegment[0]) + 1d * global::A.WL.A(direction)));
                currentSegment[1] = startControl;
                state = DrawingState.StartTangent;
            }
            if (state == DrawingState.StartTangent)
            {
                currentSegment[3] = point;
                state = DrawingState.EndPoint;
            }
            if (state == DrawingState.EndPoint)
            {
                currentSegment[3] = point;
                state = DrawingState.Extending;
            }
            if (state == DrawingState.Extending)
            {
                this.ExtendSegment(point);
            }
            global::A.HP.A(actionReceiver, InvalidateViewLevels.ActionLayers);
            global::A.UQB.A(mouseEventArgs, true);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            // A path is inserted only when at least one full segment has been committed (4 or more
            // points). Points and state are reset afterwards.
            if (state != DrawingState.Idle)
            {
                state = DrawingState.Extending;
                // One committed segment gives 4 entries, so the path is inserted. A drag that
                // never committed leaves only the first point, so nothing is inserted. The part
                // drawn since the last commit is not in points and is left out.
                if (global::A.ZIC.A(points) >= 4)
                {
                    this.InsertPath();

                }
                // currentSegment is not cleared here; the next MouseDown from Idle overwrites all
                // four entries.
                state = DrawingState.Idle;
                points = global::A.CPC.A();
                connectionModes = global::A.IWD.A();
                global::A.UQB.A(mouseEventArgs, true);
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            // Terminate only reports a cancel with true and repaints. A drag in progress is
            // dropped without being inserted.
            if (actionCompleted != null)
            {
                global::A.BQB.A(actionCompleted, this, global::A.VQB.A(true));
            }
            global::A.HP.A(actionReceiver, InvalidateViewLevels.ActionLayers);
        }

        private enum DrawingState
        {
            FirstPoint,
            NewSegment,
            StartTangent,
            EndPoint,
            EndTangent,
            Extending,
            Finished,
            Idle
        }
    }
}
