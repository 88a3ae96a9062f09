/*
 * Hosts a UserRoleEditorControl inside a Windows Forms UserControl: the constructor docks the
 * inner editor to fill this control and subscribes to its two events, and the private handlers
 * re-raise them to this control's own subscribers with this control as sender. The public events
 * keep their handlers in private delegate fields, updated by lock-free compare-and-swap loops.
 * Log-on notifications pass on only when UserManager allows the ConfigureJobList rule, while
 * role-data changes always pass on. IsDirty and EditingUserAndRoleData read straight through to
 * the inner editor.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using A;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General
{
    public class UserRoleSettingsEditor : UserControl
    {
        #region Constructors

        public UserRoleSettingsEditor()
        {
            this.InitializeComponent();

            this.editorControl = new UserRoleEditorControl();
            this.editorControl.Dock = DockStyle.Fill;
            // Routes both inner events to the handlers below, which forward them under this
            // control's identity.
            this.editorControl.LogOnSucceeded += this.OnLogOnSucceeded;
            this.editorControl.UserRoleDataChanged += this.OnUserRoleDataChanged;

            // As a child in Controls, the editor is laid out by the Fill dock and is disposed
            // along with this control by the base Control disposal.
            this.Controls.Add(this.editorControl);
        }

        #endregion

        #region Fields

        private UserRoleEditorControl editorControl;
        /// <summary>
        /// Backing delegates for the public events; null means no subscribers, which the raise
        /// handlers check before invoking.
        /// </summary>
        private EventHandler<UserDataEventArgs> logOnSucceeded;
        private EventHandler<UserDataEventArgs> userRoleDataChanged;

        #endregion

        #region Events

        public event EventHandler<UserDataEventArgs> LogOnSucceeded
        {
            add
            {
                EventHandler<UserDataEventArgs> handler = null, objA = null, objB = null;

                try
                {
                    handler = this.logOnSucceeded;

                    // CompareExchange stores objB only if the field still holds objA, and returns
                    // what it found. If another thread changed the field in between, that value
                    // differs from objA and the loop retries with it. For example, if the field
                    // holds H1 and another thread stores H1+H3 first, this exchange finds H1+H3
                    // and the retry builds H1+H3+value, so neither subscription is lost.
                    do
                    {
                        objA = handler;
                        objB = (EventHandler<UserDataEventArgs>) Delegate.Combine(objA, value);
                        handler = Interlocked.CompareExchange(ref this.logOnSucceeded, objB, objA);
                    } while (handler != objA);
                }
                catch (Exception e)
                {
                    CBL.C(e, this, value, handler, objA, objB);

                    throw;
                }
            }
            remove
            {
                EventHandler<UserDataEventArgs> handler = null, objA = null, objB = null;

                try
                {
                    handler = this.logOnSucceeded;

                    do
                    {
                        objA = handler;
                        // Delegate.Remove drops the last occurrence of value; if value was never
                        // added the result equals objA, and removing the only handler yields null.
                        objB = (EventHandler<UserDataEventArgs>) Delegate.Remove(objA, value);
                        handler = Interlocked.CompareExchange(ref this.logOnSucceeded, objB, objA);
                    } while (handler != objA);
                }
                catch (Exception e)
                {
                    CBL.C(e, this, value, handler, objA, objB);

                    throw;
                }
            }
        }

        public event EventHandler<UserDataEventArgs> UserRoleDataChanged
        {
            add
            {
                EventHandler<UserDataEventArgs> handler = null, objA = null, objB = null;

                try
                {
                    handler = this.userRoleDataChanged;

                    do
                    {
                        objA = handler;
                        objB = (EventHandler<UserDataEventArgs>) Delegate.Combine(objA, value);
                        handler = Interlocked.CompareExchange(ref this.userRoleDataChanged, objB, objA);
                    } while (handler != objA);
                }
                catch (Exception e)
                {
                    CBL.C(e, this, value, handler, objA, objB);

                    throw;
                }
            }
            remove
            {
                EventHandler<UserDataEventArgs> handler = null, objA = null, objB = null;

                try
                {
                    handler = this.userRoleDataChanged;

                    do
                    {
                        objA = handler;
                        objB = (EventHandler<UserDataEventArgs>) Delegate.Remove(objA, value);
                        handler = Interlocked.CompareExchange(ref this.userRoleDataChanged, objB, objA);
                    } while (handler != objA);
                }
                catch (Exception e)
                {
                    CBL.C(e, this, value, handler, objA, objB);

                    throw;
                }
            }
        }

        #endregion

        #region Properties

        public bool IsDirty
        {
            get
            {
                try
                {
                    // Nothing is cached here; each read returns what the inner editor reports at
                    // that moment.
                    return this.editorControl.IsDirty;
                }
                catch (Exception e)
                {
                    CBL.A(e, this);

                    throw;
                }
            }
        }

        public UserAndRoleData EditingUserAndRoleData
        {
            get
            {
                try
                {
                    // Returns the same object the inner editor exposes as
                    // EditingUserAndGroupsData, under a different property name.
                    return this.editorControl.EditingUserAndGroupsData;
                }
                catch (Exception e)
                {
                    CBL.A(e, this);

                    throw;
                }
            }
        }

        #endregion

        #region Methods

        public bool ValidatePreferences()
        {
            try
            {
                return true;
            }
            catch (Exception e)
            {
                CBL.A(e, this);

                throw;
            }
        }

        private void OnUserRoleDataChanged(object sender, UserDataEventArgs e)
        {
            try
            {
                // Copying the field to a local means a handler removed on another thread between
                // the null check and the call cannot turn the call into a null invocation.
                var handler = this.userRoleDataChanged;
                // Subscribers see this control as sender, not the inner editor; the original
                // sender reaches only CBL.B, and only if a handler throws.
                if (handler != null) handler(this, e);
            }
            catch (Exception exception)
            {
                CBL.B(exception, this, sender, e);

                throw;
            }
        }

        private void OnLogOnSucceeded(object sender, UserDataEventArgs e)
        {
            try
            {
                // If the rule is not allowed, the log-on is dropped silently: subscribers get no
                // notification and no exception is raised.
                if (!UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ConfigureJobList))
                    return;

                var handler = this.logOnSucceeded;
                if (handler != null) handler(this, e);
            }
            catch (Exception exception)
            {
                CBL.B(exception, this, sender, e);

                throw;
            }
        }

        #endregion

        #region Control Code

        #region Fields

        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // When disposing is false, only the base class runs, and the components container
                // is left untouched.
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                CBL.D(e, this, disposing);

                throw;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.components = new System.ComponentModel.Container();
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            }
            catch (Exception e)
            {
                CBL.A(e, this);

                throw;
            }
        }

        #endregion
    }
}
