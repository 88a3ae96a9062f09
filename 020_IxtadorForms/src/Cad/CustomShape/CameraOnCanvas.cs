using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Runtime.InteropServices;

using Ixtador.Forms.Cad.CustomShape.Camera;
using Ixtador.Forms.CustomShapes.Camera;
using Ixtador.Framework.Shapes;
using System.Drawing;
using CameraCalibrationException = Ixtador.Forms.Cad.CustomShape.Camera.CameraCalibrationException;
using CameraElement = Ixtador.Forms.CustomShapes.Camera.CameraElement;
using CameraException = Ixtador.Forms.Cad.CustomShape.Camera.CameraException;
using DSDevice = Ixtador.Forms.Cad.CustomShape.Camera.DSDevice;
using VideoFormatInfo = Ixtador.Forms.Cad.CustomShape.Camera.VideoFormatInfo;
using VideoFrameData = Ixtador.Forms.Cad.CustomShape.Camera.VideoFrameData;
using CaptureDevice = IxtadorDotNet.Forms.CameraCaptureDevice;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// Class which internally wraps the actual camera device as well as OpenCV.
    /// </summary>
    /// <remarks>
    /// An instance of this class is to be provided to the AstonRunTimeEngine via the GetObject method of
    /// CameraOnCanvasCustomShapeExtractor. Once called, this instance creates some unmanaged resources which
    /// are going to be disposed only on calling of the dispose method of the AstonRunTimeEngine.
    /// </remarks>
    public sealed class CameraOnCanvas : IDisposable, ICamera
    {
        #region Private fields
        private CaptureDevice captureDevice;
        /// <summary>
        /// Calibration grid of distortionPointsVert rows by distortionPointsHoriz columns, built by
        /// GetPointArray and passed to the distortion correction for every frame.
        /// </summary>
        private Point[][] mapfunXy;
        private float zoomFactor;
        private int distortionPointsHoriz;
        private int distortionPointsVert;
        /// <summary>
        /// Frame rate held while not playing; StartCamera applies it only when it is above 1.
        /// </summary>
        private double desiredFrameRate;

        /// <summary>
        /// Camera status.
        /// </summary>
        private enum MCaptureStatus
        {
            /// <summary> Capturing has started. </summary>
            Playing,
            /// <summary> Capturing is paused. </summary>
            Paused,
            /// <summary> Capturing has been stopped. </summary>
            Stopped
        }
        private MCaptureStatus captureStatus;
        /// <summary>
        /// Only stored here; nothing in this class reads it while frames are processed.
        /// </summary>
        private bool showVideo = false;

        private IxtadorPoint cameraBeginPoint;
        private IxtadorPoint cameraEndPoint;

        private bool camInitializedSuccessfully;
        private int capabilityIndex;
        private List<CameraElement> listOfCameraComponents;

        private bool grayscale;
        private bool applyDistortionCorrection;
        private CameraDistortionCorrection cameraDistortionCorrection = null;
        
        private string cameraName;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CameraOnCanvas class.
        /// </summary>
        /// <param name="cameraSettingsFilePath">Path of the camera settings file maintained by the AstonRunTimeEngine.</param>
        public CameraOnCanvas(string cameraSettingsFilePath)
        {
            XmlDocument calibFile = new XmlDocument();
            calibFile.Load(cameraSettingsFilePath);
            this.Initialize(calibFile);
        }

        /// <summary>
        /// Initializes a new instance of the CameraOnCanvas class.
        /// </summary>
        /// <param name="calibrationDataXmlDocument">XML calibration data document for the camera.</param>
        public CameraOnCanvas(XmlDocument calibrationDataXmlDocument)
        {
            this.Initialize(calibrationDataXmlDocument);
        }

        /// <summary> Initializes a new instance of the CameraOnCanvas class. </summary>
        /// <param name="cameraName">The name of the camera.</param>
        /// <param name="cameraCapabilityIndex">
        /// The index of the video format that defines the display size and the maximum allowed frame rate.
        /// </param>
        /// <param name="lowerLeftPointOfCameraView">The lower left point of the camera view.</param>
        /// <param name="upperRightPointOfCameraView">The upper right point of the camera view.</param>
        /// <remarks>
        /// Because this constructor does not set calibration data, it should only be used to construct instances for design-time drawing purposes.
        /// </remarks>
        public CameraOnCanvas(string cameraName, int cameraCapabilityIndex, IxtadorPoint lowerLeftPointOfCameraView, IxtadorPoint upperRightPointOfCameraView)
        {
            this.cameraName = cameraName;
            this.listOfCameraComponents = new List<CameraElement>();
            this.VideoSourceId = HandleGenerator.NewHandle();
            this.capabilityIndex = cameraCapabilityIndex;
            // A null device (for example, no camera by that name) leaves the instance
            // uninitialised; later members that use captureDevice would then fail.
            this.captureDevice = CaptureDevice.Create(cameraName);
            if (this.captureDevice != null)
            {
                this.captureDevice.AddFrameReceiver(this);
                this.SetCameraViewBoundary(lowerLeftPointOfCameraView, upperRightPointOfCameraView);
                try
                {
                    this.captureStatus = CameraOnCanvas.MCaptureStatus.Stopped;
                    bool isVideoInputSet = this.captureDevice.SetVideoFormat(cameraCapabilityIndex);
                    // Success is set even if SetVideoFormat returns false; only a CameraException
                    // leaves the flag false.
                    this.camInitializedSuccessfully = true;
                }
                catch (CameraException ce)
                {
                    // Message boxes get right-to-left reading and alignment when the UI culture is
                    // right-to-left.
                    var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                    System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Language.Instance().TeldenoMessage(27661), ce.Message), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
            }
            else
            {
                this.camInitializedSuccessfully = false;
            }

            this.captureStatus = CameraOnCanvas.MCaptureStatus.Stopped;
        }

        /// <summary> Initializes a new instance of the CameraOnCanvas class. </summary>
        /// <param name="cameraName">The name of the camera.</param>
        /// <param name="cameraCapabilityIndex">
        /// The index of the video format that defines the display size and the maximum allowed frame rate.
        /// </param>
        /// <param name="frameRate">The initial frame rate.</param>
        /// <param name="lowerLeftPointOfCameraView">The lower left point of the camera view.</param>
        /// <param name="upperRightPointOfCameraView">The upper right point of the camera view.</param>
        /// <remarks>
        /// Because this constructor does not set calibration data, it should only be used to construct instances for design-time drawing purposes.
        /// </remarks>
        public CameraOnCanvas(string cameraName, int cameraCapabilityIndex, float frameRate, IxtadorPoint lowerLeftPointOfCameraView, IxtadorPoint upperRightPointOfCameraView)
        {
            this.cameraName = cameraName;
            this.listOfCameraComponents = new List<CameraElement>();
            this.VideoSourceId = HandleGenerator.NewHandle();
            this.capabilityIndex = cameraCapabilityIndex;
            this.captureDevice = CaptureDevice.Create(cameraName);
            if (this.captureDevice != null)
            {
                this.captureDevice.AddFrameReceiver(this);
                bool isViewBoundarySet = this.SetCameraViewBoundary(lowerLeftPointOfCameraView, upperRightPointOfCameraView);
                this.captureStatus = CameraOnCanvas.MCaptureStatus.Stopped;
                try
                {
                    bool isVideoInputSet = this.captureDevice.SetVideoFormat(cameraCapabilityIndex);
                    // A CameraException from either SetVideoFormat or SetFrameRate is reported to
                    // the user and is not rethrown.
                    this.captureDevice.SetFrameRate(frameRate);
                    this.camInitializedSuccessfully = true;
                }
                catch (CameraException ce)
                {
                    var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                    System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Language.Instance().TeldenoMessage(27661), ce.Message), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
            }
            else
            {
                this.camInitializedSuccessfully = false;
            }

            this.captureStatus = CameraOnCanvas.MCaptureStatus.Stopped;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the name of this camera object.
        /// </summary>
        public string CameraName
        {
            get
            {
                return this.cameraName;
            }

            set
            {
                this.cameraName = value;
            }
        }

        /// <summary>
        /// Gets value indicating whether this camera object has been successfully
        /// initialized or not. This property is not yet being actively utilized.
        /// </summary>
        /// <remarks>The default value is false.</remarks>
        public bool CameraInitializedSuccessfully
        {
            get { return this.camInitializedSuccessfully; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the camera is to be streamed onto the canvas in real time. Otherwise, the camera
        /// component only displays a still image (currently still image is exactly the same as the first image in the video stream).
        /// </summary>
        public bool ShowVideo
        {
            get { return this.showVideo; }
            set { this.showVideo = value; }
        }

        /// <summary>
        /// Gets or sets frame rate in frames per second at which to refresh the view.
        /// </summary>
        /// <value>Frame rate in frames per second at which to refresh the view.</value>
        public double FrameRate
        {
            get
            {
                return captureDevice.GetFrameRate();
            }

            set
            {
                // While playing, the rate goes straight to the device. Otherwise it is stored for
                // StartCamera to apply on the next start.
                if (captureStatus == MCaptureStatus.Playing)
                {
                    bool success = captureDevice.SetFrameRate(value);                   
                }
                else
                {
                    desiredFrameRate = value;
                }
            }
        }

        /// <summary> Gets a value indicating whether frames are being captured. </summary>
        /// <value>A value indicating whether frames are being captured.</value>
        public bool IsPlaying
        {
            get { return this.captureStatus == MCaptureStatus.Playing; }
        }

        /// <summary> Gets a value indicating whether frame capture is paused. </summary>
        /// <value>A value indicating whether frame capture is paused.</value>
        public bool IsPaused
        {
            get { return this.captureStatus == MCaptureStatus.Paused; }
        }

        /// <summary> Gets a value indicating whether frame capture is stopped. </summary>
        /// <value>A value indicating whether frame capture is stopped.</value>
        public bool IsStopped
        {
            get { return this.captureStatus == MCaptureStatus.Stopped; }
        }

        /// <summary> Gets or sets the brightness. </summary>
        /// <value>Returns the mapped brightness value multiplied by 10.</value>
        /// <exception cref="CameraException">Brightness metadata could not be set.</exception>
        public int CameraBrightness
        {
            get
            {
                return this.captureDevice.GetProcAmpPropertyValue(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Brightness);
            }

            set
            {
                this.captureDevice.SetProcAmpPropertyValue(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Brightness, value); 
            }
        }

        /// <summary> Gets or sets the contrast. </summary>
        /// <value>Returns the mapped contrast value multiplied by 10.</value>
        /// <exception cref="CameraException">Contrast metadata could not be set.</exception>
        public int CameraContrast
        {
            get { return this.captureDevice.GetProcAmpPropertyValue(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Contrast); }
            set
            {
                this.captureDevice.SetProcAmpPropertyValue(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Contrast, value);
            }
        }

        /// <summary> Gets or sets a value indicating whether the grayscale mode is enabled. </summary>
        /// <value>
        /// Set this to <c>true</c> to enable grayscale mode. Set to <c>false</c> to disable grayscale mode.
        /// </value>
        public bool Grayscale
        {
            get { return this.grayscale; }
            set { this.grayscale = value; }
        }

        /// <summary> Gets or sets a value indicating whether distortion correction is applied. </summary>
        /// <value>A value indicating whether distortion correction is applied.</value>
        public bool ApplyDistortionCorrection
        {
            get { return this.applyDistortionCorrection; }
            private set { this.applyDistortionCorrection = value; }
        }

        /// <summary>
        /// Gets the frame data which is being streamed from the camera.
        /// </summary>
        public VideoFrameData FrameData { get; private set; }

        /// <summary>
        /// Gets the id of the video source (camera).
        /// </summary>
        public int VideoSourceId { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the camera element draws the frame at its own
        /// size (96 pixels per inch, centred on the origin) instead of between the view corners.
        /// </summary>
        public bool UseFrameSize { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Wraps the native frame buffer without copying it. The bitmap is only valid while
        /// FrameData.Buffer stays allocated, so it must not outlive Dispose.
        /// </summary>
        private unsafe static System.Drawing.Bitmap VideoFrameDataToBitmap(VideoFrameData vfd)
        {
            // Note: the bitmap buffer has its pixel rows padded to the nearest four bytes.
            int outputBufferStridePadded;
            // Rows are rounded up to a multiple of 4 bytes. For example, a width of 101 at 24 bits
            // is 303 bytes, padded to 304.
            if ((vfd.Stride * vfd.BitCount / 8 & 0x03) > 0)
            {
                outputBufferStridePadded = vfd.Stride * vfd.BitCount / 8 - (vfd.Stride * vfd.BitCount / 8 & 0x03) + 4;
            }
            else
            {
                outputBufferStridePadded = vfd.Stride * vfd.BitCount / 8;
            }

            System.IntPtr source = new System.IntPtr(vfd.Buffer.ToInt64());
            // The scan pointer starts at the last row and the stride passed below is negative, so
            // the rows are read bottom-up. This flips the bottom-up frame so it is drawn upright.
            source = new System.IntPtr(source.ToInt64() + (vfd.FrameHeight - 1) * outputBufferStridePadded);
            System.Drawing.Imaging.PixelFormat pixelFmt = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
            // Any bit count other than 32 is treated as 24-bit RGB.
            if(vfd.BitCount == 32)
            {
                pixelFmt = System.Drawing.Imaging.PixelFormat.Format32bppRgb;
            }
            return new System.Drawing.Bitmap(vfd.Stride, vfd.FrameHeight, -outputBufferStridePadded, pixelFmt, source);
        }

        private unsafe void SetFrame(VideoFrameData data)
        {
            if (this.ApplyDistortionCorrection)
            {
                // The corrector is created lazily on the first frame that needs correction and
                // reused after that. Its result replaces FrameData on every frame.
                if (this.cameraDistortionCorrection == null)
                {
                    this.cameraDistortionCorrection = new CameraDistortionCorrection();
                }

                VideoFrameData correctedData = this.cameraDistortionCorrection.correct(
                    data,
                    this.distortionPointsHoriz,
                    this.distortionPointsVert,
                    96,
                    this.mapfunXy,
                    this.zoomFactor);
                this.FrameData = correctedData;
            }
            else
            {
                // The output buffer is allocated from the first frame's size, and allocated again
                // whenever a frame arrives with a different Stride or FrameHeight.
                if (this.FrameData == null || this.FrameData.Stride != data.Stride || this.FrameData.FrameHeight != data.FrameHeight)
                {
                    if (this.FrameData != null)
                    {
                        Marshal.FreeHGlobal(this.FrameData.Buffer);
                    }

                    // First frame, or the frame size changed. Fill in all values.
                    this.FrameData = new VideoFrameData();
                    this.FrameData.BitCount = 24;
                    // The output is always 24-bit, 3 bytes per pixel, whatever the source bit
                    // count.
                    this.FrameData.BufferSize = data.Stride * data.FrameHeight * 3;
                    this.FrameData.Buffer = Marshal.AllocHGlobal(this.FrameData.BufferSize);
                    this.FrameData.Stride = data.Stride;
                    this.FrameData.FrameHeight = data.FrameHeight;
                }

                if (this.grayscale)
                {
                    // Average intensity of all three channels, and assign this average value to
                    // each channel RGB.
                    byte* sourcePointer = (byte*)(data.Buffer.ToPointer());
                    byte* destinationPointer = (byte*)(this.FrameData.Buffer.ToPointer());
                    // Source row length in bytes. The destination rows are 3 bytes per pixel and
                    // use their own row offset.
                    int sourceStride = data.Stride * data.BitCount / 8;
                    for (int strideCount = 0, destinationRow = 0; strideCount < data.FrameHeight * sourceStride; strideCount += sourceStride, destinationRow += data.Stride * 3)
                    {
                        for (int bitCount = 0, destinationBitCount = 0; bitCount < sourceStride; bitCount += data.BitCount / 8, destinationBitCount += 3)
                        {
                            // Weighted luma (0.3, 0.59, 0.11), not a plain average. For example,
                            // the bytes 100, 200, 50 give 30 + 118 + 5.5 = 153.5, which is
                            // truncated to 153.
                            byte avgIntensity = (byte)(0.3f * sourcePointer[strideCount + bitCount] + 0.59f * sourcePointer[strideCount + bitCount + 1] + 0.11f * sourcePointer[strideCount + bitCount + 2]);
                            destinationPointer[destinationRow + destinationBitCount] = avgIntensity;
                            destinationPointer[destinationRow + destinationBitCount + 1] = avgIntensity;
                            destinationPointer[destinationRow + destinationBitCount + 2] = avgIntensity;
                        }
                    }
                }
                else
                {
                    // Defer to the general case.
                    byte* sourcePointer = (byte*)(data.Buffer.ToPointer());
                    byte* destinationPointer = (byte*)(this.FrameData.Buffer.ToPointer());
                    int sourceStride = data.Stride * data.BitCount / 8;
                    for (int strideCount = 0, destinationRow = 0; strideCount < data.FrameHeight * sourceStride; strideCount += sourceStride, destinationRow += data.Stride * 3)
                    {
                        // Copies the first three bytes of each source pixel, dropping the fourth
                        // byte of 32-bit input.
                        for (int bitCount = 0, destinationBitCount = 0; bitCount < sourceStride; bitCount += data.BitCount / 8, destinationBitCount += 3)
                        {
                            destinationPointer[destinationRow + destinationBitCount] = sourcePointer[strideCount + bitCount];
                            destinationPointer[destinationRow + destinationBitCount + 1] = sourcePointer[strideCount + bitCount + 1];
                            destinationPointer[destinationRow + destinationBitCount + 2] = sourcePointer[strideCount + bitCount + 2];
                        }
                    }
                }
            }

            // Invoke all the Components of this composite camera object, in this case representing each frame or line component added
            // onto the canvas.
            foreach (CameraElement element in this.listOfCameraComponents)
            {
                element.RefreshVideo();
            }
        }

        /// <summary>
        /// Method which creates and returns a two-dimensional array from an input List of Points.
        /// </summary>
        /// <param name="points">Input array of points.</param>
        /// <param name="x">No of columns in the two dimensional array.</param>
        /// <param name="y">No of rows in the two dimensional array.</param>
        /// <returns>A two dimensional array of given points</returns>
        private static Point[][] GetPointArray(IList<Point> points, int x, int y)
        {
            // Points are read row by row: element [i][j] takes points[i * x + j]. A list with
            // fewer than x * y entries throws.
            var output = new Point[y][];

            for (var i = 0; i < y; i++) 
                output[i] = new Point[x];

            var count = 0;
            for (var i = 0; i < y; i++) 
                for (var j = 0; j < x; j++) 
                    output[i][j] = points[count++];

            return output;
        }

        /// <summary>
        /// Initializes the camera object, its format as well as calibration data from the settings file.
        /// </summary>
        /// <param name="xmlFilePath">Path of the xml calibration data file</param>
        /// <param name="format">Initializes the format with the input VideoFormatInfo structure.</param>
        /// <returns>Returns true if all the settings processed successfully, else returns false.</returns>
        private bool Initialize(string xmlFilePath, out VideoFormatInfo format)
        {
            var settingsXml = new XmlDocument();
            settingsXml.Load(xmlFilePath);
            return this.Initialize(settingsXml, out format);
        }

        /// <summary>
        /// Initializes the camera object, its format as well as calibration data from the settings file.
        /// </summary>
        /// <param name="calibrationDataXmlDocument">XML data defining the required camera calibration metadata.</param>
        /// <param name="format">Initializes the format with the input VideoFormatInfo structure.</param>
        /// <returns>Returns true if all the settings processed successfully, else returns false.</returns>
        private bool Initialize(XmlDocument calibrationDataXmlDocument, out VideoFormatInfo format)
        {
            var deviceName = String.Empty;
            format = new VideoFormatInfo();
            IList<Point> distortionPoints;
            try
            {
                // Also fills zoomFactor and the grid dimensions, which SetFrame later uses for
                // correction.
                distortionPoints = CaptureDevice.ReadCalibrationData(calibrationDataXmlDocument, out deviceName, out format, out this.zoomFactor, out this.distortionPointsHoriz, out this.distortionPointsVert);
                this.CameraName = deviceName;
            }
            catch (CameraCalibrationException ce)
            {
                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(ce.Message, Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
                return false;
            }

            if (distortionPoints == null)
            {
                return false;
            }

            // Check whether the calibrated format still matches the format the device reports at the same index.
            foreach (var supportedFormat in CameraOnCanvas.GetSupportedVideoFormats(deviceName))
            {
                if (format.iIndex == supportedFormat.iIndex)
                {
                    if (format.AllocLimitBase != supportedFormat.AllocLimitBase || format.Height != supportedFormat.Height || format.Width != supportedFormat.Width || format.MD5 != supportedFormat.MD5)
                    {
                        var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                        System.Windows.Forms.MessageBox.Show(Language.Instance().TeldenoMessage(54272), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
                    }
                }
            }

            // The grid is built before the device is created, so a later device failure still
            // leaves mapfunXy set.
            this.mapfunXy = GetPointArray(distortionPoints, this.distortionPointsHoriz, this.distortionPointsVert);
            this.captureDevice = CaptureDevice.Create(deviceName);
            if (this.captureDevice == null)
            {
                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                System.Windows.Forms.DialogResult res1 = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Language.Instance().TeldenoMessage(54298), deviceName), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
                return false;
            }

            // Set last, so correction is enabled only when both the calibration and the device are
            // valid. This also makes SetCameraViewBoundary throw from now on.
            this.ApplyDistortionCorrection = true;

            return true;
        }

        /// <summary>
        /// Initializes the camera object, its format as well as calibration data from the settings file.
        /// </summary>
        /// <param name="calibrationDataXmlDocument">XML data defining the required camera calibration metadata.</param>
        private void Initialize(XmlDocument calibrationDataXmlDocument)
        {
            this.listOfCameraComponents = new List<CameraElement>();
            VideoFormatInfo format;
            this.camInitializedSuccessfully = this.Initialize(calibrationDataXmlDocument, out format);
            // Runs even on failure; format is then the default instance or whatever the reader
            // returned before it failed.
            this.capabilityIndex = format.iIndex;
            if (!this.camInitializedSuccessfully)
            {
                return;
            }

            this.cameraBeginPoint = new IxtadorPoint();
            this.cameraEndPoint = new IxtadorPoint();
            this.captureDevice.AddFrameReceiver(this);

            this.captureStatus = CameraOnCanvas.MCaptureStatus.Stopped;
            try
            {
                // Set the capture format to the one from the settings file.
                bool isVideoInputSet = this.captureDevice.SetVideoFormat(this.capabilityIndex);
                this.camInitializedSuccessfully = true;
            }
            catch (CameraException ce)
            {
                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Language.Instance().TeldenoMessage(27661), ce.Message), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Updates the camera the format.
        /// </summary>
        /// <param name="capabilityIndex">The capability index.</param>
        /// <param name="frameRate">The frame rate.</param>
        public void UpdateProperties(int capabilityIndex, float frameRate)
        {
            this.capabilityIndex = capabilityIndex;
            this.desiredFrameRate = frameRate;
        }

        /// <summary>
        /// Gets camera brightness parameters.
        /// </summary>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        /// <param name="stepping">The step value.</param>
        /// <param name="defaultValue">The default value.</param>
        public void GetCameraBrightnessDetails(out int minValue, out int maxValue, out int stepping, out int defaultValue)
        {
            this.captureDevice.GetProcAmpPropertyItems(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Brightness, out minValue, out maxValue, out stepping, out defaultValue); 
        }

        /// <summary>
        /// Gets camera contrast parameters.
        /// </summary>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        /// <param name="stepping">The step value.</param>
        /// <param name="defaultValue">The default value.</param>
        public void GetCameraContrastDetails(out int minValue, out int maxValue, out int stepping, out int defaultValue)
        {
            this.captureDevice.GetProcAmpPropertyItems(Ixtador.Forms.Cad.CustomShape.Camera.VideoProcAmpProperty.Contrast, out minValue, out maxValue, out stepping, out defaultValue); 
        }

        /// <summary>
        /// Gets the maximum framerate allowed according to the format.
        /// </summary>
        /// <value>A double value representing the maximum frame rate for the format.</value>
        public double MaximumFrameRate
        {
            get
            {
                double minimumFrameRate, maximumFrameRate;
                captureDevice.GetFrameRange(this.capabilityIndex, out minimumFrameRate, out maximumFrameRate);
                return maximumFrameRate;
            }
        }

        /// <summary>
        /// Gets the minimum frame rate allowed according to the format.
        /// </summary>
        /// <value>A double value representing the minimum frame rate for the format.</value>
        public double MinimumFrameRate
        {
            get
            {
                double minimumFrameRate, maximumFrameRate;
                bool isFrameRangeSet = captureDevice.GetFrameRange(this.capabilityIndex, out minimumFrameRate, out maximumFrameRate);
                return minimumFrameRate;
            }
        }

        /// <summary>
        /// Retrieves a static list of available cameras from the DirectShow API.
        /// </summary>
        /// <returns>List of all available device capture cameras.</returns>
        public static IList<DSDevice> GetAvailableCameras()
        {
            List<DSDevice> list;
            if (CaptureDevice.GetAvailableCaptureDevices(FilterCategory.VideoInputDevice, out list))
            {
                return list;
            }

            return new List<DSDevice>();
        }

        /// <summary>
        /// Sets the lower left and upper right point of the camera view on the canvas.
        /// </summary>
        /// <param name="lowerLeftPoint">The lower left point of the camera view.</param>
        /// <param name="upperRightPoint">The upper right point of the camera view.</param>
        /// <returns>A <see cref="bool"/> defining whether the settings for the view boundary were successfully updated.</returns>
        public bool SetCameraViewBoundary(IxtadorPoint lowerLeftPoint, IxtadorPoint upperRightPoint)
        {
            // Calibrated instances keep their boundary fixed, so changing it is rejected before
            // the arguments are even checked.
            if (this.ApplyDistortionCorrection)
            {
                throw new InvalidOperationException(Language.Instance().TeldenoMessage(54414));
            }

            if (lowerLeftPoint == null)
            {
                throw new ArgumentNullException(Language.Instance().TeldenoMessage(54564));
            }

            if (upperRightPoint == null)
            {
                throw new ArgumentNullException(Language.Instance().TeldenoMessage(54593));
            }

            // Copies are stored so later changes to the caller's points do not move the view.
            this.cameraBeginPoint = lowerLeftPoint.Clone();
            this.cameraEndPoint = upperRightPoint.Clone();
            return true;
        }

        /// <summary> Stops the video capture. </summary>
        public void StopCamera()
        {
            // Only the state flag changes; the device keeps delivering frames to SetFrame.
            this.captureStatus = MCaptureStatus.Stopped;
        }

        /// <summary> Starts the video capture operation. </summary>
        public void StartCamera()
        {
            try
            {
                if (this.captureDevice != null)
                {
                    if (this.captureStatus != MCaptureStatus.Playing)
                    {
                        // The state becomes Playing only if the format is accepted. The desired
                        // rate is still attempted either way.
                        if (this.captureDevice.SetVideoFormat(this.capabilityIndex))
                        {
                            this.captureStatus = MCaptureStatus.Playing;
                        }

                        // Rates of 1 or less, including the unset default of 0, leave the device
                        // at its current rate.
                        if (this.desiredFrameRate > 1)
                        {
                            if (this.captureDevice.GetFrameRate() != this.desiredFrameRate)
                            {
                                bool result = this.captureDevice.SetFrameRate(this.desiredFrameRate);
                            }
                        }
                    }
                }
            }
            catch (CameraCalibrationException ce)
            {
                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show((Language.Instance().TeldenoMessage(54624) + ce.Message), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
            catch (CameraException ce)
            {
                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign : 0;
                System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Language.Instance().TeldenoMessage(27661), ce.Message), Language.Instance().TeldenoMessage(3644), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
            }
        }

        /// <summary> Toggles the paused state of this capture instance. </summary>
        public void PauseCamera()
        {
            // Toggles only between Playing and Paused; a stopped camera stays stopped.
            if (this.captureStatus == MCaptureStatus.Paused)
            {
                this.captureStatus = MCaptureStatus.Playing;
            }
            else if (this.captureStatus == MCaptureStatus.Playing)
            {
                this.captureStatus = MCaptureStatus.Paused;
            }
        }

        /// <summary> Gets a snapshot from this capture instance. </summary>
        /// <returns><see cref="Bitmap"/> comprised of the latest data captured.</returns>
        public Bitmap GetSnapshot()
        {
            return VideoFrameDataToBitmap(this.FrameData);
        }

        /// <summary>
        /// Gets the capture format info list of the specified camera
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <returns>A structure of type VideoFormatInfo[] containing details about the camera's capability.</returns>
        public static VideoFormatInfo[] GetSupportedVideoFormats(string cameraName)
        {
            CaptureDevice camera = CaptureDevice.Create(cameraName);
            if (camera != null)
            {
                VideoFormatInfo[] vfList = camera.GetSupportedCaptureFormats();
                // This probe device is created only to list formats and is disposed right away. It
                // is separate from the instance's own device.
                camera.Dispose();
                return vfList;
            }

            return new VideoFormatInfo[0];
        }

        /// <summary>
        /// Gets the allowed minimum and maximum frame rates that can be set for the input supported format.
        /// This method is called when filling the data for the capability selection combo box containing
        /// all the supported formats and frame rates for the input camera. The supported formats are
        /// returned from the earlier function in a VideoFormatInfo[] type.
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="cameraCapabilityIndex">Index which uniquely identifies a particular format.</param>
        /// <param name="minimumRate">The minimum rate.</param>
        /// <param name="maximumRate">The maximum rate.</param>
        /// <returns>Returns true if the allowable frame rates were set successfully, else false.</returns>
        public static bool GetVideoFormatFrameRanges(string cameraName, int cameraCapabilityIndex, ref float minimumRate, ref float maximumRate)
        {
            double result1, result2;
            bool result = false;
            CaptureDevice camera = CaptureDevice.Create(cameraName);
            if (camera != null)
            {
                if (camera.GetFormatFrameRange(cameraCapabilityIndex, out result1, out result2))
                {
                    minimumRate = (float)result1;
                    maximumRate = (float)result2;
                    result = true;
                }
            }

            // The probe is disposed whether or not the range query succeeded.
            if (camera != null)
            {
                camera.Dispose();
            }

            return result;
        }
        #endregion 

        #region internal methods
        public void Close()
        {
            this.Dispose();
        }
        #endregion

        /// <summary>
        /// Adds an element to be immediately displayed on top of th camera output without 
        /// applying distortion correction.
        /// </summary>
        /// <param name="element">Element which is to be drawn on top of camera.</param>
        /// <remarks>
        ///  This is useful for overlaying text or images on top of the camera output.
        /// </remarks>
        public void AddCameraElement(CameraElement element)
        {
            this.listOfCameraComponents.Add(element);
        }

        #region IDisposable Members
        /// <summary>
        /// Method which destroys all the native camera command objects which are created
        /// when this class constructor is invoked.
        /// </summary>
        public void Dispose()
        {
            if (this.captureDevice != null)
            {
                // Unregisters this receiver first so no frame can arrive in SetFrame after the
                // buffer below has been freed.
                this.captureDevice.RemoveFrameReceiver(this);
                this.captureDevice = null;
            }

            if (this.FrameData != null)
            {
                // FrameData is cleared only when it owns a buffer. Frames produced by distortion
                // correction are released the same way.
                if (this.FrameData.Buffer != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.FrameData.Buffer);
                    this.FrameData.Buffer = System.IntPtr.Zero;
                    this.FrameData.BufferSize = 0;
                    this.FrameData = null;
                }
            }

            GC.SuppressFinalize(this);
        }
        #endregion

        #region ICamera implementation
        /// <summary>
        /// Gets a value indicating whether the camera is capturing frames currently or not.
        /// </summary>
        bool ICamera.IsPlaying
        {
            get
            {
                return this.captureStatus == MCaptureStatus.Playing;
            }
        }

        /// <summary>
        /// Caputures a frame from the camera.
        /// </summary>
        /// <param name="frameBuffer">Snapshot of frame buffer being streamed.</param>
        void ICamera.OnFrameArrive(VideoFrameData frameBuffer)
        {
            this.SetFrame(frameBuffer);
        }
        #endregion
    }
}
