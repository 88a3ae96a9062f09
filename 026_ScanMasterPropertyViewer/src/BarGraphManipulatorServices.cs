/*
 * Edits a per-gray-level energy profile that is drawn as a bar graph in a PictureBox and listed in
 * a DataGridViewX. Each entry of the profile list sits at the index equal to its own gray level.
 * Entries with OverlapEnabled false are fixed anchors, and PerformProfileEditing refills every
 * other entry by linear interpolation between anchors below and above it. The hosting form
 * forwards events in order: PlotBarGraph stores the value ranges, the first MouseMove turns them
 * into scale factors, a right-button press on a bar starts a drag, and later drag moves fix that
 * level at the mouse height and reinterpolate. The raster pixel array decides which gray levels
 * count as markable, which sets the bar colors and the grid rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using Ixtador.Framework.Shapes;
using A;
using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer.RasterImageEnergyProfileEditor;

/// <summary>
/// Implements a Bar Graph for a Planigraph of a PSE, containing gray levelt info
/// </summary>

namespace ScanMaster.PropertyViewer
{
    ///<summary>
    /// Edits a gray level energy profile shown as a bar graph
    ///</summary>
    internal class BarGraphManipulatorServices : QVK, PVK, IDisposable
    {
        #region fields
        /// <summary>
        /// The energy pofile that the editor refers to.
        /// </summary>
        BarGraphEnergyProfile _barGraphEnergyProfile = null;
        /// <summary>
        /// Gray levels that occur in this array are drawn with the markable colors, are the only
        /// rows shown in the grid outside raster mode, and serve as fallback ends when
        /// interpolation finds no anchor.
        /// </summary>
        int[] globalPixels = null;//holds the data of pixels in order to add the bar symbol on the matrix display position
        /// <summary>
        /// X coordinate minimum of User view control that cannot be changed.
        /// </summary>
        float xMin = 0;

        /// <summary>
        /// X coordinate maximum of User view control that cannot be changed.
        /// </summary>
        float xMax = 0;

        /// <summary>
        /// Y coordinate minimum of User view control that cannot be changed.
        /// </summary>
        float yMin = 0;

        /// <summary>
        /// Y coordinate maximum of User view control that cannot be changed.
        /// </summary>
        float yMax = 0;

        /// <summary>
        /// Scaling for X. Relates to pixel. xCoord(graph) = xCoord(display) * scale
        /// </summary>
        float scaleX = 1.2f;
        /// <summary>
        /// Scaling for Y. Relates to pixel. yCoord(graph) = yCoord(display) * scale
        /// </summary>
        float scaleY = 1.2f;
        /// <summary>
        /// Backing value for both PEnabled and PadEnabled, so setting either one changes what the
        /// other returns.
        /// </summary>
        bool validationsEnabled = false;
        /// <summary>
        /// "true" while an energy level is being dragged with the mouse
        /// </summary>
        bool isDragEnergyLevel = false;

        /// <summary>
        /// User control height
        /// </summary>
        int viewHeight = 0;

        /// <summary>
        /// Start position margin from top
        /// </summary>
        int marginTop = 25;

        /// <summary>
        /// Height of energy profile bar
        /// </summary>
        int barHeight = 90;

        /// <summary>
        /// Start position margin from left
        /// </summary>
        int marginLeft = 300;

        /// <summary>
        /// Width of the rectangle of a bar graph energy item
        /// </summary>
        int barWidth = 11;

        /// <summary>
        /// The radius around the mouse that will affect an energy level
        /// </summary>
        int radius = 3;

        /// <summary>
        /// Index of the bar picked by the last right-button press, or -1 when none is picked;
        /// DrawBarGraph paints this bar with the selected brushes.
        /// </summary>
        int mouseDownEnergyProfileIndex = -1;

        /// <summary>
        /// Mouse position with Y flipped to count upward from the bottom of the control and clamped
        /// to the bar area; the crosshairs, drag values and PointToAdd are all read from it.
        /// </summary>
        PointF mousePoint;

        /// <summary>
        /// Rebuilt by every SetGridProperties call; CellClicked indexes it by grid row, so rows and
        /// binding entries must stay in the same order.
        /// </summary>
        System.Windows.Forms.BindingSource gridVMBindingSource;

        // "true" right after the cursor was moved by the editor itself.
        bool moved;

        /// <summary>
        /// The fonts, pens and brushes below are created once in the parameterless constructor,
        /// shared by all drawing methods and released in Dispose.
        /// </summary>
        Font verticalLabelFont;
        Font labelFont;
        Pen Pen;
        Brush fontBrush;
        SolidBrush fillBrush;
        SolidBrush selectedFillBrush;
        SolidBrush fillNonMarkableBrush;
        SolidBrush selectedFillNonMarkableBrush;
        Pen selected_BorderPen;
        SolidBrush selectedRedFillBrush;
        int selected_Red_Diameter;
        Pen NotIncludeEnergyPen;
        bool disposed;
        bool isRasterProfileMode;    // If true the bar graph control used for badge tag rater
        /// <summary>
        /// Delegate storage behind the explicit add and remove accessors of
        /// EnergyProfileValueChanged; it stays null until a handler is added, which is why callers
        /// check it before invoking.
        /// </summary>
        EventHandler evtEnergyProfileValueChanged;
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        internal BarGraphManipulatorServices()
        {
            // Every constructor chains here, so the drawing resources exist before any profile is
            // built or drawn.
            labelFont = new Font(WPK.ArialFontName, 12f);
            verticalLabelFont = new Font(WPK.ArialFontName, 8f);
            fillBrush = new SolidBrush(Color.FromArgb(122, 122, 180));
            selectedFillBrush = new SolidBrush(Color.FromArgb(255, 242, 6));
            fillNonMarkableBrush = new SolidBrush(Color.FromArgb(100, 255, 0));
            selectedFillNonMarkableBrush = new SolidBrush(Color.FromArgb(100, 100, 0));
            selected_BorderPen = new Pen(Color.FromArgb(255, Color.Red), 1.33f);
            selectedRedFillBrush = new SolidBrush(Color.FromArgb(255, 0, 0));
            selected_Red_Diameter = 20;
            NotIncludeEnergyPen = new Pen(Color.FromArgb(120, 120, 120), 2f);
            // The text color comes from the active DotNetBar color table; if
            // GlobalManager.Renderer is not an Office2007Renderer, this cast throws
            // InvalidCastException and no editor is created.
            Color controlColor = ((Office2007Renderer)GlobalManager.Renderer).ColorTable.CheckBoxItem.Default.Text;
            Pen = new Pen(controlColor, 12f);
            Pen.Width = 3f;
            fontBrush = new SolidBrush(controlColor);
        }

        /// <summary>
        /// Constructor that initializes with pixel list of the mark tag raster for preview purposes in the UI
        /// </summary>
        public BarGraphManipulatorServices(int[] pixels, bool isRasterProfileMode)
            : this()
        {
            this.isRasterProfileMode = isRasterProfileMode;
            globalPixels = pixels;
            _barGraphEnergyProfile = new BarGraphEnergyProfile();
            // Counting down and inserting at 0 leaves IntensityValue k at list index k for k =
            // 0..31, which is the index rule PerformProfileEditing depends on.
            for (int i = 31; i >= 0; i--)
            {
                GrayLevelValue gV = new GrayLevelValue();
                gV.EnergyValue = 3f;
                gV.IntensityValue = i;
                gV.OverlapEnabled = true;
                _barGraphEnergyProfile.EnergyProfile.Insert(0, gV);
            }
            // Worked through PerformProfileEditing: only levels 1 and 31 are fixed, both at 3.
            // Level 30 becomes 3 + 29 × (3 − 3) / 30 = 3, so its −20 is replaced; level 0 has no
            // anchor below, both ends resolve to 0 and 1, and it keeps 5. Every level from 2 to 30
            // ends at 3.
            _barGraphEnergyProfile.EnergyProfile[0].EnergyValue = 5f;
            _barGraphEnergyProfile.EnergyProfile[1].OverlapEnabled = false;
            _barGraphEnergyProfile.EnergyProfile[30].EnergyValue = -20f;
            _barGraphEnergyProfile.EnergyProfile[31].OverlapEnabled = false;
            PerformProfileEditing();
        }

        /// <summary>
        /// Constructor for the Tag Editor
        /// </summary>
        public BarGraphManipulatorServices(int[] pixels, IList<IxtadorPoint> profile, bool isRasterProfileMode)
            : this()
        {
            // The profile object must exist before LoadProfile runs, because LoadProfile clears
            // and refills its list.
            this.isRasterProfileMode = isRasterProfileMode;
            _barGraphEnergyProfile = new BarGraphEnergyProfile();
            globalPixels = pixels;
            LoadProfile(profile);
        }
        /// <summary>
        /// Constructor for using from DataGridViewX control
        /// </summary>
        /// <param name="energyProfile"></param>
        public BarGraphManipulatorServices(ImageEnergyProfile energyProfile, int[] pixels, bool isRasterProfileMode)
            : this()
        {
            this.isRasterProfileMode = isRasterProfileMode;
            // If the passed profile is not a BarGraphEnergyProfile, the as cast leaves the field
            // null and every later member that reads it throws.
            _barGraphEnergyProfile = energyProfile as BarGraphEnergyProfile;
            globalPixels = pixels;
        }
        #endregion

        public ImageEnergyProfile EnergyProfile
        {
            get
            {
                // Returns the editor's own profile object rather than a copy, so changes made
                // through it show on the next repaint.
                return _barGraphEnergyProfile;
            }
        }


        #region events
        /// <summary>
        /// Raised when the value of the energy curve is changed via the graph
        /// </summary>
        public event EventHandler EnergyProfileValueChanged
        {
            add
            {
                evtEnergyProfileValueChanged += value;
            }
            remove
            {
                evtEnergyProfileValueChanged -= value;
            }
        }
        #endregion

        #region [Form Event Handlers]
        /// <summary>
        /// This Function Plots the scale of the Bar Graph
        /// </summary>
        /// <param name="picBox"></param>
        /// <param name="secondPicBox"></param>
        /// <param name="globalPix"></param>
        /// <param name="minX"></param>
        /// <param name="maxX"></param>
        /// <param name="minY"></param>
        /// <param name="maxY"></param>
        /// <param name="increment"></param>
        /// <param name="label"></param>
        /// <param name="verticalLabel"></param>
        public void PlotBarGraph(PictureBox picBox, PictureBox secondPicBox, int[] globalPix, float minX, float maxX, float minY, float maxY, float increment, string label, string verticalLabel)
        {
            // The ranges are kept for MouseMove, which derives scaleX and scaleY from them on its
            // first call, and for MinY and MaxY.
            xMin = minX;
            xMax = maxX;
            yMin = minY;
            yMax = maxY;
            globalPixels = globalPix;

            // charWidth is an estimate of the pixel width of one label character, used to shift
            // labels left and to center the vertical caption.
            float tickLength = 7f;
            float charWidth = 3.5f;

            // The scale is drawn into a new bitmap the size of the PictureBox, which then becomes
            // its Image.
            Bitmap b = new Bitmap(picBox.Width, picBox.Height);
            Graphics gr = Graphics.FromImage(b);
            gr.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            //DRAW THE VERTICAL AXIS
            if (maxY != minY)
            {
                int count;
                // One tick per increment from 0 up to maxY − minY. Example: minY 0, maxY 100,
                // increment 25 gives ticks at 0, 25, 50, 75 and 100, mapped to screenY 0, 22.5,
                // 45, 67.5 and 90 and drawn at y = 25 + 90 − screenY, that is from 115 up to 25.
                for (count = 0; count <= (int)((maxY - minY) / increment); count = count + 1)
                {
                    float yCoord = increment * count;
                    float screenY = yCoord * (barHeight / (maxY - minY));
                    gr.DrawLine(Pen, marginLeft, marginTop + barHeight - screenY, marginLeft - tickLength, marginTop + barHeight - screenY);

                    float adjustment = 7f;
                    // Pushes the label left by its character count times 3.5 pixels so longer
                    // numbers end near the tick, for example 10.5 pixels for "100".
                    float scalemargin = yCoord.ToString(CultureInfo.CurrentCulture).Length * charWidth;
                    gr.DrawString(yCoord.ToString(CultureInfo.CurrentCulture), labelFont, fontBrush, new PointF(marginLeft - scalemargin - AWK.aex(24075), marginTop + barHeight - screenY - adjustment));
                }
            }

            // Added to rotate the caption
            gr.RotateTransform(-90f, System.Drawing.Drawing2D.MatrixOrder.Append);
            // Rotating by −90 and then scaling by 1.5 sends a drawing point (x, y) to screen
            // (1.5y, −1.5x), so the negative x below lands the caption at a positive screen height
            // and the text runs upward. With a 10-character caption, x = −(45 + 25 + 17.5) = −87.5
            // and the text starts at screen (21, 131.25).
            gr.ScaleTransform(1.5f, 1.5f, System.Drawing.Drawing2D.MatrixOrder.Append);

            // Added to display vertical label on the left of the scale values
            gr.DrawString(verticalLabel, verticalLabelFont, fontBrush, new PointF(-(barHeight / 2 + marginTop + verticalLabel.Length * charWidth / 2f), 14f));
            picBox.Image = b;
        }

        public void DrawDataEnergyProfile(Graphics g, PictureBox picBox)
        {
            // Each of the three drawing steps resets the Graphics transform before drawing. The
            // order sets the layering: bars first, then axes, then the crosshairs on top.
            int w = 10;
            float h = 265f;
            g.ScaleTransform(1f, -1f);
            g.TranslateTransform(0, 40f - h / 2.02f);
            // The bar width of 10 given here is in DrawBarGraph's threefold-scaled units and is
            // separate from the barWidth field that MouseDown uses for hit testing.
            DrawBarGraph(g, ((ImageEnergyProfile)_barGraphEnergyProfile).GetEnergyValues(), w);
            DrawAxes(g, picBox);
            DrawCrossHairs(g, picBox);
        }

        /// <summary>
        /// This function determines what to do when the mouse is pressen on the pictureBox.
        /// </summary>
        /// <param name="picBox"></param>
        /// <param name="e"></param>
        /// <param name="PSECurrPt"></param>
        public void MouseDown(PictureBox picBox, MouseEventArgs e, Point PSECurrPt)
        {
            // Maps the pointer to a gray level by integer division by the 11-pixel barWidth field;
            // for example e.X = 57 gives level 5.
            int index = e.X / barWidth;
            if (e.Button == MouseButtons.Right)
            {
                mouseDownEnergyProfileIndex = index;
                // A drag starts only when the right button is pressed within the tolerance band of
                // that bar's current height.
                isDragEnergyLevel = IsPointInBarRange(e.Y, index);
                if (isDragEnergyLevel)
                {
                    float[] energyValues = ((ImageEnergyProfile)_barGraphEnergyProfile).GetEnergyValues();
                    // Moves the screen cursor vertically so it sits at the bar's current height, y
                    // = 442 − energy × 265. Example: energy 0.5 gives y = 309; pressing at e.Y =
                    // 300 gives rightY = −9, and the cursor moves 9 pixels down.
                    var y = (int)(442f - energyValues[index] * 265f);
                    var rightY = e.Y - y;
                    Point p = Cursor.Position;
                    Cursor.Position = new Point(p.X, p.Y - rightY);
                    // The cursor jump raises a MouseMove of its own; this flag makes MouseMove
                    // skip that one event so the jump does not write an energy value.
                    moved = true;
                }
            }
            picBox.Invalidate();
        }

        /// <summary>
        /// This Function Gets Called On The Mouse Move Event to draw the crosshairs
        /// </summary>
        /// <param name="picBox"></param>
        /// <param name="e"></param>
        public void MouseMove(PictureBox picBox, MouseEventArgs e)
        {
            // Runs once: while both scales still hold their initial 1.2 and viewHeight is 0, it
            // derives the scales from the ranges that PlotBarGraph stored and freezes viewHeight.
            // PlotBarGraph therefore has to run before the first mouse move.
            if (scaleX == 1.2f)
            {
                if (scaleY == 1.2f && viewHeight == 0)
                {
                    scaleX = (xMax - xMin + AWK.aex(24255)) / picBox.ClientRectangle.Width;
                    scaleY = (yMax - yMin) / barHeight;
                    viewHeight = picBox.ClientRectangle.Height;
                }
            }
            // Flips Y so it counts from the bottom of the control, matching the bottom-up
            // transform that DrawCrossHairs uses.
            mousePoint = new Point(e.X, picBox.ClientRectangle.Height - e.Y);
            // Clamps the flipped Y to the bar area between (height − 90 − 25) and (height − 25).
            // Example: with a 300-pixel control the band is 185..275, so a pointer near the top
            // edge at e.Y = 10 (flipped 290) becomes 275.
            if (mousePoint.Y <= picBox.ClientRectangle.Height - barHeight - marginTop)
            {
                mousePoint.Y = picBox.ClientRectangle.Height - barHeight - marginTop;
            }
            else if (mousePoint.Y >= picBox.ClientRectangle.Height - marginTop)
            {
                mousePoint.Y = picBox.ClientRectangle.Height - marginTop;
            }
            if (e.Button == MouseButtons.None)
            {
                // The 11-pixel divisor matches barWidth, so hovering and pressing resolve the same
                // pointer X to the same gray level.
                int rowIndicatorOffset = 11;
                var index = e.X / rowIndicatorOffset;
                picBox.Cursor = IsPointInBarRange(e.Y, index) ? Cursors.SizeNS : Cursors.Default;
                picBox.Invalidate();
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (isDragEnergyLevel)
                {
                    // The first move after MouseDown's cursor jump only clears the flag; the
                    // following moves apply the drag.
                    if (moved)
                    {
                        moved = false;
                    }
                    else
                    {
                        picBox.Cursor = Cursors.SizeNS;
                        // Maps the clamped height to 0..1 across the bar area. Example: viewHeight
                        // 300 puts the floor at 185, and mousePoint.Y = 230 gives (230 − 185) / 90
                        // = 0.5. Refresh repaints at once so the bar follows the pointer.
                        float energyValue = (mousePoint.Y - (viewHeight - barHeight - marginTop)) / barHeight;
                        SetEnergyValue(energyValue, mouseDownEnergyProfileIndex);
                    }
                }
                else
                {
                    picBox.Cursor = Cursors.Default;
                }
                picBox.Refresh();
            }
            else
            {
                picBox.Cursor = Cursors.Default;
                picBox.Invalidate();
            }
        }

        public void MouseUp(PictureBox picBox, MouseEventArgs e)
        {
            // Ends the drag and clears the selection; no repaint is requested here, so the
            // highlight stays until the next paint.
            mouseDownEnergyProfileIndex = -1;
            isDragEnergyLevel = false;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Name
        /// </summary>        
        public string Name
        {
            get
            {
                return ((ImageEnergyProfile)_barGraphEnergyProfile).Description;
            }
            set
            {
                ((ImageEnergyProfile)_barGraphEnergyProfile).Description = value;
            }
        }

        ///<summary>
        /// Gets the edit mode of the energy profile
        /// </summary>
        public EnergyProfileEditMode EnergyProfileEditMode
        {
            get
            {
                // This editor always reports overlap editing, which is the mode ConvertFrom
                // returns unchanged.
                return EnergyProfileEditMode.EditOverlap;
            }
        }

        public void CreateProfile(ImageEnergyProfile profile)
        {
            EnergyProfile.Copy(profile);
        }

        /// <summary>
        /// Gets the pixels of the raster
        /// </summary>
        public int[] GetPixels()
        {
            // Hands out the stored array itself, so changes to it alter what the editor draws and
            // which grid rows it builds.
            return globalPixels;
        }

        /// <summary>
        /// Sets the pixels of the raster
        /// </summary>
        public void SetPixels(int[] pixels)
        {
            globalPixels = pixels;
        }

        /// <summary>
        /// Creates a preview image of the energy profile
        /// </summary>
        public static Bitmap CreatePreviewBitmap(BarGraphEnergyProfile profile, int width, int height)
        {
            // The caller receives the bitmap and is responsible for disposing it.
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.FromArgb(255, 255, 255));
            Pen gridPen = new Pen(Color.FromArgb(0, 0, 0));
            // Prepended transforms translate by −height first and then scale by 1.5, so a drawing
            // point (x, y) lands at screen (1.5x, 1.5(y − height)).
            g.ScaleTransform(1.5f, 1.5f);
            g.TranslateTransform(0f, -bitmap.Height);
            IxtadorPoint topLeft = new IxtadorPoint(5f, 5f);
            IxtadorPoint bottomRight = new IxtadorPoint(width - 10, height - 10);
            g.DrawRectangle(gridPen, topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
            int lineCount = 10;
            for (int i = 1; i < lineCount; i++)
            {
                // Nine evenly spaced lines, each at a step of one eleventh of the span. Example:
                // width 120 spans 105 units, so the lines fall about 9.55 units apart.
                float x = i * (bottomRight.X - topLeft.X) / 11f;
                g.DrawLine(gridPen, x, topLeft.Y, x, bottomRight.Y);
            }
            for (int j = 1; j < lineCount; j++)
            {
                float y = j * (bottomRight.Y - topLeft.Y) / 11f;
                g.DrawLine(gridPen, topLeft.X, y, bottomRight.X, y);
            }
            Pen valuePen = new Pen(Color.Blue);
            int k = 0;
            while (k < profile.EnergyProfile.Count)
            {
                float energyValue = profile.EnergyProfile[k].EnergyValue;
                // One line per profile entry at x = k × width / 32, running from y = 2 to the
                // energy value times the bitmap height.
                g.DrawLine(valuePen, k * width / 32f, 2f, k * width / 32f, energyValue * height);
                k++;
            }
            return bitmap;
        }

        /// <summary>
        /// Sets the properties of the grid where the properties of the selected energy level will appear
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="isRasterProfileMode">true if the energy profile is for badge tag raster</param>
        public void SetGridProperties(DataGridViewX dgv, bool isRasterProfileMode)
        {
            // Detaches and clears the old binding and columns first so a repeated call does not
            // add columns twice or leave stale rows.
            dgv.DataSource = null;
            dgv.Columns.Clear();
            dgv.Refresh();
            gridVMBindingSource = new BindingSource();
            foreach (var it in _barGraphEnergyProfile.EnergyProfile)
            {
                // The parameter hides the field of the same name. Outside raster mode, only gray
                // levels that occur in the pixel array get a row; in raster mode every level is
                // listed.
                if (!isRasterProfileMode)
                {
                    if (isRasterProfileMode || !PixelEnergyProfileEditingHelper.ContainsValue(globalPixels, it.IntensityValue))
                    {
                        continue;
                    }
                }
                // Each row wraps the live GrayLevelValue together with this editor, so edits made
                // in the grid write straight into the profile.
                var evm = new GrayLevelVM
                {
                    BarGraphManipulatorServices = this,
                    GrayLevelValue = it
                };
                gridVMBindingSource.Add(evm);
            }

            // Automatic column generation is turned off, so only the gray level and energy value
            // columns added below appear.
            dgv.AutoGenerateColumns = false;
            dgv.AutoSize = true;
            dgv.DataSource = gridVMBindingSource;
            dgv.BackgroundColor = Color.Gray;
            var intColDeg = dgv.Columns.Add(GetGrayLevelColumn());
            var intColDelay = dgv.Columns.Add(GetEnergyValueColomn());
        }

        /// <summary>
        /// Gets the joined gray levels
        /// </summary>
        public string JoinedGrayLevels
        {
            get
            {
                return ((ImageEnergyProfile)_barGraphEnergyProfile).NonMarkingGrayLevels;
            }
            set
            {
                ((ImageEnergyProfile)_barGraphEnergyProfile).NonMarkingGrayLevels = value;
            }
        }

        /// <summary>
        /// Gets where the mouse is going to set a new point
        /// </summary>
        public PointF PointToAdd
        {
            get
            {
                // X is the scaled pointer position rounded down. Y is measured from the bottom of
                // the bar area and multiplied by scaleY without adding yMin. Example: yMax − yMin
                // = 180 makes scaleY 2, so a pointer 45 pixels above the floor gives 90.
                float pointToAddX = (float)Math.Floor((double)(mousePoint.X * scaleX)); //X-axis
                float pointToAddY = (mousePoint.Y - (viewHeight - barHeight - marginTop)) * scaleY;//Y-axis
                return new PointF(pointToAddX, pointToAddY);
            }
        }

        /// <summary>
        /// Occures when the cell is clicked
        /// </summary>        
        public void CellClicked(DataGridViewCellEventArgs e)
        {
            // Clicking the handled column flips the anchor flag of the row's level, reinterpolates
            // the profile and notifies listeners.
            if (e.ColumnIndex == 2 && e.RowIndex > 0)
            {
                if (gridVMBindingSource != null)
                {
                    ((GrayLevelVM)gridVMBindingSource[e.RowIndex]).OverlapEnabledValueForDataGrid = !((GrayLevelVM)gridVMBindingSource[e.RowIndex]).OverlapEnabledValueForDataGrid;
                    // The change only reaches the displayed values after this recompute.
                    PerformProfileEditing();
                }
                if (evtEnergyProfileValueChanged != null)
                {
                    evtEnergyProfileValueChanged(this, new EventArgs());
                }
            }
        }

        public object GetScaleObject(int column, int yValue)
        {
            // Column 0 maps yValue 1..19 to "05".."95" in steps of 5 and 20 to "999"; column 1
            // maps 1..20 to "-0.5%".."-10%" in steps of 0.5. For example, yValue 7 gives "35" or
            // "-3.5%". Any other column or yValue returns null.
            if ((column < 10))
            {
                switch (column)
                {
                    case 0:
                        if ((yValue == 20))
                        {
                            return string.Format("999");
                        }

                        if ((yValue == 19))
                        {
                            return string.Format("95");
                        }

                        if ((yValue == 18))
                        {
                            return string.Format("90");
                        }

                        if ((yValue == 17))
                        {
                            return string.Format("85");
                        }

                        if ((yValue == 16))
                        {
                            return string.Format("80");
                        }

                        if ((yValue == 15))
                        {
                            return string.Format("75");
                        }

                        if ((yValue == 14))
                        {
                            return string.Format("70");
                        }

                        if ((yValue == 13))
                        {
                            return string.Format("65");
                        }

                        if ((yValue == 12))
                        {
                            return string.Format("60");
                        }

                        if ((yValue == 11))
                        {
                            return string.Format("55");
                        }

                        if ((yValue == 10))
                        {
                            return string.Format("50");
                        }

                        if ((yValue == 9))
                        {
                            return string.Format("45");
                        }

                        if ((yValue == 8))
                        {
                            return string.Format("40");
                        }

                        if ((yValue == 7))
                        {
                            return string.Format("35");
                        }

                        if ((yValue == 6))
                        {
                            return string.Format("30");
                        }

                        if ((yValue == 5))
                        {
                            return string.Format("25");
                        }

                        if ((yValue == 4))
                        {
                            return string.Format("20");
                        }

                        if ((yValue == 3))
                        {
                            return string.Format("15");
                        }

                        if ((yValue == 2))
                        {
                            return string.Format("10");
                        }

                        if ((yValue == 1))
                        {
                            return string.Format("05");
                        }
                        break;
                    case 1:
                        if ((yValue == 20))
                        {
                            return string.Format("-10%");
                        }

                        if ((yValue == 19))
                        {
                            return string.Format("-9.5%");
                        }

                        if ((yValue == 18))
                        {
                            return string.Format("-9.0%");
                        }

                        if ((yValue == 17))
                        {
                            return string.Format("-8.5%");
                        }

                        if ((yValue == 16))
                        {
                            return string.Format("-8.0%");
                        }

                        if ((yValue == 15))
                        {
                            return string.Format("-7.5%");
                        }

                        if ((yValue == 14))
                        {
                            return string.Format("-7.0%");
                        }

                        if ((yValue == 13))
                        {
                            return string.Format("-6.5%");
                        }

                        if ((yValue == 12))
                        {
                            return string.Format("-6.0%");
                        }

                        if ((yValue == 11))
                        {
                            return string.Format("-5.5%");
                        }

                        if ((yValue == 10))
                        {
                            return string.Format("-5.0%");
                        }

                        if ((yValue == 9))
                        {
                            return string.Format("-4.5%");
                        }

                        if ((yValue == 8))
                        {
                            return string.Format("-4.0%");
                        }

                        if ((yValue == 7))
                        {
                            return string.Format("-3.5%");
                        }

                        if ((yValue == 6))
                        {
                            return string.Format("-3.0%");
                        }

                        if ((yValue == 5))
                        {
                            return string.Format("-2.5%");
                        }

                        if ((yValue == 4))
                        {
                            return string.Format("-2.0%");
                        }

                        if ((yValue == 3))
                        {
                            return string.Format("-1.5%");
                        }

                        if ((yValue == 2))
                        {
                            return string.Format("-1.0%");
                        }

                        if ((yValue == 1))
                        {
                            return string.Format("-0.5%");
                        }
                        break;
                }
            }
            return null;
        }

        public bool PEnabled
        {
            get
            {
                // Shares validationsEnabled with PadEnabled.
                return validationsEnabled;
            }
            set
            {
                validationsEnabled = value;
            }
        }

        public void Import(List<IxtadorPoint> profile)
        {
            // Replaces every level with the converted points and fixes all of them.
            LoadProfile(profile);
        }

        /// <summary>
        /// Converts the profile of another editor to this editor
        /// </summary>
        public QVK ConvertFrom(QVK editor)
        {
            // editMode picks the branch: point-mode editors are rebuilt through LoadProfile and
            // this editor is returned, overlap-mode editors already match and need no conversion,
            // and any other mode gives null.
            var editMode = editor.I;
            if (editMode == EnergyProfileEditMode.EditPoints)
            {
                // Uses an as cast, so an editor of a different type gives null and the next line
                // throws.
                var pointEditor = editor as NVK;
                LoadProfile(pointEditor.BB);
                return this;
            }
            if (editMode == EnergyProfileEditMode.EditOverlap)
            {
                return this;
            }
            return null;
        }

        private void LoadProfile(IList<IxtadorPoint> profile)
        {
            // Rebuilds the list from scratch with the same index-equals-gray-level rule that the
            // constructors use.
            _barGraphEnergyProfile.EnergyProfile.Clear();
            var convertedProfile = PixelEnergyProfileEditingHelper.ConvertEnergyProfileToPoints(profile);
            // Inserting at 0 while counting down leaves convertedProfile[i] at list index i with
            // IntensityValue i.
            for (int i = convertedProfile.Length - 1; i >= 0; i--)
            {
                GrayLevelValue gV = new GrayLevelValue();
                gV.EnergyValue = convertedProfile[i];
                gV.IntensityValue = i;
                // Every loaded level is an anchor, so the recompute that follows keeps the
                // imported values; a level later freed in the grid is interpolated between its
                // loaded neighbours.
                gV.OverlapEnabled = false;
                _barGraphEnergyProfile.EnergyProfile.Insert(0, gV);
            }
            PerformProfileEditing();
        }
        /// <summary>
        /// This fuction calculates the energy values of the gray levels
        /// that are not fixed by linear interpolation between the fixed ones.
        /// </summary>
        private void PerformProfileEditing()
        {
            // Relies on EnergyProfile[k].IntensityValue == k, because gray levels are used
            // directly as list indexes during the search.
            var elementCount = _barGraphEnergyProfile.EnergyProfile.Count;

            // Walks from the top level down and updates values in place, so a fallback end above
            // the current level already holds its new value in this pass, while one below still
            // holds its old value.
            for (var i = elementCount - 1; i >= 0; i--)
            {
                var grayLevelValue = _barGraphEnergyProfile.EnergyProfile[i];
                var grayLevel = grayLevelValue.IntensityValue;
                // Fixed levels are never rewritten here; only free levels are recomputed.
                if (grayLevelValue.OverlapEnabled)
                {
                    var previousIndex = grayLevel;

                    var nextIndex = grayLevel;
                    var previousGoodIndex = grayLevel;
                    var nextGoodIndex = grayLevel;
                    var profileCount = _barGraphEnergyProfile.EnergyProfile.Count;
                    var foundNextGoodValue = false;
                    var foundPreviousGoodValue = false;

                    // Scans upward for the first fixed level. On the way, previousGoodIndex tracks
                    // the last scanned level found in the pixel array, so if the scan runs off the
                    // end it holds the highest such level at or above the current one.
                    for (var j = grayLevel; j < profileCount; j++)
                    {
                        if (globalPixels != null && PixelEnergyProfileEditingHelper.ContainsValue(globalPixels, j))
                        {
                            previousGoodIndex = j;
                        }

                        if (_barGraphEnergyProfile.EnergyProfile[j].OverlapEnabled)
                            continue;

                        foundNextGoodValue = true;
                        nextIndex = j;
                        break;
                    }
                    // With no fixed level above, the upper end falls back to that pixel level, or
                    // to the current level if none was found.
                    if (!foundNextGoodValue)
                        nextIndex = previousGoodIndex;

                    // Mirrors the upward scan: looks downward for the first fixed level while
                    // nextGoodIndex tracks the lowest scanned level found in the pixels.
                    for (var j = grayLevel; j >= 0; j--)
                    {
                        if (globalPixels != null)
                        {
                            if (PixelEnergyProfileEditingHelper.ContainsValue(globalPixels, j))
                            {
                                nextGoodIndex = j;
                            }
                        }

                        if (_barGraphEnergyProfile.EnergyProfile[j].OverlapEnabled)
                            continue;

                        foundPreviousGoodValue = true;
                        previousIndex = j;
                        break;
                    }
                    // With no fixed level below, the lower end falls back the same way.
                    if (!foundPreviousGoodValue)
                        previousIndex = nextGoodIndex;

                    // Linear interpolation: E = E[prev] + (level − prev) × (E[next] − E[prev]) /
                    // (next − prev). Example: prev 4 holds 0.2 and next 8 holds 0.6, so level 6
                    // gets 0.2 + 2 × 0.4 / 4 = 0.4.
                    grayLevelValue.EnergyValue = _barGraphEnergyProfile.EnergyProfile[previousIndex].EnergyValue +
                        (float)(grayLevel - previousIndex) * (_barGraphEnergyProfile.EnergyProfile[nextIndex].EnergyValue -
                        _barGraphEnergyProfile.EnergyProfile[previousIndex].EnergyValue) / (nextIndex - previousIndex);
                }
            }
        }

        private void DrawBarGraph(Graphics g, float[] energyValues, int barWidth)
        {
            // Prepended transforms translate first and scale by 3 after, so bar i starts at screen
            // x = 3 × (i × barWidth + 3); with the width of 10 from DrawDataEnergyProfile, bar 2
            // starts at 69 and is 30 pixels wide.
            g.ResetTransform();
            g.ScaleTransform(3, 3);
            g.TranslateTransform(3f, 40f - 265f / 2.02f);
            // The parameter barWidth hides the field, so bar widths here come from the caller.
            for (int i = 0; i < energyValues.Length; i++)
            {
                // Levels present in the pixel array use the markable colors, the others the
                // non-markable ones, and the picked bar uses the selected variant of either.
                // Heights are energy times 75 or 80 drawing units.
                if (PixelEnergyProfileEditingHelper.ContainsValue(globalPixels, i))
                {
                    if (mouseDownEnergyProfileIndex == i)
                    {
                        g.FillRectangle(selectedFillBrush, i * barWidth, 35f,
                            barWidth, energyValues[i] * 80f);
                    }
                    else
                    {
                        g.FillRectangle(fillBrush, i * barWidth, 28f,
                            barWidth, energyValues[i] * 75f);
                    }
                }
                else
                {
                    if (mouseDownEnergyProfileIndex == i)
                    {
                        g.FillRectangle(selectedFillNonMarkableBrush, i * barWidth, 32f,
                        barWidth, energyValues[i] * 80f);
                    }
                    else
                    {
                        g.FillRectangle(fillNonMarkableBrush, i * barWidth, 28.1f,
                        barWidth, energyValues[i] * 80f);
                    }
                }

                // Every bar, markable or not, also gets an outline at a height of energy × 80.
                g.DrawRectangle(NotIncludeEnergyPen, i * barWidth, 28.8f, barWidth,
                    energyValues[i] * 80f);

                // Outside raster mode, fixed levels get a red square so the user can tell anchors
                // from interpolated levels.
                if (!isRasterProfileMode)
                {
                    //Draws a small mark for the energy value that is fixed and therefore not recalculated with the energy profile
                    if (!_barGraphEnergyProfile.EnergyProfile[i].OverlapEnabled)
                    {
                        g.FillRectangle(selectedRedFillBrush, i * barWidth, 25,
                            selected_Red_Diameter, selected_Red_Diameter);
                    }
                }
            }
        }

        private void DrawAxes(Graphics g, PictureBox picBox)
        {
            // Vertical grid lines are drawn every step pixels across the control, and every
            // scaleLabelCount-th line is labelled with its running line number.
            g.ResetTransform();
            //Draw vertical lines
            int step = AWK.A(24667);
            int count = 0;
            int scaleLabelCount = AWK.A(24671);
            for (int x = 0; x < picBox.Width; x = x + step)
            {
                g.DrawLine(Pen, new PointF(x, 311f), new PointF(x, 44f));
                if (count % scaleLabelCount == 0)
                {
                    string drawString = count.ToString(CultureInfo.CurrentCulture);
                    // The label is drawn untransformed just below the grid, at 311 × 1.01 ≈ 314.1
                    // pixels.
                    g.ResetTransform();
                    g.DrawString(drawString, labelFont, fontBrush,
                        new PointF(x, 311f * 1.01f));
                    float adjustValue = 8f / 1.75f;
                    // The transform is left at a threefold scale shifted by about (1, 37.74), so
                    // the lines drawn after a label, including the horizontal ones below, use this
                    // transform.
                    g.ScaleTransform(3f, 3f);
                    g.TranslateTransform(1f, 40f - adjustValue / 2.02f);
                }
                count = count + 1;
            }
            //Draw horisontal lines
            for (float y = 0; y <= 535.3f; y = y + 1.5f)
            {
                // Horizontal lines are spaced 1.5 units apart from 0 up to 535.3, each spanning
                // from x = 1.5 to the control width.
                g.DrawLine(Pen, new PointF(1.5f, y), new PointF(picBox.Width, y));
            }
        }

        /// <summary>
        /// Checks if the mouse cursor is in the bar energy level
        /// </summary>
        /// <param name="mouseYPosition">The position of the mouse</param>
        /// <param name="index">The index of the gray level</param>
        /// <returns>Returns "true" if the mouse is in the energy level bar else "false"</returns>
        private bool IsPointInBarRange(int mouseYPosition, int index)
        {
            // Converts the pointer Y to a height as 14 − mouseY, so only pointers at Y ≤ 14 can
            // pass the first check.
            float yPosition = 11 - mouseYPosition + 3;
            if (yPosition >= 0f)
            {
                if (yPosition <= AWK.aex(24751))
                {
                    // A hit needs the bar's drawn height (energy × 80) within radius × 3 = 9 units
                    // of that height. Example: mouseY 10 gives 4, energy 0.1 draws at 8, and the
                    // difference of 4 counts as a hit.
                    if (Math.Abs(((ImageEnergyProfile)_barGraphEnergyProfile).GetEnergyValues()[index] * 80f - yPosition) <= radius * 3)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Changes the Y value of a grayLevel value on the graph and refreshes the graph
        /// </summary>        
        /// <param name="newYValue">The new Y value to add to the graph</param>
        private void SetEnergyValue(float newYValue, int index)
        {
            // Writes the dragged value and makes the level an anchor, so the interpolation that
            // follows keeps it and bends the free levels around it. It raises no change event.
            _barGraphEnergyProfile.EnergyProfile[index].EnergyValue = newYValue;
            // Without fixing the level, PerformProfileEditing would at once overwrite the new
            // value with an interpolated one.
            _barGraphEnergyProfile.EnergyProfile[index].OverlapEnabled = false;
            PerformProfileEditing();
        }

        /// <summary>
        /// Gets the styles of the grids columns
        /// </summary>  
        private static DataGridViewColumn GetOverlapEnabledColumn()
        {
            return new
            DataGridViewCheckBoxColumn
            {
                DataPropertyName = VPK.BarGraphEnergyProfileObject_OverlapEnabledValueForDataGrid,
                Name = VPK.DynamicUIData_ImagePropertyGrid_Port3ComboItem,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleLeft } }
            };
        }

        /// <summary>
        /// Gets the styles of the grids columns
        /// </summary>  
        private static DataGridViewColumn GetEnergyValueColomn()
        {
            // The column binds to the energy value property of each GrayLevelVM row, with a
            // left-aligned header.
            return new
            DataGridViewTextBoxColumn
            {
                DataPropertyName = VPK.BarGraphEnergyProfileObject_EnergyValueForDataGrid,
                Name = VPK.BarGraphEnergyProfileObject_EnergyValue,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleLeft } }
            };
        }

        /// <summary>
        /// Gets the styles of the grid columns
        /// </summary>  
        private static DataGridViewColumn GetGrayLevelColumn()
        {
            // Gray level values are shown read-only and left-aligned; only the energy column can
            // be edited.
            var dataGridViewColumn = new DataGridViewTextBoxColumn
            {
                DataPropertyName = VPK.BarGraphEnergyProfileObject_IntensityValue,
                Name = VPK.BarGraphEnergyProfileObject_GrayLevel,
                HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleLeft } },
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleLeft },
                ReadOnly = true
            };

            return dataGridViewColumn;
        }

        /// <summary>
        /// Draws the crosshairs at the mouse position
        /// </summary>
        /// <param name="g"></param>
        /// <param name="picBox"></param>
        private void DrawCrossHairs(Graphics g, PictureBox picBox)
        {
            g.ResetTransform();
            // Appended flip and shift make Y count upward from the bottom of the control, matching
            // the flipped mousePoint, so the lines cross at the pointer.
            g.ScaleTransform(1f, -1f, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.TranslateTransform(0, picBox.ClientRectangle.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
            float currentX = mousePoint.X;
            float currentY = mousePoint.Y;

            //draws horizontal line
            g.DrawLine(selected_BorderPen, 1f, currentY, picBox.ClientRectangle.Width, currentY);
            //draws vertical line
            g.DrawLine(selected_BorderPen, currentX, 1f, currentX, picBox.ClientRectangle.Height);
        }
        #endregion

        #region [properties]
        /// <summary>
        /// Y coordinate of minimum user-view
        /// </summary>
        public float MinY
        {
            get
            {
                // Holds the minY last passed to PlotBarGraph, or 0 before the first plot.
                return yMin;
            }
        }

        /// <summary>
        /// Y coordinate of maximum user-view
        /// </summary>
        public float MaxY
        {
            get
            {
                // Holds the maxY last passed to PlotBarGraph, or 0 before the first plot.
                return yMax;
            }
        }

        /// <summary>
        /// Invalidates the profile chart after any changes have been made
        /// </summary>
        public void InvalidateProfileChart()
        {
            // Recomputes the free levels after outside edits and then notifies listeners; it does
            // not repaint, so the host still has to invalidate the PictureBox.
            PerformProfileEditing();
            if (evtEnergyProfileValueChanged != null)
            {
                evtEnergyProfileValueChanged(this, new EventArgs());
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Releases the drawing resources now and tells the garbage collector that no
            // finalization is needed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first do nothing.
            if (disposed == false)
            {
                if (disposing)
                {
                    if (labelFont != null)
                        labelFont.Dispose();
                    if (verticalLabelFont != null)
                        verticalLabelFont.Dispose();
                    if (Pen != null)
                        Pen.Dispose();
                    if (fontBrush != null)
                        fontBrush.Dispose();
                    if (fillBrush != null)
                        fillBrush.Dispose();
                    if (selectedFillBrush != null)
                        selectedFillBrush.Dispose();
                    if (fillNonMarkableBrush != null)
                        fillNonMarkableBrush.Dispose();
                    if (selectedFillNonMarkableBrush != null)
                        selectedFillNonMarkableBrush.Dispose();
                    if (selected_BorderPen != null)
                        selected_BorderPen.Dispose();
                    if (selectedRedFillBrush != null)
                        selectedRedFillBrush.Dispose();
                    if (NotIncludeEnergyPen != null)
                        NotIncludeEnergyPen.Dispose();
                    if (gridVMBindingSource != null)
                        gridVMBindingSource.Dispose();
                }

                // Fields are nulled whether or not disposing is true, so later drawing calls fail
                // rather than use released resources.
                labelFont = null;
                verticalLabelFont = null;
                Pen = null;
                fontBrush = null;
                fillBrush = null;
                selectedFillBrush = null;
                fillNonMarkableBrush = null;
                selectedFillNonMarkableBrush = null;
                selected_BorderPen = null;
                selectedRedFillBrush = null;
                NotIncludeEnergyPen = null;
                gridVMBindingSource = null;
                disposed = true;
            }
        }
        #endregion

        #region Public Properties/Methods

        public bool PadEnabled
        {
            get
            {
                // Reads the same field as PEnabled.
                return validationsEnabled;
            }
            set
            {
                validationsEnabled = value;
            }
        }
        #endregion
    }
}
