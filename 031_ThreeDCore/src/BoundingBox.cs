/*
 * Holds an axis-aligned box as six independent double coordinates: a minimum and a maximum corner
 * on X, Y and Z. Each property simply passes through to its field and carries the same Category
 * attribute, so a property grid shows all six under one heading. The setters do not check that a
 * minimum stays at or below its maximum.
 */
namespace ThreeDCore
{
    using System.ComponentModel;

    public class BoundingBox
    {
        private double minX;
        private double minY;
        private double minZ;
        private double maxX;
        private double maxY;
        private double maxZ;

        [Category("Bounding Box")]
        public double MinX
        {
            get { return minX; }
            set { minX = value; }
        }

        [Category("Bounding Box")]
        public double MinY
        {
            get { return minY; }
            set { minY = value; }
        }

        [Category("Bounding Box")]
        public double MinZ
        {
            get { return minZ; }
            set { minZ = value; }
        }

        [Category("Bounding Box")]
        public double MaxX
        {
            get { return maxX; }
            set { maxX = value; }
        }

        [Category("Bounding Box")]
        public double MaxY
        {
            get { return maxY; }
            set { maxY = value; }
        }

        [Category("Bounding Box")]
        public double MaxZ
        {
            get { return maxZ; }
            set { maxZ = value; }
        }
    }
}
