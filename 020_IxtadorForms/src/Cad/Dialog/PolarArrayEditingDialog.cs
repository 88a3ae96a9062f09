/*
 * Lets the user edit a polar array: its center, item count, angle between items, total sweep,
 * whether each copy rotates, and a base point picked from nine spots on the bounding box of the
 * array's shapes. The caller calls Initialize to load the array and compute that box, shows the
 * form with ShowFormModal, and reads the results back through the public properties, which turn
 * the angle back into radians. Three lock buttons choose which of item count, angle between and
 * total angle is derived from the other two, and TextChanged handlers keep that relation while the
 * user types. Radius and rotation are read-only displays recomputed from the center and the base
 * point.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// The caller must call Initialize before the form is shown, because GetBasePoint and
    /// Recalculate read Selection and polarArray, which only Initialize sets.
    /// </summary>
    public class PolarArrayEditingDialog : Form, IPolarArrayEditingDialog, ICanvasDialog
    {
        /// <summary>
        /// Shapes of the array being edited; their boundary becomes Selection.
        /// </summary>
        private System.Collections.Generic.IList<IxtadorShape> Layer;
        /// <summary>
        /// Bounding rectangle of Layer, built in Initialize; the nine base-point choices are its
        /// corners, edge midpoints and center.
        /// </summary>
        IxtadorRectangle Selection;
        IxtadorPolarArray polarArray;
        /// <summary>
        /// Set while Initialize fills the boxes so that the item-count and angle TextChanged
        /// handlers skip their cross-updates; the center and radio-button handlers do not check it.
        /// </summary>
        bool _preventValueChanged;
        #region DesignerGenerated
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbBaseTL;
        private System.Windows.Forms.RadioButton rbBaseTR;
        private System.Windows.Forms.RadioButton rbBaseTC;
        private System.Windows.Forms.RadioButton rbBaseCC;
        private System.Windows.Forms.RadioButton rbBaseBL;
        private System.Windows.Forms.RadioButton rbBaseCL;
        private System.Windows.Forms.RadioButton rbBaseBR;
        private System.Windows.Forms.RadioButton rbBaseCR;
        private System.Windows.Forms.RadioButton rbBaseBC;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkRotateEachItem;
        private System.Windows.Forms.RadioButton rbLimitAngle;
        private System.Windows.Forms.RadioButton rbLimitBetween;
        private System.Windows.Forms.RadioButton rbLimitItems;
        private System.Windows.Forms.Label label8;
        private NumericTextBox numberOfItemsTB;
        private NumericTextBox radiusTB;
        private NumericTextBox rotationAngleTB;
        private NumericTextBox centerXTB;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label12;
        private NumericTextBox centerYTB;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private NumericTextBox angleBetweenTB;
        private NumericTextBox totalAngleTB;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label1;
        #endregion

        public PolarArrayEditingDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maps the checked base button to a point of Selection: names ending in B use MinPoint.Y
        /// and T use MaxPoint.Y, L uses MinPoint.X and R uses MaxPoint.X, and C uses the Center
        /// coordinate on that axis. When no base button is checked, for example after Initialize
        /// found no match, the array's stored base point is kept.
        /// </summary>
        private IxtadorPoint GetBasePoint()
        {
            IxtadorPoint basePt = null;
            if (rbBaseBL.Checked)
            {
                basePt = new IxtadorPoint(Selection.MinPoint.X, Selection.MinPoint.Y);
            }
            else if (rbBaseBR.Checked)
            {
                basePt = new IxtadorPoint(Selection.MaxPoint.X, Selection.MinPoint.Y);
            }
            else if (rbBaseBC.Checked)
            {
                basePt = new IxtadorPoint(Selection.Center.X, Selection.MinPoint.Y);
            }
            else if (rbBaseTL.Checked)
            {
                basePt = new IxtadorPoint(Selection.MinPoint.X, Selection.MaxPoint.Y);
            }
            else if (rbBaseTR.Checked)
            {
                basePt = new IxtadorPoint(Selection.MaxPoint.X, Selection.MaxPoint.Y);
            }
            else if (rbBaseTC.Checked)
            {
                basePt = new IxtadorPoint(Selection.Center.X, Selection.MaxPoint.Y);
            }
            else if (rbBaseCL.Checked)
            {
                basePt = new IxtadorPoint(Selection.MinPoint.X, Selection.Center.Y);
            }
            else if (rbBaseCR.Checked)
            {
                basePt = new IxtadorPoint(Selection.MaxPoint.X, Selection.Center.Y);
            }
            else if (rbBaseCC.Checked)
            {
                basePt = Selection.Center;
            }
            else
            {
                return polarArray.BasePoint;
            }

            return basePt;
        }

        /// <summary>
        /// Applies the lock choice: the checked button shows the Lock image and one box is disabled
        /// as the derived value. The items lock disables total angle, the angle lock disables angle
        /// between, and the between lock disables item count. All twelve radio buttons route here,
        /// base buttons included, so every radio change ends in Recalculate.
        /// </summary>
        private void EnableFields()
        {
            if (rbLimitItems.Checked)
            {
                rbLimitAngle.Image = Properties.Resources.Unlock;
                rbLimitBetween.Image = Properties.Resources.Unlock;
                rbLimitItems.Image = Properties.Resources.Lock;
                angleBetweenTB.Enabled = true;
                numberOfItemsTB.Enabled = true;
                totalAngleTB.Enabled = false;
            }
            else if (rbLimitAngle.Checked)
            {
                rbLimitAngle.Image = Properties.Resources.Lock;
                rbLimitBetween.Image = Properties.Resources.Unlock;
                rbLimitItems.Image = Properties.Resources.Unlock;
                angleBetweenTB.Enabled = false;
                numberOfItemsTB.Enabled = true;
                totalAngleTB.Enabled = true;
            }
            else if (rbLimitBetween.Checked)
            {
                rbLimitAngle.Image = Properties.Resources.Unlock;
                rbLimitBetween.Image = Properties.Resources.Lock;
                rbLimitItems.Image = Properties.Resources.Unlock;
                angleBetweenTB.Enabled = true;
                numberOfItemsTB.Enabled = false;
                totalAngleTB.Enabled = true;
            }

            Recalculate();
        }

        /// <summary>
        /// Center and radius boxes get a range that is symmetric around zero, taken from the
        /// environment; item count is held to 1 to 1000 and the three angle boxes to -360 to 360
        /// degrees.
        /// </summary>
        private void UpdateLimits(IActionReceiver actReceiver)
        {
            centerXTB.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            centerXTB.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;
            centerYTB.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            centerYTB.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;
            radiusTB.Minimum = -actReceiver.Environment.OnscreenValueBoxesMaxValue;
            radiusTB.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            numberOfItemsTB.Minimum = 1.0f;
            numberOfItemsTB.Maximum = 1000.0f;

            angleBetweenTB.Minimum = -360f;
            angleBetweenTB.Maximum = 360f;

            totalAngleTB.Minimum = -360f;
            totalAngleTB.Maximum = 360f;

            rotationAngleTB.Minimum = -360f;
            rotationAngleTB.Maximum = 360f;
        }

        /// <summary>
        /// Rotation is the angle from the center in the boxes to the base point, multiplied by
        /// 180/pi so that pi/2 shows as 90, and radius is their distance; both refresh whenever the
        /// center or the base choice changes.
        /// </summary>
        private void Recalculate()
        {
            var basePt = GetBasePoint();
            var newCenter = new IxtadorPoint(centerXTB.Value, centerYTB.Value);
            rotationAngleTB.Value = newCenter.AngleTo(basePt) * 180f / (float)Math.PI;
            radiusTB.Value = newCenter.DistanceTo(basePt);
        }

        private void OnRbSelected(object sender, System.EventArgs e)
        {
            EnableFields();
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {

        }

        /// <summary>
        /// Only the editable inputs are validated, not the disabled radius and rotation displays.
        /// The button's DialogResult is OK, so setting None here keeps the dialog open when a box
        /// fails validation.
        /// </summary>
        private void OnOkButtonClicked(object sender, System.EventArgs e)
        {
            if (NumericTextBox.ValidateTextBoxes(numberOfItemsTB, angleBetweenTB, totalAngleTB, centerXTB, centerYTB))
            {
                DialogResult = DialogResult.OK;
                return;
            }

            DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Same derivation as OnLimitItemsCanChange, but it shows no error and returns nothing;
        /// Initialize uses it to fill the derived box once from the loaded values.
        /// </summary>
        private void OnLimitItemsValueChanged()
        {
            if (rbLimitAngle.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(numberOfItemsTB, totalAngleTB))
                {
                    angleBetweenTB.Value = totalAngleTB.Value / numberOfItemsTB.Value;
                }
            }
            else if (rbLimitBetween.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(angleBetweenTB, totalAngleTB))
                {
                    // The item count is truncated: a total of 360 over 100 degrees gives 3.6,
                    // which is stored as 3.
                    numberOfItemsTB.Value = Convert.ToSingle((int)(totalAngleTB.Value / angleBetweenTB.Value));
                }
            }
            else if (rbLimitItems.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(angleBetweenTB, numberOfItemsTB))
                {
                    var val = angleBetweenTB.Value * numberOfItemsTB.Value;

                    // A product outside the total's range is dropped without notice, leaving the
                    // total unchanged.
                    if (val >= totalAngleTB.Minimum && val <= totalAngleTB.Maximum)
                    {
                        totalAngleTB.Value = val;
                    }
                }
            }
        }

        /// <summary>
        /// Clears old errors on all three boxes, recomputes the derived value for the current lock
        /// and returns true only when that succeeded. The angle handlers use the result to decide
        /// whether to apply their sign fix-up.
        /// </summary>
        private bool OnLimitItemsCanChange(NumericTextBox sender)
        {
            numberOfItemsTB.ClearError();
            totalAngleTB.ClearError();
            angleBetweenTB.ClearError();
            var result = false;

            if (rbLimitAngle.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(numberOfItemsTB, totalAngleTB))
                {
                    result = true;
                    // Angle lock: between = total / items, so 360 over 4 items gives 90.
                    angleBetweenTB.Value = totalAngleTB.Value / numberOfItemsTB.Value;
                }
            }
            else if (rbLimitBetween.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(angleBetweenTB, totalAngleTB))
                {
                    result = true;
                    numberOfItemsTB.Value = Convert.ToSingle((int)(totalAngleTB.Value / angleBetweenTB.Value));
                }
            }
            else if (rbLimitItems.Checked)
            {
                if (NumericTextBox.ValidateTextBoxes(angleBetweenTB, numberOfItemsTB))
                {
                    // Items lock: total = between times items; 90 times 5 gives 450, outside -360
                    // to 360, so the box being edited shows an error and the result stays false.
                    var val = angleBetweenTB.Value * numberOfItemsTB.Value;

                    if (val >= totalAngleTB.Minimum && val <= totalAngleTB.Maximum)
                    {
                        result = true;
                        totalAngleTB.Value = val;
                    }
                    else
                    {
                        sender.ShowError(string.Format(CultureInfo.CurrentCulture, "BetweenRange", totalAngleTB.Minimum, totalAngleTB.Maximum));
                    }
                }
            }

            return result;
        }

        private void OnCenterChanged(object sender, System.EventArgs e)
        {
            Recalculate();
        }

        /// <summary>
        /// The result is ignored here because the item count has no sign fix-up.
        /// </summary>
        private void OnNumberOfItemsChanged(object sender, System.EventArgs e)
        {
            if (!_preventValueChanged)
            {
                OnLimitItemsCanChange((NumericTextBox)sender);
            }
        }

        private void OnAngleBetweenChanged(object sender, System.EventArgs e)
        {
            if (!_preventValueChanged)
            {
                if (OnLimitItemsCanChange((NumericTextBox) sender))
                {
                    // In between lock the total takes the sign of the angle between; for example,
                    // between -30 with a total of 360 turns the total into -360.
                    if (rbLimitBetween.Checked)
                    {
                        if ((angleBetweenTB.Value < 0 && totalAngleTB.Value > 0) ||
                            (angleBetweenTB.Value > 0 && totalAngleTB.Value < 0))
                        {
                            totalAngleTB.Value = -totalAngleTB.Value;
                        }
                    }
                }
            }
        }

        private void OnTotalAngleChanged(object sender, EventArgs e)
        {
            if (!_preventValueChanged)
            {
                if (OnLimitItemsCanChange((NumericTextBox)sender))
                {
                    // Mirror of the fix-up in OnAngleBetweenChanged: here the angle between takes
                    // the sign of the total.
                    if (rbLimitBetween.Checked)
                    {
                        if ((angleBetweenTB.Value < 0 && totalAngleTB.Value > 0) ||
                            (angleBetweenTB.Value > 0 && totalAngleTB.Value < 0))
                        {
                            angleBetweenTB.Value = -angleBetweenTB.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of GetBasePoint: tests the stored base point against the nine spots in the order
        /// BL, BC, BR, CL, CC, CR, TL, TC, TR and checks the first one that matches. The tolerance
        /// is a millionth of the larger side, so a 200 by 50 box gives 0.0002. With no match, no
        /// button changes and GetBasePoint keeps returning the stored point. The base buttons sit
        /// in their own group box, apart from the lock buttons, so checking one leaves the lock
        /// choice alone, and it raises CheckedChanged, which runs EnableFields.
        /// </summary>
        private void UpdateBasePointRadioButtons()
        {
            var minX = Selection.MinPoint.X;
            var minY = Selection.MinPoint.Y;
            var maxX = Selection.MaxPoint.X;
            var maxY = Selection.MaxPoint.Y;

            var precision = Selection.Height > Selection.Width ?
                Selection.Height * 0.000001f :
                Selection.Width * 0.000001f;

            if (IsOnThatPoint(polarArray.BasePoint, minX, minY, precision))
            {
                rbBaseBL.Checked = true;
            }
            else
            if (IsOnThatPoint(polarArray.BasePoint, (minX + maxX) / 2f, minY, precision))
            {
                rbBaseBC.Checked = true;
            }
            else
                if (IsOnThatPoint(polarArray.BasePoint, maxX, minY, precision))
            {
                rbBaseBR.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, minX, (minY + maxY) / 2f, precision))
            {
                rbBaseCL.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, (minX + maxX) / 2f, (minY + maxY) / 2f, precision))
            {
                rbBaseCC.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, maxX, (minY + maxY) / 2f, precision))
            {
                rbBaseCR.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, minX, maxY, precision))
            {
                rbBaseTL.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, (minX + maxX) / 2f, maxY, precision))
            {
                rbBaseTC.Checked = true;
            }
            else
                 if (IsOnThatPoint(polarArray.BasePoint, maxX, maxY, precision))
            {
                rbBaseTR.Checked = true;
            }
        }

        /// <summary>
        /// True only when MathUtil.FloatEq accepts both the X and the Y coordinate within
        /// precision.
        /// </summary>
        private static bool IsOnThatPoint(IxtadorPoint pt, float X, float Y, float precision)
        {
            if (MathUtil.FloatEq(pt.X, X, precision))
                if (MathUtil.FloatEq(pt.Y, Y, precision))
                    return true;

            return false;
        }

        /// <summary>
        /// The order matters here. The flag is raised first and the limits are set before any value
        /// is loaded. Selection and polarArray are assigned before the base-point and Recalculate
        /// steps that read them. The derived box is then filled, and the flag is lowered last.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver, IxtadorPolarArray polarArray)
        {
            _preventValueChanged = true;
            UpdateLimits(actReceiver);
            Layer = polarArray.BasicShapeList;
            Selection = new IxtadorRectangle();
            ShapeUtil.Boundary(this.Layer, Selection);
            this.polarArray = polarArray;
            centerXTB.Value = polarArray.Center.X;
            centerYTB.Value = polarArray.Center.Y;
            // AngleBetweenItems is in radians per item, so the total in degrees is items times
            // AngleBetweenItems times 180/pi. For example, 4 items at pi/2 give 360.
            totalAngleTB.Value = polarArray.NumberOfItems * polarArray.AngleBetweenItems * 180f / (float) Math.PI;
            // The item count is loaded after the total while the flag is still set, so no handler
            // derives a value until OnLimitItemsValueChanged runs below.
            numberOfItemsTB.Value = polarArray.NumberOfItems;
            checkRotateEachItem.Checked = polarArray.RotateEachItem;
            UpdateBasePointRadioButtons();
            OnLimitItemsValueChanged();
            Recalculate();
            // Cleared last so that later typing runs the cross-update handlers.
            _preventValueChanged = false;
        }

        /// <summary>
        /// Converts the degrees in the box back to radians, so 90 gives pi/2.
        /// </summary>
        public float AngleBetweenItems { get { return angleBetweenTB.Value * (float)Math.PI / 180f; } }
        /// <summary>
        /// The cast drops any fraction in the box value.
        /// </summary>
        public int NumberOfItems { get { return (int)numberOfItemsTB.Value; } }
        public float CenterX { get { return centerXTB.Value; } }
        public float CenterY { get { return centerYTB.Value; } }
        public bool RotateEachItem { get { return checkRotateEachItem.Checked; } }

        /// <summary>
        /// Any result other than OK is reported as Cancel.
        /// </summary>
        public DialogResult ShowFormModal()
        {
            if (this.ShowDialog(this.Owner) == DialogResult.OK)
            {
                return DialogResult.OK;
            }

            return DialogResult.Cancel;
        }

        public void CloseForm()
        {
            Close();
        }

        public CanvasDialogType DialogType
        {
            get
            {
                return CanvasDialogType.PolarArrayEditing;
            }
        }

        /// <summary>
        /// Each read re-evaluates the checked base button, so X and Y come from separate
        /// GetBasePoint calls.
        /// </summary>
        public float BasePointX => GetBasePoint().X;

        public float BasePointY => GetBasePoint().Y;

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The null check matters because InitializeComponent never assigns components.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbBaseBL = new System.Windows.Forms.RadioButton();
            this.rbBaseCC = new System.Windows.Forms.RadioButton();
            this.rbBaseTR = new System.Windows.Forms.RadioButton();
            this.rbBaseTL = new System.Windows.Forms.RadioButton();
            this.rbBaseCR = new System.Windows.Forms.RadioButton();
            this.rbBaseBR = new System.Windows.Forms.RadioButton();
            this.rbBaseTC = new System.Windows.Forms.RadioButton();
            this.rbBaseCL = new System.Windows.Forms.RadioButton();
            this.rbBaseBC = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkRotateEachItem = new System.Windows.Forms.CheckBox();
            this.rbLimitBetween = new System.Windows.Forms.RadioButton();
            this.rbLimitAngle = new System.Windows.Forms.RadioButton();
            this.rbLimitItems = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.numberOfItemsTB = new Ixtador.Forms.NumericTextBox();
            this.radiusTB = new Ixtador.Forms.NumericTextBox();
            this.rotationAngleTB = new Ixtador.Forms.NumericTextBox();
            this.centerXTB = new Ixtador.Forms.NumericTextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.centerYTB = new Ixtador.Forms.NumericTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.angleBetweenTB = new Ixtador.Forms.NumericTextBox();
            this.totalAngleTB = new Ixtador.Forms.NumericTextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.checkRotateEachItem);
            this.groupBox1.Controls.Add(this.rbLimitBetween);
            this.groupBox1.Controls.Add(this.rbLimitAngle);
            this.groupBox1.Controls.Add(this.rbLimitItems);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.numberOfItemsTB);
            this.groupBox1.Controls.Add(this.radiusTB);
            this.groupBox1.Controls.Add(this.rotationAngleTB);
            this.groupBox1.Controls.Add(this.centerXTB);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.centerYTB);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.totalAngleTB);
            this.groupBox1.Controls.Add(this.angleBetweenTB);
            this.groupBox1.Location = new System.Drawing.Point(3, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(389, 277);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Edit parameters";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbBaseBL);
            this.groupBox2.Controls.Add(this.rbBaseBR);
            this.groupBox2.Controls.Add(this.rbBaseCC);
            this.groupBox2.Controls.Add(this.rbBaseTR);
            this.groupBox2.Controls.Add(this.rbBaseTL);
            this.groupBox2.Controls.Add(this.rbBaseCL);
            this.groupBox2.Controls.Add(this.rbBaseTC);
            this.groupBox2.Controls.Add(this.rbBaseBC);
            this.groupBox2.Controls.Add(this.rbBaseCR);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Location = new System.Drawing.Point(236, 73);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(127, 113);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Base point";
            // 
            // rbBaseBL
            // 
            this.rbBaseBL.AutoSize = true;
            this.rbBaseBL.Location = new System.Drawing.Point(24, 87);
            this.rbBaseBL.Name = "rbBaseBL";
            this.rbBaseBL.Size = new System.Drawing.Size(14, 13);
            this.rbBaseBL.TabIndex = 2;
            this.rbBaseBL.UseVisualStyleBackColor = true;
            this.rbBaseBL.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseCC
            // 
            this.rbBaseCC.AutoSize = true;
            this.rbBaseCC.Location = new System.Drawing.Point(55, 56);
            this.rbBaseCC.Name = "rbBaseCC";
            this.rbBaseCC.Size = new System.Drawing.Size(14, 13);
            this.rbBaseCC.TabIndex = 2;
            this.rbBaseCC.UseVisualStyleBackColor = true;
            this.rbBaseCC.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseTR
            // 
            this.rbBaseTR.AutoSize = true;
            this.rbBaseTR.Location = new System.Drawing.Point(86, 25);
            this.rbBaseTR.Name = "rbBaseTR";
            this.rbBaseTR.Size = new System.Drawing.Size(14, 13);
            this.rbBaseTR.TabIndex = 2;
            this.rbBaseTR.UseVisualStyleBackColor = true;
            this.rbBaseTR.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseTL
            // 
            this.rbBaseTL.AutoSize = true;
            this.rbBaseTL.Location = new System.Drawing.Point(24, 25);
            this.rbBaseTL.Name = "rbBaseTL";
            this.rbBaseTL.Size = new System.Drawing.Size(14, 13);
            this.rbBaseTL.TabIndex = 2;
            this.rbBaseTL.UseVisualStyleBackColor = true;
            this.rbBaseTL.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseCR
            // 
            this.rbBaseCR.AutoSize = true;
            this.rbBaseCR.Location = new System.Drawing.Point(86, 56);
            this.rbBaseCR.Name = "rbBaseCR";
            this.rbBaseCR.Size = new System.Drawing.Size(14, 13);
            this.rbBaseCR.TabIndex = 2;
            this.rbBaseCR.UseVisualStyleBackColor = true;
            this.rbBaseCR.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            this.rbBaseCR.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.OnControlAdded);
            // 
            // rbBaseBR
            // 
            this.rbBaseBR.AutoSize = true;
            this.rbBaseBR.Location = new System.Drawing.Point(86, 87);
            this.rbBaseBR.Name = "rbBaseBR";
            this.rbBaseBR.Size = new System.Drawing.Size(14, 13);
            this.rbBaseBR.TabIndex = 2;
            this.rbBaseBR.UseVisualStyleBackColor = true;
            this.rbBaseBR.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseTC
            // 
            this.rbBaseTC.AutoSize = true;
            this.rbBaseTC.Location = new System.Drawing.Point(55, 25);
            this.rbBaseTC.Name = "rbBaseTC";
            this.rbBaseTC.Size = new System.Drawing.Size(14, 13);
            this.rbBaseTC.TabIndex = 2;
            this.rbBaseTC.UseVisualStyleBackColor = true;
            this.rbBaseTC.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseCL
            // 
            this.rbBaseCL.AutoSize = true;
            this.rbBaseCL.Location = new System.Drawing.Point(24, 56);
            this.rbBaseCL.Name = "rbBaseCL";
            this.rbBaseCL.Size = new System.Drawing.Size(14, 13);
            this.rbBaseCL.TabIndex = 2;
            this.rbBaseCL.UseVisualStyleBackColor = true;
            this.rbBaseCL.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbBaseBC
            // 
            this.rbBaseBC.AutoSize = true;
            this.rbBaseBC.Location = new System.Drawing.Point(55, 87);
            this.rbBaseBC.Name = "rbBaseBC";
            this.rbBaseBC.Size = new System.Drawing.Size(14, 13);
            this.rbBaseBC.TabIndex = 2;
            this.rbBaseBC.UseVisualStyleBackColor = true;
            this.rbBaseBC.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(29, 25);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(65, 69);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            // 
            // checkRotateEachItem
            // 
            this.checkRotateEachItem.AutoSize = true;
            this.checkRotateEachItem.Checked = true;
            this.checkRotateEachItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkRotateEachItem.Location = new System.Drawing.Point(15, 245);
            this.checkRotateEachItem.Name = "checkRotateEachItem";
            this.checkRotateEachItem.Size = new System.Drawing.Size(86, 17);
            this.checkRotateEachItem.TabIndex = 3;
            this.checkRotateEachItem.Text = "Rotate&&join";
            this.checkRotateEachItem.UseVisualStyleBackColor = true;
            // 
            // rbLimitBetween
            // 
            this.rbLimitBetween.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbLimitBetween.Image = Properties.Resources.Unlock;
            this.rbLimitBetween.Location = new System.Drawing.Point(197, 78);
            this.rbLimitBetween.Name = "rbLimitBetween";
            this.rbLimitBetween.Size = new System.Drawing.Size(18, 20);
            this.rbLimitBetween.TabIndex = 2;
            this.rbLimitBetween.UseVisualStyleBackColor = true;
            this.rbLimitBetween.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbLimitAngle
            // 
            this.rbLimitAngle.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbLimitAngle.Checked = true;
            this.rbLimitAngle.Image = Properties.Resources.Lock;
            this.rbLimitAngle.Location = new System.Drawing.Point(197, 105);
            this.rbLimitAngle.Name = "rbLimitAngle";
            this.rbLimitAngle.Size = new System.Drawing.Size(18, 20);
            this.rbLimitAngle.TabIndex = 2;
            this.rbLimitAngle.TabStop = true;
            this.rbLimitAngle.UseVisualStyleBackColor = true;
            this.rbLimitAngle.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // rbLimitItems
            // 
            this.rbLimitItems.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbLimitItems.Image = Properties.Resources.Unlock;
            this.rbLimitItems.Location = new System.Drawing.Point(197, 131);
            this.rbLimitItems.Name = "rbLimitItems";
            this.rbLimitItems.Size = new System.Drawing.Size(18, 20);
            this.rbLimitItems.TabIndex = 2;
            this.rbLimitItems.UseVisualStyleBackColor = true;
            this.rbLimitItems.CheckedChanged += new System.EventHandler(this.OnRbSelected);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(93, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Ca";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(213, 39);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "Cb";
            // 
            // numberOfItemsTB
            // 
            this.numberOfItemsTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numberOfItemsTB.AllowIntegersOnly = true;
            this.numberOfItemsTB.Location = new System.Drawing.Point(116, 78);
            this.numberOfItemsTB.Maximum = 1000F;
            this.numberOfItemsTB.Minimum = 1F;
            this.numberOfItemsTB.Name = "numberOfItemsTB";
            this.numberOfItemsTB.TextFormat = "N0";
            this.numberOfItemsTB.Size = new System.Drawing.Size(60, 20);
            this.numberOfItemsTB.TabIndex = 0;
            this.numberOfItemsTB.Value = 4F;
            this.numberOfItemsTB.TextChanged += new System.EventHandler(this.OnNumberOfItemsChanged);
            // 
            // radiusTB
            // 
            this.radiusTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.radiusTB.Enabled = false;
            this.radiusTB.AllowIntegersOnly = false;
            this.radiusTB.Location = new System.Drawing.Point(116, 203);
            this.radiusTB.Maximum = 3.402823E+38F;
            this.radiusTB.Minimum = -3.402823E+38F;
            this.radiusTB.Name = "radiusTB";
            this.radiusTB.TextFormat = "N8";
            this.radiusTB.Size = new System.Drawing.Size(60, 20);
            this.radiusTB.TabIndex = 0;
            this.radiusTB.Value = 0F;
            // 
            // rotationAngleTB
            // 
            this.rotationAngleTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rotationAngleTB.Enabled = false;
            this.rotationAngleTB.AllowIntegersOnly = false;
            this.rotationAngleTB.Location = new System.Drawing.Point(116, 173);
            this.rotationAngleTB.Maximum = 3.402823E+38F;
            this.rotationAngleTB.Minimum = -3.402823E+38F;
            this.rotationAngleTB.Name = "rotationAngleTB";
            this.rotationAngleTB.TextFormat = "N8";
            this.rotationAngleTB.Size = new System.Drawing.Size(60, 20);
            this.rotationAngleTB.TabIndex = 0;
            this.rotationAngleTB.Value = 0F;
            // 
            // centerXTB
            // 
            this.centerXTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.centerXTB.AllowIntegersOnly = false;
            this.centerXTB.Location = new System.Drawing.Point(116, 36);
            this.centerXTB.Maximum = 3.402823E+38F;
            this.centerXTB.Minimum = -3.402823E+38F;
            this.centerXTB.Name = "centerXTB";
            this.centerXTB.TextFormat = "N8";
            this.centerXTB.Size = new System.Drawing.Size(60, 20);
            this.centerXTB.TabIndex = 0;
            this.centerXTB.Value = 0F;
            this.centerXTB.TextChanged += new System.EventHandler(this.OnCenterChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(12, 133);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(87, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "Angle in° btw Ci-1";
            // 
            // centerYTB
            // 
            this.centerYTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.centerYTB.AllowIntegersOnly = false;
            this.centerYTB.Location = new System.Drawing.Point(236, 37);
            this.centerYTB.Maximum = 3.402823E+38F;
            this.centerYTB.Minimum = -3.402823E+38F;
            this.centerYTB.Name = "centerYTB";
            this.centerYTB.TextFormat = "N8";
            this.centerYTB.Size = new System.Drawing.Size(60, 20);
            this.centerYTB.TabIndex = 0;
            this.centerYTB.Value = 0F;
            this.centerYTB.TextChanged += new System.EventHandler(this.OnCenterChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(12, 107);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(103, 13);
            this.label13.TabIndex = 1;
            this.label13.Text = "Angle in° del formula";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 81);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(86, 13);
            this.label14.TabIndex = 1;
            this.label14.Text = "Rotazione in°, B1";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 203);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(43, 13);
            this.label15.TabIndex = 1;
            this.label15.Text = "Coord x";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(12, 173);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(75, 13);
            this.label16.TabIndex = 1;
            this.label16.Text = "Coord y, BA, BB";
            // 
            // angleBetweenTB
            // 
            this.angleBetweenTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.angleBetweenTB.Enabled = false;
            this.angleBetweenTB.AllowIntegersOnly = false;
            this.angleBetweenTB.Location = new System.Drawing.Point(116, 105);
            this.angleBetweenTB.Maximum = 360F;
            this.angleBetweenTB.Minimum = -360F;
            this.angleBetweenTB.Name = "angleBetweenTB";
            this.angleBetweenTB.TextFormat = "N8";
            this.angleBetweenTB.Size = new System.Drawing.Size(60, 20);
            this.angleBetweenTB.TabIndex = 0;
            this.angleBetweenTB.Value = 90F;
            this.angleBetweenTB.TextChanged += new System.EventHandler(this.OnAngleBetweenChanged);
            // 
            // totalAngleTB
            // 
            this.totalAngleTB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.totalAngleTB.AllowIntegersOnly = false;
            this.totalAngleTB.Location = new System.Drawing.Point(116, 131);
            this.totalAngleTB.Maximum = 360F;
            this.totalAngleTB.Minimum = -360F;
            this.totalAngleTB.Name = "totalAngleTB";
            this.totalAngleTB.TextFormat = "N8";
            this.totalAngleTB.Size = new System.Drawing.Size(60, 20);
            this.totalAngleTB.TabIndex = 0;
            this.totalAngleTB.Value = 360F;
            this.totalAngleTB.TextChanged += new System.EventHandler(this.OnTotalAngleChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(317, 295);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(237, 295);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.OnOkButtonClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Rotation, B0";
            // 
            // PolarArrayEditingDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(396, 324);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PolarArrayEditingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Polar";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
