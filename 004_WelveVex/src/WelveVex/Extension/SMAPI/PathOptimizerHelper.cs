/*
 * Finds where each shape of a set of layers starts and ends, and whether its drawing direction can
 * be reversed, and can build direction-reversed copies of shapes. Execute sends every shape of
 * every layer, in order, to OptimizeShape. OptimizeShape either records an entry built from the
 * shape, its two points and its reverse flag in optimizeShapeList, or puts the shape into
 * unoptimizeShapeList when GetShapeEndPoints returns false. With exploding enabled, shapes of
 * explodable types are first broken down recursively into reversible pieces, and each piece is
 * handled like a shape of its own. Apart from the empty constructor all members are static and
 * share no state; results travel only through the caller's lists and point objects.
 */
using System.Collections.Generic;
using A;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI
{
    internal class PathOptimizerHelper
    {
        public PathOptimizerHelper()
        {
        }

        /// <summary>
        /// Handles one shape: with exploding on, explodable types are replaced by their reversible
        /// pieces, and everything else is measured directly. GetShapeEndPoints fills the two point
        /// objects, which are then handed on with the shape.
        /// </summary>
        private static void OptimizeShape(IxtadorShape shape, Unit shapeUnit, bool isExplodeShapeToSimplify, float deltaLength, IList<PathOptimizerShapeDetail> optimizeShapeList, IList<IxtadorShape> unoptimizeShapeList)
        {
            IxtadorPoint ixtadorPoint = OAF.A();
            IxtadorPoint ixtadorPoint2 = OAF.A();
            if (isExplodeShapeToSimplify)
            {
                IxtadorShapeType ixtadorShapeType = VAF.A(shape);
                if (PathOptimizerHelper.IsExplodableShapeType(ixtadorShapeType))
                {
                    List<IxtadorShape> list = ONE.A();
                    // Passed to ExplodeAndOptimizeComplexShape as the layer index, so exploded
                    // dots get 10 stored under "laserMarkMode", not the real layer.
                    int num = 10;
                    PathOptimizerHelper.ExplodeAndOptimizeComplexShape(shape, list, num, deltaLength);
                    int i = 0;
                    while (i < GGF.A(list))
                    {
                        IxtadorShape ixtadorShape = QMH.A(list, i);
                        // Fresh point objects are made for every piece, so no two pieces are
                        // handed the same point instances.
                        ixtadorPoint = OAF.A();
                        ixtadorPoint2 = OAF.A();
                        if (PathOptimizerHelper.GetShapeEndPoints(ixtadorShape, shapeUnit, ixtadorPoint, ixtadorPoint2))
                        {
                            OMH.A(optimizeShapeList, PMH.A(ixtadorShape, ixtadorPoint, ixtadorPoint2, PathOptimizerHelper.CanReverseDrawDirection(ixtadorShape)));
                        }
                        else
                        {
                            POE.A(unoptimizeShapeList, ixtadorShape);
                        }
                        i++;
                    }
                    // The explodable shape itself gets no entry, only its pieces; if the explosion
                    // produced no pieces, the shape appears in neither list.
                    return;
                }
                // With exploding on, a type that is neither explodable nor directly optimizable
                // goes into neither list. With exploding off, the same shape reaches
                // GetShapeEndPoints and ends up in unoptimizeShapeList when no handler returns
                // true.
                if (!PathOptimizerHelper.IsDirectlyOptimizableShapeType(ixtadorShapeType))
                {
                    return;
                }
            }
            // Every shape reaches this point when exploding is off, and only directly optimizable
            // types reach it when exploding is on; it uses the points created at the top.
            if (PathOptimizerHelper.GetShapeEndPoints(shape, shapeUnit, ixtadorPoint, ixtadorPoint2))
            {
                OMH.A(optimizeShapeList, PMH.A(shape, ixtadorPoint, ixtadorPoint2, PathOptimizerHelper.CanReverseDrawDirection(shape)));
            }
            else
            {
                POE.A(unoptimizeShapeList, shape);
            }
        }

        private static bool IsDirectlyOptimizableShapeType(IxtadorShapeType shapeType)
        {
            // Compares raw enum values, so every type numbered between Dot and BezierPath counts,
            // and the answer shifts if the enum is reordered; Spiral is accepted whatever its
            // value.
            int typeValue = (int)shapeType;
            return (typeValue >= (int)IxtadorShapeType.Dot && typeValue <= (int)IxtadorShapeType.BezierPath) || shapeType == IxtadorShapeType.Spiral;
        }

        private static bool IsExplodableShapeType(IxtadorShapeType shapeType)
        {
            int typeValue = (int)shapeType;
            // Raw enum values 9 to 11 and 14 to 18 count as explodable; renumbering IxtadorShapeType
            // changes which shapes get exploded.
            return (typeValue >= 9 && typeValue <= 11) || (typeValue >= 14 && typeValue <= 18);
        }

        /// <summary>
        /// Fills start from the first of the line's two points and end from the second, and always
        /// returns true.
        /// </summary>
        private static bool GetLineEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorLine ixtadorLine = shape as IxtadorLine;
            YEH.A(startPoint, HDF.A(ixtadorLine));
            YEH.A(endPoint, FDF.A(ixtadorLine));
            return true;
        }

        /// <summary>
        /// Both points come from the same formula, evaluated at the arc's first value and then at
        /// that value plus its second value. Both results then pass through the same two
        /// adjustments taken from the arc. ReverseEllipticalArc changes exactly these two values.
        /// </summary>
        private static bool GetEllipticalArcEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorEllipticalArc ixtadorEllipticalArc = shape as IxtadorEllipticalArc;
            QQG.A(startPoint, KEF.A(ixtadorEllipticalArc) * (float)ZGF.A(GEF.A(ixtadorEllipticalArc)), KEF.A(ixtadorEllipticalArc) * IEF.A(ixtadorEllipticalArc) * (float)YGF.A(GEF.A(ixtadorEllipticalArc)));
            QQG.A(endPoint, KEF.A(ixtadorEllipticalArc) * (float)ZGF.A(GEF.A(ixtadorEllipticalArc) + DEF.A(ixtadorEllipticalArc)), KEF.A(ixtadorEllipticalArc) * IEF.A(ixtadorEllipticalArc) * (float)YGF.A(GEF.A(ixtadorEllipticalArc) + DEF.A(ixtadorEllipticalArc)));
            RMH.A(startPoint, BEF.A(ixtadorEllipticalArc));
            RMH.A(endPoint, BEF.A(ixtadorEllipticalArc));
            MAF.A(startPoint, TPE.A(MEF.A(ixtadorEllipticalArc)), SPE.A(MEF.A(ixtadorEllipticalArc)));
            MAF.A(endPoint, TPE.A(MEF.A(ixtadorEllipticalArc)), SPE.A(MEF.A(ixtadorEllipticalArc)));
            return true;
        }

        private static bool GetDotEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorDot ixtadorDot = shape as IxtadorDot;
            QQG.A(startPoint, JFF.A(ixtadorDot), HFF.A(ixtadorDot));
            QQG.A(endPoint, JFF.A(ixtadorDot), HFF.A(ixtadorDot));
            return true;
        }

        /// <summary>
        /// An empty point list returns true without touching either point, so the caller records
        /// whatever the points already held, such as the fresh points from OptimizeShape.
        /// </summary>
        private static bool GetPolylineEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPolyline ixtadorPolyline = shape as IxtadorPolyline;
            if (LBF.A(IAF.A(ixtadorPolyline)) > 0)
            {
                YEH.A(startPoint, HAF.A(IAF.A(ixtadorPolyline), 0));
                // When this flag on the polyline is set, the end is the first point again, so
                // start and end coincide; otherwise the end is the last point, for example index 4
                // of five points.
                if (CDF.A(ixtadorPolyline))
                {
                    YEH.A(endPoint, HAF.A(IAF.A(ixtadorPolyline), 0));
                }
                else
                {
                    YEH.A(endPoint, HAF.A(IAF.A(ixtadorPolyline), LBF.A(IAF.A(ixtadorPolyline)) - 1));
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false, which sends the spiral to unoptimizeShapeList, when either of its two
        /// stored points is null.
        /// </summary>
        private static bool GetSpiralEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorSpiral ixtadorSpiral = shape as IxtadorSpiral;
            IxtadorPoint ixtadorPoint = TMH.A(ixtadorSpiral);
            IxtadorPoint ixtadorPoint2 = SMH.A(ixtadorSpiral);
            if (ixtadorPoint != null && ixtadorPoint2 != null)
            {
                // The first flag picks which stored point is the start, and ReverseSpiral gives
                // its copy the negation of this flag. The second flag makes the end the same point
                // as the start.
                if (DPE.A(ixtadorSpiral))
                {
                    YEH.A(startPoint, ixtadorPoint);
                    if (ZOE.A(ixtadorSpiral))
                    {
                        YEH.A(endPoint, ixtadorPoint);
                    }
                    else
                    {
                        YEH.A(endPoint, ixtadorPoint2);
                    }
                }
                else
                {
                    YEH.A(startPoint, ixtadorPoint2);
                    if (ZOE.A(ixtadorSpiral))
                    {
                        YEH.A(endPoint, ixtadorPoint2);
                    }
                    else
                    {
                        YEH.A(endPoint, ixtadorPoint);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Start is the first point of the list and end the last; an empty list leaves both points
        /// untouched and still returns true.
        /// </summary>
        private static bool GetBezierPathEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorBezierPath ixtadorBezierPath = shape as IxtadorBezierPath;
            if (BHF.A(LSE.A(ixtadorBezierPath)) > 0)
            {
                YEH.A(startPoint, AHF.A(LSE.A(ixtadorBezierPath), 0));
                YEH.A(endPoint, AHF.A(LSE.A(ixtadorBezierPath), BHF.A(LSE.A(ixtadorBezierPath)) - 1));
            }
            return true;
        }

        /// <summary>
        /// Start comes from the path's own start point, and end from a point of its last subpath,
        /// the same point ReversePath makes its copy's start. A null start, no subpaths or a null
        /// end point leaves both points unset and still returns true.
        /// </summary>
        private static bool GetPathEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            IxtadorPath ixtadorPath = shape as IxtadorPath;
            if (HSG.A(ixtadorPath) != null && MEH.A(IEH.A(ixtadorPath)) > 0)
            {
                IxtadorPoint ixtadorPoint = QEH.A(LEH.A(IEH.A(ixtadorPath), MEH.A(IEH.A(ixtadorPath)) - 1));
                if (ixtadorPoint != null)
                {
                    YEH.A(startPoint, HSG.A(ixtadorPath));
                    YEH.A(endPoint, ixtadorPoint);
                }
            }
            return true;
        }

        /// <summary>
        /// Explodes the shape with the fixed value 1.9 instead of any caller deltaLength, then
        /// reads only the first and last pieces: start from the first, end from the last. Only Dot
        /// and Line pieces set a point, and other piece types leave it as it was. Returns false
        /// only when the explosion yields no pieces.
        /// </summary>
        private static bool GetExplodedShapeEndPoints(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            float num = 1.9f;
            ShapeExplodeResult shapeExplodeResult = XOE.A(shape, default(ExplodeOption), true, num);
            int num2 = WBF.A(WOE.A(shapeExplodeResult));
            if (num2 > 0)
            {
                IxtadorShapeType ixtadorShapeType;
                if (VBF.A(WOE.A(shapeExplodeResult), 0) != null)
                {
                    IxtadorShape shape2 = VBF.A(WOE.A(shapeExplodeResult), 0);
                    ixtadorShapeType = VAF.A(shape2);
                    if (ixtadorShapeType != IxtadorShapeType.Dot)
                    {
                        if (ixtadorShapeType == IxtadorShapeType.Line)
                        {
                            IxtadorLine ixtadorLine = shape2 as IxtadorLine;
                            YEH.A(startPoint, HDF.A(ixtadorLine));
                        }
                    }
                    else
                    {
                        IxtadorDot ixtadorDot = shape2 as IxtadorDot;
                        QQG.A(startPoint, JFF.A(ixtadorDot), HFF.A(ixtadorDot));
                    }
                }
                // With a single piece, num2 - 1 is 0, so both points come from that one piece.
                if (VBF.A(WOE.A(shapeExplodeResult), num2 - 1) != null)
                {
                    IxtadorShape shape3 = VBF.A(WOE.A(shapeExplodeResult), num2 - 1);
                    ixtadorShapeType = VAF.A(shape3);
                    if (ixtadorShapeType != IxtadorShapeType.Dot)
                    {
                        if (ixtadorShapeType == IxtadorShapeType.Line)
                        {
                            IxtadorLine ixtadorLine2 = shape3 as IxtadorLine;
                            YEH.A(endPoint, FDF.A(ixtadorLine2));
                        }
                    }
                    else
                    {
                        IxtadorDot ixtadorDot2 = shape3 as IxtadorDot;
                        QQG.A(endPoint, JFF.A(ixtadorDot2), HFF.A(ixtadorDot2));
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Must list the same seven types as the shape overload below, or exploding and direct
        /// handling would disagree about which shapes are reversible.
        /// </summary>
        private static bool CanReverseDrawDirection(IxtadorShapeType shapeType)
        {
            bool result = false;
            // The explode loop uses this overload.
            if (shapeType == IxtadorShapeType.Line || shapeType == IxtadorShapeType.Dot || shapeType == IxtadorShapeType.EllipticalArc || shapeType == IxtadorShapeType.Polyline || shapeType == IxtadorShapeType.BezierPath || shapeType == IxtadorShapeType.Path || shapeType == IxtadorShapeType.Spiral)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns false and adds nothing when the shape's own type is already reversible, since
        /// the loop body never runs. Otherwise the two result lists of each explosion are merged,
        /// first before second. Every reversible piece is appended to primaryShapeList, and every
        /// other piece is exploded again with the same deltaLength and layerIndex.
        /// </summary>
        private static bool ExplodeAndOptimizeComplexShape(IxtadorShape shape, List<IxtadorShape> primaryShapeList, int layerIndex, float deltaLength)
        {
            bool flag = false;
            float num = deltaLength;
            // Keeps exploding until some piece is reversible.
            while (!flag && !PathOptimizerHelper.CanReverseDrawDirection(VAF.A(shape)))
            {
                ShapeExplodeResult shapeExplodeResult = XOE.A(shape, default(ExplodeOption), true, num);
                // Pieces take on the original's laser parameters before any of them is kept or
                // exploded further, so pieces at every depth carry them.
                PathOptimizerHelper.FixLaserParameters(WOE.A(shapeExplodeResult), shape, layerIndex);
                PathOptimizerHelper.FixLaserParameters(UMH.A(shapeExplodeResult), shape, layerIndex);
                List<IxtadorShape> list = ONE.A();
                TOE.A(list, WOE.A(shapeExplodeResult));
                TOE.A(list, UMH.A(shapeExplodeResult));
                int i = 0;
                while (i < GGF.A(list))
                {
                    IxtadorShape ixtadorShape = QMH.A(list, i);
                    if (PathOptimizerHelper.CanReverseDrawDirection(VAF.A(ixtadorShape)))
                    {
                        UOE.A(primaryShapeList, ixtadorShape);
                        // The flag is overwritten by each piece, so after the inner loop it
                        // reflects only the last piece's outcome, and that outcome decides whether
                        // the outer loop explodes the shape again.
                        flag = true;
                    }
                    else
                    {
                        flag = PathOptimizerHelper.ExplodeAndOptimizeComplexShape(ixtadorShape, primaryShapeList, layerIndex, deltaLength);
                    }
                    i++;
                }
            }
            return flag;
        }

        /// <summary>
        /// Does nothing when the original shape has no laser parameters; otherwise the same
        /// parameters object is given to each shape in the list.
        /// </summary>
        private static void FixLaserParameters(IList<IxtadorShape> shapeList, IxtadorShape originalShape, int layerIndex)
        {
            LaserParameters laserParameters = IxtadorToScanConverter.GetLaserParameters(originalShape);
            IEnumerator<IxtadorShape> enumerator;
            if (laserParameters != null)
            {
                enumerator = LOE.A(shapeList);
                try
                {
                    while (QNE.A(enumerator))
                    {
                        IxtadorShape ixtadorShape = KOE.A(enumerator);
                        IxtadorToScanConverter.SetLaserParameters(ixtadorShape, laserParameters);
                        if (VAF.A(ixtadorShape) == IxtadorShapeType.Dot)
                        {
                            // Dots get the layer index only when the original has laser
                            // parameters.
                            IxtadorToScanConverter.SetExtenderValue(ixtadorShape, "laserMarkMode", layerIndex);
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        PNE.A(enumerator);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value stored under this key when it is present and non-zero. Otherwise it
        /// derives a value from a rectangle filled from the shape, or returns 0 when that rectangle
        /// cannot be obtained.
        /// </summary>
        private static float GetSmallLengthRestrictionFromShape(IxtadorShape shape)
        {
            float result = 0f;
            float num = 0f;
            object obj = IxtadorToScanConverter.GetExtenderValue(shape, "smallshapelengthrestriction");
            if (obj != null)
            {
                // Unboxing requires the stored object to be a float; any other boxed type throws
                // InvalidCastException here.
                num = (float)obj;
            }
            if (num == 0f)
            {
                IxtadorRectangle ixtadorRectangle = ZBF.A();
                if (IHF.A(shape, ixtadorRectangle))
                {
                    // Combines the squares of two rectangle values through a helper and takes 5
                    // percent of the result; a result of exactly 0 becomes 0.1.
                    result = (float)IQF.A(JQF.A(ixtadorRectangle) * JQF.A(ixtadorRectangle) + KQF.A(ixtadorRectangle) * KQF.A(ixtadorRectangle)) * 0.05f;
                    result = ((result == 0f) ? 0.1f : result);
                }
            }
            else
            {
                result = num;
            }
            return result;
        }

        /// <summary>
        /// Covers the same seven types as the enum overload; OptimizeShape uses this overload to
        /// set each entry's reverse flag.
        /// </summary>
        private static bool CanReverseDrawDirection(IxtadorShape shape)
        {
            IxtadorShapeType ixtadorShapeType = VAF.A(shape);
            switch (ixtadorShapeType)
            {
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Dot:
                case IxtadorShapeType.Polyline:
                case IxtadorShapeType.EllipticalArc:
                case IxtadorShapeType.Path:
                case IxtadorShapeType.BezierPath:
                case IxtadorShapeType.Spiral:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Works on a copy, which gets the first value plus the second as its new first value and
        /// the negated second as its new second, so 30 and 90 become 120 and -90.
        /// </summary>
        private static IxtadorShape ReverseEllipticalArc(IxtadorEllipticalArc ellipticalArc)
        {
            float fValue = GEF.A(ellipticalArc);
            float num = DEF.A(ellipticalArc);
            IxtadorEllipticalArc ixtadorEllipticalArc = (IxtadorEllipticalArc)WDH.A(ellipticalArc);
            HVF.A(ixtadorEllipticalArc, fValue + num);
            GVF.A(ixtadorEllipticalArc, -num);
            return ixtadorEllipticalArc;
        }

        /// <summary>
        /// Builds the copy's point list and connection-mode list from lists taken from the
        /// original, each passed through the same helper. The copy's lists are cleared and then
        /// refilled in the new order.
        /// </summary>
        private static IxtadorShape ReverseBezierPath(IxtadorBezierPath bezierPath)
        {
            IxtadorBezierPath ixtadorBezierPath = (IxtadorBezierPath)WDH.A(bezierPath);
            List<IxtadorPoint> list = EEH.A(LSE.A(bezierPath));
            GEH.A(list);
            TFH.A(LSE.A(ixtadorBezierPath));
            for (int i = 0; i < LBF.A(list); i++)
            {
                WGF.A(LSE.A(ixtadorBezierPath), HAF.A(list, i));
            }
            List<BezierConnectionMode> list2 = SFH.A(PFH.A(bezierPath));
            XMH.A(list2);
            RFH.A(PFH.A(ixtadorBezierPath));
            for (int j = 0; j < VMH.A(list2); j++)
            {
                NFH.A(PFH.A(ixtadorBezierPath), WMH.A(list2, j));
            }
            return ixtadorBezierPath;
        }

        /// <summary>
        /// The copy's first point receives the original's second and its second receives the
        /// original's first; reading from the original means neither value is overwritten before it
        /// is used.
        /// </summary>
        private static IxtadorShape ReverseLine(IxtadorLine line)
        {
            IxtadorLine ixtadorLine = (IxtadorLine)WDH.A(line);
            YEH.A(HDF.A(ixtadorLine), FDF.A(line));
            YEH.A(FDF.A(ixtadorLine), HDF.A(line));
            return ixtadorLine;
        }

        private static IxtadorShape ReversePolyline(IxtadorPolyline polyline)
        {
            IxtadorPolyline ixtadorPolyline = (IxtadorPolyline)WDH.A(polyline);
            GEH.A(IAF.A(ixtadorPolyline));
            return ixtadorPolyline;
        }

        /// <summary>
        /// Expects at least one subpath, because it reads the one at index count - 1 before the
        /// loop. Pieces are visited from last to first, for example 2, 1, 0 for three, and only
        /// Polyline, EllipticalArc and BezierPath pieces go into the new list.
        /// </summary>
        private static IxtadorShape ReversePath(IxtadorPath path)
        {
            IxtadorPath ixtadorPath = (IxtadorPath)WDH.A(path);
            int num = MEH.A(IEH.A(path)) - 1;
            IxtadorPoint ixtadorPoint = XGF.A(QEH.A(LEH.A(IEH.A(path), num)));
            List<Subpath> list = VEH.A();
            for (int i = 0; i <= num; i++)
            {
                // Pieces are fetched from the original path, not the copy, and the steps below act
                // on those fetched objects.
                IxtadorShape ixtadorShape = YMH.A(path, num - i);
                if (VAF.A(ixtadorShape) == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline ixtadorPolyline = ixtadorShape as IxtadorPolyline;
                    GEH.A(IAF.A(ixtadorPolyline));
                    TEH.A(list, FFH.A(ixtadorPolyline));
                }
                else if (VAF.A(ixtadorShape) == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc ixtadorEllipticalArc = ixtadorShape as IxtadorEllipticalArc;
                    // Same change as ReverseEllipticalArc, applied to the piece itself; the sum is
                    // set first because it reads the second value before that value is negated.
                    HVF.A(ixtadorEllipticalArc, GEF.A(ixtadorEllipticalArc) + DEF.A(ixtadorEllipticalArc));
                    GVF.A(ixtadorEllipticalArc, -DEF.A(ixtadorEllipticalArc));
                    TEH.A(list, UEH.A(ixtadorEllipticalArc));
                }
                else if (VAF.A(ixtadorShape) == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath ixtadorBezierPath = ixtadorShape as IxtadorBezierPath;
                    ReverseBezierPathInPlace(ixtadorBezierPath);
                    TEH.A(list, WFH.A(ixtadorBezierPath));
                }
            }
            // The copy's subpaths are cleared, its start is set from a copy of the old last
            // subpath's point saved before the loop, and then the new list is set.
            VFH.A(IEH.A(ixtadorPath));
            OEH.A(ixtadorPath, XGF.A(ixtadorPoint));
            SEH.A(ixtadorPath, list);
            return ixtadorPath;
        }

        private static IxtadorShape ReverseSpiral(IxtadorSpiral spiral)
        {
            IxtadorSpiral ixtadorSpiral = (IxtadorSpiral)WDH.A(spiral);
            // The copy receives the negation of the original's flag that GetSpiralEndPoints reads
            // to choose which stored point is the start.
            MIF.A(ixtadorSpiral, !DPE.A(spiral));
            return ixtadorSpiral;
        }

        /// <summary>
        /// Does the same steps as ReverseBezierPath but writes back into the given shape instead of
        /// a copy; ReversePath uses it for Bezier pieces.
        /// </summary>
        private static void ReverseBezierPathInPlace(IxtadorBezierPath originalBezierPath)
        {
            List<IxtadorPoint> list = UFH.A(LSE.A(originalBezierPath));
            GEH.A(list);
            TFH.A(LSE.A(originalBezierPath));
            List<IxtadorPoint>.Enumerator enumerator = ADF.A(list);
            try
            {
                while (XCF.A(ref enumerator))
                {
                    IxtadorPoint item = ZCF.A(ref enumerator);
                    WGF.A(LSE.A(originalBezierPath), item);
                }
            }
            finally
            {
                enumerator.Dispose();
            }
            List<BezierConnectionMode> list2 = SFH.A(PFH.A(originalBezierPath));
            XMH.A(list2);
            RFH.A(PFH.A(originalBezierPath));
            List<BezierConnectionMode>.Enumerator enumerator2 = BNH.A(list2);
            try
            {
                while (ZMH.A(ref enumerator2))
                {
                    BezierConnectionMode item2 = ANH.A(ref enumerator2);
                    NFH.A(PFH.A(originalBezierPath), item2);
                }
            }
            finally
            {
                enumerator2.Dispose();
            }
        }

        /// <summary>
        /// Dispatches on shape type; a type with no handler that is also not explodable returns
        /// false, which sends it to unoptimizeShapeList.
        /// </summary>
        public static bool GetShapeEndPoints(IxtadorShape shape, Unit shapeUnit, IxtadorPoint startPoint, IxtadorPoint endPoint)
        {
            bool result = false;
            IxtadorShapeType ixtadorShapeType = VAF.A(shape);
            switch (ixtadorShapeType)
            {
                case IxtadorShapeType.Line:
                    result = PathOptimizerHelper.GetLineEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = PathOptimizerHelper.GetEllipticalArcEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.Dot:
                    result = PathOptimizerHelper.GetDotEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.Polyline:
                    result = PathOptimizerHelper.GetPolylineEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.Spiral:
                    result = PathOptimizerHelper.GetSpiralEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = PathOptimizerHelper.GetBezierPathEndPoints(shape, startPoint, endPoint);
                    break;
                case IxtadorShapeType.Path:
                    result = PathOptimizerHelper.GetPathEndPoints(shape, startPoint, endPoint);
                    break;
                default:
                    if (PathOptimizerHelper.IsExplodableShapeType(ixtadorShapeType))
                    {
                        result = PathOptimizerHelper.GetExplodedShapeEndPoints(shape, startPoint, endPoint);
                    }
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns a changed copy for six types; Dot and every other unlisted type return null even
        /// though CanReverseDrawDirection counts Dot as reversible, so callers must handle null.
        /// </summary>
        public static IxtadorShape CreateReverseDrawDirectionShape(IxtadorShape shape)
        {
            IxtadorShape result = null;
            switch (VAF.A(shape))
            {
                case IxtadorShapeType.Polyline:
                    result = PathOptimizerHelper.ReversePolyline((IxtadorPolyline)shape);
                    break;
                case IxtadorShapeType.EllipticalArc:
                    result = PathOptimizerHelper.ReverseEllipticalArc((IxtadorEllipticalArc)shape);
                    break;
                case IxtadorShapeType.Line:
                    result = PathOptimizerHelper.ReverseLine((IxtadorLine)shape);
                    break;
                case IxtadorShapeType.Path:
                    result = PathOptimizerHelper.ReversePath((IxtadorPath)shape);
                    break;
                case IxtadorShapeType.BezierPath:
                    result = PathOptimizerHelper.ReverseBezierPath((IxtadorBezierPath)shape);
                    break;
                case IxtadorShapeType.Spiral:
                    result = PathOptimizerHelper.ReverseSpiral((IxtadorSpiral)shape);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Only appends to the caller's lists and never clears them, so entries add up across calls
        /// that pass the same lists; order follows the layers, then the shapes within each layer.
        /// </summary>
        public static void Execute(IList<IxtadorLayer> layerList, Unit shapeUnit, bool isExplodeShapeToSimplify, float deltaLength, IList<PathOptimizerShapeDetail> optimizeShapeList, IList<IxtadorShape> unoptimizeShapeList)
        {
            IEnumerator<IxtadorLayer> enumerator = UBF.A(layerList);
            try
            {
                while (QNE.A(enumerator))
                {
                    IEnumerator<IxtadorShape> enumerator2 = LOE.A(QOE.A(TBF.A(enumerator)));
                    try
                    {
                        while (QNE.A(enumerator2))
                        {
                            PathOptimizerHelper.OptimizeShape(KOE.A(enumerator2), shapeUnit, isExplodeShapeToSimplify, deltaLength, optimizeShapeList, unoptimizeShapeList);
                        }
                    }
                    finally
                    {
                        if (enumerator2 != null)
                        {
                            PNE.A(enumerator2);
                        }
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    PNE.A(enumerator);
                }
            }
        }
    }
}
