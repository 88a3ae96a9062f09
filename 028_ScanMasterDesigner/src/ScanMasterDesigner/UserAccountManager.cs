/*
 * Tracks log-on state. The constructor stores the application service and creates the log-on view
 * model from it. The log-on and log-off methods drive the shared UserManager's current user, the
 * saved logged-in user name and the ribbon buttons. TryToLogOnUser acts only when user data is
 * loaded: with log-on enabled it can restore the user whose name matches the saved preference, and
 * with log-on disabled it only refreshes the ribbon. TryToLogOffUser closes all project editors
 * first, and only if that succeeds does it clear the user, reload user data and retry log-on.
 */
using A;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Linq;

namespace ScanMasterDesigner
{
	public class UserAccountManager : PropertyStoreViewModelBase, IUserAccountManager
	{
		private IApplicationService applicationService;

		public LogOnControlVM LogOnControlVM
		{
			get
			{
				try
				{
					// The value is held in the base-class store, keyed by the property expression.
					return GetFromStore(() => LogOnControlVM);
				}
				catch (Exception ex)
				{
					CBL.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => LogOnControlVM, value);
				}
				catch (Exception ex)
				{
					CBL.D(ex, this, value);
					throw;
				}
			}
		}

		public IApplicationService ApplicationService
		{
			get
			{
				try
				{
					return applicationService;
				}
				catch (Exception ex)
				{
					CBL.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					applicationService = value;
				}
				catch (Exception ex)
				{
					CBL.D(ex, this, value);
					throw;
				}
			}
		}

		public bool IsLoggedOff
		{
			get
			{
				try
				{
					return GetFromStore(() => IsLoggedOff);
				}
				catch (Exception ex)
				{
					CBL.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// The ribbon is refreshed only when SetToStore returns true.
					if (SetToStore(() => IsLoggedOff, value))
					{
						ApplicationService.RibbonManager.UpdateRibbonButtons();
					}
				}
				catch (Exception ex)
				{
					CBL.D(ex, this, value);
					throw;
				}
			}
		}

		public bool IsLogOnEnabled
		{
			get
			{
				try
				{
					// Needs UserManager.LoadedData to be set, or the access throws and the
					// exception is passed to CBL.A and rethrown.
					return ScanMasterDesigner.Framework.UsersAndGroups.UserManager.LoadedData.LogOnEnabled;
				}
				catch (Exception ex)
				{
					CBL.A(ex, this);
					throw;
				}
			}
		}

		public UserAccountManager(IApplicationService applicationService)
		{
			// ApplicationService must be assigned first, because the view model is built from it.
			ApplicationService = applicationService;
			LogOnControlVM = new LogOnControlVM(ApplicationService);
		}

		public bool TryToLogOnUser(bool lookForAutomaticLogOn)
		{
			bool result = default(bool);
			User user = default(User);
			try
			{
				// This starting value is returned unchanged when no user data is loaded, when
				// automatic log-on is not requested, or when no user matches.
				result = DAL.A(4500) != 0;
				if (ScanMasterDesigner.Framework.UsersAndGroups.UserManager.LoadedData != null)
				{
					if (ScanMasterDesigner.Framework.UsersAndGroups.UserManager.LoadedData.LogOnEnabled)
					{
						// Raising the change makes bindings read IsLogOnEnabled again before the
						// ribbon is refreshed.
						RaisePropertyChanged(() => IsLogOnEnabled);
						ApplicationService.RibbonManager.UpdateRibbonButtons();
						if (lookForAutomaticLogOn)
						{
							// Takes the first user whose name compares equal to the saved
							// LoggedUserName, using the comparison mode and expected result that
							// DAL.A supplies.
							user = ScanMasterDesigner.Framework.UsersAndGroups.UserManager.LoadedData.AllUsers.FirstOrDefault((User candidate) => string.Compare(candidate.UserName, ApplicationPreference.Instance.LoggedUserName, (StringComparison)DAL.A(10052)) == DAL.A(10056));
							if (user != null)
							{
								// The current user is set before UpdateUser and before preferences
								// load, so both see the restored user.
								ScanMasterDesigner.Framework.UsersAndGroups.UserManager.CurrentUser = user;
								ScanMasterDesigner.Framework.UsersAndGroups.UserManager.UpdateUser(user);
								if (user != null)
								{
									// A user with the name from CAL.A(20410) gets the operator
									// layout, and every other user gets the full preferences.
									if (user.UserName.Equals(CAL.A(20410)))
									{
										ApplicationService.ApplicationPreference.LoadOperatorLayout();
									}
									else
									{
										ApplicationService.ApplicationPreference.Load();
									}
								}
								else
								{
									ApplicationService.ApplicationPreference.Load();
								}
								ApplicationService.RibbonManager.UpdateRibbonButtons();
								UserLogger.WriteLogOnStatistics(ScanMasterDesigner.Framework.UsersAndGroups.UserManager.CurrentUser, (LogOnActionType)DAL.A(4504));
								result = (DAL.A(4508) != 0);
							}
							else
							{
								// No user matched, so the saved name is cleared.
								ApplicationPreference.Instance.LoggedUserName = string.Empty;
							}
						}
					}
					else
					{
						RaisePropertyChanged(() => IsLogOnEnabled);
						ApplicationService.RibbonManager.UpdateRibbonButtons();
						result = (DAL.A(4512) != 0);
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				CBL.E(ex, this, lookForAutomaticLogOn, result, user);
				throw;
			}
		}

		public void TryToLogOffUser()
		{
			try
			{
				// If any editor does not close, nothing else happens and the current user stays
				// logged on.
				if (ApplicationService.ProjectEditorManager.TryCloseAllProjectEditors())
				{
					// Statistics are written before CurrentUser is cleared, so they refer to the
					// outgoing user.
					UserLogger.WriteLogOnStatistics(ScanMasterDesigner.Framework.UsersAndGroups.UserManager.CurrentUser, (LogOnActionType)DAL.A(4516));
					ScanMasterDesigner.Framework.UsersAndGroups.UserManager.CurrentUser = null;
					ApplicationPreference.Instance.LoggedUserName = string.Empty;
					// User data is reloaded before the retry, so the log-on attempt reads fresh
					// data.
					ScanMasterDesigner.Framework.UsersAndGroups.UserManager.LoadedData = UserAndRoleData.Deserialize();
					if (!TryToLogOnUser(DAL.A(4520) != 0))
					{
						// If the retry fails, the password field is cleared and IsLoggedOff is
						// set, which can refresh the ribbon through its setter.
						LogOnControlVM.SelectedPassword = string.Empty;
						IsLoggedOff = (DAL.A(4524) != 0);
					}
				}
			}
			catch (Exception ex)
			{
				CBL.A(ex, this);
				throw;
			}
		}
	}
}
