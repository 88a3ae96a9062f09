/*
 * Checks that a font name can be used for marking and passes back, through the ref argument, the
 * name to use. Names ending in .ovf or .jhf are treated as font files, resolved to an absolute
 * path and required to exist. Any other name must match an installed system font family. The
 * method returns true or throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace WelveVex.ScanDevice
{
    internal static class ScanDeviceSupportiveFunctions
    {
        internal static bool CheckFontIsValidAndThrowException(string fontName, ref string correctedFontName)
        {
            // System font names come back unchanged; only font files are rewritten to a resolved
            // path.
            correctedFontName = fontName;

            // The extension check ignores case, so "Logo.OVF" is treated as a font file.
            if (string.Compare(Path.GetExtension(fontName), ".ovf", StringComparison.OrdinalIgnoreCase) == 0 ||
               string.Compare(Path.GetExtension(fontName), ".jhf", StringComparison.OrdinalIgnoreCase) == 0)
            {
                correctedFontName = FindAbsoluteFilePath(fontName);
                FileInfo fontFile = new FileInfo(correctedFontName);
                if (!fontFile.Exists)
                {
                    // The exception carries the resolved path as its file name.
                    throw new FileNotFoundException(string.Format(CultureInfo.InvariantCulture,
                      "'{0}' is not inside the application fonts folder. And cannot be embedded.\nIf you want to use this font for marking make sure that the font is inside the application fonts folder.",
                        Path.GetFileName(correctedFontName)), correctedFontName);
                }
            }
            else
            {
                System.Drawing.Text.InstalledFontCollection InstalledFontCollection = new System.Drawing.Text.InstalledFontCollection();
                System.Drawing.FontFamily[] fontCollection = InstalledFontCollection.Families;

                bool found = false;
                // The loop does not stop at the first match, but the outcome is the same.
                foreach (System.Drawing.FontFamily fontFamily in fontCollection)
                {
                    if (string.Compare(fontName, fontFamily.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    // The font name is passed as the exception's parameter name.
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                        "'{0}' is not identified as a valid system font.", fontName), fontName);
                }
            }
            // Reached only on success, since every failure throws.
            return true;
        }

        /// <summary>
        /// Rooted paths are returned as given. Relative paths are combined with the executing
        /// assembly's folder, with Fonts added unless the path already contains "fonts" in any
        /// case. For example, "Simplex.jhf" becomes dir\Fonts\Simplex.jhf, and "Fonts\Simplex.jhf"
        /// becomes dir\Fonts\Simplex.jhf.
        /// </summary>
        private static string FindAbsoluteFilePath(string filePath)
        {
            string file = filePath;
            if (!Path.IsPathRooted(filePath))
            {
                string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string FontsDir;

                if (filePath.ToLower().Contains("fonts"))
                    FontsDir = path;
                else
                    FontsDir = path + "\\Fonts\\";

                file = System.IO.Path.Combine(FontsDir, filePath);
            }
            return file;
        }
    }
}
