using System;
using System.IO;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Reads this part's hidden strings by byte offset from the part's own embedded resource, in
    /// the shape of the framework's string table. The resource is not shipped with the build, so
    /// data stays null and every read throws; a present resource is not decoded here.
    /// </summary>
    internal static class VH
    {
        internal static readonly byte[] data;

        static VH()
        {
            // This is null when no resource has that name, as in this build.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ixtador.Forms%");
            if (stream != null)
            {
                throw new NotSupportedException();
            }
        }

        internal static string A(int offset)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            throw new NotSupportedException();
        }
    }
}
