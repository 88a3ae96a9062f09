using System;
using System.Windows.Forms;
using System.Globalization;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Dialog to change the password of the logged-in user.
    /// </summary>
    public partial class ChangePasswordDialog : DevComponents.DotNetBar.Office2007Form
    {
        private User mUser;
        
        /// <summary>
        /// currentUser must not be null. Its UserName is read here, and again when the current
        /// password is checked.
        /// </summary>
        internal ChangePasswordDialog(User currentUser)
        {
            InitializeComponent();

            this.mUser          = currentUser;
            this.mLblUserName.Text  = pGetUserName(this.mUser.UserName); 
        }

        /// <summary>
        /// Gets the password hashed value.
        /// </summary>
        public string NewPasswordHash
        {
            get
            {
                try
                {
                    // This is computed from the new-password box on every read and is not stored.
                    // Read it only after the dialog closes with OK, because before validation it
                    // can hash an empty or unconfirmed entry.
                    return UserManagerHelper.CreateMD5Hash(this.mTxtPassword.Text);
                }
				catch (Exception objException)
				{
					new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
					throw;
				}
            }
        }

        /// <summary>
        /// Creates the logged-in user label text.
        /// </summary>
        /// <param name="value">The user name to be embedded in the label text.</param>
        /// <returns>The label text for the ChangePassword form.</returns>
        private static string pGetUserName(string value)
        {
            try
            {
				// The resource text is formatted with the invariant culture and may use only
				// placeholder {0}. A higher index makes string.Format throw.
				return string.Format(CultureInfo.InvariantCulture, Properties.Resources.DynamicUiData_ChangePasswordDialog_LoggedInAsB0B, value);
            }
			catch (Exception objException)
			{
				new ExceptionHandler.ExceptionHandler().LogSystemException(objException, value);
				throw;
			}
        }
        
        /// <summary>Event handler for Cancel button.</summary>
        /// <param name="objSender">The event sender object.</param>
        /// <param name="objE">The event arguments.</param>
        private void pCancel_Click(object objSender, EventArgs objE)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, objSender, objE);
                throw;
            }
        }

        /// <summary>Event handler for Ok button.</summary>
        /// <param name="objSender">The object sender.</param>
        /// <param name="objE">The event arguments.</param>
        private void pBtnOk_Click(object objSender, EventArgs objE)
        {
            try
            {
                // The OK button has no DialogResult of its own in the designer. The dialog stays
                // open, with the error icon showing, until validation passes.
                if (pIsValidateData())
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, objSender, objE);
                throw;
            }
        }

        /// <summary>
        /// Checks whether the form is valid.
        /// </summary>
        /// <returns>True if the user inputs are valid; Otherwise false.</returns>
        private bool pIsValidateData()
        {
            bool blnIsValidate = true;
            try
            {
                // The else-if chain reports one error at a time, in field order. The stored
                // password is checked only once all three boxes are filled. New and confirm are
                // compared only after the current password is accepted, so a wrong current
                // password is reported before a mismatch.
                if (string.IsNullOrEmpty(this.mTxtCurrentPassword.Text))
                {
                    this.mPswdErrorProvider.SetError(this.mTxtCurrentPassword, Properties.Resources.DynamicUiData_ChangePasswordDialog_ProvideOldPassword);
                    blnIsValidate = false;
                }
                else if (string.IsNullOrEmpty(this.mTxtPassword.Text))            
                {
                    this.mPswdErrorProvider.SetError(this.mTxtPassword, Properties.Resources.DynamicUiData_ChangePasswordDialog_EnterANewPassword);
                    blnIsValidate = false;
                }
                else if (string.IsNullOrEmpty(this.mTxtConfirmPassword.Text))
                {
                    this.mPswdErrorProvider.SetError(this.mTxtConfirmPassword, Properties.Resources.DynamicUiData_ChangePasswordDialog_ConfirmThePasswordYouHaveEntered);
                    blnIsValidate = false;
                }
                else if(!UserManager.IsValidUser(this.mUser.UserName, this.mTxtCurrentPassword.Text))
                {
                    this.mPswdErrorProvider.SetError(this.mTxtCurrentPassword, Properties.Resources.DynamicUiData_ChangePasswordDialog_TheProvidedPasswordIsInvalid);
                    blnIsValidate = false;
                }
                else if (string.Compare(this.mTxtPassword.Text, this.mTxtConfirmPassword.Text, StringComparison.Ordinal) != 0)
                {
                    this.mPswdErrorProvider.SetError(this.mTxtConfirmPassword, Properties.Resources.DynamicUiData_ChangePasswordDialog_PasswordsDoesNotMatch);
                    blnIsValidate = false;
                }
                return blnIsValidate;
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, blnIsValidate);
                throw;
            }
        }
        
        /// <summary>
        /// Event handler for Text changed event of the current password,
        /// password and confirm password text boxes.
        /// </summary>
        /// <param name="objSender">The object sender.</param>
        /// <param name="objE">The event arguments.</param>
        private void pTextPasswordChanged_TextChanged(object objSender, EventArgs objE)
        {
            try
            {
                // Any edit in any of the three boxes removes every error icon, not only the one on
                // the edited box.
                this.mPswdErrorProvider.Clear();
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, objSender, objE);
                throw;
            }
        }
    }
}
