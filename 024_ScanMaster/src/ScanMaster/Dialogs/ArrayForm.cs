/*
 * Collects the settings for copying a set of shapes into either a polar (circular) array or a
 * rectangular grid, and exposes them through the IArrayCreatingDialog and ICanvasDialog members.
 * Initialize must run first: it stores the action receiver, computes the bounding rectangle of the
 * shapes, sets limits and defaults, reconciles the three linked polar values and selects the
 * default scan buttons. After that, ShowForm opens the dialog. The OK handler validates the
 * visible panel and raises ValuesEntered. Readers then pull values from the public properties,
 * which return angles in radians. The _isInitializing flag is shared by every path that writes
 * text boxes from code, so the TextChanged handlers do not react to those writes.
 */
namespace ScanMaster.Dialogs {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;

    using DevComponents.DotNetBar;

    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;

    using ScanMaster.PropertyViewer;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.License;

    internal partial class ArrayForm : DevComponents.DotNetBar.Office2007Form ,
            Ixtador.Forms.Cad.Dialog.IArrayCreatingDialog,
            Ixtador.Forms.Cad.ICanvasDialog {
        #region Private Members

        /// <summary>
        /// Bounding rectangle of the shapes passed to Initialize. GetArrayCenter reads its corners
        /// and centre, so anything that calls GetArrayCenter needs Initialize to have run first;
        /// until then the field is null.
        /// </summary>
        private IxtadorRectangle      _shapeBoundary = null;
        /// <summary>
        /// Action receiver stored by Initialize. ShowForm shows the dialog through it, so ShowForm
        /// also depends on Initialize having run.
        /// </summary>
        private IActionReceiver     _optEntry = null;
        /// <summary>
        /// Set in Initialize to 0.0001 inch converted into the document's units.
        /// UpdateRadiusAndStartingAngle treats a centre closer than this to the base point as
        /// coinciding with it, and writes 0 for both radius and starting angle instead of a
        /// meaningless direction.
        /// </summary>
        private float               _minimumDistanceBetween = 0F;
        /// <summary>
        /// Set while code itself writes to the polar text boxes. The TextChanged handlers check it,
        /// so those writes do not start another ApplyPolarArrayValueChange or radius update.
        /// Initialize also keeps it set for its whole body.
        /// </summary>
        private bool                _isInitializing = false;
        /// <summary>
        /// The four corner buttons in tag order FromTopLeft, FromTopRight, FromBottomRight,
        /// FromBottomLeft. Filled by InitializeArrayScanButtonsControls and used to make them
        /// behave as one exclusive group and to find the checked one.
        /// </summary>
        private List<ButtonX>       _rectangularArrayScanningDirectionButtons;
        /// <summary>
        /// The four cell-direction buttons in the order Up, Left, Right, Down, used the same way as
        /// the corner list. This order also matches the image offsets used by
        /// UpdateCellScanningDirectionButtonImages.
        /// </summary>
        private List<ButtonX>       _rectangularArrayCellScanningDirectionButtons;
        #endregion

        #region Public Events

        /// <summary>
        /// A event handler should be attached to invoke logic for the event.
        /// </summary>     
        private EventHandler        _valuesEntered;

        /// <summary>
        /// Event raised, when form is closed.
        /// </summary>
        private EventHandler        _terminated;

        /// <summary>
        /// A event handler should be attached to invoke logic for the event.
        /// </summary>
        private EventHandler        _dialogClosed;

        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// InitializeComponent must run first, because each following step reads controls it
        /// creates. The form is still not usable until Initialize supplies the shapes and the
        /// action receiver.
        /// </summary>
        public ArrayForm() {
            this.InitializeComponent();

            this.InitializeFormControls();

            // The scan button lists and tags must exist before Initialize selects the default
            // buttons, because that selection finds buttons by their Tag.
            this.InitializeArrayScanButtonsControls();

            this.ActivateTextBoxesTextChanger();
        }

        /// <summary>
        /// Hides the array-type selector when the licence lacks either array feature, then sizes
        /// the form to fit its content.
        /// </summary>
        private void InitializeFormControls() {
            try {
                this.SuspendLayout();

                // With only one array kind allowed, the two radio buttons are hidden and both
                // panels move up to the top. Which panel is then shown depends only on the
                // startWithPolarArray argument given to Initialize.
                if (!FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.RectangularArray) ||
                        !FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.PolarArray)) {
                    this._pnlArrayTypeRadioButtons.Visible = false;
                    this._pnlPolarArray.Top = 3;
                    this._pnlRectangularArray.Top = 3;
                }

                // The form height is the OK button's bottom edge, plus a 5 pixel margin, plus the
                // non-client height (Size.Height minus ClientRectangle.Height). For example, a
                // button bottom of 300 and 30 pixels of title bar and borders give 335.
                int formHeight = this._okButton.Bottom + 5 + (this.Size.Height - this.ClientRectangle.Height);
                this.Height = formHeight;
                this.ResumeLayout();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets where each NumericTextBox sends focus when it is left. This chains the polar fields
        /// from X to Y to count and on through the lock buttons, angle and radius, and chains the
        /// rectangular fields from row count through to the remove-source box.
        /// </summary>
        private void ActivateTextBoxesTextChanger() {
            try {
                this._canvasX.ControlToFocusOnLeave = this._canvasY;
                this._canvasY.ControlToFocusOnLeave = this._numberOfItem;
                this._numberOfItem.ControlToFocusOnLeave = this._lockNumberOfItems;
                // The angle box and the count box both hand focus to the number lock button, while
                // the sweep box hands it to its own lock button.
                this._angleBetweenItems.ControlToFocusOnLeave = this._lockNumberOfItems;
                this._totalSweepAngle.ControlToFocusOnLeave = this._lockTotalSweepAngle;
                this._startingAngle.ControlToFocusOnLeave = this._arrayRadius;
                this._arrayRadius.ControlToFocusOnLeave = this._fromCenter;

                this._rectangularRowCount.ControlToFocusOnLeave = this._rectangularColumnCount;
                this._rectangularColumnCount.ControlToFocusOnLeave = this._rectangularRowOffset;
                this._rectangularRowOffset.ControlToFocusOnLeave = this._rectangularColumnOffset;
                this._rectangularColumnOffset.ControlToFocusOnLeave = this._rectangularArrayAngle;
                this._rectangularArrayAngle.ControlToFocusOnLeave = this._removeSource;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a reference point on the shape boundary chosen by the nine origin radio buttons:
        /// Public BasePoint returns it, and it is the point radius and starting angle are measured
        /// to. Left and bottom come from LowerLeftPoint, right and top from UpperRightPoint, and
        /// the middles from Center. This takes Y as increasing upwards. With lower-left (0,0) and
        /// upper-right (10,4), TopLeft gives (0,4) and BottomCenter gives (5,0).
        /// </summary>
        private Ixtador.Framework.Shapes.IxtadorPoint GetArrayCenter() {
            Ixtador.Framework.Shapes.IxtadorPoint center = null;
            try {
                center = null;

                // The branches are tested in a fixed order, so if more than one origin box were
                // checked, the first match in this order wins.
                if (this._fromTopLeft.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.LowerLeftPoint.X,
                                    this._shapeBoundary.UpperRightPoint.Y
                                    );
                }
                else if (this._fromTopCenter.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.Center.X,
                                    this._shapeBoundary.UpperRightPoint.Y
                                    );
                }
                else if (this._fromTopRight.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.UpperRightPoint.X,
                                    this._shapeBoundary.UpperRightPoint.Y
                                    );
                }
                else if (this._fromCenterLeft.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.LowerLeftPoint.X,
                                    this._shapeBoundary.Center.Y
                                    );
                }
                else if (this._fromCenter.Checked) {
                    center = this._shapeBoundary.Center;
                }
                else if (this._fromCenterRight.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.UpperRightPoint.X,
                                    this._shapeBoundary.Center.Y
                                    );
                }
                else if (this._fromBottomLeft.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.LowerLeftPoint.X,
                                    this._shapeBoundary.LowerLeftPoint.Y
                                    );
                }
                else if (this._fromBottomCenter.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.Center.X,
                                    this._shapeBoundary.LowerLeftPoint.Y
                                    );
                }
                else if (this._fromBottomRight.Checked) {
                    center = new Ixtador.Framework.Shapes.IxtadorPoint(
                                    this._shapeBoundary.UpperRightPoint.X,
                                    this._shapeBoundary.LowerLeftPoint.Y
                                    );
                }
                else {
                    // Used when no origin box is checked. The designer starts with _fromCenter
                    // checked, so this case and the _fromCenter case give the same point.
                    center = this._shapeBoundary.Center;
                }

                return center;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Shows the lock image on whichever of the three polar values is locked and disables that
        /// value's text box, so the user can only edit the two free values. It then recomputes
        /// radius and starting angle. If no lock button is checked, images and enabling stay as
        /// they were.
        /// </summary>
        private void UpdateLockButtons() {
            try {
                if (this._lockNumberOfItems.Checked) {
                    this._lockNumberOfItems.Image = global::ScanMaster.Properties.Resources.Lock;
                    this._lockAngleBetweenItems.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._lockTotalSweepAngle.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._angleBetweenItems.Enabled = true;
                    this._numberOfItem.Enabled = false;
                    this._totalSweepAngle.Enabled = true;
                }
                else if (this._lockAngleBetweenItems.Checked) {
                    this._lockNumberOfItems.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._lockAngleBetweenItems.Image = global::ScanMaster.Properties.Resources.Lock;
                    this._lockTotalSweepAngle.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._angleBetweenItems.Enabled = false;
                    this._numberOfItem.Enabled = true;
                    this._totalSweepAngle.Enabled = true;
                }
                else if (this._lockTotalSweepAngle.Checked) {
                    this._lockNumberOfItems.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._lockAngleBetweenItems.Image = global::ScanMaster.Properties.Resources.Unlock;
                    this._lockTotalSweepAngle.Image = global::ScanMaster.Properties.Resources.Lock;
                    this._angleBetweenItems.Enabled = true;
                    this._numberOfItem.Enabled = true;
                    this._totalSweepAngle.Enabled = false;
                }

                this.UpdateRadiusAndStartingAngle();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Radius is the distance from the base point to the centre typed in the X and Y boxes, and
        /// the starting angle is the direction between them. For example, base point (0,0) and
        /// centre (3,4) give a radius of 5. When the distance is under _minimumDistanceBetween, the
        /// direction has no meaning, so both boxes are set to 0.
        /// </summary>
        private void UpdateRadiusAndStartingAngle() {
            float radius = 0F;
            try {
                radius = this.GetActualMinimumDistance();

                // This covers the state right after Initialize, which puts the centre exactly on
                // the base point and so writes 0 to both boxes.
                if (radius < this._minimumDistanceBetween) {
                    this._arrayRadius.TextBoxValue = 0F;
                    this._startingAngle.TextBoxValue = 0F;
                    return;
                }

                this._arrayRadius.TextBoxValue = radius;
                this._startingAngle.TextBoxValue = this.GetActualStartingAngle();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs when OK is pressed in polar mode. It reconciles count, spacing angle and sweep
        /// angle through ShapePropertyUtil, using the current lock, and the utility may adjust the
        /// values through its ref parameters. The adjusted values are written back to the boxes. A
        /// false result keeps the dialog open.
        /// </summary>
        private bool IsPolarArrayValid() {
            PolarArrayItemState changedItem;
            int numberOfItems;
            float angleBetweenItems;
            float totalSweepAngle;
            string errorMessage;
            bool isValid;
            try {
                // No single box is being edited at OK time, so the changed item is derived from
                // the lock state by GetChangedPolarArrayItem.
                changedItem = this.GetChangedPolarArrayItem();
                PolarArrayItemState lockedItem = this.GetLockedPolarArrayItem();
                numberOfItems = (int)this._numberOfItem.TextBoxValue;
                angleBetweenItems = this._angleBetweenItems.TextBoxValue;
                totalSweepAngle = this._totalSweepAngle.TextBoxValue;
                errorMessage = string.Empty;

                // Writing the reconciled values back fires TextChanged, and the flag stops those
                // events from running ApplyPolarArrayValueChange again.
                this._isInitializing = true;

                isValid = ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(
                                                lockedItem, changedItem,
                                                ref numberOfItems, ref angleBetweenItems, ref totalSweepAngle, ref errorMessage);

                // A second check on top of the utility's result, so a sweep angle outside the
                // box's 0 to 360 range set by SetMaximumAndMinmumAllowedForTextBoxes fails too.
                if (totalSweepAngle < this._totalSweepAngle.MinimumAllowed || totalSweepAngle > this._totalSweepAngle.MaximumAllowed) {
                    isValid = false;
                }

                this._numberOfItem.TextBoxValue = numberOfItems;
                this._angleBetweenItems.TextBoxValue = angleBetweenItems;
                this._totalSweepAngle.TextBoxValue = totalSweepAngle;

                if (!isValid) {
                    // The error always appears on the sweep box, whichever value the utility found
                    // at fault.
                    this._totalSweepAngle.ShowError(string.Format(System.Globalization.CultureInfo.CurrentCulture, errorMessage));
                }

                this._isInitializing = false;

                return isValid;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Called once from Initialize after the defaults 360, 4 and 90 are written. It runs the
        /// same reconciliation as a user edit but reports a failure in a message box, since the
        /// form is not yet shown. Initialize already has _isInitializing set, so the write-backs
        /// here trigger no handlers.
        /// </summary>
        private void ValidateInitialPolarArrayValues() {
            try {
                NumericTextBox[] tbs = {
                    this._numberOfItem,
                    this._totalSweepAngle,
                    this._angleBetweenItems
                    };

                // Reconciliation runs only when all three boxes hold text that the boxes
                // themselves accept; otherwise their own errors are shown and values stay
                // untouched.
                if (NumericTextBox.ValidateTextBoxesAndShowError(tbs)) {
                    int numberOfItems = (int)this._numberOfItem.TextBoxValue;
                    float angleBetweenItems = this._angleBetweenItems.TextBoxValue;
                    float totalSweepAngle = this._totalSweepAngle.TextBoxValue;
                    string errorMessage = string.Empty;
                    PolarArrayItemState changedItem = this.GetChangedPolarArrayItem();

                    bool isValid = this.ValidatePolarArrayValues(changedItem, ref numberOfItems, ref angleBetweenItems, ref totalSweepAngle, ref errorMessage);

                    this._numberOfItem.TextBoxValue = numberOfItems;
                    this._angleBetweenItems.TextBoxValue = angleBetweenItems;
                    this._totalSweepAngle.TextBoxValue = totalSweepAngle;

                    if (!isValid) {
                        MessageBoxUtil.ShowError(errorMessage);
                    }
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Shared by the three polar TextChanged handlers, with the item the user edited. It clears
        /// old errors on all three boxes first, so a fixed value does not leave a stale error
        /// behind. Then it reconciles against the locked item and writes the results back under
        /// _isInitializing, so the writes do not recurse into this method.
        /// </summary>
        private void ApplyPolarArrayValueChange(NumericTextBox changedTextBox, PolarArrayItemState changedItem) {
            try {
                this._isInitializing = true;

                this._numberOfItem.ClearError();
                this._totalSweepAngle.ClearError();
                this._angleBetweenItems.ClearError();

                NumericTextBox[] tbs = {
                    this._numberOfItem,
                    this._totalSweepAngle,
                    this._angleBetweenItems
                    };

                // When any of the three boxes fails its own check, nothing is reconciled, but the
                // flag is still reset below.
                if (NumericTextBox.ValidateTextBoxesAndShowError(tbs)) {
                    int numberOfItems = (int)this._numberOfItem.TextBoxValue;
                    float angleBetweenItems = this._angleBetweenItems.TextBoxValue;
                    float totalSweepAngle = this._totalSweepAngle.TextBoxValue;
                    string errorMessage = string.Empty;

                    bool isValid = this.ValidatePolarArrayValues(changedItem, ref numberOfItems, ref angleBetweenItems, ref totalSweepAngle, ref errorMessage);

                    this._numberOfItem.TextBoxValue = numberOfItems;
                    this._angleBetweenItems.TextBoxValue = angleBetweenItems;
                    this._totalSweepAngle.TextBoxValue = totalSweepAngle;

                    if (!isValid) {
                        // Unlike the OK path, the error is shown on the box that was edited.
                        changedTextBox.ShowError(string.Format(System.Globalization.CultureInfo.CurrentCulture, errorMessage));
                    }
                }

                this._isInitializing = false;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Supplies the locked item from the lock buttons, and passes through the changed item and
        /// the three ref values to the shared utility.
        /// </summary>
        private bool ValidatePolarArrayValues(PolarArrayItemState changedItem, ref int numberOfItems, ref float angleBetweenItems, ref float totalSweepAngle, ref string errorMessage) {
            try {
                return ShapePropertyUtil.ValidAnglesAndNumberOfItemsOfPolarArray(
                                            this.GetLockedPolarArrayItem(), changedItem,
                                            ref numberOfItems, ref angleBetweenItems, ref totalSweepAngle, ref errorMessage);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps the lock state to the value treated as changed when no particular box was edited. A
        /// locked count makes the spacing angle the changed value. A locked spacing angle or a
        /// locked sweep makes the count the changed value. With no lock checked, the default is the
        /// spacing angle.
        /// </summary>
        private PolarArrayItemState GetChangedPolarArrayItem() {
            PolarArrayItemState changedItem = PolarArrayItemState.AngleBetweenItems;
            try {
                if (this._lockNumberOfItems.Checked) {
                    changedItem = PolarArrayItemState.AngleBetweenItems;
                }
                else if (this._lockAngleBetweenItems.Checked) {
                    changedItem = PolarArrayItemState.NumberOfItems;
                }
                else if (this._lockTotalSweepAngle.Checked) {
                    changedItem = PolarArrayItemState.NumberOfItems;
                }

                return changedItem;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps the checked lock button to the locked item. The default, NumberOfItems, matches the
        /// designer, which starts with _lockNumberOfItems checked.
        /// </summary>
        private PolarArrayItemState GetLockedPolarArrayItem() {
            PolarArrayItemState lockedItem = PolarArrayItemState.NumberOfItems;
            try {
                if (this._lockNumberOfItems.Checked) {
                    lockedItem = PolarArrayItemState.NumberOfItems;
                }
                else if (this._lockAngleBetweenItems.Checked) {
                    lockedItem = PolarArrayItemState.AngleBetweenItems;
                }
                else if (this._lockTotalSweepAngle.Checked) {
                    lockedItem = PolarArrayItemState.TotalAngle;
                }

                return lockedItem;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Called once, near the end of Initialize, after the first radius and angle are computed.
        /// Finishing an edit in X or Y recomputes radius and starting angle, and starting to type
        /// in radius or starting angle detaches those two X and Y subscriptions.
        /// </summary>
        private void AttachCenterTextBoxEvents() {
            try {
                this._canvasX.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.FilterTextBoxAsPerPickButton);
                this._canvasY.ValueEnteringFinished += new System.ComponentModel.CancelEventHandler(this.FilterTextBoxAsPerPickButton);
                // The TextChanged subscriptions on X and Y made in the designer are separate from
                // these and are not affected by the detach.
                this._startingAngle.ValueEnteringStarted += new EventHandler(this.TextBoxEnteringStarted);
                this._arrayRadius.ValueEnteringStarted += new EventHandler(this.TextBoxEnteringStarted);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates compare equal by target
        /// and method. Removing a handler that is already gone does nothing.
        /// AttachCenterTextBoxEvents is the only place that adds these handlers, and Initialize
        /// calls it once.
        /// </summary>
        private void TextBoxEnteringStarted(object sender, EventArgs e) {
            try {
                this._canvasX.ValueEnteringFinished -= new System.ComponentModel.CancelEventHandler(this.FilterTextBoxAsPerPickButton);
                this._canvasY.ValueEnteringFinished -= new System.ComponentModel.CancelEventHandler(this.FilterTextBoxAsPerPickButton);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Its EventArgs parameter lets it serve as a CancelEventHandler through delegate parameter
        /// variance. It never sets Cancel, so finishing the edit is not blocked.
        /// </summary>
        private void FilterTextBoxAsPerPickButton(object sender, EventArgs e) {
            try {
                this.UpdateRadiusAndStartingAngle();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the direction from the typed centre to the base point from radians to degrees
        /// with 180/π. For example, a direction of π/2 becomes 90.
        /// </summary>
        private float GetActualStartingAngle() {
            try {
                Ixtador.Framework.Shapes.IxtadorPoint center = this.GetArrayCenter();

                float angle =
                    Ixtador.Framework.Util.PointUtil.DirectionAngleTo(
                                            this._canvasX.TextBoxValue,
                                            this._canvasY.TextBoxValue,
                                            center.X, center.Y
                                            ) * 180F / (float)Math.PI;

                return angle;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Despite its name, this returns the current radius: the distance between the base point
        /// and the centre in the X and Y boxes.
        /// </summary>
        private float GetActualMinimumDistance() {
            try {
               return this.GetArrayCenter().DistanceTo(
                                          this._canvasX.TextBoxValue,
                                          this._canvasY.TextBoxValue);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Replaces the limits set in the designer. X, Y and both offsets become symmetric around
        /// zero at the environment's on-screen maximum, counts run from 1 to 1000, every angle box
        /// runs from 0 to 360, and the radius runs from 0 to 10000. Initialize calls this with its
        /// action receiver.
        /// </summary>
        private void SetMaximumAndMinmumAllowedForTextBoxes(IActionReceiver actReceiver) {

            this._canvasX.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            this._canvasX.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            this._canvasY.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            this._canvasY.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            this._arrayRadius.MinimumAllowed = 0F;
            this._arrayRadius.MaximumAllowed = 10000F;

            this._numberOfItem.MinimumAllowed = 1F;
            this._numberOfItem.MaximumAllowed = 1000F;

            this._angleBetweenItems.MinimumAllowed = 0F;
            this._angleBetweenItems.MaximumAllowed = 360F;

            this._totalSweepAngle.MinimumAllowed = 0F;
            this._totalSweepAngle.MaximumAllowed = 360F;

            this._startingAngle.MinimumAllowed = 0F;
            this._startingAngle.MaximumAllowed = 360F;

            this._rectangularArrayAngle.MinimumAllowed = 0F;
            this._rectangularArrayAngle.MaximumAllowed = 360F;

            this._rectangularRowCount.MinimumAllowed = 1F;
            this._rectangularRowCount.MaximumAllowed = 1000F;

            this._rectangularColumnCount.MinimumAllowed = 1F;
            this._rectangularColumnCount.MaximumAllowed = 1000F;

            this._rectangularRowOffset.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            this._rectangularRowOffset.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            this._rectangularColumnOffset.MinimumAllowed = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            this._rectangularColumnOffset.MaximumAllowed = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            // One display format, built from the preferred number of decimal places, is applied to
            // every box listed below. This includes the count boxes, which the designer had given
            // "##0".
            string textFormat = StringExtensions.GenerateNumericTextBoxTextFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);

            this._canvasX.TextFormat = textFormat;
            this._canvasY.TextFormat = textFormat;

            this._numberOfItem.TextFormat = textFormat;
            this._angleBetweenItems.TextFormat = textFormat;
            this._totalSweepAngle.TextFormat = textFormat;
            this._startingAngle.TextFormat = textFormat;
            this._arrayRadius.TextFormat = textFormat;

            this._rectangularRowCount.TextFormat = textFormat;
            this._rectangularColumnCount.TextFormat = textFormat;
            this._rectangularRowOffset.TextFormat = textFormat;
            this._rectangularColumnOffset.TextFormat = textFormat;
            this._rectangularArrayAngle.TextFormat = textFormat;
        }

        /// <summary>
        /// Each button's Tag holds its private enum value. The selection and reading code casts the
        /// Tag back to that enum, so a button without a matching Tag would fail those casts.
        /// </summary>
        private void InitializeArrayScanButtonsControls() {
            try {
                this._rectangularArrayScanningDirectionButtons = new List<ButtonX>() {
                                                                this._scanFromTopLeft,
                                                                this._scanFromTopRight,
                                                                this._scanFromBottomRight,
                                                                this._scanFromBottomLeft
                                                                 };

                this._rectangularArrayCellScanningDirectionButtons = new List<ButtonX>() {
                                                                this._cellScanUp,
                                                                this._cellScanLeft,
                                                                this._cellScanRight,
                                                                this._cellScanDown
                                                                 };

                this._scanFromTopLeft.Tag = RectangularArrayScanningDirectionButtons.FromTopLeft;
                this._scanFromTopRight.Tag = RectangularArrayScanningDirectionButtons.FromTopRight;
                this._scanFromBottomRight.Tag = RectangularArrayScanningDirectionButtons.FromBottomRight;
                this._scanFromBottomLeft.Tag = RectangularArrayScanningDirectionButtons.FromBottomLeft;

                this._cellScanUp.Tag = RectangularArrayCellScanningDirectionButtons.Up;
                this._cellScanLeft.Tag = RectangularArrayCellScanningDirectionButtons.Left;
                this._cellScanRight.Tag = RectangularArrayCellScanningDirectionButtons.Right;
                this._cellScanDown.Tag = RectangularArrayCellScanningDirectionButtons.Down;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// The corner is read from the clicked button's Tag. The corner buttons are checked as an
        /// exclusive group, and the cell buttons are redrawn with the image set that belongs to
        /// that corner.
        /// </summary>
        private void OnRectangularArrayScanningDirectionButtonClicked(object sender, EventArgs e) {
            try {
                RectangularArrayScanningDirectionButtons scanningDirection = (RectangularArrayScanningDirectionButtons)((ButtonX)sender).Tag;

                this.CheckReqiredRectangularArrayScanningDirectionButtons(scanningDirection);

                this.UpdateCellScanningDirectionButtonImages(scanningDirection);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Only the cell group's checked state changes here; images depend on the corner alone.
        /// </summary>
        private void OnRectangularArrayCellScanningDirectionButtonClicked(object sender, EventArgs e) {
            try {
                RectangularArrayCellScanningDirectionButtons scanningDirection = (RectangularArrayCellScanningDirectionButtons)((ButtonX)sender).Tag;

                this.CheckReqiredRectangularArrayCellScanningDirectionButtons(scanningDirection);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// The same steps as a corner click, for use from code, where no sender or Tag is
        /// available.
        /// </summary>
        private void SelectRectangularArrayScanningDirection(RectangularArrayScanningDirectionButtons scanningDirection) {
            try {
                this.CheckReqiredRectangularArrayScanningDirectionButtons(scanningDirection);

                this.UpdateCellScanningDirectionButtonImages(scanningDirection);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Checks/unchecks the required buttons only.
        /// </summary>
        /// <param name="scanningDirection"></param>
        private void CheckReqiredRectangularArrayScanningDirectionButtons(RectangularArrayScanningDirectionButtons scanningDirection) {
            // Any button not found in the list keeps its state; only the listed corner buttons are
            // touched.
            try {
                var scanningDirectionData = new {
                    CheckedButtonTag = scanningDirection
                };

                // Every button is unchecked first so that exactly one ends up checked, which is
                // how the group acts as radio buttons.
                foreach (ButtonX button in this._rectangularArrayScanningDirectionButtons)
                    button.Checked = false;

                // FirstOrDefault gives null when no Tag matches, and setting Checked on it would
                // then throw. Every defined value has a tagged button, so a match exists for the
                // four values.
                this._rectangularArrayScanningDirectionButtons.Where(rd => (RectangularArrayScanningDirectionButtons)rd.Tag == scanningDirectionData.CheckedButtonTag).FirstOrDefault().Checked = true;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Checks/unchecks the required buttons only.
        /// </summary>
        /// <param name="scanningDirection"></param>
        private void CheckReqiredRectangularArrayCellScanningDirectionButtons(RectangularArrayCellScanningDirectionButtons scanningDirection) {
            try {
                var scanningDirectionData = new {
                    CheckedButtonTag = scanningDirection
                };

                // Same exclusive-check pattern as for the corners, applied to the cell buttons.
                foreach (ButtonX button in this._rectangularArrayCellScanningDirectionButtons)
                    button.Checked = false;

                // As with the corners, a value with no tagged button would make FirstOrDefault
                // return null here.
                this._rectangularArrayCellScanningDirectionButtons.Where(rd => (RectangularArrayCellScanningDirectionButtons)rd.Tag == scanningDirectionData.CheckedButtonTag).FirstOrDefault().Checked = true;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// imageList1 holds 16 images in four groups of four, one group per corner, ordered Up,
        /// Left, Right, Down within each group. The image index is 4 × group + offset. For example,
        /// FromBottomLeft selects group 3, so Up to Down get images 12, 13, 14 and 15.
        /// </summary>
        private void UpdateCellScanningDirectionButtonImages(RectangularArrayScanningDirectionButtons scanningDirection) {
            int imageGroup = 0;
            try {
                imageGroup = 0;

                // Each corner maps to the same number as its enum value, so group 0 is
                // FromTopLeft, 1 FromTopRight, 2 FromBottomRight and 3 FromBottomLeft.
                switch (scanningDirection) {
                    case RectangularArrayScanningDirectionButtons.FromBottomRight:
                        imageGroup = 2;
                        break;
                    case RectangularArrayScanningDirectionButtons.FromTopLeft:
                        imageGroup = 0;
                        break;
                    case RectangularArrayScanningDirectionButtons.FromBottomLeft:
                        imageGroup = 3;
                        break;
                    case RectangularArrayScanningDirectionButtons.FromTopRight:
                        imageGroup = 1;
                        break;
                }

                this._cellScanUp.Image = this.imageList1.Images[4 * imageGroup];
                this._cellScanLeft.Image = this.imageList1.Images[4 * imageGroup + 1];
                this._cellScanRight.Image = this.imageList1.Images[4 * imageGroup + 2];
                this._cellScanDown.Image = this.imageList1.Images[4 * imageGroup + 3];
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Turns the framework's corner and cell directions into button states. It selects the
        /// corner first, which also redraws the cell images, and then checks the cell button.
        /// Initialize calls it with FromBottomLeft and Up. A pair outside the sixteen handled cases
        /// leaves every button as it was.
        /// </summary>
        private void CheckReqiredRectangularArrayScanningDirectionAndRectangularCellScanningDirectionButtons(
                                            RectangularArrayScanningDirection rectangularArrayScanningDirection,
                                            RectangularArrayCellScanningDirection rectangularArrayCellScanningDirection) {
            try {
                switch (rectangularArrayScanningDirection) {
                    case RectangularArrayScanningDirection.FromTopLeft: {
                            switch (rectangularArrayCellScanningDirection) {
                                case RectangularArrayCellScanningDirection.Up: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Up);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Left: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Left);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Right: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Right);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Down: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Down);
                                        break;
                                    }
                            }

                            break;
                        }
                    case RectangularArrayScanningDirection.FromTopRight: {
                            switch (rectangularArrayCellScanningDirection) {
                                case RectangularArrayCellScanningDirection.Up: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Up);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Left: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Left);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Right: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Right);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Down: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromTopRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Down);
                                        break;
                                    }
                            }

                            break;
                        }
                    case RectangularArrayScanningDirection.FromBottomRight: {
                            switch (rectangularArrayCellScanningDirection) {
                                case RectangularArrayCellScanningDirection.Up: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Up);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Left: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Left);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Right: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Right);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Down: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomRight);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Down);
                                        break;
                                    }
                            }

                            break;
                        }
                    case RectangularArrayScanningDirection.FromBottomLeft: {
                            switch (rectangularArrayCellScanningDirection) {
                                case RectangularArrayCellScanningDirection.Up: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Up);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Left: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Left);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Right: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Right);
                                        break;
                                    }
                                case RectangularArrayCellScanningDirection.Down: {
                                        this.SelectRectangularArrayScanningDirection(
                                                RectangularArrayScanningDirectionButtons.FromBottomLeft);
                                        this.CheckReqiredRectangularArrayCellScanningDirectionButtons(
                                                RectangularArrayCellScanningDirectionButtons.Down);
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// The reverse of the method above. It reads the Tag of the checked button in each group
        /// and maps the pair to the framework enums. If either group had no checked button,
        /// FirstOrDefault would return null and reading its Tag would throw. Initialize leaves one
        /// button in each group checked.
        /// </summary>
        private void FetchRectangularArrayScanningDirectionAndRectangularArrayCellScanningDirection(
                                                    out RectangularArrayScanningDirection rectangularArrayScanningDirection,
                                                    out RectangularArrayCellScanningDirection rectangularArrayCellScanningDirection) {
            try {
                var scanningDirectionData = new {
                    ScanningDirection = (RectangularArrayScanningDirectionButtons)this._rectangularArrayScanningDirectionButtons.Where(rd => rd.Checked).FirstOrDefault().Tag,
                    CellScanningDirection = (RectangularArrayCellScanningDirectionButtons)this._rectangularArrayCellScanningDirectionButtons.Where(rd => rd.Checked).FirstOrDefault().Tag
                };

                // The out parameters must be assigned on every path, so FromTopLeft and Up are set
                // as defaults before the switch.
                rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopLeft;
                rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Up;

                switch (scanningDirectionData.ScanningDirection) {
                    case RectangularArrayScanningDirectionButtons.FromTopLeft: {
                            switch (scanningDirectionData.CellScanningDirection) {
                                case RectangularArrayCellScanningDirectionButtons.Up: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Up;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Left: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Left;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Right: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Right;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Down: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Down;
                                        break;
                                    }
                            }

                            break;
                        }
                    case RectangularArrayScanningDirectionButtons.FromTopRight: {
                            switch (scanningDirectionData.CellScanningDirection) {
                                case RectangularArrayCellScanningDirectionButtons.Up: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Up;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Left: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Left;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Right: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Right;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Down: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromTopRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Down;
                                        break;
                                    }
                            }

                            break;
                        }
                    case RectangularArrayScanningDirectionButtons.FromBottomRight: {
                            switch (scanningDirectionData.CellScanningDirection) {
                                case RectangularArrayCellScanningDirectionButtons.Up: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Up;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Left: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Left;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Right: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Right;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Down: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomRight;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Down;
                                        break;
                                    }
                            }
                            break;
                        }
                    case RectangularArrayScanningDirectionButtons.FromBottomLeft: {
                            switch (scanningDirectionData.CellScanningDirection) {
                                case RectangularArrayCellScanningDirectionButtons.Up: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Up;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Left: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Left;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Right: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Right;
                                        break;
                                    }
                                case RectangularArrayCellScanningDirectionButtons.Down: {
                                        rectangularArrayScanningDirection = RectangularArrayScanningDirection.FromBottomLeft;
                                        rectangularArrayCellScanningDirection = RectangularArrayCellScanningDirection.Down;
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }
        #endregion

        #region Event Publishers

        /// <summary>
        /// A event handler should be attached to invoke logic for the event.
        /// </summary>
        public event EventHandler ValuesEntered {
            // Adds a handler without a lock. It combines the handler with a snapshot of the field,
            // then publishes the result with CompareExchange only if the field still holds that
            // snapshot. If another thread changed the field in between, the loop retries with the
            // newer value, so no handler is lost.
            add {
                EventHandler originalHandler = this._valuesEntered;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(assumedHandler, value);
                    // CompareExchange returns the field's prior value, so equality with the
                    // snapshot means the swap took place and the loop ends.
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref _valuesEntered, newHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
            // Removes a handler with the same compare-and-swap retry as add. Delegate.Remove
            // returns its input unchanged when the handler is not present.
            remove {
                EventHandler originalHandler = this._valuesEntered;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler removedHandler = (EventHandler)System.Delegate.Remove(assumedHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref this._valuesEntered, removedHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
        }

        /// <summary>
        /// Event raised, when form is closed.
        /// </summary>
        public event EventHandler Terminated {
            // Same lock-free add as ValuesEntered, for the event the Cancel handler raises.
            add {
                EventHandler originalHandler = this._terminated;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(assumedHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref this._terminated, newHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
            // Same lock-free remove pattern as the other events.
            remove {
                EventHandler originalHandler = this._terminated;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler removedHandler = (EventHandler)System.Delegate.Remove(assumedHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref this._terminated, removedHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
        }

        /// <summary>
        /// A event handler should be attached to invoke logic for the event.
        /// </summary>
        public event EventHandler DialogClosed {
            // Same lock-free add pattern, for DialogClosed. No code in this form raises this
            // event.
            add {
                EventHandler originalHandler = this._dialogClosed;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(assumedHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref this._dialogClosed, newHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
            // Same lock-free remove pattern as the other events.
            remove {
                EventHandler originalHandler = this._dialogClosed;
                EventHandler assumedHandler;
                do {
                    assumedHandler = originalHandler;
                    EventHandler removedHandler = (EventHandler)System.Delegate.Remove(assumedHandler, value);
                    originalHandler = System.Threading.Interlocked.CompareExchange(ref this._dialogClosed, removedHandler, assumedHandler);
                } while (originalHandler != assumedHandler);
            }
        }

        #endregion

        #region Public Properties

        public float RectangularRowOffset {
            get {
                return this._rectangularRowOffset.TextBoxValue;
            }
        }

        public int RectangularRowCount {
            get {
                // The float box value is truncated to an int, so 2.9 would become 2. The designer
                // marks the count boxes as integer-only.
                return (int)this._rectangularRowCount.TextBoxValue;
            }
        }

        public float RectangularColumnOffset {
            get {
                return this._rectangularColumnOffset.TextBoxValue;
            }
        }

        public int RectangularColumnCount {
            get {
                return (int)this._rectangularColumnCount.TextBoxValue;
            }
        }

        public float RectangularArrayAngle {
            get {
                // The angle box holds degrees, and this returns radians: 90 becomes about 1.5708.
                return this._rectangularArrayAngle.TextBoxValue * (float)Math.PI / 180F;
            }
        }
        #endregion

        #region public Methods

        /// <summary>
        /// Prepares the form for one array operation and must be called before ShowForm. It stores
        /// the receiver, converts default offsets and the minimum distance into document units,
        /// applies limits, handles remove-source, and computes the shape boundary. It then puts the
        /// polar centre on the base point, writes and reconciles the polar defaults, selects the
        /// default scan buttons, hooks the centre events, and shows the requested panel.
        /// </summary>
        public void Initialize(IList<IxtadorShape> shapeList, bool startWithPolarArray, IActionReceiver actReceiver, bool canRemoveSource) {
            Unit unit = default(Unit);

            try {
                // Held true until the end of the method, so the many text box writes below do not
                // run the change handlers before the form is consistent.
                this._isInitializing = true;
                this._optEntry = actReceiver;

                unit = actReceiver.Document.Units;
                // A 0.5 inch default offset is converted into the document's units, so it is the
                // same physical distance whatever unit the document uses.
                this._rectangularColumnOffset.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, unit, 0.5F);
                this._rectangularRowOffset.TextBoxValue = Unit.ConvertToUnits(Unit.Inches, unit, 0.5F);
                this._minimumDistanceBetween = Unit.ConvertToUnits(Unit.Inches, unit, 0.0001F);
                this.SetMaximumAndMinmumAllowedForTextBoxes(actReceiver);
                this._removeSource.Enabled = canRemoveSource;
                this._polarRemoveSource.Enabled = canRemoveSource;

                // When the source shapes may not be removed, both remove-source boxes are
                // unchecked as well as disabled, so RemoveSource returns false for either array
                // kind.
                if (!canRemoveSource) {
                    this._removeSource.Checked = false;
                    this._polarRemoveSource.Checked = false;
                }

                this._shapeBoundary = new IxtadorRectangle();

                // The rectangle is created just before so that the boundary of the shape list can
                // be written into it.
                bool retVal = ShapeUtil.Boundary(shapeList, this._shapeBoundary);

                // The polar centre starts on the base point chosen by the origin buttons, which is
                // the boundary centre by default. This makes the first radius 0.
                var actualCoordinateOfCenterPoint = this.GetArrayCenter();

                this._canvasX.TextBoxValue = actualCoordinateOfCenterPoint.X;
                this._canvasY.TextBoxValue = actualCoordinateOfCenterPoint.Y;

                // The three defaults agree with each other: 4 items spaced 90 degrees apart fill a
                // 360 degree sweep.
                this._totalSweepAngle.TextBoxValue = 360F;
                this._numberOfItem.TextBoxValue = 4F;
                this._angleBetweenItems.TextBoxValue = 90F;

                this.ValidateInitialPolarArrayValues();

                // The centre equals the base point here, so the distance is below the minimum and
                // both radius and starting angle are set to 0.
                this.UpdateRadiusAndStartingAngle();

                this.CheckReqiredRectangularArrayScanningDirectionAndRectangularCellScanningDirectionButtons(
                                                                    RectangularArrayScanningDirection.FromBottomLeft,
                                                                    RectangularArrayCellScanningDirection.Up);

                // Hooked only after the initial values are in place, so finishing an edit in X or
                // Y later recomputes radius and angle from a consistent state.
                this.AttachCenterTextBoxEvents();

                if (startWithPolarArray) {
                    this._polarArray.Checked = true;
                }
                else {
                    this._rectangularArray.Checked = true;
                }

                // Called directly rather than left to CheckedChanged. The designer already checks
                // _rectangularArray, so setting it again may raise no event, and the panels and
                // form height still need laying out.
                this.OnRoot_ArrayRadioButtonCheckChanged();
                this.OnRoot_ArrayRadioButtonCheckChanged();

                this._isInitializing = false;
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// True when the polar radio button is checked; otherwise the rectangular settings apply.
        /// </summary>
        public bool IsPolarArray {
            get {
                try {
                    if (this._polarArray.Checked == true) {
                        return true;
                    }
                    else {
                        return false;
                    }
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The polar centre as typed in the X and Y boxes. This is a different point from
        /// BasePoint, which is derived from the shape boundary.
        /// </summary>
        public Ixtador.Framework.Shapes.IxtadorPoint Center {
            get {
                try {
                    return new Ixtador.Framework.Shapes.IxtadorPoint(this._canvasX.TextBoxValue, this._canvasY.TextBoxValue);
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        public float StartingAngle {
            get {
                try {
                    // The box holds degrees, and this returns radians, as RectangularArrayAngle
                    // does.
                    return this._startingAngle.TextBoxValue * (float)Math.PI / 180F;
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        public float AngleBetweenItems {
            get {
                try {
                    // Returned in radians; a box value of 90 gives about 1.5708.
                    return (this._angleBetweenItems.TextBoxValue * (float)Math.PI / 180F);
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        public int NumberOfItems {
            get {
                try {
                    // Truncated to an int like the rectangular counts; the box accepts integers
                    // only.
                    return (int)this._numberOfItem.TextBoxValue;
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Recomputed from the current origin buttons and the shape boundary on each read, so it
        /// follows any change to the origin selection.
        /// </summary>
        public Ixtador.Framework.Shapes.IxtadorPoint BasePoint {
            get {
                try {
                    return this.GetArrayCenter();
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each array kind has its own remove-source box, and this reads the one for the kind now
        /// selected.
        /// </summary>
        public bool RemoveSource {
            get {
                try {
                    if (this._polarArray.Checked) {
                        return this._polarRemoveSource.Checked;
                    }
                    else {
                        return this._removeSource.Checked;
                    }
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        public bool RotateEachItem {
            get {
                try {
                    // Value of the rotate checkbox, which the designer starts checked.
                    return this._rotateEachItem.Checked;
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Showing is delegated to the action receiver stored by Initialize, which receives this
        /// form.
        /// </summary>
        public void ShowForm() {
            try {
                this._optEntry.ShowDialog(this);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// The owner, if any, gets focus before the form closes.
        /// </summary>
        public void CloseForm() {
            Form parent = null;
            try {
                parent = this.Owner;

                if (parent != null) {
                    parent.Focus();
                }

                this.Close();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        public CanvasDialogType DialogType {
            get {
                try {
                    // Always reports the array dialog type, identifying this form as a canvas
                    // dialog.
                    return CanvasDialogType.Array;
                }
                catch (Exception ex) {
                    Trace.WriteLine(ex);
                    throw;
                }
            }
        }

        public void HideForm() {
            try {
                // Hides the form without closing or disposing it.
                this.Hide();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Each read runs the full lookup and keeps only the corner part; the cell direction is
        /// read the same way by the next property.
        /// </summary>
        public RectangularArrayScanningDirection RectangularArrayScanningDirection {
            get {
                RectangularArrayScanningDirection rectangularArrayScanningDirection;
                RectangularArrayCellScanningDirection rectangularArrayCellScanningDirection ;
                this.FetchRectangularArrayScanningDirectionAndRectangularArrayCellScanningDirection(
                                                                        out rectangularArrayScanningDirection,
                                                                        out rectangularArrayCellScanningDirection);

                return rectangularArrayScanningDirection;
            }
        }

        /// <summary>
        /// Same lookup as the corner property, returning the cell direction instead.
        /// </summary>
        public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection {
            get {
                RectangularArrayScanningDirection rectangularArrayScanningDirection;
                RectangularArrayCellScanningDirection rectangularArrayCellScanningDirection;
                this.FetchRectangularArrayScanningDirectionAndRectangularArrayCellScanningDirection(
                                                                        out rectangularArrayScanningDirection,
                                                                        out rectangularArrayCellScanningDirection);

                return rectangularArrayCellScanningDirection;
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Uses the object Disposing pattern.
        /// </summary>
        /// <param name="disposing">
        /// True if the method is being called by the client.
        /// False if being called by the garbage collector.
        /// </param>
        protected override void Dispose(bool disposing) {
            try {
                // Container-owned components, such as the image lists, are disposed only on an
                // explicit dispose, not from the finalizer path.
                if (disposing) {
                    if (this.components != null) {
                        this.components.Dispose();
                    }
                }

                base.Dispose(disposing);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Makes the three lock buttons act as an exclusive group: the clicked one is checked and
        /// the other two unchecked. Clicking the one already locked keeps it locked.
        /// UpdateLockButtons then refreshes images, enabled boxes, radius and starting angle.
        /// </summary>
        private void OnLockButtonClicked(object sender, EventArgs e) {
            try {
                if (sender == this._lockNumberOfItems) {
                    this._lockNumberOfItems.Checked = true;
                    this._lockAngleBetweenItems.Checked = false;
                    this._lockTotalSweepAngle.Checked = false;
                }
                else if (sender == this._lockAngleBetweenItems) {
                    this._lockNumberOfItems.Checked = false;
                    this._lockAngleBetweenItems.Checked = true;
                    this._lockTotalSweepAngle.Checked = false;
                }
                else if (sender == this._lockTotalSweepAngle) {
                    this._lockNumberOfItems.Checked = false;
                    this._lockAngleBetweenItems.Checked = false;
                    this._lockTotalSweepAngle.Checked = true;
                }

                this.UpdateLockButtons();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets the dialog result to Cancel on the OK button and on the form, then raises
        /// Terminated if anyone has subscribed.
        /// </summary>
        private void OnCancelButton_Clicked(object sender, EventArgs e) {
            try {
                this._okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

                if (this._terminated != null) {
                    this._terminated(this, new EventArgs());
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Validates only the panel that is visible. Polar mode checks count, both angles and the
        /// centre, then reconciles the linked values. Rectangular mode checks counts, offsets and
        /// angle. On success the result is OK and ValuesEntered is raised. On failure the result is
        /// None, which keeps a modal form open so the user can correct the values.
        /// </summary>
        private void OnOkButton_Clicked(object sender, EventArgs e) {
            try {
                if (this._polarArray.Checked == true) {

                    NumericTextBox[] tbs = {
                        this._numberOfItem,
                        this._angleBetweenItems,
                        this._totalSweepAngle,
                        this._canvasX,
                        this._canvasY
                        };
                    bool retVal = NumericTextBox.ValidateTextBoxesAndShowError(tbs);
                    // Because of short-circuit evaluation, IsPolarArrayValid runs, and may rewrite
                    // the boxes, only after every box has passed its own check.
                    if (retVal == true && this.IsPolarArrayValid() == true) {
                        this.DialogResult = DialogResult.OK;

                        if (this._valuesEntered != null) {
                            this._valuesEntered(this, new EventArgs());
                        }
                    }
                    else {
                        // Resetting to None cancels the OK result the button would otherwise
                        // apply, so the form stays open.
                        this.DialogResult = DialogResult.None;
                    }
                }
                else {
                    NumericTextBox[] tbs = {
                        this._rectangularColumnCount,
                        this._rectangularRowCount,
                        this._rectangularColumnOffset,
                        this._rectangularRowOffset,
                        this._rectangularArrayAngle};
                    bool retVal = NumericTextBox.ValidateTextBoxesAndShowError(tbs);
                    if (retVal == true) {
                        this.DialogResult = DialogResult.OK;

                        if (this._valuesEntered != null) {
                            this._valuesEntered(this, new EventArgs());
                        }
                    }
                    else {
                        this.DialogResult = DialogResult.None;
                    }
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Skipped while code is writing the boxes, which prevents recursive reconciliation.
        /// Otherwise the edit is reconciled with the count as the changed value.
        /// </summary>
        private void OnNumberOfItemsChanged(object sender, EventArgs e) {
            try {
                if (!this._isInitializing) {
                    this.ApplyPolarArrayValueChange((NumericTextBox)sender, PolarArrayItemState.NumberOfItems);
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Same guard as the count handler, with the spacing angle as the changed value.
        /// </summary>
        private void OnAngleBetweenItemsChanged(object sender, EventArgs e) {
            try {
                if (!this._isInitializing) {
                    this.ApplyPolarArrayValueChange((NumericTextBox)sender, PolarArrayItemState.AngleBetweenItems);
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Same guard as the count handler, with the sweep angle as the changed value.
        /// </summary>
        private void OnTotalSweepAngleChanged(object sender, EventArgs e) {
            try {
                if (!this._isInitializing) {
                    this.ApplyPolarArrayValueChange((NumericTextBox)sender, PolarArrayItemState.TotalAngle);
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Wired to TextChanged on both X and Y. Outside initialisation, each change recomputes
        /// radius and starting angle from the new centre.
        /// </summary>
        private void OnCenterChanged(object sender, EventArgs e) {
            try {
                if (!this._isInitializing) {
                    this.UpdateRadiusAndStartingAngle();
                }
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Adapter so that the CheckedChanged events of both array-type radio buttons run the
        /// parameterless layout routine.
        /// </summary>
        private void OnRoot_ArrayRadioButtonCheckChanged(object sender, EventArgs e) {
            try {
                this.OnRoot_ArrayRadioButtonCheckChanged();
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Shows the panel for the selected array kind and hides the other. It places OK and Cancel
        /// 5 pixels below the visible panel, then resizes the form with the same rule as
        /// InitializeFormControls.
        /// </summary>
        private void OnRoot_ArrayRadioButtonCheckChanged() {
            try {
                this.SuspendLayout();

                if (this._polarArray.Checked == true) {
                    this._pnlRectangularArray.Visible = false;
                    this._cancelButton.Top = this._pnlPolarArray.Bottom + 5;
                    this._okButton.Top = this._pnlPolarArray.Bottom + 5;
                    this._pnlPolarArray.Visible = true;
                }
                else {
                    this._pnlPolarArray.Visible = false;
                    this._cancelButton.Top = this._pnlRectangularArray.Bottom + 5;
                    this._okButton.Top = this._pnlRectangularArray.Bottom + 5;
                    this._pnlRectangularArray.Visible = true;
                }

                this.ResumeLayout();

                // Read after ResumeLayout so the button's Bottom reflects its new Top. For
                // example, a panel bottom of 250 puts the buttons' top at 255, and the new client
                // height is the button bottom plus 5.
                int newClientHeight = this._okButton.Bottom + 5;
                System.Drawing.Size oldSize = this.Size;
                var clientRectangle = this.ClientRectangle;
                this.Height = newClientHeight + (oldSize.Height - clientRectangle.Height);
            }
            catch (Exception ex) {
                Trace.WriteLine(ex);
                throw;
            }
        }
        #endregion Event Handlers

        /// <summary>
        /// The numeric values match both the order of the corner button list and the image group
        /// numbers used for the cell buttons.
        /// </summary>
        private enum RectangularArrayScanningDirectionButtons {
            FromTopLeft = 0,
            FromTopRight = 1,
            FromBottomRight = 2,
            FromBottomLeft = 3,
        }

        /// <summary>
        /// The numeric values match the order of the cell button list and each button's offset
        /// within an image group.
        /// </summary>
        private enum RectangularArrayCellScanningDirectionButtons {
            Up = 0,
            Left = 1,
            Right = 2,
            Down = 3,
        }
    }
}
