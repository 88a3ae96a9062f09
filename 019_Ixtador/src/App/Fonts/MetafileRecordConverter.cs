/*
 * Turns a stream of enhanced-metafile records into shapes on layer 0 of a ShapeDocument. Convert
 * runs a loop that reads each 8-byte type-and-size header and passes the record body to a
 * dispatcher. Any shape the dispatcher returns goes through ProcessCreatedShape, which applies the
 * world transform, the window/viewport offset and scale, the pen colour and the fill. State
 * records (map mode, extents, origins, transforms, pens, brushes, fonts, text alignment, saved
 * states) only update fields that later shape records read, so record order matters. Connected
 * "To" segments queue in shapeListForCombining until a MoveTo, CloseFigure, EndPath or the end of
 * input merges them, and shapes drawn between BeginPath and EndPath are held back and emitted as
 * one shape or group at EndPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using Ixtador.Framework.Native;
using Ixtador.Framework.Factory;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.Metafile;
using Ixtador.Framework.Algorithms;

namespace App.Fonts
{
    /// <summary>
    /// Converts the records of an enhanced metafile into shapes of a shape document.
    /// </summary>
    internal sealed class MetafileRecordConverter : Ixtador.Conversion.Files.Readers.MetafileReader
    {
        #region Private Constants

        /// <summary>
        /// Single-precision copy of π, so the angle arithmetic in the arc, ellipse and
        /// round-rectangle code can mix it with float values without casts.
        /// </summary>
        private const float PI = (float)System.Math.PI;

        /// <summary>
        /// Record type numbers from the enhanced metafile format. ProcessMetafileRecords switches
        /// on them, and a record whose type is not listed is read past and produces nothing.
        /// </summary>
        private const int EMR_POLYBEZIER = 2;
        private const int EMR_POLYGON = 3;
        private const int EMR_POLYLINE = 4;
        private const int EMR_POLYBEZIERTO = 5;
        private const int EMR_POLYLINETO = 6;
        private const int EMR_POLYPOLYLINE = 7;
        private const int EMR_POLYPOLYGON = 8;
        private const int EMR_SETWINDOWEXTEX = 9;
        private const int EMR_SETWINDOWORGEX = 10;
        private const int EMR_SETVIEWPORTEXTEX = 11;
        private const int EMR_SETVIEWPORTORGEX = 12;
        private const int EMR_EOF = 14;
        private const int EMR_SETMAPMODE = 17;
        private const int EMR_SETPOLYFILLMODE = 19;
        private const int EMR_SETTEXTALIGN = 22;
        private const int EMR_SETTEXTCOLOR = 24;
        private const int EMR_MOVETOEX = 27;
        private const int EMR_SCALEVIEWPORTEXTEX = 31;
        private const int EMR_SCALEWINDOWEXTEX = 32;
        private const int EMR_SAVEDC = 33;
        private const int EMR_RESTOREDC = 34;
        private const int EMR_SETWORLDTRANSFORM = 35;
        private const int EMR_MODIFYWORLDTRANSFORM = 36;
        private const int EMR_SELECTOBJECT = 37;
        private const int EMR_CREATEPEN = 38;
        private const int EMR_CREATEBRUSHINDIRECT = 39;
        private const int EMR_DELETEOBJECT = 40;
        private const int EMR_ELLIPSE = 42;
        private const int EMR_RECTANGLE = 43;
        private const int EMR_ROUNDRECT = 44;
        private const int EMR_ARC = 45;
        private const int EMR_CHORD = 46;
        private const int EMR_PIE = 47;
        private const int EMR_CREATEPALETTE = 49;
        private const int EMR_LINETO = 54;
        private const int EMR_ARCTO = 55;
        private const int EMR_BEGINPATH = 59;
        private const int EMR_ENDPATH = 60;
        private const int EMR_CLOSEFIGURE = 61;
        private const int EMR_FILLPATH = 62;
        private const int EMR_STROKEANDFILLPATH = 63;
        private const int EMR_STROKEPATH = 64;
        private const int EMR_EXTCREATEFONTINDIRECTW = 82;
        private const int EMR_EXTTEXTOUTA = 83;
        private const int EMR_EXTTEXTOUTW = 84;
        private const int EMR_POLYBEZIER16 = 85;
        private const int EMR_POLYGON16 = 86;
        private const int EMR_POLYLINE16 = 87;
        private const int EMR_POLYBEZIERTO16 = 88;
        private const int EMR_POLYLINETO16 = 89;
        private const int EMR_POLYPOLYLINE16 = 90;
        private const int EMR_POLYPOLYGON16 = 91;
        private const int EMR_CREATEMONOBRUSH = 93;
        private const int EMR_CREATEDIBPATTERNBRUSHPT = 94;
        private const int EMR_EXTCREATEPEN = 95;
        private const int EMR_CREATECOLORSPACE = 99;
        private const int EMR_CREATECOLORSPACEW = 122;

        /// <summary>
        /// Text alignment bits. TA_CENTER (6) contains the TA_RIGHT bit (2) and TA_BASELINE (24)
        /// contains the TA_BOTTOM bit (8), so a plain mask test cannot tell them apart;
        /// ReadTextAlign resolves this by finding the flag pair whose OR equals the whole value.
        /// TA_LEFT and TA_TOP are zero and serve as the fallbacks.
        /// </summary>
        private const byte TA_LEFT = 0;
        private const byte TA_RIGHT = 2;
        private const byte TA_CENTER = 6;
        private const byte TA_TOP = 0;
        private const byte TA_BOTTOM = 8;
        private const byte TA_BASELINE = 24;
        private const int TA_UPDATECP = 1;

        /// <summary>
        /// Stock object handles, which have the high bit set. SelectObject compares the record's
        /// index against these after reinterpreting it as unsigned, which it does only when the
        /// index is negative as a signed int.
        /// </summary>
        private const uint WHITE_BRUSH = 0x80000000;
        private const uint NULL_BRUSH = 0x80000005;
        private const uint WHITE_PEN = 0x80000006;
        private const uint NULL_PEN = 0x80000008;
        private const uint SYSTEM_FONT = 0x8000000D;

        #endregion

        #region Private Fields

        /// <summary>
        /// Destination document. Every emitted shape goes into LayerList[0], and the stroke and
        /// fill path records restyle the last shape in that list.
        /// </summary>
        private ShapeDocument                           wmfDocument;

        /// <summary>
        /// Pen position that LineTo, ArcTo, PolylineTo and BezierTo records start from and then
        /// advance, always in untransformed record coordinates; MoveTo sets it directly.
        /// </summary>
        private IxtadorPoint                                currentPointForDrawing;
        /// <summary>
        /// Position of the most recent MoveTo, kept apart from the pen position so CloseFigure can
        /// draw the closing line back to where the figure began.
        /// </summary>
        private IxtadorPoint                                currentPointForMM;

        /// <summary>
        /// Font from the last font record or font selection; both text readers take its face,
        /// height, style, escapement and orientation.
        /// </summary>
        private CreateFontIndirect                      currentFont;


        /// <summary>
        /// World transform matrix, starting as identity. SetXForm replaces it, ModifyWorldTransform
        /// composes into it, and SaveDC/RestoreDC snapshot and restore it.
        /// </summary>
        private XForm                                   graphicMode;


        /// <summary>
        /// Stack of snapshots pushed by SaveDC. RestoreDC indexes it relative to stateIndex, which
        /// SaveDC and RestoreDC keep equal to its Count.
        /// </summary>
        private List<State>                             stateList;

        /// <summary>
        /// Shapes produced between BeginPath and EndPath. Instead of being emitted they are stored
        /// with zero thickness and ShapeFlag None, and EndPath turns them into one shape or one
        /// group.
        /// </summary>
        private List<IxtadorShape>                          shapeListUsedForTransferring;
        /// <summary>
        /// Pending connected segments from LineTo, ArcTo, PolylineTo, BezierTo and CloseFigure,
        /// already world-transformed when queued; CombineShapes merges runs of them and then
        /// empties the list.
        /// </summary>
        private List<IxtadorShape>                          shapeListForCombining;

        /// <summary>
        /// Object table indexed by the handle numbers in create, select and delete records.
        /// TransferObject grows it on demand, and slot 0 starts as a blank entry.
        /// </summary>
        private List<GraphicObject>                     graphicObjectList;


        /// <summary>
        /// Current pen colour and text colour as ARGB integers; currentFillColor is only used to
        /// colour the group built from exploded text.
        /// </summary>
        private int                                     currentPenColor;
        private int                                     currentFillColor;

        /// <summary>
        /// Index given to the last SelectObject; DeleteObject resets drawing state only when it
        /// deletes this same index.
        /// </summary>
        private int                                     currentGraphicObjectIndex;
        private int                                     stateIndex;

        /// <summary>
        /// Alignment chosen by ReadTextAlign; verticalAlign decides which offset the text readers
        /// add to the reference Y, and horizontalAlign is copied onto the text shape.
        /// </summary>
        private TextVerticalAlign                       verticalAlign;
        private TextHorizontalAlign                     horizontalAlign;

        /// <summary>
        /// isTextAlignPending makes the next text record apply the alignment once and is then
        /// cleared; isFixedTextPosition makes every text record apply it; isVerticalText, set from
        /// the font orientation, chooses which branch ReadTextAlign takes.
        /// </summary>
        private bool                                    isTextAlignPending;
        private bool                                    isVerticalText;
        private bool                                    isFixedTextPosition;

        /// <summary>
        /// Whether the next emitted shape is filled. ProcessCreatedShape clears it after filling
        /// one shape, so a fill covers a single shape until a brush record, brush selection or
        /// fill-mode record sets it again.
        /// </summary>
        private bool                                    isCurrentlyFilled;

        /// <summary>
        /// isInitialSet is true between BeginPath and EndPath and diverts shapes into
        /// shapeListUsedForTransferring. isClosed records that CloseFigure ran so the combiner
        /// closes its result. isFirstSegment tracks whether queued segments are waiting for a flush
        /// by MoveTo or CloseFigure.
        /// </summary>
        private bool                                    isInitialSet;
        private bool                                    isClosed;
        private bool                                    isFirstSegment;

        /// <summary>
        /// Set when the chosen brush or pen draws nothing (white, null or a hidden style); shapes
        /// drawn under an invisible pen get ShapeFlag None.
        /// </summary>
        private bool                                    isInvisibleFill;
        private bool                                    isInvisiblePen;

        /// <summary>
        /// movePoint holds the window origin and scalePoint the viewport origin; both feed xMove
        /// and yMove.
        /// </summary>
        private IxtadorPoint                               movePoint;
        private IxtadorPoint                               scalePoint;

        /// <summary>
        /// lunit holds the window extents and pixelsPerUnit the viewport extents, x first then y;
        /// CalculateXandYScale divides one by the other to get the scale in the isotropic and
        /// anisotropic map modes.
        /// </summary>
        private float[]                                 lunit;
        private float[]                                 pixelsPerUnit;

        /// <summary>
        /// Offset that TranslateAndScaleDrawing applies to every emitted shape before scaling it by
        /// xScale and yScale.
        /// </summary>
        private float                                   xMove;
        private float                                   yMove;

        private float                                   xScale;
        private float                                   yScale;

        /// <summary>
        /// Width of the current pen after ApplyPenStyle has multiplied it by xScale, so it is in
        /// output units rather than logical units.
        /// </summary>
        private float                                   currentPenWidth;

        /// <summary>
        /// Character height measured by the most recent text record and added to its reference Y.
        /// </summary>
        private float                                   currentVerticalHeight;


        private IxtadorPolyline                             tempPolygon;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs an instance of MetafileRecordConverter.
        /// </summary>
        /// <param name="binaryReader">Reader for reading the preprocessed data.</param>
        /// <param name="wmfDocument">The document to store the parsing result.</param>
        /// <param name="globalVerticalHeightOfDrawing">The height of the metafile drawing</param>
        /// <param name="globalWidthOfDrawing">The width of the metafile drawing</param>
        public MetafileRecordConverter(System.IO.BinaryReader binaryReader, ShapeDocument wmfDocument, float globalVerticalHeightOfDrawing, float globalWidthOfDrawing)
        {
            // Both pen positions start at the origin, so a LineTo before any MoveTo draws from (0,
            // 0).
            this.currentPointForDrawing = new IxtadorPoint(0, 0);
            this.currentPointForMM = new IxtadorPoint(0, 0);

            // Setting only the diagonal to 1 makes the starting world transform the identity, with
            // the other members left at their default.
            this.graphicMode.EM11 = 1;
            this.graphicMode.EM22 = 1;

            stateList = new List<State>();

            // MMText is the map mode until a SetMapMode record arrives; in this mode
            // TransferShapeFromMMTextMappingMode flips every Y value.
            this.MapModeOfFile = MapMode.MMText;

            this.movePoint = new IxtadorPoint();
            this.scalePoint = new IxtadorPoint();

            // HeightOfDrawing is the value that TransferShapeFromMMTextMappingMode subtracts Y
            // from when it flips a point.
            this.HeightOfDrawing = globalVerticalHeightOfDrawing;

            // Window extents start at 1 by 1 and viewport extents at the drawing size, so a scale
            // record that arrives before the extent records still multiplies non-zero values.
            this.lunit = new float[2] { 1, 1 };
            this.pixelsPerUnit = new float[2] { globalWidthOfDrawing, globalVerticalHeightOfDrawing };

            this.YAxisOrientation = YAxisOrientation.TopToBottom;

            // 0.010416667 is 1/96, the same factor SetMapMode sets for MMText and the divisor the
            // origin and extent formulas write as 96f.
            this.xScale = 0.010416667f;
            this.yScale = 0.010416667f;

            // Pen and text colour both start black, matching the colour FillPath and DeleteObject
            // fall back to.
            this.currentPenColor = Color.Black.ToArgb();

            this.currentFillColor = Color.Black.ToArgb();

            this.Reader = binaryReader;

            this.wmfDocument = wmfDocument;

            this.shapeListForCombining = new List<IxtadorShape>();
            this.shapeListUsedForTransferring = new List<IxtadorShape>();
            this.graphicObjectList = new List<GraphicObject>();

            // Placeholder for slot 0, so handle numbers index the table directly; TransferObject
            // overwrites it if a record uses index 0.
            this.graphicObjectList.Add(new GraphicObject());

            this.tempPolygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            this.tempPolygon.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
        }
        #endregion

        #region Protected Method
        /// <summary>
        /// Process after the metafile preprocessed file is succesfully produced.
        /// </summary>
        protected override void OnAfterPreprocessedData()
        {
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Method used to process the Metafile
        /// </summary>
        public void Convert()
        {
            // Without a target document nothing is read at all; the whole conversion happens in
            // ProcessMetafile.
            if (wmfDocument != null)
            {
                this.ProcessMetafile();
            }
        }

        // Method used to process the metafile records until the end record
        private void ProcessMetafile()
        {
            int bytesRead;
            int size;
            bool isEndOfRead = false;

            // Reused buffer for each record header: a 4-byte type then a 4-byte size that counts
            // the header itself.
            byte[] sizeContainer = new byte[8];

            do
            {
                // Checked before every record, so a cancel request stops the loop between records;
                // queued segments are still combined after the loop.
                if (this.FileReaderContext != null &&
                    this.FileReaderContext.IsCanceled)
                {
                    break;
                }

                // Reading the type and the size of the record
                int headerBytesRead = Reader.Read(sizeContainer, 0, 8);
                // A short header means the stream ended without an EOF record, and the loop stops
                // instead of parsing partial data.
                if (headerBytesRead < 8)
                {
                    break;
                }

                // Getting the function record and its size
                int functionRecord = MetafileReader.ConvertByteValueToInt(sizeContainer, 0, 4);
                // The size includes the 8 header bytes. Example: a size of 16 means 8 body bytes
                // follow.
                size = MetafileReader.ConvertByteValueToInt(sizeContainer, 4, 4);

                // Rejects sizes too small to hold the header and, on seekable streams, bodies
                // longer than the bytes left, so the body allocation below cannot exceed the
                // remaining stream length.
                if (size < 8 ||
                    (Reader.BaseStream.CanSeek &&
                     size - 8 > Reader.BaseStream.Length - Reader.BaseStream.Position))
                {
                    break;
                }

                // The body buffer holds exactly the record minus its header, so every reader's
                // fixed offsets count from the first byte after the header.
                byte[] readBuffer = new byte[size - 8];

                // Reading the contents of the record
                bytesRead = Reader.Read(readBuffer, 0, size - 8);

                // EOF ends the loop once its body has been consumed; it is never dispatched.
                if (functionRecord == EMR_EOF)
                {
                    isEndOfRead = true;
                }
                else
                {
                    // Processes the function records
                    IxtadorShape createdShape = ProcessMetafileRecords(functionRecord, readBuffer);
                    // Only records that draw immediately return a shape. State records, shapes
                    // held for an open path and queued To segments all return null.
                    if (createdShape != null)
                    {
                        ProcessCreatedShape(createdShape, true);
                    }
                }
            } while (isEndOfRead == false);

            // Segments still queued when input ends, with no later MoveTo or CloseFigure, are
            // flushed here so they still reach the document.
            if (shapeListForCombining.Count > 0)
            {
                CombineShapes();
            }
        }

        // Method used to process the metafile records
        private IxtadorShape ProcessMetafileRecords(int functionRecord, byte[] readBuffer)
        {
            // Dispatches one record body by type. Types with no case fall through the switch and
            // return null, which the caller handles like a state record.
            IxtadorShape createdShape = null;

            switch (functionRecord)
            {
                case EMR_POLYBEZIER:
                    createdShape = ReadBezierRecord(readBuffer);
                    break;
                case EMR_POLYGON:
                    createdShape = ReadPolygonRecord(readBuffer);
                    break;
                case EMR_POLYLINE:
                    createdShape = ReadPolylineRecord(readBuffer);
                    break;
                case EMR_POLYBEZIERTO:
                    createdShape = ReadBezierToRecord(readBuffer);
                    break;
                case EMR_POLYLINETO:
                    createdShape = ReadPolylineToRecord(readBuffer);
                    break;
                case EMR_POLYPOLYLINE:
                    createdShape = ReadPolyPolylineRecord(readBuffer);
                    break;
                case EMR_POLYPOLYGON:
                    createdShape = ReadPolyPolygonRecord(readBuffer);
                    break;
                case EMR_SETWINDOWEXTEX:
                    ReadWindowExtent(readBuffer);
                    break;
                case EMR_SETWINDOWORGEX:
                    ReadWindowOrg(readBuffer);
                    break;
                case EMR_SETVIEWPORTEXTEX:
                    ReadViewPortExtent(readBuffer);
                    break;
                case EMR_SETVIEWPORTORGEX:
                    ReadViewPortOrg(readBuffer);
                    break;
                case EMR_SETMAPMODE:
                    SetMapMode(readBuffer);
                    break;
                case EMR_SETPOLYFILLMODE:
                    // Any fill-mode record turns filling on for the next shape, whatever mode
                    // value the body carries.
                    isCurrentlyFilled = true;
                    break;
                case EMR_SETTEXTALIGN:
                    this.ReadTextAlign(readBuffer);
                    break;
                case EMR_SETTEXTCOLOR:
                    this.SetTextColor(readBuffer);
                    break;
                case EMR_MOVETOEX:
                    ReadMoveToRecord(readBuffer);
                    break;
                case EMR_SCALEVIEWPORTEXTEX:
                    ScaleViewPortExtent(readBuffer);
                    break;
                case EMR_SCALEWINDOWEXTEX:
                    ScaleWindowExtent(readBuffer);
                    break;
                case EMR_SAVEDC:
                    SaveDC();
                    break;
                case EMR_RESTOREDC:
                    RestoreDC(readBuffer);
                    break;
                case EMR_SETWORLDTRANSFORM:
                    SetXForm(readBuffer);
                    break;
                case EMR_MODIFYWORLDTRANSFORM:
                    ModifyWorldTransform(readBuffer);
                    break;
                case EMR_SELECTOBJECT:
                    SelectObject(readBuffer);
                    break;
                case EMR_CREATEPEN:
                    CreatePen(readBuffer);
                    break;
                case EMR_CREATEBRUSHINDIRECT:
                    CreateBrushIndirect(readBuffer);
                    break;
                case EMR_DELETEOBJECT:
                    DeleteObject(readBuffer);
                    break;
                case EMR_ELLIPSE:
                    createdShape = ReadEllipseRecord(readBuffer);
                    break;
                case EMR_RECTANGLE:
                    createdShape = ReadRectangleRecord(readBuffer);
                    break;
                case EMR_ROUNDRECT:
                    createdShape = ReadRoundRect(readBuffer);
                    break;
                case EMR_ARC:
                    createdShape = ReadArcRecord(readBuffer);
                    break;
                case EMR_CHORD:
                    createdShape = ReadChordRecord(readBuffer);
                    break;
                case EMR_PIE:
                    createdShape = ReadPieRecord(readBuffer);
                    break;
                case EMR_CREATEPALETTE:
                    CreatePalette(readBuffer);
                    break;
                case EMR_LINETO:
                    createdShape = ReadLineToRecord(readBuffer);
                    break;
                case EMR_ARCTO:
                    createdShape = ReadArcToRecord(readBuffer);
                    break;
                // BeginPath starts diverting shapes into the transfer list and discards anything
                // left there from an earlier path.
                case EMR_BEGINPATH:
                    isInitialSet = true;
                    shapeListUsedForTransferring.Clear();
                    break;
                case EMR_ENDPATH:
                    // EndPath runs while isInitialSet is still true, so the segments it flushes
                    // are diverted into the path list as well; only afterwards is diversion
                    // switched off.
                    EndPath();
                    isInitialSet = false;
                    break;
                case EMR_CLOSEFIGURE:
                    this.CloseFigure();
                    break;
                case EMR_FILLPATH:
                    this.FillPath();
                    break;
                case EMR_STROKEANDFILLPATH:
                    this.StrokeAndFillPath();
                    break;
                case EMR_STROKEPATH:
                    this.StrokePath();
                    break;
                case EMR_EXTCREATEFONTINDIRECTW:
                    ReadFont(readBuffer);
                    break;
                case EMR_EXTTEXTOUTA:
                    createdShape = ReadTextOut(readBuffer);
                    break;
                case EMR_EXTTEXTOUTW:
                    createdShape = ReadTextOutNoArray(readBuffer);
                    break;
                case EMR_POLYBEZIER16:
                    createdShape = ReadBezier16Record(readBuffer);
                    break;
                case EMR_POLYGON16:
                    createdShape = ReadPolygon16Record(readBuffer);
                    break;
                case EMR_POLYLINE16:
                    createdShape = ReadPolyline16Record(readBuffer);
                    break;
                case EMR_POLYBEZIERTO16:
                    createdShape = ReadBezierTo16Record(readBuffer);
                    break;
                case EMR_POLYLINETO16:
                    createdShape = ReadPolylineTo16Record(readBuffer);
                    break;
                case EMR_POLYPOLYLINE16:
                    createdShape = ReadPolyPolyline16Record(readBuffer);
                    break;
                case EMR_POLYPOLYGON16:
                    createdShape = ReadPolyPolygon16Record(readBuffer);
                    break;
                case EMR_CREATEMONOBRUSH:
                case EMR_CREATEDIBPATTERNBRUSHPT:
                    CreateBrush(readBuffer);
                    break;
                case EMR_EXTCREATEPEN:
                    ExtCreatePen(readBuffer);
                    break;
                case EMR_CREATECOLORSPACE:
                case EMR_CREATECOLORSPACEW:
                    CreateColorSpace(readBuffer);
                    break;
            }

            return createdShape;
        }

        // Method used to read the window extent record
        private void ReadWindowExtent(byte[] readBuffer)
        {
            // Window extents go into lunit, and CalculateXandYScale then recomputes both scales
            // and the origin offsets.
            lunit[0] = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            lunit[1] = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);

            CalculateXandYScale();
        }

        // Method used to read the viewport extent record
        private void ReadViewPortExtent(byte[] readBuffer)
        {
            // Viewport extents go into pixelsPerUnit; the scales and offsets are recomputed from
            // both extent pairs.
            pixelsPerUnit[0] = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            pixelsPerUnit[1] = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);

            CalculateXandYScale();
        }

        // Method used to read the scale viewport extent record
        private void ScaleViewPortExtent(byte[] readBuffer)
        {
            // The four values are read as x numerator, x denominator, y numerator and y
            // denominator.
            int n = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            int d = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);
            int p = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            int u = MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4);

            // A zero denominator leaves that axis unchanged. Example: a viewport x extent of 1000
            // with n 1 and d 2 becomes 500.
            if (d != 0)
            {
                pixelsPerUnit[0] = pixelsPerUnit[0] * n / d;
            }

            if (u != 0)
            {
                pixelsPerUnit[1] = pixelsPerUnit[1] * p / u;
            }

            CalculateXandYScale();
        }

        // Method used to read the scale window extent record
        private void ScaleWindowExtent(byte[] readBuffer)
        {
            int n = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            int d = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);
            int p = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            int u = MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4);

            // Same rule as the viewport version, applied to the window extents. Example: a window
            // y extent of 200 with p 3 and u 2 becomes 300.
            if (d != 0)
            {
                lunit[0] = lunit[0] * n / d;
            }

            if (u != 0)
            {
                lunit[1] = lunit[1] * p / u;
            }

            CalculateXandYScale();
        }

        // Method used to read the viewport origin record
        private void ReadViewPortOrg(byte[] readBuffer)
        {
            // The viewport origin enters the offsets divided by 96, while the window origin is
            // multiplied by the current scale.
            scalePoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            scalePoint.Y = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);

            // Example: window origin x 50, xScale 0.1 and viewport origin x 96 give xMove = -5 + 1
            // = -4.
            xMove =  - 1 * movePoint.X * xScale + scalePoint.X / 96f;
            yMove =  - 1 * movePoint.Y * yScale + scalePoint.Y / 96f;
        }

        // Method used to read the window origin record
        private void ReadWindowOrg(byte[] readBuffer)
        {
            // Same offset formula as ReadViewPortOrg, recomputed with the new window origin and
            // the current scales; a later extent record recomputes it again through
            // CalculateXandYScale.
            movePoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            movePoint.Y = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);

            xMove = -1 * movePoint.X * xScale + scalePoint.X / 96f;
            yMove = -1 * movePoint.Y * yScale + scalePoint.Y / 96f;
        }

        // Method used to process the stroke and fill path record
        private void StrokeAndFillPath()
        {
            // Restyles the newest shape in layer 0, which after EndPath is the path result. Layer
            // 0 must hold at least one shape, because the index used is Count - 1.
            int shapeCount = wmfDocument.LayerList[0].ShapeList.Count;
            IxtadorShape lastShape = wmfDocument.LayerList[0].ShapeList[shapeCount - 1];
            // The stroke takes the current pen width and colour; for a group the same values are
            // also pushed down to every nested leaf shape.
            lastShape.Thickness = currentPenWidth;
            lastShape.Color = currentPenColor;
            lastShape.ShapeFlag = lastShape.ShapeFlag & ~IxtadorShapeFlags.None;
            if (lastShape.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup groupShape = (IxtadorGroup)lastShape;
                SetThicknessOfShape(groupShape, currentPenWidth);
                SetShapeFlag(groupShape);
                SetColorOfShape(groupShape, currentPenColor);
            }
        }

        // Method used to process the stroke path record
        private void StrokePath()
        {
            // Same restyling as StrokeAndFillPath: the last shape in layer 0 gets the current pen
            // width and colour, recursively for groups, and layer 0 must not be empty.
            int shapeCount = wmfDocument.LayerList[0].ShapeList.Count;
            IxtadorShape lastShape = wmfDocument.LayerList[0].ShapeList[shapeCount - 1];
            lastShape.Thickness = currentPenWidth;
            lastShape.Color = currentPenColor;
            lastShape.ShapeFlag = lastShape.ShapeFlag & ~IxtadorShapeFlags.None;
            if (lastShape.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup groupShape = (IxtadorGroup)lastShape;
                SetThicknessOfShape(groupShape, currentPenWidth);
                SetShapeFlag(groupShape);
                SetColorOfShape(groupShape, currentPenColor);
            }
        }

        // Method used to process the fill path record
        private void FillPath()
        {
            // A fill-only paint gives the last shape in layer 0 thickness 0 and black and, for a
            // group, does the same for every nested leaf.
            int shapeCount = wmfDocument.LayerList[0].ShapeList.Count;
            IxtadorShape lastShape = wmfDocument.LayerList[0].ShapeList[shapeCount - 1];
            lastShape.ShapeFlag = lastShape.ShapeFlag & ~IxtadorShapeFlags.None;
            lastShape.Thickness = 0;
            lastShape.Color = Color.Black.ToArgb();
            if (lastShape.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup groupShape = (IxtadorGroup)lastShape;
                SetShapeFlag(groupShape);
                SetThicknessOfShape(groupShape, 0);
                SetColorOfShape(groupShape, Color.Black.ToArgb());
            }
        }

        // Method used to process the create pen record
        private void CreatePen(byte[] readBuffer)
        {
            // Body layout as read here: handle index at 0, pen style at 4, width at 8, and red,
            // green and blue bytes at 16 to 18.
            ObjectFlags penStyle = (ObjectFlags)MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);
            currentPenWidth = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            // ApplyPenStyle may set isInvisiblePen from the style and multiplies currentPenWidth
            // by the current xScale, so the width is scaled when the pen is created, not when it
            // is selected.
            ApplyPenStyle(penStyle);

            int red = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 1);
            int green = MetafileReader.ConvertByteValueToInt(readBuffer, 17, 1);
            int blue = MetafileReader.ConvertByteValueToInt(readBuffer, 18, 1);
            Color penColor = Color.FromArgb(red, green, blue);
            // The record changes the current pen immediately, so shapes drawn before any
            // SelectObject already use this colour and width.
            currentPenColor = penColor.ToArgb();

            // Pure white marks the pen invisible. This runs after ApplyPenStyle, so white
            // overrides a visible style, while any other colour leaves the flag as ApplyPenStyle
            // set it.
            if (red == 255 && green == 255 && blue == 255)
            {
                isInvisiblePen = true;
            }

            int index = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            // Pen objects are tagged with TextAlignment.Center; SelectObject restores colour,
            // width and visibility from entries that carry this tag.
            GraphicObject penObject = new GraphicObject();
            penObject.graphicHandle = TextAlignment.Center;
            penObject.lineColor = currentPenColor;
            penObject.isInvisible = isInvisiblePen;
            penObject.lineWidth = currentPenWidth;
            TransferObject(penObject, index);
        }

        // Method used to process the extended create pen record
        private void ExtCreatePen(byte[] readBuffer)
        {
            // Extended pen layout as read here: handle index at 0, style at 20, width at 24, brush
            // style at 28 and colour bytes at 32 to 34.
            ObjectFlags penStyle = (ObjectFlags)MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4);
            int red = 0;
            int green = 0;
            int blue = 0;

            currentPenWidth = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            ApplyPenStyle(penStyle);

            int brushStyle = MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4);
            // Colour is read only for brush style 0. Any other style keeps the previous pen
            // colour, and because red, green and blue stay 0 the white test below does not fire.
            if (brushStyle == 0)
            {
                red = MetafileReader.ConvertByteValueToInt(readBuffer, 32, 1);
                green = MetafileReader.ConvertByteValueToInt(readBuffer, 33, 1);
                blue = MetafileReader.ConvertByteValueToInt(readBuffer, 34, 1);
                Color penColor = Color.FromArgb(red, green, blue);
                currentPenColor = penColor.ToArgb();
            }

            if (red == 255 && green == 255 && blue == 255)
            {
                isInvisiblePen = true;
            }

            int index = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            GraphicObject penObject = new GraphicObject();
            penObject.graphicHandle = TextAlignment.Center;
            penObject.lineColor = currentPenColor;
            penObject.isInvisible = isInvisiblePen;
            penObject.lineWidth = currentPenWidth;
            TransferObject(penObject, index);
        }

        // Method used to process the create brush record
        private void CreateBrushIndirect(byte[] readBuffer)
        {
            // Body layout as read here: handle index at 0, brush style at 4 and colour bytes at 8
            // to 10.
            int index = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            int brushStyle = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);

            // Bit 0 of the style marks a brush that draws nothing. Example: style 1 sets
            // isInvisibleFill and style 0 clears it.
            if ((brushStyle & 1) == 1)
            {
                isInvisibleFill = true;
            }
            else
            {
                isInvisibleFill = false;
            }

            int red = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 1);
            int green = MetafileReader.ConvertByteValueToInt(readBuffer, 9, 1);
            int blue = MetafileReader.ConvertByteValueToInt(readBuffer, 10, 1);

            // A white brush is treated as no fill at all, whatever its style.
            if (red == 255 && green == 255 && blue == 255)
            {
                isInvisibleFill = true;
                isCurrentlyFilled = false;
            }

            // A visible brush turns filling on at once, so the next shape is filled even if no
            // SelectObject follows.
            if (isInvisibleFill == false)
            {
                isCurrentlyFilled = true;
            }

            // Brush objects are tagged with TextAlignment.Top and store only whether they fill;
            // SelectObject copies that flag back.
            GraphicObject brushObject = new GraphicObject();
            brushObject.graphicHandle = TextAlignment.Top;
            brushObject.isFilled = isCurrentlyFilled;
            TransferObject(brushObject, index);
        }

        // Method used to read the text color record
        private void SetTextColor(byte[] readBuffer)
        {
            // Only the red, green and blue bytes are read; Color.FromArgb supplies full alpha, and
            // the result colours the groups built from exploded text.
            int red = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 1);
            int green = MetafileReader.ConvertByteValueToInt(readBuffer, 1, 1);
            int blue = MetafileReader.ConvertByteValueToInt(readBuffer, 2, 1);
            Color textColor = Color.FromArgb(red, green, blue);
            currentFillColor = textColor.ToArgb();
        }

        // Method used to read the map mode record
        private void SetMapMode(byte[] readBuffer)
        {
            // Every mode first sets a bottom-to-top Y axis; the text, isotropic and anisotropic
            // modes switch back to top-to-bottom, which also decides whether
            // TransferShapeFromMMTextMappingMode flips points.
            MapModeOfFile = (MapMode)MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            YAxisOrientation = YAxisOrientation.BottomToTop;

            if (MapModeOfFile == MapMode.MMAnisoTropic)
            {
                // The isotropic and anisotropic modes keep the current scales here;
                // CalculateXandYScale sets them when extent records arrive.
                YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MMIsoTropic)
            {
                YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MmhiEnglish)
            {
                // Each fixed mode sets one scale for both axes equal to its logical unit in
                // inches: 0.001 for MmhiEnglish, 0.0003937 (0.01 mm) for MmhiMetric, 0.01 for
                // MmloEnglish, 0.003937 (0.1 mm) for MMLOMetric, 1/1440 for MMTwips and 1/96 for
                // MMText. The offsets are not recomputed here.
                xScale = 0.001f;
                yScale = xScale;
            }
            else if (MapModeOfFile == MapMode.MmhiMetric)
            {
                xScale = 0.0003937f;
                yScale = xScale;
            }
            else if (MapModeOfFile == MapMode.MmloEnglish)
            {
                xScale = 0.01f;
                yScale = xScale;
            }
            else if (MapModeOfFile == MapMode.MMLOMetric)
            {
                xScale = 0.003937f;
                yScale = xScale;
            }
            else if (MapModeOfFile == MapMode.MMTwips)
            {
                xScale = 0.00069444446f;
                yScale = xScale;
            }
            else if (MapModeOfFile == MapMode.MMText)
            {
                xScale = 0.010416667f;
                yScale = xScale;
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            }
        }

        // Method used to process the save record
        private void SaveDC()
        {
            // The snapshot holds the world transform, fill flag, pen colour, width and visibility,
            // font, offsets and scales; extents, origins, text colour, alignment and
            // isInvisibleFill are not part of it.
            State nowState = new State();
            nowState.GraphicMode = this.graphicMode;
            nowState.FilledPolygon = this.isCurrentlyFilled;
            nowState.PenColor = this.currentPenColor;
            nowState.FontDetails = this.currentFont;
            nowState.PenWidth = this.currentPenWidth;
            nowState.InvisiblePen = this.isInvisiblePen;
            nowState.XMove = this.xMove;
            nowState.YMove = this.yMove;
            nowState.XScale = this.xScale;
            nowState.YScale = this.yScale;


            this.stateList.Add(nowState);
            // stateIndex rises with every push so it stays equal to stateList.Count, which the
            // relative index in RestoreDC relies on.
            this.stateIndex += 1;
        }

        // Method used to process the restore record
        private void RestoreDC(byte[] readBuffer)
        {
            // The record holds a relative index, normally negative, where -1 means the most recent
            // save.
            int savedStateToRestore = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            int savedStateIndex = this.stateIndex;
            // Example: after three saves stateIndex is 3; -1 targets index 2, the newest snapshot,
            // and -2 targets index 1. Zero or a positive value reaches Count or beyond, so such a
            // record is ignored.
            int targetStateIndex = savedStateIndex + savedStateToRestore;
            if (targetStateIndex < 0 || targetStateIndex >= stateList.Count)
            {
                return;
            }

            this.stateIndex = targetStateIndex;

            State restoredState = stateList[this.stateIndex];

            this.graphicMode = restoredState.GraphicMode;
            this.isCurrentlyFilled = restoredState.FilledPolygon;
            this.currentPenColor = restoredState.PenColor;
            this.currentFont = restoredState.FontDetails;
            this.currentPenWidth = restoredState.PenWidth;
            this.isInvisiblePen = restoredState.InvisiblePen;
            this.xMove = restoredState.XMove;
            this.yMove = restoredState.YMove;
            this.xScale = restoredState.XScale;
            this.yScale = restoredState.YScale;

            // Pops as many snapshots as the magnitude of the value, including the one just
            // restored. Example: with three saves and -2, indices 2 and 1 are removed, leaving one
            // snapshot and stateIndex 1.
            int absoluteStateValue = 0;
            while (absoluteStateValue < System.Math.Abs(savedStateToRestore))
            {
                stateList.RemoveAt(savedStateIndex - 1);
                savedStateIndex -= 1;
                absoluteStateValue += 1;
            }
        }

        // Method used to process the world transform record
        private void SetXForm(byte[] readBuffer)
        {
            // Six floats in EM11, EM12, EM21, EM22, EDx, EDy order replace the world transform
            // outright.
            graphicMode.EM11 = BitConverter.ToSingle(readBuffer, 0);
            graphicMode.EM12 = BitConverter.ToSingle(readBuffer, 4);
            graphicMode.EM21 = BitConverter.ToSingle(readBuffer, 8);
            graphicMode.EM22 = BitConverter.ToSingle(readBuffer, 12);
            graphicMode.EDx = BitConverter.ToSingle(readBuffer, 16);
            graphicMode.EDy = BitConverter.ToSingle(readBuffer, 20);
        }

        // Method used to process the modify world transform record
        private void ModifyWorldTransform(byte[] readBuffer)
        {
            XForm intermediateMatrix;
            intermediateMatrix = new XForm();
            XForm selectedMode;
            selectedMode = new XForm();

            intermediateMatrix.EM11 = BitConverter.ToSingle(readBuffer, 0);
            intermediateMatrix.EM12 = BitConverter.ToSingle(readBuffer, 4);
            intermediateMatrix.EM21 = BitConverter.ToSingle(readBuffer, 8);
            intermediateMatrix.EM22 = BitConverter.ToSingle(readBuffer, 12);
            intermediateMatrix.EDx = BitConverter.ToSingle(readBuffer, 16);
            intermediateMatrix.EDy = BitConverter.ToSingle(readBuffer, 20);

            // The mode at offset 24 chooses how the record's matrix meets the current one: 1
            // resets to identity, 2 multiplies it on the left, 3 on the right, and any other value
            // replaces the transform.
            int nMode = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);

            if (nMode == 1)
            {
                graphicMode.EM11 = 1;
                graphicMode.EM22 = 1;
                graphicMode.EM12 = 0;
                graphicMode.EM21 = 0;
                graphicMode.EDx = 0;
                graphicMode.EDy = 0;
            }
            else if (nMode == 2)
            {
                // Left multiply, new = record × current. Example: a current scale of 2 (EM11 =
                // EM22 = 2) and a record translating EDx 5 give EDx = 2 × 5 = 10, so the
                // translation is itself scaled.
                selectedMode.EM11 = intermediateMatrix.EM11 * graphicMode.EM11 + intermediateMatrix.EM12 * graphicMode.EM21;
                selectedMode.EM21 = intermediateMatrix.EM21 * graphicMode.EM11 + intermediateMatrix.EM22 * graphicMode.EM21;
                selectedMode.EM12 = intermediateMatrix.EM11 * graphicMode.EM12 + intermediateMatrix.EM12 * graphicMode.EM22;
                selectedMode.EM22 = intermediateMatrix.EM21 * graphicMode.EM12 + intermediateMatrix.EM22 * graphicMode.EM22;
                selectedMode.EDx  = graphicMode.EM11 * intermediateMatrix.EDx  + graphicMode.EM21 * intermediateMatrix.EDy  + graphicMode.EDx;
                selectedMode.EDy  = graphicMode.EM12 * intermediateMatrix.EDx  + graphicMode.EM22 * intermediateMatrix.EDy  + graphicMode.EDy;
                graphicMode = selectedMode;
            }
            else if (nMode == 3)
            {
                // Right multiply, new = current × record. With the same scale of 2 and translation
                // of 5 the result keeps EDx 5 and EM11 2, so the translation applies after the
                // scale.
                selectedMode.EM11 = graphicMode.EM11 * intermediateMatrix.EM11 + graphicMode.EM12 * intermediateMatrix.EM21;
                selectedMode.EM21 = graphicMode.EM21 * intermediateMatrix.EM11 + graphicMode.EM22 * intermediateMatrix.EM21;
                selectedMode.EM12 = graphicMode.EM11 * intermediateMatrix.EM12 + graphicMode.EM12 * intermediateMatrix.EM22;
                selectedMode.EM22 = graphicMode.EM21 * intermediateMatrix.EM12 + graphicMode.EM22 * intermediateMatrix.EM22;
                selectedMode.EDx = graphicMode.EDx * intermediateMatrix.EM11 + graphicMode.EDy * intermediateMatrix.EM21 + intermediateMatrix.EDx;
                selectedMode.EDy = graphicMode.EDx * intermediateMatrix.EM12 + graphicMode.EDy * intermediateMatrix.EM22 + intermediateMatrix.EDy;
                graphicMode = selectedMode;
            }
            else
            {
                // Any other mode value replaces the transform with the record's matrix, read from
                // the same six floats.
                graphicMode = intermediateMatrix;
            }
        }

        // Method used to process the close figure record
        private void CloseFigure()
        {
            // Builds the closing segment from the pen position back to the point of the last
            // MoveTo.
            IxtadorLine createdShape = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            createdShape.StartPoint.X = currentPointForDrawing.X;
            createdShape.StartPoint.Y = currentPointForDrawing.Y;

            createdShape.EndPoint.X = currentPointForMM.X;
            createdShape.EndPoint.Y = currentPointForMM.Y;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            // A figure that already ends at its start adds no zero-length line, but isClosed is
            // still set so the combiner closes the result.
            if (createdShape.StartPoint.EqualXY(createdShape.EndPoint) == false)
            {
                // Transformed now, with the world transform in force at this record, like every
                // queued segment.
                createdShape = (IxtadorLine)TransformMetafileShape(createdShape);
                shapeListForCombining.Add(createdShape);
            }

            isClosed = true;

            // The figure is flushed only when isFirstSegment is set, by a To record or an earlier
            // MoveTo; otherwise the segments wait for the next flush.
            if (isFirstSegment)
            {
                if (shapeListForCombining.Count > 0)
                {
                    CombineShapes();
                }

                isFirstSegment = false;
            }
        }

        // Method used to read the move to record
        private void ReadMoveToRecord(byte[] readBuffer)
        {
            // Moves the pen without drawing; the Y value goes through YCoordinate like every
            // coordinate read from the stream.
            currentPointForDrawing.X = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            currentPointForDrawing.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));

            // When isFirstSegment is set, the queued segments are combined into a finished figure;
            // otherwise the flag is set here, so the next MoveTo flushes whatever has been queued
            // by then.
            if (isFirstSegment)
            {
                if (shapeListForCombining.Count > 0)
                {
                    CombineShapes();
                }

                isFirstSegment = false;
            }
            else
            {
                isFirstSegment = true;
            }

            // The figure start used by CloseFigure follows every MoveTo.
            currentPointForMM.X = currentPointForDrawing.X;
            currentPointForMM.Y = currentPointForDrawing.Y;
        }

        // Method used to read the line to record
        private IxtadorLine ReadLineToRecord(byte[] readBuffer)
        {
            // Queues a line from the pen position to the record's point and returns null, so
            // nothing is emitted until the segments are combined.
            IxtadorLine createdShape = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            // Marks that the figure has content, so the next MoveTo or CloseFigure flushes it.
            isFirstSegment = true;

            createdShape.StartPoint.X = currentPointForDrawing.X;
            createdShape.StartPoint.Y = currentPointForDrawing.Y;

            createdShape.EndPoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            createdShape.EndPoint.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));

            // The pen position advances in untransformed coordinates, before the line itself is
            // transformed below.
            currentPointForDrawing.X = createdShape.EndPoint.X;
            currentPointForDrawing.Y = createdShape.EndPoint.Y;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            createdShape = (IxtadorLine)TransformMetafileShape(createdShape);

            shapeListForCombining.Add(createdShape);

            return null;
        }

        // Method used to read the arc record
        private IxtadorEllipticalArc ReadArcRecord(byte[] readBuffer)
        {
            float arcEllipseLeftInPixel;
            float arcEllipseTopInPixel;
            float arcEllipseRightInPixel;
            float arcEllipseBottomInPixel;
            float arcStartXPosition;
            float arcStartYPosition;
            float arcEndXPosition;
            float arcEndYPosition;
            float angle;
            
            IxtadorEllipticalArc createdShape = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

            // Body layout as read here: box left, top, right and bottom at 0 to 12, start radial
            // point at 16 and 20, end radial point at 24 and 28; each Y goes through YCoordinate.
            arcEllipseLeftInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            arcEllipseTopInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            arcEllipseRightInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            arcEllipseBottomInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));
            arcStartXPosition = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            arcStartYPosition = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4));
            arcEndXPosition = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            arcEndYPosition = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4));

            // Equal width and height make a circular arc. Example: a box 0..10 by 0..10 gives
            // centre (5, 5) and radius 5.
            if ((arcEllipseRightInPixel - arcEllipseLeftInPixel) == Math.Abs(arcEllipseBottomInPixel - arcEllipseTopInPixel))
            {
                createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                createdShape.CenterPoint.X = (arcEllipseRightInPixel + arcEllipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (arcEllipseBottomInPixel + arcEllipseTopInPixel) / 2;
                createdShape.MajorLength = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                createdShape.AxisAngle = 0;
                createdShape.RatioMinorMajor = 1;
                // Atan2 returns -π..π, and negative results get 2π added so both angles lie in
                // 0..2π. Example: a start point straight below the centre gives -π/2, stored as
                // 3π/2.
                angle = (float)System.Math.Atan2(arcStartYPosition - createdShape.CenterPoint.Y, arcStartXPosition - createdShape.CenterPoint.X);
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.StartAngle = angle;
                angle = (float)System.Math.Atan2(arcEndYPosition - createdShape.CenterPoint.Y, arcEndXPosition - createdShape.CenterPoint.X);
                angle = angle < 0 ? 2 * PI + angle : angle;
                // The sweep is end minus start without wrapping, so it is negative when the end
                // angle is smaller. Example: start 3π/2 and end π/2 give -π.
                createdShape.SweepAngle = angle - createdShape.StartAngle;
            }
            else
            {
                createdShape.CenterPoint.X = (arcEllipseRightInPixel + arcEllipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (arcEllipseBottomInPixel + arcEllipseTopInPixel) / 2;
                createdShape.AxisAngle = 0;
                float minorAxis, majorAxis;
                // The longer half-axis becomes the major length; when the vertical one is longer
                // the axis turns by π/2 and the angles are measured from it. Example: a box 0..10
                // by 0..20 gives major 10, minor 5, ratio 0.5 and axis π/2.
                if (Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y) < Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X))
                {
                    minorAxis = Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y);
                    majorAxis = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                }
                else
                {
                    minorAxis = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                    majorAxis = Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y);
                    createdShape.AxisAngle = PI / 2;
                }
                createdShape.MajorLength = majorAxis;
                createdShape.RatioMinorMajor = minorAxis / majorAxis;
                angle = (float)System.Math.Atan2(arcStartYPosition - createdShape.CenterPoint.Y, arcStartXPosition - createdShape.CenterPoint.X) - createdShape.AxisAngle;
                angle = angle < 0 ? 2 * PI + angle : angle;
                // ComputeSweepAngle converts the polar angle of each radial point into the angle
                // value stored on the elliptical arc, using the minor-to-major ratio.
                createdShape.StartAngle = ComputeSweepAngle(angle, createdShape.RatioMinorMajor);
                angle = (float)System.Math.Atan2(arcEndYPosition - createdShape.CenterPoint.Y, arcEndXPosition - createdShape.CenterPoint.X) - createdShape.AxisAngle;
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.SweepAngle = ComputeSweepAngle(angle, createdShape.RatioMinorMajor) - createdShape.StartAngle;
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            // While a path is open the arc is kept with zero thickness and ShapeFlag None for
            // EndPath, and the null return stops the main loop from emitting it.
            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the arc to record
        private IxtadorEllipticalArc ReadArcToRecord(byte[] readBuffer)
        {
            // Same geometry as ReadArcRecord, but the arc is queued as a connected segment instead
            // of being emitted or held for a path.
            IxtadorEllipticalArc createdShape = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            isFirstSegment = true;

            float arcEllipseLeftInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            float arcEllipseTopInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            float arcEllipseRightInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            float arcEllipseBottomInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));
            float arcStartXPosition = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            float arcStartYPosition = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4));
            float arcEndXPosition = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            float arcEndYPosition = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4));

            float angle;
            if ((arcEllipseRightInPixel - arcEllipseLeftInPixel) == Math.Abs(arcEllipseBottomInPixel - arcEllipseTopInPixel))
            {
                createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);
                createdShape.CenterPoint.X = (arcEllipseRightInPixel + arcEllipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (arcEllipseBottomInPixel + arcEllipseTopInPixel) / 2;
                createdShape.MajorLength = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                createdShape.AxisAngle = 0;
                createdShape.RatioMinorMajor = 1;
                angle = (float)System.Math.Atan2(arcStartYPosition - createdShape.CenterPoint.Y, arcStartXPosition - createdShape.CenterPoint.X);
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.StartAngle = angle;
                angle = (float)System.Math.Atan2(arcEndYPosition - createdShape.CenterPoint.Y, arcEndXPosition - createdShape.CenterPoint.X);
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.SweepAngle = angle - createdShape.StartAngle;
            }
            else
            {
                createdShape.CenterPoint.X = (arcEllipseRightInPixel + arcEllipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (arcEllipseBottomInPixel + arcEllipseTopInPixel) / 2;
                createdShape.AxisAngle = 0;
                float minorAxis, majorAxis;
                if (Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y) < Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X))
                {
                    minorAxis = Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y);
                    majorAxis = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                }
                else
                {
                    minorAxis = Math.Abs(arcEllipseRightInPixel - createdShape.CenterPoint.X);
                    majorAxis = Math.Abs(arcEllipseBottomInPixel - createdShape.CenterPoint.Y);
                    createdShape.AxisAngle = PI / 2;
                }

                createdShape.MajorLength = majorAxis;
                createdShape.RatioMinorMajor = minorAxis / majorAxis;
                angle = (float)System.Math.Atan2(arcStartYPosition - createdShape.CenterPoint.Y, arcStartXPosition - createdShape.CenterPoint.X) - createdShape.AxisAngle;
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.StartAngle = ComputeSweepAngle(angle, createdShape.RatioMinorMajor);
                angle = (float)System.Math.Atan2(arcEndYPosition - createdShape.CenterPoint.Y, arcEndXPosition - createdShape.CenterPoint.X) - createdShape.AxisAngle;
                angle = angle < 0 ? 2 * PI + angle : angle;
                createdShape.SweepAngle = ComputeSweepAngle(angle, createdShape.RatioMinorMajor) - createdShape.StartAngle;
            }

            // The pen moves to the end radial point from the record, in untransformed coordinates.
            currentPointForDrawing.X = arcEndXPosition;
            currentPointForDrawing.Y = arcEndYPosition;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            // Transformed at queue time, like LineTo segments, so later transform changes do not
            // affect it.
            createdShape = (IxtadorEllipticalArc)TransformMetafileShape(createdShape);

            shapeListForCombining.Add(createdShape);

            return null;
        }

        // Method used to read the ellipse record
        private IxtadorEllipticalArc ReadEllipseRecord(byte[] readBuffer)
        {
            IxtadorEllipticalArc createdShape = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            // Bounding box at offsets 0 to 12; the result is always a full 0..2π arc.
            float ellipseLeftInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            float ellipseTopInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            float ellipseRightInPixel = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            float ellipseBottomInPixel = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));

            // This test uses top minus bottom without an absolute value, so a circle is detected
            // only when that difference is positive and equal to the width.
            if ((ellipseRightInPixel - ellipseLeftInPixel) == (ellipseTopInPixel - ellipseBottomInPixel))
            {
                createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                createdShape.CenterPoint.X = (ellipseRightInPixel + ellipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (ellipseBottomInPixel + ellipseTopInPixel) / 2;
                createdShape.MajorLength = Math.Abs(createdShape.CenterPoint.X - ellipseLeftInPixel);
                createdShape.RatioMinorMajor = 1;
                createdShape.StartAngle = 0;
                createdShape.SweepAngle = 2 * PI;
                createdShape.AxisAngle = 0;
            }
            else
            {
                createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                createdShape.CenterPoint.X = (ellipseRightInPixel + ellipseLeftInPixel) / 2;
                createdShape.CenterPoint.Y = (ellipseBottomInPixel + ellipseTopInPixel) / 2;
                createdShape.AxisAngle = 0;
                float minorAxis, majorAxis;
                // Half-axes are taken as signed differences. Example: left 0, right 10, bottom 0,
                // top 20 give centre (5, 10); the vertical 10 exceeds the horizontal 5, so major
                // 10, minor 5, ratio 0.5 and axis π/2.
                if (Math.Abs(createdShape.CenterPoint.Y - ellipseBottomInPixel) < Math.Abs(ellipseRightInPixel - createdShape.CenterPoint.X))
                {
                    minorAxis = createdShape.CenterPoint.Y - ellipseBottomInPixel;
                    majorAxis = ellipseRightInPixel - createdShape.CenterPoint.X;
                }
                else
                {
                    minorAxis = ellipseRightInPixel - createdShape.CenterPoint.X;
                    majorAxis = createdShape.CenterPoint.Y - ellipseBottomInPixel;
                    createdShape.AxisAngle = PI / 2;
                }

                createdShape.MajorLength = majorAxis;
                createdShape.RatioMinorMajor = minorAxis / majorAxis;
                createdShape.StartAngle = 0;
                createdShape.SweepAngle = 2 * PI;
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the chord record
        private IxtadorPath ReadChordRecord(byte[] readBuffer)
        {
            // A chord is an arc plus the straight line joining its two radial points, combined
            // into one closed path.
            IxtadorPath createdShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorPoint segmentStartPoint = new IxtadorPoint();
            IxtadorPoint segmentEndPoint = new IxtadorPoint();
            IxtadorEllipticalArc ellipseArcSegment = null;

            // ReadArcRecord parses the same body layout and supplies the arc subpath.
            ellipseArcSegment = ReadArcRecord(readBuffer);
            segmentStartPoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            segmentStartPoint.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4));
            segmentEndPoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            segmentEndPoint.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4));

            // The line runs from the start radial point to the end radial point, and setting
            // Closed joins the figure.
            IxtadorPolyline lineSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            lineSegment.Vertices.Add(new IxtadorPoint(segmentStartPoint.X, segmentStartPoint.Y));
            lineSegment.Vertices.Add(new IxtadorPoint(segmentEndPoint.X, segmentEndPoint.Y));

            createdShape.StartPointOfPath = segmentStartPoint.Clone();
            createdShape.SubpathList.Add(new EllipticalArcSubpath(ellipseArcSegment));
            createdShape.SubpathList.Add(new PolylineSubpath(lineSegment));
            createdShape.Closed = true;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the pie record
        private IxtadorPath ReadPieRecord(byte[] readBuffer)
        {
            float segmentStartX, segmentStartY, segmentEndX, segmentEndY;
            IxtadorPoint segmentStartPoint = new IxtadorPoint();
            IxtadorPoint segmentEndPoint = new IxtadorPoint();

            IxtadorPath createdShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            
            IxtadorEllipticalArc ellipseArcSegment = null;

            ellipseArcSegment = ReadArcRecord(readBuffer);
            // The box corners are read again only to find the centre of the pie.
            segmentStartX = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            segmentStartY =  YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            segmentEndX = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            segmentEndY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));
            segmentStartPoint.X = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            segmentStartPoint.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4));
            segmentEndPoint.X= MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            segmentEndPoint.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4));

            IxtadorPolyline lineSegment = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            lineSegment.Vertices.Add(new IxtadorPoint(segmentStartPoint.X, segmentStartPoint.Y));
            // The polyline goes start radial point, box centre, end radial point, forming the two
            // radii. Example: a box 0..10 by 0..10 puts the middle vertex at (5, 5).
            lineSegment.Vertices.Add(new IxtadorPoint((segmentStartX + segmentEndX) / 2, (segmentStartY + segmentEndY) / 2));
            lineSegment.Vertices.Add(new IxtadorPoint(segmentEndPoint.X, segmentEndPoint.Y));

            createdShape.StartPointOfPath = segmentStartPoint.Clone();
            createdShape.SubpathList.Add(new EllipticalArcSubpath(ellipseArcSegment));
            createdShape.SubpathList.Add(new PolylineSubpath(lineSegment));
            createdShape.Closed = true;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the poly bezier record
        private IxtadorBezierPath ReadBezierRecord(byte[] readBuffer)
        {
            float vertexPointX, vertexPointY;
            int controlPointsStep = 0;
            int segmentsCounter = 0;

            int segmentsCount = 0;
            // Body layout as read here: point count at 16, then points from 20, 8 bytes each
            // (4-byte x then y). The first point starts the curve and each following triple is one
            // cubic segment. Example: 7 points give 2 segments.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            segmentsCount = numberOfPoints / 3;

            IxtadorBezierPath createdShape = null;
            IxtadorPoint[] segmentsTemporaryContainer = new IxtadorPoint[3];
            
            // With fewer than three points no shape is built.
            if (segmentsCount != 0)
            {
                createdShape = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                for (int i = 20; i < (numberOfPoints * 8) + 20; i += 8)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 4, 4));

                    // The first point is the curve start and gets its own connection mode.
                    if (i == 20)
                    {
                        createdShape.ControlPoints.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                        createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                        continue;
                    }

                    segmentsTemporaryContainer[controlPointsStep] = new IxtadorPoint(vertexPointX, vertexPointY);

                    // A full triple adds two control points and an end point; the connection mode
                    // between segments is added only when another segment follows. Example: 7
                    // points give a start mode, one between and the final one, 3 in all.
                    if (controlPointsStep == 2)
                    {
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[0]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[1]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[2]);

                        segmentsCounter += 1;
                        if (segmentsCounter < segmentsCount)
                        {
                            createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                            controlPointsStep = 0;
                        }
                    }
                    else
                    {
                        controlPointsStep += 1;
                    }
                }

                if (isInvisiblePen)
                {
                    createdShape.ShapeFlag = IxtadorShapeFlags.None;
                }

                // Connection mode for the final end point.
                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to process the poly bezier to record
        private IxtadorBezierPath ReadBezierToRecord(byte[] readBuffer)
        {
            float vertexPointX, vertexPointY;
            int controlPointsStep = 0;
            int segmentsCounter = 0;

            int segmentsCount = 0;
            IxtadorPoint[] segmentsTemporaryContainer = new IxtadorPoint[3];

            IxtadorBezierPath createdShape = null;

            // Unlike the plain Bézier record, the pen position is the implicit first point, so
            // every point in the record belongs to a triple. Example: 6 points give 2 segments and
            // 7 control points.
            isFirstSegment = true;

            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            segmentsCount = numberOfPoints / 3;
            
            if (segmentsCount != 0)
            {
                createdShape = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

                createdShape.ControlPoints.Add(new IxtadorPoint(currentPointForDrawing.X, currentPointForDrawing.Y));
                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);

                for (int i = 20; i < (numberOfPoints * 8) + 20; i += 8)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 4, 4));

                    segmentsTemporaryContainer[controlPointsStep] = new IxtadorPoint(vertexPointX, vertexPointY);

                    if (controlPointsStep == 2)
                    {
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[0]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[1]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[2]);

                        segmentsCounter += 1;
                        if (segmentsCounter < segmentsCount)
                        {
                            createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                            // Set to -1 because the shared increment below brings it back to 0 for
                            // the next triple.
                            controlPointsStep = -1;
                        }
                        else
                        {
                            // After the last full triple the pen moves to its end point and the
                            // loop stops, so trailing points that do not fill a triple are not
                            // read.
                            currentPointForDrawing.X = vertexPointX;
                            currentPointForDrawing.Y = vertexPointY;
                            break;
                        }
                    }

                    controlPointsStep += 1;
                }

                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);

                if (isInvisiblePen)
                {
                    createdShape.ShapeFlag = IxtadorShapeFlags.None;
                }

                // Queued like the other To segments; CombineShapes joins consecutive Bézier paths
                // into one.
                createdShape = (IxtadorBezierPath)TransformMetafileShape(createdShape);

                shapeListForCombining.Add(createdShape);
            }

            return null;
        }

        // Method used to read the 16 bit poly bezier record
        private IxtadorBezierPath ReadBezier16Record(byte[] readBuffer)
        {
            float vertexPointX, vertexPointY;
            int controlPointsStep = 0;
            int segmentsCounter = 0;

            int segmentsCount = 0;
            IxtadorPoint[] segmentsTemporaryContainer = new IxtadorPoint[3];
            IxtadorBezierPath createdShape = null;

            // Same logic as ReadBezierRecord, but each point is 4 bytes: a 2-byte x then a 2-byte
            // y.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            segmentsCount = numberOfPoints / 3;

            if (segmentsCount != 0)
            {
                createdShape = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                for (int i = 20; i < (numberOfPoints * 4) + 20; i += 4)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 2);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 2, 2));

                    if (i == 20)
                    {
                        createdShape.ControlPoints.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                        createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                        continue;
                    }

                    segmentsTemporaryContainer[controlPointsStep] = new IxtadorPoint(vertexPointX, vertexPointY);

                    if (controlPointsStep == 2)
                    {
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[0]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[1]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[2]);

                        segmentsCounter += 1;
                        if (segmentsCounter < segmentsCount)
                        {
                            createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                            controlPointsStep = 0;
                        }
                    }
                    else
                    {
                        controlPointsStep += 1;
                    }
                }

                if (isInvisiblePen)
                {
                    createdShape.ShapeFlag = IxtadorShapeFlags.None;
                }

                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to process the 16 bit poly bezier to record
        private IxtadorBezierPath ReadBezierTo16Record(byte[] readBuffer)
        {
            float vertexPointX, vertexPointY;
            int controlPointsStep = 0;
            int segmentsCounter = 0;

            int segmentsCount = 0;
            IxtadorPoint[] segmentsTemporaryContainer = new IxtadorPoint[3];
            IxtadorBezierPath createdShape = null;

            isFirstSegment = true;

            // 16-bit form of ReadBezierToRecord. It tests the point count rather than the segment
            // count and does not stop after the last triple, though the pen still moves to that
            // triple's end point.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);

            if (numberOfPoints != 0)
            {
                segmentsCount = numberOfPoints / 3;

                createdShape = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                createdShape.ControlPoints.Add(new IxtadorPoint(currentPointForDrawing.X, currentPointForDrawing.Y));

                for (int i = 20; i < (numberOfPoints * 4) + 20; i += 4)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 2);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 2, 2));

                    segmentsTemporaryContainer[controlPointsStep] = new IxtadorPoint(vertexPointX, vertexPointY);

                    if (controlPointsStep == 2)
                    {
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[0]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[1]);
                        createdShape.ControlPoints.Add(segmentsTemporaryContainer[2]);

                        segmentsCounter += 1;
                        if (segmentsCounter < segmentsCount)
                        {
                            controlPointsStep = -1;
                            createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);
                        }
                        else
                        {
                            currentPointForDrawing.X = vertexPointX;
                            currentPointForDrawing.Y = vertexPointY;
                        }
                    }

                    controlPointsStep += 1;
                }

                createdShape.ConnectionModes.Add(BezierConnectionMode.Smooth);

                if (isInvisiblePen)
                {
                    createdShape.ShapeFlag = IxtadorShapeFlags.None;
                }

                createdShape = (IxtadorBezierPath)TransformMetafileShape(createdShape);

                shapeListForCombining.Add(createdShape);
            }

            return null;
        }

        // Method used to read the polygon record
        private IxtadorPolyline ReadPolygonRecord(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            
            float vertexPointX = 0;
            float vertexPointY = 0;
            // Point count at 16 and 8-byte points from 20; the loop bound 20 + 8 × count walks
            // exactly count points.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
           
            for (int i = 20; i < (numberOfPoints * 8) + 20; i += 8)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 4, 4));

                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            // Only three or more vertices make a closed polygon; one or two vertices stay an open
            // polyline.
            if (createdShape.Vertices.Count > 2)
            {
                createdShape.Closed = true;
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the 16 bit polygon record
        private IxtadorPolyline ReadPolygon16Record(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float vertexPointX = 0;
            float vertexPointY = 0;

            // 16-bit form with 4-byte points and the same closing rule.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
           
            for (int i = 20; i < (numberOfPoints * 4) + 20; i += 4)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 2);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 2, 2));

                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            if (createdShape.Vertices.Count > 2)
            {
                createdShape.Closed = true;
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the polyline record
        private IxtadorPolyline ReadPolylineRecord(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            
            float vertexPointX = 0;
            float vertexPointY = 0;

            // Same layout as the polygon reader, but the result is left open.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            
            for (int i = 20; i < (numberOfPoints * 8) + 20; i += 8)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 4, 4));

                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to process the polyline to record
        private IxtadorPolyline ReadPolylineToRecord(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float vertexPointX = 0;
            float vertexPointY = 0;

            // Starts from the pen position, adds the record's points and queues the result as a
            // connected segment.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);

            isFirstSegment = true;

            createdShape.Vertices.Add(new IxtadorPoint(currentPointForDrawing.X, currentPointForDrawing.Y));

            for (int i = 20; i < (numberOfPoints * 8) + 20; i += 8)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 4, 4));

                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            // The pen moves to the last point read; with a zero count the loop never runs and the
            // pen goes to (0, 0), the initial values of these locals.
            currentPointForDrawing.X = vertexPointX;
            currentPointForDrawing.Y = vertexPointY;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            createdShape = (IxtadorPolyline)TransformMetafileShape(createdShape);

            shapeListForCombining.Add(createdShape);

            return null;
        }

        // Method used to read the 16 bit polyline record
        private IxtadorPolyline ReadPolyline16Record(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            
            float vertexPointX = 0;
            float vertexPointY = 0;

            // 16-bit form with 4-byte points, left open like ReadPolylineRecord.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            
            for (int i = 20; i < (numberOfPoints * 4) + 20; i += 4)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 2);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 2, 2));

                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to process the 16 bit polyline to record
        private IxtadorPolyline ReadPolylineTo16Record(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            float vertexPointX = 0;
            float vertexPointY = 0;

            // 16-bit form of ReadPolylineToRecord with 4-byte points and the same pen update.
            int numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);

            isFirstSegment = true;

            createdShape.Vertices.Add(new IxtadorPoint(currentPointForDrawing.X, currentPointForDrawing.Y));

            for (int i = 20; i < (numberOfPoints * 4) + 20; i += 4)
            {
                vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, i, 2);
                vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, i + 2, 2));


                createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
            }

            currentPointForDrawing.X = vertexPointX;
            currentPointForDrawing.Y = vertexPointY;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            createdShape = (IxtadorPolyline)TransformMetafileShape(createdShape);

            shapeListForCombining.Add(createdShape);

            return null;
        }

        // Method used to read the poly polygon record
        private IxtadorShape ReadPolyPolygonRecord(byte[] readBuffer)
        {
            IxtadorGroup groupedShape = null;

            // Polygon count at 16; offset 20 is skipped; per-polygon point counts follow from 24,
            // then all points packed after them. Only more than one polygon builds a group.
            int numberOfPolygon = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            if (numberOfPolygon > 1)
            {
                groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }
            int numberOfPoints;
            float vertexPointX, vertexPointY;

            // Example: two polygons of 3 and 4 points have counts at 24 and 28, so points start at
            // 32; the first polygon uses bytes 32..55 and the second begins at 56.
            int pointsStartingPoint = 24 + (numberOfPolygon * 4);
            IxtadorPolyline createdShape;
            for (int i = 24; i < (numberOfPolygon * 4) + 24; i += 4)
            {
                createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);

                for (int j = pointsStartingPoint; j < (numberOfPoints * 8) + pointsStartingPoint; j += 8)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, j, 4);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, j + 4, 4));
                    createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                }

                if (createdShape.Vertices.Count > 2)
                {
                    createdShape.Closed = true;
                }

                pointsStartingPoint = (numberOfPoints * 8) + pointsStartingPoint;

                if (groupedShape != null)
                {
                    groupedShape.ShapeList.Add(createdShape);
                }
                else
                {
                    // A single polygon returns at once, before the path check below, so it is
                    // emitted directly even while a path is open.
                    if (isInvisiblePen)
                    {
                        createdShape.ShapeFlag = IxtadorShapeFlags.None;
                    }

                    return createdShape;
                }
            }

            if (isInvisiblePen)
            {
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            // While a path is open the whole group is held for EndPath, with every leaf given
            // thickness 0 and black.
            if (isInitialSet)
            {
                SetThicknessOfShape(groupedShape, 0);
                SetColorOfShape(groupedShape, Color.Black.ToArgb());
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(groupedShape);
                return null;
            }
            return groupedShape;
        }

        // Method used to read the 16 bit poly polygon record
        private IxtadorShape ReadPolyPolygon16Record(byte[] readBuffer)
        {
            IxtadorGroup groupedShape = null;

            // 16-bit form of ReadPolyPolygonRecord with 4-byte points and the same grouping and
            // path handling.
            int numberOfPolygon = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            if (numberOfPolygon > 1)
            {
                groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }
            int numberOfPoints;
            float vertexPointX, vertexPointY;

            int pointsStartingPoint = 24 + (numberOfPolygon * 4);
            IxtadorPolyline createdShape;
            for (int i = 24; i < (numberOfPolygon * 4) + 24; i += 4)
            {
                createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);

                for (int j = pointsStartingPoint; j < (numberOfPoints * 4) + pointsStartingPoint; j += 4)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, j, 2);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, j + 2, 2));
                    createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                }

                // Every part is closed here regardless of its vertex count, unlike the 32-bit
                // reader.
                createdShape.Closed = true;

                pointsStartingPoint = (numberOfPoints * 4) + pointsStartingPoint;

                if (groupedShape != null)
                {
                    groupedShape.ShapeList.Add(createdShape);
                }
                else
                {
                    if (isInvisiblePen)
                    {
                        createdShape.ShapeFlag = IxtadorShapeFlags.None;
                    }

                    return createdShape;
                }
            }

            if (isInvisiblePen)
            {
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                SetThicknessOfShape(groupedShape, 0);
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
                SetColorOfShape(groupedShape, Color.Black.ToArgb());
                shapeListUsedForTransferring.Add(groupedShape);
                return null;
            }

            return groupedShape;
        }

        // Method used to read the poly polyline record
        private IxtadorShape ReadPolyPolylineRecord(byte[] readBuffer)
        {
            IxtadorGroup groupedShape = null;

            // Same layout and grouping as the poly-polygon readers, but each part stays an open
            // polyline.
            int numberOfPolyline = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            if (numberOfPolyline > 1)
            {
                groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }
            int numberOfPoints;
            float vertexPointX, vertexPointY;

            int pointsStartingPoint = 24 + (numberOfPolyline * 4);
            IxtadorPolyline createdShape;
            for (int i = 24; i < (numberOfPolyline * 4) + 24; i += 4)
            {
                createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);

                for (int j = pointsStartingPoint; j < (numberOfPoints * 8) + pointsStartingPoint; j += 8)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, j, 4);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, j + 4, 4));
                    createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                }

                pointsStartingPoint = (numberOfPoints * 8) + pointsStartingPoint;

                if (groupedShape != null)
                {
                    groupedShape.ShapeList.Add(createdShape);
                }
                else
                {
                    if (isInvisiblePen)
                    {
                        createdShape.ShapeFlag = IxtadorShapeFlags.None;
                    }

                    return createdShape;
                }
            }

            if (isInvisiblePen)
            {
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                SetThicknessOfShape(groupedShape, 0);
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
                SetColorOfShape(groupedShape, Color.Black.ToArgb());
                shapeListUsedForTransferring.Add(groupedShape);
                return null;
            }

            return groupedShape;
        }

        // Method used to read the 16 bit poly polyline record
        private IxtadorShape ReadPolyPolyline16Record(byte[] readBuffer)
        {
            IxtadorGroup groupedShape = null;

            // 16-bit form of ReadPolyPolylineRecord with 4-byte points.
            int numberOfPolyline = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            if (numberOfPolyline > 1)
            {
                groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }
            int numberOfPoints;
            float vertexPointX, vertexPointY;

            int pointsStartingPoint = 24 + (numberOfPolyline * 4);
            for (int i = 24; i < (numberOfPolyline * 4) + 24; i += 4)
            {
                IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                numberOfPoints = MetafileReader.ConvertByteValueToInt(readBuffer, i, 4);

                for (int j = pointsStartingPoint; j < (numberOfPoints * 4) + pointsStartingPoint; j += 4)
                {
                    vertexPointX = MetafileReader.ConvertByteValueToInt(readBuffer, j, 2);
                    vertexPointY = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, j + 2, 2));
                    createdShape.Vertices.Add(new IxtadorPoint(vertexPointX, vertexPointY));
                }

                pointsStartingPoint = (numberOfPoints * 4) + pointsStartingPoint;

                if (groupedShape != null)
                {
                    groupedShape.ShapeList.Add(createdShape);
                }
                else
                {
                    if (isInvisiblePen)
                    {
                        createdShape.ShapeFlag = IxtadorShapeFlags.None;
                    }

                    return createdShape;
                }
            }

            if (isInvisiblePen)
            {
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                SetThicknessOfShape(groupedShape, 0);
                groupedShape.ShapeFlag = IxtadorShapeFlags.None;
                SetColorOfShape(groupedShape, Color.Black.ToArgb());
                shapeListUsedForTransferring.Add(groupedShape);
                return null;
            }

            return groupedShape;
        }

        // Method used to read the rectangle record
        private IxtadorShape ReadRectangleRecord(byte[] readBuffer)
        {
            IxtadorPolyline createdShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // Box corners at 0 to 12; the vertices run (x1,y1), (x2,y1), (x2,y2), (x1,y2), and
            // Closed joins the last to the first without a repeated vertex.
            float x1 = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            float y1 = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            float x2 = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            float y2 = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));
            createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
            createdShape.Vertices.Add(new IxtadorPoint(x1,y1));
            createdShape.Vertices.Add(new IxtadorPoint(x2,y1));
            createdShape.Vertices.Add(new IxtadorPoint(x2,y2));
            createdShape.Vertices.Add(new IxtadorPoint(x1,y2));

            createdShape.Closed = true;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdShape.Thickness = 0;
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdShape);
                return null;
            }

            return createdShape;
        }

        // Method used to read the round rectangle record
        private IxtadorShape ReadRoundRect(byte[] readBuffer)
        {
            // Builds a closed path of four edges and four quarter arcs; each piece is flipped,
            // world-transformed and flipped again here, the same steps TransformMetafileShape
            // applies.
            float x1 = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            float y1 = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4));
            float x2 = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            float y2 = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4));
            float heightOfEllipse;
            float widthOfEllipse;

            // Corner ellipse width and height at 16 and 20 are halved to radii. Example: 20 by 10
            // gives 10 and 5.
            widthOfEllipse = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4) / 2f;
            heightOfEllipse = MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4) / 2f;

            IxtadorEllipticalArc createdShape;

            IxtadorPolyline segmentLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // Right edge, from y2 + radius to y1 - radius; the corner centres at y1 - h and y2 + h
            // lie inside the box when y1 is the larger Y.
            segmentLine.Vertices.Add(new IxtadorPoint(x2, y2 + heightOfEllipse));
            segmentLine.Vertices.Add(new IxtadorPoint(x2, y1 - heightOfEllipse));
            TransferShapeFromMMTextMappingMode(segmentLine);
            segmentLine = (IxtadorPolyline)segmentLine.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(segmentLine);

            IxtadorPath createdPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            createdPath.SubpathList.Add(new PolylineSubpath(segmentLine));
            // The path starts at the first vertex of the transformed right edge.
            createdPath.StartPointOfPath = segmentLine.Vertices[0].Clone();

            IxtadorPoint centerPoint = new IxtadorPoint(x2 - widthOfEllipse, y1 - heightOfEllipse);
            // CreateCircularArc takes the vertical radius first and the horizontal one second, so
            // the major length is the horizontal radius and the ratio is height over width. This
            // arc spans 0..π/2 at the x2/y1 corner.
            createdShape = CreateCircularArc(centerPoint, heightOfEllipse, widthOfEllipse, 0, PI / 2);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdShape = (IxtadorEllipticalArc)createdShape.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdPath.SubpathList.Add(new EllipticalArcSubpath(createdShape));

            segmentLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            segmentLine.Vertices.Add(new IxtadorPoint(x2 - widthOfEllipse, y1));
            segmentLine.Vertices.Add(new IxtadorPoint(x1 + widthOfEllipse, y1));
            TransferShapeFromMMTextMappingMode(segmentLine);
            segmentLine = (IxtadorPolyline)segmentLine.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(segmentLine);
            createdPath.SubpathList.Add(new PolylineSubpath(segmentLine));

            centerPoint = new IxtadorPoint(x1 + widthOfEllipse, y1 - heightOfEllipse);
            // Second corner, π/2..π, at the x1/y1 corner.
            createdShape = CreateCircularArc(centerPoint, heightOfEllipse, widthOfEllipse, PI / 2, PI);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdShape = (IxtadorEllipticalArc)createdShape.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdPath.SubpathList.Add(new EllipticalArcSubpath(createdShape));

            segmentLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            segmentLine.Vertices.Add(new IxtadorPoint(x1, y1 - heightOfEllipse));
            segmentLine.Vertices.Add(new IxtadorPoint(x1, y2 + heightOfEllipse));
            TransferShapeFromMMTextMappingMode(segmentLine);
            segmentLine = (IxtadorPolyline)segmentLine.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(segmentLine);

            createdPath.SubpathList.Add(new PolylineSubpath(segmentLine));
            
            centerPoint = new IxtadorPoint(x1 + widthOfEllipse, y2 + heightOfEllipse);
            // Third corner, π..3π/2 (4.712389), at the x1/y2 corner.
            createdShape = CreateCircularArc(centerPoint, heightOfEllipse, widthOfEllipse, PI, 4.712389f);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdShape = (IxtadorEllipticalArc)createdShape.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdPath.SubpathList.Add(new EllipticalArcSubpath(createdShape));

            segmentLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            segmentLine.Vertices.Add(new IxtadorPoint(x1 + widthOfEllipse, y2));
            segmentLine.Vertices.Add(new IxtadorPoint(x2 - widthOfEllipse, y2));
            TransferShapeFromMMTextMappingMode(segmentLine);
            segmentLine = (IxtadorPolyline)segmentLine.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(segmentLine);
            createdPath.SubpathList.Add(new PolylineSubpath(segmentLine));

            centerPoint = new IxtadorPoint(x2 - widthOfEllipse, y2 + heightOfEllipse);
            // Last corner, 3π/2..2π, at the x2/y2 corner, leading back to the start of the right
            // edge.
            createdShape = CreateCircularArc(centerPoint, heightOfEllipse, widthOfEllipse, 4.712389f, 2 * PI);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdShape = (IxtadorEllipticalArc)createdShape.Transform(graphicMode.EM11, graphicMode.EM21, graphicMode.EM12, graphicMode.EM22, graphicMode.EDx, graphicMode.EDy);
            TransferShapeFromMMTextMappingMode(createdShape);
            createdPath.SubpathList.Add(new EllipticalArcSubpath(createdShape));

            createdPath.Closed = true;


            if (isInvisiblePen)
            {
                createdPath.ShapeFlag = IxtadorShapeFlags.None;
            }

            if (isInitialSet)
            {
                createdPath.Thickness = 0;
                createdPath.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(createdPath);
                return null;
            }

            return createdPath;
        }

        // Method used to read the single byte text out record
        private IxtadorText ReadTextOut(byte[] readBuffer)
        {
            IxtadorText createdShape;
            createdShape = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            int numberOfChar;
            IList<CharacterSetting> records = new List<CharacterSetting>();

            // Layout as read here: a value at 16 compared with 1, scale values at 20 and 24,
            // reference point at 28 and 32, string length at 36 and one byte per character from
            // 68.
            int stringLength = MetafileReader.ConvertByteValueToInt(readBuffer, 36, 4);
            float characterHeight;
            float rectangleTextCoordinateY;
            // A negative length is used by its magnitude.
            int cnt = Math.Abs(stringLength);

            char[] characterArray = new char[Math.Min(cnt, readBuffer.Length)];
            
            IxtadorPoint pointIntext = new IxtadorPoint();
            
            RtfGenerator textGenerator = new RtfGenerator();

            // A native text handle is created only to measure the ascent and descent of a sample
            // string in the current font, and it is released before the shape is built.
            IntPtr textNativeHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            IntPtr handle = textNativeHandle;

            int returnValue = TextNativeMethods.FinishText(handle);

            int returnvalue = TextNativeMethods.SetDefaults(handle);

            returnvalue = TextNativeMethods.SetFontFace(handle, currentFont.FontFaceName);

            returnvalue = TextNativeMethods.SetFontStyle(handle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(currentFont.TextFontStyle));

            returnvalue = TextNativeMethods.SetTextHeight(handle, currentFont.Height);
            
            returnvalue = TextNativeMethods.AppendCharacters(handle, StringTable.A(3996));
            CharacterLineGapInfo[] characterLineGapInfo = TextUtil.GetCharacterLineGaps(handle);
            returnValue = TextNativeMethods.FinishText(handle);

            TextNativeMethods.ReleaseTextHandle(handle);

            float maximumAscent = characterLineGapInfo[0].Ascent;
            float maximumDecent = characterLineGapInfo[0].Decent;
            // Ascent becomes the character height and descent, negated, the bottom offset, both
            // divided by IntegerScale.
            characterHeight = maximumAscent / TextNativeMethods.IntegerScale * 1;
            rectangleTextCoordinateY = maximumDecent / TextNativeMethods.IntegerScale * -1;
            
            currentVerticalHeight = characterHeight;

            createdShape.TextAngle = currentFont.Escapement;
            numberOfChar = MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4);
            pointIntext.X = MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4);
            // The reference Y is raised by the character height before any alignment offset.
            pointIntext.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 32, 4)) + currentVerticalHeight;
            // Alignment applies to the first text after an alignment record, or to every text
            // while isFixedTextPosition is set. Example: with height 8 and bottom offset -2,
            // Bottom lowers Y by 8 - 2 = 6, Top raises it by 0.25 × (8 + 2) = 2.5, and Center
            // leaves it as is.
            if (isTextAlignPending || isFixedTextPosition)
            {
                if (this.verticalAlign == TextVerticalAlign.Bottom)
                {
                    pointIntext.Y = pointIntext.Y - (currentVerticalHeight + rectangleTextCoordinateY);
                }
                else if (this.verticalAlign == TextVerticalAlign.Top)
                {
                    pointIntext.Y = pointIntext.Y +0.25f* (characterHeight - rectangleTextCoordinateY);
                }
                
                createdShape.HorizontalAlign = this.horizontalAlign;
                isTextAlignPending = false;
            }

            createdShape.SetLocation(pointIntext);

            // ScaleX and ScaleY are set only when the value at offset 16 equals 1.
            if (numberOfChar == 1)
            {
                createdShape.ScaleX = MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4);
                createdShape.ScaleY = MetafileReader.ConvertByteValueToInt(readBuffer, 24, 4);
            }

            createdShape.TextBoxHeight = currentFont.Height;

            // Each byte becomes one character carrying the current font's face, height, style and
            // orientation; RtfGenerator turns the list into the shape's text.
            for (int i = 0; i < cnt; i += 1)
            {
                CharacterSetting record = new CharacterSetting();

                record.Character = (char)readBuffer[68 + i];

                record.FontFaceName = currentFont.FontFaceName;
                record.TextHeight = currentFont.Height;
                record.FontStyle = currentFont.TextFontStyle;
                record.CharacterRotation = currentFont.Orientation;
                records.Add(record);
                characterArray[i] = (char)readBuffer[68 + i];
            }
            createdShape.Text = textGenerator.GenerateRtf(records);
           
            return createdShape;
        }

        // Method used to read the wide character text out record
        private IxtadorShape ReadTextOutNoArray(byte[] readBuffer)
        {
            IxtadorText createdShape;
            createdShape = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);

            // Characters start at offset 68 as 2-byte units, and the count at 36 is used by its
            // magnitude.
            int counterStart = 68;
            int counterCharacter = 0;

            IList<CharacterSetting> records = new List<CharacterSetting>();

            int stringLength = MetafileReader.ConvertByteValueToInt(readBuffer, 36, 4);
            int cnt = Math.Abs(stringLength);

            float characterHeight;
            float rectangleTextCoordinateY;

            int numberOfChar = cnt;

            IxtadorPoint pointIntext = new IxtadorPoint();

            RtfGenerator textGenerator = new RtfGenerator();

            // Same measurement as ReadTextOut: the handle exists only to get ascent and descent
            // for the current font and is released straight after.
            IntPtr textNativeHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            IntPtr handle = textNativeHandle;

            int returnValue = TextNativeMethods.FinishText(handle);

            returnValue = TextNativeMethods.SetDefaults(handle);
            returnValue = TextNativeMethods.SetFontFace(handle, currentFont.FontFaceName);
            returnValue = TextNativeMethods.SetFontStyle(handle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(currentFont.TextFontStyle));
            returnValue = TextNativeMethods.SetTextHeight(handle, currentFont.Height);
            returnValue = TextNativeMethods.AppendCharacters(handle, StringTable.A(3996));
            CharacterLineGapInfo[] characterLineGapInfo = TextUtil.GetCharacterLineGaps(handle);
            returnValue = TextNativeMethods.FinishText(handle);

            TextNativeMethods.ReleaseTextHandle(handle);

            float maximumAscent = characterLineGapInfo[0].Ascent;
            float maximumDecent = characterLineGapInfo[0].Decent;
            characterHeight = maximumAscent / TextNativeMethods.IntegerScale * 1;
            rectangleTextCoordinateY = maximumDecent / TextNativeMethods.IntegerScale * -1;
            
            currentVerticalHeight = characterHeight;

            createdShape.TextAngle = currentFont.Escapement;
            pointIntext.X = MetafileReader.ConvertByteValueToInt(readBuffer, 28, 4);
            pointIntext.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(readBuffer, 32, 4)) + currentVerticalHeight;

            // Same alignment rules as ReadTextOut; unlike it, this reader never sets ScaleX or
            // ScaleY.
            if (isTextAlignPending || isFixedTextPosition)
            {
                if (this.verticalAlign == TextVerticalAlign.Bottom)
                {
                    pointIntext.Y = pointIntext.Y - (currentVerticalHeight + rectangleTextCoordinateY);
                }
                else if (this.verticalAlign == TextVerticalAlign.Top)
                {
                    pointIntext.Y = pointIntext.Y+ 0.25f* ( characterHeight - rectangleTextCoordinateY);
                }

                createdShape.HorizontalAlign = this.horizontalAlign;
                isTextAlignPending = false;
            }

            createdShape.SetLocation(pointIntext);

            createdShape.TextBoxHeight = currentFont.Height;

            while (counterCharacter < numberOfChar)
            {
                CharacterSetting record = new CharacterSetting();

                // Little-endian 16-bit unit, low byte first. Example: bytes 0x41 and 0x00 give
                // 'A'.
                record.Character = (char)(readBuffer[counterStart] | (readBuffer[counterStart + 1] << 8));

                // Unlike the single-byte reader, no rotation is copied onto each character here.
                record.FontFaceName = currentFont.FontFaceName;
                record.TextHeight = currentFont.Height;
                record.FontStyle = currentFont.TextFontStyle;
                records.Add(record);

                counterCharacter += 1;
                counterStart = counterStart + 2;
            }

            createdShape.Text = textGenerator.GenerateRtf(records);
           
            return createdShape;
        }

        // Method used to read the text align record
        private void ReadTextAlign(byte[] readBuffer)
        {
            int textAlignInfor;

            bool haveLeftBottom = false;
            bool haveRightTop = false;
            bool haveLeftTop = false;
            bool haveRightBottom = false;
            bool haveCenterBottom = false;

            List<byte> horizontalFlags = new List<byte>();
            List<byte> verticalFlags = new List<byte>();


            // Marks the alignment pending, so the next text record applies it even when
            // isFixedTextPosition is off.
            isTextAlignPending = true;

            // Horizontal and vertical candidates are gathered separately. Because TA_CENTER
            // contains the TA_RIGHT bit and TA_BASELINE the TA_BOTTOM bit, a value can give two
            // candidates per axis, and the zero flags are added only when no other flag on that
            // axis matched.
            textAlignInfor = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            // Both branches test the same masks and differ only in which have* booleans they set;
            // only the non-vertical branch updates isFixedTextPosition.
            if (isVerticalText)
            {
                if ((textAlignInfor & TA_RIGHT) == TA_RIGHT)
                {
                    horizontalFlags.Add(TA_RIGHT);

                    haveLeftBottom = true;
                }

                if ((textAlignInfor & TA_CENTER) == TA_CENTER)
                {
                    horizontalFlags.Add(TA_CENTER);

                    haveRightTop = true;
                }

                if (haveLeftBottom == false && haveRightTop == false)
                {
                    horizontalFlags.Add(TA_LEFT);
                }

                if ((textAlignInfor & TA_BOTTOM) == TA_BOTTOM)
                {
                    verticalFlags.Add(TA_BOTTOM);

                    haveLeftTop = true;
                }

                if ((textAlignInfor & TA_BASELINE) == TA_BASELINE)
                {
                    verticalFlags.Add(TA_BASELINE);

                    haveRightBottom = true;
                }

                if (haveLeftTop == false && haveRightBottom == false)
                {
                    verticalFlags.Add(TA_TOP);
                }
            }
            else
            {
                if ((textAlignInfor & TA_RIGHT) == TA_RIGHT)
                {
                    horizontalFlags.Add(TA_RIGHT);

                    haveLeftBottom = true;
                }

                if ((textAlignInfor & TA_CENTER) == TA_CENTER)
                {
                    horizontalFlags.Add(TA_CENTER);

                    haveLeftTop = true;
                }

                if (haveLeftBottom == false && haveLeftTop == false)
                {
                    horizontalFlags.Add(TA_LEFT);
                }

                if ((textAlignInfor & TA_BOTTOM) == TA_BOTTOM)
                {
                    verticalFlags.Add(TA_BOTTOM);

                    haveRightTop = true;
                }

                if ((textAlignInfor & TA_BASELINE) == TA_BASELINE)
                {
                    verticalFlags.Add(TA_BASELINE);

                    haveCenterBottom = true;
                }

                if (haveRightTop == false && haveCenterBottom == false)
                {
                    verticalFlags.Add(TA_TOP);
                }

                // Without the TA_UPDATECP bit the position is fixed and alignment applies to every
                // text record; a value of 0 also counts as fixed.
                if (textAlignInfor != 0 && ((textAlignInfor & TA_UPDATECP) == TA_UPDATECP))
                {
                    isFixedTextPosition = false;
                }
                else
                {
                    isFixedTextPosition = true;
                }
            }
            
            
            // Picks the candidate pair whose OR equals the full value. Example: 30 gives
            // horizontal {2, 6} and vertical {8, 24}; only 6 | 24 = 30 matches, so both alignments
            // become Center. A value with any bit outside the candidates, such as TA_UPDATECP,
            // matches no pair and leaves both alignments as they were.
            for (int i = 0; i < horizontalFlags.Count; i++)
            {
                for(int j = 0; j < verticalFlags.Count; j++)
                {
                    if ((horizontalFlags[i]|verticalFlags[j]) == textAlignInfor)
                    {
                        switch (horizontalFlags[i])
                        {
                            case TA_RIGHT:
                                this.horizontalAlign = TextHorizontalAlign.Right;
                                break;

                            case TA_CENTER:
                                this.horizontalAlign = TextHorizontalAlign.Center;
                                break;

                            case TA_LEFT:
                                this.horizontalAlign = TextHorizontalAlign.Left;
                                break;
                        }

                        // TA_BOTTOM maps to TextVerticalAlign.Top, TA_BASELINE to Center and
                        // TA_TOP to Bottom; the text readers use these values to choose their
                        // vertical offsets.
                        switch (verticalFlags[j])
                        {
                            case TA_BOTTOM:
                                this.verticalAlign = TextVerticalAlign.Top;
                                break;
                            case TA_BASELINE:
                                this.verticalAlign = TextVerticalAlign.Center;
                                break;
                            case TA_TOP:
                                this.verticalAlign = TextVerticalAlign.Bottom;
                                break;
                        }
                    }
                }
            }
        }

        // Method used to read the create font record
        private void ReadFont(byte[] readBuffer)
        {
            char[] characterLine = new char[146];
            int book = 32;
            int charP = 0;
            string str;

            GraphicObject newObject = new GraphicObject();

            currentFont = new CreateFontIndirect();
            // Layout as read here: handle at 0, height at 4, width at 8, escapement at 12,
            // orientation at 16, weight at 20, eight single-byte fields at 24 to 31 and the face
            // name from 32.
            currentFont.Height = MetafileReader.ConvertByteValueToInt(readBuffer, 4, 4);
            currentFont.Width = MetafileReader.ConvertByteValueToInt(readBuffer, 8, 4);
            // Tenths of a degree become radians: divide by 10, then multiply by π/180. Example:
            // 900 becomes 90 degrees, about 1.5708. Math.Abs drops the sign.
            currentFont.Escapement = Math.Abs(MetafileReader.ConvertByteValueToInt(readBuffer, 12, 4)) / 10f * 0.017453292f;

            currentFont.Orientation = Math.Abs(MetafileReader.ConvertByteValueToInt(readBuffer, 16, 4)) / 10f * 0.017453292f;

            // Only an orientation exactly equal to 0 or to π/2 changes isVerticalText; any other
            // angle keeps the previous setting.
            if (currentFont.Orientation == 0)
            {
                isVerticalText = false;
            }
            else if (currentFont.Orientation == PI / 2)
            {
                isVerticalText = true;
            }

            currentFont.Weight = MetafileReader.ConvertByteValueToInt(readBuffer, 20, 4);
            currentFont.Italic = readBuffer[24];
            currentFont.Underline = readBuffer[25];
            currentFont.StrikeOut = readBuffer[26];
            currentFont.IfCharSet = readBuffer[27];
            currentFont.OutPrecision = readBuffer[28];
            currentFont.ClipPrecision = readBuffer[29];
            currentFont.Quality = readBuffer[30];
            currentFont.PitchAndFamily = readBuffer[31];
            // A negative height is made positive before the height mapping below.
            currentFont.Height = currentFont.Height < 0 ? (-1 * currentFont.Height) : currentFont.Height;

            // The face name is stored as 2-byte units and only the low byte of each is kept; the
            // first unit is always taken, and reading stops when the low byte of the next unit is
            // zero.
            do
            {
                characterLine[charP++] = (char)readBuffer[book];
                book += 2;
            }
            while (readBuffer[book] != 0);

            characterLine[charP] = '\0';
            str = new string(characterLine, 0, charP);
            // One particular face name is replaced by another name from the string table.
            if (str == StringTable.A(7259))
            {
                str = StringTable.A(7272);
            }
            currentFont.FontFaceName = str;

            FontStyle currentFontStyle = FontStyle.Regular;

            if (currentFont.Italic != 0)
            {
                currentFontStyle |= FontStyle.Italic;
            }
          
            // Only a weight of exactly 700 counts as bold.
            if (currentFont.Weight == 700)
            {
                currentFontStyle |= FontStyle.Bold;
            }
            
            if (currentFont.Underline != 0)
            {
                currentFontStyle |= FontStyle.Underline;
            }
           
            if (currentFont.StrikeOut != 0)
            {
                currentFontStyle |= FontStyle.Strikeout;
            }

            currentFont.TextFontStyle = currentFontStyle;

            // The stored height comes from FileConversionUtil.MapAndGetTextHeight, given the face
            // name and the positive height.
            currentFont.Height = FileConversionUtil.MapAndGetTextHeight(str, currentFont.Height);

            int index = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            // Font objects are tagged with TextAlignment.Right and carry the whole font record,
            // which SelectObject makes current again.
            newObject.graphicHandle = TextAlignment.Right;
            newObject.fontInfo = currentFont;
            TransferObject(newObject, index);
        }

        // Method used to read the create color space record
        private void CreateColorSpace(byte[] readBuffer)
        {
            // A color space only occupies its handle slot, tagged TextAlignment.Baseline, a tag
            // SelectObject does nothing for.
            int indexOfGraphicObject = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            GraphicObject newObject = new GraphicObject();
            newObject.graphicHandle = TextAlignment.Baseline;

            TransferObject(newObject, indexOfGraphicObject);
        }

        // Method used to read the pattern brush records
        private void CreateBrush(byte[] readBuffer)
        {
            // Pattern and mono brushes are stored as filling brushes tagged TextAlignment.Top;
            // unlike CreateBrushIndirect they leave the fill state alone until selected.
            int indexOfGraphicObject = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            GraphicObject newObject = new GraphicObject();
            newObject.graphicHandle = TextAlignment.Top;
            newObject.isFilled = true;

            TransferObject(newObject, indexOfGraphicObject);
        }

        // Method used to read the create palette record
        private void CreatePalette(byte[] readBuffer)
        {
            // A palette only occupies its slot, tagged TextAlignment.Middle, a tag SelectObject
            // does nothing for.
            int indexOfGraphicObject = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            GraphicObject newObject = new GraphicObject();
            newObject.graphicHandle = TextAlignment.Middle;

            TransferObject(newObject, indexOfGraphicObject);
        }

        // Method used to read the select object record
        private void SelectObject(byte[] readBuffer)
        {
            uint specialIndex = 0;
            // A negative index as a signed int is a stock object, and its bits are kept as
            // unsigned for comparison with the stock constants.
            currentGraphicObjectIndex = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);
            if (currentGraphicObjectIndex < 0)
            {
                specialIndex = (uint)currentGraphicObjectIndex;
            }

            if (specialIndex == 0)
            {
                // An in-range table index restores the stored pen, brush or font by its tag, and
                // other tags change nothing. An out-of-range non-negative index falls through with
                // specialIndex 0 and matches no stock object.
                if (currentGraphicObjectIndex < graphicObjectList.Count)
                {
                    GraphicObject dataObject = graphicObjectList[currentGraphicObjectIndex];
                    switch (dataObject.graphicHandle)
                    {
                        case TextAlignment.Center:
                            currentPenColor = dataObject.lineColor;
                            currentPenWidth = dataObject.lineWidth;
                            isInvisiblePen = dataObject.isInvisible;
                            break;
                        case TextAlignment.Top:
                            isCurrentlyFilled = dataObject.isFilled;
                            break;
                        case TextAlignment.Right:
                            currentFont = dataObject.fontInfo;
                            break;
                    }
                    return;
                }
            }

            // White and null brushes turn fill off, white and null pens hide the pen, and the
            // system font resets the face name; any other stock object leaves the state unchanged.
            if (specialIndex == WHITE_BRUSH || specialIndex == NULL_BRUSH)
            {
                isInvisibleFill = true;
                isCurrentlyFilled = false;
            }
            else if (specialIndex == WHITE_PEN || specialIndex == NULL_PEN)
            {
                isInvisiblePen = true;
            }
            else if (specialIndex == SYSTEM_FONT)
            {
                currentFont.FontFaceName = StringTable.A(7272);
            }
        }

        // Method used to read the delete object record
        private void DeleteObject(byte[] readBuffer)
        {
            // Only deleting the currently selected object has an effect: pens reset to black, zero
            // width and hidden, brushes turn fill off, and fonts get a replacement face name. The
            // table entry itself stays in place.
            int specialIndex = MetafileReader.ConvertByteValueToInt(readBuffer, 0, 4);

            if (specialIndex == currentGraphicObjectIndex &&
                specialIndex >= 0 &&
                specialIndex < graphicObjectList.Count)
            {
                GraphicObject dataObject = graphicObjectList[specialIndex];

                switch (dataObject.graphicHandle)
                {
                    case TextAlignment.Center:
                        currentPenColor = Color.Black.ToArgb();
                        currentPenWidth = 0;
                        isInvisiblePen = true;
                        break;
                    case TextAlignment.Top:
                        isCurrentlyFilled = false;
                        break;
                    case TextAlignment.Right:
                        currentFont.FontFaceName = StringTable.A(7272);
                        break;
                }
            }
        }
        #endregion

        #region Private Method

        // Method used to process the shape accordingly
        private void ProcessCreatedShape(IxtadorShape createdShape, bool transferShape)
        {
            if(createdShape != null)
            { 
                // Thickness is reset first; non-group shapes keep thickness 0, and only leaf
                // shapes inside groups receive the pen width below.
                createdShape.Thickness = 0;

                // transferShape is true for shapes straight from a record, which still need the
                // world transform; combined and path shapes are passed with false.
                if (transferShape)
                {
                    // Text is exploded into polylines so each outline can go through the same
                    // flip, world transform, flip and offset/scale steps as the other shapes.
                    if (createdShape.ShapeType == IxtadorShapeType.Text)
                    {
                        IxtadorGroup groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
                        
                        float minimumSegmentSizeToExplodeShape = FileConversionUtil.GenerateMinimumSegmentSizeToExplodeShape(createdShape);

                        ShapeExplodeResult explodedShapes = ShapeExploder.ExplodeShapes(
                            createdShape,
                            ExplodeOption.DotsAndPolylines,
                            true,
                            minimumSegmentSizeToExplodeShape);

                        foreach (IxtadorShape explodedShape in explodedShapes.ResultShapes)
                        {
                            IxtadorPolyline shapeToTransform = (IxtadorPolyline)explodedShape;
                            
                            TransformApparentSegments(shapeToTransform.Vertices);
                            
                            shapeToTransform = (IxtadorPolyline)shapeToTransform.Transform(
                                               graphicMode.EM11,
                                               graphicMode.EM21,
                                               graphicMode.EM12,
                                               graphicMode.EM22,
                                               graphicMode.EDx,
                                               graphicMode.EDy);

                            TransformApparentSegments(shapeToTransform.Vertices);

                            this.TranslateAndScaleDrawing(shapeToTransform);

                            groupedShape.ShapeList.Add(shapeToTransform);
                        }
                        // The whole text group takes the colour from SetTextColor, not the pen
                        // colour.
                        groupedShape.Color = currentFillColor;

                        wmfDocument.LayerList[0].ShapeList.Add(groupedShape);

                    }
                    else
                    {
                        createdShape = TransformMetafileShape(createdShape);
                        
                        this.TranslateAndScaleDrawing(createdShape);

                        // The pen colour is applied only under a visible pen; under a hidden pen
                        // the shape keeps the colour it was created with.
                        if (isInvisiblePen == false)
                        {
                            createdShape.Color = currentPenColor;

                            if (createdShape.ShapeType == IxtadorShapeType.Group)
                            {
                                IxtadorGroup groupOfPenShape = (IxtadorGroup)createdShape;
                                SetThicknessOfShape(groupOfPenShape, currentPenWidth);
                                SetColorOfShape(groupOfPenShape, currentPenColor);
                            }
                        }

                        wmfDocument.LayerList[0].ShapeList.Add(createdShape);
                    }
                    
                }
                else
                {
                    // These shapes were transformed earlier, so only the window/viewport offset
                    // and scale remain to apply.
                    this.TranslateAndScaleDrawing(createdShape);
                    wmfDocument.LayerList[0].ShapeList.Add(createdShape);
                }

                // A pending visible fill makes the shape black and filled and is then consumed, so
                // the next shape is unfilled unless something sets the fill again.
                if (isCurrentlyFilled  && isInvisibleFill == false)
                {
                    if (isInvisiblePen)
                    {
                        createdShape.Thickness = 0;
                    }

                    createdShape.ShapeFlag = createdShape.ShapeFlag & ~IxtadorShapeFlags.None;   // clear the VisibleState
                    createdShape.Color = Color.Black.ToArgb();
                    if (createdShape.ShapeType == IxtadorShapeType.Group)
                    {
                        IxtadorGroup fillGroup = createdShape as IxtadorGroup;
                        if (isInvisiblePen)
                        {
                            SetThicknessOfShape(fillGroup, 0);
                        }

                        SetShapeFlag(fillGroup);

                        SetColorOfShape(fillGroup, Color.Black.ToArgb());
                    }

                    isCurrentlyFilled = false;
                }
            }
        }

        // Method used to transform the shapes accordingly
        private IxtadorShape TransformMetafileShape(IxtadorShape createdShape)
        {
            // The world transform is applied between two Y flips, so it acts in flipped
            // coordinates. Example: with HeightOfDrawing 100, y 20 and EDy 10 the value goes 20,
            // 80, 90, 10. The six values are passed as EM11, EM21, EM12, EM22, EDx, EDy.
            TransferShapeFromMMTextMappingMode(createdShape);
            createdShape = createdShape.Transform(
                            graphicMode.EM11,
                            graphicMode.EM21,
                            graphicMode.EM12,
                            graphicMode.EM22,
                            graphicMode.EDx,
                            graphicMode.EDy);

            TransferShapeFromMMTextMappingMode(createdShape);

            return createdShape;
        }

        // Method used to flip the points of a shape for the text mapping mode
        private void TransferShapeFromMMTextMappingMode(IxtadorShape shapeToTransfer)
        {
            // Flips the defining points of the handled types; an elliptical arc flips only its
            // centre, so its angles are untouched, and types without a case, such as paths, groups
            // and text, are left as they are.
            IxtadorPolyline polylineSegments;
            IxtadorBezierPath bezierSegments;
            IxtadorLine lineSegments;
            switch (shapeToTransfer.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    polylineSegments = (IxtadorPolyline)shapeToTransfer;
                    TransformApparentSegments(polylineSegments.Vertices);
                    break;
                case IxtadorShapeType.BezierPath:
                    bezierSegments = (IxtadorBezierPath)shapeToTransfer;
                    TransformApparentSegments(bezierSegments.ControlPoints);
                    break;
                case IxtadorShapeType.Line:
                    lineSegments = (IxtadorLine)shapeToTransfer;
                    TransferShapeFromMMTextMappingMode(lineSegments.StartPoint);
                    TransferShapeFromMMTextMappingMode(lineSegments.EndPoint);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc ellipseArc = (IxtadorEllipticalArc)shapeToTransfer;
                    TransferShapeFromMMTextMappingMode(ellipseArc.CenterPoint);
                    break;
            }
        }

        /// <summary>
        /// Flips each point in place through the point overload.
        /// </summary>
        private void TransformApparentSegments(IList<IxtadorPoint> segments)
        {
            foreach (IxtadorPoint segment in segments)
            {
                TransferShapeFromMMTextMappingMode(segment);
            }
        }

        /// <summary>
        /// Y becomes HeightOfDrawing - Y in text mode or whenever the Y axis runs top to bottom,
        /// and applying it twice restores the value. Example: with height 100, 30 becomes 70.
        /// </summary>
        private void TransferShapeFromMMTextMappingMode(IxtadorPoint point)
        {
            if(MapModeOfFile == MapMode.MMText || YAxisOrientation == YAxisOrientation.TopToBottom)
            {
                point.Y = HeightOfDrawing - point.Y;
            }
        }

        // Method used to create the circular arc
        private IxtadorEllipticalArc CreateCircularArc(IxtadorPoint midPoint, float radiusWidth, float radiusHeight, float startingPoint, float endingPoint)
        {
            // Builds an elliptical arc around midPoint with major length radiusHeight, ratio
            // radiusWidth / radiusHeight and sweep end minus start; a zero radiusHeight makes the
            // ratio non-finite.
            IxtadorEllipticalArc createdShape = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            createdShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            createdShape.CenterPoint.X = midPoint.X;
            createdShape.CenterPoint.Y = midPoint.Y;
            createdShape.AxisAngle = 0;
            createdShape.MajorLength = radiusHeight;
            createdShape.RatioMinorMajor = radiusWidth / radiusHeight;
            createdShape.StartAngle = startingPoint;
            createdShape.SweepAngle = endingPoint - startingPoint;

            if (isInvisiblePen)
            {
                createdShape.ShapeFlag = IxtadorShapeFlags.None;
            }

            return createdShape;
        }

        /*Method to compute the sweepAngle for the Elliptical arc */
        private static float ComputeSweepAngle(float angle, float ratio)
        {
            // Inverting the ratio and then dividing by it multiplies the tangent by the original
            // ratio; the input's quadrant chooses the offset that keeps the result in that same
            // quadrant.
            ratio = 1 / ratio;
            // First quadrant: no offset. Example: π/4 with ratio 0.5 gives atan(0.5), about
            // 0.4636.
            if (angle >= 0)
            {
                if (angle <= PI / 2)
                {
                    return (float)System.Math.Atan(System.Math.Tan(angle) / ratio);
                }
            }

            // Second quadrant: the tangent is negative, so π is added. Example: 3π/4 with ratio
            // 0.5 gives atan(-0.5) + π, about 2.678.
            if (angle > PI / 2 && angle <= PI)
            {
                return (float)(PI + System.Math.Atan(System.Math.Tan(angle) / ratio));
            }

            // Third quadrant, 4.712389 being 3π/2: the tangent is positive again and π is added.
            // The negative range covers inputs of -π..-π/2.
            if ((angle > PI && angle <= 4.712389f)
                || (angle > -PI && angle <= -PI / 2))
            {
                return (float)(System.Math.Atan(System.Math.Tan(angle) / ratio) + PI);
            }
            
            // Remaining angles, the fourth quadrant, get 2π added. Example: 7π/4 with ratio 0.5
            // gives atan(-0.5) + 2π, about 5.820.
            return (float)(System.Math.Atan(System.Math.Tan(angle) / ratio) + 2 * PI);
        }

        // Method used to combine the shapes together
        private void CombineShapes()
        {
            // Walks the queue in order, merging each run of neighbours of one type into a single
            // shape; every queued shape is a line, elliptical arc, polyline or Bézier path, so
            // each case advances the index.
            int currentShapeIndex = 0;
            IList<IxtadorShape> combinedShapes = new List<IxtadorShape>();

            while ( currentShapeIndex < shapeListForCombining.Count )
            {
                switch (shapeListForCombining[currentShapeIndex].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        
                        IxtadorShapeType previousSegmentType;
                        IxtadorLine singleNewLineShape;
                        IxtadorPolyline combinedLineShapes = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        // Each line contributes its start point, and the last line of the run then
                        // adds its end point. Example: A→B and B→C become vertices A, B, C.
                        do
                        {
                            singleNewLineShape = (IxtadorLine)shapeListForCombining[currentShapeIndex++];
                            combinedLineShapes.Vertices.Add(singleNewLineShape.StartPoint);

                            if (currentShapeIndex >= shapeListForCombining.Count)
                            {
                                break;
                            }

                            previousSegmentType = shapeListForCombining[currentShapeIndex].ShapeType;
                        } while (previousSegmentType == IxtadorShapeType.Line);

                        combinedLineShapes.Vertices.Add(singleNewLineShape.EndPoint);
                        combinedShapes.Add(combinedLineShapes);

                    break;

                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc newArc = (IxtadorEllipticalArc)shapeListForCombining[currentShapeIndex++];

                        // The first arc is cloned and later arcs only add their sweeps, so their
                        // centres and radii are not compared. Example: two sweeps of π make 2π,
                        // which is kept at 2π and switched to the circle manipulator.
                        IxtadorEllipticalArc combinedArcShapes = (IxtadorEllipticalArc)newArc.Clone();
                        while (currentShapeIndex < shapeListForCombining.Count && shapeListForCombining[currentShapeIndex].ShapeType == IxtadorShapeType.EllipticalArc)
                        {
                            newArc = (IxtadorEllipticalArc)shapeListForCombining[currentShapeIndex++];
                            combinedArcShapes.SweepAngle = combinedArcShapes.SweepAngle + newArc.SweepAngle;
                        }

                        if (combinedArcShapes.SweepAngle >= 2 * PI)
                        {
                            combinedArcShapes.SweepAngle = 2 * PI;
                            combinedArcShapes.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                        }
                        combinedShapes.Add(combinedArcShapes);
                    break;

                    case IxtadorShapeType.Polyline:
                        // The first polyline is extended in place, and each following one drops
                        // its first vertex, which repeats the previous end point. Example: [A, B]
                        // then [B, C] gives [A, B, C].
                        IxtadorPolyline newLine = (IxtadorPolyline)shapeListForCombining[currentShapeIndex++];

                        while (currentShapeIndex < shapeListForCombining.Count && shapeListForCombining[currentShapeIndex].ShapeType == IxtadorShapeType.Polyline)
                        {
                            IxtadorPolyline combinedPolylineShapes = (IxtadorPolyline)shapeListForCombining[currentShapeIndex++];
                            combinedPolylineShapes.Vertices.RemoveAt(0);
                            newLine.Vertices.AddRange(combinedPolylineShapes.Vertices);
                        }
                        combinedShapes.Add(newLine);
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath newBezierShape = (IxtadorBezierPath)shapeListForCombining[currentShapeIndex++];
                        // Later Bézier paths add every control point after their first, which is
                        // the shared start point.
                        IxtadorBezierPath combinedBezierShapes = (IxtadorBezierPath)newBezierShape.Clone();
                        while (currentShapeIndex < shapeListForCombining.Count && shapeListForCombining[currentShapeIndex].ShapeType == IxtadorShapeType.BezierPath)
                        {
                            newBezierShape = (IxtadorBezierPath)shapeListForCombining[currentShapeIndex++];
                            if (newBezierShape != null)
                            {

                                if (newBezierShape.ControlPoints.Count > 1)
                                {
                                    for (int i = 1; i < newBezierShape.ControlPoints.Count; i++)
                                    {
                                        combinedBezierShapes.ControlPoints.Add(newBezierShape.ControlPoints[i]);
                                    }

                                }
                            }
                        }
                        // Connection modes are rebuilt from the control point count. Example: 7
                        // control points give 7 / 3 + 1 = 3 modes.
                        combinedBezierShapes.ConnectionModes.Clear();
                        for (int i = 0; i < (combinedBezierShapes.ControlPoints.Count / 3)+ 1; i++)
                        {
                            combinedBezierShapes.ConnectionModes.Add(BezierConnectionMode.Smooth);
                        }

                        combinedShapes.Add(combinedBezierShapes);
                        break;
                }
            }

            // Called before the queue is cleared, because CreateTheGroupedShape reads the last
            // queued item to decide whether to close the path.
            this.CombineShapesAccordingToType(combinedShapes);

            // The closing flag and the queue are reset together so the next figure starts empty.
            this.isClosed = false;
            shapeListForCombining.Clear();
        }

        // Method used to decide whether to use group or combine directly
        private void CombineShapesAccordingToType(IList<IxtadorShape> combinedShapes)
        {
            IxtadorPolyline  combinedShape;

            // A single result is emitted on its own, or held for EndPath while a path is open.
            if (combinedShapes.Count == 1)
            {
                // A closed single polyline drops its first vertex when it equals the last, since
                // Closed already joins them. Example: [A, B, C, A] becomes [B, C, A], closed.
                if (combinedShapes[0].ShapeType == IxtadorShapeType.Polyline && this.isClosed)
                {
                    combinedShape = (IxtadorPolyline)combinedShapes[0];
                    if (combinedShape.Vertices[0].EqualXY(combinedShape.Vertices[combinedShape.Vertices.Count - 1]))
                    {
                        combinedShape.Vertices.RemoveAt(0);
                    }
                    combinedShape.Closed = true;
                }

                if (this.isInitialSet)
                {
                    combinedShapes[0].Thickness = 0;
                    combinedShapes[0].ShapeFlag = IxtadorShapeFlags.None;
                    shapeListUsedForTransferring.Add(combinedShapes[0]);
                    return;
                }
                else
                {
                    ProcessCreatedShape(combinedShapes[0], false);
                }
            }
            else if (combinedShapes.Count == 2)
            {
                // Two polylines where the second has exactly two vertices are treated as a figure
                // plus its closing line: the first is closed and the second is dropped.
                if (combinedShapes[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    if (combinedShapes[1].ShapeType == IxtadorShapeType.Polyline)
                    {
                        if (((IxtadorPolyline)(combinedShapes[1])).Vertices.Count == 2)
                        {
                            combinedShape = (IxtadorPolyline)combinedShapes[0];
                            combinedShape.Closed = true;

                            if (this.isInitialSet)
                            {
                                combinedShape.Thickness = 0;
                                combinedShape.ShapeFlag = IxtadorShapeFlags.None;
                                shapeListUsedForTransferring.Add(combinedShape);
                                return;
                            }
                            else
                            {
                                ProcessCreatedShape(combinedShape, false);
                                return;
                            }
                        }
                    }
                    // Every other mix becomes a path with one subpath per merged piece.
                    CreateTheGroupedShape(combinedShapes);
                }
                else
                {
                    CreateTheGroupedShape(combinedShapes);
                }
            }
            else
            {
                CreateTheGroupedShape(combinedShapes);
            }

            return;

        }

        // Method to insert the shape in path format to make the shape accordingly
        private void CreateTheGroupedShape(IList<IxtadorShape> combinedShapes)
        {
            IxtadorPath combinedShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            int counter = 0;

            while (counter < combinedShapes.Count)
            {
                switch (combinedShapes[counter].ShapeType)
                {
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc createdArcShape = (IxtadorEllipticalArc)combinedShapes[counter];
                        combinedShape.SubpathList.Add(new EllipticalArcSubpath(createdArcShape));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath createdBezierShape = (IxtadorBezierPath)combinedShapes[counter];
                        // Each cubic segment becomes its own four-point Bézier subpath, stepping
                        // by 3 so neighbours meet at a point. Example: 7 control points give
                        // segments 0..3 and 3..6, and each segment's end point is cloned so it is
                        // not the same object as the next segment's start.
                        for(int i = 0; i < createdBezierShape.ControlPoints.Count - 1; i += 3)
                        {
                            IxtadorBezierPath savedBezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                            savedBezier.ControlPoints.Add(createdBezierShape.ControlPoints[i]);
                            savedBezier.ControlPoints.Add(createdBezierShape.ControlPoints[i + 1]);
                            savedBezier.ControlPoints.Add(createdBezierShape.ControlPoints[i + 2]);
                            savedBezier.ControlPoints.Add(createdBezierShape.ControlPoints[i + 3].Clone());
                            combinedShape.SubpathList.Add(new BezierSubpath(savedBezier));
                        }

                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline createdPolylineShape = (IxtadorPolyline)combinedShapes[counter];
                        combinedShape.SubpathList.Add(new PolylineSubpath(createdPolylineShape));
                        break;
                    
                }
                counter += 1;
            }

            // The path start comes from the first piece: for an arc it is the centre plus
            // MajorLength along the start angle, without the ratio or axis angle; for a Bézier or
            // polyline it is a clone of the first point.
            switch(combinedShapes[0].ShapeType)
            {
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc createdEllipticalArc = (IxtadorEllipticalArc)combinedShapes[0];
                    IxtadorPoint startPoint = new IxtadorPoint();
                    startPoint.X = (float)(createdEllipticalArc.CenterPoint.X + createdEllipticalArc.MajorLength * System.Math.Cos(createdEllipticalArc.StartAngle));
                    startPoint.Y = (float)(createdEllipticalArc.CenterPoint.Y + createdEllipticalArc.MajorLength * System.Math.Sin(createdEllipticalArc.StartAngle));
                    combinedShape.StartPointOfPath = startPoint;
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath createdBezierArc = (IxtadorBezierPath)combinedShapes[0];
                    combinedShape.StartPointOfPath = createdBezierArc.ControlPoints[0].Clone();
                    break;
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline createdPolyLine = (IxtadorPolyline)combinedShapes[0];
                    combinedShape.StartPointOfPath = createdPolyLine.Vertices[0].Clone();
                    break;
            }

            // The path is closed only when CloseFigure ran and the last queued item is a Line,
            // which is why CombineShapes clears the queue only after this call.
            if(isClosed)
            {
                if (shapeListForCombining[shapeListForCombining.Count - 1].ShapeType == IxtadorShapeType.Line)
                {
                    combinedShape.Closed = true;
                }

            }

            if (this.isInitialSet)
            {
                combinedShape.Thickness = 0;
                combinedShape.ShapeFlag = IxtadorShapeFlags.None;
                shapeListUsedForTransferring.Add(combinedShape);
                return;
            }
            else
            {
               ProcessCreatedShape(combinedShape, false);
            }
            return;

        }

        // Method used to move and scale the drawing accordingly
        private void TranslateAndScaleDrawing(IxtadorShape shapeToChange)
        {
            // Move runs before Scale, and each is skipped when it would change nothing, that is
            // zero offsets or a scale of 1.
            if (xMove != 0 || yMove != 0)
            {
                shapeToChange.Move(xMove, yMove);
            }

            if (xScale != 1 || yScale != 1)
            {
                shapeToChange.Scale(xScale, yScale);               
            }
            
        }

        // Method used to calculate the scale from the extents
        private void CalculateXandYScale()
        {
            // A negative y extent on either side switches the Y axis to bottom-to-top; nothing
            // here switches it back.
            if(pixelsPerUnit[1] < 0 || lunit[1] < 0)
            {
                YAxisOrientation = YAxisOrientation.BottomToTop;
            }

            // Only the isotropic and anisotropic modes take their scale from the extents; fixed
            // modes keep the scale SetMapMode chose. Example: viewport 960 over window 100 gives
            // 9.6 / 96 = 0.1.
            if (MapModeOfFile == MapMode.MMAnisoTropic || MapModeOfFile == MapMode.MMIsoTropic)
            {
                // A zero window extent leaves that axis's scale unchanged.
                if (lunit[0] != 0)
                {
                    xScale = System.Math.Abs(pixelsPerUnit[0]) / System.Math.Abs(lunit[0]);
                    xScale = xScale / 96f;
                }

                if (lunit[1] != 0)
                {
                    yScale = System.Math.Abs(pixelsPerUnit[1]) / System.Math.Abs(lunit[1]);
                    yScale = yScale / 96f;
                }
            }
            
            // Isotropic mode keeps the aspect ratio by using the smaller scale on both axes.
            if (MapModeOfFile == MapMode.MMIsoTropic)
            {
                xScale = System.Math.Min(yScale, xScale);
                yScale = xScale;
            }
            
            // The origins are applied again with the new scales, so the offsets match the scale
            // used afterwards.
            xMove = -1 * movePoint.X * xScale + scalePoint.X / 96f;
            yMove =  -1 * movePoint.Y * yScale + scalePoint.Y / 96f;
        }

        // Method used to evaluate the pen style and to scale the pen width
        private void ApplyPenStyle(ObjectFlags penStyle)
        {
            // Splits the style into four groups of ObjectFlags bits, each with None as a fallback,
            // and searches for the combination whose OR equals the whole style.
            ObjectFlags penType = ObjectFlags.None;
            List<ObjectFlags> typeFlags = new List<ObjectFlags>();
            List<ObjectFlags> styleFlags = new List<ObjectFlags>();
            List<ObjectFlags> endCapFlags = new List<ObjectFlags>();
            List<ObjectFlags> joinFlags = new List<ObjectFlags>();
            bool isFound = false;

            if ((penStyle & ObjectFlags.Temporary) == ObjectFlags.Temporary)
            {
                typeFlags.Add(ObjectFlags.Temporary);
            }

            if ((penStyle & ObjectFlags.Imported) == ObjectFlags.Imported)
            {
                endCapFlags.Add(ObjectFlags.Imported);
            }

            if ((penStyle & ObjectFlags.Exported) == ObjectFlags.Exported)
            {
                endCapFlags.Add(ObjectFlags.Exported);
            }

            if ((penStyle & ObjectFlags.Archived) == ObjectFlags.Archived)
            {
                joinFlags.Add(ObjectFlags.Archived);
            }

            if ((penStyle & ObjectFlags.Tagged) == ObjectFlags.Tagged)
            {
                joinFlags.Add(ObjectFlags.Tagged);
            }

            if ((penStyle & ObjectFlags.Visible) == ObjectFlags.Visible)
            {
                styleFlags.Add(ObjectFlags.Visible);
            }

            if ((penStyle & ObjectFlags.Grouped) == ObjectFlags.Grouped)
            {
                styleFlags.Add(ObjectFlags.Grouped);
            }

            if ((penStyle & ObjectFlags.Linked) == ObjectFlags.Linked)
            {
                styleFlags.Add(ObjectFlags.Linked);
            }

            if ((penStyle & ObjectFlags.Marked) == ObjectFlags.Marked)
            {
                styleFlags.Add(ObjectFlags.Marked);
            }

            if ((penStyle & ObjectFlags.Pinned) == ObjectFlags.Pinned)
            {
                styleFlags.Add(ObjectFlags.Pinned);
            }

            if ((penStyle & ObjectFlags.Frozen) == ObjectFlags.Frozen)
            {
                styleFlags.Add(ObjectFlags.Frozen);
            }

            if ((penStyle & ObjectFlags.Ghosted) == ObjectFlags.Ghosted)
            {
                styleFlags.Add(ObjectFlags.Ghosted);
            }

            if ((penStyle & ObjectFlags.Nested) == ObjectFlags.Nested)
            {
                styleFlags.Add(ObjectFlags.Nested);
            }

            typeFlags.Add(ObjectFlags.None);
            styleFlags.Add(ObjectFlags.None);
            endCapFlags.Add(ObjectFlags.None);
            joinFlags.Add(ObjectFlags.None);

            for (int i = 0; i < typeFlags.Count && !isFound; i++)
            {
                for (int j = 0; j < endCapFlags.Count && !isFound; j++)
                {
                    for (int k = 0; k < joinFlags.Count && !isFound; k++)
                    {
                        for (int l = 0; l < styleFlags.Count; l++)
                        {
                            // The first exact match wins: a Pinned style bit makes the pen
                            // invisible, a match without it makes the pen visible, and the type
                            // part is kept. When no combination matches, isInvisiblePen keeps its
                            // previous value.
                            if (((int)typeFlags[i] | (int)endCapFlags[j] | (int)joinFlags[k] | (int)styleFlags[l]) == (int)penStyle)
                            {
                                isInvisiblePen = styleFlags[l] == ObjectFlags.Pinned;
                                penType = typeFlags[i];
                                isFound = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Temporary-type widths are divided by 96 before the common scaling. Example: width 96
            // with xScale 0.1 gives 1 × 0.1 = 0.1, otherwise 96 × 0.1 = 9.6.
            if (penType == ObjectFlags.Temporary)
            {
                currentPenWidth /= 96f;
            }

            currentPenWidth *= xScale;
        }

        // Method used to process the end path record
        private void EndPath()
        {
            // Queued segments are flushed first; isInitialSet is still true, so the combined
            // result also lands in the transfer list.
            IxtadorGroup groupedShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

            if (shapeListForCombining.Count > 0)
            {
                CombineShapes();
                isFirstSegment = false;
            }

            // Several path pieces are emitted as one group and a single piece on its own; both
            // calls pass false, so only the offset, scale and pending fill are applied here.
            if (shapeListUsedForTransferring.Count > 1)
            {
                foreach (IxtadorShape pathShape in shapeListUsedForTransferring)
                {
                    groupedShape.ShapeList.Add(pathShape);
                }

                ProcessCreatedShape(groupedShape, false);
                return;
            }

            // An empty path emits nothing.
            if (shapeListUsedForTransferring.Count > 0)
            {
                ProcessCreatedShape(shapeListUsedForTransferring[0], false);
            }
        }

        /*Method used to process the shapes*/
        private void SetThicknessOfShape(IxtadorGroup groupShape, float thicknessOfShape)
        {
            // Recurses through nested groups and sets only leaf shapes; the groups' own thickness
            // is not changed here.
            foreach (IxtadorShape insideShape in groupShape.ShapeList)
            {
                if (insideShape.ShapeType == IxtadorShapeType.Group)
                {
                    SetThicknessOfShape((IxtadorGroup)insideShape, thicknessOfShape);
                }
                else
                {
                    insideShape.Thickness = thicknessOfShape;
                }
            }
        }

        // Method used to set the color of the process
        private void SetColorOfShape(IxtadorGroup shape, int colorOfShape)
        {
            // Same recursion as SetThicknessOfShape, applied to colour.
            foreach (IxtadorShape insideShape in shape.ShapeList)
            {
                if (insideShape.ShapeType == IxtadorShapeType.Group)
                {
                    SetColorOfShape((IxtadorGroup)insideShape, colorOfShape);
                }
                else
                {
                    insideShape.Color = colorOfShape;
                }
            }
        }
        
        // Method used to set the shape flag accordingly
        private void SetShapeFlag(IxtadorGroup shape)
        {
            // Same recursion again, applying the flag mask to every leaf shape.
            foreach (IxtadorShape insideShape in shape.ShapeList)
            {
                if (insideShape.ShapeType == IxtadorShapeType.Group)
                {
                    SetShapeFlag((IxtadorGroup)insideShape);
                }
                else
                {
                    insideShape.ShapeFlag = insideShape.ShapeFlag & ~IxtadorShapeFlags.None;
                }
            }
        }

        // Method used to store the state of the shape
        private void TransferObject(GraphicObject graphicObject, int indexInObjectArray)
        {
            // Negative handles are never stored.
            if (indexInObjectArray < 0)
            {
                return;
            }

            // An existing slot is overwritten; otherwise blank entries fill the gap first.
            // Example: with Count 1 and index 4, blanks go into slots 1 to 3 and the object into
            // slot 4.
            if (indexInObjectArray < graphicObjectList.Count)
            {
                graphicObjectList[indexInObjectArray] = graphicObject;
            }
            else
            {                
                for (int i = graphicObjectList.Count; i < indexInObjectArray; i++)
                {
                    graphicObjectList.Add(new GraphicObject());
                }

                graphicObjectList.Add(graphicObject);
            }
        }
        #endregion
    }
}
