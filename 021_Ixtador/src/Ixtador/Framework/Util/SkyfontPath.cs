using System;
using System.IO;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Where the program keeps the font files it ships (the parts' FontsFolderName, "Fonts").
    /// </summary>
    public static class SkyfontPath
    {
        public static string FontDirectory
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts"); }
        }
    }
}
