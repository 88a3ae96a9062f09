/*
 * Loads every mapping file in the profile's Laser/LaserDemo folder into a list of per-file view
 * models at construction, along with shared laser and hatch recipe-name lists that are offered as
 * choices. Adding, renaming and deleting change only that in-memory list and mark the affected
 * entries dirty; nothing touches the disk until the OK command runs. OK first deletes each mapping
 * file on disk whose name is no longer in the list, then rebuilds every dirty entry into a
 * LaserToolMapping and writes it as indented JSON. After each change the selection is moved to a
 * remaining entry, and the newly selected entry is asked to refresh its UI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScanMasterDesigner.Framework.Laser
{
    public class LaserRecipeMappingEditorVM : PropertyStoreViewModelBase
    {
        # region private fields

        /// <summary>
        /// Holds the mapping files as they will be saved; removing an entry here only schedules its
        /// file for deletion when OK runs.
        /// </summary>
        private ObservableCollection<LaserMappingDataVM> mappingFileList;
        /// <summary>
        /// Both name lists are cleared and refilled in place by ReadMappingFiles rather than
        /// reassigned, and these same list objects are passed to every LaserMappingDataVM built
        /// here.
        /// </summary>
        private IList<string> laserRecipeNameList;
        private IList<string> hatechRecipeNameList;
        private LaserMappingDataVM selectedMappingVM;

        #endregion

        # region constructors

        /// <summary>
        /// The lists must exist before ReadMappingFiles, which clears them. Directory.GetFiles
        /// throws if the LaserDemo folder is missing, so construction needs that folder to exist.
        /// </summary>
        public LaserRecipeMappingEditorVM()
        {
            mappingFileList = new ObservableCollection<LaserMappingDataVM>();
            laserRecipeNameList = new List<string>();
            hatechRecipeNameList = new List<string>();

            // read all the mapping files from the initial path and create the list of LaserMappingDataVM
            ReadMappingFiles();
        }

        #endregion

        # region properties

        public ObservableCollection<LaserMappingDataVM> MappingFileList => mappingFileList;

        /// <summary>
        /// The change is raised before RefreshUI(true) is called on the new entry; a null value, as
        /// with an empty folder, skips the refresh.
        /// </summary>
        public LaserMappingDataVM SelectedMappingVM
        {
            get => selectedMappingVM;
            set
            {
                selectedMappingVM = value;
                
                RaisePropertyChanged(() => SelectedMappingVM);

                if (selectedMappingVM != null)
                {
                    selectedMappingVM.RefreshUI(true);
                }
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand. Delete and Edit use IsFileSelected as their
        /// can-execute check.
        /// </summary>
        public DelegateCommand AddMappingFileCommand => new DelegateCommand(AddMappingFile);

        public DelegateCommand DeleteMappingFileCommand => new DelegateCommand(DeleteMappingFile, IsFileSelected);

        public DelegateCommand EditMappingFileCommand => new DelegateCommand(EditMappingFile, IsFileSelected);

        public DelegateCommand OKButtonCommand => new DelegateCommand(OKButtonPressed);

        #endregion

        # region private methods
        
        private void ReadMappingFiles()
        {
            // read all the mapping files from the initial path
            var selectedLaserSetup = "LaserDemo";
            // The same folder path is rebuilt in OKButtonPressed, and the two must match or saving
            // would delete and write in a different place.
            var laserMapFolder = Path.Combine(ApplicationFolders.ProfileFolder, Path.Combine(@"Laser", selectedLaserSetup));
            var laserMapFiles = Directory.GetFiles(laserMapFolder, "*" + global::A.Resources.Laser_MappingFileExtension);

            this.mappingFileList.Clear();
            laserRecipeNameList.Clear();
            hatechRecipeNameList.Clear();

            // build a temp list of laser recipe names and file names for the UI
            var profileDirRecipeList =
                LaserPropertyUtil.GetLaserRecipeNameList();
            var tempLaserRecipeList = new List<string>();
            // The leading empty string gives a blank choice, the same value a new file's
            // placeholder row uses. For example, recipe files A and B give the list "", A, B.
            tempLaserRecipeList.Add("");

            foreach (var fileName in profileDirRecipeList)
            {
                var nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
                tempLaserRecipeList.Add(nameWithoutExtension);
            }

            // create a hatech recipe name list for both UI and LaserToolMapping
            var tempHatechRecipeList = new List<string>();
            tempHatechRecipeList.Add("");

            var profileDirHatechRecipeList =
                LaserPropertyUtil.GetHatchRecipeNameList();
            foreach (var fullName in profileDirHatechRecipeList)
            {
                var name = Path.GetFileNameWithoutExtension(fullName);
                tempHatechRecipeList.Add(name);
            }

            // Items are copied into the existing list objects so the references already handed out
            // are kept.
            foreach (var item in tempLaserRecipeList)
            {
                laserRecipeNameList.Add(item);
            }

            foreach (var item in tempHatechRecipeList)
            {
                hatechRecipeNameList.Add(item);
            }

            // read all the map files
            foreach (var mapFile in laserMapFiles)
            {
                // The name without its extension is the key for both loading and saving a mapping.
                var mapWithoutFilename = Path.GetFileNameWithoutExtension(mapFile);

                // create the LaserMappingDataVM
                var laserMappingDataVM = CreateLaserToolMapping(mapWithoutFilename);

                // now add it to the UI collection
                this.mappingFileList.Add(laserMappingDataVM);
            }

            // Selects the first file, or null when the folder has none; the setter then refreshes
            // that entry.
            SelectedMappingVM = this.mappingFileList.FirstOrDefault();
        }

        /// <summary>
        /// The parent view model is constructed before the rows because each LaserMappingVM takes
        /// it as an argument; the rows are then added to the collection object that was passed to
        /// the parent.
        /// </summary>
        private LaserMappingDataVM CreateLaserToolMapping(string mappingFileName)
        {
            var laserToolMapping = LaserToolMapping.CreateLaserToolMapping(mappingFileName);
            ObservableCollection<LaserMappingVM> tempLaserMappingDataList = new ObservableCollection<LaserMappingVM>();
            LaserMappingDataVM laserMappingDataVM = new LaserMappingDataVM(mappingFileName, 
                laserToolMapping.RecipeMapMode, tempLaserMappingDataList, laserRecipeNameList, hatechRecipeNameList);

            var useHatechfRecipeMapping = false;
            // now create the LaserMappingDataVM
            foreach (KeyValuePair<string, LaserToolMapDetails> mappingData in laserToolMapping.MappingData)
            {
                tempLaserMappingDataList.Add(new LaserMappingVM(mappingData.Key, mappingData.Value, laserMappingDataVM));

                // A single row with a non-empty hatch recipe is enough to mark the whole file as
                // using hatch mapping.
                if (!string.IsNullOrEmpty(mappingData.Value.HatchRecipeName))
                {
                    useHatechfRecipeMapping = true;
                }
            }

            // The flag is only ever set to true here; when no row has a hatch recipe, the value
            // from the constructor is left as it is.
            if(useHatechfRecipeMapping)
              laserMappingDataVM.IsHatchRecipeMappingUsed = useHatechfRecipeMapping;

            return laserMappingDataVM;
        }

        private void WriteLaserToolMapping(string fileNamePath, LaserToolMapping laserToolMapping)
        {
            // The indented JSON is parsed back with JToken and printed again, so the file holds
            // the same JSON, reformatted. WriteAllText replaces any existing file.
            var laserToolMappingFile = JsonConvert.SerializeObject(laserToolMapping, Formatting.Indented);
            // write the text to the file
            File.WriteAllText(fileNamePath, JToken.Parse(laserToolMappingFile).ToString());
        }

        /// <summary>
        /// The existing names are handed to the dialog so it can check a new name against them.
        /// </summary>
        private void AddMappingFile()
        {
            var tempExistingMappingFileList = new List<string>();
            foreach (var item in this.MappingFileList)
            {
                tempExistingMappingFileList.Add(item.MappingFileName);
            }

            var laserNewFileVM = new LaserNewMappingFileNameVM(tempExistingMappingFileList);
            LaserNewMappingFileNameView laserNewFileView = new LaserNewMappingFileNameView(laserNewFileVM);

            var mode = LaserToolMapMode.LaserRecipe;
            var result = WindowHelper.ShowDialog(laserNewFileView);

            // ShowDialog returns a nullable bool, so only an explicit true adds an entry; false or
            // null leaves the list unchanged.
            if (result == true)
            {
                var tempMappingDataList = new ObservableCollection<LaserMappingVM>();

                // create LaserMappingDataVM            
                var laserMappingDataVM = new LaserMappingDataVM(laserNewFileVM.MappingFileName, mode, 
                    tempMappingDataList, laserRecipeNameList, hatechRecipeNameList);

                // A new entry starts dirty, so OK will write it even though none of its rows have
                // been edited.
                laserMappingDataVM.IsDirty = true;

                string laserRecipeName = string.Empty;
                string hatechRecipeName = string.Empty;
                // create one default LaserMappingVM
                var mappingDetails = new LaserToolMapDetails(laserRecipeName, hatechRecipeName);
                // The placeholder row is keyed "Dummy" and has empty laser and hatch recipe names.
                tempMappingDataList.Add(new LaserMappingVM("Dummy", mappingDetails, laserMappingDataVM));

                // create the new laser mapping data vm
                this.MappingFileList.Add(laserMappingDataVM);

                this.SelectedMappingVM = laserMappingDataVM;
                RaisePropertyChanged(() => SelectedMappingVM);
            }
        }

        /// <summary>
        /// The removed file stays on disk until OK runs, because the deletion pass only finds it
        /// missing from the list at that point.
        /// </summary>
        private void DeleteMappingFile()
        {
            // get the selected index
            // after deleting set the same index on the listbox
            if (SelectedMappingVM != null)
            {
                var index = MappingFileList.IndexOf(SelectedMappingVM);

                if (index >= 0)
                {
                    var isDeleted = MappingFileList.Remove(SelectedMappingVM);

                    RaisePropertyChanged(() => MappingFileList);

                    // The selection moves to the entry that slid into the removed slot, or to the
                    // new last entry. For example, deleting index 2 of three entries leaves a
                    // count of 2; since 2 is not below 2, index 1 is selected.
                    if (MappingFileList.Count > 0)
                    {
                        if (index < MappingFileList.Count)
                        {
                            SelectedMappingVM = MappingFileList[index];
                        }
                        else
                        {
                            SelectedMappingVM = MappingFileList[MappingFileList.Count - 1];
                        }

                        RaisePropertyChanged(() => SelectedMappingVM);
                    }
                }
            }
        }

        private void EditMappingFile()
        {
            // get the selected index
            int index = -1;
            if (SelectedMappingVM != null)
            {
                index = MappingFileList.IndexOf(SelectedMappingVM);
                if (index >= 0)
                {
                    // currently selected file name
                    List<string> existingFileList = new List<string>();
                    foreach (LaserMappingDataVM mappingDataVM in MappingFileList)
                    {
                        existingFileList.Add(mappingDataVM.MappingFileName);
                    }

                    // use the LaserNewMappingFileNameVM to edit the existing file name also
                    LaserNewMappingFileNameVM laserNewFileVM = new LaserNewMappingFileNameVM(existingFileList);
                    // The full list passed to the dialog still includes the current name, and
                    // SetEditingFileDetails tells the dialog which name is being edited.
                    laserNewFileVM.SetEditingFileDetails(SelectedMappingVM.MappingFileName);
                    var laserNewFileView = new LaserNewMappingFileNameView(laserNewFileVM);
                    
                    var result = WindowHelper.ShowDialog(laserNewFileView);
                    if (result == true)
                    {
                        // we need to not only change the name, we must update the whole new LaserToolMapping
                        LaserMappingDataVM updatedMappingDataVM = new LaserMappingDataVM(laserNewFileVM.MappingFileName, SelectedMappingVM.FirstColomnMapMode, 
                            SelectedMappingVM.LaserFileMappingDataList, laserRecipeNameList, hatechRecipeNameList);

                        // update flag to dirty
                        updatedMappingDataVM.IsDirty = true; 
                        // Replacing the item at the same index keeps its position in the list.
                        MappingFileList[index] = updatedMappingDataVM;

                        SelectedMappingVM = updatedMappingDataVM;
                    }

                    RaisePropertyChanged(() => MappingFileList);
                    RaisePropertyChanged(() => SelectedMappingVM);
                }
            }
        }

        private void OKButtonPressed()
        {
            try
            {
                var laserMapFolder = Path.Combine(ApplicationFolders.ProfileFolder, Path.Combine(@"Laser","LaserDemo"));

                // get all the file names currently used
                var tempExistingFileList = new List<string>();
                var tempPreviousMappingFileList = new List<string>();
                // Existing files are compared with list names using string.Equals, which is an
                // ordinal, case-sensitive comparison.
                string[] laserMapFiles = Directory.GetFiles(laserMapFolder, "*" + global::A.Resources.Laser_MappingFileExtension);

                foreach (var file in laserMapFiles)
                {
                    var tempFile = file;
                    var mapFileWithoutFileName = Path.GetFileNameWithoutExtension(tempFile);
                    tempExistingFileList.Add(mapFileWithoutFileName);

                    // Deletion runs before any file is written, so a renamed entry's old file is
                    // removed first and the new file is written afterwards.
                    var tempMappingFile = MappingFileList.FirstOrDefault(p => p.MappingFileName.Equals(mapFileWithoutFileName));
                    if (tempMappingFile == null) // the file no longer exists, delete it
                    {
                        var fileNameWithExt = mapFileWithoutFileName + global::A.Resources.Laser_MappingFileExtension;
                        File.Delete(Path.Combine(laserMapFolder, fileNameWithExt));
                    }
                }

                // go thru the list and save the file
                foreach (LaserMappingDataVM mappingDataVM in MappingFileList)
                {
                    // Only dirty entries are written; loaded files that were not changed keep
                    // their content on disk. Entries with an empty name are skipped.
                    if (mappingDataVM.IsDirty)
                    {
                        var mappingFileName = mappingDataVM.MappingFileName;
                        if (!string.IsNullOrEmpty(mappingFileName))
                        {
                            var tempFileName = mappingFileName + global::A.Resources.Laser_MappingFileExtension;
                            var fileToSavePath = Path.Combine(laserMapFolder, tempFileName);

                            // create a laser tool mapping from the mappingDataVM
                            var tempLaserToolMapping = new LaserToolMapping();
                            tempLaserToolMapping.MappingFileName = mappingFileName;
                            var tempMappingData = new Dictionary<string, LaserToolMapDetails>();
                            foreach (LaserMappingVM mappingVM in mappingDataVM.LaserFileMappingDataList)
                            {
                                var laserToolDetails = 
                                    new LaserToolMapDetails(mappingVM.LaserRecipeName, mappingVM.HatchRecipeName);
                                // Dictionary.Add throws if two rows share a tool name. The
                                // exception is rethrown after the deletions and any earlier writes
                                // are already done, and that entry stays dirty.
                                tempMappingData.Add(mappingVM.ToolName, laserToolDetails);
                            }

                            tempLaserToolMapping.MappingData = tempMappingData;
                            // The saved map mode comes from the entry, so a renamed entry keeps
                            // the mode of the one it replaced.
                            tempLaserToolMapping.RecipeMapMode = mappingDataVM.FirstColomnMapMode;

                            WriteLaserToolMapping(fileToSavePath, tempLaserToolMapping);

                            // set the flag back
                            mappingDataVM.IsDirty = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Acts as the can-execute check for Delete and Edit, which both need a selected entry to
        /// act on.
        /// </summary>
        private bool IsFileSelected()
        {
            return SelectedMappingVM != null;
        }

        #endregion
    }
}
