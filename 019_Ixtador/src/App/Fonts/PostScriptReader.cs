/*
 * Reads a PostScript drawing file from a StreamReader and builds layers, paths, groups and text
 * shapes on a ShapeDocument. ReadFile reads the header comments for version, unit, bounds,
 * description and creation time, then the body, where ReadPage turns each page section into one
 * layer. Segment operators extend a shared current point, and BuildPath assembles the pending
 * segments into paths at each moveto, compound end or page end. Text blocks are parsed into
 * TextStyle2 runs that CreateTexts merges into RTF text shapes. Runs whose font is not installed
 * are parked in UnprocessedTextList, with cloned styles at the same index of textStyleLists, and
 * OnAfterPostProcessedData positions them later.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace App.Fonts
{
    /// <summary>
    /// All parse state for one file lives in fields. No member clears the font caches, the
    /// deferred-text lists or the unsupported-shape list, so they keep growing across every text
    /// block and page the instance reads.
    /// </summary>
    internal sealed class PostScriptReader : IPSReader
    {
        /// <summary>
        /// Compared with squared coordinate differences, so a step counts as zero length when its X
        /// and Y differences are each at most about 1e-5 in size.
        /// </summary>
        private const double Tolerance = 1e-10;
        /// <summary>
        /// Pen position shared by MoveTo and the three segment builders. Each segment starts from a
        /// clone of it and then moves it to the segment's end, so segments have to be handled in
        /// file order. Coordinates stored here are already multiplied by scale.
        /// </summary>
        private IxtadorPoint currentPoint;
        /// <summary>
        /// Template for new text runs: every text block and every flushed run starts from a clone
        /// of it. CreateTexts, CreatePathText and CreateVerticalText replace it with a Reset clone
        /// of the last style they used, so whatever Reset keeps carries into the next text block.
        /// </summary>
        private TextStyle2 textStyle;
        private ShapeDocument document;
        private StreamReader reader;
        private AIFileInformation fileInformation;
        /// <summary>
        /// Receives a formatted log message for each segment or moveto line with the wrong operand
        /// count. It has to be set through SetErrorInformation before such a line is read.
        /// </summary>
        private ErrorInformationEventArgs errorInformation;
        /// <summary>
        /// Filled only by ReadPage. ReadBody checks it after the body ends to decide whether the
        /// unsupported-shape notification is raised.
        /// </summary>
        private List<string> unsupportedShapes;
        /// <summary>
        /// Cache of fonts resolved by FindFont, searched by PostScript name, so each name goes
        /// through the file-name lookup and availability check at most once.
        /// </summary>
        private List<FontPropertyType> fonts;
        /// <summary>
        /// Cache used by MapTextHeight, holding size, face name and mapped height together. Sizes
        /// are matched by exact float equality.
        /// </summary>
        private List<TextPropertyType> textProperties;
        /// <summary>
        /// Parallel to unprocessedTexts: entry i holds the cloned styles for
        /// UnprocessedTextList[i]. Only CreateUnprocessedText appends, and it appends to both
        /// lists, which keeps the indexes aligned for OnAfterPostProcessedData.
        /// </summary>
        private List<List<TextStyle2>> textStyleLists;
        private List<UnprocessedText> unprocessedTexts;
        /// <summary>
        /// Face names already found not to be installed. CheckFontAvailability consults this list
        /// and availableFonts before calling FileConversionUtil.IsFontExist, so each name is probed
        /// once.
        /// </summary>
        private List<string> unavailableFonts;
        private List<string> availableFonts;
        /// <summary>
        /// Checked by ReadHeader after each header line and by ReadFile before the body.
        /// CheckFileVersion sets it before throwing.
        /// </summary>
        private bool terminateReading;
        /// <summary>
        /// Makes AddCharacterSettings raise the hatch request at most once per reader. It only
        /// flips once a NotificationRequesting handler exists, so text read before any handler is
        /// attached does not use up the request.
        /// </summary>
        private bool hatchPatternsRequested;
        /// <summary>
        /// Hatch patterns deep-cloned onto every character setting. They are replaced by the
        /// handler's list only when that list is non-empty; otherwise the empty list from the
        /// constructor stays.
        /// </summary>
        private IList<HatchPattern> hatchPatterns;
        /// <summary>
        /// Incremented by ReadLine after each successful read, so while a line is handled it equals
        /// that line's 1-based position. Log messages are formatted with it.
        /// </summary>
        private long lineNumber;
        private FileReaderAsyncContext asyncContext;
        /// <summary>
        /// Unit factor chosen by SetUnit from the header; it stays 1 when the header has no unit
        /// line. Path coordinates are multiplied by it as they are parsed, while text shapes are
        /// built from unscaled style positions and then scaled by it as a whole.
        /// </summary>
        private float scale;
        /// <summary>
        /// Backing delegate for NotificationRequesting. It is raised for a rejected version, for
        /// the unsupported-shape list and for the one-time hatch request.
        /// </summary>
        private EventHandler<EventArgs> notificationRequesting;

        /// <summary>
        /// Starts with empty caches, a point-text template style and scale 1. The point unit is
        /// applied separately by SetDocument.
        /// </summary>
        public PostScriptReader()
        {
            currentPoint = new IxtadorPoint();
            fileInformation = new AIFileInformation();
            unsupportedShapes = new List<string>();
            fonts = new List<FontPropertyType>();
            textProperties = new List<TextPropertyType>();
            textStyleLists = new List<List<TextStyle2>>();
            unprocessedTexts = new List<UnprocessedText>();
            unavailableFonts = new List<string>();
            availableFonts = new List<string>();
            textStyle = new TextStyle2(TextType.PointText);
            hatchPatterns = new List<HatchPattern>();
            scale = 1f;
        }

        /// <summary>
        /// Header data gathered by ReadHeader. Bounding box values are stored as read, without
        /// being multiplied by scale.
        /// </summary>
        public FileInformation FileInfo => fileInformation;

        /// <summary>
        /// Texts whose font was not installed when they were built. Each shape is already in a
        /// layer, but it has no location until OnAfterPostProcessedData runs.
        /// </summary>
        public IList<UnprocessedText> UnprocessedTextList => unprocessedTexts;

        /// <summary>
        /// These are the same list instances that CheckFontAvailability fills, so callers see face
        /// names as they are resolved.
        /// </summary>
        public IList<string> UnavailableFonts => unavailableFonts;

        public IList<string> AvailableFonts => availableFonts;

        /// <summary>
        /// Explicit accessors over a private field let the class test and invoke the delegate
        /// directly, as AddCharacterSettings does before building the hatch request arguments.
        /// </summary>
        public event EventHandler<EventArgs> NotificationRequesting
        {
            add => notificationRequesting += value;
            remove => notificationRequesting -= value;
        }

        public void OnAfterPreprocessedData()
        {
        }

        /// <summary>
        /// Second pass over deferred texts. Each entry's first style takes the height and face name
        /// of its first character. Horizontal entries are then positioned by ApplyTextTransform.
        /// Vertical entries are gathered into a column while their position matches the column's
        /// first entry, and LayoutVerticalTexts lays the column out when a different position, a
        /// horizontal entry or the end of the list closes it. Cancellation stops the loop and
        /// leaves later entries unplaced. Each entry needs at least one style and one character.
        /// </summary>
        public void OnAfterPostProcessedData()
        {
            List<IxtadorText> verticalTexts = new List<IxtadorText>();
            List<TextStyle2> verticalStyles = new List<TextStyle2>();
            bool hasVerticalLocation = false;
            IxtadorPoint verticalLocation = new IxtadorPoint();
            int index = 0;
            // One counter indexes both textStyleLists and UnprocessedTextList, which works because
            // CreateUnprocessedText always appends to both.
            while (index < textStyleLists.Count)
            {
                if (asyncContext != null && asyncContext.IsCanceled)
                {
                    break;
                }

                IxtadorText text = UnprocessedTextList[index].Text;
                List<TextStyle2> styles = textStyleLists[index];
                // The stored character height becomes RiseOffset, which GetLineHeight multiplies
                // the font's ascent and descent ratios by. A deferred text is therefore placed
                // with the height recorded when it was parked.
                styles[0].RiseOffset = UnprocessedTextList[index].Characters[0].TextHeight;
                styles[0].SetFaceName(UnprocessedTextList[index].Characters[0].FontFaceName);
                if (styles[0].TextType == TextType.VerticalPointText || styles[0].TextType == TextType.VerticalAreaText || styles[0].TextType == TextType.VerticalPathText)
                {
                    // 縦書きの場合はX座標が同じ文字列を集約して処理する
                    if (!hasVerticalLocation)
                    {
                        // The first vertical entry fixes the column position. Every later vertical
                        // entry is compared with EqualXY and either joins the column or closes it.
                        verticalLocation = styles[0].Position;
                        hasVerticalLocation = true;
                    }
                    if (verticalLocation.EqualXY(styles[0].Position))
                    {
                        verticalTexts.Add(text);
                        verticalStyles.Add(styles[0]);
                    }
                    else if (verticalTexts.Count > 0)
                    {
                        // A position change lays out the finished column, then starts a new column
                        // that holds only this entry, at its position.
                        LayoutVerticalTexts(verticalStyles, verticalTexts);
                        verticalTexts.Clear();
                        verticalStyles.Clear();
                        verticalTexts.Add(text);
                        verticalStyles.Add(styles[0]);
                        verticalLocation = styles[0].Position;
                    }
                }
                else
                {
                    // A horizontal entry first closes any open column, so columns are laid out in
                    // list order. It also clears hasVerticalLocation so the next vertical entry
                    // starts a fresh column.
                    if (verticalTexts.Count > 0)
                    {
                        LayoutVerticalTexts(verticalStyles, verticalTexts);
                        verticalTexts.Clear();
                        verticalStyles.Clear();
                        hasVerticalLocation = false;
                    }
                    // 文字列先頭がスペースの場合
                    if (styles[0].Text[0] == ' ')
                    {
                        // A leading space moves the start right by the face's space width from
                        // GetSpaceWidth. Text[0] requires the first style's text to be non-empty.
                        styles[0].Position.X += GetSpaceWidth(styles[0]);
                    }
                    ApplyTextTransform(styles[0], text);
                }
                index++;
            }
            // The last column has no following entry to close it, so it is laid out here.
            if (verticalTexts.Count > 0)
            {
                LayoutVerticalTexts(verticalStyles, verticalTexts);
            }
        }

        /// <summary>
        /// The header comes first because it runs the version check and sets the unit and scale the
        /// body uses. A rejected version throws out of ReadHeader, and a terminate request made
        /// during the header skips the body.
        /// </summary>
        public void ReadFile()
        {
            ReadHeader(); // AIファイルの確認・ヘッダー情報の取得
            if (!terminateReading)
                ReadBody(); // 図形データ部分の読込み
        }

        public void SetErrorInformation(ErrorInformationEventArgs eventArg)
        {
            errorInformation = eventArg;
        }

        public void SetTerminateReading(bool terminate)
        {
            terminateReading = terminate;
        }

        /// <summary>
        /// Points with a value of 72 are the default. A unit line in the header later replaces them
        /// through SetUnit, which also writes to this document, so SetDocument must come before
        /// ReadFile.
        /// </summary>
        public void SetDocument(ShapeDocument document)
        {
            this.document = document;
            this.document.Units = new Unit(UnitType.Point, 72f, StringTable.A(7901));
        }

        public void SetReader(StreamReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Cancellation is polled per line in ReadBody and ReadPage and per entry in
        /// OnAfterPostProcessedData. The text block readers do not poll it, so a text block is
        /// always read to its end.
        /// </summary>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            asyncContext = context;
        }

        /// <summary>ファイルヘッダー部分の情報を取得する</summary>
        private void ReadHeader()
        {
            // Loops one line at a time until a key sets done. There is no end-of-stream test: at
            // end of stream ReadLine returns null, which goes straight to TrimEnd. Each line is
            // split at its first colon, so "Name: 1 2" gives key "Name" and value " 1 2". With no
            // colon, IndexOf returns -1, so the whole line is used both as key and, through
            // Substring(0), as value.
            string line = string.Empty;
            string version = string.Empty;
            string key = string.Empty;
            string value = string.Empty;
            bool done = false;
            bool hasBoundingBox = false;
            int index;
            List<string> tokens = new List<string>();
            while (!done)
            {
                line = ReadLine();
                // 行末の空白を削除する
                line = line.TrimEnd();
                index = line.IndexOf(':');
                if (index > 0)
                {
                    key = line.Substring(0, index);
                }
                else
                {
                    key = line;
                }
                value = line.Substring(index + 1);
                tokens.Clear();

                if (key == StringTable.A(7435))
                {
                    done = true;
                }
                else if (key == StringTable.A(7462))
                {
                    // 文字列より数値文字だけ抜出す
                    bool found = false;
                    version = string.Empty;
                    foreach (char character in value)
                    {
                        int code = character;
                        if ((code >= 48 && code <= 57) || character == '.')
                        {
                            version += character;
                            found = true;
                        }
                        else if (found)
                        {
                            break;
                        }
                    }
                    // May raise a notification and throw FileReadingException, which ends the read
                    // from inside this loop.
                    CheckFileVersion(version);
                }
                else if (key == StringTable.A(7481))
                {
                    // Trimmed because SetUnit compares the whole string for exact equality.
                    value = value.Trim();
                    SetUnit(value);
                }
                else if (key == StringTable.A(7512))
                {
                    // Four space-separated numbers are read as minimum X, minimum Y, maximum X and
                    // maximum Y. Fewer tokens make the indexer throw, and unparsable ones become 0
                    // through ParseFloat. hasBoundingBox gives this key precedence over the second
                    // bounding key below.
                    hasBoundingBox = true;
                    tokens.AddRange(value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    fileInformation.BoundaryMinPoint = new IxtadorPoint(ParseFloat(tokens[0]), ParseFloat(tokens[1]));
                    fileInformation.BoundaryMaxPoint = new IxtadorPoint(ParseFloat(tokens[2]), ParseFloat(tokens[3]));
                }
                else if (key == StringTable.A(7549))
                {
                    // The second bounding key is used only if the first has not been seen yet. If
                    // it comes first, a later first key still overwrites it, because that branch
                    // does not check the flag.
                    if (!hasBoundingBox)
                    {
                        tokens.AddRange(value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                        fileInformation.BoundaryMinPoint = new IxtadorPoint(ParseFloat(tokens[0]), ParseFloat(tokens[1]));
                        fileInformation.BoundaryMaxPoint = new IxtadorPoint(ParseFloat(tokens[2]), ParseFloat(tokens[3]));
                    }
                }
                else if (key == StringTable.A(7576))
                {
                    SetFileDescription(value);
                }
                else if (key == StringTable.A(7591))
                {
                    // The value is split on colon, space, slash and parentheses, and the first
                    // five tokens are taken as month, day, year, hour and minute, with seconds set
                    // to 0. Fewer than five tokens, or any token that is not an integer, leaves
                    // FileCreatedOn unset. Integers outside DateTime's ranges make its constructor
                    // throw.
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    int hour = 0;
                    int minute = 0;
                    bool parsed = true;
                    tokens.AddRange(value.Split(new char[] { ':', ' ', '/', '(', ')' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens.Count >= 5)
                    {
                        parsed = TryParseInt(tokens[0], ref month);
                        if (parsed)
                        {
                            parsed = TryParseInt(tokens[1], ref day);
                        }
                        if (parsed)
                        {
                            parsed = TryParseInt(tokens[2], ref year);
                        }
                        if (parsed)
                        {
                            parsed = TryParseInt(tokens[3], ref hour);
                        }
                        if (parsed)
                        {
                            parsed = TryParseInt(tokens[4], ref minute);
                        }
                        if (parsed)
                        {
                            fileInformation.FileCreatedOn = new DateTime(year, month, day, hour, minute, 0);
                        }
                    }
                }

                // Checked once per line, after that line's key has been handled.
                if (terminateReading)
                    return;
            }
        }

        /// <summary>図形データ部分を読み込む</summary>
        private void ReadBody()
        {
            // Scans body lines until the end line. A page start line hands control to ReadPage,
            // which consumes lines up to its own end line, so other lines between pages are
            // ignored. Unsupported shape names collected by all pages are reported in one
            // notification after the loop, and only when there is at least one.
            bool done = false;
            string line;
            UnsupportedShapeEventArgs eventArgs;

            while (!done)
            {
                // Cancellation leaves the loop, but the unsupported-shape notification below still
                // runs.
                if (asyncContext != null)
                {
                    if (asyncContext.IsCanceled)
                        break;
                }

                line = ReadLine();
                line = line.TrimEnd();
                if (line == StringTable.A(7620))
                {
                    done = true;
                }
                else if (line == StringTable.A(7631))
                {
                    ReadPage();
                }
            }

            eventArgs = new UnsupportedShapeEventArgs();
            if (unsupportedShapes.Count > 0)
            {
                eventArgs.SetUnsupportedShapeTypeList(unsupportedShapes);
                notificationRequesting?.Invoke(this, eventArgs);
            }
        }

        /// <summary>ページ内の図形定義を読み込む</summary>
        private void ReadPage()
        {
            // Each line is split at its last space: the last word is the operator and everything
            // before it is the operands. Segment operators add lines or curves to shapes. MoveTo
            // and FinishCompoundPath turn the pending shapes into paths, using the closed and
            // invisible flags set by the operators seen since. ReadTextObject reads a text block
            // to its end. When the page end line arrives, any pending shapes become one last path.
            bool done = false;
            bool compound = false;
            bool closed = false;
            bool invisible = false;
            string line;
            string op;
            string operands = string.Empty;
            int index;

            // This first path only receives segments drawn before any accepted moveto; MoveTo
            // replaces it with a new path for each subpath start.
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorLayer layer = new IxtadorLayer();
            IxtadorShape shape = null;
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            List<IxtadorPath> paths = new List<IxtadorPath>();
            IList<IxtadorShape> textShapes = new List<IxtadorShape>();

            while (!done)
            {
                if (asyncContext != null)
                {
                    if (asyncContext.IsCanceled)
                        break;
                }
                line = ReadLine();
                line = line.TrimEnd();
                // Reaching the end line adds the layer to the document right away. The path built
                // after the loop is still added to this same layer object, and the rest of this
                // iteration also runs on the end line.
                if (line == StringTable.A(7662))
                {
                    done = true;
                    document.LayerList.Add(layer);
                }

                // A line without a space becomes an operator with no new operands, and operands
                // keeps the previous line's text.
                index = line.LastIndexOf(' ');
                op = line.Substring(index + 1);
                if (index != -1)
                {
                    operands = line.Substring(0, index);
                }

                if (op == StringTable.A(7693))
                {
                    SetLayerName(operands, layer);
                }
                else if (op == StringTable.A(7698))
                {
                    SetLayerFlags(operands, layer);
                }
                else if (op == StringTable.A(7703) || op == StringTable.A(6214))
                {
                    // Operands containing '%' are skipped for all segment operators, so no segment
                    // is made and currentPoint stays where it was.
                    if (operands.IndexOf('%') < 0)
                    {
                        shape = CreateLine(operands);
                    }
                }
                else if (op == StringTable.A(3990) || op == StringTable.A(7706))
                {
                    if (operands.IndexOf('%') < 0)
                    {
                        shape = CreateBezier(operands);
                    }
                }
                else if (op == StringTable.A(7709) || op == StringTable.A(7712) || op == StringTable.A(7715) || op == StringTable.A(7718))
                {
                    if (operands.IndexOf('%') < 0)
                    {
                        // Each of these four operators takes a control point and an end point,
                        // which are converted to a cubic curve.
                        shape = CreateQuadraticBezier(operands);
                    }
                }
                else if (op == StringTable.A(7721))
                {
                    // Flushes the pending segments into the current path, then starts the next
                    // path. invisible only applies to the path being flushed, so it is cleared
                    // right after.
                    MoveTo(operands, shapes, paths, ref path, layer, compound, ref closed, invisible);
                    invisible = false;
                }
                else if (op == StringTable.A(7724))
                {
                    // Until the compound end operator, paths flushed by MoveTo go to the paths
                    // list instead of the layer, so that FinishCompoundPath can group them.
                    compound = true;
                }
                else if (op == StringTable.A(7729))
                {
                    FinishCompoundPath(shapes, paths, ref group, path, layer, ref compound, ref closed, invisible);
                    invisible = false;
                }
                else if (op == StringTable.A(7734))
                {
                    // Marks the path being built as closed and hidden. The flags are used at the
                    // next flush, and MoveTo resets closed afterwards.
                    invisible = true;
                    closed = true;
                }
                else if (op == StringTable.A(6554))
                {
                    // Marks the path as open and hidden for the next flush.
                    closed = false;
                    invisible = true;
                }
                else if (op == StringTable.A(7737) || op == StringTable.A(7743) || op == StringTable.A(3984))
                {
                    // Marks the path as closed for the next flush; invisible is left as it is.
                    closed = true;
                }
                else if (op == StringTable.A(7740) || op == StringTable.A(6237) || op == StringTable.A(7746))
                {
                    // Marks the path as open for the next flush; invisible is left as it is.
                    closed = false;
                }
                else if (op == StringTable.A(7749))
                {
                    // ReadTextObject reads the rest of the text block itself through ReadOperator.
                    // The shapes it returns are added to the layer at the end of this iteration,
                    // independent of the pending path.
                    textShapes = ReadTextObject(operands);
                }
                else if (op == StringTable.A(7754) || op == StringTable.A(7759) || op == StringTable.A(7764))
                {
                    // The count test admits the name only while the list is empty. Nothing else
                    // adds to the list, so it ends with at most one entry.
                    if (unsupportedShapes.Count != 1)
                    {
                        // 未対応シェイプを設定する
                        unsupportedShapes.Add(StringTable.A(7769));
                    }
                }

                // Shapes are appended in file order, which BuildPath relies on to chain polylines
                // and curves.
                if (shape != null)
                {
                    shapes.Add(shape);
                    shape = null;
                }

                if (textShapes.Count > 0)
                {
                    foreach (IxtadorShape textShape in textShapes)
                    {
                        layer.ShapeList.Add(textShape);
                    }
                    textShapes.Clear();
                }
            }

            // Segments left when the page ends go into the most recent path. If the page had no
            // accepted moveto, this is the path created at the start.
            if (shapes.Count > 0)
            {
                BuildPath(shapes, path, closed, invisible);
                layer.ShapeList.Add(path);
            }
        }

        /// <summary>ファイルの読込みを行う</summary>
        /// <returns>文字列</returns>
        private string ReadLine()
        {
            // Wraps IOException into FileReadingException, keeping only its message. lineNumber
            // advances only after a read succeeds.
            string line = string.Empty;

            try
            {
                line = reader.ReadLine();
                lineNumber++;
            }
            catch (IOException exception)
            {
                throw new FileReadingException(exception.Message);
            }
            return line;
        }

        /// <summary>線分を作成する</summary>
        /// <param name="operands">パス座標の配列文字列</param>
        private IxtadorLine CreateLine(string operands)
        {
            // Builds a line from currentPoint to two scaled operands. With scale 0.35277778, the
            // operands "100 200" give an end point of about (35.28, 70.56). With any other operand
            // count the error is logged and the end point keeps the value the factory gave it.
            // currentPoint moves to the end point before the length test, so a dropped zero-length
            // line still advances the pen.
            List<string> tokens = new List<string>();
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            line.StartPoint = currentPoint.Clone();
            if (tokens.Count == 2)
            {
                line.EndPoint.X = ParseFloat(tokens[0]) * scale;
                line.EndPoint.Y = ParseFloat(tokens[1]) * scale;
            }
            else
            {
                string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_LineShapeIncorrect, lineNumber);
                errorInformation.ErrorInformation.Add(message);
            }

            currentPoint = line.EndPoint;

            float deltaX = line.EndPoint.X - line.StartPoint.X;
            float deltaY = line.EndPoint.Y - line.StartPoint.Y;
            // The line is dropped only when both squared differences are within Tolerance.
            // Returning null tells ReadPage not to add a shape.
            if (deltaX * deltaX <= Tolerance && deltaY * deltaY <= Tolerance)
            {
                line = null;
            }
            return line;
        }

        /// <summary>ベジェ曲線を作成する</summary>
        /// <param name="operands">パス座標の配列文字列</param>
        private IxtadorBezierPath CreateBezier(string operands)
        {
            // Six operands give the three points after the start, each pair multiplied by scale.
            // currentPoint moves to the last control point. With a wrong operand count that point
            // is the clone of currentPoint itself, so the pen stays put and null is returned
            // instead of a curve.
            IxtadorBezierPath bezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            List<string> tokens = new List<string>();

            tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            bezier.ControlPoints.Add(currentPoint.Clone());
            if (tokens.Count == 6)
            {
                bezier.ControlPoints.Add(new IxtadorPoint(ParseFloat(tokens[0]) * scale, ParseFloat(tokens[1]) * scale));
                bezier.ControlPoints.Add(new IxtadorPoint(ParseFloat(tokens[2]) * scale, ParseFloat(tokens[3]) * scale));
                bezier.ControlPoints.Add(new IxtadorPoint(ParseFloat(tokens[4]) * scale, ParseFloat(tokens[5]) * scale));
            }
            else
            {
                string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_BezierShapeIncorrect, lineNumber);
                errorInformation.ErrorInformation.Add(message);
            }

            currentPoint = bezier.ControlPoints[bezier.ControlPoints.Count - 1];
            bezier = bezier.ControlPoints.Count == 4 ? RemoveDegenerateBezier(bezier) : null;
            return bezier;
        }

        /// <summary>2次ベジェ曲線を3次ベジェ曲線として作成する</summary>
        /// <param name="operands">パス座標の配列文字列</param>
        private IxtadorBezierPath CreateQuadraticBezier(string operands)
        {
            // Two scaled operand pairs give the control point and the end point, and
            // FileConversionUtil fills the two cubic control points from start, control and end.
            // On success currentPoint moves to a clone of the end point. With a wrong count the
            // error is logged, currentPoint is unchanged and null is returned.
            IxtadorBezierPath bezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            List<string> tokens = new List<string>();
            tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            bezier.ControlPoints.Add(currentPoint.Clone());
            if (tokens.Count == 4)
            {
                IxtadorPoint firstControlPoint = new IxtadorPoint();
                IxtadorPoint secondControlPoint = new IxtadorPoint();
                IxtadorPoint controlPoint = new IxtadorPoint(ParseFloat(tokens[0]) * scale, ParseFloat(tokens[1]) * scale);
                IxtadorPoint endPoint = new IxtadorPoint(ParseFloat(tokens[2]) * scale, ParseFloat(tokens[3]) * scale);
                FileConversionUtil.ConvertQuadraticToCubicBezier(bezier.ControlPoints[0], controlPoint, endPoint, firstControlPoint, secondControlPoint);
                bezier.ControlPoints.Add(firstControlPoint);
                bezier.ControlPoints.Add(secondControlPoint);
                bezier.ControlPoints.Add(endPoint);
                currentPoint = endPoint.Clone();

                bezier = RemoveDegenerateBezier(bezier);
            }
            else
            {
                string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_QuadraticBezierShapeIncorrect, lineNumber);
                errorInformation.ErrorInformation.Add(message);
                bezier = null;
            }
            return bezier;
        }

        /// <summary>テキストオブジェクトを読み込む</summary>
        /// <param name="operands">文字列</param>
        private IList<IxtadorShape> ReadTextObject(string operands)
        {
            // The first operand token selects the point, area or path text reader. Any other token
            // returns an empty list without reading further, so the block's lines are then read by
            // ReadPage as ordinary operator lines.
            List<string> tokens = new List<string>();
            IList<IxtadorShape> shapes = new List<IxtadorShape>();

            tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            if (tokens[0] == StringTable.A(4301))
            {
                shapes = ReadPointText();
            }
            else if (tokens[0] == StringTable.A(4304))
            {
                shapes = ReadAreaText();
            }
            else if (tokens[0] == StringTable.A(4307))
            {
                shapes.Add(ReadPathText());
            }
            return shapes;
        }

        /// <summary>
        /// Reads point text operators until ReadOperator reports the block end. Text accumulates
        /// into style until a flush, which is triggered by a font change while text is pending, a
        /// line break inside a text operand, or the line-end operand. A flush finishes the current
        /// run and starts the next one from the template: vertical runs become groups at once and
        /// horizontal runs are collected. moveX and moveY gather relative moves that are applied
        /// only when a line ends. The run still open at the block end is finished the same way
        /// before CreateTexts merges the horizontal runs.
        /// </summary>
        private IList<IxtadorShape> ReadPointText()
        {
            string op = string.Empty;
            string operands = string.Empty;
            bool done = false;
            bool flush = false;
            int index;
            float moveX = 0f;
            float moveY = 0f;
            float fontSize = 0f;
            float nextMoveX = 0f;
            List<string> tokens = new List<string>();
            List<TextStyle2> styles = new List<TextStyle2>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            FontPropertyType font = default(FontPropertyType);
            TextStyle2 style = textStyle.Clone();
            style.TextType = TextType.PointText;
            List<float> matrix = new List<float>();

            while (!done)
            {
                done = ReadOperator(ref op, ref operands);
                if (done) break;

                // Relative moves accumulate here but are applied to the position only when a line
                // ends: Y for horizontal text, X for vertical text. Exactly two operands are
                // needed.
                if (op == StringTable.A(7794))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens.Count == 2)
                    {
                        moveX += ParseFloat(tokens[0]);
                        moveY += ParseFloat(tokens[1]);
                    }
                }
                else if (op == StringTable.A(7799))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // Sets the run's position, scales, shear, mirroring and rotation from the six
                    // matrix values.
                    ReadTextMatrix(style, tokens, matrix);
                }
                else if (op == StringTable.A(7804))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // When text is pending, the font change is held in font and fontSize and the
                    // current run is flushed first. Otherwise the change applies to style
                    // directly.
                    flush = ReadFontOperator(style, ref font, ref fontSize, tokens, ref moveY);
                }
                else if (op == StringTable.A(7814))
                {
                    // The operand is skipped when the first two entries are both present past
                    // position 0, or both absent, and the third entry is absent. With both absent
                    // the product is (-1) × (-1) = 1, which is positive. A product of 0 or a
                    // negative product sends the operand on to ReadTextOperator.
                    if (operands.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * operands.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0
                        && operands.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0)
                    {
                        // 読み飛ばす
                    }
                    else
                    {
                        flush = ReadTextOperator(style, operands, tokens, ref moveY, ref moveX, ref nextMoveX);
                    }
                }
                else if (op == StringTable.A(7819) || op == StringTable.A(7824))
                {
                    // The text lies between the first character and the last closing entry, which
                    // must be present. Each escape marker after position 0 is deleted on its own,
                    // keeping the character it preceded. If the first marker is at position 0, the
                    // loop does not run, and that marker and any later ones are left for
                    // NormalizeText.
                    index = operands.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                    tokens.Add(operands.Substring(1, index - 1));
                    index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    while (index > 0)
                    {
                        tokens[0] = tokens[0].Remove(index, 1);
                        index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    }
                    style.Text += tokens[0];
                }
                else if (op == StringTable.A(7829))
                {
                    index = operands.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                    tokens.Add(operands.Substring(1, index - 1));
                    // A line-end operand applies the pending move and forces a flush, just as
                    // ReadTextOperator handles it.
                    if (tokens[0] == StringTable.A(7862))
                    {
                        if (style.TextType == TextType.VerticalPointText)
                        {
                            style.Position.X += moveX;
                            moveX = 0f;
                        }
                        else
                        {
                            style.Position.Y += moveY;
                            moveY = 0f;
                            nextMoveX = 0f;
                        }
                        flush = true;
                    }
                }
                else if (op == StringTable.A(7834) || op == StringTable.A(7839))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                else if (op == StringTable.A(7844))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // The orientation token switches this run to vertical point text. The vertical
                    // flush branch below keeps that type for the following runs.
                    if (tokens[0] == StringTable.A(4304))
                    {
                        style.TextType = TextType.VerticalPointText;
                    }
                }
                else if (op == StringTable.A(7849))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // The horizontal scale percentage is stored in FontSize as a ratio: 80 becomes
                    // 0.8, and 100 gives 1.
                    style.FontSize = ParseFloat(tokens[0]);
                    style.FontSize = style.FontSize != 100f ? style.FontSize / 100f : 1f;
                }
                else if (op == StringTable.A(7854))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens.Count >= 2)
                    {
                        // The second-to-last operand is the state. Values below 8 are cast
                        // directly to TextState, and 8 or more map to UnhandledByLorderia.
                        // Convert.ToInt32 throws FormatException on a token that is not an
                        // integer.
                        int state = Convert.ToInt32(tokens[tokens.Count - 2], CultureInfo.InvariantCulture.NumberFormat);
                        if (state < 8)
                        {
                            style.State = (TextState)state;
                        }
                        else
                        {
                            style.State = TextState.UnhandledByLorderia;
                        }
                    }
                }

                if (flush)
                {
                    IxtadorPoint location;
                    // Escapes are decoded before the run is used. A vertical run is turned into
                    // its group now, and the next run keeps its position and vertical type. A
                    // horizontal run is kept for CreateTexts only if it has text.
                    NormalizeText(style);
                    if (style.TextType == TextType.VerticalPointText)
                    {
                        shapes.Add(CreateVerticalText(style));
                        location = style.Position.Clone();
                        style = textStyle.Clone();
                        style.Position = location;
                        style.TextType = TextType.VerticalPointText;
                    }
                    else
                    {
                        if (style != null)
                        {
                            if (!string.IsNullOrEmpty(style.Text))
                            {
                                styles.Add(style);
                            }
                        }
                        location = style.Position.Clone();
                        style = textStyle.Clone();
                    }

                    // A font found by ReadFontOperator while text was pending applies to the new
                    // run. Only then does a new horizontal run also take over the finished run's
                    // position; otherwise it starts at the template position.
                    if (!string.IsNullOrEmpty(font.FileName))
                    {
                        style.FontProperty = font;
                        style.Position = location;
                    }

                    // The size held back by ReadFontOperator becomes the new run's CharSpacing and
                    // is then consumed.
                    if (fontSize != 0f)
                    {
                        style.CharSpacing = fontSize;
                        fontSize = 0f;
                    }

                    // nextMoveX is only ever set to zero in this method, so after each flush moveX
                    // starts again from zero.
                    moveX = nextMoveX;
                    flush = false;
                }

                // Each handler expects tokens to start empty, because it indexes tokens[0] for the
                // value it has just added.
                tokens.Clear();
            }

            // Finishes the run still open at the block end; the run is kept only when it has text.
            if (!string.IsNullOrEmpty(style.Text))
            {
                NormalizeText(style);
                if (style.TextType == TextType.VerticalPointText)
                {
                    shapes.Add(CreateVerticalText(style));
                }
                else if (style != null)
                {
                    if (!string.IsNullOrEmpty(style.Text))
                    {
                        styles.Add(style);
                    }
                }
            }

            // CreateTexts merges the collected horizontal runs into text shapes and updates the
            // template. Vertical groups were added as they were flushed, so they come first in the
            // returned list.
            shapes.AddRange(CreateTexts(styles));
            return shapes;
        }

        /// <summary>
        /// Reads area text much like ReadPointText. Here, though, positions within a line are
        /// tracked as offsetX and advance relative to the run start, and each flushed run has the
        /// normalised text matrix applied to its position. The matrix operator has to come before
        /// the first flush, because the flush indexes matrix[0] to matrix[5].
        /// </summary>
        private IList<IxtadorShape> ReadAreaText()
        {
            string op = string.Empty;
            string operands = string.Empty;
            bool done = false;
            bool flush = false;
            bool newLine = false;
            int index;
            float offsetX = 0f;
            float moveY = 0f;
            float fontSize = 0f;
            float advance = 0f;
            List<string> tokens = new List<string>();
            List<TextStyle2> styles = new List<TextStyle2>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            FontPropertyType font = default(FontPropertyType);
            TextStyle2 style = textStyle.Clone();
            style.TextType = TextType.AreaText;
            List<float> matrix = new List<float>();

            while (!done)
            {
                done = ReadOperator(ref op, ref operands);
                if (done) break;

                // With text pending (other than the single entry cleared in the other branch), the
                // move starts a new line: the run is flushed with the first operand as advance and
                // with the pending Y move applied. Otherwise the first operand becomes the X
                // offset of the text to come. The second operand always becomes the next Y move,
                // so at least two tokens are needed.
                if (op == StringTable.A(7794))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(style.Text) && style.Text != StringTable.A(1470))
                        {
                            flush = true;
                            newLine = true;
                            advance = ParseFloat(tokens[0]);
                            style.Position.Y += moveY;
                        }
                        else
                        {
                            if (style.Text == StringTable.A(1470))
                            {
                                style.Text = string.Empty;
                            }
                            offsetX = ParseFloat(tokens[0]);
                            advance = 0f;
                        }
                        moveY = ParseFloat(tokens[1]);
                    }
                }
                else if (op == StringTable.A(7799))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    ReadTextMatrix(style, tokens, matrix);
                }
                else if (op == StringTable.A(7804))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    flush = ReadFontOperator(style, ref font, ref fontSize, tokens, ref moveY);
                }
                else if (op == StringTable.A(7814))
                {
                    if (operands.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * operands.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0
                        && operands.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0)
                    {
                        // 読み飛ばす
                    }
                    else
                    {
                        // The line-end operand flushes only when the run has text, so empty lines
                        // do not create runs.
                        index = operands.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
                        tokens.Add(operands.Substring(1, index - 1));
                        if (tokens[0] == StringTable.A(7862))
                        {
                            if (!string.IsNullOrEmpty(style.Text))
                            {
                                flush = true;
                                newLine = true;
                                style.Position.Y += moveY;
                                moveY = 0f;
                            }
                        }
                        else
                        {
                            // A marker followed by 'r' marks a line break inside the operand. Both
                            // characters are removed and the flush flags are set, but the whole
                            // operand, including any text after the break, is still appended to
                            // this run before the flush happens.
                            index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                            while (index > 0)
                            {
                                tokens[0] = tokens[0].Remove(index, 1);
                                if (tokens[0].Length > index && tokens[0].ToCharArray(index, 1)[0] == 'r')
                                {
                                    flush = true;
                                    newLine = true;
                                    style.Position.Y += moveY;
                                    moveY = 0f;
                                    advance = 0f;
                                    tokens[0] = tokens[0].Remove(index, 1);
                                }
                                index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                            }
                            style.Text += tokens[0];
                        }
                    }
                }
                else if (op == StringTable.A(7824))
                {
                    // Escape markers are removed here as in ReadPointText, without line-break
                    // handling.
                    index = operands.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
                    tokens.Add(operands.Substring(1, index - 1));
                    index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    while (index > 0)
                    {
                        tokens[0] = tokens[0].Remove(index, 1);
                        index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    }
                    style.Text += tokens[0];
                }
                else if (op == StringTable.A(7829))
                {
                    // The operands flush only when the line-end entry is found after their
                    // position 0.
                    if (operands.IndexOf(StringTable.A(7862), StringComparison.Ordinal) > 0)
                    {
                        style.Position.Y += moveY;
                        moveY = 0f;
                        newLine = true;
                        flush = true;
                        advance = 0f;
                    }
                }
                else if (op == StringTable.A(7844))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens[0] == StringTable.A(4304))
                    {
                        style.TextType = TextType.VerticalAreaText;
                    }
                }
                else if (op == StringTable.A(7849))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    style.FontSize = ParseFloat(tokens[0]);
                    style.FontSize = style.FontSize != 100f ? style.FontSize / 100f : 1f;
                }

                if (flush)
                {
                    // offsetX is added to the run's X, and the next run is cloned before
                    // Transform. The next run therefore starts from the untransformed position,
                    // which already includes this offset. Transform then maps the finished run's
                    // position with the normalised values stored by ReadTextMatrix, passed in the
                    // order 0, 2, 1, 3, 4, 5.
                    NormalizeText(style);
                    style.Position.X += offsetX;
                    TextStyle2 nextStyle = style.Clone();
                    style.Position.Transform(matrix[0], matrix[2], matrix[1], matrix[3], matrix[4], matrix[5]);
                    if (style.TextType == TextType.VerticalAreaText)
                    {
                        shapes.Add(CreateVerticalText(style));
                    }
                    else if (style != null)
                    {
                        styles.Add(style);
                    }

                    style = nextStyle;
                    style.Text = string.Empty;
                    // Without a line break the offset keeps accumulating: with offsetX 10 and
                    // advance 4 it becomes 14. With a line break, the advance moves X once and
                    // offsetX starts over at zero.
                    offsetX += advance;
                    if (!string.IsNullOrEmpty(font.FileName))
                    {
                        style.FontProperty = font;
                    }
                    else
                    {
                        // Otherwise the run keeps a clone of the font it already carries.
                        style.FontProperty = nextStyle.FontProperty.Clone();
                    }

                    if (fontSize != 0f)
                    {
                        style.CharSpacing = fontSize;
                        fontSize = 0f;
                    }

                    if (newLine)
                    {
                        style.Position.X += advance;
                        newLine = false;
                        offsetX = 0f;
                    }
                    advance = 0f;
                    flush = false;
                }

                tokens.Clear();
            }

            shapes.AddRange(CreateTexts(styles));
            return shapes;
        }

        /// <summary>
        /// Reads path text. Unlike the other readers, it finishes every text operand at once as its
        /// own text and resets the style to the template, so runs are never merged. All results are
        /// wrapped in one group, which ReadTextObject returns as a single shape. This reader takes
        /// its matrix from a different operator than the point and area readers.
        /// </summary>
        private IxtadorGroup ReadPathText()
        {
            string op = string.Empty;
            string operands = string.Empty;
            bool done = false;
            int index;
            IxtadorText text;
            List<string> tokens = new List<string>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            TextStyle2 style = textStyle.Clone();
            style.TextType = TextType.PathText;
            List<float> matrix = new List<float>();
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

            while (!done)
            {
                done = ReadOperator(ref op, ref operands);
                if (done) break;

                if (op == StringTable.A(7794))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                else if (op == StringTable.A(7867))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    ReadTextMatrix(style, tokens, matrix);
                }
                else if (op == StringTable.A(7814))
                {
                    if (operands.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * operands.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0
                        && operands.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0)
                    {
                        // 読み飛ばす
                    }
                    else
                    {
                        index = operands.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                        tokens.Add(operands.Substring(1, index - 1));
                        // Unlike the point and area readers, this loop also removes a marker at
                        // position 0. The first search here ignores case, while the later ones do
                        // not.
                        index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.OrdinalIgnoreCase);
                        while (index >= 0)
                        {
                            tokens[0] = tokens[0].Remove(index, 1);
                            index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                        }

                        style.Text = tokens[0];
                        NormalizeText(style);
                        if (style.TextType == TextType.VerticalPathText)
                        {
                            shapes.Add(CreateVerticalText(style));
                            style = textStyle.Clone();
                            style.TextType = TextType.VerticalPathText;
                        }
                        else
                        {
                            text = CreatePathText(style);
                            if (text != null)
                            {
                                text.Scale(scale, scale);
                                shapes.Add(text);
                            }

                            text = null;
                            style = textStyle.Clone();
                            style.TextType = TextType.PathText;
                        }
                    }
                }
                else if (op == StringTable.A(7804))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    // The first operand loses its first two characters before it is looked up as a
                    // PostScript name, and the second operand is the size stored in CharSpacing.
                    // Unlike ReadFontOperator there is no deferral, because each text operand is
                    // finished as soon as it is read.
                    tokens[0] = tokens[0].Remove(0, 2);
                    SetFont(tokens[0], style);
                    style.CharSpacing = ParseFloat(tokens[1]);
                }
                else if (op == StringTable.A(7849))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    style.FontSize = ParseFloat(tokens[0]);
                    style.FontSize = style.FontSize != 100f ? style.FontSize / 100f : 1f;
                }
                else if (op == StringTable.A(7844))
                {
                    tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    if (tokens[0] == StringTable.A(4304))
                    {
                        style.TextType = TextType.VerticalPathText;
                    }
                }

                tokens.Clear();
            }

            group.AddShapes(shapes);
            return group;
        }

        /// <summary>
        /// Leaves value untouched on failure, so callers keep their defaults. int.TryParse here
        /// uses the current culture.
        /// </summary>
        private static bool TryParseInt(string text, ref int value)
        {
            bool parsed = true;
            int result;
            if (int.TryParse(text, out result))
            {
                value = result;
            }
            else
            {
                parsed = false;
            }

            return parsed;
        }

        /// <summary>ファイルバージョン情報を確認する</summary>
        /// <param name="version">バージョン文字列</param>
        private void CheckFileVersion(string version)
        {
            // Rejects versions below 5 and exactly 88: "4.9" and "88" are refused, while "5.0" and
            // "88.1" pass. A refusal raises a notification listing three supported version entries
            // with continuing disallowed, sets the terminate flag and throws FileReadingException.
            // FileVersion is therefore recorded only for accepted versions.
            float versionNumber = Convert.ToSingle(version, CultureInfo.InvariantCulture);
            if (versionNumber < 5d || versionNumber == 88f)
            {
                UnsupportedVersionEventArgs eventArg = new UnsupportedVersionEventArgs();
                List<string> supportedVersions = new List<string>();
                supportedVersions.Add(StringTable.A(7872));
                supportedVersions.Add(StringTable.A(7887));
                supportedVersions.Add(StringTable.A(7894));
                eventArg.SupportedVersions = supportedVersions;
                eventArg.FileVersion = version;
                eventArg.SetCanContinueReading(false);
                notificationRequesting?.Invoke(this, eventArg);
                SetTerminateReading(true);

                string errorMessage = string.Format(CultureInfo.InvariantCulture.NumberFormat, ErrorMessages.ErrMsg_VersionIncompatibility, version);

                throw new FileReadingException(errorMessage);
            }
            fileInformation.FileVersion = version;
        }

        /// <summary>浮動小数点文字を取得する</summary>
        /// <param name="text">取り出したい文字列</param>
        private static float ParseFloat(string text)
        {
            // Parses with the invariant culture and allows exponents and thousands separators, so
            // "1,234.5" gives 1234.5 and "2e3" gives 2000. Text that cannot be parsed yields 0,
            // and nothing is logged.
            float value = 0f;
            if (float.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return value;
        }

        /// <summary>単位情報を設定する</summary>
        /// <param name="text">単位の文字列</param>
        private void SetUnit(string text)
        {
            // Picks the document unit and the coordinate factor. 0.013888889 is 1/72 and
            // 0.35277778 is 25.4/72, so a coordinate of 72 becomes 1 in the inch case and 25.4 in
            // either millimetre case; 0.083333336 is 1/12, which turns 72 into 6. The inch and
            // millimetre cases set only UnitType on a default Unit. Any text not listed falls back
            // to a point unit with scale 1.
            Unit unit = default(Unit);
            if (text == StringTable.A(4301))
            {
                unit.UnitType = UnitType.Inch;
                scale = 0.013888889f;
            }
            else if (text == StringTable.A(4304))
            {
                unit.UnitType = UnitType.Millimeter;
                scale = 0.35277778f;
            }
            else if (text == StringTable.A(4307))
            {
                unit = new Unit(UnitType.Point, 72f, StringTable.A(7901));
                scale = 1f;
            }
            else if (text == StringTable.A(4568))
            {
                unit = new Unit(UnitType.Point, 6f, StringTable.A(7906));
                scale = 0.083333336f;
            }
            else if (text == StringTable.A(4310))
            {
                unit.UnitType = UnitType.Millimeter;
                scale = 0.35277778f;
            }
            else
            {
                unit = new Unit(UnitType.Point, 1f, StringTable.A(7917));
                scale = 1f;
            }

            // The file information and the document both receive the same unit.
            fileInformation.UnitOfFile = unit;
            document.Units = unit;
        }

        /// <summary>Layer名称を取得する</summary>
        /// <param name="operands">文字列</param>
        private static void SetLayerName(string operands, IxtadorLayer layer)
        {
            // The name is the text between the first character and the last ')', trimmed, so "(
            // Top )" gives "Top". Without a ')' the layer keeps its current name.
            int index = operands.LastIndexOf(')');
            if (index != -1)
            {
                operands = operands.Substring(1, index - 1);
                layer.LayerName = operands.Trim();
            }
        }

        /// <summary>FileのDescriptionを取得する</summary>
        /// <param name="text">文字列</param>
        private void SetFileDescription(string text)
        {
            // A parenthesised description keeps only the text between the first '(' and the first
            // ')', so "(Plan A) rev" gives "Plan A". With no ')' the text from '(' onwards is
            // kept, '(' included. Without any '(' the whole trimmed value is used.
            text = text.Trim();
            int start = text.IndexOf('(');
            if (start != -1)
            {
                int end = text.IndexOf(')');
                if (end != -1)
                {
                    fileInformation.FileDescription = text.Substring(start + 1, end - start - 1);
                    return;
                }
                fileInformation.FileDescription = text.Substring(start);
                return;
            }
            fileInformation.FileDescription = text;
        }

        /// <summary>レイヤー情報を取得する</summary>
        /// <param name="operands">文字列</param>
        private static void SetLayerFlags(string operands, IxtadorLayer layer)
        {
            // A first operand of 0 hides the layer, and a third operand of 0 marks it NotMarkable.
            // At least three tokens are needed, and flags are only ever added, never cleared.
            List<string> tokens = new List<string>();
            tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            int flag = Convert.ToInt32(tokens[0], CultureInfo.InvariantCulture.NumberFormat); // Layer表示
            if (flag == 0)
            {
                layer.LayerFlag |= IxtadorLayerFlags.Hidden;
            }

            flag = Convert.ToInt32(tokens[2], CultureInfo.InvariantCulture.NumberFormat); // Layer印刷
            if (flag == 0)
            {
                layer.LayerFlag |= IxtadorLayerFlags.NotMarkable;
            }
        }

        /// <summary>パスの開始位置を設定する</summary>
        private void MoveTo(string operands, IList<IxtadorShape> shapes, IList<IxtadorPath> paths, ref IxtadorPath path, IxtadorLayer layer, bool compound, ref bool closed, bool invisible)
        {
            // Flushes the pending segments into the current path, which goes to the compound list
            // or straight to the layer. It then sets currentPoint from two scaled operands and
            // starts a new path there. With a wrong operand count the error is logged and the new
            // path starts at the old currentPoint. With '%' in the operands no new path is made.
            // closed is reset in every case, because it only described the path just flushed.
            List<string> tokens = new List<string>();

            if (shapes.Count > 0)
            {
                BuildPath(shapes, path, closed, invisible);
                if (compound)
                {
                    paths.Add(path);
                }
                else
                {
                    layer.ShapeList.Add(path);
                }

                shapes.Clear();
            }

            if (operands.IndexOf('%') < 0)
            {
                tokens.AddRange(operands.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                if (tokens.Count == 2)
                {
                    currentPoint = new IxtadorPoint(ParseFloat(tokens[0]) * scale, ParseFloat(tokens[1]) * scale);
                }
                else
                {
                    string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_MoveToCommandIncorrect, lineNumber);
                    errorInformation.ErrorInformation.Add(message);
                }
                path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                path.StartPointOfPath = currentPoint.Clone();
            }
            closed = false;
        }

        /// <summary>線分とベジェ曲線からパスを作成する</summary>
        private static void BuildPath(IList<IxtadorShape> shapes, IxtadorPath path, bool closed, bool invisible)
        {
            // Turns the segment list into subpaths in order. A run of lines becomes one polyline
            // built from each line's start point; when a curve follows, the last line's end point
            // is appended and the polyline is emitted before the curve's subpath. A to B, B to C,
            // then a curve from C gives polyline A, B, C and then the curve. A trailing polyline
            // gets its last end point only when the path is open or is that single line, so a
            // closed A to B, B to C, C to A keeps A, B, C and relies on Closed.
            bool hasLine = false;
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorLine line = new IxtadorLine();

            for (int index = 0; index < shapes.Count; index++)
            {
                switch (shapes[index].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        line = (IxtadorLine)shapes[index];
                        if (!hasLine)
                        {
                            hasLine = true;
                        }
                        polyline.Vertices.Add(line.StartPoint);
                        break;
                    case IxtadorShapeType.BezierPath:
                        {
                            IxtadorBezierPath bezier = (IxtadorBezierPath)shapes[index];

                            if (hasLine)
                            {
                                polyline.Vertices.Add(line.EndPoint);
                                path.SubpathList.Add(new PolylineSubpath(polyline));
                                polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                                hasLine = false;
                            }

                            path.SubpathList.Add(new BezierSubpath(bezier));
                        }
                        break;
                }
            }

            if (polyline.Vertices.Count > 0)
            {
                if (!closed)
                {
                    polyline.Vertices.Add(line.EndPoint);
                }
                else if (shapes.Count == 1)
                {
                    if (shapes[0].ShapeType == IxtadorShapeType.Line)
                    {
                        polyline.Vertices.Add(line.EndPoint);
                    }
                }

                // A polyline with fewer than two vertices is not added as a subpath.
                if (polyline.Vertices.Count > 1)
                    path.SubpathList.Add(new PolylineSubpath(polyline));
            }

            if (closed)
            {
                path.Closed = true;
            }

            if (invisible)
            {
                // Hidden is assigned rather than added, so it replaces any flags the path had.
                path.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
            }
        }

        /// <summary>Groupを作成する</summary>
        /// <param name="paths">パスリスト</param>
        private static IxtadorGroup CreateGroup(IList<IxtadorPath> paths)
        {
            // Paths keep their compound order inside the group.
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            for (int index = 0; index < paths.Count; index++)
            {
                group.ShapeList.Add(paths[index]);
            }
            return group;
        }

        /// <summary>複合パスを完成させる</summary>
        private static void FinishCompoundPath(IList<IxtadorShape> shapes, IList<IxtadorPath> paths, ref IxtadorGroup group, IxtadorPath path, IxtadorLayer layer, ref bool compound, ref bool closed, bool invisible)
        {
            // Flushes the pending segments into the current path, adds that path to the compound
            // list and wraps the whole list in one group on the layer, hidden when invisible is
            // set. The list is cleared and compound and closed are reset, so later paths go
            // straight to the layer again. If no paths were collected, nothing is added to the
            // layer.
            compound = false;

            if (shapes.Count > 0)
            {
                BuildPath(shapes, path, closed, invisible);
                paths.Add(path);
                shapes.Clear();
            }

            if (paths.Count > 0)
            {
                group = CreateGroup(paths);
                if (invisible)
                {
                    group.ShapeFlag = IxtadorShapeFlags.Hidden;
                }
                layer.ShapeList.Add(group);

                paths.Clear();
            }

            closed = false;
        }

        /// <summary>テキストの配置位置を設定する</summary>
        private static void SetTextLocation(TextStyle2 style, IxtadorText text)
        {
            // The text is placed one line height from GetLineHeight above its style position.
            IxtadorPoint location = style.Position.Clone();
            float height = GetLineHeight(style);
            location.Y += height;

            text.SetLocation(location);
        }

        /// <summary>フォントから行の高さを取得する</summary>
        private static float GetLineHeight(TextStyle2 style)
        {
            // Creates a System.Drawing.Font of the face only to read its family's cell ascent,
            // descent and em height for the style. Ascent and descent are converted to the
            // RiseOffset size, and descent is weighted by 1.6666666. With ascent 1854, descent
            // 434, em height 2048 and RiseOffset 10, ascent is about 9.05 and descent about 2.12,
            // so height is about 9.05 + 3.53 = 12.58. A RiseOffset of 0 gives 0. The font is
            // disposed in finally even when a metric call throws.
            float ascent, descent, height, emHeight;
            System.Drawing.Font drawingFont = null;
            try
            {
                FontPropertyType font = style.FontProperty;
                drawingFont = new System.Drawing.Font(font.FaceName, style.CharSpacing);
                ascent = drawingFont.FontFamily.GetCellAscent(style.FontProperty.Style);
                descent = drawingFont.FontFamily.GetCellDescent(style.FontProperty.Style);
                emHeight = drawingFont.FontFamily.GetEmHeight(style.FontProperty.Style);
                ascent = ascent / emHeight * style.RiseOffset;
                descent = descent / emHeight * style.RiseOffset;
                height = ascent + 1.6666666f * descent;
            }
            finally
            {
                if (drawingFont != null)
                {
                    drawingFont.Dispose();
                }
            }
            return height;
        }

        /// <summary>文字情報からRTFを作成してテキストに設定する</summary>
        private static void SetRtfText(IList<CharacterSetting> characters, IxtadorText text)
        {
            // The RTF built from the character settings replaces the text's content.
            RtfGenerator generator = new RtfGenerator();
            text.Text = generator.GenerateRtf(characters);
        }

        /// <summary>テキストオブジェクトを変換する</summary>
        /// <param name="styles">テキストオブジェクト情報</param>
        private IList<IxtadorShape> CreateTexts(IList<TextStyle2> styles)
        {
            // Merges consecutive runs that share Y and FontSize into one text made of those runs'
            // characters, placed by the group's first run. A change of Y or FontSize closes the
            // group: with all fonts available it becomes a text from CreateText, otherwise the
            // whole group is deferred through CreateUnprocessedText. offsetX shifts later runs to
            // the right. The last group is closed after the loop, and the template is updated from
            // the last run.
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            List<CharacterSetting> characters = new List<CharacterSetting>();
            List<TextStyle2> pendingStyles = new List<TextStyle2>();
            IxtadorText text;
            int startIndex = 0;
            float offsetX = 0f;
            bool fontAvailable = true;

            for (int index = 0; index < styles.Count; index++)
            {
                TextStyle2 style = styles[index];
                if (index > 0)
                {
                    // 縦位置・横倍率が同じか判定
                    if (style.Position.Y != styles[index - 1].Position.Y || style.FontSize != styles[index - 1].FontSize)
                    {
                        if (fontAvailable)
                        {
                            text = CreateText(styles[startIndex], characters);
                            startIndex = index;
                            characters.Clear();
                            pendingStyles.Clear();
                            text.Scale(scale, scale);
                            shapes.Add(text);

                            // Same Y with a different FontSize continues the line. The width of
                            // the text just built is added, so with a boundary width of 40 the
                            // next run's X moves 40 further right. A new Y starts again at zero.
                            if (style.Position.Y == styles[index - 1].Position.Y)
                            {
                                IxtadorRectangle boundary = new IxtadorRectangle();
                                if (text.Boundary(boundary))
                                {
                                    offsetX += boundary.Width;
                                }
                            }
                            else
                            {
                                offsetX = 0f;
                            }
                        }
                        else
                        {
                            text = CreateUnprocessedText(characters, pendingStyles);
                            startIndex = index;
                            pendingStyles.Clear();
                            characters.Clear();
                            text.Scale(scale, scale);
                            shapes.Add(text);
                            fontAvailable = true;
                        }
                    }
                    else
                    {
                        TextStyle2 previous = styles[index - 1];
                        // A space at either edge of the previous run adds that face's space width
                        // to offsetX, but only when the previous run's font is available. Text[0]
                        // expects that run to be non-empty.
                        if (previous.Text[0] == ' ' || previous.Text[previous.Text.Length - 1] == ' ')
                        {
                            FontPropertyType previousFont = previous.FontProperty;
                            if (previousFont.FontAvailable)
                            {
                                offsetX += GetSpaceWidth(previous);
                            }
                        }
                    }
                }

                FontPropertyType font = style.FontProperty;
                // Height is mapped once per run, only for installed fonts and only when it is not
                // already set.
                if (font.FontAvailable && style.RiseOffset == 0f)
                {
                    MapTextHeight(style);
                }

                AddCharacterSettings(characters, style);
                if (characters.Count > 0)
                {
                    // One run with an unavailable font makes the whole current group deferred. The
                    // flag is set back to true only after that group has been emitted.
                    if (!style.FontProperty.FontAvailable)
                    {
                        fontAvailable = false;
                    }
                }

                // While fonts are available, runs that consist solely of one particular entry are
                // left out of pendingStyles and not shifted. With an unavailable font every run is
                // kept, so the deferred text has all of its styles.
                if (style.Text != StringTable.A(1470) || !fontAvailable)
                {
                    style.Position.X += offsetX;
                    pendingStyles.Add(style);
                }
            }

            if (styles.Count > 0)
            {
                if (fontAvailable)
                {
                    text = CreateText(styles[startIndex], characters);
                    text.Scale(scale, scale);
                    shapes.Add(text);
                }
                else
                {
                    text = CreateUnprocessedText(characters, pendingStyles);
                    text.Scale(scale, scale);
                    shapes.Add(text);
                }
                // The template for the next text block is the last run, reset.
                textStyle = styles[styles.Count - 1].Clone();
                textStyle.Reset();
            }

            return shapes;
        }

        /// <summary>後処理が必要なテキストを登録する</summary>
        /// <param name="characters">文字情報</param>
        /// <param name="styles">テキストオブジェクト情報</param>
        private IxtadorText CreateUnprocessedText(IList<CharacterSetting> characters, IList<TextStyle2> styles)
        {
            // Registers an empty text shape for later placement. The characters are cloned into an
            // UnprocessedText marked as lacking its final height, and the styles are cloned into
            // textStyleLists at the same index. Clones are needed because callers such as
            // CreateTexts clear their lists right after this returns. The shape goes into the
            // layer now and gets its location in OnAfterPostProcessedData.
            List<CharacterSetting> clonedCharacters = new List<CharacterSetting>();
            List<TextStyle2> clonedStyles = new List<TextStyle2>();
            UnprocessedText unprocessedText;
            IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            foreach (CharacterSetting character in characters)
            {
                clonedCharacters.Add(character.Clone());
            }

            unprocessedText = new UnprocessedText(text, clonedCharacters);
            unprocessedText.FinalTextHeightAvailable = false;
            UnprocessedTextList.Add(unprocessedText);

            int index = 0;
            while (index < styles.Count)
            {
                clonedStyles.Add(styles[index].Clone());
                index++;
            }

            textStyleLists.Add(clonedStyles);

            return text;
        }

        /// <summary>スペースの文字幅を取得する</summary>
        private static float GetSpaceWidth(TextStyle2 style)
        {
            // Measures one character through the native text layer. A handle is created and set up
            // with the style's face, the table entry is appended, and GetOutLines fills the
            // metrics array. The width is metrics[8] divided by TextNativeMethods.IntegerScale.
            // The outline data is released with DeleteTtfData before the handle is finished and
            // released.
            float width = 0f;
            float[] metrics = new float[12];
            IntPtr data = IntPtr.Zero;
            TtfReturnType format = TtfReturnType.OutlineOnly;

            IntPtr handle = TextNativeMethods.CreateAndInitializeTextHandle();
            TextNativeMethods.FinishText(handle);
            TextNativeMethods.SetDefaults(handle);
            TextNativeMethods.SetFontFace(handle, style.FontProperty.FaceName);
            TextNativeMethods.AppendCharacters(handle, StringTable.A(1470));
            TextNativeMethods.GetOutLines(handle, 0, format, ref data, metrics);
            TextNativeMethods.DeleteTtfData(handle, data);
            TextNativeMethods.FinishText(handle);
            TextNativeMethods.ReleaseTextHandle(handle);

            width = metrics[8] / TextNativeMethods.IntegerScale;
            return width;
        }

        /// <summary>TextObjectを作成する</summary>
        private static IxtadorText CreateText(TextStyle2 style, IList<CharacterSetting> characters)
        {
            // All characters become one RTF text, positioned and transformed from the single style
            // given, which is the group's first run.
            IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            SetRtfText(characters, text);
            ApplyTextTransform(style, text);
            return text;
        }

        /// <summary>テキストに位置・倍率・回転を適用する</summary>
        private static void ApplyTextTransform(TextStyle2 style, IxtadorText text)
        {
            // Sets the location first, then ScaleX from the FontSize ratio, then rotation by
            // WordSpacing about the position, optional mirroring, and finally the horizontal and
            // vertical scales about the same position. When ReadTextMatrix marked the style as
            // mirrored, MirrorText already flips the text, so a VerticalScale of -1 is changed to
            // 1 on the style itself and the scale step below does not flip it again.
            SetTextLocation(style, text);
            text.ScaleX = style.FontSize;
            text.Rotate(style.WordSpacing, style.Position);
            if (style.Enabled)
            {
                MirrorText(text, style);
                if (style.VerticalScale == -1f)
                {
                    style.VerticalScale = 1f;
                }
            }

            if (style.HorizontalScale != 1f || style.VerticalScale != 1f)
            {
                text.Scale(style.HorizontalScale, style.VerticalScale, style.Position);
            }
        }

        /// <summary>パス上のテキストを作成する</summary>
        private IxtadorText CreatePathText(TextStyle2 style)
        {
            // Builds one path text from a single run. With the font installed the run becomes RTF
            // and is transformed; otherwise it is deferred. A run without characters returns the
            // empty text shape created here, which ReadPathText still scales and adds. In every
            // case the template becomes a reset clone of this run.
            List<CharacterSetting> characters = new List<CharacterSetting>();
            List<TextStyle2> styles = new List<TextStyle2>();
            IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            FontPropertyType font = style.FontProperty;
            if (font.FontAvailable)
            {
                if (style.RiseOffset == 0f)
                {
                    MapTextHeight(style);
                }
            }

            AddCharacterSettings(characters, style);
            if (characters.Count > 0)
            {
                if (style.FontProperty.FontAvailable)
                {
                    SetRtfText(characters, text);
                    ApplyTextTransform(style, text);
                }
                else
                {
                    styles.Add(style);
                    text = CreateUnprocessedText(characters, styles);
                }
            }

            textStyle = style.Clone();
            textStyle.Reset();
            return text;
        }

        /// <summary>文字ごとの設定を追加する</summary>
        private void AddCharacterSettings(IList<CharacterSetting> characters, TextStyle2 style)
        {
            // Appends one setting per character of the run. Each is a clone of a base setting
            // holding the run's font style, face and height (RiseOffset when set, otherwise
            // CharSpacing), plus the shear from LineWidth as its oblique angle. Each character
            // gets its own deep clone of the hatch patterns. The one-time hatch request runs
            // before the empty-text check, so even an empty run can trigger it.
            CharacterSetting setting = new CharacterSetting();
            CharacterSetting character;
            if (!hatchPatternsRequested)
            {
                if (notificationRequesting != null)
                {
                    TextHatchingEventArgs eventArgs = new TextHatchingEventArgs();
                    notificationRequesting.Invoke(this, eventArgs);
                    if (eventArgs.HatchPatternList.Count > 0)
                    {
                        hatchPatterns = eventArgs.HatchPatternList;
                    }
                    hatchPatternsRequested = true;
                }
            }

            if (!string.IsNullOrEmpty(style.Text))
            {
                FontPropertyType font = style.FontProperty;
                setting.FontStyle = font.Style;
                setting.FontFaceName = font.FaceName;
                setting.TextHeight = style.RiseOffset != 0f ? style.RiseOffset : style.CharSpacing;
                foreach (char letter in style.Text)
                {
                    character = setting.Clone();
                    character.Character = letter;
                    character.CharacterObliqueAngle = style.LineWidth;
                    character.HatchPatternList = HatchUtil.CreateDeepClone(hatchPatterns);
                    characters.Add(character);
                }
            }
        }

        /// <summary>フォントの有無を確認する</summary>
        private void CheckFontAvailability(ref FontPropertyType font)
        {
            // A font without a face name takes one from its file name, cut at the first occurrence
            // of the separator entry. The false set here is overwritten: every later branch
            // assigns FontAvailable, so the result comes from the two caches or, for a new name,
            // from FileConversionUtil.IsFontExist, whose answer is then cached.
            if (string.IsNullOrEmpty(font.FaceName))
            {
                font.FaceName = font.FileName.Substring(0, font.FileName.IndexOf(StringTable.A(1368), StringComparison.Ordinal));
                font.FontAvailable = false;
            }

            if (!AvailableFonts.Contains(font.FaceName))
            {
                if (UnavailableFonts.Contains(font.FaceName))
                {
                    font.FontAvailable = false;
                    return;
                }
                if (!FileConversionUtil.IsFontExist(font.FaceName))
                {
                    font.FontAvailable = false;
                    UnavailableFonts.Add(font.FaceName);
                    return;
                }
                font.FontAvailable = true;
                AvailableFonts.Add(font.FaceName);
                return;
            }
            font.FontAvailable = true;
        }

        /// <summary>文字高さを対応付けて取得する</summary>
        private void MapTextHeight(TextStyle2 style)
        {
            // Looks up the mapped height for this size and face in textProperties, matching sizes
            // by exact float equality. On a miss, FileConversionUtil.MapAndGetTextHeight computes
            // the height and the result is cached, so each size and face pair is computed once.
            bool found = false;
            TextPropertyType property;
            int index = 0;
            while (index < textProperties.Count)
            {
                property = textProperties[index];
                if (style.CharSpacing == property.TextHeight)
                {
                    FontPropertyType font = style.FontProperty;
                    if (font.FaceName == property.FontFaceName)
                    {
                        style.RiseOffset = property.MappedTextHeight;
                        found = true;
                        break;
                    }
                }
                index++;
            }

            if (!found)
            {
                property = default(TextPropertyType);
                style.RiseOffset = FileConversionUtil.MapAndGetTextHeight(style.FontProperty.FaceName, style.CharSpacing);
                property.TextHeight = style.CharSpacing;
                property.FontFaceName = style.FontProperty.FaceName;
                property.MappedTextHeight = style.RiseOffset;
                textProperties.Add(property);
            }
        }

        /// <summary>
        /// Replaces every occurrence of one entry with another and then decodes octal escapes. Null
        /// or empty text is left alone.
        /// </summary>
        private static void NormalizeText(TextStyle2 style)
        {
            if (!string.IsNullOrEmpty(style.Text))
            {
                style.Text = style.Text.Replace(StringTable.A(7932), StringTable.A(7941));
                DecodeOctalText(style);
            }
        }

        /// <summary>8進数で表記された文字列を変換する</summary>
        private static void DecodeOctalText(TextStyle2 style)
        {
            // Splits the text at escape markers. In each piece, up to three leading octal digits
            // form the code and the rest is plain text. The piece "101xy" gives code "101", which
            // is octal 65, so the character with code 65 is added, followed by "xy". The piece
            // "9z" has no octal digits, so nothing is decoded and "9z" is kept. Adjacent markers
            // give an empty piece, which adds nothing.
            int index = style.Text.IndexOf(StringTable.A(1614), StringComparison.OrdinalIgnoreCase);
            if (index != -1)
            {
                string remaining;
                string code;
                string decoded = style.Text.Substring(0, index);
                int value = 0;
                remaining = style.Text.Substring(index + 1);
                while (remaining.Length != 0)
                {
                    index = remaining.IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    if (index != -1)
                    {
                        code = remaining.Substring(0, index);
                    }
                    else
                    {
                        code = remaining;
                    }
                    int digits = 0;
                    while (digits < code.Length && digits < 3 && code[digits] >= '0' && code[digits] <= '7')
                    {
                        digits++;
                    }
                    string plain = code.Substring(digits);
                    code = code.Substring(0, digits);

                    // Each escaped code is padded with a leading digit to exactly three digits and
                    // decoded as octal. Codes of any other length, and one excluded code, are
                    // dropped. Plain text before the first escape and after each code is kept.
                    if (code.Length == 2)
                    {
                        code = StringTable.A(4301) + code;
                    }
                    if (code.Length == 3)
                    {
                        if (code != StringTable.A(7944))
                        {
                            value = ParseOctal(code);
                            decoded += (char)value;
                        }
                    }
                    decoded += plain;

                    if (index == -1)
                    {
                        remaining = string.Empty;
                    }
                    else
                    {
                        remaining = remaining.Substring(index + 1);
                    }
                }
                style.Text = decoded;
            }
        }

        /// <summary>
        /// Reads exactly the first three characters, from last to first. Each digit's weight is 8
        /// raised to Length - index - 1, which for a three-character code is 1, 8 and 64. So "101"
        /// gives 64 + 0 + 1 = 65, and "377" gives 192 + 56 + 7 = 255. DecodeOctalText calls it only
        /// with three octal digits.
        /// </summary>
        private static int ParseOctal(string text)
        {
            int value = 0;
            int digit;
            int weight = 0;
            for (int index = 2; index >= 0; index--)
            {
                digit = Convert.ToInt32(text[index].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                weight = (int)Math.Pow(8d, text.Length - (index + 1));
                value += digit * weight;
            }
            return value;
        }

        /// <summary>テキストを文字列の方向に沿って反転する</summary>
        private static void MirrorText(IxtadorText text, TextStyle2 style)
        {
            // A unit line from the position along angle WordSpacing is rotated back by that angle.
            // This makes the line horizontal, so its end Y equals the position's Y. The text is
            // rotated the same way, moved by minus that Y, flipped with Scale(1, -1), moved back
            // and rotated forward again. With position (0, 5) and angle 0, the text moves down 5,
            // is flipped and moves up 5.
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            line.StartPoint = style.Position.Clone();
            line.EndPoint = new IxtadorPoint(line.StartPoint.X + (float)Math.Cos(style.WordSpacing), line.StartPoint.Y + (float)Math.Sin(style.WordSpacing));
            float offset;
            float angle = style.WordSpacing;
            IxtadorPoint center = line.StartPoint.Clone();
            IxtadorLine rotatedLine = (IxtadorLine)line.Clone();
            rotatedLine.Rotate(-angle, center);
            offset = -rotatedLine.EndPoint.Y;
            text.Rotate(-angle, center);
            text.Move(0f, offset);
            text.Scale(1f, -1f);
            text.Move(0f, -offset);
            text.Rotate(angle, center);
        }

        /// <summary>縦書きテキストを作成する</summary>
        private IxtadorGroup CreateVerticalText(TextStyle2 style)
        {
            // With the font installed, every character becomes its own positioned text through
            // CreateVerticalCharacters. Otherwise each non-space character is deferred separately
            // with its own clone of the style, and spaces are dropped. The template is reset from
            // this style, whose position CreateVerticalCharacters has moved to the last character,
            // and all texts are returned as one group.
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            List<CharacterSetting> characters = new List<CharacterSetting>();
            List<CharacterSetting> pendingCharacters = new List<CharacterSetting>();
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorText text;
            List<TextStyle2> styles;
            FontPropertyType font = style.FontProperty;
            if (font.FontAvailable)
            {
                if (style.RiseOffset == 0f)
                {
                    MapTextHeight(style);
                }
            }

            AddCharacterSettings(characters, style);
            if (style.FontProperty.FontAvailable)
            {
                CreateVerticalCharacters(style, characters, shapes);
            }
            else
            {
                foreach (CharacterSetting character in characters)
                {
                    if (character.Character != ' ')
                    {
                        styles = new List<TextStyle2>();
                        pendingCharacters.Add(character);
                        styles.Add(style.Clone());
                        text = CreateUnprocessedText(pendingCharacters, styles);
                        text.Scale(scale, scale);
                        shapes.Add(text);
                        pendingCharacters.Clear();
                    }
                }
            }

            textStyle = style.Clone();
            textStyle.Reset();
            group.AddShapes(shapes);
            return group;
        }

        /// <summary>縦書きの文字を1文字ずつ配置する</summary>
        private void CreateVerticalCharacters(TextStyle2 style, IList<CharacterSetting> characters, IList<IxtadorShape> shapes)
        {
            // Places one text per character down a column. Glyph offsets and origins come from
            // GetGlyphOffsets for the whole run, which adds a pair only for characters with
            // non-empty outline data. Only non-space characters consume a pair, and each is placed
            // at the base plus its offset minus its origin. After each character the location
            // moves down one line height; this only affects a following space, because the next
            // non-space character is placed from the base again. Rotation uses a center one line
            // height below the start.
            List<CharacterSetting> currentCharacters = new List<CharacterSetting>();
            IxtadorPoint rotationCenter = style.Position.Clone();
            float lineHeight;
            IxtadorPoint location = style.Position.Clone();
            IxtadorPoint baseLocation = style.Position.Clone();
            List<IxtadorPoint> offsets = new List<IxtadorPoint>();
            List<IxtadorPoint> origins = new List<IxtadorPoint>();
            int glyphIndex = 0;
            lineHeight = GetLineHeight(style);
            baseLocation.Y = location.Y;
            rotationCenter.Y -= lineHeight;
            GetGlyphOffsets(style.FontProperty.FaceName, System.Drawing.FontStyle.Regular, style.Text, style.RiseOffset, offsets, origins);

            foreach (CharacterSetting character in characters)
            {
                IxtadorText text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
                currentCharacters.Add(character);
                if (character.Character != ' ')
                {
                    location.X = baseLocation.X + offsets[glyphIndex].X;
                    location.X -= origins[glyphIndex].X;
                    location.Y = baseLocation.Y + offsets[glyphIndex].Y;
                    location.Y -= origins[glyphIndex++].Y;
                }
                style.Position = location.Clone();
                SetTextLocation(style, text);
                SetRtfText(currentCharacters, text);
                text.ScaleX = style.FontSize;
                location.Y -= lineHeight;
                text.Scale(scale, scale);
                shapes.Add(text);
                currentCharacters.Clear();
                if (style.WordSpacing != 0f)
                {
                    text.Rotate(style.WordSpacing, rotationCenter);
                }
            }
        }

        /// <summary>縦書きテキストを配置する</summary>
        private static void LayoutVerticalTexts(IList<TextStyle2> styles, IList<IxtadorText> texts)
        {
            // Lays out the deferred vertical texts of one column using glyph offsets computed from
            // the first style's face, text and height only. Each text takes the next pair in
            // order, so there must be at least as many pairs as texts. Every style's Position is
            // overwritten with the computed location before SetTextLocation, and any rotation is
            // about the first style's position.
            IxtadorPoint rotationCenter = styles[0].Position.Clone();
            float lineHeight;
            IxtadorPoint location = styles[0].Position.Clone();
            IxtadorPoint baseLocation = styles[0].Position.Clone();
            List<IxtadorPoint> offsets = new List<IxtadorPoint>();
            List<IxtadorPoint> origins = new List<IxtadorPoint>();
            int styleIndex = 0;
            int glyphIndex = 0;
            lineHeight = GetLineHeight(styles[0]);
            GetGlyphOffsets(styles[0].FontProperty.FaceName, System.Drawing.FontStyle.Regular, styles[0].Text, styles[0].RiseOffset, offsets, origins);

            foreach (IxtadorText text in texts)
            {
                location.X = baseLocation.X + offsets[glyphIndex].X;
                location.X -= origins[glyphIndex].X;
                location.Y = baseLocation.Y + offsets[glyphIndex].Y;
                location.Y -= origins[glyphIndex].Y;
                styles[styleIndex].Position = location.Clone();
                SetTextLocation(styles[styleIndex], text);
                text.ScaleX = styles[styleIndex].FontSize;
                if (styles[styleIndex].WordSpacing != 0f)
                {
                    text.Rotate(styles[styleIndex].WordSpacing, rotationCenter);
                }
                location.Y -= lineHeight;
                styleIndex++;
                glyphIndex++;
            }
        }

        /// <summary>グリフの配置位置を取得する</summary>
        private static void GetGlyphOffsets(string faceName, System.Drawing.FontStyle style, string text, float textHeight, IList<IxtadorPoint> offsets, IList<IxtadorPoint> origins)
        {
            // Fills offsets and origins with one pair per character that has outline data,
            // measured through GDI with a logical font of height 2048 on a new device context.
            // Italic and bold are taken from style. The layout follows the vertical branches:
            // advanceY starts at ascent plus internal leading plus half the external leading and
            // grows per character by height minus internal leading, while advanceX centres each
            // glyph.
            bool vertical = true;
            bool useKerning = true;
            IntPtr buffer = IntPtr.Zero;
            float ratio, pointX, pointY;
            float advanceX = 0f;
            float advanceY = 0f;
            float extraSpacing = 0f;
            int offset;
            TextMetric textMetric = default(TextMetric);
            GlyphMetrics glyphMetrics = default(GlyphMetrics);
            Mat2 matrix = default(Mat2);
            Fixed one = default(Fixed);
            Fixed zero = default(Fixed);
            one.Fract = 0;
            one.FixedValue = 1;
            zero.Fract = 0;
            zero.FixedValue = 0;
            matrix.SetEM11(one);
            matrix.SetEM22(one);
            matrix.SetEM12(zero);
            matrix.SetEM21(zero);
            IntPtr deviceContext = Gdi32NativeMethods.CreateDC(StringTable.A(1473), null, null, IntPtr.Zero);
            LogFont logFont = default(LogFont);
            logFont.Height = 2048;
            logFont.FaceName = faceName;
            if ((style & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
            {
                logFont.Italic = true;
            }
            if ((style & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
            {
                logFont.Weight = FontWeight.FW_BOLD;
            }
            IntPtr font = Gdi32NativeMethods.CreateFontIndirect(ref logFont);
            Gdi32NativeMethods.SelectObject(deviceContext, font);
            Gdi32NativeMethods.GetTextMetrics(deviceContext, ref textMetric);
            OutlineTextMetric outlineMetric = default(OutlineTextMetric);
            Gdi32NativeMethods.GetOutlineTextMetrics(deviceContext, (uint)Marshal.SizeOf<OutlineTextMetric>(outlineMetric), ref outlineMetric);
            KerningPair[] kerningPairs = null;
            if (useKerning)
            {
                // The number of kerning pairs is requested first with a null array, then an array
                // of that size is filled.
                int count = Gdi32NativeMethods.GetKerningPairs(deviceContext, 0, null);
                kerningPairs = new KerningPair[count];
                Gdi32NativeMethods.GetKerningPairs(deviceContext, count, kerningPairs);
            }

            // Character code 65 is measured once before the loop. ratio divides textHeight by that
            // glyph's origin Y Fract field, and every font-unit value below is multiplied by
            // ratio.
            Gdi32NativeMethods.GetGlyphOutline(deviceContext, 65u, GlyphOutlineFormat.GGO_NATIVE, out glyphMetrics, 0u, buffer, ref matrix);
            ratio = textHeight / glyphMetrics.GMGlyphOriginPoint.Y.Fract;
            TTPolygonHeader header;
            int headerSize = Marshal.SizeOf(typeof(TTPolygonHeader));
            if (vertical)
            {
                advanceY = (outlineMetric.OtmAscent + outlineMetric.OtmTextMetrics.TMInternalLeading + outlineMetric.OtmTextMetrics.TMExternalLeading / 2) * ratio;
            }
            else
            {
                advanceY = 0f;
            }

            for (int index = 0; index < text.Length; index++)
            {
                int character = text[index];
                IxtadorPoint origin = new IxtadorPoint();
                buffer = IntPtr.Zero;
                // The outline size is queried with a null buffer first; then the buffer is
                // allocated and filled. It is freed at the end of each iteration.
                int size = (int)Gdi32NativeMethods.GetGlyphOutline(deviceContext, (uint)character, GlyphOutlineFormat.GGO_NATIVE, out glyphMetrics, 0u, buffer, ref matrix);
                buffer = Marshal.AllocHGlobal(size);
                size = (int)Gdi32NativeMethods.GetGlyphOutline(deviceContext, (uint)character, GlyphOutlineFormat.GGO_NATIVE, out glyphMetrics, (uint)size, buffer, ref matrix);
                if (vertical)
                {
                    // Centres the glyph: minus its origin X Fract plus half its black box width,
                    // scaled by ratio.
                    advanceX = -(glyphMetrics.GMGlyphOriginPoint.X.Fract + glyphMetrics.BlackBoxX / 2) * ratio;
                }
                else
                {
                    advanceY = 0f;
                }

                if (index > 0 && !vertical)
                {
                    if (useKerning)
                    {
                        foreach (KerningPair pair in kerningPairs)
                        {
                            if (pair.First == text[index - 1])
                            {
                                if (pair.Second == text[index])
                                {
                                    advanceX += ratio * pair.KernAmount;
                                    break;
                                }
                            }
                        }
                    }
                }

                offset = 0;
                // Only the first polygon header is read. When the outline is empty, no pair is
                // added for this character.
                if (offset < size)
                {
                    // The pointer arithmetic uses the integer width that matches the running
                    // process.
                    if (Environment.Is64BitProcess)
                    {
                        header = (TTPolygonHeader)Marshal.PtrToStructure(new IntPtr(buffer.ToInt64() + offset), typeof(TTPolygonHeader));
                    }
                    else
                    {
                        header = (TTPolygonHeader)Marshal.PtrToStructure(new IntPtr(buffer.ToInt32() + offset), typeof(TTPolygonHeader));
                    }
                    // Only the integer part (FixedValue) of the start point is used, scaled by
                    // ratio. The offset's Y subtracts advanceY, so each character is shifted by
                    // the column advance accumulated so far.
                    pointX = header.Start.X.FixedValue;
                    pointY = header.Start.Y.FixedValue;
                    IxtadorPoint glyphOffset = new IxtadorPoint();
                    if (!vertical)
                    {
                        glyphOffset.X = advanceX + ratio * pointX;
                        glyphOffset.Y = ratio * pointY;
                    }
                    else
                    {
                        glyphOffset.X = ratio * pointX + advanceX;
                        glyphOffset.Y = ratio * pointY - advanceY;
                    }
                    origin.X = ratio * pointX;
                    origin.Y = ratio * pointY;
                    origins.Add(origin);
                    offsets.Add(glyphOffset);
                    offset += headerSize;
                }

                if (!vertical)
                {
                    advanceX += glyphMetrics.CellIncX * ratio + extraSpacing;
                }
                else
                {
                    // Advances the column by the font height minus internal leading for the next
                    // character.
                    advanceY += (outlineMetric.OtmTextMetrics.TMHeight - outlineMetric.OtmTextMetrics.TMInternalLeading) * ratio;
                }
                Marshal.FreeHGlobal(buffer);
            }
            // The device context and font handle are released once all characters have been
            // measured.
            DeleteDC(deviceContext);
            DeleteObject(font);
        }

        /// <summary>
        /// Releases the device context created in GetGlyphOffsets.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteDC(IntPtr handle);

        /// <summary>
        /// Deletes the font handle created in GetGlyphOffsets.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr handle);

        /// <summary>Fontを設定する</summary>
        private void SetFont(string psName, TextStyle2 style)
        {
            // Resolves the PostScript name into a copy of the style's font and stores a clone of
            // the result back on the style.
            FontPropertyType font = style.FontProperty;
            FindFont(psName, ref font);
            style.FontProperty = font.Clone();
        }

        /// <summary>PostScript名からFontを取得する</summary>
        private void FindFont(string psName, ref FontPropertyType font)
        {
            // Searches the cache by exact PostScript name and returns a clone on a hit. On a miss,
            // the file name comes from FileConversionUtil, which also receives the font by
            // reference; availability is then checked and a clone is cached. Other fields the
            // caller's font already had stay in the cached copy.
            bool found = false;
            using (List<FontPropertyType>.Enumerator enumerator = fonts.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    FontPropertyType current = enumerator.Current;
                    if (current.PSName == psName)
                    {
                        found = true;
                        font = current.Clone();
                        break;
                    }
                }
            }

            if (!found)
            {
                font.FileName = FileConversionUtil.GetFontFileNameFromFontPSName(psName, ref font);
                CheckFontAvailability(ref font);
                fonts.Add(font.Clone());
            }
        }

        /// <summary>次の行から演算子とオペランドを取得する</summary>
        private bool ReadOperator(ref string op, ref string operands)
        {
            // Reads the next line and returns true when it is the block end line, leaving op and
            // operands unchanged. Otherwise it splits the line at its last space like ReadPage
            // does. A line without a space updates only op, so operands keeps its previous value.
            string line;
            bool ended = false;
            line = ReadLine();
            line = line.TrimEnd();
            if (line == StringTable.A(7951))
            {
                ended = true;
            }

            if (!ended)
            {
                int index = line.LastIndexOf(' ');
                op = line.Substring(index + 1);
                if (index != -1)
                {
                    operands = line.Substring(0, index);
                }
            }

            return ended;
        }

        /// <summary>Font名と文字の高さを取得する</summary>
        private bool ReadFontOperator(TextStyle2 style, ref FontPropertyType font, ref float fontSize, IList<string> tokens, ref float moveY)
        {
            // The first operand loses its first two characters before the PostScript-name lookup,
            // and the second operand is the size. With text pending, the run's Y move is applied
            // and the new font and size go into font and fontSize, and true is returned so the
            // caller flushes the run and hands them to the next one. With no text pending, they
            // are set on style at once.
            bool flush = false;
            tokens[0] = tokens[0].Remove(0, 2);
            if (!string.IsNullOrEmpty(style.Text))
            {
                flush = true;
                style.Position.Y += moveY;
                moveY = 0f;
                FindFont(tokens[0], ref font);
                fontSize = ParseFloat(tokens[1]);
            }
            else
            {
                SetFont(tokens[0], style);
                style.CharSpacing = ParseFloat(tokens[1]);
            }

            return flush;
        }

        /// <summary>テキスト文字列を取得する</summary>
        private static bool ReadTextOperator(TextStyle2 style, string operands, IList<string> tokens, ref float moveY, ref float moveX, ref float nextMoveX)
        {
            // Appends a text operand to the run and reports whether a line ended. The line-end
            // operand ends the line without adding text. Inside other text, a marker followed by
            // 'r' ends the line and both characters are removed, but the rest of the operand still
            // joins this run. Ending a line applies the pending X move for vertical point text and
            // the pending Y move otherwise. The closing entry must be present for the Substring.
            bool lineEnded = false;
            int index = operands.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
            tokens.Add(operands.Substring(1, index - 1));

            if (tokens[0] == StringTable.A(7862))
            {
                lineEnded = true;
                if (style.TextType == TextType.VerticalPointText)
                {
                    style.Position.X += moveX;
                    moveX = 0f;
                }
                else
                {
                    style.Position.Y += moveY;
                    moveY = 0f;
                    nextMoveX = 0f;
                }
            }
            else
            {
                index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                while (index > 0)
                {
                    tokens[0] = tokens[0].Remove(index, 1);
                    if (tokens[0].Length > index && tokens[0].ToCharArray(index, 1)[0] == 'r')
                    {
                        lineEnded = true;
                        if (style.TextType == TextType.VerticalPointText)
                        {
                            style.Position.X += moveX;
                            moveX = 0f;
                        }
                        else
                        {
                            style.Position.Y += moveY;
                            moveY = 0f;
                            nextMoveX = 0f;
                        }
                        tokens[0] = tokens[0].Remove(index, 1);
                    }

                    index = tokens[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                }

                style.Text += tokens[0];
            }

            return lineEnded;
        }

        /// <summary>テキストの変換行列を設定する</summary>
        private static void ReadTextMatrix(TextStyle2 style, IList<string> tokens, IList<float> values)
        {
            // Reads six values a, b, c, d, tx and ty, keeps them in values, and derives scale,
            // shear and rotation by normalising (a, b) and removing its component from (c, d). A
            // singular matrix, where ad - bc = 0, leaves values raw and the style unchanged. For
            // the identity with tx 100 and ty 200, both scales are 1, the position is (100, 200),
            // and shear and angle are 0. For a = 1 and d = -1, the a = -d test marks the style as
            // mirrored, the normalised determinant is -1, and VerticalScale becomes -1.
            values.Clear();
            values.Add(ParseFloat(tokens[0]));
            values.Add(ParseFloat(tokens[1]));
            values.Add(ParseFloat(tokens[2]));
            values.Add(ParseFloat(tokens[3]));
            values.Add(ParseFloat(tokens[4]));
            values.Add(ParseFloat(tokens[5]));
            float scaleX = (float)Math.Sqrt(values[0] * values[0] + values[1] * values[1]);
            float scaleY = (float)Math.Sqrt(values[2] * values[2] + values[3] * values[3]);
            if (values[0] * values[3] - values[1] * values[2] != 0f)
            {
                // Area text keeps the position built from its move operators. Its matrix is
                // applied later with Transform, using the normalised values left in values.
                if (style.TextType != TextType.AreaText && style.TextType != TextType.VerticalAreaText)
                {
                    style.Position.X = values[4] * scaleX;
                    style.Position.Y = values[5] * scaleY;
                }

                if (values[0] != 0f && values[0] == -values[3])
                {
                    style.Enabled = true;
                }
                else if (values[1] != 0f && values[1] == values[2])
                {
                    style.Enabled = true;
                }

                values[0] = values[0] / scaleX;
                values[1] = values[1] / scaleX;
                float shear = values[0] * values[2] + values[1] * values[3];
                values[2] = values[2] - values[0] * shear;
                values[3] = values[3] - values[1] * shear;
                values[2] = values[2] / scaleY;
                values[3] = values[3] / scaleY;
                shear /= scaleY;
                shear = (float)Math.Round(shear, 6);

                // A determinant of -1 after normalisation is a reflection. The reflection is moved
                // into a negative VerticalScale, and the shear sign flips with it.
                if (values[0] * values[3] - values[1] * values[2] == -1f)
                {
                    shear *= -1f;
                    scaleY *= -1f;
                }

                style.HorizontalScale = (float)Math.Round(scaleX, 6);
                style.VerticalScale = (float)Math.Round(scaleY, 6);
                // A shear above π/2 is folded: a shear of 2 becomes -(π/2 - 2), which is about
                // 0.43. LineWidth later becomes each character's oblique angle in
                // AddCharacterSettings.
                if (shear > (float)(Math.PI / 2))
                {
                    style.LineWidth = -1f * ((float)(Math.PI / 2) - Math.Abs(shear));
                }
                else
                {
                    style.LineWidth = shear;
                }

                // The rotation angle, in radians, comes from the normalised (a, b).
                // ApplyTextTransform and MirrorText use it later.
                style.WordSpacing = (float)Math.Atan2(values[1], values[0]);
            }
        }

        /// <summary>長さのないベジェ曲線を削除する</summary>
        /// <param name="bezier">パスオブジェクト</param>
        private static IxtadorBezierPath RemoveDegenerateBezier(IxtadorBezierPath bezier)
        {
            // Treats the curve as a single point when all three steps between consecutive control
            // points have both squared differences below Tolerance. A single step with either
            // squared difference at or above it keeps the curve. Callers pass exactly four control
            // points.
            float deltaX, deltaY;
            bool degenerate = true;
            for (int index = 0; index < 3; index++)
            {
                deltaX = bezier.ControlPoints[index + 1].X - bezier.ControlPoints[index].X;
                deltaY = bezier.ControlPoints[index + 1].Y - bezier.ControlPoints[index].Y;
                if (deltaX * deltaX >= Tolerance || deltaY * deltaY >= Tolerance)
                {
                    degenerate = false;
                    break;
                }
            }

            if (degenerate)
            {
                bezier = null;
            }
            return bezier;
        }
    }
}
