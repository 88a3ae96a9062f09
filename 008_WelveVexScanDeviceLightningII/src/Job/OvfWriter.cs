/*
 * Builds a binary vector-font image in memory from an outline font. For each requested character
 * it asks the native text library for the glyph outline and turns the encoded move, line, arc and
 * dot steps into shape records. It also records each glyph's byte span and bounding metrics.
 * CreateFont stores the face, style and character list, then WriteFontFile writes, in order, a
 * version, a placeholder int, a header, the glyph records, the glyph count, the offset table and
 * trailing values, and finally seeks back to patch the placeholder. Every write helper goes
 * through the single BinaryWriter field, so they only work while WriteFontFile runs. Arcs are
 * merged across consecutive steps by CreateArc and written as short segments. CreateHfont and
 * GetCorrectedHfontHeight separately build and measure a GDI font handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Globalization;

using Ixtador.Framework.Native;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Algorithms;
using System.Windows.Forms;



namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// Write binary file according to OvfReader class.
    /// </summary>
    internal class OvfWriter : IDisposable
    {
        /// <summary>
        /// Created fresh in each WriteFontFile call and shared by every Write* helper; it is also
        /// what Dispose releases.
        /// </summary>
        private BinaryWriter writer = null;
        /// <summary>
        /// Written as the second header string; only the constructor assigns it, to an empty
        /// string.
        /// </summary>
        private string fontDescription;

        private string fontFaceName;
        private FontStyle fontStyle;

        /// <summary>
        /// Inclusive code range used by WriteCharacters when characterIds is empty.
        /// </summary>
        private int startingIndex;
        private int endingIndex;

        /// <summary>
        /// One entry per publishable glyph, appended by WriteCharacter in write order and emitted
        /// by WriteOffsetTable after all glyph records.
        /// </summary>
        private List<CharacterOffsetData> offsetTable;
        /// <summary>
        /// Replaced by each CreateFont call; an empty list selects the startingIndex..endingIndex
        /// fallback range.
        /// </summary>
        IList<char> characterIds = null;

        private const int GgoNative = 0x0002;
        /// <summary>
        /// Set by Dispose(bool) on both paths, so the writer is released at most once.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public OvfWriter()
        {
            fontDescription = string.Empty;
            this.offsetTable = new List<CharacterOffsetData>();
            this.characterIds = new List<char>();
            // With these defaults the fallback range covers 255 - 32 + 1 = 224 codes.
            this.startingIndex = 32;
            this.endingIndex = 255;
        }

        /// <summary>
        /// Create font stream.
        /// </summary>
        public MemoryStream CreateFont(string fontFaceName, FontStyle fontStyle, IList<char> characterIds)
        {
            // These fields must be set before WriteFontFile, because WriteHeader and
            // WriteCharacter read them while creating native text handles.
            this.characterIds = characterIds;
            this.fontFaceName = fontFaceName;
            this.fontStyle = fontStyle;
            MemoryStream outputStream = null;
            // On any exception the local reference is dropped and the exception is rethrown, so a
            // caller never gets a partly written stream back.
            try
            {
                outputStream = new MemoryStream();

                // WriteFontFile closes its BinaryWriter on the success path.
                WriteFontFile(outputStream);
            }
            catch
            {
                outputStream = null;

                throw;
            }
            return outputStream;
        }

        /// <summary>
        /// Do write operation.
        /// </summary>
        private void WriteFontFile(Stream stream)
        {
            float version = 1f;
            int noOfCharacters = 0, offsetToOffsetTable;
            // Unicode encoding means each char passed to writer.Write(char) in WriteString takes
            // two bytes.
            this.writer = new BinaryWriter(stream, System.Text.Encoding.Unicode);

            // The application culture is saved and switched to en-US for the whole write, then
            // restored at the end of the method.
            CultureInfo appCurrentCulture = Application.CurrentCulture;
            Application.CurrentCulture = new CultureInfo("en-US");

            //Write Version
            writer.Write(version);

            // Write sectorID
            writer.Write(1);
            //Write the header of ovf file
            WriteHeader();


            //Write the character of ovf file
            WriteCharacters(ref noOfCharacters);
            // The glyph count follows the glyph records instead of preceding them, because
            // unpublishable characters are only known after each one is tried.
            writer.Write(noOfCharacters);


            //Write the offset table of ovf file
            offsetToOffsetTable = (int)writer.BaseStream.Position;
            // The position captured just before this call is the absolute offset of the first
            // offset-table entry. It is written right after the table.
            WriteOffsetTable();
            writer.Write(offsetToOffsetTable);

            int sectionNumber = 1;
            // A constant section number of 1 follows the table offset.
            writer.Write(sectionNumber);
            //Write the offset to offset table
            offsetToOffsetTable = (int)writer.BaseStream.Position;
            // Byte 4 is the int written as 1 right after the 4-byte version float. It is
            // overwritten with the stream position after the trailing fields, which is the total
            // length written so far.
            writer.Seek(4, SeekOrigin.Begin);
            writer.Write(offsetToOffsetTable);
            // Closing the writer also flushes it. This must come after the seek-and-patch, or the
            // placeholder would keep its initial value.
            writer.Close();

            // Restored only when the method reaches this line.
            Application.CurrentCulture = appCurrentCulture;
        }

        private void WriteHeader()
        {
            CharacterLineGapInfo[] gapInfo;
            TextNativeMethods.FontInformation hersheyFont = new TextNativeMethods.FontInformation();
            // A throwaway one-character text handle at height 1.0 on "A" supplies the line gaps
            // and font information. It is released before anything is written.
            IntPtr textH = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.FinishText(textH);
            TextNativeMethods.SetDefaults(textH);
            TextNativeMethods.SetFontFace(textH, fontFaceName);
            TextNativeMethods.SetFontStyle(textH, (TtfFontStyle)fontStyle);
            TextNativeMethods.SetTextHeight(textH, 1.0f);
            TextNativeMethods.AppendCharacters(textH, "A");

            // Only the first entry's ascent, descent and line gap are used below.
            gapInfo = TextUtil.GetCharacterLineGaps(textH);
            TextNativeMethods.GetFontInformation(textH, fontFaceName, (int)fontStyle, ref hersheyFont);

            TextNativeMethods.ReleaseTextHandle(textH);

            // Only the file-name part of the face is stored, so a full path like a\b\font.ttf is
            // written as font.ttf.
            string systemFaceName = Path.GetFileName(fontFaceName);

            WriteString(systemFaceName);
            WriteString(fontDescription);

            // The header floats are, in order, two constants, then ascent, descent and line gap,
            // each divided by IntegerScale to turn native integers into float units.
            writer.Write(1.0f);
            writer.Write(0.7392f);
            writer.Write(gapInfo[0].Ascent / TextNativeMethods.IntegerScale);
            writer.Write(gapInfo[0].Decent / TextNativeMethods.IntegerScale);
            writer.Write(gapInfo[0].LineGap / TextNativeMethods.IntegerScale);

            float underscorePosition;
            // Faces ending in either vector-font extension get a fixed 0.5. Any other face uses
            // the native strikeout position divided by IntegerScale.
            if (fontFaceName.EndsWith(EC1000.NonLocalizingResources.OvfFileExtention, StringComparison.OrdinalIgnoreCase) ||
                    fontFaceName.EndsWith(EC1000.NonLocalizingResources.HersheyFileExtention, StringComparison.OrdinalIgnoreCase))
            {
                underscorePosition = 0.5f;
            }
            else
            {
                underscorePosition = hersheyFont.strikeoutPosition / TextNativeMethods.IntegerScale;
            }

            writer.Write(underscorePosition);
            // Six fixed float values close the header.
            writer.Write(-0.33f);
            writer.Write(-0.33f);
            writer.Write(0.62f);
            writer.Write(0.33f);
            writer.Write(0.33f);
            writer.Write(0.58f);
        }

        private void WriteCharacters(ref int noOfCharacters)
        {
            // With an explicit list, the count starts at its size and drops by one for each
            // character that WriteCharacter rejects. For example, 10 ids with 2 empty glyphs give
            // 8.
            if (characterIds.Count > 0)
            {
                noOfCharacters = characterIds.Count;
                foreach (char character in characterIds)
                {
                    if (!WriteCharacter(character))
                    {
                        // Rejected characters write no bytes and add no offset entry, so the count
                        // stays in step with offsetTable.
                        noOfCharacters--;
                    }
                }
            }
            else
            {
                // Fallback path: every code in the inclusive range is tried. The default range
                // starts at 224 and is decremented per rejection.
                int character = this.startingIndex;
                noOfCharacters = this.endingIndex - this.startingIndex + 1;

                while (character <= this.endingIndex)
                {
                    bool publishable = WriteCharacter(character++);
                    if (!publishable)
                    {
                        noOfCharacters--;
                    }
                }
            }
        }

        private bool WriteCharacter(int characterId)
        {
            int index = 0;
            int position, arcStartPosition;
            int[] pointData;
            float[] metricsOfCharacter = new float[16];
            IxtadorPoint currentCorsur = new IxtadorPoint();

            IxtadorPoint endPoint, centerPoint, lowerLetfPoint, upperRightPoint;
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorEllipticalArc arc = null;
            IxtadorDot dot = null;

            bool isConsecutiveArc = false;
            bool publishable = true;
            bool isSinglePoint = false;

            CharacterOffsetData tempOffset;

            List<OffsetInfo> tempOffsetInfoList = new List<OffsetInfo>();

            // The start offset of this glyph's records, used later for the offset entry and to
            // compute how many bytes the glyph took.
            arcStartPosition = (int)writer.BaseStream.Position;



            // A new native handle is made per character and released at the end of the method
            // whether or not the glyph was publishable.
            IntPtr textH = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.SetDefaults(textH);
            TextNativeMethods.SetFontFace(textH, fontFaceName);
            TextNativeMethods.SetFontStyle(textH, (TtfFontStyle)fontStyle);
            TextNativeMethods.SetTextHeight(textH, 1.0f);
            TextNativeMethods.AppendCharacters(textH, ((char)characterId).ToString(CultureInfo.InvariantCulture));

            CharacterLineGapInfo[] gapInfo = TextUtil.GetCharacterLineGaps(textH);
            // pointData is an int stream of opcodes, each followed by its operands.
            // metricsOfCharacter is filled by the same call, and its element 8 is used below as
            // the glyph's horizontal extent.
            pointData = TextUtil.GetTextData(textH, 0, metricsOfCharacter, TtfReturnType.OutlineOnly);

            // The running cursor starts at the ascent height. Every operand below is an offset
            // from the current cursor, not an absolute coordinate.
            currentCorsur.Y = gapInfo[0].Ascent;
            // A single-value outline counts as empty. The character is reported unpublishable and
            // nothing is written for it.
            if (pointData.Length == 1)
            {
                publishable = false;
            }
            else
            {
                while (index < pointData.Length)
                {
                    // index is advanced past the opcode here. Unknown opcodes match no case, so
                    // they are skipped one value at a time.
                    switch (pointData[index++])
                    {
                        case 40: // move

                            isConsecutiveArc = false;

                            if (arc != null)
                            {
                                WriteShapeArc(arc);
                                arc = null;
                            }
                            if (polyline.Vertices.Count > 0)
                            {
                                WriteShapePolyline(polyline);
                            }

                            // Move takes four values: opcode, dx, dy and one trailing value
                            // skipped at the extra index++ below. A pending arc and any started
                            // polyline are flushed first, so shapes never join across a move.
                            currentCorsur = new IxtadorPoint(currentCorsur.X + pointData[index++], currentCorsur.Y + pointData[index++]);

                            // A four-value stream is exactly one move record, so the glyph is a
                            // single point and gets zero bounds below.
                            if (pointData.Length == 4)// the first step must be 'Sx,Sy,-1,0', only containning one point.
                            {
                                isSinglePoint = true;
                            }

                            polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            polyline.Vertices.Add(currentCorsur.Clone());
                            // Skips the move record's fourth value.
                            index++;
                            break;
                        case 41: // line
                            isConsecutiveArc = false;
                            // After an arc the polyline is empty: the line starts at the arc's end.
                            if (polyline.Vertices.Count == 0)
                            {
                                polyline.Vertices.Add(currentCorsur.Clone());
                            }
                            // Line also takes four values (opcode, dx, dy, trailing). Each vertex
                            // is cloned because currentCorsur is then changed in place.
                            currentCorsur.X = currentCorsur.X + pointData[index++];
                            currentCorsur.Y = currentCorsur.Y + pointData[index++];

                            polyline.Vertices.Add(currentCorsur.Clone());
                            index++;
                            break;
                        case 42: // arc

                            endPoint = new IxtadorPoint();

                            // Arc takes six values: opcode, end offset, centre offset and a
                            // trailing value. Both points are relative to the cursor before the
                            // arc. A polyline with at least two vertices is written before the
                            // arc.
                            if (polyline.Vertices.Count > 1)
                            {
                                WriteShapePolyline(polyline);
                            }

                            polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                            endPoint.X = currentCorsur.X + pointData[index++];
                            endPoint.Y = currentCorsur.Y + pointData[index++];

                            centerPoint = new IxtadorPoint();
                            centerPoint.X = currentCorsur.X + pointData[index++];
                            centerPoint.Y = currentCorsur.Y + pointData[index++];

                            // If the previous step was not an arc, any arc still pending (for
                            // example, one followed by a line) is written now and is not merged.
                            if (isConsecutiveArc == false && arc != null)
                            {
                                WriteShapeArc(arc);
                            }


                            // CreateArc may return the same pending arc with its sweep extended (a
                            // merge), a new arc, or null. A different result means the pending arc
                            // is finished and must be written.
                            IxtadorEllipticalArc newArc = CreateArc(currentCorsur, endPoint, centerPoint, arc, isConsecutiveArc);
                            if (isConsecutiveArc == true && arc != null && newArc != arc)
                            {
                                WriteShapeArc(arc);
                            }
                            arc = newArc;

                            // The next step continues from the arc's end point, and
                            // isConsecutiveArc lets the next arc try a merge.
                            currentCorsur = endPoint;

                            isConsecutiveArc = true;

                            index++;
                            break;
                        // Dot takes only three values (opcode, dx, dy), with no trailing value. It
                        // is written at once, while a pending arc stays held and is written later.
                        case 466: // dot
                            isConsecutiveArc = false;
                            if (polyline.Vertices.Count > 1)
                            {
                                WriteShapePolyline(polyline);
                            }
                            polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                            currentCorsur.X = currentCorsur.X + pointData[index++];
                            currentCorsur.Y = currentCorsur.Y + pointData[index++];
                            dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                            dot.X = currentCorsur.X;
                            dot.Y = currentCorsur.Y;

                            WriteShapeDot(dot);
                            break;
                    }
                }

                // Flushes whatever is still open. A lone vertex from a final move is never
                // written.
                if (polyline.Vertices.Count > 1)
                {
                    WriteShapePolyline(polyline);
                }
                if (arc != null)
                {
                    WriteShapeArc(arc);
                }


                // Every glyph's records end with a move to (metricsOfCharacter[8], 0), divided by
                // IntegerScale.
                WriteMove(new IxtadorPoint(metricsOfCharacter[8], 0));

                float aValue;
                float bValue;
                float cValue;
                float yMin;
                float yMax;

                // Single-point glyphs get zero bounds, and only the third value carries the
                // extent.
                if (isSinglePoint)
                {
                    aValue = 0;
                    bValue = 0;
                    cValue = metricsOfCharacter[8] / TextNativeMethods.IntegerScale;
                    yMin = 0;
                    yMax = 0;
                }
                else
                {
                    // When caret data exists, pointData is made to start with a move record and
                    // that move's y offset (index 2) is reduced by the first caret's BaselineY
                    // before the bounds are measured. Only the bounds use this adjusted data, not
                    // the records already written.
                    CursorPosition[] cursorPositionData = TextUtil.GetCaretPositionData(textH, out _);

                    if (cursorPositionData.Length > 0)
                    {

                        if (pointData[0] != 40)
                        {

                            int[] tempPointData = new int[pointData.Length + 3];
                            tempPointData[0] = 40;
                            tempPointData[1] = 0;
                            tempPointData[2] = 0;
                            Array.Copy(pointData, 0, tempPointData, 3, pointData.Length);
                            pointData = tempPointData;

                        }
                        // Take font offset into consideration
                        pointData[2] -= (int)cursorPositionData[0].BaselineY;
                    }

                    lowerLetfPoint = new IxtadorPoint();
                    upperRightPoint = new IxtadorPoint();
                    LogoUtil.Boundary(pointData, lowerLetfPoint, upperRightPoint);
                    // Bounds are divided by IntegerScale. For example, a left edge of 100, a right
                    // edge of 700 and metricsOfCharacter[8] of 800 give a, b and c of 100, 600 and
                    // 100, each divided by IntegerScale.
                    aValue = (lowerLetfPoint.X) / TextNativeMethods.IntegerScale;
                    bValue = ((upperRightPoint.X - lowerLetfPoint.X) / TextNativeMethods.IntegerScale);
                    cValue = ((metricsOfCharacter[8] - upperRightPoint.X) / TextNativeMethods.IntegerScale);
                    yMin = ((lowerLetfPoint.Y) / TextNativeMethods.IntegerScale);
                    yMax = ((upperRightPoint.Y) / TextNativeMethods.IntegerScale);
                }

                // Byte length of this glyph's records, taken from the start offset to the current
                // position, closing move included.
                position = (int)(writer.BaseStream.Position - arcStartPosition);

                tempOffsetInfoList.Add(new OffsetInfo(position, arcStartPosition));

                // Each glyph gets exactly one offset entry; the 1 matches the single-item list.
                tempOffset = new CharacterOffsetData(characterId, 1, tempOffsetInfoList,
                                                                 aValue,
                                                                 bValue,
                                                                 cValue,
                                                                 yMin,
                                                                 yMax);





                // Added only for publishable glyphs, in the same order their records were written.
                offsetTable.Add(tempOffset);
            }

            TextNativeMethods.ReleaseTextHandle(textH);

            return publishable;
        }

        private void WriteShapeLine(IxtadorLine line)
        {
            IxtadorLine clonedLine = (IxtadorLine)line.Clone();
            clonedLine.Scale(1.0f / TextNativeMethods.IntegerScale);

            // Record code 1, followed by start and end coordinates as floats.
            writer.Write(1);

            writer.Write(clonedLine.StartPoint.X);
            writer.Write(clonedLine.StartPoint.Y);
            writer.Write(clonedLine.EndPoint.X);
            writer.Write(clonedLine.EndPoint.Y);
        }

        private void WriteShapePolyline(IxtadorPolyline polyline)
        {
            IxtadorPolyline polylineToWrite = (IxtadorPolyline)polyline.Clone();
            polylineToWrite.Scale(1.0f / TextNativeMethods.IntegerScale);

            // Two-vertex polylines are written as line records. The line is built from
            // already-divided vertices, so it is multiplied back by IntegerScale because
            // WriteShapeLine divides again; the net scaling is applied once.
            if (polylineToWrite.Vertices.Count == 2)
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                line.StartPoint = polylineToWrite.Vertices[0];
                line.EndPoint = polylineToWrite.Vertices[1];

                line.Scale(TextNativeMethods.IntegerScale);

                WriteShapeLine(line);
            }
            else
            {
                // Record code 2, then the vertex count, a closed flag as 0 or 1, and the X/Y float
                // pairs.
                writer.Write(2);
                writer.Write(polylineToWrite.Vertices.Count);

                int closed;
                if (polylineToWrite.Closed == true)
                {
                    closed = 1;
                }
                else
                {
                    closed = 0;
                }

                writer.Write(closed);

                if (polylineToWrite.Vertices.Count > 0)
                {
                    for (int i = 0; i < polylineToWrite.Vertices.Count; i++)
                    {
                        writer.Write(polylineToWrite.Vertices[i].X);
                        writer.Write(polylineToWrite.Vertices[i].Y);
                    }
                }
            }
        }

        private void WriteShapeArc(IxtadorEllipticalArc arc)
        {
            IxtadorEllipticalArc clonedArc = (IxtadorEllipticalArc)arc.Clone();

            // The arc stays in native integer units. The segment writers below do the division by
            // IntegerScale for each piece.
            float minLength = GenerateMinimumSegmentSize(clonedArc);

            // A zero-radius arc gives a zero minimum length and writes nothing.
            if (minLength != 0)
            {
                var arcExplosionResult = ShapeExploder.ExplodeShapes(clonedArc,
                                                                     ExplodeOption.DotsAndPolylines,
                                                                     true,
                                                                     minLength);

                foreach (IxtadorShape shape in arcExplosionResult.ResultShapes)
                {
                    // Any exploded piece that is not a line is treated as a polyline.
                    if (shape.ShapeType == IxtadorShapeType.Line)
                    {
                        WriteShapeLine((IxtadorLine)shape);
                    }
                    else
                    {
                        WriteShapePolyline((IxtadorPolyline)shape);
                    }
                }
            }
        }

        private static float GenerateMinimumSegmentSize(IxtadorShape shape)
        {
            float minLength;
            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                // For an arc of MajorLength 1000 this gives 2. Any other shape uses its
                // bounding-box diagonal divided by 100, so a 300 by 400 box gives 500 / 100 = 5.
                minLength = ((IxtadorEllipticalArc)shape).MajorLength / 500f;
            }
            else
            {
                IxtadorRectangle clippableRect = new IxtadorRectangle();
                shape.Boundary(clippableRect);
                double h2 = Math.Pow(clippableRect.UpperRightPoint.Y - clippableRect.LowerLeftPoint.Y, 2);
                double w2 = Math.Pow(clippableRect.UpperRightPoint.X - clippableRect.LowerLeftPoint.X, 2);
                minLength = (float)(Math.Sqrt(h2 + w2) / 100d);
            }
            return minLength;
        }

        private void WriteShapeDot(IxtadorDot dot)
        {
            IxtadorDot dotToWrite = (IxtadorDot)dot.Clone();
            dotToWrite.Scale(1.0f / TextNativeMethods.IntegerScale);

            // Record code 6, followed by the divided X and Y.
            writer.Write(6);
            writer.Write(dotToWrite.X);
            writer.Write(dotToWrite.Y);
        }


        private void WriteMove(IxtadorPoint movedPosition)
        {

            IxtadorPoint movePoint = movedPosition.Clone();

            movePoint.Scale(1.0f / TextNativeMethods.IntegerScale);

            // Record code 0, followed by the divided X and Y.
            writer.Write(0);

            writer.Write(movePoint.X);
            writer.Write(movePoint.Y);
        }

        private void WriteOffsetTable()
        {
            // Per glyph: code, five floats and the entry count, then for each entry six matrix
            // values, a size and an offset.
            for (int i = 0; i < offsetTable.Count; i++)
            {
                writer.Write(offsetTable[i].CharacterCode);
                writer.Write(offsetTable[i].MinimumCharacterSize);
                writer.Write(offsetTable[i].AverageCharWidth);
                writer.Write(offsetTable[i].AverageCharHeight);
                writer.Write(offsetTable[i].YMin);
                writer.Write(offsetTable[i].YMax);
                writer.Write(offsetTable[i].NumberOfOffsetEntries);

                for (int j = 0; j < offsetTable[i].OffsetInformationList.Count; j++)
                {
                    for (int k = 0; k < 6; k++)
                    {
                        writer.Write(offsetTable[i].OffsetInformationList[j].TransformationMatrix[k]);
                    }

                    writer.Write(offsetTable[i].OffsetInformationList[j].CharacterSize);
                    writer.Write(offsetTable[i].OffsetInformationList[j].Offset);
                }
            }
        }

        private void WriteString(string originalString)
        {
            // Pads with terminators so the char count, terminator included, is even, which makes
            // the byte count a multiple of 4. For example, "Ab" becomes "Ab\0\0" (8 bytes),
            // "Arial" becomes "Arial\0" (12 bytes) and an empty string becomes two nulls.
            int remainder = (originalString.Length + 1) % 2;
            originalString = originalString + "\0";

            if (remainder != 0)
            {
                for (int i = 0; i < 2 - remainder; i++)
                {
                    originalString += "\0";
                }
            }

            // Chars are written one at a time, so no length prefix is emitted.
            for (int i = 0; i < originalString.Length; i++)
            {
                writer.Write(originalString[i]);
            }
        }

        private static IxtadorEllipticalArc CreateArc(IxtadorPoint startPoint, IxtadorPoint endPoint, IxtadorPoint centerPoint, IxtadorEllipticalArc arc, bool consecutiveArc)
        {
            IxtadorEllipticalArc ixtadorArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);

            float endAngle = 0;
            float startAngle = 0;
            float sweepAngle = 0;

            double multiplier = 2 * Math.PI;

            bool modified = false;

            ixtadorArc.CenterPoint = centerPoint;
            // The radius is the distance from start to centre; the end point only affects angles
            // and direction.
            ixtadorArc.MajorLength = (float)Math.Abs(Math.Sqrt((Math.Pow(startPoint.X - centerPoint.X, 2) + (float)Math.Pow(startPoint.Y - centerPoint.Y, 2))));

            // The direction is found from the start and end vectors relative to the centre.
            LogoArcDirection tempDirection = LogoUtil.ArcDirection(startPoint.X - centerPoint.X, startPoint.Y - centerPoint.Y,
                                                                   endPoint.X - centerPoint.X, endPoint.Y - centerPoint.Y);

            // Merging requires exact float equality of centre and radius with the previous arc.
            // A null previous arc is never merged.
            if (consecutiveArc == true && arc != null)
            {
                if (arc.CenterPoint.X == ixtadorArc.CenterPoint.X &&
                    arc.CenterPoint.Y == ixtadorArc.CenterPoint.Y &&
                    arc.MajorLength == ixtadorArc.MajorLength)
                {
                    modified = true;
                }
            }

            switch (tempDirection) //>>0: counterclock, 1: clock, 2: colinear, 3: the start and end is the same point
            {
                case LogoArcDirection.Counterclockwise:
                    // startAngle is normalised into [0, 2π).
                    startAngle = (float)Math.Atan2(startPoint.Y - centerPoint.Y, startPoint.X - centerPoint.X);
                    while (startAngle < 0)
                    {
                        startAngle += (float)multiplier;
                    }

                    // This loop and the next bring endAngle into (startAngle - 2π, startAngle], so
                    // the counterclockwise sweep is zero or negative. For example, start π/2 and
                    // end 0 give 0 + 2π - 2π = 0 and a sweep of -π/2.
                    endAngle = (float)Math.Atan2(endPoint.Y - centerPoint.Y, endPoint.X - centerPoint.X);
                    while (endAngle < startAngle)
                    {
                        endAngle += (float)multiplier;
                    }
                    while (endAngle > startAngle)
                    {
                        endAngle -= (float)multiplier;
                    }

                    sweepAngle = endAngle - startAngle;
                    if (modified == true)
                    {
                        arc.SweepAngle = arc.SweepAngle + sweepAngle;
                    }


                    break;
                case LogoArcDirection.Clockwise:
                    startAngle = (float)Math.Atan2(startPoint.Y - centerPoint.Y, startPoint.X - centerPoint.X);
                    while (startAngle < 0)
                    {
                        startAngle += (float)multiplier;
                    }

                    endAngle = (float)Math.Atan2(endPoint.Y - centerPoint.Y, endPoint.X - centerPoint.X);
                    while (endAngle < 0)
                    {
                        endAngle += (float)multiplier;
                    }
                    // Here endAngle ends in [startAngle, startAngle + 2π), so the clockwise sweep
                    // is zero or positive. For example, start 0 and end π/2 give a sweep of π/2.
                    while (endAngle > startAngle)
                    {
                        endAngle -= (float)multiplier;
                    }
                    while (endAngle < startAngle)
                    {
                        endAngle += (float)multiplier;
                    }

                    sweepAngle = endAngle - startAngle;
                    if (modified == true)
                    {
                        arc.SweepAngle = arc.SweepAngle + sweepAngle;
                    }
                    break;
                case LogoArcDirection.Error:
                    // Both unusable directions return null even when a merge was detected, so the
                    // caller writes the pending arc and drops it.
                    return null;
                case LogoArcDirection.Circle:
                    return null;
            }

            // A merged arc keeps its own start angle, and only its sweep has grown.
            ixtadorArc.StartAngle = startAngle;
            ixtadorArc.SweepAngle = sweepAngle;

            // When merged, the earlier arc object is changed in place and returned, and ixtadorArc is
            // discarded.
            if (modified == true)
            {
                return arc;
            }
            else
            {
                return ixtadorArc;
            }
        }

        private IntPtr CreateHfont(int height)
        {
            LogFont logFont = new LogFont
            {
                Height = height,
                CharacterSet = (byte)FontCharSet.DEFAULT_CHARSET
            };

            // Regular, Bold, Italic and Bold+Italic set weight and italic. Any other style value
            // matches no case and leaves those fields at their initial values.
            switch ((int)fontStyle)
            {
                case (int)FontStyle.Regular:
                    logFont.Weight = FontWeight.FW_NORMAL;
                    break;
                case (int)FontStyle.Bold:
                    logFont.Weight = FontWeight.FW_BOLD;
                    break;
                case (int)FontStyle.Italic:
                    logFont.Italic = true;
                    logFont.Weight = FontWeight.FW_NORMAL;
                    break;
                case (int)FontStyle.Bold + (int)FontStyle.Italic:
                    logFont.Weight = FontWeight.FW_BOLD;
                    logFont.Italic = true;
                    break;
            }



            logFont.FaceName = fontFaceName;

            return Gdi32NativeMethods.CreateFontIndirect(ref logFont);
        }
        /// <summary>
        /// For Bug# 25461 to get correct font size
        /// </summary>
        /// <param name="fontH"></param>
        /// <returns></returns>
        private static int GetCorrectedHfontHeight(IntPtr fontH)
        {
            Mat2 mat = new Mat2();
            Fixed fixedData1 = new Fixed();
            Fixed fixedData2 = new Fixed();
            GlyphMetrics metrics;

            // A memory DC compatible with the screen gets the font selected so glyph metrics can
            // be queried. The previous font is restored and the DC deleted before returning.
            IntPtr dIc = Gdi32NativeMethods.CreateCompatibleDC(IntPtr.Zero);
            IntPtr oldFontH = Gdi32NativeMethods.SelectObject(dIc, fontH);

            fixedData1.Fract = 1;
            fixedData1.FixedValue = 1;//1.0

            fixedData2.Fract = 1;
            fixedData2.FixedValue = 0;
            // fixedData1 goes on the matrix diagonal and fixedData2 off it.
            mat.SetEM11(fixedData1);
            mat.SetEM22(fixedData1);
            mat.SetEM12(fixedData2);
            mat.SetEM21(fixedData2);

            // Queries glyph 65 ('A') with a zero-size buffer and a null pointer, so only the
            // metrics are filled in.
            Gdi32NativeMethods.GetGlyphOutline(
                            dIc,
                            65u,
                            GlyphOutlineFormat.GGO_NATIVE,
                            out metrics,
                            0,
                            IntPtr.Zero,
                            ref mat);
            Gdi32NativeMethods.SelectObject(dIc, oldFontH);
            Gdi32NativeMethods.DeleteDC(dIc);
            // Returns IntegerScale squared divided by the fractional part of the glyph origin's Y.
            return (int)((TextNativeMethods.IntegerScale * TextNativeMethods.IntegerScale) / (metrics.GMGlyphOriginPoint.Y.Fract));  //1/y
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            // The finalizer is suppressed because the writer has already been released here.
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The managed writer is only touched on the disposing path; from the finalizer it is left
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    this.writer?.Dispose();
                }
            }

            // Set on both paths, so a later Dispose call does nothing.
            this.isDisposed = true;
        }

        // Override finalizer
        ~OvfWriter()
        {
            // Passes false so the finalizer never touches the managed writer.
            this.Dispose(disposing: false);
        }

        #endregion
    }
}
