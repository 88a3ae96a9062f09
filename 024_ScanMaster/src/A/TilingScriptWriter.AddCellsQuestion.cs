using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework;

namespace A {
/// <summary>
/// The tiling's question before many cells are added to the project at once.
/// </summary>
internal partial class TilingScriptWriter
{
    /// <summary>
    /// Returns true only on Yes. Right-to-left options are added for right-to-left UI cultures.
    /// </summary>
    public static bool ConfirmAddAllCells()
    {
        // Zero means no options, which gives left-aligned, left-to-right text.
        MessageBoxOptions options = 0;
        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
        {
            options = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
        }

        DialogResult result = MessageBox.Show(MJJ.TilingAddAllTilesToProjectWarningMessage, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, options);
        if (result == DialogResult.Yes)
        {
            return true;
        }

        return false;
    }
}
}
