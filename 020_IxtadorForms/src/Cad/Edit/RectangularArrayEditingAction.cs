using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Editing action for a rectangular array: draws spacing hotspots and count arrows around it,
    /// turns drags and dialog input into edits, and records each edit as one undoable command built
    /// from a clone taken before the change.
    /// </summary>
    public class RectangularArrayEditingAction : ShapeEditingAction, IAction
    {
        /// <summary>
        /// 阵列修改动作状态。
        /// </summary>
        private enum EditState
        {
            /// <summary>
            /// 空动作。
            /// </summary>
            None = 0,
            /// <summary>
            /// 编辑矩形阵列的旋转角。
            /// </summary>
            EditingRotation,
            /// <summary>
            /// 编辑矩形阵列的 x 向间距。
            /// </summary>
            EditingXSpacing,
            /// <summary>
            /// 编辑矩形阵列的 y 向间距。
            /// </summary>
            EditingYSpacing,
            /// <summary>
            /// 编辑矩形阵列的行数。
            /// </summary>
            EditingRowCount,
            /// <summary>
            /// 编辑矩形阵列的列数。
            /// </summary>
            EditingColumnCount,
            /// <summary>
            /// 编辑矩形阵列用 x 向列数编辑的提示。
            /// </summary>
            CountPrompt,
            /// <summary>
            /// 拖动移动矩形阵列。
            /// </summary>
            Moving,
            /// <summary>
            /// 一个修改操作已完成。
            /// </summary>
            Confirmed,
            /// <summary>
            /// 对话框的使用状态。
            /// </summary>
            Dialog,
            /// <summary>
            /// 轻量旋转模式。
            /// </summary>
            LightweightRotating
        }

        private const double HalfPi = System.Math.PI / 2;
        private const double ThreeHalfPi = System.Math.PI * 3 / 2;
        private const double TwoPi = System.Math.PI * 2;

        private float recFactor = 6f;
        private IxtadorRectangularArray editingArray = null;
        private IxtadorRectangle arraySpace = null;
        private IxtadorRectangle arrayRect = null;
        private EditState state = EditState.None;
        private PointGettingAction pGettingAction = null;
        private LengthGettingAction lGettingAction = null;
        private IxtadorPoint refPoint = null;
        private IxtadorPoint refPoint1 = null;
        private IxtadorRectangularArray currentArray = null;
        private IRectangularArrayEditingDialog rectangularArrayEditingDialog = null;
        private float lastRotationAngle;

        public RectangularArrayEditingAction() : base()
        {
            this.arraySpace = new IxtadorRectangle();
            this.arrayRect = new IxtadorRectangle();
        }
        public IxtadorRectangularArray EditingArray
        {
            get { return this.editingArray; }

            set { this.editingArray = value; }
        }

        /// <summary>
        /// 旋转基准点。
        /// </summary>
        protected override IxtadorPoint RotationRefPoint => this.editingArray.Bounds.Center;

        /// <summary>
        /// 旋转基准点。
        /// </summary>
        public override IxtadorPoint RotationPoint => this.editingArray.Bounds.Center;

        /// <summary>
        /// 是否可以进行旋转操作。
        /// </summary>
        public override bool ShapeRotatable => true;

        /// <summary>
        /// Finds the base corner of the outline from arrayRect and the rotation. A negative spacing
        /// turns the frame by a quarter or half turn first, so the same four quadrant formulas
        /// serve every sign combination.
        /// </summary>
        private IxtadorPoint CalculateLCorner()
        {
            float x = 0; float y = 0;
            float rotate = this.editingArray.Rotation;
            if (this.editingArray.XSpacing < 0 && this.editingArray.YSpacing < 0)
            {
                rotate = rotate + (float)System.Math.PI;
            }
            else if (this.editingArray.XSpacing < 0) rotate = rotate + (float)(System.Math.PI / 2);
            else if (this.editingArray.YSpacing < 0) rotate = rotate - (float)(System.Math.PI / 2);

            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            // The quadrant tests compare against 0..2π, so the angle goes through Expressions.MV
            // first. cosir and sinir are taken before this step, from the turned angle.
            rotate = Expressions.MV(rotate);
            float baseDistX = this.arrayRect.Width;
            float baseDistY = this.arrayRect.Height;
            if (rotate >= 0 && rotate <= HalfPi)
            {
                x = (this.arrayRect.LowerLeftCorner.X) + baseDistX * cosir * cosir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistX * cosir * sinir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                x = (this.arrayRect.LowerLeftCorner.X) + baseDistX + baseDistY * cosir * sinir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistY * sinir * sinir;
            }
            else if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                x = (this.arrayRect.LowerLeftCorner.X) + baseDistX * sinir * sinir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistY - baseDistX * cosir * sinir;
            }
            else if (rotate > ThreeHalfPi && rotate <= TwoPi)
            {
                x = (this.arrayRect.LowerLeftCorner.X) - baseDistY * cosir * sinir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistY * cosir * cosir;
            }
            return new IxtadorPoint(x, y);
        }
        /// <summary>
        /// Corner reached from the base corner along the spacing direction. It spans (numY - 1)
        /// spacings plus the part of the element box that lies along that axis for the current
        /// quadrant.
        /// </summary>
        private IxtadorPoint CalculateRCorner()
        {
            float x = 0; float y = 0;
            float rotate = this.editingArray.Rotation;
            float baseDistX = this.arrayRect.Width;
            float baseDistY = this.arrayRect.Height;
            float dxAbs = System.Math.Abs(this.editingArray.XSpacing);
            float dyAbs = System.Math.Abs(this.editingArray.YSpacing);
            int numX = this.editingArray.ColumnCount;
            int numY = this.editingArray.RowCount;
            if (this.editingArray.XSpacing < 0 && this.editingArray.YSpacing < 0)
            {
                rotate = rotate + (float)System.Math.PI;
            }
            else if (this.editingArray.XSpacing < 0)
            {
                rotate = rotate + (float)(System.Math.PI / 2);
                // When only one spacing is negative the frame is a quarter turn round, so the Y
                // spacing and the column count take the roles of the X spacing and the row count.
                dxAbs = dyAbs;
                numY = numX;
            }
            else if (this.editingArray.YSpacing < 0)
            {
                rotate = rotate - (float)(System.Math.PI / 2);
                dxAbs = dyAbs;
                numY = numX;
            }

            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            rotate = Expressions.MV(rotate);
            IxtadorPoint center = CalculateLCorner();
            if (rotate >= 0 && rotate <= HalfPi)
            {
                x = (center.X) + (dxAbs * (numY - 1) + baseDistX * sinir - baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) + baseDistX * sinir - baseDistY * cosir) * cosir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                x = (center.X) + (dxAbs * (numY - 1) - baseDistX * sinir - baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) - baseDistX * sinir - baseDistY * cosir) * cosir;
            }
            else if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                x = (center.X) + (dxAbs * (numY - 1) - baseDistX * sinir + baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) - baseDistX * sinir + baseDistY * cosir) * cosir;
            }
            else if (rotate > ThreeHalfPi && rotate <= TwoPi)
            {
                x = (center.X) + (dxAbs * (numY - 1) + baseDistX * sinir + baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) + baseDistX * sinir + baseDistY * cosir) * cosir;
            }
            return new IxtadorPoint(x, y);
        }

        /// <summary>
        /// The two corners across from the base and right corners, each reached by stepping along
        /// the other axis of the array.
        /// </summary>
        private IxtadorPoint CalculateLLCorner()
        {
            return this.CalculateFarCorner(this.CalculateLCorner());
        }
        private IxtadorPoint CalculateURCorner()
        {
            return this.CalculateFarCorner(this.CalculateRCorner());
        }

        /// <summary>
        /// 从给定角点沿阵列另一方向延伸，得到对边上的角点。
        /// </summary>
        private IxtadorPoint CalculateFarCorner(IxtadorPoint start)
        {
            float x = 0; float y = 0;
            float rotate = this.editingArray.Rotation;
            float baseDistX = this.arrayRect.Width;
            float baseDistY = this.arrayRect.Height;
            float dxAbs = System.Math.Abs(this.editingArray.XSpacing);
            float dyAbs = System.Math.Abs(this.editingArray.YSpacing);
            int numX = this.editingArray.ColumnCount;
            int numY = this.editingArray.RowCount;
            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            rotate = Expressions.MV(this.editingArray.Rotation);
            float rowLength = dyAbs * (numX - 1);
            float colLength = dxAbs * (numY - 1);
            float k;
            float u;
            if (rotate >= 0 && rotate <= HalfPi)
            {
                k = rowLength - baseDistX * cosir + baseDistY * sinir;
                u = colLength + baseDistX * sinir - baseDistY * cosir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                k = rowLength - baseDistX * cosir - baseDistY * sinir;
                u = colLength - baseDistX * sinir - baseDistY * cosir;
            }
            else if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                k = rowLength + baseDistX * cosir - baseDistY * sinir;
                u = colLength - baseDistX * sinir + baseDistY * cosir;
            }
            else if (rotate > ThreeHalfPi && rotate <= TwoPi)
            {
                k = rowLength + baseDistX * cosir + baseDistY * sinir;
                u = colLength + baseDistX * sinir + baseDistY * cosir;
            }
            else
            {
                // The angle came out of MV outside 0..2π, so the origin is returned instead of a
                // corner.
                return new IxtadorPoint(x, y);
            }

            bool xNegative = this.editingArray.XSpacing < 0;
            bool yNegative = this.editingArray.YSpacing < 0;
            if (xNegative && yNegative)
            {
                x = start.X - k * cosir;
                y = start.Y - k * sinir;
            }
            else if (xNegative)
            {
                x = start.X - u * sinir;
                y = start.Y + u * cosir;
            }
            else if (yNegative)
            {
                x = start.X + u * sinir;
                y = start.Y - u * cosir;
            }
            else
            {
                x = start.X + k * cosir;
                y = start.Y + k * sinir;
            }
            return new IxtadorPoint(x, y);
        }

        /// <summary>
        /// 得到间距编辑热点的位置。
        /// </summary>
        private IxtadorPoint CalculatePosLine()
        {
            // The X spacing hotspot lies one YSpacing from the base corner along the rotation
            // direction. A negative value puts it on the opposite side.
            IxtadorPoint refPoint = CalculateLCorner();

            refPoint.Offset(this.editingArray.YSpacing * (float)System.Math.Cos(-this.editingArray.Rotation),
                this.editingArray.YSpacing * (float)System.Math.Sin(-this.editingArray.Rotation));
            return refPoint;
        }
        private IxtadorPoint CalculatePosLine1()
        {
            // The Y spacing hotspot lies one XSpacing from the base corner along the
            // perpendicular, so its place changes as the spacing changes.
            IxtadorPoint refPoint = CalculateLCorner();

            refPoint.Offset(this.editingArray.XSpacing * (float)System.Math.Sin(-this.editingArray.Rotation),
                -this.editingArray.XSpacing * (float)System.Math.Cos(-this.editingArray.Rotation));
            return refPoint;
        }
        /// <summary>
        /// 得到行数编辑的参考角点
        /// </summary>
        private IxtadorPoint GetRL(IxtadorPoint leftP, IxtadorPoint rightP)
        {
            // Picks which corner carries the row count arrow. The choice flips with the spacing
            // signs so that the arrow stays on the growing end. GetDL below makes the opposite
            // choice.
            if (this.editingArray.YSpacing < 0 && this.editingArray.XSpacing < 0)
            {
                return rightP;
            }
            else if (this.editingArray.YSpacing < 0)
                return leftP;
            else if (this.editingArray.XSpacing < 0)
                return leftP;
            else
                return rightP;
        }
        /// <summary>
        /// 得到列数编辑的参考角点
        /// </summary>
        private IxtadorPoint GetDL(IxtadorPoint leftP, IxtadorPoint rightP)
        {
            if (this.editingArray.YSpacing < 0 && this.editingArray.XSpacing < 0)
            {
                return leftP;
            }
            else if (this.editingArray.YSpacing < 0)
                return rightP;
            else if (this.editingArray.XSpacing < 0)
                return rightP;
            else
                return leftP;

        }
        /// <summary>
        /// Puts the arrow a fixed screen distance (ScaleFactor × recFactor, 6 units) beyond the
        /// chosen corner, so its spacing from the corner stays the same at any zoom. GetYRefPoint
        /// uses the same formula.
        /// </summary>
        private IxtadorPoint GetXRefPoint(IxtadorPoint fixP, IxtadorPoint urP)
        {
            float theta = fixP.AngleBetweenPoints(urP);
            float r = this.ScaleFactor * this.recFactor;
            float x = (float)(urP.X + r * System.Math.Sin(theta));
            float y = (float)(urP.Y + r * System.Math.Cos(theta));
            return new IxtadorPoint(x, y);
        }

        private IxtadorPoint GetYRefPoint(IxtadorPoint fixP, IxtadorPoint urP)
        {
            float theta = fixP.AngleBetweenPoints(urP);
            float r = this.ScaleFactor * this.recFactor;
            float x = (float)(urP.X + r * System.Math.Sin(theta));
            float y = (float)(urP.Y + r * System.Math.Cos(theta));
            return new IxtadorPoint(x, y);
        }
        /// <summary>
        /// Turns a projected distance from the base corner into a count. The element box part is
        /// removed, the result is divided by the spacing, and one is added for the first element.
        /// With a projection of 25, no box part and a spacing of 10, 2.5 + 1 = 3.5 rounds to 4. A
        /// zero spacing returns -1, which callers reject with their num &gt; 0 check.
        /// </summary>
        private int YDist(float xValue)
        {
            float num = -1;

            if (this.editingArray.XSpacing != 0)
            {
                float cosir = (float)System.Math.Cos(-this.editingArray.Rotation);
                float sinir = (float)System.Math.Sin(-this.editingArray.Rotation);
                float rotate = Expressions.MV(this.editingArray.Rotation);
                if (rotate >= 0 && rotate <= HalfPi)
                {
                    num = (xValue - this.arrayRect.Width * sinir + this.arrayRect.Height * cosir) / this.editingArray.XSpacing;
                }
                else if (rotate > HalfPi && rotate <= System.Math.PI)
                {
                    num = (xValue + this.arrayRect.Width * sinir + this.arrayRect.Height * cosir) / this.editingArray.XSpacing;
                }
                else if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
                {
                    num = (xValue + this.arrayRect.Width * sinir - this.arrayRect.Height * cosir) / this.editingArray.XSpacing;
                }
                else if (rotate > ThreeHalfPi && rotate <= TwoPi)
                {
                    num = (xValue - this.arrayRect.Width * sinir - this.arrayRect.Height * cosir) / this.editingArray.XSpacing;
                }
                // Abs makes a drag on either side of the base corner give a positive count.
                num = System.Math.Abs(num) + 1;

            }
            return (int)System.Math.Round(num);
        }
        private int XDist(float yValue)
        {
            float num = -1;
            if (this.editingArray.YSpacing != 0)
            {
                float cosir = (float)System.Math.Cos(-this.editingArray.Rotation);
                float sinir = (float)System.Math.Sin(-this.editingArray.Rotation);
                float rotate = Expressions.MV(this.editingArray.Rotation);
                if (rotate >= 0 && rotate <= HalfPi)
                {
                    num = (yValue + this.arrayRect.Width * cosir - this.arrayRect.Height * sinir) / this.editingArray.YSpacing;
                }
                else if (rotate > HalfPi && rotate <= System.Math.PI)
                {
                    num = (yValue + this.arrayRect.Width * cosir + this.arrayRect.Height * sinir) / this.editingArray.YSpacing;
                }
                else if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
                {
                    num = (yValue - this.arrayRect.Width * cosir + this.arrayRect.Height * sinir) / this.editingArray.YSpacing;
                }
                else if (rotate > ThreeHalfPi && rotate <= TwoPi)
                {
                    num = (yValue - this.arrayRect.Width * cosir - this.arrayRect.Height * sinir) / this.editingArray.YSpacing;
                }
                num = System.Math.Abs(num) + 1;
            }
            return (int)System.Math.Round(num);
        }

        private void OnLengthValidate(object sender, LengthValidationEventArgs e)
        {
            // A zero spacing would place every element on top of the others. A validation message
            // is set and Cancel is left false so the value is refused; a nonzero length sets
            // Cancel true to accept it.
            if (e.Length == 0.0)
            {
                e.ValidationResult = ResourceStrings.PleaseInputXSpacingOrYSpacingNotZero;
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }


        private void OnLengthResult(object sender, ActionResultEventArgs e)
        {
            // The length action is taken off the document before the result is applied, so it
            // stops taking input no matter how the edit ends.
            this.ShapeDocument.CancelAction(this.lGettingAction);
            // Cloned before any change so that the undo command holds the old state.
            IxtadorShape oldShape = this.editingArray.Clone();
            if (!e.Cancelled)
            {
                if (this.state == EditState.EditingXSpacing)
                {
                    ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.Edit);
                    this.editingArray.XSpacing = this.lGettingAction.GettingLength;
                    this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                    this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                    ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                    token.AddCommand(command);
                    this.Parent.AddAndExecuteUndoableAction(token);
                }
                else if (this.state == EditState.EditingYSpacing)
                {
                    ActionToken token1 = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.Edit);
                    this.editingArray.YSpacing = this.lGettingAction.GettingLength;
                    this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                    this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                    ICommand command1 = this.CreateModityShapeCommand(oldShape, this.editingArray);
                    token1.AddCommand(command1);
                    this.Parent.AddAndExecuteUndoableAction(token1);
                }
            }
            // Confirmed stays on even after a cancel. The next MouseDown that is not an editable
            // left click resets it to None.
            this.state = EditState.Confirmed;
        }


        private void OnArrayRowOrColFinished(object sender, ActionResultEventArgs e)
        {
            // Same order as the length case: stop the point action, then clone for undo.
            this.ShapeDocument.CancelAction(this.pGettingAction);
            IxtadorPoint lCorner = this.CalculateLCorner();
            IxtadorShape oldShape = this.editingArray.Clone();
            if (!e.Cancelled)
            {
                if (this.state == EditState.EditingColumnCount)
                {
                    // The picked point is turned into a signed distance measured at a right angle
                    // to the rotation, which is the axis YDist maps to columns. Rows use the
                    // rotation axis itself.
                    float angle = lCorner.AngleBetweenPoints(this.editingArray.Rotation + (float)(System.Math.PI / 2), this.pGettingAction.GettingPoint);
                    int num = this.YDist(angle);
                    // A count of zero or less means the spacing was zero, so no undo entry is
                    // made. The edit still ends and the view is redrawn.
                    if (num > 0)
                    {
                        ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.Edit);
                        this.editingArray.ColumnCount = num;
                        this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                        ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                        token.AddCommand(command);
                        this.Parent.AddAndExecuteUndoableAction(token);

                    }
                    this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                }
                else if (this.state == EditState.EditingRowCount)
                {
                    float angle1 = lCorner.AngleBetweenPoints(this.editingArray.Rotation,
                        this.pGettingAction.GettingPoint);
                    int num1 = this.XDist(angle1);
                    if (num1 > 0)
                    {
                        ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.Edit);
                        this.editingArray.RowCount = num1;
                        this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                        ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                        token.AddCommand(command);
                        this.Parent.AddAndExecuteUndoableAction(token);
                    }
                    this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                }
            }
            this.state = EditState.Confirmed;
        }


        /// <summary>
        /// currentArray is the preview copy. The old copy stops sending invalidate events before it
        /// is replaced, so only one preview reports changes.
        /// </summary>
        private void Copy(IxtadorRectangularArray src)
        {
            if (src != null)
            {
                this.Clear(this.currentArray);
                this.currentArray = (IxtadorRectangularArray)src.Clone();
            }
        }


        private void Clear(IxtadorRectangularArray a)
        {
            if (a != null)
            {
                a.UnregisterInvalidateEventSource();
            }
        }


        private void EndEditing()
        {
            this.Clear(this.currentArray);
            this.OnShapeEdited();
        }

        private void EndEditing(ActionResultEventArgs e)
        {
            this.Clear(this.currentArray);
            this.OnShapeEdited(e);
        }

        public override void Draw(IShapeDraw graphics)
        {
            int hotspotColor = this.ParentDocument.Theme.HotspotsColor;
            int selectionColor = this.ParentDocument.Theme.SelectionColor;
            float hotspotLength = this.ScaleFactor * (float)this.ParentDocument.Theme.HotspotsSize;
            // During lightweight rotation only the moving preview is drawn. Outline and hotspots
            // are skipped because their corners would show the unrotated array.
            if (this.state == EditState.LightweightRotating)
            {
                this.DrawMovingShapes(graphics, true);
            }
            else
            {
                IxtadorPoint lCorner = this.CalculateLCorner();
                IxtadorPoint rCorner = this.CalculateRCorner();
                IxtadorPoint llCorner = this.CalculateLLCorner();
                IxtadorPoint urCorner = this.CalculateURCorner();
                // GetDL and GetRL choose between rCorner and llCorner using the spacing signs.
                IxtadorPoint refPointL = GetDL(rCorner, llCorner);
                IxtadorPoint refPointU = GetRL(rCorner, llCorner);
                IxtadorPoint xRefP = this.CalculatePosLine1();
                IxtadorPoint yRefP = this.CalculatePosLine();
                graphics.SelectObject(this.ParentDocument.Theme.GuideLineColor);
                graphics.BeginDraw();
                graphics.DrawLine(lCorner, rCorner);
                graphics.DrawLine(rCorner, urCorner);
                graphics.DrawLine(urCorner, llCorner);
                graphics.DrawLine(llCorner, lCorner);
                graphics.EndDraw();
                graphics.DrawHotspot(yRefP, hotspotLength, hotspotColor);
                graphics.DrawHotspot(xRefP, hotspotLength, hotspotColor);
                graphics.DrawArrow(this.GetXRefPoint(lCorner, refPointL), lCorner.AngleBetweenPoints(refPointL), hotspotLength, hotspotColor);
                graphics.DrawArrow(this.GetYRefPoint(lCorner, refPointU), lCorner.AngleBetweenPoints(refPointU), hotspotLength, hotspotColor);
                // At rest the real array is drawn. During an edit the preview currentArray is
                // drawn instead, and the handle being dragged gets the selection color.
                if (this.state == EditState.None
                    || this.state == EditState.Confirmed)
                {
                    graphics.SelectObject(this.ParentDocument.Theme.ActionLayerColor);
                    graphics.DrawShapes(this.editingArray.Elements);
                    this.DrawMovingShapes(graphics, false);
                    this.DrawDraggingReferences(graphics, this.editingArray);
                }
                else if (this.state == EditState.Moving
                    || this.state == EditState.EditingColumnCount
                    || this.state == EditState.EditingYSpacing
                    || this.state == EditState.EditingRowCount
                    || this.state == EditState.EditingXSpacing)
                {
                    graphics.SelectObject(this.ParentDocument.Theme.ActionLayerColor);
                    graphics.DrawShapes(this.currentArray.Elements);
                    if (this.state == EditState.EditingColumnCount)
                        graphics.DrawArrow(this.GetXRefPoint(lCorner, refPointL), lCorner.AngleBetweenPoints(refPointL), hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingRowCount)
                        graphics.DrawArrow(this.GetYRefPoint(lCorner, refPointU), lCorner.AngleBetweenPoints(refPointU), hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingYSpacing)
                        graphics.DrawHotspot(xRefP, hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingXSpacing)
                        graphics.DrawHotspot(yRefP, hotspotLength, selectionColor);
                }
            }
        }


        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            this.AppendToGeneralEditingContextMenu(menus);
        }

        public override void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(ResourceStrings.ActionMissingReceiver);
            }
            else
            {
                this.Parent = actReceiver;
                // Makes the preview copy that the drag states draw and change. EditingArray has to
                // be set before Initialize.
                this.Copy(this.editingArray);
                this.editingArray.GetBoundingBox(this.arraySpace);
                bool flag = this.editingArray.BoundingBox.ApproximateEquals(this.arrayRect);
            }
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(ResourceStrings.KActionMissingParamater);
            }
            else
            {
                if (keyEventArgs.KeyData == System.Windows.Forms.Keys.Escape)
                {
                    // Esc stops whichever child action or dialog the current state owns, then ends
                    // the edit as cancelled. Both child actions are cleared so no later state can
                    // reach a finished one.
                    if (this.state != EditState.None)
                    {
                        if (this.state == EditState.EditingColumnCount
                            || this.state == EditState.EditingRowCount)
                        {
                            this.pGettingAction.Terminate();
                        }
                        if (this.state == EditState.EditingYSpacing
                            || this.state == EditState.EditingXSpacing)
                        {
                            this.lGettingAction.Terminate();
                        }
                        if (this.state == EditState.Dialog)
                        {
                            this.rectangularArrayEditingDialog.Close();
                        }
                        this.state = EditState.None;
                        this.EndEditing(new ActionResultEventArgs(true));
                        this.pGettingAction = null;
                        this.lGettingAction = null;
                        this.ShapeDocument.SetCursor(new CanvasCursor(CanvasCursorType.Selecting));
                        this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                        keyEventArgs.Cancel = true;
                    }
                }
                else
                    this.ProcessKeyDown(keyEventArgs, this.editingArray);
            }
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(ResourceStrings.ActionMissingParamater);
            }
            else
            {
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && this.IsEditable(this.editingArray))
                {
                    if (this.state == EditState.None)
                    {
                        // All handle positions are worked out once for the hit tests below. The
                        // first match wins: lightweight rotation, the two spacing hotspots, then
                        // the row and column count arrows.
                        IxtadorPoint lCorner = this.CalculateLCorner();
                        IxtadorPoint rCorner = this.CalculateRCorner();
                        IxtadorPoint llCorner = this.CalculateLLCorner();
                        IxtadorPoint y1 = this.CalculatePosLine();
                        IxtadorPoint x1 = this.CalculatePosLine1();
                        IxtadorPoint refPoint1Node = this.GetDL(rCorner, llCorner);
                        IxtadorPoint refPoint2Node = this.GetRL(rCorner, llCorner);
                        if (this.IsLightweightRotationMode(mouseEventArgs))
                        {
                            this.state = EditState.LightweightRotating;
                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.IsMyHotspot(mouseEventArgs.X, mouseEventArgs.Y, y1))
                        {
                            this.GdiPlus.SetMouseCursor(y1.X, y1.Y);
                            this.state = EditState.EditingXSpacing;
                            this.lGettingAction = this.CreateNewLengthGettingAction();
                            this.lGettingAction.Selected += new System.EventHandler<ActionResultEventArgs>(this.OnLengthResult);
                            this.ShapeDocument.AddAction(this.lGettingAction);
                            float angle = lCorner.AngleBetweenPoints(y1);
                            // The length direction follows the sign of the spacing, so the typed
                            // length keeps the sign the array already has.
                            if (this.editingArray.YSpacing < 0)
                            {
                                angle = angle + (float)System.Math.PI;
                            }

                            this.lGettingAction.SetDirectionAngle(this.ShapeDocument, lCorner, angle, new System.EventHandler<LengthValidationEventArgs>(this.OnLengthValidate));

                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.IsMyHotspot(mouseEventArgs.X, mouseEventArgs.Y, x1))
                        {
                            this.GdiPlus.SetMouseCursor(x1.X, x1.Y);
                            this.state = EditState.EditingYSpacing;
                            this.lGettingAction = this.CreateNewLengthGettingAction();
                            this.lGettingAction.Selected += new System.EventHandler<ActionResultEventArgs>(this.OnLengthResult);
                            this.ShapeDocument.AddAction(this.lGettingAction);
                            float angle1 = lCorner.AngleBetweenPoints(x1);
                            if (this.editingArray.XSpacing < 0) angle1 = angle1 + (float)System.Math.PI;
                            this.lGettingAction.SetDirectionAngle(this.ShapeDocument, lCorner, angle1, new System.EventHandler<LengthValidationEventArgs>(this.OnLengthValidate));

                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.IsMyHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetYRefPoint(lCorner, refPoint2Node)))
                        {
                            this.GdiPlus.SetMouseCursor(refPoint2Node.X, refPoint2Node.Y);
                            this.state = EditState.EditingRowCount;
                            this.pGettingAction = this.CreateNewPointGettingAction();
                            this.pGettingAction.Selected += new System.EventHandler<ActionResultEventArgs>(this.OnArrayRowOrColFinished);
                            this.ShapeDocument.AddAction(this.pGettingAction);
                            this.pGettingAction.Start(this.ShapeDocument);
                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.IsMyHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetXRefPoint(lCorner, refPoint1Node)))
                        {
                            this.GdiPlus.SetMouseCursor(refPoint1Node.X, refPoint1Node.Y);
                            this.state = EditState.EditingColumnCount;
                            this.pGettingAction = this.CreateNewPointGettingAction();
                            this.pGettingAction.Selected += new System.EventHandler<ActionResultEventArgs>(this.OnArrayRowOrColFinished);
                            this.ShapeDocument.AddAction(this.pGettingAction);
                            this.pGettingAction.Start(this.ShapeDocument);
                            mouseEventArgs.Cancel = true;
                        }
                        else if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
                        {
                            if (this.IsPointOnBounds(mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                if (mouseEventArgs.ClickCount > 1)
                                {
                                    this.rectangularArrayEditingDialog = (IRectangularArrayEditingDialog)this.ShapeDocument.ShowDialog(CanvasDialogType.RectangularArrayEditing);
                                    this.rectangularArrayEditingDialog.SetShape(this.editingArray, this.ParentDocument);
                                    this.state = EditState.Dialog;
                                    // The dialog is modal. Values are copied only on OK, and
                                    // rotation, layer and color come with counts and spacing in
                                    // one undoable edit.
                                    if (this.rectangularArrayEditingDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        this.state = EditState.None;
                                        ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.Edit);
                                        IxtadorShape oldShape = this.editingArray.Clone();
                                        this.editingArray.RowCount = this.rectangularArrayEditingDialog.RowCount;
                                        this.editingArray.ColumnCount = this.rectangularArrayEditingDialog.ColumnCount;
                                        this.editingArray.YSpacing = this.rectangularArrayEditingDialog.YSpacing;
                                        this.editingArray.XSpacing = this.rectangularArrayEditingDialog.XSpacing;
                                        this.editingArray.Rotation = this.rectangularArrayEditingDialog.Rotation;
                                        this.editingArray.Layer = this.rectangularArrayEditingDialog.Layer;
                                        this.editingArray.Color = this.rectangularArrayEditingDialog.Color;
                                        this.EndEditing(new ActionResultEventArgs(false, true));
                                        this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                                        this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                                        ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                                        token.AddCommand(command);
                                        this.Parent.AddAndExecuteUndoableAction(token);
                                    }
                                    else
                                    {
                                        this.state = EditState.None;
                                    }
                                    mouseEventArgs.Cancel = true;
                                }
                                else
                                {
                                    this.state = EditState.Moving;
                                    this.refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    this.refPoint1 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    mouseEventArgs.Cancel = true;
                                }

                            }
                        }
                    }
                    // The event is marked as handled exactly when some editing state was entered.
                    mouseEventArgs.Cancel = (this.state != EditState.None);
                }
                else if (this.state == EditState.Confirmed)
                {
                    this.state = EditState.None;
                    mouseEventArgs.Cancel = true;
                }
                this.ShowPromptWhenMoveShapeOrReferences(mouseEventArgs);
            }
        }

        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(ResourceStrings.ActionMissingParamater);
            }
            else
            {
                IxtadorPoint lCorner = this.CalculateLCorner();
                if (state == EditState.EditingColumnCount)
                {
                    // Live preview: the same count mapping as OnArrayRowOrColFinished, but only
                    // currentArray is changed, so nothing reaches undo until the pick is
                    // confirmed.
                    float angle = lCorner.AngleBetweenPoints(this.editingArray.Rotation + (float)(System.Math.PI / 2), this.pGettingAction.GettingPoint);
                    int num = this.YDist(angle);
                    if (num > 0) this.currentArray.ColumnCount = num;
                }
                else if (state == EditState.EditingRowCount)
                {
                    float angle2 = lCorner.AngleBetweenPoints(this.editingArray.Rotation, this.pGettingAction.GettingPoint);
                    int num2 = this.XDist(angle2);
                    if (num2 > 0) this.currentArray.RowCount = num2;
                }
                else if (state == EditState.EditingXSpacing) this.currentArray.XSpacing = this.lGettingAction.GettingLength;
                else if (state == EditState.EditingYSpacing) this.currentArray.YSpacing = this.lGettingAction.GettingLength;
                else if (state == EditState.Moving)
                {
                    // refPoint1 moves with each step so the preview gets only the change since the
                    // last event. refPoint keeps the press point for the final total offset on
                    // MouseUp.
                    this.currentArray.Offset(mouseEventArgs.X - this.refPoint1.X, mouseEventArgs.Y - this.refPoint1.Y);
                    this.refPoint1.Move(mouseEventArgs.X, mouseEventArgs.Y);
                }

                // && binds tighter than ||, so Moving always shows the move cursor. In None it
                // shows only inside the bounds and away from the outline.
                if (this.state == EditState.Moving
                    || this.state == EditState.None
                    && this.IsPointOnBounds(mouseEventArgs.X, mouseEventArgs.Y)
                    && !this.IsPointOnOutLine(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    this.ShapeDocument.SetCursor(new CanvasCursor(CanvasCursorType.Moving));
                }
                else
                {
                    this.ShapeDocument.SetCursor(new CanvasCursor(CanvasCursorType.Selecting));
                }
                mouseEventArgs.Cancel = true;
                this.ShapeDocument.Update(InvalidateViewLevels.ActionLayers);
            }
        }


        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(ResourceStrings.ActionMissingParamater);
            }
            else
            {
                if (this.state == EditState.Moving)
                {
                    state = EditState.None;
                    float dx = mouseEventArgs.X - this.refPoint.X;
                    float dy = mouseEventArgs.Y - this.refPoint.Y;
                    // A click with no drag makes no undo entry.
                    if (dx != 0 || dy != 0)
                    {
                        IxtadorShape oldArray = this.editingArray.Clone();
                        ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.R(5481));
                        this.editingArray.Offset(dx, dy);
                        this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
                        this.EndEditing();
                        this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
                        ICommand command = this.CreateModityShapeCommand(oldArray, this.editingArray);
                        token.AddCommand(command);
                        this.Parent.AddAndExecuteUndoableAction(token);
                    }
                }
            }
        }


        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        public override void Terminate()
        {
            if (state == EditState.EditingYSpacing || state == EditState.EditingXSpacing)
            {
                this.lGettingAction.Terminate();
            }
            else if (state == EditState.EditingRotation)
            {
                this.pGettingAction.Terminate();
            }
            else if (state == EditState.Dialog)
            {
                this.rectangularArrayEditingDialog.Close();
            }
            state = EditState.None;
            this.ShapeDocument.SetCursor(new CanvasCursor(CanvasCursorType.Selecting));
            this.EndEditing(new ActionResultEventArgs(true, false));
        }


        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }


        public override bool ToggleHotspotsSelections(float x, float y)
        {
            return false;
        }


        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;

        }


        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }


        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        public override bool OnShape(float x, float y)
        {
            if (this.editingArray.DistanceTo(new IxtadorPoint(x, y)) <= this.ScaleFactor * (float)this.ParentDocument.Theme.Aperture / 2)
            {
                return true;
            }
            return false;
        }


        public override bool OnHotspots(float x, float y)
        {
            IxtadorPoint rP = this.CalculateRCorner();
            IxtadorPoint llP = this.CalculateLLCorner();
            if (this.IsMyHotspot(x, y, this.CalculatePosLine()))
            {
                return true;
            }
            if (this.IsMyHotspot(x, y, this.CalculatePosLine1()))
            {
                return true;
            }
            if (this.IsMyHotspot(x, y, this.GetRL(rP, llP)))
            {
                return true;
            }
            if (this.IsMyHotspot(x, y, this.GetDL(rP, llP)))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Used for moving several shapes at once: the change is applied at once and the command is
        /// handed to the caller's list, not committed here.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsEditable(this.editingArray))
            {
                IxtadorShape oldShape = this.editingArray.Clone();
                this.editingArray.Offset(dx, dy);
                ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                undoCommands.Add(command);
            }
        }


        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsEditable(this.editingArray))
            {
                // The preview is copied fresh from the real array each time, so dx and dy count
                // from the start of the drag and do not pile up.
                this.Copy(this.editingArray);
                this.currentArray.Offset(dx, dy);
                graphics.SelectObject(this.ParentDocument.Theme.ActionLayerColor);
                graphics.DrawShapes(this.currentArray.Elements);
            }
        }

        /// <summary>
        /// Rotation turns around the center of the array bounds, matching RotationPoint.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            this.state = EditState.Confirmed;
            ActionToken token = this.Parent.CreateEditShapeAction(this.ParentDocument, ResourceStrings.R(9309));
            IxtadorShape oldShape = this.editingArray.Clone();
            this.editingArray.Rotate(rotationAngle, this.RotationPoint);
            this.ShapeDocument.Update(InvalidateViewLevels.ShapeLayers);
            this.EndEditing();
            this.ShapeDocument.UpdateShapeSpatialQueryModule(this.editingArray);
            ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
            token.AddCommand(command);
            this.Parent.AddAndExecuteUndoableAction(token);
        }

        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int actionLayerColor = this.ParentDocument.Theme.ActionLayerColor;
            // The preview is rotated by the change since the last frame, since currentArray keeps
            // earlier rotations. lastRotationAngle has to match the preview state when a rotation
            // starts.
            this.currentArray.Rotate(rotationAngle - this.lastRotationAngle, rotationRefPoint);
            graphics.SelectObject(actionLayerColor);
            graphics.DrawCsTransform(this.currentArray);
            this.lastRotationAngle = rotationAngle;
        }

        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (this.IsEditable(this.editingArray))
            {
                if (this.IsRotatable())
                {
                    IxtadorShape oldShape = this.editingArray.Clone();
                    this.editingArray.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = this.CreateModityShapeCommand(oldShape, this.editingArray);
                    undoCommands.Add(command);
                }
            }
        }
    }
}
