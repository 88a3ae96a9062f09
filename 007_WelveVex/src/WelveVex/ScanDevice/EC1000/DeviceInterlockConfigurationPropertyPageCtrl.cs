/*
 * Property page that edits the interlock descriptions for each language. Each
 * InterlockDefinitionViewModel in the InterlockModeConfigurationVM list appears as a node in a
 * flat tree, and selecting a node copies its four descriptions into the four text boxes. When a
 * text box loses focus, its text is written back through the setter registered for it in
 * propertiesMap, and the configuration is marked dirty. Adding a language goes through an InputBox
 * in language mode and rejects names already present, ignoring case. UpdateUiControlsFromDocument
 * rebuilds the tree with the initializing flag raised, so the selection handlers stay idle while
 * nodes are added.
 */
using System.Globalization;
using System.Linq;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Model;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Interlock configuration UI
    /// </summary>
    internal class DeviceInterlockConfigurationPropertyPageCtrl : DevicePropertyPageCtrl
    {
        #region fields

        /// <summary>
        /// Flags down if we are performing initialization
        /// </summary>
        private bool _isInitializing;

        /// <summary>
        /// Validates user input and updates the relevant instance of the interlock definition to reflect the changes made
        /// </summary>
        private Dictionary<Control, PropertiesWithValidationAndSetter> propertiesMap;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets / sets the currently edited interlock definition
        /// </summary>
        private InterlockDefinitionViewModel SelectedInterlockDefinition { get; set; }

        #endregion

        /// <summary>
        /// InitializeComponent creates the text boxes and the delete button, so it has to run
        /// before the map is filled and before updatePiGroupsState touches the button.
        /// updatePiGroupsState casts DeviceConfigurationVM to InterlockModeConfigurationVM and
        /// reads its list count, so the model passed in must be that type and have a list.
        /// </summary>
        public DeviceInterlockConfigurationPropertyPageCtrl(DeviceConfigurationVM dvm, IDevicePropertyPageEditorServices editorServices)
            : base(dvm, editorServices)
        {
            // Initialize the UI
            propertiesMap = new Dictionary<Control, PropertiesWithValidationAndSetter>();
            InitializeComponent();

            // Map the UI controls to their setters
            initializePropertiesToControlsMap();

            updatePiGroupsState();
            
        }

        /// <summary>
        /// Handles the AfterSelect event of the definition tree view. Updates the state of the delete button and loads the appropriate data into the text boxes.
        /// </summary>
        private void _InterlockLanguageTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores selection changes fired while the tree is being rebuilt, and a cleared
            // selection, so the text boxes keep their current contents.
            if (_isInitializing || _InterlockLanguageTree.SelectedNode == null)
                return;

            // The node's Tag holds the view model itself, so edits go straight to the object in
            // the configuration list. A Tag of another type yields null, and loadUiControls then
            // leaves the boxes unchanged.
            SelectedInterlockDefinition = _InterlockLanguageTree.SelectedNode.Tag as InterlockDefinitionViewModel;
            loadUiControls();
        }

        /// <summary>
        /// Handles the Click event of the Add Interlock language button. Prompts the user for a language and add it into the language tree view.
        /// </summary>
        private void addInterlockLanguage_Click(object sender, EventArgs e)
        {
            // In SelectLanguage mode the dialog lists cultures by their specific name, and Result
            // returns that name, for example en-US.
            InputBox ipb = new InputBox(InputBoxMode.SelectLanguage, Properties.Resources.DynaimciUIData_InterlockConfigurationPropertyPage_AddNewLanguageDialogTitle, 
                Properties.Resources.DynaimciUIData_InterlockConfigurationPropertyPage_InputName);

            InterlockModeConfigurationVM myDeviceConfigurationVM = this.DeviceConfigurationVM as InterlockModeConfigurationVM;
            if (ipb.ShowDialog() == DialogResult.OK)
            {
                InterlockDefinitionViewModel upIndsDef;
                // The duplicate check ignores case, so en-US and EN-us count as the same language
                // and the second is refused with a message.
                if (!isLanguageDefined(ipb.Result))
                {
                    upIndsDef = new InterlockDefinitionViewModel();
                    upIndsDef.LanguageName = ipb.Result;
                    myDeviceConfigurationVM.InterlockDefinitionVMList.Add(upIndsDef);
                    TreeNode node = new TreeNode() { Text = upIndsDef.LanguageName, Tag = upIndsDef };
                    int index = _InterlockLanguageTree.Nodes.Add(node);

                    // Selecting the new node raises AfterSelect, which makes it the edited
                    // definition and loads its descriptions into the text boxes.
                    _InterlockLanguageTree.SelectedNode = node;
                    this.DeviceConfigurationVM.IsDirty = true;

                    // The list now holds at least one entry, so this enables the delete button.
                    updatePiGroupsState();
                }
                else
                {
                    // Right-to-left UI cultures get RTL reading and right alignment; every other
                    // culture gets no extra options (0).
                    var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                    MessageBox.Show(Properties.Resources.ErrorMessage_InterlockConfigurationPropertyPage_LanguageAlreadyExisting, 
                        Properties.Resources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.OK, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the Delete Interlock language button. Removes the language from the tree view and update the list of interlock definitions
        /// </summary>
        private void delInterlockLanguage_Click(object sender, EventArgs e)
        {
            if (this._InterlockLanguageTree.SelectedNode != null)
            {
                InterlockModeConfigurationVM myDeviceConfigurationVM = this.DeviceConfigurationVM as InterlockModeConfigurationVM;
                if (myDeviceConfigurationVM.InterlockDefinitionVMList != null)
                {
                    for (int i = 0; i < myDeviceConfigurationVM.InterlockDefinitionVMList.Count; i++)
                    {
                        // Matches by the node's text rather than its Tag, ignoring case. The break
                        // after the removal means only the first matching entry is removed.
                        if (string.Compare(myDeviceConfigurationVM.InterlockDefinitionVMList[i].LanguageName, _InterlockLanguageTree.SelectedNode.Text, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            myDeviceConfigurationVM.InterlockDefinitionVMList.RemoveAt(i);
                            // The list entry and the tree node are removed together, so the tree
                            // keeps mirroring the list.
                            this._InterlockLanguageTree.Nodes.Remove(this._InterlockLanguageTree.SelectedNode);

                            updatePiGroupsState();

                            this.DeviceConfigurationVM.IsDirty = true;

                            // Selecting the first remaining node raises AfterSelect and loads that
                            // language's descriptions. When no node remains, nothing is selected
                            // and the text boxes keep their last values.
                            if (this._InterlockLanguageTree.Nodes.Count > 0)
                            {
                                this._InterlockLanguageTree.SelectedNode = _InterlockLanguageTree.Nodes[0];
                            }

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether a language is already part of the interlock definitions
        /// </summary>
        private bool isLanguageDefined(string languageName)
        {
            // Linear search over the configuration's definitions, ignoring case; for example, with
            // en-US defined, en-us returns true.
            foreach (var upads in (DeviceConfigurationVM as InterlockModeConfigurationVM).InterlockDefinitionVMList)
            {
                if (string.Compare(upads.LanguageName, languageName, StringComparison.OrdinalIgnoreCase) == 0)
                    return true;
            }

            return false;
        }

        #region Property

        /// <summary>
        /// Write-only; it sets the flag that makes AfterSelect and validate_LostFocus return early.
        /// </summary>
        public bool IsInitializing
        {
            set
            {
                _isInitializing = value;
            }
        }

        #endregion

        #region Init validation setter forms

        /// <summary>
        /// Maps all UI controls to their vaidation and setter function
        /// </summary>
        private void initializePropertiesToControlsMap()
        {
            // Each text box is keyed to the setter for its matching description, and every
            // validator accepts any input.
            propertiesMap.Add(_InterlockOne, new PropertiesWithValidationAndSetter() { Control = _InterlockOne, Setter = setInterlockOneText, Validator = (o, x) => true });
            propertiesMap.Add(_InterlockTwo, new PropertiesWithValidationAndSetter() { Control = _InterlockTwo, Setter = setInterlockTwoText, Validator = (o, x) => true });
            propertiesMap.Add(_InterlockThree, new PropertiesWithValidationAndSetter() { Control = _InterlockThree, Setter = setInterlockThreeText, Validator = (o, x) => true });
            propertiesMap.Add(_InterlockFour, new PropertiesWithValidationAndSetter() { Control = _InterlockFour, Setter = setInterlockFourText, Validator = (o, x) => true });
        }

        #endregion


        /// <summary>
        /// Updates the UI to show the current configuration
        /// </summary>
        public override void UpdateUiControlsFromDocument()
        {
            // Raised first so that any AfterSelect events fired while nodes are cleared and
            // re-added are ignored; it is cleared once all nodes exist.
            IsInitializing = true;

            this._InterlockLanguageTree.Nodes.Clear();

            // Adds one node per definition in list order, with the definition as its Tag so
            // AfterSelect can pick it up.
            foreach (var upads in (DeviceConfigurationVM as InterlockModeConfigurationVM).InterlockDefinitionVMList)
            {
                TreeNode node = new TreeNode() { Text = upads.LanguageName, Tag = upads };
                this._InterlockLanguageTree.Nodes.Add(node);
            }

            IsInitializing = false;
        }

        /// <summary>
        /// Loads the UI controls with the required data
        /// </summary>
        private void loadUiControls()
        {
            // With no selected definition, the text boxes keep whatever they showed before.
            if (SelectedInterlockDefinition != null)
            {
                _InterlockOne.Text = SelectedInterlockDefinition.InterlockOneDescription;
                _InterlockTwo.Text = SelectedInterlockDefinition.InterlockTwoDescription;
                _InterlockThree.Text = SelectedInterlockDefinition.InterlockThreeDescription;
                _InterlockFour.Text = SelectedInterlockDefinition.InterlockFourDescription; 
            }
        }

        /// <summary>
        /// Status text is forwarded to the configuration view model.
        /// </summary>
        public override void ConnectStatusUpdate(string s)
        {
            DeviceConfigurationVM.ConnectStatusUpdate(s);
        }

        public override void StatusMessageUpdate(string s)
        {
            DeviceConfigurationVM.StatusMessageUpdate(s);
        }

        /// <summary>
        /// This page never asks for a device connection.
        /// </summary>
        public override bool ConnectionRequired()
        {
            return false;
        }

        /// <summary>
        /// The handlers in this class set DeviceConfigurationVM.IsDirty directly, and this override
        /// does nothing.
        /// </summary>
        public override void SetDirty(bool value)
        {
            
        }

        #region Setter functions

        /// <summary>
        /// Setter for the first interlock description
        /// </summary>
        private bool setInterlockOneText(object s)
        {
            // Without a selected definition the text is not stored anywhere, yet the setter still
            // returns true.
            if (this.SelectedInterlockDefinition != null)
            {
                this.SelectedInterlockDefinition.InterlockOneDescription = s.ToString();
            }

            return true;
        }


        /// <summary>
        /// Same pattern as setInterlockOneText, for the second description.
        /// </summary>
        private bool setInterlockTwoText(object s)
        {
            if (this.SelectedInterlockDefinition != null)
            {
                this.SelectedInterlockDefinition.InterlockTwoDescription = s.ToString();
            }

            return true;
        }

        /// <summary>
        /// Same pattern as setInterlockOneText, for the third description.
        /// </summary>
        private bool setInterlockThreeText(object s)
        {
            if (this.SelectedInterlockDefinition != null)
            {
                this.SelectedInterlockDefinition.InterlockThreeDescription = s.ToString();
            }

            return true;
        }

        /// <summary>
        /// Same pattern as setInterlockOneText, for the fourth description.
        /// </summary>
        private bool setInterlockFourText(object s)
        {
            if (this.SelectedInterlockDefinition != null)
            {
                this.SelectedInterlockDefinition.InterlockFourDescription = s.ToString();
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Enables the delete button only while the configuration holds at least one definition: a
        /// count of 0 disables it, and a count of 1 or more enables it.
        /// </summary>
        private void updatePiGroupsState()
        {
            if (((DeviceConfigurationVM as InterlockModeConfigurationVM)).InterlockDefinitionVMList.Count == 0)
            {
                _delInterlocksLanguageBtn.Enabled = false;
            }
            else
            {
                _delInterlocksLanguageBtn.Enabled = true;
            }
        }


        /// <summary>
        /// Handles the LostFocus event of all text boxes. Verifies the user input and performs the required action if it's valid.
        /// </summary>
        private void validate_LostFocus(object sender, EventArgs e)
        {
            // Don't validate if we are performing setup of the UI
            if (_isInitializing)
                return;

            // Only the four interlock text boxes are wired to this handler, and each is a key in
            // propertiesMap, so the lookup finds its setter.
            TextBox sendingTextBox = sender as TextBox;

            var validatorAndSetter = propertiesMap[sendingTextBox];

            // Writes the box text into the matching description of the selected definition.
            bool setterResult = validatorAndSetter.Setter(sendingTextBox.Text);

            // The page is marked dirty on every focus loss, even when the text did not change.
            DeviceConfigurationVM.IsDirty = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and texts come from the resource file. The wiring that matters to the logic is
        /// Leave on the four text boxes to validate_LostFocus, AfterSelect on the tree, and Click
        /// on the add and delete buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceInterlockConfigurationPropertyPageCtrl));
            this._tabControl = new System.Windows.Forms.TabControl();
            this._interlockTabPage = new System.Windows.Forms.TabPage();
            this._languagesGroupBox = new System.Windows.Forms.GroupBox();
            this._languageButtonsPanel = new System.Windows.Forms.Panel();
            this._addInterlocksLanguageBtn = new System.Windows.Forms.Button();
            this._delInterlocksLanguageBtn = new System.Windows.Forms.Button();
            this._interlockFourGroupBox = new System.Windows.Forms.GroupBox();
            this._InterlockFour = new System.Windows.Forms.TextBox();
            this._interlockThreeGroupBox = new System.Windows.Forms.GroupBox();
            this._InterlockThree = new System.Windows.Forms.TextBox();
            this._interlockTwoGroupBox = new System.Windows.Forms.GroupBox();
            this._InterlockTwo = new System.Windows.Forms.TextBox();
            this._interlockOneGroupBox = new System.Windows.Forms.GroupBox();
            this._InterlockOne = new System.Windows.Forms.TextBox();
            this._InterlockLanguageTree = new System.Windows.Forms.TreeView();
            this._tabControl.SuspendLayout();
            this._interlockTabPage.SuspendLayout();
            this._languagesGroupBox.SuspendLayout();
            this._languageButtonsPanel.SuspendLayout();
            this._interlockFourGroupBox.SuspendLayout();
            this._interlockThreeGroupBox.SuspendLayout();
            this._interlockTwoGroupBox.SuspendLayout();
            this._interlockOneGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.Controls.Add(this._interlockTabPage);
            resources.ApplyResources(this._tabControl, "_tabControl");
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            // 
            // _interlockTabPage
            // 
            this._interlockTabPage.Controls.Add(this._languagesGroupBox);
            this._interlockTabPage.Controls.Add(this._interlockFourGroupBox);
            this._interlockTabPage.Controls.Add(this._interlockThreeGroupBox);
            this._interlockTabPage.Controls.Add(this._interlockTwoGroupBox);
            this._interlockTabPage.Controls.Add(this._interlockOneGroupBox);
            resources.ApplyResources(this._interlockTabPage, "_interlockTabPage");
            this._interlockTabPage.Name = "_interlockTabPage";
            this._interlockTabPage.UseVisualStyleBackColor = true;
            // 
            // _languagesGroupBox
            // 
            this._languagesGroupBox.Controls.Add(this._InterlockLanguageTree);
            this._languagesGroupBox.Controls.Add(this._languageButtonsPanel);
            resources.ApplyResources(this._languagesGroupBox, "_languagesGroupBox");
            this._languagesGroupBox.Name = "_languagesGroupBox";
            this._languagesGroupBox.TabStop = false;
            // 
            // _languageButtonsPanel
            // 
            this._languageButtonsPanel.Controls.Add(this._addInterlocksLanguageBtn);
            this._languageButtonsPanel.Controls.Add(this._delInterlocksLanguageBtn);
            resources.ApplyResources(this._languageButtonsPanel, "_languageButtonsPanel");
            this._languageButtonsPanel.Name = "_languageButtonsPanel";
            // 
            // _addInterlocksLanguageBtn
            // 
            resources.ApplyResources(this._addInterlocksLanguageBtn, "_addInterlocksLanguageBtn");
            this._addInterlocksLanguageBtn.Name = "_addInterlocksLanguageBtn";
            this._addInterlocksLanguageBtn.UseVisualStyleBackColor = true;
            this._addInterlocksLanguageBtn.Click += new System.EventHandler(this.addInterlockLanguage_Click);
            // 
            // _delInterlocksLanguageBtn
            // 
            resources.ApplyResources(this._delInterlocksLanguageBtn, "_delInterlocksLanguageBtn");
            this._delInterlocksLanguageBtn.Name = "_delInterlocksLanguageBtn";
            this._delInterlocksLanguageBtn.UseVisualStyleBackColor = true;
            this._delInterlocksLanguageBtn.Click += new System.EventHandler(this.delInterlockLanguage_Click);
            // 
            // _interlockFourGroupBox
            // 
            this._interlockFourGroupBox.Controls.Add(this._InterlockFour);
            resources.ApplyResources(this._interlockFourGroupBox, "_interlockFourGroupBox");
            this._interlockFourGroupBox.Name = "_interlockFourGroupBox";
            this._interlockFourGroupBox.TabStop = false;
            // 
            // _InterlockFour
            // 
            resources.ApplyResources(this._InterlockFour, "_InterlockFour");
            this._InterlockFour.Name = "_InterlockFour";
            this._InterlockFour.Leave += new System.EventHandler(this.validate_LostFocus);
            // 
            // _interlockThreeGroupBox
            // 
            this._interlockThreeGroupBox.Controls.Add(this._InterlockThree);
            resources.ApplyResources(this._interlockThreeGroupBox, "_interlockThreeGroupBox");
            this._interlockThreeGroupBox.Name = "_interlockThreeGroupBox";
            this._interlockThreeGroupBox.TabStop = false;
            // 
            // _InterlockThree
            // 
            resources.ApplyResources(this._InterlockThree, "_InterlockThree");
            this._InterlockThree.Name = "_InterlockThree";
            this._InterlockThree.Leave += new System.EventHandler(this.validate_LostFocus);
            // 
            // _interlockTwoGroupBox
            // 
            this._interlockTwoGroupBox.Controls.Add(this._InterlockTwo);
            resources.ApplyResources(this._interlockTwoGroupBox, "_interlockTwoGroupBox");
            this._interlockTwoGroupBox.Name = "_interlockTwoGroupBox";
            this._interlockTwoGroupBox.TabStop = false;
            // 
            // _InterlockTwo
            // 
            resources.ApplyResources(this._InterlockTwo, "_InterlockTwo");
            this._InterlockTwo.Name = "_InterlockTwo";
            this._InterlockTwo.Leave += new System.EventHandler(this.validate_LostFocus);
            // 
            // _interlockOneGroupBox
            // 
            this._interlockOneGroupBox.Controls.Add(this._InterlockOne);
            resources.ApplyResources(this._interlockOneGroupBox, "_interlockOneGroupBox");
            this._interlockOneGroupBox.Name = "_interlockOneGroupBox";
            this._interlockOneGroupBox.TabStop = false;
            // 
            // _InterlockOne
            // 
            resources.ApplyResources(this._InterlockOne, "_InterlockOne");
            this._InterlockOne.Name = "_InterlockOne";
            this._InterlockOne.Leave += new System.EventHandler(this.validate_LostFocus);
            // 
            // _InterlockLanguageTree
            // 
            resources.ApplyResources(this._InterlockLanguageTree, "_InterlockLanguageTree");
            this._InterlockLanguageTree.Name = "_InterlockLanguageTree";
            this._InterlockLanguageTree.ShowLines = false;
            this._InterlockLanguageTree.ShowPlusMinus = false;
            this._InterlockLanguageTree.ShowRootLines = false;
            this._InterlockLanguageTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._InterlockLanguageTree_AfterSelect);
            // 
            // DeviceInterlockConfigurationPropertyPageCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tabControl);
            this.Name = "DeviceInterlockConfigurationPropertyPageCtrl";
            this._tabControl.ResumeLayout(false);
            this._interlockTabPage.ResumeLayout(false);
            this._languagesGroupBox.ResumeLayout(false);
            this._languageButtonsPanel.ResumeLayout(false);
            this._interlockFourGroupBox.ResumeLayout(false);
            this._interlockFourGroupBox.PerformLayout();
            this._interlockThreeGroupBox.ResumeLayout(false);
            this._interlockThreeGroupBox.PerformLayout();
            this._interlockTwoGroupBox.ResumeLayout(false);
            this._interlockTwoGroupBox.PerformLayout();
            this._interlockOneGroupBox.ResumeLayout(false);
            this._interlockOneGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created by the designer; the four text boxes double as keys in propertiesMap.
        /// </summary>
        private System.Windows.Forms.TextBox _InterlockOne;
        private System.Windows.Forms.GroupBox _interlockOneGroupBox;
        private System.Windows.Forms.TextBox _InterlockTwo;
        private System.Windows.Forms.GroupBox _interlockTwoGroupBox;
        private System.Windows.Forms.TextBox _InterlockThree;
        private System.Windows.Forms.GroupBox _interlockThreeGroupBox;
        private System.Windows.Forms.TextBox _InterlockFour;
        private System.Windows.Forms.GroupBox _interlockFourGroupBox;
        private System.Windows.Forms.Button _delInterlocksLanguageBtn;
        private System.Windows.Forms.Button _addInterlocksLanguageBtn;
        private System.Windows.Forms.Panel _languageButtonsPanel;
        private System.Windows.Forms.GroupBox _languagesGroupBox;
        private System.Windows.Forms.TabPage _interlockTabPage;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TreeView _InterlockLanguageTree;
    }
}
