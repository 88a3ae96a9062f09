using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Dialog to get the input from the user about the array creation
    /// </summary>
    public partial class ArrayCreatingDialog : Form, IArrayCreatingDialog, ICanvasDialog
    {
        private IxtadorRectangle _shapeListBoundingBox;
        private IActionReceiver _actReceiver;
        private bool _isUpdatingGui;
        private EventHandler _valuesEnteredEventHandler;
        private EventHandler _terminatedEvent;

        #region IArrayCreatingDialog Implementation
        public event EventHandler ValuesEntered
        {
            add { _valuesEnteredEventHandler += value; }
            remove { _valuesEnteredEventHandler -= value; }
        }

        public event EventHandler Terminated
        {
            add { _terminatedEvent += value; }
            remove { _terminatedEvent -= value; }
        }

        /// <summary>
        /// Nothing is stored, so handlers added to DialogClosed are never called.
        /// </summary>
        public event EventHandler DialogClosed
        {
            add { }
            remove { }
        }

        #endregion

        /// <summary>
        /// Creates a new form
        /// </summary>
        public ArrayCreatingDialog()
        {
            InitializeComponent();    
        }

		/// <summary>
		/// Gets the base point of the bounding box based on the radio buttons
		/// </summary>
		/// <returns></returns>
		private IxtadorPoint GetBasePoint()
		{
			IxtadorPoint basePoint;

			// Top edges use TopRight().Y and left edges use BottomLeft().X, so the box is
			// described by only these two corners and its centre.
			if (radioBaseTopLeft.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.BottomLeft.X, _shapeListBoundingBox.TopRight.Y);
			}
			else if (radioBaseTopCenter.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.Center.X, _shapeListBoundingBox.TopRight.Y);
			}
			else if (radioBaseTopRight.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.TopRight.X, _shapeListBoundingBox.TopRight.Y);
			}
			else if (radioBaseMiddleLeft.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.BottomLeft.X, _shapeListBoundingBox.Center.Y);
			}
			else if (radioBaseCenter.Checked)
			{
				basePoint = _shapeListBoundingBox.Center;
			}
			else if (radioBaseMiddleRight.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.TopRight.X, _shapeListBoundingBox.Center.Y);
			}
			else if (radioBaseBottomLeft.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.BottomLeft.X, _shapeListBoundingBox.BottomLeft.Y);
			}
			else if (radioBaseBottomCenter.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.Center.X, _shapeListBoundingBox.BottomLeft.Y);
			}
			else if (radioBaseBottomRight.Checked)
			{
				basePoint = new IxtadorPoint(_shapeListBoundingBox.TopRight.X, _shapeListBoundingBox.BottomLeft.Y);
			}
			else
			{
				basePoint = _shapeListBoundingBox.Center;
			}

			return basePoint;
		}

        /// <summary>
        /// Enables the polar inputs that are entered and disables the one that is computed
        /// </summary>
        private void UpdateComputedPolarValue()
        {
            // The computed box is disabled and its button is darkened. The other two boxes remain
            // editable as inputs.
            if (radioComputeAngleBetween.Checked)
            {
                radioComputeAngleBetween.BackColor = System.Drawing.SystemColors.ControlDark;
                radioComputeItemCount.BackColor = System.Drawing.SystemColors.Control;
                radioComputeTotalAngle.BackColor = System.Drawing.SystemColors.Control;
                ntxtPolarAngleBetween.Enabled = false;
                ntxtPolarItemCount.Enabled = true;
                ntxtPolarTotalAngle.Enabled = true;
            }
            else if (radioComputeItemCount.Checked)
            {
                radioComputeAngleBetween.BackColor = System.Drawing.SystemColors.Control;
                radioComputeItemCount.BackColor = System.Drawing.SystemColors.ControlDark;
                radioComputeTotalAngle.BackColor = System.Drawing.SystemColors.Control;
                ntxtPolarAngleBetween.Enabled = true;
                ntxtPolarItemCount.Enabled = false;
                ntxtPolarTotalAngle.Enabled = true;
            }
            else if (radioComputeTotalAngle.Checked)
            {
                radioComputeAngleBetween.BackColor = System.Drawing.SystemColors.Control;
                radioComputeItemCount.BackColor = System.Drawing.SystemColors.Control;
                radioComputeTotalAngle.BackColor = System.Drawing.SystemColors.ControlDark;
                ntxtPolarAngleBetween.Enabled = true;
                ntxtPolarItemCount.Enabled = true;
                ntxtPolarTotalAngle.Enabled = false;
            }
            UpdateReferencePoint();
        }

        /// <summary>
        /// Updates the start angle and the radius from the center and the base point
        /// </summary>
        private void UpdateReferencePoint()
        {
            IxtadorPoint basePoint = GetBasePoint();
            IxtadorPoint center = new IxtadorPoint(ntxtPolarCenterX.Value, ntxtPolarCenterY.Value);
            // AngleTo's result is converted from radians to degrees for display. StartingAngle
            // converts it back to radians with the same constant.
            ntxtPolarStartAngle.Value = center.AngleTo(basePoint) * 180f / 3.1415927f;
            nnPolarRadius.Value = center.DistanceTo(basePoint);
        }

        /// <summary>
        /// Occurs when the computed value radio buttons are changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioCompute_CheckedChanged(object sender, EventArgs e)
        {
            UpdateComputedPolarValue();
        }

		/// <summary>
		/// Occurs when the ok button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CMND_CREATEARRAY_OK_Click(object sender, EventArgs e)
		{
			if (radio_polar.Checked)
			{
				// Only the boxes of the visible array type are checked. The start angle and radius
				// are not part of this check.
				if (NumericTextBox.ValidateTextBoxes(ntxtPolarItemCount, ntxtPolarAngleBetween, ntxtPolarTotalAngle, ntxtPolarCenterX, ntxtPolarCenterY))
				{
					DialogResult = DialogResult.OK;
					_valuesEnteredEventHandler?.Invoke(this, EventArgs.Empty);
				}
				else
				{
					// DialogResult.None keeps the dialog open, so the user can correct the invalid
					// entries.
					DialogResult = DialogResult.None;
				}
			}
			else
			{
				if (NumericTextBox.ValidateTextBoxes(ntxtRectCountColumns, ntxtRectCountRows, ntxtRectSpacingColumns, ntxtRectSpacingRows, ntxtRectArrayAngle))
				{
					DialogResult = DialogResult.OK;
					_valuesEnteredEventHandler?.Invoke(this, EventArgs.Empty);
				}
				else
				{
					DialogResult = DialogResult.None;
				}
			}

		}

		/// <summary>
		/// Occurs when cancel is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CMND_CREATEARRAY_CANCEL_Click(object sender, System.EventArgs e)
		{
			// The OK button's DialogResult is changed to Cancel, and it stays that way for the
			// lifetime of this instance.
			CMND_CREATEARRAY_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;   
			DialogResult = DialogResult.Cancel;
            _terminatedEvent?.Invoke(this, EventArgs.Empty);
		}


        /// <summary>
        /// Computes the polar value that is not entered from the two others
        /// </summary>
        private void FinalizePolarValues()
        {
            if (radioComputeAngleBetween.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarItemCount, ntxtPolarTotalAngle))
                {
                    // Total angle divided by count, for example 360 / 5 = 72 degrees between
                    // items. The item count box has a minimum of 1, so a valid count is never zero
                    // here.
                    ntxtPolarAngleBetween.Value = ntxtPolarTotalAngle.Value / ntxtPolarItemCount.Value;
                }
            }
            else if (radioComputeItemCount.Checked)
            {
                // A zero angle between items would divide by zero, so the item count keeps its old
                // value until a non-zero angle is entered.
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarAngleBetween, ntxtPolarTotalAngle) && ntxtPolarAngleBetween.Value != 0)
                {
                    // Truncates toward zero before taking the absolute value, so 360 / 70 = 5.14
                    // gives 5 items and -360 / 70 gives 5 too. The sign is dropped here, and the
                    // text-changed handlers bring the two angles back to matching signs
                    // afterwards.
                    ntxtPolarItemCount.Value =
                        Math.Abs((int) (ntxtPolarTotalAngle.Value / ntxtPolarAngleBetween.Value));
                }
            }
            else if (radioComputeTotalAngle.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarAngleBetween, ntxtPolarItemCount))
                {
                    ntxtPolarTotalAngle.Value = ntxtPolarAngleBetween.Value * ntxtPolarItemCount.Value;
                }
            }
        }

        /// <summary>
        /// Computes the polar value that is not entered from the two others and warns when the result is out of range
        /// </summary>
        private bool FinalizePolarValues(NumericTextBox changedTextBox)
        {
            bool hasUpdated = false;
            if (radioComputeAngleBetween.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarItemCount, ntxtPolarTotalAngle))
                {
                    hasUpdated = true;
                    ntxtPolarAngleBetween.Value = ntxtPolarTotalAngle.Value / ntxtPolarItemCount.Value;
                }
            }
            else if (radioComputeItemCount.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarAngleBetween, ntxtPolarTotalAngle) && ntxtPolarAngleBetween.Value != 0)
                {            
                    hasUpdated = true;
                    ntxtPolarItemCount.Value =
                        Math.Abs((int) (ntxtPolarTotalAngle.Value / ntxtPolarAngleBetween.Value));
                }
            }
            else if (radioComputeTotalAngle.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(ntxtPolarAngleBetween, ntxtPolarItemCount))
                {
                    // The product can leave the ±360 range of the total angle box, for example 72
                    // * 6 = 432. In that case the box keeps its old value and a warning is shown
                    // next to the box that was edited.
                    float newTotalAngle = ntxtPolarAngleBetween.Value * ntxtPolarItemCount.Value;
                    if (newTotalAngle >= ntxtPolarTotalAngle.Minimum && newTotalAngle <= ntxtPolarTotalAngle.Maximum)
                    {   
                        hasUpdated = true;
                        ntxtPolarTotalAngle.Value = newTotalAngle;
                    }
                    else
                    {
                        changedTextBox.ShowError(string.Format(CultureInfo.CurrentCulture, StringTable.Get(39309), (object)ntxtPolarTotalAngle.Minimum, (object)ntxtPolarTotalAngle.Maximum));
                    }
                }
            }

            // Callers apply their sign fix-ups only when a derived value was actually written.
            return hasUpdated;
        }

        /// <summary>
        /// Occurs when the polar item count text box is changed
        /// </summary>
        private void PolarItemCount_OnTextChanged(object sender, EventArgs e)
        {
            // While Initialize is filling in the boxes, text changes must not start a
            // recomputation. Otherwise the derived value would be recalculated from a half-set
            // state.
            if (!_isUpdatingGui)
            {
                FinalizePolarValues((NumericTextBox)sender);
            }
        }

        /// <summary>
        /// Occurs when the polar angle between items text box is changed
        /// </summary>
        private void PolarAngleBetween_OnTextChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingGui)
            {
                if (FinalizePolarValues((NumericTextBox)sender))
                {
                    if (radioComputeItemCount.Checked)
                    {
                        // When the item count is computed, the two angles must share a sign,
                        // because the count itself is made positive. Flipping the total angle
                        // raises its own text-changed handler, which recomputes the count, so the
                        // method returns right away.
                        if (ntxtPolarAngleBetween.Value < 0 && ntxtPolarTotalAngle.Value > 0)
                        {
                            ntxtPolarTotalAngle.Value = -ntxtPolarTotalAngle.Value;
                            return;
                        }
                        if (ntxtPolarAngleBetween.Value > 0)
                        {
                            if (ntxtPolarTotalAngle.Value < 0)
                            {
                                ntxtPolarTotalAngle.Value = -ntxtPolarTotalAngle.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the polar total angle text box is changed
        /// </summary>
        private void PolarTotalAngle_OnTextChanged(object sender, EventArgs e)
        {
            if (!_isUpdatingGui)
            {
                if (FinalizePolarValues((NumericTextBox)sender) && radioComputeItemCount.Checked)
                {
                    // This mirrors the angle-between handler, except that here the angle between
                    // is flipped so that it follows the sign of the total angle. For example, a
                    // total of -360 with 72 between becomes -72 between.
                    if (ntxtPolarAngleBetween.Value < 0 && ntxtPolarTotalAngle.Value > 0)
                    {
                        ntxtPolarAngleBetween.Value = -ntxtPolarAngleBetween.Value;
                        return;
                    }
                    if (ntxtPolarAngleBetween.Value > 0)
                    {
                        if (ntxtPolarTotalAngle.Value < 0)
                        {
                            ntxtPolarAngleBetween.Value = -ntxtPolarAngleBetween.Value;
                        }
                    }
                }
            }
        }


		/// <summary>
		/// Occurs when the center point is changed
		/// </summary>
		private void OnInputsChanged(object sender, EventArgs e)
		{
			UpdateReferencePoint();
		}

        /// <summary>
        /// Occurs when the array type radio buttons are changed
        /// </summary>
        private void radio_rect_CheckedChanged(object sender, EventArgs e)
        {
            UpdateGUI();
        }


		/// <summary>
		/// Shows the panel of the chosen array type and fits the dialog height to it.
		/// </summary>
		private void UpdateGUI()
		{
			SuspendLayout();
            if (radio_polar.Checked)
            {
                panelRectangularArray.Visible = false;
				// The buttons are moved while layout is suspended, so the panel switch and the
				// button move are laid out together.
				CMND_CREATEARRAY_CANCEL.Top = panelPolarArray.Bottom + 6;
				CMND_CREATEARRAY_OK.Top = panelPolarArray.Bottom + 6;
				panelPolarArray.Visible = true;
            }
            else
            {
				panelPolarArray.Visible = false;
				CMND_CREATEARRAY_CANCEL.Top = panelRectangularArray.Bottom + 6;
				CMND_CREATEARRAY_OK.Top = panelRectangularArray.Bottom + 6;
				panelRectangularArray.Visible = true;
			}
			ResumeLayout();
			// The buttons sit 6 pixels below the visible panel, and the client area ends 5 pixels
			// below the buttons. The window frame height (Size.Height minus
			// ClientRectangle.Height) is added on top to get the outer Height.
			int clientHeight = CMND_CREATEARRAY_OK.Bottom + 5;
			Height = clientHeight + Size.Height - ClientRectangle.Height;
		}

        /// <summary>
        /// Recomputes the start angle and radius when the center is validated
        /// </summary>
        private void SubscribeCenterValidation()
        {
            ntxtPolarCenterX.Validating += new CancelEventHandler(Center_Validating);
            ntxtPolarCenterY.Validating += new CancelEventHandler(Center_Validating);
            ntxtPolarStartAngle.Disposed += new EventHandler(PolarOutput_Disposed);
            nnPolarRadius.Disposed += new EventHandler(PolarOutput_Disposed);
        }

        /// <summary>
        /// When either output box is disposed, the Validating handlers are removed from the centre
        /// boxes, so they stop writing into disposed controls.
        /// </summary>
        private void PolarOutput_Disposed(object sender, EventArgs e)
        {
            ntxtPolarCenterX.Validating -= new CancelEventHandler(Center_Validating);
            ntxtPolarCenterY.Validating -= new CancelEventHandler(Center_Validating);
        }

        private void Center_Validating(object sender, EventArgs e)
        {
            // This works out the same values as UpdateReferencePoint, but through Maths.GetAngle
            // and Distance rather than through the IxtadorPoint methods.
            ntxtPolarStartAngle.Value = GetPolarAngle() * 180f / 3.1415927f;
            nnPolarRadius.Value = GetPolarRadius();
        }

		/// <summary>
		/// Gets the angle between the polar center and the base
		/// </summary>
		/// <returns></returns>
		private float GetPolarAngle()
        {
            IxtadorPoint basePoint = GetBasePoint();
            return PointUtil.DirectionAngleTo(ntxtPolarCenterX.Value, ntxtPolarCenterY.Value, basePoint.X, basePoint.Y);
        }

        /// <summary>
        /// Gets the distance between the polar center and the base
        /// </summary>
        private float GetPolarRadius()
        {
            return GetBasePoint().Distance(ntxtPolarCenterX.Value, ntxtPolarCenterY.Value);
        }

        private void SetLowerUpperBounds(IActionReceiver actReceiver)
        {
            // Centre and radius limits follow the value boxes' maximum, which replaces the
            // float-wide limits set in the designer.
            ntxtPolarCenterX.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            ntxtPolarCenterX.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            ntxtPolarCenterY.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            ntxtPolarCenterY.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            nnPolarRadius.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            nnPolarRadius.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            ntxtPolarItemCount.Minimum = 1f;
            ntxtPolarItemCount.Maximum = 1000f;

            ntxtPolarAngleBetween.Minimum = -360f;
            ntxtPolarAngleBetween.Maximum = 360f;

            ntxtPolarTotalAngle.Minimum = -360f;
            ntxtPolarTotalAngle.Maximum = 360f;

            ntxtPolarStartAngle.Minimum = -360f;
            ntxtPolarStartAngle.Maximum = 360f;

            ntxtRectArrayAngle.Minimum = -360f;
            ntxtRectArrayAngle.Maximum = 360f;

            ntxtRectCountRows.Minimum = 1f;
            // This raises the designer's maximum of 100 rows and columns to 500.
            ntxtRectCountRows.Maximum = 500f;

            ntxtRectCountColumns.Minimum = 1f;
            ntxtRectCountColumns.Maximum = 500f;

            // The negative limit for spacing is ten thousand times smaller than the positive
            // limit, so spacing can only be slightly negative.
            ntxtRectSpacingRows.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue / 10000f;
            ntxtRectSpacingRows.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            ntxtRectSpacingColumns.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue / 10000f;
            ntxtRectSpacingColumns.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;
        }


        /// <summary>
        /// Initializes the dialog with the associated data
        /// </summary>
        /// <param name="shapeList">The list to work with</param>
        /// <param name="startWithPolarArray">Defines weather to start array with polar or not</param>
        /// <param name="actReceiver">Plugin context</param>
        /// <param name="canRemoveSource">Defines whether the source shapes may be removed</param>
        public void Initialize(IList<IxtadorShape> shapeList, bool startWithPolarArray, IActionReceiver actReceiver, bool canRemoveSource)
        {      
            // The flag stays set until the end of Initialize. This covers the assignments below,
            // which raise the TextChanged handlers.
            _isUpdatingGui = true;
            _actReceiver = actReceiver;
            SetLowerUpperBounds(actReceiver);

            checkBox_eraseOriginalRect.Enabled = canRemoveSource;
            checkBox_eraseOriginalPolar.Enabled = canRemoveSource;
            if (!canRemoveSource)
            {
                checkBox_eraseOriginalRect.Checked = false;
                checkBox_eraseOriginalPolar.Checked = false;
            }

            // The bounding box must be built before any call to GetBasePoint, because every base
            // point option reads from it.
            _shapeListBoundingBox = new IxtadorRectangle();
            ShapeUtil.Boundary(shapeList, _shapeListBoundingBox);

            IxtadorPoint basePoint = GetBasePoint();
            // The circle centre starts on the base point, so the radius starts at 0 and the start
            // angle comes from AngleTo on equal points.
            ntxtPolarCenterX.Value = basePoint.X;
            ntxtPolarCenterY.Value = basePoint.Y;

            // Total angle and item count are set before FinalizePolarValues, so the derived value
            // is worked out from these defaults. With the default of computing the angle between,
            // that is 360 / 5 = 72 degrees.
            ntxtPolarTotalAngle.Value = 360f;
            ntxtPolarItemCount.Value = 5f;
            FinalizePolarValues();
            ntxtPolarStartAngle.Value = GetPolarAngle() * 180f / 3.1415927f;
			nnPolarRadius.Value = GetPolarRadius();
            // This subscribes every time Initialize runs, so calling Initialize again on the same
            // instance adds the Validating handlers again.
            SubscribeCenterValidation();

            if (startWithPolarArray)
            {
                radio_polar.Checked = true;
            }
            else
            {
				radio_rect.Checked = true;
            }

			// UpdateGUI reads Size and ClientRectangle to fit the height to the visible panel, and
			// the same method runs a second time here.
			UpdateGUI();
			UpdateGUI();

			_isUpdatingGui = false;
        }

        /// <summary>
        /// Gets a boolean from the gui.
        /// True if use polar array.
        /// False if use rect array.
        /// </summary>
        public bool IsPolarArray
        {
            get
            {
                if (radio_polar.Checked)
                {
                    return true;
                }

                return false;
            }
        }
        
		/// <summary>
		/// Gets the polar center point
		/// </summary>
        public IxtadorPoint Center
        {
            get
            {
                return new IxtadorPoint(ntxtPolarCenterX.Value, ntxtPolarCenterY.Value);
            }
        }

		/// <summary>
		/// Gets the starting angle in radians
		/// </summary>        
		public float StartingAngle
        {
            get
            {
                return ntxtPolarStartAngle.Value * 3.1415927f / 180f;
            }
        }

		/// <summary>
		/// Gets the angle between each item in a polar array in radians
		/// </summary>
		public float AngleBetweenItems
        {
            get
            {
                return ntxtPolarAngleBetween.Value * 3.1415927f / 180f;
            }
        }

        /// <summary>
        /// Gets the number of items to be created
        /// </summary>
        public int NumberOfItems
        {
            get
            {   
                // The cast truncates toward zero.
                return (int)ntxtPolarItemCount.Value;
            }
        }

        /// <summary>
        /// Gets the base point
        /// </summary>
        public IxtadorPoint BasePoint
        {
            get { return GetBasePoint();}
        }

        /// <summary>
        /// Gets whether or not to remove the source objects
        /// </summary>
        public bool RemoveSource
        {
            get
            {
                if (radio_polar.Checked)
                {
                    return checkBox_eraseOriginalPolar.Checked;
                }
                return checkBox_eraseOriginalRect.Checked;
            }
        }

        /// <summary>
        /// Gets whether or not each item should rotate.
        /// </summary>
        public bool RotateEachItem
        {
            get
            {
                return checkBoxRotateItems.Checked;
            }
        }

        /// <summary>
        /// Shows this form
        /// </summary>
        public void ShowForm()
        {
            _actReceiver.ShowDialog(this);
        }

        /// <summary>
        /// Closes this form
        /// </summary>
        public void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Hides this form
        /// </summary>
        public void HideForm()
        {
            this.Hide();
        }

        /// <summary>
        /// Get the dialog type
        /// </summary>
        public CanvasDialogType DialogType { get { return CanvasDialogType.ArrayCreating; } }


		/// <summary>
		/// Gets the array scaning direction
		/// </summary>
		public RectangularArrayScanningDirection RectangularArrayScanningDirection
        {
            // The scanning directions are not set in this dialog, so both always return the enum
            // default.
            get { return default(RectangularArrayScanningDirection); }
        }

		/// <summary>
		/// Gets the array cell scaning direction
		/// </summary>
		public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection
        {
            get { return default(RectangularArrayCellScanningDirection); }
        }

        /// <summary>
        /// Gets the value of RectangularRowOffset
        /// </summary>
        public float RectangularRowOffset
        {
            get { return ntxtRectSpacingRows.Value; }
        }

        /// <summary>
        /// Gets the value of RectangularRowCount
        /// </summary>
        public int RectangularRowCount
        {
            get { return (int) ntxtRectCountRows.Value; }
        }

        /// <summary>
        /// Gets the value of RectangularColumnOffset
        /// </summary>
        public float RectangularColumnOffset
        {
            get { return ntxtRectSpacingColumns.Value; }
        }

		/// <summary>
		/// Gets the value of RectangularColumnCount
		/// </summary>
		public int RectangularColumnCount
        {
            get { return (int)ntxtRectCountColumns.Value; }
        }

        /// <summary>
        /// Gets the value of RectangularArrayAngle in radians
        /// </summary>
        public float RectangularArrayAngle
        {
            get { return ntxtRectArrayAngle.Value * 3.1415927f / 180f; }
        }
    }
}
