/*
 * Stores a rectangle given by a location point, a width, a height and an angle, as plain get/set
 * storage with no checks and no derived values. Width, Height and Angle start at zero, and the
 * constructor gives Location a fresh Point3D.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Algorithm
{
    public class AlignedBoundingBox
    {
        private Point3D m_Location;
        private float m_Width;
        private float m_Height;
        private float m_Angle;

        public AlignedBoundingBox()
        {
            // Location gets a value here, so it is never null unless a caller later assigns null.
            this.m_Location = new Point3D();
        }

        public Point3D Location
        {
            get
            {
                return this.m_Location;
            }
            set
            {
                // The value is stored as given. Zero or negative sizes are not rejected by any of
                // these setters.
                this.m_Location = value;
            }
        }

        public float Width
        {
            get
            {
                return this.m_Width;
            }
            set
            {
                this.m_Width = value;
            }
        }

        public float Height
        {
            get
            {
                return this.m_Height;
            }
            set
            {
                this.m_Height = value;
            }
        }

        public float Angle
        {
            get
            {
                return this.m_Angle;
            }
            set
            {
                this.m_Angle = value;
            }
        }
    }
}
