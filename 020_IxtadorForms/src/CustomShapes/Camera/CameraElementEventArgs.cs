/*
 * Event arguments with an acceptance flag; StartCameraElement raises CameraStarted with them and
 * re-adds the element only if a handler sets Accepted.
 */
using System;

namespace Ixtador.Forms.CustomShapes.Camera
{
    public class CameraElementEventArgs : EventArgs
    {
        private bool accepted;

        public CameraElementEventArgs()
        {
            // Starts rejected, so a start where no handler sets it to true counts as refused.
            accepted = false;
        }

        public Boolean Accepted
        {
            get
            {
                return accepted;
            }
            set
            {
                accepted = value;
            }
}
    }
}
