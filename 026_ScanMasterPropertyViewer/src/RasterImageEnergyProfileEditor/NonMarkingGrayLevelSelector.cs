/*
 * Lets the user type the non-marking gray levels as text, which is validated by
 * PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions. The control keeps the last accepted
 * text in m_String, separately from what the text box shows.
 * StoreTheUpdatedStateOfControlIntoTheLocalStore commits the box text only when it parses and then
 * writes the stored text back, so an invalid entry reverts to the last accepted one. While the
 * user types, the TextChanged handler only shows or clears an error marker and stores nothing.
 * UpdateLocalStoreToLastSelectedState loads text without parsing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevComponents.DotNetBar.Controls;

using DevComponents.DotNetBar;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using PropertyViewerProperties = A.VPK;

namespace ScanMaster.PropertyViewer.RasterImageEnergyProfileEditor
{
    internal class NonMarkingGrayLevelSelector : System.Windows.Forms.UserControl
    {
        #region Data Members

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the last accepted or loaded text, and it stays null until something sets it.
        /// </summary>
        private string m_String = null;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.TextBoxX NonMarkingGraylevelsTextBox;
        private DevComponents.DotNetBar.LabelX NonMarkingLabel;
        private DevComponents.DotNetBar.LabelX MarkingRangeGuidelineLabel;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        #endregion Data Members

        #region Constructors

        public NonMarkingGrayLevelSelector()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Setting this property does not refresh the text box; call
        /// UpdateTheVisibleStateOfTheControlFromTheLocalStore to show the new text.
        /// </summary>
        public string String
        {
            get
            {
                return this.m_String;
            }
            set
            {
                this.m_String = value;
            }
        }

        #endregion Properties

        #region Methods  // Public Methods

        public void StoreTheUpdatedStateOfControlIntoTheLocalStore()
        {
            int[] ary_NonMarkingGrayLevels = null;
            // The parsed array is discarded, because only whether the text parses matters here.
            if (PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(NonMarkingGraylevelsTextBox.Text, out ary_NonMarkingGrayLevels))
            {
                this.m_String = NonMarkingGraylevelsTextBox.Text;
            }

            // This runs on both outcomes, so a rejected entry is replaced in the box by the
            // previously stored text.
            UpdateTheVisibleStateOfTheControlFromTheLocalStore();
        }

        public void UpdateTheVisibleStateOfTheControlFromTheLocalStore()
        {
            this.NonMarkingGraylevelsTextBox.Text = this.m_String;
        }

        public void UpdateLocalStoreToLastSelectedState(string NonMarkingGrayLevelValues)
        {
            // The value is stored and shown without passing through the parser.
            this.m_String = NonMarkingGrayLevelValues;
            UpdateTheVisibleStateOfTheControlFromTheLocalStore();
        }

        #endregion Methods

        #region Methods  // Event Handlers

        private void textBoxX1_TextChanged(object sender, EventArgs e)
        {
            int[] ary_NonMarkingGrayLevels = null;
            // Clearing first means a corrected entry removes the marker left by an earlier invalid
            // one.
            this.errorProvider1.Clear();
            if (!PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(NonMarkingGraylevelsTextBox.Text, out ary_NonMarkingGrayLevels))
            {
                // The error marker is attached to the label rather than to the text box.
                this.errorProvider1.SetError(NonMarkingLabel, PropertyViewerProperties.NonMarkingGrayLevelSelector_InvalidRange);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup in which the resource manager applies the text, size and placement
        /// for each control. Layout is suspended while the controls are added and resumed at the
        /// end. Wiring TextChanged here is what makes validation run on every keystroke.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanMaster.PropertyViewer.RasterImageEnergyProfileEditor.NonMarkingGrayLevelSelector));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.MarkingRangeGuidelineLabel = new DevComponents.DotNetBar.LabelX();
            this.NonMarkingLabel = new DevComponents.DotNetBar.LabelX();
            this.NonMarkingGraylevelsTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // panelEx1
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.MarkingRangeGuidelineLabel);
            this.panelEx1.Controls.Add(this.NonMarkingLabel);
            this.panelEx1.Controls.Add(this.NonMarkingGraylevelsTextBox);
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // MarkingRangeGuidelineLabel
            resources.ApplyResources(this.MarkingRangeGuidelineLabel, "MarkingRangeGuidelineLabel");
            this.MarkingRangeGuidelineLabel.Name = "MarkingRangeGuidelineLabel";
            // NonMarkingLabel
            resources.ApplyResources(this.NonMarkingLabel, "NonMarkingLabel");
            this.NonMarkingLabel.Name = "NonMarkingLabel";
            // NonMarkingGraylevelsTextBox
            this.NonMarkingGraylevelsTextBox.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.NonMarkingGraylevelsTextBox, "NonMarkingGraylevelsTextBox");
            this.NonMarkingGraylevelsTextBox.Name = "NonMarkingGraylevelsTextBox";
            this.NonMarkingGraylevelsTextBox.TextChanged += new System.EventHandler(this.textBoxX1_TextChanged);
            // errorProvider1
            this.errorProvider1.ContainerControl = this;
            // NonMarkingGrayLevelSelector
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelEx1);
            this.Name = "NonMarkingGrayLevelSelector";
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
