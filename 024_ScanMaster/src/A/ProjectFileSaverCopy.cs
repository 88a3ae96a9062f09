/*
 * Writes a ScanProject to disk as a binary file and falls back to a Save As dialog when the target
 * path can't be used. Save checks the path and clears the read-only and Offline attributes through
 * PrepareFileForSave. It then serializes the project with the extra data bytes, restores Offline
 * and records the saved path. SaveAs asks for a name, checks its length, adds the project
 * extension and renews the project ID before calling Save. The two methods can therefore call each
 * other until a write succeeds, fails or the dialog is cancelled.
 */
using System;
using System.IO;

namespace A;

internal class ProjectFileSaverCopy
{
	/// <summary>
	/// Set by PrepareFileForSave when it clears Offline, so that RestoreOfflineAttribute knows to
	/// put the attribute back after writing.
	/// </summary>
	private bool offlineAttributeRemoved;

	/// <summary>
	/// Assigned only after a write completes without exception.
	/// </summary>
	private string savedFilePath;

	/// <summary>
	/// When true, warnings are shown, read-only files are unlocked and Offline stays cleared. A
	/// failed preparation then returns false instead of opening the dialog.
	/// </summary>
	private bool forceOverwrite;

	private byte[] additionalData;

	private ScanMaster.Data.Project.ScanProject project;

	public string SavedFilePath
	{
		get
		{
			try
			{
				return savedFilePath;
			}
			catch (Exception ex)
			{
				XMK.A(ex, this);
				throw;
			}
		}
	}

	public ProjectFileSaverCopy(ScanMaster.Data.Project.ScanProject project, bool forceOverwrite, byte[] additionalData)
	{
		this.forceOverwrite = forceOverwrite;
		this.additionalData = additionalData;
		this.project = project;
	}

	private void ShowWarning(string message)
	{
		System.Windows.Forms.MessageBoxOptions messageBoxOptions = 0;
		try
		{
			// Messages appear only when forceOverwrite is set; otherwise the call does nothing.
			if (forceOverwrite)
			{
				messageBoxOptions = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign) : 0);
				System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(message, Ixtador.Framework.ApplicationInformation.ApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
			}
		}
		catch (Exception ex)
		{
			XMK.B(ex, this, message, messageBoxOptions);
			throw;
		}
	}

	private bool PrepareFileForSave(string filePath)
	{
		bool result = false;
		try
		{
			// A file that does not exist yet needs no preparation, so the method returns true.
			if (new System.IO.FileInfo(filePath).Exists)
			{
				if ((File.GetAttributes(filePath) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
				{
					ShowWarning(string.Format(System.Globalization.CultureInfo.CurrentCulture, MJJ.ErrorMsg_General_FileReadOnly, filePath));
					if (forceOverwrite)
					{
						File.SetAttributes(filePath, File.GetAttributes(filePath) & ~System.IO.FileAttributes.ReadOnly);
						result = true;
					}
				}
				// Result is set true here even if the read-only branch left it false. For an
				// existing file, only an UnauthorizedAccessException from this block yields false.
				try
				{
					if ((File.GetAttributes(filePath) & System.IO.FileAttributes.Offline) == System.IO.FileAttributes.Offline)
					{
						File.SetAttributes(filePath, File.GetAttributes(filePath) & ~System.IO.FileAttributes.Offline);
						offlineAttributeRemoved = true;
					}
					result = true;
				}
				catch (UnauthorizedAccessException)
				{
					ShowWarning(string.Format(System.Globalization.CultureInfo.CurrentCulture, MJJ.ErrorMsg_General_AccessExceptionOnFileSave, filePath));
				}
			}
			else
			{
				result = true;
			}
			return result;
		}
		catch (Exception ex)
		{
			XMK.B(ex, this, filePath, result);
			throw;
		}
	}

	private void RestoreOfflineAttribute(string filePath)
	{
		try
		{
			// All three conditions must hold: no force, Offline removed earlier by this instance,
			// and the file still present.
			if (!forceOverwrite && offlineAttributeRemoved && new System.IO.FileInfo(filePath).Exists)
			{
				File.SetAttributes(filePath, File.GetAttributes(filePath) | System.IO.FileAttributes.Offline);
			}
		}
		catch (Exception ex)
		{
			XMK.D(ex, this, filePath);
			throw;
		}
	}

	public bool SaveAs(string filePath)
	{
		System.Windows.Forms.SaveFileDialog saveFileDialog = null;
		string lastOpenProjectFileDirectory = null;
		string path = null;
		bool result = false;
		try
		{
			saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.Filter = MJJ.ProjectFilesSaveFilter;
			saveFileDialog.FileName = System.IO.Path.GetFileName(filePath);
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.ValidateNames = true;
			saveFileDialog.RestoreDirectory = true;
			lastOpenProjectFileDirectory = ScanMasterDesigner.Framework.ApplicationPreference.Instance.LastOpenProjectFileDirectory;
			if (!string.IsNullOrEmpty(lastOpenProjectFileDirectory) && System.IO.Directory.Exists(lastOpenProjectFileDirectory))
			{
				saveFileDialog.InitialDirectory = lastOpenProjectFileDirectory;
			}
			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					// Full paths of 255 or more characters are refused. The message reports the
					// length and the method returns false without saving.
					if (saveFileDialog.FileName.Length >= 255)
					{
						System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(string.Format("ファイル「{0}」の名前が長すぎます。\n255未満の文字でファイルを保存するフォルダからの相対パス指定にしてください。", saveFileDialog.FileName.Length), MJJ.ScanMasterDesignerApplicationName, System.Windows.Forms.MessageBoxButtons.OK);
						result = false;
						return result;
					}
					// The index of the last backslash is the folder part's length, so a folder
					// path of 201 or more characters stops here, as in ProjectFileSaver.
					if (saveFileDialog.FileName.LastIndexOf('\\') >= 201)
					{
						System.Windows.Forms.MessageBox.Show(string.Format("ファイル「{0}」の名前が長すぎます。\nファイル名部分を20文字未満にしてください。", saveFileDialog.FileName.LastIndexOf('\\') + 1), MJJ.ScanMasterDesignerApplicationName, System.Windows.Forms.MessageBoxButtons.OK);
						result = false;
						return result;
					}
				}
				catch (Exception ex)
				{
					System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(ex.Message, MJJ.ScanMasterDesignerApplicationName, System.Windows.Forms.MessageBoxButtons.OK);
					result = false;
					return result;
				}
				// The chosen folder is stored so that the next dialog opens there.
				ScanMasterDesigner.Framework.ApplicationPreference.Instance.LastOpenProjectFileDirectory = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
				path = EnsureProjectExtension(saveFileDialog.FileName);
				// The project ID is renewed only on this dialog path, not when Save writes to a
				// path it already has.
				project.RenewProjectId();
				return Save(path);
			}
			return false;
		}
		catch (Exception ex)
		{
			XMK.F(ex, this, filePath, saveFileDialog, lastOpenProjectFileDirectory, path, result);
			throw;
		}
	}

	/// <summary>
	/// The comparison ignores case, so a name that already ends in the extension keeps it; any
	/// other name, such as a.txt, gets the extension appended.
	/// </summary>
	private static string EnsureProjectExtension(string filePath)
	{
		try
		{
			if (string.Compare(System.IO.Path.GetExtension(filePath), MJJ.ProjectFileExtension, StringComparison.OrdinalIgnoreCase) != 0)
			{
				return filePath + MJJ.ProjectFileExtension;
			}
			return filePath;
		}
		catch (Exception ex)
		{
			XMK.A(ex, filePath);
			throw;
		}
	}

	public bool Save(string filePath)
	{
		try
		{
			// The one-argument form always passes false as the serialize flag.
			return Save(filePath, false);
		}
		catch (Exception ex)
		{
			XMK.D(ex, this, filePath);
			throw;
		}
	}

	public bool Save(string filePath, bool serializeFlag)
	{
		System.Windows.Forms.MessageBoxOptions messageBoxOptions = 0;
		System.IO.BinaryWriter writer = null;
		bool result = false;
		try
		{
			messageBoxOptions = (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (System.Windows.Forms.MessageBoxOptions.RtlReading | System.Windows.Forms.MessageBoxOptions.RightAlign) : 0);
			// Empty, relative or folder-missing paths skip writing and go straight to SaveAs.
			if (!string.IsNullOrEmpty(filePath) && System.IO.Path.IsPathRooted(filePath) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filePath)))
			{
				if (PrepareFileForSave(filePath))
				{
					try
					{
						// FileMode.Create replaces an existing file's contents. The using block
						// closes the stream before the attribute is restored.
						using (writer = new System.IO.BinaryWriter(File.Open(filePath, System.IO.FileMode.Create)))
						{
							project.Serialize(writer, additionalData, serializeFlag);
						}
						RestoreOfflineAttribute(filePath);
						savedFilePath = filePath;
						result = true;
						return result;
					}
					catch (UnauthorizedAccessException ex)
					{
						// Access errors while opening or writing show the message and return false
						// without falling back to SaveAs.
						System.Windows.Forms.MessageBox.Show(ex.Message, MJJ.ScanMasterDesignerApplicationName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1, messageBoxOptions);
						result = false;
						return result;
					}
				}
				// With forceOverwrite a failed preparation ends here; without it the user gets the
				// Save As dialog.
				if (forceOverwrite)
				{
					return false;
				}
			}
			return SaveAs(filePath);
		}
		catch (Exception ex)
		{
			XMK.F(ex, this, filePath, serializeFlag, messageBoxOptions, writer, result);
			throw;
		}
	}

	public static string GetUniqueFileName(string path)
	{
		int num = 0;
		string fileNameWithoutExtension = null;
		string extension = null;
		try
		{
			num = 1;
			fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(path);
			extension = System.IO.Path.GetExtension(path);
			// Each retry rebuilds the name from the original base name. For example, p.ext is
			// tried as p(1.ext, then p(2.ext, until no file exists at that path.
			while (System.IO.File.Exists(path))
			{
				path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), fileNameWithoutExtension + "(" + num.ToString(System.Globalization.CultureInfo.InvariantCulture) + extension);
				num++;
			}
			return path;
		}
		catch (Exception ex)
		{
			XMK.E(ex, path, num, fileNameWithoutExtension, extension);
			throw;
		}
	}
}
