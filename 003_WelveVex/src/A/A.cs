namespace A
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0"), DebuggerNonUserCode]
    internal class A
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal A()
        {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                try
                {
                    if (object.ReferenceEquals(A.resourceMan, (object)null))
                    {
                        ResourceManager resourceMan = new ResourceManager(QI.A(1), typeof(A).Assembly);
                        A.resourceMan = resourceMan;
                    }
                    return A.resourceMan;
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                try
                {
                    return A.resourceCulture;
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    A.resourceCulture = value;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, (object)value);
                    throw;
                }
            }
        }

        internal static string EndOrdering
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(8), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string Error_Reflector_FailToFind0OfType1In2
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(31), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_CircleShape_CutterCompensationWidthInvalid
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(106), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_CouldNotFindFontFile
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(209), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_DynamicArcTextShapeFontNameCannotBeNull
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(284), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_General_DynamicTextShapeFontNameCannotBeNull
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(397), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_ActivationFailed
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(504), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_CouldNotFindAnyConnectedDevice
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(583), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_CouldNotFindLicenseFile
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(690), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_DaysEvaluationPeriodHasBeenEnded
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(783), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_DongleIsNotAvailable
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(894), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_EvaluationLicenseFoundEvaluationWillExpireIn0Days
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(981), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_ExceedMaxActivation
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1127), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_FailedLoadingDongleDriver
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1212), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_FailedToGetDeviceConnectionStatus
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1309), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_FeatureNotEnabled
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1422), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_GenericErrorOccurred
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1503), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_InvalidLicenseFile
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1590), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_LicenseErrorOccured
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1673), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_LicenseFileIsNotValid
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1758), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_LicenseIsNotValidForThisMachine
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1847), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_UnknownLicenseModeFound
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(1956), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_LicenseHelper_ValidLicenseFound
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2049), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_Reflector_ObjCannotBeNull
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2130), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_ShapeExploderHelper_NumberOfControlPointsShouldBe13
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2199), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ErrorMsg_ShapeExploderHelper_SweepAngleShouldBeWithin2PITo2PI
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2320), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ExceptionParameter_ShapeExploderHelper_ControlPoints
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2443), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ExecptionParameter_ShapeExploderHelper_SweepAngle
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2548), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string LicenseManager_LicenseValid
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2647), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string ReverseMarkingDirection
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2702), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string StartMarkingFromHere
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2749), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string TreeExplorer_ShapeListName
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2790), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }

        internal static string TreeExplorer_ShapeListTreeNode
        {
            get
            {
                try
                {
                    return YJ.A(ZJ.A(), QI.A(2843), A.resourceCulture);
                }
                catch (Exception ex)
                {
                    QJ.C(ex);
                    throw;
                }
            }
        }
    }
}
