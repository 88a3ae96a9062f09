/*
 * Holds one laser configuration and moves it between three forms: a fixed-layout byte packet, this
 * object, and XML. The byte constructor decodes the packet field by field, and ToBytes writes the
 * same fields back in the same order and widths, so the two must change together. Equals and
 * GetHashCode walk the same set of fields, including the collections CorrTable, InitStrings and
 * DeinitStrings that the base class supplies. The XML writers either delegate to XmlHelper or
 * write the fields one by one through a caller's XmlTextWriter.
 */
using System;
using System.Text;
using System.Globalization;
using System.Xml;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Class to allocate memory for and load an entire laser config file 
    /// </summary>
    public partial class LaserConfigData : LaserConfigReader, IBaseXmlWriter, IByteData
    {
        /// <summary>
        /// Used to format floating-point values in the XML output. Creating it with useUserOverride
        /// false means user changes to the regional settings cannot alter the decimal separator.
        /// </summary>
        private CultureInfo usCulture = new CultureInfo("en-US", false);

        /// <summary>
        /// Constructor
        /// </summary>
		public LaserConfigData() : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pbPacketStream">input to be converted to LaserConfigData</param>
        public LaserConfigData(byte[] pbPacketStream)
        {
            // Decodes the packet strictly by position with a running offset; nothing in the stream
            // marks field boundaries. The reads below consume 9860 bytes: 20 bytes of flags and
            // short values, 64 bytes of scalars, the 1024-byte correction table, 48 more bytes of
            // scalars, four 256-byte text slots, then 20 and 10 further 256-byte slots. A shorter
            // array makes BitConverter or Array.Copy throw partway through.
            int index = 0;
            
            // Each flag takes one byte; BitConverter.ToBoolean yields true for any nonzero byte.
            FixedFreq               = BitConverter.ToBoolean(pbPacketStream, index);	index += 1;
            FixedPW                 = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            FixedWatts              = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            WattsFlag               = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            ExtPwrCtrl              = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            UseExtPwrCtrl           = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            VisiblePointer          = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            LaserEnableHigh         = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            LaserOnHigh             = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            LaserOn2High            = BitConverter.ToBoolean(pbPacketStream, index);    index += 1;
            // LaserOn1Cfg is the last of eleven one-byte flags (offsets 0 to 10). LaserOn2Cfg and
            // LaserPowerMode are two-byte unsigned values at offsets 11 and 13, and the next five
            // flags occupy offsets 15 to 19.
            LaserOn1Cfg             = BitConverter.ToBoolean(pbPacketStream, index);   index++;
            LaserOn2Cfg             = BitConverter.ToUInt16(pbPacketStream, index);   index += 2;
            LaserPowerMode          = BitConverter.ToUInt16(pbPacketStream, index);   index += 2;
            LaserMOD1High           = BitConverter.ToBoolean(pbPacketStream, index);   index++;
            LaserMOD2High           = BitConverter.ToBoolean(pbPacketStream, index);   index++;
            LaserPowerDOut          = BitConverter.ToBoolean(pbPacketStream, index);   index++;
            LaserFPKHigh            = BitConverter.ToBoolean(pbPacketStream, index);   index++;
            InitLaser               = BitConverter.ToBoolean(pbPacketStream, index);    index +=1;
            // From offset 20, sixteen four-byte integers and floats run up to LaserPowerMap,
            // ending at offset 84.
            MinPulseWidth           = BitConverter.ToInt32(pbPacketStream, index);      index += 4;
            MaxPulseWidth           = BitConverter.ToInt32(pbPacketStream, index);      index += 4;
            MinBits                 = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            MaxBits                 = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            InitBits                = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            FpsPosition             = BitConverter.ToSingle(pbPacketStream, index);	    index += 4;
            FpsWidth                = BitConverter.ToSingle(pbPacketStream, index);	    index += 4;
            LaserPowerDelay         = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            TickleWidth             = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            TickleFrequency         = BitConverter.ToSingle(pbPacketStream, index);	    index += 4;
            TickleWidth2            = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            TickleFrequency2        = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            MinDutyCycle            = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            MaxDutyCycle            = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            LaserType               = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            LaserPowerMap           = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;

            // The 256 correction entries fill offsets 84 to 1107, four bytes each, and are stored
            // into CorrTable by index.
            for (int ii = 0; ii < 256; ++ii)
            {
                CorrTable[ii]       = BitConverter.ToInt32(pbPacketStream, index);		index += 4;
            }

            // Twelve more four-byte values follow from offset 1108 to 1155. BaudRate and the
            // enable and timing values are read as unsigned.
            InitType                = BitConverter.ToInt32(pbPacketStream, index);	    index += 4;
            BaudRate                = BitConverter.ToUInt32(pbPacketStream, index);	    index += 4;
            MinFrequency            = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            MaxFrequency            = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            MinWatts                = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            MaxWatts                = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            MinVolts                = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            MaxVolts                = BitConverter.ToSingle(pbPacketStream, index);		index += 4;
            EnableDelay             = BitConverter.ToUInt32(pbPacketStream, index);	    index += 4;
            EnableTimeout           = BitConverter.ToUInt32(pbPacketStream, index);	    index += 4;
            LaserTiming             = BitConverter.ToUInt32(pbPacketStream, index);	    index += 4;
            LaserModDelay           = BitConverter.ToUInt32(pbPacketStream, index);	    index += 4;
            
            int iStringLength;

            // Each text field sits in a fixed 256-byte slot; LaserName's slot starts at offset
            // 1156. Only the ValueLength count of bytes is kept, but the offset always advances a
            // full 256 so the next slot lines up.
            iStringLength = pbPacketStream.ValueLength(index, 256);
            m_byteLaserName = new byte[iStringLength];
            Array.Copy(pbPacketStream, index, m_byteLaserName, 0, iStringLength);
            index += 256;
            
            iStringLength = pbPacketStream.ValueLength(index, 256);
            m_byteLineEnd = new byte[iStringLength];
            Array.Copy(pbPacketStream, index, m_byteLineEnd, 0, iStringLength);
            index += 256;

            iStringLength = pbPacketStream.ValueLength(index, 256);
			m_byteDelimiter = new byte[iStringLength];
            Array.Copy(pbPacketStream, index, m_byteDelimiter, 0, iStringLength);
            index += 256;
            
            iStringLength = pbPacketStream.ValueLength(index, 256);
            m_byteInterlockTxtFile = new byte[iStringLength];
            Array.Copy(pbPacketStream, index, m_byteInterlockTxtFile, 0, iStringLength);
            index += 256;
            
            // The 20 init-string slots start at offset 2180 and the 10 deinit-string slots at
            // 7300, ending at 9860. Each trimmed array is stored into the collection by index.
            for (int ii = 0; ii < 20; ++ii)
            {
                iStringLength = pbPacketStream.ValueLength(index, 256);
                byte[] array256 = new byte[iStringLength];
                Array.Copy(pbPacketStream, index, array256, 0, iStringLength);
                InitStrings[ii] = array256;
                index += 256;
            }

            for (int ii = 0; ii < 10; ++ii)
            {
                iStringLength = pbPacketStream.ValueLength(index, 256);
                byte[] array256 = new byte[iStringLength];
                Array.Copy(pbPacketStream, index, array256, 0, iStringLength);
                DeinitStrings[ii] = array256;
                index += 256;
            }
        }

        /// <summary>
        /// Compare two objects
        /// </summary>
        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so a derived-type instance never equals a
            // LaserConfigData.
            if (obj == null || GetType() != obj.GetType())
            {
                return (false);
            }

            LaserConfigData other = (LaserConfigData)obj;

            // Compares field by field and returns false at the first difference. Float fields use
            // !=, so a NaN never matches even itself, and string fields use String.CompareTo,
            // which compares by culture rather than ordinally.
            if (BaudRate != other.BaudRate)
            {
                return (false);
            }
            if (Delimiter.CompareTo(other.Delimiter) != 0)
            {
                return (false);
            }
            if (LaserFPKHigh != other.LaserFPKHigh)
            {
                return (false);
            }
            if (FpsPosition != other.FpsPosition)
            {
                return (false);
            }
            if (FpsWidth != other.FpsWidth)
            {
                return (false);
            }
            if (InitBits != other.InitBits)
            {
                return (false);
            }
            if (InitLaser != other.InitLaser)
            {
                return (false);
            }
            if (InitType != other.InitType)
            {
                return (false);
            }
            if (InterlockTxtFile.CompareTo(other.InterlockTxtFile) != 0)
            {
                return (false);
            }
            if (LaserEnableHigh != other.LaserEnableHigh)
            {
                return (false);
            }
            if (LaserOnHigh != other.LaserOnHigh)
            {
                return (false);
            }
            if (LaserOn2High != other.LaserOn2High)
            {
                return (false);
            }
            if (LaserOn1Cfg != other.LaserOn1Cfg)
            {
                return (false);
            }
            if (LaserOn2Cfg != other.LaserOn2Cfg)
            {
                return (false);
            }
            if (LaserPowerMode != other.LaserPowerMode)
            {
                return (false);
            }
            if (LaserMOD1High != other.LaserMOD1High)
            {
                return (false);
            }
            if (LaserMOD2High != other.LaserMOD2High)
            {
                return (false);
            }
            if (LaserPowerDOut != other.LaserPowerDOut)
            {
                return (false);
            }
            if (LaserName.CompareTo(other.LaserName) != 0)
            {
                return (false);
            }
            if (LaserPowerDelay != other.LaserPowerDelay)
            {
                return (false);
            }
            if (LaserType != other.LaserType)
            {
                return (false);
            }
            if (LaserPowerMap != other.LaserPowerMap)
            {
                return (false);
            }
            if (LineEnd.CompareTo(other.LineEnd) != 0)
            {
                return (false);
            }
            if (MaxBits != other.MaxBits)
            {
                return (false);
            }
            if (MaxDutyCycle != other.MaxDutyCycle)
            {
                return (false);
            }
            if (MaxFrequency != other.MaxFrequency)
            {
                return (false);
            }
            if (MaxPulseWidth != other.MaxPulseWidth)
            {
                return (false);
            }
            if (MaxVolts != other.MaxVolts)
            {
                return (false);
            }
            if (MaxWatts != other.MaxWatts)
            {
                return (false);
            }
            if (MinBits != other.MinBits)
            {
                return (false);
            }
            if (MinDutyCycle != other.MinDutyCycle)
            {
                return (false);
            }
            if (MinFrequency != other.MinFrequency)
            {
                return (false);
            }
            if (MinPulseWidth != other.MinPulseWidth)
            {
                return (false);
            }
            if (MinVolts != other.MinVolts)
            {
                return (false);
            }
            if (MinWatts != other.MinWatts)
            {
                return (false);
            }
            // ServerName takes part in equality even though neither the byte constructor nor
            // ToBytes carries it.
            if (ServerName.CompareTo(other.ServerName) != 0)
            {
                return (false);
            }
            if (ExtPwrCtrl != other.ExtPwrCtrl)
            {
                return (false);
            }
            if (UseExtPwrCtrl != other.UseExtPwrCtrl)
            {
                return (false);
            }
            if (FixedFreq != other.FixedFreq)
            {
                return (false);
            }
            if (FixedPW != other.FixedPW)
            {
                return (false);
            }
            if (FixedWatts != other.FixedWatts)
            {
                return (false);
            }
            if (TickleWidth != other.TickleWidth)
            {
                return (false);
            }
            if (TickleFrequency != other.TickleFrequency)
            {
                return (false);
            }
            if (TickleWidth2 != other.TickleWidth2)
            {
                return (false);
            }
            if (TickleFrequency2 != other.TickleFrequency2)
            {
                return (false);
            }
            if (VisiblePointer != other.VisiblePointer)
            {
                return (false);
            }
            if (WattsFlag != other.WattsFlag)
            {
                return (false);
            }
            if (LaserTiming != other.LaserTiming)
            {
                return (false);
            }
            if (LaserModDelay != other.LaserModDelay)
            {
                return (false);
            }

            // The loops are bounded by this object's counts and index the other object's
            // collections at the same positions, so the other object needs at least as many
            // entries or the indexing throws. The byte-array CompareTo extension is treated as
            // returning true on a match.
            for (int ii = 0; ii < InitStrings.Count; ++ii)
            {
                byte[] a = (byte[])InitStrings[ii];
                byte[] a2 = (byte[])other.InitStrings[ii];
                if (!a.CompareTo(a2))
                {
                    return (false);
                }
            }

            for (int ii = 0; ii < DeinitStrings.Count; ++ii)
            {
                byte[] a = (byte[])DeinitStrings[ii];
                byte[] a2 = (byte[])other.DeinitStrings[ii];
                if (!a.CompareTo(a2))
                {
                    return (false);
                }
            }

            // Entries are unboxed with an int cast before comparison, so the table must hold boxed
            // int values.
            for (int ii = 0; ii < CorrTable.Count; ++ii)
            {
                int d = (int)CorrTable[ii];
                int d2 = (int)other.CorrTable[ii];
                if (d != d2)
                {
                    return (false);
                }
            }

           
			return (true);
        }
        
        /// <summary>
        /// Hash Code of both objects
        /// </summary>
        public override int GetHashCode()
        {
            // Builds the hash by the multiply-by-37-and-add pattern, seeded with 17, over the same
            // fields Equals checks and in the same order. The arithmetic relies on the default
            // unchecked context to wrap on overflow. Equal objects must hash alike, so a field
            // added to Equals should be added here too.
            int hashcode = 17;
			
			hashcode = 37 * hashcode + BaudRate.GetHashCode();
            hashcode = 37 * hashcode + Delimiter.GetHashCode();
			hashcode = 37 * hashcode + LaserFPKHigh.GetHashCode();
            hashcode = 37 * hashcode + FpsPosition.GetHashCode();
            hashcode = 37 * hashcode + FpsWidth.GetHashCode();
            hashcode = 37 * hashcode + InitBits.GetHashCode();
            hashcode = 37 * hashcode + InitLaser.GetHashCode();
            hashcode = 37 * hashcode + InitType.GetHashCode();
            hashcode = 37 * hashcode + InterlockTxtFile.GetHashCode();
            hashcode = 37 * hashcode + LaserEnableHigh.GetHashCode();
            hashcode = 37 * hashcode + LaserOnHigh.GetHashCode();
            hashcode = 37 * hashcode + LaserOn2High.GetHashCode();
            hashcode = 37 * hashcode + LaserOn1Cfg.GetHashCode();
            hashcode = 37 * hashcode + LaserOn2Cfg.GetHashCode();
            hashcode = 37 * hashcode + LaserPowerMode.GetHashCode();
            hashcode = 37 * hashcode + LaserMOD1High.GetHashCode();
            hashcode = 37 * hashcode + LaserMOD2High.GetHashCode();
            hashcode = 37 * hashcode + LaserPowerDOut.GetHashCode();
            hashcode = 37 * hashcode + LaserName.GetHashCode();
            hashcode = 37 * hashcode + LaserPowerDelay.GetHashCode();
            hashcode = 37 * hashcode + LaserType.GetHashCode();
            hashcode = 37 * hashcode + LaserPowerMap.GetHashCode();
            hashcode = 37 * hashcode + LineEnd.GetHashCode();
            hashcode = 37 * hashcode + MaxBits.GetHashCode();
            hashcode = 37 * hashcode + MaxDutyCycle.GetHashCode();
            hashcode = 37 * hashcode + MaxFrequency.GetHashCode();
            hashcode = 37 * hashcode + MaxPulseWidth.GetHashCode();
            hashcode = 37 * hashcode + MaxVolts.GetHashCode();
            hashcode = 37 * hashcode + MaxWatts.GetHashCode();
            hashcode = 37 * hashcode + MinBits.GetHashCode();
            hashcode = 37 * hashcode + MinDutyCycle.GetHashCode();
            hashcode = 37 * hashcode + MinFrequency.GetHashCode();
            hashcode = 37 * hashcode + MinPulseWidth.GetHashCode();
            hashcode = 37 * hashcode + MinVolts.GetHashCode();
            hashcode = 37 * hashcode + MinWatts.GetHashCode();
            hashcode = 37 * hashcode + ServerName.GetHashCode();
            hashcode = 37 * hashcode + ExtPwrCtrl.GetHashCode();
            hashcode = 37 * hashcode + UseExtPwrCtrl.GetHashCode();
            hashcode = 37 * hashcode + FixedFreq.GetHashCode();
            hashcode = 37 * hashcode + FixedPW.GetHashCode();
            hashcode = 37 * hashcode + FixedWatts.GetHashCode();
            hashcode = 37 * hashcode + TickleWidth.GetHashCode();
            hashcode = 37 * hashcode + TickleFrequency.GetHashCode();
            hashcode = 37 * hashcode + TickleWidth2.GetHashCode();
            hashcode = 37 * hashcode + TickleFrequency2.GetHashCode();
			hashcode = 37 * hashcode + VisiblePointer.GetHashCode();
            hashcode = 37 * hashcode + WattsFlag.GetHashCode();
            hashcode = 37 * hashcode + LaserTiming.GetHashCode();
            hashcode = 37 * hashcode + LaserModDelay.GetHashCode();

            // Every byte of each string is folded in as a raw value, so both the contents and the
            // array length affect the hash.
            for (int ii = 0; ii < InitStrings.Count; ++ii)
            {
				byte[] d = (byte[])InitStrings[ii];
                foreach (byte bValue in d)
                {
                    hashcode = 37 * hashcode + bValue;
                }
            }

            for (int ii = 0; ii < DeinitStrings.Count; ++ii)
            {
                byte[] d = (byte[])DeinitStrings[ii];
                foreach (byte bValue in d)
                {
                    hashcode = 37 * hashcode + bValue;
                }
            }

            // Correction entries are unboxed to int before hashing, matching the cast in Equals.
            for (int ii = 0; ii < CorrTable.Count; ++ii)
            {
                int d = (int)CorrTable[ii];
                hashcode = 37 * hashcode + d.GetHashCode();
            }

            return (hashcode);
        }

        #region IByteData members

        /// <summary>
        /// Gets the LaserConfigData values as an array of bytes 
        /// </summary>
        public byte[] ToBytes()
        {
            // Converts each scalar with BitConverter in exactly the order the byte constructor
            // reads them. Each array's width comes from the property's type, so the layout only
            // matches the decoder while those types keep the widths it reads.
            byte[] b1  = BitConverter.GetBytes(FixedFreq);
            byte[] b2  = BitConverter.GetBytes(FixedPW);
            byte[] b3  = BitConverter.GetBytes(FixedWatts);
            byte[] b4  = BitConverter.GetBytes(WattsFlag);
            byte[] b5  = BitConverter.GetBytes(ExtPwrCtrl);
            byte[] b6  = BitConverter.GetBytes(UseExtPwrCtrl);
            byte[] b7  = BitConverter.GetBytes(VisiblePointer);
            byte[] b8  = BitConverter.GetBytes(LaserEnableHigh);
            byte[] b9  = BitConverter.GetBytes(LaserOnHigh);
            byte[] b10 = BitConverter.GetBytes(LaserOn2High);
            byte[] b12 = BitConverter.GetBytes(LaserOn1Cfg);
            byte[] b13 = BitConverter.GetBytes(LaserOn2Cfg);
            byte[] b14 = BitConverter.GetBytes(LaserPowerMode);
            byte[] b15 = BitConverter.GetBytes(LaserMOD1High);
            byte[] b16 = BitConverter.GetBytes(LaserMOD2High);
            byte[] b17 = BitConverter.GetBytes(LaserPowerDOut);
			byte[] b18 = BitConverter.GetBytes(LaserFPKHigh);
            byte[] b19 = BitConverter.GetBytes(InitLaser);
            byte[] b20 = BitConverter.GetBytes(MinPulseWidth);
            byte[] b21 = BitConverter.GetBytes(MaxPulseWidth);
            byte[] b22 = BitConverter.GetBytes(MinBits);
            byte[] b23 = BitConverter.GetBytes(MaxBits);
            byte[] b24 = BitConverter.GetBytes(InitBits);
            byte[] b25 = BitConverter.GetBytes(FpsPosition);
            byte[] b26 = BitConverter.GetBytes(FpsWidth);
            byte[] b27 = BitConverter.GetBytes(LaserPowerDelay);
            byte[] b28 = BitConverter.GetBytes(TickleWidth);
            byte[] b29 = BitConverter.GetBytes(TickleFrequency);
            byte[] b30 = BitConverter.GetBytes(TickleWidth2);
            byte[] b31 = BitConverter.GetBytes(TickleFrequency2);
            byte[] b32 = BitConverter.GetBytes(MinDutyCycle);
            byte[] b33 = BitConverter.GetBytes(MaxDutyCycle);
            byte[] b34 = BitConverter.GetBytes(LaserType);
            byte[] b35 = BitConverter.GetBytes(LaserPowerMap);
            byte[] b36 = BitConverter.GetBytes(InitType);
            byte[] b37 = BitConverter.GetBytes(BaudRate);
            byte[] b38 = BitConverter.GetBytes(MinFrequency);
            byte[] b39 = BitConverter.GetBytes(MaxFrequency);
            byte[] b40 = BitConverter.GetBytes(MinWatts);
            byte[] b41 = BitConverter.GetBytes(MaxWatts);
            byte[] b42 = BitConverter.GetBytes(MinVolts);
            byte[] b43 = BitConverter.GetBytes(MaxVolts);
            byte[] b44 = BitConverter.GetBytes(EnableDelay);
            byte[] b45 = BitConverter.GetBytes(EnableTimeout);
            byte[] b46 = BitConverter.GetBytes(LaserTiming);
            byte[] b47 = BitConverter.GetBytes(LaserModDelay);
            
            // The total is the sum of the scalar widths plus 1024 for the correction table (256 ×
            // 4), four 256-byte text slots, 5120 for 20 init strings and 2560 for 10 deinit
            // strings. With the widths the constructor reads, that is 9860 bytes. A new array is
            // zero-filled, so unused slot bytes stay zero.
            byte[] buf =  new byte[b1.Length + b2.Length + b3.Length +
                                  b4.Length + b5.Length + b6.Length +
                                  b7.Length + b8.Length + b9.Length +
                                  b10.Length + b12.Length + b13.Length +
                                  b14.Length + b15.Length + b16.Length +
                                  b17.Length + b18.Length + b19.Length +
                                  b20.Length + b21.Length + b22.Length +
                                  b23.Length + b24.Length + b25.Length +
                                  b26.Length + b27.Length + b28.Length +
                                  b29.Length + b30.Length + b31.Length +
                                  b32.Length + b33.Length + b34.Length
                                  + b35.Length + 1024 + b36.Length + b37.Length +
                                  b38.Length + b39.Length + b40.Length +
                                  b41.Length + b42.Length + b43.Length +
                                  b44.Length + b45.Length + b46.Length + 
                                  b47.Length +
                                  256 + 256 + 256 + 256 +
                                  5120 + 2560];

            int index = 0;
            
            // The first field goes to offset 0 through the short Array.Copy overload; every later
            // copy is placed at the running index.
            Array.Copy(b1,buf,b1.Length);   
            index += b1.Length;
            Array.Copy(b2,0,buf,index,b2.Length);   
            index += b2.Length;
            Array.Copy(b3,0,buf,index,b3.Length);   
            index += b3.Length;
            Array.Copy(b4,0,buf,index,b4.Length);   
            index += b4.Length;
            Array.Copy(b5,0,buf,index,b5.Length);   
            index += b5.Length;
            Array.Copy(b6,0,buf,index,b6.Length);   
            index += b6.Length;
            Array.Copy(b7,0,buf,index,b7.Length);   
            index += b7.Length;
            Array.Copy(b8,0,buf,index,b8.Length);   
            index += b8.Length;
            Array.Copy(b9,0,buf,index,b9.Length);   
            index += b9.Length;
            Array.Copy(b10,0,buf,index,b10.Length); 
            index += b10.Length;
            Array.Copy(b12,0,buf,index,b12.Length); 
            index += b12.Length;
            Array.Copy(b13,0,buf,index,b13.Length); 
            index += b13.Length;
            Array.Copy(b14,0,buf,index,b14.Length); 
            index += b14.Length;
            Array.Copy(b15,0,buf,index,b15.Length); 
            index += b15.Length;
            Array.Copy(b16,0,buf,index,b16.Length); 
            index += b16.Length;
            Array.Copy(b17,0,buf,index,b17.Length); 
            index += b17.Length;
			Array.Copy(b18,0,buf,index,b18.Length); 
			index += b18.Length;
            Array.Copy(b19,0,buf,index,b19.Length); 
            index += b19.Length;
            Array.Copy(b20,0,buf,index,b20.Length); 
            index += b20.Length;
            Array.Copy(b21,0,buf,index,b21.Length); 
            index += b21.Length;
            Array.Copy(b22,0,buf,index,b22.Length);
            index += b22.Length;
            Array.Copy(b23,0,buf,index,b23.Length);
            index += b23.Length;
            Array.Copy(b24,0,buf,index,b24.Length);
            index += b24.Length;
            Array.Copy(b25,0,buf,index,b25.Length);
            index += b25.Length;
            Array.Copy(b26,0,buf,index,b26.Length);
            index += b26.Length;
            Array.Copy(b27,0,buf,index,b27.Length);
            index += b27.Length;
            Array.Copy(b28,0,buf,index,b28.Length);
            index += b28.Length;
            Array.Copy(b29,0,buf,index,b29.Length);
            index += b29.Length;
            Array.Copy(b30,0,buf,index,b30.Length);
            index += b30.Length;
            Array.Copy(b31,0,buf,index,b31.Length);
            index += b31.Length;
            Array.Copy(b32,0,buf,index,b32.Length);
            index += b32.Length;
            Array.Copy(b33,0,buf,index,b33.Length);
            index += b33.Length;
            Array.Copy(b34,0,buf,index,b34.Length);
            index += b34.Length;
            Array.Copy(b35,0,buf,index,b35.Length);
			index += b35.Length;
            
            // The correction table is written after LaserPowerMap and before InitType, the same
            // position the decoder reads it from. Each entry is unboxed to int so it takes four
            // bytes.
            byte[] b;
			for (int ii = 0; ii < 256; ++ii)
			{
				b = BitConverter.GetBytes((int) CorrTable[ii]);
				Array.Copy(b,0,buf,index,b.Length);
				index += b.Length;
			}

			// These are the twelve scalars the decoder reads after the table, from InitType
			// through LaserModDelay.
			Array.Copy(b36,0,buf,index,b36.Length);
			index += b36.Length;
			Array.Copy(b37,0,buf,index,b37.Length);
			index += b37.Length;
			Array.Copy(b38,0,buf,index,b38.Length);
			index += b38.Length;
			Array.Copy(b39,0,buf,index,b39.Length);
			index += b39.Length;
			Array.Copy(b40,0,buf,index,b40.Length);
			index += b40.Length;
			Array.Copy(b41,0,buf,index,b41.Length);
			index += b41.Length;
			Array.Copy(b42,0,buf,index,b42.Length);
			index += b42.Length;
			Array.Copy(b43,0,buf,index,b43.Length);
			index += b43.Length;
			Array.Copy(b44,0,buf,index,b44.Length);
			index += b44.Length;
			Array.Copy(b45,0,buf,index,b45.Length);
			index += b45.Length;
            Array.Copy(b46,0,buf,index,b46.Length);
            index += b46.Length;
            Array.Copy(b47,0,buf,index,b47.Length);
            index += b47.Length;

            // Each text field is copied at its stored length, and the index advances a full 256
            // regardless, leaving zero padding. A stored value must fit within 256 bytes, or it
            // runs into the next slot or past the buffer.
            Array.Copy(m_byteLaserName, 0, buf, index, m_byteLaserName.Length);
            index += 256;

            Array.Copy(m_byteLineEnd, 0, buf, index, m_byteLineEnd.Length);
            index += 256;

            Array.Copy(m_byteDelimiter, 0, buf, index, m_byteDelimiter.Length);
            index += 256;
            
            Array.Copy(m_byteInterlockTxtFile, 0, buf, index, m_byteInterlockTxtFile.Length);
            index += 256;

            // Exactly 20 init and 10 deinit slots are written whatever the collection counts are,
            // so InitStrings needs at least 20 entries and DeinitStrings at least 10.
            for (int ii = 0; ii < 20; ++ii)
            {
                Array.Copy((byte[])InitStrings[ii], 0, buf, index, ((byte[])InitStrings[ii]).Length);
                index += 256;
            }

            for (int ii = 0; ii < 10; ++ii)
            {
                Array.Copy((byte[])DeinitStrings[ii], 0, buf, index, ((byte[])DeinitStrings[ii]).Length);
                index += 256;
            }
			
            return (buf);
        }
        #endregion IByteData members

        #region IBaseXmlWriter members

        /// <summary>
        /// Writes the LaserConfigData values as an XML string
        /// </summary>
        public string ToXML()
        {
            // Both string overloads hand the object to XmlHelper, passing indent 0 here or the
            // caller's indent in the overload below, with the same third argument in each.
            return XmlHelper.ToXML(this, 0, false);
        }

        /// <summary>
        /// Writes the LaserConfigData values as an XML string
        /// </summary>
        /// <param name="puiTabIndent"></param>
        public string ToXML(uint puiTabIndent)
        {
            return XmlHelper.ToXML(this, puiTabIndent, false);
        }

        /// <summary>
        /// Gets the XML header for the LaserConfigData
        /// </summary>
        public string ToXMLHeader()
        {
            // The object-based header and footer also come from XmlHelper and return strings
            // rather than writing to a writer.
            return XmlHelper.ToXMLHeader((object)this);
        }

        /// <summary>
        /// Gets the XML footer for the LaserConfigData
        /// </summary>
        public string ToXMLFooter()
        {
            return XmlHelper.ToXMLFooter((object)this);
        }
        #endregion IBaseXmlWriter members

        /// <summary>
        /// Writes the XML header, uses the writer passed in.
        /// </summary>
        /// <param name="poWrite">The Writer to use</param>
        public void ToXMLHeader(XmlTextWriter poWrite)
        {
            // Passes the Type and Version values from the base class to the helper that writes to
            // the caller's writer.
            XmlHelper.ToXMLHeader(poWrite, Type, Version);
        }

        /// <summary>
        /// Writes the XML footer, uses the writer passed in.
        /// </summary>
        /// <param name="poWrite">The Writer to use</param>
        public void ToXMLFooter(XmlTextWriter poWrite)
        {
            XmlHelper.ToXMLFooter(poWrite);
        }

		/// <summary>
		/// Writes the LaserConfigData using the writer provided.
		/// </summary>
		/// <param name="poWrite"></param>
		/// <param name="puiTabIndent"></param>
		public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
		{
			//Indent and line break appropriately
			string strSpacer = XmlHelper.Indent(puiTabIndent);
			// Writes only the child elements and no enclosing element of its own. Before each
			// element it writes a CRLF, the indent for the given level and one extra tab. Tag
			// names are short forms, not property names; for example, WattsFlag is written as
			// WattsUnits and VisiblePointer as VisPtr.
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");

			// Flags are written with bool.ToString, which gives "True" or "False".
			poWrite.WriteElementString("FixedFreq", FixedFreq.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("FixedPW", FixedPW.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("FixedWatts", FixedWatts.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("WattsUnits", WattsFlag.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("ExtPwrCtrl", ExtPwrCtrl.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("UseExtPwrCtrl", UseExtPwrCtrl.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("VisPtr", VisiblePointer.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LENAHigh", LaserEnableHigh.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LONHigh", LaserOnHigh.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LON2High", LaserOn2High.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LON1Cfg", LaserOn1Cfg.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LON2Cfg", LaserOn2Cfg.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			// A LaserPowerMode of 0 is written as "7bit", and any other value, not only 1, as
			// "8bit".
			if (LaserPowerMode == 0)
			{
				poWrite.WriteElementString("LsrPwrMode","7bit");
			}
			else
			{
				poWrite.WriteElementString("LsrPwrMode","8bit");
			}
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LMOD1High", LaserMOD1High.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LMOD2High", LaserMOD2High.ToString());
			poWrite.WriteElementString("LPowerDOut", LaserPowerDOut.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LFPKHigh", LaserFPKHigh.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("InitLaser", InitLaser.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
            // Each min and max pair is written as two attributes on one empty element rather than
            // as two elements.
            poWrite.WriteStartElement("Pulse");
            poWrite.WriteAttributeString("min", MinPulseWidth.ToString());
            poWrite.WriteAttributeString("max", MaxPulseWidth.ToString());
            poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
            poWrite.WriteStartElement("Bits");
            poWrite.WriteAttributeString("min", MinBits.ToString());
            poWrite.WriteAttributeString("max", MaxBits.ToString());
            poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("InitBits", InitBits.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			// Floats are formatted with the en-US number format, so the decimal separator is a
			// period under any thread culture. Integer values use plain ToString.
			poWrite.WriteElementString("FpsPos", FpsPosition.ToString(usCulture.NumberFormat));
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("FpsWidth", FpsWidth.ToString(usCulture.NumberFormat));
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrPwrDly", LaserPowerDelay.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("TickleWidth1", TickleWidth.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("TickleFreq1", TickleFrequency.ToString(usCulture.NumberFormat));
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("TickleWidth2", TickleWidth2.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("TickleFreq2", TickleFrequency2.ToString(usCulture.NumberFormat));
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
            poWrite.WriteStartElement("Duty");
            poWrite.WriteAttributeString("min", MinDutyCycle.ToString());
            poWrite.WriteAttributeString("max", MaxDutyCycle.ToString());
            poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrType", LaserType.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrPowerMap", LaserPowerMap.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("InitType", InitType.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("BaudRate", BaudRate.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteStartElement("Freq");
			poWrite.WriteAttributeString("min", MinFrequency.ToString(usCulture.NumberFormat));
			poWrite.WriteAttributeString("max", MaxFrequency.ToString(usCulture.NumberFormat));
			poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteStartElement("Watts");
			poWrite.WriteAttributeString("min", MinWatts.ToString(usCulture.NumberFormat));
			poWrite.WriteAttributeString("max", MaxWatts.ToString(usCulture.NumberFormat));
			poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteStartElement("Volts");
			poWrite.WriteAttributeString("min", MinVolts.ToString(usCulture.NumberFormat));
			poWrite.WriteAttributeString("max", MaxVolts.ToString(usCulture.NumberFormat));
			poWrite.WriteEndElement();
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrEnaDly", EnableDelay.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrEnaTmo", EnableTimeout.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrTiming", LaserTiming.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("LsrModDly", LaserModDelay.ToString());
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
            // Text fields go through WriteElementString, and XmlTextWriter escapes markup
            // characters such as < and & in them.
            poWrite.WriteElementString("LsrName", LaserName);
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("InitStrEOL", LineEnd);
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("InitStrDelim", Delimiter);
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			poWrite.WriteElementString("Interlock", InterlockTxtFile);
			poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");

			// A container element is written only when its collection has entries. Each entry is
			// indented one tab deeper than the container.
			if (InitStrings.Count > 0)
			{
				poWrite.WriteStartElement(null, "InitStrings", null);
				poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
				foreach (byte[] strUnit in InitStrings)
				{
					poWrite.WriteWhitespace("\t");
                    // Each stored byte array is decoded as ASCII, up to the length ValueLength
                    // reports for the whole array.
                    poWrite.WriteElementString("InitString", Encoding.ASCII.GetString(strUnit, 0, strUnit.ValueLength(0, strUnit.Length, Encoding.ASCII)));
					poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
				}
				poWrite.WriteEndElement();
				poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			}

			if (DeinitStrings.Count > 0)
			{
				poWrite.WriteStartElement(null, "DeinitStrings", null);
				poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
                foreach (byte[] strUnit in DeinitStrings)
				{
					poWrite.WriteWhitespace("\t");
                    poWrite.WriteElementString("DeinitString", Encoding.ASCII.GetString(strUnit, 0, strUnit.ValueLength(0, strUnit.Length, Encoding.ASCII)));
					poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
				}
				poWrite.WriteEndElement();
				poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
			}
			// Correction entries are written as decimal integers, one Entry element each, after an
			// unboxing cast to int in the foreach.
			if (CorrTable.Count > 0)
			{
				poWrite.WriteStartElement(null, "CorrTable", null);
				poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
				foreach (int iEntry in CorrTable)
				{
					poWrite.WriteWhitespace("\t");
					poWrite.WriteElementString("Entry", iEntry.ToString());
					poWrite.WriteWhitespace("\r\n" + strSpacer + "\t");
				}
				poWrite.WriteEndElement();
				// The closing whitespace leaves out the extra tab, so whatever follows returns to
				// the outer indentation level.
				poWrite.WriteWhitespace("\r\n" + strSpacer);
			}
		}
	}
}
