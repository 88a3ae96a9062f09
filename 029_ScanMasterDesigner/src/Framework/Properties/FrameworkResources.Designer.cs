namespace ScanMasterDesigner.Framework.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class FrameworkResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FrameworkResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("ScanMasterDesigner.Framework.Properties.FrameworkResources", typeof(FrameworkResources).Assembly);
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

        internal static string CpuIdName
        {
            get
            {
                return ResourceManager.GetString("CpuIdName", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_CorruptedDemoVersionConfigFile
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_CorruptedDemoVersionConfigFile", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_CorruptedLicenseMappingFile
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_CorruptedLicenseMappingFile", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_DemoVersionExpired
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_DemoVersionExpired", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_DongleNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_DongleNotFound", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_FeatureNotLicensed
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_FeatureNotLicensed", resourceCulture);
            }
        }

        internal static string ErrorMsg_FeatureManager_LicenseMappingNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_FeatureManager_LicenseMappingNotFound", resourceCulture);
            }
        }

        internal static string ErrorMsg_LicenseRequester_LicenseFileNotFound
        {
            get
            {
                return ResourceManager.GetString("ErrorMsg_LicenseRequester_LicenseFileNotFound", resourceCulture);
            }
        }

        internal static string HaspGetInfoFormat
        {
            get
            {
                return ResourceManager.GetString("HaspGetInfoFormat", resourceCulture);
            }
        }

        internal static string HaspMethod_GetSessionInfo
        {
            get
            {
                return ResourceManager.GetString("HaspMethod_GetSessionInfo", resourceCulture);
            }
        }

        internal static string PublicKey
        {
            get
            {
                return ResourceManager.GetString("PublicKey", resourceCulture);
            }
        }

        internal static string ScanMasterDesignerFeatureMatrixXmlFileName
        {
            get
            {
                return ResourceManager.GetString("ScanMasterDesignerFeatureMatrixXmlFileName", resourceCulture);
            }
        }

        internal static string ScanMasterDesignerUserLicensePathName
        {
            get
            {
                return ResourceManager.GetString("ScanMasterDesignerUserLicensePathName", resourceCulture);
            }
        }

        internal static string UserLicenseFilter
        {
            get
            {
                return ResourceManager.GetString("UserLicenseFilter", resourceCulture);
            }
        }

        internal static string UserLicenseFilterName
        {
            get
            {
                return ResourceManager.GetString("UserLicenseFilterName", resourceCulture);
            }
        }
    }
}
