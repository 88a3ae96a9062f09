/*
 * Reads an Excellon drill text file line by line into a ShapeDocument, adding one dot for each
 * drill hit to a layer named after the tool in use. ReadFile calls StartReading, which runs
 * ReadExcellonFileData; that loop fetches trimmed lines through ReadFileLineSequentially and hands
 * each to InterpretDrillCodes, a character dispatcher that calls one Interpret handler per command
 * letter. All handlers share one cursor, the command state mCodeGReadCommand, the header flag
 * mInitialCoord and mExcellonStatusInfo, which holds units, notations, tools and the current
 * position. Numbers go through ReadDecimalValue and getFloatValueOfXY, which applies the implied
 * decimal format. SetDocument, SetReader and SetErrorInformation must be called before ReadFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Conversion.Files.EventArguments;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// One instance reads one file. The cursor, header flag, command state, tool list and position
    /// are fields that are not reset when ReadFile runs again; only the active layer is cleared at
    /// the start of a read.
    /// </summary>
    public sealed class ExcellonReader : IDisposable, IComparer, IFileReader
    {

        #region Data members


        /// <summary>
        /// Set by SetReader. It is closed at the end of a read that returns normally and disposed
        /// by Dispose.
        /// </summary>
        StreamReader mStreamReader;                 //Stream reader instance
        /// <summary>
        /// ReadExcellonFileData sets this before its loop and ProcessExcellonText clears it for
        /// each line. If the loop ends before any line is processed, the flag is still set and a
        /// format error is logged.
        /// </summary>
        bool mTerminateReading;                     //Flag to terminate reading
        /// <summary>
        /// Target of the read. It receives one layer per tool, the dots, and the units set by M71,
        /// M72 or M70. It must be set before reading.
        /// </summary>
        ShapeDocument mShapeDocument;               //Shape document container
        /// <summary>
        /// Optional. When it is set and IsCanceled is true, the line loop stops before processing
        /// the next line.
        /// </summary>
        FileReaderAsyncContext mPrintAsyncContext;   //file reading thread context
        /// <summary>
        /// Receives the format error message. It is set through SetErrorInformation.
        /// </summary>
        ErrorInformationEventArgs erMsgInfo;        //Error information

        /// <summary>
        /// Shared by every handler. It holds the unit state InchesMillimeters, FilesNotation,
        /// ZerosNotation, the tool list and current tool, and the current position OffsetX and
        /// OffsetY.
        /// </summary>
        ExcellonStatusInfo mExcellonStatusInfo;   //Status holder for excellon
                                                    //reader operation

        //Variables introduced for the purpose of reading the 
        //excellon data file.
        VisibilityState mInitialCoord;
        /// <summary>
        /// Current command state, written by the G, M, T, A, I, J, P and R handlers and by ZA and
        /// ZC. The X, Y, C, F and Z handlers branch on it. Index46 means a tool was just selected
        /// by T and digits; only then are tool sizes and feed rates stored and drill hits made.
        /// </summary>
        ColorIndex mCodeGReadCommand;
        float mCodeNToolNo;
        /// <summary>
        /// Set by the F00A0 value. Horizontal enables G81 Left notation, M27, M70 and the Index0
        /// branch of the X and Y handlers.
        /// </summary>
        OrientationKind mMotionCommandMode;
        /// <summary>
        /// Set from the relative X and Y values read while in the ZC state.
        /// </summary>
        float arcCircXOffset, arcCircYOffset;
        /// <summary>
        /// Set by a % after the header has ended and by M25. Cleared by M08, and by M27 in
        /// Horizontal mode.
        /// </summary>
        bool mCheckAbsoluteIncreCode;
        /// <summary>
        /// BaseStream.Position after each ReadLine. StreamReader reads ahead in blocks, so this is
        /// the position of the buffered data, not of the end of the line just returned.
        /// </summary>
        long mPosIndx;                                      //Position index value
        /// <summary>
        /// Cursor in the current line, reset to 0 for every new line. Handlers get this field by
        /// ref and each moves it past at least its own command letter, which keeps the dispatch
        /// loop advancing.
        /// </summary>
        int indexCounter;                                   //Index update counter
        /// <summary>
        /// One scratch buffer for both ReadDecimalValue overloads and the G and M digit parsing.
        /// Each of them clears it before use, so its content is valid only until the next read.
        /// </summary>
        StringBuilder dataStrbuilder;                       //String builder
        /// <summary>
        /// Layer that receives dots. SetUnit sets it when a T command selects a tool; it stays null
        /// until then, and AddDot falls back to another layer.
        /// </summary>
        IxtadorLayer mActiveIxtadorLayer;                   //The active working ixtador layer compnent.
        /// <summary>
        /// Its IntegerPart and DecimalPart give the digit counts that getFloatValueOfXY uses to
        /// place the implied decimal point.
        /// </summary>
        DrillFileDataFormatInfo dataFormatInfo;     //Data format for integer and 
                                                    //decimal parts, def file.
        bool disposed = false;
        #endregion Data members

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ExcellonReader(DrillFileDataFormatInfo drillFileDataFormat)
        {
            //Initialize class member variable
            mExcellonStatusInfo = new ExcellonStatusInfo();
            // Assigned later by SetReader.
            mStreamReader = null;
            mTerminateReading = false;
            // Hidden means inside the header: only G90 and G91 are accepted until a % or an M95
            // line has been read.
            mInitialCoord = VisibilityState.Hidden;
            mMotionCommandMode = OrientationKind.Vertical;
            // Magenta is also the state that M25 sets.
            mCodeGReadCommand = ColorIndex.Magenta;
            mCodeNToolNo = 0;
            mCheckAbsoluteIncreCode = false;
            dataStrbuilder = new StringBuilder();
            mActiveIxtadorLayer = null;
            // The format stays fixed for the reader's lifetime and applies to every number read.
            dataFormatInfo = drillFileDataFormat;
        }
        #endregion

        #region Start Reading
        /// <summary>
        /// Starts the file reading.
        /// </summary>
        /// <returns>bool</returns>
        /// <remarks>None</remarks>
        private bool StartReading()
        {
            bool isReadingSuccess = false;      //Flag to determine if the reading
            //was successful
            bool isCanceled = false;            //Set true if Reading is reset
            // Layers and units are added to the document, so without one a FileReadingException is
            // thrown before any line is read.
            if (this.mShapeDocument != null)
            {
                // Cleared so dots from this read are not added to a layer chosen during an earlier
                // read. The first T command picks a layer through SetUnit.
                mActiveIxtadorLayer = null;

                // A FileReadingException from InterpretGCode passes on to the caller of ReadFile.
                // The Close call below is then not reached, and the stream is released only
                // through Dispose.
                try
                {
                    //Read excellon file header and the data stream .
                    ReadExcellonFileData();

                    //Check for canceled status from the async context
                    if (mPrintAsyncContext != null)
                    {

                        if (mPrintAsyncContext.IsCanceled)
                        {
                            isReadingSuccess = false;
                        }
                    }

                    if (!isCanceled)
                    {
                        isReadingSuccess = true;
                    }
                }
                catch (FileReadingException)
                {
                    throw; //rethrow
                }
            }
            else
            {
                //Throw exception As document could not be loaded.
                throw new FileReadingException(ConversionContext.ExceptionMessage.spec_DocumentIsNull);
            }
            // close stream reader
            if (mStreamReader != null)
            {
                // Closes the reader after a read that returned normally; any remaining lines are
                // not read.
                mStreamReader.Close();
            }
            return isReadingSuccess;
        }

        /// <summary>
        /// Raises the after preprocessed data event.
        /// </summary>
        public void OnAfterPreprocessedData()
        {
        }

        /// <summary>
        /// Raises the after post processed data event.
        /// </summary>
        public void OnAfterPostProcessedData()
        {
        }

        #endregion



        #region Excellon file reader functions


        /// <summary>
        /// Function to read the Excellon file header information
        /// and the drill data line by line.
        /// </summary>
        private void ReadExcellonFileData()
        {
            string strData = string.Empty;          //Data read
            // Set before the loop so that it stays true if no line reaches ProcessExcellonText,
            // for example when the stream is empty.
            mTerminateReading = true;

            // Reading stops at end of stream (null) or at a line equal to the string
            // StringTable.A(3312) returns. Lines are trimmed first, so surrounding blanks don't
            // prevent the match.
            while (((strData = ReadFileLineSequentially()) != StringTable.A(3312)) && (strData != null))
            {
                // stop reading file.
                if (mPrintAsyncContext != null && mPrintAsyncContext.IsCanceled)
                    break;

                // Each line is interpreted against the state left by earlier lines. A tool, mode
                // or unit set lines before still applies here.
                ProcessExcellonText(strData);

                // Breaks only if the flag was set again while this line was processed.
                if (mTerminateReading)
                    break;
            }

            if (mTerminateReading)
            {
                // Adds the format error to the arguments given through SetErrorInformation.
                erMsgInfo.ErrorInformation.Add(ErrorMessages.ErrLog_FileFomatIncorrect);
            }
        }

        /// <summary>
        /// This method reads sequentially lines from the drill file text.
        /// </summary>
        /// <returns></returns>
        private string ReadFileLineSequentially()
        {
            string lineSequentialdata = string.Empty;


            // Reset here so the dispatcher starts at the first character of every line. The field
            // is shared with all Interpret handlers.
            indexCounter = 0;

            try
            {
                // ReadLine returns null at end of stream, which ends the loop in
                // ReadExcellonFileData.
                lineSequentialdata = mStreamReader.ReadLine();
                mPosIndx = mStreamReader.BaseStream.Position;

                if (lineSequentialdata != null)
                {
                    // Trim removes surrounding whitespace, and the Replace calls remove any
                    // carriage return or line feed left in the line.
                    lineSequentialdata = lineSequentialdata.Trim().Replace("\x0D", string.Empty).Replace("\x0A", string.Empty);
                }

            }
            catch (Exception)
            {
                throw;
            }

            return lineSequentialdata;

        }


        /// <summary>
        /// Processes the extracted text.
        /// </summary>
        /// <param name="strExcellonData">The string excellon data.</param>
        private void ProcessExcellonText(string strExcellonData)
        {
            // Cleared for each line. Within the interpreter, only InterpretGCode sets it again,
            // just before it throws.
            mTerminateReading = false;
            InterpretDrillCodes(strExcellonData);
        }

        /// <summary>
        /// This method interprets the commands of one line.
        /// </summary> 
        private bool InterpretDrillCodes(string stringBuilderString)
        {
            bool isReadingSuccess = true;
            // An empty line, such as one that held only blanks, changes no state.
            if (stringBuilderString.Length > 0)
            {
                //Implementation of all Excellon commands
                while (indexCounter < stringBuilderString.Length)
                {
                    //Check current character to find the particular command to be processed

                    char cmdChar = Char.ToUpper(stringBuilderString[indexCounter]);
                    // Dispatch uses the upper-case letter, but handlers compare the following
                    // characters as written. So "inch" reaches InterpretICommand but does not
                    // match INCH.
                    switch (cmdChar)
                    {
                        case 'A':
                            // indexCounter here is the field itself passed by ref, so each
                            // handler's parameter of the same name moves the shared cursor. Every
                            // handler advances it at least one character; a handler that did not
                            // would keep this loop from ending.
                            isReadingSuccess = InterpretAPICommands(stringBuilderString, ref indexCounter);
                            break;
                        case 'C':
                            // C is read as a tool size only directly after a tool selection.
                            isReadingSuccess = InterpretCCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'F':
                            // F handles both F00A0 and a plain F with a number.
                            isReadingSuccess = InterpretFCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'G':
                            // In "G05" the handler consumes all three characters, so the
                            // dispatcher continues after the 5.
                            isReadingSuccess = InterpretGCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'I':
                            isReadingSuccess = InterpretICommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'J':
                            isReadingSuccess = InterpretJCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'L':
                            isReadingSuccess = InterpretLCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'M':
                            // M handles numeric M codes and the METRIC word.
                            isReadingSuccess = InterpretMCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'P':
                            isReadingSuccess = InterpretPCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'R':
                            isReadingSuccess = InterpretRCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'T':
                            // In "T1C0.0125" the handler stops after the 1, so the C is dispatched
                            // next and stored as the size of tool N1.
                            isReadingSuccess = InterpretToolCode(stringBuilderString, ref indexCounter);
                            break;
                        case 'X':
                            // When X is directly followed by Y, as in "X1.0Y2.0",
                            // InterpretXCommand reads both, so that Y is not dispatched on its
                            // own.
                            isReadingSuccess = InterpretXCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'Y':
                            isReadingSuccess = InterpretYCommand(stringBuilderString, ref indexCounter);
                            break;
                        case 'Z':
                            // A Z may carry a tool value or an option letter that is dispatched
                            // after it.
                            isReadingSuccess = InterpretZCommand(stringBuilderString, ref indexCounter);
                            break;
                        case '%':
                            isReadingSuccess = InterpretPercentSymbol(stringBuilderString, ref indexCounter);
                            break;
                        //If semi colon comment is found then 
                        //exit the string builder index in this 
                        //case the reading shoud go to next string
                        case ';':
                            // Everything after a semicolon is treated as comment text and skipped.
                            indexCounter = stringBuilderString.Length;
                            break;
                        default:
                            // Unlisted characters are skipped one at a time. These include commas,
                            // spaces and digits that no handler consumed, such as the digits after
                            // an X that is not read.
                            indexCounter++;
                            break;
                    }

                }
            }
            // This reflects only the last handler called on the line.
            return isReadingSuccess;
        }


        /// <summary>
        /// Function to interpret the A (arc) part of the excellon drill
        /// command which follows an arc or routing command.
        /// </summary>
        /// <param name="drillcommand"></param>
        /// <param name="excellonFileIndex"></param>
        /// <returns></returns>
        private bool InterpretAPICommands(string drillcommand, ref int excellonFileIndex)
        {
            bool success = true;
            mCodeNToolNo = 0.0f;
            // An A in Index18, Index19, Index21 or Index22 moves the state to Index35. In any
            // other state except Index35 itself the A is skipped without reading its number.
            if (mCodeGReadCommand == ColorIndex.Index18 ||
                mCodeGReadCommand == ColorIndex.Index19 ||
                mCodeGReadCommand == ColorIndex.Index21 ||
                mCodeGReadCommand == ColorIndex.Index22)
            {
                mCodeGReadCommand = ColorIndex.Index35;
            }
            // Moves past the A so the read starts at its first digit.
            excellonFileIndex = excellonFileIndex + 1;
            if (mCodeGReadCommand == ColorIndex.Index35)
            {
                // In Index35 the number goes to mCodeNToolNo. "A0.5" gives 0.5; digits without a
                // point are reformatted by getFloatValueOfXY.
                success = ReadDecimalValue(drillcommand, ref excellonFileIndex, ref mCodeNToolNo);
            }
            return success;
        }


        /// <summary>
        /// This is a function to handle the T command. A number selects
        /// or defines a tool, TZ sets the trailing zero format.
        /// </summary>
        /// <param name="sourceLine"></param>
        /// <param name="indexCounter"></param>
        /// <returns></returns>
        private bool InterpretToolCode(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            bool isFound = false;
            // Moves past the T.
            indexCounter = indexCounter + 1;
            // A T at the end of the line, or one followed by anything but a digit or Z, consumes
            // only the T.
            if (sourceLine.Length > indexCounter)
            {
                if (Char.IsDigit(sourceLine[indexCounter]))
                {
                    // Index46 marks that a tool was just selected. The C, F and Z values and the X
                    // and Y drill hits that follow depend on this state.
                    mCodeGReadCommand = ColorIndex.Index46;
                    string toolName = string.Empty;
                    // The string overload prefixes the digits with N. "T01" gives N01 and "T1"
                    // gives N1, and these are different tool names.
                    success = ReadDecimalValue(sourceLine, ref indexCounter, ref toolName);
                    if (success)
                    {
                        // Names are compared ignoring case, and the first match becomes the
                        // current tool.
                        foreach (ToolInformation toolParam in mExcellonStatusInfo.ToolList)
                        {
                            if (string.Equals(toolParam.toolName, toolName, StringComparison.OrdinalIgnoreCase))
                            {
                                mExcellonStatusInfo.CurrentTool = toolParam;
                                isFound = true;
                                // The tool name is also the layer name, so dots drilled with this
                                // tool go to that layer.
                                SetUnit(toolName);
                                break;
                            }
                        }
                        if (!isFound)
                        {
                            // A new tool starts with default values for every field but its name.
                            // C, F and Z values fill those fields in later.
                            ToolInformation newToolParam = default(ToolInformation);
                            newToolParam.toolName = toolName;
                            mExcellonStatusInfo.ToolList.Add(newToolParam);
                            mExcellonStatusInfo.CurrentTool = newToolParam;
                            SetUnit(toolName);
                        }
                    }
                }
                else if (sourceLine[indexCounter] == 'Z')
                {
                    // TZ sets ReadingAbsoluteIncrementalModel to Closed; LZ sets it to Open in
                    // InterpretLCommand.
                    mExcellonStatusInfo.ReadingAbsoluteIncrementalModel = ClosureState.Closed;
                    indexCounter = indexCounter + 1;
                }
            }
            return success;
        }


        /// <summary>
        /// Interprets the INCH command and the I value of an arc command.
        /// </summary>
        /// <param name="stringBuilderString">The string builder string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretICommand(string stringBuilderString, ref int indexCounter)
        {
            bool success = true;
            // Reset before the INCH check, so an INCH command also clears the last arc value.
            mCodeNToolNo = 0;
            //INCH command: sets inch as the output unit
            if (stringBuilderString.Length > indexCounter + 3)
            {
                if (stringBuilderString[indexCounter + 1] == 'N')
                {
                    if (stringBuilderString[indexCounter + 2] == 'C')
                    {
                        if (stringBuilderString[indexCounter + 3] == 'H')
                        {
                            // Moves past all four letters of INCH.
                            indexCounter = indexCounter + 4;
                            // Unselected is the inch state, in which getFloatValueOfXY pads short
                            // numbers with zeros on the right. Unlike M72, this does not change
                            // mShapeDocument.Units.
                            mExcellonStatusInfo.InchesMillimeters = SelectionState.Unselected;
                            mCodeGReadCommand = ColorIndex.Index33;
                            // A comma after INCH, as in "INCH,LZ", is skipped so the L is
                            // dispatched next.
                            if (stringBuilderString.Length > indexCounter && stringBuilderString[indexCounter] == ',')
                            {
                                indexCounter++;
                            }
                            return success;
                        }
                    }
                }
                if (mCodeGReadCommand == ColorIndex.Index18 ||
                    mCodeGReadCommand == ColorIndex.Index19 ||
                    mCodeGReadCommand == ColorIndex.Index21 ||
                    mCodeGReadCommand == ColorIndex.Index22 ||
                    mCodeGReadCommand == ColorIndex.Index39)
                {
                    mCodeGReadCommand = ColorIndex.Index38;
                    indexCounter = indexCounter + 1;
                    success = ReadDecimalValue(stringBuilderString, ref indexCounter, ref mCodeNToolNo);

                }
                else
                {
                    indexCounter = indexCounter + 1;
                }
            }
            else
            {
                if (mCodeGReadCommand == ColorIndex.Index18 ||
                    mCodeGReadCommand == ColorIndex.Index19 ||
                    mCodeGReadCommand == ColorIndex.Index21 ||
                    mCodeGReadCommand == ColorIndex.Index22 ||
                    mCodeGReadCommand == ColorIndex.Index39)
                {
                    mCodeGReadCommand = ColorIndex.Index38;
                    success = ReadDecimalValue(stringBuilderString, ref indexCounter, ref mCodeNToolNo);
                    indexCounter = indexCounter + 1;
                }
                else
                {
                    indexCounter = indexCounter + 1;
                }
            }
            return success;
        }


        /// <summary>
        /// Interprets the J value of an arc command.
        /// </summary>
        /// <param name="stringBuilderString">The string builder string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretJCommand(string stringBuilderString, ref int indexCounter)
        {
            bool success = true;
            // A J after an arc state or after an I (Index38) moves the state to Index39. After
            // G02, "I1.0J2.0" reads 1.0 and then 2.0 into mCodeNToolNo, so only the J value
            // remains.
            if (mCodeGReadCommand == ColorIndex.Index18 ||
                mCodeGReadCommand == ColorIndex.Index19 ||
                mCodeGReadCommand == ColorIndex.Index21 ||
                mCodeGReadCommand == ColorIndex.Index22 ||
                mCodeGReadCommand == ColorIndex.Index38)
            {
                mCodeGReadCommand = ColorIndex.Index39;
            }
            // Moves past the J. In other states the digits are left for the dispatcher.
            indexCounter = indexCounter + 1;
            if (mCodeGReadCommand == ColorIndex.Index39)
            {
                success = ReadDecimalValue(stringBuilderString, ref indexCounter, ref mCodeNToolNo);
            }
            return success;
        }

        /// <summary>
        /// Interprets the LZ command which sets the leading zero format.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretLCommand(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            indexCounter = indexCounter + 1;
            if (sourceLine.Length > indexCounter)
            {
                // Any other character after L is left for the dispatcher.
                if (sourceLine[indexCounter] == 'Z')
                {
                    mExcellonStatusInfo.ReadingAbsoluteIncrementalModel = ClosureState.Open;
                    indexCounter = indexCounter + 1;
                }
            }
            return success;
        }

        /// <summary>
        /// Interprets the P command.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretPCommand(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            // Index40 is not a state in which the X and Y handlers read values, so coordinates
            // after P are skipped until another command changes the state.
            mCodeGReadCommand = ColorIndex.Index40;
            indexCounter = indexCounter + 1;
            return success;
        }

        /// <summary>
        /// Interprets the % symbol which marks the end of the header.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretPercentSymbol(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            indexCounter = indexCounter + 1;
            // The first % ends the header (Visible). A % after the header has ended sets
            // mCheckAbsoluteIncreCode instead. M48 returns the flag to Hidden, so a later % ends
            // the header again.
            if (mInitialCoord == VisibilityState.Visible)
            {
                mCheckAbsoluteIncreCode = true;
            }
            else if (mInitialCoord == VisibilityState.Hidden)
            {
                mInitialCoord = VisibilityState.Visible;
            }
            return success;
        }

        /// <summary>
        /// Function to interpret the Z part of the excellon drill command.
        /// </summary>
        /// <param name="workString">The work string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretZCommand(string workString, ref int indexCounter)
        {
            bool success = true;
            // Moves past the Z to the character that qualifies it.
            indexCounter = indexCounter + 1;
            ToolInformation ToolParam, tempToolParam;
            if (workString.Length > indexCounter)
            {
                char zChar = workString[indexCounter];
                // Z followed by a digit while a tool is selected is stored as that tool's
                // SpindleFeedRate. In other states a digit falls through to the switch, which
                // ignores it, and the dispatcher skips it.
                if (Char.IsDigit(zChar) && mCodeGReadCommand == ColorIndex.Index46)
                {
                    if (mExcellonStatusInfo.ToolList.Count > 0)
                    {
                        float tool = 0.0f;
                        success = ReadDecimalValue(workString, ref indexCounter, ref tool);
                        if (success)
                        {
                            // Updates the current tool, then writes it back both to CurrentTool
                            // and to the list entry with the same name, so a later T that selects
                            // this tool sees the new value.
                            ToolParam = mExcellonStatusInfo.CurrentTool;
                            ToolParam.SpindleFeedRate = tool;
                            mExcellonStatusInfo.CurrentTool = ToolParam;
                            for (int tindex = 0; tindex < mExcellonStatusInfo.ToolList.Count; tindex++)
                            {
                                tempToolParam = mExcellonStatusInfo.ToolList[tindex];
                                // Compare returns 1 when the tool names are equal, ignoring case.
                                if (Compare(ToolParam, tempToolParam) == 1)
                                {
                                    mExcellonStatusInfo.ToolList[tindex] = ToolParam;
                                    break;
                                }
                            }
                        }
                    }
                    return success;
                }
                // The cursor stays on the letter after Z, or on a comma right after it, so the
                // main loop dispatches that character next. In "ZA" without a comma, the A then
                // reaches InterpretAPICommands.
                switch (zChar)
                {
                    case 'B':         //Multiple Z values follow the Z-1. Can be ignored
                        break;
                    case 'A':
                        // Index30 makes the X and Y handlers add values to the current position.
                        mCodeGReadCommand = ColorIndex.Index30;
                        if (workString.Length > indexCounter + 1 && workString[indexCounter + 1] == ',')
                        {
                            indexCounter++;
                        }
                        break;
                    case 'C':
                        // Index29 also adds X and Y to the position, and keeps the raw values in
                        // arcCircXOffset and arcCircYOffset.
                        mCodeGReadCommand = ColorIndex.Index29;
                        if (workString.Length > indexCounter + 1 && workString[indexCounter + 1] == ',')
                        {
                            indexCounter++;
                        }
                        break;
                    case 'S':
                        if (workString.Length > indexCounter + 1 && workString[indexCounter + 1] == ',')
                        {
                            indexCounter++;
                        }
                        break;
                    // A minus sign followed by a digit reads a negative number, starting at the
                    // sign, into SpindleFeedRate. It needs the same conditions as the digit case.
                    case '-':
                        if (workString.Length > indexCounter + 1 &&
                            Char.IsDigit(workString[indexCounter + 1]) &&
                            mCodeGReadCommand == ColorIndex.Index46 &&
                            mExcellonStatusInfo.ToolList.Count > 0)
                        {
                            float tool = 0.0f;
                            success = ReadDecimalValue(workString, ref indexCounter, ref tool);
                            if (success)
                            {
                                ToolParam = mExcellonStatusInfo.CurrentTool;
                                ToolParam.SpindleFeedRate = tool;
                                mExcellonStatusInfo.CurrentTool = ToolParam;
                                for (int tindex = 0; tindex < mExcellonStatusInfo.ToolList.Count; tindex++)
                                {
                                    tempToolParam = mExcellonStatusInfo.ToolList[tindex];
                                    if (Compare(ToolParam, tempToolParam) == 1)
                                    {
                                        mExcellonStatusInfo.ToolList[tindex] = ToolParam;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
                return success;
            }

            // A Z at the end of the line while a tool is selected sets the current tool's
            // DrillPenetrationDepthOffset to 0 and writes the tool back.
            if (mCodeGReadCommand == ColorIndex.Index46)
            {
                if (mExcellonStatusInfo.ToolList.Count > 0)
                {
                    float tool = 0.0f;
                    if (success)
                    {
                        ToolParam = mExcellonStatusInfo.CurrentTool;
                        ToolParam.DrillPenetrationDepthOffset = tool;
                        mExcellonStatusInfo.CurrentTool = ToolParam;
                        for (int tindex = 0; tindex < mExcellonStatusInfo.ToolList.Count; tindex++)
                        {
                            tempToolParam = mExcellonStatusInfo.ToolList[tindex];
                            if (Compare(ToolParam, tempToolParam) == 1)
                            {
                                mExcellonStatusInfo.ToolList[tindex] = ToolParam;
                                break;
                            }
                        }
                    }
                }
            }
            return success;
        }


        /// <summary>
        /// Function which reads the code which follows the G command
        /// and handles it.
        /// </summary>
        /// <param name="stringBuilderString">The string builder string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretGCommand(string stringBuilderString, ref int indexCounter)
        {
            bool success = false;
            int mCodeFullNumber = 0;
            // Moves past the G.
            indexCounter = indexCounter + 1;
            StringBuilder sb;
            if (stringBuilderString.Length > indexCounter)
            {
                // With no digit after G, nothing is parsed and false is returned; only the G is
                // consumed.
                if (Char.IsDigit(stringBuilderString[indexCounter]))
                {
                    if (stringBuilderString.Length > indexCounter + 1)
                    {
                        //There are 00 through 99 G codes available
                        if (Char.IsDigit(stringBuilderString[indexCounter + 1]))
                        {
                            // Cleared so leftovers from an earlier read don't become part of the
                            // code.
                            sb = dataStrbuilder.Clear();
                            sb.Append(stringBuilderString[indexCounter]);
                            sb.Append(stringBuilderString[indexCounter + 1]);
                            success = int.TryParse(dataStrbuilder.ToString(), out mCodeFullNumber);
                            sb = dataStrbuilder.Clear();
                            indexCounter = indexCounter + 2;
                        }
                        else
                        {
                            success = int.TryParse(stringBuilderString[indexCounter].ToString(), out mCodeFullNumber);
                            indexCounter = indexCounter + 1;
                        }
                    }
                    else
                    {
                        success = int.TryParse(stringBuilderString[indexCounter].ToString(), out mCodeFullNumber);
                        indexCounter = indexCounter + 1;
                    }
                    if (success)
                    {
                        // InterpretGCode throws for most codes while the header is still open.
                        success = InterpretGCode(mCodeFullNumber, stringBuilderString, ref indexCounter);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Function which reads the code which follows the M command
        /// and handles it. Also handles the METRIC command.
        /// </summary>
        /// <param name="stringBuilderString">The string builder string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretMCommand(string stringBuilderString, ref int indexCounter)
        {
            bool success = true;
            StringBuilder sb = dataStrbuilder.Clear();
            int mCodeFullNumber = 0;
            // Moves past the M.
            indexCounter = indexCounter + 1;
            if (stringBuilderString.Length > indexCounter)
            {
                if (Char.IsDigit(stringBuilderString[indexCounter]))
                {
                    // Same one- or two-digit rule as for G codes. "M48" gives 48 and "M9" gives 9.
                    if (stringBuilderString.Length > indexCounter + 1)
                    {
                        //There are 00 through 99 M codes available
                        if (Char.IsDigit(stringBuilderString[indexCounter + 1]))
                        {
                            sb = dataStrbuilder.Clear();
                            sb.Append(stringBuilderString[indexCounter]);
                            sb.Append(stringBuilderString[indexCounter + 1]);
                            success = int.TryParse(dataStrbuilder.ToString(), out mCodeFullNumber);
                            sb = dataStrbuilder.Clear();
                            indexCounter = indexCounter + 2;
                        }
                        else
                        {
                            success = int.TryParse(stringBuilderString[indexCounter].ToString(), out mCodeFullNumber);
                            indexCounter = indexCounter + 1;
                        }
                    }
                    else
                    {
                        success = int.TryParse(stringBuilderString[indexCounter].ToString(), out mCodeFullNumber);
                        indexCounter = indexCounter + 1;
                    }
                    if (success)
                    {
                        success = InterpretMCode(mCodeFullNumber, stringBuilderString, ref indexCounter);
                    }
                }
                //Check whether this is the METRIC command for switching to metric mode
                else if (stringBuilderString.Length >= indexCounter + 5)
                {
                    if (stringBuilderString[indexCounter] == 'E')
                    {
                        if (stringBuilderString[indexCounter + 1] == 'T')
                        {
                            if (stringBuilderString[indexCounter + 2] == 'R' &&
                                stringBuilderString[indexCounter + 3] == 'I' &&
                                stringBuilderString[indexCounter + 4] == 'C')
                            {
                                indexCounter = indexCounter + 5;
                                // Selected is the metric state, in which getFloatValueOfXY pads
                                // short numbers with zeros on the left. Unlike M71, this does not
                                // change mShapeDocument.Units.
                                mExcellonStatusInfo.InchesMillimeters = SelectionState.Selected;
                                // A comma after METRIC is skipped so the next option is
                                // dispatched.
                                if (stringBuilderString.Length > indexCounter && stringBuilderString[indexCounter] == ',')
                                {
                                    indexCounter = indexCounter + 1;
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Function to interpret the G part commands
        /// </summary>
        /// <param name="mCodeFullNumber">The m code full number.</param>
        /// <param name="workString">The work string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretGCode(int mCodeFullNumber, string workString, ref int indexCounter)
        {
            bool success = true;
            string errMsg;
            // Inside the header (mInitialCoord Hidden) only G90 and G91 are accepted. Any other G
            // code, for example G05 between M48 and %, ends reading with a FileReadingException.
            if (mInitialCoord == VisibilityState.Visible || mCodeFullNumber == 90 || mCodeFullNumber == 91)
            {
                switch (mCodeFullNumber)
                {
                    // G04 and G92 are accepted and leave all state unchanged.
                    case 4:
                        break;
                    case 92:
                        break;
                    case 00:               //Rapid positioning
                        {
                            mCodeGReadCommand = ColorIndex.Index16;
                            // In Right notation the X and Y handlers only update the position, in
                            // Index16 to Index19 and Index35, and no dots are made.
                            mExcellonStatusInfo.FilesNotation = SideKind.Right;
                            break;
                        }
                    case 01:               //Linear interpolation
                        {
                            mCodeGReadCommand = ColorIndex.Index17;
                            break;
                        }
                    case 02:               //Clockwise arc
                        {
                            mCodeGReadCommand = ColorIndex.Index18;
                            break;
                        }
                    case 03:               //Anti clockwise arc
                        {
                            mCodeGReadCommand = ColorIndex.Index19;
                            break;
                        }
                    case 05:               //Drill mode
                        {
                            mCodeGReadCommand = ColorIndex.Index20;
                            // Left notation, together with a tool selected by T (Index46), makes
                            // the X and Y handlers add drill hits. A T is still needed after G05,
                            // because G05 leaves the state at Index20.
                            mExcellonStatusInfo.FilesNotation = SideKind.Left;
                            break;
                        }
                    case 81:
                        {
                            mCodeGReadCommand = ColorIndex.Index23;
                            // G81 switches to Left notation only in Horizontal mode, which is set
                            // through F00A0.
                            if (mMotionCommandMode == OrientationKind.Horizontal)
                            {
                                mExcellonStatusInfo.FilesNotation = SideKind.Left;
                            }
                            break;
                        }
                    case 90:               //Absolute mode. Used in Incremental/Absolute Plotting modes.
                        {
                            mCodeGReadCommand = ColorIndex.Index26;
                            // ZerosNotation is Unlocked for G90 and Locked for G91. The X and Y
                            // handlers save it and restore it around absolute moves.
                            mExcellonStatusInfo.ZerosNotation = LockState.Unlocked;
                            break;
                        }
                    case 91:               //Incremental mode. Used in Incremental/Absolute Plotting modes.
                        {
                            mCodeGReadCommand = ColorIndex.Index27;
                            mExcellonStatusInfo.ZerosNotation = LockState.Locked;
                            break;
                        }
                    case 93:
                        {
                            // Index25 makes the X and Y handlers add values to the current
                            // position instead of replacing it.
                            mCodeGReadCommand = ColorIndex.Index25;
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                // Set so the terminate flag is already true when the exception leaves the read
                // loop.
                mTerminateReading = true;
                errMsg = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_FileFomatIncorrect);
                // Nothing in this class handles this exception; it passes out of ReadFile.
                throw new FileReadingException(errMsg);
            }
            return success;
        }


        /// <summary>
        /// Function to interpret the M part commands
        /// </summary>
        /// <param name="mCodeFullNumber">The m code full number.</param>
        /// <param name="workString">The work string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretMCode(int mCodeFullNumber, string workString, ref int indexCounter)
        {
            bool success = true;
            switch (mCodeFullNumber)
            {
                case 00:  //Program STOP
                    // In the Index0 state set by M00, X and Y set the position only in Horizontal
                    // mode.
                    mCodeGReadCommand = ColorIndex.Index0;
                    break;
                case 01:  //Program STOP
                    mCodeGReadCommand = ColorIndex.Red;
                    break;
                case 02:
                    mCodeGReadCommand = ColorIndex.Yellow;
                    break;
                case 6:
                    mCodeGReadCommand = ColorIndex.Green;
                    break;
                case 8:
                    mCodeGReadCommand = ColorIndex.Cyan;
                    // M08 also clears the flag that a second % or M25 sets.
                    mCheckAbsoluteIncreCode = false;
                    break;
                case 9:
                    // After M09 (Blue), X and Y values set the position absolutely.
                    mCodeGReadCommand = ColorIndex.Blue;
                    break;
                case 25:
                    mCodeGReadCommand = ColorIndex.Magenta;
                    mCheckAbsoluteIncreCode = true;
                    break;
                case 27:                       //Same as M08
                    {
                        // M27 acts like M08 only in Horizontal mode; otherwise it changes nothing.
                        if (mMotionCommandMode == OrientationKind.Horizontal)
                        {
                            mCodeGReadCommand = ColorIndex.Cyan;
                            mCheckAbsoluteIncreCode = false;
                        }
                        break;
                    }
                case 30:  //The "End Program" command.
                    // After M30 (White), as after M09, X and Y values set the position absolutely.
                    mCodeGReadCommand = ColorIndex.White;
                    break;

                case 48:  //Start of header
                    mCodeGReadCommand = ColorIndex.Index8;
                    // M48 reopens the header, so G codes other than G90 and G91 throw until M95 or
                    // a % is read.
                    mInitialCoord = VisibilityState.Hidden;
                    break;
                case 71:     //Metric unit                
                    mCodeGReadCommand = ColorIndex.Index10;
                    // Switches to the metric state and sets the document units labelled mm.
                    mExcellonStatusInfo.InchesMillimeters = SelectionState.Selected;
                    mShapeDocument.Units = new Unit(UnitType.Linear, 25400f, "mm");
                    break;
                case 70:       //English unit
                    {
                        // M70 takes effect only in Horizontal mode.
                        if (mMotionCommandMode == OrientationKind.Horizontal)
                        {
                            mCodeGReadCommand = ColorIndex.Index9;
                            mExcellonStatusInfo.InchesMillimeters = SelectionState.Unselected;
                            mShapeDocument.Units = new Unit(UnitType.Linear, 100f, "mils");
                        }
                        break;
                    }
                case 72:       //Inch unit
                    {
                        mCodeGReadCommand = ColorIndex.Index11;
                        mExcellonStatusInfo.InchesMillimeters = SelectionState.Unselected;
                        // Same unit state as INCH, and also sets the document units labelled mils.
                        mShapeDocument.Units = new Unit(UnitType.Linear, 100f, "mils");
                        break;
                    }
                case 95:         //End of header
                    mCodeGReadCommand = ColorIndex.Index12;
                    // M95 ends the header the same way as the first %.
                    mInitialCoord = VisibilityState.Visible;
                    break;
                case 97:
                    mCodeGReadCommand = ColorIndex.Index13;
                    break;
                case 98:
                    mCodeGReadCommand = ColorIndex.Index14;
                    break;

                case 99:
                    mCodeGReadCommand = ColorIndex.Index15;
                    break;

                default:
                    break;
            }
            return success;
        }


        /// <summary>
        /// This method interprets C command (tool size) in drill file
        /// </summary>
        /// <param name="sourceLine"></param>
        /// <param name="indexCounter"></param>
        /// <returns></returns>
        private bool InterpretCCommand(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            // Moves past the C.
            indexCounter = indexCounter + 1;

            float sourceLineFVlaueC = 0.0f;
            // A size is stored only right after T selected a tool (Index46). In "T1C0.0125",
            // 0.0125 becomes the ToolCircumference of tool N1.
            if (mCodeGReadCommand == ColorIndex.Index46)
            {
                if (mExcellonStatusInfo.ToolList.Count > 0)
                {
                    // The character after C must be a digit; a size starting with a point or minus
                    // is not read here.
                    if (Char.IsDigit(sourceLine[indexCounter]))
                    {
                        success = ReadDecimalValue(sourceLine, ref indexCounter, ref sourceLineFVlaueC);
                        if (success)
                        {
                            // The current tool and its list entry, found by name, both get the new
                            // size.
                            ToolInformation ToolParam = mExcellonStatusInfo.CurrentTool;
                            ToolParam.ToolCircumference = sourceLineFVlaueC;
                            mExcellonStatusInfo.CurrentTool = ToolParam;

                            for (int tindex = 0; tindex < mExcellonStatusInfo.ToolList.Count; tindex++)
                            {
                                ToolInformation drillInf = mExcellonStatusInfo.ToolList[tindex];
                                if (Compare(ToolParam, drillInf) == 1)
                                {
                                    mExcellonStatusInfo.ToolList[tindex] = ToolParam;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }


        /// <summary>
        /// Function to interpret the R part of the excellon drill command
        /// </summary>
        /// <param name="workString">The work string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretRCommand(string workString, ref int indexCounter)
        {
            // Index41, like Index40 from P, is a state in which X and Y values are skipped.
            mCodeGReadCommand = ColorIndex.Index41;
            bool success = true;
            indexCounter = indexCounter + 1;
            return success;
        }

        /// <summary>
        /// This method interprets F command in drill file
        /// </summary>
        /// <param name="sourceLine"></param>
        /// <param name="indexCounter"></param>
        /// <returns></returns>
        private bool InterpretFCommand(string sourceLine, ref int indexCounter)
        {
            bool success = true;
            float sourceLineFVlaueF = 0.0f;

            // F00A0 needs four characters after the F.
            if (sourceLine.Length > indexCounter + 4)
            {
                // F00A0 followed by a number sets the motion mode: a value equal to 1 selects
                // Horizontal, and any other value selects Vertical. The number passes through
                // checkAddedIntPart like every other value.
                if (ReadAorI(sourceLine, indexCounter + 1, 4) == "00A0")
                {
                    float A00A0 = 0;
                    // The cursor now rests on the last 0 of 00A0, so the value starts at the next
                    // character.
                    indexCounter = indexCounter + 4;
                    if (sourceLine.Length > indexCounter + 1 && Char.IsDigit(sourceLine[indexCounter + 1]))
                    {
                        indexCounter = indexCounter + 1;
                        success = ReadDecimalValue(sourceLine, ref indexCounter, ref A00A0);

                        if (success && A00A0 == 1)
                        {
                            mMotionCommandMode = OrientationKind.Horizontal;
                        }
                        else if (success)
                        {
                            mMotionCommandMode = OrientationKind.Vertical;
                        }
                    }
                    // With no digit after F00A0, the mode is unchanged and the dispatcher
                    // continues from the last 0.
                    return success;
                }
            }
            if (sourceLine.Length > indexCounter + 1)
            {
                // Plain F followed by a digit.
                if (Char.IsDigit(sourceLine[indexCounter + 1]))
                {
                    indexCounter = indexCounter + 1;

                    // ReadingAbsoluteIncrementalModel is set to Open while the F value is read and
                    // restored afterwards, even when no value is read.
                    ClosureState oldStatus = mExcellonStatusInfo.ReadingAbsoluteIncrementalModel;
                    mExcellonStatusInfo.ReadingAbsoluteIncrementalModel = ClosureState.Open;
                    // In Right notation, set by G00, the F value is stored as
                    // StandRelatedUnitToMilsConverter. Otherwise, with a tool selected, it becomes
                    // that tool's SpindleFeedRate.
                    if (mExcellonStatusInfo.FilesNotation == SideKind.Right)
                    {
                        success = ReadDecimalValue(sourceLine, ref indexCounter, ref sourceLineFVlaueF);

                        if (success)
                        {
                            mExcellonStatusInfo.StandRelatedUnitToMilsConverter = sourceLineFVlaueF;
                        }
                    }
                    else if (mCodeGReadCommand == ColorIndex.Index46)
                    {
                        if (mExcellonStatusInfo.ToolList.Count > 0)
                        {
                            // In any other state the F value is not read, and its digits are
                            // skipped by the dispatcher.
                            if (Char.IsDigit(sourceLine[indexCounter]))
                            {
                                float tool = 0.0f;
                                success = ReadDecimalValue(sourceLine, ref indexCounter, ref tool);
                                if (success)
                                {
                                    ToolInformation ToolParam, tempToolParam;
                                    ToolParam = mExcellonStatusInfo.CurrentTool;
                                    ToolParam.SpindleFeedRate = tool;
                                    mExcellonStatusInfo.CurrentTool = ToolParam;
                                    for (int tindex = 0; tindex < mExcellonStatusInfo.ToolList.Count; tindex++)
                                    {
                                        tempToolParam = mExcellonStatusInfo.ToolList[tindex];
                                        if (Compare(ToolParam, tempToolParam) == 1)
                                        {
                                            mExcellonStatusInfo.ToolList[tindex] = ToolParam;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    mExcellonStatusInfo.ReadingAbsoluteIncrementalModel = oldStatus;
                    return success;
                }
            }
            // An F not followed by a digit consumes only the F.
            indexCounter = indexCounter + 1;
            return success;
        }

        /// <summary>
        /// Function to interpret the X part of the excellon drill command
        /// and store it in the status information. In drill mode with a
        /// selected tool a drill hit is added.
        /// </summary>
        /// <param name="stringBuilderString">The string builder string.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool InterpretXCommand(string stringBuilderString, ref int indexCounter)
        {
            float sourceLineFVlaueX = 0.0f;
            float sourceLineFVlaueY = 0.0f;
            bool success = true;

            // A drill hit needs Left notation and a tool selected by T. With a 2.4 format in the
            // inch state, "X0015Y0025" reads 0015 as 00.1500 and 0025 as 00.2500, giving a dot at
            // (0.15, 0.25).
            if (mExcellonStatusInfo.FilesNotation == SideKind.Left && mCodeGReadCommand == ColorIndex.Index46)
            {
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    mExcellonStatusInfo.OffsetX = sourceLineFVlaueX;
                    // float.MaxValue from ReadDecimalValueofXY means no Y followed, so the earlier
                    // Y is kept. "X1.0" after "X0.0Y2.0" drills at (1, 2).
                    if (sourceLineFVlaueY != float.MaxValue)
                    {
                        mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    }
                    ixtadorDot.X = mExcellonStatusInfo.OffsetX;
                    ixtadorDot.Y = mExcellonStatusInfo.OffsetY;
                    // AddDot places the hit on the active tool layer.
                    AddDot(ixtadorDot);
                }
                return success;
            }

            // Right notation only tracks the position, and only in the motion states listed below.
            // No dot is made.
            if (mExcellonStatusInfo.FilesNotation == SideKind.Right)
            {
                switch (mCodeGReadCommand)
                {
                    case ColorIndex.Index16:
                    case ColorIndex.Index17:
                    case ColorIndex.Index18:
                    case ColorIndex.Index19:
                    case ColorIndex.Index35:
                        success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                        if (success)
                        {
                            mExcellonStatusInfo.OffsetX = sourceLineFVlaueX;
                            if (sourceLineFVlaueY != float.MaxValue)
                            {
                                mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                            }
                        }
                        break;
                    default:
                        // In other states only the X is consumed, and its digits fall to the
                        // dispatcher.
                        indexCounter = indexCounter + 1;
                        break;
                }
                return success;
            }

            // Neither drilling nor Right notation applies, so the state decides how the position
            // changes.
            if (mCodeGReadCommand == ColorIndex.Index25)
            {
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    // Index25 is relative: "X0.5" with the position at x 1 moves it to 1.5.
                    mExcellonStatusInfo.OffsetX += sourceLineFVlaueX;
                    if (sourceLineFVlaueY != float.MaxValue)
                    {
                        mExcellonStatusInfo.OffsetY += sourceLineFVlaueY;
                    }
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Index0 && mMotionCommandMode == OrientationKind.Horizontal)
            {
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    // ZerosNotation is set to Unlocked around the assignment and restored after
                    // it, so the G90 or G91 setting is kept.
                    LockState positioningMode = mExcellonStatusInfo.ZerosNotation;
                    mExcellonStatusInfo.ZerosNotation = LockState.Unlocked;
                    mExcellonStatusInfo.OffsetX = sourceLineFVlaueX;
                    mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    mExcellonStatusInfo.ZerosNotation = positioningMode;
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Blue || mCodeGReadCommand == ColorIndex.White)
            {
                // Same absolute assignment after M09 or M30.
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    LockState positioningMode = mExcellonStatusInfo.ZerosNotation;
                    mExcellonStatusInfo.ZerosNotation = LockState.Unlocked;
                    mExcellonStatusInfo.OffsetX = sourceLineFVlaueX;
                    mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    mExcellonStatusInfo.ZerosNotation = positioningMode;
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Index30)
            {
                // The ZA state adds X and Y to the position.
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    mExcellonStatusInfo.OffsetX += sourceLineFVlaueX;
                    if (sourceLineFVlaueY != float.MaxValue)
                    {
                        mExcellonStatusInfo.OffsetY += sourceLineFVlaueY;
                    }
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Index29)
            {
                // The ZC state adds X and Y to the position and also keeps the raw values.
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    mExcellonStatusInfo.OffsetX += sourceLineFVlaueX;
                    if (sourceLineFVlaueY != float.MaxValue)
                    {
                        mExcellonStatusInfo.OffsetY += sourceLineFVlaueY;
                    }
                    arcCircXOffset = sourceLineFVlaueX;
                    arcCircYOffset = sourceLineFVlaueY;
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Index31)
            {
                // Index31 sets the position absolutely, keeping the old Y when none follows.
                success = ReadDecimalValueofXY(stringBuilderString, ref sourceLineFVlaueX, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    mExcellonStatusInfo.OffsetX = sourceLineFVlaueX;
                    if (sourceLineFVlaueY != float.MaxValue)
                    {
                        mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    }
                }
            }
            else
            {
                // In any other state only the X is consumed.
                indexCounter = indexCounter + 1;
            }
            return success;
        }

        /// <summary>
        /// Function to interpret the Y part of the excellon drill command
        /// and store it in the status information. In drill mode with a
        /// selected tool a drill hit is added.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>success or failure</returns>
        private bool InterpretYCommand(string sourceLine, ref int indexCounter)
        {
            float sourceLineFVlaueY = 0.0f;
            bool success = true;

            // Same drill condition as for X. A Y on its own, such as "Y3.0" after "X1.0Y2.0",
            // drills at (1, 3).
            if (mExcellonStatusInfo.FilesNotation == SideKind.Left && mCodeGReadCommand == ColorIndex.Index46)
            {
                success = ReadDecimalValueofY(sourceLine, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    IxtadorDot ixtadorDot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    ixtadorDot.X = mExcellonStatusInfo.OffsetX;
                    ixtadorDot.Y = mExcellonStatusInfo.OffsetY;
                    AddDot(ixtadorDot);
                }
                return success;
            }

            // Right notation only updates Y, in the same motion states as X.
            if (mExcellonStatusInfo.FilesNotation == SideKind.Right)
            {
                switch (mCodeGReadCommand)
                {
                    case ColorIndex.Index16:
                    case ColorIndex.Index17:
                    case ColorIndex.Index18:
                    case ColorIndex.Index19:
                    case ColorIndex.Index35:
                        success = ReadDecimalValueofY(sourceLine, ref sourceLineFVlaueY, ref indexCounter);
                        if (success)
                        {
                            mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                        }
                        break;
                    default:
                        // In other states only the Y is consumed.
                        indexCounter = indexCounter + 1;
                        break;
                }
                return success;
            }

            // The remaining states treat Y the same way as the X handler: added in Index25,
            // absolute in Index0 (Horizontal), Blue and White, and skipped otherwise.
            if (mCodeGReadCommand == ColorIndex.Index25)
            {
                success = ReadDecimalValueofY(sourceLine, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    mExcellonStatusInfo.OffsetY += sourceLineFVlaueY;
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Index0 && mMotionCommandMode == OrientationKind.Horizontal)
            {
                success = ReadDecimalValueofY(sourceLine, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    // ZerosNotation is saved and restored around the absolute assignment, as in
                    // the X handler.
                    LockState positioningMode = mExcellonStatusInfo.ZerosNotation;
                    mExcellonStatusInfo.ZerosNotation = LockState.Unlocked;
                    mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    mExcellonStatusInfo.ZerosNotation = positioningMode;
                }
            }
            else if (mCodeGReadCommand == ColorIndex.Blue || mCodeGReadCommand == ColorIndex.White)
            {
                success = ReadDecimalValueofY(sourceLine, ref sourceLineFVlaueY, ref indexCounter);
                if (success)
                {
                    LockState positioningMode = mExcellonStatusInfo.ZerosNotation;
                    mExcellonStatusInfo.ZerosNotation = LockState.Unlocked;
                    mExcellonStatusInfo.OffsetY = sourceLineFVlaueY;
                    mExcellonStatusInfo.ZerosNotation = positioningMode;
                }
            }
            else
            {
                // The ZA, ZC and Index31 states that the X handler reads are not read here, so a
                // lone Y in those states is skipped.
                indexCounter = indexCounter + 1;
            }
            return success;
        }



        #region read charcters & numbers

        /// <summary>
        /// Reads the X value and the Y value following it.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="sourceLineOffsetX">The source line offset X.</param>
        /// <param name="sourceLineOffsetY">The source line offset Y.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>success or failure</returns>
        private bool ReadDecimalValueofXY(string sourceLine, ref float sourceLineOffsetX, ref float sourceLineOffsetY, ref int indexCounter)
        {
            bool success = false;
            sourceLineOffsetX = 0.0f;
            // float.MaxValue marks that no Y was read; callers test for it before updating
            // OffsetY.
            sourceLineOffsetY = float.MaxValue;
            // Moves past the X.
            indexCounter = indexCounter + 1;
            success = ReadDecimalValue(sourceLine, ref indexCounter, ref sourceLineOffsetX);
            if (success)
            {
                if (sourceLine.Length > indexCounter)
                {
                    // Y must follow the X digits directly. With a space between them, the Y is
                    // left to the dispatcher and handled by InterpretYCommand.
                    if (sourceLine[indexCounter] == 'Y')
                    {
                        indexCounter = indexCounter + 1;
                        success = ReadDecimalValue(sourceLine, ref indexCounter, ref sourceLineOffsetY);
                    }
                }
            }

            return success;
        }


        /// <summary>
        /// Reads the decimal values of Y.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="sourceLineOffsetY">The source line offset Y.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <returns>Success or Failure</returns>
        private bool ReadDecimalValueofY(string sourceLine, ref float sourceLineOffsetY, ref int indexCounter)
        {
            // Moves past the Y and starts from 0.
            indexCounter = indexCounter + 1;
            sourceLineOffsetY = 0.0f;
            bool success = ReadDecimalValue(sourceLine, ref indexCounter, ref sourceLineOffsetY);

            return success;
        }


        /// <summary>
        /// Reads a part of the string
        /// </summary>
        /// <param name="sourceLine"></param>
        /// <param name="startIndex"></param>
        /// <param name="strlen"></param>
        /// <returns></returns>
        private string ReadAorI(string sourceLine, int startIndex, int strlen)
        {
            string str = string.Empty;
            // Returns empty when startIndex is negative or strlen is not positive. Otherwise
            // Substring is used, so the caller must make sure the range fits, as InterpretFCommand
            // does with its length check.
            if (startIndex >= 0)
            {
                if (strlen > 0)
                {
                    str = sourceLine.Substring(startIndex, strlen);
                }
            }
            return str;
        }

        /// <summary>
        /// Function to read the string until and end character or a 
        /// seprator character is encountered.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <param name="checkStr">The output check string.</param>
        /// <returns>Success or Failure</returns>
        private bool ReadDecimalValue(string sourceLine, ref int indexCounter, ref string checkStr)
        {
            bool success = false;
            StringBuilder sb = dataStrbuilder.Clear();
            checkStr = string.Empty;
            // Only an empty line gives false. With no number at the cursor, the result is just "N"
            // and the cursor does not move.
            if (sourceLine != string.Empty)
            {
                // Every tool name gets this N prefix.
                string str = "N";
                int strCount = 0;
                for (int index = indexCounter; index < sourceLine.Length; index++)
                {
                    // A minus sign, digit or point is accepted wherever it appears in the run, so
                    // "T1-2" gives N1-2.
                    if (sourceLine[index] == '-')
                    {
                        sb = dataStrbuilder.Append('-');
                        strCount++;
                    }
                    else if (Char.IsDigit(sourceLine[index]) || sourceLine[index] == '.')
                    {
                        sb = dataStrbuilder.Append(sourceLine[index]);
                        strCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                // The cursor moves past exactly the characters taken.
                indexCounter = indexCounter + strCount;
                checkStr = str + dataStrbuilder.ToString();
                success = true;
            }
            return success;
        }


        /// <summary>
        /// Reads the value following the start character specified
        /// and returns it as a float.
        /// </summary>
        /// <param name="sourceLine">The source line.</param>
        /// <param name="indexCounter">The index counter.</param>
        /// <param name="outputDVX">The output DVX.</param>
        /// <returns></returns>
        private bool ReadDecimalValue(string sourceLine, ref int indexCounter, ref float outputDVX)
        {
            bool success = false;

            // The builder is cleared and then handed to checkAddedIntPart, which edits it in
            // place.
            dataStrbuilder.Clear();
            if (sourceLine != string.Empty)
            {
                int strCount = 0;
                outputDVX = 0.0f;
                int tempIndx = 0;
                tempIndx = indexCounter;
                // Same scan as the string overload: the run of minus signs, digits and points
                // starting at the cursor.
                for (tempIndx = indexCounter; tempIndx < sourceLine.Length; tempIndx++)
                {
                    if (sourceLine[tempIndx] == '-')
                    {
                        StringBuilder sb = dataStrbuilder.Append('-');
                        strCount++;
                    }
                    else if ((Char.IsDigit(sourceLine[tempIndx])) || (sourceLine[tempIndx] == '.'))
                    {
                        StringBuilder sb1 = dataStrbuilder.Append(sourceLine[tempIndx]);
                        strCount++;
                    }
                    else
                    {
                        break;
                    }
                }
                indexCounter = indexCounter + strCount;
                // Converts the text with the implied decimal format. A scan that took no
                // characters gives 0.
                outputDVX = checkAddedIntPart(dataStrbuilder, strCount);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Turns the scanned characters into a float. It strips one leading minus, lets
        /// getFloatValueOfXY insert the implied decimal point, parses with the invariant culture
        /// and then applies the sign again.
        /// </summary>
        private float checkAddedIntPart(StringBuilder sBuilder, int strCount)
        {
            float outputValue = 0;

            bool isNegative = false;
            
            // No characters scanned, for example an X directly followed by a letter: the value is
            // 0.
            if (strCount == 0)
            {
                return outputValue;
            }
            // Only a minus in the first position counts as the sign. A minus elsewhere makes the
            // parse below fail, and float.TryParse then gives 0.
            if (sBuilder[0] == '-')
            { 
                isNegative = true;
                StringBuilder SB = sBuilder.Remove(0, 1);
                // After this, strCount counts only digits and points and matches the builder
                // length.
                strCount--;
            }
            // Padding and the implied point apply in both the inch and the metric state. Any other
            // SelectionState value leaves the digits as written.
            if (mExcellonStatusInfo.InchesMillimeters == SelectionState.Unselected || mExcellonStatusInfo.InchesMillimeters == SelectionState.Selected)
            {
                getFloatValueOfXY(sBuilder, strCount);
            }

            // The invariant culture makes '.' the decimal separator whatever the system locale is.
            float.TryParse(sBuilder.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out outputValue);
            // Append back '-' sigh to the float value
            if (isNegative)
            {
                outputValue *= -1;
            }
            
            return outputValue;
        }

        /// <summary>
        /// Applies the IntegerPart and DecimalPart counts of dataFormatInfo to a number written
        /// without a point. The builder is edited in place.
        /// </summary>
        private void getFloatValueOfXY(StringBuilder sBuilder, int strCount)
        {
            int ndcintp = dataFormatInfo.DecimalPart;
            int ndcinteg = dataFormatInfo.IntegerPart;
            int nlngValue = ndcinteg + ndcintp;
            int nAddVal = 0;
            bool bndecp = false;

            // A number with its own decimal point is used unchanged.
            for (int j = 0; j < strCount; j++)
            {
                if (sBuilder[j] == '.')
                {
                    bndecp = true;
                    break;
                }
            }
            if (!bndecp)
            {
                // Short numbers are padded up to IntegerPart plus DecimalPart digits; longer
                // numbers are not cut.
                if (strCount < nlngValue)
                {
                    // In the inch state zeros go on the right: with a 2.4 format, "15" becomes
                    // 150000.
                    if (mExcellonStatusInfo.InchesMillimeters == SelectionState.Unselected)
                    {
                        nAddVal = sBuilder.Length;
                        for (int j = nAddVal; j < nlngValue; j++)
                        {
                            StringBuilder sb1 = sBuilder.Append('0');
                        }
                    }
                    else
                    {
                        // In the metric state zeros go on the left: with a 2.4 format, "15"
                        // becomes 000015.
                        nAddVal = nlngValue - sBuilder.Length;
                        for (int nAd = 0; nAd < nAddVal; nAd++)
                        {
                            StringBuilder sb = sBuilder.Insert(nAd, '0');
                        }
                    }
                }
                // When the number is exactly DecimalPart digits long, it is prefixed with "0.".
                // With a 0.4 format in the metric state, "15" becomes 0015 and then 0.0015.
                if (sBuilder.Length == ndcintp)
                {
                    StringBuilder sb = sBuilder.Insert(0, "0.");
                }
                else
                {
                    // Otherwise the point is placed DecimalPart digits from the right. 150000
                    // becomes 15.0000 and 000015 becomes 00.0015; "1234567" with a 2.4 format
                    // gives 123.4567.
                    StringBuilder sb = sBuilder.Insert(sBuilder.Length - ndcintp, '.');
                }
            }
        }

        /// <summary>
        /// Makes the layer named after the tool the active one, creating it and adding it to the
        /// document on first use. It always ends with a non-null active layer.
        /// </summary>
        private void SetUnit(string Name)
        {
            var isFound = false;
            var unitName = GetUnit(Name);
            mActiveIxtadorLayer = null;
            foreach (IxtadorLayer ixtadorLayer in mShapeDocument.LayerList)
            {
                // Layer names are compared ignoring case, and the first match is used.
                if (string.Equals(ixtadorLayer.LayerName, unitName, StringComparison.OrdinalIgnoreCase))
                {
                    mActiveIxtadorLayer = ixtadorLayer;
                    isFound = true;
                    break;
                }
            }


            if (!isFound)
            {
                mActiveIxtadorLayer = new IxtadorLayer();
                mActiveIxtadorLayer.LayerName = unitName;
                AddLayer(mActiveIxtadorLayer);
            }
        }



        /// <summary>
        /// Adds the dot.
        /// </summary>
        /// <param name="ixtadorDot">The ixtador dot.</param>
        /// <remarks>None</remarks>
        private void AddDot(IxtadorDot ixtadorDot)
        {
            // Before any T command there is no active layer. The last existing layer is used, or a
            // new layer Unit1 when the document has none.
            if (mActiveIxtadorLayer == null)
            {
                if (mShapeDocument.LayerList.Count == 0)
                {
                    mActiveIxtadorLayer = new IxtadorLayer();
                    mActiveIxtadorLayer.LayerName = "Unit1";
                    AddLayer(mActiveIxtadorLayer);
                }
                else
                {
                    mActiveIxtadorLayer = mShapeDocument.LayerList[mShapeDocument.LayerList.Count - 1];
                }
            }
            mActiveIxtadorLayer.ShapeList.Add(ixtadorDot);
        }


        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <returns>unit</returns>
        /// <remarks>None</remarks>
        private string GetUnit(string Name)
        {
            // Returns the name unchanged, so layer names equal tool names such as N01.
            return Name;
        }

        /// <summary>
        /// Adds the layer.
        /// </summary>
        /// <param name="mIxtadorLayer">The m ixtador layer.</param>
        /// <remarks>None</remarks>
        private void AddLayer(IxtadorLayer mIxtadorLayer)
        {
            // The layer is appended to the document's list, which AddDot also reads when choosing
            // a fallback layer.
            mShapeDocument.LayerList.Add(mIxtadorLayer);
        }

        #endregion
        #endregion

        #region IFileReader Members

        /// <summary>
        /// Sets the error information.
        /// </summary>
        /// <param name="eventArg">The event arg.</param>
        public void SetErrorInformation(ErrorInformationEventArgs eventArg)
        {
            // Must be set before reading, because ReadExcellonFileData adds its format error to
            // this object.
            erMsgInfo = eventArg;
        }
        /// <summary>
        /// Sets the terminate reading.
        /// </summary>
        /// <param name="terminate">if set to <c>true</c> [terminate].</param>
        public void SetTerminateReading(bool terminate)
        {
            // Overwritten by the reader itself: set before the line loop and cleared for each
            // line.
            mTerminateReading = terminate;
        }
        /// <summary>
        /// Sets the document.
        /// </summary>
        /// <param name="document">The document.</param>
        public void SetDocument(ShapeDocument document)
        {
            mShapeDocument = document;
        }
        /// <summary>
        /// Sets the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void SetReader(StreamReader reader)
        {
            mStreamReader = reader;
        }
        /// <summary>
        /// Sets the reader async context.
        /// </summary>
        /// <param name="context">The context.</param>
        public void SetReaderAsyncContext(FileReaderAsyncContext context)
        {
            mPrintAsyncContext = context;
        }

        public void ReadFile()
        {
            // Set the document, reader and error arguments first. The success value of
            // StartReading is discarded, and a FileReadingException reaches the caller.
            bool result = StartReading(); //returns the status of success or failure
        }

        #endregion

        #region IDispose Member
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the stream reader; the finalizer path does not touch
        /// managed objects.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (mStreamReader != null)
                        mStreamReader.Dispose();
                }
            }
            // Set on every call, so later calls do nothing.
            disposed = true;
        }
        ~ExcellonReader()
        {
            Dispose(false);
        }

        #endregion

        #region IComparer Member

        /// <summary>
        /// Casts both arguments to ToolInformation, so any other type throws InvalidCastException.
        /// It returns only 1, for names equal ignoring case, or 0, so it works as a name-equality
        /// test in the tool update loops and not as an ordering.
        /// </summary>
        public int Compare(object obj1, object obj2)
        {
            ToolInformation first = (ToolInformation)obj1;
            ToolInformation second = (ToolInformation)obj2;
            if (string.Equals(first.toolName, second.toolName, StringComparison.OrdinalIgnoreCase))
            {
                return 1;
            }

            return 0;
        }

        #endregion
    }
}
