/*
 * Acts as the view model for the project-scripts page of the application preferences, editing the
 * pre-script, post-script and default user script file paths plus two "only when scan project
 * marking" flags. The constructor copies the current values from ApplicationPreference.Instance
 * into a property store, and nothing is written back until CommitValues runs. Each path setter
 * revalidates the file on disk and stores error text in a matching Error property. The browse
 * commands open a file dialog, and a chosen file is only accepted if its text survives being
 * written as XML. Visibility and read-only flags are re-read from UserManager permissions on every
 * get.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;

using Microsoft.Win32;

using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

using A = ScanMasterDesigner.LocalizingResources;
using ScanMasterDesigner.ApplicationPreferenceControls.View;


namespace ScanMasterDesigner.Controls.ApplicationPreferenceControls
{
    /// <summary>
    /// Serves as both the preference editor, giving category, item name and template, and the view
    /// model that its template binds to, since ViewModel returns this instance.
    /// </summary>
    class ProjectScriptPreferenceProvider : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        #region Constructor

        /// <summary>
        /// Loading happens in the constructor, so an instance reflects the preferences as they were
        /// when the page was created, not later changes.
        /// </summary>
        public ProjectScriptPreferenceProvider()
        {
            _Initialize();
        }

        #endregion

        #region Public Properties



        public bool PreScriptVisible
        {
            get
            {
                // Every member here uses the same pattern: the exception is traced together with
                // the local state, then rethrown with a bare throw so the caller still sees the
                // original exception and stack trace.
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Always the negation of PreScriptVisible, because both query the same PrescriptFilePath
        /// permission, so a user who can see the field can also edit it.
        /// </summary>
        public bool PrescriptReadOnly
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath) == false;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        public bool PostscriptVisible
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The inverse of PostscriptVisible, checked against the PostscriptFilePath permission.
        /// </summary>
        public bool PostscriptReadOnly
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath) == false;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain auto-property kept outside the property store; it is filled by _Initialize and
        /// copied back by CommitValues.
        /// </summary>
        public bool PreScriptEnabledOnlyWhenScanProjectMarking
        { get; set; }

        public bool PostScriptEnabledOnlyWhenScanProjectMarking
        { get; set; }

        /// <summary>
        /// Checks the separate PrescriptEnableForAll permission, so this flag's editability is
        /// independent of the pre-script path permissions.
        /// </summary>
        public bool IsPrescriptForAllMarkingsReadOnly
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptEnableForAll) == false;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }
        
        public bool IsPostscriptForAllMarkingsReadOnly
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptEnableForAll) == false;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// UserScriptReadOnly and UserScriptVisible both derive from the single
        /// DefaultscriptFilePath permission.
        /// </summary>
        public bool UserScriptReadOnly
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath) == false;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }
        
        public bool UserScriptVisible
        {
            get
            {
                try
                {
                    return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        public string PreScriptFilePath
        {
            get
            {
                try
                {
                    // The lambda names this same property, so the store is keyed by
                    // PreScriptFilePath and this getter does not recurse into itself.
                    return GetFromStore(() => PreScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                var internalChange = false;
                try
                {
                    // Validation runs only when SetToStore returns true, so when the store reports
                    // no change, the existing error text is kept as it is.
                    internalChange = SetToStore(() => PreScriptFilePath, value);

                    if (internalChange)
                    {
                        // Error text is the empty string for an empty path or an existing file,
                        // and the localized "file not found" message otherwise.
                        PreScriptFilePathError = _Validate(value);
                    }
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value, internalChange);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds the validation message for PreScriptFilePath; an empty string means no error.
        /// </summary>
        public string PreScriptFilePathError
        {
            get
            {
                try
                {
                    return GetFromStore(() => PreScriptFilePathError);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => PreScriptFilePathError, value);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value);
                    throw;
                }
            }
        }

        public DelegateCommand PreScriptBrowseCommand
        {
            get
            {
                try
                {
                    // A new command is built on each get, each one wrapping
                    // _BrowsePreScriptFilePath.
                    return new DelegateCommand(_BrowsePreScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        public string PostScriptFilePath
        {
            get
            {
                try
                {
                    return GetFromStore(() => PostScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                var internalChange = false;
                try
                {
                    internalChange = SetToStore(() => PostScriptFilePath, value);

                    if (internalChange)
                    {
                        // Uses the same rule as the pre-script path, so setting "C:\missing.xml"
                        // when that file does not exist leaves the "file not found" message in
                        // PostScriptFilePathError.
                        PostScriptFilePathError = _Validate(value);
                    }
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value, internalChange);
                    throw;
                }
            }
        }

        public string PostScriptFilePathError
        {
            get
            {
                try
                {
                    return GetFromStore(() => PostScriptFilePathError);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => PostScriptFilePathError, value);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value);
                    throw;
                }
            }
        }

        public DelegateCommand PostScriptBrowseCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(_BrowsePostScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        public string UserScriptFilePath
        {
            get
            {
                try
                {
                    return GetFromStore(() => UserScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                var internalChange = false;
                try
                {
                    internalChange = SetToStore(() => UserScriptFilePath, value);

                    if (internalChange)
                    {
                        // Same rule as the other paths: validation runs only when SetToStore
                        // returns true.
                        UserScriptFilePathError = _Validate(value);
                    }
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value, internalChange);
                    throw;
                }
            }
        }

        public string UserScriptFilePathError
        {
            get
            {
                try
                {
                    return GetFromStore(() => UserScriptFilePathError);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => UserScriptFilePathError, value);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, value);
                    throw;
                }
            }
        }

        public DelegateCommand UserScriptBrowseCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(_BrowseUserScriptFilePath);
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reports a problem only for a non-empty path that File.Exists rejects; null and "" both
        /// count as valid and yield the empty string.
        /// </summary>
        private static string _Validate(string path)
        {
            string result = null;
            bool configFileExist = false;

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return string.Empty;
                }
                else
                {
                    // File.Exists returns false rather than throwing for inaccessible or malformed
                    // paths, so those also produce the "not found" message.
                    configFileExist = File.Exists(path);

                    if (configFileExist == false)
                    {
                        result = A.ErrorMsg_FileCouldNotFound;
                        return result;
                    }

                    return string.Empty;
                }
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, path, result, configFileExist);
                throw;
            }
        }

        /// <summary>
        /// Returns the chosen path, or the empty string when the dialog is cancelled or the file
        /// fails the content check; callers treat the empty string as "keep the current value".
        /// </summary>
        private static string _BrowseFile()
        {
            string selectedFile = null;
            bool selectedFileIsOk = false;
            bool dialogResult = false;
            OpenFileDialog openFileDialog = null;
            try
            {
                openFileDialog = new OpenFileDialog();
                // The filter string comes from localized resources, so the allowed extensions are
                // defined there and not in this method.
                openFileDialog.Filter = A.ProjectScriptsPreference_LaserScanScriptFilter;
                openFileDialog.RestoreDirectory = true;

                // ShowDialog on the Microsoft.Win32 dialog returns a nullable bool; .Value turns
                // it into true for OK and false for cancel.
                dialogResult = openFileDialog.ShowDialog().Value;

                if (dialogResult)
                {
                    selectedFileIsOk = _IsLaserScanScriptFile(openFileDialog.FileName);

                    if (selectedFileIsOk)
                    {
                        selectedFile = openFileDialog.FileName;
                    }
                    else
                    {
                        // The user is told why the file was refused, and the box's result is not
                        // used afterwards.
                        System.Windows.Forms.DialogResult dlgResult = MessageBoxUtil.ShowError(A.ErrorMsg_NotAValidScriptFile);
                        selectedFile = string.Empty;
                    }
                }
                else
                {
                    selectedFile = string.Empty;
                }

                return selectedFile;
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, openFileDialog, dialogResult, selectedFile, selectedFileIsOk);
                throw;
            }
        }

        /// <summary>
        /// Accepts a file whose whole text can be written as an XML element's text content; for
        /// example, a file containing a NUL character makes the writer throw ArgumentException and
        /// the method returns false.
        /// </summary>
        private static bool _IsLaserScanScriptFile(string scriptFilePath)
        {
            bool returnValue = false;
            string fileContent = null;
            XmlDocument xmlDocument = null;
            StringWriter stringWriter = null;
            XmlWriterSettings xmlWriterSettings = null;
            XmlWriter xmlDocumentWriter = null;
            bool isValidFile = false;
            XmlElement root = null;

            try
            {
                // Starts optimistic: only an ArgumentException from the XML write turns the result
                // to false.
                returnValue = true;
                fileContent = string.Empty;

                // Read the file
                try
                {
                    // Reads the whole file into memory, so a large script is held as one string
                    // for the check.
                    fileContent = File.ReadAllText(scriptFilePath);
                }
                catch (IOException)
                {
                    isValidFile = false;
                    return isValidFile;
                }

                // Create the xml document
                xmlDocument = new XmlDocument();

                // Create a string writer to store xml document
                stringWriter = new StringWriter(CultureInfo.InvariantCulture);

                // Create the xml writer settings
                xmlWriterSettings = new XmlWriterSettings()
                {
                    Indent = false,
                    Encoding = Encoding.UTF8
                };

                // The writer's output goes into an in-memory StringWriter that is thrown away,
                // since only whether writing succeeds matters.
                xmlDocumentWriter = XmlWriter.Create(stringWriter, xmlWriterSettings);

                // Attempt to write the file content into the xml document
                try
                {
                    root = xmlDocument.CreateElement("root");
                    // Setting InnerText escapes markup characters such as '<' and '&', so only
                    // characters that XML cannot represent at all cause a failure.
                    root.InnerText = fileContent;
                    xmlDocument.AppendChild(root);
                    // Characters are checked here, during the write, because by default XmlWriter
                    // checks characters and throws ArgumentException on invalid ones.
                    xmlDocument.WriteTo(xmlDocumentWriter);
                }
                catch (ArgumentException)
                {
                    returnValue = false;
                }
                finally
                {
                    // Closing in finally releases both writers whether the write succeeded or
                    // threw.
                    xmlDocumentWriter.Close();
                    stringWriter.Close();
                }

                isValidFile = returnValue;
                return isValidFile;
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, scriptFilePath, returnValue, fileContent, xmlDocument, stringWriter, xmlWriterSettings, xmlDocumentWriter, isValidFile, root);
                throw;
            }
        }

        /// <summary>
        /// Assigns through the property setters rather than to the store directly, so path
        /// validation runs at load and a previously saved path that no longer exists shows its
        /// error as soon as the page opens.
        /// </summary>
        private void _Initialize()
        {
            try
            {
                this.PreScriptFilePath = ApplicationPreference.Instance.PrescriptFile;
                this.PostScriptFilePath = ApplicationPreference.Instance.PostscriptFile;
                // The two flags are copied without validation because they are plain booleans.
                this.PreScriptEnabledOnlyWhenScanProjectMarking = ApplicationPreference.Instance.PreScriptEnabledOnlyWhenScanProjectMarking;
                this.PostScriptEnabledOnlyWhenScanProjectMarking = ApplicationPreference.Instance.PostScriptEnabledOnlyWhenScanProjectMarking;
                this.UserScriptFilePath = ApplicationPreference.Instance.DefaultUserScriptFile;
            }

            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex);
                throw;
            }
        }

        #endregion

        #region IProjectTypePreferenceEditor

        public string CategoryName
        {
            get
            {
                try
                {
                    // Both names come from localized resources; this one groups the page under the
                    // project category.
                    return A.ApplicationPreferences_Project;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        public string ItemName
        {
            get
            {
                try
                {
                    return A.ApplicationPreferences_ProjectScripts;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a fresh DataTemplate on each get whose visual tree creates a
        /// ProjectScriptsPreferenceView; the view's DataContext is expected to be the object
        /// returned by ViewModel.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate dataTemplate = null;
                FrameworkElementFactory frameworkElementFactory = null;
                DataTemplate returnValue = null;

                try
                {
                    dataTemplate = new DataTemplate();
                    frameworkElementFactory = new FrameworkElementFactory(typeof(ProjectScriptsPreferenceView));
                    dataTemplate.VisualTree = frameworkElementFactory;

                    returnValue = dataTemplate;
                    return returnValue;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, dataTemplate, frameworkElementFactory, returnValue);
                    throw;
                }
            }
        }

        public object ViewModel
        {
            get 
            {
                object returnValue = null;

                try
                {
                    // Returns this instance, so the view binds directly to the properties and
                    // commands above.
                    returnValue = this;

                    return returnValue;
                }
                catch (Exception __ex)
                {
                    TraceHelper.TraceEndWithException(__ex, returnValue);
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies the five current values into the global ApplicationPreference.Instance, which is
        /// the only point where edits on this page leave the view model.
        /// </summary>
        public void CommitValues()
        {
            try
            {
                // The path is copied whatever its error text says, so this does not depend on the
                // Error properties.
                ApplicationPreference.Instance.PrescriptFile = this.PreScriptFilePath;
                ApplicationPreference.Instance.PostscriptFile = this.PostScriptFilePath;
                ApplicationPreference.Instance.PreScriptEnabledOnlyWhenScanProjectMarking = this.PreScriptEnabledOnlyWhenScanProjectMarking;
                ApplicationPreference.Instance.PostScriptEnabledOnlyWhenScanProjectMarking = this.PostScriptEnabledOnlyWhenScanProjectMarking;
                ApplicationPreference.Instance.DefaultUserScriptFile = UserScriptFilePath;
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex);
                throw;
            }
        }

        /// <summary>
        /// An empty result from _BrowseFile, whether from a cancel or a rejected file, leaves the
        /// existing path untouched; a non-empty one goes through the setter and is validated.
        /// </summary>
        private void _BrowsePreScriptFilePath()
        {
            string pathSelected = null;
            bool branch = false;

            try
            {
                pathSelected = _BrowseFile();
                branch = string.IsNullOrEmpty(pathSelected) == false;

                if (branch)
                {

                    this.PreScriptFilePath = pathSelected;
                }
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, pathSelected, branch);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the pre-script browse, targeting PostScriptFilePath.
        /// </summary>
        private void _BrowsePostScriptFilePath()
        {
            string pathSelected = null;
            bool branch = false;

            try
            {
                pathSelected = _BrowseFile();
                branch = string.IsNullOrEmpty(pathSelected) == false;

                if (branch)
                {

                    this.PostScriptFilePath = pathSelected;
                }
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, pathSelected, branch);
                throw;
            }
        }

        /// <summary>
        /// Same flow as the other browse handlers, targeting UserScriptFilePath, which CommitValues
        /// saves as DefaultUserScriptFile.
        /// </summary>
        private void _BrowseUserScriptFilePath()
        {
            string pathSelected = null;
            bool branch = false;

            try
            {
                pathSelected = _BrowseFile();
                branch = string.IsNullOrEmpty(pathSelected) == false;

                if (branch)
                {
                    this.UserScriptFilePath = pathSelected;
                }
            }
            catch (Exception __ex)
            {
                TraceHelper.TraceEndWithException(__ex, pathSelected, branch);
                throw;
            }
        }

        #endregion
    }
}
