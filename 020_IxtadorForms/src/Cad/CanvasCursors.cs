/*
 * Builds seven cursors once, when the class is first used, and hands them out by cursor type. The
 * static constructor runs each create method: five draw white strokes around the point (15, 15) on
 * a transparent 32×32 bitmap and turn it into a cursor through an icon handle, while two convert
 * embedded icon resources. GetCursor only reads the shared static fields, so every caller gets the
 * same Cursor instances.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Ixtador.Forms.Cad
{
    public sealed class CanvasCursors
    {
        /// <summary>
        /// Shared for the life of the process; each field is written once by a create method and
        /// then returned as is by GetCursor.
        /// </summary>
        private static Cursor m_SelectingCursor = null;
        private static Cursor m_MovingCursor = null;
        private static Cursor m_SizeNSCursor = null;
        private static Cursor m_SizeEWCursor = null;
        private static Cursor m_InsertingCursor = null;
        private static Cursor m_OpenHandCursor = null;
        private static Cursor m_ClosedHandCursor = null; 

        /// <summary>
        /// Runs once, before the first call to GetCursor; if any create method throws, later use of
        /// the type fails with a TypeInitializationException.
        /// </summary>
        static CanvasCursors()
        {
            CreateSelectingCursor();
            CreateSizeNSCursor();
            CreateMovingCursor();
            CreateSizeEWCursor();
            CreateInsertingCursor();
            CreateOpenHandCursor();
            CreateClosedHandCursor();
        }
        /// <summary>
        /// The private constructor stops instances from being created; every member is static.
        /// </summary>
        private CanvasCursors() { }

        private static void CreateSelectingCursor()
        {
            // A new 32×32 bitmap starts fully transparent, so only the white strokes show in the
            // cursor.
            Bitmap bitmap = new Bitmap(32, 32);
            Graphics graphics = Graphics.FromImage(bitmap);
            Pen outlinePen = new Pen(Color.White);

            // With centre (15, 15) and arm length 10, the cross runs from 5 to 25 on each axis;
            // the 6-pixel circle drawn at (12, 12) spans 12 to 18 and shares that centre.
            int posX = 15;
            int posY = 15;
            int cursorSize = 10;
            //draw ruler lines
            graphics.DrawLine(outlinePen, posX, posY + cursorSize, posX, posY - cursorSize);
            graphics.DrawLine(outlinePen, posX - cursorSize, posY, posX + cursorSize, posY);
            //draw circle
            graphics.DrawEllipse(outlinePen, 12, 12, 6, 6);
            //create the cursor
            m_SelectingCursor = new Cursor(bitmap.GetHicon());

            // GetHicon has already made a separate icon handle for the cursor, so the bitmap and
            // pen can be released here.
            bitmap.Dispose();
            outlinePen.Dispose();
        }
        /// <summary>
        /// Draws a plain cross from 0 to 30 on each axis, without arrowheads, and stores it in
        /// m_InsertingCursor.
        /// </summary>
        private static void CreateMovingCursor()
        {
            Bitmap bitmap = new Bitmap(32, 32);
            Graphics graphics = Graphics.FromImage(bitmap);
            Pen outlinePen = new Pen(Color.White);
            //draw move arrows
            graphics.DrawLine(outlinePen, 15, 0, 15, 30);
            graphics.DrawLine(outlinePen, 0, 15, 30, 15);
            //create the cursor
            m_InsertingCursor = new Cursor(bitmap.GetHicon());

            bitmap.Dispose();
            outlinePen.Dispose();
        }
        /// <summary>
        /// Draws the 20-pixel cross with an arrowhead on all four ends and stores it in
        /// m_MovingCursor.
        /// </summary>
        private static void CreateSizeNSCursor()
        {
            Bitmap bitmap = new Bitmap(32, 32);
            Graphics graphics = Graphics.FromImage(bitmap);
            Pen outlinePen = new Pen(Color.White);

            int posX = 15;
            int posY = 15;
            int cursorSize = 10;
            int barSize = 4;

            graphics.DrawLine(outlinePen, posX, posY - cursorSize, posX, posY + cursorSize);
            graphics.DrawLine(outlinePen, posX - cursorSize, posY, posX + cursorSize, posY);
            // Each pass adds one row, 2i+1 pixels long, to every arrowhead. For i = 1 the top row
            // runs x 14–16 at y 6, and for i = 4 it runs x 11–19 at y 9, so each head widens away
            // from its tip.
            for (int i = 1; i <= barSize; i++)
            {
                graphics.DrawLine(outlinePen, posX - i, posY - cursorSize + i, posX + i, posY - cursorSize + i);
                graphics.DrawLine(outlinePen, posX - i, posY + cursorSize - i, posX + i, posY + cursorSize - i);
                // The same rows turned sideways form the left and right heads, e.g. x = 6 from y
                // 14 to 16 when i = 1.
                graphics.DrawLine(outlinePen, posX - cursorSize + i, posY - i, posX - cursorSize + i, posY + i);
                graphics.DrawLine(outlinePen, posX + cursorSize - i, posY - i, posX + cursorSize - i, posY + i);
            }

            m_MovingCursor = new Cursor(bitmap.GetHicon());

            bitmap.Dispose();
            outlinePen.Dispose();
        }
        /// <summary>
        /// Draws only the vertical arm, y 5 to 25, with heads at both ends, and stores it in
        /// m_SizeNSCursor.
        /// </summary>
        private static void CreateSizeEWCursor()
        {
            Bitmap bitmap = new Bitmap(32, 32);
            Graphics graphics = Graphics.FromImage(bitmap);
            Pen outlinePen = new Pen(Color.White);

            int posX = 15;
            int posY = 15;
            int cursorSize = 10;
            int barSize = 4;

            graphics.DrawLine(outlinePen, posX, posY - cursorSize, posX, posY + cursorSize);
            for (int i = 1; i <= barSize; i++)
            {
                graphics.DrawLine(outlinePen, posX - i, posY - cursorSize + i, posX + i, posY - cursorSize + i);
                graphics.DrawLine(outlinePen, posX - i, posY + cursorSize - i, posX + i, posY + cursorSize - i);
            }

            m_SizeNSCursor = new Cursor(bitmap.GetHicon());

            bitmap.Dispose();
            outlinePen.Dispose();
        }
        /// <summary>
        /// Draws only the horizontal arm, x 5 to 25, with heads at both ends, and stores it in
        /// m_SizeEWCursor.
        /// </summary>
        private static void CreateInsertingCursor()
        {
            Bitmap bitmap = new Bitmap(32, 32);
            Graphics graphics = Graphics.FromImage(bitmap);
            Pen outlinePen = new Pen(Color.White);

            int posX = 15;
            int posY = 15;
            int cursorSize = 10;
            int barSize = 4;

            graphics.DrawLine(outlinePen, posX - cursorSize, posY, posX + cursorSize, posY);
            for (int i = 1; i <= barSize; i++)
            {
                graphics.DrawLine(outlinePen, posX - cursorSize + i, posY - i, posX - cursorSize + i, posY + i);
                graphics.DrawLine(outlinePen, posX + cursorSize - i, posY - i, posX + cursorSize - i, posY + i);
            }

            m_SizeEWCursor = new Cursor(bitmap.GetHicon());

            bitmap.Dispose();
            outlinePen.Dispose();
        }
        /// <summary>
        /// Takes an embedded icon resource instead of drawing one, and converts its bitmap back
        /// into an icon handle for the Cursor.
        /// </summary>
        private static void CreateOpenHandCursor()
        {
            System.Drawing.Icon openHandIcon = Properties.Resources.panCurRelease;
            System.Drawing.Bitmap openHandBitmap = openHandIcon.ToBitmap();
            m_OpenHandCursor = new Cursor(openHandBitmap.GetHicon());
        }
        private static void CreateClosedHandCursor()
        {
            System.Drawing.Icon closedHandIcon = Properties.Resources.panCurDrag;
            System.Drawing.Bitmap closedHandBitmap = closedHandIcon.ToBitmap();
            m_ClosedHandCursor = new Cursor(closedHandBitmap.GetHicon());
        }

        /// <summary>
        /// Hands out the shared instances, so a caller that disposes one affects every later
        /// caller.
        /// </summary>
        public static Cursor GetCursor(CanvasCursorType canvasCursorType)
        {
            switch (canvasCursorType)
            {
                case CanvasCursorType.Selecting:
                    return m_SelectingCursor;
                case CanvasCursorType.Moving:
                    return m_MovingCursor;
                case CanvasCursorType.Inserting:
                    return m_InsertingCursor;
                case CanvasCursorType.SizeNS:
                    return m_SizeNSCursor;
                case CanvasCursorType.SizeEW:
                    return m_SizeEWCursor;
                case CanvasCursorType.OpenHand:
                    return m_OpenHandCursor;
                case CanvasCursorType.ClosedHand:
                    return m_ClosedHandCursor;
                // Any value outside the listed cases, such as a cast integer, falls back to the
                // selecting cursor.
                default:
                    return m_SelectingCursor;
            }
        }
    }
}
