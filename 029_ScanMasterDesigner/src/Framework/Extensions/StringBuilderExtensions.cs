/*
 * Appends one formatted line to a StringBuilder, either culture-independent for stable output or
 * in the current culture for display; e.g. "{0}" with 1.5 gives 1.5 invariant but 1,5 under de-DE.
 */
using System.Globalization;
using System.Text;

namespace ScanMasterDesigner.Framework.Extensions
{
    public static class StringBuilderExtensions
    {
        public static void AppendLineInvariant( this StringBuilder builder, string format, params object[] args )
        {
            string s = string.Format( CultureInfo.InvariantCulture, format, args );
            builder.AppendLine( s );
        }

        public static void AppendLineCulture( this StringBuilder builder, string format, params object[] args )
        {
            string s = string.Format( CultureInfo.CurrentCulture, format, args );
            builder.AppendLine( s );
        }
    }
}
