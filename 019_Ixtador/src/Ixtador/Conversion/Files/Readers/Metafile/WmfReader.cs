/*
 * Converts the records of a Windows Metafile (WMF) into drawing shapes and appends them to the
 * first layer of a shape document. ReadWmfFile starts a loop that reads one record at a time and
 * passes it to ReadWmfRecords, which dispatches on the function word. Some records only change
 * reader state: the pen, brush and font, text alignment, the mapping mode, window and viewport
 * origins and extents, the object table and a stack of saved states. Other records become shapes,
 * and each shape uses the state in force when its record is read. The loop then moves and scales
 * each shape by the current offsets and scales. Text in a font that is not installed is held back
 * and handed to a font-substitution processor after the last record.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using System.IO;

using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;

using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace Ixtador.Conversion.Files.Readers.Metafile
{
    /// <summary>
    /// Reads a WMF stream record by record and keeps the device-context state between records, so
    /// record order matters: a create or select record must come before the drawing records that
    /// depend on it.
    /// </summary>
    internal sealed class WmfReader : MetafileReader
    {
        /// <summary>
        /// Target document; new shapes always go into the shape list of its first layer, and
        /// ReadWmfFile does nothing when this is null.
        /// </summary>
        private ShapeDocument document = null;
        /// <summary>
        /// Pen position in document coordinates. MoveTo sets it and each LineTo draws from it and
        /// then moves it to the line's end.
        /// </summary>
        private IxtadorPoint currentPosition;
        private IxtadorPoint windowOrg;
        private IxtadorPoint recentMoveToPosition;
        /// <summary>
        /// Viewport extent as { x, y }. It starts as the drawing's width and height and is used
        /// with windowExt to derive the scales in isotropic and anisotropic mapping modes.
        /// </summary>
        private float[] viewportExt;
        /// <summary>
        /// Window extent as { x, y }. It starts at 1 by 1 so the extent ratio is defined before any
        /// SetWindowExt record arrives.
        /// </summary>
        private float[] windowExt;
        private IxtadorPoint viewportOrg;
        /// <summary>
        /// Font from the latest CreateFontIndirect, SelectObject or RestoreDC. Both text readers
        /// read it without a null check, so a font record must come before any text record.
        /// </summary>
        private CreateFontIndirect createFontIndirect;
        /// <summary>
        /// True after a font whose orientation converts to exactly π/2; a font with orientation 0
        /// clears it, and any other orientation leaves it unchanged. SetTextAlign reads the
        /// alignment bits differently while it is set.
        /// </summary>
        private bool verticalText = false;
        /// <summary>
        /// Set by SetTextAlign for horizontal text when the update-current-position bit is absent.
        /// While true, every text record applies the stored alignment, not only the first one after
        /// the alignment record.
        /// </summary>
        private bool considerAlignment = false;
        /// <summary>
        /// Raised by each SetTextAlign record and cleared by the next text record, so a new
        /// alignment reaches at least one text shape even when considerAlignment is false.
        /// </summary>
        private bool alignedTextFound = false;
        /// <summary>
        /// When true, each shape reader sets a flag on its shape. A null pen style or a pure white
        /// pen colour turns it on.
        /// </summary>
        private bool invisiblePen = false;
        private bool invisibleBrush = false;
        /// <summary>
        /// Fill state from the brush or FillRegion records. Shapes added while it is true have a
        /// flag bit cleared and, if the pen is invisible, get a black colour.
        /// </summary>
        private bool filledPolygon = false;
        /// <summary>
        /// Font names already confirmed installed. With unavailableFonts it keeps the
        /// font-existence check to at most once per face name.
        /// </summary>
        private IList<string> availableFonts;
        private IList<string> unavailableFonts;
        /// <summary>
        /// Text shapes whose font was missing, together with their per-character settings. They are
        /// passed to FontSubstitution after the last record.
        /// </summary>
        private IList<UnprocessedText> unprocessTextList;
        /// <summary>
        /// Saved states from SaveDC, oldest first. stackCount always equals its length, because
        /// SaveDC raises both by one and RestoreDC lowers both by the same amount.
        /// </summary>
        private List<State> stateStack;
        /// <summary>
        /// Object table indexed the same way the metafile numbers its objects. Each create record
        /// fills one slot, so SelectObject and DeleteObject indices refer to the right entry.
        /// </summary>
        private List<GraphicObject> objectTable;
        /// <summary>
        /// Slots freed by DeleteObject, kept sorted so the lowest freed index is reused first.
        /// </summary>
        private List<int> indexPool;
        private TextVerticalAlign verticalAlign;
        private TextHorizontalAlign horizontalAlign;
        /// <summary>
        /// Pen width already multiplied by the xScale that was in force when the pen record was
        /// read.
        /// </summary>
        private float penWidth;
        private int penColor;
        private int interCharacterGap;
        private int stackCount;
        /// <summary>
        /// Factor applied to every shape after reading. It starts at 1/96, treating logical units
        /// as pixels at 96 per inch, and is changed by the mapping mode and by the extents.
        /// </summary>
        private float xScale;
        private float yScale;
        /// <summary>
        /// Offset applied to every shape before scaling. It is derived from the window and viewport
        /// origins and recomputed whenever an origin or the scales change.
        /// </summary>
        private float xMove;
        private float yMove;
        /// <summary>
        /// Single-precision π, used for angle ranges and for normalizing atan2 results into [0,
        /// 2π).
        /// </summary>
        private const float Pi = 3.1415927f;

        /// <summary>
        /// Sets defaults equal to a text mapping mode with a top-to-bottom y axis, black pen,
        /// baseline and left text alignment, and 1/96 scaling, so records that rely on defaults
        /// still convert. The reader must already be positioned at the first record.
        /// </summary>
        public WmfReader(BinaryReader reader, ShapeDocument shapeDocument, float heightOfDrawing, float widthOfDrawing)
        {
            currentPosition = new IxtadorPoint();
            recentMoveToPosition = new IxtadorPoint();
            this.MapModeOfFile = MapMode.MMText;
            this.YAxisOrientation = YAxisOrientation.TopToBottom;
            this.HeightOfDrawing = heightOfDrawing;
            this.viewportExt = new float[] { widthOfDrawing, heightOfDrawing };
            this.windowExt = new float[] { 1f, 1f };
            this.windowOrg = new IxtadorPoint();
            this.viewportOrg = new IxtadorPoint();
            this.availableFonts = new List<string>();
            this.unavailableFonts = new List<string>();
            this.unprocessTextList = new List<UnprocessedText>();
            this.stateStack = new List<State>();
            this.objectTable = new List<GraphicObject>();
            this.indexPool = new List<int>();
            this.verticalAlign = TextVerticalAlign.Baseline;
            this.horizontalAlign = TextHorizontalAlign.Left;
            this.penColor = System.Drawing.Color.Black.ToArgb();
            this.Reader = reader;
            this.document = shapeDocument;
            this.xScale = 1f / 96f;
            this.yScale = 1f / 96f;
        }

        /// <summary>
        /// Forwards the substitution event of the deferred-text processor to this reader's own
        /// event, so callers receive it through the reader.
        /// </summary>
        private void subsText_FontSubstituting(object sender, FontsSubstituteEventArgs eventArgs)
        {
            this.OnUnavailableFontsSubstituting(eventArgs);
        }

        /// <summary>
        /// Entry point. With no target document nothing is read and the stream position is
        /// unchanged.
        /// </summary>
        public void ReadWmfFile()
        {
            if (this.document != null)
            {
                ReadWmfFileContent();
            }
        }

        /// <summary>
        /// Main loop: reads records until a zero function word, a size that fails the bounds check,
        /// or cancellation. Every non-null shape is moved, scaled, zero-thickened and added to
        /// layer 0 in record order.
        /// </summary>
        private void ReadWmfFileContent()
        {
            byte[] recordSize = new byte[4];
            int recordByteSize;
            bool endOfMetaFile = false;
            int numberOfRecount = 0;
            do
            {
                // Cancellation is checked once per record, so a cancelled read keeps the shapes
                // added so far.
                if (this.FileReaderContext != null && this.FileReaderContext.IsCanceled)
                {
                    break;
                }

                // The first four bytes of a record give its total size in 16-bit words, including
                // these four bytes.
                Reader.Read(recordSize, 0, 4);
                recordByteSize = ConvertByteValueToInt(recordSize, 0, 4);

                // Bytes left after the size field: for example, a size of 5 words is 10 bytes,
                // minus the 4-byte size field, which leaves (5 − 2) × 2 = 6 bytes, the 2-byte
                // function word and 4 bytes of parameters.
                long recordDataLength = ((long)recordByteSize - 2) * 2;
                // Stops the loop when the record would hold less than its function word, would not
                // fit an int-sized array, or would run past the end of a seekable stream. A size
                // of 2 words, for example, gives 0 data bytes and ends reading.
                if (recordDataLength < 2 || recordDataLength > int.MaxValue
                    || (Reader.BaseStream.CanSeek && recordDataLength > Reader.BaseStream.Length - Reader.BaseStream.Position))
                {
                    break;
                }

                // The buffer starts with the function word, so every parameter offset used by the
                // readers begins at 2.
                byte[] buffer = new byte[recordDataLength];
                Reader.Read(buffer, 0, (int)recordDataLength);

                // A function word of zero marks the end-of-file record and ends the loop.
                if ((ConvertByteValueToInt(buffer, 0, 2) != 0))
                {
                    IxtadorShape shape = ReadWmfRecords(buffer);

                    if (shape != null)
                    {
                        // The offset is applied before the scale, and each step is skipped when it
                        // would not change anything.
                        if (xMove != 0 || yMove != 0)
                        {
                            shape.Move(xMove, yMove);
                        }

                        if (xScale != 1f || yScale != 1f)
                        {
                            shape.Scale(xScale, yScale);
                        }

                        // Thickness is reset to 0 for every shape after reading, whatever pen
                        // width the record reader assigned.
                        shape.Thickness = 0;
                        this.document.LayerList[0].ShapeList.Add(shape);
                        numberOfRecount++;
                        // Uses the fill state after the record has been handled, so a brush
                        // selected in the same pass is already in effect.
                        if (filledPolygon)
                        {
                            shape.ShapeFlag &= ~(IxtadorShapeFlags.None | IxtadorShapeFlags.None);
                            if (invisiblePen)
                            {
                                shape.Color = System.Drawing.Color.Black.ToArgb();
                            }
                        }
                    }
                }
                else
                {
                    endOfMetaFile = true;
                }
            } while (!endOfMetaFile);
            
            // Runs once after the loop. If any text was held back for a missing font, a
            // FontSubstitution processor receives the missing face names and those texts, and its
            // event is wired before it is added to Processors.
            if (unprocessTextList.Count > 0)
            {
                FontSubstitution subsText = new FontSubstitution(unavailableFonts, unprocessTextList);
                subsText.FontSubstituting += this.subsText_FontSubstituting;
                Processors.Add(subsText);
            }
        }

        /// <summary>
        /// Dispatches on the function word. Drawing records return a shape; state records update
        /// fields and return null; unknown functions fall through, return null and are skipped by
        /// the caller.
        /// </summary>
        private IxtadorShape ReadWmfRecords(byte[] buffer)
        {
            IxtadorShape shape = null;

            switch (ConvertByteValueToInt(buffer, 0, 2))
            {

                case RecordMetafile.SaveDC:
                    ReadSaveDC();
                    break;

                case RecordMetafile.CreatePalette:
                    ReadCreatePalette();
                    break;

                case RecordMetafile.SetMapMode:
                    ReadSetMapMode(buffer);
                    break;

                // FillRegion adds no shape; it only sets filledPolygon to the opposite of
                // invisibleBrush.
                case RecordMetafile.FillRegion:
                    if (invisibleBrush == false)
                    {
                        this.filledPolygon = true;
                    }
                    else
                    {
                        this.filledPolygon = false;
                    }
                    break;

                case RecordMetafile.SetTextCharExtra:
                    ReadSetTextCharExtra(buffer);
                    break;

                case RecordMetafile.RestoreDC:
                    ReadRestoreDC(buffer);
                    break;

                // Regions are not converted, but a placeholder is still created so later object
                // indices stay aligned with the file's numbering.
                case RecordMetafile.CreateRegion:
                    ReadCreateRegion();
                    break;

                case RecordMetafile.SelectObject:
                    ReadSelectObject(buffer);
                    break;

                case RecordMetafile.SetTextAlign:
                    ReadSetTextAlign(buffer);
                    break;

                // Pattern brushes take a table slot as a Brush with no fill details set.
                case RecordMetafile.CreatePatternBrush16:
                    ReadCreatePatternBrush();
                    break;

                case RecordMetafile.DeleteObject:
                    ReadDeleteObject(buffer);
                    break;

                case RecordMetafile.CreatePatternBrush:
                    ReadCreatePatternBrush();
                    break;

                case RecordMetafile.SetWindowOrg:
                    ReadSetWindowOrg(buffer);
                    break;

                case RecordMetafile.SetWindowExt:
                    ReadSetWindowEXT(buffer);
                    break;

                case RecordMetafile.SetViewportOrg:
                    ReadSetViewportOrg(buffer);
                    break;

                case RecordMetafile.SetViewportEXT:
                    ReadSetViewportEXT(buffer);
                    break;

                case RecordMetafile.LineTo:
                    shape = ReadLineTo(buffer);
                    break;

                case RecordMetafile.MoveTo:
                    ReadMoveTo(buffer);
                    break;

                case RecordMetafile.CreatePenIndirect:
                    ReadCreatePenIndirect(buffer);
                    break;

                case RecordMetafile.CreateFontIndirect:
                    ReadCreateFontIndirect(buffer);
                    break;

                case RecordMetafile.CreateBrushIndirect:
                    ReadCreateBrushIndirect(buffer);
                    break;

                case RecordMetafile.Polygon16:
                    shape = ReadShapePolygon(buffer);
                    break;

                case RecordMetafile.Polyline16:
                    shape = ReadShapePolyline(buffer);
                    break;

                case RecordMetafile.ScaleWindowExt:
                    ReadScaleWindowExt(buffer);
                    break;

                case RecordMetafile.ScaleViewportExt:
                    ReadScaleViewportExt(buffer);
                    break;

                case RecordMetafile.Ellipse:
                    shape = ReadShapeEllipse(buffer);
                    break;

                case RecordMetafile.Rectangle:
                    shape = ReadWmfShapeRectangle(buffer);
                    break;

                case RecordMetafile.Textout:
                    shape = ReadTextout(buffer);
                    break;

                case RecordMetafile.PolyPolygon16:
                    shape = ReadShapePolyPolygon(buffer);
                    break;

                case RecordMetafile.RoundRect:
                    shape = ReadShapeRoundRect(buffer);
                    break;

                case RecordMetafile.CreateRegion16:
                    ReadCreateRegion();
                    break;

                case RecordMetafile.Arc:
                    shape = ReadShapeArc(buffer);
                    break;

                case RecordMetafile.Pie:
                    shape = ReadShapePie(buffer);
                    break;

                case RecordMetafile.Chord:
                    shape = ReadShapeChord(buffer);
                    break;

                case RecordMetafile.ExtTextOut:
                    shape = ReadExtTextOut(buffer);
                    break;
            }
            return shape;
        }

        /// <summary>
        /// Decodes a pen record: the style decides invisiblePen, the width is scaled, and the
        /// colour comes from the colour bytes. The pen also becomes current at once, before any
        /// SelectObject, and is then stored in the object table.
        /// </summary>
        private void ReadCreatePenIndirect(byte[] buffer)
        {
            // One candidate list per style category. A combination of one entry from each list is
            // accepted only if its bitwise OR equals the stored style exactly.
            List<PenStyle> tempSolidDash = new List<PenStyle>();
            List<PenStyle> tempPenStyle = new List<PenStyle>();
            List<PenStyle> tempPenEndCap = new List<PenStyle>();
            List<PenStyle> tempPenJoin = new List<PenStyle>();
            bool penStyleFound = false;

            // The style word is at offset 2, the width at offset 4, and the colour bytes at
            // offsets 8, 9 and 10.
            PenStyle penStyle = (PenStyle)ConvertByteValueToInt(buffer, 2, 2);

            // PsCosmetic goes into every category list so a combination can leave that category as
            // PsCosmetic.
            tempSolidDash.Add(PenStyle.PsCosmetic);
            if ((penStyle & PenStyle.PsEndCapFlat) == PenStyle.PsEndCapFlat)
            {
                tempPenEndCap.Add(PenStyle.PsEndCapFlat);
            }

            if ((penStyle & PenStyle.PsEndCapSquare) == PenStyle.PsEndCapSquare)
            {
                tempPenEndCap.Add(PenStyle.PsEndCapSquare);
            }

            if ((penStyle & PenStyle.PsJoinMitter) == PenStyle.PsJoinMitter)
            {
                tempPenJoin.Add(PenStyle.PsJoinMitter);
            }

            if ((penStyle & PenStyle.PsJoinBevel) == PenStyle.PsJoinBevel)
            {
                tempPenJoin.Add(PenStyle.PsJoinBevel);
            }


            if ((penStyle & PenStyle.PsDash) == PenStyle.PsDash)
            {
                tempPenStyle.Add(PenStyle.PsDash);
            }

            if ((penStyle & PenStyle.PsDashDot) == PenStyle.PsDashDot)
            {
                tempPenStyle.Add(PenStyle.PsDashDot);
            }

            if ((penStyle & PenStyle.PsDashDotDot) == PenStyle.PsDashDotDot)
            {
                tempPenStyle.Add(PenStyle.PsDashDotDot);
            }

            if ((penStyle & PenStyle.PsDot) == PenStyle.PsDot)
            {
                tempPenStyle.Add(PenStyle.PsDot);
            }

            if ((penStyle & PenStyle.PsNull) == PenStyle.PsNull)
            {
                tempPenStyle.Add(PenStyle.PsNull);
            }

            if ((penStyle & PenStyle.PsInsideFrame) == PenStyle.PsInsideFrame)
            {
                tempPenStyle.Add(PenStyle.PsInsideFrame);
            }

            if ((penStyle & PenStyle.PsUserStyle) == PenStyle.PsUserStyle)
            {
                tempPenStyle.Add(PenStyle.PsUserStyle);
            }

            if ((penStyle & PenStyle.PsAlternate) == PenStyle.PsAlternate)
            {
                tempPenStyle.Add(PenStyle.PsAlternate);
            }

            // The fallback entries are added after the style-bit tests, so combinations that use a
            // set bit are tried before combinations that leave a category at PsCosmetic.
            tempPenStyle.Add(PenStyle.PsCosmetic);
            tempPenEndCap.Add(PenStyle.PsCosmetic);
            tempPenJoin.Add(PenStyle.PsCosmetic);

            // Searches for the first exact combination and breaks out of all four loops. If none
            // matches, invisiblePen keeps its previous value, apart from the white-colour override
            // below.
            for (int i = 0; i < tempSolidDash.Count; i++)
            {
                for (int j = 0; j < tempPenEndCap.Count; j++)
                {
                    for (int k = 0; k < tempPenJoin.Count; k++)
                    {
                        for (int l = 0; l < tempPenStyle.Count; l++)
                        {
                            // For example, a style equal to PsNull matches PsCosmetic | PsCosmetic
                            // | PsCosmetic | PsNull if those combine to PsNull, which marks the
                            // pen invisible; any other matching style part makes it visible.
                            if ((tempSolidDash[i] | tempPenEndCap[j] | tempPenJoin[k] | tempPenStyle[l]) == penStyle)
                            {
                                if (tempPenStyle[l] == PenStyle.PsNull)
                                {
                                    this.invisiblePen = true;
                                }
                                else
                                {
                                    this.invisiblePen = false;
                                }

                                penStyleFound = true;
                                break;
                            }
                        }

                        if (penStyleFound)
                        {
                            break;
                        }
                    }

                    if (penStyleFound)
                    {
                        break;
                    }
                }

                if (penStyleFound)
                {
                    break;
                }
            }

            // Pen width in logical units, converted with the scale in force now. A later
            // mapping-mode change does not rescale pens that already exist.
            penWidth = ConvertByteValueToInt(buffer, 4, 2);
            penWidth *= xScale;

            // Colour bytes are read in red, green, blue order, and the fourth byte is not read.
            int red = ConvertByteValueToInt(buffer, 8, 1);
            int green = ConvertByteValueToInt(buffer, 9, 1);
            int blue = ConvertByteValueToInt(buffer, 10, 1);

            Color penColor = Color.FromArgb(red, green, blue);

            this.penColor = penColor.ToArgb();
            // Pure white overrides the style result, so a white dashed pen is still treated as
            // invisible.
            if (red == 255 && green == 255 && blue == 255)
            {
                this.invisiblePen = true;          // White pen style defaults to invisible.
            }

            // Stored with the values just computed, so a later SelectObject of this pen restores
            // the same width, colour and visibility.
            GraphicObject gObj = new GraphicObject();
            gObj.TypeOfObject = ObjectType.Pen;
            gObj.PenWidth = penWidth;
            gObj.PenColor = this.penColor;
            gObj.InvisiblePen = invisiblePen;
            AddGraphicObjectToList(gObj);
        }

        /// <summary>
        /// The record stores y before x. The y value passes through YCoordinate, and x is used
        /// unchanged.
        /// </summary>
        private void ReadMoveTo(byte[] buffer)
        {
            currentPosition.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            currentPosition.X = ConvertByteValueToInt(buffer, 4, 2);
            recentMoveToPosition.Y = currentPosition.Y;
            recentMoveToPosition.X = currentPosition.X;
        }

        /// <summary>
        /// Draws from the current position to the record's point and then moves the current
        /// position there. For example, MoveTo(0,0), LineTo(10,0), LineTo(10,5) gives two segments
        /// that share (10,0).
        /// </summary>
        private IxtadorLine ReadLineTo(byte[] buffer)
        {
            IxtadorLine lineShape = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            lineShape.StartPoint.X = currentPosition.X;
            lineShape.StartPoint.Y = currentPosition.Y;
            lineShape.EndPoint.X = ConvertByteValueToInt(buffer, 4, 2);
            lineShape.EndPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            currentPosition.X = lineShape.EndPoint.X;
            currentPosition.Y = lineShape.EndPoint.Y;
            lineShape.Color = penColor;
            lineShape.Thickness = penWidth;
            if (invisiblePen)
            {
                lineShape.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return lineShape;
        }

        /// <summary>
        /// Polyline record: point count at offset 2, then x,y pairs of 2 bytes each from offset 4.
        /// </summary>
        private IxtadorPolyline ReadShapePolyline(byte[] buffer)
        {
            float xVal = 0;
            float yVal = 0;

            IxtadorPolyline polyLine = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            int nubPoints = ConvertByteValueToInt(buffer, 2, 2);

            // For a count of 3, i takes 4, 8 and 12, which gives three vertices. The buffer-length
            // test stops early when the record holds fewer points than its count.
            for (int i = 4; i <= nubPoints * 4 && i + 3 < buffer.Length; i = i + 4)
            {
                xVal = ConvertByteValueToInt(buffer, i, 2);
                yVal = YCoordinate(ConvertByteValueToInt(buffer, i + 2, 2));
                polyLine.Vertices.Add(new IxtadorPoint(xVal, yVal));
            }

            polyLine.Color = penColor;
            polyLine.Thickness = penWidth;
            if (invisiblePen)
            {
                polyLine.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return polyLine;

        }

        /// <summary>
        /// Builds the rectangle as a closed four-vertex polyline with a rectangle manipulator.
        /// </summary>
        private IxtadorPolyline ReadWmfShapeRectangle(byte[] buffer)
        {
            IxtadorPolyline rectangleShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            rectangleShape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);

            float xCoord;
            float yCoord;
            float xDim;
            float yDim;

            // Parameters are stored in reverse order: bottom, right, top, left. So yDim and xDim
            // hold the bottom-right corner and yCoord and xCoord the top-left.
            yDim = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            xDim = ConvertByteValueToInt(buffer, 4, 2);
            yCoord = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            xCoord = ConvertByteValueToInt(buffer, 8, 2);

            // Vertices go around the rectangle starting from the top-left corner, then right,
            // bottom-right and bottom-left.
            rectangleShape.Vertices.Add(new IxtadorPoint(xCoord, yCoord));
            rectangleShape.Vertices.Add(new IxtadorPoint(xDim, yCoord));
            rectangleShape.Vertices.Add(new IxtadorPoint(xDim, yDim));
            rectangleShape.Vertices.Add(new IxtadorPoint(xCoord, yDim));

            rectangleShape.Closed = true;
            rectangleShape.Color = penColor;
            rectangleShape.Thickness = penWidth;
            if (invisiblePen)
            {
                rectangleShape.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return rectangleShape;

        }

        /// <summary>
        /// Builds a rounded rectangle as a closed path of quarter elliptical arcs and straight
        /// edges.
        /// </summary>
        private IxtadorPath ReadShapeRoundRect(byte[] buffer)
        {
            float xBottom;
            float yBottom;
            float xCoord;
            float yCoord;
            float xDia;
            float yDia;
            IxtadorPath roundedRect = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            // Parameters by offset are: corner height at 2, corner width at 4, bottom at 6, right
            // at 8, top at 10 and left at 12. So xBottom holds left, yBottom top, xCoord right and
            // yCoord bottom.
            xBottom = ConvertByteValueToInt(buffer, 12, 2);
            yBottom = YCoordinate(ConvertByteValueToInt(buffer, 10, 2));
            xCoord = ConvertByteValueToInt(buffer, 8, 2);
            yCoord = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            // Halves of the corner ellipse size. For example, a corner width of 20 gives xDia 10,
            // which is both a corner radius and the inset of the straight edges.
            xDia = (float)(ConvertByteValueToInt(buffer, 4, 2) / 2.0);
            yDia = (float)(ConvertByteValueToInt(buffer, 2, 2) / 2.0);
            // SetEllipticalArc receives yDia as minor and xDia as major, so each corner's ratio is
            // yDia / xDia; a zero corner width makes that ratio a division by zero.
            IxtadorPoint arcCenter = new IxtadorPoint(xCoord - xDia, yBottom - yDia);
            IxtadorEllipticalArc arcTopLeft = SetEllipticalArc(arcCenter, yDia, xDia, 0, 0.5f * 3.1415927f);
            IxtadorPoint arcStartPoint = new IxtadorPoint(arcCenter.X + xDia, yBottom - yDia);
            roundedRect.StartPointOfPath = arcStartPoint.Clone();
            roundedRect.SubpathList.Add(new EllipticalArcSubpath(arcTopLeft));
            // Straight edge between the first two corner arcs, inset by xDia at both ends.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint.X = xCoord - xDia;
            line.StartPoint.Y = yBottom;
            line.EndPoint.X = xBottom + xDia;
            line.EndPoint.Y = yBottom;
            PolylineSubpath lineTop = new PolylineSubpath();
            lineTop.SetShape(line);
            roundedRect.SubpathList.Add(lineTop);
            arcCenter = new IxtadorPoint(xBottom + xDia, yBottom - yDia);
            // Second corner, sweeping π/2 to π.
            arcTopLeft = SetEllipticalArc(arcCenter, yDia, xDia, 0.5f * Pi, Pi);
            roundedRect.SubpathList.Add(new EllipticalArcSubpath(arcTopLeft));
            line.StartPoint.X = xBottom;
            line.StartPoint.Y = yBottom - yDia;
            line.EndPoint.X = xBottom;
            line.EndPoint.Y = yCoord + yDia;
            PolylineSubpath lineRight = new PolylineSubpath();
            lineRight.SetShape(line);
            roundedRect.SubpathList.Add(lineRight);
            arcCenter = new IxtadorPoint(xBottom + xDia, yCoord + yDia);
            // Third corner, sweeping π to 1.5π; the start is written as two half-π terms.
            arcTopLeft = SetEllipticalArc(arcCenter, yDia, xDia, 0.5f * Pi + 0.5f * Pi, 1.5f * Pi);
            roundedRect.SubpathList.Add(new EllipticalArcSubpath(arcTopLeft));
            line.StartPoint.X = xBottom + xDia;
            line.StartPoint.Y = yCoord;
            line.EndPoint.X = xCoord - xDia;
            line.EndPoint.Y = yCoord;
            PolylineSubpath lineBottom = new PolylineSubpath();
            lineBottom.SetShape(line);
            roundedRect.SubpathList.Add(lineBottom);
            arcCenter = new IxtadorPoint(xCoord - xDia, yCoord + yDia);
            // Fourth corner, sweeping 1.5π to 2π, which completes the four quarter turns.
            arcTopLeft = SetEllipticalArc(arcCenter, yDia, xDia, 1.5f * Pi, 2f * Pi);
            roundedRect.SubpathList.Add(new EllipticalArcSubpath(arcTopLeft));
            line.StartPoint.X = xCoord;
            line.StartPoint.Y = yCoord + yDia;
            line.EndPoint.X = xCoord;
            line.EndPoint.Y = yBottom - yDia;
            PolylineSubpath lineLeft = new PolylineSubpath();
            // Closing the path joins the last subpath back to StartPointOfPath.
            roundedRect.Closed = true;
            roundedRect.Color = penColor;
            roundedRect.Thickness = penWidth;
            if (invisiblePen)
            {
                roundedRect.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return roundedRect;

        }

        /// <summary>
        /// Polygon record: same layout as a polyline, count at offset 2 and points from offset 4,
        /// but the result is closed.
        /// </summary>
        private IxtadorPolyline ReadShapePolygon(byte[] buffer)
        {
            float xv = 0;
            float yv = 0;

            int polyCount = ConvertByteValueToInt(buffer, 2, 2);
            IxtadorPolyline polygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            for (int i = 4; i <= polyCount * 4 && i + 3 < buffer.Length; i = i + 4)
            {
                xv = ConvertByteValueToInt(buffer, i, 2);
                yv = YCoordinate(ConvertByteValueToInt(buffer, i + 2, 2));
                polygon.Vertices.Add(new IxtadorPoint(xv, yv));
            }

            polygon.Closed = true;
            polygon.Color = penColor;
            polygon.Thickness = penWidth;

            if (invisiblePen)
            {
                polygon.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return polygon;

        }

        /// <summary>
        /// PolyPolygon record: polygon count at offset 2, one 2-byte point count per polygon from
        /// offset 4, then every polygon's points one after another.
        /// </summary>
        private IxtadorShape ReadShapePolyPolygon(byte[] buffer)
        {
            int noOfPolygons;
            int pointsCount;
            int exceedingSize;
            float xCoord;
            float yCoord;
            IxtadorPolyline polygon;
            IxtadorGroup group = null;
            // With more than one polygon the result is a group; with exactly one the single
            // polygon is returned from inside the loop.
            noOfPolygons = ConvertByteValueToInt(buffer, 2, 2);
            if (noOfPolygons > 1)
            {
                group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            }

            // Offset of the first point. For example, with 2 polygons of 3 and 4 points the counts
            // sit at offsets 4 and 6, and points begin at 8. The first polygon reads offsets 8 to
            // 19, then exceedingSize becomes 20 and the second polygon reads 20 to 35.
            exceedingSize = (noOfPolygons * 2) + 4;

            for (int i = 4; i < (noOfPolygons * 2) + 4 && i + 1 < buffer.Length; i = i + 2)
            {
                polygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                pointsCount = ConvertByteValueToInt(buffer, i, 2);

                // The point loop also stops at the end of the buffer, so a short record gives
                // polygons with fewer vertices.
                for (int j = exceedingSize; j < (pointsCount * 4) + exceedingSize && j + 3 < buffer.Length; j = j + 4)
                {
                    xCoord = ConvertByteValueToInt(buffer, j, 2);
                    yCoord = YCoordinate(ConvertByteValueToInt(buffer, j + 2, 2));
                    polygon.Vertices.Add(new IxtadorPoint(xCoord, yCoord));
                }

                polygon.Closed = true;

                //Move exceedingSize to end count of current sub-list.
                exceedingSize = (pointsCount * 4) + exceedingSize;

                polygon.Color = penColor;
                polygon.Thickness = penWidth;

                // The invisible-pen flag goes on the single polygon here, or on the group after
                // the loop, and never on the grouped children.
                if (group != null)
                {
                    group.ShapeList.Add(polygon);
                }
                else
                {
                    if (invisiblePen)
                    {
                        polygon.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
                    }

                    return polygon;
                }
            }

            if (invisiblePen && group != null)
            {
                group.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            // Returns null when the count is 0, or the buffer is too short to enter the loop; the
            // caller then adds nothing.
            return group;
        }

        /// <summary>
        /// Arc record: end point, start point, then the bounding box as bottom, right, top, left.
        /// The arc is centred in the box and runs counter-clockwise in angle from the start radial
        /// to the end radial.
        /// </summary>
        private IxtadorEllipticalArc ReadShapeArc(byte[] buffer)
        {
            float yP;     // Arc Parameters
            float xP;
            float yC;
            float xC;
            float temp;
            float minor;
            float major;
            IxtadorPoint startPoint = new IxtadorPoint();
            IxtadorPoint endPoint = new IxtadorPoint();
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            // Offsets: end point at 2 and 4, start point at 6 and 8, box bottom and right at 10
            // and 12, box top and left at 14 and 16.
            endPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            endPoint.X = ConvertByteValueToInt(buffer, 4, 2);
            startPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            startPoint.X = ConvertByteValueToInt(buffer, 8, 2);
            yC = YCoordinate(ConvertByteValueToInt(buffer, 10, 2));
            xC = ConvertByteValueToInt(buffer, 12, 2);
            yP = YCoordinate(ConvertByteValueToInt(buffer, 14, 2));
            xP = ConvertByteValueToInt(buffer, 16, 2);
            // Treated as a circle when the box width equals the absolute height; the radius is
            // then half the width and the angles come straight from atan2.
            if (xC - xP == System.Math.Abs(yP - yC))
            {
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                arc.CenterPoint.X = (xP + xC) / 2f;
                arc.CenterPoint.Y = (yP + yC) / 2f;
                arc.MajorLength = System.Math.Abs(xC - arc.CenterPoint.X);
                arc.RatioMinorMajor = 1f;
                arc.AxisAngle = 0f;
                // atan2 returns values in (−π, π], so negative angles have 2π added. For example,
                // a start at (r,0) gives 0 and an end at (0,−r) gives 3π/2, so the sweep is 3π/2.
                temp = (float)System.Math.Atan2(startPoint.Y - arc.CenterPoint.Y, startPoint.X - arc.CenterPoint.X);
                temp = (temp < 0) ? 2 * Pi + temp : temp;
                arc.StartAngle = temp;                                     // Start angle;
                temp = (float)System.Math.Atan2(endPoint.Y - arc.CenterPoint.Y, endPoint.X - arc.CenterPoint.X);
                temp = (temp < 0) ? 2 * Pi + temp : temp;
                // A negative difference means the end angle wrapped past 0, so 2π is added to keep
                // the sweep positive.
                arc.SweepAngle = temp - arc.StartAngle;                    // Arc extent
                if (arc.SweepAngle < 0) { arc.SweepAngle = arc.SweepAngle + 2 * Pi; }
            }
            else
            {
                arc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                arc.CenterPoint.X = (xC + xP) / 2;
                arc.CenterPoint.Y = (yC + yP) / 2;
                arc.AxisAngle = 0f;

                // The larger half-extent becomes the major axis. When the box is taller than it is
                // wide the axis is turned by π/2 and the ratio stays at most 1.
                if (System.Math.Abs(yC - arc.CenterPoint.Y) < System.Math.Abs(xC - arc.CenterPoint.X))
                {
                    minor = System.Math.Abs(yC - arc.CenterPoint.Y);
                    major = System.Math.Abs(xC - arc.CenterPoint.X);
                }
                else
                {
                    minor = System.Math.Abs(xC - arc.CenterPoint.X);
                    major = System.Math.Abs(yC - arc.CenterPoint.Y);
                    arc.AxisAngle = 0.5f * Pi;
                }

                arc.MajorLength = major;
                arc.RatioMinorMajor = minor / major;
                // Angles are measured relative to the major axis, normalized into [0, 2π), and
                // then mapped through GetEllipticArcAngle with the axis ratio before the sweep is
                // taken.
                temp = (float)System.Math.Atan2(startPoint.Y - arc.CenterPoint.Y, startPoint.X - arc.CenterPoint.X) - arc.AxisAngle;
                temp = (temp < 0) ? 2 * Pi + temp : temp;
                arc.StartAngle = GetEllipticArcAngle(temp, arc.RatioMinorMajor);                                     // Start angle;

                temp = (float)System.Math.Atan2(endPoint.Y - arc.CenterPoint.Y, endPoint.X - arc.CenterPoint.X) - arc.AxisAngle;
                temp = (temp < 0) ? 2 * Pi + temp : temp;
                arc.SweepAngle = GetEllipticArcAngle(temp, arc.RatioMinorMajor) - arc.StartAngle;                    // Arc extent
                if (arc.SweepAngle < 0) { arc.SweepAngle = arc.SweepAngle + 2 * Pi; }
            }

            arc.Color = penColor;
            arc.Thickness = penWidth;
            if (invisiblePen)
            {
                arc.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return arc;

        }

        /// <summary>
        /// Ellipse record: bounding box as bottom, right, top, left. The result is a full 2π
        /// elliptical arc centred in the box.
        /// </summary>
        private IxtadorEllipticalArc ReadShapeEllipse(byte[] buffer)
        {
            float minor;
            float major;
            float yCoord;
            float xCoord;
            float xDim;
            float yDim;
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            yDim = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            xDim = ConvertByteValueToInt(buffer, 4, 2);
            yCoord = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            xCoord = ConvertByteValueToInt(buffer, 8, 2);

            // Equal width and absolute height give a circle with ratio 1 and no axis turn.
            if (xDim - xCoord == System.Math.Abs(yCoord - yDim))
            {
                ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                ellipse.CenterPoint.X = (xDim + xCoord) / 2;
                ellipse.CenterPoint.Y = (yDim + yCoord) / 2;
                ellipse.MajorLength = System.Math.Abs(ellipse.CenterPoint.X - xCoord);
                ellipse.RatioMinorMajor = 1;
                ellipse.StartAngle = 0;                                     // Start angle;
                ellipse.SweepAngle = 2 * Pi;                    // Arc extent
                ellipse.AxisAngle = 0;
            }
            else
            {
                ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                ellipse.CenterPoint.X = (xDim + xCoord) / 2;
                ellipse.CenterPoint.Y = (yDim + yCoord) / 2;
                ellipse.AxisAngle = 0;
                // The major axis lies along the longer side of the box; a taller box gets
                // AxisAngle π/2. For example, a 40 × 20 box gives major 20, minor 10 and ratio
                // 0.5.
                if (System.Math.Abs(ellipse.CenterPoint.Y - yDim) < System.Math.Abs(xDim - ellipse.CenterPoint.X))
                {
                    minor = System.Math.Abs(ellipse.CenterPoint.Y - yDim);
                    major = System.Math.Abs(xDim - ellipse.CenterPoint.X);
                }
                else
                {
                    minor = System.Math.Abs(xDim - ellipse.CenterPoint.X);
                    major = System.Math.Abs(ellipse.CenterPoint.Y - yDim);
                    ellipse.AxisAngle = 0.5f * Pi;
                }
                ellipse.MajorLength = major;
                ellipse.RatioMinorMajor = minor / major;
                ellipse.StartAngle = 0;                                     // Start angle;
                ellipse.SweepAngle = 2 * Pi;                    // Arc extent
            }

            ellipse.Color = penColor;
            ellipse.Thickness = penWidth;
            if (invisiblePen)
            {
                ellipse.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return ellipse;
        }

        /// <summary>
        /// Pie: the arc from ReadShapeArc plus a polyline from the arc's end point through the box
        /// centre back to its start point, closed into one path.
        /// </summary>
        private IxtadorPath ReadShapePie(byte[] buffer)
        {
            float yCoord;
            float xCoord;
            float xDim;
            float yDim;
            IxtadorPoint startPoint = new IxtadorPoint();
            IxtadorPoint endPoint = new IxtadorPoint();
            IxtadorPath pie = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorEllipticalArc arc = null;

            // The arc is computed from the same buffer first; the offsets below reread the same
            // points and box for the straight edges.
            arc = ReadShapeArc(buffer);
            endPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            endPoint.X = ConvertByteValueToInt(buffer, 4, 2);
            startPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            startPoint.X = ConvertByteValueToInt(buffer, 8, 2);
            yDim = YCoordinate(ConvertByteValueToInt(buffer, 10, 2));
            xDim = ConvertByteValueToInt(buffer, 12, 2);
            yCoord = YCoordinate(ConvertByteValueToInt(buffer, 14, 2));
            xCoord = ConvertByteValueToInt(buffer, 16, 2);

            // The centre is the midpoint of the box, the same centre ReadShapeArc uses, so both
            // radial edges meet the arc's centre.
            IxtadorPolyline line = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            line.Vertices.Add(new IxtadorPoint(endPoint.X, endPoint.Y));
            line.Vertices.Add(new IxtadorPoint((xDim + xCoord) / 2.0f, (yCoord + yDim) / 2.0f));
            line.Vertices.Add(new IxtadorPoint(startPoint.X, startPoint.Y));
            pie.StartPointOfPath = startPoint.Clone();
            pie.SubpathList.Add(new EllipticalArcSubpath(arc));
            pie.SubpathList.Add(new PolylineSubpath(line));
            pie.Closed = true;
            pie.Color = penColor;
            pie.Thickness = penWidth;

            if (invisiblePen)
            {
                pie.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return pie;
        }

        /// <summary>
        /// Chord: the arc from ReadShapeArc plus one straight segment between the start and end
        /// points, closed into a path that begins at the start point.
        /// </summary>
        private IxtadorPath ReadShapeChord(byte[] buffer)
        {
            IxtadorPath chordShape = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorPoint startPoint = new IxtadorPoint();
            IxtadorPoint endPoint = new IxtadorPoint();

            // The arc is built first from the full record; only the start and end points are
            // reread for the segment.
            IxtadorEllipticalArc arcShape = ReadShapeArc(buffer);
            startPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 6, 2));
            startPoint.X = ConvertByteValueToInt(buffer, 8, 2);
            endPoint.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2));
            endPoint.X = ConvertByteValueToInt(buffer, 4, 2);

            chordShape.StartPointOfPath = startPoint.Clone();
            IxtadorPolyline lineShape = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            lineShape.Vertices.Add(new IxtadorPoint(startPoint.X, startPoint.Y));
            lineShape.Vertices.Add(new IxtadorPoint(endPoint.X, endPoint.Y));
            chordShape.SubpathList.Add(new EllipticalArcSubpath(arcShape));
            chordShape.SubpathList.Add(new PolylineSubpath(lineShape));
            chordShape.Closed = true;
            chordShape.Color = penColor;
            chordShape.Thickness = penWidth;

            if (invisiblePen)
            {
                chordShape.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return chordShape;
        }

        /// <summary>
        /// Decodes a font record into the current font, sets verticalText from its orientation, and
        /// stores the font in the object table.
        /// </summary>
        private void ReadCreateFontIndirect(byte[] buffer)
        {
            char[] strFaceName = new char[32];

            int startStrBuff = 20;
            int i = 0;

            createFontIndirect = new CreateFontIndirect();
            createFontIndirect.Height = ConvertByteValueToInt(buffer, 2, 2);
            createFontIndirect.Width = ConvertByteValueToInt(buffer, 4, 2);
            // Escapement and orientation are stored in tenths of a degree; dividing by 10 and
            // multiplying by π/180 gives radians. For example, 900 becomes 90° and then π/2. The
            // absolute value drops the direction.
            createFontIndirect.Escapement = ((System.Math.Abs((float)ConvertByteValueToInt(buffer, 6, 2)) / 10) * ((float)Math.PI / 180));
            createFontIndirect.Orientation = ((System.Math.Abs((float)ConvertByteValueToInt(buffer, 8, 2)) / 10) * ((float)Math.PI / 180));

            // Orientations other than 0 and exactly π/2 leave verticalText as it was from the
            // previous font.
            if (createFontIndirect.Orientation == 0f)
            {
                this.verticalText = false;
            }
            else if (createFontIndirect.Orientation == (float)(Math.PI / 2.0f))
            {
                this.verticalText = true;
            }

            createFontIndirect.Weight = ConvertByteValueToInt(buffer, 10, 2);
            createFontIndirect.Italic = buffer[12];
            createFontIndirect.Underline = buffer[13];
            createFontIndirect.StrikeOut = buffer[14];
            createFontIndirect.IfCharSet = buffer[15];
            createFontIndirect.OutPrecision = buffer[16];
            createFontIndirect.ClipPrecision = buffer[17];
            createFontIndirect.Quality = buffer[18];
            createFontIndirect.PitchAndFamily = buffer[19];
            // A negative height is made positive before it is mapped to a text height below.
            createFontIndirect.Height = createFontIndirect.Height < 0 ? -1f * createFontIndirect.Height : createFontIndirect.Height;

            // Copies the face name from offset 20 until a zero byte, the end of the buffer, or 31
            // characters; the zero test checks the next byte, so the first byte is always copied.
            do
            {
                strFaceName[i++] = (char)buffer[startStrBuff];
                startStrBuff++;
            } while (startStrBuff < buffer.Length && i < strFaceName.Length - 1 && buffer[startStrBuff] != 0x00);

            strFaceName[i] = '\0';
            string fontName = new string(strFaceName, 0, i);
            // The face name "System" is replaced by "Arial" before fonts are looked up.
            if (fontName == "System")
            {
                fontName = "Arial";
            }

            createFontIndirect.FontFaceName = fontName;

            FontStyle textFontStyle = FontStyle.Regular;
            if (createFontIndirect.Italic != 0)
            {
                textFontStyle |= FontStyle.Italic;
            }

            // Bold is set only for a weight exactly equal to FW_BOLD; heavier or lighter weights
            // stay regular.
            if (createFontIndirect.Weight == (float)FontWeight.FW_BOLD)
            {
                textFontStyle |= FontStyle.Bold;
            }

            if (createFontIndirect.Underline != 0)
            {
                textFontStyle |= FontStyle.Underline;
            }

            if (createFontIndirect.StrikeOut != 0)
            {
                textFontStyle |= FontStyle.Strikeout;
            }

            createFontIndirect.TextFontStyle = textFontStyle;

            // The height is mapped by FileConversionUtil for this face name, and the text readers
            // pass the mapped height to the native text engine and to TextBoxHeight.
            createFontIndirect.Height = FileConversionUtil.MapAndGetTextHeight(fontName, (float)createFontIndirect.Height);

            GraphicObject graphicObject = new GraphicObject();
            graphicObject.TypeOfObject = ObjectType.Font;
            graphicObject.FontDetatils = createFontIndirect;
            this.AddGraphicObjectToList(graphicObject);
        }

        /// <summary>
        /// Extra spacing between characters, copied unscaled into every character setting that
        /// ProcessText builds afterwards.
        /// </summary>
        private void ReadSetTextCharExtra(byte[] buffer)
        {
            this.interCharacterGap = ConvertByteValueToInt(buffer, 2, 2);
        }

        /// <summary>
        /// Decodes a text-alignment word into horizontalAlign and verticalAlign by splitting the
        /// flags into horizontal and vertical candidates and accepting the first pair whose OR
        /// equals the word exactly.
        /// </summary>
        private void ReadSetTextAlign(byte[] buffer)
        {
            int fwAlign;
            bool baseLineLeftAlignedText = false;
            bool topLeftAlignedText = false;
            bool topCenterAlignedText = false;
            bool baselineCenterAlignedText = false;
            // This local, not the field of the same name, controls the early exit from the pairing
            // loop; the field is raised on the next line for every record.
            bool alignedTextFound = false;
            List<byte> tempHorizontalAlign = new List<byte>();
            List<byte> tempVerticalAlign = new List<byte>();

            this.alignedTextFound = true;
            fwAlign = ConvertByteValueToInt(buffer, 2, 2);
            // For vertical text the right and centre bits set the flags named after top alignment,
            // and the bottom and baseline bits set the baseline-named flags; the horizontal branch
            // uses the opposite pairing. A default candidate is added only when no bit in its
            // group was found.
            if (verticalText == true)
            {
                if ((fwAlign & (int)TextAlignmentMode.TaRight) == (int)TextAlignmentMode.TaRight)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaRight);
                    topLeftAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaCenter) == (int)TextAlignmentMode.TaCenter)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaCenter);
                    topCenterAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaTopLeft) == 0 && topLeftAlignedText == false && topCenterAlignedText == false)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaTopLeft);
                }

                if ((fwAlign & (int)TextAlignmentMode.TaBottom) == (int)TextAlignmentMode.TaBottom)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaBottom);
                    baseLineLeftAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaBaseLine) == (int)TextAlignmentMode.TaBaseLine)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaBaseLine);
                    baselineCenterAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaTopLeft) == 0 && baseLineLeftAlignedText == false
                    && baselineCenterAlignedText == false)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaTopLeft);
                }
            }
            else
            {
                // For horizontal text the right and centre bits are horizontal candidates, and the
                // bottom and baseline bits are vertical candidates.
                if ((fwAlign & (int)TextAlignmentMode.TaRight) == (int)TextAlignmentMode.TaRight)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaRight);
                    baseLineLeftAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaCenter) == (int)TextAlignmentMode.TaCenter)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaCenter);
                    baselineCenterAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaTopLeft) == 0 && baseLineLeftAlignedText == false && baselineCenterAlignedText == false)
                {
                    tempHorizontalAlign.Add((byte)TextAlignmentMode.TaTopLeft);
                }

                if ((fwAlign & (int)TextAlignmentMode.TaBottom) == (int)TextAlignmentMode.TaBottom)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaBottom);
                    topLeftAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaBaseLine) == (int)TextAlignmentMode.TaBaseLine)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaBaseLine);
                    topCenterAlignedText = true;
                }

                if ((fwAlign & (int)TextAlignmentMode.TaTopLeft) == 0 && topLeftAlignedText == false && topCenterAlignedText == false)
                {
                    tempVerticalAlign.Add((byte)TextAlignmentMode.TaTopLeft);
                }

                // With the update-current-position bit set in a non-zero word, alignment is
                // applied only through alignedTextFound, that is, to the next text record only.
                if (((fwAlign & (int)TextAlignmentMode.TaUpdateCp) == (int)TextAlignmentMode.TaUpdateCp) != false && fwAlign != 0)
                {
                    this.considerAlignment = false;
                }
                else
                {
                    this.considerAlignment = true;
                }
            }

            // If no pair ORs to the whole word, for example when extra bits such as
            // update-current-position are set, the previous alignment is kept.
            for (int index1 = 0; index1 < tempHorizontalAlign.Count; index1++)
            {
                for (int index2 = 0; index2 < tempVerticalAlign.Count; index2++)
                {
                    if ((tempHorizontalAlign[index1] | tempVerticalAlign[index2]) == fwAlign)
                    {
                        switch (tempHorizontalAlign[index1])
                        {
                            case (byte)TextAlignmentMode.TaCenter:
                                this.horizontalAlign = TextHorizontalAlign.Center;
                                break;

                            case (byte)TextAlignmentMode.TaRight:
                                this.horizontalAlign = TextHorizontalAlign.Right;
                                break;

                            case (byte)TextAlignmentMode.TaTopLeft:
                                this.horizontalAlign = TextHorizontalAlign.Left;
                                break;
                        }

                        // The mapping is TaBottom to Top, TaBaseLine to Bottom, and TaTopLeft to
                        // Baseline; the text readers test against these stored values.
                        switch (tempVerticalAlign[index2])
                        {
                            case (byte)TextAlignmentMode.TaBottom:
                                this.verticalAlign = TextVerticalAlign.Top;
                                break;

                            case (byte)TextAlignmentMode.TaBaseLine:
                                this.verticalAlign = TextVerticalAlign.Bottom;
                                break;

                            case (byte)TextAlignmentMode.TaTopLeft:
                                this.verticalAlign = TextVerticalAlign.Baseline;
                                break;
                        }

                        alignedTextFound = true;
                        break;
                    }
                }

                if (alignedTextFound)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// TextOut record: character count at offset 2, the string from offset 4, and the y then x
        /// position in the last four bytes.
        /// </summary>
        private IxtadorText ReadTextout(byte[] buffer)
        {
            float nAscent;
            float nDescent;
            float nAdjustScale;

            int byteSizeOfString;
            int sizeOfTextString;

            IxtadorText shape = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            // The absolute value is taken, so a negative count still reads that many bytes.
            sizeOfTextString = System.Math.Abs(ConvertByteValueToInt(buffer, 2, 2));
            byteSizeOfString = buffer.Length;

            IxtadorPoint point = new IxtadorPoint();

            // Lays out the letter "A" in the current font and height in a temporary native text
            // handle to get ascent and descent, then releases the handle before the shape is
            // built.
            IntPtr textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.SetDefaults(textHandle);
            TextNativeMethods.SetFontFace(textHandle, this.createFontIndirect.FontFaceName);
            TextNativeMethods.SetFontStyle(textHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(this.createFontIndirect.TextFontStyle));
            TextNativeMethods.SetTextHeight(textHandle, this.createFontIndirect.Height);
            TextNativeMethods.AppendCharacters(textHandle, "A");
            CharacterLineGapInfo[] charLineGaps = TextUtil.GetCharacterLineGaps(textHandle);
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.ReleaseTextHandle(textHandle);

            // Metrics are divided by the native integer scale to get drawing units; descent is
            // negated.
            nAscent = charLineGaps[0].Ascent / (float)TextNativeMethods.IntegerScale * 1f;
            nDescent = charLineGaps[0].Decent / (float)TextNativeMethods.IntegerScale * -1f;

            // Adjust text height when using manipulator, because of geometry's bounds calculation.
            nAdjustScale = nAscent;

            shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Text);
            shape.TextAngle = (float)this.createFontIndirect.Escapement;

            // The position is read from the end of the record because the string between varies in
            // length.
            point.X = ConvertByteValueToInt(buffer, byteSizeOfString - 2, 2);
            point.Y = YCoordinate(ConvertByteValueToInt(buffer, byteSizeOfString - 4, 2)) + nAdjustScale;

            // Starting from y + ascent, Baseline alignment subtracts ascent + descent and Top adds
            // a quarter of ascent − descent; the other vertical values keep y + ascent.
            if (alignedTextFound == true || considerAlignment == true)
            {
                if (verticalAlign == TextVerticalAlign.Baseline)
                {
                    point.Y -= (nAdjustScale + nDescent); // Font descent.
                }
                else if (verticalAlign == TextVerticalAlign.Top)
                {
                    point.Y += 0.25f * (nAscent - nDescent);
                }
                shape.HorizontalAlign = horizontalAlign;
                // Clearing the field means a later text record applies alignment only while
                // considerAlignment is true.
                this.alignedTextFound = false;
            }

            shape.SetLocation(point);
            shape.TextBoxHeight = (float)this.createFontIndirect.Height;

            // The string follows the count word directly.
            int startBuffOfString = 4;
            shape.Text = ProcessText(buffer, sizeOfTextString, startBuffOfString, shape);

            return shape;

        }

        /// <summary>
        /// ExtTextOut record: position at offsets 2 and 4, count at 6, options at 8, an optional
        /// clip rectangle, then the string.
        /// </summary>
        private IxtadorText ReadExtTextOut(byte[] buffer)
        {
            float nAscent;
            float nDescent;
            float nAdjustScale;
            int sizeOfTextString;

            IxtadorText shape = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            // The absolute value is taken, as in ReadTextout.
            sizeOfTextString = System.Math.Abs(ConvertByteValueToInt(buffer, 6, 2));
            // With the clipped option the string starts at 18, after an 8-byte rectangle;
            // otherwise at 10.
            int startStringBuffPosition = SetTextReadingPosition(ConvertByteValueToInt(buffer, 8, 2));

            IxtadorPoint point = new IxtadorPoint();
            IntPtr textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.SetDefaults(textHandle);
            TextNativeMethods.SetFontFace(textHandle, this.createFontIndirect.FontFaceName);
            TextNativeMethods.SetFontStyle(textHandle, App.Fonts.TextOutlineLoader.ToTtfFontStyle(this.createFontIndirect.TextFontStyle));
            TextNativeMethods.SetTextHeight(textHandle, this.createFontIndirect.Height);
            TextNativeMethods.AppendCharacters(textHandle, "A");
            CharacterLineGapInfo[] charLineGaps = TextUtil.GetCharacterLineGaps(textHandle);
            TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.ReleaseTextHandle(textHandle);

            nAscent = charLineGaps[0].Ascent / (float)TextNativeMethods.IntegerScale;
            nDescent = charLineGaps[0].Decent / (float)TextNativeMethods.IntegerScale * -1f;

            // Adjust text height when using manipulator, because of geometry's bounds calculation.
            nAdjustScale = nAscent;

            shape.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Text);
            shape.TextAngle = (float)this.createFontIndirect.Escapement;

            // The position is at fixed offsets here, unlike TextOut where it follows the string.
            point.X = ConvertByteValueToInt(buffer, 4, 2);
            point.Y = YCoordinate(ConvertByteValueToInt(buffer, 2, 2)) + nAdjustScale;

            if (alignedTextFound == true || considerAlignment == true)
            {
                if (verticalAlign == TextVerticalAlign.Baseline)
                {
                    point.Y -= (nAdjustScale + nDescent);
                }
                else if (verticalAlign == TextVerticalAlign.Top)
                {
                    point.Y += 0.25f * (nAscent - nDescent);
                }

                shape.HorizontalAlign = horizontalAlign;
                this.alignedTextFound = false;
            }

            shape.SetLocation(point);
            shape.TextBoxHeight = (float)this.createFontIndirect.Height;
            shape.Text = ProcessText(buffer, sizeOfTextString, startStringBuffPosition, shape);

            return shape;
        }

        /// <summary>
        /// Window extent is stored y first; the new values are used at once to recompute scales and
        /// offsets.
        /// </summary>
        private void ReadSetWindowEXT(byte[] buffer)
        {
            this.windowExt[0] = ConvertByteValueToInt(buffer, 4, 2);
            this.windowExt[1] = ConvertByteValueToInt(buffer, 2, 2);

            SetUnitConversionFactors();
        }

        /// <summary>
        /// Viewport extent, stored and applied the same way as the window extent.
        /// </summary>
        private void ReadSetViewportEXT(byte[] buffer)
        {
            this.viewportExt[0] = ConvertByteValueToInt(buffer, 4, 2);
            this.viewportExt[1] = ConvertByteValueToInt(buffer, 2, 2);
            SetUnitConversionFactors();
        }

        /// <summary>
        /// Multiplies the viewport extent by num / denom per axis, skipping an axis with a zero
        /// denominator. For example, an extent of 800 with num 1 and denom 2 becomes 400.
        /// </summary>
        private void ReadScaleViewportExt(byte[] buffer)
        {
            int yDenum = ConvertByteValueToInt(buffer, 2, 2);
            int yNum = ConvertByteValueToInt(buffer, 4, 2);
            int xDenum = ConvertByteValueToInt(buffer, 6, 2);
            int xNum = ConvertByteValueToInt(buffer, 8, 2);

            if (xDenum != 0)
            {
                this.viewportExt[0] = (this.viewportExt[0] * xNum) / xDenum;
            }

            if (yDenum != 0)
            {
                this.viewportExt[1] = (this.viewportExt[1] * yNum) / yDenum;
            }
            SetUnitConversionFactors();
        }

        /// <summary>
        /// Same scaling as ReadScaleViewportExt, applied to the window extent.
        /// </summary>
        private void ReadScaleWindowExt(byte[] buffer)
        {
            int yDenum = ConvertByteValueToInt(buffer, 2, 2);
            int yNum = ConvertByteValueToInt(buffer, 4, 2);
            int xDenum = ConvertByteValueToInt(buffer, 6, 2);
            int xNum = ConvertByteValueToInt(buffer, 8, 2);

            if (xDenum != 0)
            {
                this.windowExt[0] = (this.windowExt[0] * xNum) / xDenum;
            }

            if (yDenum != 0)
            {
                this.windowExt[1] = (this.windowExt[1] * yNum) / yDenum;
            }

            SetUnitConversionFactors();
        }

        /// <summary>
        /// Window origin, y stored first. The offset is −origin × scale + viewport origin / 96; for
        /// example, origin 96 with scale 1/96 and viewport origin 0 gives −1.
        /// </summary>
        private void ReadSetWindowOrg(byte[] buffer)
        {
            this.windowOrg.X = ConvertByteValueToInt(buffer, 4, 2);
            this.windowOrg.Y = ConvertByteValueToInt(buffer, 2, 2);
            xMove = (-1f * this.windowOrg.X * xScale) + this.viewportOrg.X / 96.0f;
            yMove = (-1f * this.windowOrg.Y * yScale) + this.viewportOrg.Y / 96.0f;
        }

        /// <summary>
        /// Viewport origin, combined with the window origin by the same offset formula.
        /// </summary>
        private void ReadSetViewportOrg(byte[] buffer)
        {
            this.viewportOrg.X = ConvertByteValueToInt(buffer, 4, 2);
            this.viewportOrg.Y = ConvertByteValueToInt(buffer, 2, 2);
            xMove = (-1f * this.windowOrg.X * xScale) + this.viewportOrg.X / 96.0f;
            yMove = (-1f * this.windowOrg.Y * yScale) + this.viewportOrg.Y / 96.0f;
        }

        /// <summary>
        /// Saves fill state, pen colour and width, font, offsets and scales. invisiblePen,
        /// invisibleBrush, extents, origins and text alignment are not saved, so they are not
        /// undone by RestoreDC.
        /// </summary>
        private void ReadSaveDC()
        {
            State state = new State();
            state.FilledPolygon = this.filledPolygon;
            state.PenColor = this.penColor;
            state.FontDetails = this.createFontIndirect;
            state.PenWidth = this.penWidth;
            state.XMove = this.xMove;
            state.YMove = this.yMove;
            state.XScale = this.xScale;
            state.YScale = this.yScale;
            this.stateStack.Add(state);
            stackCount++;
        }

        /// <summary>
        /// Restores a saved state by a relative index and discards the entries above it.
        /// </summary>
        private void ReadRestoreDC(byte[] buffer)
        {
            int saveDeviceContextIndex = ConvertByteValueToInt(buffer, 2, 2);
            int i = stackCount;
            // Only a negative index within the stack passes: zero or positive values give a
            // position at or past the end and are ignored, as is a depth larger than the stack.
            if (i + saveDeviceContextIndex < 0 || i + saveDeviceContextIndex >= this.stateStack.Count
                || System.Math.Abs(saveDeviceContextIndex) > i)
            {
                return;
            }

            // For example, after three saves (stackCount 3), −1 restores entry 2 and removes it,
            // leaving 2; −2 restores entry 1 and removes entries 2 and 1.
            stackCount = i + saveDeviceContextIndex;
            State state = this.stateStack[stackCount];
            this.filledPolygon = state.FilledPolygon;
            this.penColor = state.PenColor;
            this.createFontIndirect = state.FontDetails;
            this.penWidth = state.PenWidth;
            this.xMove = state.XMove;
            this.yMove = state.YMove;
            this.xScale = state.XScale;
            this.yScale = state.YScale;

            // Removes from the top down, |index| times, which keeps the stack length equal to
            // stackCount.
            for (int j = 0; j < System.Math.Abs(saveDeviceContextIndex); j++)
            {
                this.stateStack.RemoveAt(i - 1);
                i--;
            }
        }

        /// <summary>
        /// Makes a stored object current. Indices outside the table are ignored.
        /// </summary>
        private void ReadSelectObject(byte[] buffer)
        {
            int idx = ConvertByteValueToInt(buffer, 2, 2);
            if (idx < this.objectTable.Count && idx >= 0)
            {
                GraphicObject tempGrapObj = this.objectTable[idx];
                switch (tempGrapObj.TypeOfObject)
                {
                    case ObjectType.Pen:
                        this.penColor = tempGrapObj.PenColor;
                        this.penWidth = tempGrapObj.PenWidth;
                        this.invisiblePen = tempGrapObj.InvisiblePen;
                        break;

                    case ObjectType.Brush:
                        this.filledPolygon = tempGrapObj.FilledPolygon;
                        break;

                    case ObjectType.Font:
                        this.createFontIndirect = tempGrapObj.FontDetatils;
                        break;

                    // Palette and region placeholders change nothing when selected.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// The table entry stays in place; only its index is queued for reuse. Deleting the same
        /// index twice queues it twice, so two later creations both use that slot.
        /// </summary>
        private void ReadDeleteObject(byte[] buffer)
        {
            int idx = ConvertByteValueToInt(buffer, 2, 2);
            this.indexPool.Add(idx);
            this.indexPool.Sort();
        }

        /// <summary>
        /// Sets the mapping mode, the y-axis orientation and, for fixed-unit modes, a scale that
        /// turns logical units into inches.
        /// </summary>
        private void ReadSetMapMode(byte[] buffer)
        {
            this.MapModeOfFile = (MapMode)ConvertByteValueToInt(buffer, 2, 2);
            // Bottom-to-top is the default for every mode except isotropic, anisotropic and text,
            // which set top-to-bottom.
            this.YAxisOrientation = YAxisOrientation.BottomToTop;
            if (MapModeOfFile == MapMode.MMAnisoTropic)
            {
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MMIsoTropic)
            {
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            }
            else if (MapModeOfFile == MapMode.MmhiEnglish)
            {
                // High-English units are 0.001 inch. The metric factors are 0.01 mm and 0.1 mm in
                // inches, and twips are 1/1440 inch.
                this.xScale = 0.001f;
                this.yScale = this.xScale;
            }
            else if (MapModeOfFile == MapMode.MmhiMetric)
            {
                this.xScale = 0.0003937f;
                this.yScale = this.xScale;
            }
            else if (MapModeOfFile == MapMode.MmloEnglish)
            {
                this.xScale = 0.01f;
                this.yScale = this.xScale;
            }
            else if (MapModeOfFile == MapMode.MMLOMetric)
            {
                this.xScale = 0.003937f;
                this.yScale = this.xScale;
            }
            else if (MapModeOfFile == MapMode.MMTwips)
            {
                this.xScale = 0.00069444446f;
                this.yScale = this.xScale;
            }
            else if (MapModeOfFile == MapMode.MMText)
            {
                this.xScale = 1f / 96.0f;
                this.yScale = this.xScale;
                this.YAxisOrientation = YAxisOrientation.TopToBottom;
            }

            // A scale below 1e-4 in size (its square under 1e-8) is reset to 1, so shapes are not
            // shrunk to nothing.
            if (this.xScale * this.xScale < 1E-08)
            {
                this.xScale = 1f;
            }

            if (this.yScale * this.yScale < 1E-08)
            {
                this.yScale = 1f;
            }
        }

        /// <summary>
        /// Decodes a brush record into invisibleBrush and filledPolygon, which also become current
        /// at once, and stores the brush in the object table.
        /// </summary>
        private void ReadCreateBrushIndirect(byte[] buffer)
        {
            // Only the low bit of the style word is compared with the null-brush style.
            if ((ConvertByteValueToInt(buffer, 2, 2) & 1) == (int)BrushStyle.BsNull)
            {
                this.invisibleBrush = true;
            }
            else
            {
                this.invisibleBrush = false;
            }

            int r = ConvertByteValueToInt(buffer, 4, 1);
            int g = ConvertByteValueToInt(buffer, 5, 1);
            int b = ConvertByteValueToInt(buffer, 6, 1);

            // White color defaults to invisible.
            if (r == 255 && g == 255 && b == 255)
            {
                this.invisibleBrush = true;
                this.filledPolygon = false;
            }

            // A visible brush turns filling on; an invisible one leaves filledPolygon as it was,
            // unless the white branch above already cleared it.
            if (!this.invisibleBrush)
            {
                this.filledPolygon = true;
            }

            // The stored brush keeps the fill state computed here for later SelectObject records.
            GraphicObject graphicObject = new GraphicObject();
            graphicObject.TypeOfObject = ObjectType.Brush;
            graphicObject.FilledPolygon = filledPolygon;
            this.AddGraphicObjectToList(graphicObject);
        }

        /// <summary>
        /// Palettes are not used, but the placeholder keeps later object indices in line with the
        /// file's numbering.
        /// </summary>
        private void ReadCreatePalette()
        {
            GraphicObject grphObj = new GraphicObject();
            grphObj.TypeOfObject = ObjectType.Palette;
            this.AddGraphicObjectToList(grphObj);
        }

        /// <summary>
        /// Shared by both pattern-brush records; the entry carries no fill setting.
        /// </summary>
        private void ReadCreatePatternBrush()
        {
            GraphicObject grphObj = new GraphicObject();
            grphObj.TypeOfObject = ObjectType.Brush;
            this.AddGraphicObjectToList(grphObj);
        }

        /// <summary>
        /// Shared by both region-creation records, for index alignment only.
        /// </summary>
        private void ReadCreateRegion()
        {
            GraphicObject grphObj = new GraphicObject();
            grphObj.TypeOfObject = ObjectType.Region;
            this.AddGraphicObjectToList(grphObj);
        }

        /// <summary>
        /// Builds an unrotated elliptical arc from a centre, axis lengths and a start and end
        /// angle, using the current pen.
        /// </summary>
        private IxtadorEllipticalArc SetEllipticalArc(IxtadorPoint centerPoint, float minor, float major, float startAngle, float endAngle)
        {
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
            ellipse.CenterPoint.X = centerPoint.X;
            ellipse.CenterPoint.Y = centerPoint.Y;
            ellipse.AxisAngle = 0f;
            ellipse.MajorLength = major;
            ellipse.RatioMinorMajor = minor / major;
            ellipse.StartAngle = startAngle;
            // The sweep is end − start, so callers pass angles in increasing order to get a
            // positive sweep.
            ellipse.SweepAngle = endAngle - startAngle;

            ellipse.Color = this.penColor;
            ellipse.Thickness = this.penWidth;
            if (this.invisiblePen)
            {
                ellipse.ShapeFlag = IxtadorShapeFlags.None | IxtadorShapeFlags.None;
            }

            return ellipse;
        }

        /// <summary>
        /// Returns where the string begins in an ExtTextOut record: 18 when the clipped bit is set,
        /// so the 8-byte clip rectangle is skipped, otherwise 10.
        /// </summary>
        private static int SetTextReadingPosition(int fwOpts)
        {
            int stringStartPosition;
            if ((fwOpts & (int)ExtTextOutOptions.EtoClipped) == (int)ExtTextOutOptions.EtoClipped)
            {
                stringStartPosition = 18;
            }
            else
            {
                stringStartPosition = 10;
            }

            return stringStartPosition;
        }

        /// <summary>
        /// Maps an angle in radians through atan(tan(angle) × minor / major) and shifts the result
        /// by π or 2π according to the input's quadrant.
        /// </summary>
        private static float GetEllipticArcAngle(float angle, float ratioMinorMajor)
        {
            // The ratio is inverted, so dividing by it multiplies the tangent by minor / major.
            ratioMinorMajor = 1 / ratioMinorMajor;
            if (angle >= 0 && angle <= 0.5f * Pi)
            {
                // First quadrant needs no shift. For example, angle π/4 with ratio 0.5 gives
                // atan(1 × 0.5) ≈ 0.4636.
                return (float)Math.Atan(Math.Tan(angle) / ratioMinorMajor);
            }
            else if (angle > 0.5f * Pi && angle <= Math.PI)
            {
                // For angles in (π/2, π], atan falls in (−π/2, 0] and π is added; for 3π/4 with
                // ratio 0.5 this gives −0.4636 + π ≈ 2.678.
                return (float)(Pi + Math.Atan(Math.Tan(angle) / ratioMinorMajor));
            }
            else if ((angle > Pi && angle <= 1.5f * Pi) || (angle > -1 * Pi && angle <= -1 * Pi / 2))
            {
                return (float)(Math.Atan(Math.Tan(angle) / ratioMinorMajor) + Pi);
            }
            else
            {
                return (float)((Math.Atan(Math.Tan(angle) / ratioMinorMajor) + 2 * Pi));
            }
        }

        /// <summary>
        /// Builds per-character settings for a text shape and returns RTF for them. When the font
        /// is not installed it returns an empty string and queues the shape for font substitution.
        /// </summary>
        private string ProcessText(byte[] buffer, int sizeOfTextString, int startOfBuff, IxtadorText shapeText)
        {
            string rtfString = string.Empty;
            bool availableFontExist = false;
            List<CharacterSetting> settingList = new List<CharacterSetting>();

            // Create Characters Settings.
            for (int i = 0; i < sizeOfTextString && startOfBuff + i < buffer.Length; i++)
            {
                // Each byte becomes one character, so text is read as single-byte characters; the
                // loop stops at the count or at the end of the buffer.
                CharacterSetting characterSetting = new CharacterSetting();
                characterSetting.Character = (char)buffer[startOfBuff + i];
                characterSetting.FontFaceName = this.createFontIndirect.FontFaceName.Trim();
                characterSetting.TextHeight = (float)this.createFontIndirect.Height;
                characterSetting.FontStyle = this.createFontIndirect.TextFontStyle;
                characterSetting.CharacterRotation = 0.0f;
                characterSetting.HorizontalCharGap = this.interCharacterGap;
                settingList.Add(characterSetting);
            }

            // Font existence is checked once per face name. After that, a name in unavailableFonts
            // skips the check and leaves availableFontExist false, so the text is deferred again.
            if (availableFonts.Contains(this.createFontIndirect.FontFaceName) == false)
            {
                if (!unavailableFonts.Contains(createFontIndirect.FontFaceName))
                {
                    if (FileConversionUtil.IsFontExist(this.createFontIndirect.FontFaceName))
                    {
                        availableFontExist = true;
                        availableFonts.Add(this.createFontIndirect.FontFaceName);
                    }
                    else
                    {
                        unavailableFonts.Add(this.createFontIndirect.FontFaceName);
                    }
                }
            }
            else
            {
                availableFontExist = true;
            }

            // Deferred texts keep their settings so the substitution processor can build their
            // text later with a replacement font.
            if (availableFontExist == false)
            {
                UnprocessedText unprocessedText = new UnprocessedText(shapeText, settingList);
                this.unprocessTextList.Add(unprocessedText);
            }
            else
            {
                RtfGenerator rtfGenerator = new RtfGenerator();
                rtfString = rtfGenerator.GenerateRtf(settingList);
            }

            return rtfString;
        }

        /// <summary>
        /// Puts a new object in the lowest freed slot if any, otherwise appends it. The file format
        /// also fills the lowest free index first, which keeps indices in line.
        /// </summary>
        private void AddGraphicObjectToList(GraphicObject graphicObject)
        {
            if (this.indexPool.Count > 0)
            {
                // A freed index inside the table overwrites the deleted entry; an index equal to
                // the table length makes Insert append.
                if (this.indexPool[0] < this.objectTable.Count)
                {
                    this.objectTable[this.indexPool[0]] = graphicObject;
                }
                else
                {
                    this.objectTable.Insert(this.indexPool[0], graphicObject);
                }
                this.indexPool.RemoveAt(0);
            }
            else
            {
                this.objectTable.Add(graphicObject);
            }
        }

        /// <summary>
        /// Recomputes the y orientation, the scales and the offsets from the extents, origins and
        /// mapping mode; it is called after every extent change.
        /// </summary>
        private void SetUnitConversionFactors()
        {
            // A negative y extent flips the axis to bottom-to-top; positive extents leave the
            // current orientation as it was.
            if (this.viewportExt[1] < 0f || this.windowExt[1] < 0f)
            {
                this.YAxisOrientation = YAxisOrientation.BottomToTop;
            }

            // In isotropic and anisotropic modes scale = |viewport| / |window| / 96; for example,
            // viewport 800 over window 400 gives 2 / 96 ≈ 0.0208. An axis with a zero window
            // extent keeps its previous scale.
            if (this.MapModeOfFile == MapMode.MMAnisoTropic || this.MapModeOfFile == MapMode.MMIsoTropic)
            {
                if (this.windowExt[0] != 0f)
                {
                    this.xScale = System.Math.Abs(viewportExt[0]) / System.Math.Abs(windowExt[0]);
                    this.xScale /= 96f;
                }

                if (this.windowExt[1] != 0f)
                {
                    this.yScale = System.Math.Abs(viewportExt[1]) / System.Math.Abs(windowExt[1]);
                    this.yScale /= 96f;
                }
            }

            // Isotropic mode uses the smaller of the two scales on both axes so shapes keep their
            // proportions.
            if (this.MapModeOfFile == MapMode.MMIsoTropic)
            {
                this.xScale = Math.Min(this.yScale, this.xScale);
                this.yScale = this.xScale;
            }

            // The offsets use the scales before the small-value reset below, so a scale that is
            // reset to 1 still leaves the offset computed with the tiny scale.
            this.xMove = (-1f * this.windowOrg.X * this.xScale) + this.viewportOrg.X / 96.0f;
            this.yMove = (-1f * this.windowOrg.Y * this.yScale) + this.viewportOrg.Y / 96.0f;
            // For example, viewport 1 over window 10000 gives about 1.04e-6, whose square is under
            // 1e-8, so the scale becomes 1.
            if (this.xScale * this.xScale < 1E-08)
            {
                this.xScale = 1f;
            }

            if (this.yScale * this.yScale < 1E-08)
            {
                this.yScale = 1f;
            }
        }
    }
}
