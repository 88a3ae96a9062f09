/*
 * Reads a PDF file and draws one of its pages into a ShapeDocument. ReadFile finds the startxref
 * offset near the end of the file, loads the cross-reference table and trailer, and follows Prev
 * links to older tables. It then resolves the catalog, asks through NotificationRequesting which
 * page to show when there are several, and hands that page's content to a GraphicsRenderer.
 * SetReader and SetDocument must be called first. Text the renderer leaves unfinished collects in
 * unprocessedTextList and is turned into shapes by OnAfterPostProcessedData.
 */
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class PdfReader : IPSReader, IPdfDataExposer
    {
        private ShapeDocument document;
        private StreamReader reader;
        private PdfFileInformation fileInformation;
        ErrorInformationEventArgs errorInformation;
        /// <summary>
        /// Holds the newest trailer dictionary read by ReadFile; InterpretPdfFile takes the catalog
        /// reference from its Root entry.
        /// </summary>
        PdfDictionary rootDictionary;
        XRefTable xrefTable;
        /// <summary>
        /// Holds the catalog resolved from that Root reference, which is used to build the
        /// PageTree.
        /// </summary>
        PdfDictionary root;
        /// <summary>
        /// These lists are handed by reference to every GraphicsRenderer, so whatever the renderer
        /// adds is visible here and through the public properties.
        /// </summary>
        List<UnprocessedText> unprocessedTextList;
        List<string> unavailableFonts;
        List<string> availableFonts;
        private GraphicsRenderer graphicRenderer;
        private FileReaderAsyncContext readerAsyncContext;
        private bool applyDefaultFillingToText;

        /// <summary>
        /// applyDefaultFillingToText is passed to every GraphicsRenderer and to
        /// GetDefaultHatchForTextShapes.
        /// </summary>
        public PdfReader(bool applyDefaultFillingToText)
        {
            fileInformation = new PdfFileInformation();
            unprocessedTextList = new List<UnprocessedText>();
            unavailableFonts = new List<string>();
            availableFonts = new List<string>();
            this.applyDefaultFillingToText = applyDefaultFillingToText;
        }

        #region Read File
        /// <summary>
        /// Starts two bytes before the end and reads lines from the bottom up until one equals
        /// "startxref". ReadLineBackward leaves the stream just past the line it returned, so
        /// seeking back by the line length plus 5 lands inside the line above. The next call then
        /// finds that line's start. Once "startxref" matches, the stream sits after it, so the
        /// following calls return the lines below it; the first one that parses as an int is the
        /// cross-reference offset.
        /// </summary>
        private int ReadXrefOffset()
        {
            String anyLine;
            char[] wsChars = new[] { ' ' };
            Stream stream = reader.BaseStream;
            int length = 0;
            stream.Seek(-2, SeekOrigin.End);
            do
            {
                anyLine = ReadLineBackward();
                // The seek uses the length as read; the comparison uses the line without trailing spaces.
                length = anyLine.Length;
                anyLine = anyLine.TrimEnd(wsChars);
                if (anyLine != "startxref")
                    stream.Seek(-(length + 5), SeekOrigin.Current);
            }
            while (anyLine != "startxref");
            int offset;
            bool result;
            do
            {
                anyLine = ReadLineBackward();
                result = int.TryParse(anyLine, out offset);
            }
            while (result == false);
            return offset;
        }

        /// <summary>
        /// Steps back one byte per pass (read one, seek back two) until it reads a CR or LF. It
        /// then moves to the byte after that terminator and reads forward to the next CR, LF or end
        /// of stream. Terminators are dropped, and the stream is left just past the returned line's
        /// terminator.
        /// </summary>
        private String ReadLineBackward()
        {
            char c = ' ';
            String accumulator = String.Empty;
            int accIndex = 0;
            Stream s = reader.BaseStream;
            do
            {
                c = (char)s.ReadByte();
                s.Seek(-2, SeekOrigin.Current);
            }
            while ((c != '\n') && (c != '\r'));
            s.Seek(2, SeekOrigin.Current);
            do
            {
                int charInt = s.ReadByte();
                if (charInt == -1)
                    break;
                c = (char)charInt;
                switch (c)
                {
                    case '\n':
                        break;
                    case '\r':
                        break;
                    default:
                        // accIndex always equals the accumulator's length, so this Insert appends.
                        accumulator = accumulator.Insert(accIndex, c.ToString());
                        accIndex++;
                        break;
                }
            }
            while ((c != '\n') && (c != '\r'));
            return accumulator;
        }

        /// <summary>
        /// Reads from the StreamReader's current position, which in ReadFile is right after
        /// ReadXRefTable or ReadPreviousXRefTable. It skips blank lines and parses the dictionary
        /// that starts at the first '&lt;' on the first non-blank line. Returns null when that line
        /// has no '&lt;'.
        /// </summary>
        private PdfDictionary ReadRootDirectory()
        {
            String line = reader.ReadLine();
            while (line.Trim() == String.Empty)
                line = reader.ReadLine();
            char[] lineArray = line.ToCharArray();
            PdfDictionary pdfRootDictionary = null;
            for (int i = 0; i < lineArray.Length; i++)
            {
                if (lineArray[i] == '<')
                {
                    int rootStringLength;
                    pdfRootDictionary = PdfDictionary.CreateDirectory(ReadDictionaryString(ref lineArray, i, out rootStringLength).ToCharArray(), 0, out rootStringLength);
                    break;
                }
            }
            return pdfRootDictionary;
        }

        /// <summary>
        /// Tracks &lt;&lt; and &gt;&gt; nesting from beginIndex: the outer pair is dropped, while
        /// inner pairs and single &lt; or &gt; characters are kept. If the line ends with the
        /// dictionary still open, a space is added and the next line replaces cArray, which the
        /// caller sees through ref. For example, "&lt;&lt;/Size 5 /Info &lt;&lt;/A 1&gt;&gt;
        /// &gt;&gt;" yields "/Size 5 /Info &lt;&lt;/A 1&gt;&gt; ". Setting i past the array end
        /// leaves the for loop at the closing &gt;&gt;.
        /// </summary>
        private String ReadDictionaryString(ref char[] cArray, int beginIndex, out int length)
        {
            String returnString = String.Empty;
            int dictCount = 0;
            int i;
            int endOfDict = -1;
            int offSet = 0;
            while (true)
            {
                for (i = beginIndex; i < cArray.Length; i++)
                {
                    char c = cArray[i];
                    switch (c)
                    {
                        case '<':
                            if (i < cArray.Length - 1)
                            {
                                c = cArray[i + 1];
                                if (c == '<')
                                {
                                    dictCount++;
                                    if (dictCount > 1)
                                        returnString += "<<";
                                    i++;
                                }
                                else
                                    returnString += "<";
                            }
                            else
                                returnString += "<";
                            break;
                        case '>':
                            if (i < cArray.Length - 1)
                            {
                                c = cArray[i + 1];
                                if (c == '>')
                                {
                                    dictCount--;
                                    if (dictCount == 0)
                                    {
                                        endOfDict = i;
                                        i = cArray.Length + 10;
                                    }
                                    else
                                        returnString += ">>";
                                    i++;
                                }
                                else
                                    returnString += ">";
                            }
                            else
                                returnString += ">";
                            break;
                        default:
                            returnString += c.ToString();
                            break;
                    }
                }
                if (dictCount == 0)
                    break;
                offSet += cArray.Length;
                returnString += " ";
                String line = reader.ReadLine();
                cArray = line.ToCharArray();
            }
            if (endOfDict == -1)
                length = i - beginIndex;
            else
                length = endOfDict - beginIndex;
            return returnString;
        }

        /// <summary>
        /// Resolves the trailer's Root reference to the catalog and builds the page tree. Page 1 is
        /// the default. NotificationRequesting is raised only when there is more than one page and
        /// a handler is attached; its PageNoRequestingEventArgs carries the page total, and the
        /// PageNoToShow the handler leaves is used. The page is rendered only if it resolves to a
        /// dictionary.
        /// </summary>
        private void InterpretPdfFile()
        {
            PdfObject rootRef = ((PdfDictionaryNode)rootDictionary.ObjectList["Root"]).Object;
            int totalPages;
            int pageNoToShow = 1;
            if (rootRef.TypeOfPdfObject == PdfObjectType.IndirectReference)
                root = xrefTable.FindAndGetPdfDictionary((PdfIndirectReference)rootRef);
            PageTree pageTree = new PageTree(root, xrefTable);
            totalPages = pageTree.PageCount;
            if (totalPages > 1)
            {
                if (NotificationRequesting != null)
                {
                    PageNoRequestingEventArgs e = new PageNoRequestingEventArgs();
                    e.TotalNoOfPages = totalPages;
                    NotificationRequesting(this, e);
                    pageNoToShow = e.PageNoToShow;
                }
            }
            rootRef = pageTree.GetPage(pageNoToShow);
            if (rootRef.TypeOfPdfObject == PdfObjectType.Dictionary)
            {
                PdfDictionary page = (PdfDictionary)rootRef;
                InterpritContents(page);
            }
        }
        #endregion

        #region Arrange contents of a page

        private void InterpritContents(PdfDictionary pageDictionary)
        {
            // A missing Resources entry gives null; a Resources value that resolves to something
            // other than a dictionary makes this cast throw InvalidCastException.
            PdfDictionary resources = (PdfDictionary)GetKnownDirectObject(pageDictionary, "Resources");
            object objContent = pageDictionary.ObjectList["Contents"];
            object defaultUserUnitObject = pageDictionary.ObjectList["UserUnit"];

            // The unit is 72 points times the integer part of UserUnit; for example, UserUnit 2.5
            // is cut to 2 and gives 144. Without UserUnit the unit is 72, and a non-numeric
            // UserUnit leaves Units unchanged.
            if (defaultUserUnitObject != null)
            {
                PdfObject objUnit = ((PdfDictionaryNode)defaultUserUnitObject).Object;
                if (objUnit.TypeOfPdfObject == PdfObjectType.Number)
                {
                    Int32 userUnit = (int)((PdfNumber)objUnit).Value;
                    document.Units = new Unit(UnitType.Point, 72f * userUnit, "Pt");
                }
            }
            else
                document.Units = new Unit(UnitType.Point, 72f, "Pt");

            if (objContent == null)
                return;
            PdfObject conObject = ((PdfDictionaryNode)objContent).Object;
            if (conObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
            {
                PdfIndirectReference pir = (PdfIndirectReference)conObject;
                conObject = xrefTable.FindAndGetPdfObject(pir);
                if (conObject.TypeOfPdfObject == PdfObjectType.Stream)
                {
                    PdfStream st = (PdfStream)conObject;
                    MemoryStream str = st.GetDecodedStream();
                    graphicRenderer = new GraphicsRenderer(xrefTable, resources, unprocessedTextList, availableFonts, unavailableFonts, applyDefaultFillingToText);
                    graphicRenderer.SetPdfDataGrabber(this);
                    graphicRenderer.RenderStream(document.LayerList, str, 0);
                }
            }
            // Because conObject was reassigned above, this branch handles both a direct array and
            // a reference whose target is an array.
            if (conObject.TypeOfPdfObject == PdfObjectType.Array)
            {
                PdfArray arDictObject = (PdfArray)conObject;
                MemoryStream tempStream = null;
                try
                {
                    tempStream = new MemoryStream();
                    // The decoded streams are joined into one buffer with these two bytes after
                    // each, so all parts are rendered in a single GraphicsRenderer pass. Entries
                    // that are not references to streams are skipped.
                    byte[] endOfLine = new byte[] { 0x0A, 0x0B };
                    for (int i = 0; i < arDictObject.ObjectList.Count; i++)
                    {
                        conObject = arDictObject.ObjectList[i];
                        if (conObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            conObject = xrefTable.FindAndGetPdfObject((PdfIndirectReference)conObject);
                            if (conObject.TypeOfPdfObject == PdfObjectType.Stream)
                            {
                                MemoryStream mStream = ((PdfStream)conObject).GetDecodedStream();
                                // GetBuffer returns the whole backing array, which can be longer
                                // than the data, so only Length bytes are copied.
                                tempStream.Write(mStream.GetBuffer(), 0, (int)mStream.Length);
                                tempStream.Write(endOfLine, 0, 2);
                            }
                        }
                    }
                    graphicRenderer = new GraphicsRenderer(xrefTable, resources, unprocessedTextList, availableFonts, unavailableFonts, applyDefaultFillingToText);
                    graphicRenderer.SetPdfDataGrabber(this);
                    graphicRenderer.RenderStream(document.LayerList, tempStream, 0);
                }
                finally //closing memory stream
                {
                    // Runs even if rendering throws, so the combined stream is closed.
                    if (tempStream != null)
                        tempStream.Close();
                }
            }
        }
        #endregion

        #region IPdfDataExposer
        /// <summary>
        /// Returns the value stored under the key, following one indirect reference; returns null
        /// when the key is absent.
        /// </summary>
        public PdfObject GetKnownDirectObject(PdfDictionary parentDictionary, String key)
        {
            PdfObject pdfObject = null;
            object obj = parentDictionary.ObjectList[key];
            if (obj != null)
            {
                pdfObject = ((PdfDictionaryNode)obj).Object;
                if (pdfObject.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    pdfObject = xrefTable.FindAndGetPdfObject((PdfIndirectReference)pdfObject);
            }
            return pdfObject;
        }

        public PdfObject GetIndirectObject(PdfIndirectReference indirectReference)
        {
            return xrefTable.FindAndGetIndirectObject(indirectReference);
        }
        #endregion

        #region IPdfDataGrabber Members

        public FileInformation FileInfo
        {
            get { return fileInformation; }
        }

        public void OnAfterPreprocessedData()
        {
        }

        /// <summary>
        /// Goes through unprocessedTextList in order. For each entry it finds where the entry's
        /// Text shape sits in the document and asks the renderer from the last render for a group
        /// built from the entry's characters. It then puts a default hatch from FileConversionUtil
        /// in that shape's place, or the group when the hatch is null. Cancellation is checked
        /// before each entry, and entries already replaced stay replaced.
        /// </summary>
        public void OnAfterPostProcessedData()
        {
            for (int i = 0; i < unprocessedTextList.Count; i++)
            {
                if (readerAsyncContext != null
                    && readerAsyncContext.IsCanceled)
                {
                    break;
                }

                IList<CharacterSetting> charSets = unprocessedTextList[i].Characters;
                CompositeIndex x = document.FindShapeIndex(unprocessedTextList[i].Text);
                IxtadorGroup t = graphicRenderer.ProcessUnprocessedData(i, charSets);
                IxtadorHatch hatch = FileConversionUtil.GetDefaultHatchForTextShapes(t, applyDefaultFillingToText);
                if (hatch != null)
                    document.LayerList[x.LayerIndex].ShapeList[x.ShapeIndex] = hatch;
                else
                    document.LayerList[x.LayerIndex].ShapeList[x.ShapeIndex] = t;
            }
        }

        public event EventHandler<EventArgs> NotificationRequesting;

        public void SetErrorInformation(ErrorInformationEventArgs eventArg)
        {
            errorInformation = eventArg;
        }

        private bool terminateReading;
        public void SetTerminateReading(bool terminate)
        {
            terminateReading = terminate;
        }

        public IList<UnprocessedText> UnprocessedTextList
        {
            get { return unprocessedTextList; }
        }
        public IList<string> UnavailableFonts
        {
            get { return unavailableFonts; }
        }
        public IList<string> AvailableFonts
        {
            get { return availableFonts; }
        }
        #endregion

        #region IPSReader Methods

        /// <summary>
        /// Order matters: the xref offset is read before the table, and a trailer right after each
        /// table. rootDictionary keeps the newest trailer, whose Root InterpretPdfFile uses. Older
        /// trailers are read only to follow their Prev entries. The loop ends when no further
        /// dictionary is found, on cancellation, or when a Prev offset repeats.
        /// </summary>
        public void ReadFile()
        {
            #region some variable declarations
            int offset;
            object prevObject = null;
            #endregion
            offset = ReadXrefOffset();
            // Records every xref offset visited, so a Prev chain that loops, such as 900 to 400
            // and back to 900, stops after 400. Doubles are used because Prev values are held as
            // PdfNumber doubles.
            HashSet<double> xrefOffsets = new HashSet<double>();
            xrefOffsets.Add(offset);
            xrefTable = new XRefTable(reader);
            xrefTable.ReadXRefTable(offset);
            rootDictionary = ReadRootDirectory();
            prevObject = rootDictionary.ObjectList["Prev"];
            if (prevObject != null && IsNewXrefOffset(xrefOffsets, prevObject))
            {
                xrefTable.ReadPreviousXRefTable(prevObject);
                for (; ; )
                {
                    PdfDictionary dict = ReadRootDirectory();
                    if (dict == null)
                        break;

                    if (readerAsyncContext != null
                        && readerAsyncContext.IsCanceled)
                    {
                        break;
                    }

                    prevObject = dict.ObjectList["Prev"];
                    if (prevObject != null)
                    {
                        if (!IsNewXrefOffset(xrefOffsets, prevObject))
                            break;
                        xrefTable.ReadPreviousXRefTable(prevObject);
                    }
                }
            }
            // Interpretation is skipped only when a context exists and reports cancellation.
            if (readerAsyncContext != null)
            {
                if (!readerAsyncContext.IsCanceled)
                    InterpretPdfFile();
            }
            else
                InterpretPdfFile();
        }

        /// <summary>
        /// Returns false only for a numeric Prev that is already in the set; a null or non-numeric
        /// value counts as new, so the caller still passes it to ReadPreviousXRefTable. A new
        /// number is added to the set as a side effect.
        /// </summary>
        private static bool IsNewXrefOffset(HashSet<double> offsets, object prevObject)
        {
            PdfObject prevValue = ((PdfDictionaryNode)prevObject).Object;
            if (prevValue == null || prevValue.TypeOfPdfObject != PdfObjectType.Number)
                return true;
            return offsets.Add(((PdfNumber)prevValue).Value);
        }

        public void SetDocument(ShapeDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// ReadXrefOffset and ReadLineBackward use this reader through its BaseStream,
        /// ReadRootDirectory reads it line by line, and ReadFile also hands it to XRefTable.
        /// </summary>
        public void SetReader(StreamReader reader)
        {
            this.reader = reader;
        }

        #endregion


        #region IPdfDataSource Members


        /// <summary>
        /// IsCanceled is checked in ReadFile's Prev loop, before interpretation, and before each
        /// entry in OnAfterPostProcessedData.
        /// </summary>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            readerAsyncContext = context;
        }
        #endregion
    }
}
