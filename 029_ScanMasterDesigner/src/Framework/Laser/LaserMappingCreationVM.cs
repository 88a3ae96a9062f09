/*
 * Backs the dialog that adds or edits one laser mapping entry, which pairs a tool name with a
 * laser recipe and a hatch recipe. The constructor preselects the first entry of each recipe list
 * and proposes a tool name that is not yet in use. SetEditingMappingDetails, called afterwards for
 * an edit, loads an existing entry and changes the title. In color map mode the user picks a color
 * name, and the SelectedColor, ColorNameText and ToolName setters chain together, so choosing
 * "Orange" stores the code "138" as the tool name. The OK command is enabled only while
 * ValidateData accepts the current name.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using ScanMasterDesigner.Framework.Wpf;
using System.Linq;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.Framework.Laser
{
    public class LaserMappingCreationVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Names already used by other mappings; a new name must not appear here, except the name
        /// of the entry being edited.
        /// </summary>
        private IList<string> availableToolNames;
        private IList<string> laserRecipeNames;
        private IList<string> hatchRecipeNames;
        /// <summary>
        /// Empty for a new entry; SetEditingMappingDetails sets it so that ValidateData still
        /// accepts an entry that keeps its own name.
        /// </summary>
        private string editingToolName;
        private LaserMappingDataVM laserMappingDataVM;
        /// <summary>
        /// Color names offered for picking, filled in a fixed order by InitializeColorList; each
        /// one has a code in GetToolNameFrom.
        /// </summary>
        private List<string> availableToolColors;

        private string title;
        private string selectedColor;

        private string colorNameText;
        private string laserRecipeName;
        private string toolName;
        private string hatchRecipeName;

        public LaserMappingCreationVM(IList<string> toolNameList, IList<string> laserRecipeNameList, IList<string> hatchRecipeNameList, LaserMappingDataVM laserMappingDataVM)
        {
            this.laserMappingDataVM = laserMappingDataVM;

            this.availableToolNames = toolNameList;
            this.laserRecipeNames = laserRecipeNameList;
            this.hatchRecipeNames = hatchRecipeNameList;

            this.availableToolColors = new List<string>();
            // An empty list leaves that recipe name null.
            if (this.laserRecipeNames.Count > 0)
            {
                this.LaserRecipeName = this.laserRecipeNames[0];
            }
            if (this.hatchRecipeNames.Count > 0)
            {
                this.HatchRecipeName = this.hatchRecipeNames[0];
            }

            // Runs before the default name is chosen because it sets SelectedColor to "Red", which
            // through ColorNameText writes "255" into ToolName; the lines below then overwrite
            // that name.
            this.InitializeColorList();

            this.editingToolName = string.Empty;
            string initialToolName = string.Empty;
            if (this.MapMode == LaserToolMapMode.Color)
            {
                initialToolName = "Tool";
            }
            // Counts up from 0 until the name is free. With "0" and "1" already used and a mode
            // other than color, the proposal is "2"; in color mode the names take the form
            // "Tool0", "Tool1".
            int toolNumber = 0;
            string defaultName = initialToolName + toolNumber.ToString();
            while (toolNameList.Contains(defaultName))
            {
                toolNumber++;
                defaultName = initialToolName + toolNumber.ToString();
            }

            this.ToolName = defaultName;

            if (this.MapMode == LaserToolMapMode.Color)
            {
                // Select the color matching the default tool name
                this.SelectedColor = GetColorNameFrom(this.ToolName);
            }

            this.title = "Add";
        }

        #region Public Members

        public string LaserRecipeName
        {
            get
            {
                return this.laserRecipeName;
            }

            set
            {
                this.laserRecipeName = value;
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
                // Assigning "Automation" here is ignored and the earlier name stays; only
                // SetEditingMappingDetails stores that value, by writing the field directly.
                if (!string.Equals(value, "Automation"))
                {
                    this.toolName = value;
                }
            }
        }

        public IList<string> LaserRecipeNameList
        {
            get
            {
                return this.laserRecipeNames;
            }
        }

        /// <summary>
        /// Picks the label for the name field from the resources, reading the mode from the shared
        /// mapping data on every call.
        /// </summary>
        public string ToolNameText
        {
            get
            {
                string toolNameText = Properties.Resources.LaserMapping_Name;
                if (this.laserMappingDataVM.FirstColomnMapMode == LaserToolMapMode.Color)
                {
                    toolNameText = Properties.Resources.LaserMapping_Color;
                }

                return toolNameText;
            }
        }

        /// <summary>
        /// Not stored here; it follows the mapping data passed to the constructor, so a later
        /// change there also changes validation and labels.
        /// </summary>
        public LaserToolMapMode MapMode
        {
            get { return this.laserMappingDataVM.FirstColomnMapMode; }
        }

        public DelegateCommand OKButtonCommand
        {
            // Each read builds a new command bound to Execute and CanOk.
            get { return new DelegateCommand(this.Execute, this.CanOk); }
        }

        public string Title
        {
            get { return this.title; }
        }

        public List<string> ColorNameList
        {
            get { return this.availableToolColors; }
        }

        public string ColorNameText
        {
            get
            {
                return this.colorNameText;
            }

            set
            {
                // Ignored as in ToolName, and no change is raised.
                if (string.Equals(value, "Automation"))
                {
                    return;
                }

                this.colorNameText = value;

                // A known color name becomes its code, so "Blue" gives "110"; any other text
                // passes through unchanged as the tool name.
                string toolName = GetToolNameFrom(this.colorNameText);
                this.ToolName = toolName;

                this.RaisePropertyChanged(() => this.ColorNameText);
            }
        }

        public bool IsToolNameEditable
        {
            get
            {
                // True only when the stored name is "Automation", which only
                // SetEditingMappingDetails can store.
                return string.Equals(this.ToolName, "Automation") == true;
            }
        }

        public string SelectedColor
        {
            get
            {
                return this.selectedColor;
            }

            set
            {
                // The choice flows on through ColorNameText into ToolName, so picking "Green"
                // makes the tool name "37".
                this.selectedColor = value;
                this.ColorNameText = this.selectedColor;
                this.RaisePropertyChanged(() => this.ColorNameText);
            }
        }

        public IList<string> HatchRecipeNameList
        {
            get
            {
                return this.hatchRecipeNames;
            }
        }

        public string HatchRecipeName
        {
            get
            {
                return this.hatchRecipeName;
            }

            set
            {
                this.hatchRecipeName = value;
            }
        }

        #endregion // Public Members

        #region Implementation Methods

        /// <summary>
        /// The name must be non-empty and unused, unless it equals the name being edited. In color
        /// mode it must also be a number from 0 to 255, or "Automation", after mapping a color name
        /// to its code.
        /// </summary>
        private bool ValidateData()
        {
            bool returnValue = false;

            // An empty or null name never passes.
            if (!string.IsNullOrEmpty(this.ToolName))
            {
                if (!this.availableToolNames.Contains(this.ToolName))
                {
                    returnValue = true;
                }

                // It's ok for scan tool name to be the same as the scan tool name being edited
                if (!string.IsNullOrEmpty(this.editingToolName))
                {
                    // During an edit with the name unchanged, the entry passes even though
                    // availableToolNames contains it.
                    if (this.editingToolName.Equals(this.ToolName))
                    {
                        returnValue = true;
                    }
                }
            }

            if (returnValue)
            {
                if (this.MapMode == LaserToolMapMode.Color)
                {
                    // A color name maps to its code, for example "Red" to "255"; the code must lie
                    // in the range, so "300" is rejected.
                    string colorName = GetToolNameFrom(this.ToolName);
                    int number = 0;
                    bool isNumber = false;
                    // Text that is not a known color, such as "Purple", passes through unchanged,
                    // fails TryParse, and is then accepted only if it equals "Automation".
                    if (Int32.TryParse(colorName, out number) && (number >= 0 && number <= 255))
                    {
                        isNumber = true;
                    }

                    if (!isNumber)
                    {
                        if (!string.Equals(colorName, "Automation"))
                        {
                            returnValue = false;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Does no work; the OK command's only logic in this class is the CanOk check.
        /// </summary>
        private void ButtonCommandHandler()
        {
            // nothing to do
        }

        /// <summary>
        /// The order of these calls is the order the colors appear in ColorNameList.
        /// </summary>
        private void InitializeColorList()
        {
            this.availableToolColors.Add("Red");
            this.availableToolColors.Add("Orange");
            this.availableToolColors.Add("Yellow");
            this.availableToolColors.Add("Green");
            this.availableToolColors.Add("Light Blue");
            this.availableToolColors.Add("Blue");
            this.availableToolColors.Add("Pink");

            // Set selected color to a default value
            this.SelectedColor = "Red";
        }

        /// <summary>
        /// Maps each of the seven listed color names to its code as text; any other input,
        /// including codes, null and "Automation", comes back unchanged.
        /// </summary>
        private static string GetToolNameFrom(string colorNameText)
        {
            string toolName = colorNameText;
            switch (colorNameText)
            {
                case "Red":
                    toolName = "255";
                    break;
                case "Orange":
                    toolName = "138";
                    break;
                case "Yellow":
                    toolName = "118";
                    break;
                case "Green":
                    toolName = "37";
                    break;
                case "Light Blue":
                    toolName = "125";
                    break;
                case "Blue":
                    toolName = "110";
                    break;
                case "Pink":
                    toolName = "140";
                    break;
            }

            return toolName;
        }

        /// <summary>
        /// The inverse of GetToolNameFrom for the same seven pairs, so a stored code shows as its
        /// color; unknown text comes back unchanged.
        /// </summary>
        private static string GetColorNameFrom(string toolName)
        {
            string colorName = toolName;
            switch (toolName)
            {
                case "255":
                    colorName = "Red";
                    break;
                case "138":
                    colorName = "Orange";
                    break;
                case "118":
                    colorName = "Yellow";
                    break;
                case "37":
                    colorName = "Green";
                    break;
                case "125":
                    colorName = "Light Blue";
                    break;
                case "110":
                    colorName = "Blue";
                    break;
                case "140":
                    colorName = "Pink";
                    break;
            }

            return colorName;
        }

        #endregion // Implementation Methods

        #region Public Methods

        /// <summary>
        /// Call this after the constructor to turn the dialog into an edit. Setting SelectedColor
        /// runs the color chain, so "138" ends as the color "Orange" and the tool name "138". An
        /// empty recipe name falls back to the first list entry, as in the constructor.
        /// </summary>
        public void SetEditingMappingDetails(string currentToolName, string laserRecipeName, string hatchRecipeName)
        {
            this.editingToolName = currentToolName;
            this.SelectedColor = GetColorNameFrom(currentToolName);

            // Both setters ignore "Automation", so the SelectedColor assignment above has no
            // effect on the name for this value.
            if (string.Equals(currentToolName, "Automation"))
            {
                // Set the backing fields directly so the text appears filled in when editing
                this.colorNameText = currentToolName;
                this.toolName = currentToolName;
                this.RaisePropertyChanged(() => this.ColorNameText); // tell UI to update
            }

            if (!string.IsNullOrEmpty(laserRecipeName))
            {
                this.LaserRecipeName = laserRecipeName;
            }
            else if (this.laserRecipeNames.Count > 0)
            {
                this.LaserRecipeName = this.laserRecipeNames[0];
            }
            if (!string.IsNullOrEmpty(hatchRecipeName))
            {
                this.HatchRecipeName = hatchRecipeName;
            }
            else if (this.hatchRecipeNames.Count > 0)
            {
                this.HatchRecipeName = this.hatchRecipeNames[0];
            }

            this.title = "Edit";
        }

        public void GetCorrectedRecipeNames(ref string updatedLaserRecipeName, ref string updatedHatchRecipeName)
        {
            updatedLaserRecipeName = this.LaserRecipeName;
            updatedHatchRecipeName = this.HatchRecipeName;

            string none = "<none>";
            if (string.Equals(this.LaserRecipeName, none))
            {
                updatedLaserRecipeName = string.Empty;
            }

            if (string.Equals(this.HatchRecipeName, none))
            {
                updatedHatchRecipeName = string.Empty;
            }
        }

        #endregion // Public Methods

        #region Event Handlers

        private void Execute()
        {
            // ok button
            this.ButtonCommandHandler();
        }

        private bool CanOk()
        {
            return this.ValidateData();
        }

        #endregion // Event Handlers
    }
}
