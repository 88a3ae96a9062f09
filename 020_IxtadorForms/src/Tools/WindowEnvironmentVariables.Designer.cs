#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Ixtador.Forms.Cad;

namespace Ixtador.Forms.Tools
{
    internal class WindowEnvironmentVariables : Form
    {
        private CanvasEnvironmentVariables originalVariables;

        private CanvasEnvironmentVariables modifiedVariables;

        private IContainer? components;

        private Label lblLineSnapAngle;

        private NumericTextBox nudLineSnapAngle;

        private ColorPicker pickerShowMessageBorderColor;

        private ColorPicker pickerShowMessageBackColor;

        private ColorPicker pickerHiddenLabelBorderColor;

        private ColorPicker pickerHiddenLabelColor;

        private Label lblHiddenLabelColor;

        private Label lblHiddenLabelBorderColor;

        private Label lblShowMessageBackColor;

        private Label lblShowMessageBorderColor;

        private CheckBox chkShiftToToggle;

        private Label lblShapeSnapGap;

        private NumericTextBox nudShapeSnapGap;

        private Button btnOk;

        private Button btnCancel;

        private TabControl tabControl;

        private TabPage tabPageColors;

        private TabPage tabPageSizes;

        private TabPage tabPageSnap;

        private TabPage tabPageGrid;

        private Label lblSelectedShapeColor;

        private ColorPicker pickerSelectedShapeColor;

        private ColorPicker pickerWindowColor;

        private Label lblWindowColor;

        private ColorPicker pickerGridDotOrLineColor;

        private Label lblGridDotOrLineColor;

        private ColorPicker pickerModifiedShapeColor;

        private Label lblModifiedShapeColor;

        private ColorPicker pickerCrossingMarkerColor;

        private Label lblCrossingMarkerColor;

        private ColorPicker pickerAxisLineColor;

        private Label lblAxisLineColor;

        private ColorPicker pickerShowMessageTextColor;

        private ColorPicker pickerCadBackColor;

        private Label lblShowMessageTextColor;

        private Label lblCadBackColor;

        private Label lblHiddenLabelTextHeight;

        private NumericTextBox nudHiddenLabelTextHeight;

        private Label lblSelectionBoxGap;

        private NumericTextBox nudSelectionBoxGap;

        private Label lblShapeArrangerHandleSize;

        private NumericTextBox nudShapeArrangerHandleSize;

        private Label lblGridSpacingX;

        private NumericTextBox nudGridSpacingX;

        private Label lblGridWidth;

        private Label lblGridGapY;

        private Label lblGridGapX;

        private Label lblGridAngle;

        private Label lblGridSpacingY;

        private NumericTextBox nudGridWidthWidth;

        private NumericTextBox nudGridGapY;

        private NumericTextBox nudGridGapX;

        private NumericTextBox nudGridAngle;

        private NumericTextBox nudGridSpacingY;

        private Label lblGridHeightInvertedWidth;

        private Label lblGridHeightWidth;

        private Label lblGridWidthInvertedWidth;

        private Label lblGridWidthWidth;

        private NumericTextBox nudGridHeightInvertedWidth;

        private NumericTextBox nudGridHeightWidth;

        private NumericTextBox nudGridWidthInvertedWidth;

        private Label lblLineSnapGap;

        private Label lblLineSnapDistanceY;

        private Label lblLineSnapDistance;

        private Label lblLineSnapDistanceX;

        private NumericTextBox nudLineSnapGap;

        private NumericTextBox nudLineSnapDistanceY;

        private NumericTextBox nudLineSnapDistanceX;

        private Label lblLineSnapDashedGuide;

        private CheckBox chkLineSnapDashedGuide;

        private TabPage tabPageSelection;

        private Label lblAngleStep;

        private NumericTextBox nudAngleStep;

        private Label lblShowMessage;

        private Label lblHiddenLabel;

        private CheckBox chkNoMultipleSelection;

        private CheckBox chkClickInsideTheShape;

        private CheckBox chkCrossingWindow;

        private CheckBox chkClickOnTheShape;

        private Label lblSelectionMethods;

        private CheckBox chkClearSelectionWhenNothingSelected;

        private CheckBox chkShiftToRemove;

        private TabPage tabPageDisplay;

        private Label lblAngleArcRadius;

        private NumericTextBox nudAngleArcRadius;

        private Label lblAnchorPointGap;

        private Label lblLowestDisplayedTextSize;

        private NumericTextBox nudAnchorPointGap;

        private NumericTextBox nudLowestDisplayedTextSize;

        private TabPage tabPageEditing;

        private CheckBox chkNeedsConfirmationToZoom;

        private Label lblNeedsConfirmationToZoom;

        private CheckBox chkNeedsConfirmationToLockOrUnlock;

        private CheckBox chkNeedsConfirmationToMaximize;

        private Label lblNeedsConfirmationToLockOrUnlock;

        private Label lblNeedsConfirmationToMaximize;

        private TabPage tabPageProject;

        private Button btnSaveToFile;

        private Button btnLoadFromFile;

        private Button btnLoadDefaults;

        private ColorPicker pickerGridCrossingLineColor;

        private Label lblGridCrossingLineColor;

        private Label lblGridCrossingLineWidth;

        private NumericTextBox nudGridCrossingLineWidth;

        private GroupBox grpGridStyle;

        private RadioButton radioGridLine;

        private RadioButton radioGridDot;

        private RadioButton radioGridNone;

        private CheckBox chkNeedsConfirmationToCenter;

        private Label lblNeedsConfirmationToCenter;

        private TabPage tabPageFill;

        private ColorPicker pickerFillWithThemeColor;

        private Label lblFillWithThemeColor;

        private ColorPicker pickerFillWithFillColor;

        private Label lblFillWithFillColor;

        private ColorPicker pickerFillWithBackgroundColor;

        private Label lblFillWithBackgroundColor;

        private Label lblTransparentColorSimilarity;

        private NumericTextBox nudTransparentColorSimilarity;

        private CheckBox chkItalicFont;

        private CheckBox chkSymbolFont;

        private CheckBox chkUnderlineFont;

        private Label lblFontStyle;

        private CheckBox chkBoldFont;

        private ComboBox cmbFontName;

        private Label lblFontName;

        private Label lblFloodFillGap;

        private NumericTextBox nudFloodFillGap;

        private GroupBox grpLogoView;

        private Label lblShowAllWhenLogoIsSmall;

        private Label lblLogoMargin;

        private Label lblShowSizeTooLargeMessage;

        private Label lblShowCross;

        private NumericTextBox nudLogoMargin;

        private CheckBox chkShowAllWhenLogoIsSmall;

        private CheckBox chkShowSizeTooLargeMessage;

        private CheckBox chkShowCross;

        private Label lblNoLogoView;

        private CheckBox chkNoLogoView;

        private Label lblShowBoundary;

        private CheckBox chkShowBoundary;

        private CheckBox chkNeedsConfirmationToDistribute;

        private Label lblNeedsConfirmationToDistribute;

        private CheckBox chkNeedsConfirmationToOrder;

        private Label lblNeedsConfirmationToOrder;

        private Label lblNeedsConfirmationToMirror;

        private ColorPicker pickerCursorColor;

        private Label lblCursorColor;

        private CheckBox chkNeedsConfirmationToMirror;

        private CheckBox chkNeedsConfirmationToLock;

        private Label lblNeedsConfirmationToLock;

        private TabPage tabPageDialog;

        private Label lblDialogBackColor;

        private ColorPicker pickerDialogBackColor;

        private Label lblDialogTextColor;

        private ColorPicker pickerDialogTextColor;

        private Button btnDialogFont;

        private TextBox txtDialogFont;

        private Label lblDialogFont;

        private TableLayoutPanel tableLayoutColors;

        private Label lblShowDialogBorder;

        private CheckBox chkShowDialogBorder;

        private Label lblDialogBorderColor;

        private ColorPicker pickerDialogBorderColor;

        private TabPage tabPageEtc;

        private RadioButton radioNudgeReal;

        private RadioButton radioNudgePixel;

        private Label lblSnapRadius;

        private NumericTextBox nudSnapRadius;

        private Label lblAngleSnapGap;

        private NumericTextBox nudAngleSnapGap;

        public WindowEnvironmentVariables()
        {
            InitializeComponent();
            FillFontNames();
        }

        public event EventHandler? SettingsApplied;

        public CanvasEnvironmentVariables OriginalVariables
        {
            get
            {
                return originalVariables;
            }
        }

        public CanvasEnvironmentVariables ModifiedVariables
        {
            get
            {
                return modifiedVariables;
            }
        }

        private void ApplyChanges()
        {
            if (ValidateInputs())
            {
                SaveVariables(modifiedVariables);
                if (SettingsApplied != null)
                {
                    SettingsApplied(this, EventArgs.Empty);
                }
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            if (ValidateInputs())
            {
                SaveVariables(modifiedVariables);
                base.DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void LoadVariables(CanvasEnvironmentVariables variables)
        {
            pickerWindowColor.SelectedColor = variables.WindowColor;
            pickerCursorColor.SelectedColor = variables.CursorColor;
            pickerModifiedShapeColor.SelectedColor = variables.ModifiedShapeColor;
            pickerSelectedShapeColor.SelectedColor = variables.SelectedShapeColor;
            pickerCrossingMarkerColor.SelectedColor = variables.CrossingMarkerColor;
            pickerGridDotOrLineColor.SelectedColor = variables.GridDotOrLineColor;
            pickerAxisLineColor.SelectedColor = variables.AxisLineColor;
            pickerCadBackColor.SelectedColor = variables.CadBackColor;
            pickerHiddenLabelColor.SelectedColor = variables.HiddenLabelColor;
            pickerHiddenLabelBorderColor.SelectedColor = variables.HiddenLabelBorderColor;
            pickerShowMessageBackColor.SelectedColor = variables.ShowMessageBackColor;
            pickerShowMessageBorderColor.SelectedColor = variables.ShowMessageBorderColor;
            pickerShowMessageTextColor.SelectedColor = variables.ShowMessageTextColor;
            pickerDialogBackColor.SelectedColor = variables.Dialog.DialogBackColor;
            pickerDialogTextColor.SelectedColor = variables.Dialog.DialogTextColor;
            pickerDialogBorderColor.SelectedColor = variables.Dialog.DialogBorderColor;
            txtDialogFont.Text = new FontConverter().ConvertToString(variables.Dialog.DialogFont);
            chkShowDialogBorder.Checked = variables.Dialog.ShowDialogBorder;
            nudShapeArrangerHandleSize.Value = variables.DefaultShapeArrangerHandleSize;
            nudSelectionBoxGap.Value = variables.SelectionBoxGap;
            nudHiddenLabelTextHeight.Value = variables.HiddenLabelTextHeight;
            nudAngleSnapGap.Value = variables.AngleSnapGap;
            nudSnapRadius.Value = variables.SnapRadius;
            nudAngleStep.Value = variables.AngleStep;
            radioNudgePixel.Checked = variables.NudgeMode == NudgeMode.Pixel;
            radioNudgeReal.Checked = variables.NudgeMode == NudgeMode.Real;
            nudGridGapX.Value = variables.Grid.GridGapX;
            nudGridGapY.Value = variables.Grid.GridGapY;
            nudGridSpacingX.Value = variables.Grid.GridSpacingX;
            nudGridSpacingY.Value = variables.Grid.GridSpacingY;
            nudGridAngle.Value = variables.Grid.GridAngle * 180f / 3.1415927f;
            nudGridWidthWidth.Value = variables.Grid.Size.GridWidth.Width;
            nudGridWidthInvertedWidth.Value = variables.Grid.Size.GridWidth.InvertedWidth;
            nudGridHeightWidth.Value = variables.Grid.Size.GridHeight.Width;
            nudGridHeightInvertedWidth.Value = variables.Grid.Size.GridHeight.InvertedWidth;
            nudGridCrossingLineWidth.Value = variables.Grid.GridCrossingLineWidth;
            pickerGridCrossingLineColor.SelectedColor = variables.Grid.GridCrossingLineColor;
            nudLineSnapDistanceX.Value = variables.LineSnap.LineSnapDistanceX;
            nudLineSnapDistanceY.Value = variables.LineSnap.LineSnapDistanceY;
            nudLineSnapGap.Value = variables.LineSnap.LineSnapGap;
            chkLineSnapDashedGuide.Checked = variables.LineSnap.LineSnapDashedGuide;
            nudLineSnapAngle.Value = variables.LineSnap.LineSnapAngle * 180f / 3.1415927f;
            chkNeedsConfirmationToMaximize.Checked = variables.NeedsConfirmationToMaximize;
            chkNeedsConfirmationToMirror.Checked = variables.NeedsConfirmationToMirror;
            chkNeedsConfirmationToZoom.Checked = variables.NeedsConfirmationToZoom;
            chkNeedsConfirmationToLockOrUnlock.Checked = variables.NeedsConfirmationToLockOrUnlock;
            chkNeedsConfirmationToCenter.Checked = variables.NeedsConfirmationToCenter;
            chkNeedsConfirmationToDistribute.Checked = variables.NeedsConfirmationToDistribute;
            chkNeedsConfirmationToOrder.Checked = variables.NeedsConfirmationToOrder;
            chkNeedsConfirmationToLock.Checked = variables.NeedsConfirmationToLock;
            nudShapeSnapGap.Value = variables.ShapeSnapGap;
            chkClearSelectionWhenNothingSelected.Checked = (variables.SelectionMethods & CanvasSelectionMethods.ClearSelectionWhenNothingSelected) > CanvasSelectionMethods.None;
            chkClickInsideTheShape.Checked = (variables.SelectionMethods & CanvasSelectionMethods.ClickInsideTheShape) > CanvasSelectionMethods.None;
            chkClickOnTheShape.Checked = (variables.SelectionMethods & CanvasSelectionMethods.ClickOnTheShape) > CanvasSelectionMethods.None;
            chkCrossingWindow.Checked = (variables.SelectionMethods & CanvasSelectionMethods.CrossingWindow) > CanvasSelectionMethods.None;
            chkNoMultipleSelection.Checked = (variables.SelectionMethods & CanvasSelectionMethods.NoMultipleSelection) > CanvasSelectionMethods.None;
            chkShiftToToggle.Checked = (variables.SelectionMethods & CanvasSelectionMethods.ShiftToToggle) > CanvasSelectionMethods.None;
            chkShiftToRemove.Checked = (variables.SelectionMethods & CanvasSelectionMethods.ShiftToRemove) > CanvasSelectionMethods.None;
            if (chkShiftToRemove.Checked)
            {
                chkShiftToToggle.Enabled = false;
                chkShiftToToggle.Checked = false;
                chkNoMultipleSelection.Enabled = false;
                chkNoMultipleSelection.Checked = false;
            }
            if (chkShiftToToggle.Checked)
            {
                chkShiftToRemove.Enabled = false;
                chkShiftToRemove.Checked = false;
            }
            if (chkNoMultipleSelection.Checked)
            {
                chkShiftToRemove.Checked = false;
                chkShiftToRemove.Enabled = false;
            }
            radioGridNone.Checked = variables.Grid.GridStyle == GridStyle.None;
            radioGridDot.Checked = variables.Grid.GridStyle == GridStyle.Dot;
            radioGridLine.Checked = variables.Grid.GridStyle == GridStyle.Line;
            nudAngleArcRadius.Value = variables.AngleArcRadius;
            nudLowestDisplayedTextSize.Value = variables.LowestDisplayedTextSize;
            nudAnchorPointGap.Value = variables.AnchorPointGap;
            pickerFillWithBackgroundColor.SelectedColor = variables.Options.FillWithBackgroundColorOptions;
            pickerFillWithThemeColor.SelectedColor = variables.Options.FillWithThemeColorOptions;
            pickerFillWithFillColor.SelectedColor = variables.Options.FillWithFillColorOptions;
            nudTransparentColorSimilarity.Value = variables.Options.TransparentColorSimilarityPercentOptions;
            nudFloodFillGap.Value = variables.Options.FloodFillGapOptions;
            cmbFontName.Text = variables.Options.FontNameOptions;
            chkBoldFont.Checked = variables.Options.BoldFontOptions;
            chkItalicFont.Checked = variables.Options.ItalicFontOptions;
            chkSymbolFont.Checked = variables.Options.SymbolFontOptions;
            chkUnderlineFont.Checked = variables.Options.UnderlineFontOptions;
            if (variables.LogoViewOptions == LogoViewOptions.None)
            {
                chkShowAllWhenLogoIsSmall.Checked = false;
                chkShowBoundary.Checked = false;
                chkShowCross.Checked = false;
                chkShowSizeTooLargeMessage.Checked = false;
                chkNoLogoView.Checked = true;
                chkShowAllWhenLogoIsSmall.Enabled = false;
                chkShowBoundary.Enabled = false;
                chkShowCross.Enabled = false;
                chkShowSizeTooLargeMessage.Enabled = false;
            }
            else
            {
                chkNoLogoView.Checked = false;
                chkShowAllWhenLogoIsSmall.Checked = (variables.LogoViewOptions & LogoViewOptions.ShowAllWhenLogoIsSmall) > LogoViewOptions.None;
                chkShowBoundary.Checked = (variables.LogoViewOptions & LogoViewOptions.ShowBoundary) > LogoViewOptions.None;
                chkShowCross.Checked = (variables.LogoViewOptions & LogoViewOptions.ShowCross) > LogoViewOptions.None;
                chkShowSizeTooLargeMessage.Checked = (variables.LogoViewOptions & LogoViewOptions.ShowSizeTooLargeMessage) > LogoViewOptions.None;
            }
            nudLogoMargin.Value = variables.LogoMargin;
        }

        private void SaveVariables(CanvasEnvironmentVariables variables)
        {
            variables.WindowColor = pickerWindowColor.SelectedColor;
            variables.CursorColor = pickerCursorColor.SelectedColor;
            variables.ModifiedShapeColor = pickerModifiedShapeColor.SelectedColor;
            variables.SelectedShapeColor = pickerSelectedShapeColor.SelectedColor;
            variables.CrossingMarkerColor = pickerCrossingMarkerColor.SelectedColor;
            variables.GridDotOrLineColor = pickerGridDotOrLineColor.SelectedColor;
            variables.AxisLineColor = pickerAxisLineColor.SelectedColor;
            variables.CadBackColor = pickerCadBackColor.SelectedColor;
            variables.HiddenLabelColor = pickerHiddenLabelColor.SelectedColor;
            variables.HiddenLabelBorderColor = pickerHiddenLabelBorderColor.SelectedColor;
            variables.ShowMessageBackColor = pickerShowMessageBackColor.SelectedColor;
            variables.ShowMessageBorderColor = pickerShowMessageBorderColor.SelectedColor;
            variables.ShowMessageTextColor = pickerShowMessageTextColor.SelectedColor;
            variables.Dialog.DialogBackColor = pickerDialogBackColor.SelectedColor;
            variables.Dialog.DialogTextColor = pickerDialogTextColor.SelectedColor;
            variables.Dialog.DialogBorderColor = pickerDialogBorderColor.SelectedColor;
            try
            {
                variables.Dialog.DialogFont = (Font)new FontConverter().ConvertFromString(txtDialogFont.Text);
            }
            catch (Exception)
            {
                // Text that is not a font description keeps the current dialog font.
            }
            variables.Dialog.ShowDialogBorder = chkShowDialogBorder.Checked;
            variables.DefaultShapeArrangerHandleSize = nudShapeArrangerHandleSize.Value;
            variables.SelectionBoxGap = nudSelectionBoxGap.Value;
            variables.HiddenLabelTextHeight = nudHiddenLabelTextHeight.Value;
            variables.AngleSnapGap = nudAngleSnapGap.Value;
            variables.SnapRadius = nudSnapRadius.Value;
            variables.AngleStep = nudAngleStep.Value;
            variables.NudgeMode = (radioNudgeReal.Checked ? NudgeMode.Real : NudgeMode.Pixel);
            variables.Grid.GridGapX = nudGridGapX.Value;
            variables.Grid.GridGapY = nudGridGapY.Value;
            variables.Grid.GridSpacingX = nudGridSpacingX.Value;
            variables.Grid.GridSpacingY = nudGridSpacingY.Value;
            variables.Grid.GridAngle = nudGridAngle.Value * 3.1415927f / 180f;
            variables.Grid.Size.GridWidth.Width = nudGridWidthWidth.Value;
            variables.Grid.Size.GridWidth.InvertedWidth = nudGridWidthInvertedWidth.Value;
            variables.Grid.Size.GridHeight.Width = nudGridHeightWidth.Value;
            variables.Grid.Size.GridHeight.InvertedWidth = nudGridHeightInvertedWidth.Value;
            variables.Grid.GridCrossingLineWidth = nudGridCrossingLineWidth.Value;
            variables.Grid.GridCrossingLineColor = pickerGridCrossingLineColor.SelectedColor;
            variables.LineSnap.LineSnapDistanceX = nudLineSnapDistanceX.Value;
            variables.LineSnap.LineSnapDistanceY = nudLineSnapDistanceY.Value;
            variables.LineSnap.LineSnapGap = nudLineSnapGap.Value;
            variables.LineSnap.LineSnapDashedGuide = chkLineSnapDashedGuide.Checked;
            variables.LineSnap.LineSnapAngle = nudLineSnapAngle.Value * 3.1415927f / 180f;
            variables.NeedsConfirmationToMaximize = chkNeedsConfirmationToMaximize.Checked;
            variables.NeedsConfirmationToMirror = chkNeedsConfirmationToMirror.Checked;
            variables.NeedsConfirmationToZoom = chkNeedsConfirmationToZoom.Checked;
            variables.NeedsConfirmationToLockOrUnlock = chkNeedsConfirmationToLockOrUnlock.Checked;
            variables.NeedsConfirmationToCenter = chkNeedsConfirmationToCenter.Checked;
            variables.NeedsConfirmationToDistribute = chkNeedsConfirmationToDistribute.Checked;
            variables.NeedsConfirmationToOrder = chkNeedsConfirmationToOrder.Checked;
            variables.NeedsConfirmationToLock = chkNeedsConfirmationToLock.Checked;
            variables.ShapeSnapGap = nudShapeSnapGap.Value;
            variables.SelectionMethods = CanvasSelectionMethods.None;
            if (chkClearSelectionWhenNothingSelected.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.ClearSelectionWhenNothingSelected);
            }
            if (chkClickInsideTheShape.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.ClickInsideTheShape);
            }
            if (chkClickOnTheShape.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.ClickOnTheShape);
            }
            if (chkCrossingWindow.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.CrossingWindow);
            }
            if (chkNoMultipleSelection.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.NoMultipleSelection);
            }
            if (chkShiftToToggle.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.ShiftToToggle);
            }
            if (chkShiftToRemove.Checked)
            {
                variables.SelectionMethods = (variables.SelectionMethods | CanvasSelectionMethods.ShiftToRemove);
            }
            if (radioGridNone.Checked)
            {
                variables.Grid.GridStyle = GridStyle.None;
            }
            else if (radioGridDot.Checked)
            {
                variables.Grid.GridStyle = GridStyle.Dot;
            }
            else if (radioGridLine.Checked)
            {
                variables.Grid.GridStyle = GridStyle.Line;
            }
            variables.AngleArcRadius = nudAngleArcRadius.Value;
            variables.LowestDisplayedTextSize = nudLowestDisplayedTextSize.Value;
            variables.AnchorPointGap = nudAnchorPointGap.Value;
            variables.Options.FillWithBackgroundColorOptions = pickerFillWithBackgroundColor.SelectedColor;
            variables.Options.FillWithThemeColorOptions = pickerFillWithThemeColor.SelectedColor;
            variables.Options.FillWithFillColorOptions = pickerFillWithFillColor.SelectedColor;
            variables.Options.TransparentColorSimilarityPercentOptions = (int)nudTransparentColorSimilarity.Value;
            variables.Options.FloodFillGapOptions = nudFloodFillGap.Value;
            variables.Options.FontNameOptions = cmbFontName.Text;
            variables.Options.BoldFontOptions = chkBoldFont.Checked;
            variables.Options.ItalicFontOptions = chkItalicFont.Checked;
            variables.Options.SymbolFontOptions = chkSymbolFont.Checked;
            variables.Options.UnderlineFontOptions = chkUnderlineFont.Checked;
            if (chkNoLogoView.Checked)
            {
                variables.LogoViewOptions = LogoViewOptions.None;
            }
            else
            {
                variables.LogoViewOptions = LogoViewOptions.None;
                if (chkShowBoundary.Checked)
                {
                    variables.LogoViewOptions = (variables.LogoViewOptions | LogoViewOptions.ShowBoundary);
                }
                if (chkShowCross.Checked)
                {
                    variables.LogoViewOptions = (variables.LogoViewOptions | LogoViewOptions.ShowCross);
                }
                if (chkShowAllWhenLogoIsSmall.Checked)
                {
                    variables.LogoViewOptions = (variables.LogoViewOptions | LogoViewOptions.ShowAllWhenLogoIsSmall);
                }
                if (chkShowSizeTooLargeMessage.Checked)
                {
                    variables.LogoViewOptions = (variables.LogoViewOptions | LogoViewOptions.ShowSizeTooLargeMessage);
                }
            }
            variables.LogoMargin = (int)nudLogoMargin.Value;
        }

        private void ClickOnTheShape_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void CrossingWindow_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void ClickInsideTheShape_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void ClearSelectionWhenNothingSelected_CheckedChanged(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void NoMultipleSelection_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNoMultipleSelection.Checked)
            {
                chkShiftToRemove.Checked = false;
                chkShiftToRemove.Enabled = false;
            }
            else if (!chkShiftToToggle.Checked)
            {
                chkShiftToRemove.Enabled = true;
            }
            ApplyChanges();
        }

        private void ShiftToToggle_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShiftToToggle.Checked)
            {
                chkShiftToRemove.Enabled = false;
                chkShiftToRemove.Checked = false;
            }
            else if (!chkNoMultipleSelection.Checked)
            {
                chkShiftToRemove.Enabled = true;
            }
            ApplyChanges();
        }

        private void ShiftToRemove_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShiftToRemove.Checked)
            {
                chkShiftToToggle.Enabled = false;
                chkShiftToToggle.Checked = false;
                chkNoMultipleSelection.Enabled = false;
                chkNoMultipleSelection.Checked = false;
            }
            else
            {
                chkShiftToToggle.Enabled = true;
                chkNoMultipleSelection.Enabled = true;
            }
            ApplyChanges();
        }

        private bool ValidateInputs()
        {
            bool flag = ModuleProject.ValidateNumericTextBoxes(new NumericTextBox[]
            {
                nudShapeArrangerHandleSize,
                nudSelectionBoxGap,
                nudGridAngle,
                nudGridGapX,
                nudGridGapY,
                nudGridHeightWidth,
                nudGridHeightInvertedWidth,
                nudGridWidthWidth,
                nudGridWidthInvertedWidth,
                nudLineSnapDistanceX,
                nudGridSpacingX,
                nudGridSpacingY,
                nudHiddenLabelTextHeight,
                nudLowestDisplayedTextSize,
                nudAnchorPointGap,
                nudAngleSnapGap,
                nudLineSnapDistanceY,
                nudAngleStep,
                nudLineSnapGap,
                nudAngleArcRadius,
                nudFloodFillGap,
                nudTransparentColorSimilarity,
                nudLogoMargin,
                nudLineSnapAngle
            });
            if (flag & chkShiftToRemove.Checked)
            {
                if (chkShiftToToggle.Checked || chkNoMultipleSelection.Checked)
                {
                    flag = false;
                }
            }
            if (flag & chkShiftToToggle.Checked)
            {
                if (chkShiftToRemove.Checked)
                {
                    flag = false;
                }
                chkShiftToRemove.Checked = false;
            }
            if (flag && chkNoMultipleSelection.Checked && chkShiftToRemove.Checked)
            {
                flag = false;
            }
            return flag;
        }

        private void FillFontNames()
        {
            FontFamily[] families = new InstalledFontCollection().Families;
            List<object> list = new List<object>();
            foreach (FontFamily fontFamily in families)
            {
                if (fontFamily.IsStyleAvailable(FontStyle.Regular))
                {
                    list.Add(fontFamily.Name);
                }
            }
            cmbFontName.Items.AddRange(list.ToArray());
            cmbFontName.Text = "메이리오";
        }

        public void SetVariables(CanvasEnvironmentVariables variables)
        {
            originalVariables = variables;
            if (originalVariables == null)
            {
                originalVariables = new CanvasEnvironmentVariables();
            }
            modifiedVariables = (CanvasEnvironmentVariables)originalVariables.Clone();
            LoadVariables(originalVariables);
        }

        private void TabPageGrid_Click(object sender, EventArgs e)
        {
        }

        private void LoadDefaults_Click(object sender, EventArgs e)
        {
            CanvasEnvironmentVariables canvasEnvironmentVariables = new CanvasEnvironmentVariables();
            LoadVariables(canvasEnvironmentVariables);
            ApplyChanges();
        }

        private void SaveToFile_Click(object sender, EventArgs e)
        {
            if (ValidateInputs())
            {
                SaveVariables(modifiedVariables);
                try
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
                        using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
                        {
                            modifiedVariables.WriteFile(binaryWriter);
                        }
                    }
                }
                catch
                {
                    MessageBoxOptions options = 0;
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        options = (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    MessageBox.Show(StringTable.Get(16924), Resources.PopupTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
                }
            }
        }

        private void LoadFromFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    CanvasEnvironmentVariables canvasEnvironmentVariables = new CanvasEnvironmentVariables();
                    using (FileStream fileStream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                    using (BinaryReader binaryReader = new BinaryReader(fileStream))
                    {
                        canvasEnvironmentVariables.ReadFile(binaryReader);
                    }
                    LoadVariables(canvasEnvironmentVariables);
                    ApplyChanges();
                }
                catch
                {
                    MessageBoxOptions options = 0;
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        options = (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign);
                    }
                    MessageBox.Show(StringTable.Get(16983), Resources.PopupTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, options);
                }
            }
        }

        private void AnyValue_Changed(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void NoLogoView_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNoLogoView.Checked)
            {
                chkShowAllWhenLogoIsSmall.Checked = false;
                chkShowBoundary.Checked = false;
                chkShowCross.Checked = false;
                chkShowSizeTooLargeMessage.Checked = false;
                chkShowAllWhenLogoIsSmall.Enabled = false;
                chkShowBoundary.Enabled = false;
                chkShowCross.Enabled = false;
                chkShowSizeTooLargeMessage.Enabled = false;
            }
            else
            {
                chkShowAllWhenLogoIsSmall.Enabled = true;
                chkShowBoundary.Enabled = true;
                chkShowCross.Enabled = true;
                chkShowSizeTooLargeMessage.Enabled = true;
            }
            ApplyChanges();
        }

        private void DialogFontButton_Click(object sender, EventArgs e)
        {
            FontDialog fontDialog = new FontDialog();
            try
            {
                fontDialog.Font = (Font)new FontConverter().ConvertFromString(txtDialogFont.Text);
            }
            catch (Exception)
            {
                // Text that is not a font description leaves the dialog on its default font.
            }
            if (fontDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtDialogFont.Text = new FontConverter().ConvertToString(fontDialog.Font);
                ApplyChanges();
            }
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
            btnOk = new Button();
            btnCancel = new Button();
            tabControl = new TabControl();
            tabPageColors = new TabPage();
            tableLayoutColors = new TableLayoutPanel();
            lblWindowColor = new Label();
            pickerCursorColor = new ColorPicker();
            pickerWindowColor = new ColorPicker();
            pickerShowMessageTextColor = new ColorPicker();
            lblCursorColor = new Label();
            pickerCadBackColor = new ColorPicker();
            pickerSelectedShapeColor = new ColorPicker();
            pickerAxisLineColor = new ColorPicker();
            lblSelectedShapeColor = new Label();
            pickerGridDotOrLineColor = new ColorPicker();
            pickerCrossingMarkerColor = new ColorPicker();
            lblModifiedShapeColor = new Label();
            lblCrossingMarkerColor = new Label();
            pickerModifiedShapeColor = new ColorPicker();
            lblGridDotOrLineColor = new Label();
            lblAxisLineColor = new Label();
            lblShowMessageTextColor = new Label();
            lblCadBackColor = new Label();
            tabPageSizes = new TabPage();
            lblHiddenLabelTextHeight = new Label();
            lblSelectionBoxGap = new Label();
            lblShapeArrangerHandleSize = new Label();
            nudHiddenLabelTextHeight = new NumericTextBox();
            nudSelectionBoxGap = new NumericTextBox();
            nudShapeArrangerHandleSize = new NumericTextBox();
            tabPageSnap = new TabPage();
            nudLineSnapAngle = new NumericTextBox();
            lblLineSnapAngle = new Label();
            chkLineSnapDashedGuide = new CheckBox();
            lblLineSnapGap = new Label();
            lblLineSnapDistanceY = new Label();
            lblLineSnapDistance = new Label();
            lblLineSnapDistanceX = new Label();
            lblLineSnapDashedGuide = new Label();
            nudLineSnapGap = new NumericTextBox();
            nudLineSnapDistanceY = new NumericTextBox();
            nudLineSnapDistanceX = new NumericTextBox();
            tabPageGrid = new TabPage();
            lblNeedsConfirmationToDistribute = new Label();
            chkNeedsConfirmationToDistribute = new CheckBox();
            grpGridStyle = new GroupBox();
            radioGridLine = new RadioButton();
            radioGridDot = new RadioButton();
            radioGridNone = new RadioButton();
            lblGridCrossingLineColor = new Label();
            lblGridHeightInvertedWidth = new Label();
            lblGridHeightWidth = new Label();
            lblGridWidthInvertedWidth = new Label();
            lblGridWidthWidth = new Label();
            lblGridWidth = new Label();
            lblGridGapY = new Label();
            lblGridGapX = new Label();
            lblGridAngle = new Label();
            lblGridSpacingY = new Label();
            lblGridCrossingLineWidth = new Label();
            lblGridSpacingX = new Label();
            pickerGridCrossingLineColor = new ColorPicker();
            nudGridHeightInvertedWidth = new NumericTextBox();
            nudGridHeightWidth = new NumericTextBox();
            nudGridWidthInvertedWidth = new NumericTextBox();
            nudGridWidthWidth = new NumericTextBox();
            nudGridGapY = new NumericTextBox();
            nudGridGapX = new NumericTextBox();
            nudGridAngle = new NumericTextBox();
            nudGridSpacingY = new NumericTextBox();
            nudGridCrossingLineWidth = new NumericTextBox();
            nudGridSpacingX = new NumericTextBox();
            tabPageSelection = new TabPage();
            pickerShowMessageBorderColor = new ColorPicker();
            lblShowMessageBorderColor = new Label();
            lblShowMessageBackColor = new Label();
            lblHiddenLabelBorderColor = new Label();
            lblHiddenLabelColor = new Label();
            chkClearSelectionWhenNothingSelected = new CheckBox();
            chkShiftToRemove = new CheckBox();
            chkShiftToToggle = new CheckBox();
            chkNoMultipleSelection = new CheckBox();
            chkClickInsideTheShape = new CheckBox();
            chkCrossingWindow = new CheckBox();
            chkClickOnTheShape = new CheckBox();
            lblSelectionMethods = new Label();
            lblAngleStep = new Label();
            lblShowMessage = new Label();
            lblHiddenLabel = new Label();
            pickerShowMessageBackColor = new ColorPicker();
            nudAngleStep = new NumericTextBox();
            pickerHiddenLabelBorderColor = new ColorPicker();
            pickerHiddenLabelColor = new ColorPicker();
            tabPageDisplay = new TabPage();
            grpLogoView = new GroupBox();
            lblShowAllWhenLogoIsSmall = new Label();
            lblLogoMargin = new Label();
            lblShowSizeTooLargeMessage = new Label();
            lblShowCross = new Label();
            nudLogoMargin = new NumericTextBox();
            chkShowAllWhenLogoIsSmall = new CheckBox();
            chkShowSizeTooLargeMessage = new CheckBox();
            chkShowCross = new CheckBox();
            lblNoLogoView = new Label();
            chkNoLogoView = new CheckBox();
            lblShowBoundary = new Label();
            chkShowBoundary = new CheckBox();
            lblAnchorPointGap = new Label();
            lblLowestDisplayedTextSize = new Label();
            lblAngleArcRadius = new Label();
            nudAnchorPointGap = new NumericTextBox();
            nudLowestDisplayedTextSize = new NumericTextBox();
            nudAngleArcRadius = new NumericTextBox();
            tabPageEditing = new TabPage();
            nudShapeSnapGap = new NumericTextBox();
            lblShapeSnapGap = new Label();
            chkNeedsConfirmationToLock = new CheckBox();
            lblNeedsConfirmationToLock = new Label();
            chkNeedsConfirmationToMirror = new CheckBox();
            lblNeedsConfirmationToMirror = new Label();
            chkNeedsConfirmationToLockOrUnlock = new CheckBox();
            chkNeedsConfirmationToCenter = new CheckBox();
            chkNeedsConfirmationToMaximize = new CheckBox();
            chkNeedsConfirmationToOrder = new CheckBox();
            lblNeedsConfirmationToCenter = new Label();
            lblNeedsConfirmationToLockOrUnlock = new Label();
            lblNeedsConfirmationToOrder = new Label();
            chkNeedsConfirmationToZoom = new CheckBox();
            lblNeedsConfirmationToMaximize = new Label();
            lblNeedsConfirmationToZoom = new Label();
            tabPageFill = new TabPage();
            lblFloodFillGap = new Label();
            cmbFontName = new ComboBox();
            chkItalicFont = new CheckBox();
            chkSymbolFont = new CheckBox();
            chkUnderlineFont = new CheckBox();
            lblFontStyle = new Label();
            chkBoldFont = new CheckBox();
            lblFontName = new Label();
            lblTransparentColorSimilarity = new Label();
            lblFillWithThemeColor = new Label();
            lblFillWithFillColor = new Label();
            lblFillWithBackgroundColor = new Label();
            nudFloodFillGap = new NumericTextBox();
            nudTransparentColorSimilarity = new NumericTextBox();
            pickerFillWithThemeColor = new ColorPicker();
            pickerFillWithFillColor = new ColorPicker();
            pickerFillWithBackgroundColor = new ColorPicker();
            tabPageProject = new TabPage();
            btnSaveToFile = new Button();
            btnLoadFromFile = new Button();
            btnLoadDefaults = new Button();
            tabPageDialog = new TabPage();
            lblShowDialogBorder = new Label();
            chkShowDialogBorder = new CheckBox();
            btnDialogFont = new Button();
            txtDialogFont = new TextBox();
            lblDialogFont = new Label();
            lblDialogBorderColor = new Label();
            lblDialogBackColor = new Label();
            lblDialogTextColor = new Label();
            pickerDialogBorderColor = new ColorPicker();
            pickerDialogBackColor = new ColorPicker();
            pickerDialogTextColor = new ColorPicker();
            tabPageEtc = new TabPage();
            lblSnapRadius = new Label();
            nudSnapRadius = new NumericTextBox();
            lblAngleSnapGap = new Label();
            nudAngleSnapGap = new NumericTextBox();
            radioNudgeReal = new RadioButton();
            radioNudgePixel = new RadioButton();
            tabControl.SuspendLayout();
            tabPageColors.SuspendLayout();
            tableLayoutColors.SuspendLayout();
            tabPageSizes.SuspendLayout();
            tabPageSnap.SuspendLayout();
            tabPageGrid.SuspendLayout();
            grpGridStyle.SuspendLayout();
            tabPageSelection.SuspendLayout();
            tabPageDisplay.SuspendLayout();
            grpLogoView.SuspendLayout();
            tabPageEditing.SuspendLayout();
            tabPageFill.SuspendLayout();
            tabPageProject.SuspendLayout();
            tabPageDialog.SuspendLayout();
            tabPageEtc.SuspendLayout();
            base.SuspendLayout();
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(258, 337);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 0;
            btnOk.Text = StringTable.Get(17055);
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += OkButton_Click;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(339, 337);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = StringTable.Get(17079);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += CancelButton_Click;
            tabControl.Controls.Add(tabPageColors);
            tabControl.Controls.Add(tabPageSizes);
            tabControl.Controls.Add(tabPageSnap);
            tabControl.Controls.Add(tabPageGrid);
            tabControl.Controls.Add(tabPageSelection);
            tabControl.Controls.Add(tabPageDisplay);
            tabControl.Controls.Add(tabPageEditing);
            tabControl.Controls.Add(tabPageFill);
            tabControl.Controls.Add(tabPageProject);
            tabControl.Controls.Add(tabPageDialog);
            tabControl.Controls.Add(tabPageEtc);
            tabControl.Location = new Point(12, 12);
            tabControl.Multiline = true;
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(402, 314);
            tabControl.SizeMode = TabSizeMode.FillToRight;
            tabControl.TabIndex = 1;
            tabPageColors.Controls.Add(tableLayoutColors);
            tabPageColors.Location = new Point(4, 40);
            tabPageColors.Name = "tabPageColors";
            tabPageColors.Padding = new Padding(3);
            tabPageColors.Size = new Size(394, 270);
            tabPageColors.TabIndex = 0;
            tabPageColors.Text = StringTable.Get(17132);
            tabPageColors.UseVisualStyleBackColor = true;
            tableLayoutColors.ColumnCount = 2;
            tableLayoutColors.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 177f));
            tableLayoutColors.ColumnStyles.Add(new ColumnStyle());
            tableLayoutColors.Controls.Add(lblWindowColor, 0, 1);
            tableLayoutColors.Controls.Add(pickerCursorColor, 1, 8);
            tableLayoutColors.Controls.Add(pickerWindowColor, 1, 1);
            tableLayoutColors.Controls.Add(pickerShowMessageTextColor, 1, 7);
            tableLayoutColors.Controls.Add(lblCursorColor, 0, 8);
            tableLayoutColors.Controls.Add(pickerCadBackColor, 1, 6);
            tableLayoutColors.Controls.Add(pickerSelectedShapeColor, 1, 0);
            tableLayoutColors.Controls.Add(pickerAxisLineColor, 1, 5);
            tableLayoutColors.Controls.Add(lblSelectedShapeColor, 0, 0);
            tableLayoutColors.Controls.Add(pickerGridDotOrLineColor, 1, 4);
            tableLayoutColors.Controls.Add(pickerCrossingMarkerColor, 1, 3);
            tableLayoutColors.Controls.Add(lblModifiedShapeColor, 0, 2);
            tableLayoutColors.Controls.Add(lblCrossingMarkerColor, 0, 3);
            tableLayoutColors.Controls.Add(pickerModifiedShapeColor, 1, 2);
            tableLayoutColors.Controls.Add(lblGridDotOrLineColor, 0, 4);
            tableLayoutColors.Controls.Add(lblAxisLineColor, 0, 5);
            tableLayoutColors.Controls.Add(lblShowMessageTextColor, 0, 7);
            tableLayoutColors.Controls.Add(lblCadBackColor, 0, 6);
            tableLayoutColors.Location = new Point(23, 24);
            tableLayoutColors.Name = "tableLayoutPanel1";
            tableLayoutColors.RowCount = 9;
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.RowStyles.Add(new RowStyle());
            tableLayoutColors.Size = new Size(255, 204);
            tableLayoutColors.TabIndex = 5;
            lblWindowColor.Anchor = AnchorStyles.Left;
            lblWindowColor.AutoSize = true;
            lblWindowColor.Location = new Point(3, 32);
            lblWindowColor.Name = "label2";
            lblWindowColor.Size = new Size(53, 13);
            lblWindowColor.TabIndex = 0;
            lblWindowColor.Text = StringTable.Get(17193);
            pickerCursorColor.SelectedColor = 0;
            pickerCursorColor.Location = new Point(180, 211);
            pickerCursorColor.Name = "pickerCursorColor";
            pickerCursorColor.ReadOnlySelectedColor = false;
            pickerCursorColor.Size = new Size(24, 20);
            pickerCursorColor.TabIndex = 4;
            pickerWindowColor.Anchor = AnchorStyles.Left;
            pickerWindowColor.SelectedColor = 0;
            pickerWindowColor.Location = new Point(180, 29);
            pickerWindowColor.Name = "pickerWindowColor";
            pickerWindowColor.ReadOnlySelectedColor = false;
            pickerWindowColor.Size = new Size(24, 20);
            pickerWindowColor.TabIndex = 1;
            pickerWindowColor.SelectedColorChanged += AnyValue_Changed;
            pickerShowMessageTextColor.Anchor = AnchorStyles.Left;
            pickerShowMessageTextColor.SelectedColor = 0;
            pickerShowMessageTextColor.Location = new Point(180, 185);
            pickerShowMessageTextColor.Name = "pickerCrossingMarkerColor";
            pickerShowMessageTextColor.ReadOnlySelectedColor = false;
            pickerShowMessageTextColor.Size = new Size(24, 20);
            pickerShowMessageTextColor.TabIndex = 2;
            pickerShowMessageTextColor.SelectedColorChanged += AnyValue_Changed;
            lblCursorColor.AutoSize = true;
            lblCursorColor.Location = new Point(3, 208);
            lblCursorColor.Name = "label9";
            lblCursorColor.Size = new Size(123, 13);
            lblCursorColor.TabIndex = 3;
            lblCursorColor.Text = StringTable.Get(17336);
            pickerCadBackColor.Anchor = AnchorStyles.Left;
            pickerCadBackColor.SelectedColor = 0;
            pickerCadBackColor.Location = new Point(180, 159);
            pickerCadBackColor.Name = "pickerModifiedShapeColor";
            pickerCadBackColor.ReadOnlySelectedColor = false;
            pickerCadBackColor.Size = new Size(24, 20);
            pickerCadBackColor.TabIndex = 2;
            pickerCadBackColor.SelectedColorChanged += AnyValue_Changed;
            pickerSelectedShapeColor.Anchor = AnchorStyles.Left;
            pickerSelectedShapeColor.SelectedColor = 0;
            pickerSelectedShapeColor.Location = new Point(180, 3);
            pickerSelectedShapeColor.Name = "pickerSelectedShapeColor";
            pickerSelectedShapeColor.ReadOnlySelectedColor = false;
            pickerSelectedShapeColor.Size = new Size(24, 20);
            pickerSelectedShapeColor.TabIndex = 1;
            pickerSelectedShapeColor.SelectedColorChanged += AnyValue_Changed;
            pickerAxisLineColor.Anchor = AnchorStyles.Left;
            pickerAxisLineColor.SelectedColor = 0;
            pickerAxisLineColor.Location = new Point(180, 133);
            pickerAxisLineColor.Name = "pickerAxisLineColor";
            pickerAxisLineColor.ReadOnlySelectedColor = false;
            pickerAxisLineColor.Size = new Size(24, 20);
            pickerAxisLineColor.TabIndex = 2;
            pickerAxisLineColor.SelectedColorChanged += AnyValue_Changed;
            lblSelectedShapeColor.Anchor = AnchorStyles.Left;
            lblSelectedShapeColor.AutoSize = true;
            lblSelectedShapeColor.Location = new Point(3, 6);
            lblSelectedShapeColor.Name = "label1";
            lblSelectedShapeColor.Size = new Size(100, 13);
            lblSelectedShapeColor.TabIndex = 0;
            lblSelectedShapeColor.Text = StringTable.Get(17527);
            pickerGridDotOrLineColor.Anchor = AnchorStyles.Left;
            pickerGridDotOrLineColor.SelectedColor = 0;
            pickerGridDotOrLineColor.Location = new Point(180, 107);
            pickerGridDotOrLineColor.Name = "pickerGridLineColor";
            pickerGridDotOrLineColor.ReadOnlySelectedColor = false;
            pickerGridDotOrLineColor.Size = new Size(24, 20);
            pickerGridDotOrLineColor.TabIndex = 1;
            pickerGridDotOrLineColor.SelectedColorChanged += AnyValue_Changed;
            pickerCrossingMarkerColor.Anchor = AnchorStyles.Left;
            pickerCrossingMarkerColor.SelectedColor = 0;
            pickerCrossingMarkerColor.Location = new Point(180, 81);
            pickerCrossingMarkerColor.Name = "pickerTransparentColor";
            pickerCrossingMarkerColor.ReadOnlySelectedColor = false;
            pickerCrossingMarkerColor.Size = new Size(24, 20);
            pickerCrossingMarkerColor.TabIndex = 1;
            pickerCrossingMarkerColor.SelectedColorChanged += AnyValue_Changed;
            lblModifiedShapeColor.Anchor = AnchorStyles.Left;
            lblModifiedShapeColor.AutoSize = true;
            lblModifiedShapeColor.Location = new Point(3, 58);
            lblModifiedShapeColor.Name = "label5";
            lblModifiedShapeColor.Size = new Size(131, 13);
            lblModifiedShapeColor.TabIndex = 0;
            lblModifiedShapeColor.Text = StringTable.Get(17687);
            lblCrossingMarkerColor.Anchor = AnchorStyles.Left;
            lblCrossingMarkerColor.AutoSize = true;
            lblCrossingMarkerColor.Location = new Point(3, 84);
            lblCrossingMarkerColor.Name = "label6";
            lblCrossingMarkerColor.Size = new Size(112, 13);
            lblCrossingMarkerColor.TabIndex = 0;
            lblCrossingMarkerColor.Text = StringTable.Get(17747);
            pickerModifiedShapeColor.Anchor = AnchorStyles.Left;
            pickerModifiedShapeColor.SelectedColor = 0;
            pickerModifiedShapeColor.Location = new Point(180, 55);
            pickerModifiedShapeColor.Name = "pickerSelectedModifiedShapeColor";
            pickerModifiedShapeColor.ReadOnlySelectedColor = false;
            pickerModifiedShapeColor.Size = new Size(24, 20);
            pickerModifiedShapeColor.TabIndex = 1;
            pickerModifiedShapeColor.SelectedColorChanged += AnyValue_Changed;
            lblGridDotOrLineColor.Anchor = AnchorStyles.Left;
            lblGridDotOrLineColor.AutoSize = true;
            lblGridDotOrLineColor.Location = new Point(3, 110);
            lblGridDotOrLineColor.Name = "label4";
            lblGridDotOrLineColor.Size = new Size(151, 13);
            lblGridDotOrLineColor.TabIndex = 0;
            lblGridDotOrLineColor.Text = StringTable.Get(17854);
            lblAxisLineColor.Anchor = AnchorStyles.Left;
            lblAxisLineColor.AutoSize = true;
            lblAxisLineColor.Location = new Point(3, 136);
            lblAxisLineColor.Name = "label11";
            lblAxisLineColor.Size = new Size(108, 13);
            lblAxisLineColor.TabIndex = 0;
            lblAxisLineColor.Text = StringTable.Get(17928);
            lblShowMessageTextColor.Anchor = AnchorStyles.Left;
            lblShowMessageTextColor.AutoSize = true;
            lblShowMessageTextColor.Location = new Point(3, 188);
            lblShowMessageTextColor.Name = "label7";
            lblShowMessageTextColor.Size = new Size(100, 13);
            lblShowMessageTextColor.TabIndex = 0;
            lblShowMessageTextColor.Text = StringTable.Get(17986);
            lblCadBackColor.Anchor = AnchorStyles.Left;
            lblCadBackColor.AutoSize = true;
            lblCadBackColor.Location = new Point(3, 162);
            lblCadBackColor.Name = "label12";
            lblCadBackColor.Size = new Size(135, 13);
            lblCadBackColor.TabIndex = 0;
            lblCadBackColor.Text = StringTable.Get(18038);
            tabPageSizes.Controls.Add(lblHiddenLabelTextHeight);
            tabPageSizes.Controls.Add(lblSelectionBoxGap);
            tabPageSizes.Controls.Add(lblShapeArrangerHandleSize);
            tabPageSizes.Controls.Add(nudHiddenLabelTextHeight);
            tabPageSizes.Controls.Add(nudSelectionBoxGap);
            tabPageSizes.Controls.Add(nudShapeArrangerHandleSize);
            tabPageSizes.Location = new Point(4, 40);
            tabPageSizes.Name = "tabPage3";
            tabPageSizes.Padding = new Padding(3);
            tabPageSizes.Size = new Size(394, 270);
            tabPageSizes.TabIndex = 1;
            tabPageSizes.Text = StringTable.Get(18126);
            tabPageSizes.UseVisualStyleBackColor = true;
            lblHiddenLabelTextHeight.AutoSize = true;
            lblHiddenLabelTextHeight.Location = new Point(25, 83);
            lblHiddenLabelTextHeight.Name = "label8";
            lblHiddenLabelTextHeight.Size = new Size(92, 13);
            lblHiddenLabelTextHeight.TabIndex = 1;
            lblHiddenLabelTextHeight.Text = StringTable.Get(18154);
            lblSelectionBoxGap.AutoSize = true;
            lblSelectionBoxGap.Location = new Point(25, 57);
            lblSelectionBoxGap.Name = "label3";
            lblSelectionBoxGap.Size = new Size(158, 13);
            lblSelectionBoxGap.TabIndex = 1;
            lblSelectionBoxGap.Text = StringTable.Get(18206);
            lblShapeArrangerHandleSize.AutoSize = true;
            lblShapeArrangerHandleSize.Location = new Point(25, 30);
            lblShapeArrangerHandleSize.Name = "label14";
            lblShapeArrangerHandleSize.Size = new Size(143, 13);
            lblShapeArrangerHandleSize.TabIndex = 1;
            lblShapeArrangerHandleSize.Text = StringTable.Get(18286);
            nudHiddenLabelTextHeight.IsAllowUserP = false;
            nudHiddenLabelTextHeight.IsEmptyAllowed = true;
            nudHiddenLabelTextHeight.IsNegativeAllowed = true;
            nudHiddenLabelTextHeight.IsUserPUndoAllowed = true;
            nudHiddenLabelTextHeight.BackColor = SystemColors.Window;
            nudHiddenLabelTextHeight.BorderStyle = BorderStyle.FixedSingle;
            nudHiddenLabelTextHeight.ChangeDelay = 1000;
            nudHiddenLabelTextHeight.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudHiddenLabelTextHeight.Location = new Point(211, 81);
            nudHiddenLabelTextHeight.MaximumValue = 100f;
            nudHiddenLabelTextHeight.NumberOfDecimalPlaces = 15;
            nudHiddenLabelTextHeight.MinimumValue = 1f;
            nudHiddenLabelTextHeight.Name = "nudLineSnapDistanceY";
            nudHiddenLabelTextHeight.IsMinimumValueChecked = true;
            nudHiddenLabelTextHeight.IsMaximumValueChecked = true;
            nudHiddenLabelTextHeight.SelectAllOnEnter = false;
            nudHiddenLabelTextHeight.ShowErrorMessage = true;
            nudHiddenLabelTextHeight.Size = new Size(54, 20);
            nudHiddenLabelTextHeight.TabIndex = 0;
            nudHiddenLabelTextHeight.Text = StringTable.Get(8580);
            nudHiddenLabelTextHeight.ValidBackColor = SystemColors.Window;
            nudHiddenLabelTextHeight.Value = 0f;
            nudHiddenLabelTextHeight.ValueFormat = StringTable.Get(18425);
            nudHiddenLabelTextHeight.ValuePrefix = "";
            nudHiddenLabelTextHeight.IsValuePrefixShown = true;
            nudHiddenLabelTextHeight.ValueSuffix = "";
            nudHiddenLabelTextHeight.IsValueSuffixShown = true;
            nudHiddenLabelTextHeight.NumericTextBoxValueChanged += AnyValue_Changed;
            nudSelectionBoxGap.IsAllowUserP = false;
            nudSelectionBoxGap.IsEmptyAllowed = true;
            nudSelectionBoxGap.IsNegativeAllowed = true;
            nudSelectionBoxGap.IsUserPUndoAllowed = true;
            nudSelectionBoxGap.BackColor = SystemColors.Window;
            nudSelectionBoxGap.BorderStyle = BorderStyle.FixedSingle;
            nudSelectionBoxGap.ChangeDelay = 1000;
            nudSelectionBoxGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudSelectionBoxGap.Location = new Point(211, 54);
            nudSelectionBoxGap.MaximumValue = 100f;
            nudSelectionBoxGap.NumberOfDecimalPlaces = 15;
            nudSelectionBoxGap.MinimumValue = 1f;
            nudSelectionBoxGap.Name = "nudSelectionBoxGap";
            nudSelectionBoxGap.IsMinimumValueChecked = true;
            nudSelectionBoxGap.IsMaximumValueChecked = true;
            nudSelectionBoxGap.SelectAllOnEnter = false;
            nudSelectionBoxGap.ShowErrorMessage = true;
            nudSelectionBoxGap.Size = new Size(54, 20);
            nudSelectionBoxGap.TabIndex = 0;
            nudSelectionBoxGap.Text = StringTable.Get(8580);
            nudSelectionBoxGap.ValidBackColor = SystemColors.Window;
            nudSelectionBoxGap.Value = 0f;
            nudSelectionBoxGap.ValueFormat = StringTable.Get(18493);
            nudSelectionBoxGap.ValuePrefix = "";
            nudSelectionBoxGap.IsValuePrefixShown = true;
            nudSelectionBoxGap.ValueSuffix = "";
            nudSelectionBoxGap.IsValueSuffixShown = true;
            nudSelectionBoxGap.NumericTextBoxValueChanged += AnyValue_Changed;
            nudShapeArrangerHandleSize.IsAllowUserP = false;
            nudShapeArrangerHandleSize.IsEmptyAllowed = true;
            nudShapeArrangerHandleSize.IsNegativeAllowed = true;
            nudShapeArrangerHandleSize.IsUserPUndoAllowed = true;
            nudShapeArrangerHandleSize.BackColor = SystemColors.Window;
            nudShapeArrangerHandleSize.BorderStyle = BorderStyle.FixedSingle;
            nudShapeArrangerHandleSize.ChangeDelay = 1000;
            nudShapeArrangerHandleSize.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudShapeArrangerHandleSize.Location = new Point(211, 28);
            nudShapeArrangerHandleSize.MaximumValue = 100f;
            nudShapeArrangerHandleSize.NumberOfDecimalPlaces = 15;
            nudShapeArrangerHandleSize.MinimumValue = 1f;
            nudShapeArrangerHandleSize.Name = "nudShapeArragnerHandleSize";
            nudShapeArrangerHandleSize.IsMinimumValueChecked = true;
            nudShapeArrangerHandleSize.IsMaximumValueChecked = true;
            nudShapeArrangerHandleSize.SelectAllOnEnter = false;
            nudShapeArrangerHandleSize.ShowErrorMessage = true;
            nudShapeArrangerHandleSize.Size = new Size(54, 20);
            nudShapeArrangerHandleSize.TabIndex = 0;
            nudShapeArrangerHandleSize.Text = StringTable.Get(8580);
            nudShapeArrangerHandleSize.ValidBackColor = SystemColors.Window;
            nudShapeArrangerHandleSize.Value = 0f;
            nudShapeArrangerHandleSize.ValueFormat = StringTable.Get(18493);
            nudShapeArrangerHandleSize.ValuePrefix = "";
            nudShapeArrangerHandleSize.IsValuePrefixShown = true;
            nudShapeArrangerHandleSize.ValueSuffix = "";
            nudShapeArrangerHandleSize.IsValueSuffixShown = true;
            nudShapeArrangerHandleSize.NumericTextBoxValueChanged += AnyValue_Changed;
            tabPageSnap.Controls.Add(nudLineSnapAngle);
            tabPageSnap.Controls.Add(lblLineSnapAngle);
            tabPageSnap.Controls.Add(chkLineSnapDashedGuide);
            tabPageSnap.Controls.Add(lblLineSnapGap);
            tabPageSnap.Controls.Add(lblLineSnapDistanceY);
            tabPageSnap.Controls.Add(lblLineSnapDistance);
            tabPageSnap.Controls.Add(lblLineSnapDistanceX);
            tabPageSnap.Controls.Add(lblLineSnapDashedGuide);
            tabPageSnap.Controls.Add(nudLineSnapGap);
            tabPageSnap.Controls.Add(nudLineSnapDistanceY);
            tabPageSnap.Controls.Add(nudLineSnapDistanceX);
            tabPageSnap.Location = new Point(4, 40);
            tabPageSnap.Name = "tabPageSnap";
            tabPageSnap.Size = new Size(394, 270);
            tabPageSnap.TabIndex = 2;
            tabPageSnap.Text = StringTable.Get(18578);
            tabPageSnap.UseVisualStyleBackColor = true;
            nudLineSnapAngle.IsAllowUserP = false;
            nudLineSnapAngle.IsEmptyAllowed = false;
            nudLineSnapAngle.IsNegativeAllowed = false;
            nudLineSnapAngle.IsUserPUndoAllowed = true;
            nudLineSnapAngle.BackColor = SystemColors.Window;
            nudLineSnapAngle.BorderStyle = BorderStyle.FixedSingle;
            nudLineSnapAngle.ChangeDelay = 1000;
            nudLineSnapAngle.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLineSnapAngle.Location = new Point(210, 128);
            nudLineSnapAngle.MaximumValue = 360f;
            nudLineSnapAngle.NumberOfDecimalPlaces = 15;
            nudLineSnapAngle.MinimumValue = 0f;
            nudLineSnapAngle.Name = "nudLineSnapAngle";
            nudLineSnapAngle.IsMinimumValueChecked = true;
            nudLineSnapAngle.IsMaximumValueChecked = true;
            nudLineSnapAngle.SelectAllOnEnter = false;
            nudLineSnapAngle.ShowErrorMessage = true;
            nudLineSnapAngle.Size = new Size(54, 20);
            nudLineSnapAngle.TabIndex = 8;
            nudLineSnapAngle.Text = StringTable.Get(18644);
            nudLineSnapAngle.ValidBackColor = SystemColors.Window;
            nudLineSnapAngle.Value = 45f;
            nudLineSnapAngle.ValueFormat = StringTable.Get(18649);
            nudLineSnapAngle.ValuePrefix = "";
            nudLineSnapAngle.IsValuePrefixShown = true;
            nudLineSnapAngle.ValueSuffix = "";
            nudLineSnapAngle.IsValueSuffixShown = true;
            lblLineSnapAngle.AutoSize = true;
            lblLineSnapAngle.Location = new Point(24, 130);
            lblLineSnapAngle.Name = "label2";
            lblLineSnapAngle.Size = new Size(157, 13);
            lblLineSnapAngle.TabIndex = 7;
            lblLineSnapAngle.Text = StringTable.Get(18669);
            chkLineSnapDashedGuide.AutoSize = true;
            chkLineSnapDashedGuide.Location = new Point(210, 25);
            chkLineSnapDashedGuide.Name = "chkLineSnapDashedGuide";
            chkLineSnapDashedGuide.Size = new Size(15, 14);
            chkLineSnapDashedGuide.TabIndex = 6;
            chkLineSnapDashedGuide.UseVisualStyleBackColor = true;
            chkLineSnapDashedGuide.CheckedChanged += AnyValue_Changed;
            lblLineSnapGap.AutoSize = true;
            lblLineSnapGap.Location = new Point(24, 104);
            lblLineSnapGap.Name = "label4";
            lblLineSnapGap.Size = new Size(116, 13);
            lblLineSnapGap.TabIndex = 5;
            lblLineSnapGap.Text = StringTable.Get(18802);
            lblLineSnapDistanceY.AutoSize = true;
            lblLineSnapDistanceY.Location = new Point(24, 78);
            lblLineSnapDistanceY.Name = "label6";
            lblLineSnapDistanceY.Size = new Size(161, 13);
            lblLineSnapDistanceY.TabIndex = 5;
            lblLineSnapDistanceY.Text = StringTable.Get(18862);
            lblLineSnapDistance.AutoSize = true;
            lblLineSnapDistance.Location = new Point(24, 52);
            lblLineSnapDistance.Name = "label8";
            lblLineSnapDistance.Size = new Size(149, 13);
            lblLineSnapDistance.TabIndex = 5;
            lblLineSnapDistance.Text = StringTable.Get(18940);
            lblLineSnapDistanceX.AutoSize = true;
            lblLineSnapDistanceX.Location = new Point(24, 50);
            lblLineSnapDistanceX.Name = "label10";
            lblLineSnapDistanceX.Size = new Size(154, 13);
            lblLineSnapDistanceX.TabIndex = 5;
            lblLineSnapDistanceX.Text = StringTable.Get(19014);
            lblLineSnapDashedGuide.AutoSize = true;
            lblLineSnapDashedGuide.Location = new Point(24, 24);
            lblLineSnapDashedGuide.Name = "label16";
            lblLineSnapDashedGuide.Size = new Size(154, 13);
            lblLineSnapDashedGuide.TabIndex = 5;
            lblLineSnapDashedGuide.Text = StringTable.Get(19014);
            nudLineSnapGap.IsAllowUserP = false;
            nudLineSnapGap.IsEmptyAllowed = true;
            nudLineSnapGap.IsNegativeAllowed = true;
            nudLineSnapGap.IsUserPUndoAllowed = true;
            nudLineSnapGap.BackColor = SystemColors.Window;
            nudLineSnapGap.BorderStyle = BorderStyle.FixedSingle;
            nudLineSnapGap.ChangeDelay = 1000;
            nudLineSnapGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLineSnapGap.Location = new Point(210, 102);
            nudLineSnapGap.MaximumValue = 100f;
            nudLineSnapGap.NumberOfDecimalPlaces = 15;
            nudLineSnapGap.MinimumValue = 1f;
            nudLineSnapGap.Name = "nudLineSnapGap";
            nudLineSnapGap.IsMinimumValueChecked = true;
            nudLineSnapGap.IsMaximumValueChecked = true;
            nudLineSnapGap.SelectAllOnEnter = false;
            nudLineSnapGap.ShowErrorMessage = true;
            nudLineSnapGap.Size = new Size(54, 20);
            nudLineSnapGap.TabIndex = 4;
            nudLineSnapGap.Text = StringTable.Get(8580);
            nudLineSnapGap.ValidBackColor = SystemColors.Window;
            nudLineSnapGap.Value = 0f;
            nudLineSnapGap.ValueFormat = StringTable.Get(18425);
            nudLineSnapGap.ValuePrefix = "";
            nudLineSnapGap.IsValuePrefixShown = true;
            nudLineSnapGap.ValueSuffix = "";
            nudLineSnapGap.IsValueSuffixShown = true;
            nudLineSnapGap.NumericTextBoxValueChanged += AnyValue_Changed;
            nudLineSnapDistanceY.IsAllowUserP = false;
            nudLineSnapDistanceY.IsEmptyAllowed = true;
            nudLineSnapDistanceY.IsNegativeAllowed = true;
            nudLineSnapDistanceY.IsUserPUndoAllowed = true;
            nudLineSnapDistanceY.BackColor = SystemColors.Window;
            nudLineSnapDistanceY.BorderStyle = BorderStyle.FixedSingle;
            nudLineSnapDistanceY.ChangeDelay = 1000;
            nudLineSnapDistanceY.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLineSnapDistanceY.Location = new Point(210, 76);
            nudLineSnapDistanceY.MaximumValue = 100f;
            nudLineSnapDistanceY.NumberOfDecimalPlaces = 15;
            nudLineSnapDistanceY.MinimumValue = 1f;
            nudLineSnapDistanceY.Name = "nudLineSnapDistanceY";
            nudLineSnapDistanceY.IsMinimumValueChecked = true;
            nudLineSnapDistanceY.IsMaximumValueChecked = true;
            nudLineSnapDistanceY.SelectAllOnEnter = false;
            nudLineSnapDistanceY.ShowErrorMessage = true;
            nudLineSnapDistanceY.Size = new Size(54, 20);
            nudLineSnapDistanceY.TabIndex = 4;
            nudLineSnapDistanceY.Text = StringTable.Get(8580);
            nudLineSnapDistanceY.ValidBackColor = SystemColors.Window;
            nudLineSnapDistanceY.Value = 0f;
            nudLineSnapDistanceY.ValueFormat = StringTable.Get(18649);
            nudLineSnapDistanceY.ValuePrefix = "";
            nudLineSnapDistanceY.IsValuePrefixShown = true;
            nudLineSnapDistanceY.ValueSuffix = "";
            nudLineSnapDistanceY.IsValueSuffixShown = true;
            nudLineSnapDistanceY.NumericTextBoxValueChanged += AnyValue_Changed;
            nudLineSnapDistanceX.IsAllowUserP = false;
            nudLineSnapDistanceX.IsEmptyAllowed = true;
            nudLineSnapDistanceX.IsNegativeAllowed = true;
            nudLineSnapDistanceX.IsUserPUndoAllowed = true;
            nudLineSnapDistanceX.BackColor = SystemColors.Window;
            nudLineSnapDistanceX.BorderStyle = BorderStyle.FixedSingle;
            nudLineSnapDistanceX.ChangeDelay = 1000;
            nudLineSnapDistanceX.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLineSnapDistanceX.Location = new Point(210, 48);
            nudLineSnapDistanceX.MaximumValue = 100f;
            nudLineSnapDistanceX.NumberOfDecimalPlaces = 15;
            nudLineSnapDistanceX.MinimumValue = 1f;
            nudLineSnapDistanceX.Name = "nudLineSnapDistanceX";
            nudLineSnapDistanceX.IsMinimumValueChecked = true;
            nudLineSnapDistanceX.IsMaximumValueChecked = true;
            nudLineSnapDistanceX.SelectAllOnEnter = false;
            nudLineSnapDistanceX.ShowErrorMessage = true;
            nudLineSnapDistanceX.Size = new Size(54, 20);
            nudLineSnapDistanceX.TabIndex = 4;
            nudLineSnapDistanceX.Text = StringTable.Get(8580);
            nudLineSnapDistanceX.ValidBackColor = SystemColors.Window;
            nudLineSnapDistanceX.Value = 0f;
            nudLineSnapDistanceX.ValueFormat = StringTable.Get(18649);
            nudLineSnapDistanceX.ValuePrefix = "";
            nudLineSnapDistanceX.IsValuePrefixShown = true;
            nudLineSnapDistanceX.ValueSuffix = "";
            nudLineSnapDistanceX.IsValueSuffixShown = true;
            nudLineSnapDistanceX.NumericTextBoxValueChanged += AnyValue_Changed;
            tabPageGrid.Controls.Add(lblNeedsConfirmationToDistribute);
            tabPageGrid.Controls.Add(chkNeedsConfirmationToDistribute);
            tabPageGrid.Controls.Add(grpGridStyle);
            tabPageGrid.Controls.Add(lblGridCrossingLineColor);
            tabPageGrid.Controls.Add(lblGridHeightInvertedWidth);
            tabPageGrid.Controls.Add(lblGridHeightWidth);
            tabPageGrid.Controls.Add(lblGridWidthInvertedWidth);
            tabPageGrid.Controls.Add(lblGridWidthWidth);
            tabPageGrid.Controls.Add(lblGridWidth);
            tabPageGrid.Controls.Add(lblGridGapY);
            tabPageGrid.Controls.Add(lblGridGapX);
            tabPageGrid.Controls.Add(lblGridAngle);
            tabPageGrid.Controls.Add(lblGridSpacingY);
            tabPageGrid.Controls.Add(lblGridCrossingLineWidth);
            tabPageGrid.Controls.Add(lblGridSpacingX);
            tabPageGrid.Controls.Add(pickerGridCrossingLineColor);
            tabPageGrid.Controls.Add(nudGridHeightInvertedWidth);
            tabPageGrid.Controls.Add(nudGridHeightWidth);
            tabPageGrid.Controls.Add(nudGridWidthInvertedWidth);
            tabPageGrid.Controls.Add(nudGridWidthWidth);
            tabPageGrid.Controls.Add(nudGridGapY);
            tabPageGrid.Controls.Add(nudGridGapX);
            tabPageGrid.Controls.Add(nudGridAngle);
            tabPageGrid.Controls.Add(nudGridSpacingY);
            tabPageGrid.Controls.Add(nudGridCrossingLineWidth);
            tabPageGrid.Controls.Add(nudGridSpacingX);
            tabPageGrid.Location = new Point(4, 40);
            tabPageGrid.Name = "tabPageGrid";
            tabPageGrid.Size = new Size(394, 270);
            tabPageGrid.TabIndex = 3;
            tabPageGrid.Text = StringTable.Get(19268);
            tabPageGrid.UseVisualStyleBackColor = true;
            tabPageGrid.Click += TabPageGrid_Click;
            lblNeedsConfirmationToDistribute.AutoSize = true;
            lblNeedsConfirmationToDistribute.Location = new Point(24, 153);
            lblNeedsConfirmationToDistribute.Name = "label17";
            lblNeedsConfirmationToDistribute.Size = new Size(56, 13);
            lblNeedsConfirmationToDistribute.TabIndex = 13;
            lblNeedsConfirmationToDistribute.Text = StringTable.Get(19292);
            chkNeedsConfirmationToDistribute.AutoSize = true;
            chkNeedsConfirmationToDistribute.Location = new Point(148, 152);
            chkNeedsConfirmationToDistribute.Name = "chkGridCrossingLineColor";
            chkNeedsConfirmationToDistribute.Size = new Size(15, 14);
            chkNeedsConfirmationToDistribute.TabIndex = 12;
            chkNeedsConfirmationToDistribute.UseVisualStyleBackColor = true;
            chkNeedsConfirmationToDistribute.CheckedChanged += AnyValue_Changed;
            grpGridStyle.Controls.Add(radioGridLine);
            grpGridStyle.Controls.Add(radioGridDot);
            grpGridStyle.Controls.Add(radioGridNone);
            grpGridStyle.Location = new Point(281, 181);
            grpGridStyle.Name = "groupBox2";
            grpGridStyle.Size = new Size(82, 87);
            grpGridStyle.TabIndex = 11;
            grpGridStyle.TabStop = false;
            grpGridStyle.Text = StringTable.Get(19353);
            radioGridLine.AutoSize = true;
            radioGridLine.Location = new Point(19, 64);
            radioGridLine.Name = "radioLine";
            radioGridLine.Size = new Size(45, 17);
            radioGridLine.TabIndex = 0;
            radioGridLine.TabStop = true;
            radioGridLine.Text = StringTable.Get(13727);
            radioGridLine.UseVisualStyleBackColor = true;
            radioGridLine.CheckedChanged += AnyValue_Changed;
            radioGridDot.AutoSize = true;
            radioGridDot.Location = new Point(19, 42);
            radioGridDot.Name = "radioDot";
            radioGridDot.Size = new Size(57, 17);
            radioGridDot.TabIndex = 0;
            radioGridDot.TabStop = true;
            radioGridDot.Text = StringTable.Get(19424);
            radioGridDot.UseVisualStyleBackColor = true;
            radioGridDot.CheckedChanged += AnyValue_Changed;
            radioGridNone.AutoSize = true;
            radioGridNone.Location = new Point(19, 19);
            radioGridNone.Name = "radioNone";
            radioGridNone.Size = new Size(52, 17);
            radioGridNone.TabIndex = 0;
            radioGridNone.TabStop = true;
            radioGridNone.Text = StringTable.Get(19462);
            radioGridNone.UseVisualStyleBackColor = true;
            radioGridNone.CheckedChanged += AnyValue_Changed;
            lblGridCrossingLineColor.AutoSize = true;
            lblGridCrossingLineColor.Location = new Point(239, 153);
            lblGridCrossingLineColor.Name = "label5";
            lblGridCrossingLineColor.Size = new Size(53, 13);
            lblGridCrossingLineColor.TabIndex = 9;
            lblGridCrossingLineColor.Text = StringTable.Get(19488);
            lblGridHeightInvertedWidth.AutoSize = true;
            lblGridHeightInvertedWidth.Location = new Point(239, 128);
            lblGridHeightInvertedWidth.Name = "label13";
            lblGridHeightInvertedWidth.Size = new Size(40, 13);
            lblGridHeightInvertedWidth.TabIndex = 3;
            lblGridHeightInvertedWidth.Text = StringTable.Get(19524);
            lblGridHeightWidth.AutoSize = true;
            lblGridHeightWidth.Location = new Point(239, 102);
            lblGridHeightWidth.Name = "label11";
            lblGridHeightWidth.Size = new Size(40, 13);
            lblGridHeightWidth.TabIndex = 3;
            lblGridHeightWidth.Text = StringTable.Get(19552);
            lblGridWidthInvertedWidth.AutoSize = true;
            lblGridWidthInvertedWidth.Location = new Point(239, 76);
            lblGridWidthInvertedWidth.Name = "label10";
            lblGridWidthInvertedWidth.Size = new Size(37, 13);
            lblGridWidthInvertedWidth.TabIndex = 3;
            lblGridWidthInvertedWidth.Text = StringTable.Get(19580);
            lblGridWidthWidth.AutoSize = true;
            lblGridWidthWidth.Location = new Point(239, 50);
            lblGridWidthWidth.Name = "label7";
            lblGridWidthWidth.Size = new Size(37, 13);
            lblGridWidthWidth.TabIndex = 3;
            lblGridWidthWidth.Text = StringTable.Get(19608);
            lblGridWidth.AutoSize = true;
            lblGridWidth.Location = new Point(180, 50);
            lblGridWidth.Name = "label9";
            lblGridWidth.Size = new Size(50, 13);
            lblGridWidth.TabIndex = 3;
            lblGridWidth.Text = StringTable.Get(19636);
            lblGridGapY.AutoSize = true;
            lblGridGapY.Location = new Point(24, 128);
            lblGridGapY.Name = "label12";
            lblGridGapY.Size = new Size(44, 13);
            lblGridGapY.TabIndex = 3;
            lblGridGapY.Text = StringTable.Get(19670);
            lblGridGapX.AutoSize = true;
            lblGridGapX.Location = new Point(24, 102);
            lblGridGapX.Name = "label6";
            lblGridGapX.Size = new Size(44, 13);
            lblGridGapX.TabIndex = 3;
            lblGridGapX.Text = StringTable.Get(19700);
            lblGridAngle.AutoSize = true;
            lblGridAngle.Location = new Point(24, 76);
            lblGridAngle.Name = "label3";
            lblGridAngle.Size = new Size(37, 13);
            lblGridAngle.TabIndex = 3;
            lblGridAngle.Text = StringTable.Get(19730);
            lblGridSpacingY.AutoSize = true;
            lblGridSpacingY.Location = new Point(24, 50);
            lblGridSpacingY.Name = "label8";
            lblGridSpacingY.Size = new Size(51, 13);
            lblGridSpacingY.TabIndex = 3;
            lblGridSpacingY.Text = StringTable.Get(19758);
            lblGridCrossingLineWidth.AutoSize = true;
            lblGridCrossingLineWidth.Location = new Point(180, 24);
            lblGridCrossingLineWidth.Name = "label14";
            lblGridCrossingLineWidth.Size = new Size(123, 13);
            lblGridCrossingLineWidth.TabIndex = 3;
            lblGridCrossingLineWidth.Text = StringTable.Get(19790);
            lblGridSpacingX.AutoSize = true;
            lblGridSpacingX.Location = new Point(24, 24);
            lblGridSpacingX.Name = "label1";
            lblGridSpacingX.Size = new Size(51, 13);
            lblGridSpacingX.TabIndex = 3;
            lblGridSpacingX.Text = StringTable.Get(19856);
            pickerGridCrossingLineColor.SelectedColor = 0;
            pickerGridCrossingLineColor.Location = new Point(339, 152);
            pickerGridCrossingLineColor.Name = "pickerGridCrossingLineColor";
            pickerGridCrossingLineColor.ReadOnlySelectedColor = false;
            pickerGridCrossingLineColor.Size = new Size(24, 20);
            pickerGridCrossingLineColor.TabIndex = 10;
            pickerGridCrossingLineColor.SelectedColorChanged += AnyValue_Changed;
            nudGridHeightInvertedWidth.IsAllowUserP = false;
            nudGridHeightInvertedWidth.IsEmptyAllowed = true;
            nudGridHeightInvertedWidth.IsNegativeAllowed = true;
            nudGridHeightInvertedWidth.IsUserPUndoAllowed = false;
            nudGridHeightInvertedWidth.BackColor = SystemColors.Window;
            nudGridHeightInvertedWidth.BorderStyle = BorderStyle.FixedSingle;
            nudGridHeightInvertedWidth.ChangeDelay = 1000;
            nudGridHeightInvertedWidth.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridHeightInvertedWidth.Location = new Point(308, 127);
            nudGridHeightInvertedWidth.MaximumValue = 1000000f;
            nudGridHeightInvertedWidth.NumberOfDecimalPlaces = 15;
            nudGridHeightInvertedWidth.MinimumValue = -1000000f;
            nudGridHeightInvertedWidth.Name = "nudGridHeight2Width";
            nudGridHeightInvertedWidth.IsMinimumValueChecked = false;
            nudGridHeightInvertedWidth.IsMaximumValueChecked = true;
            nudGridHeightInvertedWidth.SelectAllOnEnter = false;
            nudGridHeightInvertedWidth.ShowErrorMessage = true;
            nudGridHeightInvertedWidth.Size = new Size(54, 20);
            nudGridHeightInvertedWidth.TabIndex = 2;
            nudGridHeightInvertedWidth.Text = StringTable.Get(8580);
            nudGridHeightInvertedWidth.ValidBackColor = SystemColors.Window;
            nudGridHeightInvertedWidth.Value = 0f;
            nudGridHeightInvertedWidth.ValueFormat = StringTable.Get(13546);
            nudGridHeightInvertedWidth.ValuePrefix = "";
            nudGridHeightInvertedWidth.IsValuePrefixShown = true;
            nudGridHeightInvertedWidth.ValueSuffix = "";
            nudGridHeightInvertedWidth.IsValueSuffixShown = false;
            nudGridHeightInvertedWidth.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridHeightWidth.IsAllowUserP = false;
            nudGridHeightWidth.IsEmptyAllowed = true;
            nudGridHeightWidth.IsNegativeAllowed = true;
            nudGridHeightWidth.IsUserPUndoAllowed = false;
            nudGridHeightWidth.BackColor = SystemColors.Window;
            nudGridHeightWidth.BorderStyle = BorderStyle.FixedSingle;
            nudGridHeightWidth.ChangeDelay = 1000;
            nudGridHeightWidth.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridHeightWidth.Location = new Point(308, 101);
            nudGridHeightWidth.MaximumValue = 1000000f;
            nudGridHeightWidth.NumberOfDecimalPlaces = 15;
            nudGridHeightWidth.MinimumValue = -1000000f;
            nudGridHeightWidth.Name = "nudGridWidth2Width";
            nudGridHeightWidth.IsMinimumValueChecked = false;
            nudGridHeightWidth.IsMaximumValueChecked = true;
            nudGridHeightWidth.SelectAllOnEnter = false;
            nudGridHeightWidth.ShowErrorMessage = true;
            nudGridHeightWidth.Size = new Size(54, 20);
            nudGridHeightWidth.TabIndex = 2;
            nudGridHeightWidth.Text = StringTable.Get(8580);
            nudGridHeightWidth.ValidBackColor = SystemColors.Window;
            nudGridHeightWidth.Value = 0f;
            nudGridHeightWidth.ValueFormat = StringTable.Get(13546);
            nudGridHeightWidth.ValuePrefix = "";
            nudGridHeightWidth.IsValuePrefixShown = true;
            nudGridHeightWidth.ValueSuffix = "";
            nudGridHeightWidth.IsValueSuffixShown = false;
            nudGridHeightWidth.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridWidthInvertedWidth.IsAllowUserP = false;
            nudGridWidthInvertedWidth.IsEmptyAllowed = true;
            nudGridWidthInvertedWidth.IsNegativeAllowed = true;
            nudGridWidthInvertedWidth.IsUserPUndoAllowed = false;
            nudGridWidthInvertedWidth.BackColor = SystemColors.Window;
            nudGridWidthInvertedWidth.BorderStyle = BorderStyle.FixedSingle;
            nudGridWidthInvertedWidth.ChangeDelay = 1000;
            nudGridWidthInvertedWidth.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridWidthInvertedWidth.Location = new Point(308, 75);
            nudGridWidthInvertedWidth.MaximumValue = 1000000f;
            nudGridWidthInvertedWidth.NumberOfDecimalPlaces = 15;
            nudGridWidthInvertedWidth.MinimumValue = -1000000f;
            nudGridWidthInvertedWidth.Name = "nudGridWidth2Width";
            nudGridWidthInvertedWidth.IsMinimumValueChecked = false;
            nudGridWidthInvertedWidth.IsMaximumValueChecked = true;
            nudGridWidthInvertedWidth.SelectAllOnEnter = false;
            nudGridWidthInvertedWidth.ShowErrorMessage = true;
            nudGridWidthInvertedWidth.Size = new Size(54, 20);
            nudGridWidthInvertedWidth.TabIndex = 2;
            nudGridWidthInvertedWidth.Text = StringTable.Get(8580);
            nudGridWidthInvertedWidth.ValidBackColor = SystemColors.Window;
            nudGridWidthInvertedWidth.Value = 0f;
            nudGridWidthInvertedWidth.ValueFormat = StringTable.Get(13546);
            nudGridWidthInvertedWidth.ValuePrefix = "";
            nudGridWidthInvertedWidth.IsValuePrefixShown = true;
            nudGridWidthInvertedWidth.ValueSuffix = "";
            nudGridWidthInvertedWidth.IsValueSuffixShown = false;
            nudGridWidthInvertedWidth.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridWidthWidth.IsAllowUserP = false;
            nudGridWidthWidth.IsEmptyAllowed = true;
            nudGridWidthWidth.IsNegativeAllowed = true;
            nudGridWidthWidth.IsUserPUndoAllowed = false;
            nudGridWidthWidth.BackColor = SystemColors.Window;
            nudGridWidthWidth.BorderStyle = BorderStyle.FixedSingle;
            nudGridWidthWidth.ChangeDelay = 1000;
            nudGridWidthWidth.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridWidthWidth.Location = new Point(308, 49);
            nudGridWidthWidth.MaximumValue = 1000000f;
            nudGridWidthWidth.NumberOfDecimalPlaces = 15;
            nudGridWidthWidth.MinimumValue = -1000000f;
            nudGridWidthWidth.Name = "nudGridWidth2Width";
            nudGridWidthWidth.IsMinimumValueChecked = false;
            nudGridWidthWidth.IsMaximumValueChecked = true;
            nudGridWidthWidth.SelectAllOnEnter = false;
            nudGridWidthWidth.ShowErrorMessage = true;
            nudGridWidthWidth.Size = new Size(54, 20);
            nudGridWidthWidth.TabIndex = 2;
            nudGridWidthWidth.Text = StringTable.Get(8580);
            nudGridWidthWidth.ValidBackColor = SystemColors.Window;
            nudGridWidthWidth.Value = 0f;
            nudGridWidthWidth.ValueFormat = StringTable.Get(13546);
            nudGridWidthWidth.ValuePrefix = "";
            nudGridWidthWidth.IsValuePrefixShown = true;
            nudGridWidthWidth.ValueSuffix = "";
            nudGridWidthWidth.IsValueSuffixShown = false;
            nudGridWidthWidth.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridGapY.IsAllowUserP = false;
            nudGridGapY.IsEmptyAllowed = true;
            nudGridGapY.IsNegativeAllowed = true;
            nudGridGapY.IsUserPUndoAllowed = false;
            nudGridGapY.BackColor = SystemColors.Window;
            nudGridGapY.BorderStyle = BorderStyle.FixedSingle;
            nudGridGapY.ChangeDelay = 1000;
            nudGridGapY.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridGapY.Location = new Point(109, 126);
            nudGridGapY.MaximumValue = 1000000f;
            nudGridGapY.NumberOfDecimalPlaces = 15;
            nudGridGapY.MinimumValue = -1000000f;
            nudGridGapY.Name = "nudGridHeightWidth";
            nudGridGapY.IsMinimumValueChecked = false;
            nudGridGapY.IsMaximumValueChecked = true;
            nudGridGapY.SelectAllOnEnter = false;
            nudGridGapY.ShowErrorMessage = true;
            nudGridGapY.Size = new Size(54, 20);
            nudGridGapY.TabIndex = 2;
            nudGridGapY.Text = StringTable.Get(8580);
            nudGridGapY.ValidBackColor = SystemColors.Window;
            nudGridGapY.Value = 0f;
            nudGridGapY.ValueFormat = StringTable.Get(13546);
            nudGridGapY.ValuePrefix = "";
            nudGridGapY.IsValuePrefixShown = true;
            nudGridGapY.ValueSuffix = "";
            nudGridGapY.IsValueSuffixShown = false;
            nudGridGapY.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridGapX.IsAllowUserP = false;
            nudGridGapX.IsEmptyAllowed = true;
            nudGridGapX.IsNegativeAllowed = true;
            nudGridGapX.IsUserPUndoAllowed = false;
            nudGridGapX.BackColor = SystemColors.Window;
            nudGridGapX.BorderStyle = BorderStyle.FixedSingle;
            nudGridGapX.ChangeDelay = 1000;
            nudGridGapX.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridGapX.Location = new Point(109, 100);
            nudGridGapX.MaximumValue = 1000000f;
            nudGridGapX.NumberOfDecimalPlaces = 15;
            nudGridGapX.MinimumValue = -1000000f;
            nudGridGapX.Name = "nudGridWidthWidth";
            nudGridGapX.IsMinimumValueChecked = false;
            nudGridGapX.IsMaximumValueChecked = true;
            nudGridGapX.SelectAllOnEnter = false;
            nudGridGapX.ShowErrorMessage = true;
            nudGridGapX.Size = new Size(54, 20);
            nudGridGapX.TabIndex = 2;
            nudGridGapX.Text = StringTable.Get(8580);
            nudGridGapX.ValidBackColor = SystemColors.Window;
            nudGridGapX.Value = 0f;
            nudGridGapX.ValueFormat = StringTable.Get(13546);
            nudGridGapX.ValuePrefix = "";
            nudGridGapX.IsValuePrefixShown = true;
            nudGridGapX.ValueSuffix = "";
            nudGridGapX.IsValueSuffixShown = false;
            nudGridGapX.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridAngle.IsAllowUserP = false;
            nudGridAngle.IsEmptyAllowed = true;
            nudGridAngle.IsNegativeAllowed = true;
            nudGridAngle.IsUserPUndoAllowed = false;
            nudGridAngle.BackColor = SystemColors.Window;
            nudGridAngle.BorderStyle = BorderStyle.FixedSingle;
            nudGridAngle.ChangeDelay = 1000;
            nudGridAngle.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridAngle.Location = new Point(109, 74);
            nudGridAngle.MaximumValue = 1000000f;
            nudGridAngle.NumberOfDecimalPlaces = 15;
            nudGridAngle.MinimumValue = -1000000f;
            nudGridAngle.Name = "nudGridWidthWidth";
            nudGridAngle.IsMinimumValueChecked = false;
            nudGridAngle.IsMaximumValueChecked = true;
            nudGridAngle.SelectAllOnEnter = false;
            nudGridAngle.ShowErrorMessage = true;
            nudGridAngle.Size = new Size(54, 20);
            nudGridAngle.TabIndex = 2;
            nudGridAngle.Text = StringTable.Get(8580);
            nudGridAngle.ValidBackColor = SystemColors.Window;
            nudGridAngle.Value = 0f;
            nudGridAngle.ValueFormat = StringTable.Get(13546);
            nudGridAngle.ValuePrefix = "";
            nudGridAngle.IsValuePrefixShown = true;
            nudGridAngle.ValueSuffix = "";
            nudGridAngle.IsValueSuffixShown = false;
            nudGridAngle.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridSpacingY.IsAllowUserP = false;
            nudGridSpacingY.IsEmptyAllowed = true;
            nudGridSpacingY.IsNegativeAllowed = true;
            nudGridSpacingY.IsUserPUndoAllowed = false;
            nudGridSpacingY.BackColor = SystemColors.Window;
            nudGridSpacingY.BorderStyle = BorderStyle.FixedSingle;
            nudGridSpacingY.ChangeDelay = 1000;
            nudGridSpacingY.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridSpacingY.Location = new Point(109, 48);
            nudGridSpacingY.MaximumValue = 1000000f;
            nudGridSpacingY.NumberOfDecimalPlaces = 15;
            nudGridSpacingY.MinimumValue = -1000000f;
            nudGridSpacingY.Name = "nudGridWidthWidth";
            nudGridSpacingY.IsMinimumValueChecked = false;
            nudGridSpacingY.IsMaximumValueChecked = true;
            nudGridSpacingY.SelectAllOnEnter = false;
            nudGridSpacingY.ShowErrorMessage = true;
            nudGridSpacingY.Size = new Size(54, 20);
            nudGridSpacingY.TabIndex = 2;
            nudGridSpacingY.Text = StringTable.Get(8580);
            nudGridSpacingY.ValidBackColor = SystemColors.Window;
            nudGridSpacingY.Value = 0f;
            nudGridSpacingY.ValueFormat = StringTable.Get(13546);
            nudGridSpacingY.ValuePrefix = "";
            nudGridSpacingY.IsValuePrefixShown = true;
            nudGridSpacingY.ValueSuffix = "";
            nudGridSpacingY.IsValueSuffixShown = true;
            nudGridSpacingY.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridCrossingLineWidth.IsAllowUserP = false;
            nudGridCrossingLineWidth.IsEmptyAllowed = true;
            nudGridCrossingLineWidth.IsNegativeAllowed = true;
            nudGridCrossingLineWidth.IsUserPUndoAllowed = true;
            nudGridCrossingLineWidth.BackColor = SystemColors.Window;
            nudGridCrossingLineWidth.BorderStyle = BorderStyle.FixedSingle;
            nudGridCrossingLineWidth.ChangeDelay = 1000;
            nudGridCrossingLineWidth.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridCrossingLineWidth.Location = new Point(309, 22);
            nudGridCrossingLineWidth.MaximumValue = 100f;
            nudGridCrossingLineWidth.NumberOfDecimalPlaces = 15;
            nudGridCrossingLineWidth.MinimumValue = 1f;
            nudGridCrossingLineWidth.Name = "nudGridLineWidth";
            nudGridCrossingLineWidth.IsMinimumValueChecked = true;
            nudGridCrossingLineWidth.IsMaximumValueChecked = true;
            nudGridCrossingLineWidth.SelectAllOnEnter = false;
            nudGridCrossingLineWidth.ShowErrorMessage = true;
            nudGridCrossingLineWidth.Size = new Size(54, 20);
            nudGridCrossingLineWidth.TabIndex = 2;
            nudGridCrossingLineWidth.Text = StringTable.Get(8580);
            nudGridCrossingLineWidth.ValidBackColor = SystemColors.Window;
            nudGridCrossingLineWidth.Value = 0f;
            nudGridCrossingLineWidth.ValueFormat = StringTable.Get(18425);
            nudGridCrossingLineWidth.ValuePrefix = "";
            nudGridCrossingLineWidth.IsValuePrefixShown = true;
            nudGridCrossingLineWidth.ValueSuffix = "";
            nudGridCrossingLineWidth.IsValueSuffixShown = true;
            nudGridCrossingLineWidth.NumericTextBoxValueChanged += AnyValue_Changed;
            nudGridSpacingX.IsAllowUserP = false;
            nudGridSpacingX.IsEmptyAllowed = true;
            nudGridSpacingX.IsNegativeAllowed = true;
            nudGridSpacingX.IsUserPUndoAllowed = false;
            nudGridSpacingX.BackColor = SystemColors.Window;
            nudGridSpacingX.BorderStyle = BorderStyle.FixedSingle;
            nudGridSpacingX.ChangeDelay = 1000;
            nudGridSpacingX.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudGridSpacingX.Location = new Point(109, 22);
            nudGridSpacingX.MaximumValue = 1000000f;
            nudGridSpacingX.NumberOfDecimalPlaces = 15;
            nudGridSpacingX.MinimumValue = -1000000f;
            nudGridSpacingX.Name = "nudGridSpacingX";
            nudGridSpacingX.IsMinimumValueChecked = false;
            nudGridSpacingX.IsMaximumValueChecked = true;
            nudGridSpacingX.SelectAllOnEnter = false;
            nudGridSpacingX.ShowErrorMessage = true;
            nudGridSpacingX.Size = new Size(54, 20);
            nudGridSpacingX.TabIndex = 2;
            nudGridSpacingX.Text = StringTable.Get(8580);
            nudGridSpacingX.ValidBackColor = SystemColors.Window;
            nudGridSpacingX.Value = 0f;
            nudGridSpacingX.ValueFormat = StringTable.Get(13546);
            nudGridSpacingX.ValuePrefix = "";
            nudGridSpacingX.IsValuePrefixShown = true;
            nudGridSpacingX.ValueSuffix = "";
            nudGridSpacingX.IsValueSuffixShown = true;
            nudGridSpacingX.NumericTextBoxValueChanged += AnyValue_Changed;
            tabPageSelection.Controls.Add(pickerShowMessageBorderColor);
            tabPageSelection.Controls.Add(lblShowMessageBorderColor);
            tabPageSelection.Controls.Add(lblShowMessageBackColor);
            tabPageSelection.Controls.Add(lblHiddenLabelBorderColor);
            tabPageSelection.Controls.Add(lblHiddenLabelColor);
            tabPageSelection.Controls.Add(chkClearSelectionWhenNothingSelected);
            tabPageSelection.Controls.Add(chkShiftToRemove);
            tabPageSelection.Controls.Add(chkShiftToToggle);
            tabPageSelection.Controls.Add(chkNoMultipleSelection);
            tabPageSelection.Controls.Add(chkClickInsideTheShape);
            tabPageSelection.Controls.Add(chkCrossingWindow);
            tabPageSelection.Controls.Add(chkClickOnTheShape);
            tabPageSelection.Controls.Add(lblSelectionMethods);
            tabPageSelection.Controls.Add(lblAngleStep);
            tabPageSelection.Controls.Add(lblShowMessage);
            tabPageSelection.Controls.Add(lblHiddenLabel);
            tabPageSelection.Controls.Add(pickerShowMessageBackColor);
            tabPageSelection.Controls.Add(nudAngleStep);
            tabPageSelection.Controls.Add(pickerHiddenLabelBorderColor);
            tabPageSelection.Controls.Add(pickerHiddenLabelColor);
            tabPageSelection.Location = new Point(4, 40);
            tabPageSelection.Name = "tabPage1";
            tabPageSelection.Padding = new Padding(3);
            tabPageSelection.Size = new Size(394, 270);
            tabPageSelection.TabIndex = 4;
            tabPageSelection.Text = StringTable.Get(20225);
            tabPageSelection.UseVisualStyleBackColor = true;
            pickerShowMessageBorderColor.SelectedColor = 0;
            pickerShowMessageBorderColor.Location = new Point(292, 90);
            pickerShowMessageBorderColor.Name = "pickerShowMessageBorderColor";
            pickerShowMessageBorderColor.ReadOnlySelectedColor = false;
            pickerShowMessageBorderColor.Size = new Size(24, 20);
            pickerShowMessageBorderColor.TabIndex = 15;
            lblShowMessageBorderColor.AutoSize = true;
            lblShowMessageBorderColor.Location = new Point(224, 92);
            lblShowMessageBorderColor.Name = "label1";
            lblShowMessageBorderColor.Size = new Size(65, 13);
            lblShowMessageBorderColor.TabIndex = 14;
            lblShowMessageBorderColor.Text = StringTable.Get(20324);
            lblShowMessageBackColor.AutoSize = true;
            lblShowMessageBackColor.Location = new Point(42, 92);
            lblShowMessageBackColor.Name = "label12";
            lblShowMessageBackColor.Size = new Size(89, 13);
            lblShowMessageBackColor.TabIndex = 13;
            lblShowMessageBackColor.Text = StringTable.Get(20364);
            lblHiddenLabelBorderColor.AutoSize = true;
            lblHiddenLabelBorderColor.Location = new Point(224, 42);
            lblHiddenLabelBorderColor.Name = "label5";
            lblHiddenLabelBorderColor.Size = new Size(65, 13);
            lblHiddenLabelBorderColor.TabIndex = 11;
            lblHiddenLabelBorderColor.Text = StringTable.Get(20324);
            lblHiddenLabelColor.AutoSize = true;
            lblHiddenLabelColor.Location = new Point(42, 42);
            lblHiddenLabelColor.Name = "label1";
            lblHiddenLabelColor.Size = new Size(92, 13);
            lblHiddenLabelColor.TabIndex = 10;
            lblHiddenLabelColor.Text = StringTable.Get(20425);
            chkClearSelectionWhenNothingSelected.AutoSize = true;
            chkClearSelectionWhenNothingSelected.Location = new Point(58, 237);
            chkClearSelectionWhenNothingSelected.Name = "chkClickOutsideTheShape";
            chkClearSelectionWhenNothingSelected.Size = new Size(214, 17);
            chkClearSelectionWhenNothingSelected.TabIndex = 9;
            chkClearSelectionWhenNothingSelected.Text = StringTable.Get(20525);
            chkClearSelectionWhenNothingSelected.UseVisualStyleBackColor = true;
            chkClearSelectionWhenNothingSelected.CheckedChanged += ClearSelectionWhenNothingSelected_CheckedChanged;
            chkShiftToRemove.AutoSize = true;
            chkShiftToRemove.Location = new Point(215, 214);
            chkShiftToRemove.Name = "chkShiftToRemove";
            chkShiftToRemove.Size = new Size(106, 17);
            chkShiftToRemove.TabIndex = 9;
            chkShiftToRemove.Text = StringTable.Get(20645);
            chkShiftToRemove.UseVisualStyleBackColor = true;
            chkShiftToRemove.CheckedChanged += ShiftToRemove_CheckedChanged;
            chkShiftToToggle.AutoSize = true;
            chkShiftToToggle.Location = new Point(215, 191);
            chkShiftToToggle.Name = "chkShiftToToggle";
            chkShiftToToggle.Size = new Size(99, 17);
            chkShiftToToggle.TabIndex = 9;
            chkShiftToToggle.Text = StringTable.Get(20721);
            chkShiftToToggle.UseVisualStyleBackColor = true;
            chkShiftToToggle.CheckedChanged += ShiftToToggle_CheckedChanged;
            chkNoMultipleSelection.AutoSize = true;
            chkNoMultipleSelection.Location = new Point(215, 168);
            chkNoMultipleSelection.Name = "chkNoMultipleSelection";
            chkNoMultipleSelection.Size = new Size(126, 17);
            chkNoMultipleSelection.TabIndex = 9;
            chkNoMultipleSelection.Text = StringTable.Get(20809);
            chkNoMultipleSelection.UseVisualStyleBackColor = true;
            chkNoMultipleSelection.CheckedChanged += NoMultipleSelection_CheckedChanged;
            chkClickInsideTheShape.AutoSize = true;
            chkClickInsideTheShape.Location = new Point(58, 214);
            chkClickInsideTheShape.Name = "chkClickInsideTheShape";
            chkClickInsideTheShape.Size = new Size(114, 17);
            chkClickInsideTheShape.TabIndex = 9;
            chkClickInsideTheShape.Text = StringTable.Get(20903);
            chkClickInsideTheShape.UseVisualStyleBackColor = true;
            chkClickInsideTheShape.CheckedChanged += ClickInsideTheShape_CheckedChanged;
            chkCrossingWindow.AutoSize = true;
            chkCrossingWindow.Location = new Point(58, 191);
            chkCrossingWindow.Name = "chkCrossingWindow";
            chkCrossingWindow.Size = new Size(108, 17);
            chkCrossingWindow.TabIndex = 9;
            chkCrossingWindow.Text = StringTable.Get(20987);
            chkCrossingWindow.UseVisualStyleBackColor = true;
            chkCrossingWindow.CheckedChanged += CrossingWindow_CheckedChanged;
            chkClickOnTheShape.AutoSize = true;
            chkClickOnTheShape.Location = new Point(58, 168);
            chkClickOnTheShape.Name = "chkClickOnTheShape";
            chkClickOnTheShape.Size = new Size(122, 17);
            chkClickOnTheShape.TabIndex = 9;
            chkClickOnTheShape.Text = StringTable.Get(21061);
            chkClickOnTheShape.UseVisualStyleBackColor = true;
            chkClickOnTheShape.CheckedChanged += ClickOnTheShape_CheckedChanged;
            lblSelectionMethods.AutoSize = true;
            lblSelectionMethods.Location = new Point(24, 145);
            lblSelectionMethods.Name = "label11";
            lblSelectionMethods.Size = new Size(98, 13);
            lblSelectionMethods.TabIndex = 8;
            lblSelectionMethods.Text = StringTable.Get(21113);
            lblAngleStep.AutoSize = true;
            lblAngleStep.Location = new Point(24, 119);
            lblAngleStep.Name = "label9";
            lblAngleStep.Size = new Size(121, 13);
            lblAngleStep.TabIndex = 8;
            lblAngleStep.Text = StringTable.Get(21165);
            lblShowMessage.AutoSize = true;
            lblShowMessage.Location = new Point(24, 69);
            lblShowMessage.Name = "label7";
            lblShowMessage.Size = new Size(124, 13);
            lblShowMessage.TabIndex = 3;
            lblShowMessage.Text = StringTable.Get(21227);
            lblHiddenLabel.AutoSize = true;
            lblHiddenLabel.Location = new Point(24, 18);
            lblHiddenLabel.Name = "label2";
            lblHiddenLabel.Size = new Size(173, 13);
            lblHiddenLabel.TabIndex = 4;
            lblHiddenLabel.Text = StringTable.Get(21287);
            pickerShowMessageBackColor.BorderStyle = BorderStyle.FixedSingle;
            pickerShowMessageBackColor.SelectedColor = 0;
            pickerShowMessageBackColor.Location = new Point(139, 90);
            pickerShowMessageBackColor.Name = "pickerShowMessageBackColor";
            pickerShowMessageBackColor.ReadOnlySelectedColor = true;
            pickerShowMessageBackColor.Size = new Size(68, 20);
            pickerShowMessageBackColor.TabIndex = 12;
            nudAngleStep.IsAllowUserP = false;
            nudAngleStep.IsEmptyAllowed = true;
            nudAngleStep.IsNegativeAllowed = true;
            nudAngleStep.IsUserPUndoAllowed = true;
            nudAngleStep.BackColor = SystemColors.Window;
            nudAngleStep.BorderStyle = BorderStyle.FixedSingle;
            nudAngleStep.ChangeDelay = 1000;
            nudAngleStep.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudAngleStep.Location = new Point(215, 117);
            nudAngleStep.MaximumValue = 100f;
            nudAngleStep.NumberOfDecimalPlaces = 15;
            nudAngleStep.MinimumValue = 1f;
            nudAngleStep.Name = "nudsAngleStep";
            nudAngleStep.IsMinimumValueChecked = true;
            nudAngleStep.IsMaximumValueChecked = true;
            nudAngleStep.SelectAllOnEnter = false;
            nudAngleStep.ShowErrorMessage = true;
            nudAngleStep.Size = new Size(54, 20);
            nudAngleStep.TabIndex = 7;
            nudAngleStep.Text = StringTable.Get(21486);
            nudAngleStep.ValidBackColor = SystemColors.Window;
            nudAngleStep.Value = 1f;
            nudAngleStep.ValueFormat = StringTable.Get(18425);
            nudAngleStep.ValuePrefix = "";
            nudAngleStep.IsValuePrefixShown = true;
            nudAngleStep.ValueSuffix = "";
            nudAngleStep.IsValueSuffixShown = true;
            nudAngleStep.NumericTextBoxValueChanged += AnyValue_Changed;
            pickerHiddenLabelBorderColor.SelectedColor = 0;
            pickerHiddenLabelBorderColor.Location = new Point(292, 40);
            pickerHiddenLabelBorderColor.Name = "pickerHiddenLabelBorderColor";
            pickerHiddenLabelBorderColor.ReadOnlySelectedColor = false;
            pickerHiddenLabelBorderColor.Size = new Size(24, 20);
            pickerHiddenLabelBorderColor.TabIndex = 5;
            pickerHiddenLabelBorderColor.SelectedColorChanged += AnyValue_Changed;
            pickerHiddenLabelColor.BorderStyle = BorderStyle.FixedSingle;
            pickerHiddenLabelColor.SelectedColor = 0;
            pickerHiddenLabelColor.Location = new Point(139, 40);
            pickerHiddenLabelColor.Name = "pickerHiddenLabelColor";
            pickerHiddenLabelColor.ReadOnlySelectedColor = true;
            pickerHiddenLabelColor.Size = new Size(68, 20);
            pickerHiddenLabelColor.TabIndex = 6;
            pickerHiddenLabelColor.SelectedColorChanged += AnyValue_Changed;
            tabPageDisplay.Controls.Add(grpLogoView);
            tabPageDisplay.Controls.Add(lblAnchorPointGap);
            tabPageDisplay.Controls.Add(lblLowestDisplayedTextSize);
            tabPageDisplay.Controls.Add(lblAngleArcRadius);
            tabPageDisplay.Controls.Add(nudAnchorPointGap);
            tabPageDisplay.Controls.Add(nudLowestDisplayedTextSize);
            tabPageDisplay.Controls.Add(nudAngleArcRadius);
            tabPageDisplay.Location = new Point(4, 40);
            tabPageDisplay.Name = "tabPageSelection";
            tabPageDisplay.Size = new Size(394, 270);
            tabPageDisplay.TabIndex = 5;
            tabPageDisplay.Text = StringTable.Get(21694);
            tabPageDisplay.UseVisualStyleBackColor = true;
            grpLogoView.Controls.Add(lblShowAllWhenLogoIsSmall);
            grpLogoView.Controls.Add(lblLogoMargin);
            grpLogoView.Controls.Add(lblShowSizeTooLargeMessage);
            grpLogoView.Controls.Add(lblShowCross);
            grpLogoView.Controls.Add(nudLogoMargin);
            grpLogoView.Controls.Add(chkShowAllWhenLogoIsSmall);
            grpLogoView.Controls.Add(chkShowSizeTooLargeMessage);
            grpLogoView.Controls.Add(chkShowCross);
            grpLogoView.Controls.Add(lblNoLogoView);
            grpLogoView.Controls.Add(chkNoLogoView);
            grpLogoView.Controls.Add(lblShowBoundary);
            grpLogoView.Controls.Add(chkShowBoundary);
            grpLogoView.Location = new Point(13, 109);
            grpLogoView.Name = "groupBox1";
            grpLogoView.Size = new Size(263, 158);
            grpLogoView.TabIndex = 10;
            grpLogoView.TabStop = false;
            grpLogoView.Text = StringTable.Get(21722);
            lblShowAllWhenLogoIsSmall.AutoSize = true;
            lblShowAllWhenLogoIsSmall.Location = new Point(10, 101);
            lblShowAllWhenLogoIsSmall.Name = "label102";
            lblShowAllWhenLogoIsSmall.Size = new Size(118, 13);
            lblShowAllWhenLogoIsSmall.TabIndex = 7;
            lblShowAllWhenLogoIsSmall.Text = StringTable.Get(21756);
            lblLogoMargin.AutoSize = true;
            lblLogoMargin.Location = new Point(10, 124);
            lblLogoMargin.Name = "label3";
            lblLogoMargin.Size = new Size(111, 13);
            lblLogoMargin.TabIndex = 3;
            lblLogoMargin.Text = StringTable.Get(21822);
            lblShowSizeTooLargeMessage.AutoSize = true;
            lblShowSizeTooLargeMessage.Location = new Point(10, 81);
            lblShowSizeTooLargeMessage.Name = "label107";
            lblShowSizeTooLargeMessage.Size = new Size(137, 13);
            lblShowSizeTooLargeMessage.TabIndex = 7;
            lblShowSizeTooLargeMessage.Text = StringTable.Get(21888);
            lblShowCross.AutoSize = true;
            lblShowCross.Location = new Point(10, 61);
            lblShowCross.Name = "label1";
            lblShowCross.Size = new Size(63, 13);
            lblShowCross.TabIndex = 7;
            lblShowCross.Text = StringTable.Get(21950);
            nudLogoMargin.IsAllowUserP = false;
            nudLogoMargin.IsEmptyAllowed = true;
            nudLogoMargin.IsNegativeAllowed = true;
            nudLogoMargin.IsUserPUndoAllowed = true;
            nudLogoMargin.BackColor = SystemColors.Window;
            nudLogoMargin.BorderStyle = BorderStyle.FixedSingle;
            nudLogoMargin.ChangeDelay = 1000;
            nudLogoMargin.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLogoMargin.Location = new Point(196, 122);
            nudLogoMargin.MaximumValue = 8000000f;
            nudLogoMargin.NumberOfDecimalPlaces = 15;
            nudLogoMargin.MinimumValue = 10000f;
            nudLogoMargin.Name = "txtAnchorPointGap";
            nudLogoMargin.IsMinimumValueChecked = true;
            nudLogoMargin.IsMaximumValueChecked = true;
            nudLogoMargin.SelectAllOnEnter = false;
            nudLogoMargin.ShowErrorMessage = true;
            nudLogoMargin.Size = new Size(54, 20);
            nudLogoMargin.TabIndex = 2;
            nudLogoMargin.Text = StringTable.Get(22020);
            nudLogoMargin.ValidBackColor = SystemColors.Window;
            nudLogoMargin.Value = 100000f;
            nudLogoMargin.ValueFormat = StringTable.Get(22033);
            nudLogoMargin.ValuePrefix = "";
            nudLogoMargin.IsValuePrefixShown = true;
            nudLogoMargin.ValueSuffix = "";
            nudLogoMargin.IsValueSuffixShown = true;
            nudLogoMargin.NumericTextBoxValueChanged += AnyValue_Changed;
            chkShowAllWhenLogoIsSmall.AutoSize = true;
            chkShowAllWhenLogoIsSmall.Location = new Point(196, 102);
            chkShowAllWhenLogoIsSmall.Name = "chkNeedsConfirmationToCenter";
            chkShowAllWhenLogoIsSmall.Size = new Size(15, 14);
            chkShowAllWhenLogoIsSmall.TabIndex = 8;
            chkShowAllWhenLogoIsSmall.UseVisualStyleBackColor = true;
            chkShowAllWhenLogoIsSmall.CheckedChanged += AnyValue_Changed;
            chkShowSizeTooLargeMessage.AutoSize = true;
            chkShowSizeTooLargeMessage.Location = new Point(196, 82);
            chkShowSizeTooLargeMessage.Name = "chkNeedsConfirmationToMaximize";
            chkShowSizeTooLargeMessage.Size = new Size(15, 14);
            chkShowSizeTooLargeMessage.TabIndex = 8;
            chkShowSizeTooLargeMessage.UseVisualStyleBackColor = true;
            chkShowSizeTooLargeMessage.CheckedChanged += AnyValue_Changed;
            chkShowCross.AutoSize = true;
            chkShowCross.Location = new Point(196, 62);
            chkShowCross.Name = "chkNeedsConfirmationToMirror";
            chkShowCross.Size = new Size(15, 14);
            chkShowCross.TabIndex = 8;
            chkShowCross.UseVisualStyleBackColor = true;
            chkShowCross.CheckedChanged += AnyValue_Changed;
            lblNoLogoView.AutoSize = true;
            lblNoLogoView.Location = new Point(10, 21);
            lblNoLogoView.Name = "label111";
            lblNoLogoView.Size = new Size(61, 13);
            lblNoLogoView.TabIndex = 7;
            lblNoLogoView.Text = StringTable.Get(22220);
            chkNoLogoView.AutoSize = true;
            chkNoLogoView.Location = new Point(196, 22);
            chkNoLogoView.Name = "chkNeedsConfirmationToNone";
            chkNoLogoView.Size = new Size(15, 14);
            chkNoLogoView.TabIndex = 8;
            chkNoLogoView.UseVisualStyleBackColor = true;
            chkNoLogoView.CheckedChanged += NoLogoView_CheckedChanged;
            lblShowBoundary.AutoSize = true;
            lblShowBoundary.Location = new Point(10, 41);
            lblShowBoundary.Name = "label104";
            lblShowBoundary.Size = new Size(82, 13);
            lblShowBoundary.TabIndex = 7;
            lblShowBoundary.Text = StringTable.Get(22293);
            chkShowBoundary.AutoSize = true;
            chkShowBoundary.Location = new Point(196, 42);
            chkShowBoundary.Name = "chkNeedsConfirmationToMove";
            chkShowBoundary.Size = new Size(15, 14);
            chkShowBoundary.TabIndex = 8;
            chkShowBoundary.UseVisualStyleBackColor = true;
            chkShowBoundary.CheckedChanged += AnyValue_Changed;
            lblAnchorPointGap.AutoSize = true;
            lblAnchorPointGap.Location = new Point(24, 76);
            lblAnchorPointGap.Name = "label2";
            lblAnchorPointGap.Size = new Size(78, 13);
            lblAnchorPointGap.TabIndex = 3;
            lblAnchorPointGap.Text = StringTable.Get(22382);
            lblLowestDisplayedTextSize.AutoSize = true;
            lblLowestDisplayedTextSize.Location = new Point(24, 50);
            lblLowestDisplayedTextSize.Name = "label4";
            lblLowestDisplayedTextSize.Size = new Size(81, 13);
            lblLowestDisplayedTextSize.TabIndex = 3;
            lblLowestDisplayedTextSize.Text = StringTable.Get(22422);
            lblAngleArcRadius.AutoSize = true;
            lblAngleArcRadius.Location = new Point(24, 24);
            lblAngleArcRadius.Name = "label6";
            lblAngleArcRadius.Size = new Size(114, 13);
            lblAngleArcRadius.TabIndex = 3;
            lblAngleArcRadius.Text = StringTable.Get(22462);
            nudAnchorPointGap.IsAllowUserP = false;
            nudAnchorPointGap.IsEmptyAllowed = true;
            nudAnchorPointGap.IsNegativeAllowed = true;
            nudAnchorPointGap.IsUserPUndoAllowed = false;
            nudAnchorPointGap.BackColor = SystemColors.Window;
            nudAnchorPointGap.BorderStyle = BorderStyle.FixedSingle;
            nudAnchorPointGap.ChangeDelay = 1000;
            nudAnchorPointGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudAnchorPointGap.Location = new Point(210, 74);
            nudAnchorPointGap.MaximumValue = 100f;
            nudAnchorPointGap.NumberOfDecimalPlaces = 15;
            nudAnchorPointGap.MinimumValue = 0f;
            nudAnchorPointGap.Name = "naAnchorPointGap";
            nudAnchorPointGap.IsMinimumValueChecked = true;
            nudAnchorPointGap.IsMaximumValueChecked = true;
            nudAnchorPointGap.SelectAllOnEnter = false;
            nudAnchorPointGap.ShowErrorMessage = true;
            nudAnchorPointGap.Size = new Size(54, 20);
            nudAnchorPointGap.TabIndex = 2;
            nudAnchorPointGap.Text = StringTable.Get(8580);
            nudAnchorPointGap.ValidBackColor = SystemColors.Window;
            nudAnchorPointGap.Value = 0f;
            nudAnchorPointGap.ValueFormat = StringTable.Get(22033);
            nudAnchorPointGap.ValuePrefix = "";
            nudAnchorPointGap.IsValuePrefixShown = true;
            nudAnchorPointGap.ValueSuffix = "";
            nudAnchorPointGap.IsValueSuffixShown = true;
            nudAnchorPointGap.NumericTextBoxValueChanged += AnyValue_Changed;
            nudLowestDisplayedTextSize.IsAllowUserP = false;
            nudLowestDisplayedTextSize.IsEmptyAllowed = true;
            nudLowestDisplayedTextSize.IsNegativeAllowed = true;
            nudLowestDisplayedTextSize.IsUserPUndoAllowed = false;
            nudLowestDisplayedTextSize.BackColor = SystemColors.Window;
            nudLowestDisplayedTextSize.BorderStyle = BorderStyle.FixedSingle;
            nudLowestDisplayedTextSize.ChangeDelay = 1000;
            nudLowestDisplayedTextSize.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudLowestDisplayedTextSize.Location = new Point(210, 48);
            nudLowestDisplayedTextSize.MaximumValue = 200000f;
            nudLowestDisplayedTextSize.NumberOfDecimalPlaces = 15;
            nudLowestDisplayedTextSize.MinimumValue = 1f;
            nudLowestDisplayedTextSize.Name = "nudGridWidthHeight";
            nudLowestDisplayedTextSize.IsMinimumValueChecked = true;
            nudLowestDisplayedTextSize.IsMaximumValueChecked = true;
            nudLowestDisplayedTextSize.SelectAllOnEnter = false;
            nudLowestDisplayedTextSize.ShowErrorMessage = true;
            nudLowestDisplayedTextSize.Size = new Size(54, 20);
            nudLowestDisplayedTextSize.TabIndex = 2;
            nudLowestDisplayedTextSize.Text = StringTable.Get(8580);
            nudLowestDisplayedTextSize.ValidBackColor = SystemColors.Window;
            nudLowestDisplayedTextSize.Value = 0f;
            nudLowestDisplayedTextSize.ValueFormat = StringTable.Get(22033);
            nudLowestDisplayedTextSize.ValuePrefix = "";
            nudLowestDisplayedTextSize.IsValuePrefixShown = true;
            nudLowestDisplayedTextSize.ValueSuffix = "";
            nudLowestDisplayedTextSize.IsValueSuffixShown = true;
            nudLowestDisplayedTextSize.NumericTextBoxValueChanged += AnyValue_Changed;
            nudAngleArcRadius.IsAllowUserP = false;
            nudAngleArcRadius.IsEmptyAllowed = true;
            nudAngleArcRadius.IsNegativeAllowed = true;
            nudAngleArcRadius.IsUserPUndoAllowed = false;
            nudAngleArcRadius.BackColor = SystemColors.Window;
            nudAngleArcRadius.BorderStyle = BorderStyle.FixedSingle;
            nudAngleArcRadius.ChangeDelay = 1000;
            nudAngleArcRadius.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudAngleArcRadius.Location = new Point(210, 22);
            nudAngleArcRadius.MaximumValue = 100f;
            nudAngleArcRadius.NumberOfDecimalPlaces = 15;
            nudAngleArcRadius.MinimumValue = 0.001f;
            nudAngleArcRadius.Name = "nudAngleVertesSpan";
            nudAngleArcRadius.IsMinimumValueChecked = true;
            nudAngleArcRadius.IsMaximumValueChecked = true;
            nudAngleArcRadius.SelectAllOnEnter = false;
            nudAngleArcRadius.ShowErrorMessage = true;
            nudAngleArcRadius.Size = new Size(54, 20);
            nudAngleArcRadius.TabIndex = 2;
            nudAngleArcRadius.Text = StringTable.Get(8580);
            nudAngleArcRadius.ValidBackColor = SystemColors.Window;
            nudAngleArcRadius.Value = 0f;
            nudAngleArcRadius.ValueFormat = StringTable.Get(18649);
            nudAngleArcRadius.ValuePrefix = "";
            nudAngleArcRadius.IsValuePrefixShown = true;
            nudAngleArcRadius.ValueSuffix = "";
            nudAngleArcRadius.IsValueSuffixShown = true;
            nudAngleArcRadius.NumericTextBoxValueChanged += AnyValue_Changed;
            tabPageEditing.Controls.Add(nudShapeSnapGap);
            tabPageEditing.Controls.Add(lblShapeSnapGap);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToLock);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToLock);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToMirror);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToMirror);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToLockOrUnlock);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToCenter);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToMaximize);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToOrder);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToCenter);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToLockOrUnlock);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToOrder);
            tabPageEditing.Controls.Add(chkNeedsConfirmationToZoom);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToMaximize);
            tabPageEditing.Controls.Add(lblNeedsConfirmationToZoom);
            tabPageEditing.Location = new Point(4, 40);
            tabPageEditing.Name = "tabPageEditing";
            tabPageEditing.Size = new Size(394, 270);
            tabPageEditing.TabIndex = 6;
            tabPageEditing.Text = StringTable.Get(22627);
            tabPageEditing.UseVisualStyleBackColor = true;
            nudShapeSnapGap.IsAllowUserP = false;
            nudShapeSnapGap.IsEmptyAllowed = true;
            nudShapeSnapGap.IsNegativeAllowed = true;
            nudShapeSnapGap.IsUserPUndoAllowed = false;
            nudShapeSnapGap.BackColor = SystemColors.Window;
            nudShapeSnapGap.BorderStyle = BorderStyle.FixedSingle;
            nudShapeSnapGap.ChangeDelay = 1000;
            nudShapeSnapGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudShapeSnapGap.Location = new Point(236, 217);
            nudShapeSnapGap.MaximumValue = 1E+12f;
            nudShapeSnapGap.NumberOfDecimalPlaces = 15;
            nudShapeSnapGap.MinimumValue = 1f;
            nudShapeSnapGap.Name = "nudShapeSnapGap";
            nudShapeSnapGap.IsMinimumValueChecked = true;
            nudShapeSnapGap.IsMaximumValueChecked = true;
            nudShapeSnapGap.SelectAllOnEnter = false;
            nudShapeSnapGap.ShowErrorMessage = true;
            nudShapeSnapGap.Size = new Size(54, 20);
            nudShapeSnapGap.TabIndex = 16;
            nudShapeSnapGap.Text = StringTable.Get(8580);
            nudShapeSnapGap.ValidBackColor = SystemColors.Window;
            nudShapeSnapGap.Value = 0f;
            nudShapeSnapGap.ValueFormat = StringTable.Get(22703);
            nudShapeSnapGap.ValuePrefix = "";
            nudShapeSnapGap.IsValuePrefixShown = true;
            nudShapeSnapGap.ValueSuffix = "";
            nudShapeSnapGap.IsValueSuffixShown = true;
            lblShapeSnapGap.AutoSize = true;
            lblShapeSnapGap.Location = new Point(24, 219);
            lblShapeSnapGap.Name = "label89";
            lblShapeSnapGap.Size = new Size(173, 13);
            lblShapeSnapGap.TabIndex = 15;
            lblShapeSnapGap.Text = StringTable.Get(22723);
            chkNeedsConfirmationToLock.AutoSize = true;
            chkNeedsConfirmationToLock.Location = new Point(236, 123);
            chkNeedsConfirmationToLock.Name = "chkNeedsConfirmationToZoom";
            chkNeedsConfirmationToLock.Size = new Size(15, 14);
            chkNeedsConfirmationToLock.TabIndex = 14;
            chkNeedsConfirmationToLock.UseVisualStyleBackColor = true;
            lblNeedsConfirmationToLock.AutoSize = true;
            lblNeedsConfirmationToLock.Location = new Point(24, 123);
            lblNeedsConfirmationToLock.Name = "label90";
            lblNeedsConfirmationToLock.Size = new Size(192, 13);
            lblNeedsConfirmationToLock.TabIndex = 13;
            lblNeedsConfirmationToLock.Text = StringTable.Get(22860);
            chkNeedsConfirmationToMirror.AutoSize = true;
            chkNeedsConfirmationToMirror.Location = new Point(236, 149);
            chkNeedsConfirmationToMirror.Name = "chkNeedsConfirmationToLockUnlock";
            chkNeedsConfirmationToMirror.Size = new Size(15, 14);
            chkNeedsConfirmationToMirror.TabIndex = 12;
            chkNeedsConfirmationToMirror.UseVisualStyleBackColor = true;
            lblNeedsConfirmationToMirror.AutoSize = true;
            lblNeedsConfirmationToMirror.Location = new Point(24, 149);
            lblNeedsConfirmationToMirror.Name = "label88";
            lblNeedsConfirmationToMirror.Size = new Size(148, 13);
            lblNeedsConfirmationToMirror.TabIndex = 11;
            lblNeedsConfirmationToMirror.Text = StringTable.Get(22995);
            chkNeedsConfirmationToLockOrUnlock.AutoSize = true;
            chkNeedsConfirmationToLockOrUnlock.Location = new Point(236, 46);
            chkNeedsConfirmationToLockOrUnlock.Name = "chkNeedsConfirmationToLock";
            chkNeedsConfirmationToLockOrUnlock.Size = new Size(15, 14);
            chkNeedsConfirmationToLockOrUnlock.TabIndex = 8;
            chkNeedsConfirmationToLockOrUnlock.UseVisualStyleBackColor = true;
            chkNeedsConfirmationToLockOrUnlock.CheckedChanged += AnyValue_Changed;
            chkNeedsConfirmationToCenter.AutoSize = true;
            chkNeedsConfirmationToCenter.Location = new Point(236, 193);
            chkNeedsConfirmationToCenter.Name = "chkNeedsConfirmationToDistribute";
            chkNeedsConfirmationToCenter.Size = new Size(15, 14);
            chkNeedsConfirmationToCenter.TabIndex = 8;
            chkNeedsConfirmationToCenter.UseVisualStyleBackColor = true;
            chkNeedsConfirmationToCenter.CheckedChanged += AnyValue_Changed;
            chkNeedsConfirmationToMaximize.AutoSize = true;
            chkNeedsConfirmationToMaximize.Location = new Point(236, 70);
            chkNeedsConfirmationToMaximize.Name = "chkNeedsConfirmationToLockOrUnlock";
            chkNeedsConfirmationToMaximize.Size = new Size(15, 14);
            chkNeedsConfirmationToMaximize.TabIndex = 8;
            chkNeedsConfirmationToMaximize.UseVisualStyleBackColor = true;
            chkNeedsConfirmationToMaximize.CheckedChanged += AnyValue_Changed;
            chkNeedsConfirmationToOrder.AutoSize = true;
            chkNeedsConfirmationToOrder.Location = new Point(236, 96);
            chkNeedsConfirmationToOrder.Name = "chkNeedsConfirmationToOrder";
            chkNeedsConfirmationToOrder.Size = new Size(15, 14);
            chkNeedsConfirmationToOrder.TabIndex = 10;
            chkNeedsConfirmationToOrder.UseVisualStyleBackColor = true;
            lblNeedsConfirmationToCenter.AutoSize = true;
            lblNeedsConfirmationToCenter.Location = new Point(24, 194);
            lblNeedsConfirmationToCenter.Name = "label1";
            lblNeedsConfirmationToCenter.Size = new Size(150, 13);
            lblNeedsConfirmationToCenter.TabIndex = 7;
            lblNeedsConfirmationToCenter.Text = StringTable.Get(23235);
            lblNeedsConfirmationToLockOrUnlock.AutoSize = true;
            lblNeedsConfirmationToLockOrUnlock.Location = new Point(24, 47);
            lblNeedsConfirmationToLockOrUnlock.Name = "labelToLock";
            lblNeedsConfirmationToLockOrUnlock.Size = new Size(67, 13);
            lblNeedsConfirmationToLockOrUnlock.TabIndex = 7;
            lblNeedsConfirmationToLockOrUnlock.Text = StringTable.Get(23303);
            lblNeedsConfirmationToOrder.AutoSize = true;
            lblNeedsConfirmationToOrder.Location = new Point(24, 97);
            lblNeedsConfirmationToOrder.Name = "label5";
            lblNeedsConfirmationToOrder.Size = new Size(149, 13);
            lblNeedsConfirmationToOrder.TabIndex = 9;
            lblNeedsConfirmationToOrder.Text = StringTable.Get(23345);
            chkNeedsConfirmationToZoom.AutoSize = true;
            chkNeedsConfirmationToZoom.Location = new Point(236, 23);
            chkNeedsConfirmationToZoom.Name = "chkNeedsConfirmationToMaximize";
            chkNeedsConfirmationToZoom.Size = new Size(15, 14);
            chkNeedsConfirmationToZoom.TabIndex = 8;
            chkNeedsConfirmationToZoom.UseVisualStyleBackColor = true;
            chkNeedsConfirmationToZoom.CheckedChanged += AnyValue_Changed;
            lblNeedsConfirmationToMaximize.AutoSize = true;
            lblNeedsConfirmationToMaximize.Location = new Point(24, 70);
            lblNeedsConfirmationToMaximize.Name = "label3";
            lblNeedsConfirmationToMaximize.Size = new Size(74, 13);
            lblNeedsConfirmationToMaximize.TabIndex = 7;
            lblNeedsConfirmationToMaximize.Text = StringTable.Get(23448);
            lblNeedsConfirmationToZoom.AutoSize = true;
            lblNeedsConfirmationToZoom.Location = new Point(24, 24);
            lblNeedsConfirmationToZoom.Name = "label6";
            lblNeedsConfirmationToZoom.Size = new Size(79, 13);
            lblNeedsConfirmationToZoom.TabIndex = 7;
            lblNeedsConfirmationToZoom.Text = StringTable.Get(23492);
            tabPageFill.Controls.Add(lblFloodFillGap);
            tabPageFill.Controls.Add(cmbFontName);
            tabPageFill.Controls.Add(chkItalicFont);
            tabPageFill.Controls.Add(chkSymbolFont);
            tabPageFill.Controls.Add(chkUnderlineFont);
            tabPageFill.Controls.Add(lblFontStyle);
            tabPageFill.Controls.Add(chkBoldFont);
            tabPageFill.Controls.Add(lblFontName);
            tabPageFill.Controls.Add(lblTransparentColorSimilarity);
            tabPageFill.Controls.Add(lblFillWithThemeColor);
            tabPageFill.Controls.Add(lblFillWithFillColor);
            tabPageFill.Controls.Add(lblFillWithBackgroundColor);
            tabPageFill.Controls.Add(nudFloodFillGap);
            tabPageFill.Controls.Add(nudTransparentColorSimilarity);
            tabPageFill.Controls.Add(pickerFillWithThemeColor);
            tabPageFill.Controls.Add(pickerFillWithFillColor);
            tabPageFill.Controls.Add(pickerFillWithBackgroundColor);
            tabPageFill.Location = new Point(4, 40);
            tabPageFill.Name = "tabPage2";
            tabPageFill.Size = new Size(394, 270);
            tabPageFill.TabIndex = 8;
            tabPageFill.Text = StringTable.Get(23542);
            tabPageFill.UseVisualStyleBackColor = true;
            lblFloodFillGap.AutoSize = true;
            lblFloodFillGap.Location = new Point(24, 161);
            lblFloodFillGap.Name = "label12";
            lblFloodFillGap.Size = new Size(86, 13);
            lblFloodFillGap.TabIndex = 19;
            lblFloodFillGap.Text = StringTable.Get(23570);
            cmbFontName.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFontName.FormattingEnabled = true;
            cmbFontName.Location = new Point(115, 132);
            cmbFontName.Name = "cmbFontNameOptions";
            cmbFontName.Size = new Size(127, 21);
            cmbFontName.TabIndex = 17;
            cmbFontName.DropDown += AnyValue_Changed;
            cmbFontName.SelectedValueChanged += AnyValue_Changed;
            chkItalicFont.AutoSize = true;
            chkItalicFont.Location = new Point(292, 70);
            chkItalicFont.Name = "chkIsItalicFontOptions";
            chkItalicFont.Size = new Size(51, 17);
            chkItalicFont.TabIndex = 16;
            chkItalicFont.Text = StringTable.Get(23671);
            chkItalicFont.UseVisualStyleBackColor = true;
            chkItalicFont.CheckedChanged += AnyValue_Changed;
            chkSymbolFont.AutoSize = true;
            chkSymbolFont.Location = new Point(292, 93);
            chkSymbolFont.Name = "chkIsSymbolFontOptions";
            chkSymbolFont.Size = new Size(45, 17);
            chkSymbolFont.TabIndex = 15;
            chkSymbolFont.Text = StringTable.Get(23713);
            chkSymbolFont.UseVisualStyleBackColor = true;
            chkSymbolFont.CheckedChanged += AnyValue_Changed;
            chkUnderlineFont.AutoSize = true;
            chkUnderlineFont.Location = new Point(292, 116);
            chkUnderlineFont.Name = "chkIsUnderlineFontOptions";
            chkUnderlineFont.Size = new Size(59, 17);
            chkUnderlineFont.TabIndex = 14;
            chkUnderlineFont.Text = StringTable.Get(23757);
            chkUnderlineFont.UseVisualStyleBackColor = true;
            chkUnderlineFont.CheckedChanged += AnyValue_Changed;
            lblFontStyle.AutoSize = true;
            lblFontStyle.Location = new Point(271, 24);
            lblFontStyle.Name = "label13";
            lblFontStyle.Size = new Size(70, 13);
            lblFontStyle.TabIndex = 13;
            lblFontStyle.Text = StringTable.Get(23785);
            chkBoldFont.AutoSize = true;
            chkBoldFont.Location = new Point(292, 47);
            chkBoldFont.Name = "chkIsBoldFontOptions";
            chkBoldFont.Size = new Size(44, 17);
            chkBoldFont.TabIndex = 12;
            chkBoldFont.Text = StringTable.Get(23843);
            chkBoldFont.UseVisualStyleBackColor = true;
            chkBoldFont.CheckedChanged += AnyValue_Changed;
            lblFontName.AutoSize = true;
            lblFontName.Location = new Point(24, 135);
            lblFontName.Name = "label11";
            lblFontName.Size = new Size(52, 13);
            lblFontName.TabIndex = 11;
            lblFontName.Text = StringTable.Get(23867);
            lblTransparentColorSimilarity.AutoSize = true;
            lblTransparentColorSimilarity.Location = new Point(24, 97);
            lblTransparentColorSimilarity.Name = "label9";
            lblTransparentColorSimilarity.Size = new Size(104, 13);
            lblTransparentColorSimilarity.TabIndex = 11;
            lblTransparentColorSimilarity.Text = StringTable.Get(23901);
            lblFillWithThemeColor.AutoSize = true;
            lblFillWithThemeColor.Location = new Point(24, 71);
            lblFillWithThemeColor.Name = "label7";
            lblFillWithThemeColor.Size = new Size(140, 13);
            lblFillWithThemeColor.TabIndex = 8;
            lblFillWithThemeColor.Text = StringTable.Get(23959);
            lblFillWithFillColor.AutoSize = true;
            lblFillWithFillColor.Location = new Point(24, 48);
            lblFillWithFillColor.Name = "label5";
            lblFillWithFillColor.Size = new Size(55, 13);
            lblFillWithFillColor.TabIndex = 6;
            lblFillWithFillColor.Text = StringTable.Get(24031);
            lblFillWithBackgroundColor.AutoSize = true;
            lblFillWithBackgroundColor.Location = new Point(24, 24);
            lblFillWithBackgroundColor.Name = "label3";
            lblFillWithBackgroundColor.Size = new Size(120, 13);
            lblFillWithBackgroundColor.TabIndex = 2;
            lblFillWithBackgroundColor.Text = StringTable.Get(24067);
            nudFloodFillGap.IsAllowUserP = false;
            nudFloodFillGap.IsEmptyAllowed = true;
            nudFloodFillGap.IsNegativeAllowed = true;
            nudFloodFillGap.IsUserPUndoAllowed = false;
            nudFloodFillGap.BackColor = SystemColors.Window;
            nudFloodFillGap.BorderStyle = BorderStyle.FixedSingle;
            nudFloodFillGap.ChangeDelay = 1000;
            nudFloodFillGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudFloodFillGap.Location = new Point(188, 159);
            nudFloodFillGap.MaximumValue = 100f;
            nudFloodFillGap.NumberOfDecimalPlaces = 15;
            nudFloodFillGap.MinimumValue = 1f;
            nudFloodFillGap.Name = "nudFloodFillGap";
            nudFloodFillGap.IsMinimumValueChecked = true;
            nudFloodFillGap.IsMaximumValueChecked = true;
            nudFloodFillGap.SelectAllOnEnter = false;
            nudFloodFillGap.ShowErrorMessage = true;
            nudFloodFillGap.Size = new Size(54, 20);
            nudFloodFillGap.TabIndex = 18;
            nudFloodFillGap.Text = StringTable.Get(8580);
            nudFloodFillGap.ValidBackColor = SystemColors.Window;
            nudFloodFillGap.Value = 0f;
            nudFloodFillGap.ValueFormat = StringTable.Get(18649);
            nudFloodFillGap.ValuePrefix = "";
            nudFloodFillGap.IsValuePrefixShown = true;
            nudFloodFillGap.ValueSuffix = "";
            nudFloodFillGap.IsValueSuffixShown = true;
            nudFloodFillGap.NumericTextBoxValueChanged += AnyValue_Changed;
            nudTransparentColorSimilarity.IsAllowUserP = false;
            nudTransparentColorSimilarity.IsEmptyAllowed = true;
            nudTransparentColorSimilarity.IsNegativeAllowed = true;
            nudTransparentColorSimilarity.IsUserPUndoAllowed = true;
            nudTransparentColorSimilarity.BackColor = SystemColors.Window;
            nudTransparentColorSimilarity.BorderStyle = BorderStyle.FixedSingle;
            nudTransparentColorSimilarity.ChangeDelay = 1000;
            nudTransparentColorSimilarity.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudTransparentColorSimilarity.Location = new Point(188, 92);
            nudTransparentColorSimilarity.MaximumValue = 100f;
            nudTransparentColorSimilarity.NumberOfDecimalPlaces = 15;
            nudTransparentColorSimilarity.MinimumValue = 1f;
            nudTransparentColorSimilarity.Name = "nudTransparentColorRange";
            nudTransparentColorSimilarity.IsMinimumValueChecked = true;
            nudTransparentColorSimilarity.IsMaximumValueChecked = true;
            nudTransparentColorSimilarity.SelectAllOnEnter = false;
            nudTransparentColorSimilarity.ShowErrorMessage = true;
            nudTransparentColorSimilarity.Size = new Size(54, 20);
            nudTransparentColorSimilarity.TabIndex = 10;
            nudTransparentColorSimilarity.Text = StringTable.Get(8580);
            nudTransparentColorSimilarity.ValidBackColor = SystemColors.Window;
            nudTransparentColorSimilarity.Value = 0f;
            nudTransparentColorSimilarity.ValueFormat = StringTable.Get(18649);
            nudTransparentColorSimilarity.ValuePrefix = "";
            nudTransparentColorSimilarity.IsValuePrefixShown = true;
            nudTransparentColorSimilarity.ValueSuffix = "";
            nudTransparentColorSimilarity.IsValueSuffixShown = true;
            nudTransparentColorSimilarity.NumericTextBoxValueChanged += AnyValue_Changed;
            pickerFillWithThemeColor.SelectedColor = 0;
            pickerFillWithThemeColor.Location = new Point(218, 66);
            pickerFillWithThemeColor.Name = "pickerFillWithThemeColor";
            pickerFillWithThemeColor.ReadOnlySelectedColor = false;
            pickerFillWithThemeColor.Size = new Size(24, 20);
            pickerFillWithThemeColor.TabIndex = 9;
            pickerFillWithThemeColor.SelectedColorChanged += AnyValue_Changed;
            pickerFillWithFillColor.SelectedColor = 0;
            pickerFillWithFillColor.Location = new Point(218, 42);
            pickerFillWithFillColor.Name = "pickerFillWithForegroundColor";
            pickerFillWithFillColor.ReadOnlySelectedColor = false;
            pickerFillWithFillColor.Size = new Size(24, 20);
            pickerFillWithFillColor.TabIndex = 7;
            pickerFillWithFillColor.SelectedColorChanged += AnyValue_Changed;
            pickerFillWithBackgroundColor.SelectedColor = 0;
            pickerFillWithBackgroundColor.Location = new Point(218, 19);
            pickerFillWithBackgroundColor.Name = "pickerFillWithBackgroundColor";
            pickerFillWithBackgroundColor.ReadOnlySelectedColor = false;
            pickerFillWithBackgroundColor.Size = new Size(24, 20);
            pickerFillWithBackgroundColor.TabIndex = 3;
            pickerFillWithBackgroundColor.SelectedColorChanged += AnyValue_Changed;
            tabPageProject.Controls.Add(btnSaveToFile);
            tabPageProject.Controls.Add(btnLoadFromFile);
            tabPageProject.Controls.Add(btnLoadDefaults);
            tabPageProject.Location = new Point(4, 40);
            tabPageProject.Name = "tabPageProject";
            tabPageProject.Size = new Size(394, 270);
            tabPageProject.TabIndex = 7;
            tabPageProject.Text = StringTable.Get(24354);
            tabPageProject.UseVisualStyleBackColor = true;
            btnSaveToFile.Location = new Point(24, 108);
            btnSaveToFile.Name = "btnLoad";
            btnSaveToFile.Size = new Size(111, 36);
            btnSaveToFile.TabIndex = 0;
            btnSaveToFile.Text = StringTable.Get(24400);
            btnSaveToFile.UseVisualStyleBackColor = true;
            btnSaveToFile.Click += SaveToFile_Click;
            btnLoadFromFile.Location = new Point(24, 66);
            btnLoadFromFile.Name = "btnLoadDefaultValues";
            btnLoadFromFile.Size = new Size(111, 36);
            btnLoadFromFile.TabIndex = 0;
            btnLoadFromFile.Text = StringTable.Get(24458);
            btnLoadFromFile.UseVisualStyleBackColor = true;
            btnLoadFromFile.Click += LoadFromFile_Click;
            btnLoadDefaults.Location = new Point(24, 24);
            btnLoadDefaults.Name = "btnSave";
            btnLoadDefaults.Size = new Size(111, 36);
            btnLoadDefaults.TabIndex = 0;
            btnLoadDefaults.Text = StringTable.Get(24516);
            btnLoadDefaults.UseVisualStyleBackColor = true;
            btnLoadDefaults.Click += LoadDefaults_Click;
            tabPageDialog.Controls.Add(lblShowDialogBorder);
            tabPageDialog.Controls.Add(chkShowDialogBorder);
            tabPageDialog.Controls.Add(btnDialogFont);
            tabPageDialog.Controls.Add(txtDialogFont);
            tabPageDialog.Controls.Add(lblDialogFont);
            tabPageDialog.Controls.Add(lblDialogBorderColor);
            tabPageDialog.Controls.Add(lblDialogBackColor);
            tabPageDialog.Controls.Add(lblDialogTextColor);
            tabPageDialog.Controls.Add(pickerDialogBorderColor);
            tabPageDialog.Controls.Add(pickerDialogBackColor);
            tabPageDialog.Controls.Add(pickerDialogTextColor);
            tabPageDialog.Location = new Point(4, 40);
            tabPageDialog.Name = "tabPage4";
            tabPageDialog.Padding = new Padding(3);
            tabPageDialog.Size = new Size(394, 270);
            tabPageDialog.TabIndex = 9;
            tabPageDialog.Text = StringTable.Get(24564);
            tabPageDialog.UseVisualStyleBackColor = true;
            lblShowDialogBorder.AutoSize = true;
            lblShowDialogBorder.Location = new Point(21, 26);
            lblShowDialogBorder.Name = "label1";
            lblShowDialogBorder.Size = new Size(86, 13);
            lblShowDialogBorder.TabIndex = 9;
            lblShowDialogBorder.Text = StringTable.Get(24596);
            chkShowDialogBorder.AutoSize = true;
            chkShowDialogBorder.Location = new Point(192, 26);
            chkShowDialogBorder.Name = "chkShowDialog";
            chkShowDialogBorder.Size = new Size(15, 14);
            chkShowDialogBorder.TabIndex = 10;
            chkShowDialogBorder.UseVisualStyleBackColor = true;
            chkShowDialogBorder.CheckedChanged += AnyValue_Changed;
            btnDialogFont.Location = new Point(348, 124);
            btnDialogFont.Name = "btnDialogFont";
            btnDialogFont.Size = new Size(26, 20);
            btnDialogFont.TabIndex = 7;
            btnDialogFont.Text = StringTable.Get(24707);
            btnDialogFont.UseVisualStyleBackColor = true;
            btnDialogFont.Click += DialogFontButton_Click;
            txtDialogFont.Location = new Point(192, 124);
            txtDialogFont.Name = "txtFont";
            txtDialogFont.Size = new Size(150, 20);
            txtDialogFont.TabIndex = 6;
            lblDialogFont.AutoSize = true;
            lblDialogFont.Location = new Point(21, 127);
            lblDialogFont.Name = "label9";
            lblDialogFont.Size = new Size(28, 13);
            lblDialogFont.TabIndex = 4;
            lblDialogFont.Text = StringTable.Get(24758);
            lblDialogBorderColor.AutoSize = true;
            lblDialogBorderColor.Location = new Point(21, 101);
            lblDialogBorderColor.Name = "label7";
            lblDialogBorderColor.Size = new Size(85, 13);
            lblDialogBorderColor.TabIndex = 4;
            lblDialogBorderColor.Text = StringTable.Get(24782);
            lblDialogBackColor.AutoSize = true;
            lblDialogBackColor.Location = new Point(21, 75);
            lblDialogBackColor.Name = "label3";
            lblDialogBackColor.Size = new Size(158, 13);
            lblDialogBackColor.TabIndex = 4;
            lblDialogBackColor.Text = StringTable.Get(24834);
            lblDialogTextColor.AutoSize = true;
            lblDialogTextColor.Location = new Point(21, 50);
            lblDialogTextColor.Name = "label1";
            lblDialogTextColor.Size = new Size(153, 13);
            lblDialogTextColor.TabIndex = 4;
            lblDialogTextColor.Text = StringTable.Get(24912);
            pickerDialogBorderColor.BorderStyle = BorderStyle.FixedSingle;
            pickerDialogBorderColor.SelectedColor = 0;
            pickerDialogBorderColor.Location = new Point(192, 98);
            pickerDialogBorderColor.Name = "pickerDialogBorderColor";
            pickerDialogBorderColor.ReadOnlySelectedColor = true;
            pickerDialogBorderColor.Size = new Size(68, 20);
            pickerDialogBorderColor.TabIndex = 5;
            pickerDialogBorderColor.SelectedColorChanged += AnyValue_Changed;
            pickerDialogBackColor.BorderStyle = BorderStyle.FixedSingle;
            pickerDialogBackColor.SelectedColor = 0;
            pickerDialogBackColor.Location = new Point(192, 72);
            pickerDialogBackColor.Name = "pickerDialogBackColor";
            pickerDialogBackColor.ReadOnlySelectedColor = true;
            pickerDialogBackColor.Size = new Size(68, 20);
            pickerDialogBackColor.TabIndex = 5;
            pickerDialogBackColor.SelectedColorChanged += AnyValue_Changed;
            pickerDialogTextColor.BorderStyle = BorderStyle.FixedSingle;
            pickerDialogTextColor.SelectedColor = 0;
            pickerDialogTextColor.Location = new Point(192, 46);
            pickerDialogTextColor.Name = "pickerDialogTextColor";
            pickerDialogTextColor.ReadOnlySelectedColor = true;
            pickerDialogTextColor.Size = new Size(68, 20);
            pickerDialogTextColor.TabIndex = 5;
            pickerDialogTextColor.SelectedColorChanged += AnyValue_Changed;
            tabPageEtc.Controls.Add(lblSnapRadius);
            tabPageEtc.Controls.Add(nudSnapRadius);
            tabPageEtc.Controls.Add(lblAngleSnapGap);
            tabPageEtc.Controls.Add(nudAngleSnapGap);
            tabPageEtc.Controls.Add(radioNudgeReal);
            tabPageEtc.Controls.Add(radioNudgePixel);
            tabPageEtc.Location = new Point(4, 40);
            tabPageEtc.Name = "tabPageEtc";
            tabPageEtc.Padding = new Padding(3);
            tabPageEtc.Size = new Size(394, 270);
            tabPageEtc.TabIndex = 10;
            tabPageEtc.Text = StringTable.Get(25113);
            tabPageEtc.UseVisualStyleBackColor = true;
            lblSnapRadius.AutoSize = true;
            lblSnapRadius.Location = new Point(24, 104);
            lblSnapRadius.Name = "label3";
            lblSnapRadius.Size = new Size(121, 13);
            lblSnapRadius.TabIndex = 16;
            lblSnapRadius.Text = StringTable.Get(25139);
            nudSnapRadius.IsAllowUserP = false;
            nudSnapRadius.IsEmptyAllowed = true;
            nudSnapRadius.IsNegativeAllowed = true;
            nudSnapRadius.IsUserPUndoAllowed = true;
            nudSnapRadius.BackColor = SystemColors.Window;
            nudSnapRadius.BorderStyle = BorderStyle.FixedSingle;
            nudSnapRadius.ChangeDelay = 1000;
            nudSnapRadius.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudSnapRadius.Location = new Point(156, 102);
            nudSnapRadius.MaximumValue = 100f;
            nudSnapRadius.NumberOfDecimalPlaces = 15;
            nudSnapRadius.MinimumValue = 1f;
            nudSnapRadius.Name = "nudSnapRadius";
            nudSnapRadius.IsMinimumValueChecked = true;
            nudSnapRadius.IsMaximumValueChecked = true;
            nudSnapRadius.SelectAllOnEnter = false;
            nudSnapRadius.ShowErrorMessage = true;
            nudSnapRadius.Size = new Size(54, 20);
            nudSnapRadius.TabIndex = 15;
            nudSnapRadius.Text = StringTable.Get(8580);
            nudSnapRadius.ValidBackColor = SystemColors.Window;
            nudSnapRadius.Value = 0f;
            nudSnapRadius.ValueFormat = StringTable.Get(18649);
            nudSnapRadius.ValuePrefix = "";
            nudSnapRadius.IsValuePrefixShown = true;
            nudSnapRadius.ValueSuffix = "";
            nudSnapRadius.IsValueSuffixShown = true;
            lblAngleSnapGap.AutoSize = true;
            lblAngleSnapGap.Location = new Point(24, 78);
            lblAngleSnapGap.Name = "label6";
            lblAngleSnapGap.Size = new Size(126, 13);
            lblAngleSnapGap.TabIndex = 14;
            lblAngleSnapGap.Text = StringTable.Get(25244);
            nudAngleSnapGap.IsAllowUserP = false;
            nudAngleSnapGap.IsEmptyAllowed = true;
            nudAngleSnapGap.IsNegativeAllowed = true;
            nudAngleSnapGap.IsUserPUndoAllowed = true;
            nudAngleSnapGap.BackColor = SystemColors.Window;
            nudAngleSnapGap.BorderStyle = BorderStyle.FixedSingle;
            nudAngleSnapGap.ChangeDelay = 1000;
            nudAngleSnapGap.Font = new Font(StringTable.Get(18345), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            nudAngleSnapGap.Location = new Point(156, 76);
            nudAngleSnapGap.MaximumValue = 100f;
            nudAngleSnapGap.NumberOfDecimalPlaces = 15;
            nudAngleSnapGap.MinimumValue = 1f;
            nudAngleSnapGap.Name = "naAngleSnapGap";
            nudAngleSnapGap.IsMinimumValueChecked = true;
            nudAngleSnapGap.IsMaximumValueChecked = true;
            nudAngleSnapGap.SelectAllOnEnter = false;
            nudAngleSnapGap.ShowErrorMessage = true;
            nudAngleSnapGap.Size = new Size(54, 20);
            nudAngleSnapGap.TabIndex = 13;
            nudAngleSnapGap.Text = StringTable.Get(8580);
            nudAngleSnapGap.ValidBackColor = SystemColors.Window;
            nudAngleSnapGap.Value = 0f;
            nudAngleSnapGap.ValueFormat = StringTable.Get(18649);
            nudAngleSnapGap.ValuePrefix = "";
            nudAngleSnapGap.IsValuePrefixShown = true;
            nudAngleSnapGap.ValueSuffix = "";
            nudAngleSnapGap.IsValueSuffixShown = true;
            radioNudgeReal.AutoSize = true;
            radioNudgeReal.Location = new Point(27, 44);
            radioNudgeReal.Name = "radioNudgePixel";
            radioNudgeReal.Size = new Size(69, 17);
            radioNudgeReal.TabIndex = 7;
            radioNudgeReal.Text = StringTable.Get(25357);
            radioNudgeReal.UseVisualStyleBackColor = true;
            radioNudgePixel.AutoSize = true;
            radioNudgePixel.Checked = true;
            radioNudgePixel.Location = new Point(27, 21);
            radioNudgePixel.Name = "radioNudgeReal";
            radioNudgePixel.Size = new Size(69, 17);
            radioNudgePixel.TabIndex = 6;
            radioNudgePixel.TabStop = true;
            radioNudgePixel.Text = StringTable.Get(25393);
            radioNudgePixel.UseVisualStyleBackColor = true;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(426, 366);
            base.ControlBox = false;
            base.Controls.Add(tabControl);
            base.Controls.Add(btnCancel);
            base.Controls.Add(btnOk);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormEnv";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            Text = StringTable.Get(25473);
            tabControl.ResumeLayout(false);
            tabPageColors.ResumeLayout(false);
            tableLayoutColors.ResumeLayout(false);
            tableLayoutColors.PerformLayout();
            tabPageSizes.ResumeLayout(false);
            tabPageSizes.PerformLayout();
            tabPageSnap.ResumeLayout(false);
            tabPageSnap.PerformLayout();
            tabPageGrid.ResumeLayout(false);
            tabPageGrid.PerformLayout();
            grpGridStyle.ResumeLayout(false);
            grpGridStyle.PerformLayout();
            tabPageSelection.ResumeLayout(false);
            tabPageSelection.PerformLayout();
            tabPageDisplay.ResumeLayout(false);
            tabPageDisplay.PerformLayout();
            grpLogoView.ResumeLayout(false);
            grpLogoView.PerformLayout();
            tabPageEditing.ResumeLayout(false);
            tabPageEditing.PerformLayout();
            tabPageFill.ResumeLayout(false);
            tabPageFill.PerformLayout();
            tabPageProject.ResumeLayout(false);
            tabPageDialog.ResumeLayout(false);
            tabPageDialog.PerformLayout();
            tabPageEtc.ResumeLayout(false);
            tabPageEtc.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
