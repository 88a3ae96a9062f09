/*
 * Builds glyph outlines from a TrueType font's glyph data. The constructor collects each glyph's
 * id, data offset and read limit from GlyphLocations and loads horizontal metrics through
 * HmtxTable. Lookups turn a character or code into a glyph id through a freshly parsed CmapTable,
 * find the glyph's entry and hand its offset to ReadGlyph. ReadGlyph reads the glyph header and
 * branches to simple-contour parsing or to composite parsing, and composite parsing calls
 * ReadGlyph again for each component. All of this shares one reader and one set of working fields,
 * so each step seeks to an absolute position before reading.
 */
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;
using System;
using System.Collections.Generic;

namespace App.Fonts
{
    /// <summary>
    /// Glyph table of a TrueType font
    /// </summary>
    sealed class GlyphTable
    {
        #region Variables and properties ==============================================

        private BinaryFontReader fontFile2Reader;
        /// <summary>
        /// Each entry is used as follows: FirstValue is the glyph id, SecondValue the byte offset
        /// of its glyph data and ThirdValue the position a simple glyph's data must not pass.
        /// </summary>
        private IList<GlyphMetrics2> glyphs;
        /// <summary>
        /// Set by composite component records. Each simple contour read afterwards is given the
        /// transform as it stands at that moment.
        /// </summary>
        private TransformationMatrix transformationMatrix;

        /// <summary>
        /// These working arrays and the flags list are replaced for every simple glyph read, so
        /// they describe only the most recent one.
        /// </summary>
        private int[] contourEndIndex;
        private int[] xCoordinates;
        private int[] yCoordinates;

        private List<int> flags;

        private int instructionsLength;
        private int[] instructions;

        private HmtxTable tableHmtx;

        /// <summary>
        /// Offsets of the composite glyphs currently being expanded
        /// </summary>
        private readonly HashSet<int> compositeChain = new HashSet<int>();

        /// <summary>
        /// Index format
        /// </summary>
        private int indexFormat = 1;

        #endregion

        #region Constructors ==========================================================

        /// <summary>
        /// Constructor.
        /// </summary>
        public GlyphTable(BinaryFontReader fontFile)
        {
            glyphs = new List<GlyphMetrics2>();
            transformationMatrix = new TransformationMatrix();

            GlyphLocations glyphLocations = new GlyphLocations(fontFile);
            glyphs = glyphLocations.GetLocations();
            // Whatever GlyphLocations.GetUnitsPerEm returns is what GetIndexFormat later reports.
            this.indexFormat = glyphLocations.GetUnitsPerEm();

            fontFile2Reader = fontFile;

            // HmtxTable moves the shared reader, which is why ReadGlyph sets the position
            // explicitly before reading.
            tableHmtx = new HmtxTable(fontFile);
        }

        #endregion

        #region Public methods ========================================================

        /// <summary>
        /// Get IDs of the glyphs.
        /// </summary>
        /// <returns></returns>
        public IList<int> GetGlyphIds()
        {
            IList<int> buffer = new List<int>();
            foreach (var itemGlyph in glyphs)
            {
                // Ids come back in the order GlyphLocations produced the entries.
                buffer.Add(itemGlyph.FirstValue);
            }
            return buffer;
        }

        /// <summary>
        /// Get glyph by its index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GlyphOutline GetGlyphByIndex(int index)
        {
            // The space is stored only as PlotChar; the glyph is chosen by index alone.
            GlyphOutline outline = GetNewGlyph(index, ' ');
            return outline;
        }

        /// <summary>
        /// Get glyph by a one byte character code.
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        public GlyphOutline GetGlyphByCode(int charCode)
        {
            // A new CmapTable is parsed on every call and moves the shared reader; ReadGlyph
            // repositions it before reading.
            CmapTable tableCmap = new CmapTable(fontFile2Reader);
            // Codes above 255 are looked up as code 0 by GetGlyphIndexByte.
            int glyphId = tableCmap.GetGlyphIndexByte(charCode);
            GlyphOutline outline = GetNewGlyph(glyphId, ' ');
            return outline;
        }

        /// <summary>
        /// Get glyph by character.
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        public GlyphOutline GetGlyphByChar(char character)
        {
            CmapTable tableCmap = new CmapTable(fontFile2Reader);
            int glyphId = tableCmap.GetGlyphIndex(character);
            GlyphOutline outline = GetNewGlyph(glyphId, character);
            return outline;
        }

        /// <summary>
        /// Read all glyphs and build their shapes.
        /// </summary>
        public void RenderAllGlyphs()
        {
            Ixtador.Framework.Shapes.IxtadorPoint startPoint = null;
            GlyphCollection glyphCollection = new GlyphCollection();
            for (int i = 0; i < glyphs.Count; i++)
            {
                // Each glyph is read by stored offset and limit with no starting point and no
                // metrics lookup, so these outlines have no advance width set.
                GlyphOutline outline = ReadGlyph(glyphs[i].SecondValue, glyphs[i].ThirdValue, startPoint);
                glyphCollection.AddGlyph(outline);
            }
            GlyphShapeBuilder shapeBuilder = new GlyphShapeBuilder();
            shapeBuilder.PenOffset = 1500d;
            shapeBuilder.AddGlyphs(glyphCollection);
        }

        /// <summary>
        /// Get index format.
        /// </summary>
        /// <returns></returns>
        public int GetIndexFormat()
        {
            return indexFormat;
        }

        private GlyphMetrics2 FindGlyphMetrics(int glyphId)
        {
            // Linear scan that returns the first entry with a matching id, or null when there is
            // none.
            foreach (var itemGlyph in glyphs)
            {
                if (itemGlyph.FirstValue == glyphId)
                {
                    return itemGlyph;
                }
            }
            return null;
        }

        private GlyphOutline ReadGlyph(int offset, int limit, Ixtador.Framework.Shapes.IxtadorPoint startPoint)
        {
            GlyphOutline glyph = new GlyphOutline();
            flags = new List<int>();

            // Offset 0 gives an empty outline without moving the reader.
            if (offset != 0)
            {
                this.fontFile2Reader.SetPosition(offset);
                // The glyph header is a signed contour count followed by four signed bounds.
                int numberOfContours = this.fontFile2Reader.ReadInt16();

                glyph.BoundsLeft = this.fontFile2Reader.ReadTableShort();
                glyph.BoundsRight = this.fontFile2Reader.ReadTableShort();
                glyph.BoundsBottom = this.fontFile2Reader.ReadTableShort();
                glyph.BoundsTop = this.fontFile2Reader.ReadTableShort();

                // A positive count marks a simple glyph and -1 a composite; a count of zero or any
                // other negative value leaves an outline with bounds only.
                if (numberOfContours > 0) //Simple
                {
                    int[] boundaries = GetCoordinateBoundaries(glyph.BoundsLeft, glyph.BoundsRight, glyph.BoundsBottom, glyph.BoundsTop);
                    glyph.AddContour(this.GetSimpleGlyph(numberOfContours, limit, boundaries, startPoint));
                }
                else if (numberOfContours == -1) //Composite
                {
                    // compositeChain holds the offsets of composites still being expanded further
                    // up the recursion. Meeting one of them again would recurse without end, so it
                    // throws instead.
                    if (!compositeChain.Add(offset))
                    {
                        throw new FileReadingException(MessageStrings.TableGlyphFlop);
                    }
                    try
                    {
                        glyph.AppendOutline(this.GetCompositeGlyph());
                    }
                    finally
                    {
                        // Removing the offset in finally lets the same component appear again in a
                        // sibling branch, and leaves the set empty after an exception.
                        compositeChain.Remove(offset);
                    }
                }
            }
            return glyph;
        }

        private GlyphContour GetSimpleGlyph(int numberOfContours, int limit, int[] boundaries, Ixtador.Framework.Shapes.IxtadorPoint startPoint)
        {
            contourEndIndex = new int[numberOfContours];
            int pointCount = 0;
            for (int i = 0; i < numberOfContours; i++)
            {
                //EndPtsOfContours
                int EndPtsOfCont = this.fontFile2Reader.ReadUInt16();
                this.contourEndIndex[i] = EndPtsOfCont;
                if (EndPtsOfCont > pointCount)
                {
                    pointCount = EndPtsOfCont;
                }
            }
            instructionsLength = this.fontFile2Reader.ReadUInt16();
            instructions = new int[instructionsLength];
            for (int i = 0; i < instructionsLength; i++)
            {
                instructions[i] = this.fontFile2Reader.ReadByte();
            }
            int i3 = this.fontFile2Reader.GetPosition();

            this.flags = new List<int>();

            // The last contour's end index plus one is the point count. For example, end indices 3
            // and 9 give 10 points.
            int point = contourEndIndex[((contourEndIndex.Length - 1))] + 1;
            for (int i = 0; i < point; i++)
            {
                int flag = this.fontFile2Reader.ReadByte();
                flags.Add(flag);
                // Bit 3 means the next byte repeats this flag. For example, flag 0x09 followed by
                // 3 adds four entries and moves i on by 3, and the loop's own increment covers the
                // first entry.
                if ((flag & 8) == 8)
                {
                    int repeatCount = this.fontFile2Reader.ReadByte();
                    for (int ii = 0; ii < repeatCount; ii++)
                    {
                        flags.Add(flag);
                    }
                    i += repeatCount;
                }
            }
            List<bool> onCurveFlags = new List<bool>();
            int w = 0;
            while (w < flags.Count)
            {
                int flag = this.flags[w];
                // Bit 0 marks a point that lies on the curve rather than a control point.
                bool onCurve = (flag & 1) == 1;
                onCurveFlags.Add(onCurve);
                w++;
            }
            // A component offset point gets one extra slot at the end of both arrays, after all
            // the glyph's own points.
            if (startPoint == null)
            {
                this.xCoordinates = new int[flags.Count];
                this.yCoordinates = new int[flags.Count];
            }
            else
            {
                this.xCoordinates = new int[flags.Count + 1];
                this.yCoordinates = new int[flags.Count + 1];
            }
            // X values precede Y values in the file, so these two calls must run in this order.
            ReadCoordinates(xCoordinates);
            ReadYCoordinates(yCoordinates);

            if (startPoint != null)
            {
                this.xCoordinates[this.xCoordinates.Length - 1] = (int)startPoint.X;
                this.yCoordinates[this.yCoordinates.Length - 1] = (int)startPoint.Y;
            }

            i3 = fontFile2Reader.GetPosition();
            // Running past the glyph's limit throws. Stopping short only prints a message, since
            // the remaining bytes are never read.
            if (i3 > limit)
            {
                throw new FileReadingException(MessageStrings.TableGlyphFlop);
            }
            else if (i3 != limit)
            {
                Console.WriteLine(MessageStrings.TableGlyphJump);
            }
            // Clone is applied to transformationMatrix so that component records read later in the
            // same composite are kept out of this contour.
            return new GlyphContour(boundaries, this.xCoordinates, this.yCoordinates, onCurveFlags, contourEndIndex, transformationMatrix.Clone());
        }

        private static int[] GetCoordinateBoundaries(int xMin, int yMin, int xMax, int yMax)
        {
            int[] retVal = new int[4];
            // Each pair is ordered so the first value is not greater than the second. For example,
            // (10, 5, 3, 8) becomes [3, 5, 10, 8].
            SwapIfGreater(ref xMin, ref xMax);
            SwapIfGreater(ref yMin, ref yMax);
            retVal[0] = xMin;
            retVal[1] = yMin;
            retVal[2] = xMax;
            retVal[3] = yMax;
            return retVal;
        }

        private static void SwapIfGreater(ref int first, ref int second)
        {
            if (first > second)
            {
                int temp = first;
                first = second;
                second = temp;
            }
        }

        private void ReadCoordinates(int[] array)
        {
            int prevX = 0;
            for (int i = 0; i < flags.Count; i++)
            {
                int flag = flags[i];
                // Bit 1 selects a one-byte value, with bit 4 making it positive. Without bit 1,
                // bit 4 stores 0 and otherwise a signed 16-bit value is read.
                bool isBitOneSet = ((flag & 2)) != 0;
                bool isBitFourSet = ((flag & 16)) != 0;
                if (isBitOneSet)
                {
                    if (isBitFourSet)
                        array[i] = (this.fontFile2Reader.ReadByte());
                    else
                        array[i] = -(this.fontFile2Reader.ReadByte());
                }
                else
                {
                    if (isBitFourSet)
                        array[i] = 0;
                    else
                        array[i] = prevX + (this.fontFile2Reader.ReadInt16());
                }
                // prevX is reset after every point, so each entry holds the value read for that
                // point, which in this encoding is an offset from the previous point.
                prevX = 0;
            }
        }

        private void ReadYCoordinates(int[] array)
        {
            int prevY = 0;
            int i = 0;
            while (i < flags.Count)
            {
                int flag = flags[i];
                // Y uses the same scheme on bits 2 and 5; prevY is reset in the same way, so
                // entries hold the values as read.
                bool isBitTwoSet = ((flag & 4)) != 0;
                bool isBitFiveSet = ((flag & 32)) != 0;
                int byte1y = 0;
                if (isBitTwoSet)
                {
                    if (isBitFiveSet)
                        byte1y = fontFile2Reader.ReadByte();
                    else
                        byte1y = -(this.fontFile2Reader.ReadByte());
                }
                else
                {
                    if (isBitFiveSet)
                        byte1y = 0;
                    else
                        byte1y = prevY + (this.fontFile2Reader.ReadInt16());
                }
                array[i] = byte1y;
                prevY = 0;
                i++;
            }
        }

        private GlyphOutline GetCompositeGlyph()
        {
            GlyphOutline compositeGlyph = new GlyphOutline();
            bool moreComponents = false;
            Ixtador.Framework.Shapes.IxtadorPoint point = null;
            // Each pass reads one component record and then reads that component's glyph. Bit 5 of
            // the record's flags decides whether another record follows.
            do
            {
                point = null;

                int flags = fontFile2Reader.ReadUInt16();
                int glyphIndexRead = this.fontFile2Reader.ReadUInt16();

                // Bit 0 makes the two arguments signed words instead of signed bytes. Bits 3, 6
                // and 7 select a uniform scale, separate x and y scales, or a full 2x2 matrix.
                bool areTwoWordsIn = (flags & 1) == 1;
                bool isScalingValues = (flags & 2) == 2;
                bool hasScales = (flags & 8) == 8;
                moreComponents = (flags & 32) == 32;
                bool hasXandYScale = (flags & 64) == 64;
                bool hasTwoByTwo = (flags & 128) == 128;
                int boundaryX = 0;
                int boundaryY = 0;
                // With bit 1 set, the two arguments become the matrix translation E and F. When
                // bit 1 is clear, E and F keep their earlier values.
                if (areTwoWordsIn && isScalingValues != false)
                {
                    this.transformationMatrix.E = this.fontFile2Reader.ReadInt16();
                    this.transformationMatrix.F = this.fontFile2Reader.ReadInt16();
                }
                else if (!areTwoWordsIn && isScalingValues != false)
                {
                    this.transformationMatrix.E = this.fontFile2Reader.ReadSignedByte();
                    this.transformationMatrix.F = this.fontFile2Reader.ReadSignedByte();
                }
                else if (areTwoWordsIn && !isScalingValues)
                {
                    boundaryX = this.fontFile2Reader.ReadInt16();
                    boundaryY = this.fontFile2Reader.ReadInt16();
                    // With bit 1 clear, the arguments become a point that ReadGlyph appends after
                    // the component's own coordinates.
                    point = new Ixtador.Framework.Shapes.IxtadorPoint(boundaryX, boundaryY);
                }
                else if (!areTwoWordsIn && !isScalingValues)
                {
                    boundaryX = this.fontFile2Reader.ReadSignedByte();
                    boundaryY = this.fontFile2Reader.ReadSignedByte();
                    point = new Ixtador.Framework.Shapes.IxtadorPoint(boundaryX, boundaryY);
                }

                // The linear part is reset to identity for every component, so a scale from one
                // record never carries over to the next.
                this.transformationMatrix.A = 1;
                this.transformationMatrix.B = 0;
                this.transformationMatrix.C = 0;
                this.transformationMatrix.D = 1;
                if (!hasScales && !hasXandYScale && !hasTwoByTwo)
                {
                    this.transformationMatrix.A = 1;
                    this.transformationMatrix.B = 0;
                    this.transformationMatrix.C = 0;
                    this.transformationMatrix.D = 1;
                }
                else if (hasScales && !hasXandYScale && !hasTwoByTwo)
                {
                    // A uniform scale is one 2.14 fixed-point value used for both axes.
                    this.transformationMatrix.A = this.fontFile2Reader.ReadF2Dot14();
                    this.transformationMatrix.B = 0;
                    this.transformationMatrix.C = 0;
                    this.transformationMatrix.D = this.transformationMatrix.A;
                }
                else if (!hasScales && hasXandYScale != false && !hasTwoByTwo)
                {
                    this.transformationMatrix.A = this.fontFile2Reader.ReadF2Dot14();
                    this.transformationMatrix.B = 0;
                    this.transformationMatrix.C = 0;
                    this.transformationMatrix.D = this.fontFile2Reader.ReadF2Dot14();
                }
                else if (!hasScales && !hasXandYScale)
                {
                    // Any flag combination not matched above keeps the identity set before.
                    if (hasTwoByTwo)
                    {
                        this.transformationMatrix.A = this.fontFile2Reader.ReadF2Dot14();
                        this.transformationMatrix.B = this.fontFile2Reader.ReadF2Dot14();
                        this.transformationMatrix.C = this.fontFile2Reader.ReadF2Dot14();
                        this.transformationMatrix.D = this.fontFile2Reader.ReadF2Dot14();
                    }
                }
                // The component is read recursively from elsewhere in the file, so the position of
                // the next record is saved here and restored afterwards.
                int position = this.fontFile2Reader.GetPosition();
                GlyphMetrics2 componentMetrics = FindGlyphMetrics(glyphIndexRead);
                if (componentMetrics == null)
                {
                    throw new FileReadingException(MessageStrings.TableGlyphFlop);
                }
                int componentOffset = componentMetrics.SecondValue;
                // Components are read with a limit of 200000, so their own limit check rarely
                // applies.
                compositeGlyph.AppendOutline(ReadGlyph(componentOffset, 200000, point));
                fontFile2Reader.SetPosition(position);
            } while (moreComponents);

            return compositeGlyph;
        }

        /// <summary>
        /// Get new glyph outline with its metrics.
        /// </summary>
        /// <param name="glyphIndex"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        private GlyphOutline GetNewGlyph(int glyphIndex, char character)
        {
            GlyphOutline newGlyph = new GlyphOutline();
            // An id of -1 is read as glyph 0.
            if (glyphIndex == -1)
            {
                glyphIndex = 0;
            }
            GlyphMetrics2 metrics = FindGlyphMetrics(glyphIndex);
            // An id with no entry still gets its metrics and character, but with an empty outline.
            if (metrics != null)
            {
                newGlyph = ReadGlyph(metrics.SecondValue, 200000, null);
            }
            newGlyph.AdvanceWidth = tableHmtx.GetAdvanceWidth(glyphIndex);
            newGlyph.LineWidth = tableHmtx.GetAdvanceMinusBearing(glyphIndex);
            newGlyph.LineWidth = tableHmtx.GetLeftSideBearing(glyphIndex);
            newGlyph.PlotChar = character;
            return newGlyph;
        }
        #endregion
    }
}
