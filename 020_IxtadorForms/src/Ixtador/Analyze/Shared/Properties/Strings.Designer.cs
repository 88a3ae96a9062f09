namespace Ixtador.Analyze.Shared.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixtador.Analyze.Shared.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to calibrate image. Consecutive camera frames can not be acquired..
        /// </summary>
        internal static string CalibrateImageError1
        {
            get
            {
                return ResourceManager.GetString("CalibrateImageError1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to calibrate image. Calibration factors are exceeding threshold.&lt;br /&gt;Please check calibration circle dimensions and try again..
        /// </summary>
        internal static string CalibrateImageError2
        {
            get
            {
                return ResourceManager.GetString("CalibrateImageError2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Camera open error. ErrorCode: 
        /// </summary>
        internal static string CameraOpenErrorMessage
        {
            get
            {
                return ResourceManager.GetString("CameraOpenErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to correct live image from camera..
        /// </summary>
        internal static string CorrectImageError
        {
            get
            {
                return ResourceManager.GetString("CorrectImageError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find the camera..
        /// </summary>
        internal static string CouldNotFindTheCameraMessage
        {
            get
            {
                return ResourceManager.GetString("CouldNotFindTheCameraMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error in acquiring image from video source. Check the device resolution setting and framerate..
        /// </summary>
        internal static string DirectShowError
        {
            get
            {
                return ResourceManager.GetString("DirectShowError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get the Device Lists..
        /// </summary>
        internal static string DSDeviceError1
        {
            get
            {
                return ResourceManager.GetString("DSDeviceError1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter decimal value.
        /// </summary>
        internal static string EnterDecimalValueMsg
        {
            get
            {
                return ResourceManager.GetString("EnterDecimalValueMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter integer value.
        /// </summary>
        internal static string EnterIntegerValueMsg
        {
            get
            {
                return ResourceManager.GetString("EnterIntegerValueMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This file type is not supported..
        /// </summary>
        internal static string FileTypeNotSupported
        {
            get
            {
                return ResourceManager.GetString("FileTypeNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to select rectangle area..
        /// </summary>
        internal static string FindRectAreaError1
        {
            get
            {
                return ResourceManager.GetString("FindRectAreaError1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get framerate array..
        /// </summary>
        internal static string FrameRateError1
        {
            get
            {
                return ResourceManager.GetString("FrameRateError1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get frame rate group object..
        /// </summary>
        internal static string FrameRateError2
        {
            get
            {
                return ResourceManager.GetString("FrameRateError2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get frame rate object..
        /// </summary>
        internal static string FrameRateError3
        {
            get
            {
                return ResourceManager.GetString("FrameRateError3", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to set framerate after intializing graph..
        /// </summary>
        internal static string FrameRateError4
        {
            get
            {
                return ResourceManager.GetString("FrameRateError4", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get current framerate..
        /// </summary>
        internal static string FrameRateError5
        {
            get
            {
                return ResourceManager.GetString("FrameRateError5", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to set framerate before initializing graph..
        /// </summary>
        internal static string FrameRateError6
        {
            get
            {
                return ResourceManager.GetString("FrameRateError6", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Negative values are not allowed.
        /// </summary>
        internal static string NegativeValuesAreNotAllowedMsg
        {
            get
            {
                return ResourceManager.GetString("NegativeValuesAreNotAllowedMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Open image file.
        /// </summary>
        internal static string OpenImageFile
        {
            get
            {
                return ResourceManager.GetString("OpenImageFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to setup graph. Check the Resolution with camera&apos;s max/min value..
        /// </summary>
        internal static string SetupGraphError1
        {
            get
            {
                return ResourceManager.GetString("SetupGraphError1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value cannot be empty.
        /// </summary>
        internal static string ValueCannotBeEmptyMsg
        {
            get
            {
                return ResourceManager.GetString("ValueCannotBeEmptyMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value cannot be zero.
        /// </summary>
        internal static string ValueCannotBeZeroMsg
        {
            get
            {
                return ResourceManager.GetString("ValueCannotBeZeroMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greater than or equal to {0} and, less than and equal to {1}.
        /// </summary>
        internal static string ValueGreaterThanEqualMinAndLessThanEqualMax
        {
            get
            {
                return ResourceManager.GetString("ValueGreaterThanEqualMinAndLessThanEqualMax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greater than or equal to {0} and, less than {1}.
        /// </summary>
        internal static string ValueGreaterThanEqualMinAndLessThanMax
        {
            get
            {
                return ResourceManager.GetString("ValueGreaterThanEqualMinAndLessThanMax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greater than {0} and, less than and equal to {1}.
        /// </summary>
        internal static string ValueGreaterThanMinAndLessThanEqualMax
        {
            get
            {
                return ResourceManager.GetString("ValueGreaterThanMinAndLessThanEqualMax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greater than {0} and, less than {1}.
        /// </summary>
        internal static string ValueGreaterThanMinAndLessThanMax
        {
            get
            {
                return ResourceManager.GetString("ValueGreaterThanMinAndLessThanMax", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} should be less than.
        /// </summary>
        internal static string ValueLessThan
        {
            get
            {
                return ResourceManager.GetString("ValueLessThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} should be less than or equal.
        /// </summary>
        internal static string ValueLessThanOrEqual
        {
            get
            {
                return ResourceManager.GetString("ValueLessThanOrEqual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to value not within the range, Minimum: 0 Maximum: 1.
        /// </summary>
        internal static string ValueNotWithinRangeMinimum0Maximum1Msg
        {
            get
            {
                return ResourceManager.GetString("ValueNotWithinRangeMinimum0Maximum1Msg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greater than or equal to.
        /// </summary>
        internal static string ValueShouldBeGeaterThanOrEqual
        {
            get
            {
                return ResourceManager.GetString("ValueShouldBeGeaterThanOrEqual", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value should be greaterthan.
        /// </summary>
        internal static string ValueShouldBeGreaterThan
        {
            get
            {
                return ResourceManager.GetString("ValueShouldBeGreaterThan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to acquire frame from camera..
        /// </summary>
        internal static string VideoCapture1
        {
            get
            {
                return ResourceManager.GetString("VideoCapture1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XML Error.
        /// </summary>
        internal static string XmlError
        {
            get
            {
                return ResourceManager.GetString("XmlError", resourceCulture);
            }
        }
    }
}
