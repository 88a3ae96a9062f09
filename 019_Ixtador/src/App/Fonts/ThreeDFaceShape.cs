/*
 * Holds a DXF 3D face as four corner points plus an integer flag field. Each corner starts as its
 * own new point, so no two corners share an instance at construction. Getters return the live
 * points, and setters replace them by reference.
 */
namespace App.Fonts
{
    using Ixtador.Conversion.Files.Readers.Dxf;
    using Ixtador.Framework.Shapes;

    internal sealed class ThreeDFaceShape : LorderiaDxfShape
    {
        private IxtadorPoint gp1;
        private IxtadorPoint gp2;
        private IxtadorPoint gp3;
        private IxtadorPoint gp4;
        /// <summary>
        /// The flag value is stored as given; nothing here reads its bits.
        /// </summary>
        private int fFlags;

        public ThreeDFaceShape()
        {
            this.SetShapeType(DxfShapeType.ThreeDFace);
            this.gp1 = new IxtadorPoint();
            this.gp2 = new IxtadorPoint();
            this.gp3 = new IxtadorPoint();
            this.gp4 = new IxtadorPoint();
        }

        public IxtadorPoint FirstPoint
        {
            get { return this.gp1; }
            set { this.gp1 = value; }
        }

        public IxtadorPoint Corner2
        {
            get { return this.gp2; }
            set { this.gp2 = value; }
        }

        public IxtadorPoint Corner3
        {
            get { return this.gp3; }
            set { this.gp3 = value; }
        }

        public IxtadorPoint Corner4
        {
            get { return this.gp4; }
            set { this.gp4 = value; }
        }

        public int FaceFlags
        {
            get { return this.fFlags; }
            set { this.fFlags = value; }
        }
    }
}
