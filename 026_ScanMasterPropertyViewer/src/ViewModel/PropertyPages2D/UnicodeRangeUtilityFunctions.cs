/*
 * Finds which Unicode code points a font supports, as lists of inclusive FontRange pairs. The font
 * kind is chosen by file extension: OVF files are parsed from their binary character table, and
 * Hershey files by line count. Any other name is treated as an installed Windows font family and
 * queried through GDI. IsFontExist gates both FontHasUnicodeRange and GetUnicodeRanges, so a name
 * that matches neither extension nor an installed family yields false or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Ixtador.Framework.Native;
using System.IO;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Inclusive code-point range: Low is the first covered code point and High is the last.
    /// </summary>
    public class FontRange                       
    {
        int _StartIndex;
        int _EndIndex;

        public FontRange(int startIndex, int endIndex)       
        {
            _StartIndex = startIndex;
            _EndIndex = endIndex;
        }

        public FontRange()
        { }

        public int Low
        {
            get { return _StartIndex; }
            set { _StartIndex = value; }
        }

        public int High
        {
            get { return _EndIndex; }
            set { _EndIndex = value; }
        }
    }
    /// <summary>
    /// Static helpers only; the private constructor prevents creating an instance.
    /// </summary>
    public class UnicodeRangeUtilityFunctions
    {
        private UnicodeRangeUtilityFunctions() { }

        public static bool IsFontExist(string fontName)
        {
            bool FontFamilyExist = false;

            // OVF and Hershey names are accepted by extension alone, compared case-insensitively,
            // without checking that the file is present.
            if (string.Compare(Path.GetExtension(fontName), ScanMasterFont.OvfFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0 ||
                string.Compare(Path.GetExtension(fontName), ScanMasterFont.HersheyFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                FontFamilyExist = true;
            }
            else
            {
                // Building a System.Drawing.FontFamily throws ArgumentException for a family that
                // is not installed, which is read here as "does not exist".
                try
                {
                    FontFamily aFontFamily = new FontFamily(fontName);
                    FontFamilyExist = true;
                }
                catch (ArgumentException)
                {
                }
            }
            return FontFamilyExist;
        }

        public static bool FontHasUnicodeRange(string fontName, int startIndex, int endIndex)
        {
            bool aFontHasUnicodeRange = false;
            if (IsFontExist(fontName))
            {               
                if (string.Compare(Path.GetExtension(fontName), ScanMasterFont.OvfFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    foreach (FontRange unicodeRange in GetOvfFontUniCodeRanges(fontName))
                    {
                        // Inclusive overlap test: a font range 0x20–0x7E and a query 0x00–0x7F
                        // overlap because 0x20 <= 0x7F and 0x7E >= 0x00.
                        if (unicodeRange.Low <= endIndex && unicodeRange.High >= startIndex)
                        {
                            return true;
                        }
                    }
                    return false;     
                }

                if (string.Compare(Path.GetExtension(fontName), ScanMasterFont.HersheyFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    foreach (FontRange unicodeRange in GetHersheyFontUniCodeRanges(fontName))
                    {
                        // Same overlap test over the single Hershey range of 0 to the file's line
                        // count, so any query whose start is at most that count and whose end is
                        // not negative matches.
                        if (unicodeRange.Low <= endIndex)
                        {
                            if (unicodeRange.High >= startIndex)
                            {
                                return true;
                            }
                        }
                    }
                    return false;     
                }

                // A GDI font object needs a concrete style, so the first style the family offers
                // is used, in the order Regular, Bold, Italic, Strikeout, at size 10. If none is
                // offered, the result stays false.
                Font windowsFont = null;
                
                FontFamily aFontFamily = new FontFamily(fontName);
                if (aFontFamily.IsStyleAvailable(FontStyle.Regular))
                {
                    windowsFont = new Font(fontName, 10, FontStyle.Regular);
                }
                else if (aFontFamily.IsStyleAvailable(FontStyle.Bold))
                {
                    windowsFont = new Font(fontName, 10, FontStyle.Bold);
                }
                else if (aFontFamily.IsStyleAvailable(FontStyle.Italic))
                {
                    windowsFont = new Font(fontName, 10, FontStyle.Italic);
                }
                else if (aFontFamily.IsStyleAvailable(FontStyle.Strikeout))
                {
                    windowsFont = new Font(fontName, 10, FontStyle.Strikeout);
                }

                if (windowsFont != null)
                {
                    foreach (FontRange unicodeRange in GetWindowsFontUnicodeRanges(windowsFont))
                    {
                        if (unicodeRange.Low <= endIndex)
                        {
                            if (unicodeRange.High >= startIndex)
                            {
                                return true;
                            }
                        }
                    }
                }
            }      
            return aFontHasUnicodeRange;
        }

        /// <summary>
        /// Same dispatch as FontHasUnicodeRange, but it returns the whole range list. The list is
        /// empty when the font is not found or offers none of the tried styles.
        /// </summary>
        public static List<FontRange> GetUnicodeRanges(string fontName)
        { 
            List<FontRange> aFontUnicodeRanges = new List<FontRange>();
            if (IsFontExist(fontName))
            {               
                if (string.Compare(Path.GetExtension(fontName), ScanMasterFont.OvfFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    aFontUnicodeRanges = GetOvfFontUniCodeRanges(fontName);                    
                }
                else if (string.Compare(Path.GetExtension(fontName), ScanMasterFont.HersheyFontExtension, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    aFontUnicodeRanges = GetHersheyFontUniCodeRanges(fontName);
                }
                else
                {
                    Font windowsFont = null;

                    FontFamily aFontFamily = new FontFamily(fontName);
                    if (aFontFamily.IsStyleAvailable(FontStyle.Regular))
                    {
                        windowsFont = new Font(fontName, 10, FontStyle.Regular);
                    }
                    else if (aFontFamily.IsStyleAvailable(FontStyle.Bold))
                    {
                        windowsFont = new Font(fontName, 10, FontStyle.Bold);
                    }
                    else if (aFontFamily.IsStyleAvailable(FontStyle.Italic))
                    {
                        windowsFont = new Font(fontName, 10, FontStyle.Italic);
                    }
                    else if (aFontFamily.IsStyleAvailable(FontStyle.Strikeout))
                    {
                        windowsFont = new Font(fontName, 10, FontStyle.Strikeout);
                    }

                    if (windowsFont != null)
                    {
                        aFontUnicodeRanges = GetWindowsFontUnicodeRanges(windowsFont);
                    }
                }
            }
            return aFontUnicodeRanges;
        }

        /// <summary>
        /// Gets the characters present in the font by the font via Windows GDI
        /// </summary>
        internal static List<FontRange> GetWindowsFontUnicodeRanges(Font aFont)
        {
            // Uses a screen device context and selects the font into it, since GDI reports the
            // ranges of the font currently selected.
            Graphics aGraphics = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr aHandle = aGraphics.GetHdc();
            IntPtr aIFont = aFont.ToHfont();
            IntPtr prevFont = Gdi32NativeMethods.SelectObject(aHandle, aIFont);

            // The first call, with a null buffer, returns the byte size of the GLYPHSET structure,
            // and that size is allocated. The second call fills the buffer.
            IntPtr pODetails = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)Gdi32NativeMethods.GetFontUnicodeRanges(aHandle, IntPtr.Zero));

            uint iSizeRequired = Gdi32NativeMethods.GetFontUnicodeRanges(aHandle, pODetails);

            List<FontRange> UnicodeRanges = new List<FontRange>();

            // In GLYPHSET the range count sits at byte 12, after three 4-byte fields. The WCRANGE
            // entries start at byte 16, each 4 bytes long: a 2-byte low character followed by a
            // 2-byte glyph count.
            int range = System.Runtime.InteropServices.Marshal.ReadInt32(pODetails, 12);
            for (int i = 0; i < range; i += 1)
            {
                FontRange aFontRange = new FontRange();
                // The ushort cast undoes the sign of ReadInt16, so characters at 0x8000 and above
                // stay positive.
                aFontRange.Low = (ushort)System.Runtime.InteropServices.Marshal.ReadInt16(pODetails, 16 + (i * 4));
                // The stored value is a count, so High is Low + count − 1. For example, low 0x20
                // with 95 glyphs gives High 0x7E.
                aFontRange.High = aFontRange.Low + (ushort)System.Runtime.InteropServices.Marshal.ReadInt16(pODetails, 18 + (i * 4)) - 1;
                UnicodeRanges.Add(aFontRange);
            }

            // The previous font is restored before the HFONT is deleted, because GDI should not
            // delete an object still selected into a device context.
            IntPtr ifont = Gdi32NativeMethods.SelectObject(aHandle, prevFont);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pODetails);

            aGraphics.ReleaseHdc(aHandle);
            aGraphics.Dispose();
            uint hr = Gdi32NativeMethods.DeleteObject(aIFont);

            return UnicodeRanges;
        }

        /// <summary>
        /// Reads a little-endian int from the last 4 bytes as the offset of the character table.
        /// The int just before that offset is the character count. From the offset on come count
        /// records of 12 bytes: a 4-byte code point, then 8 skipped bytes. Consecutive code points
        /// are merged into ranges in file order, and a count of zero yields an empty list.
        /// </summary>
        private static List<FontRange> GetOvfFontUniCodeRanges(string fontName)
        {
            BinaryReader aBinaryReader;
            int subHeadPosition;
            int characterCount;
            int characterLength;

            // The file is looked up by name in the application fonts folder, and the using block
            // closes the stream on every exit path.
            using (aBinaryReader = new BinaryReader(File.OpenRead(Path.Combine(ApplicationFolders.Fonts, fontName)), Encoding.Unicode))
            {
            aBinaryReader.BaseStream.Position = aBinaryReader.BaseStream.Length - 4;
            subHeadPosition = aBinaryReader.ReadInt32();
            aBinaryReader.BaseStream.Position = subHeadPosition - 4;
            characterCount = aBinaryReader.ReadInt32();
            characterLength = 8;
            List<FontRange> UnicodeRanges = new List<FontRange>();
            int unicodeRange;
            int startIndex = 0;
            int endIndex = 0;
            bool isContinuous = false;
            for (int i = 0; i < characterCount; i++)
            {
                unicodeRange = aBinaryReader.ReadInt32();
                aBinaryReader.BaseStream.Position += characterLength;

                // The first code opens the first run and has no predecessor to compare with.
                if (i == 0)
                {
                    startIndex = unicodeRange;

                    endIndex = unicodeRange;

                    continue;
                }

                // A code exactly one above the previous one extends the current run. Any other
                // code ends it.
                if (unicodeRange -1 == endIndex)
                {
                }
                else
                {
                    if (isContinuous == true)
                    {
                        endIndex = unicodeRange;
                    }
                    else
                    {
                        isContinuous = true;
                    }
                }

                // On the last record, a pending break first flushes the run before it. Then the
                // final run is closed at this code and flushed below. For 65, 66, 70 the result is
                // (65–66) and (70–70).
                if (i == characterCount - 1)
                {
                    if (isContinuous)
                    {
                        UnicodeRanges.Add(new FontRange(startIndex, endIndex));
                        startIndex = unicodeRange;
                    }
                    endIndex = unicodeRange;
                    isContinuous = true;
                }

                // Adds the finished run, starts a new one at the current code and clears the break
                // flag. For 65, 66, 67, 70, 71 the result is (65–67) and (70–71).
                if (isContinuous)
                {
                    FontRange aFontRange = new FontRange(startIndex, endIndex);
                    startIndex = unicodeRange;
                    UnicodeRanges.Add(aFontRange);
                    isContinuous = false;
                }

                endIndex = unicodeRange;
            }         
            return UnicodeRanges;
            }
        }

        /// <summary>
        /// Hershey files are not parsed for code points: each file is reported as a single range
        /// whose High is its line count.
        /// </summary>
        private static List<FontRange> GetHersheyFontUniCodeRanges(string fontName)
        {         
            //Get Line Count begin
            int lineCount = File.ReadAllLines(Path.Combine(ApplicationFolders.Fonts, fontName)).Length;
            //Get Line Count end

            List<FontRange> UnicodeRanges = new List<FontRange>();
            FontRange aFontRange = new FontRange();
            // For example, a file of 96 lines yields the single range 0–96.
            aFontRange.High = lineCount;
            aFontRange.Low = 0;
            UnicodeRanges.Add(aFontRange);
            return UnicodeRanges;
        }
    }
}
