using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Dialog to handle the List View custom editing requirements for Rename Entity.
    /// </summary>
    public partial class EntityRenameDialog : DevComponents.DotNetBar.Office2007Form
    {
        private UserRoleEditType mEntityValue;
        private string mCurrentEntityName;
        private UserAndRoleData mUserAndRoleData;
        
        /// <summary>
        /// Provides renaming of the selected entity in the listview control. 
        /// </summary>
        /// <param name="editEntityValue">The type of the entity to rename.</param>
        /// <param name="oldEntityName">The current name of the entity.</param>
        /// <param name="userAndRoleData">The user and role data.</param>
        internal EntityRenameDialog(UserRoleEditType editEntityValue, string oldEntityName, UserAndRoleData userAndRoleData)
        {
            this.InitializeComponent();
            this.mEntityValue = editEntityValue;
            this.mCurrentEntityName = oldEntityName;
            this.mUserAndRoleData = userAndRoleData;
            // The label is formatted with the current culture. For an edit type other than User or
            // Role, the entity word in it is empty.
            this.mLblEntityName.Text = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMsg_EntityRenameDlg_EnterNew0Name, GetEntityType(this.mEntityValue));
        }

        /// <summary>
        /// Get property for New Name
        /// </summary>
        public string NewName
        {
            get
            {
                try
                {
                    // The text is returned as typed and is not trimmed. A name that reached OK
                    // holds no space character, because validation rejects any space.
                    return this.mTxtEntityName.Text;
                }
                catch (Exception objException)
                {
                    new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
                    throw;
                }
            }//get
        }//End: New Name

        /// <summary>
        /// OK Button click event check validation and close the dialog box
        /// while Emtpy or Not save name return error message.
        /// </summary>
        /// <param name="sender">sender type of object.</param>
        /// <param name="e">Contains the event data.</param>
        void pBtnOk_Click(object sender,EventArgs e)
        {
            string parmErrorMsg = string.Empty;
            try
            {
                // The checks run in this order: empty name, space character, then uniqueness. Only
                // the first failure is shown, and the dialog stays open until all checks pass.
                if(!string.IsNullOrEmpty(mTxtEntityName.Text))
                {
                    parmErrorMsg = string.Empty;
                    if(this.pIsValidateData(mTxtEntityName.Text,out parmErrorMsg))
                    {
                        // A name equal to the current one, ignoring case, skips the uniqueness
                        // check. So renaming "bob" to "Bob" is accepted, even though a lookup
                        // would find the existing entry.
                        if(string.Compare(this.mCurrentEntityName, mTxtEntityName.Text, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // pIsUniqueData returns true when the name is already taken, so true
                            // here means the rename is rejected.
                            if(this.pIsUniqueData(this.mEntityValue))
                            {
                                mErrorProvider.SetError(this.mTxtEntityName, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMsg_EntityRenameDlg_NameAlreadyExists, UserManagerHelper.pGetCapitalizeTxt(this.mEntityValue)));
                            }
                            else
                            {
                                this.DialogResult = DialogResult.OK;
                            }
                        }
                        else
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                    else
                    {
                        mErrorProvider.SetError(this.mTxtEntityName,parmErrorMsg);
                    }
                }
                else
                {
                    mErrorProvider.SetError(this.mTxtEntityName,string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMsg_EntityRenameDlg_ProvideAValid0Name,UserManagerHelper.pGetCapitalizeTxt(this.mEntityValue)));
                }
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, sender, e, parmErrorMsg);
                throw;
			}
		}//End: OK Button Clicked Event

        /// <summary>
        /// Method to handle the cancel button click event and cancel the dialog box.
        /// </summary>
        /// <param name="p_sender">sender type of object.</param>
        /// <param name="p_e">Contain the event data.</param>
        void pBtnCancel_Click(object p_sender, EventArgs p_e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, p_sender, p_e);
                throw;
			}
		}//End:CancelButtonClick
        
        /// <summary>
        /// Functions will return the capital text of the Entity Value.
        /// </summary>
        /// <param name="value">Enum type of the Entity Value.</param>
        /// <returns>return the capitalized text as per enum type</returns>
        private static string GetEntityType(UserRoleEditType value)
        {
            try
            {
                // An unknown type yields an empty string, which leaves a gap in the label text.
                switch (value)
                {
                    case UserRoleEditType.User:
                        return Properties.Resources.DynamicUiData_UserManagerHelper_User;
                    case UserRoleEditType.Role:
                        return Properties.Resources.DynamicUiData_UserManagerHelper_Role;
                    default:
                        return string.Empty;
				}
            }
			catch (Exception objException)
			{
				new ExceptionHandler.ExceptionHandler().LogSystemException(objException, value);
				throw;
			}
        }

        /// <summary>Check whether the entered name already exists.</summary>
        /// <param name="editEntityValue">User role edit type enum</param>
        private bool pIsUniqueData(UserRoleEditType editEntityValue)
        {
            try
            {
                // Any type other than User or Role reports the name as free, so the rename is
                // accepted.
                switch (editEntityValue)
                {
                    case UserRoleEditType.User:
                        return UserManagerHelper.UserNameIsExisting(this.mUserAndRoleData, mTxtEntityName.Text);
                    case UserRoleEditType.Role:
                        return UserManagerHelper.RoleNameIsExisting(this.mUserAndRoleData, mTxtEntityName.Text);
                    default:
                        return false;
				}
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, editEntityValue);
                throw;
            }
        }

        /// <summary>Validate entered data.</summary>
        /// <param name="txtData">Data to be validated.</param>
        /// <param name="strErrMsg">Out parameter for error message.</param>
        private bool pIsValidateData(string txtData, out string strErrMsg)
        {
            char[] objInvalidChars = null;
            // This is assigned before the try block so the catch block can pass it to the logger.
            // C# requires an out parameter to be definitely assigned before it is read.
            strErrMsg = string.Empty;
            try
            {
                strErrMsg = string.Empty;
                // Only the space character U+0020 is rejected. Tabs and other whitespace pass.
                char[] parseChar = new char[1] { ' ' };
                objInvalidChars = parseChar;
                if (txtData.IndexOfAny(objInvalidChars) >= 0)
                {
                    strErrMsg = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMsg_AddNewUser_NameWithSpaceCharacter, UserManagerHelper.pGetCapitalizeTxt(this.mEntityValue));
                    return false;
                }
                return true;
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, txtData , strErrMsg, objInvalidChars);
                throw;
			}
        }
    }//End of Class
}
