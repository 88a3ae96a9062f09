using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Contains custom algorithms for manipulating lists of drawable shapes
    /// </summary>
    public class PathOptimizeUtil
    {
        // The whole extent as one section, so the start point is a corner of the shapes' whole
        // boundary (004's path optimize operation starts with the same 100 percent).
        private const float WholeExtentPercentage = 100F;

        /// <summary>
        /// Uses a for path optimizing algorithm to change the cutting order such that the 
        /// distance between shapes is minimized.
        /// </summary>
        /// <param name="shapeList">list of shapes to be optimized</param>
        /// <param name="sortDirection">preferred sort direction when calculating the best path between two shapes</param>
        /// <param name="startLocationStyle">the reference position of the first shape (any one corner of the bounding box of the shape)</param>
        /// <param name="documentUnits">the document units that are applicable to the shape list</param>
        /// <returns>An ordered list of shapes that minimizes the distance between shapes</returns>
        public static IList<IxtadorShape> FindOptimizedPaths(IList<IxtadorShape> shapeList, SortDirection sortDirection, ReferencePositionStyle startLocationStyle, Unit documentUnits)
        {
            IxtadorRectangle referenceRect = new IxtadorRectangle();
            IxtadorRectangle boundary = new IxtadorRectangle();
            IxtadorPoint startPoint = new IxtadorPoint(0, 0, 0);
            // If no boundary is found for the list, the start point stays at the origin (0, 0, 0)
            // and ordering starts from there.
            if (ShapeUtil.Boundary(shapeList, boundary))
            {
                // The start point is one corner of the job's outline, chosen by the reference
                // style and the preferred sort direction.
                startPoint = ShapeUtil.CalculateStartLocation(boundary,
                                                   WholeExtentPercentage,
                                                   sortDirection,
                                                   startLocationStyle,
                                                   referenceRect);
            }
            // Both overloads share the same ordering logic; this one only turns a corner choice
            // into a concrete start point.
            return FindOptimizedPaths(shapeList, sortDirection, startPoint, documentUnits);
        }

        /// <summary>
        /// Uses a for path optimizing algorithm to change the cutting order such that the 
        /// distance between shapes is minimized.
        /// </summary>
        /// <param name="shapeList">list of shapes to be optimized</param>
        /// <param name="sortDirection">preferred sort direction when calculating the best path between two shapes</param>
        /// <param name="startPoint">the startpoint from which the shapes are to be optimized.</param>
        /// <param name="documentUnits">the document units that are applicable to the shape list</param>
        /// <returns>An ordered list of shapes that minimizes the distance between shapes</returns>
        public static IList<IxtadorShape> FindOptimizedPaths(IList<IxtadorShape> shapeList, SortDirection sortDirection, IxtadorPoint startPoint, Unit documentUnits)
        {
            //shapeDetailList will contain the coordinates of the start and end points of each shape as well as
            //a reference number that can be used to relate back to the shapeList
            List<PathOptimizerShapeDetail> shapeDetailList = new List<PathOptimizerShapeDetail>();
            //this group of shapes contains shapes that don't need optimizing but need to be cut first (such as open paths for marking with CO2)
            IList<IxtadorShape> doNotOptimize = new List<IxtadorShape>();
            //we'll need to chop shapes up into segments smaller than TSP_MAX_DISTANCE so create a clone that we can mess with
            foreach (IxtadorShape currentShape in shapeList)
            {
                // Each shape is cloned before it is handed on, so splitting it into segments does
                // not change the shapes in the caller's list.
                A.ShapeGeometryUtil.CollectPathOptimizerDetails(currentShape.Clone(), documentUnits, true, shapeDetailList, doNotOptimize);
            }

            //this where all of the magic takes place
            IList<PathOptimizerShapeDetail> reorderedShapes = PathOptimizer.FindClosestPath(shapeDetailList, WholeExtentPercentage, sortDirection, startPoint);

            // The shapes left out of the optimization come first, so they are cut before the
            // optimized ones.
            List<IxtadorShape> optimizedShapes = new List<IxtadorShape>(doNotOptimize);

            //the reorderedShapes list could contain reversed paths which may have an adverse affect on the cutting order
            //this loop reverses each shape whose path was reversed by the optimizer
            for (int i = 0; i < reorderedShapes.Count; i += 1)
            {
                // Reordered entries refer back to shapes, and the shape taken here is the one
                // produced during vertex collection.
                IxtadorShape currentShape = reorderedShapes[i].Shape;
                // The optimizer may traverse a path from its end to its start to shorten travel,
                // so the shape must be reversed to match that direction.
                if (reorderedShapes[i].ShapeReversed)
                {
                    // do not override the style of the shape, using FlipLineOrientation override the style.
                    currentShape = A.ShapeGeometryUtil.ReverseShape(currentShape);
                }
                // Output order follows the optimizer's order exactly, one shape per reordered
                // entry.
                optimizedShapes.Add(currentShape);
            }
            return optimizedShapes;
        }
    }
}
