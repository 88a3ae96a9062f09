/*
 * Collects a tolerance for simplifying polylines and a segment brush choice, and reports them only
 * through events. Initialize must run before ShowForm, because it stores the action receiver that
 * ShowForm uses and sets the tolerance default and range from the environment. Each valid edit
 * that changes the value updates the stored tolerance and raises PreviewRequested. OK validates
 * the value again before raising ValuesEntered, and Cancel raises Terminated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;

namespace Ixtador.Forms.Cad.Dialog
{
	public class SimplifyPolylinesToleranceDialog : Form, ISimplifyPolylinesDialog, ICanvasDialog
	{
		private float tolerance;

		private IActionReceiver actReceiver;

		private IContainer components;

		private Label toleranceLabel;

		private NumericTextBox toleranceValueTextBox;

		private Button cancelButton;

		private Button okButton;

		private GroupBox brushGroupBox;

		private RadioButton segmentAddRadioButton;

		private RadioButton segmentRemoveRadioButton;

		public SimplifyPolylinesToleranceDialog()
		{
			this.InitializeComponent();
		}

		public float SimplifyTolerance
		{
			get
			{
				return this.tolerance;
			}
			set
			{
				this.tolerance = value;
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (NumericTextBox.ValidateTextBoxes(new NumericTextBox[]
			{
				this.toleranceValueTextBox
			}))
			{
				this.tolerance = this.toleranceValueTextBox.Value;
				this.DialogResult = DialogResult.OK;
				if (this.ValuesEntered != null)
				{
					this.ValuesEntered(this, EventArgs.Empty);
					return;
				}
			}
			else
			{
				// Clearing DialogResult keeps the dialog open on invalid input, because the OK
				// button would otherwise close it with OK.
				this.DialogResult = DialogResult.None;
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.okButton.DialogResult = DialogResult.Cancel;
			this.DialogResult = DialogResult.Cancel;
			if (this.Terminated != null)
			{
				this.Terminated(this, EventArgs.Empty);
			}
		}

		private void handleToleranceValueTextBoxSIValueChanged(object sender, EventArgs e)
		{
			// The inequality check means that a text change which leaves the parsed value the same
			// does not request a preview.
			if (NumericTextBox.ValidateTextBoxes(new NumericTextBox[]
			{
				this.toleranceValueTextBox
			}) && this.tolerance != this.toleranceValueTextBox.Value)
			{
				this.tolerance = this.toleranceValueTextBox.Value;
				if (this.PreviewRequested != null)
				{
					this.PreviewRequested(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// CheckedChanged fires when this button becomes either checked or unchecked, so this event
		/// is raised in both cases.
		/// </summary>
		private void SegmentAddButton_CheckedChanged(object sender, EventArgs e)
		{
			if (this.SegmentAddBrushSelected != null)
			{
				this.SegmentAddBrushSelected(this, EventArgs.Empty);
			}
		}

		private void SegmentRemoveButton_CheckedChanged(object sender, EventArgs e)
		{
			if (this.SegmentRemoveBrushSelected != null)
			{
				this.SegmentRemoveBrushSelected(this, EventArgs.Empty);
			}
		}

		public event EventHandler ValuesEntered;

		public event EventHandler Terminated;

		public event EventHandler PreviewRequested;

		public event EventHandler SegmentRemoveBrushSelected;

		public event EventHandler SegmentAddBrushSelected;

		public event EventHandler DialogClosed;

		public void Initialize(IActionReceiver actReceiver)
		{
			this.SetUnits(actReceiver);
			this.actReceiver = actReceiver;
		}

		private void SetUnits(IActionReceiver actRcvr)
		{
			// The default tolerance is one thousandth of the environment length, for example 1
			// when that length is 1000. Each value is turned into invariant-culture text and
			// parsed back before the box gets it.
			float minValue = actRcvr.Environment.OnscreenValueBoxesMaxValue / 1000f;
			this.toleranceValueTextBox.Value = float.Parse(minValue.ToString("", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			// Keeping the field in step with the box lets SimplifyTolerance return the default
			// when the user never edits the value.
			this.tolerance = this.toleranceValueTextBox.Value;
			// Derived from the same length as the default: the lower bound is 1/200 of the
			// default and the upper bound is 100 times it. For a length of 1000 that gives
			// a default of 1, a range of 0.005 to 100.
			minValue = actRcvr.Environment.OnscreenValueBoxesMaxValue / 200000f;
			this.toleranceValueTextBox.Minimum = float.Parse(minValue.ToString("", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			minValue = actRcvr.Environment.OnscreenValueBoxesMaxValue / 10f;
			this.toleranceValueTextBox.Maximum = float.Parse(minValue.ToString("", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		public void ShowForm()
		{
			// Initialize must have run first, or actReceiver is still null here.
			this.actReceiver.ShowDialog(this);
		}

		public void CloseForm()
		{
			this.Close();
		}

		public void HideForm()
		{
			this.Hide();
		}

		public CanvasDialogType DialogType
		{
			get
			{
				return CanvasDialogType.SimplifyPolylinesTolerance;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// These designer values, a default of 0.001 and a range of 0 to 10000, are replaced once
		/// Initialize calls SetUnits. Segment removal starts out checked.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SimplifyPolylinesToleranceDialog));
			this.toleranceLabel = new Label();
			this.cancelButton = new Button();
			this.okButton = new Button();
			this.brushGroupBox = new GroupBox();
			this.segmentRemoveRadioButton = new RadioButton();
			this.segmentAddRadioButton = new RadioButton();
			this.toleranceValueTextBox = new NumericTextBox();
			this.brushGroupBox.SuspendLayout();
			this.SuspendLayout();
			resources.ApplyResources(this.toleranceLabel, "toleranceLabel");
			this.toleranceLabel.Name = "toleranceLabel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			this.okButton.DialogResult = DialogResult.OK;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.brushGroupBox.Controls.Add(this.segmentRemoveRadioButton);
			this.brushGroupBox.Controls.Add(this.segmentAddRadioButton);
			this.brushGroupBox.Controls.Add(this.toleranceValueTextBox);
			this.brushGroupBox.Controls.Add(this.toleranceLabel);
			resources.ApplyResources(this.brushGroupBox, "brushGroupBox");
			this.brushGroupBox.Name = "brushGroupBox";
			this.brushGroupBox.TabStop = false;
			resources.ApplyResources(this.segmentRemoveRadioButton, "segmentRemoveRadioButton");
			this.segmentRemoveRadioButton.Checked = true;
			this.segmentRemoveRadioButton.Name = "segmentRemoveRadioButton";
			this.segmentRemoveRadioButton.TabStop = true;
			this.segmentRemoveRadioButton.UseVisualStyleBackColor = true;
			this.segmentRemoveRadioButton.CheckedChanged += new EventHandler(this.SegmentRemoveButton_CheckedChanged);
			resources.ApplyResources(this.segmentAddRadioButton, "segmentAddRadioButton");
			this.segmentAddRadioButton.Name = "segmentAddRadioButton";
			this.segmentAddRadioButton.UseVisualStyleBackColor = true;
			this.segmentAddRadioButton.CheckedChanged += new EventHandler(this.SegmentAddButton_CheckedChanged);
			this.toleranceValueTextBox.AllowEmptyText = false;
			this.toleranceValueTextBox.NegativeNotAllowed = false;
			this.toleranceValueTextBox.BackColor = SystemColors.Window;
			this.toleranceValueTextBox.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.toleranceValueTextBox, "toleranceValueTextBox");
			this.toleranceValueTextBox.Maximum = 10000f;
			this.toleranceValueTextBox.Minimum = 0f;
			this.toleranceValueTextBox.Name = "toleranceValueTextBox";
			this.toleranceValueTextBox.ShowErrorMessageAtTextChange = true;
			this.toleranceValueTextBox.TextBoxBackgroundColor = SystemColors.Window;
			this.toleranceValueTextBox.Value = 0.001f;
			this.toleranceValueTextBox.ShowErrorMessageAtTextChange = true;
			this.toleranceValueTextBox.TextChanged += new EventHandler(this.handleToleranceValueTextBoxSIValueChanged);
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ControlBox = false;
			this.Controls.Add(this.brushGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SimplifyPolylinesToleranceDialog";
			this.ShowInTaskbar = false;
			this.brushGroupBox.ResumeLayout(false);
			this.brushGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
