using Ixtador.Forms;
using Xunit;

namespace Tests.IxtadorForms
{
    /// <summary>
    /// The colour picker: a swatch that opens the colour dialog and a field for the opacity.
    /// </summary>
    public class ColorPickerTests
    {
        [Fact]
        public void ColorPicker_LeftAsShownReturnsTheOpaqueWhiteItShows()
        {
            using (var picker = new ColorPicker { ShowTransparencyControl = true })
                Assert.Equal(System.Drawing.Color.White.ToArgb(), picker.Color);
        }
    }
}
