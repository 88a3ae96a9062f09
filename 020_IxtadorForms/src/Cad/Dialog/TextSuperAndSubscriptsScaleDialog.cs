/*
 * Collects four percentages for superscript and subscript text: two scale factors and two offsets,
 * each limited to 25 to 200 in its edit box. The caller may preset them through the four-argument
 * constructor and read them back through the properties after the dialog closes. Text changes in
 * either scale box copy both scale values into the properties once both boxes validate. The
 * offsets reach the properties only when OK validates all four boxes. OnLoad takes a copy of the
 * scale factors so Cancel can put them back.
 */
using System;
using System.Windows.Forms;
using Ixtador.Forms.Cad.Dialog;

namespace Ixtador.Forms.Cad.Dialog;

/// <summary>
/// Dialog used to obtain scale factors and offsets for superscripts and subscripts in wide text.
/// </summary>
public partial class TextSuperAndSubscriptsScaleDialog : Form
{
    #region Members
    float superscriptScaleFactor;
    float subscriptScaleFactor;
    float superscriptOffset;
    float subscriptOffset;
    /// <summary>
    /// Scale factors as they stood at load; Cancel restores them because the scale properties can
    /// change while the user edits.
    /// </summary>
    float shownSuperscriptScaleFactor;
    float shownSubscriptScaleFactor;
    #endregion

    #region Construction
    /// <summary>
    /// Constructor.
    /// </summary>
    public TextSuperAndSubscriptsScaleDialog()
    {
        InitializeComponent();
        SetScaleFactorsMinMax();
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public TextSuperAndSubscriptsScaleDialog(float superScale, float superOffset, float subscriptScale, float subOffset)
    {
        InitializeComponent();
        SetScaleFactorsMinMax();
        editSuperscriptScaleFactor.Value = superScale;
        editSubscriptScaleFactor.Value = subscriptScale;
        editSuperscriptOffset.Value = superOffset;
        editSubscriptOffset.Value = subOffset;
        // The properties are assigned directly too, so they keep the passed values if the user
        // cancels, because offsets are copied from the boxes only on OK.
        this.SuperscriptScaleFactor = superScale;
        this.SuperscriptOffset = superOffset;
        this.SubscriptScaleFactor = subscriptScale;
        this.SubscriptOffset = subOffset;

    }
    #endregion

    #region Properties
    /// <summary>
    /// Get/set scale factor for the superscripts, as a percentage.
    /// </summary>
    public float SuperscriptScaleFactor
    {
        get { return superscriptScaleFactor; }
        set { superscriptScaleFactor = value; }
    }
    /// <summary>
    /// Get/set scale factor for the subscripts, as a percentage.
    /// </summary>
    public float SubscriptScaleFactor
    {
        get { return subscriptScaleFactor; }
        set { subscriptScaleFactor = value; }
    }
    /// <summary>
    /// Get/set offset for the superscripts, as a percentage of text height.
    /// </summary>
    public float SuperscriptOffset
    {
        get { return superscriptOffset; }
        set { superscriptOffset = value; }
    }
    /// <summary>
    /// Get/set offset for the subscripts, as a percentage of text height.
    /// </summary>
    public float SubscriptOffset
    {
        get { return subscriptOffset; }
        set { subscriptOffset = value; }
    }
    #endregion

    #region Private Methods
    private void OnDimStyleInfo_FieldTextKeyPress(object sender, System.EventArgs e)
    {
        // Both scale boxes must pass before either value is copied, so an unfinished entry in one
        // box leaves both properties unchanged.
        if (NumericTextBox.ValidateTextBoxes(editSubscriptScaleFactor, editSuperscriptScaleFactor))
        {
            this.SuperscriptScaleFactor = editSuperscriptScaleFactor.Value;
            this.SubscriptScaleFactor = editSubscriptScaleFactor.Value;
        }
    }
    private void OnDimStyleInfo_FieldTextChanged(object sender, System.EventArgs e)
    {
        if (NumericTextBox.ValidateTextBoxes(editSubscriptScaleFactor, editSuperscriptScaleFactor))
        {
            this.SuperscriptScaleFactor = editSuperscriptScaleFactor.Value;
            this.SubscriptScaleFactor = editSubscriptScaleFactor.Value;
        }
    } // end OnDimStyleInfo_FieldTextChanged()

    /// <summary>
    /// Restates the designer's 25 to 200 limits for all four boxes, and the constructors run it
    /// before assigning any value.
    /// </summary>
    private void SetScaleFactorsMinMax()
    {
        // superscript scale factor
        editSuperscriptScaleFactor.Minimum = 25f;
        editSuperscriptScaleFactor.Maximum = 200f;
        // superscript scale offset
        editSuperscriptOffset.Minimum = 25f;
        editSuperscriptOffset.Maximum = 200f;
        // subscript scale factor
        editSubscriptScaleFactor.Minimum = 25f;
        editSubscriptScaleFactor.Maximum = 200f;
        // subscript scale offset
        editSubscriptOffset.Minimum = 25f;
        editSubscriptOffset.Maximum = 200f;
    } // end SetScaleFactorsMinMax()

    private void OnAcceptButtonClick(object sender, System.EventArgs e)
    {
        // buttonOK has no DialogResult of its own, so the modal form closes only when this check
        // passes and OK is set; otherwise it stays open with the properties untouched.
        if (NumericTextBox.ValidateTextBoxes(editSubscriptScaleFactor, editSuperscriptScaleFactor,
            editSubscriptOffset, editSuperscriptOffset))
        {
            this.DialogResult = DialogResult.OK;
            this.SuperscriptScaleFactor = editSuperscriptScaleFactor.Value;
            this.SuperscriptOffset = editSuperscriptOffset.Value;
            this.SubscriptScaleFactor = editSubscriptScaleFactor.Value;
            this.SubscriptOffset = editSubscriptOffset.Value;
        }
    } // end OnAcceptButtonClick()

    private void OnCancelButtonClick(object sender, System.EventArgs e)
    {
        // Offsets need no restoring because only OK writes them; the scale factors go back to
        // their load-time values.
        this.SuperscriptScaleFactor = shownSuperscriptScaleFactor;
        this.SubscriptScaleFactor = shownSubscriptScaleFactor;
        // buttonCancel also carries DialogResult.Cancel, and as CancelButton it handles Escape, so
        // a click and Escape both end with Cancel.
        this.Close();
    } // end OnCancelButtonClick()

    protected override void OnLoad(EventArgs e)
    {
        // The copy is taken before base.OnLoad raises Load, so it records the values in place just
        // before the form is shown.
        shownSuperscriptScaleFactor = this.SuperscriptScaleFactor;
        shownSubscriptScaleFactor = this.SubscriptScaleFactor;
        base.OnLoad(e);
    }

    private void OnDimStyleInfo_FieldTextKeyPressPlusDot(object sender, EventArgs e)
    {

    }

    private void OnDimStyleInfo_FieldTextChangedPlusDot(object sender, EventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    } // end Dispose()
    #endregion
}
