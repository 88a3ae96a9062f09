/*
 * Checks and resolves font references. A reference is either an installed family name or, when it
 * ends in the .file extension, a path to a font file; a relative path is located beside the
 * running assembly. ValidateFont and FontFileExists both send paths through ResolvePath, and
 * GetFontName uses the same extension test to derive a name. Every helper passes its exception and
 * local values to ProgramData.ReportException and then rethrows, so callers still see the original
 * failure. ErrorReportEventArgs is an event payload whose dialog and report switches are static,
 * so all instances share them.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace WelveVex.Extension.Shapes
{
    internal static class FontHelper
    {
        /// <summary>
        /// Returns true or throws, and never returns false. resolved is set to the input first. On
        /// success it holds the rooted path for .file inputs, or the unchanged family name
        /// otherwise.
        /// </summary>
        internal static bool ValidateFont(string font, ref string resolved)
        {
            bool flag = false;
            FontFamily[] array = null;
            int index = 0;
            FontFamily fontFamily = null;
            try
            {
                resolved = font;
                // The extension test ignores case, so a name ending in .FILE takes the file
                // branch; anything else is treated as an installed family name.
                if (string.Compare(Path.GetExtension(font), ".file", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    resolved = ResolvePath(font);
                    if (!new FileInfo(resolved).Exists)
                    {
                        throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, "File {0} does not exist.", Path.GetFileName(resolved)), resolved);
                    }
                }
                else
                {
                    FontFamily[] families = new InstalledFontCollection().Families;
                    flag = false;
                    array = families;
                    // Compares the name with every installed family, ignoring case, so arial
                    // matches Arial; once set, the flag stays true.
                    for (index = 0; index < array.Length; index++)
                    {
                        fontFamily = array[index];
                        if (string.Compare(font, fontFamily.Name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        // A missing family raises ArgumentException with the font as the parameter
                        // name, while a missing file raises FileNotFoundException whose message
                        // names only the file.
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Font {0} does not exist on this computer. Please use a valid font.", font), font);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The loop locals are passed along so the report shows how far the family scan
                // got; a bare throw keeps the original stack trace.
                ProgramData.ReportException(ex, font, resolved, flag, array, index, fontFamily);
                throw;
            }
        }

        /// <summary>
        /// Unlike ValidateFont, this reports a missing file as false instead of throwing, but
        /// exceptions from ResolvePath still propagate.
        /// </summary>
        internal static bool FontFileExists(string fileName)
        {
            try
            {
                return File.Exists(ResolvePath(fileName));
            }
            catch (Exception ex)
            {
                ProgramData.ReportException(ex, fileName);
                throw;
            }
        }

        /// <summary>
        /// Rooted paths come back unchanged; relative ones are combined with the directory of the
        /// executing assembly, so fonts\a.file resolves under that folder.
        /// </summary>
        internal static string ResolvePath(string context)
        {
            string A2 = null;
            try
            {
                A2 = context;
                if (!Path.IsPathRooted(context))
                {
                    A2 = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\\\", context);
                }
                return A2;
            }
            catch (Exception ex)
            {
                ProgramData.ReportException(ex, context, A2);
                throw;
            }
        }

        /// <summary>
        /// Strips the directory and extension only for .file inputs, so C:\f\Sans.file gives Sans,
        /// while an installed name such as Arial is returned as is.
        /// </summary>
        internal static string GetFontName(string font)
        {
            string A2 = font;
            try
            {
                A2 = font;
                if (string.Compare(Path.GetExtension(font), ".file", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    A2 = Path.GetFileNameWithoutExtension(font);
                }
                return A2;
            }
            catch (Exception ex)
            {
                ProgramData.ReportException(ex, font, A2);
                throw;
            }
        }
    }
    /// <summary>
    /// Code inside the assembly fills CanContinue and Exception through their internal fields, and
    /// from outside they are read-only; Handled and TryToContinue are writable so event handlers
    /// can answer back.
    /// </summary>
    internal class ErrorReportEventArgs : EventArgs
    {
        internal bool canContinue;

        internal bool tryToContinue;

        internal bool handled;

        internal Exception exception;

        /// <summary>
        /// These switches are static, so setting ShowDialog or SendReport on one instance changes
        /// it for every instance; the static constructor starts both at false.
        /// </summary>
        internal static bool showDialog;

        internal static bool sendReport;

        public string Title;

        public string Message;

        public string Details;

        public bool CanContinue
        {
            get
            {
                return canContinue;
            }
        }

        public bool TryToContinue
        {
            get
            {
                return tryToContinue;
            }
            set
            {
                tryToContinue = value;
            }
        }

        public bool Handled
        {
            get
            {
                return handled;
            }
            set
            {
                handled = value;
            }
        }

        public Exception Exception
        {
            get
            {
                return exception;
            }
        }

        public bool ShowDialog
        {
            get
            {
                return showDialog;
            }
            set
            {
                showDialog = value;
            }
        }

        public bool SendReport
        {
            get
            {
                return sendReport;
            }
            set
            {
                sendReport = value;
            }
        }

        static ErrorReportEventArgs()
        {
            ErrorReportEventArgs.showDialog = false;
            ErrorReportEventArgs.sendReport = false;
        }
    }
}
