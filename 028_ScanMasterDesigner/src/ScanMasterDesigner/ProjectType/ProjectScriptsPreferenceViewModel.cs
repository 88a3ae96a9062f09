/*
 * Edits the project script preferences: a pre-script, a post-script and a default user script
 * path, plus two flags for the pre- and post-scripts. Values are copied from the
 * ApplicationPreference singleton at construction, held in the property store or in fields while
 * edited, and written back by CommitValues. Each path setter recomputes a matching error string
 * whenever the stored value changes, and ValidateValues passes only when all three error strings
 * are empty. Browse commands open a file dialog, check that the chosen file's text can be written
 * as XML content, and assign the path on success. Visibility and read-only flags come from
 * UserManager feature checks.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Xml;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.IO;
using System.Text;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework.Extensions;
using Microsoft.Win32;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Controls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using System.Globalization;

namespace ScanMasterDesigner.ProjectType
{
	/// <summary>
	/// Serves both as the preference editor entry (category, item and template) and as the view
	/// model its view binds to.
	/// </summary>
	class ProjectScriptsPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
	{
		
		public bool PreScriptVisible
		{
			// Visibility and read-only state of the pre-script path come from the same rule, so
			// whenever the path is visible it is also editable.
			get { return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath); }
		}
		
		public bool PrescriptReadOnly
		{
			get { return (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptFilePath) == true) ? false : true; }
		}
		
		public bool PostscriptVisible
		{
			get { return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath); }
		}
		
		public bool PostscriptReadOnly
		{
			get { return (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptFilePath) == true) ? false : true; }
		}
		
		public bool PreScriptEnabledOnlyWhenScanProjectMarking
		{
			// Backed by a plain field rather than the property store, so the value lives only in
			// this instance until CommitValues copies it out.
			get { return _IsPrescriptForAllMarkingsSelected; }
			set { _IsPrescriptForAllMarkingsSelected = value; }
		}
		
		public bool PostScriptEnabledOnlyWhenScanProjectMarking
		{
			get { return _IsPostscriptForAllMarkingsSelected; }
			set { _IsPostscriptForAllMarkingsSelected = value; }
		}
		
		public bool IsPrescriptForAllMarkingsReadOnly
		{
			// Read-only is the negation of the feature check: a false check gives true here.
			get { return (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PrescriptEnableForAll) == true) ? false : true; }
		}
		
		public bool IsPostscriptForAllMarkingsReadOnly
		{
			get { return (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.PostscriptEnableForAll) == true) ? false : true; }
		}
		
		public bool UserScriptReadOnly
		{
			get { return (UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath) ==true) ? false : true; }
		}
		
		public bool UserScriptVisible
		{
			get { return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ScriptEdit.DefaultscriptFilePath); }
		}

		public String PreScriptFilePath
		{
			get
			{
				return GetFromStore(() => PreScriptFilePath);
			}
			set
			{
				// The error is recomputed only when SetToStore returns true, so assigning the same
				// path again leaves the existing error untouched.
				if (SetToStore(() => PreScriptFilePath, value))
				{
					// An empty path yields no error, so clearing the field still passes
					// ValidateValues.
					PreScriptFilePathError = IsFileExists(value);
				}
			}
		}

		public String PreScriptFilePathError
		{
			get
			{
				return GetFromStore(() => PreScriptFilePathError);
			}
			set
			{
				SetToStore(() => PreScriptFilePathError, value);
			}
		}

		public DelegateCommand PreScriptBrowseCommand
		{
			get
			{
				// A new command instance is created on every read of this property.
				return new DelegateCommand(BrowsePreScriptFile);
			}
		}

		public String PostScriptFilePath
		{
			get
			{
				return GetFromStore(() => PostScriptFilePath);
			}
			set
			{
				if (SetToStore(() => PostScriptFilePath, value))
				{
					PostScriptFilePathError = IsFileExists(value);
				}
			}
		}

		public String PostScriptFilePathError
		{
			get
			{
				return GetFromStore(() => PostScriptFilePathError);
			}
			set
			{
				SetToStore(() => PostScriptFilePathError, value);
			}
		}

		public DelegateCommand PostScriptBrowseCommand
		{
			get
			{
				return new DelegateCommand(BrowsePostScriptFile);
			}
		}

		public String UserScriptFilePath
		{
			get
			{
				return GetFromStore(() => UserScriptFilePath);
			}
			set
			{
				if (SetToStore(() => UserScriptFilePath, value))
				{
					UserScriptFilePathError = IsFileExists(value);
				}
			}
		}

		public String UserScriptFilePathError
		{
			get
			{
				return GetFromStore(() => UserScriptFilePathError);
			}
			set
			{
				SetToStore(() => UserScriptFilePathError, value);
			}
		}

		public DelegateCommand UserScriptBrowseCommand
		{
			get
			{
				return new DelegateCommand(BrowseUserScriptFile);
			}
		}

		/// <summary>
		/// Returns a message rather than a bool: empty for a null or empty path or an existing
		/// file, and the localized not-found message otherwise.
		/// </summary>
		static String IsFileExists(string filePath)
		{
			if (String.IsNullOrEmpty(filePath))
				return String.Empty;
			if (File.Exists(filePath) == false)
				return LocalizingResources.ErrorMsg_FileCouldNotFound;
			return String.Empty;
		}

		/// <summary>
		/// Returns an empty string when the dialog is cancelled or the chosen file fails
		/// IsValidScriptFile; in the second case an error box is shown first.
		/// </summary>
		static string BrowseForMarkingScriptFile()
		{
			var fileDlg = new OpenFileDialog()
			{
				Filter = LocalizingResources.ProjectScriptsPreference_LaserScanScriptFilter,
				RestoreDirectory = true
			};
			bool? dialogResult = fileDlg.ShowDialog();
			if (dialogResult == true)
			{
				if (IsValidScriptFile(fileDlg.FileName) == true)
				{
					return fileDlg.FileName;
				}
				MessageBoxUtil.ShowError(LocalizingResources.ErrorMsg_NotAValidScriptFile);
			}
			return String.Empty;
		}

		/// <summary>
		/// Checks whether the file's text can be written as the inner text of an EclView element;
		/// XmlWriter throws ArgumentException for characters that XML does not allow, which makes
		/// the result false.
		/// </summary>
		static bool IsValidScriptFile(string filePath)
		{
			bool result = true;
			bool ignoreInvalidScript = true;
			string fileContent = String.Empty;
			try
			{
				fileContent = File.ReadAllText(filePath);
			}
			catch (IOException)
			{
				// A file that cannot be read because of an IOException is accepted as valid rather
				// than rejected.
				return ignoreInvalidScript;
			}
			XmlDocument xmlDoc = new XmlDocument();
			StringWriter stringwriter = new StringWriter(CultureInfo.InvariantCulture);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = false;
			settings.Encoding = Encoding.UTF8;
			// The output goes to an in-memory StringWriter and is discarded; only whether writing
			// throws matters.
			XmlWriter writer = XmlWriter.Create(stringwriter, settings);
			try
			{
				XmlElement el = xmlDoc.CreateElement("EclView");
				el.InnerText = fileContent;
				xmlDoc.AppendChild(el);
				xmlDoc.WriteTo(writer);
			}
			catch (ArgumentException)
			{
				result = false;
			}
			finally
			{
				// Both writers are closed whether or not the write threw.
				writer.Close();
				stringwriter.Close();
			}
			return result;
		}

		private bool _IsPrescriptForAllMarkingsSelected;
		private bool _IsPostscriptForAllMarkingsSelected;

		public ProjectScriptsPreferenceViewModel()
		{
			Init();
		}

		private void Init()
		{
			// Assigning through the path setters fills in the error strings at load time, so a
			// saved path whose file no longer exists makes ValidateValues fail before any edit.
			PreScriptFilePath = ApplicationPreference.Instance.PrescriptFile;
			PostScriptFilePath = ApplicationPreference.Instance.PostscriptFile;
			PreScriptEnabledOnlyWhenScanProjectMarking = ApplicationPreference.Instance.PreScriptEnabledOnlyWhenScanProjectMarking;
			PostScriptEnabledOnlyWhenScanProjectMarking = ApplicationPreference.Instance.PostScriptEnabledOnlyWhenScanProjectMarking;
			UserScriptFilePath = ApplicationPreference.Instance.DefaultUserScriptFile;
		}

		#region IProjectTypePreferenceEditor Members

		public string CategoryName
		{
			get
			{
				return LocalizingResources.ApplicationPreferences_Project;
			}
		}

		public string ItemName
		{
			get
			{
				return LocalizingResources.ApplicationPreferences_ProjectScripts;
			}
		}

		public DataTemplate Template
		{
			get
			{
				// A fresh DataTemplate is built on each read; its visual tree creates a
				// ProjectScriptsPreferenceView.
				DataTemplate template = new DataTemplate();
				FrameworkElementFactory factory = new FrameworkElementFactory(typeof(ProjectScriptsPreferenceView));
				template.VisualTree = factory;
				return template;
			}
		}

		public object ViewModel
		{
			get
			{
				// The editor is its own view model, so the view binds directly to these
				// properties.
				return this;
			}
		}

		public void CommitValues()
		{
			// Copies all five values back to the singleton without looking at the error strings;
			// ValidateValues is the separate check.
			ApplicationPreference.Instance.PrescriptFile = PreScriptFilePath;
			ApplicationPreference.Instance.PostscriptFile = PostScriptFilePath;
			ApplicationPreference.Instance.PreScriptEnabledOnlyWhenScanProjectMarking = PreScriptEnabledOnlyWhenScanProjectMarking;
			ApplicationPreference.Instance.PostScriptEnabledOnlyWhenScanProjectMarking = PostScriptEnabledOnlyWhenScanProjectMarking;
			ApplicationPreference.Instance.DefaultUserScriptFile = UserScriptFilePath;
		}

		public bool ValidateValues()
		{
			// Example: if the post-script path names a missing file, PostScriptFilePathError holds
			// the not-found message and this returns false even when the other two paths are fine.
			if (String.IsNullOrEmpty(PreScriptFilePathError) == true && String.IsNullOrEmpty(PostScriptFilePathError) == true && String.IsNullOrEmpty(UserScriptFilePathError) == true)
				return true;
			return false;
		}

		#endregion

		private void BrowsePreScriptFile()
		{
			var filePath = BrowseForMarkingScriptFile();
			// An empty result from the dialog leaves the current path and its error unchanged.
			if (String.IsNullOrEmpty(filePath) == false)
				PreScriptFilePath = filePath;
		}

		private void BrowsePostScriptFile()
		{
			var filePath = BrowseForMarkingScriptFile();
			if (String.IsNullOrEmpty(filePath) == false)
				PostScriptFilePath = filePath;
		}

		private void BrowseUserScriptFile()
		{
			var filePath = BrowseForMarkingScriptFile();
			if (String.IsNullOrEmpty(filePath) == false)
				UserScriptFilePath = filePath;
		}
	}
}
