/*
 * Turns the archive header of a marking object and its binary event-builder scripts into shape
 * commands, and expands an entity into a grid of positioned shapes. ReadHeader reads name/value
 * pairs through HeaderInfo, which decodes event scripts with ReadEventBuilder and stores the
 * digital IO settings. It then calls BeforeDigitalIO, which emits the IO writes and waits that
 * belong before marking. AfterMark must run after ReadHeader, because it resumes the same
 * digitalIOIndex step counter and adds the after-mark lists that the header filled. CreateSMDShape
 * offsets deep copies of one entity for each row and column and adds them to GlobalLaserProperties
 * in one call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice.Base;
using System.Windows;
using System.Drawing;
using System.Text;
using WinMarkProConverter.Shapes;
using WinMarkProConverter.Variables;
using WinMarkProConverter.WriteDigital;
using WinMarkProConverter.WaitIO;

using System.Windows.Forms;

namespace WinMarkProConverter
{
    /// <summary>
    /// Shared base for mark entities: keeps the event lists and digital IO settings parsed from one
    /// header and holds the per-instance unicodeFile flag used by the byte readers.
    /// </summary>
    public class BaseMarkEntity : CalculateAngle
    {
        /// <summary>
        /// Signature of the static MessageReceived event, which takes one notice string.
        /// </summary>
        public delegate void MessageReceviedHandler(string message);
        /// <summary>
        /// Static, so every subscriber receives notices from all instances, not only from the
        /// object that raised them.
        /// </summary>
        public static event MessageReceviedHandler MessageReceived;

        protected static string MKHFullFillName = "";

        /// <summary>
        /// Each event list stays null until its header property has a non-empty value; AfterMark
        /// checks for null before adding a list.
        /// </summary>
        private List<IShape> onBeforeMarkSessionList;
        private List<IShape> onBeforeMarkPieceList;
        private List<IShape> onAfterMarkPieceList;
        private List<IShape> onAfterMarkSessionList;
        private List<IShape> onAbortSessionList;

        /// <summary>
        /// Copied from the archive in ReadHeader before each property is handled; it changes how
        /// ReadString measures and skips bytes.
        /// </summary>
        bool unicodeFile = false;

        // Digital IO
        private int digitalIOIndex = 0;

        /// <summary>
        /// Each setting has two forms: the array holds one digit per pin position as written in the
        /// header string, and the int beside it holds the same digits packed into one port value by
        /// ConvertToPortValue.
        /// </summary>
        private int[] SetDigitalB4Piece { get; set; }
        private int setDigitalB4Piece = 0;

        private int[] WaitB4Piece { get; set; }
        private int waitB4Piece = 0;
        
        private int[] SetB4Mark { get; set; }
        private int setB4Mark = 0;

        private int[] WaitAfterPiece { get; set; }
       
        private int[] SetAfterMark { get; set; }
        private int setAfterMark = 0;
        //*********************************************************************************************************************
        #region Header Section

        void HeaderInfo(string strProp, string strValue, ref GlobalLaserProperties commonProp)
        {

            // Only the event and digital IO properties change state; every other property name
            // listed here, and any name not listed, is read and ignored.
            switch (strProp)
            {
                case "ObjectName":
                    break;
                case "Tag1":
                    break;
                case "Tag2":
                    break;
                case "Tag3":
                    break;
                case "Tag4":
                    break;
                case "MarkCount":
                    break;
                case "FieldOffsetX":
                    break;
                case "FieldOffsetY":
                    break;
                case "InvertXAxis":
                    break;
                case "InvertYAxis":
                    break;
                case "FieldRotation":
                    break;
                case "FieldTransformOrgX":
                    break;
                case "FieldTransformOrgY":
                    break;
                case "FieldScaleX":
                    break;
                case "FieldScaleY":
                    break;
                case "AskMarkCount":
                    break;
                case "NoCross":
                    break;
                case "MarkFile":
                    break;
                // The before-session and before-piece scripts are added to commonProp at once,
                // ahead of the entity's shapes, while the after-piece, after-session and abort
                // scripts are only stored here and added later by AfterMark.
                case "OnBeforeMarkSession":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        onBeforeMarkSessionList = new List<IShape>();
                        onBeforeMarkSessionList = ReadEventBuilder(strValue);
                        AddToGlobalClass(onBeforeMarkSessionList, ref commonProp);
                    }
                    break;

                case "OnBeforeMarkPiece":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        onBeforeMarkPieceList = new List<IShape>();
                        onBeforeMarkPieceList = ReadEventBuilder(strValue);
                        AddToGlobalClass(onBeforeMarkPieceList, ref commonProp);
                    }
                    break;

                // Stored without being added now; AfterMark adds it after the shapes.
                case "OnAfterMarkPiece":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        onAfterMarkPieceList = new List<IShape>();
                        onAfterMarkPieceList = ReadEventBuilder(strValue);
                    }
                    break;

                case "OnAfterMarkSession":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        onAfterMarkSessionList = new List<IShape>();
                        onAfterMarkSessionList = ReadEventBuilder(strValue);
                    }
                    break;

                case "OnAbortSession":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        onAbortSessionList = new List<IShape>();
                        onAbortSessionList = ReadEventBuilder(strValue);
                    }
                    break;

                // A value of eight dashes means no pins are set, so the array stays null and the
                // later IO step for it ends the digitalIOIndex chain with 99.
                case "SetDigitalBeforePiece":

                    // ConvertToPortValue below also sets digitalIOIndex to 1 when any digit is
                    // parsed, which lets BeforeDigitalIO start.
                    if (strValue != "--------")
                    {
                        SetDigitalB4Piece = ConvertToArray(strValue);
                        setDigitalB4Piece = ConvertToPortValue(strValue);

                    }
                    break;

                // Unlike the other IO properties, only the array is stored here; no port value is
                // computed and digitalIOIndex is left as it is.
                case "WaitDigitalAfterPiece":
                    if (strValue != "--------")
                    {
                        WaitAfterPiece = ConvertToArray(strValue);
                    }
                    break;

                case "SetDigitalBeforeMark":
                    if (strValue != "--------")
                    {
                        SetB4Mark = ConvertToArray(strValue);
                        setB4Mark = ConvertToPortValue(strValue);
                    }
                    break;

                case "SetDigitalAfterMark":
                    if (strValue != "--------")
                    {
                        SetAfterMark = ConvertToArray(strValue);
                        setAfterMark = ConvertToPortValue(strValue);
                    }
                    break;

                case "TrackMarkingObject":
                    break;
                case "BannerMarkingObject":
                    break;
                case "BannerInterval":
                    break;

                case "WaitDigitalBeforePiece":
                    if (strValue != "--------")
                    {
                        WaitB4Piece = ConvertToArray(strValue);
                        waitB4Piece = ConvertToPortValue(strValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads a length-prefixed string from the front of the buffer and removes the consumed
        /// bytes through the ref parameter, so successive calls walk the buffer in order.
        /// </summary>
        private string ReadString(ref byte[] byteArray)
        {
            // In unicode mode six leading bytes are dropped before the length is read.
            if (unicodeFile)
                byteArray = byteArray.Skip(6).ToArray();

            string s = "";
            int i;

            // Get length of string
            int i1 = Convert.ToInt16(byteArray[0]) << 4;
            // The length is the first byte shifted left by 4 plus the second byte; bytes 1 and 2
            // give 16 + 2 = 18.
            int i2 = Convert.ToInt16(byteArray[1]);
            i = i1 + i2;

            byteArray = byteArray.Skip(2).ToArray();

            // In unicode mode the length is doubled, so the loop below reads twice as many byte
            // pairs.
            if (unicodeFile) i *= 2;

            if (i != 0)
            {
                // Each character is built from two bytes in the same way as the length, so i
                // characters use i * 2 bytes; for bytes 4 and 1 the character code is 4 * 16 + 1 =
                // 65.
                for (int j = 0; j < i * 2; j = j + 2)
                {
                    i1 = Convert.ToUInt16(byteArray[j]) << 4;
                    i2 = Convert.ToUInt16(byteArray[j + 1]);
                    s += Convert.ToChar(i1 + i2).ToString();
                }


                // Pop the bytes used in this string
                byteArray = byteArray.Skip(i * 2).ToArray();

            }

            // Null characters are removed from the result, so padded text comes back without them.
            return s.Replace("\0", string.Empty);
        }
        
        
        /// <summary>
        /// Builds an int from the first eight bytes of the buffer, treating each byte as one 4-bit
        /// digit, then removes those eight bytes.
        /// </summary>
        private int ReadInt(ref byte[] byteArray)
        {
            int outValue = 0;

            for (int i = 0; i < 8; i++)
            {
                int shift = 0;

                // Even positions get shift i + 1 and odd positions get i - 1, so each pair is read
                // high digit first and the pairs run from least to most significant: position 0
                // shifts by 4 bits, position 1 by 0, position 2 by 12, position 3 by 8, up to
                // position 6 by 28.
                if (i % 2 == 0)
                {
                    shift = i + 1;
                }
                else shift = i - 1;

                // The digits are added rather than masked; for bytes 1, 2, 0, 0, 0, 0, 0, 0 the
                // result is (1 << 4) + 2 = 18.
                outValue = outValue + (Convert.ToUInt16(byteArray[i]) << shift * 4);
            }

            // Shift the array
            byteArray = byteArray.Skip(8).ToArray();

            return outValue;
        }
        
        
        /// <summary>
        /// Same eight-digit layout as ReadInt, but accumulated as uint, so a top digit of 8 or more
        /// gives a large positive value instead of a negative one.
        /// </summary>
        private uint ReadUInt(ref byte[] byteArray)
        {
            uint outValue = 0;

            for (int i = 0; i < 8; i++)
            {
                int shift = 0;

                if (i % 2 == 0)
                {
                    shift = i + 1;
                }
                else shift = i - 1;

                outValue = outValue + ((uint)Convert.ToUInt16(byteArray[i]) << shift * 4);
            }

            // Shift the array
            byteArray = byteArray.Skip(8).ToArray();

            return outValue;
        }

        /// <summary>
        /// Consumes a MatchDigitalState record and adds no shapes; its bytes still have to be read
        /// so that the next command in the script starts at the right offset.
        /// </summary>
        private void MatchDigitalState(ref byte[] byteArray)
        {
            // Version
            int i1 = ReadInt(ref byteArray);

            // CardID
            int i2 = ReadInt(ref byteArray);

            // Index
            int i3 = ReadInt(ref byteArray);

            // IO Mask
            int i4 = ReadInt(ref byteArray);

            int i5;
            // The timeout field is present only when the third value is above 1, so the record is
            // four or five ints long before the eight IO states.
            if (i3 > 1)
            {
                // Time out
                i5 = ReadInt(ref byteArray);
            }

            uint[] io = new uint[8];

            // IO States
            for (int i = 0; i < 8; i++)
            {
                io[i] = ReadUInt(ref byteArray);
            }


        }

        /// <summary>
        /// Reads the shared IO state block: version, card ID, a card index only when the version is
        /// above 1, then eight uint states, one per pin.
        /// </summary>
        private uint[] ReadState(ref byte[] byteArray, out int _version, out int _cardID, out int _cardIndex)
        {
            // VersionNumber
            _version = ReadInt(ref byteArray);

            // CardID
            _cardID = ReadInt(ref byteArray);

            // CardIndex
            _cardIndex = 0;
            // With version 1 the card index is absent and reported as 0, so the block is 10 values
            // long instead of 11.
            if (_version > 1)
            {
                _cardIndex = ReadInt(ref byteArray);
            }

            // IO State
            uint[] nIO = new uint[8];
            for (int i = 0; i < 8; i++)
            {
                nIO[i] = ReadUInt(ref byteArray);
            }

            return nIO;


        }

        /// <summary>
        /// Reads an IO mask and a state block, then adds one ExtendedIO write for each pin whose
        /// state is not 2.
        /// </summary>
        private void SetDigitalState(ref byte[] byteArray, ref List<IShape> iShapeList)
        {
            // IO Mask
            uint nIOMask = ReadUInt(ref byteArray);

            int _version;
            int _carID;
            int _cardIndex;
            uint[] nIO = new uint[8];
            nIO = ReadState(ref byteArray, out _version, out _carID, out _cardIndex);

            for (int i = 0; i < 8; i++)
            {
                // State 2 means the pin is left out, so no write is added for it.
                if (nIO[i] != 2u)
                {              
                    // The state is shifted to the pin's bit; state 1 on pin 3 writes 1 << 3 = 8
                    // and state 0 writes 0. Each pin gets its own WriteDigitalIO, added in pin
                    // order 0 to 7.
                    int digitalValue = (int)nIO[i] << (i);
                    iShapeList.Add(new WriteDigitalIO("ExtendedIO", digitalValue));
                }
            }
        }

        /// <summary>
        /// Reads a version and a pause time and adds a DelayShape with that time, so script pauses
        /// become delays in the shape list.
        /// </summary>
        private void DoPause(ref byte[] byteArray, ref List<IShape> iShapeList)
        {
            // Version
            int i1 = ReadInt(ref byteArray);

            // Pause Time
            int i2 = ReadInt(ref byteArray);

            iShapeList.Add(new DelayShape(i2));
        }

        /// <summary>
        /// Reads a timeout, a second int and a state block, then adds one WaitForIO on an auxiliary
        /// input for each pin whose state is not 2.
        /// </summary>
        private void WaitDigitalState(ref byte[] byteArray, ref List<IShape> iShapeList)
        {
            int timeOut = ReadInt(ref byteArray);

            // The second int, not timeOut, is what is passed to each WaitForIO below.
            int i1 = ReadInt(ref byteArray);

            int _version;
            int _cardID;
            int _cardIndex;
            uint[] nIO = new uint[8];
            nIO = ReadState(ref byteArray, out _version, out _cardID, out _cardIndex);

            for (int i = 0; i < 8; i++)
            {
                if (nIO[i] != 2u)
                {
                    string pin = string.Format("Pin.Din.Auxiliary.In{0}", new object[] { i });
                    // State 0 waits for a low level and any other state waits for a high level;
                    // state 1 on pin 5 waits for Pin.Din.Auxiliary.In5 to be high.
                    iShapeList.Add(new WaitForIO(pin, nIO[i] == 0 ? "LevelLow" : "LevelHigh", i1, 0.0f));                    
                }
            }
        }

        /// <summary>
        /// Consumes a ReadFromSerialPort record: a file name, a length and, from version 2, a
        /// timeout. No shape is added.
        /// </summary>
        private void ReadFromSerialPort(ref byte[] byteArray)
        {
            int _version = ReadInt(ref byteArray);
            // For versions other than 1 and 2 only the version int is consumed before returning.
            if (_version != 1 && _version != 2) return;

            string fileName = ReadString(ref byteArray);
            int nLength = ReadInt(ref byteArray);

            int nTimeOut = 0;
            if (_version > 1)
                nTimeOut = ReadInt(ref byteArray);
        }

        /// <summary>
        /// Reads a version, two strings and an int in that order and adds nothing.
        /// </summary>
        private void AskUserInput(ref byte[] byteArray)
        {
            int version = ReadInt(ref byteArray);
            string _esc = ReadString(ref byteArray);
            string _sec = ReadString(ref byteArray);
            int _scb = ReadInt(ref byteArray);
        }

        /// <summary>
        /// Versions 1 and 2 both read one string; any other version consumes only the version int.
        /// </summary>
        private void AssignDate(ref byte[] byteArray)
        {
            int verNum = ReadInt(ref byteArray);

            string myString;
            switch (verNum)
            {
                case 1:
                    myString = ReadString(ref byteArray);
                    break;

                case 2:
                    myString = ReadString(ref byteArray);
                    break;
            }
        }
 
        /// <summary>
        /// Consumes the version and five strings of a CallDLLFunc record without adding a shape.
        /// </summary>
        private void CallDLLFunc(ref byte[] byteArray)
        {
            int version = ReadInt(ref byteArray);

            string path = ReadString(ref byteArray); //fname:
            string srcFunc = ReadString(ref byteArray); //srcfunction:
            string destFunc = ReadString(ref byteArray); //destfunction:
            string param = ReadString(ref byteArray); //params:
            string rst = ReadString(ref byteArray); //resultsto:
        }

        /// <summary>
        /// Consumes no bytes, so the next command is read straight after the beep command's header
        /// strings.
        /// </summary>
        private void DoBeep(ref byte[] byteArray)
        {
        }
        /// <summary>
        /// Reads two ints, a version and one value, and adds nothing.
        /// </summary>
        private void IncSerial(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);

            int i2 = ReadInt(ref byteArray);

        }

        /// <summary>
        /// Reads a version int followed by a full state block and adds nothing.
        /// </summary>
        private void MarkingHeadOn(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);

            int _version;
            int _carID;
            int _cardIndex;
            uint[] nIO = new uint[8];
            nIO = ReadState(ref byteArray, out _version, out _carID, out _cardIndex);                      
        
        }

        /// <summary>
        /// Reads a version and a file name string, plus a starting line int from version 2 on.
        /// </summary>
        private void ReadLineFromFile(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);

            string s2 = ReadString(ref byteArray);

            if (i1 >= 2)
            {
                // Starting line
                int i3 = ReadInt(ref byteArray);
            }
        }

        /// <summary>
        /// Reads a version int followed by a full state block and adds nothing.
        /// </summary>
        private void ReadyStatus(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);

            int _version, _cardID, _cardIndex;
            uint[] nIO = new uint[8];
            nIO = ReadState(ref byteArray, out _version, out _cardID, out _cardIndex);

        }

        /// <summary>
        /// Only a version int follows the command's header strings.
        /// </summary>
        private void RestoreProperty(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);
        }

        /// <summary>
        /// Only a version int follows the command's header strings.
        /// </summary>
        private void SaveProperty(ref byte[] byteArray)
        {
            // Version Number
            int i1 = ReadInt(ref byteArray);

        }

        /// <summary>
        /// Decodes an event script from a header value into shapes. Each character becomes a byte
        /// lowered by 65, three uint headers are read, and the third is used as the command count.
        /// Each command has a name and two strings and is then passed to its handler, which
        /// consumes the rest of its record. The order of calls matters because every reader takes
        /// bytes off the front of the same buffer.
        /// </summary>
        private List<IShape> ReadEventBuilder(string strValue)
        {
            List<IShape> shapeList = new List<IShape>();

            byte[] byteArray = new byte[strValue.Length];

            // The byte count comes from Encoding.Default, while the loop below runs over the
            // character count, so the two only match when each character encodes to one byte.
            byteArray = Encoding.Default.GetBytes(strValue);

            // Decode string
            for (int i = 0; i < strValue.Length; i++)
            {
                // Subtracting 65 maps 'A' to 0 through 'P' to 15, which fits the 4-bit digits that
                // ReadInt and ReadString expect; bytes below 65 wrap around past 255 because of
                // the byte cast.
                byteArray[i] = (byte)(byteArray[i] - 65);
            }

            // The first two header values are read only to move past them.
            uint eventBuilderMagicNumber = ReadUInt(ref byteArray);

            // Min-cad version
            uint nMinCadVer = ReadUInt(ref byteArray);

            // sc-cad version
            uint nScCadVer = ReadUInt(ref byteArray);

            // Read command total
            while (nScCadVer != 0)
            {
                // The two strings after the command name are read and not used, but reading them
                // is needed to reach the command's own fields.
                string commandName = ReadString(ref byteArray);
                string stringA2 = ReadString(ref byteArray);
                string stringA3 = ReadString(ref byteArray);

                switch (commandName)
                {
                    case "SetDigitalState":
                        SetDigitalState(ref byteArray, ref shapeList);
                        break;

                    case "WaitDigitalState":
                        WaitDigitalState(ref byteArray, ref shapeList);
                        break;

                    case "DoPause":
                        DoPause(ref byteArray, ref shapeList);
                        break;

                    case "MatchDigitalState":
                        MatchDigitalState(ref byteArray);
                        break;

                    case "SaveProperty":
                        SaveProperty(ref byteArray);
                        break;

                    case "ReadyStatus":
                        ReadyStatus(ref byteArray);
                        break;

                    case "ReadLineFromFile":
                        ReadLineFromFile(ref byteArray);
                        break;
                    case "MarkingHeadOn":
                        MarkingHeadOn(ref byteArray);
                        break;
                    case "IncSerial":   // Apply IncSerial property
                        IncSerial(ref byteArray);
                        break;
                    case "DoBeep":
                        DoBeep(ref byteArray);
                        break;
                    case "CallDLLFunc":
                        CallDLLFunc(ref byteArray);
                        break;
                    case "AssignDate":
                        AssignDate(ref byteArray);
                        break;
                    case "ReadFromSerialPort":
                        ReadFromSerialPort(ref byteArray);
                        break;

                    // An unknown command name stops decoding and returns the shapes gathered so
                    // far, because its record length is not known and later commands could not be
                    // found.
                    default:
                        return shapeList;
                }

                // Counts down the commands named in the third header value; a count of 0 returns
                // an empty list.
                nScCadVer = nScCadVer - 1;
            }

            return shapeList;
        }
        
        /// <summary>
        /// Packs a header pin string into an int, with the first character as bit 0; "01001000"
        /// gives 2 + 16 = 18.
        /// </summary>
        int ConvertToPortValue(string strValue) 
        {
            int chValue = 0;
            int i = 0;
            while (i < strValue.Length)
            {
                try
                {
                    // Characters that are not digits throw inside Convert.ToInt16 and are skipped,
                    // so dashes add nothing; a digit above 1 still adds digit times 2^i.
                    chValue += (int)(Convert.ToInt16(strValue.Substring(i, 1)) * Math.Pow(2, i));
                    // Any parsed digit sets the IO step counter to 1, so even a string of zeros
                    // starts the chain in BeforeDigitalIO.
                    digitalIOIndex = 1;
                }
                catch
                {
                }
                i++;
            }

            return chValue;
        }
        /// <summary>
        /// Splits a pin string into one int per character, with the same length as the string.
        /// </summary>
        int[] ConvertToArray(string strValue)
        {
            int[] strCharValue = new int[strValue.Length];
            int i = 0;
            while (i < strValue.Length)
            {
                try
                {
                    strCharValue[i] = Convert.ToInt16(strValue.Substring(i, 1));
                }
                catch
                {
                    // Non-digit characters become 0, so "1-1" gives {1, 0, 1}.
                    strCharValue[i] = 0;
                }
                i++;
            }

            return strCharValue;
        }

        /// <summary>
        /// Step machine over digitalIOIndex that adds the before-piece IO shapes in a fixed order:
        /// set outputs before the piece, wait on inputs, then set outputs before marking.
        /// </summary>
        void BeforeDigitalIO(ref GlobalLaserProperties commonProp)
        {

            while (true)
            {
                // With index 0 (no IO value parsed) the default case returns at once. A successful
                // step moves to the next case, and a missing setting jumps to 99, which also
                // returns. When all three are present the index ends at 4, the first step
                // AfterMark handles.
                switch (digitalIOIndex)
                {
                    case 1:
                        {
                            if (SetDigitalB4Piece != null)
                            {
                                commonProp.AddIShape(new WriteDigitalIO("ExtendedIO", setDigitalB4Piece));
                                digitalIOIndex++;
                            }
                            else
                            {
                                // Jumping to 99 also stops the after-mark steps, because AfterMark
                                // only acts on 4 and 5.
                                digitalIOIndex = 99;
                            }

                            break;
                        }
                    case 2:
                        {
                            if (WaitB4Piece != null)
                            {
                                for (int i = 0; i < WaitB4Piece.Length; i++)
                                {
                                    string pin = string.Format("Pin.Din.Auxiliary.In{0}", new object[] { i });
                                    // Only pins whose digit is non-zero get a wait; "00100000"
                                    // waits on Pin.Din.Auxiliary.In2 alone.
                                    if (WaitB4Piece[i] != 0)
                                    {

                                        // Header-driven waits always wait for a high level with a
                                        // fixed third argument of 10.
                                        commonProp.AddIShape(new WaitForIO(pin, "LevelHigh", 10, 0.0f));
                                    }
                                }
                                digitalIOIndex++;
                            }
                            else
                            {
                                digitalIOIndex = 99;
                            }
                            break;
                        }
                    case 3:
                        {
                            if (SetB4Mark != null)
                            {
                                commonProp.AddIShape(new WriteDigitalIO("ExtendedIO", setB4Mark));
                                digitalIOIndex++;
                            }
                            else
                            {
                                digitalIOIndex = 99;
                            }
                            break;
                        }

                    default:
                        return;

                }
            }
        }

        /// <summary>
        /// Adds every shape of the list to commonProp one at a time, in list order.
        /// </summary>
        void AddToGlobalClass(List<IShape> iLists, ref GlobalLaserProperties commonProp)
        {
            for (int i = 0; i < iLists.Count; i++)
            {
                commonProp.AddIShape(iLists[i]);
            }
        }

        /// <summary>
        /// Reads the magic number and property count, then passes each name/value pair to
        /// HeaderInfo, and at the end adds the before-piece IO shapes.
        /// </summary>
        protected void ReadHeader(Archive ar, ref GlobalLaserProperties commonProp)
        {
            // Mk object magic number(not in use)
            int nMagicNumber;
            ar.Read(out nMagicNumber);

            // Property total 
            int nPropTotal;
            ar.Read(out nPropTotal);

            // A negative or zero count reads no pairs, though BeforeDigitalIO still runs.
            for (int i = 0; i < nPropTotal; i++)
            {
                // Prop name//Prop Value
                unicodeFile = ar.isUnicodeFile;

                string strProp;
                ar.Read(out strProp);

                string strValue;
                ar.Read(out strValue);

                HeaderInfo(strProp, strValue, ref commonProp);
            }

            // Runs after all pairs so that every IO setting is known first, whatever order the
            // properties come in.
            BeforeDigitalIO(ref commonProp);
        }

        /// <summary>
        /// Adds the after-mark content in a fixed order: after-piece script, after-session script,
        /// abort script, then the after-piece IO steps.
        /// </summary>
        protected void AfterMark(ref GlobalLaserProperties commonProp)
        {           
            // The lists are only read, not cleared, so calling this again adds them again.
            if (onAfterMarkPieceList != null)
            {
                AddToGlobalClass(onAfterMarkPieceList, ref commonProp);
            }

            if (onAfterMarkSessionList != null)
            {
                AddToGlobalClass(onAfterMarkSessionList, ref commonProp);
            }

            if (onAbortSessionList != null)
            {
                AddToGlobalClass(onAbortSessionList, ref commonProp);
            }

            // Continues the counter left by BeforeDigitalIO: from 4 it adds the input waits and
            // moves to 5, then the output write and moves to 6, which returns. Any other value
            // returns at once, so these steps run only when all three before-mark settings were
            // present.
            while (true)
            {
                switch (digitalIOIndex)
                {
                    
                    // Same rule as the before-piece wait: a high-level wait for each non-zero pin
                    // digit.
                    case 4:
                        {
                            if (WaitAfterPiece != null)
                            {
                                for (int i = 0; i < WaitAfterPiece.Length; i++)
                                {
                                    string pin = string.Format("Pin.Din.Auxiliary.In{0}", new object[] { i });
                                    if (WaitAfterPiece[i] != 0)
                                    {

                                        commonProp.AddIShape(new WaitForIO(pin, "LevelHigh", 10, 0.0f));
                                    }
                                }
                                digitalIOIndex++;
                            }
                            else
                            {
                                // A missing wait setting also skips the after-mark output write in
                                // case 5.
                                digitalIOIndex = 99;
                            }
                            break;
                        }
                    case 5:
                        {
                            if (SetAfterMark != null)
                            {
                                commonProp.AddIShape(new WriteDigitalIO("ExtendedIO", setAfterMark));
                                digitalIOIndex++;
                            }
                            else
                            {
                                digitalIOIndex = 99;
                            }
                            break;
                        }

                    default:
                        return;

                }
            }
        }

        /// <summary>
        /// Reads a magic number and a property count, then hands each name/value pair to
        /// commonProp.SaveProperties together with the command and its laser properties.
        /// </summary>
        protected void ReadPropertyList(Archive ar, ICommand iCommand, LaserProperties laserProp, ref GlobalLaserProperties commonProp)
        {
            int nMagicNumber;
            ar.Read(out nMagicNumber);

            // Property total 
            int nPropTotal;
            ar.Read(out nPropTotal);

            for (int i = 0; i < nPropTotal; i++)
            {
                // Prop name/Prop Value
                string strProp;
                ar.Read(out strProp);

                string strValue;
                ar.Read(out strValue);

                // Pairs are handed over in file order, so a later pair with the same name comes
                // after an earlier one.
                commonProp.SaveProperties(strProp, strValue, iCommand, laserProp);
            }
        }

        /// <summary>
        /// Reads two ints from the archive and returns the second as the sub-version; the first is
        /// read only to move past it.
        /// </summary>
        protected int ReadSubVersion(Archive ar, MagicNumber nMagicNumber)
        {
            int ii;
            ar.Read(out ii);

            // Read the sub-version number
            int nVersion;
            ar.Read(out nVersion);

            return nVersion;
        }

        /// <summary>
        /// Recognises the text and barcode property names, and every case, like any unknown name,
        /// leaves all state unchanged.
        /// </summary>
        protected void TextAndBarcodeProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "AutoTextType":
                    break;
                case "AutoTextWithinArray":
                    break;
                case "FixedToPosition":
                    break;
                case "AutotextWithoutMarking":
                    break;
                case "FromEntity":
                    break;
                case "ExecuteAutoTextWhen":
                    break;
                case "AssignUIDFormat":
                    break;
                case "AssignDateFormat":
                    break;
                case "ShiftCodes":
                    break;
                case "TimeOffset:Days":
                    break;
                case "TimeOffset:Hours":
                    break;
                case "TimeOffset:Minutes":
                    break;
                case "SerialNumberMask":
                    break;
                case "SerialNumberDelta":
                    break;
                case "SerialPieceStep":
                    break;
                case "HexadecimalCount":
                    break;
                case "AskStartingSerial":
                    break;
                case "SaveLastSerial":
                    break;
                case "DatabaseSource":
                    break;
                case "DatabaseTable":
                    break;
                case "DatabaseColumn":
                    break;
                case "DatabaseSortColumn":
                    break;
                case "DatabaseSortOrder":
                    break;
                case "DatabaseStartRow":
                    break;
                case "SaveLastStartRow":
                    break;
                case "SaveLastStartRowName":
                    break;
                case "SaveSerialName":
                    break;
                case "CurrentSavedValue":
                    break;
                case "SnInterval":
                    break;
                case "SnMonth":
                    break;
                case "SnDay":
                    break;
                case "SnWeek":
                    break;
                case "SnHour":
                    break;
                case "SnMin":
                    break;
                case "TextSourceFilename":
                    break;
                case "TextFromComPort":
                    break;
                case "ComPortTimeout":
                    break;
                case "ComPortClose":
                    break;
                case "TextUserPrompt":
                    break;
                case "AutoTextFileWrap":
                    break;

            }
        }

        /// <summary>
        /// Expands one entity into ArrayRows × ArrayColumns shapes. Each cell gets a deep copy
        /// moved by a grid offset rotated by the array angle, and all shapes are added to
        /// commonProp in one call at the end. A throw partway through adds none of them.
        /// </summary>
        protected void CreateSMDShape(ICommand iC, ref GlobalLaserProperties commonProp)
        {
            List<IShape> iShapeList = new List<IShape>();
            // With zero rows or columns no shape is built and commonProp is left unchanged.
            for (int i = 0; i < iC.ArrayRows; i++)
            {
                for (int j = 0; j < iC.ArrayColumns; j++)
                {
                    float arrayAngle = 0;
                    // The angle is in degrees in the command and is negated and turned into
                    // radians; the first cell keeps 0, and its offset is 0 either way because Px
                    // and Py are both 0.
                    if (j==0 && i==0) arrayAngle = 0;
                    else arrayAngle = -iC.ArrayAngle * (float)Math.PI / 180;
                    // Columns step along +X and rows along −Y; with row spacing 5 the third row (i
                    // = 2) sits at Py = −10.
                    float Px = j * iC.ColumnSpacing;
                    float Py = -i * iC.RowSpacing;

                    // Standard 2D rotation of (Px, Py); with column spacing 10 and ArrayAngle 90,
                    // cell i = 0, j = 1 gives an angle of −π/2, so xOffset ≈ 0 and yOffset = 10 ×
                    // sin(−π/2) = −10.
                    float arrayXOffset = (Px * (float)Math.Cos(arrayAngle) - Py * (float)Math.Sin(arrayAngle));
                    float arrayYOffset = (Py * (float)Math.Cos(arrayAngle) + Px * (float)Math.Sin(arrayAngle));

                    switch (iC.CommandType)
                    {
                        case MagicNumber.Barcode2DMagicNumber:
                            // Each case casts iC to the entity class that matches the command
                            // type, so CommandType and the runtime class must agree or the cast
                            // throws.
                            TwoDBarcodeEntity barcode2D = (TwoDBarcodeEntity)iC;
                            List<float> Point1 = new List<float>();
                            TwoDBarcodeEntity barcode2D_copys = barcode2D.DeepCopy();
                            Point1.Add(barcode2D.Location[0] + arrayXOffset);
                            Point1.Add(barcode2D.Location[1] + arrayYOffset);
                            Point1.Add(0.0f);
                            barcode2D_copys.Location =Point1;
                            switch (barcode2D.TwoDBarCodeStyle)
                            {
                                case TwoDBarCode.DataMatrix:
                                    {
                                        iShapeList.Add(new DataMatrixBarcode(barcode2D_copys));
                                        break;
                                    }
                                case TwoDBarCode.QRCode:
                                    {
                                        iShapeList.Add(new QRCodeCommand(barcode2D_copys));
                                        break;
                                    }
                                case TwoDBarCode.MicroQRCode:
                                    {
                                        iShapeList.Add(new MicroQRBarcode(barcode2D_copys));
                                        OnMessageReceived("MicroQRCode is not viewable on a canvas!");
                                        break;
                                    }
                                default:
                                    {
                                        // An unsupported 2D style throws and ends the whole
                                        // expansion, so shapes already built for earlier cells are
                                        // not added.
                                        throw new Exception(string.Format("Barcode2D - ({0}) is not supported!", barcode2D.TwoDBarCodeStyle.ToString()));
                                    }
                            }
                            break;
                        case MagicNumber.ArcMagicNumber:
                            ArcEntity arc = (ArcEntity)iC;
                            // Unequal major and minor lengths select the elliptical variants.
                            bool isEC = arc.Major_Length != arc.Minor_Length;
                            ArcEntity arc_copys = arc.DeepCopy();
                            List<float> Point2 = new List<float>();
                            Point2.Add(arc.Center[0] + arrayXOffset);
                            Point2.Add(arc.Center[1] + arrayYOffset);
                            Point2.Add(0.0f);
                            arc_copys.Center = Point2;
                            // A sweep of exactly 0 is a full closed figure (ellipse or circle);
                            // any other sweep gives an arc.
                            if (arc.Sweep_Angle == 0f)
                            {
                                if (isEC) iShapeList.Add(new EllipseWM(arc_copys));
                                else iShapeList.Add(new CircleWM(arc_copys));
                            }
                            else
                            {
                                if (isEC) iShapeList.Add(new EllipticalArcWM(arc_copys));
                                else iShapeList.Add(new ArcWM(arc_copys));
                            }
                            break;
                        case MagicNumber.BarcodeMagicNumber:
                            BarcodeEntity barcode = (BarcodeEntity)iC;
                            List<float> Point3 = new List<float>();
                            BarcodeEntity barcode_copys = barcode.DeepCopy();
                            Point3.Add(barcode.Location[0] + arrayXOffset);
                            Point3.Add(barcode.Location[1] + arrayYOffset);
                            Point3.Add(0.0f);
                            barcode_copys.Location =Point3;
                            switch (barcode.BarcodeStyle)
                            {
                                case LinearBarcodeWMType.UPCA:
                                case LinearBarcodeWMType.UPCE:
                                case LinearBarcodeWMType.EAN13:
                                case LinearBarcodeWMType.EAN8:
                                case LinearBarcodeWMType.Code39:
                                case LinearBarcodeWMType.Code2Of5Interleaved:
                                case LinearBarcodeWMType.Code128:
                                case LinearBarcodeWMType.Codabar:
                                case LinearBarcodeWMType.MSI:
                                case LinearBarcodeWMType.Code93:
                                case LinearBarcodeWMType.Code93FullASCII:
                                case LinearBarcodeWMType.Code128A:
                                case LinearBarcodeWMType.Code128B:
                                case LinearBarcodeWMType.Code128C:
                                    iShapeList.Add(new LinearBarcodeWM(barcode_copys));
                                    break;
                                default:
                                    throw new Exception(string.Format("Barcode - ({0}) is not supported!", barcode.BarcodeStyle.ToString()));
                            }

                            break;
                        case MagicNumber.BitMapMagicNumber:
                            // The copy's location is rebuilt from the original's location plus the
                            // offset, with Z set to 0.
                            BitmapEntity raster = ((BitmapEntity)iC).DeepCopy();
                            List<float> Point4 = new List<float>();
                            Point4.Add(((BitmapEntity)iC).Location[0] + arrayXOffset);
                            Point4.Add(((BitmapEntity)iC).Location[1] + arrayYOffset);

                            Point4.Add(0.0f);
                            raster.Location = Point4;
                            iShapeList.Add(new RasterWM(raster));
                            OnMessageReceived("Bitmap Entity is not viewable on a canvas!");
                            break;
                        // Group entities produce no shape here.
                        case MagicNumber.GroupMagicNumber:
                            break;
                        case MagicNumber.PolyMagicNumber:
                            PolylineEntity linePolygon = (PolylineEntity)iC;
                            PolylineEntity polyline_copys = linePolygon.DeepCopy();
                            List<Point3D> tempPoint3D = new List<Point3D>();

                            // Each point is rebuilt from the original with the offset added; Z is
                            // left at the Point3D default rather than copied.
                            for (int k = 0; k<polyline_copys.ListOfPoint3D.Count; k++) {
                                Point3D tempPoint = new Point3D();
                                tempPoint.X = linePolygon.ListOfPoint3D[k].X + arrayXOffset;
                                tempPoint.Y = linePolygon.ListOfPoint3D[k].Y + arrayYOffset;
                                tempPoint3D.Add(tempPoint);
                            }

                            polyline_copys.ListOfPoint3D=tempPoint3D;

                            // A closed shape with four nodes becomes a rectangle, and its
                            // lower-left corner is moved by the same offset as its points; all
                            // other node counts become a polyline.
                            if (linePolygon.NumberOfNode == 4 && linePolygon.Is_closed)
                            {
                                polyline_copys.Lower_Left[0] += arrayXOffset;
                                polyline_copys.Lower_Left[1] += arrayYOffset;
                                iShapeList.Add(new RectangleWM(polyline_copys));
                            }
                            else if (linePolygon.NumberOfNode == 2)
                                iShapeList.Add(new PolylineWM(polyline_copys));
                            else
                            {
                                iShapeList.Add(new PolylineWM(polyline_copys));
                            }

                            break;
                        case MagicNumber.SpotMagicNumber:
                            SpotEntity spot = (SpotEntity)iC;
                            SpotEntity spot_copys = spot.DeepCopy();
                            // Only the first point of the spot is used, and the copy gets a new
                            // one-point list with Z at 0.
                            float x = spot.ListOfPoint3D[0].X + arrayXOffset;
                            float y = spot.ListOfPoint3D[0].Y + arrayYOffset;
                            spot_copys.ListOfPoint3D = new List<Point3D>();
                            spot_copys.ListOfPoint3D.Add(new Point3D(x, y, 0.0f));
                            iShapeList.Add(new DotWM(spot_copys));
                            break;
                        // SurfacePlane only raises a notice and adds no shape.
                        case MagicNumber.SurfacePlaneMagicNumber:
                            OnMessageReceived("SurfacePlane does not support!");
                            break;
                        case MagicNumber.TextMagicNumber:
                            TextEntity textEntity = (TextEntity)iC;
                            TextEntity textEntity_copys = textEntity.DeepCopy();
                            List<float> textLocation = new List<float>();
                            List<float> CenterOfShape = new List<float>();
                            textLocation.Add(textEntity.Location[0] + arrayXOffset);
                            textLocation.Add(textEntity.Location[1] + arrayYOffset);
                            textLocation.Add(0.0f);
                            CenterOfShape.Add(textEntity.CenterOfShape[0] + arrayXOffset);
                            CenterOfShape.Add(textEntity.CenterOfShape[1] + arrayYOffset);
                            CenterOfShape.Add(0.0f);
                            textEntity_copys.CenterOfShape = CenterOfShape;
                            textEntity_copys.Location = textLocation;
                            if (textEntity.LineCount>1 && textEntity.TextRadius!=0.0f)
                            {
                                for (int l=textEntity.LineCount; l>0; l--)
                                {
                                    iShapeList.Add(textEntity.MultiText(textEntity_copys, l));
                                    OnMessageReceived("PathText Entity is not viewable on a canvas!");
                                }
                            }
                            else
                            {
                                if (textEntity.TextRadius != 0.0f)
                                {
                                    iShapeList.Add(new PathTextWM(textEntity_copys));
                                    OnMessageReceived("PathText Entity is not viewable on a canvas!");
                                }
                                else iShapeList.Add(new TextWM(textEntity_copys));
                            }

                            break;
                        case MagicNumber.VectorImportMagicNumber:
                            VectImpEntity vector = (VectImpEntity)iC;
                            // A new outer list is made, and the offset is added to the X and Y of
                            // each point in it by position.
                            List<List<float>> tempPoints = new List<List<float>>(vector.Points);
                            int order = 0;
                            tempPoints.ForEach(
                                delegate(List<float> tempList) {
                                    tempPoints[order][0] += arrayXOffset;
                                    tempPoints[order][1] += arrayYOffset;
                                    order++;
                                }
                                );


                            // Closed vector data is split into loops: each loop runs from a start
                            // point up to the next point equal to it in X, Y and Z, the repeated
                            // point is left out, and the next loop starts at the point after it.
                            if (vector.Is_closed)
                                {
                                int iPoint = 0;
                                for (int j1 = 0; j1 < tempPoints.Count; j1++)
                                {
                                    // j1 != 0 stops the start point from matching itself when a
                                    // loop begins at index 0.
                                    if (tempPoints[iPoint][0] == tempPoints[j1][0] && j1!=0 &&
                                        tempPoints[iPoint][1] == tempPoints[j1][1] &&
                                        tempPoints[iPoint][2] == tempPoints[j1][2])
                                    {
                                        // For points A B C A D E F D, the first match at j1 = 3
                                        // copies A B C, and the second, at j1 = 7, copies D E F.
                                        List<float>[] copy = new List<float>[j1-iPoint];
                                        tempPoints.CopyTo(iPoint, copy, 0, j1-iPoint);
                                        iShapeList.Add(new PolylineWM(copy.ToList(), true, vector.Laser_Properties));
                                        // Setting j1 to the point after the closing one lets the
                                        // loop increment move it one further, so the new start
                                        // point is not compared with itself.
                                        iPoint=j1=j1+1;
                                    }
                                }
                                   
                            }
                            else
                            {
                                // Open vector data is read as pairs of points, each pair becoming
                                // one line: (0, 1), (2, 3) and so on.
                                for (int j2 = 0; j2 < tempPoints.Count; j2 = j2 + 2)
                                {
                                    iShapeList.Add(new LineWM(tempPoints[j2], tempPoints[j2 + 1], vector.Laser_Properties));
                                }
                            }
                            // Clears only the outer list made above.
                            tempPoints.Clear();

                            break;
                        default:
                            throw new Exception("Error - Do not support this enity!");
                    }
                }           
            }
            // The check skips the call when the expansion produced nothing, for example for
            // groups, SurfacePlane or an empty grid.
            if (iShapeList.Count != 0)
            {
                commonProp.AddIShape(iShapeList);
            }
        }

        /// <summary>
        /// Raises the static MessageReceived event with a newline appended, and does nothing when
        /// no handler is subscribed.
        /// </summary>
        protected virtual void OnMessageReceived(string strMessage)
        {
            if (MessageReceived != null)
            {
                MessageReceived(strMessage + Environment.NewLine);
            }
        }

        #endregion
    }
}
