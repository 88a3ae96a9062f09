/*
 * Collects a beam width and a corner-intersection flag for overlap removal and hands them to a
 * listener through events. Editing the width or toggling the check box refreshes the cached values
 * and raises PreviewRequested. OK validates, locks the inputs, caches again and raises
 * ValuesEntered, while Cancel raises Terminated. Listeners read BeamWidth and
 * RemoveCornerIntersection, which return the cached fields rather than live control values.
 * Initialize must run before ShowForm, which uses the receiver that Initialize stores.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;

namespace A;

internal sealed class OverlapRemovalDialog : Office2007Form, IOverlapRemoving, ICanvasDialog
{
	/// <summary>
	/// Holds the last accepted width so the getter does not depend on the text box's current,
	/// possibly invalid, text.
	/// </summary>
	private float beamWidth;

	private bool removeCornerIntersection;

	private IActionReceiver actionReceiver;

	private System.ComponentModel.IContainer components;

	private GroupPanel groupPanelControls;

	private ButtonX buttonOk;

	private ButtonX buttonCancel;

	private LabelX labelBeamWidth;

	private NumericTextBox textBoxBeamWidth;

	private CheckBoxX checkBoxRemoveCornerIntersection;

	private ProgressBarX progressBar;

	private PanelEx panelMain;

	public OverlapRemovalDialog()
	{
		InitializeComponent();
		// Seeds the cache from the designer defaults (width 0, box checked), so the getters have
		// values before any event fires.
		beamWidth = (float)textBoxBeamWidth.TextBoxValue;
		removeCornerIntersection = checkBoxRemoveCornerIntersection.Checked;
		textBoxBeamWidth.ControlToFocusOnLeave = checkBoxRemoveCornerIntersection;
		textBoxBeamWidth.TextFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		if (!NumericTextBox.ValidateTextBoxesAndShowError(textBoxBeamWidth))
		{
			// None keeps the form open despite the button's own OK result, letting the user
			// correct the entry.
			DialogResult = DialogResult.None;
			return;
		}
		DialogResult = DialogResult.OK;
		// Inputs are disabled before ValuesEntered fires, so they stay frozen while the listener
		// works.
		buttonOk.Enabled = false;
		buttonCancel.Enabled = false;
		checkBoxRemoveCornerIntersection.Enabled = false;
		groupPanelControls.Enabled = false;
		beamWidth = (float)textBoxBeamWidth.TextBoxValue;
		removeCornerIntersection = checkBoxRemoveCornerIntersection.Checked;
		if (ValuesEntered != null)
		{
			ValuesEntered.Invoke(this, new EventArgs());
		}
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		if (Terminated != null)
		{
			Terminated(this, new EventArgs());
		}
	}

	private void BeamWidthTextBox_TextChanged(object sender, EventArgs e)
	{
		// Invalid text raises no preview, and the cached values keep their last valid state.
		if (NumericTextBox.ValidateTextBoxesAndShowError(textBoxBeamWidth))
		{
			beamWidth = (float)textBoxBeamWidth.TextBoxValue;
			removeCornerIntersection = checkBoxRemoveCornerIntersection.Checked;
			if (PreviewRequested != null)
			{
				PreviewRequested(this, new EventArgs());
			}
		}
	}

	private void RemoveCornerCheckBox_CheckedChanged(object sender, EventArgs e)
	{
		// Unlike the text handler, this path does not validate the width before reading it.
		beamWidth = (float)textBoxBeamWidth.TextBoxValue;
		removeCornerIntersection = checkBoxRemoveCornerIntersection.Checked;
		if (PreviewRequested != null)
		{
			PreviewRequested(this, new EventArgs());
		}
	}

	private void ApplyLimits(IActionReceiver receiver)
	{
		// Replaces the designer limits (0.001 to 0.1) with 0.001 inch expressed in document units
		// and an environment maximum.
		textBoxBeamWidth.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, receiver.Document.Units, 0.001F);
		textBoxBeamWidth.MaximumAllowed = receiver.Environment.OnscreenValueBoxesMaxValue;
	}

	public void Initialize(IActionReceiver actReceiver)
	{
		ApplyLimits(actReceiver);
		actionReceiver = actReceiver;
	}

	public void ShowForm()
	{
		actionReceiver.ShowDialog(this);
	}

	public void CloseForm()
	{
		// Focusing the owner first hands focus back to it once this form closes.
		Form owner = Owner;
		if (owner != null)
		{
			owner.Focus();
		}
		Close();
	}

	public void ShowProgressBar()
	{
		progressBar.ProgressType = eProgressItemType.Marquee;
	}

	public void StopProgressBarZeroProgress()
	{
		progressBar.ProgressType = eProgressItemType.Standard;
		progressBar.Value = progressBar.Minimum;
	}

	public void StopProgressBarHundredPercentProgress()
	{
		progressBar.ProgressType = eProgressItemType.Standard;
		progressBar.Value = progressBar.Maximum;
	}

	public event EventHandler ValuesEntered;

	public event EventHandler PreviewRequested;

	public event EventHandler Terminated;

	public event EventHandler DialogClosed;

	/// <summary>
	/// The accessors discard handlers, so subscribing to Abort has no effect.
	/// </summary>
	event EventHandler IOverlapRemoving.Abort
	{
		add
		{
		}
		remove
		{
		}
	}

	public CanvasDialogType DialogType => CanvasDialogType.OverlapRemoving;

	public float BeamWidth => beamWidth;

	public bool RemoveCornerIntersection => removeCornerIntersection;

	public void HideForm()
	{
		Hide();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(OverlapRemovalDialog));
		this.buttonOk = new DevComponents.DotNetBar.ButtonX();
		this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
		this.labelBeamWidth = new DevComponents.DotNetBar.LabelX();
		this.checkBoxRemoveCornerIntersection = new DevComponents.DotNetBar.Controls.CheckBoxX();
		this.textBoxBeamWidth = new Ixtador.Forms.NumericTextBox();
		this.progressBar = new DevComponents.DotNetBar.Controls.ProgressBarX();
		this.groupPanelControls = new DevComponents.DotNetBar.Controls.GroupPanel();
		this.panelMain = new DevComponents.DotNetBar.PanelEx();
		((System.Windows.Forms.Control)this.groupPanelControls).SuspendLayout();
		((System.Windows.Forms.Control)this.panelMain).SuspendLayout();
		((System.Windows.Forms.Control)this).SuspendLayout();
		((System.Windows.Forms.Control)this.buttonOk).AccessibleRole = AccessibleRole.Border;
		((System.Windows.Forms.Control)this.buttonOk).BackColor = System.Drawing.Color.Transparent;
		this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
		this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		componentResourceManager.ApplyResources(this.buttonOk, "ovrlapRemovingDialogIOk");
		((System.Windows.Forms.Control)this.buttonOk).Name = "ovrlapRemovingDialogIOk";
		((Control)this.buttonOk).Click += OkButton_Click;
		((System.Windows.Forms.Control)this.buttonCancel).AccessibleRole = AccessibleRole.Border;
		((System.Windows.Forms.Control)this.buttonCancel).BackColor = System.Drawing.Color.Transparent;
		this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.No;
		componentResourceManager.ApplyResources(this.buttonCancel, "ovrlpRemovingDialogICancel");
		((System.Windows.Forms.Control)this.buttonCancel).Name = "ovrlpRemovingDialogICancel";
		((Control)this.buttonCancel).Click += CancelButton_Click;
		componentResourceManager.ApplyResources(this.labelBeamWidth, "opvlavDialogLabelBeamWidth");
		((System.Windows.Forms.Control)this.labelBeamWidth).Name = "opvlavDialogLabelBeamWidth";
		componentResourceManager.ApplyResources(this.checkBoxRemoveCornerIntersection, "opvlavDialogCheckBoxRemoveCornerIntersection");
		this.checkBoxRemoveCornerIntersection.Checked = true;
		this.checkBoxRemoveCornerIntersection.CheckState = System.Windows.Forms.CheckState.Checked;
		this.checkBoxRemoveCornerIntersection.CheckValue = "Y";
		((System.Windows.Forms.Control)this.checkBoxRemoveCornerIntersection).Name = "opvlavDialogCheckBoxRemoveCornerIntersection";
		this.checkBoxRemoveCornerIntersection.CheckedChanged += RemoveCornerCheckBox_CheckedChanged;
		this.textBoxBeamWidth.AllowEmptyText = true;
		this.textBoxBeamWidth.AllowEqualToMaximumLimit = true;
		this.textBoxBeamWidth.AllowEqualToMinimumLimit = true;
		this.textBoxBeamWidth.AllowIntegersOnly = false;
		((System.Windows.Forms.Control)this.textBoxBeamWidth).BackColor = System.Drawing.SystemColors.Window;
		((System.Windows.Forms.TextBoxBase)this.textBoxBeamWidth).BorderStyle = BorderStyle.FixedSingle;
		this.textBoxBeamWidth.ErrorMessageShowingDelay = 10;
		componentResourceManager.ApplyResources(this.textBoxBeamWidth, "opvlavDialogTextboxBeamWidth");
		this.textBoxBeamWidth.MaximumAllowed = 0.10000000149011612F;
		this.textBoxBeamWidth.MinimumAllowed = 0.0010000000474974513F;
		((System.Windows.Forms.Control)this.textBoxBeamWidth).Name = "opvlavDialogTextboxBeamWidth";
		this.textBoxBeamWidth.NegativeNotAllowed = false;
		this.textBoxBeamWidth.ShowErrorMessageAtTextChange = true;
		this.textBoxBeamWidth.ShowScientificNotations = false;
		this.textBoxBeamWidth.ShowWatermarkText = false;
		this.textBoxBeamWidth.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
		this.textBoxBeamWidth.TextBoxValue = 0.0F;
		this.textBoxBeamWidth.TextFormat = "0.000";
		this.textBoxBeamWidth.Tooltip = "";
		this.textBoxBeamWidth.UseDefaultTabOrder = false;
		this.textBoxBeamWidth.WatermarkText = "";
		this.textBoxBeamWidth.ZeroNotAllowed = false;
		((Control)this.textBoxBeamWidth).TextChanged += BeamWidthTextBox_TextChanged;
		((System.Windows.Forms.Control)this.progressBar).BackColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)this.progressBar).ForeColor = System.Drawing.SystemColors.ControlText;
		componentResourceManager.ApplyResources(this.progressBar, "opvlavDialogProgressbarMarquee");
		((System.Windows.Forms.Control)this.progressBar).Name = "opvlavDialogProgressbarMarquee";
		((System.Windows.Forms.Control)this.groupPanelControls).BackColor = System.Drawing.Color.Transparent;
		this.groupPanelControls.CanvasColor = System.Drawing.SystemColors.Control;
		this.groupPanelControls.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
		((System.Windows.Forms.Control)this.groupPanelControls).Controls.Add(this.checkBoxRemoveCornerIntersection);
		((System.Windows.Forms.Control)this.groupPanelControls).Controls.Add(this.labelBeamWidth);
		((System.Windows.Forms.Control)this.groupPanelControls).Controls.Add(this.textBoxBeamWidth);
		componentResourceManager.ApplyResources(this.groupPanelControls, "opvlavDialogGroupPanelControls");
		((System.Windows.Forms.Control)this.groupPanelControls).Name = "opvlavDialogGroupPanelControls";
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BackColorGradientAngle = 90;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.None;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderBottomWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBorder;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.None;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderLeftWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.None;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderRightWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.None;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.BorderTopWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.CornerDiameter = 4;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
		((DevComponents.DotNetBar.PanelControl)this.groupPanelControls).Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
		this.panelMain.CanvasColor = System.Drawing.SystemColors.Control;
		this.panelMain.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
		((System.Windows.Forms.Control)this.panelMain).Controls.Add(this.buttonCancel);
		((System.Windows.Forms.Control)this.panelMain).Controls.Add(this.buttonOk);
		((System.Windows.Forms.Control)this.panelMain).Controls.Add(this.progressBar);
		((System.Windows.Forms.Control)this.panelMain).Controls.Add(this.groupPanelControls);
		componentResourceManager.ApplyResources(this.panelMain, "panelEx2");
		((System.Windows.Forms.Control)this.panelMain).Name = "panelEx2";
		this.panelMain.Style.Alignment = System.Drawing.StringAlignment.Center;
		this.panelMain.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
		this.panelMain.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
		this.panelMain.Style.Border = DevComponents.DotNetBar.eBorderType.None;
		this.panelMain.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBorder;
		this.panelMain.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
		this.panelMain.Style.GradientAngle = 90;
		((Form)this).AcceptButton = this.buttonOk;
		componentResourceManager.ApplyResources(this, "$this");
		((System.Windows.Forms.ContainerControl)this).AutoScaleMode = AutoScaleMode.Font;
		((Form)this).CancelButton = this.buttonCancel;
		((Form)this).ControlBox = false;
		((System.Windows.Forms.Control)this).Controls.Add(this.panelMain);
		((Form)this).FormBorderStyle = FormBorderStyle.FixedDialog;
		((Form)this).MaximizeBox = false;
		((Form)this).MinimizeBox = false;
		((System.Windows.Forms.Control)this).Name = "AddBantsDialog";
		((Form)this).ShowIcon = false;
		((Form)this).ShowInTaskbar = false;
		((System.Windows.Forms.Control)this.groupPanelControls).ResumeLayout(false);
		((System.Windows.Forms.Control)this.groupPanelControls).PerformLayout();
		((System.Windows.Forms.Control)this.panelMain).ResumeLayout(false);
		((System.Windows.Forms.Control)this).ResumeLayout(false);
	}
}
