/*
 * A modal dialog that asks whether to move an Item alone or with its Sub-Items, and reports the
 * answer through LiftItem. The constructor copies its argument into both the liftItem field and
 * the checkbox. The OK handler copies the checkbox back into the field, and the Cancel handler
 * does not, so a cancelled dialog still reports the initial value. Every method passes any
 * exception to QPK and then rethrows it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using A;

namespace ScanMasterDesigner.Designer3.Editors
{
	/// <summary>
	/// A dialog box that lets the user move an Item either including all Sub-Items ("move subtree"), or without them ("lift Item").
	/// </summary>
	internal class LiftItemDialog : Office2007Form
	{
		private CheckBoxX liftItemCheckBox;
		private ButtonX okButton; // OK button
		private ButtonX cancelButton; // Cancel button
		private PanelEx panel;
		private IContainer components;
		/// <summary>
		/// Backing value for LiftItem; written only by the constructor and the OK handler.
		/// </summary>
		private bool liftItem;

		/// <summary>
		/// Create a new dialog with the given initial state of the "lift Item" checkbox.
		/// </summary>
		/// <param name="liftItem">Whether the "lift Item" checkbox starts out checked</param>
		public LiftItemDialog(bool liftItem)
		{
			InitializeComponent();
			this.liftItem = liftItem;
			// Runs after InitializeComponent, which sets its own Checked value, so the caller's
			// value is the one shown.
			this.liftItemCheckBox.Checked = liftItem;
		}


		/// <summary>
		/// Get the value of the "lift Item" checkbox, which indicates whether the Item shall be lifted or the whole subtree shall be moved.
		/// </summary>
		public bool LiftItem
		{
			get
			{
				try
				{
					return this.liftItem;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.liftItem = this.liftItemCheckBox.Checked;
				base.DialogResult = (DialogResult)ROK.A(119202);
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				base.DialogResult = (DialogResult)ROK.A(119206);
			}
			catch (Exception ex)
			{
				QPK.B(ex, this, sender, e);
				throw;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"/>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
				// base.Dispose runs whether or not disposing is true, while components is released
				// only when disposing is true.
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, disposing);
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
				System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiftItemDialog));
				this.cancelButton = new DevComponents.DotNetBar.ButtonX();
				this.okButton = new DevComponents.DotNetBar.ButtonX();
				this.liftItemCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
				this.panel = new DevComponents.DotNetBar.PanelEx();
				this.panel.SuspendLayout();
				base.SuspendLayout();
				this.cancelButton.AccessibleDescription = null;
				this.cancelButton.AccessibleName = null;
				this.cancelButton.AccessibleRole = (AccessibleRole)ROK.A(119210);
				resources.ApplyResources(this.cancelButton, "m_CancelButton");
				this.cancelButton.BackColor = Color.Transparent;
				this.cancelButton.ColorTable = (eButtonColor)ROK.A(119214);
				this.cancelButton.CommandParameter = null;
				this.cancelButton.DialogResult = (DialogResult)ROK.A(119218);
				this.cancelButton.Font = null;
				this.cancelButton.Name = "m_CancelButton";
				this.cancelButton.Click += new EventHandler(CancelButton_Click);
				this.okButton.AccessibleDescription = null;
				this.okButton.AccessibleName = null;
				this.okButton.AccessibleRole = (AccessibleRole)ROK.A(119222);
				resources.ApplyResources(this.okButton, "m_OkButton");
				this.okButton.BackColor = Color.Transparent;
				this.okButton.ColorTable = (eButtonColor)ROK.A(119226);
				this.okButton.CommandParameter = null;
				this.okButton.DialogResult = (DialogResult)ROK.A(119230);
				this.okButton.Font = null;
				this.okButton.Name = "m_OkButton";
				this.okButton.Click += new EventHandler(OkButton_Click);
				this.liftItemCheckBox.AccessibleDescription = null;
				this.liftItemCheckBox.AccessibleName = null;
				resources.ApplyResources(this.liftItemCheckBox, "m_LiftItemCheckbox");
				this.liftItemCheckBox.BackColor = Color.Transparent;
				this.liftItemCheckBox.BackgroundImage = null;
				this.liftItemCheckBox.Checked = ROK.A(119234) != 0;
				this.liftItemCheckBox.CheckState = (CheckState)ROK.A(119238);
				this.liftItemCheckBox.CheckValue = "Y";
				this.liftItemCheckBox.CommandParameter = null;
				this.liftItemCheckBox.Font = null;
				this.liftItemCheckBox.Name = "m_LiftItemCheckbox";
				this.panel.AccessibleDescription = null;
				this.panel.AccessibleName = null;
				resources.ApplyResources(this.panel, "m_Panel");
				this.panel.CanvasColor = SystemColors.Control;
				this.panel.ColorSchemeStyle = (eDotNetBarStyle)ROK.A(119242);
				this.panel.Controls.Add(this.liftItemCheckBox);
				this.panel.Controls.Add(this.cancelButton);
				this.panel.Controls.Add(this.okButton);
				this.panel.Font = null;
				this.panel.Name = "m_Panel";
				this.panel.Style.Alignment = (StringAlignment)ROK.A(119246);
				this.panel.Style.BackColor1.ColorSchemePart = (eColorSchemePart)ROK.A(119250);
				this.panel.Style.BackColor2.ColorSchemePart = (eColorSchemePart)ROK.A(119254);
				this.panel.Style.Border = (eBorderType)ROK.A(119258);
				this.panel.Style.BorderColor.ColorSchemePart = (eColorSchemePart)ROK.A(119262);
				this.panel.Style.ForeColor.ColorSchemePart = (eColorSchemePart)ROK.A(119266);
				this.panel.Style.GradientAngle = ROK.A(119270);
				base.AcceptButton = this.okButton;
				base.AccessibleDescription = null;
				base.AccessibleName = null;
				resources.ApplyResources(this, "$this");
				base.AutoScaleMode = (AutoScaleMode)ROK.A(119274);
				base.BackgroundImage = null;
				base.CancelButton = this.cancelButton;
				base.ControlBox = ROK.A(119278) != 0;
				base.Controls.Add(this.panel);
				base.FormBorderStyle = (FormBorderStyle)ROK.A(119282);
				base.Icon = null;
				base.MaximizeBox = ROK.A(119286) != 0;
				base.MinimizeBox = ROK.A(119290) != 0;
				base.Name = "Office2007Form";
				base.ShowIcon = ROK.A(119294) != 0;
				base.ShowInTaskbar = ROK.A(119298) != 0;
				this.panel.ResumeLayout(ROK.A(119302) != 0);
				this.panel.PerformLayout();
				base.ResumeLayout(ROK.A(119306) != 0);
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
	}
}
