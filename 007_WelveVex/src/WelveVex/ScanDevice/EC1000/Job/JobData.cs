using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.LightningII.Job;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000.Job
{
    /// <summary>
    /// One job for the controller as the job data creator fills it: the header, the vector,
    /// raster and dynamic raster images, the embedded fonts, the generated script module and the
    /// user's scripts. Serialize lays them out as segments behind the signature and version, with
    /// a table of the segments, its offset and a CRC 16 checksum at the end.
    /// </summary>
    internal class JobData
    {
        /// <summary>
        /// Magic value that opens every job: the one the gateway checks on stored documents
        /// (IsStoredDocumentDataCompatible).
        /// </summary>
        public const uint Signature = 4229599410u;

        private readonly Version version = new Version(2, 6, 0, 5);
        private readonly List<ScanningScriptChunk> scripts = new List<ScanningScriptChunk>();

        public JobData()
        {
            this.Header = new JobDataHeader();
            this.VectorImages = new List<BinaryVectorImage>();
            this.RasterImages = new List<RasterImage>();
            this.DynamicRasterImages = new List<DynamicRasterImage>();
            this.ScriptModules = new ScanningScriptChunk();
        }

        public JobDataHeader Header { get; private set; }

        public List<BinaryVectorImage> VectorImages { get; private set; }

        public List<RasterImage> RasterImages { get; private set; }

        public List<DynamicRasterImage> DynamicRasterImages { get; private set; }

        /// <summary>Null when the job embeds no font.</summary>
        public FontTable FontTable { get; set; }

        public ScanningScriptChunk ScriptModules { get; set; }

        public void AddScripts(IEnumerable<ScanningScriptChunk> chunks)
        {
            this.scripts.AddRange(chunks);
        }

        /// <summary>
        /// The job's bytes: signature, version (four Int32), then the segments (header, vector
        /// images, raster images, dynamic raster images, font table, script module, user scripts,
        /// frozen codes, designer mark), each listed in the table that follows them as type, id,
        /// offset and length; then the table's offset and the checksum of all bytes before it.
        /// Integers are little-endian; scripts are padded to 4 bytes.
        /// </summary>
        /// <param name="information">The document's scanning information: its meta data's
        /// "FrozenCodes" (comma separated) and its designer mark converter are written.</param>
        /// <param name="endianConverter">A Converter&lt;uint, byte[]&gt; for the mark's second
        /// copy; anything else writes it with BitConverter.</param>
        public byte[] Serialize(ScanningInformation information, object endianConverter)
        {
            List<TableEntry> table = new List<TableEntry>();
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream, Encoding.ASCII);
            writer.Write(Signature);
            writer.Write(this.version.Major);
            writer.Write(this.version.Minor);
            writer.Write(this.version.Build);
            writer.Write(this.version.Revision);

            int start = (int)writer.BaseStream.Position;
            this.Header.Serialize(writer, this.version);
            table.Add(new TableEntry(0, start, (int)writer.BaseStream.Position - start, SegmentType.Header));

            foreach (BinaryVectorImage vectorImage in this.VectorImages)
            {
                start = (int)writer.BaseStream.Position;
                vectorImage.Serialize(writer, this.version);
                table.Add(new TableEntry(vectorImage.Id, start, (int)writer.BaseStream.Position - start, SegmentType.BinaryVectorImage));
            }

            foreach (RasterImage rasterImage in this.RasterImages)
            {
                start = (int)writer.BaseStream.Position;
                rasterImage.Serialize(writer, this.version);
                table.Add(new TableEntry(rasterImage.Id, start, (int)writer.BaseStream.Position - start, SegmentType.RasterImage));
            }

            foreach (DynamicRasterImage rasterImage in this.DynamicRasterImages)
            {
                start = (int)writer.BaseStream.Position;
                rasterImage.Serialize(writer, this.version);
                table.Add(new TableEntry(rasterImage.Id, start, (int)writer.BaseStream.Position - start, SegmentType.RasterImage));
            }

            if (this.FontTable != null)
            {
                writer.Flush();
                start = (int)writer.BaseStream.Position;
                this.FontTable.Serialize(writer);
                table.Add(new TableEntry(0, start, (int)writer.BaseStream.Position - start, SegmentType.FontTable));
            }

            start = (int)writer.BaseStream.Position;
            this.ScriptModules.Serialize(writer);
            PadToFourBytes(writer);
            table.Add(new TableEntry(0, start, (int)writer.BaseStream.Position - start, SegmentType.ScriptModules));

            for (int i = 0; i < this.scripts.Count; i++)
            {
                if (this.scripts[i].IsSerializable())
                {
                    start = (int)writer.BaseStream.Position;
                    this.scripts[i].Serialize(writer);
                    PadToFourBytes(writer);
                    table.Add(new TableEntry(i, start, (int)writer.BaseStream.Position - start, SegmentType.ScriptUser));
                }
            }

            start = (int)writer.BaseStream.Position;
            WriteFrozenCodes(writer, information);
            table.Add(new TableEntry(0, start, (int)writer.BaseStream.Position - start, SegmentType.RequiredLicenses));

            // The designer mark: the segment's own offset, once through the information's
            // converter and once through the caller's.
            start = (int)writer.BaseStream.Position;
            writer.Write(ConvertWithInformation((uint)start, information));
            writer.Write(ConvertEndian(endianConverter, start));
            table.Add(new TableEntry(0, start, (int)writer.BaseStream.Position - start, SegmentType.ScanMasterLicenseData));

            int tableOffset = (int)writer.BaseStream.Position;
            foreach (TableEntry entry in table)
            {
                entry.Serialize(writer, this.version);
            }

            writer.Write(tableOffset);
            writer.Flush();
            writer.Write((int)ChecksumCrc16.ComputeChecksum(memoryStream.ToArray()));
            byte[] result = memoryStream.ToArray();
            writer.Close();
            return result;
        }

        private static void PadToFourBytes(BinaryWriter writer)
        {
            while (writer.BaseStream.Position % 4L != 0L)
            {
                writer.Write((byte)0);
            }
        }

        /// <summary>
        /// The count, then each distinct code of the meta data's "FrozenCodes" in first-seen
        /// order; entries that are no number are dropped.
        /// </summary>
        private static void WriteFrozenCodes(BinaryWriter writer, ScanningInformation information)
        {
            Dictionary<string, string> metaData = typeof(ScanningInformation).GetProperty("MetaData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(information, null) as Dictionary<string, string>;
            List<int> codes = new List<int>();
            string frozenCodes;
            if (metaData.TryGetValue("FrozenCodes", out frozenCodes))
            {
                foreach (string text in frozenCodes.Split(','))
                {
                    int code;
                    if (int.TryParse(text, out code))
                    {
                        codes.Add(code);
                    }
                }
            }

            List<int> distinct = codes.Distinct().ToList();
            writer.Write(distinct.Count);
            foreach (int code in distinct)
            {
                writer.Write(code);
            }
        }

        private static byte[] ConvertWithInformation(uint value, ScanningInformation information)
        {
            Converter<uint, byte[]> converter = typeof(ScanningInformation).GetField("smdPresentValueConverter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(information) as Converter<uint, byte[]>;
            return converter(value);
        }

        private static byte[] ConvertEndian(object endianConverter, int value)
        {
            Converter<uint, byte[]> converter = endianConverter as Converter<uint, byte[]>;
            return converter != null ? converter((uint)value) : BitConverter.GetBytes(value);
        }
    }
}
