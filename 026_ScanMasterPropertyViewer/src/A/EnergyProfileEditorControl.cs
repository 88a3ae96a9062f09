/*
 * Edits a gray-level energy profile in a Windows Forms user control that keeps two editors, one
 * for the bar graph and one for the curve graph, and shows the one selected by three mode buttons.
 * LoadProfile stores the non-marking levels and the percent flag, builds both editors through
 * OVK.A, then fills the text boxes and switches the visible tab through UpdateControls and
 * ShowEditMode. SetupGraphs must come after LoadProfile, because it hands the picture boxes to
 * editors that LoadProfile creates. Mouse, paint and table events are forwarded to the matching
 * editor, and editor changes repaint an overview strip that draws the energy values as columns. In
 * one edit mode the overview also shows a slider whose position is mapped to and from the curve
 * graph's scroll offset, with suppressScrollSync and isDraggingSlider keeping the two directions
 * from overwriting each other.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IxtadorPoint = Ixtador.Framework.Shapes.IxtadorPoint;
using BarGraphEnergyProfile = ScanMaster.Data.Shapes.BarGraphEnergyProfile;
using EnergyProfileEditMode = ScanMaster.Data.Shapes.EnergyProfileEditMode;
using GrayLevelValue = ScanMaster.Data.Shapes.GrayLevelValue;
using ImageEnergyProfile = ScanMaster.Data.Shapes.ImageEnergyProfile;
using PixelEnergyProfileEditingHelper = ScanMaster.Data.Util.PixelEnergyProfileEditingHelper;

namespace A
{
    /// <summary>
    /// Holds the state the handlers share: the two editors, editMode, the showCurveTable choice
    /// between table and graph for curve editing, and the slider position and drag flag. editMode
    /// decides which branch the preset and slider code takes, while EnergyProfile and ActiveEditor
    /// decide from the Checked state of the mode buttons, so the two must be kept in step through
    /// ShowEditMode.
    /// </summary>
    internal class EnergyProfileEditorControl : System.Windows.Forms.UserControl
    {
        //flag set while the control itself moves the slider, so the scroll position is not read back
        private bool suppressScrollSync;
        //editor holding information about the curve graph
        private QVK curveGraphEditor;
        //editor holding information about the bar graph
        private QVK barGraphEditor;
        //reference to array of ints which should not be marked
        private int[] nonMarkingLevels;
        //width of the slider in the overview
        private float sliderWidth = AWK.aex(29395);
        //pen for drawing grid and grid lines
        private System.Drawing.Pen gridPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(AWK.A(29399), AWK.A(29403), AWK.A(29407)), AWK.aex(29411));
        //brush to fill the slider area
        private System.Drawing.SolidBrush sliderBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(AWK.A(29415), AWK.A(29419), AWK.A(29423), AWK.A(29427)));
        //pen to draw the slider area
        private System.Drawing.Pen sliderPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(AWK.A(29431), AWK.A(29435), AWK.A(29439)), AWK.aex(29443));
        //pen for columns which should not be marked
        private System.Drawing.Pen nonMarkingColumnPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(AWK.A(29447), AWK.A(29451), AWK.A(29455)), AWK.aex(29459));
        //pen for marked columns
        private System.Drawing.Pen markingColumnPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(AWK.A(29463), AWK.A(29467), AWK.A(29471)), AWK.aex(29475));
        //cursor shown over the slider
        private System.Windows.Forms.Cursor sliderCursor;
        //cursor shown while dragging the slider
        private System.Windows.Forms.Cursor sliderDragCursor;
        //flag indicating if the curve graph is edited as table
        private bool showCurveTable;
        //flag indicating if data is shown as percent
        private bool showPercent;
        //editing mode
        private EnergyProfileEditMode editMode;
        //text of the cell being edited
        private string editedCellText = string.Empty;
        //flag indicating if the slider is being dragged
        private bool isDraggingSlider;
        //position of the slider
        private PointF sliderPosition;

        /// <summary>
        /// Container created in InitializeComponent and handed to the error provider and the tab
        /// items; Dispose disposes it along with the drawing objects.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX curveGraphLabel;
        private DevComponents.DotNetBar.ItemContainer presetContainer;
        private DevComponents.DotNetBar.ItemContainer previewContainer;
        private DevComponents.DotNetBar.LabelX overviewLabel;
        private DevComponents.DotNetBar.Controls.TextBoxX descriptionTextBox;
        private DevComponents.DotNetBar.Controls.GroupPanel profileGroupPanel;
        private DevComponents.DotNetBar.ButtonItem linearIncreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem linearDecreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem quadraticIncreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem quadraticDecreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem cubicIncreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem cubicDecreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem inverseCubicDecreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem inverseCubicIncreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem inverseQuadraticDecreasingButtonItem;
        private DevComponents.DotNetBar.ButtonItem inverseQuadraticIncreasingButtonItem;
        private DevComponents.DotNetBar.GalleryContainer presetGallery;
        private DevComponents.DotNetBar.ButtonItem presetButtonItem;
        private DevComponents.DotNetBar.ButtonItem previewButtonItem;
        private DevComponents.DotNetBar.ButtonItem importButtonItem;
        private DevComponents.DotNetBar.ItemContainer importContainer;
        private DevComponents.DotNetBar.RibbonBar ribbonBar;
        private DevComponents.DotNetBar.Controls.GroupPanel barGraphGroupPanel;
        private DevComponents.DotNetBar.PanelEx mainPanel;
        private System.Windows.Forms.PictureBox barGraphPictureBox;
        private System.Windows.Forms.PictureBox barGraphAxisPictureBox;
        private DevComponents.DotNetBar.Controls.GroupPanel curveGraphGroupPanel;
        private System.Windows.Forms.PictureBox curveGraphPictureBox;
        private System.Windows.Forms.PictureBox curveGraphAxisPictureBox;
        /// <summary>
        /// Hosts the overview columns and slider; its pixel width converts mouse X positions into
        /// the width fractions used by GetSliderBounds, IsInSlider and ScrollToSlider.
        /// </summary>
        private System.Windows.Forms.PictureBox overviewPictureBox;
        /// <summary>
        /// Scrolling panel around curveGraphPictureBox; the picture box width minus this panel's
        /// width is the scrollable distance used by the slider mapping, and this panel's Paint
        /// event pulls the slider back in line with the scroll offset.
        /// </summary>
        private DevComponents.DotNetBar.PanelEx curveGraphScrollPanel;
        private DevComponents.DotNetBar.PanelEx tabHostPanel;
        /// <summary>
        /// Table view of the curve data, filled through curveGraphEditor.M and edited through the
        /// CellValidating, DataError and CellContentClick handlers.
        /// </summary>
        private DevComponents.DotNetBar.Controls.DataGridViewX curveTableGrid;
        private DevComponents.DotNetBar.PanelEx curveTableGridPanel;
        private DevComponents.DotNetBar.Controls.CheckBoxX percentCheckBox;
        private System.Windows.Forms.Panel percentPanel;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem;
        private DevComponents.DotNetBar.GalleryContainer shapeGallery;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem1;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem2;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem3;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem4;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem5;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem6;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem7;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem8;
        private DevComponents.DotNetBar.ButtonItem shapeButtonItem9;
        /// <summary>
        /// The Checked states of barGraphButton, curveTableButton and curveGraphButton are set
        /// together in ShowEditMode and decide what EnergyProfile and ActiveEditor return.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX barGraphButton;
        private DevComponents.DotNetBar.ButtonX curveTableButton;
        private DevComponents.DotNetBar.ButtonX curveGraphButton;
        /// <summary>
        /// ShowEditMode selects one of the three tabs added here so the visible page matches the
        /// mode buttons.
        /// </summary>
        private DevComponents.DotNetBar.TabControl editorTabControl;
        private DevComponents.DotNetBar.TabControlPanel curveTableTabPanel;
        private DevComponents.DotNetBar.PanelEx curveTablePanel;
        private DevComponents.DotNetBar.TabItem curveTableTab;
        private DevComponents.DotNetBar.TabControlPanel curveGraphTabPanel;
        private DevComponents.DotNetBar.PanelEx curveGraphPanel;
        private DevComponents.DotNetBar.TabItem curveGraphTab;
        private DevComponents.DotNetBar.TabControlPanel barGraphTabPanel;
        private DevComponents.DotNetBar.PanelEx barGraphPanel;
        private DevComponents.DotNetBar.TabItem barGraphTab;
        private DevComponents.DotNetBar.LabelX nonMarkingLevelsLabel;
        /// <summary>
        /// Holds the non-marking gray level text; TextChanged validates it, and ApplyChanges stores
        /// the raw text, not a parsed array, on the profile.
        /// </summary>
        private DevComponents.DotNetBar.Controls.TextBoxX nonMarkingLevelsTextBox;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private DevComponents.DotNetBar.SuperTooltip superTooltip;
        /// <summary>
        /// Shows the editor position reported by the graph mouse-move handlers; ShowEditMode sets
        /// its visibility for each view.
        /// </summary>
        private DevComponents.DotNetBar.LabelX positionLabel;
        private DevComponents.DotNetBar.LabelX descriptionLabel;
        private System.Windows.Forms.Panel overviewPanel;
        private DevComponents.DotNetBar.PanelEx separatorPanel;
        private DevComponents.DotNetBar.LabelX curveGraphTitleLabel;
        private DevComponents.DotNetBar.ButtonItem smoothStepButtonItem;
        private DevComponents.DotNetBar.ButtonItem stepButtonItem;

        /// <summary>
        /// Loads the two slider cursors from embedded resource streams and takes the grid color
        /// from the global DotNetBar renderer, whose cast requires an Office2007Renderer and throws
        /// for any other renderer type. When DesignMode reports true none of the branch runs,
        /// InitializeComponent included.
        /// </summary>
        public EnergyProfileEditorControl()
        {
            //theming for controls
            if (!this.DesignMode)
            {
                //set up custom cursors
                global::System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Resource names come from ZVK lookups; the first stream backs the hover cursor
                // and the second the cursor used while the slider is dragged.
                System.IO.Stream stream = executingAssembly.GetManifestResourceStream(ZVK.A(79408));
                System.IO.Stream stream2 = executingAssembly.GetManifestResourceStream(ZVK.A(79538));
                this.sliderCursor = new Cursor(stream);
                this.sliderDragCursor = new Cursor(stream2);
                // The grid pen created by the field initializer is replaced here by one in the
                // renderer's check box text color.
                Color color = ((DevComponents.DotNetBar.Rendering.Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.CheckBoxItem.Default.Text;
                this.gridPen = new Pen(color, AWK.aex(29479));
                // InitializeComponent creates the designer controls; the properties and handlers
                // below dereference fields such as barGraphButton, so they rely on this call
                // having run.
                this.InitializeComponent();
            }
            //set pen widths
            this.gridPen.Width = AWK.aex(29483);
            this.sliderPen.Width = AWK.aex(29487);
            this.nonMarkingColumnPen.Width = AWK.aex(29491);
            this.markingColumnPen.Width = AWK.aex(29495);
        }

        //property to get image energy profile
        internal ImageEnergyProfile EnergyProfile
        {
            // Chooses from the button states, not editMode: a checked bar graph button wins, the
            // curve graph and curve table buttons share curveGraphEditor, and with no button
            // checked the result is null, so callers such as ApplyChanges and
            // OverviewPictureBox_Paint rely on one being checked.
            get
            {
                try
                {
                    if (this.barGraphButton.Checked)
                    {
                        return this.barGraphEditor.A;
                    }
                    if (this.curveGraphButton.Checked || this.curveTableButton.Checked)
                    {
                        return this.curveGraphEditor.A;
                    }
                    return null;
                }
                catch (Exception exc)
                {
                    // The exception and this control go to ZWK and are rethrown with a bare throw,
                    // which keeps the original stack trace; every method in the file follows this
                    // pattern.
                    ZWK.A(exc, this);
                    throw;
                }
            }
        }

        //editor of the selected graph
        internal QVK ActiveEditor
        {
            // Same selection as EnergyProfile but returns the editor itself, so the table, import,
            // preview and preset code act on the editor behind the visible view; null when no mode
            // button is checked.
            get
            {
                try
                {
                    if (this.barGraphButton.Checked)
                    {
                        return this.barGraphEditor;
                    }
                    if (this.curveGraphButton.Checked || this.curveTableButton.Checked)
                    {
                        return this.curveGraphEditor;
                    }
                    return null;
                }
                catch (Exception exc)
                {
                    ZWK.A(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Order matters: nonMarkingLevels and showPercent are stored first because
        /// CreateGraphEditors passes them to OVK.A, the editors must exist before UpdateControls
        /// because ShowEditMode may call curveGraphEditor.M, and the check box comes last because
        /// its handler calls M too. The levels array is kept by reference, not copied.
        /// </summary>
        internal void LoadProfile(ImageEnergyProfile profile, int[] levels, bool percent)
        {
            try
            {
                //pick out data
                this.nonMarkingLevels = levels;
                this.showPercent = percent;
                this.CreateGraphEditors(profile);
                this.UpdateControls(profile);
                // ShowEditMode may already have called curveGraphEditor.M with the box's old
                // state; setting Checked raises CheckedChanged only when the value differs, and
                // that handler repeats the call with the new state.
                this.percentCheckBox.Checked = percent;
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, profile, levels, percent);
                throw;
            }
        }

        /// <summary>
        /// Hands the same levels, five numbers and two strings to both editors' C, each paired with
        /// its own axis and plot picture box; both editor fields are dereferenced, so this has to
        /// follow LoadProfile.
        /// </summary>
        internal void SetupGraphs(int[] levels, float value1, float value2, float value3, float value4, float value5, string text1, string text2)
        {
            try
            {
                this.curveGraphEditor.C(this.curveGraphAxisPictureBox, this.curveGraphPictureBox, levels, value1, value2, value3, value4, value5, text1, text2);
                this.barGraphEditor.C(this.barGraphAxisPictureBox, this.barGraphPictureBox, levels, value1, value2, value3, value4, value5, text1, text2);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, levels, value1, value2, value3, value4, value5, text1, text2);
                throw;
            }
        }
        //function to validate exclusion specification
        internal bool ApplyChanges()
        {
            int[] array = null;
            try
            {
                // Only the success of parsing is used here; the raw text is what gets stored. When
                // the text does not parse, nothing is written to the profile and the second AWK
                // lookup is returned instead.
                if (PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(this.nonMarkingLevelsTextBox.Text, out array))
                {
                    // Both writes go through EnergyProfile, so only the profile of the editor
                    // selected by the checked button receives the text and description.
                    this.EnergyProfile.NonMarkingGrayLevels = this.nonMarkingLevelsTextBox.Text;
                    this.EnergyProfile.Description = this.descriptionTextBox.Text;
                    return AWK.A(26891) != 0;
                }
                return AWK.A(26895) != 0;
            }
            catch (Exception exc)
            {
                ZWK.D(exc, this, array);
                throw;
            }
        }

        #region event handlers

        //function to handle mouse down events fired by bar graph
        private void BarGraphPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Forwards the press to the bar editor's E together with a screen point built from the
            // curve graph picture box location, converted through this control.
            try
            {
                this.barGraphEditor.E(this.barGraphPictureBox, e, this.PointToScreen(this.curveGraphPictureBox.Location));
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //function to handle paint events fired by bar graph
        private void BarGraphPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                // Painting is skipped while DesignMode is set; otherwise the bar editor's D
                // receives the event's Graphics and the picture box.
                if (!this.DesignMode)
                {
                    //render image
                    this.barGraphEditor.D(e.Graphics, this.barGraphPictureBox);
                }
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //function to handle mouse move events fired by bar graph
        private void BarGraphPictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PointF pointF = default(PointF);
            float y = 0f;
            try
            {
                // F is called before O is read, so the label reflects the state F leaves; X goes
                // through the ZVK format pattern and Y is preformatted with its own format string,
                // both in the current culture.
                this.barGraphEditor.F(this.barGraphPictureBox, e);
                pointF = this.barGraphEditor.O;
                y = pointF.Y;
                this.positionLabel.Text = string.Format(
                                            System.Globalization.CultureInfo.CurrentCulture, 
                                            ZVK.A(76786),
                                            pointF.X,
                                            y.ToString(ZVK.A(76809), System.Globalization.CultureInfo.CurrentCulture));
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, sender, e, pointF, y);
                throw;
            }
        }

        //import a profile from an image
        private void ImportButtonItem_Click(object sender, System.EventArgs e)
        {
            EnergyProfilePresetDialog uVK = null;
            ImageEnergyProfile profile = null;
            try
            {
                // The dialog is created with a mode cast to TVK and shown modally; only a result
                // equal to the AWK value together with a non-null profile from the dialog changes
                // anything.
                uVK = new EnergyProfilePresetDialog((TVK)AWK.A(26899));
                if ((int)uVK.ShowDialog() == AWK.A(26903))
                {
                    profile = uVK.A;
                    if (profile != null)
                    {
                        // UpdateControls runs before editMode is updated, so ShowEditMode switches
                        // buttons and tab by the imported profile's mode; the profile then goes to
                        // ActiveEditor through J, which by now resolves from the buttons
                        // ShowEditMode set.
                        this.UpdateControls(profile);
                        this.editMode = profile.EnergyProfileEditMode;
                        this.ActiveEditor.J(profile);
                    }
                }
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, sender, e, uVK, profile);
                throw;
            }
        }

        //preview the profile on an image
        private void PreviewButtonItem_Click(object sender, System.EventArgs e)
        {
            int[] array = null;
            QVK editor = null;
            try
            {
                // Nothing happens when the non-marking text fails to parse; otherwise the current
                // description and raw range text are copied into the active editor's H and N
                // before its A value is handed to the dialog's apv.
                if (PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(this.nonMarkingLevelsTextBox.Text, out array))
                {
                    EnergyProfilePresetDialog uVK = new EnergyProfilePresetDialog((TVK)AWK.A(26907));
                    editor = this.ActiveEditor;
                    editor.H = this.descriptionTextBox.Text;
                    editor.N = this.nonMarkingLevelsTextBox.Text;
                    uVK.apv(editor.A);
                    DialogResult dialogResult = uVK.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, sender, e, array, editor);
                throw;
            }
        }

        //function to reset control as per type of data being shown
        private void ShowEditMode(EnergyProfileEditMode mode)
        {
            // Sets the three mode buttons, the selected tab, the table button's Enabled state and
            // the position label together, so EnergyProfile and ActiveEditor agree with the shown
            // page. BarGraph is tested by name, the other case against an AWK value split by
            // showCurveTable into table and graph views; a mode matching neither leaves these
            // controls unchanged.
            try
            {
                if (mode != EnergyProfileEditMode.BarGraph)
                {
                    if ((int)mode == AWK.A(26911))
                    {
                        if (this.showCurveTable)
                        {
                            this.curveGraphButton.Checked = AWK.A(26915) != 0;
                            this.barGraphButton.Checked = AWK.A(26919) != 0;
                            this.curveTableButton.Checked = AWK.A(26923) != 0;
                            this.editorTabControl.SelectedTab = this.curveTableTab;
                            // In table view the grid is refilled by the curve editor's M with the
                            // current percent state; the graph view below invalidates its picture
                            // box instead.
                            this.curveGraphEditor.M(this.curveTableGrid, this.percentCheckBox.Checked);
                            this.positionLabel.Visible = AWK.A(26927) != 0;
                            this.curveTableButton.Enabled = AWK.A(26931) != 0;
                        }
                        else
                        {
                            this.curveGraphButton.Checked = AWK.A(26935) != 0;
                            this.barGraphButton.Checked = AWK.A(26939) != 0;
                            this.curveTableButton.Checked = AWK.A(26943) != 0;
                            this.editorTabControl.SelectedTab = this.curveGraphTab;
                            this.curveTableButton.Enabled = AWK.A(26947) != 0;
                            this.positionLabel.Visible = AWK.A(26951) != 0;
                            this.curveGraphPictureBox.Invalidate();
                        }
                    }
                }
                else
                {
                    this.curveGraphButton.Checked = AWK.A(26955) != 0;
                    this.barGraphButton.Checked = AWK.A(26959) != 0;
                    this.curveTableButton.Checked = AWK.A(26963) != 0;
                    this.editorTabControl.SelectedTab = this.barGraphTab;
                    this.curveTableButton.Enabled = AWK.A(26967) != 0;
                    this.positionLabel.Visible = AWK.A(26971) != 0;
                    this.barGraphPictureBox.Invalidate();
                }
                // Runs after either branch, so the overview columns and slider are redrawn for the
                // new mode.
                this.overviewPictureBox.Invalidate();
            }
            catch (Exception exc)
            {
                ZWK.D(exc, this, mode);
                throw;
            }
        }

        //paint handler for curve graph
        private void CurveGraphPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics graphics = null;
            try
            {
                // Same pattern as the bar graph: nothing is drawn while DesignMode is set,
                // otherwise curveGraphEditor.D paints into the supplied Graphics.
                if (!this.DesignMode)
                {
                    graphics = e.Graphics;
                    this.curveGraphEditor.D(graphics, this.curveGraphPictureBox);
                }
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, graphics);
                throw;
            }
        }

        //mouse down event for curve graph
        private void CurveGraphPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // The picture box location is converted to screen coordinates through Parent and
                // then again through ParentForm; ParentForm is null when the control is not on a
                // form, and this line then throws.
                this.curveGraphEditor.E(this.curveGraphPictureBox, e, this.ParentForm.PointToScreen(this.Parent.PointToScreen(this.curveGraphPictureBox.Location)));
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, sender, e);
                throw;
            }
        }

        //mouse move for curve graph
        private void CurveGraphPictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            PointF pointF = default(PointF);
            float y = 0f;

            try
            {
                // Mirrors the bar graph move handler for the curve editor, writing to the same
                // shared positionLabel.
                this.curveGraphEditor.F(this.curveGraphPictureBox, e);
                pointF = this.curveGraphEditor.O;
                y = pointF.Y;
                this.positionLabel.Text = string.Format(
                                            System.Globalization.CultureInfo.CurrentCulture,
                                            ZVK.A(76786),
                                            pointF.X,
                                            y.ToString(ZVK.A(76809), System.Globalization.CultureInfo.CurrentCulture));
            }
            catch (Exception exc)
            {
                ZWK.C(exc, this, sender, e, pointF, y);
                throw;
            }
        }

        //mouse up for curve graph
        private void CurveGraphPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // After the release is passed to the editor's G, the overview is invalidated so
                // its columns show the result.
                this.curveGraphEditor.G(this.curveGraphPictureBox, e);
                this.overviewPictureBox.Invalidate();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //mouse up for bar graph
        private void BarGraphPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Same as the curve graph release: the bar editor's G gets the event, then the
                // overview repaints.
                this.barGraphEditor.G(this.barGraphPictureBox, e);
                this.overviewPictureBox.Invalidate();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //check if user needs to see data as percent
        private void PercentCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Only the curve editor is told, because the grid is filled by curveGraphEditor.M;
                // the bar graph is not affected by the percent setting here.
                this.curveGraphEditor.M(this.curveTableGrid, this.percentCheckBox.Checked);
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //event handler for change in curve graph
        private void CurveGraphEditor_Changed(object sender, System.EventArgs e)
        {
            try
            {
                // A curve change refreshes the grid and redraws the overview; the bar handler
                // below only redraws the overview, since only the curve editor feeds the grid.
                this.curveTableGrid.Refresh();
                this.overviewPictureBox.Invalidate();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //event handler for change in bar graph
        private void BarGraphEditor_Changed(object sender, System.EventArgs e)
        {
            try
            {
                this.overviewPictureBox.Invalidate();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //update ui using object model
        private void UpdateControls(ImageEnergyProfile profile)
        {
            try
            {
                // suppressScrollSync is assigned on entry and again before returning, the same
                // bracket ScrollToSlider and the slider drag use; CurveGraphScrollPanel_Paint only
                // recomputes the slider from the scroll offset while the flag is clear.
                this.suppressScrollSync = AWK.A(26975) != 0;
                //assign description to textbox
                this.descriptionTextBox.Text = profile.Description;
                //assign Range to textbox
                this.nonMarkingLevelsTextBox.Text = profile.NonMarkingGrayLevels;
                // The description and range text have just been copied into the text boxes;
                // assigning different range text raises TextChanged, which revalidates it and sets
                // or clears the error provider before ShowEditMode switches the view.
                this.ShowEditMode(profile.EnergyProfileEditMode);
                this.suppressScrollSync = AWK.A(26979) != 0;
            }
            catch (Exception exc)
            {
                ZWK.D(exc, this, profile);
                throw;
            }
        }

        //function to create pixel graphs
        private void CreateGraphEditors(ImageEnergyProfile profile)
        {
            EnergyProfileEditMode energyProfileEditMode = default(EnergyProfileEditMode);
            try
            {
                energyProfileEditMode = profile.EnergyProfileEditMode;
                // The editor for the profile's own mode is built from the profile, the other from
                // a mode value alone; both editors' B events are wired to the change handlers. A
                // profile whose mode matches neither branch leaves both editor fields and editMode
                // as they were.
                if (energyProfileEditMode != EnergyProfileEditMode.BarGraph)
                {
                    if ((int)energyProfileEditMode == AWK.A(26983))
                    {
                        this.curveGraphEditor = OVK.A(profile, this.nonMarkingLevels, this.showPercent);
                        this.barGraphEditor = OVK.A((EnergyProfileEditMode)AWK.A(26987), this.nonMarkingLevels, this.showPercent);
                        this.barGraphEditor.B += new System.EventHandler(this.BarGraphEditor_Changed);
                        this.curveGraphEditor.B += new System.EventHandler(this.CurveGraphEditor_Changed);
                        this.editMode = (EnergyProfileEditMode)AWK.A(26991);
                    }
                }
                else
                {
                    this.curveGraphEditor = OVK.A((EnergyProfileEditMode)AWK.A(26995), this.nonMarkingLevels, this.showPercent);
                    this.barGraphEditor = OVK.A(profile, this.nonMarkingLevels, this.showPercent);
                    this.barGraphEditor.B += new System.EventHandler(this.BarGraphEditor_Changed);
                    this.curveGraphEditor.B += new System.EventHandler(this.CurveGraphEditor_Changed);
                    this.editMode = (EnergyProfileEditMode)AWK.A(26999);
                }
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, profile, energyProfileEditMode);
                throw;
            }
        }

        //handler if user selects the bar graph
        private void BarGraphButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // showCurveTable is assigned before ChangeEditMode because ShowEditMode reads it
                // when choosing between the grid and graph views.
                this.showCurveTable = AWK.A(27003) != 0;
                this.ChangeEditMode((EnergyProfileEditMode)AWK.A(27007));
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //handler if user selects the curve graph
        private void CurveGraphButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // As with the bar button, the flag is set first so ShowEditMode sees it.
                this.showCurveTable = AWK.A(27011) != 0;
                this.ChangeEditMode((EnergyProfileEditMode)AWK.A(27015));
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //handler if user selects the curve table
        private void CurveTableButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The table button also goes through ChangeEditMode; ShowEditMode uses the
                // showCurveTable value assigned here to pick the grid page.
                this.showCurveTable = AWK.A(27019) != 0;
                this.ChangeEditMode((EnergyProfileEditMode)AWK.A(27023));
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //useful in showing user warning message; invoked when user switches the editing mode
        private void ChangeEditMode(EnergyProfileEditMode mode)
        {
            MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
            EnergyProfileEditMode energyProfileEditMode = default(EnergyProfileEditMode);
            try
            {
                // Message box options come from the UI culture's reading direction, so the prompts
                // lay out right to left where the culture needs it.
                messageBoxOptions = (MessageBoxOptions)(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? AWK.A(27031) : AWK.A(27027));
                energyProfileEditMode = this.editMode;
                // Which prompt appears depends on the mode being left and the one requested.
                // Leaving a non-bar mode that equals the AWK value for BarGraph shows the
                // ChangesWillApplyToCurveGraph notice; leaving BarGraph for the mode matching
                // another AWK value asks the SyncronizeBarGraphWithCurveGraph question, and only a
                // matching answer runs curveGraphEditor.T with the bar editor.
                if (energyProfileEditMode != EnergyProfileEditMode.BarGraph)
                {
                    if ((int)energyProfileEditMode == AWK.A(27035) && mode == EnergyProfileEditMode.BarGraph)
                    {
                        //tell the user that changes will apply to the curve graph
                        DialogResult dialogResult = MessageBox.Show(VPK.PixelEnergyProfile_ChangesWillApplyToCurveGraph, global::Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)AWK.A(27039), (MessageBoxIcon)AWK.A(27043), (MessageBoxDefaultButton)AWK.A(27047), messageBoxOptions);
                    }
                }
                else if ((int)mode == AWK.A(27051))
                {
                    if ((int)MessageBox.Show(VPK.PixelEnergyProfile_SyncronizeBarGraphWithCurveGraph, global::Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)AWK.A(27055), (MessageBoxIcon)AWK.A(27059), (MessageBoxDefaultButton)AWK.A(27063), messageBoxOptions) == AWK.A(27067))
                    {
                        this.curveGraphEditor.T(this.barGraphEditor);
                    }
                }

                // editMode changes only after any prompt has closed, so slider and preset code
                // keep the old mode while the message box is open; ShowEditMode then switches
                // buttons and tab.
                this.editMode = mode;
                this.ShowEditMode(mode);
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, mode, messageBoxOptions, energyProfileEditMode);
                throw;
            }
        }

        //handler to validate exclusion of gray levels user has entered
        private void NonMarkingLevelsTextBox_TextChanged(object sender, System.EventArgs e)
        {
            int[] array = null;
            try
            {
                // The error is cleared first so a valid entry removes an icon left by an earlier
                // invalid one; the parsed array is not kept, and ApplyChanges and
                // PreviewButtonItem_Click parse the text again.
                this.errorProvider.Clear();
                if (!PixelEnergyProfileEditingHelper.TryParseNonSelectedRegions(this.nonMarkingLevelsTextBox.Text, out array))
                {
                    this.errorProvider.SetError(this.nonMarkingLevelsTextBox, VPK.PixelEnergyProfile_InvalidRangeSpecifications);
                }
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, sender, e, array);
                throw;
            }
        }

        //handler to notify that content of a cell has changed
        private void CurveTableGrid_CellContentClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            try
            {
                // In table view the curve table button is checked, so ActiveEditor resolves to
                // curveGraphEditor and receives the cell event through P.
                this.ActiveEditor.P(e);
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, sender, e);
                throw;
            }
        }

        //handler to show user message that value he is trying to enter is invalid
        private void CurveTableGrid_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
            float num = 0f;
            System.Windows.Forms.MessageBoxOptions messageBoxOptions = default(System.Windows.Forms.MessageBoxOptions);
            object obj = null;
            try
            {
                // Recovery covers one column chosen by an AWK value; errors in other columns get
                // no handling here. The text saved by CellValidating is parsed again with
                // float.TryParse under the current culture, and a number that parses is written
                // straight into the current cell in place of the text the grid could not convert.
                if (e.ColumnIndex == AWK.A(27071))
                {
                    num = AWK.aex(27075);
                    if (float.TryParse(this.editedCellText, out num))
                    {
                        this.curveTableGrid.CurrentCell.Value = num;
                        return;
                    }
                    messageBoxOptions = (System.Windows.Forms.MessageBoxOptions)(System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? AWK.A(27083) : AWK.A(27079));
                    DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(VPK.PixelEnergyProfile_InvalidData, global::Ixtador.Framework.ApplicationInformation.ApplicationName, (MessageBoxButtons)AWK.A(27087), (MessageBoxIcon)AWK.A(27091), (MessageBoxDefaultButton)AWK.A(27095), messageBoxOptions);
                    // After the warning, the editor's Q supplies a value for the cell; when it is
                    // not null and the column matches a second AWK value, it is written back with
                    // curveGraphEditor.R assigned before and after the write. The cast requires Q
                    // to return a boxed float.
                    obj = this.ActiveEditor.Q(e.RowIndex, e.ColumnIndex);
                    if (obj != null && e.ColumnIndex == AWK.A(27099))
                    {
                        this.curveGraphEditor.R = (AWK.A(27103) != 0);
                        this.curveTableGrid.CurrentCell.Value = ((float)obj);
                        this.curveGraphEditor.R = (AWK.A(27107) != 0);
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                ZWK.F(exc, this, sender, e, num, messageBoxOptions, obj);
                throw;
            }
        }

        //handler if user has changed value
        private void CurveTableGrid_CellValidating(object sender, System.Windows.Forms.DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                // Only records the formatted text and does not set Cancel, so the edit still
                // reaches the grid's own conversion, and on failure DataError can reparse the
                // saved text.
                this.editedCellText = e.FormattedValue.ToString();
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, sender, e);
                throw;
            }
        }

        //handler for apply linear incremental gray level relationship to user
        private void LinearIncreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // ApplyLinearIncreasing does the work and branches on editMode.
                this.ApplyLinearIncreasing();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //function to apply linear decremental gray level relationship to user
        private void LinearDecreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                // ApplyLinearDecreasing builds the reversed profile or the decreasing curve
                // points, depending on editMode.
                this.ApplyLinearDecreasing();
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        //quadratic increasing
        private void QuadraticIncreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Each curve preset is a fixed set of control points whose coordinates come from
                // AWK lookups; ApplyCurvePoints sends them to the active editor and refreshes the
                // controls.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27111), AWK.aex(27115)));
                list.Add(new IxtadorPoint(AWK.aex(27119), AWK.aex(27123)));
                list.Add(new IxtadorPoint(AWK.aex(27127), AWK.aex(27131)));
                list.Add(new IxtadorPoint(AWK.aex(27135), AWK.aex(27139)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, sender, e, list);
                throw;
            }
        }

        //quadratic decreasing
        private void QuadraticDecreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Four fixed points again, passed through ApplyCurvePoints in the same way.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27143), AWK.aex(27147)));
                list.Add(new IxtadorPoint(AWK.aex(27151), AWK.aex(27155)));
                list.Add(new IxtadorPoint(AWK.aex(27159), AWK.aex(27163)));
                list.Add(new IxtadorPoint(AWK.aex(27167), AWK.aex(27171)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //cubic increasing
        private void CubicIncreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Same four-point construction for the cubic increasing preset.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27175), AWK.aex(27179)));
                list.Add(new IxtadorPoint(AWK.aex(27183), AWK.aex(27187)));
                list.Add(new IxtadorPoint(AWK.aex(27191), AWK.aex(27195)));
                list.Add(new IxtadorPoint(AWK.aex(27199), AWK.aex(27203)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //cubic decreasing
        private void CubicDecreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Same four-point construction for the cubic decreasing preset.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27207), AWK.aex(27211)));
                list.Add(new IxtadorPoint(AWK.aex(27215), AWK.aex(27219)));
                list.Add(new IxtadorPoint(AWK.aex(27223), AWK.aex(27227)));
                list.Add(new IxtadorPoint(AWK.aex(27231), AWK.aex(27235)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //inverse quadratic increasing
        private void InverseQuadraticIncreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Same four-point construction as the other quadratic presets.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27239), AWK.aex(27243)));
                list.Add(new IxtadorPoint(AWK.aex(27247), AWK.aex(27251)));
                list.Add(new IxtadorPoint(AWK.aex(27255), AWK.aex(27259)));
                list.Add(new IxtadorPoint(AWK.aex(27263), AWK.aex(27267)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //inverse quadratic decreasing
        private void InverseQuadraticDecreasingButtonItem_Click(object sender, EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Four fixed points handed to ApplyCurvePoints like the preset above.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27271), AWK.aex(27275)));
                list.Add(new IxtadorPoint(AWK.aex(27279), AWK.aex(27283)));
                list.Add(new IxtadorPoint(AWK.aex(27287), AWK.aex(27291)));
                list.Add(new IxtadorPoint(AWK.aex(27295), AWK.aex(27299)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //inverse cubic increasing
        private void InverseCubicIncreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // The inverse cubic presets use seven points instead of four; ApplyCurvePoints
                // accepts lists of any length.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27303), AWK.aex(27307)));
                list.Add(new IxtadorPoint(AWK.aex(27311), AWK.aex(27315)));
                list.Add(new IxtadorPoint(AWK.aex(27319), AWK.aex(27323)));
                list.Add(new IxtadorPoint(AWK.aex(27327), AWK.aex(27331)));
                list.Add(new IxtadorPoint(AWK.aex(27335), AWK.aex(27339)));
                list.Add(new IxtadorPoint(AWK.aex(27343), AWK.aex(27347)));
                list.Add(new IxtadorPoint(AWK.aex(27351), AWK.aex(27355)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //inverse cubic decreasing
        private void InverseCubicDecreasingButtonItem_Click(object sender, System.EventArgs e)
        {
            List<IxtadorPoint> list = null;
            try
            {
                // Seven fixed points, as in the increasing inverse cubic preset.
                list = new List<IxtadorPoint>();
                list.Add(new IxtadorPoint(AWK.aex(27359), AWK.aex(27363)));
                list.Add(new IxtadorPoint(AWK.aex(27367), AWK.aex(27371)));
                list.Add(new IxtadorPoint(AWK.aex(27375), AWK.aex(27379)));
                list.Add(new IxtadorPoint(AWK.aex(27383), AWK.aex(27387)));
                list.Add(new IxtadorPoint(AWK.aex(27391), AWK.aex(27395)));
                list.Add(new IxtadorPoint(AWK.aex(27399), AWK.aex(27403)));
                list.Add(new IxtadorPoint(AWK.aex(27407), AWK.aex(27411)));
                this.ApplyCurvePoints(list);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, sender, e, list);
                throw;
            }
        }

        //smooth step function
        private void SmoothStepButtonItem_Click(object sender, System.EventArgs e)
        {
            float[] array = null;
            List<IxtadorPoint> list = null;
            try
            {
                // In the edit mode matched by the AWK value the profile is rebuilt from a
                // per-level energy array; otherwise ten points go to the active editor's S and the
                // controls are refreshed from that editor's own profile, unlike ApplyCurvePoints,
                // which refreshes from a separately built profile.
                if ((int)this.editMode == AWK.A(27415))
                {
                    array = this.CreateSmoothStepValues();
                    this.ApplyEnergyValues(array);
                }
                else
                {
                    list = new List<IxtadorPoint>();
                    list.Add(new IxtadorPoint(AWK.aex(27419), AWK.aex(27423)));
                    list.Add(new IxtadorPoint(AWK.aex(27427), AWK.aex(27431)));
                    list.Add(new IxtadorPoint(AWK.aex(27435), AWK.aex(27439)));
                    list.Add(new IxtadorPoint(AWK.aex(27443), AWK.aex(27447)));
                    list.Add(new IxtadorPoint(AWK.aex(27451), AWK.aex(27455)));
                    list.Add(new IxtadorPoint(AWK.aex(27459), AWK.aex(27463)));
                    list.Add(new IxtadorPoint(AWK.aex(27467), AWK.aex(27471)));
                    list.Add(new IxtadorPoint(AWK.aex(27475), AWK.aex(27479)));
                    list.Add(new IxtadorPoint(AWK.aex(27483), AWK.aex(27487)));
                    list.Add(new IxtadorPoint(AWK.aex(27491), AWK.aex(27495)));
                    this.ActiveEditor.S(list);
                    this.UpdateControls(this.ActiveEditor.A);
                }
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, sender, e, array, list);
                throw;
            }
        }

        //step function
        private void StepButtonItem_Click(object sender, System.EventArgs e)
        {
            float[] array = null;
            List<IxtadorPoint> list = null;
            try
            {
                // Same two paths as the smooth step preset, with CreateStepValues for the array
                // and its own ten curve points.
                if ((int)this.editMode == AWK.A(27499))
                {
                    array = this.CreateStepValues();
                    this.ApplyEnergyValues(array);
                }
                else
                {
                    list = new List<IxtadorPoint>();
                    list.Add(new IxtadorPoint(AWK.aex(27503), AWK.aex(27507)));
                    list.Add(new IxtadorPoint(AWK.aex(27511), AWK.aex(27515)));
                    list.Add(new IxtadorPoint(AWK.aex(27519), AWK.aex(27523)));
                    list.Add(new IxtadorPoint(AWK.aex(27527), AWK.aex(27531)));
                    list.Add(new IxtadorPoint(AWK.aex(27535), AWK.aex(27539)));
                    list.Add(new IxtadorPoint(AWK.aex(27543), AWK.aex(27547)));
                    list.Add(new IxtadorPoint(AWK.aex(27551), AWK.aex(27555)));
                    list.Add(new IxtadorPoint(AWK.aex(27559), AWK.aex(27563)));
                    list.Add(new IxtadorPoint(AWK.aex(27567), AWK.aex(27571)));
                    list.Add(new IxtadorPoint(AWK.aex(27575), AWK.aex(27579)));
                    this.ActiveEditor.S(list);
                    this.UpdateControls(this.ActiveEditor.A);
                }
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, sender, e, array, list);
                throw;
            }
        }
        //function to show UI after applying relationship
        private void ApplyCurvePoints(List<IxtadorPoint> points)
        {
            ImageEnergyProfile profile = null;
            try
            {
                // A separate editor is built from the points only to supply the profile passed to
                // UpdateControls; the active editor receives the same points through S.
                // UpdateControls copies that profile's description and range text into the text
                // boxes in place of the current entries.
                profile = OVK.A(this.editMode, this.nonMarkingLevels, (IList<IxtadorPoint>)points, this.showPercent).A;
                this.ActiveEditor.S(points);
                this.UpdateControls(profile);
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, points, profile);
                throw;
            }
        }

        private void ApplyLinearIncreasing()
        {
            QVK aVK = null;
            BarGraphEnergyProfile A2 = null;
            float[] array = null;
            int num = 0;
            GrayLevelValue gLVK = null;
            List<IxtadorPoint> list = null;
            try
            {
                // aVK is a new editor for the current mode; in the matching mode its profile is
                // cast to BarGraphEnergyProfile, and the cast throws if OVK.A returned another
                // profile type.
                aVK = OVK.A(this.editMode, this.nonMarkingLevels, this.showPercent);
                if ((int)this.editMode == AWK.A(27583))
                {
                    A2 = (BarGraphEnergyProfile)aVK.A;
                    A2.EnergyProfile.Clear();
                    array = PixelEnergyProfileEditingHelper.GetLinearIncrementalEnergyProfile();
                    // IntensityValue is the loop index and EnergyValue the array entry at that
                    // index, so intensity and array position stay paired.
                    for (num = AWK.A(27587); num < array.Length; num += AWK.A(27595))
                    {
                        gLVK = new GrayLevelValue();
                        gLVK.IntensityValue = num;
                        gLVK.EnergyValue = array[num];
                        gLVK.OverlapEnabled = (AWK.A(27591) != 0);
                        A2.EnergyProfile.Add(gLVK);
                    }
                    // When the list is longer than an AWK threshold, two entries at AWK indices
                    // get OverlapEnabled overwritten after the loop; the count check keeps those
                    // indices inside the list.
                    if (A2.EnergyProfile.Count > AWK.A(27599))
                    {
                        A2.EnergyProfile[AWK.A(27603)].OverlapEnabled = (AWK.A(27607) != 0);
                        A2.EnergyProfile[AWK.A(27611)].OverlapEnabled = (AWK.A(27615) != 0);
                    }
                    // The filled profile goes to the active editor through J; UpdateControls below
                    // then shows the new editor's profile.
                    this.ActiveEditor.J(A2);
                }
                else
                {
                    list = new List<IxtadorPoint>();
                    list.Add(new IxtadorPoint(AWK.aex(27619), AWK.aex(27623)));
                    list.Add(new IxtadorPoint(AWK.aex(27627), AWK.aex(27631)));
                    list.Add(new IxtadorPoint(AWK.aex(27635), AWK.aex(27639)));
                    list.Add(new IxtadorPoint(AWK.aex(27643), AWK.aex(27647)));
                    // In other modes a four-point line goes to the active editor's S instead, and
                    // the new editor only supplies the profile for UpdateControls.
                    this.ActiveEditor.S(list);
                }
                this.UpdateControls(aVK.A);
            }
            catch (Exception ex)
            {
                ZWK.D(ex, this, aVK, A2, array, num, gLVK, list);
                throw;
            }
        }

        private void ApplyLinearDecreasing()
        {
            ImageEnergyProfile profile = null;
            BarGraphEnergyProfile barGraphEnergyProfile = null;
            float[] array = null;
            int num = 0;
            GrayLevelValue gLVK = null;
            List<IxtadorPoint> list = null;
            try
            {
                // Only the new editor's profile is kept here, not the editor; the same object is
                // filled in the bar branch and passed to UpdateControls.
                profile = OVK.A(this.editMode, this.nonMarkingLevels, this.showPercent).A;
                if ((int)this.editMode == AWK.A(27651))
                {
                    barGraphEnergyProfile = (BarGraphEnergyProfile)profile;
                    barGraphEnergyProfile.EnergyProfile.Clear();
                    // The increasing array is reused; the decreasing shape comes from reading it
                    // from the far end, as the index below does.
                    array = PixelEnergyProfileEditingHelper.GetLinearIncrementalEnergyProfile();
                    for (num = AWK.A(27655); num < array.Length; num += AWK.A(27667))
                    {
                        gLVK = new GrayLevelValue();
                        gLVK.IntensityValue = num;
                        //linear decremental profile values should be reversed
                        gLVK.EnergyValue = array[array.Length - num - AWK.A(27659)];
                        gLVK.OverlapEnabled = (AWK.A(27663) != 0);
                        barGraphEnergyProfile.EnergyProfile.Add(gLVK);
                    }
                    // Same guarded override of two OverlapEnabled flags as in the increasing
                    // version.
                    if (barGraphEnergyProfile.EnergyProfile.Count > AWK.A(27671))
                    {
                        barGraphEnergyProfile.EnergyProfile[AWK.A(27675)].OverlapEnabled = (AWK.A(27679) != 0);
                        barGraphEnergyProfile.EnergyProfile[AWK.A(27683)].OverlapEnabled = (AWK.A(27687) != 0);
                    }
                    // Hands the reversed profile to the active editor before UpdateControls
                    // refreshes the text boxes and view.
                    this.ActiveEditor.J(barGraphEnergyProfile);
                }
                else
                {
                    list = new List<IxtadorPoint>();
                    list.Add(new IxtadorPoint(AWK.aex(27691), AWK.aex(27695)));
                    list.Add(new IxtadorPoint(AWK.aex(27699), AWK.aex(27703)));
                    list.Add(new IxtadorPoint(AWK.aex(27707), AWK.aex(27711)));
                    list.Add(new IxtadorPoint(AWK.aex(27715), AWK.aex(27719)));
                    this.ActiveEditor.S(list);
                }
                this.UpdateControls(profile);
            }
            catch (Exception ex)
            {
                ZWK.D(ex, this, profile, barGraphEnergyProfile, array, num, gLVK, list);
                throw;
            }
        }

        //function to load gray level energy values to graph
        private void ApplyEnergyValues(float[] values)
        {
            QVK aVK = null;
            BarGraphEnergyProfile barGraphEnergyProfile = null;
            int num = 0;
            GrayLevelValue gLVK = null;
            try
            {
                // The values array is indexed directly by intensity, so its length sets how many
                // GrayLevelValue entries the bar profile gets; outside the matching mode the array
                // is not read and only UpdateControls runs with the new editor's profile.
                aVK = OVK.A(this.editMode, this.nonMarkingLevels, this.showPercent);
                if ((int)this.editMode == AWK.A(27723))
                {
                    barGraphEnergyProfile = (BarGraphEnergyProfile)aVK.A;
                    barGraphEnergyProfile.EnergyProfile.Clear();
                    for (num = AWK.A(27727); num < values.Length; num += AWK.A(27735))
                    {
                        gLVK = new GrayLevelValue();
                        gLVK.IntensityValue = num;
                        gLVK.EnergyValue = values[num];
                        gLVK.OverlapEnabled = (AWK.A(27731) != 0);
                        barGraphEnergyProfile.EnergyProfile.Add(gLVK);
                    }
                    if (barGraphEnergyProfile.EnergyProfile.Count > AWK.A(27739))
                    {
                        barGraphEnergyProfile.EnergyProfile[AWK.A(27743)].OverlapEnabled = (AWK.A(27747) != 0);
                        barGraphEnergyProfile.EnergyProfile[AWK.A(27751)].OverlapEnabled = (AWK.A(27755) != 0);
                    }
                    this.ActiveEditor.J(barGraphEnergyProfile);
                }
                this.UpdateControls(aVK.A);
            }
            catch (Exception ex)
            {
                ZWK.F(ex, this, values, aVK, barGraphEnergyProfile, num, gLVK);
                throw;
            }
        }

        private float[] CreateSmoothStepValues()
        {
            float[] array = null;
            int i = 0;
            try
            {
                // Entries outside the filled range keep the float default of zero from array
                // creation; this loop's bound is inclusive, unlike CreateStepValues, so the last
                // index it names is filled too and must be below the array length.
                array = new float[AWK.A(27759)];
                for (i = AWK.A(27763); i <= AWK.A(27775); i += AWK.A(27771))
                {
                    array[i] = AWK.aex(27767);
                }
                return array;
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, array, i);
                throw;
            }
        }

        private float[] CreateStepValues()
        {
            float[] array = null;
            int i = 0;
            try
            {
                // Same construction with an exclusive bound: each filled entry takes one constant
                // energy value and the rest stay zero.
                array = new float[AWK.A(27779)];
                for (i = AWK.A(27783); i < AWK.A(27795); i += AWK.A(27791))
                {
                    array[i] = AWK.aex(27787);
                }
                return array;
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, array, i);
                throw;
            }
        }

        //function to paint overview with grid, columns and slider
        private void OverviewPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics graphics = null;
            float[] energyValues = null;
            int lineCount = 0;
            int line = 0;
            int column = 0;
            try
            {
                if (!this.DesignMode)
                {
                    // Scaling by the box width and the negative height makes one drawing unit span
                    // the whole box and flips Y so larger values rise; the translation that
                    // follows is applied in those scaled units and sets where the origin lands.
                    // Pen widths are scaled by this transform as well.
                    graphics = e.Graphics;
                    graphics.ScaleTransform((float)this.overviewPictureBox.Width, (float)(-this.overviewPictureBox.Height));
                    graphics.TranslateTransform(AWK.aex(27799), AWK.aex(27803));
                    // The values come from the profile of the checked mode button, so the overview
                    // shows bar or curve data according to the buttons, not editMode.
                    energyValues = this.EnergyProfile.GetEnergyValues();
                    graphics.DrawRectangle(this.gridPen, AWK.A(27807), AWK.A(27811), AWK.A(27815), AWK.A(27819));
                    lineCount = AWK.A(27823);
                    // Horizontal grid lines at line divided by a constant, clamped from below by
                    // LimitToMinimum.
                    for (line = AWK.A(27827); line < lineCount; line += AWK.A(27847))
                    {
                        graphics.DrawLine(this.gridPen, AWK.aex(27831), EnergyProfileEditorControl.LimitToMinimum(line / AWK.aex(27835)), EnergyProfileEditorControl.LimitToMaximum(AWK.aex(27839)), EnergyProfileEditorControl.LimitToMinimum(line / AWK.aex(27843)));
                    }
                    column = AWK.A(27851);
                    // Each energy value becomes a vertical line at column divided by a constant,
                    // clamped by LimitToMaximum, from a clamped baseline up to the value itself.
                    for (; column < energyValues.Length; column += AWK.A(27879))
                    {
                        // Pen choice follows the nonMarkingLevels array passed to LoadProfile, not
                        // the current text in nonMarkingLevelsTextBox.
                        if (PixelEnergyProfileEditingHelper.ContainsValue(this.nonMarkingLevels, column))
                        {
                            graphics.DrawLine(this.nonMarkingColumnPen, EnergyProfileEditorControl.LimitToMaximum(column / AWK.aex(27855)), EnergyProfileEditorControl.LimitToMinimum(AWK.aex(27859)), EnergyProfileEditorControl.LimitToMaximum(column / AWK.aex(27863)), EnergyProfileEditorControl.LimitToMinimum(energyValues[column]));
                        }
                        else
                        {
                            graphics.DrawLine(this.markingColumnPen, EnergyProfileEditorControl.LimitToMaximum(column / AWK.aex(27867)), EnergyProfileEditorControl.LimitToMinimum(AWK.aex(27871)), EnergyProfileEditorControl.LimitToMaximum(column / AWK.aex(27875)), EnergyProfileEditorControl.LimitToMinimum(energyValues[column]));
                        }
                    }
                    // The slider is drawn only in the edit mode matched by the AWK value, the same
                    // mode the mouse handlers check before letting it move.
                    if ((int)this.editMode == AWK.A(27883))
                    {
                        this.DrawSlider(graphics, this.sliderPosition);
                    }
                }
            }
            catch (Exception exc)
            {
                ZWK.G(exc, this, sender, e, graphics, energyValues, lineCount, line, column);
                throw;
            }
        }

        //mouse move event for slider
        private void OverviewPictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // With no button pressed and the slider mode active, only the cursor changes and
                // the handler returns; the hit test uses the same GetSliderBounds rectangle that
                // DrawSlider paints.
                if (e.Button == System.Windows.Forms.MouseButtons.None)
                {
                    if ((int)this.editMode == AWK.A(27887))
                    {
                        if (this.IsInSlider(this.GetSliderBounds(this.sliderPosition), new System.Drawing.PointF((float)e.X, (float)e.Y)))
                        {
                            this.overviewPictureBox.Cursor = this.sliderCursor;
                        }
                        else
                        {
                            this.overviewPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
                        }
                        return;
                    }
                }
                // During a drag the raw pixel point becomes sliderPosition, the overview repaints
                // and the curve graph scrolls to match. ScrollToSlider assigns suppressScrollSync
                // itself, so the flag's value after this step comes from the assignment after the
                // call.
                if ((int)e.Button == AWK.A(27891) && this.isDraggingSlider)
                {
                    this.suppressScrollSync = (AWK.A(27895) != 0);
                    this.sliderPosition = new System.Drawing.PointF((float)e.X, (float)e.Y);
                    this.overviewPictureBox.Invalidate();
                    this.ScrollToSlider(this.sliderPosition.X);
                    this.suppressScrollSync = (AWK.A(27899) != 0);
                }
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, sender, e);
                throw;
            }
        }

        private void OverviewPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // A drag starts only when all three hold: the slider mode, the expected button,
                // and a press inside the slider's horizontal span; a press elsewhere leaves
                // isDraggingSlider and the cursor as they were.
                if ((int)this.editMode == AWK.A(27903) && (int)e.Button == AWK.A(27907) && this.IsInSlider(this.GetSliderBounds(this.sliderPosition), new System.Drawing.PointF((float)e.X, (float)e.Y)))
                {
                    this.overviewPictureBox.Cursor = this.sliderDragCursor;
                    this.sliderPosition = new System.Drawing.PointF((float)e.X, (float)e.Y);
                    this.isDraggingSlider = (AWK.A(27911) != 0);
                }
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        private void OverviewPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Runs on every release, in any mode, restoring the default cursor and reassigning
                // isDraggingSlider, which CurveGraphScrollPanel_Paint checks before syncing the
                // slider from the scroll offset.
                this.overviewPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
                this.isDraggingSlider = (AWK.A(27915) != 0);
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Clamps from above: a value greater than the AWK threshold is replaced by a second AWK
        /// value; everything else passes through unchanged, NaN included, since comparisons with
        /// NaN are false.
        /// </summary>
        private static float LimitToMaximum(float value)
        {
            try
            {
                if (value > AWK.aex(27919))
                {
                    return AWK.aex(27923);
                }
                return value;
            }
            catch (Exception ex)
            {
                ZWK.A(ex, value);
                throw;
            }
        }

        /// <summary>
        /// Clamps from below in the same way; NaN passes through unchanged.
        /// </summary>
        private static float LimitToMinimum(float value)
        {
            try
            {
                if (value < AWK.aex(27927))
                {
                    return AWK.aex(27931);
                }
                return value;
            }
            catch (Exception ex)
            {
                ZWK.A(ex, value);
                throw;
            }
        }

        /// <summary>
        /// Maps the slider's pixel X in the overview to a horizontal scroll offset for the curve
        /// graph. num is how far the picture box can scroll inside its panel and num2 the fraction
        /// of the overview width at x; near either edge num2 is pinned to an AWK value, otherwise a
        /// correction is subtracted. With a 1000-pixel picture box in a 400-pixel panel and x at a
        /// quarter of the overview, num is 600 and, before correction, the offset is 150.
        /// </summary>
        private void ScrollToSlider(float x)
        {
            int num = 0;
            float num2 = 0f;
            int num4 = 0;
            float num3 = 0f;
            try
            {
                this.suppressScrollSync = (AWK.A(27935) != 0);
                num = this.curveGraphPictureBox.Width - this.curveGraphScrollPanel.Width;
                num2 = x / (float)this.overviewPictureBox.Width;
                // The edge tests compare num2 with sliderWidth-based limits, in the same
                // width-fraction units GetSliderBounds uses.
                if (num2 < this.sliderWidth / AWK.aex(27939))
                {
                    num2 = AWK.aex(27943);
                }
                else if (num2 > AWK.aex(27947) - this.sliderWidth / AWK.aex(27951))
                {
                    num2 = AWK.aex(27955);
                }
                else
                {
                    num2 = x / (float)this.overviewPictureBox.Width;
                    // num3 is computed from num2 and sliderWidth and subtracted before scaling;
                    // num2 is recomputed from x first, so the edge assignments above do not feed
                    // into it.
                    num3 = (AWK.aex(27959) - num2 - this.sliderWidth / AWK.aex(27963)) * (this.sliderWidth / AWK.aex(27967)) / (AWK.aex(27971) - this.sliderWidth / AWK.aex(27975));
                    num2 -= num3;
                }
                // The fraction times the scrollable width, truncated to whole pixels by the int
                // cast.
                num4 = (int)(num2 * num);
                // AutoScrollPosition is assigned a positive offset but reads back negative in
                // Windows Forms, which GetSliderPositionFromScroll undoes with its leading minus
                // sign.
                this.curveGraphScrollPanel.AutoScrollPosition = new System.Drawing.Point(num4, AWK.A(27979));
                this.suppressScrollSync = (AWK.A(27983) != 0);
            }
            catch (Exception exc)
            {
                ZWK.F(exc, this, x, num, num2, num4, num3);
                throw;
            }
        }

        /// <summary>
        /// Fills and then outlines the rectangle from GetSliderBounds; its caller,
        /// OverviewPictureBox_Paint, draws under the scaled transform, so the rectangle is in
        /// fractions of the overview width.
        /// </summary>
        private void DrawSlider(System.Drawing.Graphics graphics, System.Drawing.PointF position)
        {
            System.Drawing.RectangleF rectangleF = default(System.Drawing.RectangleF);
            try
            {
                rectangleF = this.GetSliderBounds(position);
                graphics.FillRectangle(this.sliderBrush, rectangleF);
                graphics.DrawRectangle(this.sliderPen, rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, graphics, position, rectangleF);
                throw;
            }
        }

        /// <summary>
        /// Converts the pixel X into a fraction of the overview width and returns a rectangle
        /// sliderWidth wide in those units: pinned at the left edge when the fraction is small,
        /// pinned against the right edge when it is large, otherwise offset from the fraction by
        /// part of sliderWidth. With a 200-pixel overview and X at 100, the fraction is 0.5. Y is
        /// not read; the vertical extent comes from AWK values.
        /// </summary>
        private System.Drawing.RectangleF GetSliderBounds(System.Drawing.PointF position)
        {
            float num = 0f;
            try
            {
                num = position.X / (float)this.overviewPictureBox.Width;
                if (num < this.sliderWidth / AWK.aex(27987))
                {
                    return new System.Drawing.RectangleF(AWK.aex(27991), AWK.aex(27995), this.sliderWidth, AWK.aex(27999));
                }
                if (num > AWK.aex(28003) - this.sliderWidth / AWK.aex(28007))
                {
                    return new System.Drawing.RectangleF(AWK.aex(28011) - this.sliderWidth, AWK.aex(28015), this.sliderWidth, AWK.aex(28019));
                }
                return new System.Drawing.RectangleF(num - this.sliderWidth / AWK.aex(28023), AWK.aex(28027), this.sliderWidth, AWK.aex(28031));
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, position, num);
                throw;
            }
        }

        /// <summary>
        /// Only X is tested: the point becomes the same width fraction GetSliderBounds uses and is
        /// checked against the rectangle's left and right edges, inclusive at both ends; the result
        /// is one of two AWK lookups.
        /// </summary>
        private bool IsInSlider(System.Drawing.RectangleF bounds, System.Drawing.PointF point)
        {
            float num = 0f;
            try
            {
                num = point.X / (float)this.overviewPictureBox.Width;
                if (num >= bounds.X && num <= bounds.X + bounds.Width)
                {
                    return AWK.A(28035) != 0;
                }
                return AWK.A(28039) != 0;
            }
            catch (Exception exc)
            {
                ZWK.E(exc, this, bounds, point, num);
                throw;
            }
        }

        /// <summary>
        /// Maps back without ScrollToSlider's edge correction: the negated AutoScrollPosition.X is
        /// divided by the scrollable width and scaled to the overview width. With
        /// AutoScrollPosition.X of -150, a scrollable width of 600 and a 200-pixel overview, the
        /// slider X is 50.
        /// </summary>
        private float GetSliderPositionFromScroll()
        {
            int num = 0;
            System.Drawing.Point point = default(System.Drawing.Point);
            try
            {
                num = this.curveGraphPictureBox.Width - this.curveGraphScrollPanel.Width;
                point = this.curveGraphScrollPanel.AutoScrollPosition;
                return -(float)point.X / (float)num * (float)this.overviewPictureBox.Width;
            }
            catch (Exception exc)
            {
                ZWK.B(exc, this, num, point);
                throw;
            }
        }

        //invoked when the curve graph panel is painted, keeps the slider in line with the scroll position
        private void CurveGraphScrollPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                // The slider follows the scroll only when the control is not moving the scroll
                // itself and no drag is under way; otherwise recomputing it here would replace the
                // position the drag code has just set. The Y coordinate comes from an AWK value
                // and is not read by GetSliderBounds.
                if (!this.suppressScrollSync && !this.isDraggingSlider)
                {
                    this.sliderPosition = new PointF(this.GetSliderPositionFromScroll(), AWK.aex(28043));
                    this.overviewPictureBox.Invalidate();
                }
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, sender, e);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// On the disposing path releases the designer container and the pens, brush and cursors
        /// this control created; the base Dispose runs in both cases.
        /// </summary>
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
                    if (this.nonMarkingColumnPen != null)
                    {
                        this.nonMarkingColumnPen.Dispose();
                    }
                    if (this.sliderBrush != null)
                    {
                        this.sliderBrush.Dispose();
                    }
                    if (this.sliderPen != null)
                    {
                        this.sliderPen.Dispose();
                    }
                    if (this.sliderDragCursor != (System.Windows.Forms.Cursor)null)
                    {
                        this.sliderDragCursor.Dispose();
                    }
                    if (this.markingColumnPen != null)
                    {
                        this.markingColumnPen.Dispose();
                    }
                    if (this.sliderCursor != (System.Windows.Forms.Cursor)null)
                    {
                        this.sliderCursor.Dispose();
                    }
                    if (this.gridPen != null)
                    {
                        this.gridPen.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                ZWK.D(ex, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Designer layout: creates the controls declared above, suspends layout and begins
        /// initialization on the containers, applies names and localized resources through
        /// ComponentResourceManager, nests curveGraphPictureBox inside curveGraphScrollPanel and
        /// the graph panels inside the tab pages, and subscribes this file's handlers to paint,
        /// mouse, click, grid, check box and text events. EndInit and ResumeLayout close the batch
        /// at the end; the error provider and tab items are created with the components container
        /// that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = null;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = null;
            try
            {
                this.components = new System.ComponentModel.Container();
                componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(EnergyProfileEditorControl));
                dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
                this.barGraphAxisPictureBox = new System.Windows.Forms.PictureBox();
                this.barGraphPictureBox = new System.Windows.Forms.PictureBox();
                this.ribbonBar = new DevComponents.DotNetBar.RibbonBar();
                this.importContainer = new DevComponents.DotNetBar.ItemContainer();
                this.importButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.previewContainer = new DevComponents.DotNetBar.ItemContainer();
                this.previewButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.presetContainer = new DevComponents.DotNetBar.ItemContainer();
                this.presetButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.presetGallery = new DevComponents.DotNetBar.GalleryContainer();
                this.linearIncreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.linearDecreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.quadraticIncreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.quadraticDecreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.cubicIncreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.cubicDecreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.inverseQuadraticIncreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.inverseQuadraticDecreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.inverseCubicIncreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.inverseCubicDecreasingButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.smoothStepButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.stepButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.barGraphGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.mainPanel = new DevComponents.DotNetBar.PanelEx();
                this.positionLabel = new DevComponents.DotNetBar.LabelX();
                this.nonMarkingLevelsTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.nonMarkingLevelsLabel = new DevComponents.DotNetBar.LabelX();
                this.curveTableButton = new DevComponents.DotNetBar.ButtonX();
                this.curveGraphButton = new DevComponents.DotNetBar.ButtonX();
                this.barGraphButton = new DevComponents.DotNetBar.ButtonX();
                this.tabHostPanel = new DevComponents.DotNetBar.PanelEx();
                this.editorTabControl = new DevComponents.DotNetBar.TabControl();
                this.barGraphTabPanel = new DevComponents.DotNetBar.TabControlPanel();
                this.barGraphPanel = new DevComponents.DotNetBar.PanelEx();
                this.barGraphTab = new DevComponents.DotNetBar.TabItem(this.components);
                this.curveTableTabPanel = new DevComponents.DotNetBar.TabControlPanel();
                this.curveTablePanel = new DevComponents.DotNetBar.PanelEx();
                this.curveTableGridPanel = new DevComponents.DotNetBar.PanelEx();
                this.curveTableGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
                this.percentPanel = new System.Windows.Forms.Panel();
                this.percentCheckBox = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.curveTableTab = new DevComponents.DotNetBar.TabItem(this.components);
                this.curveGraphTabPanel = new DevComponents.DotNetBar.TabControlPanel();
                this.curveGraphPanel = new DevComponents.DotNetBar.PanelEx();
                this.curveGraphLabel = new DevComponents.DotNetBar.LabelX();
                this.curveGraphGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.curveGraphTitleLabel = new DevComponents.DotNetBar.LabelX();
                this.curveGraphScrollPanel = new DevComponents.DotNetBar.PanelEx();
                this.curveGraphPictureBox = new System.Windows.Forms.PictureBox();
                this.curveGraphAxisPictureBox = new System.Windows.Forms.PictureBox();
                this.curveGraphTab = new DevComponents.DotNetBar.TabItem(this.components);
                this.profileGroupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.descriptionTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.descriptionLabel = new DevComponents.DotNetBar.LabelX();
                this.separatorPanel = new DevComponents.DotNetBar.PanelEx();
                this.overviewPanel = new System.Windows.Forms.Panel();
                this.overviewPictureBox = new System.Windows.Forms.PictureBox();
                this.overviewLabel = new DevComponents.DotNetBar.LabelX();
                this.shapeButtonItem = new DevComponents.DotNetBar.ButtonItem();
                this.shapeGallery = new DevComponents.DotNetBar.GalleryContainer();
                this.shapeButtonItem1 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem2 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem3 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem4 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem5 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem6 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem7 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem8 = new DevComponents.DotNetBar.ButtonItem();
                this.shapeButtonItem9 = new DevComponents.DotNetBar.ButtonItem();
                this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this.superTooltip = new DevComponents.DotNetBar.SuperTooltip();
                ((System.ComponentModel.ISupportInitialize)this.barGraphAxisPictureBox).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.barGraphPictureBox).BeginInit();
                this.barGraphGroupPanel.SuspendLayout();
                this.mainPanel.SuspendLayout();
                this.tabHostPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.editorTabControl).BeginInit();
                this.editorTabControl.SuspendLayout();
                this.barGraphTabPanel.SuspendLayout();
                this.barGraphPanel.SuspendLayout();
                this.curveTableTabPanel.SuspendLayout();
                this.curveTablePanel.SuspendLayout();
                this.curveTableGridPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.curveTableGrid).BeginInit();
                this.percentPanel.SuspendLayout();
                this.curveGraphTabPanel.SuspendLayout();
                this.curveGraphPanel.SuspendLayout();
                this.curveGraphGroupPanel.SuspendLayout();
                this.curveGraphScrollPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.curveGraphPictureBox).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.curveGraphAxisPictureBox).BeginInit();
                this.profileGroupPanel.SuspendLayout();
                this.overviewPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)this.overviewPictureBox).BeginInit();
                ((System.ComponentModel.ISupportInitialize)this.errorProvider).BeginInit();
                base.SuspendLayout();
                this.barGraphAxisPictureBox.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(this.barGraphAxisPictureBox, ZVK.A(76814));
                this.barGraphAxisPictureBox.Name = ZVK.A(76814);
                this.barGraphAxisPictureBox.TabStop = (AWK.A(28047) != 0);
                this.barGraphPictureBox.BackColor = System.Drawing.Color.Transparent;
                componentResourceManager.ApplyResources(this.barGraphPictureBox, ZVK.A(76847));
                this.barGraphPictureBox.Name = ZVK.A(76847);
                this.barGraphPictureBox.TabStop = (AWK.A(28051) != 0);
                this.barGraphPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.BarGraphPictureBox_Paint);
                this.barGraphPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BarGraphPictureBox_MouseDown);
                this.barGraphPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BarGraphPictureBox_MouseMove);
                this.barGraphPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BarGraphPictureBox_MouseUp);
                this.ribbonBar.AutoOverflowEnabled = (AWK.A(28055) != 0);
                componentResourceManager.ApplyResources(this.ribbonBar, ZVK.A(76868));
                this.ribbonBar.Items.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.importContainer,
                    this.previewContainer,
                    this.presetContainer
                });
                this.ribbonBar.LicenseKey = ZVK.A(76889);
                this.ribbonBar.Name = ZVK.A(76868);
                this.ribbonBar.Style = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28075));
                this.ribbonBar.TitleVisible = (AWK.A(28079) != 0);
                this.importContainer.BeginGroup = (AWK.A(28083) != 0);
                this.importContainer.MinimumSize = new System.Drawing.Size(AWK.A(28087), AWK.A(28091));
                this.importContainer.Name = ZVK.A(76962);
                this.importContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.importButtonItem
                });
                this.importButtonItem.ImagePaddingHorizontal = AWK.A(28103);
                this.importButtonItem.Name = ZVK.A(76991);
                componentResourceManager.ApplyResources(this.importButtonItem, ZVK.A(76991));
                this.importButtonItem.Click += new System.EventHandler(this.ImportButtonItem_Click);
                this.previewContainer.BeginGroup = (AWK.A(28107) != 0);
                this.previewContainer.MinimumSize = new System.Drawing.Size(AWK.A(28111), AWK.A(28115));
                this.previewContainer.Name = ZVK.A(77020);
                this.previewContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.previewButtonItem
                });
                this.previewButtonItem.BeginGroup = (AWK.A(28127) != 0);
                this.previewButtonItem.ImagePaddingHorizontal = AWK.A(28131);
                this.previewButtonItem.Name = ZVK.A(77049);
                componentResourceManager.ApplyResources(this.previewButtonItem, ZVK.A(77049));
                this.previewButtonItem.Click += new System.EventHandler(this.PreviewButtonItem_Click);
                this.presetContainer.BeginGroup = (AWK.A(28135) != 0);
                this.presetContainer.MinimumSize = new System.Drawing.Size(AWK.A(28139), AWK.A(28143));
                this.presetContainer.Name = ZVK.A(77076);
                this.presetContainer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.presetButtonItem
                });
                this.presetButtonItem.AutoExpandOnClick = (AWK.A(28155) != 0);
                this.presetButtonItem.ImagePaddingHorizontal = AWK.A(28159);
                this.presetButtonItem.Name = ZVK.A(77105);
                this.presetButtonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.presetGallery
                });
                componentResourceManager.ApplyResources(this.presetButtonItem, ZVK.A(77105));
                this.presetGallery.DefaultSize = new System.Drawing.Size(AWK.A(28171), AWK.A(28175));
                this.presetGallery.EnableGalleryPopup = (AWK.A(28179) != 0);
                this.presetGallery.MinimumSize = new System.Drawing.Size(AWK.A(28183), AWK.A(28187));
                this.presetGallery.Name = ZVK.A(77128);
                this.presetGallery.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.linearIncreasingButtonItem,
                    this.linearDecreasingButtonItem,
                    this.quadraticIncreasingButtonItem,
                    this.quadraticDecreasingButtonItem,
                    this.cubicIncreasingButtonItem,
                    this.cubicDecreasingButtonItem,
                    this.inverseQuadraticIncreasingButtonItem,
                    this.inverseQuadraticDecreasingButtonItem,
                    this.inverseCubicIncreasingButtonItem,
                    this.inverseCubicDecreasingButtonItem,
                    this.smoothStepButtonItem,
                    this.stepButtonItem
                });
                componentResourceManager.ApplyResources(this.presetGallery, ZVK.A(77128));
                this.linearIncreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28243), AWK.A(28247));
                this.linearIncreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77163));
                this.linearIncreasingButtonItem.ImagePaddingHorizontal = AWK.A(28251);
                this.linearIncreasingButtonItem.Name = ZVK.A(77192);
                this.linearIncreasingButtonItem.Click += new System.EventHandler(this.LinearIncreasingButtonItem_Click);
                this.linearDecreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28255), AWK.A(28259));
                this.linearDecreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77209));
                this.linearDecreasingButtonItem.ImagePaddingHorizontal = AWK.A(28263);
                this.linearDecreasingButtonItem.Name = ZVK.A(77238);
                this.linearDecreasingButtonItem.Click += new System.EventHandler(this.LinearDecreasingButtonItem_Click);
                this.quadraticIncreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28267), AWK.A(28271));
                this.quadraticIncreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77255));
                this.quadraticIncreasingButtonItem.ImagePaddingHorizontal = AWK.A(28275);
                this.quadraticIncreasingButtonItem.Name = ZVK.A(77282);
                this.quadraticIncreasingButtonItem.Click += new System.EventHandler(this.QuadraticIncreasingButtonItem_Click);
                this.quadraticDecreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28279), AWK.A(28283));
                this.quadraticDecreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77297));
                this.quadraticDecreasingButtonItem.ImagePaddingHorizontal = AWK.A(28287);
                this.quadraticDecreasingButtonItem.Name = ZVK.A(77326);
                this.quadraticDecreasingButtonItem.Click += new System.EventHandler(this.QuadraticDecreasingButtonItem_Click);
                this.cubicIncreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28291), AWK.A(28295));
                this.cubicIncreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77343));
                this.cubicIncreasingButtonItem.ImagePaddingHorizontal = AWK.A(28299);
                this.cubicIncreasingButtonItem.Name = ZVK.A(77370);
                this.cubicIncreasingButtonItem.Click += new System.EventHandler(this.CubicIncreasingButtonItem_Click);
                this.cubicDecreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28303), AWK.A(28307));
                this.cubicDecreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77385));
                this.cubicDecreasingButtonItem.ImagePaddingHorizontal = AWK.A(28311);
                this.cubicDecreasingButtonItem.Name = ZVK.A(77414);
                this.cubicDecreasingButtonItem.Click += new System.EventHandler(this.CubicDecreasingButtonItem_Click);
                this.inverseQuadraticIncreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28315), AWK.A(28319));
                this.inverseQuadraticIncreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77431));
                this.inverseQuadraticIncreasingButtonItem.ImagePaddingHorizontal = AWK.A(28323);
                this.inverseQuadraticIncreasingButtonItem.Name = ZVK.A(77458);
                this.inverseQuadraticIncreasingButtonItem.Click += new System.EventHandler(this.InverseQuadraticIncreasingButtonItem_Click);
                this.inverseQuadraticDecreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28327), AWK.A(28331));
                this.inverseQuadraticDecreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77473));
                this.inverseQuadraticDecreasingButtonItem.ImagePaddingHorizontal = AWK.A(28335);
                this.inverseQuadraticDecreasingButtonItem.Name = ZVK.A(77502);
                this.inverseQuadraticDecreasingButtonItem.Click += new System.EventHandler(this.InverseQuadraticDecreasingButtonItem_Click);
                this.inverseCubicIncreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28339), AWK.A(28343));
                this.inverseCubicIncreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77519));
                this.inverseCubicIncreasingButtonItem.ImagePaddingHorizontal = AWK.A(28347);
                this.inverseCubicIncreasingButtonItem.Name = ZVK.A(77546);
                this.inverseCubicIncreasingButtonItem.Click += new System.EventHandler(this.InverseCubicIncreasingButtonItem_Click);
                this.inverseCubicDecreasingButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28351), AWK.A(28355));
                this.inverseCubicDecreasingButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77561));
                this.inverseCubicDecreasingButtonItem.ImagePaddingHorizontal = AWK.A(28359);
                this.inverseCubicDecreasingButtonItem.Name = ZVK.A(77590);
                this.inverseCubicDecreasingButtonItem.Click += new System.EventHandler(this.InverseCubicDecreasingButtonItem_Click);
                this.smoothStepButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28363), AWK.A(28367));
                this.smoothStepButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77607));
                this.smoothStepButtonItem.ImagePaddingHorizontal = AWK.A(28371);
                this.smoothStepButtonItem.Name = ZVK.A(77646);
                this.smoothStepButtonItem.Click += new System.EventHandler(this.SmoothStepButtonItem_Click);
                this.stepButtonItem.FixedSize = new System.Drawing.Size(AWK.A(28375), AWK.A(28379));
                this.stepButtonItem.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77673));
                this.stepButtonItem.ImagePaddingHorizontal = AWK.A(28383);
                this.stepButtonItem.Name = ZVK.A(77714);
                componentResourceManager.ApplyResources(this.stepButtonItem, ZVK.A(77714));
                this.stepButtonItem.Click += new System.EventHandler(this.StepButtonItem_Click);
                this.barGraphGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.barGraphGroupPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28387));
                this.barGraphGroupPanel.Controls.Add(this.barGraphPictureBox);
                this.barGraphGroupPanel.Controls.Add(this.barGraphAxisPictureBox);
                componentResourceManager.ApplyResources(this.barGraphGroupPanel, ZVK.A(77743));
                this.barGraphGroupPanel.Name = ZVK.A(77743);
                this.barGraphGroupPanel.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28391));
                this.barGraphGroupPanel.Style.BackColorGradientAngle = AWK.A(28395);
                this.barGraphGroupPanel.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28399));
                this.barGraphGroupPanel.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28403));
                this.barGraphGroupPanel.Style.BorderBottomWidth = AWK.A(28407);
                this.barGraphGroupPanel.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28411));
                this.barGraphGroupPanel.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28415));
                this.barGraphGroupPanel.Style.BorderLeftWidth = AWK.A(28419);
                this.barGraphGroupPanel.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28423));
                this.barGraphGroupPanel.Style.BorderRightWidth = AWK.A(28427);
                this.barGraphGroupPanel.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28431));
                this.barGraphGroupPanel.Style.BorderTopWidth = AWK.A(28435);
                this.barGraphGroupPanel.Style.CornerDiameter = AWK.A(28439);
                this.barGraphGroupPanel.Style.CornerType = (DevComponents.DotNetBar.eCornerType)(AWK.A(28443));
                this.barGraphGroupPanel.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(28447));
                this.barGraphGroupPanel.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28451));
                this.barGraphGroupPanel.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(28455));
                this.mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.mainPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28459));
                this.mainPanel.Controls.Add(this.positionLabel);
                this.mainPanel.Controls.Add(this.nonMarkingLevelsTextBox);
                this.mainPanel.Controls.Add(this.nonMarkingLevelsLabel);
                this.mainPanel.Controls.Add(this.curveTableButton);
                this.mainPanel.Controls.Add(this.curveGraphButton);
                this.mainPanel.Controls.Add(this.barGraphButton);
                this.mainPanel.Controls.Add(this.tabHostPanel);
                this.mainPanel.Controls.Add(this.profileGroupPanel);
                componentResourceManager.ApplyResources(this.mainPanel, ZVK.A(76609));
                this.mainPanel.Name = ZVK.A(76609);
                this.mainPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28463));
                this.mainPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28467));
                this.mainPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28471));
                this.mainPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28475));
                this.mainPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28479));
                this.mainPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28483));
                this.mainPanel.Style.GradientAngle = AWK.A(28487);
                componentResourceManager.ApplyResources(this.positionLabel, ZVK.A(77770));
                this.positionLabel.Name = ZVK.A(77770);
                this.nonMarkingLevelsTextBox.Border.Class = ZVK.A(76658);
                componentResourceManager.ApplyResources(this.nonMarkingLevelsTextBox, ZVK.A(77799));
                this.nonMarkingLevelsTextBox.Name = ZVK.A(77799);
                this.nonMarkingLevelsTextBox.TextChanged += new System.EventHandler(this.NonMarkingLevelsTextBox_TextChanged);
                componentResourceManager.ApplyResources(this.nonMarkingLevelsLabel, ZVK.A(76626));
                this.nonMarkingLevelsLabel.Name = ZVK.A(76626);
                this.curveTableButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)(AWK.A(28491));
                this.curveTableButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)(AWK.A(28495));
                this.curveTableButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77846));
                componentResourceManager.ApplyResources(this.curveTableButton, ZVK.A(77885));
                this.curveTableButton.Name = ZVK.A(77885);
                this.curveTableButton.Shape = (DevComponents.DotNetBar.ShapeDescriptor)new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(AWK.A(28499));
                this.curveTableButton.Click += new System.EventHandler(this.CurveTableButton_Click);
                this.curveGraphButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)(AWK.A(28503));
                this.curveGraphButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)(AWK.A(28507));
                this.curveGraphButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77912));
                componentResourceManager.ApplyResources(this.curveGraphButton, ZVK.A(77945));
                this.curveGraphButton.Name = ZVK.A(77945);
                this.curveGraphButton.Shape = (DevComponents.DotNetBar.ShapeDescriptor)new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(AWK.A(28511));
                this.curveGraphButton.Click += new System.EventHandler(this.CurveGraphButton_Click);
                this.barGraphButton.AccessibleRole = (System.Windows.Forms.AccessibleRole)(AWK.A(28515));
                this.barGraphButton.ColorTable = (DevComponents.DotNetBar.eButtonColor)(AWK.A(28519));
                this.barGraphButton.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(77966));
                componentResourceManager.ApplyResources(this.barGraphButton, ZVK.A(78005));
                this.barGraphButton.Name = ZVK.A(78005);
                this.barGraphButton.Shape = (DevComponents.DotNetBar.ShapeDescriptor)new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(AWK.A(28523));
                this.barGraphButton.Click += new System.EventHandler(this.BarGraphButton_Click);
                this.tabHostPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.tabHostPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28527));
                this.tabHostPanel.Controls.Add(this.editorTabControl);
                componentResourceManager.ApplyResources(this.tabHostPanel, ZVK.A(78032));
                this.tabHostPanel.Name = ZVK.A(78032);
                this.tabHostPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28531));
                this.tabHostPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28535));
                this.tabHostPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28539));
                this.tabHostPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28543));
                this.tabHostPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28547));
                this.tabHostPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28551));
                this.tabHostPanel.Style.GradientAngle = AWK.A(28555);
                this.editorTabControl.BackColor = System.Drawing.Color.Transparent;
                this.editorTabControl.CanReorderTabs = (AWK.A(28559) != 0);
                this.editorTabControl.Controls.Add(this.barGraphTabPanel);
                this.editorTabControl.Controls.Add(this.curveTableTabPanel);
                this.editorTabControl.Controls.Add(this.curveGraphTabPanel);
                componentResourceManager.ApplyResources(this.editorTabControl, ZVK.A(78061));
                this.editorTabControl.Name = ZVK.A(78061);
                this.editorTabControl.SelectedTabFont = new System.Drawing.Font(ZVK.A(78098), AWK.aex(28563), (System.Drawing.FontStyle)(AWK.A(28567)));
                this.editorTabControl.SelectedTabIndex = AWK.A(28571);
                this.editorTabControl.TabLayoutType = (DevComponents.DotNetBar.eTabLayoutType)(AWK.A(28575));
                this.editorTabControl.Tabs.Add(this.barGraphTab);
                this.editorTabControl.Tabs.Add(this.curveGraphTab);
                this.editorTabControl.Tabs.Add(this.curveTableTab);
                this.editorTabControl.TabStop = (AWK.A(28579) != 0);
                this.editorTabControl.TabsVisible = (AWK.A(28583) != 0);
                this.barGraphTabPanel.Controls.Add(this.barGraphPanel);
                componentResourceManager.ApplyResources(this.barGraphTabPanel, ZVK.A(78139));
                this.barGraphTabPanel.Name = ZVK.A(78139);
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.BackColor1.Color = System.Drawing.Color.FromArgb(AWK.A(28587), AWK.A(28591), AWK.A(28595));
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.BackColor2.Color = System.Drawing.Color.FromArgb(AWK.A(28599), AWK.A(28603), AWK.A(28607));
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28611));
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.BorderColor.Color = System.Drawing.Color.FromArgb(AWK.A(28615), AWK.A(28619), AWK.A(28623));
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(AWK.A(28627));
                ((DevComponents.DotNetBar.PanelEx)this.barGraphTabPanel).Style.GradientAngle = AWK.A(28631);
                this.barGraphTabPanel.TabItem = this.barGraphTab;
                this.barGraphPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.barGraphPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28635));
                this.barGraphPanel.Controls.Add(this.barGraphGroupPanel);
                componentResourceManager.ApplyResources(this.barGraphPanel, ZVK.A(78172));
                this.barGraphPanel.Name = ZVK.A(78172);
                this.barGraphPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28639));
                this.barGraphPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28643));
                this.barGraphPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28647));
                this.barGraphPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28651));
                this.barGraphPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28655));
                this.barGraphPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28659));
                this.barGraphPanel.Style.GradientAngle = AWK.A(28663);
                this.barGraphTab.AttachedControl = this.barGraphTabPanel;
                this.barGraphTab.Name = ZVK.A(78189);
                componentResourceManager.ApplyResources(this.barGraphTab, ZVK.A(78189));
                this.curveTableTabPanel.Controls.Add(this.curveTablePanel);
                componentResourceManager.ApplyResources(this.curveTableTabPanel, ZVK.A(78222));
                this.curveTableTabPanel.Name = ZVK.A(78222);
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.BackColor1.Color = System.Drawing.Color.FromArgb(AWK.A(28667), AWK.A(28671), AWK.A(28675));
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.BackColor2.Color = System.Drawing.Color.FromArgb(AWK.A(28679), AWK.A(28683), AWK.A(28687));
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28691));
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.BorderColor.Color = System.Drawing.Color.FromArgb(AWK.A(28695), AWK.A(28699), AWK.A(28703));
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(AWK.A(28707));
                ((DevComponents.DotNetBar.PanelEx)this.curveTableTabPanel).Style.GradientAngle = AWK.A(28711);
                this.curveTableTabPanel.TabItem = this.curveTableTab;
                this.curveTablePanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.curveTablePanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28715));
                this.curveTablePanel.Controls.Add(this.curveTableGridPanel);
                componentResourceManager.ApplyResources(this.curveTablePanel, ZVK.A(78255));
                this.curveTablePanel.Name = ZVK.A(78255);
                this.curveTablePanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28719));
                this.curveTablePanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28723));
                this.curveTablePanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28727));
                this.curveTablePanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28731));
                this.curveTablePanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28735));
                this.curveTablePanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28739));
                this.curveTablePanel.Style.GradientAngle = AWK.A(28743);
                this.curveTableGridPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.curveTableGridPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28747));
                this.curveTableGridPanel.Controls.Add(this.curveTableGrid);
                this.curveTableGridPanel.Controls.Add(this.percentPanel);
                componentResourceManager.ApplyResources(this.curveTableGridPanel, ZVK.A(78272));
                this.curveTableGridPanel.Name = ZVK.A(78272);
                this.curveTableGridPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28751));
                this.curveTableGridPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28755));
                this.curveTableGridPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28759));
                this.curveTableGridPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28763));
                this.curveTableGridPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28767));
                this.curveTableGridPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28771));
                this.curveTableGridPanel.Style.GradientAngle = AWK.A(28775);
                this.curveTableGrid.AllowUserToAddRows = (AWK.A(28779) != 0);
                this.curveTableGrid.AllowUserToDeleteRows = (AWK.A(28783) != 0);
                this.curveTableGrid.AllowUserToResizeColumns = (AWK.A(28787) != 0);
                this.curveTableGrid.AllowUserToResizeRows = (AWK.A(28791) != 0);
                this.curveTableGrid.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
                this.curveTableGrid.ColumnHeadersHeightSizeMode = (System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode)(AWK.A(28795));
                dataGridViewCellStyle.Alignment = (System.Windows.Forms.DataGridViewContentAlignment)(AWK.A(28799));
                dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Window;
                dataGridViewCellStyle.Font = new System.Drawing.Font(ZVK.A(78098), AWK.aex(28803), (System.Drawing.FontStyle)(AWK.A(28807)), (System.Drawing.GraphicsUnit)(AWK.A(28811)), (byte)(AWK.A(28815)));
                dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
                dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
                dataGridViewCellStyle.WrapMode = (System.Windows.Forms.DataGridViewTriState)(AWK.A(28819));
                this.curveTableGrid.DefaultCellStyle = dataGridViewCellStyle;
                componentResourceManager.ApplyResources(this.curveTableGrid, ZVK.A(78295));
                this.curveTableGrid.GridColor = System.Drawing.Color.FromArgb(AWK.A(28823), AWK.A(28827), AWK.A(28831));
                this.curveTableGrid.Name = ZVK.A(78295);
                this.curveTableGrid.RowHeadersVisible = (AWK.A(28835) != 0);
                this.curveTableGrid.TabStop = (AWK.A(28839) != 0);
                this.curveTableGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CurveTableGrid_CellContentClick);
                this.curveTableGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.CurveTableGrid_CellValidating);
                this.curveTableGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.CurveTableGrid_DataError);
                this.percentPanel.Controls.Add(this.percentCheckBox);
                componentResourceManager.ApplyResources(this.percentPanel, ZVK.A(78332));
                this.percentPanel.Name = ZVK.A(78332);
                componentResourceManager.ApplyResources(this.percentCheckBox, ZVK.A(78345));
                this.percentCheckBox.Name = ZVK.A(78345);
                this.percentCheckBox.CheckedChanged += new System.EventHandler(this.PercentCheckBox_CheckedChanged);
                this.curveTableTab.AttachedControl = this.curveTableTabPanel;
                this.curveTableTab.Name = ZVK.A(78386);
                componentResourceManager.ApplyResources(this.curveTableTab, ZVK.A(78386));
                this.curveGraphTabPanel.Controls.Add(this.curveGraphPanel);
                componentResourceManager.ApplyResources(this.curveGraphTabPanel, ZVK.A(78415));
                this.curveGraphTabPanel.Name = ZVK.A(78415);
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.BackColor1.Color = System.Drawing.Color.FromArgb(AWK.A(28843), AWK.A(28847), AWK.A(28851));
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.BackColor2.Color = System.Drawing.Color.FromArgb(AWK.A(28855), AWK.A(28859), AWK.A(28863));
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28867));
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.BorderColor.Color = System.Drawing.Color.FromArgb(AWK.A(28871), AWK.A(28875), AWK.A(28879));
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.BorderSide = (DevComponents.DotNetBar.eBorderSide)(AWK.A(28883));
                ((DevComponents.DotNetBar.PanelEx)this.curveGraphTabPanel).Style.GradientAngle = AWK.A(28887);
                this.curveGraphTabPanel.TabItem = this.curveGraphTab;
                this.curveGraphPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.curveGraphPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28891));
                this.curveGraphPanel.Controls.Add(this.curveGraphLabel);
                this.curveGraphPanel.Controls.Add(this.curveGraphGroupPanel);
                componentResourceManager.ApplyResources(this.curveGraphPanel, ZVK.A(78448));
                this.curveGraphPanel.Name = ZVK.A(78448);
                this.curveGraphPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28895));
                this.curveGraphPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28899));
                this.curveGraphPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28903));
                this.curveGraphPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(28907));
                this.curveGraphPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28911));
                this.curveGraphPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28915));
                this.curveGraphPanel.Style.GradientAngle = AWK.A(28919);
                componentResourceManager.ApplyResources(this.curveGraphLabel, ZVK.A(78465));
                this.curveGraphLabel.Name = ZVK.A(78465);
                this.curveGraphGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.curveGraphGroupPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28923));
                this.curveGraphGroupPanel.Controls.Add(this.curveGraphTitleLabel);
                this.curveGraphGroupPanel.Controls.Add(this.curveGraphScrollPanel);
                this.curveGraphGroupPanel.Controls.Add(this.curveGraphAxisPictureBox);
                componentResourceManager.ApplyResources(this.curveGraphGroupPanel, ZVK.A(78480));
                this.curveGraphGroupPanel.Name = ZVK.A(78480);
                this.curveGraphGroupPanel.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28927));
                this.curveGraphGroupPanel.Style.BackColorGradientAngle = AWK.A(28931);
                this.curveGraphGroupPanel.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28935));
                this.curveGraphGroupPanel.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28939));
                this.curveGraphGroupPanel.Style.BorderBottomWidth = AWK.A(28943);
                this.curveGraphGroupPanel.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28947));
                this.curveGraphGroupPanel.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28951));
                this.curveGraphGroupPanel.Style.BorderLeftWidth = AWK.A(28955);
                this.curveGraphGroupPanel.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28959));
                this.curveGraphGroupPanel.Style.BorderRightWidth = AWK.A(28963);
                this.curveGraphGroupPanel.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(28967));
                this.curveGraphGroupPanel.Style.BorderTopWidth = AWK.A(28971);
                this.curveGraphGroupPanel.Style.CornerDiameter = AWK.A(28975);
                this.curveGraphGroupPanel.Style.CornerType = (DevComponents.DotNetBar.eCornerType)(AWK.A(28979));
                this.curveGraphGroupPanel.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(28983));
                this.curveGraphGroupPanel.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(28987));
                this.curveGraphGroupPanel.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(28991));
                componentResourceManager.ApplyResources(this.curveGraphTitleLabel, ZVK.A(78501));
                this.curveGraphTitleLabel.Name = ZVK.A(78501);
                componentResourceManager.ApplyResources(this.curveGraphScrollPanel, ZVK.A(78516));
                this.curveGraphScrollPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.curveGraphScrollPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(28995));
                this.curveGraphScrollPanel.Controls.Add(this.curveGraphPictureBox);
                this.curveGraphScrollPanel.Name = ZVK.A(78516);
                this.curveGraphScrollPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(28999));
                this.curveGraphScrollPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29003));
                this.curveGraphScrollPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29007));
                this.curveGraphScrollPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(29011));
                this.curveGraphScrollPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29015));
                this.curveGraphScrollPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29019));
                this.curveGraphScrollPanel.Style.GradientAngle = AWK.A(29023);
                this.curveGraphScrollPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.CurveGraphScrollPanel_Paint);
                componentResourceManager.ApplyResources(this.curveGraphPictureBox, ZVK.A(78549));
                this.curveGraphPictureBox.Name = ZVK.A(78549);
                this.curveGraphPictureBox.TabStop = (AWK.A(29027) != 0);
                this.curveGraphPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.CurveGraphPictureBox_Paint);
                this.curveGraphPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CurveGraphPictureBox_MouseDown);
                this.curveGraphPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CurveGraphPictureBox_MouseMove);
                this.curveGraphPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CurveGraphPictureBox_MouseUp);
                componentResourceManager.ApplyResources(this.curveGraphAxisPictureBox, ZVK.A(78576));
                this.curveGraphAxisPictureBox.Name = ZVK.A(78576);
                this.curveGraphAxisPictureBox.TabStop = (AWK.A(29031) != 0);
                this.curveGraphTab.AttachedControl = this.curveGraphTabPanel;
                this.curveGraphTab.Name = ZVK.A(78613);
                componentResourceManager.ApplyResources(this.curveGraphTab, ZVK.A(78613));
                this.profileGroupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.profileGroupPanel.ColorSchemeStyle = (DevComponents.DotNetBar.eDotNetBarStyle)(AWK.A(29035));
                this.profileGroupPanel.Controls.Add(this.descriptionTextBox);
                this.profileGroupPanel.Controls.Add(this.descriptionLabel);
                this.profileGroupPanel.Controls.Add(this.separatorPanel);
                this.profileGroupPanel.Controls.Add(this.overviewPanel);
                this.profileGroupPanel.Controls.Add(this.overviewLabel);
                componentResourceManager.ApplyResources(this.profileGroupPanel, ZVK.A(78640));
                this.profileGroupPanel.Name = ZVK.A(78640);
                this.profileGroupPanel.Style.BackColor2SchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29039));
                this.profileGroupPanel.Style.BackColorGradientAngle = AWK.A(29043);
                this.profileGroupPanel.Style.BackColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29047));
                this.profileGroupPanel.Style.BorderBottom = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(29051));
                this.profileGroupPanel.Style.BorderBottomWidth = AWK.A(29055);
                this.profileGroupPanel.Style.BorderColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29059));
                this.profileGroupPanel.Style.BorderLeft = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(29063));
                this.profileGroupPanel.Style.BorderLeftWidth = AWK.A(29067);
                this.profileGroupPanel.Style.BorderRight = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(29071));
                this.profileGroupPanel.Style.BorderRightWidth = AWK.A(29075);
                this.profileGroupPanel.Style.BorderTop = (DevComponents.DotNetBar.eStyleBorderType)(AWK.A(29079));
                this.profileGroupPanel.Style.BorderTopWidth = AWK.A(29083);
                this.profileGroupPanel.Style.CornerDiameter = AWK.A(29087);
                this.profileGroupPanel.Style.CornerType = (DevComponents.DotNetBar.eCornerType)(AWK.A(29091));
                this.profileGroupPanel.Style.TextAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(29095));
                this.profileGroupPanel.Style.TextColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29099));
                this.profileGroupPanel.Style.TextLineAlignment = (DevComponents.DotNetBar.eStyleTextAlignment)(AWK.A(29103));
                this.descriptionTextBox.BackColor = System.Drawing.Color.White;
                this.descriptionTextBox.Border.Class = ZVK.A(76658);
                this.descriptionTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
                componentResourceManager.ApplyResources(this.descriptionTextBox, ZVK.A(78663));
                this.descriptionTextBox.ForeColor = System.Drawing.SystemColors.Desktop;
                this.descriptionTextBox.Name = ZVK.A(78663);
                componentResourceManager.ApplyResources(this.descriptionLabel, ZVK.A(78692));
                this.descriptionLabel.Name = ZVK.A(78692);
                this.separatorPanel.CanvasColor = System.Drawing.SystemColors.Control;
                componentResourceManager.ApplyResources(this.separatorPanel, ZVK.A(78707));
                this.separatorPanel.Name = ZVK.A(78707);
                this.separatorPanel.Style.Alignment = (System.Drawing.StringAlignment)(AWK.A(29107));
                this.separatorPanel.Style.BackColor1.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29111));
                this.separatorPanel.Style.BackColor2.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29115));
                this.separatorPanel.Style.Border = (DevComponents.DotNetBar.eBorderType)(AWK.A(29119));
                this.separatorPanel.Style.BorderColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29123));
                this.separatorPanel.Style.ForeColor.ColorSchemePart = (DevComponents.DotNetBar.eColorSchemePart)(AWK.A(29127));
                this.separatorPanel.Style.GradientAngle = AWK.A(29131);
                this.overviewPanel.Controls.Add(this.overviewPictureBox);
                componentResourceManager.ApplyResources(this.overviewPanel, ZVK.A(78724));
                this.overviewPanel.Name = ZVK.A(78724);
                componentResourceManager.ApplyResources(this.overviewPictureBox, ZVK.A(78737));
                this.overviewPictureBox.Name = ZVK.A(78737);
                this.overviewPictureBox.TabStop = (AWK.A(29135) != 0);
                this.overviewPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.OverviewPictureBox_Paint);
                this.overviewPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OverviewPictureBox_MouseDown);
                this.overviewPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OverviewPictureBox_MouseMove);
                this.overviewPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OverviewPictureBox_MouseUp);
                componentResourceManager.ApplyResources(this.overviewLabel, ZVK.A(78764));
                this.overviewLabel.Name = ZVK.A(78764);
                this.shapeButtonItem.AutoExpandOnClick = (AWK.A(29139) != 0);
                this.shapeButtonItem.ImagePaddingHorizontal = AWK.A(29143);
                this.shapeButtonItem.Name = ZVK.A(78779);
                this.shapeButtonItem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.shapeGallery
                });
                componentResourceManager.ApplyResources(this.shapeButtonItem, ZVK.A(78779));
                this.shapeGallery.DefaultSize = new System.Drawing.Size(AWK.A(29155), AWK.A(29159));
                this.shapeGallery.EnableGalleryPopup = (AWK.A(29163) != 0);
                this.shapeGallery.MinimumSize = new System.Drawing.Size(AWK.A(29167), AWK.A(29171));
                this.shapeGallery.Name = ZVK.A(78802);
                this.shapeGallery.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[]
                {
                    this.shapeButtonItem1,
                    this.shapeButtonItem2,
                    this.shapeButtonItem3,
                    this.shapeButtonItem4,
                    this.shapeButtonItem5,
                    this.shapeButtonItem6,
                    this.shapeButtonItem7,
                    this.shapeButtonItem8,
                    this.shapeButtonItem9
                });
                componentResourceManager.ApplyResources(this.shapeGallery, ZVK.A(78802));
                this.shapeButtonItem1.FixedSize = new System.Drawing.Size(AWK.A(29215), AWK.A(29219));
                this.shapeButtonItem1.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(78837));
                this.shapeButtonItem1.ImagePaddingHorizontal = AWK.A(29223);
                this.shapeButtonItem1.Name = ZVK.A(78872);
                this.shapeButtonItem2.FixedSize = new System.Drawing.Size(AWK.A(29227), AWK.A(29231));
                this.shapeButtonItem2.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(78895));
                this.shapeButtonItem2.ImagePaddingHorizontal = AWK.A(29235);
                this.shapeButtonItem2.Name = ZVK.A(78930);
                this.shapeButtonItem3.FixedSize = new System.Drawing.Size(AWK.A(29239), AWK.A(29243));
                this.shapeButtonItem3.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(78953));
                this.shapeButtonItem3.ImagePaddingHorizontal = AWK.A(29247);
                this.shapeButtonItem3.Name = ZVK.A(78988);
                this.shapeButtonItem4.FixedSize = new System.Drawing.Size(AWK.A(29251), AWK.A(29255));
                this.shapeButtonItem4.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79011));
                this.shapeButtonItem4.ImagePaddingHorizontal = AWK.A(29259);
                this.shapeButtonItem4.Name = ZVK.A(79046);
                this.shapeButtonItem5.FixedSize = new System.Drawing.Size(AWK.A(29263), AWK.A(29267));
                this.shapeButtonItem5.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79069));
                this.shapeButtonItem5.ImagePaddingHorizontal = AWK.A(29271);
                this.shapeButtonItem5.Name = ZVK.A(79104);
                this.shapeButtonItem6.FixedSize = new System.Drawing.Size(AWK.A(29275), AWK.A(29279));
                this.shapeButtonItem6.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79127));
                this.shapeButtonItem6.ImagePaddingHorizontal = AWK.A(29283);
                this.shapeButtonItem6.Name = ZVK.A(79162);
                this.shapeButtonItem7.FixedSize = new System.Drawing.Size(AWK.A(29287), AWK.A(29291));
                this.shapeButtonItem7.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79185));
                this.shapeButtonItem7.ImagePaddingHorizontal = AWK.A(29295);
                this.shapeButtonItem7.Name = ZVK.A(79222);
                this.shapeButtonItem8.FixedSize = new System.Drawing.Size(AWK.A(29299), AWK.A(29303));
                this.shapeButtonItem8.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79247));
                this.shapeButtonItem8.ImagePaddingHorizontal = AWK.A(29307);
                this.shapeButtonItem8.Name = ZVK.A(79284);
                this.shapeButtonItem9.FixedSize = new System.Drawing.Size(AWK.A(29311), AWK.A(29315));
                this.shapeButtonItem9.Image = (System.Drawing.Image)componentResourceManager.GetObject(ZVK.A(79309));
                this.shapeButtonItem9.ImagePaddingHorizontal = AWK.A(29319);
                this.shapeButtonItem9.Name = ZVK.A(79346);
                this.errorProvider.ContainerControl = this;
                this.superTooltip.LicenseKey = ZVK.A(76889);
                componentResourceManager.ApplyResources(this, ZVK.A(76720));
                this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)(AWK.A(29323));
                this.Controls.Add(this.mainPanel);
                this.Controls.Add(this.ribbonBar);
                this.Name = ZVK.A(79371);
                ((System.ComponentModel.ISupportInitialize)this.barGraphAxisPictureBox).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.barGraphPictureBox).EndInit();
                this.barGraphGroupPanel.ResumeLayout((AWK.A(29327) != 0));
                this.mainPanel.ResumeLayout((AWK.A(29331) != 0));
                this.mainPanel.PerformLayout();
                this.tabHostPanel.ResumeLayout((AWK.A(29335) != 0));
                ((System.ComponentModel.ISupportInitialize)this.editorTabControl).EndInit();
                this.editorTabControl.ResumeLayout((AWK.A(29339) != 0));
                this.barGraphTabPanel.ResumeLayout((AWK.A(29343) != 0));
                this.barGraphPanel.ResumeLayout((AWK.A(29347) != 0));
                this.curveTableTabPanel.ResumeLayout((AWK.A(29351) != 0));
                this.curveTablePanel.ResumeLayout((AWK.A(29355) != 0));
                this.curveTableGridPanel.ResumeLayout((AWK.A(29359) != 0));
                ((System.ComponentModel.ISupportInitialize)this.curveTableGrid).EndInit();
                this.percentPanel.ResumeLayout((AWK.A(29363) != 0));
                this.percentPanel.PerformLayout();
                this.curveGraphTabPanel.ResumeLayout((AWK.A(29367) != 0));
                this.curveGraphPanel.ResumeLayout((AWK.A(29371) != 0));
                this.curveGraphGroupPanel.ResumeLayout((AWK.A(29375) != 0));
                this.curveGraphGroupPanel.PerformLayout();
                this.curveGraphScrollPanel.ResumeLayout((AWK.A(29379) != 0));
                ((System.ComponentModel.ISupportInitialize)this.curveGraphPictureBox).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.curveGraphAxisPictureBox).EndInit();
                this.profileGroupPanel.ResumeLayout((AWK.A(29383) != 0));
                this.overviewPanel.ResumeLayout((AWK.A(29387) != 0));
                ((System.ComponentModel.ISupportInitialize)this.overviewPictureBox).EndInit();
                ((System.ComponentModel.ISupportInitialize)this.errorProvider).EndInit();
                base.ResumeLayout((AWK.A(29391) != 0));
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, componentResourceManager, dataGridViewCellStyle);
                throw;
            }
        }
    }
}
