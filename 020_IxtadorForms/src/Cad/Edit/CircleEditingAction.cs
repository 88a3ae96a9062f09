/*
 * Edits one elliptical arc on the canvas through five hotspots: the centre and the points one
 * radius above, below, left and right of it. The arc can also be dragged by its curve and rotated
 * about its bounding-box centre. A left click on a hotspot sets hotspotType and pushes a
 * point-getting action. When that action completes, GetPointCompletedHandler either moves the
 * centre to the picked point or sets the radius to the centre-to-point distance, then records one
 * undo command under a token. A drag stores start and current points in MouseDown and MouseMove
 * and commits the move in MouseUp. The multi-selection methods turn the selected hotspot ids into
 * previews and into moves that add undo commands to a list the caller supplies.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// 椭圆圆弧几何图元编辑器类。
    /// </summary>
    public class CircleEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// 椭圆圆弧编辑类型枚举。
        /// </summary>
        enum EditType
        {
            /// <summary>
            /// Values 1 to 32 are single bits, so DrawMultipleEditing and
            /// DrawMultipleSelectedHotspots can OR selected hotspot ids into one mask and test each
            /// bit; NONE, the zero value, means no edit is in progress.
            /// </summary>
            NONE             = 0,
            /// <summary>
            /// The hotspot ids kept in SelectedHotspots are these values cast to int, so
            /// renumbering them changes which point a stored id refers to.
            /// </summary>
            MOVECENTRE       = 1,
            MOVETOP          = 2,
            MOVEBOTTOM       = 4,
            MOVELEFT         = 8,
            MOVERIGHT        = 16,
            MOVESHAPE        = 32,
            /// <summary>
            /// State after a hotspot edit or rotation completes; Draw paints it like NONE, and
            /// MouseDown resets it to NONE only for a click that is not a left click on an editable
            /// shape.
            /// </summary>
            HOVERROTATESHAPE = 64,
            /// <summary>
            /// 65 equals HOVERROTATESHAPE | MOVECENTRE, so it is not a single bit; hotspotType is
            /// compared with it only by equality.
            /// </summary>
            ROTATESHAPE      = 65
        };

        //椭圆弧编辑的类型。
        EditType                 hotspotType;
        
        //椭圆型的编辑对象。
        IxtadorEllipticalArc         editingCircle;

        //IxtadorPointGettingAction类型的编辑器。
        PointGettingAction       pointGettingAction;
        
        //椭圆型编辑开始时的位置。
        IxtadorPoint                 startingPoint;
        //椭圆型编辑当前的位置。
        IxtadorPoint                 currentPoint;

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CircleEditingAction()
        {
            // Starts idle; editingCircle stays null until the other constructor or the
            // EditingCircle setter assigns it, and the drawing, hit-test and editing members
            // dereference it without a null check.
            hotspotType = EditType.NONE;
        }

        /// <summary>
        /// 构造函数。
        /// </summary>
        public CircleEditingAction(IxtadorEllipticalArc circle) : this()
        {
            // Chains to the parameterless constructor first, so hotspotType is already NONE when
            // the arc is stored.
            editingCircle = circle;
        }
        
        /// <summary>
        /// 获取或者设置椭圆圆弧编辑对象。
        /// </summary>   
        public IxtadorEllipticalArc EditingCircle
        {
            get
            {
                return editingCircle;
            }
            set
            {
                // Assigning a new arc leaves hotspotType and pointGettingAction unchanged, so an
                // edit already in progress would carry on against the new arc.
                editingCircle = value;
            }
        }

        /// <summary>
        /// 获取旋转基准点在绘制空间中的坐标。
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                // The pivot is the centre of the rectangle that Boundary fills for the arc, not
                // the arc's Center, and for a partial arc the two need not coincide.
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingCircle.Boundary(bounds);
                return bounds.Center.ToIxtadorPoint();
            }
        }

        /// <summary>
        /// 获取旋转控制点在绘制空间中的坐标。
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                // Returns the same bounding-box centre as RotationRefPoint, so for this shape the
                // rotation control point and the pivot are the same point.
                IxtadorRectangle bounds = new IxtadorRectangle();
                editingCircle.Boundary(bounds);
                return bounds.Center.ToIxtadorPoint();
            }
        }

        /// <summary>
        /// 获取图元是否可以旋转。
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                // Always true, so the ShapeRotatable check in RotateShape never blocks a rotation
                // of this shape.
                return true;
            }
        }

        /// <summary>
        /// 点获取完成时的响应函数。
        /// </summary>
        /// <param name="sender">事件发出者。</param>
        /// <param name="e">事件参数。</param>
        private void GetPointCompletedHandler(object sender, ActionResultEventArgs e)
        {
            // The point-getting action is removed first, on both the completed and the cancelled
            // path.
            IActionReceiver.RemoveAction(pointGettingAction);
        
            // The snapshot is taken before any change, so CreateShapePropertyChangedCmd can pair
            // the old state with the edited arc for undo.
            IxtadorShape oldEntity = editingCircle.Clone();
            
            // A cancelled pick leaves the arc and hotspotType as they are and starts no new pick.
            if (!e.Cancelled)
            {
                bool needUpdate = false;
                ActionToken token = null;

                // A centre edit moves the whole arc by the offset from its centre to the picked
                // point, which keeps radius and angles. For example, centre (2, 3) and pick (5, 7)
                // give Move(3, 4).
                if (hotspotType ==  EditType.MOVECENTRE)
                {
                    token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, "MOVE_ELLIPTICALARC_CENTRE");
                    editingCircle.Move(pointGettingAction.AcquiredPoint.X - editingCircle.Center.X, pointGettingAction.AcquiredPoint.Y - editingCircle.Center.Y);
                    needUpdate = true;
                }
                else
                {
                    // Every other hotspot (top, bottom, left or right) sets the radius to the
                    // distance from the centre to the pick, wherever the pick lies. For example,
                    // centre (0, 0) and pick (3, 4) give radius 5.
                    float endRadius = editingCircle.Center.DistanceTo(pointGettingAction.AcquiredPoint);
                    // A pick exactly on the centre would give radius 0. It is ignored and no token
                    // is issued, so control falls through to the re-pick below.
                    if (endRadius != 0)
                    {
                        token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, "MOVE_ELLIPTICALARC_CENTRE");
                        editingCircle.Radius = endRadius;
                        needUpdate = true;
                    }
                }
                
                // Only a committed change notifies the receiver, records undo and moves the state
                // to HOVERROTATESHAPE. The return then skips the re-pick.
                if (needUpdate && token != null)
                {
                    editingCircle.InvalidateShape();
                    IActionReceiver.ShapePropertyChanged(editingCircle);
                    // The command pairs the pre-edit clone with the now-edited arc and goes into
                    // the token before ReturnToken hands the token back to the undo stack.
                    ICommand activeCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
                    token.AddCommand(activeCommand);
                    IActionReceiver.UndoRedoStack.ReturnToken(token);
                    hotspotType = EditType.HOVERROTATESHAPE;
                    IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    return;
                }

                // This is reached only for a zero-radius pick. A fresh point-getting action is
                // pushed with this handler attached, so the user picks again while hotspotType
                // keeps its hotspot value.
                pointGettingAction = IActionReceiver.CreatePointGettingAction();
                pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                IActionReceiver.PushAction(pointGettingAction);
                pointGettingAction.Initialize(IActionReceiver);
            }
        }

        /// <summary>
        /// 绘制椭圆旋转线的函数。
        /// </summary>
        /// <param name="graphics">椭圆绘线图形对象。</param>
        void DrawCircleRotateLine(IShapeDraw graphics)
        {
            // Draws a two-stroke arrowhead just past the arc's end angle. Draw calls it in the
            // idle and hover states.
            int brushID = IActionReceiver.Environment.EditableHotspotColor;
            // Hotspot size in drawing units divided by the radius is the angle in radians that
            // spans that arc length, here scaled by 1.8. A size of 0.5 and radius 10 give 0.05 ×
            // 1.8 = 0.09 rad; a zero radius makes it infinite in float arithmetic.
            float d = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize) / editingCircle.Radius * 1.8f;
            
            // The end angle is taken as StartAngle + SweepAngle, and d is added, or subtracted
            // when EndAngle is negative. (px, py) is that angle on a circle of the arc's radius
            // around Center, without RatioMinorMajor or AxisAngle.
            float e = editingCircle.EndAngle < 0 ? (editingCircle.StartAngle + editingCircle.SweepAngle - d) : (editingCircle.StartAngle + editingCircle.SweepAngle + d);
            float px = (float)(editingCircle.Center.X + editingCircle.Radius * Math.Cos(e));
            float py = (float)(editingCircle.Center.Y + editingCircle.Radius * Math.Sin(e));
            
            // 1.5707964 is π/2 as a float. Turning by a quarter turn aligns the arrowhead with the
            // tangent at the tip, with the direction again chosen by the sign of EndAngle.
            e = editingCircle.EndAngle < 0 ? (e - 1.5707964f) : (e + 1.5707964f);
            float ee = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            
            // Each wing point starts one hotspot size left of the tip and half a size above or
            // below it, then is rotated about the tip by e. At e = 0 the wings sit at (px - ee, py
            // ± ee/2).
            IxtadorPoint p1 = new IxtadorPoint(px - ee, py + ee / 2);
            IxtadorPoint pivot = new IxtadorPoint(px, py);
            p1.Rotate(e, pivot);
            
            IxtadorPoint p2 = new IxtadorPoint(px - ee, py - ee / 2);
            p2.Rotate(e, pivot);

            graphics.SetDrawingColor(brushID);
            // pw is one screen pixel in drawing units. The strokes use two pixels, and the
            // thickness is set back to one pixel afterwards so that later drawing is not
            // thickened.
            float pw = IActionReceiver.DistanceToReal(1);
            graphics.SetLineThickness(2 * pw);
            
            graphics.DrawLine(p1, pivot);
            graphics.DrawLine(p2, pivot);

            graphics.SetLineThickness(pw);
        }

        /// <summary>
        /// 多元素编辑修改椭圆位置。
        /// </summary>
        /// <param name="dx">x方向偏移量。</param>
        /// <param name="dy">y方向偏移量。</param>
        /// <returns>如果修改了图元则返回真，否则返回假。</returns>
        private bool MoveEditingCircle(float dx, float dy)
        {
            // Returns false with no change when the shape is not editable or none of the five move
            // hotspots is selected.
            bool needUpdate = false;

            if (IsShapeEditable(editingCircle))
            {
                bool toCentre = false;
                bool toTop = false;
                bool toBottom = false;
                bool toLeft = false;
                bool toRight = false;

                // Records which hotspots are selected; ids that are not one of the five move
                // values fall through the switch and are ignored.
                for (int i = 0; i < SelectedHotspots.Count; ++i)
                {
                    switch ((EditType)SelectedHotspots[i].HotspotId)
                    {
                        case EditType.MOVECENTRE:
                            toCentre = true;
                            break;

                        case EditType.MOVETOP:
                            toTop = true;
                            break;

                        case EditType.MOVEBOTTOM:
                            toBottom = true;
                            break;

                        case EditType.MOVELEFT:
                            toLeft = true;
                            break;

                        case EditType.MOVERIGHT:
                            toRight = true;
                            break;
                    }
                }

                IxtadorPoint temp = new IxtadorPoint();
                // A selected centre takes precedence: only the centre point moves, and any
                // selected radius hotspots are not applied.
                if (toCentre)
                {
                    needUpdate = true;
                    editingCircle.Center.Move(dx, dy);
                }
                else
                {
                    // The moved hotspot's distance from the fixed centre becomes the new radius.
                    // For radius 10, moving the top hotspot by (0, 2) gives 12, and by (6, -2)
                    // gives √(36 + 64) = 10. Several selected radius hotspots apply in turn, each
                    // starting from the radius the previous one produced.
                    if (toTop)
                    {
                        temp.MoveTo(editingCircle.Center.X + dx, editingCircle.Center.Y + editingCircle.Radius + dy);
                        editingCircle.Radius = editingCircle.Center.DistanceTo(temp);
                        needUpdate = true;
                    }
                    // The bottom hotspot sits at Center.Y - Radius, so here dy = -2 grows radius
                    // 10 to 12, the opposite sign from the top hotspot.
                    if (toBottom)
                    {
                        temp.MoveTo(editingCircle.Center.X + dx, editingCircle.Center.Y - editingCircle.Radius + dy);
                        editingCircle.Radius = editingCircle.Center.DistanceTo(temp);
                        needUpdate = true;
                    }

                    if (toLeft)
                    {
                        temp.MoveTo(editingCircle.Center.X - editingCircle.Radius + dx, editingCircle.Center.Y + dy);
                        editingCircle.Radius = editingCircle.Center.DistanceTo(temp);
                        needUpdate = true;
                    }
                    if (toRight)
                    {
                        temp.MoveTo(editingCircle.Center.X + editingCircle.Radius + dx, editingCircle.Center.Y + dy);
                        editingCircle.Radius = editingCircle.Center.DistanceTo(temp);
                        needUpdate = true;
                    }
                }
            }

            return needUpdate;
        }
        
        /// <summary>
        /// 多元素编辑修改椭圆的位置。
        /// </summary>
        /// <param name="dx">x轴方向的移动距离。</param>
        /// <param name="dy">y轴方向的移动距离。</param>
        /// <param name="undoCommands">撤销命令列表。</param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            // The clone is taken before MoveEditingCircle changes the arc, and a command is added
            // only when something changed. The caller's list therefore gets at most one entry from
            // this shape per call.
            IxtadorShape oldEntity = editingCircle.Clone();
            
            if (MoveEditingCircle(dx, dy))
            {
                ICommand editingCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
                undoCommands.Add(editingCommand);
            }
        }

        /// <summary>
        /// 多元素编辑修改椭圆的位置。
        /// </summary>
        /// <param name="dx">x轴方向的移动距离。</param>
        /// <param name="dy">y轴方向的移动距离。</param>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            // Applies the same change as the overload above but produces no undo command.
            bool needUpdate = MoveEditingCircle(dx, dy);
        }
        
        /// <summary>
        /// 多元素编辑中选择操作点的函数。
        /// </summary>
        /// <param name="x">鼠标点击点的x坐标。</param>
        /// <param name="y">鼠标点击点的y坐标。</param>
        /// <returns>表示是否操作了图元编辑操作点。</returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            // Every hotspot under the point is toggled, not only the first one. When the radius is
            // smaller than the hotspot size, several hotspots can flip at once.
            bool toggled = false;

            if (IsShapeEditable(editingCircle))
            {
                if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y)))
                {
                    ToggleHotspot((int)EditType.MOVECENTRE);
                    toggled = true;
                }

                if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius)))
                {
                    ToggleHotspot((int)EditType.MOVETOP);
                    toggled = true;
                }
                if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius)))
                {
                    ToggleHotspot((int)EditType.MOVEBOTTOM);
                    toggled = true;
                }
                if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y)))
                {
                    ToggleHotspot((int)EditType.MOVELEFT);
                    toggled = true;
                }
                if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y)))
                {
                    ToggleHotspot((int)EditType.MOVERIGHT);
                    toggled = true;
                }

                // Entries are removed from the end of SelectedHotspots until SelectedHotspotCount
                // is at most one, so the entry at index 0 is the one kept.
                while (SelectedHotspotCount > 1)
                {
                    SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                }
            }

            return toggled;
        }

        /// <summary>
        /// 多元素编辑中组合操作点的函数。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标响应事件参数。</param>
        /// <returns>表示是否操作了图元编辑操作点。</returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            bool toggled = false;
            if (IsShapeEditable(editingCircle))
            {
                // With nothing selected, the first hotspot hit in the order centre, top, bottom,
                // left, right is added, so when hotspots overlap the earlier one wins.
                if (SelectedHotspots.Count == 0)
                {
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, editingCircle.Center))
                    {
                        AddHotspot((int)EditType.MOVECENTRE);
                        toggled = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius)))
                    {
                        AddHotspot((int)EditType.MOVETOP);
                        toggled = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius)))
                    {
                        AddHotspot((int)EditType.MOVEBOTTOM);
                        toggled = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y)))
                    {
                        AddHotspot((int)EditType.MOVELEFT);
                        toggled = true;
                    }
                    else if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y)))
                    {
                        AddHotspot((int)EditType.MOVERIGHT);
                        toggled = true;
                    }

                    while (SelectedHotspotCount > 1)
                    {
                        SelectedHotspots.RemoveAt(SelectedHotspots.Count - 1);
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    // With one hotspot already selected, nothing is added. The result is true only
                    // when the click lands on that same hotspot. With two or more selected,
                    // neither branch runs and the result is false.
                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y)))
                    {
                        if (SelectedHotspots[0].HotspotId == (int)EditType.MOVECENTRE)
                        {
                            toggled = true;
                        }
                    }

                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius)))
                    {
                        if (SelectedHotspots[0].HotspotId == (int)EditType.MOVETOP)
                        {
                            toggled = true;
                        }
                    }

                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius)))
                    {
                        if (SelectedHotspots[0].HotspotId == (int)EditType.MOVEBOTTOM)
                        {
                            toggled = true;
                        }
                    }

                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y)))
                    {
                        if (SelectedHotspots[0].HotspotId == (int)EditType.MOVELEFT)
                        {
                            toggled = true;
                        }
                    }

                    if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, new IxtadorPoint(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y)))
                    {
                        if (SelectedHotspots[0].HotspotId == (int)EditType.MOVERIGHT)
                        {
                            toggled = true;
                        }
                    }
                }
            }

            return toggled;
        }

        /// <summary>
        /// 绘制多元素编辑状态下图形对象的函数。
        /// </summary>
        /// <param name="graphics">绘图图形对象。</param>
        /// <param name="dx">x轴方向的移动距离。</param>
        /// <param name="dy">y轴方向的移动距离。</param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            // Paints a preview of the arc offset by (dx, dy) without changing it; the preview is a
            // full circle, not the arc segment.
            int penID = IActionReceiver.Environment.EditableHotspotColor;
            
            float hotspotSize = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            float circleX = editingCircle.Center.X;
            float circleY = editingCircle.Center.Y;
            float circleRadius = editingCircle.Radius;

            EditType editType = EditType.NONE;
            // OR-ing the selected ids gives one mask. MOVETOP (2) alone gives 2, while MOVETOP
            // with MOVELEFT gives 10, which matches none of the single-hotspot cases below.
            for (int i = 0; i < SelectedHotspots.Count; ++i)
            {
                editType |= (EditType)SelectedHotspots[i].HotspotId;
            }

            // With no hotspot selected, the circle and all five hotspots are drawn in place.
            if (editType == 0)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawCircle(circleX, circleY, circleRadius);

                graphics.DrawHotspot(circleX, circleY, hotspotSize, penID);
                graphics.DrawHotspot(circleX, circleY + circleRadius, hotspotSize, penID);
                graphics.DrawHotspot(circleX, circleY - circleRadius, hotspotSize, penID);
                graphics.DrawHotspot(circleX - circleRadius, circleY, hotspotSize, penID);
                graphics.DrawHotspot(circleX + circleRadius, circleY, hotspotSize, penID);
            }
            else
            {
                IxtadorPoint p = new IxtadorPoint();
                // Only an exact single-hotspot mask changes the preview; a mixed mask matches no
                // branch, and the circle is drawn unchanged.
                if (editType == EditType.MOVECENTRE)
                {
                    circleX += dx;
                    circleY += dy;
                }
                else
                {
                    bool toRadius = false;
                    if (editType == EditType.MOVETOP)
                    {
                        // The moved hotspot's distance from the unmoved centre becomes the preview
                        // radius, the same rule MoveEditingCircle commits.
                        p.MoveTo(editingCircle.Center.X + dx, editingCircle.Center.Y + editingCircle.Radius + dy);
                        toRadius = true;
                    }
                    else if (editType == EditType.MOVEBOTTOM)
                    {
                        p.MoveTo(editingCircle.Center.X + dx, editingCircle.Center.Y - editingCircle.Radius + dy);
                        toRadius = true;
                    }
                    else if (editType == EditType.MOVELEFT)
                    {
                        p.MoveTo(editingCircle.Center.X - editingCircle.Radius + dx, editingCircle.Center.Y + dy);
                        toRadius = true;
                    }
                    else if (editType == EditType.MOVERIGHT)
                    {
                        p.MoveTo(editingCircle.Center.X + editingCircle.Radius + dx, editingCircle.Center.Y + dy);
                        toRadius = true;
                    }
                    if (toRadius)
                    {
                        circleRadius = editingCircle.Center.DistanceTo(p);
                    }
                }

                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawCircle(circleX, circleY, circleRadius);

                // Hotspots stay at the arc's current positions while the preview circle shows the
                // moved result.
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y, hotspotSize, penID);
            }
        }

        /// <summary>
        /// 多元素编辑下，绘制被操作点的函数。
        /// </summary>
        /// <param name="graphics">绘图图形对象。</param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            // Overlays each selected hotspot in the selected colour. Unlike DrawMultipleEditing,
            // it tests each bit separately, so a mixed selection highlights every hotspot in it.
            int selectedPenID = IActionReceiver.Environment.EditingSelectedHotspotColor;
            float hotspotSize = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);

            EditType editType = EditType.NONE;
            for (int i = 0; i < SelectedHotspots.Count; ++i)
            {
                editType |= (EditType)SelectedHotspots[i].HotspotId;
            }

            if ((editType & EditType.MOVECENTRE) > 0)
            {
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y, hotspotSize, selectedPenID);
            }
            if ((editType & EditType.MOVETOP) > 0)
            {
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius, hotspotSize, selectedPenID);
            }
            if ((editType & EditType.MOVEBOTTOM) > 0)
            {
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius, hotspotSize, selectedPenID);
            }
            if ((editType & EditType.MOVELEFT) > 0)
            {
                graphics.DrawHotspot(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y, hotspotSize, selectedPenID);
            }
            if ((editType & EditType.MOVERIGHT) > 0)
            {
                graphics.DrawHotspot(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y, hotspotSize, selectedPenID);
            }
        }

        /// <summary>
        /// 判定某一点是否位于圆图元上的函数。
        /// </summary>
        /// <param name="x">判定点的x坐标。</param>
        /// <param name="y">判定点的y坐标。</param>
        /// <returns>如果图元包含点则返回真，否则返回假。</returns>
        public override bool OnShape(float x, float y)
        {
            // A point counts as on the arc when it is within half the hotspot radius, converted to
            // drawing units by DistanceToReal.
            return editingCircle.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= IActionReceiver.DistanceToReal(IActionReceiver.Environment.SelectionPixelDistance / 2);
        }

        /// <summary>
        /// 判定某一点是否位于椭圆的操作点图元上的函数。
        /// </summary>
        /// <param name="x">判定点的x坐标。</param>
        /// <param name="y">判定点的y坐标。</param>
        /// <returns>如果图元包含点则返回真，否则返回假。</returns>
        public override bool OnHotspots(float x, float y)
        {
            // Tests the same five positions as the other hit tests and stops at the first match;
            // the result tells whether some hotspot was hit, not which one.
            bool onHotspot = false;
            if (OnHotspot(x, y, editingCircle.Center))
            {
                onHotspot = true;
            }
            else if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius)))
            {
                onHotspot = true;
            }
            else if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius)))
            {
                onHotspot = true;
            }
            else if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y)))
            {
                onHotspot = true;
            }
            else if (OnHotspot(x, y, new IxtadorPoint(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y)))
            {
                onHotspot = true;
            }
            return onHotspot;
        }

        /// <summary>
        /// 移动当前图元的函数。
        /// </summary>
        /// <param name="dx">x轴方向的移动距离。</param>
        /// <param name="dy">y轴方向的移动距离。</param>   
        /// <param name="undoCommands">椭圆编辑命令列表。</param> 
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // A non-editable shape is left alone and adds no command; otherwise exactly one
            // command pairing the clone with the moved arc is added.
            if (IsShapeEditable(editingCircle))
            {
                IxtadorShape oldEntity = editingCircle.Clone();
                editingCircle.Move(dx, dy);

                ICommand editingCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
                undoCommands.Add(editingCommand);
            }
        }
        
        /// <summary>
        /// 绘制正在移动的椭圆的函数。
        /// </summary>
        /// <param name="graphics">椭圆绘线图形对象。</param>
        /// <param name="dx">x轴方向的移动距离。</param>
        /// <param name="dy">y轴方向的移动距离。</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            // The drag preview is a full circle at the offset centre, with the original radius.
            if (IsShapeEditable(editingCircle))
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawCircle(editingCircle.Center.X + dx, editingCircle.Center.Y + dy, editingCircle.Radius);
            }
        }

        /// <summary>
        /// 完成图元旋转的函数。
        /// </summary>
        /// <param name="rotationAngle">旋转角度。</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // The state becomes HOVERROTATESHAPE first, so the next Draw shows the idle hotspots
            // and the rotate arrowhead again.
            hotspotType = EditType.HOVERROTATESHAPE;
            ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, "ROTATE_CIRCLE");

            // RotationRefPoint is evaluated as an argument before Rotate runs, so the pivot is the
            // bounding-box centre of the arc before it turns. The clone just above supplies the
            // undo state.
            IxtadorShape oldEntity = editingCircle.Clone();
            editingCircle.Rotate(rotationAngle, RotationRefPoint);
            
            // The shape layers are invalidated, the shape is invalidated and reported as changed,
            // and the one command then goes into the token that ReturnToken closes.
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            editingCircle.InvalidateShape();
            IActionReceiver.ShapePropertyChanged(editingCircle);
            ICommand activeCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
            token.AddCommand(activeCommand);

            IActionReceiver.UndoRedoStack.ReturnToken(token);
        }
        
        /// <summary>
        /// 绘制椭圆弧旋转线的函数。
        /// </summary>
        /// <param name="graphics">椭圆弧绘线图形对象。</param>
        /// <param name="rotationAngle">旋转角度。</param>
        /// <param name="rotationRefPoint">旋转图元的参考点。</param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            // Previews the rotation by turning only the centre about rotationRefPoint and drawing
            // a full circle of the same radius.
            int penID = IActionReceiver.Environment.EditingShapeColor;
            
            float cosAngle = (float)Math.Cos(rotationAngle);
            float sinAngle = (float)Math.Sin(rotationAngle);
            
            // This is the standard 2D rotation x' = (x - rx)cosθ - (y - ry)sinθ + rx, and the
            // matching formula for y', multiplied out. Centre (10, 0), reference (0, 0) and θ =
            // π/2 give (0, 10).
            float centerX = editingCircle.Center.X * cosAngle - editingCircle.Center.Y * sinAngle
                + rotationRefPoint.X * (1 - cosAngle) + rotationRefPoint.Y * sinAngle;
            float centerY = editingCircle.Center.Y * cosAngle + editingCircle.Center.X * sinAngle
                + rotationRefPoint.Y * (1 - cosAngle) - rotationRefPoint.X * sinAngle;

            graphics.SetDrawingColor(penID);
            graphics.DrawCircle(centerX, centerY, editingCircle.Radius);
        }

        /// <summary>
        /// 旋转图元的函数。
        /// </summary>
        /// <param name="rotationAngle">旋转角度。</param>
        /// <param name="rotationRefPoint">旋转图元的参考点。</param>
        /// <param name="undoCommands">椭圆编辑命令列表。</param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Turns the arc about the pivot the caller supplies and adds one command to the
            // caller's list. RotationCompleted, by contrast, uses RotationRefPoint and issues its
            // own token.
            if (IsShapeEditable(editingCircle))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape oldEntity = editingCircle.Clone();
                    editingCircle.Rotate(rotationAngle, rotationRefPoint);

                    ICommand editingCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
                    undoCommands.Add(editingCommand);
                }
            }
        }

        /// <summary>
        /// 绘制图形对象的函数。
        /// </summary>
        /// <param name="graphics">绘图图形对象。</param>
        public override void Draw(IShapeDraw graphics)
        {
            // What is drawn depends on hotspotType: the idle form, the rotation hotspots only, or
            // a live preview from the point-getting action or the drag points.
            int penID = IActionReceiver.Environment.EditableHotspotColor;
            int penSelectedID = IActionReceiver.Environment.EditingSelectedHotspotColor;
            int targetPenID;

            float hotspotSize = IActionReceiver.DistanceToReal(IActionReceiver.Environment.HotspotPixelSize);
            
            float circleX = 0;
            float circleY = 0;
            float circleRadius = 0;

            // The idle and hover states draw the real arc, the five hotspots in the normal colour,
            // the rotation hotspots, the boundary and the rotate arrowhead.
            if (hotspotType == EditType.NONE || hotspotType == EditType.HOVERROTATESHAPE)
            {
                graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawEllipticalArc(editingCircle.Center.X, editingCircle.Center.Y, editingCircle.Radius, editingCircle.RatioMinorMajor, editingCircle.AxisAngle, editingCircle.StartAngle, editingCircle.SweepAngle);

                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y, hotspotSize, penID);
                graphics.DrawHotspot(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y, hotspotSize, penID);

                DrawRotationSupportedHotspots(graphics, false);
                DrawEditingShapeBoundary(graphics, editingCircle);
                DrawCircleRotateLine(graphics);

                return;
            }

            // While rotating, only the rotation hotspots are drawn, in their active form.
            if (hotspotType == EditType.ROTATESHAPE)
            {
                DrawRotationSupportedHotspots(graphics, true);
                return;
            }

            // In a hotspot or drag state, the hotspot that matches hotspotType gets the selected
            // colour. In MOVESHAPE none matches, so all five use the normal colour.
            targetPenID = hotspotType == EditType.MOVECENTRE ? penSelectedID : penID;
            graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y, hotspotSize, targetPenID);

            targetPenID = hotspotType == EditType.MOVETOP ? penSelectedID : penID;
            graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius, hotspotSize, targetPenID);

            targetPenID = hotspotType == EditType.MOVEBOTTOM ? penSelectedID : penID;
            graphics.DrawHotspot(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius, hotspotSize, targetPenID);

            targetPenID = hotspotType == EditType.MOVELEFT ? penSelectedID : penID;
            graphics.DrawHotspot(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y, hotspotSize, targetPenID);

            targetPenID = hotspotType == EditType.MOVERIGHT ? penSelectedID : penID;
            graphics.DrawHotspot(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y, hotspotSize, targetPenID);

            // draw the editing circle
            if (hotspotType == EditType.MOVECENTRE)
            {
                // MouseDown assigns pointGettingAction whenever hotspotType becomes MOVECENTRE or
                // a radius value, so it is set on this path and on the radius path below. The
                // preview is centred on the acquired point and keeps the radius.
                circleX = pointGettingAction.AcquiredPoint.X;
                circleY = pointGettingAction.AcquiredPoint.Y;
                circleRadius = editingCircle.Radius;
            }
            else if (hotspotType == EditType.MOVESHAPE)
            {
                // For a drag the centre shifts by currentPoint - startingPoint; start (0, 0) and
                // current (4, -1) give a shift of (4, -1).
                circleX = editingCircle.Center.X + currentPoint.X - startingPoint.X;
                circleY = editingCircle.Center.Y + currentPoint.Y - startingPoint.Y;
                circleRadius = editingCircle.Radius;
            }
            else
            {
                // Radius edits keep the centre and take the radius from the centre to the acquired
                // point, the same rule GetPointCompletedHandler commits.
                circleX = editingCircle.Center.X;
                circleY = editingCircle.Center.Y;
                circleRadius = editingCircle.Center.DistanceTo(pointGettingAction.AcquiredPoint);
            }
            graphics.SetDrawingColor(IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawEllipticalArc(circleX, circleY, circleRadius, editingCircle.RatioMinorMajor, editingCircle.AxisAngle, editingCircle.StartAngle, editingCircle.SweepAngle);
        }
        
        /// <summary>
        /// 增加右键菜单的函数。
        /// </summary>
        /// <param name="menus">菜单列表。</param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Adds no menu items of its own; only the base class's items are appended.
            base.AppendToContextMenu(menus);
        }
                
        /// <summary>
        /// 响应键盘按下的函数。
        /// </summary>
        /// <param name="keyEventArgs">键盘响应事件参数。</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }

            // For a hotspot edit, Escape terminates the point-getting action and raises
            // completion, then marks the key handled. A drag raises completion without committing
            // the move.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (hotspotType == EditType.MOVECENTRE || hotspotType == EditType.MOVELEFT
                    || hotspotType == EditType.MOVERIGHT || hotspotType == EditType.MOVETOP || hotspotType == EditType.MOVEBOTTOM)
                {
                    pointGettingAction.Terminate();
                    PerformActionCompleted(new ActionResultEventArgs(true));
                    keyEventArgs.Handled = true;
                }
                else if (hotspotType == EditType.MOVESHAPE)
                {
                    PerformActionCompleted(new ActionResultEventArgs(true));
                    keyEventArgs.Handled = true;
                }

                // Escape in the idle or hover state is not marked handled, but every Escape still
                // clears the state and pointGettingAction and restores the selecting cursor.
                hotspotType = EditType.NONE;
                pointGettingAction = null;

                IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                return;
            }

            // Keys other than Escape are passed to Nudge together with the edited arc.
            if (Nudge(keyEventArgs, editingCircle))
            {
                return;
            }
        }

        /// <summary>
        /// 响应键盘松开的函数。
        /// </summary>
        /// <param name="keyEventArgs">键盘响应事件参数。</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 响应鼠标按下的函数。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标响应事件参数。</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Only a left click on an editable shape can start an edit, and only from NONE. A left
            // click in any other state just sets Handled to true and passes to the base.
            if (IsShapeEditable(editingCircle))
            {
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    if (hotspotType == EditType.NONE)
                    {
                        // CanRotate is tested before the shape hotspots, so a rotation hotspot
                        // wins where they overlap.
                        if (CanRotate(mouseEventArgs))
                        {
                            hotspotType = EditType.ROTATESHAPE;
                        }
                        else if (OnHotspot(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // Each hotspot start records its type, moves the cursor onto the
                            // hotspot and pushes a point-getting action whose completion goes to
                            // GetPointCompletedHandler. Here the test order is top, bottom, left,
                            // right, centre, which decides overlaps.
                            hotspotType = EditType.MOVETOP;
                            IActionReceiver.SetCursorPosition(editingCircle.Center.X, editingCircle.Center.Y + editingCircle.Radius);
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                            IActionReceiver.PushAction(pointGettingAction);
                            pointGettingAction.Initialize(IActionReceiver);
                        }
                        else if (OnHotspot(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            hotspotType = EditType.MOVEBOTTOM;
                            IActionReceiver.SetCursorPosition(editingCircle.Center.X, editingCircle.Center.Y - editingCircle.Radius);
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                            IActionReceiver.PushAction(pointGettingAction);
                            pointGettingAction.Initialize(IActionReceiver);
                        }
                        else if (OnHotspot(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            hotspotType = EditType.MOVELEFT;
                            IActionReceiver.SetCursorPosition(editingCircle.Center.X - editingCircle.Radius, editingCircle.Center.Y);
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                            IActionReceiver.PushAction(pointGettingAction);
                            pointGettingAction.Initialize(IActionReceiver);
                        }
                        else if (OnHotspot(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            hotspotType = EditType.MOVERIGHT;
                            IActionReceiver.SetCursorPosition(editingCircle.Center.X + editingCircle.Radius, editingCircle.Center.Y);
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                            IActionReceiver.PushAction(pointGettingAction);
                            pointGettingAction.Initialize(IActionReceiver);
                        }
                        else if (OnHotspot(editingCircle.Center.X, editingCircle.Center.Y, mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            hotspotType = EditType.MOVECENTRE;
                            IActionReceiver.SetCursorPosition(editingCircle.Center.X, editingCircle.Center.Y);
                            pointGettingAction = IActionReceiver.CreatePointGettingAction();
                            pointGettingAction.ActionCompleted += this.GetPointCompletedHandler;
                            IActionReceiver.PushAction(pointGettingAction);
                            // Only the centre pick passes the current centre to Initialize.
                            pointGettingAction.Initialize(IActionReceiver, editingCircle.Center.ToIxtadorPoint());
                        }
                        else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // Clicking the curve away from the hotspots starts a drag. Both points
                            // start at the click, so the preview offset begins at zero.
                            hotspotType = EditType.MOVESHAPE;
                            startingPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            currentPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        }
                        else
                        {
                            hotspotType = EditType.NONE;
                        }
                    }
                    // Handled is true whenever the state is not NONE, including a state that was
                    // already active before this click.
                    mouseEventArgs.Handled = (hotspotType != EditType.NONE);
                    base.MouseDown(mouseEventArgs);
                    return;
                }
            }
            
            //respond to repeat start editing action
            if (hotspotType == EditType.HOVERROTATESHAPE)
            {
                hotspotType = EditType.NONE;
                mouseEventArgs.Handled = true;
            }
            
            base.MouseDown(mouseEventArgs);
        }
        
        /// <summary>
        /// 响应鼠标移动的函数。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标响应事件参数。</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // During a drag the current point follows the mouse for Draw's preview; MouseUp
            // computes the offset from its own event position instead.
            if (hotspotType == EditType.MOVESHAPE)
            {
                currentPoint.MoveTo(mouseEventArgs.X, mouseEventArgs.Y);
            }

            // The move cursor shows over the curve away from the hotspots when editing is allowed,
            // and throughout a drag wherever the mouse is.
            if ((IActionReceiver.Environment.AllowEditing
                && OnShape(mouseEventArgs.X, mouseEventArgs.Y)
                && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                || hotspotType == EditType.MOVESHAPE)
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // Every move is marked handled and the action layers are redrawn, so the previews
            // follow the mouse.
            mouseEventArgs.Handled = true;
            IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 响应鼠标键松开的函数。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标响应事件参数。</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            // Only a drag is committed here; hotspot edits end in GetPointCompletedHandler. The
            // offset is the release point minus the start: start (1, 1) and release (6, 3) move
            // the arc by (5, 2). A zero offset still records an undo step.
            if (hotspotType == EditType.MOVESHAPE)
            {
                hotspotType = EditType.NONE;
                
                float moveX = mouseEventArgs.X - startingPoint.X;
                float moveY = mouseEventArgs.Y - startingPoint.Y;

                // The snapshot comes before the move, so the command built below pairs the
                // pre-drag arc with the moved one inside the token.
                IxtadorShape oldEntity = editingCircle.Clone();
                ActionToken token = IActionReceiver.UndoRedoStack.IssueNewToken(IActionReceiver.CanvasId, "MOVE_ELLIPTICALARC");

                editingCircle.Move(moveX, moveY);

                IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                
                editingCircle.InvalidateShape();
                IActionReceiver.ShapePropertyChanged(editingCircle);
                ICommand activeCommand = CreateShapePropertyChangedCmd(oldEntity, editingCircle);
                token.AddCommand(activeCommand);
                
                IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// 响应鼠标滚轮的函数。
        /// </summary>
        /// <param name="mouseEventArgs">鼠标响应事件参数。</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 终止椭圆圆弧编辑的函数。
        /// </summary>
        public override void Terminate()
        {
            // Only a pending hotspot edit has a point-getting action to terminate. A drag in
            // progress is dropped without committing its move.
            if (hotspotType == EditType.MOVECENTRE || hotspotType == EditType.MOVELEFT
                    || hotspotType == EditType.MOVERIGHT || hotspotType == EditType.MOVETOP || hotspotType == EditType.MOVEBOTTOM)
            {
                pointGettingAction.Terminate();
            }
            hotspotType = EditType.NONE;
            
            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            
            // Completion is raised with ActionResultEventArgs(true, false). The cursor is set to
            // selecting again afterwards, so it ends as selecting even if the completion handlers
            // changed it, and the shape layers are then redrawn.
            PerformActionCompleted(new ActionResultEventArgs(true, false));

            IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }
    }
}
