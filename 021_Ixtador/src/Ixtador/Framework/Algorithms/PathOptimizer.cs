using System.Collections.Generic;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Static-only orderer that arranges shapes into a short travel path by a greedy nearest-end
    /// search over a 2D tree of shape start and end points.
    /// </summary>
    public sealed class PathOptimizer
    {
        /// <summary>
        /// Not meant to be instantiated. All entry points are static.
        /// </summary>
        private PathOptimizer() { }
        /// <summary>
        /// Builds the tree with two elements per shape, one for each end, linked as partners.
        /// </summary>
        private static global::Ixtador.Framework.DataStructures.TwoDTree BuildTree(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            var val = global::A.EYE.A();
            using (var enumerator = global::A.DYE.A(shapeDetailList))
            {
                while (global::A.DE.A(enumerator))
                {
                    var shapeDetial = global::A.CYE.A(enumerator);
                    var item1 = new TreeElement(global::A.BYE.A(shapeDetial), shapeDetial, (PointType)global::A.ID.A(52328));
                    var item2 = new TreeElement(global::A.AYE.A(shapeDetial), shapeDetial, (PointType)global::A.ID.A(52332));
                    // Linking the two ends of a shape lets code that holds only one end mark the
                    // whole shape visited, so a shape is never picked a second time through its
                    // other end.
                    item1.Partner = item2;
                    item2.Partner = item1;
                    global::A.ZXE.A(val, item1);
                    global::A.ZXE.A(val, item2);
                    // Fills the caller's shapes list as a side effect, in input order, while the
                    // tree is built.
                    global::A.SL.A(shapes, global::A.YXE.A(shapeDetial));
                }
            }
            return val;
        }
        /// <summary>
        /// Returns the nearest unvisited allowed end point within searchRadius of the given point,
        /// together with how it connects to the previous shape.
        /// </summary>
        private static ClosestElement FindClosestElement(global::Ixtador.Framework.DataStructures.TwoDTree tree, PathOptimizerShapeDetail shapeDetail, global::Ixtador.Framework.Shapes.IxtadorPoint point, PointType pointType, float searchRadius)
        {
            ClosestElement result;
            result = default(ClosestElement);
            PathOptimizerShapeDetail closestShape = global::A.JYE.A();
            var found = global::A.ID.A(52336) != 0;
            TreeElement closest = null;
            float distance;
            // Start value for the running minimum. Any real distance must be smaller than it for a
            // candidate to be taken.
            float minDistance = global::A.ID.goc(52340);
            global::Ixtador.Framework.DataStructures.ITwoDTreeElement[] elements = global::A.IYE.A(tree, global::A.FI.A(point), global::A.DI.A(point), searchRadius);
            for (var i = global::A.ID.A(52344); i < elements.Length; i += global::A.ID.A(52356))
            {
                var element = (TreeElement)elements[i];
                if (!element.IsVisited)
                {
                    var candidate = element.ShapeDetail;
                    // An end point is a candidate only when its shape passes this check or the
                    // point is not of the excluded type, so a shape that fails the check can only
                    // be entered from one of its ends.
                    if (global::A.HYE.A(candidate) || (int)element.PointType != global::A.ID.A(52348))
                    {
                        distance = global::A.QN.A(point, global::A.GYE.A(element), global::A.FYE.A(element));
                        if (distance < minDistance)
                        {
                            closest = element;
                            closestShape = candidate;
                            minDistance = distance;
                            found = global::A.ID.A(52352) != 0;
                        }
                    }
                }
            }
            // The tree query and the distance limit are both bounded by searchRadius, so a hit
            // found at or beyond the radius still counts as not found. The default struct has
            // Found false, and callers must check Found before reading Element.
            if (found && minDistance < searchRadius)
            {
                var connection = (ConnectionType)global::A.ID.A(52360);
                // The connection records which end of the previous shape (pointType) meets which
                // end of the candidate. The caller uses it both to choose the next search
                // direction and to decide whether the candidate must be passed to the flagging
                // call before it is added.
                if (pointType == PointType.Start && closest.PointType == PointType.Start)
                {
                    connection = (ConnectionType)global::A.ID.A(52364);
                }
                else if (pointType == PointType.Start && (int)closest.PointType == global::A.ID.A(52368))
                {
                    connection = (ConnectionType)global::A.ID.A(52372);
                }
                else if ((int)pointType == global::A.ID.A(52376) && closest.PointType == PointType.Start)
                {
                    connection = (ConnectionType)global::A.ID.A(52380);
                }
                else if ((int)pointType == global::A.ID.A(52384) && (int)closest.PointType == global::A.ID.A(52388))
                {
                    connection = (ConnectionType)global::A.ID.A(52392);
                }
                result = new ClosestElement(shapeDetail, closestShape, closest, connection, minDistance, global::A.ID.A(52396) != 0);
            }
            return result;
        }
        private static global::System.Collections.Generic.List<global::Ixtador.Framework.Shapes.IxtadorShape> GetShapes(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList)
        {
            var val = global::A.YL.A();
            using (var enumerator = global::A.DYE.A(shapeDetailList))
            {
                while (global::A.DE.A(enumerator))
                {
                    var shapeDetial = global::A.CYE.A(enumerator);
                    global::A.SL.A(val, global::A.YXE.A(shapeDetial));
                }
            }
            return val;
        }
        /// <summary>
        /// Appends the ordered shapes of one list to result, starting from the end point nearest
        /// startPoint.
        /// </summary>
        private static void SortSection(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::Ixtador.Framework.Shapes.IxtadorPoint startPoint, float searchRadius, global::System.Collections.Generic.List<PathOptimizerShapeDetail> result)
        {
            // Only a list above this size builds a tree and runs the nearest-end search. The
            // smaller-list branch below adds one item taken directly from the list, with no
            // search.
            if (global::A.MYE.A(shapeDetailList) > global::A.ID.A(52400))
            {
                var shapes = global::A.YL.A();
                var tree = PathOptimizer.BuildTree(shapeDetailList, shapes);
                var found = global::A.ID.A(52408) != 0;
                float distance;
                float minDistance = global::A.ID.goc(52412);
                PathOptimizerShapeDetail current = global::A.JYE.A();
                global::Ixtador.Framework.DataStructures.ITwoDTreeElement[] elements = global::A.IYE.A(tree, global::A.FI.A(startPoint), global::A.DI.A(startPoint), searchRadius);
                // Searches start from a fraction of the full radius and widen step by step, so
                // nearby shapes are found with small, cheap tree queries.
                float initialRadius = searchRadius / global::A.ID.goc(52416);
                TreeElement closest = null;
                for (var i = global::A.ID.A(52420); i < elements.Length; i += global::A.ID.A(52432))
                {
                    var element = (TreeElement)elements[i];
                    if (!element.IsVisited)
                    {
                        if (!global::A.HYE.A(element.ShapeDetail))
                        {
                            // Mirrors the rule in FindClosestElement: when the shape fails the
                            // check, one of its end points is skipped, so the first shape cannot
                            // be entered from that end.
                            if ((int)element.PointType == global::A.ID.A(52424))
                                continue;
                        }
                        distance = global::A.QN.A(startPoint, global::A.GYE.A(element), global::A.FYE.A(element));
                        if (distance < minDistance)
                        {
                            closest = element;
                            current = element.ShapeDetail;
                            minDistance = distance;
                            found = global::A.ID.A(52428) != 0;
                        }
                    }
                }
                var searchAgain = global::A.ID.A(52436) != 0;
                var direction = (SearchDirection)global::A.ID.A(52440);
                if (found)
                {
                    // Both end points of the chosen first shape are marked visited so later
                    // searches cannot return to it.
                    closest.IsVisited = global::A.ID.A(52444) != 0;
                    closest.Partner.IsVisited = global::A.ID.A(52448) != 0;
                    // Reaching the first shape at its start keeps its orientation. Reaching it at
                    // its end sends it through the flagging call, and the direction records which
                    // end the path will leave from.
                    if (closest.PointType == PointType.Start)
                    {
                        direction = (SearchDirection)global::A.ID.A(52452);
                    }
                    else
                    {
                        direction = (SearchDirection)global::A.ID.A(52456);
                        global::A.NYE.A(current, global::A.ID.A(52460) != 0);
                    }
                    global::A.KYE.A(result, current);
                    searchAgain = global::A.ID.A(52464) != 0;
                }
                while (searchAgain)
                {
                    var previous = current;
                    searchAgain = global::A.ID.A(52468) != 0;
                    float radius = initialRadius;
                    // Both ends are read once from the shape just placed. The inner loop searches
                    // from whichever end the current direction points to, and the flagging call
                    // may have changed the shape's orientation before this point.
                    var previousStart = global::A.BYE.A(previous);
                    var previousEnd = global::A.AYE.A(previous);
                    // Widening search. Each pass queries the tree with a growing radius until an
                    // unvisited end is found, which sets searchAgain and restarts the outer loop
                    // from the new shape. If no end is found even at the largest radius, the break
                    // leaves searchAgain false and the outer loop ends.
                    while (!searchAgain)
                    {
                        if ((int)direction == global::A.ID.A(52472))
                        {
                            var next = PathOptimizer.FindClosestElement(tree, previous, previousEnd, (PointType)global::A.ID.A(52476), radius);
                            if (next.Found)
                            {
                                if ((int)next.Connection == global::A.ID.A(52480))
                                {
                                    direction = (SearchDirection)global::A.ID.A(52484);
                                    global::A.KYE.A(result, next.ShapeDetail);
                                }
                                else if ((int)next.Connection == global::A.ID.A(52488))
                                {
                                    direction = (SearchDirection)global::A.ID.A(52492);
                                    global::A.NYE.A(next.ShapeDetail, global::A.ID.A(52496) != 0);
                                    global::A.KYE.A(result, next.ShapeDetail);
                                }
                                current = next.ShapeDetail;
                                // The shape's own end and its partner are both marked visited
                                // here, after the connection type has already been read.
                                next.Element.IsVisited = global::A.ID.A(52500) != 0;
                                next.Element.Partner.IsVisited = global::A.ID.A(52504) != 0;
                                searchAgain = global::A.ID.A(52508) != 0;
                            }
                        }
                        else if ((int)direction == global::A.ID.A(52512))
                        {
                            var next = PathOptimizer.FindClosestElement(tree, previous, previousStart, (PointType)global::A.ID.A(52516), radius);
                            if (next.Found)
                            {
                                if (next.Connection == ConnectionType.StartToStart)
                                {
                                    direction = (SearchDirection)global::A.ID.A(52520);
                                    global::A.KYE.A(result, next.ShapeDetail);
                                }
                                else if ((int)next.Connection == global::A.ID.A(52524))
                                {
                                    direction = (SearchDirection)global::A.ID.A(52528);
                                    global::A.NYE.A(next.ShapeDetail, global::A.ID.A(52532) != 0);
                                    global::A.KYE.A(result, next.ShapeDetail);
                                }
                                current = next.ShapeDetail;
                                next.Element.IsVisited = global::A.ID.A(52536) != 0;
                                next.Element.Partner.IsVisited = global::A.ID.A(52540) != 0;
                                searchAgain = global::A.ID.A(52544) != 0;
                            }
                        }
                        // The cap is checked after the search, so the last radius tried is the
                        // first one at or above the cap. Growth is geometric, so the number of
                        // passes grows only with the logarithm of the cap divided by
                        // initialRadius.
                        if (radius >= searchRadius * global::A.ID.goc(52548))
                            break;
                        radius *= global::A.ID.goc(52552);
                    }
                }
            }
            else if (global::A.MYE.A(shapeDetailList) == global::A.ID.A(52556))
            {
                global::A.KYE.A(result, global::A.LYE.A(shapeDetailList, global::A.ID.A(52560)));
            }
        }
        /// <summary>
        /// Splits shapes by which boundary rectangle holds their start point.
        /// </summary>
        private static global::System.Collections.Generic.IList<global::System.Collections.Generic.List<PathOptimizerShapeDetail>> SplitIntoSections(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::System.Collections.Generic.IList<global::Ixtador.Framework.Shapes.IxtadorRectangle> sectionBoundaryList)
        {
            var val = global::A.TYE.A();
            // One empty list is created per boundary, so section indexes match boundary indexes
            // even when a section stays empty.
            for (var i = global::A.ID.A(52564); i < global::A.OYE.A(sectionBoundaryList); i += global::A.ID.A(52568))
            {
                global::A.RYE.A(val, global::A.SYE.A());
            }

            // Each shape goes to the first section whose rectangle contains its start point. A
            // shape whose start lies in no rectangle is placed in no section and does not appear
            // in the sectioned result.
            using (var enumerator = global::A.DYE.A(shapeDetailList))
            {
                while (global::A.DE.A(enumerator))
                {
                    var shapeDetial = global::A.CYE.A(enumerator);
                    var startPoint = global::A.BYE.A(shapeDetial);
                    var index = global::A.ID.A(52572);
                    while (index < global::A.OYE.A(sectionBoundaryList))
                    {
                        var boundary = global::A.QYE.A(sectionBoundaryList, index);
                        if (PathOptimizer.IsInside(startPoint, boundary))
                        {
                            global::A.KYE.A(global::A.PYE.A(val, index), shapeDetial);
                            break;
                        }
                        index += global::A.ID.A(52576);
                    }
                }
            }
            return val;
        }
        private static bool IsInside(global::Ixtador.Framework.Shapes.IxtadorPoint point, global::Ixtador.Framework.Shapes.IxtadorRectangle rectangle)
        {
            // The test is inclusive on all four edges, so a point lying exactly on a shared edge
            // goes to the earlier section in the boundary list.
            if (global::A.FI.A(point) >= global::A.FI.A(global::A.UI.A(rectangle)) && global::A.FI.A(point) <= global::A.FI.A(global::A.TI.A(rectangle)) && global::A.DI.A(point) >= global::A.DI.A(global::A.UI.A(rectangle)) && global::A.DI.A(point) <= global::A.DI.A(global::A.TI.A(rectangle)))
                return global::A.ID.A(52580) != 0;
            else
                return global::A.ID.A(52584) != 0;
        }
        /// <summary>
        /// Sorts each section in boundary order and concatenates the results.
        /// </summary>
        private static global::System.Collections.Generic.IList<PathOptimizerShapeDetail> SortBySections(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::System.Collections.Generic.IList<global::Ixtador.Framework.Shapes.IxtadorRectangle> sectionBoundaryList, float tolerancePercentage, SortDirection sortDirection, global::Ixtador.Framework.Shapes.IxtadorPoint startPoint, float searchRadius)
        {
            var val = global::A.SYE.A();
            using (var enumerator = global::A.YYE.A(PathOptimizer.SplitIntoSections(shapeDetailList, sectionBoundaryList)))
            {
                while (global::A.DE.A(enumerator))
                {
                    var list = global::A.XYE.A(enumerator);
                    var val1 = global::A.SYE.A();
                    // Every section is searched with the full search radius, not a radius sized to
                    // the section.
                    PathOptimizer.SortSection(list, startPoint, searchRadius, val1);
                    global::A.WYE.A(val, val1);
                    // The last shape's end point becomes the start for the next section, so each
                    // section continues from where the previous one stopped. An empty section
                    // leaves the start point unchanged.
                    if (global::A.VYE.A(val1) > global::A.ID.A(52588))
                        global::A.VP.A(startPoint, global::A.AYE.A(global::A.UYE.A(val1, global::A.VYE.A(val1) - global::A.ID.A(52592))));
                }
            }
            return val;
        }
        /// <summary>
        ///     Method to get the closest path for a list of PathOptimizerShapeDetail objects.
        ///     The path is closest based on the number of borders and the distance of borders from the previous items.
        /// </summary>
        /// <remarks>
        ///     The algorithm goes over the entire list within O(n^2) time. The algorithm used will
        ///     sort the list byt a scaled version of a 2D Tree. A 2D tree is a tree where the left and right sub-trees are split
        ///     by either the X or Y value of a point data structure. The split alternates with each level of the tree. In this scenerio,
        ///     the border line start and end points are used widely. In a 2D tree, the end points are added in the tree structure
        ///     and the closest leaf node can be found within relatively O(n*log(n)).
        ///     Once the minimal distance is found, the item is removed from the tree and closest item to that positio is searched.
        ///     This process continous until all items have been included in the result list. This technique will only yield an estimation
        ///     to minimal path problem since it is based on closest searches, but will still perform extremely fast.
        /// </remarks>
        /// <param name="shapeDetailList">Standard PathOptimizerShapeDetail list</param>
        /// <returns>Closest path sorted list of PathOptimizerShapeDetail objects</returns>
        public static global::System.Collections.Generic.IList<PathOptimizerShapeDetail> FindClosestPath(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList)
        {
            var val = global::A.SYE.A();
            var point = global::A.XP.A(global::A.ID.goc(52596), global::A.ID.goc(52600));
            var rect = global::A.WI.A();
            // Nothing is sorted unless a bounding rectangle can be obtained for the shapes.
            // Otherwise the result is an empty list.
            if (global::A.XL.A(PathOptimizer.GetShapes(shapeDetailList), rect))
            {
                // The radius is the diagonal of the bounding rectangle, so one query can reach any
                // end point in the layout. For example, a 30 by 40 box gives a radius of 50.
                float num = (float)global::A.TP.A(global::A.EW.A(rect) * global::A.EW.A(rect) + global::A.DW.A(rect) * global::A.DW.A(rect));
                // With no start point given, the search begins at a corner of the bounding
                // rectangle taken from the rect.
                global::A.VP.A(point, global::A.VZ.A(rect));
                PathOptimizer.SortSection(shapeDetailList, point, num, val);
            }
            return val;
        }
        /// <summary>
        ///     Method to get the closest path for a list of PathOptimizerShapeDetail objects from a defined start point.
        ///     The path is closest based on the number of borders and the distance of borders from the previous items.
        /// </summary>
        /// <remarks>
        ///     The algorithm goes over the entire list within O(n^2) time. The algorithm used will
        ///     sort the list byt a scaled version of a 2D Tree. A 2D tree is a tree where the left and right sub-trees are split
        ///     by either the X or Y value of a point data structure. The split alternates with each level of the tree. In this scenerio,
        ///     the border line start and end points are used widely. In a 2D tree, the end points are added in the tree structure
        ///     and the closest leaf node can be found within relatively O(n*log(n)).
        ///     Once the minimal distance is found, the item is removed from the tree and closest item to that positio is searched.
        ///     This process continous until all items have been included in the result list. This technique will only yield an estimation
        ///     to minimal path problem since it is based on closest searches, but will still perform extremely fast.
        /// </remarks>
        /// <param name="shapeDetailList">Standard PathOptimizerShapeDetail list</param>
        /// <returns>Closest path sorted list of PathOptimizerShapeDetail objects</returns>
        public static global::System.Collections.Generic.IList<PathOptimizerShapeDetail> FindClosestPath(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::Ixtador.Framework.Shapes.IxtadorPoint optimizationStartPoint)
        {
            var val = global::A.SYE.A();
            var point = global::A.XP.A(global::A.ID.goc(52604), global::A.ID.goc(52608));
            var rect = global::A.WI.A();
            if (global::A.XL.A(PathOptimizer.GetShapes(shapeDetailList), rect))
            {
                var num = (float)global::A.TP.A(global::A.EW.A(rect) * global::A.EW.A(rect) + global::A.DW.A(rect) * global::A.DW.A(rect));
                // A null start point falls back to the bounding rectangle's corner. Otherwise the
                // given point is used.
                if (optimizationStartPoint == null)
                {
                    global::A.VP.A(point, global::A.VZ.A(rect));
                }
                else
                {
                    global::A.VP.A(point, optimizationStartPoint);
                }
                PathOptimizer.SortSection(shapeDetailList, point, num, val);
            }
            return val;
        }
        /// <summary>
        ///     Method to get the closest path for a list of PathOptimizerShapeDetail objects from a defined start point.
        ///     The path is closest based on the number of borders and the distance of borders from the previous items.
        /// </summary>
        /// <remarks>
        ///     The algorithm goes over the entire list within O(n^2) time. The algorithm used will
        ///     sort the list byt a scaled version of a 2D Tree. A 2D tree is a tree where the left and right sub-trees are split
        ///     by either the X or Y value of a point data structure. The split alternates with each level of the tree. In this scenerio,
        ///     the border line start and end points are used widely. In a 2D tree, the end points are added in the tree structure
        ///     and the closest leaf node can be found within relatively O(n*log(n)).
        ///     Once the minimal distance is found, the item is removed from the tree and closest item to that positio is searched.
        ///     This process continous until all items have been included in the result list. This technique will only yield an estimation
        ///     to minimal path problem since it is based on closest searches, but will still perform extremely fast.
        /// </remarks>
        /// <param name="shapeDetailList">Standard PathOptimizerShapeDetail list</param>
        /// <returns>Closest path sorted list of PathOptimizerShapeDetail objects</returns>
        public static global::System.Collections.Generic.IList<PathOptimizerShapeDetail> FindClosestPath(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, float tolerancePercentage, SortDirection sortDirection, global::Ixtador.Framework.Shapes.IxtadorPoint optimizationStartPoint)
        {
            global::System.Collections.Generic.IList<PathOptimizerShapeDetail> result = global::A.SYE.A();
            // The tolerance percentage must lie inside this range. Any value outside it returns an
            // empty list without sorting.
            if (tolerancePercentage > global::A.ID.goc(52612) && tolerancePercentage <= global::A.ID.goc(52616))
            {
                var val = global::A.WI.A();
                var shapes = PathOptimizer.GetShapes(shapeDetailList);
                var point = global::A.PL.A();
                if (global::A.XL.A(shapes, val))
                {
                    var num = (float)global::A.TP.A(global::A.EW.A(val) * global::A.EW.A(val) + global::A.DW.A(val) * global::A.DW.A(val));
                    if (optimizationStartPoint == null)
                    {
                        global::A.VP.A(point, global::A.VZ.A(val));
                    }
                    else
                    {
                        global::A.VP.A(point, optimizationStartPoint);
                    }
                    // Section rectangles are derived from the overall bounds using the tolerance
                    // and sort direction, and SortBySections then works through them in the order
                    // they are returned.
                    var rects = global::A.ZYE.A(val, tolerancePercentage, sortDirection);
                    result = PathOptimizer.SortBySections(shapeDetailList, rects, tolerancePercentage, sortDirection, point, num);
                }
            }
            return result;
        }
        /// <summary>
        ///     Method to get the closest path for a list of PathOptimizerShapeDetail objects from a sectional level.
        /// </summary>
        /// <remarks>
        ///     The algorithm goes over the sectioned list of shapeDetails and applies the single sort implmentation over each section.
        /// </remarks>
        /// <param name="shapeDetailList">Shape details sorted by section.</param>
        /// <returns>Closest path sorted list of PathOptimizerShapeDetail objects</returns>
        public static global::System.Collections.Generic.IList<PathOptimizerShapeDetail> FindClosestPath(global::System.Collections.Generic.IList<PathOptimizerShapeDetail> shapeDetailList, global::System.Collections.Generic.IList<global::Ixtador.Framework.Shapes.IxtadorRectangle> sectionBoundaryList, global::Ixtador.Framework.Shapes.IxtadorRectangle shapeListFulllBoundary, float tolerancePercentage, SortDirection sortDirection, global::Ixtador.Framework.Shapes.IxtadorPoint optimizationStartPoint)
        {
            global::System.Collections.Generic.IList<PathOptimizerShapeDetail> result = global::A.SYE.A();
            // Requires a non-empty boundary list and a tolerance inside the accepted range. A null
            // full boundary also yields an empty list, because the search radius and the default
            // start are both taken from it.
            if (global::A.OYE.A(sectionBoundaryList) > global::A.ID.A(52620) && tolerancePercentage > global::A.ID.goc(52624) && tolerancePercentage <= global::A.ID.goc(52628))
            {
                var point = global::A.PL.A();
                if (shapeListFulllBoundary != null)
                {
                    // The diagonal of the full boundary, not of any single section, is used as the
                    // radius for every section.
                    float num = (float)global::A.TP.A(global::A.EW.A(shapeListFulllBoundary) * global::A.EW.A(shapeListFulllBoundary) + global::A.DW.A(shapeListFulllBoundary) * global::A.DW.A(shapeListFulllBoundary));
                    if (optimizationStartPoint == null)
                    {
                        global::A.VP.A(point, global::A.VZ.A(shapeListFulllBoundary));
                    }
                    else
                    {
                        global::A.VP.A(point, optimizationStartPoint);
                    }
                    result = PathOptimizer.SortBySections(shapeDetailList, sectionBoundaryList, tolerancePercentage, sortDirection, point, num);
                }
            }
            return result;
        }
        /// <summary>
        /// One end point of a shape as stored in the tree. Partner is the other end of the same
        /// shape, and IsVisited is shared by convention because both ends are always marked
        /// together.
        /// </summary>
        private class TreeElement : global::Ixtador.Framework.DataStructures.ITwoDTreeElement
        {
            private PathOptimizerShapeDetail shapeDetail;
            private TreeElement partner;
            private PointType pointType;
            private float x;
            private float y;
            private bool isVisited;

            public TreeElement(global::Ixtador.Framework.Shapes.IxtadorPoint point, PathOptimizerShapeDetail shapeDetail, PointType pointType)
            {
                this.x = global::A.FI.A(point);
                this.y = global::A.DI.A(point);
                this.shapeDetail = shapeDetail;
                this.pointType = pointType;
            }

            public TreeElement Partner
            {
                get
                {
                    return this.partner;
                }
                set
                {
                    this.partner = value;
                }
            }

            public PathOptimizerShapeDetail ShapeDetail
            {
                get
                {
                    return this.shapeDetail;
                }
            }

            public PointType PointType
            {
                get
                {
                    return this.pointType;
                }
            }

            public bool IsVisited
            {
                get
                {
                    return this.isVisited;
                }
                set
                {
                    this.isVisited = value;
                }
            }

            public float X
            {
                get
                {
                    return this.x;
                }
            }

            public float Y
            {
                get
                {
                    return this.y;
                }
            }
        }

        /// <summary>
        /// Result of a nearest-end search. The default value means nothing was found.
        /// </summary>
        private struct ClosestElement
        {
            private PathOptimizerShapeDetail sourceShapeDetail;
            private PathOptimizerShapeDetail shapeDetail;
            private ConnectionType connection;
            private bool found;
            private float distance;
            private TreeElement element;

            public ClosestElement(PathOptimizerShapeDetail sourceShapeDetail, PathOptimizerShapeDetail shapeDetail, TreeElement element, ConnectionType connection, float distance, bool found)
            {
                this.sourceShapeDetail = sourceShapeDetail;
                this.shapeDetail = shapeDetail;
                this.connection = connection;
                this.found = found;
                this.distance = distance;
                this.element = element;
            }

            public PathOptimizerShapeDetail ShapeDetail
            {
                get
                {
                    return this.shapeDetail;
                }
            }

            public ConnectionType Connection
            {
                get
                {
                    return this.connection;
                }
            }

            public bool Found
            {
                get
                {
                    return this.found;
                }
            }

            public TreeElement Element
            {
                get
                {
                    return this.element;
                }
            }
        }
        private enum PointType
        {
            Start,
            End
        }

        private enum ConnectionType
        {
            StartToStart,
            StartToEnd,
            EndToStart,
            EndToEnd
        }

        /// <summary>
        /// The direction decides which end of the current shape the next search starts from.
        /// </summary>
        private enum SearchDirection
        {
            None,
            Forward,
            Backward
        }
    }
}
