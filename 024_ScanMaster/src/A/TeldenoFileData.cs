/*
 * Holds the settings parsed from one control file, together with the drawings loaded for the image
 * files that file names. WinMarkProTeldenoReader.Load creates an instance and hands it to
 * ReadTeldenoFile, which overwrites fields as matching lines are found. Load then adds entries to
 * the list it placed in ShapeDocumentDataList. A field that no line sets keeps its constructor
 * default, so callers see empty strings and empty mask pairs rather than null. Each property reads
 * or writes a plain field inside a try block; on an exception it passes the exception and this
 * (plus the value, on set) to QPK and rethrows, and it neither validates nor copies what it is
 * given.
 */
using System;
using System.Collections.Generic;

namespace A
{
	class TeldenoFileData
	{
        /// <summary>
        /// Set by the constructor to 2002; the reader replaces it with the integer after '=' on a
        /// type line, or with 0 when that text does not parse.
        /// </summary>
        private Int32                   type;
        /// <summary>
        /// Load replaces this with its own list before reading, so it ends up with one entry per
        /// listed image whose .mpa drawing was found and loaded.
        /// </summary>
        private IList<TeldenoShapeDocumentData> shapeDocumentDataList;
        /// <summary>
        /// Each mask pair below is written as a whole by the reader, and only when its line yields
        /// two non-empty parts. Mask and Value therefore hold either both defaults or both halves
        /// from the same line.
        /// </summary>
        private TeldenoMaskValue            digitalInitData;
        private TeldenoMaskValue            digitalMatchInput;
        private TeldenoMaskValue            digitalNoMatchInput;
        private TeldenoMaskValue            errorInput;
        /// <summary>
        /// The string settings hold the trimmed text after '=' as read, with no conversion to
        /// numbers. The reader replaces the empty default only with non-empty text.
        /// </summary>
        private String                  initialDelay;
        private String                  nullFile;
        private String                  delay16;
        /// <summary>
        /// Filled the same way as the other mask pairs. Its line is tested after the error-input
        /// pattern, so a line that matches both goes to ErrorInput.
        /// </summary>
        private TeldenoMaskValue            digital16;
        /// <summary>
        /// Its line is tested last among the settings, after StrobeBeforeMark, so a line that
        /// matches both patterns sets only StrobeBeforeMark.
        /// </summary>
        private TeldenoMaskValue            strobe;
        private String                  bitCount;
        private String                  fileMask;
        private String                  strobeBeforeMark;
        /// <summary>
        /// One entry per accepted image line, in file order, holding the parsed index and the name
        /// as written. Unlike ShapeDocumentDataList, it is filled whether or not a drawing file
        /// exists for that name.
        /// </summary>
        private IList<ScanMaster.ViewModel.WinMarkProConverter.TeldenoFileMapData> fileMapDataList;

        public                                  TeldenoFileData     ()
		{
            // Type is the only member that does not start empty; a later unparsable type line sets
            // it to 0, not back to this value.
            Type                                = 2002;
            BitCount                            = @"";
            FileMask                            = @"";
            Delay16                             = @"";
            InitialDelay                        = @"";
            NullFile                            = @"";
            StrobeBeforeMark                    = @"";
            // Every reference member starts non-null, so the reader can set Mask and Value and Add
            // to the lists without null checks. Assigning null through a setter removes that
            // guarantee, and the next matching line then throws inside the reader.
            ShapeDocumentDataList               = new List<TeldenoShapeDocumentData>();
            DigitalInitData                     = new TeldenoMaskValue();
            DigitalMatchInput                   = new TeldenoMaskValue();
            DigitalNoMatchInput                 = new TeldenoMaskValue();
            ErrorInput                          = new TeldenoMaskValue();
            Digital16                           = new TeldenoMaskValue();
            Strobe                              = new TeldenoMaskValue();
            FileMapDataList                     = new List<ScanMaster.ViewModel.WinMarkProConverter.TeldenoFileMapData>();
        }

        public Int32            Type
        {
            get
            {
                try
                {
                    return type;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    type        = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        /// <summary>
        /// Getter and setter hand over the same list instance. Whatever list is here when Load runs
        /// is the one it fills; Load sets it before reading.
        /// </summary>
        public IList<TeldenoShapeDocumentData>  ShapeDocumentDataList
        {
            get
            {
                try
                {
                    return shapeDocumentDataList;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    shapeDocumentDataList   = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        /// <summary>
        /// The reader changes Mask and Value on the instance returned here rather than assigning a
        /// new one, so a caller holding this reference sees later changes.
        /// </summary>
        public TeldenoMaskValue     DigitalInitData
        {
            get
            {
                try
                {
                    return digitalInitData;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    digitalInitData     = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public TeldenoMaskValue     DigitalMatchInput
        {
            get
            {
                try
                {
                    return digitalMatchInput;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    digitalMatchInput   = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public TeldenoMaskValue     DigitalNoMatchInput
        {
            get
            {
                try
                {
                    return digitalNoMatchInput;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    digitalNoMatchInput = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public TeldenoMaskValue     ErrorInput
        {
            get
            {
                try
                {
                    return errorInput;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    errorInput          = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string           InitialDelay
        {
            get
            {
                try
                {
                    return initialDelay;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    initialDelay        = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string           NullFile
        {
            get
            {
                try
                {
                    return nullFile;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    nullFile            = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string           Delay16
        {
            get
            {
                try
                {
                    return delay16;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    delay16             = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public TeldenoMaskValue     Digital16
        {
            get
            {
                try
                {
                    return digital16;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    digital16           = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public TeldenoMaskValue     Strobe
        {
            get
            {
                try
                {
                    return strobe;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    strobe              = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        /// <summary>
        /// Stored as text; nothing in the reader checks that it is a number.
        /// </summary>
        public string           BitCount
        {
            get
            {
                try
                {
                    return bitCount;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    bitCount            = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string           FileMask
        {
            get
            {
                try
                {
                    return fileMask;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    fileMask            = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        public string           StrobeBeforeMark
        {
            get
            {
                try
                {
                    return strobeBeforeMark;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    strobeBeforeMark    = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        /// <summary>
        /// ParseMemImage appends to the list returned by this getter, so replacing it before
        /// reading changes where new entries go.
        /// </summary>
        public IList<ScanMaster.ViewModel.WinMarkProConverter.TeldenoFileMapData>    FileMapDataList
        {
            get
            {
                try
                {
                    return fileMapDataList;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    fileMapDataList     = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }
    } // class TeldenoFileData
} // of namespace A
