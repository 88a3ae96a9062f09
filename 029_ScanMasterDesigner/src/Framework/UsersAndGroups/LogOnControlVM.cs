/*
 * This WPF view model backs a log-on form and runs the whole sign-in. The view binds
 * SelectedUserName, SelectedPassword, RememberUser and ErrorText, which are kept in the base
 * class's property store. LogOnCommand runs LogOn, then HandleLogOnButtonClick, then
 * ValidateLogOnDetails, then IsLogOnFormValid. On success the matched User becomes UserManager's
 * current user, and either the operator layout or the normal preferences are loaded. The log-on is
 * then recorded, the remembered name is saved, command-line and last-opened files are opened, and
 * the account is marked logged on. Every member logs failures through ErrorLogger and rethrows, so
 * callers still see the exception.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class LogOnControlVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Gives access to preferences, the project editor manager and the user account manager,
        /// all of which are used only after a successful log-on.
        /// </summary>
        private readonly IApplicationService _applicationService;

        /// <summary>
        /// Holds the user matched by ValidateLogOnDetails. It is a plain field, not an entry in the
        /// property store that the bindable properties use.
        /// </summary>
        private User _loggedUser;

        public LogOnControlVM(IApplicationService applicationService)
        {
            _applicationService = applicationService;
        }

        /// <summary>
        /// Stays null until a validation succeeds. A later failed attempt leaves the previously
        /// matched user in place.
        /// </summary>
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
            set
            {
                try
                {
                    _loggedUser = value;
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Width and Height are stored in the property store for the view to bind. The lambda names
        /// the property to the store.
        /// </summary>
        public int Width
        {
            get
            {
                try
                {
                    return GetFromStore(() => Width);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The value returned by SetToStore is discarded.
                    _ = SetToStore(() => Width, value);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        public int Height
        {
            get
            {
                try
                {
                    return GetFromStore(() => Height);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore(() => Height, value);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new DelegateCommand that wraps LogOn, so the view gets a fresh
        /// instance every time it reads this property.
        /// </summary>
        public DelegateCommand LogOnCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(LogOn);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The steps run in a set order. CurrentUser is set first because WriteLogOnStatistics and
        /// HandleRememberUserLogOn read UserManager.CurrentUser. Preferences are loaded before
        /// TryReOpenLastOpenedFiles because it reads the reopen setting and list from them.
        /// </summary>
        private void HandleLogOnButtonClick()
        {
            try
            {
                if (ValidateLogOnDetails())
                {
                    UserManager.CurrentUser = LoggedUser;
                    UserManager.UpdateUser(LoggedUser);
                    UserManager.UserChanged = true;

                    // string.Equals is an ordinal, case-sensitive comparison. So only "operator"
                    // loads the operator layout, and "Operator" falls through to the normal
                    // Load().
                    if ((_loggedUser != null) && (_loggedUser.UserName.Equals("operator")))
                        _applicationService.ApplicationPreference.LoadOperatorLayout();
                    else
                        _applicationService.ApplicationPreference.Load();

                    UserLogger.WriteLogOnStatistics(UserManager.CurrentUser, LogOnActionType.LogOn);

                    HandleRememberUserLogOn(RememberUser);

                    // Environment.GetCommandLineArgs returns the executable path as its first
                    // element, followed by the real arguments. The whole array is passed on.
                    _applicationService.ProjectEditorManager.OpenCommandLineArgFiles(Environment.GetCommandLineArgs());
                    _applicationService.UserAccountManager.IsLoggedOff = false;
                    TryReOpenLastOpenedFiles();
                }

                // The password is cleared on both success and failure, so a rejected attempt makes
                // the user type it again.
                SelectedPassword = string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this);
                throw;
            }
        }

        /// <summary>
        /// When reopening is enabled, this tries every stored item and keeps only those that
        /// OpenReopenFile reports as opened. For example, with items A, B and C where B fails, the
        /// stored list becomes A and C. When reopening is disabled, the stored list is emptied.
        /// </summary>
        private void TryReOpenLastOpenedFiles()
        {
            // These locals are declared outside the try so the catch can hand their last values to
            // ErrorLogger.
            Collection<ReopenItem> openedReopenFilePaths = null;
            IEnumerator<ReopenItem> reopenItemEnumerator = null;
            ReopenItem reopenItem = null;

            try
            {
                if (_applicationService.ApplicationPreference.AreReopenedLastOpenedFiles)
                {
                    openedReopenFilePaths = new Collection<ReopenItem>();

                    reopenItemEnumerator = _applicationService.ApplicationPreference.ReopenItemList.GetEnumerator();
                    try
                    {
                        // The enumerator is walked by hand, with disposal in the finally block,
                        // which matches what a foreach loop does.
                        while (reopenItemEnumerator.MoveNext())
                        {
                            reopenItem = reopenItemEnumerator.Current;
                            
                            if(_applicationService.ProjectEditorManager.OpenReopenFile(reopenItem.FilePath))
                                openedReopenFilePaths.Add(reopenItem);
                        }
                    }
                    finally
                    {
                        reopenItemEnumerator?.Dispose();
                    }
                    
                    // The filtered list replaces the stored reopen list.
                    ApplicationPreference.Instance.ReopenItemList = openedReopenFilePaths;
                }
                else
                {
                    _applicationService.ApplicationPreference.ReopenItemList.Clear();
                }
                
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, openedReopenFilePaths, reopenItemEnumerator, reopenItem);
                throw;
            }
        }

        /// <summary>
        /// When rememberUser is false, an empty name overwrites any previously remembered one.
        /// </summary>
        private static void HandleRememberUserLogOn(bool rememberUser)
        {
            try
            {
                if (rememberUser)
                    ApplicationPreference.Instance.LoggedUserName = UserManager.CurrentUser.UserName;
                else
                    ApplicationPreference.Instance.LoggedUserName = string.Empty;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, rememberUser);
                throw;
            }
        }

        /// <summary>
        /// Each read returns a new command whose action shuts down the WPF application.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(() => CloseApplication());
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
        }

        private static void CloseApplication()
        {
            try
            {
                System.Windows.Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex);
                throw;
            }
        }

        /// <summary>
        /// Each read builds a new list of every loaded user's name, sorted with the default string
        /// comparer. For example, "operator" and "admin" come back as "admin", "operator".
        /// </summary>
        public IEnumerable<string> UserNames
        {
            get
            {
                List<string> list = null;
                IEnumerator<User> enumerator = null;
                User user = null;

                try
                {
                    list = new List<string>();
                    enumerator = UserManager.LoadedData.AllUsers.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            user = enumerator.Current;
                            list.Add(user.UserName);
                        }
                    }
                    finally
                    {
                        enumerator?.Dispose();
                    }

                    list.Sort();

                    return list;
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, list, enumerator, user);
                    throw;
                }
            }
        }

        public string SelectedUserName
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedUserName);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore(() => SelectedUserName, value);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this catch does not pass value to ErrorLogger, so the password
        /// text is not included in the logged data.
        /// </summary>
        public string SelectedPassword
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedPassword);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore(() => SelectedPassword, value);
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
                    return GetFromStore(() => RememberUser);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => RememberUser, value);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds the message for the last failed check. It is cleared to an empty string when
        /// validation succeeds.
        /// </summary>
        public string ErrorText
        {
            get
            {
                try
                {
                    return GetFromStore(() => ErrorText);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _ = SetToStore(() => ErrorText, value);
                }
                catch (Exception ex)
                {
                    ErrorLogger.LogSevereError(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true only when both fields are filled and UserManager accepts the pair. It then
        /// sets LoggedUser and clears ErrorText. Empty fields get their message from
        /// IsLogOnFormValid, and rejected credentials get the invalid-name-or-password message.
        /// </summary>
        public bool ValidateLogOnDetails()
        {
            bool result = false;

            try
            {
                result = false;

                if (IsLogOnFormValid())
                {
                    if(UserManager.IsValidUser(SelectedUserName, SelectedPassword))
                    {
                        LoggedUser = UserManager.GetValidUser(SelectedUserName, SelectedPassword);
                        ErrorText = string.Empty;
                        result = true;
                    }
                    else
                    {
                        ErrorText = StringTable.ErrorMsg_LogOnControl_InvalidUserNameOrPassword;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this, result);
                throw;
            }
        }

        /// <summary>
        /// The user name is checked first, so when both fields are empty only the empty-user-name
        /// message is shown.
        /// </summary>
        private bool IsLogOnFormValid()
        {
            try
            {
                if (string.IsNullOrEmpty(SelectedUserName))
                {
                    ErrorText = StringTable.ErrorMsg_LogOnControl_EmptyUserName;
                    return false;
                }
                if (string.IsNullOrEmpty(SelectedPassword))
                {
                    ErrorText = StringTable.ErrorMsg_LogOnControl_EmptyPassword;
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

        #region Private Methods

        /// <summary>
        /// This is the action wrapped by LogOnCommand.
        /// </summary>
        private void LogOn()
        {
            try
            {
                HandleLogOnButtonClick();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogSevereError(ex, this);
                throw;
            }
        }

        #endregion

    }
}
