using System;
using System.IO;
using System.Windows.Forms;
using ScanMaster.Data.Image3D;

namespace ScanMaster.Scan3D.ViewModel
{
    /// <summary>
    /// Writes the model as a .s3m file. A hidden target is unhidden for the write and hidden again
    /// afterwards.
    /// </summary>
    public class ThreeDModelExportHelper
    {
        private bool isLastSavedFileHidden;
        private string lastSavedModelName;
        private Model3D model3D;

        public string LastSavedModelName
        {
            get
            {
                return this.lastSavedModelName;
            }
        }

        public ThreeDModelExportHelper(Model3D model3D)
        {
            this.model3D = model3D;
        }

        /// <summary>
        /// Returns false only when an existing file is read-only or cannot have its attributes changed. A file that
        /// does not exist counts as writable. This also resets the hidden flag for the current
        /// save.
        /// </summary>
        private bool EnsureFileOverwritingCapability(string fileName)
        {
            bool fileOverWritable = false;
            this.isLastSavedFileHidden = false;
            FileInfo fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists == true)
            {
                try
                {
                    if ((File.GetAttributes(fileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return false;
                    }

                    if ((File.GetAttributes(fileName) & FileAttributes.Hidden) == FileAttributes.Hidden)
                    {
                        // Clears only the Hidden bit and keeps the other attributes.
                        File.SetAttributes(fileName, File.GetAttributes(fileName) & ~FileAttributes.Hidden);
                        this.isLastSavedFileHidden = true;
                    }

                    fileOverWritable = true;
                }
                catch (System.UnauthorizedAccessException)
                {
                    // This UnauthorizedAccessException occurs when the file attributes cannot be read or
                    // changed. All exceptions are consumed here and app attempts 
                    // to save file to new location discarding this file. 
                    // Not showing message to the user in such a case as it may appear as a repetition of same
                    // message for each .s3m file in the folder.
                }
            }
            else
            {
                fileOverWritable = true;
            }

            return fileOverWritable;
        }

        private void RevertFileAttributes(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            // Restores the Hidden bit only when this save removed it, and only if the file still
            // exists.
            if (this.isLastSavedFileHidden && fileInfo.Exists == true)
            {
                File.SetAttributes(fileName, File.GetAttributes(fileName) | FileAttributes.Hidden);
            }
        }

        public bool Export3DModelAs(string initialModelName)
        {
            bool exportModelToS3mFormat = false;
            // When the user cancels, nothing is written and the method returns false.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = LocalizingResources.ThreeDModelExport_3DModelFilter;
            saveFileDialog.FileName = Path.GetFileName(initialModelName);
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.ValidateNames = true;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.Title = LocalizingResources.ThreeDModelExport_3DModel;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A missing or different extension is replaced, so "part.txt" becomes "part.s3m".
                // When the corrected name points to an existing file that was never confirmed,
                // the dialog is shown again with that name so the overwrite prompt applies.
                string fileName = GetExtensionCorrectedFileName(saveFileDialog.FileName);
                if (fileName != saveFileDialog.FileName && File.Exists(fileName))
                {
                    exportModelToS3mFormat = this.Export3DModelAs(fileName);
                }
                else
                {
                    exportModelToS3mFormat = this.Export(fileName);
                }
            }

            return exportModelToS3mFormat;
        }

        private static string GetExtensionCorrectedFileName(string fileName)
        {
            if (String.Compare(Path.GetExtension(fileName), ".s3m", StringComparison.OrdinalIgnoreCase) != 0)
            {
                fileName = Path.ChangeExtension(fileName, ".s3m");
            }

            return fileName;
        }

        public bool Export(string fileName)
        {
            // An empty or relative name always goes through the dialog, never a direct write.
            if (String.IsNullOrEmpty(fileName) || !Path.IsPathRooted(fileName))
            {
                return this.Export3DModelAs(fileName);
            }
            
            if (this.EnsureFileOverwritingCapability(fileName) == true)
            {
                // FileMode.Create truncates an existing file before the model is serialized.
                using (BinaryWriter writer = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                {
                    this.model3D.Serialize(writer);
                }

                this.RevertFileAttributes(fileName);
                this.lastSavedModelName = fileName;
                return true;
            }

            // When the file cannot be overwritten, the user is asked for another location instead
            // of being shown an error.
            return this.Export3DModelAs(fileName);
        }
    }
}
