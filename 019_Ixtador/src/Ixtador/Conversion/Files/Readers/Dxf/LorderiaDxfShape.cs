/*
 * Base type for shapes read from DXF, holding the common properties and a three-element extrusion
 * vector. Subclasses fix their shape type through SetShapeType. The per-component extrusion
 * setters also mark the shape as relative to its object coordinate system.
 */
namespace Ixtador.Conversion.Files.Readers.Dxf
{
    using App.Fonts;

    public class LorderiaDxfShape
    {
        private float elevtField;
        private float thick;
        private int colorField;
        private string lnameField;
        private DxfShapeType typeField;
        private bool frozenField;
        private bool shapeRelativeToOcs;
        private float[] extrusionField;

        protected LorderiaDxfShape()
        {
            // The extrusion starts as 0, 0, 0, and this array is never replaced on an instance, so
            // Extrusion returns the same array every time.
            this.extrusionField = new float[3];
        }

        public float[] Extrusion
        {
            // The array is returned live; writing into it changes the shape but, unlike
            // SetXExtrusion and the others, does not set PointsRelativeToOcs.
            get { return this.extrusionField; }
        }

        public float Thickness
        {
            get { return this.thick; }
            set { this.thick = value; }
        }

        public float Elevation
        {
            get { return this.elevtField; }
            set { this.elevtField = value; }
        }

        public int Color
        {
            get { return this.colorField; }
            set { this.colorField = value; }
        }

        public string LayerName
        {
            get { return this.lnameField; }
            set { this.lnameField = value; }
        }

        public bool Frozen
        {
            get { return this.frozenField; }
            set { this.frozenField = value; }
        }

        public DxfShapeType ShapeType
        {
            get { return this.typeField; }
        }
        
        public bool PointsRelativeToOcs
        {
            get { return this.shapeRelativeToOcs; }
            set { this.shapeRelativeToOcs = value; }
        }

        protected void SetShapeType(DxfShapeType shapeType)
        {
            this.typeField = shapeType;
        }

        public LorderiaDxfShape Clone()
        {
            // The copy is always a plain LorderiaDxfShape, even when called on a subclass, so
            // subclass fields such as points and angles don't carry over.
            LorderiaDxfShape resultShape = new LorderiaDxfShape();

            resultShape.colorField = this.colorField;
            resultShape.elevtField = this.elevtField;
            resultShape.frozenField = this.frozenField;
            resultShape.lnameField = this.lnameField;
            resultShape.shapeRelativeToOcs = this.shapeRelativeToOcs;
            resultShape.typeField = this.typeField;
            resultShape.thick = this.thick;
            // Copying into the array directly leaves PointsRelativeToOcs on the clone
            // as assigned just above.
            resultShape.extrusionField[0] = this.Extrusion[0];
            resultShape.extrusionField[1] = this.Extrusion[1];
            resultShape.extrusionField[2] = this.Extrusion[2];

            return resultShape;
        }

        public void SetXExtrusion(float xComponent)
        {
            // Setting any single component marks the shape as relative to its OCS, even if the
            // value is zero.
            this.shapeRelativeToOcs = true;
            this.extrusionField[0] = xComponent;
        }

        public void SetYExtrusion(float yComponent)
        {
            this.shapeRelativeToOcs = true;
            this.extrusionField[1] = yComponent;
        }

        public void SetZExtrusion(float zComponent)
        {
            this.shapeRelativeToOcs = true;
            this.extrusionField[2] = zComponent;
        }

        internal static bool IsNearZero(DxfGroupValue value)
        {
            float epsi = 0.0001f;
            bool flag = false;

            // True only when Bulge lies within plus or minus 0.0001, so 0.00005 gives true and
            // -0.0002 gives false.
            if (value.Bulge >= -epsi)
            {
                flag = value.Bulge <= epsi;
            }

            return flag;
        }
    }
}
