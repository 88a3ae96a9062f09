/*
 * Parses a plotter-language text stream into shapes placed on one new layer of DocumentOfShapes.
 * ReadFile opens a StreamReader and ReadDocument checks the document and closes the reader.
 * ReadPlotData loops over the input, skipping escape sequences and reading each two-letter command
 * with ReadCommand; each command goes to a handler that pulls its numeric parameters from the same
 * reader through ReadNumbers. The handlers share mutable state: pen position in user units, the
 * P1/P2 and scale window used by UserToPlotter, pen up/down, fill settings and a polygon buffer,
 * so the order of commands in the file changes the result. Finished shapes collect in a list and a
 * running bounding box, and move into the layer only after the loop ends.
 */
using App.Fonts;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    ///  PLT形式ファイルリーダ
    /// </summary>
    /// <remarks>
    /// PLTファイルリーダ用クラスの実装
    /// PLT = Hewlett-Packard Graphics Language (HPGL),
    /// HGL, HP-GL, VHPGL, and HPGL/2
    /// </remarks>
    [FileConversionComponent(ConversionType.Read, typeof(PltReader), "PLT")]
    public sealed class PltReader : FileReader, IDisposable
    {
        /// <summary>
        /// Parser state for one encoded-polyline command, built fresh by ReadEncodedPolyline. Only
        /// ReadEncodedControl receives it by ref and can change it; DecodeValue, IsTerminator and
        /// ReadEncodedNumber get copies and only read it.
        /// </summary>
        private struct PltParseState
        {
            /// <summary>
            /// Set by the '=' control and cleared after every decoded point, so absolute
            /// coordinates apply to exactly one following point.
            /// </summary>
            public bool IsAbsolute;
            /// <summary>
            /// Set by the '&lt;' and '9' controls; in phase 0 it lifts the pen for one point and is
            /// then cleared.
            /// </summary>
            public bool IsPenUp;
            /// <summary>
            /// Nonzero selects the 7-bit form: 5 payload bits per character and a narrower
            /// terminator range in IsTerminator and DecodeValue.
            /// </summary>
            public int CompactEncoding;
            /// <summary>
            /// Binary exponent applied by ReadEncodedNumber, which divides each decoded value by 2
            /// to this power; 0 leaves values unchanged.
            /// </summary>
            public int ScalePower;
            public int Spare;
            /// <summary>
            /// 0 for normal points; the '9' control sets 1, after which points alternate between
            /// phase 1 (pen-up move) and phase 2 (point read and discarded).
            /// </summary>
            public int EncodingPhase;
        }

        #region プライベート定数の定義
        /// <summary>
        /// Each command constant is compared with the value ReadCommand returns, which holds the
        /// first letter in the high byte and the second in the low byte, both folded to upper case.
        /// </summary>
        private const int CommandArcAbsolute = 16705;

        private const int CommandArcRelative = 16722;

        private const int CommandArcThreePointAbsolute = 16724;

        private const int CommandBezierRelative = 16978;

        private const int CommandBezierAbsolute = 16986;

        private const int CommandCircle = 17225;

        private const int CommandEdgeRectangleAbsolute = 17729;

        private const int CommandEdgePolygon = 17744;

        private const int CommandEdgeRectangleRelative = 17746;

        private const int CommandEdgeWedge = 17751;

        private const int CommandFillPolygon = 18000;

        private const int CommandFillType = 18004;

        private const int CommandInitialize = 18766;

        private const int CommandInputP1P2 = 18768;

        private const int CommandInputWindow = 18775;

        private const int CommandLineType = 19540;

        private const int CommandPlotAbsolute = 20545;

        private const int CommandPenDown = 20548;

        private const int CommandPolylineEncoded = 20549;

        private const int CommandPolygonMode = 20557;

        private const int CommandPlotRelative = 20562;

        private const int CommandPenUp = 20565;

        private const int CommandPenWidth = 20567;

        private const int CommandFillRectangleAbsolute = 21057;

        private const int CommandFillRectangleRelative = 21074;

        private const int CommandArcThreePointRelative = 21076;

        private const int CommandScale = 21315;

        private const int CommandSelectPen = 21328;

        private const int CommandFillWedge = 22343;

        private const int CommandReserved = 26214;

        private const float DefaultOriginX = 0f;

        private const float DefaultOriginY = 0f;

        /// <summary>
        /// PlottingWidth and PlottingHeight are the default P2 corner and the default scale
        /// maximum, restored by InitializeState, by InputP1P2 with no parameters and by SetScale
        /// with no parameters.
        /// </summary>
        private const float PlottingWidth = 9000f;

        private const float PlottingHeight = 12000f;

        /// <summary>
        /// Width put into every pen slot by InitializeState and into the current pen's slot when
        /// SetPenWidth has no parameters.
        /// </summary>
        private const float DefaultPenWidth = 355.6f;

        private const float TwoPi = (float)Math.PI * 2f;

        private const float HalfPi = (float)Math.PI / 2f;
        #endregion

        #region プライベートメンバ変数の定義
        /// <summary>
        /// minX, maxX, minY and maxY form a running bounding box in plotter coordinates, widened by
        /// every handler that emits geometry and reset by ResetBoundary.
        /// </summary>
        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        /// <summary>
        /// The single reader every parsing method consumes with Peek and Read, so they all advance
        /// one shared cursor; a handler that over-reads or under-reads shifts where the next
        /// command starts.
        /// </summary>
        private StreamReader reader;

        /// <summary>
        /// inputP1 and inputP2 are the plotter-unit corners of the scaling area; UserToPlotter
        /// anchors user coordinates at inputP1 and SetScale divides by the P2 minus P1 extent.
        /// </summary>
        private IxtadorPoint inputP1;

        private IxtadorPoint inputP2;

        /// <summary>
        /// defaultP1 and defaultP2 hold the corners that InputP1P2 restores when called with no
        /// parameters.
        /// </summary>
        private IxtadorPoint defaultP1;

        private IxtadorPoint defaultP2;

        /// <summary>
        /// scaleMin and scaleMax form the user-unit window set by SetScale; scaleMin maps onto
        /// inputP1 in UserToPlotter.
        /// </summary>
        private IxtadorPoint scaleMin;

        private IxtadorPoint scaleMax;

        /// <summary>
        /// Index into penWidths, set by SelectPen or by the second parameter of SetPenWidth.
        /// </summary>
        private int currentPen;

        /// <summary>
        /// Starts with nine slots; SelectPen replaces it with a larger array when a higher pen
        /// number arrives, and the new slots start at zero.
        /// </summary>
        private float[] penWidths;

        /// <summary>
        /// Decides in PlotLine and PlotEncodedLine whether a move draws a shape or only changes
        /// currentPosition, and in the arc and curve handlers which polygon-buffer list receives
        /// the shape.
        /// </summary>
        private bool isPenDown;

        /// <summary>
        /// Kept between commands so the pen-up and pen-down commands reuse the last absolute or
        /// relative mode chosen by the plot commands.
        /// </summary>
        private bool isRelative;

        /// <summary>
        /// While true, drawn shapes go into polygonBuffer instead of the output list, so they can
        /// later become hatch boundaries or outlines.
        /// </summary>
        private bool isPolygonMode;

        /// <summary>
        /// Set when a subpolygon is closed while the buffer already has shapes; the next buffered
        /// move is then dropped, or for a pen-up move turned into the new subpolygon start.
        /// </summary>
        private bool skipNextSegment;

        /// <summary>
        /// Pen state captured on entering polygon mode and restored on leaving it, since closing a
        /// subpolygon forces the pen up.
        /// </summary>
        private bool savedPenDown;

        /// <summary>
        /// FirstShapes holds pen-down shapes and SecondShapes pen-up shapes; count snapshots mark
        /// where each subpolygon ends so FillPolygon can split the lists.
        /// </summary>
        private ShapeBuffer polygonBuffer;

        /// <summary>
        /// User-coordinate start of the current subpolygon; PolygonMode draws a closing line back
        /// to it when the pen has moved away.
        /// </summary>
        private IxtadorPoint polygonStart;

        /// <summary>
        /// scaleX and scaleY are the plotter units per user unit used by UserToPlotter and its
        /// inverse; 1 means user and plotter units match.
        /// </summary>
        private float scaleX;

        private float scaleY;

        /// <summary>
        /// Set true in the constructor and not reassigned anywhere in the reader, so PlotLine
        /// gathers consecutive pen-down segments into one polyline.
        /// </summary>
        private bool mergeSegments;

        /// <summary>
        /// True while currentPolyline may still be extended by the next plot command; ReadPlotData
        /// clears it before every other command.
        /// </summary>
        private bool isPolylineOpen;

        /// <summary>
        /// Segments added to currentPolyline; FlushPolyline turns a single segment into a line and
        /// emits nothing when it is zero.
        /// </summary>
        private int polylineSegmentCount;

        private IxtadorPolyline currentPolyline;

        /// <summary>
        /// Fill type from SetFillType, cast straight from the first parameter; Auto suppresses
        /// hatch output in the fill handlers.
        /// </summary>
        private ScaleMode fillMode;

        /// <summary>
        /// hatchAngle, hatchSpacing and defaultHatchSpacing feed CreateHatchPatterns; the default
        /// spacing is one hundredth of the P1 to P2 diagonal.
        /// </summary>
        private float hatchAngle;

        private float hatchSpacing;

        private float defaultHatchSpacing;

        /// <summary>
        /// Shapes in output order; copied into the layer only at the end of ReadPlotData.
        /// </summary>
        private List<IxtadorShape> shapes;

        /// <summary>
        /// Pen position in user units, before UserToPlotter; relative parameters are added to it
        /// and it is converted on every use.
        /// </summary>
        private IxtadorPoint currentPosition;

        /// <summary>
        /// Guards Dispose so the reader is disposed at most once.
        /// </summary>
        private bool disposed;
        #endregion

        #region コンストラクタの定義
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PltReader()
        {
            // The point objects are created once here and mutated in place afterwards, so
            // InitializeState and the handlers assign coordinates instead of replacing the
            // objects.
            currentPosition = new IxtadorPoint();
            shapes = new List<IxtadorShape>();
            mergeSegments = true;
            polygonStart = new IxtadorPoint();
            // Nine slots, each set to DefaultPenWidth by InitializeState before parsing starts.
            penWidths = new float[9];
            inputP1 = new IxtadorPoint();
            inputP2 = new IxtadorPoint();
            defaultP1 = new IxtadorPoint();
            defaultP2 = new IxtadorPoint();
            scaleMin = new IxtadorPoint();
            scaleMax = new IxtadorPoint();
        }
        #endregion

        #region プライベートメソッドの定義
        /// <summary>
        /// バウンダリの初期化を行います。
        /// </summary>
        private void ResetBoundary()
        {
            // Inverted sentinels: the first point processed lowers the minimums and raises the
            // maximums. For example, a first point at (100, 50) sets minX and maxX to 100 and minY
            // and maxY to 50.
            minX = 40000.0;
            minY = 40000.0;
            maxX = -40000.0;
            maxY = -40000.0;
        }

        /// <summary>
        /// 既定のハッチ間隔を計算します。
        /// </summary>
        private void UpdateDefaultSpacing()
        {
            // One percent of the distance from P1 to P2. With the default corners (0,0) and
            // (9000,12000) the diagonal is 15000, so the default spacing is 150.
            defaultHatchSpacing = (float)(0.01 * Math.Sqrt(Math.Pow(inputP1.X - inputP2.X, 2.0) + Math.Pow(inputP1.Y - inputP2.Y, 2.0)));
        }

        /// <summary>
        /// 状態を初期化します。
        /// </summary>
        private void InitializeState()
        {
            // Runs before parsing and again for CommandInitialize. It does not touch
            // currentPosition, currentPen, isPolygonMode, fillMode or the bounding box, so those
            // carry across a reinitialize.
            inputP1.X = 0f;
            inputP1.Y = 0f;
            inputP2.X = PlottingWidth;
            inputP2.Y = PlottingHeight;
            defaultP1.X = 0f;
            defaultP1.Y = 0f;
            defaultP2.X = PlottingWidth;
            defaultP2.Y = PlottingHeight;
            scaleMin.X = 0f;
            scaleMin.Y = 0f;
            scaleMax.X = PlottingWidth;
            scaleMax.Y = PlottingHeight;
            isPenDown = false;
            isRelative = false;
            // Must follow the corner assignments so that hatchSpacing below takes the spacing of
            // the freshly reset P1 and P2.
            UpdateDefaultSpacing();
            hatchAngle = 0f;
            hatchSpacing = defaultHatchSpacing;
            // A new empty buffer drops any shapes and snapshots gathered before a reinitialize.
            polygonBuffer = new ShapeBuffer();
            for (int i = 0; i < penWidths.Length; i++)
            {
                penWidths[i] = DefaultPenWidth;
            }
            scaleX = 1f;
            scaleY = 1f;
        }

        /// <summary>
        /// 2文字のコマンドを読み取ります。
        /// 英字以外の文字は読み飛ばします。
        /// </summary>
        /// <returns>コマンド（大文字化したもの）、終端の場合は-1</returns>
        private int ReadCommand()
        {
            // Skips every character that is not an ASCII letter, returning -1 at end of stream,
            // then packs the letter and the next character into one int.
            int ch;
            int command = -1;
            try
            {
                ch = reader.Read();
                // Accepts only 65 to 90 and 97 to 122; digits, separators, semicolons and line
                // breaks left after the previous command are consumed here.
                while (ch < 65 || ch > 122 || (ch > 90 && ch < 97))
                {
                    ch = reader.Read();
                    if (ch == -1)
                    {
                        return -1;
                    }
                }
                // The first letter goes into the high byte and the second character is ORed into
                // the low byte without being checked.
                command = ch << 8;
                ch = reader.Read();
                command |= ch;
            }
            catch (Exception exception)
            {
                // Writes the message to the console and rethrows, so the failure still reaches
                // ReadPlotData and the caller.
                Console.WriteLine(StringTable.A(7283) + exception.Message);
                throw;
            }
            // The mask clears the lower-case bit in both bytes, folding case. For example, 'x'
            // (120) and 'y' (121) become 88 and 89, giving 88 * 256 + 89 = 22617.
            return (command & 57311);
        }

        /// <summary>
        /// 範囲を読み飛ばします。
        /// </summary>
        private void SkipEscapeSequence()
        {
            // Called after ESC and '.' are consumed. For the listed letters it reads up to and
            // including the next ':' or to end of stream; any other character is left unread for
            // the main loop.
            int ch = reader.Peek();
            switch (ch)
            {
                case '@':
                case 'H':
                case 'I':
                case 'M':
                case 'N':
                case 'P':
                case 'Q':
                case 'S':
                case 'T':
                    do
                    {
                        ch = reader.Read();
                        if (ch == ':')
                        {
                            break;
                        }
                    }
                    while (ch != -1);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// パターンファイルのEOPを認識します。
        /// </summary>
        /// <returns>true:PDファイル /false:それ以外</returns>
        private bool IsPatternEnd()
        {
            // Reads the following lines as tokens split on blanks, tabs and '='. All tokens except
            // the first on a line are upper-cased unless they are inside double quotes. A line
            // whose first token lacks StringTable.A(7350) ends the scan with true; otherwise later
            // tokens set EOP, and the first line end after EOP is set returns whether it is 1. End
            // of stream returns false.
            int ch, p1 = 0;
            int MAX_COMMAND = 257;
            char[] buf = new char[MAX_COMMAND];
            int end;
            int command_cnt = 0;
            int EOP = -2;
            bool isQ;
            bool isFull;
            string content = string.Empty;
            int i = 0;

            do
            {
                isFull = false;
                isQ = false;
                end = 0;
                while (true)
                {
                    ch = reader.Peek();
                    // An ESC inside the scanned text is skipped up to and including the next 'X'
                    // before token reading continues.
                    if (ch == 27)
                    {
                        // ブロックコメントの終わりまで読み飛ばす
                        while (ch != 'X' && ch != -1)
                        {
                            ch = reader.Read();
                            int af = reader.Peek();
                            ch = af;
                        }
                        ch = reader.Read();
                    }
                    // At 256 characters the token is marked full, a terminator is stored and no
                    // further character is consumed for it.
                    if ((MAX_COMMAND - 1) == end)
                    {
                        isFull = true;
                        buf[end] = '\0';
                    }

                    if (!isFull)
                    {
                        ch = reader.Read();
                    }

                    // The first token of a line and any text inside quotes keep their case; other
                    // tokens are upper-cased with the invariant culture before being compared.
                    buf[end] = (((command_cnt == 0) || isQ)
                                    ? (char)ch
                                    : (Convert.ToString((char)ch, CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture))[0]);

                    if (-1 == ch)
                    {
                        if (!isFull)
                        {
                            buf[end] = '\0';
                        }
                        break;
                    }

                    // An '=' at the start of a token becomes the one-character token "=", and ch
                    // is replaced by a blank so the whitespace loop below runs.
                    if ((0x3d == ch) && (0 == end))  // 0x3d('=')
                    {
                        buf[end] = '=';
                        buf[++end] = '\0';
                        ch = 0x20;
                        break;
                    }

                    // Blanks, tabs and '=' end a token unless inside quotes, where they stay part
                    // of the token.
                    if ((ch == ' ') || (ch == '\t') || (ch == '='))
                    {
                        if (isQ)
                        {
                            end++;
                            continue;
                        }
                        else if (isFull)
                        {
                            break;
                        }
                        else
                        {
                            buf[end] = '\0';
                            break;
                        }
                    }

                    // A line break ends the token and marks the end of the line, which resets the
                    // token counters below.
                    if ((ch == '\n') || (ch == '\r'))
                    {
                        if (!isFull)
                        {
                            buf[end] = '\0';
                        }
                        p1 = 1;
                        break;
                    }

                    // Each double quote toggles the quoted state and is kept in the token.
                    if (ch == '"')
                    {
                        isQ = !isQ;
                    }
                    end++;
                }

                // Empty tokens, from repeated separators, are not counted; command_cnt is the
                // position of this token within the line.
                if (end > 0)
                {
                    content = new string(buf, 0, end);

                    // 比較対象に含まれないので先に抜ける
                    if (0 == command_cnt
                        && content.IndexOf(StringTable.A(7350), StringComparison.Ordinal) < 0)
                    {
                        // Only the first token is checked here, so a line that does not start with
                        // StringTable.A(7350) ends the whole scan with true.
                        return true;
                    }

                    // A second token containing StringTable.A(7359) decides EOP = 1 directly.
                    // Otherwise StringTable.A(7366), A(7377) and A(7394) must appear as tokens
                    // two, three and four in sequence, counted by i, before the fifth token
                    // decides EOP.
                    if (1 == command_cnt
                        && content.IndexOf(StringTable.A(7359), StringComparison.Ordinal) >= 0)
                    {
                        EOP = 1;
                    }
                    else if (1 == command_cnt
                        && content.IndexOf(StringTable.A(7366), StringComparison.Ordinal) >= 0)
                    {
                        i++;
                    }
                    else if (2 == command_cnt && 1 == i
                        && content.IndexOf(StringTable.A(7377), StringComparison.Ordinal) >= 0)
                    {
                        i++;
                    }
                    else if (3 == command_cnt && 2 == i
                        && content.IndexOf(StringTable.A(7394), StringComparison.Ordinal) >= 0)
                    {
                        i++;
                    }
                    else if (4 == command_cnt && 3 == i)
                    {
                        // IndexOf greater than zero requires the match to start after the first
                        // character, so a token that begins with StringTable.A(7397) sets EOP to
                        // 0.
                        if (content.IndexOf(StringTable.A(7397), StringComparison.Ordinal) > 0)
                        {
                            EOP = 1;
                        }
                        else
                        {
                            EOP = 0;
                        }
                    }

                    command_cnt++;
                }

                // 空白と改行をスキップ
                bool IsFirst = true;
                // The first pass only inspects ch, which was already consumed as the separator;
                // later passes consume the whitespace that was peeked. A newline anywhere in the
                // run marks the end of the line.
                while (ch == ' '
                    || ch == '\t'
                    || ch == '\n'
                    || ch == '\r')
                {
                    if (!IsFirst)
                    {
                        ch = reader.Read();
                    }
                    if (ch == '\n')
                    {
                        p1 = 1;
                    }
                    ch = reader.Peek();
                    IsFirst = false;
                }

                // At each line end the counters restart for the next line, and the scan returns as
                // soon as a line has decided EOP.
                if (1 == p1)
                {
                    p1 = i = command_cnt = 0;

                    if (EOP != -2)
                    {
                        return (1 == EOP);
                    }
                }

            } while (ch != -1);

            return false;
        }

        /// <summary>
        /// HPGL範囲内の文字列を読み飛ばします。
        /// </summary>
        /// <param name="marker">終了マーカ</param>
        private void SkipEscapeBlock(int marker)
        {
            // Called with the character that followed ESC. Because previous never changes from 27,
            // the '%' branch runs for the character read after any '%', so control-sequence
            // matching resumes after every '%' in the data.
            int previous;
            int ch;
            int next;
            bool isMinus = false;
            bool isFirst = true;

            previous = 27;
            ch = reader.Peek();
            while (ch != -1)
            {
                ch = reader.Read();

                if (previous == 27
                    && marker == '%')
                {
                    // An optional '-' after '%' is consumed and remembered; while it is set, the
                    // early return below is disabled and scanning continues.
                    if ('-' == ch)
                    {
                        ch = reader.Read();
                        isMinus = true;    //マイナスフラグ
                    }
                    if (ch == -1)
                    {
                        return;
                    }
                    switch (ch)
                    {
                        case '0':
                        case '1':
                            next = reader.Read();
                            // After '0' or '1', 'A' keeps scanning, 'B' ends the block, and the
                            // exact sequence "-12345X" hands over to IsPatternEnd, which decides
                            // whether the block ends there.
                            switch (next)
                            {
                                case 'A':
                                    isFirst = false;
                                    continue;
                                case 'B':       /* 終了 */
                                    return;
                                case '2':        /* '-' + "12345X" */
                                    if (isMinus && '1' == ch
                                        && '3' == (ch = reader.Read())
                                        && '4' == (ch = reader.Read())
                                        && '5' == (ch = reader.Read())
                                        && 'X' == (ch = reader.Read()))
                                    {
                                        if (IsPatternEnd())
                                        {
                                            return;
                                        }
                                        isFirst = false;
                                        continue;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // An unrecognised sequence right after the first '%' ends the skip;
                            // once an 'A' or a pattern check has passed, unrecognised sequences
                            // are just stepped over.
                            if (isFirst)
                            {
                                return;
                            }
                            break;
                        default:
                            if (isFirst)
                            {
                                return;
                            }
                            break;
                    }
                }

                // For a marker other than '%' or 'E', the skip stops after one more character. An
                // 'E' lets one further character through, so ESC E followed by two characters is
                // consumed in full.
                if (!isMinus && marker != '%' && marker != 'E')
                {
                    return;
                }

                // The character just read becomes the marker for the next iteration, which is how
                // a '%' met mid-stream re-enters the switch above.
                marker = ch;
                ch = reader.Peek();
            }
        }

        /// <summary>
        /// エスケープシーケンスを読み飛ばします。
        /// </summary>
        private void ReadEscape()
        {
            // ReadPlotData only peeked the ESC, so it is consumed here before the selector
            // character.
            reader.Read();    // ESCを消す

            // '.' selects the colon-terminated form; every other selector, including -1 at end of
            // stream, goes to SkipEscapeBlock as its marker.
            int ch = reader.Read();

            switch (ch)
            {
                case '.':
                    SkipEscapeSequence();
                    break;
                default:
                    SkipEscapeBlock(ch);
                    break;
            }
        }

        /// <summary>
        /// 値の入れ替え
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        private static void Swap(ref float first, ref float second)
        {
            float temp = first;
            first = second;
            second = temp;
        }
        #endregion

        #region LINE生成
        /// <summary>
        /// P1、P2 を設定し、既定のハッチ間隔を再計算します。
        /// </summary>
        private void InputP1P2()
        {
            // No parameters restore the default corners, two set only P1 and keep P2, four set
            // both; any other count leaves the corners unchanged. Every path recomputes the
            // default hatch spacing.
            float[] float_data = ReadNumbers();
            if (0 == float_data.Length)
            {
                inputP1.X = defaultP1.X;
                inputP1.Y = defaultP1.Y;
                inputP2.X = defaultP2.X;
                inputP2.Y = defaultP2.Y;
            }
            else if (2 == float_data.Length)
            {
                inputP1.X = float_data[0];
                inputP1.Y = float_data[1];
            }
            else if (4 == float_data.Length)
            {
                inputP1.X = float_data[0];
                inputP1.Y = float_data[1];
                inputP2.X = float_data[2];
                inputP2.Y = float_data[3];
            }
            // Only defaultHatchSpacing changes; hatchSpacing picks it up at the next SetFillType
            // or InitializeState.
            UpdateDefaultSpacing();
        }

        /// <summary>
        /// 2点形状を線分にコンバートします。
        /// </summary>
        /// <param name="polyline">2点形状</param>
        /// <returns>線分</returns>
        private static IxtadorLine ToLine(IxtadorPolyline polyline)
        {
            // Reads the first two vertices; FlushPolyline calls it only when exactly one segment
            // was added, so the polyline holds two vertices.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IEnumerator<IxtadorPoint> i = polyline.Vertices.GetEnumerator();
            i.MoveNext();
            line.StartPoint = i.Current;
            i.MoveNext();
            line.EndPoint = i.Current;

            return line;
        }

        /// <summary>
        /// 作成中のポリラインを確定します。
        /// </summary>
        private void FlushPolyline()
        {
            // Runs before every command except the pen-down and plot commands, and once after the
            // loop. With no segments there is nothing to emit and currentPolyline is left as is.
            if (polylineSegmentCount > 0)
            {
                IxtadorShape shape;
                if (polylineSegmentCount == 1)
                {
                    shape = ToLine(currentPolyline);
                }
                else
                {
                    shape = currentPolyline;
                }
                // In polygon mode the polyline becomes a pen-down boundary piece, and any pending
                // skip is cancelled because a drawn shape follows the close.
                if (!isPolygonMode)
                {
                    shapes.Add(shape);
                }
                else
                {
                    skipNextSegment = false;
                    polygonBuffer.AddFirstShape(shape);
                }
                // polylineSegmentCount and isPolylineOpen are reset by the caller, not here.
                currentPolyline = null;
            }
        }

        /// <summary>
        /// PLOTTING SIZE 座標から図形座標に変換
        /// </summary>
        /// <param name="source">PLOTTING SIZE座標</param>
        /// <param name="destination">図形座標</param>
        private void UserToPlotter(IxtadorPoint source, IxtadorPoint destination)
        {
            // Maps user units to plotter units per axis. For example, with inputP1 (100,100),
            // scaleMin (0,0) and scaleX 2, user x 10 becomes 100 + 10 * 2 = 120. Each axis reads
            // its source value before writing it, so source and destination may be the same point.
            destination.X = inputP1.X + (source.X - scaleMin.X) * scaleX;
            destination.Y = inputP1.Y + (source.Y - scaleMin.Y) * scaleY;
        }

        /// <summary>
        /// 図形座標からPLOTTING SIZE座標に変換
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        private void PlotterToUser(IxtadorPoint source, IxtadorPoint destination)
        {
            // Inverse of UserToPlotter; SetScale uses the pair to keep the pen at the same plotter
            // position while the scale changes.
            destination.X = scaleMin.X + (source.X - inputP1.X) / scaleX;
            destination.Y = scaleMin.Y + (source.Y - inputP1.Y) / scaleY;
        }

        /// <summary>
        /// 浮動小数列の取得
        /// </summary>
        /// <returns>浮動小数列</returns>
        private float[] ReadNumbers()
        {
            int read_chr;
            bool isOver = false;
            decimal hatnum = 0;
            List<float> flist = new List<float>();
            decimal num = 0;
            decimal over = 0;
            decimal plus = 1;
            bool numFlag = false;
            bool prgFlag = false;

            // Collects numbers until a character that is neither digit, sign, point, blank, comma
            // nor tab; that character is only peeked, so a ';' or the next command letter stays in
            // the reader. For example "-12.5,3;" returns [-12.5, 3].
            read_chr = reader.Peek();
            while (true)
            {
                // プラスorマイナス
                if (read_chr == '-')
                {
                    reader.Read();
                    plus = -1;
                }
                // 数値
                else if (read_chr >= '0' && read_chr <= '9')
                {
                    numFlag = true;
                    reader.Read();// 一文字進める

                    if (isOver)
                    {
                        // Each digit after the point is weighted by the next lower power of ten:
                        // ".25" adds 0.2 and then 0.05.
                        hatnum--;
                        over = over + ((decimal)Math.Pow(10, (double)hatnum) * (read_chr - '0'));
                    }
                    else
                    {
                        num *= 10;
                        num += read_chr - '0';
                    }

                    prgFlag = false;
                }
                // 小数点
                else if (read_chr == '.')
                {
                    reader.Read();// 一文字進める
                    isOver = true;
                    prgFlag = false;
                }
                // その他の文字
                else
                {
                    // 直前が区切り文字なら何もしない
                    if (prgFlag)
                    {
                        prgFlag = false;
                    }
                    // 数値が入力されていれば、配列に格納する
                    else if (numFlag)
                    {
                        flist.Add((float)(plus * (num + over)));

                        plus = 1;
                        num = 0;
                        over = 0;
                        hatnum = 0;
                        isOver = false;
                    }

                    // 区切り文字以外ならパラメータの終わり
                    if (read_chr != ' ' && read_chr != ',' && read_chr != '\t')
                    {
                        break;
                    }
                    prgFlag = true;
                    reader.Read();
                }
                read_chr = reader.Peek();// 次の一文字取得
            }

            // Returns an empty array when no digits were found, which the handlers treat as a
            // command with no parameters.
            float[] ret_flist = new float[flist.Count];
            flist.CopyTo(ret_flist);
            return ret_flist;
        }

        /// <summary>
        /// LINE生成
        /// </summary>
        /// <param name="relative">相対座標か</param>
        private void PlotLine(bool relative)
        {
            // Parameters are consumed as x,y pairs, each moving currentPosition absolutely or
            // relatively. Pen-down moves build shapes; pen-up moves only matter in polygon mode.
            float[] float_data = ReadNumbers();
            if (isPenDown)
            {
                if (mergeSegments)
                {
                    // With no parameters, a pen-down command changes nothing, not even the open
                    // polyline state.
                    if (float_data.Length > 0)
                    {
                        // ポリライン生成
                        IxtadorPolyline polygon;
                        // 継続中のポリラインに追加
                        if (isPolylineOpen)
                        {
                            polygon = currentPolyline;
                        }
                        else
                        {
                            polygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            currentPolyline = polygon;
                            // 始点
                            IxtadorPoint start = new IxtadorPoint();
                            // A new polyline starts at the current position converted to plotter
                            // units, and that start point widens the bounding box.
                            UserToPlotter(currentPosition, start);
                            polygon.Vertices.Add(start);
                            minX = Math.Min(start.X, minX);
                            minY = Math.Min(start.Y, minY);
                            maxX = Math.Max(start.X, maxX);
                            maxY = Math.Max(start.Y, maxY);
                        }
                        for (int i = 0; i < float_data.Length; i += 2)
                        {
                            // 配列読込
                            if (relative)
                            {
                                // For example, from (100,100) the relative pairs 10,0 and 0,10 add
                                // vertices at (110,100) and (110,110), making two segments.
                                currentPosition.X += float_data[i];
                                currentPosition.Y += float_data[i + 1];
                            }
                            else
                            {
                                currentPosition.X = float_data[i];
                                currentPosition.Y = float_data[i + 1];
                            }
                            // 終点

                            IxtadorPoint end = new IxtadorPoint();
                            UserToPlotter(currentPosition, end);
                            minX = Math.Min(end.X, minX);
                            minY = Math.Min(end.Y, minY);
                            maxX = Math.Max(end.X, maxX);
                            maxY = Math.Max(end.Y, maxY);
                            polygon.Vertices.Add(end);
                            polylineSegmentCount++;
                        }
                        // The polyline stays open until ReadPlotData sees a command other than the
                        // pen-down or plot commands, so consecutive plot commands extend the same
                        // shape.
                        isPolylineOpen = true;
                    }
                }
                else
                {
                    // まとめない
                    for (int i = 0; i < float_data.Length; i += 2)
                    {
                        // One separate line per pair; the start point feeds the bounding box only
                        // while no run is open, since later starts repeat the previous end.
                        IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                        IxtadorPoint start = line.StartPoint;
                        IxtadorPoint end = line.EndPoint;
                        UserToPlotter(currentPosition, start);
                        if (!isPolylineOpen)
                        {
                            minX = Math.Min(start.X, minX);
                            minY = Math.Min(start.Y, minY);
                            maxX = Math.Max(start.X, maxX);
                            maxY = Math.Max(start.Y, maxY);
                            isPolylineOpen = true;
                        }
                        if (relative)
                        {
                            currentPosition.X += float_data[i];
                            currentPosition.Y += float_data[i + 1];
                        }
                        else
                        {
                            currentPosition.X = float_data[i];
                            currentPosition.Y = float_data[i + 1];
                        }
                        UserToPlotter(currentPosition, end);
                        minX = Math.Min(end.X, minX);
                        minY = Math.Min(end.Y, minY);
                        maxX = Math.Max(end.X, maxX);
                        maxY = Math.Max(end.Y, maxY);
                        // シェイプリストに追加
                        if (!isPolygonMode)
                        {
                            shapes.Add(line);
                        }
                        else if (skipNextSegment)
                        {
                            skipNextSegment = false;
                        }
                        else
                        {
                            polygonBuffer.AddFirstShape(line);
                        }
                    }
                }
            }
            else
            {
                // A pen-up move ends any open run, and its lines are not added to the output list
                // or the bounding box.
                isPolylineOpen = false;
                for (int i = 0; i < float_data.Length; i += 2)
                {
                    IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                    IxtadorPoint start = line.StartPoint;
                    IxtadorPoint end = line.EndPoint;

                    UserToPlotter(currentPosition, start);

                    if (relative)
                    {
                        currentPosition.X += float_data[i];
                        currentPosition.Y += float_data[i + 1];
                    }
                    else
                    {
                        currentPosition.X = float_data[i];
                        currentPosition.Y = float_data[i + 1];
                    }

                    UserToPlotter(currentPosition, end);


                    //情報の登録
                    if (isPolygonMode)
                    {
                        // The first pen-up move after a close is not buffered; its end point
                        // becomes the start of the next subpolygon.
                        if (skipNextSegment)
                        {
                            skipNextSegment = false;
                            polygonStart.X = currentPosition.X;
                            polygonStart.Y = currentPosition.Y;
                        }
                        else
                        {
                            polygonBuffer.AddSecondShape(line);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// ペン番号を選択します。
        /// </summary>
        private void SelectPen()
        {
            try
            {
                float[] float_data = ReadNumbers();
                if (float_data.Length > 0)
                {
                    // The pen number is truncated to int. A number larger than the array length
                    // grows the array to that number plus one, copying the existing widths; for
                    // example pen 12 with nine slots gives thirteen.
                    currentPen = (int)float_data[0];// ペン番号
                    if (currentPen > penWidths.Length)
                    {
                        float[] temp = new float[currentPen + 1];
                        penWidths.CopyTo(temp, 0);
                        penWidths = temp;
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, so a read failure still reaches ReadPlotData.
                throw;
            }
        }

        /// <summary>
        /// ペン太さの変更
        /// </summary>
        private void SetPenWidth()
        {
            try
            {
                // The first parameter is the width, an optional second selects the pen and also
                // becomes currentPen. Widths below 0.1 are stored as 101.6, no parameters restore
                // DefaultPenWidth, and pen numbers outside the array are ignored.
                float[] fArray = ReadNumbers();
                if (fArray.Length > 0)
                {
                    if (fArray.Length != 1)
                    {
                        currentPen = (int)fArray[1];
                    }
                    if (currentPen < penWidths.Length)
                    {
                        if (fArray[0] < 0.1)
                        {
                            penWidths[currentPen] = 101.6f;
                        }
                        else
                        {
                            penWidths[currentPen] = fArray[0];
                        }
                    }
                }
                else if (currentPen < penWidths.Length)
                {
                    penWidths[currentPen] = DefaultPenWidth;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 中心座標と角度を指定して円弧を生成します。
        /// </summary>
        /// <param name="relative">相対座標か</param>
        private void DrawArc(bool relative)
        {
            // Parameters are the center (absolute, or as an offset from the pen) and the sweep in
            // degrees; the radius is the distance from the pen to the center. For example, pen
            // (10,0), center (0,0), sweep 90 gives radius 10 and moves the pen to about (0,10).
            float[] fArray = ReadNumbers();
            IxtadorPoint axis = new IxtadorPoint();
            IxtadorPoint center = new IxtadorPoint();
            IxtadorPoint xAxis = new IxtadorPoint();
            IxtadorPoint yAxis = new IxtadorPoint();
            if (fArray.Length < 3)
            {
                return;
            }
            if (relative)
            {
                center.X = currentPosition.X + fArray[0];
                center.Y = currentPosition.Y + fArray[1];
            }
            else
            {
                center.X = fArray[0];
                center.Y = fArray[1];
            }
            float radius = (float)Math.Sqrt(Math.Pow(currentPosition.X - center.X, 2.0) + Math.Pow(currentPosition.Y - center.Y, 2.0));
            // Points one radius along +x and -y from the center are mapped through UserToPlotter
            // to measure how unequal axis scales distort the circle into an ellipse.
            xAxis.X = center.X + radius;
            xAxis.Y = center.Y;
            yAxis.X = center.X;
            yAxis.Y = center.Y - radius;
            double startRad = Math.Atan2(currentPosition.Y - center.Y, currentPosition.X - center.X);
            double endRad = startRad + (fArray[2] * 3.1415926535897931) / 180.0;
            currentPosition.X = (float)(center.X + (((double)radius) * Math.Cos(endRad)));
            currentPosition.Y = (float)(center.Y + (((double)radius) * Math.Sin(endRad)));
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            // The start and end angles are taken from the scaled offsets, so they follow the arc
            // after the axis scales are applied.
            float startAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(startRad)), scaleX * (radius * Math.Cos(startRad)));
            float endAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(endRad)), scaleX * (radius * Math.Cos(endRad)));
            UserToPlotter(center, center);
            UserToPlotter(xAxis, xAxis);
            UserToPlotter(yAxis, yAxis);
            // Ratio of the scaled y extent to the scaled x extent. With scaleX 2 and scaleY 1 it
            // is 0.5, so the x axis is major and the minor/major ratio is 0.5.
            float ratio = (float)Math.Abs((float)((yAxis.Y - center.Y) / (xAxis.X - center.X)));
            xAxis.X = xAxis.X - center.X;
            xAxis.Y = xAxis.Y - center.Y;
            yAxis.X = yAxis.X - center.X;
            yAxis.Y = yAxis.Y - center.Y;
            // When the y extent is larger, the major axis points along -y, so both angles are
            // shifted a quarter turn to measure them from that axis and the ratio is inverted.
            if (ratio > 1f)
            {
                startAngle += 1.57079637f;
                endAngle += 1.57079637f;
                axis = yAxis;
                ellipse.RatioMinorMajor = 1f / ratio;
            }
            else
            {
                axis = xAxis;
                ellipse.RatioMinorMajor = ratio;
            }
            // Brings the start angle into the range 0 to 2π.
            if (startAngle < 0f)
            {
                startAngle += (float)Math.PI * 2f;
            }
            startAngle %= (float)Math.PI * 2f;
            // A negative sweep swaps the angles so the stored arc still runs counterclockwise, now
            // from the end point back to the start.
            if (fArray[2] < 0f)
            {//右回り
                Swap(ref startAngle, ref endAngle);
            }
            ellipse.CenterPoint = center;
            ellipse.StartAngle = startAngle;
            // Moves endAngle to at or below startAngle, then into [startAngle, startAngle + 2π),
            // so the sweep is never negative and is below 2π.
            while (endAngle > startAngle)
            {
                endAngle -= (float)Math.PI * 2f;
            }
            while (endAngle < startAngle)
            {
                endAngle += (float)Math.PI * 2f;
            }

            ellipse.SweepAngle = endAngle - startAngle;
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0));
            // Atan2 gives a value in (-π, π] and % keeps its sign, so AxisAngle lies in (π, 3π]:
            // +x gives 2π, -y gives 3π/2.
            ellipse.AxisAngle = (float)(6.2831854820251465 + (Math.Atan2(axis.Y, axis.X) % 6.2831854820251465));
            // A manipulator is assigned only when the ratio is exactly 1, that is with equal
            // scales; other ellipses keep whatever the factory gave them.
            if (ellipse.RatioMinorMajor == 1f)
            {
                if (ellipse.SweepAngle == (float)Math.PI * 2f)
                {
                    ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                }
                else
                {
                    ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
            }

            IxtadorRectangle boundary = new IxtadorRectangle();
            if (ellipse.Boundary(boundary))
            {
                minX = Math.Min(minX, boundary.LowerLeftPoint.X);
                minY = Math.Min(minY, boundary.LowerLeftPoint.Y);
                maxX = Math.Max(maxX, boundary.UpperRightPoint.X);
                maxY = Math.Max(maxY, boundary.UpperRightPoint.Y);
            }
            // Outside polygon mode the arc is output directly; inside it, pen-down arcs become
            // boundary pieces and pen-up arcs go to the second list, and any pending skip is
            // cancelled.
            if (!isPolygonMode)
            {
                shapes.Add(ellipse);
                return;
            }
            skipNextSegment = false;
            if (isPenDown)
            {
                polygonBuffer.AddFirstShape(ellipse);
                return;
            }
            polygonBuffer.AddSecondShape(ellipse);
        }

        /// <summary>
        /// 円を生成します。
        /// </summary>
        private void DrawCircle()
        {
            // Draws a full ellipse around the pen using the first parameter as the radius; the pen
            // position does not change. Scaling is measured the same way as in DrawArc.
            float[] float_data = ReadNumbers();
            float endAngle;
            float radius;
            float ratio;
            float twoPi = 2f * (float)(Math.PI);
            IxtadorPoint axis = new IxtadorPoint();
            IxtadorPoint center = new IxtadorPoint();
            IxtadorPoint xAxis = new IxtadorPoint();
            IxtadorPoint yAxis = new IxtadorPoint();
            if (float_data.Length < 1)
            {
                return;
            }
            radius = float_data[0];
            xAxis.X = currentPosition.X + radius;
            xAxis.Y = currentPosition.Y;
            yAxis.X = currentPosition.X;
            yAxis.Y = currentPosition.Y - radius;
            UserToPlotter(currentPosition, center);
            UserToPlotter(xAxis, xAxis);
            UserToPlotter(yAxis, yAxis);
            ratio = (float)Math.Abs(((yAxis.Y - center.Y) / (xAxis.X - center.X)));
            xAxis.X = xAxis.X - center.X;
            xAxis.Y = xAxis.Y - center.Y;
            yAxis.X = yAxis.X - center.X;
            yAxis.Y = yAxis.Y - center.Y;
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            if (ratio > 1f)
            {
                axis = yAxis;
                ellipse.RatioMinorMajor = 1f / ratio;
            }
            else
            {
                axis = xAxis;
                ellipse.RatioMinorMajor = ratio;
            }
            // Full circle: start angle 0 and sweep 2π.
            endAngle = twoPi;
            ellipse.CenterPoint = center;
            ellipse.StartAngle = 0f;
            ellipse.SweepAngle = (endAngle - ellipse.StartAngle);
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0));
            ellipse.AxisAngle = (float)(twoPi + (Math.Atan2(axis.Y, axis.X) % twoPi));
            if (ellipse.RatioMinorMajor == 1f
                && ellipse.SweepAngle == twoPi)
            {
                ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            }

            // バウンダリは軸の長さから算出する
            minX = Math.Min(center.X - xAxis.X, minX);
            // xAxis.X is the scaled x half-extent, and yAxis.Y is the scaled offset of a point one
            // radius toward -y, negative for a positive scaleY, so center.Y plus it is the lower
            // edge. Radius 10 at (0,0) with unit scale gives a box from -10 to 10.
            minY = Math.Min(center.Y + yAxis.Y, minY);
            maxX = Math.Max(center.X + xAxis.X, maxX);
            maxY = Math.Max(center.Y - yAxis.Y, maxY);
            // Same routing as DrawArc: output list outside polygon mode, otherwise a pen-down or
            // pen-up buffer list.
            if (!isPolygonMode)
            {
                shapes.Add(ellipse);
                return;
            }
            skipNextSegment = false;
            if (isPenDown)
            {
                polygonBuffer.AddFirstShape(ellipse);
                return;
            }
            polygonBuffer.AddSecondShape(ellipse);
        }

        /// <summary>
        /// スケーリングを設定します。
        /// </summary>
        private void SetScale()
        {
            // The pen is moved to plotter units first and back into the new user units at the end,
            // so its plotter position survives the scale change.
            float[] fArray = ReadNumbers();
            UserToPlotter(currentPosition, currentPosition);
            if (fArray.Length == 0)
            {
                scaleMin.X = 0f;
                scaleMin.Y = 0f;
                scaleMax.X = PlottingWidth;
                scaleMax.Y = PlottingHeight;
                scaleX = 1f;
                scaleY = 1f;
            }
            else if (fArray[0] != fArray[1] && fArray[2] != fArray[3])
            {
                scaleMin.X = fArray[0];
                scaleMin.Y = fArray[2];
                scaleMax.X = fArray[1];
                scaleMax.Y = fArray[3];
                int mode;
                if (fArray.Length > 4)
                {
                    mode = (int)fArray[4];
                }
                else
                {
                    mode = 0;
                }
                switch (mode)
                {
                    // Anisotropic mode: each axis fills P1 to P2. With P2 (9000,12000) and a
                    // 0..100 window on both axes, scaleX is 90 and scaleY is 120.
                    case 0:
                        scaleX = (inputP2.X - inputP1.X) / (scaleMax.X - scaleMin.X);
                        scaleY = (inputP2.Y - inputP1.Y) / (scaleMax.Y - scaleMin.Y);
                        break;
                    case 1:
                        {
                            scaleX = (inputP2.X - inputP1.X) / (scaleMax.X - scaleMin.X);
                            scaleY = (inputP2.Y - inputP1.Y) / (scaleMax.Y - scaleMin.Y);
                            // Isotropic mode: the smaller factor is used for both axes and the
                            // spare range on the other axis is shared by the percentage parameter,
                            // default 50. Continuing the example: y gets (100 - 133.33) * 50 / 100
                            // = -16.67 added to its minimum, scaleY becomes 90, and y spans -16.67
                            // to 116.67.
                            if (scaleX < scaleY)
                            {
                                float num = 50f;
                                if (fArray.Length > 5)
                                {
                                    num = fArray[5];
                                }

                                scaleMin.Y += (float)((double)num * ((inputP2.Y - inputP1.Y) / scaleY - (inputP2.Y - inputP1.Y) / scaleX) / 100.0);
                                scaleY = scaleX;
                                scaleMax.Y = scaleMin.Y + (inputP2.Y - inputP1.Y) / scaleY;
                                break;
                            }
                            float num2 = 50f;
                            if (fArray.Length > 5)
                            {
                                num2 = fArray[5];
                            }

                            scaleMin.X += (float)((double)num2 * ((inputP2.X - inputP1.X) / scaleX - (inputP2.X - inputP1.X) / scaleY) / 100.0);
                            scaleX = scaleY;
                            scaleMax.X = scaleMin.X + (inputP2.X - inputP1.X) / scaleX;
                            break;
                        }
                    case 2:
                        // Point-factor mode: the xmax and ymax slots are the factors themselves
                        // and scaleMax is derived. SC 0,2,0,3,2 gives scaleX 2, scaleY 3 and
                        // scaleMax.X 0 + 9000 / 2 = 4500.
                        scaleX = scaleMax.X;
                        scaleY = scaleMax.Y;
                        scaleMax.X = scaleMin.X + (inputP2.X - inputP1.X) / scaleX;
                        scaleMax.Y = scaleMin.Y + (inputP2.Y - inputP1.Y) / scaleY;
                        break;
                    // Other modes store the new window but keep the previous factors.
                    default:
                        break;
                }
            }
            PlotterToUser(currentPosition, currentPosition);
        }
        #endregion

        #region PE命令（符号化ポリライン）
        /// <summary>
        /// 符号化された文字を数値に変換します。
        /// </summary>
        /// <returns>変換後の値</returns>
        private static int DecodeValue(int value, PltParseState state)
        {
            // Converts one encoded character to its digit. In 7-bit form the character is masked
            // to 7 bits and 95 and above count from 95; in 8-bit form 191 and above count from
            // 191; everything else counts from 63. For example 'A' (65) gives 2.
            if (state.CompactEncoding != 0)
            {
                value &= 127;
                if (value > 94)
                {
                    return value - 95;
                }
                return value - 63;
            }

            if (value > 190)
            {
                return value - 191;
            }
            return value - 63;
        }

        /// <summary>
        /// 制御文字の処理
        /// </summary>
        /// <param name="state"></param>
        /// <returns>1:制御文字を処理した / 0:それ以外</returns>
        private int ReadEncodedControl(ref PltParseState state)
        {
            int ld;

            // Each control is accepted both as its 7-bit character and with 128 added. Anything
            // that is not a control returns 0 without consuming, so the caller reads it as
            // coordinate data.
            int ch = reader.Peek();
            switch (ch)
            {
                case 55:    // '7'
                case 183:
                    reader.Read();
                    state.CompactEncoding = 1;       // 7ビットモード
                    break;
                case 57:    // '9'
                case 185:
                    reader.Read();
                    state.EncodingPhase = 1;
                    state.IsPenUp = true;
                    break;
                case 58:    // ':'
                case 186:
                    reader.Read();   // 読み飛ばし
                    // The control character is consumed and one encoded number is read; its value
                    // is not stored.
                    ReadEncodedNumber(state);
                    break;
                case 62:    // '>'
                case 190:
                    reader.Read();
                    ld = reader.Read();
                    // End of stream right after '>' reports no control, and the caller's loop
                    // stops at the next peek of -1.
                    if (ld == -1)
                    { return 0; }

                    state.ScalePower = DecodeValue(ld, state);
                    // The low bit of the decoded value is the sign and the rest the magnitude: 5
                    // gives -2, so later numbers are multiplied by 4.
                    state.ScalePower = (state.ScalePower >> 1) * (((state.ScalePower & 1) == 1)
                                        ? -1
                                        : 1);
                    break;
                case 60:    // '<'
                case 188:
                    reader.Read();
                    state.IsPenUp = true;         // ペンアップ
                    state.EncodingPhase = 0;
                    break;
                case 61:    // '='
                case 189:
                    reader.Read();
                    state.IsAbsolute = true;      // 絶対座標
                    break;
                default:
                    return 0;
            }

            return 1;
        }

        /// <summary>
        /// 数値の終端文字のときにtrueを返す
        /// </summary>
        /// <param name="value"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        private static bool IsTerminator(int value, PltParseState state)
        {
            // Characters below 63 end a number in both forms; above that, the last digit of a
            // number is marked by a character above 94 in 7-bit form or above 190 in 8-bit form.
            if (state.CompactEncoding != 0)  // 7ビットモード
            {
                if (value > 94 || value < 63)
                {
                    return true;
                }
            }

            if (state.CompactEncoding == 0)  // 8ビットモード
            {
                if (value > 190 || value < 63)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 符号化された数値を取得
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private double ReadEncodedNumber(PltParseState state)
        {
            // Digits arrive least significant first, bitWidth bits each, until a terminator digit
            // that still contributes its bits. In 8-bit form, 65 (digit 2) then 192 (digit 1,
            // terminator) give 2 + 64 = 66.
            int ch = reader.Read();
            double value;
            long bits = 0;
            int cnt = 0;
            int bitWidth = state.CompactEncoding == 0
                            ? 6     // 8ビットモード
                            : 5;    // 7ビットモード
            while (true)
            {
                // A character below 63 is consumed but adds no digits, so it yields the value 0.
                if (ch < 63)
                {
                    break;
                }
                bits |= ((long)DecodeValue(ch, state)) << (cnt * bitWidth);// 桁数に対応した値に変換
                cnt++;
                if (IsTerminator(ch, state))
                {
                    break;
                }
                ch = reader.Read();
            }

            // The low bit is the sign: 66 has it clear, so 66 >> 1 gives +33, divided by 2 to the
            // power ScalePower.
            int sign = (bits & 1) == 0 ? 1 : -1;
            value = (bits >> 1) * sign / Math.Pow(2, state.ScalePower);
            return value;
        }

        /// <summary>
        /// 座標を取得
        /// </summary>
        /// <param name="state">解析状態</param>
        /// <returns>座標</returns>
        private double[] ReadEncodedPoint(PltParseState state)
        {
            double[] point = new double[2];
            // The x value is read before the y value; both use the same state.
            point[0] = ReadEncodedNumber(state);
            point[1] = ReadEncodedNumber(state);
            return point;
        }

        /// <summary>
        /// 符号化座標からの線分生成
        /// </summary>
        /// <param name="relative">相対座標か</param>
        /// <param name="point">生成座標</param>
        private void PlotEncodedLine(bool relative, double[] point)
        {
            // Like the unmerged branch of PlotLine, but for one decoded point, and both pen states
            // widen the bounding box with the start and end points.
            if (true == isPenDown)
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);//線分シェイプ

                IxtadorPoint start = line.StartPoint;                                   //線分始点
                IxtadorPoint end = line.EndPoint;                                       //線分終点
                UserToPlotter(currentPosition, start);                              //現在ポイント情報から

                if (relative)
                {
                    currentPosition.X += (float)point[0];    // 今の点を始点にしたやつ
                    currentPosition.Y += (float)point[1];    // 今の点を始点にしたやつ
                }
                else
                {
                    currentPosition.X = (float)point[0];     // 今の点を終点にしたやつ
                    currentPosition.Y = (float)point[1];     // 今の点を終点にしたやつ
                }
                UserToPlotter(currentPosition, end);
                minX = Math.Min(start.X, minX);                                     // バウンダリ
                minY = Math.Min(start.Y, minY);                                     // バウンダリ
                maxX = Math.Max(start.X, maxX);                                     // バウンダリ
                maxY = Math.Max(start.Y, maxY);                                     // バウンダリ
                minX = Math.Min(end.X, minX);                                       // バウンダリ
                minY = Math.Min(end.Y, minY);                                       // バウンダリ
                maxX = Math.Max(end.X, maxX);                                       // バウンダリ
                maxY = Math.Max(end.Y, maxY);                                       // バウンダリ

                // Pen-down lines go to the output list, or in polygon mode to the boundary list
                // unless the first segment after a close is being skipped.
                if (!isPolygonMode)
                {
                    shapes.Add(line);
                }
                else if (skipNextSegment == true)
                {
                    skipNextSegment = false;
                }
                else
                {
                    polygonBuffer.AddFirstShape(line);
                }
            }
            else
            {
                IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                IxtadorPoint start = line.StartPoint;
                IxtadorPoint end = line.EndPoint;

                UserToPlotter(currentPosition, start);

                if (relative)
                {
                    currentPosition.X += (float)point[0];    // 今の点を始点にしたやつ
                    currentPosition.Y += (float)point[1];    // 今の点を始点にしたやつ
                }
                else
                {
                    currentPosition.X = (float)point[0];     // 今の点を終点にしたやつ
                    currentPosition.Y = (float)point[1];     // 今の点を終点にしたやつ
                }
                UserToPlotter(currentPosition, end);
                minX = Math.Min(start.X, minX);
                minY = Math.Min(start.Y, minY);
                maxX = Math.Max(start.X, maxX);
                maxY = Math.Max(start.Y, maxY);
                minX = Math.Min(end.X, minX);
                minY = Math.Min(end.Y, minY);
                maxX = Math.Max(end.X, maxX);
                maxY = Math.Max(end.Y, maxY);

                // Pen-up lines matter only in polygon mode, where the first one after a close
                // moves polygonStart instead of being buffered.
                if (isPolygonMode == true)
                {
                    if (skipNextSegment == true)
                    {
                        skipNextSegment = false;
                        polygonStart.X = currentPosition.X;
                        polygonStart.Y = currentPosition.Y;
                    }
                    else
                    {
                        polygonBuffer.AddSecondShape(line);
                    }
                }
            }
        }

        /// <summary>
        /// 符号化ポリライン（PE命令）の読み込み
        /// </summary>
        private void ReadEncodedPolyline()
        {
            PltParseState state;
            int ld;

            // Every encoded-polyline command starts in 8-bit form with no scaling, relative
            // coordinates and the pen down, whatever an earlier one set.
            state = new PltParseState();
            state.ScalePower = 0;
            state.CompactEncoding = 0;
            state.IsAbsolute = false;
            state.IsPenUp = false;
            state.Spare = 0;

            ld = reader.Peek();
            // Runs until ';' or end of stream; the ';' is only peeked and is later skipped by
            // ReadCommand as a non-letter.
            while (ld != -1 && ld != ';')
            {
                // データ座標を取得する
                if (ReadEncodedControl(ref state) == 0)
                {
                    double[] d = ReadEncodedPoint(state);
                    switch (state.EncodingPhase)
                    {
                        // Phase 1 lifts the pen and moves to the point, then switches to phase 2.
                        case 1:
                            isPenDown = false;
                            PlotEncodedLine(!state.IsAbsolute, d);
                            state.EncodingPhase = 2;
                            break;
                        // Phase 2 reads the point without moving and returns to phase 1 with the
                        // pen up.
                        case 2:
                            isPenDown = true;
                            state.EncodingPhase = 1;
                            isPenDown = false;
                            break;
                        default:
                            // isPenDown is a reader field, so the pen state set by the last
                            // decoded point remains after the command ends.
                            isPenDown = !state.IsPenUp;
                            // 座標変換し、LINE生成
                            PlotEncodedLine(!state.IsAbsolute, d);
                            // ペンアップは一度だけ有効
                            state.IsPenUp = false;
                            break;
                    }
                    // 絶対座標指定は一度だけ有効
                    state.IsAbsolute = false;
                }
                ld = reader.Peek();
            }
        }
        #endregion

        #region 塗りつぶし・図形生成
        /// <summary>
        /// 塗りつぶし種別の設定
        /// </summary>
        private void SetFillType()
        {
            // No parameters select Fixed and the default spacing. Spacing and angle parameters are
            // taken only for Stretch and Tile; otherwise the previous hatchAngle is kept.
            float[] float_data = ReadNumbers();
            if (float_data.Length < 1)
            {
                fillMode = ScaleMode.Fixed;
                hatchSpacing = defaultHatchSpacing;
                return;
            }
            fillMode = (ScaleMode)float_data[0];
            hatchSpacing = defaultHatchSpacing;
            if (float_data.Length > 1)
            {
                if (fillMode == ScaleMode.Stretch || fillMode == ScaleMode.Tile)
                {
                    hatchSpacing = float_data[1];
                }
            }
            if (float_data.Length > 2)
            {
                if (fillMode == ScaleMode.Stretch || fillMode == ScaleMode.Tile)
                {
                    hatchAngle = float_data[2];
                }
            }
        }

        /// <summary>
        /// Rectangle図形生成
        /// </summary>
        /// <param name="flag">相対位置フラグ</param>
        private void EdgeRectangle(bool flag)
        {
            // Needs exactly two parameters, the opposite corner; vertices run from the pen corner
            // around the rectangle. From (0,0) with 10,5 they are (0,0), (10,0), (10,5), (0,5).
            // The outline always goes to the output list and the pen stays put.
            float[] float_data = ReadNumbers();
            if (float_data.Length != 2)
            {
                return;
            }

            // ポリゴンを生成する
            IxtadorPolyline polygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polygon.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

            IxtadorPoint start = new IxtadorPoint();
            IxtadorPoint pos_2 = new IxtadorPoint();
            IxtadorPoint pos_3 = new IxtadorPoint();
            IxtadorPoint pos_4 = new IxtadorPoint();
            if (flag)
            {
                pos_2.X = currentPosition.X + float_data[0];
                pos_3.X = currentPosition.X + float_data[0];
                pos_3.Y = currentPosition.Y + float_data[1];
                pos_4.Y = currentPosition.Y + float_data[1];
            }
            else
            {
                pos_2.X = float_data[0];
                pos_3.X = float_data[0];
                pos_3.Y = float_data[1];
                pos_4.Y = float_data[1];
            }
            pos_2.Y = currentPosition.Y;
            pos_4.X = currentPosition.X;

            UserToPlotter(currentPosition, start);
            UserToPlotter(pos_2, pos_2);
            UserToPlotter(pos_3, pos_3);
            UserToPlotter(pos_4, pos_4);

            //4点を設定して閉じる
            polygon.Vertices.Add(start);
            polygon.Vertices.Add(pos_2);
            polygon.Vertices.Add(pos_3);
            polygon.Vertices.Add(pos_4);

            // ボーダーの生成
            minX = Math.Min(Math.Min(start.X, pos_3.X), minX);
            minY = Math.Min(Math.Min(start.Y, pos_3.Y), minY);
            maxX = Math.Max(Math.Max(start.X, pos_3.X), maxX);
            maxY = Math.Max(Math.Max(start.Y, pos_3.Y), maxY);

            shapes.Add(polygon);
        }

        /// <summary>
        /// パターン図形の生成
        /// </summary>
        /// <returns>ハッチパターン</returns>
        private List<HatchPattern> CreateHatchPatterns()
        {
            // The first pattern line always uses the current angle and spacing; only Tile adds a
            // second line a quarter turn from it.
            List<HatchPattern> pList = new List<HatchPattern>();
            HatchPatternLine hPat = new HatchPatternLine();
            hPat.Angle = hatchAngle;
            hPat.BaseX = 0;
            hPat.BaseY = 0;
            hPat.Spacing = hatchSpacing;
            if (fillMode != ScaleMode.Tile && fillMode != ScaleMode.Stretch)
            {
                pList.Add(hPat);
                return pList;
            }

            if (fillMode == ScaleMode.Tile)
            {
                HatchPatternLine he = new HatchPatternLine();
                // Adding 90 below 270 and subtracting 90 otherwise keeps the second angle below
                // 360 for angles in [0, 360): 45 gives 135 and 300 gives 210.
                if (hatchAngle < 270f)
                {
                    he.Angle = hatchAngle + 90f;
                }
                else
                {
                    he.Angle = hatchAngle - 90f;
                }
                he.BaseX = 0;
                he.BaseY = 0;
                he.Spacing = hatchSpacing;
                pList.Add(hPat);
                pList.Add(he);
            }
            else
            {
                pList.Add(hPat);
            }
            return pList;
        }

        /// <summary>
        /// ハッチ図形の生成
        /// </summary>
        /// <param name="polygon">ポリゴン</param>
        /// <returns>ハッチ図形</returns>
        private IxtadorHatch CreateHatch(IxtadorPolyline polygon)
        {
            IxtadorHatch ret = (IxtadorHatch)(ShapeFactory.CreateShape(IxtadorShapeType.Hatch));
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            // The boundary is a clone, so the hatch does not share the polygon object that
            // polygonBuffer also holds.
            shapeList.Add(polygon.Clone());
            ret.AddBoundaryShapes(shapeList);

            List<HatchPattern> patList = CreateHatchPatterns();

            ret.AddHatchPatterns(patList);
            return ret;
        }

        /// <summary>
        /// シェイプ配列からハッチの生成
        /// </summary>
        /// <param name="boundaryShapes">シェイプ配列</param>
        /// <returns>ハッチ図形</returns>
        private IxtadorHatch CreateHatch(IxtadorShape[] boundaryShapes)
        {
            IxtadorHatch ret = (IxtadorHatch)(ShapeFactory.CreateShape(IxtadorShapeType.Hatch));
            // Uses the array as given; AddFilledShapes clones the entries beforehand.
            ret.AddBoundaryShapes(boundaryShapes);
            ret.AddHatchPatterns(CreateHatchPatterns());
            return ret;
        }

        /// <summary>
        /// ポリゴンからハッチを生成して追加
        /// </summary>
        /// <param name="polygon"></param>
        private void AddFilledPolygon(IxtadorPolyline polygon)
        {
            //Hatch生成
            IxtadorShape shape = CreateHatch(polygon);
            shapes.Add(shape);
        }

        /// <summary>
        /// shapeの配列からHatch生成
        /// </summary>
        /// <param name="boundaryShapes"></param>
        private void AddFilledShapes(IxtadorShape[] boundaryShapes)
        {
            for (int i = 0; i < boundaryShapes.Length; i++)
            {
                // The clones replace the entries in the caller's array, so the caller's original
                // shapes stay outside the hatch.
                boundaryShapes[i] = boundaryShapes[i].Clone();
            }
            IxtadorShape shape = CreateHatch(boundaryShapes);
            shapes.Add(shape);
        }

        /// <summary>
        /// 塗りつぶし矩形の生成
        /// </summary>
        /// <param name="flag">相対座標フラグ</param>
        private void FillRectangle(bool flag)
        {
            // The buffer is reset before the parameters are checked, so after this command it
            // holds only this rectangle or nothing, and a later EdgePolygon outputs that.
            polygonBuffer.Reset();
            float[] float_data = ReadNumbers();
            if (float_data.Length != 2)
            {
                return;
            }

            IxtadorPolyline polygon = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            polygon.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Polyline);

            IxtadorPoint start = new IxtadorPoint();
            IxtadorPoint pos_2 = new IxtadorPoint();
            IxtadorPoint pos_3 = new IxtadorPoint();
            IxtadorPoint pos_4 = new IxtadorPoint();
            if (flag)
            {
                pos_2.X = currentPosition.X + float_data[0];
                pos_3.X = currentPosition.X + float_data[0];
                pos_3.Y = currentPosition.Y + float_data[1];
                pos_4.Y = currentPosition.Y + float_data[1];
            }
            else
            {
                pos_2.X = float_data[0];
                pos_3.X = float_data[0];
                pos_3.Y = float_data[1];
                pos_4.Y = float_data[1];
            }
            pos_2.Y = currentPosition.Y;
            pos_4.X = currentPosition.X;

            UserToPlotter(currentPosition, start);
            UserToPlotter(pos_2, pos_2);
            UserToPlotter(pos_3, pos_3);
            UserToPlotter(pos_4, pos_4);

            //4点を設定して閉じる
            polygon.Vertices.Add(new IxtadorPoint(start.X, start.Y));
            polygon.Vertices.Add(new IxtadorPoint(pos_2.X, pos_2.Y));
            polygon.Vertices.Add(new IxtadorPoint(pos_3.X, pos_3.Y));
            polygon.Vertices.Add(new IxtadorPoint(pos_4.X, pos_4.Y));

            // ボーダーの生成
            minX = Math.Min(Math.Min(start.X, pos_3.X), minX);
            minY = Math.Min(Math.Min(start.Y, pos_3.Y), minY);
            maxX = Math.Max(Math.Max(start.X, pos_3.X), maxX);
            maxY = Math.Max(Math.Max(start.Y, pos_3.Y), maxY);

            polygonBuffer.AddFirstShape(polygon);

            // The outline itself is not output here, only the hatch, and only when the fill type
            // is not Auto.
            if (fillMode != ScaleMode.Auto)// 塗りつぶし種別が0以外の場合
            {// 塗りつぶしとして追加
                AddFilledPolygon(polygon);
            }
        }

        /// <summary>
        /// 扇形（外形）の生成
        /// </summary>
        private void EdgeWedge()
        {
            // Parameters are radius, start angle and sweep in degrees around the pen position,
            // which does not move. The result is one path: a line from the center to the arc
            // start, the arc, and a line from the arc end back to the center.
            float[] float_data = ReadNumbers();
            float radius;
            float startAngle;
            float endAngle;
            float ratio;
            double startRad;
            double sweepRad;
            double endRad;
            IxtadorPoint axis = new IxtadorPoint();
            IxtadorPoint center = new IxtadorPoint();
            IxtadorPoint xAxis = new IxtadorPoint();
            IxtadorPoint yAxis = new IxtadorPoint();
            if (float_data.Length < 3)
            {
                return;
            }
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            IxtadorPoint origin = new IxtadorPoint();

            // Start and sweep are converted from degrees to radians; the scaling and angle steps
            // below match DrawArc.
            startRad = float_data[1] * Math.PI / 180.0;
            sweepRad = float_data[2] * Math.PI / 180.0;
            endRad = startRad + sweepRad;
            radius = float_data[0];
            center.X = currentPosition.X;
            center.Y = currentPosition.Y;
            xAxis.X = center.X + radius;
            xAxis.Y = center.Y;
            yAxis.X = center.X;
            yAxis.Y = center.Y - radius;
            startAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(startRad)), scaleX * (radius * Math.Cos(startRad)));
            endAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(endRad)), scaleX * (radius * Math.Cos(endRad)));
            UserToPlotter(center, center);
            UserToPlotter(xAxis, xAxis);
            UserToPlotter(yAxis, yAxis);
            ratio = (float)Math.Abs((yAxis.Y - center.Y) / (xAxis.X - center.X));
            xAxis.X = xAxis.X - center.X;
            xAxis.Y = xAxis.Y - center.Y;
            yAxis.X = yAxis.X - center.X;
            yAxis.Y = yAxis.Y - center.Y;
            if (ratio > 1f)
            {
                startAngle += (float)(Math.PI / 2);
                endAngle += (float)(Math.PI / 2);
                axis = yAxis;
                ellipse.RatioMinorMajor = 1f / ratio;
            }
            else
            {
                axis = xAxis;
                ellipse.RatioMinorMajor = ratio;
            }
            if (startAngle < 0f)
            {
                startAngle += (float)Math.PI * 2;
            }
            startAngle %= (float)Math.PI * 2;
            if (float_data[2] < 0f)
            {
                Swap(ref startAngle, ref endAngle);
            }
            //ここから座標補正
            origin.X = currentPosition.X;
            origin.Y = currentPosition.Y;
            UserToPlotter(origin, origin);
            ellipse.CenterPoint = center;
            ellipse.StartAngle = startAngle;
            while (endAngle > startAngle)
            {
                endAngle -= (float)(Math.PI * 2);
            }
            while (endAngle < startAngle)
            {
                endAngle += (float)(Math.PI * 2);
            }

            ellipse.SweepAngle = (endAngle - startAngle);
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0));
            ellipse.AxisAngle = (float)(6.2831854820251465 + (Math.Atan2(axis.Y, axis.X) % 6.2831854820251465));
            if (ellipse.RatioMinorMajor == 1f)
            {
                if (ellipse.SweepAngle == (float)Math.PI * 2f)
                {
                    ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
                }
                else
                {
                    ellipse.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);
                }
            }
            // 楕円上の始点・終点を計算
            double majorLength = (double)Math.Abs(Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0)));
            double minorLength = majorLength * ellipse.RatioMinorMajor;
            double axisAngle = (6.2831854820251465 + Math.Atan2(axis.Y, axis.X)) % 6.2831854820251465;
            IxtadorPoint arcStart = new IxtadorPoint();
            IxtadorPoint arcEnd = new IxtadorPoint();
            arcStart.X = center.X + (float)(majorLength * Math.Cos((double)startAngle) * Math.Cos(axisAngle) - minorLength * Math.Sin((double)startAngle) * Math.Sin(axisAngle));
            arcStart.Y = center.Y + (float)(majorLength * Math.Cos((double)startAngle) * Math.Sin(axisAngle) + minorLength * Math.Sin((double)startAngle) * Math.Cos(axisAngle));
            arcEnd.X = center.X + (float)(majorLength * Math.Cos((double)endAngle) * Math.Cos(axisAngle) - minorLength * Math.Sin((double)endAngle) * Math.Sin(axisAngle));
            arcEnd.Y = center.Y + (float)(majorLength * Math.Cos((double)endAngle) * Math.Sin(axisAngle) + minorLength * Math.Sin((double)endAngle) * Math.Cos(axisAngle));
            //シェイプ生成
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            List<IxtadorPoint> list = new List<IxtadorPoint>();
            list.Add(origin);
            list.Add(arcStart);
            List<IxtadorPoint> list2 = new List<IxtadorPoint>();
            list2.Add(arcEnd);
            list2.Add(origin);
            path.StartPointOfPath = origin.Clone();
            path.SubpathList.Add(new PolylineSubpath(list));
            path.SubpathList.Add(new EllipticalArcSubpath(ellipse));
            path.SubpathList.Add(new PolylineSubpath(list2));

            // The wedge outline always goes to the output list, in polygon mode too.
            shapes.Add(path);
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (ellipse.Boundary(boundary))
            {
                minX = Math.Min(minX, boundary.LowerLeftPoint.X);
                minY = Math.Min(minY, boundary.LowerLeftPoint.Y);
                maxX = Math.Max(maxX, boundary.UpperRightPoint.X);
                maxY = Math.Max(maxY, boundary.UpperRightPoint.Y);
            }
        }

        /// <summary>
        /// ポリゴンモードの開始・終了
        /// </summary>
        private void PolygonMode()
        {
            // Parameter 0 or none opens polygon mode, 1 closes the current subpolygon and starts
            // another, 2 closes and leaves polygon mode; any other value does nothing.
            float[] float_data = ReadNumbers();
            if (float_data.Length == 0 || float_data[0] == 0)
            {
                isPolygonMode = true;
                skipNextSegment = false;
                savedPenDown = isPenDown;
                polygonBuffer.Reset();
                polygonStart.X = currentPosition.X;
                polygonStart.Y = currentPosition.Y;
            }
            else if (float_data[0] == 1)
            {
                // Closing with shapes already buffered arms the skip, and the pen is forced up for
                // the moves that follow.
                if (polygonBuffer.FirstShapes.Count > 0) skipNextSegment = true;
                isPenDown = false;
                // A closing line back to polygonStart is buffered when the pen is away from it,
                // then the snapshot records where this subpolygon ends for FillPolygon.
                if (currentPosition.X != polygonStart.X || currentPosition.Y != polygonStart.Y)
                {
                    IxtadorLine line = new IxtadorLine();
                    UserToPlotter(currentPosition, line.StartPoint);
                    UserToPlotter(polygonStart, line.EndPoint);
                    polygonBuffer.AddFirstShape(line);
                    polygonStart.X = currentPosition.X;
                    polygonStart.Y = currentPosition.Y;
                }
                polygonBuffer.SnapshotCounts();
            }
            else if (float_data[0] == 2)
            {
                isPolygonMode = false;
                isPenDown = savedPenDown;
                // Right after a close, the subpolygon is already closed and recorded, so exit adds
                // no second closing line or snapshot.
                if (!skipNextSegment)
                {
                    if (currentPosition.X != polygonStart.X || currentPosition.Y != polygonStart.Y)
                    {
                        IxtadorLine line = new IxtadorLine();
                        UserToPlotter(currentPosition, line.StartPoint);
                        UserToPlotter(polygonStart, line.EndPoint);
                        polygonBuffer.AddFirstShape(line);
                    }
                    polygonBuffer.SnapshotCounts();
                }
            }
        }

        /// <summary>
        /// 引数3点を通る中心座標と半径を算出する
        /// </summary>
        /// <param name="first">第1引数</param>
        /// <param name="second">第2引数</param>
        /// <param name="third">第3引数</param>
        /// <param name="radius">半径</param>
        /// <param name="center">中心座標</param>
        /// <returns></returns>
        private static bool CalculateCircle(IxtadorPoint first, IxtadorPoint second, IxtadorPoint third, ref float radius, IxtadorPoint center)
        {
            // num and num2 are the same determinant with opposite signs; zero means the three
            // points are collinear or repeated, and the method returns false with center and
            // radius unchanged.
            float num = (first.Y - second.Y) * (first.X - third.X) - (first.Y - third.Y) * (first.X - second.X);
            float num2 = (first.X - second.X) * (first.Y - third.Y) - (first.X - third.X) * (first.Y - second.Y);
            if (num == 0 || num2 == 0)
            { return false; }

            float num3 = first.X * first.X + first.Y * first.Y;
            float num4 = second.X * second.X + second.Y * second.Y;
            float num5 = third.X * third.X + third.Y * third.Y;
            // Circumcenter formula. For (1,0), (0,1), (-1,0): num is -2, num2 is 2, and the center
            // comes out at (0,0) with radius 1.
            center.Y = (second.X - third.X) * num3 - (first.X - third.X) * num4 + (first.X - second.X) * num5;
            center.Y = center.Y / (2 * num);
            center.X = (second.Y - third.Y) * num3 - (first.Y - third.Y) * num4 + (first.Y - second.Y) * num5;
            center.X = center.X / (2 * num2);
            radius = (float)Math.Sqrt(Math.Pow(first.X - center.X, 2.0) + Math.Pow(first.Y - center.Y, 2.0));
            return true;
        }

        /// <summary>
        /// 三点指定の円弧算出
        /// </summary>
        /// <param name="flag">相対座標フラグ</param>
        private void DrawThreePointArc(bool flag)
        {
            // The arc runs from the pen through a middle point to an end point, absolute or
            // relative to the pen, and needs four parameters; the pen ends at the last point.
            float[] float_data = ReadNumbers();
            float radius = 0f;
            float startAngle;
            float firstAngle;
            float midAngle;
            float lastAngle;
            float endAngle;
            float lastSweep;
            float midSweep;
            IxtadorPoint axis = new IxtadorPoint();
            IxtadorPoint first = new IxtadorPoint();
            IxtadorPoint mid = new IxtadorPoint();
            IxtadorPoint last = new IxtadorPoint();
            IxtadorPoint center = new IxtadorPoint();
            if (float_data.Length < 4)
            {
                return;
            }
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            first.X = currentPosition.X;
            first.Y = currentPosition.Y;
            if (flag)
            {
                mid.X = currentPosition.X + float_data[0];
                mid.Y = currentPosition.Y + float_data[1];
                last.X = currentPosition.X + float_data[2];
                last.Y = currentPosition.Y + float_data[3];
            }
            else
            {
                mid.X = float_data[0];
                mid.Y = float_data[1];
                last.X = float_data[2];
                last.Y = float_data[3];
            }
            //中心座標と半径を取得する
            CalculateCircle(first, mid, last, ref radius, center);
            lastAngle = (float)Math.Atan2((last.Y - center.Y), (last.X - center.X));
            if (lastAngle < 0f)
            {
                lastAngle = (float)(Math.PI * 2) + (lastAngle);
            }
            midAngle = (float)Math.Atan2((mid.Y - center.Y), (mid.X - center.X));
            if (midAngle < 0f)
            {
                midAngle = (float)(Math.PI * 2) + (midAngle);
            }
            firstAngle = (float)Math.Atan2((first.Y - center.Y), (first.X - center.X));
            if (firstAngle < 0f)
            {
                firstAngle = (float)(Math.PI * 2) + (firstAngle);
            }
            // Sweeps are measured counterclockwise from the first point, wrapping past 2π when
            // needed.
            if (lastAngle < firstAngle)
            {
                lastSweep = lastAngle + ((float)(Math.PI * 2) - firstAngle);
            }
            else
            {
                lastSweep = lastAngle - firstAngle;
            }
            if (midAngle < firstAngle)
            {
                midSweep = midAngle + ((float)(Math.PI * 2) - firstAngle);
            }
            else
            {
                midSweep = midAngle - firstAngle;
            }
            // If the end lies further round than the middle, the arc goes counterclockwise from 0
            // to lastSweep; otherwise clockwise, stored as the span from -(2π - lastSweep) to 0.
            // For (1,0), (0,1), (-1,0) the sweeps are π and π/2, giving a counterclockwise half
            // circle.
            if (lastSweep > midSweep)
            {//反時計回り
                startAngle = 0f;
                endAngle = (float)Math.Abs(lastSweep);
            }
            else
            {//時計回り
                startAngle = -1 * ((float)(Math.PI * 2) - lastSweep);
                endAngle = 0f;
            }
            //ここから座標補正
            first.X = first.X - center.X;
            first.Y = first.Y - center.Y;
            UserToPlotter(center, center);
            UserToPlotter(first, first);
            axis = first;
            currentPosition.X = last.X;
            currentPosition.Y = last.Y;
            // Ratio 1: unequal axis scales are not applied to three-point arcs.
            ellipse.RatioMinorMajor = 1f;
            ellipse.CenterPoint = center;
            ellipse.StartAngle = startAngle;
            while (endAngle > startAngle)
            {
                endAngle -= (float)(Math.PI * 2);
            }
            while (endAngle < startAngle)
            {
                endAngle += (float)(Math.PI * 2);
            }

            ellipse.SweepAngle = (endAngle - startAngle);
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0));
            ellipse.AxisAngle = (float)(6.2831854820251465 + (Math.Atan2(axis.Y, axis.X) % 6.2831854820251465));
            // バウンダリ
            minX = Math.Min(center.X - first.X, minX);
            minY = Math.Min(center.Y + first.Y, minY);
            maxX = Math.Max(center.X + first.X, maxX);
            maxY = Math.Max(center.Y - first.Y, maxY);
            if (!isPolygonMode)
            {
                shapes.Add(ellipse);
            }
            else
            {
                skipNextSegment = false;
                if (isPenDown)
                {
                    polygonBuffer.AddFirstShape(ellipse);
                }
                else
                {
                    polygonBuffer.AddSecondShape(ellipse);
                }
            }
        }

        /// <summary>
        /// ポリゴンバッファの外形を出力
        /// </summary>
        private void EdgePolygon()
        {
            // Outputs the buffered pen-down shapes themselves and leaves the buffer intact, so
            // repeating the command outputs them again.
            int num = 0;
            while (num < polygonBuffer.FirstShapes.Count)
            {
                IxtadorShape shape = polygonBuffer.FirstShapes[num];
                shapes.Add(shape);
                num++;
            }
        }

        /// <summary>
        /// 扇形の塗りつぶし生成
        /// </summary>
        private void FillWedge()
        {
            // Same geometry as EdgeWedge, but the wedge is output as the arc plus two triangles
            // through the center and both arc end points, and those three shapes also bound a
            // hatch unless the fill type is Auto.
            float[] float_data = ReadNumbers();
            if (float_data.Length < 3)
            {
                return;
            }
            float radius;
            float ratio;
            float startAngle;
            float endAngle;
            float startRad;
            float sweepRad;
            float endRad;
            IxtadorPoint axis = new IxtadorPoint();
            IxtadorPoint center = new IxtadorPoint();
            IxtadorPoint xAxis = new IxtadorPoint();
            IxtadorPoint yAxis = new IxtadorPoint();
            IxtadorPoint origin = new IxtadorPoint();

            // 0.017453292 is π/180, converting the degree parameters to radians.
            startRad = float_data[1] * 0.017453292f;
            sweepRad = float_data[2] * 0.017453292f;
            radius = float_data[0];
            endRad = startRad + sweepRad;
            center.X = currentPosition.X;
            center.Y = currentPosition.Y;
            xAxis.X = center.X + radius;
            xAxis.Y = center.Y;
            yAxis.X = center.X;
            yAxis.Y = center.Y - radius;
            IxtadorEllipticalArc ellipse = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            startAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(startRad)), scaleX * (radius * Math.Cos(startRad)));
            endAngle = (float)Math.Atan2(scaleY * (radius * Math.Sin(endRad)), scaleX * (radius * Math.Cos(endRad)));
            UserToPlotter(center, center);
            UserToPlotter(xAxis, xAxis);
            UserToPlotter(yAxis, yAxis);
            ratio = (float)Math.Abs((yAxis.Y - center.Y) / (xAxis.X - center.X));
            xAxis.X = xAxis.X - center.X;
            xAxis.Y = xAxis.Y - center.Y;
            yAxis.X = yAxis.X - center.X;
            yAxis.Y = yAxis.Y - center.Y;
            if (ratio > 1f)
            {
                startAngle += (float)(Math.PI / 2);
                endAngle += (float)(Math.PI / 2);
                axis = yAxis;
                ellipse.RatioMinorMajor = 1f / ratio;
            }
            else
            {
                axis = xAxis;
                ellipse.RatioMinorMajor = ratio;
            }
            ellipse.CenterPoint = center;
            if (startAngle < 0f)
            {
                startAngle += (float)Math.PI * 2;
            }
            startAngle %= (float)Math.PI * 2;
            if (float_data[2] < 0f)
            {//右回り
                Swap(ref startAngle, ref endAngle);
            }
            //ここから座標補正
            origin.X = currentPosition.X;
            origin.Y = currentPosition.Y;
            UserToPlotter(origin, origin);
            ellipse.CenterPoint = center;
            ellipse.StartAngle = startAngle;
            while (endAngle > startAngle)
            {
                endAngle -= (float)Math.PI * 2;
            }
            while (endAngle < startAngle)
            {
                endAngle += (float)Math.PI * 2;
            }

            ellipse.SweepAngle = (endAngle - startAngle);
            ellipse.MajorLength = (float)Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0));
            ellipse.AxisAngle = (float)(6.2831854820251465 + (Math.Atan2(axis.Y, axis.X) % 6.2831854820251465));
            //点と直線の交点計算
            //点の座標は始点を楕円座標にしたもの
            double majorLength = (double)Math.Abs(Math.Sqrt(Math.Pow(axis.X, 2.0) + Math.Pow(axis.Y, 2.0)));
            double minorLength = majorLength * ellipse.RatioMinorMajor;
            //cos楕円の角度 * cos開始位置の角度 - sin楕円の角度 * sin開始位置の角度
            IxtadorPoint point1 = new IxtadorPoint();
            // The end points use ellipse.AxisAngle, which lies in (π, 3π]; sine and cosine are
            // periodic, so this matches the normalised angle used in EdgeWedge.
            point1.X = (float)(center.X + majorLength * Math.Cos((double)startAngle) * Math.Cos((double)ellipse.AxisAngle) - minorLength * Math.Sin((double)startAngle) * Math.Sin((double)ellipse.AxisAngle));
            point1.Y = (float)(center.Y + majorLength * Math.Cos((double)startAngle) * Math.Sin((double)ellipse.AxisAngle) + minorLength * Math.Sin((double)startAngle) * Math.Cos((double)ellipse.AxisAngle));
            IxtadorPoint point2 = new IxtadorPoint();
            point2.X = (float)(center.X + majorLength * Math.Cos((double)endAngle) * Math.Cos((double)ellipse.AxisAngle) - minorLength * Math.Sin((double)endAngle) * Math.Sin((double)ellipse.AxisAngle));
            point2.Y = (float)(center.Y + majorLength * Math.Cos((double)endAngle) * Math.Sin((double)ellipse.AxisAngle) + minorLength * Math.Sin((double)endAngle) * Math.Cos((double)ellipse.AxisAngle));

            //シェイプ生成
            IxtadorPolyline path1 = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            path1.Vertices.Add(origin);
            path1.Vertices.Add(point1);
            path1.Vertices.Add(point2);
            IxtadorPolyline path2 = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            path2.Vertices.Add(point2);
            path2.Vertices.Add(origin);
            path2.Vertices.Add(point1);
            IxtadorShape[] array = new IxtadorShape[3];
            array[0] = ellipse;
            array[1] = path1;
            array[2] = path2;
            // The output list gets the arc, path2, then path1, while the hatch array holds the
            // arc, path1, then path2.
            shapes.Add(ellipse);
            shapes.Add(path2);
            shapes.Add(path1);
            IxtadorRectangle boundary = new IxtadorRectangle();
            if (ellipse.Boundary(boundary))
            {
                minX = Math.Min(minX, boundary.LowerLeftPoint.X);
                minY = Math.Min(minY, boundary.LowerLeftPoint.Y);
                maxX = Math.Max(maxX, boundary.UpperRightPoint.X);
                maxY = Math.Max(maxY, boundary.UpperRightPoint.Y);
            }
            if (fillMode != ScaleMode.Auto)
            {
                AddFilledShapes(array);
            }
        }

        /// <summary>
        /// ポリゴンバッファの塗りつぶし生成
        /// </summary>
        private void FillPolygon()
        {
            // Each subpolygon close recorded two counts, read here as the FirstShapes end then the
            // SecondShapes end. Shapes from the previous ends up to these form one hatch boundary:
            // snapshots (3,1) and (5,1) give FirstShapes 0 to 2 with SecondShapes 0, then
            // FirstShapes 3 and 4 alone.
            int firstStart = 0;
            int secondStart = 0;
            int firstEnd = 0;
            int secondEnd = 0;
            IEnumerator<int> enumerator = polygonBuffer.GetSnapshotEnumerator();
            while (enumerator.MoveNext())
            {
                firstEnd = enumerator.Current;
                enumerator.MoveNext();
                secondEnd = enumerator.Current;
                IxtadorShape[] array = new IxtadorShape[firstEnd - firstStart + (secondEnd - secondStart)];
                int index = 0;
                for (int i = firstStart; i < firstEnd; i++)
                {
                    array[index] = polygonBuffer.FirstShapes[i];
                    index++;
                }
                for (int j = secondStart; j < secondEnd; j++)
                {
                    array[index] = polygonBuffer.SecondShapes[j];
                    index++;
                }
                // With fill type Auto the loop still walks every snapshot but adds nothing.
                if (fillMode != ScaleMode.Auto)
                {
                    AddFilledShapes(array);
                }
                firstStart = firstEnd;
                secondStart = secondEnd;
            }
        }

        /// <summary>
        /// ベジエ曲線生成
        /// </summary>
        /// <param name="flag">相対座標フラグ</param>
        private void DrawBezier(bool flag)
        {
            // Needs six parameters per cubic segment: two control points and an end point.
            // Relative values are offsets from the pen at the start of that segment, and the pen
            // moves to each segment's end.
            float[] float_data = ReadNumbers();
            if (float_data.Length < 6)
            {
                return;
            }
            for (int i = 0; i < float_data.Length; i += 6)
            {
                IxtadorBezierPath path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                IxtadorPoint[] array = new IxtadorPoint[]
                {
                    new IxtadorPoint(),
                    new IxtadorPoint(),
                    new IxtadorPoint(),
                    new IxtadorPoint()
                };
                array[0].X = currentPosition.X;
                array[0].Y = currentPosition.Y;
                if (flag)
                {
                    array[1].X = currentPosition.X + float_data[i];
                    array[1].Y = currentPosition.Y + float_data[i + 1];
                    array[2].X = currentPosition.X + float_data[i + 2];
                    array[2].Y = currentPosition.Y + float_data[i + 3];
                    array[3].X = currentPosition.X + float_data[i + 4];
                    array[3].Y = currentPosition.Y + float_data[i + 5];
                }
                else
                {
                    array[1].X = float_data[i];
                    array[1].Y = float_data[i + 1];
                    array[2].X = float_data[i + 2];
                    array[2].Y = float_data[i + 3];
                    array[3].X = float_data[i + 4];
                    array[3].Y = float_data[i + 5];
                }
                IxtadorPoint[] array2 = array;
                for (int j = 0; j < array2.Length; j++)
                {
                    IxtadorPoint item = array2[j];
                    // The path holds these same point objects, so the in-place conversion below
                    // also converts the path's control points.
                    path.ControlPoints.Add(item);
                }
                // The pen is updated before the conversion because array[3] holds plotter units
                // afterwards.
                currentPosition.X = array[3].X;
                currentPosition.Y = array[3].Y;
                UserToPlotter(array[0], array[0]);
                UserToPlotter(array[1], array[1]);
                UserToPlotter(array[2], array[2]);
                UserToPlotter(array[3], array[3]);
                IxtadorPoint[] array3 = array;
                for (int k = 0; k < 4; k++)
                {
                    IxtadorPoint item2 = array3[k];
                    minX = Math.Min(item2.X, minX);
                    maxX = Math.Max(item2.X, maxX);
                    minY = Math.Min(item2.Y, minY);
                    maxY = Math.Max(item2.Y, maxY);
                }
                // Same routing as the arc handlers: output list, or the pen-down or pen-up buffer
                // list in polygon mode.
                if (!isPolygonMode)
                {
                    shapes.Add(path);
                }
                else
                {
                    skipNextSegment = false;
                    if (isPenDown)
                    {
                        polygonBuffer.AddFirstShape(path);
                    }
                    else
                    {
                        polygonBuffer.AddSecondShape(path);
                    }
                }
            }
        }
        #endregion

        #region プライベートメソッド（Readの実装クラス）
        /// <summary>
        /// ファイル読み込みの実装
        /// </summary>
        private void ReadPlotData()
        {
            try
            {
                // The bounding box and plotter state are reset and a fresh layer is added to the
                // document before any command is read.
                ResetBoundary();    // バウンダリ初期化
                InitializeState();    // 状態 初期化
                IxtadorLayer layer = new IxtadorLayer();
                DocumentOfShapes.LayerList.Add(layer);
                //
                // 前回値を使用しているため、値を設定しておく必要がある
                //
                DocumentOfShapes.Units = new Unit(UnitType.Unitless, 1016, StringTable.A(7406));
                int p = -1;
                int ch;

                // Each loop pass handles one escape sequence or one command with its parameters,
                // then peeks again to detect end of stream.
                ch = reader.Peek();
                while (ch != -1)
                {
                    // Cancellation is checked once per command; after a cancel the loop exits and
                    // the shapes parsed so far are still added to the layer.
                    if (null != FileReaderContext)
                    if (FileReaderContext.IsCanceled == true)
                    {
                        break;
                    }

                    // ESC starts a sequence that ReadCommand would otherwise read as data, so it
                    // is skipped first.
                    if (ch == 27)
                    {
                        ReadEscape();
                        ch = reader.Peek();
                        continue;
                    }

                    p = ReadCommand();
                    if (p == -1) break;

                    // Every command except pen-down and the two plot commands closes the open
                    // polyline first, pen-up included; a polyline therefore spans only an unbroken
                    // run of those commands.
                    switch (p)
                    {
                        case CommandPenDown:
                        case CommandPlotRelative:
                        case CommandPlotAbsolute:
                            // 作成中のポリラインを継続する
                            break;
                        default:
                            FlushPolyline();
                            isPolylineOpen = false;
                            polylineSegmentCount = 0;
                            break;
                    }

                    switch (p)
                    {
                        case CommandArcAbsolute: DrawArc(false); break;
                        case CommandArcRelative: DrawArc(true); break;
                        case CommandArcThreePointAbsolute: DrawThreePointArc(false); break;
                        case CommandBezierRelative: DrawBezier(true); break;
                        case CommandBezierAbsolute: DrawBezier(false); break;
                        case CommandCircle: DrawCircle(); break;
                        case CommandEdgeRectangleAbsolute: EdgeRectangle(false); break;
                        case CommandEdgePolygon: EdgePolygon(); break;
                        case CommandEdgeRectangleRelative: EdgeRectangle(true); break;
                        case CommandEdgeWedge: EdgeWedge(); break;
                        case CommandFillPolygon: FillPolygon(); break;
                        case CommandFillType: SetFillType(); break;
                        case CommandInitialize: InitializeState(); break;
                        case CommandInputP1P2: InputP1P2(); break;
                        case CommandInputWindow: break;     // 未対応命令
                        case CommandLineType: break;     // 未対応命令
                        // The plot commands fix the absolute or relative mode, which the pen-down
                        // and pen-up commands then reuse for their own parameters.
                        case CommandPlotAbsolute: isRelative = false; PlotLine(isRelative); break;
                        case CommandPenDown: isPenDown = true; PlotLine(isRelative); break;
                        case CommandPolylineEncoded: ReadEncodedPolyline(); break;
                        case CommandPolygonMode: PolygonMode(); break;
                        case CommandPlotRelative: isRelative = true; PlotLine(isRelative); break;
                        case CommandPenUp: isPenDown = false; PlotLine(isRelative); break;
                        case CommandPenWidth: SetPenWidth(); break;
                        case CommandFillRectangleAbsolute: FillRectangle(false); break;
                        case CommandFillRectangleRelative: FillRectangle(true); break;
                        case CommandArcThreePointRelative: DrawThreePointArc(true); break;
                        case CommandScale: SetScale(); break;
                        case CommandSelectPen: SelectPen(); break;
                        case CommandFillWedge: FillWedge(); break;
                        default:
                            break;
                    }
                    ch = reader.Peek();
                }

                // Emits a polyline still open at end of stream before the shapes are copied to the
                // layer.
                FlushPolyline();
                polylineSegmentCount = 0;
                isPolylineOpen = false;

                foreach (IxtadorShape shape in shapes)
                {
                    layer.ShapeList.Add(shape);
                }

            }
            catch (Exception)
            {
                // Rethrows unchanged, so ReadDocument and ReadFile see the original exception.
                throw;
            }
        }

        /// <summary>
        /// ファイルReadの実体
        /// </summary>
        /// <returns>true:読み込み完了 / false:キャンセル</returns>
        private bool ReadDocument()
        {
            // 読み込み状態を確認するフラグ
            bool flag = true;

            // Without a target document nothing is read and a FileReadingException is thrown.
            if (DocumentOfShapes != null)
            {
                try
                {
                    ReadPlotData();
                    if (null != FileReaderContext)
                    if (FileReaderContext.IsCanceled == true)
                    {
                        // A cancel during parsing is reported as false even though the partial
                        // shapes were already added.
                        flag = false;
                    }
                }
                catch (FileReadingException)
                {
                    throw;
                }
            }
            else
            {
                throw new FileReadingException(StringTable.A(3273));
            }
            // Reached only after ReadPlotData returns; an exception skips it and leaves the reader
            // for Dispose or the next ReadFile to close.
            if (reader != null) reader.Close();
            return flag;
        }

        #endregion

        #region Readの実装メソッド
        /// <summary>
        /// ファイル名を指定してファイル読み込みを実行します。
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>true:読み込み正常 / false:読み込み不正</returns>
        protected override bool ReadFile(string filePath)
        {
            // 処理結果
            bool isSuccess = false;

            // ストリームクローズ
            if (reader != null) reader.Close();

            // A missing file returns false without reading; an existing file is decoded with the
            // system default encoding.
            try
            {
                // ファイルの存在を確認する
                if (File.Exists(filePath))
                {
                    // ストリームファイル
                    reader = new StreamReader(filePath, Encoding.Default);

                    // ファイル読み込み
                    isSuccess = ReadDocument();
                }
            }
            catch (IOException)
            {
                // Rethrows so the caller sees the I/O failure.
                throw;
            }

            // 処理結果
            return isSuccess;
        }

        /// <summary>
        /// ストリームからファイル読み込みを実行します。
        /// </summary>
        /// <param name="stream">ファイル読み込み用のストリーム</param>
        /// <returns>true:読み込み正常 / false:読み込み不正</returns>
        protected override bool ReadFile(Stream stream)
        {
            // 読み込み状態を確認するフラグ
            bool flag = false;

            // ストリームクローズ
            if (reader != null)
            {
                // Closes the reader of an earlier read before wrapping the new stream.
                reader.Close();
            }
            try
            {
                // ストリームファイル
                reader = new StreamReader(stream);

                // ファイル読み込み
                flag = ReadDocument();
            }
            catch (IOException)
            {
                // Rethrows so the caller sees the I/O failure.
                throw;
            }
            return flag;
        }

        #region 破棄実行
        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            // デストラクタの呼出しGC抑制
            Dispose(true);  // trueが破棄を通知する
            // The finalizer has nothing more to do after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理の共通処理
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // check
            if (!this.disposed)
            {
                // The reader is disposed only on an explicit Dispose, not from the finalizer; the
                // flag is set in both cases.
                if (disposing)
                {
                    // managed objectの破棄
                    if (null != reader)
                    {
                        reader.Dispose();
                    }
                }
            }
            this.disposed = true;
        }

        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~PltReader()
        {
            // Passes false so the finalizer does not touch the reader.
            Dispose(false);
        }
        #endregion

        #endregion
    }
}
