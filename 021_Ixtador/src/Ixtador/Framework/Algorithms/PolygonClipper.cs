/*
 * Turns lists of IxtadorPolyline outlines into Polygon rings, folds them together with
 * Polygon.Clip, and turns the resulting chain of contours back into closed polylines. Single-list
 * calls handle only Union and Intersection, and two-list calls only DifferenceAB and DifferenceBA;
 * any other operation gives an empty list. For the differences, list A is first reduced by
 * intersecting its members and list B by uniting them, and the two results are then clipped.
 * Because Clip changes the polygons it is given, each polygon is built fresh from its polyline.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Customize;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Provides an algorithm to clip along a polybyline path.
    /// </summary>
    sealed public class PolygonClipper
    {
        //~ Field ............................................................
        /// <summary>
        /// Private constructor to avoid any insertion instances
        /// </summary>
        private PolygonClipper() { }

        //~ Methods ..........................................................
        /// <summary>
        /// Create clipped polyline using than polygon clip algorithm.
        /// </summary>
        /// <param name="polylineList">A list of polylines to combine to clip.</param>
        /// <param name="clippingType">Type of clipping.</param>
        /// <returns>List of polylines that selected areas based on clipping type (Single polyline use Intersection or Union).</returns>
        public static IList<IxtadorPolyline> PolygonClip(IList<IxtadorPolyline> polylineList, ClipOperation clippingType)
        {
            // Stays empty when the operation is not handled here or the clip returns null.
            IList<IxtadorPolyline> retval = new List<IxtadorPolyline>();
            Polygon polygon = null;
            if (clippingType == ClipOperation.Union || clippingType == ClipOperation.Intersection)
            {
                polygon = _PolyClip(polylineList, clippingType);
            }

            if (polygon != null)
                retval = _CreatePolylineIListFromPolygon(polygon);

            return retval;
        }
        /// <summary>
        /// Create clipped polyline using than polygon clip algorithm.
        /// </summary>
        /// <param name="polylineListA">A list of polylines to combine to clip.</param>
        /// <param name="polylineListB">B list of polylines to combine to clip.</param>
        /// <param name="clippingType">Type of clipping.</param>
        /// <returns>List of polylines that selected areas based on clipping type.</returns>
        public static IList<IxtadorPolyline> PolygonClip(IList<IxtadorPolyline> polylineListA, IList<IxtadorPolyline> polylineListB, ClipOperation clippingType)
        {
            IList<IxtadorPolyline> retval = new List<IxtadorPolyline>();
            Polygon polygon = null;
            if (clippingType == ClipOperation.DifferenceAB || clippingType == ClipOperation.DifferenceBA)
            {
                polygon = _PolyClip(polylineListA, polylineListB, clippingType);
            }

            if (polygon != null)
                retval = _CreatePolylineIListFromPolygon(polygon);

            return retval;
        }
        /// <summary>
        /// Folds the list left to right: the running result is clipped by each next polygon, and
        /// the fold stops with null as soon as a clip returns null, for example under Union when
        /// the first two outlines never cross.
        /// </summary>
        private static Polygon _PolyClip(IList<IxtadorPolyline> polylineList, ClipOperation clippingType)
        {
            Polygon polylineClip = null;
            if (clippingType == ClipOperation.Intersection)
            {
                
                // Index 0 is read without a check, so the list must hold at least one polyline.
                polylineClip = _CreatePolygonFromPolyline(polylineList[0]);
                int count;
                for (count = 1; count < polylineList.Count; count += 1)
                {
                    Polygon tempClip = _CreatePolygonFromPolyline(polylineList[count]);
                    polylineClip = polylineClip.Clip(tempClip, clippingType);
                    if (polylineClip == null)
                        break;
                }
            }
            else
            {
                polylineClip = _CreatePolygonFromPolyline(polylineList[0]);
                int count = 1;
                while (count < polylineList.Count)
                {
                    Polygon tempClip = _CreatePolygonFromPolyline(polylineList[count]);
                    // A null result (outlines that do not cross) gives no union.
                    polylineClip = polylineClip.Clip(tempClip, clippingType);
                    if (polylineClip == null)
                        break;
                    count += 1;

                }
            }
            return polylineClip;
        }
         
        private static Polygon _PolyClip(IList<IxtadorPolyline> polylineListA, IList<IxtadorPolyline> polylineListB, ClipOperation clippingType)
        {
            Polygon polylineClip = null;
           
            // A is reduced by Intersection and B by Union before the two results are clipped
            // against each other.
            Polygon polygonA = _PolyClip(polylineListA, ClipOperation.Intersection);
            Polygon polygonB = _PolyClip(polylineListB, ClipOperation.Union);

            // DifferenceAB: A clipped by B, or A unchanged when B is null; a null A gives null.
            if (polygonA != null && clippingType == ClipOperation.DifferenceAB)
            { 
                polylineClip = polygonA;
                if (polygonB != null)
                    polylineClip = polygonA.Clip(polygonB, clippingType);
            }
            else if (clippingType == ClipOperation.DifferenceBA)
            {   
                // DifferenceBA runs as DifferenceAB with the roles swapped, B clipped by A; a null
                // A leaves B unchanged and a null B gives null.
                if (polygonB != null)
                {
                   polylineClip = polygonB;
                   if (polygonA != null)
                       polylineClip = polygonB.Clip(polygonA, ClipOperation.DifferenceAB);                  
                }
            }
            
            return polylineClip;
        }
        /// <summary>
        /// Each vertex becomes one node whose start point holds its X and Y; every node gets the
        /// same positive-infinity NodePoint as its center and direction 0, and AddNode keeps the
        /// vertex order.
        /// </summary>
        private static Polygon _CreatePolygonFromPolyline(IxtadorPolyline polyline)
        {
            NodePoint centerPoint = NodePointUtils.Create();
            NodePoint directionNode = NodePointUtils.Create(double.PositiveInfinity, double.PositiveInfinity);
            Polygon polygon = new Polygon(null);
            for (int count = 0; count < PolylineUtils.GetVertices(polyline).Count; count += 1)
            {
                NodePoint firstPoint = NodePointUtils.Create(PointUtils.GetX(PolylineUtils.GetVertices(polyline)[count]), PointUtils.GetY(PolylineUtils.GetVertices(polyline)[count]));
                centerPoint = NodePointUtils.Create(NodePointUtils.GetCoordinateX(firstPoint), NodePointUtils.GetCoordinateY(firstPoint));
                polygon.AddNode(centerPoint, directionNode, 0);
            }

            return polygon;
        }
        /// <summary>
        /// Follows the chain of contours from the first polygon through each first node's
        /// next-polygon link and writes every ring as one closed polyline, starting at the first
        /// node and stopping on return to it. Coordinates are narrowed from double to float.
        /// </summary>
        private static List<IxtadorPolyline> _CreatePolylineIListFromPolygon(Polygon polygon)
        {
            List<IxtadorPolyline> resultPolyline = new List<IxtadorPolyline>(0);
            Node node = null;
            node = PolygonUtils.GetFirstNode(polygon);

            Node firstNode = node;
            while (node != null)
            {
                IxtadorPolyline polyline;
                polyline = new IxtadorPolyline();
                NodePoint firstPoint = NodeUtils.GetStartPoint(firstNode);
                PolylineUtils.GetVertices(polyline).Add(PointUtils.Create((float)NodePointUtils.GetCoordinateX(firstPoint), (float)NodePointUtils.GetCoordinateY(firstPoint)));
                firstNode = NodeUtils.GetNext(firstNode);
                // The lap ends by reference comparison with the first node, unlike the
                // GetCountCenter test used inside Polygon.
                while (firstNode != node)
                {
                    firstPoint = NodeUtils.GetStartPoint(firstNode);
                    PolylineUtils.GetVertices(polyline).Add(PointUtils.Create((float)NodePointUtils.GetCoordinateX(firstPoint), (float)NodePointUtils.GetCoordinateY(firstPoint)));
                    firstNode = NodeUtils.GetNext(firstNode);
                }
                polyline.Closed = true;
                ListUtils.Add(resultPolyline, polyline);

                // Follows the next-polygon link set in Polygon._ExtractPath; null ends the walk.
                polygon = NodeUtils.GetNextPolygon(node);

                if (polygon != null)
                {
                    node = PolygonUtils.GetFirstNode(polygon);
                    firstNode = node;
                }
                else
                {
                    node = null;
                }
            }

            return resultPolyline;
        }
    }
}
