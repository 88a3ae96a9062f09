/*
 * Reads TrueType and bitmap font files in the Windows Fonts folder to link PostScript and face
 * names to font files and styles, picks default and substitute fonts from an XML config beside the
 * assembly, and measures text height through GDI. The TrueType readers walk the offset table, the
 * table directory, the name records and the OS/2 table. SearchForPS caches their results in the
 * two static fields on its first call, while GetFontFileNameFromFontPSName rescans the folder on
 * every call. The geometry helpers turn spline data into cubic Bezier paths through BisectList,
 * RemoveKnots, ReduceDegreeOfBezier and ConvertQuadraticToCubicBezier, and split up to four
 * vertices into triangular 3D faces. Other helpers derive extrusion factors, segment sizes, arc
 * lengths and mirroring, and CheckSubstitutedFontListValues resolves the default font through
 * GetDefaultFontFromConfigFile before rewriting the caller's font dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Xml;
using App.Fonts;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// All members are static. The only mutable state is the pair of font-cache fields below, which
    /// only SearchForPS reads and writes.
    /// </summary>
    public static class FileConversionUtil
    {
        #region Private Fields

        /// <summary>
        /// Sizes in bytes of the big-endian TrueType structures the readers step through: the
        /// 4-character table tag, the 12-byte offset table at the start of the file, each 16-byte
        /// table directory entry, the 6-byte name table header and each 12-byte name record.
        /// </summary>
        private const int TAG_SIZE = 4;
        private const int TABLE_OFFSET_SIZE = 12;
        private const int TABLE_DIRECTORY_SIZE = 16;
        private const int NAME_TABLE_HEADER_SIZE = 6;
        private const int NAME_RECORD_SIZE = 12;
        /// <summary>
        /// Name IDs of the name records that are kept: 1 holds the family name and 6 the PostScript
        /// name. Every other record is skipped.
        /// </summary>
        private const int FONT_FAMILY_NAME_TAG = 1;
        private const int FONT_POSTSCRIPT_NAME_TAG = 6;
        /// <summary>
        /// Table tags compared case-insensitively with the first four bytes of each directory
        /// entry.
        /// </summary>
        private const string FONT_NAME_TABLE_TAG = "name";
        private const string FONT_PALLETE_TAG = "OS/2";
        /// <summary>
        /// Bit masks tested on the 16-bit value read from the OS/2 table in
        /// GetFontNameAndStyleForTTF. They equal the numeric values of FontStyle.Bold,
        /// FontStyle.Italic and FontStyle.Underline.
        /// </summary>
        private const int FONTSTYLE_BOLD = 1;
        private const int FONTSTYLE_ITALIC = 2;
        private const int FONTSTYLE_UNDERLINE = 4;

        /// <summary>
        /// Set by the first SearchForPS call, which fills availableFontsCollection from the Fonts
        /// folder. Later calls reuse that list, so fonts added to the folder after the first call
        /// are not seen.
        /// </summary>
        private static bool commandCalledOnceOnly;
        private static List<FontPropertyType> availableFontsCollection = new List<FontPropertyType>();

        #endregion

        /// <summary>
        /// Returns the family name of the first family in a TTF file, found by its name in the
        /// Windows font folder as IsFontExist finds it. Otherwise it returns the argument
        /// unchanged. Exceptions are rethrown.
        /// </summary>
        public static string GetFontFaceNameFromFileName(string fontFileName)
        {
            string fontFaceName = string.Empty;

            try
            {
                // Only a .ttf extension, in any letter case, is loaded; any other name, including
                // one with no extension, is returned as given. The argument is appended to the
                // Windows Fonts folder path, so a directory part in it ends up inside that path.
                if (Path.GetExtension(fontFileName).ToUpperInvariant() == ".TTF")
                {
                    using (PrivateFontCollection fonts = new PrivateFontCollection())
                    {
                        fonts.AddFontFile(Environment.GetEnvironmentVariable("WINDIR") + @"\Fonts\" + fontFileName);
                        // The private collection holds this one file, and only its first family's
                        // name is used. Disposing the collection at the end of the block releases
                        // the loaded file.
                        var ffn = fonts.Families[0];
                        fontFaceName = ffn.Name;
                    }
                }
                else
                {
                    fontFaceName = fontFileName;
                }
            }
            catch (Exception ex)
            {
                fontFaceName = null;
                throw;
            }

            return fontFaceName;
        }

        /// <summary>
        /// Maps a Windows GDI character-set byte to the Windows code page for that charset. For
        /// example, 0x80 gives 932 and 0xCC gives 1251. The charsets grouped first, Johab and every
        /// value not listed all give 0.
        /// </summary>
        public static int GetCodePageFromCharacterSet(int characterSet)
        {
            int codePage = 0;

            switch (characterSet)
            {
                // The default label is in this group, so any value not named elsewhere in the
                // switch ends here with code page 0.
                case 0x00:
                case 0x01:
                case 0x02:
                case 0x4D:
                case 0xFF:
                default:
                    codePage = 0;
                    // DEFAULT_CHARSET
                    break;

                case 0x80:
                    // SHIFTJIS_CHARSET
                    codePage = 932;
                    break;
                case 0x81:
                    // HANGEUL_CHARSET
                    // Wansung
                    codePage = 949;
                    break;

                case 0xCC:
                    // RUSSIAN_CHARSET
                    codePage = 1251;
                    break;

                case 0xA1:
                    // GREEK_CHARSET
                    codePage = 1253;
                    break;

                case 0xA2:
                    // TURKISH_CHARSET
                    codePage = 1254;
                    break;

                case 0xBA:
                    // BALTIC_CHARSET
                    codePage = 1257;
                    break;

                case 0xB1:
                    // Hebrew
                    codePage = 1255;
                    break;

                case 0xB2:
                    // Arabic
                    codePage = 1256;
                    break;

                case 0x86:
                    // GBK, Chinese excluding Taiwan
                    codePage = 936;
                    break;

                case 0x88:
                    // Chinese Big-5
                    codePage = 950;
                    break;

                case 0xDE:
                    // Thai
                    codePage = 874;
                    break;

                case 0x87:
                    // Johab
                    codePage = 0;
                    break;
                case 0xEE:
                    codePage = 1250;
                    // CentralEurope
                    break;
            }

            return codePage;
        }

        /// <summary>
        /// Reads a 16-bit big-endian value at a fixed distance into the OS/2 table and casts it
        /// directly to FontStyle, whose flags are 1 Bold, 2 Italic, 4 Underline and 8 Strikeout, so
        /// a stored 3 gives Bold | Italic. A missing file gives Regular, and read errors are
        /// rethrown to the caller.
        /// </summary>
        public static FontStyle CreateFontStyleFromTtfFile(string ttfPath)
        {
            FontStyle fontStyle;
            try
            {
                if (File.Exists(ttfPath) == false)
                {
                    return FontStyle.Regular;
                }

                using (var reader = new FileStream(ttfPath, FileMode.Open, FileAccess.Read))
                {
                    // Byte 4 of the offset table starts the big-endian table count; for example,
                    // bytes 0x00 and 0x11 give 0 * 256 + 17 = 17.
                    reader.Position = 4;
                    var numTables = reader.ReadByte();
                    var numTables2 = reader.ReadByte();
                    var numberOfTables = numTables * 256 + numTables2;
                    // Directory entries start at byte 12. Each is 16 bytes: a 4-byte tag followed
                    // by the checksum, the offset and the length.
                    reader.Position = 12;
                    while (numberOfTables > 0)
                    {
                        var sTag = string.Empty;
                        for (var i = 0; i < 4; i++)
                        {
                            sTag += Convert.ToChar(reader.ReadByte());
                        }
                        if (sTag == "OS/2")
                        {
                            break;
                        }
                        // Skips the checksum, offset and length fields to reach the next entry's
                        // tag. On an OS/2 match the loop instead breaks, leaving the stream just
                        // past that tag.
                        reader.Seek(12, SeekOrigin.Current);
                        numberOfTables--;
                    }

                    // Offset
                    var position = reader.Seek(4, SeekOrigin.Current);

                    numTables = reader.ReadByte();
                    numTables2 = reader.ReadByte();
                    var numTables3 = reader.ReadByte();
                    var numTables4 = reader.ReadByte();
                    // Builds the 32-bit big-endian table offset from the four bytes, then seeks 50
                    // bytes past the start of the table, where the 2-byte style value is read.
                    var offset = reader.Seek(numTables * 256 * 256 * 256 + numTables2 * 256 * 256 + numTables3 * 256 +
                                             numTables4 + 50, SeekOrigin.Begin);

                    numTables = reader.ReadByte();
                    numTables2 = reader.ReadByte();
                    fontStyle = (FontStyle)(numTables * 256 + numTables2);
                }
            }
            catch (Exception ex)
            {
                fontStyle = FontStyle.Regular;
                throw;
            }

            return fontStyle;
        }

        /// <summary>
        /// Resolves a PostScript name to a font file by reading the name records of every .ttf and
        /// .fon file in the Windows Fonts folder, on every call and with no caching. fontProperty
        /// first gets the name plus ".ttf" and an empty face name. It is then overwritten by the
        /// first entry whose PSName equals the argument exactly, letter case included.
        /// </summary>
        public static string GetFontFileNameFromFontPSName(string fontPSName, ref FontPropertyType fontProperty)
        {
            List<FontPropertyType> fontProps = new List<FontPropertyType>();

            fontProperty.PSName = fontPSName;
            var fontFileName = fontPSName + ".ttf";
            fontProperty.FileName = fontFileName;
            fontProperty.FaceName = string.Empty;

            string dir = Environment.GetEnvironmentVariable("WINDIR") + @"\Fonts\";

            string[] fontFilesTTF = Directory.GetFiles(dir, "*.ttf");

            foreach (string fontFile in fontFilesTTF)
            {
                // A new default struct for each file, so a file that fails the version check adds
                // an entry with only FileName set and nothing carried over from the previous file.
                FontPropertyType fpType = default(FontPropertyType);
                var isEntryCreated = GetFontNameForTTF(fontFile, ref fpType);

                fontProps.Add(fpType);
            }

            // The same array variable is reused for the .fon listing. Bitmap fonts go through
            // GetFontNameForFON, which takes the face and PostScript names from two
            // zero-terminated strings.
            fontFilesTTF = Directory.GetFiles(dir, "*.fon");


            foreach (string fontFile in fontFilesTTF)
            {
                FontPropertyType fpType = default(FontPropertyType);
                GetFontNameForFON(fontFile, ref fpType);

                fontProps.Add(fpType);
            }

            // Entries are all .ttf files, then all .fon files, each in Directory.GetFiles order,
            // and the first match wins. The copied Style is the raw OS/2 cast from
            // GetFontNameForTTF, or Regular (0) for .fon entries, which never set it.
            foreach (var prop in fontProps)
            {
                if (prop.PSName == fontPSName)
                {
                    fontProperty.PSName = prop.PSName;
                    fontProperty.FaceName = prop.FaceName;
                    fontProperty.FileName = prop.FileName;
                    fontFileName = prop.FileName;
                    fontProperty.Style = prop.Style;
                    break;
                }
            }

            // When nothing matched or the match had no family name, the face name is cut from the
            // file name: the text before ".ttf" plus one more character. For example, "Foo.ttf"
            // gives "Foo." and a name without ".ttf" gives an empty string, because IndexOf
            // returns -1.
            if (string.IsNullOrEmpty(fontProperty.FaceName))
            {
                fontProperty.FaceName =
                    fontFileName.Substring(0, fontFileName.IndexOf(".ttf", StringComparison.Ordinal) + 1);
            }

            return fontFileName;
        }

        /// <summary>
        /// Looks up a PostScript or face name in the cached list of .ttf and .fon fonts and fills
        /// matchedFont from the first matching entry. It returns that entry's file name, or the
        /// search name plus ".ttf" when no entry matches. A style suffix after a comma or hyphen
        /// can override the matched entry's style.
        /// </summary>
        public static string SearchForPS(string psNameToSearch, ref FontPropertyType matchedFont)
        {
            var isExactMatch = false;
            var isBold = false;
            var isItalic = false;
            var fontFileName = psNameToSearch + ".ttf";

            // The flag is set before the scan starts, so the folder is scanned at most once per
            // process, even if the scan throws part way through.
            if (!commandCalledOnceOnly)
            {
                commandCalledOnceOnly = true;
                string dir = Environment.GetEnvironmentVariable("WINDIR") + @"\Fonts\";

                string[] fontFilesTTF = Directory.GetFiles(dir, "*.ttf");

                foreach (string fontFile in fontFilesTTF)
                {
                    FontPropertyType typeFace = default(FontPropertyType);
                    // GetFontNameAndStyleForTTF reduces the OS/2 bits to one of Bold | Italic,
                    // Bold, Italic or Underline, unlike the raw cast in GetFontNameForTTF.
                    var isEntryCreated = GetFontNameAndStyleForTTF(fontFile, ref typeFace);
                    availableFontsCollection.Add(typeFace);
                }

                fontFilesTTF = Directory.GetFiles(dir, "*.fon");

                foreach (string fontFile in fontFilesTTF)
                {
                    FontPropertyType typeFace = default(FontPropertyType);
                    ReadFontNameFromFON(fontFile, ref typeFace);
                    availableFontsCollection.Add(typeFace);
                }
            }

            // Removes every " MT", including the leading space, so "Foo MT" compares equal to
            // cache face names that get the same removal in the loop below.
            if (psNameToSearch.Contains(" MT"))
            {
                psNameToSearch = psNameToSearch.Replace(" MT", string.Empty);
            }

            // A comma separates the family from style words: "Arial,BoldItalic" becomes "Arial"
            // with isBold and isItalic set. Any suffix, even one with no style words, marks the
            // search as exact, which lets style words override the matched entry's style.
            if (psNameToSearch.Contains(","))
            {
                isExactMatch = true;
                char[] splitter = { ',' };

                string[] inputName = psNameToSearch.Split(splitter);
                psNameToSearch = inputName[0];
                for (int i = 1; i < inputName.Length; i++)
                {
                    if (inputName[i].Contains("Bold"))
                    {
                        isBold = true;
                    }
                    if (inputName[i].Contains("Italic"))
                    {
                        isItalic = true;
                    }
                }
            }

            // The hyphen split runs on the result of the comma split, so "Arial-Bold" and
            // "Arial,Bold" both end as "Arial" with isBold set. Style words are found as
            // substrings, so "BoldItalic" sets both flags.
            if (psNameToSearch.Contains("-"))
            {
                isExactMatch = true;
                char[] splitter = { '-' };

                string[] inputName = psNameToSearch.Split(splitter);
                psNameToSearch = inputName[0];
                for (int i = 1; i < inputName.Length; i++)
                {
                    if (inputName[i].Contains("Bold"))
                    {
                        isBold = true;
                    }
                    if (inputName[i].Contains("Italic"))
                    {
                        isItalic = true;
                    }
                }
            }

            // Cache entries from files that failed the version check may have a null face name.
            // Those compare as an empty string and can match only by PSName.
            foreach (var typeFace in availableFontsCollection)
            {
                var fn = typeFace.FaceName;
                var fontName = string.Empty;
                if (fn != null)
                {
                    fontName = fn.Replace(" MT", string.Empty);
                    fontName = fontName.Replace(",", string.Empty);
                }
                // Either the PostScript name, or the face name with " MT" and commas removed, must
                // equal the cleaned search name exactly, letter case included.
                if (typeFace.PSName == psNameToSearch || fontName == psNameToSearch)
                {
                    matchedFont.PSName = typeFace.PSName;
                    matchedFont.FaceName = typeFace.FaceName;
                    matchedFont.FileName = typeFace.FileName;
                    matchedFont.Style = typeFace.Style;
                    fontFileName = typeFace.FileName;

                    // Without a style suffix, the matched entry's own style is kept and the first
                    // match ends the search.
                    if (!isExactMatch)
                    {
                        break;
                    }

                    // Both words give Bold | Italic, one word gives that single flag, and with
                    // neither word the entry's own style stays. In every exact case the loop still
                    // stops at this first match.
                    if (isBold)
                    {
                        if (isItalic)
                        {
                            matchedFont.Style = FontStyle.Bold | FontStyle.Italic;
                            break;
                        }
                    }

                    if (isBold)
                    {
                        matchedFont.Style = FontStyle.Bold;
                        break;
                    }

                    if (isItalic)
                    {
                        matchedFont.Style = FontStyle.Italic;
                        break;
                    }

                    break;
                }
            }

            return fontFileName;
        }

        /// <summary>
        /// Creates a temporary GDI font for the face at a height of 2048 on a display device
        /// context. It reads the text metrics and the glyph metrics of 'A' under an identity
        /// transform, then scales currentTextHeight by a ratio built from them. Each GDI handle it
        /// creates is released before it returns.
        /// </summary>
        public static float MapAndGetTextHeight(string fontFaceName, float currentTextHeight)
        {
            TextMetric textMetric = new TextMetric();
            LogFont lf = new LogFont();
            Mat2 matrix = new Mat2();


            Fixed eM11 = new Fixed();
            Fixed eM22 = new Fixed();
            Fixed eM12 = new Fixed();
            Fixed eM21 = new Fixed();

            GlyphMetrics glyphMetrics = new GlyphMetrics();
            // Each Fixed is a 16.16 value: an integer part plus a 16-bit fraction. Value 1 with
            // fraction 0 on the diagonal and 0 elsewhere makes the identity matrix, so the glyph
            // metrics are untransformed.
            eM11.Fract = 0;
            eM11.FixedValue = 1;

            eM22.Fract = 0;
            eM22.FixedValue = 1;

            eM12.Fract = 0;
            eM12.FixedValue = 0;

            eM21.Fract = 0;
            eM21.FixedValue = 0;

            // A positive LOGFONT height asks GDI for a cell height of 2048. The fields not set
            // here keep the values from new LogFont().
            lf.Height = 2048;
            lf.Weight = FontWeight.FW_NORMAL;

            lf.Quality = FontQuality.DRAFT_QUALITY;
            lf.PitchAndFamily = FontPitchAndFamily.VARIABLE_PITCH | FontPitchAndFamily.FF_SWISS;
            lf.OutPrecision = FontOutPrecision.OUT_STROKE_PRECIS;
            lf.ClipPrecision = FontClipPrecision.CLIP_STROKE_PRECIS;
            lf.FaceName = fontFaceName;
            matrix.SetEM11(eM11);
            matrix.SetEM22(eM22);
            matrix.SetEM12(eM12);
            matrix.SetEM21(eM21);

            IntPtr hDC = Gdi32NativeMethods.CreateDC("DISPLAY",
                null, null, IntPtr.Zero);

            IntPtr hLogfont = Gdi32NativeMethods.CreateFontIndirect(ref lf);
            // SelectObject returns the object that was selected before. It is kept so it can be
            // selected back before the created font is deleted, because a GDI object still
            // selected into a DC should not be deleted.
            IntPtr oldObjectDC = Gdi32NativeMethods.SelectObject(hDC, hLogfont);

            Gdi32NativeMethods.GetTextMetrics(hDC, ref textMetric);
            // A zero buffer size with a null buffer makes GetGlyphOutline fill only glyphMetrics
            // and copy no outline data.
            Gdi32NativeMethods.GetGlyphOutline(hDC, 'A', GlyphOutlineFormat.GGO_NATIVE, out glyphMetrics, 0, IntPtr.Zero,
                ref matrix);

            // Divides the Fract part of the glyph origin's Y by the em height: ascent plus descent
            // is the cell height, and removing the internal leading leaves the em height. The
            // ratio later scales currentTextHeight, so a ratio of 0.5 turns a height of 10 into 5.
            var mappedHeight = (glyphMetrics.GMGlyphOriginPoint.Y.Fract /
                                (float)(textMetric.TMAscent + textMetric.TMDescent - textMetric.TMInternalLeading));

            // Selects the original object back first, then deletes the font and then the DC, in
            // that order.
            var prevObjDC = Gdi32NativeMethods.SelectObject(hDC, oldObjectDC);

            uint r = Gdi32NativeMethods.DeleteObject(hLogfont);
            Gdi32NativeMethods.DeleteDC(hDC);


            mappedHeight *= currentTextHeight;
            return mappedHeight;
        }

        /// <summary>
        /// To check whether font with given name exist.
        /// If file is argument and if this file doesn't exist in the "Fonts" folder of Windows
        /// then just the path will be checked.
        /// If font name is passed as argument, it will be checked whether this font exist in
        /// the installed fonts collection.
        /// </summary>
        /// <param name="fontName">name of the font.</param>
        /// <returns>true, it the font does exist else false.</returns>
        public static bool IsFontExist(string fontName)
        {
            bool fontExist = false;
            string extension = Path.GetExtension(fontName);
            if (!string.IsNullOrEmpty(extension))
            {
                string fontFilename;
                // A .ttf name is always looked for in the Windows Fonts folder, because it is
                // appended to that folder path even when it has a directory part.
                if (extension.ToUpperInvariant() == ".TTF")
                {
                    fontFilename = Environment.GetEnvironmentVariable("WINDIR") + @"\Fonts\" + fontName;
                }
                else if (string.IsNullOrEmpty(Path.GetDirectoryName(fontName)))
                {
                    var dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    fontFilename = Path.Combine(Path.Combine(dir, "Fonts"), fontName);
                }
                else
                {
                    fontFilename = fontName;
                }
                if (File.Exists(fontFilename))
                {
                    fontExist = true;
                }
            }
            else
            {
                // A name without an extension is compared with installed family names, ignoring
                // letter case through ToUpperInvariant. File names play no part in this branch.
                using (var fonts = new System.Drawing.Text.InstalledFontCollection())
                {
                    var upperCaseFontName = fontName.ToUpperInvariant();
                    foreach (var font in fonts.Families)
                    {
                        var fontNameFromFonts = font.Name.ToUpperInvariant();
                        if (fontNameFromFonts == upperCaseFontName)
                        {
                            fontExist = true;
                            break;
                        }
                    }
                }
            }

            return fontExist;
        }

        /// <summary>
        /// Resolves the default font once, then either sets every value in fontsList to it or
        /// checks each value and replaces the unusable ones with it. The dictionary is changed in
        /// place, and no key is added or removed.
        /// </summary>
        public static void CheckSubstitutedFontListValues(Dictionary<string, string> fontsList, bool setDefaults)
        {
            // The default may be a face name, a full path or the first installed family, so values
            // written into fontsList can be either names or paths.
            var defaultFont = GetDefaultFontFromConfigFile();
            if (setDefaults)
            {
                SetFontsListToDefaultFont(fontsList, defaultFont);
            }
            else
            {
                CheckSubstitutedFontList(fontsList, defaultFont);
            }
        }

        /// <summary>
        /// Builds an associative hatch bounded by the text group, with the default hatch patterns
        /// passed through HatchUtil.CreateDeepClone. It returns null when filling is off, when the
        /// group or pattern list is null or empty, or when the hatch reports no loaded data.
        /// </summary>
        public static IxtadorHatch GetDefaultHatchForTextShapes(IxtadorGroup textGroup, bool applyDefaultFillingToText)
        {
            IxtadorHatch hatchForGroup = null;
            if (applyDefaultFillingToText)
            {
                var hatchPatterns = ApplicationInformation.DefaultHatchPatterns;
                if (textGroup != null && hatchPatterns != null)
                {
                    if (hatchPatterns.Count > 0)
                    {
                        var hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
                        var boundaryShape = new List<IxtadorShape>();
                        boundaryShape.Add(textGroup);
                        hatch.AddBoundaryShapes(boundaryShape);

                        hatch.AddHatchPatterns(HatchUtil.CreateDeepClone(hatchPatterns));

                        // The hatch is kept only when GetLoadedData returns a non-empty array.
                        // Otherwise the created hatch is dropped and null is returned.
                        var loadedData = hatch.GetLoadedData();
                        if ((loadedData != null) && (loadedData.Length > 0))
                        {
                            hatchForGroup = hatch;
                            hatchForGroup.Associativity = true;
                        }
                    }
                }
            }
            return hatchForGroup;
        }

        #region Convert quadratic curve to cubic curve

        /// <summary>
        /// Converts a quadratic Bezier curve to a cubic.
        /// </summary>
        /// <param name="startPoint">Specifies the start point of the curve.</param>
        /// <param name="controlPoint">Specifies the control point of the curve.</param>
        /// <param name="endPoint">Specifies the end point of the curve.</param>
        /// <param name="controlPoint1">Specifies the first control point of the cubic Bezier curve.</param>
        /// <param name="controlPoint2">Specifies the second control point of the cubic Bezier curve.</param>
        public static void ConvertQuadraticToCubicBezier(IxtadorPoint startPoint, IxtadorPoint controlPoint,
            IxtadorPoint endPoint, IxtadorPoint controlPoint1, IxtadorPoint controlPoint2)
        {
            // Degree elevation. The first cubic control lies two thirds of the way from the start
            // to the quadratic control, and the second is the first plus a third of the chord. For
            // start (0,0), control (3,3) and end (6,0) this gives (2,2) and (4,2). Only X and Y of
            // the caller-supplied output points are overwritten.
            controlPoint1.X = startPoint.X + 2.0f / 3.0f * (controlPoint.X - startPoint.X);
            controlPoint1.Y = startPoint.Y + 2.0f / 3.0f * (controlPoint.Y - startPoint.Y);

            controlPoint2.X = controlPoint1.X + (endPoint.X - startPoint.X) / 3.0f;
            controlPoint2.Y = controlPoint1.Y + (endPoint.Y - startPoint.Y) / 3.0f;
        }
        #endregion

        #region Convert Knots to Cubic Bezier Curve

        /// <summary>
        /// Converts a knot sequence to a cubic Bezier curve.
        /// </summary>
        /// <param name="weights">Specifies the weights to be applied on the control points.</param>
        /// <param name="knots">Specifies the knots which make the non-uniform rational B-spline.</param>
        /// <returns>
        /// Returns a cubic Bezier curve.
        /// </returns>
        public static IxtadorBezierPath ConvertSplineToCubicBezierPath(IList<float> knots, IList<IxtadorPoint> controlPoints,
            IList<float> weights)
        {
            int controlPointsCount = controlPoints.Count;

            IxtadorBezierPath bezierPath =
                (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

            // Fewer than four input points produce a single cubic segment of exactly four points.
            if (controlPointsCount < 4)
            {
                // Bezier with less than 4 control points does not need degree reduction

                IxtadorPoint[] bezierPoints = new IxtadorPoint[] { null, null, null, null };
                float twoThirds = 2.0f / 3.0f;
                float oneThird = 1.0f / 3.0f;

                // A single point becomes a zero-length curve whose four entries are the same point
                // object.
                if (controlPointsCount == 1)
                {
                    bezierPoints[0] = controlPoints[0];
                    bezierPoints[1] = controlPoints[0];
                    bezierPoints[2] = controlPoints[0];
                    bezierPoints[3] = controlPoints[0];
                }
                else if (controlPointsCount == 2)
                {
                    //line
                    float px =
                       (controlPoints[0].X + controlPoints[1].X) / 2.0f;
                    float py =
                       (controlPoints[0].Y + controlPoints[1].Y) / 2.0f;
                    // The midpoint acts as a quadratic control, so elevation spaces the cubic
                    // controls evenly along the segment: (0,0) and (6,0) give (2,0) and (4,0). The
                    // new points carry only X and Y.
                    IxtadorPoint P0 = controlPoints[0];
                    IxtadorPoint P1 = new IxtadorPoint(px, py);
                    IxtadorPoint P2 = controlPoints[1];

                    float dx0 = twoThirds * (P1.X - P0.X);
                    float dy0 = twoThirds * (P1.Y - P0.Y);
                    float dx1 = (twoThirds * (P1.X - P0.X)) + (oneThird * (P2.X - P0.X));
                    float dy1 = (twoThirds * (P1.Y - P0.Y)) + (oneThird * (P2.Y - P0.Y));

                    bezierPoints[0] = P0;
                    bezierPoints[1] = new IxtadorPoint(P0.X + dx0, P0.Y + dy0);
                    bezierPoints[2] = new IxtadorPoint(P0.X + dx1, P0.Y + dy1);
                    bezierPoints[3] = P2;
                }
                else if (controlPointsCount == 3)
                {
                    // Three points are treated as a quadratic curve and elevated. The inner
                    // controls become P0/3 + 2·P1/3 and 2·P1/3 + P2/3, as in
                    // ConvertQuadraticToCubicBezier, and the new points carry only X and Y.
                    IxtadorPoint P0 = controlPoints[0];
                    IxtadorPoint P1 = controlPoints[1];
                    IxtadorPoint P2 = controlPoints[2];

                    float dx0 = twoThirds * (P1.X - P0.X);
                    float dy0 = twoThirds * (P1.Y - P0.Y);
                    float dx1 = (twoThirds * (P1.X - P0.X)) + (oneThird * (P2.X - P0.X));
                    float dy1 = (twoThirds * (P1.Y - P0.Y)) + (oneThird * (P2.Y - P0.Y));

                    bezierPoints[0] = P0;
                    bezierPoints[1] = new IxtadorPoint(P0.X + dx0, P0.Y + dy0);
                    bezierPoints[2] = new IxtadorPoint(P0.X + dx1, P0.Y + dy1);
                    bezierPoints[3] = P2;
                }

                for (int i = 0; i < bezierPoints.Length; i++)
                {
                    bezierPath.ControlPoints.Add(bezierPoints[i]);
                }
            }
            else
            {
                List<IxtadorPoint[]> bezierPointsList = new List<IxtadorPoint[]>();

                //Bezier path with more than 4 control point needs its degree to be reduced by lower values
                //using the knot vector values
                if (knots.Count > controlPoints.Count)
                {
                    // BisectList multiplies the caller's control point objects by their weights in
                    // place, so those points are changed after this call. When the knots do not
                    // outnumber the control points, the path is returned with no points.
                    BisectList(knots, controlPoints, weights, bezierPointsList);
                    IxtadorPoint[] bezierPoints = bezierPointsList[0];
                    // The first segment's start is added once, then points 1 to 3 of every
                    // segment, so each later segment's own start point is not added. One Smooth
                    // connection mode is added for the start and one for each segment.
                    bezierPath.ControlPoints.Add(bezierPoints[0]);
                    bezierPath.ConnectionModes.Add(BezierConnectionMode.Smooth);

                    for (int i = 0; i < bezierPointsList.Count; i++)
                    {
                        bezierPoints = bezierPointsList[i];
                        bezierPath.ControlPoints.Add(bezierPoints[1]);
                        bezierPath.ControlPoints.Add(bezierPoints[2]);
                        bezierPath.ControlPoints.Add(bezierPoints[3]);
                        bezierPath.ConnectionModes.Add(BezierConnectionMode.Smooth);
                    }

                }
            }
            return bezierPath;
        }

        /// <summary>
        /// Reduces the degree of a Bezier curve.
        /// </summary>
        /// <param name="bezierControlPoints">Specifies the Bezier curve to reduce the degree of.</param>
        /// <param name="p">Specifies the degree of the curve.</param>
        /// <param name="newBezierCtrlPoints">Using this the newly created Bezier curve with lower degree is returned.</param>
        public static void ReduceDegreeOfBezier(IList<IxtadorPoint[]> bezierControlPoints, int p,
            IList<IxtadorPoint[]> newBezierCtrlPoints)
        {
            int r, a, b, hL, hR;
            float alf1, alf2;

            bool evenParam;
            // Lowers each segment from degree p to p - 1, making p points out of p + 1. The end
            // points are copied, inner points are solved forward from the start and backward from
            // the end, and for odd p the middle point is the average of two estimates. Nothing is
            // added when p is 3 or less.
            if ((p % 2.0) == 0)
            {
                evenParam = true;
            }
            else
            {
                evenParam = false;
            }

            // For cubic curve the degree cannot be reduced further,
            // Make sure, the current degree, p is greater than 3
            if (p > 3)
            {
                IxtadorPoint[] Qw;
                IxtadorPoint P;
                IxtadorPoint Pr;
                IxtadorPoint[] Pw;
                for (int b1 = 0; b1 < bezierControlPoints.Count; b1++)
                {
                    Pw = bezierControlPoints[b1];
                    Qw = new IxtadorPoint[p];

                    // r is the middle index. For p = 4, r = 1 and the forward pass fills index 1;
                    // for p = 5, r = 2 but the forward pass still stops at index 1, because hR = r
                    // - 1.
                    r = (p - 1) / 2;

                    if (evenParam)
                    {
                        hR = r;
                    }
                    else
                    {
                        hR = r - 1;
                    }

                    Qw[0] = new IxtadorPoint();
                    Qw[0].X = Pw[0].X;
                    Qw[0].Y = Pw[0].Y;
                    Qw[0].Z = Pw[0].Z;

                    Qw[p - 1] = new IxtadorPoint();
                    Qw[p - 1].X = Pw[p].X;
                    Qw[p - 1].Y = Pw[p].Y;
                    Qw[p - 1].Z = Pw[p].Z;

                    // Forward pass: each new point is solved from the old point at the same index
                    // and the new point before it, with weight a / p. For p = 4 and a = 1, Q1 =
                    // (P1 - 0.25·Q0) / 0.75.
                    for (a = 1; a <= hR; a++)
                    {
                        alf1 = (float)a / p;
                        alf2 = 1.0f - alf1;

                        Qw[a] = new IxtadorPoint();
                        Qw[a].X = (Pw[a].X - (alf1 * Qw[a - 1].X)) / alf2;
                        Qw[a].Y = (Pw[a].Y - (alf1 * Qw[a - 1].Y)) / alf2;
                        Qw[a].Z = (Pw[a].Z - (alf1 * Qw[a - 1].Z)) / alf2;
                    }

                    // Chooses where the backward pass starts and ends. For p = 4 and p = 5 it
                    // starts and ends at p - 2 (index 2 or 3), so the backward pass fills one
                    // point.
                    if ((p - 2) <= (r + 1))
                    {
                        b = p - 2;
                        hR = r + 1;

                    }
                    else
                    {
                        b = r + 1;
                        hR = p - 2;
                    }

                    for (b = b; b <= hR; b++)
                    {
                        // Backward pass: each new point is solved from the next old point and the
                        // next new point, with weight (b + 1) / p. For p = 4, Q2 = (P3 - 0.25·Q3)
                        // / 0.75.
                        alf1 = (float)(b + 1) / p;

                        Qw[b] = new IxtadorPoint();
                        Qw[b].X = (Pw[b + 1].X - ((1.0f - alf1) * Qw[b + 1].X)) / alf1;
                        Qw[b].Y = (Pw[b + 1].Y - ((1.0f - alf1) * Qw[b + 1].Y)) / alf1;
                        Qw[b].Z = (Pw[b + 1].Z - ((1.0f - alf1) * Qw[b + 1].Z)) / alf1;
                    }


                    // For odd p, the middle point gets one estimate from each side and their
                    // average is used. For p = 5, Q2 is the average of (P2 - 0.4·Q1) / 0.6 and (P3
                    // - 0.4·Q3) / 0.6.
                    if (!evenParam)
                    {
                        alf1 = (float)r / p;
                        alf2 = 1.0f - alf1;

                        Pr = new IxtadorPoint();
                        Pr.X = (Pw[r].X - (alf1 * Qw[r - 1].X)) / alf2;
                        Pr.Y = (Pw[r].Y - (alf1 * Qw[r - 1].Y)) / alf2;
                        Pr.Z = (Pw[r].Z - (alf1 * Qw[r - 1].Z)) / alf2;

                        alf1 = (float)(r + 1) / p;

                        P = new IxtadorPoint();
                        P.X = (Pw[r + 1].X - ((1.0f - alf1) * Qw[r + 1].X)) / alf1;
                        P.Y = (Pw[r + 1].Y - ((1.0f - alf1) * Qw[r + 1].Y)) / alf1;
                        P.Z = (Pw[r + 1].Z - ((1.0f - alf1) * Qw[r + 1].Z)) / alf1;

                        Qw[r] = new IxtadorPoint();
                        Qw[r].X = 0.5f * (Pr.X + P.X);
                        Qw[r].Y = 0.5f * (Pr.Y + P.Y);
                        Qw[r].Z = 0.5f * (Pr.Z + P.Z);
                    }
                    // The new array is appended. BisectList then copies each one back over the
                    // input list, slot by slot.
                    newBezierCtrlPoints.Add(Qw);
                }
            }
        }
        #endregion

        #region Create Ixtador3DFace

        /// <summary>
        /// Builds triangular 3D faces from up to four vertices. It keeps the first vertex, then
        /// through FindNextUnique each later vertex whose coordinates differ from the last one
        /// kept, so repeated points collapse. One to three kept points give one face, padded with
        /// clones when there are fewer than three. Four kept points give two triangles, and an
        /// empty input gives an empty list.
        /// </summary>
        public static IList<Ixtador3DFace> Create3DFaces(IList<IxtadorPoint> vertices)
        {
            List<Ixtador3DFace> ixtador3dfaces = new List<Ixtador3DFace>();
            Ixtador3DFace ixtador3DFace =
                (Ixtador3DFace)ShapeFactory.CreateShape(IxtadorShapeType.ThreeDFace);
            IxtadorPoint unique1;
            IxtadorPoint unique2;
            IxtadorPoint insectPoint;
            List<IxtadorPoint> checkedList = new List<IxtadorPoint>();

            int counter = 0;

            if (vertices.Count > 0)
            {
                // The first slot is counted only when vertex 0 is not null.
                if (counter < vertices.Count)
                {
                    if (vertices[counter] != null)
                    {
                        checkedList.Add(vertices[counter]);
                        counter += 1;
                    }
                }

                if (counter < vertices.Count)
                {
                    // Each later lookup compares the last kept point with fixed vertex slots. The
                    // counter advances even when nothing new is found, so there are at most three
                    // lookups after the first vertex.
                    unique1 = FindNextUnique(checkedList[checkedList.Count - 1], 2, vertices);
                    if (unique1 != null)
                    {
                        checkedList.Add(unique1);
                    }

                    counter += 1;
                }

                if (counter < vertices.Count)
                {
                    unique2 = FindNextUnique(checkedList[checkedList.Count - 1], 3, vertices);
                    if (unique2 != null)
                    {
                        checkedList.Add(unique2);
                    }

                    counter += 1;
                }

                if (counter < vertices.Count)
                {
                    insectPoint = FindNextUnique(checkedList[checkedList.Count - 1], 4, vertices);
                    if (insectPoint != null)
                    {
                        checkedList.Add(insectPoint);
                    }
                }

                // Zero kept points leave the list empty and the created face unused.
                switch (checkedList.Count)
                {
                    case 0:
                        {
                            ixtador3DFace = null;
                            break;
                        }

                    case 1:
                        {
                            ixtador3DFace.FirstCornerPoint = checkedList[0];
                            ixtador3DFace.SecondCornerPoint = checkedList[0].Clone();
                            ixtador3DFace.ThirdCornerPoint = checkedList[0].Clone();
                            ixtador3dfaces.Add(ixtador3DFace);
                            break;
                        }

                    case 2:
                        {
                            ixtador3DFace.FirstCornerPoint = checkedList[0];
                            ixtador3DFace.SecondCornerPoint = checkedList[1];
                            ixtador3DFace.ThirdCornerPoint = checkedList[1].Clone();
                            ixtador3dfaces.Add(ixtador3DFace);
                            break;
                        }

                    case 3:
                        {
                            ixtador3DFace.FirstCornerPoint = checkedList[0];
                            ixtador3DFace.SecondCornerPoint = checkedList[1];
                            ixtador3DFace.ThirdCornerPoint = checkedList[2];
                            ixtador3dfaces.Add(ixtador3DFace);
                            break;
                        }

                    // Four points are treated as a quad. If edge 0-1 crosses edge 2-3 at X, it
                    // becomes (0, X, 3) and (X, 1, 2). Else, if edge 0-3 crosses edge 1-2, it
                    // becomes (0, 1, X) and (X, 2, 3). Otherwise it is cut along diagonal 0-2 into
                    // (0, 1, 2) and (0, 2, 3).
                    case 4:
                        {
                            insectPoint = FindIntersectionPoint(checkedList[0], checkedList[1], checkedList[2],
                                checkedList[3]);
                            if (insectPoint != null)
                            {
                                ixtador3DFace.FirstCornerPoint = checkedList[0];
                                // Each face gets its own clone of the crossing point, so the two
                                // faces do not share that point object.
                                ixtador3DFace.SecondCornerPoint = insectPoint.Clone();
                                ixtador3DFace.ThirdCornerPoint = checkedList[3];
                                ixtador3dfaces.Add(ixtador3DFace);
                                ixtador3DFace = (Ixtador3DFace)ShapeFactory.CreateShape(IxtadorShapeType.ThreeDFace);
                                ixtador3DFace.FirstCornerPoint = insectPoint.Clone();
                                ixtador3DFace.SecondCornerPoint = checkedList[1];
                                ixtador3DFace.ThirdCornerPoint = checkedList[2];
                                ixtador3dfaces.Add(ixtador3DFace);
                            }
                            else
                            {
                                insectPoint = FindIntersectionPoint(checkedList[0], checkedList[3], checkedList[1],
                                    checkedList[2]);
                                if (insectPoint != null)
                                {
                                    ixtador3DFace.FirstCornerPoint = checkedList[0];
                                    ixtador3DFace.SecondCornerPoint = checkedList[1];
                                    ixtador3DFace.ThirdCornerPoint = insectPoint.Clone();
                                    ixtador3dfaces.Add(ixtador3DFace);
                                    ixtador3DFace = (Ixtador3DFace)ShapeFactory.CreateShape(IxtadorShapeType.ThreeDFace);
                                    ixtador3DFace.FirstCornerPoint = insectPoint.Clone();
                                    ixtador3DFace.SecondCornerPoint = checkedList[2];
                                    ixtador3DFace.ThirdCornerPoint = checkedList[3];
                                    ixtador3dfaces.Add(ixtador3DFace);
                                }
                                else
                                {
                                    ixtador3DFace.FirstCornerPoint = checkedList[0];
                                    ixtador3DFace.SecondCornerPoint = checkedList[1];
                                    ixtador3DFace.ThirdCornerPoint = checkedList[2];
                                    ixtador3dfaces.Add(ixtador3DFace);
                                    ixtador3DFace = (Ixtador3DFace)ShapeFactory.CreateShape(IxtadorShapeType.ThreeDFace);
                                    // Corners 0 and 2 are cloned for the second triangle, so
                                    // neither face shares those point objects with the other.
                                    ixtador3DFace.FirstCornerPoint = checkedList[0].Clone();
                                    ixtador3DFace.SecondCornerPoint = checkedList[2].Clone();
                                    ixtador3DFace.ThirdCornerPoint = checkedList[3];
                                    ixtador3dfaces.Add(ixtador3DFace);
                                }
                            }

                            break;
                        }
                }
            }

            return ixtador3dfaces;
        }

        /// <summary>
        /// Returns 0.1 percent of the diagonal of the shape's bounding box: a 300 by 400 box has a
        /// 500 diagonal and gives 0.5. When Boundary returns false, or the product is 0, the fixed
        /// 0.001 is used.
        /// </summary>
        public static float GenerateMinimumSegmentSizeToExplodeShape(IxtadorShape shape)
        {
            IxtadorRectangle boundingBox = new IxtadorRectangle();
            float minimumSegmentSize = 0.001f;
            if (shape.Boundary(boundingBox))
            {
                var powWidth = Math.Pow(boundingBox.Width, 2);
                var powHeight = Math.Pow(boundingBox.Height, 2);
                var totalDistanceBetweenVertices = Math.Sqrt(powWidth + powHeight);
                minimumSegmentSize = (float)(totalDistanceBetweenVertices * 0.001f);
                minimumSegmentSize = minimumSegmentSize == 0.0f ? 0.001f : minimumSegmentSize;
            }

            return minimumSegmentSize;
        }

        #endregion

        /// <summary>
        /// Derives two factors from a three-component extrusion direction N. If N's X and Y are
        /// both within 1/64 of zero, the first axis is world Y × N, otherwise world Z × N; the
        /// second axis is N × first axis. It returns the normalised X of the first axis and Y of
        /// the second: N = (0, 0, 1) gives [1, 1], and N = (0, 0, -1) gives [-1, 1].
        /// </summary>
        public static float[] CalculateConversionFactorsForOCSToWCS(float[] extrusion)
        {
            float extrusionX = extrusion[0];
            float extrusionY = extrusion[1];
            float extrusionZ = extrusion[2];

            double pk1;
            double pk2;
            double pk3;
            double pk4;
            double pk5;
            double pk6;

            const float c1_64 = 0.015625f;

            if ((Math.Abs(extrusionX) < c1_64) && (Math.Abs(extrusionY) < c1_64))
            {
                // World Y (0, 1, 0) crossed with N, written out term by term, which gives (Ez, 0,
                // -Ex).
                pk1 = (extrusionZ * 1) - (extrusionY * 0);
                pk2 = (extrusionX * 0) - (extrusionZ * 0);
                pk3 = (extrusionY * 0) - (extrusionX * 1);
            }
            else
            {
                // World Z (0, 0, 1) crossed with N, which gives (-Ey, Ex, 0).
                pk1 = (extrusionZ * 0) - (extrusionY * 1);
                pk2 = (extrusionX * 1) - (extrusionZ * 0);
                pk3 = (extrusionY * 0) - (extrusionX * 0);
            }

            // N crossed with the first axis, which gives the second axis, perpendicular to both.
            pk4 = (extrusionY * pk3) - (extrusionZ * pk2);
            pk5 = (extrusionZ * pk1) - (extrusionX * pk3);
            pk6 = (extrusionX * pk2) - (extrusionY * pk1);

            var mfactors = new float[2];
            // Each kept component is divided by its axis length. The other four components of the
            // two axes are discarded.
            mfactors[0] = (float) (pk1/Math.Sqrt((pk1*pk1) + (pk2*pk2) + (pk3*pk3)));
            mfactors[1] = (float) (pk5/Math.Sqrt((pk4*pk4) + (pk5*pk5) + (pk6*pk6)));
            

            return mfactors;
        }

        /// <summary>
        /// Applies to a shape, in place, a reflection built around a fixed line from (0, 0) to (0,
        /// 1). The shape is rotated by minus the line's direction angle about the line's start,
        /// shifted by an offset found by rotating a copy of the line the same way, and scaled by
        /// (1, -1). The shift and the rotation are then undone in reverse order.
        /// </summary>
        public static void ProcessMirroring(IxtadorShape shapeToMirror)
        {
            IxtadorLine mirrorLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            mirrorLine.StartPoint = new IxtadorPoint(0.0f, 0.0f);
            mirrorLine.EndPoint = new IxtadorPoint(0.0f, 1.0f);
            float traslationOffset;
            float rotationAngle;
            IxtadorPoint relativeRotationPoint; 
            // The copied line only serves to compute the offset; neither line object is returned
            // or attached anywhere.
            IxtadorLine copiedMirrorLine = (IxtadorLine)mirrorLine.Clone();
            rotationAngle = mirrorLine.StartPoint.DirectionAngleTo(mirrorLine.EndPoint);
            relativeRotationPoint = mirrorLine.StartPoint.Clone();
            copiedMirrorLine.Rotate(-rotationAngle, relativeRotationPoint);
            traslationOffset = -copiedMirrorLine.EndPoint.Y;

            copiedMirrorLine.Move(0, traslationOffset);
            shapeToMirror.Rotate(-rotationAngle, relativeRotationPoint);
            shapeToMirror.Move(0, traslationOffset);
            shapeToMirror.Scale(1, -1);
            shapeToMirror.Move(0, -traslationOffset);
            shapeToMirror.Rotate(rotationAngle, relativeRotationPoint);

        }

        /// <summary>
        /// Approximates the length of a cubic Bezier from t = 0 up to fraction by summing straight
        /// chords between samples taken every 0.25 in t, using X and Y only. Sampling stops at the
        /// last multiple of 0.25 not above fraction, so 1 covers the whole curve with four chords
        /// while 0.6 measures only up to t = 0.5. Other point counts, or a null first point, give
        /// 0.
        /// </summary>
        public static float ArcLengthOfCubicBezier(IList<IxtadorPoint> controlPoints, float fraction)
        {
            float arcLength = 0.0f;
            float deltaT;

            deltaT = 0.0f; //Start with 0, so segment calculation is close enough
            if (controlPoints.Count == 4)
            {
                IxtadorPoint point;
                IxtadorPoint p1 = controlPoints[0];
                if (p1 != null)
                {
                    do
                    {
                        // The sample at t = 0 equals the start point, so the first chord adds
                        // zero.
                        point = CalculateBezierPointAt(controlPoints, deltaT); //Not clone is sent

                        if (point != null)
                        {
                            var dx = point.X - p1.X;
                            var dy = point.Y - p1.Y;

                            arcLength += (float)Math.Sqrt((dx * dx) + (dy * dy));
                        }

                        p1 = point;
                        deltaT += 0.25f;

                    } while (deltaT <= fraction);
                }
            }

            return arcLength;
        }

        #region Get Font Name and Font Style

        /// <summary>
        /// Reads one TrueType file's directory and fills linkedFont with the file name, the family
        /// name (ID 1), the PostScript name (ID 6), and a style cast directly from a 16-bit OS/2
        /// value. A file whose offset-table version is not 1.0 returns with only FileName set.
        /// </summary>
        private static bool GetFontNameForTTF(string fontFile, ref FontPropertyType linkedFont)
        {
            const int maxBuffSize = 100;

            FileStream fStream = null;
            bool isEntryCreated = false;

            TtfOffsetTable tableOffset = new TtfOffsetTable();
            tableOffset.MajorVersion = 0;
            tableOffset.MinorVersion = 0;
            tableOffset.NumberOfTables = 0;
            byte[] tempBuff = new byte[maxBuffSize];
            char[] szUniTag = new char[maxBuffSize];
            TtfTableDirectory tableDirectory = new TtfTableDirectory(TAG_SIZE, 0, 0, 0);

            try
            {
                fStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read);
                linkedFont.FileName = Path.GetFileName(fontFile);
                // The 12-byte offset table holds the major version, minor version and table count
                // as big-endian 16-bit values.
                var numBytesRead = fStream.Read(tempBuff, 0, TABLE_OFFSET_SIZE);

                tableOffset.MajorVersion = ConvertBytesToShort(tempBuff[0], tempBuff[1]);
                tableOffset.MinorVersion = ConvertBytesToShort(tempBuff[2], tempBuff[3]);
                tableOffset.NumberOfTables = ConvertBytesToShort(tempBuff[4], tempBuff[5]);

                if ((tableOffset.MajorVersion != 1) || (tableOffset.MinorVersion != 0))
                {
                    return isEntryCreated;
                }

                for (var i = 0; i < tableOffset.NumberOfTables; i++)
                {
                    // Each 16-byte directory entry has the tag in bytes 0-3, the offset in bytes
                    // 8-11 and the length in bytes 12-15, all big-endian.
                    numBytesRead = fStream.Read(tempBuff, 0, TABLE_DIRECTORY_SIZE);
                    for (var j = 0; j < TAG_SIZE; j++)
                    {
                        tableDirectory.SZTag[j] = (char)(tempBuff[j]);
                    }

                    string sTag = new string(tableDirectory.SZTag);
                    if (string.Compare(sTag, "name", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        TtfNameTableHeader nameTableheader = new TtfNameTableHeader();
                        TtfNameRecord nameRecord = new TtfNameRecord();
                        // Seeks to the name table. Its header holds the record count at bytes 2-3
                        // and the string storage offset at bytes 4-5, measured from the start of
                        // the table.
                        tableDirectory.Offset = ConvertBytesToUlong(tempBuff, 8, 11);
                        tableDirectory.Length = ConvertBytesToUlong(tempBuff, 12, 15);
                        var seeked = fStream.Seek((long)tableDirectory.Offset, SeekOrigin.Begin);
                        var read = fStream.Read(tempBuff, 0, NAME_TABLE_HEADER_SIZE);
                        nameTableheader.RecordCount = ConvertBytesToShort(tempBuff[2], tempBuff[3]);
                        nameTableheader.StorageOffset = ConvertBytesToShort(tempBuff[4], tempBuff[5]);
                        for (var iNamePos = 0; iNamePos < Convert.ToInt32(nameTableheader.RecordCount); iNamePos++)
                        {
                            // A name record holds the name ID at bytes 6-7, the string length at
                            // bytes 8-9 and the string's offset inside the storage area at bytes
                            // 10-11.
                            fStream.Read(tempBuff, 0, NAME_RECORD_SIZE);
                            nameRecord.NameId = ConvertBytesToShort(tempBuff[6], tempBuff[7]);
                            nameRecord.StringLength = ConvertBytesToShort(tempBuff[8], tempBuff[9]);
                            nameRecord.StringOffset = ConvertBytesToShort(tempBuff[10], tempBuff[11]);
                            if ((nameRecord.NameId == FONT_POSTSCRIPT_NAME_TAG) ||
                                (nameRecord.NameId == FONT_FAMILY_NAME_TAG))
                            {
                                // The position after the record is saved and restored after the
                                // string is read, so the next 12-byte record is read in sequence.
                                // The string lies at table offset plus storage offset plus string
                                // offset.
                                var savedPos = fStream.Position;
                                fStream.Seek(
                                    (long)tableDirectory.Offset + nameRecord.StringOffset +
                                    nameTableheader.StorageOffset, SeekOrigin.Begin);
                                fStream.Read(tempBuff, 0, Convert.ToInt32(nameRecord.StringLength));
                                // Each byte becomes one char. A string whose first byte is zero,
                                // as in two-byte big-endian text whose first character is below
                                // 256, is skipped, and a later record with the same ID overwrites
                                // an earlier one.
                                if (tempBuff[0] != (byte)'\0')
                                {
                                    for (var iTemp = 0; iTemp < Convert.ToInt32(nameRecord.StringLength); ++iTemp)
                                    {
                                        szUniTag[iTemp] = (char)(tempBuff[iTemp]);
                                    }
                                    sTag = new string(szUniTag, 0, Convert.ToInt32(nameRecord.StringLength));
                                    switch (nameRecord.NameId)
                                    {
                                        case FONT_FAMILY_NAME_TAG:
                                            {
                                                linkedFont.FaceName = sTag;
                                                break;
                                            }
                                        case FONT_POSTSCRIPT_NAME_TAG:
                                            {
                                                linkedFont.PSName = sTag;
                                                break;
                                            }
                                    }
                                }
                                // Go back to the saved position when operation is completed.
                                fStream.Seek(savedPos, SeekOrigin.Begin); // go back to previous position
                            }
                        }
                    }
                    else if (string.Compare(sTag, "OS/2", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // The saved position lets the directory loop continue with the next
                        // 16-byte entry after the OS/2 value is read.
                        var savedPos = fStream.Position;

                        //// The font style is stored in the os/2 table.
                        tableDirectory.Offset = ConvertBytesToUlong(tempBuff, 8, 11);
                        tableDirectory.Length = ConvertBytesToUlong(tempBuff, 12, 15);
                        // The style is read 44 bytes into the OS/2 table and cast to FontStyle
                        // with no masking, so a stored 3 gives Bold | Italic.
                        tableDirectory.Offset += 44;
                        var seeked = fStream.Seek((long)tableDirectory.Offset, SeekOrigin.Begin);
                        var val1 = fStream.ReadByte();
                        var val2 = fStream.ReadByte();

                        linkedFont.Style = (FontStyle)((val1 * 256) + val2);

                        // Go back to the saved position when operation is completed.
                        var seeked1 = fStream.Seek(savedPos, SeekOrigin.Begin);
                    }
                }
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return isEntryCreated;
        }

        //// get the font PSName from the fonts stored in fon format
        private static void GetFontNameForFON(string fon, ref FontPropertyType linkedFont)
        {
            // Reads two zero-terminated strings in a row, starting at byte 210. The first becomes
            // FaceName and, with ".fon" added, FileName; the second becomes PSName. Each byte maps
            // to one char, and Style is left at its default.
            string getit = string.Empty;
            int charRead;
            FileStream fStream = null;

            try
            {
                fStream = new FileStream(fon, FileMode.Open, FileAccess.Read);
                fStream.Seek(210, SeekOrigin.Begin);
                charRead = fStream.ReadByte();
                while (charRead != 0)
                {
                    getit += ((char)charRead);
                    charRead = fStream.ReadByte();
                }

                linkedFont.FaceName = getit;
                linkedFont.FileName = getit + ".fon";

                //Read characters till empty position found
                charRead = fStream.ReadByte();
                getit = string.Empty;
                while (charRead != 0)
                {
                    getit += ((char)charRead);
                    charRead = fStream.ReadByte();
                }
                linkedFont.PSName = getit;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
        }

        /// <summary>
        /// Folds bytes iStart through iEnd, inclusive, into a big-endian unsigned integer, so bytes
        /// 00 00 01 2C give 300. Only the last eight bytes of a longer range remain, since earlier
        /// ones shift out.
        /// </summary>
        private static ulong ConvertBytesToUlong(byte[] arBytes, int iStart, int iEnd)
        {
            ulong lOutVal = 0;
            for (int i = iStart; i <= iEnd; i++)
            {
                lOutVal <<= 8;
                lOutVal |= arBytes[i];
            }
            return lOutVal;
        }

        /// <summary>
        /// Joins two bytes big-endian: 0x01 and 0x02 give 0x0102, which is 258.
        /// </summary>
        private static ushort ConvertBytesToShort(Byte b1, Byte b2)
        {
            var classGroup = (ushort)((b1 << 8) | b2);
            return classGroup;
        }

        #endregion


        private static void BisectList(IList<float> wList, IList<IxtadorPoint> controlPoints, IList<float> weights,
            IList<IxtadorPoint[]> bezierCurves)
        {
            //Algorithm - First calculate whether the passed knotSpan count is larger than control points count.
            // Consider knot span 2 and CP's 2. Degree will be 0
            //If so proceed, calculate the knot span and find number of curves required. There will be 
            //(s-p) number of curves where s is the knot span and p is the control points. Clamped knot vectors 
            //have ends set to multiplicity where multiplicity is equal to degree. 
            //Another way to find degree is to subtract number of control points from knot span and subtract one from it
            // so, P = s - n - 1, where P is degree, s is knot span and n is number of control points.
            //Once the curve count is determined further check if curve count > 1. If so, bisect the curve using the 
            //knot vector values (w-list) from knots. Pre Multiply all the control points by the weights and bisect them.
            //Once the curves are calculated via bisecting them, weights obtained after bisecting are divided from 
            //the control point values. 

            int m = wList.Count - 1;
            int n = controlPoints.Count - 1;
            // getBezierCount is the knot count minus the point count minus one, which is the
            // spline degree: 11 knots and 7 points give 3. It chooses the branch below: 2 is
            // elevated, 3 is kept, and higher values are reduced. Values of 0 or less add nothing.
            int getBezierCount = m - n - 1;
            List<IxtadorPoint[]> segmentedControlPoints = new List<IxtadorPoint[]>();

            //Create new Bezier curves, if more than one curve is required
            if (getBezierCount > 0)
            {
                // Converts each point to weighted coordinates in place. RemoveKnots divides the
                // weights back out only for the segment points it creates, so the caller's own
                // point objects stay multiplied.
                for (int b1 = 0; b1 < controlPoints.Count; b1++)
                {
                    controlPoints[b1].X = controlPoints[b1].X * weights[b1];
                    controlPoints[b1].Y = controlPoints[b1].Y * weights[b1];
                    controlPoints[b1].Z = controlPoints[b1].Z * weights[b1];
                }


                // Passes n and the degree. RemoveKnots fills segmentedControlPoints with arrays of
                // degree + 1 points each.
                RemoveKnots(n, getBezierCount, wList, controlPoints, weights, segmentedControlPoints);

                if (getBezierCount == 2) //Quadratic
                {
                    // These two points are overwritten for every segment and cloned into each new
                    // array, so no two segments share them.
                    IxtadorPoint qCurvePoint0 = new IxtadorPoint();
                    IxtadorPoint qCurvePoint1 = new IxtadorPoint();

                    for (int b2 = 0; b2 < segmentedControlPoints.Count; b2++)
                    {
                        var newBezierPoints = new IxtadorPoint[4];


                        IxtadorPoint[] segmentCtrlPoint = segmentedControlPoints[b2];
                        ConvertQuadraticToCubicBezier(segmentCtrlPoint[0], segmentCtrlPoint[1], segmentCtrlPoint[2],
                            qCurvePoint0, qCurvePoint1);


                        newBezierPoints[0] = segmentCtrlPoint[0].Clone();
                        newBezierPoints[1] = qCurvePoint0.Clone();
                        newBezierPoints[2] = qCurvePoint1.Clone();
                        newBezierPoints[3] = segmentCtrlPoint[2].Clone();
                        bezierCurves.Add(newBezierPoints);
                    }
                }
                else if (getBezierCount == 3) //Cubic
                {
                    for (int b2 = 0; b2 < segmentedControlPoints.Count; b2++)
                    {
                        bezierCurves.Add(segmentedControlPoints[b2]);
                    }
                }
                else //Higher than cubic
                {
                    List<IxtadorPoint[]> newBezierCtrlPoints = new List<IxtadorPoint[]>();

                    // Lowers every segment by one degree per pass, from getBezierCount down to 4,
                    // copying each reduced array back into its slot. Degree 5 takes two passes, 5
                    // to 4 and then 4 to 3, ending with four points per segment.
                    for (int denomDiff = getBezierCount; denomDiff > 3; denomDiff--)
                    {
                        ReduceDegreeOfBezier(segmentedControlPoints, denomDiff, newBezierCtrlPoints);

                        for (int bCount = 0; bCount < newBezierCtrlPoints.Count; bCount++)
                        {
                            segmentedControlPoints[bCount] = newBezierCtrlPoints[bCount];
                        }

                        newBezierCtrlPoints.Clear();
                    }

                    for (int b2 = 0; b2 < segmentedControlPoints.Count; b2++)
                    {
                        bezierCurves.Add(segmentedControlPoints[b2]);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the weighted spline into Bezier segments of degree getBezierCount by inserting
        /// knots until each interior knot value is repeated that many times. Here weights is the
        /// knot vector and controlWeights the point weights. Points and weights are blended
        /// together, each point is finally divided by its weight, and the segments are appended to
        /// removedKnots in order.
        /// </summary>
        private static void RemoveKnots(int knotCount, int getBezierCount, IList<float> weights,
            IList<IxtadorPoint> controlPointsWithWeights, IList<float> controlWeights, IList<IxtadorPoint[]> removedKnots)
        {
            // numPointsRequired is the last knot index, n + degree + 1. a scans the interior knots
            // from index degree + 1, and j holds the knot where the current segment starts.
            int numPointsRequired = knotCount + getBezierCount + 1;
            int j = getBezierCount;
            int a = getBezierCount + 1;
            int b;
            float numerator;
            float alpha;
            float[] alphas = new float[getBezierCount + 1];
            IxtadorPoint[] Pw = new IxtadorPoint[getBezierCount + 1];
            float[] W = new float[getBezierCount + 1];
            IxtadorPoint[] Pow = new IxtadorPoint[getBezierCount - 1];
            float[] Wo = new float[getBezierCount - 1];
            List<float[]> weightsList = new List<float[]>();
            bool complete = false;

            // The first segment starts as copies of the first degree + 1 weighted points and their
            // weights.
            for (int i = 0; i <= getBezierCount; i++)
            {
                Pw[i] = controlPointsWithWeights[i].Clone();
                W[i] = controlWeights[i];
            }


            while (a < numPointsRequired)
            {
                int i = a;

                // Moves a to the end of a run of equal knots; b then holds the run's multiplicity,
                // so two equal knots give b = 2.
                while ((a < numPointsRequired) && (weights[a + 1] == weights[a]))
                {
                    a++;
                }

                b = (a - i + 1);

                // A run that is already repeated degree times needs no insertion. Otherwise degree
                // - b insertions are made, so a single knot of a cubic needs two.
                if (b < getBezierCount)
                {
                    alphas = new float[getBezierCount - b];

                    numerator = weights[a] - weights[j];

                    // Each alpha is (knot[a] - knot[j]) / (knot[j + count] - knot[j]), the blend
                    // ratio for one affected point.
                    for (int countj = getBezierCount; countj > b; countj--)
                    {
                        alphas[countj - b - 1] = numerator / (weights[j + countj] - weights[j]);
                    }

                    int ov = getBezierCount - b;

                    for (int k = 1; k <= ov; k++)
                    {
                        int del = ov - k;
                        int s = b + k;
                        // Updates points from the end down to index s, so each blend still reads
                        // the earlier point before that point changes. W is blended with the same
                        // alpha, keeping the weights in step with the points.
                        for (int l = s, count = getBezierCount; l <= count; --count)
                        {
                            alpha = alphas[count - l];
                            Pw[count].X = alpha * Pw[count].X + (1.0f - alpha) * Pw[count - 1].X;
                            Pw[count].Y = alpha * Pw[count].Y + (1.0f - alpha) * Pw[count - 1].Y;
                            Pw[count].Z = alpha * Pw[count].Z + (1.0f - alpha) * Pw[count - 1].Z;
                            W[count] = alpha * W[count] + (1.0f - alpha) * W[count - 1];
                        }

                        if (a < numPointsRequired)
                        {
                            // The last point after each insertion is saved at index del, filling
                            // the buffer from the back, to become a starting point of the next
                            // segment.
                            Pow[del] = Pw[getBezierCount].Clone();
                            Wo[del] = W[getBezierCount];
                        }
                    }
                }


                // The finished arrays are stored by reference, and new arrays are created so later
                // writes do not change the stored segment.
                removedKnots.Add(Pw);
                weightsList.Add(W);
                Pw = new IxtadorPoint[getBezierCount + 1];
                W = new float[getBezierCount + 1];

                //Collect knots 
                for (int k = 0; k < Pow.Length; k++)
                {
                    if (Pow[k] != null)
                    {
                        Pw[k] = Pow[k].Clone();
                        W[k] = Wo[k];
                    }
                }

                // The saved points have filled the low indices of the next segment; the save
                // buffers are now reset for the next run of knots.
                Pow = new IxtadorPoint[getBezierCount - 1];
                Wo = new float[getBezierCount - 1];


                if (a < numPointsRequired)
                {
                    // The rest of the next segment, indices degree - b to degree, comes from the
                    // original weighted points at a - degree + l. Running past the last point sets
                    // complete, which ends the decomposition.
                    for (int l = (getBezierCount - b); l <= getBezierCount; l++)
                    {
                        var loc = a - getBezierCount + l;

                        if ((l >= 0) && (loc < controlPointsWithWeights.Count))
                        {
                            Pw[l] = controlPointsWithWeights[loc].Clone();
                            W[l] = controlWeights[loc];
                        }

                        if (loc >= controlPointsWithWeights.Count)
                        {
                            complete = true;
                            break;
                        }
                    }

                    // j moves to the knot just handled, and a moves to the next knot.
                    j = a;
                    a += 1;
                }

                if (complete)
                {
                    break;
                }
            }

            // Divides out the weights, turning each segment's weighted points back into ordinary
            // coordinates.
            for (int k = 0; k < removedKnots.Count; k++)
            {
                Pw = removedKnots[k];
                W = weightsList[k];
                for (int l = 0; l < (getBezierCount + 1); l++)
                {
                    Pw[l].X /= W[l];
                    Pw[l].Y /= W[l];
                    Pw[l].Z /= W[l];
                }
            }
        }

        /// <summary>
        /// Returns the first vertex whose coordinates differ from curPoint, checking indices 1-3
        /// for k = 2, indices 2-3 for k = 3, and only index 3 for k = 4. It returns null when all
        /// of them are equal or absent, or when curPoint is null. For vertices A, A, B, C and k =
        /// 2, index 1 is skipped and B is returned.
        /// </summary>
        private static IxtadorPoint FindNextUnique(IxtadorPoint curPoint, int k, IList<IxtadorPoint> vertices)
        {
            if (curPoint != null)
            {
                if (k == 2)
                {
                    if (1 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[1]))
                            return vertices[1];
                    }

                    if (2 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[2]))
                            return vertices[2];
                    }

                    if (3 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[3]))
                            return vertices[3];
                    }
                }
                else if (k == 3)
                {
                    if (2 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[2]))
                            return vertices[2];
                    }

                    if (3 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[3]))
                            return vertices[3];
                    }
                }
                else if (k == 4)
                {
                    if (3 < vertices.Count)
                    {
                        if (!curPoint.EqualXYZ(vertices[3]))
                            return vertices[3];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Intersects segment pt1-pt2 with segment pt3-pt4 in X and Y. valA and valB are the
        /// positions along each segment, and only a crossing strictly inside both counts, so
        /// touching ends and parallel or collinear segments give null. (0,0)-(2,2) against
        /// (0,2)-(2,0) gives a denominator of -8, both values 0.5 and the point (1,1); Z is not
        /// set.
        /// </summary>
        private static IxtadorPoint FindIntersectionPoint(IxtadorPoint pt1, IxtadorPoint pt2, IxtadorPoint pt3, IxtadorPoint pt4)
        {
            double numeratorA, numeratorB, innerDenom, valA, valB, ay1, ax1, bx3, by3, bx2, by2;
            IxtadorPoint intersectPoint = null;

            ay1 = pt1.Y - pt3.Y;
            ax1 = pt1.X - pt3.X;
            bx2 = pt4.X - pt3.X;
            by2 = pt4.Y - pt3.Y;
            bx3 = pt2.X - pt1.X;
            by3 = pt2.Y - pt1.Y;

            numeratorA = (bx2*ay1) - (by2*ax1);
            numeratorB = (bx3*ay1) - (by3*ax1);
            innerDenom = (by2*bx3) - (bx2*by3);

            if (innerDenom != 0)
            {
                valA = numeratorA/innerDenom;
                valB = numeratorB/innerDenom;

                if ((valA > 0) && (valA < 1) && (valB > 0) && (valB < 1))
                {
                    intersectPoint = new IxtadorPoint();
                    intersectPoint.X = (float)(pt1.X + (valA * bx3));
                    intersectPoint.Y = (float)(pt1.Y + (valA * by3));

                }
            }

            return intersectPoint;
        }

        /// <summary>
        /// Chooses the default font: first from the config file beside the assembly, then a
        /// built-in font name, then the first installed family. Errors while reading the config are
        /// rethrown. A .ttf result becomes a face name, and a file with any other extension and no
        /// directory becomes a path in the Fonts folder beside the assembly.
        /// </summary>
        private static string GetDefaultFontFromConfigFile()
        {
            var dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            var fileName = Path.Combine(dir, ResourceStrings.FileConversionConfigFileName);
            string defaultFont = string.Empty;
            const string builtInDefaultFont = "SimSun";
            var xmlDoc = new XmlDocument();
            var counter = 0;
            bool validDefaultFontFound = false;

            if (File.Exists(fileName))
            {
                try
                {
                    xmlDoc.Load(fileName);
                    var nodes = xmlDoc.GetElementsByTagName("Options");
                    if (nodes.Count > 0)
                    {
                        // Walks the Options elements in order, looking for one whose first child
                        // is the alias element with text "Fonts". The loop ends on an element with
                        // no children or once a candidate passes IsFontExist.
                        while (validDefaultFontFound != true)
                        {
                            if (nodes[counter].ChildNodes.Count <= 0) break;

                            XmlNode childNode = nodes[counter].ChildNodes[0];
                            if (childNode.Name == XMLConstants.XML_ALIAS)
                            {
                                if (childNode.InnerText == "Fonts")
                                {
                                    for (var childCount = 0;
                                        childCount < nodes[counter].ChildNodes.Count;
                                        childCount++)
                                    {
                                        // Candidates start at the third child. XmlNodeList returns
                                        // null past its last item, and the null check skips those
                                        // indexes.
                                        childNode = nodes[counter].ChildNodes[2 + childCount];
                                        if (childNode != null)
                                        {
                                            defaultFont = childNode.InnerText;
                                            if (IsFontExist(defaultFont))
                                            {
                                                validDefaultFontFound = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            counter++;
                        }
                    }

                    // defaultFont holds the last candidate read even when IsFontExist rejected it.
                    // Any non-empty value is returned here without falling back.
                    if (!string.IsNullOrEmpty(defaultFont))
                    {
                        if (Path.GetExtension(defaultFont).ToUpperInvariant() == ".TTF")
                        {
                            defaultFont = GetFontFaceNameFromFileName(defaultFont);
                        }
                        else if (string.IsNullOrEmpty(Path.GetExtension(defaultFont)) == false)
                        {
                            if (string.IsNullOrEmpty(Path.GetDirectoryName(defaultFont)))
                            {
                                defaultFont = Path.Combine(Path.Combine(dir, "Fonts"), defaultFont);
                            }
                        }
                        return defaultFont;
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            // Reached when the config file is missing or gives no candidate text.
            if (IsFontExist(builtInDefaultFont))
            {
                return builtInDefaultFont;
            }

            // If we haven't returned before this, means the built-in Default Font doesn't exist either
            // at the installation-location or in the Control Panel->Fonts.
            // So we return the first font in the list.

            using (var fonts = new System.Drawing.Text.InstalledFontCollection())
            {
                // Index 0 is the first family in the installed collection's order, used when the
                // built-in name is not installed either.
                string fontName = fonts.Families[0].Name;
                return fontName;
            }
        }

        private static void SetFontsListToDefaultFont(Dictionary<string, string> fontsList, string defaultFont)
        {
            // Works on a copy of the keys, so values can be reassigned without enumerating the
            // dictionary while it changes.
            var fontsCollection = new List<string>(fontsList.Keys);
            for (int i = 0; i < fontsCollection.Count; i++)
            {
                var key = fontsCollection[i];
                fontsList[key] = defaultFont;
            }
        }

        /// <summary>
        /// Checks each value in turn. An empty value, or one IsFontExist cannot find, becomes the
        /// default. A .ttf value, or one with no extension, becomes a face name, and a bare file
        /// name with any other extension becomes a path in the Fonts folder beside the assembly.
        /// Other paths stay as they are.
        /// </summary>
        private static void CheckSubstitutedFontList(Dictionary<string, string> fontsList, string defaultFont)
        {
            var fontsCollection = new List<string>(fontsList.Keys);
            string fontFileName;
            for (var i = 0; i < fontsCollection.Count; i++)
            {
                var key = fontsCollection[i];
                fontFileName = fontsList[key];
                if (string.IsNullOrEmpty(fontFileName))
                {
                    fontsList[key] = defaultFont;
                    continue;
                }

                if (!IsFontExist(fontFileName))
                {
                    fontsList[key] = defaultFont;
                    continue;
                }

                if (string.IsNullOrEmpty(Path.GetExtension(fontFileName)) ||
                    Path.GetExtension(fontFileName).ToUpperInvariant() == ".TTF")
                {
                    // For a .ttf value this loads the file from the Windows Fonts folder. A load
                    // error propagates out of this method, and the later keys are left
                    // unprocessed.
                    fontsList[key] = GetFontFaceNameFromFileName(fontFileName);
                    continue;
                }

                if (string.IsNullOrEmpty(Path.GetDirectoryName(fontFileName)))
                {
                    var dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    fontsList[key] = Path.Combine(Path.Combine(dir, "Fonts"), fontFileName);
                }
            }
        }

        /// <summary>
        /// Evaluates the cubic Bernstein form at futureT in X and Y: at 0.5 the weights are 1/8,
        /// 3/8, 3/8 and 1/8. It reads the first four points, and the result's Z is not set.
        /// </summary>
        private static IxtadorPoint CalculateBezierPointAt(IList<IxtadorPoint> controlPoints, float futureT)
        {
            IxtadorPoint fPoint = new IxtadorPoint();

            var inverseT = 1 - futureT;

            fPoint.X = (controlPoints[0].X * inverseT * inverseT * inverseT) +
                       (3 * controlPoints[1].X * inverseT * inverseT * futureT) +
                       (3 * controlPoints[2].X * inverseT * futureT * futureT) +
                       (controlPoints[3].X * futureT * futureT * futureT);
            fPoint.Y = (controlPoints[0].Y * inverseT * inverseT * inverseT) +
                       (3 * controlPoints[1].Y * inverseT * inverseT * futureT) +
                       (3 * controlPoints[2].Y * inverseT * futureT * futureT) +
                       (controlPoints[3].Y * futureT * futureT * futureT);
            return fPoint;
        }

        /// <summary>
        /// Walks the directory the same way as GetFontNameForTTF, but takes the style from OS/2
        /// bits by priority: Bold | Italic when bits 1 and 2 are both set, then Bold, then Italic,
        /// then Underline for bit 4. A value of 5 gives Bold, since Underline is never combined
        /// with another flag.
        /// </summary>
        private static bool GetFontNameAndStyleForTTF(string fontFile, ref FontPropertyType linkedFont)
        {
            const int maxBuffSize = 100;

            FileStream fStream = null;
            bool isEntryCreated = false;

            TtfOffsetTable tableOffset = new TtfOffsetTable();
            tableOffset.MajorVersion = 0;
            tableOffset.MinorVersion = 0;
            tableOffset.NumberOfTables = 0;
            byte[] tempBuff = new byte[maxBuffSize];
            char[] szUniTag = new char[maxBuffSize];
            TtfTableDirectory tableDirectory = new TtfTableDirectory();
            tableDirectory.SZTag = new char[TAG_SIZE];
            tableDirectory.Checksum = 0;
            tableDirectory.Offset = 0;
            tableDirectory.Length = 0;

            try
            {
                fStream = new FileStream(fontFile, FileMode.Open, FileAccess.Read);

                // The file name is everything after the last backslash. With no backslash,
                // LastIndexOf gives -1 and the whole string is kept.
                var index = fontFile.LastIndexOf("\\", StringComparison.Ordinal);
                var fileLength = fontFile.Length;
                var fileName = fontFile.Substring(index + 1, fileLength - index - 1);
                linkedFont.FileName = fileName;

                var numBytesRead = fStream.Read(tempBuff, 0, TABLE_OFFSET_SIZE);
                tableOffset.MajorVersion = CombineBytesToShort(tempBuff[0], tempBuff[1]);
                tableOffset.MinorVersion = CombineBytesToShort(tempBuff[2], tempBuff[3]);
                tableOffset.NumberOfTables = CombineBytesToShort(tempBuff[4], tempBuff[5]);
                if ((tableOffset.MajorVersion != 1) || (tableOffset.MinorVersion != 0))
                {
                    return isEntryCreated;
                }

                for (int i = 0; i < tableOffset.NumberOfTables; i++)
                {
                    numBytesRead = fStream.Read(tempBuff, 0, TABLE_DIRECTORY_SIZE);

                    for (int j = 0; j < tableDirectory.SZTag.Length; j++)
                    {
                        tableDirectory.SZTag[j] = (char)(tempBuff[j]);
                    }

                    string sTag = new string(tableDirectory.SZTag);
                    if (string.Compare(sTag, FONT_NAME_TABLE_TAG, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        tableDirectory.Offset = CombineBytesToUlong(tempBuff, 8, 11);
                        tableDirectory.Length = CombineBytesToUlong(tempBuff, 12, 15);
                        var seeked = fStream.Seek((long)tableDirectory.Offset, SeekOrigin.Begin);
                        TtfNameTableHeader nameTableheader = new TtfNameTableHeader();
                        var read1 = fStream.Read(tempBuff, 0, NAME_TABLE_HEADER_SIZE);
                        nameTableheader.RecordCount = CombineBytesToShort(tempBuff[2], tempBuff[3]);
                        nameTableheader.StorageOffset = CombineBytesToShort(tempBuff[4], tempBuff[5]);
                        TtfNameRecord nameRecord = new TtfNameRecord();
                        for (int iNamePos = 0; iNamePos < nameTableheader.RecordCount; iNamePos++)
                        {
                            int read = fStream.Read(tempBuff, 0, NAME_RECORD_SIZE);
                            nameRecord.NameId = CombineBytesToShort(tempBuff[6], tempBuff[7]);
                            nameRecord.StringLength = CombineBytesToShort(tempBuff[8], tempBuff[9]);
                            nameRecord.StringOffset = CombineBytesToShort(tempBuff[10], tempBuff[11]);
                            if ((nameRecord.NameId == FONT_FAMILY_NAME_TAG) ||
                                (nameRecord.NameId == FONT_POSTSCRIPT_NAME_TAG))
                            {
                                long savedPos = fStream.Position;
                                var seeked3 = fStream.Seek(
                                    (long)tableDirectory.Offset + nameRecord.StringOffset +
                                    nameTableheader.StorageOffset, SeekOrigin.Begin);
                                var read2 = fStream.Read(tempBuff, 0, nameRecord.StringLength);
                                if (tempBuff[0] != 0)
                                {
                                    for (var iTemp = 0; iTemp < nameRecord.StringLength; ++iTemp)
                                    {
                                        szUniTag[iTemp] = (char)(tempBuff[iTemp]);
                                    }

                                    sTag = new string(szUniTag, 0, nameRecord.StringLength);
                                    switch (nameRecord.NameId)
                                    {
                                        case FONT_FAMILY_NAME_TAG:
                                            {
                                                linkedFont.FaceName = sTag;
                                                break;
                                            }
                                        case FONT_POSTSCRIPT_NAME_TAG:
                                            {
                                                linkedFont.PSName = sTag;
                                                break;
                                            }
                                    }
                                }
                                var seeked2 = fStream.Seek(savedPos, SeekOrigin.Begin);
                            }
                        }
                    }
                    else if (string.Compare(sTag, FONT_PALLETE_TAG, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        long savedPos = fStream.Position;

                        // The font style is stored in the os/2 table.
                        tableDirectory.Offset = CombineBytesToUlong(tempBuff, 8, 11);
                        tableDirectory.Length = CombineBytesToUlong(tempBuff, 12, 15);
                        tableDirectory.Offset += 44;
                        var seeked = fStream.Seek((long)tableDirectory.Offset, SeekOrigin.Begin);

                        int nValue = fStream.ReadByte();
                        int nValue1 = fStream.ReadByte();
                        // ReadByte returns -1 at the end of the stream, and adding 256 turns that
                        // into 255 before the shift.
                        if (nValue < 0)
                            nValue += 256;
                        // Combines the two bytes big-endian: 0x00 and 0x03 give 3.
                        nValue = nValue << 8;
                        nValue1 = nValue + nValue1;
                        // When none of the three bits is set, Style keeps its previous value,
                        // which is Regular for a new struct.
                        if (((nValue1 & FONTSTYLE_BOLD) != 0) && ((nValue1 & FONTSTYLE_ITALIC) != 0))
                        {
                            linkedFont.Style = FontStyle.Bold | FontStyle.Italic;
                        }
                        else if ((nValue1 & FONTSTYLE_BOLD) != 0)
                        {
                            linkedFont.Style = FontStyle.Bold;
                        }
                        else if ((nValue1 & FONTSTYLE_ITALIC) != 0)
                        {
                            linkedFont.Style = FontStyle.Italic;
                        }
                        else if ((nValue1 & FONTSTYLE_UNDERLINE) != 0)
                        {
                            linkedFont.Style = FontStyle.Underline;
                        }

                        // Restores the directory position, so the next 16-byte entry is read in
                        // order.
                        var seeked2 = fStream.Seek(savedPos, SeekOrigin.Begin);
                    }
                }
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }

            return isEntryCreated;
        }

        /// <summary>
        /// Uses the same fixed-offset reading as GetFontNameForFON. FaceName and FileName come from
        /// the first zero-terminated string at byte 210, and PSName comes from the next one.
        /// </summary>
        private static bool ReadFontNameFromFON(string fon, ref FontPropertyType linkedFont)
        {
            string sFontName = string.Empty;
            int iCharRead;

            FileStream fStream = null;

            bool bReturn = false;
            try
            {
                fStream = new FileStream(fon, FileMode.Open, FileAccess.Read);

                var seeked = fStream.Seek(210, SeekOrigin.Begin);
                iCharRead = fStream.ReadByte();
                sFontName = string.Empty;

                while (iCharRead != 0)
                {
                    sFontName += ((char) iCharRead);
                    iCharRead = fStream.ReadByte();
                }

                linkedFont.FaceName = sFontName;

                linkedFont.FileName = sFontName + ".fon";

                iCharRead = fStream.ReadByte();
                sFontName = string.Empty;
                while (iCharRead != 0)
                {
                    sFontName += ((char) iCharRead);
                    iCharRead = fStream.ReadByte();
                }
                linkedFont.PSName = sFontName;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }

            return bReturn;
        }

        /// <summary>
        /// The same big-endian join as ConvertBytesToShort: 0x00 and 0x11 give 17.
        /// </summary>
        private static ushort CombineBytesToShort(byte b1, byte b2)
        {
            var classGroup = (ushort)((b1 << 8) | b2);
            return classGroup;
        }

        /// <summary>
        /// The same big-endian fold as ConvertBytesToUlong, over bytes iStart through iEnd
        /// inclusive.
        /// </summary>
        private static ulong CombineBytesToUlong(byte[] arBytes, int iStart, int iEnd)
        {
            ulong lOutVal = 0;
            for (int i = iStart; i <= iEnd; i++)
            {
                lOutVal <<= 8;
                lOutVal |= arBytes[i];
            }

            return lOutVal;
        }
    }
}
