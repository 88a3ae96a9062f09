namespace WelveVex.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using WelveVex.Extension.Algorithm;
    using WelveVex.Extension.Files;
    using WelveVex.Extension.License;
    using WelveVex.Extension.Shapes;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Conversion.Files.EventArguments;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Conversion.Files.Readers;
    using Ixtador.Framework;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// Produces the necessary conversions between the file format and the <see cref="Layer"/>s.
    /// </summary>
    internal class ConvertHelper
    {
        /// <summary>
        /// Each read entry point is held in a static delegate so that the private routines below
        /// can forward to it. Those routines are exposed through MethodInfo.
        /// </summary>
        private static readonly ReadFileDelegate readFileHandler;

        private static readonly ReadScanLayersDelegate readScanLayersHandler;

        private static readonly ReadIxtadorLayersDelegate readIxtadorLayersHandler;

        private string filePath;

        private StringBuilder buildingLog;

        /// <summary>
        /// Initializes static members of the <see cref="ConvertHelper"/> class.
        /// </summary>
        static ConvertHelper()
        {
            // The delegates are bound once, before any member is used, so the routines never run
            // against a null delegate.
            readFileHandler = new ReadFileDelegate(ReadFile);
            readScanLayersHandler = new ReadScanLayersDelegate(ReadScanLayers);
            readIxtadorLayersHandler = new ReadIxtadorLayersDelegate(ReadIxtadorLayers);
        }

        private delegate FileDocument ReadFileDelegate(string fileName, StringBuilder fileReadingLog);

        private delegate IList<ScanLayer> ReadScanLayersDelegate(string fileName, StringBuilder fileReadingLog);

        private delegate IList<IxtadorLayer> ReadIxtadorLayersDelegate(string fileName, StringBuilder fileReadingLog);

        /// <summary>
        /// Gets the Method Info to invoke for reading a Ixtador file.
        /// </summary>
        /// <value>
        /// The Method Info to invoke for reading a Ixtador file.
        /// </value>
        public static MethodInfo ReadFileMethodInfo
        {
            get
            {
                // nameof keeps the lookup in step with a renamed routine. The flags must stay
                // Static and NonPublic to match the private static routine, otherwise GetMethod
                // returns null.
                return typeof(ConvertHelper).GetMethod(nameof(ReadFileRoutine), BindingFlags.Static | BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Gets the Method Info to invoke for reading a scan layers file.
        /// </summary>
        /// <value>
        /// The Method Info to invoke for reading a scan layers file.
        /// </value>
        public static MethodInfo ReadScanLayersMethodInfo
        {
            get
            {
                return typeof(ConvertHelper).GetMethod(nameof(ReadScanLayersRoutine), BindingFlags.Static | BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Gets the Method Info to invoke for reading Ixtador layers file.
        /// </summary>
        /// <value>
        /// The Method Info to invoke for reading Ixtador layers file.
        /// </value>
        public static MethodInfo ReadIxtadorLayersMethodInfo
        {
            get
            {
                return typeof(ConvertHelper).GetMethod(nameof(ReadIxtadorLayersRoutine), BindingFlags.Static | BindingFlags.NonPublic);
            }
        }

        /// <summary>
        /// Gets the folder that holds the substitute fonts.
        /// </summary>
        /// <value>
        /// The folder that holds the substitute fonts.
        /// </value>
        private static string FontsDirectory
        {
            get
            {
                // The folder is resolved against the executable's folder, not the current
                // directory, so it does not depend on where the process was started.
                return Path.Combine(Application.StartupPath, "Fonts");
            }
        }

        /// <summary>
        /// Reads a file and converts it into a file document.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the file document.</returns>
        public static FileDocument ReadFile(string fileName, StringBuilder fileReadingLog)
        {
            // A fresh instance is used per call because the path and the log are per-read instance
            // state read by the event handlers. A shared instance would mix the logs of concurrent
            // reads.
            ConvertHelper convertHelper = new ConvertHelper();
            // Convert reads the document's unit and layers, so it expects a non-null document.
            ShapeDocument shapeDocument = convertHelper.ReadShapeDocument(fileName, fileReadingLog);
            return shapeDocument == null ? null : Convert(shapeDocument);
        }

        /// <summary>
        /// Reads a file and converts it into scan layers.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the scan layers.</returns>
        public static IList<ScanLayer> ReadScanLayers(string fileName, StringBuilder fileReadingLog)
        {
            ConvertHelper convertHelper = new ConvertHelper();
            ShapeDocument shapeDocument = convertHelper.ReadShapeDocument(fileName, fileReadingLog);
            return shapeDocument == null ? null : ToScanLayers(shapeDocument);
        }

        /// <summary>
        /// Reads a file and returns its Ixtador layers.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the Ixtador layers.</returns>
        public static IList<IxtadorLayer> ReadIxtadorLayers(string fileName, StringBuilder fileReadingLog)
        {
            ConvertHelper convertHelper = new ConvertHelper();
            return convertHelper.ReadShapeDocument(fileName, fileReadingLog)?.Layers;
        }

        /// <summary>
        /// The routine that is run to read a Ixtador file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the file document.</returns>
        private static FileDocument ReadFileRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readFileHandler.Invoke(fileName, fileReadingLog);
        }

        /// <summary>
        /// The routine that is run to read a scan layers file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the scan layers.</returns>
        private static IList<ScanLayer> ReadScanLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readScanLayersHandler.Invoke(fileName, fileReadingLog);
        }

        /// <summary>
        /// The routine that is run to read a Ixtador layers file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the Ixtador layers.</returns>
        private static IList<IxtadorLayer> ReadIxtadorLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readIxtadorLayersHandler.Invoke(fileName, fileReadingLog);
        }

        /// <summary>
        /// Gets the reader that matches the extension of the file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>Return the reader, or null when the file format is not supported.</returns>
        private static FileReader GetFileReader(string fileName)
        {
            // The extension keeps its leading dot and is lowered, so matching ignores case. A name
            // without an extension gives an empty string and falls to the default branch.
            string extension = Path.GetExtension(fileName).ToLower(CultureInfo.CurrentCulture);
            switch (extension)
            {
                case "<extension 1>":
                    return new DxfReader();
                case "<extension 2>":
                case "<extension 3>":
                case "<extension 4>":
                    return new HpglReader();
                case "<extension 5>":
                case "<extension 6>":
                    return new AiReader();
                case "<extension 7>":
                case "<extension 8>":
                    return new SvgReader();
                case "<extension 9>":
                case "<extension 10>":
                case "<extension 11>":
                case "<extension 12>":
                case "<extension 13>":
                    return new ImageReader();
                default:
                    // Null marks an unsupported format; ReadShapeDocument logs it and returns no
                    // document.
                    return null;
            }
        }

        /// <summary>
        /// Converts the shape document into a file document.
        /// </summary>
        /// <param name="shapeDocument">The shape document.</param>
        /// <returns>Return the file document.</returns>
        private static FileDocument Convert(ShapeDocument shapeDocument)
        {
            // Millimeters and inches are kept as the document unit with a scale of 1. Any other
            // unit is rescaled to millimeters by the factor for one source unit. For example, a
            // factor of 10 turns a 5-unit line into 50 mm.
            float scale = 1f;
            FileDocument fileDocument = new FileDocument();
            Unit unit = shapeDocument.Unit;
            switch (unit.Type)
            {
                case UnitType.Millimeter:
                    fileDocument.DistanceUnit = DistanceUnit.Millimeters;
                    break;
                case UnitType.Inch:
                    fileDocument.DistanceUnit = DistanceUnit.Inches;
                    break;
                default:
                    scale = Unit.Convert(shapeDocument.Unit, Unit.Millimeter, 1f);
                    fileDocument.DistanceUnit = DistanceUnit.Millimeters;
                    break;
            }

            foreach (IxtadorLayer ixtadorLayer in shapeDocument.Layers)
            {
                // Every source layer yields a layer, even one whose shapes all fail to convert.
                Layer layer = ShapeExtensions.ToLayer(ixtadorLayer);
                foreach (IxtadorShape ixtadorShape in ixtadorLayer.Shapes)
                {
                    ShapeBase shape = ShapeExtensions.ToShape(ixtadorShape);
                    // Shapes that ToShape cannot convert come back as null and are dropped without
                    // a log entry.
                    if (shape != null)
                    {
                        shape.Scale(scale);
                        // The same instance goes into both the flat list and its layer. It is
                        // scaled once, before either add, so both views agree.
                        fileDocument.Shapes.Add(shape);
                        layer.Shapes.Add(shape);
                    }
                }

                fileDocument.Layers.Add(layer);
            }

            return fileDocument;
        }

        /// <summary>
        /// Converts the shape document into scan layers.
        /// </summary>
        /// <param name="shapeDocument">The shape document.</param>
        /// <returns>Return the scan layers.</returns>
        private static IList<ScanLayer> ToScanLayers(ShapeDocument shapeDocument)
        {
            // Both factors stay at 1, so scaling leaves coordinates as read and the document unit
            // is not applied here. Scale acts on the source shape itself.
            float scaleX = 1f;
            float scaleY = 1f;
            IList<ScanLayer> scanLayers = new List<ScanLayer>();
            foreach (IxtadorLayer ixtadorLayer in shapeDocument.Layers)
            {
                ScanLayer scanLayer = new ScanLayer();
                foreach (IxtadorShape ixtadorShape in ixtadorLayer.Shapes)
                {
                    ixtadorShape.Scale(scaleX, scaleY);
                    IList<ScanShape> scanShapes = ScanShapeExtensions.ToScanShapes(ixtadorShape);
                    // A null result means the shape produced nothing to scan.
                    if (scanShapes != null)
                    {
                        foreach (ScanShape scanShape in scanShapes)
                        {
                            scanLayer.Shapes.Add(scanShape);
                        }
                    }
                }

                // One scan layer is added per source layer, empty or not, so the count and order
                // of layers are kept.
                scanLayers.Add(scanLayer);
            }

            return scanLayers;
        }

        /// <summary>
        /// Joins the versions into a single text.
        /// </summary>
        /// <param name="versions">The versions.</param>
        /// <returns>Return the joined versions.</returns>
        private static string JoinVersions(IEnumerable<string> versions)
        {
            string joinedVersions = string.Empty;
            // Every version is followed by ", " and the last two characters are cut. For example,
            // {"12", "14"} gives "12, 14". No versions gives an empty string.
            versions.ToList().ForEach(version => joinedVersions = string.Concat(joinedVersions, version, ", "));
            if (joinedVersions.Length > 0)
            {
                joinedVersions = joinedVersions.Remove(joinedVersions.Length - 2);
            }

            return joinedVersions;
        }

        /// <summary>
        /// Reads the file into a shape document.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="fileReadingLog">The string builder to log with.</param>
        /// <returns>Return the shape document, or null when the file could not be read.</returns>
        private ShapeDocument ReadShapeDocument(string fileName, StringBuilder fileReadingLog)
        {
            // The event handlers have no other way to reach the log or the path, so both are
            // stored before the reader raises any event.
            this.buildingLog = fileReadingLog;
            this.filePath = fileName;
            FileReader fileReader = GetFileReader(fileName);
            ShapeDocument shapeDocument = null;
            if (fileReader == null)
            {
                this.AddToLog("The file format is not supported.");
            }
            else
            {
                // Handlers are attached before Read so that events raised during reading are
                // logged.
                fileReader.ErrorInformation += this.OnErrorInformation;
                fileReader.UnsupportedVersion += this.OnUnsupportedVersion;
                fileReader.UnsupportedShape += this.OnUnsupportedShape;
                fileReader.FilledShape += this.OnFilledShape;
                fileReader.FileInformation += this.OnFileInformation;
                fileReader.FontsSubstitute += this.OnFontsSubstitute;
                try
                {
                    // The read runs through the license guard. A license failure is passed on
                    // unchanged, while any other failure is swallowed and leaves the document
                    // null.
                    shapeDocument = (ShapeDocument)LicenseGuard.Invoke(LicensedFeature.FileReading, new Func<string, ShapeDocument>(fileReader.Read), new object[] { fileName });
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch
                {
                    // The generic message is written only when nothing is in the log yet. A more
                    // specific entry from a handler, or text the caller already put in the
                    // builder, suppresses it.
                    if (this.buildingLog.Length == 0)
                    {
                        this.AddToLog("The file could not be read.");
                    }
                }
            }

            return shapeDocument;
        }

        /// <summary>
        /// Adds the information to the log.
        /// </summary>
        /// <param name="information">The information.</param>
        private void AddToLog(string information)
        {
            // Blank messages are dropped so the log holds no empty lines.
            if (string.IsNullOrWhiteSpace(information))
            {
                return;
            }

            this.buildingLog.AppendLine(information);
        }

        /// <summary>
        /// Adds the information to the log.
        /// </summary>
        /// <param name="justification">The format of the information.</param>
        /// <param name="arguments">The arguments.</param>
        private void AddToLog(string justification, params string[] arguments)
        {
            if (string.IsNullOrWhiteSpace(justification))
            {
                return;
            }

            // Braces in the format must be valid placeholders for the given arguments, or
            // string.Format throws.
            this.buildingLog.AppendLine(string.Format(CultureInfo.CurrentCulture, justification, arguments));
        }

        /// <summary>
        /// Substitutes the fonts of the file by installed fonts.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFontsSubstitute(object sender, FontsSubstituteEventArgs e)
        {
            InstalledFontCollection installedFonts = new InstalledFontCollection();
            // The keys are copied first because the loop writes back into e.Fonts, and changing a
            // dictionary while enumerating its Keys directly throws.
            foreach (string fontName in e.Fonts.Keys.ToList())
            {
                // This name is kept when no installed family matches.
                string substituteFont = "DefaultFont";
                // Names with this extension are mapped to the substitute font file in the Fonts
                // folder. Other names are matched against installed family names by exact,
                // case-sensitive comparison of the name without its extension.
                if (string.Compare(Path.GetExtension(fontName), "<extension 13>", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    substituteFont = Path.Combine(FontsDirectory, "SubstituteFont");
                }
                else
                {
                    string familyName = Path.GetFileNameWithoutExtension(fontName);
                    FontFamily fontFamily = installedFonts.Families.Where(family => family.Name == familyName).FirstOrDefault();
                    if (fontFamily != null)
                    {
                        substituteFont = fontFamily.Name;
                    }
                }

                this.AddToLog("The font {0} is substituted by {1}.", fontName, substituteFont);
                // The value written here is what the reader uses in place of the original font.
                e.Fonts[fontName] = substituteFont;
            }
        }

        /// <summary>
        /// Handles the information about the file.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFileInformation(object sender, FileInformationEventArgs e)
        {
        }

        /// <summary>
        /// Provides the hatch patterns of the filled shapes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFilledShape(object sender, FilledShapeEventArgs e)
        {
            foreach (KeyValuePair<FillingShapeType, IList<HatchPattern>> filling in e.HatchPatterns)
            {
                FillingShapeType fillingShapeType = filling.Key;
                if (fillingShapeType <= FillingShapeType.Hatch)
                {
                    HatchPatternLine hatchPatternLine = new HatchPatternLine();
                    hatchPatternLine.Angle = 0f;
                    hatchPatternLine.LineDistance = 0.1f;
                    hatchPatternLine.BorderGap = 0f;
                    hatchPatternLine.LineGap = 0f;
                    hatchPatternLine.Offset = 0f;
                    hatchPatternLine.LineStyle = HatchLineStyle.Unidirectional;
                    hatchPatternLine.CornerStyle = HatchCornerStyle.Sharp;
                    hatchPatternLine.BorderGapDirection = HatchLineBorderGapDirection.Inside;
                    HatchPattern hatchPattern = HatchPatternExtensions.ToHatchPattern(hatchPatternLine);
                    // The pattern is added to the list carried by the event, which is how the
                    // reader receives it.
                    filling.Value.Add(hatchPattern);
                }
                else if (fillingShapeType == FillingShapeType.Gradient)
                {
                    this.AddToLog("The filling of this shape is not supported.");
                }
            }
        }

        /// <summary>
        /// Logs the shapes that are not supported.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnUnsupportedShape(object sender, UnsupportedShapeEventArgs e)
        {
            foreach (string shapeName in e.Shapes)
            {
                this.AddToLog("The shape {0} is not supported.", shapeName);
            }
        }

        /// <summary>
        /// Logs the version of the file that is not supported.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnUnsupportedVersion(object sender, UnsupportedVersionEventArgs e)
        {
            // No line break is appended, so the sentence added next completes the same log line.
            // For example: "The Abc file version 9 is not supported (supported versions: 12, 14).
            // The file is read anyway."
            this.buildingLog.AppendFormat(CultureInfo.InvariantCulture, "The {0} file version {1} is not supported (supported versions: {2}). ", this.GetFileType(), e.Version, JoinVersions(e.SupportedVersions));
            if (!e.CanTryReading)
            {
                this.AddToLog("The file cannot be read.");
                return;
            }

            this.AddToLog("The file is read anyway.");
            // The reader goes on only when this is set, and it is set only when the reader reports
            // it can try.
            e.TryReading = true;
        }

        /// <summary>
        /// Gets the type of the file.
        /// </summary>
        /// <returns>Return the type of the file.</returns>
        private string GetFileType()
        {
            string fileType = Path.GetExtension(this.filePath);
            // The check skips an empty extension and a lone dot. The dot is dropped and the rest
            // is capitalized, so ".ABC" gives "Abc".
            if (fileType.Length > 1)
            {
                char firstLetter = char.ToUpperInvariant(fileType[1]);
                fileType = string.Concat(firstLetter.ToString(), fileType.Substring(2).ToLowerInvariant());
            }

            return fileType;
        }

        /// <summary>
        /// Logs the errors of the reading.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnErrorInformation(object sender, ErrorInformationEventArgs e)
        {
            // Each error goes on its own line; blank entries are skipped by AddToLog.
            for (int index = 0; index < e.Errors.Count; index++)
            {
                this.AddToLog(e.Errors[index]);
            }
        }
    }
}
