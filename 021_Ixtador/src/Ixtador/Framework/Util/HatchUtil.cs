/*
 * Bridges managed hatch patterns and boundary shapes to a native hatching engine, and
 * post-processes hatch output. Boundaries go to the engine through AddBoundaryShape, which turns
 * each shape into the NativeWrapper call for its type. AddHatchPattern packs a pattern into one of
 * the packed parameter structs at the end via CreateNativeHatchPattern. GetHatchedData takes a
 * managed route instead: it explodes the boundaries into lines, polylines and dots, lets each
 * pattern emit float blocks, and chains those blocks into one array. The remaining helpers clone,
 * compare and rescale patterns, and compute a centred BaseY for rectangular line patterns.
 */
namespace Ixtador.Framework.Util
{
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Hatch;
    using Ixtador.Framework.Shapes;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Only static helpers; the private constructor keeps it from being instantiated, and no state
    /// is kept between calls.
    /// </summary>
    public sealed class HatchUtil
    {
        private HatchUtil()
        {
        }

        /// <summary>
        /// Returns the smallest spacing-like value across all patterns, which GetPrimitiveShapeList
        /// uses to size exploded segments.
        /// </summary>
        private static float GetMinimumPatternSpacing(IEnumerable<HatchPattern> patternList)
        {
            // An empty list, or one holding only styles not handled below, returns this 1E+30
            // unchanged; GetPrimitiveShapeList then caps it at π/2.
            float minSpacing = 1E+30f;
            foreach (HatchPattern pattern in patternList)
            {
                switch (pattern.PatternStyle)
                {
                    case HatchingStyle.Line:
                    {
                        HatchPatternLine line = (HatchPatternLine) pattern;
                        if (line.PatternSpacing < minSpacing)
                        {
                            minSpacing = line.PatternSpacing;
                        }
                        break;
                    }
                    case HatchingStyle.Offset:
                    {
                        HatchPatternOffset offset = (HatchPatternOffset) pattern;
                        if (offset.PatternSpacing < minSpacing)
                        {
                            minSpacing = offset.PatternSpacing;
                        }
                        break;
                    }
                    // OffsetInOut counts both its overlap offset and its original offset, so the
                    // smaller of the two can become the minimum.
                    case HatchingStyle.OffsetInOut:
                    {
                        HatchPatternOffsetInOut inOut = (HatchPatternOffsetInOut) pattern;
                        if (inOut.LineOverlapOffset < minSpacing)
                        {
                            minSpacing = inOut.LineOverlapOffset;
                        }
                        if (inOut.OriginalOffset < minSpacing)
                        {
                            minSpacing = inOut.OriginalOffset;
                        }
                        break;
                    }
                    // Helix contributes only its overlap offset; RectLine and any other style
                    // match no case and leave the minimum untouched.
                    case HatchingStyle.Helix:
                    {
                        HatchPatternHelix helix = (HatchPatternHelix) pattern;
                        if (helix.LineOverlapOffset < minSpacing)
                        {
                            minSpacing = helix.LineOverlapOffset;
                        }
                        break;
                    }
                }
            }
            return minSpacing;
        }

        /// <summary>
        /// Sends one pattern to the native hatching object identified by hatchingHandle.
        /// </summary>
        public static void AddHatchPattern(IntPtr hatchingHandle, HatchPattern hatchPattern)
        {
            // A zero operation angle means a visible line pattern keeps its own Angle unchanged in
            // the native struct.
            float operationAngle = 0f;
            IntPtr ptr = CreateNativeHatchPattern(hatchPattern, operationAngle);
            // CreateNativeHatchPattern returns IntPtr.Zero for styles it does not handle, and such
            // patterns are skipped.
            if (ptr != IntPtr.Zero)
            {
                NativeWrapper.AddHatchPattern(hatchingHandle, ptr);
            }
        }

        /// <summary>
        /// Passes one boundary shape to the native hatching object; shape types other than
        /// polyline, line and elliptical arc are ignored without error.
        /// </summary>
        public static void AddBoundaryShape(IntPtr hatchingHandle, IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                {
                    IxtadorPolyline polyline = (IxtadorPolyline) shape;
                    // Vertices are flattened as X, Y, Z triples, so a 4-vertex polyline becomes 12
                    // floats.
                    float[] values = new float[polyline.Vertices.Count * 3];
                    List<IxtadorPoint> vertices = polyline.Vertices;
                    for (int i = 0; i < vertices.Count; i++)
                    {
                        values[i * 3] = vertices[i].X;
                        values[(i * 3) + 1] = vertices[i].Y;
                        values[(i * 3) + 2] = vertices[i].Z;
                    }
                    // Each vertex takes 12 bytes, three 4-byte floats, so 4 vertices need 48
                    // bytes; SetPolyline receives the float count (12), not the vertex count.
                    IntPtr destination = Marshal.AllocCoTaskMem(vertices.Count * 12);
                    Marshal.Copy(values, 0, destination, vertices.Count * 3);
                    HatchPolylineFlag flag = polyline.Closed ? HatchPolylineFlag.Closed : HatchPolylineFlag.NotClosed;
                    NativeWrapper.SetPolyline(hatchingHandle, flag, destination, vertices.Count * 3);
                    // The unmanaged buffer lives only for the SetPolyline call and is released as
                    // soon as it returns.
                    Marshal.FreeCoTaskMem(destination);
                    return;
                }
                case IxtadorShapeType.Line:
                {
                    IxtadorLine line = (IxtadorLine) shape;
                    NativeWrapper.SetLine(hatchingHandle, line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z, line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);
                    return;
                }
                case IxtadorShapeType.EllipticalArc:
                {
                    IxtadorEllipticalArc arc = (IxtadorEllipticalArc) shape;
                    // The major axis is passed as a vector: MajorLength 2 with AxisAngle 0 gives
                    // (2, 0), and with AxisAngle π/2 gives roughly (0, 2).
                    float inX = arc.MajorLength * ((float) Math.Cos(arc.AxisAngle));
                    float inY = arc.MajorLength * ((float) Math.Sin(arc.AxisAngle));
                    // The native call takes start and end angles, so the end is StartAngle plus
                    // SweepAngle; start 0.5 and sweep 1 give an end of 1.5.
                    NativeWrapper.SetArc(hatchingHandle, arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z, inX, inY, arc.RatioMinorMajor, arc.StartAngle, arc.StartAngle + arc.SweepAngle);
                    return;
                }
            }
        }

        /// <summary>
        /// Computes hatch output in managed code: boundaries are exploded once, every pattern
        /// hatches the same primitive list, and the blocks are chained by ConvertHatchedDataArray.
        /// </summary>
        public static float[] GetHatchedData(IEnumerable<IxtadorShape> boundaryShapes, IEnumerable<HatchPattern> patternList)
        {
            List<IxtadorShape> boundaryShapeList = GetPrimitiveShapeList(boundaryShapes, patternList);
            List<float[]> hatchedDataArray = new List<float[]>();
            foreach (HatchPattern pattern in patternList)
            {
                // Blocks keep the order of patternList, and within a pattern the order its
                // GetHatchedData returns.
                hatchedDataArray.AddRange(pattern.GetHatchedData(boundaryShapeList));
            }
            return ConvertHatchedDataArray(hatchedDataArray);
        }

        /// <summary>
        /// Joins blocks of four-float records (code, then X, Y and Z displacement) into one array.
        /// lastX, lastY and lastZ hold the running position as the sum of the displacements scanned
        /// so far. Before each block is appended, its start is shifted to account for where the
        /// previous block left off.
        /// </summary>
        private static float[] ConvertHatchedDataArray(List<float[]> hatchedDataArray)
        {
            List<float> resultList = new List<float>();
            float lastX = 0f;
            float lastY = 0f;
            float lastZ = 0f;
            // True when the last record scanned was a code 2 record; it blocks the merge path at
            // the next block boundary.
            bool flag = false;
            foreach (float[] lineData in hatchedDataArray)
            {
                // Empty blocks are skipped entirely and neither change the running position nor
                // trigger a shift.
                if (lineData.Length != 0)
                {
                    // Only X and Y are tested, so the first block, or any position at (0, 0, z),
                    // is appended without a shift.
                    if ((lastX != 0f) || (lastY != 0f))
                    {
                        // Merge path: taken when the last record was not code 2, the result holds
                        // at least five floats, and the float five from the end is 0. The three
                        // floats after it are treated as X, Y and Z.
                        if (!flag && (resultList.Count >= 5) && (resultList[resultList.Count - 5] == 0f))
                        {
                            if ((lineData.Length >= 4) && (lineData[0] == 0f))
                            {
                                // The result's trailing values, less the running position, are
                                // folded into the new block's first displacement, and the trailing
                                // slot is then set to 1.
                                lineData[1] += (resultList[resultList.Count - 4] - lastX);
                                lineData[2] += (resultList[resultList.Count - 3] - lastY);
                                lineData[3] += (resultList[resultList.Count - 2] - lastZ);
                                resultList[resultList.Count - 2] = 1f;
                            }
                            else
                            {
                                // When the new block does not start with a code 0 record, the
                                // result's trailing three values are shifted back by the running
                                // position instead.
                                resultList[resultList.Count - 4] -= lastX;
                                resultList[resultList.Count - 3] -= lastY;
                                resultList[resultList.Count - 2] -= lastZ;
                            }
                        }
                        else if ((lineData.Length >= 4) && (lineData[0] == 0f))
                        {
                            // Example: running position (3, 4, 0) and first record [0, 5, 1, 0]
                            // give [0, 2, -3, 0]. After the scan the position is (5, 1, 0), the
                            // block's own sum taken from the origin.
                            lineData[1] -= lastX;
                            lineData[2] -= lastY;
                            lineData[3] -= lastZ;
                        }
                        else
                        {
                            // Otherwise a separate record with code 0.5 moving by minus the
                            // running position is appended. It is not added to lastX, lastY and
                            // lastZ, because the scan below covers only lineData.
                            resultList.Add(0.5f);
                            resultList.Add(-lastX);
                            resultList.Add(-lastY);
                            resultList.Add(-lastZ);
                        }
                    }
                    int i = 0;
                    // The step of four matches the record width. Any shift applied above is
                    // already in lineData, so it is included in the running position.
                    for (; i < lineData.Length; i += 4)
                    {
                        // The cast truncates the code. Codes other than 0 to 3 change neither the
                        // position nor the flag.
                        switch (((int) lineData[i]))
                        {
                            case 0:
                            case 1:
                            case 3:
                                lastX += lineData[i + 1];
                                lastY += lineData[i + 2];
                                lastZ += lineData[i + 3];
                                flag = false;
                                break;

                            case 2:
                                lastX += lineData[i + 1];
                                lastY += lineData[i + 2];
                                lastZ += lineData[i + 3];
                                // A code 2 record is followed by four further floats that the
                                // extra step skips; they are copied out but not added to the
                                // position.
                                i += 4;
                                flag = true;
                                break;
                        }
                    }
                    // Every block holding at least one record is copied into the result, so the
                    // output matches the running position.
                    if (i >= 4)
                    {
                        float[] destinationArray = new float[i];
                        Array.Copy(lineData, 0, destinationArray, 0, i);
                        resultList.InsertRange(resultList.Count, destinationArray);
                    }
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Returns a new list with a Clone of each pattern; a null input gives an empty list rather
        /// than null.
        /// </summary>
        public static List<HatchPattern> CreateDeepClone(IEnumerable<HatchPattern> patternList)
        {
            List<HatchPattern> list = new List<HatchPattern>();
            if (patternList != null)
            {
                foreach (HatchPattern pattern in patternList)
                {
                    list.Add(pattern.Clone());
                }
            }
            return list;
        }

        /// <summary>
        /// Order-sensitive equality: same count, and each pattern equal to the one at the same
        /// index by IsPatternEqual.
        /// </summary>
        public static bool IsPatternListsEqual(List<HatchPattern> patternList1, List<HatchPattern> patternList2)
        {
            if (patternList1.Count != patternList2.Count)
            {
                return false;
            }
            for (int i = 0; i < patternList1.Count; i++)
            {
                if (!patternList1[i].IsPatternEqual(patternList2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the rectangle-based BaseY only when the hatch has exactly one boundary and it is a
        /// polyline; otherwise the pattern's own BaseY is returned.
        /// </summary>
        public static float CalculateBaseY(IxtadorHatch hatch, HatchPatternRectLine rectLineHatchPattern)
        {
            float baseY = rectLineHatchPattern.BaseY;
            if ((hatch.BoundaryShapeList.Count == 1) && IxtadorShapeType.Polyline == hatch.BoundaryShapeList[0].ShapeType)
            {
                // A clone is passed so the hatch's stored boundary is not rewritten by
                // ModifyBoundaryAndBaseYOfHatchPattern.
                baseY = ModifyBoundaryAndBaseYOfHatchPattern(hatch.BoundaryShapeList[0].Clone() as IxtadorPolyline, rectLineHatchPattern);
            }
            return baseY;
        }

        /// <summary>
        /// Unlike the overload above, this passes the caller's polyline itself, so its first four
        /// vertices come back rewritten as the extended bounding rectangle.
        /// </summary>
        public static float CalculateBaseY(IxtadorPolyline polyline, HatchPatternRectLine rectLineHatchPattern)
        {
            return ModifyBoundaryAndBaseYOfHatchPattern(polyline, rectLineHatchPattern);
        }

        /// <summary>
        /// Replaces the polyline's first four vertices with its bounding rectangle, extended by
        /// OffsetMin and OffsetMax, and may derive a centred BaseY from its height. The polyline
        /// needs at least four vertices, since indices 0 to 3 are read and written. The transform
        /// applied at the start is reversed at the end with the same value, about a saved copy of
        /// the first vertex.
        /// </summary>
        public static float ModifyBoundaryAndBaseYOfHatchPattern(IxtadorPolyline polyline, HatchPatternRectLine rectLineHatchPattern)
        {
            float baseY = rectLineHatchPattern.BaseY;
            float point = ShapeUtil.CalculatePolylinePlaneZ(polyline.Vertices[0], polyline.Vertices[1]);
            // Copy of the first vertex taken before any transform; it anchors both the reverse
            // transform and the centred BaseY.
            IxtadorPoint point4 = new IxtadorPoint(polyline.Vertices[0]);
            ShapeUtil.PolylineTrans(polyline, -1f * point, polyline.Vertices[0]);
            IxtadorPoint minValue = new IxtadorPoint();
            IxtadorPoint point6 = new IxtadorPoint();
            bool flag = ShapeUtil.GetPolylineMinVertex(polyline, minValue);
            bool flag2 = ShapeUtil.GetPolylineMaxVertex(polyline, point6);
            // The corners run min-min, max-min, max-max, min-max in X and Y, and each vertex keeps
            // its own Z.
            polyline.Vertices[0] = new IxtadorPoint(minValue.X, minValue.Y, polyline.Vertices[0].Z);
            polyline.Vertices[1] = new IxtadorPoint(point6.X, minValue.Y, polyline.Vertices[1].Z);
            polyline.Vertices[2] = new IxtadorPoint(point6.X, point6.Y, polyline.Vertices[2].Z);
            polyline.Vertices[3] = new IxtadorPoint(minValue.X, point6.Y, polyline.Vertices[3].Z);
            IxtadorPoint point2 = polyline.Vertices[2];
            // The top corners (2 and 3) are raised by OffsetMax and the bottom corners (0 and 1)
            // lowered by OffsetMin, through the point objects read from the list.
            point2.Y += rectLineHatchPattern.OffsetMax;
            IxtadorPoint point3 = polyline.Vertices[3];
            point3.Y += rectLineHatchPattern.OffsetMax;
            IxtadorPoint point5 = polyline.Vertices[0];
            point5.Y -= rectLineHatchPattern.OffsetMin;
            IxtadorPoint point7 = polyline.Vertices[1];
            point7.Y -= rectLineHatchPattern.OffsetMin;
            float maximumSubtractMinimumYCoordinate = 0f;
            bool pointYIsNotEqual = ShapeUtil.GetMaximumSubtractMinimumYCoordinate(polyline, ref maximumSubtractMinimumYCoordinate);
            // The height is reduced by 1E-09 times OffsetY before the division below.
            maximumSubtractMinimumYCoordinate -= 1E-09f * rectLineHatchPattern.OffsetY;
            // Example: height 10.5 and spacing 2 give a ratio of 5.25, which is at least 2. The
            // remainder is 0.5, so BaseY is the saved first-vertex Y plus 0.25. Below two
            // spacings, or with CenterOffsetEnable off, the pattern's BaseY is returned.
            if (rectLineHatchPattern.CenterOffsetEnable && ((maximumSubtractMinimumYCoordinate / rectLineHatchPattern.PatternSpacing) >= 2f))
            {
                float num4 = maximumSubtractMinimumYCoordinate % rectLineHatchPattern.PatternSpacing;
                baseY = point4.Y + (num4 / 2f);
            }
            ShapeUtil.PolylineTrans(polyline, point, point4);
            return baseY;
        }

        /// <summary>
        /// Explodes every boundary shape into hatch primitives and keeps only lines, polylines and
        /// dots.
        /// </summary>
        public static List<IxtadorShape> GetPrimitiveShapeList(IEnumerable<IxtadorShape> shapeList, IEnumerable<HatchPattern> patternList)
        {
            List<IxtadorShape> list = new List<IxtadorShape>();
            float num = GetMinimumPatternSpacing(patternList);
            float num2 = (float) (Math.PI / 2.0);
            // The factor is the smallest pattern spacing, capped at π/2; an empty pattern list
            // gives 1E+30, which the cap reduces to π/2.
            float f = (num < num2) ? num : num2;
            IxtadorRectangle outRectangle = new IxtadorRectangle();
            ShapeUtil.Boundary(shapeList, outRectangle);
            // Example: a 100 × 40 bounding box with minimum spacing 0.5 gives 50; with spacing 3
            // the cap gives about 157.08.
            float hatchBoundaryLength = Math.Max(outRectangle.Width, outRectangle.Height) * f;
            // A zero-sized box or a zero spacing would give 0, so 1 is used instead.
            hatchBoundaryLength = (hatchBoundaryLength == 0f) ? 1f : hatchBoundaryLength;
            foreach (IxtadorShape shape in shapeList)
            {
                ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape, ExplodeOption.SplitCircleAndArcByAngle, ExplodePurpose.Hatch, false, hatchBoundaryLength);
                for (int i = 0; i < result.ResultShapes.Count; i++)
                {
                    IxtadorShapeType shapeKind = result.ResultShapes[i].ShapeType;
                    // Any other exploded shape type is dropped from the list.
                    if (((shapeKind == IxtadorShapeType.Line) || (shapeKind == IxtadorShapeType.Polyline)) || (shapeKind == IxtadorShapeType.Dot))
                    {
                        list.Add(result.ResultShapes[i]);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Packs a pattern into the matching packed struct in a buffer from
        /// NativeWrapper.AllocHGlobal and returns it, or IntPtr.Zero for styles not listed.
        /// </summary>
        internal static IntPtr CreateNativeHatchPattern(HatchPattern hatchPattern, float operationAngle)
        {
            IntPtr destination = IntPtr.Zero;
            switch (hatchPattern.PatternStyle)
            {
                case HatchingStyle.Line:
                // RectLine patterns are read through HatchPatternLine, so only the fields of that
                // type reach the native struct.
                case HatchingStyle.RectLine:
                {
                    HatchPatternLine pattern = (HatchPatternLine) hatchPattern;
                    IntPtr lpBuffer;
                    if (pattern.Invisible)
                    {
                        // An invisible line pattern uses style code 9 and sends origin X/Y and the
                        // component count. It has no Angle field, so operationAngle does not
                        // apply.
                        InvisibleLineHatchParameter z = new InvisibleLineHatchParameter {
                            PatternStyle = 9,
                            OffsetX = pattern.OffsetX,
                            BaseY = pattern.BaseY,
                            OffsetY = pattern.OffsetY,
                            PatternLength = pattern.PatternLength,
                            Type = pattern.Type,
                            PatternSpacing = pattern.PatternSpacing
                        };
                        // Solid and Spray types replace HatchOriginZ with the fixed value 4 here,
                        // and with 1 in the visible branch.
                        if ((pattern.Type == HatchPatternType.Solid) || (pattern.Type == HatchPatternType.Spray))
                        {
                            z.HatchOriginZ = 4f;
                        }
                        else
                        {
                            z.HatchOriginZ = pattern.HatchOriginZ;
                        }
                        z.HatchOriginX = pattern.HatchOriginX;
                        z.HatchOriginY = pattern.HatchOriginY;
                        z.ComponentCount = pattern.ComponentCount;
                        z.LinetypeScale = pattern.LinetypeScale;
                        z.LineWidth = pattern.LineWidth;
                        lpBuffer = NativeWrapper.AllocHGlobal(Marshal.SizeOf<InvisibleLineHatchParameter>(z));
                        // fDeleteOld is false because the buffer is newly allocated and holds no
                        // earlier structure.
                        Marshal.StructureToPtr<InvisibleLineHatchParameter>(z, lpBuffer, false);
                        destination = lpBuffer;
                        break;
                    }
                    LineHatchParameter InBuffer = new LineHatchParameter {
                        PatternStyle = 5,
                        Angle = pattern.Angle - operationAngle,
                        OffsetX = pattern.OffsetX,
                        BaseY = pattern.BaseY,
                        OffsetY = pattern.OffsetY,
                        PatternLength = pattern.PatternLength,
                        LineWidth = pattern.LineWidth,
                        PatternType = pattern.Type,
                        PatternSpacing = pattern.PatternSpacing,
                        LinetypeScale = pattern.LinetypeScale
                    };
                    if ((pattern.Type == HatchPatternType.Solid) || (pattern.Type == HatchPatternType.Spray))
                    {
                        InBuffer.HatchOriginZ = 1f;
                    }
                    else
                    {
                        InBuffer.HatchOriginZ = pattern.HatchOriginZ;
                    }
                    lpBuffer = NativeWrapper.AllocHGlobal(Marshal.SizeOf<LineHatchParameter>(InBuffer));
                    Marshal.StructureToPtr<LineHatchParameter>(InBuffer, lpBuffer, false);
                    destination = lpBuffer;
                    break;
                }
                case HatchingStyle.Offset:
                {
                    HatchPatternOffset offset = (HatchPatternOffset) hatchPattern;
                    // Offset patterns use style code 2, OffsetInOut code 3 and Helix code 6.
                    OffsetHatchParameter w = new OffsetHatchParameter {
                        PatternStyle = 2,
                        HatchOriginX = offset.HatchOriginX,
                        PatternSpacing = offset.PatternSpacing,
                        HatchOriginY = offset.HatchOriginY,
                        HatchOriginZ = offset.HatchOriginZ,
                        Angle = offset.Angle
                    };
                    IntPtr structure = NativeWrapper.AllocHGlobal(Marshal.SizeOf<OffsetHatchParameter>(w));
                    Marshal.StructureToPtr<OffsetHatchParameter>(w, structure, false);
                    destination = structure;
                    break;
                }
                case HatchingStyle.OffsetInOut:
                {
                    HatchPatternOffsetInOut inOut = (HatchPatternOffsetInOut) hatchPattern;
                    OffsetInOutHatchParameter x = new OffsetInOutHatchParameter {
                        PatternStyle = 3,
                        Angle = inOut.Angle,
                        LineRetractOffset = inOut.LineRetractOffset,
                        LineOverlapOffset = inOut.LineOverlapOffset,
                        InnerAngle = inOut.InnerAngle,
                        OriginalOffset = inOut.OriginalOffset,
                        HatchOriginZ = inOut.HatchOriginZ
                    };
                    IntPtr ptr3 = NativeWrapper.AllocHGlobal(Marshal.SizeOf<OffsetInOutHatchParameter>(x));
                    Marshal.StructureToPtr<OffsetInOutHatchParameter>(x, ptr3, false);
                    destination = ptr3;
                    break;
                }
                case HatchingStyle.Helix:
                {
                    HatchPatternHelix helix = (HatchPatternHelix) hatchPattern;
                    HelixHatchParameter y = new HelixHatchParameter {
                        PatternStyle = 6,
                        Angle = helix.Angle,
                        LineOverlapOffset = helix.LineOverlapOffset,
                        SpaceInterval = helix.SpaceInterval,
                        HatchOriginZ = helix.HatchOriginZ,
                        fCounterClockWise = false
                    };
                    IntPtr ptr2 = NativeWrapper.AllocHGlobal(Marshal.SizeOf<HelixHatchParameter>(y));
                    Marshal.StructureToPtr<HelixHatchParameter>(y, ptr2, false);
                    destination = ptr2;
                    break;
                }
            }
            return destination;
        }

        /// <summary>
        /// Creates a default pattern for the style from the factory and rescales it between the two
        /// units; a null from the factory is returned as null.
        /// </summary>
        public static HatchPattern GetHatchPattern(HatchingStyle patternStyle, Unit sourceUnit, Unit destinationUnit)
        {
            HatchPattern pattern = HatchPatternFactory.Create(patternStyle);
            if (pattern != null)
            {
                ScaleHatchPattern(pattern, sourceUnit, destinationUnit);
            }
            return pattern;
        }

        /// <summary>
        /// Converts the length fields of a pattern in place from sourceUnit to destinationUnit;
        /// fields not listed for a style, such as angles, are left unchanged.
        /// </summary>
        public static void ScaleHatchPattern(HatchPattern pattern, Unit sourceUnit, Unit destinationUnit)
        {
            if (pattern == null)
            {
                return;
            }
            switch (pattern.PatternStyle)
            {
                case HatchingStyle.Line:
                {
                    HatchPatternLine line = pattern as HatchPatternLine;
                    line.OffsetX = Unit.ConvertToUnits(sourceUnit, destinationUnit, line.OffsetX);
                    line.OffsetY = Unit.ConvertToUnits(sourceUnit, destinationUnit, line.OffsetY);
                    line.PatternSpacing = Unit.ConvertToUnits(sourceUnit, destinationUnit, line.PatternSpacing);
                    line.BaseY = Unit.ConvertToUnits(sourceUnit, destinationUnit, line.BaseY);
                    // This assignment only rebinds the local parameter; the caller sees the change
                    // because the same object was modified.
                    pattern = line;
                    return;
                }
                case HatchingStyle.Offset:
                {
                    HatchPatternOffset offset = pattern as HatchPatternOffset;
                    offset.PatternSpacing = Unit.ConvertToUnits(sourceUnit, destinationUnit, offset.PatternSpacing);
                    pattern = offset;
                    return;
                }
                case HatchingStyle.OffsetInOut:
                {
                    HatchPatternOffsetInOut inOut = pattern as HatchPatternOffsetInOut;
                    inOut.LineOverlapOffset = Unit.ConvertToUnits(sourceUnit, destinationUnit, inOut.LineOverlapOffset);
                    inOut.OriginalOffset = Unit.ConvertToUnits(sourceUnit, destinationUnit, inOut.OriginalOffset);
                    pattern = inOut;
                    return;
                }
                case HatchingStyle.Helix:
                {
                    HatchPatternHelix helix = pattern as HatchPatternHelix;
                    helix.LineOverlapOffset = Unit.ConvertToUnits(sourceUnit, destinationUnit, helix.LineOverlapOffset);
                    pattern = helix;
                    return;
                }
                // RectLine converts the same fields as Line, plus OffsetMin, OffsetMax and
                // CenterOffset.
                case HatchingStyle.RectLine:
                {
                    HatchPatternRectLine line2 = pattern as HatchPatternRectLine;
                    line2.OffsetX = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.OffsetX);
                    line2.OffsetY = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.OffsetY);
                    line2.PatternSpacing = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.PatternSpacing);
                    line2.BaseY = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.BaseY);
                    line2.OffsetMin = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.OffsetMin);
                    line2.OffsetMax = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.OffsetMax);
                    line2.CenterOffset = Unit.ConvertToUnits(sourceUnit, destinationUnit, line2.CenterOffset);
                    pattern = line2;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The parameter structs are packed with Pack=1, so fields follow in declared order with no
    /// padding; that order defines the bytes the native side reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct LineHatchParameter
    {
        public uint PatternStyle;
        public HatchPatternType PatternType;
        public float BaseY;
        public float PatternSpacing;
        public float PatternLength;
        public float Angle;
        public float OffsetX;
        public float OffsetY;
        public float HatchOriginZ;
        public float LineWidth;
        public float LinetypeScale;
        /// <summary>
        /// Reserved is never assigned, so it is marshalled as zero.
        /// </summary>
        public uint Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct OffsetHatchParameter
    {
        public uint PatternStyle;
        public float HatchOriginX;
        public float HatchOriginY;
        public float HatchOriginZ;
        public float PatternSpacing;
        public float Angle;
    }

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct OffsetInOutHatchParameter
    {
        public uint PatternStyle;
        public float LineOverlapOffset;
        public float LineRetractOffset;
        public float Angle;
        public float OriginalOffset;
        public float InnerAngle;
        public float HatchOriginZ;
    }

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct HelixHatchParameter
    {
        public uint PatternStyle;
        public float LineOverlapOffset;
        public float Angle;
        public float SpaceInterval;
        public float HatchOriginZ;
        /// <summary>
        /// With default marshalling a bool field becomes a 4-byte Win32 BOOL in the unmanaged
        /// buffer.
        /// </summary>
        public bool fCounterClockWise;
    }

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct InvisibleLineHatchParameter
    {
        public uint PatternStyle;
        public HatchPatternType Type;
        public float PatternSpacing;
        public float BaseY;
        public float OffsetX;
        public float OffsetY;
        public float HatchOriginX;
        public float HatchOriginY;
        public float HatchOriginZ;
        public float PatternLength;
        public float LineWidth;
        public float LinetypeScale;
        /// <summary>
        /// The two 16-bit fields close the struct; Reserved is never set and stays zero.
        /// </summary>
        public ushort ComponentCount;
        public ushort Reserved;
    }
}
