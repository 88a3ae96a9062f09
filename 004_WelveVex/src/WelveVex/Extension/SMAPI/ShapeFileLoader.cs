/*
 * Reads shape files by picking a reader from the file extension, listening to that reader's events
 * to build a text log, and turning the resulting shape document into one of several outputs. Each
 * public Read method creates a fresh loader, and its ReadShapeDocument stores the caller's log and
 * file name before the reader runs, so the event handlers can write to that log and name the file
 * during reading. The document is then converted to a FileDocument or to scan layers, or returned
 * as framework layers, which may first be scaled in place to a target unit. Static delegate fields
 * wrap those Read methods, and reflection properties expose private forwarding methods that call
 * through them.
 */
#define CODE_ANALYSIS

namespace WelveVex.Extension.SMAPI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Text;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using WelveVex.Extension.SMAPI.Files;
    using WelveVex.Extension.SMAPI.License;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers;
    using Ixtador.Framework;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// One instance serves a single read: the static Read methods each create a new loader, so the
    /// per-read state below is never shared between calls.
    /// </summary>
    internal class ShapeFileLoader
    {
        /// <summary>
        /// Set by ReadShapeDocument before the reader runs; GetShortFileName uses it to label log
        /// lines while reading.
        /// </summary>
        private string fileName;
        /// <summary>
        /// The caller's log, stored by ReadShapeDocument; Log and OnUnsupportedVersion append to it
        /// directly, so the caller sees every message in its own builder.
        /// </summary>
        private StringBuilder readingLog;
        /// <summary>
        /// Each delegate type below has the same signature as one public Read method, so that
        /// method can be bound to it in the static constructor.
        /// </summary>
        private delegate FileDocument ReadFileHandler(string fileName, StringBuilder fileReadingLog);
        private delegate IList<WelveVex.ScanDevice.ScanLayer> ReadScanLayersHandler(string fileName, StringBuilder fileReadingLog);
        private delegate IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayersHandler(string fileName, StringBuilder fileReadingLog);
        private delegate IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayersWithUnitsHandler(string fileName, StringBuilder fileReadingLog, DistanceUnit unit);
        /// <summary>
        /// Assigned once in the static constructor and read only by the matching private forwarding
        /// method.
        /// </summary>
        private static readonly ReadFileHandler readFileRoutine;
        private static readonly ReadScanLayersHandler readScanLayersRoutine;
        private static readonly ReadIxtadorLayersHandler readIxtadorLayersRoutine;
        private static readonly ReadIxtadorLayersWithUnitsHandler readIxtadorLayersWithUnitsRoutine;

#pragma warning disable CA1810
        /// <summary>
        /// Binds each static delegate field to its public Read method; the fields are readonly, so
        /// they can only be set here or in a field initializer.
        /// </summary>
        static ShapeFileLoader()
#pragma warning restore CA1810
        {
            ShapeFileLoader.readFileRoutine = new ShapeFileLoader.ReadFileHandler(ShapeFileLoader.ReadFile);
            ShapeFileLoader.readScanLayersRoutine = new ShapeFileLoader.ReadScanLayersHandler(ShapeFileLoader.ReadScanLayers);
            ShapeFileLoader.readIxtadorLayersRoutine = new ShapeFileLoader.ReadIxtadorLayersHandler(ShapeFileLoader.ReadIxtadorLayers);
            ShapeFileLoader.readIxtadorLayersWithUnitsRoutine = new ShapeFileLoader.ReadIxtadorLayersWithUnitsHandler(ShapeFileLoader.ReadIxtadorLayersWithUnits);
        }

        /// <summary>
        /// Looks up the private static ReadFileRoutine by name through reflection; NonPublic and
        /// Static must match how it is declared, or GetMethod returns null.
        /// </summary>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "ReadFile...")]
        public static MethodInfo ReadFileMethod
        {
            get
            {
                return typeof(ShapeFileLoader).GetMethod(nameof(ReadFileRoutine), BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Same lookup as ReadFileMethod, but for ReadScanLayersRoutine, which forwards to
        /// ReadScanLayers.
        /// </summary>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "ReadFile...")]
        public static MethodInfo ReadScanLayersMethod
        {
            get
            {
                return typeof(ShapeFileLoader).GetMethod(nameof(ReadScanLayersRoutine), BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Same lookup as ReadFileMethod, but for ReadIxtadorLayersRoutine, which forwards to
        /// ReadIxtadorLayers.
        /// </summary>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "ReadFile...")]
        public static MethodInfo ReadIxtadorLayersMethod
        {
            get
            {
                return typeof(ShapeFileLoader).GetMethod(nameof(ReadIxtadorLayersRoutine), BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Same lookup as ReadFileMethod, but for ReadIxtadorLayersWithUnitsRoutine, whose extra
        /// DistanceUnit parameter must be passed when the MethodInfo is invoked.
        /// </summary>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "ReadFile...")]
        public static MethodInfo ReadIxtadorLayersWithUnitsMethod
        {
            get
            {
                return typeof(ShapeFileLoader).GetMethod(nameof(ReadIxtadorLayersWithUnitsRoutine), BindingFlags.NonPublic | BindingFlags.Static);
            }
        }

        /// <summary>
        /// Private forwarding methods are the targets of the reflection properties above; each one
        /// calls its delegate field and returns that result unchanged.
        /// </summary>
        private static FileDocument ReadFileRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return ShapeFileLoader.readFileRoutine(fileName, fileReadingLog);
        }

        private static IList<WelveVex.ScanDevice.ScanLayer> ReadScanLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return ShapeFileLoader.readScanLayersRoutine(fileName, fileReadingLog);
        }

        private static IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return ShapeFileLoader.readIxtadorLayersRoutine(fileName, fileReadingLog);
        }

        private static IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayersWithUnitsRoutine(string fileName, StringBuilder fileReadingLog, DistanceUnit unit)
        {
            return ShapeFileLoader.readIxtadorLayersWithUnitsRoutine(fileName, fileReadingLog, unit);
        }

        /// <summary>
        /// Null or empty messages are dropped, so handlers can pass reader output straight through
        /// without checking it.
        /// </summary>
        private void Log(string message)
        {
            if (string.IsNullOrEmpty(message) == false)
            {
                this.readingLog.AppendLine(message);
            }
        }

        /// <summary>
        /// The format is checked but the arguments are not; the text is built with the current
        /// culture and written as one line.
        /// </summary>
        private void Log(string format, params string[] args)
        {
            if (string.IsNullOrEmpty(format) == false)
            {
                this.readingLog.AppendLine(string.Format(CultureInfo.CurrentCulture, format, args));
            }
        }

        /// <summary>
        /// Maps the upper-cased extension to a reader; ".ccd" and ".CCD" pick the same reader. An
        /// unknown or empty extension, for example a file with no dot, falls through and returns
        /// null, which ReadShapeDocument reports as an unsupported extension.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static Ixtador.Conversion.Files.Readers.FileReader CreateFileReader(string fileName)
        {
            string extension = Path.GetExtension(fileName);

            #region Switch of file type
            switch (extension.ToUpper(CultureInfo.CurrentCulture))
            {
                case ".CCD":
                    return CadKey7FileReader.New();
                case ".D21":
                    return DprFileReader.New();
                case ".DFX":
                    return DfxFileReader.New();
                // ".D21" and ".DPR" both get a DprFileReader, but here it comes from the
                // constructor, not the New factory.
                case ".DPR":
                    return new DprFileReader();
                case ".DWG":
                    return DwgFileReader.New();
                case ".DXF":
                    return DxfFileReader.New();
                case ".MKR":
                    return ShapimageFileReader.New();
                case ".SHP":
                    return ShapimageFileReader.New();
                case ".SHX":
                    return CadKey7FileReader.New();
                case ".SMA":
                    return SmaFileReader.New();
            }
            #endregion

            return null;
        }

        /// <summary>
        /// A failed read gives an empty FileDocument, not null, so callers learn of failures from
        /// the log and not from a null result.
        /// </summary>
        public static FileDocument ReadFile(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileLoader loader = new ShapeFileLoader();

            ShapeDocument document = loader.ReadShapeDocument(fileName, fileReadingLog);

            FileDocument fileDocument = document == null ? new FileDocument() : ShapeFileLoader.ConvertToFileDocument(document);

            return fileDocument;
        }

        /// <summary>
        /// Returns an empty list when reading fails; ConvertToScanLayers scales the document's
        /// shapes in place before converting them.
        /// </summary>
        public static IList<WelveVex.ScanDevice.ScanLayer> ReadScanLayers(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileLoader loader = new ShapeFileLoader();

            ShapeDocument document = loader.ReadShapeDocument(fileName, fileReadingLog);

            IList<WelveVex.ScanDevice.ScanLayer> scanLayers = document == null ? new List<WelveVex.ScanDevice.ScanLayer>() : ShapeFileLoader.ConvertToScanLayers(document);

            return scanLayers;
        }

        /// <summary>
        /// Returns the document's own Layers list on success, with no conversion or scaling, in the
        /// units the file was read in.
        /// </summary>
        public static IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayers(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileLoader loader = new ShapeFileLoader();

            ShapeDocument document = loader.ReadShapeDocument(fileName, fileReadingLog);

            IList<Ixtador.Framework.Shapes.IxtadorLayer> layers = document == null ? (IList<Ixtador.Framework.Shapes.IxtadorLayer>)new List<Ixtador.Framework.Shapes.IxtadorLayer>() : document.Layers;

            return layers;
        }

        /// <summary>
        /// ScaleShapes accepts a null document, so scaling can run before the null check that picks
        /// the empty list.
        /// </summary>
        public static IList<Ixtador.Framework.Shapes.IxtadorLayer> ReadIxtadorLayersWithUnits(string fileName, StringBuilder fileReadingLog, DistanceUnit unit)
        {
            ShapeFileLoader loader = new ShapeFileLoader();

            ShapeDocument document = loader.ReadShapeDocument(fileName, fileReadingLog);

            // Scales the shapes inside the document, so the returned layers already carry the
            // converted coordinates.
            ShapeFileLoader.ScaleShapes(document, unit);

            IList<Ixtador.Framework.Shapes.IxtadorLayer> layers = document == null ? (IList<Ixtador.Framework.Shapes.IxtadorLayer>)new List<Ixtador.Framework.Shapes.IxtadorLayer>() : document.Layers;

            return layers;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "message")]
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private ShapeDocument ReadShapeDocument(string fileName, StringBuilder fileReadingLog)
        {
            // Both fields must be set before Read, because the event handlers fire during reading
            // and use them.
            this.readingLog = fileReadingLog;
            this.fileName = fileName;

            FileReader fileReader = ShapeFileLoader.CreateFileReader(fileName);

            ShapeDocument document = null;
            string message = string.Empty;

            if (fileReader == null)
            {
                this.Log("Extension not supported...");

                message = "The following files were read:";
            }
            else
            {
                //- Set up the notification events...
                fileReader.ErrorInformationRetrieved += this.OnErrorInformation;

                fileReader.UnsupportedVersion += this.OnUnsupportedVersion;

                fileReader.UnsupportedShape += this.OnUnsupportedShape;

                fileReader.HatchPatternsCreated += this.OnHatchPatternsCreated;

                fileReader.FileInformationRetrieved += this.OnFileInformationRetrieved;

                fileReader.FontsSubstituted += this.OnFontsSubstituted;

                try
                {
                    document = fileReader.Read(fileName);
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch (Exception)
                {
                    // The generic line is written only when nothing was logged yet, so a detailed
                    // message from an error event is not buried under it.
                    if (this.readingLog.Length == 0)
                    {
                        this.Log("An unexpected exception had occurred while reading the file.");
                    }
                }

                if (document == null)
                {
                    message = "The following files were read:";
                }
                else
                {
                    if (this.readingLog.Length > 0)
                    {
                        message = "The following files were read in with the reading log being saved in:";
                    }
                }
            }

            return document;
        }

        /// <summary>
        /// Cm and Mm documents keep a dpi of 1200 and their own unit; any other unit becomes
        /// pixels, with the dpi taken from GetDpi for millimetres and 1200 as the default value.
        /// </summary>
        private static FileDocument ConvertToFileDocument(ShapeDocument document)
        {
            float dpi = 1200F;
            FileDocument fileDocument = new FileDocument();

            switch (document.ShapeDocumentUnits.Unit)
            {
                case Ixtador.Framework.UnitType.Cm:
                    fileDocument.FileUnits = WelveVex.ScanDevice.Base.DistanceUnit.Cm;
                    break;
                case Ixtador.Framework.UnitType.Mm:
                    fileDocument.FileUnits = WelveVex.ScanDevice.Base.DistanceUnit.Mm;
                    break;
                default:
                    dpi = document.ShapeDocumentUnits.GetDpi(DistanceUnit.Mm, 1200F);
                    fileDocument.FileUnits = WelveVex.ScanDevice.Base.DistanceUnit.Px;
                    break;
            }

            foreach (IxtadorLayer layer in document.Layers)
            {
                // Each framework layer gets a scan layer even if no shapes survive, so the
                // FileDocument keeps one layer per source layer.
                ScanLayer scanLayer = layer.ConvertToScanLayer();

                foreach (IxtadorShape shape in layer.Shapes)
                {
                    var scanShapes = shape.ToScanShapes();

                    foreach (ScanShape scanShape in scanShapes)
                    {
                        // Null scan shapes and null results of ScaleShape are skipped instead of
                        // being added.
                        if (scanShape != null)
                        {
                            ScanShape scanShapeConvert = scanShape.ScaleShape(dpi);
                            if (scanShapeConvert != null)
                            {
                                scanLayer.Shapes.Add(scanShapeConvert);
                            }
                        }
                    }
                }

                fileDocument.ScanLayers.Add(scanLayer);
            }

            return fileDocument;
        }

        /// <summary>
        /// Scales every shape of the document in place by one factor derived from the document unit
        /// and the target unit; a null document is ignored.
        /// </summary>
        private static void ScaleShapes(ShapeDocument document, DistanceUnit unit)
        {
            if (document != null)
            {
                // 1200 is used whenever no branch below replaces it, for example a Cm document
                // with a target unit other than Cm or Mm.
                float factor = 1200F;
                switch (document.ShapeDocumentUnits.Unit)
                {
                    case Ixtador.Framework.UnitType.Cm:
                        #pragma warning disable CA1508
                        // For Cm documents, only Cm and Mm targets ask GetDpi for a unit-specific
                        // factor.
                        switch (unit)
                        {
                            case DistanceUnit.Cm:
                                factor = document.ShapeDocumentUnits.GetDpi(DistanceUnit.Cm, 1200F);
                                break;
                            case DistanceUnit.Mm:
                                factor = document.ShapeDocumentUnits.GetDpi(DistanceUnit.Mm, 1200F);
                                break;
                        }
                        #pragma warning restore CA1508
                        break;
                    default:
                        #pragma warning disable CA1508
                        // Non-Cm documents are rescaled only when the suffix is exactly "QM",
                        // matched case-sensitively; every other non-Cm document, Mm included,
                        // keeps the factor 1200.
                        if (document.ShapeDocumentUnits.UnitSuffix != null && document.ShapeDocumentUnits.UnitSuffix.Equals("QM", StringComparison.Ordinal) == true)
                        #pragma warning restore CA1508
                        {
                            // Example: an equivalent pixel of 2 gives 1200 / 2 = 600, and a Mm
                            // target multiplies that by 25.4 to get 15240.
                            factor = 1200F / document.ShapeDocumentUnits.GetEquivalentPixel();

                            if (unit == DistanceUnit.Mm)
                            {
                                factor *= 25.4F;
                            }
                        }
                        break;
                }

                foreach (IxtadorLayer layer in document.Layers)
                {
                    foreach (IxtadorShape shape in layer.Shapes)
                    {
                        // ScaleBy changes the shape itself, so the document's layers hold the
                        // scaled values afterwards.
                        shape.ScaleBy(factor);
                    }
                }
            }
        }

        /// <summary>
        /// Scales every shape in place with a scale of 1 and a dpi of 1200, then collects its scan
        /// shapes into a new layer per source layer.
        /// </summary>
        private static IList<WelveVex.ScanDevice.ScanLayer> ConvertToScanLayers(ShapeDocument document)
        {
            float scale = 1F;
            float dpi = 1200F;
            IList<WelveVex.ScanDevice.ScanLayer> scanLayers = new List<WelveVex.ScanDevice.ScanLayer>();

            Ixtador.Framework.Unit units = document.ShapeDocumentUnits;

#pragma warning disable IDE0059
            switch (units.Unit)
            {
                case Ixtador.Framework.UnitType.Cm:
                    break;
                case Ixtador.Framework.UnitType.Mm:
                    break;
                default:
                    break;
            }
#pragma warning restore IDE0059

            foreach (IxtadorLayer layer in document.Layers)
            {
                ScanLayer scanLayer = new ScanLayer();

                foreach (IxtadorShape shape in layer.Shapes)
                {
                    // Scaling comes before ToScanShapes, so the scan shapes are built from the
                    // scaled geometry, and the source document stays scaled after this call.
                    shape.ScaleByDpi(scale, dpi);

                    IList<ScanShape> scanShapes = shape.ToScanShapes();

                    // A null list is skipped; the entries of a non-null list are added exactly as
                    // returned.
                    if (scanShapes != null)
                    {
                        foreach (ScanShape scanShape in scanShapes)
                        {
                            scanLayer.Shapes.Add(scanShape);
                        }
                    }
                }

                scanLayers.Add(scanLayer);
            }

            return scanLayers;
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static string FontPrefix
        {
            get
            {
                // Combines the current Windows user name with "_EmbEdit_", so the font name built
                // from it differs from user to user.
                return string.Concat(Environment.UserName, "_EmbEdit_");
            }
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private void OnFontsSubstituted(object sender, Ixtador.Conversion.Files.EventArguments.FontsSubstituteEventArgs e)
        {
            InstalledFontCollection installedFonts = new InstalledFontCollection();

            // Copies the names into a list before the loop, which then goes through a separate
            // list from the one the event args hold.
            List<string> missingFonts = e.MissingFontsList.ToList();

            foreach (string fontName in missingFonts)
            {
                #region Font to find...
                string substituteName = "Arial";

                // Names that start with ROMANC in any letter case get the user-prefixed
                // "Arial.emb" name instead of an installed font.
                if (fontName.ToUpper(CultureInfo.CurrentCulture).IndexOf("ROMANC", StringComparison.Ordinal) == 0)
                {
                    substituteName = string.Concat(ShapeFileLoader.FontPrefix, "Arial.emb");
                }
                else
                {
                    var fontNameToSearch = fontName.ToUpper(CultureInfo.CurrentCulture);

                    // Compares upper-cased names, so "arial" matches an installed "Arial", and the
                    // installed spelling is the one passed on; with no match the substitute stays
                    // "Arial".
                    System.Drawing.FontFamily matchingFont = installedFonts.Families
                        .Where(family => family.Name.ToUpper(CultureInfo.CurrentCulture) == fontNameToSearch)
                        .FirstOrDefault();

                    if (matchingFont != null)
                    {
                        substituteName = matchingFont.Name;
                    }
                }
                #endregion

                this.Log("The font {0} is missing and will substitute with {1}...", fontName, substituteName);

                e.ReplaceMissingFont(fontName, substituteName);
            }
        }

        private void OnFileInformationRetrieved(object sender, Ixtador.Conversion.Files.EventArguments.FileInformationEventArgs e)
        {
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private void OnHatchPatternsCreated(object sender, Ixtador.Conversion.Files.EventArguments.FilledShapeEventArgs e)
        {
            foreach (KeyValuePair<FillingShapeType, IList<HatchPattern>> hatchPatternEntry in e.HatchPatternsList)
            {
                switch (hatchPatternEntry.Key)
                {
                    case FillingShapeType.Circle:
                        #region Hatch Pattern...
                        // A fixed dashed pattern at 45 degrees with manual spacing; every circle
                        // entry gets a pattern built from these same values.
                        WelveVex.ScanDevice.Base.HatchPatternLine hatchPatternLine = new WelveVex.ScanDevice.Base.HatchPatternLine()
                        {
                            Angle = 45F,
                            DashLength = 5F,
                            Intersection = 15F,
                            LineSpacing = 0.75F,
                            ManuallySpaced = true,
                            LineStyle = WelveVex.ScanDevice.Base.HatchLineStyle.Dashed,
                            CornerStyle = WelveVex.ScanDevice.Base.HatchCornerStyle.None,
                            LineBorderGapDirection = WelveVex.ScanDevice.Base.HatchLineBorderGapDirection.None
                        };

                        HatchPattern hatchPattern = hatchPatternLine.ToHatchPattern();
                        #endregion

                        hatchPatternEntry.Value.Add(hatchPattern);

                        break;
                    default:
                        this.Log("HatchPattern not support");
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one log line for each shape name the reader could not read.
        /// </summary>
        private void OnUnsupportedShape(object sender, Ixtador.Conversion.Files.EventArguments.UnsupportedShapeEventArgs e)
        {
            foreach (string unsupportedShape in e.UnsupportedShapesList)
            {
                this.Log("The {0} element has not being read in...", unsupportedShape);
            }
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private void OnUnsupportedVersion(object sender, Ixtador.Conversion.Files.EventArguments.UnsupportedVersionEventArgs e)
        {
            // AppendFormat adds no line break, so the next Log message continues the same line,
            // for example "- eSamp: DWG < R14, R2000 version ... >Used the ...".
            this.readingLog.AppendFormat(CultureInfo.CurrentCulture, "- {0}: {1} < {2} version for Autocad conversion is not supported >", this.GetShortFileName(), e.FileType, ShapeFileLoader.JoinVersions(e.ExpectedVersions));

            // When the reader offers its sample file reader, reading continues; otherwise e.Cancel
            // is set so the reader can stop.
            if (e.UseSampleFileReader == true)
            {
                this.Log("Used the *.SHX sample shape file instead...");
            }
            else
            {
                this.Log("The file will not file...");

                e.Cancel = true;
            }
        }

#pragma warning disable IDE0060
        /// <summary>
        /// Puts the last character of the stored name in front of its first four characters;
        /// "Sample.dwg" gives "eSamp", while names of four characters or fewer are returned
        /// unchanged.
        /// </summary>
        private string GetShortFileName()
#pragma warning restore IDE0060
        {
            string shortName = Path.GetFileNameWithoutExtension(this.fileName);
            if (shortName.Length > 4)
            {
                char lastChar = shortName[shortName.Length - 1];
                shortName = string.Concat(lastChar.ToString(), shortName.Substring(0, 4));
            }

            return shortName;
        }

#pragma warning disable IDE0060
        /// <summary>
        /// Passes each error string to Log, which drops null or empty entries.
        /// </summary>
        private void OnErrorInformation(object sender, Ixtador.Conversion.Files.EventArguments.ErrorInformationEventArgs e)
#pragma warning restore IDE0060
        {
            for (int i = 0; i < e.ErrorInformation.Count; i += 1)
            {
                this.Log(e.ErrorInformation[i]);
            }
        }

        /// <summary>
        /// Joins with ", " and then trims the trailing separator: ["R14", "R2000"] becomes "R14,
        /// R2000", and an empty sequence gives an empty string.
        /// </summary>
        private static string JoinVersions(IEnumerable<string> versions)
        {
            string expectedVersions = string.Empty;
            versions.ToList().ForEach(version => expectedVersions = string.Concat(expectedVersions, version, ", "));

            // The test needs more than two characters, so a single empty version leaves ", "
            // untrimmed.
            if (expectedVersions.Length > 2)
            {
                expectedVersions = expectedVersions.Remove(expectedVersions.Length - 2);
            }

            return expectedVersions;
        }
    }
}
