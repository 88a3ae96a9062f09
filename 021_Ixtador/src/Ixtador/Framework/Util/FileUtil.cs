using System.IO;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents helper methods to work with file paths.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// Joins a folder and a file name into one path.
        /// </summary>
        public static string MakePath(string folder, string fileName)
        {
            return Path.Combine(folder, fileName);
        }

        /// <summary>
        /// Gets the folder that holds the path.
        /// </summary>
        public static string GetParent(string path)
        {
            return Path.GetDirectoryName(path);
        }
    }
}
