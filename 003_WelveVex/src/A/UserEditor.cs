using System;
using Ixtador.Framework;
namespace A
{
	internal class UserEditor : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// Set to null by the constructor and not assigned anywhere in this class, so Dispose
		/// passes it to JM.A only if something else assigns it.
		/// </summary>
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.Panel symbolPanel;
		private global::System.Windows.Forms.Button okButton;
		private global::System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Receives DialogResult.None and no Click handler in InitializeComponent;
		/// UpdateDefaultUserPanel passes false for it to IEE.A on its normal path.
		/// </summary>
		internal global::System.Windows.Forms.Button helpButton;
		private global::System.Windows.Forms.Label projectLabel;
		private global::System.Windows.Forms.Label userLabel;
		private global::System.Windows.Forms.Label authorLabel;
		private global::System.Windows.Forms.Label editorLabel;
		private global::System.Windows.Forms.Panel defaultUserPanel;
		private global::System.Windows.Forms.Panel usersPanel;
		private global::System.Windows.Forms.Button deleteButton;
		private global::System.Windows.Forms.Button applyButton;
		private global::System.Windows.Forms.Button copyButton;
		private global::System.Windows.Forms.TextBox instructionsTextBox;
		private global::System.Windows.Forms.Label instructionsLabel;
		private global::System.Windows.Forms.Button duplicateButton;
		private global::System.Windows.Forms.Label errorLabel;
		private global::System.Windows.Forms.Panel testPanel;
		private global::System.Windows.Forms.Label outLabel;
		private global::System.Windows.Forms.Label testLabel;
		/// <summary>
		/// Receives DialogResult.Yes in InitializeComponent in addition to its Click handler.
		/// </summary>
		internal global::System.Windows.Forms.Button stopTestButton;
		private global::System.Windows.Forms.Label editLabel;
		private global::System.Windows.Forms.Button editButton;
		private global::System.Windows.Forms.Button newButton;
		private global::System.Windows.Forms.Panel outputPanel;
		private global::System.Windows.Forms.Label lengthLabel;
		private global::System.Windows.Forms.Button saveButton;
		private global::System.Windows.Forms.Button printButton;
		private global::System.Windows.Forms.TextBox outputTextBox;
		private string userName;
		/// <summary>
		/// Only its comparison with zero in UserEditor_Load matters here: zero opens
		/// defaultUserPanel, any other value opens usersPanel.
		/// </summary>
		private VF mode;
		private bool allowNewUser;
		private string helpFile;
		internal bool trialMode;
		internal ME user;
		/// <summary>
		/// Null until UserEditor_Load assigns it; ShowPanel reads its Length, so calling ShowPanel
		/// earlier throws a NullReferenceException. symbolPanel is not in this array, so ShowPanel
		/// never resets it.
		/// </summary>
		private global::System.Windows.Forms.Panel[] panels;
		/// <summary>
		/// Set only by EditButton_Click and read only by UserEditor_Closing, where true skips the
		/// Cancel result.
		/// </summary>
		private bool editRequested;
		/// <summary>
		/// Fields get their defaults before InitializeComponent runs. `user` stays null, and every
		/// Update method reads `user`, so a form built this way needs `user` set before Load.
		/// </summary>
		internal UserEditor()
		{
			components = null;
			mode = default(VF);
			allowNewUser = false;
			helpFile = "";
			trialMode = false;
			editRequested = false;
			InitializeComponent();
		}
		/// <summary>
		/// Chaining to this() builds every control before `user` is stored.
		/// </summary>
		public UserEditor(ME user) : this()
		{
			this.user = user;
		}
		/// <summary>
		/// JM.A runs only when disposing and components is non-null; GDE.A(this, disposing) runs in
		/// both cases.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					JM.A(components);
				}
				GDE.A(this, disposing);
			}
			catch (global::System.Exception ex)
			{
				QJ.D(ex, this, disposing);
				throw;
			}
		}
		/// <summary>
		/// Creates all controls, gives each a Point, a Size and, for most buttons, an EventHandler
		/// bound to a handler of this class. It adds children with EXC.A(FXC.B(panel), child) and
		/// adds the five panels to the form in the order outputPanel, defaultUserPanel, usersPanel,
		/// testPanel, symbolPanel. The four content panels get FUC.B before layout and UTC.B after
		/// it, and the form gets FUC.A and UTC.A.
		/// </summary>
		private void InitializeComponent()
		{
			try
			{
				symbolPanel = YXC.A();
				okButton = GEE.A();
				cancelButton = GEE.A();
				helpButton = GEE.A();
				projectLabel = EEE.A();
				userLabel = EEE.A();
				authorLabel = EEE.A();
				editorLabel = EEE.A();
				defaultUserPanel = YXC.A();
				editLabel = EEE.A();
				editButton = GEE.A();
				usersPanel = YXC.A();
				newButton = GEE.A();
				errorLabel = EEE.A();
				duplicateButton = GEE.A();
				deleteButton = GEE.A();
				applyButton = GEE.A();
				copyButton = GEE.A();
				instructionsTextBox = FEE.A();
				instructionsLabel = EEE.A();
				testPanel = YXC.A();
				stopTestButton = GEE.A();
				outLabel = EEE.A();
				testLabel = EEE.A();
				outputPanel = YXC.A();
				saveButton = GEE.A();
				printButton = GEE.A();
				outputTextBox = FEE.A();
				lengthLabel = EEE.A();
				FUC.B(defaultUserPanel);
				FUC.B(usersPanel);
				FUC.B(testPanel);
				FUC.B(outputPanel);
				FUC.A(this);
				DEE.A(symbolPanel, global::System.Windows.Forms.BorderStyle.FixedSingle);
				CEE.A(symbolPanel, global::System.Windows.Forms.DockStyle.Top);
				UDE.A(symbolPanel, new global::System.Drawing.Point(0, 0));
				CUC.B(symbolPanel, "User_Editor_Panel_Symbol");
				BUC.B(symbolPanel, new global::System.Drawing.Size(744, 60));
				TDE.A(symbolPanel, 1);
				UDE.A(okButton, new global::System.Drawing.Point(10, 6));
				CUC.B(okButton, "User_Editor_Button_OK");
				BUC.B(okButton, new global::System.Drawing.Size(105, 23));
				TDE.A(okButton, 2);
				KDE.A(okButton, "O&K");
				XDE.A(okButton, new global::System.EventHandler(this.OkButton_Click));
				UDE.A(cancelButton, new global::System.Drawing.Point(124, 6));
				CUC.B(cancelButton, "User_Editor_Button_Cancel");
				BUC.B(cancelButton, new global::System.Drawing.Size(105, 23));
				TDE.A(cancelButton, 3);
				KDE.A(cancelButton, "&Cancel");
				XDE.A(cancelButton, new global::System.EventHandler(this.CancelButton_Click));
				ZDE.A(helpButton, global::System.Windows.Forms.DialogResult.None);
				UDE.A(helpButton, new global::System.Drawing.Point(544, 6));
				CUC.B(helpButton, "User_Editor_Button_Help");
				BUC.B(helpButton, new global::System.Drawing.Size(186, 23));
				TDE.A(helpButton, 5);
				KDE.A(helpButton, "Show &help information...");
				PDE.A(projectLabel, QDE.A("Tahoma", 36.0f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 2));
				UDE.A(projectLabel, new global::System.Drawing.Point(4, 4));
				CUC.B(projectLabel, "User_Editor_Label_Project");
				BUC.B(projectLabel, new global::System.Drawing.Size(224, 56));
				TDE.A(projectLabel, 0);
				KDE.A(projectLabel, "Project");
				UDE.A(userLabel, new global::System.Drawing.Point(4, 4));
				CUC.B(userLabel, "User_Editor_Label_User");
				BUC.B(userLabel, new global::System.Drawing.Size(220, 56));
				TDE.A(userLabel, 1);
				KDE.A(userLabel, "User");
				YDE.A(userLabel, global::System.Drawing.ContentAlignment.BottomCenter);
				UDE.A(authorLabel, new global::System.Drawing.Point(536, 0));
				CUC.B(authorLabel, "User_Editor_Label_Author");
				BUC.B(authorLabel, new global::System.Drawing.Size(204, 56));
				TDE.A(authorLabel, 2);
				KDE.A(authorLabel, "User");
				YDE.A(authorLabel, global::System.Drawing.ContentAlignment.BottomRight);
				UDE.A(editorLabel, new global::System.Drawing.Point(232, 0));
				CUC.B(editorLabel, "User_Editor_Label_Editor");
				BUC.B(editorLabel, new global::System.Drawing.Size(304, 56));
				TDE.A(editorLabel, 5);
				KDE.A(editorLabel, "User editor");
				YDE.A(editorLabel, global::System.Drawing.ContentAlignment.MiddleLeft);
				EXC.A(FXC.B(defaultUserPanel), projectLabel);
				EXC.A(FXC.B(defaultUserPanel), editorLabel);
				EXC.A(FXC.B(defaultUserPanel), okButton);
				EXC.A(FXC.B(defaultUserPanel), editLabel);
				EXC.A(FXC.B(defaultUserPanel), authorLabel);
				EXC.A(FXC.B(defaultUserPanel), editButton);
				EXC.A(FXC.B(defaultUserPanel), cancelButton);
				EXC.A(FXC.B(defaultUserPanel), userLabel);
				EXC.A(FXC.B(defaultUserPanel), helpButton);
				UDE.A(defaultUserPanel, new global::System.Drawing.Point(0, 76));
				CUC.B(defaultUserPanel, "User_Editor_Panel_Default_User");
				BUC.B(defaultUserPanel, new global::System.Drawing.Size(944, 56));
				TDE.A(defaultUserPanel, 0);
				UDE.A(editLabel, new global::System.Drawing.Point(232, 0));
				CUC.B(editLabel, "User_Editor_Label_Edit");
				BUC.B(editLabel, new global::System.Drawing.Size(432, 56));
				TDE.A(editLabel, 3);
				KDE.A(editLabel, "User");
				YDE.A(editLabel, global::System.Drawing.ContentAlignment.MiddleLeft);
				UDE.A(editButton, new global::System.Drawing.Point(684, 6));
				CUC.B(editButton, "User_Editor_Button_Edit");
				BUC.B(editButton, new global::System.Drawing.Size(80, 23));
				TDE.A(editButton, 4);
				KDE.A(editButton, "Edit...");
				XDE.A(editButton, new global::System.EventHandler(this.EditButton_Click));
				EXC.A(FXC.B(usersPanel), newButton);
				EXC.A(FXC.B(usersPanel), errorLabel);
				EXC.A(FXC.B(usersPanel), duplicateButton);
				EXC.A(FXC.B(usersPanel), deleteButton);
				EXC.A(FXC.B(usersPanel), applyButton);
				EXC.A(FXC.B(usersPanel), copyButton);
				EXC.A(FXC.B(usersPanel), instructionsTextBox);
				EXC.A(FXC.B(usersPanel), instructionsLabel);
				UDE.A(usersPanel, new global::System.Drawing.Point(0, 132));
				CUC.B(usersPanel, "User_Editor_Panel_Users");
				BUC.B(usersPanel, new global::System.Drawing.Size(774, 149));
				TDE.A(usersPanel, 1);
				VDE.A(newButton, global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(newButton, new global::System.Drawing.Point(10, 59));
				CUC.B(newButton, "User_Editor_Button_New");
				BUC.B(newButton, new global::System.Drawing.Size(106, 23));
				TDE.A(newButton, 7);
				KDE.A(newButton, "&New user...");
				XDE.A(newButton, new global::System.EventHandler(this.NewButton_Click));
				VDE.A(errorLabel, global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				BEE.A(errorLabel, KZC.A());
				UDE.A(errorLabel, new global::System.Drawing.Point(224, 88));
				CUC.B(errorLabel, "User_Editor_Label_Error");
				BUC.B(errorLabel, new global::System.Drawing.Size(540, 56));
				TDE.A(errorLabel, 1);
				KDE.A(errorLabel, "Error");
				VDE.A(duplicateButton, global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(duplicateButton, new global::System.Drawing.Point(123, 59));
				CUC.B(duplicateButton, "User_Editor_Button_Duplicate");
				BUC.B(duplicateButton, new global::System.Drawing.Size(106, 23));
				TDE.A(duplicateButton, 8);
				KDE.A(duplicateButton, "&Duplicate user...");
				XDE.A(duplicateButton, new global::System.EventHandler(this.DuplicateButton_Click));
				VDE.A(deleteButton, global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(deleteButton, new global::System.Drawing.Point(10, 30));
				CUC.B(deleteButton, "User_Editor_Button_Delete");
				BUC.B(deleteButton, new global::System.Drawing.Size(106, 23));
				TDE.A(deleteButton, 6);
				KDE.A(deleteButton, "D&elete user");
				XDE.A(deleteButton, new global::System.EventHandler(this.DeleteButton_Click));
				UDE.A(applyButton, new global::System.Drawing.Point(123, 30));
				CUC.B(applyButton, "User_Editor_Button_Apply");
				BUC.B(applyButton, new global::System.Drawing.Size(106, 23));
				TDE.A(applyButton, 9);
				KDE.A(applyButton, "&Apply");
				XDE.A(applyButton, new global::System.EventHandler(this.ApplyButton_Click));
				UDE.A(copyButton, new global::System.Drawing.Point(606, 0));
				CUC.B(copyButton, "User_Editor_Button_Copy");
				BUC.B(copyButton, new global::System.Drawing.Size(168, 23));
				TDE.A(copyButton, 11);
				KDE.A(copyButton, "Test");
				XDE.A(copyButton, new global::System.EventHandler(this.CopyButton_Click));
				VDE.A(instructionsTextBox, global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(instructionsTextBox, new global::System.Drawing.Point(10, 114));
				AEE.A(instructionsTextBox, true);
				CUC.B(instructionsTextBox, "User_Editor_Edit_Instructions");
				BUC.B(instructionsTextBox, new global::System.Drawing.Size(754, 20));
				TDE.A(instructionsTextBox, 12);
				UDE.A(instructionsLabel, new global::System.Drawing.Point(350, 9));
				CUC.B(instructionsLabel, "User_Editor_Label_Instructions");
				BUC.B(instructionsLabel, new global::System.Drawing.Size(78, 16));
				TDE.A(instructionsLabel, 5);
				KDE.A(instructionsLabel, "Instructions:");
				EXC.A(FXC.B(testPanel), stopTestButton);
				EXC.A(FXC.B(testPanel), outLabel);
				EXC.A(FXC.B(testPanel), testLabel);
				UDE.A(testPanel, new global::System.Drawing.Point(0, 281));
				CUC.B(testPanel, "User_Editor_Panel_Test");
				BUC.B(testPanel, new global::System.Drawing.Size(766, 145));
				TDE.A(testPanel, 2);
				ZDE.A(stopTestButton, global::System.Windows.Forms.DialogResult.Yes);
				UDE.A(stopTestButton, new global::System.Drawing.Point(10, 6));
				CUC.B(stopTestButton, "User_Editor_Button_Stop_Test");
				BUC.B(stopTestButton, new global::System.Drawing.Size(178, 23));
				TDE.A(stopTestButton, 3);
				KDE.A(stopTestButton, "End test");
				XDE.A(stopTestButton, new global::System.EventHandler(this.StopTestButton_Click));
				UDE.A(outLabel, new global::System.Drawing.Point(200, 0));
				CUC.B(outLabel, "User_Editor_Label_Out");
				BUC.B(outLabel, new global::System.Drawing.Size(180, 56));
				TDE.A(outLabel, 1);
				KDE.A(outLabel, "Out");
				PDE.A(testLabel, QDE.A("Tahoma", 36.0f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 2));
				UDE.A(testLabel, new global::System.Drawing.Point(4, 4));
				CUC.B(testLabel, "User_Editor_Label_Test");
				BUC.B(testLabel, new global::System.Drawing.Size(224, 56));
				TDE.A(testLabel, 0);
				KDE.A(testLabel, "Project");
				YDE.A(testLabel, global::System.Drawing.ContentAlignment.BottomCenter);
				EXC.A(FXC.B(outputPanel), saveButton);
				EXC.A(FXC.B(outputPanel), printButton);
				EXC.A(FXC.B(outputPanel), outputTextBox);
				EXC.A(FXC.B(outputPanel), lengthLabel);
				UDE.A(outputPanel, new global::System.Drawing.Point(0, 426));
				CUC.B(outputPanel, "User_Editor_Panel_Output");
				BUC.B(outputPanel, new global::System.Drawing.Size(766, 120));
				TDE.A(outputPanel, 3);
				VDE.A(saveButton, global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(saveButton, new global::System.Drawing.Point(10, 94));
				CUC.B(saveButton, "User_Editor_Button_Save");
				BUC.B(saveButton, new global::System.Drawing.Size(75, 23));
				TDE.A(saveButton, 4);
				KDE.A(saveButton, "&Duplicate user...");
				XDE.A(saveButton, new global::System.EventHandler(this.SaveButton_Click));
				UDE.A(printButton, new global::System.Drawing.Point(95, 94));
				CUC.B(printButton, "User_Editor_Button_Print");
				BUC.B(printButton, new global::System.Drawing.Size(75, 23));
				TDE.A(printButton, 5);
				KDE.A(printButton, "&Print...");
				XDE.A(printButton, new global::System.EventHandler(this.PrintButton_Click));
				VDE.A(outputTextBox, global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(outputTextBox, new global::System.Drawing.Point(10, 6));
				CUC.B(outputTextBox, "User_Editor_Edit_Output");
				WDE.A(outputTextBox, true);
				BUC.B(outputTextBox, new global::System.Drawing.Size(746, 82));
				TDE.A(outputTextBox, 6);
				VDE.A(lengthLabel, global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
				UDE.A(lengthLabel, new global::System.Drawing.Point(180, 98));
				CUC.B(lengthLabel, "User_Editor_Label_Length");
				BUC.B(lengthLabel, new global::System.Drawing.Size(78, 16));
				TDE.A(lengthLabel, 9);
				KDE.A(lengthLabel, "Length: nnn");
				SDE.A(this, new global::System.Drawing.Size(756, 528));
				RDE.A(this, new global::System.Drawing.Size(756, 411));
				EXC.A(FXC.A(this), outputPanel);
				EXC.A(FXC.A(this), defaultUserPanel);
				EXC.A(FXC.A(this), usersPanel);
				EXC.A(FXC.A(this), testPanel);
				EXC.A(FXC.A(this), symbolPanel);
				PDE.A(this, QDE.A("Tahoma", 8.0f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0));
				ODE.A(this, false);
				NDE.A(this, false);
				CUC.A(this, "User_Editor_Form");
				MDE.A(this, global::System.Windows.Forms.SizeGripStyle.Show);
				LDE.A(this, global::System.Windows.Forms.FormStartPosition.WindowsDefaultLocation);
				KDE.A(this, "User Editor");
				JDE.A(this, true);
				IDE.A(this, new global::System.EventHandler(this.UserEditor_Load));
				HDE.A(this, new global::System.ComponentModel.CancelEventHandler(this.UserEditor_Closing));
				UTC.B(defaultUserPanel, true);
				UTC.B(usersPanel, true);
				DXC.A(usersPanel);
				UTC.B(testPanel, true);
				UTC.B(outputPanel, true);
				DXC.A(outputPanel);
				UTC.A(this, true);
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Appears in the text built by every Update method, and UserEditor_Load passes it to KDE.A
		/// for the form.
		/// </summary>
		public string UserName
		{
			get
			{
				try
				{
					return userName;
				}
				catch (global::System.Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					userName = value;
				}
				catch (global::System.Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		public VF Mode
		{
			get
			{
				try
				{
					return mode;
				}
				catch (global::System.Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					mode = value;
				}
				catch (global::System.Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// UpdateUsersPanel passes this value to HEE.A for newButton each time usersPanel is shown.
		/// </summary>
		public bool AllowNewUser
		{
			get
			{
				try
				{
					return allowNewUser;
				}
				catch (global::System.Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					allowNewUser = value;
				}
				catch (global::System.Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// CancelButton_Click hands this path to OpenDocument.
		/// </summary>
		public string HelpFile
		{
			get
			{
				try
				{
					return helpFile;
				}
				catch (global::System.Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					helpFile = value;
				}
				catch (global::System.Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Widens the mask in UpdateDefaultUserPanel, and together with user.UB decides whether
		/// UpdateSymbolPanel adds the days-left bar.
		/// </summary>
		public bool TrialMode
		{
			get
			{
				try
				{
					return trialMode;
				}
				catch (global::System.Exception ex)
				{
					QJ.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					trialMode = value;
				}
				catch (global::System.Exception ex)
				{
					QJ.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Switches to usersPanel; SaveButton_Click does the same.
		/// </summary>
		private void OkButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				ShowPanel(usersPanel);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// A target outside `panels` gets no refresh but still receives true and DockStyle.Top. The
		/// header is rebuilt before the reset loop, so it is current on every switch.
		/// </summary>
		private void ShowPanel(global::System.Windows.Forms.Panel target)
		{
			global::System.Windows.Forms.Panel panel = null;
			global::System.Windows.Forms.Panel[] array = null;
			int i = 0;
			try
			{
				UpdateSymbolPanel();
				array = panels;
				for (i = 0; i < array.Length; i += 1)
				{
					panel = array[i];
					HEE.A(panel, false);
					CEE.A(panel, global::System.Windows.Forms.DockStyle.None);
				}
				if (target == defaultUserPanel)
				{
					UpdateDefaultUserPanel();
				}
				else if (target == usersPanel)
				{
					UpdateUsersPanel();
				}
				else if (target == testPanel)
				{
					UpdateTestPanel();
				}
				else if (target == outputPanel)
				{
					UpdateOutputPanel();
				}
				HEE.A(target, true);
				CEE.A(target, global::System.Windows.Forms.DockStyle.Top);
				DXC.B(this);
			}
			catch (global::System.Exception ex)
			{
				QJ.C(ex, this, target, panel, array, i);
				throw;
			}
		}

		/// <summary>
		/// Copies the result of user.EB() into outputTextBox each time outputPanel is shown, so
		/// edits made there are replaced on the next visit.
		/// </summary>
		private void UpdateOutputPanel()
		{
			try
			{
				KDE.A(outputTextBox, user.EB());
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, this);
				throw;
			}
		}

		/// <summary>
		/// The four header labels each get userName between a fixed prefix and suffix through
		/// FVD.A.
		/// </summary>
		private void UpdateDefaultUserPanel()
		{
			KE ke = default(KE);
			try
			{
				KDE.A(projectLabel, FVD.A("Project: ", userName, ""));
				KDE.A(userLabel, FVD.A("User: ", userName, "."));
				KDE.A(authorLabel, FVD.A("Author: ", userName, " Software"));
				KDE.A(editLabel, FVD.A("Editing: ", userName, "."));
				// This branch runs when user.eji() is true, user.HC() is false and SWD.A(OWD.A(),
				// user.BB) is false. It skips the BEE.A and IEE.A calls of the other branch.
				if (user.eji() && !user.HC() && !SWD.A(OWD.A(), user.BB))
				{
					KDE.A(editorLabel, FVD.A("Unregistered version exceeds evaluation period by ", userName, "."));
				}
				else
				{
					ke = default(KE);
					if (trialMode)
					{
						// Bit 1 is tolerated in user.I only in trial mode. Example: I = 1 with
						// trialMode gives 1 & ~1 = 0, the normal text; without it 1 & ~0 = 1, the
						// error text. I = 3 in trial mode leaves 2, also an error.
						ke |= (KE)1;
					}
					if (((int)user.I & (int)(~(int)ke)) != 0)
					{
						KDE.A(editorLabel, JEE.A("Error in program: Compile errors = ", (object)user.I));
					}
					else
					{
						KDE.A(editorLabel, "You are editing the user.  Edit, verify and/or duplicate as required.");
					}
					BEE.A(editorLabel, KZC.A());
					IEE.A(helpButton, false);
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.D(ex, this, ke);
				throw;
			}
		}

		private void UpdateUsersPanel()
		{
			try
			{
				KDE.A(instructionsLabel, FVD.A("Instructions for editing user ", userName, "."));
				// Passes false for errorLabel on every visit, so a message left by
				// DeleteButton_Click does not carry over to the next visit.
				HEE.A(errorLabel, false);
				HEE.A(newButton, allowNewUser);
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, this);
				throw;
			}
		}

		private void UpdateTestPanel()
		{
			try
			{
				KDE.A(testLabel, FVD.A("Test user: ", userName, ""));
				// IsEmpty is true only for a non-null value of length zero, so a null user.CB also
				// takes this branch.
				if (!IsEmpty(user.CB))
				{
					KDE.A(outLabel, CL.A("Unable to open program: ", user.CB));
					HEE.A(outLabel, true);
				}
				else
				{
					HEE.A(outLabel, false);
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, this);
				throw;
			}
		}

		private void UpdateSymbolPanel()
		{
			global::System.TimeSpan daysLeftSpan = default(global::System.TimeSpan);
			int daysLeft = 0;
			string daysLeftText = null;
			WF daysLeftBar = null;
			int errorLevel = 0;
			string errorText = null;
			WF errorBar = null;
			int warningLevel = 0;
			string warningText = null;
			WF warningBar = null;
			int badData = 0;
			string badDataText = null;
			WF badDataBar = null;
			global::System.DateTime date = default(global::System.DateTime);
			global::System.TimeSpan totalSpan = default(global::System.TimeSpan);
			try
			{
				// The panel is hidden when user.AB is null or GLC.A matches it with string.Empty,
				// or when user.GC() is false and not both trialMode and user.UB hold.
				if (user.AB == null || GLC.A(user.AB, string.Empty) || (!user.GC() && (!trialMode || !user.UB)))
				{
					HEE.A(symbolPanel, false);
				}
				else
				{
					HEE.A(symbolPanel, true);
					LEE.A(FXC.B(symbolPanel));
					if (trialMode && user.UB)
					{
						date = user.BB;
						global::System.DateTime endDay = OBE.A(ref date);
						date = OWD.A();
						daysLeftSpan = IAE.A(endDay, OBE.A(ref date));
						daysLeft = NBE.A(ref daysLeftSpan);
						// A date already past BB gives a negative count, which is clamped to 0.
						if (daysLeft < 0)
						{
							daysLeft = 0;
						}
						date = user.BB;
						daysLeftText = FMC.A("Days left of evaluation: ", KEE.A(ref date, "d"), daysLeft);
						date = user.BB;
						global::System.DateTime lastDay = OBE.A(ref date);
						date = user.AB;
						totalSpan = IAE.A(lastDay, OBE.A(ref date));
						// The bar's maximum is the span from AB to BB, both passed through OBE.A.
						daysLeftBar = new WF(daysLeftText, daysLeft, NBE.A(ref totalSpan));
						EXC.A(FXC.B(symbolPanel), daysLeftBar);
						CEE.A(daysLeftBar, global::System.Windows.Forms.DockStyle.Top);
					}
					if (user.HB)
					{
						errorLevel = user.HB - user.IB;
						if (errorLevel < 0)
						{
							errorLevel = 0;
						}
						else
						{
							// A non-negative difference is raised by one. Example: HB − IB = 2
							// gives 3, and −1 gives 0.
							errorLevel++;
						}
						errorText = FMC.A("Error level = ", errorLevel, user.HB);
						errorBar = new WF(errorText, errorLevel, (int)user.HB);
						EXC.A(FXC.B(symbolPanel), errorBar);
						CEE.A(errorBar, global::System.Windows.Forms.DockStyle.Bottom);
					}
					if (user.IB)
					{
						warningLevel = user.KB - user.LB;
						if (warningLevel < 0)
						{
							warningLevel = 0;
						}
						else if (warningLevel < user.KB)
						{
							warningLevel++;
						}
						warningText = FMC.A("Warning level = ", warningLevel, user.KB);
						warningBar = new WF(warningText, warningLevel, (int)user.KB);
						EXC.A(FXC.B(symbolPanel), warningBar);
						CEE.A(warningBar, global::System.Windows.Forms.DockStyle.Bottom);
					}
					if (user.JB)
					{
						badData = user.NB - user.OB;
						if (badData < 0)
						{
							badData = 0;
						}
						else if (badData < user.NB)
						{
							badData++;
						}
						badDataText = FMC.A("Bad data = ", badData, user.NB);
						badDataBar = new WF(badDataText, badData, (int)user.NB);
						EXC.A(FXC.B(symbolPanel), badDataBar);
						CEE.A(badDataBar, global::System.Windows.Forms.DockStyle.Bottom);
					}
				}
			}
			catch (global::System.Exception ex)
			{
				// Every local is passed in one array, so the catch also reports any partial values
				// left when the exception was thrown.
				QJ.A(ex, new object[]
				{
					this,
					daysLeftSpan,
					daysLeft,
					daysLeftText,
					daysLeftBar,
					errorLevel,
					errorText,
					errorBar,
					warningLevel,
					warningText,
					warningBar,
					badData,
					badDataText,
					badDataBar,
					date,
					totalSpan
				});
				throw;
			}
		}

		private void UserEditor_Load(object sender, global::System.EventArgs e)
		{
			global::System.Windows.Forms.Panel[] allPanels = null;
			try
			{
				// Runs before `panels` exists, using the measured sizes of symbolPanel and
				// defaultUserPanel.
				RDE.A(this, new global::System.Drawing.Size(CRC.B(symbolPanel) + CRC.B(defaultUserPanel), BRC.B(defaultUserPanel)));
				MEE.A(this, NEE.A(this));
				allPanels = new global::System.Windows.Forms.Panel[]
				{
					usersPanel,
					defaultUserPanel,
					testPanel,
					outputPanel
				};
				// Must be assigned before the ShowPanel calls below, which iterate it.
				panels = allPanels;
				KDE.A(this, userName);
				if (mode == 0)
				{
					ShowPanel(defaultUserPanel);
				}
				else
				{
					ShowPanel(usersPanel);
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.E(ex, this, sender, e, allPanels);
				throw;
			}
		}

		/// <summary>
		/// Only an OK result from PEE.A loads anything. The finally block passes the reader to JM.A
		/// even when reading it throws.
		/// </summary>
		private void CopyButton_Click(object sender, global::System.EventArgs e)
		{
			global::System.Windows.Forms.OpenFileDialog openFileDialog = null;
			global::System.IO.StreamReader streamReader = null;
			try
			{
				openFileDialog = REE.A();
				QEE.A(openFileDialog, "TXT");
				if (PEE.A(openFileDialog, this) == global::System.Windows.Forms.DialogResult.OK)
				{
					streamReader = RZD.A(OEE.A(openFileDialog));
					try
					{
						KDE.A(instructionsTextBox, HQC.A(streamReader));
					}
					finally
					{
						if (streamReader != null)
						{
							JM.A(streamReader);
						}
					}
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.C(ex, this, sender, e, openFileDialog, streamReader);
				throw;
			}
		}

		private void ApplyButton_Click(object sender, global::System.EventArgs e)
		{
			global::System.Windows.Forms.IDataObject dataObject = null;
			try
			{
				dataObject = TEE.A();
				// The `as string` cast yields null when the returned data is not a string, and
				// that null is passed on to KDE.A.
				KDE.A(instructionsTextBox, SEE.A(dataObject, global::System.Windows.Forms.DataFormats.Text, false) as string);
			}
			catch (global::System.Exception ex)
			{
				QJ.E(ex, this, sender, e, dataObject);
				throw;
			}
		}

		/// <summary>
		/// Failures in the inner block go to errorLabel rather than to the caller, so the outer
		/// catch sees only errors raised while reporting.
		/// </summary>
		private void DeleteButton_Click(object sender, global::System.EventArgs e)
		{
			ME me = null;
			LE result = default(LE);
			string text = null;
			Exception compileError = null;
			Exception failure = null;
			try
			{
				try
				{
					if (IsEmpty(VEE.A(instructionsTextBox)))
					{
						KDE.A(errorLabel, "Instructions are required.");
						HEE.A(errorLabel, true);
					}
					else if (!IsEmpty(VEE.A(instructionsTextBox)))
					{
						KDE.A(errorLabel, "Checking user for compile errors...");
						XEE.A();
						// A result that is not an ME leaves `me` null, and the next line then
						// throws into the inner catch.
						me = WEE.A(LLC.A(user)) as ME;
						me.AB = user.AB;
						me.NB = user.NB;
						me.BB = user.BB;
						me.AB = user.AB;
						me.RB = user.RB;
						me.MB = user.MB;
						me.KB = user.KB;
						result = me.AB(VEE.A(instructionsTextBox), string.Empty);
						// 1 ends the attempt with a message. 0 also stores the instructions in the
						// copy, and any other value continues without storing them.
						if ((int)result == 1)
						{
							KDE.A(errorLabel, "The user cannot be deleted.");
							HEE.A(errorLabel, true);
						}
						else
						{
							if (result == 0)
							{
								me.AB = VEE.A(instructionsTextBox);
							}
							if (me.I == 0)
							{
								user.C();
								user = me;
							}
							if (me.I != 0)
							{
								text = CL.A("User not deleted: Compile errors = ", XXD.A(me.I));
								// The detail returned for the code is appended only when non-null.
								compileError = me.AB(me.I);
								if (compileError != null)
								{
									text = FVD.A(text, ", ", TLC.A(compileError));
								}
								KDE.A(errorLabel, CL.A("User not deleted. ", text));
								HEE.A(errorLabel, true);
							}
							else
							{
								// Reached only after a successful replacement.
								ShowPanel(testPanel);
							}
						}
					}
				}
				catch (global::System.Exception ex)
				{
					failure = ex;
					KDE.A(errorLabel, FVD.A(UEE.A(LLC.A(failure)), ": ", TLC.A(failure)));
					HEE.A(errorLabel, true);
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.G(ex, this, sender, e, me, result, text, compileError, failure);
				throw;
			}
		}

		private void DuplicateButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				ShowPanel(defaultUserPanel);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Does not set editRequested, so a Closing that follows still gets the Cancel result.
		/// </summary>
		private void StopTestButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				YEE.A(this);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		private void EditButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				// Set before YEE.A so any Closing raised by that call sees it.
				editRequested = true;
				YEE.A(this);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		private void CancelButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				try
				{
					// Any exception from OpenDocument is discarded by the empty catch, so nothing
					// is reported to the user.
					OpenDocument(helpFile);
				}
				catch
				{
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// The CancelEventArgs is never changed here; only the result passed to ZEE.A differs.
		/// </summary>
		private void UserEditor_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (!editRequested)
				{
					ZEE.A(this, global::System.Windows.Forms.DialogResult.Cancel);
				}
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		private void NewButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				ShowPanel(outputPanel);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		private void PrintButton_Click(object sender, global::System.EventArgs e)
		{
			global::System.Windows.Forms.DataObject dataObject = null;
			try
			{
				// The text of outputTextBox goes into a DataObject under DataFormats.Text before
				// being passed to AFE.A.
				dataObject = BFE.A(global::System.Windows.Forms.DataFormats.Text, VEE.A(outputTextBox));
				AFE.A(dataObject);
			}
			catch (global::System.Exception ex)
			{
				QJ.E(ex, this, sender, e, dataObject);
				throw;
			}
		}

		private void SaveButton_Click(object sender, global::System.EventArgs e)
		{
			try
			{
				ShowPanel(usersPanel);
			}
			catch (global::System.Exception ex)
			{
				QJ.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Null counts as not empty; only a non-null array whose HCE.A count is zero returns true.
		/// </summary>
		internal static bool IsEmpty(global::System.Array values)
		{
			try
			{
				return values != null && HCE.A(values) == 0;
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// Same rule as the array overload: null returns false.
		/// </summary>
		internal static bool IsEmpty(string value)
		{
			try
			{
				return value != null && KHC.A(value) == 0;
			}
			catch (global::System.Exception ex)
			{
				QJ.A(ex, value);
				throw;
			}
		}

		/// <summary>
		/// The path is passed unchanged with an empty argument string. A failure is reported
		/// through QJ and rethrown to the caller.
		/// </summary>
		internal static void OpenDocument(string path)
		{
			global::System.Diagnostics.ProcessStartInfo processStartInfo = null;
			try
			{
				processStartInfo = GCE.A(path, string.Empty);
				FCE.A(processStartInfo, false);
				// The document is started with the "Open" verb and a normal window style, with an
				// empty argument string.
				ECE.A(processStartInfo, "Open");
				DCE.A(processStartInfo, global::System.Diagnostics.ProcessWindowStyle.Normal);
				CCE.A(processStartInfo);
			}
			catch (global::System.Exception ex)
			{
				QJ.D(ex, path, processStartInfo);
				throw;
			}
		}
	}
}
