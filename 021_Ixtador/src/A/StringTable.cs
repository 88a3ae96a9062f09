using System;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset, from the same unshipped resource as ID.
    /// With no data every read throws; a present resource is not decoded here.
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
