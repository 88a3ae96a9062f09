using System;
using System.IO;

namespace Ixtador.Framework
{
    /// <summary>
    /// Locates the program's files.
    /// </summary>
    public static class SystemManager
    {
        /// <summary>
        /// Gets the path of a file or folder given relative to the program's folder.
        /// </summary>
        public static string GetAppFolderByFileName(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }
    }
}
