using DevComponents.DotNetBar.Controls;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
    internal class BarGraphEnergyProfileManipulator : IEnergyProfileObjectManipulator, IBarGraphEnergyProfileManipulatorServices, IDisposable
    {
        /// <summary>
        /// Reference parent PixelEnergyProfiler for some reason...
        /// </summary>
        private IPixelEnergyProfiler pixelEnergyProfiler;
        /// <summary>
        /// Get bargraph energy profile
        /// </summary>
        private BarGraphEnergyProfile barGraphEnergyProfile
        {
            get
            {
                // Read through the profiler on every access, so a profile replaced there is picked
                // up without rebinding.
                return this.pixelEnergyProfiler.BarEnergyProfile;
            }
        }
        /// <summary>
        /// Resolution of the X axis
        /// </summary>
        private float scaleX = -1;
        /// <summary>
        /// Resolution of the Y axis
        /// </summary>
        private float scaleY = -1;
        /// <summary>
        /// gml::x for gridlines
        /// </summary>
        private int mainViewStartLocationX = 64;
        /// <summary>
        /// gml::y for gridlines
        /// </summary>
        private int mainViewStartLocationY = 7;
        /// <summary>
        /// Values 0..1 map onto these 256 pixel rows, starting at row 7, so the plot spans client
        /// rows 7 (value 1) to 263 (value 0). DrawBars, DrawPadMouseDown, DrawBarGrids and
        /// OnBarEditingHotSpot use 263, 256, 265 and 7 as literals, so changing these fields alone
        /// moves only part of the drawing.
        /// </summary>
        private int mainViewHeight = 256;
        private int mainPicBoxHeight = -1;
        /// <summary>
        /// Points per bar
        /// </summary>
        private int pixelsPerBar = 8;
        private int editingCircleRadius = 3;
        /// <summary>
        /// -1 means no bar is selected.
        /// </summary>
        private int selectedBar = -1;
        private Font gridLableFont = new Font(Customize.Resource.LocalizingResources.ArialFontName, 8);
        private Font gridCoordinateFont = new Font(Customize.Resource.LocalizingResources.ArialFontName, 6);
        private SolidBrush existingGrayLevelBrush = new SolidBrush(Color.FromArgb(49, 125, 240));
        private SolidBrush existingGrayLevelSelectBrush = new SolidBrush(Color.FromArgb(191, 80, 55));
        private SolidBrush nonExistingGrayLevelBrush = new SolidBrush(Color.FromArgb(202, 209, 218));
        private SolidBrush nonExistingGrayLevelSelectBrush = new SolidBrush(Color.FromArgb(191, 80, 55));
        private Pen transpearentBlackPen = new Pen(Color.FromArgb(80, Color.Red), 0);
        private SolidBrush indicatorBrush = new SolidBrush(Color.FromArgb(255, 17, 227));
        private int indicatorHeight = 8;
        private int indicatorWidth = 8;
        private Pen blackPen = new Pen(Color.FromArgb(159, 164, 175), 0);
        private bool barDraggingStarted;
        private PointF currentMousePoint;
        private float minimumX;
        private float maximumX;
        private float minimumY;
        private float maximumY;
        private bool isDisposed = false;

        /// <summary>
        /// Get binding data for the grid
        /// </summary>
        private BindingSource bindingSource;

        private Boolean jstClicked = false;

        private Pen gridDrawingPen = null;
        private Brush fontBrush = null;

        /// <summary>
        /// It is not permited to create parameter-less instance.
        /// </summary>
        internal BarGraphEnergyProfileManipulator()
        {
            // Throws InvalidCastException unless the DotNetBar global renderer is an
            // Office2007Renderer. The text colour from its theme is used for all grid lines and
            // labels.
            var cacheColor = ((DevComponents.DotNetBar.Rendering.Office2007Renderer)DevComponents.DotNetBar.Rendering.GlobalManager.Renderer).ColorTable.CheckBoxItem.Default.Text;
            this.gridDrawingPen = new Pen(cacheColor, 0);
            // A zero pen width draws one device pixel wide whatever the transform, so grid lines
            // stay thin under the 256× vertical scale used in Draw.
            this.gridDrawingPen.Width = 0; //http://stackoverflow.com/questions/8141247/how-thick-is-a-2d-line-not-given-the-width
            this.fontBrush = new SolidBrush(cacheColor);
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="pixelEnergyProfiler">PixelEnergyProfiler object which contains objects required in this class. This is actual only one initializer permited.</param>
        public BarGraphEnergyProfileManipulator(IPixelEnergyProfiler pixelEnergyProfiler)
            : this()
        {
            this.pixelEnergyProfiler = pixelEnergyProfiler;
        }

        #region IEnergyProfileObjectManipulator Members

        /// <summary>
        /// Sets the Background of the energy profile picture box according to configuration.
        /// </summary>
        /// <param name="pictureBoxBackground">The picture box background - to set the background on.</param>
        /// <param name="pictureBoxCanvas">The picture box canvas on which the bars are drawn.</param>
        /// <param name="minimumX">The minimum gray level value.</param>
        /// <param name="maximumX">The maximum gray level value.</param>
        /// <param name="minimumY">The minimum processing time value.</param>
        /// <param name="maximumY">The maximum processing time value.</param>
        /// <param name="unitLengthY">The unit length of processing time value.</param>
        /// <param name="axisXName">Name of the axis X.</param>
        /// <param name="axisYName">Name of the axis Y.</param>
        public void SetBackground(PictureBox pictureBoxBackground, PictureBox pictureBoxCanvas, float minimumX, float maximumX, float minimumY, float maximumY, float unitLengthY, string axisXName, string axisYName)
        {
            this.minimumX = minimumX;
            this.maximumX = maximumX;
            this.minimumY = minimumY;
            this.maximumY = maximumY;

            const float gridLabelOffset = 5.0f;
            const float fontSize = 5.0f;

            Bitmap currentImage = new Bitmap(pictureBoxBackground.Width, pictureBoxBackground.Height);
            Graphics g = Graphics.FromImage(currentImage);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Truncated, so a partial top step is dropped: a range of 100 with unit 30 gives
            // labels 0, 30, 60 and 90. unitLengthY must be positive and maximumY above minimumY
            // for a finite count.
            int coordinays = (int)(((maximumY - minimumY) / unitLengthY));

            for (int i = 0; i <= coordinays; i++)
            {
                float gridCoordinate = (unitLengthY * i);
                // Pixels above row 263 for this label, e.g. a range of 100 with unit 25 puts the
                // labels 0 px, 64 px, … 256 px above it.
                float gridUnitInPixel = (float)gridCoordinate * (float)(this.mainViewHeight / (this.maximumY - this.minimumY));
                g.DrawLine(this.gridDrawingPen, this.mainViewStartLocationX, this.mainViewStartLocationY + this.mainViewHeight - gridUnitInPixel, this.mainViewStartLocationX - gridLabelOffset, this.mainViewStartLocationY + this.mainViewHeight - gridUnitInPixel);
                const float fontHeightOffset = 4.0f;
                const float fontWidthOffset = fontSize;
                // Estimates the label width at 5 px per character so the text ends left of the
                // tick, which runs from x 64 to 59. E.g. "25" is 10 px wide and starts at x 49.
                float widthSum = (gridCoordinate).ToString(System.Globalization.CultureInfo.CurrentCulture).Length * fontWidthOffset;
                g.DrawString((gridCoordinate).ToString(System.Globalization.CultureInfo.CurrentCulture), this.gridCoordinateFont, this.fontBrush, new PointF(this.mainViewStartLocationX - widthSum - 5.0f, this.mainViewStartLocationY + this.mainViewHeight - gridUnitInPixel - fontHeightOffset));
            }
            // Rotating by 90° and then negating both axes gives a net 270° turn, so the Y axis
            // name reads bottom to top. A drawing point (x, y) ends up at screen (y, -x).
            g.RotateTransform(90.0F, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.ScaleTransform(-1, -1, System.Drawing.Drawing2D.MatrixOrder.Append);

            // Centres the name on row 135, the middle of rows 7..263, estimating half the text
            // length as 2.5 px per character. It is drawn 15 px from the left edge.
            g.DrawString(axisYName, this.gridLableFont, this.fontBrush, new PointF(-(this.mainViewHeight / 2 + this.mainViewStartLocationY + axisYName.Length * fontSize / 2), 15));
                pictureBoxBackground.Image = currentImage;
            }

        /// <summary>
        /// Draws the object according to current edit mode. 
        /// </summary>
        /// <param name="graphics">The graphics surface of picture box on which the energy profile should be drawn</param>
        public void Draw(Graphics graphics, PictureBox pictureBoxCanvas)
        {
            // Must equal pixelsPerBar, because DrawPadMouseDown picks the bar as e.X /
            // pixelsPerBar while the bars are laid out every stepX pixels.
            const int stepX = 8;//PixelsPerBar;
            const float pictureBoxCanvasYOffset = 7.0f;

            // Together with the next line this maps y to 263 - 256*y: value 0 lands on row 263 and
            // value 1 on row 7, so later drawing can use 0..1 directly.
            graphics.ScaleTransform(1, -(this.mainViewHeight));
            graphics.TranslateTransform(0, -1 - (pictureBoxCanvasYOffset / (float)this.mainViewHeight));
            this.DrawBars(graphics, this.barGraphEnergyProfile.GetEnergyValues(), stepX);
            this.DrawBarGrids(graphics, pictureBoxCanvas, stepX);
            this.DrawSupports(graphics, pictureBoxCanvas);
        }

        /// <summary>
        /// Responds to mouse down event on main drawing pad of energy profile.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        public void DrawPadMouseDown(PictureBox pictureBoxCanvas, System.Windows.Forms.MouseEventArgs e, Point absoluteLocation)
        {
            // Bars are 8 px slots, e.g. X 45 gives bar 5. The selection is set even when no drag
            // starts.
            int barNumber = e.X / this.pixelsPerBar;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.selectedBar = barNumber;
                this.barDraggingStarted = this.OnBarEditingHotSpot(e.Y, barNumber);

                if (this.barDraggingStarted)
                {
                    var values = this.barGraphEnergyProfile.GetEnergyValues();
                    // Converts the bar value to its client row, e.g. 0.5 gives 263 - 128 = 135.
                    int xCoordinate = (int)(263f - (values[barNumber] * 256));

                    int delta = (e.Y - xCoordinate);
                    // Moves the system pointer by the miss distance so it sits exactly on the bar
                    // top, and the first drag step does not make the bar jump to the offset grab
                    // point.
                    Cursor.Position = new Point(Cursor.Position.X, Cursor.Position.Y - delta);
                    // The next left-button move only clears this flag and leaves the value
                    // unchanged, so the move caused by the pointer jump is not applied as an edit.
                    this.jstClicked = true;
                }
            }
            pictureBoxCanvas.Invalidate();
        }

        /// <summary>
        /// Responds to mouse move event on main drawing pad of energy profile.
        /// </summary>
        /// <param name="pictureBoxCanvas">The picture box canvas.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        public void DrawPadMouseMove(PictureBox pictureBoxCanvas, System.Windows.Forms.MouseEventArgs e)
        {
            // The -1 values mark the scales as not yet computed. They are fixed on the first move,
            // so later SetBackground ranges or canvas resizes do not change them. E.g. levels
            // 0..255 over a 2048 px canvas give scaleX 256 / 2048 = 0.125.
            if ((this.scaleX == -1) && (this.scaleY == -1) && (this.mainPicBoxHeight == -1))
            {
                this.scaleX = ((this.maximumX - this.minimumX + 1) / (float)(pictureBoxCanvas.ClientRectangle.Width));
                this.scaleY = ((this.maximumY - this.minimumY) / (float)(mainViewHeight));
                this.mainPicBoxHeight = pictureBoxCanvas.ClientRectangle.Height;
            }
            // Stored with the origin at the bottom of the canvas, which is what DrawSupports and
            // CurrentPoint expect.
            this.currentMousePoint = new PointF(e.X, pictureBoxCanvas.ClientRectangle.Height - e.Y);

            // Clamps the crosshair to the plot band: H - 263 is the bottom row (value 0) and H - 7
            // the top row (value 1) in flipped terms.
            if (this.currentMousePoint.Y <= pictureBoxCanvas.ClientRectangle.Height - this.mainViewHeight - this.mainViewStartLocationY)
            {
                this.currentMousePoint.Y = pictureBoxCanvas.ClientRectangle.Height - this.mainViewHeight - this.mainViewStartLocationY;
            }
            else if (this.currentMousePoint.Y >= pictureBoxCanvas.ClientRectangle.Height - this.mainViewStartLocationY)
            {
                this.currentMousePoint.Y = pictureBoxCanvas.ClientRectangle.Height - this.mainViewStartLocationY;
            }

            if (e.Button == System.Windows.Forms.MouseButtons.None)
            {
                int pixelsPerBar = this.pixelsPerBar;
                int barNumber = e.X / pixelsPerBar;

                if (this.OnBarEditingHotSpot(e.Y, barNumber) == true)
                {
                    pictureBoxCanvas.Cursor = Cursors.SizeNS;
                }
                else
                {
                    pictureBoxCanvas.Cursor = Cursors.Default;
                }

                pictureBoxCanvas.Invalidate();
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.barDraggingStarted)
                {
                    if (this.jstClicked == true)
                    {
                        this.jstClicked = false;
                    }
                    else
                    {
                        pictureBoxCanvas.Cursor = Cursors.SizeNS;
                        // Turns the flipped, clamped pointer height into a 0..1 value. It uses the
                        // height cached on the first move, not the current one. E.g. height 300
                        // and e.Y 135 give flipped 165, 165 - 37 = 128, and 128 / 256 = 0.5.
                        float y = (float)(this.currentMousePoint.Y - (this.mainPicBoxHeight - this.mainViewHeight - this.mainViewStartLocationY)) / this.mainViewHeight;
                        this.UpdateEnergyProfileInBarmode(y, this.selectedBar);
                    }
                }
                else
                {
                    pictureBoxCanvas.Cursor = Cursors.Default;
                }
                // Refresh repaints at once, so the bar follows the pointer during the drag instead
                // of waiting for a queued paint.
                pictureBoxCanvas.Refresh();
            }
            else
            {
                pictureBoxCanvas.Cursor = Cursors.Default;
                pictureBoxCanvas.Invalidate();
            }
        }

        /// <summary>
        /// Responds to mouse up event on main drawing pad of energy profile.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        public void DrawPadMouseUp(PictureBox pictureBoxCanvas, System.Windows.Forms.MouseEventArgs e)
        {
            // Ends any drag and clears the highlight, so no bar is drawn in the selection colour.
            this.selectedBar = -1;
            this.barDraggingStarted = false;
        }

        #endregion

        /// <summary>
        /// Draw bars according to energy profile.
        /// </summary>
        /// <param name="g">The graphics surface</param>
        /// <param name="yCoordinates">The y coordinates according to energy profile.</param>
        /// <param name="pixelsPerBar">The stepX - step in number of pixels to be drawn.</param>
        private void DrawBars(Graphics g, float[] yCoordinates, int pixelsPerBar)
        {
            g.ResetTransform();
            g.ScaleTransform(1, -1);
            // After the flip, y maps to 263 - y, so bars grow up from row 263 by value × 256 px.
            g.TranslateTransform(0, -263);//variable (-263 height)

            for (int i = 0; i < yCoordinates.Length; i++)
            {
                if (this.selectedBar == i)
                {
                    g.FillRectangle(this.nonExistingGrayLevelSelectBrush, (float)(i * pixelsPerBar), 0f, (float)pixelsPerBar, yCoordinates[i] * 256f);
                }
                else
                {
                    g.FillRectangle(this.nonExistingGrayLevelBrush, (float)(i * pixelsPerBar), 0f, (float)pixelsPerBar, yCoordinates[i] * 256f);
                }
                g.DrawRectangle(this.blackPen, (float)(i * pixelsPerBar), 0f, (float)pixelsPerBar, yCoordinates[i] * 256f);

                if (this.barGraphEnergyProfile.EnergyProfile.Keys.Contains(i)) 
                {
                    // Marks bars that have an explicit profile entry. y 256..264 maps to rows 7
                    // down to -1, just above the plot top.
                    g.FillRectangle(this.indicatorBrush, (i * pixelsPerBar), 256, this.indicatorWidth, this.indicatorHeight);
                }
            }
        }

        /// <summary>
        /// Draws the bar grids at specified step in pixels.
        /// </summary>
        /// <param name="g">The graphics surface.</param>
        /// <param name="pictureBoxCanvas">The picture box canvas.</param>
        /// <param name="stepX">The step x.</param>
        private void DrawBarGrids(Graphics g, PictureBox pictureBoxCanvas, int stepX)
        {
            g.ResetTransform();
            const int GridGapInStep = 4;
            int x = 0;
            int stepCounter = 0;
            // A tick every 8 px (one per bar), with the bar index as a label every fourth tick,
            // i.e. at 0, 4, 8, …
            while (x < pictureBoxCanvas.Width)
            {
                g.DrawLine(this.gridDrawingPen, new PointF(x, 0), new PointF(x, 1));
                if ((stepCounter % GridGapInStep) == 0)
                {
                    string gridLabel = (stepCounter).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    // Labels are drawn in pixel space (row 265, just under the bottom row) and the
                    // unit transform is restored afterwards. From then on, later ticks from (x,0)
                    // to (x,1) span rows 263 to 7.
                    g.ResetTransform();
                    var actualX = x;
                    // Three-digit labels are moved 4 px left to stay centred on their tick.
                    if (stepCounter >= 100)
                    {
                        actualX = x - 4;
                    }
                    g.DrawString(gridLabel, this.gridCoordinateFont, this.fontBrush, new PointF(actualX, 265));
                    const float pictureBoxCanvasYOffset = 7.0f;

                g.ScaleTransform(1, -(this.mainViewHeight));
                g.TranslateTransform(0, -1 - (pictureBoxCanvasYOffset / (float)this.mainViewHeight));
                }
                x += stepX;
                stepCounter++;
            }

            // 0.25 is exact in binary, so the loop reaches 1.0 and draws rows 263, 199, 135, 71
            // and 7.
            const float Step = 0.25f;
            for (float divisionLocation = 0; divisionLocation <= 1; divisionLocation += Step)
            {
                g.DrawLine(this.gridDrawingPen, new PointF(0, divisionLocation), new PointF(pictureBoxCanvas.Width, divisionLocation));
            }
        }

        /// <summary>
        /// Method determines whenether mouse is in bar edit hot spot or not.
        /// </summary>
        /// <param name="selectedY"></param>
        /// <param name="selectedBar"></param>
        private bool OnBarEditingHotSpot(int selectedY, int selectedBar)
        {
            // Converts a client row to pixels above the bottom row, 263 - Y. A hit is within ±6 px
            // (twice the radius) of the bar top, e.g. value 0.5 is 128 px, and Y 137 gives 126,
            // which is a hit.
            float actualY = 256 - (selectedY - 7);
            // The bar number indexes the energy values directly, so it must be within their
            // length.
            if ((actualY >= 0 && actualY <= 256) && (Math.Abs((this.barGraphEnergyProfile.GetEnergyValues()[selectedBar] * 256) - actualY) <= this.editingCircleRadius * 2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the energy profile in barmode.
        /// </summary>
        /// <param name="y">The y.</param>
        /// <param name="index">The index.</param>
        private void UpdateEnergyProfileInBarmode(float y, int index)
        {
            // Dragging a bar without an entry adds one, so its indicator appears on the next
            // paint.
            if (this.barGraphEnergyProfile.EnergyProfile.Keys.Contains(index))
            {
                this.barGraphEnergyProfile.EnergyProfile[index] = y;
            }
            else
            {
                this.barGraphEnergyProfile.EnergyProfile.Add(index, y);
            }
        }

        /// <summary>
        /// Gets the current edit mode.
        /// </summary>
        /// <value>The current edit mode.</value>
        public EnergyProfileEditMode EditMode
        {
            get { return EnergyProfileEditMode.Bar; }
        }

        /// <summary>
        /// Fills the data grid.
        /// </summary>
        public void FillDataGrid(DataGridViewX dataGridView)
        {
            dataGridView.DataSource = null;
            dataGridView.Columns.Clear();
            dataGridView.Refresh();

            this.bindingSource = new BindingSource();
            foreach (var key in this.barGraphEnergyProfile.EnergyProfile.Keys)
            {
                // One row per explicit profile entry. Bars without an entry do not appear in the
                // grid.
                var grayLevelVM = new GrayLevelVM(this.barGraphEnergyProfile) { BarGraphManipulatorServices = this, RequestedEnergyValue = key, ActualEnergyValue = this.barGraphEnergyProfile.EnergyProfile[key]};
                this.bindingSource.Add(grayLevelVM);
            }
            // Set before binding so only the two columns added below are shown.
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AutoSize = true;
            dataGridView.DataSource = this.bindingSource;
            dataGridView.Columns.Add(CreateRequestedValueColumn());
            dataGridView.Columns.Add(CreateActualValueColumn());


        }

        /// <summary>
        /// Creates the actual value.
        /// </summary>
        /// <returns>System.Windows.Forms.DataGridViewColumn.</returns>
        private static DataGridViewColumn CreateActualValueColumn()
        {
            return new DataGridViewTextBoxColumn() { DataPropertyName = Customize.Resource.LocalizingResources.BarGraphEnergyProfileObject_EnergyValueForDataGrid, Name = Customize.Resource.LocalizingResources.BarGraphEnergyProfileObject_ActualValue, HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } } };
        }
        /// <summary>
        /// Creates the requested value.
        /// </summary>
        /// <returns>System.Windows.Forms.DataGridViewColumn.</returns>
        private static DataGridViewColumn CreateRequestedValueColumn()
        {
            // The key is read-only. Only the actual value column can be edited.
            return new DataGridViewTextBoxColumn() { DataPropertyName = Customize.Resource.LocalizingResources.BarGraphEnergyProfileObject_RequestedEnergyValue, Name = Customize.Resource.LocalizingResources.BarGraphEnergyProfileObject_RequestedValue, HeaderCell = { Style = { Alignment = DataGridViewContentAlignment.MiddleCenter } }, DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter }, ReadOnly = true };
        }

        /// <summary>
        /// Draws the supports.
        /// </summary>
        /// <param name="g">The Graphics object on which to draw supports.</param> 
        /// <param name="pictureBoxCanvas">The picture box canvas.</param>
        private void DrawSupports(Graphics g, PictureBox pictureBoxCanvas)
        {
            g.ResetTransform();
            // Appended flip, y becomes H - y, matching the flipped currentMousePoint so the
            // crosshair lands under the pointer.
            g.ScaleTransform(1, -1, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.TranslateTransform(0, pictureBoxCanvas.ClientRectangle.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
            float xCoordinate;
            float yCoordinate;
            xCoordinate = this.currentMousePoint.X;
            yCoordinate = this.currentMousePoint.Y;
            g.DrawLine(this.transpearentBlackPen, 0, yCoordinate, pictureBoxCanvas.ClientRectangle.Width, yCoordinate);
            g.DrawLine(this.transpearentBlackPen, xCoordinate, 0, xCoordinate, pictureBoxCanvas.ClientRectangle.Height);
        }

        /// <summary>
        /// Gets the minimum Y.
        /// </summary>
        /// <value>Contains minimum available Y value.</value>
        public float MinimumY
        {
            get { return this.minimumY; }
        }
        /// <summary>
        /// Gets the maximum Y.
        /// </summary>
        /// <value>Contains maximum available Y value.</value>
        public float MaximumY
        {
            get { return this.maximumY; }
        }

        /// <summary>
        /// Notifies listeners that the data grid values have changed.
        /// </summary>
        public void DataGridValueChanged()
        {
            if (this.DataModified != null)
            {
                this.DataModified(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets a value indicating whether data grid changes are accepted.
        /// </summary>
        /// <value><c>true</c> if data grid changes are accepted.</value>
        public bool AcceptUpdate
        {
            get
            {
                return this.pixelEnergyProfiler.AcceptDataGridChanges;
            }
        }

        /// <summary>
        /// Gets the current point in picture box canvas.
        /// </summary>
        /// <value>The current point.</value>
        public PointF CurrentPoint
        {
            get
            {
                //  Note: Canvas location is alowys 0,0 on each mouse event so it is irrelevant.
                return new PointF((float)Math.Floor(this.currentMousePoint.X * this.scaleX), (this.currentMousePoint.Y - (this.mainPicBoxHeight - this.mainViewHeight - this.mainViewStartLocationY)) * scaleY);
            }
        }

        /// <summary>
        /// Notification form UI that some data on grid contains wrong value (for example string instead of number) and there is no option to
        /// change it in UI thread, so it is passed via this service
        /// </summary>
        /// <param name="rowIndex">Row containing wrong value</param>
        /// <param name="columnIndex">Column containing wrong value</param>
        public object OnDataGridDataError(int rowIndex, int columnIndex)
        {
            return null;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">The instance is disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (this.gridLableFont != null)
                    {
                        this.gridLableFont.Dispose();
                    }
                    if (this.gridCoordinateFont != null)
                    {
                        this.gridCoordinateFont.Dispose();
                    }
                    if (this.gridDrawingPen != null)
                    {
                        this.gridDrawingPen.Dispose();
                    }
                    if (this.fontBrush != null)
                    {
                        this.fontBrush.Dispose();
                    }
                    if (this.existingGrayLevelBrush != null)
                    {
                        this.existingGrayLevelBrush.Dispose();
                    }
                    if (this.existingGrayLevelSelectBrush != null)
                    {
                        this.existingGrayLevelSelectBrush.Dispose();
                    }
                    if (this.nonExistingGrayLevelBrush != null)
                    {
                        this.nonExistingGrayLevelBrush.Dispose();
                    }
                    if (this.nonExistingGrayLevelSelectBrush != null)
                    {
                        this.nonExistingGrayLevelSelectBrush.Dispose();
                    }
                    if (this.transpearentBlackPen != null)
                    {
                        this.transpearentBlackPen.Dispose();
                    }
                    if (this.indicatorBrush != null)
                    {
                        this.indicatorBrush.Dispose();
                    }
                    if (this.blackPen != null)
                    {
                        this.blackPen.Dispose();
                    }
                    if (this.bindingSource != null)
                    {
                        this.bindingSource.Dispose();
                    }
                }
                this.gridLableFont = null;
                this.gridCoordinateFont = null;
                this.gridDrawingPen = null;
                this.fontBrush = null;
                this.existingGrayLevelBrush = null;
                this.existingGrayLevelSelectBrush = null;
                this.nonExistingGrayLevelBrush = null;
                this.nonExistingGrayLevelSelectBrush = null;
                this.transpearentBlackPen = null;
                this.indicatorBrush = null;
                this.blackPen = null;
                this.bindingSource = null;

                this.isDisposed = true;
            }
        }

        /// <summary>
        /// This event is fired every time when BarGraphEnergyProfileManipulator change in DataGrid data.
        /// But note it can fire more often whenether data were actualy modified.
        /// </summary>
        public event EventHandler DataModified;

        #endregion
    }
}
