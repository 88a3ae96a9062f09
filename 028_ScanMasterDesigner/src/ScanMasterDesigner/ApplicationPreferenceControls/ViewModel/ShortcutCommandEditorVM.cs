using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// ViewModel of Application preference keyboard shortcut tab.
    /// </summary>
    public class ShortcutCommandEditorVM : PropertyStoreViewModelBase, IShortcutCommandEditorServices, IProjectTypePreferenceEditor
    {
        #region Fields

        /// <summary>
        /// Working copy of the preference shortcut overrides, keyed by command name. It is written
        /// to the preferences only by CommitValues.
        /// </summary>
        private Dictionary<string, CustomKeyGesture> _ShortcutCommands;
        private ObservableCollection<ShortcutKeyVM> _ShortcutCommandSource = new ObservableCollection<ShortcutKeyVM>();
        private IApplicationService _ApplicationServices;

        #endregion

        #region C'tor

        public ShortcutCommandEditorVM(IApplicationService applicationServices)
        {
            _ShortcutCommands = new Dictionary<string, CustomKeyGesture>();

            // Must be assigned before generateShortcutCommandsVM, which reads the preferences and
            // project type managers through it.
            ApplicationServices = applicationServices;

            generateShortcutCommandsVM();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets all application services.
        /// </summary>
        public IApplicationService ApplicationServices
        {
            get
            {
                return _ApplicationServices;
            }
            set
            {
                _ApplicationServices = value;
            }
        }

        /// <summary>
        /// Gets the filtered shortcut commands.
        /// </summary>
        public ObservableCollection<ShortcutKeyVM> FilteredShortcutKeys
        {
            get { return GetFromStore(() => FilteredShortcutKeys); }
            private set { SetToStore(() => FilteredShortcutKeys, value); }
        }

        /// <summary>
        /// Gets a Boolean value that indicates whether the property is editable by the current user.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                // Evaluated on every read, so a change to the current user's rights shows on the
                // next binding refresh.
                bool isEditable = UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.KeyBoardShortcut);
                return isEditable;
            }
        }

        /// <summary>
        /// Gets or sets selected shortcut command.
        /// </summary>
        public ShortcutKeyVM SelectedShortcut
        {
            get { return GetFromStore(() => SelectedShortcut); }
            set
            {
                SetToStore(() => SelectedShortcut, value);
                if (value != null)
                {
                    // Loads the item's gesture into the editor so edits start from its current
                    // assignment. Setting null keeps the previous SelectedKeyGesture.
                    SelectedKeyGesture = value.KeyGesture;
                    RaisePropertyChanged(() => SelectedKeyGesture);
                }
                RaisePropertyChanged(() => CurrentlyAssignedShortcutCommand);
            }
        }

        /// <summary>
        /// Gets a validation message for selected shortcut.
        /// </summary>
        public string CurrentlyAssignedShortcutCommand
        {
            get
            {
                bool isKeyInUse = false;
                string assignedShortcutKey = string.Empty;
                ShortcutKey skey = null;

                if (SelectedShortcut != null)
                {
                    skey = SelectedShortcut.ShortcutKey;

                    //check if the shortcut key exists in main Keyboard shortcut settings or its empty
                    if (skey.Customizable == true)
                    {
                        // True when the chosen gesture is the one the command already has, so its
                        // own key is never reported as a conflict with itself.
                        bool useShortCutKey = this.GetAssignedShortcut((skey).Command).AreEqual(SelectedKeyGesture);

                        // Key.None means no key and is never looked up as a conflict.
                        if (SelectedKeyGesture.Key != Key.None)
                        {
                            assignedShortcutKey = GetExistingShortcutCommandName(SelectedKeyGesture);

                            if (!string.IsNullOrEmpty(assignedShortcutKey))
                            {
                                isKeyInUse = true;
                            }
                        }

                        if (useShortCutKey == false && isKeyInUse)
                        {
                            // Format arguments are the owning command name, then the key text.
                            string validationMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                LocalizingResources.ApplicationPreferences_KeyboardShortcutAlreadyInUse_Msg,
                                assignedShortcutKey, ShortcutKey.KeysToString(SelectedKeyGesture));

                            return validationMessage;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets selected key gesture data.
        /// </summary>
        public CustomKeyGesture SelectedKeyGesture
        {
            get { return GetFromStore(() => SelectedKeyGesture); }
            set { bool result = SetToStore(() => SelectedKeyGesture, value); }
        }

        /// <summary>
        /// Gets the command called when selected key gesture is changed.
        /// </summary>
        public DelegateCommand<CustomKeyGesture> SelectedKeyGestureChangedCommand
        {
            get { return new DelegateCommand<CustomKeyGesture>(HandleSelectedKeyGestureChangedCommand); }
        }

        /// <summary>
        /// Gets change shortcut commnad.
        /// </summary>
        public DelegateCommand ChangeShortcutCommand
        {
            // A new command instance is built on each read, with canChangeShortCut as its
            // can-execute check.
            get { return new DelegateCommand(HandleChangeShortcutCommand, canChangeShortCut); }
        }

        /// <summary>
        /// Gets or sets Filter text.
        /// </summary>
        public string FilterText
        {
            get { return GetFromStore(() => FilterText); }
            set
            {
                SetToStore(() => FilterText, value);
                FilteredShortcutKeys = generateFilteredShortcutCommands();
                RaisePropertyChanged(() => FilteredShortcutKeys);
                // generateFilteredShortcutCommands replaces SelectedShortcut, so bindings are told
                // about both.
                RaisePropertyChanged(() => SelectedShortcut);

            }
        }

        public string ItemName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_KeyboardShortcuts;
            }
        }

        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Application;
            }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Generates shortcut commands.
        /// </summary>
        private void generateShortcutCommandsVM()
        {
            _ShortcutCommandSource.Clear();
            this._ShortcutCommands.Clear();

            var items = new List<ShortcutKeyVM>();

            foreach (var item in ApplicationServices.ApplicationPreference.ShortcutCommands)
            {
                this._ShortcutCommands.Add(item.Key, item.Value);
            }

            //get shortcuts of each project type
            foreach (var projectTypeManager in ApplicationServices.ProjectTypeManagers)
            {
                foreach (var shortcutKey in projectTypeManager.UIShortcutCommands)
                {
                    items.Add(new ShortcutKeyVM(this, shortcutKey));
                }
            }

            //Add keyboard shortcut assigned with each commands in application preference setting
            foreach (var shortcutKey in global::A.ShortcutKeyRegistry.ShortcutKeys.Values)
            {
                items.Add(new ShortcutKeyVM(this, shortcutKey));
            }

            // Sorted case-insensitively by command name so the filtered list and its prefix-match
            // selection follow display order. Items with the same command name are all kept.
            items.Sort((A, B) => string.Compare(A.Command, B.Command, StringComparison.InvariantCultureIgnoreCase));
            //Add shotcut keys in Shortcut source collection
            _ShortcutCommandSource.AddRange(items);

            FilteredShortcutKeys = generateFilteredShortcutCommands();
            RaisePropertyChanged(() => FilteredShortcutKeys);
            RaisePropertyChanged(() => SelectedShortcut);
        }

        /// <summary>
        /// Generates the shortcuts filtered by FilterText.        
        /// </summary>
        private ObservableCollection<ShortcutKeyVM> generateFilteredShortcutCommands()
        {
            ObservableCollection<ShortcutKeyVM> items = new ObservableCollection<ShortcutKeyVM>();
            int selectedIndex = -1;
            int propertyIndex = 0;
            foreach (var item in _ShortcutCommandSource)
            {
                if (string.IsNullOrEmpty(FilterText))
                {
                    items.Add(item);
                }
                else
                {
                    // Case-insensitive substring match. Index 0 means the command name starts with
                    // the filter text.
                    propertyIndex = item.Command.IndexOf(FilterText, StringComparison.InvariantCultureIgnoreCase);
                    if (propertyIndex >= 0)
                    {
                        items.Add(item);
                        if (propertyIndex == 0 && selectedIndex < 0)
                        {
                            selectedIndex = items.Count - 1;
                        }
                    }
                }
            }
            // Selection is cleared first, then set to the first item whose name starts with the
            // filter. For example, with sorted names "Open Save As" and "Save" and filter "sa",
            // both match but "Save" is selected. An empty filter leaves nothing selected.
            SelectedShortcut = null;
            if (selectedIndex >= 0)
            {
                SelectedShortcut = items[selectedIndex];
            }
            return items;
        }

        /// <summary>
        /// Handle when a Keyboard gesture key changed for the selected Shortcut.
        /// </summary>
        /// <param name="keyGestureData"></param>
        private void HandleSelectedKeyGestureChangedCommand(CustomKeyGesture keyGestureData)
        {
            SelectedKeyGesture = keyGestureData;

            RaisePropertyChanged(() => CurrentlyAssignedShortcutCommand);
        }

        /// <summary>
        /// Returns true if customization is possible for the currently selected shortcut.
        /// </summary>
        /// <returns></returns>
        private bool canChangeShortCut()
        {
            if (SelectedShortcut != null)
            {
                if (SelectedShortcut.ShortcutKey.Customizable == true)
                {
                    if (SelectedKeyGesture != null)
                    {
                        if (!SelectedShortcut.KeyGesture.AreEqual(SelectedKeyGesture))
                        {
                            // Clearing a shortcut (Key.None) is always allowed. Any other gesture
                            // must differ from the item's current one and must not belong to
                            // another command.
                            if (SelectedKeyGesture.AreEqual(new CustomKeyGesture(Key.None, ModifierKeys.None)))
                            {
                                return true;
                            }
                            if (string.IsNullOrEmpty(GetExistingShortcutCommandName(SelectedKeyGesture)))
                            {
                                return true;
                            }
                        }
                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Handles change shortcut command.
        /// </summary>
        private void HandleChangeShortcutCommand()
        {
            ShortcutKey selectedShortcut = SelectedShortcut.ShortcutKey;
            if (this._ShortcutCommands.ContainsKey(selectedShortcut.Command))
            {
                if (SelectedKeyGesture.AreEqual(new CustomKeyGesture(Key.None, ModifierKeys.None)))
                {
                    // Removing the override makes lookups fall back to the command's default keys
                    // from the source list.
                    this._ShortcutCommands.Remove(selectedShortcut.Command);
                }
                else
                {
                    this._ShortcutCommands[selectedShortcut.Command] = SelectedKeyGesture;
                }
            }
            else
            {
                // An entry stored here with Key.None stays an override, so the command's default
                // key is no longer reported as in use by GetExistingShortcutCommandName.
                this._ShortcutCommands.Add(selectedShortcut.Command, SelectedKeyGesture);
            }

            // Rebuilding resets SelectedShortcut, so after applying, the selection moves to the
            // first prefix match or to none.
            FilteredShortcutKeys = generateFilteredShortcutCommands();
            RaisePropertyChanged(() => FilteredShortcutKeys);
        }

        /// <summary>
        /// Returns the current Shortcut gesture assigned to the specified command.
        /// </summary>
        /// <param name="command">Check for the shortcut command</param>
        /// <returns></returns>
        public CustomKeyGesture GetAssignedShortcut(string command)
        {
            // Order of lookup: the working override wins, otherwise the command's default keys
            // from the source list. If neither exists the result is Key.None. The dictionary
            // lookup is case-sensitive, the fallback scan is not.
            CustomKeyGesture result = new CustomKeyGesture(Key.None);

            if (this._ShortcutCommands.ContainsKey(command))
            {
                result = this._ShortcutCommands[command];
            }
            else
            {
                foreach (ShortcutKeyVM item in _ShortcutCommandSource)
                {
                    if (string.Compare(item.ShortcutKey.Command, command, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        result = item.ShortcutKey.Keys;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if there is any existing command with specified key
        /// </summary>
        /// <param name="key">Key for which it is to be checked if command already exists</param>
        /// <returns>string containing existing command for key, if any exists</returns>
        private string GetExistingShortcutCommandName(CustomKeyGesture key)
        {
            bool found = false;
            string existingKeyCommand = string.Empty;

            //check if command for current key exists in ShortCut commands
            foreach (var item in _ShortcutCommands)
            {
                if (item.Value.AreEqual(key))
                {
                    existingKeyCommand = item.Key;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                //check if command for current key exists in CommandsCollection
                foreach (ShortcutKeyVM item in _ShortcutCommandSource)
                {
                    if (item.ShortcutKey.Keys.AreEqual(key))
                    {
                        // A command whose shortcut was reassigned in the preferences no longer owns its default key,
                        // so its default key must not be reported as already in use.
                        if (_ShortcutCommands.ContainsKey(item.ShortcutKey.Command))
                            break;
                        existingKeyCommand = item.ShortcutKey.Command;
                        break;
                    }
                }
            }
            return existingKeyCommand;
        }

        /// <summary>
        /// Commits values
        /// </summary>
        public void CommitValues()
        {
            // The preference set is replaced wholesale, so commands whose override was removed
            // here lose it there too.
            ApplicationServices.ApplicationPreference.ShortcutCommands.Clear();

            foreach (var item in this._ShortcutCommands)
            {
                ApplicationServices.ApplicationPreference.ShortcutCommands.Add(item.Key, item.Value);
            }

            // Raised only after the collection is fully repopulated, so listeners see the complete
            // set.
            ApplicationServices.ApplicationPreference.OnApplicationPreferencesChanged("ShortcutCommands", ApplicationServices.ApplicationPreference.ShortcutCommands);
        }

        /// <summary>
        /// Validates user inputs
        /// </summary>
        /// <returns>true if user inputs are valid</returns>
        public bool ValidateValues()
        {
            // Always true; conflicting gestures are blocked earlier by the can-execute check of
            // ChangeShortcutCommand.
            return true;
        }

        /// <summary>
        /// Gets the Template of the IProjectTypePreferenceEditor.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate dataTemplate = new DataTemplate();
                FrameworkElementFactory factory = new FrameworkElementFactory(typeof(ShortcutCommandsEditorView));
                dataTemplate.VisualTree = factory;
                return dataTemplate;
            }
        }

        /// <summary>
        /// Gets the ViewModel of the IProjectTypePreferenceEditor.
        /// </summary>
        public object ViewModel
        {
            get { return this; }
        }

        #endregion
    }
}
