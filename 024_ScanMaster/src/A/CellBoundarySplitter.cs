/*
 * Assigns a shape to the cells of a half-edge cell layout (the faces of a HalfEdgeStructure), or
 * rebuilds cell regions from each cell's existing shapes when no single cell takes the shape.
 * SplitIntoCells is the only public entry point and drives the private helpers in a fixed order.
 * Cell shapes are joined by GapCloser, cleaned by RemoveDuplicateVertices and cut against a cloned
 * cell boundary by SplitAtIntersections. The pieces are then exploded to lines by ExplodeToLines
 * and rebuilt into faces. Those faces are ordered by SortByArea and filtered with
 * IsPolylineInShapes. The helpers share no fields and work only on the lists and shapes passed to
 * them, often rewriting those lists in place.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.DataStructures;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Util;
    using ScanMaster.Automation.Tiling;

    internal partial class CellBoundarySplitter
    {
        /// <summary>
        /// The constructor is private and empty, so the class cannot be created from outside; every
        /// shown member is static.
        /// </summary>
        private CellBoundarySplitter()
        {
        }

        /// <summary>
        /// Explodes the given shapes and keeps only the pieces whose ShapeType matches one type
        /// code, returning them as IxtadorLine. SplitIntoCells uses it to turn split polylines into
        /// the line list that a new HalfEdgeStructure is built from.
        /// </summary>
        private static List<IxtadorLine> ExplodeToLines(IEnumerable<IxtadorShape> shapes)
        {
            List<IxtadorLine> lines = default(List<IxtadorLine>);
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape current = default(IxtadorShape);

            try
            {
                lines = new List<IxtadorLine>();
                // Only ResultShapes of the explode result is read; any other output of the explode
                // is ignored.
                enumerator = ShapeExploder.ExplodeShapes(shapes, (ExplodeOption)ROK.A(150222), ROK.A(150226) != 0, ROK.esw(150230)).ResultShapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        // The cast happens only for pieces of the matching type; pieces of other
                        // types are skipped and do not appear in the returned list.
                        if ((int)current.ShapeType == ROK.A(150234))
                        {
                            lines.Add(current as IxtadorLine);
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed even when the loop throws, before the outer catch
                    // sees the exception.
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                return lines;
            }
            catch (Exception ex)
            {
                // The exception and the current locals are passed to QPK.E, then the bare throw
                // rethrows the original exception with its stack trace intact. Every method in
                // this class ends in the same pattern.
                QPK.E(ex, shapes, lines, enumerator, current);
                throw;
            }
        }

        /// <summary>
        /// Returns a bool for a shape against a list of shapes, but only does real work when the
        /// shape's type code matches the polyline type it is cast to. For any other type the
        /// initial value of result is returned unchanged.
        /// </summary>
        private static bool IsPolylineInShapes(IxtadorShape shape, List<IxtadorShape> shapes)
        {
            bool result = default(bool);
            int vertexCount = default(int);
            int index = default(int);
            PointLocation location = default(PointLocation);

            try
            {
                // This initial value is what a non-matching shape type returns.
                result = ROK.A(150238) != 0;
                if ((int)shape.ShapeType == ROK.A(150242))
                {
                    vertexCount = ((IxtadorPolyline)shape).Vertices.Count;
                    index = ROK.A(150246);
                    location = (PointLocation)ROK.A(150250);
                    location = (PointLocation)ROK.A(150254);
                    // index and location are passed by ref, so IsEdgeMiddleInShapes can change
                    // both. The retry condition below reads the values it leaves behind.
                    result = CellBoundarySplitter.IsEdgeMiddleInShapes(shape, shapes, ref index, ROK.A(150258), ROK.A(150262) != 0, ref location);
                    // A second attempt is made only when the first returned false, left location
                    // at default(PointLocation), left index below the vertex count plus an offset,
                    // and the polyline has more vertices than a minimum. The retry moves index
                    // forward and resets location before calling again.
                    if (!result && location == default(PointLocation) && index < vertexCount + ROK.A(150266) && vertexCount > ROK.A(150270))
                    {
                        index += ROK.A(150274);
                        location = (PointLocation)ROK.A(150278);
                        result = CellBoundarySplitter.IsEdgeMiddleInShapes(shape, shapes, ref index, ROK.A(150282), ROK.A(150286) != 0, ref location);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.F(ex, shape, shapes, result, vertexCount, index, location);
                throw;
            }
        }

        /// <summary>
        /// Finds where shapeLine crosses boundary and inserts each crossing point as a new vertex
        /// into the boundary. It snaps the nearest shapeLine vertex onto that point, so both
        /// polylines share the exact coordinate. Both polylines are changed in place. shapeLine is
        /// appended to output only when at least one crossing was found, so lines that never cross
        /// the boundary are left out.
        /// </summary>
        private static void SplitAtIntersections(IxtadorPolyline shapeLine, IxtadorPolyline boundary, List<IxtadorShape> output)
        {
            IxtadorPolyline boundaryCopy = default(IxtadorPolyline);
            List<PolylineParameter> parameters = default(List<PolylineParameter>);
            float tolerance = default(float);
            int inserted = default(int);
            List<PolylineParameter>.Enumerator enumerator = default(List<PolylineParameter>.Enumerator);
            PolylineParameter current = default(PolylineParameter);
            IxtadorPoint point = default(IxtadorPoint);
            PolylineParameter projected = default(PolylineParameter);

            try
            {
                // Vertices are inserted into this clone rather than into boundary itself, so every
                // crossing point below is computed on the unchanged boundary and its segment
                // numbers stay valid during the loop.
                boundaryCopy = (IxtadorPolyline)boundary.Clone();
                parameters = new List<PolylineParameter>();
                tolerance = ROK.esw(150414);
                // Crossings are collected as PolylineParameter values (a segment number plus a T
                // position) measured along boundary.
                HalfEdgeTools.FindIntersections(boundary, shapeLine, ROK.A(150418) != 0, parameters);
                if (parameters.Count > ROK.A(150422))
                {
                    // Sorting puts crossings in order along the boundary.
                    // RemoveDuplicateParameters needs this, because it only compares each entry
                    // with the run of entries that directly follows it.
                    parameters.Sort();
                    RemoveDuplicateParameters(parameters);
                    inserted = ROK.A(150426);
                    enumerator = parameters.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            current = enumerator.Current;
                            // Only crossings whose T lies inside this closed range are inserted;
                            // others are skipped without changing inserted.
                            if (current.T >= ROK.esx(150430))
                            {
                                if (current.T <= ROK.esx(150438))
                                {
                                    point = PolylineUtil.PointOnPolyline(boundary, current);
                                    // Each earlier insertion shifts later vertices one slot, and
                                    // inserted counts those insertions. Because crossings arrive
                                    // sorted, adding it to the segment index puts every new vertex
                                    // after the ones already added. For example, with two
                                    // crossings on segment 3, the second lands one slot further
                                    // along than the first would.
                                    boundaryCopy.Vertices.Insert(current.Segment + ROK.A(150446) + inserted, point);
                                    inserted += ROK.A(150450);
                                    // The crossing point is projected back onto shapeLine to find
                                    // which segment of shapeLine it lies on and where.
                                    projected = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(shapeLine, point);
                                    if (projected.T > ROK.esw(150454) - tolerance)
                                    {
                                        if (projected.T < ROK.esw(150458) + tolerance)
                                        {
                                            // When the projected T is within tolerance of the
                                            // first bound, the start vertex of that segment is
                                            // moved exactly onto the crossing, and the continue
                                            // skips the second check.
                                            shapeLine.Vertices[projected.Segment].Copy(point);
                                            continue;
                                        }
                                    }
                                    // Otherwise, when T is within tolerance of the second bound,
                                    // the vertex after the segment is moved instead. A crossing in
                                    // the middle of a segment moves no vertex of shapeLine.
                                    if (projected.T > ROK.esw(150462) - tolerance)
                                    {
                                        if (projected.T < ROK.esw(150466) + tolerance)
                                        {
                                            shapeLine.Vertices[projected.Segment + ROK.A(150470)].Copy(point);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                    // shapeLine itself is added, not a copy, so the snapped vertices are visible
                    // to whoever reads output.
                    output.Add(shapeLine);
                    // Writing the clone back into boundary keeps the inserted vertices. In
                    // SplitIntoCells the boundary is one cell's cloned outline shared by all
                    // shapes of that cell, so each later call starts from a boundary that already
                    // holds the earlier crossings.
                    boundary.Copy(boundaryCopy);
                }
            }
            catch (Exception ex)
            {
                // The array holds every local so all of them reach QPK.A together with the
                // exception before it is rethrown.
                object[] values = new object[ROK.A(150474)];
                values[ROK.A(150478)] = shapeLine;
                values[ROK.A(150482)] = boundary;
                values[ROK.A(150486)] = output;
                values[ROK.A(150490)] = boundaryCopy;
                values[ROK.A(150494)] = parameters;
                values[ROK.A(150498)] = tolerance;
                values[ROK.A(150502)] = inserted;
                values[ROK.A(150506)] = enumerator;
                values[ROK.A(150510)] = current;
                values[ROK.A(150514)] = point;
                values[ROK.A(150518)] = projected;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Removes repeated crossings from an already sorted list and rewrites the list in place.
        /// Two entries count as the same crossing when they are Equal. An entry on the next segment
        /// also counts when both T checks pass, which matches one point described from both sides
        /// of a vertex.
        /// </summary>
        private static void RemoveDuplicateParameters(List<PolylineParameter> parameters)
        {
            List<PolylineParameter> remaining = default(List<PolylineParameter>);
            int index = default(int);
            PolylineParameter current = default(PolylineParameter);
            int otherIndex = default(int);
            PolylineParameter other = default(PolylineParameter);

            try
            {
                remaining = new List<PolylineParameter>();
                // Entries are removed from this copy while parameters is still being indexed, so
                // the loop indices stay valid.
                remaining.AddRange(parameters);
                for (index = ROK.A(150522); index < parameters.Count; index += ROK.A(150558))
                {
                    current = parameters[index];
                    for (otherIndex = index + ROK.A(150526); otherIndex < parameters.Count; otherIndex += ROK.A(150554))
                    {
                        // Equal entries count as duplicates directly. An unequal entry counts only
                        // when it is on the segment right after current and both T values match
                        // the fixed values tested below.
                        if (!current.Equals(parameters[otherIndex]))
                        {
                            int nextSegment = current.Segment + ROK.A(150530);
                            other = parameters[otherIndex];
                            // The first later entry that is not a duplicate ends the inner scan.
                            // This is why only a run of adjacent entries is examined and the list
                            // must be sorted first.
                            if (nextSegment != other.Segment || current.T != ROK.esx(150534))
                            {
                                break;
                            }
                            other = parameters[otherIndex];
                            if (other.T != ROK.esx(150542))
                            {
                                break;
                            }
                        }
                        // List.Remove drops the first entry that Equals current from the copy;
                        // index is then moved on past the duplicate.
                        remaining.Remove(current);
                        index += ROK.A(150550);
                    }
                }
                // The list object is kept and only its contents are replaced, so callers holding
                // the same reference see the result.
                parameters.Clear();
                parameters.AddRange(remaining);
            }
            catch (Exception ex)
            {
                QPK.F(ex, parameters, remaining, index, current, otherIndex, other);
                throw;
            }
        }

        /// <summary>
        /// For each polyline in the list, drops vertices that match the following vertices in X and
        /// Y within a tolerance, and rewrites the polyline's vertex list in place. Shapes that are
        /// not IxtadorPolyline are skipped.
        /// </summary>
        private static void RemoveDuplicateVertices(List<IxtadorShape> shapes)
        {
            float tolerance = default(float);
            List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);
            IxtadorPolyline polyline = default(IxtadorPolyline);
            List<IxtadorPoint> vertices = default(List<IxtadorPoint>);
            int index = default(int);
            IxtadorPoint vertex = default(IxtadorPoint);
            int otherIndex = default(int);

            try
            {
                // This tolerance is passed to EqualXY, so vertices closer than it in X and Y count
                // as the same.
                tolerance = ROK.esw(150562);
                enumerator = shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        polyline = enumerator.Current as IxtadorPolyline;
                        if (polyline != null)
                        {
                            // Removals go to this copy so that the indexes into polyline.Vertices
                            // stay fixed while scanning.
                            vertices = new List<IxtadorPoint>();
                            vertices.AddRange(polyline.Vertices);
                            index = ROK.A(150566);
                            while (index < polyline.Vertices.Count)
                            {
                                vertex = polyline.Vertices[index];
                                for (otherIndex = index + ROK.A(150570); otherIndex < polyline.Vertices.Count; otherIndex += ROK.A(150578))
                                {
                                    // Only a run of consecutive matching vertices is examined; the
                                    // first vertex that differs ends the inner scan.
                                    if (!vertex.EqualXY(polyline.Vertices[otherIndex], tolerance))
                                    {
                                        break;
                                    }

                                    // One copy of vertex is removed per match, and index moves on
                                    // so the matched vertex is not compared again as a new start.
                                    vertices.Remove(vertex);
                                    index += ROK.A(150574);
                                }
                                index += ROK.A(150582);
                            }
                            // The polyline is changed in place. In SplitIntoCells it is a deep
                            // clone made from the GapCloser result, so the cell's source shapes
                            // keep their vertices.
                            polyline.Vertices.Clear();
                            polyline.Vertices.AddRange(vertices);
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.G(ex, shapes, tolerance, enumerator, polyline, vertices, index, vertex, otherIndex);
                throw;
            }
        }

        /// <summary>
        /// Orders the polylines by ascending absolute area using insertion into a separate sorted
        /// list, then rewrites the input list in place. SplitIntoCells relies on the largest faces
        /// ending up at the tail.
        /// </summary>
        private static void SortByArea(List<IxtadorPolyline> polylines)
        {
            List<IxtadorPolyline> sorted = default(List<IxtadorPolyline>);
            List<float> sortedAreas = default(List<float>);
            float area = default(float);
            List<float> areas = default(List<float>);
            int index = default(int);
            bool inserted = default(bool);
            int sourceIndex = default(int);
            int targetIndex = default(int);

            try
            {
                sorted = new List<IxtadorPolyline>();
                sortedAreas = new List<float>();
                area = ROK.esw(150586);
                areas = new List<float>();
                for (index = ROK.A(150590); index < polylines.Count; index += ROK.A(150594))
                {
                    // Math.Abs drops the sign of the computed area, so polylines wound in opposite
                    // directions are compared by size alone.
                    area = Math.Abs(PolylineUtil.FindAreaOfPolyline(polylines[index]));
                    areas.Add(area);
                }
                // The first polyline seeds the sorted list; an empty or too short input skips
                // sorting, leaving sorted empty.
                if (polylines.Count > ROK.A(150598))
                {
                    sorted.Add(polylines[ROK.A(150602)]);
                    sortedAreas.Add(areas[ROK.A(150606)]);
                    inserted = ROK.A(150610) != 0;
                    for (sourceIndex = ROK.A(150614); sourceIndex < polylines.Count; sourceIndex += ROK.A(150634))
                    {
                        area = areas[sourceIndex];
                        inserted = ROK.A(150618) != 0;
                        for (targetIndex = ROK.A(150622); targetIndex < sorted.Count; targetIndex += ROK.A(150630))
                        {
                            // The polyline goes ahead of the first scanned entry whose area is at
                            // least as large. For stored areas 2 and 5 and a new area of 3, it
                            // lands before 5. With <= an equal area goes before the existing one.
                            if (area <= sortedAreas[targetIndex])
                            {
                                sorted.Insert(targetIndex, polylines[sourceIndex]);
                                sortedAreas.Insert(targetIndex, area);
                                inserted = ROK.A(150626) != 0;
                                break;
                            }
                        }
                        // A polyline larger than every scanned entry is appended at the end.
                        if (!inserted)
                        {
                            sorted.Add(polylines[sourceIndex]);
                            sortedAreas.Add(area);
                        }
                    }
                }
                // The caller's list is replaced with the sorted order; areas is not kept.
                polylines.Clear();
                polylines.AddRange(sorted);
            }
            catch (Exception ex)
            {
                QPK.E(ex, polylines, sorted, sortedAreas, area, areas, index, inserted, sourceIndex, targetIndex);
                throw;
            }
        }

        /// <summary>
        /// Tests each shape against a rectangle with InsideRectangle. SplitIntoCells uses the
        /// result to decide whether a cell's bounding box can hold the shape's parts.
        /// </summary>
        private static bool AreShapesInsideRectangle(List<IxtadorShape> shapes, IxtadorRectangle rectangle)
        {
            bool result = default(bool);
            List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);

            try
            {
                result = ROK.A(150638) != 0;
                enumerator = shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // A shape inside the rectangle sets result; one outside changes it and
                        // ends the loop only when result is already true at that point.
                        if (enumerator.Current.InsideRectangle(rectangle))
                        {
                            result = ROK.A(150642) != 0;
                        }
                        else
                        {
                            if (result)
                            {
                                result = ROK.A(150646) != 0;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, shapes, rectangle, result, enumerator);
                throw;
            }
        }

        /// <summary>
        /// Gives `shape` to the cells. `sectionedCells`, `resultCells` and the faces of `cellStructure` are indexed in parallel, so
        /// entry i of each must describe the same cell. `resultCells` receives the results and `sectionedCells` supplies
        /// each cell's existing shapes.
        /// </summary>
        public static void SplitIntoCells(IxtadorShape shape, List<SectionedCellContent> sectionedCells, List<SectionedCellContent> resultCells, HalfEdgeStructure cellStructure)
        {
            float tolerance = default(float);
            List<IxtadorPolyline> faceBoundaries = default(List<IxtadorPolyline>);
            float minSweepAngle = default(float);
            bool assigned = default(bool);
            List<IxtadorShape> shapeParts = default(List<IxtadorShape>);
            int faceIndex = default(int);
            IxtadorPolyline faceBoundary = default(IxtadorPolyline);
            ShapeExplodeResult explodeResult = default(ShapeExplodeResult);
            int cellIndex = default(int);
            IxtadorPolyline cellBoundary = default(IxtadorPolyline);
            IxtadorRectangle cellBounds = default(IxtadorRectangle);
            IxtadorRectangle shapeBounds = default(IxtadorRectangle);
            int sectionIndex = default(int);
            List<IxtadorShape> cellLines = default(List<IxtadorShape>);
            GapCloseResult gapCloseResult = default(GapCloseResult);
            List<IxtadorShape> joinedShapes = default(List<IxtadorShape>);
            IxtadorPolyline boundaryCopy = default(IxtadorPolyline);
            List<IxtadorShape> splitShapes = default(List<IxtadorShape>);
            List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);
            IxtadorShape current = default(IxtadorShape);
            IxtadorEllipticalArc arc = default(IxtadorEllipticalArc);
            bool explode = default(bool);
            ShapeExplodeResult arcExplodeResult = default(ShapeExplodeResult);
            IxtadorShape joinedShape = default(IxtadorShape);
            IEnumerator<IxtadorShape> partEnumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape part = default(IxtadorShape);
            HalfEdgeStructure halfEdges = default(HalfEdgeStructure);
            List<IxtadorPolyline> cellRegions = default(List<IxtadorPolyline>);
            List<IxtadorPolyline> facePolylines = default(List<IxtadorPolyline>);
            int regionFaceIndex = default(int);
            IxtadorPolyline regionBoundary = default(IxtadorPolyline);
            IxtadorPolyline region = default(IxtadorPolyline);
            int regionIndex = default(int);
            IxtadorPolyline candidate = default(IxtadorPolyline);

            try
            {
                // One tolerance is shared by every explode call in this method.
                tolerance = ROK.esw(150650);
                faceBoundaries = new List<IxtadorPolyline>();
                for (faceIndex = ROK.A(150654); faceIndex < cellStructure.FaceList.Count; faceIndex += ROK.A(150658))
                {
                    // `faceBoundaries` is filled in the order of `cellStructure.FaceList`. `cellIndex` and
                    // `sectionIndex` below rely on that order matching `sectionedCells`.
                    faceBoundary = HalfEdgeTools.ToPolyline(cellStructure.FaceList[faceIndex]);
                    faceBoundaries.Add(faceBoundary);
                }
                minSweepAngle = ROK.esw(150662);
                assigned = ROK.A(150666) != 0;
                shapeParts = new List<IxtadorShape>();
                // A shape of this type is cloned whole; any other shape is exploded into parts.
                // Either way shapeParts never aliases the caller's shape.
                if ((int)shape.ShapeType == ROK.A(150670))
                {
                    shapeParts.Add(shape.Clone());
                }
                else
                {
                    explodeResult = ShapeExploder.ExplodeShapes(shape, (ExplodeOption)ROK.A(150674), ROK.A(150678) != 0, tolerance);
                    shapeParts.AddRange(explodeResult.ResultShapes);
                }
                // sectionedCells.Count bounds this loop, so faceBoundaries and resultCells must
                // have at least that many entries or the indexing throws.
                for (cellIndex = ROK.A(150682); cellIndex < sectionedCells.Count; cellIndex += ROK.A(150690))
                {
                    cellBoundary = faceBoundaries[cellIndex];
                    cellBounds = new IxtadorRectangle();
                    // Boundary fills cellBounds with the cell outline's bounding rectangle and
                    // returns whether that succeeded; a cell without one is skipped.
                    if (cellBoundary.Boundary(cellBounds))
                    {
                        // The rectangle check on the parts is a cheap filter before the exact
                        // point test against the cell outline.
                        if (AreShapesInsideRectangle(shapeParts, cellBounds))
                        {
                            shapeBounds = new IxtadorRectangle();
                            if (ShapeUtil.Boundary(shapeParts, shapeBounds))
                            {
                                // The center of the parts' bounding box is tested against the cell
                                // outline itself, not its rectangle. A cell is accepted only when
                                // WhereThePointIs returns default(PointLocation).
                                if (cellBoundary.WhereThePointIs(shapeBounds.Center) == default(PointLocation))
                                {
                                    // The caller's original shape is added, not the parts or a
                                    // clone, and the first matching cell ends the search.
                                    resultCells[cellIndex].Shapes.Add(shape);
                                    assigned = ROK.A(150686) != 0;
                                    break;
                                }
                            }
                        }
                    }
                }
                // When no single cell accepted the shape, every cell is rebuilt from its own
                // existing shapes, and the shape is used only as a test for which rebuilt regions
                // to keep.
                if (!assigned)
                {
                    for (sectionIndex = ROK.A(150694); sectionIndex < sectionedCells.Count; sectionIndex += ROK.A(150782))
                    {
                        cellLines = new List<IxtadorShape>();
                        enumerator = sectionedCells[sectionIndex].Shapes.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                current = enumerator.Current;
                                // Shapes of this type are used as they are. Other shapes are
                                // exploded, except that an elliptical arc is exploded only when
                                // its absolute sweep exceeds minSweepAngle, so shallower arcs are
                                // dropped from cellLines.
                                if ((int)current.ShapeType == ROK.A(150698))
                                {
                                    cellLines.Add(current);
                                }
                                else
                                {
                                    arc = current as IxtadorEllipticalArc;
                                    explode = ROK.A(150702) != 0;
                                    if (arc != null)
                                    {
                                        explode = Math.Abs(arc.SweepAngle) > minSweepAngle;
                                    }
                                    if (explode)
                                    {
                                        arcExplodeResult = ShapeExploder.ExplodeShapes(current, (ExplodeOption)ROK.A(150706), ROK.A(150710) != 0, tolerance);
                                        cellLines.AddRange(arcExplodeResult.ResultShapes);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            enumerator.Dispose();
                        }
                        // GapCloser joins the cell's pieces; both joined and non-joined results
                        // are kept, as deep clones so later in-place edits do not reach the
                        // GapCloser output.
                        gapCloseResult = GapCloser.JoinShapes(cellLines, ROK.esw(150714), (ClosingOption)ROK.A(150718), new GapCloserElevationInfo());
                        joinedShapes = new List<IxtadorShape>();
                        if (gapCloseResult.ResultShapes.Count > ROK.A(150722))
                        {
                            joinedShapes.AddRange(ShapeUtil.CreateDeepClone(gapCloseResult.ResultShapes));
                        }
                        if (gapCloseResult.NonJoinedShapes.Count > ROK.A(150726))
                        {
                            joinedShapes.AddRange(ShapeUtil.CreateDeepClone(gapCloseResult.NonJoinedShapes));
                        }
                        // Runs before splitting so that repeated vertices in the joined polylines
                        // are gone when crossings are computed.
                        RemoveDuplicateVertices(joinedShapes);
                        // A fresh clone of this cell's outline is used for every cell.
                        // SplitAtIntersections grows it with crossing vertices while the face
                        // boundary itself stays unchanged.
                        boundaryCopy = (IxtadorPolyline)faceBoundaries[sectionIndex].Clone();
                        splitShapes = new List<IxtadorShape>();
                        enumerator = joinedShapes.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                joinedShape = enumerator.Current;
                                if ((int)joinedShape.ShapeType == ROK.A(150730))
                                {
                                    // Polylines are split directly; other joined shapes are
                                    // exploded first and only their polyline parts are split.
                                    SplitAtIntersections((IxtadorPolyline)joinedShape, boundaryCopy, splitShapes);
                                }
                                else
                                {
                                    partEnumerator = ShapeExploder.ExplodeShapes(joinedShape,
                                        (ExplodeOption)ROK.A(150734), ROK.A(150738) != 0, tolerance).ResultShapes.GetEnumerator();
                                    try
                                    {
                                        while (partEnumerator.MoveNext())
                                        {
                                            part = partEnumerator.Current;
                                            if ((int)part.ShapeType == ROK.A(150742))
                                            {
                                                SplitAtIntersections((IxtadorPolyline)part, boundaryCopy, splitShapes);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (partEnumerator != null)
                                        {
                                            partEnumerator.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            enumerator.Dispose();
                        }
                        // With no crossings, the cell outline alone is kept, and only when
                        // IsPolylineInShapes accepts it against the shape's parts.
                        if (splitShapes.Count == 0)
                        {
                            if (IsPolylineInShapes(boundaryCopy, shapeParts))
                            {
                                splitShapes.Add(boundaryCopy);
                            }
                        }
                        else
                        {
                            // With crossings, the outline with its inserted vertices is added to
                            // the split lines so that the faces built next are closed by the cell
                            // edge.
                            splitShapes.Insert(ROK.A(150746), boundaryCopy);
                        }
                        // Enough lines are needed before a half-edge structure is built; otherwise
                        // this cell receives nothing.
                        if (splitShapes.Count > ROK.A(150750))
                        {
                            // A new HalfEdgeStructure is built from the split lines exploded into
                            // single segments, and its faces become the candidate regions of this
                            // cell.
                            halfEdges = new HalfEdgeStructure(ExplodeToLines(splitShapes));
                            cellRegions = new List<IxtadorPolyline>();
                            facePolylines = new List<IxtadorPolyline>();
                            for (regionFaceIndex = ROK.A(150754); regionFaceIndex < halfEdges.FaceList.Count; regionFaceIndex += ROK.A(150766))
                            {
                                regionBoundary = HalfEdgeTools.ToPolyline(halfEdges.FaceList[regionFaceIndex]);
                                // A new shape of a fixed type is created for each face and given
                                // the face's vertices. Setting Closed makes it a closed region
                                // instead of an open chain.
                                region = (IxtadorPolyline)ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(150758));
                                region.Vertices.AddRange(regionBoundary.Vertices);
                                region.Closed = ROK.A(150762) != 0;
                                facePolylines.Add(region);
                            }
                            // After sorting by area, the faces with the largest areas are at the
                            // end.
                            SortByArea(facePolylines);
                            // The loop stops short of the list's end by the offset read here, so
                            // any faces left out are the largest ones in the sorted tail.
                            for (regionIndex = ROK.A(150770); regionIndex < facePolylines.Count - ROK.A(150778); regionIndex += ROK.A(150774))
                            {
                                candidate = facePolylines[regionIndex];
                                if (IsPolylineInShapes(candidate, shapeParts))
                                {
                                    cellRegions.Add(candidate);
                                }
                            }
                            // Only regions that pass IsPolylineInShapes against the shape's parts
                            // are added, to the result entry with the same index as the cell.
                            resultCells[sectionIndex].Shapes.AddRange(cellRegions);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All locals, including enumerators and partial results, are packed into one array
                // for QPK.A before the exception is rethrown.
                object[] values = new object[ROK.A(150786)];
                values[ROK.A(150790)] = shape;
                values[ROK.A(150794)] = sectionedCells;
                values[ROK.A(150798)] = resultCells;
                values[ROK.A(150802)] = cellStructure;
                values[ROK.A(150806)] = tolerance;
                values[ROK.A(150810)] = faceBoundaries;
                values[ROK.A(150814)] = minSweepAngle;
                values[ROK.A(150818)] = assigned;
                values[ROK.A(150822)] = shapeParts;
                values[ROK.A(150826)] = faceIndex;
                values[ROK.A(150830)] = faceBoundary;
                values[ROK.A(150834)] = explodeResult;
                values[ROK.A(150838)] = cellIndex;
                values[ROK.A(150842)] = cellBoundary;
                values[ROK.A(150846)] = cellBounds;
                values[ROK.A(150850)] = shapeBounds;
                values[ROK.A(150854)] = sectionIndex;
                values[ROK.A(150858)] = cellLines;
                values[ROK.A(150862)] = gapCloseResult;
                values[ROK.A(150866)] = joinedShapes;
                values[ROK.A(150870)] = boundaryCopy;
                values[ROK.A(150874)] = splitShapes;
                values[ROK.A(150878)] = enumerator;
                values[ROK.A(150882)] = current;
                values[ROK.A(150886)] = arc;
                values[ROK.A(150890)] = explode;
                values[ROK.A(150894)] = arcExplodeResult;
                values[ROK.A(150898)] = joinedShape;
                values[ROK.A(150902)] = partEnumerator;
                values[ROK.A(150906)] = part;
                values[ROK.A(150910)] = halfEdges;
                values[ROK.A(150914)] = cellRegions;
                values[ROK.A(150918)] = facePolylines;
                values[ROK.A(150922)] = regionFaceIndex;
                values[ROK.A(150926)] = regionBoundary;
                values[ROK.A(150930)] = region;
                values[ROK.A(150934)] = regionIndex;
                values[ROK.A(150938)] = candidate;
                QPK.A(ex, values);
                throw;
            }
        }
    }
}
