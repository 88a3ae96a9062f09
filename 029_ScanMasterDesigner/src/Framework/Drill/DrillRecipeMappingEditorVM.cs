using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.Framework.Drill
{
    /// <summary>
    /// The drill recipe mapping editor: the mapping files of the profile's Drill folder (each a
    /// drill tool to recipe map, saved as JSON), added, renamed and deleted here and written back on
    /// OK, like the laser recipe mapping editor.
    /// </summary>
    public class DrillRecipeMappingEditorVM : PropertyStoreViewModelBase
    {
        private readonly ObservableCollection<DrillMappingDataVM> mappingFileList = new ObservableCollection<DrillMappingDataVM>();
        private readonly List<string> recipeNameList = new List<string>();
        private DrillMappingDataVM selectedMappingVM;

        public DrillRecipeMappingEditorVM()
        {
            ReadMappingFiles();
        }

        public ObservableCollection<DrillMappingDataVM> MappingFileList => mappingFileList;

        public DrillMappingDataVM SelectedMappingVM
        {
            get => selectedMappingVM;
            set
            {
                selectedMappingVM = value;
                RaisePropertyChanged(() => SelectedMappingVM);
                if (selectedMappingVM != null)
                {
                    selectedMappingVM.RefreshUI();
                }
            }
        }

        public DelegateCommand AddMappingFileCommand => new DelegateCommand(AddMappingFile);

        public DelegateCommand DeleteMappingFileCommand => new DelegateCommand(DeleteMappingFile, IsFileSelected);

        public DelegateCommand EditMappingFileCommand => new DelegateCommand(EditMappingFile, IsFileSelected);

        public DelegateCommand OKButtonCommand => new DelegateCommand(OKButtonPressed);

        private static string MappingFolder => Path.Combine(ApplicationFolders.ProfileFolder, "Drill");

        private static string MappingFileExtension => global::A.Resources.DrillShape_MappingFileExtension;

        private void ReadMappingFiles()
        {
            // The leading empty entry is the "no recipe" choice.
            recipeNameList.Add("");
            string recipeFolder = Path.Combine(ApplicationFolders.ProfileFolder, "DrillRecipeFiles");
            if (Directory.Exists(recipeFolder))
            {
                recipeNameList.AddRange(Directory.GetFiles(recipeFolder, "*" + global::A.Resources.DrillShape_RecipeFileExtension).Select(Path.GetFileNameWithoutExtension));
            }

            if (Directory.Exists(MappingFolder))
            {
                foreach (string mapFile in Directory.GetFiles(MappingFolder, "*" + MappingFileExtension))
                {
                    DrillMappingData mappingData = JsonConvert.DeserializeObject<DrillMappingData>(File.ReadAllText(mapFile));
                    var rows = new ObservableCollection<DrillMappingVM>(mappingData.MappingData.Select(pair => new DrillMappingVM(pair.Key, pair.Value, recipeNameList)));
                    mappingFileList.Add(new DrillMappingDataVM(Path.GetFileNameWithoutExtension(mapFile), rows, recipeNameList));
                }
            }

            SelectedMappingVM = mappingFileList.FirstOrDefault();
        }

        private List<string> MappingFileNames()
        {
            return mappingFileList.Select(item => item.MappingFileName).ToList();
        }

        private void AddMappingFile()
        {
            var newFileVM = new DrillNewMappingFileNameVM(MappingFileNames());
            if (WindowHelper.ShowDialog(new DrillNewMappingFileNameView(newFileVM)) == true)
            {
                var mappingDataVM = new DrillMappingDataVM(newFileVM.MappingFileName, new ObservableCollection<DrillMappingVM>(), recipeNameList);
                mappingDataVM.IsDirty = true;
                mappingFileList.Add(mappingDataVM);
                SelectedMappingVM = mappingDataVM;
            }
        }

        private void DeleteMappingFile()
        {
            int index = mappingFileList.IndexOf(SelectedMappingVM);
            if (index >= 0)
            {
                mappingFileList.RemoveAt(index);
                SelectedMappingVM = mappingFileList.Count == 0 ? null : mappingFileList[System.Math.Min(index, mappingFileList.Count - 1)];
            }
        }

        private void EditMappingFile()
        {
            int index = mappingFileList.IndexOf(SelectedMappingVM);
            if (index >= 0)
            {
                var newFileVM = new DrillNewMappingFileNameVM(MappingFileNames());
                newFileVM.SetEditingFileDetails(SelectedMappingVM.MappingFileName);
                if (WindowHelper.ShowDialog(new DrillNewMappingFileNameView(newFileVM)) == true)
                {
                    var renamed = new DrillMappingDataVM(newFileVM.MappingFileName, SelectedMappingVM.DrillFileMappingDataList, recipeNameList);
                    renamed.IsDirty = true;
                    mappingFileList[index] = renamed;
                    SelectedMappingVM = renamed;
                }
            }
        }

        /// <summary>
        /// Deletes the files whose mapping was removed or renamed, then writes the changed ones.
        /// </summary>
        private void OKButtonPressed()
        {
            Directory.CreateDirectory(MappingFolder);
            foreach (string mapFile in Directory.GetFiles(MappingFolder, "*" + MappingFileExtension))
            {
                if (!MappingFileNames().Contains(Path.GetFileNameWithoutExtension(mapFile)))
                {
                    File.Delete(mapFile);
                }
            }

            foreach (DrillMappingDataVM mappingDataVM in mappingFileList.Where(item => item.IsDirty && !string.IsNullOrEmpty(item.MappingFileName)))
            {
                var mappingData = new DrillMappingData { MappingFileName = mappingDataVM.MappingFileName };
                foreach (DrillMappingVM row in mappingDataVM.DrillFileMappingDataList)
                {
                    mappingData.MappingData.Add(row.ToolName, row.RecipeName);
                }

                File.WriteAllText(Path.Combine(MappingFolder, mappingDataVM.MappingFileName + MappingFileExtension), JsonConvert.SerializeObject(mappingData, Formatting.Indented));
                mappingDataVM.IsDirty = false;
            }
        }

        private bool IsFileSelected()
        {
            return SelectedMappingVM != null;
        }
    }
}
