/*
 * Holds the tool-to-recipe mappings of one mapping file and lets the user add, edit and delete
 * them through a modal dialog. DrillMappingVM is a plain row, and DrillMappingDataVM owns an
 * observable collection of rows plus the current selection. Add and edit both build a
 * DrillMappingCreationVM from the tool names already present and show it in
 * DrillMappingCreationView. Only on a true dialog result do they read its tool and recipe back
 * into a new row. Property setters here raise no notifications, so selection changes are announced
 * with explicit RaisePropertyChanged calls.
 */
namespace ScanMasterDesigner.Framework.Drill
{
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// One mapping row: a tool name, its recipe name and the recipe choices for it. Setters only
    /// store values and the class raises no change events, so EditMapping replaces a whole row in
    /// the collection rather than setting these properties.
    /// </summary>
    [DataTemplateView(typeof(DrillMappingView))]
    public class DrillMappingVM
    {
        private string recipeName;
        private string toolName;
        /// <summary>
        /// Keeps the reference it is given; every row that DrillMappingDataVM creates receives the
        /// same project recipe list object.
        /// </summary>
        private IList<string> recipeNameList;

        public DrillMappingVM(string fileIndexName, string mappedFileName, IList<string> recipeFileNameList)
        {
            this.ToolName = fileIndexName;
            this.RecipeName = mappedFileName;
            this.RecipeNameList = recipeFileNameList;
        }

        public string RecipeName
        {
            get
            {
                return this.recipeName;
            }

            set
            {
                this.recipeName = value;
            }
        }

        public string ToolName
        {
            get
            {
                return this.toolName;
            }

            set
            {
                this.toolName = value;
            }
        }

        public IList<string> RecipeNameList
        {
            get { return this.recipeNameList; }
            set { this.recipeNameList = value; }
        }
    }

    /// <summary>
    /// Mapping data view model
    /// </summary>
    public class DrillMappingDataVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Project recipe names, passed to each creation dialog as the recipe choices and to each
        /// row this class creates.
        /// </summary>
        private readonly IList<string> projectRecipeList;

        private string mappingFileName;

        private ObservableCollection<DrillMappingVM> drillFileMappingDataList;

        /// <summary>
        /// The row that edit and delete act on; while it is null, CanDeleteOrEditMapping disables
        /// both commands.
        /// </summary>
        private DrillMappingVM selectedMappingData;

        /// <summary>
        /// Set to true on each confirmed add, edit or delete; nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillMappingDataVM" /> class.
        /// </summary>
        /// <param name="mappingFileName">Mapping file name</param>
        /// <param name="drillFileMappingVM">Base file mapping VM</param>
        /// <param name="recipeNameList">Recipe name list</param>
        public DrillMappingDataVM(string mappingFileName, ObservableCollection<DrillMappingVM> drillFileMappingVM, IList<string> recipeNameList)
        {
            this.DrillFileMappingDataList = new ObservableCollection<DrillMappingVM>();
            this.MappingFileName = mappingFileName;
            // The caller's collection itself is stored, so rows added, replaced or removed here
            // change that same collection.
            this.DrillFileMappingDataList = drillFileMappingVM;
            this.projectRecipeList = recipeNameList;
        }

        /// <summary>
        /// Gets or sets the mapping file name for the drill mapping vm.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the drill file mapping data list.
        /// </summary>
        public ObservableCollection<DrillMappingVM> DrillFileMappingDataList
        {
            get
            {
                return this.drillFileMappingDataList;
            }

            set
            {
                this.drillFileMappingDataList = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected mapping data.
        /// </summary>
        public DrillMappingVM SelectedMappingData
        {
            get
            {
                return this.selectedMappingData;
            }

            set
            {
                this.selectedMappingData = value;
            }
        }

        /// <summary>
        /// Gets the add mapping command.
        /// </summary>
        public DelegateCommand AddMappingCommand
        {
            // Each read builds a new command, and no can-execute delegate is passed for adding.
            get
            {
                return new DelegateCommand(this.AddMapping);
            }
        }

        /// <summary>
        /// Gets the delete mapping command.
        /// </summary>
        public DelegateCommand DeleteMappingCommand
        {
            get
            {
                return new DelegateCommand(this.DeleteMapping, this.CanDeleteOrEditMapping);
            }
        }

        /// <summary>
        /// Gets the edit mapping command.
        /// </summary>
        public DelegateCommand EditMappingCommand
        {
            get
            {
                return new DelegateCommand(this.EditMapping, this.CanDeleteOrEditMapping);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is dirty.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }

            set
            {
                this.isDirty = value;
            }
        }

        /// <summary>
        /// Collects the current tool names so that the creation dialog proposes the first unused
        /// Tool_N and keeps OK disabled for any name already taken. For example, with rows Tool_1
        /// and Tool_2 it proposes Tool_3.
        /// </summary>
        private void AddMapping()
        {
            List<string> fileIndexList = new List<string>();

            foreach (DrillMappingVM mappingData in this.DrillFileMappingDataList)
            {
                fileIndexList.Add(mappingData.ToolName);
            }

            DrillMappingCreationVM drillMappingCreationVM = new DrillMappingCreationVM(fileIndexList, this.projectRecipeList);
            var result = WindowHelper.ShowDialog(new DrillMappingCreationView(drillMappingCreationVM));
            // Only a true result adds a row; any other result leaves the collection, the selection
            // and IsDirty unchanged.
            if (result == true)
            {
                this.IsDirty = true;
                DrillMappingVM drillMappingData = new DrillMappingVM(
                    drillMappingCreationVM.ToolName,
                    drillMappingCreationVM.RecipeName,
                    this.projectRecipeList);

                // The new row is selected, then appended, and then SelectedMappingData is raised
                // explicitly because its setter does not notify.
                this.SelectedMappingData = drillMappingData;
                this.DrillFileMappingDataList.Add(drillMappingData);
                this.RaisePropertyChanged(() => this.SelectedMappingData);
            }
        }

        /// <summary>
        /// Removes the selected row and moves the selection to the row that slid into its index, or
        /// to the new last row. Example: deleting B from [A, B, C] at index 1 leaves [A, C] and
        /// selects C; deleting C at index 2 leaves [A, B], and since 2 is not below the new count
        /// of 2, B is selected.
        /// </summary>
        private void DeleteMapping()
        {
            if (this.SelectedMappingData != null)
            {
                // A selection that is not in the collection gives -1, and nothing is removed or
                // marked dirty.
                var indexToRemove = this.DrillFileMappingDataList.IndexOf(this.SelectedMappingData);
                if (indexToRemove >= 0)
                {
                    this.IsDirty = true;
                    var isRemoved = this.DrillFileMappingDataList.Remove(this.SelectedMappingData);
                    if (this.DrillFileMappingDataList.Count > 0)
                    {
                        if (indexToRemove < this.DrillFileMappingDataList.Count)
                        {
                            this.SelectedMappingData = this.DrillFileMappingDataList[indexToRemove];
                        }
                        else
                        {
                            this.SelectedMappingData = this.DrillFileMappingDataList[this.DrillFileMappingDataList.Count - 1];
                        }

                        this.RaisePropertyChanged(() => this.SelectedMappingData);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the same dialog in edit mode. The tool-name list still contains the selected row's
        /// own name, so SetEditingMappingDetails records it as the old name, and CanOkCommand then
        /// accepts that unchanged name while rejecting every other existing one.
        /// </summary>
        private void EditMapping()
        {
            if (this.SelectedMappingData != null)
            {
                int index = this.DrillFileMappingDataList.IndexOf(this.SelectedMappingData);
                if (index >= 0)
                {
                    List<string> fileIndexList = new List<string>();

                    foreach (DrillMappingVM mappingData in this.DrillFileMappingDataList)
                    {
                        fileIndexList.Add(mappingData.ToolName);
                    }

                    DrillMappingCreationVM drillMappingCreationVM = new DrillMappingCreationVM(
                           fileIndexList,
                           this.projectRecipeList);

                    drillMappingCreationVM.SetEditingMappingDetails(
                        this.SelectedMappingData.ToolName,
                        this.SelectedMappingData.RecipeName);

                    var result = WindowHelper.ShowDialog(new DrillMappingCreationView(drillMappingCreationVM));
                    if (result == true)
                    {
                        this.IsDirty = true;
                        DrillMappingVM drillMappingData = new DrillMappingVM(
                            drillMappingCreationVM.ToolName,
                            drillMappingCreationVM.RecipeName,
                            this.projectRecipeList);

                        // The new row goes into the same index, which keeps the row's position;
                        // both the list and the selection are then raised.
                        this.DrillFileMappingDataList[index] = drillMappingData;
                        this.SelectedMappingData = drillMappingData;
                        this.RaisePropertyChanged(() => this.DrillFileMappingDataList);
                        this.RaisePropertyChanged(() => this.SelectedMappingData);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first row, or null when the collection is empty, and notifies bindings of
        /// the new selection.
        /// </summary>
        public void RefreshUI()
        {
            this.SelectedMappingData = this.DrillFileMappingDataList.FirstOrDefault();
            this.RaisePropertyChanged(() => this.SelectedMappingData);
        }

        private bool CanDeleteOrEditMapping()
        {
            return this.SelectedMappingData != null;
        }
    }
}
