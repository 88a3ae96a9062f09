/*
 * Turns one mark entity read from an archive into the program's own command data. ReadHeader reads
 * name/value pairs, decodes the binary-encoded digital I/O values into lists of IShape port
 * commands, and appends them to a GlobalLaserProperties. ReadPropertyList and LoadProperties map
 * laser parameters into a LaserPropertyHolder and pass unknown names to a virtual hook. The
 * encoded values are walked by small readers that each consume bytes from the front of one array
 * passed by ref, so the order of the reads defines the byte layout. A stage counter links
 * ReadHeader and AfterMark: ReadHeader emits the before-piece and before-mark commands and leaves
 * the counter at 3 or 4, and AfterMark resumes from there, so ReadHeader must run first.
 */
using Archive = WinMarkProConverter.Archive;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ScanMaster.ViewModel.WinMarkProConverter
{
    /// <summary>
    /// Holds per-entity parse state (the unicode flag, the stage counter and the decoded lists) in
    /// instance fields; no shown method resets them, so each header/after-mark sequence works on
    /// whatever the instance already holds.
    /// </summary>
    public class BaseMarkEntity : CalculateAngle
    {
        public delegate void MessageReceviedHandler(string message);
        /// <summary>
        /// Static, so one subscriber list is shared by every instance; each message arrives with a
        /// newline appended by OnMessageReceived.
        /// </summary>
        public static event MessageReceviedHandler MessageReceived;
        /// <summary>
        /// Copied from the archive in ReadHeader before any value is decoded; when true,
        /// getBitDataFromArchive skips one leading byte and doubles the string length it reads.
        /// </summary>
        bool Is_Unicodefile = false;
        /// <summary>
        /// Stage counter, 0 after construction: stages 0 to 2 are handled by PutPropertyToGP,
        /// stages 3 and 4 by AfterMark, and any value of 5 or more ends both loops.
        /// </summary>
        int subDelayProp;
        /// <summary>
        /// These three values are the OutportPortion values emitted at stages 0, 2 and 4; ints
        /// default to 0.
        /// </summary>
        int setValueB4Piece;
        int setValueB4Mark;
        int setValueAfterMark;
        /// <summary>
        /// A non-null array enables its stage; for the two wait arrays, each nonzero element at
        /// index i adds an input wait on "State" plus i as two digits.
        /// </summary>
        private int[] SetDigitalB4Piece { get; set; }
        private int[] WaitB4Piece { get; set; }
        private int[] SetB4Mark { get; set; }
        private int[] WaitAfterPiece { get; set; }
        private int[] SetAfterMark { get; set; }
        protected static string MKHFullFillName = "";

        String mobjName;
        LaserPropertyHolder laserPropertyHolder;

        /// <summary>
        /// Lists decoded from the two set-output header values; their commands are added to the
        /// global properties as soon as they are decoded.
        /// </summary>
        List<IShape> CDsSetDigitalB4Piece;
        List<IShape> CDsSetDigitalAfterPiece;

        /// <summary>
        /// The next five strings keep header values exactly as read, with no decoding.
        /// </summary>
        protected string WaitBeforePiece;

        protected string SetDigitalBeforePiece;

        protected string SetDigitalBeforeMark;

        protected string SetDigitalAfterMark;

        protected string WaitDigitalAfterPiece;
        /// <summary>
        /// Wait lists decoded in ReadHeader but appended only later, by AfterMark.
        /// </summary>
        private List<IShape> CDsWaitAfterPieceB4SetAfterMark, CDsWaitMarkingEnd, CDsWaitAfterPieceMarked;


        /// <summary>
        /// Creating the holder here lets PickProperty assign laser values without a null check.
        /// </summary>
        public BaseMarkEntity()
        {
            this.laserPropertyHolder = new LaserPropertyHolder();
        }

        /// <summary>
        /// Runs stages 0 to 2 of the counter and stops at the first stage the switch does not
        /// handle. Trace with every array non-null: 0 adds the before-piece outport and moves to 1,
        /// 1 adds the waits and moves to 2, 2 adds the before-mark outport and moves to 3, then
        /// default returns.
        /// </summary>
        void PutPropertyToGP(ref GlobalLaserProperties gp)
        {
            while (true)
            {
                switch (subDelayProp)
                {
                    case 0:
                        if (SetDigitalB4Piece != null)
                        {
                            gp.AddIShape(new OutportPortion("OutportValue", setValueB4Piece));
                            subDelayProp++;
                        }
                        else
                        {
                            // With no before-piece output, stage 1 (the before-piece wait) is
                            // skipped.
                            subDelayProp = 2;
                        }
                        break;
                    case 1:
                        if (WaitB4Piece != null)
                        {
                            for (int i = 0; i < WaitB4Piece.Length; i++)
                            {
                                // Index 3 gives "State03" and index 10 gives "State10".
                                string stateName = string.Format("State{0:00}", i);

                                if (WaitB4Piece[i] != 0)
                                {
                                    gp.AddIShape(new InportPortion(stateName, "ON", 1, 1));
                                }
                            }

                            subDelayProp++;
                        }
                        else
                        {
                            // Jumping to 3 ends this loop through default, so on this path stage 2
                            // does not run and AfterMark starts at stage 3.
                            subDelayProp = 3;
                        }
                        break;
                    case 2:
                        if (SetB4Mark != null)
                        {
                            gp.AddIShape(new OutportPortion("OutportValue", setValueB4Mark));
                            subDelayProp++;
                        }
                        else
                        {
                            // Counter 4 makes AfterMark start at its after-mark output stage.
                            subDelayProp = 4;
                        }
                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// 写入列表数据
        /// </summary>
        /// <param name="iCommandsList"></param>
        /// <param name="G_laserProp"></param>
        void AddIShapesForAPIEntity(List<IShape> iCommandsList, ref GlobalLaserProperties G_laserProp)
        {
            // Appends in list order; a null list would throw when Count is read.
            for (int i = 0; i < iCommandsList.Count; i++)
            {
                G_laserProp.AddIShape(iCommandsList[i]);
            }
        }

        /// <summary>
        /// Dispatches one header pair. The five binary-encoded keys are decoded with
        /// CreateSMDInsAndOuts: the two set-output results are appended to G_laserProp at once, and
        /// the three wait results are stored for AfterMark. A null or empty value leaves the
        /// earlier list in place, and a key not listed here is ignored.
        /// </summary>
        void LoadAPILaserPropsAndValues(string strProp, string strValue, ref GlobalLaserProperties G_laserProp)
        {
            switch (strProp)
            {
                case "APISetDigitalOutputBeforePiece":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        // The new list is replaced on the next line by the decoder's result.
                        CDsSetDigitalB4Piece = new List<IShape>();
                        CDsSetDigitalB4Piece = CreateSMDInsAndOuts(strValue);
                        AddIShapesForAPIEntity(CDsSetDigitalB4Piece, ref G_laserProp);
                    }
                    break;
                case "APISetDigitalOutputAfterPiece":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        CDsSetDigitalAfterPiece = new List<IShape>();
                        CDsSetDigitalAfterPiece = CreateSMDInsAndOuts(strValue);
                        AddIShapesForAPIEntity(CDsSetDigitalAfterPiece, ref G_laserProp);
                    }
                    break;
                case "APIWaitForInportSignalB4Piece":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        // The before-piece wait value is stored in CDsWaitAfterPieceMarked, so its
                        // commands are emitted only when AfterMark runs.
                        CDsWaitAfterPieceMarked = new List<IShape>();
                        CDsWaitAfterPieceMarked = CreateSMDInsAndOuts(strValue);
                    }
                    break;
                case "APIWaitForInportSignalAfterPieceB4SetAfterMark":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        CDsWaitAfterPieceB4SetAfterMark = new List<IShape>();
                        CDsWaitAfterPieceB4SetAfterMark = CreateSMDInsAndOuts(strValue);
                    }
                    break;
                case "APIWaitMarkingEnd":
                    if (!string.IsNullOrEmpty(strValue))
                    {
                        CDsWaitMarkingEnd = new List<IShape>();
                        CDsWaitMarkingEnd = CreateSMDInsAndOuts(strValue);
                    }
                    break;
                // These keys are kept as the raw strings read from the archive.
                case "APISetDigitalBeforePiece":
                    SetDigitalBeforePiece = strValue;
                    break;
                case "APIWaitForInportSignalAfterPieceOutArea":
                    WaitDigitalAfterPiece = strValue;
                    break;
                case "APISetDigitalOutputB4Mark":
                    SetDigitalBeforeMark = strValue;
                    break;
                case "APISetDigitalOutputAfterMark":
                    SetDigitalAfterMark = strValue;
                    break;
                case "APIWaitB4Piece":
                    WaitBeforePiece = strValue;
                    break;
            }
        }

        /// <summary>
        /// Reads one length-prefixed string and advances array past it. The length is a big-endian
        /// 16-bit value, and each character is two more big-endian bytes. Example: 00 02 00 41 00
        /// 42 gives length 2, characters 'A' and 'B', returns "AB", and consumes six bytes.
        /// </summary>
        string getBitDataFromArchive(ref byte[] array)
        {
            string result = "";
            if (Is_Unicodefile)
                array = array.Skip(1).ToArray();
            int num = Convert.ToInt16(array[0]) << 8;
            int num2 = Convert.ToInt16(array[1]);
            int num3 = num + num2;
            array = array.Skip(2).ToArray();
            // In unicode mode the count is doubled, so a stored length of 2 reads four characters
            // (eight bytes).
            if (Is_Unicodefile)
                num3 *= 2;
            if (num3 != 0)
            {
                for (int i = 0; i < num3 * 2; i += 2)
                {
                    num = Convert.ToUInt16(array[i]) << 8;
                    num2 = Convert.ToUInt16(array[i + 1]);
                    result += Convert.ToChar(num + num2).ToString();
                }

                // Drops exactly the bytes read by the loop, num3 characters of two bytes each.
                array = array.Skip(num3 * 2).ToArray();

            }
            // NUL characters, such as zero high/low pairs, are removed from the result.
            return result.Replace("\0", string.Empty);
        }
        /// <summary>
        /// Reads four bytes as two big-endian 16-bit words, low word first, and removes them from
        /// the front of array. Example: 12 34 56 78 becomes 0x56781234, and 00 05 00 00 becomes 5.
        /// Fewer than four bytes throws IndexOutOfRangeException.
        /// </summary>
        int allInOneBytes(ref byte[] array)
        {
            int result = 0;
            for (int i = 0; i < 4; i++)
            {
                int num2;
                if ((i % 2) == 0)
                {
                    num2 = i + 1;
                }
                else
                {
                    num2 = i - 1;
                }
                // Byte i goes to shift 8, 0, 24 or 16 for i = 0, 1, 2, 3; the mask does not change
                // these values. A third byte of 0x80 or more makes the int result negative.
                result += Convert.ToUInt16(array[i]) << (((num2 * 8)) & 0xFF);
            }
            array = array.Skip(4).ToArray();
            return result;
        }
        /// <summary>
        /// Same byte order as allInOneBytes, returned as an unsigned value, so a high third byte
        /// gives a large positive number instead.
        /// </summary>
        uint GetUintFromArchive(ref byte[] array)
        {
            uint result = 0;
            for (int i = 0; i < 4; i++)
            {
                int num2;
                if ((i % 2) == 0)
                {
                    num2 = i + 1;
                }
                else
                {
                    num2 = i - 1;
                }
                result += (uint)(Convert.ToUInt16(array[i]) << (((num2 * 8)) & 0xFF));
            }
            array = array.Skip(4).ToArray();
            return result;
        }

        /// <summary>
        /// Only advances array past a text entity body: four ints, a fifth when the property count
        /// exceeds 3, then eleven uints. The values read are not used.
        /// </summary>
        void CreateTextDataEntity(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            num = allInOneBytes(ref array);
            int PropetyCount = allInOneBytes(ref array);
            int num3 = allInOneBytes(ref array);
            if (PropetyCount > 3)
            {
                int num4 = allInOneBytes(ref array);
            }

            uint[] array2 = new uint[11];
            for (int i = 0; i < 11; i++)
            {
                array2[i] = GetUintFromArchive(ref array);
            }
        }
        /// <summary>
        /// Skips a version int and then one GetUintsFromArchive block; the same layout is used for
        /// QR code assets below.
        /// </summary>
        void ReadDMCDatas(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            uint[] array2 = new uint[11];
            int num3, num4, num5;
            array2 = GetUintsFromArchive(ref array, out num3, out num4, out num5);
        }
        void ReadQRCodeAssestsDatas(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            uint[] array2 = new uint[11];
            int num3, num4, num5;
            array2 = GetUintsFromArchive(ref array, out num3, out num4, out num5);
        }
        /// <summary>
        /// Skips one int, reads num, then reads a block of eleven values. Each nonzero value at
        /// index i adds an input check on "State" plus i as two digits, passing num as the third
        /// argument. Example: values [0,5,0,...] with num 1 give one InportPortion for "State01".
        /// </summary>
        void ReadSMDInsOuts(ref byte[] array, ref List<IShape> ds)
        {
            allInOneBytes(ref array);
            int num = allInOneBytes(ref array);
            // This array is replaced by the eleven-element array GetUintsFromArchive returns,
            // which matches the loop bound of 11.
            uint[] array2 = new uint[32];
            int num3, num4, num5;
            array2 = GetUintsFromArchive(ref array, out num3, out num4, out num5);
            for (int i = 0; i < 11; i++)
            {
                if (array2[i] != 0)
                {
                    string propertyName = string.Format("State{0:00}", i);
                    // Only nonzero values reach this line, so the state is always "ON".
                    string StateValue = array2[i] == 0 ? "OFF" : "ON";
                    ds.Add(new InportPortion(propertyName, StateValue, num, 1));
                }
            }
        }
        /// <summary>
        /// Skips one int and turns the next int into a single WaitInPortion.
        /// </summary>
        void ReadImportSignInAPIEntity(ref byte[] array, ref List<IShape> lstIshapes)
        {
            allInOneBytes(ref array);
            int num = allInOneBytes(ref array);
            lstIshapes.Add(new WaitInPortion(num));
        }
        /// <summary>
        /// Skips one uint, then adds one outport command for each nonzero value among the eleven
        /// read. Each value is shifted left by its index.
        /// </summary>
        void ReadSetOutputTF(ref byte[] array, ref List<IShape> lstIShapes)
        {
            GetUintFromArchive(ref array);
            uint[] array2 = new uint[32];
            int num3, num4; int num5;
            array2 = GetUintsFromArchive(ref array, out num3, out num4, out num5);
            for (int i = 0; i < 11; i++)
            {
                if (array2[i] != 0)
                {
                    // Example: value 1 at index 3 gives 8, and value 2 at index 1 gives 4.
                    int outportValue = (int)array2[i] << i;
                    lstIShapes.Add(new OutportPortion("OutportValue", outportValue));
                }
            }
        }
        /// <summary>
        /// Reads two header ints, a third only when the first is above 3 (otherwise int_3 is 0),
        /// then eleven uints. This consumes 52 bytes, or 56 with the optional int.
        /// </summary>
        uint[] GetUintsFromArchive(ref byte[] array, out int int_1, out int int_2, out int int_3)
        {
            uint[] array2 = new uint[11];
            int_1 = allInOneBytes(ref array);
            int_2 = allInOneBytes(ref array);
            int_3 = 0;
            if (int_1 > 3)
                int_3 = allInOneBytes(ref array);
            for (int i = 0; i < 11; i++)
            {
                array2[i] = GetUintFromArchive(ref array);
            }
            return array2;
        }
        /// <summary>
        /// Only versions 13 and 14 have a body: one string and two ints. For any other version only
        /// the 4-byte version is consumed.
        /// </summary>
        void CreateXYzPositionEntity(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            if (num != 13 && num != 14)
            {
                return;
            }
            getBitDataFromArchive(ref array);
            allInOneBytes(ref array);
            // Always true for versions 13 and 14, so both of them read the second int.
            if (num > 1)
            {
                allInOneBytes(ref array);
            }
        }
        /// <summary>
        /// For versions 1 and 2 the body is one string; for any other version only the version int
        /// is consumed.
        /// </summary>
        void SetOutputHandler(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            if (num == 1 || num == 2)
            {
                getBitDataFromArchive(ref array);
            }
        }
        /// <summary>
        /// Skips a version int and five strings; the strings are read only to move past them.
        /// </summary>
        void CreateTrackAutoFocusToChangeCOFEntity(ref byte[] array)
        {
            allInOneBytes(ref array);
            string primeWithString = getBitDataFromArchive(ref array);
            string primeHasString = getBitDataFromArchive(ref array);
            string primeFlag = getBitDataFromArchive(ref array);

            string primeConfig = getBitDataFromArchive(ref array);
            string primeThicks = getBitDataFromArchive(ref array);
        }
        /// <summary>
        /// An empty entity has no body, so nothing is consumed beyond the name strings already
        /// read.
        /// </summary>
        void SkipEntity(ref byte[] array)
        {
        }
        void ReadEntityVersion(ref byte[] array)
        {
            allInOneBytes(ref array);
        }
        /// <summary>
        /// A vector font entity body is exactly two ints.
        /// </summary>
        void CreateVectorFontDataEntity(ref byte[] array)
        {
            allInOneBytes(ref array);
            allInOneBytes(ref array);

        }
        /// <summary>
        /// The body is a version int and a path string, plus one more int from version 2 upward.
        /// </summary>
        void CreateBitmapDataEntity(ref byte[] array)
        {
            int num = allInOneBytes(ref array);
            string oriDXMPath = getBitDataFromArchive(ref array);
            if (num >= 2)
            {
                allInOneBytes(ref array);
            }
        }

        /// <summary>
        /// Decodes an encoded header value into port commands. The string is turned into bytes and
        /// each byte is lowered by one. After two skipped uints and an entity count, each entity is
        /// a name, two skipped strings and a body, whose layout depends on the name. Only
        /// SetOutputTF, SMDInsOuts and WaitInport add commands; the other known names only move
        /// past their bytes.
        /// </summary>
        List<IShape> CreateSMDInsAndOuts(string strValue)
        {
            List<IShape> list = new List<IShape>();
            byte[] array = new byte[strValue.Length];
            // Encoding.Default depends on the runtime's platform encoding, so the byte count
            // matches strValue.Length only when each character encodes to one byte.
            array = Encoding.Default.GetBytes(strValue);
            for (int i = 0; i < strValue.Length; i++)
            {
                // The cast wraps on underflow, so a 0 byte becomes 255.
                array[i] = (byte)(array[i] - 1);
            }
            GetUintFromArchive(ref array);
            GetUintFromArchive(ref array);
            // Read as unsigned, so the count loop below never runs for zero and stops when the
            // count reaches 0.
            uint entityCount = GetUintFromArchive(ref array);
            for (; entityCount > 0; entityCount--)
            {
                string entityName = getBitDataFromArchive(ref array);
                getBitDataFromArchive(ref array);
                getBitDataFromArchive(ref array);
                switch (entityName)
                {
                    case "SetOutputTF":
                        ReadSetOutputTF(ref array, ref list);
                        break;
                    case "SMDInsOuts":
                        ReadSMDInsOuts(ref array, ref list);
                        break;
                    case "WaitInport":
                        ReadImportSignInAPIEntity(ref array, ref list);
                        break;
                    case "TextData":
                        CreateTextDataEntity(ref array);
                        break;
                    case "EntityVersion":
                        ReadEntityVersion(ref array);
                        break;
                    case "QRCodeAssets":
                        ReadQRCodeAssestsDatas(ref array);
                        break;
                    case "BitmapData":
                        CreateBitmapDataEntity(ref array);
                        break;
                    case "DMCData":
                        ReadDMCDatas(ref array);
                        break;
                    case "VectorFontData":
                        CreateVectorFontDataEntity(ref array);
                        break;
                    case "EmptyEntity":
                        SkipEntity(ref array);
                        break;
                    case "TrackAutoFocus":
                        CreateTrackAutoFocusToChangeCOFEntity(ref array);
                        break;
                    case "OutputHandler":
                        SetOutputHandler(ref array);
                        break;
                    case "XYZPosition":
                        CreateXYzPositionEntity(ref array);
                        break;
                    // An unrecognised name ends decoding: the list is returned with the entities
                    // parsed so far, because the unknown body's size cannot be skipped.
                    default:
                        return list;
                }
            }
            return list;
        }

        /// <summary>
        /// Reads a count-prefixed list of name/value string pairs and applies each one through
        /// PickProperty. The first int is read only to move past it.
        /// </summary>
        protected void ReadPropertyList(Archive ar, ICommand iCommand, LaserProperties laserProp, ref GlobalLaserProperties commonProp)
        {
            ar.Read(out int MarkProps);
            ar.Read(out int MarkFlag);
            for (int i = 0; i < MarkFlag; i++)
            {
                ar.Read(out string strProp);
                ar.Read(out string strValue);
                PickProperty(strProp, strValue);
            }
        }

        /// <summary>
        /// Reads the header version and pair count, dispatches every pair, and then runs the
        /// before-piece and before-mark stages. Must precede AfterMark, which acts only when the
        /// counter is 3 or 4.
        /// </summary>
        protected void ReadHeader(Archive ar, ref GlobalLaserProperties commonProp)
        {
            ar.Read(out int headerVersion);
            ar.Read(out int propertyCount);
            for (int i = 0; i < propertyCount; i++)
            {
                // Set before the pair is dispatched, because the decoders called from
                // LoadAPILaserPropsAndValues read strings through getBitDataFromArchive, which
                // depends on this flag.
                Is_Unicodefile = ar.isUnicodeFile;
                ar.Read(out string strProp);
                ar.Read(out string strValue);
                LoadAPILaserPropsAndValues(strProp, strValue, ref commonProp);
            }
            // Runs after all pairs so the decoded set-output commands are already appended before
            // the stage commands.
            PutPropertyToGP(ref commonProp);
        }

        /// <summary>
        /// Appends the stored wait lists in a fixed order, then continues the stage counter from 3
        /// or 4. Trace: at 3 with WaitAfterPiece set, the waits are added and the counter moves to
        /// 4; the after-mark outport is added and the counter moves to 5, which returns. If the
        /// counter is still 0 because ReadHeader has not run, the loop returns at once.
        /// </summary>
        protected void AfterMark(ref GlobalLaserProperties commonProp)
        {
            if (CDsWaitAfterPieceMarked != null)
            {
                AddIShapesForAPIEntity(CDsWaitAfterPieceMarked, ref commonProp);
            }
            if (CDsWaitAfterPieceB4SetAfterMark != null)
            {
                AddIShapesForAPIEntity(CDsWaitAfterPieceB4SetAfterMark, ref commonProp);
            }
            if (CDsWaitMarkingEnd != null)
            {
                AddIShapesForAPIEntity(CDsWaitMarkingEnd, ref commonProp);
            }
            while (true)
            {
                if (subDelayProp == 3)
                {
                    if (WaitAfterPiece != null)
                    {
                        for (int i = 0; i < WaitAfterPiece.Length; i++)
                        {
                            string stateName = string.Format("State{0:00}", i);
                            if (WaitAfterPiece[i] != 0)
                            {
                                commonProp.AddIShape(new InportPortion(stateName, "ON", 1, 1));
                            }
                        }
                        subDelayProp++;
                    }
                    else
                    {
                        // Jumping to 5 ends the loop, so on this path the after-mark output stage
                        // is skipped.
                        subDelayProp = 5;
                    }
                }
                else if (subDelayProp == 4)
                {
                    if (SetAfterMark != null)
                    {
                        commonProp.AddIShape(new OutportPortion("OutportValue", setValueAfterMark));
                        subDelayProp++;
                    }
                    else
                    {
                        subDelayProp = 6;
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Consumes a magic int and a sub-version int from the archive and returns the sub-version.
        /// </summary>
        protected int ReadSubVersion(Archive ar, MagicNumber nMagicNumber)
        {
            ar.Read(out int magic);
            ar.Read(out int subVersion);
            return subVersion;
        }

        /// <summary>
        /// Matches text and barcode property names; each listed case, like any unlisted name,
        /// leaves the object unchanged.
        /// </summary>
        protected void TextAndBarcodeProperties(string strProp, string strValue)
        {
            switch (strProp)
            {
                case "PenNumber":
                    break;
                case "CalibrationC":
                    break;
                case "Calibration":
                    break;
                case "Color":
                    break;
                case "BarcodeStyle":
                    break;
                case "DataMatrixEncodingMode":
                    break;
                case "ForceCrosshatchForSize":
                    break;
                case "FontType":
                    break;
                case "BarCodeMagnification":
                    break;
                case "AutoAdjust":
                    break;
                case "QuietZoneLargerThanMax":
                    break;
                case "NoTraceOverlap":
                    break;
                case "ForwardReverse":
                    break;
                case "Invert":
                    break;
                case "OnlyOnEvenSurface":
                    break;
                case "QuietZoneEnable":
                    break;
                case "VariableString":
                    break;
                case "EncodingAlgorithme":
                    break;
                case "DataMatrixEncodingModeMaxSize":
                    break;
                case "DataMatrixForceEncodingMode":
                    break;
                case "BoldCharacters":
                    break;
                case "QRCodeEncodingModeMaxSize":
                    break;
                case "VerticalMarkFinderFrequency":
                    break;
                case "HorizontalMarkFinderFrequency":
                    break;
                case "LeadingZero":
                    break;
                case "BCASCII":
                    break;
                case "QuietZone":
                    break;
                case "ChecksumFlag":
                    break;
                case "NumberOfQuietZones":
                    break;
                case "MarkFinderLength":
                    break;
                case "DelayBetweenBarcodes":
                    break;
                case "PerWhatNavigationSeq":
                    break;
                case "DataRowMagnification":
                    break;
                case "ScaleLimitTolerance":
                    break;
                case "HorizontalQuietZoneSize":
                    break;
                case "VerticalQuietZoneSize":
                    break;
                case "IgnoreHorDotLen":
                    break;
                case "IgnoreVertDotLen":
                    break;
                case "QRCode_Micro":
                    break;
                case "DataMatrix_FormatID":
                    break;
                case "Code128_Auto_Format":
                    break;
                case "Code128_SupplementalSymbology":
                    break;
            }
        }
        /// <summary>
        /// Builds drawable shapes for one command, chosen by its CommandType. Positions are shifted
        /// by a fixed offset, and Z is set to 0 wherever a location is rebuilt. Some types also
        /// raise a warning through MessageReceived, and unsupported types or styles throw. Example:
        /// a location of (10, 5) becomes (50, 35, 0).
        /// </summary>
        protected List<IShape> CreateIShapeForSMD(ICommand iCommand)
        {
            List<IShape> list = new List<IShape>();
            // Offsets added to X and Y respectively.
            float num = 40f;
            float num2 = 30f;
            MagicNumber commandType = iCommand.CommandType;
            switch (commandType)
            {
                // QR code commands produce an empty list.
                case MagicNumber.ID_TQRCodeBarcode:
                    break;
                case MagicNumber.ID_TDMCBarcode:
                    {
                        // Each "as" cast is dereferenced without a null check, so a command whose
                        // object does not match its type throws NullReferenceException.
                        TDMCBarcode tDMCBarcode2 = iCommand as TDMCBarcode;
                        List<float> list2 = new List<float>();
                        TDMCBarcode p = tDMCBarcode2.Copy_DMCBarcode();
                        list2.Add(tDMCBarcode2.Location[0] + num);
                        list2.Add(tDMCBarcode2.Location[1] + num2);
                        list2.Add(0f);
                        p.Location = list2;
                        switch (tDMCBarcode2.TwoDBarCodeStyle)
                        {
                            case TwoDBarCode.DataMatrix:
                                list.Add(new DMCBarCodeShape(p));
                                break;
                            case TwoDBarCode.QRCode:
                                list.Add(new QRCodeBarCodeShape(p));
                                break;
                            case TwoDBarCode.MicroQRCode:
                                list.Add(new MicroQRCodeBarCodeShape(p));
                                // A Micro QR code is still added, but it also sends a warning
                                // through the event.
                                OnMessageReceived("ЧшБтТывбООЪфГі");
                                break;
                            default:
                                // Any other two-dimensional style stops the conversion with an
                                // exception.
                                throw new Exception(string.Format("WinMark Common Reader ВЛжЇГж{0}ЕФ2MДњТы", tDMCBarcode2.TwoDBarCodeStyle.ToString()));
                        }
                        break;
                    }
                case MagicNumber.ID_TELLaser:
                    {
                        XELipse xELipse2 = iCommand as XELipse;
                        // Exactly equal axes select the circle variants below.
                        bool flag2 = xELipse2.Major_Length == xELipse2.Minor_Length;
                        XELipse xEllipse2 = xELipse2.Copy_Ellipse();
                        List<float> list3 = new List<float>();
                        list3.Add(xELipse2.Center[0] + num);
                        list3.Add(xELipse2.Center[1] + num2);
                        list3.Add(0f);
                        xEllipse2.Center = list3;
                        // Only an exact 360 sweep gives a full shape; any other sweep gives a
                        // slice or sector.
                        if (xELipse2.Sweep_Angle == 360.0)
                        {
                            list.Add(flag2 ? new XCircleRetangle(xEllipse2) : new XEllipseRetangle(xEllipse2));
                            break;
                        }
                        list.Add(flag2 ? new XSectorSlice(xEllipse2) : new XEllipseSlice(xEllipse2));
                        break;
                    }
                case MagicNumber.ID_TBarcode:
                    {
                        XMergeRetangle xMergeRetangle2 = iCommand as XMergeRetangle;
                        List<float> list4 = new List<float>();
                        XMergeRetangle xRetangle2 = xMergeRetangle2.Copy_Barcode();
                        list4.Add(xMergeRetangle2.Location[0] + num);
                        list4.Add(xMergeRetangle2.Location[1] + num2);
                        list4.Add(0f);
                        xRetangle2.Location = list4;
                        switch (xMergeRetangle2.BarcodeStyle)
                        {
                            // Only these linear styles are converted; any other style throws.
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
                            case LinearBarcodeWMType.UPCE_6_0:
                            case LinearBarcodeWMType.UPCE_6_1:
                            case LinearBarcodeWMType.Code128A:
                            case LinearBarcodeWMType.Code128B:
                            case LinearBarcodeWMType.Code128C:
                                list.Add(new XBarcodeShape(xRetangle2));
                                break;
                            default:
                                throw new Exception(string.Format("WinMark Common Reader ВЛжЇГж{0}ЕФұкҝҙҙxМғҙъТл", xMergeRetangle2.BarcodeStyle.ToString()));
                        }
                        break;
                    }
                case MagicNumber.ID_TREtangle_Laser:
                    {
                        XOctogon xOctogon = iCommand as XOctogon;
                        XOctogon xPolygon = xOctogon.Copy_XPolygon();
                        List<float> list5 = new List<float>();
                        list5.Add(xOctogon.Location[0] + num);
                        list5.Add(xOctogon.Location[1] + num2);
                        list5.Add(0f);
                        xPolygon.Location = list5;
                        list.Add(new XRetangleShape(xPolygon));
                        // The rectangle shape is added and a warning is also raised.
                        OnMessageReceived("ОАУж(TREtangle_Laser)ГкУх2MПп");
                        break;
                    }
                case MagicNumber.ID_TPolyLine:
                    {
                        XPolygon parentPolygon = iCommand as XPolygon;
                        // The only case that checks its cast: a non-polygon command yields an
                        // empty list.
                        if (parentPolygon == null)
                        {
                            break;
                        }
                        list.Add(new XPolygonShape(parentPolygon));
                        break;
                    }
                case MagicNumber.ID_TSectorRing:
                    {
                        XSectorRing sectorRing = iCommand as XSectorRing;
                        list.Add(new XSectorSliceShape(sectorRing));
                        break;
                    }
                // Dot commands add no shape, only a warning.
                case MagicNumber.ID_TELLaserDot:
                    OnMessageReceived("ОАУж(TELLaserDot)ГкУх2MПп");
                    break;
                case MagicNumber.ID_TSpiral_Laser:
                    {
                        XTextEntity textEntity = iCommand as XTextEntity;
                        list.Add(new XTextEntityShape(textEntity));
                        break;
                    }
                case MagicNumber.ID_TLASERMARKLIST:
                    {
                        XMarkEntityList markEntityList = iCommand as XMarkEntityList;
                        // Each point list becomes its own polygon shape, in list order.
                        if (markEntityList.ListOf3DPointList != null && markEntityList.ListOf3DPointList.Count > 0)
                        {
                            for (int i3 = 0; i3 < markEntityList.ListOf3DPointList.Count; i3++)
                            {
                                List<WelveVex.ScanDevice.Base.Point3D> point3Ls = markEntityList.ListOf3DPointList[i3];
                                // Lists with fewer than two points cannot form a line and are
                                // skipped.
                                if (point3Ls != null && point3Ls.Count > 1)
                                {
                                    XPolygon point3DLs = new XPolygon();
                                    foreach (WelveVex.ScanDevice.Base.Point3D es in point3Ls)
                                    {
                                        point3DLs.VertexList.Add(es);
                                    }
                                    XPolygonShape polygonShape = new XPolygonShape(point3DLs);
                                    list.Add(polygonShape);
                                }
                            }
                        }
                        break;
                    }
                default:
                    // Any command type not listed above stops the conversion with an exception.
                    throw new Exception("2MОвгРҫНІ»»әуУГ");
            }
            return list;
        }
        /// <summary>
        /// Raises the shared static event with a newline appended; with no subscribers the message
        /// is dropped.
        /// </summary>
        protected virtual void OnMessageReceived(string strMessage)
        {
            if (MessageReceived != null)
            {
                MessageReceived(strMessage + Environment.NewLine);
            }
        }
        /// <summary>
        /// Set only through the "ObjectName" property, which LoadProperties trims first.
        /// </summary>
        public string ObjectName {
            get {
                return mobjName;
            }
            private set {
                mobjName = value;
            }
        }
        public LaserPropertyHolder LaserPropertyHolder {
            get {
                return laserPropertyHolder;
            }
            private set {
                laserPropertyHolder = value;
            }
        }
        /// <summary>
        /// Maps one laser property name to the holder. Numeric values go through float.Parse or
        /// int.Parse with the current culture, so a malformed value throws FormatException and a
        /// null value throws ArgumentNullException. Any name not listed here goes to
        /// LoadShapeSpecificProperties.
        /// </summary>
        void PickProperty(string strProp, string strValue)
		{
			switch (strProp)
			{
			case "ObjectName":
				ObjectName = strValue;
				break;
			case "LaserPower":
				LaserPropertyHolder.Power = float.Parse(strValue);
				break;
			case "LaserVelocity":
				LaserPropertyHolder.Velocity = float.Parse(strValue);
				break;
			case "LaserQSwitchFrequency":
				LaserPropertyHolder.PWMFrequency = float.Parse(strValue);
				break;
			case "LaserPolylineDelay":
				LaserPropertyHolder.PlineStartDelay = float.Parse(strValue);
				break;
			case "LaserPolylinePostDelay":
				LaserPropertyHolder.PlineEndDelay = float.Parse(strValue);
				break;
			case "LaserJumpDelay":
				LaserPropertyHolder.IntersegDelay = float.Parse(strValue);
				break;
			case "LaserPolygonDelay":
				LaserPropertyHolder.OffVectorDelay = float.Parse(strValue);
				break;
			case "LaserAccelAngle":
				LaserPropertyHolder.IntersegBreakAngle = float.Parse(strValue);
				break;
			case "LaserScanVelocity":
				LaserPropertyHolder.OffVectorVelocity = float.Parse(strValue);
				break;
			case "LaserMarkCount":
				LaserPropertyHolder.MarkPasses = int.Parse(strValue);
				break;
			case "LaserMarkDelay":
				LaserPropertyHolder.MarkPassDelay = float.Parse(strValue);
				break;
			case "LaserWobbleAmplitude":
				LaserPropertyHolder.WobbleOn = float.Parse(strValue);
				break;
			case "LaserWobblePeriod":
				LaserPropertyHolder.WobbleThickness = float.Parse(strValue);
				break;
			case "LaserWobbleRepetition":
				LaserPropertyHolder.WobbleStepSize = float.Parse(strValue);
				break;
			case "LaserWobbleStyle":
				LaserPropertyHolder.WobbleStyle = float.Parse(strValue);
				break;
			// Lets derived classes handle their own property names.
			default:
				LoadShapeSpecificProperties(strProp, strValue);
				break;
			}
		}
		/// <summary>
		/// Same pair loop as ReadPropertyList, except that an ObjectName value is trimmed of
		/// surrounding white space before it is stored.
		/// </summary>
		protected void LoadProperties(Archive ar)
		{
			ar.Read(out int MarkProps);
			ar.Read(out int MarkFlag);
			for (int i = 0; i < MarkFlag; i++)
			{
				ar.Read(out string strProp);
				ar.Read(out string strValue);
				// Null checks keep the trim from throwing on a missing name or value; other
				// properties are passed on untrimmed.
				if (strProp != null && strProp.Equals("ObjectName") && strValue != null)
				{
					strValue = strValue.Trim();
				}
				PickProperty(strProp, strValue);
			}
		}
        /// <summary>
        /// Empty hook: here, unknown names are ignored unless a derived class overrides this
        /// method.
        /// </summary>
        protected virtual void LoadShapeSpecificProperties(string strProp, string strValue)
        {
        }
    }
}
