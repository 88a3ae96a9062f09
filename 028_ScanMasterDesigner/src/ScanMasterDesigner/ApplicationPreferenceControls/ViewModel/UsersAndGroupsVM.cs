/*
 * Acts as the users-and-groups preference page. It owns a UserRoleSettingsEditor created in the
 * constructor and relays that editor's LogOnSucceeded and UserRoleDataChanged events to its own
 * subscribers, passing on the sender and arguments it received. CommitValues writes edited data
 * back only when the editor reports changes. The two events keep their handler lists in private
 * fields that the accessors update with a compare-and-swap loop. Template asks WPF for a
 * UsersAndGroupsView, and ViewModel returns this object. Each accessor and method catches
 * exceptions, hands them with its local values to CBL and rethrows.
 */
using System;
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    public class UsersAndGroupsVM : Framework.IProjectTypePreferenceEditor
    {
        private General.UserRoleSettingsEditor userRoleSettingsEditor;
        /// <summary>
        /// Handler list behind LogOnSucceeded. It is null while nobody subscribes, which
        /// OnLogOnSucceeded allows for with ?.Invoke.
        /// </summary>
        private EventHandler<Framework.UsersAndGroups.UserDataEventArgs> logOnSucceeded;
        /// <summary>
        /// Handler list behind UserRoleDataChanged, managed the same way as logOnSucceeded.
        /// </summary>
        private EventHandler<Framework.UsersAndGroups.UserDataEventArgs> userRoleDataChanged;

        /// <summary>
        /// Subscribes the two relay handlers right after creating the editor. This constructor has
        /// no try/catch, so a failure while building the editor propagates without going through
        /// CBL.
        /// </summary>
        public UsersAndGroupsVM()
        {
            UserRoleSettingsEditor = new ApplicationPreferenceControls.General.UserRoleSettingsEditor();
            UserRoleSettingsEditor.LogOnSucceeded += new EventHandler<Framework.UsersAndGroups.UserDataEventArgs>(OnLogOnSucceeded);
            UserRoleSettingsEditor.UserRoleDataChanged += new EventHandler<Framework.UsersAndGroups.UserDataEventArgs>(OnUserRoleDataChanged);
        }
        /// <summary>
        /// Only the constructor assigns this through the private setter. The instance returned here
        /// is therefore always the one whose events were subscribed to.
        /// </summary>
        public General.UserRoleSettingsEditor UserRoleSettingsEditor
        {
            get
            {
                try
                {
                    return userRoleSettingsEditor;
                }
                catch (Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    userRoleSettingsEditor = value;
                }
                catch (Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses custom accessors with a lock-free update: read the list, build a new list from it,
        /// and store the new list only if the field still holds what was read.
        /// </summary>
        public event EventHandler<Framework.UsersAndGroups.UserDataEventArgs> LogOnSucceeded
        {
            add
            {
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler2 = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> value2 = null;
                try
                {
                    eventHandler = logOnSucceeded;
                    do
                    {
                        eventHandler2 = eventHandler;
                        // Delegate.Combine with a null list returns value alone. For example, the
                        // first subscriber H gives Combine(null, H) = H. A second subscriber G
                        // gives a two-entry list, H then G.
                        value2 = (EventHandler<Framework.UsersAndGroups.UserDataEventArgs>)Delegate.Combine((Delegate)eventHandler2, (Delegate)value);
                        // CompareExchange returns what the field held before the call. If another
                        // thread stored a list after the read, that value differs from
                        // eventHandler2 and the loop retries with it, so a concurrent add or
                        // remove is not overwritten.
                        eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<Framework.UsersAndGroups.UserDataEventArgs>>(ref logOnSucceeded, value2, eventHandler2);
                    }
                    while ((object)eventHandler != (object)eventHandler2);
                }
                catch (Exception ex)
                {
                    global::A.CBL.C(ex, (object)this, (object)value, (object)eventHandler, (object)eventHandler2, (object)value2);
                    throw;
                }
            }
            remove
            {
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler2 = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> value2 = null;
                try
                {
                    eventHandler = logOnSucceeded;
                    do
                    {
                        eventHandler2 = eventHandler;
                        // Delegate.Remove drops the last occurrence of value. If value is not
                        // subscribed, the list comes back unchanged. Removing the only handler
                        // yields null.
                        value2 = (EventHandler<Framework.UsersAndGroups.UserDataEventArgs>)Delegate.Remove((Delegate)eventHandler2, (Delegate)value);
                        // Same retry as the add accessor: the loop ends only when the store lands
                        // on the list that was read.
                        eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<Framework.UsersAndGroups.UserDataEventArgs>>(ref logOnSucceeded, value2, eventHandler2);
                    }
                    while ((object)eventHandler != (object)eventHandler2);
                }
                catch (Exception ex)
                {
                    global::A.CBL.C(ex, (object)this, (object)value, (object)eventHandler, (object)eventHandler2, (object)value2);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same compare-and-swap accessors as LogOnSucceeded, working on the userRoleDataChanged
        /// field.
        /// </summary>
        public event EventHandler<Framework.UsersAndGroups.UserDataEventArgs> UserRoleDataChanged
        {
            add
            {
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler2 = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> value2 = null;
                try
                {
                    eventHandler = userRoleDataChanged;
                    do
                    {
                        eventHandler2 = eventHandler;
                        value2 = (EventHandler<Framework.UsersAndGroups.UserDataEventArgs>)Delegate.Combine((Delegate)eventHandler2, (Delegate)value);
                        eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<Framework.UsersAndGroups.UserDataEventArgs>>(ref userRoleDataChanged, value2, eventHandler2);
                    }
                    while ((object)eventHandler != (object)eventHandler2);
                }
                catch (Exception ex)
                {
                    global::A.CBL.C(ex, (object)this, (object)value, (object)eventHandler, (object)eventHandler2, (object)value2);
                    throw;
                }
            }
            remove
            {
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> eventHandler2 = null;
                EventHandler<Framework.UsersAndGroups.UserDataEventArgs> value2 = null;
                try
                {
                    eventHandler = userRoleDataChanged;
                    do
                    {
                        eventHandler2 = eventHandler;
                        value2 = (EventHandler<Framework.UsersAndGroups.UserDataEventArgs>)Delegate.Remove((Delegate)eventHandler2, (Delegate)value);
                        eventHandler = global::System.Threading.Interlocked.CompareExchange<EventHandler<Framework.UsersAndGroups.UserDataEventArgs>>(ref userRoleDataChanged, value2, eventHandler2);
                    }
                    while ((object)eventHandler != (object)eventHandler2);
                }
                catch (Exception ex)
                {
                    global::A.CBL.C(ex, (object)this, (object)value, (object)eventHandler, (object)eventHandler2, (object)value2);
                    throw;
                }
            }
        }
        public string CategoryName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_Application;
                }
                catch (Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes the edited users and roles to the log-on file when the editor changed them, and
        /// reads them again as a log-on does, so the running program sees them.
        /// </summary>
        public void CommitValues()
        {
            try
            {
                // A clean editor skips all three steps, so leaving the page without edits neither
                // writes nor reloads anything.
                if (UserRoleSettingsEditor.IsDirty)
                {
                    // This must run before the reload below. Deserialize takes no argument, so it
                    // reads whatever this step has just stored.
                    UserRoleSettingsEditor.EditingUserAndRoleData.Serialize();
                    Framework.UsersAndGroups.UserManager.LoadedData = Framework.UsersAndGroups.UserAndRoleData.Deserialize();
                    // UpdateUser runs only while someone is logged on. With no current user,
                    // replacing LoadedData is the whole commit.
                    if (Framework.UsersAndGroups.UserManager.CurrentUser != null)
                        Framework.UsersAndGroups.UserManager.UpdateUser(Framework.UsersAndGroups.UserManager.CurrentUser);
                }
            }
            catch (Exception ex)
            {
                global::A.CBL.A(ex, (object)this);
                throw;
            }
        }
        /// <summary>
        /// This text, not CategoryName, tells this page apart from UserFilesPreferenceEditor, since
        /// both return the Application category.
        /// </summary>
        public string ItemName
        {
            get
            {
                try
                {
                    return LocalizingResources.ApplicationPreferences_UsersAndGroups;
                }
                catch (Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The result comes from DAL.A(10008) being nonzero. It does not look at the edited users
        /// or roles.
        /// </summary>
        public bool ValidateValues()
        {
            try
            {
                return global::A.DAL.A(10008) != 0;
            }
            catch (Exception ex)
            {
                global::A.CBL.A(ex, (object)this);
                throw;
            }
        }
        /// <summary>
        /// Builds a fresh DataTemplate on every read, with a single UsersAndGroupsView as its
        /// visual tree.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get
            {
                // Sits outside the try so the catch can pass it to CBL.D. It is still null if the
                // factory constructor threw.
                System.Windows.FrameworkElementFactory obj2 = default(System.Windows.FrameworkElementFactory);
                try
                {
                    var obj = new System.Windows.DataTemplate();
                    obj2 = new System.Windows.FrameworkElementFactory(typeof(View.UsersAndGroupsView));
                    obj.VisualTree = obj2;
                    return obj;
                }
                catch (Exception ex)
                {
                    global::A.CBL.D(ex, (object)this, (object)obj2);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns this object, pairing these properties and events with the view that Template
        /// builds.
        /// </summary>
        public object ViewModel
        {
            get
            {
                try
                {
                    return this;
                }
                catch (Exception ex)
                {
                    global::A.CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Relays the editor's event with the sender it received, so subscribers see the object the
        /// editor raised it with, not this view model. ?.Invoke reads the field once, so a last
        /// handler removed on another thread cannot cause a call on null.
        /// </summary>
        private void OnLogOnSucceeded(object sender, Framework.UsersAndGroups.UserDataEventArgs e)
        {
            try
            {
                logOnSucceeded?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                global::A.CBL.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }
        /// <summary>
        /// Same relay for role-data changes. An exception from any subscriber is reported through
        /// CBL.B and rethrown to the code that raised the editor's event.
        /// </summary>
        private void OnUserRoleDataChanged(object sender, Framework.UsersAndGroups.UserDataEventArgs e)
        {
            try
            {
                userRoleDataChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                global::A.CBL.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }
    }
}
