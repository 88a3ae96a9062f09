/*
 * Derives hatch, outline and array settings for a polyline from the legacy record's integer
 * switches. VertexList flips each Y. IsRectangularShape uses those flipped points to decide
 * whether the hatch is a rectangle-line or a general line pattern, and whether
 * GetRectanglePolylineWM returns a wrapper. AddShapeFromExtentionDLL adds nothing to the
 * collection.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMasterDesigner.Framework;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;


namespace WinmarkProConvert.WM_Shape {
    /// <summary>
    /// Wraps one legacy polyline as a filled polygon shape; every property reads through to the
    /// wrapped ScanMaster.ViewModel.WinMarkProConverter.Polyline on each access, so values are never cached.
    /// </summary>
    internal class PolygonWMShape : IShape/*얘는 polygon 말하는듯.*/ {
        ScanMaster.ViewModel.WinMarkProConverter.Polyline Polyline;
        public PolygonWMShape(ScanMaster.ViewModel.WinMarkProConverter.Polyline polyline) {
            this.Polyline = polyline;
        }

        /// <summary>
        /// Unlike the barcode and optical-reference shapes, which pass -1, the outline power is
        /// passed as the second argument.
        /// </summary>
        public global::A.LaserMarkParameters LaserProperties => new global::A.LaserMarkParameters(Polyline.LaserPropertyHolder, Polyline.PolylineOutlinePower);

        /// <summary>
        /// Builds a fresh list on each access with Y negated, so (1, 2, 0) becomes (1, -2, 0); a
        /// null source gives an empty list.
        /// </summary>
        public List<IxtadorPoint> VertexList {
            get {
                List<IxtadorPoint> result = new List<IxtadorPoint>();
                if (Polyline.VertexList != null) {
                    foreach (var p in Polyline.VertexList) {
                        result.Add(new IxtadorPoint(p.X, -p.Y, p.Z));
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Only the value 1 counts as closed; any other number is open.
        /// </summary>
        public bool PolylineClosed => Polyline.PlineClosed == 1;//HPGL 파일에서 Polyline이 closed되는지 여부.++++++++++++++++++
        public bool IsClockwise => true;
        /// <summary>
        /// Only a fill value of exactly 3 enables hatching, which in turn gates HatchPattern and
        /// the outline flag in ShapeFlag.
        /// </summary>
        public bool IsHatched => Polyline.PolylineFilled == 3;
        /// <summary>
        /// For example, a resolution of 40 gives a spacing of 0.5.
        /// </summary>
        public float HatchSpacing => 20 / Polyline.Resolution;//Spacing between hatching lines   +  WinmarkPro에서 Spacing은 Resolution의 2배를 weight로 받음.
        public float Resolution => Polyline.Resolution;
        private bool IsBiDirectionalRaster => Polyline.BiDirectionalRaster == 1;
        private bool IsMarkOutline => Polyline.PolylineMarkOutline == 1;
        /// <summary>
        /// 90 when RasterScanDir is 0, otherwise 0.
        /// </summary>
        public float HatchPatternAngle {
            get {
                float convertAngle = 0;
                if (Polyline.RasterScanDir == 0) convertAngle = (90);
                return convertAngle;
            }
        }
        public HatchLineStyle HatchPattrenLineStyle//HatchPattern LineStyle
        {
            get {
                HatchLineStyle hatchLineStyle = (HatchLineStyle)0;//Uni-Dirctional
                if (Polyline.BiDirectionalRaster == 1) hatchLineStyle = (HatchLineStyle)2;//Bi-Directioinal
                return hatchLineStyle;
            }
        }
        /// <summary>
        /// Returns null when not hatched. Otherwise it builds a new pattern on each access: a
        /// HatchPatternRectLine for rectangles and a HatchPatternLine for everything else, both
        /// with the same spacing, angle and line style.
        /// </summary>
        public virtual HatchPattern HatchPattern {
            get {
                HatchPattern hatchPattern = null;
                if (IsHatched == true) {
                    if (IsRectangularShape) {
                        hatchPattern = new HatchPatternRectLine() { Spacing = HatchSpacing, Angle = HatchPatternAngle, LineStyle = HatchPattrenLineStyle };
                    }
                    else {
                        hatchPattern = new HatchPatternLine { Spacing = HatchSpacing, Angle = HatchPatternAngle, LineStyle = HatchPattrenLineStyle };
                    }
                }
                return hatchPattern;
            }
        }
        public float PolylineOutlinePower => Polyline.PolylineOutlinePower;
        public int RowCount => Polyline.ArrayRows;
        public int ColumnCount => Polyline.ArrayColumns;
        /// <summary>
        /// Converted by multiplying by 360/16000 and flipping the sign, so 16000 gives -360.
        /// </summary>
        public float ArrayAngle => -Polyline.ArrayAngle * 360 / 16000;
        public float ColumnOffset => Polyline.ColumnSpacing;
        public float RowOffset => -Polyline.RowSpacing;// + 가 위
        public IxtadorShapeFlags ArrayShapeFlag {
            get {
                IxtadorShapeFlags result = (IxtadorShapeFlags)0;

                if (Polyline.ShowArrayShape != 0) result = result | DATs.ARRAY_SHAPE;

                if (Polyline.MarkArrayShape != 0) result = result | DATs.ARRAY_MARK;

                return result;
            }
        }
        /// <summary>
        /// OBJECT_MARK follows MarkObject. PLINE_MARK_OUTLINE is added only when the shape is
        /// hatched and the outline switch is non-zero, so an unhatched polyline never carries it.
        /// </summary>
        public IxtadorShapeFlags ShapeFlag {
            get {
                IxtadorShapeFlags result = (IxtadorShapeFlags)0;
                if (Polyline.MarkObject != 0) { result = result | DATs.OBJECT_MARK; }
                //outline mark 사용여부
                if (IsHatched == true) {
                    if (Polyline.PolylineMarkOutline != 0) { result = result | DATs.PLINE_MARK_OUTLINE; }
                }
                return result;
            }
        }

        /// <summary>
        /// HATCH_MARK is driven by the same MarkObject switch as OBJECT_MARK, not by the fill
        /// setting.
        /// </summary>
        public IxtadorShapeFlags HatchShapeFlag {
            get {
                IxtadorShapeFlags result = (IxtadorShapeFlags)0;
                if (Polyline.MarkObject != 0) { result = result | DATs.HATCH_MARK; }
                return result;
            }
        }
        /// <summary>
        /// True only for four vertices where edges 0→1 and 2→3 differ by π, edges 1→2 and 3→0
        /// differ by π, and the turn from edge 0→1 to edge 1→2 is π/2 or 3π/2, each within 0.01. An
        /// axis-aligned square passes; a parallelogram fails the corner test, and a kite fails the
        /// opposite-edge tests.
        /// </summary>
        public bool IsRectangularShape {
            get {
                bool isRectangularShape = false;
                if (Polyline != null) {
                    // The count is read from the source list, while the angles use the Y-flipped
                    // copy. Flipping Y mirrors the shape, which keeps parallel and right angles,
                    // so the result does not change.
                    if (Polyline.VertexList.Count == 4) {
                        List<IxtadorPoint> ixtadorPoints = this.VertexList;// 4개의 정점을 가진 도형내에서만 수행.
                        //rectang 인지 확인.
                        float firstDirectionAngle = MathUtil.GetAngleInZeroTo2PI(ixtadorPoints[0].DirectionAngleTo(ixtadorPoints[1]));
                        float rightAngle = MathUtil.GetAngleInZeroTo2PI(ixtadorPoints[2].DirectionAngleTo(ixtadorPoints[3]));
                        float gap = MathUtil.AngleDifferenceCCW(firstDirectionAngle, rightAngle);//first - right
                        float secondDirectionAngle = MathUtil.GetAngleInZeroTo2PI(ixtadorPoints[1].DirectionAngleTo(ixtadorPoints[2]));
                        float fourthDirectionAngle = MathUtil.GetAngleInZeroTo2PI(ixtadorPoints[3].DirectionAngleTo(ixtadorPoints[0]));
                        float sideGap = MathUtil.AngleDifferenceCCW(secondDirectionAngle, fourthDirectionAngle);
                        float cornerGap = MathUtil.AngleDifferenceCCW(firstDirectionAngle, secondDirectionAngle);
                        float eps = 0.01f;
                        if (MathUtil.AngleEq(gap, (float)Math.PI, eps)
                            && MathUtil.AngleEq(sideGap, (float)Math.PI, eps)
                            && (MathUtil.AngleEq(cornerGap, (float)(Math.PI * 0.5), eps)
                                || MathUtil.AngleEq(cornerGap, (float)(Math.PI * 1.5), eps))) {
                            isRectangularShape = true;
                        }
                    }
                }
                return isRectangularShape;
            }
        }
        /// <summary>
        /// Null unless the polyline exists and passes IsRectangularShape; each access builds a new
        /// RectPolylineWM.
        /// </summary>
        public RectPolylineWM GetRectanglePolylineWM {
            get {
                RectPolylineWM rectPolylineWM = null;
                if (this.Polyline != null) {
                    if (IsRectangularShape == true) {
                        rectPolylineWM = new RectPolylineWM(this.Polyline);
                    }
                }
                return rectPolylineWM;
            }
        }
        public string Shape => "PolygonShape";
        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
        }
    }
}
