using System;
using System.Collections.Generic;

using ScanMaster.Customize;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;

namespace ScanMaster
{
    /// <summary>
    /// Generic operations using shapes 
    /// </summary>
    internal static class ClipperHelper
    {
        /// <summary>
        /// Performs the specified type of boolean operation on a set of regions.
        /// </summary>
        /// <param name="regionsData">
        /// List of regions.
        /// </param>
        /// <param name="op">
        /// Boolean operation.
        /// </param>
        /// <returns>
        /// The regions resulting from the boolean operation.
        /// </returns>
        static IList<RegionData> GetRegionsData(IList<RegionData> regionsData, BooleanOperationType op)
        {
            IList<RegionData> result = null;
            try
            {
                result = new List<RegionData>();
                // Any other operation value returns the empty list created above.
                if (op == BooleanOperationType.Union)
                {
                    result = UniteRegions(regionsData);
                }
                else if (op == BooleanOperationType.Intersection)
                {
                    result = IntersectRegions(regionsData);
                }
                return result;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, regionsData, op, result);
                throw;
            }
        }

        /// <summary>
        /// Merges the overlapping regions of the list.
        /// </summary>
        /// <param name="regionsData">
        /// List of regions, merged in place.
        /// </param>
        /// <returns>
        /// The merged regions.
        /// </returns>
        static IList<RegionData> UniteRegions(IList<RegionData> regionsData)
        {
            try
            {
                // The caller's list itself is merged, so callers see their input list replaced by
                // the merged regions.
                IList<RegionData> regions = regionsData;
                if (regions != null)
                {
                    for (int i = 0; i < regions.Count; ++i)
                    {
                        RegionData current = regions[i];
                        for (int j = 0; j < regions.Count; ++j)
                        {
                            if (j == i)
                                continue;
                            RegionData other = regions[j];
                            // Current is captured once per outer index, so after a restart it is
                            // re-read from the shifted list. Only the first piece of a union
                            // result is kept; any further pieces returned by Clip are dropped.
                            List<RegionData> merged = current.Clip(other, ClipOperation.Union);
                            if (merged.Count != 0)
                            {
                                // Removal is by reference, so the list must not hold the same
                                // RegionData twice, or only one copy is removed. The caller's list
                                // is modified in place and returned.
                                regions.Remove(current);
                                regions.Remove(other);
                                regions.Add(merged[0]);
                                // Setting i to -1 restarts the outer scan from index 0 after the
                                // loop's ++i, because removing two entries and appending the
                                // merged one shifts every index. The loop ends only when a full
                                // pass finds no pair that unites, so each successful union shrinks
                                // the list by one and the work can grow quadratically with the
                                // region count.
                                i = -1;
                                break;
                            }
                        }
                    }
                }
                return regions;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, regionsData);
                throw;
            }
        }

        /// <summary>
        /// Computes the region common to all regions of the list.
        /// </summary>
        /// <param name="regionsData">
        /// List of regions.
        /// </param>
        /// <returns>
        /// A list holding the common region, or null if the regions have no common area.
        /// </returns>
        static IList<RegionData> IntersectRegions(IList<RegionData> regionsData)
        {
            try
            {
                // With a single region the loop never runs and the returned list holds the input
                // region. An empty input list has no common area and gives null.
                if (regionsData.Count == 0)
                    return null;
                RegionData intersection = regionsData[0];
                RegionData current = regionsData[0];
                List<RegionData> result = new List<RegionData>();
                for (int i = 1; i < regionsData.Count; ++i)
                {
                    List<RegionData> clipped = current.Clip(regionsData[i], ClipOperation.Intersection);
                    if (clipped.Count == 0)
                        return null;
                    // Only the first piece of each intersection is carried forward, so an
                    // intersection that splits into several pieces keeps just one.
                    intersection = clipped[0];
                    current = intersection;
                }
                result.Add(intersection);
                return result;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, regionsData);
                throw;
            }
        }

        /// <summary>
        /// Subtracts the second set of regions from the first one.
        /// </summary>
        /// <param name="first">
        /// Regions to subtract from.
        /// </param>
        /// <param name="second">
        /// Regions to subtract.
        /// </param>
        /// <returns>
        /// The regions resulting from the subtraction.
        /// </returns>
        static IList<RegionData> GetRegionsData(IList<RegionData> first, IList<RegionData> second)
        {
            try
            {
                // Both inputs are merged first so each subtracted region is applied once against
                // non-overlapping sources. Both input lists are changed in place.
                IList<RegionData> firstRegions = UniteRegions(first);
                IList<RegionData> secondRegions = UniteRegions(second);
                List<RegionData> result = new List<RegionData>();
                List<RegionData> clipped = new List<RegionData>();
                if (firstRegions != null)
                {
                    // Nothing to subtract, so the merged first regions are returned unchanged.
                    if (secondRegions == null)
                        return firstRegions;
                    for (int i = 0; i < firstRegions.Count; ++i)
                    {
                        // Each first region is cut by every second region in turn; every piece
                        // left by a cut is cut again by the later second regions.
                        List<RegionData> pieces = new List<RegionData>();
                        pieces.Add(firstRegions[i]);
                        for (int j = 0; j < secondRegions.Count; ++j)
                        {
                            List<RegionData> remaining = new List<RegionData>();
                            for (int k = 0; k < pieces.Count; ++k)
                            {
                                clipped = pieces[k].Clip(secondRegions[j], ClipOperation.Difference);
                                if (clipped != null)
                                    remaining.AddRange(clipped);
                                else
                                    remaining.Add(pieces[k]);
                            }
                            pieces = remaining;
                        }
                        // The pieces left after the last cut are the final remainder of this
                        // region; a fully covered region leaves none.
                        result.AddRange(pieces);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, first, second);
                throw;
            }
        }

        /// <summary>
        /// Converts polylines and texts into regions. Arcs and circles are skipped.
        /// </summary>
        /// <param name="shapes">
        /// List of shapes.
        /// </param>
        /// <returns>
        /// The regions built from the shapes.
        /// </returns>
        static IList<RegionData> GetRegionsData(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            try
            {
                List<RegionData> regions = new List<RegionData>();
                for (int index = 0;index<shapes.Count;++index)
                {
                    Ixtador.Framework.Shapes.IxtadorShape shape = shapes[index];
                    Ixtador.Framework.Shapes.IxtadorShapeType shapeType = shape.ShapeType;
                    switch (shapeType)
                    {
                        // Arcs and circles have no vertex list here, so they are left out of every
                        // boolean operation.
                        case Ixtador.Framework.Shapes.IxtadorShapeType.Arc:
                            continue;
                        case Ixtador.Framework.Shapes.IxtadorShapeType.Circle:
                            continue;
                        case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline:
                            Ixtador.Framework.Shapes.IxtadorPolyline polylineShape = (Ixtador.Framework.Shapes.IxtadorPolyline)shape;
                            RegionData region = new RegionData(null);
                            // Vertices are copied as given; the polyline's Closed flag is not
                            // checked, so an open polyline is treated as closed by the region.
                            for (int j = 0;j<polylineShape.Vertices.Count; ++j)
                            {
                                Ixtador.Framework.Shapes.IxtadorPoint polylineVertex = polylineShape.Vertices[j];
                                region.AddVertex(polylineVertex.X, polylineVertex.Y, 0.0, 0.0, 0);
                            }
                            regions.Add(region);
                            break;
                        case Ixtador.Framework.Shapes.IxtadorShapeType.Text:
                            // Text is exploded into polylines so each glyph contour becomes its
                            // own region; every result shape is cast to IxtadorPolyline, so any other
                            // exploded type throws.
                            Ixtador.Framework.Algorithms.ExplodeOption explodeOption = Ixtador.Framework.Algorithms.ExplodeOption.ExplodeByColor;
                            Ixtador.Framework.Algorithms.ShapeExplodeResult explodeResult = Ixtador.Framework.Algorithms.ShapeExploder.ExplodeShapes(shape, explodeOption, true,
                                2.7755E-10f);
                            for (int i = 0; i < explodeResult.ResultShapes.Count; ++i)
                            {
                                Ixtador.Framework.Shapes.IxtadorPolyline res = (Ixtador.Framework.Shapes.IxtadorPolyline)explodeResult.ResultShapes[i];
                                RegionData contour = new RegionData(null);
                                for (int j = 0;j< res.Vertices.Count; ++j)
                                {
                                    Ixtador.Framework.Shapes.IxtadorPoint polylineVertex = res.Vertices[j];
                                    contour.AddVertex(polylineVertex.X, polylineVertex.Y, 0.0, 0.0, 0);
                                }
                                regions.Add(contour);
                            }
                            break;
                    }
                    
                }
                return regions;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, shapes);
                throw;
            }
        }
        /// <summary>
        /// Converts each region to a closed polyline, narrowing coordinates from double to float;
        /// null regions are skipped and a null list yields an empty list.
        /// </summary>
        static IList<Ixtador.Framework.Shapes.IxtadorShape> GetShapesFromRegions(IList<RegionData> regionsData)
        {
            try
            {
                List<Ixtador.Framework.Shapes.IxtadorShape> shapes = new List<Ixtador.Framework.Shapes.IxtadorShape>();
                if (regionsData != null)
                {
                    for (int i = 0; i < regionsData.Count; ++i)
                    {
                        RegionData region = regionsData[i];
                        Ixtador.Framework.Shapes.IxtadorShape shape = null;
                        if (region != null)
                        {
                            // The vertex list is circular: the walk starts at the head and stops
                            // on returning to it, so a region with a null head throws here.
                            RegionVertexIterator vertIterator = region.m_verticesHead;
                            Ixtador.Framework.Shapes.IxtadorPolyline oneShape = (Ixtador.Framework.Shapes.IxtadorPolyline)ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Polyline);
                            do
                            {
                                Ixtador.Framework.Shapes.IxtadorPoint point = new Ixtador.Framework.Shapes.IxtadorPoint();
                                point.X = (float)vertIterator.X;
                                point.Y = (float)vertIterator.Y;
                                oneShape.Vertices.Add(point);
                                vertIterator = vertIterator.Next;
                            }
                            while (vertIterator != region.m_verticesHead);
                            oneShape.Closed = true;
                            shape = oneShape;
                            shapes.Add(shape);
                        }
                    }
                }
                return shapes;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, regionsData);
                throw;
            }
        }
        /// <summary>
        /// Returns null for an empty list, so callers of DoBooleanOperation must handle a null
        /// group.
        /// </summary>
        static Ixtador.Framework.Shapes.IxtadorGroup GenerateGroupFromShapes(IList<Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            try
            {
                Ixtador.Framework.Shapes.IxtadorGroup groupShape = null;
                if (shapes.Count > 0)
                {
                    groupShape = (Ixtador.Framework.Shapes.IxtadorGroup)Ixtador.Framework.Factory.ShapeFactory.CreateShape(Ixtador.Framework.Shapes.IxtadorShapeType.Group);
                    groupShape.AddShapes(shapes);
                }
                return groupShape;
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, shapes);
                throw;
            }
        }

        /// <summary>
        /// Performs the specified type of boolean operation on a set of shapes.
        /// </summary>
        /// <param name="first">
        /// List of shapes.
        /// </param>
        /// <param name="op">
        /// Boolean operation.
        /// </param>
        /// <returns>
        /// A group of shapes resulting from the boolean operation. 
        /// </returns>
        public static Ixtador.Framework.Shapes.IxtadorGroup DoBooleanOperation(IList<Ixtador.Framework.Shapes.IxtadorShape> first, BooleanOperationType op)
        {
            try
            {
                // Shapes are turned into regions, combined, turned back into closed polylines, and
                // grouped; an intersection with no common area gives null regions, an empty shape
                // list and a null group.
                return GenerateGroupFromShapes(GetShapesFromRegions(GetRegionsData(GetRegionsData(first), op)));

            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, first, op);
                throw;
            }
        }

        /// <summary>
        /// Subtracts the second set of shapes from the first one.
        /// </summary>
        /// <param name="first">
        /// Shapes to subtract from.
        /// </param>
        /// <param name="second">
        /// Shapes to subtract.
        /// </param>
        /// <returns>
        /// A group of shapes resulting from the subtraction. 
        /// </returns>
        public static Ixtador.Framework.Shapes.IxtadorGroup DoBooleanOperation(IList<Ixtador.Framework.Shapes.IxtadorShape> first, IList<Ixtador.Framework.Shapes.IxtadorShape> second)
        {
            IList<RegionData> data = null;
            try
            {

                // Regions are built for both inputs before subtracting; data is kept outside the
                // try block so it can be logged if the subtraction fails.
                IList<RegionData> firstList = GetRegionsData(first);
                data = GetRegionsData(second);

                return GenerateGroupFromShapes(GetShapesFromRegions(GetRegionsData(firstList, data)));
            }
            catch (Exception ex)
            {
                NemoUtils.LogException(ex, first, second, data);
                throw;
            }
        }
    }
}
