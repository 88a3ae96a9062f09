using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Provides the action for editing a IxtadorLogo.
    /// </summary>
    public class LogoEditingAction : ShapeEditingAction, IAction
    {
        private IxtadorLogo logo;
        private EditMode editMode;

        private PointGettingAction pointGettingAction;
        private IxtadorPoint           dragStartPoint;
        private IxtadorPoint           dragCurrentPoint;

        private IxtadorLogo previewLogo;

        /// <summary>
        /// The four box corners in drawing coordinates, ordered as produced by GetCorners. The
        /// resize methods update them in place after a confirmed drag.
        /// </summary>
        private IxtadorPoint[] corners;

        private readonly bool maintainAspectRatio;

        /// <summary>
        /// The fixed point opposite the dragged handle: the opposite corner for corner drags, the
        /// opposite side's midpoint for side drags.
        /// </summary>
        private IxtadorPoint anchorPoint;

        private ContextMenuItemInfo defaultSizeMenuItem;

        #region editing constants

        /// <summary>
        /// Distance below which a dragged corner counts as sitting on its anchor.
        /// </summary>
        private const float PointTolerance = 0.00001f;

        #endregion editing constants

        /// <summary>
        /// The angle already applied to previewLogo during the current rotation preview.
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
            maintainAspectRatio = maintainTheAspectRatio;
        }

        public LogoEditingAction(IxtadorLogo logo, bool maintainTheAspectRatio) : this(maintainTheAspectRatio)
        {
            EditingLogo = logo;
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
                // The preview copy is taken whenever the logo is set. Move and rotate previews
                // then draw without touching the real shape. Setting null throws here.
                previewLogo = (IxtadorLogo)logo.DeepCopy();
            }
        }

        /// <summary>
        /// Gets the reference point of the IxtadorLogo being rotated.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint => GeomConv.AsIxtadorPoint(logo.Position);

        /// <summary>
        /// Gets the reference point of the IxtadorLogo being rotated.
        /// </summary>
        public override IxtadorPoint RotationPoint => GeomConv.AsIxtadorPoint(logo.Position);

        /// <summary>
        /// Indicates whether the IxtadorLogo being edited is rotatable.
        /// </summary>
        public override bool ShapeRotatable => true;

        /// <summary>
        /// Draws the closed outline through the four points in the order given.
        /// </summary>
        private static void DrawBoundingBox(IShapeDraw graphics, IxtadorPoint the_ptrot, IxtadorPoint the_pthr,
                                            IxtadorPoint the_ptvr, IxtadorPoint        the_pt)
        {
            FigureDrawing.DrawLine(graphics, the_ptrot, the_pthr);
            FigureDrawing.DrawLine(graphics, the_pthr,  the_ptvr);
            FigureDrawing.DrawLine(graphics, the_ptvr,  the_pt);
            FigureDrawing.DrawLine(graphics, the_pt,    the_ptrot);
        }

        /// <summary>
        /// Draws the preview box for a corner-0 drag using the same snap as ResizeFromCorner0. It
        /// works on clones, so neither corners nor the logo changes until the point is confirmed.
        /// </summary>
        private void DrawCorner0Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(pthr, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(pt, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs(pt.Y / pthr.X) > Math.Abs((pt.Y - ptpt.Y) / (pthr.X - ptpt.X)))
            {
                PointFunc.SetYOrdinate(ptpt, -pt.Y / pthr.X * (pthr.X - ptpt.X) + pt.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt, -pthr.X / pt.Y * (pt.Y - ptpt.Y) + pthr.X);
            }

            PointFunc.SetYOrdinate(pthr, pthr.Y + ptpt.Y);
            PointFunc.SetXOrdinate(pt,   pt.X   + ptpt.X);

            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptrot.X, ptrot.Y);
            PointFunc.Rotate(pt,   theta);
            PointFunc.Offset(pt,   ptrot.X, ptrot.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptrot.X, ptrot.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptpt, pthr, ptvr, pt);
            graphics.RestoreState();
        }

        private void DrawCorner1Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(ptvr, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptvr.Y) / (ptpt.X - ptrot.X)))
            {
                PointFunc.SetYOrdinate(ptpt,
                                        -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                                      * (ptpt.X - ptrot.X) + ptvr.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt,
                                        -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                                      * (ptpt.Y - ptvr.Y) + ptrot.X);
            }

            PointFunc.SetYOrdinate(ptrot, ptrot.Y + ptpt.Y);
            PointFunc.SetXOrdinate(ptvr,  ptvr.X  + ptpt.X);

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, pthr.X, pthr.Y);
            PointFunc.Rotate(ptvr,  theta);
            PointFunc.Offset(ptvr,  pthr.X, pthr.Y);
            PointFunc.Rotate(ptpt,  theta);
            PointFunc.Offset(ptpt,  pthr.X, pthr.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, ptpt, ptvr, pt);
            graphics.RestoreState();
        }

        private void DrawCorner2Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(pthr, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(pt, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs((pt.Y - pthr.Y) / (pthr.X - pt.X)) >
                     Math.Abs((ptpt.Y - pthr.Y) / (ptpt.X - pt.X)))
            {
                PointFunc.SetYOrdinate(ptpt, (pt.Y - pthr.Y) / (pthr.X - pt.X) * (ptpt.X - pt.X) + pthr.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt, (pthr.X - pt.X) / (pt.Y - pthr.Y) * (ptpt.Y - pthr.Y) + pt.X);
            }

            PointFunc.SetYOrdinate(pt,   pt.Y   + ptpt.Y);
            PointFunc.SetXOrdinate(pthr, pthr.X + ptpt.X);

            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptvr.X, ptvr.Y);
            PointFunc.Rotate(pt,   theta);
            PointFunc.Offset(pt,   ptvr.X, ptvr.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptvr.X, ptvr.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptpt, pt);
            graphics.RestoreState();
        }

        private void DrawCorner3Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -pt.X, -pt.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(ptvr, -pt.X, -pt.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -pt.X, -pt.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptrot.Y) / (ptpt.X - ptvr.X)))
            {
                PointFunc.SetYOrdinate(ptpt,
                                        -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                                      * (ptpt.X - ptvr.X) + ptrot.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt,
                                        -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                                      * (ptpt.Y - ptrot.Y) + ptvr.X);
            }

            PointFunc.SetYOrdinate(ptvr,  ptvr.Y  + ptpt.Y);
            PointFunc.SetXOrdinate(ptrot, ptrot.X + ptpt.X);

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, pt.X, pt.Y);
            PointFunc.Rotate(ptvr,  theta);
            PointFunc.Offset(ptvr,  pt.X, pt.Y);
            PointFunc.Rotate(ptpt,  theta);
            PointFunc.Offset(ptpt,  pt.X, pt.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, ptpt);
            graphics.RestoreState();
        }

        private bool ResizeFromCorner0(IxtadorPoint point)
        {
            // Dropping the corner onto the fixed opposite corner would collapse the box to zero
            // size and make the next resize divide by zero. Returning false makes the caller ask
            // for another point.
            if (PointFunc.AreClose(point, anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            // Theta is the direction of edge 0->1. When that edge has zero length (zero width),
            // edge 1->2 minus a quarter turn gives the same direction, so Atan2 never gets a
            // meaningless (0, 0) vector.
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            // Translates to the dragged corner and rotates by -theta. In this local frame the box
            // is axis-aligned, pthr lies on the X axis and pt lies on the Y axis, so the slope
            // formulas below hold for a rotated logo too.
            PointFunc.Offset(pthr, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(pt, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptrot.X, -ptrot.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs(pt.Y / pthr.X) > Math.Abs((pt.Y - ptpt.Y) / (pthr.X - ptpt.X)))
            {
                // With both sides non-zero, the dragged point is always snapped onto the diagonal
                // from this corner to the opposite corner, whatever maintainAspectRatio says, so a
                // corner drag scales width and height by the same factor. Example with local pthr
                // (100, 0), pt (0, 50) and a drag to x = 20: Y becomes -0.5 * 80 + 50 = 10, giving
                // the point (20, 10), which lies on the line to the anchor (100, 50).
                PointFunc.SetYOrdinate(ptpt, -pt.Y / pthr.X * (pthr.X - ptpt.X) + pt.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt, -pthr.X / pt.Y * (pt.Y - ptpt.Y) + pthr.X);
            }

            // A zero-height or zero-width logo is a line. Only its non-zero dimension is scaled,
            // because the other factor would divide by zero.
            if (logo.Height == 0)
            {
                // Both factors measure the new extent against the old one in the local frame. In
                // the example above, width becomes w * (100 - 20) / 100 = 0.8w and height becomes
                // h * (50 - 10) / 50 = 0.8h, so the ratio is kept.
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

            // Moves the two neighbouring corners by the snapped offset so the box stays a
            // rectangle in the local frame. In the example, pthr becomes (100, 10) and pt becomes
            // (20, 50).
            PointFunc.SetYOrdinate(pthr, pthr.Y + ptpt.Y);
            PointFunc.SetXOrdinate(pt,   pt.X   + ptpt.X);

            // Undoes the local transform in reverse order: rotate back first, then translate.
            // Offsetting first would rotate about the wrong origin.
            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptrot.X, ptrot.Y);
            PointFunc.Rotate(pt,   theta);
            PointFunc.Offset(pt,   ptrot.X, ptrot.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptrot.X, ptrot.Y);

            // Corner 0 is the logo's location, so resizing from it also moves the logo. Corner 2
            // is the anchor and is left unchanged.
            PointFunc.Set(corners[0], ptpt);
            logo.MoveTo(ptpt);
            PointFunc.Set(corners[3], pt);
            PointFunc.Set(corners[1], pthr);

            return true;
        }

        private bool ResizeFromCorner1(IxtadorPoint point)
        {
            if (PointFunc.AreClose(point, anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(ptvr, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -pthr.X, -pthr.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
                logo.Width = logo.Width * ((ptpt.X - ptrot.X) / (ptvr.X - ptrot.X));
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y) / (ptrot.Y - ptvr.Y));
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptvr.Y) / (ptpt.X - ptrot.X)))
            {
                PointFunc.SetYOrdinate(ptpt,
                                        -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                                      * (ptpt.X - ptrot.X) + ptvr.Y);
                logo.Width  = logo.Width  * ((ptpt.X - ptrot.X) / (ptvr.X  - ptrot.X));
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y)  / (ptrot.Y - ptvr.Y));
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt,
                                        -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                                      * (ptpt.Y - ptvr.Y) + ptrot.X);
                logo.Width  = logo.Width  * ((ptpt.X - ptrot.X) / (ptvr.X  - ptrot.X));
                logo.Height = logo.Height * ((ptpt.Y - ptvr.Y)  / (ptrot.Y - ptvr.Y));
            }

            PointFunc.SetYOrdinate(ptrot, ptrot.Y + ptpt.Y);
            PointFunc.SetXOrdinate(ptvr,  ptvr.X  + ptpt.X);

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, pthr.X, pthr.Y);
            // Corner 0 is the logo's location, so a drag from corner 1 that changes the height
            // also moves the logo.
            PointFunc.Set(corners[0], ptrot);
            logo.MoveTo(ptrot);
            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, pthr.X, pthr.Y);
            PointFunc.Set(corners[2], ptvr);
            PointFunc.Set(corners[0], ptrot);

            return true;
        }

        private bool ResizeFromCorner2(IxtadorPoint point)
        {
            if (PointFunc.AreClose(point, anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Set(corners[2], ptpt);

            PointFunc.Offset(pthr, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(pt, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptvr.X, -ptvr.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
                logo.Width = logo.Width * ((ptpt.X - pt.X) / (pthr.X - pt.X));
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y - pthr.Y));
            }
            else if (Math.Abs((pt.Y - pthr.Y) / (pthr.X - pt.X)) >
                     Math.Abs((ptpt.Y - pthr.Y) / (ptpt.X - pt.X)))
            {
                PointFunc.SetYOrdinate(ptpt, (pt.Y - pthr.Y) / (pthr.X - pt.X) * (ptpt.X - pt.X) + pthr.Y);
                logo.Width  = logo.Width  * ((ptpt.X - pt.X)   / (pthr.X - pt.X));
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y   - pthr.Y));
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt, (pthr.X - pt.X) / (pt.Y - pthr.Y) * (ptpt.Y - pthr.Y) + pt.X);
                logo.Width  = logo.Width  * ((ptpt.X - pt.X)   / (pthr.X - pt.X));
                logo.Height = logo.Height * ((ptpt.Y - pthr.Y) / (pt.Y   - pthr.Y));
            }

            PointFunc.SetYOrdinate(pt,   pt.Y   + ptpt.Y);
            PointFunc.SetXOrdinate(pthr, pthr.X + ptpt.X);

            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptvr.X, ptvr.Y);
            PointFunc.Rotate(pt,   theta);
            PointFunc.Offset(pt,   ptvr.X, ptvr.Y);

            PointFunc.Set(corners[3], pt);
            PointFunc.Set(corners[1], pthr);

            return true;
        }

        private bool ResizeFromCorner3(IxtadorPoint point)
        {
            if (PointFunc.AreClose(point, anchorPoint, PointTolerance))
            {
                return false;
            }

            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Set(corners[3], ptpt);

            PointFunc.Offset(ptrot, -pt.X, -pt.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(ptvr, -pt.X, -pt.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -pt.X, -pt.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Height == 0)
            {
                PointFunc.SetYOrdinate(ptpt, 0);
            }
            else if (logo.Width == 0)
            {
                PointFunc.SetXOrdinate(ptpt, 0);
            }
            else if (Math.Abs((ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)) >
                     Math.Abs((ptpt.Y - ptrot.Y) / (ptpt.X - ptvr.X)))
            {
                PointFunc.SetYOrdinate(ptpt,
                                        -(ptvr.Y - ptrot.Y) / (ptvr.X - ptrot.X)
                                      * (ptpt.X - ptvr.X) + ptrot.Y);
            }
            else
            {
                PointFunc.SetXOrdinate(ptpt,
                                        -(ptvr.X - ptrot.X) / (ptvr.Y - ptrot.Y)
                                      * (ptpt.Y - ptrot.Y) + ptvr.X);
            }

            logo.Width  = logo.Width  * ((ptpt.X - ptvr.X)  / (ptrot.X - ptvr.X));
            logo.Height = logo.Height * ((ptpt.Y - ptrot.Y) / (ptvr.Y  - ptrot.Y));

            PointFunc.SetYOrdinate(ptvr,  ptvr.Y  + ptpt.Y);
            PointFunc.SetXOrdinate(ptrot, ptrot.X + ptpt.X);

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, pt.X, pt.Y);
            PointFunc.Set(corners[0], ptrot);
            // Corner 0 moves with this drag, so the logo is relocated to it.
            logo.MoveTo(ptrot);
            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, pt.X, pt.Y);
            PointFunc.Set(corners[2], ptvr);
            PointFunc.Set(corners[0], ptrot);

            return true;
        }

        private void DrawSide30Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptrot.X + pt.X) / 2, (ptrot.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(pt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            // Zero-size logos are drawn with their current box, matching the resize step, which
            // leaves them unchanged.
            if (logo.Width != 0 && logo.Height != 0)
            {
                PointFunc.SetXOrdinate(ptrot, ptrot.X + ptpt.X);
                PointFunc.SetXOrdinate(pt,    pt.X    + ptpt.X);
            }

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, ptct.X, ptct.Y);
            PointFunc.Rotate(pt, theta);
            PointFunc.Offset(pt, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
            graphics.RestoreState();
        }

        private void DrawSide23Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptvr.X + pt.X) / 2, (ptvr.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptvr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(pt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                PointFunc.SetYOrdinate(ptvr, ptvr.Y + ptpt.Y);
                PointFunc.SetYOrdinate(pt,   pt.Y   + ptpt.Y);
            }

            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, ptct.X, ptct.Y);
            PointFunc.Rotate(pt, theta);
            PointFunc.Offset(pt, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
            graphics.RestoreState();
        }

        private void DrawSide12Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((pthr.X + ptvr.X) / 2, (pthr.Y + ptvr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(pthr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(ptvr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                PointFunc.SetXOrdinate(pthr, pthr.X + ptpt.X);
                PointFunc.SetXOrdinate(ptvr, ptvr.X + ptpt.X);
            }

            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
            graphics.RestoreState();
        }

        private void DrawSide01Resizing(IShapeDraw graphics, IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptrot.X + pthr.X) / 2, (ptrot.Y + pthr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(pthr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                PointFunc.SetYOrdinate(ptrot, ptrot.Y + ptpt.Y);
                PointFunc.SetYOrdinate(pthr,  pthr.Y  + ptpt.Y);
            }

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, ptct.X, ptct.Y);
            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            graphics.SaveState();
            DrawBoundingBox(graphics, ptrot, pthr, ptvr, pt);
            graphics.RestoreState();
        }

        private bool ResizeFromSide01(IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptrot.X + pthr.X) / 2, (ptrot.Y + pthr.Y) / 2);

            float theta;

            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(pthr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(pt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Dragging this side onto the opposite side would give zero height. The resize is
                // refused so the logo keeps a finite, non-zero size.
                if (MathUtils.IsApproxEqual(pt.Y, ptpt.Y, 0.0001f))
                {
                    return false;
                }

                // In the frame centred on side 0-1, this side sits at Y = 0 and corners 2 and 3
                // stay fixed. The factor is the remaining distance over the old distance: with the
                // old side at local Y 0, corner 3 at local Y 50 and a drag to Y = 10, height
                // becomes h * 40 / 50.
                logo.Height = logo.Height * ((pt.Y - ptpt.Y) / (pt.Y - ptrot.Y));
                PointFunc.SetYOrdinate(ptrot, ptrot.Y + ptpt.Y);
                PointFunc.SetYOrdinate(pthr,  pthr.Y  + ptpt.Y);
            }

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, ptct.X, ptct.Y);
            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            // Side 0-1 holds corner 0, so the logo is moved to the new corner 0 as well as
            // resized.
            logo.MoveTo(ptrot);
            PointFunc.Set(corners[0], ptrot);
            PointFunc.Set(corners[1], pthr);
            return true;
        }

        private bool ResizeFromSide12(IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((pthr.X + ptvr.X) / 2, (pthr.Y + ptvr.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(pthr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pthr, -theta);
            PointFunc.Offset(ptvr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Refuses a drag that would bring the new width to zero. Sign(Width) keeps the
                // comparison correct for a negative (mirrored) width.
                if (MathUtils.IsApproxEqual(Math.Sign(logo.Width) * ptpt.X, -logo.Width, 0.0001f))
                {
                    return false;
                }

                PointFunc.SetXOrdinate(pthr, pthr.X + ptpt.X);
                PointFunc.SetXOrdinate(ptvr, ptvr.X + ptpt.X);
                // The local X offset of the dragged point is added to the magnitude of the width.
                // Example: width 100 dragged by +20 gives 120, and width -100 dragged by +20 gives
                // -120.
                logo.Width = logo.Width + Math.Sign(logo.Width) * ptpt.X;
            }

            PointFunc.Rotate(pthr, theta);
            PointFunc.Offset(pthr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            PointFunc.Set(corners[1], pthr);
            PointFunc.Set(corners[2], ptvr);
            return true;
        }

        private bool ResizeFromSide23(IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptvr.X + pt.X) / 2, (ptvr.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptvr, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptvr, -theta);
            PointFunc.Offset(pt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Refuses a drag that would bring the new height to zero.
                if (MathUtils.IsApproxEqual(Math.Sign(logo.Width) * ptpt.Y, -logo.Height, 0.0001f))
                {
                    return false;
                }

                PointFunc.SetYOrdinate(ptvr, ptvr.Y + ptpt.Y);
                PointFunc.SetYOrdinate(pt,   pt.Y   + ptpt.Y);
                // Grows or shrinks the height by the local Y offset. Corner 0, the location, stays
                // where it is.
                logo.Height = logo.Height + Math.Sign(logo.Width) * ptpt.Y;
            }

            PointFunc.Rotate(ptvr, theta);
            PointFunc.Offset(ptvr, ptct.X, ptct.Y);
            PointFunc.Rotate(pt, theta);
            PointFunc.Offset(pt, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            PointFunc.Set(corners[2], ptvr);
            PointFunc.Set(corners[3], pt);

            return true;
        }

        private bool ResizeFromSide30(IxtadorPoint point)
        {
            var ptrot = PointFunc.Clone(corners[0]);
            var pthr  = PointFunc.Clone(corners[1]);
            var ptvr  = PointFunc.Clone(corners[2]);
            var pt    = PointFunc.Clone(corners[3]);
            var ptpt  = PointFunc.Clone(point);
            var ptct  = PointFunc.Create((ptrot.X + pt.X) / 2, (ptrot.Y + pt.Y) / 2);

            float theta;
            if (pthr.Y - ptrot.Y == 0 && pthr.X - ptrot.X == 0)
            {
                theta = (float)(Math.Atan2(ptvr.Y - pthr.Y, ptvr.X - pthr.X) - Math.PI / 2);
            }
            else
            {
                theta = (float)Math.Atan2(pthr.Y - ptrot.Y, pthr.X - ptrot.X);
            }

            PointFunc.Offset(ptrot, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptrot, -theta);
            PointFunc.Offset(pt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(pt, -theta);
            PointFunc.Offset(ptpt, -ptct.X, -ptct.Y);
            PointFunc.Rotate(ptpt, -theta);

            if (logo.Width != 0 && logo.Height != 0)
            {
                // Refuses a drag that would bring the new width to zero.
                if (MathUtils.IsApproxEqual(Math.Sign(logo.Width) * ptpt.X, logo.Width, 0.0001f))
                {
                    return false;
                }

                PointFunc.SetXOrdinate(ptrot, ptrot.X + ptpt.X);
                PointFunc.SetXOrdinate(pt,    pt.X    + ptpt.X);
                // Moving the left side right by ptpt.X shrinks the width by that amount. The
                // location then moves with the side below.
                logo.Width = logo.Width - Math.Sign(logo.Width) * ptpt.X;
            }

            PointFunc.Rotate(ptrot, theta);
            PointFunc.Offset(ptrot, ptct.X, ptct.Y);
            PointFunc.Rotate(pt, theta);
            PointFunc.Offset(pt, ptct.X, ptct.Y);
            PointFunc.Rotate(ptpt, theta);
            PointFunc.Offset(ptpt, ptct.X, ptct.Y);

            // Side 3-0 holds corner 0, so the logo's position follows the moved side.
            logo.MoveTo(ptrot);
            PointFunc.Set(corners[0], ptrot);
            PointFunc.Set(corners[3], pt);

            return true;
        }

        /// <summary>
        /// Decides which handle was hit. For each index the corner is tested before the midpoint of
        /// the side that follows it, so a corner wins where the two hotspots overlap. The anchor is
        /// the opposite corner, or the midpoint of the opposite side.
        /// </summary>
        private void StartResizing(CanvasMouseEventArgs mouseEventArgs, IxtadorPoint[] the_pt)
        {
            var flag  = false;
            var ptct  = PointFunc.Create();
            for (var i = 0; i < the_pt.Length; i++)
            {
                if (IsOnHotspot(mouseEventArgs.XPosInDrawingRefFromView, mouseEventArgs.YPosInDrawingRefFromView,
                                the_pt[i]))
                {
                    switch (i)
                    {
                        case 0:
                            editMode    = EditMode.Corner0;
                            anchorPoint = PointFunc.Copy(the_pt[2]);
                            break;

                        case 1:
                            editMode    = EditMode.Corner1;
                            anchorPoint = PointFunc.Copy(the_pt[3]);
                            break;

                        case 2:
                            editMode    = EditMode.Corner2;
                            anchorPoint = PointFunc.Copy(the_pt[0]);
                            break;

                        case 3:
                            editMode    = EditMode.Corner3;
                            anchorPoint = PointFunc.Copy(the_pt[1]);
                            break;
                    }

                    flag = true;
                    PointFunc.Set(ptct, the_pt[i]);
                    break;
                }

                // The midpoint of side i joins corner i and the next corner, wrapping from 3 back
                // to 0.
                var ptmid = PointFunc.GetMidpoint(the_pt[i], the_pt[(i + 1) % the_pt.Length]);
                // Side handles exist only when the aspect ratio is free, matching
                // DrawResizeHotspots. With a fixed ratio, only the corners, which always keep
                // proportions, can be dragged.
                if (!maintainAspectRatio
                 && IsOnHotspot(mouseEventArgs.XPosInDrawingRefFromView, mouseEventArgs.YPosInDrawingRefFromView,
                                ptmid))
                {
                    switch (i)
                    {
                        case 0:
                            editMode    = EditMode.Side01;
                            anchorPoint = PointFunc.GetMidpoint(the_pt[2], the_pt[3]);
                            break;

                        case 1:
                            editMode    = EditMode.Side12;
                            anchorPoint = PointFunc.GetMidpoint(the_pt[0], the_pt[3]);
                            break;

                        case 2:
                            editMode    = EditMode.Side23;
                            anchorPoint = PointFunc.GetMidpoint(the_pt[0], the_pt[1]);
                            break;

                        case 3:
                            editMode    = EditMode.Side30;
                            anchorPoint = PointFunc.GetMidpoint(the_pt[1], the_pt[2]);
                            break;
                    }

                    flag = true;
                    PointFunc.Set(ptct, ptmid);
                    break;
                }
            }

            if (flag)
            {
                // Subscribes before pushing, so no point delivered by the new action can be
                // missed.
                pointGettingAction = ActionReceiver.CreatePointGettingAction();
                pointGettingAction.PointObtained += OnPointObtained;
                ActionReceiver.PushAction(pointGettingAction);
                pointGettingAction.Initialize(ActionReceiver);
                // Seeds the point getter and moves the cursor onto the exact hotspot. The drag
                // then starts from the handle's true position rather than from wherever inside the
                // hotspot the click landed.
                PointFunc.Set(pointGettingAction.PointInfo, ptct);
                ActionReceiver.SetCursorPosition(ptct.X, ptct.Y);
                mouseEventArgs.Handled = true;
            }
        }

        private void OnPointObtained(object the_sender, ActionResultEventArgs the_raea)
        {
            // The point getter is removed first. When the resize is refused, a fresh one is pushed
            // below so the user can pick again.
            ActionReceiver.RemoveAction(pointGettingAction);
            var flag   = false;
            // The snapshot must be taken before any Resize method mutates logo, because it is the
            // undo state.
            var shape  = logo.DeepCopy();
            if (!the_raea.Cancelled)
            {
                // Opened only for a confirmed point. A cancelled pick leaves the undo history
                // untouched.
                var token = ActionReceiver.UndoManager.StartNewAction(ActionReceiver.MaxUndoableCommandNumForEachShape,
                                                                      CommRes.String_Edit);

                switch (editMode)
                {
                    case EditMode.Corner0:
                        flag = ResizeFromCorner0(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Corner3:
                        flag = ResizeFromCorner3(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Corner2:
                        flag = ResizeFromCorner2(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Corner1:
                        flag = ResizeFromCorner1(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Side30:
                        flag = ResizeFromSide30(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Side23:
                        flag = ResizeFromSide23(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Side12:
                        flag = ResizeFromSide12(pointGettingAction.PointInfo);
                        break;

                    case EditMode.Side01:
                        flag = ResizeFromSide01(pointGettingAction.PointInfo);
                        break;
                }

                if (!flag)
                {
                    var previousAction = pointGettingAction;
                    pointGettingAction = ActionReceiver.CreatePointGettingAction();
                    pointGettingAction.PointObtained += OnPointObtained;
                    ActionReceiver.PushAction(pointGettingAction);
                    pointGettingAction.Initialize(ActionReceiver);
                    // The new getter starts at the rejected point, so the preview does not jump
                    // back to the handle.
                    PointFunc.Set(pointGettingAction.PointInfo, previousAction.PointInfo);
                }
                else
                {
                    // Completed makes the next mouse-down that is not a left-button edit return to
                    // None (see MouseDown). Behaviors change so the canvas redraws the edited
                    // shape.
                    editMode = EditMode.Completed;
                    ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    Behaviors = CanvasUtils.AsCanvasBehaviors(false, true);
                    ActionReceiver.RefreshView(logo);
                }

                // The command group is staged on both paths, including when the resize was refused
                // and the logo is unchanged.
                var acommod = CreateCommandOnShapeModifying(shape, logo);
                token.AddCommands(acommod);
                ActionReceiver.UndoManager.AddCommandGroupToStaging(token);
            }
        }

        /// <summary>
        /// Computes the four box corners in drawing coordinates. Corner 0 is the untransformed
        /// origin (Location), 1 is (Width, 0), 2 is (Width, Height) and 3 is (0, Height). The
        /// resize code depends on this order: side i runs from corner i to corner i + 1, and each
        /// corner's anchor is the one two steps away.
        /// </summary>
        private static IxtadorPoint[] GetCorners(IxtadorLogo the_logo)
        {
            var aptlocation = new IxtadorPoint[4];
            var matWrdTrans = new Matrix();

            // The mirror maps x to Width - x, so a flipped logo still occupies [0, Width] before
            // shear and rotation are applied.
            if (the_logo.IsFlippedL2R)
            {
                matWrdTrans.Scale(-1f, 1f, MatrixOrder.Append);
                matWrdTrans.Translate(the_logo.Width, 0f, MatrixOrder.Append);
            }

            // Appended order matters: flip, then slant, then rotate about the origin, then
            // translate to Location. The rotation angle is stored in radians, while Matrix.Rotate
            // takes degrees.
            matWrdTrans.Shear((float)Math.Tan(the_logo.SlantAngle), 0f, MatrixOrder.Append);
            matWrdTrans.Rotate(the_logo.RotationAngle * 180f / (float)Math.PI, MatrixOrder.Append);
            matWrdTrans.Translate(the_logo.Location.XOrdinate, the_logo.Location.YOrdinate,
                                  MatrixOrder.Append);

            aptlocation[0] = PointFunc.Create(0f, 0f);
            aptlocation[1] = PointFunc.Create(the_logo.Width, 0f);
            aptlocation[2] = PointFunc.Create(the_logo.Width, the_logo.Height);
            aptlocation[3] = PointFunc.Create(0f, the_logo.Height);

            PointsUtils.TransformPoints(matWrdTrans, aptlocation);

            // Matrix wraps a GDI+ object, so it is disposed here rather than left to the
            // finalizer.
            matWrdTrans.Dispose();

            return aptlocation;
        }

        /// <summary>
        /// Corner hotspots are always drawn. Side midpoints are drawn only when the aspect ratio is
        /// free, because only then can they be grabbed.
        /// </summary>
        private void DrawResizeHotspots(IShapeDraw graphics, IxtadorPoint[] the_pt)
        {
            var ptrot = the_pt[0];
            var pthr  = the_pt[1];
            var ptvr  = the_pt[2];
            var pt    = the_pt[3];

            var color = ActionReceiver.Settings.HotspotColor;
            // The hotspot size is a view setting, converted so it stays the same on screen at any
            // zoom.
            var size  = ActionReceiver.ScaleConvert(ActionReceiver.Settings.HotspotSize);

            FigureDrawing.DrawHotspot(graphics, ptrot, size, color);
            FigureDrawing.DrawHotspot(graphics, pthr,  size, color);
            FigureDrawing.DrawHotspot(graphics, ptvr,  size, color);
            FigureDrawing.DrawHotspot(graphics, pt,    size, color);

            if (!maintainAspectRatio)
            {
                FigureDrawing.DrawHotspot(graphics, (ptrot.X + pthr.X) / 2f, (ptrot.Y + pthr.Y) / 2f, size, color);
                FigureDrawing.DrawHotspot(graphics, (pthr.X + ptvr.X) / 2f,  (pthr.Y + ptvr.Y) / 2f,  size, color);
                FigureDrawing.DrawHotspot(graphics, (ptvr.X + pt.X) / 2f,    (ptvr.Y + pt.Y) / 2f,    size, color);
                FigureDrawing.DrawHotspot(graphics, (pt.X + ptrot.X) / 2f,   (pt.Y + ptrot.Y) / 2f,   size, color);
            }
        }

        private void DrawDragMoving(IShapeDraw graphics)
        {
            // The preview is re-based on the real location each frame, so the drag offset is
            // applied once, not accumulated.
            previewLogo.Location = logo.Location;
            var dx = dragCurrentPoint.X - dragStartPoint.X;
            var dy = dragCurrentPoint.Y - dragStartPoint.Y;
            LinearTransformations.Move(previewLogo, dx, dy);
            graphics.DrawShape(previewLogo);
        }

        private void OnDefaultSizeClicked(object the_sender, EventArgs the_ea)
        {
            // Any pending corner or side pick is cancelled first, so no point arrives for a mode
            // that no longer applies.
            if (EditMode.None != editMode)
            {
                if (EditMode.Moving != editMode && EditMode.Completed != editMode)
                {
                    pointGettingAction.Cancel();
                }
            }

            editMode = EditMode.None;

            // Without both original points there is no ratio to restore, so only the box is
            // rebuilt and no undo entry is made.
            if (null != logo.OriginalStartPoint && null != logo.OriginalEndPoint)
            {
                var shape = logo.DeepCopy();
                var token = ActionReceiver.UndoManager.StartNewAction(ActionReceiver.MaxUndoableCommandNumForEachShape,
                                                                      CommRes.String_Edit);

                // The original extents define the default aspect ratio. Example: an original size
                // of 200 by 100 with a current height of 40 gives a width of 200 / 100 * 40 = 80.
                var fRatioY = logo.OriginalEndPoint.YOrdinate - logo.OriginalStartPoint.YOrdinate;
                var fRatioX = logo.OriginalEndPoint.XOrdinate - logo.OriginalStartPoint.XOrdinate;

                // Height is kept and width derived when possible. Only a zero-height logo derives
                // its height from the width instead.
                if (0 != logo.Height)
                {
                    if (0 < fRatioX)
                    {
                        var fWidth = Math.Abs(fRatioX / fRatioY * logo.Height);
                        // Keeps the sign of a mirrored width and changes only its magnitude.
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
                        // A non-positive original width collapses the logo to a line rather than
                        // dividing by it.
                        logo.Width = 0;
                    }
                }
                else if (0 != logo.Width)
                {
                    if (0 < fRatioY)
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

                RedefineBoundingBox();
                ActionReceiver.RefreshView(logo);

                var acommod = CreateCommandOnShapeModifying(shape, logo);
                token.AddCommands(acommod);
                ActionReceiver.UndoManager.AddCommandGroupToStaging(token);
                return;
            }

            RedefineBoundingBox();
            ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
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
            var settings = ActionReceiver.Settings;
            // When no multiline fill is used, or the vertex count is small, the logo is hit-tested
            // like an icon: a point within half the scaled icon size of the shape counts.
            // Otherwise the point must lie inside the corner polygon.
            if (MltLineFillMode.None == settings.MultilineFillMode
             || ((settings.MultilineFillMode & MltLineFillMode.EvenVertices) > 0
              && logo.Vertices.Length < settings.MaxVerticesForIcon))
            {
                if (ShapeUtils.DistanceBetween(logo, PointFunc.Create(x, y))
                        <= ActionReceiver.ScaleConvert(settings.IconSize) / 2f)
                {
                    return true;
                }
            }
            else
            {
                // Relies on corners being current. It is rebuilt in Initialize, OnHotspots and
                // MouseDown.
                return PointOps.Contains(corners, PointFunc.Create(x, y));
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
            // Refreshed on every query so the hotspots follow moves, rotations and resizes made
            // since the last one.
            corners = GetCorners(logo);
            var flag = false;
            for (var i = 0; i < corners.Length; i++)
            {
                if (IsOnHotspot(x, y, corners[i]))
                {
                    flag = true;
                    break;
                }

                var ptmid = PointFunc.GetMidpoint(corners[i], corners[(i + 1) % corners.Length]);
                // Unlike StartResizing, midpoints are tested here even when the aspect ratio is
                // kept.
                if (IsOnHotspot(x, y, ptmid))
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
            if (CanAlterShape(logo))
            {
                // The undo command is recorded only when the shape may be altered, so undoCommands
                // stays empty for a locked logo.
                var shape = logo.DeepCopy();
                LinearTransformations.Move(logo, dx, dy);
                var undocommand = CreateCommandOnShapeModifying(shape, logo);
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
            // Same re-basing as in DrawDragMoving: dx and dy are the total drag, not per-frame
            // steps.
            previewLogo.Location = logo.Location;
            LinearTransformations.Move(previewLogo, dx, dy);
            graphics.FillMode = ActionReceiver.Settings.FillMode;
            graphics.DrawShape(previewLogo);
        }

        /// <summary>
        /// This method gets called when an rotation operation is completed.
        /// </summary>
        /// <param name="rotationAngle">the rotation angle in radians.</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            // Completed is set before the undo group is built, so input arriving while the view
            // refreshes does not restart an edit.
            editMode = EditMode.Completed;

            var token = ActionReceiver.UndoManager.StartNewAction(ActionReceiver.MaxUndoableCommandNumForEachShape,
                                                                  CommRes.String_Rotate);

            // Taken before RotateAbout for the undo command.
            var shape = logo.DeepCopy();

            LinearTransformations.RotateAbout(logo, rotationAngle, RotationRefPoint);

            ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            RedefineBoundingBox();
            ActionReceiver.RefreshView(logo);

            var acommod = CreateCommandOnShapeModifying(shape, logo);
            token.AddCommands(acommod);
            ActionReceiver.UndoManager.AddCommandGroupToStaging(token);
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
            var fillMode = ActionReceiver.Settings.FillMode;
            // previewLogo keeps every earlier preview rotation, so only the change since the last
            // frame is applied. Example: frames at 0.3 and then 0.5 radians rotate the preview by
            // 0.2 the second time.
            LinearTransformations.RotateAbout(previewLogo, rotationAngle - lastRotationAngle, rotationRefPoint);

            graphics.FillMode = fillMode;
            graphics.DrawShape(previewLogo);
            // Must be updated after drawing, or the next frame would apply the full angle again.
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
            if (CanAlterShape(logo))
            {
                // The shape is rotated only while constraints are being applied; otherwise the
                // call makes no change and adds no command.
                if (KeepsApplyingConstraints)
                {
                    var shape = logo.DeepCopy();

                    LinearTransformations.RotateAbout(logo, rotationAngle, rotationRefPoint);

                    var undocommand = CreateCommandOnShapeModifying(shape, logo);
                    undoCommands.Add(undocommand);
                }
            }
        }

        /// <summary>
        /// Initializes this ShapeEditingAction.
        /// </summary>
        /// <param name="actReceiver">the ActionReceiver.</param>
        public override void Initialize(IActionReceiver actReceiver)
        {
            AssignActionReceiver(actReceiver);

            // Corners must exist before the first Draw, which reads them in None mode.
            corners = GetCorners(logo);
        }

        /// <summary>
        /// Draws this ShapeEditingAction.
        /// </summary>
        /// <param name="graphics">the this ShapeEditingAction to draw.</param>
        public override void Draw(IShapeDraw graphics)
        {
            graphics.FillMode = ActionReceiver.Settings.FillMode;

            switch (editMode)
            {
                case EditMode.None:
                    graphics.DrawShape(logo);

                    graphics.SaveState();
                    DrawBoundingBox(graphics, corners[0], corners[1], corners[2], corners[3]);
                    graphics.RestoreState();

                    DrawResizeHotspots(graphics, corners);
                    DrawRotationControl(graphics, false);
                    DrawRotationHotspot(graphics, logo);

                    break;

                case EditMode.Corner0:
                    // Each resize mode previews from a clone of the live pick point, so the
                    // drawing code cannot move it.
                    DrawCorner0Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Corner3:
                    DrawCorner3Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Corner2:
                    DrawCorner2Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Corner1:
                    DrawCorner1Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Side30:
                    DrawSide30Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Side23:
                    DrawSide23Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Side12:
                    DrawSide12Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Side01:
                    DrawSide01Resizing(graphics, PointFunc.Clone(pointGettingAction.PointInfo));
                    break;

                case EditMode.Moving:
                    DrawDragMoving(graphics);
                    break;

                case EditMode.Rotating:
                    DrawRotationControl(graphics, true);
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
            // The base items are appended before the null check on menus.
            base.AppendToContextMenu(menus);

            if (null == menus)
            {
                throw new ArgumentNullException(CommRes.ParameterName_Menus);
            }

            // The default-size item is not offered while a rotation is in progress or when the
            // logo cannot be altered.
            if (CanAlterShape(logo) && EditMode.Rotating != editMode)
            {
                if (ActionReceiver.Settings.AllowsDirectMultilineShapeEdit)
                {
                    // Created once and reused, so the handler is attached only once.
                    if (null == defaultSizeMenuItem)
                    {
                        defaultSizeMenuItem = ContextMenuItemInfo.Create(CommRes.ContextMenuItem_ItemTag_DefaultSize,
                                                                         CommRes.ContextMenuItem_ItemLabel_DefaultSize,
                                                                         OnDefaultSizeClicked);
                    }

                    if (null != logo.OriginalStartPoint && null != logo.OriginalEndPoint)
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
                throw new ArgumentNullException(CommRes.ParameterName_KeyEventArgs);
            }

            if (Keys.Escape == keyEventArgs.KeyData)
            {
                if (EditMode.None != editMode)
                {
                    // Only the resize modes own a live point getter that must be cancelled. Moving
                    // and Rotating have none.
                    if (EditMode.Corner0 == editMode || EditMode.Corner1 == editMode || EditMode.Corner3 == editMode
                     || EditMode.Corner2 == editMode || EditMode.Side01 == editMode || EditMode.Side23 == editMode
                     || EditMode.Side30 == editMode || EditMode.Side12 == editMode)
                    {
                        pointGettingAction.Cancel();
                    }

                    Behaviors = CanvasUtils.AsCanvasBehaviors(true);
                    editMode  = EditMode.None;

                    // Dropped so a later Draw cannot use the cancelled getter's point.
                    pointGettingAction = null;
                    ActionReceiver.CanvasCursor = CursorUtils.AsCanvasCursorType(CanvasCursorType.Selecting);
                    ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    keyEventArgs.Handled = true;
                }
            }
            else
            {
                HandleKeyDown(keyEventArgs, logo);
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
                throw new ArgumentNullException(CommRes.ParameterName_MouseEventArgs);
            }

            if (CanAlterShape(logo) && MouseButtons.Left == mouseEventArgs.Button)
            {
                if (EditMode.None == editMode)
                {
                    // The rotation handle is checked before the resize handles, so it wins where
                    // they overlap.
                    if (IsMouseDownOnShapeRotationHotspot(mouseEventArgs))
                    {
                        editMode = EditMode.Rotating;
                        mouseEventArgs.Handled = true;
                    }
                    else if (IsCursorOnShapeTransformationHotspot(mouseEventArgs.XPosInDrawingRefFromView,
                                                                   mouseEventArgs.YPosInDrawingRefFromView))
                    {
                        corners = GetCorners(logo);
                        StartResizing(mouseEventArgs, corners);
                    }
                    else if ((Control.ModifierKeys & Keys.Shift) == 0)
                    {
                        if (IsCursorOnShapeMultilineShape(mouseEventArgs.XPosInDrawingRefFromView,
                                                          mouseEventArgs.YPosInDrawingRefFromView))
                        {
                            editMode = EditMode.Moving;
                            dragStartPoint = PointFunc.Create(mouseEventArgs.XPosInDrawingRefFromView,
                                                              mouseEventArgs.YPosInDrawingRefFromView);
                            dragCurrentPoint = PointFunc.Create(mouseEventArgs.XPosInDrawingRefFromView,
                                                                mouseEventArgs.YPosInDrawingRefFromView);
                            mouseEventArgs.Handled = true;
                            ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }

                // Any state other than None means an edit has started, so the event is consumed
                // here.
                mouseEventArgs.Handled = EditMode.None != editMode;
            }
            else if (EditMode.Completed == editMode)
            {
                editMode = EditMode.None;
                mouseEventArgs.Handled = true;
            }

            OnMouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Fires when the mouse pointer is moved.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(CommRes.ParameterName_MouseEventArgs);
            }

            if (EditMode.Moving == editMode)
            {
                PointFunc.Set(dragCurrentPoint, mouseEventArgs.XPosInDrawingRefFromView,
                              mouseEventArgs.YPosInDrawingRefFromView);
            }

            // The move cursor is shown during a drag, or over the body of the logo when direct
            // editing is allowed. A hotspot under the cursor takes precedence.
            if (EditMode.Moving == editMode
             || (EditMode.None == editMode
              && ActionReceiver.Settings.AllowsDirectMultilineShapeEdit
              && IsCursorOnShapeMultilineShape(mouseEventArgs.XPosInDrawingRefFromView,
                                               mouseEventArgs.YPosInDrawingRefFromView)
              && !IsCursorOnShapeTransformationHotspot(mouseEventArgs.XPosInDrawingRefFromView,
                                                       mouseEventArgs.YPosInDrawingRefFromView)))
            {
                ActionReceiver.CanvasCursor = CursorUtils.AsCanvasCursorType(CanvasCursorType.Moving);
            }
            else
            {
                ActionReceiver.CanvasCursor = CursorUtils.AsCanvasCursorType(CanvasCursorType.Selecting);
            }

            mouseEventArgs.Handled = true;

            ActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Fires when a mouse button is released.
        /// </summary>
        /// <param name="mouseEventArgs">the CanvasMouseEventArgs.</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (null == mouseEventArgs)
            {
                throw new ArgumentNullException(CommRes.ParameterName_MouseEventArgs);
            }

            if (EditMode.Moving == editMode)
            {
                editMode = EditMode.None;

                // Measured from the drag start to the release point, not from the last MouseMove,
                // so a missed move event does not lose distance.
                var dx = mouseEventArgs.XPosInDrawingRefFromView - dragStartPoint.X;
                var dy = mouseEventArgs.YPosInDrawingRefFromView - dragStartPoint.Y;

                // A click without movement adds no undo entry.
                if (dx != 0 || dy != 0)
                {
                    var shape = logo.DeepCopy();
                    var token = ActionReceiver.UndoManager.StartNewAction(ActionReceiver.MaxUndoableCommandNumForEachShape,
                                                                          CommRes.String_Move);

                    LinearTransformations.Move(logo, dx, dy);

                    ActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    RedefineBoundingBox();

                    ActionReceiver.RefreshView(logo);

                    var acommod = CreateCommandOnShapeModifying(shape, logo);
                    token.AddCommands(acommod);
                    ActionReceiver.UndoManager.AddCommandGroupToStaging(token);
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
            // Same rule as Escape: only the resize modes have a point getter to cancel.
            if (EditMode.Corner0 == editMode || EditMode.Corner1 == editMode || EditMode.Corner3 == editMode
             || EditMode.Corner2 == editMode || EditMode.Side01 == editMode || EditMode.Side23 == editMode
             || EditMode.Side30 == editMode || EditMode.Side12 == editMode)
            {
                pointGettingAction.Cancel();
            }

            ActionReceiver.CanvasCursor = CursorUtils.AsCanvasCursorType(CanvasCursorType.Selecting);
            Behaviors = CanvasUtils.AsCanvasBehaviors(true, false);
        }

        #endregion Actions

        /// <summary>
        /// Values are distinct powers of two up to Completed, and Rotating equals Completed plus
        /// one. The modes are compared only for equality here.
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
