/*
 * Lets the user edit one spiral on the canvas by dragging its handles, its curve or a rotation
 * handle, or through a property dialog opened by a double-click. The shape itself is m_spiral, and
 * previews are drawn from m_newSpiral, a clone that is rebuilt from m_spiral while dragging and
 * copied back only when an edit commits. Radius and pitch handles push a length-getting
 * sub-action, and center and corner handles push a point-getting one. Their completion handlers
 * apply the value under an undo token. m_editingMode is switched by mouse, key and completion
 * handlers and selects what Draw previews, and Initialize sets the pitch range that corner scaling
 * is checked against.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Editing action bound to a single IxtadorSpiral. Single-handle edits, body drags, rotation,
    /// Escape and the multi-selection hooks all end by copying a result into that same shape
    /// object.
    /// </summary>
    internal class IxtadorSpiralEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Upper bound on OuterRadius divided by Pitch, applied by the length validation for
        /// outer-radius and pitch edits. An outer radius of 50 therefore allows a pitch no smaller
        /// than 0.005.
        /// </summary>
        public const float MAX_TURNS = 10000f;

        private const float MIN_PITCH = 0.00001f;
        /// <summary>
        /// Smallest pitch a corner drag may produce, and the value a pitch typed or dragged through
        /// the pitch handle must exceed. It is computed from the project's XFactor in Initialize
        /// and is zero until then.
        /// </summary>
        private float m_pitchLimit;
        /// <summary>
        /// Largest pitch a corner drag may produce, set in Initialize from the environment. Only
        /// the corner-scaling range check reads it.
        /// </summary>
        private float MaxPitch;

        /// <summary>
        /// Spiral shape.
        /// </summary>
        private IxtadorSpiral m_spiral;

        /// <summary>
        /// New shape with updated property.
        /// </summary>
        private IxtadorSpiral m_newSpiral;

        /// <summary>
        /// Current editing mode.
        /// </summary>
        private EditingModes m_editingMode;

        /// <summary>
        /// Point getting action.
        /// </summary>
        private PointGettingAction m_pointAction;

        /// <summary>
        /// Length getting aciton.
        /// </summary>
        private LengthGettingAction m_lengthAction;

        /// <summary>
        /// Mouse position at the MouseDown that started a body drag. Each MouseMove measures the
        /// total offset from this point.
        /// </summary>
        private IxtadorPoint mStartPointBeforeMoving;

        /// <summary>
        /// Last mouse position seen during a body drag. MouseUp commits the offset from the start
        /// point to this one, not to the release position.
        /// </summary>
        private IxtadorPoint mEndPointBeforeMoving;
        
        /// <summary>
        /// Rotation already applied to m_newSpiral during the current rotation drag, so that
        /// DrawRotation can add only the difference. It is reset to zero when the rotation is
        /// committed.
        /// </summary>
        private float m_rotationAngle;

        /// <summary>
        /// Project context passed to the constructor. Initialize reads its XFactor setting to
        /// derive m_pitchLimit.
        /// </summary>
        private A.IScanProjectContext mViewInfo;

        /// <summary>
        /// Corners of the bounding square. Initialize and every OnHotspots call refresh this cache.
        /// </summary>
        private IxtadorPoint[] m_hotspots;

        /// <summary>
        /// Validation delegate handed to the length-getting action. AddSpiralHotspots attaches
        /// Action_LengthValidationOfSpiralEditingAction to it before starting a length edit.
        /// </summary>
        private EventHandler<LengthValidationEventArgs> LengthValidation;

        /// <summary>
        /// Identifies the current editing mode.
        /// </summary>
        private enum EditingModes
        {
            /// <summary>
            /// Idle state: Draw shows the shape with all its handles, and MouseDown looks for a new
            /// edit to start.
            /// </summary>
            None,
            /// <summary>
            /// The integer values of CenterPoint and the four corner members double as hotspot ids
            /// for multi-selection and are cast back to this enum later, so reordering the members
            /// changes those ids.
            /// </summary>
            CenterPoint,
            UpperRightCorner,
            UpperLeftCorner,
            LowerLeftCorner,
            LowerRightCorner,
            /// <summary>
            /// InnerRadius, OuterRadius and Pitch are driven by a length-getting action, while the
            /// corner modes and CenterPoint are driven by a point-getting action.
            /// </summary>
            InnerRadius,
            OuterRadius,
            Pitch,
            Rotation,
            /// <summary>
            /// Body drag, started by a single click on the curve while Ctrl is not held.
            /// </summary>
            Moving,
            /// <summary>
            /// Entered after a rotation is committed. Draw then shows only the rotation handles,
            /// and the next mouse down returns to None.
            /// </summary>
            Wait
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IxtadorSpiralEditingAction"/> class.
        /// </summary>
        /// <param name="shape">Spiral shape.</param>
        /// <param name="info">Spiral information</param>
        public IxtadorSpiralEditingAction(IxtadorSpiral shape, A.IScanProjectContext info)
        {
            m_spiral = shape;
            // The working copy starts as a clone, so previews do not alter the edited shape until
            // a change method copies the working copy back.
            m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
            m_editingMode = EditingModes.None;
            mViewInfo = info;
        }

        /// <summary>
        /// Handle for the pitch, placed half a pitch from the center along X. sin(1.5π) is -1 and
        /// cos(1.5π) is about 0, so with pitch 2 and center (10, 5) a clockwise spiral puts the
        /// handle at (9, 5) and a counter-clockwise one at (11, 5). Z is taken from the center.
        /// </summary>
        private IxtadorPoint PitchPoint
        {
            get
            {
                double pxPitchPoint;
                double pyPitchPoint;
                if (m_spiral.Clockwise)
                {
                    pxPitchPoint = m_spiral.Pitch * 0.5 * Math.Sin(Math.PI * 1.5);
                    pyPitchPoint = m_spiral.Pitch * 0.5 * Math.Cos(Math.PI * 1.5);
                }
                else
                {
                    pxPitchPoint = m_spiral.Pitch * 0.5 * Math.Sin(Math.PI * 0.5);
                    pyPitchPoint = m_spiral.Pitch * 0.5 * Math.Cos(Math.PI * 0.5);
                }

                return new IxtadorPoint((float)pxPitchPoint + m_spiral.CenterPoint.X,
                    (float)pyPitchPoint + m_spiral.CenterPoint.Y,
                    0.0F + m_spiral.CenterPoint.Z);
            }
        }

        /// <summary>
        /// Both rotation points are the spiral's BasePoint, converted and cloned on every read.
        /// RotationCompleted rotates the shape about this point.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get { return m_spiral.BasePoint.ToIxtadorPoint().Clone(); }
        }

        public override IxtadorPoint RotationPoint
        {
            get { return m_spiral.BasePoint.ToIxtadorPoint().Clone(); }
        }

        public override bool ShapeRotatable
        {
            get { return m_spiral.Rotatable; }
        }

        /// <summary>
        /// Adds hotspots, if the left button of the mouse stroked them.
        /// </summary>
        /// <param name="e">Event structure for mouse event.</param>
        /// <param name="hotspots">Array of hotspots.</param>
        private void AddSpiralHotspots(CanvasMouseEventArgs e, IxtadorPoint[] hotspots)
        {
            // The point flag means a point-getting action is needed and the length flag means a
            // length-getting one. The start flag makes the cursor jump back from the offset start
            // handle.
            bool isPointGettable = false;
            bool isLengthGettable = false;
            bool isStartPointSelected = false;

            IxtadorPoint selectedPoint = new IxtadorPoint();
            IxtadorPoint spiralCenter = m_spiral.CenterPoint.Clone();
            IxtadorPoint startPoint = SpiralUtil.GetStartPoint(m_spiral);
            IxtadorPoint endPoint = SpiralUtil.GetEndPoint(m_spiral);
            IxtadorPoint startPointWithOffset = startPoint.Clone();
            // Converts the hotspot size from pixels into drawing units. This is also the distance
            // the start handle is pushed outward from the start point.
            float hotspotDistance = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            
            // startPoint可能所在圆的圆心位置，与spiralCenter的视野大致相同。比如xy平面视野，而spiralCenter的标高刚好为spiral的标高，则会发生这种情况；为了避免这种情况，点操作外延特征点；
            double spiralStartXOffset = Math.Cos(spiralCenter.DirectionAngleTo(startPoint)) * hotspotDistance;
            double spiralStartYOffset = Math.Sin(spiralCenter.DirectionAngleTo(startPoint)) * hotspotDistance;
            // Example: with the start point due east of the center and a hotspot size of 2, the
            // handle moves from (x, y) to (x + 2, y).
            startPointWithOffset.Move((float)spiralStartXOffset, (float)spiralStartYOffset);

            // The four handle tests are not exclusive, because each later hit overwrites the mode
            // and the selected point. When handles overlap, the last match wins, in the order
            // start, end, pitch, center.
            if (OnHotspot(e.X, e.Y, startPointWithOffset))
            {
                m_editingMode = EditingModes.InnerRadius;
                isLengthGettable = true;
                isStartPointSelected = true;

                selectedPoint = startPoint;
            }

            if (OnHotspot(e.X, e.Y, endPoint))
            {
                m_editingMode = EditingModes.OuterRadius;
                isLengthGettable = true;
                selectedPoint = endPoint;
            }

            if (OnHotspot(e.X, e.Y, PitchPoint))
            {
                m_editingMode = EditingModes.Pitch;
                isLengthGettable = true;
                selectedPoint = PitchPoint;
            }

            // A center hit also clears the length flag, so a click where the center overlaps a
            // radius or pitch handle starts a center move.
            if (OnHotspot(e.X, e.Y, m_spiral.CenterPoint))
            {
                m_editingMode = EditingModes.CenterPoint;
                isPointGettable = true;
                isLengthGettable = false;
                selectedPoint = m_spiral.CenterPoint.Clone();
            }

            // Corners are tested only when no radius, pitch or center handle was hit. The loop
            // index follows GetRectangle's vertex order, so index 0 is the corner with the
            // smallest X and Y and index 2 is the one with the largest.
            if (!isLengthGettable && !isPointGettable)
            {
                for (int i = 0; i < hotspots.Length; i += 1)
                {
                    if (OnHotspot(e.X, e.Y, hotspots[i]))
                    {
                        switch (i)
                        {
                            case 0: m_editingMode = EditingModes.LowerLeftCorner;
                                break;
                            case 1: m_editingMode = EditingModes.LowerRightCorner;
                                break;
                            case 2: m_editingMode = EditingModes.UpperRightCorner;
                                break;
                            case 3: m_editingMode = EditingModes.UpperLeftCorner;
                                break;
                        }

                        isPointGettable = true;
                        // selectedPoint is overwritten in place here, and the break below keeps
                        // only the first corner that was hit.
                        selectedPoint.Copy(hotspots[i]);
                        break;
                    }
                }
            }

            // The sub-action is pushed and initialized first, and then its AcquiredPoint is set to
            // the handle position. Draw reads that point on the next repaint, so the preview
            // starts from the handle.
            if (isPointGettable)
            {
                // Recloned because ChangeCenterPointOf copies the whole of m_newSpiral back into
                // m_spiral, so m_newSpiral must match the current shape apart from the edited
                // value.
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_pointAction = IActionReceiver.CreatePointGettingAction();
                m_pointAction.ActionCompleted += PointGettingActionCompleted;
                IActionReceiver.PushAction(m_pointAction);
                m_pointAction.Initialize(IActionReceiver);
                m_pointAction.AcquiredPoint.Copy(selectedPoint);
                // Places the cursor exactly on the handle, so the drag continues from the handle's
                // true position.
                IActionReceiver.SetCursorPosition(selectedPoint.X, selectedPoint.Y);

                e.Handled = true;
            }

            if (isLengthGettable)
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();

                // The start handle sits one hotspot size outside the start point. Subtracting the
                // same offset brings the cursor back near the start point itself rather than
                // leaving it on the offset handle.
                if (isStartPointSelected)
                {
                    double offsetPxStartToCenter = Math.Cos(spiralCenter.DirectionAngleTo(startPoint)) * hotspotDistance;
                    double offsetPyStartToCenter = Math.Sin(spiralCenter.DirectionAngleTo(startPoint)) * hotspotDistance;
                    IActionReceiver.SetCursorPosition(e.X - (float)offsetPxStartToCenter, e.Y - (float)offsetPyStartToCenter);
                }
                else
                {
                    IActionReceiver.SetCursorPosition(e.X, e.Y);
                }

                m_lengthAction = IActionReceiver.CreateLengthGettingAction();
                m_lengthAction.ActionCompleted += LengthGettingActionCompleted;
                LengthValidation += Action_LengthValidationOfSpiralEditingAction;
                IActionReceiver.PushAction(m_lengthAction);
                // The length action receives the spiral's center and the LengthValidation
                // delegate. Its handler accepts or rejects a candidate length according to
                // m_editingMode.
                m_lengthAction.Initialize(IActionReceiver, m_newSpiral.CenterPoint, LengthValidation, true);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Gets the bounding square of the spiral.
        /// </summary>
        /// <param name="spiral">Spiral</param>
        /// <returns>A closed polygon around the spiral.</returns>
        private static IxtadorPolyline GetRectangle(IxtadorSpiral spiral)
        {
            IxtadorPolyline boundary = ShapeFactory.CreateShape(IxtadorShapeType.Polygon) as IxtadorPolyline;
            float outerRadius = spiral.OuterRadius;
            IxtadorPoint center = spiral.CenterPoint.Clone();
            // Vertices run counter-clockwise from the corner with the smallest X and Y. With
            // center (10, 10) and outer radius 5 they are (5, 5), (15, 5), (15, 15) and (5, 15).
            // Only the outer radius and center shape the square, and every vertex index used in
            // this class relies on this order.
            boundary.Vertices.Add(new IxtadorPoint(center.X - outerRadius, center.Y - outerRadius));
            boundary.Vertices.Add(new IxtadorPoint(center.X + outerRadius, center.Y - outerRadius));
            boundary.Vertices.Add(new IxtadorPoint(center.X + outerRadius, center.Y + outerRadius));
            boundary.Vertices.Add(new IxtadorPoint(center.X - outerRadius, center.Y + outerRadius));
            boundary.Closed = true;

            return boundary;
        }

        /// <summary>
        /// Draws rectangle.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the rectangle.</param>
        /// <param name="start">1st point to draw.</param>
        /// <param name="pitchPoint">2nd point to draw.</param>
        /// <param name="end">3rd point to draw.</param>
        /// <param name="template">4th point to draw.</param>
        private static void DrawRectangle(IShapeDraw shapeDraw, IxtadorPoint start, IxtadorPoint pitchPoint, IxtadorPoint end, IxtadorPoint template)
        {
            // Draws the closed loop from start to pitchPoint to end to template and back to start.
            // The parameters are just four corners in drawing order.
            shapeDraw.DrawLine(start, pitchPoint);
            shapeDraw.DrawLine(pitchPoint, end);
            shapeDraw.DrawLine(end, template);
            shapeDraw.DrawLine(template, start);
        }

        /// <summary>
        /// Draws spiral.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        private void DrawSpiral(IShapeDraw shapeDraw)
        {
            // Used for the Moving mode, where MouseMove has already shifted the center of
            // m_newSpiral.
            shapeDraw.DrawShapes(m_newSpiral);
        }

        /// <summary>
        /// Draws spiral with different outer radius from original one.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="outerRadius">New outer radius.</param>
        private void DrawSpiralDifferOuterRadius(IShapeDraw shapeDraw, float outerRadius)
        {
            // A length of zero or less is ignored, and nothing is drawn for the spiral on that
            // repaint.
            if (outerRadius > 0.0)
            {
                // The preview is rebuilt from m_spiral on every repaint, so only the current
                // length counts and earlier lengths leave no trace.
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.OuterRadius = outerRadius;
                shapeDraw.DrawShapes(m_newSpiral);
            }
        }

        /// <summary>
        /// Draws spiral with different inner radius from original one.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="innerRadius">New inner radius.</param>
        private void DrawSpiralDifferInnerRadius(IShapeDraw shapeDraw, float innerRadius)
        {
            // Same rule as for the outer radius: only a positive length produces a preview, built
            // fresh from m_spiral.
            if (innerRadius > 0.0)
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius = innerRadius;
                shapeDraw.DrawShapes(m_newSpiral);
            }
        }

        /// <summary>
        /// Draws spiral with different pitch from original one.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="pitch">New pitch.</param>
        private void DrawSpiralDifferPitch(IShapeDraw shapeDraw, float pitch)
        {
            // Same rule again: a pitch of zero or less draws nothing. The bounds for pitch are
            // enforced by the length validation, not here.
            if (pitch > 0.0)
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.Pitch = pitch;
                shapeDraw.DrawShapes(m_newSpiral);
            }
        }

        /// <summary>
        /// Draws spiral scaled by moving the upper right corner of its boundary.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="startPointMoving">Moved corner point.</param>
        private void DrawSpiralMovingUpperRightCorner(IShapeDraw shapeDraw, IxtadorPoint startPointMoving)
        {
            // Scales the whole spiral about one fixed corner of its bounding square. end is that
            // fixed corner and start is the opposite one, so the diagonal from end to start is the
            // reference length.
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            // slopeTmp2 is the diagonal's slope, which is 1 for any square of nonzero size.
            // Comparing the drag line's slope with it picks the axis along which the pointer has
            // moved further, and the factor is taken on that axis.
            float slopeTmp1 = (startPointMoving.Y - end.Y) / ( startPointMoving.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                // Example: with end (-5, -5) and start (5, 5), dragging to (6, 15) gives a slope
                // of 20/11, which is above 1, so the Y ratio 20/10 = 2 is used.
                lineParam = (startPointMoving.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                // Example: dragging to (10, 8) instead gives a slope of 13/15, which is below 1,
                // so the X ratio 15/10 = 1.5 is used.
                lineParam = (startPointMoving.X - end.X) / (start.X - end.X);
            }
            //绘制参数化的辅助线
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                // Only a factor whose resulting pitch stays within the allowed range updates the
                // preview. Otherwise m_newSpiral keeps its last value, so the drawn preview stays
                // at the last accepted size.
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                // Radii and pitch grow by the absolute factor. With factor 1.5 and center (0, 0),
                // the outer radius 5 becomes 7.5 and the center becomes (2.5, 2.5), so the new
                // square runs from (-5, -5) to (10, 10) and the fixed corner stays in place.
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                // A drag past the fixed corner gives a negative factor. The sizes still grow by
                // its absolute value, but the signed factor places the center on the other side of
                // the fixed corner.
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                // The center is scaled about vertex 0, the lower-left corner, which stays fixed
                // for every corner handle except the lower-left one.
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
            }
            shapeDraw.DrawShapes(m_newSpiral);

            // The dashed square is rebuilt from the scaled preview, so it follows the drag. The
            // vertex order 2, 1, 0, 3 still traces the same closed square.
            shapeDraw.EnableDashMode();
            IxtadorPoint[] rectangleVertices = GetRectangle(m_newSpiral).Vertices.ToArray();
            DrawRectangle(shapeDraw, rectangleVertices[2], rectangleVertices[1], rectangleVertices[0], rectangleVertices[3]);
            shapeDraw.DisableDashMode();
        }

        /// <summary>
        /// Draws spiral scaled by moving the lower right corner of its boundary.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="endPointMoving">Moved corner point.</param>
        private void DrawSpiralMovingLowerRightCorner(IShapeDraw shapeDraw, IxtadorPoint endPointMoving)
        {
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            // The four corner handles share the same math. All of them use the diagonal between
            // vertex 0 and vertex 2 and scale about vertex 0, except the lower-left handle,
            // which scales about vertex 2.
            float slopeTmp1 = (endPointMoving.Y - end.Y) / (endPointMoving.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            // Example with end (-5, -5) and start (5, 5): moving the lower-right corner (5, -5)
            // right by 2 gives (7, -5). The slope is 0, so the X ratio 12/10 = 1.2 is used, and
            // the outer radius 5 becomes 6.
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (endPointMoving.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (endPointMoving.X - end.X) / (start.X - end.X);
            }
            //绘制参数化的辅助线
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
            }
            shapeDraw.DrawShapes(m_newSpiral);

            shapeDraw.EnableDashMode();
            IxtadorPoint[] rectangleVertices = GetRectangle(m_newSpiral).Vertices.ToArray();
            DrawRectangle(shapeDraw, rectangleVertices[2], rectangleVertices[1], rectangleVertices[0], rectangleVertices[3]);
            shapeDraw.DisableDashMode();
        }

        /// <summary>
        /// Draws spiral scaled by moving the lower left corner of its boundary.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="pitchPointMoving">Moved corner point.</param>
        private void DrawSpiralMovingLowerLeftCorner(IShapeDraw shapeDraw, IxtadorPoint pitchPointMoving)
        {
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            // With end (5, 5) and start (-5, -5), dragging this corner to (-10, -10) gives a slope
            // of exactly 1. That is not above 1, so the X ratio (-10 - 5) / (-5 - 5) = 1.5 is used
            // and the center moves from (0, 0) to (-2.5, -2.5).
            IxtadorPoint start = vertices[0];
            IxtadorPoint end = vertices[2];
            //计算线性比例
            float lineParam = 1;
            float slopeTmp1 = (pitchPointMoving.Y - end.Y) / (pitchPointMoving.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (pitchPointMoving.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (pitchPointMoving.X - end.X) / (start.X - end.X);
            }
            //绘制参数化的辅助线
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
            }
            shapeDraw.DrawShapes(m_newSpiral);

            shapeDraw.EnableDashMode();
            IxtadorPoint[] rectangleVertices = GetRectangle(m_newSpiral).Vertices.ToArray();
            DrawRectangle(shapeDraw, rectangleVertices[2], rectangleVertices[1], rectangleVertices[0], rectangleVertices[3]);
            shapeDraw.DisableDashMode();
        }

        /// <summary>
        /// Draws spiral scaled by moving the upper left corner of its boundary.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="cornerPointMoving">Moved corner point.</param>
        private void DrawSpiralMovingUpperLeftCorner(IShapeDraw shapeDraw, IxtadorPoint cornerPointMoving)
        {
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            // Dragging the upper-left corner (-5, 5) straight up to (-5, 7) makes the drag line
            // vertical. The slope 12/0 is infinite in float arithmetic, so the Y ratio 12/10 = 1.2
            // applies.
            float slopeTmp1 = (cornerPointMoving.Y - end.Y) / (cornerPointMoving.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (cornerPointMoving.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (cornerPointMoving.X - end.X) / (start.X - end.X);
            }
            //绘制参数化的辅助线
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
            }
            shapeDraw.DrawShapes(m_newSpiral);

            shapeDraw.EnableDashMode();
            IxtadorPoint[] rectangleVertices = GetRectangle(m_newSpiral).Vertices.ToArray();
            DrawRectangle(shapeDraw, rectangleVertices[2], rectangleVertices[1], rectangleVertices[0], rectangleVertices[3]);
            shapeDraw.DisableDashMode();
        }

        /// <summary>
        /// Draws spiral with movement of center point from original one.
        /// </summary>
        /// <param name="shapeDraw">Graphic area to draw the spiral</param>
        /// <param name="centerPointMoving">Moved center point.</param>
        private void DrawSpiralMovingCenterPoint(IShapeDraw shapeDraw, IxtadorPoint centerPointMoving)
        {
            // Only the center changes; radii, pitch and orientation come from m_spiral unchanged.
            m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
            m_newSpiral.CenterPoint = centerPointMoving;
            shapeDraw.DrawShapes(m_newSpiral);
        }

        /// <summary>
        /// Scales the spiral by moving the upper right corner of its boundary to the new position.
        /// </summary>
        /// <param name="point">New corner point.</param>
        /// <returns>True if the change is completed.</returns>
        private bool ChangeUpperRightCornerOf(IxtadorPoint point)
        {
            // Commit counterpart of DrawSpiralMovingUpperRightCorner, with the same fixed corner,
            // axis choice and range check. Instead of drawing, it copies the scaled spiral into
            // m_spiral.
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            float slopeTmp1 = (point.Y - end.Y) / (point.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (point.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (point.X - end.X) / (start.X - end.X);
            }
            //重置参数化的圆盘
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
                // Writes the scaled values into the edited shape itself. The caller's undo command
                // records this state as the after state.
                m_spiral.Copy(m_newSpiral);
            }
            // Returns true even when the range check rejected the factor and m_spiral was left
            // unchanged, so callers do not retry after a corner change.
            return true;
        }

        /// <summary>
        /// Scales the spiral by moving the upper left corner of its boundary to the new position.
        /// </summary>
        /// <param name="point">New corner point.</param>
        /// <returns>True if the change is completed.</returns>
        private bool ChangeUpperLeftCornerOf(IxtadorPoint point)
        {
            // Same computation as ChangeUpperRightCornerOf: the handle passed in is vertex 3 after
            // the move, and vertex 0 remains the fixed corner.
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            float slopeTmp1 = (point.Y - end.Y) / (point.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (point.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (point.X - end.X) / (start.X - end.X);
            }
            //重置参数化的圆盘
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
                m_spiral.Copy(m_newSpiral);
            }
            return true;
        }

        /// <summary>
        /// Scales the spiral by moving the lower left corner of its boundary to the new position.
        /// </summary>
        /// <param name="point">New corner point.</param>
        /// <returns>True if the change is completed.</returns>
        private bool ChangeLowerLeftCornerOf(IxtadorPoint point)
        {
            // Same steps with the roles swapped: vertex 2 stays fixed and the factor is measured
            // along the diagonal toward vertex 0.
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[0];
            IxtadorPoint end = vertices[2];
            //计算线性比例
            float lineParam = 1;
            float slopeTmp1 = (point.Y - end.Y) / (point.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (point.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (point.X - end.X) / (start.X - end.X);
            }
            //重置参数化的圆盘
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
                m_spiral.Copy(m_newSpiral);
            }
            return true;
        }

        /// <summary>
        /// Scales the spiral by moving the lower right corner of its boundary to the new position.
        /// </summary>
        /// <param name="point">New corner point.</param>
        /// <returns>True if the change is completed.</returns>
        private bool ChangeLowerRightCornerOf(IxtadorPoint point)
        {
            // Same computation as ChangeUpperRightCornerOf: vertex 0 stays fixed while vertex 1 is
            // dragged.
            IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint start = vertices[2];
            IxtadorPoint end = vertices[0];
            //计算线性比例
            float lineParam = 1;
            float slopeTmp1 = (point.Y - end.Y) / (point.X - end.X);
            float slopeTmp2 = (start.Y - end.Y) / (start.X - end.X);
            if (Math.Abs(slopeTmp1) > Math.Abs(slopeTmp2))
            {
                lineParam = (point.Y - end.Y) / (start.Y - end.Y);
            }
            else
            {
                lineParam = (point.X - end.X) / (start.X - end.X);
            }
            //重置参数化的圆盘
            if (IsValidValueBecauseOfDenominatorTooBig(lineParam))
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.InnerRadius *= Math.Abs(lineParam);
                m_newSpiral.OuterRadius *= Math.Abs(lineParam);
                m_newSpiral.Pitch *= Math.Abs(lineParam);
                IxtadorPoint centerPoint = m_newSpiral.CenterPoint;
                m_newSpiral.CenterPoint = new IxtadorPoint((centerPoint.X - end.X) * lineParam + end.X,
                    (centerPoint.Y - end.Y) * lineParam + end.Y,
                    (centerPoint.Z - end.Z) * lineParam + end.Z);
                m_spiral.Copy(m_newSpiral);
            }
            return true;
        }

        /// 指定线性比例过大时，屏蔽属性改变
        private bool IsValidValueBecauseOfDenominatorTooBig(float lineParam)
        {
            IxtadorSpiral spiralTmp = (IxtadorSpiral)m_spiral.Clone();
            spiralTmp.Pitch *= Math.Abs(lineParam);
            return spiralTmp.Pitch >= m_pitchLimit && spiralTmp.Pitch <= MaxPitch;
        }

        /// <summary>
        /// Changes spiral center point to the new position.
        /// </summary>
        /// <param name="point">New center point.</param>
        /// <returns>True if center point change is completed.</returns>
        private bool ChangeCenterPointOf(IxtadorPoint point)
        {
            // Copies the whole of m_newSpiral into m_spiral, not only the center, so every other
            // property of m_newSpiral must already match m_spiral. The callers here clone m_spiral
            // into it when the edit starts or while it is previewed.
            m_newSpiral.CenterPoint = point;
            m_spiral.Copy(m_newSpiral);

            return true;
        }

        /// <summary>
        /// Changes inner radius of spiral to the values.
        /// </summary>
        /// <param name="innerRadius">New inner radius.</param>
        /// <returns>True if inner radius change is completed.</returns>
        private bool ChangeInnerRadiusOf(float innerRadius)
        {
            // A length of zero or less leaves the shape unchanged, yet the method still reports
            // success. The comparison with the outer radius is done in
            // Action_LengthValidationOfSpiralEditingAction, not here.
            if (innerRadius > 0.0)
            {
                m_newSpiral.InnerRadius = innerRadius;
                m_spiral.Copy(m_newSpiral);
            }

            return true;
        }

        /// <summary>
        /// Changes outer radius of spiral to the value.
        /// </summary>
        /// <param name="outerRadius">New outer radius.</param>
        /// <returns>True if outer radius change is completed.</returns>
        private bool ChangeOuterRadiusOf(float outerRadius)
        {
            // As with the inner radius, only a positive value is applied. Its relation to the
            // inner radius and the pitch is checked in the validation handler.
            if (outerRadius > 0.0)
            {
                m_newSpiral.OuterRadius = outerRadius;
                m_spiral.Copy(m_newSpiral);
            }

            return true;
        }

        /// <summary>
        /// Changes pitch of spiral to the value.
        /// </summary>
        /// <param name="pitch">New pitch.</param>
        /// <returns>True if pitch change is completed.</returns>
        private bool ChangePitchOf(float pitch)
        {
            // The pitch must be strictly above m_pitchLimit, while the corner-scaling check also
            // accepts a pitch equal to the limit. MaxPitch is not consulted here.
            if (pitch > m_pitchLimit)
            {
                m_newSpiral.Pitch = pitch;
                m_spiral.Copy(m_newSpiral);
            }

            return true;
        }

        /// <summary>
        /// Draws hotspot of the spiral.
        /// </summary>
        /// <param name="graphics">Graphic area to draw the spiral</param>
        /// <param name="hotspots">Array or hotspots.</param>
        /// <param name="startPoint">Start point point.</param>
        /// <param name="endPoint">End point.</param>
        /// <param name="pitchPoint">Pitch hotspot.</param>
        /// <param name="center">Center point.</param>
        private void DrawSpiralHotspot(IShapeDraw graphics, IxtadorPoint[] hotspots, IxtadorPoint startPoint,
            IxtadorPoint endPoint, IxtadorPoint pitchPoint, IxtadorPoint center)
        {
            // Despite the parameter names, hotspots holds the four bounding-square corners from
            // GetRectangle. Each corner is drawn as an editable marker, as is the center.
            IxtadorPoint rectStart = hotspots[0];
            IxtadorPoint rectEnd = hotspots[1];
            IxtadorPoint rectPitchPoint = hotspots[2];
            IxtadorPoint rectCenter = hotspots[3];

            int color = IActionReceiver.Environment.EditableHotspotColor;
            float hotspotDistance = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            graphics.DrawEditableHotspot(rectStart, hotspotDistance, color);
            graphics.DrawEditableHotspot(rectEnd, hotspotDistance, color);
            graphics.DrawEditableHotspot(rectPitchPoint, hotspotDistance, color);
            graphics.DrawEditableHotspot(rectCenter, hotspotDistance, color);
            graphics.DrawEditableHotspot(center, hotspotDistance, color);

            // The start arrow is drawn one hotspot size outward from the start point, which is
            // where AddSpiralHotspots and OnHotspots test for it.
            IxtadorPoint startPointWithOffset = startPoint.Clone();

            double startPointMoveX = Math.Cos(center.DirectionAngleTo(startPoint)) * hotspotDistance;
            double startPointMoveY = Math.Sin(center.DirectionAngleTo(startPoint)) * hotspotDistance;

            startPointWithOffset.Move((float)startPointMoveX, (float)startPointMoveY);

            // Each arrow points along the direction from the center to its handle.
            graphics.DrawHotspotArrow(startPointWithOffset, center.DirectionAngleTo(startPointWithOffset), hotspotDistance, color);
            graphics.DrawHotspotArrow(endPoint, center.DirectionAngleTo(endPoint), hotspotDistance, color);
            graphics.DrawHotspotArrow(pitchPoint, center.DirectionAngleTo(pitchPoint), hotspotDistance, color);

            // The dashed guide lines run from the center to the actual start point, not to the
            // offset handle.
            graphics.EnableDashMode();
            graphics.DrawLine(center, startPoint);
            graphics.DrawLine(center, endPoint);
            graphics.DrawLine(center, pitchPoint);
            graphics.DisableDashMode();
        }

        /// <summary>
        /// Adds the center or a corner under the pointer to the multi-selection; the radius and
        /// pitch handles cannot be selected this way. The center is tested before the corners, so
        /// both may be added before the trim below.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            bool isHotspotSelected = false;
            IxtadorPoint[] hotspots;

            if(IsShapeEditable(m_spiral)) 
            {
                hotspots = GetRectangle(m_spiral).Vertices.ToArray();
                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                    m_spiral.CenterPoint))
                {
                    AddHotspot((int)EditingModes.CenterPoint);
                    isHotspotSelected = true;
                }

                for (int i = 0; i < hotspots.Length; i += 1)
                {
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, hotspots[i]))
                    {
                        switch (i)
                        {
                            case 0: AddHotspot((int)EditingModes.LowerLeftCorner);
                                break;
                            case 1: AddHotspot((int)EditingModes.LowerRightCorner);
                                break;
                            case 2: AddHotspot((int)EditingModes.UpperRightCorner);
                                break;
                            case 3: AddHotspot((int)EditingModes.UpperLeftCorner);
                                break;
                        }

                        isHotspotSelected = true;
                        break;
                    }
                }

                // Trims the selection to its first entry, so at most one hotspot of this spiral
                // stays selected. DrawMultipleEditing and MoveSelectedHotspots read only index 0.
                while (SelectedHotspotCount > 1)
                {
                    SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                }
            }

            if (isHotspotSelected)
            {
                // The preview is reset to the current shape whenever a hotspot was picked.
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
            }

            return isHotspotSelected;
        }

        /// <summary>
        /// Preview used while the spiral is dragged together with other shapes. Only the X and Y of
        /// the center shift by (dx, dy), and Z is kept.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(m_spiral))
            {
                IxtadorPoint center = new IxtadorPoint();
                center.Copy(m_spiral.CenterPoint.Clone());
                center.X += dx;
                center.Y += dy;

                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                m_newSpiral.CenterPoint = center;

                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(m_newSpiral);
            }
        }

        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds no items of its own beyond what the base class adds.
            base.AppendToContextMenu(menus);
        }

        public override void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);

            // The corner and center modes read the point action's AcquiredPoint, and the radius
            // and pitch modes read the length action's AcquiredLength. Each mode therefore needs
            // the matching sub-action that AddSpiralHotspots created.
            switch (m_editingMode)
            {
                case EditingModes.UpperRightCorner:
                    DrawSpiralMovingUpperRightCorner(graphics, m_pointAction.AcquiredPoint.Clone());
                    break;

                case EditingModes.LowerRightCorner:
                    DrawSpiralMovingLowerRightCorner(graphics, m_pointAction.AcquiredPoint.Clone());
                    break;

                case EditingModes.LowerLeftCorner:
                    DrawSpiralMovingLowerLeftCorner(graphics, m_pointAction.AcquiredPoint.Clone());
                    break;

                case EditingModes.UpperLeftCorner:
                    DrawSpiralMovingUpperLeftCorner(graphics, m_pointAction.AcquiredPoint.Clone());
                    break;

                case EditingModes.OuterRadius:
                    DrawSpiralDifferOuterRadius(graphics, m_lengthAction.AcquiredLength);
                    break;

                case EditingModes.InnerRadius:
                    DrawSpiralDifferInnerRadius(graphics, m_lengthAction.AcquiredLength);
                    break;

                case EditingModes.Pitch:
                    DrawSpiralDifferPitch(graphics, m_lengthAction.AcquiredLength);
                    break;

                case EditingModes.CenterPoint:
                    DrawSpiralMovingCenterPoint(graphics, m_pointAction.AcquiredPoint);
                    break;

                case EditingModes.Moving:
                    DrawSpiral(graphics);
                    break;

                // Idle view: the shape, its dashed bounding square, all handles, the rotation
                // handles and the shape boundary.
                case EditingModes.None:
                    graphics.DrawShapes(m_spiral);
                    graphics.EnableDashMode();
                    IxtadorPoint[] vertices = GetRectangle(m_spiral).Vertices.ToArray();

                    DrawRectangle(
                        graphics,
                        vertices[0],
                        vertices[1],
                        vertices[2],
                        vertices[3]);
                    graphics.DisableDashMode();

                    DrawSpiralHotspot(
                        graphics,
                        vertices,
                        SpiralUtil.GetStartPoint(m_spiral),
                        SpiralUtil.GetEndPoint(m_spiral),
                        PitchPoint,
                        m_spiral.CenterPoint);

                    DrawRotationSupportedHotspots(graphics, true);
                    DrawEditingShapeBoundary(graphics, m_spiral);
                    break;

                // After a committed rotation, only the rotation handles are drawn. Rotation itself
                // has no case here, so this method draws nothing during a rotation drag.
                case EditingModes.Wait:
                    DrawRotationSupportedHotspots(graphics, false);
                    break;
            }
        }

        /// <summary>
        /// Preview for a multi-selection drag. The first selected hotspot id is cast back to an
        /// EditingModes value, and the matching corner or the center is moved by (dx, dy) and
        /// passed to the same drawing code as a single-handle drag.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IxtadorPoint[] verticies = GetRectangle(m_spiral).Vertices.ToArray();

            var dmp = new IxtadorPoint();

            if (verticies.Length >= 4)
            {
                EditingModes multipleEditingMode = EditingModes.None;

                int index = 0;

                if (SelectedHotspots.Count > index)
                {
                    // m_newSpiral is recloned only when a hotspot is selected; with no selection,
                    // none of the branches below runs.
                    multipleEditingMode = (EditingModes)SelectedHotspots[index].HotspotId;
                    m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                }

                if ((int)multipleEditingMode == (int)EditingModes.UpperRightCorner)
                {
                    // Corner ids map back to GetRectangle indices: upper-right is 2, upper-left 3,
                    // lower-left 0 and lower-right 1.
                    dmp.Copy(verticies[2]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    DrawSpiralMovingUpperRightCorner(graphics, dmp);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.UpperLeftCorner)
                {
                    dmp.Copy(verticies[3]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    DrawSpiralMovingUpperLeftCorner(graphics, dmp);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.LowerLeftCorner)
                {
                    dmp.Copy(verticies[0]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    DrawSpiralMovingLowerLeftCorner(graphics, dmp);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.LowerRightCorner)
                {
                    dmp.Copy(verticies[1]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    DrawSpiralMovingLowerRightCorner(graphics, dmp);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.CenterPoint)
                {
                    dmp.Copy(m_spiral.CenterPoint.Clone());
                    dmp.X += dx;
                    dmp.Y += dy;
                    DrawSpiralMovingCenterPoint(graphics, dmp);
                }
            }
        }

        /// <summary>
        /// Highlights this spiral's one selected hotspot in the selected-hotspot color, at the
        /// vertex or center that matches its id.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int color = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float hotspotDistance = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            IxtadorPoint[] verticies = GetRectangle(m_spiral).Vertices.ToArray();

            if (verticies.Length >= 4)
            {
                EditingModes multipleEditingMode = EditingModes.None;

                int index = 0;

                if (SelectedHotspots.Count > index)
                {
                    multipleEditingMode = (EditingModes)SelectedHotspots[index].HotspotId;
                }

                if ((int)multipleEditingMode == (int)EditingModes.LowerLeftCorner)
                {
                    graphics.DrawEditableHotspot(verticies[0], hotspotDistance, color);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.LowerRightCorner)
                {
                    graphics.DrawEditableHotspot(verticies[1], hotspotDistance, color);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.UpperRightCorner)
                {
                    graphics.DrawEditableHotspot(verticies[2], hotspotDistance, color);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.UpperLeftCorner)
                {
                    graphics.DrawEditableHotspot(verticies[3], hotspotDistance, color);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.CenterPoint)
                {
                    graphics.DrawEditableHotspot(m_spiral.CenterPoint, hotspotDistance, color);
                }
            }
        }

        protected override void RotationCompleted(float rotationAngle)
        {
            // Wait keeps the rotation handles on screen until the next mouse down.
            m_editingMode = EditingModes.Wait;
            // The token is issued before the change and returned after the command is added, so
            // this rotation forms a single undo step.
            ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Resources.UndoRedoAction_ShapeRotation);
            // The before state is captured ahead of the rotation so that the undo command can
            // restore it.
            IxtadorShape beforeShapeChanged = m_spiral.Clone();

            m_spiral.Rotate(rotationAngle, RotationRefPoint);
            // The preview restarts from the rotated shape and the applied angle returns to zero,
            // so the next rotation drag starts from a clean state.
            m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
            m_rotationAngle = 0f;

            IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateView);
            PerformActionCompleted();

            // we need some event to mark the document dirty...
            IActionReceiver.ShapePropertyChanged(m_spiral);
            ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
            token.AddCommand(cmd);
            IActionReceiver.UndoRedoStack.ReturnToken(token);
        }
            
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int shapeColor = IActionReceiver.Environment.EditingShapeColor;
            // Rotates the preview only by the change since the last call. Angles of 10 and then 25
            // rotate it by 10 and then by 15, for a total of 25.
            m_newSpiral.Rotate(rotationAngle - m_rotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(shapeColor);
            graphics.DrawShapes(m_newSpiral);

            m_rotationAngle = rotationAngle;
        }

        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Used when the spiral rotates along with other selected shapes. The change is applied
            // at once, and its undo command goes into the caller's list instead of a token of its
            // own.
            if (IsShapeEditable(m_spiral))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape beforeShapeChanged = m_spiral.Clone();
                    m_spiral.Rotate(rotationAngle, rotationRefPoint);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
            }
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // Escape cancels the edit under way. In Rotation mode no sub-action is ended here. In
            // any other non-idle mode, each sub-action field that is set is terminated and
            // completion is reported, so both may run.
            if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                if (m_editingMode != EditingModes.None)
                {
                    switch (m_editingMode)
                    {
                        case EditingModes.Rotation:
                            break;

                        default:
                            if (m_pointAction != null)
                            {
                                m_pointAction.Terminate();
                                PerformActionCompleted(new ActionResultEventArgs(true));
                                keyEventArgs.Handled = true;
                            }

                            if (m_lengthAction != null)
                            {
                                m_lengthAction.Terminate();
                                PerformActionCompleted(new ActionResultEventArgs(true));
                                keyEventArgs.Handled = true;
                            }

                            break;
                    }
                }

                // Whatever the mode, Escape leaves the action idle, repaints the redraw layer and
                // restores the default cursor.
                m_editingMode = EditingModes.None;
                IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateRedrawLayer);
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
            else
            {
                // Any other key is passed to Nudge together with the spiral.
                bool isEvent = Nudge(keyEventArgs, m_spiral);
            }
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            IxtadorPoint[] hotspots;

            // New edits start only from the idle mode with the left button. The checks run in the
            // order rotation handle, edit handle, curve, so a handle lying on the curve is edited
            // rather than dragged.
            if (m_editingMode == EditingModes.None)
            {
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // For a shape that may not be edited, the event goes to the base class and the
                    // method returns before the Wait check below.
                    if (!IsShapeEditable(m_spiral))
                    {
                        base.MouseDown(mouseEventArgs);
                        return;
                    }

                    // Entering Rotation here only sets the mode. DrawRotation previews the
                    // rotation drag and RotationCompleted commits it.
                    if (CanRotate(mouseEventArgs))
                    {
                        m_editingMode = EditingModes.Rotation;
                         mouseEventArgs.Handled = true;
                    }
                    else if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        hotspots = GetRectangle(m_spiral).Vertices.ToArray();
                        AddSpiralHotspots(mouseEventArgs, hotspots);
                    }
                    else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        // A double-click opens the spiral property dialog modally. Its result is
                        // copied into m_spiral only on OK, under a single undo token, and Cancel
                        // still ends the action.
                        if (mouseEventArgs.Clicks == 2)
                        {
                            IxtadorShape beforeShapeChanged = m_spiral.Clone();
                            SpiralPropertyDialog dialog = (SpiralPropertyDialog)(IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.SpiralProperty));

                            dialog.SetSpiral(m_spiral, IActionReceiver, true);

                            bool? showDialog = WindowHelper.ShowDialog(new ShowDialogHostWindow(dialog));

                            if (((bool)showDialog))
                            {
                                ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Resources.UndoRedoToken_SpiralEditingAction_SpiralPropertyChange);
                                m_spiral.Copy(dialog.Spiral);
                                IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateView);

                                // we need some event to mark the document dirty...
                                IActionReceiver.ShapePropertyChanged(m_spiral);
                                PerformActionCompleted();
                                ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                                token.AddCommand(cmd);
                                IActionReceiver.UndoRedoStack.ReturnToken(token);
                            }
                            else
                            {
                                this.PerformActionCompleted();
                            }

                            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
                        }
                        else if ((Control.ModifierKeys & Keys.Control) == 0)
                        {
                            m_editingMode = EditingModes.Moving;
                            mStartPointBeforeMoving = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mEndPointBeforeMoving = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
                            mouseEventArgs.Handled = true;
                            IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateRedrawLayer);
                        }
                    }
                }
            }

            // A mouse down while waiting after a rotation returns the action to idle and is marked
            // handled. The base class still receives the event below.
            if (m_editingMode == EditingModes.Wait)
            {
                m_editingMode = EditingModes.None;
                mouseEventArgs.Handled = true;
            }

            base.MouseDown(mouseEventArgs);
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (m_editingMode == EditingModes.None && mouseEventArgs.Button == MouseButtons.None)
            {
                m_editingMode = EditingModes.None;
            }

            // During a body drag the preview is rebuilt from m_spiral and its center is shifted by
            // the total offset from the press point. A press at (2, 3) with the pointer at (7, 1)
            // shifts it by (5, -2), and the pointer position is stored for MouseUp.
            if (m_editingMode == EditingModes.Moving)
            {
                m_newSpiral.Copy(m_spiral);
                var dx = mouseEventArgs.X - mStartPointBeforeMoving.X;
                var dy = mouseEventArgs.Y - mStartPointBeforeMoving.Y;
                m_newSpiral.CenterPoint.Move(dx,dy);
                mEndPointBeforeMoving.Copy(mouseEventArgs.X, mouseEventArgs.Y);
            }

            // The rotate cursor shows while rotating. It also shows while idle when editing is
            // allowed and the pointer is over the curve but not over a handle.
            if (m_editingMode == EditingModes.Rotation || (m_editingMode == EditingModes.None &&
                IActionReceiver.Environment.AllowEditing &&
                OnShape(mouseEventArgs.X, mouseEventArgs.Y) &&
                !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)))
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Rotate);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }

            // Every move is marked handled and repaints the redraw layer, whatever the mode.
            mouseEventArgs.Handled = true;
            IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateRedrawLayer);
        }

        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // Commits a body drag using the last MouseMove position rather than this event's
            // position. With no movement, no undo entry is made and the action does not report
            // completion.
            if (m_editingMode == EditingModes.Moving)
            {
                m_editingMode = EditingModes.None;

                var moveX = mEndPointBeforeMoving.X - mStartPointBeforeMoving.X;
                var moveY = mEndPointBeforeMoving.Y - mStartPointBeforeMoving.Y;
                if (moveX != 0.0F || moveY != 0.0F)
                {
                    // Snapshot taken before the move for the undo command, which the token groups
                    // as one step.
                    var beforeShapeChanged = m_spiral.Clone();
                    var token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Resources.UndoRedoToken_SpiralEditingAction_SpiralMove);
                    m_spiral.Move(moveX, moveY);
                    IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateView);
                    PerformActionCompleted();

                    // we need some event to mark the document dirty...
                    IActionReceiver.ShapePropertyChanged(m_spiral);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    token.AddCommand(cmd);
                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            base.MouseWheel(mouseEventArgs);
        }

        /// <summary>
        /// Commits a multi-selection drag of this spiral's one selected hotspot, moving it by (dx,
        /// dy) through the same change methods as a single-handle drag. Each branch adds an undo
        /// command to the caller's list, compared against the snapshot taken before any change.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorPoint[] verticies = GetRectangle(m_spiral).Vertices.ToArray();

            var dmp = new IxtadorPoint();

            if (verticies.Length >= 4)
            {
                EditingModes multipleEditingMode = EditingModes.None;

                int index = 0;

                if (SelectedHotspots.Count > index)
                {
                    multipleEditingMode = (EditingModes)SelectedHotspots[index].HotspotId;
                }

                IxtadorShape beforeShapeChanged = m_spiral.Clone();

                if ((int)multipleEditingMode == (int)EditingModes.UpperRightCorner)
                {
                    dmp.Copy(verticies[2]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    ChangeUpperRightCornerOf(dmp);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.UpperLeftCorner)
                {
                    dmp.Copy(verticies[3]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    ChangeUpperLeftCornerOf(dmp);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.LowerLeftCorner)
                {
                    dmp.Copy(verticies[0]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    ChangeLowerLeftCornerOf(dmp);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.LowerRightCorner)
                {
                    dmp.Copy(verticies[1]);
                    dmp.X += dx;
                    dmp.Y += dy;
                    ChangeLowerRightCornerOf(dmp);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
                else if ((int)multipleEditingMode == (int)EditingModes.CenterPoint)
                {
                    // The center moves in X and Y only; its Z is kept from the copy.
                    IxtadorPoint center = new IxtadorPoint();
                    center.Copy(m_spiral.CenterPoint);
                    center.X += dx;
                    center.Y += dy;
                    ChangeCenterPointOf(center);
                    ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                    undoCommands.Add(cmd);
                }
            }
        }

        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Moves the whole spiral when it is dragged with other shapes. A spiral that may not
            // be edited is left alone and adds no command.
            if (IsShapeEditable(m_spiral))
            {
                IxtadorShape beforeShapeChanged = m_spiral.Clone();
                m_spiral.Move(dx, dy);
                ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                undoCommands.Add(cmd);
            }
        }

        /// <summary>
        /// Hit test for every handle the idle view draws: the offset start arrow, the end, the
        /// pitch handle, the center and the four corners. It only reports whether any handle lies
        /// under (x, y) and does not choose one.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool isHotspot = false;

            // Also refreshes the cached corners in m_hotspots.
            m_hotspots = GetRectangle(m_spiral).Vertices.ToArray();
            IxtadorPoint center = m_spiral.CenterPoint.Clone();
            IxtadorPoint start = SpiralUtil.GetStartPoint(m_spiral);
            IxtadorPoint end = SpiralUtil.GetEndPoint(m_spiral);
            IxtadorPoint startPointWithOffset = start.Clone();
            float hotspotDistance = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            // The hit test here offsets the start handle by one hotspot size, as drawing and
            // AddSpiralHotspots do.
            double spiralStartXOffset = Math.Cos(center.DirectionAngleTo(start)) * hotspotDistance;
            double spiralStartYOffset = Math.Sin(center.DirectionAngleTo(start)) * hotspotDistance;
            startPointWithOffset.Move((float)spiralStartXOffset, (float)spiralStartYOffset);

            if (OnHotspot(x, y, startPointWithOffset))
            {
                isHotspot = true;
            }

            if (OnHotspot(x, y, end))
            {
                isHotspot = true;
            }

            if (OnHotspot(x, y, PitchPoint))
            {
                isHotspot = true;
            }

            if (OnHotspot(x, y, m_spiral.CenterPoint))
            {
                isHotspot = true;
            }

            for (int i = 0; i < m_hotspots.Length; i += 1)
            {
                if (OnHotspot(x, y, m_hotspots[i]))
                {
                    isHotspot = true;
                    break;
                }
            }

            return isHotspot;
        }

        public override bool OnShape(float x, float y)
        {
            // Counts as a hit when the nearest point of the spiral lies within half the selection
            // distance, converted from pixels to drawing units. For example, a 6-pixel selection
            // distance accepts points up to 3 pixels' worth away.
            if (m_spiral.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <=
                IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance) / 2)
            {
                return true;
            }

            return false;
        }

        public override void Terminate()
        {
            // Ends any running sub-action unless the mode is Rotation, Wait or None. In every case
            // the action then returns to idle and reports completion.
            if (m_editingMode != EditingModes.Wait && m_editingMode != EditingModes.None)
            {
                switch (m_editingMode)
                {
                    case EditingModes.Rotation:
                        break;

                    default:
                        if (m_pointAction != null)
                        {
                            m_pointAction.Terminate();
                        }

                        if (m_lengthAction != null)
                        {
                            m_lengthAction.Terminate();
                        }

                        break;
                }
            }

            m_editingMode = EditingModes.None;

            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            PerformActionCompleted(new ActionResultEventArgs(false, true));
        }

        /// <summary>
        /// Works like AddHotspotsSelections, but calls ToggleHotspot for the hit instead of
        /// AddHotspot, and applies the same trim to a single selected entry.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool isHotspotSelected = false;
            IxtadorPoint[] hotspots;

            if(IsShapeEditable(m_spiral)) 
            {
                hotspots = GetRectangle(m_spiral).Vertices.ToArray();
                if (OnHotspot(x, y, m_spiral.CenterPoint))
                {
                    ToggleHotspot((int)EditingModes.CenterPoint);
                    isHotspotSelected = true;
                }

                for (int i = 0; i < hotspots.Length; i += 1)
                {
                    if (OnHotspot(x, y, hotspots[i]))
                    {
                        switch (i)
                        {
                            case 0: ToggleHotspot((int)EditingModes.LowerLeftCorner);
                                break;
                            case 1: ToggleHotspot((int)EditingModes.LowerRightCorner);
                                break;
                            case 2: ToggleHotspot((int)EditingModes.UpperRightCorner);
                                break;
                            case 3: ToggleHotspot((int)EditingModes.UpperLeftCorner);
                                break;
                        }

                        isHotspotSelected = true;
                        break;
                    }
                }

                while (SelectedHotspotCount > 1)
                {
                    SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                }
            }

            if (isHotspotSelected)
            {
                m_newSpiral = (IxtadorSpiral)m_spiral.Clone();
            }

            return isHotspotSelected;
        }

        private void PointGettingActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The acquired point is taken through Clone2D, and the sub-action is removed from the
            // receiver before any change, whether or not it was cancelled.
            IxtadorPoint selectedPoint = m_pointAction.AcquiredPoint.Clone2D();
            IActionReceiver.RemoveAction(m_pointAction);
            bool isGotValue = false;
            IxtadorShape beforeShapeChanged = m_spiral.Clone();

            // A cancelled point action changes nothing and creates no undo token.
            if (!e.TerminationOccurred)
            {
                ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Resources.UndoRedoToken_SpiralEditingAction_SpiralPropertyChange);
                // Only the center and corner modes apply a value here. Every change method shown
                // returns true, so the retry branch runs only when the mode matches none of these
                // cases.
                switch (m_editingMode)
                {
                    case EditingModes.CenterPoint:
                        isGotValue = ChangeCenterPointOf(selectedPoint);
                        break;
                    case EditingModes.UpperRightCorner:
                        isGotValue = ChangeUpperRightCornerOf(selectedPoint);
                        break;
                    case EditingModes.UpperLeftCorner:
                        isGotValue = ChangeUpperLeftCornerOf(selectedPoint);
                        break;
                    case EditingModes.LowerLeftCorner:
                        isGotValue = ChangeLowerLeftCornerOf(selectedPoint);
                        break;
                    case EditingModes.LowerRightCorner:
                        isGotValue = ChangeLowerRightCornerOf(selectedPoint);
                        break;
                }

                if (!isGotValue)
                {
                    m_pointAction = IActionReceiver.CreatePointGettingAction();
                    m_pointAction.ActionCompleted += PointGettingActionCompleted;
                    IActionReceiver.PushAction(m_pointAction);
                    m_pointAction.Initialize(IActionReceiver);
                    m_pointAction.AcquiredPoint.Copy(m_pointAction.AcquiredPoint);
                }
                else
                {
                    m_editingMode = EditingModes.None;
                    IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateView);
                    PerformActionCompleted(new ActionResultEventArgs(false, true));

                    // we need some event to mark the document dirty...
                    IActionReceiver.ShapePropertyChanged(m_spiral);
                }

                // The undo command is added whether or not the shape changed, comparing the
                // snapshot taken before the switch with m_spiral.
                ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                token.AddCommand(cmd);
                IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        private void LengthGettingActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The length is read before the sub-action is removed from the receiver.
            float selectedLength = m_lengthAction.AcquiredLength;

            IActionReceiver.RemoveAction(m_lengthAction);

            bool isGotValue = false;
            IxtadorShape beforeShapeChanged = m_spiral.Clone();

            if (!e.TerminationOccurred)
            {
                ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, Resources.UndoRedoToken_SpiralEditingAction_SpiralPropertyChange);
                // Passes the length to the radius or pitch change. As with points, the retry
                // branch runs only for a mode outside these three.
                switch (m_editingMode)
                {
                    case EditingModes.InnerRadius:
                        isGotValue = ChangeInnerRadiusOf(selectedLength);
                        break;
                    case EditingModes.OuterRadius:
                        isGotValue = ChangeOuterRadiusOf(selectedLength);
                        break;
                    case EditingModes.Pitch:
                        isGotValue = ChangePitchOf(selectedLength);
                        break;
                }

                if (!isGotValue)
                {
                    m_lengthAction = IActionReceiver.CreateLengthGettingAction();
                    m_lengthAction.ActionCompleted += LengthGettingActionCompleted;
                    IActionReceiver.PushAction(m_lengthAction);
                    // The retry uses the one-argument Initialize, without the center or the
                    // validation delegate that AddSpiralHotspots passes.
                    m_lengthAction.Initialize(IActionReceiver);
                }
                else
                {
                    m_editingMode = EditingModes.None;

                    IActionReceiver.InvalidateView(InvalidateViewLevels.InvalidateView);
                    PerformActionCompleted(new ActionResultEventArgs(false, true));

                    // we need some event to mark the document dirty...
                    IActionReceiver.ShapePropertyChanged(m_spiral);
                }

                ICommand cmd = CreateShapePropertyChangedCmd(beforeShapeChanged, m_spiral);
                token.AddCommand(cmd);
                IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        private void Action_LengthValidationOfSpiralEditingAction(object sender, LengthValidationEventArgs e)
        {
            // Decides, for each candidate length, whether the length action may accept it,
            // according to the handle being dragged. Other modes leave LengthIsValid as it
            // arrives.
            switch (m_editingMode)
            {
                case EditingModes.InnerRadius:
                    // The inner radius must stay strictly below the current outer radius: with an
                    // outer radius of 20, a length of 19.9 passes and 20 fails.
                    if (e.Length < m_spiral.OuterRadius)
                    {
                        e.LengthIsValid = true;
                    }
                    else
                    {
                        e.LengthIsValid = false;
                    }

                    break;
                case EditingModes.OuterRadius:
                    // Outer radius 始终大于 inner radius。在上一操作中，上一个弹窗需要点击 ok 才能退出弹窗，所以确定下一种情况是安全的。
                    if (e.Length > m_spiral.InnerRadius && e.Length / m_spiral.Pitch <= MAX_TURNS)
                    {
                        e.LengthIsValid = true;
                    }
                    else
                    {
                        e.LengthIsValid = false;
                    }

                    break;
                case EditingModes.Pitch:
                    // The pitch may not exceed the outer radius, nor be so small that the outer
                    // radius divided by it exceeds MAX_TURNS. With an outer radius of 50 the
                    // accepted range is 0.005 to 50, and a length of 0 gives an infinite ratio and
                    // fails.
                    if (e.Length <= m_spiral.OuterRadius &&
                        m_spiral.OuterRadius / e.Length <= MAX_TURNS)
                    {
                        e.LengthIsValid = true;
                    }
                    else
                    {
                        e.LengthIsValid = false;
                    }

                    break;
            }
        }

        public override void Initialize(IActionReceiver actReceiver)
        {
            // The base initialization runs first, and the values below are read through the
            // receiver afterwards.
            base.Initialize(actReceiver);
            // Refreshes the corner cache and returns to idle each time the action is initialized.
            m_hotspots = GetRectangle(m_spiral).Vertices.ToArray();
            m_editingMode = EditingModes.None;

            // Derives m_pitchLimit from the project's XFactor. For an XFactor of 32.7, r1 = 400,
            // r2 = 400 / 2 / π ≈ 63.66, and r2 / 20 · 2 · 0.625 ≈ 3.98 inches, which is then
            // converted into the document's units.
            float r1 = (mViewInfo.ScanProject.ProjectSettings.XFactor - 12.7f) * 20f;
            var r2 = r1 / 2 / Math.PI;
            m_pitchLimit = (float)Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, IActionReceiver.Document.Units, (float)(r2 / 20f * 2 * 0.625d));

            // MaxPitch is the environment's on-screen maximum value divided by 4096, so a maximum
            // of 40960 gives 10.
            MaxPitch = actReceiver.Environment.OnscreenValueBoxesMaxValue / 4096;
        }
    }
}
