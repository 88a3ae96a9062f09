/*
 * Holds the settings for hatching an area with parallel lines (spacing, angle, line style and
 * repeat count) and round-trips them through a binary stream. It is not a ScanCommand, and its
 * Deserialize takes no version. Its 14-byte layout is fixed: float, float, 16-bit style, then
 * 32-bit count.
 */
using WelveVex.ScanDevice.Base;
using System.IO;

namespace WelveVex.ScanDevice.ScanInterface.Command
{
    public class LineHatchPattern
    {
        #region private fields
        private float lineSpace;
        private float angle;
        private HatchLineStyle style;
        private int repeatCount;
        #endregion

        #region properties

        public float LineSpace
        {
            get
            {
                return lineSpace;
            }
            set
            {
                lineSpace = value;
            }
        }

        public float Angle
        {
            get
            {
                return angle;
            }
            set
            {
                angle = value;
            }
        }

        public HatchLineStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
            }
        }

        public int RepeatCount
        {
            get
            {
                return repeatCount;
            }
            set
            {
                repeatCount = value;
            }
        }
        #endregion

        #region constructor methods
        /// <summary>
        /// A new pattern starts with spacing 0.1, Alternate style and one repeat; the angle keeps
        /// the float default of 0.
        /// </summary>
        public LineHatchPattern()
        {
            lineSpace = (float)0.1;
            style = HatchLineStyle.Alternate;
            repeatCount = 1;
        }
        #endregion

        #region public methods
        #region deserialize

        public void Deserialize(BinaryReader reader)
        {
            lineSpace = reader.ReadSingle();
            angle = reader.ReadSingle();
            // The style enum travels as a 16-bit value: Serialize casts it to short and this cast
            // reads it back. Only style values within the short range round-trip unchanged.
            style = (HatchLineStyle)reader.ReadInt16();
            repeatCount = reader.ReadInt32();
        }

        #endregion

        #region serialize
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(lineSpace);
            writer.Write(angle);
            writer.Write((short)style);
            writer.Write(repeatCount);
        }
        #endregion

        #endregion
    }
}
