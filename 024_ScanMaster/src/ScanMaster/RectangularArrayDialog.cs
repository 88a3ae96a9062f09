/*
 * Runs a modal WinForms dialog that edits a rectangular array's row and column counts, row and
 * column offsets, angle, scan direction and cell turn direction. A caller first calls Initialize
 * with the array and an action receiver. That sets range limits and the decimal format on the
 * numeric boxes, writes the array's values (angle converted from radians to degrees) and checks
 * the matching direction buttons. ShowFormModal then shows the form and reports only OK or Cancel.
 * The two button lists built in the constructor, each button tagged with a private enum value, are
 * the state the handlers share; after OK, the properties convert boxes and checked buttons back
 * into the array's units and enums.
 */
using A;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ScanMaster
{
    internal partial class RectangularArrayDialog : DevComponents.DotNetBar.Office2007Form, IRectangularArrayEditingDialog, ICanvasDialog
    {
        /// <summary>
        /// The order matters: InitializeComponent creates every control the next two calls touch,
        /// and InitializeButtons builds the two lists that all the Check, Set and Get direction
        /// methods rely on.
        /// </summary>
        public RectangularArrayDialog()
        {
            InitializeComponent();

            // Runs before Initialize, so the focus chain exists even if the caller never supplies
            // an array.
            InitializeWhenFormCreated();

            InitializeButtons();
        }

        /// <summary>
        /// Chains the numeric boxes in entry order: row count, column count, row offset, column
        /// offset, angle, and finally CloseButton. That button is the form's AcceptButton and the
        /// one wired to CloseOKbutton_Click.
        /// </summary>
        void InitializeWhenFormCreated()
        {
            try
            {
                this.txtbxRowCount.ControlToFocusOnLeave = this.txtbxColumnCount;
                this.txtbxColumnCount.ControlToFocusOnLeave = this.txtbxRowOffset;
                this.txtbxRowOffset.ControlToFocusOnLeave = this.txtbxColumnOffset;
                this.txtbxColumnOffset.ControlToFocusOnLeave = this.txtbxArrayAngle;
                this.txtbxArrayAngle.ControlToFocusOnLeave = this.CloseButton; 
            }
            catch (Exception ex)
            {
                // Every member in this class follows this pattern: the exception is passed to
                // Debug.DisplayFormattedException along with the form and the local values, then
                // rethrown so the caller still sees the failure.
                Debug.DisplayFormattedException(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Wired to CloseButton's Click event, and CloseButton is also the form's AcceptButton, so
        /// pressing Enter takes the same validation path. Because the form is shown with
        /// ShowDialog, assigning DialogResult OK here ends the dialog, while None leaves it open
        /// for correction.
        /// </summary>
        private void CloseOKbutton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                //
                // These four properties on the form do not need a range validation...
                //  - Scan Direction
                //      This is a scan direction and scans all over the screen - so no obvious limit can be put on it
                //  
                //  - Cell Scan Direction
                //      this can be any of the four options and there is no reason not to allow it
                //
                //  - Ordering of Lasers
                //      Laser firing sequence, this is not related to anything and hence cannot have any limits on it
                //
                //  - Connecting Adjacent Cells
                //      This again has four different options so no range validation is required
                //
                //----------------------------------------------------------------------------------------------------------------

                Ixtador.Forms.NumericTextBox[] controlsToValidate = { txtbxArrayAngle, 
                                                        txtbxColumnCount,
                                                        txtbxColumnOffset, 
                                                        txtbxRowCount,
                                                        txtbxRowOffset }; 

                // Checks all five boxes against the limits set in InitializeRangeValidation, which
                // replace the designer's defaults. For example, a row count of 1 is below the
                // minimum of 2 and fails.
                bool validateTextBoxesAndShowError = Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(controlsToValidate);

                if (validateTextBoxesAndShowError) //No error occurred as all the values are fine
                {
                    //Close with OK, has to be used, else the Shape editing will NOT work...
                    this.DialogResult = DialogResult.OK;
                    return;
                }
                else // There has been an error so just don't close, as the necessary message has been displayed.
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Wired to OkButton's Click event, and OkButton is also the form's CancelButton, so
        /// pressing Escape lands here too. No values are read back, and the caller sees Cancel from
        /// ShowFormModal.
        /// </summary>
        private void CloseCancelButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                //Close, but do not commit any of the changes...
                this.CloseButton.DialogResult = DialogResult.None;
                // Setting the form's DialogResult ends the ShowDialog loop; ShowFormModal then
                // maps this result to Cancel.
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Replaces the designer limits (angle 1 to 360, offsets 0.001 to 20) with the values the
        /// array editor needs. It is called from Initialize, before any value is written into the
        /// boxes.
        /// </summary>
        private void InitializeRangeValidation(IActionReceiver actReceiver)
        {
            string decimalFormatTobeUsed = null;
            try
            {
                //Angle ( IN DEGREES ) ranges between 0.00 & 360.00 Degrees, say 0.00 to 359.99 degrees, as 360 is the same turn as 0
                this.txtbxArrayAngle.MinimumAllowed = 0f; 
                // 359.99 is the top of the range because 360 degrees is the same orientation as 0.
                // Initialize keeps loaded angles inside this range by normalizing them first.
                this.txtbxArrayAngle.MaximumAllowed = 359.99f;

                //This doesn't matter as our current array arrangements are 2*2 and the limitation of FSC 0.0 -> 1.0 applies. 
                this.txtbxRowCount.MinimumAllowed = 2;
                // There is no practical upper bound on the counts; int.MaxValue matches the int
                // cast done in the ColumnCount and RowCount getters.
                this.txtbxRowCount.MaximumAllowed = int.MaxValue;

                //This doesn't matter as our current array arrangements are 2*2 and the limitation of FSC 0.0 -> 1.0 applies. 
                this.txtbxColumnCount.MinimumAllowed = 2;
                this.txtbxColumnCount.MaximumAllowed = int.MaxValue;

                // Offsets are symmetric around zero, bounded by the environment's on-screen
                // maximum. So a negative offset is accepted, unlike with the designer's 0.001
                // minimum.
                this.txtbxRowOffset.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.txtbxRowOffset.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

                this.txtbxColumnOffset.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.txtbxColumnOffset.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

                //Set the Decimal format as per the ScanMaster decimal preference.
                decimalFormatTobeUsed = ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow.GenerateNumericTextBoxTextFormat();

                // The same decimal format goes on the count boxes as well. Fractional counts can
                // therefore be shown and typed, and the getters later truncate them.
                txtbxRowCount.TextFormat = decimalFormatTobeUsed;
                txtbxColumnCount.TextFormat = decimalFormatTobeUsed;
                txtbxRowOffset.TextFormat = decimalFormatTobeUsed;
                txtbxColumnOffset.TextFormat = decimalFormatTobeUsed;
                txtbxArrayAngle.TextFormat = decimalFormatTobeUsed;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, actReceiver, decimalFormatTobeUsed);
                throw;
            }
        }

        /// <summary>
        /// Builds the two button groups and tags each button with its enum value. The click
        /// handlers and GetArrayScanMode recover a button's meaning by casting its Tag, so every
        /// button in a list must carry a tag of that list's enum type.
        /// </summary>
        private void InitializeButtons()
        {
            try
            {
                // The order in this list has no effect on which button is picked; selection always
                // goes by Tag, not by position.
                this._TurnDirectionButtons = new List<DevComponents.DotNetBar.ButtonX>()
                {
                    ClockwiseFromTopToBottomButton,
                    ClockwiseFromLeftToRightButton,
                    ClockwiseFromBottomToTopButton,
                    ClockwiseFromRightToLeftButton
                };

                this._ScanDirectionButtons = new List<DevComponents.DotNetBar.ButtonX>()
                {
                    Right2LeftButton,
                    Left2RightButton,
                    Top2BottomButton,
                    Bottom2TopButton
                };

                // Each of the four values of each enum sits on exactly one button. Because of
                // this, a defined value always finds its button in CheckScanDirectionButton and
                // CheckTurnDirectionButton.
                this.ClockwiseFromTopToBottomButton.Tag = eTurnDirection.ClockwiseFromTopToBottom;
                this.ClockwiseFromLeftToRightButton.Tag = eTurnDirection.ClockwiseFromLeftToRight;
                this.ClockwiseFromBottomToTopButton.Tag = eTurnDirection.ClockwiseFromBottomToTop;
                this.ClockwiseFromRightToLeftButton.Tag = eTurnDirection.ClockwiseFromRightToLeft;
                this.Right2LeftButton.Tag = eScanDirection.Right2Left;
                this.Left2RightButton.Tag = eScanDirection.Left2Right;
                this.Top2BottomButton.Tag = eScanDirection.Top2Bottom;
                this.Bottom2TopButton.Tag = eScanDirection.Bottom2Top;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Shared Click handler for the four scan-direction buttons. It checks the clicked button
        /// and swaps the images on the turn buttons to match.
        /// </summary>
        private void ScanDirectionButton_Click(object sender, EventArgs e)
        {
            eScanDirection _eScanDirection = default(eScanDirection);
            try
            {
                // The Tag was set in InitializeButtons; the sender is always one of the four
                // buttons wired to this handler in the designer.
                _eScanDirection = (eScanDirection)((DevComponents.DotNetBar.ButtonX)sender).Tag;
                CheckScanDirectionButton(_eScanDirection);
                // Only a scan-direction change refreshes images. Turn-direction clicks leave the
                // images alone because they depend on the scan direction alone.
                UpdateImages(_eScanDirection);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sender, e, _eScanDirection);
                throw;
            }
        }

        /// <summary>
        /// Shared Click handler for the four turn-direction buttons. It only moves the checked
        /// state within that group.
        /// </summary>
        private void TurnDirectionButton_Click(object sender, EventArgs e)
        {
            eTurnDirection TurnDirection = default(eTurnDirection);
            try
            {
                TurnDirection = (eTurnDirection)((DevComponents.DotNetBar.ButtonX)sender).Tag;
                CheckTurnDirectionButton(TurnDirection);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sender, e, TurnDirection);
                throw;
            }
        }

        /// <summary>
        /// Programmatic counterpart of ScanDirectionButton_Click, used while loading an array's
        /// settings.
        /// </summary>
        private void SetScanDirection(eScanDirection sd)
        {
            try
            {
                CheckScanDirectionButton(sd);
                UpdateImages(sd);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sd);
                throw;
            }
        }

        /// <summary>
        /// Programmatic counterpart of TurnDirectionButton_Click. SetArrayScanMode calls
        /// CheckTurnDirectionButton directly, so this wrapper has no caller in this class.
        /// </summary>
        private void SetTurnDirection(eTurnDirection td)
        {
            try
            {
                CheckTurnDirectionButton(td);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, td);
                throw;
            }
        }

        /// <summary>
        /// Keeps the scan group exclusive: every button is cleared, then the one whose Tag equals
        /// the value is checked. GetArrayScanMode relies on this to find a single checked button.
        /// </summary>
        private void CheckScanDirectionButton(eScanDirection sd)
        {
            try
            {
                foreach (DevComponents.DotNetBar.ButtonX button in this._ScanDirectionButtons)
                {
                    button.Checked = false;
                }
                // For a value that is not one of the four defined members, FirstOrDefault returns
                // null. Setting Checked on it then throws, and the catch below logs and rethrows
                // that exception.
                this._ScanDirectionButtons.Where(obj => (eScanDirection)obj.Tag == sd).FirstOrDefault().Checked = true;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sd);
                throw;
            }
        }

        /// <summary>
        /// Same clear-then-check rule as CheckScanDirectionButton, applied to the turn group.
        /// </summary>
        private void CheckTurnDirectionButton(eTurnDirection td)
        {
            try
            {
                foreach (DevComponents.DotNetBar.ButtonX button in this._TurnDirectionButtons)
                {
                    button.Checked = false;
                }
                this._TurnDirectionButtons.Where(obj => (eTurnDirection)obj.Tag == td).FirstOrDefault().Checked = true;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, td);
                throw;
            }
        }

        /// <summary>
        /// Picks one row of images in DirectionImageList for the scan direction and assigns four
        /// images from it to the turn buttons.
        /// </summary>
        private void UpdateImages(eScanDirection sd)
        {
            int imageIndex = 0;
            try
            {
                imageIndex = 0;
                // The switch, not the enum's numeric value, decides the row. For example,
                // Right2Left is 0 in the enum but maps to row 1, so reordering the enum would not
                // change which images appear.
                switch (sd)
                {
                    case eScanDirection.Top2Bottom:
                        imageIndex = 2;
                        break;
                    case eScanDirection.Right2Left:
                        imageIndex = 1;
                        break;
                    case eScanDirection.Bottom2Top:
                        imageIndex = 3;
                        break;
                    case eScanDirection.Left2Right:
                        imageIndex = 0;
                        break;
                }

                // With row r, the turn buttons take images 2r, 2r+1, 2r+8 and 2r+9. For example,
                // Top2Bottom gives r = 2 and images 4, 5, 12 and 13, and the highest index reached
                // is 15 for r = 3.
                ClockwiseFromTopToBottomButton.Image = this.DirectionImageList.Images[imageIndex * 2];
                ClockwiseFromLeftToRightButton.Image = this.DirectionImageList.Images[(imageIndex * 2) + 1];
                ClockwiseFromBottomToTopButton.Image = this.DirectionImageList.Images[(imageIndex * 2) + 8];
                ClockwiseFromRightToLeftButton.Image = this.DirectionImageList.Images[(imageIndex * 2) + 9];
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, sd, imageIndex);
                throw;
            }
        }

        /// <summary>
        /// Turns the array's stored direction enums into button selections. It is the inverse of
        /// the mapping in GetArrayScanMode, so a value loaded and then read back comes out
        /// unchanged.
        /// </summary>
        private void SetArrayScanMode(RectangularArrayScanningDirection rSD, RectangularArrayCellScanningDirection rASCD)
        {
            eScanDirection scanDirection;
            eTurnDirection turnDirection;
            try
            {
                switch (rSD)
                {
                    case RectangularArrayScanningDirection.ArrayStartsFromBottomLeft_ArrayCoordinateScanningDirectionIsTopRightToLeft:
                        scanDirection = eScanDirection.Left2Right;
                        break;
                    case RectangularArrayScanningDirection.ArrayStartsFromTopLeft_ArrayCoordinateScanningDirectionIsTopRightToBottomLeft:
                        scanDirection = eScanDirection.Top2Bottom;
                        break;
                    case RectangularArrayScanningDirection.ArrayStartsFromBottomRight_ArrayCoordinateScanningDirectionIsBottomLeftToRight:
                        scanDirection = eScanDirection.Bottom2Top;
                        break;
                    case RectangularArrayScanningDirection.ArrayStartsFromTopRight_ArrayCoordinateScanningDirectionIsBottomLeftToTopRight:
                        scanDirection = eScanDirection.Right2Left;
                        break;
                    default:
                        // An unrecognized direction makes the method return before anything is
                        // checked. The buttons then keep whatever state they had, which right
                        // after construction is none checked.
                        return;
                }

                // Runs only after a scan direction was matched; an unmatched cell direction also
                // returns early, without changing either group.
                switch (rASCD)
                {
                    case RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromTopLeft:
                        turnDirection = eTurnDirection.ClockwiseFromLeftToRight;
                        break;
                    case RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromTopRight:
                        turnDirection = eTurnDirection.ClockwiseFromTopToBottom;
                        break;
                    case RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromBottomRight:
                        turnDirection = eTurnDirection.ClockwiseFromRightToLeft;
                        break;
                    case RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromBottomLeft:
                        turnDirection = eTurnDirection.ClockwiseFromBottomToTop;
                        break;
                    default:
                        return;
                }

                // Goes through SetScanDirection so the turn-button images follow the loaded scan
                // direction; the turn group only needs its checked state set.
                SetScanDirection(scanDirection);
                CheckTurnDirectionButton(turnDirection);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, rSD, rASCD);
                throw;
            }
        }

        /// <summary>
        /// Reads the single checked button in each group and maps its Tag back to the array's
        /// enums. It needs Initialize to have checked a button in both groups first. Otherwise
        /// FirstOrDefault yields null, reading Tag throws, and the exception is logged and
        /// rethrown.
        /// </summary>
        private void GetArrayScanMode(out RectangularArrayScanningDirection rSD, out RectangularArrayCellScanningDirection rASCD)
        {
            eScanDirection selectedScanDirection = default(eScanDirection);
            eTurnDirection selectedTurnDirection = default(eTurnDirection);
            try
            {
                selectedScanDirection = (eScanDirection)_ScanDirectionButtons.Where(obj => obj.Checked == true)
                                                                             .FirstOrDefault()
                                                                             .Tag;

                selectedTurnDirection = (eTurnDirection)_TurnDirectionButtons.Where(obj => obj.Checked == true)
                                                                             .FirstOrDefault()
                                                                             .Tag;

                //default values
                rSD = RectangularArrayScanningDirection.ArrayStartsFromBottomLeft_ArrayCoordinateScanningDirectionIsTopRightToLeft;
                // These defaults only guarantee the out parameters are assigned; each switch below
                // overwrites them for any of the four defined tag values.
                rASCD = RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromTopLeft;

                // Mirror of the first switch in SetArrayScanMode, for example Top2Bottom back to
                // ArrayStartsFromTopLeft_ArrayCoordinateScanningDirectionIsTopRightToBottomLeft.
                switch (selectedScanDirection)
                {
                    case eScanDirection.Left2Right:
                        rSD = RectangularArrayScanningDirection.ArrayStartsFromBottomLeft_ArrayCoordinateScanningDirectionIsTopRightToLeft;
                        break;

                    case eScanDirection.Top2Bottom:
                        rSD = RectangularArrayScanningDirection.ArrayStartsFromTopLeft_ArrayCoordinateScanningDirectionIsTopRightToBottomLeft;
                        break;

                    case eScanDirection.Bottom2Top:
                        rSD = RectangularArrayScanningDirection.ArrayStartsFromBottomRight_ArrayCoordinateScanningDirectionIsBottomLeftToRight;
                        break;

                    case eScanDirection.Right2Left:
                        rSD = RectangularArrayScanningDirection.ArrayStartsFromTopRight_ArrayCoordinateScanningDirectionIsBottomLeftToTopRight;
                        break;
                }

                // Mirror of the second switch in SetArrayScanMode, for example
                // ClockwiseFromTopToBottom back to
                // CellScanningClockwise_CellScanningStartsFromTopRight.
                switch (selectedTurnDirection)
                {
                    case eTurnDirection.ClockwiseFromLeftToRight:
                        rASCD = RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromTopLeft;
                        break;

                    case eTurnDirection.ClockwiseFromTopToBottom:
                        rASCD = RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromTopRight;
                        break;

                    case eTurnDirection.ClockwiseFromRightToLeft:
                        rASCD = RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromBottomRight;
                        break;

                    case eTurnDirection.ClockwiseFromBottomToTop:
                        rASCD = RectangularArrayCellScanningDirection.CellScanningClockwise_CellScanningStartsFromBottomLeft;
                        break;
                }
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, selectedScanDirection, selectedTurnDirection);
                throw;
            }
        }

        /// <summary>
        /// Brings an angle in radians into the range from 0 up to, but not including, 2π before
        /// Initialize converts it to degrees. That keeps the loaded angle inside the angle box's 0
        /// to 359.99 limits.
        /// </summary>
        private static float NormalizeAngle(float angle)
        {
            decimal delta = 0m;
            try
            {
                // The work is done in decimal so repeated adds and subtracts of 2π do not pile up
                // float rounding. Casting a NaN or infinite float to decimal throws
                // OverflowException, which the catch reports and rethrows.
                delta = (decimal)angle;
                while (delta < 0m)
                {
                    // Worked example: -π/2 (about -1.5708) plus 2π gives about 4.7124, which
                    // Initialize turns into 270 degrees.
                    delta += 6.2831853071795864769252867666m;
                }
                while (delta > 6.2831853071795864769252867666m)
                {
                    delta -= 6.2831853071795864769252867666m;
                }
                // After the loops the value lies between 0 and 2π inclusive; the modulo maps
                // exactly 2π to 0, so 360 degrees is never produced.
                delta %= 6.2831853071795864769252867666m;
                return (float)delta;
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, angle, delta);
                throw;
            }
        }

        #region IRectangularArrayEditingDialog Members

        /// <summary>
        /// Entry point used before ShowFormModal. Limits and format are applied first, then the
        /// values are written, and the direction buttons are selected last.
        /// </summary>
        public void Initialize(IxtadorRectangularArray array, IActionReceiver actReceiver)
        {
            try
            {
                // Needs actReceiver.Environment for the offset limits, so a receiver must be
                // supplied.
                InitializeRangeValidation(actReceiver);

                //Set Beam Angle in degrees from radians
                txtbxArrayAngle.TextBoxValue = (float)((NormalizeAngle(array.ArrayAngle)) * ((180f / Math.PI)));

                //Setting the data to the controls, carried over from ScanMaster and current test code.
                txtbxColumnCount.TextBoxValue = (float)array.ColumnCount;
                // Offsets are copied as they are, with no unit conversion, unlike the angle.
                txtbxColumnOffset.TextBoxValue = array.ColumnOffset;
                txtbxRowCount.TextBoxValue = (float)array.RowCount;
                txtbxRowOffset.TextBoxValue = array.RowOffset;

                // If either stored direction is not one of the mapped values, SetArrayScanMode
                // checks nothing. Reading the direction properties later then fails in
                // GetArrayScanMode.
                SetArrayScanMode(array.ArrayScanDirection, array.CellScanDirection);
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this, array, actReceiver);
                throw;
            }
        }

        /// <summary>
        /// Returns the box's degrees converted back to radians. For example, 90 becomes about
        /// 1.5708, matching the radians Initialize read from the array.
        /// </summary>
        public float ArrayAngle
        {
            get 
            {
                try
                {
                    return (float)((txtbxArrayAngle.TextBoxValue) * ((Math.PI / 180f)));
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        public float ColumnOffset
        {
            get 
            {
                try
                {
                    return txtbxColumnOffset.TextBoxValue;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        public float RowOffset
        {
            get 
            {
                try
                {
                    return txtbxRowOffset.TextBoxValue;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Truncates the box value toward zero through the int cast, so a typed 3.7 returns 3.
        /// </summary>
        public int ColumnCount
        {
            get 
            {
                try
                {
                    return (int)txtbxColumnCount.TextBoxValue;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same truncating int cast as ColumnCount, applied to the row count box.
        /// </summary>
        public int RowCount
        {
            get
            {
                try
                {
                    return (int)txtbxRowCount.TextBoxValue;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Always reports Modal, which matches ShowFormModal using ShowDialog.
        /// </summary>
        public Ixtador.Forms.Cad.CanvasDialogType DialogType
        {
            get 
            {
                try
                {
                    return CanvasDialogType.Modal;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Blocks until one of the buttons sets DialogResult. Any result other than OK, including a
        /// close by other means, is reported as Cancel.
        /// </summary>
        public DialogResult ShowFormModal()
        {
            try
            {
                if (this.ShowDialog() == DialogResult.OK)
                {
                    return DialogResult.OK;
                }
                else
                {
                    return DialogResult.Cancel;
                }
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Closes the form without setting any DialogResult here.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Debug.DisplayFormattedException(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Calls GetArrayScanMode, which reads both groups, and returns only the scan half. It
        /// therefore fails whenever either group has no checked button.
        /// </summary>
        public RectangularArrayScanningDirection RectangularArrayScanningDirection
        {
            get 
            {
                RectangularArrayScanningDirection scanDirection = default(RectangularArrayScanningDirection);
                RectangularArrayCellScanningDirection cellScanDirection = default(RectangularArrayCellScanningDirection);

                try
                {
                    GetArrayScanMode(out scanDirection, out cellScanDirection);
                    return scanDirection;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this, scanDirection, cellScanDirection);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same call as the property above, returning only the cell half; both groups must still
        /// have a checked button.
        /// </summary>
        public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection
        {
            get
            {
                RectangularArrayScanningDirection scanDirection = default(RectangularArrayScanningDirection);
                RectangularArrayCellScanningDirection cellScanDirection = default(RectangularArrayCellScanningDirection);

                try
                {
                    GetArrayScanMode(out scanDirection, out cellScanDirection);
                    return cellScanDirection;
                }
                catch (Exception ex)
                {
                    Debug.DisplayFormattedException(ex, this, scanDirection, cellScanDirection);
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Button tags for the scan group. The numeric values are only identities here;
        /// UpdateImages uses its own mapping for image rows.
        /// </summary>
        private enum eScanDirection : int
        {
            Right2Left = 0,
            Left2Right = 1,
            Top2Bottom = 2,
            Bottom2Top = 3,
        }

        /// <summary>
        /// Button tags for the turn group; GetArrayScanMode and SetArrayScanMode translate these to
        /// and from the array's cell scanning directions.
        /// </summary>
        private enum eTurnDirection : int
        {
            ClockwiseFromTopToBottom = 0,
            ClockwiseFromLeftToRight = 1,
            ClockwiseFromBottomToTop = 2,
            ClockwiseFromRightToLeft = 3,
        }
    }
}
