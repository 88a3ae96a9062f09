/*
 * Runs the dialog that edits spiral parameters by reading from and writing back to one shared
 * SpiralSettings object. InitializeDialog must run first: it stores the document's units, the
 * editing flag and the settings reference, scales limits by a unit factor, and fills the controls
 * while m_isLoading keeps the change handlers idle. After that, any change in a control shows
 * Apply and hides OK, so new values must pass CheckData through Apply before the user can accept.
 * On success, Apply copies the control values into the same instance that the SpiralSettings
 * property returns.
 */
#define TRACE
using Ixtador.Framework.Shapes;
using System;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Forms;

using ClientLanguages = Ixtador.Framework.Language.Languages;

namespace Ixtador.Forms.Cad.Dialog
{
    public partial class SpiralEditingDialog : Form, ICanvasDialog
    {
        /// <summary>
        /// Units of the document, taken from the action receiver; every limit conversion passes
        /// them to Unit.ConvertToUnits.
        /// </summary>
        private Unit m_drawingSettings;
        /// <summary>
        /// The caller's object itself, not a copy: InitializeDialog scaling and Apply both change
        /// it in place, so Cancel does not undo anything already written.
        /// </summary>
        private SpiralSettings m_tmpConfigs = null;

        /// <summary>
        /// True only while InitializeDialog fills the controls; the handlers check it so values set
        /// by code do not swap Apply and OK.
        /// </summary>
        private bool m_isLoading = false;
        /// <summary>
        /// In editing mode initial amplitude and arc are shown and saved; otherwise checks compare
        /// against the stored AmplitudeInner.
        /// </summary>
        private bool m_isEditingDialog = false;
        /// <summary>
        /// Cap for the initial amplitude, multiplied by the value Unit.ConvertToUnits gives for
        /// 1000 from millimeters to document units; with factor f the cap is 10·f, matching the
        /// scaled box maximum.
        /// </summary>
        private const float MaxMeters = 10f;
        public SpiralEditingDialog()
        {
            InitializeComponent();
        }

        #region Private Methods

        /// <summary>
        /// CheckData returns true when a check failed, so the first branch is the error path; OK is
        /// hidden there, so invalid values cannot be accepted.
        /// </summary>
        private void Apply_Button_Click(object sender, EventArgs e)
        {
            string error;

            if (CheckData(out error))
            {

                // Right-to-left languages get a right-aligned, right-to-left message box; 0 means
                // no extra options.
                MessageBoxOptions option = ClientLanguages.Instance.CurrentLanguage.IsRightToLeft ?
                    MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                DialogResult dlgResult = MessageBox.Show(error, ApplicationInformation.ApplicationName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1, option);

                Accept_Button.Visible = false;
            }
            else
            {
                // Only reached when all checks passed; values go straight into the shared settings
                // object.
                m_tmpConfigs.AmplitudeOuter = Amplitude_End_Numeric_TextBox.Value;
                m_tmpConfigs.BankingMax = Banking_Max_Numeric_TextBox.Value;
                // Outside editing mode these boxes are hidden, so the stored inner amplitude and
                // arc stay as they were.
                if (m_isEditingDialog)
                {
                    m_tmpConfigs.AmplitudeInner = Amplitude_Start_Numeric_TextBox.Value;
                    m_tmpConfigs.RotationArc = Arc_Numeric_TextBox.Value;
                }
                // The float values are truncated to int; both boxes accept integers only.
                m_tmpConfigs.NodesPerLap = (int)Control_Points_Lap_Numeric_TextBox.Value;
                m_tmpConfigs.ControlStepsBetweenPoints = (int)Control_Steps_Between_Points_Numeric_TextBox.Value;
                //Spirale
                m_tmpConfigs.DrawControlLines = Control_points_Lines_Check_Box.Checked;
                m_tmpConfigs.ConstantInsertPoint = Insert_Point_Constant_Check_Box.Checked;
                m_tmpConfigs.PreviewShape = Prewiew_Check_Box.Checked;

                // OK returns only after a successful apply, and Apply hides until the next change.
                Accept_Button.Visible = true;
                Apply_Button.Visible = false;
            }
        }

        /// <summary>
        /// Runs every check instead of stopping at the first; each failure overwrites errorString,
        /// so if both the per-lap count and the steps are invalid only the steps message is
        /// returned.
        /// </summary>
        private bool CheckData(out string error)
        {
            bool failedConditions = false;
            string errorString = string.Empty;


            // The final amplitude must be above zero and strictly below the initial amplitude: in
            // editing mode the initial amplitude box's current value, which Apply saves with it,
            // otherwise the stored AmplitudeInner.
            if (string.IsNullOrEmpty(Amplitude_End_Numeric_TextBox.Text) || (Amplitude_End_Numeric_TextBox.Value <= 0 || Amplitude_End_Numeric_TextBox.Value >= (m_isEditingDialog ? Amplitude_Start_Numeric_TextBox.Value : m_tmpConfigs.AmplitudeInner)))
            {
                failedConditions = true;
                errorString = "Invalid final amplitude.";
            }

            // Empty or negative banking fails; otherwise it may equal but not exceed the initial
            // amplitude here.
            if (string.IsNullOrEmpty(Banking_Max_Numeric_TextBox.Text)
                || Banking_Max_Numeric_TextBox.Value < 0)
            {
                failedConditions = true;
                errorString = "Invalid maximum banking, the maximum value is: " + (MaxMeters * Unit.ConvertToUnits(Unit.Millimeters, this.m_drawingSettings, 1000f)).ToString();
            }
            else
            {
                if (m_isEditingDialog)
                {
                    if (Banking_Max_Numeric_TextBox.Value > Amplitude_Start_Numeric_TextBox.Value)
                    {
                        failedConditions = true;
                        errorString = "The maximum banking can not be greater than the initial amplitude.";
                    }
                }
                else
                {
                    if (Banking_Max_Numeric_TextBox.Value > m_tmpConfigs.AmplitudeInner)
                    {
                        failedConditions = true;
                        errorString = "The maximum banking can not be greater than the initial amplitude.";
                    }
                }
            }

            //Spirale
            if (string.IsNullOrEmpty(Control_Points_Lap_Numeric_TextBox.Text) || (Control_Points_Lap_Numeric_TextBox.Value < 0 || Control_Points_Lap_Numeric_TextBox.Value > 1000))
            {
                // Values from 0 to 1000 inclusive pass, which is wider than the box's 999 maximum.
                failedConditions = true;
                errorString = "Invalid number of control points per lap.";
            }

            if (string.IsNullOrEmpty(Control_Steps_Between_Points_Numeric_TextBox.Text) || (Control_Steps_Between_Points_Numeric_TextBox.Value < 0 || Control_Steps_Between_Points_Numeric_TextBox.Value > 1000))
            {
                failedConditions = true;
                errorString = "Invalid number of steps between control points.";
            }

            // Initial amplitude must be above zero and at most the scaled MaxMeters, and strictly
            // above banking: banking 2 with initial amplitude 2 passes the earlier check but fails
            // here.
            if (m_isEditingDialog)
            {
                if (string.IsNullOrEmpty(Amplitude_Start_Numeric_TextBox.Text) || (Amplitude_Start_Numeric_TextBox.Value <= 0 || Amplitude_Start_Numeric_TextBox.Value > MaxMeters * Unit.ConvertToUnits(Unit.Millimeters, this.m_drawingSettings, 1000f)))
                {
                    failedConditions = true;
                    errorString = "Invalid initial amplitude, the maximum value is: " + (MaxMeters * Unit.ConvertToUnits(Unit.Millimeters, this.m_drawingSettings, 1000f)).ToString();
                }
                else if (Amplitude_Start_Numeric_TextBox.Value <= Banking_Max_Numeric_TextBox.Value)
                {
                    failedConditions = true;
                    errorString = "The maximum banking can not be greater than the initial amplitude.";
                }
            }

            // The message is empty when nothing failed.
            error = errorString;
            return failedConditions;
        }

        /// <summary>
        /// Nothing to do here; the button's DialogResult of OK set in the designer is what ends the
        /// dialog.
        /// </summary>
        private void Accept_Button_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Every change handler below does the same: outside loading it shows Apply and hides OK,
        /// forcing a new validation before acceptance.
        /// </summary>
        private void Amplitude_Start_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Amplitude_Final_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Banking_Max_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Number_Of_Steps_Between_Control_Points_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Number_Control_Points_Per_Lap_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        /// <summary>
        /// Wired to the arc box, which is visible only in editing mode.
        /// </summary>
        private void Rotation_Numeric_TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Control_points_Lines_Check_Box_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        private void Insert_Point_Constant_Check_Box_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        /// <summary>
        /// The preview flag reaches the settings only through Apply, like every other control.
        /// </summary>
        private void Prewiew_Check_Box_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.m_isLoading)
            {
                this.Apply_Button.Visible = true;
                this.Accept_Button.Visible = false;
            }
        }

        #endregion

        #region ICanvasDialog Members

        /// <summary>
        /// Returns the object Apply writes into; the setter swaps the reference without updating
        /// the controls.
        /// </summary>
        public SpiralSettings SpiralSettings
        {
            get { return m_tmpConfigs; }
            set { m_tmpConfigs = value; }
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.SpiralEditing; }
        }

        /// <summary>
        /// Must run before the dialog is shown, since CheckData and Apply read m_tmpConfigs and
        /// m_drawingSettings; insertActReceiver.Document is used directly.
        /// </summary>
        public void InitializeDialog(Ixtador.Framework.Shapes.SpiralSettings spiralConfigurations, IActionReceiver insertActReceiver, bool isEditingDialog)
        {
            m_isLoading = true;
            this.m_drawingSettings = insertActReceiver.Document.Units;
            this.m_isEditingDialog = isEditingDialog;
            m_tmpConfigs = spiralConfigurations;

            // Scales the designer maxima of 10 for both amplitudes and banking, so with factor f
            // they become 10·f.
            float factor = Unit.ConvertToUnits(Unit.Millimeters, this.m_drawingSettings, 1000f);
            this.Amplitude_Start_Numeric_TextBox.Maximum *= factor;
            this.Amplitude_End_Numeric_TextBox.Maximum *= factor;
            this.Banking_Max_Numeric_TextBox.Maximum *= factor;

            // Outside editing mode the incoming banking and amplitudes are scaled in place by the
            // same factor, so AmplitudeInner 1 becomes f; editing mode loads them unscaled.
            if (!isEditingDialog)
            {
                m_tmpConfigs.BankingMax *= factor;

                m_tmpConfigs.AmplitudeInner *= factor;

                m_tmpConfigs.AmplitudeOuter *= factor;
            }

           

            // Setting these values raises the change events, which m_isLoading turns into no-ops.
            Amplitude_End_Numeric_TextBox.Value = m_tmpConfigs.AmplitudeOuter;
            Banking_Max_Numeric_TextBox.Value = m_tmpConfigs.BankingMax;
            Amplitude_Start_Numeric_TextBox.Value = m_tmpConfigs.AmplitudeInner;
            Arc_Numeric_TextBox.Value = m_tmpConfigs.RotationArc;
            Control_Points_Lap_Numeric_TextBox.Value = m_tmpConfigs.NodesPerLap;
            Control_Steps_Between_Points_Numeric_TextBox.Value = m_tmpConfigs.ControlStepsBetweenPoints;
            //Spirale
            Control_points_Lines_Check_Box.Checked = m_tmpConfigs.DrawControlLines;
            Insert_Point_Constant_Check_Box.Checked = m_tmpConfigs.ConstantInsertPoint;
            Prewiew_Check_Box.Checked = m_tmpConfigs.PreviewShape;

            // Chained assignment: all four controls take the editing flag as their visibility.
            Amplitude_Start_Numeric_TextBox.Visible =
            Amplitude_Start_Label.Visible =
            Arc_Numeric_TextBox.Visible =
            Arc_Label.Visible = isEditingDialog;
            // Starts with OK shown and Apply hidden, so unchanged loaded values can be accepted
            // without applying.
            Apply_Button.Visible = false;
            // From here on every user edit toggles the buttons.
            m_isLoading = false;
        }

        #endregion
    }
}
