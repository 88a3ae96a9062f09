/*
 * Lets the user place a PNG image as a logo shape on the canvas by picking two corners. Initialize
 * opens a file dialog, loads the image data into a new logo and hands control to a point-getting
 * action. OnPointGot runs after each pick, moving the state from FirstCorner to SecondCorner, then
 * sizing the logo, adding it through the receiver under an undo token and selecting it. Between
 * picks, MouseMove triggers repaints and Draw previews a box that GetConstrainedCorner reshapes to
 * the image's aspect ratio. Initialize must run first, since it stores the receiver the later
 * steps use.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    public class LogoInsertingAction : IAction
    {
        /// <summary>
        /// Tracks which pick is pending. None means no point getter is registered, so Terminate
        /// only terminates the point getter in the other two states.
        /// </summary>
        private enum InsertState
        {
            None,
            FirstCorner,
            SecondCorner
        }

        /// <summary>
        /// Replaced by a fresh instance for every pick. Its Point is read by OnPointGot,
        /// GetConstrainedCorner and Draw.
        /// </summary>
        private PointGettingAction pointGettingAction;

        private InsertState state;

        private IActionReceiver receiver;

        private IxtadorLogo logo;

        /// <summary>
        /// The first picked point, which anchors the box. GetConstrainedCorner moves only the other
        /// corner, so this point stays a corner of the placed logo.
        /// </summary>
        private IxtadorPoint firstCorner;

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public LogoInsertingAction()
        {
        }

        private void OnPointGot(object sender, ActionResultEventArgs e)
        {
            // The finished point getter is removed first, so at most one getter stays registered
            // with the receiver.
            receiver.RemoveAction(pointGettingAction);
            if (!e.Cancelled)
            {
                if (state == InsertState.FirstCorner)
                {
                    // A copy of the point is kept, because the next pick replaces
                    // pointGettingAction.
                    firstCorner = new IxtadorPoint(pointGettingAction.Point);
                    pointGettingAction = receiver.CreatePointGettingAction();
                    pointGettingAction.Tooltip = StringTable.Get(3586);
                    pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGot);
                    pointGettingAction.Initialize(receiver);
                    receiver.AddAction(pointGettingAction);
                    state = InsertState.SecondCorner;
                    return;
                }
                if (state == InsertState.SecondCorner)
                {
                    // The constrained corner is used instead of the raw click, so the logo keeps
                    // the image's proportions. The box the user saw in Draw is the box that gets
                    // placed.
                    IxtadorPoint corner = GetConstrainedCorner();
                    // The logo is placed only if the box has nonzero width and height. Otherwise
                    // the code falls through below and restarts.
                    if (corner.X != firstCorner.X)
                    {
                        if (corner.Y != firstCorner.Y)
                        {
                            // The two corners are normalised to a top-left and bottom-right corner
                            // whatever direction the user dragged. For example, corners (50,10)
                            // and (20,40) give left 20, top 10, width 30 and height 30.
                            float left = Math.Min(firstCorner.X, corner.X);
                            float top = Math.Min(firstCorner.Y, corner.Y);
                            float right = Math.Max(firstCorner.X, corner.X);
                            float bottom = Math.Max(firstCorner.Y, corner.Y);
                            // Depth is taken as the smaller Z of the two picks.
                            float z = Math.Min(firstCorner.Z, corner.Z);
                            logo.SetLocation(left, top, z);
                            logo.Width = right - left;
                            logo.Height = bottom - top;
                            // The token is issued before AddNewShapes and returned after it, so
                            // the shape addition is recorded under this token with the looked-up
                            // label.
                            ActionToken token = receiver.UndoRedoStack.IssueNewToken(receiver.CanvasId, StringTable.Get(30731));
                            receiver.AddNewShapes(logo);
                            receiver.UndoRedoStack.ReturnToken(token);
                            receiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                            receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                            receiver.AddToSelectedShapes(logo);
                            // The state is reset before the completion event is raised, so a later
                            // Terminate does not touch the finished point getter.
                            state = InsertState.None;
                            if (ActionCompleted != null)
                            {
                                ActionCompleted(this, new ActionResultEventArgs(false, true));
                            }
                            return;
                        }
                    }
                    // For a zero-width or zero-height box, the second click becomes the new first
                    // corner and a new second pick starts. This avoids placing a degenerate logo.
                    firstCorner = new IxtadorPoint(pointGettingAction.Point);
                    pointGettingAction = receiver.CreatePointGettingAction();
                    pointGettingAction.Tooltip = StringTable.Get(3586);
                    pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGot);
                    pointGettingAction.Initialize(receiver);
                    receiver.AddAction(pointGettingAction);
                    state = InsertState.SecondCorner;
                }
            }
        }

        /// <summary>
        /// Moves the cursor point so the box from firstCorner has the image's width-to-height
        /// ratio, taken from logo.CbnUpperRightCorner minus logo.CbnLowerLeftCorner. For a 200x100 image and a cursor box of 100x80
        /// (ratio 1.25), the image ratio 2 is not below 1.25, so the height 80 is kept and the
        /// width becomes 80*2 = 160.
        /// </summary>
        private IxtadorPoint GetConstrainedCorner()
        {
            IxtadorPoint ixtadorPoint = new IxtadorPoint(pointGettingAction.Point);
            IxtadorPoint ixtadorPoint2 = new IxtadorPoint();
            IxtadorPoint ixtadorPoint3 = new IxtadorPoint();
            ixtadorPoint2.X = Math.Min(firstCorner.X, ixtadorPoint.X);
            ixtadorPoint2.Y = Math.Min(firstCorner.Y, ixtadorPoint.Y);
            ixtadorPoint3.X = Math.Max(firstCorner.X, ixtadorPoint.X);
            ixtadorPoint3.Y = Math.Max(firstCorner.Y, ixtadorPoint.Y);
            float num = 0f;
            float num2 = 0f;
            if (logo.CbnUpperRightCorner != null && logo.CbnLowerLeftCorner != null)
            {
                // The image extent is the difference between the CBN corners. It stays 0 when
                // either corner is null, which the first two branches below handle.
                num = logo.CbnUpperRightCorner.X - logo.CbnLowerLeftCorner.X;
                num2 = logo.CbnUpperRightCorner.Y - logo.CbnLowerLeftCorner.Y;
            }
            // With zero image width, X snaps to the anchor, so the box has zero width and
            // OnPointGot restarts the pick. Zero image height does the same for Y.
            if (num == 0f)
            {
                ixtadorPoint.X = firstCorner.X;
            }
            else if (num2 == 0f)
            {
                ixtadorPoint.Y = firstCorner.Y;
            }
            else if (num / num2 < (ixtadorPoint3.X - ixtadorPoint2.X) / (ixtadorPoint3.Y - ixtadorPoint2.Y))
            {
                // The image is taller relative to the box, so the box width is kept and the height
                // is derived. For example, a 100x200 image (ratio 0.5) against a 100x80 box keeps
                // width 100 and sets height 100*200/100 = 200. Y then moves 200 away from the
                // anchor, in the direction of the cursor.
                if (ixtadorPoint.Y > firstCorner.Y)
                {
                    ixtadorPoint.Y = ixtadorPoint2.Y + (ixtadorPoint3.X - ixtadorPoint2.X) * num2 / num;
                }
                else
                {
                    ixtadorPoint.Y = ixtadorPoint3.Y - (ixtadorPoint3.X - ixtadorPoint2.X) * num2 / num;
                }
            }
            else if (ixtadorPoint.X > firstCorner.X)
            {
                ixtadorPoint.X = ixtadorPoint2.X + (ixtadorPoint3.Y - ixtadorPoint2.Y) * num / num2;
            }
            else
            {
                ixtadorPoint.X = ixtadorPoint3.X - (ixtadorPoint3.Y - ixtadorPoint2.Y) * num / num2;
            }
            return ixtadorPoint;
        }

        public void Draw(IShapeDraw graphics)
        {
            // A preview is drawn only while the second corner is pending. Its box is built the
            // same way OnPointGot builds the final one.
            if (state == InsertState.SecondCorner)
            {
                graphics.SetDrawingColor(receiver.Environment.InsertingShapeColor);
                IxtadorPoint ixtadorPoint = GetConstrainedCorner();
                float num = Math.Min(firstCorner.X, ixtadorPoint.X);
                float num2 = Math.Min(firstCorner.Y, ixtadorPoint.Y);
                float num3 = Math.Max(firstCorner.X, ixtadorPoint.X);
                float num4 = Math.Max(firstCorner.Y, ixtadorPoint.Y);
                graphics.DrawRectangle(num, num2, num3, num4);
            }
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            receiver = actReceiver;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The filter limits the dialog to PNG files. The extension is still checked below,
            // because the user can type any file name.
            openFileDialog.Filter = "Portable Network Graphics| *.PNG";
            bool flag = false;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fileName = openFileDialog.FileName;
                if (fileName.ToUpper(CultureInfo.CurrentCulture).EndsWith(".PNG"))
                {
                    float[] array = null;
                    IxtadorRectangle rect = new IxtadorRectangle();
                    // LoadImageFromPng fills array through ref. If it returns false, no message is
                    // shown and the code goes straight to the completion path below.
                    if (RWUtilities.LoadImageFromPng(fileName, ref array, rect))
                    {
                        logo = (IxtadorLogo)ShapeFactory.CreateShape(IxtadorShapeType.Logo);
                        logo.SetCbnData(array);
                        // When SetCbnData leaves the CBN corners null, the logo has no usable extent.
                        // This is reported as a zero scale and placement does not start.
                        if (logo.CbnLowerLeftCorner != null && logo.CbnUpperRightCorner != null)
                        {
                            logo.OriginalFileName = fileName;
                            pointGettingAction = receiver.CreatePointGettingAction();
                            pointGettingAction.Tooltip = StringTable.Get(3527);
                            pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(OnPointGot);
                            pointGettingAction.Initialize(receiver);
                            receiver.AddAction(pointGettingAction);
                            state = InsertState.FirstCorner;
                            // The flag records that a pick has started. In every other outcome
                            // (dialog cancelled, wrong extension, load failure or missing
                            // corners), the action ends at once below.
                            flag = true;
                        }
                        else
                        {
                            // Right-to-left reading and alignment are used when the current UI
                            // culture writes right to left.
                            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                            DialogResult dialogResult = MessageBox.Show("Scale can not be zero please delete the logo and retry.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
                        }
                    }
                }
                else
                {
                    MessageBoxOptions options2 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    MessageBox.Show("The selected image file is not supported.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options2);
                }
            }
            if (!flag)
            {
                // On early exit, the selecting cursor is restored and completion is raised with
                // true as its first argument, unlike the false sent after a successful placement.
                receiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(true, false));
                }
                receiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            // Escape ends the whole insertion, including any pending point pick, and marks the key
            // as consumed.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                Terminate();
                keyEventArgs.Handled = true;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Mouse presses are swallowed here. The clicks themselves are handled by the
            // registered point getter.
            mouseEventArgs.Handled = true;
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Each move invalidates the action layers so Draw repaints the preview at the current
            // cursor position.
            receiver.Invalidate(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// The pending point getter is terminated only when one exists for the current state. The
        /// completion event is raised in every case.
        /// </summary>
        public void Terminate()
        {
            if (state == InsertState.FirstCorner || state == InsertState.SecondCorner)
            {
                pointGettingAction.Terminate();
            }
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
        }
    }
}
