/*
 * Keeps one shared registry of camera sources (CameraDevice, aliased CameraSource) and hands out
 * CameraElement objects to owners. The open methods look a source up by exact name and create one
 * only when none is found, whether from explicit settings, from the name alone or from a
 * calibration XML file. Each open call then registers the owner on the source through
 * AddCameraElement. DisposeCameraElement removes an element and drops the source once no elements
 * remain. The Change and Update methods copy a source's current settings, replace the one being
 * changed and rebuild the source through UpdateCamera. The start, stop and dispose methods act on
 * every registered source at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Ixtador.Forms.Cad.CustomShape.Camera;
using CameraSource = Ixtador.Forms.CustomShapes.Camera.CameraDevice;

namespace Ixtador.Forms.CustomShapes.Camera
{
    public class CameraManager
    {
        /// <summary>
        /// Registry of live sources. A source is added only after FindCamera finds no match for its
        /// name, and it is removed when it fails to start, when its last element goes, or when all
        /// sources are stopped or disposed.
        /// </summary>
        IList<CameraSource> _CameraElementList;
        static CameraManager _instance;

        CameraManager()
        {
            _CameraElementList = new List<CameraSource>();
        }

        /// <summary>
        /// Created lazily on first access. The constructor is private, so every caller shares this
        /// one registry.
        /// </summary>
        public static CameraManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CameraManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match that returns the first hit, or null when none is
        /// registered.
        /// </summary>
        CameraSource FindCamera(string cameraName)
        {
            return _CameraElementList.Where(elem => elem.CameraName == cameraName).FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the source with the full settings set. It does nothing when the source is null
        /// or the name is blank, which lets callers pass the result of GetOrCreateCamera straight
        /// in.
        /// </summary>
        void UpdateCamera(CameraSource cameraElement, string cameraName, int cameraCapabilityIndex, float frameRate, float lowerLeftPointX, float lowerLeftPointY, float upperRightPointX, float upperRightPointY, bool restartCamera)
        {
            if (cameraElement != null)
            {
                if (!string.IsNullOrWhiteSpace(cameraName))
                {
                    cameraElement.Build(cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, restartCamera);
                }
            }
        }
        /// <summary>
        /// Returns null for a blank name. Otherwise it returns the registered source or a new one
        /// built from the name alone and added to the registry.
        /// </summary>
        private CameraSource GetOrCreateCamera(string cameraName)
        {
            CameraSource cameraElement = null;

            if (!string.IsNullOrWhiteSpace(cameraName))
            {
                cameraElement = FindCamera(cameraName);
                if (cameraElement == null)
                {
                    cameraElement = new CameraSource(cameraName);
                    _CameraElementList.Add(cameraElement);
                }
            }
            return cameraElement;
        }
        /// <summary>
        /// Disposes every source and empties the registry, so later opens create fresh sources.
        /// </summary>
        public void DisposeAllCameras()
        {
            foreach (CameraSource cameraElement in _CameraElementList)
            {
                cameraElement.Dispose();
            }
            _CameraElementList.Clear();
        }
        /// <summary>
        /// Closes every source and also empties the registry, so a following StartAllCameras has
        /// nothing to start.
        /// </summary>
        public void StopAllCameras()
        {
            foreach (CameraSource cameraElement in _CameraElementList)
            {
                cameraElement.CloseCamera();
            }
            _CameraElementList.Clear();
        }
        public void StartAllCameras()
        {
            // Failed sources are collected first and removed afterwards, because removing from a
            // List while a foreach runs over it throws InvalidOperationException.
            List<CameraSource> cameraElementList = new List<CameraSource>();

            foreach (CameraSource cameraElement in _CameraElementList)
            {
                if (!cameraElement.StartCamera())
                {
                    cameraElementList.Add(cameraElement);
                }
            }
            foreach (CameraSource cameraElement in cameraElementList)
            {
                bool isRemoved = _CameraElementList.Remove(cameraElement);
            }
        }
        /// <summary>
        /// An unknown name is ignored. A source that fails to start is dropped from the registry,
        /// so later lookups by its name create a new one.
        /// </summary>
        public void StartCamera(string cameraName)
        {
            CameraSource cameraElement = FindCamera(cameraName);

            if (cameraElement != null)
            {
                if (!cameraElement.StartCamera())
                {
                    bool isRemoved = _CameraElementList.Remove(cameraElement);
                }
            }
        }
        /// <summary>
        /// Returns null for a blank name. An existing source is rebuilt and restarted only when its
        /// current settings differ from the ones passed in, so opening with the same settings again
        /// shares the running camera.
        /// </summary>
        public CameraElement OpenCamera(object owner, string cameraName, int cameraCapabilityIndex, float frameRate, float lowerLeftPointX, float lowerLeftPointY, float upperRightPointX, float upperRightPointY)
        {
            CameraElement alias = null;
            if (!string.IsNullOrWhiteSpace(cameraName))
            {
                CameraSource cameraElement = FindCamera(cameraName);
                if (cameraElement != null)
                {
                    if (!cameraElement.IsCurrentSizeAndCameraType(cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY))
                    {
                        UpdateCamera(cameraElement, cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, true);
                    }
                }
                else
                {
                    // The new source is built directly with the requested settings, so it needs no
                    // UpdateCamera call.
                    cameraElement = new CameraSource(cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY);
                    _CameraElementList.Add(cameraElement);
                }
                // Every successful open registers the owner as a new element on the source.
                // DisposeCameraElement relies on these to decide when to drop the source.
                alias = cameraElement.AddCameraElement(owner);
            }
            return alias;
        }
        /// <summary>
        /// Opens by name only: an existing source is reused with its settings unchanged, and a new
        /// one is built from the name alone. Returns null for a blank name.
        /// </summary>
        public CameraElement OpenCamera(object owner, string cameraName)
        {
            CameraElement alias = null;
            CameraSource cameraElement = GetOrCreateCamera(cameraName);

            if (cameraElement != null)
            {
                alias = cameraElement.AddCameraElement(owner);
            }
            return alias;
        }
        /// <summary>
        /// Reads the camera name and capture settings from a calibration file. The name is the only
        /// value used afterward.
        /// </summary>
        public CameraElement OpenCameraWithCalibrationData(object owner, string calibrationFileName)
        {
            string cameraName = string.Empty;
            CameraElement alias = null;

            try
            {
                VideoFormatInfo videoFormatInfo;
                float frameRate;
                int cameraCapabilityIndex;
                int formatIndex;
                IList<Point> calibrationPoints = ImageCalibration.ReadFromXmlFile(calibrationFileName, out cameraName, out videoFormatInfo, out frameRate, out cameraCapabilityIndex, out formatIndex);
            }
            catch (CameraCalibrationException ex)
            {
                MessageBoxOptions options;
                // Message box options follow the current UI culture, so right-to-left cultures get
                // right-to-left reading and right alignment.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
                }
                else
                {
                    options = 0;
                }

                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
            }
            // When the read produced no non-blank name, nothing is opened and null is returned.
            if (!string.IsNullOrWhiteSpace(cameraName))
            {
                CameraSource cameraElement = FindCamera(cameraName);

                // A source already registered under this name is reused as it is. The file is
                // loaded again and handed to the constructor only when a new source is needed, and
                // exceptions from Load reach the caller.
                if (cameraElement == null)
                {
                    XmlDocument configFile;
                    configFile = new XmlDocument();
                    configFile.Load(calibrationFileName);
                    cameraElement = new CameraSource(configFile);
                    if (cameraElement != null)
                    {
                        _CameraElementList.Add(cameraElement);
                    }
                }
                alias = cameraElement.AddCameraElement(owner);
            }
            return alias;
        }
        /// <summary>
        /// Matches the source by reference against the element's CameraDevice, removes that
        /// element, and drops the source from the registry once it has no elements left.
        /// </summary>
        public void DisposeCameraElement(CameraElement camera)
        {
            CameraSource cameraElement = _CameraElementList.Where((CameraSource elem) => elem == camera.CameraDevice).FirstOrDefault();
            if (cameraElement != null)
            {
                CameraElement alias = cameraElement.CameraElements.Where(cam => cam == camera).FirstOrDefault();
                if (alias != null)
                {
                    cameraElement.RemoveCameraElement(alias);
                }
                if (cameraElement.CameraElements.Count == 0)
                {
                    bool isRemoved = _CameraElementList.Remove(cameraElement);
                }
            }
        }
        /// <summary>
        /// Returns false when either the element or its Camera is null. Otherwise it reports the
        /// camera's own flag.
        /// </summary>
        public bool CameraInitializedSuccessfully(CameraElement camera)
        {
            if (camera != null)
            {
                if (camera.Camera != null)
                {
                    return camera.Camera.CameraInitializedSuccessfully;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds only when the boundary differs from the current one, keeping name, capability
        /// index and frame rate. Passing the current corners leaves the camera untouched.
        /// </summary>
        public void UpdateCameraViewBoundary(CameraElement camera, float lowerLeftPointX, float lowerLeftPointY, float upperRightPointX, float upperRightPointY, bool restartCamera)
        {
            CameraSource cameraElement = camera.CameraDevice;
            if (!cameraElement.IsCurrentSize(lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY))
            {
                string cameraName = cameraElement.CameraName;
                int cameraCapabilityIndex = cameraElement.CameraCapabilityIndex;
                float frameRate = cameraElement.FrameRate;

                UpdateCamera(cameraElement, cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, restartCamera);
            }
        }

        /// <summary>
        /// Keeps every other current setting and replaces only the capability index. For example,
        /// changing index 0 to 2 rebuilds the camera, while asking for 0 again does nothing.
        /// </summary>
        public void ChangeCameraCapabilityIndex(CameraElement camera, int cameraCapabilityIndex, bool restartCamera)
        {
            CameraSource cameraElement = camera.CameraDevice;
            if (cameraElement.CameraCapabilityIndex != cameraCapabilityIndex)
            {
                string cameraName = cameraElement.CameraName;
                float lowerLeftPointX = cameraElement.LowerLeftPointX;
                float lowerLeftPointY = cameraElement.LowerLeftPointY;
                float upperRightPointX = cameraElement.UpperRightPointX;
                float upperRightPointY = cameraElement.UpperRightPointY;
                float frameRate = cameraElement.FrameRate;

                UpdateCamera(cameraElement, cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, restartCamera);
            }
        }

        /// <summary>
        /// Same pattern for frame rate. With a current rate of 30, asking for 30 does nothing,
        /// while 15 rebuilds the camera with 15 and the existing boundary and capability index.
        /// </summary>
        public void ChangeCameraFrameRate(CameraElement camera, float frameRate, bool restartCamera)
        {
            CameraSource cameraElement = camera.CameraDevice;
            if (cameraElement.FrameRate != frameRate)
            {
                string cameraName = cameraElement.CameraName;
                int cameraCapabilityIndex = cameraElement.CameraCapabilityIndex;
                float lowerLeftPointX = cameraElement.LowerLeftPointX;
                float lowerLeftPointY = cameraElement.LowerLeftPointY;
                float upperRightPointX = cameraElement.UpperRightPointX;
                float upperRightPointY = cameraElement.UpperRightPointY;

                UpdateCamera(cameraElement, cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, restartCamera);
            }
        }

        /// <summary>
        /// Renames the source only when the new name is non-blank and different. It does not
        /// rebuild or restart the camera.
        /// </summary>
        public void ChangeCameraName(CameraElement camera, string cameraName)
        {
            if (camera != null)
            {
                CameraSource cameraElement = camera.CameraDevice;

                if (cameraElement.CameraName != cameraName && !string.IsNullOrWhiteSpace(cameraName))
                {
                    cameraElement.CameraName = cameraName;
                }
            }
        }
        /// <summary>
        /// Creates a source by name if needed and then applies all settings through UpdateCamera. A
        /// blank name yields a null source, so nothing happens.
        /// </summary>
        public void UpdateCameraProperties(string cameraName, int cameraCapabilityIndex, float frameRate, float lowerLeftPointX, float lowerLeftPointY, float upperRightPointX, float upperRightPointY, bool restartCamera)
        {
            CameraSource cameraElement = GetOrCreateCamera(cameraName);

            UpdateCamera(cameraElement, cameraName, cameraCapabilityIndex, frameRate, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY, restartCamera);
        }

        /// <summary>
        /// Returns a new empty list when the device query reports failure, so callers can enumerate
        /// the result directly.
        /// </summary>
        public static IList<DSDevice> GetAvailableCameras()
        {
            List<DSDevice> result;
            if (IxtadorDotNet.Forms.CameraCaptureDevice.GetAvailableCaptureDevices(FilterCategory.VideoInputDevice, out result))
            {
                return result;
            }
            else
            {
                return new List<DSDevice>();
            }
        }

        /// <summary>
        /// Queries the device list again on every call and compares names exactly. It is false for
        /// a null element, a null device or an empty name.
        /// </summary>
        public static bool IsCameraAvailable(CameraElement camera)
        {
            bool result = false;
            if (camera != null)
            {
                if (camera.CameraDevice != null)
                {
                    string cameraName = camera.CameraDevice.CameraName;
                    if (!string.IsNullOrEmpty(cameraName))
                    {
                        result = GetAvailableCameras().Where((DSDevice device) => device.Name == cameraName).Count() > 0;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same check by name alone: an empty or null name gives false without querying devices.
        /// </summary>
        public static bool IsCameraAvailable(string cameraName)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(cameraName))
            {
                result = GetAvailableCameras().Where((DSDevice device) => device.Name == cameraName).Count() > 0;
            }
            return result;
        }
    }
}
