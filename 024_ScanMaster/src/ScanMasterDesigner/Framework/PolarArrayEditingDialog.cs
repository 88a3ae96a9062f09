/*
 * Edits an existing polar array in a modal dialog. Initialize loads the array's center, item
 * count, angle between items and rotate flag into numeric boxes, converting radians to degrees. It
 * also works out which of nine boundary points of the item shapes matches the stored base point.
 * Three lock buttons choose which of item count, item angle and total angle is held, and edits to
 * those boxes are reconciled through ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray.
 * The _needToBeInitialized flag silences the event handlers while code writes to the controls, and
 * the caller reads the edited values back, with the item angle in radians, through the getters
 * after ShowFormModal.
 */
using System;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using DevComponents.DotNetBar;
using Ixtador.Framework.Util;
using System.Collections.Generic;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework.Extensions;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Serves as both the polar-array editing dialog and a canvas dialog whose DialogType is
    /// PolarArrayEditingDialog. Initialize must run before the dialog is shown or
    /// BasePointX/BasePointY are read, because only Initialize sets _boundary and
    /// _originalPolarArray, and CalculateBasePoint reads both.
    /// </summary>
    internal class PolarArrayEditingDialog : Office2007Form, IPolarArrayEditingDialog, ICanvasDialog
    {
        #region Field declaration

        /// <summary>
        /// Angle of a full circle in degrees
        /// </summary>
        private const float FullCircleAngle = 360f;

        /// <summary>
        /// Angle of a half circle in degrees
        /// </summary>
        private const float HalfCircleAngle = 180f;

        /// <summary>
        /// Factor to convert radians to degrees
        /// </summary>
        private const float RadiansToDegrees = (float)(180.0 / Math.PI);

        /// <summary>
        /// Factor to convert degrees to radians
        /// </summary>
        private const float DegreesToRadians = (float)(Math.PI / 180.0);

        /// <summary>
        /// Boundary tolerance in inches
        /// </summary>
        private const float BoundaryToleranceInInches = 0.001f;

        /// <summary>
        /// Part of the larger boundary side used as tolerance to find the base point
        /// </summary>
        private const float BasePointToleranceFactor = 0.05f;

        /// <summary>
        /// List of shapes added to the canvas and are part of the polar array 
        /// </summary>
        private IList<IxtadorShape> _itemsInList;

        /// <summary>
        /// Boundary of items in the polar array
        /// </summary>
        private IxtadorRectangle _boundary;

        /// <summary>
        /// Polar array object having existing values 
        /// </summary>
        private IxtadorPolarArray _originalPolarArray;

        /// <summary>
        /// Flag to specify that the UI needs to be initialized or not 
        /// </summary>
        private bool _needToBeInitialized;

        /// <summary>
        /// Boundary tolerance in custom units
        /// </summary>
        private float _boundaryToleranceInCustomUnits;

        /// <summary>
        /// Component container released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel grpPnlPolarArray;
        private DevComponents.DotNetBar.Controls.GroupPanel grpPnlBasePoint;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkBottomLeft;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkBottomRight;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkCenterMiddle;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkTopRight;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkTopLeft;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkLeftMiddle;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkTopMiddle;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkBottomMiddle;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkRightMiddle;
        private DevComponents.DotNetBar.Controls.CheckBoxX chkRotateEachItem;
        /// <summary>
        /// The three lock buttons below are driven by OnClick, which sets the clicked one Checked
        /// and clears the other two; the designer starts with btnAvenPitch checked. The checked
        /// button selects the PolarArrayItemState returned by GetTargetState and GetSrcState.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX btnItemAngle;
        private DevComponents.DotNetBar.ButtonX btnAvenPitch;
        private DevComponents.DotNetBar.ButtonX btnTotalAngle;
        private DevComponents.DotNetBar.LabelX lblNoOfItems;
        /// <summary>
        /// Integer-only box for the item count, limited to 1..1000; its TextChanged runs
        /// PolarArrayUIValidation with the NumberOfItems state.
        /// </summary>
        private Ixtador.Forms.NumericTextBox nmbTxtBxNoOfItems;
        /// <summary>
        /// Output box for the distance from the center to the base point; CenterPointUIState writes
        /// it, and OK validation does not include it.
        /// </summary>
        private Ixtador.Forms.NumericTextBox nmbTxtBxRadius;
        /// <summary>
        /// Output box for the direction from the center to the base point in degrees, written by
        /// CenterPointUIState.
        /// </summary>
        private Ixtador.Forms.NumericTextBox nmbTxtBxDirectionAngle;
        private Ixtador.Forms.NumericTextBox nmbTxtBxCenterX;
        private DevComponents.DotNetBar.LabelX lblCenterX;
        private DevComponents.DotNetBar.LabelX lblCenterY;
        private Ixtador.Forms.NumericTextBox nmbTxtBxCenterY;
        private DevComponents.DotNetBar.LabelX lblRadius;
        private DevComponents.DotNetBar.LabelX lblDirectionAngle;
        private DevComponents.DotNetBar.LabelX lblTotalAngle;
        private DevComponents.DotNetBar.LabelX lblItemAngle;
        private Ixtador.Forms.NumericTextBox nmbTxtBxTotalAngle;
        private Ixtador.Forms.NumericTextBox nmbTxtBxItemAngle;
        private DevComponents.DotNetBar.ButtonX btnCancel;
        private DevComponents.DotNetBar.ButtonX btnOk;
        private DevComponents.DotNetBar.LabelX lblBasePoint;
        private DevComponents.DotNetBar.PanelEx pnlMain;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance of PolarArrayEditingDialog
        /// </summary>
        public PolarArrayEditingDialog()
        {
            // Only builds the controls; the boundary, original array and unit tolerance are still
            // unset until Initialize runs.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calculate base point based on various base check boxes
        /// </summary>
        /// <returns>IxtadorPoint object</returns>
        private IxtadorPoint CalculateBasePoint()
        {
            // Declared outside the try so the catch block can pass the partly computed value to
            // ExceptionUtil.ExceptionHandler.
            IxtadorPoint calculatedBasePoint = null;

            try
            {
                calculatedBasePoint = null;
                // The checkboxes are tested in a fixed order and the first checked one wins. Top
                // rows take UpperRightPoint.Y and bottom rows take LowerLeftPoint.Y, so a larger Y
                // is treated as higher. Example: with a boundary from (0,0) to (20,10), TopMiddle
                // gives (Center.X, 10) and BottomRight gives (20, 0).
                if (chkTopLeft.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.LowerLeftPoint.X,
                       _boundary.UpperRightPoint.Y);
                }
                else if (chkTopMiddle.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.Center.X,
                     _boundary.UpperRightPoint.Y);
                }
                else if (chkTopRight.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.UpperRightPoint.X,
                    _boundary.UpperRightPoint.Y);
                }
                else if (chkLeftMiddle.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.LowerLeftPoint.X,
                     _boundary.Center.Y);
                }
                else if (chkCenterMiddle.Checked)
                {
                    // The center point is returned as the boundary's own Center object rather than
                    // a new IxtadorPoint built from its coordinates.
                    calculatedBasePoint = _boundary.Center;
                }
                else if (chkRightMiddle.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.UpperRightPoint.X,
                   _boundary.Center.Y);
                }
                else if (chkBottomLeft.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.LowerLeftPoint.X,
                    _boundary.LowerLeftPoint.Y);
                }
                else if (chkBottomMiddle.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.Center.X,
                     _boundary.LowerLeftPoint.Y);
                }
                else if (chkBottomRight.Checked)
                {
                    calculatedBasePoint = new IxtadorPoint(_boundary.UpperRightPoint.X,
                  _boundary.LowerLeftPoint.Y);
                }
                else
                {
                    // With no base-point box checked, the base point stored on the original polar
                    // array is returned unchanged. This happens when
                    // CalculateBasePointBasedOnCenter found no boundary point within tolerance of
                    // it.
                    return _originalPolarArray.ShapeListBasePoint;
                }
                return calculatedBasePoint;
            }
            catch (Exception exc)
            {
                // ExceptionUtil.ExceptionHandler is handed the exception, the form and the local
                // values. The bare throw then rethrows the same exception with its stack trace
                // kept; every method in the class uses this pattern.
                ExceptionUtil.ExceptionHandler(exc, this, calculatedBasePoint);
                throw;
            }
        }

        /// <summary>
        /// Visual management of the UI UIState
        /// </summary>
        private void VisualManagementOfUIState()
        {
            try
            {
                // The locked button shows the Lock image and the other two show Unlock. In each
                // branch the box that the lock makes derived is disabled: AvenPitch disables the
                // item angle, ItemAngle disables the total angle, and TotalAngle disables the item
                // count.
                if (this.btnAvenPitch.Checked)
                {
                    btnAvenPitch.Image = ImageResource.Lock;
                    btnItemAngle.Image = ImageResource.Unlock;
                    btnTotalAngle.Image = ImageResource.Unlock;
                    this.nmbTxtBxItemAngle.Enabled = false;
                    this.nmbTxtBxNoOfItems.Enabled = true;
                    this.nmbTxtBxTotalAngle.Enabled = true;
                }
                else if (this.btnItemAngle.Checked)
                {
                    btnAvenPitch.Image = ImageResource.Unlock;
                    btnItemAngle.Image = ImageResource.Lock;
                    btnTotalAngle.Image = ImageResource.Unlock;
                    this.nmbTxtBxItemAngle.Enabled = true;
                    this.nmbTxtBxNoOfItems.Enabled = true;
                    this.nmbTxtBxTotalAngle.Enabled = false;
                }
                else if (this.btnTotalAngle.Checked)
                {
                    btnAvenPitch.Image = ImageResource.Unlock;
                    btnItemAngle.Image = ImageResource.Unlock;
                    btnTotalAngle.Image = ImageResource.Lock;
                    this.nmbTxtBxItemAngle.Enabled = true;
                    this.nmbTxtBxNoOfItems.Enabled = false;
                    this.nmbTxtBxTotalAngle.Enabled = true;
                }
                // Runs after any lock or base-point change, so the radius and direction boxes
                // follow the currently selected base point.
                CenterPointUIState();
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc,this);
                throw;
            }
        }

        /// <summary>
        /// Method to validate and act on OK event of dialog
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void OkBtnClickEvent(object sender, EventArgs e)
        {
            try
            {
                // Holds the five editable inputs. Radius and direction angle are left out because
                // they are computed outputs.
                NumericTextBox[] controlList = new NumericTextBox[5];

                controlList[0] = nmbTxtBxNoOfItems;
                controlList[1] = nmbTxtBxItemAngle;
                controlList[2] = nmbTxtBxTotalAngle;
                controlList[3] = nmbTxtBxCenterX;
                controlList[4] = nmbTxtBxCenterY;

                // Checks each box against its own range and error rules first; the cross-field
                // angle and count check runs only if all five boxes pass.
                if (NumericTextBox.ValidateTextBoxesAndShowError(controlList))
                {
                    if (AllTextBoxValueValid())
                    {
                        // Setting DialogResult to OK ends the modal loop, so ShowFormModal returns
                        // OK.
                        this.DialogResult = DialogResult.OK;
                        return;
                    }
                }
                // btnOk carries DialogResult.OK from the designer; resetting the result to None
                // here keeps the dialog open when any check fails.
                this.DialogResult = DialogResult.None;
            }
            catch (Exception exp)
            {
                ExceptionUtil.ExceptionHandler(exp, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Shows distance and direction from the center to the base point
        /// </summary>
        private void CenterPointUIState()
        {
            // Both values are declared before the try so the catch block can report them.
            IxtadorPoint basePoint = null;
            float distance = 0f;

            try
            {
                basePoint = CalculateBasePoint();
                // The center comes straight from the two center boxes, so unsaved edits to the
                // center are included. The base point comes from the checked box or from the
                // original array.
                distance = new IxtadorPoint(nmbTxtBxCenterX.TextBoxValue, nmbTxtBxCenterY.TextBoxValue).DistanceTo(basePoint);
                // Below the tolerance the center and base point coincide and the direction is
                // undefined, so both outputs are zeroed. Example: if CustomUnitsPerInch were 25.4,
                // the tolerance would be 0.001 × 25.4 = 0.0254, and a distance of 0.01 would show
                // radius 0 and direction 0.
                if (distance < _boundaryToleranceInCustomUnits)
                {
                    nmbTxtBxDirectionAngle.TextBoxValue = 0f;
                    nmbTxtBxRadius.TextBoxValue = 0f;
                    return;
                }
                // PointUtil.DirectionAngleTo returns radians, which are scaled by 180/π ≈
                // 57.29578. For example, 1.5708 rad is shown as 90.
                nmbTxtBxDirectionAngle.TextBoxValue = PointUtil.DirectionAngleTo(nmbTxtBxCenterX.TextBoxValue,
                    nmbTxtBxCenterY.TextBoxValue, basePoint.X, basePoint.Y) * RadiansToDegrees;
                nmbTxtBxRadius.TextBoxValue = distance;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, basePoint, distance);
                throw;
            }
        }

        /// <summary>
        /// Validates number of items and angles against the locked state
        /// </summary>
        private void PolarArrayUIValidation()
        {
            // Parameterless form used from Initialize. The form with arguments handles box edits
            // and also manages the suppression flag.
            int numberOfItems = 0;
            float angleBetweenItems = 0f;
            float totalAngleOfPAItems = 0f;
            string errorMessage = string.Empty;
            PolarArrayItemState targetState = PolarArrayItemState.None;

            try
            {
                // The three boxes tied together by the lock rule are range-checked first; nothing
                // is changed if any of them fails.
                NumericTextBox[] controlList = new NumericTextBox[]
                {nmbTxtBxNoOfItems, nmbTxtBxTotalAngle, nmbTxtBxItemAngle};
                if (NumericTextBox.ValidateTextBoxesAndShowError(controlList))
                {
                    // The cast truncates toward zero, so 3.9 would become 3; the box is set to
                    // accept integers only.
                    numberOfItems = (int)nmbTxtBxNoOfItems.TextBoxValue;
                    angleBetweenItems = nmbTxtBxItemAngle.TextBoxValue;
                    totalAngleOfPAItems = nmbTxtBxTotalAngle.TextBoxValue;
                    errorMessage = string.Empty;
                    // The lock state is passed as the edited-field state. Because
                    // ValidAnglesAndNumberOfItemsOfPolarArray also passes the lock state as its
                    // first argument, both states match here.
                    targetState = GetTargetState();
                    bool valid = ValidAnglesAndNumberOfItemsOfPolarArray(targetState,
                                    ref numberOfItems, ref angleBetweenItems, ref totalAngleOfPAItems, ref errorMessage);
                    // The possibly adjusted values are written back even when invalid, so the
                    // boxes show what the shared validator produced.
                    nmbTxtBxNoOfItems.TextBoxValue = numberOfItems;
                    nmbTxtBxItemAngle.TextBoxValue = angleBetweenItems;
                    nmbTxtBxTotalAngle.TextBoxValue = totalAngleOfPAItems;
                    if (!valid)
                    {
                        // Shown as a message box because this path runs during Initialize, where
                        // there is no triggering text box to attach the error to.
                        MessageBoxUtil.ShowError(errorMessage);
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, numberOfItems, angleBetweenItems, totalAngleOfPAItems, errorMessage, targetState);
                throw;
            }
        }

        /// <summary>
        /// Gets Target state of the PA
        /// </summary>
        /// <returns>Polar array item state</returns>
        private PolarArrayItemState GetTargetState()
        {
            // Maps the checked lock button to a state. If none is checked the result is
            // PolarArrayItemState.None.
            PolarArrayItemState tempTargetState = PolarArrayItemState.None;

            try
            {
                tempTargetState = PolarArrayItemState.None;
                if (this.btnAvenPitch.Checked)
                {
                    tempTargetState = PolarArrayItemState.AvenPitch;
                }
                else if (this.btnItemAngle.Checked)
                {
                    tempTargetState = PolarArrayItemState.AngleBetweenItems;
                }
                else if (this.btnTotalAngle.Checked)
                {
                    tempTargetState = PolarArrayItemState.TotalAngle;
                }
                return tempTargetState;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, tempTargetState);
                throw;
            }
        }

        /// <summary>
        /// Gets Src state of the PA
        /// </summary>
        /// <returns>Polar array item state</returns>
        private PolarArrayItemState GetSrcState()
        {
            // Uses the same mapping as GetTargetState, reading the same three buttons in the same
            // order.
            PolarArrayItemState tempSrcState = PolarArrayItemState.None;

            try
            {
                tempSrcState = PolarArrayItemState.None;
                if (this.btnAvenPitch.Checked)
                {
                    tempSrcState = PolarArrayItemState.AvenPitch;
                }
                else if (this.btnItemAngle.Checked)
                {
                    tempSrcState = PolarArrayItemState.AngleBetweenItems;
                }
                else if (this.btnTotalAngle.Checked)
                {
                    tempSrcState = PolarArrayItemState.TotalAngle;
                }

                return tempSrcState;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, tempSrcState);
                throw;
            }
        }

        /// <summary>
        /// Called from the TextChanged handlers of the item count, item angle and total angle
        /// boxes. sourceState names the field the user edited, and the lock state is added by
        /// ValidAnglesAndNumberOfItemsOfPolarArray.
        /// </summary>
        private void PolarArrayUIValidation(NumericTextBox txtBxTriggered, PolarArrayItemState sourceState)
        {
            int numberOfItems = 0;
            float angleBetweenItems = 0f, totalAngleOfPAItems = 0f;
            string errorMessage = string.Empty;

            try
            {
                // Set before values are written back below. Writing those values can raise
                // TextChanged on the same boxes, and the handlers do nothing while the flag is
                // true, so this method does not re-enter itself.
                _needToBeInitialized = true;
                // Clears stale errors on all three related boxes, since an edit to one can resolve
                // an error shown on another.
                nmbTxtBxNoOfItems.ClearError();
                nmbTxtBxTotalAngle.ClearError();
                nmbTxtBxItemAngle.ClearError();

                NumericTextBox[] tempControlList = new NumericTextBox[3];
                tempControlList[0] = nmbTxtBxNoOfItems;
                tempControlList[1] = nmbTxtBxTotalAngle;
                tempControlList[2] = nmbTxtBxItemAngle;
                // If range validation fails, the values are left as typed and only the per-box
                // errors are shown.
                if (NumericTextBox.ValidateTextBoxesAndShowError(tempControlList))
                {
                    // Values are copied into locals so the shared validator can adjust them by
                    // reference.
                    numberOfItems = (int)nmbTxtBxNoOfItems.TextBoxValue;
                    angleBetweenItems = nmbTxtBxItemAngle.TextBoxValue;
                    totalAngleOfPAItems = nmbTxtBxTotalAngle.TextBoxValue;
                    errorMessage = string.Empty;
                    // Receives the edited-field state and, through the wrapper, the current lock
                    // state; it may recompute the derived value and fill errorMessage.
                    bool valid = ValidAnglesAndNumberOfItemsOfPolarArray(sourceState,
                                    ref numberOfItems, ref angleBetweenItems, ref totalAngleOfPAItems, ref errorMessage);
                    // Written back in full so the derived box, for example the disabled one,
                    // follows the edit.
                    nmbTxtBxNoOfItems.TextBoxValue = numberOfItems;
                    nmbTxtBxItemAngle.TextBoxValue = angleBetweenItems;
                    nmbTxtBxTotalAngle.TextBoxValue = totalAngleOfPAItems;
                    if (!valid)
                    {
                        // The error is attached to the box the user was typing in rather than to
                        // the derived box. The message is passed through string.Format with the
                        // current culture and no arguments.
                        txtBxTriggered.ShowError(string.Format((System.IFormatProvider
                        )System.Globalization.CultureInfo.
                        CurrentCulture, errorMessage));
                    }
                }

                // Cleared at the end so later user edits are handled again.
                this._needToBeInitialized = false;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, txtBxTriggered, sourceState, numberOfItems, angleBetweenItems,
                    totalAngleOfPAItems, errorMessage);
                throw;
            }
        }

        /// <summary>
        /// Various validations of number of items of polar array
        /// polar array parameters not to exceed 360 degrees
        /// </summary>
        /// <param name="sourceState">New property state</param>
        /// <param name="numberOfItems">Number of items in the collection</param>
        /// <param name="angleBetweenItems">Angles between each item in the collection</param>
        /// <param name="totalAngleOfPAItems">Total angle needed to be distributed between each items in the collection</param>
        /// <param name="errorMessage">Error message</param>
        /// <returns>True if variables are within the range</returns>
        private bool ValidAnglesAndNumberOfItemsOfPolarArray(PolarArrayItemState sourceState,
                    ref int numberOfItems, ref float angleBetweenItems, ref float totalAngleOfPAItems, ref
                    string errorMessage)
        {
            try
            {
                // Supplies the current lock state from GetSrcState as the first argument and the
                // caller's state as the second. The count and angles are in degrees and may be
                // changed in place.
                return ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(this.GetSrcState(),
                       sourceState, ref numberOfItems, ref angleBetweenItems, ref totalAngleOfPAItems, ref errorMessage);
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sourceState, numberOfItems, angleBetweenItems,
                    totalAngleOfPAItems, errorMessage);
                throw;
            }
        }

        /// <summary>
        /// Calculate bounding box and calculate distance between center and the boundary 
        /// to decide one of the combination of center point from nine points 
        /// </summary>
        private void CalculateBasePointBasedOnCenter()
        {
            // Locals are declared before the try so the catch block can report the boundary and
            // tolerance in use.
            float lowerLeftPointX = 0f;
            float lowerLeftPointY = 0f;
            float upperRightPointX = 0f;
            float upperRightPointY = 0f;
            float toleranceInCustomUnits = 0f;
            try
            {

                lowerLeftPointX = _boundary.LowerLeftPoint.X;
                lowerLeftPointY = _boundary.LowerLeftPoint.Y;
                upperRightPointX = _boundary.UpperRightPoint.X;
                upperRightPointY = _boundary.UpperRightPoint.Y;
                // The tolerance is 5% of the larger boundary side. Example: a 20 × 10 boundary
                // gives 20 × 0.05 = 1, so a stored base point within 1 unit of a candidate on both
                // X and Y counts as that candidate.
                toleranceInCustomUnits =
                    (_boundary.Width > _boundary.Height
                    ? _boundary.Width * BasePointToleranceFactor : _boundary.Height * BasePointToleranceFactor);

                // Candidates are tried from bottom-left across each row to top-right, and the
                // first match is checked. On a very small boundary several candidates can fall
                // within tolerance, and the earlier one wins. If none matches, no box is checked
                // and CalculateBasePoint falls back to the stored base point.
                if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, lowerLeftPointX,
                    lowerLeftPointY, toleranceInCustomUnits))
                {
                    // Setting Checked raises CheckedChanged into OnClick, which does nothing here
                    // because Initialize has set _needToBeInitialized.
                    chkBottomLeft.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint,
                    ((lowerLeftPointX + upperRightPointX) / 2f), lowerLeftPointY,
                    toleranceInCustomUnits))
                {
                    chkBottomMiddle.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, upperRightPointX,
                    lowerLeftPointY, toleranceInCustomUnits))
                {
                    chkBottomRight.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, lowerLeftPointX,
                    ((lowerLeftPointY + upperRightPointY) / 2f),
                    toleranceInCustomUnits))
                {
                    chkLeftMiddle.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint,
                    ((lowerLeftPointX + upperRightPointX) / 2f),
                    ((lowerLeftPointY + upperRightPointY) / 2f),
                    toleranceInCustomUnits))
                {
                    chkCenterMiddle.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, upperRightPointX,
                    ((lowerLeftPointY + upperRightPointY) / 2f),
                    toleranceInCustomUnits))
                {
                    chkRightMiddle.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, lowerLeftPointX, upperRightPointY,
                    toleranceInCustomUnits))
                {
                    chkTopLeft.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint,
                   ((lowerLeftPointX + upperRightPointX) / 2f),
                    upperRightPointY, toleranceInCustomUnits))
                {
                    chkTopMiddle.Checked = true;
                }
                else if (AreTwoPointsSame(_originalPolarArray.ShapeListBasePoint, upperRightPointX, upperRightPointY,
                    toleranceInCustomUnits))
                {
                    chkTopRight.Checked = true;
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, lowerLeftPointX, lowerLeftPointY, upperRightPointX, upperRightPointY,
                    toleranceInCustomUnits);
                throw;
            }
        }

        /// <summary>
        /// Check if two ixtador points are same within a tolerance value 
        /// </summary>
        /// <param name="basePoint">base point value</param>
        /// <param name="xcoordinate">x coordinate</param>
        /// <param name="ycoordinate">y coordinate</param>
        /// <param name="Tolerence">boundary value with a tolerance</param>
        /// <returns>True if two points are same</returns>
        private static bool AreTwoPointsSame(IxtadorPoint basePoint, float xcoordinate, float ycoordinate,
            float Tolerence)
        {
            try
            {
                // X and Y are each compared on their own with MathUtil.FloatEq, so a point within
                // tolerance on both axes matches even if its straight-line distance is a little
                // larger.
                if (MathUtil.FloatEq(basePoint.X, xcoordinate, Tolerence))
                {
                    if (MathUtil.FloatEq(basePoint.Y, ycoordinate, Tolerence))
                    {
                        return true;
                    }
                }
                // A mismatch on either axis gives false.
                return false;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, basePoint, xcoordinate, ycoordinate, Tolerence);
                throw;
            }
        }

        #endregion

        #region IPolarArrayEditingDialog Members

        /// <summary>
        /// Initialize Ui component and design view
        /// </summary>
        /// <param name="actReceiver">Interface to receive action</param>
        /// <param name="polarArray">Polar array object</param>
        public void Initialize(IActionReceiver actReceiver, IxtadorPolarArray polarArray)
        {
            float avenPitch = 0f;
            Unit designViewUnit = default(Unit);

            try
            {
                // Set before controls are written, so the TextChanged and CheckedChanged handlers
                // skip their work until setup is finished.
                _needToBeInitialized = true;
                // Calls the overload that sets ranges and text formats. The lock images and
                // enabled states are handled by the parameterless overload.
                VisualManagementOfUIState(actReceiver);
                designViewUnit = actReceiver.Document.Units;
                // Converts the fixed 0.001 inch tolerance into the document's units;
                // CenterPointUIState uses it to decide when the center sits on the base point.
                _boundaryToleranceInCustomUnits = BoundaryToleranceInInches * designViewUnit.CustomUnitsPerInch;
                // The array's shapes are kept here and handed to ShapeUtil.Boundary with a new
                // rectangle. The nine base-point choices map to that rectangle's corners, edge
                // midpoints and center.
                _itemsInList = polarArray.BasicShapeList;
                _boundary = new IxtadorRectangle();
                bool isBounaryExist = ShapeUtil.Boundary(_itemsInList, _boundary);
                // Kept so CalculateBasePoint and CalculateBasePointBasedOnCenter can read the
                // stored ShapeListBasePoint.
                _originalPolarArray = polarArray;
                // The stored center fills the boxes; from then on the boxes, not the array, are
                // the source for CenterX, CenterY and the radius calculation.
                nmbTxtBxCenterX.TextBoxValue = polarArray.Center.X;
                nmbTxtBxCenterY.TextBoxValue = polarArray.Center.Y;

                // First assumes a full-circle layout: count × item angle in degrees. Example: 4
                // items at π/2 rad gives 4 × 90 = 360.
                avenPitch = (float)(polarArray.NumberOfItems * (polarArray.AngleBetweenItems *
                                    HalfCircleAngle / Math.PI));
                // A single item keeps count × angle as its total.
                if (polarArray.NumberOfItems != 1)
                {
                    // When count × angle is not a full circle, the items span N − 1 gaps. Example:
                    // 3 items at 30° give 90, which is not 360, so the total becomes 2 × 30 = 60.
                    if (avenPitch != FullCircleAngle)
                    {
                        avenPitch = (float)((polarArray.NumberOfItems - 1) * (polarArray.AngleBetweenItems *
                                      HalfCircleAngle / Math.PI));
                    }
                }
                // The AngleBetweenItems getter reverses this rule when the pitch lock is on: 60 /
                // (3 − 1) = 30° and 360 / 4 = 90°.
                nmbTxtBxTotalAngle.TextBoxValue = avenPitch;
                nmbTxtBxNoOfItems.TextBoxValue = (float)polarArray.NumberOfItems;
                // Stored radians are converted to degrees for display. Example: 0.5236 rad is
                // shown as about 30.
                nmbTxtBxItemAngle.TextBoxValue = (float)(polarArray.AngleBetweenItems *
                    HalfCircleAngle / Math.PI);
                // Overrides the designer default, which starts checked.
                chkRotateEachItem.Checked = polarArray.RotateEachItem;

                // Must come after _boundary and _originalPolarArray are set, since it compares the
                // stored base point with the boundary's nine points.
                CalculateBasePointBasedOnCenter();
                // Reconciles the loaded count and angles under the current lock before the dialog
                // is shown.
                PolarArrayUIValidation();
                // Runs after the base-point box is chosen so the radius and direction reflect it.
                CenterPointUIState();

                // From here on, user edits trigger validation and refreshes.
                _needToBeInitialized = false;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, actReceiver, polarArray, avenPitch, designViewUnit);
                throw;
            }
        }

        /// <summary>
        /// Gets Angles between each item in the collection
        /// </summary>
        public float AngleBetweenItems
        {
            get
            {
                try
                {
                    // Under the pitch lock the item angle box is derived, so the angle is
                    // recomputed from the total angle and count instead of being read from that
                    // box.
                    if (this.btnAvenPitch.Checked)
                    {
                        // Compares against exactly 360; a total such as 359.9999 takes the N − 1
                        // path.
                        if (this.nmbTxtBxTotalAngle.TextBoxValue != FullCircleAngle)
                        {
                            // For one item the N − 1 divisor would be zero, so the fall-through
                            // below divides by N instead.
                            if (this.nmbTxtBxNoOfItems.TextBoxValue != 1f)
                            {
                                // Example: total 60 with 3 items gives 60 / 2 = 30°, returned as
                                // 30 × π/180 ≈ 0.5236 rad.
                                return this.nmbTxtBxTotalAngle.TextBoxValue /
                                       (this.nmbTxtBxNoOfItems.TextBoxValue -
                                        1f) * DegreesToRadians;
                            }
                        }
                        // Full-circle or single-item case. Example: 360 with 4 items gives 90° ≈
                        // 1.5708 rad, and 0 with 1 item gives 0.
                        return this.nmbTxtBxTotalAngle.TextBoxValue / this.nmbTxtBxNoOfItems.TextBoxValue *
                        DegreesToRadians;
                    }
                    // Under the ItemAngle or TotalAngle lock, the item angle box is returned
                    // converted to radians.
                    return this.nmbTxtBxItemAngle.TextBoxValue * DegreesToRadians;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Get number of items added to the polar array after addition or after PA edit
        /// </summary>
        public int NumberOfItems
        {
            get
            {
                try
                {
                    // The cast truncates the float box value toward zero.
                    return (int)this.nmbTxtBxNoOfItems.TextBoxValue;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets X coordinate of center
        /// </summary>
        public float CenterX
        {
            get
            {
                try
                {
                    return this.nmbTxtBxCenterX.TextBoxValue;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets Y coordinate of center
        /// </summary>
        public float CenterY
        {
            get
            {
                try
                {
                    return this.nmbTxtBxCenterY.TextBoxValue;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Get whether rotation has been applied or not to each item in the polar array
        /// </summary>
        public bool RotateEachItem
        {
            get
            {
                try
                {
                    return this.chkRotateEachItem.Checked;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Show invoked dialog as modal dialog
        /// </summary>
        /// <returns>Dialog result</returns>
        public DialogResult ShowFormModal()
        {
            try
            {
                // Any result other than OK, including Cancel from btnCancel or the CancelButton,
                // is reported as Cancel.
                if (this.ShowDialog() == DialogResult.OK)
                {
                    return DialogResult.OK;
                }
                return DialogResult.Cancel;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this);
                throw;
            }
        }

        /// <summary>
        /// Close the dialog
        /// </summary>
        public void CloseForm()
        {
            try
            {
                this.Close();
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc,this);
                throw;
            }
        }

        /// <summary>
        /// Gets the type of dialog invoked.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // Fixed value that identifies this dialog type.
                    return CanvasDialogType.PolarArrayEditingDialog;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// base point value for X coordinate
        /// </summary>
        public float BasePointX
        {
            get
            {
                try
                {
                    // Recomputed on each read from the checked base-point box, or from the stored
                    // base point when none is checked.
                    return this.CalculateBasePoint().X;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets base point value for Y coordinate
        /// </summary>
        public float BasePointY
        {
            get
            {
                try
                {
                    // Calls CalculateBasePoint again separately from BasePointX, so both use the
                    // same rule on the current checkbox state.
                    return this.CalculateBasePoint().Y;
                }
                catch (Exception exc)
                {
                    ExceptionUtil.ExceptionHandler(exc,this);
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// release all the resources used by the PolarArrayEditingDialog control
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; 
        /// otherwise, false</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Managed components are released only on an explicit dispose, not on
                // finalization.
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                // Called after the component container so the base form can release its own
                // resources.
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                ExceptionUtil.ExceptionHandler(exp, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Sets the allowed ranges and text format of the text boxes
        /// </summary>
        private void VisualManagementOfUIState(IActionReceiver actReceiver)
        {
            string textFormat = null;

            try
            {
                // Center limits come from the environment and replace the ±10000 set in the
                // designer.
                this.nmbTxtBxCenterX.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.nmbTxtBxCenterX.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.nmbTxtBxCenterY.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
                this.nmbTxtBxCenterY.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

                // Radius, item count and the three angle boxes get fixed limits: 0..10000 for the
                // radius, 1..1000 items, and −360..360 degrees for each angle.
                this.nmbTxtBxRadius.MinimumAllowed = 0f;
                this.nmbTxtBxRadius.MaximumAllowed = 10000f;
                this.nmbTxtBxNoOfItems.MinimumAllowed = 1f;
                this.nmbTxtBxNoOfItems.MaximumAllowed = 1000f;
                this.nmbTxtBxItemAngle.MinimumAllowed = -FullCircleAngle;
                this.nmbTxtBxItemAngle.MaximumAllowed = FullCircleAngle;
                this.nmbTxtBxTotalAngle.MinimumAllowed = -FullCircleAngle;
                this.nmbTxtBxTotalAngle.MaximumAllowed = FullCircleAngle;
                this.nmbTxtBxDirectionAngle.MinimumAllowed = -FullCircleAngle;
                this.nmbTxtBxDirectionAngle.MaximumAllowed = FullCircleAngle;

                // A single format string built from the user's decimal-places preference is
                // applied to all seven numeric boxes so they show the same precision.
                textFormat = StringExtensions.GenerateNumericTextBoxTextFormat(
                    ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
                this.nmbTxtBxCenterX.TextFormat = textFormat;
                this.nmbTxtBxCenterY.TextFormat = textFormat;
                this.nmbTxtBxRadius.TextFormat = textFormat;
                this.nmbTxtBxNoOfItems.TextFormat = textFormat;
                this.nmbTxtBxItemAngle.TextFormat = textFormat;
                this.nmbTxtBxTotalAngle.TextFormat = textFormat;
                this.nmbTxtBxDirectionAngle.TextFormat = textFormat;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, actReceiver, textFormat);
                throw;
            }
        }

        #region UI - Event methods

        /// <summary>
        /// Post processing after click on a lock button or change of the base point
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void OnClick(object sender, EventArgs e)
        {
            try
            {
                // Ignored while code is setting controls. Otherwise this handles lock button
                // clicks, base-point checkbox changes and the removal event wired on
                // chkRightMiddle.
                if (!_needToBeInitialized)
                {
                    // A lock button click makes that button the only checked lock. Events from the
                    // base-point checkboxes skip these branches and only refresh the UI state
                    // below.
                    if (sender == this.btnAvenPitch)
                    {
                        this.btnAvenPitch.Checked = true;
                        this.btnItemAngle.Checked = false;
                        this.btnTotalAngle.Checked = false;
                    }
                    else if (sender == this.btnItemAngle)
                    {
                        this.btnAvenPitch.Checked = false;
                        this.btnItemAngle.Checked = true;
                        this.btnTotalAngle.Checked = false;
                    }
                    else if (sender == this.btnTotalAngle)
                    {
                        this.btnAvenPitch.Checked = false;
                        this.btnItemAngle.Checked = false;
                        this.btnTotalAngle.Checked = true;
                    }
                    // Updates lock images, box enabling, and the radius and direction for the
                    // current base point.
                    VisualManagementOfUIState();
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Method to decide UI state after updation on text box value
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void TxtBxCenterGotFocus(object sender, EventArgs e)
        {
            try
            {
                // Attached to TextChanged of both center boxes, so the radius and direction update
                // as the center is typed.
                if (!_needToBeInitialized)
                {
                    this.CenterPointUIState();
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Method to decide UI state after updation on text box value
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void NoOfItemsTxtBxGotFocus(object sender, EventArgs e)
        {
            try
            {
                // Attached to TextChanged of the item count box despite the name. The
                // NumberOfItems state tells the validator that the count was edited.
                if (!_needToBeInitialized)
                {
                    this.PolarArrayUIValidation((NumericTextBox)sender, PolarArrayItemState.NumberOfItems);
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Method to decide UI state after updation on text box value
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void TxtBxAngleBetweenItemsGotFocus(object sender, EventArgs e)
        {
            try
            {
                if (!_needToBeInitialized)
                {
                    // The AngleBetweenItems state marks the item angle box as the edited field.
                    this.PolarArrayUIValidation((NumericTextBox)sender, PolarArrayItemState.AngleBetweenItems);
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Method to decide UI state after updation on text box value
        /// </summary>
        /// <param name="sender">Object invoked the event</param>
        /// <param name="e">Event arguments</param>
        private void TxtBxTotalAngleGotFocus(object sender, EventArgs e)
        {
            try
            {
                if (!_needToBeInitialized)
                {
                    // The TotalAngle state marks the total angle box as the edited field.
                    this.PolarArrayUIValidation((NumericTextBox)sender, PolarArrayItemState.TotalAngle);
                }
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Validation and show valid message
        /// </summary>
        /// <returns>False if number of text boxes, and its values not valid</returns>
        private bool AllTextBoxValueValid()
        {
            PolarArrayItemState targetState = PolarArrayItemState.None;
            int numberOfItemsClone = 0;
            float angleBetweenItemsClone = 0f;
            float totalAngleClone = 0f;
            string errorMessageClone = string.Empty;
            bool targetResult = false;

            try
            {
                // The lock state is used as both the target state and the source state for the
                // final check before OK.
                targetState = GetTargetState();
                PolarArrayItemState sourceState = GetSrcState();
                numberOfItemsClone = (int)this.nmbTxtBxNoOfItems.TextBoxValue;
                angleBetweenItemsClone = this.nmbTxtBxItemAngle.TextBoxValue;
                totalAngleClone = this.nmbTxtBxTotalAngle.TextBoxValue;
                errorMessageClone = string.Empty;
                // Set before writing the checked values back, so the TextChanged handlers do not
                // re-run validation on those writes.
                _needToBeInitialized = true;
                // Works on clones of the box values so the validator can adjust them by reference
                // before they are written back.
                targetResult = ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(sourceState,
                       targetState, ref numberOfItemsClone, ref angleBetweenItemsClone, ref totalAngleClone,
                       ref errorMessageClone);
                if (totalAngleClone < this.nmbTxtBxTotalAngle.MinimumAllowed)
                {
                    if (totalAngleClone > this.nmbTxtBxTotalAngle.MaximumAllowed)
                    {
                        targetResult = false;
                    }
                }

                // The adjusted count and angles are written back whatever the outcome, so the
                // getters read the reconciled values after OK.
                nmbTxtBxNoOfItems.TextBoxValue = numberOfItemsClone;
                nmbTxtBxItemAngle.TextBoxValue = angleBetweenItemsClone;
                nmbTxtBxTotalAngle.TextBoxValue = totalAngleClone;

                // On failure the error is shown on the total angle box, whatever box the user last
                // edited.
                if (!targetResult)
                {
                    nmbTxtBxTotalAngle.ShowError(string.Format((System.IFormatProvider)
                           System.Globalization.CultureInfo.CurrentCulture, errorMessageClone));
                }

                // Cleared before returning so handlers resume.
                _needToBeInitialized = false;
                return targetResult;
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this, targetState, numberOfItemsClone,
                    angleBetweenItemsClone, totalAngleClone, errorMessageClone, targetResult);
                throw;
            }
        }     
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. btnAvenPitch starts checked with the Lock image, btnOk and btnCancel
        /// carry OK and Cancel results and are the accept and cancel buttons, and the base-point
        /// checkboxes use radio style. The TextChanged of the center and angle boxes and the
        /// CheckedChanged of the checkboxes are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PolarArrayEditingDialog));
                this.grpPnlPolarArray = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.grpPnlBasePoint = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.chkBottomLeft = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkBottomRight = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkCenterMiddle = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkTopRight = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkTopLeft = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkLeftMiddle = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkTopMiddle = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkBottomMiddle = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkRightMiddle = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.chkRotateEachItem = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.btnItemAngle = new DevComponents.DotNetBar.ButtonX();
                this.btnAvenPitch = new DevComponents.DotNetBar.ButtonX();
                this.btnTotalAngle = new DevComponents.DotNetBar.ButtonX();
                this.lblBasePoint = new DevComponents.DotNetBar.LabelX();
                this.lblNoOfItems = new DevComponents.DotNetBar.LabelX();
                this.nmbTxtBxNoOfItems = new Ixtador.Forms.NumericTextBox();
                this.nmbTxtBxRadius = new Ixtador.Forms.NumericTextBox();
                this.nmbTxtBxDirectionAngle = new Ixtador.Forms.NumericTextBox();
                this.nmbTxtBxCenterX = new Ixtador.Forms.NumericTextBox();
                this.lblCenterX = new DevComponents.DotNetBar.LabelX();
                this.lblCenterY = new DevComponents.DotNetBar.LabelX();
                this.nmbTxtBxCenterY = new Ixtador.Forms.NumericTextBox();
                this.lblRadius = new DevComponents.DotNetBar.LabelX();
                this.lblDirectionAngle = new DevComponents.DotNetBar.LabelX();
                this.lblTotalAngle = new DevComponents.DotNetBar.LabelX();
                this.lblItemAngle = new DevComponents.DotNetBar.LabelX();
                this.nmbTxtBxTotalAngle = new Ixtador.Forms.NumericTextBox();
                this.nmbTxtBxItemAngle = new Ixtador.Forms.NumericTextBox();
                this.btnCancel = new DevComponents.DotNetBar.ButtonX();
                this.btnOk = new DevComponents.DotNetBar.ButtonX();
                this.pnlMain = new DevComponents.DotNetBar.PanelEx();
                this.grpPnlPolarArray.SuspendLayout();
                this.grpPnlBasePoint.SuspendLayout();
                this.pnlMain.SuspendLayout();
                this.SuspendLayout();
                // 
                // grpPnlPolarArray
                // 
                this.grpPnlPolarArray.BackColor = System.Drawing.Color.Transparent;
                this.grpPnlPolarArray.CanvasColor = System.Drawing.SystemColors.Control;
                this.grpPnlPolarArray.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.grpPnlPolarArray.Controls.Add(this.grpPnlBasePoint);
                this.grpPnlPolarArray.Controls.Add(this.chkRotateEachItem);
                this.grpPnlPolarArray.Controls.Add(this.btnItemAngle);
                this.grpPnlPolarArray.Controls.Add(this.btnAvenPitch);
                this.grpPnlPolarArray.Controls.Add(this.btnTotalAngle);
                this.grpPnlPolarArray.Controls.Add(this.lblBasePoint);
                this.grpPnlPolarArray.Controls.Add(this.lblNoOfItems);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxNoOfItems);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxRadius);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxDirectionAngle);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxCenterX);
                this.grpPnlPolarArray.Controls.Add(this.lblCenterX);
                this.grpPnlPolarArray.Controls.Add(this.lblCenterY);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxCenterY);
                this.grpPnlPolarArray.Controls.Add(this.lblRadius);
                this.grpPnlPolarArray.Controls.Add(this.lblDirectionAngle);
                this.grpPnlPolarArray.Controls.Add(this.lblTotalAngle);
                this.grpPnlPolarArray.Controls.Add(this.lblItemAngle);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxTotalAngle);
                this.grpPnlPolarArray.Controls.Add(this.nmbTxtBxItemAngle);
                resources.ApplyResources(this.grpPnlPolarArray, "grpPnlPolarArray");
                this.grpPnlPolarArray.Name = "grpPnlPolarArray";
                this.grpPnlPolarArray.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.grpPnlPolarArray.Style.BackColorGradientAngle = 90;
                this.grpPnlPolarArray.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.grpPnlPolarArray.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlPolarArray.Style.BorderBottomWidth = 1;
                this.grpPnlPolarArray.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.grpPnlPolarArray.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlPolarArray.Style.BorderLeftWidth = 1;
                this.grpPnlPolarArray.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlPolarArray.Style.BorderRightWidth = 1;
                this.grpPnlPolarArray.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlPolarArray.Style.BorderTopWidth = 1;
                this.grpPnlPolarArray.Style.CornerDiameter = 4;
                this.grpPnlPolarArray.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.grpPnlPolarArray.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.grpPnlPolarArray.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                // 
                // grpPnlBasePoint
                // 
                this.grpPnlBasePoint.CanvasColor = System.Drawing.SystemColors.Control;
                this.grpPnlBasePoint.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.grpPnlBasePoint.Controls.Add(this.chkBottomLeft);
                this.grpPnlBasePoint.Controls.Add(this.chkBottomRight);
                this.grpPnlBasePoint.Controls.Add(this.chkCenterMiddle);
                this.grpPnlBasePoint.Controls.Add(this.chkTopRight);
                this.grpPnlBasePoint.Controls.Add(this.chkTopLeft);
                this.grpPnlBasePoint.Controls.Add(this.chkLeftMiddle);
                this.grpPnlBasePoint.Controls.Add(this.chkTopMiddle);
                this.grpPnlBasePoint.Controls.Add(this.chkBottomMiddle);
                this.grpPnlBasePoint.Controls.Add(this.chkRightMiddle);
                resources.ApplyResources(this.grpPnlBasePoint, "grpPnlBasePoint");
                this.grpPnlBasePoint.Name = "grpPnlBasePoint";
                this.grpPnlBasePoint.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.grpPnlBasePoint.Style.BackColorGradientAngle = 90;
                this.grpPnlBasePoint.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.grpPnlBasePoint.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlBasePoint.Style.BorderBottomWidth = 1;
                this.grpPnlBasePoint.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.grpPnlBasePoint.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlBasePoint.Style.BorderLeftWidth = 1;
                this.grpPnlBasePoint.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlBasePoint.Style.BorderRightWidth = 1;
                this.grpPnlBasePoint.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.grpPnlBasePoint.Style.BorderTopWidth = 1;
                this.grpPnlBasePoint.Style.CornerDiameter = 4;
                this.grpPnlBasePoint.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.grpPnlBasePoint.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.grpPnlBasePoint.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.grpPnlBasePoint.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
                // 
                // chkBottomLeft
                // 
                this.chkBottomLeft.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkBottomLeft, "chkBottomLeft");
                this.chkBottomLeft.Name = "chkBottomLeft";
                this.chkBottomLeft.TabStop = false;
                this.chkBottomLeft.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkBottomRight
                // 
                this.chkBottomRight.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkBottomRight, "chkBottomRight");
                this.chkBottomRight.Name = "chkBottomRight";
                this.chkBottomRight.TabStop = false;
                this.chkBottomRight.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkCenterMiddle
                // 
                this.chkCenterMiddle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkCenterMiddle, "chkCenterMiddle");
                this.chkCenterMiddle.Name = "chkCenterMiddle";
                this.chkCenterMiddle.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkTopRight
                // 
                this.chkTopRight.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkTopRight, "chkTopRight");
                this.chkTopRight.Name = "chkTopRight";
                this.chkTopRight.TabStop = false;
                this.chkTopRight.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkTopLeft
                // 
                this.chkTopLeft.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkTopLeft, "chkTopLeft");
                this.chkTopLeft.Name = "chkTopLeft";
                this.chkTopLeft.TabStop = false;
                this.chkTopLeft.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkLeftMiddle
                // 
                this.chkLeftMiddle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkLeftMiddle, "chkLeftMiddle");
                this.chkLeftMiddle.Name = "chkLeftMiddle";
                this.chkLeftMiddle.TabStop = false;
                this.chkLeftMiddle.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkTopMiddle
                // 
                this.chkTopMiddle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkTopMiddle, "chkTopMiddle");
                this.chkTopMiddle.Name = "chkTopMiddle";
                this.chkTopMiddle.TabStop = false;
                this.chkTopMiddle.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkBottomMiddle
                // 
                this.chkBottomMiddle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkBottomMiddle, "chkBottomMiddle");
                this.chkBottomMiddle.Name = "chkBottomMiddle";
                this.chkBottomMiddle.TabStop = false;
                this.chkBottomMiddle.CheckedChanged += new System.EventHandler(this.OnClick);
                // 
                // chkRightMiddle
                // 
                this.chkRightMiddle.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                resources.ApplyResources(this.chkRightMiddle, "chkRightMiddle");
                this.chkRightMiddle.Name = "chkRightMiddle";
                this.chkRightMiddle.TabStop = false;
                this.chkRightMiddle.CheckedChanged += new System.EventHandler(this.OnClick);
                this.chkRightMiddle.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.OnClick);
                // 
                // chkRotateEachItem
                // 
                resources.ApplyResources(this.chkRotateEachItem, "chkRotateEachItem");
                this.chkRotateEachItem.Checked = true;
                this.chkRotateEachItem.CheckState = System.Windows.Forms.CheckState.Checked;
                this.chkRotateEachItem.Name = "chkRotateEachItem";
                // 
                // btnItemAngle
                // 
                this.btnItemAngle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnItemAngle.BackColor = System.Drawing.Color.Transparent;
                this.btnItemAngle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnItemAngle.Image = ImageResource.Unlock;
                resources.ApplyResources(this.btnItemAngle, "btnItemAngle");
                this.btnItemAngle.Name = "btnItemAngle";
                this.btnItemAngle.Click += new System.EventHandler(this.OnClick);
                // 
                // btnAvenPitch
                // 
                this.btnAvenPitch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnAvenPitch.BackColor = System.Drawing.Color.Transparent;
                this.btnAvenPitch.Checked = true;
                this.btnAvenPitch.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnAvenPitch.Image = ImageResource.Lock;
                resources.ApplyResources(this.btnAvenPitch, "btnAvenPitch");
                this.btnAvenPitch.Name = "btnAvenPitch";
                this.btnAvenPitch.Click += new System.EventHandler(this.OnClick);
                // 
                // btnTotalAngle
                // 
                this.btnTotalAngle.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnTotalAngle.BackColor = System.Drawing.Color.Transparent;
                this.btnTotalAngle.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnTotalAngle.Image = ImageResource.Unlock;
                resources.ApplyResources(this.btnTotalAngle, "btnTotalAngle");
                this.btnTotalAngle.Name = "btnTotalAngle";
                this.btnTotalAngle.Click += new System.EventHandler(this.OnClick);
                // 
                // lblBasePoint
                // 
                resources.ApplyResources(this.lblBasePoint, "lblBasePoint");
                this.lblBasePoint.Name = "lblBasePoint";
                // 
                // lblNoOfItems
                // 
                resources.ApplyResources(this.lblNoOfItems, "lblNoOfItems");
                this.lblNoOfItems.Name = "lblNoOfItems";
                // 
                // nmbTxtBxNoOfItems
                // 
                this.nmbTxtBxNoOfItems.AllowEmptyText = false;
                this.nmbTxtBxNoOfItems.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxNoOfItems.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxNoOfItems.AllowIntegersOnly = true;
                this.nmbTxtBxNoOfItems.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxNoOfItems.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.nmbTxtBxNoOfItems.ErrorMessageShowingDelay = 1000;
                resources.ApplyResources(this.nmbTxtBxNoOfItems, "nmbTxtBxNoOfItems");
                this.nmbTxtBxNoOfItems.MaximumAllowed = 1000f;
                this.nmbTxtBxNoOfItems.MinimumAllowed = 1f;
                this.nmbTxtBxNoOfItems.Name = "nmbTxtBxNoOfItems";
                this.nmbTxtBxNoOfItems.NegativeNotAllowed = true;
                this.nmbTxtBxNoOfItems.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxNoOfItems.ShowScientificNotations = false;
                this.nmbTxtBxNoOfItems.ShowWatermarkText = false;
                this.nmbTxtBxNoOfItems.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxNoOfItems.TextBoxValue = 1f;
                this.nmbTxtBxNoOfItems.Tooltip = StringResource.Line;
                this.nmbTxtBxNoOfItems.UseDefaultTabOrder = true;
                this.nmbTxtBxNoOfItems.WatermarkText = StringResource.Line;
                this.nmbTxtBxNoOfItems.ZeroNotAllowed = true;
                this.nmbTxtBxNoOfItems.TextChanged += new System.EventHandler(this.NoOfItemsTxtBxGotFocus);
                // 
                // nmbTxtBxRadius
                // 
                this.nmbTxtBxRadius.AllowEmptyText = false;
                this.nmbTxtBxRadius.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxRadius.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxRadius.AllowIntegersOnly = false;
                this.nmbTxtBxRadius.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                resources.ApplyResources(this.nmbTxtBxRadius, "nmbTxtBxRadius");
                this.nmbTxtBxRadius.ErrorMessageShowingDelay = 1000;
                this.nmbTxtBxRadius.MaximumAllowed = 10000f;
                this.nmbTxtBxRadius.MinimumAllowed = 0f;
                this.nmbTxtBxRadius.Name = "nmbTxtBxRadius";
                this.nmbTxtBxRadius.NegativeNotAllowed = true;
                this.nmbTxtBxRadius.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxRadius.ShowScientificNotations = false;
                this.nmbTxtBxRadius.ShowWatermarkText = false;
                this.nmbTxtBxRadius.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxRadius.TextBoxValue = 0f;
                this.nmbTxtBxRadius.Tooltip = StringResource.Line;
                this.nmbTxtBxRadius.UseDefaultTabOrder = true;
                this.nmbTxtBxRadius.WatermarkText = StringResource.Line;
                this.nmbTxtBxRadius.ZeroNotAllowed = false;
                // 
                // nmbTxtBxDirectionAngle
                // 
                this.nmbTxtBxDirectionAngle.AllowEmptyText = false;
                this.nmbTxtBxDirectionAngle.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxDirectionAngle.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxDirectionAngle.AllowIntegersOnly = false;
                this.nmbTxtBxDirectionAngle.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxDirectionAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                resources.ApplyResources(this.nmbTxtBxDirectionAngle, "nmbTxtBxDirectionAngle");
                this.nmbTxtBxDirectionAngle.ErrorMessageShowingDelay = 1000;
                this.nmbTxtBxDirectionAngle.MaximumAllowed = 360f;
                this.nmbTxtBxDirectionAngle.MinimumAllowed = -360f;
                this.nmbTxtBxDirectionAngle.Name = "nmbTxtBxDirectionAngle";
                this.nmbTxtBxDirectionAngle.NegativeNotAllowed = false;
                this.nmbTxtBxDirectionAngle.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxDirectionAngle.ShowScientificNotations = false;
                this.nmbTxtBxDirectionAngle.ShowWatermarkText = false;
                this.nmbTxtBxDirectionAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxDirectionAngle.TextBoxValue = 0f;
                this.nmbTxtBxDirectionAngle.Tooltip = StringResource.Line;
                this.nmbTxtBxDirectionAngle.UseDefaultTabOrder = true;
                this.nmbTxtBxDirectionAngle.WatermarkText = StringResource.Line;
                this.nmbTxtBxDirectionAngle.ZeroNotAllowed = false;
                // 
                // nmbTxtBxCenterX
                // 
                this.nmbTxtBxCenterX.AllowEmptyText = false;
                this.nmbTxtBxCenterX.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxCenterX.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxCenterX.AllowIntegersOnly = false;
                this.nmbTxtBxCenterX.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxCenterX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.nmbTxtBxCenterX.ErrorMessageShowingDelay = 1000;
                resources.ApplyResources(this.nmbTxtBxCenterX, "nmbTxtBxCenterX");
                this.nmbTxtBxCenterX.MaximumAllowed = 10000f;
                this.nmbTxtBxCenterX.MinimumAllowed = -10000f;
                this.nmbTxtBxCenterX.Name = "nmbTxtBxCenterX";
                this.nmbTxtBxCenterX.NegativeNotAllowed = false;
                this.nmbTxtBxCenterX.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxCenterX.ShowScientificNotations = false;
                this.nmbTxtBxCenterX.ShowWatermarkText = false;
                this.nmbTxtBxCenterX.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxCenterX.TextBoxValue = 0f;
                this.nmbTxtBxCenterX.Tooltip = StringResource.Line;
                this.nmbTxtBxCenterX.UseDefaultTabOrder = true;
                this.nmbTxtBxCenterX.WatermarkText = StringResource.Line;
                this.nmbTxtBxCenterX.ZeroNotAllowed = false;
                this.nmbTxtBxCenterX.TextChanged += new System.EventHandler(this.TxtBxCenterGotFocus);
                // 
                // lblCenterX
                // 
                resources.ApplyResources(this.lblCenterX, "lblCenterX");
                this.lblCenterX.Name = "lblCenterX";
                // 
                // lblCenterY
                // 
                resources.ApplyResources(this.lblCenterY, "lblCenterY");
                this.lblCenterY.Name = "lblCenterY";
                // 
                // nmbTxtBxCenterY
                // 
                this.nmbTxtBxCenterY.AllowEmptyText = false;
                this.nmbTxtBxCenterY.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxCenterY.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxCenterY.AllowIntegersOnly = false;
                this.nmbTxtBxCenterY.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxCenterY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.nmbTxtBxCenterY.ErrorMessageShowingDelay = 1000;
                resources.ApplyResources(this.nmbTxtBxCenterY, "nmbTxtBxCenterY");
                this.nmbTxtBxCenterY.MaximumAllowed = 10000f;
                this.nmbTxtBxCenterY.MinimumAllowed = -10000f;
                this.nmbTxtBxCenterY.Name = "nmbTxtBxCenterY";
                this.nmbTxtBxCenterY.NegativeNotAllowed = false;
                this.nmbTxtBxCenterY.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxCenterY.ShowScientificNotations = false;
                this.nmbTxtBxCenterY.ShowWatermarkText = false;
                this.nmbTxtBxCenterY.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxCenterY.TextBoxValue = 0f;
                this.nmbTxtBxCenterY.Tooltip = StringResource.Line;
                this.nmbTxtBxCenterY.UseDefaultTabOrder = true;
                this.nmbTxtBxCenterY.WatermarkText = StringResource.Line;
                this.nmbTxtBxCenterY.ZeroNotAllowed = false;
                this.nmbTxtBxCenterY.TextChanged += new System.EventHandler(this.TxtBxCenterGotFocus);
                // 
                // lblRadius
                // 
                resources.ApplyResources(this.lblRadius, "lblRadius");
                this.lblRadius.Name = "lblRadius";
                // 
                // lblDirectionAngle
                // 
                resources.ApplyResources(this.lblDirectionAngle, "lblDirectionAngle");
                this.lblDirectionAngle.Name = "lblDirectionAngle";
                // 
                // lblTotalAngle
                // 
                resources.ApplyResources(this.lblTotalAngle, "lblTotalAngle");
                this.lblTotalAngle.Name = "lblTotalAngle";
                // 
                // lblItemAngle
                // 
                resources.ApplyResources(this.lblItemAngle, "lblItemAngle");
                this.lblItemAngle.Name = "lblItemAngle";
                // 
                // nmbTxtBxTotalAngle
                // 
                this.nmbTxtBxTotalAngle.AllowEmptyText = false;
                this.nmbTxtBxTotalAngle.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxTotalAngle.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxTotalAngle.AllowIntegersOnly = false;
                this.nmbTxtBxTotalAngle.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxTotalAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.nmbTxtBxTotalAngle.ErrorMessageShowingDelay = 1000;
                resources.ApplyResources(this.nmbTxtBxTotalAngle, "nmbTxtBxTotalAngle");
                this.nmbTxtBxTotalAngle.MaximumAllowed = 360f;
                this.nmbTxtBxTotalAngle.MinimumAllowed = -360f;
                this.nmbTxtBxTotalAngle.Name = "nmbTxtBxTotalAngle";
                this.nmbTxtBxTotalAngle.NegativeNotAllowed = false;
                this.nmbTxtBxTotalAngle.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxTotalAngle.ShowScientificNotations = false;
                this.nmbTxtBxTotalAngle.ShowWatermarkText = false;
                this.nmbTxtBxTotalAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxTotalAngle.TextBoxValue = 0f;
                this.nmbTxtBxTotalAngle.Tooltip = StringResource.Line;
                this.nmbTxtBxTotalAngle.UseDefaultTabOrder = true;
                this.nmbTxtBxTotalAngle.WatermarkText = StringResource.Line;
                this.nmbTxtBxTotalAngle.ZeroNotAllowed = false;
                this.nmbTxtBxTotalAngle.TextChanged += new System.EventHandler(this.TxtBxTotalAngleGotFocus);
                // 
                // nmbTxtBxItemAngle
                // 
                this.nmbTxtBxItemAngle.AllowEmptyText = false;
                this.nmbTxtBxItemAngle.AllowEqualToMaximumLimit = true;
                this.nmbTxtBxItemAngle.AllowEqualToMinimumLimit = true;
                this.nmbTxtBxItemAngle.AllowIntegersOnly = false;
                this.nmbTxtBxItemAngle.BackColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxItemAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                resources.ApplyResources(this.nmbTxtBxItemAngle, "nmbTxtBxItemAngle");
                this.nmbTxtBxItemAngle.ErrorMessageShowingDelay = 1000;
                this.nmbTxtBxItemAngle.MaximumAllowed = 360f;
                this.nmbTxtBxItemAngle.MinimumAllowed = -360f;
                this.nmbTxtBxItemAngle.Name = "nmbTxtBxItemAngle";
                this.nmbTxtBxItemAngle.NegativeNotAllowed = false;
                this.nmbTxtBxItemAngle.ShowErrorMessageAtTextChange = false;
                this.nmbTxtBxItemAngle.ShowScientificNotations = false;
                this.nmbTxtBxItemAngle.ShowWatermarkText = false;
                this.nmbTxtBxItemAngle.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.nmbTxtBxItemAngle.TextBoxValue = 0f;
                this.nmbTxtBxItemAngle.Tooltip = StringResource.Line;
                this.nmbTxtBxItemAngle.UseDefaultTabOrder = true;
                this.nmbTxtBxItemAngle.WatermarkText = StringResource.Line;
                this.nmbTxtBxItemAngle.ZeroNotAllowed = false;
                this.nmbTxtBxItemAngle.TextChanged += new System.EventHandler(this.TxtBxAngleBetweenItemsGotFocus);
                // 
                // btnCancel
                // 
                this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnCancel.BackColor = System.Drawing.Color.Transparent;
                this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                resources.ApplyResources(this.btnCancel, "btnCancel");
                this.btnCancel.Name = "btnCancel";
                // 
                // btnOk
                // 
                this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.btnOk.BackColor = System.Drawing.Color.Transparent;
                this.btnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                resources.ApplyResources(this.btnOk, "btnOk");
                this.btnOk.Name = "btnOk";
                this.btnOk.Click += new System.EventHandler(this.OkBtnClickEvent);
                // 
                // pnlMain
                // 
                this.pnlMain.CanvasColor = System.Drawing.SystemColors.Control;
                this.pnlMain.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.pnlMain.Controls.Add(this.grpPnlPolarArray);
                this.pnlMain.Controls.Add(this.btnCancel);
                this.pnlMain.Controls.Add(this.btnOk);
                resources.ApplyResources(this.pnlMain, "pnlMain");
                this.pnlMain.Name = "pnlMain";
                this.pnlMain.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.pnlMain.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.pnlMain.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.pnlMain.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.pnlMain.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.pnlMain.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.pnlMain.Style.GradientAngle = 90;
                // 
                // PolarArrayEditingDialog
                // 
                this.AcceptButton = this.btnOk;
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.btnCancel;
                this.ControlBox = false;
                this.Controls.Add(this.pnlMain);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "PolarArrayEditingDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.grpPnlPolarArray.ResumeLayout(false);
                this.grpPnlPolarArray.PerformLayout();
                this.grpPnlBasePoint.ResumeLayout(false);
                this.pnlMain.ResumeLayout(false);
                this.ResumeLayout(false);
            }
            catch (Exception exc)
            {
                ExceptionUtil.ExceptionHandler(exc, this);
                throw;
            }
        }

        #endregion
    }

}
