/*
 * Backs the dialog that asks for a new or renamed mapping file name and checks it against the
 * existing names. The constructor proposes the first free name of the form Mapping1, Mapping2 and
 * so on. SetEditingFileDetails switches the dialog to rename mode. The OK command is enabled only
 * while CanExecuteOKButtonCommand accepts the current name.
 */
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
namespace ScanMasterDesigner.Framework.Laser
{
    public class LaserNewMappingFileNameVM
    {
        private readonly IList<string> mappingFileNameList;
        private string currentCopyingFileName;

        private string title;
        private string mappingFileName;
        public LaserNewMappingFileNameVM(IList<string> mappingFileNameList)
        {
            this.mappingFileNameList = mappingFileNameList;
            this.currentCopyingFileName = string.Empty;
            string mappedFileName = "Mapping";
            int fileIndex = 1;
            // Counts up from 1 until a name is unused. If Mapping1 and Mapping2 are taken, the
            // proposal is Mapping3; if only Mapping2 is taken, it is Mapping1.
            while (mappingFileNameList.Contains(mappedFileName + fileIndex))
            {
                fileIndex += 1;
            }
            MappingFileName = mappedFileName + fileIndex;
            this.title = "Add new file";
        }

        public string MappingFileName
        {
            get
            {
                return mappingFileName;
            }
            set
            {
                mappingFileName = value;
            }
        }

        public DelegateCommand OKButtonCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteOKButtonCommand, this.CanExecuteOKButtonCommand);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
        }

        private bool CanExecuteOKButtonCommand()
        {
            //returns true if the file name is not empty, is not in the mapping file name list and differs from the file being edited.
            bool ret = false;
            if (!string.IsNullOrEmpty(MappingFileName))
            { 
                
                if (!mappingFileNameList.Contains(MappingFileName))
                {
                    ret = true;
                    
                }
                // In rename mode, keeping the unchanged name is rejected. An empty
                // currentCopyingFileName means add mode, and this check is skipped.
                if (!string.IsNullOrEmpty(currentCopyingFileName) && currentCopyingFileName.Equals(MappingFileName))
                {
                    ret = false;
                    
                }
            };
            return ret;
        }

        private void ExecuteOKButtonCommand()
        {

        }

        /// <summary>
        /// Call this before showing the dialog. It replaces the proposed name with the current one,
        /// so OK stays disabled until the name is changed to one not in the list.
        /// </summary>
        public void SetEditingFileDetails(string currentMappingFileName)
        {
            this.title = "Rename file";
            this.currentCopyingFileName = currentMappingFileName;
            this.MappingFileName = currentMappingFileName;
        }
    }
}
