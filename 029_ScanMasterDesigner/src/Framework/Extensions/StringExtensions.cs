/*
 * String helpers for ordinal equality, culture-aware or invariant formatting, and building a
 * numeric display format with a chosen count of decimals.
 */
using System;
using System.Globalization;

namespace ScanMasterDesigner.Framework.Extensions
{
    public static class StringExtensions
    {
        public static bool IsEqual( this string str, string strToCompare, bool ignoreCase )
        {
            // Ordinal comparison uses character codes without culture rules, so "i" and "I" match
            // only when ignoreCase is set; two null strings compare equal.
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return string.Compare( str, strToCompare, comparison ) == 0;
        }

        public static string FormatCulture( this string str, params object[] args )
        {
            return string.Format( CultureInfo.CurrentCulture, str, args );
        }

        public static string FormatInvariant( this string str, params object[] args )
        {
            return string.Format( CultureInfo.InvariantCulture, str, args );
        }

        public static string GenerateNumericTextBoxTextFormat( int decimalPlacesToShow )
        {
            string format = string.Empty;

            // A negative count yields an empty format; zero yields "#,0" with no decimals. For
            // example, 3 gives "#,0.000".
            if ( decimalPlacesToShow >= 0 )
            {
                string decimals = string.Empty;

                for ( int ctr = 1; ctr <= decimalPlacesToShow; ctr += 1 )
                    decimals += "0";

                // The comma groups thousands and the "0" forces a leading digit, so under "#,0.0"
                // the value 0.5 shows as 0.5 rather than .5, and 1234.5 shows as 1,234.5.
                format = "#,0" + ( decimals.Length > 0 ? "." + decimals : decimals );
            }

            return format;
        }
    }
}
