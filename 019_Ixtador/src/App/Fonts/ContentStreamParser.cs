/*
 * Turns a decoded PDF page content stream into Ixtador shapes and hands them out as layers.
 * ParseContentStream reads the stream through GetOperatorWithOperands. That method tokenises one
 * logical line, pushes its operators onto m_OperatorStack so they pop in stream order, and carries
 * trailing operands over to the next line. Path and graphics-state operators build IxtadorPath
 * objects offset by the last cm translation, and BT hands the shared reader to HandleTextOperators
 * until ET. Text is either outlined at once by GetShapesFromPDFText or, while an unavailable font
 * is selected, stored as a placeholder plus a TextProperties snapshot that GetTextGroup later
 * turns into shapes by its position. ProcessFonts passes the reader from SetFontResources to
 * PdfFontLoader, so that call comes before parsing any stream that selects fonts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace App.Fonts
{
    /// <summary>
    /// Holds all parsing state for one resource dictionary: graphics and text state, the per-line
    /// operator stack, the font cache and the shape list of the current marked-content group. The
    /// instance keeps its deferred-text snapshots after parsing, so GetTextGroup can rebuild those
    /// runs later.
    /// </summary>
    internal sealed class ContentStreamParser
    {
        /// <summary>
        /// Reader over the decoded stream, created by ParseContentStream after seeking.
        /// GetOperatorWithOperands reads from it both in the main loop and inside
        /// HandleTextOperators, so a text object consumes lines from the same position the main
        /// loop left off.
        /// </summary>
        private StreamReader m_OperatorReader;
        /// <summary>
        /// Current text state. Its fields hold these values: Leading holds the Tf size, possibly
        /// converted by MeasureDescent. WordSpacing holds the vertical line step from TL or TD.
        /// CharSpace holds Tc and CharSpacing holds Tw.
        /// </summary>
        private TextState2 m_TextState;
        /// <summary>
        /// Shapes of the current marked-content group, appended in stream order: emitted paths,
        /// outlined text or hatches, and deferred-text placeholders. EMC hands this list to a new
        /// layer and replaces it with an empty one.
        /// </summary>
        private IList<IxtadorShape> m_ShapeList;
        /// <summary>
        /// Saved graphics states. The constructor pushes the initial state, q pushes the current
        /// one and Q pops.
        /// </summary>
        private Stack<PageSettings> m_GraphicsStateStack;
        /// <summary>
        /// Graphics state in effect. After q it is a clone, so changes made before the matching Q
        /// do not touch the saved object.
        /// </summary>
        private PageSettings m_GraphicsState;
        /// <summary>
        /// Operators parsed from the current line. GetOperatorWithOperands scans tokens from the
        /// end and pushes as it goes, so the first operator of the line sits on top and popping
        /// yields stream order.
        /// </summary>
        private Stack<PdfOperator> m_OperatorStack;
        /// <summary>
        /// Resource dictionary used for the Properties lookup of BDC. It is also passed to
        /// PdfFontLoader when a font name is first selected.
        /// </summary>
        private PdfDictionary m_Resources;
        /// <summary>
        /// Outline source for standard fonts. Tf and GetTextGroup select a face on it before
        /// GetShapesFromPDFText asks it for glyph shapes.
        /// </summary>
        private TextOutlineLoader m_FontProcessingUtil;
        /// <summary>
        /// Font data reader handed to PdfFontLoader for names not yet cached; set through
        /// SetFontResources.
        /// </summary>
        private ITextSink m_PdfStreamFileReader;
        /// <summary>
        /// Font data of the font last selected by Tf or restored by GetTextGroup. It supplies
        /// encodings, widths, the character range and the embedded buffer to GetShapesFromPDFText.
        /// </summary>
        private FontProperties m_CurrentFont;
        /// <summary>
        /// Cache of fonts loaded so far, searched by CurrentFontName, so a font name already
        /// present is not loaded through PdfFontLoader again.
        /// </summary>
        private List<FontProperties> m_FontInfo;
        /// <summary>
        /// STANDARD when glyphs come from a face found by name, FONTRFILE2 when the font carries an
        /// embedded buffer. ProcessFonts sets it, and it decides which outline source
        /// GetShapesFromPDFText uses.
        /// </summary>
        private PdfFontFileType m_FontType;
        /// <summary>
        /// Raw size operand of the last Tf. Glyph advances and per-item adjustments are scaled by
        /// this value, while the text state's Leading may hold the MeasureDescent result instead.
        /// </summary>
        private double m_FontOriginalSize;
        /// <summary>
        /// True when the text position was set anew since the last font selection.
        /// </summary>
        private bool m_IsStartTextObject;
        /// <summary>
        /// FOnts not available in the machine.
        /// </summary>
        private int m_FontNotAvailable;
        /// <summary>
        /// Face, style and availability of the font last selected, as resolved by ProcessFonts; Tf
        /// reads FontAvailable from it to decide whether text is deferred.
        /// </summary>
        private FontPropertyType m_CurrentIxtadorFont;
        /// <summary>
        /// Caller-owned list of face names that were found; ProcessFonts appends a name only if it
        /// is not already present.
        /// </summary>
        private IList<string> m_AvailableFonts;
        /// <summary>
        /// Caller-owned list of name prefixes for fonts that were not found, appended without
        /// duplicates.
        /// </summary>
        private IList<string> m_NotAvailableFonts;
        /// <summary>
        /// Caller-owned list that receives one UnprocessedText per deferred text run from
        /// GetTextFromPDFText.
        /// </summary>
        private IList<UnprocessedText> m_UnprocessedTexts;
        /// <summary>
        /// Text-state snapshots for deferred runs, kept in the order GetTextFromPDFText was called.
        /// GetTextGroup reads them back by that position.
        /// </summary>
        private List<TextProperties> m_TextExtractionProperties;
        /// <summary>
        /// X translation of the last cm, added to every path coordinate. Only this offset reaches
        /// paths; the scale and rotation terms of cm are not applied to them.
        /// </summary>
        private float m_TransX;
        private float m_TransY;
        /// <summary>
        /// Saved translations, pushed with q and popped with Q alongside the graphics states.
        /// </summary>
        private Stack<PointF> m_TransStack = new Stack<PointF>();
        /// <summary>
        /// Resolves indirect references found in the Properties resource when BDC names a group.
        /// </summary>
        private IObjectResolver m_FileConversionProcess;
        /// <summary>
        /// Passed on to GetDefaultHatchForTextShapes when text is outlined as it is shown.
        /// </summary>
        private bool m_FixOverlappingShape;
        /// <summary>
        /// Keeps the caller's font lists and deferred-text list by reference and appends to them
        /// rather than copying. The operator reader is created later by ParseContentStream, not
        /// here.
        /// </summary>
        public ContentStreamParser(IObjectResolver fileConversionProcess, PdfDictionary resource, IList<UnprocessedText> unprocessedText, IList<string> availableFont, IList<string> notAvailableFont, bool fixOverLappingShape)
        {
            m_FileConversionProcess = fileConversionProcess;
            m_Resources = resource;
            m_FixOverlappingShape = fixOverLappingShape;
            m_ShapeList = new List<IxtadorShape>();
            m_TextState = new TextState2();
            m_GraphicsState = new PageSettings();
            m_GraphicsStateStack = new Stack<PageSettings>();
            // The initial state is both current and on the stack. So an unmatched Q restores this
            // same object and resets the translation to zero, and any further unmatched Q does
            // nothing.
            m_GraphicsStateStack.Push(m_GraphicsState);
            m_OperatorStack = new Stack<PdfOperator>();
            m_CurrentFont = new FontProperties();
            m_FontInfo = new List<FontProperties>();
            // Until a Tf is processed, text is treated as a standard font with size 1.
            m_FontType = PdfFontFileType.STANDARD;
            m_FontOriginalSize = 1;
            m_IsStartTextObject = false;
            m_AvailableFonts = availableFont;
            m_NotAvailableFonts = notAvailableFont;
            m_UnprocessedTexts = unprocessedText;
            m_TextExtractionProperties = new List<TextProperties>();
            m_CurrentIxtadorFont = new FontPropertyType();
            m_FontProcessingUtil = new TextOutlineLoader();
        }

        /// <summary>
        /// Shape list
        /// </summary>
        public IList<IxtadorShape> Shapes => m_ShapeList;

        /// <summary>
        /// Sets the reader used to load the fonts.
        /// </summary>
        /// <param name="pdfStreamFileReader"> Reader of the font resources </param>
        public void SetFontResources(ITextSink pdfStreamFileReader)
        {
            // ProcessFonts passes this reader to PdfFontLoader whenever a font name is not yet
            // cached.
            m_PdfStreamFileReader = pdfStreamFileReader;
        }

        /// <summary>
        /// Reads from the pdf file.
        /// </summary>
        /// <param name="layers"> Contains the layers </param>
        /// <param name="pdfDecodeStream"> Contains the data already decoded </param>
        /// <param name="offset"> Offset </param>
        public void ParseContentStream(IList<IxtadorLayer> layers, Stream pdfDecodeStream, int offset)
        {
            // Set by W or W*. The next n flags the pending path hidden so it is dropped instead of
            // stored, and then clears this flag.
            bool needsPathToBeClipped = false;

            // Current point, already offset by the cm translation. m, l and the curve operators
            // update it; l and the curves start from it.
            float startPointx = 0f, starPointy = 0f;
            // Path being built from subpaths. AddCurveToPath stores a clone of it in the shape
            // list and then replaces it with a fresh path.
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            // Straight segments since the last flush. They go into the path as one polyline
            // subpath when a move, curve, rectangle, closing or painting operator arrives.
            IxtadorPolyline currentPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // Tokens left at the end of a line after its last operator. They are prepended to the
            // next line, so operands split across lines still reach their operator.
            Stack<string> operands = new Stack<string>();
            // Label of the group named by the last resolved BDC, used as the layer name at EMC. It
            // is not reset, so an EMC whose BDC yields no label reuses the previous name; before
            // any label it is empty.
            string taggedText = string.Empty;
            // With no stream, the method returns before reading, and layers is left untouched.
            if (pdfDecodeStream == null)
            {
                return;
            }

            // Parsing starts at the given offset from the beginning of the stream.
            pdfDecodeStream.Seek(offset, SeekOrigin.Begin);
            m_OperatorReader = new StreamReader(pdfDecodeStream, Encoding.Default);
            try
            {
                // Each call consumes at least one line and fills m_OperatorStack; parsing ends
                // when the reader runs out of input.
                while (GetOperatorWithOperands(operands))
                {
                    // Drains the operators of one line in stream order. A BT case inside may
                    // consume further lines and leave the operators that follow ET on the stack
                    // for this loop.
                    while (m_OperatorStack.Count > 0)
                    {
                        PdfOperator fileOperator = m_OperatorStack.Pop();
                        switch (fileOperator.Operator)
                        {
                            case OperatorType.w:
                                m_GraphicsState.LineWidth = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                break;
                            case OperatorType.m:
                                // m ends the previous path: the new start point is stored, the
                                // open polyline is flushed and the path built so far is stored
                                // without closing. Example: after 1 0 0 1 50 100 cm, the operator
                                // 10 20 m sets the current point to (60, 120).
                                startPointx = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture) + m_TransX;
                                starPointy = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture) + m_TransY;
                                AddCurveToPath(ref currentPolyline, false, ref path);
                                break;

                            case OperatorType.l:
                                float x = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                float y = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture);

                                // The first l after a flush seeds the polyline with the current
                                // point, so m followed by l yields a two-vertex segment.
                                if (currentPolyline.Vertices.Count == 0)
                                {
                                    currentPolyline.Vertices.Add(new IxtadorPoint(startPointx, starPointy));
                                }

                                // Only the new endpoint is offset here; the current point added
                                // above already carries the offset.
                                x = x + m_TransX;
                                y = y + m_TransY;

                                currentPolyline.Vertices.Add(new IxtadorPoint(x, y));
                                startPointx = x;
                                starPointy = y;
                                break;

                            // h flushes the polyline, marks the path closed when its start and end
                            // differ, and stores it.
                            case OperatorType.h:
                                AddCurveToPath(ref currentPolyline, true, ref path);
                                break;
                            case OperatorType.y:
                            case OperatorType.v:
                            case OperatorType.c:
                                // The curve is built first because it starts at the current point
                                // and moves it to its own last point. Pending straight segments
                                // then enter the path ahead of it, so subpath order follows the
                                // stream.
                                IxtadorBezierPath bezierPath = ConvertOperandsToBezier(fileOperator, ref startPointx, ref starPointy);
                                AddCurveToPath(ref currentPolyline, path);
                                path.SubpathList.Add(new BezierSubpath(bezierPath));
                                // The curve's first point becomes the path's start point only when
                                // the curve is the path's first subpath.
                                if (path.SubpathList.Count == 1)
                                {
                                    path.StartPointOfPath = bezierPath.ControlPoints[0].Clone();
                                }
                                break;
                            case OperatorType.re:
                                // The rectangle joins the current path but is not stored yet; a
                                // later painting operator or n does that. Its first corner
                                // replaces the path's start point even when earlier subpaths
                                // exist, and the closing check then compares against that corner.
                                IxtadorPolyline rectangle = ConvertOperandsToRectangle(fileOperator);
                                AddCurveToPath(ref currentPolyline, path);
                                if (rectangle != null)
                                {
                                    // A zero line width flags the rectangle polyline itself as
                                    // hidden.
                                    if (m_GraphicsState.LineWidth == 0)
                                    {
                                        rectangle.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
                                    }
                                    path.SubpathList.Add(new PolylineSubpath(rectangle));
                                    path.StartPointOfPath = rectangle.Vertices[0].Clone();
                                    AddCurveToPath(path);
                                }

                                break;
                            // s, b and b* run the closing check before storing the path.
                            case OperatorType.s:
                            case OperatorType.b:
                            case OperatorType.bAstric:
                                AddCurveToPath(ref currentPolyline, true, ref path);
                                break;

                            // S, B, B* and f store the path as it stands, without the closing
                            // check.
                            case OperatorType.S:
                            case OperatorType.B:
                            case OperatorType.BAstric:
                                AddCurveToPath(ref currentPolyline, false, ref path);
                                break;
                            case OperatorType.f:
                                AddCurveToPath(ref currentPolyline, false, ref path);
                                break;
                            // Clipping is only recorded here; the following n deals with the path.
                            case OperatorType.W:
                            case OperatorType.WAstric:
                                needsPathToBeClipped = true;
                                break;
                            // n flushes the polyline and stores the path, unless a clip was
                            // requested. In that case the path is flagged hidden first, and
                            // AddCurveToPath then leaves it out of the shape list.
                            case OperatorType.n:
                                if (path != null)
                                {
                                    if (needsPathToBeClipped)
                                    {
                                        path.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
                                    }
                                }
                                AddCurveToPath(ref currentPolyline, false, ref path);

                                needsPathToBeClipped = false;
                                break;
                            // BT gives both text matrices new AffineMatrix instances and marks a
                            // fresh text position. HandleTextOperators then reads lines itself
                            // until ET; operands holds the tokens that followed BT on its line.
                            case OperatorType.BT:
                                m_TextState.TxStartPosition = new AffineMatrix();
                                m_TextState.TextMatrix = new AffineMatrix();
                                m_IsStartTextObject = true;
                                HandleTextOperators(operands);
                                break;
                            // q saves the current state object and translation, then carries on
                            // with a clone, so edits stay local to the q/Q pair.
                            case OperatorType.q:
                                m_GraphicsStateStack.Push(m_GraphicsState);
                                m_TransStack.Push(new PointF(m_TransX, m_TransY));
                                m_GraphicsState = m_GraphicsState.Clone();
                                break;
                            // Q restores the saved state and the translation current at the
                            // matching q. With no saved translation left, the offset falls back to
                            // zero.
                            case OperatorType.Q:
                                if (m_GraphicsStateStack.Count > 0)
                                {
                                    m_GraphicsState = m_GraphicsStateStack.Pop();
                                    PointF savedTrans = m_TransStack.Count > 0 ? m_TransStack.Pop() : PointF.Empty;
                                    m_TransX = savedTrans.X;
                                    m_TransY = savedTrans.Y;
                                }
                                break;
                            case OperatorType.J:
                                m_GraphicsState.LineCap = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                break;

                            case OperatorType.j:
                                m_GraphicsState.LineJoin = Convert.ToInt32(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                break;

                            case OperatorType.M:
                                m_GraphicsState.MitreLimit = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                break;

                            // d stores its two operand tokens as they are, without parsing them
                            // into numbers.
                            case OperatorType.d:
                                m_GraphicsState.Dash = fileOperator.OperandList[0];
                                m_GraphicsState.QHase = fileOperator.OperandList[1];
                                break;

                            case OperatorType.ri:
                                m_GraphicsState.RenderingIntent = fileOperator.OperandList[0];
                                break;

                            case OperatorType.i:
                                m_GraphicsState.FlatNess = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                break;

                            case OperatorType.gs:
                                m_GraphicsState.GSs = fileOperator.OperandList[0];
                                break;
                            // The first cm creates the matrix from all six values. Later, a cm
                            // with a non-zero translation only moves the existing matrix by tx and
                            // ty and ignores its other terms, while a cm without translation
                            // replaces the matrix.
                            case OperatorType.cm:
                                double a = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                                double b = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture);
                                double c = Convert.ToDouble(fileOperator.OperandList[2], CultureInfo.InvariantCulture);
                                double d = Convert.ToDouble(fileOperator.OperandList[3], CultureInfo.InvariantCulture);
                                double tx = Convert.ToDouble(fileOperator.OperandList[4], CultureInfo.InvariantCulture);
                                double ty = Convert.ToDouble(fileOperator.OperandList[5], CultureInfo.InvariantCulture);
                                if (m_GraphicsState.Cm == null)
                                {
                                    m_GraphicsState.Cm = new AffineMatrix(a, b, c, d, tx, ty);
                                }
                                else if (tx != 0 || ty != 0)
                                {
                                    m_GraphicsState.Cm.Translate(tx, ty);
                                }
                                else
                                {
                                    m_GraphicsState.Cm = new AffineMatrix(a, b, c, d, tx, ty);
                                }
                                // The path offset is replaced by this cm's translation rather than
                                // added to the previous one. Example: 1 0 0 1 5 5 cm followed by 1
                                // 0 0 1 3 0 cm leaves the offset at (3, 0).
                                m_TransX = (float)tx;
                                m_TransY = (float)ty;
                                break;
                            // BDC's operand list holds every token of its line in reverse order,
                            // so the last entry is the line's first token. When that token is BMC,
                            // the name is the second token without its first character; otherwise
                            // the first token is used as it stands. Example: tokens BMC, /L1, BDC
                            // give L1.
                            case OperatorType.BDC:
                                if (fileOperator.OperandList.Count > 1)
                                {
                                    string Group = fileOperator.OperandList[fileOperator.OperandList.Count - 1];
                                    if (Group == "BMC")
                                    {
                                        Group = fileOperator.OperandList[fileOperator.OperandList.Count - 2];
                                        Group = Group.Remove(0, 1);
                                    }

                                    // The name is looked up in the Properties dictionary of the
                                    // resources. When the entry is an indirect reference, the
                                    // resolved dictionary's Label string becomes the name for the
                                    // coming EMC; other entry types leave taggedText unchanged.
                                    object properties = m_Resources.ObjectList["Properties"];
                                    if (properties != null)
                                    {
                                        PdfObject List1 = ((PdfDictionaryEntry)properties).pdfObj;
                                        if (List1.TypeOfPdfObject == PdfObjectType.Dictionary)
                                        {
                                            PdfDictionary dict1 = (PdfDictionary)List1;
                                            properties = dict1.ObjectList[Group];
                                            if (properties != null)
                                            {
                                                List1 = ((PdfDictionaryEntry)properties).pdfObj;
                                                if (List1.TypeOfPdfObject == PdfObjectType.IndirectReference)
                                                {
                                                    PdfIndirectReference indirect = (PdfIndirectReference)List1;
                                                    PdfDictionary DSEGN = m_FileConversionProcess.GetObjectReferernce(indirect);

                                                    properties = DSEGN.ObjectList["Label"];
                                                    if (properties != null)
                                                    {
                                                        List1 = ((PdfDictionaryEntry)properties).pdfObj;
                                                        if (List1.TypeOfPdfObject == PdfObjectType.String)
                                                        {
                                                            taggedText = List1.ToString();
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // EMC turns everything collected since the previous EMC into a layer
                            // named by the last label and starts a new list. Shapes then returns
                            // that new list.
                            case OperatorType.EMC:
                                AddGroup(taggedText, m_ShapeList, layers);
                                m_ShapeList = new List<IxtadorShape>();
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Shapes left after the last EMC, or all shapes when the stream has no marked
                // content, go into a final layer. A path or polyline still open at the end was
                // never stored and is not included.
                if (m_ShapeList != null)
                {
                    if (m_ShapeList.Count > 0)
                    {
                        AddGroup("Define Shapes", m_ShapeList, layers);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds a group containing shapes.
        /// </summary>
        /// <param name="name"> Name of the group. </param>
        /// <param name="shapeList"> Shape list </param>
        /// <param name="layers"> List which contains the layers </param>
        private void AddGroup(string name, IList<IxtadorShape> shapeList, IList<IxtadorLayer> layers)
        {
            // Adds a new layer on every call, even for an empty shape list, after the existing
            // layers.
            IxtadorLayer layerTextToAdd = new IxtadorLayer();
            layerTextToAdd.LayerName = name;
            layerTextToAdd.AddShapes(shapeList);
            layers.Add(layerTextToAdd);
        }

        /// <summary>
        /// Updates the line matrix
        /// </summary>
        private void UpdateLineMatrix()
        {
            // Moves the line start down by the magnitude of WordSpacing, whatever its sign: 14 and
            // -14 both translate by -14 in y. The text matrix is then reset to a copy of the new
            // line start.
            if (m_TextState.WordSpacing > 0)
            {
                m_TextState.TxStartPosition.Translate(0, (-m_TextState.WordSpacing));
            }
            else
            {
                m_TextState.TxStartPosition.Translate(0, m_TextState.WordSpacing);
            }
            m_TextState.TextMatrix = m_TextState.TxStartPosition.Clone();
            // Marks a fresh position, so the next Tf resets the unavailable-font count and the
            // next deferred run records this state.
            m_IsStartTextObject = true;
        }

        /// <summary>
        /// Handles text which is embedded into strings.
        /// </summary>
        /// <param name="text"> Text to handled </param>
        private void HandleEmbeddedString(string text)
        {
            // A non-empty operand that does not begin with '(', '[' or '<' gets a '(' prefix
            // before it reaches the encoding reader. Empty text is passed on unchanged.
            if (text.Length > 0)
            {
                if (!(text[0] == '(' || text[0] == '[' || text[0] == '<'))
                {
                    text = "(" + text;
                }
            }

            // While no unavailable font has been selected since the last positioning, text is
            // outlined at once and added to the shape list. Otherwise it is deferred as a
            // placeholder with a state snapshot for GetTextGroup.
            if (m_FontNotAvailable == 0)
            {
                GetShapesFromPDFText(text, true);
            }
            else
            {
                GetTextFromPDFText(text);
            }
        }

        /// <summary>
        /// Generates a stack of operators.
        /// </summary>
        /// <param name="operands"> Operands of the operator </param>
        private bool GetOperatorWithOperands(Stack<string> operands)
        {
            // Works on one logical line in stages: join continued lines, space out string
            // literals, prepend carried operands, split off arrays, split off leading literals,
            // split the rest on spaces, then scan tokens from the end to build operators. Returns
            // false only when input runs out before a non-blank line is complete.
            string[] texts;
            string strLine;
            char[] spaceDelimiter = new char[1];
            spaceDelimiter[0] = ' ';

            strLine = m_OperatorReader.ReadLine();
            if (strLine == null)
            {
                return false;
            }
            // Blank lines are skipped; reaching the end of input here ends parsing.
            while (strLine.Trim() == string.Empty)
            {
                strLine = m_OperatorReader.ReadLine();
                if (strLine == null)
                {
                    return false;
                }
            }
            // A trailing backslash is removed and the next line appended. If no next line exists,
            // the pending text is dropped and false is returned.
            while (strLine[strLine.Length - 1] == '\\')
            {
                strLine = strLine.Remove(strLine.Length - 1, 1);
                string secondLine = m_OperatorReader.ReadLine();
                if (secondLine != null)
                {
                    strLine = strLine + secondLine;
                }
                else
                {
                    return false;
                }
            }

            // Puts spaces around string literals glued to neighbouring tokens. The search starts
            // at index 1, so a '(' opening the line is left alone. No space goes before a '('
            // after a space, '[' or backslash, nor after an escaped ')' or one already followed by
            // a space. Example: Tm(Hi)Tj becomes Tm (Hi) Tj.
            int FOO = 0;
            while (true)
            {
                FOO = strLine.IndexOf('(', FOO + 1);
                if (FOO == 0 || FOO == -1)
                {
                    break;
                }
                else
                {
                    if (strLine[FOO - 1] != ' ' && strLine[FOO - 1] != '[' && strLine[FOO - 1] != '\\')
                    {
                        strLine = strLine.Insert(FOO, " ");
                    }
                    FOO = strLine.IndexOf(')', FOO);
                    if (FOO == -1)
                    {
                        break;
                    }
                    if (FOO < strLine.Length - 1)
                    {
                        if (strLine[FOO + 1] != ' ')
                        {
                            if (strLine[FOO - 1] != '\\')
                            {
                                strLine = strLine.Insert(FOO + 1, " ");
                            }
                        }
                    }
                }
            }
            string[] stackTags = operands.ToArray();
            for (int j = stackTags.Length - 1; j >= 0; j--)
            {
                strLine = stackTags[j] + " " + strLine;
            }

            operands.Clear();
            // First pass: splits the line into segments, so that each top-level [ ] array counted
            // outside string literals becomes one segment and the text between arrays forms the
            // others. Example: [3 4] 0 d gives the segments [3 4] and  0 d.
            char[] charArray = strLine.ToCharArray();
            List<string> valueList = new List<string>();
            string stringValue = string.Empty;
            int countSquareBracket = 0;
            int countRoundBrace = 0;

            for (int i = 0; i < charArray.Length; i++)
            {
                // A '(' or ')' directly after a backslash is not counted toward string depth. The
                // exception is when the character before that backslash is another backslash, or
                // the backslash opens the line.
                if (charArray[i] == '(' && (i == 0 || charArray[i - 1] != '\\'))
                {
                    countRoundBrace++;
                }
                else if (charArray[i] == '(')
                {
                    if (i < 2 || (i > 1 && charArray[i - 2] == '\\'))
                    {
                        countRoundBrace++;
                    }
                }
                if (charArray[i] == ')' && (i == 0 || charArray[i - 1] != '\\'))
                {
                    countRoundBrace--;
                }
                else if (charArray[i] == ')')
                {
                    if (i < 2 || (i > 1 && charArray[i - 2] == '\\'))
                    {
                        countRoundBrace--;
                    }
                }

                // Inside an array every character is kept, and the array ends at the ']' that
                // brings the depth to zero outside any string.
                if (countSquareBracket > 0)
                {
                    if (charArray[i] == ']')
                    {
                        if (countRoundBrace == 0)
                        {
                            countSquareBracket--;
                        }

                        if (countSquareBracket == 0)
                        {
                            stringValue = stringValue + charArray[i];
                            valueList.Add(stringValue);
                            stringValue = string.Empty;
                        }
                        else
                        {
                            stringValue = stringValue + charArray[i];
                        }
                    }
                    else
                    {
                        stringValue = stringValue + charArray[i];
                    }
                }
                else
                {
                    // A '[' outside any string opens a new segment; text gathered so far is closed
                    // off as its own segment first.
                    if (charArray[i] == '[')
                    {
                        if (countRoundBrace == 0)
                        {
                            countSquareBracket++;
                        }

                        if (!string.IsNullOrEmpty(stringValue))
                        {
                            if (countRoundBrace == 0)
                            {
                                valueList.Add(stringValue);
                                stringValue = charArray[i].ToString();
                            }
                            else
                            {
                                stringValue = stringValue + charArray[i];
                            }
                        }
                        else
                        {
                            stringValue = charArray[i].ToString();
                        }
                    }
                    else
                    {
                        stringValue = stringValue + charArray[i];
                    }
                }
            }

            // Whatever follows the last array becomes the final segment.
            if (stringValue != string.Empty)
            {
                valueList.Add(stringValue);
            }

            // Second pass, with countSquareBracket reused as parenthesis depth. When a segment's
            // first non-space character is '(', the literal up to its matching ')' replaces the
            // segment and the rest is inserted after it. A segment starting with anything else, an
            // array included, is left whole.
            countSquareBracket = 0;
            stringValue = string.Empty;
            int count = 0;
            while (count < valueList.Count)
            {
                string myString = valueList[count];
                charArray = myString.ToCharArray();

                for (int i = 0; i < charArray.Length; i++)
                {
                    char ch = charArray[i];

                    if (countSquareBracket == 0)
                    {
                        if (ch != ' ')
                        {
                            if (ch == '(')
                            {
                                stringValue = stringValue + "(";
                                countSquareBracket++;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else if (ch == ')')
                    {
                        if (i < 1 || (i > 0 && charArray[i - 1] != '\\'))
                        {
                            countSquareBracket--;
                        }

                        if (countSquareBracket == 0)
                        {
                            stringValue = stringValue + ")";
                            valueList.RemoveAt(count);
                            valueList.Insert(count, stringValue);
                            stringValue = myString.Substring(i + 1, myString.Length - i - 1);
                            valueList.Insert(count + 1, stringValue);
                            count++;
                            break;
                        }

                        stringValue = stringValue + ch;
                    }
                    else
                    {
                        if (ch == '(')
                        {
                            if (i < 1 || (i > 0 && charArray[i - 1] != '\\'))
                            {
                                countSquareBracket++;
                            }
                        }

                        stringValue = stringValue + ch;
                    }
                }

                count++;
            }

            // Third pass: a segment that does not start with a parenthesis is replaced by its
            // space-separated tokens, with empty pieces dropped.
            int index = 0;
            while (index < valueList.Count)
            {
                stringValue = valueList[index];
                // Splits TJ or Tj glued to the following character, looking only at the first 'T'
                // in the segment. Example: TJ/F1 becomes TJ /F1.
                int tagPosition = stringValue.IndexOf('T');
                if (tagPosition > -1 && (tagPosition + 2) < stringValue.Length)
                {
                    if ((stringValue[tagPosition + 1] == 'J' || stringValue[tagPosition + 1] == 'j') && stringValue[tagPosition + 2] != ' ')
                    {
                        stringValue = stringValue.Insert(tagPosition + 2, " ");
                    }
                }
                if (stringValue.Contains(")~(inch)--(Spaces) ("))
                {
                    stringValue = stringValue.Replace(")~(inch)--(Spaces) (", "describe");
                }
                if (stringValue.Contains("(For)-(-*- (A)~(Main) ~(Line)):("))
                {
                    stringValue = stringValue.Replace("(For)-(-*- (A)~(Main) ~(Line)):(", "LINE");
                }

                string str4 = stringValue.Length > 0 ? stringValue.Substring(0, 1) : string.Empty;

                string garbledText = string.Empty;
                bool isInString = false;
                // A piece that opens a literal without an unescaped closing ')' is joined by
                // single spaces to the following pieces until one ends with an unescaped ')'.
                // Example: /F1 12 Tf (a b) Tj yields /F1, 12, Tf, (a b) and Tj. Pieces of a
                // literal that never closes are not inserted.
                if (str4 != ")" && str4 != "(")
                {
                    valueList.RemoveAt(index);

                    texts = stringValue.Split(spaceDelimiter);
                    int inserted = 0;
                    for (int y = 0; y < texts.Length; y++)
                    {
                        if (texts[y] != string.Empty)
                        {
                            if (isInString)
                            {
                                garbledText = garbledText + spaceDelimiter[0] + texts[y];

                                string s = texts[y];
                                if (s[s.Length - 1] == ')' && (s.Length < 2 || s[s.Length - 2] != '\\'))
                                {
                                    isInString = false;
                                    texts[y] = garbledText;
                                    garbledText = string.Empty;
                                }
                            }
                            else
                            {
                                if (texts[y][0] == '(' && texts[y][texts[y].Length - 1] != ')')
                                {
                                    garbledText = garbledText + texts[y];
                                    isInString = true;
                                }

                                if (texts[y].Length > 1)
                                {
                                    if (texts[y][0] == '(' && texts[y][texts[y].Length - 1] == ')' && texts[y][texts[y].Length - 2] == '\\')
                                    {
                                        garbledText = garbledText + texts[y];
                                        isInString = true;
                                    }
                                }
                            }

                            if (!isInString)
                            {
                                valueList.Insert(index + inserted, texts[y]);
                                inserted++;
                            }
                        }
                    }

                    index = index + inserted;
                }

                index++;
            }

            // Stack size before this line's operators are added. While it is unchanged, the
            // backward scan has not met an operator yet, so the tokens seen are trailing operands
            // to carry over.
            int countForCheck = m_OperatorStack.Count;

            // Final pass, from the last token backwards. An operator takes its operands from the
            // tokens just before it, and the index jumps over them. Example: 10 20 m 30 40 l
            // pushes l with 30, 40, then m with 10, 20, so m pops first. An operator with too few
            // tokens before it is dropped and ends the scan.
            for (int operatorCount = valueList.Count - 1; operatorCount >= 0; operatorCount--)
            {
                string pdfOperator = valueList[operatorCount];

                PdfOperator newFileOperator = null;

                switch (pdfOperator)
                {
                    case "w":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.w);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount--;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;
                    case "m":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.m);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "l":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.l);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    // Operators without operands are pushed as they are.
                    case "h":
                        newFileOperator = new PdfOperator(OperatorType.h);
                        break;

                    case "y":
                        if (operatorCount >= 4)
                        {
                            newFileOperator = new PdfOperator(OperatorType.y);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 4;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "v":
                        if (operatorCount >= 4)
                        {
                            newFileOperator = new PdfOperator(OperatorType.v);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 4;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "c":
                        if (operatorCount >= 6)
                        {
                            newFileOperator = new PdfOperator(OperatorType.c);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 6]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 5]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 6;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "re":
                        if (operatorCount >= 4)
                        {
                            newFileOperator = new PdfOperator(OperatorType.re);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 4;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "f":
                        newFileOperator = new PdfOperator(OperatorType.f);
                        break;

                    case "s":
                        newFileOperator = new PdfOperator(OperatorType.s);
                        break;

                    case "b":
                        newFileOperator = new PdfOperator(OperatorType.b);
                        break;

                    case "b*":
                        newFileOperator = new PdfOperator(OperatorType.bAstric);
                        break;

                    case "F":
                        newFileOperator = new PdfOperator(OperatorType.F);
                        break;

                    case "S":
                        newFileOperator = new PdfOperator(OperatorType.S);
                        break;

                    case "B":
                        newFileOperator = new PdfOperator(OperatorType.B);
                        break;

                    case "B*":
                        newFileOperator = new PdfOperator(OperatorType.BAstric);
                        break;

                    case "W":
                        newFileOperator = new PdfOperator(OperatorType.W);
                        break;

                    case "W*":
                        newFileOperator = new PdfOperator(OperatorType.WAstric);
                        break;

                    case "n":
                        newFileOperator = new PdfOperator(OperatorType.n);
                        break;

                    case "BT":
                    case "bt":
                        // BT moves every token after it on this line into operands, earliest on
                        // top, and clears the operators already pushed from that part of the line.
                        // HandleTextOperators re-reads those tokens in text mode by prepending
                        // them to the next line. Operators before BT are still pushed afterwards
                        // and pop before it.
                        int length1 = valueList.Count - 1;
                        operands.Clear();
                        for (int j = length1; j > operatorCount; j--)
                        {
                            operands.Push(valueList[j]);
                        }
                        m_OperatorStack.Clear();
                        newFileOperator = new PdfOperator(OperatorType.BT);
                        break;

                    case "ET":
                        newFileOperator = new PdfOperator(OperatorType.ET);
                        break;

                    case "q":
                        newFileOperator = new PdfOperator(OperatorType.q);
                        break;

                    case "Q":
                        newFileOperator = new PdfOperator(OperatorType.Q);
                        break;

                    case "J":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.J);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "j":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.j);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "M":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.M);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "d":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.d);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "ri":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.ri);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "i":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.i);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "gs":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.gs);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "cm":
                        if (operatorCount >= 6)
                        {
                            newFileOperator = new PdfOperator(OperatorType.cm);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 6]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 5]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 6;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tm":
                        if (operatorCount >= 6)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tm);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 6]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 5]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 4]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 6;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tr":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tr);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tc":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tc);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tw":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tw);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Ts":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Ts);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tl":
                    // Both spellings become the same Tl operator.
                    case "TL":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tl);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tf":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tf);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tz":
                    case "TZ":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tz);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    // TJ takes only the single token just before it as its operand.
                    case "TJ":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.TJ);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Tj":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Tj);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 1;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "Td":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.Td);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "TD":
                        if (operatorCount >= 2)
                        {
                            newFileOperator = new PdfOperator(OperatorType.TD);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                            operatorCount = operatorCount - 2;
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "T*":
                        newFileOperator = new PdfOperator(OperatorType.TAstrinc);
                        break;

                    case "'":
                        if (operatorCount >= 1)
                        {
                            newFileOperator = new PdfOperator(OperatorType.TSingleQuots);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    case "\"":
                        if (operatorCount >= 3)
                        {
                            newFileOperator = new PdfOperator(OperatorType.TDoubleQuots);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 3]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 2]);
                            newFileOperator.OperandList.Add(valueList[operatorCount - 1]);
                        }
                        else
                        {
                            operatorCount = operatorCount - operatorCount;
                        }

                        break;

                    // BDC takes every token of the line, last first, without moving the index;
                    // ParseContentStream picks the group name out of this list.
                    case "BDC":
                        newFileOperator = new PdfOperator(OperatorType.BDC);
                        for (int j = valueList.Count - 1; j >= 0; j--)
                        {
                            newFileOperator.OperandList.Add(valueList[j]);
                        }

                        break;

                    case "EMC":
                        newFileOperator = new PdfOperator(OperatorType.EMC);
                        break;

                    default:
                        // Tokens after the line's last operator are kept for the next line. Tokens
                        // met once an operator has been pushed are not carried over.
                        if (countForCheck == m_OperatorStack.Count)
                        {
                            operands.Push(valueList[operatorCount]);
                        }
                        break;
                }

                if (newFileOperator != null)
                {
                    m_OperatorStack.Push(newFileOperator);
                }
            }

            return true;
        }

        /// <summary>
        /// Converts panrameters into a bezier.
        /// </summary>
        /// <param name="fileOperator"> File operator </param>
        /// <param name="x"> Parameter </param>
        /// <param name="y"> Parameter </param>
        /// <returns> Returns a bezier path </returns>
        private IxtadorBezierPath ConvertOperandsToBezier(PdfOperator fileOperator, ref float x, ref float y)
        {
            // Builds a four-point cubic starting at the current point. c supplies the three
            // remaining points, v repeats the current point as the first control point, and y
            // repeats the end point as the second. Example with offset (5, 0) from (0, 0): 1 2 3 4
            // 5 6 c gives (0,0), (6,2), (8,4), (10,6).
            IxtadorBezierPath bezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            float xx = 0f, yy = 0f;
            IxtadorPoint point = new IxtadorPoint(x, y);
            bezier.ControlPoints.Add(point);

            switch (fileOperator.Operator)
            {
                case OperatorType.c:
                    xx = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);

                    xx = Convert.ToSingle(fileOperator.OperandList[2], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[3], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);

                    xx = Convert.ToSingle(fileOperator.OperandList[4], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[5], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);
                    break;

                case OperatorType.v:
                    point = new IxtadorPoint(x, y);
                    bezier.ControlPoints.Add(point);

                    xx = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);

                    xx = Convert.ToSingle(fileOperator.OperandList[2], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[3], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);
                    break;

                case OperatorType.y:
                    xx = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);

                    xx = Convert.ToSingle(fileOperator.OperandList[2], CultureInfo.InvariantCulture) + m_TransX;
                    yy = Convert.ToSingle(fileOperator.OperandList[3], CultureInfo.InvariantCulture) + m_TransY;
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);
                    point = new IxtadorPoint(xx, yy);
                    bezier.ControlPoints.Add(point);
                    break;
            }

            // The last point becomes the new current point through the ref parameters.
            x = xx;
            y = yy;
            return bezier;
        }

        /// <summary>
        /// Converts panrameters into a rectangle.
        /// </summary>
        /// <param name="fileOperator"> File operator </param>
        /// <returns> Returns a polyline </returns>
        private IxtadorPolyline ConvertOperandsToRectangle(PdfOperator fileOperator)
        {
            // Corners run from (x, y) along the width, up the height and back. With no offset, 10
            // 20 30 40 re gives (10,20), (40,20), (40,60), (10,60). Only the corner gets the cm
            // translation; width and height are used as given.
            IxtadorPolyline rectangle = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            float x = Convert.ToSingle(fileOperator.OperandList[0], CultureInfo.InvariantCulture) + m_TransX;
            float y = Convert.ToSingle(fileOperator.OperandList[1], CultureInfo.InvariantCulture) + m_TransY;
            float width = Convert.ToSingle(fileOperator.OperandList[2], CultureInfo.InvariantCulture);
            float height = Convert.ToSingle(fileOperator.OperandList[3], CultureInfo.InvariantCulture);

            rectangle.Vertices.Add(new IxtadorPoint(x, y));
            rectangle.Vertices.Add(new IxtadorPoint(x + width, y));
            rectangle.Vertices.Add(new IxtadorPoint(x + width, y + height));
            rectangle.Vertices.Add(new IxtadorPoint(x, y + height));
            rectangle.Closed = true;

            rectangle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

            return rectangle;
        }

        /// <summary>
        /// Add as subpath to a path. Polyline subpath.
        /// </summary>
        /// <param name="polyline"> Poly line subpath </param>
        /// <param name="path"> Path to which it has to be added </param>
        private static void AddCurveToPath(ref IxtadorPolyline polyline, IxtadorPath path)
        {
            // An empty polyline is left alone. Otherwise it becomes a subpath and sets the path's
            // start point when it is the first subpath, and the ref parameter receives a new empty
            // polyline so later segments start fresh.
            if (polyline.Vertices.Count > 0)
            {
                path.SubpathList.Add(new PolylineSubpath(polyline));
                if (path.SubpathList.Count == 1)
                {
                    path.StartPointOfPath = polyline.Vertices[0].Clone();
                }

                polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            }
        }

        /// <summary>
        /// Adds a polyline to path
        /// </summary>
        /// <param name="polyline"> polyline to add </param>
        /// <param name="close"> close it or not </param>
        /// <param name="path"> Path to add to </param>
        private void AddCurveToPath(ref IxtadorPolyline polyline, bool close, ref IxtadorPath path)
        {
            // Flushes the polyline and optionally runs the closing check. A path with subpaths is
            // then stored as a clone unless it is flagged hidden, and replaced by a new path
            // either way; a path without subpaths is kept as it is.
            AddCurveToPath(ref polyline, path);
            if (close)
            {
                AddCurveToPath(path);
            }

            if (path != null)
            {
                if (path.SubpathList.Count > 0)
                {
                    if (!path.ShapeFlag.HasFlag(IxtadorShapeFlags.Hidden))
                    {
                        if (!path.ShapeFlag.HasFlag(IxtadorShapeFlags.Hidden))
                        {
                            m_ShapeList.Add(path.Clone());
                        }
                    }

                    path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                }
            }
        }

        /// <summary>
        /// Closes the path when its last subpath does not end at its start point.
        /// </summary>
        /// <param name="path"> Path to check </param>
        private static void AddCurveToPath(IxtadorPath path)
        {
            // Only the last subpath's end point is compared. With no subpaths nothing changes, and
            // when the end already meets the start, Closed keeps its previous value.
            if (path.SubpathList.Count > 0)
            {
                Subpath subpath = path.SubpathList[path.SubpathList.Count - 1];
                IxtadorPoint startingPointOfPath = path.StartPointOfPath;
                IxtadorPoint endingPointOfPath = subpath.SubpathEndPoint;
                if (!startingPointOfPath.EqualXYZ(endingPointOfPath))
                {
                    path.Closed = true;
                }
            }
        }

        #region TEXTRELATION
        /// <summary>
        /// HAndles text related operators
        /// </summary>
        /// <param name="operands"> Operands to the operators </param>
        private void HandleTextOperators(Stack<string> operands)
        {
            // Reads further lines itself, sharing the reader and operator stack with
            // ParseContentStream, until ET is popped. The loop also stops when input has ended and
            // no operators remain.
            double a, b, c, d, tx, ty;
            bool isTextEnds = false;

            do
            {
                if (!GetOperatorWithOperands(operands) && m_OperatorStack.Count == 0)
                {
                    break;
                }

                // Operators that follow ET on the stack stay there for the loop in
                // ParseContentStream. Operators with no case here, path operators and q/Q
                // included, are popped and dropped inside a text object.
                while (m_OperatorStack.Count > 0 && !isTextEnds)
                {
                    PdfOperator fileOperator = m_OperatorStack.Pop();
                    switch (fileOperator.Operator)
                    {
                        // Tm sets the text matrix and the line start to the same six values as two
                        // separate matrix objects, so moving one later does not change the other.
                        case OperatorType.Tm:
                            a = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                            b = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture);
                            c = Convert.ToDouble(fileOperator.OperandList[2], CultureInfo.InvariantCulture);
                            d = Convert.ToDouble(fileOperator.OperandList[3], CultureInfo.InvariantCulture);
                            tx = Convert.ToDouble(fileOperator.OperandList[4], CultureInfo.InvariantCulture);
                            ty = Convert.ToDouble(fileOperator.OperandList[5], CultureInfo.InvariantCulture);
                            m_TextState.TextMatrix = new AffineMatrix(a, b, c, d, tx, ty);

                            a = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            b = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            c = Convert.ToDouble(fileOperator.OperandList[2], CultureInfo.InvariantCulture.NumberFormat);
                            d = Convert.ToDouble(fileOperator.OperandList[3], CultureInfo.InvariantCulture.NumberFormat);
                            tx = Convert.ToDouble(fileOperator.OperandList[4], CultureInfo.InvariantCulture.NumberFormat);
                            ty = Convert.ToDouble(fileOperator.OperandList[5], CultureInfo.InvariantCulture.NumberFormat);
                            m_TextState.TxStartPosition = new AffineMatrix(a, b, c, d, tx, ty);
                            m_IsStartTextObject = true;
                            break;

                        // Td moves the line start and resets the text matrix to a copy of it,
                        // which discards glyph advances made since the last positioning.
                        case OperatorType.Td:
                            tx = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            ty = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            m_TextState.TxStartPosition.Translate(tx, ty);
                            m_TextState.TextMatrix = m_TextState.TxStartPosition.Clone();
                            m_IsStartTextObject = true;
                            break;

                        // TD also stores ty as the line step that T*, ' and " use through
                        // UpdateLineMatrix.
                        case OperatorType.TD:
                            tx = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            ty = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            m_TextState.WordSpacing = ty;
                            m_TextState.TxStartPosition.Translate(tx, ty);
                            m_TextState.TextMatrix = m_TextState.TxStartPosition.Clone();
                            m_IsStartTextObject = true;
                            break;

                        case OperatorType.TAstrinc:
                            UpdateLineMatrix();
                            break;

                        case OperatorType.Tr:
                            m_TextState.Rendering = Convert.ToInt32(fileOperator.OperandList[0], CultureInfo.InvariantCulture);
                            break;

                        case OperatorType.Tc:
                            m_TextState.CharSpace = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;

                        case OperatorType.Tw:
                            m_TextState.CharSpacing = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;

                        case OperatorType.Ts:
                            m_TextState.Rise = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;

                        case OperatorType.Tl:
                        case OperatorType.TL:
                            m_TextState.WordSpacing = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            break;

                        // Tf loads or reuses the font and stores the raw size in both Leading and
                        // m_FontOriginalSize. It then decides whether text can be outlined now.
                        case OperatorType.Tf:
                            string subset = string.Empty;
                            m_TextState.FontName = fileOperator.OperandList[0];
                            m_CurrentIxtadorFont = ProcessFonts(m_TextState.FontName);
                            m_TextState.Leading = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            m_FontOriginalSize = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            // m_FontNotAvailable counts standard fonts selected without a match
                            // since the last positioning. Only the first Tf after BT, Tm, Td, TD,
                            // T*, ' or " resets it, and while it is non-zero HandleEmbeddedString
                            // defers text. Embedded fonts do not change it.
                            if (m_IsStartTextObject)
                            {
                                m_FontNotAvailable = 0;
                            }
                            if (m_FontType == PdfFontFileType.STANDARD)
                            {
                                if (!m_CurrentIxtadorFont.FontAvailable)
                                {
                                    m_FontNotAvailable++;
                                }

                                // For a usable standard font, the outline loader switches to its
                                // face and Leading is replaced by MeasureDescent of the face and
                                // size; m_FontOriginalSize keeps the raw size.
                                if (m_FontNotAvailable == 0)
                                {
                                    m_FontProcessingUtil.SetFont(m_CurrentIxtadorFont.FaceName, m_CurrentIxtadorFont.Style);
                                    subset = m_CurrentIxtadorFont.FaceName;
                                    float size = (float)TextOutlineLoader.MeasureDescent(subset, m_TextState.Leading);
                                    m_TextState.Leading = size;
                                }
                            }
                            // Clearing the flag stops a second Tf before the next positioning from
                            // resetting the count.
                            m_IsStartTextObject = false;
                            break;

                        case OperatorType.Tz:
                            // Tz is stored as a fraction: 100 becomes 1.0 and 50 becomes 0.5.
                            m_TextState.HorizontalScaling = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat) / 100;
                            break;

                        case OperatorType.Tj:
                        case OperatorType.TJ:
                            HandleEmbeddedString(fileOperator.OperandList[0]);
                            break;

                        case OperatorType.TSingleQuots:
                            // Move to the next line first, then show the text
                            UpdateLineMatrix();
                            HandleEmbeddedString(fileOperator.OperandList[0]);
                            break;

                        // " takes word spacing, character spacing and the string in that order. It
                        // stores the first two in the same fields as Tw and Tc, then moves to the
                        // next line before showing.
                        case OperatorType.TDoubleQuots:
                            m_TextState.CharSpacing = Convert.ToDouble(fileOperator.OperandList[0], CultureInfo.InvariantCulture.NumberFormat);
                            m_TextState.CharSpace = Convert.ToDouble(fileOperator.OperandList[1], CultureInfo.InvariantCulture.NumberFormat);
                            UpdateLineMatrix();
                            HandleEmbeddedString(fileOperator.OperandList[2]);
                            break;

                        // Besides ending the outer loop, the flag stops the inner loop, so the
                        // operators after ET stay on the stack for the caller.
                        case OperatorType.ET:
                            isTextEnds = true;
                            break;
                    }
                }
            }
            while (!isTextEnds);
        }

        /// <summary>
        /// Defers a run shown in an unavailable font. It snapshots text and graphics state into a
        /// TextProperties, records one CharacterSetting per character with the current face name,
        /// and adds an empty IxtadorText to the shape list so the run keeps its place. The
        /// UnprocessedText goes to the caller's list; the snapshot is appended to
        /// m_TextExtractionProperties for GetTextGroup.
        /// </summary>
        private void GetTextFromPDFText(string text)
        {
            TextProperties textProp = new TextProperties();
            List<CharacterSetting> charSet = new List<CharacterSetting>();
            textProp.FontInfo = m_CurrentFont;
            textProp.FontProp = m_CurrentIxtadorFont;
            textProp.PdfFontFileType = m_FontType;
            // The snapshot stores text-state fields under other names: FontSize receives Leading,
            // Leading receives WordSpacing and WordSpace receives CharSpacing. GetTextGroup reads
            // them back with the same pairing, so both methods change together.
            textProp.CharSpace = m_TextState.CharSpace;
            textProp.FontSize = m_TextState.Leading;
            textProp.FontTagName = m_TextState.FontName;
            textProp.HorizontalScale = m_TextState.HorizontalScaling;
            textProp.Leading = m_TextState.WordSpacing;
            textProp.Rendering = m_TextState.Rendering;
            textProp.Rise = m_TextState.Rise;
            textProp.WordSpace = m_TextState.CharSpacing;
            textProp.FontOriginalSize = m_FontOriginalSize;
            textProp.IsStartTextObject = m_IsStartTextObject;
            textProp.SetPdfLineMatrix(m_TextState.TxStartPosition.M11, m_TextState.TxStartPosition.M12, m_TextState.TxStartPosition.M21, m_TextState.TxStartPosition.M22, m_TextState.TxStartPosition.OffsetX, m_TextState.TxStartPosition.OffsetY);
            textProp.SetPdfTextMatrix(m_TextState.TextMatrix.M11, m_TextState.TextMatrix.M12, m_TextState.TextMatrix.M21, m_TextState.TextMatrix.M22, m_TextState.TextMatrix.OffsetX, m_TextState.TextMatrix.OffsetY);
            textProp.SetPdfGraphicMatrix(m_GraphicsState.Cm.M11, m_GraphicsState.Cm.M12, m_GraphicsState.Cm.M21, m_GraphicsState.Cm.M22, m_GraphicsState.Cm.OffsetX, m_GraphicsState.Cm.OffsetY);

            int i = 0;
            char ch;

            CharacterSetting charSetting;

            // The characters are the raw operand text, delimiters included, because no encoding is
            // applied at this stage.
            while (i < text.Length)
            {
                ch = Convert.ToChar(text[i]);
                charSetting = new CharacterSetting();
                charSetting.Character = ch;
                charSetting.FontFaceName = m_CurrentIxtadorFont.FaceName;
                charSet.Add(charSetting);
                i++;
            }
            IxtadorText groupText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            UnprocessedText unProText = new UnprocessedText(groupText, charSet);

            m_ShapeList.Add(groupText);
            m_UnprocessedTexts.Add(unProText);
            m_TextExtractionProperties.Add(textProp);
        }

        /// <summary>
        /// Builds the shapes of a text that was stored for later processing.
        /// </summary>
        /// <param name = "index">The index.</param>
        /// <param name = "charSet">The character set.</param>
        /// <returns>The group of shapes.</returns>
        public IxtadorGroup GetTextGroup(int index, IList<CharacterSetting> charSet)
        {
            // Restores the snapshot at index into the text state, then outlines the characters
            // supplied by the caller. The group is returned without being added to the shape list.
            string text = string.Empty;
            m_TextState.CharSpace = m_TextExtractionProperties[index].CharSpace;
            m_TextState.Leading = m_TextExtractionProperties[index].FontSize;
            m_TextState.FontName = m_TextExtractionProperties[index].FontTagName;
            m_TextState.HorizontalScaling = m_TextExtractionProperties[index].HorizontalScale;
            m_TextState.WordSpacing = m_TextExtractionProperties[index].Leading;
            m_TextState.Rendering = m_TextExtractionProperties[index].Rendering;
            m_TextState.Rise = m_TextExtractionProperties[index].Rise;
            m_TextState.CharSpacing = m_TextExtractionProperties[index].WordSpace;
            m_FontOriginalSize = m_TextExtractionProperties[index].FontOriginalSize;

            // The text matrix is replaced only when the run was recorded right after a positioning
            // operator. Otherwise the matrix left by the previous call stays, so runs handled in
            // order continue after the advances of the run before.
            if (m_TextExtractionProperties[index].IsStartTextObject)
            {
                m_TextState.TextMatrix = m_TextExtractionProperties[index].PdfTxMatrix;
            }

            m_TextState.TxStartPosition = m_TextExtractionProperties[index].PdfTextMatrix;
            m_CurrentIxtadorFont = m_TextExtractionProperties[index].FontProp;
            m_FontType = m_TextExtractionProperties[index].PdfFontFileType;
            m_CurrentFont = m_TextExtractionProperties[index].FontInfo;
            m_GraphicsState.Cm = m_TextExtractionProperties[index].GraphicsMatrix;

            // The text is rebuilt from the caller's characters, which may differ from those
            // recorded at deferral.
            foreach (CharacterSetting cs in charSet)
            {
                text = text + cs.Character;
            }

            // The face name on the first character applies to the whole run.
            if (charSet.Count > 0)
            {
                m_CurrentIxtadorFont.FaceName = charSet[0].FontFaceName;
            }

            // The stored size is the raw Tf operand, because MeasureDescent was skipped while the
            // count of unavailable fonts was non-zero; for standard fonts it is converted here.
            if (m_FontType == PdfFontFileType.STANDARD)
            {
                m_FontProcessingUtil.SetFont(m_CurrentIxtadorFont.FaceName, m_CurrentIxtadorFont.Style);
                float size = (float)TextOutlineLoader.MeasureDescent(m_CurrentIxtadorFont.FaceName, m_TextState.Leading);
                m_TextState.Leading = size;
            }

            return GetShapesFromPDFText(text, false);
        }

        /// <summary>
        /// Gets the PDF font information.
        /// </summary>
        /// <param name="name"> Name of font </param>
        /// <returns>Font information.</returns>
        private FontPropertyType ProcessFonts(string name)
        {
            // The loop does not stop at a match, so the last cached entry with that name wins.
            bool alreadyUsedOnThisFile = false;
            foreach (FontProperties ff in m_FontInfo)
            {
                if (ff.CurrentFontName == name)
                {
                    m_CurrentFont = ff;
                    alreadyUsedOnThisFile = true;
                }
            }

            // A name not yet cached is loaded through PdfFontLoader from the resources and the
            // reader set by SetFontResources, then cached.
            if (!alreadyUsedOnThisFile)
            {
                PdfFontLoader fontDetailExtractor = new PdfFontLoader(m_PdfStreamFileReader, m_Resources, name);
                m_CurrentFont = fontDetailExtractor.Info;
                m_FontInfo.Add(m_CurrentFont);
            }

            string fontName = m_CurrentFont.BaseFontName;
            FontPropertyType pdfFont = new FontPropertyType();
            // An embedded buffer selects FONTRFILE2 and initialises GlyphOutlines with it on every
            // selection, cached fonts included. The returned FontPropertyType is then a new
            // default instance with no face lookup.
            if (m_CurrentFont.Buffer != null)
            {
                m_FontType = PdfFontFileType.FONTRFILE2;
                GlyphOutlines.Initialize(m_CurrentFont.Buffer);
            }
            else if (!string.IsNullOrEmpty(fontName))
            {
                m_FontType = PdfFontFileType.STANDARD;
                char[] seperator1 = new char[1];
                seperator1[0] = '+';
                // A subset prefix is removed by keeping the text after the last '+'. Example:
                // XYZ+Name becomes Name.
                if (fontName.Contains("+"))
                {
                    string[] subsetName = fontName.Split(seperator1);
                    fontName = subsetName[subsetName.Length - 1];
                }

                // A few ARIMO names are replaced by fixed names before spaces are removed.
                switch (fontName)
                {
                    case "ARIMO,ITALIC":
                        fontName = "Arial,Italic";
                        break;
                    case "ARIMO,BOLD":
                        fontName = "Arial,Bold";
                        break;
                    case "ARIMO,BOLDITALIC":
                        fontName = "bl_2";
                        break;
                    case "ARIMO":
                        fontName = "Arial";
                        break;
                }

                fontName = fontName.Replace(" ", string.Empty);

                // SearchForPS fills pdfFont when a face is found. A non-empty FaceName marks the
                // font usable, and the name is recorded once in the available list.
                string fontLookUp = FileConversionUtil.SearchForPS(fontName, ref pdfFont);

                if (!string.IsNullOrEmpty(pdfFont.FaceName))
                {
                    if (!m_AvailableFonts.Contains(pdfFont.FaceName))
                    {
                        m_AvailableFonts.Add(pdfFont.FaceName);
                    }

                    pdfFont.FontAvailable = true;
                }
                else
                {
                    // Otherwise the face name becomes the lookup string up to and including its
                    // first '-', or empty when it has no '-'. Example: Foo-Bold gives Foo-.
                    pdfFont.FaceName = fontLookUp.Substring(0, fontLookUp.IndexOf("-", StringComparison.Ordinal) + 1);
                    if (!m_NotAvailableFonts.Contains(pdfFont.FaceName))
                    {
                        m_NotAvailableFonts.Add(pdfFont.FaceName);
                    }
                }
            }

            // With neither a buffer nor a base font name, m_FontType keeps its previous value and
            // a default FontPropertyType is returned.
            return pdfFont;
        }
        #endregion

        #region STRINGEXTRAFUNCTION
        /// <summary>
        /// Gets the shapes from pdf text.
        /// </summary>
        /// <param name="text"> Text to handle </param>
        /// <param name="isTaggedText"> Is a tagged text or not. </param>
        /// <returns> Returns a group </returns>
        private IxtadorGroup GetShapesFromPDFText(string text, bool isTaggedText)
        {
            // Receives glyph metrics from the outline sources; the standard branch takes the
            // advance as entry 2 minus entry 0.
            float[] outline = new float[12];

            char[] charArray = text.ToCharArray();
            bool containsImage = false;
            // The encoding reader turns the operand into items in FinalText, with a numeric
            // adjustment per item in StickHeightValue and a flag per item in UseFont. For embedded
            // fonts, a set flag makes the whole item be read as a glyph number.
            EncodingDifferencesReader fontEncodingHandling = new EncodingDifferencesReader(m_CurrentFont.BaseEncoding, m_CurrentFont.Encoding, m_CurrentFont.ToUnicodeValues, m_FontType == PdfFontFileType.STANDARD);
            fontEncodingHandling.Extract = m_CurrentFont.Encoding;
            fontEncodingHandling.ParseDifferences(text);
            List<string> localFinalText = fontEncodingHandling.FinalText;
            List<double> StickHeightOfChar = fontEncodingHandling.StickHeightValue;
            bool[] UseFonts = fontEncodingHandling.UseFont.ToArray();

            IxtadorGroup textGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorImage imgGroup = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);

            // Text rendering matrix: size with horizontal scaling and rise, combined with the text
            // matrix and then the graphics matrix. It is recomputed after every advance so the
            // next glyph lands further along.
            AffineMatrix tfs = new AffineMatrix(m_TextState.HorizontalScaling * m_TextState.Leading, 0, 0, m_TextState.Leading, 0, m_TextState.Rise);
            AffineMatrix trm = AffineMatrix.Multiply(tfs, m_TextState.TextMatrix);
            trm = AffineMatrix.Multiply(trm, m_GraphicsState.Cm);

            // Start x position for Type3 bitmaps. It advances by XShift plus the width reported by
            // GetOutlines, apart from the text matrix.
            float Height = (float)trm.OffsetX;
            double uu = 0;
            double yy = 0;
            double uu1 = 0;

            string toAppend = string.Empty;

            int k = 0;

            while (k < localFinalText.Count)
            {
                uu = 0;
                toAppend = localFinalText[k];
                charArray = toAppend.ToCharArray();
                // The adjustment of the last item is never read, so uu stays 0 for it.
                if (k != localFinalText.Count - 1)
                {
                    if (k < StickHeightOfChar.Count)
                    {
                        uu = StickHeightOfChar[k];
                    }
                }

                for (int j = 0; j < charArray.Length; j++)
                {
                    char ch = charArray[j];
                    // Standard outlines and their advance are scaled by 1/30000; the embedded
                    // branch replaces this with the reciprocal of GetGlyphCount.
                    float scale = 1F / 30000F;
                    IList<IxtadorShape> glyphShapes = new List<IxtadorShape>();
                    imgGroup = (IxtadorImage)ShapeFactory.CreateShape(IxtadorShapeType.Image);
                    // Type3 glyphs become bitmaps placed at (Height, trm.OffsetY). Once one
                    // occurs, containsImage stays set for the rest of the call.
                    if (m_CurrentFont.FontType == PdfFontSubType.Type3)
                    {
                        int getwidth = 0;
                        PdfTypeThreeFonts.FontResources = m_CurrentFont;
                        Bitmap b = (Bitmap)PdfTypeThreeFonts.GetOutlines(ch, ref getwidth);
                        imgGroup.ImageMagickImageData = ImageUtil.GetMagickImage(b);
                        imgGroup.ImageWidth = b.Width;
                        imgGroup.ImageHeight = b.Height;
                        imgGroup.Location.X = Height;
                        imgGroup.Location.Y = trm.OffsetY;
                        Height = Height + PdfTypeThreeFonts.XShift + getwidth;

                        containsImage = true;
                    }
                    else if (m_FontType == PdfFontFileType.STANDARD)
                    {
                        glyphShapes = m_FontProcessingUtil.GetGlyphShapes(ch, outline);
                        yy = outline[2] - outline[0];
                    }
                    else if (m_FontType == PdfFontFileType.FONTRFILE2)
                    {
                        // With the item flag set, the whole item is one glyph number drawn once,
                        // and j is pushed to the end so its digits are not drawn as characters.
                        // Example: item 36 draws glyph 36 once.
                        if (UseFonts[k] && !m_CurrentFont.NotAnSymbolicFont)
                        {
                            glyphShapes = GlyphOutlines.GetShapes(Convert.ToInt32(toAppend, CultureInfo.InvariantCulture), ref yy);
                            j = charArray.Length;
                        }
                        else if (UseFonts[k] && m_CurrentFont.NotAnSymbolicFont)
                        {
                            int index = Convert.ToInt32(toAppend, NumberFormatInfo.InvariantInfo);
                            glyphShapes = GlyphOutlines.GetShapes(index, ref yy, ref outline);
                            j = charArray.Length;
                        }
                        else
                        {
                            glyphShapes = GlyphOutlines.GetShapes(ch, ref yy, ref outline);
                        }

                        scale = 1F / GlyphOutlines.GetGlyphCount();
                        for (int n = 0; n < glyphShapes.Count; n++)
                        {
                            glyphShapes[n] = glyphShapes[n].Transform(scale, 0f, 0f, scale, 0f, 0f);
                        }
                    }

                    // yy, the advance reported by the outline source, is scaled like the glyph
                    // before the width table may override it.
                    yy = yy * scale;

                    // Each glyph is placed by the current rendering matrix, with M21 passed before
                    // M12 to Transform.
                    for (int l = 0; l < glyphShapes.Count; l++)
                    {
                        glyphShapes[l] =
                            glyphShapes[l].Transform((float)trm.M11, (float)trm.M21, (float)trm.M12, (float)trm.M22, (float)trm.OffsetX, (float)trm.OffsetY);
                    }

                    foreach (IxtadorShape child in glyphShapes)
                    {
                        textGroup.ShapeList.Add(child);
                    }

                    if (containsImage)
                    {
                        textGroup.ShapeList.Add(imgGroup);
                    }

                    // For fonts not flagged NotAnSymbolicFont, a non-zero width-table entry
                    // replaces the outline advance. The entry is indexed by character code,
                    // divided by 1000, and used only when the code lies within FirstChar..LastChar
                    // and within the table.
                    if (!m_CurrentFont.NotAnSymbolicFont)
                    {
                        if (ch <= m_CurrentFont.LastChar && ch >= m_CurrentFont.FirstChar && ch < m_CurrentFont.Widths.Count())
                        {
                            double ww = (double)m_CurrentFont.Widths[ch] / 1000;
                            if (ww != 0)
                            {
                                yy = ww;
                            }
                        }
                    }

                    // Advance after each glyph: (width × raw size + CharSpace) × horizontal
                    // scaling. Example: width 500/1000, size 12, CharSpace 0 and scaling 1 move 6
                    // units.
                    uu1 = ((yy * m_FontOriginalSize) + m_TextState.CharSpace) * m_TextState.HorizontalScaling;
                    m_TextState.TextMatrix.Translate(uu1, 0);
                    trm = AffineMatrix.Multiply(tfs, m_TextState.TextMatrix);
                    trm = AffineMatrix.Multiply(trm, m_GraphicsState.Cm);
                }

                // After each item, its adjustment moves back by uu/1000 of the raw size, plus
                // spacing. A single-space item uses CharSpacing when it is non-zero; everything
                // else uses CharSpace. Example: uu 120, size 10, no spacing and scaling 1 move by
                // -1.2.
                if (toAppend == " ")
                {
                    if (m_TextState.CharSpacing != 0)
                    {
                        uu1 = ((-uu / 1000) * m_FontOriginalSize + m_TextState.CharSpacing) * m_TextState.HorizontalScaling;
                    }
                    else
                    {
                        uu1 = ((-uu / 1000) * m_FontOriginalSize + m_TextState.CharSpace) * m_TextState.HorizontalScaling;
                    }
                }
                else
                {
                    uu1 = ((-uu / 1000) * m_FontOriginalSize + m_TextState.CharSpace) * m_TextState.HorizontalScaling;
                }

                m_TextState.TextMatrix.Translate(uu1, 0);
                trm = AffineMatrix.Multiply(tfs, m_TextState.TextMatrix);
                trm = AffineMatrix.Multiply(trm, m_GraphicsState.Cm);

                k++;
            }

            // With isTaggedText set, the outlined text goes to the shape list as a hatch when
            // GetDefaultHatchForTextShapes returns one, otherwise as the group, and a new empty
            // group is returned. Without the flag, the filled group is returned and nothing is
            // added.
            if (textGroup.ShapeList.Count > 0)
            {
                if (isTaggedText)
                {
                    IxtadorHatch hatch = FileConversionUtil.GetDefaultHatchForTextShapes(textGroup, m_FixOverlappingShape);

                    if (hatch != null)
                    {
                        m_ShapeList.Add(hatch);
                    }
                    else
                    {
                        m_ShapeList.Add(textGroup);
                    }

                    textGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                }
            }

            return textGroup;
        }

        #endregion
    }
}
