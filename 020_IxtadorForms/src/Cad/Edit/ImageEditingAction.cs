namespace Ixtador.Forms.Cad.Edit
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Ixtador.Framework.Util;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ICommand = Ixtador.Framework.UndoRedo.ICommand;

    /// <summary>
    /// The action of editing an image
    /// </summary>
    public class ImageEditingAction : ShapeEditingAction, IDisposable
    {
        /// <summary>
        /// Set at the end of every Dispose(bool) call, so a second Dispose skips unhooking the menu
        /// handler and disposing the backup again.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Tracks what the action is doing and doubles as the hotspot id stored in
        /// SelectedHotspots. The eight handle members each use one distinct bit, so OR-ing the ids
        /// of several selected hotspots gives a set that can be tested with &amp;, while a single
        /// selection still equals exactly one member; None is zero, so OR-ing an empty selection
        /// leaves None.
        /// </summary>
        private enum EditingType
        {
            None = 0x0000,
            /// <summary>
            /// Corner handles map to cached corners by index: TopLeftFix to angles[0], TopRightFix
            /// to angles[1], BottomRightFix to angles[2] and BottomLeftFix to angles[3], matching
            /// the index switches in the hotspot methods.
            /// </summary>
            TopLeftFix = 0x0002,
            TopRightFix = 0x0004,
            BottomRightFix = 0x0008,
            BottomLeftFix = 0x0010,
            /// <summary>
            /// Side handles sit between angles[i] and angles[i+1]: TopFix between corners 0 and 1,
            /// RightFix between 1 and 2, BottomFix between 2 and 3, LeftFix between 3 and 0.
            /// </summary>
            TopFix = 0x0020,
            RightFix = 0x0040,
            BottomFix = 0x0080,
            LeftFix = 0x0100,
            /// <summary>
            /// Set while the whole image is dragged by its border; MouseMove then moves the backup
            /// clone step by step and MouseUp applies the total displacement to the image.
            /// </summary>
            PickUp = 0x0200,
            /// <summary>
            /// Set after a handle resize or a rotation finishes; the next mouse-down that is not a
            /// left click on an editable image resets it to None.
            /// </summary>
            FullImage = 0x0400,
            /// <summary>
            /// Set while a rotation hotspot drag is under way; Draw then shows only the rotation
            /// hotspots and AppendToContextMenu adds no item.
            /// </summary>
            MaskShape = 0x0401,
        }

        /// <summary>
        /// The image that is being edited
        /// </summary>
        private IxtadorImage editingImage;

        /// <summary>
        /// The image that store the original
        /// </summary>
        private IxtadorImage backupImage;

        /// <summary>
        /// the editing action for the image
        /// </summary>
        private EditingType curEditingType = EditingType.None;

        /// <summary>
        /// The point getting action for the image
        /// </summary>
        private PointGettingAction pointGetting;

        /// <summary>
        /// initial point record
        /// </summary>
        private IxtadorPoint initPoint;

        /// <summary>
        /// the previous point
        /// </summary>
        private IxtadorPoint previousPoint;

        /// <summary>
        /// The four angles points
        /// </summary>
        private IxtadorPoint[] angles;

        /// <summary>
        /// the menu info for flip vertically
        /// </summary>
        private ContextMenuItemInfo flipVerticallyMenuInfo;

        /// <summary>
        /// Initializes a new instance of the ImageEditingAction class.
        /// </summary>
        public ImageEditingAction()
        {
        }

        /// <summary>
        /// Initializes the action for the given image.
        /// </summary>
        public ImageEditingAction(IxtadorImage image)
        {
            // Goes through the property setter so the null check runs and the corner cache in
            // angles is built; with the parameterless constructor the property must be set before
            // Initialize or any event handler runs, since angles stays null until then.
            this.EditingImage = image;
        }

        /// <summary>
        /// Gets or sets the editing image.
        /// </summary>
        public IxtadorImage EditingImage
        {
            get
            {
                return this.editingImage;
            }

            // Replacing the image rebuilds angles from scratch, while the size-changing methods
            // overwrite single entries in place.
            set
            {
                // A null image is rejected before any field changes, so a failed assignment leaves
                // the previous image and corners as they were.
                if (value == null)
                {
                    throw new ArgumentNullException(Strings.BackEndMsg_EntityIsNull);
                }

                this.editingImage = value;
                // Corners are kept in a fixed order: 0 is the location (top-left in the image's
                // own frame), 1 top-right, 2 bottom-right, 3 bottom-left. Every index switch,
                // midpoint lookup and side test in this class relies on that order.
                this.angles = new IxtadorPoint[4];
                this.angles[0] = new IxtadorPoint(this.editingImage.Location);
                this.angles[1] = new IxtadorPoint(this.editingImage.Location);
                this.angles[2] = new IxtadorPoint(this.editingImage.Location);
                this.angles[3] = new IxtadorPoint(this.editingImage.Location);
                // Each corner starts as the unrotated offset from the location. For location (2,
                // 3), width 10 and height 5 this gives (2, 3), (12, 3), (12, 8) and (2, 8); a
                // negative width or height puts the corners on the other side of the location.
                this.angles[1].Offset(this.editingImage.Width, 0f);
                this.angles[2].Offset(this.editingImage.Width, this.editingImage.Height);
                this.angles[3].Offset(0f, this.editingImage.Height);
                // Rotating every corner about the location by the image angle turns the
                // axis-aligned box into the image's real outline; corner 0 does not move because
                // it is the pivot.
                foreach (IxtadorPoint angle in this.angles)
                {
                    angle.Rotate(this.editingImage.Angle, this.editingImage.Location);
                }
            }
        }

        /// <inheritdoc/>
        protected override IxtadorPoint RotationRefPoint
        {
            // Returns a copy, so a caller that rotates or offsets the point does not move the
            // image's own location; rotations pivot on the top-left corner.
            get { return IxtadorPoint.Clone(this.editingImage.Location); }
        }

        /// <inheritdoc/>
        public override IxtadorPoint RotationPoint
        {
            // Also a copy of the location, so the pivot shown for rotation and the reference point
            // used in RotationCompleted are the same point.
            get { return IxtadorPoint.Clone(this.editingImage.Location); }
        }

        /// <inheritdoc/>
        public override bool ShapeRotatable
        {
            // Images can always be rotated, so RotateShape only depends on the editability check.
            get { return true; }
        }

        /// <summary>
        /// Editing for pull on left side
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void LeftFixEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            // Works on clones so that drawing a preview never alters the cached corners; only
            // DrawSurroundLine sees the moved points.
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curPoint = IxtadorPoint.Clone(currentLoc);

            // The pivot is the midpoint of the left side and angle is the direction of the top
            // edge, so after the inverse transform the left side lies on the local Y axis and the
            // image's width runs along local X.
            IxtadorPoint center = new IxtadorPoint((leftTop.X + leftBottom.X) / 2, (leftTop.Y + leftBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-center.X, -center.Y);
            leftTop.Rotate(-angle);
            leftBottom.Offset(-center.X, -center.Y);
            leftBottom.Rotate(-angle);
            // In this frame the cursor's X is how far the left side should move along the width
            // direction; its Y is never used, so sliding along the side does not change the
            // preview.
            curPoint.Offset(-center.X, -center.Y);
            curPoint.Rotate(-angle);

            // Both left corners shift by the same local X, keeping the side parallel to the right
            // side. Example with no rotation, corners (0, 0) to (10, 5) and the cursor at (-2, 4):
            // the pivot is (0, 2.5), the local X is -2, and the previewed left side runs from (-2,
            // 0) to (-2, 5).
            leftTop.X = leftTop.X + curPoint.X;
            leftBottom.X = leftBottom.X + curPoint.X;
            // Rotating back and re-adding the pivot returns the moved corners to canvas
            // coordinates; the right-hand corners were never transformed and are drawn as cached.
            leftTop.Rotate(angle);
            leftTop.Offset(center.X, center.Y);
            leftBottom.Rotate(angle);
            leftBottom.Offset(center.X, center.Y);
            curPoint.Rotate(angle);
            curPoint.Offset(center.X, center.Y);
            DrawSurroundLine(draw, leftTop, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Editing for pull on top side
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void TopFixEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curPoint = IxtadorPoint.Clone(currentLoc);

            // Same scheme as the left side, but the pivot is the top-side midpoint and both top
            // corners move by the cursor's local Y; the bottom corners are drawn unchanged.
            IxtadorPoint center = new IxtadorPoint((leftTop.X + rightTop.X) / 2, (leftTop.Y + rightTop.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-center.X, -center.Y);
            leftTop.Rotate(-angle);
            rightTop.Offset(-center.X, -center.Y);
            rightTop.Rotate(-angle);
            curPoint.Offset(-center.X, -center.Y);
            curPoint.Rotate(-angle);
            // Local Y is measured from the top edge along the height direction, so with no
            // rotation a cursor above the edge has negative local Y and raises the previewed top.
            leftTop.Y = leftTop.Y + curPoint.Y;
            rightTop.Y = rightTop.Y + curPoint.Y;

            leftTop.Rotate(angle);
            leftTop.Offset(center.X, center.Y);
            rightTop.Rotate(angle);
            rightTop.Offset(center.X, center.Y);
            curPoint.Rotate(angle);
            curPoint.Offset(center.X, center.Y);
            DrawSurroundLine(draw, leftTop, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Editing for pull on right side
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void RightFixEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curPoint = IxtadorPoint.Clone(currentLoc);

            // Pivots on the right-side midpoint; the right corners follow the cursor's local X
            // while the left corners stay where they are.
            IxtadorPoint center = new IxtadorPoint((rightTop.X + rightBottom.X) / 2, (rightTop.Y + rightBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightTop.Offset(-center.X, -center.Y);
            rightTop.Rotate(-angle);
            rightBottom.Offset(-center.X, -center.Y);
            rightBottom.Rotate(-angle);
            curPoint.Offset(-center.X, -center.Y);
            curPoint.Rotate(-angle);
            // Example with no rotation and corners (0, 0) to (10, 5): the pivot is (10, 2.5), a
            // cursor at (13, 1) has local X 3, so the right side is previewed at X = 13.
            rightTop.X = rightTop.X + curPoint.X;
            rightBottom.X = rightBottom.X + curPoint.X;

            rightTop.Rotate(angle);
            rightTop.Offset(center.X, center.Y);
            rightBottom.Rotate(angle);
            rightBottom.Offset(center.X, center.Y);
            curPoint.Rotate(angle);
            curPoint.Offset(center.X, center.Y);
            DrawSurroundLine(draw, leftTop, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Editing for pull on Bottom side
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void BottomFixEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curPoint = IxtadorPoint.Clone(currentLoc);

            // Pivots on the bottom-side midpoint, between corners 2 and 3, and shifts both bottom
            // corners by the cursor's local Y.
            IxtadorPoint center = new IxtadorPoint((rightBottom.X + leftBottom.X) / 2, (rightBottom.Y + leftBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightBottom.Offset(-center.X, -center.Y);
            rightBottom.Rotate(-angle);
            leftBottom.Offset(-center.X, -center.Y);
            leftBottom.Rotate(-angle);
            curPoint.Offset(-center.X, -center.Y);
            curPoint.Rotate(-angle);
            // With no rotation and corners (0, 0) to (10, 5), a cursor at (4, 8) lies 3 below the
            // pivot (5, 5), so the bottom side is previewed at Y = 8.
            rightBottom.Y = rightBottom.Y + curPoint.Y;
            leftBottom.Y = leftBottom.Y + curPoint.Y;

            rightBottom.Rotate(angle);
            rightBottom.Offset(center.X, center.Y);
            leftBottom.Rotate(angle);
            leftBottom.Offset(center.X, center.Y);
            curPoint.Rotate(angle);
            curPoint.Offset(center.X, center.Y);
            DrawSurroundLine(draw, leftTop, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Changes the height by moving the top side
        /// </summary>
        /// <param name="curPoint">The point used to change the size of Top Side</param>
        /// <returns>The flag of top side position changing</returns>
        private bool TopFixSizeChanging(IxtadorPoint curPoint)
        {
            // Returns whether the image was changed; false leaves the image and angles untouched,
            // which PointGettingFinished uses to start a new point pick.
            bool result = false;
            float height = this.editingImage.Height;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);
            // The frame is centred on the current top-side midpoint and aligned with the top edge,
            // the same frame TopFixEditing uses, so the committed size matches the drawn preview.
            IxtadorPoint center = new IxtadorPoint((leftTop.X + rightTop.X) / 2, (leftTop.Y + rightTop.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-center.X, -center.Y);
            leftTop.Rotate(-angle);
            rightTop.Offset(-center.X, -center.Y);
            rightTop.Rotate(-angle);
            leftBottom.Offset(-center.X, -center.Y);
            leftBottom.Rotate(-angle);
            curFixLocation.Offset(-center.X, -center.Y);
            curFixLocation.Rotate(-angle);

            // Scales the height by the new distance to the bottom side over the old one. With
            // corners (0, 0) to (10, 5) and the point at (5, -2): local bottom Y is 5, top Y is 0
            // and point Y is -2, so the height becomes 5 × 7 / 5 = 7.
            height *= (leftBottom.Y - curFixLocation.Y) / (leftBottom.Y - leftTop.Y);
            // A zero height means the point landed on the bottom side; the edit is refused instead
            // of storing a flat image.
            if (height != 0)
            {
                result = true;
                this.editingImage.Height = height;
                // The top corners move by the point's local Y; in the example they become (0, -2)
                // and (10, -2).
                leftTop.Y = leftTop.Y + curFixLocation.Y;
                rightTop.Y = rightTop.Y + curFixLocation.Y;
                leftTop.Rotate(angle);
                leftTop.Offset(center.X, center.Y);
                rightTop.Rotate(angle);
                rightTop.Offset(center.X, center.Y);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(center.X, center.Y);
                // Corner 0 is the image location, so moving the top side also moves the location;
                // the bottom corners in angles keep their values.
                IxtadorPoint.Assign(this.editingImage.Location, leftTop);
                IxtadorPoint.Assign(this.angles[0], leftTop);
                IxtadorPoint.Assign(this.angles[1], rightTop);
            }

            return result;
        }

        /// <summary>
        /// Changes the width by moving the right side
        /// </summary>
        /// <param name="curPoint">The point used to change the size of Right Side</param>
        /// <returns>The flag of right side position changing</returns>
        private bool RightFixSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);
            // Centred on the right-side midpoint; only the point's local X, measured along the
            // width direction, is used.
            IxtadorPoint center = new IxtadorPoint((rightTop.X + rightBottom.X) / 2, (rightTop.Y + rightBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightTop.Offset(-center.X, -center.Y);
            rightTop.Rotate(-angle);
            rightBottom.Offset(-center.X, -center.Y);
            rightBottom.Rotate(-angle);
            curFixLocation.Offset(-center.X, -center.Y);
            curFixLocation.Rotate(-angle);
            rightTop.X = rightTop.X + curFixLocation.X;
            rightBottom.X = rightBottom.X + curFixLocation.X;

            // The local X is added with the sign of the current width, so with a negative width
            // the size still grows in magnitude as the side is pulled away. Example: width 10,
            // right side at X = 10, point (13, 2.5) has local X 3, so the width becomes 13.
            width += Math.Sign(this.editingImage.Width) * curFixLocation.X;
            // A zero width is refused and nothing is written.
            if (width != 0)
            {
                result = true;
                this.editingImage.Width = width;
                rightTop.Rotate(angle);
                rightTop.Offset(center.X, center.Y);
                rightBottom.Rotate(angle);
                rightBottom.Offset(center.X, center.Y);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(center.X, center.Y);
                // Only the right corners are written back; the location (corner 0) and the left
                // corners stay fixed.
                IxtadorPoint.Assign(this.angles[1], rightTop);
                IxtadorPoint.Assign(this.angles[2], rightBottom);
            }

            return result;
        }

        /// <summary>
        /// Changes the height by moving the bottom side
        /// </summary>
        /// <param name="curPoint">The point used to change the size of Bottom Side</param>
        /// <returns>The flag of bottom side position changing</returns>
        private bool BottomFixSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float height = this.editingImage.Height;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);
            // Centred on the bottom-side midpoint; the point's local Y along the height direction
            // sets the new height.
            IxtadorPoint center = new IxtadorPoint((rightBottom.X + leftBottom.X) / 2, (rightBottom.Y + leftBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightBottom.Offset(-center.X, -center.Y);
            rightBottom.Rotate(-angle);
            leftBottom.Offset(-center.X, -center.Y);
            leftBottom.Rotate(-angle);
            curFixLocation.Offset(-center.X, -center.Y);
            curFixLocation.Rotate(-angle);
            rightBottom.Y = rightBottom.Y + curFixLocation.Y;
            leftBottom.Y = leftBottom.Y + curFixLocation.Y;

            // Example with a positive width: height 5, bottom side at Y = 5, point (5, 8) has
            // local Y 3, so the height becomes 8.
            height += Math.Sign(this.editingImage.Width) * curFixLocation.Y;
            // A zero height is refused and nothing is written.
            if (height != 0)
            {
                result = true;
                this.editingImage.Height = height;
                rightBottom.Rotate(angle);
                rightBottom.Offset(center.X, center.Y);
                leftBottom.Rotate(angle);
                leftBottom.Offset(center.X, center.Y);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(center.X, center.Y);
                // Only corners 2 and 3 are updated; the top side and the location do not move.
                IxtadorPoint.Assign(this.angles[2], rightBottom);
                IxtadorPoint.Assign(this.angles[3], leftBottom);
            }

            return result;
        }

        /// <summary>
        /// Changes the width by moving the left side
        /// </summary>
        /// <param name="curPoint">The point used to change the size of Left Side</param>
        /// <returns>The flag of left side position changing</returns>
        private bool LeftFixSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);
            // Centred on the left-side midpoint; the point's local X gives how far the left side
            // moves along the width direction.
            IxtadorPoint center = new IxtadorPoint((leftTop.X + leftBottom.X) / 2, (leftTop.Y + leftBottom.Y) / 2);
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-center.X, -center.Y);
            leftTop.Rotate(-angle);
            leftBottom.Offset(-center.X, -center.Y);
            leftBottom.Rotate(-angle);
            curFixLocation.Offset(-center.X, -center.Y);
            curFixLocation.Rotate(-angle);
            leftTop.X = leftTop.X + curFixLocation.X;
            leftBottom.X = leftBottom.X + curFixLocation.X;

            // Subtracted because moving the left side in the positive local direction shrinks the
            // image. Example: width 10, left side at X = 0, point (-2, 2.5) has local X -2, so the
            // width becomes 12.
            width -= Math.Sign(this.editingImage.Width) * curFixLocation.X;
            // A zero width is refused, leaving the image and angles as they were.
            if (width != 0)
            {
                result = true;
                this.editingImage.Width = width;
                leftTop.Rotate(angle);
                leftTop.Offset(center.X, center.Y);
                leftBottom.Rotate(angle);
                leftBottom.Offset(center.X, center.Y);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(center.X, center.Y);
                // Corner 0 is the location, so the location follows the moved left side; in the
                // example the top-left (0, 0) becomes (-2, 0).
                IxtadorPoint.Assign(this.editingImage.Location, leftTop);
                IxtadorPoint.Assign(this.angles[0], leftTop);
                IxtadorPoint.Assign(this.angles[3], leftBottom);
            }

            return result;
        }

        /// <summary>
        /// Changes the size by moving the top left corner
        /// </summary>
        /// <param name="curPoint">The point used to change the size of TopLeft Point</param>
        /// <returns>The flag of topleft position changing</returns>
        private bool TopLeftFixTotalSizeChanging(IxtadorPoint curPoint)
        {
            // Corner resizes keep the image's aspect ratio: the picked point is first pulled onto
            // the diagonal through the fixed opposite corner, then width and height are scaled by
            // the same factor.
            bool result = false;
            float height = this.editingImage.Height;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);

            // The frame has its origin at the current top-left corner, so in local coordinates the
            // top-right is (W, 0), the bottom-left (0, H), and the fixed bottom-right (W, H).
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightTop.Offset(-leftTop.X, -leftTop.Y);
            rightTop.Rotate(-angle);
            leftBottom.Offset(-leftTop.X, -leftTop.Y);
            leftBottom.Rotate(-angle);
            curFixLocation.Offset(-leftTop.X, -leftTop.Y);
            curFixLocation.Rotate(-angle);

            // Compares the diagonal's slope H / W with the slope from the point to the fixed
            // corner. If the diagonal is steeper, Y is recomputed from X, otherwise X from Y;
            // either way the point ends on the diagonal Y = X × H / W.
            if (Math.Abs(leftBottom.Y / rightTop.X) > Math.Abs((leftBottom.Y - curFixLocation.Y) / (rightTop.X - curFixLocation.X)))
            {
                // Example: W = 10, H = 5, point (2, 3). The diagonal slope 0.5 is above |2 / 8| =
                // 0.25, so Y becomes 5 × 2 / 10 = 1 and the point is (2, 1).
                curFixLocation.Y = -leftBottom.Y / rightTop.X * (rightTop.X - curFixLocation.X) + leftBottom.Y;
            }
            else
            {
                curFixLocation.X = -rightTop.X / leftBottom.Y * (leftBottom.Y - curFixLocation.Y) + rightTop.X;
            }

            // Both factors equal the remaining share of the diagonal; in the example the width
            // becomes 10 × 8 / 10 = 8 and the height 5 × 4 / 5 = 4, keeping the 2:1 ratio.
            width *= (rightTop.X - curFixLocation.X) / rightTop.X;
            height *= (leftBottom.Y - curFixLocation.Y) / leftBottom.Y;

            // Both sizes must be non-zero; a point snapped onto the fixed corner gives zero and is
            // refused.
            if ((width != 0) && (height != 0))
            {
                result = true;
                this.editingImage.Width = width;
                this.editingImage.Height = height;
                // The neighbouring corners slide with the dragged one: the top-right takes the new
                // top Y and the bottom-left the new left X. In the example they become (10, 1) and
                // (2, 5), and the new top-left is (2, 1).
                rightTop.Y = rightTop.Y + curFixLocation.Y;
                leftBottom.X = leftBottom.X + curFixLocation.X;
                rightTop.Rotate(angle);
                rightTop.Offset(leftTop.X, leftTop.Y);
                leftBottom.Rotate(angle);
                leftBottom.Offset(leftTop.X, leftTop.Y);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(leftTop.X, leftTop.Y);
                // The snapped point becomes both corner 0 and the image location; the fixed
                // bottom-right in angles[2] is left alone.
                IxtadorPoint.Assign(this.angles[0], curFixLocation);
                IxtadorPoint.Assign(this.editingImage.Location, curFixLocation);
                IxtadorPoint.Assign(this.angles[3], leftBottom);
                IxtadorPoint.Assign(this.angles[1], rightTop);
            }

            return result;
        }

        /// <summary>
        /// Changes the size by moving the top right corner
        /// </summary>
        /// <param name="curPoint">The point used to change the size of TopRight Point</param>
        /// <returns>The flag of topright position changing</returns>
        private bool TopRightFixTotalSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float height = this.editingImage.Height;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);

            // The frame has its origin at the top-right corner, so the top-left lies at (-W, 0),
            // the bottom-right at (0, H) and the fixed bottom-left at (-W, H).
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-rightTop.X, -rightTop.Y);
            leftTop.Rotate(-angle);
            rightBottom.Offset(-rightTop.X, -rightTop.Y);
            rightBottom.Rotate(-angle);
            curFixLocation.Offset(-rightTop.X, -rightTop.Y);
            curFixLocation.Rotate(-angle);

            // Same snap as for the top-left, but onto the diagonal from the origin to the fixed
            // bottom-left corner.
            if (Math.Abs((rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X)) > Math.Abs((curFixLocation.Y - rightBottom.Y) / (curFixLocation.X - leftTop.X)))
            {
                curFixLocation.Y = -(rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X) * (curFixLocation.X - leftTop.X) + rightBottom.Y;
            }
            else
            {
                // Example: W = 10, H = 5, point (2, -3). The slope to the fixed corner is |-8 /
                // 12|, about 0.67, above 0.5, so X is recomputed as -2 × (-3 - 5) - 10 = 6, giving
                // (6, -3).
                curFixLocation.X = -(rightBottom.X - leftTop.X) / (rightBottom.Y - leftTop.Y) * (curFixLocation.Y - rightBottom.Y) + leftTop.X;
            }

            // Continuing the example, the width becomes 10 × 16 / 10 = 16 and the height 5 × 8 / 5
            // = 8, so the 2:1 ratio holds.
            width *= (curFixLocation.X - leftTop.X) / (rightBottom.X - leftTop.X);
            height *= (curFixLocation.Y - rightBottom.Y) / (leftTop.Y - rightBottom.Y);

            if ((width != 0) && (height != 0))
            {
                result = true;
                this.editingImage.Width = width;
                this.editingImage.Height = height;
                // The top-left takes the new top Y and becomes the location, the bottom-right
                // takes the new right X, and the snapped point becomes corner 1; the fixed
                // bottom-left keeps its cached value.
                leftTop.Y = leftTop.Y + curFixLocation.Y;
                rightBottom.X = rightBottom.X + curFixLocation.X;
                leftTop.Rotate(angle);
                leftTop.Offset(rightTop.X, rightTop.Y);
                IxtadorPoint.Assign(this.angles[0], leftTop);
                IxtadorPoint.Assign(this.editingImage.Location, leftTop);
                rightBottom.Rotate(angle);
                rightBottom.Offset(rightTop.X, rightTop.Y);
                IxtadorPoint.Assign(this.angles[2], rightBottom);
                curFixLocation.Rotate(angle);
                curFixLocation.Offset(rightTop.X, rightTop.Y);
                IxtadorPoint.Assign(this.angles[1], curFixLocation);
            }

            return result;
        }

        /// <summary>
        /// Changes the size by moving the bottom right corner
        /// </summary>
        /// <param name="curPoint">The point used to change the size of BottomRight Point</param>
        /// <returns>The flag of bottomright position changing</returns>
        private bool BottomRightFixTotalSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float height = this.editingImage.Height;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);

            // The frame has its origin at the bottom-right corner: top-right at (0, -H),
            // bottom-left at (-W, 0), and the fixed top-left at (-W, -H).
            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            IxtadorPoint.Assign(this.angles[2], curFixLocation);
            rightTop.Offset(-rightBottom.X, -rightBottom.Y);
            rightTop.Rotate(-angle);
            leftBottom.Offset(-rightBottom.X, -rightBottom.Y);
            leftBottom.Rotate(-angle);
            curFixLocation.Offset(-rightBottom.X, -rightBottom.Y);
            curFixLocation.Rotate(-angle);

            // Snaps the point onto the diagonal through the origin and the fixed top-left, with
            // the same slope comparison as the other corners.
            if (Math.Abs((leftBottom.Y - rightTop.Y) / (rightTop.X - leftBottom.X)) > Math.Abs((curFixLocation.Y - rightTop.Y) / (curFixLocation.X - leftBottom.X)))
            {
                curFixLocation.Y = (leftBottom.Y - rightTop.Y) / (rightTop.X - leftBottom.X) * (curFixLocation.X - leftBottom.X) + rightTop.Y;
            }
            else
            {
                curFixLocation.X = (rightTop.X - leftBottom.X) / (leftBottom.Y - rightTop.Y) * (curFixLocation.Y - rightTop.Y) + leftBottom.X;
            }

            // The factors measure the snapped point's distance from the fixed top-left against the
            // old size; for W = 10, H = 5 and a snapped point (4, 2) the size becomes 14 by 7.
            width *= (curFixLocation.X - leftBottom.X) / (rightTop.X - leftBottom.X);
            height *= (curFixLocation.Y - rightTop.Y) / (leftBottom.Y - rightTop.Y);

            if ((width != 0) && (height != 0))
            {
                result = true;
                this.editingImage.Width = width;
                this.editingImage.Height = height;
                // Only corners 1 and 3 are written back here; the location (corner 0) does not
                // change because the top-left is the fixed corner.
                leftBottom.Y = leftBottom.Y + curFixLocation.Y;
                rightTop.X = rightTop.X + curFixLocation.X;
                rightTop.Rotate(angle);
                rightTop.Offset(rightBottom.X, rightBottom.Y);
                leftBottom.Rotate(angle);
                leftBottom.Offset(rightBottom.X, rightBottom.Y);
                IxtadorPoint.Assign(this.angles[3], leftBottom);
                IxtadorPoint.Assign(this.angles[1], rightTop);
            }

            return result;
        }

        /// <summary>
        /// Changes the size by moving the bottom left corner
        /// </summary>
        /// <param name="curPoint">The point used to change the size of BottomLeft Point</param>
        /// <returns>The flag of bottomleft position changing</returns>
        private bool BottomLeftFixTotalSizeChanging(IxtadorPoint curPoint)
        {
            bool result = false;
            float height = this.editingImage.Height;
            float width = this.editingImage.Width;
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curFixLocation = IxtadorPoint.Clone(curPoint);

            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            IxtadorPoint.Assign(this.angles[3], curFixLocation);
            // The frame has its origin at the bottom-left corner: top-left at (0, -H),
            // bottom-right at (W, 0), and the fixed top-right at (W, -H).
            leftTop.Offset(-leftBottom.X, -leftBottom.Y);
            leftTop.Rotate(-angle);
            rightBottom.Offset(-leftBottom.X, -leftBottom.Y);
            rightBottom.Rotate(-angle);
            curFixLocation.Offset(-leftBottom.X, -leftBottom.Y);
            curFixLocation.Rotate(-angle);

            // Snaps onto the diagonal through the origin and the fixed top-right corner before
            // scaling.
            if (Math.Abs((rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X)) > Math.Abs((curFixLocation.Y - leftTop.Y) / (curFixLocation.X - rightBottom.X)))
            {
                curFixLocation.Y = -(rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X) * (curFixLocation.X - rightBottom.X) + leftTop.Y;
            }
            else
            {
                curFixLocation.X = -(rightBottom.X - leftTop.X) / (rightBottom.Y - leftTop.Y) * (curFixLocation.Y - leftTop.Y) + rightBottom.X;
            }

            // Both factors measure the snapped point's distance from the fixed top-right; for W =
            // 10, H = 5 and a snapped point (-2, 1) the size becomes 12 by 6.
            width *= (curFixLocation.X - rightBottom.X) / (leftTop.X - rightBottom.X);
            height *= (curFixLocation.Y - leftTop.Y) / (rightBottom.Y - leftTop.Y);

            if ((width != 0) && (height != 0))
            {
                result = true;
                this.editingImage.Width = width;
                this.editingImage.Height = height;
                // The bottom-right takes the new bottom Y and the top-left the new left X; the
                // moved top-left then becomes corner 0 and the image location.
                rightBottom.Y = rightBottom.Y + curFixLocation.Y;
                leftTop.X = leftTop.X + curFixLocation.X;
                leftTop.Rotate(angle);
                leftTop.Offset(leftBottom.X, leftBottom.Y);
                IxtadorPoint.Assign(this.angles[0], leftTop);
                IxtadorPoint.Assign(this.editingImage.Location, leftTop);
                rightBottom.Rotate(angle);
                rightBottom.Offset(leftBottom.X, leftBottom.Y);
                IxtadorPoint.Assign(this.angles[2], rightBottom);
                IxtadorPoint.Assign(this.angles[0], leftTop);
            }

            return result;
        }

        /// <summary>
        /// Renders the editing outline while the top left corner is dragged
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void TopLeftFixTotalEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            // Preview counterpart of TopLeftFixTotalSizeChanging: the same frame and diagonal
            // snap, computed on clones and drawn without touching the image or angles.
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curLoc = IxtadorPoint.Clone(currentLoc);

            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightTop.Offset(-leftTop.X, -leftTop.Y);
            rightTop.Rotate(-angle);
            leftBottom.Offset(-leftTop.X, -leftTop.Y);
            leftBottom.Rotate(-angle);
            curLoc.Offset(-leftTop.X, -leftTop.Y);
            curLoc.Rotate(-angle);

            // The snap keeps the previewed outline at the image's aspect ratio while the corner is
            // dragged, matching what would be committed.
            if (Math.Abs(leftBottom.Y / rightTop.X) > Math.Abs((leftBottom.Y - curLoc.Y) / (rightTop.X - curLoc.X)))
            {
                curLoc.Y = -leftBottom.Y / rightTop.X * (rightTop.X - curLoc.X) + leftBottom.Y;
            }
            else
            {
                curLoc.X = -rightTop.X / leftBottom.Y * (leftBottom.Y - curLoc.Y) + rightTop.X;
            }

            // The adjacent corners take the snapped point's local X and Y; the fixed bottom-right
            // is drawn straight from the cache.
            rightTop.Y = rightTop.Y + curLoc.Y;
            leftBottom.X = leftBottom.X + curLoc.X;
            rightTop.Rotate(angle);
            rightTop.Offset(leftTop.X, leftTop.Y);
            leftBottom.Rotate(angle);
            leftBottom.Offset(leftTop.X, leftTop.Y);
            curLoc.Rotate(angle);
            curLoc.Offset(leftTop.X, leftTop.Y);
            // The snapped cursor takes the place of the top-left corner in the drawn outline.
            DrawSurroundLine(draw, curLoc, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Renders the editing outline while the top right corner is dragged
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void TopRightFixTotalEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            // Preview for the top-right corner, following TopRightFixTotalSizeChanging step for
            // step; the bottom-left is the fixed corner.
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curLoc = IxtadorPoint.Clone(currentLoc);

            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-rightTop.X, -rightTop.Y);
            leftTop.Rotate(-angle);
            rightBottom.Offset(-rightTop.X, -rightTop.Y);
            rightBottom.Rotate(-angle);
            curLoc.Offset(-rightTop.X, -rightTop.Y);
            curLoc.Rotate(-angle);

            if (Math.Abs((rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X)) > Math.Abs((curLoc.Y - rightBottom.Y) / (curLoc.X - leftTop.X)))
            {
                curLoc.Y = -(rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X) * (curLoc.X - leftTop.X) + rightBottom.Y;
            }
            else
            {
                curLoc.X = -(rightBottom.X - leftTop.X) / (rightBottom.Y - leftTop.Y) * (curLoc.Y - rightBottom.Y) + leftTop.X;
            }

            leftTop.Y = leftTop.Y + curLoc.Y;
            rightBottom.X = rightBottom.X + curLoc.X;
            leftTop.Rotate(angle);
            leftTop.Offset(rightTop.X, rightTop.Y);
            rightBottom.Rotate(angle);
            rightBottom.Offset(rightTop.X, rightTop.Y);
            curLoc.Rotate(angle);
            curLoc.Offset(rightTop.X, rightTop.Y);
            // The snapped cursor is drawn as the top-right corner, with the bottom-left taken
            // unchanged from the cache.
            DrawSurroundLine(draw, leftTop, curLoc, rightBottom, leftBottom);
        }

        /// <summary>
        /// Renders the editing outline while the bottom right corner is dragged
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void BottomRightFixTotalEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            // Preview for the bottom-right corner, following BottomRightFixTotalSizeChanging; the
            // top-left is the fixed corner.
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curLoc = IxtadorPoint.Clone(currentLoc);

            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            rightTop.Offset(-rightBottom.X, -rightBottom.Y);
            rightTop.Rotate(-angle);
            leftBottom.Offset(-rightBottom.X, -rightBottom.Y);
            leftBottom.Rotate(-angle);
            curLoc.Offset(-rightBottom.X, -rightBottom.Y);
            curLoc.Rotate(-angle);

            if (Math.Abs((leftBottom.Y - rightTop.Y) / (rightTop.X - leftBottom.X)) > Math.Abs((curLoc.Y - rightTop.Y) / (curLoc.X - leftBottom.X)))
            {
                curLoc.Y = (leftBottom.Y - rightTop.Y) / (rightTop.X - leftBottom.X) * (curLoc.X - leftBottom.X) + rightTop.Y;
            }
            else
            {
                curLoc.X = (rightTop.X - leftBottom.X) / (leftBottom.Y - rightTop.Y) * (curLoc.Y - rightTop.Y) + leftBottom.X;
            }

            leftBottom.Y = leftBottom.Y + curLoc.Y;
            rightTop.X = rightTop.X + curLoc.X;
            rightTop.Rotate(angle);
            rightTop.Offset(rightBottom.X, rightBottom.Y);
            leftBottom.Rotate(angle);
            leftBottom.Offset(rightBottom.X, rightBottom.Y);
            curLoc.Rotate(angle);
            curLoc.Offset(rightBottom.X, rightBottom.Y);
            // The snapped cursor is drawn as the bottom-right corner, with the top-left taken
            // unchanged from the cache.
            DrawSurroundLine(draw, leftTop, rightTop, curLoc, leftBottom);
        }

        /// <summary>
        /// Renders the editing outline while the bottom left corner is dragged
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="currentLoc">the current location</param>
        private void BottomLeftFixTotalEditing(IShapeDraw draw, IxtadorPoint currentLoc)
        {
            // Preview for the bottom-left corner, following BottomLeftFixTotalSizeChanging; the
            // top-right is the fixed corner.
            IxtadorPoint leftTop = IxtadorPoint.Clone(this.angles[0]);
            IxtadorPoint rightTop = IxtadorPoint.Clone(this.angles[1]);
            IxtadorPoint rightBottom = IxtadorPoint.Clone(this.angles[2]);
            IxtadorPoint leftBottom = IxtadorPoint.Clone(this.angles[3]);
            IxtadorPoint curLoc = IxtadorPoint.Clone(currentLoc);

            float angle = (float)System.Math.Atan2(rightTop.Y - leftTop.Y, rightTop.X - leftTop.X);

            leftTop.Offset(-leftBottom.X, -leftBottom.Y);
            leftTop.Rotate(-angle);
            rightBottom.Offset(-leftBottom.X, -leftBottom.Y);
            rightBottom.Rotate(-angle);
            curLoc.Offset(-leftBottom.X, -leftBottom.Y);
            curLoc.Rotate(-angle);

            if (Math.Abs((rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X)) > Math.Abs((curLoc.Y - leftTop.Y) / (curLoc.X - rightBottom.X)))
            {
                curLoc.Y = -(rightBottom.Y - leftTop.Y) / (rightBottom.X - leftTop.X) * (curLoc.X - rightBottom.X) + leftTop.Y;
            }
            else
            {
                curLoc.X = -(rightBottom.X - leftTop.X) / (rightBottom.Y - leftTop.Y) * (curLoc.Y - leftTop.Y) + rightBottom.X;
            }

            rightBottom.Y = rightBottom.Y + curLoc.Y;
            leftTop.X = leftTop.X + curLoc.X;
            leftTop.Rotate(angle);
            leftTop.Offset(leftBottom.X, leftBottom.Y);
            rightBottom.Rotate(angle);
            rightBottom.Offset(leftBottom.X, leftBottom.Y);
            curLoc.Rotate(angle);
            curLoc.Offset(leftBottom.X, leftBottom.Y);
            // The snapped cursor is drawn as the bottom-left corner, with the top-right taken
            // unchanged from the cache.
            DrawSurroundLine(draw, leftTop, rightTop, rightBottom, curLoc);
        }

        /// <summary>
        /// Draws the four lines surrounding an image
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="leftTop">the left top point</param>
        /// <param name="rightTop">the right top point</param>
        /// <param name="rightBottom">the right bottom point</param>
        /// <param name="leftBottom">the left bottom point</param>
        private static void DrawSurroundLine(IShapeDraw draw, IxtadorPoint leftTop, IxtadorPoint rightTop, IxtadorPoint rightBottom, IxtadorPoint leftBottom)
        {
            // Draws the closed outline as four segments in corner order; passing the corners in
            // another order would draw crossing diagonals instead of sides.
            draw.DrawLine(leftTop, rightTop);
            draw.DrawLine(rightTop, rightBottom);
            draw.DrawLine(rightBottom, leftBottom);
            draw.DrawLine(leftBottom, leftTop);
        }

        /// <summary>
        /// Mouse down on a hotspot starts getting the new point
        /// </summary>
        /// <param name="mouseEventArgs">the mouse event args</param>
        private void HotspotsMouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Picks the first handle under the mouse and starts a point-getting action from it; if
            // nothing matches, the state and the event are left unchanged.
            bool found = false;
            IxtadorPoint controlPoint = new IxtadorPoint();
            // For each index the corner is tested before the midpoint of the side that starts at
            // it, so where a corner and a midpoint overlap on a very small image the earlier one
            // in this order wins.
            for (int ind = 0; ind < this.angles.Length; ind++)
            {
                if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.angles[ind]))
                {
                    switch (ind)
                    {
                        case 0:
                            this.curEditingType = EditingType.TopLeftFix;
                            break;
                        case 1:
                            this.curEditingType = EditingType.TopRightFix;
                            break;
                        case 2:
                            this.curEditingType = EditingType.BottomRightFix;
                            break;
                        case 3:
                            this.curEditingType = EditingType.BottomLeftFix;
                            break;
                        default:
                            break;
                    }

                    found = true;
                    IxtadorPoint.Assign(controlPoint, this.angles[ind]);
                    break;
                }

                // The modulo wraps index 3 back to corner 0, so side 3 is the left side between
                // the bottom-left and top-left corners.
                IxtadorPoint curPoint = PointUtil.MidPoint(this.angles[ind], this.angles[(ind + 1) % this.angles.Length]);
                if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, curPoint))
                {
                    switch (ind)
                    {
                        case 0:
                            this.curEditingType = EditingType.TopFix;
                            break;
                        case 1:
                            this.curEditingType = EditingType.RightFix;
                            break;
                        case 2:
                            this.curEditingType = EditingType.BottomFix;
                            break;
                        case 3:
                            this.curEditingType = EditingType.LeftFix;
                            break;
                        default:
                            break;
                    }

                    found = true;
                    IxtadorPoint.Assign(controlPoint, curPoint);
                    break;
                }
            }

            if (found)
            {
                // The new action is pushed on top of this one so it receives the following mouse
                // input; PointGettingFinished is hooked before it starts so its result comes back
                // here.
                this.pointGetting = this.IActionReceiver.CreatePointGettingAction();
                this.pointGetting.ActionCompleted += this.PointGettingFinished;

                this.IActionReceiver.PushAction(this.pointGetting);
                this.pointGetting.Initialize(this.IActionReceiver);

                // Seeding the picked point and the cursor with the exact handle position makes the
                // drag start from the handle itself rather than from wherever inside its hit area
                // the click landed.
                IxtadorPoint.Assign(this.pointGetting.Point, controlPoint);
                this.IActionReceiver.SetCursorPosition(controlPoint.X, controlPoint.Y);

                mouseEventArgs.IsHandled = true;
            }
        }

        /// <summary>
        /// Events that point is getting complete.
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="args">the action result event args</param>
        private void PointGettingFinished(object sender, ActionResultEventArgs args)
        {
            // The point-getting action is removed in both outcomes; a cancelled pick then does
            // nothing more and keeps the current state.
            this.IActionReceiver.RemoveAction(this.pointGetting);
            if (!args.IsCanceled)
            {
                // The token and the command are created before any size change, so the command is
                // built from the image as it was before the edit.
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ActionName_ImageResized);
                ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);

                // Editing for shape after getting final request point
                bool result = false;
                // Dispatches on the handle chosen at mouse-down; any state that is not a handle
                // leaves result false.
                switch (this.curEditingType)
                {
                    case EditingType.TopLeftFix:
                        result = this.TopLeftFixTotalSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.BottomLeftFix:
                        result = this.BottomLeftFixTotalSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.BottomRightFix:
                        result = this.BottomRightFixTotalSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.TopRightFix:
                        result = this.TopRightFixTotalSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.LeftFix:
                        result = this.LeftFixSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.BottomFix:
                        result = this.BottomFixSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.RightFix:
                        result = this.RightFixSizeChanging(this.pointGetting.Point);
                        break;
                    case EditingType.TopFix:
                        result = this.TopFixSizeChanging(this.pointGetting.Point);
                        break;
                }

                //// in case that points too close for floating calculation errors
                if (result)
                {
                    //// editing successful
                    this.curEditingType = EditingType.FullImage;
                    // On success the shape layers are repainted, the action ends, listeners hear
                    // that the image changed, and the command receives the new state before it
                    // joins the token that goes back to the undo stack.
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.CompleteEditing(new ActionResultEventArgs(false, true));
                    this.IActionReceiver.ShapePropertyChanged(this.editingImage);
                    AddKeepCommand(this.editingImage, command);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    return;
                }

                // A refused size discards the token and pushes a fresh point pick, so the user
                // stays in the same handle drag with curEditingType unchanged and can choose
                // another point.
                this.IActionReceiver.UndoRedoStack.DisposeToken(token);
                this.pointGetting = this.IActionReceiver.CreatePointGettingAction();
                this.pointGetting.ActionCompleted += this.PointGettingFinished;
                this.IActionReceiver.PushAction(this.pointGetting);
                this.pointGetting.Initialize(this.IActionReceiver);
            }
        }

        /// <summary>
        /// Draws the rotated frame of the image
        /// </summary>
        /// <param name="draw">the draw helper</param>
        /// <param name="left">the left of the frame</param>
        /// <param name="top">the top of the frame</param>
        /// <param name="right">the right of the frame</param>
        /// <param name="bottom">the bottom of the frame</param>
        private void FourSideFixTotalEditing(IShapeDraw draw, float left, float top, float right, float bottom)
        {
            // Builds the rectangle in the image's own frame from the given bounds, then rotates
            // each corner by the image angle and offsets it by the location, the same transform
            // the EditingImage setter applies to the cached corners.
            IxtadorPoint leftTop = new IxtadorPoint(left, top);
            IxtadorPoint rightTop = new IxtadorPoint(right, top);
            IxtadorPoint rightBottom = new IxtadorPoint(right, bottom);
            IxtadorPoint leftBottom = new IxtadorPoint(left, bottom);

            leftTop.Rotate(this.editingImage.Angle);
            leftTop.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            rightTop.Rotate(this.editingImage.Angle);
            rightTop.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            rightBottom.Rotate(this.editingImage.Angle);
            rightBottom.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            leftBottom.Rotate(this.editingImage.Angle);
            leftBottom.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);

            draw.DrawPolyline(true, leftTop, rightTop, rightBottom, leftBottom);
        }

        /// <summary>
        /// Checks whether a point lies near the border of the image
        /// </summary>
        /// <param name="x">the x pos</param>
        /// <param name="y">the y pos</param>
        /// <returns>true if the point is near one of the sides</returns>
        private bool PointOnBorder(float x, float y)
        {
            // Half the selection distance, converted from pixels to drawing units, so the band
            // around the border keeps the same on-screen width at any zoom.
            float tolerance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2f;
            IxtadorPoint point = new IxtadorPoint(x, y);
            for (int i = 0; i < this.angles.Length; i++)
            {
                // Each side runs from corner i to corner i+1, wrapping to corner 0, so all four
                // sides of the rotated outline are tested.
                if (point.DistanceToSegment(this.angles[i], this.angles[(i + 1) % this.angles.Length]) < tolerance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Toggles a hotspot when it is compatible with the current selection
        /// </summary>
        /// <param name="hotType">the hotspot type</param>
        private void ToggleHotspotSelection(EditingType hotType)
        {
            // Gathers the currently selected handles into one flag set by OR-ing their ids.
            EditingType type = EditingType.None;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                type |= (EditingType)this.SelectedHotspots[i].HotspotId;
            }

            // Toggles only when nothing is selected yet or this handle is already in the set, so a
            // click can select a handle or deselect it but never adds a second, different handle.
            if ((type & hotType) > 0 || type == EditingType.None)
            {
                this.ToggleHotspot((int)hotType);
            }
        }

        /// <summary>
        /// Restores the image proportions from the size of its raster data
        /// </summary>
        /// <param name="sender">the sender object</param>
        /// <param name="e">the event args</param>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            // An open handle drag is ended first so its point-getting action does not stay active;
            // other states need no cleanup.
            if (this.curEditingType == EditingType.TopLeftFix || this.curEditingType == EditingType.TopRightFix ||
                this.curEditingType == EditingType.BottomLeftFix || this.curEditingType == EditingType.BottomRightFix ||
                this.curEditingType == EditingType.TopFix || this.curEditingType == EditingType.BottomFix ||
                this.curEditingType == EditingType.LeftFix || this.curEditingType == EditingType.RightFix)
            {
                this.pointGetting.Terminate();
            }

            // The undo token and command are prepared before any size is changed, as in the other
            // edit paths.
            this.curEditingType = EditingType.None;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ActionName_ImageResized);
            ICommand imageCommand = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);

            // Both stay 0 when the image has no raster data, which leads to the zero-size branches
            // below.
            float propertyHeight = 0f;
            float propertyWidth = 0f;
            if (this.editingImage.ImageMagickImageData != null)
            {
                propertyHeight = this.editingImage.ImageMagickImageData.Height;
                propertyWidth = this.editingImage.ImageMagickImageData.Width;
            }

            // When the height is non-zero it is kept and the width is recomputed from the raster's
            // proportions; only when the height is zero is the height recomputed from the width.
            // If both are zero neither branch runs, yet the undo step is still recorded.
            if (this.editingImage.Height != 0)
            {
                if (propertyHeight > 0)
                {
                    // The absolute value is taken so that the sign of the current size is kept
                    float fabsRatio = Math.Abs(propertyWidth / propertyHeight * this.editingImage.Height);
                    // Example: raster 200 × 100 and height 30 give 60, stored as 60 or -60 to
                    // match the width's current sign.
                    if (this.editingImage.Width >= 0)
                    {
                        this.editingImage.Width = fabsRatio;
                    }
                    else
                    {
                        this.editingImage.Width = -fabsRatio;
                    }
                }
                else
                {
                    // Without a usable raster height the width is set to zero.
                    this.editingImage.Width = 0;
                }
            }
            else if (this.editingImage.Width != 0)
            {
                // Reached only when the height is zero and the width is not: the height is rebuilt
                // from the width and the raster proportions, keeping its own sign.
                if (propertyWidth > 0)
                {
                    // The absolute value is taken so that the sign of the current size is kept
                    float fabsRatio = Math.Abs(propertyHeight / propertyWidth * this.editingImage.Width);
                    if (this.editingImage.Height >= 0)
                    {
                        this.editingImage.Height = fabsRatio;
                    }
                    else
                    {
                        this.editingImage.Height = -fabsRatio;
                    }
                }
                else
                {
                    // Without a usable raster width the height is set to zero.
                    this.editingImage.Height = 0;
                }
            }

            // The action ends and listeners are notified before the command is updated with the
            // new size and committed, the same order used after a handle resize.
            this.CompleteEditing();
            this.IActionReceiver.ShapePropertyChanged(this.editingImage);

            AddKeepCommand(this.editingImage, imageCommand);
            token.AddCommand(imageCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Keeps a clone of the image
        /// </summary>
        /// <param name="image">the image</param>
        private void Backup(IxtadorImage image)
        {
            // The clone is what gets drawn while the image is dragged by its border or moved with
            // other shapes, so the real image only changes once the move is committed.
            if (image != null)
            {
                this.backupImage = (IxtadorImage)image.Clone();
            }
        }

        /// <summary>
        /// Synchronizes image property change record
        /// </summary>
        /// <param name="image">the image which resizing ratio changes</param>
        /// <returns>the command object</returns>
        private ICommand CreateImageWithoutRasterPropertyChangeCmd(IxtadorImage image)
        {
            // The command needs the image's shape and layer index on the canvas; an image that
            // cannot be found there leaves nothing to record, so an exception is thrown instead of
            // returning a command.
            CompositeIndex ind = this.IActionReceiver.FindShapeIndex(image);
            if (ind == null)
            {
                throw new FileFormatNotSupportedException(Strings.ExceptionCaption_Error, Strings.ExceptionMsg_GraphicRecordFailed);
            }

            // Built from the image before it is changed; AddKeepCommand later passes the changed
            // image to the same command.
            return new ImageWithoutRasterPropertyChangeCmd(this.IActionReceiver.UndoRedoTargetDocumentId, image, ind.ShapeIndex, ind.LayerIndex);
        }

        /// <summary>
        /// Set the image and image command object
        /// </summary>
        /// <param name="image">the image</param>
        /// <param name="command">the command object</param>
        private static void AddKeepCommand(IxtadorImage image, ICommand command)
        {
            // Only the image property command is updated with the changed image; commands of any
            // other type are left as they are.
            if (command is ImageWithoutRasterPropertyChangeCmd imgCommand)
            {
                imgCommand.UpdateCommandAfterImageChanged(image);
            }
        }

        /// <summary>
        /// Disposes a shape when it is disposable
        /// </summary>
        /// <param name="shape">the shape</param>
        private void DisposeShape(IxtadorShape shape)
        {
            // Null shapes and shapes that do not implement IDisposable are skipped.
            if (shape != null)
            {
                IDisposable disposable = shape as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the backup image and ends the action
        /// </summary>
        private void CompleteEditing()
        {
            // Disposes the backup before signalling completion, so listeners of the completion
            // event run after the clone is released.
            this.DisposeShape(this.backupImage);
            this.PerformActionCompleted();
        }

        /// <summary>
        /// Releases the backup image and ends the action with a result
        /// </summary>
        /// <param name="args">the action result event args</param>
        private void CompleteEditing(ActionResultEventArgs args)
        {
            // Same as the parameterless overload, but forwards the given result to the completion
            // event.
            this.DisposeShape(this.backupImage);
            this.PerformActionCompleted(args);
        }

        /// <inheritdoc/>
        public override void Initialize(IActionReceiver actReceiver)
        {
            // The backup is taken after base initialisation, from the image as it is when the
            // action starts; if EditingImage is not set yet, no backup is made.
            base.Initialize(actReceiver);

            //// backup image by clone
            this.Backup(this.editingImage);
        }

        /// <inheritdoc/>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The base items are added first, so this item follows them in the menu.
            base.AppendToContextMenu(menus);

            if (menus == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            // The item is offered only for an editable image that is not being rotated, and only
            // when the environment allows editing.
            if (this.IsShapeEditable(this.editingImage) && this.curEditingType != EditingType.MaskShape)
            {
                if (this.IActionReceiver.Environment.AllowEditing)
                {
                    // Created once and reused on later menu requests, so the click handler is
                    // bound to a single item that Dispose can unhook.
                    if (this.flipVerticallyMenuInfo == null)
                    {
                        // The handler bound here, OnMenuItemClick, recomputes one side of the
                        // image from its raster proportions.
                        this.flipVerticallyMenuInfo = new ContextMenuItemInfo(
                            Strings.GdsEditMenu_FlipVerticallyText,
                            Strings.GdsEditMenu_FlipVerticallyHint,
                            this.OnMenuItemClick);
                    }

                    menus.Add(this.flipVerticallyMenuInfo);
                }
            }
        }

        /// <inheritdoc/>
        public override void Draw(IShapeDraw graphics)
        {
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditableHotspotColor);
            int width = this.IActionReceiver.Environment.EditableHotspotColor;
            // The hotspot size is a pixel size converted to drawing units, so handles keep the
            // same on-screen size at any zoom.
            float size = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            // draw editing shape
            if (this.curEditingType == EditingType.MaskShape)
            {
                // During a rotation drag only the rotation hotspots are drawn; the early return
                // skips the handles and the outline.
                this.DrawRotationSupportedHotspots(graphics, true);

                //// return directly
                return;
            }

            switch (this.curEditingType)
            {
                // Idle: the rotation hotspots and the normal boundary are drawn.
                case EditingType.None:
                    this.DrawRotationSupportedHotspots(graphics, false);
                    this.DrawEditingShapeBoundary(graphics, this.editingImage);
                    break;
                // Handle drags preview the outline from a copy of the live point held by the
                // point-getting action, so pointGetting must be set whenever a handle state is
                // active.
                case EditingType.TopLeftFix:
                    this.TopLeftFixTotalEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.BottomLeftFix:
                    this.BottomLeftFixTotalEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.BottomRightFix:
                    this.BottomRightFixTotalEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.TopRightFix:
                    this.TopRightFixTotalEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.TopFix:
                    this.TopFixEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.LeftFix:
                    this.LeftFixEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.BottomFix:
                    this.BottomFixEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                case EditingType.RightFix:
                    this.RightFixEditing(graphics, IxtadorPoint.Clone(this.pointGetting.Point));
                    break;
                // While the image is dragged by its border, the moved backup clone is drawn
                // instead of a preview outline.
                case EditingType.PickUp:
                    graphics.DrawShape(this.backupImage);
                    break;
                default:
                    break;
            }

            // draw the hotspots on the corners and the side midpoints
            for (int i = 0; i < this.angles.Length; i++)
            {
                // Draws each corner and the midpoint of the side that follows it, giving all eight
                // handles in every state except MaskShape.
                graphics.DrawHotspot(this.angles[i], size, width);

                IxtadorPoint midPt = PointUtil.MidPoint(this.angles[i], this.angles[(i + 1) % this.angles.Length]);
                graphics.DrawHotspot(midPt, size, width);
            }

            // The current outline is drawn last from the image's unchanged width and height, so
            // during a handle drag both the old frame and the preview are visible.
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditableHotspotColor);
            this.FourSideFixTotalEditing(graphics, 0, 0, this.editingImage.Width, this.editingImage.Height);
        }

        /// <inheritdoc/>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            // Escape acts only while some edit state is active; any other key goes to Nudge for
            // the image.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (this.curEditingType != EditingType.None)
                {
                    if (this.curEditingType == EditingType.TopLeftFix || this.curEditingType == EditingType.TopRightFix ||
                        this.curEditingType == EditingType.BottomLeftFix || this.curEditingType == EditingType.BottomRightFix ||
                        this.curEditingType == EditingType.TopFix || this.curEditingType == EditingType.BottomFix ||
                        this.curEditingType == EditingType.LeftFix || this.curEditingType == EditingType.RightFix)
                    {
                        // An open handle drag is ended first so its point-getting action is
                        // removed before this action completes.
                        this.pointGetting.Terminate();
                    }

                    // The action is completed before the state is cleared; pointGetting is then
                    // dropped, the cursor reset to the selecting shape and the shape layers
                    // repainted.
                    this.CompleteEditing(new ActionResultEventArgs(true));
                    this.curEditingType = EditingType.None;
                    this.pointGetting = null;
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                this.Nudge(keyEventArgs, this.editingImage);
            }
        }

        /// <inheritdoc/>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            //// do nothing
        }

        /// <inheritdoc/>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            // Only a left click on an editable image can start an edit.
            if (this.IsShapeEditable(this.editingImage) && mouseEventArgs.Button == MouseButtons.Left)
            {
                if (this.curEditingType == EditingType.None)
                {
                    // Rotation hotspots are tested first, then the handles, then the border; the
                    // first match decides the edit.
                    if (this.CanRotate(mouseEventArgs))
                    {
                        this.curEditingType = EditingType.MaskShape;
                        mouseEventArgs.IsHandled = true;
                    }
                    else if (this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        this.HotspotsMouseDown(mouseEventArgs);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == 0)
                    {
                        // Border dragging needs Shift to be up; it records the start point for the
                        // final displacement and a separate running point for the step-by-step
                        // preview moves.
                        if (this.PointOnBorder(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            this.curEditingType = EditingType.PickUp;
                            this.initPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            this.previousPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                            mouseEventArgs.IsHandled = true;
                            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }

                // Overrides any flag set above: the event counts as handled exactly when some edit
                // state is now active, including a state carried over from an earlier event.
                mouseEventArgs.IsHandled = this.curEditingType != EditingType.None;
            }
            else if (this.curEditingType == EditingType.FullImage)
            {
                // Any other click after a finished resize or rotation clears FullImage and
                // consumes the click.
                this.curEditingType = EditingType.None;
                mouseEventArgs.IsHandled = true;
            }

            // The base handler always runs, even when this action handled the event.
            base.MouseDown(mouseEventArgs);
        }

        /// <inheritdoc/>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            // While dragging by the border, the backup clone moves by the step since the last
            // event, so its position adds up to the total drag; the image itself waits for
            // MouseUp.
            if (this.curEditingType == EditingType.PickUp)
            {
                float xMove = mouseEventArgs.X - this.previousPoint.X;
                float yMove = mouseEventArgs.Y - this.previousPoint.Y;
                this.previousPoint.MoveTo(mouseEventArgs.X, mouseEventArgs.Y);
                this.backupImage.Move(xMove, yMove);
            }
            else if ((this.IActionReceiver.Environment.AllowEditing && (this.PointOnBorder(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))) || (this.curEditingType == EditingType.PickUp))
            {
                // Otherwise only the cursor shape changes: the moving cursor shows over the border
                // where there is no handle and editing is allowed.
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // The event is always consumed and the action layers repainted, so previews follow
            // every mouse move.
            mouseEventArgs.IsHandled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <inheritdoc/>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            // Only the border drag finishes here; handle drags end through PointGettingFinished.
            if (this.curEditingType == EditingType.PickUp)
            {
                this.curEditingType = EditingType.None;
                // The displacement is taken from the mouse-down point, not from previousPoint, so
                // it equals the sum of the steps applied to the backup. Example: down at (1, 1)
                // and up at (4, 5) move the image by (3, 4).
                float displacementX = mouseEventArgs.X - this.initPoint.X;
                float displacementY = mouseEventArgs.Y - this.initPoint.Y;
                // A click on the border without movement returns to idle without touching the
                // image or the undo stack.
                if (displacementX != 0 || displacementY != 0)
                {
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ActionName_ImageDragged);
                    // The command is built before the move and updated afterwards, so one undo
                    // step covers the whole drag.
                    ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);
                    this.editingImage.Move(displacementX, displacementY);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.CompleteEditing();
                    this.IActionReceiver.ShapePropertyChanged(this.editingImage);
                    AddKeepCommand(this.editingImage, command);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
        }

        /// <inheritdoc/>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //// do nothing
        }

        /// <inheritdoc/>
        public override void Terminate()
        {
            // The state is checked before it is reset, so an open point-getting action is
            // terminated only when a handle drag is active.
            if (this.curEditingType == EditingType.TopLeftFix || this.curEditingType == EditingType.TopRightFix ||
                this.curEditingType == EditingType.BottomLeftFix || this.curEditingType == EditingType.BottomRightFix ||
                this.curEditingType == EditingType.TopFix || this.curEditingType == EditingType.BottomFix ||
                this.curEditingType == EditingType.LeftFix || this.curEditingType == EditingType.RightFix)
            {
                this.pointGetting.Terminate();
            }

            this.curEditingType = EditingType.None;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            // The action completes after the state and cursor are reset.
            this.CompleteEditing(new ActionResultEventArgs(true, false));
        }

        /// <inheritdoc/>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingImage))
            {
                // Selected hotspot ids are OR-ed into one value; only an exact single-handle value
                // matches a branch below, so with two or more handles selected nothing is resized.
                EditingType type = EditingType.None;
                // Built before any change and added to undoCommands only when a resize actually
                // happens.
                ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);
                for (int i = 0; i < this.SelectedHotspots.Count; i++)
                {
                    type |= (EditingType)this.SelectedHotspots[i].HotspotId;
                }

                IxtadorPoint curPoint = new IxtadorPoint();
                bool result = false;
                if (type == EditingType.TopLeftFix)
                {
                    // Each branch starts from the handle's current position, offsets it by the
                    // delta and passes it to the same method a mouse drag uses, so these moves
                    // follow the same snap and zero-size rules.
                    curPoint = IxtadorPoint.Clone(this.angles[0]);
                    curPoint.Offset(dx, dy);
                    result = this.TopLeftFixTotalSizeChanging(curPoint);
                }
                else if (type == EditingType.BottomLeftFix)
                {
                    curPoint = IxtadorPoint.Clone(this.angles[3]);
                    curPoint.Offset(dx, dy);
                    result = this.BottomLeftFixTotalSizeChanging(curPoint);
                }
                else if (type == EditingType.BottomRightFix)
                {
                    curPoint = IxtadorPoint.Clone(this.angles[2]);
                    curPoint.Offset(dx, dy);
                    result = this.BottomRightFixTotalSizeChanging(curPoint);
                }
                else if (type == EditingType.TopRightFix)
                {
                    curPoint = IxtadorPoint.Clone(this.angles[1]);
                    curPoint.Offset(dx, dy);
                    result = this.TopRightFixTotalSizeChanging(curPoint);
                }
                else if (type == EditingType.LeftFix)
                {
                    // Side handles start at the side's midpoint; only the part of the delta across
                    // the side changes the size, the part along it is dropped by the size-changing
                    // method.
                    curPoint = PointUtil.MidPoint(this.angles[0], this.angles[3]);
                    curPoint.Offset(dx, dy);
                    result = this.LeftFixSizeChanging(curPoint);
                }
                else if (type == EditingType.BottomFix)
                {
                    curPoint = PointUtil.MidPoint(this.angles[2], this.angles[3]);
                    curPoint.Offset(dx, dy);
                    result = this.BottomFixSizeChanging(curPoint);
                }
                else if (type == EditingType.RightFix)
                {
                    curPoint = PointUtil.MidPoint(this.angles[1], this.angles[2]);
                    curPoint.Offset(dx, dy);
                    result = this.RightFixSizeChanging(curPoint);
                }
                else if (type == EditingType.TopFix)
                {
                    curPoint = PointUtil.MidPoint(this.angles[0], this.angles[1]);
                    curPoint.Offset(dx, dy);
                    result = this.TopFixSizeChanging(curPoint);
                }

                // undoCommands receives the command only when the image really changed.
                if (result)
                {
                    AddKeepCommand(this.editingImage, command);
                    undoCommands.Add(command);
                }
            }
        }

        /// <inheritdoc/>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            // True when the point hits any handle, even if ToggleHotspotSelection declines the
            // toggle.
            bool result = false;
            if (this.IsShapeEditable(this.editingImage))
            {
                // Scans in the same corner-then-side order as HotspotsMouseDown and stops at the
                // first hit.
                for (int ind = 0; ind < this.angles.Length; ind++)
                {
                    if (this.OnHotspot(x, y, this.angles[ind]))
                    {
                        switch (ind)
                        {
                            case 0:
                                this.ToggleHotspotSelection(EditingType.TopLeftFix);
                                break;
                            case 1:
                                this.ToggleHotspotSelection(EditingType.TopRightFix);
                                break;
                            case 2:
                                this.ToggleHotspotSelection(EditingType.BottomRightFix);
                                break;
                            case 3:
                                this.ToggleHotspotSelection(EditingType.BottomLeftFix);
                                break;
                        }

                        result = true;
                        break;
                    }

                    IxtadorPoint curPoint = PointUtil.MidPoint(this.angles[ind], this.angles[(ind + 1) % this.angles.Length]);
                    if (this.OnHotspot(x, y, curPoint))
                    {
                        switch (ind)
                        {
                            case 0:
                                this.ToggleHotspotSelection(EditingType.TopFix);
                                break;
                            case 1:
                                this.ToggleHotspotSelection(EditingType.RightFix);
                                break;
                            case 2:
                                this.ToggleHotspotSelection(EditingType.BottomFix);
                                break;
                            case 3:
                                this.ToggleHotspotSelection(EditingType.LeftFix);
                                break;
                        }

                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.BackEndMsg_ArgumentIsEmpty);
            }

            bool result = false;
            if (this.IsShapeEditable(this.editingImage))
            {
                // With nothing selected, the first handle hit becomes the only selection.
                if (this.SelectedHotspots.Count == 0)
                {
                    for (int ind = 0; ind < this.angles.Length; ind++)
                    {
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.angles[ind]))
                        {
                            this.SelectedHotspots.Clear();
                            switch (ind)
                            {
                                case 0:
                                    this.AddHotspot((int)EditingType.TopLeftFix);
                                    break;
                                case 1:
                                    this.AddHotspot((int)EditingType.TopRightFix);
                                    break;
                                case 2:
                                    this.AddHotspot((int)EditingType.BottomRightFix);
                                    break;
                                case 3:
                                    this.AddHotspot((int)EditingType.BottomLeftFix);
                                    break;
                            }

                            result = true;
                            // The mouse coordinates are snapped to the handle's exact position, so
                            // the caller's drag starts from the handle.
                            mouseEventArgs.X = this.angles[ind].X;
                            mouseEventArgs.Y = this.angles[ind].Y;
                            break;
                        }

                        IxtadorPoint curPoint = PointUtil.MidPoint(this.angles[ind], this.angles[(ind + 1) % this.angles.Length]);
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, curPoint))
                        {
                            this.SelectedHotspots.Clear();
                            switch (ind)
                            {
                                case 0:
                                    this.AddHotspot((int)EditingType.TopFix);
                                    break;
                                case 1:
                                    this.AddHotspot((int)EditingType.RightFix);
                                    break;
                                case 2:
                                    this.AddHotspot((int)EditingType.BottomFix);
                                    break;
                                case 3:
                                    this.AddHotspot((int)EditingType.LeftFix);
                                    break;
                            }

                            result = true;
                            mouseEventArgs.X = curPoint.X;
                            mouseEventArgs.Y = curPoint.Y;
                            break;
                        }
                    }
                }
                else if (this.SelectedHotspots.Count == 1)
                {
                    // With one handle already selected nothing is added; the result is true only
                    // when the click hits that same handle, while the coordinates snap to
                    // whichever handle was hit. With two or more selected, the result stays false
                    // and the coordinates are not snapped.
                    for (int ind = 0; ind < this.angles.Length; ind++)
                    {
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.angles[ind]))
                        {
                            switch (ind)
                            {
                                case 0:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.TopLeftFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 1:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.TopRightFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 2:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.BottomRightFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 3:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.BottomLeftFix)
                                    {
                                        result = true;
                                    }

                                    break;
                            }

                            mouseEventArgs.X = this.angles[ind].X;
                            mouseEventArgs.Y = this.angles[ind].Y;
                            break;
                        }

                        IxtadorPoint curPoint = PointUtil.MidPoint(this.angles[ind], this.angles[(ind + 1) % this.angles.Length]);
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, curPoint))
                        {
                            switch (ind)
                            {
                                case 0:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.TopFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 1:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.RightFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 2:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.BottomFix)
                                    {
                                        result = true;
                                    }

                                    break;
                                case 3:
                                    if (this.SelectedHotspots[0].HotspotId == (int)EditingType.LeftFix)
                                    {
                                        result = true;
                                    }

                                    break;
                            }

                            mouseEventArgs.X = curPoint.X;
                            mouseEventArgs.Y = curPoint.Y;
                            break;
                        }
                    }
                }
            }

            // The cursor is moved to the possibly snapped coordinates on every call, including
            // when nothing was hit or the image is not editable.
            this.IActionReceiver.SetCursorPosition(mouseEventArgs.X, mouseEventArgs.Y);
            return result;
        }

        /// <inheritdoc/>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int hotspotsLineWidth = this.IActionReceiver.Environment.EditableHotspotColor;
            int highlightedLineWidth = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float size = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            // Selected handle ids are OR-ed so the switch below matches only when exactly one
            // handle is selected.
            EditingType type = EditingType.None;
            IxtadorPoint curPoint;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                type |= (EditingType)this.SelectedHotspots[i].HotspotId;
            }

            // All handles are first drawn in the normal style; the selected one is redrawn
            // highlighted in the switch.
            for (int i = 0; i < this.angles.Length; i++)
            {
                graphics.DrawHotspot(this.angles[i], size, hotspotsLineWidth);

                IxtadorPoint midPt = PointUtil.MidPoint(this.angles[i], this.angles[(i + 1) % this.angles.Length]);
                graphics.DrawHotspot(midPt, size, hotspotsLineWidth);
            }

            switch (type)
            {
                case EditingType.TopLeftFix:
                    curPoint = IxtadorPoint.Clone(this.angles[0]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    // The highlight marks the handle's current position, while the preview uses
                    // the position offset by the drag.
                    curPoint.Offset(dx, dy);
                    this.TopLeftFixTotalEditing(graphics, curPoint);
                    break;
                case EditingType.BottomLeftFix:
                    curPoint = IxtadorPoint.Clone(this.angles[3]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.BottomLeftFixTotalEditing(graphics, curPoint);
                    break;
                case EditingType.BottomRightFix:
                    curPoint = IxtadorPoint.Clone(this.angles[2]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.BottomRightFixTotalEditing(graphics, curPoint);
                    break;
                case EditingType.TopRightFix:
                    curPoint = IxtadorPoint.Clone(this.angles[1]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.TopRightFixTotalEditing(graphics, curPoint);
                    break;
                case EditingType.LeftFix:
                    curPoint = PointUtil.MidPoint(this.angles[0], this.angles[3]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.LeftFixEditing(graphics, curPoint);
                    break;
                case EditingType.BottomFix:
                    curPoint = PointUtil.MidPoint(this.angles[2], this.angles[3]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.BottomFixEditing(graphics, curPoint);
                    break;
                case EditingType.RightFix:
                    curPoint = PointUtil.MidPoint(this.angles[1], this.angles[2]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.RightFixEditing(graphics, curPoint);
                    break;
                case EditingType.TopFix:
                    curPoint = PointUtil.MidPoint(this.angles[0], this.angles[1]);
                    graphics.DrawHotspot(curPoint, size, highlightedLineWidth);
                    curPoint.Offset(dx, dy);
                    this.TopFixEditing(graphics, curPoint);
                    break;
                default:
                    // With no handle or several handles selected, only the current outline is
                    // drawn.
                    DrawSurroundLine(graphics, this.angles[0], this.angles[1], this.angles[2], this.angles[3]);
                    break;
            }
        }

        /// <inheritdoc/>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            int highlightedLineWidth = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float size = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            EditingType type = EditingType.None;
            for (int i = 0; i < this.SelectedHotspots.Count; i++)
            {
                type |= (EditingType)this.SelectedHotspots[i].HotspotId;
            }

            // Each bit is tested separately, so every selected handle is highlighted, unlike the
            // single-handle checks elsewhere.
            if ((type & EditingType.TopLeftFix) > 0)
            {
                graphics.DrawHotspot(this.angles[0], size, highlightedLineWidth);
            }

            if ((type & EditingType.TopRightFix) > 0)
            {
                graphics.DrawHotspot(this.angles[1], size, highlightedLineWidth);
            }

            if ((type & EditingType.BottomLeftFix) > 0)
            {
                graphics.DrawHotspot(this.angles[3], size, highlightedLineWidth);
            }

            if ((type & EditingType.BottomRightFix) > 0)
            {
                graphics.DrawHotspot(this.angles[2], size, highlightedLineWidth);
            }

            if ((type & EditingType.LeftFix) > 0)
            {
                // Side highlights are drawn at the average of the two corners that bound the side.
                graphics.DrawHotspot((this.angles[0].X + this.angles[3].X) / 2, (this.angles[0].Y + this.angles[3].Y) / 2, size, highlightedLineWidth);
            }

            if ((type & EditingType.RightFix) > 0)
            {
                graphics.DrawHotspot((this.angles[1].X + this.angles[2].X) / 2, (this.angles[1].Y + this.angles[2].Y) / 2, size, highlightedLineWidth);
            }

            if ((type & EditingType.TopFix) > 0)
            {
                graphics.DrawHotspot((this.angles[0].X + this.angles[1].X) / 2, (this.angles[0].Y + this.angles[1].Y) / 2, size, highlightedLineWidth);
            }

            if ((type & EditingType.BottomFix) > 0)
            {
                graphics.DrawHotspot((this.angles[2].X + this.angles[3].X) / 2, (this.angles[2].Y + this.angles[3].Y) / 2, size, highlightedLineWidth);
            }
        }

        /// <inheritdoc/>
        public override bool OnShape(float x, float y)
        {
            // Delegates to the image's own point classification; only OnTheShape counts as a hit.
            return this.editingImage.WhereThePointIs(new IxtadorPoint(x, y)) == PointLocation.OnTheShape;
        }

        /// <inheritdoc/>
        public override bool OnHotspots(float x, float y)
        {
            // Same corner-then-midpoint scan as the hit tests above, returning as soon as any
            // handle matches.
            for (int i = 0; i < this.angles.Length; i++)
            {
                if (this.OnHotspot(x, y, this.angles[i]))
                {
                    return true;
                }

                IxtadorPoint middlePoint = PointUtil.MidPoint(this.angles[i], this.angles[(i + 1) % this.angles.Length]);
                if (this.OnHotspot(x, y, middlePoint))
                {
                    return true;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (this.IsShapeEditable(this.editingImage))
            {
                // The command is built before the move and updated after it, then left for the
                // caller to commit through undoCommands.
                ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);
                this.editingImage.Move(dx, dy);
                AddKeepCommand(this.editingImage, command);
                undoCommands.Add(command);
            }
        }

        /// <inheritdoc/>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (this.IsShapeEditable(this.editingImage))
            {
                // The backup's location is reset to the image's location on every call before the
                // offset, so dx and dy act as a total displacement and do not pile up across
                // repaints.
                IxtadorPoint.Assign(this.backupImage.Location, this.editingImage.Location);
                this.backupImage.Move(dx, dy);
                graphics.DrawShape(this.backupImage);
            }
        }

        /// <inheritdoc/>
        protected override void RotationCompleted(float rotationAngle)
        {
            // FullImage marks the finished rotation so that MouseDown resets the state on the next
            // click that does not start an edit.
            this.curEditingType = EditingType.FullImage;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.ActionName_ImageRotated);
            ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);

            // Rotates about a copy of the image location, the same pivot the rotation hotspots
            // use.
            this.editingImage.Rotate(rotationAngle, this.RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            this.CompleteEditing();
            this.IActionReceiver.ShapePropertyChanged(this.editingImage);

            AddKeepCommand(this.editingImage, command);
            token.AddCommand(command);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <inheritdoc/>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int shapeLineColor = this.IActionReceiver.Environment.EditableHotspotColor;
            const float X1 = 0f;
            const float Y1 = 0f;
            float width = this.editingImage.Width;
            float height = this.editingImage.Height;
            // The outline is built in the image's own frame and placed with the image's current
            // angle and location, as in FourSideFixTotalEditing.
            IxtadorPoint topLeft = new IxtadorPoint(X1, Y1);
            IxtadorPoint topRight = new IxtadorPoint(width, Y1);
            IxtadorPoint bottomRight = new IxtadorPoint(width, height);
            IxtadorPoint bottomLeft = new IxtadorPoint(X1, height);
            topLeft.Rotate(this.editingImage.Angle);
            topLeft.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            topRight.Rotate(this.editingImage.Angle);
            topRight.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            bottomRight.Rotate(this.editingImage.Angle);
            bottomRight.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);
            bottomLeft.Rotate(this.editingImage.Angle);
            bottomLeft.Offset(this.editingImage.Location.X, this.editingImage.Location.Y);

            // The pending rotation is applied on top about the given reference point; the image
            // itself is not touched.
            topLeft.Rotate(rotationAngle, rotationRefPoint);
            topRight.Rotate(rotationAngle, rotationRefPoint);
            bottomRight.Rotate(rotationAngle, rotationRefPoint);
            bottomLeft.Rotate(rotationAngle, rotationRefPoint);

            graphics.SetDrawingColor(shapeLineColor);
            graphics.DrawPolyline(true, topLeft, topRight, bottomRight, bottomLeft);
        }

        /// <inheritdoc/>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Uses the caller's reference point rather than RotationRefPoint, and records the
            // change in undoCommands for the caller to commit.
            if (this.IsShapeEditable(this.editingImage) && this.ShapeRotatable)
            {
                ICommand command = this.CreateImageWithoutRasterPropertyChangeCmd(this.editingImage);
                this.editingImage.Rotate(rotationAngle, rotationRefPoint);
                AddKeepCommand(this.editingImage, command);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Releases the menu handler and the backup image
        /// </summary>
        public void Dispose()
        {
            // Finalization is suppressed after the managed cleanup has run.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the menu handler and the backup image
        /// </summary>
        /// <param name="disposing">whether managed resources are released</param>
        private void Dispose(bool disposing)
        {
            // Guards repeated calls; the flag is set after the body, so every later call skips it.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.flipVerticallyMenuInfo != null)
                    {
                        // Unhooks this action's handler from the cached menu item and drops the
                        // item.
                        this.flipVerticallyMenuInfo.Click -= this.OnMenuItemClick;
                        this.flipVerticallyMenuInfo = null;
                    }

                    if (this.backupImage != null)
                    {
                        // The backup clone belongs to this action and is disposed here as well.
                        this.backupImage.Dispose();
                    }
                }
            }

            this.disposed = true;
        }
    }
}
