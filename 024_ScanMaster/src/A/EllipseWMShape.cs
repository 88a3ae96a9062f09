/*
 * Serves an ellipse held in an ArcEntity through the IShape members, reading the entity on every
 * access. HatchPattern is composed from IsHatched, HatchSpacing, HatchPatternAngle and
 * HatchPattrenLineStyle. ShapeFlag also checks IsHatched before it sets MarkObject. The array
 * members convert raw angles to degrees with 360/65535 and negate both the angle and the row
 * spacing. AddShapeFromExtentionDLL scales the geometry by a single factor and appends an
 * EllipticalArcShape that always sweeps a full 360 degrees.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using System.Collections.Generic;
using WelveVex.ScanDevice;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;

namespace A
{
    class EllipseWMShape : IShape
    {
        private ScanMaster.ViewModel.WinMarkProConverter.ArcEntity ellipse;
        /// <summary>
        /// The parameterless constructor leaves the wrapped entity at its default value, and no
        /// member assigns it later.
        /// </summary>
        public EllipseWMShape(){}
        public EllipseWMShape(ScanMaster.ViewModel.WinMarkProConverter.ArcEntity ellipse)
        {
            this.ellipse = ellipse;
        }
        #region IShape Members

        public LaserProperties LaserProperties
        {
            // Builds a fresh LaserProperties on every read, pairing the property holder with the
            // outline power.
            get { return new LaserProperties(ellipse.LaserPropertyHolder, ellipse.ArcOutlinePower); }
        }

        public bool IsHatched
        {
            get { return ellipse.ArcFilled == Global.FILL ? true : false; }
        }

        public float HatchSpacing
        {
            // Divides the hatch spacing by the resolution, so 20 over 1000 gives 0.02. A zero
            // resolution gives Infinity or NaN.
            get { return (float)ellipse.ArcHatchSpacing / ellipse.Resolution; }
        }

        public float HatchPatternAngle
        {
            get
            {
                float angle = (float)ellipse.ArcHatchPatternAngle;
                // A zigzag raster direction selects the second stored angle. Both angles are
                // passed through without conversion to degrees.
                if (ellipse.RasterScanDir == Global.ZIGZAG)
                    angle = (float)ellipse.ArcHatchPatternAngle1;
                return angle;
            }
        }

        public HatchLineStyle HatchPattrenLineStyle
        {
            get
            {
                HatchLineStyle lineStyle = (HatchLineStyle)Global.CONTINUOUS;
                if (ellipse.BiDirectionalRaster == Global.BIDIRECTIONAL)
                    lineStyle = HatchLineStyle.Bidirectional;
                return lineStyle;
            }
        }

        public virtual HatchPattern HatchPattern
        {
            get
            {
                HatchPattern h = null;
                // Null stands for no hatch, so callers must test the result before using it.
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
            get { return "Ellipse"; }
        }

        public List<float> Center
        {
            get { return ellipse.Center; }
        }

        public float Major_Length
        {
            get { return ellipse.Major_Length; }
        }

        public float Minor_Length
        {
            get { return ellipse.Minor_Length; }
        }

        public float Major_Axis_Angle
        {
            get { return ellipse.Major_Axis_Angle; }
        }

        public bool Is_Clockwise
        {
            get { return ellipse.Is_Clockwise; }
        }

        public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
        {
            get { return ellipse.Hatch_Patterns; }
        }

        public IxtadorShapeFlags ShapeFlag
        {
            get
            {
                IxtadorShapeFlags shapeFlag = Global.NO_FLAG;
                // MarkObject is set only for a filled ellipse whose outline setting is not
                // DO_NOT_MARK. An unfilled ellipse always returns NO_FLAG.
                if (IsHatched)
                {
                    if (ellipse.ArcMarkOutline != (int)Global.DO_NOT_MARK)
                        shapeFlag |= IxtadorShapeFlags.MarkObject;
                }
                return shapeFlag;
            }
        }

        public int RowCount
        {
            get { return ellipse.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return ellipse.ArrayColumns; }
        }

        public float ArrayAngle
        {
            // A raw 49152 maps to about 270.0 degrees and is returned as about -270.0.
            get { return -(float)ellipse.ArrayAngle * 360 / 65535; }
        }

        public float ColumnOffset
        {
            get { return ellipse.ColumnSpacing; }
        }

        public float RowOffset
        {
            // The row spacing is negated, but the column spacing is not.
            get { return -ellipse.RowSpacing; }
        }

        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                // The show and mark array bits are set independently of each other.
                IxtadorShapeFlags arrayShapeFalg = Global.NO_FLAG;

                if (ellipse.ShowArrayShape != Global.DO_NOT_SHOW)
                    arrayShapeFalg |= IxtadorShapeFlags.ShowArrayShape;

                if (ellipse.MarkArrayShape != Global.DO_NOT_MARK)
                    arrayShapeFalg |= IxtadorShapeFlags.MarkArrayShape;

                return arrayShapeFalg;
            }
        }

        public IxtadorShapeFlags HatchShapeFlag
        {
            get
            {
                IxtadorShapeFlags hatchShapeFlag = Global.NO_FLAG;
                // Follows only the entity's MarkObject setting, with no hatch check.
                if (ellipse.MarkObject != Global.DO_NOT_MARK)
                    hatchShapeFlag |= IxtadorShapeFlags.MarkObject;

                return hatchShapeFlag;
            }
        }

        public int RasterScanDir
        {
            get { return ellipse.RasterScanDir; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            // The centre and major length share one factor. The minor-to-major ratio stays
            // unscaled because the factor would cancel.
            float pointsPerInches86 = (float)Global.SCALING_FACTOR_130_86_DLL / 2540;
            // Center must have entries at all three axis indices, or the List indexer throws.
            float x = Center[Global.X_AXIS] * pointsPerInches86;
            float y = Center[Global.Y_AXIS] * pointsPerInches86;
            float z = Center[Global.Z_AXIS] *pointsPerInches86;
            float majorLength = Major_Length * pointsPerInches86;
            // Only the major-axis angle is negated after conversion to degrees.
            float majorAxisAngle = (float)ellipse.Major_Axis_Angle * 360 / 65535 * -1;
            // A zero major length yields Infinity or NaN here instead of an exception.
            float ratioMinorMajor = Minor_Length / Major_Length;
            float startAngle = (float)ellipse.Start_Angle * 360 / 65535;
            float sweepAngle = (float)ellipse.Sweep_Angle * 360 / 65535;

            // The converted sweep is replaced by 360, so the emitted shape is a full ellipse
            // whatever Sweep_Angle holds. StartAngle still uses the entity's value.
            sweepAngle = 360.0f;

            EllipticalArcShape ellipticalShape = new EllipticalArcShape();
            ellipticalShape.CenterPoint.X = x;
            ellipticalShape.CenterPoint.Y = y;
            ellipticalShape.CenterPoint.Z = z;
            ellipticalShape.MajorLength = majorLength;
            ellipticalShape.MajorAxisAngle = majorAxisAngle;
            ellipticalShape.RatioMinorMajor = ratioMinorMajor;
            ellipticalShape.StartAngle = startAngle;
            ellipticalShape.SweepAngle = sweepAngle;
            // One shape is appended per call.
            iShapeBase.Add(ellipticalShape);
        }
        #endregion


    }
}
