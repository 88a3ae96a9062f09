using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// What the STL reader found: the model's extent, the laser space it maps into and the height
    /// map it produced.
    /// </summary>
    public sealed class StlFileInformation : FileInformation
    {
        private float fileWidth;
        private float fileHeight;
        private float fileZHeight;
        private float imageRealWidth;
        private float imageRealHeight;
        private int resolution;
        private int heightMapWidth;
        private int heightMapHeight;
        private float maxHeight;
        private float minHeight;
        private float maxDepth;
        private IxtadorPoint laserSpaceMin;
        private IxtadorPoint laserSpaceMax;

        public StlFileInformation()
        {
        }

        public float FileWidth { get { return fileWidth; } set { fileWidth = value; } }
        public float FileHeight { get { return fileHeight; } set { fileHeight = value; } }
        public float FileZHeight { get { return fileZHeight; } set { fileZHeight = value; } }
        public float ImageRealWidth { get { return imageRealWidth; } set { imageRealWidth = value; } }
        public float ImageRealHeight { get { return imageRealHeight; } set { imageRealHeight = value; } }
        public int Resolution { get { return resolution; } set { resolution = value; } }
        public int HeightMapWidth { get { return heightMapWidth; } set { heightMapWidth = value; } }
        public int HeightMapHeight { get { return heightMapHeight; } set { heightMapHeight = value; } }
        public float MaxHeight { get { return maxHeight; } set { maxHeight = value; } }
        public float MinHeight { get { return minHeight; } set { minHeight = value; } }
        public float MaxDepth { get { return maxDepth; } set { maxDepth = value; } }
        public IxtadorPoint LaserSpaceMin { get { return laserSpaceMin; } set { laserSpaceMin = value; } }
        public IxtadorPoint LaserSpaceMax { get { return laserSpaceMax; } set { laserSpaceMax = value; } }
    }
}
