/*
 * Lets the user move, rotate and resize one IxtadorLogo on the canvas, and adds a context-menu
 * command that brings back the logo's default width-to-height ratio. GetCorners caches the logo's
 * four world-space corners in corners, and every resize and hit-test method reads that cache.
 * Pressing a corner or side hotspot makes StartResizing push a point-getting action. While that
 * action runs, Draw shows a rubber-band box through the matching DrawCorner or DrawSide method.
 * When the point is picked, OnPointObtained applies it with the matching ResizeFrom method. Moves
 * and rotations are previewed on previewLogo, committed to logo on MouseUp or RotationCompleted,
 * and recorded on the undo stack as before-and-after property-change commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Provides the action for editing a IxtadorLogo.
    /// </summary>
    public class LogoEditingAction : ShapeEditingAction, IAction
    {
        /// <summary>
        /// The shape under edit. Resizing, moving, rotating and the default-size command all change
        /// it in place. It must be assigned through EditingLogo before Initialize runs, because
        /// Initialize calls GetCorners on it.
        /// </summary>
        private IxtadorLogo logo;
        /// <summary>
        /// Current interaction state, starting at None because that member is zero. The eight
        /// resize modes mean pointGettingAction is live. Moving means both drag points are set.
        /// Completed marks an edit that has just been committed.
        /// </summary>
        private EditMode editMode;

        /// <summary>
        /// The point-picking action pushed by StartResizing. Its AcquiredPoint feeds the
        /// rubber-band drawing in Draw while the pick runs, and the final ResizeFrom call once the
        /// pick completes.
        /// </summary>
        private PointGettingAction pointGettingAction;
        /// <summary>
        /// Pointer position at the press that began a move. MouseUp measures the committed offset
        /// from it, and DrawDragMoving measures the preview offset from it.
        /// </summary>
        private IxtadorPoint           dragStartPoint;
        /// <summary>
        /// Latest pointer position during a move. MouseMove updates it and DrawDragMoving reads it,
        /// while MouseUp uses the release position instead.
        /// </summary>
        private IxtadorPoint           dragCurrentPoint;

        /// <summary>
        /// A clone of logo used only for previews. Before each move preview it is put back at
        /// logo's location and then offset, so move offsets never pile up. Rotation previews
        /// instead turn it step by step, as DrawRotation explains.
        /// </summary>
        private IxtadorLogo previewLogo;

        /// <summary>
        /// World-space corners in the order of local points (0,0), (Width,0), (Width,Height) and
        /// (0,Height). Index 0 is the logo's location. Edges 0-1, 1-2, 2-3 and 3-0 carry the side
        /// midpoint hotspots.
        /// </summary>
        private IxtadorPoint[] corners;

        /// <summary>
        /// When true, side midpoint hotspots are neither drawn nor able to start a resize, so only
        /// corners can be dragged. Corner drags keep the width-to-height ratio either way, because
        /// they snap the pointer onto the diagonal through the opposite corner.
        /// </summary>
        private readonly bool maintainAspectRatio;

        /// <summary>
        /// The point opposite the grabbed hotspot, set by StartResizing: the opposite corner for a
        /// corner drag, or the midpoint of the opposite side for a side drag. The corner resize
        /// methods refuse a picked point that lands on it, since that would shrink the box to
        /// nothing.
        /// </summary>
        private IxtadorPoint anchorPoint;

        /// <summary>
        /// Created on the first AppendToContextMenu call that reaches it, then reused. Its Enabled
        /// flag is set again each time the menu is built.
        /// </summary>
        private ContextMenuItemInfo defaultSizeMenuItem;

        #region editing constants

        /// <summary>
        /// Tolerance of the anchor test in the four corner resize methods. The side resize methods
        /// use their own 0.0001 tolerance through MathUtil.FloatEq.
        /// </summary>
        private const float PointTolerance = 0.00001f;

        #endregion editing constants

        /// <summary>
        /// Rotation already applied to previewLogo by DrawRotation, so each call turns the preview
        /// only by the difference.
        /// </summary>
        private float lastRotationAngle;

        /// <summary>
        /// Creates a new LogoEditingAction.
        /// </summary>
        /// <param name="maintainTheAspectRatio">
        /// <c>true</c>, if the aspect ratio of the IxtadorLogo should be maintained;
        /// <c>false</c>, otherwise.
        /// </param>
        public LogoEditingAction(bool maintainTheAspectRatio)
        {
            // Only the flag is stored. logo stays null until EditingLogo is assigned, and
            // Initialize reads logo through GetCorners.
            maintainAspectRatio = maintainTheAspectRatio;
        }

        /// <summary>
        /// Creates the action for the given logo, as the editing action factory does.
        /// </summary>
        public LogoEditingAction(IxtadorLogo logoToEdit, bool maintainTheAspectRatio)
            : this(maintainTheAspectRatio)
        {
            // Assigns through the property so that previewLogo is cloned at the same time.
            EditingLogo = logoToEdit;
        }

        /// <summary>
        /// Gets or sets the IxtadorLogo being edited.
        /// </summary>
        public IxtadorLogo EditingLogo
        {
            get => logo;

            set
            {
                logo        = value;
                // The preview copy is taken once per assignment, from the logo as it stands then.
                // A null value fails at the Clone call.
                previewLogo = (IxtadorLogo)logo.Clone();
            }
        }

        /// <summary>
        /// Gets the reference point of the IxtadorLogo being rotated.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint => logo.BasePoint.ToIxtadorPoint();

        /// <summary>
        /// Gets the reference point of the IxtadorLogo being rotated.
        /// </summary>
        public override IxtadorPoint RotationPoint => logo.BasePoint.ToIxtadorPoint();

        /// <summary>
        /// Indicates whether the IxtadorLogo being edited is rotatable.
        /// </summary>
        public override bool ShapeRotatable => true;

        /// <summary>
        /// Draws the closed quadrilateral through the four points in the order given. Callers pass
        /// corners in perimeter order, with the moving corner or shifted side in its own slots, so
        /// the outline never crosses itself.
        /// </summary>
        private static void DrawBoundingBox(IShapeDraw graphics, IxtadorPoint the_ptrot, IxtadorPoint the_pthr,
                                            IxtadorPoint the_ptvr, IxtadorPoint        the_pt)
        {
            graphics.DrawLine(the_ptrot, the_pthr);
            graphics.DrawLine(the_pthr,  the_ptvr);
            graphics.DrawLine(the_ptvr,  the_pt);
            graphics.DrawLine(the_pt,    the_ptrot);
        }

        /// <summary>
        /// Rubber band for dragging corner 0 while corner 2 stays fixed. Clones of the corners are
        /// moved into a frame with corner 0 at the origin and edge 0-1 along +x. The pointer is
        /// snapped onto the diagonal through corner 2, the two neighbouring corners slide to match,
        /// and the points are turned back to world space for drawing. The cached corners are never
        /// changed.
        /// </summary>
        private void DrawCorner0Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            // theta is the direction of edge 0-1. When corners 0 and 1 coincide, as for a
            // zero-width logo, Atan2(0,0) gives no useful direction. The code then uses edge 1-2
            // and takes back a quarter turn. For example, width 0, height 50 and angle 0 give
            // Atan2(50, 0) - π/2 = 0.
            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            // Moves into the edge-aligned frame. Without italic shear, corner 1 lands at (W,0) and
            // corner 3 at (0,H), so pthr.X is the width and pt.Y is the height.
            pthr.Offset(-ptrot.X, -ptrot.Y);
            pthr.Rotate(-theta);
            pt.Offset(-ptrot.X, -ptrot.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptrot.X, -ptrot.Y);
            ptpt.Rotate(-theta);

            // A zero-height logo is a line along x, so the pointer is pinned to that line and only
            // the length changes. A zero-width logo likewise pins X to 0.
            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs(pt.Y / pthr.X) > Math.Abs((pt.Y - ptpt.Y) / (pthr.X - ptpt.X)))
            {
                // Simplifies to y = pt.Y·ptpt.X/pthr.X, the diagonal from the origin through the
                // fixed corner. For the example, 50·20/100 = 10.
                ptpt.Y = -pt.Y / pthr.X * (pthr.X - ptpt.X) + pt.Y;
            }
            else
            {
                // The same diagonal solved for X instead: x = pthr.X·ptpt.Y/pt.Y.
                ptpt.X = -pthr.X / pt.Y * (pt.Y - ptpt.Y) + pthr.X;
            }

            // The edge next to corner 0 along x now passes through the snapped point, so corner 1
            // takes its Y. The edge along y likewise gives corner 3 its X.
            pthr.Y = pthr.Y + ptpt.Y;
            pt.X = pt.X + ptpt.X;

            // Back to world space. The points are rotated by theta first and then offset, which
            // reverses the forward order.
            pthr.Rotate(theta);
            pthr.Offset(ptrot.X, ptrot.Y);
            pt.Rotate(theta);
            pt.Offset(ptrot.X, ptrot.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptrot.X, ptrot.Y);

            // Corner 2 is the anchor and is drawn where it already was.
            DrawBoundingBox(graphics, ptpt, pthr, ptvr, pt);
        }

        /// <summary>
        /// Corner 1 counterpart, with the frame origin at corner 1 and corner 3 fixed. In this
        /// frame corner 0 lies near (-W,0) and corner 2 near (0,H), so the anchor is at (ptrot.X,
        /// ptvr.Y).
        /// </summary>
        private void DrawCorner1Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            // Only the two neighbours of corner 1 and the pointer are moved into the frame; corner
            // 3 is drawn from its cached position.
            ptrot.Offset(-pthr.X, -pthr.Y);
            ptrot.Rotate(-theta);
            ptvr.Offset(-pthr.X, -pthr.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-pthr.X, -pthr.Y);
            ptpt.Rotate(-theta);

            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptvr.Y) / (ptpt.X - ptrot.X)))
            {
                // Puts the pointer on the line through the anchor with slope -H/W, keeping its X.
                ptpt.Y = -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                    * (ptpt.X - ptrot.X) + ptvr.Y;
            }
            else
            {
                // Same line solved for X, keeping the pointer's Y.
                ptpt.X = -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                    * (ptpt.Y - ptvr.Y) + ptrot.X;
            }

            // Corner 0 drops to the new edge along x, and corner 2 moves to the new edge along y.
            ptrot.Y = ptrot.Y + ptpt.Y;
            ptvr.X = ptvr.X + ptpt.X;

            ptrot.Rotate(theta);
            ptrot.Offset(pthr.X, pthr.Y);
            ptvr.Rotate(theta);
            ptvr.Offset(pthr.X, pthr.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(pthr.X, pthr.Y);

            // Corner 1's slot takes the snapped pointer, and corner 3 is passed unchanged.
            DrawBoundingBox(graphics, ptrot, ptpt, ptvr, pt);
        }

        /// <summary>
        /// Corner 2 counterpart, with the origin at corner 2 and corner 0 fixed. Without shear,
        /// corner 0 sits at (pt.X, pthr.Y), which is (-W,-H), so this diagonal has the positive
        /// slope H/W.
        /// </summary>
        private void DrawCorner2Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            pthr.Offset(-ptvr.X, -ptvr.Y);
            pthr.Rotate(-theta);
            pt.Offset(-ptvr.X, -ptvr.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptvr.X, -ptvr.Y);
            ptpt.Rotate(-theta);

            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs((pt.Y - pthr.Y) / (pthr.X - pt.X)) >
                     Math.Abs((ptpt.Y - pthr.Y) / (ptpt.X - pt.X)))
            {
                // Line through the anchor with slope H/W, evaluated at the pointer's X.
                ptpt.Y = (pt.Y - pthr.Y) / (pthr.X - pt.X) * (ptpt.X - pt.X) + pthr.Y;
            }
            else
            {
                ptpt.X = (pthr.X - pt.X) / (pt.Y - pthr.Y) * (ptpt.Y - pthr.Y) + pt.X;
            }

            // Corner 3 takes the new Y of the far edge, and corner 1 takes its new X.
            pt.Y = pt.Y + ptpt.Y;
            pthr.X = pthr.X + ptpt.X;

            pthr.Rotate(theta);
            pthr.Offset(ptvr.X, ptvr.Y);
            pt.Rotate(theta);
            pt.Offset(ptvr.X, ptvr.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptvr.X, ptvr.Y);

            // Corner 2's slot holds the snapped pointer, and corner 0 stays where it was.
            DrawBoundingBox(graphics, ptrot, pthr, ptpt, pt);
        }

        /// <summary>
        /// Corner 3 counterpart, with the origin at corner 3 and corner 1 fixed at (ptvr.X,
        /// ptrot.Y). That is (W,-H) without shear.
        /// </summary>
        private void DrawCorner3Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-pt.X, -pt.Y);
            ptrot.Rotate(-theta);
            ptvr.Offset(-pt.X, -pt.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-pt.X, -pt.Y);
            ptpt.Rotate(-theta);

            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptrot.Y) / (ptpt.X - ptvr.X)))
            {
                ptpt.Y = -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                    * (ptpt.X - ptvr.X) + ptrot.Y;
            }
            else
            {
                ptpt.X = -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                    * (ptpt.Y - ptrot.Y) + ptvr.X;
            }

            // Corner 2 takes the new Y, and corner 0 takes the new X.
            ptvr.Y = ptvr.Y + ptpt.Y;
            ptrot.X = ptrot.X + ptpt.X;

            ptrot.Rotate(theta);
            ptrot.Offset(pt.X, pt.Y);
            ptvr.Rotate(theta);
            ptvr.Offset(pt.X, pt.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(pt.X, pt.Y);

            // Corner 3's slot holds the snapped pointer.
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, ptpt);
        }

        /// <summary>
        /// Applies a corner 0 drag to the logo. It snaps the pointer like DrawCorner0Resizing,
        /// scales Width and Height by how much each edge shrank or grew, and moves the logo's
        /// location. It returns false and changes nothing when the picked point sits on the anchor,
        /// corner 2; OnPointObtained then asks for another point.
        /// </summary>
        private bool ResizeFromCorner0(IxtadorPoint point)
        {
            // A point on the anchor would make both new edge lengths zero.
            if (point.EqualXY(anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            pthr.Offset(-ptrot.X, -ptrot.Y);
            pthr.Rotate(-theta);
            pt.Offset(-ptrot.X, -ptrot.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptrot.X, -ptrot.Y);
            ptpt.Rotate(-theta);

            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs(pt.Y / pthr.X) > Math.Abs((pt.Y - ptpt.Y) / (pthr.X - ptpt.X)))
            {
                ptpt.Y = -pt.Y / pthr.X * (pthr.X - ptpt.X) + pt.Y;
            }
            else
            {
                ptpt.X = -pthr.X / pt.Y * (pt.Y - ptpt.Y) + pthr.X;
            }

            // Each scale factor is the new edge length over the old one. With the example W=100,
            // H=50 snapped to (20,10), Width becomes 100·80/100 = 80 and Height becomes 50·40/50 =
            // 40. A line-shaped logo scales only its one nonzero dimension.
            if (logo.Height == 0)
            {
                logo.Width = logo.Width * ((pthr.X - ptpt.X) / pthr.X);
            }
            else if (logo.Width == 0)
            {
                logo.Height = logo.Height * ((pt.Y - ptpt.Y) / pt.Y);
            }
            else
            {
                logo.Width  = logo.Width  * ((pthr.X - ptpt.X) / pthr.X);
                logo.Height = logo.Height * ((pt.Y   - ptpt.Y) / pt.Y);
            }

            // These corner updates mirror the rubber band, so the stored corners match what was
            // last drawn.
            pthr.Y = pthr.Y + ptpt.Y;
            pt.X = pt.X + ptpt.X;

            pthr.Rotate(theta);
            pthr.Offset(ptrot.X, ptrot.Y);
            pt.Rotate(theta);
            pt.Offset(ptrot.X, ptrot.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptrot.X, ptrot.Y);

            // Corner 0 is the logo's location, so moving it moves the logo. Corner 2 stays in the
            // cache as the unchanged anchor.
            corners[0].Set(ptpt);
            logo.SetLocation(ptpt);
            corners[3].Set(pt);
            corners[1].Set(pthr);

            return true;
        }

        /// <summary>
        /// Applies a corner 1 drag, with corner 3 as the anchor. The size factors sit inside each
        /// branch because they need the snapped point. Example in this frame with W=100 and H=50:
        /// pointer (-20,20) has slope 0.375 &lt; 0.5 and snaps to (-20,10). Width then becomes
        /// 100·80/100 = 80 and Height 50·40/50 = 40.
        /// </summary>
        private bool ResizeFromCorner1(IxtadorPoint point)
        {
            if (point.EqualXY(anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-pthr.X, -pthr.Y);
            ptrot.Rotate(-theta);
            ptvr.Offset(-pthr.X, -pthr.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-pthr.X, -pthr.Y);
            ptpt.Rotate(-theta);

            // On a zero-height logo only the width changes, by (ptpt.X + W)/W in this frame. A
            // zero-width logo changes only its height.
            if (logo.Height == 0)
            {
                ptpt.Y = 0;
                logo.Width = logo.Width * ((ptpt.X - ptrot.X) / (ptvr.X - ptrot.X));
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y) / (ptrot.Y - ptvr.Y));
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptvr.Y) / (ptpt.X - ptrot.X)))
            {
                ptpt.Y = -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                    * (ptpt.X - ptrot.X) + ptvr.Y;
                // (ptpt.X - ptrot.X)/(ptvr.X - ptrot.X) is the new width over the old. (ptpt.Y -
                // ptvr.Y)/(ptrot.Y - ptvr.Y) is the new height over the old, measured from the
                // fixed edge.
                logo.Width  = logo.Width  * ((ptpt.X - ptrot.X) / (ptvr.X  - ptrot.X));
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y)  / (ptrot.Y - ptvr.Y));
            }
            else
            {
                ptpt.X = -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                    * (ptpt.Y - ptvr.Y) + ptrot.X;
                logo.Width  = logo.Width  * ((ptpt.X - ptrot.X) / (ptvr.X  - ptrot.X));
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y)  / (ptrot.Y - ptvr.Y));
            }

            // Moves corner 0 to the new edge along x and corner 2 to the new edge along y, as in
            // DrawCorner1Resizing.
            ptrot.Y = ptrot.Y + ptpt.Y;
            ptvr.X = ptvr.X + ptpt.X;

            // Corner 0 moves with this drag, so the logo is relocated to it. The cached corner 1
            // slot is not written here; OnHotspots and MouseDown rebuild corners from logo before
            // the next hit test.
            ptrot.Rotate(theta);
            ptrot.Offset(pthr.X, pthr.Y);
            corners[0].Set(ptrot);
            logo.SetLocation(ptrot);
            ptvr.Rotate(theta);
            ptvr.Offset(pthr.X, pthr.Y);
            corners[2].Set(ptvr);
            corners[0].Set(ptrot);

            return true;
        }

        /// <summary>
        /// Applies a corner 2 drag, with corner 0 fixed. The location is not changed, because
        /// corner 0 is the location and does not move.
        /// </summary>
        private bool ResizeFromCorner2(IxtadorPoint point)
        {
            if (point.EqualXY(anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            // The corner 2 slot takes the picked point as given, before the snap below.
            corners[2].Set(ptpt);

            pthr.Offset(-ptvr.X, -ptvr.Y);
            pthr.Rotate(-theta);
            pt.Offset(-ptvr.X, -ptvr.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptvr.X, -ptvr.Y);
            ptpt.Rotate(-theta);

            // Factors are measured from corner 0's coordinates in this frame. For example, (ptpt.X
            // - pt.X)/(pthr.X - pt.X) is (ptpt.X + W)/W without shear.
            if (logo.Height == 0)
            {
                ptpt.Y = 0;
                logo.Width = logo.Width * ((ptpt.X - pt.X) / (pthr.X - pt.X));
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y - pthr.Y));
            }
            else if (Math.Abs((pt.Y - pthr.Y) / (pthr.X - pt.X)) >
                     Math.Abs((ptpt.Y - pthr.Y) / (ptpt.X - pt.X)))
            {
                // Same snap as DrawCorner2Resizing, followed by both factors computed from the
                // snapped point.
                ptpt.Y = (pt.Y - pthr.Y) / (pthr.X - pt.X) * (ptpt.X - pt.X) + pthr.Y;
                logo.Width  = logo.Width  * ((ptpt.X - pt.X)   / (pthr.X - pt.X));
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y   - pthr.Y));
            }
            else
            {
                ptpt.X = (pthr.X - pt.X) / (pt.Y - pthr.Y) * (ptpt.Y - pthr.Y) + pt.X;
                logo.Width  = logo.Width  * ((ptpt.X - pt.X)   / (pthr.X - pt.X));
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y   - pthr.Y));
            }

            // Corners 3 and 1 are recomputed for the cache; corner 0 keeps its cached position.
            pt.Y = pt.Y + ptpt.Y;
            pthr.X = pthr.X + ptpt.X;

            pthr.Rotate(theta);
            pthr.Offset(ptvr.X, ptvr.Y);
            pt.Rotate(theta);
            pt.Offset(ptvr.X, ptvr.Y);

            corners[3].Set(pt);
            corners[1].Set(pthr);

            return true;
        }

        /// <summary>
        /// Applies a corner 3 drag, with corner 1 fixed. Unlike corners 1 and 2, each dimension is
        /// scaled after the snap, and only if it is nonzero.
        /// </summary>
        private bool ResizeFromCorner3(IxtadorPoint point)
        {
            if (point.EqualXY(anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            // The corner 3 slot takes the picked point before it is snapped.
            corners[3].Set(ptpt);

            ptrot.Offset(-pt.X, -pt.Y);
            ptrot.Rotate(-theta);
            ptvr.Offset(-pt.X, -pt.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-pt.X, -pt.Y);
            ptpt.Rotate(-theta);

            if (logo.Height == 0)
            {
                ptpt.Y = 0;
            }
            else if (logo.Width == 0)
            {
                ptpt.X = 0;
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptrot.Y) / (ptpt.X - ptvr.X)))
            {
                ptpt.Y = -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                    * (ptpt.X - ptvr.X) + ptrot.Y;
            }
            else
            {
                ptpt.X = -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                    * (ptpt.Y - ptrot.Y) + ptvr.X;
            }

            // In this frame corner 0 is at x=0 and corner 2 at x=W. The width factor (ptpt.X -
            // ptvr.X)/(ptrot.X - ptvr.X) therefore equals (W - ptpt.X)/W. For example, ptpt.X = 20
            // with W = 100 gives 80.
            if (logo.Width != 0)
            {
                logo.Width  = logo.Width  * ((ptpt.X - ptvr.X)  / (ptrot.X - ptvr.X));
            }

            if (logo.Height != 0)
            {
                // Height factor (ptpt.Y + H)/H, measured from the fixed edge at y = -H.
                logo.Height = logo.Height * ((ptpt.Y - ptrot.Y) / (ptvr.Y  - ptrot.Y));
            }

            ptvr.Y = ptvr.Y + ptpt.Y;
            ptrot.X = ptrot.X + ptpt.X;

            // Corner 0 moves with this drag, so the logo's location follows it.
            ptrot.Rotate(theta);
            ptrot.Offset(pt.X, pt.Y);
            corners[0].Set(ptrot);
            logo.SetLocation(ptrot);
            ptvr.Rotate(theta);
            ptvr.Offset(pt.X, pt.Y);
            corners[2].Set(ptvr);
            corners[0].Set(ptrot);

            return true;
        }

        /// <summary>
        /// Rubber band for side 3-0. The frame origin is the side's midpoint with the x axis along
        /// edge 0-1, so the pointer's X is how far it is across the box. Both ends of the side
        /// shift by that amount, and the pointer's Y is ignored.
        /// </summary>
        private void DrawSide30Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptrot.X + pt.X) / 2, (ptrot.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-ptct.X, -ptct.Y);
            ptrot.Rotate(-theta);
            pt.Offset(-ptct.X, -ptct.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            // A logo with zero width or height keeps its drawn box unchanged, matching
            // ResizeFromSide30.
            if (logo.Width != 0 && logo.Height != 0)
            {
                ptrot.X = ptrot.X + ptpt.X;
                pt.X = pt.X + ptpt.X;
            }

            ptrot.Rotate(theta);
            ptrot.Offset(ptct.X, ptct.Y);
            pt.Rotate(theta);
            pt.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            // Corners 1 and 2 stay put; corners 0 and 3 are shifted.
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
        }

        /// <summary>
        /// Rubber band for side 2-3, the edge at local y = Height. The frame is centred on its
        /// midpoint, and the pointer's Y offset shifts corners 2 and 3.
        /// </summary>
        private void DrawSide23Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptvr.X + pt.X) / 2, (ptvr.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptvr.Offset(-ptct.X, -ptct.Y);
            ptvr.Rotate(-theta);
            pt.Offset(-ptct.X, -ptct.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            // Skipped for zero-size logos, as in ResizeFromSide23.
            if (logo.Width != 0 && logo.Height != 0)
            {
                ptvr.Y = ptvr.Y + ptpt.Y;
                pt.Y = pt.Y + ptpt.Y;
            }

            ptvr.Rotate(theta);
            ptvr.Offset(ptct.X, ptct.Y);
            pt.Rotate(theta);
            pt.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
        }

        /// <summary>
        /// Rubber band for side 1-2. The frame is centred on its midpoint, and the pointer's X
        /// offset shifts corners 1 and 2.
        /// </summary>
        private void DrawSide12Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((pthr.X + ptvr.X) / 2, (pthr.Y + ptvr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            pthr.Offset(-ptct.X, -ptct.Y);
            pthr.Rotate(-theta);
            ptvr.Offset(-ptct.X, -ptct.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                pthr.X = pthr.X + ptpt.X;
                ptvr.X = ptvr.X + ptpt.X;
            }

            pthr.Rotate(theta);
            pthr.Offset(ptct.X, ptct.Y);
            ptvr.Rotate(theta);
            ptvr.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
        }

        /// <summary>
        /// Rubber band for side 0-1, the edge through the location. The frame is centred on its
        /// midpoint, and the pointer's Y offset shifts corners 0 and 1.
        /// </summary>
        private void DrawSide01Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptrot.X + pthr.X) / 2, (ptrot.Y + pthr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-ptct.X, -ptct.Y);
            ptrot.Rotate(-theta);
            pthr.Offset(-ptct.X, -ptct.Y);
            pthr.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                ptrot.Y = ptrot.Y + ptpt.Y;
                pthr.Y = pthr.Y + ptpt.Y;
            }

            ptrot.Rotate(theta);
            ptrot.Offset(ptct.X, ptct.Y);
            pthr.Rotate(theta);
            pthr.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
        }

        /// <summary>
        /// Applies a side 0-1 drag. In the frame centred on that side, corner 3 sits at y = H and
        /// the side at y = 0. The factor (pt.Y - ptpt.Y)/(pt.Y - ptrot.Y) is therefore (H -
        /// ptpt.Y)/H. Example: H = 50 with the pointer 10 inward gives 40/50, so the new Height is
        /// 40.
        /// </summary>
        private bool ResizeFromSide01(IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptrot.X + pthr.X) / 2, (ptrot.Y + pthr.Y) / 2);

            float theta;

            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-ptct.X, -ptct.Y);
            ptrot.Rotate(-theta);
            pthr.Offset(-ptct.X, -ptct.Y);
            pthr.Rotate(-theta);
            pt.Offset(-ptct.X, -ptct.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            // When either dimension is zero, nothing is resized, but the method still returns
            // true, so the edit completes with the logo unchanged.
            if (logo.Width != 0 && logo.Height != 0)
            {
                // Refuses a pointer on the line of the opposite side, where the height would
                // become zero.
                if (MathUtil.FloatEq(pt.Y, ptpt.Y, 0.0001f))
                {
                    return false;
                }

                logo.Height = logo.Height * ((pt.Y - ptpt.Y) / (pt.Y - ptrot.Y));
                ptrot.Y = ptrot.Y + ptpt.Y;
                pthr.Y = pthr.Y + ptpt.Y;
            }

            ptrot.Rotate(theta);
            ptrot.Offset(ptct.X, ptct.Y);
            pthr.Rotate(theta);
            pthr.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            // Side 0-1 contains corner 0, so the logo's location moves with it.
            logo.SetLocation(ptrot);
            corners[0].Set(ptrot);
            corners[1].Set(pthr);
            return true;
        }

        /// <summary>
        /// Applies a side 1-2 drag. Width grows by the pointer's X offset, multiplied by the sign
        /// of Width, so Width 100 with a pointer 20 outward gives 120. The location is unchanged,
        /// because corners 0 and 3 do not move.
        /// </summary>
        private bool ResizeFromSide12(IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((pthr.X + ptvr.X) / 2, (pthr.Y + ptvr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            pthr.Offset(-ptct.X, -ptct.Y);
            pthr.Rotate(-theta);
            ptvr.Offset(-ptct.X, -ptct.Y);
            ptvr.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Refuses a pointer at -Width along the axis, which would make the new width
                // exactly zero.
                if (MathUtil.FloatEq(Math.Sign(logo.Width) * ptpt.X, -logo.Width, 0.0001f))
                {
                    return false;
                }

                pthr.X = pthr.X + ptpt.X;
                ptvr.X = ptvr.X + ptpt.X;
                // Math.Sign(0) is never reached here, because the enclosing test excludes a zero
                // Width.
                logo.Width = logo.Width + Math.Sign(logo.Width) * ptpt.X;
            }

            pthr.Rotate(theta);
            pthr.Offset(ptct.X, ptct.Y);
            ptvr.Rotate(theta);
            ptvr.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            corners[1].Set(pthr);
            corners[2].Set(ptvr);
            return true;
        }

        /// <summary>
        /// Applies a side 2-3 drag. Height grows by ptpt.Y multiplied by the sign of Width, and a
        /// result of zero is refused. Corners 0 and 1 and the location are unchanged.
        /// </summary>
        private bool ResizeFromSide23(IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptvr.X + pt.X) / 2, (ptvr.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptvr.Offset(-ptct.X, -ptct.Y);
            ptvr.Rotate(-theta);
            pt.Offset(-ptct.X, -ptct.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Checks whether the signed offset would cancel the whole height.
                if (MathUtil.FloatEq(Math.Sign(logo.Width) * ptpt.Y, -logo.Height, 0.0001f))
                {
                    return false;
                }

                ptvr.Y = ptvr.Y + ptpt.Y;
                pt.Y = pt.Y + ptpt.Y;
                logo.Height = logo.Height + Math.Sign(logo.Width) * ptpt.Y;
            }

            ptvr.Rotate(theta);
            ptvr.Offset(ptct.X, ptct.Y);
            pt.Rotate(theta);
            pt.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            corners[2].Set(ptvr);
            corners[3].Set(pt);

            return true;
        }

        /// <summary>
        /// Applies a side 3-0 drag. Width shrinks by the signed X offset, so Width 100 with ptpt.X
        /// = -20 becomes 120. The drag is refused when the width would reach zero. This side
        /// contains corner 0, so the location moves too.
        /// </summary>
        private bool ResizeFromSide30(IxtadorPoint point)
        {
            var ptrot = corners[0].Clone();
            var pthr  = corners[1].Clone();
            var ptvr  = corners[2].Clone();
            var pt    = corners[3].Clone();
            var ptpt  = point.Clone();
            var ptct  = new IxtadorPoint((ptrot.X + pt.X) / 2, (ptrot.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            ptrot.Offset(-ptct.X, -ptct.Y);
            ptrot.Rotate(-theta);
            pt.Offset(-ptct.X, -ptct.Y);
            pt.Rotate(-theta);
            ptpt.Offset(-ptct.X, -ptct.Y);
            ptpt.Rotate(-theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Checks whether Width minus the signed offset would be zero.
                if (MathUtil.FloatEq(Math.Sign(logo.Width) * ptpt.X, logo.Width, 0.0001f))
                {
                    return false;
                }

                ptrot.X = ptrot.X + ptpt.X;
                pt.X = pt.X + ptpt.X;
                logo.Width = logo.Width - Math.Sign(logo.Width) * ptpt.X;
            }

            ptrot.Rotate(theta);
            ptrot.Offset(ptct.X, ptct.Y);
            pt.Rotate(theta);
            pt.Offset(ptct.X, ptct.Y);
            ptpt.Rotate(theta);
            ptpt.Offset(ptct.X, ptct.Y);

            logo.SetLocation(ptrot);
            corners[0].Set(ptrot);
            corners[3].Set(pt);

            return true;
        }

        /// <summary>
        /// Finds which hotspot was pressed and starts the point pick. For each index i it tests
        /// corner i first, then the midpoint of edge i to i+1 unless maintainAspectRatio is set,
        /// and the first hit wins. A corner's anchor is the corner at (i+2) mod 4; a side's anchor
        /// is the midpoint of the opposite side.
        /// </summary>
        private void StartResizing(CanvasMouseEventArgs mouseEventArgs, IxtadorPoint[] the_pt)
        {
            var flag  = false;
            // The pick starts from the pressed hotspot itself.
            var ptct  = new IxtadorPoint();
            for (var i = 0; i < the_pt.Length; i++)
            {
                if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                the_pt[i]))
                {
                    switch (i)
                    {
                        case 0:
                            editMode    = EditMode.Corner0;
                            anchorPoint = the_pt[2].Clone();
                            break;

                        case 1:
                            editMode    = EditMode.Corner1;
                            anchorPoint = the_pt[3].Clone();
                            break;

                        case 2:
                            editMode    = EditMode.Corner2;
                            anchorPoint = the_pt[0].Clone();
                            break;

                        case 3:
                            editMode    = EditMode.Corner3;
                            anchorPoint = the_pt[1].Clone();
                            break;
                    }

                    flag = true;
                    ptct.Set(the_pt[i]);
                    break;
                }

                // (i + 1) % the_pt.Length wraps index 3 back to corner 0, which gives side 3-0.
                var ptmid = IxtadorPoint.MidPoint(the_pt[i], the_pt[(i + 1) % the_pt.Length]);
                if (!maintainAspectRatio
                 && OnHotspot(mouseEventArgs.X, mouseEventArgs.Y,
                                ptmid))
                {
                    switch (i)
                    {
                        case 0:
                            editMode    = EditMode.Side01;
                            anchorPoint = IxtadorPoint.MidPoint(the_pt[2], the_pt[3]);
                            break;

                        case 1:
                            editMode    = EditMode.Side12;
                            anchorPoint = IxtadorPoint.MidPoint(the_pt[0], the_pt[3]);
                            break;

                        case 2:
                            editMode    = EditMode.Side23;
                            anchorPoint = IxtadorPoint.MidPoint(the_pt[0], the_pt[1]);
                            break;

                        case 3:
                            editMode    = EditMode.Side30;
                            anchorPoint = IxtadorPoint.MidPoint(the_pt[1], the_pt[2]);
                            break;
                    }

                    flag = true;
                    ptct.Set(ptmid);
                    break;
                }
            }

            // If nothing matched, the mode stays None and the event is not marked handled. One
            // case is a side midpoint pressed while maintainAspectRatio is set, which OnHotspots
            // still reports.
            if (flag)
            {
                // The handler is attached before the action is pushed and initialized.
                // AcquiredPoint is seeded after Initialize, and the cursor is moved onto the
                // hotspot, so the first rubber band matches the current box.
                pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                pointGettingAction.ActionCompleted += OnPointObtained;
                this.IActionReceiver.PushAction(pointGettingAction);
                pointGettingAction.Initialize(this.IActionReceiver);
                pointGettingAction.AcquiredPoint = ptct.Clone();
                this.IActionReceiver.SetCursorPosition(ptct.X, ptct.Y);
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Completion handler for the point pick. It removes the finished action, snapshots logo,
        /// and calls the ResizeFrom method for the current mode. A refused point starts a fresh
        /// pick with the same mode; an accepted one ends the edit. When the pick was cancelled,
        /// nothing is applied or recorded, and editMode is left as it was.
        /// </summary>
        private void OnPointObtained(object the_sender, ActionResultEventArgs the_raea)
        {
            this.IActionReceiver.RemoveAction(pointGettingAction);
            var flag   = false;
            // Snapshot taken before any resize; it becomes the before state of the undo command.
            var shape  = logo.Clone();
            if (!the_raea.Cancelled)
            {
                var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId,
                                                                      Strings.String_Edit);

                switch (editMode)
                {
                    case EditMode.Corner0:
                        flag = ResizeFromCorner0(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Corner3:
                        flag = ResizeFromCorner3(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Corner2:
                        flag = ResizeFromCorner2(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Corner1:
                        flag = ResizeFromCorner1(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Side30:
                        flag = ResizeFromSide30(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Side23:
                        flag = ResizeFromSide23(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Side12:
                        flag = ResizeFromSide12(pointGettingAction.AcquiredPoint);
                        break;

                    case EditMode.Side01:
                        flag = ResizeFromSide01(pointGettingAction.AcquiredPoint);
                        break;
                }

                // False means the resize method refused the point without touching logo.
                if (!flag)
                {
                    var previousAction = pointGettingAction;
                    pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                    pointGettingAction.ActionCompleted += OnPointObtained;
                    this.IActionReceiver.PushAction(pointGettingAction);
                    pointGettingAction.Initialize(this.IActionReceiver);
                    // The new pick is seeded with the refused point, but the cursor is left where
                    // it is, unlike in StartResizing.
                    pointGettingAction.AcquiredPoint = previousAction.AcquiredPoint.Clone();
                }
                else
                {
                    // In Completed mode Draw renders nothing. The mode goes back to None on Escape
                    // or the default-size command. MouseDown also resets it, for a press that is
                    // not a left press on an editable logo.
                    editMode = EditMode.Completed;
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    this.PerformActionCompleted(new ActionResultEventArgs(false, true));
                    this.IActionReceiver.ShapePropertyChanged(logo);
                }

                // Recorded for both outcomes. After a refusal the before and after states are
                // equal, because logo was not changed.
                var acommod = CreateShapePropertyChangedCmd(shape, logo);
                token.AddCommand(acommod);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// Builds the four world-space corners from the logo's own geometry. Optional flip, italic
        /// shear, rotation and translation to Location are appended to one matrix in that order and
        /// applied to the local box. Corner 0, the local origin, therefore lands on Location.
        /// </summary>
        private static IxtadorPoint[] GetCorners(IxtadorLogo the_logo)
        {
            var aptlocation = new IxtadorPoint[4];
            var matWrdTrans = new Matrix();

            if (the_logo.FlippedHorizontally)
            {
                // Mirrors X and then shifts by Width, so the flipped box still covers 0 to Width
                // before the other steps.
                matWrdTrans.Scale(-1f, 1f, MatrixOrder.Append);
                matWrdTrans.Translate(the_logo.Width, 0f, MatrixOrder.Append);
            }

            // The shear moves each point sideways by y times the tangent of ItalicAngle. LogoAngle
            // is in radians, while Matrix.Rotate takes degrees, hence the conversion.
            matWrdTrans.Shear((float)Math.Tan(the_logo.ItalicAngle), 0f, MatrixOrder.Append);
            matWrdTrans.Rotate(the_logo.LogoAngle * 180f / (float)Math.PI, MatrixOrder.Append);
            matWrdTrans.Translate(the_logo.Location.XOrdinate, the_logo.Location.YOrdinate,
                                  MatrixOrder.Append);

            aptlocation[0] = new IxtadorPoint(0f, 0f);
            aptlocation[1] = new IxtadorPoint(the_logo.Width, 0f);
            aptlocation[2] = new IxtadorPoint(the_logo.Width, the_logo.Height);
            aptlocation[3] = new IxtadorPoint(0f, the_logo.Height);

            foreach (var point in aptlocation)
            {
                // The points are updated in place, so the array returned holds world coordinates.
                point.Transform(matWrdTrans);
            }

            // Matrix wraps a GDI+ object and is disposed once the points are transformed.
            matWrdTrans.Dispose();

            return aptlocation;
        }

        /// <summary>
        /// Draws the four corner hotspots and, when sides may be dragged, the four edge midpoints.
        /// This is the same set that StartResizing tests.
        /// </summary>
        private void DrawResizeHotspots(IShapeDraw graphics, IxtadorPoint[] the_pt)
        {
            var ptrot = the_pt[0];
            var pthr  = the_pt[1];
            var ptvr  = the_pt[2];
            var pt    = the_pt[3];

            var color = this.IActionReceiver.Environment.EditableHotspotColor;
            // The hotspot size is converted from pixels to drawing units, so it keeps the same
            // on-screen size at any zoom.
            var size  = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            graphics.DrawHotspot(ptrot, size, color);
            graphics.DrawHotspot(pthr,  size, color);
            graphics.DrawHotspot(ptvr,  size, color);
            graphics.DrawHotspot(pt,    size, color);

            // Midpoints are drawn in the same edge order that StartResizing tests: 0-1, 1-2, 2-3,
            // 3-0.
            if (!maintainAspectRatio)
            {
                graphics.DrawHotspot((ptrot.X + pthr.X) / 2f, (ptrot.Y + pthr.Y) / 2f, size, color);
                graphics.DrawHotspot((pthr.X + ptvr.X) / 2f,  (pthr.Y + ptvr.Y) / 2f,  size, color);
                graphics.DrawHotspot((ptvr.X + pt.X) / 2f,    (ptvr.Y + pt.Y) / 2f,    size, color);
                graphics.DrawHotspot((pt.X + ptrot.X) / 2f,   (pt.Y + ptrot.Y) / 2f,   size, color);
            }
        }

        private void DrawDragMoving(IShapeDraw graphics)
        {
            // Resets the preview to logo's location each time, so the offset is always the total
            // travel since the press.
            previewLogo.SetLocation(logo.Location);
            var dx = dragCurrentPoint.X - dragStartPoint.X;
            var dy = dragCurrentPoint.Y - dragStartPoint.Y;
            previewLogo.Move(dx, dy);
            graphics.DrawShape(previewLogo);
        }

        /// <summary>
        /// Default-size command. Any running pick is stopped first. When both CbnLowerLeftCorner
        /// and CbnUpperRightCorner exist, one dimension is recomputed from the other to match the
        /// ratio of the box between them, keeping that dimension's sign, and the change is recorded
        /// for undo. Otherwise only the corner cache is refreshed and redrawn.
        /// </summary>
        private void OnDefaultSizeClicked(object the_sender, EventArgs the_ea)
        {
            if (EditMode.None != editMode)
            {
                // Only the resize modes own a live pick action that must be terminated.
                if (EditMode.Moving != editMode && EditMode.Completed != editMode)
                {
                    pointGettingAction.Terminate();
                }
            }

            editMode = EditMode.None;

            if (null != logo.CbnLowerLeftCorner && null != logo.CbnUpperRightCorner)
            {
                var shape = logo.Clone();
                var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId,
                                                                      Strings.String_Edit);

                // Extents of the box between the two corners. For example, 200 wide and 100 high
                // with Height 30 gives Width = |200/100·30| = 60.
                var fRatioY = logo.CbnUpperRightCorner.YOrdinate - logo.CbnLowerLeftCorner.YOrdinate;
                var fRatioX = logo.CbnUpperRightCorner.XOrdinate - logo.CbnLowerLeftCorner.XOrdinate;

                // Height drives the calculation when nonzero; Width drives it only for a
                // zero-height logo. A logo with both dimensions zero is left as it is.
                if (0 != logo.Height)
                {
                    if (0 < fRatioX && 0 != fRatioY)
                    {
                        var fWidth = Math.Abs(fRatioX / fRatioY * logo.Height);
                        // A negative Width stays negative, keeping the logo's direction.
                        if (0 <= logo.Width)
                        {
                            logo.Width = fWidth;
                        }
                        else
                        {
                            logo.Width = -fWidth;
                        }
                    }
                    else
                    {
                        // A non-positive original width, or a zero original height, collapses the
                        // logo to a line rather than dividing by it.
                        logo.Width = 0;
                    }
                }
                else if (0 != logo.Width)
                {
                    // Mirror case for a zero-height logo, where the height is computed from the
                    // width.
                    if (0 < fRatioY && 0 != fRatioX)
                    {
                        var fHeight = Math.Abs(fRatioY / fRatioX * logo.Width);
                        if (0 <= logo.Height)
                        {
                            logo.Height = fHeight;
                        }
                        else
                        {
                            logo.Height = -fHeight;
                        }
                    }
                    else
                    {
                        logo.Height = 0;
                    }
                }

                // Corners are rebuilt because the size has changed.
                corners = GetCorners(logo);
                this.IActionReceiver.ShapePropertyChanged(logo);

                var acommod = CreateShapePropertyChangedCmd(shape, logo);
                token.AddCommand(acommod);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                return;
            }

            corners = GetCorners(logo);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Moves the selected hotspots in the current editing mode.
        /// A IxtadorLogo has no selectable hotspots, so nothing is moved.
        /// </summary>
        /// <param name="dx">the dx of the movement.</param>
        /// <param name="dy">the dy of the movement.</param>
        /// <param name="undoCommands">
        /// a collection to which the command restoring the shape to its previous
        /// state could be added.
        /// </param>
        public override void MoveSelectedHotspots(float dx, float dy,
                                                  IList<ICommand> undoCommands)
        {
        }

        /// <summary>
        /// Toggles selection of the hotspots around the specified point.
        /// A IxtadorLogo has no selectable hotspots.
        /// </summary>
        /// <param name="x">the view x coordinate of the point.</param>
        /// <param name="y">the view y coordinate of the point.</param>
        /// <returns>always <c>false</c>.</returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            // No single hotspot is ever selected, so this always reports no change.
            return false;
        }

        /// <summary>
        /// Selects any hotspot falling within the specified CanvasMouseEventArgs.
        /// A IxtadorLogo has no selectable hotspots.
        /// </summary>
        /// <param name="mouseEventArgs">
        /// a CanvasMouseEventArgs in the view coordinate.
        /// </param>
        /// <returns>always <c>false</c>.</returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            return false;
        }

        /// <summary>
        /// Draws selected hotspots while perfroming a mouse-drag in the current
        /// editing mode.
        /// </summary>
        /// <param name="graphics">the graphics context to draw.</param>
        /// <param name="dx">the dx of the movement.</param>
        /// <param name="dy">the dy of the movement.</param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
        }

        /// <summary>
        /// Draws multiple selected hotspots in the current editing mode.
        /// </summary>
        /// <param name="graphics">the graphics context to draw.</param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Determines whether a point constrained by this ShapeEditingAction
        /// (Action) is on the shape.
        /// </summary>
        /// <param name="x">the x coordinate of the point.</param>
        /// <param name="y">the y coordinate of the point.</param>
        /// <returns>
        /// <c>true</c> if the point is on the shape;
        /// <c>false</c> otherwise.
        /// </returns>
        public override bool OnShape(float x, float y)
        {
            // Uses one of two hit tests. If logo view is off, or ShowAllWhenLogoIsSmall is set and
            // CbnData is shorter than LogoCbnLengthLargeLimit, the point must be within half the
            // selection distance of the logo itself. Otherwise any point inside the cached corner
            // quadrilateral counts.
            var settings = this.IActionReceiver.Environment;
            if (LogoViewOptions.None == settings.LogoView
             || ((settings.LogoView & LogoViewOptions.ShowAllWhenLogoIsSmall) > 0
              && logo.CbnData.Length < settings.LogoCbnLengthLargeLimit))
            {
                // The selection distance is converted from pixels to drawing units and halved.
                if (logo.ShortestDistanceFromPoint(new IxtadorPoint(x, y))
                        <= this.IActionReceiver.DistanceToReal(settings.SelectionPixelDistance) / 2f)
                {
                    return true;
                }
            }
            else
            {
                // Depends on corners matching the logo's current geometry.
                return PolylineUtil.IsPointInsidePolyline(corners, new IxtadorPoint(x, y));
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified point lies on one of the resize
        /// hotspots in the current editing mode.
        /// </summary>
        /// <param name="x">the view x coordinate of the point.</param>
        /// <param name="y">the view y coordinate of the point.</param>
        /// <returns>
        /// <c>true</c>, if the point lies on a hotspot;
        /// <c>false</c>, otherwise.
        /// </returns>
        public override bool OnHotspots(float x, float y)
        {
            // Rebuilds corners from logo, so hotspots follow any change made elsewhere. Side
            // midpoints are tested whether or not maintainAspectRatio is set.
            corners = GetCorners(logo);
            var flag = false;
            for (var i = 0; i < corners.Length; i++)
            {
                if (OnHotspot(x, y, corners[i]))
                {
                    flag = true;
                    break;
                }

                var ptmid = IxtadorPoint.MidPoint(corners[i], corners[(i + 1) % corners.Length]);
                if (OnHotspot(x, y, ptmid))
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Moves this ShapeEditingAction's shape the specified distance
        /// in the current editing mode.
        /// </summary>
        /// <param name="dx">the dx of the movement.</param>
        /// <param name="dy">the dy of the movement.</param>
        /// <param name="undoCommands">
        /// a collection to which the command restoring the shape to its previous
        /// state could be added.
        /// </param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Used when several shapes are moved together. The caller collects the undo command,
            // so no token is issued here.
            if (IsShapeEditable(logo))
            {
                var shape = logo.Clone();
                logo.Move(dx, dy);
                var undocommand = CreateShapePropertyChangedCmd(shape, logo);
                undoCommands.Add(undocommand);
            }
        }

        /// <summary>
        /// Draws the shape moving its location the specified distance
        /// in the current editing mode.
        /// </summary>
        /// <param name="graphics">the graphics context to draw.</param>
        /// <param name="dx">the dx of the movement.</param>
        /// <param name="dy">the dy of the movement.</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            // Same reset-then-offset preview as DrawDragMoving, using the distance given by the
            // caller.
            previewLogo.SetLocation(logo.Location);
            previewLogo.Move(dx, dy);
            graphics.DrawShape(previewLogo);
        }

        /// <summary>
        /// This method gets called when an rotation operation is completed.
        /// </summary>
        /// <param name="rotationAngle">the rotation angle in radians.</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // The rotation is committed here, so the mode leaves Rotating before the undo token is
            // filled.
            editMode = EditMode.Completed;

            var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId,
                                                                  Strings.String_Rotate);

            var shape = logo.Clone();

            // Rotates about RotationRefPoint, the logo's base point, and then rebuilds corners
            // from the rotated logo.
            logo.Rotate(rotationAngle, RotationRefPoint);

            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            corners = GetCorners(logo);
            this.IActionReceiver.ShapePropertyChanged(logo);

            var acommod = CreateShapePropertyChangedCmd(shape, logo);
            token.AddCommand(acommod);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Draws the shape rotating it the specified angle.
        /// </summary>
        /// <param name="graphics">the graphics context to draw.</param>
        /// <param name="rotationAngle">the rotation angle in radians.</param>
        /// <param name="rotationRefPoint">the rotation reference point.</param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle,
                                          IxtadorPoint       rotationRefPoint)
        {
            
            // The preview turns only by the change since the last call. Angles 0.1 and then 0.3
            // rotate it by 0.1 and then 0.2, which is 0.3 in total.
            previewLogo.Rotate(rotationAngle - lastRotationAngle, rotationRefPoint);

            graphics.DrawShape(previewLogo);
            lastRotationAngle = rotationAngle;
        }

        /// <summary>
        /// Rotates the current shape about a reference point.
        /// </summary>
        /// <param name="rotationAngle">the rotation angle in radians.</param>
        /// <param name="rotationRefPoint">the rotation reference point.</param>
        /// <param name="undoCommands">
        /// a collection to which the command restoring the shape to its previous
        /// state could be added.
        /// </param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint,
                                         IList<ICommand> undoCommands)
        {
            // Part of a group rotation. The caller supplies the undo list, and ShapeRotatable is
            // always true for a logo.
            if (IsShapeEditable(logo))
            {
                if (ShapeRotatable)
                {
                    var shape = logo.Clone();

                    logo.Rotate(rotationAngle, rotationRefPoint);

                    var undocommand = CreateShapePropertyChangedCmd(shape, logo);
                    undoCommands.Add(undocommand);
                }
            }
        }

        /// <summary>
        /// Initializes this ShapeEditingAction.
        /// </summary>
        /// <param name="actReceiver">the this.IActionReceiver.</param>
        public override void Initialize(IActionReceiver actReceiver)
        {
            // Base setup runs first. The corner cache is then filled, and Draw reads it in None
            // mode.
            base.Initialize(actReceiver);

            corners = GetCorners(logo);
        }

        /// <summary>
        /// Draws this ShapeEditingAction.
        /// </summary>
        /// <param name="graphics">the this ShapeEditingAction to draw.</param>
        public override void Draw(IShapeDraw graphics)
        {

            // Completed has no case here, so nothing is drawn in that mode.
            switch (editMode)
            {
                case EditMode.None:
                    graphics.DrawShape(logo);

                    // The outline comes from the cached corners, so it is only as current as the
                    // last GetCorners call.
                    DrawBoundingBox(graphics, corners[0], corners[1], corners[2], corners[3]);

                    DrawResizeHotspots(graphics, corners);
                    DrawRotationSupportedHotspots(graphics, false);
                    DrawEditingShapeBoundary(graphics, logo);

                    break;

                case EditMode.Corner0:
                    // Each resize mode draws its rubber band from a clone of the pick's current
                    // point, leaving the pick's own point untouched.
                    DrawCorner0Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Corner3:
                    DrawCorner3Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Corner2:
                    DrawCorner2Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Corner1:
                    DrawCorner1Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Side30:
                    DrawSide30Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Side23:
                    DrawSide23Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Side12:
                    DrawSide12Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Side01:
                    DrawSide01Resizing(graphics, pointGettingAction.AcquiredPoint.Clone());
                    break;

                case EditMode.Moving:
                    DrawDragMoving(graphics);
                    break;

                case EditMode.Rotating:
                    // During rotation only the rotation handles are drawn here; the turning
                    // preview comes from DrawRotation.
                    DrawRotationSupportedHotspots(graphics, true);
                    break;
            }
        }

        #region ContextMenuItems

        /// <summary>
        /// Appends items to the context menu.
        /// </summary>
        /// <param name="menus">the sequence of menu items.</param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // The base items are appended before this class adds its own.
            base.AppendToContextMenu(menus);

            if (null == menus)
            {
                throw new ArgumentNullException(Strings.ParameterName_Menus);
            }

            // The item is offered only for an editable logo that is not being rotated, and only
            // when editing is allowed.
            if (IsShapeEditable(logo) && EditMode.Rotating != editMode)
            {
                if (this.IActionReceiver.Environment.AllowEditing)
                {
                    if (null == defaultSizeMenuItem)
                    {
                        defaultSizeMenuItem = new ContextMenuItemInfo(Strings.ContextMenuItem_ItemTag_DefaultSize,
                                                                         Strings.ContextMenuItem_ItemLabel_DefaultSize,
                                                                         OnDefaultSizeClicked);
                    }

                    // The command needs both corner points for its ratio, so it is disabled when
                    // either is missing.
                    if (null != logo.CbnLowerLeftCorner && null != logo.CbnUpperRightCorner)
                    {
                        defaultSizeMenuItem.Enabled = true;
                    }
                    else
                    {
                        defaultSizeMenuItem.Enabled = false;
                    }

                    menus.Add(defaultSizeMenuItem);
                }
            }
        }

        #endregion ContextMenuItems

        #region Actions

        /// <summary>
        /// Fires when a key is pressed.
        /// </summary>
        /// <param name="keyEventArgs">the KeyEventArgs.</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (null == keyEventArgs)
            {
                throw new ArgumentNullException(Strings.ParameterName_KeyEventArgs);
            }

            // Escape cancels whatever mode is active. Any other key is passed to Nudge, which may
            // move the logo.
            if (Keys.Escape == keyEventArgs.KeyCode)
            {
                if (EditMode.None != editMode)
                {
                    // Only the resize modes have a pick action to terminate.
                    if (EditMode.Corner0 == editMode || EditMode.Corner1 == editMode || EditMode.Corner3 == editMode
                     || EditMode.Corner2 == editMode || EditMode.Side01 == editMode || EditMode.Side23 == editMode
                     || EditMode.Side30 == editMode || EditMode.Side12 == editMode)
                    {
                        pointGettingAction.Terminate();
                    }

                    // Reported as a cancelled completion before the state is cleared.
                    this.PerformActionCompleted(new ActionResultEventArgs(true));
                    editMode  = EditMode.None;

                    pointGettingAction = null;
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                Nudge(keyEventArgs, logo);
            }
        }

        /// <summary>
        /// Fires when a key is released.
        /// </summary>
        /// <param name="keyEventArgs">the KeyEventArgs.</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Fires when a mouse button is pressed.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ParameterName_MouseEventArgs);
            }

            // Only a left press on an editable logo can start a rotation, resize or move.
            if (IsShapeEditable(logo) && MouseButtons.Left == mouseEventArgs.Button)
            {
                if (EditMode.None == editMode)
                {
                    // Rotation handles take priority, then resize hotspots, then the logo body.
                    if (CanRotate(mouseEventArgs))
                    {
                        editMode = EditMode.Rotating;
                        mouseEventArgs.Handled = true;
                    }
                    else if (OnHotspots(mouseEventArgs.X,
                                                                   mouseEventArgs.Y))
                    {
                        // Corners are rebuilt again before resizing, so StartResizing and the
                        // later resize methods share one snapshot.
                        corners = GetCorners(logo);
                        StartResizing(mouseEventArgs, corners);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == 0)
                    {
                        // Holding Shift skips the move. Otherwise a press inside the logo starts a
                        // move with both drag points at the press position.
                        if (OnShape(mouseEventArgs.X,
                                                          mouseEventArgs.Y))
                        {
                            editMode = EditMode.Moving;
                            dragStartPoint = new IxtadorPoint(mouseEventArgs.X,
                                                              mouseEventArgs.Y);
                            dragCurrentPoint = new IxtadorPoint(mouseEventArgs.X,
                                                                mouseEventArgs.Y);
                            mouseEventArgs.Handled = true;
                            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }

                // The press is marked handled whenever a mode is active. This includes Completed,
                // which a left press on an editable logo leaves unchanged.
                mouseEventArgs.Handled = EditMode.None != editMode;
            }
            else if (EditMode.Completed == editMode)
            {
                // A press that is not a left press on an editable logo clears Completed and is
                // consumed.
                editMode = EditMode.None;
                mouseEventArgs.Handled = true;
            }

            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Fires when the mouse pointer is moved.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ParameterName_MouseEventArgs);
            }

            // The drag point is tracked only while moving.
            if (EditMode.Moving == editMode)
            {
                dragCurrentPoint.Set(mouseEventArgs.X,
                              mouseEventArgs.Y);
            }

            // Shows the move cursor while dragging. It also shows it while hovering the logo body
            // in None mode with editing allowed, provided the pointer is not on a hotspot.
            if (EditMode.Moving == editMode
             || (EditMode.None == editMode
              && this.IActionReceiver.Environment.AllowEditing
              && OnShape(mouseEventArgs.X,
                                               mouseEventArgs.Y)
              && !OnHotspots(mouseEventArgs.X,
                                                       mouseEventArgs.Y)))
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // Every move is marked handled and redraws the action layers, so rubber bands and
            // previews follow the pointer.
            mouseEventArgs.Handled = true;

            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Fires when a mouse button is released.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(Strings.ParameterName_MouseEventArgs);
            }

            if (EditMode.Moving == editMode)
            {
                editMode = EditMode.None;

                // The offset comes from the release position, not from dragCurrentPoint.
                var dx = mouseEventArgs.X - dragStartPoint.X;
                var dy = mouseEventArgs.Y - dragStartPoint.Y;

                // A click without travel commits nothing and adds no undo entry.
                if (dx != 0 || dy != 0)
                {
                    var shape = logo.Clone();
                    var token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId,
                                                                          Strings.String_Move);

                    logo.Move(dx, dy);

                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    // The corner cache is rebuilt because the logo has moved.
                    corners = GetCorners(logo);

                    this.IActionReceiver.ShapePropertyChanged(logo);

                    var acommod = CreateShapePropertyChangedCmd(shape, logo);
                    token.AddCommand(acommod);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
        }

        /// <summary>
        /// Fires when the mouse wheel is moved.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminates the operation handled by this ShapeEditingAction.
        /// </summary>
        public override void Terminate()
        {
            // Same mode set as Escape uses: only resize modes own a live pick.
            if (EditMode.Corner0 == editMode || EditMode.Corner1 == editMode || EditMode.Corner3 == editMode
             || EditMode.Corner2 == editMode || EditMode.Side01 == editMode || EditMode.Side23 == editMode
             || EditMode.Side30 == editMode || EditMode.Side12 == editMode)
            {
                pointGettingAction.Terminate();
            }

            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            // Reported as a cancelled completion.
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        #endregion Actions

        /// <summary>
        /// Interaction states for this action. Every comparison in this class is an equality test,
        /// so only the values' distinctness matters here.
        /// </summary>
        private enum EditMode
        {
            None      = 0,
            Corner0   = 2,
            Corner1   = 4,
            Corner2   = 8,
            Corner3   = 16,
            Side01    = 32,
            Side12    = 64,
            Side23    = 128,
            Side30    = 256,
            Moving    = 512,
            Completed = 1024,
            Rotating  = 1025,
        }
    }
}
