/*
 * Derives a short key from WMI hardware properties and later tests a stored key against the
 * current machine. CreateMachineKey appends fields to one bit list in a fixed order: a 4-bit
 * processor bucket, one MD5 bit each for processor info, system UUID and disk serial, then three
 * 13-bit slots. Each slot holds either a 5-bit marker plus 8 hash bits of an identifier from
 * ZJE.A, or thirteen zero bits. The bits are packed lowest first and a checksum byte is appended.
 * MatchesMachine walks the same layout with one shared cursor and accepts the key once two fields
 * agree.
 */
namespace A
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Management;
    using System.Security.Cryptography;
    using System.Text;

    internal static class MachineFingerprint
    {
        public static bool MatchesMachine(byte[] key)
        {
            // The last byte must equal the checksum of all earlier bytes, so an altered or
            // mistyped key fails before any hardware is read.
            if (ComputeChecksum(key, key.Length - 0x1) != key[key.Length - 0x1])
                return false;

            // BitArray unpacks each byte lowest bit first, the same order ToBytes used to pack it,
            // so bits[n] is the n-th bit appended at creation. The checksum byte's bits trail
            // after bit 46 and are never read.
            BitArray array = new BitArray(key);
            bool[]   bits = new bool[key.Length * 8];

            array.CopyTo(bits, 0x0);

            int           position = 0x0;
            MD5           md5 = new MD5CryptoServiceProvider();
            int           matches = 0x0;

            // Fields must be read in creation order because each call advances position, even when
            // the field mismatches.
            if (MatchBits(bits, ref position, GetProcessorFamily(), 0x0, 0x4))
                matches++;

            if (MatchHash(md5, bits, ref position, GetProcessorInfo(), 0x0, 0x1))
                matches++;

            if (MatchHash(md5, bits, ref position, GetSystemUuid(), 0x0, 0x1))
                matches++;

            // Once two fields match, the disk serial and identifier slots are skipped, and the
            // cursor is left behind only when nothing later reads it.
            if (matches < 0x2)
                if (MatchHash(md5, bits, ref position, GetDiskSerial(), 0x0, 0x1))
                    matches++;

            if (matches < 0x2)
            {
                List<byte[]> identifiers = ZJE.A();
                for (int i = 0x0; i < 0x3 && matches < 0x2; i++)
                {
                    // The first marker bit is 1 only in a slot that held an identifier, and an
                    // empty slot is 13 zero bits that are stepped over whole.
                    if (bits[position])
                    {
                        position += 0x5;
                        foreach (var identifier in identifiers)
                        {
                            // Every identifier of this machine is tried against the same 8 bits,
                            // so the cursor is restored after each attempt. A slot therefore
                            // counts once per matching identifier, and identifiers may appear in
                            // any order.
                            int start = position;

                            if (MatchHash(md5, bits, ref position, identifier, 0x0, 0x8))
                                matches++;

                            position = start;
                        }

                        position += 0x8;
                    }
                    else
                        position += 0xd;
                }
            }

            return matches >= 0x2;
        }

        public static string GetMachineCode()
        {
            byte[] key = CreateMachineKey();
            // Seven key bytes (46 bits packed into 6, plus the checksum) give exactly 12 Base64
            // characters, shown as three groups of four.
            string text = Convert.ToBase64String(key);

            return string.Format(
                CultureInfo.InvariantCulture,
                "{0}-{1}-{2}",
                text.Substring(0x0, 0x4),
                text.Substring(0x4, 0x4),
                text.Substring(0x8, 0x4));
        }

        public static byte[] CreateMachineKey()
        {
            List<bool>                 bits = new List<bool>();
            MD5                        md5 = new MD5CryptoServiceProvider();

            AppendBits(bits, GetProcessorFamily(), 0x0, 0x4);
            AppendHash(md5, bits, GetProcessorInfo(), 0x0, 0x1);
            AppendHash(md5, bits, GetSystemUuid(), 0x0, 0x1);
            AppendHash(md5, bits, GetDiskSerial(), 0x0, 0x1);

            List<byte[]> identifiers = ZJE.A();

            // There are always three 13-bit slots, so the key length stays fixed whatever ZJE.A
            // returns, and identifiers past the third are ignored.
            for (int t = 0x0; t < 0x3; t++)
            {
                if (t < identifiers.Count)
                {
                    // The marker byte 0x01 read as 5 bits gives 1,0,0,0,0, and only the leading 1
                    // is checked when matching.
                    byte[] marker = new byte[0x1];
                    marker[0x0] = 0x1;
                    AppendBits(bits, marker, 0x0, 0x5);
                    AppendHash(md5, bits, identifiers[t], 0x0, 0x8);
                }
                else
                    AppendBits(bits, new byte[0x2], 0x0, 0xd);
            }

            return AppendChecksum(ToBytes(bits));
        }

        private static string GetSystemUuid()
        {
            string query = "Win32_ComputerSystemProduct";
            string[] names = new string[0x1];
            names[0x0] = "UUID";

            return QueryText(query, names);
        }

        private static string GetProcessorInfo()
        {
            string query = "CPUID";
            string[] names = new string[0x4];
            names[0x0] = "VendorIdentifier";
            names[0x1] = "AddressWidth";
            names[0x2] = "Caption";
            names[0x3] = "DeviceID";

            return QueryText(query, names);
        }

        private static string GetDiskSerial()
        {
            string query = "DiskDrive";
            string[] names = new string[0x1];
            names[0x0] = "SerialNumber";

            return QueryText(query, names);
        }

        private static byte[] GetProcessorFamily()
        {
            // This value is used only when no values come back, and only its low 4 bits, 0001,
            // reach the key.
            int family = 0x21;
            object[] values = QueryProperties("Processor", "ProcessorID");

            if (values != null)
            {
                ulong id = (ulong)values[0x0];
                id = id >> 0x8;

                // The value shifted right by 8 is bucketed by two-wide ranges into 0 to 15. For
                // example, 0x1e becomes 3, and anything at 0x39 or above becomes 15.
                family = id < 0x1d ? 0x4 : (id < 0x1f ? 0x3 : (id < 0x21 ? 0x2 : (id < 0x23 ? 0x1 : (id < 0x25 ? 0x0 : (id < 0x27 ? 0x5 : (id < 0x29 ? 0x6 : (id < 0x2b ? 0x7 : (id < 0x2d ? 0x8 : (id < 0x2f ? 0x9 : (id < 0x31 ? 0xa : (id < 0x33 ? 0xb : (id < 0x35 ? 0xc : (id < 0x37 ? 0xd : (id < 0x39 ? 0xe : 0xf))))))))))))));
            }

            byte[] result = new byte[0x1];
            result[0x0] = (byte)family;

            return result;
        }

        private static void AppendHash(MD5 md5, List<bool> bits, string text, int offset, int count) =>
            AppendHash(md5, bits, Encoding.UTF8.GetBytes(text), offset, count);

        private static void AppendHash(MD5 md5, List<bool> bits, byte[] data, int offset, int count)
        {
            byte[] hash = md5.ComputeHash(data);

            AppendBits(bits, hash, offset, count);
        }

        private static void AppendBits(List<bool> bits, byte[] data, int offset, int count)
        {
            for (int end = offset + count, i = offset; i < end; i++)
            {
                // Bit i comes from byte i/8 at bit i%8, lowest first. Shift binds tighter than &,
                // so the test is value & (1 << n). With offset 0 and count 1, only the lowest bit
                // of the hash's first byte is kept.
                byte value = data[i / 0x8];

                bits.Add((value & 0x1 << (i % 0x8 & 0x7)) > 0);
            }
        }

        private static bool MatchHash(MD5 md5, bool[] bits, ref int position, string text, int offset, int count) =>
            MatchHash(md5, bits, ref position, Encoding.UTF8.GetBytes(text), offset, count);

        private static bool MatchHash(MD5 md5, bool[] bits, ref int position, byte[] data, int offset, int count)
        {
            byte[] hash = md5.ComputeHash(data);

            return MatchBits(bits, ref position, hash, offset, count);
        }

        private static bool MatchBits(bool[] bits, ref int position, byte[] data, int offset, int count)
        {
            bool matched = true;
            for (int end = offset + count, i = offset; i < end; i++)
            {
                byte value = data[i / 0x8];

                if (bits[position] != (value & 0x1 << (i % 0x8 & 0x7)) > 0)
                    matched = false;

                // The cursor moves past every bit even after a mismatch, which keeps later fields
                // aligned.
                position = position + 0x1;
            }

            return matched;
        }

        private static byte ComputeChecksum(byte[] data, int length)
        {
            byte checksum = 0x26;

            // Only every seventh byte contributes, counted again when its index divides by 3 and
            // once more when it divides by 4, and byte addition in an unchecked context wraps
            // modulo 256. For the 6 data bytes of a machine key only index 0 is visited, so a
            // first byte of 0x10 gives 0x26 + 3 × 0x10 = 0x56.
            for (int i = 0x0; i < length; i += 0x7)
            {
                checksum += data[i];

                if ((i % 0x3) == 0)
                    checksum += data[i];

                if ((i % 0x4) == 0)
                    checksum += data[i];
            }

            return checksum;
        }

        // Add the check on the end of the key
        private static byte[] AppendChecksum(byte[] data)
        {
            // The checksum covers every data byte, the same key.Length - 1 bytes that
            // MatchesMachine recomputes.
            byte checksum = ComputeChecksum(data, data.Length);
            List<byte> result = new List<byte>();

            result.AddRange(data);
            result.Add(checksum);

            return result.ToArray();
        }

        private static object[] QueryProperties(string query, params string[] names)
        {
            // A slot stays null when no property matches its name.
            object[] values = new object[names.Length];

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
            ManagementObjectCollection objects = searcher.Get();

            searcher.Options = new EnumerationOptions();
            searcher.Options.ReturnImmediately = true;

            for (int i = 0x0; i < names.Length; i++)
            {
                string name = names[i];

                // For each name, every returned object is scanned and its first property whose
                // name starts with that name, ignoring case, is taken. A later object overwrites
                // an earlier one, so with several objects the last value is kept.
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = objects.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PropertyDataCollection.PropertyDataEnumerator properties = ((ManagementObject)enumerator.Current).Properties.GetEnumerator();

                        while (properties.MoveNext())
                        {
                            if (properties.Current.Name.IndexOf(name, StringComparison.InvariantCultureIgnoreCase) == 0x0)
                            {
                                values[i] = properties.Current.Value;

                                break;
                            }
                        }
                    }
                }
            }

            return values;
        }

        private static string QueryText(string query, params string[] names)
        {
            object[] values = QueryProperties(query, names);
            string text = String.Empty;

            // Non-null values are joined in name order with no separator.
            foreach (object value in values)
                if (value != null)
                    text = text + $"{value}";

            return text;
        }

        // From bit to byte
        private static byte[] ToBytes(List<bool> bits)
        {
            // The count rounds up: 46 bits need 6 bytes, and the unused high bits of the last byte
            // stay zero.
            int count = bits.Count / 0x8;

            if (bits.Count % 0x8 != 0x0)
                count += 0x1;

            byte[] bytes = new byte[count];

            new BitArray(bits.ToArray()).CopyTo(bytes, 0x0);

            return bytes;
        }
    }
}
