/*
 * Runs an interactive shape-join tool on the canvas. Initialize filters the current selection down
 * to open, joinable shapes. If at least two remain and none is locked, hidden or unmodifiable, it
 * opens a joining dialog and routes the dialog's Preview, Check Conflict, Apply and close events
 * to handlers here. Preview runs the joining algorithm into the shared m_JoinConflictDataInfo and
 * stores the result data, which Draw paints once the mode is PreviewAfterUpdate. Apply runs the
 * join again, replaces the source shapes with the results inside an undo/redo token and selects
 * them. Completion is reported through ActionCompleted, guarded by m_IsTerminate.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Util;
using Ixtador.Framework.Algorithms;

using ScanMaster.Data.Util;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Holds its state across dialog callbacks, so the handlers depend on Initialize having set the
    /// receiver, the filtered shapes and the dialog first.
    /// </summary>
    public class CustomJoiningAction : IAction
    {
        #region Member Variable
        private IActionReceiver m_ActionReceiver;
        private IJoiningDialog m_Dialog;
        /// <summary>
        /// Filtered selection, set once in Initialize and passed to both the preview join and the
        /// apply join.
        /// </summary>
        private IList<IxtadorShape> m_ShapesToJoin;
        /// <summary>
        /// Result data from the most recent preview join; Start clears and refills it, and Draw
        /// reads it.
        /// </summary>
        private List<JoinResultShapeData> m_JoinedShapeDataList;
        /// <summary>
        /// Mode flag read by Draw, ShowActionDialogHandler and DialogFormClosedHandler to decide
        /// whether to paint the preview and whether closing still counts as completion.
        /// </summary>
        private DialogPurpose m_DialogPurpose;
        private ScanImage m_ScanImage;
        /// <summary>
        /// Reused for every preview join: InitializeJoinConflictDataInfo resets it, the algorithm
        /// fills it, and Draw reads its conflicted edges and intersection points.
        /// </summary>
        private JoinConflictDataInfo m_JoinConflictDataInfo;
        /// <summary>
        /// Starts false and is set true after the first Start, so the elapsed-time notice can only
        /// be requested on this instance's first preview.
        /// </summary>
        private bool m_NoApplyDefaultValue;
        /// <summary>
        /// Guard so the completion handlers and Terminate raise ActionCompleted at most once after
        /// it is reset.
        /// </summary>
        private bool m_IsTerminate;
        /// <summary>
        /// Backing delegate for ActionCompleted; raise sites check it for null first.
        /// </summary>
        private EventHandler<ActionResultEventArgs> m_ActionCompleted;

        /// <summary>
        /// GatheredForPreview means the dialog is collecting input and Draw paints nothing;
        /// PreviewAfterUpdate makes Draw paint the stored results and conflicts.
        /// </summary>
        private enum DialogPurpose
        {
            GatheredForPreview,
            PreviewAfterUpdate
        }
        #endregion

        #region Constructor
        public CustomJoiningAction(ScanImage scanImage)
        {
            m_IsTerminate = false;
            m_ScanImage = scanImage;
            m_JoinConflictDataInfo = new JoinConflictDataInfo();
        }
        #endregion

        #region Events
        /// <summary>
        /// Accessors update the delegate lock-free: each attempt combines or removes against a
        /// snapshot and retries if another thread replaced the field meanwhile.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                try
                {
                    EventHandler<ActionResultEventArgs> baseDeleg = null;
                    EventHandler<ActionResultEventArgs> newDeleg = null;
                    EventHandler<ActionResultEventArgs> snapShotDeleg = m_ActionCompleted;

                    do
                    {
                        baseDeleg = snapShotDeleg;
                        newDeleg = (EventHandler<ActionResultEventArgs>)EventHandler<ActionResultEventArgs>.Combine(baseDeleg, value);
                        // CompareExchange returns the value it found; if that differs from
                        // baseDeleg another writer won, so the loop rebuilds on the newer
                        // delegate.
                        snapShotDeleg = Interlocked.CompareExchange(ref m_ActionCompleted, newDeleg, baseDeleg);
                    } while (snapShotDeleg != baseDeleg);
                }
                catch
                {
                    throw;
                }
            }
            remove
            {
                try
                {
                    EventHandler<ActionResultEventArgs> baseDeleg = null;
                    EventHandler<ActionResultEventArgs> newDeleg = null;
                    EventHandler<ActionResultEventArgs> snapShotDeleg = m_ActionCompleted;

                    do
                    {
                        baseDeleg = snapShotDeleg;
                        // Removing the last handler leaves null in the field, which makes every
                        // raise site skip the event.
                        newDeleg = (EventHandler<ActionResultEventArgs>)EventHandler<ActionResultEventArgs>.Remove(baseDeleg, value);
                        snapShotDeleg = Interlocked.CompareExchange(ref m_ActionCompleted, newDeleg, baseDeleg);
                    } while (snapShotDeleg != baseDeleg);
                }
                catch
                {
                    throw;
                }
            }
        }
        #endregion

        #region Method

        #region Start

        /// <summary>
        /// Runs one preview join with the dialog's current tolerance and closing option, copies the
        /// results for Draw, and pushes derived defaults back into the dialog.
        /// </summary>
        private void Start()
        {
            try
            {
                // Must come first because the algorithm adds to the same conflict lists on every
                // call.
                InitializeJoinConflictDataInfo();

                DateTime startTime = DateTime.Now;

                JoinResultInfo resultInfo = JoiningAlgorithm.JoinShapes(m_ShapesToJoin, m_Dialog.JoiningTolerance, m_Dialog.ClosingOption, m_JoinConflictDataInfo);

                DateTime endTime = DateTime.Now;

                // Elapsed time from tick difference; for example 15,000,000 ticks is 1.5 s, which
                // exceeds 1.0 and, on the first run only, sets the notice flag.
                long ticks = endTime.Ticks - startTime.Ticks;
                TimeSpan tims = new TimeSpan(ticks);

                bool isNeedToShowElapsedTime = false;
                if (m_NoApplyDefaultValue == false)
                    if (tims.TotalSeconds > 1.0)
                        isNeedToShowElapsedTime = true;
                m_NoApplyDefaultValue = true;

                m_JoinedShapeDataList.Clear();
                foreach (JoinResultShapeData data in (IEnumerable<JoinResultShapeData>)resultInfo.ResultShapeDataList)
                    m_JoinedShapeDataList.Add(data);

                // True only with more than three result entries and more than one joined source
                // shape: 4 results from 2 joined shapes gives true, while 3 results gives false.
                bool isCase_1_or_2 = (resultInfo.ResultShapeDataList.Count > 3 && resultInfo.JoinedShapes.Count > 1) ? true : false;

                float? elevation = null;
                // The first elevation the algorithm collected becomes the default; the flag tells
                // the dialog whether that value is valid or null.
                bool isSetAlwaysToDefArgument = (m_JoinConflictDataInfo.ElevationInfo.CurrentElevationList.Count > 0);
                if (isSetAlwaysToDefArgument == true)
                    elevation = m_JoinConflictDataInfo.ElevationInfo.CurrentElevationList[0];

                // The same pattern for laser properties: the first collected entry is used, and
                // the flag says whether one exists.
                bool isWaveInfo = (m_JoinConflictDataInfo.LaserInfo.CurrentLaserPropertyList.Count > 0);
                LaserProperties laser = null;
                if (isWaveInfo == true)
                    laser = m_JoinConflictDataInfo.LaserInfo.CurrentLaserPropertyList[0];

                m_Dialog.UpdateToDefaultArguments(elevation, isSetAlwaysToDefArgument, laser, isWaveInfo, isCase_1_or_2, isNeedToShowElapsedTime);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Initailization
        /// <summary>
        /// Resets the shared conflict info to empty lists, zero elevation without override, no
        /// parent laser checking and fresh result and current joining info before each preview
        /// join.
        /// </summary>
        private void InitializeJoinConflictDataInfo()
        {
            try
            {
                m_JoinConflictDataInfo.ConflictedShapeEdgeList.Clear();
                m_JoinConflictDataInfo.ElevationInfo.CurrentElevationList.Clear();
                m_JoinConflictDataInfo.ConflictedIntersectionPointList.Clear();

                m_JoinConflictDataInfo.ElevationInfo.Elevation = 0.0f;
                m_JoinConflictDataInfo.ElevationInfo.OverrideElevation = false;

                m_JoinConflictDataInfo.LaserInfo.CanCheckForParentLaserProperties = false;
                // The algorithm's laser lookup needs the scan image given to the constructor.
                m_JoinConflictDataInfo.LaserInfo.ScanImage = m_ScanImage;

                m_JoinConflictDataInfo.ResultJoiningInfo = new ResultShapeInfo();
                m_JoinConflictDataInfo.CurrentJoiningInfo = new JoiningInfo();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Dialog EventHandler

        /// <summary>
        /// Preview recomputes the join and redraws the world layer but leaves the mode unchanged,
        /// so the results appear only while the mode is PreviewAfterUpdate.
        /// </summary>
        private void PreviewButtonClickedHandler(object sender, EventArgs e)
        {
            try
            {
                Start();
                m_ActionReceiver.InvalidateView(InvalidateViewLevels.WorldOnly, false);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Switches to PreviewAfterUpdate so Draw paints the stored results, re-enables the dialog
        /// buttons, and reports completion (true, false) once.
        /// </summary>
        private void CheckConflictButtonClickedHandler(object sender, EventArgs e)
        {
            try
            {
                m_DialogPurpose = DialogPurpose.PreviewAfterUpdate;
                m_Dialog.EnableAllButtons();

                m_ActionReceiver.InvalidateView(InvalidateViewLevels.WorldOnly, false);

                if (m_ActionCompleted != null)
                    if (m_IsTerminate == false)
                    {
                        m_ActionCompleted(this, new ActionResultEventArgs(true, false));
                        m_IsTerminate = true;
                    }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds its own JoinConflictDataInfo, so applying never disturbs the preview's conflict
        /// lists that Draw reads.
        /// </summary>
        private void ApplyButtonClickedHandler(object sender, EventArgs e)
        {
            JoinConflictDataInfo m_ShapeJoinResolutionInfo = null;
            JoinResultInfo resultInfo = null;
            List<IxtadorShape> shapesToJoin = null;
            List<IxtadorShape> deletedShapesForUndoRedo = null;

            try
            {
                m_ShapeJoinResolutionInfo = new JoinConflictDataInfo();
                m_ShapeJoinResolutionInfo.LaserInfo.CanCheckForParentLaserProperties = false;
                m_ShapeJoinResolutionInfo.LaserInfo.ScanImage = m_ScanImage;

                // A non-null Z value from the dialog forces every result to that elevation through
                // OverrideElevation.
                float? elevation = m_Dialog.ZValue;
                if(elevation != null)
                {
                    m_ShapeJoinResolutionInfo.ElevationInfo.OverrideElevation = true;
                    m_ShapeJoinResolutionInfo.ElevationInfo.Elevation = (float)m_Dialog.ZValue;
                }

                // Joins again rather than reusing m_JoinedShapeDataList, so Apply works without a
                // prior preview and uses the dialog's current settings.
                resultInfo = JoiningAlgorithm.JoinShapes(m_ShapesToJoin, m_Dialog.JoiningTolerance, m_Dialog.ClosingOption, m_ShapeJoinResolutionInfo);

                shapesToJoin = new List<IxtadorShape>();
                foreach (JoinResultShapeData data in resultInfo.ResultShapeDataList)
                    shapesToJoin.Add(data.ResultShape);

                deletedShapesForUndoRedo = new List<IxtadorShape>();
                foreach (IxtadorShape shape in resultInfo.JoinedShapes)
                    deletedShapesForUndoRedo.Add(shape);

                // Clears the selection before the edit so the source shapes about to be deleted
                // are no longer selected.
                m_ActionReceiver.ClearSelectedShapes();

                // Deletion of the source shapes and addition of the results happen between issuing
                // and returning this token; keep any further edits for this operation inside that
                // bracket.
                ActionToken token = m_ActionReceiver.UndoRedoStack.IssueNewToken(m_ActionReceiver.CanvasId, Localizer_Customize.JoinOperationAction_JoinShapes);

                m_ActionReceiver.DeleteShapes(deletedShapesForUndoRedo);
                m_ActionReceiver.AddNewShapes(shapesToJoin);

                m_ActionReceiver.UndoRedoStack.ReturnToken(token);

                // The new shapes are selected after the token is returned, outside the bracketed
                // edit.
                m_ActionReceiver.AddToSelectedShapes(shapesToJoin);
                m_ActionReceiver.InvalidateView(InvalidateViewLevels.Everything);

                if (m_ActionCompleted != null)
                    if (m_IsTerminate == false)
                    {
                        m_ActionCompleted(this, new ActionResultEventArgs(true, false));
                        m_IsTerminate = true;
                    }
                // Back to GatheredForPreview, so Draw stops painting stale preview data; the
                // buttons stay disabled until Check Conflict enables them.
                m_DialogPurpose = DialogPurpose.GatheredForPreview;
                m_Dialog.DisableAllButtons();
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region IAction Members

        /// <summary>
        /// Resets the termination guard, subscribes to ShowAllActionDialogs, and copies the
        /// selection into a PagedList before filtering.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            bool isExist = false;

            try
            {
                m_IsTerminate = false;
                m_ActionReceiver = actReceiver;
                m_ActionReceiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(ShowActionDialogHandler);

                m_ShapesToJoin = FilteringShape(new PagedList<IxtadorShape>(m_ActionReceiver.SelectedShapes));
                m_JoinedShapeDataList = new List<JoinResultShapeData>();

                isExist = CanvasUtil.IsLockedOrHiddenOrNotSupportForModificationShapeInShapeList(m_ShapesToJoin, m_ActionReceiver);

                // A join needs at least two eligible shapes and no locked, hidden or unmodifiable
                // one; otherwise no dialog is created.
                if (m_ShapesToJoin.Count >= 2 && isExist == false)
                {
                    m_DialogPurpose = DialogPurpose.GatheredForPreview;

                    m_Dialog = (IJoiningDialog)m_ActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.ShapeJoiningDialog);
                    m_Dialog.Initialize(m_ActionReceiver);

                    // Handlers are attached after the dialog's Initialize and before Show, so no
                    // button event can arrive unhandled.
                    m_Dialog.m_PreviewButtonClicked += new EventHandler(PreviewButtonClickedHandler);
                    m_Dialog.m_CheckConflictButtonClicked += new EventHandler(CheckConflictButtonClickedHandler);
                    m_Dialog.m_ApplyButtonClicked += new EventHandler(this.ApplyButtonClickedHandler);
                    m_Dialog.m_FormClosed += new EventHandler(DialogFormClosedHandler);

                    m_Dialog.Show();

                    m_ActionReceiver.InvalidateView(InvalidateViewLevels.WorldOnly, false);
                }
                else
                {
                    // The rejection path reports (false, false) but leaves m_IsTerminate false.
                    if (m_ActionCompleted != null)
                    {
                        m_IsTerminate = false;
                        m_ActionCompleted(this, new ActionResultEventArgs(false, false));
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a new list holding ellipses, open polylines, open Bezier paths, open paths, and
        /// elliptical arcs except those using either fixed start/end ratio manipulator; any other
        /// shape type is dropped and the input list is not changed.
        /// </summary>
        private static IList<IxtadorShape> FilteringShape(IList<IxtadorShape> shapesToJoin)
        {
            PagedList<IxtadorShape> filteredSelection = null;
            IxtadorEllipticalArc tempEllipticalArc = null;

            try
            {
                filteredSelection = new PagedList<IxtadorShape>();
                foreach (IxtadorShape shape in shapesToJoin)
                {
                    if (shape.ShapeType == IxtadorShapeType.Ellipse)
                    {
                        filteredSelection.Add(shape);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        if (!((IxtadorPolyline)shape).Closed)
                            filteredSelection.Add(shape);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        tempEllipticalArc = (IxtadorEllipticalArc)shape;
                        // The arc's manipulator is compared with == against the two instances
                        // returned by ShapeFactory.GetManipulator.
                        if (tempEllipticalArc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArcCenterAndSizeWithFixedStartAndEndRatio) ||
                            tempEllipticalArc.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArcBoundingBoxWithFixedStartAndEndRatio))
                        {
                            continue;
                        }
                        else
                        {
                            filteredSelection.Add(shape);
                        }
                    }
                    else if (shape.ShapeType == IxtadorShapeType.BezierPath)
                    {
                        if (!BezierUtil.IsBezierClosed(shape as IxtadorBezierPath))
                            filteredSelection.Add(shape);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.Path)
                    {
                        if (!(shape as IxtadorPath).Closed)
                            filteredSelection.Add(shape);
                    }
                }

                return filteredSelection;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Acts only while the dialog is gathering input: ShowDialog true applies the defaults, and
        /// false reinitializes them.
        /// </summary>
        private void ShowActionDialogHandler(object sender, ActionDialogEventArgs e)
        {
            try
            {
                if (m_Dialog != null)
                {
                    if (m_DialogPurpose == DialogPurpose.GatheredForPreview)
                    {
                        if (e.ShowDialog == true)
                        {
                            m_Dialog.ApplyToDefaultArguments();
                        }
                        else
                        {
                            m_Dialog.InitializeDefaultArguments();
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Closing counts as completion only while still in GatheredForPreview; it then switches
        /// mode, redraws, and raises ActionCompleted with the single-argument result once.
        /// </summary>
        private void DialogFormClosedHandler(object sender, EventArgs e)
        {
            try
            {
                if (m_DialogPurpose == DialogPurpose.GatheredForPreview)
                {
                    m_DialogPurpose = DialogPurpose.PreviewAfterUpdate;
                    m_ActionReceiver.InvalidateView(InvalidateViewLevels.WorldOnly);

                    if (m_ActionCompleted != null)
                        if (m_IsTerminate == false)
                        {
                            m_ActionCompleted(this, new ActionResultEventArgs(true));
                            m_IsTerminate = true;
                        }
                }
            }
            catch
            {
                throw;
            }
        }

        private void DebugLog()
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sets the editing color and draws the result shape; whichever of the elevation and laser
        /// conflict flags are set, the shape is drawn once in that color.
        /// </summary>
        private void DrawShapeJoinablityInfo(JoinResultShapeData data, IShapeDraw graphics)
        {
            try
            {
                graphics.SetDrawingColor(m_ActionReceiver.Environment.EditingShapeColor);

                if (data.IsElevationConflicted == true)
                {
                    if (data.IsLaserPropertyConflicted == true)
                    {
                        graphics.DrawShapes(data.ResultShape);

                        return;
                    }
                }

                if (data.IsElevationConflicted == true)
                {
                    graphics.DrawShapes(data.ResultShape);

                    return;
                }

                if (data.IsLaserPropertyConflicted == true)
                {
                    graphics.DrawShapes(data.ResultShape);

                    return;
                }


                graphics.DrawShapes(data.ResultShape);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region IAction Override Members

        /// <summary>
        /// Paints only in PreviewAfterUpdate mode and once Initialize has created the result list,
        /// which is null before that.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            float linewidth = 0.0f;
            float thickness = 0.0f;
            float radius = 0.0f;

            try
            {
                if (m_DialogPurpose != DialogPurpose.GatheredForPreview)
                {
                    if (m_JoinedShapeDataList != null)
                    {
                        // Result
                        foreach (JoinResultShapeData data in m_JoinedShapeDataList)
                            DrawShapeJoinablityInfo(data, graphics);

                        // Conflicted edges and intersection markers are drawn in red on top of the
                        // result shapes.
                        graphics.SetDrawingColor(IxtadorColor.Red);
                        // Conflicted Shape Edges
                        graphics.DrawShapes(m_JoinConflictDataInfo.ConflictedShapeEdgeList);

                        // Conflicted Intersection Point
                        linewidth = 1.0f;
                        thickness = m_Dialog.JoiningTolerance;
                        // Marker radius is the joining tolerance with a floor of 1: a tolerance of
                        // 0.2 gives 1.0, and 2.5 gives 2.5.
                        radius = (thickness) >= 1.0f ? thickness : 1.0f;
                        foreach (IxtadorPoint point in m_JoinConflictDataInfo.ConflictedIntersectionPointList)
                            graphics.DrawEllipticalArc(point.X, point.Y, radius, 0.0f, 180.0f, 360.0f, linewidth);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Escape ends the action through Terminate and is marked handled; other keys pass through
        /// untouched.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
                if (keyEventArgs == null)
                    throw new ArgumentNullException("keyEventArgs");

                if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    Terminate();

                    keyEventArgs.Handled = true;
                }
            }
            catch
            {
                throw;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Mouse presses are marked handled so the canvas does not act on them while the join is
        /// active.
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (mouseEventArgs == null)
                    throw new ArgumentNullException("mouseEventArgs");

                mouseEventArgs.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Movement is swallowed in the same way as MouseDown.
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
                if (mouseEventArgs == null)
                    throw new ArgumentNullException("mouseEventArgs");

                mouseEventArgs.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Terminate
        /// <summary>
        /// Hides the dialog, switches to PreviewAfterUpdate, redraws, and reports a cancelled
        /// result (false, false) once.
        /// </summary>
        public void Terminate()
        {
            try
            {
                m_Dialog.Hide();

                m_DialogPurpose = DialogPurpose.PreviewAfterUpdate;
                m_ActionReceiver.InvalidateView(InvalidateViewLevels.WorldOnly, false);

                if (m_ActionCompleted != null)
                {
                    if (m_IsTerminate == false)
                    {
                        m_ActionCompleted(this, new ActionResultEventArgs(false, false));
                        m_IsTerminate = true;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #endregion
    }
}
