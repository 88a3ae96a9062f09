/*
 * This Windows Forms log-on screen is a borderless window sized by its caller. It is painted with
 * a gray diagonal hatch and has a centred panel with a user-name combo box, a password box, a
 * remember-user check box and a guest link. The Login button, or Enter pressed in the password
 * box, validates the fields against UserManager. On success it stores the matched user and the
 * check box state, then sets DialogResult to OK. The guest link sets Cancel instead. Callers read
 * LoggedUser and RememberUser once the dialog has closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class LogOnscreen : Form
    {
        /// <summary>
        /// Set only by a successful log-on. It stays null after Cancel.
        /// </summary>
        private User _loggedUser;
        private bool _rememberUser;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx _LogOnDialogPanel;
        private DevComponents.DotNetBar.ButtonX _LogOnButton;
        private DevComponents.DotNetBar.Controls.TextBoxX _PasswordTextBox;
        private DevComponents.DotNetBar.LabelX _UsernameLabelX;
        private DevComponents.DotNetBar.LabelX _PasswordLabelX;
        private DevComponents.DotNetBar.Controls.ComboBoxEx _UsernameComboBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX _RememberUserCheckBox;
        private System.Windows.Forms.LinkLabel _SignInLinkLabel;
        private DevComponents.DotNetBar.LabelX _ErrorLabel;

        /// <summary>
        /// The form is placed at (0,0) with the given size, and the panel is centred using integer
        /// division. For example, with a 1024x768 form and the 355x150 panel from the designer, the
        /// panel goes to (512-177, 384-75), which is (335, 309).
        /// </summary>
        public LogOnscreen(int width, int height)
        {
            InitializeComponent();

            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);

            // Pixels left in the form's BackColor become see-through, so the hatch lines and the
            // panel appear over whatever lies behind the window.
            TransparencyKey = BackColor;
            Width = width;
            Height = height;
            Location = new Point(0, 0);

            _LogOnDialogPanel.Location = new Point((Width/2) - (_LogOnDialogPanel.Width/2),
                                                   (Height/2) - (_LogOnDialogPanel.Height/2));
            PopulateUserNames();

            // Forces a repaint so the hatch covers the form at its new size.
            Invalidate();
        }

        public User LoggedUser
        {
            get
            {
                try
                {
                    return _loggedUser;
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
        }

        public bool RememberUser
        {
            get
            {
                try
                {
                    return _rememberUser;
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Fills the whole client area with a gray diagonal-cross hatch on a transparent
        /// background.
        /// </summary>
        private void LogOnScreen_Paint(object sender, PaintEventArgs e)
        {
            Brush hatchBrush = default;
            try
            {
                hatchBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DiagonalCross, Color.Gray, Color.Transparent);
                e.Graphics.FillRectangle(hatchBrush, DisplayRectangle);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, sender, e, hatchBrush);
                throw;
            }
        }

        /// <summary>
        /// This handler is attached to the password box's KeyDown event, so pressing Enter there
        /// follows the same path as the Login button.
        /// </summary>
        private void _UsernameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                    HandleLogOnButtonClick();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Cancel is returned without setting a user, so LoggedUser stays null.
        /// </summary>
        private void _SignInLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, sender, e);
                throw;
            }
        }

        private void _LogOnButton_Click(object sender, EventArgs e)
        {
            try
            {
                HandleLogOnButtonClick();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// The user-name combo box gets focus once the form is first shown, so typing starts with
        /// the name.
        /// </summary>
        private void LogOnControl_Shown(object sender, EventArgs e)
        {
            try
            {
                _ = _UsernameComboBox.Focus();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Adds the names in the order AllUsers yields them, without sorting.
        /// </summary>
        private void PopulateUserNames()
        {
            System.Collections.Generic.IEnumerator<User> allUsers = null;
            User currentUser = null;

            try
            {
                allUsers = UserManager.LoadedData.AllUsers.GetEnumerator();
                try
                {
                    while (allUsers.MoveNext())
                    {
                        currentUser = allUsers.Current;
                        _ = _UsernameComboBox.Items.Add(currentUser.UserName);
                    }
                }
                finally
                {
                    allUsers?.Dispose();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, allUsers, currentUser);
                throw;
            }
        }

        /// <summary>
        /// The user name is checked first. Each message is passed through ShowErrorMsg before being
        /// shown in the error label.
        /// </summary>
        private bool IsLogOnFormValid()
        {
            try
            {
                if (string.IsNullOrEmpty(_UsernameComboBox.Text))
                {
                    _ErrorLabel.Text = ShowErrorMsg(StringTable.ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty);
                    return false;
                }
                if (string.IsNullOrEmpty(_PasswordTextBox.Text))
                {
                    _ErrorLabel.Text = ShowErrorMsg(StringTable.ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Uses the invariant culture. For example, an input of "x" gives "Error : x".
        /// </summary>
        private static string ShowErrorMsg(string errorString)
        {
            try
            {
                return string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Error : {0}", errorString);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, errorString);
                throw;
            }
        }

        /// <summary>
        /// Only the user name is passed to ErrorLogger, not the password.
        /// </summary>
        private void HandleLogOnButtonClick()
        {
            string strUsername = default;
            string strPassword = default;
            try
            {
                if (IsLogOnFormValid())
                {
                    strUsername = _UsernameComboBox.Text;
                    strPassword = _PasswordTextBox.Text;
                    if (UserManager.IsValidUser(strUsername, strPassword))
                    {
                        _loggedUser = UserManager.GetValidUser(strUsername, strPassword);
                        _rememberUser = _RememberUserCheckBox.Checked;
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        _ErrorLabel.Text = ShowErrorMsg(StringTable.ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, strUsername);
                throw;
            }
        }

        /// <summary>
        /// Disposes the designer container's components before the base Form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Layout from the designer. The constructor then overrides the ClientSize of 377x170 and
        /// the panel position of (10,10). The tab order is user name 1, password 2, Login 3 and
        /// remember-user 4.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                _LogOnDialogPanel = new DevComponents.DotNetBar.PanelEx();
                _ErrorLabel = new DevComponents.DotNetBar.LabelX();
                _SignInLinkLabel = new System.Windows.Forms.LinkLabel();
                _RememberUserCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                _UsernameComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                _LogOnButton = new DevComponents.DotNetBar.ButtonX();
                _PasswordTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                _UsernameLabelX = new DevComponents.DotNetBar.LabelX();
                _PasswordLabelX = new DevComponents.DotNetBar.LabelX();
                _LogOnDialogPanel.SuspendLayout();
                SuspendLayout();
                // 
                // _LogOnDialogPanel
                // 
                _LogOnDialogPanel.CanvasColor = System.Drawing.SystemColors.Control;
                _LogOnDialogPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                _LogOnDialogPanel.Controls.Add(_ErrorLabel);
                _LogOnDialogPanel.Controls.Add(_SignInLinkLabel);
                _LogOnDialogPanel.Controls.Add(_RememberUserCheckBox);
                _LogOnDialogPanel.Controls.Add(_UsernameComboBox);
                _LogOnDialogPanel.Controls.Add(_LogOnButton);
                _LogOnDialogPanel.Controls.Add(_PasswordTextBox);
                _LogOnDialogPanel.Controls.Add(_UsernameLabelX);
                _LogOnDialogPanel.Controls.Add(_PasswordLabelX);
                _LogOnDialogPanel.Location = new Point(10, 10);
                _LogOnDialogPanel.Name = "_LogOnDialogPanel";
                _LogOnDialogPanel.Size = new Size(355, 150);
                _LogOnDialogPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                _LogOnDialogPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                _LogOnDialogPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                _LogOnDialogPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                _LogOnDialogPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                _LogOnDialogPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                _LogOnDialogPanel.Style.GradientAngle = 90;
                _LogOnDialogPanel.TabIndex = 1;
                // 
                // _ErrorLabel
                // 
                _ErrorLabel.AutoSize = true;
                _ErrorLabel.Location = new Point(60, 126);
                _ErrorLabel.Name = "_ErrorLabel";
                _ErrorLabel.Size = new Size(0, 0);
                _ErrorLabel.TabIndex = 14;
                // 
                // _SignInLinkLabel
                // 
                _SignInLinkLabel.AutoSize = true;
                _SignInLinkLabel.Location = new Point(245, 98);
                _SignInLinkLabel.Name = "_SignInLinkLabel";
                _SignInLinkLabel.Size = new Size(92, 13);
                _SignInLinkLabel.TabIndex = 13;
                _SignInLinkLabel.TabStop = true;
                _SignInLinkLabel.Text = "Sign in as &Guest...";
                _SignInLinkLabel.LinkClicked += _SignInLinkLabel_LinkClicked;
                // 
                // _RememberUserCheckBox
                // 
                _RememberUserCheckBox.AutoSize = true;
                _RememberUserCheckBox.Location = new Point(60, 95);
                _RememberUserCheckBox.Name = "_RememberUserCheckBox";
                _RememberUserCheckBox.Size = new Size(99, 17);
                _RememberUserCheckBox.TabIndex = 4;
                _RememberUserCheckBox.Text = "&Remember user";
                // 
                // _UsernameComboBox
                // 
                _UsernameComboBox.DisplayMember = "Text";
                _UsernameComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                _UsernameComboBox.FormattingEnabled = true;
                _UsernameComboBox.ItemHeight = 14;
                _UsernameComboBox.Location = new Point(60, 8);
                _UsernameComboBox.Name = "_UsernameComboBox";
                _UsernameComboBox.Size = new Size(280, 20);
                _UsernameComboBox.TabIndex = 1;
                // 
                // _LogOnButton
                // 
                _LogOnButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                _LogOnButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                _LogOnButton.Location = new Point(265, 34);
                _LogOnButton.Name = "_LogOnButton";
                _LogOnButton.Size = new Size(75, 23);
                _LogOnButton.TabIndex = 3;
                _LogOnButton.Text = "&Login";
                _LogOnButton.Click += _LogOnButton_Click;
                // 
                // _PasswordTextBox
                // 
                _PasswordTextBox.Border.Class = "TextBoxBorder";
                _PasswordTextBox.Location = new Point(60, 36);
                _PasswordTextBox.Name = "_PasswordTextBox";
                _PasswordTextBox.PasswordChar = '*';
                _PasswordTextBox.Size = new Size(199, 20);
                _PasswordTextBox.TabIndex = 2;
                _PasswordTextBox.KeyDown += _UsernameTextBox_KeyDown;
                // 
                // _UsernameLabelX
                // 
                this._UsernameLabelX.AutoSize = true;
                this._UsernameLabelX.Location = new Point(2, 10);
                this._UsernameLabelX.Name = "_UsernameLabelX";
                this._UsernameLabelX.Size = new Size(53, 14);
                this._UsernameLabelX.TabIndex = 8;
                this._UsernameLabelX.Text = StringTable.Framework_UserRoleEditorLogOnPage_Username;
                // 
                // _PasswordLabelX
                // 
                this._PasswordLabelX.AutoSize = true;
                this._PasswordLabelX.Location = new Point(2, 38);
                this._PasswordLabelX.Name = "_PasswordLabelX";
                this._PasswordLabelX.Size = new Size(55, 14);
                this._PasswordLabelX.TabIndex = 9;
                this._PasswordLabelX.Text = StringTable.Framework_UserRoleEditorLogOnPage_Password;
                // 
                // LogOnscreen
                // 
                AutoScaleDimensions = new SizeF(6F, 13F);
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                ClientSize = new Size(377, 170);
                ControlBox = false;
                Controls.Add(_LogOnDialogPanel);
                FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                MaximizeBox = false;
                MinimizeBox = false;
                Name = "LogOnscreen";
                ShowIcon = false;
                ShowInTaskbar = false;
                StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                Text = "LogOn Control";
                Paint += LogOnScreen_Paint;
                Shown += LogOnControl_Shown;
                _LogOnDialogPanel.ResumeLayout(false);
                _LogOnDialogPanel.PerformLayout();
                ResumeLayout(false);
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this);
                throw;
            }
        }
    }
}
