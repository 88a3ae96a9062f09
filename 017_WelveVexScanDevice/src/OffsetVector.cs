using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// This class represents the OffsetVector.
    /// </summary>
    
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class OffsetVector
    {
        #region Members

        /// <summary>
        /// Represents the x.
        /// </summary>
        private float x;

        /// <summary>
        /// Represents the y.
        /// </summary>
        private float y;

        /// <summary>
        /// Represents the z.
        /// </summary>
        private float z;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the x.
        /// </summary>
        public float X
        {
            // These are plain mutable fields, so every holder of a shared instance sees any
            // change.
            get { return x; }
            set { x = value; }
        }

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        /// <summary>
        /// Gets or sets the z.
        /// </summary>
        public float Z
        {
            get { return z; }
            set { z = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a Offset Vector.
        /// </summary>
        /// <param name="x">X Coordinate.</param>
        /// <param name="y">Y Coordinate.</param>
        /// <param name="z">Z Coordinate.</param>
        public OffsetVector(float x, float y, float z)
        {
            // The coordinates are stored as given, with no range or unit check.
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Creates a Offset Vector.
        /// </summary>
        public OffsetVector()
        {
        }
        #endregion
    }
}
