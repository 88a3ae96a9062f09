/*
 * Turns a PDF page content stream into drawing shapes grouped into layers. RenderStream reads the
 * stream one logical line at a time through ConvertLineToOperatorList, which tokenizes the line
 * and pushes its operators onto operatorStack so that they pop in source order. Path operators
 * build polylines, curves and rectangles into an IxtadorPath, which CreateNewPath emits into
 * shapeList; BT hands control to ReadText until ET. Strings are drawn by RenderText as glyph
 * outlines placed by font size, text matrix and graphic matrix; while the current font is missing,
 * HandlePdfMissingFonts stores them with a state snapshot for a later ProcessUnprocessedData call.
 * Each EMC moves shapeList into a named layer, and whatever is left at the end goes into a default
 * layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts;
using App.Fonts;
using System.Globalization;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class GraphicsRenderer
    {
        /// <summary>
        /// Reader over the content stream, set by RenderStream and read line by line by
        /// ConvertLineToOperatorList, so ReadText continues from wherever the outer loop stopped.
        /// </summary>
        StreamReader contentStream;
        /// <summary>
        /// Text parameters (matrices, size, spacing, horizontal scale, leading, rise) that Tm, Td,
        /// Tf and related operators change and that RenderText reads to place glyphs.
        /// </summary>
        PdfTextState textState; 
        /// <summary>
        /// Shapes emitted since the last EMC; EMC hands this list to a new layer and replaces it
        /// with a fresh one, so the list returned by ShapeList changes over a render.
        /// </summary>
        IList<IxtadorShape> shapeList;
        /// <summary>
        /// Saved states for q and Q; the constructor already pushes the initial state, so the stack
        /// starts with one entry.
        /// </summary>
        Stack<GraphicState> graphicStateStack;
        GraphicState currentGraphicState;
         /// <summary>
         /// Operators parsed from the current line; ConvertLineToOperatorList walks the tokens from
         /// the end and pushes, so the line's first operator is on top and pops first.
         /// </summary>
         Stack<PdfOperator> operatorStack;
        PdfDictionary resources;
        TextOutlineLoader ttfImporter;
        IPdfDataExposer pdfDataGrabber;
        /// <summary>
        /// Properties of the font selected by the last Tf, taken from loadedFontsList or loaded
        /// fresh; RenderText reads its encoding, CMap, width array and subtype.
        /// </summary>
        LoadedFont currentFontProperties;
        /// <summary>
        /// Fonts already loaded, searched by tag name so that repeated Tf with the same tag does
        /// not rebuild the font tree.
        /// </summary>
        List<LoadedFont> loadedFontsList;
        /// <summary>
        /// Set per font by GetTtfFontPropertiesFromTagName; it picks the glyph source in RenderText
        /// and decides whether Tf scales the size and counts missing fonts.
        /// </summary>
        PdfFontFileType pdfFontFileType;
        /// <summary>
        /// Size operand of the last Tf kept as given; RenderText multiplies glyph widths by it for
        /// advances even when textState.FontSize holds the scaled value.
        /// </summary>
        double fontOriginalSize;
        /// <summary>
        /// True after BT or a line-positioning operator until the next Tf; Tf resets the
        /// missing-font count only while it is true, and HandlePdfMissingFonts records it so
        /// ProcessUnprocessedData knows whether to restore the text matrix.
        /// </summary>
        bool isNewTextLine;
        /// <summary>
        /// Count of unavailable standard fonts met by Tf since the last new text line; while it is
        /// above zero, ReadString stores strings through HandlePdfMissingFonts instead of drawing
        /// them.
        /// </summary>
        int noOfMissingFonts;
        /// <summary>
        /// Face name, style and availability of the current standard font, as resolved by
        /// GetTtfFontPropertiesFromTagName.
        /// </summary>
        FontPropertyType ttfFntProp;
        /// <summary>
        /// Lists shared with the caller; GetTtfFontPropertiesFromTagName appends each face name to
        /// one of them at most once.
        /// </summary>
        IList<string> unavailableFonts;
        IList<string> availableFonts;
        /// <summary>
        /// Shared list receiving one UnprocessedText per HandlePdfMissingFonts call, appended in
        /// the same call as the matching textPropertiesList entry.
        /// </summary>
        IList<UnprocessedText> unprocessedTextList;
        /// <summary>
        /// Snapshots taken by HandlePdfMissingFonts; ProcessUnprocessedData reads them by index, so
        /// an index is the position of that call among this instance's calls.
        /// </summary>
        List<TextProperties> textPropertiesList;
        /// <summary>
        /// Translation from the last cm; m, l, c, v, y and re add it to every path coordinate they
        /// read. Example: after "1 0 0 1 50 60 cm", the point (10, 20) becomes (60, 80).
        /// </summary>
        private float currentPointx = 0, currentPointy = 0;
        /// <summary>
        /// Offsets saved by q next to each pushed graphic state and popped by Q.
        /// </summary>
        private Stack<PointF> currentPointStack = new Stack<PointF>();
        private XRefTable xrefTable;
        /// <summary>
        /// Passed to FileConversionUtil.GetDefaultHatchForTextShapes for every text group
        /// RenderText adds.
        /// </summary>
        private bool applyDefaultFillingToText;

        /// <summary>
        /// The initial graphic state is both current and pushed on the stack; the font file type
        /// starts as STANDARD and the original size as 1 until the first Tf changes them.
        /// </summary>
        public GraphicsRenderer(XRefTable xrefTable, PdfDictionary resources, IList<UnprocessedText> unprocessedTextList, IList<string> availableFonts, IList<string> unavailableFonts, bool applyDefaultFillingToText)
        {
            this.xrefTable = xrefTable;
            this.resources = resources;
            this.applyDefaultFillingToText = applyDefaultFillingToText;
            this.shapeList = new List<IxtadorShape>();
            textState = new PdfTextState();
            currentGraphicState = new GraphicState();
            graphicStateStack = new Stack<GraphicState>();
            graphicStateStack.Push(currentGraphicState);
            operatorStack = new Stack<PdfOperator>();
            currentFontProperties = new LoadedFont();
            loadedFontsList = new List<LoadedFont>();  
            pdfFontFileType = PdfFontFileType.STANDARD;
            fontOriginalSize = 1;
            isNewTextLine = false;
            this.availableFonts = availableFonts;
            this.unavailableFonts = unavailableFonts;
            this.unprocessedTextList = unprocessedTextList; 
            textPropertiesList = new List<TextProperties>();
            ttfFntProp = new FontPropertyType();
            ttfImporter = new TextOutlineLoader();
        }

        /// <summary>
        /// Shapes not yet moved into a layer: everything since the last EMC.
        /// </summary>
        public IList<IxtadorShape> ShapeList
        {
            get
            {
                return this.shapeList;
            }
        }

        /// <summary>
        /// GetTtfFontPropertiesFromTagName passes this to FontTreeStructure the first time a font
        /// tag is seen, so it has to be set before RenderStream reaches a Tf with a new tag.
        /// </summary>
        public void SetPdfDataGrabber(IPdfDataExposer dataGrabber)
        {
            this.pdfDataGrabber = dataGrabber;
        }

        /// <summary>
        /// Reads the stream from startPosition to its end and appends layers to layerList: one per
        /// EMC, named by the preceding BDC, plus "Pdf_Layer1" for shapes left over. A null stream
        /// adds nothing.
        /// </summary>
        public void RenderStream(IList<IxtadorLayer> layerList, Stream stream, int startPosition)
        {

            // Set by W or W* and consumed by the next n, which then marks the path Hidden so it is
            // not emitted.
            bool enableClip = false;
            // Current point in path coordinates (operands plus cm offset); l and the curve
            // operators start from it.
            float currentX = 0, currentY = 0;
            float endX, endY;
            char[] charArray = new char[1];
            charArray[0] = ' ';
            double Tx, Ty, a, b, c, d;
            String layerName = string.Empty;
            
            if (stream == null)
            {
                return;
            }
            // Seeking happens before the reader is built so reading starts at startPosition;
            // Stream.Seek throws on a stream that cannot seek.
            stream.Seek(startPosition,SeekOrigin.Begin);
            // Bytes are decoded with the platform's default encoding; the reader is kept in
            // contentStream so ReadText and the tokenizer share it.
            StreamReader streamReader = new StreamReader(stream, System.Text.Encoding.Default);
            this.contentStream = streamReader;

            // The path under construction and its pending straight segments; l extends polyline,
            // and CreatePolylineSubpath moves it into currentPath when a curve, a rectangle or a
            // path end arrives.
            IxtadorPath currentPath =
                           (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.
                            CreateShape(IxtadorShapeType.Polyline);
            // Tokens left after a line's last operator (operands that continue on the next line),
            // or the tokens after BT; ConvertLineToOperatorList prepends them to the next line it
            // reads.
            Stack<string> residualOparandsFromLastLine = new Stack<string>();
            try
            {
                // Each pass tokenizes one logical line; the inner loop drains its operators in
                // order before the next line is read, and the outer loop ends when the stream has
                // no more lines.
                while ((ConvertLineToOperatorList(residualOparandsFromLastLine)) == true)
                {
                    while (operatorStack.Count > 0)
                    {
                        PdfOperator tempOp = operatorStack.Pop();
                        switch ((tempOp.TypeOfOperator))
                        {
                            case OperatorType.w:
                                // LineWidth is read back only by the re case here, where a zero
                                // width hides the rectangle.
                                currentGraphicState.LineWidth = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                Convert.ToSingle(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                break;
                            case OperatorType.m:
                                // m records the new current point with the cm offset, then ends
                                // the path built so far, so every m starts a separate path shape.
                                currentX = (Convert.ToSingle(tempOp.OperandsList[0], CultureInfo.InvariantCulture) + currentPointx);
                                currentY = (Convert.ToSingle(tempOp.OperandsList[1], CultureInfo.InvariantCulture) + currentPointy);
                                this.CreateNewPath(ref polyline, false, ref currentPath);
                                break;
                            case OperatorType.l:
                                endX = Convert.ToSingle(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                endY = Convert.ToSingle(tempOp.OperandsList[1], CultureInfo.InvariantCulture);
                                // The first segment after m or after a flush also adds the
                                // starting vertex, so a polyline always begins at the current
                                // point.
                                if (polyline.Vertices.Count == 0)
                                {
                                    polyline.Vertices.Add(new IxtadorPoint(currentX, currentY));
                                }
                                endX = endX + currentPointx;
                                endY = endY + currentPointy;

                                polyline.Vertices.Add(new IxtadorPoint(endX, endY));
                                currentX = endX;
                                currentY = endY;
                                break;
                            case OperatorType.h:
                                this.CreateNewPath(ref polyline, true, ref currentPath);
                                break;
                            case OperatorType.y:
                            case OperatorType.v:
                            case OperatorType.c:
                                // The curve starts at the current point and CreateBezier moves the
                                // current point to its end; pending straight segments are flushed
                                // before the curve is added so the subpaths keep drawing order.
                                IxtadorBezierPath bezier = this.CreateBezier(tempOp, ref currentX, ref currentY);
                                this.CreatePolylineSubpath(ref polyline, currentPath);
                                currentPath.SubpathList.Add(new BezierSubpath(bezier));

                                // Only a curve that is the path's first subpath sets the start
                                // point that ClosePath compares against.
                                if (currentPath.SubpathList.Count == 1)
                                {
                                    currentPath.StartPointOfPath = bezier.ControlPoints[0].Clone();
                                }
                                break;
                            case OperatorType.re:
                                // A rectangle is added as a closed subpath and resets the path's
                                // start point to its first corner whatever came before, so
                                // ClosePath then compares against the rectangle's own end.
                                IxtadorPolyline pLine = this.CreateRectangle(tempOp);
                                this.CreatePolylineSubpath(ref polyline, currentPath);
                                if (pLine != null)
                                {
                                    if (currentGraphicState.LineWidth == 0.0)
                                    {
                                        pLine.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
                                    }
                                    currentPath.SubpathList.Add(new PolylineSubpath(pLine));
                                    currentPath.StartPointOfPath = pLine.Vertices[0].Clone();
                                    ClosePath(currentPath);
                                }
                                break;
                            // s, b and b* close the path before emitting it; S, B, B* and f emit
                            // it as it stands.
                            case OperatorType.s:
                            case OperatorType.b:
                            case OperatorType.bAstric:
                                this.CreateNewPath(ref polyline, true, ref currentPath);
                                break;
                            case OperatorType.S:
                            case OperatorType.B:
                            case OperatorType.BAstric:
                                this.CreateNewPath(ref polyline, false, ref currentPath);
                                break;
                            case OperatorType.f:
                                this.CreateNewPath(ref polyline, false, ref currentPath);
                                break;
                            case OperatorType.W:
                            case OperatorType.WAstric:
                                enableClip = true;
                                break;
                            // n ends a path without painting it; after W or W* that path is a clip
                            // path, so it is marked Hidden and CreateNewPath drops it. The clip
                            // flag is cleared either way.
                            case OperatorType.n:
                                if (currentPath != null)
                                {
                                    if (enableClip)
                                    {
                                        currentPath.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
                                    }
                                }
                                this.CreateNewPath(ref polyline, false, ref currentPath);
                                enableClip = false;
                                break;
                            // BT starts a text object with fresh matrices; ReadText then consumes
                            // lines up to ET, and operators after ET on that line stay on
                            // operatorStack for this loop.
                            case OperatorType.BT:

                                textState.LineMatrix = new TransformationMatrix();
                                textState.TextMatrix = new TransformationMatrix();
                                isNewTextLine = true;
                                ReadText(residualOparandsFromLastLine);
                                break;
                            case OperatorType.q:
                                // The saved object is the current one and work continues on a
                                // clone, so changes after q do not alter what Q restores; the path
                                // offset is saved alongside.
                                graphicStateStack.Push(this.currentGraphicState);
                                currentPointStack.Push(new PointF(currentPointx, currentPointy));
                                currentGraphicState = currentGraphicState.CloneGraphicState();
                                break;
                            case OperatorType.Q:
                                // Restoring a state also restores the path coordinate offset saved
                                // with it (0 when none was saved). An unmatched Q leaves both
                                // unchanged.
                                if (graphicStateStack.Count > 0)
                                {
                                    currentGraphicState = graphicStateStack.Pop();
                                    PointF savedPoint = currentPointStack.Count > 0 ? currentPointStack.Pop() : PointF.Empty;
                                    currentPointx = savedPoint.X;
                                    currentPointy = savedPoint.Y;
                                }
                                break;
                            case OperatorType.J:
                                currentGraphicState.LineCap = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                break; 
                            case OperatorType.j:
                                currentGraphicState.LineJoin = Convert.ToInt32(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                break;
                            case OperatorType.M:
                                currentGraphicState.MiterLimit = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                break;
                            case OperatorType.d:
                                currentGraphicState.DashArray = tempOp.OperandsList[0];
                                currentGraphicState.DashPhase = tempOp.OperandsList[1];
                                break;
                            case OperatorType.ri:
                                currentGraphicState.Intent = tempOp.OperandsList[0];
                                break;
                            case OperatorType.i:
                                currentGraphicState.Flatness = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                break;
                            case OperatorType.gs:
                                currentGraphicState.DictName = tempOp.OperandsList[0];

                                break;
                            // The first cm sets the graphic matrix outright; later, a cm with
                            // non-zero translation only translates the existing matrix, and one
                            // with zero translation replaces it. Its translation always becomes
                            // the path offset, so "1 0 0 1 50 60 cm" followed by "2 0 0 2 0 0 cm"
                            // leaves the offset at (0, 0).
                            case OperatorType.cm:
                                a = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                                b = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture);
                                c = Convert.ToDouble(tempOp.OperandsList[2], CultureInfo.InvariantCulture);
                                d = Convert.ToDouble(tempOp.OperandsList[3], CultureInfo.InvariantCulture);
                                Tx = Convert.ToDouble(tempOp.OperandsList[4], CultureInfo.InvariantCulture);
                                Ty = Convert.ToDouble(tempOp.OperandsList[5], CultureInfo.InvariantCulture);

                                if (currentGraphicState.GraphicMatrix == null)
                                {
                                    currentGraphicState.GraphicMatrix = new TransformationMatrix(a, b, c, d, Tx, Ty);
                                }
                                else
                                {
                                    if ((Tx != 0) || (Ty != 0))
                                    {
                                        currentGraphicState.GraphicMatrix.TranslateTransform(Tx, Ty);
                                    }
                                    else
                                    { currentGraphicState.GraphicMatrix = new TransformationMatrix(a, b, c, d, Tx, Ty); }
                                }
                                currentPointx = (float)Tx;
                                currentPointy = (float)Ty;
                                break;
                            case OperatorType.BDC:
                                // BDC's operands are all tokens of its line, last token first, so
                                // OperandsList[Count - 1] is the line's first token. Example: "/OC
                                // /oc1 BDC" gives BDC, /oc1, /OC; the name oc1, slash removed, is
                                // looked up in the resources' Properties dictionary, and the Name
                                // string of the dictionary it refers to becomes layerName.
                                if (tempOp.OperandsList.Count > 1)
                                {
                                    String parameter = tempOp.OperandsList[tempOp.OperandsList.Count - 1];
                                    if (parameter == "/OC")
                                    {
                                        parameter = tempOp.OperandsList[tempOp.OperandsList.Count - 2];
                                        parameter = parameter.Remove(0, 1);
                                    }

                                    // When any step of this lookup finds nothing, layerName keeps
                                    // its earlier value: empty, or the name from a previous BDC.
                                    PdfDictionaryNode node = (PdfDictionaryNode)(resources.ObjectList["Properties"]);
                                    if (node != null)
                                    {
                                        PdfObject pdfObj = node.Object;
                                        if (pdfObj.TypeOfPdfObject == PdfObjectType.Dictionary)
                                        {
                                            node = (PdfDictionaryNode)(((PdfDictionary)pdfObj).ObjectList[parameter]);
                                            if (node != null)
                                            {
                                                pdfObj = node.Object;
                                                if (pdfObj.TypeOfPdfObject == PdfObjectType.IndirectReference)
                                                {
                                                    PdfIndirectReference pdfIndRef = (PdfIndirectReference)pdfObj;
                                                    node = (PdfDictionaryNode)(xrefTable.FindAndGetPdfDictionary(pdfIndRef).ObjectList["Name"]);
                                                    if (node != null)
                                                    {
                                                        pdfObj = node.Object;
                                                        if (pdfObj.TypeOfPdfObject == PdfObjectType.String)
                                                        {
                                                            layerName = pdfObj.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                            case OperatorType.EMC:
                                // Everything emitted since the last EMC, deferred-text shapes
                                // included, goes into one layer under the current layerName.
                                this.AddShapeListToNewNamedLayer(layerName, shapeList, layerList);
                                this.shapeList = new List<IxtadorShape>();
                                break;
                        }// end switch
                    }// end while
                }// end while
            }
            catch (Exception)
            {
                throw;
            }
            // Shapes after the last EMC, or all shapes when the stream has no marked content.
            if (shapeList != null && shapeList.Count > 0)
            {
                AddShapeListToNewNamedLayer("Pdf_Layer1", shapeList, layerList);
            }

        }// END RENDERSTREAM

        /// <summary>
        /// Appends a new layer with the given name holding the given shapes.
        /// </summary>
        private void AddShapeListToNewNamedLayer(string layerName, IList<IxtadorShape> shapeList, IList<IxtadorLayer> layerList)
        {
            IxtadorLayer layer = new IxtadorLayer();
            layer.LayerName = layerName;
            layer.AddShapes(shapeList);
            layerList.Add(layer);
        }
        
        /// <summary>
        /// Moves to the next line: the line matrix is translated down by the magnitude of Leading
        /// whatever its sign, so Leading 12 and -12 both translate by (0, -12), and the text matrix
        /// restarts from a copy. Used by T*, ' and ".
        /// </summary>
        void TAstrinc()
        {
            if (textState.Leading > 0)
                textState.LineMatrix.TranslateTransform(0, -textState.Leading);
            else
                textState.LineMatrix.TranslateTransform(0, textState.Leading);

            textState.TextMatrix = textState.LineMatrix.Clone();

            isNewTextLine = true;
        }

        /// <summary>
        /// Operands that do not start with a string, array or hex delimiter get "(" prefixed before
        /// parsing. The text is drawn now unless a missing font was seen on this text line, in
        /// which case it is stored for later rendering.
        /// </summary>
        void ReadString(string textString)
        {
            if (textString.Length > 0 && textString[0] != '(' && textString[0] != '[' && textString[0] != '<')
            textString = "(" + textString;
            if (noOfMissingFonts == 0)
                RenderText(textString, true);
            else
            {
                HandlePdfMissingFonts(textString);
            }

        }


        /// <summary>
        /// Reads the next non-blank logical line, tokenizes it and pushes its operators onto
        /// operatorStack; returns false only when the stream has no more lines. The passes: spaces
        /// are forced around strings, leftover tokens are prepended, top-level arrays are cut out
        /// whole, segments starting with a string are split off, the rest is split on spaces with
        /// spaced strings rejoined, and tokens are then read from the end so each operator takes
        /// the tokens just before it.
        /// </summary>
        bool ConvertLineToOperatorList(Stack<string> residualOparandsFromLastLine)
        {
            string[] tempOpList;
            string tempOp;
            char[] charArray = new char[1];
            charArray[0] = ' ';
            char[] delimiter = new char[] {'['};
            int bracketIndex = 0;
            
            tempOp = contentStream.ReadLine();
            if (tempOp == null) return false;
            // Blank lines are skipped; reaching the end of the stream here or during a
            // continuation returns false.
            while(tempOp.Trim() == string.Empty)
            {
                tempOp = contentStream.ReadLine();
                if (tempOp == null) return false;
            }
            
            // A trailing backslash joins the next line, so "(Hel\" followed by "lo) Tj" becomes
            // "(Hello) Tj".
            while (tempOp[tempOp.Length - 1] == '\\')
            {
                tempOp = tempOp.Remove(tempOp.Length - 1,1);
                string textLine = contentStream.ReadLine();
                if (textLine != null)
                    tempOp += textLine;
                else
                    return false;
            }
            // Inserts a space before each '(' not preceded by a space, '[' or backslash, and after
            // its following ')' unless that is escaped or already followed by a space, so
            // "Tm(Hi)Tj" becomes "Tm (Hi) Tj". The search starts at index 1, so a '(' at the very
            // start is left alone.
            while (true)
            {
                bracketIndex = tempOp.IndexOf('(', bracketIndex + 1);
                if (bracketIndex == 0 || bracketIndex == -1) break;
                if (tempOp[bracketIndex - 1] != ' ' && tempOp[bracketIndex - 1] != '[')
                    if ((tempOp[bracketIndex - 1] != '\\'))
                        tempOp = tempOp.Insert(bracketIndex, " ");
                bracketIndex = tempOp.IndexOf(')', bracketIndex);
                if (bracketIndex == -1) break;
                if (bracketIndex < tempOp.Length - 1)
                {
                    if (tempOp[bracketIndex+1] != ' ')
                        if ((tempOp[bracketIndex - 1] != '\\'))
                            tempOp = tempOp.Insert(bracketIndex+1, " ");
                }
            }
            // Stack.ToArray lists the top first and the loop prepends from the bottom, so
            // leftovers return in their original order: a line ending "10 20" leaves "10" on top,
            // and a next line "l" becomes "10 20 l".
            string[] residualOperandsArray = residualOparandsFromLastLine.ToArray();
            for (int i = residualOperandsArray.Length - 1; i >= 0; i--)
            {    
                tempOp = 
                    residualOperandsArray[i] + " " + tempOp;

            }
            residualOparandsFromLastLine.Clear();

            // First pass: each top-level [...] array becomes its own segment, brackets included,
            // and the text between arrays forms further segments. isString counts unescaped
            // parentheses so brackets inside strings neither open nor close arrays; a parenthesis
            // after a double backslash still counts because that backslash is itself escaped.
            // Example: "[(A) 120 (B)] TJ" gives "[(A) 120 (B)]" and " TJ".
            char[] strArray = tempOp.ToCharArray();
            List<string> tempOpWithoutBracketList = new List<String>();
            string tempStr = string.Empty;
            int isArray = 0;
            int isString = 0;
            for (int i = 0; i < strArray.Length; i++)
            {
                char strElement = strArray[i];
                if (strElement == '(')
                {
                    if(i==0 || (i>0 && strArray[i-1]!='\\'))
                        isString++;
                    else if (i < 2 || (i > 1 && strArray[i-2] == '\\'))
                        isString++;
                }
                if (strElement == ')')
                {
                    if (i == 0 || (i > 0 && strArray[i-1]!='\\'))
                        isString--;
                    else if (i < 2 || (i > 1 && strArray[i - 2] == '\\'))
                        isString--;
                }
                if(isArray > 0)
                    {
                    if (strElement == ']')
                    {
                        if (isString == 0) isArray--;
                        if (isArray == 0)
                        {       
                            tempStr += strElement.ToString(); 
                            tempOpWithoutBracketList.Add(tempStr);
                            tempStr = string.Empty;
                        }
                        else
                        {
                            tempStr += strElement.ToString();
                        }
                    }
                    else
                    {
                        tempStr += strElement.ToString();
                    }
                }
                else
                {
                    if (strElement == '[')
                    {
                        if(isString == 0) isArray++;
                        if (!string.IsNullOrEmpty(tempStr))
                        {
                            if (isString == 0)
                            {
                                tempOpWithoutBracketList.Add(tempStr);
                                tempStr = strElement.ToString();
                            }
                            else
                                tempStr += strElement.ToString();
                        }
                        else
                            tempStr = strElement.ToString();

                    }
                    else
                    {
                        
                        tempStr += strElement.ToString();
                    }
                }
                
            }
            if (tempStr != string.Empty) tempOpWithoutBracketList.Add(tempStr);
            isArray = 0;
            tempStr = string.Empty;
            // Second pass: a segment whose first non-space character is '(' is split into that
            // string, up to its matching unescaped ')', and the text after it, which is inserted
            // as the next segment and skipped by this pass. Segments starting with anything else
            // are left alone; isArray serves here as the parenthesis depth.
            for (int i = 0; i < tempOpWithoutBracketList.Count; i++)
            {
                string tempElement = tempOpWithoutBracketList[i];
                strArray = tempElement.ToCharArray();
                for (int j = 0; j < strArray.Length; j++)
                {
                    char value = strArray[j];
                    if (isArray == 0)
                    {
                        if (value == ' ')
                        {
                        }
                        else if (value != '(')
                            break;
                        else
                        {
                            tempStr = tempStr + "(";
                            isArray++;
                        }
                    }
                    else if (value == ')')
                    {
                        if (j < 1 || (j > 0 && strArray[j - 1] != '\\')) isArray--;
                        if (isArray == 0)
                        {
                            tempStr = tempStr + ")";
                            tempOpWithoutBracketList.RemoveAt(i);
                            tempOpWithoutBracketList.Insert(i, tempStr);
                            tempStr = tempElement.Substring(j+1, tempElement.Length - j - 1);
                            tempOpWithoutBracketList.Insert(i + 1, tempStr);
                            i++;
                            break;
                        }
                        else
                            tempStr += value.ToString();
                    }
                    else
                    {
                        if (value == '(')
                        {
                            if (j < 1 || (j > 0 && strArray[j - 1] != '\\')) isArray++;
                        }
                        tempStr += value.ToString();
                    }
                }
            }
            // Third pass: TJ or Tj glued to the next character gets a space (only the segment's
            // first 'T' is checked), '<' gets a space before and '>' one after so hex strings
            // stand apart, and every segment not starting with '[' or '(' is replaced by its
            // space-separated tokens.
            for (int i = 0; i < tempOpWithoutBracketList.Count; i++)
            {
                tempStr = tempOpWithoutBracketList[i];
                int itr;
                string s1;
                if ((itr = tempStr.IndexOf('T')) > -1 && (itr + 2 < tempStr.Length))
                {
                    if ((tempStr[itr + 1] == 'J' || tempStr[itr + 1] == 'j') && (tempStr[itr + 2] != ' '))
                    {
                        tempStr = tempStr.Insert(itr + 2, " ");
                    }
                }
                if (tempStr.Contains("<"))
                {
                    tempStr = tempStr.Replace("<", " <");
                }
                if (tempStr.Contains(">"))
                {
                    tempStr = tempStr.Replace(">", "> ");
                }
                s1 = tempStr.Substring(0, 1);
                string s2 = string.Empty;
                bool concat = false;
                if (s1 != "[" && s1 != "(")
                {
                    tempOpWithoutBracketList.RemoveAt(i);
                    tempOpList = tempStr.Split(charArray);
                    int count = 0;
                    for (int j = 0; j < tempOpList.Length; j++)
                    {
                        if(tempOpList[j] != string.Empty)
                        {
                            if (concat)
                            {
                                s2 = s2 + " " + tempOpList[j];
                                if (tempOpList[j][tempOpList[j].Length - 1] == ')' && (tempOpList[j].Length < 2 || (tempOpList[j].Length > 1 && (tempOpList[j][tempOpList[j].Length - 2] != '\\'))))
                                {
                                    concat = false;
                                    tempOpList[j] = s2;
                                    s2 = string.Empty;
                                }
                            }
                            else
                            {
                                if (tempOpList[j][0] == '(' && tempOpList[j][tempOpList[j].Length - 1] != ')')
                                {
                                    s2 = s2 + tempOpList[j];
                                    concat = true;
                                }
                                if (tempOpList[j].Length > 1 && tempOpList[j][tempOpList[j].Length - 1] == ')' && tempOpList[j][tempOpList[j].Length - 2] == '\\' && tempOpList[j][0] == '(')
                                {
                                    s2 = s2 + tempOpList[j];
                                    concat = true;
                                }
                            }
                            if (!concat)
                            {
                                tempOpWithoutBracketList.Insert(i + count, (tempOpList[j]));
                                count += 1;
                            }
                        }
                    }
                    i = i + count;
                }
            }
            // Final pass: tokens are walked from last to first, each known operator takes the
            // tokens before it as operands in source order and moves i past them.
            // currentOperatorIndex lets the default case tell whether any operator has been found
            // yet in this walk.
            PdfOperator objOperator = null;
            int currentOperatorIndex = operatorStack.Count;
            for (int i = tempOpWithoutBracketList.Count - 1; i >= 0; i--)
            {
                objOperator = null;
                tempOp = tempOpWithoutBracketList[i];

                switch (tempOp)
                {
                    case "w":
                        objOperator = new PdfOperator(OperatorType.w);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "m":
                        objOperator = new PdfOperator(OperatorType.m);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 2;
                        break;


                    // With fewer than two tokens before l, no operator is made and i is set to 0,
                    // so the walk ends after this step and earlier tokens are not read.
                    case "l":
                        //check whether two operand is present
                        if (i >= 2)
                        {
                            objOperator = new PdfOperator(OperatorType.l);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                            i -= 2;
                        }
                        else i = i - i;
                        break;

                    case "h":
                        objOperator = new PdfOperator(OperatorType.h);
                        break;


                    case "y":
                        objOperator = new PdfOperator(OperatorType.y);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 4;
                        break;


                    case "v":
                        objOperator = new PdfOperator(OperatorType.v);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 4;
                        break;


                    // As for l: with fewer than six tokens before c, no operator is made and the
                    // walk ends.
                    case "c":
                        //check whether six operand is present
                        if (i >= 6)
                        {
                            objOperator = new PdfOperator(OperatorType.c);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 6]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 5]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                            i -= 6;
                        }
                        else i = i - i;
                        break;
                        
                    case "re":
                        objOperator = new PdfOperator(OperatorType.re);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 4;
                        break;


                    case "f":
                        objOperator = new PdfOperator(OperatorType.f);
                        break;


                    case "s":
                        objOperator = new PdfOperator(OperatorType.s);
                        break;


                    case "b":
                        objOperator = new PdfOperator(OperatorType.b);
                        break;


                    case "b*":
                        objOperator = new PdfOperator(OperatorType.bAstric);
                        break;


                    case "F":
                        objOperator = new PdfOperator(OperatorType.F);
                        break;


                    case "S":
                        objOperator = new PdfOperator(OperatorType.S);
                        break;


                    case "B":
                        objOperator = new PdfOperator(OperatorType.B);
                        break;


                    case "B*":
                        objOperator = new PdfOperator(OperatorType.BAstric);
                        break;


                    case "W":
                        objOperator = new PdfOperator(OperatorType.W);
                        break;



                    case "W*":
                        objOperator = new PdfOperator(OperatorType.WAstric);
                        break;


                    case "n":
                        objOperator = new PdfOperator(OperatorType.n);
                        break;
// ReSharper disable RedundantCaseLabel
                    case "BT":
                    // The second label is matched as BT as well.
                    case "BT/IceniObject":
// ReSharper restore RedundantCaseLabel
                        // Every token after BT is carried below, so those already carried by the scan are dropped.
                        residualOparandsFromLastLine.Clear();
                        for (int j = tempOpWithoutBracketList.Count - 1; j > i; j-- )
                        {
                            residualOparandsFromLastLine.Push(tempOpWithoutBracketList[j]);
                        }
                        // Operators already built from tokens after BT are discarded, because
                        // those tokens now wait in residualOparandsFromLastLine and ReadText
                        // rebuilds them once the next line is read; operators before BT are still
                        // pushed above BT and run first.
                        operatorStack.Clear();
                        objOperator = new PdfOperator(OperatorType.BT);
                        break;


                    case "ET":
                        objOperator = new PdfOperator(OperatorType.ET);
                        break;


                    case "q":
                        objOperator = new PdfOperator(OperatorType.q);
                        break;


                    case "Q":
                        objOperator = new PdfOperator(OperatorType.Q);
                        break;


                    case "J":
                        objOperator = new PdfOperator(OperatorType.J);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "j":
                        objOperator = new PdfOperator(OperatorType.j);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "M":
                        objOperator = new PdfOperator(OperatorType.M);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "d":
                        objOperator = new PdfOperator(OperatorType.d);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 2;
                        break;


                    case "ri":
                        objOperator = new PdfOperator(OperatorType.ri);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "i":
                        objOperator = new PdfOperator(OperatorType.i);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "gs":
                        objOperator = new PdfOperator(OperatorType.gs);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 1;
                        break;


                    case "cm":
                        objOperator = new PdfOperator(OperatorType.cm);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 6]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 5]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 6;
                        break;


                    case "Tm":
                        objOperator = new PdfOperator(OperatorType.Tm);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 6]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 5]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 4]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 6;
                        break;


                    case "Tr":
                        objOperator = new PdfOperator(OperatorType.Tr);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Tc":
                        objOperator = new PdfOperator(OperatorType.Tc);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Tw":
                        objOperator = new PdfOperator(OperatorType.Tw);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Ts":
                        objOperator = new PdfOperator(OperatorType.Ts);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Tl":
// ReSharper disable RedundantCaseLabel
                    case "TL":
// ReSharper restore RedundantCaseLabel
                        objOperator = new PdfOperator(OperatorType.Tl);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Tf":
                        objOperator = new PdfOperator(OperatorType.Tf);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 2;
                        break;

                    case "Tz":
// ReSharper disable RedundantCaseLabel
                    case "Th":
// ReSharper restore RedundantCaseLabel
                        objOperator = new PdfOperator(OperatorType.Tz);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "TJ":
                        objOperator = new PdfOperator(OperatorType.TJ);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;

                    case "Tj":
                        objOperator = new PdfOperator(OperatorType.Tj);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i--;
                        break;


                    case "Td":
                        objOperator = new PdfOperator(OperatorType.Td);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 2;
                        break;


                    case "TD":
                        objOperator = new PdfOperator(OperatorType.TD);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        i -= 2;
                        break;


                    case "T*":
                        objOperator = new PdfOperator(OperatorType.TAstrinc);
                        break;


                    // i is not decremented, so the operand is visited again; an operator has been
                    // pushed by then, so the default case discards it.
                    case "'":
                        objOperator = new PdfOperator(OperatorType.TSingleQuots);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        break;


                    case "\"":
                        // As with the single quote, the three operands (word spacing, character
                        // spacing, string) are re-visited and ignored by the default case.
                        objOperator = new PdfOperator(OperatorType.TDoubleQuots);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 3]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 2]);
                        objOperator.OperandsList.Add(tempOpWithoutBracketList[i - 1]);
                        break;


                    // Every token of the line is copied, last first, and i is left unchanged, so
                    // the tokens before BDC are visited again and, an operator having been pushed,
                    // ignored.
                    case "BDC":
                        objOperator = new PdfOperator(OperatorType.BDC);
                        for (int j = tempOpWithoutBracketList.Count - 1; j >= 0; j--)
                        {
                            objOperator.OperandsList.Add(tempOpWithoutBracketList[j]);
                        }
                        break;
                    case "EMC":
                        objOperator = new PdfOperator(OperatorType.EMC);
                        break;
                    // Unclaimed tokens are kept for the next line only while no operator has been
                    // found in this backward walk, which means only the tokens after the line's
                    // last recognised operator; unclaimed tokens before it are dropped.
                    default:
                        if (currentOperatorIndex == operatorStack.Count)
                        {
                            residualOparandsFromLastLine.Push(tempOpWithoutBracketList[i]);
                        }
                        break;
                }
                if (objOperator != null)
                {
                    operatorStack.Push(objOperator);
                }

            }// end for
            // Returns true even when the line produced no operators.
            return true;
        }// END CREATE OPERATOR LIST

        /// <summary>
        /// Builds a four-point curve starting at the current point: c supplies three points, v
        /// repeats the current point as the first control point, and y repeats its end point as the
        /// second control point. Operands get the cm offset, and currentX and currentY end on the
        /// curve's last point.
        /// </summary>
        IxtadorBezierPath CreateBezier(PdfOperator pdfOperator, ref float currentX, ref float currentY)
        {
            IxtadorBezierPath bezierPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            float Tx = 0, Ty = 0;
            IxtadorPoint p = new IxtadorPoint(currentX, currentY);
            bezierPath.ControlPoints.Add(p);
            switch (pdfOperator.TypeOfOperator)
            {

                case OperatorType.c:
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[0], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[1], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[2], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[3], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[4], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[5], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    break;
                case OperatorType.v:
                    p = new IxtadorPoint(currentX, currentY);
                    bezierPath.ControlPoints.Add(p);
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[0], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[1], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[2], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[3], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    break;
                case OperatorType.y:
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[0], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[1], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    Tx = (Convert.ToSingle(pdfOperator.OperandsList[2], CultureInfo.InvariantCulture) + currentPointx);
                    Ty = (Convert.ToSingle(pdfOperator.OperandsList[3], CultureInfo.InvariantCulture) + currentPointy);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    p = new IxtadorPoint(Tx, Ty);
                    bezierPath.ControlPoints.Add(p);
                    break;
            }
            currentX = Tx;
            currentY = Ty;
            return bezierPath;

        }

        /// <summary>
        /// Corners run (x, y), (x + w, y), (x + w, y + h), (x, y + h); the cm offset moves only the
        /// origin, not the size. Example: "10 20 30 40 re" with no offset gives (10, 20), (40, 20),
        /// (40, 60), (10, 60).
        /// </summary>
        IxtadorPolyline CreateRectangle(PdfOperator pdfOperator)
        {
            IxtadorPolyline pLine = (IxtadorPolyline)ShapeFactory.
                            CreateShape(IxtadorShapeType.Polyline);

            float x = Convert.ToSingle(pdfOperator.OperandsList[0], CultureInfo.InvariantCulture) + currentPointx;
            float y = Convert.ToSingle(pdfOperator.OperandsList[1], CultureInfo.InvariantCulture) + currentPointy;
            float width = Convert.ToSingle(pdfOperator.OperandsList[2], CultureInfo.InvariantCulture);
            float height = Convert.ToSingle(pdfOperator.OperandsList[3], CultureInfo.InvariantCulture);

            pLine.Vertices.Add(new IxtadorPoint(x, y));
            pLine.Vertices.Add(new IxtadorPoint(x + width, y));
            pLine.Vertices.Add(new IxtadorPoint(x + width, y + height));
            pLine.Vertices.Add(new IxtadorPoint(x, y + height));
            pLine.Closed = true;
            pLine.Manipulator = ShapeFactory.GetManipulator
                ((IxtadorManipulatorType.Polyline));

            return pLine;
        }

        /// <summary>
        /// Sets Closed only when the last subpath ends away from the path's start point; when the
        /// two coincide, or the path has no subpaths, the flag is left as it is.
        /// </summary>
        private static void ClosePath(IxtadorPath path)
        {
            if (path.SubpathList.Count > 0)
            {
                Subpath subpath = path.SubpathList[path.SubpathList.Count - 1];
                IxtadorPoint startPointOfPath = path.StartPointOfPath;
                IxtadorPoint subpathEndPoint = subpath.SubpathEndPoint;
                if (!startPointOfPath.EqualXYZ(subpathEndPoint))
                {
                    path.Closed = true;
                }

            }
                
        }

        /// <summary>
        /// Runs a text object from BT to ET, reading further lines with the same tokenizer and
        /// leftover stack. Operators with no case here, such as path operators or q and Q inside BT
        /// and ET, are popped and dropped. At ET popping stops, leaving later operators of that
        /// line to RenderStream; at the end of the stream it returns without an ET.
        /// </summary>
        void ReadText(Stack<string> residualOparandsFromLastLine)
        {
            char[] charArray = new char[1];
            charArray[0] = ' ';
            double Tx, Ty, a, b, c, d, e, f;
            bool isEndTextObject = false;

            do
            {
                // The stack is empty here because the inner loop drains it unless ET was met, so a
                // false result means the stream has ended.
                if ((this.ConvertLineToOperatorList(residualOparandsFromLastLine) == false) && operatorStack.Count == 0)
                {
                    return;
                }
                while (operatorStack.Count > 0 && !isEndTextObject)
                {
                    
                    PdfOperator tempOp;

                    tempOp = operatorStack.Pop();
                    switch (tempOp.TypeOfOperator)
                    {

                        // Both matrices get the same values as separate objects, so glyph advances
                        // applied to TextMatrix leave LineMatrix at the start of the line.
                        case OperatorType.Tm:
                            a = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                            b = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture);
                            c = Convert.ToDouble(tempOp.OperandsList[2], CultureInfo.InvariantCulture);
                            d = Convert.ToDouble(tempOp.OperandsList[3], CultureInfo.InvariantCulture);
                            e = Convert.ToDouble(tempOp.OperandsList[4], CultureInfo.InvariantCulture);
                            f = Convert.ToDouble(tempOp.OperandsList[5], CultureInfo.InvariantCulture);
                            textState.TextMatrix = new TransformationMatrix(a, b, c, d, e, f);
                            a = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            b = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);
                            c = Convert.ToDouble(tempOp.OperandsList[2], CultureInfo.InvariantCulture.NumberFormat);
                            d = Convert.ToDouble(tempOp.OperandsList[3], CultureInfo.InvariantCulture.NumberFormat);
                            e = Convert.ToDouble(tempOp.OperandsList[4], CultureInfo.InvariantCulture.NumberFormat);
                            f = Convert.ToDouble(tempOp.OperandsList[5], CultureInfo.InvariantCulture.NumberFormat);
                            textState.LineMatrix = new TransformationMatrix(a, b, c, d, e, f);
                            isNewTextLine = true;
                            break;
                        // Td moves the line start by (Tx, Ty) in the line matrix's space and
                        // restarts the text matrix there; TD also stores Ty as leading, and T*
                        // later moves down by its magnitude.
                        case OperatorType.Td:
                            Ty = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);
                            Tx = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            textState.LineMatrix.TranslateTransform(Tx , Ty);
                            textState.TextMatrix = textState.LineMatrix.Clone();
                            isNewTextLine = true;
                            break;
                        case OperatorType.TD:
                            Ty = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);
                            Tx = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            textState.Leading = Ty;
                            textState.LineMatrix.TranslateTransform(Tx , Ty);
                            textState.TextMatrix = textState.LineMatrix.Clone();
                            isNewTextLine = true;
                            break;
                        case OperatorType.TAstrinc:
                            TAstrinc();
                            break;
                        case OperatorType.Tr:
                            textState.Rendering = Convert.ToInt32(tempOp.OperandsList[0], CultureInfo.InvariantCulture);
                            break;
                        case OperatorType.Tc:
                            textState.CharSpace = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;
                        case OperatorType.Tw:
                            textState.WordSpace = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;
                        case OperatorType.Ts:
                            textState.Rise = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;
                        case OperatorType.Tl:
// ReSharper disable RedundantCaseLabel
                        case OperatorType.TL:
// ReSharper restore RedundantCaseLabel
                            textState.Leading = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;
                        // GetTtfFontPropertiesFromTagName runs first because it sets
                        // pdfFontFileType. fontOriginalSize keeps the operand; for a standard font
                        // with no missing font counted on this line, the face is loaded into the
                        // outline loader and FontSize is replaced by
                        // TextOutlineLoader.MeasureDescent's result, which RenderText uses in its
                        // scaling matrix.
                        case OperatorType.Tf:
                            textState.FontTagName = tempOp.OperandsList[0];
                            ttfFntProp = GetTtfFontPropertiesFromTagName(textState.FontTagName);
                            textState.FontSize = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);
                            fontOriginalSize = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);

                            // The count restarts only at a new text line, so once a missing font
                            // is seen, later Tf on the same line keep text deferred even when
                            // their fonts exist.
                            if (isNewTextLine)
                            {
                                noOfMissingFonts = 0;
                            }
                            if (pdfFontFileType == PdfFontFileType.STANDARD)
                            {
                                if (ttfFntProp.FontAvailable == false)
                                {
                                    noOfMissingFonts++;
                                }
                                if (noOfMissingFonts == 0)
                                {
                                    ttfImporter.SetFont(ttfFntProp.FaceName, ttfFntProp.Style);
                                    float scale = (float)(TextOutlineLoader.MeasureDescent(ttfFntProp.FaceName, textState.FontSize));
                                    textState.FontSize = scale;
                                }
                            }
                            isNewTextLine = false;
                            break;
                        case OperatorType.Tz:
                            // Stored as a fraction: Tz 80 gives 0.8.
                            textState.HorizonatalScale = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat) / 100;
                            break;
                        case OperatorType.Tj:
// ReSharper disable RedundantCaseLabel
                        case OperatorType.TJ:
// ReSharper restore RedundantCaseLabel
                            {
                                ReadString(tempOp.OperandsList[0]);
                                break;
                            }
                        // ' moves to the next line and shows its string; " first sets word and
                        // character spacing from its first two operands.
                        case OperatorType.TSingleQuots:
                            {
                                TAstrinc();
                                ReadString(tempOp.OperandsList[0]);
                                break;
                            }
                        case OperatorType.TDoubleQuots:
                            {
                                textState.WordSpace = Convert.ToDouble(tempOp.OperandsList[0], CultureInfo.InvariantCulture.NumberFormat);
                                textState.CharSpace = Convert.ToDouble(tempOp.OperandsList[1], CultureInfo.InvariantCulture.NumberFormat);
                                TAstrinc();
                                ReadString(tempOp.OperandsList[2]);
                                break;
                            }
                        // ET stops the inner loop at once, and the do loop then ends without
                        // reading another line.
                        case OperatorType.ET:
                            isEndTextObject = true;
                            break;
                    }//end switch
                } //end while

            } while (!isEndTextObject);
         }//end do 

        /// <summary>
        /// Stores text shown with a missing font: a snapshot of text state, font, file type and all
        /// three matrices goes to textPropertiesList; each character of the raw operand, delimiters
        /// included, becomes a CharacterSetting with the current face name; and a new text shape is
        /// added to shapeList at this position together with a matching UnprocessedText.
        /// ProcessUnprocessedData renders it later by the snapshot's index.
        /// </summary>
        void HandlePdfMissingFonts(string textString)
        {
            TextProperties tProperties = new TextProperties();
            List<CharacterSetting> charSettingList = new List<CharacterSetting>();

            tProperties.LoadFont = currentFontProperties;
            tProperties.FontProp = ttfFntProp;
            tProperties.PdfFontFileType = pdfFontFileType;
            tProperties.CharSpace = textState.CharSpace;
            tProperties.FontSize = textState.FontSize;
            tProperties.FontTagName = textState.FontTagName;
            tProperties.HorizontalScale = textState.HorizonatalScale;
            tProperties.Leading = textState.Leading;
            tProperties.Rendering = textState.Rendering;
            tProperties.Rise = textState.Rise;
            tProperties.WordSpace = textState.WordSpace;
            tProperties.FontOriginalSize = fontOriginalSize;
            tProperties.IsStartTextObject = isNewTextLine;

            // Matrices are stored as their six components, so later changes to textState or the
            // graphic state do not reach the snapshot through these values.
            tProperties.SetPdfLineMatrix(textState.LineMatrix.A, textState.LineMatrix.B, textState.LineMatrix.C, textState.LineMatrix.D, textState.LineMatrix.XShift, textState.LineMatrix.YShift);
            tProperties.SetPdfTextMatrix(textState.TextMatrix.A, textState.TextMatrix.B, textState.TextMatrix.C, textState.TextMatrix.D, textState.TextMatrix.XShift, textState.TextMatrix.YShift);
            tProperties.SetPdfGraphicMatrix(currentGraphicState.GraphicMatrix.A, currentGraphicState.GraphicMatrix.B, currentGraphicState.GraphicMatrix.C, currentGraphicState.GraphicMatrix.D, currentGraphicState.GraphicMatrix.XShift, currentGraphicState.GraphicMatrix.YShift);

            for (int i = 0; i < textString.Length; i++)
            {
                char ch = Convert.ToChar(textString[i]);
                CharacterSetting charSetting = new CharacterSetting();
                charSetting.Character = ch;
                charSetting.FontFaceName = ttfFntProp.FaceName;
                charSettingList.Add(charSetting);
            }
            IxtadorText attribText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            
            UnprocessedText unprocessedText = new UnprocessedText(attribText, charSettingList);
            shapeList.Add(attribText);
            unprocessedTextList.Add(unprocessedText);
            textPropertiesList.Add(tProperties);
        }

        /// <summary>
        /// Renders stored text: restores the state saved at textPropertiesList[index], joins the
        /// given characters into one string, takes the face name from the first setting, and
        /// returns the glyph group without adding it to shapeList. index is the position among this
        /// instance's HandlePdfMissingFonts calls.
        /// </summary>
        public IxtadorGroup ProcessUnprocessedData(int index, IList<CharacterSetting> characterSettingList)
        {
            string textArray = string.Empty;
            textState.CharSpace = textPropertiesList[index].CharSpace;
            textState.FontSize = textPropertiesList[index].FontSize;
            textState.FontTagName = textPropertiesList[index].FontTagName;
            textState.HorizonatalScale = textPropertiesList[index].HorizontalScale;
            textState.Leading = textPropertiesList[index].Leading;
            textState.Rendering = textPropertiesList[index].Rendering;
            textState.Rise = textPropertiesList[index].Rise;
            textState.WordSpace = textPropertiesList[index].WordSpace;
            fontOriginalSize = textPropertiesList[index].FontOriginalSize;
            // The text matrix is restored only for text stored at the start of a line; otherwise
            // the current one, advanced by the previous RenderText, is kept, so text from one line
            // lines up only when processed in its original order.
            if ((textPropertiesList[index].IsStartTextObject))
            {
                textState.TextMatrix = textPropertiesList[index].TextMatrix;
            }
            textState.LineMatrix = textPropertiesList[index].LineMatrix;

            ttfFntProp = textPropertiesList[index].FontProp;
            pdfFontFileType = textPropertiesList[index].PdfFontFileType;
            currentFontProperties = textPropertiesList[index].LoadFont;
            currentGraphicState.GraphicMatrix = textPropertiesList[index].GraphicMatrix;

            for (int i = 0; i < characterSettingList.Count; i++)
            {
                textArray += characterSettingList[i].Character.ToString();
            }
            if (characterSettingList.Count > 0)
            {
                ttfFntProp.FaceName = characterSettingList[0].FontFaceName;
            }

            // Tf skips this scaling while a font is missing, so it is applied here with the face
            // name chosen for the stored text.
            if (pdfFontFileType == PdfFontFileType.STANDARD)
            {
                ttfImporter.SetFont(ttfFntProp.FaceName, ttfFntProp.Style);
                float scale = (float)(TextOutlineLoader.MeasureDescent(ttfFntProp.FaceName, textState.FontSize));
                textState.FontSize = scale;
            }

            return RenderText(textArray, false);
        }

        /// <summary>
        /// Makes the font named by tagName current, from the cache or a new FontTreeStructure, and
        /// picks the glyph source: an embedded FontFile2 selects GlyphOutlines, initialized with it
        /// on every call, cached or not; otherwise a non-empty base font name is resolved to a
        /// face. With neither, pdfFontFileType keeps the previous font's value and empty properties
        /// are returned.
        /// </summary>
        FontPropertyType GetTtfFontPropertiesFromTagName(string tagName)
        {
            bool exists = false;
            // The loop does not stop at a match, so when several cached entries share a tag the
            // last one wins.
            foreach (var item in loadedFontsList)
            {
                if (item.TagName == tagName)
                {
                    currentFontProperties = item;
                    exists = true;
                }
            }

            if (exists == false)
            {
                var fontTree = new FontTreeStructure(pdfDataGrabber, resources, tagName);
                currentFontProperties = fontTree.CurrentFontProperties;
                loadedFontsList.Add(currentFontProperties);
            }
            string baseFontName = currentFontProperties.BaseFontName;
            var currentFontDetails = new FontPropertyType();
            if (currentFontProperties.CurrentFontFile2 != null)
            {
                pdfFontFileType = PdfFontFileType.FONTRFILE2;
                GlyphOutlines.Initialize(currentFontProperties.CurrentFontFile2);
            }
            else
            {
                if (string.IsNullOrEmpty(baseFontName) == false)
                {
                    pdfFontFileType = PdfFontFileType.STANDARD;
                    char[] charArray = new char[]{'+'};
                    // A subset prefix is cut at the last '+': "ABCDEF+MyFont-Bold" becomes
                    // "MyFont-Bold".
                    if (baseFontName.Contains("+"))
                    {
                        string[] fontComponentArray = baseFontName.Split(charArray);
                        baseFontName = fontComponentArray[fontComponentArray.Length-1];
                    }

                    // Four Times base names are renamed before the search; any other name passes
                    // through unchanged, then loses its spaces.
                    switch (baseFontName)
                    {
                        case "Times-Roman":
                            baseFontName = "TimesNewRoman";
                            break;
                        case "Times-Italic":
                            baseFontName = "TimesNewRoman-Italic";
                            break;
                        case "Times-Bold":
                            baseFontName = "TimesNewRoman-Bold";
                            break;
                        case "Times-BoldItalic":
                            baseFontName = "TimesNewRoman-BoldItalic";
                            break;
                    }
                    baseFontName = baseFontName.Replace(" ", String.Empty);
                    String retFontName = FileConversionUtil.SearchForPS(baseFontName, ref currentFontDetails);
                    // A found face is recorded once in availableFonts and marked available.
                    // Otherwise the face name is the returned name up to and including the dot of
                    // ".font_": "Name.font_x" gives "Name.", and without that marker it is empty;
                    // it is then recorded once in unavailableFonts.
                    if (string.IsNullOrEmpty(currentFontDetails.FaceName) == false)
                    {
                        if (!availableFonts.Contains(currentFontDetails.FaceName))
                        {
                            availableFonts.Add(currentFontDetails.FaceName);
                        }
                        currentFontDetails.FontAvailable = true;
                    }
                    else
                    {
                        currentFontDetails.FaceName = retFontName.Substring(0, retFontName.IndexOf(".font_", StringComparison.Ordinal) + 1);
                        
                        if (!unavailableFonts.Contains(currentFontDetails.FaceName))
                        {
                            unavailableFonts.Add(currentFontDetails.FaceName);
                        }
                    }
                }
            }
            return currentFontDetails;
        }
        
        /// <summary>
        /// Parses the operand with the current font's encoding into runs with their TJ adjustments
        /// and draws each character as outlines placed by the rendering matrix: size and horizontal
        /// scale, then the text matrix, then the graphic matrix. Each glyph advances TextMatrix.
        /// With isToAddShape the group, or the default hatch built from it, goes to shapeList and
        /// an empty group is returned; otherwise the filled group is returned.
        /// </summary>
        IxtadorGroup RenderText(string textOperand, bool isToAddShape)
        {
            float[] bBox = new float[12];
            char[] charList = textOperand.ToCharArray();
            bool isShapeCreated = false;
            // The last argument tells the reader whether the font is resolved as a standard font
            // rather than an embedded FontFile2.
            EncodingDifferencesReader charAndPosition = new EncodingDifferencesReader(currentFontProperties.CMapTable, currentFontProperties.NoOfBytesInCMapTable, currentFontProperties.IsIdentityCMap, pdfFontFileType == PdfFontFileType.STANDARD)
                {EncodingForText = currentFontProperties.FontEncoding};
            charAndPosition.ParseDifferences(textOperand);
            List<string> strList = charAndPosition.StringArray;
            List<double> positionList = charAndPosition.OffsetList;
            bool[] isIntegerList = charAndPosition.IsConstrainedStringArray.ToArray();
            IxtadorGroup groupTextChar = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorImage ixtadorImage = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
            TransformationMatrix charSpaceAndFontSize = new TransformationMatrix(textState.HorizonatalScale * textState.FontSize, 0, 0, textState.FontSize, 0, textState.Rise);
            TransformationMatrix currentTextState = charSpaceAndFontSize * textState.TextMatrix;
            currentTextState = currentTextState * currentGraphicState.GraphicMatrix;
            // Type 3 glyphs are placed as images starting at this x and advanced by the Type 3
            // font's shift plus each image's displacement, not through the text matrix.
            float currentLocX = currentTextState.XShift;
            
            double width = 0;
            double displacementX, displacementY;
            displacementX = 0;
            displacementY = 0;
            string text = string.Empty;
            for (int j = 0; j < strList.Count; j++)
            {
                double xShift_temp = 0.0;
                text = strList[j];
                charList = text.ToCharArray();
                // Run j is followed by the adjustment OffsetList[j]; the last run gets none, so
                // after it the text moves only by the spacing term.
                if (j != strList.Count - 1)
                {
                    if (j < positionList.Count)
                        xShift_temp = positionList[j];
                }

                for (int i = 0; i < charList.Length; i++)
                {
                    char ch = charList[i];
                    // Standard-font widths come from the loader's bounding box in units of
                    // 1/30000; FontFile2 glyphs use 1/GetGlyphCount() for both their shapes and
                    // their width.
                    float unitScale = 1.0f / 30000.0f;
                    IList<IxtadorShape> charShape = new List<IxtadorShape>();
                    ixtadorImage = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
                    if (currentFontProperties.FontSubType == PdfFontSubType.Type3)
                    {

                        int imageDisplacement = 0;
                        PdfTypeThreeFonts.CurrentFontProperties = currentFontProperties;
                        Bitmap fontImage = (Bitmap)PdfTypeThreeFonts.GetOutlines(ch, ref imageDisplacement);
                        ixtadorImage.ImageMagickImageData = ImageUtil.GetMagickImage(fontImage);
                        ixtadorImage.ImageWidth = fontImage.Width;
                        ixtadorImage.ImageHeight = fontImage.Height;
                        ixtadorImage.Location.X = currentLocX;
                        ixtadorImage.Location.Y = currentTextState.YShift;
                        currentLocX += PdfTypeThreeFonts.XShift + imageDisplacement;
                        isShapeCreated = true;
                    }
                    else if (pdfFontFileType == PdfFontFileType.STANDARD)
                    {
                        charShape = ttfImporter.GetGlyphShapes(ch, bBox);
                        width = (bBox[2] - bBox[0]);
                    }
                    else if (pdfFontFileType == PdfFontFileType.FONTRFILE2)
                    {
                        // A run flagged in IsConstrainedStringArray is one glyph number written as
                        // digits; the whole run is drawn as that glyph and i jumps to the end to
                        // stop the character loop. With an identity CMap the bounding box is
                        // filled as well.
                        if (isIntegerList[j] && !currentFontProperties.IsIdentityCMap)
                        {
                            charShape = GlyphOutlines.GetShapes(Convert.ToInt32(strList[j], CultureInfo.InvariantCulture), ref width);
                            i = charList.Length;
                        }
                        else if (isIntegerList[j] && currentFontProperties.IsIdentityCMap)
                        {
                            charShape = GlyphOutlines.GetShapes(Convert.ToInt32(strList[j], CultureInfo.InvariantCulture.NumberFormat), ref width, ref bBox);
                            i = charList.Length;

                        }
                        else
                        {
                            charShape = GlyphOutlines.GetShapes((ch), ref width, ref bBox);
                        }
                        unitScale = 1.0f / GlyphOutlines.GetGlyphCount();
                        for (int k = 0; k < charShape.Count; k++)
                        {
                            charShape[k] = charShape[k].Transform(unitScale, 0, 0, unitScale, 0, 0);

                        }
                    }
                    width *= unitScale;
                    for (int k = 0; k < charShape.Count; k++)
                    {
                        // Glyph shapes are mapped from text space to the page with the current
                        // rendering matrix, which each advance below recomputes.
                        charShape[k] = charShape[k].Transform(currentTextState.A, currentTextState.C, currentTextState.B,
                                                   currentTextState.D, currentTextState.XShift, currentTextState.YShift);

                    }
                    foreach (IxtadorShape item in charShape)
                    {
                        groupTextChar.ShapeList.Add(item);
                    }
                    if (isShapeCreated)
                        groupTextChar.ShapeList.Add(ixtadorImage);

                    // For fonts without an identity CMap, a non-zero entry in the font's width
                    // array, indexed by the character code and divided by 1000, replaces the
                    // measured width: 600 gives 0.6.
                    if ((!currentFontProperties.IsIdentityCMap) && (ch <= currentFontProperties.WidthEnd)
                        && (ch >= currentFontProperties.WidthStart))
                    {
                        double widthFromWidthArray = (currentFontProperties.GlyphsWidthsArray[ch])/1000.0;
                        if (widthFromWidthArray != 0.0)
                            width = widthFromWidthArray;
                    }
                    // Advance per glyph: (width × Tf size + character spacing) × horizontal scale.
                    // Example: width 0.6, size 12, Tc 0, scale 1 moves 7.2; the rendering matrix
                    // is then rebuilt so the next glyph starts there.
                    displacementX = (width * fontOriginalSize + textState.CharSpace) * textState.HorizonatalScale;
                    textState.TextMatrix.TranslateTransform(displacementX, 0);
                    currentTextState = charSpaceAndFontSize * textState.TextMatrix;
                    currentTextState = currentTextState * currentGraphicState.GraphicMatrix;

                }
                // After each run the TJ adjustment, in thousandths of the size, moves the text
                // back, plus word spacing for a single-space run when it is set, or else character
                // spacing. Example: adjustment 120, size 10, Tc 0, scale 1 moves -1.2.
                if (text == " " && textState.WordSpace != 0)
                    displacementX = ((-xShift_temp / 1000) * fontOriginalSize + textState.WordSpace) * textState.HorizonatalScale;
                else
                    displacementX = ((-xShift_temp / 1000) * fontOriginalSize + textState.CharSpace) * textState.HorizonatalScale;
                textState.TextMatrix.TranslateTransform(displacementX, displacementY);
                currentTextState = charSpaceAndFontSize * textState.TextMatrix;
                currentTextState = currentTextState * currentGraphicState.GraphicMatrix;

            }
            // The group is replaced by a fresh one after adding, so callers that asked for adding
            // get an empty group back.
            if (groupTextChar.ShapeList.Count > 0 & isToAddShape)
            {
                IxtadorHatch defaultHatch = FileConversionUtil.GetDefaultHatchForTextShapes(groupTextChar, applyDefaultFillingToText);
                if (defaultHatch != null)
                {
                    shapeList.Add(defaultHatch);
                }
                else
                {
                    shapeList.Add(groupTextChar); 
                }

                groupTextChar = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }
            
            return groupTextChar;
        }
        
        
        /// <summary>
        /// Moves pending straight segments into the path and gives the caller a new empty polyline
        /// through ref, so later l operators cannot change the stored subpath; the first subpath
        /// also sets the path's start point. An empty polyline changes nothing.
        /// </summary>
        void CreatePolylineSubpath(ref IxtadorPolyline polyline, IxtadorPath currentPath)
        {
            if (polyline.Vertices.Count > 0)
            {
                currentPath.SubpathList.Add(new PolylineSubpath(polyline));
                if (currentPath.SubpathList.Count == 1)
                {
                    currentPath.StartPointOfPath = polyline.Vertices[0].Clone();
                }
                polyline = (IxtadorPolyline)ShapeFactory.
                            CreateShape(IxtadorShapeType.Polyline);
            }
        } //END CreatePolylineSubpath
        
        /// <summary>
        /// Ends the current path: flushes pending segments, closes it if asked, emits a clone
        /// unless it is flagged Hidden, and starts a new path through ref. A path with no subpaths
        /// is kept, flags included, and later operators continue on it.
        /// </summary>
        void CreateNewPath(ref IxtadorPolyline polyline, bool closePath, ref IxtadorPath currentPath)
        {
            this.CreatePolylineSubpath(ref polyline, currentPath);
            if (closePath)
            {
                ClosePath(currentPath);
            }
            if ((currentPath != null) && (currentPath.SubpathList.Count > 0))
            {
                if (((currentPath.ShapeFlag & IxtadorShapeFlags.Hidden) == 0) && ((currentPath.ShapeFlag & IxtadorShapeFlags.Hidden) == 0))
                {
                    shapeList.Add(currentPath.Clone());
                }
                currentPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            }

        }//END CreateNewPath
    }
}
