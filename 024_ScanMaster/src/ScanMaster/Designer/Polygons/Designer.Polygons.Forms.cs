/*
 * A modal dialog that asks for the number of sides of a symmetric polygon and whether it is
 * inscribed in or circumscribed about a circle. The caller first calls Initialize to set the 0–360
 * range and seed the count, then ShowFormModal. While the user types, the text-changed handler
 * enables OK only for counts whose magnitude is 1 to 360. Clicking OK validates and stores the
 * count, and the caller reads it back through NumberOfSides and the circle choice through
 * IsInscribePolygon.
 */
using System;
using DevComponents.DotNetBar;
using ScanMasterDesigner.Framework;

namespace ScanMaster.Designer.Polygons
{
    /// <summary>
    /// Represents the form to insert symmetric polygon on canvas.
    /// </summary>
    class InsertPolygonForm : Office2007Form, Ixtador.Forms.Cad.Dialog.ISymmetricPolygonInserting, Ixtador.Forms.Cad.ICanvasDialog
    {
        /// <summary>
        /// Stores user supplied number of sides.
        /// </summary>
        private int userNumberOfSides;

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelPolygonType;
        private Ixtador.Forms.NumericTextBox numericTextBoxSides;
        private ButtonX buttonCancel;
        private ButtonX buttonOk;
        private LabelX labelNumberOfSides;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxInscribe;
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxCircumscribe;
        private PanelEx panelMain;

        /// <summary>
        /// Constructor
        /// </summary>
        public InsertPolygonForm()
        {
            try
            {
                this.InitializeComponent();

                this.numericTextBoxSides.ControlToFocusOnLeave = checkBoxCircumscribe;

                ApplicationPreference appreference = ApplicationPreference.Instance;

                // The display format comes from the decimal-places setting in the shared
                // ApplicationPreference instance.
                string decimalFormat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(appreference.NumericTextBoxDecimalPlacesToShow);

                numericTextBoxSides.TextFormat = decimalFormat;
            }
            catch (Exception exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Handles OK button clicked event.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The designer gives buttonOk a DialogResult of OK, so the dialog closes on this
                // click unless the else branch clears it.
                if (Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(this.numericTextBoxSides))
                {
                    try
                    {
                        // Math.Abs turns "-5" into 5. Text that does not convert to an Int32, such
                        // as "5.50", stores 0 while the dialog still returns OK.
                        userNumberOfSides = Math.Abs(Convert.ToInt32(numericTextBoxSides.Text, System.Globalization.CultureInfo.CurrentCulture));
                    }
                    catch
                    {
                        userNumberOfSides = 0;
                    }

                }
                else
                {
                    // Setting None cancels the close that buttonOk's designer-assigned OK result
                    // would cause, so the user stays in the dialog to correct the value.
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                }

            }

            catch (Exception exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Fired when the number of sides text changes.
        /// </summary>
        private void numericTextBoxSides_TextChanged(object sender, EventArgs e)
        {

            try
            {
                if (!string.IsNullOrEmpty(this.numericTextBoxSides.Text))
                {
                    // The OK button is enabled only when the magnitude is from 1 to 360. For
                    // example, "0" and "361" disable it, and "3" and "360" enable it. If the text
                    // fails to convert, the exception is swallowed and Enabled keeps its previous
                    // state.
                    this.buttonOk.Enabled = (Math.Abs(Convert.ToInt32(numericTextBoxSides.Text, System.Globalization.CultureInfo.CurrentCulture)) != 0 &&
                                       Math.Abs(Convert.ToInt32(numericTextBoxSides.Text, System.Globalization.CultureInfo.CurrentCulture)) <= 360);
                }
                else
                {
                    // An empty box always disables OK, so the user cannot accept without a count.
                    this.buttonOk.Enabled = false;
                }


            }
            catch
            {
                //Nothing to do
            }

        }

        /// <summary>
        /// Form is cancelled.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // This matches the Cancel result the designer gives buttonCancel, so the dialog
                // closes as cancelled either way.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Sets numeric textboxes
        /// </summary>
        private void SetNumericTextBoxes()
        {

            try
            {
                // These are the same limits the designer sets, applied again when Initialize runs.
                // Zero itself is still rejected because the designer sets ZeroNotAllowed.
                this.numericTextBoxSides.MinimumAllowed = 0;
                this.numericTextBoxSides.MaximumAllowed = 360;
            }
            catch (Exception exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating whether polygon should be witten
        /// inside the inscribing circle.
        /// </summary>
        public bool IsInscribePolygon
        {
            get
            {
                try
                {
                    // Circumscribe takes precedence. If both options are checked, or neither is,
                    // the result is false, so only a lone checked inscribe option gives true.
                    // Circumscribe starts checked in the designer.
                    if (checkBoxCircumscribe.Checked)
                    {
                        return false;
                    }
                    else
                    {
                        return checkBoxInscribe.Checked;
                    }

                }
                catch (Exception exception)
                {

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets value representing number of sides.
        /// </summary>
        public int NumberOfSides
        {
            get
            {
                try
                {
                    // This is the value stored by the last accepted OK click. It is 0 before any
                    // such click or when conversion failed there.
                    return userNumberOfSides;
                }
                catch (Exception exception)
                {

                    throw;
                }
            }
        }

        /// <summary>
        /// Shows the form modally.
        /// </summary>
        /// <returns></returns>
        public System.Windows.Forms.DialogResult ShowFormModal()
        {
            try
            {
                // Every result other than OK, including Cancel and None, is reported as Cancel, so
                // callers only have to handle two outcomes.
                if (this.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    return System.Windows.Forms.DialogResult.Cancel;
                }

            }
            catch (Exception exception)
            {
                throw;
            }

        }


        /// <summary>
        /// Closes the form.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                this.Close();
            }
            catch (Exception exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method should be used to initialize things of Form.
        /// </summary>
        /// <param name="actReceiver">Action receiver.</param>
        /// <param name="numberOfSides">Number of sides variable.</param>
        public void Initialize(Ixtador.Forms.Cad.IActionReceiver actReceiver, int numberOfSides)
        {
            try
            {
                //Form initialize
                this.SetNumericTextBoxes();
                // The count is written with the current culture, the same culture the handlers use
                // when they convert the text back to an integer.
                this.numericTextBoxSides.Text = numberOfSides.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Gets enum value representing polygon insert dialoug.
        /// </summary>
        public Ixtador.Forms.Cad.CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // This always returns the same constant, which identifies this dialog's kind
                    // through the ICanvasDialog interface.
                    return Ixtador.Forms.Cad.CanvasDialogType.SymmetricPolylineInserting;
                }
                catch (Exception exception)
                {

                    throw;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose and when the container
            // exists. The base class is then always given the chance to release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InsertPolygonForm));
            this.labelNumberOfSides = new LabelX();
            this.checkBoxInscribe = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.checkBoxCircumscribe = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.buttonOk = new ButtonX();
            this.buttonCancel = new ButtonX();
            this.numericTextBoxSides = new Ixtador.Forms.NumericTextBox();
            this.groupPanelPolygonType = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.panelMain = new PanelEx();
            this.groupPanelPolygonType.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNumberOfSides
            // 
            this.labelNumberOfSides.AccessibleDescription = null;
            this.labelNumberOfSides.AccessibleName = null;
            resources.ApplyResources(this.labelNumberOfSides, "labelNumberOfSides");
            this.labelNumberOfSides.BackColor = System.Drawing.Color.Transparent;
            this.labelNumberOfSides.BackgroundImage = null;
            this.labelNumberOfSides.CommandParameter = null;
            this.labelNumberOfSides.Font = null;
            this.labelNumberOfSides.Name = "labelNumberOfSides";
            // 
            // checkBoxInscribe
            // 
            this.checkBoxInscribe.AccessibleDescription = null;
            this.checkBoxInscribe.AccessibleName = null;
            resources.ApplyResources(this.checkBoxInscribe, "checkBoxInscribe");
            this.checkBoxInscribe.BackgroundImage = null;
            this.checkBoxInscribe.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.checkBoxInscribe.CommandParameter = null;
            this.checkBoxInscribe.Font = null;
            this.checkBoxInscribe.Name = "checkBoxInscribe";
            // 
            // checkBoxCircumscribe
            // 
            this.checkBoxCircumscribe.AccessibleDescription = null;
            this.checkBoxCircumscribe.AccessibleName = null;
            resources.ApplyResources(this.checkBoxCircumscribe, "checkBoxCircumscribe");
            this.checkBoxCircumscribe.BackgroundImage = null;
            this.checkBoxCircumscribe.CheckBoxStyle = eCheckBoxStyle.RadioButton;
            this.checkBoxCircumscribe.Checked = true;
            this.checkBoxCircumscribe.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxCircumscribe.CheckValue = this.checkBoxCircumscribe.CheckValueChecked;
            this.checkBoxCircumscribe.CommandParameter = null;
            this.checkBoxCircumscribe.Font = null;
            this.checkBoxCircumscribe.Name = "checkBoxCircumscribe";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleDescription = null;
            this.buttonOk.AccessibleName = null;
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.BackColor = System.Drawing.Color.Transparent;
            this.buttonOk.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonOk.CommandParameter = null;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Font = null;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ColorTable = eButtonColor.OrangeWithBackground;
            this.buttonCancel.CommandParameter = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // numericTextBoxSides
            // 
            this.numericTextBoxSides.AccessibleDescription = null;
            this.numericTextBoxSides.AccessibleName = null;
            this.numericTextBoxSides.AllowEmptyText = false;
            this.numericTextBoxSides.AllowEqualToMaximumLimit = true;
            this.numericTextBoxSides.AllowEqualToMinimumLimit = true;
            this.numericTextBoxSides.AllowIntegersOnly = true;
            resources.ApplyResources(this.numericTextBoxSides, "numericTextBoxSides");
            this.numericTextBoxSides.BackColor = System.Drawing.SystemColors.Window;
            this.numericTextBoxSides.BackgroundImage = null;
            this.numericTextBoxSides.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numericTextBoxSides.ErrorMessageShowingDelay = 1000;
            this.numericTextBoxSides.MaximumAllowed = 360F;
            this.numericTextBoxSides.MinimumAllowed = 0F;
            this.numericTextBoxSides.Name = "numericTextBoxSides";
            this.numericTextBoxSides.NegativeNotAllowed = true;
            this.numericTextBoxSides.ShowErrorMessageAtTextChange = false;
            this.numericTextBoxSides.ShowScientificNotations = false;
            this.numericTextBoxSides.ShowWatermarkText = false;
            this.numericTextBoxSides.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.numericTextBoxSides.TextBoxValue = 0F;
            this.numericTextBoxSides.Tooltip = "";
            this.numericTextBoxSides.WatermarkText = "";
            this.numericTextBoxSides.ZeroNotAllowed = true;
            this.numericTextBoxSides.TextChanged += new EventHandler(this.numericTextBoxSides_TextChanged);
            // 
            // groupPanelPolygonType
            // 
            this.groupPanelPolygonType.AccessibleDescription = null;
            this.groupPanelPolygonType.AccessibleName = null;
            resources.ApplyResources(this.groupPanelPolygonType, "groupPanelPolygonType");
            this.groupPanelPolygonType.BackColor = System.Drawing.Color.Transparent;
            this.groupPanelPolygonType.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanelPolygonType.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.groupPanelPolygonType.Controls.Add(this.checkBoxInscribe);
            this.groupPanelPolygonType.Controls.Add(this.checkBoxCircumscribe);
            this.groupPanelPolygonType.Font = null;
            this.groupPanelPolygonType.Name = "groupPanelPolygonType";
            this.groupPanelPolygonType.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.groupPanelPolygonType.Style.BackColorGradientAngle = 90;
            this.groupPanelPolygonType.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.groupPanelPolygonType.Style.BorderBottom = eStyleBorderType.Solid;
            this.groupPanelPolygonType.Style.BorderBottomWidth = 1;
            this.groupPanelPolygonType.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.groupPanelPolygonType.Style.BorderLeft = eStyleBorderType.Solid;
            this.groupPanelPolygonType.Style.BorderLeftWidth = 1;
            this.groupPanelPolygonType.Style.BorderRight = eStyleBorderType.Solid;
            this.groupPanelPolygonType.Style.BorderRightWidth = 1;
            this.groupPanelPolygonType.Style.BorderTop = eStyleBorderType.Solid;
            this.groupPanelPolygonType.Style.BorderTopWidth = 1;
            this.groupPanelPolygonType.Style.CornerDiameter = 4;
            this.groupPanelPolygonType.Style.CornerType = eCornerType.Rounded;
            this.groupPanelPolygonType.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.groupPanelPolygonType.Style.TextLineAlignment = eStyleTextAlignment.Near;
            // 
            // panelMain
            // 
            this.panelMain.AccessibleDescription = null;
            this.panelMain.AccessibleName = null;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelMain.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.panelMain.Controls.Add(this.labelNumberOfSides);
            this.panelMain.Controls.Add(this.groupPanelPolygonType);
            this.panelMain.Controls.Add(this.numericTextBoxSides);
            this.panelMain.Controls.Add(this.buttonCancel);
            this.panelMain.Controls.Add(this.buttonOk);
            this.panelMain.Font = null;
            this.panelMain.Name = "panelMain";
            this.panelMain.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelMain.Style.Border = eBorderType.SingleLine;
            this.panelMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelMain.Style.GradientAngle = 90;
            // 
            // InsertPolygonForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.panelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InsertPolygonForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupPanelPolygonType.ResumeLayout(false);
            this.groupPanelPolygonType.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

    }

}
