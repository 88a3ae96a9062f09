/*
 * Runs an interactive mirroring command on a canvas. Initialize gathers the receiver's shapes into
 * m_Shapes. Then, depending on the MirrorStyle given to the constructor, it either calls
 * StartMirroring with a fixed MirroringType or opens a dialog whose preview, confirm, cancel and
 * close events drive the rest. StartMirroring takes one of three paths: a shape-getting sub-action
 * that picks a line, two chained point-getting sub-actions, or an axis computed from the shapes by
 * GetMirrorLine and committed at once. Each committing path builds copies with MirrorShapes, which
 * explodes hatches and elliptical arcs and reflects every piece about the axis. m_State is the
 * shared switch that Draw, MouseMove, KeyDown, Terminate and the dialog handlers read to decide
 * what to preview and which sub-action to cancel.
 */
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad.Dialog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Every field below is filled by Initialize, so no handler or input method should run before
    /// it. The mirrored copies live in m_IxtadorShapes until they are committed or disposed.
    /// </summary>
    public class MirroringAction : IAction, IDisposable
    {
        /// <summary>
        /// Receiver given to Initialize. Every canvas call, sub-action registration and repaint
        /// goes through it.
        /// </summary>
        private IActionReceiver m_ActionReceiver;

        /// <summary>
        /// Created only for MirrorStyle.ByDialog and null for the fixed styles. OnActionDialog
        /// checks it for null before use.
        /// </summary>
        private IMirrorDialog m_MirrorDialog;

        /// <summary>
        /// Selects the StartMirroring branch and the GetMirrorLine case. It is set from the style
        /// in Initialize, or read back from the dialog on preview and confirm.
        /// </summary>
        private MirroringType m_MirroringType;

        /// <summary>
        /// When false, the committing paths pass m_Shapes to one extra receiver call after the
        /// copies are added. Every fixed style sets it to true.
        /// </summary>
        private bool m_KeepOriginal;

        /// <summary>
        /// Shapes taken from the receiver in Initialize. They are the source for every preview and
        /// commit and are not replaced afterwards.
        /// </summary>
        private IList<IxtadorShape> m_Shapes;

        /// <summary>
        /// Current mirrored copies. Right after Initialize it holds the per-shape results built
        /// there instead. Each preview replaces the list after ClearMirroredShapes has disposed the
        /// previous entries.
        /// </summary>
        private List<IxtadorShape> m_IxtadorShapes;

        /// <summary>
        /// Axis drawn by Draw while the second point is pending. In SelectingLine it holds whatever
        /// GetSelectLine last returned, which can be null.
        /// </summary>
        private IxtadorLine m_IxtadorLine;

        /// <summary>
        /// Sub-action for picking an existing line. It is recreated whenever a pick yields no
        /// usable line.
        /// </summary>
        private ShapeGettingAction m_ShapeGetting;

        /// <summary>
        /// Kept after it completes, because MouseMove and OnSecondPointGot still read its point.
        /// </summary>
        private PointGettingAction m_FirstPointGetting;

        private PointGettingAction m_SecondPointGetting;

        /// <summary>
        /// Stage of the command. Setting it to Finished before closing the dialog is what keeps
        /// OnDialogClosed from raising a second completion.
        /// </summary>
        private MirroringState m_State;

        private MirrorStyle m_MirrorStyle;

        private bool m_Disposed;

        /// <summary>
        /// Only stores the style. All other setup waits for Initialize, which needs the receiver.
        /// </summary>
        public MirroringAction(MirrorStyle style)
        {
            m_MirrorStyle = style;
        }

        /// <summary>
        /// Cancel commits nothing, so only the action layers are invalidated. Completion is raised
        /// with disposal of the preview copies.
        /// </summary>
        private void OnDialogCancelled(object sender, EventArgs e)
        {
            m_State = MirroringState.Finished;
            global::A.EOF.A(m_MirrorDialog);
            global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
            RaiseActionCompleted(global::A.XXC.A(true, true), true);
        }

        /// <summary>
        /// Type and keep flag are read again on every preview, so repeated previews follow the
        /// dialog's current choices. OnSelectedLine and OnTwoEndsOfLine have no case in
        /// GetMirrorLine, so for them the axis is null and the preview list comes back empty.
        /// </summary>
        private void OnDialogPreview(object sender, EventArgs e)
        {
            m_State = MirroringState.DialogShown;
            m_MirroringType = global::A.GOF.A(m_MirrorDialog);
            m_KeepOriginal = global::A.FOF.A(m_MirrorDialog);
            IxtadorLine iSrc = GetMirrorLine(m_Shapes);
            ClearMirroredShapes();
            m_IxtadorShapes = MirrorShapes(m_Shapes, iSrc);
            global::A.JN.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers, true);
        }

        /// <summary>
        /// State becomes Finished before the dialog call so that OnDialogClosed, which acts only in
        /// DialogShown, stays silent if closing triggers it. StartMirroring then assigns its own
        /// state.
        /// </summary>
        private void OnDialogConfirmed(object sender, EventArgs e)
        {
            m_MirroringType = global::A.GOF.A(m_MirrorDialog);
            m_KeepOriginal = global::A.FOF.A(m_MirrorDialog);
            m_State = MirroringState.Finished;
            global::A.EOF.A(m_MirrorDialog);
            StartMirroring();
        }

        /// <summary>
        /// Acts only when the dialog goes away while still in DialogShown. Confirm, cancel, Escape
        /// and Terminate all leave that state first.
        /// </summary>
        private void OnDialogClosed(object sender, EventArgs e)
        {
            if (m_State == MirroringState.DialogShown)
            {
                m_State = MirroringState.Finished;
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ShapeLayers);
                RaiseActionCompleted(global::A.VQB.A(true), true);
            }
        }

        /// <summary>
        /// Reached from Initialize for the fixed styles and from OnDialogConfirmed. The first two
        /// branches only start a sub-action and return; their completion handlers finish the
        /// command later.
        /// </summary>
        private void StartMirroring()
        {
            // Picks an existing line. OnValidateShapes filters each candidate selection, and
            // OnShapeGettingCompleted takes over when picking ends.
            if (m_MirroringType == MirroringType.OnSelectedLine)
            {
                m_State = MirroringState.SelectingLine;
                m_ShapeGetting = global::A.MWD.A(m_ActionReceiver);
                // The same validation and completion handlers are wired again in
                // OnShapeGettingCompleted when a pick has to be retried.
                EventHandler<ShapeValidationEventArgs> iShapeValidationEventHandler = new EventHandler<ShapeValidationEventArgs>(OnValidateShapes);
                global::A.BL.A(m_ShapeGetting, new EventHandler<ActionResultEventArgs>(OnShapeGettingCompleted));
                global::A.MR.A(m_ShapeGetting, false);
                global::A.NJF.A(m_ShapeGetting, m_ActionReceiver, iShapeValidationEventHandler);
                global::A.LWD.A(m_ShapeGetting, global::A.RQB.A(m_ActionReceiver, global::A.VH.A(3795)));
                global::A.AN.A(m_ActionReceiver, m_ShapeGetting);
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
            }
            else if (m_MirroringType == MirroringType.OnTwoEndsOfLine)
            {
                // Two points are collected in sequence. OnFirstPointGot starts the second getter,
                // and OnSecondPointGot commits.
                m_State = MirroringState.GettingFirstPoint;
                m_FirstPointGetting = global::A.CU.A();
                global::A.PQB.A(m_FirstPointGetting, new EventHandler<ActionResultEventArgs>(OnFirstPointGot));
                global::A.OQB.A(m_FirstPointGetting, m_ActionReceiver);
                global::A.QQB.A(m_FirstPointGetting, global::A.RQB.A(m_ActionReceiver, global::A.VH.A(3647)));
                global::A.AN.A(m_ActionReceiver, m_FirstPointGetting);
            }
            else
            {
                // Axis-from-geometry types commit immediately. A null axis gives an empty list, so
                // nothing is committed, but completion is still raised.
                m_State = MirroringState.Mirroring;
                IxtadorLine iSrc = GetMirrorLine(m_Shapes);
                ClearMirroredShapes();
                m_IxtadorShapes = MirrorShapes(m_Shapes, iSrc);
                // Receiver edits happen only when at least one copy exists. The token obtained
                // first is handed back after the last edit, so the edits are bracketed by it.
                if (global::A.ON.A(m_IxtadorShapes) > 0)
                {
                    ActionToken aActionToken = global::A.XW.A(global::A.EQB.A(m_ActionReceiver), global::A.GQB.A(m_ActionReceiver), global::A.VH.A(52242));
                    global::A.HOF.A(m_ActionReceiver, m_Shapes);
                    global::A.TFE.A(m_ActionReceiver, m_IxtadorShapes);
                    // With m_KeepOriginal false, the source shapes are passed to a further
                    // receiver call after the copies have been added.
                    if (!m_KeepOriginal)
                    {
                        global::A.WW.A(m_ActionReceiver, m_Shapes);
                    }
                    global::A.VW.A(global::A.EQB.A(m_ActionReceiver), aActionToken);
                }
                global::A.UW.A(m_ActionReceiver);
                // disposeShapes is false here, so the copies just handed to the receiver are not
                // disposed by RaiseActionCompleted.
                RaiseActionCompleted(global::A.CQB.A(), false);
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Accepts a selection only when its first shape is a Line, or a Polyline whose point list
        /// has exactly two entries. A null or empty list is left untouched.
        /// </summary>
        private void OnValidateShapes(object sender, ShapeValidationEventArgs e)
        {
            IList<IxtadorShape> aList = global::A.VWD.A(e);
            bool flag = false;
            if (aList != null && global::A.ZS.A(aList) > 0)
            {
                if (global::A.XR.A(global::A.AT.A(aList, 0)) == IxtadorShapeType.Line)
                {
                    flag = true;
                }
                else if (global::A.XR.A(global::A.AT.A(aList, 0)) == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline aPolyline = (IxtadorPolyline)global::A.AT.A(aList, 0);
                    if (global::A.ZIC.A(global::A.GKC.A(aPolyline)) == 2)
                    {
                        flag = true;
                    }
                }
                // A rejected selection is handed to UWD and the handler returns without trimming.
                if (!flag)
                {
                    global::A.UWD.A(aList);
                    return;
                }
                // Trims an accepted selection down to its first shape. Removing from the end keeps
                // lower indices stable: with three shapes, num runs 2 then 1, which leaves only
                // index 0.
                for (int num = global::A.ZS.A(aList) - 1; num > 0; num--)
                {
                    global::A.MT.A(aList, num);
                }
            }
        }

        /// <summary>
        /// Forwards the receiver's dialog-visibility signal to the mirror dialog, and only while it
        /// is showing. JOF is the same call Initialize uses to show it.
        /// </summary>
        private void OnActionDialog(object sender, ActionDialogEventArgs e)
        {
            if (m_MirrorDialog != null && m_State == MirroringState.DialogShown)
            {
                if (global::A.PVD.A(e))
                {
                    global::A.JOF.A(m_MirrorDialog);
                }
                else
                {
                    global::A.IOF.A(m_MirrorDialog);
                }
            }
        }

        /// <summary>
        /// Disposes every copy that implements IDisposable, then empties the list. Callers assign a
        /// new list right afterwards. A null list means there is nothing to clear.
        /// </summary>
        private void ClearMirroredShapes()
        {
            if (m_IxtadorShapes == null)
            {
                return;
            }
            foreach (IxtadorShape ixtadorShape in m_IxtadorShapes)
            {
                IDisposable disposable = ixtadorShape as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            m_IxtadorShapes.Clear();
        }

        /// <summary>
        /// disposeShapes defaults to true. The committing paths pass false because their copies
        /// were handed to the receiver. The list is not cleared here, so disposed entries can
        /// remain in m_IxtadorShapes.
        /// </summary>
        private void RaiseActionCompleted(ActionResultEventArgs result, bool disposeShapes = true)
        {
            if (m_IxtadorShapes != null && disposeShapes)
            {
                foreach (IxtadorShape ixtadorShape in m_IxtadorShapes)
                {
                    IDisposable disposable = ixtadorShape as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            // Copying the delegate to a local before the null check means an unsubscribe between
            // the check and the call cannot cause a null invocation.
            EventHandler<ActionResultEventArgs> handler = ActionCompleted;
            if (handler != null)
            {
                handler(this, result);
            }
        }

        private void OnShapeGettingCompleted(object sender, ActionResultEventArgs e)
        {
            // Unregisters the same sub-action that StartMirroring or the retry branch registered,
            // before anything else runs.
            global::A.CN.A(m_ActionReceiver, m_ShapeGetting);
            // When IO reports true for the result, the handler returns without completing. State
            // and registrations stay as they are.
            if (global::A.IO.A(e))
            {
                return;
            }
            if (global::A.ON.A(global::A.NN.A(m_ShapeGetting)) > 0)
            {
                // The chosen line is tested again here, although OnValidateShapes has already
                // filtered the selection.
                IxtadorLine iIxtadorLine = GetSelectLine();
                if (iIxtadorLine != null)
                {
                    m_State = MirroringState.Mirroring;
                    ClearMirroredShapes();
                    m_IxtadorShapes = MirrorShapes(m_Shapes, iIxtadorLine);
                    if (global::A.ON.A(m_IxtadorShapes) > 0)
                    {
                        ActionToken aActionToken = global::A.XW.A(global::A.EQB.A(m_ActionReceiver), global::A.GQB.A(m_ActionReceiver), global::A.VH.A(52242));
                        global::A.HOF.A(m_ActionReceiver, m_Shapes);
                        global::A.TFE.A(m_ActionReceiver, m_IxtadorShapes);
                        if (!m_KeepOriginal)
                        {
                            global::A.WW.A(m_ActionReceiver, m_Shapes);
                        }
                        global::A.VW.A(global::A.EQB.A(m_ActionReceiver), aActionToken);
                    }
                    global::A.UW.A(m_ActionReceiver);
                    RaiseActionCompleted(global::A.CQB.A(), false);
                    global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ShapeLayers);
                }
                else
                {
                    // No usable line was produced, so picking restarts with a fresh sub-action.
                    // Unlike StartMirroring, no prompt is set for the retry.
                    m_ShapeGetting = global::A.MWD.A(m_ActionReceiver);
                    EventHandler<ShapeValidationEventArgs> iShapeValidationEventHandler = new EventHandler<ShapeValidationEventArgs>(OnValidateShapes);
                    global::A.BL.A(m_ShapeGetting, new EventHandler<ActionResultEventArgs>(OnShapeGettingCompleted));
                    global::A.MR.A(m_ShapeGetting, false);
                    global::A.NJF.A(m_ShapeGetting, m_ActionReceiver, iShapeValidationEventHandler);
                    global::A.AN.A(m_ActionReceiver, m_ShapeGetting);
                }
            }
            else
            {
                // An empty pick ends the command with disposal of the preview copies and nothing
                // committed.
                RaiseActionCompleted(global::A.CQB.A());
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Chains the second getter only after the first one succeeded. On the early return, state
        /// stays GettingFirstPoint.
        /// </summary>
        private void OnFirstPointGot(object sender, ActionResultEventArgs e)
        {
            global::A.CN.A(m_ActionReceiver, m_FirstPointGetting);
            if (global::A.IO.A(e))
            {
                return;
            }
            m_State = MirroringState.GettingSecondPoint;
            m_SecondPointGetting = global::A.CU.A();
            global::A.PQB.A(m_SecondPointGetting, new EventHandler<ActionResultEventArgs>(OnSecondPointGot));
            global::A.OQB.A(m_SecondPointGetting, m_ActionReceiver);
            global::A.QQB.A(m_SecondPointGetting, global::A.RQB.A(m_ActionReceiver, global::A.VH.A(3720)));
            global::A.AN.A(m_ActionReceiver, m_SecondPointGetting);
        }

        /// <summary>
        /// The axis is built from both getters' points; the remaining steps follow the commit
        /// sequence of StartMirroring.
        /// </summary>
        private void OnSecondPointGot(object sender, ActionResultEventArgs e)
        {
            global::A.CN.A(m_ActionReceiver, m_SecondPointGetting);
            if (global::A.IO.A(e))
            {
                return;
            }
            m_State = MirroringState.Mirroring;
            IxtadorLine aIxtadorLine = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
            global::A.MM.A(global::A.JS.A(aIxtadorLine), global::A.LQB.A(m_FirstPointGetting));
            global::A.MM.A(global::A.GS.A(aIxtadorLine), global::A.LQB.A(m_SecondPointGetting));
            ClearMirroredShapes();
            m_IxtadorShapes = MirrorShapes(m_Shapes, aIxtadorLine);
            if (global::A.ON.A(m_IxtadorShapes) > 0)
            {
                ActionToken aActionToken = global::A.XW.A(global::A.EQB.A(m_ActionReceiver), global::A.GQB.A(m_ActionReceiver), global::A.VH.A(52242));
                global::A.HOF.A(m_ActionReceiver, m_Shapes);
                global::A.TFE.A(m_ActionReceiver, m_IxtadorShapes);
                if (!m_KeepOriginal)
                {
                    global::A.WW.A(m_ActionReceiver, m_Shapes);
                }
                global::A.VW.A(global::A.EQB.A(m_ActionReceiver), aActionToken);
            }
            global::A.UW.A(m_ActionReceiver);
            RaiseActionCompleted(global::A.CQB.A(), false);
            global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Returns a new list each time. A null axis yields an empty one, which callers detect
        /// through its count. One input shape may add several entries because MirrorShape explodes
        /// it.
        /// </summary>
        private static List<IxtadorShape> MirrorShapes(IList<IxtadorShape> shapes, IxtadorLine mirrorLine)
        {
            List<IxtadorShape> list = global::A.LS.A();
            if (mirrorLine != null)
            {
                for (int i = 0; i < global::A.ZS.A(shapes); i++)
                {
                    MirrorShape(global::A.AT.A(shapes, i), mirrorLine, list);
                }
            }
            return list;
        }

        /// <summary>
        /// The axis angle and the center (from the axis start point) are computed once per source
        /// shape. y is taken as the negated second coordinate of the transformed axis end, and
        /// ReflectShape uses it as its offset.
        /// </summary>
        private static void MirrorShape(IxtadorShape shape, IxtadorLine mirrorLine, List<IxtadorShape> result)
        {
            if (mirrorLine == null)
            {
                return;
            }
            IxtadorLine iIxtadorLine = (IxtadorLine)global::A.LKC.A(mirrorLine);
            float iAngle = global::A.YKC.A(global::A.JS.A(mirrorLine), global::A.GS.A(mirrorLine));
            IxtadorPoint aCenter = global::A.BPC.A(global::A.JS.A(mirrorLine));
            global::A.ELC.A(iIxtadorLine, 0f - iAngle, aCenter);
            float y = 0f - global::A.KK.A(global::A.GS.A(iIxtadorLine));
            global::A.DLC.A(iIxtadorLine, 0f, y);
            List<IxtadorShape> aList = global::A.LS.A();
            // Explodes into a separate list first so that every resulting piece is reflected, and
            // only then appended to the shared result.
            ExplodeShape(shape, aList);
            foreach (IxtadorShape item in aList)
            {
                ReflectShape(item, mirrorLine, aCenter, y);
                global::A.ES.A(result, item);
            }
        }

        /// <summary>
        /// Text and path text skip the geometric sequence. Their two point values and both axis end
        /// coordinates go to LOF, and the handler returns.
        /// </summary>
        private static void ReflectShape(IxtadorShape shape, IxtadorLine mirrorLine, IxtadorPoint center, float offset)
        {
            if (global::A.XR.A(shape) == IxtadorShapeType.PathText)
            {
                IxtadorPathText aIxtadorPathText = (IxtadorPathText)shape;
                global::A.LOF.A(global::A.POF.A(aIxtadorPathText), global::A.OOF.A(aIxtadorPathText), global::A.LK.A(global::A.JS.A(mirrorLine)), global::A.KK.A(global::A.JS.A(mirrorLine)), global::A.LK.A(global::A.GS.A(mirrorLine)), global::A.KK.A(global::A.GS.A(mirrorLine)));
                return;
            }
            if (global::A.XR.A(shape) == IxtadorShapeType.Text)
            {
                IxtadorText aIxtadorText = (IxtadorText)shape;
                global::A.LOF.A(global::A.NOF.A(aIxtadorText), global::A.MOF.A(aIxtadorText), global::A.LK.A(global::A.JS.A(mirrorLine)), global::A.KK.A(global::A.JS.A(mirrorLine)), global::A.LK.A(global::A.GS.A(mirrorLine)), global::A.KK.A(global::A.GS.A(mirrorLine)));
                return;
            }
            // The angle is recomputed from the axis for each piece. The five calls are symmetric
            // around the (1, -1) call: -angle then +angle, and +offset then -offset. Each outer
            // step is therefore undone in reverse order after the middle one.
            float iAngle = global::A.YKC.A(global::A.JS.A(mirrorLine), global::A.GS.A(mirrorLine));
            global::A.ELC.A(shape, 0f - iAngle, center);
            global::A.DLC.A(shape, 0f, offset);
            global::A.KOF.A(shape, 1f, -1f);
            global::A.DLC.A(shape, 0f, 0f - offset);
            global::A.ELC.A(shape, iAngle, center);
        }

        /// <summary>
        /// Recursive. Hatch and EllipticalArc results of QOF (DotsAndPolylines) are fed back in
        /// until the pieces are of other types. Null input adds nothing.
        /// </summary>
        private static void ExplodeShape(IxtadorShape shape, List<IxtadorShape> result)
        {
            if (shape == null)
            {
                return;
            }
            if (global::A.XR.A(shape) == IxtadorShapeType.Hatch || global::A.XR.A(shape) == IxtadorShapeType.EllipticalArc)
            {
                // The using block disposes the enumerator even if recursion throws.
                using (IEnumerator<IxtadorShape> enumerator = global::A.AS.A(global::A.DGF.A(global::A.QOF.A(shape, ExplodeOption.DotsAndPolylines, true, 1f))))
                {
                    while (enumerator.MoveNext())
                    {
                        IxtadorShape current = enumerator.Current;
                        ExplodeShape(current, result);
                    }
                }
            }
            else
            {
                // Every non-exploded shape enters the result as the value LKC returns for it, and
                // the reflection works on that value.
                global::A.ES.A(result, global::A.LKC.A(shape));
            }
        }

        /// <summary>
        /// Builds a two-point axis. Only its direction and one point on it matter, so the second
        /// point sits one unit, or a tenth of the extent, from the first. Returns null when the
        /// helper test fails or the type has no case.
        /// </summary>
        private IxtadorLine GetMirrorLine(IList<IxtadorShape> shapes)
        {
            IxtadorLine result = null;
            IxtadorPoint aEffectivePoint = global::A.OM.A();
            IxtadorPoint aEffectivePoint2 = global::A.OM.A();
            IxtadorRectangle rect = global::A.EW.A();
            switch (m_MirroringType)
            {
                // Fixed axes through the origin: OnXAxis receives (0,0) and (1,0); OnYAxis
                // receives (0,0) and (0,1).
                case MirroringType.OnXAxis:
                    result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                    global::A.JM.A(global::A.JS.A(result), 0f, 0f);
                    global::A.JM.A(global::A.GS.A(result), 1f, 0f);
                    break;
                case MirroringType.OnYAxis:
                    result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                    global::A.JM.A(global::A.JS.A(result), 0f, 0f);
                    global::A.JM.A(global::A.GS.A(result), 0f, 1f);
                    break;
                // Left and Bottom start from the point SOF fills; Right and Top start from the
                // point ROF fills. The second point moves one unit: +1 in the second coordinate
                // for Left, -1 for Right, +1 in the first for Bottom, -1 for Top.
                case MirroringType.OnLeft:
                    if (global::A.SOF.A(shapes, aEffectivePoint))
                    {
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.MM.A(global::A.JS.A(result), aEffectivePoint);
                        global::A.JM.A(global::A.GS.A(result), global::A.LK.A(aEffectivePoint), global::A.KK.A(aEffectivePoint) + 1f);
                    }
                    break;
                case MirroringType.OnRight:
                    if (global::A.ROF.A(shapes, aEffectivePoint2))
                    {
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.MM.A(global::A.JS.A(result), aEffectivePoint2);
                        global::A.JM.A(global::A.GS.A(result), global::A.LK.A(aEffectivePoint2), global::A.KK.A(aEffectivePoint2) - 1f);
                    }
                    break;
                case MirroringType.OnBottom:
                    if (global::A.SOF.A(shapes, aEffectivePoint))
                    {
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.MM.A(global::A.JS.A(result), aEffectivePoint);
                        global::A.JM.A(global::A.GS.A(result), global::A.LK.A(aEffectivePoint) + 1f, global::A.KK.A(aEffectivePoint));
                    }
                    break;
                case MirroringType.OnTop:
                    if (global::A.ROF.A(shapes, aEffectivePoint2))
                    {
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.MM.A(global::A.JS.A(result), aEffectivePoint2);
                        global::A.JM.A(global::A.GS.A(result), global::A.LK.A(aEffectivePoint2) - 1f, global::A.KK.A(aEffectivePoint2));
                    }
                    break;
                // Axis through the middle of the rectangle CW fills. The start is (LK of KM +
                // AW/2, KK of KM + ZV/2), and the step is AW/10, or ZV/10 when AW is not positive.
                // Example: 10, 20, AW 40, ZV 6 gives start (30,23) and step 4, so the line gets
                // (30,23) and (30,27).
                case MirroringType.FlipHorizontal:
                    if (global::A.CW.A(shapes, rect))
                    {
                        float right = global::A.LK.A(global::A.KM.A(rect)) + global::A.AW.A(rect) / 2f;
                        float num = global::A.KK.A(global::A.KM.A(rect)) + global::A.ZV.A(rect) / 2f;
                        float num2 = ((global::A.AW.A(rect) > 0f) ? (global::A.AW.A(rect) / 10f) : (global::A.ZV.A(rect) / 10f));
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.JM.A(global::A.JS.A(result), right, num);
                        global::A.JM.A(global::A.GS.A(result), right, num + num2);
                    }
                    break;
                // Same start and step as FlipHorizontal, but the step goes to the first
                // coordinate. With the same numbers the line gets (30,23) and (34,23).
                case MirroringType.FlipVertical:
                    if (global::A.CW.A(shapes, rect))
                    {
                        float right2 = global::A.LK.A(global::A.KM.A(rect)) + global::A.AW.A(rect) / 2f;
                        float num3 = global::A.KK.A(global::A.KM.A(rect)) + global::A.ZV.A(rect) / 2f;
                        float num4 = ((global::A.AW.A(rect) > 0f) ? (global::A.AW.A(rect) / 10f) : (global::A.ZV.A(rect) / 10f));
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.JM.A(global::A.JS.A(result), right2, num3);
                        global::A.JM.A(global::A.GS.A(result), right2 + num4, num3);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Reads only the first picked shape. A Line is returned through LKC, and a two-point
        /// polyline becomes a new line through its points. Anything else gives null, which makes
        /// OnShapeGettingCompleted retry and the preview show nothing.
        /// </summary>
        private IxtadorLine GetSelectLine()
        {
            IxtadorLine result = null;
            if (m_ShapeGetting != null && global::A.ON.A(global::A.NN.A(m_ShapeGetting)) > 0)
            {
                if (global::A.XR.A(global::A.MN.A(global::A.NN.A(m_ShapeGetting), 0)) == IxtadorShapeType.Line)
                {
                    result = (IxtadorLine)global::A.LKC.A(global::A.MN.A(global::A.NN.A(m_ShapeGetting), 0));
                }
                else if (global::A.XR.A(global::A.MN.A(global::A.NN.A(m_ShapeGetting), 0)) == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline aPolyline = (IxtadorPolyline)global::A.MN.A(global::A.NN.A(m_ShapeGetting), 0);
                    List<IxtadorPoint> points = global::A.GKC.A(aPolyline);
                    if (global::A.ZIC.A(points) == 2)
                    {
                        result = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                        global::A.MM.A(global::A.JS.A(result), global::A.DKC.A(points, 0));
                        global::A.MM.A(global::A.GS.A(result), global::A.DKC.A(points, 1));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Called from MouseMove while selecting. When no line is found, the list stays empty after
        /// clearing, so Draw shows no copies.
        /// </summary>
        private void UpdateSelectLinePreview()
        {
            ClearMirroredShapes();
            m_IxtadorLine = GetSelectLine();
            if (m_IxtadorLine != null)
            {
                m_IxtadorShapes = MirrorShapes(m_Shapes, m_IxtadorLine);
            }
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// The first call runs in every state. Copies are drawn in SelectingLine, DialogShown and
        /// GettingSecondPoint, and the axis only while the second point is pending. In DialogShown
        /// before any preview, the list still holds what Initialize built.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            global::A.EM.A(graphics, global::A.IAC.A(global::A.CJ.A(m_ActionReceiver)));
            if (m_State == MirroringState.SelectingLine)
            {
                global::A.JOC.A(graphics, m_IxtadorShapes);
            }
            else if (m_State == MirroringState.DialogShown)
            {
                global::A.JOC.A(graphics, m_IxtadorShapes);
            }
            else if (m_State == MirroringState.GettingSecondPoint)
            {
                global::A.JOC.A(graphics, m_IxtadorShapes);
                global::A.KUD.A(graphics, m_IxtadorLine);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Throws for a null receiver. It subscribes OnActionDialog, snapshots the receiver's
        /// shapes, builds an initial list from them, and then dispatches on the style.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14074));
            }
            m_ActionReceiver = actReceiver;
            global::A.TVD.A(m_ActionReceiver, new EventHandler<ActionDialogEventArgs>(OnActionDialog));
            m_IxtadorLine = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
            m_Shapes = global::A.DHC.A();
            m_IxtadorShapes = global::A.LS.A();
            foreach (IxtadorShape shape in global::A.FW.A(m_ActionReceiver))
            {
                global::A.DS.A(m_Shapes, shape);
            }
            for (int i = 0; i < global::A.ZS.A(m_Shapes); i++)
            {
                // For a hatch, the LKC result is adjusted when EHC is true. JGE gets false, the
                // OOC result is collected before IGE runs, and that result is then passed to HGE,
                // so the collection step must stay before IGE.
                if (global::A.XR.A(global::A.AT.A(m_Shapes, i)) == IxtadorShapeType.Hatch)
                {
                    IxtadorHatch aShape = (IxtadorHatch)global::A.LKC.A(global::A.AT.A(m_Shapes, i));
                    if (global::A.EHC.A(aShape))
                    {
                        global::A.JGE.A(aShape, false);
                        IEnumerable<IxtadorShape> iges = global::A.OOC.A(global::A.XFE.A(aShape));
                        global::A.IGE.A(aShape);
                        global::A.HGE.A(aShape, iges);
                    }
                    global::A.ES.A(m_IxtadorShapes, aShape);
                }
                else
                {
                    IxtadorShape item = global::A.AT.A(m_Shapes, i);
                    global::A.ES.A(m_IxtadorShapes, global::A.LKC.A(item));
                }
            }
            // With nothing to mirror, the action ends through TOF and returns. No ActionCompleted
            // is raised from here.
            if (global::A.ON.A(m_IxtadorShapes) <= 0)
            {
                m_State = MirroringState.Finished;
                global::A.TOF.A(this);
                return;
            }
            // Each fixed style sets Mirroring, the matching type and keep-original true before
            // StartMirroring. For OnGivenAxis, StartMirroring then switches the state to
            // GettingFirstPoint.
            switch (m_MirrorStyle)
            {
                case MirrorStyle.OnXAxis:
                    m_State = MirroringState.Mirroring;
                    m_MirroringType = MirroringType.OnXAxis;
                    m_KeepOriginal = true;
                    StartMirroring();
                    return;
                case MirrorStyle.OnYAxis:
                    m_State = MirroringState.Mirroring;
                    m_MirroringType = MirroringType.OnYAxis;
                    m_KeepOriginal = true;
                    StartMirroring();
                    return;
                case MirrorStyle.OnGivenAxis:
                    m_State = MirroringState.Mirroring;
                    m_MirroringType = MirroringType.OnTwoEndsOfLine;
                    m_KeepOriginal = true;
                    StartMirroring();
                    return;
                case MirrorStyle.FlipHorizontal:
                    m_State = MirroringState.Mirroring;
                    m_MirroringType = MirroringType.FlipHorizontal;
                    m_KeepOriginal = true;
                    StartMirroring();
                    return;
                case MirrorStyle.FlipVertical:
                    m_State = MirroringState.Mirroring;
                    m_MirroringType = MirroringType.FlipVertical;
                    m_KeepOriginal = true;
                    StartMirroring();
                    return;
            }
            // All four dialog handlers are attached before JOF shows the dialog, so no event can
            // arrive unhandled. The KIF result is passed to UOF negated.
            if (m_MirrorStyle == MirrorStyle.ByDialog)
            {
                m_MirrorDialog = (IMirrorDialog)global::A.ZHC.A(global::A.AIC.A(m_ActionReceiver), CanvasDialogType.Mirroring);
                bool isValid = global::A.KIF.A(m_Shapes, actReceiver);
                global::A.YOF.A(m_MirrorDialog, new EventHandler(OnDialogConfirmed));
                global::A.XOF.A(m_MirrorDialog, new EventHandler(OnDialogCancelled));
                global::A.WOF.A(m_MirrorDialog, new EventHandler(OnDialogClosed));
                global::A.VOF.A(m_MirrorDialog, new EventHandler(OnDialogPreview));
                global::A.UOF.A(m_MirrorDialog, m_ActionReceiver, !isValid);
                m_State = MirroringState.DialogShown;
                global::A.JOF.A(m_MirrorDialog);
            }
        }

        /// <summary>
        /// Throws on null, ignores every key but Escape, and passes true to AYC. It then cancels
        /// the sub-action of the current state and finishes with disposal of the preview copies.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(27359));
            }
            if (global::A.QZ.A(keyEventArgs) != Keys.Escape)
            {
                return;
            }
            global::A.AYC.A(keyEventArgs, true);
            // State is set to Finished before the dialog call, so OnDialogClosed does not raise a
            // second completion.
            if (m_State == MirroringState.DialogShown)
            {
                m_State = MirroringState.Finished;
                global::A.EOF.A(m_MirrorDialog);
            }
            else if (m_State == MirroringState.SelectingLine)
            {
                global::A.XWD.A(m_ShapeGetting);
            }
            else if (m_State == MirroringState.GettingFirstPoint)
            {
                global::A.WQB.A(m_FirstPointGetting);
            }
            else if (m_State == MirroringState.GettingSecondPoint)
            {
                global::A.WQB.A(m_SecondPointGetting);
            }
            m_State = MirroringState.Finished;
            RaiseActionCompleted(global::A.CQB.A());
            global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Throws on null. Only the left button is acted on, by passing true to UQB and repainting
        /// the action layers.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw global::A.TQB.A(global::A.VH.A(14097));
            }
            if (global::A.RX.A(mouseEventArgs) == MouseButtons.Left)
            {
                global::A.UQB.A(mouseEventArgs, true);
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// While the second point is pending, the axis is rebuilt from both getters' current points
        /// on every move, so the preview follows the cursor. The axis is also stored for Draw.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            global::A.UQB.A(mouseEventArgs, true);
            if (m_State == MirroringState.GettingFirstPoint)
            {
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
                return;
            }
            if (m_State == MirroringState.GettingSecondPoint)
            {
                IxtadorLine aIxtadorLine = (IxtadorLine)global::A.KS.A(IxtadorShapeType.Line);
                global::A.MM.A(global::A.JS.A(aIxtadorLine), global::A.LQB.A(m_FirstPointGetting));
                global::A.MM.A(global::A.GS.A(aIxtadorLine), global::A.LQB.A(m_SecondPointGetting));
                ClearMirroredShapes();
                m_IxtadorShapes = MirrorShapes(m_Shapes, aIxtadorLine);
                m_IxtadorLine = aIxtadorLine;
                global::A.HP.A(m_ActionReceiver, InvalidateViewLevels.ActionLayers);
            }
            else if (m_State == MirroringState.SelectingLine)
            {
                UpdateSelectLinePreview();
            }
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Cancels like KeyDown, but without the key checks or a repaint. Its completion result is
        /// built with XXC (true, false).
        /// </summary>
        public void Terminate()
        {
            if (m_State == MirroringState.DialogShown)
            {
                m_State = MirroringState.Finished;
                global::A.EOF.A(m_MirrorDialog);
            }
            else if (m_State == MirroringState.SelectingLine)
            {
                global::A.XWD.A(m_ShapeGetting);
            }
            else if (m_State == MirroringState.GettingFirstPoint)
            {
                global::A.WQB.A(m_FirstPointGetting);
            }
            else if (m_State == MirroringState.GettingSecondPoint)
            {
                global::A.WQB.A(m_SecondPointGetting);
            }
            m_State = MirroringState.Finished;
            RaiseActionCompleted(global::A.XXC.A(true, false), true);
        }

        /// <summary>
        /// Standard dispose pattern. The m_Disposed flag makes repeated calls harmless, and only
        /// the two point getters are released.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                if (disposing)
                {
                    if (m_FirstPointGetting != null)
                    {
                        global::A.JWD.A(m_FirstPointGetting);
                    }
                    if (m_SecondPointGetting != null)
                    {
                        global::A.JWD.A(m_SecondPointGetting);
                    }
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Stages in the order the command moves through them. SelectingLine has value 0, so it is
        /// what m_State reads before anything assigns it.
        /// </summary>
        private enum MirroringState
        {
            SelectingLine = 0,
            GettingFirstPoint = 1,
            GettingSecondPoint = 2,
            DialogShown = 3,
            Mirroring = 4,
            Finished = 5,
        }
    }
}
