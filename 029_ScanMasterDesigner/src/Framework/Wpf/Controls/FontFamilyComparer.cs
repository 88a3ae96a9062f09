#region Usings

using System;
using System.Collections.Generic;

#endregion

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    /// <summary>
    /// Sorts a list of font entries by their <see cref="FontEntry.Name"/>.
    /// </summary>
    internal class FontFamilyComparer : IComparer<FontEntry>
    {
        #region IComparer members

        /// <summary>
        /// Compares the specified source to the specified target.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>
        /// a value less than 0 if source is less than target; 0 if source is equal to target; a value greater 
        /// than 0 if source is greater than target.
        /// </returns>
        public int Compare(FontEntry x, FontEntry y)
        {
            // Ordinal and case-insensitive, so "arial" and "Arial" compare equal and the order
            // does not depend on the current culture. Both entries must be non-null.
            return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
