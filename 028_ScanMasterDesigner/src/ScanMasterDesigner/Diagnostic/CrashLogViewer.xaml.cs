/*
 * Crash report window that binds to itself and offers three actions. The second constructor stores
 * the list of saved file paths, and SavedFilesExist derives a flag from that list for the
 * bindings. The caller must set SavingPath before OpenLocation_Click can do anything: that handler
 * starts a process with an argument built from the path. RestartApplication_Click starts this
 * executable again, passing the current process id. Both handlers close the window only after a
 * successful start, so a failed start leaves it open and the exception goes to CBL.
 */
namespace ScanMasterDesigner.Diagnostic {
    using A;
    using ScanMaster.Data;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;

    public partial class CrashLogViewer : Window {
        private string savingPath;

        private Collection<string> savedFiles;

        public CrashLogViewer() {
            this.InitializeComponent();
            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;
        }

        public CrashLogViewer(Collection<string> savedFiles)
            : this() {
            this.SavedFiles = savedFiles;
        }

        public string SavingPath {
            get {
                try {
                    return this.savingPath;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }

            set {
                try {
                    this.savingPath = value;
                } catch (Exception ex) {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public Collection<string> SavedFiles {
            get {
                try {
                    return this.savedFiles;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }

            private set {
                try {
                    this.savedFiles = value;
                } catch (Exception ex) {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// A null list skips the count check and returns the flag from DAL.A(5528). Otherwise the
        /// count is compared against DAL.A(5520) to choose between DAL.A(5524) and DAL.A(5528).
        /// </summary>
        public bool SavedFilesExist {
            get {
                try {
                    if (SavedFiles != null)
                    {
                        if (SavedFiles.Count > DAL.A(5520))
                        {
                            return DAL.A(5524) != 0;
                        }
                    }

                    return DAL.A(5528) != 0;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }

        public Uri ApplicationIconUri {
            get {
                try {
                    return BrandSpecificData.ApplicationIcon;
                } catch (Exception ex) {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        
        private void OpenLocation_Click(object sender, RoutedEventArgs e) {
            string arguments = default(string);
            
            try {
                // File.Exists is false for a null, empty or missing path, and then the click does
                // nothing and the window stays open.
                if (!File.Exists(this.SavingPath)) {
                    return;
                }
                
                // The argument is the CAL.A(21833) string followed directly by the path, with no
                // separator added here.
                arguments = CAL.A(21833) + this.SavingPath;
                Process.Start(CAL.A(21852), arguments);
                this.Close();
            } catch (Exception ex) {
                CBL.E(ex, this, sender, (object)e, arguments);
                throw;
            }
        }
        
        private void CloseProgram_Click(object sender, RoutedEventArgs e) {
            try {
                this.Close();
            } catch (Exception ex) {
                CBL.B(ex, this, sender, (object)e);
                throw;
            }
        }
        
        private void RestartApplication_Click(object sender, RoutedEventArgs e) {
            int num = default(int);
            
            try {
                string executablePath = System.Windows.Forms.Application.ExecutablePath;
                string arg = CAL.A(4265);
                // The id is appended to the CAL.A(4265) string as decimal digits, so id 4120
                // yields that string followed by "4120".
                num = Process.GetCurrentProcess().Id;
                Process.Start(executablePath, arg + num.ToString());
                this.Close();
            } catch (Exception ex) {
                CBL.E(ex, this, sender, (object)e, num);
                throw;
            }
        }
    }
}
