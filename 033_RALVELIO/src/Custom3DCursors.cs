/*
 * Builds seven Windows Forms cursors from project resources when constructed and hands them out
 * through read-only properties, so callers can set the pointer for each 3D editing mode. The
 * instance owns every cursor, and Dispose releases all seven together.
 */
using System;
using System.Windows.Forms;
using RALVELIO.Properties;

namespace RALVELIO
{
    /// <summary>
    /// 自定义的3D指针
    /// </summary>
    public class Custom3DCursors : IDisposable
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so each property returns the same
        /// cursor object every time.
        /// </summary>
        private Cursor extrusionCursor;//挤压指针
        private Cursor rotationCursor;//旋转指针
        private Cursor vertexSelectionCursor;//顶点选择指针
        private Cursor edgeSelectionCursor;//边选择指针
        private Cursor faceSelectionCursor;//面选择指针
        private Cursor openHandCursor;//张开手指针
        private Cursor closedHandCursor;//攥起拳头鼠标

        #region 属性
        /// <summary>
        /// Callers receive the shared cursor owned by this class and released by its Dispose.
        /// </summary>
        public Cursor ExtrusionCursor
        {
            get
            {
                return extrusionCursor;
            }
        }
        public Cursor RotationCursor
        {
            get
            {
                return rotationCursor;
            }
        }
        public Cursor VertexSelectionCursor
        {
            get
            {
                return vertexSelectionCursor;
            }
        }
        public Cursor EdgeSelectionCursor
        {
            get
            {
                return edgeSelectionCursor;
            }
        }
        public Cursor FaceSelectionCursor
        {
            get
            {
                return faceSelectionCursor;
            }
        }
        public Cursor OpenHandCursor
        {
            get
            {
                return openHandCursor;
            }
        }
        public Cursor ClosedHandCursor
        {
            get
            {
                return closedHandCursor;
            }
        }
        #endregion

        public Custom3DCursors()
        {
            // The resources passed through ToBitmap are turned into a bitmap before the icon
            // handle is taken with GetHicon. The three selection resources call GetHicon directly.
            extrusionCursor = new Cursor(Resources.ExtrusionCursor.ToBitmap().GetHicon());
            rotationCursor = new Cursor(Resources.RotateCursor.ToBitmap().GetHicon());
            vertexSelectionCursor = new Cursor(Resources.VertexSelection.GetHicon());
            edgeSelectionCursor = new Cursor(Resources.EdgeSelection.GetHicon());
            faceSelectionCursor = new Cursor(Resources.FaceSelection.GetHicon());
            openHandCursor = new Cursor(Resources.panCurRelease.ToBitmap().GetHicon());
            closedHandCursor = new Cursor(Resources.panCurDrag.ToBitmap().GetHicon());
        }

        /// <summary>
        /// Only the disposing branch does any work. No finalizer is declared here, so nothing calls
        /// this with false.
        /// </summary>
        private void Dispose(bool disposing)
        {

            if (disposing)
            {
                extrusionCursor.Dispose();
                rotationCursor.Dispose();
                vertexSelectionCursor.Dispose();
                edgeSelectionCursor.Dispose();
                faceSelectionCursor.Dispose();
                openHandCursor.Dispose();
                closedHandCursor.Dispose();
            }
        }

        public void Dispose()
        {
            // Releases every cursor, then tells the garbage collector it need not finalize this
            // instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
