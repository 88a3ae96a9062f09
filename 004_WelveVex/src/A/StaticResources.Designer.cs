namespace A
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

    internal class StaticResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]

        internal StaticResources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = JNE.A(XME.A(1), KNE.A(LNE.A(typeof(StaticResources).TypeHandle)));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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
        ///   Looks up a localized string similar to End of execution in Operation &quot;{0}&quot;.
        /// </summary>
        internal static string EndOrdering
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(12), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fail to find {0} of type {1} in {2}.
        /// </summary>
        internal static string Error_Reflector_FailToFind0OfType1In2
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(35), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to cutterCompensationWidth should be within -1000 and 1000..
        /// </summary>
        internal static string ErrorMsg_CircleShape_CutterCompensationWidthInvalid
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(110), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Font file ({0}) could nor be found in the directory{1}.
        /// </summary>
        internal static string ErrorMsg_General_CouldNotFindFontFile
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(213), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Font name cannot be null..
        /// </summary>
        internal static string ErrorMsg_General_DynamicArcTextShapeFontNameCannotBeNull
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(288), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Font name cannot be null..
        /// </summary>
        internal static string ErrorMsg_General_DynamicTextShapeFontNameCannotBeNull
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(401), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activation Failed : {0}.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_ActivationFailed
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(508), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Could not find any connected devices..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_CouldNotFindAnyConnectedDevice
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(587), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License file (.lic) could not be found in the directory{0} .
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_CouldNotFindLicenseFile
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(694), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Evaluation License Expired :Days Evaluation Period has been ended..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_DaysEvaluationPeriodHasBeenEnded
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(787), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dongle is not available.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_DongleIsNotAvailable
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(898), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Evaluation License Found : Evaluation will expire in {0} Days .
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_EvaluationLicenseFoundEvaluationWillExpireIn0Days
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(985), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exceeded Maximum Activation count. Try to return some other machine.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_ExceedMaxActivation
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1131), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed loading dongle driver..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_FailedLoadingDongleDriver
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1216), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to get device connection status: {0}.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_FailedToGetDeviceConnectionStatus
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1313), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CorelDRAW Feature not enabled. Enable CorelDRAW SMAPI Assisting Application Feature in Setting Dialog..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_FeatureNotEnabled
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1426), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generic error occurred :{0}.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_GenericErrorOccurred
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1507), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid License File Found..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_InvalidLicenseFile
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1594), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Error Occured: {0}.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_LicenseErrorOccured
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1677), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License File is not valid..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_LicenseFileIsNotValid
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1762), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License is not valid for this Machine..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_LicenseIsNotValidForThisMachine
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1851), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to connect to remote server..
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_UnableConnectRemoteServer
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(1960), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown LicenseMode found. Possible Dongle/License file version miss -match.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_UnknownLicenseModeFound
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2057), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Valid License Found : Feature {0}.
        /// </summary>
        internal static string ErrorMsg_LicenseHelper_ValidLicenseFound
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2150), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} cannot be Null.
        /// </summary>
        internal static string ErrorMsg_Reflector_ObjCannotBeNull
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2231), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Bezier nubmer of control points should be 13..
        /// </summary>
        internal static string ErrorMsg_ShapeExploderHelper_NumberOfControlPointsShouldBe13
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2300), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to sweepAngle should be within -2PI to 2PI..
        /// </summary>
        internal static string ErrorMsg_ShapeExploderHelper_SweepAngleShouldBeWithin2PITo2PI
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2421), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of Bezier control points should be 13..
        /// </summary>
        internal static string ExceptionParameter_ShapeExploderHelper_ControlPoints
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2544), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to sweepAngle should be within -2PI to 2PI..
        /// </summary>
        internal static string ExecptionParameter_ShapeExploderHelper_SweepAngle
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2649), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Evaluation License Expired Days Evaluation Period has been ended..
        /// </summary>
        internal static string LicenseManager_LicenseValid
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2748), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reverse Marking Direction.
        /// </summary>
        internal static string ReverseMarkingDirection
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2803), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start Marking from Here.
        /// </summary>
        internal static string StartMarkingFromHere
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2850), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shapes.
        /// </summary>
        internal static string TreeExplorer_ShapeListName
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2891), resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shapes.
        /// </summary>
        internal static string TreeExplorer_ShapeListTreeNode
        {
            get
            {
                return MNE.A(NNE.A(), XME.A(2944), resourceCulture);
            }
        }
    }
}
