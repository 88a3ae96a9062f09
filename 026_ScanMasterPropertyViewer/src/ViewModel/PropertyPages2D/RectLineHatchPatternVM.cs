/*
 * View model for a rectangular line hatch pattern. Its nullable properties read and write fields
 * of HatchPatternRectLine through the inherited Get/Set property helpers. Setters that those
 * helpers report as successful raise change notifications. Initialize measures the shared
 * rectangle boundary shape and sets the symmetric slider limits for start/end offset and line
 * reduction.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Util;



namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D {
    /// <summary>
    /// 矩形的Line繪圖法填充Pattern的VM
    /// </summary>
    public class RectLineHatchPatternVM:LineHatchPatternVM {
        /// <summary>
        /// Half-extents of the boundary, swapped relative to their names: width holds half the
        /// boundary height and height holds half the boundary width, and the two limit pairs are
        /// built from them.
        /// </summary>
        float width;
        float height;
        #region Constructor
        public RectLineHatchPatternVM() {
        }
        #endregion

        #region Property
        /// <summary>
        /// Is Pattern type
        /// </summary>
        public override bool IsPatternType => true;

        /// <summary>
        /// Hatch Pattern Name
        /// </summary>
        public override string HatchPatternName => global::A.VPK.HatchPattern_RectangularHatch;

        /// <summary>
        /// Equalize the line distance or not
        /// </summary>
        public bool? EqualizeDistance {
            get { return GetBoolPropertyValue((hatchPattern)=>(hatchPattern as HatchPatternRectLine).EqualizeDistance); }
            set {
                // Turning EqualizeDistance on also recomputes BaseY from a clone of the boundary
                // shape rather than the shared shape itself; without a boundary shape BaseY is
                // left unchanged.
                if(SetBoolPropertyValue((hatchPattern,val)=> { (hatchPattern as HatchPatternRectLine).EqualizeDistance = val;
                if((hatchPattern as HatchPatternRectLine).EqualizeDistance) {
                        if(HatchPropertyHelper.RectangleHatchPatternBoundaryShape != null) {
                            BaseY = HatchUtil.CalculateBaseY(HatchPropertyHelper.RectangleHatchPatternBoundaryShape.Clone() as IxtadorPolyline, hatchPattern as HatchPatternRectLine);
                        }
                    }
                    }, value)) {
                    // The value is stored and announced only when the helper reports that the
                    // pattern was updated.
                    SetToStore(()=>EqualizeDistance, value);
                    RaisePropertyChanged(()=>EqualizeDistance);
                }
            }
        }

        public float? EndOffset {
            get => GetFloatPropertyValue((currentHatchPattern) => (currentHatchPattern as HatchPatternRectLine).EndOffset);
            set {
                // Notification fires only when the helper accepts the new value; StartOffset and
                // LineReduction follow the same pattern.
                if(SetFloatPropertyValue((currentHatchPattern, val) => { (currentHatchPattern as HatchPatternRectLine).EndOffset = val; }, (float)value)) {
                    RaisePropertyChanged(() => EndOffset);
                }
            }
        }

        public float? StartOffset {
            get {
                return GetFloatPropertyValue((currentHatchPattern) => (currentHatchPattern as HatchPatternRectLine).StartOffset);
            }
            set {
                if(SetFloatPropertyValue((currentHatchPattern ,val) => { (currentHatchPattern as HatchPatternRectLine).StartOffset = val; }, (float)value)) {
                    RaisePropertyChanged(() => StartOffset);
                }
            }
        }

        public float? LineReduction {
            get => GetFloatPropertyValue((currentHatchPattern) => (currentHatchPattern as HatchPatternRectLine).LineReduction);
            set {
                if(SetFloatPropertyValue((currentHatchPattern,val) => { (currentHatchPattern as HatchPatternRectLine).LineReduction = val; }, (float)value)) {
                    RaisePropertyChanged(() => LineReduction);
                }
            }
        }

        /// <summary>
        /// Limits kept in the property store and settable by the view, separate from the computed
        /// Hatch...Value limits below.
        /// </summary>
        public float StartEndOffsetMaximum {
            get => GetFromStore(() => StartEndOffsetMaximum);
            set { var x = SetToStore(() => StartEndOffsetMaximum, value); RaisePropertyChanged(() => StartEndOffsetMaximum); }
        }


        public float StartEndOffsetMinimum {
            get => GetFromStore(() => StartEndOffsetMinimum);
            set { var x = SetToStore(() => StartEndOffsetMinimum, value); RaisePropertyChanged(() => StartEndOffsetMinimum); }
        }

        public float LineReductionMaximum {
            get => GetFromStore(() => LineReductionMaximum);
            set { var x = SetToStore(() => LineReductionMaximum, value); RaisePropertyChanged(() => LineReductionMaximum); }
        }

        public float LineReductionMinimum {
            get => GetFromStore(() => LineReductionMinimum);
            set { var x = SetToStore(() => LineReductionMinimum, value); RaisePropertyChanged(() => LineReductionMinimum); }
        }

        /// <summary>
        /// The start/end offset range is symmetric, from -width to +width; the line reduction range
        /// uses height the same way.
        /// </summary>
        public float HatchPatternStartEndOffsetMaximumValue => width;
        public float HatchPatternStartEndOffsetMinimumValue => -width;

        public float HatchPatternLineReductionMaximumValue => height;
        public float HatchPatternLineReductionMinimumValue => -height;
        #endregion

        #region Initialize
        /// <summary>
        /// View 呼叫完建構子後，要呼叫這個函式將 PropertyPage 的內容讀進來
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            // Limits are computed after the base initialization and are recomputed on every
            // Initialize call.
            CalculateStartEndOffsetAndLineReductionMaxValues();
        }
        #endregion

        #region Private Method
        /// <summary>
        /// 計算 StartEndOffset LineReduction 的最大值與最小值
        /// </summary>
        private void CalculateStartEndOffsetAndLineReductionMaxValues() {
            // Fallback limits of ±200 apply when no boundary shape is set or it is not an
            // IxtadorPolyline.
            width = 200;
            height = 200;
            if(HatchPropertyHelper.RectangleHatchPatternBoundaryShape != null) {
                var AABB = HatchPropertyHelper.RectangleHatchPatternBoundaryShape.Clone() as IxtadorPolyline;
                if(AABB != null) {
                    float boundaryWidth = 0;      //  邊界的寬度
                    float boundaryHeight = 0;     //  邊界的高度
                    // The angle of the first edge is used to rotate the clone about vertex 0 so
                    // that this edge lies along the axis, which makes the width and height its own
                    // side lengths rather than a tilted bounding box.
                    float angle = AABB.Vertices[0].DirectionAngleTo(AABB.Vertices[1]);
                    AABB.Rotate(-angle, AABB.Vertices[0]);
                    AABB.BoundaryWidth(ref boundaryWidth);
                    AABB.BoundaryHeight(ref boundaryHeight);
                    // Rotating back by the same angle about the same vertex restores the clone's
                    // orientation.
                    AABB.Rotate(angle, AABB.Vertices[0]);
                    // For example, boundaryWidth 100 and boundaryHeight 40 give offset limits of
                    // ±20 and line reduction limits of ±50.
                    width = boundaryHeight / 2;
                    height = boundaryWidth / 2;
                }
            }
            // All four computed limits are announced so that bound controls re-read their ranges
            // after width and height change.
            RaisePropertyChanged(() => HatchPatternStartEndOffsetMaximumValue);
            RaisePropertyChanged(() => HatchPatternStartEndOffsetMinimumValue);
            RaisePropertyChanged(() => HatchPatternLineReductionMaximumValue);
            RaisePropertyChanged(() => HatchPatternLineReductionMinimumValue);
        }
        #endregion

    }
}
