/*
 * Proposes and checks a name for a mapping file in a new-or-edit dialog. The constructor counts up
 * from Mapping_File_1 until it finds a name not in the given list, so with Mapping_File_1 and
 * Mapping_File_2 taken it proposes Mapping_File_3. SetEditingFileDetails switches to edit mode
 * after construction and replaces the proposed name with the current one. CanOkCommand enforces
 * the naming rules.
 */
namespace ScanMasterDesigner.Framework.Drill
{
    using ScanMasterDesigner.Framework.Wpf;
    using System.Collections.Generic;

    public class DrillNewMappingFileNameVM
    {
        private readonly IList<string> allMappingFileNameList;
        private string oldMappingFileName;
        private string title;
        private string mappingFileName;

        public DrillNewMappingFileNameVM(IList<string> mappingFileNameList)
        {
            this.allMappingFileNameList = mappingFileNameList;

            this.oldMappingFileName = string.Empty;
            string fileNamePrefix = "Mapping_File_";
            int fileNameNumber = 1;
            string mappingFileName = fileNamePrefix + fileNameNumber.ToString();
            while (mappingFileNameList.Contains(mappingFileName))
            {
                fileNameNumber = fileNameNumber + 1;
                mappingFileName = fileNamePrefix + fileNameNumber.ToString();
            }

            this.MappingFileName = mappingFileName;
            this.title = "New Mapping File";
        }

        public string MappingFileName
        {
            get
            {
                return this.mappingFileName;
            }

            set
            {
                this.mappingFileName = value;
            }
        }

        public DelegateCommand OKButtonCommand
        {
            get
            {
                return new DelegateCommand(this.OKCommand, this.CanOkCommand);
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
        }

        /// <summary>
        /// Disables OK for an empty name or for one already in the list. In edit mode the file's
        /// own current name is still accepted, so keeping the name unchanged is allowed.
        /// </summary>
        private bool CanOkCommand()
        {
            bool isOkEnabled = false;
            if (!string.IsNullOrEmpty(this.MappingFileName))
            {
                isOkEnabled = true;
                if (this.allMappingFileNameList.Contains(this.MappingFileName))
                {
                    isOkEnabled = false;
                }

                if (!string.IsNullOrEmpty(this.oldMappingFileName))
                {
                    if (this.oldMappingFileName.Equals(this.MappingFileName))
                    {
                        isOkEnabled = true;
                    }
                }
            }

            return isOkEnabled;
        }

        private void OKCommand()
        {
        }

        /// <summary>
        /// Stores the current name as both the old and the shown name. In new mode
        /// oldMappingFileName stays empty, so the exception in CanOkCommand never applies there.
        /// </summary>
        public void SetEditingFileDetails(string currentMappingFileName)
        {
            this.title = "Edit File";
            this.oldMappingFileName = currentMappingFileName;
            this.MappingFileName = currentMappingFileName;
        }
    }
}
