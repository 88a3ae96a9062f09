namespace ScanMasterDesigner.Framework.Drill
{
    using ScanMasterDesigner.Framework.Wpf;
    using System.Collections.Generic;

    /// <summary>
    /// Mapping Creation view model
    /// </summary>
    public class DrillMappingCreationVM : PropertyStoreViewModelBase
    {
        private readonly IList<string> allToolNameList;
        private readonly IList<string> recipeNameList;
        private string oldToolName;
        private string title;
        private string recipeName;
        private string toolName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillMappingCreationVM" /> class.
        /// </summary>
        /// <param name="toolNameList">Tool name list</param>
        /// <param name="recipeNameList">Recipe name list</param>
        public DrillMappingCreationVM(IList<string> toolNameList, IList<string> recipeNameList)
        {
            // The list is kept by reference, so CanOkCommand checks names against the caller's
            // list as it is at that moment.
            this.allToolNameList = toolNameList;

            this.recipeNameList = recipeNameList;
            // Defaults to the first recipe. With no recipes, RecipeName stays null and OK remains
            // disabled.
            if (this.recipeNameList.Count > 0)
            {
                this.RecipeName = this.recipeNameList[0];
            }

            this.oldToolName = string.Empty;
            // The default is the lowest free "Tool_N", starting at 1. For example, with Tool_1 and
            // Tool_3 taken, it picks Tool_2.
            string fileIndexPrefix = "Tool_";
            int fileIndexNumber = 1;
            string toolName = fileIndexPrefix + fileIndexNumber.ToString();
            while (toolNameList.Contains(toolName))
            {
                fileIndexNumber = fileIndexNumber + 1;
                toolName = fileIndexPrefix + fileIndexNumber.ToString();
            }

            this.ToolName = toolName;
            this.title = "New Mapping";
        }

        /// <summary>
        /// Gets or sets the recipe name for the mapping attribute.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the tool name for the mapping attribute.
        /// </summary>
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

        /// <summary>
        /// Gets recipe name list.
        /// </summary>
        public IList<string> RecipeNameList
        {
            get
            {
                return this.recipeNameList;
            }
        }

        /// <summary>
        /// Gets the ok button command for the drill mapping creation vm.
        /// </summary>
        public DelegateCommand OKButtonCommand
        {
            get
            {
                return new DelegateCommand(this.OKCommand, this.CanOkCommand);
            }
        }

        /// <summary>
        /// Gets the title for the mapping creation vm.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
        }

        /// <summary>
        /// Checks weather the ok button can be enabled
        /// </summary>
        /// <returns>Can enable ok button or not</returns>
        private bool CanOkCommand()
        {
            bool isOkEnabled = false;
            if (!string.IsNullOrEmpty(this.ToolName))
            {
                if (!string.IsNullOrEmpty(this.RecipeName))
                {
                    if (!this.allToolNameList.Contains(this.ToolName))
                    {
                        isOkEnabled = true;
                    }

                    // Overrides the duplicate check: the original tool name is still in
                    // allToolNameList, yet keeping it must stay valid.
                    if (!string.IsNullOrEmpty(this.oldToolName))
                    {
                        if (this.oldToolName.Equals(this.ToolName))
                        {
                            isOkEnabled = true;
                        }
                    }
                }
            }

            return isOkEnabled;
        }

        private void OKCommand()
        {
        }

        /// <summary>
        /// Method to set the editing file details
        /// </summary>
        /// <param name="currentToolName">Current tool name</param>
        /// <param name="recipeName">Recipe name</param>
        public void SetEditingMappingDetails(string currentToolName, string recipeName)
        {
            this.oldToolName = currentToolName;
            this.ToolName = currentToolName;
            this.RecipeName = recipeName;
            this.title = "Edit Mapping";
        }
    }
}
