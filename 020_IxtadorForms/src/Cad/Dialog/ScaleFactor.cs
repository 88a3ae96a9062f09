using System;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Asks for the scale factors in X and Y (in percent) and the reference position the shapes
    /// are scaled about.
    /// </summary>
    public class ScaleFactor : Form, IScaleFactorDialog, ICanvasDialog
    {
        private readonly NumericTextBox scaleXTextBox = new NumericTextBox();
        private readonly NumericTextBox scaleYTextBox = new NumericTextBox();
        private readonly ComboBox referenceComboBox = new ComboBox();
        private bool maintainAspectRatio;

        public event EventHandler ScaleFactorChanged;
        public event EventHandler ReferanceLocationChanged;

        public ScaleFactor()
        {
            referenceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            referenceComboBox.Items.AddRange(Array.ConvertAll((ReferencePositionStyle[])Enum.GetValues(typeof(ReferencePositionStyle)), style => (object)style));
            DialogForms.Layout(this, "Scale", new Control[] { scaleXTextBox, scaleYTextBox, referenceComboBox }, new[] { "Scale X (%):", "Scale Y (%):", "Reference:" });
            scaleXTextBox.Value = 100f;
            scaleYTextBox.Value = 100f;
            referenceComboBox.SelectedItem = ReferencePositionStyle.LowerLeft;
            scaleXTextBox.TextChanged += OnScaleXChanged;
            scaleYTextBox.TextChanged += (sender, e) => OnScaleFactorChanged();
            referenceComboBox.SelectedIndexChanged += (sender, e) => ReferanceLocationChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnScaleXChanged(object sender, EventArgs e)
        {
            // With the aspect ratio kept, Y follows X.
            if (maintainAspectRatio && scaleXTextBox.ValueIsValid)
            {
                scaleYTextBox.Value = scaleXTextBox.Value;
            }
            OnScaleFactorChanged();
        }

        private void OnScaleFactorChanged()
        {
            ScaleFactorChanged?.Invoke(this, EventArgs.Empty);
        }

        public float ScaleX
        {
            get { return scaleXTextBox.Value / 100f; }
        }

        public float ScaleY
        {
            get { return scaleYTextBox.Value / 100f; }
        }

        public bool ShowReferanceLocation
        {
            set { referenceComboBox.Enabled = value; }
        }

        public ReferencePositionStyle ReferencePositionPositionType
        {
            get { return (ReferencePositionStyle)referenceComboBox.SelectedItem; }
            set { referenceComboBox.SelectedItem = value; }
        }

        public float BoundingBoxStartLocationX { get; set; }

        public float BoundingBoxStartLocationY { get; set; }

        public DialogResult ShowFormModal()
        {
            return DialogForms.ShowModal(this, scaleXTextBox, scaleYTextBox);
        }

        public void CloseForm()
        {
            this.Close();
        }

        public void Initialize(IActionReceiver actReceiver, float width, float height, bool alwaysMaintainAspectRatio)
        {
            maintainAspectRatio = alwaysMaintainAspectRatio;
            scaleYTextBox.Enabled = !alwaysMaintainAspectRatio;
            scaleXTextBox.NegativeNotAllowed = true;
            scaleYTextBox.NegativeNotAllowed = true;
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.ScaleFactor; }
        }
    }
}
