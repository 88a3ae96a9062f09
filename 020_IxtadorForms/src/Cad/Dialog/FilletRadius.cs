using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// Asks for the fillet radius.
    /// </summary>
    public class FilletRadius : Form, IFilletRadiusDialog, ICanvasDialog
    {
        private readonly NumericTextBox radiusTextBox = new NumericTextBox();

        public FilletRadius()
        {
            DialogForms.Layout(this, "Fillet", new Control[] { radiusTextBox }, new[] { "Radius:" });
            radiusTextBox.NegativeNotAllowed = true;
        }

        float IFilletRadiusDialog.FilletRadius
        {
            get { return radiusTextBox.Value; }
            set { radiusTextBox.Value = value; }
        }

        public DialogResult ShowFormModal()
        {
            return DialogForms.ShowModal(this, radiusTextBox);
        }

        public void CloseForm()
        {
            this.Close();
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            radiusTextBox.Minimum = 0f;
            radiusTextBox.Maximum = actReceiver.Environment.OnscreenValueBoxesMaxValue;
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.FilletRadius; }
        }
    }
}
