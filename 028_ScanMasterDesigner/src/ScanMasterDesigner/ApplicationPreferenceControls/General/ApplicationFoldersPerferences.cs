/*
 * Shows the application's folder and file locations on a preferences page as read-only text. The
 * constructor builds the controls in InitializeComponent and then calls UpdateUI, which copies
 * five paths from WelveVex.ScanDevice.Base.ApplicationFolders into the text boxes. Nothing on the
 * page can be edited, so UpdatePreferences writes nothing back and ValidatePreferences always
 * accepts. ItemName and CategoryName supply the localized page and category titles that
 * IPropertyPageControl asks for.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Windows.Forms;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General
{
    /// <summary>
    /// Application folders related preferences
    /// </summary> 
    [Obsolete("Convert to wpf")]
    public class ApplicationFoldersPerferences : UserControl, IPropertyPageControl
    {
        #region Construction / Destruction ...

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationFoldersPerferences()
        {
            // InitializeComponent must run first because it creates the text boxes that UpdateUI
            // writes to, and those would otherwise still be null.
            InitializeComponent();
            // Update the GUI
            UpdateUI();
        }

        #endregion

        #region Public methods ...

        /// <summary>
        /// Reads the paths on every call, so calling it again refreshes the boxes from the current
        /// ApplicationFolders values.
        /// </summary>
        public void UpdateUI()
        {
            // Update the GUI with current values
            // General
            m_txtCrashReportContainer.Text = WelveVex.ScanDevice.Base.ApplicationFolders.CrashReportContainerFolder;
            m_txtAutoSaveDataFolder.Text = WelveVex.ScanDevice.Base.ApplicationFolders.AutoSavedFiles;
            m_txtProductInformation.Text = WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo;
            m_txtMaterialLibraryFile.Text = WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary;
            m_txtAppDirectory.Text = WelveVex.ScanDevice.Base.ApplicationFolders.PrePostscriptFolder;
        }

        /// <summary>
        /// Empty: every text box is set ReadOnly in InitializeComponent, so there is no user input
        /// to store.
        /// </summary>
        public void UpdatePreferences()
        {
        }

        /// <summary>
        /// Validate the preferences against user input. Return true if all the data is valid. 
        /// </summary> 
		public bool ValidatePreferences()
        {
            return true;
        }

        #region IPropertyPageControl

        public string ItemName
        {
            get { return LocalizingResources.ApplicationPreferences_ApplicationFolders; }
            // Assigned values are discarded, and the getter always returns the localized resource
            // string.
            set
            {
            }
        }

        public string CategoryName
        {
            get { return LocalizingResources.ApplicationPreferences_General; }
            set
            {
            }
        }

        #endregion

        #endregion

        #region Protected Methods ...

        // Clean up any resources being used.
        /// <summary>
        /// Release any un-managed resource at this time
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose. When called from
            // finalization, only the base cleanup runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationFoldersPerferences));
            this.m_panelFolders = new DevComponents.DotNetBar.PanelEx();
            this.m_txtAppDirectory = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.m_txtMaterialLibraryFile = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_lblProductInformationFile = new DevComponents.DotNetBar.LabelX();
            this.m_txtProductInformation = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_lblLaserInformationFile = new DevComponents.DotNetBar.LabelX();
            this.m_txtAutoSaveDataFolder = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_lblAutoSaveDataFile = new DevComponents.DotNetBar.LabelX();
            this.m_txtCrashReportContainer = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.m_lblCrashReportContainer = new DevComponents.DotNetBar.LabelX();
            this.m_panelFolders.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_panelFolders
            // 
            this.m_panelFolders.CanvasColor = System.Drawing.SystemColors.Control;
            this.m_panelFolders.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.m_panelFolders.Controls.Add(this.m_txtAppDirectory);
            this.m_panelFolders.Controls.Add(this.labelX5);
            this.m_panelFolders.Controls.Add(this.m_txtMaterialLibraryFile);
            this.m_panelFolders.Controls.Add(this.m_lblProductInformationFile);
            this.m_panelFolders.Controls.Add(this.m_txtProductInformation);
            this.m_panelFolders.Controls.Add(this.m_lblLaserInformationFile);
            this.m_panelFolders.Controls.Add(this.m_txtAutoSaveDataFolder);
            this.m_panelFolders.Controls.Add(this.m_lblAutoSaveDataFile);
            this.m_panelFolders.Controls.Add(this.m_txtCrashReportContainer);
            this.m_panelFolders.Controls.Add(this.m_lblCrashReportContainer);
            resources.ApplyResources(this.m_panelFolders, "m_panelFolders");
            this.m_panelFolders.Name = "m_panelFolders";
            this.m_panelFolders.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.m_panelFolders.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.m_panelFolders.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.m_panelFolders.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.m_panelFolders.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.m_panelFolders.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.m_panelFolders.Style.GradientAngle = 90;
            // 
            // m_txtAppDirectory
            // 
            this.m_txtAppDirectory.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.m_txtAppDirectory, "m_txtAppDirectory");
            this.m_txtAppDirectory.Name = "m_txtAppDirectory";
            this.m_txtAppDirectory.ReadOnly = true;
            // 
            // labelX5
            // 
            resources.ApplyResources(this.labelX5, "labelX5");
            this.labelX5.Name = "labelX5";
            // 
            // m_txtMaterialLibraryFile
            // 
            this.m_txtMaterialLibraryFile.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.m_txtMaterialLibraryFile, "m_txtMaterialLibraryFile");
            this.m_txtMaterialLibraryFile.Name = "m_txtMaterialLibraryFile";
            this.m_txtMaterialLibraryFile.ReadOnly = true;
            // 
            // m_lblProductInformationFile
            // 
            resources.ApplyResources(this.m_lblProductInformationFile, "m_lblProductInformationFile");
            this.m_lblProductInformationFile.Name = "m_lblProductInformationFile";
            // 
            // m_txtProductInformation
            // 
            this.m_txtProductInformation.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.m_txtProductInformation, "m_txtProductInformation");
            this.m_txtProductInformation.Name = "m_txtProductInformation";
            this.m_txtProductInformation.ReadOnly = true;
            // 
            // m_lblLaserInformationFile
            // 
            resources.ApplyResources(this.m_lblLaserInformationFile, "m_lblLaserInformationFile");
            this.m_lblLaserInformationFile.Name = "m_lblLaserInformationFile";
            // 
            // m_txtAutoSaveDataFolder
            // 
            this.m_txtAutoSaveDataFolder.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.m_txtAutoSaveDataFolder, "m_txtAutoSaveDataFolder");
            this.m_txtAutoSaveDataFolder.Name = "m_txtAutoSaveDataFolder";
            this.m_txtAutoSaveDataFolder.ReadOnly = true;
            // 
            // m_lblAutoSaveDataFile
            // 
            resources.ApplyResources(this.m_lblAutoSaveDataFile, "m_lblAutoSaveDataFile");
            this.m_lblAutoSaveDataFile.Name = "m_lblAutoSaveDataFile";
            // 
            // m_txtCrashReportContainer
            // 
            this.m_txtCrashReportContainer.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.m_txtCrashReportContainer, "m_txtCrashReportContainer");
            this.m_txtCrashReportContainer.Name = "m_txtCrashReportContainer";
            this.m_txtCrashReportContainer.ReadOnly = true;
            // 
            // m_lblCrashReportContainer
            // 
            resources.ApplyResources(this.m_lblCrashReportContainer, "m_lblCrashReportContainer");
            this.m_lblCrashReportContainer.Name = "m_lblCrashReportContainer";
            // 
            // ApplicationFoldersPerferences
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_panelFolders);
            this.Name = "ApplicationFoldersPerferences";
            this.m_panelFolders.ResumeLayout(false);
            this.m_panelFolders.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Private members ...

        private System.ComponentModel.IContainer components;
        private PanelEx m_panelFolders;

        #region Folder preferences
        private TextBoxX m_txtProductInformation;
        private LabelX m_lblProductInformationFile;
        private LabelX m_lblLaserInformationFile;
        private TextBoxX m_txtMaterialLibraryFile;
        private LabelX labelX5;
        private TextBoxX m_txtCrashReportContainer;
        private LabelX m_lblCrashReportContainer;
        private TextBoxX m_txtAutoSaveDataFolder;
        private LabelX m_lblAutoSaveDataFile;

        private TextBoxX m_txtAppDirectory;
        #endregion

        #endregion
    }
}
