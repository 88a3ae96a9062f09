/*
 * A mirror-options dialog for a canvas. Radio-styled checkboxes choose a mirroring mode, which is
 * kept in mirrorType, and each radio that becomes checked raises PreviewRequested. OK and the two
 * custom buttons raise ValueEntered, while Cancel raises Terminated. Initialize must run before
 * ShowForm, because ShowForm hands the form to the stored action receiver. The copy checkbox is
 * the only store behind MirrorWithACopy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Operation;
using Ixtador.Forms.Cad.Dialog;
namespace A
{
	internal class ZEK : Office2007Form, IMirrorDialog, ICanvasDialog
	{
		/// <summary>
		/// Holds the last chosen mode. It is set by the radios, the two custom buttons and the
		/// MirrorType setter.
		/// </summary>
		private MirroringType mirrorType;
		/// <summary>
		/// Assigned only in Initialize and stays null until then.
		/// </summary>
		private IActionReceiver actionReceiver;
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.Controls.GroupPanel styleGroupPanel;
		private DevComponents.DotNetBar.ButtonX okButton;
		private DevComponents.DotNetBar.ButtonX cancelButton;
		private DevComponents.DotNetBar.Controls.CheckBoxX copyCheckBox;
		private DevComponents.DotNetBar.Controls.CheckBoxX customDirectionRadio;
		private DevComponents.DotNetBar.Controls.CheckBoxX verticalOriginRadio;
		private DevComponents.DotNetBar.Controls.CheckBoxX customLineRadio;
		private DevComponents.DotNetBar.Controls.CheckBoxX verticalCentroidRadio;
		private DevComponents.DotNetBar.Controls.CheckBoxX horizontalCentroidRadio;
		private DevComponents.DotNetBar.Controls.CheckBoxX horizontalOriginRadio;
		private DevComponents.DotNetBar.ButtonX customDirectionButton;
		private DevComponents.DotNetBar.ButtonX customPointPicker;
		private GroupBox groupBox1;
		private DevComponents.DotNetBar.PanelEx panelEx1;
		public ZEK()
		{
			InitializeComponent();
			// Matches the designer default: verticalOriginRadio is checked before its
			// CheckedChanged handler is attached, so no event fires for that default.
			mirrorType = MirroringType.VerticalOrigin;
		}
		/// <summary>
		/// Leaves mirrorType as it is, so listeners read whichever mode was last chosen. The
		/// button's DialogResult.OK also closes the form after this handler when the form is shown
		/// modally.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if(ValueEntered != null)
			{
				ValueEntered(this, new EventArgs());
			}
		}
		private void cancelButton_Click(object sender, EventArgs e)
		{
			if(Terminated != null)
			{
				Terminated(this, new EventArgs());
			}
		}
		/// <summary>
		/// CheckedChanged fires both when a radio becomes checked and when it is cleared, so only
		/// the radio that becomes checked sets mirrorType and requests a preview.
		/// </summary>
		private void horizontalOriginRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!horizontalOriginRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.HorizontalOrigin;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		private void horizontalCentroidRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!horizontalCentroidRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.HorizontalCentroid;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		private void verticalCentroidRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!verticalCentroidRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.VerticalCentroid;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		private void customLineRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!customLineRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.CustomLine;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		private void verticalOriginRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!verticalOriginRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.VerticalOrigin;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		private void customDirectionRadio_CheckedChanged(object sender, EventArgs e)
		{
			if(!customDirectionRadio.Checked)
			{
				return;
			}
			mirrorType = MirroringType.CustomDirection;
			MirrorWithACopy = copyCheckBox.Checked;
			if(PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
		/// <summary>
		/// Commits CustomPoints straight away through ValueEntered, with no preview. This button
		/// has no DialogResult, so a modally shown form stays open.
		/// </summary>
		private void customPointPicker_Click(object sender, EventArgs e)
		{
			mirrorType = MirroringType.CustomPoints;
			MirrorWithACopy = copyCheckBox.Checked;
			if(ValueEntered != null)
			{
				ValueEntered(this, new EventArgs());
			}
		}
		/// <summary>
		/// Like customPointPicker_Click, but this button carries DialogResult.OK, so a modal form
		/// closes after ValueEntered.
		/// </summary>
		private void customDirectionButton_Click(object sender, EventArgs e)
		{
			mirrorType = MirroringType.CustomDirectionEntered;
			MirrorWithACopy = copyCheckBox.Checked;
			if(ValueEntered != null)
			{
				ValueEntered(this, new EventArgs());
			}
		}
		private void copyCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			MirrorWithACopy = copyCheckBox.Checked;
		}
		public event EventHandler PreviewRequested;
		public event EventHandler ValueEntered;
		public event EventHandler Terminated;
		public event EventHandler DialogClosed;
		/// <summary>
		/// The setter only stores the mode. It does not check a radio or request a preview.
		/// </summary>
		public MirroringType MirrorType
		{
			get
			{
				return mirrorType;
			}
			set
			{
				mirrorType = value;
			}
		}
		/// <summary>
		/// Has no backing field, so it always matches what the user sees in the checkbox.
		/// </summary>
		public bool MirrorWithACopy
		{
			get
			{
				return copyCheckBox.Checked;
			}
			set
			{
				copyCheckBox.Checked = value;
			}
		}
		/// <summary>
		/// If canRemoveSource is false, the checkbox is disabled and forced to checked. For
		/// example, Initialize(r, false) leaves MirrorWithACopy true, and the user cannot clear it.
		/// </summary>
		public void Initialize(IActionReceiver actReceiver, bool canRemoveSource)
		{
			actionReceiver = actReceiver;
			copyCheckBox.Enabled = canRemoveSource;
			if(!canRemoveSource)
			{
				copyCheckBox.Checked = true;
			}
		}
		/// <summary>
		/// Depends on Initialize having set actionReceiver; otherwise this call throws
		/// NullReferenceException.
		/// </summary>
		public void ShowForm()
		{
			actionReceiver.ShowDialog(this);
		}
		public void CloseForm()
		{
			// Focus goes to the owner form, when there is one, before this form closes.
			Form owner = base.Owner;
			if (owner != null)
			{
				owner.Focus();
			}
			Close();
		}
		/// <summary>
		/// Always Mirror, so code holding an ICanvasDialog can tell which kind of dialog it has.
		/// </summary>
		public CanvasDialogType DialogType
		{
			get
			{
				return CanvasDialogType.Mirror;
			}
		}
		public void HideForm()
		{
			Hide();
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the controls, with texts and layout taken from resources. Only copyCheckBox and
		/// verticalOriginRadio start checked. okButton is the AcceptButton (Enter) and cancelButton
		/// the CancelButton (Escape). The radios are CheckBoxX controls in RadioButton style,
		/// placed together in styleGroupPanel.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(A.ZEK));
			this.okButton = new DevComponents.DotNetBar.ButtonX();			this.cancelButton = new DevComponents.DotNetBar.ButtonX();			this.copyCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.horizontalOriginRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.horizontalCentroidRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.groupBox1 = new System.Windows.Forms.GroupBox();			this.customDirectionButton = new DevComponents.DotNetBar.ButtonX();			this.customDirectionRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.customPointPicker = new DevComponents.DotNetBar.ButtonX();			this.verticalOriginRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.verticalCentroidRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.customLineRadio = new DevComponents.DotNetBar.Controls.CheckBoxX();			this.styleGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();			this.panelEx1 = new DevComponents.DotNetBar.PanelEx();			this.styleGroupPanel.SuspendLayout();			this.panelEx1.SuspendLayout();			base.SuspendLayout();			this.okButton.AccessibleRole = AccessibleRole.PushButton;			this.okButton.BackColor = Color.Transparent;			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;			this.okButton.DialogResult = DialogResult.OK;			componentResourceManager.ApplyResources(this.okButton, "okButton");			this.okButton.Name = "okButton";			this.okButton.Click += new EventHandler(this.okButton_Click);			this.cancelButton.AccessibleRole = AccessibleRole.PushButton;			this.cancelButton.BackColor = Color.Transparent;			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;			this.cancelButton.DialogResult = DialogResult.Cancel;			componentResourceManager.ApplyResources(this.cancelButton, "cancelButton");			this.cancelButton.Name = "cancelButton";			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);			componentResourceManager.ApplyResources(this.copyCheckBox, "copyCheckBox");			this.copyCheckBox.Checked = true;			this.copyCheckBox.CheckState = CheckState.Checked;			this.copyCheckBox.CheckValue = "auk";			this.copyCheckBox.Name = "copyCheckBox";			this.copyCheckBox.CheckedChanged += new EventHandler(this.copyCheckBox_CheckedChanged);			componentResourceManager.ApplyResources(this.horizontalOriginRadio, "horizontalOriginRadio");			this.horizontalOriginRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.horizontalOriginRadio.Name = "horizontalOriginRadio";			this.horizontalOriginRadio.CheckedChanged += new EventHandler(this.horizontalOriginRadio_CheckedChanged);			componentResourceManager.ApplyResources(this.horizontalCentroidRadio, "horizontalCentroidRadio");			this.horizontalCentroidRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.horizontalCentroidRadio.Name = "horizontalCentroidRadio";			this.horizontalCentroidRadio.CheckedChanged += new EventHandler(this.horizontalCentroidRadio_CheckedChanged);			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");			this.groupBox1.Name = "groupBox1";			this.groupBox1.TabStop = false;			this.customDirectionButton.AccessibleRole = AccessibleRole.PushButton;			this.customDirectionButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;			this.customDirectionButton.DialogResult = DialogResult.OK;			componentResourceManager.ApplyResources(this.customDirectionButton, "customDirectionButton");			this.customDirectionButton.Name = "customDirectionButton";			this.customDirectionButton.Click += new EventHandler(this.customDirectionButton_Click);			componentResourceManager.ApplyResources(this.customDirectionRadio, "customDirectionRadio");			this.customDirectionRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.customDirectionRadio.Name = "customDirectionRadio";			this.customDirectionRadio.CheckedChanged += new EventHandler(this.customDirectionRadio_CheckedChanged);			this.customPointPicker.AccessibleRole = AccessibleRole.PushButton;			this.customPointPicker.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;			componentResourceManager.ApplyResources(this.customPointPicker, "customPointPicker");			this.customPointPicker.Name = "customPointPicker";			this.customPointPicker.Click += new EventHandler(this.customPointPicker_Click);			componentResourceManager.ApplyResources(this.verticalOriginRadio, "verticalOriginRadio");			this.verticalOriginRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.verticalOriginRadio.Checked = true;			this.verticalOriginRadio.CheckState = CheckState.Checked;			this.verticalOriginRadio.CheckValue = "auk";			this.verticalOriginRadio.Name = "verticalOriginRadio";			this.verticalOriginRadio.CheckedChanged += new EventHandler(this.verticalOriginRadio_CheckedChanged);			componentResourceManager.ApplyResources(this.verticalCentroidRadio, "verticalCentroidRadio");			this.verticalCentroidRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.verticalCentroidRadio.Name = "verticalCentroidRadio";			this.verticalCentroidRadio.CheckedChanged += new EventHandler(this.verticalCentroidRadio_CheckedChanged);			componentResourceManager.ApplyResources(this.customLineRadio, "customLineRadio");			this.customLineRadio.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;			this.customLineRadio.Name = "customLineRadio";			this.customLineRadio.CheckedChanged += new EventHandler(this.customLineRadio_CheckedChanged);			this.styleGroupPanel.BackColor = Color.Transparent;			this.styleGroupPanel.CanvasColor = SystemColors.Control;			this.styleGroupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;			this.styleGroupPanel.Controls.Add(this.horizontalOriginRadio);			this.styleGroupPanel.Controls.Add(this.verticalOriginRadio);			this.styleGroupPanel.Controls.Add(this.horizontalCentroidRadio);			this.styleGroupPanel.Controls.Add(this.customLineRadio);			this.styleGroupPanel.Controls.Add(this.groupBox1);			this.styleGroupPanel.Controls.Add(this.verticalCentroidRadio);			this.styleGroupPanel.Controls.Add(this.customDirectionButton);			this.styleGroupPanel.Controls.Add(this.customPointPicker);			this.styleGroupPanel.Controls.Add(this.copyCheckBox);			this.styleGroupPanel.Controls.Add(this.customDirectionRadio);			componentResourceManager.ApplyResources(this.styleGroupPanel, "styleGroupPanel");			this.styleGroupPanel.Name = "styleGroupPanel";			this.styleGroupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;			this.styleGroupPanel.Style.BackColorGradientAngle = 90;			this.styleGroupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;			this.styleGroupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;			this.styleGroupPanel.Style.BorderBottomWidth = 1;			this.styleGroupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;			this.styleGroupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;			this.styleGroupPanel.Style.BorderLeftWidth = 1;			this.styleGroupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;			this.styleGroupPanel.Style.BorderRightWidth = 1;			this.styleGroupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;			this.styleGroupPanel.Style.BorderTopWidth = 1;			this.styleGroupPanel.Style.CornerDiameter = 4;			this.styleGroupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;			this.styleGroupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;			this.styleGroupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;			this.styleGroupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;			this.panelEx1.CanvasColor = SystemColors.Control;			this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;			this.panelEx1.Controls.Add(this.okButton);			this.panelEx1.Controls.Add(this.cancelButton);			this.panelEx1.Controls.Add(this.styleGroupPanel);			componentResourceManager.ApplyResources(this.panelEx1, "panelEx1");			this.panelEx1.Name = "panelEx1";			this.panelEx1.Style.Alignment = StringAlignment.Center;			this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;			this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;			this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;			this.panelEx1.Style.GradientAngle = 90;			base.AcceptButton = this.okButton;			componentResourceManager.ApplyResources(this, "$this");			this.AutoScaleMode = AutoScaleMode.Font;			base.CancelButton = this.cancelButton;			base.ControlBox = false;			base.Controls.Add(this.panelEx1);			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;			this.MaximizeBox = false;			this.MinimizeBox = false;			base.Name = "MirrorForm";			this.ShowIcon = false;			this.ShowInTaskbar = false;			this.styleGroupPanel.ResumeLayout(false);			this.styleGroupPanel.PerformLayout();			this.panelEx1.ResumeLayout(false);			base.ResumeLayout(false);
		}
	}
}
