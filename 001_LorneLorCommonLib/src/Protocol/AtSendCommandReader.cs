/*
 * Holds the command string and argument array of the send-command message and decodes them from
 * bytes. After skipping the 4-byte ID it reads a 4-byte length and that many UTF-16 bytes for the
 * command. It then reads a 4-byte count and that many length-prefixed arguments. It throws
 * ArgumentOutOfRangeException when a length or count claims more bytes than remain.
 */
using System;
using System.Text;

namespace LorneLor.CommonLib.Protocol
    {
    public class AtSendCommandReader
        {
        public static readonly int ID = 1130;

        #region variables
        private string command;
        private string[] args;
        #endregion
        #region properties

        public string Command
            {
            get
                {
                return command;
                }
            set
                {
                command = value;
                }
            }

        public string[] Args
            {
            get
                {
                return args;
                }
            set
                {
                args = value;
                }
            }

#endregion
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AtSendCommandReader()
            {
            command = string.Empty;
            // Starting empty rather than null lets the derived ToBytes serialize a freshly
            // constructed instance.
            args = new string[0];
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pbyteData">ID and data</param>
        public AtSendCommandReader(byte[] pbyteData)
            {
            int iIndex = 0;

            //Skip command ID
            iIndex += 4;

            //Get command
            int iLength = BitConverter.ToInt32(pbyteData, iIndex);
            iIndex += 4;
            // Example: in a 12-byte array, 4 bytes remain after index 8, so a length field of 6
            // throws here.
            if (iLength < 0 || iLength > pbyteData.Length - iIndex)
                {
                throw new ArgumentOutOfRangeException("pbyteData");
                }
            command = Encoding.Unicode.GetString(pbyteData, iIndex, iLength);
            iIndex += iLength;

            //Get args
            int iArgCount = BitConverter.ToInt32(pbyteData, iIndex);
            iIndex += 4;
            // every arg carries at least its 4 byte length
            if (iArgCount < 0 || iArgCount > (pbyteData.Length - iIndex) / 4)
                {
                throw new ArgumentOutOfRangeException("pbyteData");
                }
            Args = new string[iArgCount];

            for (int iInz = 0; iInz < iArgCount; iInz++)
                {
                // Each argument's length is checked against the remaining bytes just like the
                // command's. An array that ends before a length field makes BitConverter throw
                // instead.
                iLength = BitConverter.ToInt32(pbyteData, iIndex);
                iIndex += 4;
                if (iLength < 0 || iLength > pbyteData.Length - iIndex)
                    {
                    throw new ArgumentOutOfRangeException("pbyteData");
                    }
                Args[iInz] = Encoding.Unicode.GetString(pbyteData, iIndex, iLength);
                iIndex += iLength;
                }
            }
        #endregion
        }
    }
