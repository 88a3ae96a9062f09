/*
 * Shows a modal dialog for editing an image energy profile on a vertical slider control, with one
 * scale entry per gray level present in the image. Either the full constructor or the public
 * Initialize builds the controls and loads the profile into the slider.
 * ShowPixelEnergyProfileWindow then shows the form through WindowHelper. OK copies the slider's
 * profile into SelectedEnergyProfile and closes the dialog, but only if the slider's data
 * validates.
 */
namespace ScanMaster.PropertyViewer.RasterImageEnergyProfileEditor {
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows;
  using System.Windows.Forms;
  using WelveVex.ScanDevice.Base;
  using DevComponents.DotNetBar;
  using DevComponents.DotNetBar.Controls;
  using ScanMaster.Data.Shapes;
  using ScanMasterDesigner.Framework;
  using ScanMasterDesigner.Framework.Wpf;



  public class PixelEnergyProfileEditor : Form, IPixelEnergyProfileEditor {
    /// <summary>
    /// Written only by a successful OK click, so it stays null after Cancel or a failed validation.
    /// </summary>
    private ImageEnergyProfile mySelectedEnergyProfile;

    private IContainer components;
    private ButtonX button_clear;
    private ButtonX button_down;
    private ButtonX button_export;
    private ButtonX button_import;
    private ButtonX button_left;
    private ButtonX button_multiplePointCopy;
    private ButtonX button_pickColor;
    private ButtonX button_right;
    private ButtonX button_up;
    private ButtonX cancelButton;
    private ButtonX button_ok;
    private ButtonX button_invert;
    private GroupPanel panel3;
    private SlilderVerticalValue sliderControlIntensity;
    private PanelEx panelEx1;

    /// <summary>
    /// Builds no controls; Initialize must run before the form is shown.
    /// </summary>
    public PixelEnergyProfileEditor() {
    }

    public PixelEnergyProfileEditor(ImageEnergyProfile energyProfile, int[] presentGrayLevels, float minimumY, float maximumY, float divisionY, PixelModulation? pixelModulation, bool isRasterProfileMode, bool isCommonProfile) {
      this.Initialize(energyProfile, presentGrayLevels, minimumY, maximumY, divisionY, pixelModulation, isRasterProfileMode, isCommonProfile);
    }

    public ImageEnergyProfile SelectedEnergyProfile => this.mySelectedEnergyProfile;

    private void button_ok_Click(object sender, EventArgs e) {
      // On failed validation DialogResult is left unchanged, so the dialog stays open for
      // correction.
      if (this.sliderControlIntensity.ValidateData()) {
        this.mySelectedEnergyProfile = this.sliderControlIntensity.EnergyProfileInfo;
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
    }

    private void cancelButton_Click(object sender, EventArgs e) => this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

    private void Initialize(ImageEnergyProfile energyProfile, int[] presentGrayLevels, float minimumY, float maximumY, float divisionY, PixelModulation? pixelModulation, bool isRasterProfileMode, bool isCommonProfile) {
      // In design mode nothing is set up, not even InitializeComponent.
      if (!this.DesignMode) {
        // pixelModulation must have a value, since reading Value on a null nullable throws
        // InvalidOperationException.
        var profileText = this.GetProfileTextForPixelModulationType(pixelModulation)[0];
        // Must run before the title and slider are touched, because it creates them.
        this.InitializeComponent();
        if (!isCommonProfile) {
          // Appends a resource string to the title, so dynamic profiles are labelled differently
          // from common ones.
          this.Text += Resources_.Message_Dynamic_PixelEnergyProfiles;
        }
        this.sliderControlIntensity.Initialize(energyProfile, presentGrayLevels, isRasterProfileMode);
        this.sliderControlIntensity.SetScale(presentGrayLevels, "YYY", "YZY", minimumY, maximumY, divisionY, Resources_.PixelEnergyProfileEditor_IntensityLevels, profileText);
      }
    }

    private DialogResult ShowDialogAssist() {
      DialogResult result = WindowHelper.ShowDialog(this);
      return result;
    }

    private string[] GetProfileTextForPixelModulationType(PixelModulation? pixelModulation) {
      string[] profileText = new string[1];
      // LaserQ and None share the pulse width label; any other value leaves the entry null.
      switch (pixelModulation.Value) {
        case PixelModulation.LaserGate:
          profileText[0] = Resources_.DynamicUIData_ImagePropertyGrid_LaserOnTimeComboItem;
          break;
        case PixelModulation.LaserPower:
          profileText[0] = Resources_.DynamicUIData_ImagePropertyGrid_LaserPower;
          break;
        case PixelModulation.LaserQ:
          profileText[0] = Resources_.DynamicUIData_ImagePropertyGrid_PulseWidth;
          break;
        case PixelModulation.None:
          profileText[0] = Resources_.DynamicUIData_ImagePropertyGrid_PulseWidth;
          break;
      }
      return profileText;
    }

    /// <summary>
    /// Passes isCommonProfile as false, so the title always gets the dynamic suffix.
    /// </summary>
    public void Initialize(ImageEnergyProfile energyProfile, int[] presentGrayLevels, float minimumY, float maximumY, float divisionY, PixelModulation pixelModulationType, bool isRasterProfileMode) {
      bool isCommonProfile = false;
      this.Initialize(energyProfile, presentGrayLevels, minimumY, maximumY, divisionY, pixelModulationType, isRasterProfileMode, isCommonProfile);
    }

    public bool ShowPixelEnergyProfileWindow() {
      DialogResult result = WindowHelper.ShowDialog(this);
      // True only when button_ok passed validation and set OK; Cancel and Escape both yield
      // Cancel.
      return result == DialogResult.OK;
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        this.components?.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Localized sizes, positions and texts come from the form's resources through ApplyResources.
    /// </summary>
    private void InitializeComponent() {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(PixelEnergyProfileEditor));
      this.panel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
      this.button_down = new DevComponents.DotNetBar.ButtonX();
      this.button_import = new DevComponents.DotNetBar.ButtonX();
      this.button_export = new DevComponents.DotNetBar.ButtonX();
      this.button_clear = new DevComponents.DotNetBar.ButtonX();
      this.button_invert = new DevComponents.DotNetBar.ButtonX();
      this.button_multiplePointCopy = new DevComponents.DotNetBar.ButtonX();
      this.button_left = new DevComponents.DotNetBar.ButtonX();
      this.button_up = new DevComponents.DotNetBar.ButtonX();
      this.button_right = new DevComponents.DotNetBar.ButtonX();
      this.button_pickColor = new DevComponents.DotNetBar.ButtonX();
      this.cancelButton = new DevComponents.DotNetBar.ButtonX();
      this.button_ok = new DevComponents.DotNetBar.ButtonX();
      this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
      this.sliderControlIntensity = new SlilderVerticalValue();
      this.panel3.SuspendLayout();
      this.panelEx1.SuspendLayout();
      this.SuspendLayout();
      // panel3
      this.panel3.CanvasColor = System.Drawing.SystemColors.Control;
      this.panel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.panel3.Controls.Add(this.button_down);
      this.panel3.Controls.Add(this.button_import);
      this.panel3.Controls.Add(this.button_export);
      this.panel3.Controls.Add(this.button_clear);
      this.panel3.Controls.Add(this.button_invert);
      this.panel3.Controls.Add(this.button_multiplePointCopy);
      this.panel3.Controls.Add(this.button_left);
      this.panel3.Controls.Add(this.button_up);
      this.panel3.Controls.Add(this.button_right);
      this.panel3.Controls.Add(this.button_pickColor);
      resources.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      this.panel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
      this.panel3.Style.BackColorGradientAngle = 90;
      this.panel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
      this.panel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panel3.Style.BorderBottomWidth = 1;
      this.panel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
      this.panel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panel3.Style.BorderLeftWidth = 1;
      this.panel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panel3.Style.BorderRightWidth = 1;
      this.panel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
      this.panel3.Style.BorderTopWidth = 1;
      this.panel3.Style.CornerDiameter = 4;
      this.panel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
      this.panel3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      this.panel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.panel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
      // button_down
      this.button_down.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_down.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_down.Image = ScanMaster.PropertyViewer.Resources_.DNarrow;
      resources.ApplyResources(this.button_down, "button_down");
      this.button_down.Name = "button_down";
      // button_import
      this.button_import.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_import.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_import.Image = ScanMaster.PropertyViewer.Resources_.icon_import;
      resources.ApplyResources(this.button_import, "button_import");
      this.button_import.Name = "button_import";
      // button_export
      this.button_export.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_export.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_export.Image = ScanMaster.PropertyViewer.Resources_.Icon_Export;
      resources.ApplyResources(this.button_export, "button_export");
      this.button_export.Name = "button_export";
      // button_clear
      this.button_clear.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_clear.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_clear.Image = ScanMaster.PropertyViewer.Resources_.WarningClip_512x512;
      resources.ApplyResources(this.button_clear, "button_clear");
      this.button_clear.Name = "button_clear";
      // button_invert
      this.button_invert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_invert.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_invert.Image = ScanMaster.PropertyViewer.Resources_.Icon_Undo;
      resources.ApplyResources(this.button_invert, "button_invert");
      this.button_invert.Name = "button_invert";
      // button_multiplePointCopy
      this.button_multiplePointCopy.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_multiplePointCopy.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_multiplePointCopy.Image = ScanMaster.PropertyViewer.Resources_.Icon_NoCommand;
      resources.ApplyResources(this.button_multiplePointCopy, "button_multiplePointCopy");
      this.button_multiplePointCopy.Name = "button_multiplePointCopy";
      // button_left
      this.button_left.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_left.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_left.Image = ScanMaster.PropertyViewer.Resources_.LNarrow;
      resources.ApplyResources(this.button_left, "button_left");
      this.button_left.Name = "button_left";
      // button_up
      this.button_up.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_up.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_up.Image = ScanMaster.PropertyViewer.Resources_.UNarrow;
      resources.ApplyResources(this.button_up, "button_up");
      this.button_up.Name = "button_up";
      // button_right
      this.button_right.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.button_right.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_right.Image = ScanMaster.PropertyViewer.Resources_.RNarrow;
      resources.ApplyResources(this.button_right, "button_right");
      this.button_right.Name = "button_right";
      // button_pickColor
      this.button_pickColor.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      resources.ApplyResources(this.button_pickColor, "button_pickColor");
      this.button_pickColor.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_pickColor.Image = global::ScanMaster.PropertyViewer.Resources_.Icon_ColorPicker;
      this.button_pickColor.Name = "button_pickColor";
      // button_ok
      this.button_ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      resources.ApplyResources(this.button_ok, "button_ok");
      this.button_ok.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.button_ok.Name = "button_ok";
      this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
      // cancelButton
      this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // panelEx1
      this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
      this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
      this.panelEx1.Controls.Add(this.sliderControlIntensity);
      this.panelEx1.Controls.Add(this.cancelButton);
      this.panelEx1.Controls.Add(this.button_ok);
      resources.ApplyResources(this.panelEx1, "panelEx1");
      this.panelEx1.Name = "panelEx1";
      this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
      this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
      this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
      this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
      this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
      this.panelEx1.Style.GradientAngle = 90;
      // sliderControl1
      resources.ApplyResources(this.sliderControlIntensity, "sliderControl1");
      this.sliderControlIntensity.Name = "sliderControl1";
      // PixelEnergyProfileEditor
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.panel3);
      this.Controls.Add(this.panelEx1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PixelEnergyProfileEditor";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.panel3.ResumeLayout(false);
      this.panelEx1.ResumeLayout(false);
      this.ResumeLayout(false);

        }
    }
}
