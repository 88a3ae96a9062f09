using System;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    public partial class BezierPathSmoothnessDialog : Form, IBezierPathSmoothnessDialog, ICanvasDialog
    {
        #region Propiedades

        /// <summary>
        /// Smoothing tolerance that the last preview or confirmation used. It only changes when the
        /// text box holds a number.
        /// </summary>
        public float Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.BezierPathFreehandSmoothness; }
        }

        #endregion

        #region Variables

        private float _tolerance;
        private IActionReceiver _actReceiver;
        private EventHandler _previewRequestedHandler;
        private EventHandler _valueEntered;
        private EventHandler _terminated;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de defecto.
        /// </summary>
        public BezierPathSmoothnessDialog()
        {
            InitializeComponent();
            // The default must be written to the text box as well as the field. Otherwise the text
            // box keeps the designer value of 0.0001 while Tolerance reports 0.1.
            _tolerance = 0.1f;
            
            _tolLength.Value = _tolerance;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Evento que se dispara cuando se ha modificado el valor de la tolerancia
        /// a la que se ha simplificado la curva de bezier.
        /// </summary>
        public event EventHandler PreviewRequested
        {
            add
            {
                _previewRequestedHandler += value;
            }
            remove
            {
                _previewRequestedHandler -= value;
            }
        }
        /// <summary>
        /// Evento que se dispara cuando el usuario pulsa Enter en el cuadro de texto
        /// para introducir manualmente el valor de la tolerancia de la curva
        /// </summary>
        public event EventHandler ValueEntered
        {
            add
            {
                _valueEntered += value;
            }
            remove
            {
                _valueEntered -= value;
            }
        }
        public event EventHandler Terminated
        {
            add
            {
                _terminated += value;
            }
            remove
            {
                _terminated -= value;
            }
        }
        /// <summary>
        /// Subscribing throws NotSupportedException, so callers must not attach to this event on
        /// this dialog. Unsubscribing does nothing.
        /// </summary>
        public event EventHandler DialogClosed
        {
            add
            {
                throw new NotSupportedException();
            }
            remove
            {
            }
        }
        #endregion

        #region Métodos privados

        /// <summary>
        /// This runs after the text box's change delay. The stored tolerance updates and a preview
        /// is raised only when the text parses as a number, so invalid input leaves the last good
        /// value in place.
        /// </summary>
        private void _tolLengthValueChanged(object sender, EventArgs e)
        {
            if (_tolLength.ValueIsValid)
            {
                _tolerance = _tolLength.Value;
                // The preview event is optional, so a dialog with no subscriber still accepts
                // edits.
                _previewRequestedHandler?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// This handles both the accept button and Enter through AcceptButton. Unlike the preview
        /// path, _valueEntered is invoked without a null check, so a handler must be attached
        /// before the user can confirm.
        /// </summary>
        private void key_entered(object sender, EventArgs e)
        {
            if (_tolLength.ValueIsValid)
            {
                _tolerance = _tolLength.Value;
                _valueEntered(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Cancel raises Terminated without reading the text box. _terminated must have a
        /// subscriber.
        /// </summary>
        private void _termination(object sender, EventArgs e)
        {
            _terminated(this, EventArgs.Empty);
        }

        #endregion

        #region Métodos públicos

        public void Initialize(IActionReceiver actReceiver)
        {
            _actReceiver = actReceiver;
        }
        /// <summary>
        /// Requires Initialize to have been called first. _actReceiver is only set there.
        /// </summary>
        public void ShowForm()
        {
            _actReceiver.ShowDialog(this);
        }

        public void CloseForm()
        {
            base.Close();
        }
        public void HideForm()
        {
            base.Hide();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
