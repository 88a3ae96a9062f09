/*
 * Edits an existing rectangular array on a canvas through hotspots, dragging, a modal dialog and
 * rotation. Geometry helpers work out the four corners of a dashed outline and the spacing and
 * count hotspots from the array's rotation, spacings and counts and from arrayRect, the box around
 * its basic shapes. A mouse press on a hotspot sets the EditState and pushes a child length- or
 * point-getting action onto the receiver. While that child runs, MouseMove previews the change on
 * currentArray, a clone, and the completion handler writes the result into editingArray inside an
 * undo token. Initialize must run before any drawing or mouse input, because it makes the clone
 * and measures arrayRect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Editing action for one IxtadorRectangularArray. The state field decides which branch of Draw
    /// runs, which preview MouseMove updates and what Escape or Terminate must shut down.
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

        /// <summary>
        /// Bounds of the four quadrants tested against angles normalised by
        /// MathUtil.GetAngleInZeroTo2PI, so every quadrant switch below uses the same edges.
        /// </summary>
        private const double HalfPi = System.Math.PI / 2;
        private const double ThreeHalfPi = System.Math.PI * 3 / 2;
        private const double TwoPi = System.Math.PI * 2;

        /// <summary>
        /// Multiplier on one screen unit in real distance that sets how far each count arrow stands
        /// from its corner. At a scale where DistanceToReal(1f) is 0.5 this gives 3 real units, so
        /// the gap stays the same on screen at any zoom.
        /// </summary>
        private float recFactor = 6f;
        /// <summary>
        /// The array under edit, and the only object that committed changes go into. It must be set
        /// by the constructor or the property before Initialize, which reads it at once.
        /// </summary>
        private IxtadorRectangularArray editingArray = null;
        /// <summary>
        /// Filled with the whole array's boundary in Initialize.
        /// </summary>
        private IxtadorRectangle arraySpace = null;
        /// <summary>
        /// Box around the array's basic shapes, measured once in Initialize. Every corner, hotspot
        /// and count formula reads its Width, Height or LowerLeftCorner.
        /// </summary>
        private IxtadorRectangle arrayRect = null;
        private EditState state = EditState.None;
        /// <summary>
        /// Child point-getting action for row and column counts. It holds a value only while such a
        /// state is active, and Escape sets it back to null.
        /// </summary>
        private PointGettingAction pGettingAction = null;
        /// <summary>
        /// Child length-getting action for the two spacings, kept and cleared the same way as
        /// pGettingAction.
        /// </summary>
        private LengthGettingAction lGettingAction = null;
        /// <summary>
        /// Mouse-down position of a drag. MouseUp measures the total move from here.
        /// </summary>
        private IxtadorPoint refPoint = null;
        /// <summary>
        /// Last mouse position during a drag. MouseMove shifts the preview by the step since this
        /// point and then moves it up to the cursor.
        /// </summary>
        private IxtadorPoint refPoint1 = null;
        /// <summary>
        /// Preview clone that Draw shows while moving or editing and that DrawRotation turns. Copy
        /// replaces it.
        /// </summary>
        private IxtadorRectangularArray currentArray = null;
        private IRectangularArrayEditingDialog rectangularArrayEditingDialog = null;
        /// <summary>
        /// Angle already applied to currentArray by DrawRotation, so each frame adds only the
        /// difference.
        /// </summary>
        private float lastRotationAngle;

        /// <summary>
        /// Allocates both rectangles up front, because Boundary writes into an existing rectangle
        /// and Initialize needs them filled.
        /// </summary>
        public RectangularArrayEditingAction() : base()
        {
            this.arraySpace = new IxtadorRectangle();
            this.arrayRect = new IxtadorRectangle();
        }

        /// <summary>
        /// Sets the array to edit. Chaining to this() makes sure the rectangles exist as well.
        /// </summary>
        public RectangularArrayEditingAction(IxtadorRectangularArray array) : this()
        {
            this.editingArray = array;
        }
        /// <summary>
        /// Lets the array be set after construction. It must not be null by the time Initialize
        /// runs.
        /// </summary>
        public IxtadorRectangularArray EditingArray
        {
            get { return this.editingArray; }

            set { this.editingArray = value; }
        }

        /// <summary>
        /// 旋转基准点。
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                // A fresh rectangle is filled on each read, so the centre follows the array after
                // any move or rotation.
                IxtadorRectangle bounds = new IxtadorRectangle();
                this.editingArray.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// 旋转基准点。
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                // Same centre as RotationRefPoint, worked out anew on each read. RotationCompleted
                // turns the committed array about this point.
                IxtadorRectangle bounds = new IxtadorRectangle();
                this.editingArray.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// 是否可以进行旋转操作。
        /// </summary>
        public override bool ShapeRotatable => true;

        /// <summary>
        /// Finds the base corner of the outline from arrayRect and the rotation: the corner of the
        /// element box's outline in the array's frame that lies least along its X and most along
        /// its Y. A negative spacing turns the frame by a quarter or half turn first, so the same
        /// four quadrant formulas serve every sign combination.
        /// </summary>
        private IxtadorPoint CalculateLCorner()
        {
            // If no quadrant branch below matches, as with a NaN angle, the point stays at (0,0).
            float x = 0; float y = 0;
            float rotate = this.editingArray.Rotation;
            // Both spacings negative turns the frame half a turn, only X negative turns it by +π/2
            // and only Y negative by −π/2. The quadrant formulas then need no sign cases of their
            // own.
            if (this.editingArray.XSpacing < 0 && this.editingArray.YSpacing < 0)
            {
                rotate = rotate + (float)System.Math.PI;
            }
            else if (this.editingArray.XSpacing < 0) rotate = rotate + (float)(System.Math.PI / 2);
            else if (this.editingArray.YSpacing < 0) rotate = rotate - (float)(System.Math.PI / 2);

            // The array's X axis on the canvas runs along (cos(−Rotation), sin(−Rotation)), the
            // same direction CalculatePosLine offsets along.
            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            // The angle is normalised only after the cosine and sine are taken, since those do not
            // change by whole turns. The normalised value only chooses the quadrant.
            rotate = MathUtil.GetAngleInZeroTo2PI(rotate);
            float baseDistX = this.arrayRect.Width;
            float baseDistY = this.arrayRect.Height;
            if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                // Example: both spacings negative with Rotation 0 gives rotate π, which belongs to
                // the next branch, not this one. Here the angle lies past a half turn and up to
                // three quarters.
                x = (this.arrayRect.LowerLeftCorner.X) + baseDistX * cosir * cosir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistX * cosir * sinir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                // Example: rotate π gives cosir −1 and sinir 0, so x = LL.X + W and y = LL.Y,
                // which is the lower right corner of arrayRect.
                x = (this.arrayRect.LowerLeftCorner.X) + baseDistX + baseDistY * cosir * sinir;
                y = (this.arrayRect.LowerLeftCorner.Y) + baseDistY * sinir * sinir;
            }
            else if (rotate >= 0 && rotate <= HalfPi)
            {
                // Example: rotate 0 gives cosir 1 and sinir 0, so x = LL.X and y = LL.Y + H, which
                // is the upper left corner of arrayRect.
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
        /// Walks from the base corner along the array's column direction to the far end of the
        /// first edge. dxAbs takes its length from |YSpacing| over ColumnCount − 1 steps, and the
        /// cell height and width are added as the quadrant needs.
        /// </summary>
        private IxtadorPoint CalculateRCorner()
        {
            float x = 0; float y = 0;
            float rotate = this.editingArray.Rotation;
            float baseDistX = this.arrayRect.Width;
            float baseDistY = this.arrayRect.Height;
            // The local names are crossed: dxAbs comes from YSpacing and dyAbs from XSpacing.
            float dxAbs = System.Math.Abs(this.editingArray.YSpacing);
            float dyAbs = System.Math.Abs(this.editingArray.XSpacing);
            int numX = this.editingArray.RowCount;
            int numY = this.editingArray.ColumnCount;
            if (this.editingArray.XSpacing < 0 && this.editingArray.YSpacing < 0)
            {
                rotate = rotate + (float)System.Math.PI;
            }
            else if (this.editingArray.XSpacing < 0)
            {
                rotate = rotate + (float)(System.Math.PI / 2);
                // When only one spacing is negative the frame is a quarter turn round, so the X
                // spacing and the row count take the roles of the Y spacing and the column count.
                dxAbs = dyAbs;
                numY = numX;
            }
            else if (this.editingArray.YSpacing < 0)
            {
                rotate = rotate - (float)(System.Math.PI / 2);
                dxAbs = dyAbs;
                numY = numX;
            }

            // Example: Rotation 0 with positive spacings, YSpacing 10, ColumnCount 3 and a cell of
            // 4 by 2 take the rotate-0 branch. That gives x = L.X and y = L.Y − (20 + 2), so this
            // corner lies 22 below the base corner.
            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            rotate = MathUtil.GetAngleInZeroTo2PI(rotate);
            // The result is built on the base corner, so any change to CalculateLCorner moves
            // every other corner as well.
            IxtadorPoint center = CalculateLCorner();
            if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                x = (center.X) + (dxAbs * (numY - 1) + baseDistX * sinir - baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) + baseDistX * sinir - baseDistY * cosir) * cosir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                x = (center.X) + (dxAbs * (numY - 1) - baseDistX * sinir - baseDistY * cosir) * sinir;
                y = (center.Y) - (dxAbs * (numY - 1) - baseDistX * sinir - baseDistY * cosir) * cosir;
            }
            else if (rotate >= 0 && rotate <= HalfPi)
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
        /// Corner reached from the base corner by running along the array's other direction. Draw
        /// links it back to the base corner to close the outline.
        /// </summary>
        private IxtadorPoint CalculateLLCorner()
        {
            return this.CalculateFarCorner(this.CalculateLCorner());
        }
        /// <summary>
        /// Corner reached from CalculateRCorner along the same direction, so it sits opposite the
        /// base corner.
        /// </summary>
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
            // Unlike the two callers' corner helpers, this one does not turn the frame for
            // negative spacings. It keeps the raw rotation and picks the direction of travel from
            // the signs further down.
            float dxAbs = System.Math.Abs(this.editingArray.XSpacing);
            float dyAbs = System.Math.Abs(this.editingArray.YSpacing);
            int numX = this.editingArray.RowCount;
            int numY = this.editingArray.ColumnCount;
            float cosir = (float)System.Math.Cos(-rotate);
            float sinir = (float)System.Math.Sin(-rotate);
            rotate = MathUtil.GetAngleInZeroTo2PI(this.editingArray.Rotation);
            // Length of the centre-to-centre run: XSpacing with RowCount − 1 steps here, YSpacing
            // with ColumnCount − 1 steps on the next line. A count of 1 gives 0, so only the cell
            // size is left.
            float rowLength = dxAbs * (numX - 1);
            float colLength = dyAbs * (numY - 1);
            float k;
            float u;
            if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
            {
                // k is the distance along the array's X direction and u the distance along its Y
                // direction, each made up of the run plus the cell's extent in that quadrant.
                k = rowLength - baseDistX * cosir + baseDistY * sinir;
                u = colLength + baseDistX * sinir - baseDistY * cosir;
            }
            else if (rotate > HalfPi && rotate <= System.Math.PI)
            {
                k = rowLength - baseDistX * cosir - baseDistY * sinir;
                u = colLength - baseDistX * sinir - baseDistY * cosir;
            }
            else if (rotate >= 0 && rotate <= HalfPi)
            {
                // Example: Rotation 0, XSpacing 8, RowCount 4 and a cell width of 4 give k = 24 +
                // 4 = 28. With positive spacings the last branch below moves the start 28 along
                // +X.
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
                // Reached only when the normalised angle falls in no quadrant, in which case (0,0)
                // is returned.
                return new IxtadorPoint(x, y);
            }

            // Both spacings negative travels k backwards. A single negative spacing travels u
            // along the perpendicular, on one side or the other, and positive spacings travel k
            // forwards.
            bool xNegative = this.editingArray.XSpacing < 0;
            bool yNegative = this.editingArray.YSpacing < 0;
            if (xNegative && yNegative)
            {
                x = start.X - k * cosir;
                y = start.Y - k * sinir;
            }
            else if (yNegative)
            {
                x = start.X - u * sinir;
                y = start.Y + u * cosir;
            }
            else if (xNegative)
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
            // The X spacing hotspot lies one XSpacing from the base corner along the rotation
            // direction, where the array's next copy along X stands. A negative value puts it on
            // the opposite side.
            IxtadorPoint refPoint = CalculateLCorner();

            // Example: Rotation 0 and XSpacing 8 put the hotspot 8 to the right of the base
            // corner, and XSpacing −8 puts it 8 to the left.
            refPoint.Offset(this.editingArray.XSpacing * (float)System.Math.Cos(-this.editingArray.Rotation),
                this.editingArray.XSpacing * (float)System.Math.Sin(-this.editingArray.Rotation));
            return refPoint;
        }
        private IxtadorPoint CalculatePosLine1()
        {
            // The Y spacing hotspot lies one YSpacing from the base corner along the
            // perpendicular, so its place changes as the spacing changes.
            IxtadorPoint refPoint = CalculateLCorner();

            // Example: Rotation 0 and YSpacing 10 put the hotspot 10 below the base corner,
            // matching the downward run of CalculateRCorner.
            refPoint.Offset(this.editingArray.YSpacing * (float)System.Math.Sin(-this.editingArray.Rotation),
                -this.editingArray.YSpacing * (float)System.Math.Cos(-this.editingArray.Rotation));
            return refPoint;
        }
        /// <summary>
        /// 得到行数编辑的参考角点
        /// </summary>
        private IxtadorPoint GetRL(IxtadorPoint leftP, IxtadorPoint rightP)
        {
            // When the two spacings share a sign the row corner is rightP, and when exactly one is
            // negative it is leftP. Draw and MouseDown pass (rCorner, llCorner).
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
            // Always returns the other point from GetRL for the same spacings, so the row arrow
            // and the column arrow never share a corner.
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
        /// Places the column-count arrow at distance r from urP, with components r·sin θ and r·cos
        /// θ, where θ is fixP.AngleBetweenPoints(urP). Because r is in screen units, the arrow
        /// keeps its offset as the view zooms.
        /// </summary>
        private IxtadorPoint GetXRefPoint(IxtadorPoint fixP, IxtadorPoint urP)
        {
            float theta = fixP.AngleBetweenPoints(urP);
            float r = this.IActionReceiver.DistanceToReal(1f) * this.recFactor;
            float x = (float)(urP.X + r * System.Math.Sin(theta));
            float y = (float)(urP.Y + r * System.Math.Cos(theta));
            return new IxtadorPoint(x, y);
        }

        /// <summary>
        /// Same formula as GetXRefPoint. The row and column arrows differ only by the corner passed
        /// in, which comes from GetRL or GetDL.
        /// </summary>
        private IxtadorPoint GetYRefPoint(IxtadorPoint fixP, IxtadorPoint urP)
        {
            float theta = fixP.AngleBetweenPoints(urP);
            float r = this.IActionReceiver.DistanceToReal(1f) * this.recFactor;
            float x = (float)(urP.X + r * System.Math.Sin(theta));
            float y = (float)(urP.Y + r * System.Math.Cos(theta));
            return new IxtadorPoint(x, y);
        }
        /// <summary>
        /// Turns a distance across the array into a column count. The cell-size term for the
        /// quadrant is removed, the rest is divided by YSpacing, and the result is made absolute,
        /// raised by 1 and rounded. Example: Rotation 0, cell height 2, YSpacing 10 and a distance
        /// of 22 give (22 − 2) / 10 = 2 and then 3 columns.
        /// </summary>
        private int YDist(float xValue)
        {
            // A YSpacing of 0 leaves −1 here and the result is −1. Callers apply only counts above
            // 0, so that input is ignored.
            float num = -1;

            if (this.editingArray.YSpacing != 0)
            {
                float cosir = (float)System.Math.Cos(-this.editingArray.Rotation);
                float sinir = (float)System.Math.Sin(-this.editingArray.Rotation);
                float rotate = MathUtil.GetAngleInZeroTo2PI(this.editingArray.Rotation);
                if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
                {
                    num = (xValue - this.arrayRect.Width * sinir + this.arrayRect.Height * cosir) / this.editingArray.YSpacing;
                }
                else if (rotate > HalfPi && rotate <= System.Math.PI)
                {
                    num = (xValue + this.arrayRect.Width * sinir + this.arrayRect.Height * cosir) / this.editingArray.YSpacing;
                }
                else if (rotate >= 0 && rotate <= HalfPi)
                {
                    num = (xValue + this.arrayRect.Width * sinir - this.arrayRect.Height * cosir) / this.editingArray.YSpacing;
                }
                else if (rotate > ThreeHalfPi && rotate <= TwoPi)
                {
                    num = (xValue - this.arrayRect.Width * sinir - this.arrayRect.Height * cosir) / this.editingArray.YSpacing;
                }
                num = System.Math.Abs(num) + 1;

            }
            // Math.Round uses round-half-to-even by default, so a raw value of 2.5 becomes 2 and
            // 3.5 becomes 4.
            return (int)System.Math.Round(num);
        }
        /// <summary>
        /// Row-count counterpart of YDist using XSpacing and the cell width. Example: Rotation 0,
        /// cell width 4, XSpacing 8 and a distance of 28 give (28 − 4) / 8 = 3 and then 4 rows.
        /// </summary>
        private int XDist(float yValue)
        {
            float num = -1;
            if (this.editingArray.XSpacing != 0)
            {
                float cosir = (float)System.Math.Cos(-this.editingArray.Rotation);
                float sinir = (float)System.Math.Sin(-this.editingArray.Rotation);
                float rotate = MathUtil.GetAngleInZeroTo2PI(this.editingArray.Rotation);
                if (rotate > System.Math.PI && rotate <= ThreeHalfPi)
                {
                    num = (yValue + this.arrayRect.Width * cosir - this.arrayRect.Height * sinir) / this.editingArray.XSpacing;
                }
                else if (rotate > HalfPi && rotate <= System.Math.PI)
                {
                    num = (yValue + this.arrayRect.Width * cosir + this.arrayRect.Height * sinir) / this.editingArray.XSpacing;
                }
                else if (rotate >= 0 && rotate <= HalfPi)
                {
                    num = (yValue - this.arrayRect.Width * cosir + this.arrayRect.Height * sinir) / this.editingArray.XSpacing;
                }
                else if (rotate > ThreeHalfPi && rotate <= TwoPi)
                {
                    num = (yValue - this.arrayRect.Width * cosir - this.arrayRect.Height * sinir) / this.editingArray.XSpacing;
                }
                num = System.Math.Abs(num) + 1;
            }
            return (int)System.Math.Round(num);
        }

        /// <summary>
        /// Rejects only a zero length. A negative length passes and puts the array on the other
        /// side of its base corner.
        /// </summary>
        private void OnLengthValidate(object sender, LengthValidationEventArgs e)
        {
            if (e.Length == 0.0)
            {
                e.ErrorMessage = Strings.PleaseInputXSpacingOrYSpacingNotZero;
                e.LengthIsValid = false;
            }
            else
            {
                e.LengthIsValid = true;
            }
        }


        /// <summary>
        /// Completion handler for a spacing edit. The child is removed first so that it stops
        /// taking input, and the old shape is cloned before any change so that the undo command can
        /// restore it.
        /// </summary>
        private void OnLengthResult(object sender, ActionResultEventArgs e)
        {
            this.IActionReceiver.RemoveAction(this.lGettingAction);
            IxtadorShape oldShape = this.editingArray.Clone();
            if (!e.Cancelled)
            {
                if (this.state == EditState.EditingXSpacing)
                {
                    // The undo token wraps the whole change. It is issued before the spacing is
                    // set and returned only after the property-changed command is added.
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Edit);
                    this.editingArray.XSpacing = this.lGettingAction.AcquiredLength;
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // EndEditing invalidates the preview and reports a successful completion
                    // before the receiver is told of the changed property.
                    this.EndEditing(new ActionResultEventArgs(false, true));
                    this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
                else if (this.state == EditState.EditingYSpacing)
                {
                    ActionToken token1 = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Edit);
                    this.editingArray.YSpacing = this.lGettingAction.AcquiredLength;
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                    this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                    ICommand command1 = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                    token1.AddCommand(command1);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token1);
                }
            }
            // Confirmed is set even when the child was cancelled. It returns to None only on
            // Escape or on a mouse press that is not a left click on an editable array.
            this.state = EditState.Confirmed;
        }


        /// <summary>
        /// Completion handler for a row or column count, picked as a point with the child
        /// point-getting action. The base corner is measured before any change.
        /// </summary>
        private void OnArrayRowOrColFinished(object sender, ActionResultEventArgs e)
        {
            this.IActionReceiver.RemoveAction(this.pGettingAction);
            IxtadorPoint lCorner = this.CalculateLCorner();
            IxtadorShape oldShape = this.editingArray.Clone();
            if (!e.Cancelled)
            {
                if (this.state == EditState.EditingColumnCount)
                {
                    // The picked point is turned into its distance from the array's X axis, which
                    // the layout turns by -Rotation, so the distance is along the array's Y and
                    // YDist maps it to columns. Rows use the distance from its Y axis, along X.
                    float angle = lCorner.PerpendicularDistanceTo(-this.editingArray.Rotation, this.pGettingAction.AcquiredPoint);
                    int num = this.YDist(angle);
                    // A count of 0 or less, including the −1 from a zero spacing, leaves the array
                    // untouched and issues no undo token. Editing still ends.
                    if (num > 0)
                    {
                        ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Edit);
                        this.editingArray.ColumnCount = num;
                        this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                        ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                        token.AddCommand(command);
                        this.IActionReceiver.UndoRedoStack.ReturnToken(token);

                    }
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                }
                else if (this.state == EditState.EditingRowCount)
                {
                    float angle1 = lCorner.PerpendicularDistanceTo(-this.editingArray.Rotation + (float)(System.Math.PI / 2),
                        this.pGettingAction.AcquiredPoint);
                    int num1 = this.XDist(angle1);
                    if (num1 > 0)
                    {
                        ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Edit);
                        this.editingArray.RowCount = num1;
                        this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                        ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                        token.AddCommand(command);
                        this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.EndEditing(new ActionResultEventArgs(false, true));
                }
            }
            this.state = EditState.Confirmed;
        }


        /// <summary>
        /// Invalidates the area of the old preview and then replaces it with a fresh clone of src.
        /// A null src keeps the current preview.
        /// </summary>
        private void Copy(IxtadorRectangularArray src)
        {
            if (src != null)
            {
                this.Clear(this.currentArray);
                this.currentArray = (IxtadorRectangularArray)src.Clone();
            }
        }


        /// <summary>
        /// Only asks the array to invalidate its area on screen. The field that holds it keeps its
        /// value.
        /// </summary>
        private void Clear(IxtadorRectangularArray a)
        {
            if (a != null)
            {
                a.InvalidateShape();
            }
        }


        /// <summary>
        /// Invalidates the preview and raises completion with the base class's default result.
        /// MouseUp and RotationCompleted call this overload.
        /// </summary>
        private void EndEditing()
        {
            this.Clear(this.currentArray);
            this.PerformActionCompleted();
        }

        /// <summary>
        /// Same as the other overload, but reports the given result, such as cancelled or completed
        /// with a change.
        /// </summary>
        private void EndEditing(ActionResultEventArgs e)
        {
            this.Clear(this.currentArray);
            this.PerformActionCompleted(e);
        }

        /// <summary>
        /// In LightweightRotating only the rotation hotspots are drawn. Otherwise the outline,
        /// hotspots and arrows are drawn from editingArray, so they stay at the committed geometry
        /// while currentArray shows the pending change.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            int hotspotColor = this.IActionReceiver.Environment.EditableHotspotColor;
            int selectionColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float hotspotLength = this.IActionReceiver.DistanceToReal(1f) * (float)this.IActionReceiver.Environment.HotspotPixelSize;
            if (this.state == EditState.LightweightRotating)
            {
                this.DrawRotationSupportedHotspots(graphics, true);
            }
            else
            {
                IxtadorPoint lCorner = this.CalculateLCorner();
                IxtadorPoint rCorner = this.CalculateRCorner();
                IxtadorPoint llCorner = this.CalculateLLCorner();
                IxtadorPoint urCorner = this.CalculateURCorner();
                IxtadorPoint refPointL = GetDL(rCorner, llCorner);
                IxtadorPoint refPointU = GetRL(rCorner, llCorner);
                // The local names are crossed: xRefP holds the Y spacing hotspot and yRefP the X
                // spacing one. The highlight below matches each editing state to its own hotspot.
                IxtadorPoint xRefP = this.CalculatePosLine1();
                IxtadorPoint yRefP = this.CalculatePosLine();
                graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.EnableDashMode();
                graphics.DrawLine(lCorner, rCorner);
                graphics.DrawLine(rCorner, urCorner);
                graphics.DrawLine(urCorner, llCorner);
                graphics.DrawLine(llCorner, lCorner);
                graphics.DisableDashMode();
                graphics.DrawHotspot(yRefP, hotspotLength, hotspotColor);
                graphics.DrawHotspot(xRefP, hotspotLength, hotspotColor);
                // Column-count arrow beside the GetDL corner and row-count arrow beside the GetRL
                // corner, each pointing along the line from the base corner to that corner.
                graphics.DrawHotspotArrow(this.GetXRefPoint(lCorner, refPointL), lCorner.AngleBetweenPoints(refPointL), hotspotLength, hotspotColor);
                graphics.DrawHotspotArrow(this.GetYRefPoint(lCorner, refPointU), lCorner.AngleBetweenPoints(refPointU), hotspotLength, hotspotColor);
                // At rest or just after a confirmed edit, the committed array is drawn together
                // with its rotation hotspots and boundary.
                if (this.state == EditState.None
                    || this.state == EditState.Confirmed)
                {
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(this.editingArray.ExplodedArrayShapes);
                    this.DrawRotationSupportedHotspots(graphics, false);
                    this.DrawEditingShapeBoundary(graphics, this.editingArray);
                }
                else if (this.state == EditState.Moving
                    || this.state == EditState.EditingColumnCount
                    || this.state == EditState.EditingYSpacing
                    || this.state == EditState.EditingRowCount
                    || this.state == EditState.EditingXSpacing)
                {
                    // During a drag or an edit the preview is drawn, and the active hotspot is
                    // drawn again in the selection colour over the plain one already drawn. In
                    // Dialog state only the outline and hotspots appear.
                    graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(this.currentArray.ExplodedArrayShapes);
                    if (this.state == EditState.EditingColumnCount)
                        graphics.DrawHotspotArrow(this.GetXRefPoint(lCorner, refPointL), lCorner.AngleBetweenPoints(refPointL), hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingRowCount)
                        graphics.DrawHotspotArrow(this.GetYRefPoint(lCorner, refPointU), lCorner.AngleBetweenPoints(refPointU), hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingYSpacing)
                        graphics.DrawHotspot(xRefP, hotspotLength, selectionColor);
                    else if (this.state == EditState.EditingXSpacing)
                        graphics.DrawHotspot(yRefP, hotspotLength, selectionColor);
                }
            }
        }


        /// <summary>
        /// Adds no menu items of its own beyond those the base class adds.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);
        }

        /// <summary>
        /// The base class is initialised first so that IActionReceiver is set. After that the
        /// preview clone is made, and the whole boundary and the box around the basic shapes are
        /// measured.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(Strings.ActionMissingReceiver);
            }
            else
            {
                base.Initialize(actReceiver);
                this.Copy(this.editingArray);
                this.editingArray.Boundary(this.arraySpace);
                bool flag = ShapeUtil.Boundary(this.editingArray.BasicShapeList, this.arrayRect);
            }
        }

        /// <summary>
        /// Escape cancels whatever edit is running. Any other key is passed to Nudge with the
        /// committed array.
        /// </summary>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.KActionMissingParamater);
            }
            else
            {
                if (keyEventArgs.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    if (this.state != EditState.None)
                    {
                        // The child action or dialog that belongs to the current state is shut
                        // down first. If that raises a completion handler that sets Confirmed, the
                        // assignment below still leaves None.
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
                            this.rectangularArrayEditingDialog.CloseForm();
                        }
                        this.state = EditState.None;
                        this.EndEditing(new ActionResultEventArgs(true));
                        this.pGettingAction = null;
                        this.lGettingAction = null;
                        this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                        this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        // Handled is set only when an edit was cancelled. Escape with nothing
                        // running is left for others to handle.
                        keyEventArgs.Handled = true;
                    }
                }
                else
                    this.Nudge(keyEventArgs, this.editingArray);
            }
        }

        /// <summary>
        /// Key releases need no handling in this action.
        /// </summary>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// A left press on an editable array starts an edit only from None. Tests run in a fixed
        /// order: rotation handles, the X spacing hotspot, the Y spacing hotspot, the row arrow,
        /// the column arrow and then the shape itself, so the earliest match wins where targets
        /// overlap.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.ActionMissingParamater);
            }
            else
            {
                if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left && this.IsShapeEditable(this.editingArray))
                {
                    if (this.state == EditState.None)
                    {
                        IxtadorPoint lCorner = this.CalculateLCorner();
                        IxtadorPoint rCorner = this.CalculateRCorner();
                        IxtadorPoint llCorner = this.CalculateLLCorner();
                        IxtadorPoint y1 = this.CalculatePosLine();
                        IxtadorPoint x1 = this.CalculatePosLine1();
                        IxtadorPoint refPoint1Node = this.GetDL(rCorner, llCorner);
                        IxtadorPoint refPoint2Node = this.GetRL(rCorner, llCorner);
                        if (this.CanRotate(mouseEventArgs))
                        {
                            this.state = EditState.LightweightRotating;
                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, y1))
                        {
                            // The cursor jumps to the hotspot so that the length input begins from
                            // the current spacing.
                            this.IActionReceiver.SetCursorPosition(y1.X, y1.Y);
                            this.state = EditState.EditingXSpacing;
                            this.lGettingAction = this.IActionReceiver.CreateLengthGettingAction();
                            this.lGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.OnLengthResult);
                            this.IActionReceiver.PushAction(this.lGettingAction);
                            // When the spacing is negative the hotspot lies on the far side of the
                            // base corner, so the angle toward it is turned by π before it is
                            // given to the length child.
                            float angle = lCorner.AngleBetweenPoints(y1);
                            if (this.editingArray.XSpacing < 0)
                            {
                                angle = angle + (float)System.Math.PI;
                            }

                            this.lGettingAction.Initialize(this.IActionReceiver, lCorner, angle, new System.EventHandler<LengthValidationEventArgs>(this.OnLengthValidate));

                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, x1))
                        {
                            this.IActionReceiver.SetCursorPosition(x1.X, x1.Y);
                            this.state = EditState.EditingYSpacing;
                            this.lGettingAction = this.IActionReceiver.CreateLengthGettingAction();
                            this.lGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.OnLengthResult);
                            this.IActionReceiver.PushAction(this.lGettingAction);
                            float angle1 = lCorner.AngleBetweenPoints(x1);
                            if (this.editingArray.YSpacing < 0) angle1 = angle1 + (float)System.Math.PI;
                            this.lGettingAction.Initialize(this.IActionReceiver, lCorner, angle1, new System.EventHandler<LengthValidationEventArgs>(this.OnLengthValidate));

                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetYRefPoint(lCorner, refPoint2Node)))
                        {
                            // The arrow is hit-tested at its offset point, but the cursor jumps to
                            // the corner itself.
                            this.IActionReceiver.SetCursorPosition(refPoint2Node.X, refPoint2Node.Y);
                            this.state = EditState.EditingRowCount;
                            this.pGettingAction = this.IActionReceiver.CreatePointGettingAction();
                            this.pGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.OnArrayRowOrColFinished);
                            this.IActionReceiver.PushAction(this.pGettingAction);
                            this.pGettingAction.Initialize(this.IActionReceiver);
                            mouseEventArgs.Cancel = true;
                        }
                        else if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.GetXRefPoint(lCorner, refPoint1Node)))
                        {
                            this.IActionReceiver.SetCursorPosition(refPoint1Node.X, refPoint1Node.Y);
                            this.state = EditState.EditingColumnCount;
                            this.pGettingAction = this.IActionReceiver.CreatePointGettingAction();
                            this.pGettingAction.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this.OnArrayRowOrColFinished);
                            this.IActionReceiver.PushAction(this.pGettingAction);
                            this.pGettingAction.Initialize(this.IActionReceiver);
                            mouseEventArgs.Cancel = true;
                        }
                        else if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == 0)
                        {
                            if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                if (mouseEventArgs.Clicks > 1)
                                {
                                    // A double-click opens the modal dialog. The state stays
                                    // Dialog until ShowFormModal returns, so Escape or Terminate
                                    // can close the form in the meantime.
                                    this.rectangularArrayEditingDialog = (IRectangularArrayEditingDialog)this.IActionReceiver.CanvasDialogFactory.CreateDialog(CanvasDialogType.RectangularArrayEditing);
                                    this.rectangularArrayEditingDialog.Initialize(this.editingArray, this.IActionReceiver);
                                    this.state = EditState.Dialog;
                                    if (this.rectangularArrayEditingDialog.ShowFormModal() == DialogResult.OK)
                                    {
                                        this.state = EditState.None;
                                        ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Edit);
                                        // The clone is taken before the seven dialog values are
                                        // copied in, so undo returns all of them together.
                                        IxtadorShape oldShape = this.editingArray.Clone();
                                        this.editingArray.RowCount = this.rectangularArrayEditingDialog.RowCount;
                                        this.editingArray.ColumnCount = this.rectangularArrayEditingDialog.ColumnCount;
                                        this.editingArray.RowOffset = this.rectangularArrayEditingDialog.RowOffset;
                                        this.editingArray.ColumnOffset = this.rectangularArrayEditingDialog.ColumnOffset;
                                        this.editingArray.ArrayAngle = this.rectangularArrayEditingDialog.ArrayAngle;
                                        this.editingArray.ArrayScanDirection = this.rectangularArrayEditingDialog.RectangularArrayScanningDirection;
                                        this.editingArray.CellScanDirection = this.rectangularArrayEditingDialog.RectangularArrayCellScanningDirection;
                                        this.EndEditing(new ActionResultEventArgs(false, true));
                                        this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                                        this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                                        ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                                        token.AddCommand(command);
                                        this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                                    }
                                    else
                                    {
                                        this.state = EditState.None;
                                    }
                                    mouseEventArgs.Cancel = true;
                                }
                                else
                                {
                                    // A single click starts a drag. Both reference points begin at
                                    // the press position, one for the total move and one for the
                                    // step of each frame.
                                    this.state = EditState.Moving;
                                    this.refPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    this.refPoint1 = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                    mouseEventArgs.Cancel = true;
                                }

                            }
                        }
                    }
                    // Overrides the Cancel values set above from the final state. After a dialog
                    // closes the state is None again, so that press is not cancelled.
                    mouseEventArgs.Cancel = (this.state != EditState.None);
                }
                else if (this.state == EditState.Confirmed)
                {
                    this.state = EditState.None;
                    mouseEventArgs.Cancel = true;
                }
                base.MouseDown(mouseEventArgs);
            }
        }

        /// <summary>
        /// Updates the preview for the active state, sets the cursor and redraws only the action
        /// layers, so the committed shapes are not redrawn on each move.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.ActionMissingParamater);
            }
            else
            {
                IxtadorPoint lCorner = this.CalculateLCorner();
                if (state == EditState.EditingColumnCount)
                {
                    // Counts follow the child's acquired point, not the raw mouse position, and
                    // only values above 0 reach the preview.
                    float angle = lCorner.PerpendicularDistanceTo(-this.editingArray.Rotation, this.pGettingAction.AcquiredPoint);
                    int num = this.YDist(angle);
                    if (num > 0) this.currentArray.ColumnCount = num;
                }
                else if (state == EditState.EditingRowCount)
                {
                    float angle2 = lCorner.PerpendicularDistanceTo(-this.editingArray.Rotation + (float)(System.Math.PI / 2), this.pGettingAction.AcquiredPoint);
                    int num2 = this.XDist(angle2);
                    if (num2 > 0) this.currentArray.RowCount = num2;
                }
                else if (state == EditState.EditingXSpacing) this.currentArray.XSpacing = this.lGettingAction.AcquiredLength;
                else if (state == EditState.EditingYSpacing) this.currentArray.YSpacing = this.lGettingAction.AcquiredLength;
                else if (state == EditState.Moving)
                {
                    // Moves by the step since the last event and then advances refPoint1, so the
                    // steps add up to the total that MouseUp measures from refPoint.
                    this.currentArray.Move(mouseEventArgs.X - this.refPoint1.X, mouseEventArgs.Y - this.refPoint1.Y);
                    this.refPoint1.Move(mouseEventArgs.X, mouseEventArgs.Y);
                }

                // && binds tighter than ||, so Moving always shows the move cursor, while None
                // shows it only over the shape and away from every hotspot.
                if (this.state == EditState.Moving
                    || this.state == EditState.None
                    && this.OnShape(mouseEventArgs.X, mouseEventArgs.Y)
                    && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
                }
                else
                {
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
                mouseEventArgs.Cancel = true;
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
        }


        /// <summary>
        /// Finishes a drag. The committed array moves by the total offset from the press point
        /// inside one undo token.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.ActionMissingParamater);
            }
            else
            {
                if (this.state == EditState.Moving)
                {
                    state = EditState.None;
                    float dx = mouseEventArgs.X - this.refPoint.X;
                    float dy = mouseEventArgs.Y - this.refPoint.Y;
                    // A press and release at the same point adds no undo entry and ends no
                    // editing. The state simply returns to None.
                    if (dx != 0 || dy != 0)
                    {
                        IxtadorShape oldArray = this.editingArray.Clone();
                        // The undo label is read from the string table by number.
                        ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(5481));
                        this.editingArray.Move(dx, dy);
                        this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        this.EndEditing();
                        this.IActionReceiver.ShapePropertyChanged(this.editingArray);
                        ICommand command = this.CreateShapePropertyChangedCmd(oldArray, this.editingArray);
                        token.AddCommand(command);
                        this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    }
                }
            }
        }


        /// <summary>
        /// The wheel is ignored by this action.
        /// </summary>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// Shuts down the child action or dialog tied to the current state, resets the cursor and
        /// reports the edit as cancelled.
        /// </summary>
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
                this.rectangularArrayEditingDialog.CloseForm();
            }
            state = EditState.None;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.EndEditing(new ActionResultEventArgs(true, false));
        }


        /// <summary>
        /// Selected hotspots are not moved as a group by this action.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
        }


        /// <summary>
        /// No hotspot can be toggled into a selection, so this always reports false.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            return false;
        }


        /// <summary>
        /// Always false: hotspot selections are not added by this action.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;

        }


        /// <summary>
        /// Draws nothing for multiple editing.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }


        /// <summary>
        /// Has no selected hotspots to draw.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// A point counts as on the shape within half the selection pixel distance, converted to
        /// real units. For example, 6 pixels at DistanceToReal(1f) = 0.5 gives a tolerance of 1.5.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if (this.editingArray.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(1f) * (float)this.IActionReceiver.Environment.SelectionPixelDistance / 2)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// MouseMove uses this to pick the cursor. It tests the two spacing hotspots and the two
        /// count corners returned by GetRL and GetDL, and stops at the first match.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            IxtadorPoint rP = this.CalculateRCorner();
            IxtadorPoint llP = this.CalculateLLCorner();
            if (this.OnHotspot(x, y, this.CalculatePosLine()))
            {
                return true;
            }
            if (this.OnHotspot(x, y, this.CalculatePosLine1()))
            {
                return true;
            }
            if (this.OnHotspot(x, y, this.GetRL(rP, llP)))
            {
                return true;
            }
            if (this.OnHotspot(x, y, this.GetDL(rP, llP)))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Applies a move driven from outside at once and adds its undo command to the caller's
        /// list instead of issuing a token of its own. Arrays that cannot be edited are skipped.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingArray))
            {
                IxtadorShape oldShape = this.editingArray.Clone();
                this.editingArray.Move(dx, dy);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                undoCommands.Add(command);
            }
        }


        /// <summary>
        /// Re-clones the committed array on every frame and offsets it by the total dx and dy, so
        /// the offsets do not add up across frames.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsShapeEditable(this.editingArray))
            {
                this.Copy(this.editingArray);
                this.currentArray.Move(dx, dy);
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(this.currentArray.ExplodedArrayShapes);
            }
        }

        /// <summary>
        /// The pivot is read from RotationPoint at this moment, which is the centre of the current
        /// boundary. The whole rotation goes into one undo token.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            this.state = EditState.Confirmed;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(9309));
            IxtadorShape oldShape = this.editingArray.Clone();
            this.editingArray.Rotate(rotationAngle, this.RotationPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            this.EndEditing();
            this.IActionReceiver.ShapePropertyChanged(this.editingArray);
            ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
            token.AddCommand(command);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Turns the preview by the change since the last frame. lastRotationAngle starts at 0, so
        /// frames at 0.1 and then 0.25 rad turn it by 0.1 and then 0.15.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int actionLayerColor = this.IActionReceiver.Environment.EditingShapeColor;
            this.currentArray.Rotate(rotationAngle - this.lastRotationAngle, rotationRefPoint);
            graphics.SetDrawingColor(actionLayerColor);
            graphics.DrawShapes(this.currentArray);
            this.lastRotationAngle = rotationAngle;
        }

        /// <summary>
        /// Rotation driven from outside. It is applied at once to editable arrays, and its undo
        /// command goes into the caller's list. ShapeRotatable is always true here.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingArray))
            {
                if (this.ShapeRotatable)
                {
                    IxtadorShape oldShape = this.editingArray.Clone();
                    this.editingArray.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, this.editingArray);
                    undoCommands.Add(command);
                }
            }
        }
    }
}
