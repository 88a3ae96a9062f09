/*
 * Holds a PDF number as a double. ToString uses the invariant culture, so a value such as 1.5
 * never prints with a comma. Callers that need an int cast the value, which truncates it.
 */
using System;
using System.Globalization;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfNumber : PdfObject
    {
        private double value;

		public double Value
		{ get { return value; } }

        public PdfNumber(double value) : base(PdfObjectType.Number)
        {
            this.value = value;
        }

        public override String ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
