/*
 * A fixed-size modal dialog that shows a user's files as thumbnails and lets them pick one. The
 * constructor builds the controls and then fills the list. Each file's image comes from the first
 * of applicationService.ProjectTypeManagers that returns a thumbnail, or else from the
 * executable's icon. Changing the selection refreshes the preview panel on the right, except while
 * internalUpdate is set. Open or a double-click copies the selected item's path into FileName and
 * closes the dialog with OK; Cancel closes it with Cancel.
 */
using ScanMasterDesigner.Framework;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class UserFileBrowser : Office2007Form
    {
        #region Fields
        string fileName;
        /// <summary>
        /// Set to true while UpdateFileList rebuilds the list, so that SelectedIndexChanged skips
        /// loading the preview until the list is complete.
        /// </summary>
        bool internalUpdate;

        /// <summary>
        /// Source of ProjectTypeManagers, which are asked in order for each file's thumbnail.
        /// </summary>
        private IApplicationService applicationService;

        private IContainer components;
        private PanelEx panelExButtons;
        private ButtonX buttonXOpen;
        private ButtonX buttonX2;
        private ListViewEx listViewEx;
        private LabelX labelXLoggedInAs;
        private PanelEx panelExMain;
        private PanelEx panelExDetails;
        private PictureBox pictureBoxProjectThumbnail;
        private LabelX labelXFileName;
        private LabelX labelXPreview;
        private ImageList imageList;
        private Label labelSelectedFile;
        private LabelX labelXFileSize;

        #endregion Fields

        #region Constructors

        public UserFileBrowser(string userName, IList<string> fileNames, IApplicationService applicationService)
        //---------------------------------------------------------------------------------------------------------
        {
            // This must run before UpdateFileList, because that method writes to the labels, list
            // and image list created here.
            InitializeComponent();

            this.applicationService = applicationService;

            UpdateFileList(userName, fileNames);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Holds the path stored by Open or a double-click when the dialog closes with OK; it stays
        /// null if neither has set it.
        /// </summary>
        public string FileName
        //---------------------
        {
            get
            {
                try
                {
                    return fileName;
                }
                catch (Exception error)
                {
                    HandleExceptions.HandleError(error, this);
                    throw;

                }
            }
            set
            {
                try
                {
                    fileName = value;
                }
                catch (Exception error)
                {
                    HandleExceptions.HandleError(error, this, value);
                    throw;

                }
            }
        }

        #endregion Properties

        #region Methods

        private void UpdateFileList(string userName, IList<string> fileNames)
        //-------------------------------------------------------------------
        {
            // Declared outside the try so that the error handler can report how many files had
            // been added when the failure happened.
            int index = 0;

            try
            {
                #region procedure setup

                internalUpdate = true;

                labelXLoggedInAs.Text = string.Format(CultureInfo.InvariantCulture, Properties.Resources.ErrorMsg_UserFileBrowser_LoggedInAsName, userName);
                // Removes the three empty placeholder items that InitializeComponent adds.
                listViewEx.Items.Clear();

                index = 0;

                foreach (string file in fileNames)
                {
                        Image image = null;
                        // Each manager is asked in turn, and the first non-null image wins. For
                        // example, if the first manager returns null and the second returns an
                        // image, the second one's image is used and no later manager is asked.
                        foreach (var item in applicationService.ProjectTypeManagers)
                        {
                            image = item.GetProjectThumbnail(file, 256, 256);
                            if (image != null)
                                break;
                        }

                        // The fallback means every file gets exactly one image, which keeps the
                        // image indexes aligned with list positions.
                        if (image == null)
                            image = Icon.ExtractAssociatedIcon(Application.ExecutablePath).ToBitmap();

                        // The image list draws at 128x128, so a 256x256 thumbnail is scaled down
                        // in the list view.
                        imageList.Images.Add(image);

                        ListViewItem lvItem = new ListViewItem();
                        lvItem.Text = file;
                        // Item n points to image n. This holds only because each loop pass adds
                        // exactly one image and one item.
                        lvItem.ImageIndex = index++;
                        // The Tag holds the file path, which the preview and the Open handlers
                        // read back.
                        lvItem.Tag = file;
                        ListViewItem newItem = listViewEx.Items.Add(lvItem);
                }
                #endregion  procedure setup
                #region procedure code

                // Right after the list is cleared and refilled, usually nothing is selected, so
                // this mostly blanks the detail fields.
                LoadPictureThumbnails();

                internalUpdate = false;

                #endregion  procedure code
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, userName, fileNames, index);
                throw;

            }
        }

        //------------------------------------
        private void LoadPictureThumbnails()
        //-----------------------------------
        {
            string fileName=null;
            Image image=null;
            FileInfo fi=null;
            try
            {
                #region procedure setup

                // The details are cleared first, so that an empty selection or a missing file
                // never leaves the previous file's data on screen.
                labelXFileName.Text = string.Empty;
                labelSelectedFile.Text = string.Empty;
                labelXFileSize.Text = string.Empty;
                pictureBoxProjectThumbnail.Image = null;

                #endregion  procedure setup
                #region procedure code

                if (listViewEx.SelectedItems != null)
                    {
                    if (listViewEx.SelectedItems.Count > 0)
                    {
                        // get the image selected and display it in the top-right hand corner.
                        fileName = (string)listViewEx.SelectedItems[0].Tag;

                        // For a missing file, the not-found message is shown instead, and
                        // FileInfo.Length is never read.
                        if (File.Exists(fileName))
                        {
                            image = null;
                            foreach (var item in applicationService.ProjectTypeManagers)
                            {
                                image = item.GetProjectThumbnail(fileName, 256, 256);
                                if (image != null)
                                    break;
                            }

                            if (image == null)
                                image = Icon.ExtractAssociatedIcon(Application.ExecutablePath).ToBitmap();

                            pictureBoxProjectThumbnail.Image = image;

                            fi = new FileInfo(fileName);
                            labelXFileName.Text = string.Format(CultureInfo.InvariantCulture, Properties.Resources.DynamicUiData_UserFIleBrowser_FileNameString);
                            labelSelectedFile.Text = fileName;
                            // fi.Length is the file size in bytes, passed into the resource format
                            // string.
                            labelXFileSize.Text = string.Format(CultureInfo.InvariantCulture, Properties.Resources.DynamicUiData_UserFIleBrowser_FileSizeString, fi.Length);
                        }
                        else
                        {
                            pictureBoxProjectThumbnail.Image = null;
                            labelSelectedFile.Text = Properties.Resources.ErrorMsg_FileBrowser_FileNotFound;
                        }
                    }
                }
                #endregion  procedure code
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, fileName, image, fi);
                throw;

            }
        }

        protected override void Dispose(bool disposing)
        //-----------------------------------------------
        {
            try
            {
                // components owns the image list, so disposing it also frees the thumbnail images.
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, disposing);
                throw;

            }
        }

        /// <summary>
        /// Designer layout: the list fills the left 520 pixels, the 280-pixel details panel is
        /// docked right, and the 45-pixel button bar sits at the bottom. It also adds three empty
        /// placeholder items, which UpdateFileList later clears.
        /// </summary>
        private void InitializeComponent()
        //--------------------------------
        {
            ListViewItem listViewItem1 = null;
            ListViewItem listViewItem2 = null;
            ListViewItem listViewItem3 = null;
            ComponentResourceManager resources = null;
            try
            {
                this.components = new Container();
                listViewItem1 = new ListViewItem("");
                listViewItem2 = new ListViewItem("");
                listViewItem3 = new ListViewItem("");
                resources = new ComponentResourceManager(typeof(UserFileBrowser));
                this.panelExButtons = new PanelEx();
                this.labelXLoggedInAs = new LabelX();
                this.buttonXOpen = new ButtonX();
                this.buttonX2 = new ButtonX();
                this.listViewEx = new ListViewEx();
                this.imageList = new ImageList(this.components);
                this.panelExMain = new PanelEx();
                this.panelExDetails = new PanelEx();
                this.labelXFileSize = new LabelX();
                this.labelSelectedFile = new Label();
                this.labelXFileName = new LabelX();
                this.labelXPreview = new LabelX();
                this.pictureBoxProjectThumbnail = new PictureBox();
                this.panelExButtons.SuspendLayout();
                this.panelExMain.SuspendLayout();
                this.panelExDetails.SuspendLayout();
                ((ISupportInitialize)this.pictureBoxProjectThumbnail).BeginInit();
                this.SuspendLayout();
                //
                // panelExButtons
                //
                this.panelExButtons.CanvasColor = SystemColors.Control;
                this.panelExButtons.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
                this.panelExButtons.Controls.Add(this.labelXLoggedInAs);
                this.panelExButtons.Controls.Add(this.buttonXOpen);
                this.panelExButtons.Controls.Add(this.buttonX2);
                this.panelExButtons.Dock = DockStyle.Bottom;
                this.panelExButtons.Location = new Point(0, 515);
                this.panelExButtons.Name = "panelExButtons";
                this.panelExButtons.Size = new Size(800, 45);
                this.panelExButtons.Style.Alignment = StringAlignment.Center;
                this.panelExButtons.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
                this.panelExButtons.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
                this.panelExButtons.Style.Border = eBorderType.SingleLine;
                this.panelExButtons.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
                this.panelExButtons.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
                this.panelExButtons.Style.GradientAngle = 90;
                this.panelExButtons.TabIndex = 0;
                //
                // labelXLoggedInAs
                //
                this.labelXLoggedInAs.AutoSize = true;
                this.labelXLoggedInAs.Location = new Point(12, 14);
                this.labelXLoggedInAs.Name = "labelXLoggedInAs";
                this.labelXLoggedInAs.Size = new Size(100, 15);
                this.labelXLoggedInAs.TabIndex = 2;
                this.labelXLoggedInAs.Text = "Logged in as";
                //
                // buttonXOpen
                //
                this.buttonXOpen.AccessibleRole = AccessibleRole.PushButton;
                this.buttonXOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                this.buttonXOpen.ColorTable = eButtonColor.OrangeWithBackground;
                this.buttonXOpen.Location = new Point(632, 12);
                this.buttonXOpen.Name = "buttonXOpen";
                this.buttonXOpen.Size = new Size(75, 23);
                this.buttonXOpen.TabIndex = 0;
                this.buttonXOpen.Text = "Open";
                this.buttonXOpen.Click += new EventHandler(this.buttonXOpen_Click);
                //
                // buttonX2
                //
                this.buttonX2.AccessibleRole = AccessibleRole.PushButton;
                this.buttonX2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                this.buttonX2.ColorTable = eButtonColor.OrangeWithBackground;
                this.buttonX2.DialogResult = DialogResult.Cancel;
                this.buttonX2.Location = new Point(713, 12);
                this.buttonX2.Name = "buttonX2";
                this.buttonX2.Size = new Size(75, 23);
                this.buttonX2.TabIndex = 1;
                this.buttonX2.Text = "Cancel";
                this.buttonX2.Click += new EventHandler(this.buttonX2_Click);
                //
                // listViewEx
                //
                this.listViewEx.Border.Class = "ListViewBorder";
                this.listViewEx.Dock = DockStyle.Fill;
                this.listViewEx.Items.AddRange(new ListViewItem[] {
                    listViewItem1,
                    listViewItem2,
                    listViewItem3});
                this.listViewEx.LargeImageList = this.imageList;
                this.listViewEx.Location = new Point(0, 0);
                this.listViewEx.Name = "listViewEx";
                this.listViewEx.Size = new Size(520, 515);
                this.listViewEx.TabIndex = 0;
                this.listViewEx.UseCompatibleStateImageBehavior = false;
                this.listViewEx.SelectedIndexChanged += new EventHandler(this.listViewEx_SelectedIndexChanged);
                this.listViewEx.MouseDoubleClick += new MouseEventHandler(this.listViewEx_MouseDoubleClick);
                //
                // imageList
                //
                this.imageList.ColorDepth = ColorDepth.Depth32Bit;
                this.imageList.ImageSize = new Size(128, 128);
                this.imageList.TransparentColor = Color.Transparent;
                //
                // panelExMain
                //
                this.panelExMain.CanvasColor = SystemColors.Control;
                this.panelExMain.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
                this.panelExMain.Controls.Add(this.listViewEx);
                this.panelExMain.Controls.Add(this.panelExDetails);
                this.panelExMain.Controls.Add(this.panelExButtons);
                this.panelExMain.Dock = DockStyle.Fill;
                this.panelExMain.Location = new Point(0, 0);
                this.panelExMain.Name = "panelExMain";
                this.panelExMain.Size = new Size(800, 560);
                this.panelExMain.Style.Alignment = StringAlignment.Center;
                this.panelExMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
                this.panelExMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
                this.panelExMain.Style.Border = eBorderType.SingleLine;
                this.panelExMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
                this.panelExMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
                this.panelExMain.Style.GradientAngle = 90;
                this.panelExMain.TabIndex = 0;
                //
                // panelExDetails
                //
                this.panelExDetails.CanvasColor = SystemColors.Control;
                this.panelExDetails.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
                this.panelExDetails.Controls.Add(this.labelXFileSize);
                this.panelExDetails.Controls.Add(this.labelSelectedFile);
                this.panelExDetails.Controls.Add(this.labelXFileName);
                this.panelExDetails.Controls.Add(this.labelXPreview);
                this.panelExDetails.Controls.Add(this.pictureBoxProjectThumbnail);
                this.panelExDetails.Dock = DockStyle.Right;
                this.panelExDetails.Location = new Point(520, 0);
                this.panelExDetails.Name = "panelExDetails";
                this.panelExDetails.Size = new Size(280, 515);
                this.panelExDetails.Style.Alignment = StringAlignment.Center;
                this.panelExDetails.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
                this.panelExDetails.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
                this.panelExDetails.Style.Border = eBorderType.SingleLine;
                this.panelExDetails.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
                this.panelExDetails.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
                this.panelExDetails.Style.GradientAngle = 90;
                this.panelExDetails.TabIndex = 1;
                //
                // labelXFileSize
                //
                this.labelXFileSize.Location = new Point(12, 440);
                this.labelXFileSize.Name = "labelXFileSize";
                this.labelXFileSize.Size = new Size(256, 40);
                this.labelXFileSize.TabIndex = 4;
                this.labelXFileSize.Text = "File Size:";
                this.labelXFileSize.TextLineAlignment = StringAlignment.Near;
                this.labelXFileSize.WordWrap = true;
                //
                // labelSelectedFile
                //
                this.labelSelectedFile.ForeColor = Color.FromArgb(192, 0, 0);
                this.labelSelectedFile.Location = new Point(12, 320);
                this.labelSelectedFile.Name = "labelSelectedFile";
                this.labelSelectedFile.Size = new Size(256, 110);
                this.labelSelectedFile.TabIndex = 3;
                this.labelSelectedFile.Text = resources.GetString("labelSelectedFile.Text");
                //
                // labelXFileName
                //
                this.labelXFileName.Location = new Point(12, 290);
                this.labelXFileName.Name = "labelXFileName";
                this.labelXFileName.Size = new Size(256, 25);
                this.labelXFileName.TabIndex = 2;
                this.labelXFileName.Text = "File Name:";
                this.labelXFileName.TextLineAlignment = StringAlignment.Near;
                this.labelXFileName.WordWrap = true;
                //
                // labelXPreview
                //
                this.labelXPreview.AutoSize = true;
                this.labelXPreview.Location = new Point(12, 6);
                this.labelXPreview.Name = "labelXPreview";
                this.labelXPreview.Size = new Size(45, 15);
                this.labelXPreview.TabIndex = 1;
                this.labelXPreview.Text = "Preview";
                //
                // pictureBoxProjectThumbnail
                //
                this.pictureBoxProjectThumbnail.Location = new Point(12, 27);
                this.pictureBoxProjectThumbnail.Name = "pictureBoxProjectThumbnail";
                this.pictureBoxProjectThumbnail.Size = new Size(256, 256);
                this.pictureBoxProjectThumbnail.TabIndex = 0;
                this.pictureBoxProjectThumbnail.TabStop = false;
                //
                // UserFileBrowser
                //
                this.AutoScaleDimensions = new SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.CancelButton = this.buttonX2;
                this.ClientSize = new Size(800, 560);
                this.Controls.Add(this.panelExMain);
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "UserFileBrowser";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.CenterParent;
                this.Text = "User Files";
                this.panelExButtons.ResumeLayout(false);
                this.panelExButtons.PerformLayout();
                this.panelExMain.ResumeLayout(false);
                this.panelExDetails.ResumeLayout(false);
                this.panelExDetails.PerformLayout();
                ((ISupportInitialize)this.pictureBoxProjectThumbnail).EndInit();
                this.ResumeLayout(false);
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, listViewItem1, listViewItem2, listViewItem3, resources);
                throw;

            }
        }

        #endregion Methods

        #region Event Handlers

        private void listViewEx_SelectedIndexChanged(object sender, EventArgs e)
        //----------------------------------------------------------------------
        {
            try
            {
                // Skips preview loading while UpdateFileList is filling the list.
                if (!internalUpdate)
                {
                    LoadPictureThumbnails();
                }
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, sender, e);
                throw;

            }
        }

        private void buttonXOpen_Click(object sender, EventArgs e)
        //---------------------------------------------------------
        {
            try
            {
                if (listViewEx.SelectedItems != null)
                    {
                    if (listViewEx.SelectedItems.Count > 0)
                    {
                        // Uses the first selected item's path. With nothing selected, the dialog
                        // stays open.
                        fileName = (string)listViewEx.SelectedItems[0].Tag;
                        // Setting DialogResult on a modal form closes it and returns OK to the
                        // caller.
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, sender, e);
                throw;

            }
        }


        private void buttonX2_Click(object sender, EventArgs e)
        //------------------------
        {
            try
            {
                // buttonX2 is also the form's CancelButton and has DialogResult Cancel, so
                // pressing Escape gives the same result.
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, sender, e);
                throw;

            }
        }

        /// <summary>
        /// A double-click does the same as the Open button, acting on whatever item is selected
        /// after the click.
        /// </summary>
        private void listViewEx_MouseDoubleClick(object sender, MouseEventArgs e)
        //-----------------------------------------------------------------------
        {
            try
            {
                if (listViewEx.SelectedItems != null)
                    {
                    if (listViewEx.SelectedItems.Count > 0)
                    {
                        fileName = (string)listViewEx.SelectedItems[0].Tag;
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            catch (Exception error)
            {
                HandleExceptions.HandleError(error, this, sender, e);
                throw;

            }
        }

        #endregion Event Handlers
    }
}
