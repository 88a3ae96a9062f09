using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Management;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Barcode;
using WelveVex.Extension.SMAPI;

namespace WelveVex.Extension.SMAPI
{
    /// <summary>
    /// Provide missing methods or extension methods that can be used to craete SVG graphics.
    /// </summary>
    internal static class MoreDrawingHelpers
    {
        /// <summary>
        /// Extension method for sutracting points.
        /// </summary>
        /// <param name="points">Contains point X and Y.</param>
        /// <param name="pointSubtractedFrom">Contains point X and Y.</param>
        /// <returns>The subtracted points.</returns>
        public static PointF Subtract(this PointF points, PointF pointSubtractedFrom)
        {
            // The argument is subtracted from the instance: (5,3) minus (2,1) gives (3,2).
            return new PointF(points.X - pointSubtractedFrom.X, points.Y - pointSubtractedFrom.Y);
        }

        /// <summary>
        /// Extension method for taking the diferential product of two points.
        /// </summary>
        /// <param name="firstPoint">Contains point X and Y.</param>
        /// <param name="secondPoint">Contains point X and Y.</param>
        /// <returns>The differential product.</returns>
        public static float dot(this PointF firstPoint, PointF secondPoint)
        {
            // This returns X1·Y2 − Y1·X2, the signed two-dimensional cross product, not X1·X2 +
            // Y1·Y2. For example, (1,0) with (0,1) gives 1, and the swapped order gives −1.
            return (firstPoint.X * secondPoint.Y) - (firstPoint.Y * secondPoint.X);
        }

        /// <summary>
        /// Extension method for adding to a listed collection.
        /// </summary>
        /// <param name="listOfPoints">List of points to add to.</param>
        /// <param name="point">Contains point X and Y.</param>
        public static void AddToHeadPrimary(this IList<PointF> listOfPoints, PointF point)
        {
            // Inserting at index 0 shifts every existing element, so TopPrimary afterwards returns
            // this point.
            listOfPoints.Insert(0, point);
        }

        /// <summary>
        /// Extension method for adding to a listed collection.
        /// </summary>
        /// <param name="listOfPoints">List of points to add to.</param>
        /// <param name="point">Contains point X and Y.</param>
        public static void AddToBottomPrimary(this IList<PointF> listOfPoints, PointF point)
        {
            listOfPoints.Add(point);
        }

        /// <summary>
        /// Extension method for reading the first point of a listed collection.
        /// </summary>
        /// <param name="listOfPoints">List of points to read from.</param>
        public static PointF TopPrimary(this IList<PointF> listOfPoints)
        {
            // An empty list throws here, because there is no index 0.
            return listOfPoints[0];
        }

        /// <summary>
        /// Extension method for reading the last point of a listed collection.
        /// </summary>
        /// <param name="listOfPoints">List of points to read from.</param>
        public static PointF BottomPrimary(this IList<PointF> listOfPoints)
        {
            // On an empty list, Count − 1 is −1, and the indexer throws.
            return listOfPoints[listOfPoints.Count - 1];
        }

        /// <summary>
        /// This method converts human readable data in to human readable text info.
        /// </summary>
        /// <param name="humanReadTextData">Contains the human readable data to convert from.</param>
        /// <returns>The converted human readable text info.</returns>
        internal static HumanReadableTextInfo ConvertHumanReadableDataInToTextInfo(BarcodeHumanReadableData humanReadTextData)
        {
            HumanReadableTextInfo hriRawData = null;
            // A null input returns null rather than an empty settings object.
            if (humanReadTextData != null)
            {
                hriRawData = new HumanReadableTextInfo();
                hriRawData.Enabled = humanReadTextData.IsHumanReadableTextEnabled;
                hriRawData.IsLegibleAsNumbers = humanReadTextData.IsLegibleAsNumbers;
                hriRawData.Alignment = humanReadTextData.Alignment;
                hriRawData.HatchType = humanReadTextData.HatchType;
                hriRawData.OffsetFromBarcode = humanReadTextData.OffsetFromBarcode;
                hriRawData.Placement = humanReadTextData.Placement;
                hriRawData.AddendaOrOverTextRelativePosition = humanReadTextData.AddendaAndOverTextRelativePosition;
                hriRawData.MarkingOrder = humanReadTextData.MarkingOrder;
                hriRawData.UpcMarginCharacter = humanReadTextData.UpcMarginCharacter;
                hriRawData.TextMatchesEncodedContents = humanReadTextData.TextMatchesEncodedContents;
                // Margins is dereferenced on both objects, so neither may be null.
                hriRawData.Margins.ExpansionMethod = humanReadTextData.Margins.ExpansionMethod;
                hriRawData.Margins.MarginTop = humanReadTextData.Margins.MarginTop;
                hriRawData.Margins.MarginBottom = humanReadTextData.Margins.MarginBottom;
                hriRawData.Margins.MarginLeft = humanReadTextData.Margins.MarginLeft;
            }

            return hriRawData;
        }
    }

    /// <summary>
    /// Constants and values used in creation of symbologies.
    /// </summary>
    internal static class SymbologyConstants
    {
        /// <summary>
        /// Constant used in creation of PDF417 symbologies.
        /// </summary>
        public const float SYMBOLOGY_MODULE_HEIGHT_SCALING_CONSTANT_FOR_PDF417 = 31f;

        /// <summary>
        /// This method will retrieve the first characters left offset for positional symbologies and absolute value for other symbologies.
        /// </summary>
        public static float DX1
        {
            get
            {
                // This is a fixed value of 8, whatever symbology is being built.
                return 8;
            }
        }
    }

    /// <summary>
    /// This class builds an identifier from the hardware of the machine.
    /// </summary>
    internal static class BarcodeHash
    {
        /// <summary>
        /// Verifies existing DPM.
        /// </summary>
        /// <returns>A string containing the machine identifier in four groups.</returns>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        public static string VerifyExistingDPM()
        {
            // get the bytes...
            byte[] hash = MD5CheckSum();

            // ...and turn them into a string.
            var cl = new LogicNP.CryptoLicensing.CryptoLicense();
            string s = cl.HexStringEncode(hash);

            // strip the right number of characters out of the hash to create our new key.
            return string.Format(
                   CultureInfo.InvariantCulture,
                   "{0}-{1}-{2}-{3}",
                   s.Substring(0, 6),
                   s.Substring(6, 6),
                   s.Substring(12, 6),
                   s.Substring(18, 6));
        }

        /// <summary>
        /// Creates a checksum based on the code version, the CPU id, the motherboard id and the volume serial number.
        /// </summary>
        /// <returns>An array of bytes containing the checksum.</returns>
        public static byte[] MD5CheckSum()
        {
            // create the bit array - container for the data we will use to create the checksum.
            var bitArray = new List<bool>();

            // create the MD5 algorithm.
            var md5Algorithm = new System.Security.Cryptography.MD5CryptoServiceProvider();

            // Add the code's version.
            AppendBytesToBits(bitArray, GetCodeVersion(), 0, 8);

            // Add the CPU ID.
            AppendStringToBits(md5Algorithm, bitArray, GetCpuId(), 24, 8);

            // Add the motherboard serial number.
            AppendStringToBits(md5Algorithm, bitArray, GetMotherboardId(), 24, 8);

            // Add the volume serial number.
            AppendStringToBits(md5Algorithm, bitArray, GetVolumeSerialNumber(), 24, 8);

            // The hex string is cut into four 6-character groups, so the result here must give at
            // least 12 bytes. Otherwise Substring throws ArgumentOutOfRangeException.
            List<byte[]> byteArray = ByteBlocks.GetByteArrays();

            // The step is 16, so only entries 0, 16, 32 … 112 of the block list are read. There
            // are always eight passes, so the bit count depends only on how many of those indexes
            // exist.
            for (int index = 0; index < 128; index += 16)
            {
                if (index < byteArray.Count)
                {
                    // Only the first byte of this separator is read, because the call below takes
                    // 8 bits starting at bit 0.
                    byte[] separator = new byte[8];
                    separator[0] = 0x4f;
                    AppendBytesToBits(bitArray, separator, 0, 8);
                    // This adds all 128 bits of the block's MD5 hash, least significant bit of
                    // each byte first.
                    AppendBytesToBits(md5Algorithm, bitArray, byteArray[index], 0, 128);
                }
                else
                {
                    // A missing block adds 24 zero bits. With no blocks at all, the total is 32 +
                    // 8 × 24 = 224 bits, which is 28 bytes, or 29 bytes after the parity byte.
                    AppendBytesToBits(bitArray, new byte[3], 0, 24);
                }
            }

            var key = BitsToBytes(bitArray);
            return EncodeKey(key);
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static string GetMotherboardId()
        {
            return GetPropertyValue("root\\CIMV2", "SerialNumber");
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static string GetCpuId()
        {
            // Up to four properties are joined, so the result can still be non-empty when
            // ProcessorID is absent.
            return GetPropertyValue("root\\CIMV2", "ProcessorID", "Caption", "Name", "Description");
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static string GetVolumeSerialNumber()
        {
            return GetPropertyValue("root\\CIMV2", "VolumeSerialNumber");
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource")]
        private static byte[] GetCodeVersion()
        {
            int result = 57;
            object[] serialNumber = GetPropertyValues("root\\CIMV2", "SerialNumber");
            // If the property is absent, the version byte stays 57.
            if (serialNumber != null && serialNumber[0] != null)
            {
                // The unboxing cast succeeds only if the value is boxed as a ulong. Any other
                // numeric type throws InvalidCastException.
                ulong sn = (ulong)serialNumber[0];
                sn >>= 10;
                // The serial is shifted right by 10 before its decimal magnitude is graded. For
                // example, 5,120,000 >> 10 = 5000, which falls in the ≥ 1000 band and gives 56.
                // Values below 10 keep the default of 57.
                result = sn >= 100000000 ? 65 : (sn >= 10000000 ? 64 : (sn >= 1000000 ? 63 : (sn >= 100000 ? 62 : (sn >= 10000 ? 61 : (sn >= 1000 ? 56 : (sn >= 100 ? 55 : (sn >= 10 ? 53 : 57)))))));
            }

            byte[] r = new byte[1];
            r[0] = (byte)result;
            return r;
        }

        /// <summary>
        /// Generates an array of bytes that encode a specified key.
        /// </summary>
        /// <param name="key">The key that will be encoded.</param>
        /// <returns>An array of bytes containing the encoded key.</returns>
        private static byte[] EncodeKey(byte[] key)
        {
            // create the parity byte, which is a running sum of all bytes from the key
            byte parity = CalculateByteParity(key, key.Length);

            // encode the key by appending the parity to the bytes of the key
            var encodedKey = new List<byte>();
            // The parity byte always ends up last, so the encoded key is one byte longer than the
            // input.
            encodedKey.AddRange(key);
            encodedKey.Add(parity);
            return encodedKey.ToArray();
        }

        private static void AppendStringToBits(System.Security.Cryptography.MD5CryptoServiceProvider md5Algorithm, List<bool> bits, string s, int start, int count)
        {
            // Encoding.Default follows the system ANSI code page. The same text can give different
            // bytes, and so a different key, under another code page.
            AppendBytesToBits(md5Algorithm, bits, System.Text.Encoding.Default.GetBytes(s), start, count);
        }

        private static void AppendBytesToBits(System.Security.Cryptography.MD5CryptoServiceProvider md5Algorithm, List<bool> bits, byte[] input, int start, int count)
        {
            var hash = md5Algorithm.ComputeHash(input);
            AppendBytesToBits(bits, hash, start, count);
        }

        private static void AppendBytesToBits(List<bool> bits, byte[] bytes, int start, int count)
        {
            // Bit i comes from byte i / 8, at position i % 8, least significant first. The array
            // must therefore hold at least (start + count + 7) / 8 bytes. For example, start 24
            // with count 8 reads only byte 3.
            for (int end = start + count, i = start; i < end; i += 1)
            {
                byte b = bytes[i / 8];
                bits.Add((b & (0x1 << (i % 8))) > 0);
            }
        }

        /// <summary>
        /// Compares a portion of a bit array versus a text value.
        /// </summary>
        /// <param name="md5Algorithm">An object that creates a checksum.</param>
        /// <param name="bits">An array of bits to compare.</param>
        /// <param name="bitStart">The index of the bits to compare against; this value will be incremented as bits are compared.</param>
        /// <param name="s">The text to compare against.</param>
        /// <param name="start">The index of the first bit of the checksum that should be used for this comparison.</param>
        /// <param name="count">The number of bits of the checksum that should be used for this comparison.</param>
        /// <returns>True if the bits match, false otherwise.</returns>
        private static bool ComparePaddedBits(System.Security.Cryptography.MD5CryptoServiceProvider md5Algorithm, bool[] bits, ref int bitStart, string s, int start, int count)
        {
            return ComparePaddedBits(md5Algorithm, bits, ref bitStart, System.Text.Encoding.Default.GetBytes(s), start, count);
        }

        /// <summary>
        /// Compares a portion of a bit array versus an array of bytes.
        /// </summary>
        /// <param name="md5Algorithm">An object that creates a checksum.</param>
        /// <param name="bits">An array of bits to compare.</param>
        /// <param name="bitStart">The index of the bits to compare against; this value will be incremented as bits are compared.</param>
        /// <param name="input">The array of bytes to compare against.</param>
        /// <param name="start">The index of the first bit of the checksum that should be used for this comparison.</param>
        /// <param name="count">The number of bits of the checksum that should be used for this comparison.</param>
        /// <returns>True if the bits match, false otherwise.</returns>
        private static bool ComparePaddedBits(System.Security.Cryptography.MD5CryptoServiceProvider md5Algorithm, bool[] bits, ref int bitStart, byte[] input, int start, int count)
        {
            var hash = md5Algorithm.ComputeHash(input);
            return ComparePaddedBits(bits, ref bitStart, hash, start, count);
        }

        /// <summary>
        /// Compares a portion of a bit array versus an array of bits that is derived from an array of bytes.
        /// </summary>
        /// <param name="bits">An array of bits to compare.</param>
        /// <param name="bitStart">The index of the bits to compare against; this value will be incremented as bits are compared.</param>
        /// <param name="bytes">An array of bytes from which a second array of bits will be derived to compare against.</param>
        /// <param name="start">The index of the first derived bit that should be used for this comparison.</param>
        /// <param name="count">The number of derived bits that should be used for this comparison.</param>
        /// <returns>True if the bits match, false otherwise.</returns>
        private static bool ComparePaddedBits(bool[] bits, ref int bitStart, byte[] bytes, int start, int count)
        {
            var compare = true;
            // Every bit in the range is checked even after a mismatch, so a call always advances
            // bitStart by 8 × count.
            for (int end = start + count, i = start; i < end; i += 1)
            {
                byte b = bytes[i / 8];
                if (bits[bitStart] != ((b & (0x1 << (i % 8))) > 0))
                {
                    compare = false;
                }

                // Compared bits sit 8 positions apart in the bits array, not next to each other.
                bitStart += 8;
            }

            return compare;
        }

        /// <summary>
        /// Calculates the checksum for an array of bytes.
        /// </summary>
        /// <param name="c">The bytes from which the checksum will be calculated.</param>
        /// <param name="length">The number of bytes in the bytes used to calculate the checksum.</param>
        /// <returns>A byte containing the checksum.</returns>
        private static byte CalculateByteParity(byte[] c, int length)
        {
            // The sum starts at 128 and wraps modulo 256 as a byte. Bytes at i % 3 == 1 are
            // counted twice, and bytes at i % 5 == 4 get one extra count. Index 4 meets both
            // rules, so it is counted three times. For example, {1, 2, 3} gives 128 + 1 + 2 + 2 +
            // 3 = 136.
            byte checksum = 128;
            for (int i = 0; i < length; i += 1)
            {
                checksum += c[i];

                // add in some extra math so try to make the checksum unique across multiple scanners
                if (i % 3 == 1)
                {
                    checksum += c[i];
                }

                if (i % 5 == 4)
                {
                    checksum += c[i];
                }
            }

            return checksum;
        }

        /// <summary>
        /// Converts an array of bits to an array of bytes, padding as necessary for lengths of bits that are not divisible by 8.
        /// </summary>
        /// <param name="bits">An array of bits to convert to an array of bytes.</param>
        /// <returns>An array of bytes based on the array of bits provided.</returns>
        private static byte[] BitsToBytes(List<bool> bits)
        {
            int length = bits.Count / 8;
            if (bits.Count % 8 > 0)
            {
                length++;  // pad any remaining bits to be written out as bytes
            }

            byte[] byteArray = new byte[length];

            // BitArray.CopyTo packs bits least significant first, the same order AppendBytesToBits
            // reads them. Changing either side changes every key. Unused high bits of the last
            // byte stay zero.
            var bitArray = new System.Collections.BitArray(bits.ToArray());
            bitArray.CopyTo(byteArray, 0);

            return byteArray;
        }

        /// <summary>
        /// This method gets a list of values based upon an array of specified strings.
        /// </summary>
        /// <param name="query">Contains the WMI query to run.</param>
        /// <param name="props">Contains a string array of property names to search for in the WMI.</param>
        /// <returns>An array containing all of the WMI properties found based upon the given specified strings.</returns>
        private static object[] GetPropertyValues(string query, params string[] props)
        {
            // There is one slot per requested name, in request order.
            var results = new object[props.Length];
            var mos = new ManagementObjectSearcher(query);
            var moc = mos.Get();
            mos.Options = new EnumerationOptions();
            mos.Options.ReturnImmediately = false;
            for (int i = 0; i < props.Length; i += 1)
            {
                string prop = props[i];
                foreach (ManagementObject mo in moc)
                {
                    var properties = mo.Properties.GetEnumerator();
                    while (properties.MoveNext())
                    {
                        // A property matches when its name starts with the requested text,
                        // ignoring case. Only the first matching property of each object is taken.
                        if (properties.Current.Name.IndexOf(prop, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // A later management object overwrites the value from an earlier one,
                            // so the last match wins. A name with no match leaves its slot null.
                            results[i] = properties.Current.Value;
                            break;
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// This method gets a string value by joining the found properties from GetPropertyValues.
        /// </summary>
        /// <param name="query">Contains the WMI query to run.</param>
        /// <param name="props">Contains a string array of property names to search for in the WMI.</param>
        /// <returns>A string holding each value found for the specified properties, each in brackets.</returns>
        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "[{0}]")]
        private static string GetPropertyValue(string query, params string[] props)
        {
            object[] values = GetPropertyValues(query, props);

            string value = string.Empty;
            foreach (var item in values)
            {
                if (item != null)
                {
                    // Each non-null value is wrapped as "[value]" in the order requested. For
                    // example, two hits give "[a][b]", and no hits give an empty string.
                    value += string.Format(CultureInfo.InvariantCulture, "[{0}]", item);
                }
            }

            return value;
        }
    }
}
