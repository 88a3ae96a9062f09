using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Asks for the number of sides of a symmetric polygon and whether it is inscribed in the
    /// circle drawn or circumscribed about it.
    /// </summary>
    public class SymmetricPolylineInserting : Form, ISymmetricPolygonInserting, ICanvasDialog
    {
        private readonly NumericTextBox sidesTextBox = new NumericTextBox();
        private readonly CheckBox inscribeCheckBox = new CheckBox();

        public SymmetricPolylineInserting()
        {
            inscribeCheckBox.Text = "Inscribed";
            inscribeCheckBox.Checked = true;
            DialogForms.Layout(this, "Symmetric Polygon", new Control[] { sidesTextBox, inscribeCheckBox }, new[] { "Number of Sides:", "" });
            sidesTextBox.NegativeNotAllowed = true;
        }

        public int NumberOfSides
        {
            get { return (int)sidesTextBox.Value; }
        }

        public bool IsInscribePolygon
        {
            get { return inscribeCheckBox.Checked; }
        }

        public DialogResult ShowFormModal()
        {
            return DialogForms.ShowModal(this, sidesTextBox);
        }

        public void CloseForm()
        {
            this.Close();
        }

        public void Initialize(IActionReceiver actReceiver, int numberOfSides)
        {
            // The same limits as the symmetric polyline dialog.
            sidesTextBox.Minimum = 3f;
            sidesTextBox.Maximum = 100f;
            sidesTextBox.Value = numberOfSides;
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.SymmetricPolylineInserting; }
        }
    }
}
