/*
 * Edits the tiling post-process preferences: two flags and four script file paths, each path
 * paired with an error string. The constructor copies the current values out of the preference's
 * PostPrcessData through the property setters, so each path's error text is already computed when
 * the view first binds. CommitValues writes the six values back to that same object. Every value
 * is kept in the base class store instead of in fields. The four browse commands all go through
 * BrowseScriptFile, which shows a file dialog, checks the chosen file with ValidateScriptFile and
 * hands back a path only when it passes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using ScanMaster.Data.Automation.Tiling;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace A {
    /// <summary>
    /// Every accessor and method in this class catches any exception, passes it with its context to
    /// a CBL call and rethrows it with a bare throw, which keeps the original stack trace; the
    /// catch blocks change no state of their own.
    /// </summary>
    internal class TilingPostProcessViewModel :
        PropertyStoreViewModelBase {
        /// <summary>
        /// Supplies ApplicationPreference.TilingPreferences.PostPrcessData, which LoadValues reads
        /// and CommitValues writes; it is assigned only in the constructor.
        /// </summary>
        private IApplicationService applicationService;

        public TilingPostProcessViewModel(
            IApplicationService applicationService) {
            this.applicationService = applicationService;
            // Runs after the service field is set because it reads through it; since it assigns
            // through the setters, the path error strings are filled in on load as well.
            LoadValues();
        }

        public bool ReApplyHatchForClosedShapes {
            get {
                try {
                    // The lambda picks which stored value to read; the getter and the setter pass
                    // the same expression, so they share one entry.
                    return base.GetFromStore<bool>((() => ReApplyHatchForClosedShapes));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set {
                try {
                    base.SetToStore<bool>((() => ReApplyHatchForClosedShapes), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool AutoGenerateTilingNCellFunctions {
            get {
                try {
                    return base.GetFromStore<bool>((() => AutoGenerateTilingNCellFunctions));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
            set {
                try {
                    base.SetToStore<bool>((() => AutoGenerateTilingNCellFunctions), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PreTileScriptFilePath {
            get {
                try {
                    return base.GetFromStore<string>((() => PreTileScriptFilePath));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    // The error text is recomputed only when SetToStore returns true; otherwise
                    // PreTileScriptFilePathError keeps its last value. The other three path
                    // setters follow the same pattern for their own error properties.
                    if (base.SetToStore<string>((() => PreTileScriptFilePath), value))
                        PreTileScriptFilePathError = GetScriptFileError(value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Empty text means the path is acceptable. In this class it is assigned only by the
        /// PreTileScriptFilePath setter.
        /// </summary>
        public string PreTileScriptFilePathError {
            get {
                try {
                    return base.GetFromStore<string>((() => PreTileScriptFilePathError));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    base.SetToStore<string>((() => PreTileScriptFilePathError), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns empty text for a null or empty path, so leaving a path blank raises no error,
        /// and the localized not-found message when File.Exists is false: "" gives "", and a path
        /// to a deleted file gives the message. Only existence is checked here, not content.
        /// </summary>
        private static string GetScriptFileError(string value) {
            try {
                if (string.IsNullOrEmpty(value))
                    return string.Empty;

                if (!File.Exists(value))
                    return LocalizingResources.ErrorMsg_FileCouldNotFound;

                return string.Empty;
            } catch (Exception ex) {
                CBL.A(ex, value);
                throw;
            }
        }

        public string PostTileScriptFilePath {
            get {
                try {
                    return base.GetFromStore<string>((() => PostTileScriptFilePath));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    if (base.SetToStore<string>((() => PostTileScriptFilePath), value))
                        PostTileScriptFilePathError = GetScriptFileError(value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PostTileScriptFilePathError {
            get {
                try {
                    return base.GetFromStore<string>((() => PostTileScriptFilePathError));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    base.SetToStore<string>((() => PostTileScriptFilePathError), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PreCellScriptFilePath {
            get {
                try {
                    return base.GetFromStore<string>((() => PreCellScriptFilePath));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    if (base.SetToStore<string>((() => PreCellScriptFilePath), value))
                        PreCellScriptFilePathError = GetScriptFileError(value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PreCellScriptFilePathError {
            get {
                try {
                    return base.GetFromStore<string>((() => PreCellScriptFilePathError));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    base.SetToStore<string>((() => PreCellScriptFilePathError), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PostCellScriptFilePath {
            get {
                try {
                    return base.GetFromStore<string>((() => PostCellScriptFilePath));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    if (base.SetToStore<string>((() => PostCellScriptFilePath), value))
                        PostCellScriptFilePathError = GetScriptFileError(value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string PostCellScriptFilePathError {
            get {
                try {
                    return base.GetFromStore<string>((() => PostCellScriptFilePathError));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }

            set {
                try {
                    base.SetToStore<string>((() => PostCellScriptFilePathError), value);
                } catch (Exception ex) {
                    CBL.D(ex, this, value);
                    throw;
                }
            }
        }

        public DelegateCommand PreTileScriptBrowseCommand {
            get {
                try {
                    // Each read of this property builds a new DelegateCommand around
                    // BrowseCommand_Execute; no command object is kept.
                    return new DelegateCommand(new Action(BrowseCommand_Execute));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand PostTileScriptBrowseCommand {
            get {
                try {
                    return new DelegateCommand(new Action(BrowseCommandPostTile_Execute));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand PreCellScriptBrowseCommand {
            get {
                try {
                    return new DelegateCommand(new Action(BrowseCommandPreCell_Execute));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand PostCellScriptBrowseCommand {
            get {
                try {
                    return new DelegateCommand(new Action(BrowseCommandPostCell_Execute));
                } catch (Exception ex) {
                    CBL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the chosen file path, or an empty string when the dialog is cancelled or the
        /// file fails ValidateScriptFile. The browse handlers rely on that empty string to leave
        /// their path unchanged. A rejected file also shows an error message box before the empty
        /// string is returned.
        /// </summary>
        public string BrowseScriptFile() {
            string route = null;
            OpenFileDialog browseDialog = null;
            bool? dialogResult = null;
            try {
                route = string.Empty;
                browseDialog = new OpenFileDialog();
                browseDialog.Filter = LocalizingResources.ProjectScriptsPreference_LaserScanScriptFilter;
                // RestoreDirectory makes the dialog put the process's current directory back after
                // it closes, so browsing does not change how relative paths resolve elsewhere.
                browseDialog.RestoreDirectory = true;
                dialogResult = browseDialog.ShowDialog();
                // ShowDialog returns a nullable bool; only true, meaning the user confirmed a
                // file, leads on to validation.
                if (dialogResult.Value) {
                    if (ValidateScriptFile(browseDialog.FileName))
                        route = browseDialog.FileName;
                    else
                        MessageBoxUtil.ShowError(LocalizingResources.ErrorMsg_NotAValidScriptFile);
                }

                return route;
            } catch (Exception ex) {
                CBL.E(ex, this, route, browseDialog, dialogResult);
                throw;
            }
        }

        /// <summary>
        /// Accepts a file when its whole text can be read and then written out as the inner text of
        /// a single XML element. An IOException while reading returns false at once. An
        /// ArgumentException while writing, which XmlWriter raises for characters XML cannot hold,
        /// also gives false. Any other exception, such as UnauthorizedAccessException from the
        /// read, goes to CBL.E and is rethrown instead of returning false.
        /// </summary>
        private static bool ValidateScriptFile(string route) {
            var isValid = false;
            var text = string.Empty;
            XmlDocument xmlDocument = null;
            StringWriter stringWriter = null;
            XmlWriterSettings xmlWriterSettings = null;
            XmlWriter xmlWriter = null;
            XmlElement xmlElement = null;
            try {
                // Starts as true, so only the ArgumentException branch below can turn it false.
                isValid = true;

                try {
                    text = File.ReadAllText(route);
                } catch (IOException) {
                    return false;
                }

                xmlDocument = new XmlDocument();
                // The XML is written into an in-memory StringWriter and then dropped; only whether
                // writing throws matters.
                stringWriter = new StringWriter(CultureInfo.InvariantCulture);
                xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);
                try {
                    xmlElement = xmlDocument.CreateElement(CAL.A(29468));
                    xmlElement.InnerText = text;
                    xmlDocument.AppendChild(xmlElement);
                    xmlDocument.WriteTo(xmlWriter);
                } catch (ArgumentException) {
                    isValid = false;
                } finally {
                    xmlWriter.Close();
                    stringWriter.Close();
                }

                return isValid;
            } catch (Exception ex) {
                CBL.E(ex, route, isValid, text, xmlDocument, stringWriter, xmlWriterSettings, xmlWriter, false, xmlElement);
                throw;
            }
        }

        /// <summary>
        /// Copies the stored preferences into the view model's store through the property setters,
        /// so each script path also gets its error text from the file system at load time.
        /// </summary>
        private void LoadValues() {
            TilingPostProcessData tilingPostProcessData = null;
            try {
                tilingPostProcessData = applicationService.ApplicationPreference.TilingPreferences.PostPrcessData;
                ReApplyHatchForClosedShapes = tilingPostProcessData.ReApplyHatchForClosedShapes;
                PreTileScriptFilePath = tilingPostProcessData.PreTileScriptFilePath;
                PostTileScriptFilePath = tilingPostProcessData.PostTileScriptFilePath;
                PreCellScriptFilePath = tilingPostProcessData.PreCellScriptFilePath;
                PostCellScriptFilePath = tilingPostProcessData.PostCellScriptFilePath;
                AutoGenerateTilingNCellFunctions = tilingPostProcessData.AutoGenerateTilingNCellFunctions;
            } catch (Exception ex) {
                CBL.D(ex, this, tilingPostProcessData);
                throw;
            }
        }

        /// <summary>
        /// Writes the six edited values straight back onto the PostPrcessData object held by the
        /// preferences. Error texts are not copied and do not stop the write, so a path to a
        /// missing file is saved as it is.
        /// </summary>
        public void CommitValues() {
            try {
                var tilingPostProcessData = applicationService.ApplicationPreference.TilingPreferences.PostPrcessData;
                tilingPostProcessData.ReApplyHatchForClosedShapes = ReApplyHatchForClosedShapes;
                tilingPostProcessData.PreTileScriptFilePath = PreTileScriptFilePath;
                tilingPostProcessData.PostTileScriptFilePath = PostTileScriptFilePath;
                tilingPostProcessData.PreCellScriptFilePath = PreCellScriptFilePath;
                tilingPostProcessData.PostCellScriptFilePath = PostCellScriptFilePath;
                tilingPostProcessData.AutoGenerateTilingNCellFunctions = AutoGenerateTilingNCellFunctions;
            } catch (Exception ex) {
                CBL.A(ex, this);
                throw;
            }
        }

        private void BrowseCommand_Execute() {
            string text = null;
            try {
                text = BrowseScriptFile();
                // BrowseScriptFile returns an empty string on cancel or rejection, so only a
                // validated pick replaces the current path. The other three handlers follow the
                // same rule for their own paths.
                if (text != string.Empty)
                    PreTileScriptFilePath = text;
            } catch (Exception ex) {
                CBL.D(ex, this, text);
                throw;
            }
        }

        private void BrowseCommandPostTile_Execute() {
            string text = null;
            try {
                text = BrowseScriptFile();
                if (text != string.Empty)
                    PostTileScriptFilePath = text;
            } catch (Exception ex) {
                CBL.D(ex, this, text);
                throw;
            }
        }

        private void BrowseCommandPreCell_Execute() {
            string text = null;
            try {
                text = BrowseScriptFile();
                if (text != string.Empty)
                    PreCellScriptFilePath = text;
            } catch (Exception ex) {
                CBL.D(ex, this, text);
                throw;
            }
        }

        private void BrowseCommandPostCell_Execute() {
            string text = null;
            try {
                text = BrowseScriptFile();
                if (text != string.Empty)
                    PostCellScriptFilePath = text;
            } catch (Exception ex) {
                CBL.D(ex, this, text);
                throw;
            }
        }
    }
}
