/*
 * Resolves one font, named by its resource tag, from a page's resource dictionary into a
 * LoadedFont record. The constructor drives everything. It finds the font object dictionary under
 * the resources' Font entry, then reads from it the encoding and Differences, BaseFont, the
 * embedded FontFile2 program, the ToUnicode CMap, the Widths array, the Subtype and the CharProcs
 * streams. Each reader follows indirect references through IPdfDataExposer and unwraps a returned
 * object whose type reports Undefined to reach its value. Several readers write instance fields
 * instead of returning values, so the constructor must call them before copying those fields into
 * the record. A missing entry yields an empty, null or default value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts
{

    /// <summary>
    /// Uses the RESOURCES defined in a PAGE to find
    /// the initial dictionaries that eventually point to the font dictionary
    /// required, the font descriptor referenced by it (directly or through
    /// the descendant fonts) and the pdf data from the font file2.
    /// </summary>
    internal sealed class FontTreeStructure
    {
        #region fields
        /// <summary>
        /// Resolves the indirect references met while walking the font tree; every reader below
        /// that follows a reference goes through it.
        /// </summary>
        IPdfDataExposer pdfDataGrabber;
        /// <summary>
        /// The page resource dictionary whose Font entry maps tag names to font dictionaries.
        /// </summary>
        PdfDictionary resources;
        /// <summary>
        /// Written only by FindCurrentEncodingAndDifferencesArray; it stays Undefined until a named
        /// encoding is parsed.
        /// </summary>
        PdfFontEncoding currentFontEncoding;
        /// <summary>
        /// Stays null unless the Encoding entry is a dictionary, inline or referenced; then it
        /// holds one slot per Differences element, possibly zero slots.
        /// </summary>
        string[] differences;
        /// <summary>
        /// Set to 2 in the constructor and overwritten only when GetCMAPTable parses a ToUnicode
        /// stream.
        /// </summary>
        int noOfBytesInCMAPTable;
        /// <summary>
        /// Stays false unless GetCMAPTable parses a ToUnicode stream and GetCharacters reports it
        /// as identity.
        /// </summary>
        bool isIdentityCMap;
        // Widths info start.   
        int widthStart;
        /// <summary>
        /// Holds LastChar as read by GetWidths; it stays 0 when that entry is absent.
        /// </summary>
        int widthEnd;
        #endregion fields

        #region properties
        // properties of the font named by the tag
        LoadedFont currentFontProperties;
        /// <summary>
        /// Filled entirely by the constructor and offers no setter, so one instance describes one
        /// font tag.
        /// </summary>
        public LoadedFont CurrentFontProperties
        {
            get { return currentFontProperties; }
        }
        #endregion properties

        #region constructors
        /// <summary>
        /// a must construct for retriving fonts in a page prior to rendering.
        /// </summary>
        /// <param name="pdfDataGrabber"></param>
        /// <param name="resources"></param>
        /// <param name="tagName"></param>
        public FontTreeStructure(IPdfDataExposer pdfDataGrabber, PdfDictionary resources, string tagName)
        {
            // Two bytes per character code is the default, kept when the font has no ToUnicode
            // stream for GetCMAPTable to measure.
            noOfBytesInCMAPTable = 2;
            currentFontProperties = new LoadedFont();

            // set initial variables.
            this.resources = resources;
            this.pdfDataGrabber = pdfDataGrabber;
            currentFontEncoding = PdfFontEncoding.Undefined;

            // Gives an empty Font dictionary, not null, when the tag cannot be resolved, so every
            // reader below still runs and produces empty or default values.
            PdfDictionary fontObjectDic = GetFontObjectDictionary(tagName);

            currentFontProperties.TagName = tagName;

            // get diferences encoding names
            FindCurrentEncodingAndDifferencesArray(fontObjectDic);
            // Must follow the encoding call above, because that call is what assigns the
            // differences and currentFontEncoding fields.
            currentFontProperties.Differences = differences;
            currentFontProperties.FontEncoding = currentFontEncoding;

            // Empty when the dictionary has no BaseFont entry.
            currentFontProperties.BaseFontName = FindBaseFont(fontObjectDic);

            // Read current font file
            currentFontProperties.CurrentFontFile2 = GetFontFile(fontObjectDic);

            // Get CMAP table
            currentFontProperties.CMapTable = GetCMAPTable(fontObjectDic);

            // Get glyphs widths
            currentFontProperties.GlyphsWidthsArray = GetWidths(fontObjectDic);
            // widthStart and widthEnd are fields written by the GetWidths call just above, so
            // these copies must come after it.
            currentFontProperties.WidthStart = widthStart;
            currentFontProperties.WidthEnd = widthEnd;

            // Get No. Of. bytes in CMAP Table.
            currentFontProperties.NoOfBytesInCMapTable = noOfBytesInCMAPTable;

            currentFontProperties.FontSubType = GetFontSubType(fontObjectDic);

            // Read after GetCMAPTable, the only code that can change this flag and the byte count
            // copied above.
            currentFontProperties.IsIdentityCMap = isIdentityCMap;

            // An empty table when the font has no CharProcs entry.
            currentFontProperties.CharProcs = GetCharProcs(fontObjectDic);
        }

        #endregion constructors

        #region methods
        /// <summary>
        /// get the font dictionary from the page resource dictionary, else return null
        /// </summary>
        /// <returns></returns>
        PdfDictionary GetFontDictionary()
        {
            // Stays null when the resources' Font entry does not resolve to a dictionary;
            // GetFontObjectDictionary tests for that.
            PdfDictionary dictFont = null;
            PdfObject obj = pdfDataGrabber.GetKnownDirectObject(resources, "Font");
            if (obj.TypeOfPdfObject == PdfObjectType.Dictionary)
            {
                dictFont = (PdfDictionary)obj;
            }
            return dictFont;
        }
        /// <summary>
        /// given a tag for font , retrive its font object dictionary
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        PdfDictionary GetFontObjectDictionary(string tagName)
        {

            // A leading slash is stripped, so "/F1" and "F1" both look up the key "F1".
            if (tagName.Substring(0, 1) == "/")
            {
                tagName = tagName.Substring(1, tagName.Length - 1);
            }

            PdfDictionary dict = GetFontDictionary();
            // Empty fallback returned whenever any step below fails, so callers never receive null
            // from here.
            PdfDictionary fontObjectDictionary = new PdfDictionary(PdfDictionaryType.Font);
            if (dict != null)
            {
                // An absent key yields null and leaves the fallback in place.
                object objFontDic = dict.ObjectList[tagName];
                if (objFontDic != null)
                {
                    PdfObject obj = ((PdfDictionaryNode)objFontDic).Object;
                    // Only a reference is followed; a font dictionary written inline in the Font
                    // dictionary leaves the fallback.
                    if (obj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    {
                        obj = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj);
                        // An Undefined type marks the PdfIndirectObject wrapper returned by
                        // GetIndirectObject; its Object is the font dictionary itself.
                        if (obj.TypeOfPdfObject == PdfObjectType.Undefined)
                        {
                            obj = ((PdfIndirectObject)obj).Object;
                            fontObjectDictionary = (PdfDictionary)obj;
                        }
                    }
                }
            }
            return fontObjectDictionary;
        }
        /// <summary>
        /// return base font value from the font dictionary object
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        static string FindBaseFont(PdfDictionary fontDic)
        {
            // Empty when BaseFont is absent; a present value is cast to PdfName.
            string baseFont = string.Empty;
            object obj = fontDic.ObjectList["BaseFont"];
            if (obj != null)
            {
                obj = ((PdfDictionaryNode)obj).Object;
                baseFont = ((PdfName)obj).Name;
            }
            return baseFont;
        }
        /// <summary>
        /// Retrive the font descriptor from the descendants list if present or 
        /// the font descriptor in the font object dictionary.
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        PdfDictionary GetFontDescripter(PdfDictionary fontDic)
        {
            // Returned empty when a descriptor entry exists but cannot be resolved; null is
            // returned only when the font has neither FontDescriptor nor DescendantFonts.
            PdfDictionary dict = new PdfDictionary(PdfDictionaryType.Font);

            object obj = fontDic.ObjectList["FontDescriptor"];
            if (obj == null)
            {
                // try Descenands for Type0 font
                object descendants = fontDic.ObjectList["DescendantFonts"];
                // With neither entry there is no descriptor at all; GetFontFile and GetCIDSet test
                // for this null.
                if (descendants == null)
                    return null;

                PdfObject obj1 = ((PdfDictionaryNode)descendants).Object;
                if (obj1.TypeOfPdfObject == PdfObjectType.Array)
                {

                    PdfArray arr = (PdfArray)obj1;

                    // it has references to objects only.
                    if (arr.ObjectList.Count > 0)
                    {
                        // Only the first descendant is consulted, matching the single CIDFont that
                        // a Type0 font's DescendantFonts array holds.
                        PdfObject arrobj = arr.ObjectList[0];
                        if (arrobj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                        {
                            obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)arrobj);
                            if (obj1 != null && obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                            {
                                obj1 = ((PdfIndirectObject)obj1).Object;
                                // obj now holds the descendant's FontDescriptor node, or null, and
                                // is resolved below exactly like a direct entry.
                                obj = ((PdfDictionary)obj1).ObjectList["FontDescriptor"];
                            }
                        }
                    }
                }
            }

            if (obj != null)
            {
                dict = GetDictionaryFromIndirectObject(obj);
            }
            return dict;
        }
        /// <summary>
        /// Given an object that is actually a pointer to an object, return the underlying dictionary
        /// </summary>
        /// <param name="objFntDescriptor"></param>
        /// <returns></returns>
        PdfDictionary GetDictionaryFromIndirectObject(object objFntDescriptor)
        {

            // Empty fallback when the node is null, holds an inline value, or its reference does
            // not resolve to a wrapped object.
            PdfDictionary dictFontDescriptor = new PdfDictionary(PdfDictionaryType.Font);
            if (objFntDescriptor != null)
            {
                PdfObject obj;
                // The argument is a dictionary node taken from an ObjectList, not the PdfObject
                // itself, hence the cast before reading Object.
                obj = ((PdfDictionaryNode)objFntDescriptor).Object;
                if (obj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {

                    obj = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj);

                    if (obj != null && obj.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        dictFontDescriptor = (PdfDictionary)(((PdfIndirectObject)obj).Object);
                    }
                }
            }
            return dictFontDescriptor;

        }
        /// <summary>
        /// Read the embedded font file2 of the font.
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        BinaryFontReader GetFontFile(PdfDictionary fontDic)
        {

            BinaryFontReader fontFile2 = null;

            // May be null (no descriptor) or an empty dictionary, in which case the FontFile2
            // lookup below finds nothing and null is returned.
            PdfDictionary fntDescriptor = GetFontDescripter(fontDic);
            if (fntDescriptor == null)
            {
                return null;
            }

            // Only FontFile2, the TrueType program slot, is read; a descriptor carrying FontFile
            // or FontFile3 instead yields null.
            object objFontFile = fntDescriptor.ObjectList["FontFile2"];
            if (objFontFile != null)
            {
                PdfObject obj;
                obj = ((PdfDictionaryNode)objFontFile).Object;

                if (obj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    obj = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj);
                    // Unwraps the indirect object; the stream test that follows then works on the
                    // unwrapped value.
                    if (obj.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        obj = ((PdfIndirectObject)obj).Object;
                    }

                    if (obj.TypeOfPdfObject == PdfObjectType.Stream)
                    {
                        PdfStream stream2 = (PdfStream)obj;
                        PdfDictionaryNode filter = (PdfDictionaryNode)((PdfStream)obj).BaseDictionary.ObjectList["Filter"];
                        // Unlike the ToUnicode and CharProcs readers, this always decodes, whether
                        // or not a Filter is present.
                        byte[] ttfFileByteStream = stream2.GetDecodedStreamArray();
                        // The decoded bytes are the whole font program handed to BinaryFontReader.
                        fontFile2 = new BinaryFontReader(ttfFileByteStream);

                    }
                }
            }
            return fontFile2;
        }


        /// <summary>
        /// Fill the character procedures table for the font.
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        Hashtable GetCharProcs(PdfDictionary fontDic)
        {
            object obj = fontDic.ObjectList["CharProcs"];

            // Returned empty when the font has no CharProcs entry or the entry does not resolve to
            // a dictionary.
            var charProcs = new Hashtable();

            if (obj == null)
                return charProcs;

            PdfObject obj1;
            obj1 = ((PdfDictionaryNode)obj).Object;

            if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
            {
                obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                if (obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                {
                    obj1 = ((PdfIndirectObject)obj1).Object;
                }
            }

            if (obj1.TypeOfPdfObject == PdfObjectType.Dictionary)
            {
                PdfDictionary chs = (PdfDictionary)obj1;
                // Keys are the glyph names in CharProcs; each maps to the text of that glyph's
                // content stream.
                foreach (string key in chs.ObjectList.Keys)
                {
                    obj1 = ((PdfDictionaryNode)chs.ObjectList[key]).Object;
                    // Entries stored inline rather than by reference, or resolving to something
                    // other than a stream, are skipped and get no key.
                    if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                    {
                        obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                        if (obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                        {
                            obj1 = ((PdfIndirectObject)obj1).Object;
                        }
                        if (obj1.TypeOfPdfObject == PdfObjectType.Stream)
                        {
                            PdfStream stream2 = (PdfStream)obj1;
                            PdfDictionaryNode filter = (PdfDictionaryNode)((PdfStream)obj1).BaseDictionary.ObjectList["Filter"];
                            byte[] ttfChProcCharStream;
                            // With no Filter the raw bytes are used as they are; otherwise the
                            // stream is decoded first.
                            if (filter == null)
                            {
                                ttfChProcCharStream = ((PdfStream)obj1).ByteArray;
                            }
                            else
                            {
                                ttfChProcCharStream = stream2.GetDecodedStreamArray();

                            }

                            string charstream = string.Empty;

                            if (ttfChProcCharStream != null)
                            {

                                // Each byte becomes the char with the same code, so bytes 0x71
                                // 0x0A give "q\n"; no text encoding is applied.
                                for (int i = 0; i < ttfChProcCharStream.Length; i++)
                                    charstream += ((char)ttfChProcCharStream[i]).ToString();

                            }
                            charProcs.Add(key, charstream);
                        }
                    }
                }
            }
            return charProcs;
        }

        /// <summary>
        /// Fill the cmap dictionary for the font.
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        Hashtable GetCMAPTable(PdfDictionary fontDic)
        {

            object obj = fontDic.ObjectList["ToUnicode"];

            // Returned empty when there is no ToUnicode entry, it is inline, or it does not
            // resolve to a stream; the two CMap fields then keep their defaults.
            Hashtable cMAPTable = new Hashtable();

            if (obj != null)
            {
                PdfObject obj1;
                obj1 = ((PdfDictionaryNode)obj).Object;

                if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                    if (obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        obj1 = ((PdfIndirectObject)obj1).Object;
                    }
                    if (obj1.TypeOfPdfObject == PdfObjectType.Stream)
                    {
                        PdfStream stream = (PdfStream)obj1;
                        PdfDictionaryNode filter = (PdfDictionaryNode)((PdfStream)obj1).BaseDictionary.ObjectList["Filter"];
                        byte[] cmapCharStream;
                        if (filter == null)
                        {
                            cmapCharStream = ((PdfStream)obj1).ByteArray;
                        }
                        else
                        {
                            cmapCharStream = stream.GetDecodedStreamArray();
                        }
                        if (cmapCharStream != null)
                        {
                            // Besides the table, GetCharacters writes the code width in bytes and
                            // the identity flag straight into the fields that the constructor
                            // copies afterwards.
                            cMAPTable = PdfStream.GetCharacters(cmapCharStream, out noOfBytesInCMAPTable, out isIdentityCMap);
                        }
                    }
                }
            }

            return cMAPTable;
        }
        /// <summary>
        /// Find the named encoding and differerence array.
        /// </summary>
        /// <param name="fontObjectDic"></param>
        void FindCurrentEncodingAndDifferencesArray(PdfDictionary fontObjectDic)
        {
            // Encoding may be a name, a reference or an inline dictionary; when it is absent, both
            // the encoding and differences keep their defaults.
            object obj = fontObjectDic.ObjectList["Encoding"];
            if (obj != null)
            {
                PdfObject obj1;
                obj1 = ((PdfDictionaryNode)obj).Object;

                if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference || obj1.TypeOfPdfObject == PdfObjectType.Dictionary)
                {
                    // For an inline dictionary the as-cast succeeds and no lookup happens;
                    // otherwise obj1 is a reference and is resolved.
                    PdfObject indirectObj = obj1 as PdfDictionary ?? pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                    // Equality with obj1 identifies the inline case; an Undefined type identifies
                    // a resolved wrapper.
                    if (indirectObj != null && (indirectObj == obj1 || indirectObj.TypeOfPdfObject == PdfObjectType.Undefined))
                    {
                        // An indirect or inline Encoding is a dictionary; its BaseEncoding name,
                        // when present, replaces obj1 so the named encoding is still parsed below.
                        PdfDictionary encodingDictionary = obj1 as PdfDictionary ?? (PdfDictionary)((PdfIndirectObject)indirectObj).Object;

                        PdfDictionaryNode objBaseEncoding = (PdfDictionaryNode)encodingDictionary.ObjectList["BaseEncoding"];
                        if (objBaseEncoding != null)
                        {
                            obj1 = objBaseEncoding.Object;
                        }

                        obj = encodingDictionary.ObjectList["Differences"];
                        // A missing Differences entry gives an empty list, so differences becomes
                        // a zero-length array rather than null.
                        IList<PdfObject> objs = obj == null ? new List<PdfObject>() : ((PdfArray)((PdfDictionaryNode)obj).Object).ObjectList;
                        // One slot per array element, e.g. [32 /space /exclam] becomes {"32",
                        // "space", "exclam"}: a number gives the starting code and the names that
                        // follow fill codes from there.
                        differences = new string[objs.Count];
                        for (int i = 0; i < objs.Count; i++)
                        {
                            PdfObject o = objs[i];
                            // Elements that are neither numbers nor names stay null in their slot.
                            if (o == null)
                            {
                                differences[i] = null;
                            }
                            else if (o.TypeOfPdfObject == PdfObjectType.Number)
                            {
                                differences[i] = ((PdfNumber)o).Value.ToString(CultureInfo.InvariantCulture);
                            }
                            else if (o.TypeOfPdfObject == PdfObjectType.Name)
                            {
                                differences[i] = ((PdfName)o).Name;
                            }
                        }
                    }
                }

                // If obj1 is still a reference or a dictionary, the dictionary had no BaseEncoding
                // and the encoding stays Undefined.
                if (obj1 != null && obj1.TypeOfPdfObject != PdfObjectType.IndirectReference && obj1.TypeOfPdfObject != PdfObjectType.Dictionary)
                {
                    string encodingType = obj1.ToString();
                    // Enum member names cannot contain a hyphen, so "Identity-H" is mapped to the
                    // IdentityH member before parsing.
                    if (encodingType == "Identity-H")
                        encodingType = "IdentityH";
                    // Enum.Parse throws ArgumentException for a name with no matching
                    // PdfFontEncoding member, which aborts the constructor.
                    currentFontEncoding = (PdfFontEncoding)Enum.Parse(typeof(PdfFontEncoding), encodingType);
                }
            }
        }
        /// <summary>
        /// Find the subtype of the font.
        /// </summary>
        /// <param name="fontObjectDic"></param>
        /// <returns></returns>
        PdfFontSubType GetFontSubType(PdfDictionary fontObjectDic)
        {
            // Stays Undefined when Subtype is absent or is not a reference, a name or a number.
            PdfFontSubType result = PdfFontSubType.Undefined;

            object obj = fontObjectDic.ObjectList["Subtype"];
            if (obj != null)
            {
                PdfObject obj1;
                obj1 = ((PdfDictionaryNode)obj).Object;

                if (obj1 != null && obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                    if (obj1 != null && obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        obj1 = ((PdfIndirectObject)obj1).Object;
                        string fontSubType = ((PdfName)obj1).Name;
                        // Enum.Parse throws for a subtype name with no PdfFontSubType member.
                        result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), fontSubType);
                    }
                }
                else if (obj1 != null && obj1.TypeOfPdfObject == PdfObjectType.Name)
                {
                    string fontSubType = ((PdfName)obj1).Name;
                    result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), fontSubType);
                }
                else if (obj1 != null && obj1.TypeOfPdfObject == PdfObjectType.Number)
                {
                    // A numeric subtype is spelled as a member name, e.g. 3 becomes "Type3".
                    string fontSubType = "Type" + ((PdfNumber)obj1).Value.ToString();
                    result = (PdfFontSubType)Enum.Parse(typeof(PdfFontSubType), fontSubType);
                }

            }

            return result;
        }
        /// <summary>
        /// get width table 
        /// </summary>
        /// <param name="fontDic"></param>
        /// <returns></returns>
        double[] GetWidths(PdfDictionary fontDic)
        {
            // Fixed at 256 slots, one per single-byte character code; widths for codes outside 0
            // to 255 are dropped, and codes with no listed width stay 0.
            double[] widthArray = new double[256];
            int firstChar = 0;
            //FIRST CHAR.
            object obj = fontDic.ObjectList["FirstChar"];
            if (obj != null)
            {
                // FirstChar is truncated to int; without it, widths are placed from code 0 and
                // widthStart keeps its prior value.
                firstChar = (int)((PdfNumber)((PdfDictionaryNode)obj).Object).Value;
                widthStart = firstChar;
            }

            //last Char
            obj = fontDic.ObjectList["LastChar"];
            if (obj != null)
            {
                // Without LastChar, widthEnd keeps its prior value; the array placement below does
                // not use it.
                widthEnd = (int)((PdfNumber)((PdfDictionaryNode)obj).Object).Value;
            }

            //Widhth.
            obj = fontDic.ObjectList["Widths"];
            if (obj != null)
            {
                PdfObject obj1;
                obj1 = ((PdfDictionaryNode)obj).Object;

                if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                    if (obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        obj1 = ((PdfIndirectObject)obj1).Object;
                        if (obj1.TypeOfPdfObject == PdfObjectType.Array)
                        {
                            IList<PdfObject> objs = ((PdfArray)obj1).ObjectList;
                            for (int i = 0; i < objs.Count; i++)
                            {
                                // Widths[i] belongs to code FirstChar + i, e.g. FirstChar 32 puts
                                // the first three widths at slots 32, 33 and 34; long arithmetic
                                // keeps a huge FirstChar from overflowing past the range check.
                                long index = (long)i + firstChar;
                                if (index >= 0 && index < widthArray.Length)
                                {
                                    widthArray[index] = ((PdfNumber)objs[i]).Value;
                                }
                            }
                        }
                    }
                }
                else if (obj1.TypeOfPdfObject == PdfObjectType.Array)
                {
                    // Same placement for a Widths array written inline.
                    IList<PdfObject> objs = ((PdfArray)obj1).ObjectList;
                    for (int i = 0; i < objs.Count; i++)
                    {
                        long index = (long)i + firstChar;
                        if (index >= 0 && index < widthArray.Length)
                        {
                            widthArray[index] = ((PdfNumber)objs[i]).Value;
                        }
                    }
                }
            }
            return widthArray;
        }

        /// <summary>
        /// Collects the non-zero bytes of the descriptor's decoded CIDSet stream as integers, e.g.
        /// bytes FF 00 80 give [255, 128]. It returns null when there is no descriptor or no CIDSet
        /// entry, and an empty list when the entry is inline or not a stream.
        /// </summary>
        IList<int> GetCIDSet(PdfDictionary fontDic)
        {
            var cidsets = new List<int>();
            PdfDictionary fontDescriptorDic = GetFontDescripter(fontDic);
            if (fontDescriptorDic == null)
            {
                return null;
            }
            var objOfCidSet = fontDescriptorDic.ObjectList["CIDSet"];
            if (objOfCidSet == null)
            {
                return null;
            }
            if (objOfCidSet != null)
            {
                PdfObject obj1;
                obj1 = ((PdfDictionaryNode)objOfCidSet).Object;

                if (obj1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                {
                    obj1 = pdfDataGrabber.GetIndirectObject((PdfIndirectReference)obj1);
                    if (obj1.TypeOfPdfObject == PdfObjectType.Undefined)
                    {
                        obj1 = ((PdfIndirectObject)obj1).Object;
                    }
                    if (obj1.TypeOfPdfObject == PdfObjectType.Stream)
                    {
                        var bytes = ((PdfStream)obj1).GetDecodedStreamArray();
                        for (int n = 0; n < bytes.Length; n++)
                        {
                            if (bytes[n] != 0)
                            {
                                cidsets.Add(bytes[n]);
                            }
                        }
                    }
                }
            }
            return cidsets;
        }

        #endregion methods
    }

}
