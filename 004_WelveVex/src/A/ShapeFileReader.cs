/*
 * Reads a shape file from a path or a stream and turns it into a FileDocument, a list of ScanLayer
 * or a list of IxtadorLayer. Public static entry points each make a fresh instance, then call
 * ReadShapeDocument, which picks a FileReader by file type, attaches event handlers and runs the
 * read through ZJE.A. The handlers write warnings into the caller's StringBuilder and adjust event
 * data such as font substitutes, hatch patterns and the unsupported-version decision. After
 * reading, the document is converted to the requested output, with scaling applied from its unit.
 * Private routine methods, reached through MethodInfo properties, forward to the public methods
 * through static delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WelveVex.Extension.SMAPI.Files;
using WelveVex.Extension.SMAPI.License;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace A
{
    internal class ShapeFileReader
    {
        /// <summary>
        /// Set per read by ReadShapeDocument and read back by GetFileTypeName when an
        /// unsupported-version event is reported; the stream path sets it to an empty string.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Holds the caller's log for the current read; Log and the event handlers write to it, so
        /// it must be assigned before a reader is created or any handler can fire.
        /// </summary>
        private StringBuilder log;

        /// <summary>
        /// Each delegate field binds by method-group conversion to the overload whose signature
        /// matches its delegate type, so the two ReadFile and two ReadIxtadorLayers overloads are
        /// told apart by parameters alone.
        /// </summary>
        private static readonly ReadFileHandler readFileHandler = ReadFile;

        private static readonly ReadScanLayersHandler readScanLayersHandler = ReadScanLayers;

        private static readonly ReadIxtadorLayersHandler readIxtadorLayersHandler = ReadIxtadorLayers;

        private static readonly ReadIxtadorLayersWithUnitsHandler readIxtadorLayersWithUnitsHandler = ReadIxtadorLayers;

        private static readonly ReadFileFromStreamHandler readFileFromStreamHandler = ReadFile;

        /// <summary>
        /// These properties find the private routines by name string at each access; renaming a
        /// routine makes GetMethod return null here with no compile error.
        /// </summary>
        public static MethodInfo ReadFileMethod => typeof(ShapeFileReader).GetMethod("ReadFileRoutine", BindingFlags.NonPublic | BindingFlags.Static);

        public static MethodInfo ReadScanLayersMethod => typeof(ShapeFileReader).GetMethod("ReadScanLayersRoutine", BindingFlags.NonPublic | BindingFlags.Static);

        public static MethodInfo ReadIxtadorLayersMethod => typeof(ShapeFileReader).GetMethod("ReadIxtadorLayersRoutine", BindingFlags.NonPublic | BindingFlags.Static);

        public static MethodInfo ReadIxtadorLayersWithUnitsMethod => typeof(ShapeFileReader).GetMethod("ReadIxtadorLayersWithUnitsRoutine", BindingFlags.NonPublic | BindingFlags.Static);

        public static MethodInfo ReadFileFromStreamMethod => typeof(ShapeFileReader).GetMethod("ReadFileFromStreamRoutine", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// Routines only forward to the static delegates, giving reflection callers a private
        /// static target with the public method's signature.
        /// </summary>
        private static FileDocument ReadFileRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readFileHandler(fileName, fileReadingLog);
        }

        private static FileDocument ReadFileFromStreamRoutine(Stream fileStream, FileReaderType fileType, StringBuilder fileReadingLog)
        {
            return readFileFromStreamHandler(fileStream, fileType, fileReadingLog);
        }

        private static IList<ScanLayer> ReadScanLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readScanLayersHandler(fileName, fileReadingLog);
        }

        private static IList<IxtadorLayer> ReadIxtadorLayersRoutine(string fileName, StringBuilder fileReadingLog)
        {
            return readIxtadorLayersHandler(fileName, fileReadingLog);
        }

        private static IList<IxtadorLayer> ReadIxtadorLayersWithUnitsRoutine(string fileName, StringBuilder fileReadingLog, DistanceUnit unit)
        {
            return readIxtadorLayersWithUnitsHandler(fileName, fileReadingLog, unit);
        }

        /// <summary>
        /// Skips null or empty messages, so callers can pass lookup results without checking them
        /// first.
        /// </summary>
        private void Log(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                log.AppendLine(message);
            }
        }

        /// <summary>
        /// Formats with the provider returned by QUG.A; an empty format writes nothing, while the
        /// arguments are not checked.
        /// </summary>
        private void Log(string format, params string[] args)
        {
            if (!string.IsNullOrEmpty(format))
            {
                StringBuilder stringBuilder = log;
                stringBuilder.AppendLine(string.Format(QUG.A(), format, args));
            }
        }

        /// <summary>
        /// Maps several file types onto one reader factory, for example Ai, Pdf and Eps share one
        /// call and Drd, Drl, Tap, Csv and Txt share another; a type with no case returns null,
        /// which callers report as an unreadable file.
        /// </summary>
        private static FileReader CreateReader(FileReaderType fileType)
        {
            FileReader result = null;
            switch (fileType)
            {
                case FileReaderType.Dxf:
                    result = INH.A();
                    break;
                case FileReaderType.Ai:
                case FileReaderType.Pdf:
                case FileReaderType.Eps:
                    result = HNH.A();
                    break;
                case FileReaderType.Hpgl:
                case FileReaderType.Plt:
                    result = GNH.A();
                    break;
                case FileReaderType.Nc:
                case FileReaderType.Tp:
                    result = FNH.A();
                    break;
                case FileReaderType.Drd:
                case FileReaderType.Drl:
                case FileReaderType.Tap:
                case FileReaderType.Csv:
                case FileReaderType.Txt:
                    result = ENH.A();
                    break;
                case FileReaderType.Svg:
                    result = DNH.A();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns null when the name gives no text that parses as a FileReaderType, so an unknown
        /// type ends in the same logged failure as CreateReader returning null.
        /// </summary>
        private static FileReader GetReader(string fileName)
        {
            FileReader result = null;
            string text = LNH.A(fileName);
            // Only text above the length threshold is cut and re-cased; shorter text reaches
            // Enum.TryParse unchanged.
            if (text.Length > XME.A(16660))
            {
                text = text.Substring(XME.A(16664), text.Length - XME.A(16668));
                // Re-casing is needed because Enum.TryParse without the ignoreCase argument
                // matches member names such as Dxf or Hpgl case-sensitively.
                text = string.Concat(text.Substring(XME.A(16672), XME.A(16676)).ToUpper(), text.Substring(XME.A(16680), text.Length - XME.A(16684)).ToLower());
            }

            if (Enum.TryParse<FileReaderType>(text, out var fileType))
            {
                result = CreateReader(fileType);
            }

            return result;
        }

        /// <summary>
        /// A new instance per call keeps the log and fileName fields from being shared between
        /// reads; a failed read yields null, not an exception, unless it was a LicenseException.
        /// </summary>
        public static FileDocument ReadFile(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileReader reader = new ShapeFileReader();
            ShapeDocument shapeDocument = reader.ReadShapeDocument(fileName, fileReadingLog);
            return shapeDocument != null ? ToFileDocument(shapeDocument) : null;
        }

        /// <summary>
        /// Same flow as the path overload, but the reader type comes from the caller since a stream
        /// carries no name to inspect.
        /// </summary>
        public static FileDocument ReadFile(Stream fileStream, FileReaderType fileType, StringBuilder fileReadingLog)
        {
            ShapeFileReader reader = new ShapeFileReader();
            ShapeDocument shapeDocument = reader.ReadShapeDocument(fileStream, fileType, fileReadingLog);
            FileDocument result = null;
            if (shapeDocument != null)
            {
                result = ToFileDocument(shapeDocument);
            }

            return result;
        }

        public static IList<ScanLayer> ReadScanLayers(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileReader reader = new ShapeFileReader();
            ShapeDocument shapeDocument = reader.ReadShapeDocument(fileName, fileReadingLog);
            return shapeDocument != null ? ToScanLayers(shapeDocument) : null;
        }

        public static IList<IxtadorLayer> ReadIxtadorLayers(string fileName, StringBuilder fileReadingLog)
        {
            ShapeFileReader reader = new ShapeFileReader();
            ShapeDocument shapeDocument = reader.ReadShapeDocument(fileName, fileReadingLog);
            return shapeDocument != null ? XCH.A(shapeDocument) : null;
        }

        /// <summary>
        /// Scaling happens on the ShapeDocument before XCH.A builds the layers, so the returned
        /// layers carry the unit-adjusted geometry.
        /// </summary>
        public static IList<IxtadorLayer> ReadIxtadorLayers(string fileName, StringBuilder fileReadingLog, DistanceUnit unit)
        {
            ShapeFileReader reader = new ShapeFileReader();
            ShapeDocument shapeDocument = reader.ReadShapeDocument(fileName, fileReadingLog);
            ApplyUnit(shapeDocument, unit);
            return shapeDocument != null ? XCH.A(shapeDocument) : null;
        }

        /// <summary>
        /// Subscribes all six handlers to the reader; instance handlers capture this object, so the
        /// log they write to is the one set for this read.
        /// </summary>
        private void AttachEventHandlers(FileReader reader)
        {
            if (reader != null)
            {
                RNH.A(reader, new EventHandler<ErrorInformationEventArgs>(OnErrorInformation));
                QNH.A(reader, new EventHandler<UnsupportedVersionEventArgs>(OnUnsupportedVersion));
                PNH.A(reader, new EventHandler<UnsupportedShapeEventArgs>(OnUnsupportedShape));
                ONH.A(reader, new EventHandler<FilledShapeEventArgs>(OnFilledShape));
                NNH.A(reader, new EventHandler<FileInformationEventArgs>(OnFileInformation));
                MNH.A(reader, new EventHandler<FontsSubstituteEventArgs>(OnFontsSubstitute));
            }
        }

        /// <summary>
        /// Stores the log and name before anything else, because GetReader failure and every reader
        /// event write through these fields.
        /// </summary>
        private ShapeDocument ReadShapeDocument(string fileName, StringBuilder fileReadingLog)
        {
            log = fileReadingLog;
            this.fileName = fileName;
            FileReader fileReader = GetReader(fileName);
            ShapeDocument result = null;
            if (fileReader == null)
            {
                Log(WME.A(8956));
            }
            else
            {
                AttachEventHandlers(fileReader);
                try
                {
                    // The read runs through ZJE.A with AKE.ReadFile and the reader's Read bound as
                    // a delegate, and the result is cast back to ShapeDocument.
                    result = (ShapeDocument)ZJE.A(AKE.ReadFile, new Func<string, ShapeDocument>(fileReader.Read), new object[] { fileName });
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch (Exception)
                {
                    if (log.Length == 0)
                    {
                        Log(WME.A(9009));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the path overload, this one also logs after the read: one message when the result
        /// is null, and another when the log grew past a length threshold while a document was
        /// still returned.
        /// </summary>
        private ShapeDocument ReadShapeDocument(Stream fileStream, FileReaderType fileType, StringBuilder fileReadingLog)
        {
            log = fileReadingLog;
            fileName = string.Empty;
            FileReader fileReader = CreateReader(fileType);
            ShapeDocument result = null;
            if (fileReader == null)
            {
                Log(WME.A(8956));
            }
            else
            {
                AttachEventHandlers(fileReader);
                try
                {
                    result = (ShapeDocument)ZJE.A(AKE.ReadFileFromStream, new Func<Stream, ShapeDocument>(fileReader.Read), new object[] { fileStream });
                }
                catch (LicenseException)
                {
                    throw;
                }
                catch (Exception)
                {
                    if (log.Length == 0)
                    {
                        Log(WME.A(9009));
                    }
                }

                if (result == null)
                {
                    Log(WME.A(9054));
                }
                else if (log.Length > XME.A(16716))
                {
                    Log(WME.A(9228));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the FileDocument with a scale factor b that stays at its starting value for Inch
        /// and Centimeter, and for any other unit is computed by UNH.A and the document is marked
        /// as Millimeter.
        /// </summary>
        private static FileDocument ToFileDocument(ShapeDocument document)
        {
            float b = XME.doy(16720);
            FileDocument fileDocument = YNH.A();
            switch (document.Unit.UnitType)
            {
                case UnitType.Inch:
                    TNH.A(fileDocument, DistanceUnit.Inch);
                    break;
                case UnitType.Centimeter:
                    TNH.A(fileDocument, DistanceUnit.Centimeter);
                    break;
                default:
                    b = UNH.A(document.Unit, VNH.A(), XME.doy(16740));
                    TNH.A(fileDocument, DistanceUnit.Millimeter);
                    break;
            }

            // Enumerators are disposed in nested finally blocks so each level is released even if
            // a conversion throws partway.
            IEnumerator<IxtadorLayer> enumerator = XCH.A(document).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IxtadorLayer current = enumerator.Current;
                    // Each IxtadorLayer becomes one ScanLayer through ToScanLayer, and the shapes
                    // are added to it below.
                    ScanLayer scanLayer = current.ToScanLayer();
                    IEnumerator<IxtadorShape> enumerator2 = current.Shapes.GetEnumerator();
                    try
                    {
                        while (enumerator2.MoveNext())
                        {
                            IEnumerator<ScanShape> enumerator3 = enumerator2.Current.ToScanShapes().GetEnumerator();
                            try
                            {
                                while (enumerator3.MoveNext())
                                {
                                    ScanShape current2 = enumerator3.Current;
                                    // Null scan shapes are skipped, and a Clone that returns null
                                    // is skipped too, so only cloned, scaled shapes reach the
                                    // layer.
                                    if (current2 != null)
                                    {
                                        ScanShape scanShape = current2.Clone(b);
                                        if (scanShape != null)
                                        {
                                            scanLayer.Shapes.Add(scanShape);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                enumerator3?.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        enumerator2?.Dispose();
                    }

                    // The layer is added even when no shapes survived, so the FileDocument keeps
                    // one layer per source layer.
                    SNH.A(fileDocument).Add(scanLayer);
                }
            }
            finally
            {
                enumerator?.Dispose();
            }

            return fileDocument;
        }

        /// <summary>
        /// A null document is left alone. A null document still reaches XCH.A in ReadIxtadorLayers with
        /// units, so its result depends on XCH.A.
        /// </summary>
        private static void ApplyUnit(ShapeDocument document, DistanceUnit unit)
        {
            if (document == null)
            {
                return;
            }

            // num starts at a default factor and is replaced only in the branches below; every
            // shape is transformed with it either way.
            float num = XME.doy(16748);
            // A nonzero UnitType uses UNH.A toward the requested unit only for Centimeter and
            // Millimeter; for any other requested unit num keeps its default.
            if (document.Unit.UnitType != 0)
            {
                switch (unit)
                {
                    case DistanceUnit.Centimeter:
                        num = UNH.A(document.Unit, DOH.A(), XME.doy(16760));
                        break;
                    case DistanceUnit.Millimeter:
                        num = UNH.A(document.Unit, VNH.A(), XME.doy(16764));
                        break;
                }
            }
            else if (!string.IsNullOrEmpty(document.Unit.StandardName))
            {
                if (!string.Equals(document.Unit.StandardName, WME.A(9291), StringComparison.OrdinalIgnoreCase))
                {
                    Unit documentUnit = document.Unit;
                    num = XME.doy(16772) / AOH.A(ref documentUnit);
                    if (unit == DistanceUnit.Millimeter)
                    {
                        // Only Millimeter gets this extra multiplier; other requested units keep
                        // the divided value.
                        num *= XME.doy(16780);
                    }
                }
            }

            using (IEnumerator<IxtadorLayer> enumerator = XCH.A(document).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    using (IEnumerator<IxtadorShape> enumerator2 = enumerator.Current.Shapes.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            // Transform changes the shapes in place, so the returned IxtadorLayers
                            // carry the scaled geometry.
                            enumerator2.Current.Transform(num);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts every layer into a new ScanLayer with no separate scale step; each shape gets
        /// the same area-noise and circle-outline tolerances before conversion.
        /// </summary>
        private static IList<ScanLayer> ToScanLayers(ShapeDocument document)
        {
            float areaNoise = XME.doy(16784);
            float circleOutlineTolerance = XME.doy(16788);
            IList<ScanLayer> list = new List<ScanLayer>();

            using (IEnumerator<IxtadorLayer> enumerator = XCH.A(document).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IxtadorLayer current = enumerator.Current;
                    ScanLayer layer = new ScanLayer();
                    using (IEnumerator<IxtadorShape> enumerator2 = current.Shapes.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            IxtadorShape item = enumerator2.Current;
                            // Options are set before ToScanShapes, since the conversion happens in
                            // the next call.
                            item.SetProcessOptions(areaNoise, circleOutlineTolerance);
                            IList<ScanShape> scanShapes = item.ToScanShapes();
                            // A shape that converts to null adds nothing, but the rest of its
                            // layer is still processed.
                            if (scanShapes == null)
                            {
                                continue;
                            }

                            using (IEnumerator<ScanShape> enumerator3 = scanShapes.GetEnumerator())
                            {
                                while (enumerator3.MoveNext())
                                {
                                    ScanShape item2 = enumerator3.Current;
                                    layer.Shapes.Add(item2);
                                }
                            }
                        }
                    }

                    // One ScanLayer is added per source layer, even if it ended up empty.
                    list.Add(layer);
                }
            }

            return list;
        }

        private static string FontsFolder => WWG.A(FOH.A(), WME.A(9308));

        /// <summary>
        /// For each requested font, picks a substitute and records it back in the event data
        /// through HOH.A, so the reader uses that mapping.
        /// </summary>
        private void OnFontsSubstitute(object sender, FontsSubstituteEventArgs e)
        {
            InstalledFontCollection installedFontCollection = QOH.A();
            foreach (string current in OOH.A(POH.A(IOH.A(e))))
            {
                // The starting value is kept whenever no other rule below finds a substitute.
                string text = WME.A(9319);
                // Names for which LNH.A matches a specific value map to a file in FontsFolder, not
                // to an installed family.
                if (LNH.A(current).Equals(WME.A(9330), StringComparison.OrdinalIgnoreCase))
                {
                    text = WWG.A(FontsFolder, WME.A(9339));
                }
                else
                {
                    string text2 = LOH.A(current);
                    // Installed families are matched by ZAF.A on the family name and LOH.A's
                    // value; the Where query is lazy and is enumerated again for each
                    // FirstOrDefault call.
                    var enumerable = installedFontCollection.Families.Where((FontFamily familyName) => ZAF.A(JOH.A(familyName), text2));
                    if (enumerable.FirstOrDefault() != null)
                    {
                        text = JOH.A(enumerable.FirstOrDefault());
                    }
                }

                // Every substitution is logged with the requested and chosen names, including
                // those that kept the starting value.
                Log(WME.A(9362), current, text);
                HOH.A(IOH.A(e), current, text);
            }
        }

        /// <summary>
        /// Subscribed but empty, so file information events leave no trace in the log.
        /// </summary>
        private void OnFileInformation(object sender, FileInformationEventArgs e)
        {
        }

        /// <summary>
        /// Changes the pattern lists held by the event data; the reader sees the added patterns
        /// after the handler returns.
        /// </summary>
        private void OnFilledShape(object sender, FilledShapeEventArgs e)
        {
            foreach (KeyValuePair<FillingShapeType, IList<HatchPattern>> current in XOH.A(e))
            {
                switch (current.Key)
                {
                    // Hatch fills get one pattern built from a single line with fixed spacing,
                    // angle, inset style, corner style and border-gap settings, added to the list
                    // for that key.
                    case FillingShapeType.Hatch:
                        HatchPatternLine hatchPatternLine = VIG.A();
                        TIG.A(hatchPatternLine, XME.doy(16824));
                        SIG.A(hatchPatternLine, XME.doy(16828));
                        UIG.A(hatchPatternLine, XME.doy(16832));
                        NIG.A(hatchPatternLine, XME.doy(16836));
                        RIG.A(hatchPatternLine, XME.doy(16840));
                        OIG.A(hatchPatternLine, HatchLineStyle.Inset);
                        PIG.A(hatchPatternLine, HatchCornerStyle.SameAsLines);
                        QIG.A(hatchPatternLine, HatchLineBorderGapDirection.All);
                        HatchPattern hatchPattern = ZFF.A(hatchPatternLine);
                        current.Value.Add(hatchPattern);
                        break;
                    // Shape fills are only logged; keys other than these two are ignored.
                    case FillingShapeType.ShapeFill:
                        Log(WME.A(9445));
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one log line per unsupported shape name, formatted with the name.
        /// </summary>
        private void OnUnsupportedShape(object sender, UnsupportedShapeEventArgs e)
        {
            foreach (string current in APH.A(e))
            {
                Log(WME.A(9546), current);
            }
        }

        /// <summary>
        /// Writes a formatted line naming the file type, a value from the event and the joined
        /// names, then logs one of two messages depending on CPH.A and, only in the second case,
        /// sets a flag on the event with BPH.A.
        /// </summary>
        private void OnUnsupportedVersion(object sender, UnsupportedVersionEventArgs e)
        {
            DPH.A(log, GPH.A(), WME.A(9633), GetFileTypeName(), FPH.A(e), JoinNames(EPH.A(e)));
            if (!CPH.A(e))
            {
                Log(WME.A(9750));
                return;
            }

            Log(WME.A(9785));
            BPH.A(e, XME.A(16864) != 0);
        }

        /// <summary>
        /// Capitalizes the first character and lowercases the rest when the text is longer than the
        /// threshold; for a stream read fileName is empty, so this works from LNH.A of an empty
        /// string.
        /// </summary>
        private string GetFileTypeName()
        {
            string text = LNH.A(fileName);
            if (text.Length > XME.A(16868))
            {
                char first = char.ToUpper(text[XME.A(16872)]);
                text = string.Concat(first.ToString(), text.Substring(XME.A(16876)).ToLower());
            }

            return text;
        }

        /// <summary>
        /// Logs the reported error lines, starting and stepping through the list by XME.A values;
        /// empty entries are dropped by Log.
        /// </summary>
        private void OnErrorInformation(object sender, ErrorInformationEventArgs e)
        {
            var errors = MPH.A(e);
            for (int i = XME.A(16880); i < errors.Count; i += XME.A(16884))
            {
                Log(errors[i]);
            }
        }

        /// <summary>
        /// Appends each name followed by a separator, then shortens the result with OPH.A to a
        /// length that many characters less when it exceeds the threshold; no names give an empty
        /// string.
        /// </summary>
        private static string JoinNames(IEnumerable<string> names)
        {
            string result = string.Empty;
            names.ToList().ForEach(name => result = string.Concat(result, name, WME.A(11376)));
            if (result.Length > XME.A(16888))
            {
                result = OPH.A(result, result.Length - XME.A(16892));
            }

            return result;
        }

        /// <summary>
        /// Each delegate type matches one public entry point's signature, which is what lets the
        /// static fields above bind to the right overload.
        /// </summary>
        private delegate FileDocument ReadFileHandler(string fileName, StringBuilder fileReadingLog);

        private delegate IList<ScanLayer> ReadScanLayersHandler(string fileName, StringBuilder fileReadingLog);

        private delegate IList<IxtadorLayer> ReadIxtadorLayersHandler(string fileName, StringBuilder fileReadingLog);

        private delegate IList<IxtadorLayer> ReadIxtadorLayersWithUnitsHandler(string fileName, StringBuilder fileReadingLog, DistanceUnit unit);

        private delegate FileDocument ReadFileFromStreamHandler(Stream fileStream, FileReaderType fileType, StringBuilder fileReadingLog);
    }
}
