/*
 * Exposes one arc entity through the IShape members, reading its fields each time a member is
 * accessed. The hatch members build on each other: HatchPattern checks IsHatched and, for a filled
 * arc, combines HatchSpacing, HatchPatternAngle and HatchPattrenLineStyle into a new line pattern.
 * The array and flag members convert the entity's array settings. They turn raw angle units into
 * degrees with the factor 360/65535 and negate some of the values. AddShapeFromExtentionDLL scales
 * the same geometry by a single factor into an EllipticalArcShape and appends it to the caller's
 * collection.
 */
using WelveVex.ScanDevice;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System.Collections.Generic;

namespace A
{
    class ArcEntityShape : IShape
    {
        /// <summary>
        /// Every member reads from this wrapped entity, and the class keeps no other state.
        /// </summary>
        private ScanMaster.ViewModel.WinMarkProConverter.ArcEntity arc;
        public ArcEntityShape(ScanMaster.ViewModel.WinMarkProConverter.ArcEntity arc)
        {
            this.arc = arc;
        }
        #region IShape Members

        public LaserProperties LaserProperties
        {
            // A new LaserProperties is built on each read, pairing the entity's property holder
            // with its outline power.
            get { return new LaserProperties(arc.LaserPropertyHolder, arc.ArcOutlinePower); }
        }

        public bool IsHatched
        {
            get { return arc.ArcFilled == Global.FILL ? true : false; }
        }

        public float HatchSpacing
        {
            // Spacing is the raw hatch spacing divided by the entity resolution, so 50 over a
            // resolution of 1000 gives 0.05. Because this is float division, a zero resolution
            // gives Infinity or NaN rather than throwing.
            get { return (float)arc.ArcHatchSpacing / arc.Resolution; }
        }

        public float HatchPatternAngle
        {
            get
            {
                // Zigzag scanning uses the second stored angle and every other direction uses the
                // first. Neither angle is converted with the 360/65535 factor used by the other
                // angle members.
                float angle = (float)arc.ArcHatchPatternAngle;
                if (arc.RasterScanDir == Global.ZIGZAG)
                    angle = (float)arc.ArcHatchPatternAngle1;

                return angle;
            }
        }

        public HatchLineStyle HatchPattrenLineStyle
        {
            get
            {
                // Starts from the style cast from Global.CONTINUOUS and switches to Bidirectional
                // only when the entity's bidirectional raster setting equals Global.BIDIRECTIONAL.
                HatchLineStyle lineStyle = (HatchLineStyle)Global.CONTINUOUS;
                if (arc.BiDirectionalRaster == Global.BIDIRECTIONAL)
                    lineStyle = HatchLineStyle.Bidirectional;
                return lineStyle;
            }
        }

        public virtual HatchPattern HatchPattern
        {
            get
            {
                // Null stands for no hatch, so callers must handle it for unfilled arcs. A filled
                // arc gets a fresh HatchPatternLine on every read.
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
            get { return "Arc"; }
        }

        public List<float> Center
        {
            get { return arc.Center; }
        }

        public float Major_Length
        {
            get { return arc.Major_Length; }
        }

        public float Minor_Length
        {
            get { return arc.Minor_Length; }
        }

        public float Major_Axis_Angle
        {
            get { return arc.Major_Axis_Angle; }
        }

        public float Start_Angle
        {
            get { return arc.Start_Angle; }
        }

        public float Sweep_Angle
        {
            get { return arc.Sweep_Angle; }
        }

        public ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties Laser_Properties
        {
            get { return arc.Laser_Properties; }
        }

        public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
        {
            get { return arc.Hatch_Patterns; }
        }

        public int RowCount
        {
            get { return arc.ArrayRows; }
        }

        public int ColumnCount
        {
            get { return arc.ArrayColumns; }
        }

        public float ArrayAngle
        {
            // The raw array angle is mapped to degrees and then negated. For example, 16384 gives
            // 16384*360/65535, about 90.0, and so returns about -90.0.
            get { return -(float)arc.ArrayAngle * 360 / 65535; }
        }

        public float ColumnOffset
        {
            get { return arc.ColumnSpacing; }
        }

        /// <summary>
        /// Only the row spacing is negated; ColumnOffset passes the column spacing through
        /// unchanged.
        /// </summary>
        public float RowOffset
        {
            get { return -arc.RowSpacing; }
        }

        public IxtadorShapeFlags ArrayShapeFlag
        {
            get
            {
                // The show and mark bits are set independently, so the result can hold neither,
                // one or both of them.
                IxtadorShapeFlags arrayShapeFalg = Global.NO_FLAG;

                if (arc.ShowArrayShape != Global.DO_NOT_SHOW)
                    arrayShapeFalg |= IxtadorShapeFlags.ShowArrayShape;

                if (arc.MarkArrayShape != Global.DO_NOT_MARK)
                    arrayShapeFalg |= IxtadorShapeFlags.MarkArrayShape;

                return arrayShapeFalg;
            }
        }

        public IxtadorShapeFlags HatchShapeFlag
        {
            get
            {
                IxtadorShapeFlags hatchShapeFlag = Global.NO_FLAG;
                // MarkObject is set whenever the entity's mark setting is anything other than
                // DO_NOT_MARK.
                if (arc.MarkObject != Global.DO_NOT_MARK)
                    hatchShapeFlag |= IxtadorShapeFlags.MarkObject;

                return hatchShapeFlag;
            }
        }

        public int RasterScanDir
        {
            get { return arc.RasterScanDir; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            // One factor scales the centre and the major length alike, so all emitted lengths
            // share a unit.
            float pointsPerInches86 = (float)Global.SCALING_FACTOR_130_86_DLL / 2540;
            // Center must hold an entry at each of the three axis indices, or the List indexer
            // throws ArgumentOutOfRangeException.
            float x = Center[Global.X_AXIS] * pointsPerInches86;
            float y = Center[Global.Y_AXIS] * pointsPerInches86;
            float z = Center[Global.Z_AXIS] * pointsPerInches86;
            float majorLength = Major_Length * pointsPerInches86;
            // The major-axis angle is converted to degrees and negated, while the start and sweep
            // angles are converted but keep their sign. For example, a raw start of 32768 becomes
            // about 180.0.
            float majorAxisAngle = (float)arc.Major_Axis_Angle * 360 / 65535 * -1;
            // The ratio uses unscaled lengths because the common factor would cancel anyway. A
            // zero major length yields Infinity or NaN instead of an exception.
            float ratioMinorMajor = Minor_Length / Major_Length;
            float startAngle = (float)arc.Start_Angle * 360 / 65535;
            float sweepAngle = (float)arc.Sweep_Angle * 360 / 65535;

            EllipticalArcShape ellipticalShape = new EllipticalArcShape();
            ellipticalShape.CenterPoint.X = x;
            ellipticalShape.CenterPoint.Y = y;
            ellipticalShape.CenterPoint.Z = z;
            ellipticalShape.MajorLength = majorLength;
            ellipticalShape.MajorAxisAngle = majorAxisAngle;
            ellipticalShape.RatioMinorMajor = ratioMinorMajor;
            ellipticalShape.StartAngle = startAngle;
            ellipticalShape.SweepAngle = sweepAngle;
            // Exactly one shape is appended per call.
            iShapeBase.Add(ellipticalShape);
        }

        #endregion


    }
}
