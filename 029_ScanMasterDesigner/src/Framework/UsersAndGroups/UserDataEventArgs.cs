/*
 * Event data that carries either a User or a UserAndRoleData, chosen by which constructor is
 * called. The other field stays null. Both properties only return their field; any exception is
 * reported to HandleExceptions.HandleError with this instance, then rethrown.
 */
using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class UserDataEventArgs : EventArgs
    {
        #region Fields

        User currentUser;
        UserAndRoleData userRoleEditorData;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Each constructor sets only one field, so a handler must check which property is non-null
        /// to know which kind of event it received.
        /// </summary>
        public UserDataEventArgs(User currentUser)
        //--------------------------------------------------------
        {
            this.currentUser = currentUser;
        }

        public UserDataEventArgs(UserAndRoleData userRoleEditorData)
        //------------------------------------------------------------
        {
            this.userRoleEditorData = userRoleEditorData;
        }

        #endregion Constructors

        #region Properties

        public User CurrentUser
        //----------------------
        {
            get
            {
                try
                {
                    return currentUser;
                }
                catch (Exception error)
                {
                    // Reports the error with this object as context, then rethrows so the caller
                    // still sees the failure.
                    HandleExceptions.HandleError(error, this);
                    throw;

                }
            }
        }

        public UserAndRoleData UserRoleEditorData
        //----------------------------------------
        {
            get
            {
                try
                {
                    return userRoleEditorData;
                }
                catch (Exception error)
                {
                    HandleExceptions.HandleError(error, this);
                    throw;

                }
            }
        }

        #endregion Properties
    }
}
