/*
 * Lets the user move and uniformly rescale one QImage on a canvas, recording each finished edit as
 * a QMacroData step on the QMacroImageShape given to the constructor, together with an undo
 * command. Edits are first shown on pImageShapeForScaling, a clone of the live image, while
 * pScaleDirection tracks the gesture: None when idle, Moving during a drag-move, or one of four
 * corner values while a corner is dragged. A left press on a corner hotspot pushes a point-getting
 * action whose acquired point rescales the preview on each mouse move. When that action completes,
 * the same scale about the opposite corner is replayed on the live image and recorded. Drag-moves
 * commit on mouse up, arrow keys nudge, and the multiple-selection overrides scale from the first
 * selected hotspot moved by an offset.
 */
using System;
using System.Collections.Generic;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Edit;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

using ScanMaster.Automation.TrayMarking.CellViewer;

using Forms = System.Windows.Forms;
using Math = System.Math;

namespace ScanMaster.Automation.Macro.S130
{
    /// <summary>
    /// Canvas editing action bound to one macro image shape; pRectangle, pScaleDirection and the
    /// cumulative pScaleX/pScaleY are shared by the hotspot tests, the preview drawing and the
    /// commit paths, so they must stay in step.
    /// </summary>
    class ImageScaleAction : ShapeEditingAction
    {
        /// <summary>
        /// Gesture states that double as hotspot ids; the values are distinct bits so
        /// DrawMultipleSelectedHotspots can OR several selected ids into one mask.
        /// </summary>
        enum ScaleDirection
        {
            /// <summary>
            /// Idle: no gesture in progress, so Draw shows the live image and its hotspots.
            /// </summary>
            None = 0,
            /// <summary>
            /// Hotspot at the lower-left corner (LowerLeftPoint); scaling keeps the upper-right
            /// corner fixed.
            /// </summary>
            Forward = 1,
            /// <summary>
            /// Hotspot at the upper-right corner (UpperRightPoint); scaling keeps the lower-left
            /// corner fixed.
            /// </summary>
            Backward = 2,
            /// <summary>
            /// Hotspot at (UpperRightPoint.X, LowerLeftPoint.Y); the fixed corner is
            /// (LowerLeftPoint.X, UpperRightPoint.Y).
            /// </summary>
            UpperRight = 4,
            /// <summary>
            /// Hotspot at (LowerLeftPoint.X, UpperRightPoint.Y); the fixed corner is
            /// (UpperRightPoint.X, LowerLeftPoint.Y).
            /// </summary>
            LowerRight = 8,
            /// <summary>
            /// Set by MouseDown when the press lands on the image body rather than a hotspot;
            /// MouseMove then drags the preview and MouseUp commits the move.
            /// </summary>
            Moving = 16,
            /// <summary>
            /// Never assigned by this class; Draw treats it like None and draws the live image.
            /// </summary>
            UpperLeft = 32
        }

        /// <summary>
        /// The live image being edited; every committed move or scale is applied to it.
        /// </summary>
        QImage pImageShape;
        /// <summary>
        /// Preview clone that receives the in-progress move or scale; it is re-cloned from
        /// pImageShape whenever a gesture starts.
        /// </summary>
        QImage pImageShapeForScaling;
        /// <summary>
        /// Current gesture state; None means no drag is under way.
        /// </summary>
        ScaleDirection pScaleDirection;

        /// <summary>
        /// Point-getting action pushed on the receiver while a corner is dragged; its AcquiredPoint
        /// drives both the preview and the final scale.
        /// </summary>
        PointGettingAction pPoint;
        /// <summary>
        /// Mouse position at the press that started the gesture; MouseUp measures the total
        /// drag-move offset from it.
        /// </summary>
        IxtadorPoint pLastPickedPoint;
        /// <summary>
        /// Last mouse position seen during a drag-move, so each MouseMove moves the preview only by
        /// the step since the previous event.
        /// </summary>
        IxtadorPoint pPreviousPoint;

        /// <summary>
        /// Macro owner: receives each QMacroData step, and its Shape is handed to the undo
        /// commands.
        /// </summary>
        QMacroImageShape pMacroImageShape;

        /// <summary>
        /// Boundary of the live image captured in Initialize and at the start of each corner drag;
        /// all corner hotspots and reference points are read from it.
        /// </summary>
        IxtadorRectangle pRectangle;
        /// <summary>
        /// Total X factor already applied to the shape currently being scaled, relative to its size
        /// when the gesture began; Scale divides by it so only the increment is applied.
        /// </summary>
        float pScaleX;
        float pScaleY;

        /// <summary>
        /// Starts idle with unit scale factors; pImageShape is set separately through ImageShape
        /// before Initialize.
        /// </summary>
        internal ImageScaleAction(QMacroImageShape imageShape)
        {
            pMacroImageShape = imageShape;
            pScaleDirection = ScaleDirection.None;
            pRectangle = new IxtadorRectangle();
            pScaleX = 1.0f;
            pScaleY = 1.0f;
        }

        public QImage ImageShape
        {
            get { return pImageShape; }
            // Assigning the image also refreshes the preview clone, so a preview is never drawn
            // from a previous image.
            set
            {
                pImageShape = value;
                pImageShapeForScaling = pImageShape.Clone() as QImage;
            }
        }

        /// <summary>
        /// Records an arrow-key nudge as an ImageMove macro step with its own undo token; Up gives
        /// positive y, so canvas Y grows upward.
        /// </summary>
        private void KeyDown_Nudge(CanvasKeyEventArgs keyEventArgs, IxtadorShape shape)
        {
            float distance = GetNudgeDistance();
            float x = 0.0f;
            float y = 0.0f;

            int id = -1;
            QMacroData macroData = null;

            ActionToken token = null;
            CellEditorImageChangedCmd command = null;

            if (keyEventArgs.KeyCode == Forms.Keys.Left)
                x = -distance;
            else if (keyEventArgs.KeyCode == Forms.Keys.Right)
                x = distance;
            else if (keyEventArgs.KeyCode == Forms.Keys.Up)
                y = distance;
            else if (keyEventArgs.KeyCode == Forms.Keys.Down)
                y = -distance;

            // The image's QPId identifies which image the macro step applies to.
            id = pImageShape.QPId;
            macroData = new QMacroData();
            macroData.ImageIndex = id;
            macroData.Action = EMacro.ImageMove;
            macroData.XOffset = x;
            macroData.YOffset = y;

            token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, 
                Properties.Resources.DynamicUIData_ScanImageEditor_ImageNudgeCmd);
            // The undo command is created before the image is moved and before the macro step is
            // added.
            command = new CellEditorImageChangedCmd(pMacroImageShape.Shape, id);

            pImageShape.Move(x, y);

            pMacroImageShape.AddCommand(macroData);

            // Redraw before the undo token is closed.
            IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);

            // The command is attached to the token and the token handed back to the stack, which
            // closes this single undo step.
            token.AddCommand(command);
            IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Gives the nudge step in real units: the configured real or pixel distance, multiplied by
        /// 5 with Shift held or divided by 5 with Alt (Shift wins when both are held). For example,
        /// 2 pixels with Shift gives 10 pixels, which DistanceToReal then converts.
        /// </summary>
        private float GetNudgeDistance()
        {
            float distance;

            NudgeMode nudgeMode = IActionReceiver.Environment.NudgeMode;
            distance = IActionReceiver.Environment.NudgeDistanceInReal;
            if (nudgeMode == NudgeMode.Pixels)
                distance = IActionReceiver.Environment.NudgeDistanceInPixels;

            if ((Forms.Control.ModifierKeys & Forms.Keys.Shift) > 0)
                distance = distance * 5.0f;
            else if ((Forms.Control.ModifierKeys & Forms.Keys.Alt) > 0)
                distance = distance / 5.0f;

            // Pixel distances are converted only after the modifier, so the factor applies to the
            // pixel count.
            if (nudgeMode == NudgeMode.Pixels)
                distance = IActionReceiver.DistanceToReal(distance);

            return distance;
        }

        /// <summary>
        /// Runs when the corner drag's point-getting action ends; the action is removed first, and
        /// a terminated action records nothing.
        /// </summary>
        private void OnPointGettingActionCompleted(object sender, ActionResultEventArgs e)
        {
            IxtadorPoint lastPoint = null;

            int id = -1;
            QMacroData macroData;

            ActionToken token = null;
            CellEditorChangedCmd command = null;

            IActionReceiver.RemoveAction(pPoint);

            if (e.TerminationOccurred == false)
            {
                // Applies the final acquired point to the preview, which leaves pScaleX/pScaleY
                // holding the total factor for the whole drag.
                DefineScaleDirection(pImageShapeForScaling, pPoint.AcquiredPoint,
                                                            pScaleDirection);

                // The reference point stored with the step is the fixed corner opposite the
                // dragged hotspot, matching the referPoint chosen by the DefineScaleDirection_
                // methods.
                lastPoint = new IxtadorPoint();
                if (pScaleDirection == ScaleDirection.Forward)
                    lastPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                else if (pScaleDirection == ScaleDirection.UpperRight)
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                else if (pScaleDirection == ScaleDirection.Backward)
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X, 
                                   pRectangle.LowerLeftPoint.Y);
                else if (pScaleDirection == ScaleDirection.LowerRight)
                    lastPoint.Copy(pRectangle.UpperRightPoint.X, 
                                   pRectangle.LowerLeftPoint.Y);

                id = pImageShape.QPId;
                macroData = new QMacroData();
                macroData.ImageIndex = id;
                macroData.Action = EMacro.ImageScale;
                macroData.ScaleX = pScaleX;
                macroData.ScaleY = pScaleY;
                macroData.ReferencePoint = lastPoint.Clone();

                token = IActionReceiver.UndoRedoStack.IssueNewToken(
                    IActionReceiver.CanvasId,
                    Properties.Resources.DynamicUIData_ScanImageEditor_ImageScaleCmd);
                command = new CellEditorChangedCmd(pMacroImageShape.Shape, id);
                              
                pMacroImageShape.AddCommand(macroData);
                // The factors are reset to 1 before replaying the same point on the live image, so
                // Scale applies the full factor there once instead of an increment relative to the
                // preview.
                pScaleX = 1.0f;
                pScaleY = 1.0f;
                DefineScaleDirection(pImageShape, pPoint.AcquiredPoint, pScaleDirection);
                // Cleared only after the replay, because the replay dispatches on the current
                // direction.
                pScaleDirection = ScaleDirection.None;

                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
                this.PerformActionCompleted();                
                token.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(token);

                // Written out after the macro step and the undo token are complete.
                pMacroImageShape.WriteToTMAPI();
            }
        }

        /// <summary>
        /// Builds a square pick box centred on (x, y), its half-width half of
        /// SelectionPixelDistance converted to real units, and returns whether rect crosses that
        /// box.
        /// </summary>
        private bool CrossesPoint(IxtadorRectangle rect, float x, float y)
        {
            float pixelSize;
            IxtadorRectangle hotspotRect;

            pixelSize = IActionReceiver.DistanceToReal(
                        IActionReceiver.Environment.SelectionPixelDistance) / 2.0f;
            hotspotRect = new IxtadorRectangle(x - pixelSize, x + pixelSize,
                                          y - pixelSize, y + pixelSize);

            return rect.CrossesRectangle(hotspotRect);
        }

        /// <summary>
        /// Draws one editable hotspot at each of the four corners of rect, sized from
        /// HotspotPixelSize in real units.
        /// </summary>
        private void DrawHotspots(IShapeDraw draw, IxtadorRectangle rect)
        {
            int color;
            float size;

            color = IActionReceiver.Environment.EditableHotspotColor;
            size = IActionReceiver.DistanceToReal(
                   IActionReceiver.Environment.HotspotPixelSize);

            draw.DrawEditableHotspot(rect.LowerLeftPoint.X, rect.LowerLeftPoint.Y,
                                                            size, color);
            draw.DrawEditableHotspot(rect.LowerLeftPoint.X, rect.UpperRightPoint.Y,
                                                            size, color);
            draw.DrawEditableHotspot(rect.UpperRightPoint.X, rect.LowerLeftPoint.Y,
                                                            size, color);
            draw.DrawEditableHotspot(rect.UpperRightPoint.X, rect.UpperRightPoint.Y,
                                                            size, color);
        }

        /// <summary>
        /// An image is scalable only if every top-level shape in it is; an image with no shapes
        /// counts as scalable.
        /// </summary>
        private bool IsImageScalable(QImage imageShape)
        {
            IEnumerator<IxtadorShape> enumerator;
            IxtadorShape shape;

            enumerator = imageShape.Image.GetEnumerator();

            using (enumerator)
            {
                while (enumerator.MoveNext())
                {
                    shape = enumerator.Current;
                    if (IsImageScalable(shape) == false)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 単純な図形かグループであればtrue，マルチグループ，
        /// 文字がある場合はfalse
        /// </summary>
        private bool IsImageScalable(IxtadorShape shape)
        {
            IEnumerator<IxtadorShape> enumerator;
            IxtadorShape childShape;

            if (shape.ShapeType == ElementTypes.Text ||
                shape.ShapeType == ElementTypes.MultiGroup)
            {
                return false;
            }

            // Groups are checked recursively, so a text shape at any depth makes the whole image
            // unscalable; an empty group counts as scalable.
            if (shape.ShapeType == ElementTypes.Group)
            {
                enumerator = (shape as IxtadorGroup).ShapeList.GetEnumerator();

                using (enumerator)
                {
                    while (enumerator.MoveNext())
                    {
                        childShape = enumerator.Current;
                        if (IsImageScalable(childShape) == false)
                            return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Tests the four corners in a fixed order and takes the first one within hotspot range as
        /// the gesture direction; on a match it starts the point-getting action.
        /// </summary>
        private bool DefineScaleDirection_Rect(float mouseX, float mouseY,
                                                IxtadorRectangle rect)
        {
            bool result = false;

            if (OnHotspot(mouseX, mouseY, rect.LowerLeftPoint))
            {
                pScaleDirection = ScaleDirection.Forward;
                result = true;
            }
            else if (OnHotspot(mouseX, mouseY, rect.UpperRightPoint.X,
                                               rect.LowerLeftPoint.Y))
            {
                pScaleDirection = ScaleDirection.UpperRight;
                result = true;
            }
            else if (OnHotspot(mouseX, mouseY, rect.UpperRightPoint))
            {
                pScaleDirection = ScaleDirection.Backward;
                result = true;
            }
            else if (OnHotspot(mouseX, mouseY, rect.LowerLeftPoint.X,
                                               rect.UpperRightPoint.Y))
            {
                pScaleDirection = ScaleDirection.LowerRight;
                result = true;
            }

            if (result)
                DefineScaleDirection(mouseX, mouseY);
            return result;
        }

        /// <summary>
        /// Starts a corner drag: recaptures the live boundary into pRectangle, stores the press
        /// point, takes a fresh preview clone with unit factors, and pushes a point-getting action
        /// whose completion commits the scale.
        /// </summary>
        private void DefineScaleDirection(float mouseX, float mouseY)
        {
            pRectangle = new IxtadorRectangle();
            // If the boundary cannot be computed, no point-getting action is pushed.
            if (pImageShape.Boundary(pRectangle))
            {
                pLastPickedPoint = new IxtadorPoint(mouseX, mouseY);
                pImageShapeForScaling = pImageShape.Clone() as QImage;
                pScaleX = 1.0f;
                pScaleY = 1.0f;
                pPoint = IActionReceiver.CreatePointGettingAction();
                IActionReceiver.PushAction(pPoint);
                pPoint.ActionCompleted += OnPointGettingActionCompleted;
                pPoint.Initialize(IActionReceiver);
            }
        }

        /// <summary>
        /// Dispatches the four corner directions to their scaling helpers; None, Moving and
        /// UpperLeft leave the shape unchanged.
        /// </summary>
        private void DefineScaleDirection(QImage shape, IxtadorPoint point,
                                          ScaleDirection direction)
        {
            switch (direction)
            {
                case ScaleDirection.Forward:
                    DefineScaleDirection_Forward(shape, point);
                    break;
                case ScaleDirection.Backward:
                    DefineScaleDirection_Backward(shape, point);
                    break;
                case ScaleDirection.UpperRight:
                    DefineScaleDirection_UpperRight(shape, point);
                    break;
               case ScaleDirection.LowerRight:
                    DefineScaleDirection_LowerRight(shape, point);
                    break;
            }
        }

        /// <summary>
        /// Scales shape uniformly about referPoint so that toScalePoint (the dragged corner, as
        /// captured in pRectangle) follows point. It takes the ratio of the point's offset from
        /// referPoint to the corner's original offset on each axis, then uses one of the two ratios
        /// for both axes.
        /// </summary>
        private void Scale(QImage shape, IxtadorPoint point, IxtadorPoint referPoint,
                           IxtadorPoint toScalePoint)
        {
            float nextScaleX;
            float nextScaleY;
            float prevScaleX;
            float prevScaleY;
            float x1, x2;
            float y1, y2;

            // Example with referPoint (100,100), toScalePoint (0,0) and point (20,40): Y ratio is
            // -60/-100 = 0.6 and X ratio is -80/-100 = 0.8.
            y1 = point.Y - referPoint.Y;
            y2 = toScalePoint.Y - referPoint.Y;
            prevScaleY = y1 / y2;

            x1 = point.X - referPoint.X;
            x2 = toScalePoint.X - referPoint.X;
            prevScaleX = x1 / x2;

            // When exactly one ratio is negative the point has crossed the reference on that axis,
            // so the other axis decides: point (150,40) in the example gives X ratio -0.5 and Y
            // ratio 0.6, and both factors become 0.6.
            if (prevScaleY < 0.0f && prevScaleX > 0.0f)
            {
                nextScaleX = (point.X - referPoint.X) / (toScalePoint.X - referPoint.X);
                nextScaleX = Math.Abs(nextScaleX);
                nextScaleY = nextScaleX;
            }
            else if (prevScaleY > 0.0f && prevScaleX < 0.0f)
            {
                nextScaleY = (point.Y - referPoint.Y) / (toScalePoint.Y - referPoint.Y);
                nextScaleY = Math.Abs(nextScaleY);
                nextScaleX = nextScaleY;
            }
            else if (prevScaleY < 0.0f && prevScaleX < 0.0f)
            {
                // When both ratios are negative the smaller magnitude is used.
                if (Math.Abs(prevScaleY) < Math.Abs(prevScaleX))
                {
                    nextScaleY = (point.Y - referPoint.Y) / 
                                 (toScalePoint.Y - referPoint.Y);
                    nextScaleY = Math.Abs(nextScaleY);
                    nextScaleX = nextScaleY;
                }
                else
                {
                    nextScaleX = (point.X - referPoint.X) / 
                                 (toScalePoint.X - referPoint.X);
                    nextScaleX = Math.Abs(nextScaleX);
                    nextScaleY = nextScaleX;
                }
            }
            else
            {
                // When both ratios are non-negative the larger magnitude is used; the example's
                // 0.6 and 0.8 give 0.8 on both axes.
                if (Math.Abs(prevScaleY) > Math.Abs(prevScaleX))
                {
                    nextScaleY = (point.Y - referPoint.Y) /
                                 (toScalePoint.Y - referPoint.Y);
                    nextScaleY = Math.Abs(nextScaleY);
                    nextScaleX = nextScaleY;
                }
                else
                {
                    nextScaleX = (point.X - referPoint.X) /
                                 (toScalePoint.X - referPoint.X);
                    nextScaleX = Math.Abs(nextScaleX);
                    nextScaleY = nextScaleX;
                }
            }

            // A zero factor, from a point level with the reference, is skipped so the shape never
            // collapses and the stored factors stay valid.
            if (nextScaleX != 0.0f && nextScaleY != 0.0f)
            {
                // Only the increment is applied: if an earlier call scaled by 0.8 and the next
                // asks for 0.9, the shape is scaled by 0.9 / 0.8 = 1.125, so repeated calls during
                // a drag do not compound.
                shape.Scale(nextScaleX / pScaleX, 
                            nextScaleY / pScaleY, referPoint);
                pScaleX = nextScaleX;
                pScaleY = nextScaleY;
            }

        }

        /// <summary>
        /// Lower-left hotspot: the lower-left corner follows the point about the upper-right
        /// corner.
        /// </summary>
        private void DefineScaleDirection_Forward(QImage shape, IxtadorPoint point)
        {
            IxtadorPoint lastPoint;
            IxtadorPoint referPoint;

            lastPoint = new IxtadorPoint(pRectangle.LowerLeftPoint.X,
                                     pRectangle.LowerLeftPoint.Y);
            referPoint = new IxtadorPoint(pRectangle.UpperRightPoint.X,
                                      pRectangle.UpperRightPoint.Y);
            Scale(shape, point, referPoint, lastPoint);
        }

        /// <summary>
        /// The corner at (LowerLeftPoint.X, UpperRightPoint.Y) follows the point about
        /// (UpperRightPoint.X, LowerLeftPoint.Y).
        /// </summary>
        private void DefineScaleDirection_LowerRight(QImage shape, IxtadorPoint point)
        {
            IxtadorPoint lastPoint;
            IxtadorPoint referPoint;

            lastPoint = new IxtadorPoint(pRectangle.LowerLeftPoint.X,
                                     pRectangle.UpperRightPoint.Y);
            referPoint = new IxtadorPoint(pRectangle.UpperRightPoint.X,
                                      pRectangle.LowerLeftPoint.Y);
            Scale(shape, point, referPoint, lastPoint);
        }

        /// <summary>
        /// Upper-right hotspot: the upper-right corner follows the point about the lower-left
        /// corner.
        /// </summary>
        private void DefineScaleDirection_Backward(QImage shape, IxtadorPoint point)
        {
            IxtadorPoint lastPoint;
            IxtadorPoint referPoint;

            lastPoint = new IxtadorPoint(pRectangle.UpperRightPoint.X,
                                     pRectangle.UpperRightPoint.Y);
            referPoint = new IxtadorPoint(pRectangle.LowerLeftPoint.X,
                                      pRectangle.LowerLeftPoint.Y);
            Scale(shape, point, referPoint, lastPoint);
        }

        /// <summary>
        /// The corner at (UpperRightPoint.X, LowerLeftPoint.Y) follows the point about
        /// (LowerLeftPoint.X, UpperRightPoint.Y).
        /// </summary>
        private void DefineScaleDirection_UpperRight(QImage shape, IxtadorPoint point)
        {
            IxtadorPoint lastPoint;
            IxtadorPoint referPoint;

            lastPoint = new IxtadorPoint(pRectangle.UpperRightPoint.X,
                                     pRectangle.LowerLeftPoint.Y);
            referPoint = new IxtadorPoint(pRectangle.LowerLeftPoint.X,
                                      pRectangle.UpperRightPoint.Y);
            Scale(shape, point, referPoint, lastPoint);
        }

        /// <summary>
        /// Scales from the first selected hotspot, offset by (dx, dy), and records it as a macro
        /// step. An undo command holding the state from before the scale is added to undoCommands.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy,
                                        IList<ICommand> undoCommands)
        {
            IxtadorPoint lastPoint;
            IxtadorPoint refPoint;
            int index;
            ScaleDirection selectedHotspot;
            bool canScale;

            int id;
            QMacroData macroData;
            CellEditorChangedCmd command;

            lastPoint = new IxtadorPoint();
            refPoint = new IxtadorPoint();

            // Only the first selected hotspot is used; any others are ignored.
            if (this.SelectedHotspots.Count > 0)
            {
                index = 0;
                selectedHotspot = (ScaleDirection)
                        this.SelectedHotspots[index].HotspotId;
                canScale = true;
                // Each branch takes the selected corner from pRectangle as the dragged point,
                // moves it by (dx, dy), and takes the opposite corner as the reference stored in
                // the macro step.
                if (selectedHotspot == ScaleDirection.Forward)
                {
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    refPoint.Copy(pRectangle.UpperRightPoint.X,
                           pRectangle.UpperRightPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.UpperRight)
                {
                    lastPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    refPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.Backward)
                {
                    lastPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                    refPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.LowerRight)
                {
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                    refPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else
                {
                    canScale = false;
                }

                if (canScale)
                {
                    // Scaling the preview first leaves pScaleX/pScaleY holding the total factor,
                    // including any scaling DrawMultipleEditing already applied to the preview,
                    // and that total is what the macro step records.
                    DefineScaleDirection(pImageShapeForScaling, lastPoint,
                                                                selectedHotspot);

                    id = pImageShape.QPId;
                    macroData = new QMacroData();
                    macroData.ImageIndex = id;
                    macroData.Action = EMacro.ImageScale;
                    macroData.ScaleX = pScaleX;
                    macroData.ScaleY = pScaleY;
                    macroData.ReferencePoint = refPoint.Clone();

                    command = new CellEditorChangedCmd(pMacroImageShape.Shape, id);
                    pMacroImageShape.AddCommand(macroData);
                    // Reset before the replay so the live image receives the full factor in a
                    // single call.
                    pScaleX = 1.0f;
                    pScaleY = 1.0f;
                    DefineScaleDirection(pImageShape, lastPoint, selectedHotspot);
                    // The undo command goes into the caller's list rather than a token of its own.
                    undoCommands.Add(command);

                    IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
                }
            }
        }

        /// <summary>
        /// Toggles the corner hotspot under (x, y) using the same corner order as the other hit
        /// tests, only when the image is editable, then trims the selection from the end until at
        /// most one remains, so the earliest selection is kept.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool toggled = false;

            if (IsShapeEditable(pImageShape))
            {
                if (OnHotspot(x, y, pRectangle.LowerLeftPoint.X,
                                  pRectangle.LowerLeftPoint.Y))
                {
                    ToggleHotspot((int)ScaleDirection.Forward);
                    toggled = true;
                }
                else if (OnHotspot(x, y, pRectangle.UpperRightPoint.X,
                                         pRectangle.LowerLeftPoint.Y))
                {
                    ToggleHotspot((int)ScaleDirection.UpperRight);
                    toggled = true;
                }
                else if (OnHotspot(x, y, pRectangle.UpperRightPoint.X,
                                         pRectangle.UpperRightPoint.Y))
                {
                    ToggleHotspot((int)ScaleDirection.Backward);
                    toggled = true;
                }
                else if (OnHotspot(x, y, pRectangle.LowerLeftPoint.X, 
                                         pRectangle.UpperRightPoint.Y))
                {
                    ToggleHotspot((int)ScaleDirection.LowerRight);
                    toggled = true;
                }

                while (SelectedHotspotCount > 1)
                    SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
            }

            return toggled;
        }

        /// <summary>
        /// Adds the corner hotspot under the mouse to the selection in the same corner order;
        /// unlike ToggleHotspotsSelections it does not trim the selection to one.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            bool toggled = false;

            if (IsShapeEditable(pImageShape))
            {
                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pRectangle.LowerLeftPoint.X,
                                                                  pRectangle.LowerLeftPoint.Y))
                {
                    AddHotspot((int)ScaleDirection.Forward);
                    toggled = true;
                }
                else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pRectangle.UpperRightPoint.X,
                                                                       pRectangle.LowerLeftPoint.Y))
                {
                    AddHotspot((int)ScaleDirection.UpperRight);
                    toggled = true;
                }
                else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pRectangle.UpperRightPoint.X,
                                                                       pRectangle.UpperRightPoint.Y))
                {
                    AddHotspot((int)ScaleDirection.Backward);
                    toggled = true;
                }
                else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pRectangle.LowerLeftPoint.X,
                                                                       pRectangle.UpperRightPoint.Y))
                {
                    AddHotspot((int)ScaleDirection.LowerRight);
                    toggled = true;
                }
            }

            return toggled;
        }

        /// <summary>
        /// Draws the preview while selected hotspots are dragged by (dx, dy): the first selected
        /// corner is offset and the preview rescaled before it is drawn with its dashed boundary.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IxtadorPoint lastPoint;
            int index;
            ScaleDirection selectedHotspot;
            bool canScale;

            IxtadorRectangle rect;

            lastPoint = new IxtadorPoint();
            if (this.SelectedHotspots.Count > 0)
            {
                index = 0;
                selectedHotspot = (ScaleDirection)
                    this.SelectedHotspots[index].HotspotId;
                canScale = true;
                if (selectedHotspot == ScaleDirection.Forward)
                {
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.UpperRight)
                {
                    lastPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.LowerLeftPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.Backward)
                {
                    lastPoint.Copy(pRectangle.UpperRightPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else if (selectedHotspot == ScaleDirection.LowerRight)
                {
                    lastPoint.Copy(pRectangle.LowerLeftPoint.X,
                                   pRectangle.UpperRightPoint.Y);
                    lastPoint.X = lastPoint.X + dx;
                    lastPoint.Y = lastPoint.Y + dy;
                }
                else
                {
                    canScale = false;
                }

                // Because pScaleX/pScaleY track the preview's total factor, calling this on every
                // redraw applies only the change since the previous draw.
                if (canScale)
                    DefineScaleDirection(pImageShapeForScaling, lastPoint,
                                                            selectedHotspot);

                // The preview is drawn even when the first selected id is not a corner value.
                rect = new IxtadorRectangle();
                if (pImageShapeForScaling.Boundary(rect))
                {
                    graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(pImageShapeForScaling.Image);
                    graphics.SetDrawingColor(IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rect);
                    graphics.DisableDashMode();
                }
            }
        }

        /// <summary>
        /// ORs every selected id into one mask, so a corner selected more than once is drawn only
        /// once in the selected-hotspot colour.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int color;
            float size;
            ScaleDirection sum;
            int index;

            color = IActionReceiver.Environment.EditingSelectedHotspotColor;
            size = IActionReceiver.DistanceToReal(
                IActionReceiver.Environment.HotspotPixelSize);

            sum = ScaleDirection.None;
            for (index = 0; index < this.SelectedHotspots.Count; index++)
                sum = sum | (ScaleDirection)this.SelectedHotspots[index].HotspotId;
            if ((sum & ScaleDirection.Forward) > 0)
                graphics.DrawEditableHotspot(pRectangle.LowerLeftPoint.X,
                                         pRectangle.LowerLeftPoint.Y,
                                         size, color);
            if ((sum & ScaleDirection.UpperRight) > 0)
                graphics.DrawEditableHotspot(pRectangle.UpperRightPoint.X,
                                             pRectangle.LowerLeftPoint.Y,
                                             size, color);
            if ((sum & ScaleDirection.Backward) > 0)
                graphics.DrawEditableHotspot(pRectangle.UpperRightPoint.X,
                                             pRectangle.UpperRightPoint.Y,
                                             size, color);
            if ((sum & ScaleDirection.LowerRight) > 0)
                graphics.DrawEditableHotspot(pRectangle.LowerLeftPoint.X,
                                             pRectangle.UpperRightPoint.Y,
                                             size, color);
        }

        /// <summary>
        /// A point is on the image when its shortest distance to the image is between 0 and half of
        /// SelectionPixelDistance converted to real units; a negative distance counts as a miss.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            float distance;

            distance = pImageShape.ShortestDistanceFromPoint(new IxtadorPoint(x, y));

            if (distance >= 0.0f &&
                distance <= 
                IActionReceiver.DistanceToReal(
                IActionReceiver.Environment.SelectionPixelDistance) / 2.0f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when (x, y) is within hotspot range of any of the four corners of pRectangle.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool onHotspot = false;

            if (OnHotspot(x, y, pRectangle.LowerLeftPoint))
                onHotspot = true;
            else if (OnHotspot(x, y, pRectangle.UpperRightPoint.X,
                                     pRectangle.LowerLeftPoint.Y))
                onHotspot = true;
            else if (OnHotspot(x, y, pRectangle.UpperRightPoint))
                onHotspot = true;
            else if (OnHotspot(x, y, pRectangle.LowerLeftPoint.X,
                                     pRectangle.UpperRightPoint.Y))
                onHotspot = true;

            return onHotspot;
        }

        /// <summary>
        /// Applies a move by (dx, dy) to the live image when editable, adds the undo command to the
        /// caller's list, and records an ImageMove macro step.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(pImageShape))
            {
                int id = pImageShape.QPId;
                QMacroData macroData = new QMacroData();
                macroData.ImageIndex = id;
                macroData.Action = EMacro.ImageMove;
                macroData.XOffset = dx;
                macroData.YOffset = dy;

                // The command is created before the image is moved.
                CellEditorChangedCmd command = new CellEditorChangedCmd(
                    pMacroImageShape.Shape, id);

                pImageShape.Move(dx, dy);
                undoCommands.Add(command);              

                pMacroImageShape.AddCommand(macroData);
            }
        }

        /// <summary>
        /// Shows the move on a temporary clone, leaving the live image and the preview untouched.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(pImageShape))
            {
                QImage shape = pImageShape.Clone() as QImage;
                shape.Move(dx, dy);
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(shape.Image);
            }
        }

        /// <summary>
        /// Stores the receiver and fills pRectangle from the image boundary; with no image, or no
        /// boundary, the action completes at once and nothing is edited.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            this.IActionReceiver = actReceiver;
            if (pImageShape == null || pImageShape.Boundary(pRectangle) == false)
            {
                PerformActionCompleted(new ActionResultEventArgs(true, true));
                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
            }
        }

        /// <summary>
        /// While a gesture is active, draws the preview with its dashed bounds and no hotspots;
        /// otherwise draws the live image and offers hotspots only when the image is scalable.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            IxtadorRectangle rect = new IxtadorRectangle();
            if (pScaleDirection != ScaleDirection.None &&
                pScaleDirection != ScaleDirection.UpperLeft)
            {
                if (pImageShapeForScaling.Boundary(rect))
                {
                    graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(pImageShapeForScaling.Image);
                    graphics.SetDrawingColor(IActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rect);
                    graphics.DisableDashMode();
                }
            }
            else if (pImageShape.Boundary(rect))
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(pImageShape.Image);
                graphics.SetDrawingColor(IActionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.EnableDashMode();
                graphics.DrawRectangle(rect);
                graphics.DisableDashMode();

                if (IsImageScalable(pImageShape))
                    DrawHotspots(graphics, rect);
            }
        }

        /// <summary>
        /// Escape cancels any gesture and ends the action; any other key is treated as a nudge.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Forms.Keys.Escape)
            {
                // Only a corner drag owns a pushed point-getting action, so only then is it
                // terminated.
                if (pScaleDirection == ScaleDirection.Forward ||
                     pScaleDirection == ScaleDirection.Backward ||
                     pScaleDirection == ScaleDirection.LowerRight ||
                     pScaleDirection == ScaleDirection.UpperRight)
                {
                    pPoint.Terminate();
                }
                PerformActionCompleted(new ActionResultEventArgs(false));
                pScaleDirection = ScaleDirection.None;
                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
                // Left unhandled so the key can still reach other handlers.
                keyEventArgs.Handled = false;

                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
            }
            else
                KeyDown_Nudge(keyEventArgs, pImageShape);
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs) { }

        /// <summary>
        /// A left press on an editable, idle image first tries the corner hotspots, then falls back
        /// to starting a drag-move.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            IxtadorRectangle rect;
            bool hotspotPicked;

            if (mouseEventArgs.Button == Forms.MouseButtons.Left)
            {
                rect = new IxtadorRectangle();
                if (pImageShape.Boundary(rect))
                {
                    if(IsShapeEditable(pImageShape) && 
                        pScaleDirection == ScaleDirection.None)
                    {
                        hotspotPicked = false;
                        if(IsImageScalable(pImageShape))
                        {
                            // Corner scaling is offered only when both sides exceed 50 real units
                            // and neither side is 10 or more times the other; for example 400 by
                            // 60 (ratio 6.7) qualifies, while 700 by 60 (ratio 11.7) can only be
                            // moved.
                            if (rect.Width > 50.0f && rect.Height > 50.0f)
                            {
                                if (rect.Width / rect.Height < 10.0f &&
                                    rect.Height / rect.Width < 10.0f)
                                {
                                    if (DefineScaleDirection_Rect(mouseEventArgs.X, 
                                                mouseEventArgs.Y, rect))
                                    {
                                        mouseEventArgs.Handled = true;
                                        hotspotPicked = true;
                                    }
                                }
                            }
                        }

                        // A drag-move starts when the press is on the image or its pick box
                        // crosses the boundary rectangle.
                        if (hotspotPicked == false &&
                            (OnShape(mouseEventArgs.X, mouseEventArgs.Y) ||
                            CrossesPoint(rect, mouseEventArgs.X, mouseEventArgs.Y)))
                        {
                            pScaleDirection = ScaleDirection.Moving;

                            // Fresh preview clone; MouseMove moves it by steps and MouseUp moves
                            // the live image once.
                            pImageShapeForScaling = pImageShape.Clone() as QImage;
                            pLastPickedPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            pPreviousPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mouseEventArgs.Handled = true;
                        }
                    }

                    // Hotspot picks are matched in corner order. When the upper-left corner
                    // (LowerRight) is picked, the event is marked handled and the direction is
                    // kept, so the drag is previewed and committed about the lower-right corner.
                    if (pScaleDirection == ScaleDirection.LowerRight)
                    {
                        mouseEventArgs.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the cursor, then advances the preview for the current gesture; the event is always
        /// marked handled.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            bool crossesPoint = false;
            IxtadorRectangle rect;

            // The boundary pick test is needed only when idle; during any gesture it is treated as
            // a hit.
            if (pScaleDirection == ScaleDirection.None)
            {
                rect = new IxtadorRectangle();

                if (pImageShape.Boundary(rect))
                {
                    if (CrossesPoint(rect, mouseEventArgs.X, mouseEventArgs.Y))
                        crossesPoint = true;
                }
            }
            else
                crossesPoint = true;

            // Move cursor during a drag-move, or when idle with editing allowed and the pointer on
            // the image or its boundary but not on a hotspot that would start a scale.
            if (pScaleDirection == ScaleDirection.Moving ||
                (IActionReceiver.Environment.AllowEditing &&
                    pScaleDirection == ScaleDirection.None &&
                    (OnShape(mouseEventArgs.X, mouseEventArgs.Y) || crossesPoint) &&
                    (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y) == false ||
                    IsImageScalable(pImageShape) == false)))                  
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Move);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Arrow);
            }
            
            // Moves the preview only by the step since the last event, then records the new
            // position as the previous point.
            if (pScaleDirection == ScaleDirection.Moving)
            {
                pImageShapeForScaling.Move(mouseEventArgs.X - pPreviousPoint.X,
                                           mouseEventArgs.Y - pPreviousPoint.Y);
                pPreviousPoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
            }
            else if (pScaleDirection == ScaleDirection.UpperRight ||
                    pScaleDirection == ScaleDirection.Backward ||
                    pScaleDirection == ScaleDirection.LowerRight ||
                    pScaleDirection == ScaleDirection.Forward)
            {
                // Rescales the preview from the point-getting action's current point;
                // pScaleX/pScaleY keep each step incremental.
                DefineScaleDirection(pImageShapeForScaling, pPoint.AcquiredPoint,
                    pScaleDirection);
                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
            }
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Commits a drag-move as one ImageMove step with its own undo token, using the total
        /// offset from the press point to the release point.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            int id;

            QMacroData macroData;
            ActionToken token;
            CellEditorImageChangedCmd command;

            if (pScaleDirection == ScaleDirection.Moving)
            {
                id = pImageShape.QPId;
                macroData = new QMacroData();
                macroData.ImageIndex = id;
                macroData.Action = EMacro.ImageMove;
                macroData.XOffset = mouseEventArgs.X - pLastPickedPoint.X;
                macroData.YOffset = mouseEventArgs.Y - pLastPickedPoint.Y;

                token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId,
                    Properties.Resources.DynamicUIData_ScanImageEditor_ImageMoveCmd);
                command = new CellEditorImageChangedCmd(pMacroImageShape.Shape, id);

                // The live image is moved once by the full offset, while the preview was moved
                // step by step.
                pImageShape.Move(mouseEventArgs.X - pLastPickedPoint.X,
                                    mouseEventArgs.Y - pLastPickedPoint.Y);

                pMacroImageShape.AddCommand(macroData);

                pScaleDirection = ScaleDirection.None;

                IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
                this.PerformActionCompleted();

                token.AddCommand(command);
                IActionReceiver.UndoRedoStack.ReturnToken(token);

                mouseEventArgs.Handled = true;
            }
            else if (pScaleDirection == ScaleDirection.Backward)
            {
                pScaleDirection = ScaleDirection.None;
                mouseEventArgs.Handled = true;
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs) { }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus) { }

        /// <summary>
        /// Ends the action from outside: terminates a pending corner drag's point-getting action,
        /// completes with a terminated result, returns to idle and redraws.
        /// </summary>
        public override void Terminate()
        {
            if (pScaleDirection == ScaleDirection.Forward ||
                    pScaleDirection == ScaleDirection.Backward ||
                    pScaleDirection == ScaleDirection.LowerRight ||
                    pScaleDirection == ScaleDirection.UpperRight)
            {
                pPoint.Terminate();
            }
            PerformActionCompleted(new ActionResultEventArgs(true, false));
            pScaleDirection = ScaleDirection.None;
            IActionReceiver.InvalidateView(InvalidateViewLevels.LevelShapeList);
        }
    }
}
