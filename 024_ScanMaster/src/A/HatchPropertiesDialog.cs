/*
 * Edits the list of hatch patterns (line, rectangle, offset, offset in/out and helix) for a hatch
 * that is being inserted or for an existing hatch, in a modal form. A caller first runs one of the
 * two Initialize methods, which set the action receiver, the value limits and whether the boundary
 * is a single line. Then LoadInitialPattern or the toolbar buttons add patterns, and each one is
 * kept both in PatternList and as the Tag of a tree node. Selecting a node first commits the panel
 * values into the pattern shown so far (BeforeSelect) and then loads the new one (AfterSelect);
 * _previousHatchPattern marks which pattern the panels currently belong to. OK validates, writes
 * back the last edits and raises ValuesEntered, while Cancel raises Terminated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Ixtador.Framework.Hatch;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using DevComponents.Editors;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.License;

namespace A
{
	internal class HatchPropertiesDialog : DevComponents.DotNetBar.Office2007Form, IHatchInsertingDialog, ICanvasDialog, IHatchEditingDialog
	{
		#region Constructors/Destructors

		/// <summary>
		/// Fills every enum combo box before anything can select an item in them, turns smoothing
		/// on for all four panels, chains keyboard focus between the numeric boxes, and hides the
		/// add buttons for hatch types the feature matrix does not allow. No pattern is added here,
		/// because the Add methods need the action receiver that Initialize supplies.
		/// </summary>
		public HatchPropertiesDialog(IScanProjectContext applicationForm)
		{
			// Created before InitializeComponent so that PatternList is already a usable empty
			// list in insert mode, where the edit Initialize never replaces it.
			PatternList = new List<HatchPattern>();

			InitializeComponent();

            ScanMaster.PropertyViewer.HatchPropertyUtil.FillHatchPatternStyleComboBox(this.lineStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillBorderGapDirectionComboBox(this.borderGapDirectionComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillCornerStyleComboBox(this.cornerStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillOffsetCornerStyleComboBox(this.offsetCornerStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillOffsetDirectionComboBox(this.offsetStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillOffsetInOutCornerStyleComboBox(this.offsetInOutCornerStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillHelixCornerStyleComboBox(this.helixCornerStyleComboBox);
            ScanMaster.PropertyViewer.HatchPropertyUtil.FillHelixDirectionComboBox(this.helixStyleComboBox);

			_applicationForm = applicationForm;

            // Smoothing starts checked on every panel, and UpdatePropertyValue later replaces this
            // with the shown pattern's ApplySmoothing.
            this.offsetInOutSmoothingCheckBox.Checked = true;
            this.offsetSmoothingCheckBox.Checked = true;
            this.lineSmoothingCheckBox.Checked = true;
            this.helixSmoothingCheckBox.Checked = true;

            this.AssignTabOrderForNumericTextBoxes();

            // A hidden button only stops that type from being added through the toolbar.
            // LoadInitialPattern and the patterns of a hatch being edited are not filtered by
            // these flags.
            this.barItemLine.Visible = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.LineHatch);
            this.barItemOffset.Visible = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.OffsetHatch);
            this.barItemOffsetInOut.Visible = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.OffsetInOutHatch);
            this.barItemHelix.Visible = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.HelixHatch);
        }

		#endregion

        /// <summary>
        /// Sets, for each numeric box, the control that takes focus when the box is left. This
        /// gives an order within each panel, e.g. spacing, then angle, then the line style combo;
        /// or inside gap, inside count, outside gap, outside count, then the in/out corner style.
        /// </summary>
        private void AssignTabOrderForNumericTextBoxes()
        {
            spacingTextBox.ControlToFocusOnLeave = angleTextBox;
            angleTextBox.ControlToFocusOnLeave = lineStyleComboBox;
            baseXTextBox.ControlToFocusOnLeave = baseYTextBox;
            baseYTextBox.ControlToFocusOnLeave = borderGapTextBox;
            borderGapTextBox.ControlToFocusOnLeave = borderGapDirectionComboBox;
            offsetGapTextBox.ControlToFocusOnLeave = offsetStyleComboBox;
            insideOffsetGapTextBox.ControlToFocusOnLeave = insideOffsetCountTextBox;
            insideOffsetCountTextBox.ControlToFocusOnLeave = outsideOffsetGapTextBox;
            outsideOffsetGapTextBox.ControlToFocusOnLeave = outsideOffsetCountTextBox;
            outsideOffsetCountTextBox.ControlToFocusOnLeave = offsetInOutCornerStyleComboBox;
            helixGapTextBox.ControlToFocusOnLeave = helixStyleComboBox;
        }

        /// <summary>
        /// True when the boundary is exactly one shape whose manipulator type is Line. Both
        /// Initialize methods set it, and barItemLine_Click reads it to add a rectangle pattern
        /// instead of a plain line pattern.
        /// </summary>
        private bool _boundaryForHatchingIsLine;

        public bool BoundaryForHatchingIsLine
        {
            get
            {
                return _boundaryForHatchingIsLine;
            }
            set
            {
                _boundaryForHatchingIsLine = value;
            }
        }

		/// <summary>
		/// Adds an offset pattern with a gap of 0.01 inch converted to the document's units and
		/// default enum settings, appends it to the tree and to PatternList, and selects it.
		/// Initialize must run first, because the document units come from the action receiver.
		/// Selecting the node fires BeforeSelect, which validates and stores the values of the
		/// pattern shown until now, and then AfterSelect, which loads the new one.
		/// </summary>
		private void AddOffsetPattern()
		{
            // Panels are hidden first; UpdatePropertyValue at the end shows only the panel that
            // matches the new pattern.
            this.offsetPanel.Visible = false;
            this.offsetInOutPanel.Visible = false;
            this.linePanel.Visible = false;

            // Add Offset hatch pattern
            var hatchPattern = new HatchPatternOffset();
            hatchPattern.OffsetGap = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.OffsetStyle = default(HatchOffsetStyle);
            hatchPattern.CornerStyle = default(HatchCornerStyle);
            hatchPattern.OffsetAlgorithm = default(HatchOffsetAlgorithm);

            var node = new TreeNode();
            node.Text = ScanMaster.PropertyViewer.HatchPropertyUtil.GetHatchPatternName(hatchPattern.Style);
            node.Tag = hatchPattern;
            this.patternTreeView.Nodes.Add(node);
            // The node's Tag and the PatternList entry are the same object. Panel edits therefore
            // reach the list, and RemoveHatchPattern can find the entry by reference.
            this.PatternList.Add(hatchPattern);
            // Nodes.Add appends, so the last node is the one just added.
            this.patternTreeView.SelectedNode = this.patternTreeView.Nodes[this.patternTreeView.Nodes.Count - 1];
            // Set explicitly so that the load below works on the new pattern even when the
            // selection events have already run.
            _previousHatchPattern = hatchPattern;

            this.UpdatePropertyValue();
		}

		/// <summary>
		/// Adds an offset in/out pattern with one inside and one outside offset, each with a gap of
		/// 0.01 inch in document units. It then selects the pattern in the same way as
		/// AddOffsetPattern.
		/// </summary>
		private void AddOffsetInOutPattern()
		{
            this.offsetPanel.Visible = false;
            this.offsetInOutPanel.Visible = false;
            this.linePanel.Visible = false;
            this.helixPanel.Visible = false;

            var hatchPattern = new HatchPatternOffsetInOut();
            hatchPattern.InsideOffsetGap = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.InsideOffsetCount = 1;
            hatchPattern.OutsideOffsetGap = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.OutsideOffsetCount = 1;

            hatchPattern.CornerStyle = default(HatchCornerStyle);
            hatchPattern.OffsetAlgorithm = default(HatchOffsetAlgorithm);

            var node = new TreeNode();
            node.Text = ScanMaster.PropertyViewer.HatchPropertyUtil.GetHatchPatternName(hatchPattern.Style);
            node.Tag = hatchPattern;
            int nodeIndex = this.patternTreeView.Nodes.Add(node);
            this.PatternList.Add(hatchPattern);
            this.patternTreeView.SelectedNode = this.patternTreeView.Nodes[this.patternTreeView.Nodes.Count - 1];
            _previousHatchPattern = hatchPattern;

            this.UpdatePropertyValue();
		}

		/// <summary>
		/// Adds a line pattern at base (0, 0) and angle 0, with 0.01-inch spacing and no border
		/// gap. It is used for boundaries other than a single line; for a single line,
		/// barItemLine_Click calls AddRectangle instead.
		/// </summary>
		private void AddLinePattern()
		{
            this.linePanel.Visible = false;
            this.offsetPanel.Visible = false;
            this.offsetInOutPanel.Visible = false;
            this.helixPanel.Visible = false;

            var hatchPattern = new HatchPatternLine();
            hatchPattern.BaseX = 0F;
            hatchPattern.BaseY = 0F;
            hatchPattern.Angle = 0F;
            hatchPattern.Spacing = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.BorderGap = 0F;
            hatchPattern.LineStyle = default(HatchLineStyle);
            hatchPattern.CornerStyle = default(HatchCornerStyle);
            hatchPattern.BorderGapDirection = default(HatchLineBorderGapDirection);

            var node = new TreeNode();
            node.Text = ScanMaster.PropertyViewer.HatchPropertyUtil.GetHatchPatternName(hatchPattern.Style);
            node.Tag = hatchPattern;
            int nodeIndex = this.patternTreeView.Nodes.Add(node);
            this.PatternList.Add(hatchPattern);
            this.patternTreeView.SelectedNode = this.patternTreeView.Nodes[this.patternTreeView.Nodes.Count - 1];
            _previousHatchPattern = hatchPattern;

            this.UpdatePropertyValue();
		}

		/// <summary>
		/// Builds the pattern through HatchPatternFactory for the Rectangle style rather than with
		/// new, and labels the node with a fixed resource string instead of the style name. It gets
		/// the same line defaults as AddLinePattern. Its rectangle-only values (start and end
		/// offset, line reduction, equalize) are not set here.
		/// </summary>
		private void AddRectangle()
		{
            this.linePanel.Visible = false;
            this.offsetPanel.Visible = false;
            this.offsetInOutPanel.Visible = false;
            this.helixPanel.Visible = false;

            // The as-cast assumes the factory returns a HatchPatternRectLine for the Rectangle
            // style.
            var hatchPattern = HatchPatternFactory.Create(HatchingStyle.Rectangle) as HatchPatternRectLine;
            hatchPattern.BaseX = 0F;
            hatchPattern.BaseY = 0F;
            hatchPattern.Angle = 0F;
            hatchPattern.Spacing = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.BorderGap = 0F;
            hatchPattern.LineStyle = default(HatchLineStyle);
            hatchPattern.CornerStyle = default(HatchCornerStyle);
            hatchPattern.BorderGapDirection = default(HatchLineBorderGapDirection);

            var node = new TreeNode();
            node.Text = MJJ.RectangleHatchPattern;
            node.Tag = hatchPattern;
            int nodeIndex = this.patternTreeView.Nodes.Add(node);

            PatternList.Add(hatchPattern);

			patternTreeView.SelectedNode = patternTreeView.Nodes[ patternTreeView.Nodes.Count - 1 ];

			_previousHatchPattern = hatchPattern;

            UpdatePropertyValue();
        }

		/// <summary>
		/// Adds a helix pattern with a 0.01-inch gap and default helix, corner and offset-algorithm
		/// settings, then selects it like the other Add methods.
		/// </summary>
		private void AddHelixPattern()
		{
			helixPanel.Visible = false;
			offsetInOutPanel.Visible = false;

			linePanel.Visible = false;
			offsetPanel.Visible = false;

            var hatchPattern = new HatchPatternHelix();
            hatchPattern.HelixGap = Unit.ConvertToUnits(Unit.Inches, _canvasDialogActionReceiver.Document.Units, 0.01F);
            hatchPattern.HelixStyle = default(HelixStyle);
            hatchPattern.CornerStyle = default(HatchCornerStyle);
            hatchPattern.OffsetAlgorithm = default(HatchOffsetAlgorithm);

            var node = new TreeNode();
            node.Text = ScanMaster.PropertyViewer.HatchPropertyUtil.GetHatchPatternName(hatchPattern.Style);
            node.Tag = hatchPattern;
            int nodeIndex = this.patternTreeView.Nodes.Add(node);

            this.PatternList.Add(hatchPattern);
            this.patternTreeView.SelectedNode = this.patternTreeView.Nodes[this.patternTreeView.Nodes.Count - 1];
            this._previousHatchPattern = hatchPattern;

            this.UpdatePropertyValue();
		}

		/// <summary>
		/// Returns the style whose panel should be used for a pattern. Every style other than
		/// Rectangle passes through unchanged, and Rectangle also stays unchanged while inserting,
		/// when _hatch is null. When editing, Rectangle is kept only for a single Path boundary
		/// whose manipulator is a Line. For example, a hatch over two shapes gets Line, so it is
		/// shown and stored through the line branch.
		/// </summary>
		private HatchingStyle GetSimilarHatchPatternType(HatchPattern hatchPattern)
		{
			HatchingStyle style = hatchPattern.Style;

			//	PC-1739: Rectangle hatch type allowed for one-line-boundary poly's.
			if (_hatch != null && style == HatchingStyle.Rectangle)
			{
				var boundaryList = _hatch.BoundaryShapeList;
				// Only Path boundaries are cast to IxtadorPolyline, so any other shape type goes to
				// the else branch.
				if (boundaryList.Count == 1 && boundaryList[0].ShapeType == IxtadorShapeType.Path)
				{
					// The as-cast is covered by the Path check above. The manipulator type then
					// decides between rectangle and line handling.
					var manipValue = (boundaryList[0] as IxtadorPolyline).Manipulator;
					if (manipValue.ManipulatorType != IxtadorShape.ManipulatorTypes.Line)
					{
						//	Can't do rectangular hatch on polylines that are not a single line:
						style = HatchingStyle.Line;
					}
				}
				else
				{
					//	Can't do rectangular hatch on other boundaries:
					style = HatchingStyle.Line;
				}
			}
			return style;
		}

		/// <summary>
		/// Copies the values of _previousHatchPattern into the controls of its panel and makes that
		/// panel the only visible one. The panel is chosen by GetSimilarHatchPatternType, not by
		/// the raw style. With no current pattern, the panels are left as they are and only the
		/// enable rule at the end runs. UpdateValue is its mirror and must read the same controls
		/// for each style, or values will not round-trip.
		/// </summary>
		private void UpdatePropertyValue()
		{
			if (_previousHatchPattern != null)
			{
				HatchingStyle hatchStyle = GetSimilarHatchPatternType(_previousHatchPattern);
				if (hatchStyle == HatchingStyle.Rectangle)
				{
					// Rectangle uses the line panel plus its group of start offset, end offset,
					// line reduction and equalize.
					var hatch = _previousHatchPattern as HatchPatternRectLine;
					this.offsetInOutPanel.Visible = false;
					this.helixPanel.Visible = false;
					this.offsetPanel.Visible = false;

					this.linePanel.Visible = true;
					this.spacingTextBox.TextBoxValue = hatch.Spacing;
					// Patterns store the angle in radians and the box shows degrees. For example,
					// π/2 becomes 90, and UpdateValue converts it back.
					this.angleTextBox.TextBoxValue = hatch.Angle * 180 / (float)Math.PI;
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.borderGapDirectionComboBox, hatch.BorderGapDirection);
					this.borderGapTextBox.TextBoxValue = hatch.BorderGap;
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.lineStyleComboBox, hatch.LineStyle);
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.cornerStyleComboBox, hatch.CornerStyle);
					this.baseXTextBox.TextBoxValue = hatch.BaseX;
					this.baseYTextBox.TextBoxValue = hatch.BaseY;
					this.withOffsetCheckBox.Checked = hatch.WithOffset;
                    this.startOffsetTextBox.TextBoxValue = hatch.StartOffset;
                    this.endOffsetTextBox.TextBoxValue = hatch.EndOffset;
                    this.lineReductionTextBox.TextBoxValue = hatch.LineReduction;
                    this.equalizeDistanceCheckBox.Checked = hatch.EqualizeDistance;

                    this.lineSmoothingCheckBox.Checked = hatch.ApplySmoothing;
				}
				else if (hatchStyle == HatchingStyle.Line)
				{
					var hatch = _previousHatchPattern as HatchPatternLine;
					this.offsetInOutPanel.Visible = false;
					this.helixPanel.Visible = false;
					this.offsetPanel.Visible = false;

					this.linePanel.Visible = true;
					this.spacingTextBox.TextBoxValue = hatch.Spacing;
					this.angleTextBox.TextBoxValue = hatch.Angle * 180 / (float)Math.PI;
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.borderGapDirectionComboBox, hatch.BorderGapDirection);
					this.borderGapTextBox.TextBoxValue = hatch.BorderGap;
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.lineStyleComboBox, hatch.LineStyle);
					ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.cornerStyleComboBox, hatch.CornerStyle);
					this.baseXTextBox.TextBoxValue = hatch.BaseX;
					this.baseYTextBox.TextBoxValue = hatch.BaseY;
					this.withOffsetCheckBox.Checked = hatch.WithOffset;

                    this.lineSmoothingCheckBox.Checked = hatch.ApplySmoothing;

                    // Hiding the rectangle-only group keeps plain line patterns from showing
                    // values they do not carry.
                    this.lineOffsetPanel.Visible = false;
				}
				else if (hatchStyle == HatchingStyle.Offset)
				{
                    var hatch = this._previousHatchPattern as HatchPatternOffset;
                    this.linePanel.Visible = false;
                    this.offsetPanel.Visible = true;
                    this.offsetInOutPanel.Visible = false;
                    this.helixPanel.Visible = false;

                    this.offsetGapTextBox.TextBoxValue = hatch.OffsetGap;
                    ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.offsetStyleComboBox, hatch.OffsetStyle);
                    ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.offsetCornerStyleComboBox, hatch.CornerStyle);

                    this.offsetSmoothingCheckBox.Checked = hatch.ApplySmoothing;
				}
				else if (hatchStyle == HatchingStyle.OffsetInOut)
				{
                    var hatch = this._previousHatchPattern as HatchPatternOffsetInOut;
                    this.linePanel.Visible = false;
                    this.offsetPanel.Visible = false;
                    this.offsetInOutPanel.Visible = true;
                    this.helixPanel.Visible = false;

                    this.insideOffsetGapTextBox.TextBoxValue = hatch.InsideOffsetGap;
                    this.outsideOffsetGapTextBox.TextBoxValue = hatch.OutsideOffsetGap;
                    this.insideOffsetCountTextBox.TextBoxValue = hatch.InsideOffsetCount;
                    this.outsideOffsetCountTextBox.TextBoxValue = hatch.OutsideOffsetCount;
                    ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.offsetInOutCornerStyleComboBox, hatch.CornerStyle);

                    this.offsetInOutSmoothingCheckBox.Checked = hatch.ApplySmoothing;
				}
                else if (hatchStyle == HatchingStyle.Helix)
                {
                    var hatch = this._previousHatchPattern as HatchPatternHelix;
                    this.linePanel.Visible = false;
                    this.offsetPanel.Visible = false;
                    this.offsetInOutPanel.Visible = false;
                    this.helixPanel.Visible = true;

                    this.helixGapTextBox.TextBoxValue = hatch.HelixGap;
                    ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.helixStyleComboBox, hatch.HelixStyle);
                    ScanMasterDesigner.Framework.Extensions.ComboBoxExtensions.SelectItem(this.helixCornerStyleComboBox, hatch.CornerStyle);

                    this.helixSmoothingCheckBox.Checked = hatch.ApplySmoothing;
                }
			}

			// Smoothing and the with-offset option are enabled or disabled from the border gap
			// text. BorderGap_Leave applies the same rule when focus leaves that box.
			lineSmoothingCheckBox.Enabled = withOffsetCheckBox.Enabled = (borderGapTextBox.Text != UIStrings.Transformations_MoveToOrigin_CenterOfBack);
		}

		/// <summary>
		/// BeforeSelect handler. Before the selection moves, it validates the boxes of the pattern
		/// shown now and writes their values into that pattern. If validation fails, the selection
		/// change is cancelled and the user stays on the pattern with the bad value.
		/// </summary>
		private void	This_Selected(object sender, TreeViewCancelEventArgs e)
		{
			if (ValidateValues())
				UpdateValue();
			else
				e.Cancel = true;
		}

		/// <summary>
		/// Checks only the numeric boxes that belong to the current pattern's type, against the
		/// limits set in InitLengthValues and the Initialize methods. It switches on the raw Style,
		/// not on GetSimilarHatchPatternType, so a rectangle pattern shown in the line panel is
		/// still checked with the rectangle set of boxes. Having no current pattern counts as
		/// valid.
		/// </summary>
		private bool ValidateValues()
		{
			if (_previousHatchPattern != null)
			{
				if (_previousHatchPattern.Style == HatchingStyle.Rectangle)
				{
					// Rectangle adds start offset, end offset and line reduction to the line
					// boxes. For a single-line boundary, their limits are plus or minus half the
					// boundary's height or width.
					Ixtador.Forms.NumericTextBox[] txtBoxArray = {baseXTextBox,baseYTextBox,angleTextBox,borderGapTextBox,spacingTextBox,startOffsetTextBox,endOffsetTextBox,lineReductionTextBox};

                    if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(txtBoxArray))
						return false;
				}
				else if (_previousHatchPattern.Style == HatchingStyle.Line)
				{
					Ixtador.Forms.NumericTextBox[] txtBoxArray = {baseXTextBox,baseYTextBox,angleTextBox,borderGapTextBox,spacingTextBox};
					if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(txtBoxArray))
						return false;
				}
				else if (_previousHatchPattern.Style == HatchingStyle.Offset)
				{
					Ixtador.Forms.NumericTextBox[] txtBoxArray = {offsetGapTextBox};
                    if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(txtBoxArray))
						return false;
				}
				else if (_previousHatchPattern.Style == HatchingStyle.OffsetInOut)
				{
					Ixtador.Forms.NumericTextBox[] txtBoxArray = {this.insideOffsetGapTextBox,this.outsideOffsetGapTextBox,this.insideOffsetCountTextBox,this.outsideOffsetCountTextBox};
                    if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(txtBoxArray))
						return false;
				}
				else if (_previousHatchPattern.Style == HatchingStyle.Helix)
				{
					Ixtador.Forms.NumericTextBox[] txtBoxArray = { this.helixGapTextBox };
                    if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(txtBoxArray))
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Writes the visible controls back into _previousHatchPattern, choosing the branch in the
		/// same way as UpdatePropertyValue. Box numbers are cast to float, or to int for counts.
		/// Enum settings come from the Tag of the selected combo item. Both callers run
		/// ValidateValues first and only call this when it passes.
		/// </summary>
		private void UpdateValue()
		{
			if (_previousHatchPattern != null)
			{
				HatchingStyle hatchStyle = GetSimilarHatchPatternType(_previousHatchPattern);
				if (hatchStyle == HatchingStyle.Rectangle)
				{
					var hatch = _previousHatchPattern as HatchPatternRectLine;
					hatch.BaseX = (float)this.baseXTextBox.TextBoxValue;
					hatch.BaseY = (float)this.baseYTextBox.TextBoxValue;

                    // With equalize on, the typed base Y is replaced by a value that HatchUtil
                    // computes from the hatch being edited and this pattern. In insert mode, where
                    // _hatch is null, the typed value is kept. The base Y box stays disabled while
                    // equalize is checked (see OnCopyToMarksChanged).
                    if (this.equalizeDistanceCheckBox.Checked && this._hatch != null)
                    {
                        hatch.BaseY = HatchUtil.CalculateBaseY(this._hatch, hatch);
                    }

					// Each combo item's Tag holds the enum value, so an item must be selected in
					// every combo read here.
					hatch.BorderGapDirection = (HatchLineBorderGapDirection)(this.borderGapDirectionComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
					hatch.BorderGap = (float)this.borderGapTextBox.TextBoxValue;
					// Converts degrees back to radians: 90 becomes about 1.5708.
					hatch.Angle = (float)(this.angleTextBox.TextBoxValue * Math.PI / 180);
					hatch.Spacing = (float)this.spacingTextBox.TextBoxValue;
					hatch.LineStyle = (HatchLineStyle)(this.lineStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
					hatch.WithOffset = this.withOffsetCheckBox.Checked;
					hatch.CornerStyle = (HatchCornerStyle)(this.cornerStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
                    hatch.StartOffset = (float)this.startOffsetTextBox.TextBoxValue;
                    hatch.EndOffset = (float)this.endOffsetTextBox.TextBoxValue;
                    hatch.LineReduction = (float)this.lineReductionTextBox.TextBoxValue;
                    hatch.EqualizeDistance = this.equalizeDistanceCheckBox.Checked;

                    hatch.ApplySmoothing = this.lineSmoothingCheckBox.Checked;
				}
				else if (hatchStyle == HatchingStyle.Line)
				{
					var hatch = _previousHatchPattern as HatchPatternLine;
					hatch.BaseX = (float)this.baseXTextBox.TextBoxValue;
					hatch.BaseY = (float)this.baseYTextBox.TextBoxValue;
					hatch.BorderGapDirection = (HatchLineBorderGapDirection)(this.borderGapDirectionComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
					hatch.BorderGap = (float)this.borderGapTextBox.TextBoxValue;
					hatch.Angle = (float)(this.angleTextBox.TextBoxValue * Math.PI / 180);
					hatch.Spacing = (float)this.spacingTextBox.TextBoxValue;
					hatch.LineStyle = (HatchLineStyle)(this.lineStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
					hatch.WithOffset = this.withOffsetCheckBox.Checked;
					hatch.CornerStyle = (HatchCornerStyle)(this.cornerStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;

                    hatch.ApplySmoothing = this.lineSmoothingCheckBox.Checked;
                }
				else if (hatchStyle == HatchingStyle.Offset)
				{
					var hatch = _previousHatchPattern as HatchPatternOffset;

					hatch.OffsetGap = (float)this.offsetGapTextBox.TextBoxValue;
					hatch.OffsetStyle = (HatchOffsetStyle)(this.offsetStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
                    hatch.CornerStyle = (HatchCornerStyle)(this.offsetCornerStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;

                    hatch.ApplySmoothing = this.offsetSmoothingCheckBox.Checked;
				}
				else if (hatchStyle == HatchingStyle.OffsetInOut)
				{
					var hatch = _previousHatchPattern as HatchPatternOffsetInOut;
					hatch.InsideOffsetGap = (float)this.insideOffsetGapTextBox.TextBoxValue;
					hatch.OutsideOffsetGap = (float)this.outsideOffsetGapTextBox.TextBoxValue;
					// The count boxes accept fractions, and the cast truncates them, so 2.7 is
					// stored as 2.
					hatch.InsideOffsetCount = (int)this.insideOffsetCountTextBox.TextBoxValue;
					hatch.OutsideOffsetCount = (int)this.outsideOffsetCountTextBox.TextBoxValue;
					hatch.CornerStyle = (HatchCornerStyle)(this.offsetInOutCornerStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;

                    hatch.ApplySmoothing = this.offsetInOutSmoothingCheckBox.Checked;
				}
                else if (hatchStyle == HatchingStyle.Helix)
                {
                    var hatch = _previousHatchPattern as HatchPatternHelix;
                    hatch.HelixGap = (float)this.helixGapTextBox.TextBoxValue;
                    hatch.HelixStyle = (HelixStyle)(this.helixStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;
                    hatch.CornerStyle = (HatchCornerStyle)(this.helixCornerStyleComboBox.SelectedItem as DevComponents.Editors.ComboItem).Tag;

                    hatch.ApplySmoothing = this.helixSmoothingCheckBox.Checked;
                }
			}
		}

		/// <summary>
		/// AfterSelect handler. It makes the newly selected node's pattern current and loads it
		/// into the panels. It does not run when BeforeSelect cancelled the change.
		/// </summary>
		private void	This_Selected(object sender, TreeViewEventArgs e)
		{
			_previousHatchPattern = (HatchPattern)e.Node.Tag;
			UpdatePropertyValue();
		}

		/// <summary>
		/// OK succeeds only when the visible values validate and at least one pattern exists. The
		/// last edits are written back before ValuesEntered is raised, so listeners see the final
		/// list. A validation failure keeps the dialog open. An empty list ends with DialogResult
		/// set to Cancel.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
            if (ValidateValues())
            {
                if (this.PatternList.Count > 0)
                {
                    UpdateValue();
                    if (ValuesEntered != null)
                        ValuesEntered(this, new EventArgs());

                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }
            else
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            if (this.PatternList.Count == 0)
            {
                // Right-to-left UI cultures get right-aligned, right-to-left reading; other
                // cultures use DefaultDesktopOnly.
                MessageBoxOptions opt = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                    ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading
                    : MessageBoxOptions.DefaultDesktopOnly;

                DialogResult result = MessageBox.Show(MJJ.ErrorMsg_HatchEditingDialog_NoHatchPatterns,
                                                ApplicationInformation.ApplicationName,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, opt);
            }
            // Reached only when validation passed but the list is empty, after the warning has
            // been shown.
            this.DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// Removes the selected pattern from PatternList, found by reference through the node's
        /// Tag, and from the tree. The last remaining node then becomes selected and current. When
        /// no nodes remain, the current pattern is cleared and every panel is hidden, so a later OK
        /// shows the empty-list warning. Does nothing when no node is selected.
        /// </summary>
        private void RemoveHatchPattern()
		{
			if (this.patternTreeView.SelectedNode != null)
			{
				bool removed = this.PatternList.Remove(this.patternTreeView.SelectedNode.Tag as HatchPattern);

				patternTreeView.Nodes.Remove(this.patternTreeView.SelectedNode);
				UpdatePropertyValue();

				if (this.patternTreeView.Nodes.Count > 0)
				{
					var node = this.patternTreeView.Nodes[this.patternTreeView.Nodes.Count - 1];
					this.patternTreeView.SelectedNode = node;
					this._previousHatchPattern = node.Tag as HatchPattern;
				}
				else
				{
					this.patternTreeView.SelectedNode = null;
					this._previousHatchPattern = null;

                    this.linePanel.Visible = false;
                    this.offsetPanel.Visible = false;
                    this.offsetInOutPanel.Visible = false;
                    this.helixPanel.Visible = false;
				}
			}
		}

		/// <summary>
		/// The line button adds a rectangle pattern when the boundary is a single line, and a line
		/// pattern otherwise.
		/// </summary>
		private void barItemLine_Click(object sender, EventArgs e)
		{
            if (this.BoundaryForHatchingIsLine)
			{
                AddRectangle();
			}
			else
			{
                AddLinePattern();
			}
		}

		private void barItemOffset_Click(object sender, EventArgs e)
		{
			AddOffsetPattern();
		}

		private void barItemOffsetInOut_Click(object sender, EventArgs e)
		{
            AddOffsetInOutPattern();
		}

		private void barItemHelix_Click(object sender, EventArgs e)
		{
            AddHelixPattern();
		}

		private void barItemDelete_Click(object sender, EventArgs e)
		{
            RemoveHatchPattern();
		}

		private void barItemCancel_Click(object sender, EventArgs e)
		{
			// ValuesEntered is not raised on this path, so changes to PatternList are not reported
			// to listeners.
			this.DialogResult = DialogResult.Cancel;
			if (Terminated != null)
				Terminated(this, new EventArgs());
		}

		/// <summary>
		/// Sets the limits, starting values and display format of the numeric boxes from the
		/// receiver's environment, the document units and the project's XFactor. Both Initialize
		/// methods call it before any pattern is loaded. For a single-line boundary, the Initialize
		/// methods then set the rectangle offset limits, which override the minimum of 0 set here.
		/// </summary>
		private void InitLengthValues(IActionReceiver actionReceiver)
		{
			//	PC-3046, PC-5292 Gather limit values once...
			//	Boxes:
			var maxValue = actionReceiver.Environment.OnscreenValueBoxesMaxValue;

			// The smallest spacing or gap is 1/XFactor, which the conversions below treat as
			// inches. For example, an XFactor of 1000 gives 0.001 inch before conversion.
			var minimumValue = 1F / _applicationForm.ScanProject.ProjectSettings.XFactor;
			this.spacingTextBox.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, minimumValue);
			this.spacingTextBox.MaximumAllowed = maxValue;

			//	Rotation angle:
			this.angleTextBox.MinimumAllowed = -360;
			// The angle in degrees may go one full turn either way, from -360 to 360, and the
			// designer allows both end values.
			this.angleTextBox.MaximumAllowed = 360;

			//	Positions in x and y, and offset...
			baseXTextBox.MinimumAllowed = -maxValue;
			// Base positions may go from -maxValue to maxValue, centred on zero, while the border
			// gap runs from 0 to maxValue.
			baseXTextBox.MaximumAllowed = maxValue;
			baseYTextBox.MinimumAllowed = -maxValue;
			baseYTextBox.MaximumAllowed = maxValue;
			this.borderGapTextBox.MinimumAllowed = 0;
			this.borderGapTextBox.MaximumAllowed = maxValue;

			this.startOffsetTextBox.MinimumAllowed = 0;
			this.endOffsetTextBox.MinimumAllowed = 0;
			this.lineReductionTextBox.MinimumAllowed = 0;

			this.insideOffsetGapTextBox.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, minimumValue);
			this.insideOffsetGapTextBox.MaximumAllowed = maxValue;
			// Inside and outside offset counts range from 0 to 100.
			this.insideOffsetCountTextBox.MinimumAllowed = 0;
			this.insideOffsetCountTextBox.MaximumAllowed = 100;
            this.outsideOffsetGapTextBox.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, minimumValue);
			this.outsideOffsetGapTextBox.MaximumAllowed = maxValue;
			this.outsideOffsetCountTextBox.MinimumAllowed = 0;
			this.outsideOffsetCountTextBox.MaximumAllowed = 100;

			this.helixGapTextBox.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, minimumValue);
			this.helixGapTextBox.MaximumAllowed = maxValue;

			this.offsetGapTextBox.MinimumAllowed = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, minimumValue);
			this.offsetGapTextBox.MaximumAllowed = maxValue;

            // Starting values of 0.01 inch match the defaults that the Add methods give new
            // patterns. UpdatePropertyValue replaces them once a pattern is shown.
            this.spacingTextBox.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, 0.01F);

			this.insideOffsetGapTextBox.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, 0.01F);
			this.outsideOffsetGapTextBox.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, 0.01F);
            this.helixGapTextBox.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, 0.01F);
			this.offsetGapTextBox.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, actionReceiver.Document.Units, 0.01F);

			//	PC-5292...
            string displaynumtextformat = ScanMasterDesigner.Framework.Extensions.StringExtensions.GenerateNumericTextBoxTextFormat(ScanMasterDesigner.Framework.ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
			this.spacingTextBox.TextFormat = displaynumtextformat;
			this.angleTextBox.TextFormat = displaynumtextformat;
			this.baseXTextBox.TextFormat = displaynumtextformat;
			this.baseYTextBox.TextFormat = displaynumtextformat;
			this.borderGapTextBox.TextFormat = displaynumtextformat;
			this.offsetGapTextBox.TextFormat = displaynumtextformat;
			this.insideOffsetGapTextBox.TextFormat = displaynumtextformat;
            this.insideOffsetCountTextBox.TextFormat = displaynumtextformat;
			this.outsideOffsetGapTextBox.TextFormat = displaynumtextformat;
			this.outsideOffsetCountTextBox.TextFormat = displaynumtextformat;
			this.helixGapTextBox.TextFormat = displaynumtextformat;
			this.startOffsetTextBox.TextFormat = displaynumtextformat;
			this.endOffsetTextBox.TextFormat = displaynumtextformat;
			this.lineReductionTextBox.TextFormat = displaynumtextformat;
		}

		/// <summary>
		/// Adds a node for a pattern that is already in PatternList, without selecting it. The edit
		/// Initialize uses it for each pattern of the cloned list, in list order.
		/// </summary>
		private void AddHatchPatternToBarTreeView(HatchPattern pattern)
		{
			var node = new TreeNode();
			var text = ScanMaster.PropertyViewer.HatchPropertyUtil.GetHatchPatternName(pattern.Style);
			node.Text = text;
			node.Tag = pattern;
            int nodeIndex = this.patternTreeView.Nodes.Add(node);
		}

		private void OnCopyToMarksChanged(object sender, EventArgs e)
		{
			// Base Y can be typed only while equalize is off; when equalize is on, UpdateValue
			// computes it.
			baseYTextBox.Enabled = (equalizeDistanceCheckBox.Checked == false);
		}

		#region IHatchInsertingDialog implementation
		/// <summary>
		/// Initializes the form, but doesn't actually display it.  Call ShowFormModal() to show the form.
		/// </summary>
		/// <param name="defaultHatchPatternList"></param>
		/// <param name="actReceiver"></param>
		public virtual void Initialize(IList<HatchPattern> defaultHatchPatternList, IActionReceiver actReceiver)
		{
			// Limits are set first and the receiver is stored next. The Add methods, called
			// afterwards through LoadInitialPattern, read the document units from the receiver.
			this.InitLengthValues(actReceiver);

			_canvasDialogActionReceiver = actReceiver;

			// A single selected shape with a Line manipulator counts as a line boundary.
			this._boundaryForHatchingIsLine = (actReceiver.SelectedShapes.Count == 1
				&& actReceiver.SelectedShapes[0].Manipulator.ManipulatorType == Ixtador.Framework.Shapes.IxtadorShape.ManipulatorTypes.Line);

			if (this._boundaryForHatchingIsLine)
			{
				float boundaryWidth = 0F;
				float boundaryHeight = 0F;

				// Works on a clone, so measuring by rotation leaves the selected shape untouched.
				IxtadorPolyline polyLineShape = _canvasDialogActionReceiver.SelectedShapes[0].Clone() as IxtadorPolyline;

				// Rotating by minus the direction of the first segment, around its first vertex,
				// lines that segment up with the x axis. Width and height are then measured along
				// and across it, and the shape is rotated back afterwards.
				float rotateAngle = polyLineShape.Vertices[0].DirectionAngleTo(
					polyLineShape.Vertices[1]);

				polyLineShape.Rotate(-rotateAngle, polyLineShape.Vertices[0]);

				polyLineShape.BoundaryWidth(ref boundaryWidth);

				polyLineShape.BoundaryHeight(ref boundaryHeight);

				polyLineShape.Rotate(rotateAngle, polyLineShape.Vertices[0]);

				// Start and end offsets may shift up to half the height either way, and line
				// reduction up to half the width. For example, height 10 and width 4 give ranges
				// of -5 to 5 and -2 to 2.
				this.startOffsetTextBox.MaximumAllowed = boundaryHeight / 2F;

                this.startOffsetTextBox.MinimumAllowed = -boundaryHeight / 2F;

                this.endOffsetTextBox.MaximumAllowed = boundaryHeight / 2F;

                this.endOffsetTextBox.MinimumAllowed = -boundaryHeight / 2F;

                this.lineReductionTextBox.MaximumAllowed = boundaryWidth / 2F;

                this.lineReductionTextBox.MinimumAllowed = -boundaryWidth / 2F;
			}
		}

		public void ShowForm()
		{
			// Shows the form through the action receiver, so an Initialize method must have set
			// the receiver first.
			_canvasDialogActionReceiver.ShowDialog(this);
		}

		public void CloseForm()
		{
			// Returns focus to the owner form before closing, so input goes back to it.
			Form pform = this.Owner;
			if (pform != null)
				pform.Focus();

			this.Close();
		}

        public event EventHandler ValuesEntered;

		public event EventHandler Terminated;

        public event EventHandler DialogClosed;

		/// <summary>
		/// The patterns being edited, in tree order. Insert mode starts with an empty list, and
		/// edit mode replaces it with a deep clone of the hatch's patterns.
		/// </summary>
		public List<HatchPattern> PatternList { get; private set; }

		/// <summary>
		/// This should load the given pattern in the dialog so the user can select the scan pattern they want to use.
		/// </summary>
		/// <param name="hatchStyle">Foundational</param>
		public void LoadInitialPattern(HatchingStyle hatchStyle)
		{
			// Styles not listed here add nothing and leave the dialog without a pattern.
			switch (hatchStyle)
			{
				case HatchingStyle.Line:
					AddLinePattern();
					break;
				case HatchingStyle.Offset:
					AddOffsetPattern();
					break;
				case HatchingStyle.OffsetInOut:
					AddOffsetInOutPattern();
					break;
				case HatchingStyle.Helix:
					AddHelixPattern();
					break;
				case HatchingStyle.Rectangle:
                    AddRectangle();
					break;
			}
		}

		/// <summary>
		/// This should hide the dialog from the user.
		/// </summary>
		public void HideForm()
		{
			this.Hide();
		}

		#endregion

		#region IHatchEditingDialog implementation

		/// <summary>
		/// Sets up editing of an existing hatch. It stores the hatch and the receiver, sets the
		/// limits and fills the tree from a deep clone of the hatch's patterns. For a single-line
		/// boundary, it also sets the rectangle offset limits. Selecting the first node at the end
		/// loads that pattern into the panels; on a fresh dialog BeforeSelect finds no current
		/// pattern, so it commits nothing.
		/// </summary>
		public virtual void Initialize(Ixtador.Framework.Shapes.IxtadorHatch hatch, IActionReceiver actReceiver)
		{
			this._hatch = hatch;

			this._canvasDialogActionReceiver = actReceiver;

			this.InitLengthValues(actReceiver);

			float boundaryWidth = 0F;
			float boundaryHeight = 0F;

			// Clone the hatch list so we don't modify the origin one
			this.PatternList = HatchUtil.CreateDeepClone(hatch.PatternList);

			foreach (HatchPattern pattern in this.PatternList)
			{
				AddHatchPatternToBarTreeView(pattern);
			}

            // Applies the same line-boundary rule as the insert path, but to the hatch's boundary
            // list instead of the selection.
            this._boundaryForHatchingIsLine = (hatch.BoundaryShapeList.Count == 1
                && hatch.BoundaryShapeList[0].Manipulator.ManipulatorType == Ixtador.Framework.Shapes.IxtadorShape.ManipulatorTypes.Line);

			if (this._boundaryForHatchingIsLine)
			{
				// Unlike the insert path, this rotates the hatch's own boundary shape and then
				// rotates it back by the same angle, instead of working on a clone.
				IxtadorPolyline polyLineShape = hatch.BoundaryShapeList[0] as IxtadorPolyline;

				float rotateAngle = polyLineShape.Vertices[0].DirectionAngleTo(
					polyLineShape.Vertices[1]);

				polyLineShape.Rotate(-rotateAngle, polyLineShape.Vertices[0]);

				polyLineShape.BoundaryWidth(ref boundaryWidth);

				polyLineShape.BoundaryHeight(ref boundaryHeight);

				polyLineShape.Rotate(rotateAngle, polyLineShape.Vertices[0]);

                // The rectangle-only group starts hidden for a line boundary.
                this.lineOffsetPanel.Visible = false;

                this.startOffsetTextBox.MaximumAllowed = boundaryHeight / 2F;

                this.startOffsetTextBox.MinimumAllowed = -boundaryHeight / 2F;

                this.endOffsetTextBox.MaximumAllowed = boundaryHeight / 2F;

                this.endOffsetTextBox.MinimumAllowed = -boundaryHeight / 2F;

                this.lineReductionTextBox.MaximumAllowed = boundaryWidth / 2F;

                this.lineReductionTextBox.MinimumAllowed = -boundaryWidth / 2F;
			}
            this.patternTreeView.SelectedNode = this.patternTreeView.Nodes[0];
		}

		public virtual CanvasDialogType DialogType
		{
			get
			{
				return CanvasDialogType.ModalClose;
			}
		}

		public DialogResult ShowFormModal()
		{
			// Any result other than OK is reported as Cancel.
			if (this.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return System.Windows.Forms.DialogResult.OK;
			}
			return System.Windows.Forms.DialogResult.Cancel;
		}

		#endregion IHatchEditingDialog implementation

		private void BorderGap_Leave(object sender, EventArgs e)
		{
			// Re-evaluates, when focus leaves the border gap box, the same enable rule that ends
			// UpdatePropertyValue.
			lineSmoothingCheckBox.Enabled = withOffsetCheckBox.Enabled = (borderGapTextBox.Text != UIStrings.Transformations_MoveToOrigin_CenterOfBack);
		}

        /// <summary>
        /// Disposes the designer's component container, which owns the image list, when called with
        /// disposing set to true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // release any Component objects owned by this.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the handlers. BeforeSelect and AfterSelect go to the two
        /// This_Selected overloads; Leave on the border gap, CheckedChanged on equalize and each
        /// toolbar item's Click are wired as well. OK and Cancel become the form's accept and
        /// cancel buttons. The four property panels share propertiesGroupPanel, and
        /// UpdatePropertyValue keeps one of them visible at a time. Numeric limits of 0 set here
        /// are replaced in InitLengthValues.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HatchPropertiesDialog));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOk = new DevComponents.DotNetBar.ButtonX();
            this.patternTreeView = new System.Windows.Forms.TreeView();
            this.linePanel = new System.Windows.Forms.Panel();
            this.lineSmoothingCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lineOffsetPanel = new System.Windows.Forms.Panel();
            this.startOffsetLabel = new DevComponents.DotNetBar.LabelX();
            this.lineOffsetBackPanel = new DevComponents.DotNetBar.PanelEx();
            this.endOffsetTextBox = new Ixtador.Forms.NumericTextBox();
            this.startOffsetTextBox = new Ixtador.Forms.NumericTextBox();
            this.lineReductionTextBox = new Ixtador.Forms.NumericTextBox();
            this.endOffsetLabel = new DevComponents.DotNetBar.LabelX();
            this.lineReductionLabel = new DevComponents.DotNetBar.LabelX();
            this.equalizeDistanceCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lineBackPanel = new DevComponents.DotNetBar.PanelEx();
            this.spacingTextBox = new Ixtador.Forms.NumericTextBox();
            this.spacingLabel = new DevComponents.DotNetBar.LabelX();
            this.cornerStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.cornerStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.borderGapTextBox = new Ixtador.Forms.NumericTextBox();
            this.withOffsetCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lineStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.borderGapDirectionComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.lineStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.borderGapDirectionLabel = new DevComponents.DotNetBar.LabelX();
            this.baseYTextBox = new Ixtador.Forms.NumericTextBox();
            this.baseYLabel = new DevComponents.DotNetBar.LabelX();
            this.baseXTextBox = new Ixtador.Forms.NumericTextBox();
            this.baseXLabel = new DevComponents.DotNetBar.LabelX();
            this.angleTextBox = new Ixtador.Forms.NumericTextBox();
            this.angleLabel = new DevComponents.DotNetBar.LabelX();
            this.borderGapLabel = new DevComponents.DotNetBar.LabelX();
            this.lineValueTextBox = new Ixtador.Forms.NumericTextBox();
            this.lineValueLabel = new DevComponents.DotNetBar.LabelX();
            this.offsetInOutPanel = new System.Windows.Forms.Panel();
            this.offsetInOutSmoothingCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.offsetInOutCornerStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.offsetInOutCornerStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.offsetInOutTitleLabel = new DevComponents.DotNetBar.LabelX();
            this.outsideOffsetCountTextBox = new Ixtador.Forms.NumericTextBox();
            this.outsideOffsetCountLabel = new DevComponents.DotNetBar.LabelX();
            this.outsideOffsetGapTextBox = new Ixtador.Forms.NumericTextBox();
            this.outsideOffsetGapLabel = new DevComponents.DotNetBar.LabelX();
            this.insideOffsetCountTextBox = new Ixtador.Forms.NumericTextBox();
            this.insideOffsetCountLabel = new DevComponents.DotNetBar.LabelX();
            this.insideOffsetGapTextBox = new Ixtador.Forms.NumericTextBox();
            this.helixPanel = new System.Windows.Forms.Panel();
            this.helixSmoothingCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.helixCornerStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.helixCornerStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.helixStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.helixStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.helixGapLabel = new DevComponents.DotNetBar.LabelX();
            this.helixGapTextBox = new Ixtador.Forms.NumericTextBox();
            this.offsetPanel = new System.Windows.Forms.Panel();
            this.offsetSmoothingCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.offsetCornerStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.offsetCornerStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.offsetStyleComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.offsetStyleLabel = new DevComponents.DotNetBar.LabelX();
            this.offsetGapLabel = new DevComponents.DotNetBar.LabelX();
            this.offsetGapTextBox = new Ixtador.Forms.NumericTextBox();
            this.barBehavior = new DevComponents.DotNetBar.Bar();
            this.barItemLine = new DevComponents.DotNetBar.ButtonItem();
            this.barItemOffset = new DevComponents.DotNetBar.ButtonItem();
            this.barItemOffsetInOut = new DevComponents.DotNetBar.ButtonItem();
            this.barItemHelix = new DevComponents.DotNetBar.ButtonItem();
            this.barItemDelete = new DevComponents.DotNetBar.ButtonItem();
            this.propertiesGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.contentPanel = new DevComponents.DotNetBar.PanelEx();
            this.treeBackPanel = new DevComponents.DotNetBar.PanelEx();
            this.treeGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.propertiesBackPanel = new DevComponents.DotNetBar.PanelEx();
            this.mainPanel = new DevComponents.DotNetBar.PanelEx();
            this.linePanel.SuspendLayout();
            this.lineOffsetPanel.SuspendLayout();
            this.offsetInOutPanel.SuspendLayout();
            this.helixPanel.SuspendLayout();
            this.offsetPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barBehavior)).BeginInit();
            this.propertiesGroupPanel.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.treeBackPanel.SuspendLayout();
            this.treeGroupPanel.SuspendLayout();
            this.propertiesBackPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.Column;
            resources.ApplyResources(this.btnCancel, "cqj");
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "cqj";
            this.btnCancel.Click += new System.EventHandler(this.barItemCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.Column;
            resources.ApplyResources(this.btnOk, "cpk");
            this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "cpk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // patternTreeView
            // 
            this.patternTreeView.FullRowSelect = true;
            this.patternTreeView.HideSelection = false;
            resources.ApplyResources(this.patternTreeView, "cqc");
            this.patternTreeView.Name = "cqc";
            this.patternTreeView.ShowLines = false;
            this.patternTreeView.ShowPlusMinus = false;
            this.patternTreeView.ShowRootLines = false;
            this.patternTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.This_Selected);
            this.patternTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.This_Selected);
            // 
            // linePanel
            // 
            this.linePanel.Controls.Add(this.lineSmoothingCheckBox);
            this.linePanel.Controls.Add(this.lineOffsetPanel);
            this.linePanel.Controls.Add(this.lineBackPanel);
            this.linePanel.Controls.Add(this.spacingTextBox);
            this.linePanel.Controls.Add(this.spacingLabel);
            this.linePanel.Controls.Add(this.cornerStyleComboBox);
            this.linePanel.Controls.Add(this.cornerStyleLabel);
            this.linePanel.Controls.Add(this.borderGapTextBox);
            this.linePanel.Controls.Add(this.withOffsetCheckBox);
            this.linePanel.Controls.Add(this.lineStyleComboBox);
            this.linePanel.Controls.Add(this.borderGapDirectionComboBox);
            this.linePanel.Controls.Add(this.lineStyleLabel);
            this.linePanel.Controls.Add(this.borderGapDirectionLabel);
            this.linePanel.Controls.Add(this.baseYTextBox);
            this.linePanel.Controls.Add(this.baseYLabel);
            this.linePanel.Controls.Add(this.baseXTextBox);
            this.linePanel.Controls.Add(this.baseXLabel);
            this.linePanel.Controls.Add(this.angleTextBox);
            this.linePanel.Controls.Add(this.angleLabel);
            this.linePanel.Controls.Add(this.borderGapLabel);
            this.linePanel.Controls.Add(this.lineValueTextBox);
            this.linePanel.Controls.Add(this.lineValueLabel);
            resources.ApplyResources(this.linePanel, "cpn");
            this.linePanel.Name = "cpn";
            // 
            // lineSmoothingCheckBox
            // 
            resources.ApplyResources(this.lineSmoothingCheckBox, "cqw");
            this.lineSmoothingCheckBox.Checked = true;
            this.lineSmoothingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.lineSmoothingCheckBox.CheckValue = "Y";
            this.lineSmoothingCheckBox.Name = "cqw";
            // 
            // lineOffsetPanel
            // 
            this.lineOffsetPanel.Controls.Add(this.startOffsetLabel);
            this.lineOffsetPanel.Controls.Add(this.lineOffsetBackPanel);
            this.lineOffsetPanel.Controls.Add(this.endOffsetTextBox);
            this.lineOffsetPanel.Controls.Add(this.startOffsetTextBox);
            this.lineOffsetPanel.Controls.Add(this.lineReductionTextBox);
            this.lineOffsetPanel.Controls.Add(this.endOffsetLabel);
            this.lineOffsetPanel.Controls.Add(this.lineReductionLabel);
            this.lineOffsetPanel.Controls.Add(this.equalizeDistanceCheckBox);
            resources.ApplyResources(this.lineOffsetPanel, "com");
            this.lineOffsetPanel.Name = "com";
            // 
            // startOffsetLabel
            // 
            resources.ApplyResources(this.startOffsetLabel, "cpm");
            this.startOffsetLabel.Name = "cpm";
            // 
            // lineOffsetBackPanel
            // 
            this.lineOffsetBackPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.lineOffsetBackPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.lineOffsetBackPanel, "colorSchemeManager1");
            this.lineOffsetBackPanel.Name = "colorSchemeManager1";
            this.lineOffsetBackPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.lineOffsetBackPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.lineOffsetBackPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.lineOffsetBackPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.lineOffsetBackPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.lineOffsetBackPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.lineOffsetBackPanel.Style.GradientAngle = 90;
            // 
            // endOffsetTextBox
            // 
            this.endOffsetTextBox.AllowEmptyText = false;
            this.endOffsetTextBox.AllowEqualToMaximumLimit = true;
            this.endOffsetTextBox.AllowEqualToMinimumLimit = true;
            this.endOffsetTextBox.AllowIntegersOnly = false;
            this.endOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.endOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.endOffsetTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.endOffsetTextBox, "con");
            this.endOffsetTextBox.MaximumAllowed = 0F;
            this.endOffsetTextBox.MinimumAllowed = 0F;
            this.endOffsetTextBox.Name = "con";
            this.endOffsetTextBox.NegativeNotAllowed = false;
            this.endOffsetTextBox.ShowErrorMessageAtTextChange = false;
            this.endOffsetTextBox.ShowScientificNotations = false;
            this.endOffsetTextBox.ShowWatermarkText = false;
            this.endOffsetTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.endOffsetTextBox.TextBoxValue = 0F;
            this.endOffsetTextBox.TextFormat = "0.0000";
            this.endOffsetTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.endOffsetTextBox.UseDefaultTabOrder = false;
            this.endOffsetTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.endOffsetTextBox.ZeroNotAllowed = false;
            // 
            // startOffsetTextBox
            // 
            this.startOffsetTextBox.AllowEmptyText = false;
            this.startOffsetTextBox.AllowEqualToMaximumLimit = true;
            this.startOffsetTextBox.AllowEqualToMinimumLimit = true;
            this.startOffsetTextBox.AllowIntegersOnly = false;
            this.startOffsetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.startOffsetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.startOffsetTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.startOffsetTextBox, "cot");
            this.startOffsetTextBox.MaximumAllowed = 0F;
            this.startOffsetTextBox.MinimumAllowed = 0F;
            this.startOffsetTextBox.Name = "cot";
            this.startOffsetTextBox.NegativeNotAllowed = false;
            this.startOffsetTextBox.ShowErrorMessageAtTextChange = false;
            this.startOffsetTextBox.ShowScientificNotations = false;
            this.startOffsetTextBox.ShowWatermarkText = false;
            this.startOffsetTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.startOffsetTextBox.TextBoxValue = 0F;
            this.startOffsetTextBox.TextFormat = "0.0000";
            this.startOffsetTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.startOffsetTextBox.UseDefaultTabOrder = false;
            this.startOffsetTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.startOffsetTextBox.ZeroNotAllowed = false;
            // 
            // lineReductionTextBox
            // 
            this.lineReductionTextBox.AllowEmptyText = false;
            this.lineReductionTextBox.AllowEqualToMaximumLimit = true;
            this.lineReductionTextBox.AllowEqualToMinimumLimit = true;
            this.lineReductionTextBox.AllowIntegersOnly = false;
            this.lineReductionTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.lineReductionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lineReductionTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.lineReductionTextBox, "coo");
            this.lineReductionTextBox.MaximumAllowed = 0F;
            this.lineReductionTextBox.MinimumAllowed = 0F;
            this.lineReductionTextBox.Name = "coo";
            this.lineReductionTextBox.NegativeNotAllowed = false;
            this.lineReductionTextBox.ShowErrorMessageAtTextChange = false;
            this.lineReductionTextBox.ShowScientificNotations = false;
            this.lineReductionTextBox.ShowWatermarkText = false;
            this.lineReductionTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.lineReductionTextBox.TextBoxValue = 0F;
            this.lineReductionTextBox.TextFormat = "0.0000";
            this.lineReductionTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.lineReductionTextBox.UseDefaultTabOrder = false;
            this.lineReductionTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.lineReductionTextBox.ZeroNotAllowed = false;
            // 
            // endOffsetLabel
            // 
            resources.ApplyResources(this.endOffsetLabel, "cop");
            this.endOffsetLabel.Name = "cop";
            // 
            // lineReductionLabel
            // 
            resources.ApplyResources(this.lineReductionLabel, "cooo");
            this.lineReductionLabel.Name = "cooo";
            // 
            // equalizeDistanceCheckBox
            // 
            resources.ApplyResources(this.equalizeDistanceCheckBox, "cos");
            this.equalizeDistanceCheckBox.Name = "cos";
            this.equalizeDistanceCheckBox.CheckedChanged += new System.EventHandler(this.OnCopyToMarksChanged);
            // 
            // lineBackPanel
            // 
            this.lineBackPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.lineBackPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            resources.ApplyResources(this.lineBackPanel, "cov");
            this.lineBackPanel.Name = "cov";
            this.lineBackPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.lineBackPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.lineBackPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.lineBackPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.lineBackPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.lineBackPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.lineBackPanel.Style.GradientAngle = 90;
            // 
            // spacingTextBox
            // 
            this.spacingTextBox.AllowEmptyText = false;
            this.spacingTextBox.AllowEqualToMaximumLimit = true;
            this.spacingTextBox.AllowEqualToMinimumLimit = true;
            this.spacingTextBox.AllowIntegersOnly = false;
            this.spacingTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.spacingTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spacingTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.spacingTextBox, "cpi");
            this.spacingTextBox.MaximumAllowed = 0F;
            this.spacingTextBox.MinimumAllowed = 0F;
            this.spacingTextBox.Name = "cpi";
            this.spacingTextBox.NegativeNotAllowed = false;
            this.spacingTextBox.ShowErrorMessageAtTextChange = false;
            this.spacingTextBox.ShowScientificNotations = false;
            this.spacingTextBox.ShowWatermarkText = false;
            this.spacingTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.spacingTextBox.TextBoxValue = 0F;
            this.spacingTextBox.TextFormat = "E";
            this.spacingTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.spacingTextBox.UseDefaultTabOrder = false;
            this.spacingTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.spacingTextBox.ZeroNotAllowed = false;
            // 
            // spacingLabel
            // 
            resources.ApplyResources(this.spacingLabel, "groupPanel1");
            this.spacingLabel.Name = "groupPanel1";
            // 
            // cornerStyleComboBox
            // 
            this.cornerStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cornerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cornerStyleComboBox, "cpf");
            this.cornerStyleComboBox.Name = "cpf";
            // 
            // cornerStyleLabel
            // 
            resources.ApplyResources(this.cornerStyleLabel, "cpe");
            this.cornerStyleLabel.Name = "cpe";
            // 
            // borderGapTextBox
            // 
            this.borderGapTextBox.AllowEmptyText = false;
            this.borderGapTextBox.AllowEqualToMaximumLimit = true;
            this.borderGapTextBox.AllowEqualToMinimumLimit = true;
            this.borderGapTextBox.AllowIntegersOnly = false;
            this.borderGapTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.borderGapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.borderGapTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.borderGapTextBox, "cph");
            this.borderGapTextBox.MaximumAllowed = 0F;
            this.borderGapTextBox.MinimumAllowed = 0F;
            this.borderGapTextBox.Name = "cph";
            this.borderGapTextBox.NegativeNotAllowed = false;
            this.borderGapTextBox.ShowErrorMessageAtTextChange = false;
            this.borderGapTextBox.ShowScientificNotations = false;
            this.borderGapTextBox.ShowWatermarkText = false;
            this.borderGapTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.borderGapTextBox.TextBoxValue = 0F;
            this.borderGapTextBox.TextFormat = "E";
            this.borderGapTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.borderGapTextBox.UseDefaultTabOrder = false;
            this.borderGapTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.borderGapTextBox.ZeroNotAllowed = false;
            this.borderGapTextBox.Leave += new System.EventHandler(this.BorderGap_Leave);
            // 
            // withOffsetCheckBox
            // 
            resources.ApplyResources(this.withOffsetCheckBox, "cpz");
            this.withOffsetCheckBox.Name = "cpz";
            // 
            // lineStyleComboBox
            // 
            this.lineStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lineStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.lineStyleComboBox, "cpy");
            this.lineStyleComboBox.Name = "cpy";
            // 
            // borderGapDirectionComboBox
            // 
            this.borderGapDirectionComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.borderGapDirectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.borderGapDirectionComboBox, "cpx");
            this.borderGapDirectionComboBox.Name = "cpx";
            // 
            // lineStyleLabel
            // 
            resources.ApplyResources(this.lineStyleLabel, "cpr");
            this.lineStyleLabel.Name = "cpr";
            // 
            // borderGapDirectionLabel
            // 
            resources.ApplyResources(this.borderGapDirectionLabel, "cpk1");
            this.borderGapDirectionLabel.Name = "cpk1";
            // 
            // baseYTextBox
            // 
            this.baseYTextBox.AllowEmptyText = false;
            this.baseYTextBox.AllowEqualToMaximumLimit = true;
            this.baseYTextBox.AllowEqualToMinimumLimit = true;
            this.baseYTextBox.AllowIntegersOnly = false;
            this.baseYTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.baseYTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.baseYTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.baseYTextBox, "cpw");
            this.baseYTextBox.MaximumAllowed = 0F;
            this.baseYTextBox.MinimumAllowed = 0F;
            this.baseYTextBox.Name = "cpw";
            this.baseYTextBox.NegativeNotAllowed = false;
            this.baseYTextBox.ShowErrorMessageAtTextChange = false;
            this.baseYTextBox.ShowScientificNotations = false;
            this.baseYTextBox.ShowWatermarkText = false;
            this.baseYTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.baseYTextBox.TextBoxValue = 0F;
            this.baseYTextBox.TextFormat = "0.0";
            this.baseYTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.baseYTextBox.UseDefaultTabOrder = false;
            this.baseYTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.baseYTextBox.ZeroNotAllowed = false;
            // 
            // baseYLabel
            // 
            resources.ApplyResources(this.baseYLabel, "cpr1");
            this.baseYLabel.Name = "cpr1";
            // 
            // baseXTextBox
            // 
            this.baseXTextBox.AllowEmptyText = false;
            this.baseXTextBox.AllowEqualToMaximumLimit = true;
            this.baseXTextBox.AllowEqualToMinimumLimit = true;
            this.baseXTextBox.AllowIntegersOnly = false;
            this.baseXTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.baseXTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.baseXTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.baseXTextBox, "cpv");
            this.baseXTextBox.MaximumAllowed = 0F;
            this.baseXTextBox.MinimumAllowed = 0F;
            this.baseXTextBox.Name = "cpv";
            this.baseXTextBox.NegativeNotAllowed = false;
            this.baseXTextBox.ShowErrorMessageAtTextChange = false;
            this.baseXTextBox.ShowScientificNotations = false;
            this.baseXTextBox.ShowWatermarkText = false;
            this.baseXTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.baseXTextBox.TextBoxValue = 0F;
            this.baseXTextBox.TextFormat = "0.0";
            this.baseXTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.baseXTextBox.UseDefaultTabOrder = false;
            this.baseXTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.baseXTextBox.ZeroNotAllowed = false;
            // 
            // baseXLabel
            // 
            resources.ApplyResources(this.baseXLabel, "cpq");
            this.baseXLabel.Name = "cpq";
            // 
            // angleTextBox
            // 
            this.angleTextBox.AllowEmptyText = false;
            this.angleTextBox.AllowEqualToMaximumLimit = true;
            this.angleTextBox.AllowEqualToMinimumLimit = true;
            this.angleTextBox.AllowIntegersOnly = false;
            this.angleTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.angleTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.angleTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.angleTextBox, "cpu");
            this.angleTextBox.MaximumAllowed = 0F;
            this.angleTextBox.MinimumAllowed = 0F;
            this.angleTextBox.Name = "cpu";
            this.angleTextBox.NegativeNotAllowed = false;
            this.angleTextBox.ShowErrorMessageAtTextChange = false;
            this.angleTextBox.ShowScientificNotations = false;
            this.angleTextBox.ShowWatermarkText = false;
            this.angleTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.angleTextBox.TextBoxValue = 0F;
            this.angleTextBox.TextFormat = "0.0";
            this.angleTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.angleTextBox.UseDefaultTabOrder = false;
            this.angleTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.angleTextBox.ZeroNotAllowed = false;
            // 
            // angleLabel
            // 
            resources.ApplyResources(this.angleLabel, "cpp");
            this.angleLabel.Name = "cpp";
            // 
            // borderGapLabel
            // 
            resources.ApplyResources(this.borderGapLabel, "cpo");
            this.borderGapLabel.Name = "cpo";
            // 
            // lineValueTextBox
            // 
            this.lineValueTextBox.AllowEmptyText = false;
            this.lineValueTextBox.AllowEqualToMaximumLimit = true;
            this.lineValueTextBox.AllowEqualToMinimumLimit = true;
            this.lineValueTextBox.AllowIntegersOnly = false;
            this.lineValueTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.lineValueTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lineValueTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.lineValueTextBox, "cpt");
            this.lineValueTextBox.MaximumAllowed = 0F;
            this.lineValueTextBox.MinimumAllowed = 0F;
            this.lineValueTextBox.Name = "cpt";
            this.lineValueTextBox.NegativeNotAllowed = false;
            this.lineValueTextBox.ShowErrorMessageAtTextChange = false;
            this.lineValueTextBox.ShowScientificNotations = false;
            this.lineValueTextBox.ShowWatermarkText = false;
            this.lineValueTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.lineValueTextBox.TextBoxValue = 0F;
            this.lineValueTextBox.TextFormat = "0.0000";
            this.lineValueTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.lineValueTextBox.UseDefaultTabOrder = false;
            this.lineValueTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.lineValueTextBox.ZeroNotAllowed = false;
            // 
            // lineValueLabel
            // 
            resources.ApplyResources(this.lineValueLabel, "cps");
            this.lineValueLabel.Name = "cps";
            // 
            // offsetInOutPanel
            // 
            this.offsetInOutPanel.Controls.Add(this.offsetInOutSmoothingCheckBox);
            this.offsetInOutPanel.Controls.Add(this.offsetInOutCornerStyleComboBox);
            this.offsetInOutPanel.Controls.Add(this.offsetInOutCornerStyleLabel);
            this.offsetInOutPanel.Controls.Add(this.offsetInOutTitleLabel);
            this.offsetInOutPanel.Controls.Add(this.outsideOffsetCountTextBox);
            this.offsetInOutPanel.Controls.Add(this.outsideOffsetCountLabel);
            this.offsetInOutPanel.Controls.Add(this.outsideOffsetGapTextBox);
            this.offsetInOutPanel.Controls.Add(this.outsideOffsetGapLabel);
            this.offsetInOutPanel.Controls.Add(this.insideOffsetCountTextBox);
            this.offsetInOutPanel.Controls.Add(this.insideOffsetCountLabel);
            this.offsetInOutPanel.Controls.Add(this.insideOffsetGapTextBox);
            resources.ApplyResources(this.offsetInOutPanel, "cqd");
            this.offsetInOutPanel.Name = "cqd";
            // 
            // offsetInOutSmoothingCheckBox
            // 
            resources.ApplyResources(this.offsetInOutSmoothingCheckBox, "cqt");
            this.offsetInOutSmoothingCheckBox.Checked = true;
            this.offsetInOutSmoothingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.offsetInOutSmoothingCheckBox.CheckValue = "Y";
            this.offsetInOutSmoothingCheckBox.Name = "cqt";
            // 
            // offsetInOutCornerStyleComboBox
            // 
            this.offsetInOutCornerStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.offsetInOutCornerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.offsetInOutCornerStyleComboBox, "cqm");
            this.offsetInOutCornerStyleComboBox.Name = "cqm";
            // 
            // offsetInOutCornerStyleLabel
            // 
            resources.ApplyResources(this.offsetInOutCornerStyleLabel, "labelX4");
            this.offsetInOutCornerStyleLabel.Name = "labelX4";
            // 
            // offsetInOutTitleLabel
            // 
            resources.ApplyResources(this.offsetInOutTitleLabel, "groupPanel2");
            this.offsetInOutTitleLabel.Name = "groupPanel2";
            // 
            // outsideOffsetCountTextBox
            // 
            this.outsideOffsetCountTextBox.AllowEmptyText = false;
            this.outsideOffsetCountTextBox.AllowEqualToMaximumLimit = true;
            this.outsideOffsetCountTextBox.AllowEqualToMinimumLimit = true;
            this.outsideOffsetCountTextBox.AllowIntegersOnly = false;
            this.outsideOffsetCountTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.outsideOffsetCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.outsideOffsetCountTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.outsideOffsetCountTextBox, "cqe");
            this.outsideOffsetCountTextBox.MaximumAllowed = 0F;
            this.outsideOffsetCountTextBox.MinimumAllowed = 0F;
            this.outsideOffsetCountTextBox.Name = "cqe";
            this.outsideOffsetCountTextBox.NegativeNotAllowed = false;
            this.outsideOffsetCountTextBox.ShowErrorMessageAtTextChange = false;
            this.outsideOffsetCountTextBox.ShowScientificNotations = false;
            this.outsideOffsetCountTextBox.ShowWatermarkText = false;
            this.outsideOffsetCountTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.outsideOffsetCountTextBox.TextBoxValue = 0F;
            this.outsideOffsetCountTextBox.TextFormat = "0.0.";
            this.outsideOffsetCountTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.outsideOffsetCountTextBox.UseDefaultTabOrder = false;
            this.outsideOffsetCountTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.outsideOffsetCountTextBox.ZeroNotAllowed = false;
            // 
            // outsideOffsetCountLabel
            // 
            resources.ApplyResources(this.outsideOffsetCountLabel, "labelX7");
            this.outsideOffsetCountLabel.Name = "labelX7";
            // 
            // outsideOffsetGapTextBox
            // 
            this.outsideOffsetGapTextBox.AllowEmptyText = false;
            this.outsideOffsetGapTextBox.AllowEqualToMaximumLimit = true;
            this.outsideOffsetGapTextBox.AllowEqualToMinimumLimit = true;
            this.outsideOffsetGapTextBox.AllowIntegersOnly = false;
            this.outsideOffsetGapTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.outsideOffsetGapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.outsideOffsetGapTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.outsideOffsetGapTextBox, "cqf");
            this.outsideOffsetGapTextBox.MaximumAllowed = 0F;
            this.outsideOffsetGapTextBox.MinimumAllowed = 0F;
            this.outsideOffsetGapTextBox.Name = "cqf";
            this.outsideOffsetGapTextBox.NegativeNotAllowed = false;
            this.outsideOffsetGapTextBox.ShowErrorMessageAtTextChange = false;
            this.outsideOffsetGapTextBox.ShowScientificNotations = false;
            this.outsideOffsetGapTextBox.ShowWatermarkText = false;
            this.outsideOffsetGapTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.outsideOffsetGapTextBox.TextBoxValue = 0F;
            this.outsideOffsetGapTextBox.TextFormat = "E";
            this.outsideOffsetGapTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.outsideOffsetGapTextBox.UseDefaultTabOrder = false;
            this.outsideOffsetGapTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.outsideOffsetGapTextBox.ZeroNotAllowed = false;
            // 
            // outsideOffsetGapLabel
            // 
            resources.ApplyResources(this.outsideOffsetGapLabel, "labelX8");
            this.outsideOffsetGapLabel.Name = "labelX8";
            // 
            // insideOffsetCountTextBox
            // 
            this.insideOffsetCountTextBox.AllowEmptyText = false;
            this.insideOffsetCountTextBox.AllowEqualToMaximumLimit = true;
            this.insideOffsetCountTextBox.AllowEqualToMinimumLimit = true;
            this.insideOffsetCountTextBox.AllowIntegersOnly = false;
            this.insideOffsetCountTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.insideOffsetCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.insideOffsetCountTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.insideOffsetCountTextBox, "cqg");
            this.insideOffsetCountTextBox.MaximumAllowed = 0F;
            this.insideOffsetCountTextBox.MinimumAllowed = 0F;
            this.insideOffsetCountTextBox.Name = "cqg";
            this.insideOffsetCountTextBox.NegativeNotAllowed = false;
            this.insideOffsetCountTextBox.ShowErrorMessageAtTextChange = false;
            this.insideOffsetCountTextBox.ShowScientificNotations = false;
            this.insideOffsetCountTextBox.ShowWatermarkText = false;
            this.insideOffsetCountTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.insideOffsetCountTextBox.TextBoxValue = 0F;
            this.insideOffsetCountTextBox.TextFormat = "0.0.";
            this.insideOffsetCountTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.insideOffsetCountTextBox.UseDefaultTabOrder = false;
            this.insideOffsetCountTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.insideOffsetCountTextBox.ZeroNotAllowed = false;
            // 
            // insideOffsetCountLabel
            // 
            resources.ApplyResources(this.insideOffsetCountLabel, "labelX9");
            this.insideOffsetCountLabel.Name = "labelX9";
            // 
            // insideOffsetGapTextBox
            // 
            this.insideOffsetGapTextBox.AllowEmptyText = false;
            this.insideOffsetGapTextBox.AllowEqualToMaximumLimit = true;
            this.insideOffsetGapTextBox.AllowEqualToMinimumLimit = true;
            this.insideOffsetGapTextBox.AllowIntegersOnly = false;
            this.insideOffsetGapTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.insideOffsetGapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.insideOffsetGapTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.insideOffsetGapTextBox, "cqh");
            this.insideOffsetGapTextBox.MaximumAllowed = 0F;
            this.insideOffsetGapTextBox.MinimumAllowed = 0F;
            this.insideOffsetGapTextBox.Name = "cqh";
            this.insideOffsetGapTextBox.NegativeNotAllowed = false;
            this.insideOffsetGapTextBox.ShowErrorMessageAtTextChange = false;
            this.insideOffsetGapTextBox.ShowScientificNotations = false;
            this.insideOffsetGapTextBox.ShowWatermarkText = false;
            this.insideOffsetGapTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.insideOffsetGapTextBox.TextBoxValue = 0F;
            this.insideOffsetGapTextBox.TextFormat = "E";
            this.insideOffsetGapTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.insideOffsetGapTextBox.UseDefaultTabOrder = false;
            this.insideOffsetGapTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.insideOffsetGapTextBox.ZeroNotAllowed = false;
            // 
            // helixPanel
            // 
            this.helixPanel.Controls.Add(this.helixSmoothingCheckBox);
            this.helixPanel.Controls.Add(this.helixCornerStyleComboBox);
            this.helixPanel.Controls.Add(this.helixCornerStyleLabel);
            this.helixPanel.Controls.Add(this.helixStyleComboBox);
            this.helixPanel.Controls.Add(this.helixStyleLabel);
            this.helixPanel.Controls.Add(this.helixGapLabel);
            this.helixPanel.Controls.Add(this.helixGapTextBox);
            resources.ApplyResources(this.helixPanel, "cqo");
            this.helixPanel.Name = "cqo";
            // 
            // helixSmoothingCheckBox
            // 
            resources.ApplyResources(this.helixSmoothingCheckBox, "cqv");
            this.helixSmoothingCheckBox.Checked = true;
            this.helixSmoothingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helixSmoothingCheckBox.CheckValue = "Y";
            this.helixSmoothingCheckBox.Name = "cqv";
            // 
            // helixCornerStyleComboBox
            // 
            this.helixCornerStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.helixCornerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.helixCornerStyleComboBox, "cqp");
            this.helixCornerStyleComboBox.Name = "cqp";
            // 
            // helixCornerStyleLabel
            // 
            resources.ApplyResources(this.helixCornerStyleLabel, "labelX13");
            this.helixCornerStyleLabel.Name = "labelX13";
            // 
            // helixStyleComboBox
            // 
            this.helixStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.helixStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helixStyleComboBox.DropDownWidth = 150;
            resources.ApplyResources(this.helixStyleComboBox, "cqq");
            this.helixStyleComboBox.Name = "cqq";
            // 
            // helixStyleLabel
            // 
            resources.ApplyResources(this.helixStyleLabel, "labelX14");
            this.helixStyleLabel.Name = "labelX14";
            // 
            // helixGapLabel
            // 
            resources.ApplyResources(this.helixGapLabel, "labelX15");
            this.helixGapLabel.Name = "labelX15";
            // 
            // helixGapTextBox
            // 
            this.helixGapTextBox.AllowEmptyText = false;
            this.helixGapTextBox.AllowEqualToMaximumLimit = true;
            this.helixGapTextBox.AllowEqualToMinimumLimit = true;
            this.helixGapTextBox.AllowIntegersOnly = false;
            this.helixGapTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.helixGapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.helixGapTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.helixGapTextBox, "cqr");
            this.helixGapTextBox.MaximumAllowed = 0F;
            this.helixGapTextBox.MinimumAllowed = 0F;
            this.helixGapTextBox.Name = "cqr";
            this.helixGapTextBox.NegativeNotAllowed = false;
            this.helixGapTextBox.ShowErrorMessageAtTextChange = false;
            this.helixGapTextBox.ShowScientificNotations = false;
            this.helixGapTextBox.ShowWatermarkText = false;
            this.helixGapTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.helixGapTextBox.TextBoxValue = 0F;
            this.helixGapTextBox.TextFormat = "E";
            this.helixGapTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.helixGapTextBox.UseDefaultTabOrder = false;
            this.helixGapTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.helixGapTextBox.ZeroNotAllowed = false;
            // 
            // offsetPanel
            // 
            this.offsetPanel.Controls.Add(this.offsetSmoothingCheckBox);
            this.offsetPanel.Controls.Add(this.offsetCornerStyleComboBox);
            this.offsetPanel.Controls.Add(this.offsetCornerStyleLabel);
            this.offsetPanel.Controls.Add(this.offsetStyleComboBox);
            this.offsetPanel.Controls.Add(this.offsetStyleLabel);
            this.offsetPanel.Controls.Add(this.offsetGapLabel);
            this.offsetPanel.Controls.Add(this.offsetGapTextBox);
            resources.ApplyResources(this.offsetPanel, "cqa");
            this.offsetPanel.Name = "cqa";
            // 
            // offsetSmoothingCheckBox
            // 
            resources.ApplyResources(this.offsetSmoothingCheckBox, "cqu");
            this.offsetSmoothingCheckBox.Checked = true;
            this.offsetSmoothingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.offsetSmoothingCheckBox.CheckValue = "Y";
            this.offsetSmoothingCheckBox.Name = "cqu";
            // 
            // offsetCornerStyleComboBox
            // 
            this.offsetCornerStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.offsetCornerStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.offsetCornerStyleComboBox, "cql");
            this.offsetCornerStyleComboBox.Name = "cql";
            // 
            // offsetCornerStyleLabel
            // 
            resources.ApplyResources(this.offsetCornerStyleLabel, "labelX11");
            this.offsetCornerStyleLabel.Name = "labelX11";
            // 
            // offsetStyleComboBox
            // 
            this.offsetStyleComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.offsetStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.offsetStyleComboBox.DropDownWidth = 150;
            resources.ApplyResources(this.offsetStyleComboBox, "cqi");
            this.offsetStyleComboBox.Name = "cqi";
            // 
            // offsetStyleLabel
            // 
            resources.ApplyResources(this.offsetStyleLabel, "labelX10");
            this.offsetStyleLabel.Name = "labelX10";
            // 
            // offsetGapLabel
            // 
            resources.ApplyResources(this.offsetGapLabel, "groupPanel4");
            this.offsetGapLabel.Name = "groupPanel4";
            // 
            // offsetGapTextBox
            // 
            this.offsetGapTextBox.AllowEmptyText = false;
            this.offsetGapTextBox.AllowEqualToMaximumLimit = true;
            this.offsetGapTextBox.AllowEqualToMinimumLimit = true;
            this.offsetGapTextBox.AllowIntegersOnly = false;
            this.offsetGapTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.offsetGapTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.offsetGapTextBox.ErrorMessageShowingDelay = 0;
            resources.ApplyResources(this.offsetGapTextBox, "cqb");
            this.offsetGapTextBox.MaximumAllowed = 0F;
            this.offsetGapTextBox.MinimumAllowed = 0F;
            this.offsetGapTextBox.Name = "cqb";
            this.offsetGapTextBox.NegativeNotAllowed = false;
            this.offsetGapTextBox.ShowErrorMessageAtTextChange = false;
            this.offsetGapTextBox.ShowScientificNotations = false;
            this.offsetGapTextBox.ShowWatermarkText = false;
            this.offsetGapTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
            this.offsetGapTextBox.TextBoxValue = 0F;
            this.offsetGapTextBox.TextFormat = "E";
            this.offsetGapTextBox.Tooltip = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.offsetGapTextBox.UseDefaultTabOrder = false;
            this.offsetGapTextBox.WatermarkText = UIStrings.Transformations_MoveToOrigin_CenterOfBack;
            this.offsetGapTextBox.ZeroNotAllowed = false;
            // 
            // barBehavior
            // 
            resources.ApplyResources(this.barBehavior, "barBehavior");
            this.barBehavior.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.barItemLine,
            this.barItemOffset,
            this.barItemOffsetInOut,
            this.barItemHelix,
            this.barItemDelete});
            this.barBehavior.Name = "barBehavior";
            this.barBehavior.Stretch = true;
            this.barBehavior.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.barBehavior.TabStop = false;
            // 
            // barItemLine
            // 
            this.barItemLine.Image = global::A.QMJ.line16;
            this.barItemLine.ImagePaddingHorizontal = 2;
            this.barItemLine.Name = "cpa";
            resources.ApplyResources(this.barItemLine, "cpa");
            this.barItemLine.Click += new System.EventHandler(this.barItemLine_Click);
            // 
            // barItemOffset
            // 
            this.barItemOffset.Image = global::A.QMJ.offset16;
            this.barItemOffset.ImagePaddingHorizontal = 2;
            this.barItemOffset.Name = "cpb";
            resources.ApplyResources(this.barItemOffset, "cpb");
            this.barItemOffset.Click += new System.EventHandler(this.barItemOffset_Click);
            // 
            // barItemOffsetInOut
            // 
            this.barItemOffsetInOut.Image = global::A.QMJ.offsetInOut16;
            this.barItemOffsetInOut.ImagePaddingHorizontal = 2;
            this.barItemOffsetInOut.Name = "cpc";
            resources.ApplyResources(this.barItemOffsetInOut, "cpc");
            this.barItemOffsetInOut.Click += new System.EventHandler(this.barItemOffsetInOut_Click);
            // 
            // barItemHelix
            // 
            this.barItemHelix.Image = global::A.QMJ.helix16;
            this.barItemHelix.ImagePaddingHorizontal = 2;
            this.barItemHelix.Name = "cpd";
            resources.ApplyResources(this.barItemHelix, "cpd");
            this.barItemHelix.Click += new System.EventHandler(this.barItemHelix_Click);
            // 
            // barItemDelete
            // 
            this.barItemDelete.Image = global::A.QMJ.DeleteIcon;
            this.barItemDelete.ImagePaddingHorizontal = 2;
            this.barItemDelete.Name = "coz";
            resources.ApplyResources(this.barItemDelete, "coz");
            this.barItemDelete.Click += new System.EventHandler(this.barItemDelete_Click);
            // 
            // propertiesGroupPanel
            // 
            this.propertiesGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.propertiesGroupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.propertiesGroupPanel.Controls.Add(this.linePanel);
            this.propertiesGroupPanel.Controls.Add(this.offsetInOutPanel);
            this.propertiesGroupPanel.Controls.Add(this.helixPanel);
            this.propertiesGroupPanel.Controls.Add(this.offsetPanel);
            resources.ApplyResources(this.propertiesGroupPanel, "panel1");
            this.propertiesGroupPanel.Name = "panel1";
            this.propertiesGroupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.propertiesGroupPanel.Style.BackColorGradientAngle = 90;
            this.propertiesGroupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.propertiesGroupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.propertiesGroupPanel.Style.BorderBottomWidth = 1;
            this.propertiesGroupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.propertiesGroupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.propertiesGroupPanel.Style.BorderLeftWidth = 1;
            this.propertiesGroupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.propertiesGroupPanel.Style.BorderRightWidth = 1;
            this.propertiesGroupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.propertiesGroupPanel.Style.BorderTopWidth = 1;
            this.propertiesGroupPanel.Style.CornerDiameter = 4;
            this.propertiesGroupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.propertiesGroupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.propertiesGroupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.propertiesGroupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // contentPanel
            // 
            this.contentPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.contentPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.contentPanel.Controls.Add(this.treeBackPanel);
            this.contentPanel.Controls.Add(this.propertiesBackPanel);
            resources.ApplyResources(this.contentPanel, "colorSchemeManager2");
            this.contentPanel.Name = "colorSchemeManager2";
            this.contentPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.contentPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.contentPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.contentPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.contentPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.contentPanel.Style.BorderDashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.contentPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.contentPanel.Style.GradientAngle = 90;
            // 
            // treeBackPanel
            // 
            this.treeBackPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.treeBackPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.treeBackPanel.Controls.Add(this.treeGroupPanel);
            resources.ApplyResources(this.treeBackPanel, "colorSchemeManager2a");
            this.treeBackPanel.Name = "colorSchemeManager2a";
            this.treeBackPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.treeBackPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.treeBackPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.treeBackPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.treeBackPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.treeBackPanel.Style.GradientAngle = 90;
            // 
            // treeGroupPanel
            // 
            this.treeGroupPanel.CanvasColor = System.Drawing.Color.Transparent;
            this.treeGroupPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.treeGroupPanel.Controls.Add(this.patternTreeView);
            resources.ApplyResources(this.treeGroupPanel, "groupPanel2a");
            this.treeGroupPanel.Name = "groupPanel2a";
            this.treeGroupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.treeGroupPanel.Style.BackColorGradientAngle = 90;
            this.treeGroupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.treeGroupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.treeGroupPanel.Style.BorderBottomWidth = 1;
            this.treeGroupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.treeGroupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.treeGroupPanel.Style.BorderLeftWidth = 1;
            this.treeGroupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.treeGroupPanel.Style.BorderRightWidth = 1;
            this.treeGroupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.treeGroupPanel.Style.BorderTopWidth = 1;
            this.treeGroupPanel.Style.CornerDiameter = 4;
            this.treeGroupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.treeGroupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.treeGroupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.treeGroupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // propertiesBackPanel
            // 
            this.propertiesBackPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.propertiesBackPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.propertiesBackPanel.Controls.Add(this.propertiesGroupPanel);
            resources.ApplyResources(this.propertiesBackPanel, "colorSchemeManager2b");
            this.propertiesBackPanel.Name = "colorSchemeManager2b";
            this.propertiesBackPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.propertiesBackPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.propertiesBackPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.propertiesBackPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.propertiesBackPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.propertiesBackPanel.Style.GradientAngle = 90;
            // 
            // mainPanel
            // 
            this.mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.mainPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.mainPanel.Controls.Add(this.contentPanel);
            this.mainPanel.Controls.Add(this.btnCancel);
            this.mainPanel.Controls.Add(this.btnOk);
            resources.ApplyResources(this.mainPanel, "panelEx19");
            this.mainPanel.Name = "panelEx19";
            this.mainPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.mainPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.mainPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.mainPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.mainPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.mainPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.mainPanel.Style.GradientAngle = 90;
            // 
            // HatchPropertiesDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.barBehavior);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HatchPropertiesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.linePanel.ResumeLayout(false);
            this.linePanel.PerformLayout();
            this.lineOffsetPanel.ResumeLayout(false);
            this.lineOffsetPanel.PerformLayout();
            this.offsetInOutPanel.ResumeLayout(false);
            this.offsetInOutPanel.PerformLayout();
            this.helixPanel.ResumeLayout(false);
            this.helixPanel.PerformLayout();
            this.offsetPanel.ResumeLayout(false);
            this.offsetPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.barBehavior)).EndInit();
            this.propertiesGroupPanel.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.treeBackPanel.ResumeLayout(false);
            this.treeGroupPanel.ResumeLayout(false);
            this.propertiesBackPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds start offset, end offset, line reduction and equalize, which only rectangle
        /// patterns read and write.
        /// </summary>
        private System.Windows.Forms.Panel lineOffsetPanel;
        private Ixtador.Forms.NumericTextBox endOffsetTextBox;
        private Ixtador.Forms.NumericTextBox lineReductionTextBox;
        private DevComponents.DotNetBar.LabelX endOffsetLabel;
        private DevComponents.DotNetBar.LabelX startOffsetLabel;
        private DevComponents.DotNetBar.LabelX lineReductionLabel;
        /// <summary>
        /// Toggling it enables or disables the base Y box, and UpdateValue reads it to decide
        /// whether base Y is computed.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX equalizeDistanceCheckBox;
        private Ixtador.Forms.NumericTextBox startOffsetTextBox;
        private DevComponents.DotNetBar.PanelEx lineOffsetBackPanel;
        private DevComponents.DotNetBar.PanelEx lineBackPanel;
        private DevComponents.DotNetBar.PanelEx propertiesBackPanel;
        private DevComponents.DotNetBar.PanelEx treeBackPanel;
        private DevComponents.DotNetBar.PanelEx contentPanel;
        private DevComponents.DotNetBar.ButtonItem barItemDelete;
        private DevComponents.DotNetBar.ButtonItem barItemLine;
        private DevComponents.DotNetBar.ButtonItem barItemOffset;
        private DevComponents.DotNetBar.ButtonItem barItemOffsetInOut;
        private DevComponents.DotNetBar.ButtonItem barItemHelix;
        private DevComponents.DotNetBar.LabelX cornerStyleLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cornerStyleComboBox;
        private DevComponents.DotNetBar.LabelX spacingLabel;
        private Ixtador.Forms.NumericTextBox borderGapTextBox;
        private Ixtador.Forms.NumericTextBox spacingTextBox;
        private System.Windows.Forms.ImageList imageList;
        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.Controls.GroupPanel treeGroupPanel;
        private DevComponents.DotNetBar.Controls.GroupPanel propertiesGroupPanel;
        private System.Windows.Forms.Panel linePanel;
        private DevComponents.DotNetBar.LabelX borderGapLabel;
        private DevComponents.DotNetBar.LabelX angleLabel;
        private DevComponents.DotNetBar.LabelX baseXLabel;
        private DevComponents.DotNetBar.LabelX baseYLabel;
        private DevComponents.DotNetBar.LabelX lineValueLabel;
        private DevComponents.DotNetBar.LabelX borderGapDirectionLabel;
        private DevComponents.DotNetBar.LabelX lineStyleLabel;
        private Ixtador.Forms.NumericTextBox lineValueTextBox;
        private Ixtador.Forms.NumericTextBox angleTextBox;
        private Ixtador.Forms.NumericTextBox baseXTextBox;
        private Ixtador.Forms.NumericTextBox baseYTextBox;
        private DevComponents.DotNetBar.Controls.ComboBoxEx borderGapDirectionComboBox;
        private DevComponents.DotNetBar.Controls.ComboBoxEx lineStyleComboBox;
        /// <summary>
        /// Its enabled state follows the border gap rule, together with line smoothing.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX withOffsetCheckBox;
        private System.Windows.Forms.Panel offsetPanel;
        private DevComponents.DotNetBar.LabelX offsetGapLabel;
        private Ixtador.Forms.NumericTextBox offsetGapTextBox;
        /// <summary>
        /// A flat list. Each node's Tag is the HatchPattern object that also sits in PatternList.
        /// </summary>
        private System.Windows.Forms.TreeView patternTreeView;
        private System.Windows.Forms.Panel offsetInOutPanel;
        private DevComponents.DotNetBar.LabelX offsetInOutTitleLabel;
        private Ixtador.Forms.NumericTextBox outsideOffsetCountTextBox;
        private DevComponents.DotNetBar.LabelX outsideOffsetCountLabel;
        private Ixtador.Forms.NumericTextBox outsideOffsetGapTextBox;
        private DevComponents.DotNetBar.LabelX outsideOffsetGapLabel;
        private Ixtador.Forms.NumericTextBox insideOffsetCountTextBox;
        private DevComponents.DotNetBar.LabelX insideOffsetCountLabel;
        private Ixtador.Forms.NumericTextBox insideOffsetGapTextBox;
        private DevComponents.DotNetBar.LabelX offsetStyleLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx offsetStyleComboBox;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.Bar barBehavior;
        private DevComponents.DotNetBar.Controls.ComboBoxEx offsetCornerStyleComboBox;
        private DevComponents.DotNetBar.LabelX offsetCornerStyleLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx offsetInOutCornerStyleComboBox;
        private DevComponents.DotNetBar.LabelX offsetInOutCornerStyleLabel;
        private System.Windows.Forms.Panel helixPanel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx helixCornerStyleComboBox;
        private DevComponents.DotNetBar.LabelX helixCornerStyleLabel;
        private DevComponents.DotNetBar.Controls.ComboBoxEx helixStyleComboBox;
        private DevComponents.DotNetBar.LabelX helixStyleLabel;
        private DevComponents.DotNetBar.LabelX helixGapLabel;
        private Ixtador.Forms.NumericTextBox helixGapTextBox;
        private DevComponents.DotNetBar.PanelEx mainPanel;
        private DevComponents.DotNetBar.Controls.CheckBoxX offsetInOutSmoothingCheckBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX offsetSmoothingCheckBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX helixSmoothingCheckBox;
        private DevComponents.DotNetBar.Controls.CheckBoxX lineSmoothingCheckBox;
        #region Private Data

		/// <summary>
		/// The pattern whose values the panels show. BeforeSelect writes the box values back into
		/// it, and it is null when no pattern exists.
		/// </summary>
		private HatchPattern _previousHatchPattern;
        /// <summary>
        /// The hatch being edited; it stays null in insert mode. It decides whether rectangle
        /// patterns keep their style and whether equalize can compute base Y.
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorHatch _hatch;
        /// <summary>
        /// Supplies the document units, the selected shapes and ShowDialog. It must be set before
        /// any pattern is added.
        /// </summary>
        private Ixtador.Forms.Cad.IActionReceiver _canvasDialogActionReceiver;
        /// <summary>
        /// Provides the project settings whose XFactor sets the minimum spacing and gaps.
        /// </summary>
        private IScanProjectContext _applicationForm;
		#endregion
	}
}
