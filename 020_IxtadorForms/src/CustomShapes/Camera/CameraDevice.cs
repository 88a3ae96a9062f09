using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Forms.Cad.CustomShape.Camera;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace Ixtador.Forms.CustomShapes.Camera
{
    /// <summary>
    /// One device is shared by every CameraElement that shows the same camera. The device owns the
    /// CameraOnCanvas, and the last element to leave releases it.
    /// </summary>
    internal class CameraDevice
    {
        /// <summary>
        /// Gets or sets the camera.
        /// </summary>
        /// <value>
        /// The camera.
        /// </value>
        internal CameraOnCanvas Camera { get; private set; }

        /// <summary>
        /// Gets or sets the name of the camera.
        /// </summary>
        /// <value>
        /// The name of the camera.
        /// </value>
        public string CameraName { get; set; }

        /// <summary>
        /// Gets or sets the lower left point X.
        /// </summary>
        /// <value>
        /// The lower left point X.
        /// </value>
        public float LowerLeftPointX { get; set; }

        /// <summary>
        /// Gets or sets the lower left point Y.
        /// </summary>
        /// <value>
        /// The lower left point Y.
        /// </value>
        public float LowerLeftPointY { get; set; }

        /// <summary>
        /// Gets or sets the upper right point X.
        /// </summary>
        /// <value>
        /// The upper right point X.
        /// </value>
        public float UpperRightPointX { get; set; }

        /// <summary>
        /// Gets or sets the upper right point Y.
        /// </summary>
        /// <value>
        /// The upper right point Y.
        /// </value>
        public float UpperRightPointY { get; set; }

        /// <summary>
        /// Gets or sets the index of the camera capability.
        /// </summary>
        /// <value>
        /// The index of the camera capability.
        /// </value>
        public int CameraCapabilityIndex { get; set; }

        /// <summary>
        /// Gets or sets the frame rate.
        /// </summary>
        /// <value>
        /// The frame rate.
        /// </value>
        public float FrameRate { get; set; }

        /// <summary>
        /// Gets the camera elements.
        /// </summary>
        /// <value>
        /// The camera elements.
        /// </value>
        public IList<CameraElement> CameraElements { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [camera initialized successfully].
        /// </summary>
        /// <value>
        /// <c>true</c> if [camera initialized successfully]; otherwise, <c>false</c>.
        /// </value>
        public bool CameraInitializedSuccessfully { get; private set; }

        /// <summary>
        /// When set, Build creates the camera from this calibration document and ignores the name,
        /// capability and frame-rate settings.
        /// </summary>
        private System.Xml.XmlDocument resource;

        public CameraDevice(string cameraName, int cameraCapabilityIndex, float frameRate, float lowerLeftPointX, float lowerLeftPointY, float upperRightPointX, float upperRightPointY)
        {
            CameraElements = new List<CameraElement>();
            this.CameraName = cameraName;
            this.LowerLeftPointX = lowerLeftPointX;
            this.LowerLeftPointY = lowerLeftPointY;
            this.UpperRightPointX = upperRightPointX;
            this.UpperRightPointY = upperRightPointY;
            this.CameraCapabilityIndex = cameraCapabilityIndex;
            this.FrameRate = frameRate;
            this.resource = null;

            // The camera is opened and video shown during construction, so a failure to open
            // surfaces here.
            Build();
        }

        public CameraDevice(string cameraName)
        {
            CameraElements = new List<CameraElement>();
            this.CameraName = cameraName;
            this.LowerLeftPointX = 0;
            this.LowerLeftPointY = 0;
            this.UpperRightPointX = 0;
            this.UpperRightPointY = 0;
            // FrameRate is not set here and stays 0; the zero-sized corners mean the image extent
            // must come from elsewhere.
            this.CameraCapabilityIndex = 0;

            this.resource = null;
            // Go ahead and create it

            Build();
        }

        public CameraDevice(System.Xml.XmlDocument res)
        {
            CameraElements = new List<CameraElement>();

            string cam;
            VideoFormatInfo vid;
            float rezSubPixel;
            int ncolumns;
            int nrows;
            IList<System.Drawing.Point> mapPointList = IxtadorDotNet.Forms.CameraCaptureDevice.ReadCalibrationData(res, out cam, out vid, out rezSubPixel, out ncolumns, out nrows);

            this.CameraName = cam;
            // The image is centred on the origin. Example: rezSubPixel 0.5 with 11 columns gives
            // -2.5 here and 2.5 for the upper right X.
            this.LowerLeftPointX =  - 1 * rezSubPixel * (ncolumns - 1) / 2;
            this.LowerLeftPointY =  - 1 * rezSubPixel * (nrows - 1) / 2;
            this.UpperRightPointX = rezSubPixel * (ncolumns - 1) / 2;
            this.UpperRightPointY = rezSubPixel * (nrows - 1) / 2;
            this.CameraCapabilityIndex = vid.iIndex;
            // Calibration data supplies no frame rate, so a fixed 15 is used.
            this.FrameRate = 15;

            // Assigned before Build so that Build takes the resource branch.
            resource = res;
            // Go ahead and create it

            Build();
        }

        /// <summary>
        /// Closes and releases the current camera
        /// </summary>
        private void ReleaseCamera()
        {
            if (Camera != null)
            {
                // Close runs before Dispose, and the property is nulled afterwards so later calls
                // see no camera.
                Camera.Close();
                Camera.ShowVideo = false;
                Camera.Dispose();
                Camera = null;
            }
        }

        /// <summary>
        /// Creates the camera, either from the calibration resource or from the current settings
        /// </summary>
        private void Build()
        {
            // Any existing camera is released before a new one is made, so two instances never
            // hold the device at once.
            if (Camera != null)
            {
                ReleaseCamera();
            }

            if (resource != null)
            {
                Camera = new CameraOnCanvas(resource);
            }
            else
            {
                Camera = new CameraOnCanvas(CameraName, CameraCapabilityIndex, FrameRate, new IxtadorPoint(LowerLeftPointX, LowerLeftPointY), new IxtadorPoint(UpperRightPointX, UpperRightPointY));
            }

            // The camera is opened and video shown straight away; AddCameraElement depends on
            // ShowVideo being true.
            Camera.StartCamera();
            Camera.ShowVideo = true;
        }

        /// <summary>
        /// Add a new element that correspongds to an owner. Only one camera element per owner!
        /// If it already exists then return that one that is associated with this owner (owner could be a shape or part of a shape
        /// </summary>
        /// <param name="owner">camera element owner: either a CameraOverlay or a shape with owned camera elements</param>
        /// <returns></returns>
        public CameraElement AddCameraElement(object owner)
        {
            CameraElement el = null;
            // Returns null when the camera is released or video is hidden, so callers must handle
            // a null result.
            if (Camera != null)
            {
                if (Camera.ShowVideo)
                {
                    // Owners are compared by reference, which keeps at most one element per owner.
                    el = CameraElements.Where(x => x.Owner == owner).FirstOrDefault();

                    if (el == null)
                    {
                        el = new CameraElement(owner, this);
                        this.CameraElements.Add(el);
                    }

                }
            }
            return el;
        }
        /// <summary>
        /// Registers an existing element without creating one; adding the same instance twice is
        /// ignored.
        /// </summary>
        public void AddCameraElement(CameraElement cameraElement)
        {
            if (!CameraElements.Contains(cameraElement))
            {
                CameraElements.Add(cameraElement);
            }
            //else ignore
        }

        /// <summary>
        /// Removes the camera element and releases the camera when no element is left
        /// </summary>
        /// <param name="el"></param>
        public void RemoveCameraElement(CameraElement el)
        {
            if (el != null)
            {
                // Dispose on the element also removes it from this list. Because removal already
                // happened, that second removal has no effect.
                CameraElements.Remove(el);
                el.Dispose();
                // The camera is released but the device object survives, so StartCamera can
                // rebuild it later.
                if (CameraElements.Count == 0) // Last element, NULL the camera
                {
                    ReleaseCamera();
                }
            }
        }

        /// <summary>
        /// Disposes all camera elements and the camera
        /// </summary>
        public void Dispose()
        {
            // Works on a copy because each element's Dispose removes itself from CameraElements
            // while the loop runs.
            foreach (CameraElement ce in CameraElements.ToList())
            {
                ce.Dispose();
            }
            ReleaseCamera();
            CameraElements.Clear();
        }

        /// <summary>
        /// Tells all camera elements to close and releases the camera
        /// </summary>
        public void CloseCamera()
        {
            if (Camera != null)
            {
                // Handlers may react to closing; they must not change CameraElements here because
                // the list is enumerated directly.
                foreach (CameraElement ce in CameraElements)
                {
                    ce.CloseCameraElement();
                }
                ReleaseCamera();
            }
        }

        /// <summary>
        /// Recreates the camera and starts all camera elements
        /// </summary>
        /// <returns></returns>
        public bool StartCamera()
        {
            // Rebuild always creates a fresh camera, even when one is already running.
            Build();

            //Tell all camera elements to start/show the camera and start/show them
            List<CameraElement> cameraElementsWithErrors = new List<CameraElement>();

            foreach (CameraElement ce in CameraElements)
            {
                // Elements with no CameraStarted handler, or whose handler does not accept, are
                // collected for removal.
                if (!ce.StartCameraElement())
                {
                    cameraElementsWithErrors.Add(ce);
                }
            }
            // Now kill any that returned error
            foreach (CameraElement ce in cameraElementsWithErrors)
            {
                // Removed outside the first loop because changing the list while enumerating it
                // would throw.
                CameraElements.Remove(ce);
            }
            // Done
            return true;
        }

        /// <summary>
        /// Builds the specified camera.
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="cameraCapabilityIndex">Index of the camera capability.</param>
        /// <param name="frameRate">The frame rate.</param>
        /// <param name="ll_x">The ll x.</param>
        /// <param name="ll_y">The ll y.</param>
        /// <param name="ur_x">The ur x.</param>
        /// <param name="ur_y">The ur y.</param>
        /// <param name="recreateCamera">Whether the camera is recreated.</param>
        internal void Build(string cameraName, int cameraCapabilityIndex, float frameRate, float ll_x, float ll_y, float ur_x, float ur_y, bool recreateCamera)
        {
            float lowerFramerate = 0;
            float higherFramerate = 0;

            // Nothing changes, not even the stored settings, when the frame-rate range for this
            // camera and capability cannot be read.
            if (CameraOnCanvas.GetVideoFormatFrameRanges(cameraName, cameraCapabilityIndex, ref lowerFramerate, ref higherFramerate))
            {
                // An out-of-range rate falls back to the highest supported rate. Example: range
                // 5–30 with 60 requested gives 30.
                float thisFrameRate = (frameRate >= lowerFramerate && frameRate <= higherFramerate) ? frameRate : higherFramerate;

                this.CameraName = cameraName;
                this.LowerLeftPointX = ll_x;
                this.LowerLeftPointY = ll_y;
                this.UpperRightPointX = ur_x;
                this.UpperRightPointY = ur_y;
                this.CameraCapabilityIndex = cameraCapabilityIndex;
                this.FrameRate = thisFrameRate;

                if (Camera != null)
                {
                    // Pass local settings to the camera
                    Camera.UpdateProperties(cameraCapabilityIndex, thisFrameRate);
                }

                // Recreate the camera and /or the camera view elements
                if (recreateCamera)
                {
                    if (Camera != null)
                    {
                        // The surface is released before CreateCamera so the new camera does not
                        // compete with the old surface.
                        Camera.StopCamera();
                    }
                    if (Camera != null)
                    {
                        Camera.StartCamera();
                    }
                }

                // Since we don't know what you re doing (this flag indicates to Recreate the elements
                foreach (CameraElement cameElement in CameraElements)
                {
                    // Elements are always notified, whether or not the camera was recreated.
                    cameElement.RecreateElementCamera();
                }
            }
        }


        /// <summary>
        /// Check if current camera overlay matches the selected video format and camera size
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="cameraCapabilityIndex">Index of the camera capability.</param>
        /// <param name="frameRate">The frame rate.</param>
        /// <param name="ll_x">The ll x.</param>
        /// <param name="ll_y">The ll y.</param>
        /// <param name="ur_x">The ur x.</param>
        /// <param name="ur_y">The ur y.</param>
        internal bool IsCurrentSizeAndCameraType(string cameraName, int cameraCapabilityIndex, float frameRate, float ll_x, float ll_y, float ur_x, float ur_y)
        {
            // Any difference in name makes the check fail before the other fields are compared.
            if (string.Equals(CameraName, cameraName))
            {
                // Exact float equality is used, so values that went through arithmetic may compare
                // unequal.
                return (CameraCapabilityIndex == cameraCapabilityIndex &&
                FrameRate == frameRate &&
                LowerLeftPointX == ll_x &&
                LowerLeftPointY == ll_y &&
                UpperRightPointX == ur_x &&
                UpperRightPointY == ur_y);
            }
            return false;
        }

        // For Resource, only care about image size
        internal bool IsCurrentSize(float ll_x, float ll_y, float ur_x, float ur_y)
        {
            // The camera name and video format are ignored; only the four corner values are
            // compared, using exact equality.
            return (LowerLeftPointX == ll_x &&
            LowerLeftPointY == ll_y &&
            UpperRightPointX == ur_x &&
            UpperRightPointY == ur_y);
        }
    }
}
