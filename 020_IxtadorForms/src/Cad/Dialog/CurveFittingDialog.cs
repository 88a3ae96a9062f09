/*
 * Lets the user tune the error tolerance of a curve fit and shows the original and approximated
 * point counts. Initialize stores the starting error as the base, writes it into the text box and
 * sizes the slider step from it. Each slider move adds its change to the typed error and raises
 * ErrorValueChanged, so the caller can refit and report back through UpdateResults. Reset returns
 * to the base, and a double-click rebases the step on the typed value. The handlers call their
 * events directly, so callers subscribe to ErrorValueChanged, PressedOk, PressedCancel and
 * ShowORHide before the user can act.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public partial class CurveFittingDialog : Form, ICurveFittingDialog, ICanvasDialog
    {
        #region Variables

        /// <summary>
        /// Base error given to Initialize; the reset button restores it.
        /// </summary>
        private float _errorValue;

        /// <summary>
        /// Slider offset (Value * _step) at the previous scroll, so each scroll adds only the
        /// change since then.
        /// </summary>
        private float _lastErrorValue;

        /// <summary>
        /// Current error, exposed as CurrentError and moved by the slider.
        /// </summary>
        private float _internalError;

        private bool _deleteInitialShape;

        /// <summary>
        /// Error change per slider tick; the slider spans -100 to 100 ticks, so the reach is 100
        /// steps either way.
        /// </summary>
        private float _step = 1.0f;

        private EventHandler _errorValueChanged;

        private EventHandler _showOrHide;

        private EventHandler _pressedOk;

        private EventHandler _pressedCancel;

        #endregion

        #region Propiedades

        public float CurrentError
        {
            get { return _internalError; }
            set { _internalError = value; }
        }
        public bool DeleteInitialShape
        {
            get { return _deleteInitialShape; }
            set { _deleteInitialShape = value; }
        }
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.CurveFitting; }
        }
        
        #endregion

        #region Eventos

        public event EventHandler ErrorValueChanged
        {
            add
            {
                _errorValueChanged += value;
            }
            remove
            {
                _errorValueChanged -= value;
            }
        }
        public event EventHandler ShowORHide
        {
            add
            {
                _showOrHide += value;
            }
            remove
            {
                _showOrHide -= value;
            }
        }
        public event EventHandler PressedOk
        {
            add
            {
                _pressedOk += value;
            }
            remove
            {
                _pressedOk -= value;
            }
        }
        public event EventHandler PressedCancel
        {
            add
            {
                _pressedCancel += value;
            }
            remove
            {
                _pressedCancel -= value;
            }
        }
        #endregion

        #region Constructors

        public CurveFittingDialog()
        {
            InitializeComponent();

            
        }
        

        #endregion

        #region Métodos privados

        /// <summary>
        /// Sizes the step to the magnitude of value; zero or negative leaves _step as it is. Above
        /// 1, the step is (digits before the point - 1) * 10: 250 gives 20, 12.5 gives 10, and 5
        /// gives 0 and so 0.1.
        /// </summary>
        private void SetStep(float value)
        {
            if (value > 0.0f)
            {
                string str = value.ToString(CultureInfo.InvariantCulture);

                int commaIndex = str.IndexOf('.');
                int commaCount = 0;

                if (value > 1.0f)
                {
                    string wholeNum;

                    if (commaIndex != -1)
                    {
                        wholeNum = str.Substring(0, commaIndex);
                    }
                    else
                    {
                        wholeNum = str;
                    }

                    commaCount = wholeNum.Length;

                    _step = (commaCount - 1) * 10;

                    if (_step == 0.0f)
                    {
                        _step = 0.1f;
                    }
                }
                else //value <= 1.0f
                {
                    // Counts leading zero decimals, multiplying aux by 10 once per digit read,
                    // including the first non-zero digit. For 0.01, "01" gives aux = 100 and a
                    // step of 1 / 1000 = 0.001; for 0.5, aux = 10 and the step is 0.01.
                    string decimalNums =
                        str.Substring(commaIndex + 1, str.Length - commaIndex - 1);

                    bool go = true;

                    int l = 0;
                    float aux = 1.0f;

                    while (go)
                    {
                        if (double.Parse(decimalNums.Substring(l, 1), CultureInfo.InvariantCulture) != 0d)
                        {
                            go = false;
                        }
                        else
                        {
                            l++;
                        }

                        aux *= 10;
                    }

                    _step = 1.0f / ((aux) * 10);

                }
            }
        }

        /// <summary>
        /// Commits only when the text box holds a valid value; otherwise DialogResult None keeps
        /// the dialog open.
        /// </summary>
        private void _okPressedHandler(object sender, EventArgs e)
        {
            if (_errorValueTextBox.ValueIsValid)
            {
                if (_deleteInitialCheckBox.Checked)
                {
                    _deleteInitialShape = true;
                }
                else
                {
                    _deleteInitialShape = false;
                }

                this.DialogResult = DialogResult.OK;

                _pressedOk(this, EventArgs.Empty);
            }
            else
            {
                this.DialogResult = DialogResult.None;
            }
        }
        private void _cancelPressedHandler(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            _pressedCancel(this, EventArgs.Empty);
        }
        private void IndividualErrorChanged(object sender, EventArgs e)
        {
            // Parses with InvariantCulture, as the dialog writes the box. Text that does not parse
            // (empty, a decimal comma) keeps the last error, and the slider moves on from it.
            double typedError;
            if (double.TryParse(_errorValueTextBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out typedError))
            {
                _internalError = (float)typedError;
            }

            // With a step of 0.001 and a base of 0.01, moving the slider from 0 to 3 adds 0.003
            // and gives 0.013; moving back to 2 adds -0.001 and gives 0.012.
            float trackBarValue =
                _errorValueTrackBar.Value * _step;

            float difference =
                trackBarValue - _lastErrorValue;

            _internalError += difference;

            // A negative result is not written out. The next scroll parses the box again and so
            // starts from the last non-negative value.
            if (_internalError >= 0.0f)
            {
                _errorValueTextBox.Text =
                    _internalError.ToString(CultureInfo.InvariantCulture);
            }

            _lastErrorValue = trackBarValue;

            // Only an error above 1e-05 asks the caller to refit.
            if (_internalError > 1e-05)
            {
                _errorValueChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The slider and _lastErrorValue both go to zero, so the next scroll measures its change
        /// from the restored base. The step is recomputed after the event is raised.
        /// </summary>
        private void _resetButton_Click(object sender, EventArgs e)
        {
            _errorValueTextBox.Text = _errorValue.ToString(CultureInfo.InvariantCulture);
            CurrentError = _errorValue;

            _errorValueTrackBar.Value = 0;
            _lastErrorValue = 0.0f;

            _errorValueChanged(this, EventArgs.Empty);

            SetStep(CurrentError);
        }
        /// <summary>
        /// Mirrors the checkbox into DeleteInitialShape before raising ShowORHide, so handlers read
        /// the new state.
        /// </summary>
        private void _deleteCheckedChanged(object sender, EventArgs e)
        {
            if (_deleteInitialCheckBox.Checked)
            {
                _deleteInitialShape = true;
            }
            else
            {
                _deleteInitialShape = false;
            }

            _showOrHide(this, EventArgs.Empty);
        }
        /// <summary>
        /// A double-click commits the typed value as the new base and rescales the slider step to
        /// its magnitude. Text that does not parse commits nothing.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            double typedError;
            if (double.TryParse(_errorValueTextBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out typedError))
            {
                CurrentError = (float)typedError;
                SetStep(CurrentError);
            }
        }
        /// <summary>
        /// Sets the text box range to 0 through int.MaxValue.
        /// </summary>
        private void SetCommunication(IActionReceiver actReceiver)
        {
            _errorValueTextBox.Minimum = 0;
            _errorValueTextBox.Maximum = 
                int.MaxValue;
        }

        #endregion

        #region Métodos públicos
        /// <summary>
        /// Call before showing the form. The base error is stored before SetStep so the step
        /// matches it, and the two point counts are written as plain integers.
        /// </summary>
        public void Initialize(
            System.Collections.Generic.IList<IxtadorShape> selectedShapes,
            float errorValue,
            int initialNumberOfPoints,
            int approximatedNumberOfPoints,
            IActionReceiver actReceiver)
        {
            SetCommunication(actReceiver);

            this._errorValue = errorValue;

            CurrentError = errorValue;

            _errorValueTextBox.Text =
                    errorValue.ToString(CultureInfo.InvariantCulture);

            _originalPointsNumber.Text =
                initialNumberOfPoints.ToString(CultureInfo.InvariantCulture);

            _approximatedPointsNumber.Text =
                approximatedNumberOfPoints.ToString(CultureInfo.InvariantCulture);

            SetStep(this._errorValue);
        }

        /// <summary>
        /// Called after a refit to show the new approximated point count; the original count is
        /// left unchanged.
        /// </summary>
        public void UpdateResults(int approximatedNoOfPoints)
        {
            _approximatedPointsNumber.Text =
                   approximatedNoOfPoints.ToString(CultureInfo.InvariantCulture);
        }

        public void HideForm()
        {
            base.Hide();
        }

        #endregion

    }
}
