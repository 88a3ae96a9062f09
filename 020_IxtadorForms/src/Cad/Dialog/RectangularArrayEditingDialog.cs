/*
 * Runs a modal form for editing a rectangular array's angle, column and row counts and offsets.
 * Initialize must run before the form is shown: it sets each box's range from the receiver's
 * clipping rectangle width and loads the array's values. After OK, the getters read the boxes
 * back. The angle is shown in degrees and returned in radians.
 */
using System;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog;

public partial class RectangularArrayEditingDialog : Form, IRectangularArrayEditingDialog, ICanvasDialog
{
    public RectangularArrayEditingDialog()
    {
        InitializeComponent();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // Returning DialogResult.None when any of the five boxes fails validation keeps the dialog
        // open for correction.
        if (NumericTextBox.ValidateTextBoxes(new NumericTextBox[]{angleTextBox, rowCountTextBox, columnCountTextBox, numericTextBox4, yOffsetTextBox}))
        {
            DialogResult = DialogResult.OK;
        }
        else
        {
            DialogResult = DialogResult.None;
        }
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        OKButton.DialogResult = DialogResult.Cancel;
        DialogResult = DialogResult.Cancel;
    }

    private void InitMinMaxValues(IActionReceiver actReceiver)
    {
        angleTextBox.Minimum = -360.0f;
        angleTextBox.Maximum = 360.0f;

        numericTextBox4.Minimum = 1.0f;
        numericTextBox4.Maximum = 500.0f;

        rowCountTextBox.Minimum = 1.0f;
        rowCountTextBox.Maximum = 500.0f;

        // Both offset ranges come from the clipping rectangle width; a width of 200 gives -0.02 to
        // 200.
        yOffsetTextBox.Minimum = -(actReceiver.ClippingRectangleRight - actReceiver.ClippingRectangleLeft) / 10000.0f;
        yOffsetTextBox.Maximum = (actReceiver.ClippingRectangleRight - actReceiver.ClippingRectangleLeft);

        columnCountTextBox.Minimum = -(actReceiver.ClippingRectangleRight - actReceiver.ClippingRectangleLeft) / 10000.0f;
        columnCountTextBox.Maximum = (actReceiver.ClippingRectangleRight - actReceiver.ClippingRectangleLeft);
    }

    public void Initialize(IxtadorRectangularArray array, IActionReceiver actReceiver)
    {
        // Only array is checked here; actReceiver is dereferenced at once in InitMinMaxValues.
        if (array == null) throw new ArgumentNullException("array");

        InitMinMaxValues(actReceiver);

        // Radians to degrees, so an ArrayAngle of π/2 shows as 90.
        this.angleTextBox.Value = ((((array.ArrayAngle) * 180.0f) / ((float)System.Math.PI)));
        // rowCountTextBox holds ColumnCount, columnCountTextBox holds ColumnOffset,
        // numericTextBox4 holds RowCount and yOffsetTextBox holds RowOffset; the getters below
        // read these same boxes.
        this.rowCountTextBox.Value = array.ColumnCount;
        this.columnCountTextBox.Value = array.ColumnOffset;
        this.numericTextBox4.Value = array.RowCount;
        this.yOffsetTextBox.Value = array.RowOffset;
    }

    public float ArrayAngle
    {
        get
        {
            return (angleTextBox.Value * ((float)System.Math.PI) / 180.0f);
        }
    }

    public float ColumnOffset
    {
        get
        {
            return (columnCountTextBox.Value);
        }
    }

    public float RowOffset
    {
        get
        {
            return (yOffsetTextBox.Value);
        }
    }

    public int ColumnCount
    {
        get
        {
            // The cast truncates fractional input, so 3.7 yields 3.
            return (int)(rowCountTextBox.Value);
        }
    }

    public int RowCount
    {
        get
        {
            return (int)(numericTextBox4.Value);
        }
    }

    public CanvasDialogType DialogType
    {
        get
        {
            return CanvasDialogType.RectangularArrayEditing;
        }
    }

    public DialogResult ShowFormModal()
    {
        // Any result other than OK, including closing by other means, is reported as Cancel.
        return this.ShowDialog(this.Owner) == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
    }

    public void CloseForm()
    {
        this.Close();
    }

    public RectangularArrayScanningDirection RectangularArrayScanningDirection
    {
        get
        {
            // Both scanning directions are fixed and not taken from any input.
            return RectangularArrayScanningDirection.RowWiseBottomToTop;
        }
    }

    public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection
    {
        get
        {
            return RectangularArrayCellScanningDirection.Forward;
        }
    }
}
