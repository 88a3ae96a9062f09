/*
 * View model for the about window, exposing a version text, the brand notice and image, and two
 * commands that close the window it was given. Version reads the executing assembly's
 * AssemblyFileVersionAttribute and formats all four version parts with the current UI culture.
 * When the attribute is absent, it falls back to the CAL.A(21818) string. Both commands are
 * created afresh on every property read and run the same close action.
 */
namespace ScanMasterDesigner.ViewModel {
    using A;
    using ScanMaster.Data;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.View;
    using System;
    using System.Reflection;
    using System.Threading;
    using System.Windows;

    public class AboutScreenVM {
        /// <summary>
        /// The view closed by both commands; if it is null, OnMouseDown and OnKeyDown throw on
        /// Close.
        /// </summary>
        private AboutScreenView aboutScreenView;

        public AboutScreenVM(AboutScreenView aboutScreenView) {
            this.aboutScreenView = aboutScreenView;
        }

        public string Version {
            get {
                object[] customAttributes = default(object[]);
                System.Version version = default(System.Version);
                
                try {
                    // The inherit flag passed to GetCustomAttributes comes from DAL.A(5440).
                    customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), DAL.A(5440) != 0);
                    if (customAttributes.Length != 0) {
                        version = new System.Version(((AssemblyFileVersionAttribute)customAttributes[DAL.A(5444)]).Version);
                        return string.Format(
                            Thread.CurrentThread.CurrentUICulture, 
                            LocalizingResources.DynamicUIData_AboutDialog_VersionDescription, 
                            new object[] {  
                                version.Major,
                                version.Minor,
                                version.Build,
                                version.Revision
                            });
                    } else {
                        return CAL.A(21818);
                    }
                } catch (Exception ex) {
                    // version is still null here when the failure happened before parsing.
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
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        public Uri AboutScreenImageUri {
            get {
                try {
                    return BrandSpecificData.AboutScreenImage;
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        
        public DelegateCommand MouseDownCommand {
            get {
                try {
                    // A new DelegateCommand is built on each get, so two reads of the property
                    // return different instances.
                    return new DelegateCommand(this.OnMouseDown);
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        
        private void OnMouseDown() {
            try {
                this.aboutScreenView.Close();
            } catch (Exception ex) {
                CBL.A(ex, this);
                throw;
            }
        }

        public DelegateCommand KeyDownCommand {
            get {
                try {
                    return new DelegateCommand(this.OnKeyDown);
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }
        
        private void OnKeyDown() {
            try {
                this.aboutScreenView.Close();
            } catch (Exception ex) {
                CBL.A(ex, this);
                throw;
            }
        }
    }
}
