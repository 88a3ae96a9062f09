/*
 * Inserts a raster image into the canvas as a shape. The user picks a file, then clicks two
 * corners, and the second corner is adjusted so the rectangle keeps the image's width-to-height
 * ratio. Initialize runs a modal file dialog, loads the file through ImageMagick and pushes a
 * point-getting child action. OnActionStateChange receives each child result, moves the mode from
 * first to second corner, and finally adds the sized image under one undo token. While the second
 * corner is pending, MouseMove repaints so Draw previews the same ratio-corrected rectangle that
 * will be committed, and Terminate or Escape cancel from whichever mode is current.
 */
using System;
using System.Drawing;
using System.Globalization;
using Ixtador.Framework;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;
using ImageMagick;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// The fields grAction, topLeft and image hold meaningful values only after the step that sets
    /// them, and actionReceiver only after Initialize, which must run before any input or drawing.
    /// </summary>
    public class ImageInsertingAction : IAction, IDisposable
    {
        /// <summary>
        /// The child point-getting action currently pushed on the receiver. A new instance is
        /// created for each corner, and each one is subscribed to OnActionStateChange.
        /// </summary>
        PointGettingAction grAction;
        /// <summary>
        /// Decides what Draw, Terminate and OnActionStateChange do. It is set to ChoosingFile
        /// before the dialog opens and reset to None by Terminate.
        /// </summary>
        StateMode mode;
        IActionReceiver actionReceiver;
        /// <summary>
        /// Created once the file loads. Its pixel size from ImageMagickImageData drives the ratio
        /// correction, and its location and size are filled in only when the second corner is
        /// accepted.
        /// </summary>
        IxtadorImage image;
        /// <summary>
        /// The first corner clicked, which stays fixed while the opposite corner follows the child
        /// action's point.
        /// </summary>
        IxtadorPoint topLeft;
        Image backgroundImage;

        bool disposed;

        public ImageInsertingAction()
        {
            mode = StateMode.None;
        }

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Handles each child point action's completion. The child is removed first in every case,
        /// and a cancelled result changes nothing else here.
        /// </summary>
        void OnActionStateChange(object sender, ActionResultEventArgs e)
        {
            actionReceiver.RemoveAction(grAction);

            if (e.Cancelled == false)
            {
                if (mode == StateMode.WaitingFirstCorner)
                {
                    // The first click becomes the fixed corner, and a fresh child is then pushed
                    // to collect the opposite one.
                    topLeft = grAction.AcquiredPoint.Clone();

                    grAction = actionReceiver.CreatePointGettingAction();
                    grAction.Tooltip = actionReceiver.GetLocalizeString(StringResources.cst_Action_Point_OppositeCorner);
                    grAction.ActionCompleted += OnActionStateChange;

                    actionReceiver.PushAction(grAction);
                    grAction.Initialize(actionReceiver);

                    mode = StateMode.WaitingSecondCorner;
                }
                else if (mode == StateMode.WaitingSecondCorner)
                {
                    // Uses the same ratio-corrected corner as the preview in Draw, so the
                    // committed shape matches what was shown.
                    var bottomRight = GetEncouragedBottomRight();
                    // A rectangle with no width or no height is rejected. This happens when the
                    // second click lands on the first, or when the image reports a zero width or
                    // height, because GetEncouragedBottomRight then snaps one coordinate back to
                    // the first corner.
                    if (bottomRight.X != topLeft.X && bottomRight.Y != topLeft.Y)
                    {
                        // Normalizes the corners so the location is the smaller X and Y and the
                        // size is positive whichever way the user dragged; for example, corners
                        // (0,0) and (300,150) give location (0,0), width 300 and height 150.
                        float left = Math.Min(topLeft.X, bottomRight.X);
                        float top = Math.Min(topLeft.Y, bottomRight.Y);
                        float right = Math.Max(topLeft.X, bottomRight.X);
                        float bottom = Math.Max(topLeft.Y, bottomRight.Y);
                        float z = Math.Min(topLeft.Z, bottomRight.Z);

                        image.Location.X = left;
                        image.Location.Y = top;
                        image.Location.Z = z;
                        image.Width = right - left;
                        image.Height = bottom - top;
                        // Angle is reset so the image lines up with the axis-aligned rectangle
                        // shown in the preview.
                        image.Angle = 0f;

                        // Issuing the token before AddNewShapes and returning it right after
                        // groups the addition into one undo step labelled with the Add string.
                        ActionToken token = actionReceiver.UndoRedoStack.IssueNewToken(actionReceiver.CanvasId, StringResources.cst_Add);

                        actionReceiver.AddNewShapes(image);
                        actionReceiver.UndoRedoStack.ReturnToken(token);
                        actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                        // ShapePropertyChanged runs after the undo record is closed, so it falls outside
                        // the Add step.
                        actionReceiver.ShapePropertyChanged(image);

                        if (ActionCompleted != null)
                        {
                            ActionCompleted.Invoke(this, new ActionResultEventArgs());
                        }
                        // Returning here means the restart below runs only for a rejected
                        // rectangle.
                        return;

                    }

                    // On a zero-sized rectangle the second click becomes the new first corner, and
                    // another opposite corner is requested.
                    topLeft = grAction.AcquiredPoint.Clone();

                    grAction = actionReceiver.CreatePointGettingAction();
                    grAction.Tooltip = actionReceiver.GetLocalizeString(StringResources.cst_Action_Point_OppositeCorner);
                    grAction.ActionCompleted += OnActionStateChange;

                    actionReceiver.PushAction(grAction);
                    grAction.Initialize(actionReceiver);

                    mode = StateMode.WaitingSecondCorner;
                }
            }
        }

        /// <summary>
        /// Compares the extension ordinally and ignoring case against the fixed list. A path with
        /// no extension gives an empty string and therefore false.
        /// </summary>
        private static bool IsValidExtension(string filePath)
        {
            var extension = Path.GetExtension(filePath);
            var validExtensions = new[] { ".bmp", ".gif", ".exif", ".jpg", ".jpeg", ".jpe", ".png", ".tiff", ".tif", ".sp" };

            bool isValid = false;
            for (int i = 0; i < validExtensions.Length; i++)
            {
                if (extension.Equals(validExtensions[i], StringComparison.OrdinalIgnoreCase))
                {
                    isValid = true;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Starts from the child's current point and moves one coordinate so the rectangle from
        /// topLeft matches the image ratio. The proportionally shorter side is lengthened toward
        /// the cursor's side. Example: for an image of 200x100, topLeft (0,0) and cursor (100,100),
        /// ratio 2 is not below the box ratio 1, so X becomes 0 + 100*200/100 = 200, giving
        /// (200,100).
        /// </summary>
        IxtadorPoint GetEncouragedBottomRight()
        {
            // Despite its name, this is the candidate opposite corner that gets adjusted and
            // returned.
            var topLeftPoint = new IxtadorPoint(grAction.AcquiredPoint);

            IxtadorPoint referencePoint = new IxtadorPoint();
            IxtadorPoint comparisonPoint = new IxtadorPoint();

            // 마우스 위치에 따라 4 분면 계산
            referencePoint.X = Math.Min(topLeft.X, topLeftPoint.X);
            referencePoint.Y = Math.Min(topLeft.Y, topLeftPoint.Y);
            comparisonPoint.X = Math.Max(topLeft.X, topLeftPoint.X);
            comparisonPoint.Y = Math.Max(topLeft.Y, topLeftPoint.Y);

            // These stay zero when no image data is loaded, which leads into the first branch
            // below.
            float imageWidth = 0;
            float imageHeight = 0;

            if (image.ImageMagickImageData != null)
            {
                imageWidth = image.ImageMagickImageData.Width;
                imageHeight = image.ImageMagickImageData.Height;
            }

            // With a zero dimension there is no ratio, so one coordinate is set back to the first
            // corner, and the caller's size check then fails.
            if (imageWidth == 0)
            {
                topLeftPoint.X = topLeft.X;
            }
            else if (imageHeight == 0)
            {
                topLeftPoint.Y = topLeft.Y;
            }
            else if (imageWidth / imageHeight < (comparisonPoint.X - referencePoint.X) / (comparisonPoint.Y - referencePoint.Y))
            {
                // 이미지의 넓이가 상대적으로 넓눈 경우,
                // 좌측 상단점과 우측 하단점의 x 좌표:y 좌표 비가 같아야 한다
                if (topLeftPoint.Y > topLeft.Y)
                {
                    // The cursor has a larger Y, so the span runs from the first corner toward
                    // larger Y. Example: for an image of 200x100, topLeft (0,0) and cursor
                    // (300,50), box ratio 6 exceeds 2, so Y becomes 0 + 300*100/200 = 150.
                    topLeftPoint.Y = referencePoint.Y + (comparisonPoint.X - referencePoint.X) * imageHeight / imageWidth;
                }
                else
                {
                    // For a smaller or equal cursor Y, the larger Y is the first corner's, so the
                    // span is subtracted from it.
                    topLeftPoint.Y = comparisonPoint.Y - (comparisonPoint.X - referencePoint.X) * imageHeight / imageWidth;
                }
            }
            else
            {
                // 이미지의 높이가 상대적으로 넓눈 경우,
                // 좌측 상단점과 우측 하단점의 y 좌표:x 좌표 비가 같아야 한다
                if (topLeftPoint.X > topLeft.X)
                {
                    // This mirrors the Y case: the width is derived from the height span so that
                    // width/height equals the image ratio.
                    topLeftPoint.X = referencePoint.X + (comparisonPoint.Y - referencePoint.Y) * imageWidth / imageHeight;
                }
                else
                {
                    // If the cursor sits exactly on the first corner, 0/0 makes the ratio test
                    // false and this yields topLeft.X with zero span, so the caller rejects the
                    // result.
                    topLeftPoint.X = comparisonPoint.X - (comparisonPoint.Y - referencePoint.Y) * imageWidth / imageHeight;
                }
            }

            return topLeftPoint;
        }

        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// Draws nothing until the first corner exists.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (mode == StateMode.WaitingSecondCorner)
            {
                graphics.SetDrawingColor(actionReceiver.Environment.InsertingShapeColor);

                var bottomRight = GetEncouragedBottomRight();

                var left = Math.Min(topLeft.X, bottomRight.X);
                var top = Math.Min(topLeft.Y, bottomRight.Y);
                var right = Math.Max(topLeft.X, bottomRight.X);
                var bottom = Math.Max(topLeft.Y, bottomRight.Y);

                // The rectangle is passed as its four edges, after the same normalization used for
                // the committed shape.
                graphics.DrawRectangle(left, top, right, bottom);
            }
        }

        /// <summary>
        /// Runs file selection synchronously. The dialog is modal, and the child point action is
        /// pushed only after the image has loaded.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringResources.cse_Action_ReceiverCanNotBeNull);
            }

            actionReceiver = actReceiver;

            // Message boxes are mirrored for right-to-left UI cultures.
            MessageBoxOptions opt = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0);

            var newForm = new OpenFileDialog();
            newForm.Title = StringResources.cst_Action_Insert_Image;
            newForm.Filter = StringResources.cst_Action_Insert_Image_Filter;

            bool success = false;
            string errorMessage = string.Empty;

            // Set before the modal dialog opens, so a Terminate call made while the dialog is
            // showing looks for its window.
            mode = StateMode.ChoosingFile;

            if (newForm.ShowDialog() == DialogResult.OK)
            {
                string imagePath = newForm.FileName;
                if (IsValidExtension(imagePath))
                {
                    if (Path.GetExtension(imagePath).Equals(".sp", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The whole .sp file is read. It is accepted only if it is longer than 14
                        // bytes, starts with the ASCII bytes of "B" and "M", and its byte at index
                        // 14 is not the byte of "@".
                        byte[] Header = File.ReadAllBytes(imagePath);
                        byte bm1 = System.Text.Encoding.ASCII.GetBytes("B")[0];
                        byte bm2 = System.Text.Encoding.ASCII.GetBytes("M")[0];
                        byte headerStart = System.Text.Encoding.ASCII.GetBytes("@")[0];

                        if (Header.Length > 14 && Header[0] == bm1 && Header[1] == bm2 && Header[14] != headerStart)
                            success = true;
                        else
                            errorMessage = StringResources.cst_IXTADOR_512;
                    }
                    else
                    {
                        success = true;
                    }
                }

                // This is false here when the extension is not listed or the .sp check failed;
                // only the second case sets errorMessage.
                if (success == true)
                {
                    try
                    {
                        image = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
                        // A file that is not a readable image makes the MagickImage constructor
                        // throw MagickException, which is caught below with an error box.
                        image.ImageMagickImageData = new MagickImage(imagePath);

                        grAction = actionReceiver.CreatePointGettingAction();
                        grAction.Tooltip = actionReceiver.GetLocalizeString(StringResources.cst_Action_Point_FirstCorner);
                        grAction.ActionCompleted += OnActionStateChange;
                        actionReceiver.PushAction(grAction);
                        grAction.Initialize(actionReceiver);
                        // The mode advances only after loading and pushing succeed; if MagickImage
                        // throws, it stays ChoosingFile.
                        mode = StateMode.WaitingFirstCorner;
                    }
                    catch (MagickException)
                    {
                        MessageBox.Show(StringResources.cst_IXTADOR_508, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, opt);
                        success = false;
                    }
                }
                else
                {
                    // For an unlisted extension errorMessage is empty, so the message ends with a
                    // bare line break.
                    var message = StringResources.cst_Action_Insert_Image_InvalidFile + "\r\n" + errorMessage;
                    MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, opt);
                    success = false;
                }
            }
            // Reached with success false after a cancelled dialog or any failure above. Mode is
            // still ChoosingFile in each of those cases, so this block always runs for them.
            if (!success && mode != StateMode.None)
            {
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(true, false));
                }


                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }

        }

        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.cse_Action_EventArgsCanNotBeNull);
            }

            // Escape aborts this action and also disposes it.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Terminate raises the completion and resets the cursor, and Dispose afterwards
                // only sets the flag.
                this.Terminate();
                this.Dispose();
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
                throw new ArgumentNullException(StringResources.cse_Action_EventArgsCanNotBeNull);
            }

            // Only left-button presses are marked handled.
            if (mouseEventArgs.Button == MouseButtons.Left)
                mouseEventArgs.Handled = true;
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.cse_Action_EventArgsCanNotBeNull);
            }

            // Every move repaints the action layer so Draw refreshes the preview.
            actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            mouseEventArgs.Handled = true;
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// In either corner mode this terminates the current child, and in ChoosingFile it tries to
        /// close the dialog. It then resets the mode and cursor and raises ActionCompleted.
        /// </summary>
        public void Terminate()
        {
            if (mode == StateMode.WaitingFirstCorner)
            {
                grAction.Terminate();
            }
            else if (mode == StateMode.WaitingSecondCorner)
            {
                grAction.Terminate();
            }
            else if (mode == StateMode.ChoosingFile)
            {
                // Finds the dialog by the title Initialize gave it, and closes it only if its
                // parent is one of this application's open forms.
                var centerForm = NativeMethods.FindWindow(IntPtr.Zero, StringResources.cst_Action_Insert_Image);

                if (centerForm != IntPtr.Zero)
                {
                    var form = Control.FromHandle(NativeMethods.GetParent(centerForm));
                    bool formOpened = false;

                    var formCollection = Application.OpenForms;
                    for (int i = 0; i < formCollection.Count; ++i)
                    {
                        if ((Form)form == formCollection[i])
                        {
                            formOpened = true;
                            NativeMethods.SendMessage(centerForm, WindowMessage.Close, 0, 0);
                            break;
                        }
                    }

                    if (formOpened == false)
                    {

                        MessageBoxOptions opt = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0);
                        // Shown when a window with that title exists but its parent is not an open
                        // form, so the window is left open.
                        MessageBox.Show("Dialog was opend unintentionally. \nDialog might remain, so it should be closed manually.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, opt);

                    }
                }
            }

            mode = StateMode.None;
            actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }

            actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Releases nothing beyond setting the disposed flag.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        /// <summary>
        /// The declaration order differs from the run-time order, which is None, ChoosingFile,
        /// WaitingFirstCorner, WaitingSecondCorner.
        /// </summary>
        private enum StateMode
        {
            None,
            WaitingFirstCorner,
            WaitingSecondCorner,
            ChoosingFile
        }
    }
}
