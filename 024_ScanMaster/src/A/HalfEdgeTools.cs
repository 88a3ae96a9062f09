/*
 * Finds where polylines cross, computes centroids and bounding boxes of half-edge faces, and cuts
 * a face with polylines by adding vertices and half-edges to the structure. FindIntersections
 * tests every segment pair of two polylines, including closing segments when a polyline is closed,
 * and records crossing parameters along the first polyline through SnapParameter and AddParameter.
 * SplitFace builds a rectangle around one face and finds where each cutting polyline crosses it.
 * At each crossing it inserts a vertex with SplitEdgeAt, which locates the edge through
 * FindEdgeNear, chains new half-edges along the rest of the polyline, and calls Restructure. The
 * face helpers walk a face's Next ring from face.Edge until they reach that edge again. Every
 * method catches exceptions, passes its arguments and locals to a QPK method, and rethrows with
 * throw, so the original stack trace is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{
    internal static class HalfEdgeTools
    {
        /// <summary>
        /// Shared tolerance used by SnapParameter's closeness tests, FindEdgeNear's distance limit
        /// and SplitFace's projected-parameter window. FindIntersections uses its own local
        /// tolerance, read from a different ROK.esw value, for its range and angle checks.
        /// </summary>
        private static float Tolerance = ROK.esw(137806);
        /// <summary>
        /// Appends to parameters one PolylineParameter for each accepted crossing, measured along
        /// first only; second serves only as a filter. The work runs in four passes: ordinary
        /// segments of both polylines, first's closing segment against second's segments, second's
        /// closing segment against first's segments, and both closing segments together. The
        /// closing passes run only when the matching Closed flag is set. Set sameShape when both
        /// arguments describe the same polyline, so that segments are not reported crossing
        /// themselves or their neighbours at shared vertices.
        /// </summary>
        public static void FindIntersections(Ixtador.Framework.Shapes.IxtadorPolyline first, Ixtador.Framework.Shapes.IxtadorPolyline second, bool sameShape, System.Collections.Generic.IList<Ixtador.Framework.Util.PolylineParameter> parameters)
        {
            // Every local is declared before the try so the catch block can report its current
            // value, including values left over from the last pair tested.
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> firstVertices = default;
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> secondVertices = default;
            float firstAngle = default;
            float secondAngle = default;
            float tolerance = default;
            int secondIndex = default;
            int firstIndex = default;
            double firstT = default;
            double secondT = default;
            Ixtador.Framework.Shapes.IxtadorPoint crossing = default;
            double closingFirstT = default;
            double closingSecondT = default;
            int firstCount = default;
            Ixtador.Framework.Shapes.IxtadorPoint closingCrossing = default;
            int secondCount = default;
            int index = default;
            double wrapFirstT = default;
            double wrapSecondT = default;
            Ixtador.Framework.Shapes.IxtadorPoint wrapCrossing = default;
            double bothFirstT = default;
            double bothSecondT = default;
            int lastFirstCount = default;
            Ixtador.Framework.Shapes.IxtadorPoint bothCrossing = default;
            try
            {
                firstVertices = first.Vertices;
                secondVertices = second.Vertices;
                // Unlike the Tolerance field, this value widens the accepted parametric range on
                // both ends and is the angle tolerance given to AngleEq in the closing passes.
                tolerance = ROK.esw(136806);
                // Each loop's start index and step, and each guard on a vertex count, come from
                // ROK.A values, so too few vertices simply skip the pass without adding anything.
                if (secondVertices.Count > ROK.A(136810))
                {
                    // The outer loop walks second's segments. Each segment ends at secondIndex and
                    // starts at the vertex secondIndex minus an ROK.A offset.
                    for (secondIndex = ROK.A(136814); secondIndex < secondVertices.Count; secondIndex += ROK.A(137014))
                    {
                        if (firstVertices.Count > ROK.A(136818))
                        {
                            // The inner loop walks first's segments in the same way, so each
                            // iteration tests one segment of first against one segment of second.
                            for (firstIndex = ROK.A(136822); firstIndex < firstVertices.Count; firstIndex += ROK.A(136902))
                            {
                                // When sameShape is set, index pairs that lie within an ROK.A
                                // distance of each other are skipped. Without sameShape the
                                // condition is always true.
                                if (!sameShape || secondIndex < firstIndex - ROK.A(136826) || secondIndex > (firstIndex + ROK.A(136830)))
                                {
                                    // Because && binds tighter than ||, this reads as "not
                                    // sameShape, or (neither endpoint match holds)". It drops
                                    // pairs where the end of one segment sits at the start of the
                                    // other, which are touching neighbours rather than real
                                    // crossings.
                                    if (!sameShape || !firstVertices[firstIndex].EqualXY(secondVertices[secondIndex - ROK.A(136834)]) && !secondVertices[secondIndex].EqualXY(firstVertices[firstIndex - ROK.A(136838)]))
                                    {
                                        // Both parameters are reset from ROK.esx before each test,
                                        // so a rejected pair leaves no stale values from the
                                        // previous one.
                                        firstT = ROK.esx(136842);
                                        secondT = ROK.esx(136850);
                                        // Zero-length segments, where both endpoints are EqualXY,
                                        // are skipped for either polyline. Such a segment has no
                                        // direction, so no line can be built from it.
                                        if (!firstVertices[firstIndex].EqualXY(firstVertices[firstIndex - ROK.A(136858)]))
                                        {
                                            if (!secondVertices[secondIndex].EqualXY(secondVertices[secondIndex - ROK.A(136862)]))
                                            {
                                                // LineEquation.Intersection is given the two
                                                // segments as point pairs. A null result means no
                                                // single crossing point was found, and the pair is
                                                // dropped.
                                                crossing = Ixtador.Framework.DataStructures.LineEquation.Intersection(firstVertices[firstIndex - ROK.A(136866)], firstVertices[firstIndex], secondVertices[secondIndex - ROK.A(136870)], secondVertices[secondIndex]);
                                                if (!object.ReferenceEquals(crossing, null))
                                                {
                                                    // The crossing is turned into a parametric position
                                                    // on each segment. Both values are needed because
                                                    // the crossing must lie on both finite segments, not
                                                    // just on their infinite lines.
                                                    firstT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(crossing, firstVertices[firstIndex - ROK.A(136874)], firstVertices[firstIndex]);
                                                    secondT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(crossing, secondVertices[secondIndex - ROK.A(136878)], secondVertices[secondIndex]);
                                                    // The three nested checks accept each parameter only
                                                    // inside its ROK.esw bounds widened by tolerance on
                                                    // both sides. This lets a crossing that lands
                                                    // slightly past an endpoint through rounding still
                                                    // count.
                                                    if (firstT >= ROK.esw(136882) - tolerance)
                                                    {
                                                        if (firstT <= ROK.esw(136886) + tolerance)
                                                        {
                                                            if (secondT >= ROK.esw(136890) - tolerance && secondT <= ROK.esw(136894) + tolerance)
                                                            {
                                                                // Only firstT is snapped and stored. secondT is used
                                                                // only to confirm that the crossing lies on second's
                                                                // segment.
                                                                firstT = SnapParameter((float)firstT);
                                                                // The recorded segment index is firstIndex minus an
                                                                // ROK.A offset, which ties the parameter to the
                                                                // start vertex of the segment just tested.
                                                                AddParameter(parameters, (float)firstT, firstIndex - ROK.A(136898), firstVertices);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This sits inside the secondIndex loop, so first's closing segment,
                            // from its last vertex back to an ROK.A-indexed vertex, is tested once
                            // against each of second's segments.
                            if (first.Closed)
                            {
                                closingFirstT = ROK.esx(136906);
                                closingSecondT = ROK.esx(136914);
                                firstCount = firstVertices.Count;
                                // When sameShape is set, second segments at the two ROK.A-chosen
                                // indices next to the wrap are skipped, because they share
                                // vertices with first's closing segment.
                                if (!sameShape || secondIndex != ROK.A(136922) && secondIndex != (secondVertices.Count - ROK.A(136926)))
                                {
                                    // Same shared-endpoint test as the inner loop, but it uses the
                                    // closing segment's own endpoints: firstVertices at an ROK.A
                                    // index and firstVertices at firstCount minus an offset.
                                    if (!sameShape || !firstVertices[ROK.A(136930)].EqualXY(secondVertices[secondIndex - ROK.A(136934)]) && !secondVertices[secondIndex].EqualXY(firstVertices[firstCount - ROK.A(136938)]))
                                    {
                                        if (!firstVertices[ROK.A(136942)].EqualXY(firstVertices[firstCount - ROK.A(136946)]))
                                        {
                                            if (!secondVertices[secondIndex].EqualXY(secondVertices[secondIndex - ROK.A(136950)]))
                                            {
                                                // Unlike the ordinary pass, the closing pass
                                                // compares segment directions before intersecting.
                                                // DirectionAngleTo gives each segment's direction
                                                // from its start point to its end point.
                                                firstAngle = firstVertices[firstCount - ROK.A(136954)].DirectionAngleTo(firstVertices[ROK.A(136958)]);
                                                secondAngle = secondVertices[secondIndex - ROK.A(136962)].DirectionAngleTo(secondVertices[secondIndex]);
                                                // Pairs whose angles match within tolerance are
                                                // skipped. So are pairs whose angles match after
                                                // firstAngle is shifted by an ROK.esw amount. Only
                                                // pairs that fail both AngleEq tests reach
                                                // Intersection.
                                                if (!Ixtador.Framework.Util.MathUtil.AngleEq(firstAngle, secondAngle, tolerance))
                                                {
                                                    if (!Ixtador.Framework.Util.MathUtil.AngleEq(firstAngle + ROK.esw(136966), secondAngle, tolerance))
                                                    {
                                                        closingCrossing = Ixtador.Framework.DataStructures.LineEquation.Intersection(firstVertices[firstCount - ROK.A(136970)], firstVertices[ROK.A(136974)], secondVertices[secondIndex - ROK.A(136978)], secondVertices[secondIndex]);
                                                        if (!object.ReferenceEquals(closingCrossing, null))
                                                        {
                                                            closingFirstT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(closingCrossing, firstVertices[firstCount - ROK.A(136982)], firstVertices[ROK.A(136986)]);
                                                            closingSecondT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(closingCrossing, secondVertices[secondIndex - ROK.A(136990)], secondVertices[secondIndex]);
                                                            // The same four range checks as the ordinary pass,
                                                            // written as separate nested ifs. All four must pass
                                                            // before anything is recorded.
                                                            if (closingFirstT >= ROK.esw(136994) - tolerance)
                                                            {
                                                                if (closingFirstT <= ROK.esw(136998) + tolerance)
                                                                {
                                                                    if (closingSecondT >= ROK.esw(137002) - tolerance)
                                                                    {
                                                                        if (closingSecondT <= ROK.esw(137006) + tolerance)
                                                                        {
                                                                            closingFirstT = SnapParameter((float)closingFirstT);
                                                                            // The segment index recorded for first's closing
                                                                            // segment is firstCount minus an ROK.A offset,
                                                                            // counted from the end of the vertex list.
                                                                            AddParameter(parameters, (float)closingFirstT, firstCount - ROK.A(137010), firstVertices);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This pass runs once per call, not per segment, because second's closing
                    // segment is fixed. It is nested under the guard on second's vertex count.
                    if (second.Closed)
                    {
                        secondCount = secondVertices.Count;
                        if (firstVertices.Count > ROK.A(137018))
                        {
                            for (index = ROK.A(137022); index < firstVertices.Count; index += ROK.A(137118))
                            {
                                // With sameShape set, first segments at the two ROK.A-chosen
                                // indices next to the wrap are skipped, because they touch
                                // second's closing segment.
                                if (!sameShape || index != ROK.A(137026) && index != (firstVertices.Count - ROK.A(137030)))
                                {
                                    if (!sameShape || !firstVertices[index].EqualXY(secondVertices[secondCount - ROK.A(137034)]) && !secondVertices[ROK.A(137038)].EqualXY(firstVertices[index - ROK.A(137042)]))
                                    {
                                        if (!firstVertices[index].EqualXY(firstVertices[index - ROK.A(137046)]))
                                        {
                                            if (!secondVertices[ROK.A(137050)].EqualXY(secondVertices[secondCount - ROK.A(137054)]))
                                            {
                                                wrapFirstT = ROK.esx(137058);
                                                wrapSecondT = ROK.esx(137066);
                                                // The second segment here is second's closing
                                                // segment, from the vertex at secondCount minus an
                                                // offset to the vertex at an ROK.A index. First's
                                                // segment ends at index, as in the ordinary pass.
                                                wrapCrossing = Ixtador.Framework.DataStructures.LineEquation.Intersection(firstVertices[index - ROK.A(137074)], firstVertices[index], secondVertices[secondCount - ROK.A(137078)], secondVertices[ROK.A(137082)]);
                                                if (!object.ReferenceEquals(wrapCrossing, null))
                                                {
                                                    wrapFirstT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(wrapCrossing, firstVertices[index - ROK.A(137086)], firstVertices[index]);
                                                    wrapSecondT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(wrapCrossing, secondVertices[secondCount - ROK.A(137090)], secondVertices[ROK.A(137094)]);
                                                    // The range tests match the ordinary pass. The
                                                    // recorded parameter again belongs to first's
                                                    // segment, so parameters only ever describe
                                                    // positions on first.
                                                    if (wrapFirstT >= ROK.esw(137098) - tolerance && wrapFirstT <= ROK.esw(137102) + tolerance)
                                                    {
                                                        if (wrapSecondT >= ROK.esw(137106) - tolerance)
                                                        {
                                                            if (wrapSecondT <= ROK.esw(137110) + tolerance)
                                                            {
                                                                wrapFirstT = SnapParameter((float)wrapFirstT);
                                                                AddParameter(parameters, (float)wrapFirstT, index - ROK.A(137114), firstVertices);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The last case pairs the two closing segments. It can arise only when
                            // both polylines are closed.
                            if (first.Closed)
                            {
                                bothFirstT = ROK.esx(137122);
                                bothSecondT = ROK.esx(137130);
                                lastFirstCount = firstVertices.Count;
                                // When sameShape is set, the counts of the same vertex list are
                                // equal, so this check stops a closing segment from being tested
                                // against itself. Lists of different lengths still pass.
                                if (!sameShape || secondCount != lastFirstCount)
                                {
                                    if (!sameShape || !firstVertices[ROK.A(137138)].EqualXY(secondVertices[secondCount - ROK.A(137142)]) && !secondVertices[ROK.A(137146)].EqualXY(firstVertices[lastFirstCount - ROK.A(137150)]))
                                    {
                                        if (!firstVertices[ROK.A(137154)].EqualXY(firstVertices[lastFirstCount - ROK.A(137158)]))
                                        {
                                            if (!secondVertices[ROK.A(137162)].EqualXY(secondVertices[secondCount - ROK.A(137166)]))
                                            {
                                                // firstAngle and secondAngle are reused from the
                                                // earlier closing pass and overwritten here with the
                                                // directions of the two closing segments.
                                                firstAngle = firstVertices[lastFirstCount - ROK.A(137170)].DirectionAngleTo(firstVertices[ROK.A(137174)]);
                                                secondAngle = secondVertices[secondCount - ROK.A(137178)].DirectionAngleTo(secondVertices[ROK.A(137182)]);
                                                if (!Ixtador.Framework.Util.MathUtil.AngleEq(firstAngle, secondAngle, tolerance))
                                                {
                                                    if (!Ixtador.Framework.Util.MathUtil.AngleEq(firstAngle + ROK.esw(137186), secondAngle, tolerance))
                                                    {
                                                        bothCrossing = Ixtador.Framework.DataStructures.LineEquation.Intersection(firstVertices[lastFirstCount - ROK.A(137190)], firstVertices[ROK.A(137194)], secondVertices[secondCount - ROK.A(137198)], secondVertices[ROK.A(137202)]);
                                                        if (!object.ReferenceEquals(bothCrossing, null))
                                                        {
                                                            bothFirstT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(bothCrossing, firstVertices[lastFirstCount - ROK.A(137206)], firstVertices[ROK.A(137210)]);
                                                            bothSecondT = Ixtador.Framework.Util.PointUtil.FindParametricTOfAPointOnLine(bothCrossing, secondVertices[secondCount - ROK.A(137214)], secondVertices[ROK.A(137218)]);
                                                            if (bothFirstT >= ROK.esw(137222) - tolerance)
                                                            {
                                                                if (bothFirstT <= ROK.esw(137226) + tolerance)
                                                                {
                                                                    if (bothSecondT >= ROK.esw(137230) - tolerance)
                                                                    {
                                                                        if (bothSecondT <= ROK.esw(137234) + tolerance)
                                                                        {
                                                                            bothFirstT = SnapParameter((float)bothFirstT);
                                                                            // The recorded segment is lastFirstCount minus an
                                                                            // ROK.A offset, which is the same kind of index the
                                                                            // first closing pass uses.
                                                                            AddParameter(parameters, (float)bothFirstT, lastFirstCount - ROK.A(137238), firstVertices);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex) {
                // The array holds the arguments followed by every local in declaration order. It
                // is passed to QPK.A before the exception is rethrown.
                object[] values = new object[ROK.A(137242)]; values[ROK.A(137246)] = first; values[ROK.A(137250)] = second; values[ROK.A(137254)] = (object)sameShape; values[ROK.A(137258)] = parameters; values[ROK.A(137262)] = firstVertices; values[ROK.A(137266)] = secondVertices; values[ROK.A(137270)] = (object)firstAngle; values[ROK.A(137274)] = (object)secondAngle; values[ROK.A(137278)] = (object)tolerance; values[ROK.A(137282)] = (object)secondIndex; values[ROK.A(137286)] = (object)firstIndex; values[ROK.A(137290)] = (object)firstT; values[ROK.A(137294)] = (object)secondT; values[ROK.A(137298)] = crossing; values[ROK.A(137302)] = (object)closingFirstT; values[ROK.A(137306)] = (object)closingSecondT; values[ROK.A(137310)] = (object)firstCount; values[ROK.A(137314)] = closingCrossing; values[ROK.A(137318)] = (object)secondCount; values[ROK.A(137322)] = (object)index; values[ROK.A(137326)] = (object)wrapFirstT; values[ROK.A(137330)] = (object)wrapSecondT; values[ROK.A(137334)] = wrapCrossing; values[ROK.A(137338)] = (object)bothFirstT; values[ROK.A(137342)] = (object)bothSecondT; values[ROK.A(137346)] = (object)lastFirstCount; values[ROK.A(137350)] = bothCrossing; QPK.A(ex, values);
                throw;
            }
        }
        /// <summary>
        /// Returns t unchanged unless it lies within the Tolerance field of one of two ROK.esw
        /// reference values. In that case it returns the fixed ROK.esw value paired with that
        /// reference.
        /// </summary>
        private static float SnapParameter(float t)
        {
            try {
                // The first reference is checked first. If t is within Tolerance of both
                // references, the first replacement wins and the else branch is never reached.
                if (Ixtador.Framework.Util.MathUtil.FloatEq(t, ROK.esw(137354), Tolerance))
                {
                    t = ROK.esw(137358);
                }
                else
                {
                    if (Ixtador.Framework.Util.MathUtil.FloatEq(t, ROK.esw(137362), Tolerance))
                    {
                        t = ROK.esw(137366);
                    }
                }

                return t;
            }
            catch (System.Exception ex) {
                QPK.A(ex, (object)t);
                throw;
            }
        }
        /// <summary>
        /// Adds t on the given segment of vertices to parameters, unless a parameter already
        /// recorded at one of two exact T values on the same segment blocks it. Values strictly
        /// between two bounds are always added, and anything else is dropped silently. The list is
        /// appended to and never reordered or deduplicated here.
        /// </summary>
        private static void AddParameter(System.Collections.Generic.IList<Ixtador.Framework.Util.PolylineParameter> parameters, float t, int segment, System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> vertices)
        {
            bool addAtStart = default;
            bool addAtEnd = default;
            int endCount = default;
            int startCount = default;
            Ixtador.Framework.Util.PolylineParameter parameter = default;
            int i = default;
            Ixtador.Framework.Util.PolylineParameter existing = default;
            try {
                // Both flags and both counters start from ROK.A values. The flags are stored as
                // bools by comparing those values with zero.
                addAtStart = ROK.A(137370) != 0;
                addAtEnd = ROK.A(137374) != 0;
                endCount = ROK.A(137378);
                startCount = ROK.A(137382);
                parameter = default(Ixtador.Framework.Util.PolylineParameter);
                // Counts existing entries on the same segment whose T equals each of two ROK.esx
                // values exactly. T is a double, so a stored value matches only if it came from
                // the same float constant cast the same way.
                for (i = ROK.A(137386); i < parameters.Count; i += ROK.A(137414))
                {
                    // existing is assigned inside the condition so the catch can report the entry
                    // that was being read when a failure occurred.
                    if (segment == (existing = parameters[i]).Segment)
                    {
                        if ((existing = parameters[i]).T == ROK.esx(137390))
                        {
                            startCount += ROK.A(137398);
                        }

                        if ((existing = parameters[i]).T == ROK.esx(137402))
                        {
                            endCount += ROK.A(137410);
                        }
                    }
                }

                // Segment 0 gets its own threshold test and flag value. Every other segment is
                // decided by the else branch, using a second ROK.A threshold and flag value.
                if (startCount < ROK.A(137418) && segment == 0)
                {
                    addAtStart = ROK.A(137422) != 0;
                }
                else
                {
                    if (startCount < ROK.A(137426))
                    {
                        addAtStart = ROK.A(137430) != 0;
                    }
                }

                // The last segment, at vertices.Count minus an ROK.A offset, likewise has its own
                // threshold and flag value. Other segments use the else-if pair.
                if (endCount < ROK.A(137434) && segment == (vertices.Count - ROK.A(137438)))
                {
                    addAtEnd = ROK.A(137442) != 0;
                }
                else if (endCount < ROK.A(137446))
                {
                    addAtEnd = ROK.A(137450) != 0;
                }

                // t is compared with == against ROK.esw values. Only values that SnapParameter
                // moved onto those exact constants, or that were exactly equal already, take this
                // branch or the next.
                if (t == ROK.esw(137454))
                {
                    if (addAtStart)
                    {
                        // The parameter is widened from float to double when stored, and the
                        // method returns straight away because a value at this exact T cannot also
                        // be in the open range below.
                        parameter.T = (double)t;
                        parameter.Segment = segment;
                        parameters.Add(parameter);
                        return;
                    }
                }
                else
                {
                    if (t == ROK.esw(137458))
                    {
                        if (addAtEnd)
                        {
                            parameter.T = (double)t;
                            parameter.Segment = segment;
                            parameters.Add(parameter);
                            return;
                        }
                    }
                    else
                    {
                        // The interval is open on both ends, so a t equal to either bound that
                        // reached this branch is dropped without any error.
                        if (t > ROK.esw(137462) && t < ROK.esw(137466))
                        {
                            parameter.T = (double)t;
                            parameter.Segment = segment;
                            parameters.Add(parameter);
                        }
                    }
                }
            }
            catch (System.Exception ex) {
                object[] values = new object[ROK.A(137470)]; values[ROK.A(137474)] = parameters; values[ROK.A(137478)] = (object)t; values[ROK.A(137482)] = (object)segment; values[ROK.A(137486)] = vertices; values[ROK.A(137490)] = (object)addAtStart; values[ROK.A(137494)] = (object)addAtEnd; values[ROK.A(137498)] = (object)endCount; values[ROK.A(137502)] = (object)startCount; values[ROK.A(137506)] = (object)parameter; values[ROK.A(137510)] = (object)i; values[ROK.A(137514)] = (object)existing; QPK.A(ex, values);
                throw;
            }
        }
        /// <summary>
        /// Returns the X coordinates of face centroids in FaceList order. It works the same way as
        /// GetFaceCentroidsY, so the two lists can be read side by side by position.
        /// </summary>
        public static System.Collections.Generic.List<float> GetFaceCentroidsX(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure)
        {
            System.Collections.Generic.List<float> result = default;
            int i = default;
            Ixtador.Framework.Shapes.IxtadorPoint centroid = default;
            try {
                result = new System.Collections.Generic.List<float>();
                // The loop start, the upper bound trimmed by an ROK.A amount, and the index offset
                // in the read together decide which faces are included. A FaceList shorter than
                // the trim produces an empty list.
                for (i = ROK.A(137518); i < (structure.FaceList.Count - ROK.A(137530)); i += ROK.A(137526))
                {
                    // Each face gets a full GetCentroid ring walk. Only X is kept, so calling both
                    // the X and Y versions walks every included face twice.
                    centroid = GetCentroid(structure.FaceList[i + ROK.A(137522)]);
                    result.Add(centroid.X);
                }

                return result;
            }
            catch (System.Exception ex) {
                QPK.E(ex, (object)structure, (object)result, (object)i, (object)centroid);
                throw;
            }
        }
        /// <summary>
        /// Mirror of GetFaceCentroidsX that keeps the Y coordinate. It uses its own ROK.A values
        /// for the loop bounds and index offset.
        /// </summary>
        public static System.Collections.Generic.List<float> GetFaceCentroidsY(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure)
        {
            System.Collections.Generic.List<float> result = default;
            int i = default;
            Ixtador.Framework.Shapes.IxtadorPoint centroid = default;
            try {
                result = new System.Collections.Generic.List<float>();
                for (i = ROK.A(137534); i < (structure.FaceList.Count - ROK.A(137546)); i += ROK.A(137542))
                {
                    centroid = GetCentroid(structure.FaceList[i + ROK.A(137538)]);
                    result.Add(centroid.Y);
                }

                return result;
            }
            catch (System.Exception ex) {
                QPK.E(ex, (object)structure, (object)result, (object)i, (object)centroid);
                throw;
            }
        }
        /// <summary>
        /// Computes the polygon centroid of a face with the shoelace formula, walking face.Edge
        /// through Next links back to the start. The ring must close on face.Edge, or the loop
        /// never ends.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorPoint GetCentroid(this Ixtador.Framework.DataStructures.HEFace face)
        {
            Ixtador.Framework.DataStructures.HalfEdge edge = default;
            Ixtador.Framework.DataStructures.HalfEdge next = default;
            Ixtador.Framework.Shapes.IxtadorPoint centroid = default;
            double area = default;
            double cross = default;
            double sumX = default;
            double sumY = default;
            try {
                edge = face.Edge;
                centroid = new Ixtador.Framework.Shapes.IxtadorPoint();
                // area collects the summed cross products, which is twice the signed area. sumX
                // and sumY weight each edge's vertex sum by its cross product.
                area = ROK.esx(137550);
                sumX = ROK.esx(137558);
                sumY = ROK.esx(137566);
                do
                {
                    next = edge.Next;
                    // Example: the unit square (0,0),(1,0),(1,1),(0,1), walked in that order,
                    // gives cross products 0, 1, 1 and 0, so area ends at 2 and sumX and sumY both
                    // end at 3.
                    cross = edge.Vertex.X * next.Vertex.Y - next.Vertex.X * edge.Vertex.Y;
                    area += cross;
                    sumX += (edge.Vertex.X + next.Vertex.X) * cross;
                    sumY += (edge.Vertex.Y + next.Vertex.Y) * cross;
                    edge = edge.Next;
                }
                while (!object.ReferenceEquals(edge, face.Edge));

                // The ROK.esx divisor completes the formula. A face with zero total cross product
                // divides by zero in double, which gives infinity or NaN instead of throwing.
                centroid.X = (float)(sumX / area / ROK.esx(137574));
                centroid.Y = (float)(sumY / area / ROK.esx(137582));
                return centroid;
            }
            catch (System.Exception ex) {
                QPK.G(ex, (object)face, (object)edge, (object)next, (object)centroid, (object)area, (object)cross, (object)sumX, (object)sumY);
                throw;
            }
        }
        /// <summary>
        /// Converts the face to a closed polyline with ToPolyline and lets RectangleUtil.GetBounds
        /// measure it, so the box covers exactly the face's ring vertices.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorRectangle GetBoundingRectangle(this Ixtador.Framework.DataStructures.HEFace face)
        {
            try {
                return ScanMaster.Geom.RectangleUtil.GetBounds(ToPolyline(face));
            }
            catch (System.Exception ex) {
                QPK.A(ex, (object)face);
                throw;
            }
        }
        /// <summary>
        /// The box around all the structure's vertices (the outer boundary of its cells).
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorRectangle GetBoundingRectangle(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure)
        {
            // The seeds are the extreme float values, so the first vertex sets all four sides. An
            // empty VertexList returns a rectangle with left = MaxValue and right = MinValue.
            float left = float.MaxValue, right = float.MinValue, bottom = float.MaxValue, top = float.MinValue;
            try {
                // Every vertex in the structure counts, not just those on one face, so the box
                // covers all faces together.
                foreach (Ixtador.Framework.DataStructures.HEVertex vertex in structure.VertexList)
                {
                    left = System.Math.Min(left, vertex.X);
                    right = System.Math.Max(right, vertex.X);
                    bottom = System.Math.Min(bottom, vertex.Y);
                    top = System.Math.Max(top, vertex.Y);
                }
                // The constructor is given left, right, bottom and top, in that order.
                return new Ixtador.Framework.Shapes.IxtadorRectangle(left, right, bottom, top);
            }
            catch (System.Exception ex) {
                QPK.E(ex, (object)structure, (object)left, (object)right, (object)bottom, (object)top);
                throw;
            }
        }
        /// <summary>
        /// Copies a face's ring into a new polyline, starting at face.Edge and following Next
        /// links. Each vertex becomes a new IxtadorPoint, so edits to the polyline do not move the
        /// structure's vertices.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorPolyline ToPolyline(this Ixtador.Framework.DataStructures.HEFace face)
        {
            Ixtador.Framework.DataStructures.HalfEdge edge = default;
            Ixtador.Framework.Shapes.IxtadorPolyline polyline = default;
            try {
                edge = face.Edge;
                // The shape type comes from an ROK.A value and the result is cast to
                // IxtadorPolyline. The cast throws if the factory returns another shape type.
                polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)Ixtador.Framework.Factory.ShapeFactory.CreateShape((Ixtador.Framework.Shapes.IxtadorShapeType)ROK.A(137590));
                do
                {
                    polyline.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(edge.Vertex.X, edge.Vertex.Y));
                    edge = edge.Next;
                }
                while (!object.ReferenceEquals(edge, face.Edge));

                // Closed is set after all vertices are added. Its value comes from comparing an
                // ROK.A value with zero.
                polyline.Closed = ROK.A(137594) != 0;
                return polyline;
            }
            catch (System.Exception ex) {
                QPK.B(ex, (object)face, (object)edge, (object)polyline);
                throw;
            }
        }
        /// <summary>
        /// Reads the face at an ROK.A index in FaceList and returns the lower-left corner of that
        /// face's bounding rectangle. It throws if the list is too short for that index.
        /// </summary>
        public static Ixtador.Framework.Shapes.IxtadorPoint GetLowerLeftPoint(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure)
        {
            try {
                return GetBoundingRectangle(structure.FaceList[ROK.A(137598)]).LowerLeftPoint;
            }
            catch (System.Exception ex) {
                QPK.A(ex, (object)structure);
                throw;
            }
        }
        /// <summary>
        /// Returns one bounding rectangle per face, in FaceList order, so rectangle i belongs to
        /// face i.
        /// </summary>
        public static System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorRectangle> GetBoundingRectangles(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure)
        {
            System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorRectangle> rectangles = default;
            int i = default;
            Ixtador.Framework.Shapes.IxtadorRectangle rectangle = default;
            try {
                rectangles = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorRectangle>();
                for (i = ROK.A(137602); i < structure.FaceList.Count; i += ROK.A(137606))
                {
                    rectangle = GetBoundingRectangle(structure.FaceList[i]);
                    rectangles.Add(rectangle);
                }

                return rectangles;
            }
            catch (System.Exception ex) {
                QPK.E(ex, (object)structure, (object)rectangles, (object)i, (object)rectangle);
                throw;
            }
        }
        /// <summary>
        /// Cuts face faceIndex with the polylines in cuttingShapes. For each crossing with the
        /// face's bounding rectangle, it splits an existing half-edge at the crossing and links a
        /// chain of new vertices and half-edges along the rest of the polyline. Each crossing ends
        /// with structure.Restructure, so the structure is rebuilt once per accepted crossing.
        /// </summary>
        public static void SplitFace(this Ixtador.Framework.DataStructures.HalfEdgeStructure structure, int faceIndex, System.Collections.Generic.IList<Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            Ixtador.Framework.Shapes.IxtadorPolyline frame = default;
            Ixtador.Framework.Shapes.IxtadorRectangle bounds = default;
            Ixtador.Framework.Shapes.IxtadorPolyline boundary = default;
            System.Collections.Generic.IEnumerator<Ixtador.Framework.Shapes.IxtadorShape> shapeEnumerator = default;
            Ixtador.Framework.Shapes.IxtadorShape shape = default;
            Ixtador.Framework.Shapes.IxtadorPolyline polyline = default;
            System.Collections.Generic.List<Ixtador.Framework.Util.PolylineParameter> parameters = default;
            System.Collections.Generic.List<Ixtador.Framework.Util.PolylineParameter>.Enumerator parameterEnumerator = default;
            Ixtador.Framework.Util.PolylineParameter parameter = default;
            Ixtador.Framework.Shapes.IxtadorPoint point = default;
            Ixtador.Framework.Util.PolylineParameter projected = default;
            Ixtador.Framework.DataStructures.HalfEdge splitEdge = default;
            int vertexIndex = default;
            Ixtador.Framework.DataStructures.HEVertex startVertex = default;
            Ixtador.Framework.DataStructures.HalfEdge startEdge = default;
            Ixtador.Framework.DataStructures.HEVertex splitVertex = default;
            Ixtador.Framework.DataStructures.HalfEdge splitVertexEdge = default;
            Ixtador.Framework.DataStructures.HEVertex endVertex = default;
            Ixtador.Framework.DataStructures.HalfEdge endEdge = default;
            Ixtador.Framework.DataStructures.HEVertex innerVertex = default;
            Ixtador.Framework.DataStructures.HalfEdge innerEdge = default;
            Ixtador.Framework.DataStructures.HEVertex nextVertex = default;
            Ixtador.Framework.DataStructures.HalfEdge nextEdge = default;
            try {
                Ixtador.Framework.Algorithms.GapCloseResult gapResult = Ixtador.Framework.Algorithms.GapCloser.JoinShapes((System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape>)shapes, ROK.esw(137610), (Ixtador.Framework.Algorithms.ClosingOption)ROK.A(137614), new Ixtador.Framework.Algorithms.GapCloserElevationInfo());
                System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape> cuttingShapes = new System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorShape>();
                // frame is a four-vertex polyline whose coordinates come from ROK.esw values. It
                // is placed into cuttingShapes, which is the list the loop below walks.
                frame = (Ixtador.Framework.Shapes.IxtadorPolyline)Ixtador.Framework.Factory.ShapeFactory.CreateShape((Ixtador.Framework.Shapes.IxtadorShapeType)ROK.A(137618));
                frame.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(ROK.esw(137622), ROK.esw(137626)));
                frame.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(ROK.esw(137630), ROK.esw(137634)));
                frame.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(ROK.esw(137638), ROK.esw(137642)));
                frame.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(ROK.esw(137646), ROK.esw(137650)));
                ((System.Collections.Generic.ICollection<Ixtador.Framework.Shapes.IxtadorShape>)cuttingShapes).Add((Ixtador.Framework.Shapes.IxtadorShape)frame);
                structure.Clone();
                // faceIndex must be a valid index into FaceList. The face's bounds decide the
                // rectangle that every cutting polyline is tested against.
                bounds = GetBoundingRectangle(structure.FaceList[faceIndex]);
                // boundary lists the rectangle corners in the order lower-left, lower-right,
                // upper-right, upper-left, built from the two corner points.
                boundary = (Ixtador.Framework.Shapes.IxtadorPolyline)Ixtador.Framework.Factory.ShapeFactory.CreateShape((Ixtador.Framework.Shapes.IxtadorShapeType)ROK.A(137654));
                boundary.Vertices.Add(bounds.LowerLeftPoint.Clone());
                boundary.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(bounds.UpperRightPoint.X, bounds.LowerLeftPoint.Y));
                boundary.Vertices.Add(bounds.UpperRightPoint.Clone());
                boundary.Vertices.Add(new Ixtador.Framework.Shapes.IxtadorPoint(bounds.LowerLeftPoint.X, bounds.UpperRightPoint.Y));
                // The enumerator is walked by hand, and the finally block disposes it even if a
                // split throws.
                shapeEnumerator = ((System.Collections.Generic.IEnumerable<Ixtador.Framework.Shapes.IxtadorShape>)cuttingShapes).GetEnumerator();
                try {
                    while (shapeEnumerator.MoveNext())
                    {
                        shape = shapeEnumerator.Current;
                        // Only shapes whose ShapeType equals an ROK.A value are cast to polylines
                        // and processed. Other shapes are passed over.
                        if ((int)shape.ShapeType == ROK.A(137658))
                        {
                            polyline = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
                            parameters = new System.Collections.Generic.List<Ixtador.Framework.Util.PolylineParameter>();
                            // parameters is new for each polyline and holds positions along the
                            // cutting polyline where it meets boundary. The sameShape flag comes
                            // from an ROK.A value.
                            FindIntersections(polyline, boundary, ROK.A(137662) != 0, (System.Collections.Generic.IList<Ixtador.Framework.Util.PolylineParameter>)parameters);
                            // Sorting with PolylineParameter's default ordering fixes the order in
                            // which crossings are split below.
                            parameters.Sort();
                            parameterEnumerator = parameters.GetEnumerator();
                            try {
                                while (parameterEnumerator.MoveNext())
                                {
                                    parameter = parameterEnumerator.Current;
                                    // The parameter is turned back into a point on the cutting
                                    // polyline and then projected onto boundary. The crossing is
                                    // used only if the projected T lies inside the open window
                                    // from -Tolerance to an ROK.esw bound plus Tolerance.
                                    point = Ixtador.Framework.Util.PolylineUtil.PointOnPolyline(polyline, parameter);
                                    projected = Ixtador.Framework.Util.PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(boundary, point);
                                    if (projected.T > -Tolerance)
                                    {
                                        if (projected.T < (ROK.esw(137666) + Tolerance))
                                        {
                                            // SplitEdgeAt inserts a vertex at point into an
                                            // existing edge and returns that edge. It returns null
                                            // when no edge lies within Tolerance of point, and
                                            // then this crossing adds nothing.
                                            splitEdge = SplitEdgeAt(structure, point);
                                            if (!object.ReferenceEquals(splitEdge, null))
                                            {
                                                // vertexIndex picks the polyline vertex an ROK.A
                                                // offset past the crossing's segment start. That
                                                // vertex becomes the start of the new chain.
                                                vertexIndex = parameter.Segment + ROK.A(137670);
                                                startVertex = new Ixtador.Framework.DataStructures.HEVertex();
                                                startVertex.X = polyline.Vertices[vertexIndex].X;
                                                startVertex.Y = polyline.Vertices[vertexIndex].Y;
                                                startEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                                                startVertex.Edge = startEdge;
                                                startEdge.Vertex = startVertex;
                                                // splitVertex sits at the crossing point. Its
                                                // half-edge is paired with startEdge, making the two
                                                // a twin pair between the crossing and the polyline
                                                // vertex.
                                                splitVertex = new Ixtador.Framework.DataStructures.HEVertex();
                                                splitVertex.X = point.X;
                                                splitVertex.Y = point.Y;
                                                splitVertexEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                                                splitVertex.Edge = splitVertexEdge;
                                                splitVertexEdge.Vertex = splitVertex;
                                                startEdge.Pair = splitVertexEdge;
                                                splitVertexEdge.Pair = startEdge;
                                                // The new half-edge is linked after the split edge
                                                // in both directions, which attaches the chain to
                                                // the existing ring at the crossing.
                                                splitVertexEdge.Previous = splitEdge;
                                                splitEdge.Next = splitVertexEdge;
                                                structure.EdgeList.Add(splitVertexEdge);
                                                // The loop walks the remaining polyline vertices up
                                                // to the last one, trimmed by an ROK.A amount. Each
                                                // pass creates two vertex and half-edge pairs and
                                                // advances vertexIndex by an ROK.A step.
                                                vertexIndex = parameter.Segment + ROK.A(137674);
                                                while (vertexIndex < (polyline.Vertices.Count - ROK.A(137686)))
                                                {
                                                    innerVertex = new Ixtador.Framework.DataStructures.HEVertex();
                                                    innerVertex.X = polyline.Vertices[vertexIndex].X;
                                                    innerVertex.Y = polyline.Vertices[vertexIndex].Y;
                                                    innerEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                                                    innerVertex.Edge = innerEdge;
                                                    innerEdge.Vertex = innerVertex;
                                                    // Previous points at the last entry in EdgeList,
                                                    // which is the half-edge added just before:
                                                    // splitVertexEdge on the first pass, otherwise the
                                                    // prior pass's nextEdge.
                                                    innerEdge.Previous = structure.EdgeList[structure.EdgeList.Count - ROK.A(137678)];
                                                    structure.EdgeList.Add(innerEdge);
                                                    vertexIndex += ROK.A(137682);
                                                    nextVertex = new Ixtador.Framework.DataStructures.HEVertex();
                                                    nextVertex.X = polyline.Vertices[vertexIndex].X;
                                                    nextVertex.Y = polyline.Vertices[vertexIndex].Y;
                                                    nextEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                                                    nextVertex.Edge = nextEdge;
                                                    nextEdge.Vertex = nextVertex;
                                                    structure.EdgeList.Add(nextEdge);
                                                }

                                                // The final vertex comes from the end of the
                                                // polyline, offset by an ROK.A amount. Its half-edge
                                                // is linked back to the most recent EdgeList entry.
                                                vertexIndex = polyline.Vertices.Count - ROK.A(137690);
                                                endVertex = new Ixtador.Framework.DataStructures.HEVertex();
                                                endVertex.X = polyline.Vertices[vertexIndex].X;
                                                endVertex.Y = polyline.Vertices[vertexIndex].Y;
                                                endEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                                                endVertex.Edge = endEdge;
                                                endEdge.Vertex = endVertex;
                                                endEdge.Previous = structure.EdgeList[structure.EdgeList.Count - ROK.A(137694)];
                                                structure.EdgeList.Add(endEdge);
                                                // Restructure runs after each accepted crossing, so
                                                // the next crossing's SplitEdgeAt searches the
                                                // structure including the edges just added.
                                                structure.Restructure();
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                // parameterEnumerator is a List enumerator value. It is disposed
                                // here whether or not a split threw.
                                parameterEnumerator.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (shapeEnumerator != null)
                    {
                        shapeEnumerator.Dispose();
                    }
                }
            }
            catch (System.Exception ex) {
                // Holds the arguments and every local in declaration order, so partial split state
                // is reported along with the exception before the rethrow.
                object[] values = new object[ROK.A(137698)]; values[ROK.A(137702)] = structure; values[ROK.A(137706)] = (object)faceIndex; values[ROK.A(137710)] = shapes; values[ROK.A(137714)] = frame; values[ROK.A(137718)] = bounds; values[ROK.A(137722)] = boundary; values[ROK.A(137726)] = shapeEnumerator; values[ROK.A(137730)] = shape; values[ROK.A(137734)] = polyline; values[ROK.A(137738)] = parameters; values[ROK.A(137742)] = (object)parameterEnumerator; values[ROK.A(137746)] = (object)parameter; values[ROK.A(137750)] = point; values[ROK.A(137754)] = (object)projected; values[ROK.A(137758)] = splitEdge; values[ROK.A(137762)] = (object)vertexIndex; values[ROK.A(137766)] = startVertex; values[ROK.A(137770)] = startEdge; values[ROK.A(137774)] = splitVertex; values[ROK.A(137778)] = splitVertexEdge; values[ROK.A(137782)] = endVertex; values[ROK.A(137786)] = endEdge; values[ROK.A(137790)] = innerVertex; values[ROK.A(137794)] = innerEdge; values[ROK.A(137798)] = nextVertex; values[ROK.A(137802)] = nextEdge; QPK.A(ex, values);
                throw;
            }
        }
        /// <summary>
        /// Returns the first half-edge in EdgeList order whose segment lies within the Tolerance
        /// field of point. If that edge is on the outer face, its Pair is returned instead. Returns
        /// null when no edge is close enough.
        /// </summary>
        private static Ixtador.Framework.DataStructures.HalfEdge FindEdgeNear(Ixtador.Framework.DataStructures.HalfEdgeStructure structure, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.DataStructures.HEVertex start = default;
            Ixtador.Framework.DataStructures.HEVertex end = default;
            Ixtador.Framework.DataStructures.HalfEdge found = default;
            float maxDistance = default;
            System.Collections.Generic.IEnumerator<Ixtador.Framework.DataStructures.HalfEdge> edgeEnumerator = default;
            Ixtador.Framework.DataStructures.HalfEdge edge = default;
            try {
                found = null;
                // The limit is fixed at Tolerance. The search stops at the first match and does
                // not look for the closest edge.
                maxDistance = Tolerance;
                edgeEnumerator = structure.EdgeList.GetEnumerator();
                try
                {
                    while (edgeEnumerator.MoveNext())
                    {
                        edge = edgeEnumerator.Current;
                        start = edge.Vertex;
                        // The segment runs from this half-edge's vertex to its twin's vertex, so
                        // every edge in EdgeList needs a non-null Pair.
                        end = edge.Pair.Vertex;
                        // The comparison uses <=, so a point exactly at distance Tolerance still
                        // matches.
                        if (Ixtador.Framework.Util.PointUtil.ShortestDistance(point, start.X, start.Y, end.X, end.Y) <= maxDistance)
                        {
                            found = edge;
                            // An inner-face match is returned as found. An outer-face match is
                            // swapped for its twin, so the caller receives the side returned by
                            // that swap.
                            if (!structure.IsEdgeOnOuterFace(found))
                            {
                                break;
                            }

                            found = found.Pair;
                            break;
                        }
                    }
                }
                finally
                {
                    if (edgeEnumerator != null)
                    {
                        edgeEnumerator.Dispose();
                    }
                }

                return found;
            }
            catch (System.Exception ex) {
                QPK.G(ex, (object)structure, (object)point, (object)start, (object)end, (object)found, (object)maxDistance, (object)edgeEnumerator, (object)edge);
                throw;
            }
        }
        /// <summary>
        /// Splits the half-edge near point into two, in both its own loop and its twin's loop, by
        /// inserting a new vertex. It returns the edge that was found, or null when FindEdgeNear
        /// finds nothing, in which case the structure is left unchanged.
        /// </summary>
        private static Ixtador.Framework.DataStructures.HalfEdge SplitEdgeAt(Ixtador.Framework.DataStructures.HalfEdgeStructure structure, Ixtador.Framework.Shapes.IxtadorPoint point)
        {
            Ixtador.Framework.DataStructures.HalfEdge edge = default;
            Ixtador.Framework.DataStructures.HEVertex vertex = default;
            Ixtador.Framework.DataStructures.HalfEdge newEdge = default;
            Ixtador.Framework.DataStructures.HalfEdge newPairEdge = default;
            Ixtador.Framework.DataStructures.HalfEdge pair = default;
            Ixtador.Framework.DataStructures.HalfEdge previous = default;
            try {
                edge = FindEdgeNear(structure, point);
                if (!object.ReferenceEquals(edge, null))
                {
                    vertex = new Ixtador.Framework.DataStructures.HEVertex();
                    // The vertex is added to VertexList before its coordinates are set. It is the
                    // same object afterwards, so the order has no effect on the stored values.
                    structure.VertexList.Add(vertex);
                    vertex.X = point.X;
                    vertex.Y = point.Y;
                    newEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                    newPairEdge = new Ixtador.Framework.DataStructures.HalfEdge();
                    pair = edge.Pair;
                    vertex.Edge = newEdge;
                    // newEdge is spliced into edge's loop directly before edge, by linking it
                    // between edge.Previous and edge. It shares edge's face and starts at the new
                    // vertex.
                    previous = edge.Previous;
                    previous.Next = newEdge;
                    newEdge.Previous = previous;
                    newEdge.Next = edge;
                    edge.Previous = newEdge;
                    newEdge.Pair = pair;
                    newEdge.Vertex = vertex;
                    newEdge.Face = edge.Face;
                    // previous is reused for the twin side. newPairEdge is spliced before pair in
                    // pair's loop in the same way and takes pair's face.
                    previous = pair.Previous;
                    previous.Next = newPairEdge;
                    newPairEdge.Previous = previous;
                    newPairEdge.Next = pair;
                    pair.Previous = newPairEdge;
                    newPairEdge.Pair = edge;
                    newPairEdge.Vertex = vertex;
                    newPairEdge.Face = pair.Face;
                    // The twins are then re-paired across: edge with newPairEdge, and pair with
                    // newEdge. After this each of the four half-edges has exactly one twin.
                    edge.Pair = newPairEdge;
                    pair.Pair = newEdge;
                    // These lines set the back-links from the successors of edge and pair again
                    // after the splice.
                    edge.Next.Previous = edge;
                    pair.Next.Previous = pair;
                    // Both new half-edges are added to EdgeList before Restructure rebuilds the
                    // structure from the updated links.
                    structure.EdgeList.Add(newEdge);
                    structure.EdgeList.Add(newPairEdge);
                    structure.Restructure();
                }

                return edge;
            }
            catch (System.Exception ex) {
                QPK.G(ex, (object)structure, (object)point, (object)edge, (object)vertex, (object)newEdge, (object)newPairEdge, (object)pair, (object)previous);
                throw;
            }
        }
    }
}
