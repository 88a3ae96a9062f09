/*
 * Implements an interactive corner-drag scale of the selected image shapes on a CAD canvas.
 * Initialize copies the selection into shapeList. A left click on one of the four corner hotspots
 * of the shapes' combined boundary sets a corner state, clones the shapes, and pushes a
 * point-getting sub-action. On each MouseMove, that sub-action's acquired point drives the live
 * preview. ScaleReferenceAffected turns the cursor position into one uniform ratio, measured from
 * the diagonally opposite corner, and scales the clones step by step while remembering that ratio
 * and the fixed corner. When the sub-action completes normally, the stored ratio and corner are
 * applied to the original shapes under one undo token; when it is cancelled, the originals stay
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using ScanMaster.UndoRedo;

namespace ScanMaster.Cad.Actions
{
    /// <summary>
    /// Resizes the selected 'shapes'.
    /// </summary>
    internal class ImageScale : IAction
    {
        /// <summary>
        /// Use an enum to control the behaviour of this action
        /// </summary>
        private enum ImageScaleActionEnum
        {
            /// <summary>
            /// Idle state: no corner drag is in progress, and this is the only state in which a
            /// left click can start one.
            /// </summary>
            NotStarted,
            /// <summary>
            /// The four corner states name the corner being dragged; the diagonally opposite
            /// boundary corner stays fixed while scaling.
            /// </summary>
            LowerLeftScaling,
            LowerRightScaling,
            UpperRightScaling,
            UpperLeftScaling,
            /// <summary>
            /// Set when the point-getting sub-action reports termination; the next MouseDown or
            /// MouseUp only returns the state to NotStarted and marks the event handled.
            /// </summary>
            TerminationOccurred
        };
        /// <summary>
        /// Assigned in Initialize and read by almost every other method, so Initialize must run
        /// before any mouse event or Draw call reaches this action.
        /// </summary>
        IActionReceiver currentReceiver;
        /// <summary>
        /// Receives the per-image undo data and supplies the document id for the undo commands
        /// created when a drag is committed.
        /// </summary>
        ScanImage currentScanImage;
        /// <summary>
        /// Combined boundary of the original shapes, recomputed on every MouseMove and at drag
        /// start. Its corners are the hotspots tested for the cursor, and they are the end and
        /// reference points used to compute ratios.
        /// </summary>
        IxtadorRectangle scaleOperationBoundaryRectangle;
        /// <summary>
        /// Sub-action created anew for each drag in DoScalePreview; while a corner state is active,
        /// MouseMove reads its AcquiredPoint as the current cursor position.
        /// </summary>
        PointGettingAction pointGettingAction;
        ImageScaleActionEnum imageScaleState;
        /// <summary>
        /// The original selected shapes; they are scaled only when a drag is committed, never
        /// during the preview.
        /// </summary>
        List<IxtadorShape> shapeList;
        /// <summary>
        /// One clone per original, made at drag start. The clones are scaled live during the drag
        /// and drawn instead of the originals, so this list has the same count as shapeList.
        /// </summary>
        List<ImageShape> scaledShapesForPreviewDrawing;
        /// <summary>
        /// Last uniform ratio computed during the drag, relative to the shapes' size at drag start,
        /// and 1 when idle. Every branch of ScaleReferenceAffected stores the same value in both
        /// the X and Y fields.
        /// </summary>
        float selectedPointXDistanceRatio;
        float selectedPointYDistanceRatio;
        /// <summary>
        /// Copy of the fixed opposite corner from the last successful ratio computation; it becomes
        /// the scale origin when the drag is committed.
        /// </summary>
        IxtadorPoint selectedPoint;
        //---------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //---------------------------------------------------------------------
        internal ImageScale(ScanImage scanImage)
        {
            currentScanImage = scanImage;
            imageScaleState = ImageScaleActionEnum.NotStarted;
            scaleOperationBoundaryRectangle = new IxtadorRectangle();
            shapeList = new List<IxtadorShape>();
            scaledShapesForPreviewDrawing = new List<ImageShape>();
            // Both ratios start at 1, so the first preview step divides by 1 and scales the clones
            // by the full first ratio.
            selectedPointXDistanceRatio = 1;
            selectedPointYDistanceRatio = 1;
        }
        #region ' IAction'

        /// <summary>
        /// The ActionCompleted event
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;
        //---------------------------------------------------------------------
        /// <summary>
        /// appends a new menu item to the context menu
        /// </summary>
        /// <param name="menus"></param>
        //---------------------------------------------------------------------
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Draws the shapes being scaled, or the selected shapes when no scaling is in progress.
        /// </summary>
        /// <param name="graphics">
        /// The ixtador shape draw
        /// </param>
        //---------------------------------------------------------------------
        public void Draw(IShapeDraw graphics)
        {
            // Only in a corner state do the clones carry the live scale; in NotStarted or
            // TerminationOccurred the originals are drawn instead, together with their corner
            // hotspots.
            if (imageScaleState == ImageScaleActionEnum.LowerLeftScaling || imageScaleState == ImageScaleActionEnum.LowerRightScaling ||
                imageScaleState == ImageScaleActionEnum.UpperRightScaling || imageScaleState == ImageScaleActionEnum.UpperLeftScaling)
            {
                DrawPreview(graphics, scaledShapesForPreviewDrawing);
            }
            else
            {
                DrawPreview(graphics, shapeList);
            }                           
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Initializes the action for use with an IActionReceiver. For action
        /// implementors, all 'reset' code should be in this method.
        /// </summary>
        /// <param name="actReceiver">IActionReceiver to use during initialization</param>
        //---------------------------------------------------------------------
        public void Initialize(IActionReceiver actReceiver)
        {   
            // Stored before the selection check so that the later mouse and draw handlers have a
            // receiver even when nothing is selected.
            currentReceiver = actReceiver;

            // Preview not required when there is no shape selected
            if (actReceiver.SelectedShapes.Count > 0)
            {
                IxtadorRectangle boundaryRectangle = new IxtadorRectangle();
                // The shapes are kept only when a combined boundary can be computed; otherwise the
                // action reports completion with a false result and redraws the overlay.
                if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundaryRectangle))
                {
                    foreach (var shape in actReceiver.SelectedShapes)
                    {
                        // Every selected shape must be an ImageShape, since this explicit cast
                        // throws InvalidCastException for any other shape type.
                        ImageShape scanImage = (ImageShape)shape;
                        shapeList.Add(scanImage);
                    }
                }
                else
                {
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(false));
                    }

                    actReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);
                }
            }
        }

      

        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.KeyDown(CanvasKeyEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.KeyUp(CanvasKeyEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.MouseDown(CanvasMouseEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            IxtadorRectangle boundary = null;
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(LibraryResources.General_MouseEventArgs);
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // The boundary is taken from the originals on each click, so it matches the
                // hotspots that Draw shows in the idle state.
                boundary = ImageScale.BoundaryRectangle(shapeList);

                if (imageScaleState == ImageScaleActionEnum.NotStarted)
                {
                    // These size and aspect guards require both side lengths above 5 and neither
                    // side more than 20 times the other. For example, a 200 by 8 boundary gives a
                    // ratio of 25 and cannot be scaled. Non-zero side lengths also keep the
                    // divisions in ScaleReferenceAffected from dividing by zero.
                    if (boundary.Width > 5)
                    {
                        if (boundary.Height > 5)
                        {
                            if ((boundary.Width / boundary.Height) < 20)
                            {
                                if ((boundary.Height / boundary.Width) < 20)
                                {
                                    // A click anywhere other than a corner hotspot leaves the
                                    // state at NotStarted and the event unhandled.
                                    if (StartingScaleTransformation(mouseEventArgs.X, mouseEventArgs.Y, boundary))
                                    {
                                        mouseEventArgs.Handled = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // This check runs after the start check, so a click made in the
                // TerminationOccurred state never starts a drag; it only returns the action to
                // NotStarted.
                if (imageScaleState == ImageScaleActionEnum.TerminationOccurred)
                {
                    imageScaleState = ImageScaleActionEnum.NotStarted;
                    mouseEventArgs.Handled = true;
                }           
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.MouseMove(CanvasMouseEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            bool cursorOverCanvas = false;
            float scale = 0;
            int scaledShapeIndex = 0;
            ImageShape scaleAffectShape = null;

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(LibraryResources.General_MouseEventArgs);
            }
            
            cursorOverCanvas = false;

            // Recomputed from the originals, which do not change during a drag, so throughout a
            // drag this stays the drag-start boundary that ratios are measured against.
            scaleOperationBoundaryRectangle = ImageScale.BoundaryRectangle(shapeList);

            // While idle, the cursor counts as near the selection only when a small square around
            // it crosses the combined boundary; in every other state it always counts.
            if ((imageScaleState == ImageScaleActionEnum.NotStarted))
            {
                if (CheckWhetherCursorCrossesShapes(scaleOperationBoundaryRectangle, mouseEventArgs.X, mouseEventArgs.Y))
                {           
                    cursorOverCanvas = true;
                }
            }
            else
            {
                cursorOverCanvas = true;
            }

            // When editing is allowed and the action is idle, a cursor near the selection shows
            // the default cursor away from a hotspot and the select cursor on a corner hotspot.
            // Every other case uses the select cursor.
            if (currentReceiver.Environment.AllowEditing && imageScaleState == ImageScaleActionEnum.NotStarted)
            {
                if ((CheckWhetherCursorCrossesSelectedShapes(mouseEventArgs.X, mouseEventArgs.Y)) || cursorOverCanvas)
                {
                    if (!IsCursorInScalableArea(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        currentReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
                    }
                    else
                    {
                        currentReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.SelectShapes);
                    }
                }
                else
                {
                    currentReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.SelectShapes);
                }
            }
            else
            {
                currentReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.SelectShapes);
            }
            
            if ((imageScaleState == ImageScaleActionEnum.LowerLeftScaling) ||
               (imageScaleState == ImageScaleActionEnum.LowerRightScaling) ||
               (imageScaleState == ImageScaleActionEnum.UpperRightScaling) ||
               (imageScaleState == ImageScaleActionEnum.UpperLeftScaling))
            {
                // The divisor is read once, before the loop. ScaleReferenceAffected overwrites the
                // field after the first shape, so reading it per shape would give later shapes a
                // different divisor.
                scale = selectedPointXDistanceRatio;

                // Each clone receives the same incremental factor. For example, ratios of 1, then
                // 1.5, then 2 on successive moves pass factors of 1.5 and then 2/1.5, whose
                // product is 2.
                while (scaledShapeIndex < scaledShapesForPreviewDrawing.Count)
                {
                    scaleAffectShape = scaledShapesForPreviewDrawing[scaledShapeIndex];

                    Scale(scaleAffectShape, pointGettingAction.AcquiredPoint, imageScaleState, scale);

                    scaledShapeIndex = scaledShapeIndex + 1;
                }
                
                currentReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);
            }

            // The move event is marked handled in every state.
            mouseEventArgs.Handled = true;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.MouseUp(CanvasMouseEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(LibraryResources.General_MouseEventArgs);
            }

            // Swallows the button release that follows a cancelled drag and resets the state, so
            // the next click can start a new drag.
            if (imageScaleState == ImageScaleActionEnum.TerminationOccurred)
            {
                imageScaleState = ImageScaleActionEnum.NotStarted;
                mouseEventArgs.Handled = true;
            }           
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.MouseWheel(CanvasMouseEventArgs)"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        //---------------------------------------------------------------------
        /// <summary>
        /// <see cref="IAction.Terminate()"/>
        /// </summary>
        //---------------------------------------------------------------------
        public void Terminate()
        {
            // A point-getting sub-action exists only in a corner state, so only then is there one
            // to stop.
            if (imageScaleState == ImageScaleActionEnum.LowerLeftScaling ||
                imageScaleState == ImageScaleActionEnum.LowerRightScaling ||
                imageScaleState == ImageScaleActionEnum.UpperRightScaling ||
                imageScaleState == ImageScaleActionEnum.UpperLeftScaling)
            {
                pointGettingAction.Terminate();
            }

            // Raise completion event
            if (ActionCompleted != null)
            {
                // Completion is reported with both flags true, whatever state the action was in.
                ActionCompleted(this, new ActionResultEventArgs(true, true));
            }

            imageScaleState = ImageScaleActionEnum.NotStarted;
            currentReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);
        }
        #endregion


        /// <summary>
        /// Draw shapes with dotted bounding box
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="shapeList"></param>
        private void DrawPreview(IShapeDraw graphics, List<IxtadorShape> shapeList)
        {
            // Draws each original that reports a boundary in the editing colour, then the dashed
            // combined boundary of those shapes and its four corner hotspots. Shapes whose
            // Boundary call fails are neither drawn nor counted in the rectangle.
            List<IxtadorRectangle> rectangleList = new List<IxtadorRectangle>();

            //Draw all selected objects
            for (int index = 0; index < this.shapeList.Count; index += 1)
            {
                // The parameter hides the field of the same name; Draw passes the field itself, so
                // both names refer to the same list here.
                ImageShape scanImage = shapeList[index] as ImageShape;
                IxtadorRectangle selectedShapeBoundary = new IxtadorRectangle();

                if (scanImage.Boundary(selectedShapeBoundary))
                {
                    rectangleList.Add(selectedShapeBoundary);
                    graphics.SetDrawingColor(currentReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(scanImage.IxtadorShapes);
                }
            }

            // Draw all the selected items' boundary in dotted rectangle
            IxtadorRectangle boundaryRectangle = ImageScale.BoundaryRectangle(rectangleList);

            // Dash mode is switched on only around the rectangle, so the hotspots drawn afterwards
            // are not dashed.
            graphics.SetDrawingColor(currentReceiver.Environment.ActionGuidesAndTextColor);
            graphics.EnableDashMode();
            graphics.DrawRectangle(boundaryRectangle);
            graphics.DisableDashMode();

            // Draw hotspot at each edge
            DrawFourCornerHotspotOnRectangle(graphics, boundaryRectangle);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Create a rectangle that bound with whole shape lists
        /// </summary>
        /// <param name="shapeList"></param>
        /// <returns>IxtadorRectangle</returns>
        //---------------------------------------------------------------------
        private static IxtadorRectangle BoundaryRectangle(List<IxtadorShape> shapeList)
        {
            // Collects the boundary of each shape that reports one and merges them; shapes whose
            // Boundary call returns false are skipped.
            List<IxtadorRectangle> rectangleList = new List<IxtadorRectangle>();

            foreach (var shape in shapeList)
            {
                ImageShape scanImage = shape as ImageShape;
                IxtadorRectangle shapeBoundary = new IxtadorRectangle();

                if (scanImage.Boundary(shapeBoundary))
                {
                    rectangleList.Add(shapeBoundary);
                }
            }

            return BoundaryRectangle(rectangleList);
        }
        /// <summary>
        /// Merges rectangles into one axis-aligned rectangle by starting from the first and
        /// widening per coordinate. For example, (0,0)-(10,5) and (4,-2)-(12,3) give (0,-2)-(12,5).
        /// An empty list returns a freshly constructed IxtadorRectangle.
        /// </summary>
        private static IxtadorRectangle BoundaryRectangle(List<IxtadorRectangle> rectangleList)
        {
            IxtadorRectangle boundaryRectangle = new IxtadorRectangle();

            if (rectangleList.Count > 0)
            {
                boundaryRectangle.LowerLeftPoint = rectangleList[0].LowerLeftPoint;
                boundaryRectangle.UpperRightPoint = rectangleList[0].UpperRightPoint;
            }

            if (rectangleList.Count > 1)
            {
                for (int index = 1; index < rectangleList.Count; index += 1)
                {
                    if (rectangleList[index].LowerLeftPoint.X < boundaryRectangle.LowerLeftPoint.X)
                    {
                        boundaryRectangle.LowerLeftPoint.X = rectangleList[index].LowerLeftPoint.X;
                    }
                    if (rectangleList[index].LowerLeftPoint.Y < boundaryRectangle.LowerLeftPoint.Y)
                    {
                        boundaryRectangle.LowerLeftPoint.Y = rectangleList[index].LowerLeftPoint.Y;
                    }
                    if (rectangleList[index].UpperRightPoint.X > boundaryRectangle.UpperRightPoint.X)
                    {
                        boundaryRectangle.UpperRightPoint.X = rectangleList[index].UpperRightPoint.X;
                    }
                    if (rectangleList[index].UpperRightPoint.Y > boundaryRectangle.UpperRightPoint.Y)
                    {
                        boundaryRectangle.UpperRightPoint.Y = rectangleList[index].UpperRightPoint.Y;
                    }
                }
            }
            return boundaryRectangle;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Draw preview pattern
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="shapeList"></param>
        //---------------------------------------------------------------------
        private void DrawPreview(IShapeDraw graphics, List<ImageShape> shapeList)
        {
            // Preview overload for the clones: it draws the same way as the idle preview but
            // without hotspots. The loop bound is the field's count, which equals the clone count
            // because SaveAffectedShapes makes exactly one clone per original.
            List<IxtadorRectangle> rectangleList = new List<IxtadorRectangle>();

            //Draw all selected objects
            for (int index = 0; index < this.shapeList.Count; index += 1)
            {
                IxtadorRectangle selectedShapeBoundary = new IxtadorRectangle();
                ImageShape originalShape = shapeList[index];

                if (originalShape.Boundary(selectedShapeBoundary))
                {
                    rectangleList.Add(selectedShapeBoundary);
                    graphics.SetDrawingColor(currentReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(originalShape.IxtadorShapes);
                }
            }

            // Draw all the selected items' boundary in dotted rectangle
            IxtadorRectangle boundaryRectangle = ImageScale.BoundaryRectangle(rectangleList);

            graphics.SetDrawingColor(currentReceiver.Environment.ActionGuidesAndTextColor);
            graphics.EnableDashMode();
            graphics.DrawRectangle(boundaryRectangle);
            graphics.DisableDashMode();
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Draw circle at the vertex of shape
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="boundaryRectangle"></param>
        //---------------------------------------------------------------------
        private void DrawFourCornerHotspotOnRectangle(IShapeDraw graphics, IxtadorRectangle boundaryRectangle)
        {
            int normalColour = 0;
            int selectedColour = 0;
            float hotspotSize = 0;
            int hostSpotColour = 0;

            normalColour = currentReceiver.Environment.EditableHotspotColor;
            selectedColour = currentReceiver.Environment.EditingSelectedHotspotColor;
            // The hotspot size is the configured pixel size converted to real units, so hotspots
            // keep a constant on-screen size at any zoom.
            hotspotSize = currentReceiver.DistanceToReal(currentReceiver.Environment.HotspotPixelSize);
            hostSpotColour = normalColour;

            // Hotspots use the selected colour in any corner state and the normal colour
            // otherwise.
            if (imageScaleState == ImageScaleActionEnum.LowerLeftScaling ||
                imageScaleState == ImageScaleActionEnum.LowerRightScaling ||
                imageScaleState == ImageScaleActionEnum.UpperRightScaling ||
                imageScaleState == ImageScaleActionEnum.UpperLeftScaling)
            {
                hostSpotColour = selectedColour;
            }

            // The four calls cover every corner combination of the two stored points: lower-left,
            // upper-left, lower-right and upper-right.
            graphics.DrawEditableHotspot(boundaryRectangle.LowerLeftPoint.X, boundaryRectangle.LowerLeftPoint.Y, hotspotSize, hostSpotColour);
            graphics.DrawEditableHotspot(boundaryRectangle.LowerLeftPoint.X, boundaryRectangle.UpperRightPoint.Y, hotspotSize, hostSpotColour);
            graphics.DrawEditableHotspot(boundaryRectangle.UpperRightPoint.X, boundaryRectangle.LowerLeftPoint.Y, hotspotSize, hostSpotColour);
            graphics.DrawEditableHotspot(boundaryRectangle.UpperRightPoint.X, boundaryRectangle.UpperRightPoint.Y, hotspotSize, hostSpotColour);

        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Check wether input rectangle cross with the point specified
        /// </summary>
        /// <param name="boundaryRect"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        //---------------------------------------------------------------------
        private bool CheckWhetherCursorCrossesShapes(IxtadorRectangle boundaryRect, float x, float y)
        {
            bool isCrossing = false;

            // The detection square's side equals the selection pixel distance in real units,
            // centred on the cursor. For example, if that distance converts to 6 units, a cursor
            // at (10,10) tests the square from 7 to 13 on both axes.
            float halfActionDetectionSize = currentReceiver.DistanceToReal(currentReceiver.Environment.SelectionPixelDistance) / 2f;
            IxtadorRectangle detectionAreaRectangle = new IxtadorRectangle(x - halfActionDetectionSize,
                                                                  x + halfActionDetectionSize,
                                                                  y - halfActionDetectionSize,
                                                                  y + halfActionDetectionSize);

            if (boundaryRect.CrossesRectangle(detectionAreaRectangle))
            {
                isCrossing = true;
            }

            return isCrossing;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Check wether cursor position is in an appropriate area for scale
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>true - within scalable area; false - not</returns>
        //---------------------------------------------------------------------
        private bool IsCursorInScalableArea(float x, float y)
        {
            bool isInScalableArea = false;

            // Corners are tested in the same order and with the same tolerance as in
            // StartingScaleTransformation, so the cursor shape agrees with which clicks start a
            // drag.
            if (IsCursorOverHotSpotNear(x, y, scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y))
            {
                isInScalableArea = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y))
            {
                isInScalableArea = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y))
            {
                isInScalableArea = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y))
            {
                isInScalableArea = true;
            }

            return isInScalableArea;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Check wether cursor position over nearby hotspot centre point 
        /// within certain distance
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="hotSpotX"></param>
        /// <param name="hotSpotY"></param>
        /// <returns>true - over; false - not</returns>
        //---------------------------------------------------------------------
        private bool IsCursorOverHotSpotNear(float x, float y, float hotSpotX, float hotSpotY)
        {
            float distanceRange = 0f;

            // The tolerance is half the hotspot size, tested per axis with a strict less-than, so
            // the hit area is a square matching the drawn hotspot. For example, with a hotspot of
            // 4 real units, a cursor 1.9 from the corner on both axes hits, while one exactly 2
            // away misses.
            distanceRange = currentReceiver.DistanceToReal(currentReceiver.Environment.HotspotPixelSize) / 2f;

            if (Math.Abs(x - hotSpotX) < distanceRange)
            {
                if (Math.Abs(y - hotSpotY) < distanceRange)
                {
                    return true;
                }
            }

            return false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Cloned those selected shapes
        /// </summary>
        //---------------------------------------------------------------------
        private void SaveAffectedShapes()
        {
            // Clearing first drops the clones from any earlier drag, including a cancelled one
            // whose clones still hold a partial scale.
            scaledShapesForPreviewDrawing.Clear();

            for (int index = 0; index < shapeList.Count; index += 1)
            {
                // The cast requires Clone on each original to return an ImageShape.
                scaledShapesForPreviewDrawing.Add((ImageShape)shapeList[index].Clone());
            }
        }
       
        private void Scale(ImageShape scaleAffectShape, IxtadorPoint currentPoint, ImageScaleActionEnum scaleAction, float actionGuideWidth)
        {
            // States other than the four corner states fall through without scaling anything.
            switch (scaleAction)
            {
                case ImageScaleActionEnum.LowerLeftScaling:
                    LowerLeftPointScale(scaleAffectShape, currentPoint, actionGuideWidth);
                    break;
                case ImageScaleActionEnum.LowerRightScaling:
                    LowerRightPointScale(scaleAffectShape, currentPoint, actionGuideWidth);
                    break;
                case ImageScaleActionEnum.UpperRightScaling:
                    UpperRightPointScale(scaleAffectShape, currentPoint, actionGuideWidth);
                    break;
                case ImageScaleActionEnum.UpperLeftScaling:
                    UpperLeftPointScale(scaleAffectShape, currentPoint, actionGuideWidth);
                    break;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Calculate the scaling distance 
        /// </summary>
        /// <param name="scaleAffectShape"></param>
        /// <param name="currentPoint"></param>
        /// <param name="actionGuideWidth"></param>
        //---------------------------------------------------------------------
        private void ScaleReferenceAffected(ImageShape scaleAffectShape, IxtadorPoint currentPoint, IxtadorPoint endPoint, IxtadorPoint referencePoint, float actionGuideWidth)
        {
            // Each ratio is the cursor's offset from the fixed reference corner divided by the
            // dragged corner's offset from it, so a ratio of 1 means the cursor sits on the
            // dragged corner's original position, and a negative ratio means it crossed the
            // reference on that axis.
            float XDistanceRatio = 0;
            float YDistanceRatio = 0;

            // Example for an upper-right drag with the dragged corner at (110,60) and the fixed
            // corner at (10,10): a cursor at (160,70) gives X = 150/100 = 1.5 and Y = 60/50 = 1.2.
            YDistanceRatio = (currentPoint.Y - referencePoint.Y) / (endPoint.Y - referencePoint.Y);
            XDistanceRatio = (currentPoint.X - referencePoint.X) / (endPoint.X - referencePoint.X);

            // Mixed signs mean the cursor crossed the reference on one axis only; the axis with
            // the positive ratio wins. For example, X 0.5 and Y -1 give 0.5 for both axes.
            if (YDistanceRatio < 0 && XDistanceRatio > 0)
            {
                //only conside X distance
                XDistanceRatio = (currentPoint.X - referencePoint.X) / (endPoint.X - referencePoint.X);
                XDistanceRatio = Math.Abs(XDistanceRatio);
                YDistanceRatio = XDistanceRatio;
            }
            else if (YDistanceRatio > 0 && XDistanceRatio < 0)
            {
                //only conside Y distance
                YDistanceRatio = (currentPoint.Y - referencePoint.Y) / (endPoint.Y - referencePoint.Y);
                YDistanceRatio = Math.Abs(YDistanceRatio);
                XDistanceRatio = YDistanceRatio;
            }
            else if (YDistanceRatio < 0 && XDistanceRatio < 0)
            {
                // When both ratios are negative, the smaller magnitude wins. For example, X -0.5
                // and Y -0.8 give 0.5 for both axes.
                if (Math.Abs(YDistanceRatio) < Math.Abs(XDistanceRatio))
                {
                    YDistanceRatio = (currentPoint.Y - referencePoint.Y) / (endPoint.Y - referencePoint.Y);
                    YDistanceRatio = Math.Abs(YDistanceRatio);
                    XDistanceRatio = YDistanceRatio;
                }
                else
                {
                    XDistanceRatio = (currentPoint.X - referencePoint.X) / (endPoint.X - referencePoint.X);
                    XDistanceRatio = Math.Abs(XDistanceRatio);
                    YDistanceRatio = XDistanceRatio;
                }
            }
            else
            {
                // The remaining cases are both ratios non-negative, or one of them zero; here the
                // larger magnitude wins. The 1.5 and 1.2 example yields 1.5, and X 0 with Y -0.4
                // reaches this branch and yields 0.4.
                if (Math.Abs(YDistanceRatio) > Math.Abs(XDistanceRatio))
                {
                    YDistanceRatio = (currentPoint.Y - referencePoint.Y) / (endPoint.Y - referencePoint.Y);
                    YDistanceRatio = Math.Abs(YDistanceRatio);
                    XDistanceRatio = YDistanceRatio;
                }
                else
                {
                    XDistanceRatio = (currentPoint.X - referencePoint.X) / (endPoint.X - referencePoint.X);
                    XDistanceRatio = Math.Abs(XDistanceRatio);
                    YDistanceRatio = XDistanceRatio;
                }
            }
            // A zero ratio skips scaling entirely. The stored ratio, which is the next move's
            // divisor, and the fixed corner then keep their previous values.
            if ((XDistanceRatio != 0) && (YDistanceRatio != 0))
            {
                // Dividing by the divisor passed in, which is the ratio from the previous step,
                // makes this step incremental, because the clone already carries that earlier
                // ratio.
                scaleAffectShape.Scale(XDistanceRatio / actionGuideWidth, YDistanceRatio / actionGuideWidth, scaleOperationBoundaryRectangle, referencePoint);
                selectedPointXDistanceRatio = XDistanceRatio;
                selectedPointYDistanceRatio = YDistanceRatio;
                // A new point is built so the stored corner does not share the local reference
                // point object.
                selectedPoint = new IxtadorPoint(referencePoint.X, referencePoint.Y);
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Scale by the lower left corner, the upper right corner is the reference point
        /// </summary>
        /// <param name="scaleAffectShape"></param>
        /// <param name="currentPoint"></param>
        //---------------------------------------------------------------------
        private void LowerLeftPointScale(ImageShape scaleAffectShape, IxtadorPoint currentPoint, float actionGuideWidth)
        {
            // Each corner variant only chooses which boundary corner is dragged (endPoint) and
            // which diagonally opposite corner stays fixed (referencePoint); the ratio logic is
            // shared.
            IxtadorPoint endPoint = new IxtadorPoint(scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y);
            IxtadorPoint referencePoint = new IxtadorPoint(scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y);

            ScaleReferenceAffected(scaleAffectShape, currentPoint, endPoint, referencePoint, actionGuideWidth);

        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Scale by the upper left corner, the lower right corner is the reference point
        /// </summary>
        /// <param name="scaleAffectShape"></param>
        /// <param name="currentPoint"></param>
        //---------------------------------------------------------------------
        private void UpperLeftPointScale(ImageShape scaleAffectShape, IxtadorPoint currentPoint, float actionGuideWidth)
        {
            IxtadorPoint endPoint = new IxtadorPoint(scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y);
            IxtadorPoint referencePoint = new IxtadorPoint(scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y);

            ScaleReferenceAffected(scaleAffectShape, currentPoint, endPoint, referencePoint, actionGuideWidth);

        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Scale by the upper right corner, the lower left corner is the reference point
        /// </summary>
        /// <param name="scaleAffectShape"></param>
        /// <param name="currentPoint"></param>
        //---------------------------------------------------------------------
        private void UpperRightPointScale(ImageShape scaleAffectShape, IxtadorPoint currentPoint, float actionGuideWidth)
        {
            IxtadorPoint endPoint = new IxtadorPoint(scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y);
            IxtadorPoint referencePoint = new IxtadorPoint(scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y);

            ScaleReferenceAffected(scaleAffectShape, currentPoint, endPoint, referencePoint, actionGuideWidth);

        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Scale by the lower right corner, the upper left corner is the reference point
        /// </summary>
        /// <param name="scaleAffectShape"></param>
        /// <param name="currentPoint"></param>
        //---------------------------------------------------------------------
        private void LowerRightPointScale(ImageShape scaleAffectShape, IxtadorPoint currentPoint, float actionGuideWidth)
        {
            IxtadorPoint endPoint = new IxtadorPoint(scaleOperationBoundaryRectangle.UpperRightPoint.X, scaleOperationBoundaryRectangle.LowerLeftPoint.Y);
            IxtadorPoint referencePoint = new IxtadorPoint(scaleOperationBoundaryRectangle.LowerLeftPoint.X, scaleOperationBoundaryRectangle.UpperRightPoint.Y);

            ScaleReferenceAffected(scaleAffectShape, currentPoint, endPoint, referencePoint, actionGuideWidth);

        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Check wether cursor point intersection with the shape -> select the shape
        /// </summary>
        /// <param name="pointX"></param>
        /// <param name="pointY"></param>
        /// <returns>true - intersect; false - not</returns>
        //---------------------------------------------------------------------
        private bool CheckWhetherCursorCrossesSelectedShapes(float pointX, float pointY)
        {
            // Finds the minimum distance over all originals; with an empty list it stays
            // float.MaxValue, and the threshold test below then fails.
            float shortestDistance = float.MaxValue;
            float distance = float.MaxValue;

            for (int index = 0; index < shapeList.Count; index += 1)
            {
                distance = shapeList[index].ShortestDistanceFromPoint(new IxtadorPoint(pointX, pointY));

                if (shortestDistance > distance)
                {
                    shortestDistance = distance;
                }
            }

            // A negative distance never counts as a hit. The hit threshold is half the selection
            // distance converted to real units.
            if (shortestDistance >= 0)
            {
                if (shortestDistance <= (currentReceiver.DistanceToReal(currentReceiver.Environment.SelectionPixelDistance) / 2))
                {
                    return true;
                }
            }

            return false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Check wether cursor position is in an appropriate area for scale
        ///  - position app. at the hotspot (rectangle corner)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="rectangle"></param>
        /// <returns>true - within; false - not</returns>
        //---------------------------------------------------------------------
        private bool StartingScaleTransformation(float x, float y, IxtadorRectangle rectangle)
        {
            bool isTransfomation = false;

            // Corners are tested in the order lower-left, lower-right, upper-right, upper-left.
            // The first match sets the state, which matters only if hotspots overlap.
            if (IsCursorOverHotSpotNear(x, y, rectangle.LowerLeftPoint.X, rectangle.LowerLeftPoint.Y))
            {
                imageScaleState = ImageScaleActionEnum.LowerLeftScaling;
                isTransfomation = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, rectangle.UpperRightPoint.X, rectangle.LowerLeftPoint.Y))
            {
                imageScaleState = ImageScaleActionEnum.LowerRightScaling;
                isTransfomation = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, rectangle.UpperRightPoint.X, rectangle.UpperRightPoint.Y))
            {
                imageScaleState = ImageScaleActionEnum.UpperRightScaling;
                isTransfomation = true;
            }
            else if (IsCursorOverHotSpotNear(x, y, rectangle.LowerLeftPoint.X, rectangle.UpperRightPoint.Y))
            {
                imageScaleState = ImageScaleActionEnum.UpperLeftScaling;
                isTransfomation = true;
            }

            if (isTransfomation)
            {
                // Preview setup runs only after a corner matched, so a click elsewhere creates no
                // sub-action.
                DoScalePreview();
            }
            return isTransfomation;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Do preview 
        /// </summary>
        //---------------------------------------------------------------------
        private void DoScalePreview()
        {
            // The clones are made before the sub-action starts, so MouseMove has shapes to scale
            // from the very first move.
            SaveAffectedShapes();

            // Re-taken here so the ratios for this drag are measured against the shapes as they
            // are at click time.
            scaleOperationBoundaryRectangle = ImageScale.BoundaryRectangle(shapeList);

            pointGettingAction = currentReceiver.CreatePointGettingAction();
            currentReceiver.PushAction(pointGettingAction);
            // The handler is attached before Initialize runs on the sub-action.
            pointGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(PointGetting_ActionCompleted);
            pointGettingAction.Initialize(currentReceiver);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Call when point getting action complete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="actionResult"></param>
        //---------------------------------------------------------------------
        private void PointGetting_ActionCompleted(object sender, ActionResultEventArgs actionResult)
        {
            // The sub-action is removed from the receiver first, in both the committed and the
            // cancelled outcome.
            currentReceiver.RemoveAction(pointGettingAction);

            // Case: ActionResult.TerminationOccurred == false: When user stopped this Action step by press Esc key, we shouldn't continue.
            if (actionResult.TerminationOccurred == false)
            {
                // The state is set to NotStarted before committing, so the redraw that follows
                // shows the scaled originals with their hotspots.
                imageScaleState = ImageScaleActionEnum.NotStarted;

                PerformScaleFromAcquiredAndSelectedPoints(selectedPointXDistanceRatio, selectedPointYDistanceRatio);

                // The ratios reset to 1 because the next drag's first preview step divides by
                // them.
                selectedPointXDistanceRatio = 1;
                selectedPointYDistanceRatio = 1;

                currentReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);
            }
            else
            {
                // On cancellation the originals stay untouched; the partly scaled clones are
                // discarded when the next drag starts.
                imageScaleState = ImageScaleActionEnum.TerminationOccurred;
                selectedPointXDistanceRatio = 1;
                selectedPointYDistanceRatio = 1;
                currentReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);
            }
        }
        /// <summary>
        /// Commits the drag. Each original is scaled by the same ratios about selectedPoint, and
        /// every change is recorded under one undo token issued before the loop and returned after
        /// it. The x and y values are cumulative ratios relative to drag start, so 2 doubles each
        /// image's size.
        /// </summary>
        private void PerformScaleFromAcquiredAndSelectedPoints(float x, float y)
        {
            ActionToken composite_scaleImageToken = null;
            int imageId = 0;
            ImageShape scanImage = null;
            ImageShapeData scanImageData = null;
            IxtadorRectangle scaleRectangle = null;
            CompositeImageShapeChangedCmd cmdImageMove = null;

            // The token groups the commands for all images under one named undo entry for this
            // canvas.
            composite_scaleImageToken = currentReceiver.UndoRedoStack.IssueNewToken(currentReceiver.CanvasId, LibraryResources.DynamicUIData_ScanImageEditor_ImageScaleCmd);

            for (int index = 0; index < shapeList.Count; index += 1)
            {
                scanImage = (ImageShape)shapeList[index];
                imageId = scanImage.Id;
                // The undo data records the image id, the scale action, both ratios and a copy of
                // the fixed corner.
                scanImageData = new ImageShapeData();
                scanImageData.ImageIndex = imageId;
                scanImageData.Action = ElementAction.ScaleAction;
                scanImageData.ScaleX = x;
                scanImageData.ScaleY = y;
                scanImageData.ReferencePoint = selectedPoint.Clone();
                // Recomputed inside the loop before this image is scaled, so for later images it
                // includes images already scaled in this loop. The same rectangle is passed to
                // Scale and stored in the undo data.
                scaleRectangle = ImageScale.BoundaryRectangle(shapeList);
                cmdImageMove = new CompositeImageShapeChangedCmd(this.currentScanImage.UndoRedoTargetDocumentId, imageId);

                scanImage.Scale(x, y, scaleRectangle, selectedPoint);

                scanImageData.BoundaryRectangle = scaleRectangle;
                currentScanImage.PushImageDataToUndoRedoCmd(scanImageData);
                currentReceiver.InvalidateView(InvalidateViewLevels.ActionOverlay);

                // Each image's command joins the shared token, so the whole selection undoes
                // together.
                composite_scaleImageToken.AddCommand(cmdImageMove);
            }

            // The token is returned only after every image has been processed.
            currentReceiver.UndoRedoStack.ReturnToken(composite_scaleImageToken);
        }
    }
}
