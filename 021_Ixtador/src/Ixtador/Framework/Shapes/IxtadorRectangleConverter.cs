/*
 * Lets TypeConverter-based code turn an IxtadorRectangle into text and back; ConvertTo writes the
 * two corner points' coordinates and ConvertFrom parses them in the same order into a new
 * rectangle. Both ignore the culture argument and use the invariant culture, so the decimal
 * separator is always '.' and cannot clash with the ',' between fields.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.ComponentModel;
using System.Globalization;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Converts a IxtadorRectangle to and from six comma-separated invariant-culture numbers:
    /// P1.Xc, P1.Yc, P1.Zc, P2.Xc, P2.Yc, P2.Zc.
    /// </summary>
    public class IxtadorRectangleConverter : TypeConverter
    {
        public IxtadorRectangleConverter()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            IxtadorRectangle ixtadorRectangle = new IxtadorRectangle();
            // A null value parses as six zeros; any other value must be a string, or the cast
            // throws InvalidCastException.
            if (value == null)
            {
                value = "0, 0, 0, 0, 0, 0";
            }
            char[] separators = new char[] { ',' };
            // Fewer than six parts throws IndexOutOfRangeException, parts beyond the sixth are
            // ignored, and spaces around a number are accepted by Convert.ToSingle. Example: "1.5,
            // 2, 0, 3, 4, 0" gives P1 (1.5, 2, 0) and P2 (3, 4, 0).
            string[] parts = ((string)value).Split(separators);
            ixtadorRectangle.P1.Xc = Convert.ToSingle(parts[0], CultureInfo.InvariantCulture);
            ixtadorRectangle.P1.Yc = Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
            ixtadorRectangle.P1.Zc = Convert.ToSingle(parts[2], CultureInfo.InvariantCulture);
            ixtadorRectangle.P2.Xc = Convert.ToSingle(parts[3], CultureInfo.InvariantCulture);
            ixtadorRectangle.P2.Yc = Convert.ToSingle(parts[4], CultureInfo.InvariantCulture);
            ixtadorRectangle.P2.Zc = Convert.ToSingle(parts[5], CultureInfo.InvariantCulture);
            return ixtadorRectangle;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            IxtadorRectangle ixtadorRectangle = value as IxtadorRectangle;
            // Anything that is not an IxtadorRectangle, null included, is written out as a newly
            // constructed rectangle; destinationType is not checked.
            if (ixtadorRectangle == null)
            {
                ixtadorRectangle = new IxtadorRectangle();
            }
            string[] parts = new string[] { null, null, null, null, null, null };
            parts[0] = ixtadorRectangle.P1.Xc.ToString(CultureInfo.InvariantCulture);
            parts[1] = ixtadorRectangle.P1.Yc.ToString(CultureInfo.InvariantCulture);
            parts[2] = ixtadorRectangle.P1.Zc.ToString(CultureInfo.InvariantCulture);
            parts[3] = ixtadorRectangle.P2.Xc.ToString(CultureInfo.InvariantCulture);
            parts[4] = ixtadorRectangle.P2.Yc.ToString(CultureInfo.InvariantCulture);
            parts[5] = ixtadorRectangle.P2.Zc.ToString(CultureInfo.InvariantCulture);
            // Output is joined with ',' so ConvertFrom can split it back into the same fields.
            return string.Join(",", parts);
        }
    }
}
