/*
 * Holds a single point at X, Y, Z plus how long the dot lasts in microseconds, and moves it
 * through a binary stream as three 4-byte floats followed by a 4-byte integer, 16 bytes in all.
 * Deserialize ignores the version, so any change to this layout has to be made in both methods
 * together.
 */
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class DotScanCommand : ScanCommand
    {
        #region private fields
        private float x;
        private float y;
        private float z;
        /// <summary>
        /// Written as a signed 32-bit integer, so the largest value it can carry is 2,147,483,647,
        /// about 2147 seconds when counted in microseconds.
        /// </summary>
        private int dotDurationMicroseconds;
        #endregion

        #region properties

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public float Z
        {
            get
            {
                return z;
            }
            set
            {
                z = value;
            }
        }

        public int DotDurationMicroseconds
        {
            get
            {
                return dotDurationMicroseconds;
            }
            set
            {
                dotDurationMicroseconds = value;
            }
        }
        #endregion

        #region constructors methods

        public DotScanCommand()
        {
        }
        #endregion

        #region overriden methods
        public override ScanCommandType ScanCommandType
        {
            get
            {
                return ScanCommandType.Dot;
            }
        }
        /// <summary>
        /// Reads in the same order Serialize writes: the three coordinates as floats, then the
        /// duration with ReadInt32 rather than ReadSingle.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            x = reader.ReadSingle();
            y = reader.ReadSingle();
            z = reader.ReadSingle();
            dotDurationMicroseconds = reader.ReadInt32();
        }

        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(x);
            writer.Write(y);
            writer.Write(z);
            writer.Write(dotDurationMicroseconds);
        }
        #endregion
    }
}
