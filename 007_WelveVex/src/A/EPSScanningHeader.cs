/*
 * Holds the settings of one scan job and writes them as the header section of the binary job file
 * that EPSScanningWriter builds. Callers fill preview, completion state and starting state through
 * setters that have no getters, and Write reads all three. Write emits each flag as a 4-byte int
 * of 0 or 1. It then writes the unit, speed, beam home position and repetitions, followed by
 * null-terminated ASCII strings with 4-byte padding and the creation time.
 */
using System;
using System.Text;
using System.IO;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;

namespace A
{
    internal class EPSScanningHeader
    {
        /// <summary>
        /// Captured once in the constructor, so the file records when the header object was made,
        /// not when it was written.
        /// </summary>
        private DateTime creationTime;
        private string name;
        private string description;
        private DistanceUnit unit;
        private ScanningCompletionState completionState;
        private ScanningStartingState startingState;
        private PreviewInfo preview;
        /// <summary>
        /// Defaults to 1 when the caller never sets it.
        /// </summary>
        private int repetitions = 1;

        private string serialNumber;

        public ScanningStartingState StartingState
        {
            set { startingState = value; }
        }

        public ScanningCompletionState CompletionState
        {
            set { completionState = value; }
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public DistanceUnit Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        public PreviewInfo Preview
        {
            set { preview = value; }
        }

        public int Repetitions
        {
            get
            {
                return repetitions;
            }
            set
            {
                repetitions = value;
            }
        }

        public string SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        /// <summary>
        /// Name and description start empty rather than null, so Write can encode them even if they
        /// are never assigned.
        /// </summary>
        public EPSScanningHeader()
        {
            description = string.Empty;
            name = string.Empty;
            creationTime = DateTime.Now;
        }

        public void Write(BinaryWriter writer, System.Version version)
        {
            writer.Write(((!this.preview.Enabled) ? 0 : 1));
            writer.Write((int)this.Unit);
            writer.Write((this.preview.UseSpeedOverride ? 1 : 0));
            writer.Write(this.preview.Speed);
            writer.Write(((!this.completionState.DisableLaser) ? 0 : 1));
            writer.Write(((!this.completionState.BeamHomeEnabled) ? 0 : 1));
            writer.Write(this.completionState.BeamHomePosition.X);
            writer.Write(this.completionState.BeamHomePosition.Y);
            writer.Write(this.completionState.BeamHomePosition.Z);
            writer.Write(((!this.completionState.SetLaserOn) ? 0 : 1));
            writer.Write(((!this.startingState.ResetLaserOn) ? 0 : 1));
            writer.Write(this.repetitions);
            // ASCII encoding turns any non-ASCII character into '?'. The serial number gets a zero
            // terminator but no padding; padding follows only the name.
            byte[] bytes = Encoding.ASCII.GetBytes(this.SerialNumber);
            writer.Write(bytes);
            writer.Write((byte)0);
            byte[] bytes2 = Encoding.ASCII.GetBytes(this.Name);
            writer.Write(bytes2);
            writer.Write((byte)0);
            // Alignment is measured against the whole stream's position, not the header's start.
            // Example: at offset 101, the name "AB" plus its terminator reaches 104, so no pad
            // bytes are added.
            while (writer.BaseStream.Position % 4L != 0L)
            {
                writer.Write((byte)0);
            }
            byte[] bytes3 = Encoding.ASCII.GetBytes(this.Description);
            writer.Write(bytes3);
            writer.Write((byte)0);
            while (writer.BaseStream.Position % 4L != 0L)
            {
                writer.Write((byte)0);
            }
            // Five 4-byte ints in local time; seconds are not stored.
            writer.Write(this.creationTime.Year);
            writer.Write(this.creationTime.Month);
            writer.Write(this.creationTime.Day);
            writer.Write(this.creationTime.Hour);
            writer.Write(this.creationTime.Minute);
        }
    }
}
