/*
 * Holds text sizing read from DXF: width, height, oblique angle and a width factor that starts at
 * 1.0 while the others start at zero. Its constructor calls no SetShapeType, so ShapeType keeps
 * the enum's default value.
 */
namespace App.Fonts
{
    using Ixtador.Conversion.Files.Readers.Dxf;

    internal sealed class DxfTextShape : LorderiaDxfShape
    {
        private float width;
        private float height;
        private float obliqueAngle;
        private float widthFactor;

        public DxfTextShape()
        {
            this.widthFactor = 1.0f;
        }

        public float Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        public float Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        public float WidthFactor
        {
            get { return this.widthFactor; }
            set { this.widthFactor = value; }
        }

        public float ObliqueAngle
        {
            get { return this.obliqueAngle; }
            set { this.obliqueAngle = value; }
        }
    }
}
