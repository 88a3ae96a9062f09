using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Ixtador.Forms.Cad;
using Ixtador.Forms;

namespace Ixtador.Forms
{
    /// <summary>
    /// UI type editor to provide customized editor for the CanvasEnvironmentVariables object through the Properties editor
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.InheritanceDemand, Name = "FullTrust")]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
    internal sealed class CanvasEnvironmentVariableEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CanvasEnvironmentVariableEditor()
            : base()
        {

        }

        /// <summary>
        /// Returns the editor style for this UITypeEditor - we will use the Modal style that allows editing
        /// of the Object's value using a dialog box display
        /// </summary>
        /// <param name="context">Provides the type information at runtime - essential information for this method</param>
        /// <returns>UITypeEditorEditStyle</returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the Properties window show an ellipsis button. Clicking it calls
            // EditValue, which opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// This override returns the edited value: when the dialog is confirmed, the updated
        /// CanvasEnvironmentVariables object from the dialog is placed back into the property value,
        /// otherwise the variables held by the dialog are returned.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            CanvasEnvironmentVariableEditorForm form = new CanvasEnvironmentVariableEditorForm();
            // The value must be a CanvasEnvironmentVariables or null. Any other type throws
            // InvalidCastException before the dialog opens.
            form.Variables = (CanvasEnvironmentVariables)value;

            // Only an OK result takes the dialog's updated variables. Cancel or close returns its
            // Variables property, which starts as the value passed in.
            if (form.ShowDialog() == DialogResult.OK)
            {
                form.Dispose();
                return form.UpdatedVariables;

            }
            form.Dispose();
            return form.Variables;
        }

        // Determine whether the editor supports painting the value of the property.
        public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Returning true makes the Properties window call PaintValue for the small preview box
            // beside the value.
            return true;
        }

        // Paints a short label for the environment variables
        // in the value box of the Properties window row
        public sealed override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
        {
            // These pens are used only for their Brush properties, one for the background fill and
            // one for the label text.
            Pen outlinePen = new Pen(CanvasColors.DarkBlue());
            Pen textPen = new Pen(CanvasColors.TextColor());

            // Fill the bounds of the paint rectangle
            e.Graphics.FillRectangle(outlinePen.Brush, e.Bounds);

            Font font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Bold);
            StringFormat format = new StringFormat();

            // The label is fixed text and does not reflect the current variables. It is drawn
            // inside e.Bounds.
            e.Graphics.DrawString("Custom", font, textPen.Brush, e.Bounds, format);

            outlinePen.Dispose();
            textPen.Dispose();
            font.Dispose();
            format.Dispose();
        }
    }
}
