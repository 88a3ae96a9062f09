/*
 * Assembles a complete binary job file in memory. It writes a signature and version, then the
 * header, the configuration, the segments, the objects, the extra objects, the main script chunk,
 * the serializable extra chunks, the frozen codes and an offset block. Serialize records each
 * section's start offset, length and kind in a BGJ descriptor. It then appends a table of these
 * descriptors, the table's offset and a checksum. Callers fill the exposed lists and header before
 * calling Serialize. Two helpers read non-public members of ScanningInformation through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using WelveVex.ScanDevice.Base;
using System.Drawing;
using System.Security.Permissions;
using WelveVex.ScanDevice.ScanInterface;

namespace A
{
    internal class EPSScanningWriter
    {
        /// <summary>
        /// Serialize writes the same value as a literal, so the two must be kept equal.
        /// </summary>
        public const uint Signature = 0xfc5ab4b2;
        private System.Version version;
        private EPSScanningHeader header;
        private TFJ configuration;
        private ScanningScriptChunk scriptChunk;
        private List<RFJ> segments;
        private List<ZFJ> objects;
        private List<KFJ> extraObjects;
        private List<ScanningScriptChunk> scriptChunks;

        public TFJ Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public EPSScanningWriter()
        {
            // Written as four ints after the signature and passed to every section writer. The
            // header section therefore begins at offset 20.
            version = new System.Version(2, 6, 0, 5);
            header = new EPSScanningHeader();
            segments = new List<RFJ>();
            objects = new List<ZFJ>();
            extraObjects = new List<KFJ>();
            scriptChunks = new List<ScanningScriptChunk>();
            scriptChunk = new ScanningScriptChunk();
            configuration = new TFJ();
        }

        public EPSScanningHeader Header
        {
            get { return header; }
        }

        public ScanningScriptChunk ScriptChunk
        {
            get { return scriptChunk; }
            set { scriptChunk = value; }
        }

        public System.Collections.Generic.IList<RFJ> Segments
        {
            get { return segments; }
        }

        public System.Collections.Generic.IList<ZFJ> Objects
        {
            get { return objects; }
        }
        public System.Collections.Generic.IList<KFJ> ExtraObjects
        {
            get { return extraObjects; }
        }
        public List<ScanningScriptChunk> ScriptChunks
        {
            get { return scriptChunks; }
            set { scriptChunks = value; }
        }

        /// <summary>
        /// The link demand requires the immediate caller to hold unrestricted environment
        /// permission. The descriptors get a first field of 0 for single sections, the item's own A
        /// for items, or the list index for extra chunks.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public byte[] Serialize(ScanningInformation information, object endianConverter)
        {
            List<BGJ> blocks = new List<BGJ>();
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream, Encoding.ASCII);
            binaryWriter.Write(0xfc5ab4b2u);
            binaryWriter.Write(this.version.Major);
            binaryWriter.Write(this.version.Minor);
            binaryWriter.Write(this.version.Build);
            binaryWriter.Write(this.version.Revision);
            // num always holds the start offset of the section about to be written. Each
            // descriptor's length is the end position minus that start.
            int num = (int)binaryWriter.BaseStream.Position;
            this.header.Write(binaryWriter, this.version);
            blocks.Add(new BGJ(0, num, (int)binaryWriter.BaseStream.Position - num, AGJ.A));
            binaryWriter.Flush();
            num = (int)binaryWriter.BaseStream.Position;
            this.configuration.A(binaryWriter);
            blocks.Add(new BGJ(0, num, (int)binaryWriter.BaseStream.Position - num, AGJ.D));

            for (int i = 0; i < this.segments.Count; i++)
            {
                num = (int)binaryWriter.BaseStream.Position;
                RFJ segment = this.segments[i];
                segment.A(binaryWriter, this.version);
                blocks.Add(new BGJ(segment.A, num, (int)binaryWriter.BaseStream.Position - num, AGJ.B));
            }

            for (int i = 0; i < this.objects.Count; i++)
            {
                num = (int)binaryWriter.BaseStream.Position;
                ZFJ jobObject = this.objects[i];
                jobObject.A(binaryWriter, this.version);
                blocks.Add(new BGJ(jobObject.A, num, (int)binaryWriter.BaseStream.Position - num, AGJ.C));
            }

            for (int i = 0; i < this.extraObjects.Count; i++)
            {
                num = (int)binaryWriter.BaseStream.Position;
                KFJ extraObject = this.extraObjects[i];
                extraObject.A(binaryWriter, this.version);
                // Extra objects share kind C with the regular objects; only their descriptor order
                // separates them.
                blocks.Add(new BGJ(extraObject.A, num, (int)binaryWriter.BaseStream.Position - num, AGJ.C));
            }
            num = (int)binaryWriter.BaseStream.Position;
            this.ScriptChunk.Serialize(binaryWriter);
            // Padding is written before the descriptor is built, so it counts toward the chunk's
            // recorded length.
            while (binaryWriter.BaseStream.Position % 4L != 0L)
            {
                binaryWriter.Write((byte)0);
            }
            blocks.Add(new BGJ(0, num, (int)binaryWriter.BaseStream.Position - num, AGJ.E));

            for (int i = 0; i < this.scriptChunks.Count; i++)
            {
                // Chunks that are not serializable write nothing and get no descriptor. Their
                // index still advances, so if only chunks 0 and 2 qualify, the descriptors carry 0
                // and 2.
                if (this.scriptChunks[i].IsSerializable())
                {
                    num = (int)binaryWriter.BaseStream.Position;
                    this.scriptChunks[i].Serialize(binaryWriter);
                    while (binaryWriter.BaseStream.Position % 4L != 0L)
                    {
                        binaryWriter.Write((byte)0);
                    }

                    blocks.Add(new BGJ((i), num, (int)binaryWriter.BaseStream.Position - num, AGJ.F));
                }
            }      

            num = (int)binaryWriter.BaseStream.Position;
            EPSScanningWriter.WriteFrozenCodes(binaryWriter, information);
            blocks.Add(new BGJ(0, num, (int)binaryWriter.BaseStream.Position - num, AGJ.I));

            num = (int)binaryWriter.BaseStream.Position;

            // The current offset is written twice, first with the information's own converter and
            // then with the caller's converter or the BitConverter fallback. The block's length
            // depends on what those converters return.
            byte[] array = EPSScanningWriter.ConvertWithInformation((uint)num, information);
            binaryWriter.Write(array);
            binaryWriter.Write(EPSScanningWriter.ConvertEndian(endianConverter, num));
            blocks.Add(new BGJ(0, num, (int)binaryWriter.BaseStream.Position - num, AGJ.H));

            // The descriptor table starts here, and its offset is written right after the table as
            // a trailer.
            num = (int)binaryWriter.BaseStream.Position;
            for (int i = 0; i < blocks.Count; i++)
            {
                blocks[i].A(binaryWriter, this.version);
            }

            binaryWriter.Write(num);
            byte[] result = memoryStream.ToArray();
            // The checksum covers every byte up to and including the table offset. The array is
            // taken again afterwards so the returned bytes include the checksum.
            int value = SFJ.A(result);
            binaryWriter.Write(value);
            result = memoryStream.ToArray();
            binaryWriter.Close();
            memoryStream.Close();
            return result;
        }

        private static void WriteFrozenCodes(BinaryWriter writer, ScanningInformation information)
        {
            // Reads a non-public Properties property by reflection. A missing property, or a value
            // that is not a string dictionary, leads to a NullReferenceException.
            Dictionary<string, string> dictionary = information.GetType().GetProperty("Properties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(information, null) as Dictionary<string, string>;
            List<int> list = new List<int>();

            if (dictionary.ContainsKey("FrozenCodes"))
            {
                // Example: "3,5,x,3" parses to 3, 5, 3, with x skipped. Duplicates are removed, so
                // the section is the count 2 followed by the values 3 and 5.
                foreach (string s in dictionary["FrozenCodes"].Split(new char[]
                {
                    ','
                }))
                {
                    int item;
                    if (int.TryParse(s, out item))
                    {
                        list.Add(item);
                    }
                }
            }

            IEnumerable<int> enumerable = list.Distinct<int>();
            // The count comes first so a reader knows how many 4-byte ints follow. An absent key
            // gives a single 0.
            writer.Write(enumerable.Count<int>());
            using (IEnumerator<int> enumerator = enumerable.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    int value = enumerator.Current;
                    writer.Write(value);
                }
            }
        }

        /// <summary>
        /// Appends to the current list, which may have been replaced earlier through the
        /// ScriptChunks setter.
        /// </summary>
        public void AddScriptChunks(IEnumerable<ScanningScriptChunk> chunks)
        {
            this.scriptChunks.AddRange(chunks);
        }

        private static byte[] ConvertEndian(object endianConverter, int value)
        {
            byte[] result = null;
            // Any object that is not a Converter<uint, byte[]>, including null, falls back to
            // BitConverter. That fallback yields 4 bytes in the machine's byte order.
            Converter<uint, byte[]> converter = endianConverter as Converter<uint, byte[]>;
            if (converter != null)
            {
                result = converter((uint)value);
            }
            else
            {
                result = BitConverter.GetBytes(value);
            }
            return result;
        }

        private static byte[] ConvertWithInformation(uint value, ScanningInformation information)
        {
            // Invokes a non-public converter field by reflection. A missing field, or a field
            // holding null, makes this call throw.
            return (information.GetType().GetField("m_endianConverter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(information) as Converter<uint, byte[]>)(value);
        }

        /// <summary>
        /// Writes X, Y, Width and Height as four 4-byte floats, 16 bytes in all.
        /// </summary>
        private void WriteRectangle(BinaryWriter writer, RectangleF rectangle)
        {
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }
    }
}
