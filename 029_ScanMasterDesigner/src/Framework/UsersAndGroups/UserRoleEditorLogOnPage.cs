/*
 * Provides a log-on form that lists every user name from UserManager.LoadedData and accepts a
 * password. The log-on button or a key press in the password box runs TryLogOn. TryLogOn checks
 * that both fields are non-empty, validates the credentials through UserManager, and requires the
 * admin-privileges rule. Only a user passing all three checks is handed to host.ReceiveUser. Every
 * failure writes a formatted message into errorLabel instead.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
	using A;
	using DevComponents.DotNetBar;
	using DevComponents.DotNetBar.Controls;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	public class UserRoleEditorLogOnPage : UserControl
	{
		/// <summary>
		/// The receiver given by UserRoleEditorControl, which gets the accepted user.
		/// </summary>
		private IUserDataReceiver host;

		private IContainer components;

		private PanelEx panel;

		private ComboBoxEx userNameComboBox;

		private ButtonX logOnButton;

		private TextBoxX passwordTextBox;

		private LabelX userNameLabel;

		private LabelX passwordLabel;

		private LabelX titleLabel;

		private LabelX errorLabel;

		internal UserRoleEditorLogOnPage(IUserDataReceiver host)
		{
			InitializeComponent();
			this.host = host;
			// Must follow InitializeComponent, which creates userNameComboBox.
			LoadUserNames();
		}

		private void LoadUserNames()
		{
			global::System.Collections.Generic.IEnumerator<User> enumerator = default(global::System.Collections.Generic.IEnumerator<User>);
			User current = default(User);
			try
			{
				// Clearing first prevents duplicate names if the list is loaded again.
				this.userNameComboBox.Items.Clear();
				enumerator = UserManager.LoadedData.AllUsers.GetEnumerator();
				while (enumerator.MoveNext())
				{
					current = enumerator.Current;
					// Only name strings are stored, so TryLogOn works from the combo box text,
					// which may also be typed by hand.
					int item = this.userNameComboBox.Items.Add(current.UserName);
				}
			}
			catch (Exception ex)
			{
				HEL.B(ex, this, enumerator, current);
				throw;
			}
			finally
			{
				// Disposes the enumerator the way a foreach loop would, even when reading fails.
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
		}

		private bool ValidateInput()
		{
			try
			{
				// The user name is checked first, so when both fields are empty only the user-name
				// message is shown.
				if (string.IsNullOrEmpty(this.userNameComboBox.Text))
				{
					this.errorLabel.Text = FormatErrorMessage(UsersAndGroupsTexts.ErrorMsg_UserRoleEditorLogOnPage_UsernameFieldIsEmpty);
					return global::A.IDL.A(12428) != 0;
				}
				if (string.IsNullOrEmpty(this.passwordTextBox.Text))
				{
					this.errorLabel.Text = FormatErrorMessage(UsersAndGroupsTexts.ErrorMsg_UserRoleEditorLogOnPage_PasswordFieldIsEmpty);
					return global::A.IDL.A(12432) != 0;
				}
				return global::A.IDL.A(12436) != 0;
			}
			catch (Exception ex)
			{
				HEL.A(ex, this);
				throw;
			}
		}

		private static string FormatErrorMessage(string message)
		{
			try
			{
				// The message is inserted into a fixed format string using invariant culture.
				return string.Format(global::System.Globalization.CultureInfo.InvariantCulture, global::A.HDL.A(41808), message);
			}
			catch (Exception ex)
			{
				HEL.A(ex, message);
				throw;
			}
		}

		private void TryLogOn()
		{
			string userName = default(string);
			string password = default(string);
			User validUser = default(User);
			try
			{
				if (ValidateInput())
				{
					userName = this.userNameComboBox.Text;
					password = this.passwordTextBox.Text;
					// The same credentials are checked and then looked up with two separate
					// UserManager calls.
					if (UserManager.IsValidUser(userName, password))
					{
						validUser = UserManager.GetValidUser(userName, password);
						// A valid user without the admin-privileges rule is refused here, and the
						// host is not called.
						if (UserManagerHelper.IsFeatureAllowed(UserManager.LoadedData, validUser, RuleMatrix.AdminPrivilegesRule.RuleKey))
						{
							this.host.ReceiveUser(validUser);
						}
						else
						{
							this.errorLabel.Text = FormatErrorMessage(UsersAndGroupsTexts.ErrorMsg_UserRoleEditorLogOnPage_YouCannotEditPermissions);
						}
					}
					else
					{
						this.errorLabel.Text = FormatErrorMessage(UsersAndGroupsTexts.ErrorMsg_UserRoleEditorLogOnPage_InvalidUsernameOrPassword);
					}
				}
			}
			catch (Exception ex)
			{
				// The password is passed as null, so its value is not handed to HEL.E.
				HEL.E(ex, this, userName, null, validUser);
				throw;
			}
		}

		private void OnLogOnButtonClick(object sender, EventArgs e)
		{
			try
			{
				TryLogOn();
			}
			catch (Exception ex)
			{
				HEL.B(ex, this, sender, e);
				throw;
			}
		}

		private void OnPasswordKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// Only the one key code compared here starts a log-on attempt; all other keys are
				// ignored.
				if ((int)e.KeyCode == global::A.IDL.A(12440))
				{
					TryLogOn();
				}
			}
			catch (Exception ex)
			{
				HEL.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Called through UserRoleEditorControl.SetInputFocus when this page is its first child.
		/// </summary>
		public void SetInputFocus()
		{
			try
			{
				this.userNameComboBox.Focus();
			}
			catch (Exception ex)
			{
				HEL.A(ex, this);
				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				HEL.D(ex, this, disposing);
				throw;
			}
		}

		/// <summary>
		/// Builds the panel and its controls and wires the button's Click to OnLogOnButtonClick and
		/// the password box's KeyDown to OnPasswordKeyDown.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				this.panel = new PanelEx();
				this.errorLabel = new LabelX();
				this.userNameComboBox = new ComboBoxEx();
				this.logOnButton = new ButtonX();
				this.passwordTextBox = new TextBoxX();
				this.userNameLabel = new LabelX();
				this.passwordLabel = new LabelX();
				this.titleLabel = new LabelX();
				((Control)this.panel).SuspendLayout();
				SuspendLayout();
				this.panel.CanvasColor = SystemColors.Control;
				this.panel.ColorSchemeStyle = (eDotNetBarStyle)global::A.IDL.A(12444);
				((Control)this.panel).Controls.Add((Control)(object)this.errorLabel);
				((Control)this.panel).Controls.Add((Control)(object)this.userNameComboBox);
				((Control)this.panel).Controls.Add((Control)(object)this.logOnButton);
				((Control)this.panel).Controls.Add((Control)(object)this.passwordTextBox);
				((Control)this.panel).Controls.Add((Control)(object)this.userNameLabel);
				((Control)this.panel).Controls.Add((Control)(object)this.passwordLabel);
				((Control)this.panel).Controls.Add((Control)(object)this.titleLabel);
				((Control)this.panel).Dock = (DockStyle)global::A.IDL.A(12448);
				((Control)this.panel).Location = new global::System.Drawing.Point(global::A.IDL.A(12452), global::A.IDL.A(12456));
				((Control)this.panel).Name = global::A.HDL.A(39816);
				((Control)this.panel).Size = new global::System.Drawing.Size(global::A.IDL.A(12460), global::A.IDL.A(12464));
				this.panel.Style.Alignment = (StringAlignment)global::A.IDL.A(12468);
				this.panel.Style.BackColor1.ColorSchemePart = (eColorSchemePart)global::A.IDL.A(12472);
				this.panel.Style.BackColor2.ColorSchemePart = (eColorSchemePart)global::A.IDL.A(12476);
				this.panel.Style.Border = (eBorderType)global::A.IDL.A(12480);
				this.panel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)global::A.IDL.A(12484);
				this.panel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)global::A.IDL.A(12488);
				this.panel.Style.GradientAngle = global::A.IDL.A(12492);
				((Control)this.panel).TabIndex = global::A.IDL.A(12496);
				((Control)(object)this.errorLabel).AutoSize = (global::A.IDL.A(12500) != 0);
				((Control)(object)this.errorLabel).ForeColor = global::System.Drawing.Color.Red;
				((Control)this.errorLabel).Location = new global::System.Drawing.Point(global::A.IDL.A(12504), global::A.IDL.A(12508));
				((Control)this.errorLabel).Name = global::A.HDL.A(41888);
				((Control)this.errorLabel).Size = new global::System.Drawing.Size(global::A.IDL.A(12512), global::A.IDL.A(12516));
				((Control)this.errorLabel).TabIndex = global::A.IDL.A(12520);
				this.userNameComboBox.DisplayMember = global::A.HDL.A(3171);
				this.userNameComboBox.DrawMode = (DrawMode)global::A.IDL.A(12524);
				this.userNameComboBox.FormattingEnabled = (global::A.IDL.A(12528) != 0);
				this.userNameComboBox.ItemHeight = global::A.IDL.A(12532);
				((Control)this.userNameComboBox).Location = new global::System.Drawing.Point(global::A.IDL.A(12536), global::A.IDL.A(12540));
				((Control)this.userNameComboBox).Name = global::A.HDL.A(41997);
				((Control)this.userNameComboBox).Size = new global::System.Drawing.Size(global::A.IDL.A(12544), global::A.IDL.A(12548));
				((Control)this.userNameComboBox).TabIndex = global::A.IDL.A(12552);
				((Control)this.logOnButton).AccessibleRole = (AccessibleRole)global::A.IDL.A(12556);
				this.logOnButton.ColorTable = (eButtonColor)global::A.IDL.A(12560);
				((Control)this.logOnButton).Location = new global::System.Drawing.Point(global::A.IDL.A(12564), global::A.IDL.A(12568));
				((Control)this.logOnButton).Name = global::A.HDL.A(42020);
				((Control)this.logOnButton).Size = new global::System.Drawing.Size(global::A.IDL.A(12572), global::A.IDL.A(12576));
				((Control)this.logOnButton).TabIndex = global::A.IDL.A(12580);
				((Control)this.logOnButton).Text = global::A.HDL.A(42037);
				((Control)this.logOnButton).Click += OnLogOnButtonClick;
				this.passwordTextBox.Border.Class = global::A.HDL.A(3524);
				((Control)this.passwordTextBox).Location = new global::System.Drawing.Point(global::A.IDL.A(12584), global::A.IDL.A(12588));
				((Control)this.passwordTextBox).Name = global::A.HDL.A(42050);
				this.passwordTextBox.PasswordChar = (char)global::A.IDL.A(12592);
				((Control)this.passwordTextBox).Size = new global::System.Drawing.Size(global::A.IDL.A(12596), global::A.IDL.A(12600));
				((Control)this.passwordTextBox).TabIndex = global::A.IDL.A(12604);
				((Control)this.passwordTextBox).KeyDown += OnPasswordKeyDown;
				((Control)(object)this.userNameLabel).AutoSize = (global::A.IDL.A(12608) != 0);
				((Control)this.userNameLabel).Location = new global::System.Drawing.Point(global::A.IDL.A(12612), global::A.IDL.A(12616));
				((Control)this.userNameLabel).Name = global::A.HDL.A(4513);
				((Control)this.userNameLabel).Size = new global::System.Drawing.Size(global::A.IDL.A(12620), global::A.IDL.A(12624));
				((Control)this.userNameLabel).TabIndex = global::A.IDL.A(12628);
				((Control)this.userNameLabel).Text = global::A.HDL.A(42073);
				((Control)(object)this.passwordLabel).AutoSize = (global::A.IDL.A(12632) != 0);
				((Control)this.passwordLabel).Location = new global::System.Drawing.Point(global::A.IDL.A(12636), global::A.IDL.A(12640));
				((Control)this.passwordLabel).Name = global::A.HDL.A(40060);
				((Control)this.passwordLabel).Size = new global::System.Drawing.Size(global::A.IDL.A(12644), global::A.IDL.A(12648));
				((Control)this.passwordLabel).TabIndex = global::A.IDL.A(12652);
				((Control)this.passwordLabel).Text = global::A.HDL.A(42092);
				((Control)(object)this.titleLabel).AutoSize = (global::A.IDL.A(12656) != 0);
				((Control)this.titleLabel).Font = new global::System.Drawing.Font(global::A.HDL.A(49197), global::A.IDL.afx(12660), (FontStyle)global::A.IDL.A(12664), (GraphicsUnit)global::A.IDL.A(12668), (byte)global::A.IDL.A(12672));
				((Control)this.titleLabel).Location = new global::System.Drawing.Point(global::A.IDL.A(12676), global::A.IDL.A(12680));
				((Control)this.titleLabel).Name = global::A.HDL.A(40112);
				((Control)this.titleLabel).Size = new global::System.Drawing.Size(global::A.IDL.A(12684), global::A.IDL.A(12688));
				((Control)this.titleLabel).TabIndex = global::A.IDL.A(12692);
				((Control)this.titleLabel).Text = global::A.HDL.A(50854);
				base.AutoScaleDimensions = new global::System.Drawing.SizeF(global::A.IDL.afx(12696), global::A.IDL.afx(12700));
				base.AutoScaleMode = (AutoScaleMode)global::A.IDL.A(12704);
				base.Controls.Add((Control)this.panel);
				Name = global::A.HDL.A(50979);
				Size = new global::System.Drawing.Size(global::A.IDL.A(12708), global::A.IDL.A(12712));
				((Control)this.panel).ResumeLayout(global::A.IDL.A(12716) != 0);
				((Control)this.panel).PerformLayout();
				ResumeLayout(global::A.IDL.A(12720) != 0);
			}
			catch (Exception ex)
			{
				HEL.A(ex, this);
				throw;
			}
		}
	}
}
