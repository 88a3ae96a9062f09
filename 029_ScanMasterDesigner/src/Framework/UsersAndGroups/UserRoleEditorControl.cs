/*
 * Hosts a user/role editing area that shows either a log-on page or a UserRoleEditor, chosen in
 * the constructor from UserManager.LoadedData.LogOnEnabled. When the log-on page is shown, it
 * calls back through IUserDataReceiver.ReceiveUser once a user is accepted. That call swaps the
 * page for a new editor and raises LogOnSucceeded. ReceiveUserAndRoleData only forwards the data
 * it is given to UserRoleDataChanged subscribers. IsDirty and EditingUserAndGroupsData read from
 * the editor once it exists and fall back to fixed values before that.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
	using A;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class UserRoleEditorControl : UserControl, IUserDataReceiver
	{
		/// <summary>
		/// Assigned only in the constructor's branch where log-on is not enabled; ReceiveUser
		/// removes the page from Controls but leaves this reference set.
		/// </summary>
		private UserRoleEditorLogOnPage logOnPage;

		/// <summary>
		/// Null until either the constructor's enabled branch or ReceiveUser creates an editor, so
		/// every reader checks it for null first.
		/// </summary>
		private UserRoleEditor editor;

		/// <summary>
		/// Backing delegate for LogOnSucceeded, raised directly from ReceiveUser.
		/// </summary>
		private EventHandler<UserDataEventArgs> logOnSucceeded;

		private EventHandler<UserDataEventArgs> userRoleDataChanged;

		private IContainer components;

		/// <summary>
		/// Exactly one child is hosted after construction: the log-on page when LogOnEnabled is
		/// false, otherwise an editor built for a clone of UserManager.CurrentUser.
		/// </summary>
		public UserRoleEditorControl()
		{
			InitializeComponent();
			// Removes anything InitializeComponent put in Controls, so the page or editor added
			// below is the only child.
			Controls.Clear();
			if (!UserManager.LoadedData.LogOnEnabled)
			{
				this.logOnPage = new UserRoleEditorLogOnPage(this);
				this.logOnPage.Dock = (DockStyle)global::A.IDL.A(12420);
				Controls.Add(this.logOnPage);
			}
			else
			{
				// Role data is deserialized here rather than taken from UserManager.LoadedData.
				UserAndRoleData d = UserAndRoleData.DeserializeFully();
				this.editor = new UserRoleEditor(this, UserManager.CurrentUser.Clone(), d);
				this.editor.Dock = (DockStyle)global::A.IDL.A(12424);
				Controls.Add(this.editor);
			}
		}

		public UserAndRoleData EditingUserAndGroupsData
		{
			get
			{
				try
				{
					// Returns null while the log-on page is still showing, because no editor
					// exists yet.
					return (this.editor != null) ? this.editor.UserRoleData : null;
				}
				catch (Exception ex)
				{
					HEL.A(ex, this);
					throw;
				}
			}
		}

		public bool IsDirty
		{
			get
			{
				try
				{
					// Without an editor there is nothing to compare, so a fixed flag is returned
					// instead of a change state.
					return (this.editor != null) ? this.editor.IsDataChanged : (global::A.IDL.A(12372) != 0);
				}
				catch (Exception ex)
				{
					HEL.A(ex, this);
					throw;
				}
			}
		}

		public event EventHandler<UserDataEventArgs> LogOnSucceeded
		{
			add
			{
				EventHandler<UserDataEventArgs> eventHandler = null;
				EventHandler<UserDataEventArgs> eventHandler2 = null;
				EventHandler<UserDataEventArgs> value2 = null;
				try
				{
					eventHandler = this.logOnSucceeded;
					// Lock-free add: it combines against a snapshot and swaps the result in only
					// if the field still holds that snapshot. If another thread changed the field
					// in between, the loop retries with the newer value.
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<UserDataEventArgs>)Delegate.Combine(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref this.logOnSucceeded, value2, eventHandler2);
					}
					while ((object)eventHandler != (object)eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
			remove
			{
				EventHandler<UserDataEventArgs> eventHandler = null;
				EventHandler<UserDataEventArgs> eventHandler2 = null;
				EventHandler<UserDataEventArgs> value2 = null;
				try
				{
					eventHandler = this.logOnSucceeded;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<UserDataEventArgs>)Delegate.Remove(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref this.logOnSucceeded, value2, eventHandler2);
					}
					while ((object)eventHandler != (object)eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
		}

		/// <summary>
		/// Uses the same compare-and-swap retry scheme as LogOnSucceeded, applied to
		/// userRoleDataChanged.
		/// </summary>
		public event EventHandler<UserDataEventArgs> UserRoleDataChanged
		{
			add
			{
				EventHandler<UserDataEventArgs> eventHandler = null;
				EventHandler<UserDataEventArgs> eventHandler2 = null;
				EventHandler<UserDataEventArgs> value2 = null;
				try
				{
					eventHandler = this.userRoleDataChanged;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<UserDataEventArgs>)Delegate.Combine(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref this.userRoleDataChanged, value2, eventHandler2);
					}
					while ((object)eventHandler != (object)eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
			remove
			{
				EventHandler<UserDataEventArgs> eventHandler = null;
				EventHandler<UserDataEventArgs> eventHandler2 = null;
				EventHandler<UserDataEventArgs> value2 = null;
				try
				{
					eventHandler = this.userRoleDataChanged;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<UserDataEventArgs>)Delegate.Remove(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref this.userRoleDataChanged, value2, eventHandler2);
					}
					while ((object)eventHandler != (object)eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
		}

		/// <summary>
		/// Called by the log-on page only after the credentials check and the admin-privilege check
		/// pass.
		/// </summary>
		void IUserDataReceiver.ReceiveUser(User user)
		{
			UserAndRoleData d2 = default(UserAndRoleData);
			try
			{
				// Drops the log-on page from view before the editor is added in its place.
				Controls.Clear();
				// Role data is reloaded fresh for the newly logged-on user, and that user, not
				// CurrentUser, is passed to the editor.
				d2 = UserAndRoleData.DeserializeFully();
				this.editor = new UserRoleEditor(this, user, d2);
				this.editor.Dock = (DockStyle)global::A.IDL.A(12376);
				Controls.Add(this.editor);
				// The event is raised after the editor is in Controls, so handlers see the editor
				// already in place.
				if (this.logOnSucceeded != null)
				{
					this.logOnSucceeded(this, new UserDataEventArgs(user));
				}
			}
			catch (Exception ex)
			{
				HEL.B(ex, this, user, d2);
				throw;
			}
		}

		/// <summary>
		/// Only forwards the given data; without subscribers it does nothing.
		/// </summary>
		void IUserDataReceiver.ReceiveUserAndRoleData(UserAndRoleData data)
		{
			try
			{
				if (this.userRoleDataChanged != null)
				{
					this.userRoleDataChanged(this, new UserDataEventArgs(data));
				}
			}
			catch (Exception ex)
			{
				HEL.D(ex, this, data);
				throw;
			}
		}

		public void SetInputFocus()
		{
			try
			{
				// Focus is passed on only when the first child is the log-on page. When the editor
				// is showing, the call has no effect.
				if (base.Controls.Count > global::A.IDL.A(12380) && base.Controls[global::A.IDL.A(12384)] != null)
				{
					if (base.Controls[global::A.IDL.A(12388)] is UserRoleEditorLogOnPage)
					{
						(base.Controls[global::A.IDL.A(12392)] as UserRoleEditorLogOnPage).SetInputFocus();
					}
				}
			}
			catch (Exception ex)
			{
				HEL.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Disposes the designer container before the base dispose, and only on an explicit
		/// dispose.
		/// </summary>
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
		/// Sets only scaling, name and size; Controls is cleared by the constructor right after
		/// this runs.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				SuspendLayout();
				base.AutoScaleDimensions = new global::System.Drawing.SizeF(global::A.IDL.afx(12396), global::A.IDL.afx(12400));
				base.AutoScaleMode = (AutoScaleMode)global::A.IDL.A(12404);
				Name = global::A.HDL.A(50807);
				Size = new global::System.Drawing.Size(global::A.IDL.A(12408), global::A.IDL.A(12412));
				ResumeLayout(global::A.IDL.A(12416) != 0);
			}
			catch (Exception ex)
			{
				HEL.A(ex, this);
				throw;
			}
		}
	}
}
