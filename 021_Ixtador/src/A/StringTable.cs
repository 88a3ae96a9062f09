using System;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset, from the same resource as ID; with no
    /// data every read throws.
    /// </summary>
    internal class StringTable
    {
        internal static string Get(int offset)
        {
            if (ID.data == null)
            {
                throw new ArgumentNullException("data");
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// The same read for a string that the code names by its holder and field rather than by
        /// offset.
        /// </summary>
        internal static string Get(string name)
        {
            if (ID.data == null)
            {
                throw new ArgumentNullException("data");
            }
            throw new NotSupportedException();
        }
    }
}
