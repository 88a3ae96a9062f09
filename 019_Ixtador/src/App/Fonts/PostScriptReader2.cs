namespace App.Fonts
{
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
    using Ixtador.Conversion.Files.Readers.PS.Eps;
    using Ixtador.Framework;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Native;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Text;
    using Ixtador.Framework.Util;

    /// <summary>
    /// Reader for PX files.
    /// </summary>
    internal sealed class PostScriptReader2 : IPSReader
    {
        /// <summary>
        /// Defines double epsilon with 1e-10.
        /// </summary>
        private const double DoubleEpsilon = 1e-10;

        /// <summary>
        /// Separator used to split command parameters.
        /// </summary>
        private static readonly char[] SpaceSeparator = new char[] { ' ' };

        /// <summary>
        /// Starting point of the next shape.
        /// </summary>
        private IxtadorPoint startPoint = new IxtadorPoint();

        /// <summary>
        /// Defines current point of the shape.
        /// </summary>
        private IxtadorPoint currentPoint;

        /// <summary>
        /// Defines the text style new texts start from.
        /// </summary>
        private TextStyle2 textStyleTemplate = new TextStyle2(TextType.PointText);

        /// <summary>
        /// Defines shape document.
        /// </summary>
        private ShapeDocument shapeDocument;

        /// <summary>
        /// Defines read data from file.
        /// </summary>
        private StreamReader readStreamReader;

        /// <summary>
        /// Defines file information.
        /// </summary>
        private EpsFileInformation fileInformation = new EpsFileInformation();

        /// <summary>
        /// Defines error information eventargs.
        /// </summary>
        private ErrorInformationEventArgs errorInformation;

        /// <summary>
        /// Defines unsupported shape type list.
        /// </summary>
        private List<string> unsupportedShapeTypeList = new List<string>();

        /// <summary>
        /// Defines details of font.
        /// </summary>
        private List<FontPropertyType> fontPropertyList = new List<FontPropertyType>();

        /// <summary>
        /// Defines details of text.
        /// </summary>
        private List<TextPropertyType> textPropertyList = new List<TextPropertyType>();

        /// <summary>
        /// Defines the text styles of each unprocessed text.
        /// </summary>
        private List<List<TextStyle2>> tempTextPropertyList = new List<List<TextStyle2>>();

        /// <summary>
        /// Defines details of unprocessed text.
        /// </summary>
        private List<UnprocessedText> unprocessedTextList = new List<UnprocessedText>();

        /// <summary>
        /// Defines list of unavailable fonts.
        /// </summary>
        private List<string> unavailableFonts = new List<string>();

        /// <summary>
        /// Defines list of available fonts.
        /// </summary>
        private List<string> availableFonts = new List<string>();

        /// <summary>
        /// Defines the identity matrix-initial matrix.
        /// </summary>
        private List<float> currentTransformationMatrix = new List<float>() { 1.0f, 0.0f, 0.0f, 1.0f, 0.0f, 0.0f };

        /// <summary>
        /// Defines the rotation angle of the transformation.
        /// </summary>
        private float rotationAngle;

        /// <summary>
        /// Defines horizontal and vertical scales of the transformation.
        /// </summary>
        private List<float> scaleValue = new List<float>() { 1.0f, 1.0f };

        /// <summary>
        /// Defines the transformation command names sequentially.
        /// </summary>
        private List<string> commandNameList = new List<string>();

        /// <summary>
        /// Defines whether the hatch list was requested.
        /// </summary>
        private bool isHatchListRequested;

        /// <summary>
        /// Defines that reading is terminated or not.
        /// </summary>
        private bool shouldTerminateReading;

        /// <summary>
        /// Defines read line index.
        /// </summary>
        private long readLineIndex;

        /// <summary>
        /// Defines FileReaderAsyncContext.
        /// </summary>
        private FileReaderAsyncContext fileReaderAsyncContext;

        /// <summary>
        /// Defines list of hatches.
        /// </summary>
        private IList<HatchPattern> hatchList = new List<HatchPattern>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PostScriptReader2"/> class.
        /// </summary>
        public PostScriptReader2()
        {
        }

        /// <summary>
        /// Raised to request hatch patterns or to report unsupported shapes.
        /// </summary>
        public event EventHandler<EventArgs> NotificationRequesting;

        /// <summary>
        /// FileInfo property getter method.
        /// </summary>
        /// <value>File information.</value>
        public FileInformation FileInfo
        {
            // Returns the same EpsFileInformation object that ReadHeader, ReadUnit and
            // ReadFileDescription fill, so a reference taken before reading shows the values read
            // afterwards.
            get { return this.fileInformation; }
        }

        /// <summary>
        /// Defines a list of unprocessed text.
        /// </summary>
        public IList<UnprocessedText> UnprocessedTextList
        {
            // Returns the live list that AddUnprocessedText appends to. Entry i always belongs
            // with entry i of tempTextPropertyList, because both are appended in the same call,
            // and OnAfterPostProcessedData relies on that alignment.
            get { return this.unprocessedTextList; }
        }

        /// <summary>
        /// Gets a list of unavailable fonts.
        /// </summary>
        public IList<string> UnavailableFonts
        {
            // Cache of face names that FileConversionUtil.IsFontExist rejected. Through
            // ResolveTTFontName a name is added only when it is in neither this list nor
            // AvailableFonts, so each face is looked up at most once.
            get { return this.unavailableFonts; }
        }

        /// <summary>
        /// Gets a list of available fonts.
        /// </summary>
        public IList<string> AvailableFonts
        {
            // Cache of face names that were found. ResolveTTFontName checks this list first, and a
            // name in it is never looked up again.
            get { return this.availableFonts; }
        }

        /// <summary>
        /// Actions after reading preprocessed data.
        /// </summary>
        public void OnAfterPreprocessedData()
        {
        }

        /// <summary>
        /// Actions after reading post-processed data.
        /// </summary>
        public void OnAfterPostProcessedData()
        {
            // texts and pxColumn grow together, one entry per vertical text that shares the
            // current head position, and are handed to CreateVerticalText as one column.
            List<IxtadorText> texts = new List<IxtadorText>();
            List<TextStyle2> pxColumn = new List<TextStyle2>();
            // setPoint records whether headPosition already holds the position of the column being
            // collected; it is reset only when a non-vertical text ends a column.
            bool setPoint = false;
            IxtadorPoint headPosition = new IxtadorPoint();
            // Walks the unprocessed texts in the order AddUnprocessedText recorded them, pairing
            // each with the styles that were cloned at the same time.
            for (int i = 0; i < this.tempTextPropertyList.Count; i++)
            {
                // Cancellation stops the walk early; texts not reached keep their empty text
                // shape, and a column already collected is still laid out by the call after the
                // loop.
                if (this.fileReaderAsyncContext != null)
                {
                    if (this.fileReaderAsyncContext.IsCanceled)
                    {
                        break;
                    }
                }

                IxtadorText ixtadorText = this.UnprocessedTextList[i].Text;
                List<TextStyle2> listStringPropertyTextType = this.tempTextPropertyList[i];
                // Copies the first character's height and face back onto the first style, so the
                // layout below works with the values held by the character settings at this point
                // rather than the ones that were current when the text was recorded.
                listStringPropertyTextType[0].RiseOffset = this.UnprocessedTextList[i].Characters[0].TextHeight;
                listStringPropertyTextType[0].SetFaceName(this.UnprocessedTextList[i].Characters[0].FontFaceName);

                // All three vertical text kinds are laid out as columns; every other kind is
                // placed as a single text in the else branch.
                if (listStringPropertyTextType[0].TextType == TextType.VerticalPointText ||
                    listStringPropertyTextType[0].TextType == TextType.VerticalAreaText ||
                    listStringPropertyTextType[0].TextType == TextType.VerticalPathText)
                {
                    if (setPoint == false)
                    {
                        // The first vertical text after a reset fixes the head position that later
                        // texts are compared with.
                        headPosition = listStringPropertyTextType[0].Position;
                        setPoint = true;
                    }

                    // Only texts whose style position equals the head in X and Y join the same
                    // column. A different position closes the current column and starts a new one
                    // headed by this text.
                    if (headPosition.EqualXY(listStringPropertyTextType[0].Position))
                    {
                        texts.Add(ixtadorText);
                        pxColumn.Add(listStringPropertyTextType[0]);
                    }
                    else if (texts.Count > 0)
                    {
                        CreateVerticalText(pxColumn, texts);
                        texts.Clear();
                        pxColumn.Clear();
                        texts.Add(ixtadorText);
                        pxColumn.Add(listStringPropertyTextType[0]);
                        headPosition = listStringPropertyTextType[0].Position;
                    }
                }
                else
                {
                    // A horizontal text first closes any open column, so columns never span a
                    // non-vertical text.
                    if (texts.Count > 0)
                    {
                        CreateVerticalText(pxColumn, texts);
                        texts.Clear();
                        pxColumn.Clear();
                        setPoint = false;
                    }

                    // A style whose text starts with a space is moved right by the width of one
                    // space in its face before it is placed. GetSpaceCharWidth measures only from
                    // the face name.
                    if (listStringPropertyTextType[0].Text[0] == ' ')
                    {
                        listStringPropertyTextType[0].Position.X += GetSpaceCharWidth(listStringPropertyTextType[0]);
                    }

                    // Sets location, scale, rotation and mirroring from the style, the same way
                    // CreateIxtadorText does for texts whose font was available.
                    SetShapePropertyOrigin(listStringPropertyTextType[0], ixtadorText);
                }
            }

            // The last column has no following text to close it, so it is laid out here.
            if (texts.Count > 0)
            {
                CreateVerticalText(pxColumn, texts);
            }
        }

        /// <summary>
        /// Reads file.
        /// </summary>
        public void ReadFile()
        {
            // The header must be read first: it sets the unit on the document and file
            // information, and leaves the reader positioned at the first body line.
            this.ReadHeader();
            // ReadHeader can stop early when the terminate flag is set between header lines; the
            // body is then not read at all.
            if (this.shouldTerminateReading == false)
            {
                this.ReadBody();
            }
        }

        /// <summary>
        /// Sets the error information.
        /// </summary>
        /// <param name="eventArg">Error information.</param>
        public void SetErrorInformation(ErrorInformationEventArgs eventArg)
        {
            // CreateLine, CreateBezierPath, CreateQuadraticBezierPath and StartNewPath add a
            // formatted message with the current line count to this object's list when a command
            // has the wrong number of arguments.
            this.errorInformation = eventArg;
        }

        /// <summary>
        /// Determine reader that is terminate or not.
        /// </summary>
        /// <param name="terminate">Determine terminate.</param>
        public void SetTerminateReading(bool terminate)
        {
            // Checked after every header line and once between header and body; the body loops
            // check only the async context for cancellation.
            this.shouldTerminateReading = terminate;
        }

        /// <summary>
        /// Sets the document.
        /// </summary>
        /// <param name="document">Input document.</param>
        public void SetDocument(ShapeDocument document)
        {
            // Used by ReadUnit and whenever ReadShapes finishes its layer, so it must be set
            // before ReadFile.
            this.shapeDocument = document;
        }

        /// <summary>
        /// Sets the reader.
        /// </summary>
        /// <param name="reader">Data reader.</param>
        public void SetReader(StreamReader reader)
        {
            // Every line is read through ReadFromFile from this reader, so the reader's position
            // decides where header parsing starts.
            this.readStreamReader = reader;
        }

        /// <summary>
        /// Sets the reader asynchronous context.
        /// </summary>
        /// <param name="context">Data context.</param>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            // May stay null; each loop that checks cancellation tests for null before reading
            // IsCanceled.
            this.fileReaderAsyncContext = context;
        }

        /// <summary>
        /// Deletes a device context.
        /// </summary>
        /// <param name="hdc">Device context handle.</param>
        /// <returns>True when the device context was deleted.</returns>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Deletes a GDI object.
        /// </summary>
        /// <param name="hObject">GDI object handle.</param>
        /// <returns>True when the object was deleted.</returns>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Parses an integer value.
        /// </summary>
        /// <param name="value">Text to parse.</param>
        /// <param name="result">Parsed value.</param>
        /// <returns>True when the value could be parsed.</returns>
        private static bool TryParseInteger(string value, ref int result)
        {
            // On failure result is left unchanged, so a caller's starting value, such as the zeros
            // in ReadHeader, survives an unreadable part.
            bool isParsed = true;
            int parsedValue;
            if (int.TryParse(value, out parsedValue))
            {
                result = parsedValue;
            }
            else
            {
                isParsed = false;
            }

            return isParsed;
        }

        /// <summary>
        /// Converts a string to a float value; unreadable values give zero.
        /// </summary>
        /// <param name="value">Text to convert.</param>
        /// <returns>Converted value.</returns>
        private static float PXStringToFloat(string value)
        {
            float result = 0.0f;
            // Invariant culture makes '.' the decimal separator on every machine, and
            // AllowThousands accepts grouping commas: "1,234.5" gives 1234.5. TryParse sets the
            // out value to 0 on failure, so "abc" gives 0 rather than an exception.
            float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// Create composite shape.
        /// </summary>
        /// <param name="shapes">Paths of the group.</param>
        /// <returns>Return group.</returns>
        private static IxtadorGroup CreateCompositeShape(IList<IxtadorPath> shapes)
        {
            // The group holds the given path objects themselves, in list order; EndRegion clears
            // its own list after this call, which leaves the group's entries in place.
            IxtadorGroup compositeShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

            for (int i = 0; i < shapes.Count; i++)
            {
                compositeShape.ShapeList.Add(shapes[i]);
            }

            return compositeShape;
        }

        /// <summary>
        /// Sets the location of a text from its style.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="text">Text shape.</param>
        private static void SetTextLocation(TextStyle2 textStyle, IxtadorText text)
        {
            // Works on a clone so the style's own position is not moved. The location is the style
            // position raised by one line height; for example, Y 100 and a line height of 15.1
            // give Y 115.1.
            IxtadorPoint location = textStyle.Position.Clone();
            float lineHeight = GetLineHeight(textStyle);
            location.Y += lineHeight;
            text.SetLocation(location);
        }

        /// <summary>
        /// Calculates the line height of a text style.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <returns>Line height.</returns>
        private static float GetLineHeight(TextStyle2 textStyle)
        {
            float ascent;
            float descent;
            float lineHeight;
            float emHeight;
            System.Drawing.Font font = null;
            try
            {
                FontPropertyType fontProperty = textStyle.FontProperty;
                // Only the family's design-unit metrics are read below, and those don't depend on
                // the em size passed here; the size only has to be accepted by the Font
                // constructor.
                font = new System.Drawing.Font(fontProperty.FaceName, textStyle.CharSpacing);
                ascent = font.FontFamily.GetCellAscent(textStyle.FontProperty.Style);
                descent = font.FontFamily.GetCellDescent(textStyle.FontProperty.Style);
                emHeight = font.FontFamily.GetEmHeight(textStyle.FontProperty.Style);
                // Converts design units to the style's mapped height. Worked example: ascent 1854,
                // descent 434, em height 2048 and RiseOffset 12 give ascent 10.86 and descent
                // 2.54, so the line height is 10.86 + 1.6666666 × 2.54 ≈ 15.10.
                ascent = ascent / emHeight * textStyle.RiseOffset;
                descent = descent / emHeight * textStyle.RiseOffset;
                lineHeight = ascent + (1.6666666f * descent);
            }
            finally
            {
                font.Dispose();
            }

            return lineHeight;
        }

        /// <summary>
        /// Writes the characters to the text as RTF.
        /// </summary>
        /// <param name="characters">Characters of the text.</param>
        /// <param name="text">Text shape.</param>
        private static void SetRtfText(IList<CharacterSetting> characters, IxtadorText text)
        {
            // Replaces the whole Text of the shape with RTF generated from the character settings,
            // so each character's face, height, oblique angle and hatch list go into the markup.
            RtfGenerator rtfGenerator = new RtfGenerator();
            text.Text = rtfGenerator.GenerateRtf(characters);
        }

        /// <summary>
        /// Calculates the width of a space character.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <returns>Space width.</returns>
        private static float GetSpaceCharWidth(TextStyle2 textStyle)
        {
            // metrix receives the twelve values GetOutLines fills; only index 8 is used below.
            float spaceWidth = 0.0f;
            float[] metrix = new float[12];
            IntPtr buffer = IntPtr.Zero;
            TtfReturnType returnType = TtfReturnType.OutlineOnly;
            // The native calls run in a fixed order: create a handle, reset it with FinishText and
            // SetDefaults, set the face, append a table string, get its outlines, free the outline
            // buffer, finish and release the handle. Releasing the handle last keeps it valid for
            // DeleteTtfData.
            IntPtr handle = TextNativeMethods.CreateAndInitializeTextHandle();
            int pFinishResult = TextNativeMethods.FinishText(handle);
            int pSetDefaultResult = TextNativeMethods.SetDefaults(handle);
            // Only the face name is passed, so the width depends on the face and not on the
            // style's height or scale.
            TextNativeMethods.SetFontFace(handle, textStyle.FontProperty.FaceName);
            int pAppendResult = TextNativeMethods.AppendCharacters(handle, StringTable.A(1470));
            TextNativeMethods.GetOutLines(handle, 0, returnType, ref buffer, metrix);
            TextNativeMethods.DeleteTtfData(handle, buffer);
            int pFinishResult2 = TextNativeMethods.FinishText(handle);
            TextNativeMethods.ReleaseTextHandle(handle);
            // The native metrics are integers scaled by IntegerScale; dividing by it gives the
            // width in the units used for positions.
            spaceWidth = metrix[8] / TextNativeMethods.IntegerScale;
            return spaceWidth;
        }

        /// <summary>
        /// Creating ixtador shape text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="characters">Characters of the text.</param>
        /// <returns>Return text.</returns>
        private static IxtadorText CreateIxtadorText(TextStyle2 textStyle, IList<CharacterSetting> characters)
        {
            // Used for horizontal texts whose font is available, so RTF and placement are set at
            // once and no unprocessed entry is needed.
            IxtadorText textShape = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            SetRtfText(characters, textShape);
            SetShapePropertyOrigin(textStyle, textShape);
            return textShape;
        }

        /// <summary>
        /// Applies location, scale, rotation and mirroring of the style to the text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="text">Text shape.</param>
        private static void SetShapePropertyOrigin(TextStyle2 textStyle, IxtadorText text)
        {
            // The order matters: the location is set from the unrotated position, then rotation by
            // WordSpacing (radians, from SetTextTransformation) and the optional mirror and scale
            // all use the style position as their center.
            SetTextLocation(textStyle, text);
            // FontSize holds the percentage command divided by 100, so 150 gives a horizontal text
            // scale of 1.5.
            text.ScaleX = textStyle.FontSize;
            text.Rotate(textStyle.WordSpacing, textStyle.Position);
            // Enabled is set by SetTextTransformation when the matrix reflects. The mirror is done
            // here explicitly, so a VerticalScale of -1, which SetTextTransformation stores for a
            // reflecting matrix, is reset to 1 so the flip isn't applied a second time by the
            // scale below. This changes the style object passed in.
            if (textStyle.Enabled)
            {
                MirrorShapeHorizontally(text, textStyle);
                if (textStyle.VerticalScale == -1f)
                {
                    textStyle.VerticalScale = 1f;
                }
            }

            // Trace of matrix 1 0 0 -1 10 20: SetTextTransformation gives position (10, 20),
            // Enabled true, HorizontalScale 1 and VerticalScale -1. The mirror runs, VerticalScale
            // becomes 1, and no scale follows.
            if (textStyle.HorizontalScale != 1.0f || textStyle.VerticalScale != 1.0f)
            {
                text.Scale(textStyle.HorizontalScale, textStyle.VerticalScale, textStyle.Position);
            }
        }

        /// <summary>
        /// Replaces special sequences and decodes octal escapes of the text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        private static void DecodeText(TextStyle2 textStyle)
        {
            // Empty or null text is left as it is. Otherwise one table sequence is replaced by
            // another before octal decoding, so the replacement is also seen by the escape search.
            if (!string.IsNullOrEmpty(textStyle.Text))
            {
                textStyle.Text = textStyle.Text.Replace(StringTable.A(7932), StringTable.A(7941));
                DecodeOctalText(textStyle);
            }
        }

        /// <summary>
        /// Decodes the octal character codes of the text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        private static void DecodeOctalText(TextStyle2 textStyle)
        {
            // Only the first search ignores case; the searches inside the loop are ordinal. Text
            // without the escape marker is returned unchanged.
            int escapeIndex = textStyle.Text.IndexOf(StringTable.A(1614), StringComparison.OrdinalIgnoreCase);
            if (escapeIndex != -1)
            {
                string remainingText;
                string code;
                string decodedText = textStyle.Text.Substring(0, escapeIndex);
                int characterCode = 0;
                // Text before the first escape is kept. Each escape-separated piece becomes at most
                // one character followed by the plain text after its code.
                remainingText = textStyle.Text.Substring(escapeIndex + 1);
                // Each pass handles the text up to the next marker. The inner search runs on the
                // remaining text, so escapeIndex is relative to that text.
                while (remainingText.Length != 0)
                {
                    escapeIndex = remainingText.IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    if (escapeIndex != -1)
                    {
                        code = remainingText.Substring(0, escapeIndex);
                    }
                    else
                    {
                        code = remainingText;
                    }
                    int digits = 0;
                    // Takes at most three leading characters in the range 0–7 as the code; the
                    // rest of the piece is plain text. Example: piece "101abc" gives code "101"
                    // and plain text "abc".
                    while (digits < code.Length && digits < 3 && code[digits] >= '0' && code[digits] <= '7')
                    {
                        digits++;
                    }
                    string plainText = code.Substring(digits);
                    code = code.Substring(0, digits);

                    // A two-digit code gets a table string prepended so it reaches the
                    // three-character form that OctalToInteger expects.
                    if (code.Length == 2)
                    {
                        code = string.Concat(StringTable.A(4301), code);
                    }

                    // Only three-character codes become a character, and a code equal to one table
                    // string is dropped. A one-digit code or a piece with no digits adds no
                    // character, but its plain text is still kept.
                    if (code.Length == 3)
                    {
                        if (code != StringTable.A(7944))
                        {
                            characterCode = OctalToInteger(code);
                            // The code is cast straight to a char, so "101" adds char 65 before
                            // the plain text.
                            decodedText = string.Concat(decodedText, (char)characterCode);
                        }
                    }
                    decodedText = string.Concat(decodedText, plainText);

                    // After the last marker nothing is left to read; otherwise reading continues
                    // one character past the marker's position.
                    if (escapeIndex == -1)
                    {
                        remainingText = string.Empty;
                    }
                    else
                    {
                        remainingText = remainingText.Substring(escapeIndex + 1);
                    }
                }

                textStyle.Text = decodedText;
            }
        }

        /// <summary>
        /// Converts a three digit octal number.
        /// </summary>
        /// <param name="octal">Octal digits.</param>
        /// <returns>Integer value.</returns>
        private static int OctalToInteger(string octal)
        {
            int result = 0;
            int digit;
            int power = 0;
            // Reads exactly the first three characters, from the last to the first, with weights
            // 1, 8 and 64: "101" gives 1×64 + 0×8 + 1×1 = 65. The caller passes only strings of
            // three characters in the range 0–7.
            for (int i = 2; i >= 0; i--)
            {
                digit = Convert.ToInt32(octal[i].ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                // With a three-character input the exponent is 0, 1 and 2 for i = 2, 1 and 0.
                power = (int)Math.Pow(8d, octal.Length - (i + 1));
                result += digit * power;
            }

            return result;
        }

        /// <summary>
        /// Mirroring the text horizontally.
        /// </summary>
        /// <param name="text">Text shape.</param>
        /// <param name="textStyle">Text style.</param>
        private static void MirrorShapeHorizontally(IxtadorText text, TextStyle2 textStyle)
        {
            float yMove;
            // The axis runs from the style position one unit in the direction of the text rotation
            // WordSpacing.
            IxtadorLine axisOfSymmetry = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            axisOfSymmetry.StartPoint = textStyle.Position.Clone();
            axisOfSymmetry.EndPoint = new IxtadorPoint(
                axisOfSymmetry.StartPoint.X + (float)Math.Cos(textStyle.WordSpacing),
                axisOfSymmetry.StartPoint.Y + (float)Math.Sin(textStyle.WordSpacing));
            float angle = textStyle.WordSpacing;
            IxtadorPoint startPoint = axisOfSymmetry.StartPoint.Clone();
            IxtadorLine mirrorLine = (IxtadorLine)axisOfSymmetry.Clone();
            // Rotating the clone by the negative angle about its start makes it horizontal, so its
            // end point's Y is the start's Y.
            mirrorLine.Rotate(-angle, startPoint);
            // yMove is the negative of that Y: with the position at Y 20, yMove is -20 for any
            // angle.
            yMove = -mirrorLine.EndPoint.Y;
            mirrorLine.Move(0f, yMove);
            // The text is turned so the axis is horizontal, moved by yMove, flipped with a
            // vertical scale of -1, and then the move and the rotation are undone in reverse
            // order.
            text.Rotate(-angle, startPoint);
            text.Move(0f, yMove);
            text.Scale(1f, -1f);
            text.Move(0f, -yMove);
            text.Rotate(angle, startPoint);
        }

        /// <summary>
        /// Creates a text shape for each character of a vertical text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="characterSettings">Characters of the text.</param>
        /// <param name="shapes">Created shapes.</param>
        private static void CreateShapeFromEachCharacterOfText(TextStyle2 textStyle, IList<CharacterSetting> characterSettings, IList<IxtadorShape> shapes)
        {
            // characters holds one setting at a time, so each created text contains exactly one
            // character.
            List<CharacterSetting> characters = new List<CharacterSetting>();
            IxtadorPoint initialPosition = textStyle.Position.Clone();
            float lineHeight;
            IxtadorPoint movePoint = textStyle.Position.Clone();
            IxtadorPoint leftTopPoint = textStyle.Position.Clone();
            List<IxtadorPoint> glyphOriginPoints = new List<IxtadorPoint>();
            List<IxtadorPoint> ixtadorShapePolygonPoints = new List<IxtadorPoint>();
            int numberOfControlPoints = 0;
            // All characters share one line height, taken from the style before its position is
            // changed in the loop.
            lineHeight = GetLineHeight(textStyle);
            leftTopPoint.Y = movePoint.Y;
            // The rotation center sits one line height below the original position and stays fixed
            // for every character.
            initialPosition.Y -= lineHeight;

            // Glyph positions are measured once for the whole text. Both lists get one entry for
            // each glyph that has an outline buffer.
            GetShapePolygonPointOfEachCharacter(
                textStyle.FontProperty.FaceName,
                System.Drawing.FontStyle.Regular,
                textStyle.Text,
                textStyle.RiseOffset,
                glyphOriginPoints,
                ixtadorShapePolygonPoints);
            foreach (CharacterSetting characterSetting in characterSettings)
            {
                IxtadorText ixtadorText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
                characters.Add(characterSetting);
                // Only non-space characters consume a glyph entry. A space keeps movePoint as the
                // previous character left it, lowered by one line height, so it takes a slot of
                // its own.
                if (characterSetting.Character != ' ')
                {
                    // glyphOriginPoints minus ixtadorShapePolygonPoints leaves only the layout
                    // offset (pftX, -pftY), so movePoint becomes the top-left point plus that
                    // offset. For example, pftX -6 and pftY 30 from top-left (0, 100) give (-6,
                    // 70).
                    movePoint.X = leftTopPoint.X + glyphOriginPoints[numberOfControlPoints].X;
                    movePoint.X -= ixtadorShapePolygonPoints[numberOfControlPoints].X;
                    movePoint.Y = leftTopPoint.Y + glyphOriginPoints[numberOfControlPoints].Y;
                    movePoint.Y -= ixtadorShapePolygonPoints[numberOfControlPoints++].Y;
                }

                // The style's own position is overwritten for each character, so after the loop it
                // holds the last character's position; SetTextLocation then raises it by the line
                // height.
                textStyle.Position = movePoint.Clone();
                SetTextLocation(textStyle, ixtadorText);
                SetRtfText(characters, ixtadorText);
                ixtadorText.ScaleX = textStyle.FontSize;
                // For non-space characters this lowering is overwritten on the next non-space
                // character, because Y is recomputed from leftTopPoint; it only decides where a
                // following space lands.
                movePoint.Y -= lineHeight;
                shapes.Add(ixtadorText);
                characters.Clear();
                // Rotation is applied per character about the shared center, so the whole column
                // turns as one block.
                if (textStyle.WordSpacing != 0f)
                {
                    ixtadorText.Rotate(textStyle.WordSpacing, initialPosition);
                }
            }
        }

        /// <summary>
        /// Places the texts of a vertical column one below the other.
        /// </summary>
        /// <param name="textStyles">Text styles of the column.</param>
        /// <param name="texts">Texts of the column.</param>
        private static void CreateVerticalText(IList<TextStyle2> textStyles, IList<IxtadorText> texts)
        {
            // Every text in the column is placed from the first style's position and line height.
            IxtadorPoint initialPosition = textStyles[0].Position.Clone();
            float lineHeight;
            IxtadorPoint movePoint = textStyles[0].Position.Clone();
            IxtadorPoint leftTopPoint = textStyles[0].Position.Clone();
            List<IxtadorPoint> glyphOriginPoints = new List<IxtadorPoint>();
            List<IxtadorPoint> ixtadorShapePolygonPoints = new List<IxtadorPoint>();
            int numberOfTexts = 0;
            int numberOfShape = 0;
            lineHeight = GetLineHeight(textStyles[0]);
            // Glyph slots come from the first style's text only: the k-th text of the column takes
            // the k-th glyph slot, so that text needs at least as many outlined glyphs as the
            // column has texts.
            GetShapePolygonPointOfEachCharacter(
                textStyles[0].FontProperty.FaceName,
                System.Drawing.FontStyle.Regular,
                textStyles[0].Text,
                textStyles[0].RiseOffset,
                glyphOriginPoints,
                ixtadorShapePolygonPoints);
            // numberOfTexts and numberOfShape advance together, so style k, text k and glyph slot
            // k stay in step.
            foreach (IxtadorText text in texts)
            {
                // Same offset rule as in CreateShapeFromEachCharacterOfText: the slot position
                // minus the unshifted outline start leaves (pftX, -pftY) added to the top-left
                // point.
                movePoint.X = leftTopPoint.X + glyphOriginPoints[numberOfShape].X;
                movePoint.X -= ixtadorShapePolygonPoints[numberOfShape].X;
                movePoint.Y = leftTopPoint.Y + glyphOriginPoints[numberOfShape].Y;
                movePoint.Y -= ixtadorShapePolygonPoints[numberOfShape].Y;
                // Each column style's position is overwritten with its slot before SetTextLocation
                // raises it by the column's line height.
                textStyles[numberOfTexts].Position = movePoint.Clone();
                SetTextLocation(textStyles[numberOfTexts], text);
                text.ScaleX = textStyles[numberOfTexts].FontSize;
                if (textStyles[numberOfTexts].WordSpacing != 0f)
                {
                    // All texts rotate about the first style's original position, keeping the
                    // column aligned.
                    text.Rotate(textStyles[numberOfTexts].WordSpacing, initialPosition);
                }

                movePoint.Y -= lineHeight;
                numberOfTexts++;
                numberOfShape++;
            }
        }

        /// <summary>
        /// Gets the glyph origin and outline start point of each character.
        /// </summary>
        /// <param name="faceName">Font face name.</param>
        /// <param name="fontStyle">Font style.</param>
        /// <param name="text">Text to measure.</param>
        /// <param name="textHeight">Text height.</param>
        /// <param name="glyphOriginPoints">Glyph origin points.</param>
        /// <param name="ixtadorShapePolygonPoints">Outline start points.</param>
        private static void GetShapePolygonPointOfEachCharacter(
            string faceName,
            System.Drawing.FontStyle fontStyle,
            string text,
            float textHeight,
            IList<IxtadorPoint> glyphOriginPoints,
            IList<IxtadorPoint> ixtadorShapePolygonPoints)
        {
            // Both flags are fixed to true, which selects the vertical layout: each glyph is
            // centered horizontally and stacked downward.
            bool pPointReq = true;
            bool pKerningPairsReq = true;
            IntPtr pMemoryBlock = IntPtr.Zero;
            float number;
            float x;
            float y;
            float pftX = 0.0f;
            float pftY = 0.0f;
            float advance = 0.0f;
            int point;
            TextMetric pTextMetric = default(TextMetric);
            GlyphMetrics pgm = default(GlyphMetrics);
            Mat2 pMat2 = default(Mat2);
            Fixed eM11 = default(Fixed);
            Fixed eM12 = default(Fixed);
            // The two Fixed values form an identity MAT2 (1 on the diagonal, 0 elsewhere), so
            // GetGlyphOutline returns untransformed outlines.
            eM11.Fract = 0;
            eM11.FixedValue = 1;
            eM12.Fract = 0;
            eM12.FixedValue = 0;
            pMat2.SetEM11(eM11);
            pMat2.SetEM22(eM11);
            pMat2.SetEM12(eM12);
            pMat2.SetEM21(eM12);
            // A device context is needed to select the font and query its metrics and outlines; it
            // is deleted with the font at the end.
            IntPtr hdc = Gdi32NativeMethods.CreateDC(StringTable.A(1473), null, null, IntPtr.Zero);
            LogFont lFont = default(LogFont);
            // The font is requested at a fixed height of 2048 logical units; design values are
            // turned into text units by number below.
            lFont.Height = 2048;
            lFont.FaceName = faceName;
            if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
            {
                lFont.Italic = true;
            }

            if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
            {
                lFont.Weight = FontWeight.FW_ULTRABOLD;
            }

            // Only italic and bold are taken from fontStyle, and callers pass Regular.
            IntPtr hFont = Gdi32NativeMethods.CreateFontIndirect(ref lFont);
            Gdi32NativeMethods.SelectObject(hdc, hFont);
            int pGetResult = Gdi32NativeMethods.GetTextMetrics(hdc, ref pTextMetric);
            OutlineTextMetric outlineTextMetric = default(OutlineTextMetric);
            // Fills the outline metrics whose ascent, leading and height decide the vertical slot
            // of each glyph.
            uint pOutlineResult = Gdi32NativeMethods.GetOutlineTextMetrics(
                hdc,
                (uint)Marshal.SizeOf<OutlineTextMetric>(outlineTextMetric),
                ref outlineTextMetric);
            KerningPair[] kerningPairs = null;
            if (pKerningPairsReq == true)
            {
                int pKerningPairNum = Gdi32NativeMethods.GetKerningPairs(hdc, 0, null);
                kerningPairs = new KerningPair[pKerningPairNum];
                int pGetKerningPairResult = Gdi32NativeMethods.GetKerningPairs(hdc, pKerningPairNum, kerningPairs);
            }

            // A first query of a fixed glyph code, with no buffer, only fills pgm; its origin Y
            // gives the scale factor.
            Gdi32NativeMethods.GetGlyphOutline(hdc, 65u, GlyphOutlineFormat.GGO_NATIVE, out pgm, 0u, pMemoryBlock, ref pMat2);
            // number converts device units to the requested height: textHeight divided by the
            // reference glyph's origin Y. For example, height 12 over 1500 gives 0.008.
            number = textHeight / pgm.GMGlyphOriginPoint.Y.Fract;
            int pTTPolygonHeader = Marshal.SizeOf(typeof(TTPolygonHeader));
            if (pPointReq == true)
            {
                // The first slot starts below the ascent plus internal leading plus half the
                // external leading, all scaled by number.
                pftY = (outlineTextMetric.OtmAscent + outlineTextMetric.OtmTextMetrics.TMInternalLeading + (outlineTextMetric.OtmTextMetrics.TMExternalLeading / 2)) * number;
            }
            else
            {
                pftY = 0.0f;
            }

            for (int index = 0; index < text.Length; index++)
            {
                int character = text[index];
                IxtadorPoint ixtadorShapePolygonPoint = new IxtadorPoint();
                pMemoryBlock = IntPtr.Zero;
                // Two-call pattern: the call with a zero-size buffer returns the size needed, the
                // memory is allocated, and the second call fills it with the native outline.
                int pGetGlyphOutlineResult = (int)Gdi32NativeMethods.GetGlyphOutline(hdc, (uint)character, GlyphOutlineFormat.GGO_NATIVE, out pgm, 0u, pMemoryBlock, ref pMat2);
                pMemoryBlock = Marshal.AllocHGlobal(pGetGlyphOutlineResult);
                pGetGlyphOutlineResult = (int)Gdi32NativeMethods.GetGlyphOutline(hdc, (uint)character, GlyphOutlineFormat.GGO_NATIVE, out pgm, (uint)pGetGlyphOutlineResult, pMemoryBlock, ref pMat2);
                if (pPointReq == true)
                {
                    // Centers the glyph horizontally on the column: with origin X 100, black box
                    // width 1000 and number 0.01, pftX = -(100 + 500) × 0.01 = -6.
                    pftX = -(pgm.GMGlyphOriginPoint.X.Fract + (pgm.BlackBoxX / 2)) * number;
                }
                else
                {
                    pftY = 0.0f;
                }

                if (index > 0 && pPointReq == false)
                {
                    if (pKerningPairsReq == true)
                    {
                        foreach (KerningPair kerningPair in kerningPairs)
                        {
                            if (kerningPair.First == text[index - 1])
                            {
                                if (kerningPair.Second == text[index])
                                {
                                    pftX += number * kerningPair.KernAmount;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Only the first polygon header is read, so each glyph gives one point: the start
                // of its first contour. A glyph with an empty buffer adds no point.
                point = 0;
                if (point < pGetGlyphOutlineResult)
                {
                    TTPolygonHeader ttPolygonHeader = (TTPolygonHeader)Marshal.PtrToStructure(new IntPtr(pMemoryBlock.ToInt64() + point), typeof(TTPolygonHeader));
                    x = ttPolygonHeader.Start.X.FixedValue;
                    y = ttPolygonHeader.Start.Y.FixedValue;
                    IxtadorPoint glyphOriginPoint = new IxtadorPoint();
                    if (pPointReq == false)
                    {
                        // glyphOriginPoints hold the layout position of the outline start.
                        // ixtadorShapePolygonPoints hold the unshifted outline start, so callers
                        // can subtract one from the other to get the glyph offset.
                        glyphOriginPoint.X = pftX + (number * x);
                        glyphOriginPoint.Y = number * y;
                    }
                    else
                    {
                        glyphOriginPoint.X = (number * x) + pftX;
                        glyphOriginPoint.Y = (number * y) - pftY;
                    }

                    // The unshifted start point is recorded so callers can subtract it from the
                    // shifted one and keep only the layout offset.
                    ixtadorShapePolygonPoint.X = number * x;
                    ixtadorShapePolygonPoint.Y = number * y;

                    ixtadorShapePolygonPoints.Add(ixtadorShapePolygonPoint);
                    glyphOriginPoints.Add(glyphOriginPoint);
                    point += pTTPolygonHeader;
                }

                if (pPointReq == false)
                {
                    pftX += (pgm.CellIncX * number) + advance;
                }
                else
                {
                    // pftY grows for every character, including ones without an outline, so the
                    // glyph after a space keeps its lower slot. Each step is the cell height minus
                    // internal leading, scaled by number.
                    pftY += (outlineTextMetric.OtmTextMetrics.TMHeight - outlineTextMetric.OtmTextMetrics.TMInternalLeading) * number;
                }

                // The outline buffer is freed on each pass; only the copied header values are
                // kept.
                Marshal.FreeHGlobal(pMemoryBlock);
            }

            // The device context and the font object are released after all glyphs are measured.
            DeleteDC(hdc);
            DeleteObject(hFont);
        }

        /// <summary>
        /// Appends a text string command to the text style.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="parameters">Command parameters.</param>
        /// <param name="splitParameters">Working list of parameters.</param>
        /// <param name="offsetY">Pending vertical offset.</param>
        /// <param name="offsetX">Pending horizontal offset.</param>
        /// <param name="nextOffsetX">Horizontal offset of the next text.</param>
        /// <returns>True when a text must be created.</returns>
        private static bool AppendTextContent(TextStyle2 textStyle, string parameters, IList<string> splitParameters, ref float offsetY, ref float offsetX, ref float nextOffsetX)
        {
            bool shouldCreateText = false;
            // The content is taken from after the first character up to the last table marker; the
            // marker must be present, since the substring length is computed from its index.
            int index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
            splitParameters.Add(parameters.Substring(1, index - 1));
            // Content equal to one table string is a pure break: the pending offset is applied (X
            // for vertical point text, Y otherwise) and a text is requested, and nothing is
            // appended.
            if (splitParameters[0] == StringTable.A(7862))
            {
                shouldCreateText = true;
                if (textStyle.TextType == TextType.VerticalPointText)
                {
                    textStyle.Position.X += offsetX;
                    offsetX = 0.0f;
                }
                else
                {
                    textStyle.Position.Y += offsetY;
                    offsetY = 0.0f;
                    nextOffsetX = 0.0f;
                }
            }
            else
            {
                // The loop runs while a marker is found after the first character. Each marker is
                // removed; if the next character is 'r', it is removed too and a break is
                // requested with the same offset handling.
                index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                while (index > 0)
                {
                    splitParameters[0] = splitParameters[0].Remove(index, 1);
                    if (splitParameters[0].Length > index)
                    {
                        // Example with marker m: content "abmrcd" becomes "abrcd", the 'r' at
                        // index 2 ends a line, and "abcd" is appended.
                        if (splitParameters[0][index] == 'r')
                        {
                            shouldCreateText = true;
                            if (textStyle.TextType == TextType.VerticalPointText)
                            {
                                textStyle.Position.X += offsetX;
                                offsetX = 0.0f;
                            }
                            else
                            {
                                textStyle.Position.Y += offsetY;
                                offsetY = 0.0f;
                                nextOffsetX = 0.0f;
                            }

                            splitParameters[0] = splitParameters[0].Remove(index, 1);
                        }
                    }

                    index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                }

                // The whole content, including text after a break, is appended to the current
                // style; the break only sets the returned flag and moves the position.
                textStyle.Text += splitParameters[0];
            }

            return shouldCreateText;
        }

        /// <summary>
        /// Reads position, scale, skew and rotation of a text from a matrix.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="values">Matrix values as text.</param>
        /// <param name="matrix">Matrix values.</param>
        private static void SetTextTransformation(TextStyle2 textStyle, IList<string> values, IList<float> matrix)
        {
            // The matrix is refilled from the first six values in matrix order a b c d tx ty;
            // unreadable values become 0.
            matrix.Clear();
            for (int i = 0; i < 6; i++)
            {
                matrix.Add(PXStringToFloat(values[i]));
            }

            // The scales are the lengths of the first and second columns; for "2 0 0 2 5 5" both
            // are 2.
            float scaleX = (float)Math.Sqrt((matrix[0] * matrix[0]) + (matrix[1] * matrix[1]));
            float scaleY = (float)Math.Sqrt((matrix[2] * matrix[2]) + (matrix[3] * matrix[3]));
            // A zero determinant is a degenerate matrix and leaves the style unchanged.
            if (((matrix[0] * matrix[3]) - (matrix[1] * matrix[2])) != 0f)
            {
                // Area texts keep their position; other texts take the translation multiplied by
                // the scales, so "2 0 0 2 5 5" gives position (10, 10).
                if (textStyle.TextType != TextType.AreaText &&
                    textStyle.TextType != TextType.VerticalAreaText)
                {
                    textStyle.Position.X = matrix[4] * scaleX;
                    textStyle.Position.Y = matrix[5] * scaleY;
                }

                // Equal diagonal entries with opposite signs, or equal nonzero off-diagonal
                // entries, mark a reflection; Enabled then makes SetShapePropertyOrigin mirror the
                // text.
                if (matrix[0] != 0f && matrix[0] == -matrix[3])
                {
                    textStyle.Enabled = true;
                }
                else if (matrix[1] != 0f && matrix[1] == matrix[2])
                {
                    textStyle.Enabled = true;
                }

                // The first column is normalized and its projection is removed from the second,
                // leaving an orthogonal pair; the projection length measures the skew.
                matrix[0] /= scaleX;
                matrix[1] /= scaleX;
                float dotProduct = (matrix[0] * matrix[2]) + (matrix[1] * matrix[3]);
                matrix[2] -= matrix[0] * dotProduct;
                matrix[3] -= matrix[1] * dotProduct;

                // normalize skew
                matrix[2] /= scaleY;
                matrix[3] /= scaleY;

                // get skew angle from cos
                dotProduct /= scaleY;
                dotProduct = (float)Math.Round(dotProduct, 6);
                // When the normalized pair has determinant -1, the reflection is moved into the
                // vertical scale: "1 0 0 -1 10 20" ends with VerticalScale -1 and skew 0.
                if (((matrix[0] * matrix[3]) - (matrix[1] * matrix[2])) == -1f)
                {
                    dotProduct *= -1f;
                    scaleY *= -1f;
                }

                // Both scales are rounded to six decimals so values like 0.9999999 compare equal
                // to 1 in SetShapePropertyOrigin.
                textStyle.HorizontalScale = (float)Math.Round(scaleX, 6);
                textStyle.VerticalScale = (float)Math.Round(scaleY, 6);
                // A skew above π/2 is stored as its excess over π/2: 2.0 becomes 2.0 - 1.5708 ≈
                // 0.429. LineWidth later becomes each character's oblique angle.
                if (dotProduct > (float)(Math.PI / 2))
                {
                    textStyle.LineWidth = -1f * ((float)(Math.PI / 2) - Math.Abs(dotProduct));
                }
                else
                {
                    textStyle.LineWidth = dotProduct;
                }

                // The rotation in radians: "0 1 -1 0 5 5" gives atan2(1, 0) = π/2.
                textStyle.WordSpacing = (float)Math.Atan2(matrix[1], matrix[0]);
            }
        }

        /// <summary>
        /// Removes a bezier path whose control points all coincide.
        /// </summary>
        /// <param name="pB">Bezier path.</param>
        /// <returns>The path, or null when it is degenerate.</returns>
        private static IxtadorBezierPath RemoveLineAndBezierPath(IxtadorBezierPath pB)
        {
            float distanceX;
            float distanceY;
            bool isQuadraticBezier = true;
            // Paths with fewer than four control points skip the check and keep the flag true, so
            // they also return null; CreateBezierPath relies on this when its arguments are wrong.
            if (pB.ControlPoints.Count >= 4)
            {
                for (int i = 0; i < 3; i++)
                {
                    distanceX = pB.ControlPoints[i + 1].X - pB.ControlPoints[i].X;
                    distanceY = pB.ControlPoints[i + 1].Y - pB.ControlPoints[i].Y;
                    // Points count as equal when both squared differences are below 1e-10: a step
                    // of 0.000001 squares to 1e-12 and counts as equal. Any real step marks the
                    // curve as kept.
                    if (!((distanceX * distanceX < DoubleEpsilon) && (distanceY * distanceY < DoubleEpsilon)))
                    {
                        isQuadraticBezier = false;
                        break;
                    }
                }
            }

            if (isQuadraticBezier == true)
            {
                pB = null;
            }

            return pB;
        }

        /// <summary>
        /// Reads header data of PX file.
        /// </summary>
        private void ReadHeader()
        {
            // Header lines are read until a table identifier ends the header; each line is split
            // into identifier and value at its first colon.
            string buffer = string.Empty;
            string versionNumber = string.Empty;
            string headerIdentifier = string.Empty;
            string headerValue = string.Empty;
            bool isReadFinished = false;
            bool isHeaderIncomplete = false;
            int colonIndex;
            List<string> splitHeaderValue = new List<string>();

            while (isReadFinished == false)
            {
                buffer = this.ReadFromFile();
                buffer = buffer.TrimEnd();
                colonIndex = buffer.IndexOf(':');
                // A colon at index 0 or no colon makes the whole line the identifier. The value is
                // then the text after that colon, or the whole line when there is none.
                if (colonIndex > 0)
                {
                    headerIdentifier = buffer.Substring(0, colonIndex);
                }
                else
                {
                    headerIdentifier = buffer;
                }

                headerValue = buffer.Substring(colonIndex + 1);

                // splitHeaderValue is cleared for every line, so each branch starts with an empty
                // list.
                splitHeaderValue.Clear();

                if (headerIdentifier == StringTable.A(7435))
                {
                    isReadFinished = true;
                }
                else if (headerIdentifier == StringTable.A(7462))
                {
                    bool isNumberStarted = false;
                    versionNumber = string.Empty;
                    // Keeps the first run of digits and dots: "v2.1a" gives "2.1". The 'v' is
                    // skipped because no digit has started yet, and the 'a' ends the run.
                    foreach (char character in headerValue)
                    {
                        if ((character >= '0' && character <= '9') || character == '.')
                        {
                            versionNumber = string.Concat(versionNumber, character);
                            isNumberStarted = true;
                        }
                        else if (isNumberStarted)
                        {
                            break;
                        }
                    }

                    this.SetFileVersion(versionNumber);
                }
                else if (headerIdentifier == StringTable.A(7481))
                {
                    headerValue = headerValue.Trim();
                    this.ReadUnit(headerValue);
                }
                else if (headerIdentifier == StringTable.A(7512))
                {
                    // This bounding box identifier takes precedence: once it has been read, the
                    // other one is ignored. If the other one comes first, this one overwrites it.
                    // Four values are needed, as min X, min Y, max X and max Y.
                    isHeaderIncomplete = true;
                    splitHeaderValue.AddRange(headerValue.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    this.fileInformation.BoundaryMinPoint = new IxtadorPoint(
                        PXStringToFloat(splitHeaderValue[0]),
                        PXStringToFloat(splitHeaderValue[1]));
                    this.fileInformation.BoundaryMaxPoint = new IxtadorPoint(
                        PXStringToFloat(splitHeaderValue[2]),
                        PXStringToFloat(splitHeaderValue[3]));
                }
                else if (headerIdentifier == StringTable.A(7549))
                {
                    if (isHeaderIncomplete == false)
                    {
                        splitHeaderValue.AddRange(headerValue.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                        this.fileInformation.BoundaryMinPoint = new IxtadorPoint(
                            PXStringToFloat(splitHeaderValue[0]),
                            PXStringToFloat(splitHeaderValue[1]));
                        this.fileInformation.BoundaryMaxPoint = new IxtadorPoint(
                            PXStringToFloat(splitHeaderValue[2]),
                            PXStringToFloat(splitHeaderValue[3]));
                    }
                }
                else if (headerIdentifier == StringTable.A(7576))
                {
                    this.ReadFileDescription(headerValue);
                }
                else if (headerIdentifier == StringTable.A(7591))
                {
                    int year = 0;
                    int month = 0;
                    int day = 0;
                    int hour = 0;
                    int minute = 0;
                    bool isValid = true;
                    // The creation value is split on colons, spaces, slashes and parentheses; the
                    // first five parts are taken as month, day, year, hour and minute in that
                    // order.
                    splitHeaderValue.AddRange(headerValue.Split(new char[] { ':', ' ', '/', '(', ')' }, StringSplitOptions.RemoveEmptyEntries));
                    if (splitHeaderValue.Count >= 5)
                    {
                        isValid = TryParseInteger(splitHeaderValue[0], ref month);
                        if (isValid)
                        {
                            isValid = TryParseInteger(splitHeaderValue[1], ref day);
                        }

                        if (isValid)
                        {
                            isValid = TryParseInteger(splitHeaderValue[2], ref year);
                        }

                        if (isValid)
                        {
                            isValid = TryParseInteger(splitHeaderValue[3], ref hour);
                        }

                        if (isValid)
                        {
                            isValid = TryParseInteger(splitHeaderValue[4], ref minute);
                        }

                        // Only a fully parsed value is stored; the year is used as written, and
                        // DateTime throws for out-of-range parts.
                        if (isValid)
                        {
                            this.fileInformation.FileCreatedOn = new DateTime(year, month, day, hour, minute, 0);
                        }
                    }
                }

                // Checked after every line, so a terminate request stops the header at once and
                // ReadFile then skips the body.
                if (this.shouldTerminateReading)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Read body of file.
        /// </summary>
        private void ReadBody()
        {
            bool isReadFinished = false;
            bool isShapeReadingStarted = false;
            string buffer;
            UnsupportedShapeEventArgs unsupportedShapeEventArgs;
            // Runs until a table line, end of file or cancellation. After the first ReadShapes
            // call, later lines are read and ignored, because ReadShapes consumes the shape
            // section itself.
            while (isReadFinished == false)
            {
                if (this.fileReaderAsyncContext != null)
                {
                    if (this.fileReaderAsyncContext.IsCanceled)
                    {
                        break;
                    }
                }

                buffer = this.ReadFromFile();
                if (buffer != null)
                {
                    buffer = buffer.TrimEnd();
                    // This table line ends the body before or after the shape section.
                    if (buffer == StringTable.A(7620))
                    {
                        isReadFinished = true;
                        continue;
                    }

                    // This table line is skipped before shapes start; inside ReadShapes the same
                    // line ends the shape section.
                    if (buffer == StringTable.A(7956))
                    {
                        continue;
                    }

                    // Only the first other line starts shape reading; ReadShapes reads on until
                    // its own end line.
                    if (isShapeReadingStarted == false)
                    {
                        this.ReadShapes(buffer);
                        isShapeReadingStarted = true;
                    }
                }
                else
                {
                    isReadFinished = true;
                }
            }

            unsupportedShapeEventArgs = new UnsupportedShapeEventArgs();
            // Unsupported types collected during reading are reported once, through one event,
            // only when at least one was found and there is a subscriber.
            if (this.unsupportedShapeTypeList.Count > 0)
            {
                unsupportedShapeEventArgs.SetUnsupportedShapeTypeList(this.unsupportedShapeTypeList);
                if (this.NotificationRequesting != null)
                {
                    this.NotificationRequesting.Invoke(this, unsupportedShapeEventArgs);
                }
            }
        }

        /// <summary>
        /// Reads the shape commands and adds the shapes to a new layer.
        /// </summary>
        /// <param name="line">First line of the shapes.</param>
        private void ReadShapes(string line)
        {
            bool isReadFinished = false;
            bool isInsideRegion = false;
            bool closed = false;
            bool unsupportedShapeFlag = false;
            bool skipCommands = false;
            string commandName;
            string parameters = string.Empty;
            // mainPath receives the current path's segments. compositeShape holds the last region
            // group; shapeList holds the pending lines and curves, and pathList the paths of an
            // open region.
            IxtadorPath mainPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            IxtadorGroup compositeShape = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            IxtadorLayer layer = new IxtadorLayer();
            layer.LayerName = StringTable.A(7983);
            IxtadorShape newShape = null;
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            List<IxtadorPath> pathList = new List<IxtadorPath>();
            IList<IxtadorShape> textShapes = new List<IxtadorShape>();
            // The first line may already end the section or start a skipped block, so it goes
            // through the same block handling as the lines read later.
            this.ProcessBlockCommand(line, layer, ref isReadFinished, ref skipCommands);
            while (isReadFinished == false)
            {
                if (this.fileReaderAsyncContext != null)
                {
                    if (this.fileReaderAsyncContext.IsCanceled)
                    {
                        break;
                    }
                }

                // While skipping, lines are only checked for block commands until one of the lines
                // that ends the skip arrives.
                if (skipCommands == false)
                {
                    // The command is the last word; a line without a space leaves parameters as
                    // the previous line set it.
                    int spaceIndex = line.LastIndexOf(' ');
                    commandName = line.Substring(spaceIndex + 1);
                    if (spaceIndex != -1)
                    {
                        parameters = line.Substring(0, spaceIndex);
                    }

                    if (commandName == StringTable.A(7703) ||
                        commandName == StringTable.A(6214) ||
                        commandName == StringTable.A(7990) ||
                        commandName == StringTable.A(7995))
                    {
                        // Arguments containing a percent sign are ignored, so no segment is made
                        // and the start point doesn't move.
                        if (parameters.IndexOf('%') < 0)
                        {
                            // A zero-length line comes back null and is not added, although the
                            // start point still moves to its end.
                            newShape = this.CreateLine(parameters);
                        }
                    }
                    else if (commandName == StringTable.A(3990) ||
                        commandName == StringTable.A(7706) ||
                        commandName == StringTable.A(8008))
                    {
                        if (parameters.IndexOf('%') < 0)
                        {
                            newShape = this.CreateBezierPath(parameters);
                        }
                    }
                    else if (commandName == StringTable.A(7709) ||
                        commandName == StringTable.A(7712) ||
                        commandName == StringTable.A(7715) ||
                        commandName == StringTable.A(7718))
                    {
                        if (parameters.IndexOf('%') < 0)
                        {
                            newShape = this.CreateQuadraticBezierPath(parameters);
                        }
                    }
                    else if (commandName == StringTable.A(7721) ||
                        commandName == StringTable.A(8013) ||
                        commandName == StringTable.A(8018))
                    {
                        // Finishes the open path into the layer or region and starts a new path at
                        // the given point.
                        this.StartNewPath(parameters, shapeList, pathList, ref mainPath, layer, isInsideRegion, ref closed, unsupportedShapeFlag);
                    }
                    else if (commandName == StringTable.A(7724))
                    {
                        // Until the region end, finished paths go to pathList instead of the
                        // layer, so they end up in one group.
                        isInsideRegion = true;
                    }
                    else if (commandName == StringTable.A(7729))
                    {
                        // The region's paths become one group; the hidden flag is consumed here
                        // and cleared for the next path.
                        this.EndRegion(shapeList, pathList, ref compositeShape, mainPath, layer, ref isInsideRegion, ref closed, unsupportedShapeFlag);
                        unsupportedShapeFlag = false;
                    }
                    else if (commandName == StringTable.A(7734) ||
                        commandName == StringTable.A(8031))
                    {
                        // Marks the current path hidden when it is finished and closes it.
                        unsupportedShapeFlag = true;
                        closed = true;
                    }
                    else if (commandName == StringTable.A(5518))
                    {
                        // Finishes the pending segments into mainPath as a visible path and adds
                        // it to the layer. mainPath itself isn't replaced here.
                        if (shapeList.Count > 0)
                        {
                            unsupportedShapeFlag = false;
                            this.MoveShapes(shapeList, mainPath, closed, unsupportedShapeFlag);
                            this.AddShapeToLayer(mainPath, layer);
                            shapeList.Clear();
                        }
                    }
                    else if (commandName == StringTable.A(8036) ||
                        commandName == StringTable.A(8053))
                    {
                        unsupportedShapeFlag = true;
                    }
                    else if (commandName == StringTable.A(8064))
                    {
                        // Same finishing as the visible case above, but the path is marked hidden.
                        if (shapeList.Count > 0)
                        {
                            unsupportedShapeFlag = true;
                            this.MoveShapes(shapeList, mainPath, closed, unsupportedShapeFlag);
                            this.AddShapeToLayer(mainPath, layer);
                            shapeList.Clear();
                        }
                    }
                    else if (commandName == StringTable.A(6554))
                    {
                        closed = false;
                        unsupportedShapeFlag = true;
                    }
                    else if (commandName == StringTable.A(7737) ||
                        commandName == StringTable.A(7743) ||
                        commandName == StringTable.A(3984))
                    {
                        closed = true;
                    }
                    else if (commandName == StringTable.A(7740) ||
                        commandName == StringTable.A(6237) ||
                        commandName == StringTable.A(7746))
                    {
                        closed = false;
                    }
                    else if (commandName == StringTable.A(7749))
                    {
                        // The text block's lines are consumed by the text reader; the resulting
                        // shapes are added to the layer below.
                        textShapes = this.ReadText(parameters);
                    }
                    else if (commandName == StringTable.A(8071) ||
                        commandName == StringTable.A(8090) ||
                        commandName == StringTable.A(8103) ||
                        commandName == StringTable.A(8114))
                    {
                        // The whole line is passed, so several transformations on one line are
                        // applied in order.
                        this.ReadTransformation(line);
                    }
                    else if (commandName == StringTable.A(8127) ||
                        commandName == StringTable.A(8138))
                    {
                        // These two commands record an unsupported type once and skip every
                        // following command until a line ends the skip.
                        if (this.unsupportedShapeTypeList.Contains(StringTable.A(7769)) == false)
                        {
                            this.unsupportedShapeTypeList.Add(StringTable.A(7769));
                        }

                        skipCommands = true;
                    }
                    else if (commandName == StringTable.A(7754) ||
                        commandName == StringTable.A(7759) ||
                        commandName == StringTable.A(7764))
                    {
                        // These commands record the same unsupported type but do not skip the
                        // lines that follow.
                        if (this.unsupportedShapeTypeList.Contains(StringTable.A(7769)) == false)
                        {
                            this.unsupportedShapeTypeList.Add(StringTable.A(7769));
                        }
                    }

                    if (newShape != null)
                    {
                        shapeList.Add(newShape);
                        newShape = null;
                    }

                    // Texts are added at once, so the transformations recorded at this moment are
                    // applied to them.
                    if (textShapes.Count > 0)
                    {
                        foreach (IxtadorShape textShape in textShapes)
                        {
                            this.AddShapeToLayer(textShape, layer);
                        }

                        textShapes.Clear();
                    }
                }

                line = this.ReadFromFile();
                if (line != null)
                {
                    line = line.TrimEnd();
                    // Block handling sees every line, including ones read while commands are
                    // skipped.
                    this.ProcessBlockCommand(line, layer, ref isReadFinished, ref skipCommands);
                }
                else
                {
                    isReadFinished = true;
                    // At end of file the layer is added to the document here, because no end line
                    // arrived; a cancelled read leaves the loop without adding it.
                    this.shapeDocument.LayerList.Add(layer);
                }
            }

            // Segments still pending after the loop are finished into mainPath and added to the
            // same layer object.
            if (shapeList.Count > 0)
            {
                this.MoveShapes(shapeList, mainPath, closed, unsupportedShapeFlag);
                this.AddShapeToLayer(mainPath, layer);
            }
        }

        /// <summary>
        /// Handles the commands that end the shapes or start and end skipped blocks.
        /// </summary>
        /// <param name="line">Read line.</param>
        /// <param name="layer">Layer of the shapes.</param>
        /// <param name="isReadFinished">Whether reading of shapes is finished.</param>
        /// <param name="skipCommands">Whether commands are skipped.</param>
        private void ProcessBlockCommand(string line, IxtadorLayer layer, ref bool isReadFinished, ref bool skipCommands)
        {
            // This table line always ends the section and adds the layer to the document.
            if (line == StringTable.A(7956))
            {
                isReadFinished = true;
                this.shapeDocument.LayerList.Add(layer);
            }
            else if (line == StringTable.A(8159))
            {
                if (skipCommands == false)
                {
                    isReadFinished = true;
                    this.shapeDocument.LayerList.Add(layer);
                }
            }
            else if (line == StringTable.A(8166) ||
                line == StringTable.A(8193) ||
                line == StringTable.A(8226))
            {
                // These three lines start a skipped block. The five lines checked below end it;
                // block depth is not counted, so the first end line ends the skip.
                skipCommands = true;
            }
            else if (line == StringTable.A(8251) ||
                line == StringTable.A(8274) ||
                line == StringTable.A(8295) ||
                line == StringTable.A(8324) ||
                line == StringTable.A(8341))
            {
                skipCommands = false;
            }
        }

        /// <summary>
        /// Reads a line from the file.
        /// </summary>
        /// <returns>Read line.</returns>
        private string ReadFromFile()
        {
            string line = string.Empty;
            try
            {
                // ReadLine returns null at end of file, and callers use that as their end
                // condition. readLineIndex counts every call, including that last one, and is the
                // line number put into error messages.
                line = this.readStreamReader.ReadLine();
                this.readLineIndex++;
            }
            catch (IOException exception)
            {
                // I/O failures are rethrown as FileReadingException with the same message; other
                // exceptions pass through unchanged.
                throw new FileReadingException(exception.Message);
            }

            return line;
        }

        /// <summary>
        /// Creates a line from the current point.
        /// </summary>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>Line, or null when it has no length.</returns>
        private IxtadorLine CreateLine(string parameters)
        {
            List<string> splitParameters = new List<string>();
            IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            float distanceX;
            float distanceY;
            splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            // Every line starts at the reader's current start point, which the previous segment or
            // path start left.
            line.StartPoint = this.startPoint.Clone();
            // Exactly two arguments give the end point; any other count logs an error and leaves
            // the end point as the factory created it.
            if (splitParameters.Count == 2)
            {
                line.EndPoint.X = PXStringToFloat(splitParameters[0]);
                line.EndPoint.Y = PXStringToFloat(splitParameters[1]);
            }
            else
            {
                string message = string.Format(
                    CultureInfo.InvariantCulture,
                    ErrorMessages.ErrLog_LineShapeIncorrect,
                    this.readLineIndex);
                this.errorInformation.ErrorInformation.Add(message);
            }

            // The next segment starts where this one ends, even when the line is dropped below.
            this.startPoint = line.EndPoint;
            distanceX = line.EndPoint.X - line.StartPoint.X;
            distanceY = line.EndPoint.Y - line.StartPoint.Y;
            // The line is dropped when both squared differences are at most 1e-10: from (0, 0) to
            // (0, 0.00001) gives 1e-10 and is dropped.
            if (distanceX * distanceX <= DoubleEpsilon && distanceY * distanceY <= DoubleEpsilon)
            {
                line = null;
            }

            return line;
        }

        /// <summary>
        /// Creates a cubic bezier path from the current point.
        /// </summary>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>Bezier path, or null when it is degenerate.</returns>
        private IxtadorBezierPath CreateBezierPath(string parameters)
        {
            IxtadorBezierPath bezierPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            List<string> splitParameters = new List<string>();
            splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            // The curve starts at the current start point; six arguments add the two control
            // points and the end point.
            bezierPath.ControlPoints.Add(this.startPoint.Clone());
            if (splitParameters.Count == 6)
            {
                bezierPath.ControlPoints.Add(new IxtadorPoint(PXStringToFloat(splitParameters[0]), PXStringToFloat(splitParameters[1])));
                bezierPath.ControlPoints.Add(new IxtadorPoint(PXStringToFloat(splitParameters[2]), PXStringToFloat(splitParameters[3])));
                bezierPath.ControlPoints.Add(new IxtadorPoint(PXStringToFloat(splitParameters[4]), PXStringToFloat(splitParameters[5])));
            }
            else
            {
                // With a wrong count the path keeps only its start point, so
                // RemoveLineAndBezierPath returns null and no curve is added.
                string message = string.Format(
                    CultureInfo.InvariantCulture,
                    ErrorMessages.ErrLog_BezierShapeIncorrect,
                    this.readLineIndex);
                this.errorInformation.ErrorInformation.Add(message);
            }

            // The last control point becomes the next start point; after an error that is the
            // clone of the old start.
            this.startPoint = bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1];
            bezierPath = RemoveLineAndBezierPath(bezierPath);
            return bezierPath;
        }

        /// <summary>
        /// Creates a cubic bezier path from a quadratic curve.
        /// </summary>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>Bezier path, or null when it is incorrect or degenerate.</returns>
        private IxtadorBezierPath CreateQuadraticBezierPath(string parameters)
        {
            IxtadorPoint controlPoint2;
            IxtadorPoint controlPoint3;
            IxtadorBezierPath controlPoints = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
            List<string> splitParameters = new List<string>();
            splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            controlPoints.ControlPoints.Add(this.startPoint.Clone());
            // Four arguments give the quadratic control point first and the end point second.
            if (splitParameters.Count == 4)
            {
                IxtadorPoint firstPoint = new IxtadorPoint();
                IxtadorPoint endPoint = new IxtadorPoint();
                controlPoint3 = new IxtadorPoint(PXStringToFloat(splitParameters[0]), PXStringToFloat(splitParameters[1]));
                controlPoint2 = new IxtadorPoint(PXStringToFloat(splitParameters[2]), PXStringToFloat(splitParameters[3]));
                // The helper fills firstPoint and endPoint with the two inner cubic control
                // points, so the cubic is start, first, end and the quadratic end point.
                FileConversionUtil.ConvertQuadraticToCubicBezier(
                    controlPoints.ControlPoints[0],
                    controlPoint3,
                    controlPoint2,
                    firstPoint,
                    endPoint);
                controlPoints.ControlPoints.Add(firstPoint);
                controlPoints.ControlPoints.Add(endPoint);
                controlPoints.ControlPoints.Add(controlPoint2);
                this.startPoint = controlPoint2.Clone();
                controlPoints = RemoveLineAndBezierPath(controlPoints);
            }
            else
            {
                // A wrong count logs an error and returns null; the start point is left unchanged.
                string message = string.Format(
                    CultureInfo.InvariantCulture,
                    ErrorMessages.ErrLog_QuadraticBezierShapeIncorrect,
                    this.readLineIndex);
                this.errorInformation.ErrorInformation.Add(message);
                controlPoints = null;
            }

            return controlPoints;
        }

        /// <summary>
        /// Reads a text block of the kind given in the parameters.
        /// </summary>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>Created text shapes.</returns>
        private IList<IxtadorShape> ReadText(string parameters)
        {
            List<string> splitParameters = new List<string>();
            IList<IxtadorShape> textShapes = new List<IxtadorShape>();
            splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            // The first argument selects the point, area or path text reader. Any other value
            // reads nothing, so the block's lines are then handled as normal shape commands.
            string textKind = splitParameters[0];
            if (textKind == StringTable.A(4301))
            {
                textShapes = this.ReadPointText();
            }
            else if (textKind == StringTable.A(4304))
            {
                textShapes = this.ReadAreaText();
            }
            else if (textKind == StringTable.A(4307))
            {
                // Path text comes back as one group, so it is wrapped in the list like the other
                // text kinds.
                textShapes.Add(this.ReadPathText());
            }

            return textShapes;
        }

        /// <summary>
        /// Reads a point text block.
        /// </summary>
        /// <returns>Created text shapes.</returns>
        private IList<IxtadorShape> ReadPointText()
        {
            string commandName = string.Empty;
            string parameters = string.Empty;
            bool isTextFinished = false;
            bool shouldCreateText = false;
            int index;
            float offsetX = 0.0f;
            float offsetY = 0.0f;
            float pendingFontHeight = 0.0f;
            float nextOffsetX = 0.0f;
            IxtadorPoint position;
            List<string> splitParameters = new List<string>();
            List<TextStyle2> textStyles = new List<TextStyle2>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            FontPropertyType pendingFont = default(FontPropertyType);
            TextStyle2 textStyle = this.textStyleTemplate.Clone();
            textStyle.TextType = TextType.PointText;
            List<float> textMatrix = new List<float>();
            // Reads commands until the table line that ends the block. Offsets wait in offsetX and
            // offsetY until a break moves the position.
            while (isTextFinished == false)
            {
                isTextFinished = this.GetNextCommand(ref commandName, ref parameters);
                if (isTextFinished)
                {
                    break;
                }

                if (commandName == StringTable.A(7794))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    if (splitParameters.Count == 2)
                    {
                        // Movement commands add up, so two moves of (0, -12) give offsetY -24 at
                        // the next break.
                        offsetX += PXStringToFloat(splitParameters[0]);
                        offsetY += PXStringToFloat(splitParameters[1]);
                    }
                }
                else if (commandName == StringTable.A(7799))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    SetTextTransformation(textStyle, splitParameters, textMatrix);
                }
                else if (commandName == StringTable.A(7804))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    // A font change while the style has text ends that text: the font waits as
                    // pendingFont for the next style.
                    shouldCreateText = this.SetTextFont(textStyle, ref pendingFont, ref pendingFontHeight, splitParameters, ref offsetY);
                }
                else if (commandName == StringTable.A(7814))
                {
                    // The two index searches multiply to a positive number when both are found
                    // after the first character or both are missing; in those cases the content is
                    // ignored unless the third marker is present. Indexes 5 and 9 give 45 and
                    // skip; -1 and 4 give -4 and keep.
                    if (!(parameters.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * parameters.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0 &&
                        parameters.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0))
                    {
                        shouldCreateText = AppendTextContent(textStyle, parameters, splitParameters, ref offsetY, ref offsetX, ref nextOffsetX);
                    }
                }
                else if (commandName == StringTable.A(7819) ||
                    commandName == StringTable.A(7824))
                {
                    // These commands append their content with every escape marker after the first
                    // character removed; 'r' gets no special meaning here.
                    index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                    splitParameters.Add(parameters.Substring(1, index - 1));
                    index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    while (index > 0)
                    {
                        splitParameters[0] = splitParameters[0].Remove(index, 1);
                        index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    }

                    textStyle.Text = string.Concat(textStyle.Text, splitParameters[0]);
                }
                else if (commandName == StringTable.A(7829))
                {
                    index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                    splitParameters.Add(parameters.Substring(1, index - 1));
                    // Only content equal to the break table string acts here: the pending offset
                    // is applied and a text is requested; other content is not appended.
                    if (splitParameters[0] == StringTable.A(7862))
                    {
                        if (textStyle.TextType == TextType.VerticalPointText)
                        {
                            textStyle.Position.X += offsetX;
                            offsetX = 0.0f;
                        }
                        else
                        {
                            textStyle.Position.Y += offsetY;
                            offsetY = 0.0f;
                            nextOffsetX = 0.0f;
                        }

                        shouldCreateText = true;
                    }
                }
                else if (commandName == StringTable.A(7844))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    // Switches the style to vertical point text when the first argument matches
                    // the table string.
                    if (splitParameters[0] == StringTable.A(4304))
                    {
                        textStyle.TextType = TextType.VerticalPointText;
                    }
                }
                else if (commandName == StringTable.A(7849))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    textStyle.FontSize = PXStringToFloat(splitParameters[0]);
                    // The value is a percentage: 150 gives 1.5, and 100 gives 1.
                    textStyle.FontSize = textStyle.FontSize == 100f ? 1f : textStyle.FontSize / 100f;
                }
                else if (commandName == StringTable.A(7854))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    if (splitParameters.Count >= 2)
                    {
                        // Only states below 8 map directly to TextState; higher values become
                        // UnhandledByLorderia. A non-numeric value makes Convert.ToInt32 throw.
                        int textState = Convert.ToInt32(splitParameters[splitParameters.Count - 2], CultureInfo.InvariantCulture.NumberFormat);
                        if (textState < 8)
                        {
                            textStyle.State = (TextState)textState;
                        }
                        else
                        {
                            textStyle.State = TextState.UnhandledByLorderia;
                        }
                    }
                }

                if (shouldCreateText)
                {
                    // Octal escapes are decoded only when a text ends, so escapes split across
                    // several commands are joined first.
                    DecodeText(textStyle);
                    if (textStyle.TextType == TextType.VerticalPointText)
                    {
                        // A vertical text becomes its group at once; the next style keeps the
                        // position and vertical type, since vertical texts stack from there.
                        shapes.Add(this.CreateShapeFromText(textStyle));
                        position = textStyle.Position.Clone();
                        textStyle = this.textStyleTemplate.Clone();
                        textStyle.Position = position;
                        textStyle.TextType = TextType.VerticalPointText;
                    }
                    else
                    {
                        // A horizontal style is kept only when it has text; all of them are merged
                        // by CreateTexts after the block ends.
                        if (!string.IsNullOrEmpty(textStyle.Text))
                        {
                            textStyles.Add(textStyle);
                        }

                        position = textStyle.Position.Clone();
                        textStyle = this.textStyleTemplate.Clone();
                    }

                    // The pending font and the last position move to the new style; pendingFont
                    // isn't cleared, so later breaks in this block apply it again.
                    if (!string.IsNullOrEmpty(pendingFont.FileName))
                    {
                        textStyle.FontProperty = pendingFont;
                        textStyle.Position = position;
                    }

                    // A pending font height is used once and then reset.
                    if (pendingFontHeight != 0f)
                    {
                        textStyle.CharSpacing = pendingFontHeight;
                        pendingFontHeight = 0f;
                    }

                    // The X offset of the next text starts from nextOffsetX, which each break sets
                    // to zero.
                    offsetX = nextOffsetX;
                    shouldCreateText = false;
                }

                splitParameters.Clear();
            }

            // Text still open when the block ends is finished the same way as at a break.
            if (!string.IsNullOrEmpty(textStyle.Text))
            {
                DecodeText(textStyle);
                if (textStyle.TextType == TextType.VerticalPointText)
                {
                    shapes.Add(this.CreateShapeFromText(textStyle));
                }
                else if (!string.IsNullOrEmpty(textStyle.Text))
                {
                    textStyles.Add(textStyle);
                }
            }

            // The vertical groups come first in the list, then the merged horizontal texts.
            shapes.AddRange(this.CreateTexts(textStyles));
            return shapes;
        }

        /// <summary>
        /// Reads an area text block.
        /// </summary>
        /// <returns>Created text shapes.</returns>
        private IList<IxtadorShape> ReadAreaText()
        {
            string commandName = string.Empty;
            string parameters = string.Empty;
            bool isTextFinished = false;
            bool shouldCreateText = false;
            bool isLineBreak = false;
            int index;
            float offsetX = 0.0f;
            float offsetY = 0.0f;
            float pendingFontHeight = 0.0f;
            float lineOffsetX = 0.0f;
            List<string> splitParameters = new List<string>();
            List<TextStyle2> textStyles = new List<TextStyle2>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            FontPropertyType pendingFont = default(FontPropertyType);
            TextStyle2 textStyle = this.textStyleTemplate.Clone();
            TextStyle2 nextTextStyle;
            textStyle.TextType = TextType.AreaText;
            List<float> textMatrix = new List<float>();
            // Area text follows point text, but a new movement command while the style has text
            // acts as a line break, and positions are transformed by the text matrix when a text
            // is made.
            while (isTextFinished == false)
            {
                isTextFinished = this.GetNextCommand(ref commandName, ref parameters);
                if (isTextFinished)
                {
                    break;
                }

                if (commandName == StringTable.A(7794))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    if (splitParameters.Count > 0)
                    {
                        // Content other than the table string marks a line break: lineOffsetX
                        // takes the first argument and the pending Y offset is applied. A style
                        // holding only the table string is cleared instead, and the argument
                        // becomes offsetX.
                        if (!string.IsNullOrEmpty(textStyle.Text) && textStyle.Text != StringTable.A(1470))
                        {
                            shouldCreateText = true;
                            isLineBreak = true;
                            lineOffsetX = PXStringToFloat(splitParameters[0]);
                            textStyle.Position.Y += offsetY;
                        }
                        else
                        {
                            if (textStyle.Text == StringTable.A(1470))
                            {
                                textStyle.Text = string.Empty;
                            }

                            offsetX = PXStringToFloat(splitParameters[0]);
                            lineOffsetX = 0.0f;
                        }

                        // offsetY is replaced, not added to, so only the latest movement's Y
                        // applies at the next break.
                        offsetY = PXStringToFloat(splitParameters[1]);
                    }
                }
                else if (commandName == StringTable.A(7799))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    SetTextTransformation(textStyle, splitParameters, textMatrix);
                }
                else if (commandName == StringTable.A(7804))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    shouldCreateText = this.SetTextFont(textStyle, ref pendingFont, ref pendingFontHeight, splitParameters, ref offsetY);
                }
                else if (commandName == StringTable.A(7814))
                {
                    if (!(parameters.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * parameters.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0 &&
                        parameters.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0))
                    {
                        index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
                        splitParameters.Add(parameters.Substring(1, index - 1));
                        // Break-only content applies the pending Y offset, but only when the style
                        // has text; otherwise nothing happens.
                        if (splitParameters[0] == StringTable.A(7862))
                        {
                            if (!string.IsNullOrEmpty(textStyle.Text))
                            {
                                shouldCreateText = true;
                                isLineBreak = true;
                                textStyle.Position.Y += offsetY;
                                offsetY = 0.0f;
                            }
                        }
                        else
                        {
                            index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                            while (index > 0)
                            {
                                splitParameters[0] = splitParameters[0].Remove(index, 1);
                                // A marker followed by 'r' breaks the line and resets lineOffsetX;
                                // the marker and the 'r' are removed and the rest is appended.
                                if (splitParameters[0].Length > index && splitParameters[0][index] == 'r')
                                {
                                    shouldCreateText = true;
                                    isLineBreak = true;
                                    textStyle.Position.Y += offsetY;
                                    offsetY = 0.0f;
                                    lineOffsetX = 0.0f;
                                    splitParameters[0] = splitParameters[0].Remove(index, 1);
                                }

                                index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                            }

                            textStyle.Text += splitParameters[0];
                        }
                    }
                }
                else if (commandName == StringTable.A(7824))
                {
                    index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.Ordinal);
                    splitParameters.Add(parameters.Substring(1, index - 1));
                    index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    while (index > 0)
                    {
                        splitParameters[0] = splitParameters[0].Remove(index, 1);
                        index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                    }

                    textStyle.Text += splitParameters[0];
                }
                else if (commandName == StringTable.A(7829))
                {
                    // A break command here acts only when the break string appears after the first
                    // character of the arguments.
                    if (parameters.IndexOf(StringTable.A(7862), StringComparison.Ordinal) > 0)
                    {
                        textStyle.Position.Y += offsetY;
                        offsetY = 0.0f;
                        isLineBreak = true;
                        shouldCreateText = true;
                        lineOffsetX = 0.0f;
                    }
                }
                else if (commandName == StringTable.A(7844))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    if (splitParameters[0] == StringTable.A(4304))
                    {
                        textStyle.TextType = TextType.VerticalAreaText;
                    }
                }
                else if (commandName == StringTable.A(7849))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    textStyle.FontSize = PXStringToFloat(splitParameters[0]);
                    textStyle.FontSize = textStyle.FontSize != 100f ? textStyle.FontSize / 100f : 1f;
                }

                if (shouldCreateText)
                {
                    DecodeText(textStyle);
                    // offsetX is added before the clone, so the next style inherits the shifted X.
                    textStyle.Position.X += offsetX;
                    nextTextStyle = textStyle.Clone();
                    // The position is transformed by the text matrix after cloning, so the next
                    // style keeps untransformed coordinates. A matrix command must come before the
                    // first text, because textMatrix is indexed directly.
                    textStyle.Position.Transform(textMatrix[0], textMatrix[2], textMatrix[1], textMatrix[3], textMatrix[4], textMatrix[5]);
                    if (textStyle.TextType == TextType.VerticalAreaText)
                    {
                        shapes.Add(this.CreateShapeFromText(textStyle));
                    }
                    else
                    {
                        textStyles.Add(textStyle);
                    }

                    // The next style continues from the clone with its text cleared, keeping
                    // scales, rotation and type.
                    textStyle = nextTextStyle;
                    textStyle.Text = string.Empty;
                    offsetX += lineOffsetX;
                    if (!string.IsNullOrEmpty(pendingFont.FileName))
                    {
                        textStyle.FontProperty = pendingFont;
                    }
                    else
                    {
                        // Without a pending font the next style gets a clone of the same font, so
                        // the two styles don't share one font object.
                        textStyle.FontProperty = nextTextStyle.FontProperty.Clone();
                    }

                    if (pendingFontHeight != 0f)
                    {
                        textStyle.CharSpacing = pendingFontHeight;
                        pendingFontHeight = 0f;
                    }

                    // After a line break the next line starts lineOffsetX further right and the
                    // running X offset restarts at zero.
                    if (isLineBreak)
                    {
                        textStyle.Position.X += lineOffsetX;
                        isLineBreak = false;
                        offsetX = 0.0f;
                    }

                    lineOffsetX = 0.0f;
                    shouldCreateText = false;
                }

                splitParameters.Clear();
            }

            shapes.AddRange(this.CreateTexts(textStyles));
            return shapes;
        }

        /// <summary>
        /// Reads a path text block.
        /// </summary>
        /// <returns>Group of created text shapes.</returns>
        private IxtadorGroup ReadPathText()
        {
            string commandName = string.Empty;
            string parameters = string.Empty;
            bool isTextFinished = false;
            int index;
            IxtadorText text;
            List<string> splitParameters = new List<string>();
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            TextStyle2 textStyle = this.textStyleTemplate.Clone();
            textStyle.TextType = TextType.PathText;
            List<float> textMatrix = new List<float>();
            IxtadorGroup group = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            // Each text content becomes a shape at once, and all of them are grouped after the
            // block ends.
            while (isTextFinished == false)
            {
                isTextFinished = this.GetNextCommand(ref commandName, ref parameters);
                if (isTextFinished)
                {
                    break;
                }

                // Path text takes its matrix from a different command name than point and area
                // text.
                if (commandName == StringTable.A(7867))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    SetTextTransformation(textStyle, splitParameters, textMatrix);
                }
                else if (commandName == StringTable.A(7814))
                {
                    if (!(parameters.IndexOf(StringTable.A(7824), StringComparison.Ordinal) * parameters.IndexOf(StringTable.A(7829), StringComparison.Ordinal) > 0 &&
                        parameters.IndexOf(StringTable.A(7819), StringComparison.Ordinal) < 0))
                    {
                        index = parameters.LastIndexOf(StringTable.A(7859), StringComparison.OrdinalIgnoreCase);
                        splitParameters.Add(parameters.Substring(1, index - 1));
                        index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.OrdinalIgnoreCase);
                        // Unlike the other readers, a marker at index 0 is also removed, because
                        // the loop runs while the index is zero or more.
                        while (index >= 0)
                        {
                            splitParameters[0] = splitParameters[0].Remove(index, 1);
                            index = splitParameters[0].IndexOf(StringTable.A(1614), StringComparison.Ordinal);
                        }

                        textStyle.Text = splitParameters[0];
                        DecodeText(textStyle);
                        if (textStyle.TextType == TextType.VerticalPathText)
                        {
                            shapes.Add(this.CreateShapeFromText(textStyle));
                            textStyle = this.textStyleTemplate.Clone();
                            textStyle.TextType = TextType.VerticalPathText;
                        }
                        else
                        {
                            // Horizontal path text becomes one text shape, or an empty recorded
                            // text when the font is missing.
                            text = this.CreateTextOnPolyline(textStyle);
                            if (text != null)
                            {
                                shapes.Add(text);
                            }

                            textStyle = this.textStyleTemplate.Clone();
                            textStyle.TextType = TextType.PathText;
                        }
                    }
                }
                else if (commandName == StringTable.A(7804))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    // The first two characters of the font argument are removed before the name is
                    // looked up.
                    splitParameters[0] = splitParameters[0].Remove(0, 2);
                    this.FindFontPropertyType(splitParameters[0], textStyle);
                    textStyle.CharSpacing = PXStringToFloat(splitParameters[1]);
                }
                else if (commandName == StringTable.A(7849))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    textStyle.FontSize = PXStringToFloat(splitParameters[0]);
                    textStyle.FontSize = textStyle.FontSize != 100f ? textStyle.FontSize / 100f : 1f;
                }
                else if (commandName == StringTable.A(7844))
                {
                    splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                    if (splitParameters[0] == StringTable.A(4304))
                    {
                        textStyle.TextType = TextType.VerticalPathText;
                    }
                }

                splitParameters.Clear();
            }

            group.AddShapes(shapes);
            return group;
        }

        /// <summary>
        /// Applies the recorded transformations to the shape and adds it to the layer.
        /// </summary>
        /// <param name="shape">Shape to add.</param>
        /// <param name="layer">Target layer.</param>
        private void AddShapeToLayer(IxtadorShape shape, IxtadorLayer layer)
        {
            // Recorded transformations are replayed in the order they were read, but each uses the
            // current values: two recorded moves both move by the last translation.
            for (int i = 0; i < this.commandNameList.Count; i++)
            {
                string transformationName = this.commandNameList[i];
                if (transformationName == StringTable.A(8071))
                {
                    shape.Move(this.currentTransformationMatrix[4], this.currentTransformationMatrix[5]);
                }
                else if (transformationName == StringTable.A(8090))
                {
                    // rotationAngle is converted from degrees to radians here.
                    shape.Rotate((float)(this.rotationAngle * Math.PI / 180d));
                }
                else if (transformationName == StringTable.A(8103))
                {
                    shape.Scale(this.scaleValue[0], this.scaleValue[1]);
                }
            }

            // The list of names only grows, except for the concatenation entry, which clears it.
            // After that entry, which has no branch here, shapes are added without transformation
            // until another move, rotation or scale is read.
            layer.ShapeList.Add(shape);
        }

        /// <summary>
        /// Reads the transformation commands of a line.
        /// </summary>
        /// <param name="line">Read line.</param>
        private void ReadTransformation(string line)
        {
            List<string> items = new List<string>();
            List<string> arguments = new List<string>();
            float cosine;
            float sine;
            // Tokens that are not transformation names are collected as arguments until a name
            // consumes them. For example, "5 7" followed by the move name stores translation (5,
            // 7).
            items.AddRange(line.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; i < items.Count; i++)
            {
                string item = items[i];
                if (item == StringTable.A(8071))
                {
                    this.currentTransformationMatrix[4] = PXStringToFloat(arguments[0]);
                    this.currentTransformationMatrix[5] = PXStringToFloat(arguments[1]);
                    this.commandNameList.Add(StringTable.A(8071));
                    arguments.Clear();
                }
                else if (item == StringTable.A(8090))
                {
                    // The rotation fills the four linear matrix entries from the cosine and sine
                    // of the angle.
                    this.rotationAngle = PXStringToFloat(arguments[0]);
                    cosine = (float)Math.Cos(this.rotationAngle);
                    sine = (float)Math.Sin(this.rotationAngle);
                    this.currentTransformationMatrix[0] = cosine;
                    this.currentTransformationMatrix[1] = -sine;
                    this.currentTransformationMatrix[2] = sine;
                    this.currentTransformationMatrix[3] = cosine;
                    this.commandNameList.Add(StringTable.A(8090));
                    arguments.Clear();
                }
                else if (item == StringTable.A(8103))
                {
                    // The scale replaces the diagonal entries and is kept separately for
                    // AddShapeToLayer.
                    this.currentTransformationMatrix[0] = PXStringToFloat(arguments[0]);
                    this.currentTransformationMatrix[3] = PXStringToFloat(arguments[1]);
                    this.scaleValue[0] = this.currentTransformationMatrix[0];
                    this.scaleValue[1] = this.currentTransformationMatrix[3];
                    this.commandNameList.Add(StringTable.A(8103));
                    arguments.Clear();
                }
                else if (item == StringTable.A(8114))
                {
                    // The concatenation combines six arguments with the current matrix and
                    // replaces the recorded list with its own entry.
                    this.currentTransformationMatrix[0] = (this.currentTransformationMatrix[0] * PXStringToFloat(arguments[0])) + (this.currentTransformationMatrix[1] * PXStringToFloat(arguments[2]));
                    this.currentTransformationMatrix[1] = (this.currentTransformationMatrix[0] * PXStringToFloat(arguments[1])) + (this.currentTransformationMatrix[1] * PXStringToFloat(arguments[3]));
                    this.currentTransformationMatrix[2] = (this.currentTransformationMatrix[2] * PXStringToFloat(arguments[0])) + (this.currentTransformationMatrix[3] * PXStringToFloat(arguments[2]));
                    this.currentTransformationMatrix[3] = (this.currentTransformationMatrix[2] * PXStringToFloat(arguments[1])) + (this.currentTransformationMatrix[3] * PXStringToFloat(arguments[3]));
                    this.currentTransformationMatrix[4] = (this.currentTransformationMatrix[0] * PXStringToFloat(arguments[4])) + (this.currentTransformationMatrix[1] * PXStringToFloat(arguments[5])) + this.currentTransformationMatrix[4];
                    this.currentTransformationMatrix[5] = (this.currentTransformationMatrix[2] * PXStringToFloat(arguments[4])) + (this.currentTransformationMatrix[3] * PXStringToFloat(arguments[5])) + this.currentTransformationMatrix[5];
                    this.commandNameList.Clear();
                    this.commandNameList.Add(StringTable.A(8114));
                    arguments.Clear();
                }
                else
                {
                    arguments.Add(item);
                }
            }
        }

        /// <summary>
        /// Sets the version of the file.
        /// </summary>
        /// <param name="version">File version.</param>
        private void SetFileVersion(string version)
        {
            this.fileInformation.FileVersion = version;
        }

        /// <summary>
        /// Reads the unit of the file.
        /// </summary>
        /// <param name="headerValue">Unit value.</param>
        private void ReadUnit(string headerValue)
        {
            // Five table values select a unit, and two of them build custom units with factors 72
            // and 6; anything else becomes a custom unit with factor 1.
            Unit unit = default(Unit);
            if (headerValue == StringTable.A(4301))
            {
                unit.UnitType = UnitType.Inch;
            }
            else if (headerValue == StringTable.A(4304))
            {
                unit.UnitType = UnitType.Millimeter;
            }
            else if (headerValue == StringTable.A(4307))
            {
                unit = new Unit(UnitType.Custom, 72f, StringTable.A(7901));
            }
            else if (headerValue == StringTable.A(4568))
            {
                unit = new Unit(UnitType.Custom, 6f, StringTable.A(7906));
            }
            else if (headerValue == StringTable.A(4310))
            {
                unit.UnitType = UnitType.Centimeter;
            }
            else
            {
                unit = new Unit(UnitType.Custom, 1f, StringTable.A(7917));
            }

            // The unit is stored in both the file information and the document, so SetDocument
            // must come first.
            this.fileInformation.UnitOfFile = unit;
            this.shapeDocument.Units = unit;
        }

        /// <summary>
        /// Reads the description of the file.
        /// </summary>
        /// <param name="headerValue">Description value.</param>
        private void ReadFileDescription(string headerValue)
        {
            // Takes the text between the first '(' and the first ')': "(Logo) x" gives "Logo".
            // Without ')' the rest from '(' is kept, parenthesis included, and without '(' the
            // whole trimmed value.
            headerValue = headerValue.Trim();
            int pStartIndex = headerValue.IndexOf('(');

            if (pStartIndex != -1)
            {
                int pEndIndex = headerValue.IndexOf(')');
                if (pEndIndex != -1)
                {
                    this.fileInformation.FileDescription = headerValue.Substring(pStartIndex + 1, pEndIndex - pStartIndex - 1);
                }
                else
                {
                    this.fileInformation.FileDescription = headerValue.Substring(pStartIndex);
                }
            }
            else
            {
                this.fileInformation.FileDescription = headerValue;
            }
        }

        /// <summary>
        /// Finishes the current path and starts a new one at the given point.
        /// </summary>
        /// <param name="parameters">Command parameters.</param>
        /// <param name="shapeList">Shapes of the current path.</param>
        /// <param name="pathList">Paths of the current region.</param>
        /// <param name="mainPath">Current path.</param>
        /// <param name="layer">Target layer.</param>
        /// <param name="isInsideRegion">Whether a region is being read.</param>
        /// <param name="closed">Whether the path is closed.</param>
        /// <param name="unsupportedShapeFlag">Whether the path is unfilled.</param>
        private void StartNewPath(
            string parameters,
            IList<IxtadorShape> shapeList,
            IList<IxtadorPath> pathList,
            ref IxtadorPath mainPath,
            IxtadorLayer layer,
            bool isInsideRegion,
            ref bool closed,
            bool unsupportedShapeFlag)
        {
            List<string> splitParameters = new List<string>();
            // Pending segments are finished into the current path first; inside a region the path
            // waits in pathList, otherwise it goes to the layer with the recorded transformations.
            if (shapeList.Count > 0)
            {
                this.MoveShapes(shapeList, mainPath, closed, unsupportedShapeFlag);
                if (isInsideRegion)
                {
                    pathList.Add(mainPath);
                }
                else
                {
                    this.AddShapeToLayer(mainPath, layer);
                }

                shapeList.Clear();
            }

            // Arguments with a percent sign neither move the start point nor create a new path, so
            // later segments go into the path just finished.
            if (parameters.IndexOf('%') < 0)
            {
                splitParameters.AddRange(parameters.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries));
                // Exactly two arguments set the new start point; any other count logs an error and
                // the new path starts at the old point.
                if (splitParameters.Count == 2)
                {
                    this.startPoint = new IxtadorPoint(
                        PXStringToFloat(splitParameters[0]),
                        PXStringToFloat(splitParameters[1]));
                }
                else
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorMessages.ErrLog_MoveToCommandIncorrect,
                        this.readLineIndex);
                    this.errorInformation.ErrorInformation.Add(message);
                }

                mainPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
                mainPath.StartPointOfPath = this.startPoint.Clone();
            }

            // Every new path starts open, whatever the previous path was.
            closed = false;
        }

        /// <summary>
        /// Moves the lines and bezier paths into the path as subpaths.
        /// </summary>
        /// <param name="shapesInPath">Shapes of the path.</param>
        /// <param name="path">Target path.</param>
        /// <param name="isClosed">Whether the path is closed.</param>
        /// <param name="isUnfilled">Whether the path is unfilled.</param>
        private void MoveShapes(
            IList<IxtadorShape> shapesInPath,
            IxtadorPath path,
            bool isClosed,
            bool isUnfilled)
        {
            bool hasPolyline = false;
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            IxtadorLine lastLine = new IxtadorLine();
            // Consecutive lines build one polyline from their start points; a curve ends the
            // running polyline with the last line's end point and is added as its own subpath.
            for (int i = 0; i < shapesInPath.Count; i++)
            {
                switch (shapesInPath[i].ShapeType)
                {
                    case IxtadorShapeType.Line:
                        lastLine = (IxtadorLine)shapesInPath[i];
                        if (!hasPolyline)
                        {
                            hasPolyline = true;
                        }

                        polyline.Vertices.Add(lastLine.StartPoint);
                        this.currentPoint = lastLine.StartPoint.Clone();
                        break;
                    case IxtadorShapeType.BezierPath:
                        IxtadorBezierPath bezierPath = (IxtadorBezierPath)shapesInPath[i];

                        if (hasPolyline)
                        {
                            polyline.Vertices.Add(lastLine.EndPoint);
                            path.SubpathList.Add(new PolylineSubpath(polyline));
                            polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            hasPolyline = false;
                        }

                        path.SubpathList.Add(new BezierSubpath(bezierPath));
                        this.currentPoint = bezierPath.ControlPoints[0].Clone();
                        break;
                }
            }

            // Open paths end the last polyline with the last line's end point. Closed paths add it
            // only when the whole path is one line, and a polyline left with one vertex is
            // dropped. Example: lines A→B, B→C, curve, line D→E gives polyline A B C, the curve,
            // and polyline D E when open; when closed, the last polyline keeps only D and is
            // dropped.
            if (polyline.Vertices.Count > 0)
            {
                if (isClosed == false)
                {
                    polyline.Vertices.Add(lastLine.EndPoint);
                }
                else
                {
                    if (shapesInPath.Count == 1)
                    {
                        if (shapesInPath[0].ShapeType == IxtadorShapeType.Line)
                        {
                            polyline.Vertices.Add(lastLine.EndPoint);
                        }
                    }
                }

                if (polyline.Vertices.Count > 1)
                {
                    path.SubpathList.Add(new PolylineSubpath(polyline));
                }
            }

            // The closed flag is set on the path only when true; a path made open by the caller
            // keeps its earlier value.
            if (isClosed == true)
            {
                path.Closed = true;
            }

            if (isUnfilled == true)
            {
                path.ShapeFlag = IxtadorShapeFlags.Hidden | IxtadorShapeFlags.Hidden;
            }
        }

        /// <summary>
        /// Finishes a region and adds its paths as a group to the layer.
        /// </summary>
        /// <param name="shapeList">Shapes of the current path.</param>
        /// <param name="pathList">Paths of the region.</param>
        /// <param name="compositeShape">Created group.</param>
        /// <param name="mainPath">Current path.</param>
        /// <param name="layer">Target layer.</param>
        /// <param name="isInsideRegion">Whether a region is being read.</param>
        /// <param name="closed">Whether the path is closed.</param>
        /// <param name="unsupportedShapeFlag">Whether the region is hidden.</param>
        private void EndRegion(
            IList<IxtadorShape> shapeList,
            IList<IxtadorPath> pathList,
            ref IxtadorGroup compositeShape,
            IxtadorPath mainPath,
            IxtadorLayer layer,
            ref bool isInsideRegion,
            ref bool closed,
            bool unsupportedShapeFlag)
        {
            // The region ends even when it collected nothing, and the closed state is reset for
            // the next path.
            isInsideRegion = false;
            if (shapeList.Count > 0)
            {
                this.MoveShapes(shapeList, mainPath, closed, unsupportedShapeFlag);
                pathList.Add(mainPath);
                shapeList.Clear();
            }

            // Only a region with at least one path becomes a group; its hidden flag comes from the
            // region's last fill state.
            if (pathList.Count > 0)
            {
                compositeShape = CreateCompositeShape(pathList);
                if (unsupportedShapeFlag)
                {
                    compositeShape.ShapeFlag = IxtadorShapeFlags.Hidden;
                }

                this.AddShapeToLayer(compositeShape, layer);
                pathList.Clear();
            }

            closed = false;
        }

        /// <summary>
        /// Creates the texts of point or area text styles, joining styles of one line.
        /// </summary>
        /// <param name="textStyles">Text styles.</param>
        /// <returns>Created texts.</returns>
        private IList<IxtadorShape> CreateTexts(IList<TextStyle2> textStyles)
        {
            List<IxtadorShape> shapes = new List<IxtadorShape>();
            List<CharacterSetting> characters = new List<CharacterSetting>();
            List<TextStyle2> pendingStyles = new List<TextStyle2>();
            IxtadorText text;
            int lineStartIndex = 0;
            float lineOffsetX = 0.0f;
            bool areFontsAvailable = true;
            // Consecutive styles join one text while Y and FontSize stay the same. A change emits
            // the text built so far, placed from the first style of that line.
            for (int i = 0; i < textStyles.Count; i++)
            {
                TextStyle2 textStyle = textStyles[i];
                if (i > 0)
                {
                    if (textStyle.Position.Y != textStyles[i - 1].Position.Y || textStyle.FontSize != textStyles[i - 1].FontSize)
                    {
                        if (areFontsAvailable)
                        {
                            text = CreateIxtadorText(textStyles[lineStartIndex], characters);
                            lineStartIndex = i;
                            characters.Clear();
                            pendingStyles.Clear();
                            shapes.Add(text);
                            // A change of size on the same line moves later styles right by the
                            // width of the emitted text, so with a width of 40 the next style's X
                            // grows by 40. A new line resets the offset.
                            if (textStyle.Position.Y == textStyles[i - 1].Position.Y)
                            {
                                IxtadorRectangle boundary = new IxtadorRectangle();
                                if (text.Boundary(boundary))
                                {
                                    lineOffsetX += boundary.Width;
                                }
                            }
                            else
                            {
                                lineOffsetX = 0.0f;
                            }
                        }
                        else
                        {
                            // If any style of the finished group lacked its font, the group
                            // becomes one empty recorded text with all its styles, and the flag is
                            // reset for the next group.
                            text = this.AddUnprocessedText(characters, pendingStyles);
                            lineStartIndex = i;
                            pendingStyles.Clear();
                            characters.Clear();
                            shapes.Add(text);
                            areFontsAvailable = true;
                        }
                    }
                    else
                    {
                        TextStyle2 previousStyle = textStyles[i - 1];
                        // Within a line, a previous style that starts or ends with a space adds
                        // one space width to the following X, if its font is available.
                        if (previousStyle.Text[0] == ' ' || previousStyle.Text[previousStyle.Text.Length - 1] == ' ')
                        {
                            if (previousStyle.FontProperty.FontAvailable)
                            {
                                lineOffsetX += GetSpaceCharWidth(previousStyle);
                            }
                        }
                    }
                }

                if (textStyle.FontProperty.FontAvailable)
                {
                    // The mapped height is computed once per style and cached by face and height
                    // in MapTextHeight.
                    if (textStyle.RiseOffset == 0f)
                    {
                        this.MapTextHeight(textStyle);
                    }
                }

                this.CreateCharacterSettings(characters, textStyle);
                if (characters.Count > 0)
                {
                    if (!textStyle.FontProperty.FontAvailable)
                    {
                        // One missing font in a group makes the whole group unprocessed.
                        areFontsAvailable = false;
                    }
                }

                // A style holding only the table string adds characters but no pending style,
                // unless fonts are missing.
                if (textStyle.Text != StringTable.A(1470) || !areFontsAvailable)
                {
                    textStyle.Position.X += lineOffsetX;
                    pendingStyles.Add(textStyle);
                }
            }

            // The last group has no change to emit it, so it is finished here.
            if (textStyles.Count > 0)
            {
                if (areFontsAvailable)
                {
                    text = CreateIxtadorText(textStyles[lineStartIndex], characters);
                    shapes.Add(text);
                }
                else
                {
                    text = this.AddUnprocessedText(characters, pendingStyles);
                    shapes.Add(text);
                }

                // The template for the next text block copies the last style and is then reset by
                // TextStyle2.Reset.
                this.textStyleTemplate = textStyles[textStyles.Count - 1].Clone();
                this.textStyleTemplate.Reset();
            }

            return shapes;
        }

        /// <summary>
        /// Adding text shapes to unprocessed text list.
        /// </summary>
        /// <param name="characters">Characters of the text.</param>
        /// <param name="textStyles">Styles of the text.</param>
        /// <returns>Created empty text.</returns>
        private IxtadorText AddUnprocessedText(IList<CharacterSetting> characters, IList<TextStyle2> textStyles)
        {
            List<CharacterSetting> currentCharacters = new List<CharacterSetting>();
            List<TextStyle2> currentTextStyles = new List<TextStyle2>();
            UnprocessedText unprocessedText;
            IxtadorText ixtadorText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            // Characters and styles are cloned, so later changes by the caller, such as clearing
            // these lists, don't affect the recorded entry.
            foreach (CharacterSetting character in characters)
            {
                currentCharacters.Add(character.Clone());
            }

            unprocessedText = new UnprocessedText(ixtadorText, currentCharacters);
            // Marks the recorded text as lacking its final height; the returned text shape stays
            // empty until OnAfterPostProcessedData places it.
            unprocessedText.FinalTextHeightAvailable = false;
            this.UnprocessedTextList.Add(unprocessedText);
            for (int i = 0; i < textStyles.Count; i++)
            {
                currentTextStyles.Add(textStyles[i].Clone());
            }

            // Appended right after the UnprocessedText entry, which keeps index i of both lists
            // matched.
            this.tempTextPropertyList.Add(currentTextStyles);
            return ixtadorText;
        }

        /// <summary>
        /// Creating text on a path.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <returns>Created text.</returns>
        private IxtadorText CreateTextOnPolyline(TextStyle2 textStyle)
        {
            List<CharacterSetting> currentCharacters = new List<CharacterSetting>();
            List<TextStyle2> unknownFontStyles = new List<TextStyle2>();
            IxtadorText ixtadorText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
            FontPropertyType pFontPropertyExtent = textStyle.FontProperty;
            // The mapped height is needed only for available fonts; missing fonts keep the raw
            // height in CharSpacing.
            if (pFontPropertyExtent.FontAvailable == true)
            {
                if (textStyle.RiseOffset == 0f)
                {
                    this.MapTextHeight(textStyle);
                }
            }

            this.CreateCharacterSettings(currentCharacters, textStyle);
            // Empty text creates no characters, and the empty text shape is returned without RTF.
            if (currentCharacters.Count > 0)
            {
                if (textStyle.FontProperty.FontAvailable == true)
                {
                    SetRtfText(currentCharacters, ixtadorText);
                    SetShapePropertyOrigin(textStyle, ixtadorText);
                }
                else
                {
                    unknownFontStyles.Add(textStyle);
                    ixtadorText = this.AddUnprocessedText(currentCharacters, unknownFontStyles);
                }
            }

            // The next text block starts from this style's reset clone.
            this.textStyleTemplate = textStyle.Clone();
            this.textStyleTemplate.Reset();
            return ixtadorText;
        }

        /// <summary>
        /// Creates the character settings of the text style.
        /// </summary>
        /// <param name="characters">Created character settings.</param>
        /// <param name="textStyle">Text style.</param>
        private void CreateCharacterSettings(IList<CharacterSetting> characters, TextStyle2 textStyle)
        {
            CharacterSetting characterSetting = new CharacterSetting();
            CharacterSetting addCharacterSetting;
            // The hatch list is requested once, on first use, and only when there is a subscriber;
            // without one the request is tried again on the next call.
            if (this.isHatchListRequested == false)
            {
                if (this.NotificationRequesting != null)
                {
                    TextHatchingEventArgs hatchingLists = new TextHatchingEventArgs();
                    this.NotificationRequesting.Invoke(this, hatchingLists);
                    if (hatchingLists.HatchPatternList.Count > 0)
                    {
                        this.hatchList = hatchingLists.HatchPatternList;
                    }

                    this.isHatchListRequested = true;
                }
            }

            if (string.IsNullOrEmpty(textStyle.Text) == false)
            {
                characterSetting.FontStyle = textStyle.FontProperty.Style;
                characterSetting.FontFaceName = textStyle.FontProperty.FaceName;
                // Each character gets the mapped height when one was set, or else the raw font
                // height.
                characterSetting.TextHeight = textStyle.RiseOffset != 0f ? textStyle.RiseOffset : textStyle.CharSpacing;
                foreach (char character in textStyle.Text)
                {
                    addCharacterSetting = characterSetting.Clone();
                    addCharacterSetting.Character = character;
                    addCharacterSetting.CharacterObliqueAngle = textStyle.LineWidth;
                    // Each character gets its own deep copy of the hatch list, so changes to one
                    // character's hatches don't reach the others.
                    addCharacterSetting.HatchPatternList = HatchUtil.CreateDeepClone(this.hatchList);
                    characters.Add(addCharacterSetting);
                }
            }
        }

        /// <summary>
        /// The ResolveTTFontName function is used to correct a TTF font name.
        /// </summary>
        /// <param name="insertedFontProperty">Font property.</param>
        private void ResolveTTFontName(ref FontPropertyType insertedFontProperty)
        {
            // A missing face name is taken from the file name up to a table marker.
            if (string.IsNullOrEmpty(insertedFontProperty.FaceName))
            {
                insertedFontProperty.FaceName = insertedFontProperty.FileName.Substring(0, insertedFontProperty.FileName.IndexOf(StringTable.A(1368), StringComparison.Ordinal));
                insertedFontProperty.FontAvailable = false;
            }

            // Lookups go to the two caches first, so FileConversionUtil.IsFontExist runs at most
            // once per face, and each face ends up in exactly one list.
            if (this.AvailableFonts.Contains(insertedFontProperty.FaceName) == false)
            {
                if (this.UnavailableFonts.Contains(insertedFontProperty.FaceName) == true)
                {
                    insertedFontProperty.FontAvailable = false;
                    return;
                }

                if (FileConversionUtil.IsFontExist(insertedFontProperty.FaceName) == false)
                {
                    insertedFontProperty.FontAvailable = false;
                    this.UnavailableFonts.Add(insertedFontProperty.FaceName);
                    return;
                }

                insertedFontProperty.FontAvailable = true;
                this.AvailableFonts.Add(insertedFontProperty.FaceName);
                return;
            }

            insertedFontProperty.FontAvailable = true;
        }

        /// <summary>
        /// Sets the mapped text height of the style, reusing earlier mappings.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        private void MapTextHeight(TextStyle2 textStyle)
        {
            bool isFound = false;
            TextPropertyType textProperty;
            // Reuses a mapping when both the raw height and the face match exactly; a height of 12
            // with the same face reuses the earlier result.
            for (int i = 0; i < this.textPropertyList.Count; i++)
            {
                textProperty = this.textPropertyList[i];
                if (textStyle.CharSpacing == textProperty.TextHeight)
                {
                    if (textStyle.FontProperty.FaceName == textProperty.FontFaceName)
                    {
                        textStyle.RiseOffset = textProperty.MappedTextHeight;
                        isFound = true;
                        break;
                    }
                }
            }

            if (!isFound)
            {
                textProperty = default(TextPropertyType);
                // On a miss the helper maps the height and the result is cached under the raw
                // height and face.
                textStyle.RiseOffset = FileConversionUtil.MapAndGetTextHeight(textStyle.FontProperty.FaceName, textStyle.CharSpacing);
                textProperty.TextHeight = textStyle.CharSpacing;
                textProperty.FontFaceName = textStyle.FontProperty.FaceName;
                textProperty.MappedTextHeight = textStyle.RiseOffset;
                this.textPropertyList.Add(textProperty);
            }
        }

        /// <summary>
        /// Create shape from a vertical text.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <returns>Group of created texts.</returns>
        private IxtadorGroup CreateShapeFromText(TextStyle2 textStyle)
        {
            List<IxtadorShape> shapeList = new List<IxtadorShape>();
            List<CharacterSetting> currentCharacters = new List<CharacterSetting>();
            List<CharacterSetting> singleCharacter = new List<CharacterSetting>();
            IxtadorGroup ixtadorGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
            FontPropertyType pFontPropertyExtent = textStyle.FontProperty;
            // Vertical text maps its height first, because the glyph layout uses RiseOffset as its
            // text height.
            if (pFontPropertyExtent.FontAvailable == true)
            {
                if (textStyle.RiseOffset == 0f)
                {
                    this.MapTextHeight(textStyle);
                }
            }

            this.CreateCharacterSettings(currentCharacters, textStyle);
            // With the font available each character becomes a positioned text shape; otherwise
            // each non-space character becomes a separate empty recorded text with its own style
            // clone, and spaces are dropped.
            if (textStyle.FontProperty.FontAvailable == true)
            {
                CreateShapeFromEachCharacterOfText(textStyle, currentCharacters, shapeList);
            }
            else
            {
                foreach (CharacterSetting characterSetting in currentCharacters)
                {
                    if (characterSetting.Character != ' ')
                    {
                        List<TextStyle2> unknownFontStyles = new List<TextStyle2>();
                        singleCharacter.Add(characterSetting);
                        unknownFontStyles.Add(textStyle.Clone());
                        IxtadorText ixtadorText = this.AddUnprocessedText(singleCharacter, unknownFontStyles);
                        shapeList.Add(ixtadorText);
                        singleCharacter.Clear();
                    }
                }
            }

            // The template for later blocks copies this style, whose position now holds the last
            // character's slot, and is then reset by TextStyle2.Reset.
            this.textStyleTemplate = textStyle.Clone();
            this.textStyleTemplate.Reset();
            ixtadorGroup.AddShapes(shapeList);
            return ixtadorGroup;
        }

        /// <summary>
        /// Sets the font of the text style from a PostScript font name.
        /// </summary>
        /// <param name="psFontName">PostScript font name.</param>
        /// <param name="textStyle">Text style.</param>
        private void FindFontPropertyType(string psFontName, TextStyle2 textStyle)
        {
            FontPropertyType fontPropertyType = textStyle.FontProperty;
            // The found font is cloned before it is set on the style, so the style never shares
            // the cached object.
            this.GetMappedAndTTFFont(psFontName, ref fontPropertyType);
            textStyle.FontProperty = fontPropertyType.Clone();
        }

        /// <summary>
        /// Getting mapped and TTF font.
        /// </summary>
        /// <param name="pFaceName">PostScript font name.</param>
        /// <param name="insertedFontProperty">Found font property.</param>
        private void GetMappedAndTTFFont(string pFaceName, ref FontPropertyType insertedFontProperty)
        {
            bool isFind = false;
            // Fonts are cached by PostScript name, and a hit returns a clone of the cached entry.
            foreach (FontPropertyType pointLineProperty in this.fontPropertyList)
            {
                if (pointLineProperty.PSName == pFaceName)
                {
                    isFind = true;
                    insertedFontProperty = pointLineProperty.Clone();
                    break;
                }
            }

            if (isFind == false)
            {
                // On a miss the helper fills the file name and may fill more of the property
                // through the reference; the face is then resolved and a clone cached.
                insertedFontProperty.FileName = FileConversionUtil.GetFontFileNameFromFontPSName(pFaceName, ref insertedFontProperty);

                this.ResolveTTFontName(ref insertedFontProperty);

                this.fontPropertyList.Add(insertedFontProperty.Clone());
            }
        }

        /// <summary>
        /// Reads the next command of a text block.
        /// </summary>
        /// <param name="commandName">Command name.</param>
        /// <param name="parameters">Command parameters.</param>
        /// <returns>True when the text block ends.</returns>
        private bool GetNextCommand(ref string commandName, ref string parameters)
        {
            string pMemory;
            bool pIsLiteral = false;
            // A line equal to the table string ends the block and leaves the command name and
            // parameters unchanged.
            pMemory = this.ReadFromFile();
            pMemory = pMemory.TrimEnd();
            if (pMemory == StringTable.A(7951))
            {
                pIsLiteral = true;
            }

            if (pIsLiteral == false)
            {
                // store last element of parameter
                int spaceIndex = pMemory.LastIndexOf(' ');
                commandName = pMemory.Substring(spaceIndex + 1);

                // get parameter without last element
                if (spaceIndex != -1)
                {
                    parameters = pMemory.Substring(0, spaceIndex);
                }
            }

            return pIsLiteral;
        }

        /// <summary>
        /// Sets the font of the text, or keeps it for the next text when the current one has content.
        /// </summary>
        /// <param name="textStyle">Text style.</param>
        /// <param name="pendingFont">Font of the next text.</param>
        /// <param name="pendingFontHeight">Font height of the next text.</param>
        /// <param name="splitParameters">Command parameters.</param>
        /// <param name="offsetY">Pending vertical offset.</param>
        /// <returns>True when a text must be created.</returns>
        private bool SetTextFont(TextStyle2 textStyle, ref FontPropertyType pendingFont, ref float pendingFontHeight, IList<string> splitParameters, ref float offsetY)
        {
            bool shouldCreateText = false;
            // The first two characters of the font name are removed before lookup.
            splitParameters[0] = splitParameters[0].Remove(0, 2);
            // A font change while the style has text ends that text: the Y offset is applied and
            // the font and height wait for the next style. Example: after "Hi", a font command
            // makes "Hi" with the old font, and the next style gets the new one.
            if (!string.IsNullOrEmpty(textStyle.Text))
            {
                shouldCreateText = true;
                textStyle.Position.Y += offsetY;
                offsetY = 0.0f;
                this.GetMappedAndTTFFont(splitParameters[0], ref pendingFont);
                pendingFontHeight = PXStringToFloat(splitParameters[1]);
            }
            else
            {
                // An empty style takes the font and height directly, and no text is created.
                this.FindFontPropertyType(splitParameters[0], textStyle);
                textStyle.CharSpacing = PXStringToFloat(splitParameters[1]);
            }

            return shouldCreateText;
        }
    }
}
