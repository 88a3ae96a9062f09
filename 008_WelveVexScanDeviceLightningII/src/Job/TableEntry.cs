/*
 * Holds one table record (a segment's type, id, starting offset and length) and writes it out as a
 * fixed-size binary record.
 */
using System;
using System.IO;

namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// TableEntry.
    /// </summary>
    internal class TableEntry
    {
        private int id;
        private int startingOffset;
        private int length;
        private SegmentType segmentType;

        /// <summary>
        /// Constructor
        /// </summary>
        public TableEntry(int id, int startingOffset, int length, SegmentType segmentType)
        {
            this.id = id;
            this.startingOffset = startingOffset;
            this.length = length;
            this.segmentType = segmentType;
        }

        /// <summary>
        /// Writes the entry to the BinaryWriter.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Serialize(BinaryWriter writer, Version version)
        {
            // Each field is written as a 4-byte little-endian int in the order type, id, offset,
            // length, so each entry takes 16 bytes and a reader has to expect that order.
            writer.Write((int)segmentType);
            writer.Write(id);
            writer.Write(startingOffset);
            writer.Write(length);
        }
    }
}
