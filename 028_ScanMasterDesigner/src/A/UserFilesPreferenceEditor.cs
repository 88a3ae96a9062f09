/*
 * Adapts a WinForms user job-file editor control to the project-type preference editor contract. A
 * constructor builds the control, bound to user and role data when given, and sets its Dock.
 * IsDirty reads straight through to the control. Template asks WPF for a UserFileListView, and
 * ViewModel hands back this object to pair with it. Each property and method, though not the
 * constructors, wraps its body in a try/catch that passes the exception and relevant values to CBL
 * and rethrows with the original stack.
 */
using System;
namespace A
{
    internal class UserFilesPreferenceEditor : ScanMasterDesigner.Framework.IProjectTypePreferenceEditor
    {
        /// <summary>
        /// Backing field for UserJobFileEditor. It is assigned only by the constructors through the
        /// private setter, so the same control instance lives as long as this object.
        /// </summary>
        private ScanMasterDesigner.Framework.UsersAndGroups.UserJobFileEditor userJobFileEditor;
        /// <summary>
        /// Builds the editor already bound to the given user and role data. The parameterless
        /// constructor builds it without data, and Initialize can supply that later.
        /// </summary>
        public UserFilesPreferenceEditor(ScanMasterDesigner.Framework.UsersAndGroups.UserAndRoleData userAndRoleData)
        {
            UserJobFileEditor = new ScanMasterDesigner.Framework.UsersAndGroups.UserJobFileEditor(userAndRoleData);
            ((System.Windows.Forms.Control)UserJobFileEditor).Dock = (System.Windows.Forms.DockStyle)DAL.A(10000);
        }
        public UserFilesPreferenceEditor()
        {
            UserJobFileEditor = new ScanMasterDesigner.Framework.UsersAndGroups.UserJobFileEditor();
            ((System.Windows.Forms.Control)UserJobFileEditor).Dock = (System.Windows.Forms.DockStyle)DAL.A(10004);
        }
        public ScanMasterDesigner.Framework.UsersAndGroups.UserJobFileEditor UserJobFileEditor
        {
            get
            {
                try
                {
                    return userJobFileEditor;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    userJobFileEditor = value;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Reports the hosted editor's own dirty flag. This class keeps no change state of its own,
        /// so anything that resets the editor resets this too.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                try
                {
                    return UserJobFileEditor.IsDirty;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Passes new user and role data to the existing editor instead of replacing it. The docked
        /// control and whatever holds a reference to UserJobFileEditor therefore stay the same
        /// object.
        /// </summary>
        internal void Initialize(ScanMasterDesigner.Framework.UsersAndGroups.UserAndRoleData userAndRoleData)
        {
            try
            {
                UserJobFileEditor.Initialize(userAndRoleData);
            }
            catch (Exception ex)
            {
                CBL.D(ex, (object)this, (object)userAndRoleData);
                throw;
            }
        }
        /// <summary>
        /// Returns the same category text as UsersAndGroupsVM. ItemName is what differs between the
        /// two editors.
        /// </summary>
        public string CategoryName
        {
            get
            {
                try
                {
                    return ScanMasterDesigner.LocalizingResources.ApplicationPreferences_Application;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        public void CommitValues()
        {
            try
            {
            }
            catch (Exception ex)
            {
                CBL.A(ex, (object)this);
                throw;
            }
        }
        public string ItemName
        {
            get
            {
                try
                {
                    return ScanMasterDesigner.LocalizingResources.ApplicationPreferences_UserFiles;
                }
                catch (Exception ex)
                {
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The result depends only on DAL.A(9996) being nonzero. No content of the job-file editor
        /// is checked.
        /// </summary>
        public bool ValidateValues()
        {
            try
            {
                return DAL.A(9996) != 0;
            }
            catch (Exception ex)
            {
                CBL.A(ex, (object)this);
                throw;
            }
        }
        /// <summary>
        /// Builds a new DataTemplate on every read, whose visual tree is a single UserFileListView
        /// element.
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get
            {
                // Declared before the try so the catch can pass it to CBL.D. It is still null if
                // the factory constructor threw.
                System.Windows.FrameworkElementFactory obj2 = default(System.Windows.FrameworkElementFactory);
                try
                {
                    var obj = new System.Windows.DataTemplate();
                    obj2 = new System.Windows.FrameworkElementFactory(typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.UserFileListView));
                    obj.VisualTree = obj2;
                    return obj;
                }
                catch (Exception ex)
                {
                    CBL.D(ex, (object)this, (object)obj2);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns this object itself, so the contract's view model for the Template view is this
        /// adapter, including its UserJobFileEditor property.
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
                    CBL.A(ex, (object)this);
                    throw;
                }
            }
        }
    }
}
