/*
 * Turns a font's glyph outlines into one binary byte image. The image holds a header, then a run
 * of stroke records for each character, then a character table giving each character's bearings
 * and bounds and where its records sit. Build stores the arguments, points a shared BinaryWriter
 * at a MemoryStream and calls WriteHeader, WriteCharacters and WriteCharacterTable in that order,
 * because the table describes records that must already be written. WriteCharacter asks
 * DeviceContext for relative outline commands and turns them into polyline, line, arc and dot
 * records, and characterData collects one entry per written character. The header's em square
 * comes from GDI calls on a memory device context.
 */
namespace A;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

/// <summary>
/// Builds the binary stroke-font image in memory. Each instance keeps the character table it
/// builds, so one call to Build per instance gives a table that matches its own character records.
/// </summary>
internal class StrokeFontImageBuilder : IDisposable {
    /// <summary>
    /// Created anew by each Build and shared by every Write helper, so all records land in one
    /// stream in call order.
    /// </summary>
    private BinaryWriter writer;
    private readonly string description;
    private string       fontName;
    private FontStyle    fontStyle;
    /// <summary>
    /// With lastCharacter, bounds the inclusive code range that WriteCharacters walks when the
    /// given character list is empty.
    /// </summary>
    private readonly int     firstCharacter;
    private readonly int     lastCharacter;
    /// <summary>
    /// Gets one entry per character that produced outline commands, in write order. Characters with
    /// no outline add nothing, so the table and the written count agree.
    /// </summary>
    private readonly List<CharacterOffsetData> characterData;
    private IList<char> characters;
    private bool     disposed;

    /// <summary>
    /// The range 33 to 126 (94 codes) is used only when Build is handed an empty character list. The
    /// empty description still takes one 8-character padded block in the header.
    /// </summary>
    public StrokeFontImageBuilder() {
        this.description    = string.Empty;
        this.characterData  = new List<CharacterOffsetData>();
        this.characters     = new List<char>();
        this.firstCharacter = 33;
        this.lastCharacter  = 126;
    }

    /// <summary>
    /// Stores the arguments on the instance because the parameterless Build and its helpers read
    /// them from fields. An empty list selects the fallback range; exceptions pass to the caller
    /// unchanged.
    /// </summary>
    public byte[] Build(string fontName, FontStyle fontStyle, IList<char> characters) {
        byte[] dataBytes = null;
        this.characters = characters;
        this.fontName   = fontName;
        this.fontStyle  = fontStyle;

        try {
            dataBytes = this.Build();
        } catch {
            throw;
        }

        return dataBytes;
    }

    /// <summary>
    /// Layout: a float version, an int later patched to the total length, the header, the character
    /// records, the written count, the table, the table's start offset, and a zero int. The culture
    /// is switched to en-US while writing and set back before returning.
    /// </summary>
    private byte[] Build() {
        MemoryStream result = new MemoryStream();
        float version = 0.25f;
        int characterCount = 0;
        this.writer = new BinaryWriter(result, Encoding.Unicode);
        CultureInfo previousCulture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("EN-US");
        this.writer.Write(version);
        // Placeholder at byte offset 4, right after the 4-byte version float; it is overwritten
        // below once the final length is known.
        this.writer.Write(0);
        this.WriteHeader();
        this.WriteCharacters(ref characterCount);
        this.writer.Write(characterCount);
        // Taken after the count is written, so it is the offset of the first table entry. It is
        // written after the table so a reader can find the table from the end.
        int position = (int)this.writer.BaseStream.Position;
        this.WriteCharacterTable();
        this.writer.Write(position);
        int endMarker = 0;
        this.writer.Write(endMarker);
        position = (int)this.writer.BaseStream.Position;
        // Goes back to the placeholder and stores the full image length, which includes the
        // trailing zero marker.
        this.writer.Seek(4, SeekOrigin.Begin);
        this.writer.Write(position);
        // Rewinding to 0 is what lets the Read below copy the whole stream from its start.
        this.writer.Seek(0, SeekOrigin.Begin);
        byte[] array = new byte[result.Length];
        result.Read(array, 0, (int)result.Length);
        this.writer.Dispose();
        result.Dispose();
        CultureInfo.CurrentCulture = previousCulture;
        return array;
    }

    /// <summary>
    /// Measures the font once at size 100 to get the ascent, descent and line gap, scaled down by
    /// YLB.A(). Indexes 0, 1 and 2 of the line gap array are read, so at least three entries are
    /// needed.
    /// </summary>
    private void WriteHeader() {
        OutlineTextMetric outlineMetric = default;
        float emSquare;
        nint handle = DeviceContext.Create();
        DeviceContext.Initialize(handle);
        DeviceContext.SetFontName(handle, this.fontName);
        DeviceContext.SetFontStyle(handle, this.fontStyle);
        DeviceContext.SetFontSize(handle, 100f);
        DeviceContext.SetText(handle, QI.A(10826));
        CharacterLineGapInfo[] lineGaps = DeviceContext.GetLineGapInfo(handle);
        DeviceContext.Release(handle);
        string fontLabel = this.fontName.ToAnsi();
        // Both strings are written by WritePaddedString. The empty description still takes one
        // full 8-character block.
        this.WritePaddedString(fontLabel);
        this.WritePaddedString(this.description);
        this.writer.Write(2f);
        this.writer.Write(0f);
        this.writer.Write(lineGaps[0].Ascent / YLB.A());
        this.writer.Write(lineGaps[1].Descent / YLB.A());
        this.writer.Write(lineGaps[2].LineGap / YLB.A());
        // Names beginning with IxtadorVector, matched without regard to case, skip the GDI query
        // and get an em square of 0. Every other font goes through GetOutlineTextMetric.
        if (this.fontName.StartsWith("IxtadorVector", StringComparison.OrdinalIgnoreCase)) {
            emSquare = 0.0f;
        } else {
            outlineMetric = this.GetOutlineTextMetric();
            emSquare = outlineMetric.OtmEMSquare / YLB.A();
        }
        this.writer.Write(emSquare);
        this.writer.Write(1f);
        this.writer.Write(1f);
        this.writer.Write(1f);
        this.writer.Write(97f);
        this.writer.Write(120f);
        this.writer.Write(110f);
    }

    /// <summary>
    /// Starts count at the number of candidates and subtracts one for each character that wrote
    /// nothing. In range mode, 94 candidates with two missing outlines gives 92, which matches the
    /// number of table entries.
    /// </summary>
    private void WriteCharacters(ref int count) {
        if (this.characters.Count > 0) {
            count = this.characters.Count;
            foreach (char character in this.characters) {
                if (!this.WriteCharacter(character)) {
                    count = count - 1;
                }
            }
            return;
        }
        int code = this.firstCharacter;
        count = this.lastCharacter - this.firstCharacter + 1;
        while (code <= this.lastCharacter) {
            bool written = this.WriteCharacter(code);
            code = code + 1;
            if (!written) {
                count = count - 1;
            }
        }
    }

    /// <summary>
    /// Returns false and writes nothing when the outline is empty. Otherwise it writes the stroke
    /// records, then an advance record, then adds a table entry with bounds measured from the same
    /// commands.
    /// </summary>
    private bool WriteCharacter(int code) {
        int index = 0;
        float[] advance = new float[1];
        IxtadorPoint current = new IxtadorPoint();
        IxtadorPolyline polyline = (IxtadorPolyline)IxtadorFactory.CreateShape(IxtadorShapeType.PolyLine);
        IxtadorEllipticalArc arc = null;
        bool afterArc = false;
        List<OffsetInfo> offsets = new List<OffsetInfo>();
        bool written = true;
        bool isBlank = false;
        float left, width, right, bottom, top;
        int startPosition = (int)this.writer.BaseStream.Position;
        nint handle = DeviceContext.Create();
        DeviceContext.Initialize(handle);
        DeviceContext.SetFontName(handle, this.fontName);
        DeviceContext.SetFontStyle(handle, this.fontStyle);
        DeviceContext.SetFontSize(handle, 100f);
        char character = (char)code;
        DeviceContext.SetText(handle, character.ToString(CultureInfo.InvariantCulture));
        CharacterLineGapInfo[] lineGaps = DeviceContext.GetLineGapInfo(handle);
        // Commands come back as a flat int array: a code followed by its relative operands. Code 1
        // (move) and 2 (line) take two operands, 3 (arc) takes four, and 17 (dot) takes two.
        int[] commands = DeviceContext.GetOutline(handle, 0, advance, TtfReturnType.Relative);
        // The pen starts at the ascent height, so every relative move is measured from that
        // baseline offset.
        current.Y = lineGaps[0].Ascent;
        if (commands.Length == 0) {
            written = false;
        } else {
            while (index < commands.Length) {
                int command = commands[index++];
                // The switch is on command minus 1, so cases 0, 1 and 2 handle codes 1, 2 and 3.
                // Code 17 reaches the default branch.
                switch (command - 1) {
                case 0: {
                    afterArc = false;
                    // A move ends the current figure. The pending arc and the open polyline are
                    // flushed first, so the records keep drawing order.
                    if (arc != null) {
                        this.WriteArc(arc);
                        arc = null;
                    }
                    if (polyline.Points.Count > 0) {
                        this.WritePolyline(polyline);
                    }
                    float x = current.X + commands[index++];
                    float y = current.Y + commands[index++];
                    current = new IxtadorPoint(x, y);
                    // An array of exactly three ints is a single move with no drawing. That marks
                    // the glyph as blank, for example a space, and it gets only a right bearing.
                    if (commands.Length == 3)
                        isBlank = true;
                    polyline = (IxtadorPolyline)IxtadorFactory.CreateShape(IxtadorShapeType.PolyLine);
                    polyline.Points.Add(current.Copy());
                    break;
                }
                case 1:
                    afterArc = false;
                    current.X = current.X + commands[index++];
                    current.Y = current.Y + commands[index++];
                    // Points are copied because current is changed in place by later line
                    // commands.
                    polyline.Points.Add(current.Copy());
                    break;
                case 2: {
                    IxtadorPoint arcEnd = new IxtadorPoint();
                    // The open polyline is flushed before the arc so that its records stay in
                    // front of the arc's records.
                    if (polyline.Points.Count > 0)
                        this.WritePolyline(polyline);
                    polyline = (IxtadorPolyline)IxtadorFactory.CreateShape(IxtadorShapeType.PolyLine);
                    arcEnd.X = current.X + commands[index++];
                    arcEnd.Y = current.Y + commands[index++];
                    IxtadorPoint arcCenter = new IxtadorPoint();
                    arcCenter.X = current.X + commands[index++];
                    arcCenter.Y = current.Y + commands[index++];
                    // Consecutive arc commands are handed to CreateArc for merging. A pending arc
                    // is written here unless CreateArc merged the new segment into it.
                    IxtadorEllipticalArc next = CreateArc(current, arcEnd, arcCenter, arc, afterArc);
                    if (arc != null && next != arc)
                        this.WriteArc(arc);
                    arc      = next;
                    // The arc's end point becomes the pen position, so the next relative command
                    // is measured from it.
                    current  = arcEnd;
                    afterArc = true;
                    break;
                }
                default:
                    if (command == 17) {
                        afterArc = false;
                        if (polyline.Points.Count > 0)
                            this.WritePolyline(polyline);
                        polyline = (IxtadorPolyline)IxtadorFactory.CreateShape(IxtadorShapeType.PolyLine);
                        current.X = current.X + commands[index++];
                        current.Y = current.Y + commands[index++];
                        IxtadorDot dot = (IxtadorDot)IxtadorFactory.CreateShape(IxtadorShapeType.Dot);
                        dot.X = current.X;
                        dot.Y = current.Y;
                        this.WriteDot(dot);
                    }
                    break;
                }
            }
            if (polyline.Points.Count > 0)
                this.WritePolyline(polyline);
            if (arc != null)
                this.WriteArc(arc);
            // Every written character ends with a tag-99 record holding its advance width. The
            // advance comes from the same GetOutline call.
            this.WritePoint(new IxtadorPoint(advance[0], 0.0f));
            // Blank glyphs have no ink to measure. All of their advance goes into the right
            // bearing, and the width and vertical bounds stay 0.
            if (isBlank) {
                left   = 0f;
                width  = 0f;
                right  = advance[0] / YLB.A();
                bottom = 0f;
                top    = 0f;
            } else {
                float cursorScale = 0f;
                // When the device context reports a cursor position, the bounds are measured
                // relative to that cursor, not to the pen origin.
                CursorPosition[] cursorPositions = DeviceContext.GetCursorPositions(handle, ref cursorScale);
                if (cursorPositions.Length != 0) {
                    // GetBounds is given commands that start with a move. If the first code is not
                    // 1, a move by (0,0) is put in front so that commands[1] is a move X that can
                    // be shifted.
                    if (commands[0] != 1) {
                        int[] prefixed = new int[commands.Length + 3];
                        prefixed[0] = 1;
                        prefixed[1] = 0;
                        prefixed[2] = 0;
                        Array.Copy(commands, 0, prefixed, 3, commands.Length);
                        commands = prefixed;
                    }
                    // For example, a first move of X 120 with the cursor at X 20 gives 100, so
                    // left and right are measured from the cursor.
                    commands[1] -= (int)cursorPositions[0].X;
                }
                IxtadorPoint minimum = new IxtadorPoint();
                IxtadorPoint maximum = new IxtadorPoint();
                DeviceContext.GetBounds(commands, minimum, maximum);
                left   = minimum.X / YLB.A();
                width  = (maximum.X - minimum.X) / YLB.A();
                // The right bearing is the advance beyond the ink. For example, advance 600 and
                // maximum X 550 give 50 before scaling.
                right  = (advance[0] - maximum.X) / YLB.A();
                top    = maximum.Y / YLB.A();
                bottom = minimum.Y / YLB.A();
            }
            // Size and start position let the table entry point at this character's run of
            // records. There is one offset entry per character, with flags 0.
            int size = (int)(this.writer.BaseStream.Position - startPosition);
            offsets.Add(new OffsetInfo(size, startPosition));
            CharacterOffsetData data = new CharacterOffsetData(code, 0, offsets, left, width, right, bottom, top);
            this.characterData.Add(data);
        }
        DeviceContext.Release(handle);
        return written;
    }

    /// <summary>
    /// Tag 2 record: start and end coordinates, each scaled down by YLB.A(). Scaling a clone leaves
    /// the caller's shape unchanged.
    /// </summary>
    private void WriteLine(IxtadorLine line) {
        IxtadorLine copy = (IxtadorLine)line.Clone();
        copy.Scale(1f / YLB.A());
        this.writer.Write(2);
        this.writer.Write(copy.StartPoint.X);
        this.writer.Write(copy.StartPoint.Y);
        this.writer.Write(copy.EndPoint.X);
        this.writer.Write(copy.EndPoint.Y);
    }

    private void WritePolyline(IxtadorPolyline polyline) {
        int closed;
        IxtadorPolyline copy = (IxtadorPolyline)polyline.Clone();
        copy.Scale(1f / YLB.A());
        // Two-point polylines are written as tag-2 line records. The line is scaled back up here
        // because WriteLine scales down again, so the net scale is applied once.
        if (copy.Points.Count == 2) {
            IxtadorLine line = (IxtadorLine)IxtadorFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = copy.Points[0];
            line.EndPoint   = copy.Points[1];
            line.Scale(YLB.A());
            this.WriteLine(line);
            return;
        }

        // Tag 3 record: point count, a closed flag of 1 or 0, then X,Y pairs as floats.
        this.writer.Write(3);
        this.writer.Write(copy.Points.Count);
        if (copy.IsClosed)
            closed = 1;
        else
            closed = 0;
        this.writer.Write(closed);
        if (copy.Points.Count > 0) {
            int pointIndex = 0;
            while (pointIndex < copy.Points.Count) {
                this.writer.Write(copy.Points[pointIndex].X);
                this.writer.Write(copy.Points[pointIndex].Y);
                pointIndex = pointIndex + 1;
            }
        }
    }

    /// <summary>
    /// Flattens the arc into line and polyline records, with a tolerance of one hundredth of the
    /// radius; for example, radius 250 gives 2.5. A zero-radius arc gives tolerance 0 and writes
    /// nothing. Any exploded part that is not a Line is written as a polyline.
    /// </summary>
    private void WriteArc(IxtadorEllipticalArc arc) {
        IxtadorEllipticalArc copy = (IxtadorEllipticalArc)arc.Clone();
        float tolerance = GetTolerance(copy);
        if (tolerance != 0f) {
            foreach (IxtadorShape part in copy.Explode(ExplodeOption.Polyline, false, tolerance).Shapes) {
                if (part.ShapeType == IxtadorShapeType.Line)
                    this.WriteLine((IxtadorLine)part);
                else
                    this.WritePolyline((IxtadorPolyline)part);
            }
        }
    }

    /// <summary>
    /// Arcs use radius/100. Other shapes use one hundredth of their bounding-box diagonal; for
    /// example, a 30 by 40 box gives 50/100 = 0.5.
    /// </summary>
    private static float GetTolerance(IxtadorShape shape) {
        float tolerance;
        if (shape.ShapeType == IxtadorShapeType.EllipticalArc) {
            tolerance = ((IxtadorEllipticalArc)shape).Radius / 100f;
        } else {
            IxtadorRectangle box = new IxtadorRectangle();
            shape.GetBoundingBox(box);
            double heightSquared = Math.Pow(box.RightTop.Y - box.LeftBottom.Y, 2.0);
            double widthSquared  = Math.Pow(box.RightTop.X - box.LeftBottom.X, 2.0);
            tolerance = (float)(Math.Sqrt(heightSquared + widthSquared) / 100.0);
        }
        return tolerance;
    }

    /// <summary>
    /// Tag 4 record: a single scaled point.
    /// </summary>
    private void WriteDot(IxtadorDot dot) {
        IxtadorDot copy = (IxtadorDot)dot.Clone();
        copy.Scale(1f / YLB.A());
        this.writer.Write(4);
        this.writer.Write(copy.X);
        this.writer.Write(copy.Y);
    }

    private void WritePoint(IxtadorPoint point) {
        IxtadorPoint copy = point.Copy();
        copy.Scale(1f / YLB.A());
        this.writer.Write(99);
        this.writer.Write(copy.X);
        this.writer.Write(copy.Y);
    }

    /// <summary>
    /// Entry per written character: the code as an int, left bearing, width, right bearing, bottom,
    /// top, flags, then per offset four transform elements, the record run's byte size and its
    /// start position.
    /// </summary>
    private void WriteCharacterTable() {
        int index = 0;
        while (index < this.characterData.Count) {
            CharacterOffsetData data = this.characterData[index];
            this.writer.Write(data.Ascii);
            this.writer.Write(data.LeftBearing);
            this.writer.Write(data.Width);
            this.writer.Write(data.RightBearing);
            this.writer.Write(data.Bottom);
            this.writer.Write(data.Top);
            this.writer.Write(data.Flags);
            int offsetIndex = 0;
            while (offsetIndex < data.Offsets.Count) {
                OffsetInfo offset = data.Offsets[offsetIndex];
                for (int element = 0; element < 4; element++) {
                    this.writer.Write(offset.Transform[element]);
                }
                this.writer.Write(offset.Size);
                this.writer.Write(offset.Position);
                offsetIndex = offsetIndex + 1;
            }
            index = index + 1;
        }
    }

    /// <summary>
    /// Adds a null terminator, then pads with nulls to a multiple of 8 chars. For example, "Arial"
    /// (5) becomes 6 with the terminator, then 8; a 7-char name needs only the terminator. With
    /// Encoding.Unicode, each char is two bytes.
    /// </summary>
    private void WritePaddedString(string value) {
        int remainder = (value.Length + 1) % 8;
        value = value + "\0";
        if (remainder != 0) {
            int padding = 0;
            while (padding < 8 - remainder) {
                value = value + "\0";
                padding = padding + 1;
            }
        }
        int charIndex = 0;
        while (charIndex < value.Length) {
            this.writer.Write(value[charIndex]);
            charIndex = charIndex + 1;
        }
    }

    /// <summary>
    /// Builds an arc from start to end around center. It returns null when the direction is 3 or
    /// -1, so the caller drops the segment. It merges into previous only when the last command was
    /// an arc with the exact same center and radius.
    /// </summary>
    private static IxtadorEllipticalArc CreateArc(IxtadorPoint start, IxtadorPoint end, IxtadorPoint center, IxtadorEllipticalArc previous,
        bool continuing) {
        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)IxtadorFactory.CreateShape(IxtadorShapeType.EllipticalArc);
        float startAngle = 0f;
        float endAngle   = 0f;
        float sweepAngle = 0f;
        float fullCircle = (float)(Math.PI * 2.0);
        bool merge       = false;
        arc.Center = center;
        // The radius is the start-to-center distance. The end point is used only for the angles,
        // not to check the radius.
        arc.Radius = (float)Math.Abs(Math.Sqrt(Math.Pow(start.X - center.X, 2) +
            (float)Math.Pow(start.Y - center.Y, 2)));
        int sign = CalcDirection(start.X - center.X, start.Y - center.Y,
            end.X - center.X, (double)(end.Y - center.Y));
        if (continuing && previous != null) {
            if (previous.Center.X == arc.Center.X) {
                if (previous.Center.Y == arc.Center.Y) {
                    if (previous.Radius == arc.Radius)
                        merge = true;
                }
            }
        }

        switch (sign) {
        // Direction 1 gives a sweep of zero or less. The start is brought into [0, 2π), then the
        // end is pulled to at most the start. For example, start π/2 and end 0 give a sweep of
        // -π/2. A merge here moves the previous arc's start angle.
        case 1:
            startAngle = (float)Math.Atan2(start.Y - center.Y, start.X - center.X);
            while (startAngle < 0f)
                startAngle = startAngle + fullCircle;
            if (merge)
                previous.StartAngle = startAngle;
            endAngle = (float)Math.Atan2(end.Y - center.Y, end.X - center.X);
            while (endAngle < startAngle)
                endAngle = endAngle + fullCircle;
            while (endAngle > startAngle)
                endAngle = endAngle - fullCircle;
            sweepAngle = endAngle - startAngle;
            break;
        // Direction 2 gives a sweep in [0, 2π). The end is set to at least the start and less than
        // a full turn past it. For example, start 0 and end π/2 give a sweep of π/2. A merge here
        // adds the sweep onto the previous arc.
        case 2:
            startAngle = (float)Math.Atan2(start.Y - center.Y, start.X - center.X);
            while (startAngle < 0f)
                startAngle = startAngle + fullCircle;
            endAngle = (float)Math.Atan2(end.Y - center.Y, end.X - center.X);
            while (endAngle < 0f)
                endAngle = endAngle + fullCircle;
            while (endAngle > startAngle)
                endAngle = endAngle - fullCircle;
            while (endAngle < startAngle)
                endAngle = endAngle + fullCircle;
            sweepAngle = endAngle - startAngle;
            if (merge)
                previous.SweepAngle = previous.SweepAngle + sweepAngle;
            break;
        case 3:
        case -1:
            return null;
        }

        arc.StartAngle = startAngle;
        arc.SweepAngle = sweepAngle;
        if (merge)
            return previous;
        return arc;
    }

    private static int CalcDirection(double x1, double y1, double x2, double y2) {
        return (int)GeometryHelper.GetDirection(x1, y1, x2, y2);
    }

    /// <summary>
    /// Creates a font at height YLB.A() to measure the em size, then creates a second font at that
    /// size and reads its outline metrics into unmanaged memory. If the metrics call fails, the
    /// default struct comes back, so the em square is 0.
    /// </summary>
    private OutlineTextMetric GetOutlineTextMetric() {
        OutlineTextMetric outlineTextMetric = default(OutlineTextMetric);
        TextMetric textMetric = default(TextMetric);
        nint font = this.CreateFont((int)YLB.A());
        int emSize = GetEmSize(font);
        if (font != IntPtr.Zero) {
            NativeMethods.DeleteObject(font);
        }

        font = this.CreateFont(emSize);
        nint deviceContext = NativeMethods.CreateCompatibleDC(IntPtr.Zero);
        nint previousObject = NativeMethods.SelectObject(deviceContext, font);
        NativeMethods.GetTextMetrics(deviceContext, ref textMetric);
        // The first call, with a null buffer, returns the byte size needed, which is used to
        // allocate the buffer for the second call.
        uint size = NativeMethods.GetOutlineTextMetrics(deviceContext, 0u, IntPtr.Zero);
        nint buffer = Marshal.AllocHGlobal((int)size);
        if (NativeMethods.GetOutlineTextMetrics(deviceContext, size, buffer) != 0u) {
            outlineTextMetric =
                (OutlineTextMetric)Marshal.PtrToStructure(buffer, typeof(OutlineTextMetric));
        }
        Marshal.FreeHGlobal(buffer);
        // The previous object is selected back before the font is deleted, so the font is no
        // longer selected into the DC when it is destroyed.
        NativeMethods.SelectObject(deviceContext, previousObject);
        if (font != IntPtr.Zero) {
            NativeMethods.DeleteObject(font);
        }
        NativeMethods.DeleteDC(deviceContext);
        return outlineTextMetric;
    }

    /// <summary>
    /// Only regular, bold, italic and bold-italic set Weight and Italic. Any other style
    /// combination leaves those fields at their default values.
    /// </summary>
    private nint CreateFont(int height) {
        LogFont template = default(LogFont);
        template.Height  = height;
        template.CharSet = FontCharSet.Default;
        LogFont logFont = template;
        switch (this.fontStyle) {
        case FontStyle.Regular:
            logFont.Weight = FontWeight.Normal;
            break;
        case FontStyle.Bold:
            logFont.Weight = FontWeight.Bold;
            break;
        case FontStyle.Italic:
            logFont.Italic = true;
            logFont.Weight = FontWeight.Normal;
            break;
        case FontStyle.Bold | FontStyle.Italic:
            logFont.Weight = FontWeight.Bold;
            logFont.Italic = true;
            break;
        }

        logFont.FaceName = this.fontName;
        return NativeMethods.CreateFontIndirect(ref logFont);
    }

    /// <summary>
    /// Reads glyph metrics with an identity transform: Fixed 1.0 on the diagonal and 0 elsewhere.
    /// It returns YLB.A() squared divided by the glyph origin's X as a float, truncated to int.
    /// </summary>
    private static int GetEmSize(nint font) {
        Mat2 matrix = default(Mat2);
        Fixed one   = default(Fixed);
        Fixed zero  = default(Fixed);
        GlyphMetrics glyphMetrics = default;
        nint deviceContext = NativeMethods.CreateCompatibleDC(IntPtr.Zero);
        nint previousObject = NativeMethods.SelectObject(deviceContext, font);
        one.Value     = 1;
        one.Fraction  = 0;
        zero.Value    = 0;
        zero.Fraction = 0;
        matrix.M11 = one;
        matrix.M22 = one;
        matrix.M12 = zero;
        matrix.M21 = zero;
        NativeMethods.GetGlyphOutline(deviceContext, 105u, GlyphOutlineFormat.Metrics, ref glyphMetrics, 0u,
            IntPtr.Zero, ref matrix);
        NativeMethods.SelectObject(deviceContext, previousObject);
        NativeMethods.DeleteDC(deviceContext);
        float scaleSquared = YLB.A() * YLB.A();
        PointFx origin = glyphMetrics.GlyphOrigin;
        Fixed originX = origin.X;
        return (int)(scaleSquared / originX.ToFloat());
    }

    void IDisposable.Dispose() {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the writer only when called with disposing true. The flag is set either way, so
    /// later calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
        if (!this.disposed) {
            if (disposing && this.writer != null) {
                this.writer.Dispose();
            }
        }

        this.disposed = true;
    }
}
