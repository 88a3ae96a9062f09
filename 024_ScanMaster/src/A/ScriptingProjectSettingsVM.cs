/*
 * Edits a project's pre-script and post-script text, copied from ProjectSettings into the property
 * store at construction and written back only by SaveSettings. Each browse command opens a file
 * dialog and reads the chosen file. It accepts the text only if the text can be written as the
 * inner text of an XML element. Static properties query UserManager: the view right controls
 * visibility, and the ScriptEdit right controls editing and enables both browse commands.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

namespace A;

internal class ScriptingProjectSettingsVM : PropertyStoreViewModelBase
{
	private ProjectSettings projectSettings;

	/// <summary>
	/// Always the negation of PreScriptReadOnly and PostScriptReadOnly, since all three query the
	/// ScriptEdit right.
	/// </summary>
	public bool IsEditable
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string PreScript
	{
		get
		{
			try
			{
				return GetFromStore(() => PreScript);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(() => PreScript, value);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string PostScript
	{
		get
		{
			try
			{
				return GetFromStore(() => PostScript);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(() => PostScript, value);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public static bool PreScriptVisible
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public static bool PostScriptVisible
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ViewProjectProperties);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public static bool PreScriptReadOnly
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit) == false;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public static bool PostScriptReadOnly
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.ScriptEdit) == false;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	/// <summary>
	/// Depends on the application-level GeneralSettings preference right rather than on a project
	/// property right.
	/// </summary>
	public static bool UserScriptHidden
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.GeneralSettings) == false;
			}
			catch (Exception ex)
			{
				_ = ex;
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
				// A new command is created on every read, and its CanExecute re-queries
				// PreScriptReadOnly each time it is evaluated.
				return new DelegateCommand(BrowsePreScript, () => PreScriptReadOnly == false);
			}
			catch (Exception ex)
			{
				_ = ex;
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
				return new DelegateCommand(BrowsePostScript, () => PostScriptReadOnly == false);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public ScriptingProjectSettingsVM(ProjectSettings projectSettings)
	{
		this.projectSettings = projectSettings;
		LoadScripts();
	}

	public void SaveSettings()
	{
		try
		{
			projectSettings.Prescript = PreScript;
			projectSettings.Postscript = PostScript;
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private void LoadScripts()
	{
		try
		{
			PreScript = projectSettings.Prescript;
			PostScript = projectSettings.Postscript;
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private static bool BrowseScript(ref string script)
	{
		bool isLoaded = default(bool);
		OpenFileDialog openFileDialog = default(OpenFileDialog);
		bool? dialogAccepted = default(bool?);
		try
		{
			isLoaded = false;
			openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = MJJ.ProjectScriptsPreference_LaserScanScriptFilter;
			openFileDialog.RestoreDirectory = true;
			// ShowDialog returns true only when a file was chosen. On cancel the method returns
			// false without a message, and the caller keeps its script.
			dialogAccepted = openFileDialog.ShowDialog();
			if (dialogAccepted.Value)
			{
				// An error message appears only for a chosen file that cannot be read or fails the
				// XML check.
				isLoaded = ReadScriptFile(openFileDialog.FileName, ref script);
				if (!isLoaded)
				{
					DialogResult dialogResult = MessageBoxUtil.ShowError(MJJ.ErrorMsg_NotAValidScriptFile);
				}
			}
			return isLoaded;
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private static bool ReadScriptFile(string fileName, ref string script)
	{
		bool isValid = default(bool);
		string text = default(string);
		XmlDocument xmlDocument = default(XmlDocument);
		StringWriter stringWriter = default(StringWriter);
		XmlWriterSettings settings = default(XmlWriterSettings);
		XmlWriter xmlWriter = default(XmlWriter);
		XmlElement xmlElement = default(XmlElement);
		try
		{
			// The result starts as valid. Only an unreadable file, or text rejected by the XML
			// writer, turns it false.
			isValid = true;
			text = string.Empty;
			try
			{
				text = File.ReadAllText(fileName);
			}
			catch (IOException)
			{
				// An IOException returns false before script is assigned, so the caller's value
				// stays as it was.
				return false;
			}
			xmlDocument = new XmlDocument();
			stringWriter = new StringWriter(CultureInfo.InvariantCulture);
			settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.Encoding = Encoding.UTF8;
			// The XML goes into a StringWriter that is closed and never read. Writing it only
			// checks that the text can be stored as element content.
			xmlWriter = XmlWriter.Create(stringWriter, settings);
			try
			{
				xmlElement = xmlDocument.CreateElement("ScanLabViewPostRasterScript");
				xmlElement.InnerText = text;
				xmlDocument.AppendChild(xmlElement);
				xmlDocument.WriteTo(xmlWriter);
			}
			catch (ArgumentException)
			{
				// An ArgumentException during element creation or writing, such as XmlWriter
				// raises for characters not allowed in XML, marks the file invalid.
				isValid = false;
			}
			finally
			{
				// script receives the text even when it is invalid. BrowsePreScript and
				// BrowsePostScript store it only when true is returned.
				script = text;
				xmlWriter.Close();
				stringWriter.Close();
			}
			return isValid;
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private void BrowsePreScript()
	{
		string script = default(string);
		try
		{
			script = string.Empty;
			// The property is replaced only on success; a cancelled or failed browse leaves the
			// current PreScript unchanged.
			if (BrowseScript(ref script))
			{
				PreScript = script;
			}
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private void BrowsePostScript()
	{
		string script = default(string);
		try
		{
			script = string.Empty;
			if (BrowseScript(ref script))
			{
				PostScript = script;
			}
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}
}
