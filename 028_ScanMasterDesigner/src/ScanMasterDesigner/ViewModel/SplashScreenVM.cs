namespace ScanMasterDesigner.ViewModel {
    using A;
    using ScanMaster.Data;
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows;

    public class SplashScreenVM {
        public SplashScreenVM() {
        }

        public string Version {
            get {
                object[] customAttributes = default(object[]);
                System.Version version = default(System.Version);
                
                try {
                    // The inherit flag comes from DAL.A(5468), and the attribute index used below
                    // comes from DAL.A(5472).
                    customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), DAL.A(5468) != 0);
                    if (customAttributes.Length != 0) {
                        version = new System.Version(((AssemblyFileVersionAttribute)customAttributes[DAL.A(5472)]).Version);
                        return string.Format(
                            System.Globalization.CultureInfo.CurrentCulture, 
                            LocalizingResources.DynamicUIData_General_VersionLabel, 
                            new object[] {
                                version.Major,
                                version.Minor,
                                version.Build
                            });
                    } else {
                        return CAL.A(21818);
                    }
                } catch (Exception ex) {
                    CBL.B(ex, (object)this, (object)customAttributes, (object)version);
                    throw;
                }
            }
        }

        public string AllRightsReservedNotice {
            get {
                try {
                    return BrandSpecificData.AllRightsReservedNotice;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read from BrandSpecificData on each access; nothing is cached here.
        /// </summary>
        public Uri SplashScreenImageUri {
            get {
                try {
                    return BrandSpecificData.SplashScreenImage;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
    }
}
