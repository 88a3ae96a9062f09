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
    }
}
