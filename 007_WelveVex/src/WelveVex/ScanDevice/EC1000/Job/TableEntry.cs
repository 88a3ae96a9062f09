/*
 * Holds one segment's table record and writes it as four 4-byte little-endian integers.
 */
using System;
using System.IO;

namespace WelveVex.ScanDevice.EC1000.Job
{
    class TableEntry
    {
        private int id;
        private int startingOffset;
        private int length;
        private SegmentType segmentType;

        public TableEntry(int id, int startingOffset, int length, SegmentType segmentType)
        {
            this.id = id;
            this.startingOffset = startingOffset;
            this.length = length;
            this.segmentType = segmentType;
        }

        public void Serialize(BinaryWriter writer, Version version)
        {
            // The type is written first, ahead of id, unlike the constructor's order. Casting to
            // int keeps it at four bytes whatever the enum's underlying type.
            writer.Write((int)segmentType);
            writer.Write(id);
            writer.Write(startingOffset);
            writer.Write(length);
        }
    }
}
