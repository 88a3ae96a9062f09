/*
 * Wraps a parsed PDF numeric value as a double. ToString uses the invariant culture, so 0.5 prints
 * as "0.5" under any current culture.
 */
using Ixtador.Conversion.Files.Readers.PS.Pdf;

namespace App.Fonts
{
    internal sealed class PdfNumber:PdfObject
    {
        double _number;
        public PdfNumber(double value):base(Ixtador.Conversion.Files.Readers.PS.PdfObjectType.Number)
        {
            _number = value;
        }

        public double Value
        {
            get
            {
                return _number;
            }
        }

        public override string ToString()
        {
            return _number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
