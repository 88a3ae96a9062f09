/*
 * Converts an Enhanced Metafile record stream into shapes in the first layer of a ShapeDocument.
 * ReadEmfFileContent reads each record header and ReadEmfRecords dispatches on the record type;
 * drawing records build polylines, arcs, Bézier paths, paths and text, while state records update
 * the pen, brush, font, mapping and world-transform fields that later shapes read. Pieces from the
 * LineTo, ArcTo, PolylineTo and PolyBezierTo families are world-transformed at once and held in
 * connectedShapes until MoveToEx, CloseFigure, EndPath or the end of input merges them through
 * CreateConnectedPath. Between BeginPath and EndPath, finished shapes collect in
 * compoundPathShapes and are added as one unit, which a following FillPath or StrokePath record
 * restyles. SaveDC and RestoreDC keep snapshots of these fields, and created pens, brushes and
 * fonts live in a table indexed by the handle in their record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Readers.Metafile
{
    internal sealed class EmfReader : MetafileReader
    {
        /// <summary>
        /// Receives every finished shape, always in LayerList[0]. When it is null, ReadEmfFile
        /// reads nothing at all.
        /// </summary>
        private ShapeDocument document = null;
        /// <summary>
        /// Current pen position, with y already passed through YCoordinate. The LineTo, ArcTo,
        /// PolylineTo and PolyBezierTo readers start from it and then move it to their last point.
        /// </summary>
        private IxtadorPoint currentPosition = new IxtadorPoint(0.0f, 0.0f);
        /// <summary>
        /// Point set by the latest MoveToEx; ProcessCloseFigure draws its closing line back to this
        /// point.
        /// </summary>
        private IxtadorPoint recentMoveToPosition = new IxtadorPoint(0.0f, 0.0f);
        /// <summary>
        /// Font settings that the text readers take their face name, height, style and angles from.
        /// ExtCreateFontIndirectW, SelectObject and RestoreDC replace it.
        /// </summary>
        private CreateFontIndirect createFontIndirect;
        /// <summary>
        /// World transform held as six affine terms. The constructor makes it the identity, the two
        /// transform records replace or combine it, and ApplyTransform, the round-rectangle reader
        /// and the text branch of AddShapeIntoShapeDocument apply it.
        /// </summary>
        private XForm xForm;
        /// <summary>
        /// Snapshots pushed by SaveDC. RestoreDC reads an entry relative to stackCount and removes
        /// entries from the top, keeping the two counts in step.
        /// </summary>
        private List<State> stateStack = new List<State>();
        /// <summary>
        /// Pieces of the current open figure, already world-transformed when parked here.
        /// CreateConnectedPath merges neighbours of the same type and clears the list.
        /// </summary>
        private List<IxtadorShape> connectedShapes;
        /// <summary>
        /// Shapes made while a BeginPath bracket is open. CreateCompoundPath adds them as one
        /// group, or alone when there is just one; BeginPath clears the list.
        /// </summary>
        private List<IxtadorShape> compoundPathShapes;
        /// <summary>
        /// Created pens, brushes, fonts, palettes and color spaces, stored at the handle given in
        /// their create record. Entry 0 is a plain GraphicObject added by the constructor.
        /// </summary>
        private List<GraphicObject> objectTable;
        /// <summary>
        /// Number of snapshots pushed by SaveDC and not yet removed; RestoreDC resolves its
        /// relative index against this value.
        /// </summary>
        private int stackCount;
        /// <summary>
        /// Stroke color as an ARGB integer. AddShapeIntoShapeDocument and the stroke-path readers
        /// copy it onto shapes.
        /// </summary>
        private int penColor;
        private int textColor;
        /// <summary>
        /// Handle from the latest SelectObject, whatever type of object it was. DeleteObject resets
        /// the current state only when it deletes this handle.
        /// </summary>
        int selectedObjectIndex;
        private TextVerticalAlign verticalAlign;
        private TextHorizontalAlign horizontalAlign;
        /// <summary>
        /// Set by every SetTextAlign record and cleared by the next text record, so an alignment
        /// reaches one text record unless considerAlignment also holds.
        /// </summary>
        bool alignedTextFound;
        /// <summary>
        /// True after a font whose orientation is exactly π/2 and false after one at 0.
        /// ReadSetTextAlign uses it to choose which of its two branches runs.
        /// </summary>
        bool verticalText;
        /// <summary>
        /// Keeps text alignment in force for later text records; ReadSetTextAlign turns it off only
        /// for a non-zero value with bit 0 set.
        /// </summary>
        bool considerAlignment;
        /// <summary>
        /// When true, shapes get the same flag value the readers use for a hidden stroke, and
        /// AddShapeIntoShapeDocument keeps their existing color instead of penColor.
        /// </summary>
        bool invisiblePen;
        /// <summary>
        /// Blocks the brush fill in AddShapeIntoShapeDocument even while filledPolygon is set.
        /// </summary>
        bool invisibleBrush;
        /// <summary>
        /// Marks that a figure has been started. MoveToEx toggles it and flushes on the way out,
        /// and the LineTo-family readers set it.
        /// </summary>
        bool connectedPathStarted;
        /// <summary>
        /// Set by CloseFigure and cleared by CreateConnectedPath; while set, the merged figure is
        /// marked closed.
        /// </summary>
        bool closedPath;
        /// <summary>
        /// True between BeginPath and EndPath. Shape readers then park their result in
        /// compoundPathShapes and return null.
        /// </summary>
        bool compoundPathStarted;
        /// <summary>
        /// Requests a fill on the next shape added to the document; AddShapeIntoShapeDocument
        /// consumes it after one shape.
        /// </summary>
        bool filledPolygon;
        /// <summary>
        /// Logical window origin and viewport origin, read by the move terms computed in
        /// SetUnitConversionFactors and the two origin readers.
        /// </summary>
        IxtadorPoint windowOrg;
        IxtadorPoint viewportOrg;
        /// <summary>
        /// Window and viewport sizes as x then y. Their ratio gives the scale in anisotropic and
        /// isotropic modes, and a negative y extent flips the y axis.
        /// </summary>
        float[] windowExt;
        float[] viewportExt;
        /// <summary>
        /// Ascent measured by the latest text record and added to its reference y before alignment.
        /// </summary>
        private float lineHeight;
        /// <summary>
        /// Current pen width, already multiplied by xScale (and divided by 96 for geometric pens)
        /// in ProcessPenStyle when the pen was created.
        /// </summary>
        private float penWidth;
        /// <summary>
        /// Per-axis factors applied in ApplyViewPortAdjustmentsAndUnitConversions, set by map mode,
        /// extents and RestoreDC.
        /// </summary>
        private float xScale;
        private float yScale;
        /// <summary>
        /// Offsets applied before scaling in ApplyViewPortAdjustmentsAndUnitConversions: minus the
        /// window origin times the scale, plus the viewport origin divided by 96.
        /// </summary>
        private float xMove;
        private float yMove;
        private IxtadorPolyline strokedBoundary;
        /// <summary>
        /// Single-precision π used by the arc angle code; the ellipse and round-rectangle readers
        /// also use Math.PI where they build doubles.
        /// </summary>
        private const float Pi = 3.1415927f;
        /// <summary>
        /// Sets the defaults a file without state records gets: identity world transform, MMText
        /// mapping with top-to-bottom y, a 1×1 window mapped onto a viewport the size of the
        /// drawing, and black pen and text.
        /// </summary>
        public EmfReader(BinaryReader reader, ShapeDocument shapeDocument, float heightOfDrawing, float widthOfDrawing)
        {
            // Only the diagonal terms are set; the other four transform terms keep their default
            // of zero, which gives the identity.
            this.xForm.EM11 = 1.0f;
            this.xForm.EM22 = 1.0f;
            this.MapModeOfFile = MapMode.MMText;
            this.windowOrg = new IxtadorPoint();
            this.viewportOrg = new IxtadorPoint();
            this.HeightOfDrawing = heightOfDrawing;
            // With a 1×1 window, the first SetWindowExtEx or SetViewportExtEx in anisotropic or
            // isotropic mode replaces these values before any scale is derived from them.
            this.windowExt = new float[2] { 1.0f, 1.0f };
            this.viewportExt = new float[2] { widthOfDrawing, heightOfDrawing };
            this.YAxisOrientation = YAxisOrientation.TopToBottom;
            // Same scale that ReadSetMapMode assigns for MMText, so a file with no SetMapMode
            // record is read as MMText.
            this.xScale = (1.0f / 96) * 1.0f;
            this.yScale = (1.0f / 96) * 1.0f;
            penColor = Color.Black.ToArgb();
            textColor = Color.Black.ToArgb();
            this.Reader = reader;
            this.document = shapeDocument;
            connectedShapes = new List<IxtadorShape>();
            compoundPathShapes = new List<IxtadorShape>();
            objectTable = new List<GraphicObject>();
            // Fills slot 0 so the table is never empty; created objects then land at their handle
            // through AddGraphicObjectToList.
            this.objectTable.Add(new GraphicObject());
            this.strokedBoundary = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            this.strokedBoundary.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
        }

        /// <summary>
        /// Nothing happens after preprocessing here; all work is done record by record in
        /// ReadEmfFileContent.
        /// </summary>
        protected override void OnAfterPreprocessedData()
        {
        }
        /// <summary>
        /// Entry point that reads the whole stream from Reader into the document; with no document
        /// the stream is left untouched.
        /// </summary>
        public void ReadEmfFile()
        {
            if (document != null)
                this.ReadEmfFileContent();
        }
        /// <summary>
        /// Reads records until the end-of-file record, the end of the stream, a malformed size or
        /// cancellation. Each record body is handed to ReadEmfRecords, and any shape it returns
        /// goes to the document with the world transform applied.
        /// </summary>
        private void ReadEmfFileContent()
        {
            int length;
            int typeFunction;
            bool boEOFFile = false;
            // Holds each record's 8-byte header: a 4-byte type followed by a 4-byte total size
            // that includes these 8 bytes.
            var bufferCountArray = new byte[8];

            do
            {
                // Cancellation is checked once per record, so a cancel stops between records and
                // the figure still open is flushed below.
                if (FileReaderContext != null && FileReaderContext.IsCanceled)
                    break;
                // A read of zero bytes means the stream is exhausted, so the loop ends without
                // seeing the end-of-file record.
                if (this.Reader.Read(bufferCountArray, 0, 8) == 0)
                    break;
                typeFunction = MetafileReader.ConvertByteValueToInt(bufferCountArray, 0, 4);
                length = MetafileReader.ConvertByteValueToInt(bufferCountArray, 4, 4);
                // A size below 8 cannot even cover its own header, so reading stops instead of
                // allocating a body of negative length.
                if (length < 8)
                    break;
                // On a seekable stream a record claiming more bytes than remain stops reading.
                // Example: size 1000 with 200 bytes left gives a body of 992, which exceeds 200.
                if (this.Reader.BaseStream.CanSeek &&
                    (long)length - 8 > this.Reader.BaseStream.Length - this.Reader.BaseStream.Position)
                    break;
                // The body excludes the header, so every reader's offset 0 is the first field
                // after the size.
                byte[] buffer = new byte[length - 8];
                this.Reader.Read(buffer, 0, length - 8);
                // Record type 14 ends the loop and is not dispatched; every other type goes to
                // ReadEmfRecords.
                if (typeFunction != 14)
                {
                    IxtadorShape fileRecord = this.ReadEmfRecords(typeFunction, buffer);
                    if (fileRecord != null)
                        this.AddShapeIntoShapeDocument(fileRecord, true);
                }
                else
                {
                    boEOFFile = true;
                }
            }
            while (!boEOFFile);
            // Flushes a figure still open when input ends, so trailing LineTo-style pieces are not
            // dropped.
            if (connectedShapes.Count > 0)
                CreateConnectedPath();
        }
        /// <summary>
        /// Dispatches one record body by its type. Drawing readers return a shape for the caller to
        /// add, or null when they parked it in connectedShapes or compoundPathShapes; state readers
        /// return nothing. Types with no case, and the listed no-effect types, leave every field
        /// unchanged.
        /// </summary>
        private IxtadorShape ReadEmfRecords(int functionValue, byte[] buffer)
        {
            IxtadorShape retVal = null;
            switch ((EmfFunction)(functionValue))
            {
                case EmfFunction.PolyBezier:
                    retVal = this.ReadShapePolyBezier(buffer);
                    break;
                case EmfFunction.Polygon:
                    retVal = this.ReadShapePolygon(buffer);
                    break;
                case EmfFunction.Polyline:
                    retVal = this.ReadShapePolyline(buffer);
                    break;
                case EmfFunction.PolyBezierTo:
                    retVal = this.ReadShapePolyBezierTo(buffer);
                    break;
                case EmfFunction.PolylineTo:
                    retVal = this.ReadShapePolylineTo(buffer);
                    break;
                case EmfFunction.PolyPolyline:
                    retVal = this.ReadShapePolyPolyline(buffer);
                    break;
                case EmfFunction.PolyPolygon:
                    retVal = this.ReadShapePolyPolygon(buffer);
                    break;
                case EmfFunction.SetWindowExtEx:
                    this.ReadSetWindowExtEx(buffer);
                    break;
                case EmfFunction.SetWindowOrgEx:
                    this.ReadSetWindowOrgEx(buffer);
                    break;
                case EmfFunction.SetViewportExtEx:
                    this.ReadSetViewportExtEx(buffer);
                    break;
                case EmfFunction.SetViewportOrgEx:
                    this.ReadSetViewportOrgEx(buffer);
                    break;
                case EmfFunction.SetMapMode:
                    this.ReadSetMapMode(buffer);
                    break;
                // Any SetPolyFillMode record switches filling on whatever mode value it holds; the
                // fill is then used up by the next shape added.
                case EmfFunction.SetPolyFillMode:
                    this.filledPolygon = true;
                    break;
                case EmfFunction.SetTextAlign:
                    this.ReadSetTextAlign(buffer);
                    break;
                case EmfFunction.SetTextColor:
                    this.ReadTextColor(buffer);
                    break;
                case EmfFunction.MoveToEx:
                    this.ReadMoveToEx(buffer);
                    break;
                case EmfFunction.ScaleViewportExtEx:
                    this.ReadScaleViewportExtEx(buffer);
                    break;
                case EmfFunction.ScaleWindowExtEx:
                    this.ReadScaleWindowExtEx(buffer);
                    break;
                case EmfFunction.SaveDC:
                    this.ReadSaveDC();
                    break;
                case EmfFunction.RestoreDC:
                    this.ReadRestoreDC(buffer);
                    break;
                case EmfFunction.SetWorldTransform:
                    this.ReadSetWorldTransform(buffer);
                    break;
                case EmfFunction.ModifyWorldTransform:
                    this.ReadModifyWorldTransform(buffer);
                    break;
                case EmfFunction.SelectObject:
                    this.ReadSelectObject(buffer);
                    break;
                case EmfFunction.CreatePen:
                    this.ReadCreatePen(buffer);
                    break;
                case EmfFunction.CreateBrushIndirect:
                    this.ReadCreateBrushIndirect(buffer);
                    break;
                case EmfFunction.DeleteObject:
                    this.ReadDeleteObject(buffer);
                    break;
                case EmfFunction.Ellipse:
                    retVal = this.ReadShapeEllipse(buffer);
                    break;
                case EmfFunction.Rectangle:
                    retVal = this.ReadShapeRectangle(buffer);
                    break;
                case EmfFunction.RoundRect:
                    retVal = this.ReadShapeRoundRect(buffer);
                    break;
                case EmfFunction.Arc:
                    retVal = this.ReadShapeArc(buffer);
                    break;
                case EmfFunction.Chord:
                    retVal = this.ReadShapeChord(buffer);
                    break;
                case EmfFunction.Pie:
                    retVal = this.ReadShapePie(buffer);
                    break;
                case EmfFunction.CreatePalette:
                    this.ReadCreatePalette(buffer);
                    break;
                case EmfFunction.LineTo:
                    retVal = this.ReadLineTo(buffer);
                    break;
                case EmfFunction.ArcTo:
                    retVal = this.ReadArcTo(buffer);
                    break;
                // Starts a new compound path; shapes made until EndPath collect in
                // compoundPathShapes instead of going to the document.
                case EmfFunction.BeginPath:
                    this.compoundPathStarted = true;
                    compoundPathShapes.Clear();
                    break;
                // CreateCompoundPath runs while compoundPathStarted is still true, so an open
                // figure it flushes joins the compound path. Clearing the flag first would send
                // that figure to the document on its own.
                case EmfFunction.EndPath:
                    CreateCompoundPath();
                    compoundPathStarted = false;
                    break;
                case EmfFunction.CloseFigure:
                    ProcessCloseFigure();
                    break;

                // These three records restyle the last shape in layer 0, which right after EndPath
                // is the compound path just added.
                case EmfFunction.FillPath:
                    ReadFillPath();
                    break;
                case EmfFunction.StrokeAndFillPath:
                    ReadStrokeAndFillPath();
                    break;
                case EmfFunction.StrokePath:
                    ReadStrokePath();
                    break;
                case EmfFunction.ExtCreateFontIndirectW:
                    ReadExtCreateFontIndirectW(buffer);
                    break;
                case EmfFunction.ExtTextOutA:
                    retVal = this.ReadExtTextOutA(buffer);
                    break;
                case EmfFunction.ExtTextOutW:
                    retVal = this.ReadExtTextOutW(buffer);
                    break;
                case EmfFunction.PolyBezier16:
                    retVal = this.ReadShapePolyBezier16(buffer);
                    break;
                case EmfFunction.Polygon16:
                    retVal = this.ReadShapePolygon16(buffer);
                    break;
                case EmfFunction.Polyline16:
                    retVal = this.ReadShapePolyline16(buffer);
                    break;
                case EmfFunction.PolyBezierTo16:
                    retVal = this.ReadShapePolyBezierTo16(buffer);
                    break;
                case EmfFunction.PolylineTo16:
                    retVal = this.ReadShapePolylineTo16(buffer);
                    break;
                case EmfFunction.PolyPolyline16:
                    retVal = this.ReadShapePolyPolyline16(buffer);
                    break;
                case EmfFunction.PolyPolygon16:
                    retVal = this.ReadShapePolyPolygon16(buffer);
                    break;
                // Solid and pattern brushes both become a filled brush entry; the color and
                // pattern themselves are not kept.
                case EmfFunction.CreateSolidBrush:
                    ReadCreateBrush(buffer);
                    break;
                case EmfFunction.CreateDibPatternBrushPt:
                    ReadCreateBrush(buffer);
                    break;
                case EmfFunction.ExtCreatePen:
                    ReadExtCreatePen(buffer);
                    break;
                case EmfFunction.CreateColorSpaceW:
                    ReadCreateColorSpace(buffer);
                    break;
                case EmfFunction.CreateColorSpace:
                    ReadCreateColorSpace(buffer);
                    break;
                // Recognised records with no effect on the converted drawing; they only keep the
                // switch from reaching its end with a shape.
                case EmfFunction.SetBrushOrgEx:
                case EmfFunction.Eof:
                case EmfFunction.SetPixel:
                case EmfFunction.SetMapperFlags:
                case EmfFunction.SetBkMode:
                case EmfFunction.SetROP2:
                case EmfFunction.SetStretchBltMode:
                case EmfFunction.SetColorAdjustment:
                case EmfFunction.SetBkColor:
                case EmfFunction.OffsetClipRgn:
                case EmfFunction.SetMetaRgn:
                case EmfFunction.ExcludeClipRect:
                case EmfFunction.IntersectClipRect:
                case EmfFunction.AngleArc:
                case EmfFunction.SelectPalette:
                case EmfFunction.SetPaletteEntries:
                case EmfFunction.ResizePalette:
                case EmfFunction.RealizePalette:
                case EmfFunction.ExtFloodFill:
                case EmfFunction.PolyDraw:
                case EmfFunction.SetArcDirection:
                case EmfFunction.SetMiterLimit:
                case EmfFunction.FlattenPath:
                case EmfFunction.WidenPath:
                case EmfFunction.SelectClipPath:
                case EmfFunction.AbortPath:
                case EmfFunction.Reserved69:
                case EmfFunction.GdiComment:
                case EmfFunction.FillRegion:
                case EmfFunction.FrameRgn:
                case EmfFunction.InvertRgn:
                case EmfFunction.PaintRgn:
                case EmfFunction.ExtSelectClipRgn:
                case EmfFunction.BitBlt:
                case EmfFunction.StretchBlt:
                case EmfFunction.MaskBlt:
                case EmfFunction.PlgBlt:
                case EmfFunction.SetDIBitsToDevice:
                case EmfFunction.StretchDIBits:
                case EmfFunction.PolyDraw16:
                case EmfFunction.PolyTextOutA:
                case EmfFunction.PolyTextOutW:
                case EmfFunction.SetIcmMode:
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Stores the logical window size, x at offset 0 and y at 4, then recomputes scale and
        /// move.
        /// </summary>
        private void ReadSetWindowExtEx(byte[] buffer)
        {
            windowExt[0] = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            windowExt[1] = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);

            // In SetUnitConversionFactors a negative y here turns the y axis bottom-to-top.
            SetUnitConversionFactors();
        }
        /// <summary>
        /// Stores the viewport size, x at offset 0 and y at 4, then recomputes scale and move.
        /// </summary>
        private void ReadSetViewportExtEx(byte[] buffer)
        {
            viewportExt[0] = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            viewportExt[1] = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            SetUnitConversionFactors();
        }

        /// <summary>
        /// Multiplies each viewport extent by its numerator over its denominator. Example: 200 with
        /// 3 over 2 becomes 300.
        /// </summary>
        private void ReadScaleViewportExtEx(byte[] buffer)
        {
            int xNum = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            int xDenom = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            int yNum = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            int yDenom = MetafileReader.ConvertByteValueToInt(buffer, 12, 4);

            // A zero denominator leaves that axis unchanged instead of dividing by zero.
            if (xDenom != 0)
                viewportExt[0] = (viewportExt[0] * xNum) / xDenom;
            if (yDenom != 0)
                viewportExt[1] = (viewportExt[1] * yNum) / yDenom;
            SetUnitConversionFactors();
        }

        /// <summary>
        /// Same scaling as ReadScaleViewportExtEx, applied to the window extents, followed by a
        /// recompute of scale and move.
        /// </summary>
        private void ReadScaleWindowExtEx(byte[] buffer)
        {
            int xNum = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            int xDenom = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            int yNum = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            int yDenom = MetafileReader.ConvertByteValueToInt(buffer, 12, 4);

            if (xDenom != 0)
                windowExt[0] = (windowExt[0] * xNum) / xDenom;
            if (yDenom != 0)
                windowExt[1] = (windowExt[1] * yNum) / yDenom;
            SetUnitConversionFactors();
        }

        /// <summary>
        /// Stores the viewport origin and recomputes the move without touching the scale.
        /// </summary>
        private void ReadSetViewportOrgEx(byte[] buffer)
        {
            viewportOrg.X = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            viewportOrg.Y = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            // Example: window origin x 50, xScale 0.1 and viewport origin x 96 give −50 × 0.1 + 96
            // / 96 = −4.
            this.xMove = (-1.0f) * windowOrg.X * this.xScale + viewportOrg.X / 96;
            this.yMove = (-1.0f) * windowOrg.Y * this.yScale + viewportOrg.Y / 96;
        }

        /// <summary>
        /// Stores the window origin and recomputes the move with the scale already in force.
        /// </summary>
        private void ReadSetWindowOrgEx(byte[] buffer)
        {
            windowOrg.X = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            windowOrg.Y = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            this.xMove = (-1.0f) * windowOrg.X * this.xScale + viewportOrg.X / 96;
            this.yMove = (-1.0f) * windowOrg.Y * this.yScale + viewportOrg.Y / 96;
        }

        /// <summary>
        /// Strokes the last shape in layer 0 with the current pen width and color and masks its
        /// flags; a group passes width, flag mask and color down to every nested leaf.
        /// </summary>
        private void ReadStrokeAndFillPath()
        {
            // The target is whatever shape was added to layer 0 most recently; right after EndPath
            // that is the compound path.
            int lastIndex = this.document.LayerList[0].ShapeList.Count;
            IxtadorShape sp = this.document.LayerList[0].ShapeList[lastIndex - 1];
            sp.Thickness = penWidth;
            sp.Color = penColor;
            sp.ShapeFlag = sp.ShapeFlag & (~(IxtadorShapeFlags.None | IxtadorShapeFlags.None));
            if (sp.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup group = (IxtadorGroup)sp;
                this.SetThicknessOfCompoundPath(group, penWidth);
                this.SetShapeFlagOfCompoundPath(group);
                this.SetStrokeColorOfCompoundPath(group, penColor);
            }
        }
        /// <summary>
        /// Same styling as ReadStrokeAndFillPath: the last shape in layer 0 takes pen width, pen
        /// color and the flag mask, recursively through groups.
        /// </summary>
        private void ReadStrokePath()
        {
            int lastIndex = this.document.LayerList[0].ShapeList.Count;
            IxtadorShape sp = this.document.LayerList[0].ShapeList[lastIndex - 1];
            sp.Thickness = penWidth;
            sp.Color = penColor;
            sp.ShapeFlag = sp.ShapeFlag & (~(IxtadorShapeFlags.None | IxtadorShapeFlags.None));
            if (sp.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup group = (IxtadorGroup)sp;
                this.SetThicknessOfCompoundPath(group, penWidth);
                this.SetShapeFlagOfCompoundPath(group);
                this.SetStrokeColorOfCompoundPath(group, penColor);
            }
        }
        /// <summary>
        /// Restyles the last shape in layer 0 for a fill: flag mask, zero thickness and black, with
        /// the same applied to every nested leaf of a group.
        /// </summary>
        private void ReadFillPath()
        {
            int lastIndex = this.document.LayerList[0].ShapeList.Count;
            IxtadorShape sp = this.document.LayerList[0].ShapeList[lastIndex - 1];
            sp.ShapeFlag = sp.ShapeFlag & (~(IxtadorShapeFlags.None | IxtadorShapeFlags.None));
            sp.Thickness = 0;
            sp.Color = Color.Black.ToArgb();
            if (sp.ShapeType == IxtadorShapeType.Group)
            {
                IxtadorGroup group = (IxtadorGroup)sp;
                this.SetShapeFlagOfCompoundPath(group);
                this.SetThicknessOfCompoundPath(group, 0);
                this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
            }
        }
        /// <summary>
        /// Reads a pen record: handle at 0, style at 4, width at 8 and red, green and blue bytes at
        /// 16 to 18. The pen becomes current at once and a copy is stored under its handle for
        /// later SelectObject records.
        /// </summary>
        private void ReadCreatePen(byte[] buffer)
        {
            PenStyle penStyle = (PenStyle)MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            int red, green, blue;
            Color clr;
            GraphicObject graphicObject = new GraphicObject();

            // ProcessPenStyle then scales this width by xScale, and by a further 1/96 for
            // geometric pens, so the stored width uses the scale in force now. Example: geometric
            // width 96 with xScale 0.01 becomes 0.01.
            penWidth = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            this.ProcessPenStyle(penStyle);
            red = MetafileReader.ConvertByteValueToInt(buffer, 16, 1);
            green = MetafileReader.ConvertByteValueToInt(buffer, 17, 1);
            blue = MetafileReader.ConvertByteValueToInt(buffer, 18, 1);
            clr = Color.FromArgb(red, green, blue);
            this.penColor = clr.ToArgb();
            // A white pen counts as invisible. The test runs after ProcessPenStyle, so white wins
            // over a visible style, while a non-white color leaves invisiblePen as ProcessPenStyle
            // set it.
            if (red == Color.White.R &&
                green == Color.White.G &&
                blue == Color.White.B)
            {
                invisiblePen = true;
            }
            // The handle comes from offset 0 and decides the table slot the pen copy goes to.
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            graphicObject.TypeOfObject = ObjectType.Pen;
            graphicObject.PenColor = this.penColor;
            graphicObject.InvisiblePen = invisiblePen;
            graphicObject.PenWidth = this.penWidth;
            AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Reads an extended pen record: handle at 0, style at 20, width at 24, a brush style at 28
        /// and color bytes at 32 to 34.
        /// </summary>
        private void ReadExtCreatePen(byte[] buffer)
        {
            PenStyle penStyle = (PenStyle)MetafileReader.ConvertByteValueToInt(buffer, 20, 4);
            int red = 0, green = 0, blue = 0;
            Color color;
            GraphicObject graphicObject = new GraphicObject();
            penWidth = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            this.ProcessPenStyle(penStyle);

            // The color is read only when the brush style field is 0. Otherwise penColor keeps its
            // previous value and red, green and blue stay 0, so the white test below cannot match.
            if (MetafileReader.ConvertByteValueToInt(buffer, 28, 4) == 0)
            {
                red = MetafileReader.ConvertByteValueToInt(buffer, 32, 1);
                green = MetafileReader.ConvertByteValueToInt(buffer, 33, 1);
                blue = MetafileReader.ConvertByteValueToInt(buffer, 34, 1);
                color = Color.FromArgb(red, green, blue);
                penColor = color.ToArgb();
            }
            if (red == Color.White.R &&
                  green == Color.White.G &&
                  blue == Color.White.B)
            {
                invisiblePen = true;
            }
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            graphicObject.TypeOfObject = ObjectType.Pen;
            graphicObject.PenColor = this.penColor;
            graphicObject.InvisiblePen = invisiblePen;
            graphicObject.PenWidth = this.penWidth;
            AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Reads a brush record: handle at 0, style at 4, color bytes at 8 to 10. invisibleBrush
        /// and filledPolygon change as soon as the brush is created; only the fill flag is stored
        /// under the handle.
        /// </summary>
        private void ReadCreateBrushIndirect(byte[] buffer)
        {
            int red, green, blue;
            GraphicObject graphicObject = new GraphicObject();
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            int bs = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            // An odd style value marks the brush invisible; an even one clears the mark.
            if ((bs & 1) == 1)
                this.invisibleBrush = true;
            else
                this.invisibleBrush = false;

            red = MetafileReader.ConvertByteValueToInt(buffer, 8, 1);
            green = MetafileReader.ConvertByteValueToInt(buffer, 9, 1);
            blue = MetafileReader.ConvertByteValueToInt(buffer, 10, 1);
            // White counts as invisible too and cancels any pending fill.
            if (red == Color.White.R &&
                  green == Color.White.G &&
                  blue == Color.White.B)
            {
                invisibleBrush = true;
                filledPolygon = false;
            }
            // A visible brush turns filling on; an invisible non-white brush leaves filledPolygon
            // as it was.
            if (!invisibleBrush)
                this.filledPolygon = true;
            graphicObject.TypeOfObject = ObjectType.Brush;
            graphicObject.FilledPolygon = this.filledPolygon;
            AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Takes red, green and blue from the first three bytes with full alpha. The color is
        /// applied to the outline group built from each text shape in AddShapeIntoShapeDocument.
        /// </summary>
        private void ReadTextColor(byte[] buffer)
        {
            int red, green, blue;
            red = MetafileReader.ConvertByteValueToInt(buffer, 0, 1);
            green = MetafileReader.ConvertByteValueToInt(buffer, 1, 1);
            blue = MetafileReader.ConvertByteValueToInt(buffer, 2, 1);
            Color clr = Color.FromArgb(red, green, blue);
            textColor = clr.ToArgb();
        }
        /// <summary>
        /// Sets the mapping mode and its unit scale. Fixed-unit modes give equal x and y scales;
        /// anisotropic and isotropic leave the scale for SetUnitConversionFactors to compute on the
        /// next extent record. xMove and yMove are not recomputed here.
        /// </summary>
        private void ReadSetMapMode(byte[] buffer)
        {
            this.MapModeOfFile = (MapMode)(MetafileReader.ConvertByteValueToInt(buffer,0,4));
            // Bottom-to-top is the default; anisotropic, isotropic and text modes switch back to
            // top-to-bottom, and a value matching no mode keeps the previous scale with this
            // default.
            this.YAxisOrientation = YAxisOrientation.BottomToTop;
            if (this.MapModeOfFile == MapMode.MMAnisoTropic)
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            else if (this.MapModeOfFile == MapMode.MMIsoTropic)
            this.YAxisOrientation = YAxisOrientation.TopToBottom;
            else if (this.MapModeOfFile == MapMode.MmhiEnglish)
            {
                this.xScale = (1.0f / 1000);
                this.yScale =this.xScale;
            }
            else if (this.MapModeOfFile == MapMode.MmhiMetric)
            {
                this.xScale = 0.0003937f;
                this.yScale = this.xScale;
            }
            else if (this.MapModeOfFile == MapMode.MmloEnglish)
            {
                this.xScale = (1.0f / 100);
                this.yScale = this.xScale;
            }
            else if (this.MapModeOfFile == MapMode.MMLOMetric)
            {
                this.xScale = 0.003937f;
                this.yScale = this.xScale;
            }
            else if (this.MapModeOfFile == MapMode.MMTwips)
            {
                this.xScale = (1.0f / 1440);
                this.yScale = this.xScale;
            }
            else if (this.MapModeOfFile == MapMode.MMText)
            {
                this.xScale = (1.0f / 96) * 1.0f;
                this.yScale =this.xScale;
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            }
        }
        /// <summary>
        /// Pushes a snapshot of transform, fill, pen, font, move and scale. invisibleBrush,
        /// textColor, text alignment and the window and viewport values are not in it, so RestoreDC
        /// does not bring them back.
        /// </summary>
        private void ReadSaveDC()
        {
            State state = new State();
            state.GraphicMode = xForm;
            state.FilledPolygon = filledPolygon;
            state.PenColor = penColor;
            state.FontDetails = createFontIndirect;
            state.PenWidth = penWidth;
            state.InvisiblePen = invisiblePen;
            state.XMove = this.xMove;
            state.YMove = this.yMove;
            state.XScale = this.xScale;
            state.YScale = this.yScale;
            stateStack.Add(state);
            ++stackCount;
        }
        /// <summary>
        /// Restores a snapshot chosen by a relative index at offset 0. Example: after three SaveDC
        /// records stackCount is 3; value −2 targets index 1, so stateStack[1] is restored, entries
        /// 2 and 1 are removed and stackCount becomes 1.
        /// </summary>
        private void ReadRestoreDC(byte[] buffer)
        {
            int value = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            int lastIndex = stackCount;
            // Computed in long, and the absolute value is taken in long, so extreme values such as
            // int.MinValue cannot overflow.
            long targetIndex = (long)stackCount + value;
            // Out-of-range targets, including positive values while stackCount matches the stack
            // size, make the record a no-op.
            if (targetIndex < 0 || targetIndex >= stateStack.Count || Math.Abs((long)value) > lastIndex)
                return;
            stackCount = stackCount + value;
            State state = stateStack[stackCount];
            xForm = state.GraphicMode;
            filledPolygon = state.FilledPolygon;
            penColor = state.PenColor;
            createFontIndirect = state.FontDetails;
            penWidth = state.PenWidth;
            invisiblePen = state.InvisiblePen;
            this.xMove = state.XMove;
            this.yMove = state.YMove;
            this.xScale = state.XScale;
            this.yScale = state.YScale;
            // Removes |value| entries from the top, including the one just restored, which keeps
            // stateStack.Count equal to stackCount.
            for (int i = 0; i < Math.Abs(value); ++i)
            {
                stateStack.RemoveAt(lastIndex - 1);
                --lastIndex;
            }

        }
        /// <summary>
        /// Replaces the world transform with six 4-byte floats in the order M11, M12, M21, M22, Dx,
        /// Dy.
        /// </summary>
        private void ReadSetWorldTransform(byte[] buffer)
        {
            xForm.EM11 = BitConverter.ToSingle(buffer, 0);
            xForm.EM12 = BitConverter.ToSingle(buffer, 4);
            xForm.EM21 = BitConverter.ToSingle(buffer, 8);
            xForm.EM22 = BitConverter.ToSingle(buffer, 12);
            xForm.EDx = BitConverter.ToSingle(buffer, 16);
            xForm.EDy = BitConverter.ToSingle(buffer, 20);
        }
        /// <summary>
        /// Reads a transform and a mode at offset 24, then resets to identity, left-multiplies,
        /// right-multiplies, or for any other mode replaces the current transform with the one
        /// read.
        /// </summary>
        private void ReadModifyWorldTransform(byte[] buffer)
        {
            int i;
            XForm xForm0 = new XForm();
            XForm xForm1 = new XForm();

            xForm0.EM11 = BitConverter.ToSingle(buffer, 0);
            xForm0.EM12 = BitConverter.ToSingle(buffer, 4);
            xForm0.EM21 = BitConverter.ToSingle(buffer, 8);
            xForm0.EM22 = BitConverter.ToSingle(buffer, 12);
            xForm0.EDx = BitConverter.ToSingle(buffer, 16);
            xForm0.EDy = BitConverter.ToSingle(buffer, 20);
            i = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            // Identity mode ignores the six floats just read.
            if (i == (int)(ModeXForm.MWLoadIdentity))
            {
                xForm.EM11 = 1.0f;
                xForm.EM22 = 1.0f;
                xForm.EM12 = 0.0f;
                xForm.EM21 = 0.0f;
                xForm.EDx = 0.0f;
                xForm.EDy = 0.0f;
            }
            else if (i == (int)(ModeXForm.MWLeftmultiply))
            {
                // Left multiply: result = given × current with points as row vectors, so the given
                // transform acts first. Example: current translation Dx 10 and given scale 2 give
                // EM11 2 and EDx 10, scaling and then moving by 10.
                xForm1.EM11 = xForm0.EM11 * xForm.EM11 + xForm0.EM12 * xForm.EM21;
                xForm1.EM21 = xForm0.EM21 * xForm.EM11 + xForm0.EM22 * xForm.EM21;
                xForm1.EM12 = xForm0.EM11 * xForm.EM12 + xForm0.EM12 * xForm.EM22;
                xForm1.EM22 = xForm0.EM21 * xForm.EM12 + xForm0.EM22 * xForm.EM22;
                xForm1.EDx = xForm.EM11 * xForm0.EDx + xForm.EM21 * xForm0.EDy + xForm.EDx;
                xForm1.EDy = xForm.EM12 * xForm0.EDx + xForm.EM22 * xForm0.EDy + xForm.EDy;
                xForm = xForm1;
            }
            else if (i == (int)(ModeXForm.MWRightmultiply))
            {
                // Right multiply: result = current × given, so the current transform acts first.
                // With the same inputs EDx becomes 10 × 2 = 20, because the move is scaled too.
                xForm1.EM11 = xForm.EM11 * xForm0.EM11 + xForm.EM12 * xForm0.EM21;
                xForm1.EM21 = xForm.EM21 * xForm0.EM11 + xForm.EM22 * xForm0.EM21;
                xForm1.EM12 = xForm.EM11 * xForm0.EM12 + xForm.EM12 * xForm0.EM22;
                xForm1.EM22 = xForm.EM21 * xForm0.EM12 + xForm.EM22 * xForm0.EM22;
                xForm1.EDx = xForm.EDx * xForm0.EM11 + xForm.EDy * xForm0.EM21 + xForm0.EDx;
                xForm1.EDy = xForm.EDx * xForm0.EM12 + xForm.EDy * xForm0.EM22 + xForm0.EDy;
                xForm = xForm1;
            }
            else
                xForm = xForm0;
        }
        /// <summary>
        /// Closes the open figure with a line from the current position back to the last MoveToEx
        /// point, then flushes the figure with closedPath set so the merged result is marked
        /// closed.
        /// </summary>
        private void ProcessCloseFigure()
        {
            IxtadorLine LastLineSegment = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            LastLineSegment.StartPoint.X = currentPosition.X;
            LastLineSegment.StartPoint.Y = currentPosition.Y;
            LastLineSegment.EndPoint.X = recentMoveToPosition.X;
            LastLineSegment.EndPoint.Y = recentMoveToPosition.Y;

            if (invisiblePen)
                LastLineSegment.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            // When the two points already coincide no closing line is added; the figure still gets
            // closedPath.
            if (!LastLineSegment.StartPoint.EqualXY(LastLineSegment.EndPoint))
            {
                LastLineSegment = (IxtadorLine)(this.ApplyTransform(LastLineSegment));
                connectedShapes.Add(LastLineSegment);
            }
            // closedPath stays set until CreateConnectedPath clears it; CreatePathFromSubPathList
            // and CreatePath read it while building the merged shape.
            closedPath = true;
            // Only a figure begun by MoveToEx or a To record is flushed here; otherwise the
            // closing line waits in connectedShapes for the next flush.
            if (connectedPathStarted)
            {
                if (connectedShapes.Count > 0)
                    CreateConnectedPath();
                connectedPathStarted = false;
            }
        }
        /// <summary>
        /// Sets the current position and the CloseFigure target. Example: MoveTo, LineTo, LineTo,
        /// MoveTo flushes the two lines as one polyline at the second MoveTo.
        /// </summary>
        private void ReadMoveToEx(byte[] buffer)
        {
            currentPosition.X = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            currentPosition.Y =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            // The flag toggles: an open figure is flushed and the flag cleared, otherwise the flag
            // is set to open one.
            if (connectedPathStarted)
            {
                if (connectedShapes.Count > 0)
                    CreateConnectedPath();
                connectedPathStarted = false;
            }
            else
                connectedPathStarted = true;
            // Copied by value so later changes to currentPosition leave the CloseFigure target
            // alone.
            recentMoveToPosition.X = currentPosition.X;
            recentMoveToPosition.Y = currentPosition.Y;
        }
        /// <summary>
        /// Builds a line from the current position to the record's point and moves the current
        /// position there. The line is parked in connectedShapes, and null is returned so the
        /// caller adds nothing yet.
        /// </summary>
        private IxtadorLine ReadLineTo(byte[] buffer)
        {
            IxtadorLine lineTo = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            // Setting the flag here lets a later MoveToEx or CloseFigure flush lines drawn without
            // a preceding MoveToEx.
            connectedPathStarted = true;
            lineTo.StartPoint.X = currentPosition.X;
            lineTo.StartPoint.Y = currentPosition.Y;
            lineTo.EndPoint.X = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            lineTo.EndPoint.Y =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            currentPosition.X = lineTo.EndPoint.X;
            currentPosition.Y = lineTo.EndPoint.Y;
            if (invisiblePen)
                lineTo.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            // The transform is applied now, with the xForm in force at this record, because the
            // merged figure is added later with applyTransform false.
            lineTo = (IxtadorLine)ApplyTransform(lineTo);
            connectedShapes.Add(lineTo);
            return null;
        }
        /// <summary>
        /// Turns bounds at 0 to 12 and two radial points at 16 to 28 into an elliptical arc centred
        /// in the box. Start and end angles come from atan2 about the centre, shifted into [0, 2π);
        /// the sweep is end minus start and can be negative. Example: centre (0,0), start (10,0),
        /// end (0,10) give start 0 and sweep π/2.
        /// </summary>
        private IxtadorEllipticalArc ReadShapeArc(byte[] buffer)
        {
            float left, top, right, bottom, sX, sY, eX, eY, angle, majorAxis, minorAxis;
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)(ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc));
            ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 12, 4));
            sX = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            sY = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 20, 4));
            eX = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            eY = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 28, 4));
            // Equal width and height take the circle branch, where the atan2 angles are used as
            // they are.
            if ((right - left) == Math.Abs(bottom - top))
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.MajorLength = Math.Abs(right - ellipticalArc.CenterPoint.X);
                ellipticalArc.AxisAngle = 0.0f;
                ellipticalArc.RatioMinorMajor = 1.0f;
                angle = (float)Math.Atan2((sY - ellipticalArc.CenterPoint.Y), (sX - ellipticalArc.CenterPoint.X));
                angle = angle < 0 ? 2 * Pi + angle : angle;
                ellipticalArc.StartAngle = angle;
                angle = (float)Math.Atan2((eY - ellipticalArc.CenterPoint.Y), (eX - ellipticalArc.CenterPoint.X));
                angle = angle < 0 ? 2 * Pi + angle : angle;
                ellipticalArc.SweepAngle = (angle - ellipticalArc.StartAngle);
            }
            else
            {
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.AxisAngle = 0.0f;
               
                // The longer half-extent is the major axis; when the vertical one is not shorter
                // the axis turns by π/2 and the angles are measured from that axis.
                if (Math.Abs(bottom - ellipticalArc.CenterPoint.Y) < Math.Abs(right - ellipticalArc.CenterPoint.X))
                {
                    minorAxis = Math.Abs(bottom - ellipticalArc.CenterPoint.Y);
                    majorAxis = Math.Abs(right - ellipticalArc.CenterPoint.X);
                }
                else
                {
                    minorAxis = Math.Abs(right - ellipticalArc.CenterPoint.X);
                    majorAxis = Math.Abs(bottom - ellipticalArc.CenterPoint.Y);
                    ellipticalArc.AxisAngle = Pi / 2;
                }
                ellipticalArc.MajorLength = majorAxis;
                ellipticalArc.RatioMinorMajor = minorAxis / majorAxis;
                angle = (float)Math.Atan2((sY - ellipticalArc.CenterPoint.Y), (sX - ellipticalArc.CenterPoint.X)) - ellipticalArc.AxisAngle;
                angle = angle < 0 ? 2 * Pi + angle : angle;
                // The polar angles of the radial points go through GetEllipticArcAngle before they
                // are stored on the arc.
                ellipticalArc.StartAngle = GetEllipticArcAngle(angle, ellipticalArc.RatioMinorMajor);
                angle = (float)Math.Atan2((eY - ellipticalArc.CenterPoint.Y), (eX - ellipticalArc.CenterPoint.X)) - ellipticalArc.AxisAngle;
                angle = angle < 0 ? 2 * Pi + angle : angle;
                var secondArcAngle = GetEllipticArcAngle(angle, ellipticalArc.RatioMinorMajor);
                ellipticalArc.SweepAngle = secondArcAngle - ellipticalArc.StartAngle;
            }
            if (invisiblePen)
                ellipticalArc.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            // Inside a path bracket the arc is parked with zero thickness and the same flag value
            // an invisible pen gives, and null is returned so it is not also added alone.
            if (compoundPathStarted)
            {
                ellipticalArc.Thickness = 0.0f;
                ellipticalArc.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(ellipticalArc);
                return null;
            }
            else
                return ellipticalArc;
        }
        /// <summary>
        /// Same geometry as ReadShapeArc, but the arc joins the open figure: it is
        /// world-transformed, parked in connectedShapes, and the current position moves to the end
        /// radial point. The elliptical branch sets no manipulator, unlike ReadShapeArc.
        /// </summary>
        private IxtadorEllipticalArc ReadArcTo(byte[] buffer)
        {
            float left, top, right, bottom, sX, sY, eX, eY, angle;
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)(ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc));
            connectedPathStarted = true;
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 12, 4));
            sX = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            sY = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 20, 4));
            eX = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            eY = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 28, 4));
            float majorAxis, minorAxis;

            // Same test as in ReadShapeArc: a square box is handled as a circle.
            if ((right - left) == Math.Abs(bottom - top))
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.MajorLength = Math.Abs(right - ellipticalArc.CenterPoint.X);
                ellipticalArc.AxisAngle = 0.0f;
                ellipticalArc.RatioMinorMajor = 1.0f;
                angle = (float)Math.Atan2((sY - ellipticalArc.CenterPoint.Y), (sX - ellipticalArc.CenterPoint.X));
                angle = angle < 0 ? 2 * Pi + angle : angle;
                ellipticalArc.StartAngle = angle;
                angle = (float)Math.Atan2(eY - ellipticalArc.CenterPoint.Y, eX - ellipticalArc.CenterPoint.X);
                angle = angle < 0 ? 2 * Pi + angle : angle;
                ellipticalArc.SweepAngle = (angle - ellipticalArc.StartAngle);
            }
            else
            {
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.AxisAngle = 0.0f;
                
                if (Math.Abs(bottom - ellipticalArc.CenterPoint.Y) < Math.Abs(right - ellipticalArc.CenterPoint.X))
                {
                    minorAxis = Math.Abs(bottom - ellipticalArc.CenterPoint.Y);
                    majorAxis = Math.Abs(right - ellipticalArc.CenterPoint.X);
                }
                else
                {
                    minorAxis = Math.Abs(right - ellipticalArc.CenterPoint.X);
                    majorAxis = Math.Abs(bottom - ellipticalArc.CenterPoint.Y);
                    ellipticalArc.AxisAngle = Pi / 2;
                }
                ellipticalArc.MajorLength = majorAxis;
                ellipticalArc.RatioMinorMajor = minorAxis / majorAxis;
                angle = (float)Math.Atan2((sY - ellipticalArc.CenterPoint.Y), (sX - ellipticalArc.CenterPoint.X)) - ellipticalArc.AxisAngle;
                angle = angle < 0 ? 2 * Pi + angle : angle;
                ellipticalArc.StartAngle = GetEllipticArcAngle(angle, ellipticalArc.RatioMinorMajor);
                angle = (float)Math.Atan2(eY - ellipticalArc.CenterPoint.Y, eX - ellipticalArc.CenterPoint.X) - ellipticalArc.AxisAngle;
                angle = angle < 0 ? 2 * Pi + angle : angle;
                var secondArcAngle = GetEllipticArcAngle(angle, ellipticalArc.RatioMinorMajor);
                ellipticalArc.SweepAngle = secondArcAngle - ellipticalArc.StartAngle;
            }
            // The current position moves to the end radial point as read, not to a point on the
            // arc.
            currentPosition.X = eX;
            currentPosition.Y = eY;
            if (invisiblePen)
                ellipticalArc.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            ellipticalArc = (IxtadorEllipticalArc)(ApplyTransform(ellipticalArc));
            connectedShapes.Add(ellipticalArc);
            return null;
        }
        /// <summary>
        /// Turns a bounding box into a full ellipse sweeping 2π from angle 0. A box whose width
        /// equals top minus bottom after YCoordinate gets the circle manipulator; otherwise the
        /// ellipse manipulator is used.
        /// </summary>
        private IxtadorEllipticalArc ReadShapeEllipse(byte[] buffer)
        {
            float left, top, right, bottom;
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)(ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc));
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 12, 4));

            if ((right - left) == top - bottom)
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.MajorLength = (float)Math.Abs(ellipticalArc.CenterPoint.X - left);
                ellipticalArc.RatioMinorMajor = 1.0f;
                ellipticalArc.StartAngle = 0;
                ellipticalArc.SweepAngle = (float)(2 * Math.PI);
                ellipticalArc.AxisAngle = 0;
            }
            else
            {
                ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                ellipticalArc.CenterPoint.X = (right + left) / 2;
                ellipticalArc.CenterPoint.Y = (bottom + top) / 2;
                ellipticalArc.AxisAngle = 0.0f;
                float majorAxis, minorAxis;
                
                // The longer half-extent becomes the major axis, with the axis turned by π/2 when
                // the vertical one is not shorter; the differences here are signed and their
                // quotient is RatioMinorMajor.
                if (Math.Abs(ellipticalArc.CenterPoint.Y - bottom) < Math.Abs(right - ellipticalArc.CenterPoint.X))
                {
                    minorAxis = ellipticalArc.CenterPoint.Y - bottom;
                    majorAxis = right - ellipticalArc.CenterPoint.X;
                }
                else
                {
                    minorAxis = right - ellipticalArc.CenterPoint.X;
                    majorAxis = ellipticalArc.CenterPoint.Y - bottom;
                    ellipticalArc.AxisAngle = Pi / 2;
                }
                ellipticalArc.MajorLength = majorAxis;
                ellipticalArc.RatioMinorMajor = minorAxis / majorAxis;
                ellipticalArc.StartAngle = 0;
                ellipticalArc.SweepAngle = (float)(2 * Math.PI);

            }
            if (invisiblePen)
                ellipticalArc.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                ellipticalArc.Thickness = 0.0f;
                ellipticalArc.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(ellipticalArc);
                return null;
            }
            else
                return ellipticalArc;
        }
        /// <summary>
        /// A chord is a closed path made of the arc plus a straight segment between the two radial
        /// points. The arc comes from ReadShapeArc on the same buffer, since both read bounds and
        /// radial points at the same offsets.
        /// </summary>
        private IxtadorPath ReadShapeChord(byte[] buffer)
        {
            IxtadorPath chord = (IxtadorPath)(ShapeFactory.CreateShape(IxtadorShapeType.Path));
            IxtadorPoint lineStartPoint = new IxtadorPoint();
            IxtadorPoint lineEndPoint = new IxtadorPoint();
            IxtadorEllipticalArc elArc = null;

            // ReadShapeArc also applies its own invisible-pen and path-bracket handling to the arc
            // it returns.
            elArc = this.ReadShapeArc(buffer);
            lineStartPoint.X = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            lineStartPoint.Y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 20, 4));
            lineEndPoint.X = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            lineEndPoint.Y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 28, 4));
            IxtadorPolyline linesec = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            linesec.Vertices.Add(new IxtadorPoint(lineStartPoint.X, lineStartPoint.Y));
            linesec.Vertices.Add(new IxtadorPoint(lineEndPoint.X, lineEndPoint.Y));
            // The path starts at the start radial point, the same point the straight segment
            // starts from.
            chord.StartPointOfPath = lineStartPoint.Clone();
            chord.SubpathList.Add(new EllipticalArcSubpath(elArc));
            chord.SubpathList.Add(new PolylineSubpath(linesec));
            chord.Closed = true;
            if (invisiblePen)
                chord.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                chord.Thickness = 0.0f;
                chord.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(chord);
                return null;
            }
            else
                return chord;
        }
        /// <summary>
        /// Like a chord, but the straight part runs from the start radial point through the box
        /// centre to the end radial point, forming a wedge.
        /// </summary>
        private IxtadorPath ReadShapePie(byte[] buffer)
        {
            float left, top, right, bottom;
            IxtadorPoint lineStartPoint = new IxtadorPoint();
            IxtadorPoint lineEndPoint = new IxtadorPoint();
            IxtadorPath pie = (IxtadorPath)(ShapeFactory.CreateShape(IxtadorShapeType.Path));
            IxtadorEllipticalArc elArc = null;

            elArc = this.ReadShapeArc(buffer);
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 12, 4));
            lineStartPoint.X = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            lineStartPoint.Y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 20, 4));
            lineEndPoint.X = MetafileReader.ConvertByteValueToInt(buffer, 24, 4);
            lineEndPoint.Y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 28, 4));
            IxtadorPolyline lineSection = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            lineSection.Vertices.Add(new IxtadorPoint(lineStartPoint.X, lineStartPoint.Y));
            // Example: left 0, right 100 and top and bottom of 0 and 50 after YCoordinate put the
            // middle vertex at (50, 25).
            lineSection.Vertices.Add(new IxtadorPoint(((right + left) / 2), ((top + bottom) / 2)));
            lineSection.Vertices.Add(new IxtadorPoint(lineEndPoint.X, lineEndPoint.Y));
            pie.StartPointOfPath = lineStartPoint.Clone();
            pie.SubpathList.Add(new EllipticalArcSubpath(elArc));
            pie.SubpathList.Add(new PolylineSubpath(lineSection));
            pie.Closed = true;
            if (invisiblePen)
                pie.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                pie.Thickness = 0.0f;
                pie.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(pie);
                return null;
            }
            else
                return pie;
        }
        /// <summary>
        /// Count at 16, then count points of 8 bytes from offset 20. The first point opens the
        /// curve and each following three form one cubic segment. A connection mode is added for
        /// the start, after each segment but the last, and once at the end, giving one per node.
        /// </summary>
        private IxtadorBezierPath ReadShapePolyBezier(byte[] buffer)
        {
            float x, y;
            int i = 0, b = 0, l = 0;
            int count;
            IxtadorBezierPath bezierCurve = null;
            IxtadorPoint[] points = new IxtadorPoint[3];

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            // Example: 7 points give b = 2 segments, 7 control points and 3 connection modes;
            // fewer than 3 points give b = 0 and no curve is built.
            b = count / 3;

            if (b != 0)
            {
                bezierCurve = (IxtadorBezierPath)(ShapeFactory.CreateShape(IxtadorShapeType.BezierPath));
                // The loop bound covers count points of 8 bytes each; x is the first 4 bytes and y
                // the next 4.
                for (int j = 20; j < (count * 8 + 20); j = j + 8)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, j, 4);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, (j + 4), 4));
                    if (j == 20)
                    {
                        bezierCurve.ControlPoints.Add(new IxtadorPoint(x, y));
                        bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                        continue;
                    }
                    else
                    {
                        points[i] = new IxtadorPoint(x, y);
                    }
                    if (i == 2)
                    {
                        bezierCurve.ControlPoints.Add(points[0]);
                        bezierCurve.ControlPoints.Add(points[1]);
                        bezierCurve.ControlPoints.Add(points[2]);
                        l++;
                        if (l < b)
                        {
                            bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                            i = 0;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                if (invisiblePen)
                    bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                // The final mode stands for the end node of the last segment.
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
            }
            if (compoundPathStarted)
            {
                bezierCurve.Thickness = 0.0f;
                bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(bezierCurve);
                return null;
            }
            else
                return bezierCurve;
        }
        /// <summary>
        /// Like PolyBezier, but the curve starts at the current position, so every point in the
        /// record belongs to a segment. The result is world-transformed and parked in
        /// connectedShapes.
        /// </summary>
        private IxtadorBezierPath ReadShapePolyBezierTo(byte[] buffer)
        {
            float x, y;
            int point = 0, j = 0, k = 0;
            int count;
            IxtadorPoint[] points = new IxtadorPoint[3];
            IxtadorBezierPath bezierCurve = null;
            connectedPathStarted = true;
            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            j = count / 3;
            if (j != 0)
            {
                bezierCurve = (IxtadorBezierPath)(ShapeFactory.CreateShape(IxtadorShapeType.BezierPath));
                // The current position is the shared start node, so only three points per segment
                // come from the record.
                bezierCurve.ControlPoints.Add(new IxtadorPoint(currentPosition.X, currentPosition.Y));
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                for (int i = 20; i < (count * 8 + 20); i = i + 8)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, (i + 4), 4));
                    points[point] = new IxtadorPoint(x, y);
                    if (point == 2)
                    {
                        bezierCurve.ControlPoints.Add(points[0]);
                        bezierCurve.ControlPoints.Add(points[1]);
                        bezierCurve.ControlPoints.Add(points[2]);
                        k++;
                        // After the last full segment the loop breaks and the current position
                        // moves to its end. Example: count 4 gives one segment through points 1 to
                        // 3, and point 4 is not read.
                        if (k < j)
                        {
                            point = 0;
                            bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                        }
                        else
                        {
                            currentPosition.X = x;
                            currentPosition.Y = y;
                            break;
                        }
                    }
                    else
                    {
                        point++;
                    }
                }
                if (invisiblePen)
                    bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                // Transformed now, like every piece parked in connectedShapes, because the merged
                // figure is added without a further transform.
                bezierCurve = (IxtadorBezierPath)(ApplyTransform(bezierCurve));
                connectedShapes.Add(bezierCurve);
            }
            return null;
        }
        /// <summary>
        /// 16-bit variant: each coordinate is 2 bytes and points are 4 bytes apart from offset 20.
        /// The grouping into one start point and three-point segments matches ReadShapePolyBezier.
        /// </summary>
        private IxtadorBezierPath ReadShapePolyBezier16(byte[] buffer)
        {
            float x, y;
            int point = 0, j = 0, k = 0;
            int count;
            IxtadorPoint[] points = new IxtadorPoint[3];
            IxtadorBezierPath bezierCurve = null;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            j = count / 3;
            if (j != 0)
            {
                bezierCurve = (IxtadorBezierPath)(ShapeFactory.CreateShape(IxtadorShapeType.BezierPath));
                for (int i = 20; i < (count * 4 + 20); i = i + 4)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, (i + 2), 2));
                    if (i == 20)
                    {
                        bezierCurve.ControlPoints.Add(new IxtadorPoint(x, y));
                        bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                        continue;
                    }
                    else
                    {
                        points[point] = new IxtadorPoint(x, y);
                    }
                    if (point == 2)
                    {
                        bezierCurve.ControlPoints.Add(points[0]);
                        bezierCurve.ControlPoints.Add(points[1]);
                        bezierCurve.ControlPoints.Add(points[2]);
                        k++;
                        if (k < j)
                        {
                            bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                            point = 0;
                        }
                    }
                    else
                    {
                        point++;
                    }
                }
                if (invisiblePen)
                    bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
            }
            if (compoundPathStarted)
            {
                bezierCurve.Thickness = 0.0f;
                bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(bezierCurve);
                return null;
            }
            else
                return bezierCurve;
        }
        /// <summary>
        /// 16-bit form of PolyBezierTo: the curve starts at the current position, points are 4
        /// bytes apart from offset 20, and the result is world-transformed and parked in
        /// connectedShapes.
        /// </summary>
        private IxtadorBezierPath ReadShapePolyBezierTo16(byte[] buffer)
        {
            float x, y;
            int point = 0, j = 0, k = 0;
            int count;
            IxtadorBezierPath bezierCurve = null;
            IxtadorPoint[] points = new IxtadorPoint[3];
            connectedPathStarted = true;
            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            if (count != 0)
            {
                j = count / 3;
                bezierCurve = (IxtadorBezierPath)(ShapeFactory.CreateShape(IxtadorShapeType.BezierPath));
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                bezierCurve.ControlPoints.Add(new IxtadorPoint(currentPosition.X, currentPosition.Y));
                for (int i = 20; i < count * 4 + 20; i = i + 4)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, (i + 2), 2));
                    points[point] = new IxtadorPoint(x, y);
                    if (point == 2)
                    {
                        bezierCurve.ControlPoints.Add(points[0]);
                        bezierCurve.ControlPoints.Add(points[1]);
                        bezierCurve.ControlPoints.Add(points[2]);
                        k++;
                        if (k < j)
                        {
                            // Setting point to −1 lets the shared point++ below bring it back to 0
                            // for the next segment.
                            point = -1;
                            bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                        }
                        else
                        {
                            // The current position moves to the end of the last full segment.
                            currentPosition.X = x;
                            currentPosition.Y = y;
                        }
                    }
                    point++;
                }
                bezierCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
                if (invisiblePen)
                    bezierCurve.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                bezierCurve = (IxtadorBezierPath)(ApplyTransform(bezierCurve));
                connectedShapes.Add(bezierCurve);
            }
            return null;
        }
        /// <summary>
        /// Count at 16, then count points of 8 bytes from offset 20.
        /// </summary>
        private IxtadorPolyline ReadShapePolygon(byte[] buffer)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            for (int i = 20; i < (count * 8 + 20); i = i + 8)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 4, 4));
                polygon.Vertices.Add(new IxtadorPoint(x, y));
            }
            // Only three or more vertices make a closed polygon; one or two stay an open polyline.
            if (polygon.Vertices.Count > 2)
                polygon.Closed = true;
            if (invisiblePen)
                polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                polygon.Thickness = 0.0f;
                polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(polygon);
                return null;
            }
            else
                return polygon;
        }
        /// <summary>
        /// 16-bit variant of ReadShapePolygon: 2-byte coordinates, points 4 bytes apart, closed
        /// only with more than two vertices.
        /// </summary>
        private IxtadorPolyline ReadShapePolygon16(byte[] buffer)
        {
            IxtadorPolyline polygon = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            for (int i = 20; i < (count * 4 + 20); i = i + 4)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 2, 2));
                polygon.Vertices.Add(new IxtadorPoint(x, y));
            }
            if (polygon.Vertices.Count > 2)
                polygon.Closed = true;
            if (invisiblePen)
                polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                polygon.Thickness = 0.0f;
                polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(polygon);
                return null;
            }
            else
                return polygon;
        }
        /// <summary>
        /// Count of polygons at 16, a table of per-polygon point counts at 24, then all points back
        /// to back; the 4 bytes at offset 20 are not read.
        /// </summary>
        private IxtadorShape ReadShapePolyPolygon(byte[] buffer)
        {
            IxtadorGroup group = null;
            int count, b, baseIndex;
            float x, y;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            // With more than one polygon they are gathered in a group; with exactly one it is
            // returned from inside the loop, before the path-bracket check below.
            if (count > 1)
                group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
            // Example: counts 3 and 4 put the first point at 24 + 2 × 4 = 32; the first polygon
            // reads bytes 32 to 55 and the second starts at 56.
            baseIndex = 24 + ((count) * 4);
            for (int k = 24; k < (count * 4 + 24); k = k + 4)
            {
                IxtadorPolyline polygon = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
                b = MetafileReader.ConvertByteValueToInt(buffer, k, 4);
                for (int i = baseIndex; i < (b * 8 + baseIndex); i = i + 8)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 4, 4));
                    polygon.Vertices.Add(new IxtadorPoint(x, y));
                }
                if (polygon.Vertices.Count > 2)
                    polygon.Closed = true;
                // Advances past this polygon's points so the next one starts right after it.
                baseIndex = b * 8 + baseIndex;
                if (group != null)
                    group.ShapeList.Add(polygon);
                else
                {
                    if (invisiblePen)
                        polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                    return polygon;
                }
            }
            if (invisiblePen)
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                // Inside a path bracket every member gets zero thickness and black, the group gets
                // the same flag value an invisible pen gives, and the group is parked.
                this.SetThicknessOfCompoundPath(group, 0.0f);
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
                compoundPathShapes.Add(group);
                return null;
            }
            else
                return group;
        }
        /// <summary>
        /// 16-bit variant of ReadShapePolyPolygon with 4-byte points; the table layout and grouping
        /// are the same.
        /// </summary>
        private IxtadorShape ReadShapePolyPolygon16(byte[] buffer)
        {
            IxtadorGroup group = null;
            int count, b, baseIndex;
            float x, y;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            if (count > 1)
                group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
            baseIndex = 24 + ((count) * 4);
            for (int k = 24; k < (count * 4 + 24); k = k + 4)
            {
                IxtadorPolyline polygon = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
                b = MetafileReader.ConvertByteValueToInt(buffer, k, 4);
                for (int i = baseIndex; i < ((b) * 4 + baseIndex); i = i + 4)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                    y =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 2, 2));
                    polygon.Vertices.Add(new IxtadorPoint(x, y));
                }
                // Unlike the 32-bit form, every polygon is marked closed whatever its vertex
                // count.
                polygon.Closed = true;
                baseIndex = b * 4 + baseIndex;
                if (group != null)
                    group.ShapeList.Add(polygon);
                else
                {
                    if (invisiblePen)
                        polygon.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                    return polygon;
                }
            }
            if (invisiblePen)
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                this.SetThicknessOfCompoundPath(group, 0.0f);
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
                compoundPathShapes.Add(group);
                return null;
            }
            else
                return group;
        }
        /// <summary>
        /// Open polyline from a count at 16 and 8-byte points from offset 20; returned for the
        /// caller to add, or parked inside a path bracket.
        /// </summary>
        private IxtadorPolyline ReadShapePolyline(byte[] buffer)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            for (int i = 20; i < (count * 8 + 20); i = i + 8)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 4, 4));
                polyline.Vertices.Add(new IxtadorPoint(x, y));
            }
            if (invisiblePen)
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                polyline.Thickness = 0.0f;
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(polyline);
                return null;
            }
            else
                return polyline;
        }
        /// <summary>
        /// Starts at the current position and appends each point of the record; the result is
        /// world-transformed and parked in connectedShapes.
        /// </summary>
        private IxtadorPolyline ReadShapePolylineTo(byte[] buffer)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;
            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            connectedPathStarted = true;
            // The current position is the first vertex, so CreateConnectedPath can drop it when
            // joining this to an earlier polyline.
            polyline.Vertices.Add(new IxtadorPoint(currentPosition.X, currentPosition.Y));
            for (int i = 20; i < (count * 8 + 20); i = i + 8)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                y =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 4, 4));
                polyline.Vertices.Add(new IxtadorPoint(x, y));
            }
            // The current position moves to the last point read; with a count of 0, x and y keep
            // their initial 0, so it becomes (0, 0).
            currentPosition.X = x;
            currentPosition.Y = y;
            if (invisiblePen)
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            polyline = (IxtadorPolyline)(ApplyTransform(polyline));
            connectedShapes.Add(polyline);
            return null;
        }
        /// <summary>
        /// 16-bit variant of ReadShapePolyline: 2-byte coordinates, points 4 bytes apart from
        /// offset 20.
        /// </summary>
        private IxtadorPolyline ReadShapePolyline16(byte[] buffer)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            for (int i = 20; i < (count * 4 + 20); i = i + 4)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 2, 2));
                polyline.Vertices.Add(new IxtadorPoint(x, y));
            }
            if (invisiblePen)
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                polyline.Thickness = 0.0f;
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(polyline);
                return null;
            }
            else
                return polyline;
        }
        /// <summary>
        /// 16-bit variant of ReadShapePolylineTo: it starts at the current position, moves it to
        /// the last point and parks the transformed result.
        /// </summary>
        private IxtadorPolyline ReadShapePolylineTo16(byte[] buffer)
        {
            IxtadorPolyline polyline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float x = 0, y = 0;
            int count;
            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            connectedPathStarted = true;
            polyline.Vertices.Add(new IxtadorPoint(currentPosition.X, currentPosition.Y));
            for (int i = 20; i < (count * 4 + 20); i = i + 4)
            {
                x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 2, 2));
                polyline.Vertices.Add(new IxtadorPoint(x, y));
            }
            currentPosition.X = x;
            currentPosition.Y = y;
            if (invisiblePen)
                polyline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            polyline = (IxtadorPolyline)(ApplyTransform(polyline));
            connectedShapes.Add(polyline);
            return null;
        }
        /// <summary>
        /// Same layout and grouping as ReadShapePolyPolygon, but the polylines stay open.
        /// </summary>
        private IxtadorShape ReadShapePolyPolyline(byte[] buffer)
        {
            int count, b, baseIndex;
            float x, y;
            IxtadorPolyline line;
            IxtadorGroup group = null;
            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            if (count > 1)
                group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
            baseIndex = 24 + ((count) * 4);
            for (int k = 24; k < (count * 4 + 24); k = k + 4)
            {
                line = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
                b = MetafileReader.ConvertByteValueToInt(buffer, k, 4);
                for (int i = baseIndex; i < (b * 8 + baseIndex); i = i + 8)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 4);
                    y = YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, i + 4, 4));
                    line.Vertices.Add(new IxtadorPoint(x, y));
                }
                baseIndex = b * 8 + baseIndex;
                if (group != null)
                    group.ShapeList.Add(line);
                else
                {
                    if (invisiblePen)
                        line.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                    return line;
                }
            }
            if (invisiblePen)
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                this.SetThicknessOfCompoundPath(group, 0.0f);
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
                compoundPathShapes.Add(group);
                return null;
            }
            return group;
        }
        /// <summary>
        /// 16-bit variant of ReadShapePolyPolyline with 4-byte points.
        /// </summary>
        private IxtadorShape ReadShapePolyPolyline16(byte[] buffer)
        {
            IxtadorGroup group = null;
            int count, b, baseIndex = 0;
            float x, y;

            count = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            if (count > 1)
                group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
            baseIndex = 24 + ((count) * 4);
            for (int k = 24; k < (count * 4 + 24); k = k + 4)
            {
                IxtadorPolyline line = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
                b = MetafileReader.ConvertByteValueToInt(buffer, k, 4);
                for (int i = baseIndex; i < (b * 4 + baseIndex); i = i + 4)
                {
                    x = MetafileReader.ConvertByteValueToInt(buffer, i, 2);
                    y = YCoordinate(MetafileReader.ConvertByteValueToInt(buffer, i + 2, 2));
                    line.Vertices.Add(new IxtadorPoint(x, y));
                }
                baseIndex = b * 4 + baseIndex;
                if (group != null)
                    group.ShapeList.Add(line);
                else
                {
                    if (invisiblePen)
                        line.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                    return line;
                }
            }
            if (invisiblePen)
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                this.SetThicknessOfCompoundPath(group, 0.0f);
                group.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
                compoundPathShapes.Add(group);
                return null;
            }
            return group;
        }
        /// <summary>
        /// Four corners taken from the box in the order top-left, top-right, bottom-right,
        /// bottom-left, marked closed.
        /// </summary>
        private IxtadorPolyline ReadShapeRectangle(byte[] buffer)
        {
            IxtadorPolyline rectangle = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            float left, top, right, bottom;
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 12, 4));
            rectangle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);
            rectangle.Vertices.Add(new IxtadorPoint(left, top));
            rectangle.Vertices.Add(new IxtadorPoint(right, top));
            rectangle.Vertices.Add(new IxtadorPoint(right, bottom));
            rectangle.Vertices.Add(new IxtadorPoint(left, bottom));
            // Closing adds the edge from bottom-left back to top-left, so no fifth vertex is
            // needed.
            rectangle.Closed = true;
            if (invisiblePen)
                rectangle.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                rectangle.Thickness = 0.0f;
                rectangle.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(rectangle);
                return null;
            }
            else
                return rectangle;
        }
        /// <summary>
        /// Builds a closed path from four straight edges and four quarter arcs, starting with the
        /// right edge. Each piece is flipped by ResetShapeYCoordinates, transformed by xForm and
        /// flipped back on its own before it is added.
        /// </summary>
        private IxtadorPath ReadShapeRoundRect(byte[] buffer)
        {
            float left, top, right, bottom;
            float width, height;
            IxtadorPath roundRectangle = (IxtadorPath)(ShapeFactory.CreateShape(IxtadorShapeType.Path));
            left = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            top = YCoordinate(MetafileReader.ConvertByteValueToInt(buffer, 4, 4));
            right = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            bottom = YCoordinate(MetafileReader.ConvertByteValueToInt(buffer, 12, 4));
            // Offsets 16 and 20 hold the full corner width and height; halving gives radii, e.g.
            // 20 and 10 become 10 and 5.
            width = MetafileReader.ConvertByteValueToInt(buffer, 16, 4) / 2f;
            height = MetafileReader.ConvertByteValueToInt(buffer, 20, 4) / 2f;
            IxtadorEllipticalArc elArc;
            IxtadorPolyline pline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            // The right edge runs between the two right-hand corner arcs, inset by the corner
            // height at each end.
            pline.Vertices.Add(new IxtadorPoint(right, (bottom + height)));
            pline.Vertices.Add(new IxtadorPoint(right, (top - height)));
            this.ResetShapeYCoordinates(pline);
            pline = (IxtadorPolyline)pline.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy);
            this.ResetShapeYCoordinates(pline);
            roundRectangle.SubpathList.Add(new PolylineSubpath(pline));
            // The path starts at the first vertex of the transformed right edge.
            roundRectangle.StartPointOfPath = pline.Vertices[0].Clone();
            IxtadorPoint centerPt = new IxtadorPoint(right - width, top - height);
            // SetEllipticalArc takes minor then major, so height is the minor length and width the
            // major one.
            elArc = this.SetEllipticalArc(centerPt, height, width, 0, (float)(Math.PI / 2));
            this.ResetShapeYCoordinates(elArc);
            elArc = (IxtadorEllipticalArc)(elArc.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy));
            this.ResetShapeYCoordinates(elArc);
            roundRectangle.SubpathList.Add(new EllipticalArcSubpath(elArc));

            pline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            pline.Vertices.Add(new IxtadorPoint((right - width), top));
            pline.Vertices.Add(new IxtadorPoint((left + width), top));
            this.ResetShapeYCoordinates(pline);
            pline = (IxtadorPolyline)pline.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy);
            this.ResetShapeYCoordinates(pline);
            roundRectangle.SubpathList.Add(new PolylineSubpath(pline));

            centerPt = new IxtadorPoint((left + width), top-height);
            elArc = this.SetEllipticalArc(centerPt, height, width, (float)(Math.PI / 2), (float)Math.PI);
            this.ResetShapeYCoordinates(elArc);
            elArc = (IxtadorEllipticalArc)(elArc.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy));
            this.ResetShapeYCoordinates(elArc);
            roundRectangle.SubpathList.Add(new EllipticalArcSubpath(elArc));

            pline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            pline.Vertices.Add(new IxtadorPoint(left, (top - height)));
            pline.Vertices.Add(new IxtadorPoint(left, (bottom + height)));
            this.ResetShapeYCoordinates(pline);
            pline = (IxtadorPolyline)pline.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy);
            this.ResetShapeYCoordinates(pline);
            roundRectangle.SubpathList.Add(new PolylineSubpath(pline));

            centerPt = new IxtadorPoint((left + width), (bottom + height));
            // 4.5 × π/3 equals 3π/2, so this corner sweeps a quarter turn like the others.
            elArc = this.SetEllipticalArc(centerPt, height, width, (float)Math.PI, (float)(4.5 * (Math.PI / 3)));
            this.ResetShapeYCoordinates(elArc);
            elArc = (IxtadorEllipticalArc)(elArc.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy));
            this.ResetShapeYCoordinates(elArc);
            roundRectangle.SubpathList.Add(new EllipticalArcSubpath(elArc));

            pline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
            pline.Vertices.Add(new IxtadorPoint(((left + width)), bottom));
            pline.Vertices.Add(new IxtadorPoint(((right - width)), bottom));
            this.ResetShapeYCoordinates(pline);
            pline = (IxtadorPolyline)pline.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy);
            this.ResetShapeYCoordinates(pline);
            roundRectangle.SubpathList.Add(new PolylineSubpath(pline));

            centerPt = new IxtadorPoint((right - width), (bottom + height));
            elArc = this.SetEllipticalArc(centerPt, height, width, (float)(1.5 * (Math.PI)), (float)(2 * Math.PI));
            this.ResetShapeYCoordinates(elArc);
            elArc = (IxtadorEllipticalArc)(elArc.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy));
            this.ResetShapeYCoordinates(elArc);
            roundRectangle.SubpathList.Add(new EllipticalArcSubpath(elArc));
            // The four arcs and four edges meet end to end, so marking the path closed needs no
            // extra segment.
            roundRectangle.Closed = true;
            if (invisiblePen)
                roundRectangle.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
            if (compoundPathStarted)
            {
                roundRectangle.Thickness = 0;
                roundRectangle.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
                compoundPathShapes.Add(roundRectangle);
                return null;
            }
            else
                return roundRectangle;
        }
        /// <summary>
        /// Builds a text shape from an 8-bit string record: options at 16, scale factors at 20 and
        /// 24, reference point at 28 and 32, character count at 36 with its sign dropped, and one
        /// byte per character from offset 68.
        /// </summary>
        private IxtadorText ReadExtTextOutA(byte[] buffer)
        {
            IxtadorText text = (IxtadorText)(ShapeFactory.CreateShape(IxtadorShapeType.Text));
            IList<CharacterSetting> chSettings = new List<CharacterSetting>();
            int count = Math.Abs(MetafileReader.ConvertByteValueToInt(buffer, 36, 4));
            char[] cBuff = new char[count];
            IxtadorPoint pt = new IxtadorPoint();
            RtfGenerator rtfGen = new RtfGenerator();
            // A native text handle measures the letter A in the current font to get the ascent and
            // descent used for placement; the handle is released before the text shape is built.
            IntPtr textHandle = Ixtador.Framework.Native.TextNativeMethods.CreateAndInitializeTextHandle();
            Ixtador.Framework.Native.TextNativeMethods.FinishText(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.SetDefaults(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.SetFontFace(textHandle, createFontIndirect.FontFaceName);
            Ixtador.Framework.Native.TextNativeMethods.SetFontStyle(textHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(createFontIndirect.TextFontStyle));
            Ixtador.Framework.Native.TextNativeMethods.SetTextHeight(textHandle, createFontIndirect.Height);
            Ixtador.Framework.Native.TextNativeMethods.AppendCharacters(textHandle, "A");
            CharacterLineGapInfo[] cInfos = TextUtil.GetCharacterLineGaps(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.FinishText(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.ReleaseTextHandle(textHandle);
            // Ascent is divided by IntegerScale and then multiplied by 10; Decent is divided by
            // IntegerScale and negated. The ascent becomes lineHeight.
            float Ascent = (float)((float)(cInfos[0].Ascent) / Ixtador.Framework.Native.TextNativeMethods.IntegerScale*10);
            float Decent = (float)(cInfos[0].Decent / Ixtador.Framework.Native.TextNativeMethods.IntegerScale) * (-1);
            lineHeight = Ascent;
            text.TextAngle = createFontIndirect.Escapement;
            int textOption = MetafileReader.ConvertByteValueToInt(buffer, 16, 4);
            pt.X = MetafileReader.ConvertByteValueToInt(buffer, 28, 4);
            // lineHeight is added to the reference y before any alignment adjustment.
            pt.Y = YCoordinate(MetafileReader.ConvertByteValueToInt(buffer, 32, 4)) + lineHeight;
            // Alignment applies when a SetTextAlign came since the last text record or
            // considerAlignment is set. Top subtracts lineHeight and Decent, bottom adds a quarter
            // of Ascent minus Decent, and the horizontal alignment is copied as is.
            if ((this.alignedTextFound) ||(this.considerAlignment))
            {
                if (verticalAlign == TextVerticalAlign.Top)
                    pt.Y = pt.Y - lineHeight - Decent;
                else if (verticalAlign == TextVerticalAlign.Bottom)
                    pt.Y = pt.Y + 0.25f * (Ascent - Decent);
                text.HorizontalAlign = horizontalAlign;
                // Clearing this limits a SetTextAlign to one text record unless considerAlignment
                // keeps it active.
                alignedTextFound = false;
            }
            text.SetLocation(pt);
            // Only an option value of exactly 1 applies the record's scale factors; any other
            // value leaves the shape's scale as created.
            if (textOption == 1)
            {
                text.ScaleX = BitConverter.ToSingle(buffer, 20);
                text.ScaleY = BitConverter.ToSingle(buffer, 24);
            }
            // The text box height is the font height as returned by MapAndGetTextHeight in
            // ReadExtCreateFontIndirectW.
            text.TextBoxHeight = createFontIndirect.Height;
            for (int i = 0; i < (count); i++)
            {
                CharacterSetting cs = new CharacterSetting();
                // Each byte becomes one character value directly, without a code-page conversion.
                cs.Character = (char)(buffer[68 + i]);
                cs.FontFaceName = createFontIndirect.FontFaceName;
                cs.TextHeight = createFontIndirect.Height;
                cs.FontStyle = createFontIndirect.TextFontStyle;
                cs.CharacterRotation = createFontIndirect.Orientation;
                chSettings.Add(cs);
                cBuff[i] = (char)(buffer[68 + i]);
            }
            text.Text = rtfGen.GenerateRtf(chSettings);
            return text;
        }
        /// <summary>
        /// Same measurement and placement as ReadExtTextOutA, but the characters are 2-byte code
        /// units from offset 68, and no scale factors or per-character rotation are taken.
        /// </summary>
        private IxtadorShape ReadExtTextOutW(byte[] buffer)
        {
            IxtadorText text = (IxtadorText)(ShapeFactory.CreateShape(IxtadorShapeType.Text));
            int posIdx = 68, i = 0;
            IList<CharacterSetting> chSettings = new List<CharacterSetting>();
            int count = Math.Abs(MetafileReader.ConvertByteValueToInt(buffer, 36, 4));
            IxtadorPoint pt = new IxtadorPoint();
            RtfGenerator rtfGen = new RtfGenerator();
            IntPtr textHandle= Ixtador.Framework.Native.TextNativeMethods.CreateAndInitializeTextHandle();
            Ixtador.Framework.Native.TextNativeMethods.FinishText(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.SetDefaults(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.SetFontFace(textHandle, createFontIndirect.FontFaceName);
            Ixtador.Framework.Native.TextNativeMethods.SetFontStyle(textHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(createFontIndirect.TextFontStyle));
            Ixtador.Framework.Native.TextNativeMethods.SetTextHeight(textHandle, createFontIndirect.Height);
            Ixtador.Framework.Native.TextNativeMethods.AppendCharacters(textHandle, "A");
            CharacterLineGapInfo[] cInfos = TextUtil.GetCharacterLineGaps(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.FinishText(textHandle);
            Ixtador.Framework.Native.TextNativeMethods.ReleaseTextHandle(textHandle);
            float Ascent = (float)((float)(cInfos[0].Ascent) / Ixtador.Framework.Native.TextNativeMethods.IntegerScale *10);
            float Decent = (float)(cInfos[0].Decent / Ixtador.Framework.Native.TextNativeMethods.IntegerScale) * (-1);
            lineHeight =Ascent;
            text.TextAngle = createFontIndirect.Escapement;
            pt.X = MetafileReader.ConvertByteValueToInt(buffer, 28, 4);
            pt.Y =YCoordinate( MetafileReader.ConvertByteValueToInt(buffer, 32, 4)) +lineHeight;
            if ((this.alignedTextFound) || (this.considerAlignment))
            {
                if (verticalAlign == TextVerticalAlign.Top)
                    pt.Y = pt.Y - lineHeight - Decent;
                else if (verticalAlign == TextVerticalAlign.Bottom)
                    pt.Y = pt.Y + 0.25f * (Ascent - Decent);
                text.HorizontalAlign = horizontalAlign;
                alignedTextFound = false;
            }
            text.SetLocation(pt);
            text.TextBoxHeight = createFontIndirect.Height;
            while (i < count)
            {
                CharacterSetting cs = new CharacterSetting();
                // Low byte first: bytes 0x41 and 0x00 give 0x0041.
                cs.Character = (char)(buffer[posIdx] | (buffer[posIdx + 1] << 8));
                cs.FontFaceName = createFontIndirect.FontFaceName;
                cs.TextHeight = createFontIndirect.Height;
                cs.FontStyle = createFontIndirect.TextFontStyle;
                chSettings.Add(cs);
                i++;
                posIdx = posIdx + 2;
            }
            text.Text = rtfGen.GenerateRtf(chSettings);
            return text;
        }
        /// <summary>
        /// Turns an alignment value into horizontalAlign and verticalAlign by listing candidate
        /// horizontal bits (2, 6 or 0) and vertical bits (8, 24 or 0) and accepting the pair whose
        /// OR equals the whole value.
        /// </summary>
        private void ReadSetTextAlign(byte[] buffer)
        {
            int alignValue;
            bool foundLeft = false, foundCenter = false, foundRight = false;
            bool foundTop = false, foundBaseLine = false, foundBottom = false;
            List<byte> horizontalSettings = new List<byte>();
            List<byte> verticalSettings = new List<byte>();
            // Marks that the next text record must apply alignment, whether or not a pair below
            // matches.
            alignedTextFound = true;
            alignValue = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            // Both branches build the same candidate lists from the same bit tests; only the
            // non-vertical branch updates considerAlignment.
            if (verticalText)
            {
                if ((alignValue & 2) == 2)
                {
                    horizontalSettings.Add(0x02);
                    foundCenter = true;
                }
                if ((alignValue & 6) == 6)
                {
                    horizontalSettings.Add(0x06);
                    foundRight = true;
                }
                // ANDing with 0 always yields 0, so this adds the zero option exactly when neither
                // earlier bit test matched.
                if ((alignValue & 0) == 0 && !foundCenter && !foundRight)
                {
                    horizontalSettings.Add(0x00);
                }

                if ((alignValue & 8) == 8)
                {
                    verticalSettings.Add(0x08);
                    foundBaseLine = true;
                }
                if ((alignValue & 24) == 24)
                {
                    verticalSettings.Add(24);
                    foundBottom = true;
                }
                if ((alignValue & 0) == 0 && !foundBaseLine && !foundBottom)
                {
                    verticalSettings.Add(0x00);
                }
            }
            else
            {
                if ((alignValue & 2) == 2)
                {
                    horizontalSettings.Add(0x02);
                    foundLeft = true;
                }
                if ((alignValue & 6) == 6)
                {
                    horizontalSettings.Add(0x06);
                    foundCenter = true;
                }
                if ((alignValue & 0) == 0 && !foundLeft && !foundCenter)
                {
                    horizontalSettings.Add(0x00);
                }
                if ((alignValue & 8) == 8)
                {
                    verticalSettings.Add(0x08);
                    foundTop = true;
                }
                if ((alignValue & 24) == 24)
                {
                    verticalSettings.Add(0x18);
                    foundBaseLine = true;
                }
                if ((alignValue & 0) == 0 && !foundTop && !foundBaseLine)
                {
                    verticalSettings.Add(0x00);
                }
                // considerAlignment turns off only for a non-zero value with bit 0 set; otherwise
                // it turns on, and alignment stays active for later text records.
                if (alignValue != 0 && (alignValue & 1) == 1)
                {
                    considerAlignment = false;
                }
                else
                    considerAlignment = true;

            }
            // Example: value 24 gives horizontal [0] and vertical [8, 24]; 0|24 matches, so Left
            // and Center. Value 6 gives [2, 6] and [0]; 6|0 matches, so Center and Top. Value 1
            // matches no pair, so both alignments keep their old values.
            for (int i = 0; i < horizontalSettings.Count; i++)
            {
                for (int j = 0; j < verticalSettings.Count; j++)
                {
                    if ((horizontalSettings[i] | verticalSettings[j]) == alignValue)
                    {
                        switch (horizontalSettings[i])
                        {
                            case 0x02://right
                                horizontalAlign = TextHorizontalAlign.Right;
                                break;
                            case 0x06://center
                                horizontalAlign = TextHorizontalAlign.Center;
                                break;
                            case 0x00://left
                                horizontalAlign = TextHorizontalAlign.Left;
                                break;
                        }
                        switch (verticalSettings[j])
                        {
                            case 0x08://bottom
                                verticalAlign = TextVerticalAlign.Bottom;
                                break;
                            case 0x18://baseline
                                verticalAlign = TextVerticalAlign.Center;
                                break;
                            case 0x00://top
                                verticalAlign = TextVerticalAlign.Top;
                                break;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Reads a font record: handle at 0, height, width, escapement, orientation and weight as
        /// 4-byte values from 4 to 20, eight 1-byte attributes at 24 to 31, and the face name from
        /// 32. The font becomes current at once and is also stored under its handle.
        /// </summary>
        private void ReadExtCreateFontIndirectW(byte[] buffer)
        {
            // Room for 146 characters of the face name.
            char[] c = new char[146];
            int i = 32;
            int j;
            int n = 0;
            string FontFaceName;
            GraphicObject graphicObject = new GraphicObject();

            createFontIndirect = new CreateFontIndirect();
            createFontIndirect.Height = MetafileReader.ConvertByteValueToInt(buffer, 4, 4);
            createFontIndirect.Width = MetafileReader.ConvertByteValueToInt(buffer, 8, 4);
            // Angles are read in tenths of a degree with the sign dropped and converted to
            // radians. Example: 900 becomes 90°, which is π/2.
            createFontIndirect.Escapement = (Math.Abs(MetafileReader.ConvertByteValueToInt(buffer, 12, 4)) / 10f) * ((float)Math.PI / 180);
            createFontIndirect.Orientation = (Math.Abs(MetafileReader.ConvertByteValueToInt(buffer, 16, 4)) / 10f) * ((float)Math.PI / 180);
            // Only an orientation of exactly 0 or π/2 changes verticalText; any other angle leaves
            // it as it was.
            if (createFontIndirect.Orientation == 0)
                verticalText = false;
            else if (createFontIndirect.Orientation == ((float)Math.PI / 2))
                verticalText = true;
            createFontIndirect.Weight = MetafileReader.ConvertByteValueToInt(buffer, 20, 4);
            createFontIndirect.Italic = buffer[24];
            createFontIndirect.Underline = buffer[25];
            createFontIndirect.StrikeOut = buffer[26];
            createFontIndirect.IfCharSet = buffer[27];
            createFontIndirect.OutPrecision = buffer[28];
            createFontIndirect.ClipPrecision = buffer[29];
            createFontIndirect.Quality = buffer[30];
            createFontIndirect.PitchAndFamily = buffer[31];
            // A negative height is made positive before it is mapped below.
            createFontIndirect.Height = (createFontIndirect.Height < 0) ? (-1.0f * createFontIndirect.Height) : createFontIndirect.Height;
            // The face name is read two bytes per character keeping only the low byte, and stops
            // at the first character whose low byte is zero; the do-while always takes at least
            // one character.
            do
            {
                c[n++] = (char)(buffer[i]);
                i = i + 2;
            } while (buffer[i] != 0);
            c[n] = '\0';
            FontFaceName = new string(c, 0, n);
            // A face named System is swapped for the same substitute face that stock-font
            // selection and font deletion use.
            if (FontFaceName == "System")
                FontFaceName = "Arial";
            createFontIndirect.FontFaceName = FontFaceName;
            FontStyle fs = FontStyle.Regular;
            if (createFontIndirect.Italic != 0)
                fs = fs | FontStyle.Italic;
            // Bold is set only for a weight of exactly 700; other weights are left without bold.
            if (createFontIndirect.Weight == 700)
                fs = fs | FontStyle.Bold;
            if (createFontIndirect.Underline != 0)
                fs = fs | FontStyle.Underline;
            if (createFontIndirect.StrikeOut != 0)
                fs = fs | FontStyle.Strikeout;
            createFontIndirect.TextFontStyle = fs;
            // The final height comes from FileConversionUtil.MapAndGetTextHeight for this face
            // name.
            createFontIndirect.Height = FileConversionUtil.MapAndGetTextHeight(FontFaceName, createFontIndirect.Height);
            // The handle at offset 0 picks the table slot for the font copy.
            j = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            graphicObject.TypeOfObject = ObjectType.Font;
            graphicObject.FontDetatils = createFontIndirect;
            this.AddGraphicObjectToList(graphicObject, j);
        }
        /// <summary>
        /// Reserves the handle's slot with a color-space entry; selecting it later changes no
        /// state.
        /// </summary>
        private void ReadCreateColorSpace(byte[] buffer)
        {
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            GraphicObject graphicObject = new GraphicObject();
            graphicObject.TypeOfObject = ObjectType.ColorSpace;
            this.AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Stores a filled brush under the handle without touching the current brush; the fill
        /// takes effect only when SelectObject picks this handle.
        /// </summary>
        private void ReadCreateBrush(byte[] buffer)
        {
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            GraphicObject graphicObject = new GraphicObject();
            graphicObject.TypeOfObject = ObjectType.Brush;
            graphicObject.FilledPolygon = true;
            this.AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Reserves the handle's slot with a palette entry; selecting it later changes no state.
        /// </summary>
        private void ReadCreatePalette(byte[] buffer)
        {
            int index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            GraphicObject graphicObject = new GraphicObject();
            graphicObject.TypeOfObject = ObjectType.Palette;
            this.AddGraphicObjectToList(graphicObject, index);
        }
        /// <summary>
        /// Makes a table entry or a stock object current. Pens copy color, width and visibility,
        /// brushes copy the fill flag and fonts replace the current font; other entry types change
        /// nothing.
        /// </summary>
        private void ReadSelectObject(byte[] buffer)
        {
            GraphicObject graphicObject;
            uint lowIndex = 0;
            selectedObjectIndex = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            if (selectedObjectIndex < 0)
            {
                // A negative handle is read as unsigned and compared with the StockObject values
                // below; non-negative handles keep lowIndex at 0.
                lowIndex = (uint)(selectedObjectIndex);
            }
            // White or null stock brushes stop fills, white or null stock pens hide the pen, and
            // the stock system font gets the substitute face name.
            if (lowIndex == 0 && selectedObjectIndex < objectTable.Count)
            {
                graphicObject = objectTable[selectedObjectIndex];
                switch (graphicObject.TypeOfObject)
                {
                    case ObjectType.Pen:
                        penColor = graphicObject.PenColor;
                        penWidth = graphicObject.PenWidth;
                        invisiblePen = graphicObject.InvisiblePen;
                        break;
                    case ObjectType.Brush:
                        filledPolygon = graphicObject.FilledPolygon;
                        break;
                    case ObjectType.Font:
                        createFontIndirect = graphicObject.FontDetatils;
                        break;
                }
            }
            else if (lowIndex == (uint)StockObject.WhiteBrush || lowIndex == (uint)StockObject.NullBrush)
            {
                invisibleBrush = true;
                filledPolygon = false;
            }
            else if (lowIndex == (uint)StockObject.WhitePen || lowIndex == (uint)StockObject.NullPen)
            {
                invisiblePen = true;
            }
            else if (lowIndex == (uint)StockObject.SystemFont)
            {
                createFontIndirect.FontFaceName = "Arial";
            }
        }
        /// <summary>
        /// Resets current state only when the deleted handle is the one last selected. A pen
        /// returns to black, zero width and invisible, a brush stops filling, and a font gets the
        /// substitute face name.
        /// </summary>
        private void ReadDeleteObject(Byte[] buffer)
        {
            var index = MetafileReader.ConvertByteValueToInt(buffer, 0, 4);
            // The table entry itself is kept, so a later SelectObject of the same handle still
            // finds it.
            if (index == selectedObjectIndex && index >= 0 && index < objectTable.Count)
            {
                switch (objectTable[index].TypeOfObject)
                {
                    case ObjectType.Pen:
                        penColor = Color.Black.ToArgb();
                        penWidth = 0.0f;
                        invisiblePen = true;
                        break;
                    case ObjectType.Brush:
                        filledPolygon = false;
                        break;
                    case ObjectType.Font:
                        createFontIndirect.FontFaceName = "Arial";
                        break;
                }
            }
        }
        /// <summary>
        /// Finishes a shape and adds it to layer 0. applyTransform is true for shapes returned by
        /// the record readers and false for merged figures and compound paths, whose pieces were
        /// transformed when read. Every branch then moves and scales by the window and viewport
        /// settings, and a pending brush fill is applied and consumed.
        /// </summary>
        private void AddShapeIntoShapeDocument(IxtadorShape shape, bool applyTransform)
        {
            if (shape != null)
            {
                // Thickness starts at 0 on the shape itself; only a group's members get the pen
                // width below.
                shape.Thickness = 0;
                if (applyTransform)
                {
                    // Text is exploded into polylines, and each is flipped, world-transformed,
                    // flipped back and scaled; the group of outlines takes the text color.
                    if (shape.ShapeType == IxtadorShapeType.Text)
                    {
                        IxtadorGroup group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
                        // The segment size for the explosion is derived from the shape by
                        // FileConversionUtil.
                        float minSegmentSize = FileConversionUtil.GenerateMinimumSegmentSizeToExplodeShape(shape);
                        ShapeExplodeResult shapeExplodeResult = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, minSegmentSize);
                        foreach (IxtadorShape sp in shapeExplodeResult.ResultShapes)
                        {
                            IxtadorPolyline polyline =(IxtadorPolyline)(sp);
                            this.ResetYCoordinates(polyline.Vertices);
                            polyline = (IxtadorPolyline)(polyline.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy));
                            this.ResetYCoordinates(polyline.Vertices);
                            this.ApplyViewPortAdjustmentsAndUnitConversions(polyline);
                            group.ShapeList.Add(polyline);
                        }
                        group.Color = textColor;
                        document.LayerList[0].ShapeList.Add(group);

                    }
                    else
                    {
                        shape = this.ApplyTransform(shape);
                        this.ApplyViewPortAdjustmentsAndUnitConversions(shape);
                        // An invisible pen keeps whatever color the shape already had.
                        if (!invisiblePen)
                        {
                            shape.Color = penColor; 
                            if (shape.ShapeType == IxtadorShapeType.Group)
                            {
                                IxtadorGroup group = (IxtadorGroup)shape;
                                this.SetThicknessOfCompoundPath(group, penWidth);
                                this.SetStrokeColorOfCompoundPath(group, penColor);
                            }
                        }
                        document.LayerList[0].ShapeList.Add(shape);
                    }
                }
                else
                {
                    this.ApplyViewPortAdjustmentsAndUnitConversions(shape);
                    document.LayerList[0].ShapeList.Add(shape);
                }
                // A fill applies to a single shape: flags are masked, the color becomes black, and
                // filledPolygon is reset so the next shape needs another fill-enabling record.
                if (filledPolygon && !invisibleBrush)
                {
                    if (invisiblePen)
                        shape.Thickness = 0;
                    shape.ShapeFlag = shape.ShapeFlag & (~(IxtadorShapeFlags.None | IxtadorShapeFlags.None));
                    shape.Color = Color.Black.ToArgb();
                    if (shape.ShapeType == IxtadorShapeType.Group)
                    {
                        IxtadorGroup group = shape as IxtadorGroup;
                        if (invisiblePen)
                            SetThicknessOfCompoundPath(group, 0.0f);
                        this.SetShapeFlagOfCompoundPath(group);
                        this.SetStrokeColorOfCompoundPath(group, Color.Black.ToArgb());
                    }
                    filledPolygon = false;
                }
            }
        }
        /// <summary>
        /// Mirrors a shape's defining points about HeightOfDrawing: polyline vertices, Bézier
        /// control points, line ends or an arc's centre. Arc angles are not changed, and Path
        /// shapes and other types are left as they are.
        /// </summary>
        private void ResetShapeYCoordinates(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    IxtadorPolyline polyline = (IxtadorPolyline)(shape);
                    this.ResetYCoordinates(polyline.Vertices);
                    break;
                case IxtadorShapeType.BezierPath:
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)(shape);
                    this.ResetYCoordinates(bezierPath.ControlPoints);
                    break;
                case IxtadorShapeType.Line:
                    IxtadorLine line = (IxtadorLine)(shape);
                    this.ResetYCoordinate(line.StartPoint);
                    this.ResetYCoordinate(line.EndPoint);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    IxtadorEllipticalArc ellarc = (IxtadorEllipticalArc)(shape);
                    this.ResetYCoordinate(ellarc.CenterPoint);
                    break;
                case IxtadorShapeType.Path:
                    break;

            }
        }
        /// <summary>
        /// Applies ResetYCoordinate to each point of the list in place.
        /// </summary>
        private void ResetYCoordinates(IList<IxtadorPoint> points)
        {
            foreach (IxtadorPoint point in points)
            {
                this.ResetYCoordinate(point);
            }
        }
        /// <summary>
        /// Flips y to HeightOfDrawing − y in text mapping mode or with a bottom-to-top axis, and
        /// otherwise leaves it. Example: height 100 turns y 10 into 90; flipping twice restores the
        /// value, which ApplyTransform relies on.
        /// </summary>
        private void ResetYCoordinate(IxtadorPoint point)
        {
            if (MapModeOfFile == MapMode.MMText || YAxisOrientation == YAxisOrientation.BottomToTop)
                point.Y = HeightOfDrawing - point.Y;
        }
        /// <summary>
        /// Builds an axis-aligned arc from a centre, minor and major lengths and start and end
        /// angles; the sweep is end minus start, e.g. π/2 to π gives π/2.
        /// </summary>
        private IxtadorEllipticalArc SetEllipticalArc(IxtadorPoint centerPoint, float minor, float major, float startAngle, float endAngle)
        {
            IxtadorEllipticalArc elArc = (IxtadorEllipticalArc)(ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc));
            elArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            elArc.CenterPoint.X = centerPoint.X;
            elArc.CenterPoint.Y = centerPoint.Y;
            elArc.AxisAngle = 0.0f;
            elArc.MajorLength = major;
            elArc.RatioMinorMajor = minor / major;
            elArc.StartAngle = startAngle;
            elArc.SweepAngle = (endAngle) - (startAngle);
            if (invisiblePen)
                elArc.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            return elArc;
        }
        /// <summary>
        /// Converts a polar angle about an ellipse's centre into the angle stored on the arc.
        /// ratioMinorMajor is inverted, tan(angle) is divided by it, and atan is shifted by
        /// quadrant because it only returns values in (−π/2, π/2). Example with ratio 0.5: π/4
        /// gives atan(0.5) ≈ 0.464 and 3π/4 gives π + atan(−0.5) ≈ 2.678.
        /// </summary>
        private static float GetEllipticArcAngle(float angle, float ratioMinorMajor)
        {
            float eccentricAngle;

            ratioMinorMajor = 1 / ratioMinorMajor;
            // First quadrant: atan already lands in [0, π/2], so no shift is needed.
            if (angle >= 0 && angle <= (Pi / 2))
            {
                eccentricAngle = (float)(Math.Atan(Math.Tan(angle) / ratioMinorMajor));
            }
            else if (angle > (Pi / 2) && angle <= Pi)
            {
                eccentricAngle = (float)((Pi) + Math.Atan(Math.Tan(angle) / ratioMinorMajor));
            }
            else if (angle > Pi && angle <= (Pi * 3 / 2) || angle > -Pi && angle <= -Pi / 2)
            {
                // Third quadrant: tan is positive again, so π moves the result into (π, 3π/2].
                eccentricAngle = (float)(Math.Atan(Math.Tan(angle) / ratioMinorMajor) + Pi);
            }
            else
            {
                // Remaining range up to 2π: atan is negative there, so adding 2π brings the result
                // back into [0, 2π).
                eccentricAngle = (float)(Math.Atan(Math.Tan(angle) / ratioMinorMajor) + 2 * Pi);
            }
            return eccentricAngle;
        }
        /// <summary>
        /// Merges the parked pieces of the open figure: each run of same-type neighbours becomes
        /// one subpath, and CreatePathFromSubPathList turns the list into a shape. closedPath and
        /// connectedShapes are cleared only afterwards, because CreatePath reads the last parked
        /// piece.
        /// </summary>
        private void CreateConnectedPath()
        {
            int index = 0;
            IList<IxtadorShape> subPathList = new List<IxtadorShape>();
            while (index < connectedShapes.Count)
            {
                IxtadorLine line;
                IxtadorPolyline polyline;
                IxtadorEllipticalArc arc, cloneArc;
                IxtadorPolyline connectedPolyline;
                IxtadorBezierPath bezier, cloneBezier;
                IxtadorShapeType sType = connectedShapes[index].ShapeType;
                switch (sType)
                {
                    // A run of lines becomes one polyline made of each line's start point plus the
                    // last line's end point: lines A→B and B→C give A, B, C.
                    case IxtadorShapeType.Line:
                        polyline = (IxtadorPolyline)(ShapeFactory.CreateShape(IxtadorShapeType.Polyline));
                        do
                        {
                            line = (IxtadorLine)(connectedShapes[index++]);
                            polyline.Vertices.Add(line.StartPoint);
                        }
                        while (index < connectedShapes.Count && connectedShapes[index].ShapeType == IxtadorShapeType.Line);
                        polyline.Vertices.Add(line.EndPoint);
                        subPathList.Add(polyline);
                        break;
                    // Neighbouring arcs are joined by adding their sweeps to a clone of the first
                    // arc; the centre and radii of the later arcs are not compared.
                    case IxtadorShapeType.EllipticalArc:
                        arc = (IxtadorEllipticalArc)(connectedShapes[index++]);
                        cloneArc = (IxtadorEllipticalArc)(arc.Clone());
                        while (index < connectedShapes.Count && connectedShapes[index].ShapeType == IxtadorShapeType.EllipticalArc)
                        {
                            arc = (IxtadorEllipticalArc)(connectedShapes[index++]);
                            cloneArc.SweepAngle += arc.SweepAngle;
                        }
                        // A total of 2π or more is clamped to one full turn and given the circle
                        // manipulator.
                        if (cloneArc.SweepAngle >= 2 * Pi)
                        {
                            cloneArc.SweepAngle = (float)(2 * Math.PI);
                            cloneArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                        }
                        subPathList.Add(cloneArc);
                        break;
                    // Each later polyline loses its first vertex, which repeats the previous
                    // polyline's last point because the To readers start at the current position.
                    case IxtadorShapeType.Polyline:
                        connectedPolyline = (IxtadorPolyline)(connectedShapes[index++]);
                        while (index < connectedShapes.Count && connectedShapes[index].ShapeType == IxtadorShapeType.Polyline)
                        {
                            polyline = (IxtadorPolyline)connectedShapes[index++];
                            polyline.Vertices.RemoveAt(0);
                            connectedPolyline.Vertices.AddRange(polyline.Vertices);
                        }
                        subPathList.Add(connectedPolyline);
                        break;
                    // Later Bézier paths add their control points after the first, which is the
                    // shared start point.
                    case IxtadorShapeType.BezierPath:
                        bezier = (IxtadorBezierPath)(connectedShapes[index++]);
                        cloneBezier = (IxtadorBezierPath)(bezier.Clone());
                        while (index < connectedShapes.Count && connectedShapes[index].ShapeType == IxtadorShapeType.BezierPath)
                        {
                            bezier = (IxtadorBezierPath)(connectedShapes[index++]);
                            if (bezier != null && bezier.ControlPoints.Count > 1)
                            {
                                for (int i = 1; i < bezier.ControlPoints.Count; i++)
                                    cloneBezier.ControlPoints.Add(bezier.ControlPoints[i]);
                            }
                        }
                        // Connection modes are rebuilt as one per node, count / 3 + 1; e.g. 7
                        // control points give 3.
                        cloneBezier.ConnectionModes.Clear();
                        for (int i = 0; i < ((cloneBezier.ControlPoints.Count / 3) + 1); i++)
                            cloneBezier.ConnectionModes.Add(BezierConnectionMode.Cusp);
                        subPathList.Add(cloneBezier);
                        break;
                }
            }
            CreatePathFromSubPathList(subPathList);
            closedPath = false;
            connectedShapes.Clear();
        }
        /// <summary>
        /// Chooses the final shape for the merged subpaths and sends it to compoundPathShapes
        /// inside a path bracket, otherwise to the document without applying the transform again.
        /// </summary>
        private void CreatePathFromSubPathList(IList<IxtadorShape> subPathList)
        {
            IxtadorPolyline pline;
            if (subPathList.Count == 1)
            {
                if (subPathList[0].ShapeType == IxtadorShapeType.Polyline && closedPath)
                {
                    pline = (IxtadorPolyline)(subPathList[0]);
                    // A closed single polyline drops a duplicated first vertex before being marked
                    // closed: A, B, C, A becomes B, C, A.
                    if (pline.Vertices[0].EqualXY(pline.Vertices[pline.Vertices.Count - 1]))
                        pline.Vertices.RemoveAt(0);
                    pline.Closed = true;
                }
                if (compoundPathStarted)
                {
                    subPathList[0].Thickness = 0.0f;
                    subPathList[0].ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                    compoundPathShapes.Add(subPathList[0]);
                }
                else
                    this.AddShapeIntoShapeDocument(subPathList[0], false);
            }
            else if (subPathList.Count == 2)
            {
                // This is the shape left by a PolylineTo followed by CloseFigure: the closing line
                // becomes a two-vertex polyline, which is dropped in favour of marking the first
                // polyline closed.
                if (subPathList[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    if (subPathList[1].ShapeType == IxtadorShapeType.Polyline && ((IxtadorPolyline)(subPathList[1])).Vertices.Count == 2)
                    {
                        pline = (IxtadorPolyline)(subPathList[0]);
                        pline.Closed = true;
                        if (compoundPathStarted)
                        {
                            pline.Thickness = 0.0f;
                            pline.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                            compoundPathShapes.Add(pline);
                        }
                        else
                            this.AddShapeIntoShapeDocument(pline, false);
                    }
                    else
                        CreatePath(subPathList);
                }
                else
                    CreatePath(subPathList);
            }
            else
            {
                CreatePath(subPathList);
            }
        }
        /// <summary>
        /// Builds a Path from the subpaths in order. Bézier paths are split into four-point cubic
        /// segments that share their joint points, with the last point of each segment cloned.
        /// Example: 7 control points give segments 0–3 and 3–6.
        /// </summary>
        private void CreatePath(IList<IxtadorShape> subPathList)
        {
            int i;
            IxtadorShapeType sType;
            IxtadorPath path = (IxtadorPath)(ShapeFactory.CreateShape(IxtadorShapeType.Path));
            for (i = 0; i < subPathList.Count; i++)
            {
                sType = subPathList[i].ShapeType;
                switch (sType)
                {
                    case IxtadorShapeType.EllipticalArc:
                        IxtadorEllipticalArc ellArc = (IxtadorEllipticalArc)(subPathList[i]);
                        path.SubpathList.Add(new EllipticalArcSubpath(ellArc));
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezier = (IxtadorBezierPath)(subPathList[i]);
                        for (int j = 0; j < bezier.ControlPoints.Count - 1; j = j + 3)
                        {
                            IxtadorBezierPath cubicBezier = (IxtadorBezierPath)(ShapeFactory.CreateShape(IxtadorShapeType.BezierPath));
                            cubicBezier.ControlPoints.Add(bezier.ControlPoints[j]);
                            cubicBezier.ControlPoints.Add(bezier.ControlPoints[j + 1]);
                            cubicBezier.ControlPoints.Add(bezier.ControlPoints[j + 2]);
                            cubicBezier.ControlPoints.Add(bezier.ControlPoints[j + 3].Clone());
                            path.SubpathList.Add(new BezierSubpath(cubicBezier));
                        }
                        break;
                    case IxtadorShapeType.Polyline:
                        IxtadorPolyline polyline = (IxtadorPolyline)(subPathList[i]);
                        path.SubpathList.Add(new PolylineSubpath(polyline));
                        break;
                }
            }
            // The path starts where the first subpath starts; for an arc that is the centre plus
            // MajorLength along StartAngle, without the axis ratio or axis angle.
            sType = subPathList[0].ShapeType;
            switch (sType)
            {
                case IxtadorShapeType.EllipticalArc:
                    {
                        IxtadorEllipticalArc ellArc = (IxtadorEllipticalArc)(subPathList[0]);
                        IxtadorPoint pt = new IxtadorPoint();
                        pt.X = (float)(ellArc.CenterPoint.X + (ellArc.MajorLength * Math.Cos(ellArc.StartAngle)));
                        pt.Y = (float)(ellArc.CenterPoint.Y + (ellArc.MajorLength * Math.Sin(ellArc.StartAngle)));
                        path.StartPointOfPath = pt;
                        break;
                    }
                case IxtadorShapeType.BezierPath:
                    {
                        IxtadorBezierPath bezier = (IxtadorBezierPath)(subPathList[0]);
                        path.StartPointOfPath = bezier.ControlPoints[0].Clone();
                        break;
                    }
                case IxtadorShapeType.Polyline:
                    {
                        IxtadorPolyline pp = (IxtadorPolyline)(subPathList[0]);
                        path.StartPointOfPath = pp.Vertices[0].Clone();
                        break;
                    }
            }
            // The path closes only when CloseFigure set closedPath and the last parked piece is a
            // line, as ProcessCloseFigure's closing line is; this is why connectedShapes must
            // still be filled here.
            if (closedPath && connectedShapes[connectedShapes.Count - 1].ShapeType == IxtadorShapeType.Line)
                path.Closed = true;
            if (compoundPathStarted)
            {
                path.Thickness = 0.0f;
                path.ShapeFlag = (IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                compoundPathShapes.Add(path);
                return;
            }
            else
                this.AddShapeIntoShapeDocument(path, false);
        }
        /// <summary>
        /// Applies xForm in the file's y direction by flipping, transforming and flipping back.
        /// Example: height 100 and a pure Dy of 5 take y 10 to 90, then 95, then back to 5.
        /// </summary>
        private IxtadorShape ApplyTransform(IxtadorShape shape)
        {
            // Both flips use the same rule in ResetYCoordinate, so without a transform the shape
            // ends where it started.
            ResetShapeYCoordinates(shape);
            shape = shape.Transform(xForm.EM11, xForm.EM21, xForm.EM12, xForm.EM22, xForm.EDx, xForm.EDy);
            ResetShapeYCoordinates(shape);
            return shape;
        }
        /// <summary>
        /// Moves by xMove and yMove, then scales by xScale and yScale, in that order.
        /// </summary>
        private void ApplyViewPortAdjustmentsAndUnitConversions(IxtadorShape shape)
        {
            // A zero move and a unit scale are skipped.
            if (xMove != 0 || yMove != 0)
                shape.Move(this.xMove, yMove);
            if (this.xScale != 1 || this.yScale != 1)
                shape.Scale(this.xScale, this.yScale);
        }
        /// <summary>
        /// Recomputes scale and move after an extent change. In anisotropic and isotropic modes
        /// each axis scale is |viewport| / |window| / 96; other modes keep the scale ReadSetMapMode
        /// chose, but the move is recomputed in every mode.
        /// </summary>
        private void SetUnitConversionFactors()
        {
            // A negative y extent turns the axis bottom-to-top, and nothing in this method turns
            // it back.
            if (viewportExt[1] < 0 || windowExt[1] < 0)
                this.YAxisOrientation = YAxisOrientation.BottomToTop;
            if (this.MapModeOfFile == MapMode.MMAnisoTropic || this.MapModeOfFile == MapMode.MMIsoTropic)
            {
                // A zero window extent leaves that axis scale unchanged. Example: viewport 960
                // over window 100 gives 9.6 / 96 = 0.1.
                if (this.windowExt[0] != 0)
                {
                    this.xScale = (float)Math.Abs(viewportExt[0]) / (float)Math.Abs(windowExt[0]);
                    this.xScale = this.xScale / 96;
                }
                if (this.windowExt[1] != 0)
                {
                    this.yScale = (float)Math.Abs(viewportExt[1]) / (float)Math.Abs(windowExt[1]);
                    this.yScale = this.yScale / 96;
                }
            }
            // Isotropic mode uses the smaller of the two scales for both axes, so shapes are not
            // stretched.
            if (this.MapModeOfFile == MapMode.MMIsoTropic)
            {
                xScale = Math.Min(yScale, xScale);
                yScale = xScale;
            }
            // Example: window origin y 20 with yScale 0.1 and viewport origin y 0 gives yMove −2.
            this.xMove = (-1.0f) * windowOrg.X * this.xScale + viewportOrg.X / 96;
            this.yMove = (-1.0f) * windowOrg.Y * this.yScale + viewportOrg.Y / 96;

        }
        /// <summary>
        /// Splits a pen style into type, end cap, join and dash parts by searching for one member
        /// of each list whose OR equals the whole value. On a match, invisiblePen follows whether
        /// the dash part is PsNull and the type part is kept. Without a match invisiblePen is
        /// untouched and the type stays PsCosmetic.
        /// </summary>
        private void ProcessPenStyle(PenStyle penStyleValue)
        {
            PenStyle penStyle = PenStyle.PsCosmetic;
            List<PenStyle> typeList = new List<PenStyle>();
            List<PenStyle> penStyleList = new List<PenStyle>();
            List<PenStyle> endStyleList = new List<PenStyle>();
            List<PenStyle> joinStyleList = new List<PenStyle>();
            bool found = false;

            //fill valid pen styles
            if ((penStyleValue & PenStyle.PsGeometric) == PenStyle.PsGeometric)
                typeList.Add(PenStyle.PsGeometric);
            if ((penStyleValue & PenStyle.PsEndCapFlat) == PenStyle.PsEndCapFlat)
                endStyleList.Add(PenStyle.PsEndCapFlat);
            if ((penStyleValue & PenStyle.PsEndCapSquare) == PenStyle.PsEndCapSquare)
                endStyleList.Add(PenStyle.PsEndCapSquare);
            if ((penStyleValue & PenStyle.PsJoinMitter) == PenStyle.PsJoinMitter)
                joinStyleList.Add(PenStyle.PsJoinMitter);
            if ((penStyleValue & PenStyle.PsJoinBevel) == PenStyle.PsJoinBevel)
                joinStyleList.Add(PenStyle.PsJoinBevel);
            if ((penStyleValue & PenStyle.PsDash) == PenStyle.PsDash)
                penStyleList.Add(PenStyle.PsDash);
            if ((penStyleValue & PenStyle.PsDashDot) == PenStyle.PsDashDot)
                penStyleList.Add(PenStyle.PsDashDot);
            if ((penStyleValue & PenStyle.PsDashDotDot) == PenStyle.PsDashDotDot)
                penStyleList.Add(PenStyle.PsDashDotDot);
            if ((penStyleValue & PenStyle.PsDot) == PenStyle.PsDot)
                penStyleList.Add(PenStyle.PsDot);
            if ((penStyleValue & PenStyle.PsNull) == PenStyle.PsNull)
                penStyleList.Add(PenStyle.PsNull);
            if ((penStyleValue & PenStyle.PsInsideFrame) == PenStyle.PsInsideFrame)
                penStyleList.Add(PenStyle.PsInsideFrame);
            if ((penStyleValue & PenStyle.PsUserStyle) == PenStyle.PsUserStyle)
                penStyleList.Add(PenStyle.PsUserStyle);
            if ((penStyleValue & PenStyle.PsAlternate) == PenStyle.PsAlternate)
                penStyleList.Add(PenStyle.PsAlternate);
            // PsCosmetic is appended to every list as the default for that part, so a value
            // lacking a part can still match.
            typeList.Add(PenStyle.PsCosmetic);
            penStyleList.Add(PenStyle.PsCosmetic);
            endStyleList.Add(PenStyle.PsCosmetic);
            joinStyleList.Add(PenStyle.PsCosmetic);
            for (int t = 0; t < typeList.Count; t++)
            {
                for (int e = 0; e < endStyleList.Count; e++)
                {
                    for (int j = 0; j < joinStyleList.Count; j++)
                    {
                        for (int pS = 0; pS < penStyleList.Count; pS++)
                        {
                            // Example: a value that is just PsDash matches with PsCosmetic for
                            // type, end cap and join, giving a visible cosmetic pen.
                            if ((typeList[t] | endStyleList[e] | joinStyleList[j] | penStyleList[pS]) == penStyleValue)
                            {
                                if (penStyleList[pS] == PenStyle.PsNull)
                                    invisiblePen = true;
                                else
                                    invisiblePen = false;
                                penStyle = typeList[t];
                                found = true;
                                break;
                            }
                        }
                        // The four nested loops stop together at the first match, so earlier list
                        // entries win.
                        if (found) break;
                    }
                    if (found) break;
                }
                if (found) break;
            }
            // penWidth was set by the caller; geometric pens are divided by 96, and every pen is
            // then multiplied by the current xScale.
            if (penStyle == PenStyle.PsGeometric)
                penWidth = penWidth / 96;
            penWidth = penWidth * xScale;
        }
        /// <summary>
        /// Ends a path bracket: an open figure is flushed first, then two or more shapes go to the
        /// document as one group and a single shape goes alone; an empty bracket adds nothing. The
        /// list itself is cleared only at the next BeginPath.
        /// </summary>
        private void CreateCompoundPath()
        {
            IxtadorGroup group = (IxtadorGroup)(ShapeFactory.CreateShape(IxtadorShapeType.Group));
            // The flush runs while compoundPathStarted is still true, so the merged figure lands
            // in compoundPathShapes and is counted below.
            if (connectedShapes.Count > 0)
            {
                CreateConnectedPath();
                connectedPathStarted = false;
            }
            // Added with applyTransform false because each member was transformed when it was
            // read.
            if (compoundPathShapes.Count > 1)
            {
                foreach (IxtadorShape sp in compoundPathShapes)
                    group.ShapeList.Add(sp);
                this.AddShapeIntoShapeDocument(group, false);
            }
            else if (compoundPathShapes.Count > 0)
                this.AddShapeIntoShapeDocument(compoundPathShapes[0], false);
        }
        /// <summary>
        /// Sets the thickness of every leaf shape, descending into nested groups; the groups
        /// themselves keep their own thickness.
        /// </summary>
        private void SetThicknessOfCompoundPath(IxtadorGroup compoundPath, float thickness)
        {
            foreach (IxtadorShape sp in compoundPath.ShapeList)
            {
                if (sp.ShapeType == IxtadorShapeType.Group)
                    SetThicknessOfCompoundPath((IxtadorGroup)sp, thickness);
                else
                    sp.Thickness = thickness;
            }
        }
        /// <summary>
        /// Sets the color of every leaf shape, descending into nested groups; the groups themselves
        /// keep their own color.
        /// </summary>
        private void SetStrokeColorOfCompoundPath(IxtadorGroup compoundPath, int color)
        {
            foreach (IxtadorShape sp in compoundPath.ShapeList)
            {
                if (sp.ShapeType == IxtadorShapeType.Group)
                    SetStrokeColorOfCompoundPath((IxtadorGroup)sp, color);
                else
                    sp.Color = color;
            }
        }
        /// <summary>
        /// Masks the flags of every leaf shape with the same mask the path-paint readers use,
        /// descending into nested groups.
        /// </summary>
        private void SetShapeFlagOfCompoundPath(IxtadorGroup compoundPath)
        {
            foreach (IxtadorShape sp in compoundPath.ShapeList)
            {
                if (sp.ShapeType == IxtadorShapeType.Group)
                    SetShapeFlagOfCompoundPath((IxtadorGroup)sp);
                else
                    sp.ShapeFlag = sp.ShapeFlag & (~(IxtadorShapeFlags.None | IxtadorShapeFlags.None));
            }
        }
        /// <summary>
        /// Stores an object at its handle, overwriting an existing slot or padding with new
        /// GraphicObject entries up to it.
        /// </summary>
        private void AddGraphicObjectToList(GraphicObject graphicObject, int index)
        {
            // A handle already inside the table replaces the old entry, which is how a reused
            // handle gets its new object.
            if (index < objectTable.Count)
                objectTable[index] = graphicObject;
            else
            {
                // Example: with 1 entry and handle 4, entries 1 to 3 are padded and the object
                // lands at index 4.
                for (int i = objectTable.Count; i < index; i++)
                    objectTable.Add(new GraphicObject());
                objectTable.Add(graphicObject);
            }
        }

    }
}
