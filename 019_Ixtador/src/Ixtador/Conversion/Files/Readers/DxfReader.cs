/*
 * Reads a text DXF drawing from a file or a stream and turns it into layers of shapes in
 * DocumentOfShapes. The input is taken as alternating key and value lines through ReadDxfLine, and
 * ReadDxfModel hands each section to a header, tables, blocks or entities reader; every entity
 * reader fills a LorderiaDxfShape subtype until the StringTable.A(4301) key. Table reading fills
 * the layer list and the styles list, which entity and text handling consult later, and block
 * entities are buffered in blocks for inserts. OnAfterPreprocessedData converts shapeList into
 * shapes on layers, and OnAfterPostProcessedData then places texts whose fonts were substituted
 * and applies insert transforms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Readers
{
    ///<summary>
    /// A CAD drawing exchange file reader.
    ///</summary>
    [FileConversionComponent(ConversionType.Read, typeof(DxfReader), "DXF")]
    public sealed class DxfReader : FileReader, IDisposable
    {
        /// <summary>
        /// Reader over the opened file or stream. Every ReadDxfLine call takes exactly one line
        /// from it, so each reader must consume key and value lines in pairs to stay aligned with
        /// the file. ReadDocument closes it after a completed read, ReadFile closes a leftover one
        /// before opening the next, and Dispose disposes it.
        /// </summary>
        private StreamReader sr;
        /// <summary>
        /// Text styles from the tables, appended by ReadTablesStyleKeyValue in file order.
        /// SetDxfTextFont searches it for a style with the same font file, and CreateDxfMText and
        /// CreateDxfText pass it to ProcessMtext, so it has to be filled before the entities are
        /// converted in DxfCompletePostprocess.
        /// </summary>
        private List<Style> styles;
        /// <summary>
        /// Blocks read by ReadBlocks in file order. CreateDxfInsert and
        /// ExistStillInstanceOfTextOrMText look blocks up by comparing an insert's BlockName with
        /// EntityBlock, taking the first match; a block whose name no insert uses is read but never
        /// converted.
        /// </summary>
        private List<DxfEntityBuffer> blocks;
        /// <summary>
        /// Entities of the entities section that were not frozen when read. DxfCompletePostprocess
        /// converts them in this order, and ExistStillInstanceOfTextOrMText scans it for texts.
        /// </summary>
        private List<LorderiaDxfShape> shapeList;

        /// <summary>
        /// Set when the first line of the input matches the binary marker, or when a listener
        /// refuses an unsupported version; while it stays set ReadDocument returns false. Several
        /// section readers clear it on entry, so it reflects the latest decision.
        /// </summary>
        private bool isBinary;
        /// <summary>
        /// Distinct unsupported entity type names met while reading, in first-seen order.
        /// ReadDxfModel reports the list once through OnUnknownShapeFound at the end of the read,
        /// and only when it is not empty.
        /// </summary>
        private List<string> shapeUnableToConvert;
        /// <summary>
        /// Entity type names that count as recognised but unconvertible. RegisterUnsupportedShape
        /// records a name in shapeUnableToConvert only when it appears here; unknown names outside
        /// this list are passed over without a report.
        /// </summary>
        private List<string> unsupportedShapeList;
        /// <summary>
        /// Handed to ProcessMtext for each text and mtext entity and to the FontSubstitution
        /// processor; this class creates the list but fills nothing into it itself.
        /// </summary>
        private List<string> sbbShapeList;
        /// <summary>
        /// Handed to ProcessMtext together with the styles for each text and mtext entity.
        /// </summary>
        private List<string> nestedList;

        // members for dealing with texts
        private List<UnprocessedText> unprocessedTexts;
        /// <summary>
        /// Text and mtext entities whose font was not available when converted. Entry i belongs
        /// with entry i of unprocessedTexts; CreateDxfMText and CreateDxfText add to both lists
        /// together, and DxfTextsPostprocessing reads them by the same index.
        /// </summary>
        private List<LorderiaDxfShape> unProcessedTextEntities;
        /// <summary>
        /// Inserts converted by CreateDxfInsert, queued so DxfInsertParsingPostprocessing can call
        /// ApplyTransform on each of them once the other processors have run.
        /// </summary>
        private List<InsertShape> insertShapes;

        /// <summary>
        /// Fill processor created in the constructor and registered in Processors. CreateDxfTrace,
        /// CreateDxfSolid and CreateDxfHatch hand it shapes to fill, and its ShapeFilled event is
        /// forwarded to listeners as OnFilledShapeFound.
        /// </summary>
        private FilledShapeProcessor unloadedFilledSolidAlgorithm;

        /// <summary>
        /// Hatch patterns for texts; it starts empty and ExistStillInstanceOfTextOrMText replaces
        /// it with a deep copy when the text filling event supplies patterns. Each text and mtext
        /// entity receives it before ProcessMtext runs.
        /// </summary>
        private List<HatchPattern> textHatchingList;

        // Information about the file
        private DxfFileInformation dfi;

        /// <summary>
        /// Keeps a second Dispose call from disposing sr again.
        /// </summary>
        private bool bDisposed;

        /// <summary>
        /// Creates a new instance of DXF file reader.
        /// </summary>
        public DxfReader()
        {
            // The collections are created up front so that every reader and converter can add to
            // them without null checks.
            styles = new List<Style>();
            blocks = new List<DxfEntityBuffer>();
            shapeList = new List<LorderiaDxfShape>();

            // Filled while reading by RegisterUnsupportedShape and reported at the end of
            // ReadDxfModel.
            shapeUnableToConvert = new List<string>();
            // Type names that are recognised but not converted. ReadEntity sends any type name
            // without a branch of its own to RegisterUnsupportedShape, which checks it against
            // this list before recording it.
            string[] parameters =
            {
                StringTable.A(5236),
                StringTable.A(5251),
                StringTable.A(4860),
                StringTable.A(4873),
                StringTable.A(5286),
                StringTable.A(4982),
                StringTable.A(4971),
                StringTable.A(4908),
                StringTable.A(5295),
                StringTable.A(5308),
                StringTable.A(5319),
                StringTable.A(5342),
                StringTable.A(4824),
                StringTable.A(4841),
                StringTable.A(4685),
                StringTable.A(4758),
                StringTable.A(5367),
                StringTable.A(5380),
                StringTable.A(5020),
                StringTable.A(5395),
                StringTable.A(5418),
                StringTable.A(5425),
                StringTable.A(5440),
                StringTable.A(5001),
                StringTable.A(5461),
                StringTable.A(4919),
                StringTable.A(4765)
            };
            // The unsupported names are copied into a list so Contains can be used on them during
            // reading.
            unsupportedShapeList = new List<string>();
            unsupportedShapeList.AddRange(parameters);

            sbbShapeList = new List<string>();

            nestedList = new List<string>();
            unprocessedTexts = new List<UnprocessedText>();
            unProcessedTextEntities = new List<LorderiaDxfShape>();
            insertShapes = new List<InsertShape>();

            // The processor takes this reader as its owner; its event is attached before it is
            // registered so a fill found during processing reaches this reader's listeners through
            // UnloadedFilledSolidAlgorithm_FilledShapeFound.
            unloadedFilledSolidAlgorithm = new FilledShapeProcessor(this);
            unloadedFilledSolidAlgorithm.ShapeFilled += this.UnloadedFilledSolidAlgorithm_FilledShapeFound;
            this.Processors.Add(unloadedFilledSolidAlgorithm);

            // The same object is kept in dfi and published through FileInformationInstance, so the
            // version written by ReadHeaderAcadVer shows in the file information without further
            // copying.
            dfi = new DxfFileInformation();
            FileInformationInstance = dfi;

            // Empty until the text filling event provides patterns.
            this.textHatchingList = new List<HatchPattern>();
        }

        /// <summary>
        /// Reads the whole document from the opened stream.
        /// </summary>
        /// <returns></returns>
        private bool ReadDocument()
        {
            // The result is true only when ReadDxfModel returns normally and the binary flag is
            // still clear afterwards; a binary file reads nothing and returns false.
            bool returnValue = false;

            // Without a target document nothing can be stored, so the read fails with an exception
            // instead of returning false.
            if (this.DocumentOfShapes != null)
            {
                try
                {
                    ReadDxfModel();
                    if (this.isBinary == false)
                    {
                        returnValue = true;
                    }
                }
                catch (FileReadingException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(StringTable.A(3273));
            }

            // The reader is closed once ReadDxfModel has returned; when it throws, this step is
            // not reached and sr stays open until Dispose or the next ReadFile call closes it.
            if (sr != null)
            {
                sr.Close();
            }

            return returnValue;
        }

        /// <summary>
        /// Reads the sections of the file.
        /// </summary>
        private void ReadDxfModel()
        {
            // Holds the current line while the top level scan looks for section names.
            string key = string.Empty;
            string errorLogMessage = ErrorMessages.ErrLog_FileFomatIncorrect;
            this.isBinary = false;

            // The very first line decides between binary and text input: on a match with the
            // StringTable.A(4052) marker no section is read and only an error log entry is
            // recorded.
            if (this.ReadDxfLine() == StringTable.A(4052))
            {
                errorLogMessage = ErrorMessages.ErrLog_DXFBinaryFileNotSupported;
                this.isBinary = true;
            }

            if (!this.isBinary)
            {
                // Scans lines until the StringTable.A(3312) key or the end of the stream and
                // dispatches on section names. Lines that are not a section name are passed one at
                // a time, so the scan picks up again at the next line that matches a section name.
                while (((key = this.ReadDxfLine()) != StringTable.A(3312)) && (key != null))
                {
                    // A cancel request stops the scan at the next line, leaving later sections
                    // unread; entities and blocks read so far are kept.
                    if ((this.FileReaderContext != null) && this.FileReaderContext.IsCanceled)
                    {
                        break;
                    }

                    if (key == StringTable.A(4089))
                    {
                        this.ReadDxfHeaderSection();
                    }
                    else if (key == StringTable.A(4102))
                    {
                        this.ReadTables();
                    }
                    else if (key == StringTable.A(4115))
                    {
                        this.ReadBlocks();
                    }
                    else if (key == StringTable.A(4128))
                    {
                        this.ReadEntities();
                    }
                }
            }

            // The binary notice goes to the error information instead of an exception, so the
            // caller sees false and the logged reason.
            if (isBinary)
            {
                this.ErrorInformationInstance.ErrorInformation.Add(errorLogMessage);
            }

            // Runs after all sections so that both entities and blocks are known when deciding
            // whether to ask listeners for text filling.
            ExistStillInstanceOfTextOrMText();

            UnsupportedShapeEventArgs unsupportedShapeFoundEventArgs = new UnsupportedShapeEventArgs();

            // The event is raised at most once per read and only when at least one unsupported
            // type name was met.
            if (shapeUnableToConvert.Count > 0)
            {
                unsupportedShapeFoundEventArgs.SetUnsupportedShapeTypeList(shapeUnableToConvert);
                this.OnUnknownShapeFound(unsupportedShapeFoundEventArgs);
            }
        }

        /// <summary>
        /// Reads one trimmed line of the file.
        /// </summary>
        /// <returns></returns>
        private string ReadDxfLine()
        {
            // Starts empty, but after the read it is either the trimmed line or null.
            string str = string.Empty;

            try
            {
                // ReadLine returns null at the end of the stream, and every caller stops its loop
                // on null. Non-null lines are trimmed so keys and values compare without
                // surrounding spaces; a line of blanks becomes the empty string.
                str = sr.ReadLine();

                if (str != null)
                {
                    str = str.Trim();
                }
            }
            catch (Exception)
            {
                throw;
            }

            return str;
        }

        /// <summary>
        /// Reads the physical attributes of a DXF file.
        /// </summary>
        private void ReadDxfHeaderSection()
        {
            // Current line of the header section.
            string key = string.Empty;

            // Clearing the flag here means a later section read cancels the binary state only
            // after the first line has already decided it.
            this.isBinary = false;
            // Reads lines until the StringTable.A(4181) key or the end of the stream. Only two
            // header variable names are handled; every other line is passed over one line at a
            // time.
            while (((key = this.ReadDxfLine()) != StringTable.A(4181)) && (key != null))
            {
                if (key == StringTable.A(4145))
                {
                    // Each handled variable's reader consumes its own key and value pairs up to
                    // the next StringTable.A(4298) or StringTable.A(4301) key, so control comes
                    // back here at the following line.
                    this.ReadHeaderInsUnits();
                }
                else if (key == StringTable.A(4164))
                {
                    this.ReadHeaderAcadVer();
                }
            }
        }

        /// <summary>
        /// Reads the version of the file.
        /// </summary>
        private void ReadHeaderAcadVer()
        {
            // Key and value of the current pair of the version variable.
            string key = string.Empty;
            string value = string.Empty;
            DxfVersion version = DxfVersion.Unknown;
            bool isDxfVersionSupported = false;

            // A version that is read at all starts out as accepted text input.
            this.isBinary = false;

            // Reads pairs until a StringTable.A(4298) or StringTable.A(4301) key; each value is
            // compared against the known version strings in turn.
            while (((key = this.ReadDxfLine()) != StringTable.A(4298)) && (key != StringTable.A(4301)) && (key != null))
            {
                // The value line follows its key line, so it is read before any comparison.
                value = this.ReadDxfLine();

                if (value == StringTable.A(4194))
                {
                    version = DxfVersion.R10;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4207))
                {
                    version = DxfVersion.R11AndR12;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4220))
                {
                    version = DxfVersion.R13;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4233))
                {
                    version = DxfVersion.R14;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4246))
                {
                    version = DxfVersion.AutoCad2000;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4259))
                {
                    version = DxfVersion.AutoCad2004;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4272))
                {
                    version = DxfVersion.AutoCad2007;
                    isDxfVersionSupported = true;
                }
                else if (value == StringTable.A(4285))
                {
                    version = DxfVersion.AutoCad2010;
                    isDxfVersionSupported = true;
                }

                // Written on every pair, so the file information ends with the most recently
                // matched version, or Unknown when no pair matched, because version is not reset
                // between pairs.
                this.dfi.FileVersion = version.ToString();
            }

            // When no value matched a known version, the listeners are offered the supported
            // version names and may stop the read.
            if (isDxfVersionSupported == false)
            {
                UnsupportedVersionEventArgs unsupportedVersionEventArgs = new UnsupportedVersionEventArgs();
                List<string> supportedVersionList = new List<string>();

                // Collects the enum names in declaration order up to and including the name in
                // ResourceStrings.DxfSupportedVersion; if no name equals it, every enum name ends
                // up in the list.
                foreach (string versionInfo in Enum.GetNames(typeof(DxfVersion)))
                {
                    if (versionInfo == ResourceStrings.DxfSupportedVersion)
                    {
                        supportedVersionList.Add(versionInfo);
                        break;
                    }

                    supportedVersionList.Add(versionInfo);
                }

                // The listener sees the supported names, the permission to continue and the
                // detected version name.
                unsupportedVersionEventArgs.SupportedVersions = supportedVersionList;
                // Marks the event as one where reading may go on; the listener's answer comes back
                // in ContinueReading.
                unsupportedVersionEventArgs.SetCanContinueReading(true);
                unsupportedVersionEventArgs.FileVersion = Enum.GetName(typeof(DxfVersion), version);

                // Raised synchronously, so the answer is available on the next line.
                OnUnsupportedVersionFound(unsupportedVersionEventArgs);

                // Continue the conversion at user's request, even the version is not supported
                if (unsupportedVersionEventArgs.ContinueReading == false)
                {
                    // A refusal flags the input as not readable and throws, which leaves
                    // ReadDocument before sr is closed.
                    this.isBinary = true;

                    // The message is formatted with the detected version, which is Unknown when
                    // nothing matched.
                    string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrMsg_VersionIncompatibility, version);
                    throw new FileReadingException(errorMessage);
                }
            }
        }

        /// <summary>
        /// Reads the drawing units of the file.
        /// </summary>
        private void ReadHeaderInsUnits()
        {
            // Key, value and unit of the current pair of the units variable.
            string key = string.Empty;
            string value = string.Empty;
            Unit unit;

            // Each pair's value selects the document unit, and every pair overwrites
            // DocumentOfShapes.Units, so the last pair before the StringTable.A(4298) or
            // StringTable.A(4301) key decides.
            while (((key = this.ReadDxfLine()) != StringTable.A(4298)) && (key != StringTable.A(4301)) && (key != null))
            {
                // The value line is read right after its key line to keep the pairs aligned.
                value = this.ReadDxfLine();

                // Built-in unit types are used where one exists; the other values become custom
                // units with a scale factor and a name from the string table.
                if (value == StringTable.A(4301))
                {
                    // Same factor 1 custom unit as the fallback for unrecognised values.
                    unit = new Unit(UnitType.Custom, 1f, StringTable.A(3337));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4304))
                {
                    DocumentOfShapes.Units = new Unit(UnitType.Inch);
                }
                else if (value == StringTable.A(4307))
                {
                    // Custom factors are stored exactly as written here; for example a value
                    // matching StringTable.A(4307) yields a custom unit with factor 0.083333336.
                    unit = new Unit(UnitType.Custom, 0.083333336f, StringTable.A(4355));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4310))
                {
                    DocumentOfShapes.Units = new Unit(UnitType.Millimeter);
                }
                else if (value == StringTable.A(4313))
                {
                    DocumentOfShapes.Units = new Unit(UnitType.Centimeter);
                }
                else if (value == StringTable.A(4316))
                {
                    unit = new Unit(UnitType.Custom, 0.0254f, StringTable.A(4364));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4319))
                {
                    unit = new Unit(UnitType.Custom, 2.54e-05f, StringTable.A(4377));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4322))
                {
                    unit = new Unit(UnitType.Custom, 1e-06f, StringTable.A(4398));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4298))
                {
                    unit = new Unit(UnitType.Custom, 1.5782829e-05f, StringTable.A(4421));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4325))
                {
                    unit = new Unit(UnitType.Custom, 0.027777778f, StringTable.A(4430));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4330))
                {
                    unit = new Unit(UnitType.Custom, 2.54e+08f, StringTable.A(4441));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4335))
                {
                    unit = new Unit(UnitType.Custom, 2.54e+07f, StringTable.A(4460));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4340))
                {
                    unit = new Unit(UnitType.Custom, 25400f, StringTable.A(3512));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4345))
                {
                    unit = new Unit(UnitType.Custom, 0.254f, StringTable.A(4481));
                    DocumentOfShapes.Units = unit;
                }
                else if (value == StringTable.A(4350))
                {
                    unit = new Unit(UnitType.Custom, 0.00254f, StringTable.A(4502));
                    DocumentOfShapes.Units = unit;
                }
                else
                {
                    // Any value not listed, including one that is not a number, falls back to a
                    // factor 1 custom unit, so Units is set as soon as one pair is read.
                    unit = new Unit(UnitType.Custom, 1f, StringTable.A(3337));
                    DocumentOfShapes.Units = unit;
                }
            }
        }

        /// <summary>
        /// Reads the layers and text styles of the TABLES section.
        /// </summary>
        private void ReadTables()
        {
            // Current line of the tables section.
            string key = string.Empty;

            this.isBinary = false;
            // The line after the section name is skipped before looking for table names.
            this.ReadDxfLine();

            // Reads until the StringTable.A(4181) key or the end of the stream. Only the layer and
            // text style tables are read; for any other line the next line is skipped as its
            // value.
            while (((key = this.ReadDxfLine()) != StringTable.A(4181)) && (key != null))
            {
                if (key == StringTable.A(4523))
                {
                    this.ReadTablesLayer();
                }
                else if (key == StringTable.A(4534))
                {
                    this.ReadTablesTextStyle();
                }
                else
                {
                    // Skipping one line per unknown key keeps key and value lines paired while
                    // other tables are passed over.
                    this.ReadDxfLine();
                }
            }
        }

        /// <summary>
        /// Reads the layer table.
        /// </summary>
        private void ReadTablesLayer()
        {
            string key;
            // Skips the table's own header pairs, reading one value for each key, up to the first
            // StringTable.A(4301) key.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                this.ReadDxfLine();
            }

            // Each further line other than the StringTable.A(4545) key starts one layer entry, and
            // ReadLayerEntry consumes that entry up to its own StringTable.A(4301) key.
            while (((key = this.ReadDxfLine()) != StringTable.A(4545)) && (key != null))
            {
                this.ReadLayerEntry();
            }

            // Consumes the line that follows the closing key before control returns to ReadTables.
            this.ReadDxfLine();
        }

        /// <summary>
        /// Reads one layer entry and adds it to the document.
        /// </summary>
        private void ReadLayerEntry()
        {
            string key = string.Empty;
            string value = string.Empty;
            // One new layer per entry. It is added to DocumentOfShapes.LayerList after its pairs
            // are read, even when no name key appeared, in which case its name stays unset.
            IxtadorLayer layer = new IxtadorLayer();

            if (layer == null)
            {
                return;
            }

            // Reads key and value pairs until the StringTable.A(4301) key that ends the entry.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                // The value line always follows the key line.
                value = this.ReadDxfLine();

                // Name, color and flags are the only layer properties taken from the entry.
                if (key == StringTable.A(4307))
                {
                    layer.LayerName = value;
                }
                else if (key == StringTable.A(4558))
                {
                    int iColor;
                    // A color that parses is stored as is; when it is negative the layer is also
                    // marked locked and hidden. For example a value of -7 stores -7 and sets both
                    // flags.
                    if (int.TryParse(value, out iColor))
                    {
                        layer.Color = iColor;
                        if (iColor < 0)
                        {
                            layer.LayerFlag = IxtadorLayerFlags.Locked | IxtadorLayerFlags.Hidden;
                        }
                    }
                }
                else if (key == StringTable.A(4563))
                {
                    int iFlag;
                    if (int.TryParse(value, out iFlag))
                    {
                        // Flag values 1 and 2 also mark the layer locked and hidden; other flag
                        // values, such as 0 or 3, leave LayerFlag as it was.
                        if ((iFlag == 1) || (iFlag == 2))
                        {
                            layer.LayerFlag = IxtadorLayerFlags.Locked | IxtadorLayerFlags.Hidden;
                        }
                    }
                }
            }

            // Layers are appended in file order, and entity readers search this list by name.
            DocumentOfShapes.LayerList.Add(layer);
        }

        /// <summary>
        /// Reads the text style table.
        /// </summary>
        private void ReadTablesTextStyle()
        {
            string key;
            // Skips the table's header pairs up to the first StringTable.A(4301) key, reading one
            // value per key.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                this.ReadDxfLine();
            }

            // Each further line other than the StringTable.A(4545) key starts one style entry.
            while (((key = this.ReadDxfLine()) != StringTable.A(4545)) && (key != null))
            {
                this.ReadTablesStyleKeyValue();
            }

            // Consumes the line after the closing key, mirroring ReadTablesLayer.
            this.ReadDxfLine();
        }

        /// <summary>
        /// Reads one text style entry and adds it to the styles list.
        /// </summary>
        private void ReadTablesStyleKeyValue()
        {
            string key = string.Empty;
            string value = string.Empty;
            int iValue;
            double dValue;
            // One style per entry; it is appended to styles once all its pairs are read, even when
            // some values fail to parse and keep their defaults.
            Style style = new Style();

            if (style == null)
            {
                return;
            }

            // Reads pairs until the StringTable.A(4301) key that ends the entry.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();

                // The style name is what texts refer to through their text style name.
                if (key == StringTable.A(4307))
                {
                    style.Name = value;
                }
                else if (key == StringTable.A(4568))
                {
                    // Only the file name part of the font value is kept, so any directory in the
                    // value is dropped.
                    string fontFile = Path.GetFileName(value);
                    // An empty or blank font name falls back to the default shape font file name
                    // from the resources.
                    if (string.IsNullOrEmpty(fontFile.Trim()))
                    {
                        fontFile = ResourceStrings.DxfReaderTxtShxFileName;
                    }
                    else if ((fontFile.ToUpperInvariant() != ResourceStrings.DxfReaderTxtFontName) && (fontFile.ToUpperInvariant().IndexOf(StringTable.A(4596), StringComparison.Ordinal) < 0))
                    {
                        // A name that is not the default text font name and does not contain
                        // StringTable.A(4596) gets an extension: the shape font extension when a
                        // shape font file of that name lies in the fonts folder, otherwise the
                        // true type extension.
                        if (ExistsShxFile(fontFile))
                        {
                            fontFile = string.Concat(fontFile, ResourceStrings.DxfReaderShxExtension);
                        }
                        else
                        {
                            fontFile = string.Concat(fontFile, ResourceStrings.DxfReaderTtfExtension);
                        }
                    }
                    else if ((fontFile.ToUpperInvariant() == ResourceStrings.DxfReaderTxtFontName) && (fontFile.ToUpperInvariant().IndexOf(StringTable.A(4596), StringComparison.Ordinal) < 0))
                    {
                        // The default text font name maps to the default shape font file name.
                        fontFile = ResourceStrings.DxfReaderTxtShxFileName;
                    }

                    // A name that already contains StringTable.A(4596) reaches this line
                    // unchanged.
                    style.PrimaryFontFileName = fontFile;
                    // SetDxfTextFont runs before this style is appended to styles, so it can only
                    // reuse the font style of a style read earlier.
                    this.SetDxfTextFont(style);
                }
                else if (key == StringTable.A(4310))
                {
                    style.Handle = value;
                }
                else if (key == StringTable.A(4563))
                {
                    // Numeric fields keep their defaults when the value does not parse.
                    if (int.TryParse(value, out iValue)) style.StandardFlag = iValue;
                }
                else if (key == StringTable.A(4571))
                {
                    if (double.TryParse(value, out dValue)) style.TextHeight = dValue;
                }
                else if (key == StringTable.A(4576))
                {
                    if (double.TryParse(value, out dValue)) style.WidthFactor = dValue;
                }
                else if (key == StringTable.A(4581))
                {
                    if (double.TryParse(value, out dValue))
                    {
                        // Convert the value from degrees to radians
                        dValue = dValue * 0.01745329238474369;
                        // For example 15 degrees is stored as about 0.2618.
                        style.ObliqueAngle = dValue;
                    }
                }
                else if (key == StringTable.A(4586))
                {
                    if (int.TryParse(value, out iValue)) style.TextGenerationFlag = iValue;
                }
                else if (key == StringTable.A(4591))
                {
                    if (double.TryParse(value, out dValue)) style.LastHeight = dValue;
                }
            }

            // Appended only after the closing key, so a style is never visible to SetDxfTextFont
            // while its own entry is still being read.
            this.styles.Add(style);
        }

        /// <summary>
        /// Checks whether a shape font file of the given name lies in the fonts folder.
        /// </summary>
        /// <param name="ShxFileName"></param>
        /// <returns></returns>
        private static bool ExistsShxFile(string ShxFileName)
        {
            // The fonts folder is looked up beside the executing assembly, not in the working
            // directory.
            string folderName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string fontFolderPath = Path.Combine(folderName, ResourceStrings.DxfReaderFontsFolderName);

            // A missing fonts folder simply means no shape font file exists.
            if (!Directory.Exists(fontFolderPath))
            {
                return false;
            }

            // Lists the files directly inside the folder, without subfolders.
            string[] fileEntries = Directory.GetFiles(fontFolderPath);

            // Compares file names without extension, ignoring case, and considers only files whose
            // upper-cased extension equals ResourceStrings.DxfReaderShxExtension as stored.
            foreach (string fileName in fileEntries)
            {
                string tmpFileName = Path.GetFileNameWithoutExtension(fileName);
                string tmpFileExtension = Path.GetExtension(fileName);
                // Files without an extension are skipped.
                if (string.IsNullOrEmpty(tmpFileExtension) == false)
                {
                    if (tmpFileExtension.ToUpperInvariant() == ResourceStrings.DxfReaderShxExtension)
                    {
                        if (tmpFileName.ToUpperInvariant() == ShxFileName.ToUpperInvariant())
                        {
                            return true;
                        }
                    }
                }
            }

            // No matching file was found.
            return false;
        }

        /// <summary>
        /// Reads the BLOCKS section.
        /// </summary>
        private void ReadBlocks()
        {
            // Current line and current block of the blocks section.
            string key = string.Empty;
            DxfEntityBuffer block = null;
            this.isBinary = false;

            // Reads until the StringTable.A(4181) key or the end of the stream; each
            // StringTable.A(4599) key starts a block whose header and entities are read in turn.
            while (((key = this.ReadDxfLine()) != StringTable.A(4181)) && (key != null))
            {
                if (key == StringTable.A(4599))
                {
                    // ReadEntitiesBlock returns a newly created buffer, so every block found is
                    // read and stored, nameless ones included.
                    block = this.ReadEntitiesBlock();
                    if (block != null)
                    {
                        this.ReadBlockEntities(block);
                        this.blocks.Add(block);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the header of a block.
        /// </summary>
        /// <returns></returns>
        private DxfEntityBuffer ReadEntitiesBlock()
        {
            // The buffer collects the block header here and its entities in ReadBlockEntities.
            DxfEntityBuffer dxfBlock = new DxfEntityBuffer();
            string key = string.Empty;
            string value = string.Empty;

            if (dxfBlock != null)
            {
                // Reads header pairs until the first StringTable.A(4301) key, which is consumed
                // here; the line after it is the first entity type name of the block.
                while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
                {
                    value = this.ReadDxfLine();
                    // Pairs with an empty value are passed over before any field is set.
                    if (string.IsNullOrEmpty(value))
                    {
                        continue;
                    }

                    int iValue;
                    float fValue;
                    if (key == StringTable.A(4322))
                    {
                        dxfBlock.Layer = value;
                    }
                    else if (key == StringTable.A(4307))
                    {
                        // Both the StringTable.A(4307) and the StringTable.A(4568) keys set the
                        // block name, so whichever appears later in the header wins.
                        dxfBlock.EntityBlock = value;
                    }
                    else if (key == StringTable.A(4563))
                    {
                        if (int.TryParse(value, out iValue)) dxfBlock.EntityBlockFlag = iValue;
                    }
                    else if (key == StringTable.A(4325))
                    {
                        // Only X and Y of the base point are read; a value that fails to parse
                        // leaves the coordinate as it was.
                        if (float.TryParse(value, out fValue)) dxfBlock.EntityBlockBasePoint.X = fValue;
                    }
                    else if (key == StringTable.A(4610))
                    {
                        if (float.TryParse(value, out fValue)) dxfBlock.EntityBlockBasePoint.Y = fValue;
                    }
                    else if (key == StringTable.A(4568))
                    {
                        dxfBlock.EntityBlock = value;
                    }
                }
            }

            // Returned with whatever header fields were found.
            return dxfBlock;
        }

        /// <summary>
        /// Reads the entities of a block until its end.
        /// </summary>
        /// <param name="block"></param>
        private void ReadBlockEntities(DxfEntityBuffer block)
        {
            string key = string.Empty;
            // Each line read here is taken as an entity type name. The entity reader it selects
            // consumes the pairs up to the next StringTable.A(4301) key, so the following line is
            // again a type name, until the StringTable.A(4615) key ends the block.
            while (((key = this.ReadDxfLine()) != StringTable.A(4615)) && (key != null))
            {
                // Types without a branch return null without consuming their pairs, so the loop
                // steps through those lines one at a time as if they were type names until a known
                // name or the end key appears.
                LorderiaDxfShape entity = this.ReadEntity(key);
                if (entity != null)
                {
                    // Entities frozen by their own flag or by a locked layer are left out of the
                    // block and never converted.
                    if (!entity.Frozen)
                    {
                        block.AddShape(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Creates and reads an entity of the given type.
        /// </summary>
        /// <param name="shapeType"></param>
        /// <returns></returns>
        private LorderiaDxfShape ReadEntity(string shapeType)
        {
            // Dispatches on the type name. Each created entity starts black before its pairs are
            // read, and the matching reader consumes the pairs up to and including the next
            // StringTable.A(4301) key.
            LorderiaDxfShape entity = null;

            // Arcs, circles and ellipses share EllipticArcShape; each reader sets
            // ElipticalArcType, which DxfShapeAccumulate later switches on.
            if (shapeType == StringTable.A(4628))
            {
                entity = new EllipticArcShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesArc(entity);
            }
            else if (shapeType == StringTable.A(4635))
            {
                entity = new EllipticArcShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesCircle(entity);
            }
            else if (shapeType == StringTable.A(4648))
            {
                entity = new EllipticArcShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesEllipse(entity);
            }
            else if (shapeType == StringTable.A(4663))
            {
                // Inserts are resolved against blocks only at conversion time, so a block may
                // appear anywhere before conversion runs.
                entity = new InsertShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesInsert(entity);
            }
            else if (shapeType == StringTable.A(4676))
            {
                entity = new LineShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesLine(entity);
            }
            else if (shapeType == StringTable.A(4685))
            {
                entity = new PointShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesPoint(entity);
            }
            else if (shapeType == StringTable.A(4696))
            {
                entity = new DxfPolylineShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                // Passed by reference because the light weight polyline reader replaces the entity
                // with null when it ends with fewer than two vertices.
                this.ReadEntitiesLwPolyline(ref entity);
            }
            else if (shapeType == StringTable.A(4717))
            {
                entity = new PolylineEdge();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                // The polyline reader also consumes the vertex entities that follow it, up to the
                // StringTable.A(5020) key.
                this.ReadEntitiesPolyline(entity);
            }
            else if (shapeType == StringTable.A(4734))
            {
                // A vertex found outside a polyline is read on its own into a DxfGroupValue
                // entity.
                entity = new DxfGroupValue();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesPolylineVertex(entity);
            }
            else if (shapeType == StringTable.A(4747))
            {
                entity = new DxfMlineShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesMline(entity);
            }
            else if (shapeType == StringTable.A(4776))
            {
                entity = new SplineEdge();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesSpline(entity);
            }
            else if (shapeType == StringTable.A(4789))
            {
                entity = new HatchShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesHatch(entity);
            }
            else if (shapeType == StringTable.A(4800))
            {
                entity = new SolidShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesSolid(entity);
            }
            else if (shapeType == StringTable.A(4811))
            {
                entity = new ThreeDFaceShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntities3Dface(entity);
            }
            else if (shapeType == StringTable.A(4886))
            {
                entity = new DimensionShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesDimension(entity);
            }
            else if (shapeType == StringTable.A(4897))
            {
                entity = new TraceShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesTrace(entity);
            }
            else if (shapeType == StringTable.A(4951))
            {
                entity = new MtextShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesMText(entity);
                MtextShape mText = (MtextShape)entity;
                // An mtext whose whole string is empty or a single space is dropped after its
                // pairs have been consumed, so the file stays aligned.
                if (mText.TextString.Length == 0 || (mText.TextString.Length == 1 && mText.TextString[0] == ' '))
                {
                    entity = null;
                }
            }
            else if (shapeType == StringTable.A(4962))
            {
                entity = new TextShape();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesText(entity);
                TextShape text = (TextShape)entity;
                // A text without a string value, or with an empty or single-space string, is
                // likewise dropped after its pairs are consumed.
                if (text.StringItself == null)
                {
                    entity = null;
                }
                else if (text.StringItself.Length == 0 || (text.StringItself.Length == 1 && text.StringItself[0] == ' '))
                {
                    entity = null;
                }
            }
            else if (shapeType == StringTable.A(4971))
            {
                entity = new DxfHelix();
                entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                this.ReadEntitiesHelix(entity);
            }
            else
            {
                // Unknown types produce no entity and consume no further lines.
                this.RegisterUnsupportedShape(shapeType);
            }

            return entity;
        }

        /// <summary>
        /// Remembers a shape type that can not be converted.
        /// </summary>
        /// <param name="shapeType"></param>
        private void RegisterUnsupportedShape(string shapeType)
        {
            // Only names on the unsupported list are recorded, and duplicates are ignored, so the
            // reported list holds each name once in first-seen order.
            if (unsupportedShapeList.Contains(shapeType))
            {
                if (!shapeUnableToConvert.Contains(shapeType))
                {
                    // The list feeds the single unsupported type event raised by ReadDxfModel.
                    shapeUnableToConvert.Add(shapeType);
                }
            }
        }

        /// <summary>
        /// Reads the entities of the ENTITIES section.
        /// </summary>
        private void ReadEntities()
        {
            string key = string.Empty;
            this.isBinary = false;
            // Skips the line after the section name before reading entity type names.
            this.ReadDxfLine();

            // Runs until the StringTable.A(4181) key or the end of the stream; as in
            // ReadBlockEntities, each line read here is taken as a type name.
            while (((key = this.ReadDxfLine()) != StringTable.A(4181)) && (key != null))
            {
                LorderiaDxfShape entity = this.ReadEntity(key);
                if (entity != null)
                {
                    // Frozen entities never reach shapeList, so DxfCompletePostprocess does not
                    // see them.
                    if (!entity.Frozen)
                    {
                        this.shapeList.Add(entity);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the keys which are common to all type of entities.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="entity"></param>
        private void ReadEntitiesKvCommon(string key, string value, LorderiaDxfShape entity)
        {
            float fValue;
            int iValue;

            // Called by the entity readers for keys they did not handle themselves; it covers
            // layer, color keys, thickness and the frozen state.
            if (key == StringTable.A(4322))
            {
                // The layer name is matched against layers already read from the tables, so the
                // layer table has to come before the entity for its lock state to be seen here.
                entity.LayerName = value;

                foreach (IxtadorLayer ixtadorLayer in this.DocumentOfShapes.LayerList)
                {
                    if (ixtadorLayer.LayerName == entity.LayerName)
                    {
                        if (ixtadorLayer.LayerFlag == IxtadorLayerFlags.Locked)
                        {
                            entity.Frozen = true;
                        }
                    }
                }
            }
            else if (key == StringTable.A(4558))
            {
                if (int.TryParse(value, out iValue))
                {
                    entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                }
            }
            else if (key == StringTable.A(5033))
            {
                if (int.TryParse(value, out iValue))
                {
                    entity.Color = IxtadorColor.GetIxtadorColor(Color.Black);
                }
            }
            else if (key == StringTable.A(5038))
            {
                // Thickness is taken from the common key unless a reader handles that key itself,
                // as ReadEntitiesText does.
                if (float.TryParse(value, out fValue))
                {
                    entity.Thickness = fValue;
                }
            }
            else if (key == StringTable.A(5043))
            {
                // A value of exactly 1 freezes the entity; other numbers leave it as it was, so
                // once frozen it stays frozen.
                if (int.TryParse(value, out iValue) && iValue == 1)
                {
                    entity.Frozen = true;
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Arc entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesArc(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            EllipticArcShape dxfarc = (EllipticArcShape)entity;
            // Marks the shape as a circular arc so DxfShapeAccumulate routes it to
            // CreateDxfCircularArc.
            dxfarc.ElipticalArcType = ShapeManipulatingType.CircularArc;

            // Reads pairs until the StringTable.A(4301) key ends the entity.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                // The flag starts true and is cleared only when no arc key matched, which hands
                // the pair on to ReadEntitiesKvCommon.
                bCommonKeysAppended = true;

                // The radius is kept in UnitaryRadiusPoint.X; CreateDxfCircularArc takes the
                // length of UnitaryRadiusPoint, so a nonzero Y would lengthen the radius.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Z = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfarc.UnitaryRadiusPoint.X = fValue; }
                else if (key == StringTable.A(4581))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        // The start angle is converted from degrees to radians and kept in
                        // AxisRatio, which CreateDxfCircularArc reads back as the start angle; for
                        // example 90 becomes about 1.5708.
                        fValue *= 0.017453292f;
                        dxfarc.AxisRatio = fValue;
                    }
                }
                else if (key == StringTable.A(5053))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        fValue *= 0.017453292f;
                        // The end angle is converted the same way; for example 180 becomes about
                        // 3.1416.
                        dxfarc.EndAngle = fValue;
                    }
                }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfarc.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfarc.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfarc.SetZExtrusion(fValue); }
                else if (key == StringTable.A(5079)) { if (float.TryParse(value, out fValue)) dxfarc.Elevation = fValue; }
                else
                {
                    // No arc key matched, so the pair is a common key or is ignored.
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Circle entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesCircle(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            EllipticArcShape dxfarc = (EllipticArcShape)entity;
            // The circle type routes the entity to CreateDxfCircle, which uses
            // UnitaryRadiusPoint.X alone as the radius.
            dxfarc.ElipticalArcType = ShapeManipulatingType.Circle;

            // Reads pairs until the StringTable.A(4301) key ends the entity.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Center and radius are read without any angle, since a circle always gets a full
                // sweep.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Z = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfarc.UnitaryRadiusPoint.X = fValue; }
                else if (key == StringTable.A(5058))
                {
                    if (float.TryParse(value, out fValue)) dxfarc.SetXExtrusion(fValue);
                    bCommonKeysAppended = false;
                }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfarc.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfarc.SetZExtrusion(fValue); }
                else if (key == StringTable.A(5079)) { if (float.TryParse(value, out fValue)) dxfarc.Elevation = fValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Ellipse entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesEllipse(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            EllipticArcShape dxfarc = (EllipticArcShape)entity;
            // The ellipse type sends the entity to DxfShapeAccumulate's ellipse case, which treats
            // it as a full ellipse only when AxisRatio is exactly 0 and EndAngle equals 2π as a
            // float.
            dxfarc.ElipticalArcType = ShapeManipulatingType.Ellipse;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Center, the major axis end point relative to the center, the ratio and the end
                // parameter are stored as read, without the degree conversion used for arcs.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfarc.CenterPoint.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxfarc.UnitaryRadiusPoint.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxfarc.UnitaryRadiusPoint.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxfarc.UnitaryRadiusPoint.Z = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfarc.AxisRatio = fValue; }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxfarc.AxisRatio = fValue; }
                else if (key == StringTable.A(4591)) { if (float.TryParse(value, out fValue)) dxfarc.EndAngle = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfarc.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfarc.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfarc.SetZExtrusion(fValue); }
                else if (key == StringTable.A(5079)) { if (float.TryParse(value, out fValue)) dxfarc.Elevation = fValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    // Keys the ellipse did not claim go to the common reader.
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Insert entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesInsert(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            // The insert only records where and how its block is placed; the block itself is
            // looked up at conversion.
            InsertShape dxfinsert = (InsertShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // The block name links the insert to a buffered block in CreateDxfInsert;
                // location, the three scale factors and the extrusion are stored on the insert.
                if (key == StringTable.A(4307)) { dxfinsert.BlockName = value; }
                else if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfinsert.Location.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfinsert.Location.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfinsert.Location.Z = fValue; }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxfinsert.ScalingX = fValue; }
                else if (key == StringTable.A(4591)) { if (float.TryParse(value, out fValue)) dxfinsert.ScalingY = fValue; }
                else if (key == StringTable.A(5094)) { if (float.TryParse(value, out fValue)) dxfinsert.ScaleZ = fValue; }
                else if (key == StringTable.A(4581))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        // Rotation is converted from degrees to radians; for example 45 becomes
                        // about 0.7854.
                        fValue *= 0.017453292f;
                        dxfinsert.Rotation = fValue;
                    }
                }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfinsert.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfinsert.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfinsert.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Line entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesLine(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            // Start and end points are filled field by field into the entity's points.
            LineShape dxfline = (LineShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Start and end coordinates and the extrusion are read; every other key goes to
                // the common reader.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfline.StartPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfline.StartPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfline.StartPoint.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxfline.EndPoint.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxfline.EndPoint.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxfline.EndPoint.Z = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfline.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfline.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfline.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Point entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesPoint(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            // A point entity only has a location and an extrusion of its own.
            PointShape dxfpoint = (PointShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Coordinates that fail to parse keep their previous values.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfpoint.Location.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfpoint.Location.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfpoint.Location.Z = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfpoint.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfpoint.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfpoint.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, entity);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF light weight polyline entity; a polyline with less than two vertices is dropped.
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesLwPolyline(ref LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            // Index of the vertex created last; it starts at -1 so the first X key makes it 0.
            int vertexIndex = -1;
            int iValue;
            float fValue;
            double dValue;
            // The entity is cast once; changes through dxfLWPolyline show on the same object the
            // caller holds.
            DxfPolylineShape dxfLWPolyline = (DxfPolylineShape)entity;

            // Reads pairs until the StringTable.A(4301) key ends the entity.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Two keys set ClosureFlag: StringTable.A(5099) stores the raw number, while
                // StringTable.A(4563) keeps only the lowest bit, so 3 gives 1 and 2 gives 0.
                // CreateDxfLwPolyline closes the path only when the flag is exactly 1.
                if (key == StringTable.A(5099)) { if (int.TryParse(value, out iValue)) dxfLWPolyline.ClosureFlag = iValue; }
                else if (key == StringTable.A(4563))
                {
                    if (int.TryParse(value, out iValue))
                    {
                        // Reduces the flags to bit 0 so other bits cannot make the value differ
                        // from 1.
                        dxfLWPolyline.ClosureFlag = ((iValue & 1) > 0) ? 1 : 0;
                    }
                }
                else if (key == StringTable.A(4325))
                {
                    // Each X key starts a new vertex; the Y, width and bulge keys that follow
                    // apply to that latest vertex, so they have to come after an X key, since an
                    // index of -1 makes the list indexer throw.
                    if (float.TryParse(value, out fValue))
                    {
                        // A vertex is created only when X parses; an X that fails to parse leaves
                        // the following keys writing to the previous vertex.
                        DxfGroupValue newVertex = new DxfGroupValue();
                        newVertex.Location.X = fValue;
                        dxfLWPolyline.Vertices.Add(newVertex);
                        vertexIndex++;
                    }
                }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfLWPolyline.Vertices[vertexIndex].Location.Y = fValue; }
                else if (key == StringTable.A(4571)) { if (double.TryParse(value, out dValue)) dxfLWPolyline.Vertices[vertexIndex].StartingWidth = dValue; }
                else if (key == StringTable.A(4581)) { if (double.TryParse(value, out dValue)) dxfLWPolyline.Vertices[vertexIndex].EndingWidth = dValue; }
                else if (key == StringTable.A(4591))
                {
                    // A bulge marks the vertex as a curve point even when the bulge value is zero.
                    if (double.TryParse(value, out dValue))
                    {
                        dxfLWPolyline.Vertices[vertexIndex].Bulge = dValue;
                        dxfLWPolyline.Vertices[vertexIndex].IsCurvePoint = true;
                    }
                }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfLWPolyline.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfLWPolyline.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfLWPolyline.SetZExtrusion(fValue); }
                else if (key == StringTable.A(5079)) { if (float.TryParse(value, out fValue)) dxfLWPolyline.Elevation = fValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    // The cast reference is the same object as entity, so common keys land on the
                    // shape that is returned.
                    this.ReadEntitiesKvCommon(key, value, dxfLWPolyline);
                }
            }

            // With one vertex or none the reference becomes null, so ReadEntity returns nothing
            // for this entity, although its pairs were already consumed.
            if (dxfLWPolyline.Vertices.Count <= 1)
            {
                entity = null;
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Polyline entity together with its vertices.
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesPolyline(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            double dValue;
            float fValue;
            int iValue;

            // Polyline header and its vertices end up in the same PolylineEdge.
            PolylineEdge dxfpolyline = (PolylineEdge)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Widths, flags, curve type, extrusion and elevation are stored as read.
                if (key == StringTable.A(4571)) { if (double.TryParse(value, out dValue)) dxfpolyline.StartingWidth = dValue; }
                else if (key == StringTable.A(4576)) { if (double.TryParse(value, out dValue)) dxfpolyline.EndingWidth = dValue; }
                else if (key == StringTable.A(4563)) { if (int.TryParse(value, out iValue)) dxfpolyline.Flag = iValue; }
                else if (key == StringTable.A(5104)) { if (int.TryParse(value, out iValue)) dxfpolyline.CurveType = iValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfpolyline.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfpolyline.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfpolyline.SetZExtrusion(fValue); }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfpolyline.Elevation = fValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfpolyline);
                }

                // Runs after every pair, so the thickness follows the widths as they are read;
                // ApplyPolylineDefaultWidth describes the rule.
                ApplyPolylineDefaultWidth(dxfpolyline);
            }

            // The vertex entities follow the polyline until the sequence end.
            while (((key = this.ReadDxfLine()) != StringTable.A(5020)) && (key != null))
            {
                // Only StringTable.A(4734) lines start a vertex; any other line up to the
                // StringTable.A(5020) key is passed over singly. Each vertex reader consumes
                // through its StringTable.A(4301) key, so the next line is again a type name.
                if (key == StringTable.A(4734))
                {
                    DxfGroupValue vertex = new DxfGroupValue();
                    this.ReadEntitiesPolylineVertex(vertex);
                    // Vertices keep file order, which CreateDxfPolyline relies on when it takes
                    // the first vertex as the path start.
                    dxfpolyline.Vertices.Add(vertex);
                }
            }
        }

        /// <summary>
        /// Takes the smaller default width of the polyline as its thickness.
        /// </summary>
        /// <param name="polyline"></param>
        private static void ApplyPolylineDefaultWidth(PolylineEdge polyline)
        {
            // Takes the smaller of the two widths. When it exceeds the current thickness it is
            // used only if the thickness is still zero; otherwise any nonzero value replaces the
            // thickness. For example widths 2 and 3 with thickness 0 give 2, with thickness 5 also
            // give 2, and widths 0 and 3 leave the thickness unchanged.
            double width = polyline.StartingWidth;
            if (width > polyline.EndingWidth)
            {
                width = polyline.EndingWidth;
            }

            // A larger width never overwrites a thickness that is already set.
            if (width > polyline.Thickness)
            {
                if (polyline.Thickness == 0f)
                {
                    polyline.Thickness = (float)width;
                    return;
                }
            }
            else if (width != 0d)
            {
                // A width of zero is not applied, so a polyline without widths keeps its
                // thickness.
                polyline.Thickness = (float)width;
            }
        }

        /// <summary>
        /// This function reads the attributes of a vertex of a polyline.
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesPolylineVertex(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            double dValue;
            float fValue;
            int iValue;

            // The vertex is filled in place; the caller adds it to its polyline.
            DxfGroupValue vertex = (DxfGroupValue)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // X and Y go straight into the vertex location.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) vertex.Location.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) vertex.Location.Y = fValue; }
                else if (key == StringTable.A(5048))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        vertex.Location.Z = fValue;
                        // A Z value also sets ExtrudeChanged, which marks a vertex with a height
                        // of its own.
                        vertex.ExtrudeChanged = true;
                    }
                }
                else if (key == StringTable.A(4571)) { if (double.TryParse(value, out dValue)) vertex.StartingWidth = dValue; }
                else if (key == StringTable.A(4576)) { if (double.TryParse(value, out dValue)) vertex.EndingWidth = dValue; }
                else if (key == StringTable.A(4591))
                {
                    // As for light weight polylines, a bulge marks the vertex as a curve point
                    // even when it is zero.
                    if (double.TryParse(value, out dValue))
                    {
                        vertex.Bulge = dValue;
                        vertex.IsCurvePoint = true;
                    }
                }
                else if (key == StringTable.A(4581)) { if (double.TryParse(value, out dValue)) vertex.CurveFitTangent = dValue; }
                else if (key == StringTable.A(4563)) { if (int.TryParse(value, out iValue)) vertex.Flag = iValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, vertex);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Mline entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesMline(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            // Index of the current element. Each StringTable.A(4330) key creates one, and the
            // origin, miter, direction and distance keys that follow apply to it, so they have to
            // come after it.
            int elementIndex = -1;
            double dValue;
            int iValue;

            // Style name, scale, justification and flags are stored on the mline itself.
            DxfMlineShape dxfMline = (DxfMlineShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Element data is written through elementIndex, so keys that precede the first
                // element would use an index of -1.
                if (key == StringTable.A(4307)) { dxfMline.StyleName = value; }
                else if (key == StringTable.A(4571)) { if (double.TryParse(value, out dValue)) dxfMline.Scale = dValue; }
                else if (key == StringTable.A(4563)) { if (int.TryParse(value, out iValue)) dxfMline.MlineJustification = iValue; }
                else if (key == StringTable.A(4586)) { if (int.TryParse(value, out iValue)) dxfMline.Flags = iValue; }
                else if (key == StringTable.A(5109)) { if (int.TryParse(value, out iValue)) dxfMline.VertexCount = iValue; }
                else if (key == StringTable.A(5114)) { if (int.TryParse(value, out iValue)) dxfMline.VertexCount = iValue; }
                else if (key == StringTable.A(4330))
                {
                    // An element is created only when its X parses; otherwise later keys write to
                    // the previous element.
                    if (double.TryParse(value, out dValue))
                    {
                        MlineElement element = new MlineElement();
                        element.OriginX = dValue;
                        dxfMline.Vertices.Add(element);
                        elementIndex++;
                    }
                }
                else if (key == StringTable.A(5084)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].OriginY = dValue; }
                else if (key == StringTable.A(5089)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].OriginZ = dValue; }
                else if (key == StringTable.A(4335)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].MiterX = dValue; }
                else if (key == StringTable.A(5119))
                {
                    if (double.TryParse(value, out dValue))
                    {
                        // Stored through an invariant culture conversion of the raw value.
                        dxfMline.Vertices[elementIndex].MiterY = Convert.ToDouble(value, CultureInfo.InvariantCulture.NumberFormat);
                    }
                }
                else if (key == StringTable.A(4340)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].DirectionX = dValue; }
                else if (key == StringTable.A(5124)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].DirectionY = dValue; }
                else if (key == StringTable.A(4576)) { if (double.TryParse(value, out dValue)) dxfMline.Vertices[elementIndex].Distances.Add(dValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfMline);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Spline entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesSpline(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            // Separate indexes for control and fit points; each starts at -1 and moves to the
            // point just added.
            int controlPointIndex = -1;
            int fitPointIndex = -1;
            int iValue;
            double dValue;
            float fValue;

            SplineEdge dxfspline = (SplineEdge)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Flags, degree, counts, tolerances and tangents are stored as read; the counts
                // are not compared with the number of points that follow.
                if (key == StringTable.A(4563)) { if (int.TryParse(value, out iValue)) dxfspline.SplineFlag = iValue; }
                else if (key == StringTable.A(4586)) { if (int.TryParse(value, out iValue)) dxfspline.Degree = iValue; }
                else if (key == StringTable.A(5109)) { if (int.TryParse(value, out iValue)) dxfspline.NoOfKnots = iValue; }
                else if (key == StringTable.A(5114)) { if (int.TryParse(value, out iValue)) dxfspline.NoOfControlPoints = iValue; }
                else if (key == StringTable.A(5129)) { if (int.TryParse(value, out iValue)) dxfspline.NoOfFitPoints = iValue; }
                else if (key == StringTable.A(4591)) { if (double.TryParse(value, out dValue)) dxfspline.KnotTolerance = dValue; }
                else if (key == StringTable.A(5094)) { if (double.TryParse(value, out dValue)) dxfspline.ControlTolerance = dValue; }
                else if (key == StringTable.A(5134)) { if (double.TryParse(value, out dValue)) dxfspline.FitTolerance = dValue; }
                else if (key == StringTable.A(4335)) { if (double.TryParse(value, out dValue)) dxfspline.StartTangentX = dValue; }
                else if (key == StringTable.A(5119)) { if (double.TryParse(value, out dValue)) dxfspline.StartTangentY = dValue; }
                else if (key == StringTable.A(4340)) { if (double.TryParse(value, out dValue)) dxfspline.EndTangentX = dValue; }
                else if (key == StringTable.A(5124)) { if (double.TryParse(value, out dValue)) dxfspline.EndTangentY = dValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfspline.Knots.Add(fValue); }
                else if (key == StringTable.A(4325))
                {
                    // Each X key starts a control point; the Y, Z and weight keys that follow fill
                    // that point.
                    if (float.TryParse(value, out fValue))
                    {
                        DxfControlPoint controlPoint = new DxfControlPoint();
                        controlPoint.X = fValue;
                        dxfspline.ControlPoints.Add(controlPoint);
                        controlPointIndex++;
                    }
                }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfspline.ControlPoints[controlPointIndex].Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfspline.ControlPoints[controlPointIndex].Z = fValue; }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxfspline.ControlPoints[controlPointIndex].W = fValue; }
                else if (key == StringTable.A(4330))
                {
                    // Each StringTable.A(4330) key starts a fit point; only its Y is read
                    // afterwards.
                    if (float.TryParse(value, out fValue))
                    {
                        // Fit points are kept but CreateDxfSpline builds its curve from the
                        // control points.
                        IxtadorPoint fitPoint = new IxtadorPoint();
                        fitPoint.X = fValue;
                        dxfspline.FitPoints.Add(fitPoint);
                        fitPointIndex++;
                    }
                }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxfspline.FitPoints[fitPointIndex].Y = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfspline.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfspline.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfspline.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfspline);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Trace entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesTrace(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            TraceShape dxftrace = (TraceShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Four corners are stored in file order; CreateDxfTrace later links them first,
                // second, fourth, third.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxftrace.FirstCorner.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxftrace.FirstCorner.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxftrace.FirstCorner.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxftrace.SecondCorner.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxftrace.SecondCorner.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxftrace.SecondCorner.Z = fValue; }
                else if (key == StringTable.A(4335)) { if (float.TryParse(value, out fValue)) dxftrace.ThirdCorner.X = fValue; }
                else if (key == StringTable.A(5119)) { if (float.TryParse(value, out fValue)) dxftrace.ThirdCorner.Y = fValue; }
                else if (key == StringTable.A(5139)) { if (float.TryParse(value, out fValue)) dxftrace.ThirdCorner.Z = fValue; }
                else if (key == StringTable.A(4340)) { if (float.TryParse(value, out fValue)) dxftrace.FourthCorner.X = fValue; }
                else if (key == StringTable.A(5124)) { if (float.TryParse(value, out fValue)) dxftrace.FourthCorner.Y = fValue; }
                else if (key == StringTable.A(5144)) { if (float.TryParse(value, out fValue)) dxftrace.FourthCorner.Z = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxftrace.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxftrace.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxftrace.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxftrace);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Solid entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesSolid(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;

            SolidShape dxfsolid = (SolidShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Corners are stored as in the trace reader and linked in the same order by
                // CreateDxfSolid.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfsolid.FirstCorner.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfsolid.FirstCorner.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfsolid.FirstCorner.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxfsolid.SecondCorner.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxfsolid.SecondCorner.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxfsolid.SecondCorner.Z = fValue; }
                else if (key == StringTable.A(4335)) { if (float.TryParse(value, out fValue)) dxfsolid.ThirdCorner.X = fValue; }
                else if (key == StringTable.A(5119)) { if (float.TryParse(value, out fValue)) dxfsolid.ThirdCorner.Y = fValue; }
                else if (key == StringTable.A(5139)) { if (float.TryParse(value, out fValue)) dxfsolid.ThirdCorner.Z = fValue; }
                else if (key == StringTable.A(4340)) { if (float.TryParse(value, out fValue)) dxfsolid.FourthCorner.X = fValue; }
                else if (key == StringTable.A(5124)) { if (float.TryParse(value, out fValue)) dxfsolid.FourthCorner.Y = fValue; }
                else if (key == StringTable.A(5144)) { if (float.TryParse(value, out fValue)) dxfsolid.FourthCorner.Z = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfsolid.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfsolid.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfsolid.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfsolid);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF 3D face entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntities3Dface(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;
            int iValue;

            ThreeDFaceShape dxf3DFace = (ThreeDFaceShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Four corners and the face flags are stored; CreateDxf3DFace hands the corners on
                // in this order.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxf3DFace.FirstPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxf3DFace.FirstPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxf3DFace.FirstPoint.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner2.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner2.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner2.Z = fValue; }
                else if (key == StringTable.A(4335)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner3.X = fValue; }
                else if (key == StringTable.A(5119)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner3.Y = fValue; }
                else if (key == StringTable.A(5139)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner3.Z = fValue; }
                else if (key == StringTable.A(4340)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner4.X = fValue; }
                else if (key == StringTable.A(5124)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner4.Y = fValue; }
                else if (key == StringTable.A(5144)) { if (float.TryParse(value, out fValue)) dxf3DFace.Corner4.Z = fValue; }
                else if (key == StringTable.A(4563)) { if (int.TryParse(value, out iValue)) dxf3DFace.FaceFlags = iValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxf3DFace);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Dimension entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesDimension(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;
            double dValue;

            DimensionShape dxfDimension = (DimensionShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Definition point, leader length, rotation, spacing and direction values are
                // stored as read, along with the extrusion.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfDimension.DefinitionPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfDimension.DefinitionPoint.Y = fValue; }
                else if (key == StringTable.A(4571)) { if (double.TryParse(value, out dValue)) dxfDimension.LeaderLength = dValue; }
                else if (key == StringTable.A(4307)) { if (double.TryParse(value, out dValue)) dxfDimension.BlockName = value; }
                else if (key == StringTable.A(4581)) { if (double.TryParse(value, out dValue)) dxfDimension.Rotation = dValue; }
                else if (key == StringTable.A(4576)) { if (double.TryParse(value, out dValue)) dxfDimension.LineSpacingFactor = dValue; }
                else if (key == StringTable.A(5053)) { if (double.TryParse(value, out dValue)) dxfDimension.HorizontalDirection = dValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfDimension.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfDimension.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfDimension.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfDimension);
                }
            }
        }

        /// <summary>
        /// Reads an X coordinate of a hatch, either of a seed point or of the current boundary edge.
        /// </summary>
        private static void ReadHatchX(HatchShape hatch, string value, int edgeType, int boundaryIndex, int edgeIndex, ref int vertexIndex, ref int controlPointIndex, ref int seedIndex, ref LineShape line, ref EllipticArcShape arc, ref SplineEdge spline, ref PolylineEdge polyline, ref DxfGroupValue vertex, ref EllipticArcShape ellipse)
        {
            float fValue;
            // While seed points remain, X values go to seed points: each X creates a new point and
            // advances seedIndex. With SeedPointCount 2, seedIndex goes -1 to 0 and 0 to 1; at 1
            // the test 1 < 1 fails and later X values go to the current boundary edge.
            if (seedIndex < hatch.SeedPointCount - 1 && hatch.SeedPointCount != 0)
            {
                // The point is added before parsing, so a failed parse leaves a point at the
                // origin.
                hatch.SeedPoints.Add(new IxtadorPoint());
                seedIndex = seedIndex + 1;
                if (float.TryParse(value, out fValue))
                {
                    hatch.SeedPoints[seedIndex].X = fValue;
                }

                // Seed handling ends the call here so the edge switch is not reached.
                return;
            }

            // The edge type chooses where X goes: line start, arc or ellipse center, a new spline
            // control point, or a new polyline vertex. Other edge types, including -1 before an
            // edge exists, ignore the value.
            switch (edgeType)
            {
                case 1:
                    // The edge object is fetched again for each key, so the ref copies always
                    // point at the current edge.
                    line = (LineShape)hatch.HatchBoundaryList[boundaryIndex].GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) line.StartPoint.X = fValue;
                    break;
                case 2:
                    arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) arc.CenterPoint.X = fValue;
                    break;
                case 3:
                    ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) ellipse.CenterPoint.X = fValue;
                    break;
                case 4:
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    // A control point is added only when the edge declared a nonzero control point
                    // count and the value parses.
                    if (spline.NoOfControlPoints > 0 && float.TryParse(value, out fValue))
                    {
                        spline.ControlPoints.Add(new DxfControlPoint());
                        controlPointIndex = controlPointIndex + 1;
                        spline.ControlPoints[controlPointIndex].X = fValue;
                    }

                    break;
                case 5:
                    // Polyline boundaries hold a single edge at index 0, created when the
                    // StringTable.A(5109) key found the polyline bit, so edgeIndex is not used
                    // here.
                    polyline = (PolylineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(0);
                    vertex = new DxfGroupValue();
                    if (float.TryParse(value, out fValue))
                    {
                        vertex.Location.X = fValue;
                    }

                    // The vertex is added even when X fails to parse, so vertexIndex stays aligned
                    // with the vertex list.
                    polyline.Vertices.Add(vertex);
                    vertexIndex = vertexIndex + 1;
                    break;
            }
        }

        /// <summary>
        /// Reads a Y coordinate of a hatch, either of a seed point or of the current boundary edge.
        /// </summary>
        private static void ReadHatchY(HatchShape hatch, string value, int edgeType, int boundaryIndex, int edgeIndex, ref int vertexIndex, ref int controlPointIndex, ref int seedIndex, ref LineShape line, ref EllipticArcShape arc, ref SplineEdge spline, ref PolylineEdge polyline, ref DxfGroupValue vertex, ref EllipticArcShape ellipse)
        {
            float fValue;
            // Writes to the seed point just created by ReadHatchX; the bound is SeedPointCount
            // instead of SeedPointCount - 1, so the Y of the last seed point still lands on it.
            // While SeedPointCount is zero every Y goes to the current edge.
            if (seedIndex < hatch.SeedPointCount && hatch.SeedPointCount != 0)
            {
                if (float.TryParse(value, out fValue))
                {
                    hatch.SeedPoints[seedIndex].Y = fValue;
                }

                // Seed handling ends the call here.
                return;
            }

            switch (edgeType)
            {
                case 1:
                    line = (LineShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) line.StartPoint.Y = fValue;
                    break;
                case 2:
                    arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) arc.CenterPoint.Y = fValue;
                    break;
                case 3:
                    ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (float.TryParse(value, out fValue)) ellipse.CenterPoint.Y = fValue;
                    break;
                case 4:
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    // Writes the Y of the latest control point; controlPointIndex is reset to -1
                    // by each new non-polyline edge.
                    if (spline.ControlPoints.Count > 0 && float.TryParse(value, out fValue))
                    {
                        spline.ControlPoints[controlPointIndex].Y = fValue;
                    }

                    break;
                case 5:
                    polyline = (PolylineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(0);
                    // Reads back the vertex added by the matching X key through vertexIndex.
                    vertex = polyline.Vertices[vertexIndex];
                    if (float.TryParse(value, out fValue))
                    {
                        vertex.Location.Y = fValue;
                    }

                    break;
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Hatch entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesHatch(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            // Cursor state shared with ReadHatchX and ReadHatchY: indexes of the current boundary,
            // edge, vertex, control point, pattern line, dash and seed point, each -1 until the
            // first item exists.
            int boundaryIndex = -1;
            int edgeIndex = -1;
            int vertexIndex = -1;
            // The current edge type decides where coordinate keys are routed; 0 before any
            // boundary and -1 after a boundary opens route nothing.
            int edgeType = 0;
            int controlPointIndex = -1;
            int patternLineIndex = -1;
            int dashIndex = -1;
            // Reaches SeedPointCount - 1 once all seed points have been created.
            int seedIndex = -1;
            LineShape line = null;
            EllipticArcShape arc = null;
            SplineEdge spline = null;
            PolylineEdge polyline = null;
            DxfGroupValue vertex = null;
            EllipticArcShape ellipse = null;
            int iValue;
            double dValue;
            float fValue;

            // All boundary and pattern data is written into this hatch in place.
            HatchShape hatch = (HatchShape)entity;

            // Reads pairs until the StringTable.A(4301) key ends the entity.
            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                if (key == StringTable.A(4307))
                {
                    hatch.HatchName = value;
                }
                else if (key == StringTable.A(4563))
                {
                    // Flag values are tested against the StringTable.A(4304) string; any other
                    // text, including a different number, gives false.
                    hatch.NonSolidLegacyHatch = value == StringTable.A(4304);
                }
                else if (key == StringTable.A(4586))
                {
                    hatch.AssociativeHatch = value == StringTable.A(4304);
                }
                else if (key == StringTable.A(5149))
                {
                    // Declaring the boundary count restarts the boundary list and cursor; the
                    // count is stored in HatchBoundaryCount, but boundaries are added one per
                    // StringTable.A(5154) key whatever it says.
                    if (int.TryParse(value, out iValue)) hatch.HatchBoundaryCount = iValue;
                    hatch.SetBoundaries(new List<DxfHatchBoundary>());
                    hatch.SetBoundaries(new List<DxfHatchBoundary>());
                    hatch.SetBoundaries(new List<DxfHatchBoundary>());
                    boundaryIndex = -1;
                }
                else if (key == StringTable.A(5154))
                {
                    // Each StringTable.A(5154) key opens a boundary and records its type flags;
                    // edgeType returns to -1 so no coordinate is routed until the edge type is
                    // known.
                    boundaryIndex++;
                    hatch.HatchBoundaryList.Add(new DxfHatchBoundary());
                    if (int.TryParse(value, out iValue)) hatch.GetBoundary(boundaryIndex).BoundaryType = iValue;
                    edgeType = -1;
                }
                else if (key == StringTable.A(5159))
                {
                    // For a polyline boundary this key restarts the vertex cursor; otherwise it
                    // sets the edge count, allocates the edges and resets the edge cursor.
                    if (edgeType == 5)
                    {
                        vertexIndex = -1;
                    }
                    else
                    {
                        if (int.TryParse(value, out iValue)) hatch.GetBoundary(boundaryIndex).NoOfEdges = iValue;
                        hatch.GetBoundary(boundaryIndex).AllocateEdges();
                        edgeIndex = -1;
                    }
                }
                else if (key == StringTable.A(5109))
                {
                    // Bit 1 of the boundary type marks a polyline boundary: types 2 and 7 give
                    // (type >> 1) % 2 == 1, while types 1 and 5 do not. A polyline boundary gets
                    // one edge of type 5 at index 0; otherwise the value is the edge type of a new
                    // edge at the next index.
                    int boundaryType = hatch.HatchBoundaryList[boundaryIndex].BoundaryType;
                    if ((boundaryType >> 1) % 2 == 1)
                    {
                        // the boundary is a polyline
                        hatch.GetBoundary(boundaryIndex).NoOfEdges = 1;
                        // The polyline branch allocates a single edge and does not parse the
                        // value.
                        hatch.GetBoundary(boundaryIndex).AllocateEdges();
                        edgeType = 5;
                        hatch.GetBoundary(boundaryIndex).CreateEdge(0, edgeType);
                        edgeIndex++;
                    }
                    else
                    {
                        // An edge type that fails to parse keeps the previous edgeType.
                        if (int.TryParse(value, out iValue)) edgeType = iValue;
                        edgeIndex = edgeIndex + 1;
                        hatch.GetBoundary(boundaryIndex).CreateEdge(edgeIndex, edgeType);
                        // A new edge starts with no control points.
                        controlPointIndex = -1;
                    }
                }
                else if (key == StringTable.A(4325))
                {
                    // X and Y handling is split into helpers that update the cursors through their
                    // ref parameters.
                    ReadHatchX(hatch, value, edgeType, boundaryIndex, edgeIndex, ref vertexIndex, ref controlPointIndex, ref seedIndex, ref line, ref arc, ref spline, ref polyline, ref vertex, ref ellipse);
                }
                else if (key == StringTable.A(4610))
                {
                    ReadHatchY(hatch, value, edgeType, boundaryIndex, edgeIndex, ref vertexIndex, ref controlPointIndex, ref seedIndex, ref line, ref arc, ref spline, ref polyline, ref vertex, ref ellipse);
                }
                else if (key == StringTable.A(4591))
                {
                    // StringTable.A(4591) gives a spline control point weight or a polyline vertex
                    // bulge; other edge types ignore it.
                    switch (edgeType)
                    {
                        case 4:
                            spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) spline.ControlPoints[controlPointIndex].W = fValue;
                            break;
                        case 5:
                            polyline = (PolylineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(0);
                            if (double.TryParse(value, out dValue)) polyline.Vertices[vertexIndex].Bulge = dValue;
                            break;
                    }
                }
                else if (key == StringTable.A(4330))
                {
                    // End point X of a line edge, or the major axis end point X of an ellipse
                    // edge.
                    switch (edgeType)
                    {
                        case 1:
                            line = (LineShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) line.EndPoint.X = fValue;
                            break;
                        case 3:
                            ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) ellipse.UnitaryRadiusPoint.X = fValue;
                            break;
                    }
                }
                else if (key == StringTable.A(5084))
                {
                    switch (edgeType)
                    {
                        case 1:
                            line = (LineShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) line.EndPoint.Y = fValue;
                            break;
                        case 3:
                            ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) ellipse.UnitaryRadiusPoint.Y = fValue;
                            break;
                    }
                }
                else if (key == StringTable.A(5164))
                {
                    // The degree key always applies to the current edge as a spline, so it must
                    // only follow a spline edge or the cast throws.
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (int.TryParse(value, out iValue)) spline.Degree = iValue;
                }
                else if (key == StringTable.A(5114))
                {
                    // StringTable.A(5114) is routed by edge type: arcs and ellipses reorient their
                    // angles, splines add four times the value to SplineFlag, and polylines store
                    // it as Flag.
                    switch (edgeType)
                    {
                        case 2:
                            // For an arc whose value is not StringTable.A(4304), both angles are
                            // mirrored and swapped: the new start is 2π minus the end and the new
                            // end is 2π minus the start. Start 0.5 and end 1.5 become start about
                            // 4.783 and end about 5.783; the start and end keys must come before
                            // this one.
                            if (value != StringTable.A(4304))
                            {
                                // clockwise arc: swap and mirror the angles
                                arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                                // The first angle is saved before the start field is overwritten.
                                double tempAngle = 6.283185307179586 - arc.AxisRatio;
                                arc.AxisRatio = 6.2831855f - arc.EndAngle;
                                arc.EndAngle = (float)tempAngle;
                            }

                            break;
                        case 3:
                            // For an ellipse whose value is not 1, start and end are negated and
                            // swapped: start 0.2 and end 1.0 become start -1.0 and end -0.2.
                            // Convert.ToInt32 throws on a value that is not a number.
                            if (Convert.ToInt32(value, CultureInfo.InvariantCulture.NumberFormat) != 1)
                            {
                                ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                                double tempStart = ellipse.AxisRatio;
                                double tempEnd = ellipse.EndAngle;
                                ellipse.AxisRatio = -(float)tempEnd;
                                ellipse.EndAngle = -(float)tempStart;
                            }

                            break;
                        case 4:
                            spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            // Spline flag bits are built by addition: this key adds value times 4
                            // and the StringTable.A(5129) key adds value times 2, so values 1 and
                            // 1 add 6.
                            if (int.TryParse(value, out iValue)) spline.SplineFlag += iValue * 4;
                            break;
                        case 5:
                            polyline = (PolylineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(0);
                            if (int.TryParse(value, out iValue)) polyline.Flag = iValue;
                            break;
                    }
                }
                else if (key == StringTable.A(5129))
                {
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    // Adds the bit for value times 2 to the flags built so far.
                    if (int.TryParse(value, out iValue)) spline.SplineFlag += iValue * 2;
                }
                else if (key == StringTable.A(5169))
                {
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (int.TryParse(value, out iValue)) spline.NoOfKnots = iValue;
                }
                else if (key == StringTable.A(5174))
                {
                    spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                    if (int.TryParse(value, out iValue)) spline.NoOfControlPoints = iValue;
                }
                else if (key == StringTable.A(4571))
                {
                    switch (edgeType)
                    {
                        case 2:
                            arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            // An arc edge stores its radius in UnitaryRadiusPoint.X and zeroes Y,
                            // so the later length of UnitaryRadiusPoint equals the radius.
                            if (float.TryParse(value, out fValue))
                            {
                                // X alone carries the radius.
                                arc.UnitaryRadiusPoint.X = fValue;
                                arc.UnitaryRadiusPoint.Y = 0f;
                            }

                            break;
                        case 3:
                            ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            // For an ellipse this is the ratio of minor to major axis; the start
                            // angle key below reads it before overwriting AxisRatio with the start
                            // parameter.
                            if (float.TryParse(value, out fValue)) ellipse.AxisRatio = fValue;
                            break;
                        case 4:
                            spline = (SplineEdge)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) spline.Knots.Add(fValue);
                            break;
                    }
                }
                else if (key == StringTable.A(4581))
                {
                    switch (edgeType)
                    {
                        case 2:
                            arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            // Arc angles are converted from degrees to radians; 90 gives about
                            // 1.5708.
                            if (float.TryParse(value, out fValue)) arc.AxisRatio = fValue * 3.1415927f / 180f;
                            break;
                        case 3:
                            {
                                // Turns an angle in degrees on the ellipse into its parameter,
                                // atan2(major times sin a, minor times cos a). Major length 2,
                                // ratio 0.5 (minor 1) and 45 degrees give atan2(1.414, 0.707),
                                // about 1.107 radians, which then replaces AxisRatio as the start.
                                double angle = 0d;
                                ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                                if (double.TryParse(value, out dValue))
                                {
                                    angle = dValue * 3.141592653589793 / 180d;
                                }

                                // Major length is the length of the major axis end point vector;
                                // (3, 4) gives 5.
                                double majorLength = Math.Sqrt(Math.Pow((double)ellipse.UnitaryRadiusPoint.X, 2d) + Math.Pow((double)ellipse.UnitaryRadiusPoint.Y, 2d));
                                double minorLength = majorLength * ellipse.AxisRatio;
                                // atan2 keeps the quadrant, so angles beyond 90 degrees map to the
                                // matching side of the ellipse.
                                ellipse.AxisRatio = (float)Math.Atan2(majorLength * Math.Sin(angle), minorLength * Math.Cos(angle));
                                break;
                            }
                    }
                }
                else if (key == StringTable.A(5053))
                {
                    switch (edgeType)
                    {
                        case 2:
                            arc = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                            if (float.TryParse(value, out fValue)) arc.EndAngle = fValue * 3.1415927f / 180f;
                            break;
                        case 3:
                            {
                                ellipse = (EllipticArcShape)hatch.GetBoundary(boundaryIndex).GetEdge(edgeIndex);
                                // Same conversion for the end angle, using whatever AxisRatio
                                // holds at this point.
                                double angle = 0d;
                                if (double.TryParse(value, out dValue))
                                {
                                    angle = dValue * 3.141592653589793 / 180d;
                                }

                                double majorLength = Math.Sqrt(Math.Pow((double)ellipse.UnitaryRadiusPoint.X, 2d) + Math.Pow((double)ellipse.UnitaryRadiusPoint.Y, 2d));
                                double minorLength = majorLength * ellipse.AxisRatio;
                                // The result is stored as the end parameter in radians.
                                ellipse.EndAngle = (float)Math.Atan2(majorLength * Math.Sin(angle), minorLength * Math.Cos(angle));
                                break;
                            }
                    }
                }
                else if (key == StringTable.A(5104)) { if (int.TryParse(value, out iValue)) hatch.PixelSize = iValue; }
                else if (key == StringTable.A(5179)) { if (int.TryParse(value, out iValue)) hatch.HatchPatternType = iValue; }
                else if (key == StringTable.A(5184)) { if (double.TryParse(value, out dValue)) hatch.PatternAngle = dValue; }
                else if (key == StringTable.A(4576)) { if (double.TryParse(value, out dValue)) hatch.PatternScale = dValue; }
                else if (key == StringTable.A(5189))
                {
                    hatch.IsPatternDouble = value == StringTable.A(4304);
                }
                else if (key == StringTable.A(5194))
                {
                    // The count is stored and the raw pattern line list restarted; lines are then
                    // added one per StringTable.A(5199) key.
                    if (int.TryParse(value, out iValue)) hatch.PatternDefinitionLineCount = iValue;
                    hatch.SetRawPatternDefinationLines(new List<HatchPatternLine2>());
                    patternLineIndex = -1;
                }
                else if (key == StringTable.A(5199))
                {
                    // Each StringTable.A(5199) key opens a pattern line with its angle; the base
                    // point, offsets and dashes that follow apply to it and must come after it,
                    // since an index of -1 makes the list indexer throw.
                    hatch.RawPatternDefinationLines.Add(new HatchPatternLine2());
                    patternLineIndex++;
                    if (double.TryParse(value, out dValue)) hatch.RawPatternDefinationLines[patternLineIndex].Angle = dValue;
                }
                else if (key == StringTable.A(5094))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        // The base point is created on the first coordinate that parses, so a line
                        // without base point keys keeps it null.
                        if (hatch.RawPatternDefinationLines[patternLineIndex].BasePoint == null)
                        {
                            hatch.RawPatternDefinationLines[patternLineIndex].BasePoint = new IxtadorPoint();
                        }

                        hatch.RawPatternDefinationLines[patternLineIndex].BasePoint.X = fValue;
                    }
                }
                else if (key == StringTable.A(5134))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        if (hatch.RawPatternDefinationLines[patternLineIndex].BasePoint == null)
                        {
                            hatch.RawPatternDefinationLines[patternLineIndex].BasePoint = new IxtadorPoint();
                        }

                        hatch.RawPatternDefinationLines[patternLineIndex].BasePoint.Y = fValue;
                    }
                }
                else if (key == StringTable.A(5204)) { if (float.TryParse(value, out fValue)) hatch.RawPatternDefinationLines[patternLineIndex].OffsetX = fValue; }
                else if (key == StringTable.A(5209)) { if (float.TryParse(value, out fValue)) hatch.RawPatternDefinationLines[patternLineIndex].OffsetY = fValue; }
                else if (key == StringTable.A(5214))
                {
                    // The dash count resets the dash cursor; dash values are then appended one per
                    // StringTable.A(5219) key.
                    if (int.TryParse(value, out iValue)) hatch.RawPatternDefinationLines[patternLineIndex].DashLengthCount = iValue;
                    dashIndex = -1;
                }
                else if (key == StringTable.A(5219))
                {
                    // The dash list is created on the first dash that parses.
                    if (double.TryParse(value, out dValue))
                    {
                        if (hatch.RawPatternDefinationLines[patternLineIndex].DashLengths == null)
                        {
                            hatch.RawPatternDefinationLines[patternLineIndex].SetDashLengths(new List<double>());
                        }

                        dashIndex++;
                        hatch.RawPatternDefinationLines[patternLineIndex].DashLengths.Add(dValue);
                    }
                }
                else if (key == StringTable.A(5224))
                {
                    // The seed count switches ReadHatchX and ReadHatchY over to seed points and
                    // starts a fresh list.
                    if (int.TryParse(value, out iValue)) hatch.SeedPointCount = iValue;
                    hatch.SetSeedPoints(new List<IxtadorPoint>());
                }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) hatch.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) hatch.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) hatch.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, hatch);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF MText entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesMText(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;
            int iValue;
            MtextShape dxfmtext = (MtextShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Insertion point, heights and widths are stored as read; the layout methods use
                // them after ProcessMtext.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfmtext.InsertionPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfmtext.InsertionPoint.Y = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfmtext.InitialTextHeight = fValue; }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxfmtext.RectangleWidth = fValue; }
                else if (key == StringTable.A(4586)) { if (int.TryParse(value, out iValue)) dxfmtext.AttachmentPoint = iValue; }
                else if (key == StringTable.A(5109)) { if (int.TryParse(value, out iValue)) dxfmtext.DrawingDirection = iValue; }
                else if (key == StringTable.A(4304))
                {
                    // Text pieces from the StringTable.A(4304) and StringTable.A(4568) keys are
                    // concatenated in file order into TextString.
                    dxfmtext.TextString = string.Concat(dxfmtext.TextString, value);
                }
                else if (key == StringTable.A(4568))
                {
                    // Both keys append, so long texts split over several pairs come out as one
                    // string.
                    dxfmtext.TextString = string.Concat(dxfmtext.TextString, value);
                }
                else if (key == StringTable.A(4319))
                {
                    dxfmtext.TextStyleName = value;
                }
                else if (key == StringTable.A(4330))
                {
                    // The X direction sets RotationAngle as its arc cosine; a later Y direction
                    // replaces it with atan(Y / X). Direction (0.7071, 0.7071) ends with about
                    // 0.7854 radians.
                    if (float.TryParse(value, out fValue))
                    {
                        dxfmtext.DirectionX = fValue;
                        // A direction value outside -1 to 1 gives NaN from Acos until a Y key
                        // replaces it.
                        dxfmtext.RotationAngle = (float)Math.Acos((double)fValue);
                    }
                }
                else if (key == StringTable.A(5084))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        dxfmtext.DirectionY = fValue;
                        dxfmtext.RotationAngle = (float)Math.Asin((double)fValue);
                        // The atan result replaces the asin result just computed.
                        dxfmtext.RotationAngle = (float)Math.Atan((double)(dxfmtext.DirectionY / dxfmtext.DirectionX));
                    }
                }
                else if (key == StringTable.A(4591)) { if (float.TryParse(value, out fValue)) dxfmtext.HorizontalWidthTotal = fValue; }
                else if (key == StringTable.A(5094)) { if (float.TryParse(value, out fValue)) dxfmtext.MtextHeight = fValue; }
                else if (key == StringTable.A(4581))
                {
                    if (float.TryParse(value, out fValue))
                    {
                        dxfmtext.DirectionX = (float)Math.Cos((double)fValue);
                        dxfmtext.DirectionY = Math.Sign(fValue);
                        // A rotation key in degrees sets RotationAngle in radians; 30 gives about
                        // 0.5236.
                        dxfmtext.RotationAngle = (float)(fValue * 3.141592653589793 / 180d);
                    }
                }
                else if (key == StringTable.A(5114)) { if (int.TryParse(value, out iValue)) dxfmtext.SpacingStyle = iValue; }
                else if (key == StringTable.A(5134)) { if (float.TryParse(value, out fValue)) dxfmtext.SpacingFactor = fValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxfmtext.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxfmtext.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxfmtext.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfmtext);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Text entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesText(LorderiaDxfShape entity)
        {
            bool bCommonKeysAppended;
            string key;
            string value;
            int iValue;
            float fValue;
            TextShape dxftext = (TextShape)entity;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Text fields are stored as read, except the rotation, which goes from degrees to
                // radians (90 gives about 1.5708). The string comes from the StringTable.A(4304)
                // key, and ReadEntity drops the text when that string is missing or blank.
                // Thickness is handled here instead of in the common reader.
                if (key == StringTable.A(5038)) { if (float.TryParse(value, out fValue)) dxftext.Thickness = fValue; }
                else if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxftext.FirstAlignmentPoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxftext.FirstAlignmentPoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxftext.FirstAlignmentPoint.Z = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxftext.TextHeight = fValue; }
                else if (key == StringTable.A(4304)) { dxftext.StringItself = value; }
                else if (key == StringTable.A(4581)) { if (float.TryParse(value, out fValue)) dxftext.TextRotation = (float)(fValue * 3.141592653589793 / 180d); }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxftext.XScaleFactorWidth = fValue; }
                else if (key == StringTable.A(5053)) { if (float.TryParse(value, out fValue)) dxftext.ObliqueAngle = fValue; }
                else if (key == StringTable.A(4319)) { dxftext.TextStyleName = value; }
                else if (key == StringTable.A(4586)) { if (int.TryParse(value, out iValue)) dxftext.TextGenerationFlag = iValue; }
                else if (key == StringTable.A(5109)) { if (int.TryParse(value, out iValue)) dxftext.HorizontalTextJustificationType = iValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxftext.SecondAlignmentPoint.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxftext.SecondAlignmentPoint.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxftext.SecondAlignmentPoint.Z = fValue; }
                else if (key == StringTable.A(5114)) { if (int.TryParse(value, out iValue)) dxftext.VerticalTextJustificationType = iValue; }
                else if (key == StringTable.A(5058)) { if (float.TryParse(value, out fValue)) dxftext.SetXExtrusion(fValue); }
                else if (key == StringTable.A(5065)) { if (float.TryParse(value, out fValue)) dxftext.SetYExtrusion(fValue); }
                else if (key == StringTable.A(5072)) { if (float.TryParse(value, out fValue)) dxftext.SetZExtrusion(fValue); }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxftext);
                }
            }
        }

        /// <summary>
        /// Reads the contents of a DXF Helix entity
        /// </summary>
        /// <param name="entity"></param>
        private void ReadEntitiesHelix(LorderiaDxfShape entity)
        {
            // The helix is filled in place through this cast.
            DxfHelix dxfHelix = (DxfHelix)entity;
            bool bCommonKeysAppended;
            string key;
            string value;
            float fValue;
            int iValue;

            while (((key = this.ReadDxfLine()) != StringTable.A(4301)) && (key != null))
            {
                value = this.ReadDxfLine();
                bCommonKeysAppended = true;

                // Axis base point, start point, axis vector, radius, turns, turn height and
                // handedness are stored for CreateDxfHelix, which picks the planar or the 3D
                // builder from the axis vector.
                if (key == StringTable.A(4325)) { if (float.TryParse(value, out fValue)) dxfHelix.AxisBasePoint.X = fValue; }
                else if (key == StringTable.A(4610)) { if (float.TryParse(value, out fValue)) dxfHelix.AxisBasePoint.Y = fValue; }
                else if (key == StringTable.A(5048)) { if (float.TryParse(value, out fValue)) dxfHelix.AxisBasePoint.Z = fValue; }
                else if (key == StringTable.A(4330)) { if (float.TryParse(value, out fValue)) dxfHelix.StartPoint.X = fValue; }
                else if (key == StringTable.A(5084)) { if (float.TryParse(value, out fValue)) dxfHelix.StartPoint.Y = fValue; }
                else if (key == StringTable.A(5089)) { if (float.TryParse(value, out fValue)) dxfHelix.StartPoint.Z = fValue; }
                else if (key == StringTable.A(4335)) { if (float.TryParse(value, out fValue)) dxfHelix.AxisVectorX = fValue; }
                else if (key == StringTable.A(5119)) { if (float.TryParse(value, out fValue)) dxfHelix.AxizVectorY = fValue; }
                else if (key == StringTable.A(5139)) { if (float.TryParse(value, out fValue)) dxfHelix.AxizVectorZ = fValue; }
                else if (key == StringTable.A(4571)) { if (float.TryParse(value, out fValue)) dxfHelix.Radius = fValue; }
                else if (key == StringTable.A(4576)) { if (float.TryParse(value, out fValue)) dxfHelix.NumberOfTurns = fValue; }
                else if (key == StringTable.A(4591)) { if (float.TryParse(value, out fValue)) dxfHelix.TurnHeight = fValue; }
                else if (key == StringTable.A(5229)) { if (int.TryParse(value, out iValue)) dxfHelix.Handedness = iValue; }
                else
                {
                    bCommonKeysAppended = false;
                }

                // appending common keys, which are common to all type of entities
                if (bCommonKeysAppended == false)
                {
                    this.ReadEntitiesKvCommon(key, value, dxfHelix);
                }
            }
        }

        /// <summary>
        /// Converts the read entities into shapes and classifies them on layers.
        /// </summary>
        private void DxfCompletePostprocess()
        {
            // Shapes of the entity being converted; replaced for each entity.
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            bool layerFound = false;

            // Converts entities in file order; cancellation stops at the next entity and keeps the
            // shapes already placed on layers.
            foreach (LorderiaDxfShape shape in shapeList)
            {
                if (this.FileReaderContext != null && this.FileReaderContext.IsCanceled)
                {
                    break;
                }

                // An entity may give several shapes or none; an entity with no shapes creates no
                // layer.
                shapes = DxfShapeAccumulate(shape);
                if (shapes.Count > 0)
                {
                    foreach (IxtadorLayer ixtadorLayer in this.DocumentOfShapes.LayerList)
                    {
                        // The first layer with the same name receives the shapes; names are
                        // compared ordinally and case-sensitively.
                        if (string.Equals(ixtadorLayer.LayerName, shape.LayerName))
                        {
                            AddShapesToLayer(shapes, ixtadorLayer, shape.Frozen);
                            layerFound = true;
                            break;
                        }
                    }

                    // An entity naming a layer that does not exist gets a new layer of that name,
                    // appended after the existing ones, so a later entity with the same name finds
                    // it.
                    if (!layerFound)
                    {
                        IxtadorLayer newLayer = new IxtadorLayer();
                        newLayer.LayerName = shape.LayerName;
                        AddShapesToLayer(shapes, newLayer, shape.Frozen);
                        this.DocumentOfShapes.LayerList.Add(newLayer);
                    }

                    // Reset for the next entity.
                    layerFound = false;
                    shapes = null;
                }
            }

            // When texts were put aside because their fonts were missing, a FontSubstitution
            // processor is registered with the pending texts and its FontSubstituting event is
            // forwarded. With a context this happens only when not canceled; without one it
            // happens whenever texts are pending.
            if (this.FileReaderContext != null)
            {
                if (this.FileReaderContext.IsCanceled == false && unprocessedTexts != null)
                {
                    // handling un processed texts with fonts not available on file system
                    if (unprocessedTexts.Count > 0)
                    {
                        FontSubstitution unknownFontSubstitution = new FontSubstitution(sbbShapeList, unprocessedTexts);
                        unknownFontSubstitution.FontSubstituting += this.FontsSubstituting;
                        this.Processors.Add(unknownFontSubstitution);
                    }
                }
            }
            else if (unprocessedTexts != null)
            {
                // handling un processed texts with fonts not available on file system
                if (unprocessedTexts.Count > 0)
                {
                    // Same registration as above for a reader used without a context.
                    FontSubstitution unknownFontSubstitution = new FontSubstitution(sbbShapeList, unprocessedTexts);
                    unknownFontSubstitution.FontSubstituting += this.FontsSubstituting;
                    this.Processors.Add(unknownFontSubstitution);
                }
            }
        }

        /// <summary>
        /// Converts one read entity into shapes.
        /// </summary>
        /// <param name="dxfentity"></param>
        /// <returns></returns>
        private IList<IxtadorShape> DxfShapeAccumulate(LorderiaDxfShape dxfentity)
        {
            // Converters that return lists replace this list; single-shape converters set
            // ixtadorShape, which is appended after the switch.
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorShape ixtadorShape = null;

            // Each case casts the entity to the type its reader created.
            switch (dxfentity.ShapeType)
            {
                case DxfShapeType.Line:
                    ixtadorShape = CreateDxfLine((LineShape)dxfentity);
                    break;
                case DxfShapeType.LwPolyline:
                    ixtadorShape = CreateDxfLwPolyline((DxfPolylineShape)dxfentity);
                    break;
                case DxfShapeType.Polyline:
                    ixtadorShape = CreateDxfPolyline((PolylineEdge)dxfentity);
                    break;
                case DxfShapeType.Mline:
                    ixtadorShape = CreateDxfMline((DxfMlineShape)dxfentity);
                    break;
                case DxfShapeType.Point:
                    ixtadorShape = CreateDxfPoint((PointShape)dxfentity);
                    break;
                case DxfShapeType.Trace:
                    shapes = this.CreateDxfTrace((TraceShape)dxfentity);
                    break;
                case DxfShapeType.Solid:
                    shapes = this.CreateDxfSolid((SolidShape)dxfentity);
                    break;
                case DxfShapeType.ThreeDFace:
                    // 3D faces are added one by one, skipping null entries.
                    IList<Ixtador3DFace> tmp3DFaceList = CreateDxf3DFace((ThreeDFaceShape)dxfentity);
                    if (tmp3DFaceList.Count > 0)
                    {
                        foreach (Ixtador3DFace shape in tmp3DFaceList)
                        {
                            if (shape != null)
                            {
                                shapes.Add(shape);
                            }
                        }
                    }

                    break;
                case DxfShapeType.Spline:
                    ixtadorShape = CreateDxfSpline((SplineEdge)dxfentity);
                    break;
                case DxfShapeType.EllipticArc:
                    EllipticArcShape tmpArc = (EllipticArcShape)dxfentity;
                    // The arc type chosen by the reader picks the converter.
                    switch (tmpArc.ElipticalArcType)
                    {
                        case ShapeManipulatingType.Circle:
                            ixtadorShape = CreateDxfCircle(tmpArc);
                            break;
                        case ShapeManipulatingType.CircularArc:
                            ixtadorShape = CreateDxfCircularArc(tmpArc);
                            break;
                        case ShapeManipulatingType.Ellipse:
                            // An ellipse counts as full only when AxisRatio is exactly 0 and
                            // EndAngle equals 2π as a float; anything else becomes an elliptical
                            // arc.
                            if ((tmpArc.AxisRatio == 0f) && (tmpArc.EndAngle == 6.2831855f))
                            {
                                ixtadorShape = CreateDxfEllipse(tmpArc);
                                break;
                            }

                            ixtadorShape = CreateDxfEllipticalArc(tmpArc);
                            break;
                    }

                    break;
                case DxfShapeType.Insert:
                    // Inserts convert their block's entities through this same method, so nested
                    // blocks are converted recursively.
                    ixtadorShape = this.CreateDxfInsert((InsertShape)dxfentity);
                    break;
                case DxfShapeType.Mtext:
                    shapes = this.CreateDxfMText((MtextShape)dxfentity);
                    break;
                case DxfShapeType.Text:
                    shapes = this.CreateDxfText((TextShape)dxfentity);
                    break;
                case DxfShapeType.Hatch:
                    shapes = this.CreateDxfHatch((HatchShape)dxfentity);
                    break;
                case DxfShapeType.Helix:
                    ixtadorShape = CreateDxfHelix((DxfHelix)dxfentity);
                    break;
                // These types produce no shape.
                case DxfShapeType.Vertex:
                    break;
                case DxfShapeType.Ray:
                    break;
                case DxfShapeType.Xline:
                    break;
                case DxfShapeType.Image:
                    break;
                case DxfShapeType.Viewport:
                    break;
            }

            // Converters may return null, for example for a zero sweep arc, and nothing is added
            // then.
            if (ixtadorShape != null)
            {
                shapes.Add(ixtadorShape);
            }

            // Frozen state and color are applied only when there is at least one shape.
            if (shapes.Count > 0)
            {
                ApplyDxfShapeAttributes(dxfentity, shapes);
            }

            return shapes;
        }

        /// <summary>
        /// Applies visibility and color of the entity to its shapes.
        /// </summary>
        /// <param name="dxfentity"></param>
        /// <param name="shapes"></param>
        private static void ApplyDxfShapeAttributes(LorderiaDxfShape dxfentity, IList<IxtadorShape> shapes)
        {
            // Applies to each shape from this entity, including every member of a list.
            foreach (IxtadorShape shape in shapes)
            {
                // Frozen entities get Hidden as their only flag, replacing any earlier flag.
                if (dxfentity.Frozen)
                {
                    shape.ShapeFlag = IxtadorShapeFlags.Hidden;
                }

                // Each shape takes the entity's color, overwriting its own.
                shape.Color = dxfentity.Color;
            }
        }

        /// <summary>
        /// Converts a line entity; unlike the circle and ellipse converters, the points are
        /// assigned without Clone.
        /// </summary>
        private static IxtadorLine CreateDxfLine(LineShape dxfLine)
        {
            // The factory creates the empty line that is then filled.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = dxfLine.StartPoint;
            line.EndPoint = dxfLine.EndPoint;
            return line;
        }

        /// <summary>
        /// Builds a path from the pieces BuildShapes makes out of the vertices; only polyline and
        /// elliptical arc pieces become subpaths, and the first vertex becomes the path start.
        /// </summary>
        private static IxtadorPath CreateDxfLwPolyline(DxfPolylineShape dxfPolyline)
        {
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            // With no vertices the path stays empty but is still returned.
            if (dxfPolyline.Vertices.Count > 0)
            {
                // BuildShapes has to run before Shapes is read.
                dxfPolyline.BuildShapes();
                path.StartPointOfPath = dxfPolyline.Vertices[0].Location;
                foreach (IxtadorShape shape in dxfPolyline.Shapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        PolylineSubpath subpath = new PolylineSubpath();
                        subpath.SetShape(shape);
                        path.SubpathList.Add(subpath);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        EllipticalArcSubpath subpath = new EllipticalArcSubpath();
                        subpath.SetShape(shape);
                        path.SubpathList.Add(subpath);
                    }
                }
            }

            // Only a ClosureFlag of exactly 1 closes the path.
            if (dxfPolyline.ClosureFlag == 1)
            {
                path.Closed = true;
            }

            return path;
        }

        /// <summary>
        /// Works like CreateDxfLwPolyline but from ConstructShapeList, also splitting Bezier pieces
        /// into cubic segments and closing on bit 0 of Flag.
        /// </summary>
        private static IxtadorPath CreateDxfPolyline(PolylineEdge dxfPolyline)
        {
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            if (dxfPolyline.Vertices.Count > 0)
            {
                // ConstructShapeList has to run before Shapes is read.
                dxfPolyline.ConstructShapeList();
                path.StartPointOfPath = dxfPolyline.Vertices[0].Location;
                foreach (IxtadorShape shape in dxfPolyline.Shapes)
                {
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        PolylineSubpath subpath = new PolylineSubpath();
                        subpath.SetShape(shape);
                        path.SubpathList.Add(subpath);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                    {
                        EllipticalArcSubpath subpath = new EllipticalArcSubpath();
                        subpath.SetShape(shape);
                        path.SubpathList.Add(subpath);
                    }
                    else if (shape.ShapeType == IxtadorShapeType.BezierPath)
                    {
                        // split the curve into cubic segments
                        IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;
                        // Segments start at every third control point and share their end point
                        // with the next start; a tail with fewer than four points is not used.
                        // Seven control points give segments 0 to 3 and 3 to 6; with eight, the
                        // start at 6 would need index 9, so point 7 is not used.
                        int i = 0;
                        while (i < bezierPath.ControlPoints.Count)
                        {
                            IxtadorBezierPath segment = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                            BezierSubpath subpath = new BezierSubpath();
                            // A segment is added only when four points are available from index i.
                            if (i + 3 < bezierPath.ControlPoints.Count)
                            {
                                segment.ControlPoints.Add(bezierPath.ControlPoints[i]);
                                segment.ControlPoints.Add(bezierPath.ControlPoints[i + 1]);
                                segment.ControlPoints.Add(bezierPath.ControlPoints[i + 2]);
                                segment.ControlPoints.Add(bezierPath.ControlPoints[i + 3]);
                                subpath.SetShape(segment);
                                path.SubpathList.Add(subpath);
                            }

                            // Moving by three makes consecutive segments share a point.
                            i += 3;
                        }
                    }
                }
            }

            // Bit 0 of Flag closes the path; flags 1 and 3 close it, 2 does not.
            if ((dxfPolyline.Flag & 1) > 0)
            {
                path.Closed = true;
            }

            return path;
        }

        /// <summary>
        /// Groups the base polyline and the outer polyline provided by the mline shape, base first.
        /// </summary>
        private static IxtadorGroup CreateDxfMline(DxfMlineShape dxfMline)
        {
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorPolyline offsetPolyline = dxfMline.OuterPolyLine;
            IxtadorPolyline basePolyline = dxfMline.BasePolyline;
            group.ShapeList.Add(basePolyline);
            group.ShapeList.Add(offsetPolyline);
            return group;
        }

        /// <summary>
        /// Copies the three coordinates into a new dot.
        /// </summary>
        private static IxtadorDot CreateDxfPoint(PointShape dxfPoint)
        {
            IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
            dot.X = dxfPoint.Location.X;
            dot.Y = dxfPoint.Location.Y;
            dot.Z = dxfPoint.Location.Z;
            return dot;
        }

        /// <summary>
        /// Normalises start and end so the sweep is positive, then builds a circular arc; the start
        /// angle is kept in AxisRatio.
        /// </summary>
        private static IxtadorShape CreateDxfCircularArc(EllipticArcShape dxfArc)
        {
            float startAngle, endAngle, remainder;
            // Full turn as a float, used for wrapping.
            float twoPi = 6.2831855f;
            float radiusX = dxfArc.UnitaryRadiusPoint.X;
            float radiusY = dxfArc.UnitaryRadiusPoint.Y;
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
            arc.CenterPoint = dxfArc.CenterPoint;
            arc.StartAngle = dxfArc.AxisRatio;
            startAngle = dxfArc.AxisRatio;
            endAngle = dxfArc.EndAngle;
            arc.SweepAngle = endAngle - startAngle;
            // When the raw sweep is a full turn or more, the start is wrapped into the range 0 to
            // 2π; an increasing arc then spans exactly one turn, otherwise the end is wrapped too.
            if (Math.Abs(arc.SweepAngle) >= twoPi)
            {
                // The C# % keeps the sign, so a negative remainder is shifted up by one turn; -1
                // becomes about 5.283.
                remainder = dxfArc.AxisRatio % twoPi;
                startAngle = remainder < 0f ? twoPi + remainder : remainder;
                if (dxfArc.EndAngle > dxfArc.AxisRatio)
                {
                    endAngle = startAngle + twoPi;
                }
                else
                {
                    remainder = dxfArc.EndAngle % twoPi;
                    endAngle = remainder < 0f ? twoPi + remainder : remainder;
                }
            }

            // An end below the start gains one turn: start 5.5 and end 0.5 give a sweep of 0.5 +
            // 2π - 5.5, about 1.283.
            endAngle = endAngle < startAngle ? twoPi + endAngle : endAngle;
            arc.StartAngle = startAngle;
            arc.SweepAngle = endAngle - startAngle;
            // A zero sweep means no arc; null makes DxfShapeAccumulate add nothing.
            if (arc.SweepAngle == 0f)
            {
                arc = null;
            }
            else
            {
                // Radius is the length of UnitaryRadiusPoint; for a radius read into X alone this
                // equals X.
                arc.MajorLength = (float)Math.Sqrt((double)(radiusX * radiusX + radiusY * radiusY));
                // Points in the entity's own coordinate system are mapped to world coordinates,
                // and the shape returned by that call is used.
                if (dxfArc.PointsRelativeToOcs)
                {
                    return dxfArc.ToWorldCoordinates(arc);
                }
            }

            return arc;
        }

        /// <summary>
        /// Builds a full ellipse from the center, the major axis end point and the ratio.
        /// </summary>
        private static IxtadorShape CreateDxfEllipse(EllipticArcShape dxfEllipse)
        {
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            // The center is cloned, so the ellipse does not share the entity's point.
            ellipse.CenterPoint = dxfEllipse.CenterPoint.Clone();
            // Major length is the length of the major axis end point; (3, 4) gives 5.
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow((double)dxfEllipse.UnitaryRadiusPoint.X, 2d) + Math.Pow((double)dxfEllipse.UnitaryRadiusPoint.Y, 2d));
            ellipse.RatioMinorMajor = dxfEllipse.AxisRatio;
            // The angle is atan2(Y, X) taken modulo 2π and then increased by 2π; for the axis (0,
            // 1) this gives about 7.854.
            ellipse.AxisAngle = (float)(6.283185307179586 + Math.Atan2(dxfEllipse.UnitaryRadiusPoint.Y, (double)dxfEllipse.UnitaryRadiusPoint.X) % 6.283185307179586);
            ellipse.SweepAngle = 6.2831855f;
            if (dxfEllipse.PointsRelativeToOcs)
            {
                return dxfEllipse.ToWorldCoordinates(ellipse);
            }

            return ellipse;
        }

        /// <summary>
        /// Builds a full circle with radius UnitaryRadiusPoint.X, ratio 1 and a sweep of one turn.
        /// </summary>
        private static IxtadorShape CreateDxfCircle(EllipticArcShape dxfCircle)
        {
            IxtadorEllipticalArc circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            circle.CenterPoint = dxfCircle.CenterPoint.Clone();
            // X alone is the radius, as ReadEntitiesCircle stores it.
            circle.MajorLength = dxfCircle.UnitaryRadiusPoint.X;
            circle.RatioMinorMajor = 1f;
            circle.SweepAngle = 6.2831855f;
            if (dxfCircle.PointsRelativeToOcs)
            {
                return dxfCircle.ToWorldCoordinates(circle);
            }

            return circle;
        }

        /// <summary>
        /// Applies the same angle normalisation as CreateDxfCircularArc, with major length and axis
        /// angle computed as in CreateDxfEllipse.
        /// </summary>
        private static IxtadorShape CreateDxfEllipticalArc(EllipticArcShape dxfArc)
        {
            float startAngle, endAngle, remainder;
            float twoPi = 6.2831855f;
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            arc.CenterPoint = dxfArc.CenterPoint.Clone();
            arc.MajorLength = (float)Math.Sqrt(Math.Pow((double)dxfArc.UnitaryRadiusPoint.X, 2d) + Math.Pow((double)dxfArc.UnitaryRadiusPoint.Y, 2d));
            arc.RatioMinorMajor = dxfArc.AxisRatio;
            arc.AxisAngle = (float)(6.283185307179586 + Math.Atan2(dxfArc.UnitaryRadiusPoint.Y, (double)dxfArc.UnitaryRadiusPoint.X) % 6.283185307179586);
            startAngle = dxfArc.AxisRatio;
            endAngle = dxfArc.EndAngle;
            arc.SweepAngle = endAngle - startAngle;
            // Raw sweeps of a full turn or more are wrapped as in CreateDxfCircularArc.
            if (Math.Abs(arc.SweepAngle) >= twoPi)
            {
                remainder = dxfArc.AxisRatio % twoPi;
                startAngle = remainder < 0f ? twoPi + remainder : remainder;
                if (dxfArc.EndAngle > dxfArc.AxisRatio)
                {
                    endAngle = startAngle + twoPi;
                }
                else
                {
                    remainder = dxfArc.EndAngle % twoPi;
                    endAngle = remainder < 0f ? twoPi + remainder : remainder;
                }
            }

            // An end below the start gains one turn.
            endAngle = endAngle < startAngle ? twoPi + endAngle : endAngle;
            arc.StartAngle = startAngle;
            arc.SweepAngle = endAngle - startAngle;
            // A zero sweep yields null and no shape.
            if (arc.SweepAngle == 0f)
            {
                arc = null;
            }
            else if (dxfArc.PointsRelativeToOcs)
            {
                return dxfArc.ToWorldCoordinates(arc);
            }

            return arc;
        }

        /// <summary>
        /// Turns the four corners into a closed polyline and hands it to the fill processor.
        /// </summary>
        private IList<IxtadorShape> CreateDxfTrace(TraceShape dxfTrace)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorPoint point1 = new IxtadorPoint();
            point1.X = dxfTrace.FirstCorner.X;
            point1.Y = dxfTrace.FirstCorner.Y;
            point1.Z = dxfTrace.FirstCorner.Z;
            polyline.Vertices.Add(point1);
            IxtadorPoint point2 = new IxtadorPoint();
            point2.X = dxfTrace.SecondCorner.X;
            point2.Y = dxfTrace.SecondCorner.Y;
            point2.Z = dxfTrace.SecondCorner.Z;
            polyline.Vertices.Add(point2);
            IxtadorPoint point4 = new IxtadorPoint();
            point4.X = dxfTrace.FourthCorner.X;
            point4.Y = dxfTrace.FourthCorner.Y;
            point4.Z = dxfTrace.FourthCorner.Z;
            // The fourth corner is linked before the third, so the outline goes second, fourth,
            // third around the four corners.
            polyline.Vertices.Add(point4);
            IxtadorPoint point3 = new IxtadorPoint();
            point3.X = dxfTrace.ThirdCorner.X;
            point3.Y = dxfTrace.ThirdCorner.Y;
            point3.Z = dxfTrace.ThirdCorner.Z;
            polyline.Vertices.Add(point3);
            // Marked closed instead of repeating the first corner.
            polyline.Closed = true;
            shapes.Add(polyline);
            // The polyline goes to the fill processor as a solid and is also returned for the
            // layer.
            unloadedFilledSolidAlgorithm.AddShapes(FillingShapeType.Solid, shapes, DocumentOfShapes);
            return shapes;
        }

        /// <summary>
        /// Works like CreateDxfTrace but closes the outline by repeating the first corner instead
        /// of setting Closed.
        /// </summary>
        private IList<IxtadorShape> CreateDxfSolid(SolidShape dxfSolid)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorPoint point = new IxtadorPoint();
            point.X = dxfSolid.FirstCorner.X;
            point.Y = dxfSolid.FirstCorner.Y;
            point.Z = dxfSolid.FirstCorner.Z;
            polyline.Vertices.Add(point);
            point = new IxtadorPoint();
            point.X = dxfSolid.SecondCorner.X;
            point.Y = dxfSolid.SecondCorner.Y;
            point.Z = dxfSolid.SecondCorner.Z;
            polyline.Vertices.Add(point);
            point = new IxtadorPoint();
            point.X = dxfSolid.FourthCorner.X;
            point.Y = dxfSolid.FourthCorner.Y;
            point.Z = dxfSolid.FourthCorner.Z;
            polyline.Vertices.Add(point);
            point = new IxtadorPoint();
            point.X = dxfSolid.ThirdCorner.X;
            point.Y = dxfSolid.ThirdCorner.Y;
            point.Z = dxfSolid.ThirdCorner.Z;
            polyline.Vertices.Add(point);
            // The repeated first corner is a new point with the same coordinates.
            point = new IxtadorPoint();
            point.X = dxfSolid.FirstCorner.X;
            point.Y = dxfSolid.FirstCorner.Y;
            point.Z = dxfSolid.FirstCorner.Z;
            polyline.Vertices.Add(point);
            shapes.Add(polyline);
            // The solid's outline is filled by the processor as well as returned.
            unloadedFilledSolidAlgorithm.AddShapes(FillingShapeType.Solid, shapes, DocumentOfShapes);
            return shapes;
        }

        /// <summary>
        /// Converts an insert by converting its block once, reusing a copy for later inserts of the
        /// same block, and queues the insert for its transform.
        /// </summary>
        private IxtadorGroup CreateDxfInsert(InsertShape dxfInsert)
        {
            List<IxtadorShape> blockShapes = new List<IxtadorShape>();
            // An empty buffer is used when no block matches the name, so an unknown block leads to
            // the last branch and an empty group.
            DxfEntityBuffer block = new DxfEntityBuffer();
            IxtadorGroup group = null;

            if (dxfInsert != null)
            {
                // The first block with the same name is used.
                foreach (DxfEntityBuffer candidate in blocks)
                {
                    if (dxfInsert.BlockName == candidate.EntityBlock)
                    {
                        block = candidate;
                        break;
                    }
                }

                // The block's entities are converted on first use; a clone of the group is kept in
                // DrawingBlock so later inserts of the same block clone it instead of converting
                // again.
                if (block.DrawingBlock == null && block.BlockDxfShapeList.Count > 0)
                {
                    foreach (LorderiaDxfShape entity in block.BlockDxfShapeList)
                    {
                        IList<IxtadorShape> shapes = this.DxfShapeAccumulate(entity);
                        blockShapes.AddRange(shapes);
                    }

                    // A block whose entities give no shapes leaves group null and DrawingBlock
                    // unset, so each insert of it converts again and returns null.
                    if (blockShapes.Count > 0)
                    {
                        group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                        foreach (IxtadorShape shape in blockShapes)
                        {
                            group.ShapeList.Add(shape);
                        }

                        // The stored copy is a clone, so transforms on the returned group do not
                        // change it.
                        block.DrawingBlock = (IxtadorGroup)group.Clone();
                    }
                }
                else if (block.DrawingBlock != null)
                {
                    // Later inserts get their own clone of the stored group.
                    group = (IxtadorGroup)block.DrawingBlock.Clone();
                }
                else
                {
                    // An empty group still gives the insert a shape to carry.
                    group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                }

                // The insert records the block's base point and its group and is queued for
                // ApplyTransform once post processing runs.
                dxfInsert.SetBlockOrigin(block.EntityBlockBasePoint);
                dxfInsert.SetBlockGroup(group);
                insertShapes.Add(dxfInsert);
            }

            return group;
        }

        /// <summary>
        /// Returns null when there are no control points, so splines with fit points only produce
        /// no shape.
        /// </summary>
        private static IxtadorBezierPath CreateDxfSpline(SplineEdge dxfSpline)
        {
            IxtadorBezierPath bezierPath = null;
            // GetCubicBezierPath works from the control points.
            if (dxfSpline.ControlPoints.Count > 0)
            {
                bezierPath = dxfSpline.GetCubicBezierPath();
            }

            return bezierPath;
        }

        /// <summary>
        /// Collects the corners that are not null, in order, and lets
        /// FileConversionUtil.Create3DFaces build the faces.
        /// </summary>
        private static IList<Ixtador3DFace> CreateDxf3DFace(ThreeDFaceShape dxfFace)
        {
            IList<Ixtador3DFace> faces = new List<Ixtador3DFace>();
            List<IxtadorPoint> corners = new List<IxtadorPoint>();
            if (dxfFace.FirstPoint != null)
            {
                corners.Add(dxfFace.FirstPoint);
            }

            if (dxfFace.Corner2 != null)
            {
                corners.Add(dxfFace.Corner2);
            }

            if (dxfFace.Corner3 != null)
            {
                corners.Add(dxfFace.Corner3);
            }

            if (dxfFace.Corner4 != null)
            {
                corners.Add(dxfFace.Corner4);
            }

            // The helper decides how many faces the corners give.
            faces = FileConversionUtil.Create3DFaces(corners);
            return faces;
        }

        /// <summary>
        /// Converts an mtext entity into one text shape, laid out now when its font is available
        /// and later otherwise.
        /// </summary>
        private IList<IxtadorShape> CreateDxfMText(MtextShape dxfMText)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            bool fontAvailable = true;
            IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            // Text hatching patterns are set before ProcessMtext runs.
            dxfMText.SetHatchPatternList(textHatchingList);
            // ProcessMtext reports whether the style font is available; when it is, the RTF text
            // and the layout are applied now, in order: heights, location, line spacing, paragraph
            // alignment, then width and rotation.
            fontAvailable = dxfMText.ProcessMtext(styles, nestedList, sbbShapeList);
            if (fontAvailable)
            {
                // The style from the entity is set first and then replaced by
                // ApplyDxfTextLineSpaceStyle.
                text.LineSpaceStyle = (TextLineSpaceStyle)dxfMText.SpacingStyle;
                // The text content is generated as RTF from the processed characters.
                text.Text = MtextShape.GenerateRtfString(dxfMText.Characters);
                dxfMText.CalculateMaxTextHeightAscentAndDescent(dxfMText.Characters);
                ApplyDxfMTextAlignment(text, dxfMText);
                ApplyDxfTextLineSpaceStyle(text, dxfMText);
                ApplyDxfTextParagraphAlignment(text, dxfMText);
                ApplyDxfTextDirection(text, dxfMText);
            }
            else
            {
                // the font is not available on the file system, the text is processed later
                UnprocessedText unprocessedText = new UnprocessedText(text, dxfMText.Characters);
                // Otherwise the unlaid text and its characters are queued together with the entity
                // at the same index, and DxfTextsPostprocessing lays them out after font
                // substitution.
                unprocessedTexts.Add(unprocessedText);
                unProcessedTextEntities.Add(dxfMText);
            }

            // The text is returned either way, so it is placed on a layer before its font is
            // resolved.
            shapes.Add(text);
            return shapes;
        }

        /// <summary>
        /// Converts a text entity into one text shape, placed now when its font is available and
        /// later otherwise.
        /// </summary>
        private IList<IxtadorShape> CreateDxfText(TextShape dxfText)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            bool fontAvailable = true;
            IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            float locationY = 0f;
            dxfText.SetHatchPatternList(textHatchingList);
            // Same font check as for mtext.
            fontAvailable = dxfText.ProcessMtext(styles, nestedList, sbbShapeList);
            if (fontAvailable)
            {
                // RTF content comes from the entity's own generator.
                text.Text = dxfText.GenerateRtfString();
                dxfText.CalculateLineHeight(dxfText.Characters);
                locationY = dxfText.FirstAlignmentPoint.Y + dxfText.XScaleFactorWidth;
                text.SetLocation(new IxtadorPoint(dxfText.FirstAlignmentPoint.X, locationY));
                // Rotation is applied around the first alignment point only when it is nonzero.
                if (dxfText.TextRotation != 0f)
                {
                    text.Rotate(dxfText.TextRotation, dxfText.FirstAlignmentPoint);
                }
            }
            else
            {
                // the font is not available on the file system, the text is processed later
                UnprocessedText unprocessedText = new UnprocessedText(text, dxfText.Characters);
                unprocessedTexts.Add(unprocessedText);
                unProcessedTextEntities.Add(dxfText);
            }

            shapes.Add(text);
            return shapes;
        }

        /// <summary>
        /// Converts a hatch into one hatch shape, sending solid hatches to the fill processor and
        /// building pattern lines for the others.
        /// </summary>
        private IList<IxtadorShape> CreateDxfHatch(HatchShape dxfHatch)
        {
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            IxtadorHatch hatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
            List<HatchPattern> patterns = null;
            List<IxtadorShape> boundaryShapes = new List<IxtadorShape>();
            List<IxtadorShape> tmpShapes = new List<IxtadorShape>();

            // Boundary edge shapes of every boundary are gathered into one list.
            if (dxfHatch.HatchBoundaryList != null)
            {
                int i = 0;
                while (i < dxfHatch.HatchBoundaryList.Count)
                {
                    tmpShapes = (List<IxtadorShape>)dxfHatch.GetBoundary(i).ShapeList;
                    boundaryShapes.AddRange(tmpShapes);
                    i++;
                }
            }

            // A hatch whose name matches StringTable.A(4800) in upper case goes to the fill
            // processor as a solid hatch; otherwise raw pattern lines become hatch pattern lines.
            if (dxfHatch.HatchName != null && dxfHatch.HatchName.ToUpper(CultureInfo.InvariantCulture) == StringTable.A(4800))
            {
                // The processor receives the boundaries and the hatch shape it fills.
                unloadedFilledSolidAlgorithm.AddHatchShapes(FillingShapeType.SolidHatch, boundaryShapes, hatch);
            }
            else if (dxfHatch.RawPatternDefinationLines != null && dxfHatch.RawPatternDefinationLines.Count != 0)
            {
                // One hatch pattern line per raw line, in the same order.
                patterns = new List<HatchPattern>();
                int j = 0;
                while (j < dxfHatch.RawPatternDefinationLines.Count)
                {
                    HatchPatternLine line = new HatchPatternLine();
                    // The pattern angle goes from degrees to radians.
                    line.Angle = (float)(dxfHatch.RawPatternDefinationLines[j].Angle * 0.017453292519943295);
                    line.BaseX = dxfHatch.RawPatternDefinationLines[j].BasePoint.X;
                    line.BaseY = dxfHatch.RawPatternDefinationLines[j].BasePoint.Y;
                    // Spacing is the length of the offset vector, so offset (3, 4) gives 5.
                    line.Spacing = (float)Math.Sqrt((double)(dxfHatch.RawPatternDefinationLines[j].OffsetX * dxfHatch.RawPatternDefinationLines[j].OffsetX + dxfHatch.RawPatternDefinationLines[j].OffsetY * dxfHatch.RawPatternDefinationLines[j].OffsetY));
                    if (line.BorderGap > 0f)
                    {
                        line.BorderGapDirection = HatchLineBorderGapDirection.Outward;
                    }
                    else
                    {
                        line.BorderGapDirection = HatchLineBorderGapDirection.Inward;
                    }

                    patterns.Add(line);
                    j++;
                }
            }

            // Patterns and boundaries are attached only for pattern hatches; a solid hatch is
            // returned without either, its boundaries having gone to the fill processor.
            if (patterns != null && patterns.Count > 0)
            {
                hatch.Associativity = false;
                hatch.Color = dxfHatch.Color;
                if (dxfHatch.ShapeType == DxfShapeType.Hatch)
                {
                    hatch.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Hatch);
                }

                hatch.AddHatchPatterns(patterns);
                hatch.AddBoundaryShapes(boundaryShapes);
            }

            // The hatch is invalidated and returned in both cases.
            hatch.InvalidateLoadedData();
            shapes.Add(hatch);
            return shapes;
        }

        /// <summary>
        /// Builds a helix as a polyline of sample points.
        /// </summary>
        private static IxtadorPolyline CreateDxfHelix(DxfHelix dxfHelix)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // An axis with no X and no Y component is built flat around Z; any other axis uses the
            // 3D builder.
            if (dxfHelix.AxisVectorX != 0f || dxfHelix.AxizVectorY != 0f)
            {
                Create3DHelix(dxfHelix, polyline);
            }
            else
            {
                CreatePlanarHelix(dxfHelix, polyline);
            }

            return polyline;
        }

        /// <summary>
        /// Adds the shapes to the layer, hiding them when the entity is frozen.
        /// </summary>
        private static void AddShapesToLayer(IList<IxtadorShape> shapes, IxtadorLayer layer, bool frozen)
        {
            // Shapes of frozen entities become hidden and locked, replacing the Hidden flag set by
            // ApplyDxfShapeAttributes.
            foreach (IxtadorShape shape in shapes)
            {
                if (frozen)
                {
                    // Both flags replace whatever the shape had.
                    shape.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Locked;
                }

                layer.ShapeList.Add(shape);
            }
        }

        /// <summary>
        /// Replaces all boundary shapes of the hatch with the given one and marks it associative.
        /// </summary>
        private static void SetHatchBoundary(IxtadorHatch hatch, IxtadorShape boundary)
        {
            hatch.ClearBoundaryShapes();
            List<IxtadorShape> boundaryShapes = new List<IxtadorShape>();
            boundaryShapes.Add(boundary);
            hatch.AddBoundaryShapes(boundaryShapes);
            // Associativity is switched on after the boundary is set.
            hatch.Associativity = true;
        }

        /// <summary>
        /// Gets the next corner of the face which differs from the given point.
        /// </summary>
        private static IxtadorPoint GetNextDistinctCorner(IxtadorPoint point, int cornerNumber, ThreeDFaceShape face)
        {
            // Returns the first corner from the given number onward that differs in X, Y and Z
            // from the point; with cornerNumber 3 and corner 3 equal to the point, corner 4 is
            // returned if it differs.
            if (point != null)
            {
                if (cornerNumber == 2)
                {
                    if (!point.EqualXYZ(face.Corner2))
                    {
                        return face.Corner2;
                    }

                    if (!point.EqualXYZ(face.Corner3))
                    {
                        return face.Corner3;
                    }

                    if (!point.EqualXYZ(face.Corner4))
                    {
                        return face.Corner4;
                    }
                }
                else if (cornerNumber == 3)
                {
                    if (!point.EqualXYZ(face.Corner3))
                    {
                        return face.Corner3;
                    }

                    if (!point.EqualXYZ(face.Corner4))
                    {
                        return face.Corner4;
                    }
                }
                else if (cornerNumber == 4)
                {
                    if (!point.EqualXYZ(face.Corner4))
                    {
                        return face.Corner4;
                    }
                }
            }

            // A null point, another corner number, or no differing corner gives null.
            return null;
        }

        /// <summary>
        /// Gets the intersection point of two segments, or null if they do not cross.
        /// </summary>
        private static IxtadorPoint GetLineIntersection(IxtadorPoint start1, IxtadorPoint end1, IxtadorPoint start2, IxtadorPoint end2)
        {
            // Solves start1 + t1 d1 = start2 + t2 d2 in the XY plane; parallel segments give a
            // zero denominator and no point.
            IxtadorPoint intersection = null;
            double deltaY = start1.Y - start2.Y;
            double deltaX = start1.X - start2.X;
            double direction2X = end2.X - start2.X;
            double direction2Y = end2.Y - start2.Y;
            double direction1X = end1.X - start1.X;
            double direction1Y = end1.Y - start1.Y;
            // Cross products of the directions with the offset between the two starts give t1 and
            // t2 after division.
            double numerator1 = direction2X * deltaY - direction2Y * deltaX;
            double numerator2 = direction1X * deltaY - direction1Y * deltaX;
            double denominator = direction2Y * direction1X - direction2X * direction1Y;
            if (denominator != 0d)
            {
                double t1 = numerator1 / denominator;
                double t2 = numerator2 / denominator;
                // Only strictly interior crossings count, so touching at an endpoint gives null.
                // (0,0)-(2,2) and (0,2)-(2,0) give t1 = t2 = 0.5 and the point (1, 1); Z is not
                // set.
                if (t1 > 0d && t1 < 1d && t2 > 0d && t2 < 1d)
                {
                    intersection = new IxtadorPoint();
                    intersection.X = (float)(start1.X + t1 * direction1X);
                    intersection.Y = (float)(start1.Y + t1 * direction1Y);
                }
            }

            return intersection;
        }

        /// <summary>
        /// Shifts the text by the mtext insertion point and a height-dependent vertical offset.
        /// </summary>
        private static void ApplyDxfMTextAlignment(IxtadorText shape, MtextShape attributes)
        {
            float y;
            // Y is the insertion Y plus HorizontalWidthTotal minus a height: MaxTextHeight for
            // drawing direction 1, else InitialTextHeight; 100 + 20 - 5 gives 115.
            if (attributes.DrawingDirection == 1)
            {
                y = attributes.InsertionPoint.Y + attributes.HorizontalWidthTotal - attributes.MaxTextHeight;
            }
            else
            {
                y = attributes.InsertionPoint.Y + attributes.HorizontalWidthTotal - attributes.InitialTextHeight;
            }

            // The offsets are added to the text's current location, so calling this twice would
            // move it twice.
            shape.SetLocation(new IxtadorPoint(attributes.InsertionPoint.X + shape.Location.X, y + shape.Location.Y));
        }

        /// <summary>
        /// Sets exact line spacing from the spacing factor and a text height.
        /// </summary>
        private static void ApplyDxfTextLineSpaceStyle(IxtadorText shape, MtextShape attributes)
        {
            double vertSpacing;
            // Spacing is SpacingFactor times a height times 5/3; direction 1 uses the mean of
            // RectangleWidth and MaxTextHeight, otherwise InitialTextHeight. Factor 1 and height 3
            // give 5.
            if (attributes.DrawingDirection == 1)
            {
                vertSpacing = attributes.SpacingFactor * ((attributes.RectangleWidth + attributes.MaxTextHeight) / 2f) * 5d / 3d;
            }
            else
            {
                vertSpacing = attributes.SpacingFactor * attributes.InitialTextHeight * 5d / 3d;
            }

            // Exactly overrides the style set from SpacingStyle in CreateDxfMText.
            shape.LineSpaceStyle = TextLineSpaceStyle.Exactly;
            shape.LineSpace = (float)vertSpacing;
        }

        /// <summary>
        /// Sets horizontal and vertical alignment from the attachment point and moves the text up
        /// by part of its height.
        /// </summary>
        private static void ApplyDxfTextParagraphAlignment(IxtadorText shape, MtextShape attributes)
        {
            IxtadorPoint myNewLocation = new IxtadorPoint(shape.Location.X, shape.Location.Y);
            // For multiline text the height is MaxTextHeight plus MtextHeight, otherwise
            // MaxTextHeight alone.
            float totalLength = attributes.MaxTextHeight + attributes.MtextHeight;
            float halfTotalLength = totalLength / 2f;
            // Points 1 to 3 set bottom alignment, 4 to 6 raise the location by half the height,
            // and 7 to 9 by the full height; within each row the horizontal alignment goes left,
            // center, right. Point 8 on multiline text with heights 2 and 6 moves up by 8.
            switch (attributes.AttachmentPoint)
            {
                // The bottom row changes alignment only, not the location.
                case 1:
                    shape.VerticalAlign = TextVerticalAlign.Bottom;
                    shape.HorizontalAlign = TextHorizontalAlign.Left;
                    break;
                case 2:
                    shape.VerticalAlign = TextVerticalAlign.Bottom;
                    shape.HorizontalAlign = TextHorizontalAlign.Center;
                    break;
                case 3:
                    shape.VerticalAlign = TextVerticalAlign.Bottom;
                    shape.HorizontalAlign = TextHorizontalAlign.Right;
                    break;
                // Middle row: half the height.
                case 4:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += halfTotalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight / 2f;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Left;
                    break;
                case 5:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += halfTotalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight / 2f;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Center;
                    break;
                case 6:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += halfTotalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight / 2f;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Right;
                    break;
                // Top row: the full height.
                case 7:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += totalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Left;
                    break;
                case 8:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += totalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Center;
                    break;
                case 9:
                    if (attributes.IsMultiLine)
                    {
                        myNewLocation.Y += totalLength;
                    }
                    else
                    {
                        myNewLocation.Y += attributes.MaxTextHeight;
                    }

                    shape.HorizontalAlign = TextHorizontalAlign.Right;
                    break;
            }

            // The location is set for every attachment value, including ones outside 1 to 9, which
            // leave it unchanged.
            shape.SetLocation(myNewLocation);
        }

        /// <summary>
        /// Wraps text wider than the mtext rectangle and rotates it about the insertion point.
        /// </summary>
        private static void ApplyDxfTextDirection(IxtadorText shape, MtextShape attributes)
        {
            float textBoxWidth = 0f;
            // Wrapping is considered only when the measured width is available.
            if (shape.BoundaryWidth(ref textBoxWidth))
            {
                // When the text is wider than a nonzero rectangle width, the box shrinks to that
                // width and word wrap is on; narrower text keeps its width.
                if ((attributes.RectangleWidth != 0f) && (attributes.RectangleWidth < textBoxWidth))
                {
                    shape.TextBoxWidth = attributes.RectangleWidth;
                    shape.WordWrap = true;
                }
            }

            // Rotation about the insertion point comes last, after location and wrapping.
            if (attributes.RotationAngle != 0f)
            {
                shape.Rotate(attributes.RotationAngle, attributes.InsertionPoint);
            }
        }

        /// <summary>
        /// Asks for the text filling when the drawing holds texts, also inside inserted blocks.
        /// </summary>
        private void ExistStillInstanceOfTextOrMText()
        {
            // Asks listeners for text filling patterns when the drawing contains a text or mtext,
            // directly or inside an inserted block.
            bool blnTemp = false;
            int i = 0;
            // Stops at the first text or mtext among the entities or in a block named by one of
            // their inserts; only one level of blocks is searched.
            while (i < this.shapeList.Count)
            {
                if (blnTemp == false)
                {
                    if (this.shapeList[i].ShapeType == DxfShapeType.Mtext || this.shapeList[i].ShapeType == DxfShapeType.Text)
                    {
                        blnTemp = true;
                        break;
                    }

                    // An insert is checked through every block with its name, not only the first.
                    if (this.shapeList[i].ShapeType == DxfShapeType.Insert)
                    {
                        InsertShape dxfInsert = (InsertShape)this.shapeList[i];
                        int j = 0;
                        while (j < this.blocks.Count)
                        {
                            // Block entries whose name matches the insert are scanned for text
                            // types.
                            if (this.blocks[j].EntityBlock == dxfInsert.BlockName)
                            {
                                int k = 0;
                                while (k < this.blocks[j].BlockDxfShapeList.Count)
                                {
                                    if (this.blocks[j].BlockDxfShapeList[k].ShapeType == DxfShapeType.Mtext || this.blocks[j].BlockDxfShapeList[k].ShapeType == DxfShapeType.Text)
                                    {
                                        blnTemp = true;
                                        break;
                                    }

                                    k++;
                                }
                            }

                            j++;
                        }

                        if (blnTemp)
                        {
                            break;
                        }
                    }
                }

                i++;
            }

            // When texts exist, listeners may supply hatch patterns; a deep copy of them replaces
            // textHatchingList, otherwise it stays empty.
            if (blnTemp)
            {
                TextHatchingEventArgs textHatchingFoundEventArgs = new TextHatchingEventArgs();

                OnTextFillingFound(textHatchingFoundEventArgs);

                // The patterns are copied so later changes by listeners do not affect the texts.
                if (textHatchingFoundEventArgs.HatchPatternList.Count > 0)
                {
                    this.textHatchingList = HatchUtil.CreateDeepClone(textHatchingFoundEventArgs.HatchPatternList);
                }
            }
        }

        /// <summary>
        /// Sets the font style of a text style, reusing the one of a style with the same font file.
        /// </summary>
        /// <param name="style"></param>
        private void SetDxfTextFont(Style style)
        {
            // Gives a style the font style of an earlier style using the same font file, or reads
            // it from the font file.
            bool found = false;
            // With more than one style already read, the first one with the same font file name,
            // ignoring case, gives its TextStyle; otherwise the font style is read from the file.
            // The new style is not yet in the list, so it never matches itself.
            if (this.styles.Count > 1)
            {
                int i = 0;
                while (i < this.styles.Count)
                {
                    // Case-insensitive comparison of the font file names.
                    if (style.PrimaryFontFileName.ToUpperInvariant() == this.styles[i].PrimaryFontFileName.ToUpperInvariant())
                    {
                        style.TextStyle = this.styles[i].TextStyle;
                        found = true;
                        break;
                    }

                    i++;
                }

                // No earlier style shares the font file.
                if (!found)
                {
                    style.TextStyle = GetFontStyle(style.PrimaryFontFileName);
                }
            }
            else
            {
                style.TextStyle = GetFontStyle(style.PrimaryFontFileName);
            }
        }

        /// <summary>
        /// Gets the style of a true type font from the system fonts folder.
        /// </summary>
        /// <param name="fontFile"></param>
        /// <returns></returns>
        private static FontStyle GetFontStyle(string fontFile)
        {
            // Reads the font style of a true type font file from the system fonts folder,
            // defaulting to Regular.
            FontStyle fontStyle = FontStyle.Regular;
            // The path joins an environment variable, a separator from the string table and the
            // file name.
            string tmpFontLocation = Environment.GetEnvironmentVariable(StringTable.A(1381)) + StringTable.A(1488) + fontFile;

            // Only names containing StringTable.A(1350) after the first character are opened,
            // since IndexOf greater than 0 excludes a match at position 0; others stay Regular.
            if (fontFile.ToUpperInvariant().IndexOf(StringTable.A(1350), StringComparison.Ordinal) > 0)
            {
                fontStyle = FileConversionUtil.CreateFontStyleFromTtfFile(tmpFontLocation);
            }

            return fontStyle;
        }

        /// <summary>
        /// Places the texts whose fonts were substituted.
        /// </summary>
        private void DxfTextsPostprocessing()
        {
            // Lays out the texts whose fonts were substituted, after the substitution processor
            // has run.
            int i = 0;
            // Walks both parallel lists by the same index; mtext repeats the layout steps of
            // CreateDxfMText and text repeats the placement of CreateDxfText, now with the
            // substituted characters.
            while (i < this.unProcessedTextEntities.Count)
            {
                // The text object is the one already placed on a layer, so layout changes appear
                // there.
                IxtadorText text = this.unprocessedTexts[i].Text;
                // The entity type decides which layout path is used.
                if (this.unProcessedTextEntities[i].ShapeType == DxfShapeType.Mtext)
                {
                    MtextShape mtext = (MtextShape)this.unProcessedTextEntities[i];
                    mtext.CalculateMaxTextHeightAscentAndDescent(this.unprocessedTexts[i].Characters);
                    ApplyDxfMTextAlignment(text, mtext);
                    ApplyDxfTextLineSpaceStyle(text, mtext);
                    ApplyDxfTextParagraphAlignment(text, mtext);
                    ApplyDxfTextDirection(text, mtext);
                }
                else
                {
                    // Plain texts only need a location and a rotation.
                    float locationY = 0f;
                    TextShape textData = (TextShape)this.unProcessedTextEntities[i];
                    textData.CalculateLineHeight(this.unprocessedTexts[i].Characters);
                    locationY = textData.FirstAlignmentPoint.Y + textData.XScaleFactorWidth;
                    text.SetLocation(new IxtadorPoint(textData.FirstAlignmentPoint.X, locationY));
                    if (textData.TextRotation != 0f)
                    {
                        text.Rotate(textData.TextRotation, textData.FirstAlignmentPoint);
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Applies the transformation of the inserted blocks.
        /// </summary>
        private void DxfInsertParsingPostprocessing()
        {
            // Applies the transform of each queued insert in conversion order; on first
            // conversion, inserts inside a block are queued before the insert that uses the block.
            int i = 0;
            while (i < this.insertShapes.Count)
            {
                InsertShape insert = this.insertShapes[i];
                // Each insert applies its own transform to the group it carries.
                insert.ApplyTransform();
                i++;
            }
        }

        /// <summary>
        /// Builds a helix lying on the XY plane.
        /// </summary>
        private static void CreatePlanarHelix(DxfHelix helix, IxtadorPolyline polyline)
        {
            // Builds a flat spiral around Z; the end radius is the distance from the axis base to
            // the start point, and helix.Radius is used as the start radius.
            float endRadius = helix.AxisBasePoint.DistanceTo(helix.StartPoint);
            float startRadius = 0f;
            float radius = 0f;
            float x = 0f;
            float y = 0f;
            float z = 0f;
            // Angle of the start point seen from the axis base.
            double startAngle = helix.AxisBasePoint.DirectionAngleTo(helix.StartPoint);

            // 1 = Counter Clock Wise (CCW), -1 = Clock Wise (CW)
            int direction;
            // Handedness 1 turns clockwise, any other value counterclockwise.
            if (helix.Handedness == 1)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }

            // A downward axis flips the turning direction.
            if (helix.AxizVectorZ < 0f)
            {
                direction = -direction;
            }

            // Clockwise turning negates the start angle.
            if (direction < 0)
            {
                startAngle = -startAngle;
            }

            // A downward axis also makes the height descend.
            int heightDirection;
            if (helix.AxizVectorZ < 0f)
            {
                heightDirection = -1;
            }
            else
            {
                heightDirection = 1;
            }

            // The radius moves from startRadius to this end radius over the turns.
            radius = endRadius;
            startRadius = helix.Radius;
            // Sampling starts at the start angle.
            double angle = startAngle;
            // Samples from the start angle over NumberOfTurns full turns in steps of about 0.1309
            // radians, 48 per turn; 2 turns give about 97 points.
            while (angle <= 3.141592653589793 * helix.NumberOfTurns * 2d + startAngle)
            {
                // Radius grows linearly with the angle; Y is mirrored by direction for clockwise
                // turning.
                x = (float)((startRadius + angle * (radius - startRadius) / (6.283185307179586 * helix.NumberOfTurns)) * Math.Cos(angle));
                y = (float)(direction * (startRadius + angle * (radius - startRadius) / (6.283185307179586 * helix.NumberOfTurns)) * Math.Sin(angle));
                // Height rises TurnHeight per full turn.
                z = (float)(heightDirection * (helix.TurnHeight * angle) / 6.283185307179586);
                IxtadorPoint point = new IxtadorPoint(x, y, z);
                float h = helix.AxisBasePoint.X;
                float k = helix.AxisBasePoint.Y;
                float r = helix.AxisBasePoint.Z;
                // Points are built around the origin and then moved by the axis base point.
                point.Move(h, k, r);
                polyline.Vertices.Add(point);
                // Fixed angle step of about 0.1309 radians.
                angle += 0.1308996938995747;
            }
        }

        /// <summary>
        /// Builds a helix around an arbitrary axis.
        /// </summary>
        private static void Create3DHelix(DxfHelix helix, IxtadorPolyline polyline)
        {
            // Builds a helix around an arbitrary axis from points computed by CalcBoxXY.
            double lastHalfTurn = -1d;
            double xWork = 0d;
            double yWork = 0d;
            double zWork = 0d;
            double[] xAxis = new double[3];
            double[] zAxis = new double[3];
            float baseX, baseY, baseZ;
            double startLength, axisLength, length, endLength;
            double heightTotal = 0d;
            // Initial step count; it is recomputed below.
            double steps = 100d;
            double angle = 0d;
            double angleStep, lengthStep;
            bool growing, upOrDown;
            double offset = 0d;

            // xAxis is the unit vector from the axis base to the start point; a start point on the
            // base gives a zero length and NaN components.
            xAxis[0] = helix.StartPoint.X - helix.AxisBasePoint.X;
            xAxis[1] = helix.StartPoint.Y - helix.AxisBasePoint.Y;
            xAxis[2] = helix.StartPoint.Z - helix.AxisBasePoint.Z;
            // The start length is the distance of the start point from the axis base.
            startLength = Math.Sqrt(Math.Pow(xAxis[0], 2d) + Math.Pow(xAxis[1], 2d) + Math.Pow(xAxis[2], 2d));
            xAxis[0] /= startLength;
            xAxis[1] /= startLength;
            xAxis[2] /= startLength;
            // zAxis is the unit axis vector.
            zAxis[0] = helix.AxisVectorX;
            zAxis[1] = helix.AxizVectorY;
            zAxis[2] = helix.AxizVectorZ;
            axisLength = Math.Sqrt(Math.Pow(zAxis[0], 2d) + Math.Pow(zAxis[1], 2d) + Math.Pow(zAxis[2], 2d));
            zAxis[0] /= axisLength;
            zAxis[1] /= axisLength;
            zAxis[2] /= axisLength;
            // The distance from the axis moves from the start length toward helix.Radius.
            length = startLength;
            endLength = helix.Radius;

            // ConstrainType 0 takes the height as turn height times turns, 2 takes the turn count
            // itself as total height; other values leave it 0, giving a flat spiral.
            if (helix.ConstrainType == 0)
            {
                heightTotal = helix.TurnHeight * helix.NumberOfTurns;
            }
            else if (helix.ConstrainType == 2)
            {
                heightTotal = helix.NumberOfTurns;
            }

            // angleStep and lengthStep use 100 steps; steps is recomputed afterwards, and only
            // heightStep uses the new value.
            angleStep = 2f * helix.NumberOfTurns * 3.141592653589793 / steps;
            lengthStep = (endLength - length) / steps;
            // Whether the distance from the axis grows decides which radius sets the step count.
            growing = endLength > length;
            if (growing)
            {
                steps = Math.Round(6.283185307179586 * endLength);
            }
            else
            {
                steps = Math.Round(6.283185307179586 * length);
            }

            // The recomputed count is the rounded circumference of the larger radius, at least
            // 100.
            steps = steps < 100d ? 100d : steps;
            // upOrDown starts true for handedness 0 and flips for a negative axis Y; it flips
            // again on the first half turn.
            upOrDown = helix.Handedness == 0;
            if (helix.AxizVectorY < 0f)
            {
                upOrDown = !upOrDown;
            }

            // Height added per emitted point.
            double heightStep = heightTotal / steps;
            double maxAngle = 2f * helix.NumberOfTurns * 3.141592653589793;
            // Counts emitted points; the loop emits one point per angle step until the full angle.
            double current = angleStep;
            // Each outer pass emits one point; the inner loop advances the angle until CalcBoxXY
            // gives finite coordinates or the angle reaches the end.
            while (current < maxAngle)
            {
                // Degrees of the current angle; recomputed inside the inner loop.
                double degrees = angle * 180d / 3.141592653589793;
                double halfTurn = Math.Round(degrees / 180d);
                // Runs at least once, so each pass advances the angle.
                do
                {
                    degrees = angle * 180d / 3.141592653589793;
                    halfTurn = Math.Floor(degrees / 180d);

                    // the orientation changes with each half turn
                    if (halfTurn != lastHalfTurn)
                    {
                        upOrDown = !upOrDown;
                        lastHalfTurn = halfTurn;
                    }

                    // Computes the offset from the axis for this angle and distance.
                    CalcBoxXY(angle, length, upOrDown, xAxis, zAxis, ref xWork, ref yWork, ref zWork);
                    // At angle 0 the start point direction is used directly.
                    if (angle == 0d)
                    {
                        xWork = xAxis[0] * startLength;
                        yWork = xAxis[1] * startLength;
                        zWork = xAxis[2] * startLength;
                    }

                    angle += angleStep;
                    length += lengthStep;
                    // NaN results are skipped by stepping on to the next angle.
                    if (!double.IsNaN(xWork) && !double.IsNaN(yWork) && !double.IsNaN(zWork))
                    {
                        break;
                    }
                }
                while (angle < maxAngle);

                // Base point of the axis, added after the height offset.
                baseX = helix.AxisBasePoint.X;
                baseY = helix.AxisBasePoint.Y;
                baseZ = helix.AxisBasePoint.Z;
                // The height offset grows by heightStep per emitted point along the axis, then the
                // base point is added.
                offset += heightStep;
                xWork = xWork + offset * zAxis[0] + baseX;
                yWork = yWork + offset * zAxis[1] + baseY;
                zWork = zWork + offset * zAxis[2] + baseZ;
                // Points are appended in angle order.
                polyline.Vertices.Add(new IxtadorPoint((float)xWork, (float)yWork, (float)zWork));
                current += angleStep;
            }
        }

        /// <summary>
        /// Computes a point of the spiral for the given angle and distance from the axis.
        /// </summary>
        private static void CalcBoxXY(double angle, double length, bool upOrDown, double[] xAxis, double[] zAxis, ref double xOut, ref double yOut, ref double zOut)
        {
            // Computes an offset vector from the axis for the given angle and distance, choosing
            // one of two roots by upOrDown.
            double big = length;
            // small is length times cos(angle); big is the distance itself.
            double small = length * Math.Cos(angle);
            double x0 = xAxis[0], x1 = xAxis[1], x2 = xAxis[2];
            double z0 = zAxis[0], z1 = zAxis[1], z2 = zAxis[2];

            // Common denominator of the closed form, built from the two unit vectors.
            double denominator = Math.Pow(x1, 2d) * Math.Pow(z0, 2d) + Math.Pow(x2, 2d) * Math.Pow(z0, 2d) + Math.Pow(z1, 2d) * Math.Pow(x2, 2d) + Math.Pow(z2, 2d) * Math.Pow(x1, 2d) + Math.Pow(x0, 2d) * Math.Pow(z2, 2d) + Math.Pow(x0, 2d) * Math.Pow(z1, 2d) - 2d * z1 * z2 * x2 * x1 - 2d * x0 * z2 * x2 * z0 - 2d * x0 * z1 * x1 * z0;

            // First half of the discriminant polynomial.
            double firstPart = -Math.Pow(x0, 2d) * Math.Pow(z1, 4d) * Math.Pow(small, 2d)
                + Math.Pow(x0, 4d) * Math.Pow(z1, 4d) * Math.Pow(big, 2d)
                - Math.Pow(x1, 2d) * Math.Pow(z0, 4d) * Math.Pow(small, 2d)
                + Math.Pow(x1, 4d) * Math.Pow(z0, 4d) * Math.Pow(big, 2d)
                + Math.Pow(z1, 4d) * Math.Pow(x2, 2d) * Math.Pow(big, 2d) * Math.Pow(x0, 2d)
                - 2d * Math.Pow(x2, 2d) * Math.Pow(z0, 3d) * Math.Pow(big, 2d) * x0 * z1 * x1
                + Math.Pow(x0, 2d) * Math.Pow(z2, 2d) * Math.Pow(big, 2d) * Math.Pow(z0, 2d) * Math.Pow(x1, 2d)
                - Math.Pow(z2, 2d) * Math.Pow(x1, 2d) * Math.Pow(small, 2d) * Math.Pow(z0, 2d)
                + Math.Pow(z2, 2d) * Math.Pow(x1, 2d) * Math.Pow(big, 2d) * Math.Pow(x0, 2d) * Math.Pow(z1, 2d)
                + Math.Pow(z2, 2d) * Math.Pow(x1, 4d) * Math.Pow(big, 2d) * Math.Pow(z0, 2d)
                + Math.Pow(z1, 2d) * Math.Pow(x2, 2d) * Math.Pow(big, 2d) * Math.Pow(z0, 2d) * Math.Pow(x1, 2d)
                + Math.Pow(x2, 2d) * Math.Pow(z0, 2d) * Math.Pow(big, 2d) * Math.Pow(x0, 2d) * Math.Pow(z1, 2d)
                - 4d * Math.Pow(x1, 3d) * Math.Pow(z0, 3d) * Math.Pow(big, 2d) * x0 * z1
                + 6d * Math.Pow(x1, 2d) * Math.Pow(z0, 2d) * Math.Pow(big, 2d) * Math.Pow(x0, 2d) * Math.Pow(z1, 2d)
                + 2d * z1 * Math.Pow(z2, 2d) * Math.Pow(small, 2d) * x1 * x0 * z0;

            // A negative discriminant makes Math.Sqrt return NaN, which Create3DHelix skips by
            // stepping on.
            double discriminant = firstPart
                - 2d * Math.Pow(x0, 3d) * z2 * x2 * z0 * Math.Pow(big, 2d) * Math.Pow(z1, 2d)
                - 2d * x0 * z2 * x2 * Math.Pow(z0, 3d) * Math.Pow(big, 2d) * Math.Pow(x1, 2d)
                - 2d * Math.Pow(z1, 3d) * z2 * x2 * x1 * Math.Pow(big, 2d) * Math.Pow(x0, 2d)
                - 2d * z1 * z2 * x2 * Math.Pow(x1, 3d) * Math.Pow(big, 2d) * Math.Pow(z0, 2d)
                - Math.Pow(x0, 2d) * Math.Pow(z1, 2d) * Math.Pow(small, 2d) * Math.Pow(z0, 2d)
                - 4d * Math.Pow(x0, 3d) * Math.Pow(z1, 3d) * Math.Pow(big, 2d) * z0 * x1
                - 2d * Math.Pow(x0, 3d) * Math.Pow(z2, 2d) * Math.Pow(big, 2d) * z0 * z1 * x1
                - Math.Pow(x0, 2d) * Math.Pow(z2, 2d) * Math.Pow(z1, 2d) * Math.Pow(small, 2d)
                + Math.Pow(x0, 4d) * Math.Pow(z2, 2d) * Math.Pow(big, 2d) * Math.Pow(z1, 2d)
                - 2d * Math.Pow(z2, 2d) * Math.Pow(x1, 3d) * Math.Pow(big, 2d) * z0 * x0 * z1
                - 2d * Math.Pow(z1, 3d) * Math.Pow(x2, 2d) * Math.Pow(big, 2d) * z0 * x0 * x1
                + 2d * x0 * Math.Pow(z1, 3d) * x1 * z0 * Math.Pow(small, 2d)
                + 2d * x0 * z1 * x1 * Math.Pow(z0, 3d) * Math.Pow(small, 2d)
                + Math.Pow(x2, 2d) * Math.Pow(z0, 4d) * Math.Pow(big, 2d) * Math.Pow(x1, 2d)
                + 4d * Math.Pow(z1, 2d) * z2 * x2 * Math.Pow(x1, 2d) * Math.Pow(big, 2d) * z0 * x0
                + 4d * Math.Pow(x0, 2d) * z2 * x2 * Math.Pow(z0, 2d) * Math.Pow(big, 2d) * z1 * x1
                - Math.Pow(x1, 2d) * Math.Pow(z0, 2d) * Math.Pow(z1, 2d) * Math.Pow(small, 2d);

            // The two roots differ only in the sign of the square root term.
            double positiveRoot = 2d * small * Math.Pow(z0, 2d) * x2 - 2d * z1 * z2 * small * x1 + 2d * small * x2 * Math.Pow(z1, 2d) - 2d * x0 * z2 * small * z0 + 2d * Math.Sqrt(discriminant);
            double negativeRoot = 2d * small * Math.Pow(z0, 2d) * x2 - 2d * z1 * z2 * small * x1 + 2d * small * x2 * Math.Pow(z1, 2d) - 2d * x0 * z2 * small * z0 - 2d * Math.Sqrt(discriminant);

            // Positive root by default; a zero x0 z1 - x1 z0 divides by zero.
            xOut = (-0.5 * z1 * x2 / denominator * positiveRoot + z1 * small + 0.5 * z2 / denominator * positiveRoot * x1) / (x0 * z1 - x1 * z0);
            yOut = -(0.5 * x0 * z2 / denominator * positiveRoot - 0.5 * x2 / denominator * positiveRoot * z0 + small * z0) / (x0 * z1 - x1 * z0);
            zOut = 0.5 / denominator * positiveRoot;

            // upOrDown selects the negative root instead.
            if (upOrDown)
            {
                xOut = (-0.5 * z1 * x2 / denominator * negativeRoot + z1 * small + 0.5 * z2 / denominator * negativeRoot * x1) / (x0 * z1 - x1 * z0);
                yOut = -(0.5 * x0 * z2 / denominator * negativeRoot - 0.5 * x2 / denominator * negativeRoot * z0 + small * z0) / (x0 * z1 - x1 * z0);
                zOut = 0.5 / denominator * negativeRoot;
            }
        }

        /// <summary>
        /// Forwards the substitution event from FontSubstitution to this reader's listeners.
        /// </summary>
        private void FontsSubstituting(object sender, FontsSubstituteEventArgs e)
        {
            OnUnavailableFontsSubstituting(e);
        }

        /// <summary>
        /// Forwards a fill found by the fill processor to this reader's listeners.
        /// </summary>
        private void UnloadedFilledSolidAlgorithm_FilledShapeFound(object sender, FilledShapeEventArgs e)
        {
            OnFilledShapeFound(e);
        }

        /// <summary>
        /// Raises the text filling event and keeps a deep copy of the returned patterns.
        /// </summary>
        private void TextHatchingFound(object sender, TextHatchingEventArgs e)
        {
            OnTextFillingFound(e);
            textHatchingList = HatchUtil.CreateDeepClone(e.HatchPatternList);
        }

        /// <summary>
        /// Reads the file of the given path.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        protected override bool ReadFile(string filePath)
        {
            // Opens the file at the path and reads it.
            bool returnvalue = false;

            // A reader left from an earlier read is closed first.
            if (sr != null)
            {
                sr.Close();
            }

            // A missing path throws instead of returning false.
            if (File.Exists(filePath))
            {
                try
                {
                    // The file is decoded with Encoding.Default.
                    sr = new StreamReader(filePath, Encoding.Default);
                    returnvalue = ReadDocument();
                }
                catch (IOException)
                {
                    throw;
                }
            }
            else
            {
                // The message comes from the string table.
                throw new FileReadingException(StringTable.A(3625));
            }

            return returnvalue;
        }

        /// <summary>
        /// Reads the given stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        protected override bool ReadFile(Stream stream)
        {
            // Reads the given stream.
            bool retVal = false;

            if (sr != null)
            {
                sr.Close();
            }

            try
            {
                // Closing sr after the read also closes the given stream, since StreamReader owns
                // the stream it wraps.
                sr = new StreamReader(stream);
                retVal = ReadDocument();
            }
            catch (IOException)
            {
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Converts the read entities into shapes.
        /// </summary>
        protected override void OnAfterPreprocessedData()
        {
            // Conversion runs here, after reading, so every block and style is known when entities
            // are converted.
            DxfCompletePostprocess();
        }

        /// <summary>
        /// Text and insert handling Process
        /// </summary>
        protected override void OnAfterPostProcessedData()
        {
            // Text placement runs before insert transforms; both are skipped when the context
            // reports cancellation.
            if (this.FileReaderContext != null)
            {
                if (this.FileReaderContext.IsCanceled == false)
                {
                    DxfTextsPostprocessing();
                    DxfInsertParsingPostprocessing();
                }
            }
            else
            {
                DxfTextsPostprocessing();
                DxfInsertParsingPostprocessing();
            }
        }

        /// <summary>
        /// Disposes sr and suppresses the finalizer.
        /// </summary>
        public void Dispose()
        {
            // Managed dispose path.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a managed call disposes sr; the finalizer path just marks the object disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.bDisposed)
            {
                // sr may be null if no file was read.
                if (disposing && this.sr != null)
                {
                    this.sr.Dispose();
                }
            }

            // Set on both paths so a second call does nothing.
            this.bDisposed = true;
        }

        /// <summary>
        /// Finalizer path; sr is not touched here.
        /// </summary>
        ~DxfReader()
        {
            this.Dispose(false);
        }
    }
}
