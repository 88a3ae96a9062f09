/*
 * Loads a byte table from an embedded resource once, at type initialization, and returns strings
 * from it by offset, each stored as a byte count followed by UTF-16 text.
 */
namespace A {
    using ScanMaster.PropertyViewer;
    using System;
    using System.Data;
    using System.Reflection;
    using System.Text;


    internal class ZVK {

        /// <summary>
        /// Storage for multi-byte string data (accessed using <see cref="A(int)"/>).
        /// </summary>
        internal static readonly byte[] stringData;

        /// <summary>
        /// Converts the Base64 resource name from UTF-8, opens that manifest stream from the
        /// executing assembly and passes it to YVK.A to build the table.
        /// </summary>
        static ZVK() {
            if (stringData == null) {
                var name = "U2Nhbk1hc3Rlci5Qcm9wZXJ0eVZpZXdlciQ=";
                byte[] nameBytes = global::System.Convert.FromBase64String(name);
                name = global::System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                var s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                stringData = YVK.A(0, s);
            }
        }

        internal static string A(int offset) {
            int length = default(int);
            string text = default(string);
            try {
                length = 0;
                // Top bit clear means a one-byte length, e.g. 0x05 gives 5 bytes.
                if ((stringData[offset] & 128) == 0) {
                    length = stringData[offset];
                    offset++;
                } else if ((stringData[offset] & 64) == 0) {
                    length = ((stringData[offset] & -129) << 8);
                    length |= stringData[offset + 1];
                    offset += 2;
                } else {
                    // Otherwise a four-byte length with both flag bits masked off.
                    length = ((stringData[offset] & -193) << 24);
                    length |= (stringData[offset + 1] << 16);
                    length |= (stringData[offset + 2] << 8);
                    length |= stringData[offset + 3];
                    offset += 4;
                }
                // A zero length returns an empty string without decoding.
                if (length < 1) {
                    return string.Empty;
                }
                text = global::System.Text.Encoding.Unicode.GetString(stringData, offset, length);
                return string.Intern(text);
            } catch (global::System.Exception ex) {
                // Passes offset, length and text to ZWK.B, then rethrows.
                ZWK.B(ex, offset, length, text);
                throw;
            }
        }
    }
}
