using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad.CustomShape.Camera;
using Ixtador.Framework;

namespace Ixtador.Forms.CustomShapes.Camera
{
    /// <summary>
    /// A canvas element that draws the shared device's current frame and passes device lifecycle
    /// changes on to its owner through events.
    /// </summary>
    public class CameraElement : ICustomShape
    {
        private IActionReceiver icr;

        /// <summary>
        /// Raised by CloseCameraElement when the device shuts the camera down.
        /// </summary>
        public event EventHandler CameraClosing;
        /// <summary>
        /// Occurs when when Camera image stopped (frozen)
        /// </summary>
        public event EventHandler CameraStopped;
        /// <summary>
        /// Occurs when camera stream resumed.  args.Accepted where it can be rejected for remote CameraViewer because of permission
        /// </summary>
        public event EventHandler<CameraElementEventArgs> CameraStarted;

        /// <summary>
        /// Occurs when when camera owning shape moves/changes so tape has to be updated
        /// </summary>
        public event EventHandler<CameraElementEventArgs> CameraPropertyChanged;

        /// <summary>
        /// Gets or sets the owner (either a corner piece, a overlay camera element (for user interface, or a shape with camera ownership
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public object Owner { get; set; }

        /// <summary>
        /// Gets the camera.
        /// </summary>
        /// <value>
        /// The camera.
        /// </value>
        public CameraOnCanvas Camera
        {
            get
            {
                // Null once Dispose has detached the element from a device that then became empty.
                if (CameraDevice != null)
                    return CameraDevice.Camera;
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets or sets the camera device.
        /// </summary>
        /// <value>
        /// The camera device.
        /// </value>
        internal CameraDevice CameraDevice { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show video].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show video]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowVideo { get; set; }





        internal CameraElement(object owner, CameraDevice myCamDevice)
        {
            this.CameraDevice = myCamDevice;

            Owner = owner;
            ShowVideo = true;
            // Throws if the device has no camera at this point, because Camera would be null.
            Camera.AddCameraElement(this); // add the container
        }


        private void VideoFrameReady(object sender, EventArgs e)
        {
            if (ShowVideo)
            {
                // icr stays null until ICustomShape.Initialize runs; until then frames do not
                // trigger a redraw.
                if (icr != null)
                    icr.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }
        }

        /// <summary>
        /// When data changes call Refresh
        /// </summary>
        public void RefreshVideo()
        {
            if (ShowVideo)
            {
                if (icr != null)
                    icr.InvalidateView(InvalidateViewLevels.ShapeLayers, true);
            }
        }

        /// <summary>
        /// Since CameraElement can live be just on user interface (the camera overlay list) with we're shutting down the camera  on that page
        /// we need to close the CameraElement.
        /// </summary>
        public void CloseCameraElement()
        {
            if (CameraClosing != null)
            {
                CameraClosing(this, new EventArgs());
            }

        }


        /// <summary>
        /// Called when inspection or a recipe is running, so we can no longer allow the camera to be moved. Display of image  is
        /// broken into a first_frame_capture (no video animation on canvas) then stop_capture (which still shows whatever the last video frame held)
        /// so show consecution set of red camera bounding with with a frozen image within
        /// </summary>
        public void StopCameraElement()
        {
            if (CameraStopped != null)
            {
                CameraStopped(this, new EventArgs());
            }
        }

        /// <summary>
        /// Shows the video within the image, as it does during standard edit mode.  We do start camera from the viewer only if its allowed (someone with permission)
        /// </summary>
        /// <returns></returns>
        public bool StartCameraElement()
        {
            // default is not accepted
            CameraElementEventArgs acepted = new CameraElementEventArgs();

            if (CameraStarted != null)
            {
                CameraStarted(this, acepted);
                if (acepted.Accepted)
                {
                    // Registration uses the instance overload, so an element that is already
                    // listed is not added twice.
                    Camera.AddCameraElement(this);
                }
            }
            return acepted.Accepted;
        }


        internal void RecreateElementCamera()
        {
            // Let the ownding user interface know its time to Close, SHut down and Reopen, Reconnect, and ReCreate 
            // -- generally anything that requires fresh instances of the member variables of CameraOnCanvas

            if (CameraPropertyChanged != null)
            {
                CameraPropertyChanged(this, new CameraElementEventArgs());
            }
        }


        public void Dispose()
        {
            // Taken into a local because the property is set to null below.
            CameraDevice camDevice = CameraDevice;

            // Throws if the element was already disposed, because CameraDevice is then null.
            bool removed = camDevice.CameraElements.Remove(this);  // remove the container
            
            if (camDevice.CameraElements.Count == 0)  // last one standing, set and dispose it
            {
                // This device Dispose calls Dispose again on any elements still listed; here the
                // list is already empty.
                CameraDevice.Dispose();  // get rid of the structure
                CameraDevice = null;
            }
            // else leave it if there's others using it
        }



        void ICustomShape.Initialize(IActionReceiver icr)
        {
            this.icr = icr;
        }
        void ICustomShape.DrawOnTopOfSnapping(IShapeDraw sd) { }
        void ICustomShape.DrawOnTopOfActions(IShapeDraw sd) { }
        void ICustomShape.DrawOnTopOfShapes(IShapeDraw sd) { }
        void ICustomShape.DrawOnTopOfAxis(IShapeDraw sd) { }
        void ICustomShape.DrawOnTopOfGrid(IShapeDraw sd) { }
        void ICustomShape.DrawOnBottom(IShapeDraw sd) // Seems a good place to do the image
        {
            if (ShowVideo)
            {
                if (Camera != null)
                {
                    if (Camera.FrameData != null)
                    {
                        // Smoothing is turned off so scaled video pixels are not blurred.
                        icr.AntiAliasEnabled = false;
                        Unit pixelUnit = new Unit(UnitType.Pixel);
                        Unit viewUnit = icr.Document.Units;

                        float llX = CameraDevice.LowerLeftPointX;
                        float llY = CameraDevice.LowerLeftPointY;
                        float urX = CameraDevice.UpperRightPointX;
                        float urY = CameraDevice.UpperRightPointY;

                        // Use the size of the video frame itself
                        if (Camera.UseFrameSize)
                        {
                            VideoFrameData frame = Camera.FrameData;
                            // Frame pixels are treated as 96 per inch. Example: a 960-pixel-wide
                            // frame is 10 inches before conversion to the view unit.
                            float frameHeight = frame.FrameHeight / 96f;
                            float frameWidth = frame.Stride / 96f;
                            float height = Unit.ConvertToUnits(Unit.Inches, icr.Document.Units, frameHeight);
                            float width = Unit.ConvertToUnits(Unit.Inches, icr.Document.Units, frameWidth);
                            // The frame-sized rectangle is centred on the origin, matching how the
                            // calibrated corners are laid out.
                            llX = -width / 2f;
                            llY = -height / 2f;
                            urX = width / 2f;
                            urY = height / 2f;
                        }

                        // The corner values are converted from pixel units to the canvas linear
                        // unit.
                        llX = Unit.ConvertToUnits(pixelUnit, viewUnit, llX);
                        llY = Unit.ConvertToUnits(pixelUnit, viewUnit, llY);
                        urX = Unit.ConvertToUnits(pixelUnit, viewUnit, urX);
                        urY = Unit.ConvertToUnits(pixelUnit, viewUnit, urY);

                        (sd as ActiveOverlay).DrawVideoFrame(Camera.VideoSourceId, Camera.FrameData, new IxtadorPoint(llX, llY), new IxtadorPoint(urX, urY));
                    }
                }
            }
        }

        IAction ICustomShape.GetEditingAction()
        {
            return null;
        }

        bool ICustomShape.SelectShape(IxtadorPoint pt)
        {
            return false;
        }
    }
}
