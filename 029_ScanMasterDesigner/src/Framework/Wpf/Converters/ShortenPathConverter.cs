/*
 * Shortens long file paths for display by keeping the path root and the file name and inserting a
 * \..\ marker where parts are dropped. ShortenPath either cuts the middle out of an overlong file
 * name or drops directories from the front until its length count fits.
 */
using System;
using System.IO;
using System.Windows.Data;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class ShortenPathConverter : IValueConverter
    {
        private static string ShortenPath(string path, int maxLength)
        {
            string sPathRoot = "";
            string[] asPath = null;
            int nSpaceLeft = 0;
            int nStart = 0;
            int nHead = 0;
            int nTail = 0;
            int idx = 0;
            try
            {

                if (path.Length <= maxLength) return path;

                sPathRoot = Path.GetPathRoot(path);
                string sPath = path.Substring(sPathRoot.Length);
                asPath = sPath.Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                nStart = asPath.GetLength(0) - 1;

                // File-name branch example with maxLength 40, root "C:\" and a 45-character name:
                // 3+4+45 exceeds 40, so the root grows to 7 characters and nSpaceLeft is
                // 40-7-5=28. The result is the root, 14 characters of the name starting at its
                // second character, the marker and the name's last 14 characters, 39 in all.
                if (sPathRoot.Length + 4 + asPath[nStart].Length > maxLength)
                {
                    // See if first and last directories just won't fit
                    sPathRoot += @"\..\";
                    nSpaceLeft = maxLength - sPathRoot.Length - 5;

                    idx = (asPath[nStart].Length - (nSpaceLeft / 2));

                    sPath = sPathRoot + asPath[nStart].Substring(1, nSpaceLeft / 2) + @"\..\" + asPath[nStart].Substring(idx);

                }
                else
                {

                    // nHead starts at 1 and sums segment lengths backwards from the file name, not
                    // counting separators. The first segment that pushes nHead+3+root length past
                    // maxLength sets nTail, and only segments after it are kept. For
                    // C:\Data\Alpha\Beta\Gamma\Delta\Epsilon\output.txt at 40, Alpha makes nHead
                    // 37 and 43 > 40, so nTail is 1 and Beta through Epsilon stay.
                    nHead = 1;
                    nTail = 0;
                    // See if don't have to abbreviate more than just the leading directories
                    for (idx = nStart; idx >= 1; idx--)
                    {
                        nHead = nHead + asPath[idx].Length;
                        if (nHead + 3 + sPathRoot.Length > maxLength)
                        {
                            nTail = idx;
                            break;
                        }
                    }

                    sPathRoot = sPathRoot + @"\..\";

                    for (idx = (nTail + 1); idx < nStart; idx++) sPathRoot += asPath[idx] + @"\";

                    sPath = sPathRoot + asPath[nStart];
                }
                return sPath;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Fixed 40-character limit; null value gives empty text.
                if (value == null) return string.Empty;
                // Non-string values are shortened using their ToString text.
                return ShortenPath(value.ToString(), 40);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
