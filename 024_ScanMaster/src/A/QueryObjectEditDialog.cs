/*
 * A modal WinForms dialog that shows a query object's name and query text, checks the edits, and
 * writes them back to the object only when OK passes the checks. The caller sets QueryObject and
 * DatabaseEditorServices, calls LoadQueryObject to copy the values into the text boxes, then shows
 * the dialog and reads DialogResult. The result is OK after a successful save, Cancel when
 * dismissed, and Yes when the user chose the query editor, which also sets QueryEditorStarted.
 * Every member wraps its body in a try block whose catch passes the exception and arguments to
 * QPK, then rethrows it with its stack trace kept.
 */
namespace A
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using ScanMasterDesigner.Framework;
    using ScanMaster.Data.Automation.Database;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that edits the name and text of a query object.
    /// </summary>
    internal class QueryObjectEditDialog : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// The object being edited. LoadData and ValidateInput read it and only OkButton_Click
        /// writes it, so it must be set before either runs.
        /// </summary>
        private QueryObject queryObject;
        /// <summary>
        /// ValidateInput uses this only when the entered name differs from the current one, to ask
        /// whether another query already has that name.
        /// </summary>
        private IQueryEditorOwner databaseEditorServices;
        /// <summary>
        /// Only the query editor button sets this to true, and nothing in this class resets it to
        /// false.
        /// </summary>
        private bool queryEditorStarted;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx;
        private DevComponents.DotNetBar.ButtonX cancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private DevComponents.DotNetBar.ButtonX queryEditorButton;
        private DevComponents.DotNetBar.Controls.TextBoxX queryTextBox;
        private DevComponents.DotNetBar.Controls.TextBoxX queryNameTextBox;
        private DevComponents.DotNetBar.LabelX queryNameLabel;
        private System.Windows.Forms.ErrorProvider errorProvider;


        /// <summary>
        /// initializes an instance of <see cref="QueryObjectEditDialog"/> type
        /// </summary>
        public QueryObjectEditDialog()
        {
            this.InitializeComponent();
        }

        ///<summary>Gets or sets the <see cref="QueryObject"/> instance</summary>
        public QueryObject QueryObject
        {
            get
            {
                try
                {
                    return this.queryObject;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.queryObject = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IQueryEditorOwner"/> instance
        /// </summary>
        public IQueryEditorOwner DatabaseEditorServices
        {
            get
            {
                try
                {
                    return this.databaseEditorServices;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.databaseEditorServices = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates if query designer tool has started
        /// </summary>
        public bool QueryEditorStarted
        {
            get
            {
                try
                {
                    return this.queryEditorStarted;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.queryEditorStarted = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        #region [.private methods.]

        /// <summary>
        /// Copies the object's current query text and name into the two boxes; it throws if
        /// QueryObject was not set.
        /// </summary>
        private void LoadData()
        {
            try
            {
                this.queryTextBox.Text = this.QueryObject.QueryString;
                this.queryNameTextBox.Text = this.QueryObject.QueryName;
            }
            catch (Exception exception1)
            {
                QPK.A(exception1, this);
                throw;
            }
        }

        /// <summary>
        /// Checks the fields in a fixed order and stops at the first failure, putting its message
        /// on the error provider and returning false.
        /// </summary>
        private Boolean ValidateInput()
        {
            String errorMessage = default(String);
            try
            {
                errorMessage = String.Empty;
                if (String.IsNullOrEmpty(this.queryNameTextBox.Text))
                {
                    this.errorProvider.SetError(this.queryNameTextBox, MJJ.QueryEditForm_CannotEmpty);
                    return false;
                }
                // The validator also hands back the message to show, which is placed on the name
                // box unchanged.
                if (!UserTextInputValidator.IsValidShapeOrLayerEntityName(this.queryNameTextBox.Text, MJJ.Entity_Query, out errorMessage))
                {
                    this.errorProvider.SetError(this.queryNameTextBox, errorMessage);
                    return false;
                }
                // Only a changed name is checked for duplicates, compared ignoring case. Renaming
                // "Roads" to "ROADS" gives 0 here and skips the lookup, so a query can keep or
                // re-case its own name.
                if (String.Compare(this.queryNameTextBox.Text, this.QueryObject.QueryName, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    if (this.DatabaseEditorServices.QueryNameExists(this.queryNameTextBox.Text))
                    {
                        this.errorProvider.SetError(this.queryNameTextBox, MJJ.QueryEditForm_AlreadyExists);
                        return false;
                    }
                }
                // An empty query text is checked only after every name check has passed.
                if (String.IsNullOrEmpty(this.queryTextBox.Text))
                {
                    this.errorProvider.SetError(this.queryNameTextBox, MJJ.QueryEditForm_InvalidQuery);
                    return false;
                }
                return true;
            }
            catch (Exception exception1)
            {
                QPK.D(exception1, this, errorMessage);
                throw;
            }
        }

        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyData must equal exactly Control plus A, so Ctrl+Shift+A or Ctrl+Alt+A do not
                // match.
                if (e.KeyData == (Keys.Control | Keys.A))
                {
                    if (sender != null)
                    {

                        ((TextBox)sender).SelectAll();
                        // Marking the key handled and suppressing the key press keeps the text box
                        // from processing the keystroke after the selection is made.
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                }
            }
            catch (Exception exception1)
            {
                QPK.B(exception1, this, sender, e);
                throw;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // When validation fails, nothing is copied and no DialogResult is set, so the
                // dialog stays open with the error icon showing.
                if (this.ValidateInput())
                {
                    // The object changes only here, after validation, so a cancelled dialog leaves
                    // it untouched.
                    this.QueryObject.QueryName = queryNameTextBox.Text;
                    this.QueryObject.QueryString = queryTextBox.Text;
                    // Setting DialogResult on a modal form closes it and returns OK to the caller.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's own DialogResult is also Cancel, and the form's CancelButton maps
                // the Escape key to it.
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void QueryEditorButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.QueryEditorStarted = true;
                // Yes rather than OK lets the caller tell a request for the query editor from a
                // save; the text box contents are not written to QueryObject.
                this.DialogResult = DialogResult.Yes;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        private void QueryNameTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing the error as soon as the name is edited removes the message left by the
                // last failed validation.
                errorProvider.SetError(queryNameTextBox, string.Empty);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender, e);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Call this after setting QueryObject and before showing the dialog, since the constructor
        /// leaves both boxes empty.
        /// </summary>
        internal void LoadQueryObject()
        {
            try
            {
                this.LoadData();
            }
            catch (Exception exception1)
            {
                QPK.A(exception1, this);
                throw;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            try
            {
                // Managed components such as the error provider are released only on explicit
                // disposal; the base class is disposed in both cases.
                if ((disposing) && (this.components != null))
                {
                    this.components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception exception1)
            {
                QPK.D(exception1, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds and lays out the controls, wires the click, key and text-change handlers, and
        /// makes the form a fixed, centred dialog. The error provider is created inside components,
        /// so Dispose frees it.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.components = new System.ComponentModel.Container();
                this.panelEx = new DevComponents.DotNetBar.PanelEx();
                this.queryNameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.queryNameLabel = new DevComponents.DotNetBar.LabelX();
                this.cancelButton = new DevComponents.DotNetBar.ButtonX();
                this.okButton = new DevComponents.DotNetBar.ButtonX();
                this.queryEditorButton = new DevComponents.DotNetBar.ButtonX();
                this.queryTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this.panelEx.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
                this.SuspendLayout();
                // panelEx
                this.panelEx.CanvasColor = System.Drawing.SystemColors.Control;
                this.panelEx.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.panelEx.Controls.Add(this.queryNameTextBox);
                this.panelEx.Controls.Add(this.queryNameLabel);
                this.panelEx.Controls.Add(this.cancelButton);
                this.panelEx.Controls.Add(this.okButton);
                this.panelEx.Controls.Add(this.queryEditorButton);
                this.panelEx.Controls.Add(this.queryTextBox);
                this.panelEx.Dock = System.Windows.Forms.DockStyle.Fill;
                this.panelEx.Location = new System.Drawing.Point(0, 0);
                this.panelEx.Name = "dsd";
                this.panelEx.Size = new System.Drawing.Size(648, 368);
                this.panelEx.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.panelEx.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.panelEx.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.panelEx.Style.Border = DevComponents.DotNetBar.eBorderType.None;
                this.panelEx.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.panelEx.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.panelEx.Style.GradientAngle = 90;
                this.panelEx.TabIndex = 0;
                // queryNameTextBox
                this.queryNameTextBox.Border.Class = "TextBoxBorder";
                this.queryNameTextBox.Location = new System.Drawing.Point(112, 16);
                this.queryNameTextBox.Name = "dsi";
                this.queryNameTextBox.Size = new System.Drawing.Size(520, 20);
                this.queryNameTextBox.TabIndex = 27;
                this.queryNameTextBox.TextChanged += new System.EventHandler(this.QueryNameTextBox_TextChanged);
                this.queryNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
                // queryNameLabel
                this.queryNameLabel.AutoSize = true;
                this.queryNameLabel.Location = new System.Drawing.Point(8, 16);
                this.queryNameLabel.Name = "dsj";
                this.queryNameLabel.Size = new System.Drawing.Size(83, 15);
                this.queryNameLabel.TabIndex = 26;
                this.queryNameLabel.Text = "Query Name:";
                // cancelButton
                this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cancelButton.Location = new System.Drawing.Point(8, 336);
                this.cancelButton.Name = "dse";
                this.cancelButton.Size = new System.Drawing.Size(80, 24);
                this.cancelButton.TabIndex = 25;
                this.cancelButton.Text = "&Cancel";
                this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
                // okButton
                this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.okButton.Location = new System.Drawing.Point(552, 336);
                this.okButton.Name = "dsf";
                this.okButton.Size = new System.Drawing.Size(80, 24);
                this.okButton.TabIndex = 24;
                this.okButton.Text = "&OK";
                this.okButton.Click += new System.EventHandler(this.OkButton_Click);
                // queryEditorButton
                this.queryEditorButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.queryEditorButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.queryEditorButton.Location = new System.Drawing.Point(280, 336);
                this.queryEditorButton.Name = "dsg";
                this.queryEditorButton.Size = new System.Drawing.Size(88, 24);
                this.queryEditorButton.TabIndex = 22;
                this.queryEditorButton.Text = "&Query Editor";
                this.queryEditorButton.Click += new System.EventHandler(this.QueryEditorButton_Click);
                // queryTextBox
                this.queryTextBox.Border.Class = "TextBoxBorder";
                this.queryTextBox.Location = new System.Drawing.Point(8, 48);
                this.queryTextBox.Multiline = true;
                this.queryTextBox.Name = "dsh";
                this.queryTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
                this.queryTextBox.Size = new System.Drawing.Size(624, 280);
                this.queryTextBox.TabIndex = 18;
                this.queryTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBox_KeyDown);
                // errorProvider
                this.errorProvider.ContainerControl = this;
                // QueryEditForm
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.cancelButton;
                this.ClientSize = new System.Drawing.Size(648, 368);
                this.Controls.Add(this.panelEx);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "QueryEditForm";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "New Query Object";
                this.panelEx.ResumeLayout(false);
                this.panelEx.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
                this.ResumeLayout(false);
            }
            catch (Exception exception1)
            {
                QPK.A(exception1, this);
                throw;
            }
        }
    }
}
