/*
 * Writes a ScanProject to disk as a binary file, taking the target path either from the caller or
 * from a save dialog. Save(path, forced) checks that the path is rooted and that its folder
 * exists. PrepareFile then clears the read-only and hidden flags, and the project serializes
 * itself through a BinaryWriter along with the byte array given to the constructor. When the path
 * is unusable, Save falls back to SaveAs, which asks for a file, adds the project extension,
 * renews the project id and calls Save again. The interactive flag decides whether errors appear
 * in message boxes and whether a cleared hidden flag is put back.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Ixtador.Framework;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework;

namespace A
{
    internal class ProjectFileSaver
    {
        /// <summary>
        /// Set by PrepareFile when it clears the hidden flag on an existing file, and read by
        /// RestoreHiddenAttribute after the write; nothing in this class sets it back to false.
        /// </summary>
        private bool hiddenAttributeRemoved;

        /// <summary>
        /// Holds the last path written successfully and stays null until a Save completes its
        /// write.
        /// </summary>
        private string savedFilePath;

        /// <summary>
        /// When true, errors appear in message boxes and read-only files are unlocked; when false,
        /// ShowError stays silent and a hidden file is hidden again after saving.
        /// </summary>
        private bool interactive;

        private byte[] serializationData;

        private ScanProject project;

        public ProjectFileSaver(ScanProject project, bool interactive, byte[] serializationData)
        {
            this.interactive = interactive;
            this.serializationData = serializationData;
            this.project = project;
        }

        /// <summary>
        /// Callers read this after Save or SaveAs returns true, because SaveAs may write to a
        /// different path than the one passed in.
        /// </summary>
        public string SavedFilePath
        {
            get
            {
                try
                {
                    return savedFilePath;
                }
                catch (System.Exception target)
                {
                    QPK.A(target, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows nothing when the saver is not interactive; otherwise it shows an OK-only error box
        /// titled with the application name, using right-to-left reading when the current UI
        /// culture is right-to-left.
        /// </summary>
        private void ShowError(string message)
        {
            MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
            try
            {
                if (interactive)
                {
                    messageBoxOptions = ((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? MessageBoxOptions.RtlReading : 0);
                    DialogResult dialogResult = MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
            }
            catch (System.Exception target)
            {
                QPK.B(target, this, message, messageBoxOptions);
                throw;
            }
        }

        /// <summary>
        /// Gets the target ready for File.Open with FileMode.Create, and returns true at once when
        /// no file exists yet. For an existing file, the read-only flag is reported and is cleared
        /// only in interactive mode. The hidden step then clears and remembers the hidden flag and
        /// sets the result to true. If that step throws UnauthorizedAccessException, the method
        /// returns what the read-only step left, which is true only when it cleared the flag. A
        /// read-only file in non-interactive mode stays read-only and still yields true.
        /// </summary>
        private bool PrepareFile(string path)
        {
            bool result = default(bool);
            try
            {
                result = false;
                if (new FileInfo(path).Exists)
                {
                    if ((File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        ShowError(string.Format(CultureInfo.CurrentCulture, MJJ.ErrorMsg_General_FileReadOnly, new object[1] { path }));
                        if (interactive)
                        {
                            File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                            result = true;
                        }
                    }
                    try
                    {
                        if ((File.GetAttributes(path) & FileAttributes.Hidden) == FileAttributes.Hidden)
                        {
                            File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.Hidden);
                            hiddenAttributeRemoved = true;
                        }
                        result = true;
                        return result;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        ShowError(string.Format(CultureInfo.CurrentCulture, MJJ.ErrorMsg_General_AccessExceptionOnFileSave, new object[1] { path }));
                        return result;
                    }
                }
                result = true;
                return result;
            }
            catch (System.Exception target)
            {
                QPK.B(target, this, path, result);
                throw;
            }
        }

        /// <summary>
        /// Puts the hidden flag back only for non-interactive saves, only when PrepareFile removed
        /// it, and only when the file still exists; interactive saves leave the file visible.
        /// </summary>
        private void RestoreHiddenAttribute(string path)
        {
            try
            {
                if (!interactive)
                {
                    if (hiddenAttributeRemoved && new FileInfo(path).Exists)
                    {
                        File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.Hidden);
                    }
                }
            }
            catch (System.Exception target)
            {
                QPK.D(target, this, path);
                throw;
            }
        }

        /// <summary>
        /// The dialog suggests only the file-name part of path and opens in the last project folder
        /// from the preferences, if that folder still exists; cancelling returns false. An accepted
        /// name is rejected with a message and false when it is 249 characters or longer, or when
        /// its last separator is at index 201 or later. Otherwise the folder becomes the new
        /// preference, the extension is ensured, the project id is renewed and Save writes the
        /// file.
        /// </summary>
        public bool SaveAs(string path)
        {
            SaveFileDialog saveFileDialog = default(SaveFileDialog);
            string lastDirectory = default(string);
            string projectFilePath = default(string);
            bool flag = default(bool);
            try
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = MJJ.ProjectFilesSaveFilter;
                saveFileDialog.FileName = Path.GetFileName(path);
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.RestoreDirectory = true;
                lastDirectory = ApplicationPreference.Instance.LastOpenProjectFileDirectory;
                if (!string.IsNullOrEmpty(lastDirectory))
                {
                    if (Directory.Exists(lastDirectory))
                    {
                        saveFileDialog.InitialDirectory = lastDirectory;
                    }
                }
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        if (saveFileDialog.FileName.Length >= 249)
                        {
                            DialogResult dialogResult = MessageBox.Show(string.Format("Selected path length {0} is too large. Expected path\r\nlength 256 or less for loading and saving project. \r\n\r\nBehaviour may not be appropriate using relative path for network location. Please select drive location other than remote location and try to save the project.", saveFileDialog.FileName.Length), MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK);
                            flag = false;
                            return flag;
                        }
                        // The index is zero-based, so the message adds one; for C:\ab\c.smp the
                        // last separator is at index 5, and 6 would be reported.
                        if (saveFileDialog.FileName.LastIndexOf(Path.DirectorySeparatorChar) >= 201)
                        {
                            DialogResult dialogResult2 = MessageBox.Show(string.Format("Selected path (file name separator string length) {0} is too large. Expected file separator length string to be 200 characters for loading and saving project. \r\n\r\nBehaviour may not be appropriate using relative path for network location. Please select drive location other than remote location and try to save the project.", saveFileDialog.FileName.LastIndexOf(Path.DirectorySeparatorChar) + 1), MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK);
                            flag = false;
                            return flag;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception from the length checks is shown as a message and treated
                        // like a cancelled dialog.
                        DialogResult dialogResult3 = MessageBox.Show(ex.Message, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK);
                        flag = false;
                        return flag;
                    }
                    // The preference is stored before the write, so a failed save still changes
                    // the folder the next dialog opens in.
                    ApplicationPreference.Instance.LastOpenProjectFileDirectory = Path.GetDirectoryName(saveFileDialog.FileName);
                    projectFilePath = EnsureProjectExtension(saveFileDialog.FileName);
                    // Renewed before Save runs, so the id changes even if the write then fails.
                    project.RenewProjectId();
                    return Save(projectFilePath);
                }
                return false;
            }
            catch (System.Exception target)
            {
                QPK.F(target, this, path, saveFileDialog, lastDirectory, projectFilePath, flag);
                throw;
            }
        }

        /// <summary>
        /// Extensions are compared without regard to case, so a name that already ends in the
        /// project extension in any casing is kept as it is. A different extension is not replaced;
        /// the project extension is appended after it, so report.txt becomes report.txt followed by
        /// the extension.
        /// </summary>
        private static string EnsureProjectExtension(string path)
        {
            try
            {
                if (string.Compare(Path.GetExtension(path), ScanMasterDesignerMessage.ProjectFileExtension, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    return path + ScanMasterDesignerMessage.ProjectFileExtension;
                }
                return path;
            }
            catch (System.Exception target)
            {
                QPK.A(target, path);
                throw;
            }
        }

        /// <summary>
        /// Always passes forced as true to the two-argument overload, which hands it straight to
        /// project.Serialize.
        /// </summary>
        public bool Save(string path)
        {
            try
            {
                return Save(path, forced: true);
            }
            catch (System.Exception target)
            {
                QPK.D(target, this, path);
                throw;
            }
        }

        /// <summary>
        /// A null or empty path, a relative path or a missing folder skips the write and opens
        /// SaveAs. A drive-root path does the same, because GetDirectoryName returns null for it
        /// and Directory.Exists(null) is false.
        /// </summary>
        public bool Save(string path, bool forced)
        {
            MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
            BinaryWriter binaryWriter = default(BinaryWriter);
            bool result = default(bool);
            try
            {
                messageBoxOptions = ((CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? MessageBoxOptions.RtlReading : 0);
                if (!string.IsNullOrEmpty(path) && Path.IsPathRooted(path) && Directory.Exists(Path.GetDirectoryName(path)))
                {
                    if (PrepareFile(path))
                    {
                        try
                        {
                            // FileMode.Create truncates an existing file, and Windows refuses to
                            // open a hidden file this way, which is why PrepareFile runs first.
                            binaryWriter = new BinaryWriter(File.Open(path, FileMode.Create));
                            try
                            {
                                project.Serialize(binaryWriter, serializationData, forced);
                            }
                            finally
                            {
                                // The writer is disposed, which also closes its stream, before
                                // RestoreHiddenAttribute changes attributes on the same file.
                                if (binaryWriter != null)
                                {
                                    binaryWriter.Dispose();
                                }
                            }
                            RestoreHiddenAttribute(path);
                            // Recorded only after a complete write; an exception from Serialize
                            // skips this and reaches the outer catch, which rethrows.
                            savedFilePath = path;
                            return true;
                        }
                        catch (UnauthorizedAccessException ex)
                        {
                            // Only UnauthorizedAccessException becomes a message and false, and
                            // the box is shown even in non-interactive mode; other exceptions
                            // propagate.
                            DialogResult dialogResult = MessageBox.Show(ex.Message, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                            return false;
                        }
                    }
                    // A file that couldn't be prepared counts as failure in interactive mode
                    // because the user was already told, and leads to SaveAs otherwise.
                    return interactive ? false : SaveAs(path);
                }
                return SaveAs(path);
            }
            catch (System.Exception target)
            {
                QPK.F(target, this, path, forced, messageBoxOptions, binaryWriter, result);
                throw;
            }
        }

        /// <summary>
        /// Tries base_0, base_1 and so on in the same folder until a name is free; "a.smp" existing
        /// gives "a_0.smp". The counter is appended to the original base name each time, so
        /// suffixes don't pile up.
        /// </summary>
        /// <summary>
        /// Makes the folder of the path if it is missing; the path is handed back.
        /// </summary>
        public static string EnsureDirectoryExists(string path)
        {
            // Directory.CreateDirectory leaves an existing folder untouched and creates every
            // missing parent level.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        /// <summary>
        /// Keeps the folder and the extension and counts upward: with a.smp and a_0.smp both
        /// present, the next check is a_0.smp and the result is a_1.smp. A path that is already
        /// free comes back unchanged.
        /// </summary>
        public static string GetUniqueFileName(string path)
        {
            int num = default(int);
            string baseName = default(string);
            string extension = default(string);
            try
            {
                num = 0;
                baseName = Path.GetFileNameWithoutExtension(path);
                extension = Path.GetExtension(path);
                while (File.Exists(path))
                {
                    path = Path.Combine(Path.GetDirectoryName(path), baseName + "_" + num.ToString(CultureInfo.InvariantCulture) + extension);
                    num++;
                }
                return path;
            }
            catch (System.Exception target)
            {
                QPK.E(target, path, num, baseName, extension);
                throw;
            }
        }
    }
}
