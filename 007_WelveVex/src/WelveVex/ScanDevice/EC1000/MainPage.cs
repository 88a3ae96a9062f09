/*
 * User control that shows a title, a description and an icon for a top-level configuration
 * category. LoadPage is the single entry point: it picks the title from a switch, then asks two
 * static helpers for the matching localized description and for an icon read from a bitmap
 * embedded in the executing assembly. Categories that none of the switches name leave the title
 * unchanged, get an empty description and a null image. The control must be constructed, which
 * runs InitializeComponent, before LoadPage is called, since the labels and picture box only exist
 * after that.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using A;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Exposes no properties; callers change what it shows only through LoadPage.
    /// </summary>
    public class MainPage : UserControl
    {
        /// <summary>
        /// Holds designer-managed components for disposal. InitializeComponent here never assigns
        /// it, so the null check in Dispose is what keeps that call from failing.
        /// </summary>
        private IContainer components;
        private PictureBox pictureBox;
        /// <summary>
        /// lblTitle is filled by the switch in LoadPage, while lblDetails and pictureBox are filled
        /// from the two helpers.
        /// </summary>
        private Label lblTitle;
        private Label lblDetails;

        /// <summary>
        /// InitializeComponent creates the labels and picture box and applies their layout and text
        /// from MainPage's resources for the current UI culture.
        /// </summary>
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Can be called repeatedly on the same instance. Each call overwrites the description and
        /// image, but it overwrites the title only when the category matches a case.
        /// </summary>
        public void LoadPage(ConfigurationCategory category)
        {
            // There is no default branch, so an unlisted category keeps whatever title was shown
            // before, or the designer's resource text on the first call.
            switch (category)
            {
                case ConfigurationCategory.AdminConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_AdministrationConfiguration;
                    break;
                case ConfigurationCategory.ControllerConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_ControllerConfiguration;
                    break;
                case ConfigurationCategory.CorrectionTableMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_CorrectionTables;
                    break;
                case ConfigurationCategory.LaserConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_LaserConfiguration;
                    break;
                case ConfigurationCategory.LensConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_LensConfiguration;
                    break;
                case ConfigurationCategory.UserConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_UserConfiguration;
                    break;
                case ConfigurationCategory.PerformanceAdjustmentsMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_PerformanceAdjustments;
                    break;
                case ConfigurationCategory.InterlockConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_InterlockConfiguration;
                    break;
                case ConfigurationCategory.ServoConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_ServoConfiguration;
                    break;
                case ConfigurationCategory.LightningIIHardwareConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_LightningIIConfiguration;
                    break;
                case ConfigurationCategory.SyncMasterConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_SyncMasterConfiguration;
                    break;
                case ConfigurationCategory.PolygonConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_PolygonConfiguration;
                    break;
                case ConfigurationCategory.MotionConfigurationMain:
                    lblTitle.Text = LocalizingResources.DynamicUIData_MainPage_LblText_PolygonConfiguration;
                    break;
            }
            // Description and image are resolved separately from the title switch, so a category
            // added to one switch must be added to the other two to get all three parts.
            lblDetails.Text = getConfigurationDescriptionText(category);
            // A null returned by the helper clears the picture box.
            pictureBox.Image = getConfigurationImage(category);
        }

        /// <summary>
        /// Maps each category to its localized description resource. The default returns an empty
        /// string, so the details label is blanked rather than left showing the previous category's
        /// text.
        /// </summary>
        private static string getConfigurationDescriptionText(ConfigurationCategory category)
        {
            switch (category)
            {
                case ConfigurationCategory.AdminConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_AdminConfigDes;
                case ConfigurationCategory.ControllerConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_ControlConfigDes;
                case ConfigurationCategory.CorrectionTableMain:
                    return LocalizingResources.ConfigurationEditor_CorrectionTableDes;
                case ConfigurationCategory.LaserConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_LaserConfigDes;
                case ConfigurationCategory.LensConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_LensConfig;
                case ConfigurationCategory.UserConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_UserConfigDes;
                case ConfigurationCategory.PerformanceAdjustmentsMain:
                    return LocalizingResources.ConfigurationEditor_PerformanceConfigDes;
                case ConfigurationCategory.InterlockConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_InterlockConfigDes;
                case ConfigurationCategory.ServoConfigurationMain:
                    // Resource names differ from category names here: Servo uses the
                    // ScannerParameter text and LightningII uses the ScanPack text.
                    return LocalizingResources.ConfigurationEditor_ScannerParameterConfigDes;
                case ConfigurationCategory.LightningIIHardwareConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_ScanPackParameterConfigDes;
                case ConfigurationCategory.SyncMasterConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_SyncMasterConfigurationDes;
                case ConfigurationCategory.PolygonConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_PolygonConfigurationDes;
                case ConfigurationCategory.MotionConfigurationMain:
                    return LocalizingResources.ConfigurationEditor_MotionConfigurationDes;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Each icon is an embedded manifest resource named in the assembly's namespace.folder.file
        /// form, so renaming or moving an icon file changes the string that must be passed here.
        /// The administration icon is shared by the admin, controller, interlock, sync master,
        /// polygon and motion categories.
        /// </summary>
        private static Image getConfigurationImage(ConfigurationCategory category)
        {
            // GetExecutingAssembly returns the assembly containing this code, so the icons must be
            // embedded in the same assembly as MainPage.
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            // Starts as null so that the default case returns null for categories without an icon.
            Bitmap configImage = null;

            switch (category)
            {
                case ConfigurationCategory.AdminConfigurationMain:
                    // A new Bitmap is decoded from the resource stream on every call, so each
                    // LoadPage call produces a fresh image object.
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.ControllerConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.CorrectionTableMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.CorrectionTable_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.LaserConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Marking_Control_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.LensConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Lens_Deflection_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.UserConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.User_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.PerformanceAdjustmentsMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Performance_Adjustments_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.InterlockConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.ServoConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Scanner_Constants_Icon.bmp"));
                    return configImage;
                // LightningII uses the ScanPACK icon, matching its ScanPack description text.
                case ConfigurationCategory.LightningIIHardwareConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.ScanPACK_Constants_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.SyncMasterConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.PolygonConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                case ConfigurationCategory.MotionConfigurationMain:
                    configImage = new Bitmap(myAssembly.GetManifestResourceStream("WelveVex.ScanDevice.EC1000.Icons.Administration_Configuration_Icon.bmp"));
                    return configImage;
                default:
                    return configImage;

            }
        }

        /// <summary>
        /// Disposes the designer components when called with disposing set to true. base.Dispose
        /// also disposes child controls such as the picture box and labels.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainPage));
            this.lblTitle = new Label();
            this.lblDetails = new Label();
            this.pictureBox = new PictureBox();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Name = "lblTitle";
            // 
            // lblDetails
            // 
            this.lblDetails.AccessibleDescription = null;
            this.lblDetails.AccessibleName = null;
            resources.ApplyResources(this.lblDetails, "lblDetails");
            this.lblDetails.BackColor = Color.Transparent;
            this.lblDetails.Name = "lblDetails";
            // 
            // pictureBox
            // 
            this.pictureBox.AccessibleDescription = null;
            this.pictureBox.AccessibleName = null;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.BackgroundImage = null;
            this.pictureBox.Font = null;
            this.pictureBox.ImageLocation = null;
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // MainPage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.BackgroundImage = null;
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.lblDetails);
            this.Controls.Add(this.lblTitle);
            this.Font = null;
            this.Name = "MainPage";
            this.DoubleBuffered = true;
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
