/*
 * Replaces selected lines and polylines with fitted Bézier curves, tuned through a modeless
 * dialog. Initialize clones the selection and rejects it if it holds no line or polyline, or if
 * any polyline has a point with non-zero Z. Otherwise it seeds an error threshold from the average
 * segment length, runs BezierCurveFitting and shows the dialog. Dialog events then drive the work:
 * an error change refits the preview that Draw paints, the show/hide event masks or unmasks the
 * originals, OK commits under one undo token and cancel discards. m_CurveLifeState lets the
 * receiver's show-all-dialogs request touch the dialog only during a fitting session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Operation
{
    partial class CurveFittingAction : IAction, IDisposable
    {
        #region Fields

        IActionReceiver m_actReceiver;

        /// <summary>
        /// Clones of the selection taken at Initialize; every refit reads these copies, and OK
        /// re-adds them when the originals are to be kept.
        /// </summary>
        IList<IxtadorShape> m_sourceShape;
        BezierCurveFitting m_BCF = null;
        /// <summary>
        /// Error threshold passed to the fitter: it starts as GatheringInfo's average spacing and
        /// then follows the dialog's CurrentError.
        /// </summary>
        float m_TH;
        CurveFittingDialog m_dlgCurveFitting;

        LifeState m_CurveLifeState = LifeState.Idle;

        /// <summary>
        /// Latest fitted curves; empty until the first fit, so Draw paints nothing before then, and
        /// these are the shapes OK adds to the document.
        /// </summary>
        List<IxtadorShape> m_Shapes = new List<IxtadorShape>();
        EventHandler<ActionResultEventArgs> m_actionCompleted;
        #endregion

        #region Constructor

        public CurveFittingAction()
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Planar distance that uses X and Y only, e.g. (0,0) to (3,4) gives 5.
        /// </summary>
        static float CalcApprocDistance(IxtadorPoint p1, IxtadorPoint p2)
        {
            return (float)Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
        }

        /// <summary>
        /// A polyline adds all its points and the lengths between consecutive ones, while a line
        /// adds one point and its full length; the sum is divided by the point count, so a polyline
        /// (0,0),(3,4),(6,8) gives count 3 and 10 / 3 ≈ 3.33. Other shape types are ignored, and
        /// Initialize calls this only when a line or polyline is present.
        /// </summary>
        static void GatheringInfo(IList<IxtadorShape> shapes, out int pointsCount, out float pointsDistance)
        {
            pointsDistance = 0;
            pointsCount = 0;
            float sum = 0;

            foreach (IxtadorShape sp in shapes)
            {
                if (sp.Type == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline pl = (IxtadorPolyline)sp;

                    for (int i = 0; i < pl.Points.Count; ++i)
                    {
                        IxtadorPoint pt = pl.Points[i];
                        ++pointsCount;

                        if (i > 0)
                            sum += CalcApprocDistance(pl.Points[i - 1], pt);
                    }
                }
                if (sp.Type == IxtadorShapeType.Line)
                {
                    IxtadorLine line = (IxtadorLine)sp;

                    ++pointsCount;
                    sum += CalcApprocDistance(line.StartPoint, line.EndPoint);
                }
            }

            pointsDistance = sum / pointsCount;
        }

        /// <summary>
        /// Refits the source clones with the dialog's current error, replacing the preview, and
        /// hands the fitter's avrCnt back to the dialog for display.
        /// </summary>
        void OnSensitivityChanged(object sender, EventArgs e)
        {
            m_TH = m_dlgCurveFitting.CurrentError;
            int avrCnt = 0;
            m_Shapes = (List<IxtadorShape>)m_BCF.GetFittedBezierShapes(m_sourceShape, m_TH, ref avrCnt);
            m_dlgCurveFitting.UpdateResults(avrCnt);
            m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers, true);
        }
        /// <summary>
        /// Hooked to the dialog's ShowORHide event: when the originals are to be deleted, the
        /// selected shapes are masked so only the preview shows; otherwise any masking is lifted.
        /// </summary>
        void OnOKPressed(object sender, EventArgs e)
        {
            if (!m_dlgCurveFitting.DeleteInitialShape)
                m_actReceiver.ClearMaskedShapes();
            else
                m_actReceiver.AddToMaskedShapes(m_actReceiver.SelectedShapes);
            m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers, true);
        }

        /// <summary>
        /// OK commits the fit: masking is lifted, the selected originals are deleted and the fitted
        /// curves added, all between issuing and returning one undo token, before completion is
        /// raised.
        /// </summary>
        private void Dlg_DlgClosed(object sender, EventArgs e)
        {
            var token = m_actReceiver.UndoRedoStack.IssueNewToken(m_actReceiver.CanvasId, "커브피팅");

            m_actReceiver.ClearMaskedShapes();
            // The selection is copied into a new list, so the call does not receive the receiver's
            // own selection collection.
            m_actReceiver.DeleteShapes(new List<IxtadorShape>(m_actReceiver.SelectedShapes));
            m_actReceiver.AddNewShapes(m_Shapes);
            // When the initial shapes are not to be deleted, the source shapes are kept in the
            // document alongside the fitted curves.
            if (!m_dlgCurveFitting.DeleteInitialShape)
                m_actReceiver.AddNewShapes(m_sourceShape);

            m_dlgCurveFitting.Close();
            // Back to Idle, so a later show-all-dialogs request leaves the closed dialog alone.
            m_CurveLifeState = LifeState.Idle;

            m_actReceiver.UndoRedoStack.ReturnToken(token);
            m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            m_actionCompleted?.Invoke(this, new ActionResultEventArgs(true));
        }
        /// <summary>
        /// Cancel changes no shapes and takes no undo token; it only lifts the masking and ends the
        /// session.
        /// </summary>
        private void Dlg_DlgCanceled(object sender, EventArgs e)
        {
            m_actReceiver.ClearMaskedShapes();
            m_dlgCurveFitting.Close();
            m_CurveLifeState = LifeState.Idle;

            m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            m_actionCompleted?.Invoke(this, new ActionResultEventArgs(true));
        }
        #endregion Methods

        #region IAction 멤버

        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add { m_actionCompleted += value; }
            remove { m_actionCompleted -= value; }
        }

        public void Draw(IShapeDraw graphics)
        {
            // The preview uses the receiver's inserting-shape color.
            graphics.SetDrawingColor(m_actReceiver.Environment.InsertingShapeColor);

            if (m_Shapes.Count > 0)
            {
                graphics.DrawShapes(m_Shapes);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver is null) throw new ArgumentNullException("actReceiver");
            m_actReceiver = actReceiver;
            // Lets the receiver's show-all-dialogs request show or close this action's dialog;
            // OnActionDialogClosed applies it only while fitting.
            m_actReceiver.ShowAllActionDialogs += new EventHandler<ActionDialogEventArgs>(OnActionDialogClosed);

            IList<IxtadorShape> sourceShape = m_actReceiver.SelectedShapes;

            m_sourceShape = sourceShape.Select(s => s.Clone()).ToList();
            // Set when the clones include a line or polyline; lstPolyLine gathers both kinds,
            // though Detect3DPolyline checks only polylines.
            bool DetectShape = false;
            List<IxtadorShape> lstPolyLine = new List<IxtadorShape>();
            foreach (IxtadorShape sp in m_sourceShape)
            {
                if (sp.Type == IxtadorShapeType.Polyline)
                {
                    DetectShape = true;
                    lstPolyLine.Add(sp);
                }
                if (sp.Type == IxtadorShapeType.Line)
                {
                    DetectShape = true;
                    lstPolyLine.Add(sp);
                }
            }
            bool Detect3DPolyLine = Detect3DPolyline(lstPolyLine, m_actReceiver);
            // Fitting needs at least one line or polyline and no polyline off the Z = 0 plane;
            // otherwise Terminate ends the action at once.
            if (DetectShape && !Detect3DPolyLine)
            {
                int pointCnt = 0;
                int avrCnt = 0;
                // The starting threshold is the average spacing from GatheringInfo, so the first
                // fit's tolerance follows the scale of the input.
                GatheringInfo(m_sourceShape, out pointCnt, out m_TH);

                m_BCF = new BezierCurveFitting();
                m_Shapes = (List<IxtadorShape>)m_BCF.GetFittedBezierShapes(m_sourceShape, m_TH, ref avrCnt);

                m_actReceiver.Invalidate(InvalidateViewLevels.ShapeLayers, true);

                // Set before the dialog opens, so show-all-dialogs requests act on it for the
                // whole session.
                m_CurveLifeState = LifeState.Fitting;
                m_dlgCurveFitting = new CurveFittingDialog();
                m_dlgCurveFitting.Initialize(m_sourceShape, m_TH, pointCnt, avrCnt, m_actReceiver);

                // Each dialog event maps to one handler: an error change refits, show/hide masks,
                // OK commits and cancel discards.
                m_dlgCurveFitting.ErrorValueChanged += new EventHandler(OnSensitivityChanged);
                m_dlgCurveFitting.ShowORHide += new EventHandler(OnOKPressed);
                m_dlgCurveFitting.PressedOk += new EventHandler(Dlg_DlgClosed);
                m_dlgCurveFitting.PressedCancel += new EventHandler(Dlg_DlgCanceled);
                m_dlgCurveFitting.Show();
            }
            else
            {
                Terminate();
            }
        }

        /// <summary>
        /// Handles the receiver's ShowAllActionDialogs event: it shows or closes the dialog
        /// according to e.ShowDialog, and does so only while a dialog exists and state is Fitting.
        /// </summary>
        void OnActionDialogClosed(object sender, ActionDialogEventArgs e)
        {
            if (m_dlgCurveFitting != null)
            {
                if (m_CurveLifeState == LifeState.Fitting)
                {
                    if (e.ShowDialog)
                    {
                        m_dlgCurveFitting.Show();
                    }
                    else
                    {
                        m_dlgCurveFitting.Close();
                    }
                }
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
            if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");

            // Only the left button is consumed, and it redraws the action layers; other buttons
            // stay unhandled.
            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mouseEventArgs.Handled = true;
                m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null) throw new ArgumentNullException("mouseEventArgs");
            // Every mouse move is consumed, so the canvas does not act on moves while this action
            // is active.
            mouseEventArgs.Handled = true;
            m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void Terminate()
        {
            // Does nothing unless a completion handler is attached; otherwise it closes any
            // dialog, resets the state to Idle and reports completion.
            if (m_actionCompleted != null)
            {
                if (m_dlgCurveFitting != null)
                    m_dlgCurveFitting.Close();
                m_CurveLifeState = LifeState.Idle;

                m_actReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                m_actionCompleted(this, new ActionResultEventArgs(true));
            }
        }

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;
        /// <summary>
        /// The dialog is disposed only on an explicit Dispose call, and the disposed flag makes any
        /// repeat call a no-op.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (m_dlgCurveFitting != null)
                        m_dlgCurveFitting.Dispose();
                }
                disposed = true;
            }
        }
        #endregion Dispose

        /// <summary>
        /// A polyline with a point off the plane (Z not 0) is a 3D one, which fitting does not take.
        /// </summary>
        static bool Detect3DPolyline(IList<IxtadorShape> shapes, IActionReceiver actReceiver)
        {
            foreach (IxtadorShape shape in shapes)
            {
                IxtadorPolyline polyline = shape as IxtadorPolyline;
                // The "as" cast gives null for lines and other types, so only polylines can count
                // as 3D.
                if (polyline != null && polyline.Points.Exists(p => p.Z != 0f))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Idle outside a dialog session; Fitting from dialog creation until OK, cancel or
        /// Terminate.
        /// </summary>
        enum LifeState
        {
            Idle,
            Fitting,
        }
        #endregion
    }
}
