/*
 * Builds a fixed set of cursors once per process and hands them out by VLE value. The static
 * constructor calls each Create method, and each method stores its result in one static field.
 * GetCursor only reads those fields, so every caller shares the same instances instead of getting
 * new ones. Five cursors are drawn line by line from values returned by YME.A. The other two are
 * made from the results of NWH.A and MWH.A.
 */
namespace A {
    internal sealed class PreviewCanvasCursors
    {
        // Cached cursor instances
        private static System.Windows.Forms.Cursor crossCursor;
        private static System.Windows.Forms.Cursor targetCursor;
        private static System.Windows.Forms.Cursor verticalCursor;
        private static System.Windows.Forms.Cursor horizontalCursor;
        private static System.Windows.Forms.Cursor barsCursor;
        /// <summary>
        /// These two fields are filled by CreateIconCursors from icon results rather than from
        /// drawn lines.
        /// </summary>
        private static System.Windows.Forms.Cursor firstIconCursor;
        private static System.Windows.Forms.Cursor secondIconCursor;

        /// <summary>
        /// Runs once, before the first call to GetCursor, so every cached field is filled before any caller
        /// reads it. An exception here makes the whole type unusable for the rest of the process.
        /// </summary>
        static PreviewCanvasCursors()
        {
            // Create cursors on first access
            CreateCrossCursor();
            CreateTargetCursor();
            CreateBarsCursor();
            CreateVerticalCursor();
            CreateHorizontalCursor();
            CreateIconCursors();
        }

        private PreviewCanvasCursors() { } // Cannot instantiate

        private static void CreateCrossCursor()
        {
            // Each drawn cursor follows the same pattern. A bmp is drawn on through G with pen,
            // then passed through IWH.A and HWH.A into its field. Only after that are bmp and pen
            // handed to YUH.A and QTG.A.
            var bmp = PVH.A(YME.A(17840), YME.A(17844));
            var G = NTG.A(bmp);
            var pen = TVH.A(MTG.A());
            // center
            int cx = YME.A(17848);
            int cy = YME.A(17852);
            int half = YME.A(17856);
            // vertical line
            KWH.A(G, pen, cx, cy + half, cx, cy - half);
            // horizontal line
            KWH.A(G, pen, cx - half, cy, cx + half, cy);
            // JWH.A gets G and pen plus four more values, and runs only after both axis lines are
            // in place.
            JWH.A(G, pen, YME.A(17860), YME.A(17864), YME.A(17868), YME.A(17872));
            crossCursor = HWH.A(IWH.A(bmp)); // Cache the cursor
            YUH.A(bmp);
            QTG.A(pen);
        }

        private static void CreateBarsCursor()
        {
            var bmp = PVH.A(YME.A(17876), YME.A(17880));
            var G = NTG.A(bmp);
            var pen = TVH.A(MTG.A());
            // There are just two lines here with no shared center, and all eight coordinates come
            // from YME.A.
            KWH.A(G, pen, YME.A(17884), YME.A(17888), YME.A(17892), YME.A(17896));
            KWH.A(G, pen, YME.A(17900), YME.A(17904), YME.A(17908), YME.A(17912));
            barsCursor = HWH.A(IWH.A(bmp));
            YUH.A(bmp);
            QTG.A(pen);
        }

        private static void CreateTargetCursor()
        {
            var bmp = PVH.A(YME.A(17916), YME.A(17920));
            var G = NTG.A(bmp);
            var pen = TVH.A(MTG.A());
            int cx = YME.A(17924);
            int cy = YME.A(17928);
            int half = YME.A(17932);
            int limit = YME.A(17936);
            // horizontal and vertical axes
            KWH.A(G, pen, cx, cy - half, cx, cy + half);
            KWH.A(G, pen, cx - half, cy, cx + half, cy);
            // Each pass adds one row near each end of both axes. The top row sits at cy - half + i
            // and spans cx - i to cx + i, so it moves toward the center and widens as i grows.
            // Together the rows form a wedge pointing outward at each axis end. For example, i = 2
            // gives a row two below the top end, running from cx - 2 to cx + 2. The loop stops
            // once i passes limit.
            for (int i = YME.A(17940); i <= limit; i += YME.A(17944))
            {
                KWH.A(G, pen, cx - i, cy - half + i, cx + i, cy - half + i);
                KWH.A(G, pen, cx - i, cy + half - i, cx + i, cy + half - i);
                // This is the same wedge turned sideways: columns at cx - half + i and cx + half -
                // i, each spanning cy - i to cy + i.
                KWH.A(G, pen, cx - half + i, cy - i, cx - half + i, cy + i);
                KWH.A(G, pen, cx + half - i, cy - i, cx + half - i, cy + i);
            }
            targetCursor = HWH.A(IWH.A(bmp));
            YUH.A(bmp);
            QTG.A(pen);
        }

        private static void CreateVerticalCursor()
        {
            var bmp = PVH.A(YME.A(17948), YME.A(17952));
            var G = NTG.A(bmp);
            var pen = TVH.A(MTG.A());
            int cx = YME.A(17956);
            int cy = YME.A(17960);
            int half = YME.A(17964);
            int limit = YME.A(17968);
            KWH.A(G, pen, cx, cy - half, cx, cy + half);
            // Only the top and bottom wedges from CreateTargetCursor are drawn here, on the
            // vertical line alone.
            for (int i = YME.A(17972); i <= limit; i += YME.A(17976))
            {
                KWH.A(G, pen, cx - i, cy - half + i, cx + i, cy - half + i);
                KWH.A(G, pen, cx - i, cy + half - i, cx + i, cy + half - i);
            }
            verticalCursor = HWH.A(IWH.A(bmp));
            YUH.A(bmp);
            QTG.A(pen);
        }

        private static void CreateHorizontalCursor()
        {
            var bmp = PVH.A(YME.A(17980), YME.A(17984));
            var G = NTG.A(bmp);
            var pen = TVH.A(MTG.A());
            int cx = YME.A(17988);
            int cy = YME.A(17992);
            int half = YME.A(17996);
            int limit = YME.A(18000);
            KWH.A(G, pen, cx - half, cy, cx + half, cy);
            // Only the left and right wedges are drawn here, on the horizontal line alone.
            for (int i = YME.A(18004); i <= limit; i += YME.A(18008))
            {
                KWH.A(G, pen, cx - half + i, cy - i, cx - half + i, cy + i);
                KWH.A(G, pen, cx + half - i, cy - i, cx + half - i, cy + i);
            }
            horizontalCursor = HWH.A(IWH.A(bmp));
            YUH.A(bmp);
            QTG.A(pen);
        }

        private static void CreateIconCursors() // Build cursors from icons
        {
            // Each result goes through LWH.A before the same IWH.A and HWH.A steps used by the
            // drawn cursors.
            var firstIcon = NWH.A();
            var secondIcon = MWH.A();
            var firstBitmap = LWH.A(firstIcon);
            var secondBitmap = LWH.A(secondIcon);
            firstIconCursor = HWH.A(IWH.A(firstBitmap));
            secondIconCursor = HWH.A(IWH.A(secondBitmap));
        }

        // Map the cursor type to the cached instances
        public static System.Windows.Forms.Cursor GetCursor(VLE cursorType)
        {
            // Any VLE value not listed falls through to the cross cursor, so only the seven cached
            // fields can ever be returned.
            switch (cursorType)
            {
                case VLE.B:
                    return crossCursor;
                case VLE.D:
                    return targetCursor;
                case VLE.A:
                    return barsCursor;
                case VLE.E:
                    return verticalCursor;
                case VLE.F:
                    return horizontalCursor;
                case VLE.G:
                    return firstIconCursor;
                case VLE.H:
                    return secondIconCursor;
                default:
                    return crossCursor;
            }
        }
    }
}
