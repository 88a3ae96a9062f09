/*
 * Wraps a circle held in an ArcEntity and serves the IShape members straight from it, using a
 * radius where the arc wrapper uses axis lengths. HatchPattern is assembled from IsHatched,
 * HatchSpacing, HatchPatternAngle and HatchPattrenLineStyle, and ShapeFlag also depends on
 * IsHatched. The array members convert raw angles to degrees via 360/65535 and negate both the
 * angle and the row spacing. AddShapeFromExtentionDLL scales the centre and radius by one factor
 * and appends a CircleShape to the caller's collection.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using System.Collections.Generic;
using WelveVex.ScanDevice;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
    class CircleWMShape : IShape
    {
        private ScanMaster.ViewModel.WinMarkProConverter.ArcEntity circle;
        public CircleWMShape(ScanMaster.ViewModel.WinMarkProConverter.ArcEntity circle)
        {
            this.circle = circle;
        }
        #region IShape Members

        public LaserProperties LaserProperties
        {
            // Builds a fresh LaserProperties on each read from the entity's property holder and
            // its outline power.
            get { return new LaserProperties(circle.LaserPropertyHolder, circle.ArcOutlinePower); }
        }

        public bool IsHatched
        {
            get { return circle.ArcFilled == Global.FILL ? true : false; }
        }

        public float HatchSpacing
        {
            // Divides the raw hatch spacing by the resolution, so 30 with a resolution of 1000
            // gives 0.03. Because this is float division, a zero resolution returns Infinity or
            // NaN.
            get { return (float)circle.ArcHatchSpacing / circle.Resolution; }
        }

        public float HatchPatternAngle
        {
            get
            {
                float angle = (float)circle.ArcHatchPatternAngle;
                // Under zigzag scanning the alternate stored angle replaces the primary one. The
                // value is returned in the entity's own units, without conversion to degrees.
                if (circle.RasterScanDir == Global.ZIGZAG)
                    angle = (float)circle.ArcHatchPatternAngle1;
                return angle;
            }
        }

        public HatchLineStyle HatchPattrenLineStyle
        {
            get
            {
                HatchLineStyle lineStyle = (HatchLineStyle)Global.CONTINUOUS;
                if (circle.BiDirectionalRaster == Global.BIDIRECTIONAL)
                    lineStyle = HatchLineStyle.Bidirectional;
                return lineStyle;
            }
        }

        public virtual HatchPattern HatchPattern
        {
            get
            {
                // Returns null for an unfilled circle, so consumers must check the result before
                // using it.
                HatchPattern h = null;
                if (IsHatched)
                {
                    h = new HatchPatternLine()
                   {
                       Spacing = HatchSpacing,
                       Angle = HatchPatternAngle,
                       LineStyle = HatchPattrenLineStyle
                   };
                }
                return h;
            }
        }

        public string Shape
        {
            get { return "Circle"; }
        }

        public List<float> Center
        {
            get { return circle.Center; }
        }

        public float Radius
        {
            get { return circle.Radius; }
        }

        public float Elevation
        {
            // Elevation is fixed at zero, whatever the Z entry of the entity's centre holds.
            get { return 0f; }
        }

        public ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties Laser_Properties
        {
            get { return circle.Laser_Properties; }
        }

        public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
        {
            get { return circle.Hatch_Patterns; }
        }

        public int RowCount
        {
            get { return circle.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return circle.ArrayColumns; }
        }

        public float ArrayAngle
        {
            // Converts raw units to degrees and negates them: a raw 8192 gives about 45.0 and so
            // returns about -45.0.
            get { return -(float)circle.ArrayAngle * 360 / 65535; }
        }

        public float ColumnOffset
        {
            get { return circle.ColumnSpacing; }
        }

        public float RowOffset
        {
            // The row spacing is negated here, but the column spacing is not.
            get { return -circle.RowSpacing; }
        }

        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                // The show and mark array bits are combined independently of each other.
                IxtadorShapeFlags arrayShapeFalg = Global.NO_FLAG;

                if (circle.ShowArrayShape != Global.DO_NOT_SHOW)
                    arrayShapeFalg |= IxtadorShapeFlags.ShowArrayShape;

                if (circle.MarkArrayShape != Global.DO_NOT_MARK)
                    arrayShapeFalg |= IxtadorShapeFlags.MarkArrayShape;

                return arrayShapeFalg;
            }
        }

        public IxtadorShapeFlags ShapeFlag
        {
            get
            {
                IxtadorShapeFlags shapeFlag = Global.NO_FLAG;
                // An unfilled circle always yields NO_FLAG here. A filled one gets MarkObject only
                // when ArcMarkOutline is not DO_NOT_MARK.
                if (IsHatched)
                {
                    if (circle.ArcMarkOutline != (int)Global.DO_NOT_MARK)
                        shapeFlag |= IxtadorShapeFlags.MarkObject;
                }
                return shapeFlag;
            }
        }

        public IxtadorShapeFlags HatchShapeFlag
        {
            get
            {
                IxtadorShapeFlags hatchShapeFlag = Global.NO_FLAG;
                // Unlike ShapeFlag, this ignores IsHatched and follows only the entity's
                // MarkObject setting.
                if (circle.MarkObject != Global.DO_NOT_MARK)
                    hatchShapeFlag |= IxtadorShapeFlags.MarkObject;
                
                return hatchShapeFlag;
            }
        }

        public int ArcMarkOutline
        {
            get { return circle.ArcMarkOutline; }
        }

        public int RasterScanDir
        {
            get { return circle.RasterScanDir; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            CircleShape scanCircle = new CircleShape();
            // The centre and radius share this factor, so the emitted circle keeps its
            // proportions.
            float pointsPerInches86 = (float)Global.SCALING_FACTOR_130_86_DLL / 2540;

            // Center needs entries at all three axis indices, or the List indexer throws.
            float x = Center[Global.X_AXIS] * pointsPerInches86;
            float y = Center[Global.Y_AXIS] * pointsPerInches86;
            float z = Center[Global.Z_AXIS] * pointsPerInches86;

            // A new Point3D is assigned rather than editing an existing centre instance.
            scanCircle.CenterPoint = new WelveVex.ScanDevice.Base.Point3D(x, y, z);
            scanCircle.Radius = Radius * pointsPerInches86;
            // One CircleShape is appended per call.
            iShapeBase.Add(scanCircle);
        }

        #endregion

    
    }
}
