/*
 * Holds a polygon as a ring of Node objects linked both ways through NodeUtils and clips it
 * against a second ring of the same kind. Clip runs three stages in order. _JoinIntersectedPoints
 * first nudges vertices that lie almost on the other outline, then inserts a cross-linked pair of
 * nodes at every proper segment crossing. _ClipObjectAgainstSubject uses a ray-count inside test
 * to set alternating in/out flags on each ring's IsCenter nodes. _ExtractPath traces the result
 * contours, walking forward or backward and hopping between rings at the cross-links, and finally
 * _Normalize unlinks IsCenter nodes. Both input rings are changed along the way, and ring walks
 * treat a lap as closed when a node's GetCountCenter equals the root's.
 */
using System;
using Ixtador.Framework.Shapes;
using ScanMaster.Customize;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// A Polygon built with no node has _Root null and _PolygonType 0; most methods walk from _Root
    /// without checking for null, so they expect a ring with at least one node.
    /// </summary>
    sealed public class Polygon
    {
        //~ Fields ............................................................
        private Node _Root;
        /// <summary>
        /// Number of nodes in the ring: 1 after constructing with a node, raised by AddFirstNode
        /// and _AddIntersectionConst, lowered by _RemoveAuxiliaryNode, and packed by GetPolygonId
        /// into each new node's id.
        /// </summary>
        private int _PolygonType;
        /// <summary>
        /// Shared by every Polygon; the constructor raises it once per instance and nothing here
        /// lowers it, so ids made by GetPolygonId differ between polygons created at different
        /// times.
        /// </summary>
        private static int s_PolygonCount;

        /// <summary>
        /// 1e-10 is compared against squared parameters, so a parameter counts as being at 0 or 1
        /// when it lies within 1e-5 of it; for example s = 0.000005 gives 2.5e-11 &lt; 1e-10.
        /// </summary>
        private double _epsilon = Math.Pow(10.0, -10.0);

        //~ Constructors ......................................................
        public Polygon(Node firstNode)
        {
            _Root = firstNode;
            // A null firstNode leaves _PolygonType at 0, which AddFirstNode reads as an empty
            // ring.
            if (firstNode != null)
                _PolygonType = 1;

            // Counts every instance, including the temporary result polygons built in _ExtractPath
            // and _ComputeIntersection.
            PolygonCount = PolygonCount + 1;
        }

        //~ Properties ........................................................
        public Node FirstNode
        {
            get { return _Root; }
        }

        /// <summary>
        /// Get or set the current polygon count.
        /// </summary>
        public static int PolygonCount
        {
            get { return s_PolygonCount; }
            set { s_PolygonCount = value; }
        }

        //~ Methods ...........................................................
        private int GetPolygonId()
        {
            // Puts the current shared counter above the low 8 bits and this ring's node count into
            // them; for example PolygonCount 3 and _PolygonType 5 give (3 << 8) | 5 = 773.
            return (PolygonCount << 8) | _PolygonType;
        }
        /// <summary>
        /// Appends a node at the tail of the ring, just before _Root, so a GetNext walk from the
        /// root visits nodes in the order they were added.
        /// </summary>
        private void AddFirstNode(Node node)
        {
            // Empty ring: the node becomes the root and links to itself both ways, giving a
            // one-node ring.
            if (_PolygonType == 0)
            {
                _Root = node;
                NodeUtils.SetNext(_Root, node);
                NodeUtils.SetPrevious(_Root, node);
                NodeUtils.SetInOrOut(_Root, NodeUtils.IsCenter(_Root));
            }
            else
            {
                // Splices the node between the old tail and the root; the old tail is read through
                // GetPrevious(_Root) before SetPrevious(_Root) overwrites it, so these writes must
                // stay in this order.
                NodeUtils.SetNext(node, _Root);
                NodeUtils.SetPrevious(node, NodeUtils.GetPrevious(_Root));
                NodeUtils.SetNext(NodeUtils.GetPrevious(_Root), node);
                NodeUtils.SetPrevious(_Root, node);
                // The root's in/out flag follows whether its new predecessor is IsCenter, and the
                // new node's flag follows whether the old tail is.
                NodeUtils.SetInOrOut(_Root, NodeUtils.IsCenter(node));
                NodeUtils.SetInOrOut(node, NodeUtils.IsCenter(NodeUtils.GetPrevious(node)));
            }
            // One more node in the count that GetPolygonId packs.
            _PolygonType++;
        }
        /// <summary>
        /// Makes one lap from the root and unlinks, through _RemoveAuxiliaryNode, each IsCenter
        /// node it steps onto, leaving only the other nodes in the ring.
        /// </summary>
        private void _Normalize()
        {
            Node current = _Root;
            do
            {
                // Steps first, then removes a whole run of IsCenter nodes, because several can
                // follow one another; each removal hands back the node after the removed one to be
                // tested next.
                current = NodeUtils.GetNext(current);

                //remove the center nodes that follow
                while (NodeUtils.IsCenter(current))
                    current = _RemoveAuxiliaryNode(current);

            } while (NodeUtils.GetCountCenter(current) != NodeUtils.GetCountCenter(_Root));
        }
        /// <summary>
        /// Copies this ring into a new Polygon node by node (start point, center point, direction)
        /// until the lap returns to the root; AddNode gives the copies fresh flags and parameters.
        /// _ExtractPath uses this when no contour was traced.
        /// </summary>
        private Polygon _ComputeIntersection()
        {
            Polygon intersection = new Polygon(null);
            Node current = PolygonUtils.GetFirstNode(this);
            NodePoint startPoint = NodeUtils.GetStartPoint(current);
            NodePoint centerPoint = NodeUtils.GetCenterPoint(current);
            int direction = NodeUtils.GetDirection(current);

            // A do-while, so a one-node ring still yields one copy.
            do
            {
                //add node in intersection
                intersection.AddNode(startPoint, centerPoint, direction);
                current = NodeUtils.GetNext(current);
                startPoint = NodeUtils.GetStartPoint(current);
                centerPoint = NodeUtils.GetCenterPoint(current);
                direction = NodeUtils.GetDirection(current);
                
            } while (NodeUtils.GetCountCenter(current) != NodeUtils.GetCountCenter(_Root));

            return intersection;
        }
        /// <summary>
        /// Returns the first node from the given one onward that is not IsCenter (the given node
        /// itself if it qualifies), or null if the walk meets null; callers use it to find the far
        /// end of a segment past any IsCenter nodes.
        /// </summary>
        private static Node _FindMostOutNode(Node node)
        {
            Node nextNode = node;
            while (nextNode != null && NodeUtils.IsCenter(nextNode))
                nextNode = NodeUtils.GetNext(nextNode);

            return nextNode;
        }
        /// <summary>
        /// Inserts toModify among the nodes from otherNode up to nextOtherNode, before the first
        /// node whose parameter is not below its own, so nodes on one segment stay sorted by
        /// position along it. Example: segment A→B already holds a node at 0.3 and a new one comes
        /// at 0.6; A (parameter double.MinValue from AddNode) and 0.3 are passed, the walk stops at
        /// B, and the new node goes between 0.3 and B.
        /// </summary>
        private void _AddIntersectionConst(Node toModify, Node otherNode, Node nextOtherNode)
        {
            Node previous = otherNode;
            // The walk also stops at nextOtherNode when every parameter is lower, which places the
            // node just before the segment end.
            while (NodeUtils.GetCountCenter(previous) != NodeUtils.GetCountCenter(nextOtherNode) &&
                NodeUtils.GetCurrentParameter(previous) < NodeUtils.GetCurrentParameter(toModify))
            {
                previous = NodeUtils.GetNext(previous);
            }

            // The predecessor of previous is read before the final write replaces it, so the four
            // link writes must keep this order.
            NodeUtils.SetNext(toModify, previous);
            NodeUtils.SetPrevious(toModify, NodeUtils.GetPrevious(previous));
            NodeUtils.SetNext(NodeUtils.GetPrevious(previous), toModify);
            NodeUtils.SetPrevious(previous, toModify);
            // The new node and its successor take in/out flags from whether their predecessor is
            // IsCenter, as in AddFirstNode.
            NodeUtils.SetInOrOut(toModify, NodeUtils.IsCenter(NodeUtils.GetPrevious(toModify)));
            NodeUtils.SetInOrOut(previous, NodeUtils.IsCenter(toModify));

            // Counts on the instance this runs on, which is why _JoinIntersectedPoints calls it
            // through subject for nodes of the other ring.
            _PolygonType++;
        }
        /// <summary>
        /// Unlinks currentNode by joining its neighbours, refreshes the successor's in/out flag
        /// from its new predecessor, and returns that successor so the caller can keep walking.
        /// </summary>
        private Node _RemoveAuxiliaryNode(Node currentNode)
        {
            Node nextNode = NodeUtils.GetNext(currentNode);
            
            //(old)    O  <->  O ( auxiliaryNode ) <-> O (nextNode)
            NodeUtils.SetNext(NodeUtils.GetPrevious(currentNode), NodeUtils.GetNext(currentNode));
            NodeUtils.SetPrevious(nextNode, NodeUtils.GetPrevious(currentNode));
            NodeUtils.SetInOrOut(nextNode, NodeUtils.IsCenter(NodeUtils.GetPrevious(currentNode)));
            //(new)    O  <->  O (nextNode)

            _PolygonType--;
            return nextNode;
        }
        /// <summary>
        /// Returns the first IsCenter node after the root that does not report IsProcessingNode; if
        /// none turns up in one lap, it returns the node at which the lap closed.
        /// </summary>
        private Node _FindIntersection()
        {
            Node firstNode = _Root;
            while (NodeUtils.GetCountCenter(firstNode = NodeUtils.GetNext(firstNode)) != NodeUtils.GetCountCenter(_Root) &&
                (!NodeUtils.IsCenter(firstNode) ||
                !NodeUtils.IsCenter(firstNode) ||
                NodeUtils.IsProcessingNode(firstNode))) ;

            return firstNode;
        }
        /// <summary>
        /// True when any IsCenter node in the ring, the root included, does not yet report
        /// IsProcessingNode; _ExtractPath keeps tracing while this holds.
        /// </summary>
        private bool _CountUnprocessedCycle()
        {
            bool containInProcessingNodeCycle = false;

            Node current = _Root;
            do
            {
                if (NodeUtils.IsCenter(current) && !NodeUtils.IsProcessingNode(current))
                    containInProcessingNodeCycle = true;

                current = NodeUtils.GetNext(current);
            } while (NodeUtils.GetCountCenter(current) != NodeUtils.GetCountCenter(_Root));

            return containInProcessingNodeCycle;
        }
        /// <summary>
        /// Moves one end of a segment a tiny step when a parameter lies within 1e-5 of 0 or 1, so
        /// the meeting point no longer sits on a vertex. s is the parameter along center1→center2
        /// and t the parameter along parentOfCenter1→parentOfCenter2, and both segments may move in
        /// one call.
        /// </summary>
        private void _ModifyPointIntersection(Node center1, Node center2, Node parentOfCenter1, Node parentOfCenter2, double s, double t)
        {
            //change the coordinate of near node from intersection
            if (s * s < _epsilon)
            {
                // Near the start: center1 moves 0.0001 of the way toward center2; for a segment
                // (0,0)→(10,0), center1 becomes (0.001, 0).
                NodePointUtils.SetCoordinateX(NodeUtils.GetStartPoint(center1),
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center1)) +
                    0.0001 * (NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center2))- 
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center1))));

                NodePointUtils.SetCoordinateY(NodeUtils.GetStartPoint(center1),
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center1)) +
                    0.0001 * (NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center2)) -
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center1))));
            }
            else if ((1 - s) * (1 - s) < _epsilon)
            {
                // Near the end: center2 is placed 0.9999 of the way from center1; for a segment
                // (0,0)→(10,0), center2 becomes (9.999, 0).
                NodePointUtils.SetCoordinateX(NodeUtils.GetStartPoint(center2),
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center1)) +
                    0.9999 * (NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center2)) -
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(center1))));

                NodePointUtils.SetCoordinateY(NodeUtils.GetStartPoint(center2),
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center1)) +
                    0.9999 * (NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center2)) -
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(center1))));
                
            }

            //change the coordinate of near node from intersection
            if (t * t < _epsilon)
            {
                // The same two nudges for the second segment, chosen by t.
                NodePointUtils.SetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter1),
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter1)) +
                    0.0001 * (NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter2)) - 
                    NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter1))));
                
                NodePointUtils.SetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter1),
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter1)) +
                    0.0001 * (NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter2)) - 
                    NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter1))));
            }
            else if ((1 - t) * (1 - t) < _epsilon)
            {
                NodePointUtils.SetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter2),
                NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter1)) +
                0.9999 * (NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter2)) - 
                NodePointUtils.GetCoordinateX(NodeUtils.GetStartPoint(parentOfCenter1))));

                NodePointUtils.SetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter2),
                NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter1)) +
                0.9999 * (NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter2)) - 
                NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(parentOfCenter1))));
            }
        }
        /// <summary>
        /// Solves for u_a along B1→B2 (center1→center2) and u_b along C1→C2
        /// (parentOfCenter1→parentOfCenter2) at the point where the two lines meet, and reports a
        /// crossing only when both lie strictly between 0 and 1.
        /// </summary>
        private static bool _IsCrossingSegment(Node center1, Node center2, Node parentOfCenter1, Node parentOfCenter2, ref bool isOnOne)
        {
            bool isCrossing = false;
            NodePoint pointB1 = NodeUtils.GetStartPoint(center1);
            NodePoint pointB2 = NodeUtils.GetStartPoint(center2);
            NodePoint pointC1 = NodeUtils.GetStartPoint(parentOfCenter1);
            NodePoint pointC2 = NodeUtils.GetStartPoint(parentOfCenter2);

            // denom is the 2D cross product of the two direction vectors; it is 0 for parallel or
            // collinear segments, which are never reported as crossing.
            double denom = (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) -
                (NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1));
            if (denom != 0)
            {
                // Example: B1 (0,0), B2 (2,0), C1 (1,-1), C2 (1,1) give denom = 2·2 − 0·0 = 4, u_a
                // = (0·1 − 2·(−1))/4 = 0.5 and u_b = (2·1 − 0·(−1))/4 = 0.5, so both segments meet
                // at their midpoints.
                double u_a = ((NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;
                double u_b = ((NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;

                // A parameter of exactly 0 or 1 means the lines meet at a segment end. That case
                // is not counted, but when the other parameter lies strictly inside, isOnOne is
                // raised so _IsInSubject retries with another point; isOnOne is only ever set
                // here, never cleared.
                if (u_a == 0 || u_b == 0 || u_a == 1 || u_b == 1)
                {
                    if ((u_b > 0 && u_b < 1) || (u_a > 0 && u_a < 1))
                    {
                        isOnOne = true;
                    }
                    
                    isCrossing = false;
                }
                else
                {
                    if (u_a > 0 && u_a < 1 && u_b > 0 && u_b < 1)
                    {
                        isCrossing = true;
                    }
                    else
                    {
                        isCrossing = false;
                    }
                }   
            }
            else
            {
                isCrossing = false;
            }
            return isCrossing;

        }

        /// <summary>
        /// Uses the same line solve as _IsCrossingSegment but only asks whether either parameter
        /// lies within 1e-5 of 0 or 1, without checking that the other one falls on its segment.
        /// When it does, points are nudged through _ModifyPointIntersection and true is returned;
        /// parallel segments give false.
        /// </summary>
        private bool _IsNearIntersection(Node center1, Node center2, Node parentOfCenter1, Node parentOfCenter2)
        {
            bool isNearIntersection = false;
            NodePoint pointB1 = NodeUtils.GetStartPoint(center1);
            NodePoint pointB2 = NodeUtils.GetStartPoint(center2);
            NodePoint pointC1 = NodeUtils.GetStartPoint(parentOfCenter1);
            NodePoint pointC2 = NodeUtils.GetStartPoint(parentOfCenter2);

            double denom = (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) -
                (NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1));
            if (denom != 0)
            {
                double u_a = ((NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;
                double u_b = ((NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;

                if (u_a * u_a < _epsilon  || u_b * u_b < _epsilon  ||
                    ((1 - u_a) * (1 - u_a) < _epsilon) || ((1 - u_b) * (1 - u_b) < _epsilon))
                {
                    _ModifyPointIntersection(center1, center2, parentOfCenter1, parentOfCenter2, u_a, u_b);
                    isNearIntersection = true;
                }
            }
            return isNearIntersection;
        }

        /// <summary>
        /// Uses the same line solve again. On a crossing strictly inside both segments, it writes
        /// the point into interPoint, stores u_a and u_b in slot 0 of the two arrays and sets
        /// pointCount to 1. Near-end cases are nudged and reported false with pointCount 0, so no
        /// node is inserted for them.
        /// </summary>
        private bool _CreateVertexIfIsOnSegment(Node center1, Node center2, Node parentOfCenter1, Node parentOfCenter2, ref int pointCount, ref NodePoint interPoint, double[] central_AArray, double[] central_BArray )
        {
            bool isOnSegment = false;
            NodePoint pointB1 = NodeUtils.GetStartPoint(center1);
            NodePoint pointB2 = NodeUtils.GetStartPoint(center2);
            NodePoint pointC1 = NodeUtils.GetStartPoint(parentOfCenter1);
            NodePoint pointC2 = NodeUtils.GetStartPoint(parentOfCenter2);
            // interPoint and pointCount are reset on every call, so a caller never reads a point
            // or count left over from an earlier pair when false is returned.
            interPoint = NodePointUtils.Create();
            pointCount = 0;
            
            double denom = (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) -
                (NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1));
            if (denom != 0)
            {

                double u_a = ((NodePointUtils.GetCoordinateX(pointC2) - NodePointUtils.GetCoordinateX(pointC1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointC2) - NodePointUtils.GetCoordinateY(pointC1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;
                double u_b = ((NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1)) * (NodePointUtils.GetCoordinateY(pointB1) - NodePointUtils.GetCoordinateY(pointC1)) -
                    (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1)) * (NodePointUtils.GetCoordinateX(pointB1) - NodePointUtils.GetCoordinateX(pointC1))) / denom;


                if (u_a * u_a < _epsilon || u_b * u_b < _epsilon ||
                    ((1 - u_a) * (1 - u_a) < _epsilon) || ((1 - u_b) * (1 - u_b) < _epsilon))
                {
                    _ModifyPointIntersection(center1, center2, parentOfCenter1, parentOfCenter2, u_a, u_b);

                    isOnSegment = false;
                }
                else
                {
                    if (u_a > 0 && u_a < 1)
                    {
                        if (u_b > 0 && u_b < 1)
                        {
                            // The point is taken along the B segment as B1 + u_a·(B2 − B1); with
                            // B1 (0,0), B2 (2,0) and u_a 0.5 it is (1,0).
                            double x = NodePointUtils.GetCoordinateX(pointB1) + u_a * (NodePointUtils.GetCoordinateX(pointB2) - NodePointUtils.GetCoordinateX(pointB1));
                            double y = NodePointUtils.GetCoordinateY(pointB1) + u_a * (NodePointUtils.GetCoordinateY(pointB2) - NodePointUtils.GetCoordinateY(pointB1));

                            NodePointUtils.SetCoordinateX(interPoint, x);
                            NodePointUtils.SetCoordinateY(interPoint, y);
                            central_AArray[0] = u_a;
                            central_BArray[0] = u_b;
                            pointCount = 1;

                            isOnSegment = true;
                        }
                        else
                        {
                            isOnSegment = false;
                        }
                    }
                    else
                    {
                        isOnSegment = false;
                    }
                }
            }
            else
            {
                isOnSegment = false;

            }

            return isOnSegment;
        }

        /// <summary>
        /// Ray-count inside test: it counts the segments of this ring that cross the horizontal
        /// segment running from x = −1e9 to the test point at the same y, and an odd count means
        /// inside. Segments run between nodes that are not IsCenter.
        /// </summary>
        private bool _IsInSubject(Node node)
        {
            int countEntryExit = 0;
            bool stillSearching = true;

            //pick a point on x-axe that is before the point
            node = NodeUtils.GetShallowNext(node);
            // The ray's far end is a throwaway node; _IsCrossingSegment reads only start points,
            // so its center point and other fields do not affect the result.
            NodePoint infPointX = NodePointUtils.Create(-1.0e9, NodePointUtils.GetCoordinateY(NodeUtils.GetStartPoint(node)));
            NodePoint tempPoint = NodePointUtils.Create();
            Node rayTrace = PolygonUtils.Create(
                infPointX, //the start point
                tempPoint, //the center point
                NodeUtils.DirectionValues.Invalid,
                null, null, null,                    //the cross-reference of the node is only for the polyline intersection
                false,                   //before or after the service call
                null,                    //external bool field
                double.MinValue,                       //current parameter
                false,                  //the node is intersected or is a processing node
                false,                  //the node to is processed
                GetPolygonId());

            // When the ray meets a segment exactly at an end (isOnOne, arriving through
            // stillSearching), the count cannot be trusted. The test moves to another point, the
            // count restarts at 0 and the lap begins again from the root.
            while (stillSearching)
            {
                Node tempNode = _Root;
                stillSearching = false;
                do
                {
                    if (!NodeUtils.IsCenter(tempNode))
                    {
                        Node nextNode = _FindMostOutNode(NodeUtils.GetNext(tempNode));
                        if (_IsCrossingSegment(rayTrace, node, tempNode, nextNode, ref stillSearching))
                        {
                            countEntryExit++;
                        }
                        if (stillSearching)
                        {
                            //pick another point of the polygon
                            node = NodeUtils.GetShallowNext(NodeUtils.GetNext(node));
                            countEntryExit = 0;
                            break;
                        }
                    }
                    tempNode = NodeUtils.GetNext(tempNode);
                } while (NodeUtils.GetCountCenter(tempNode) != NodeUtils.GetCountCenter(_Root));
            }

            //if count is odd, node is inside else, is outside
            if ((countEntryExit % 2) == 0)
            {
                return false;
            }

            return true;
        }

    
        /// <summary>
        /// Tests every segment of this ring against every segment of objectPolygon with
        /// _IsNearIntersection, and repeats full sweeps until one sweep moves no point, since
        /// moving a vertex also shifts the other segments that end at it.
        /// </summary>
        private void _ClipSubjectAgainstObject(Polygon objectPolygon)
        {
            Node subjectCurrent = _Root;
            Node objectCurrent = objectPolygon._Root;
            bool isStillChanged = true;

            while (isStillChanged)
            {
                isStillChanged = false;
                do
                {
                    if (!NodeUtils.IsCenter(subjectCurrent))
                    {
                        Node nextNodeForSubject = _FindMostOutNode(NodeUtils.GetNext(subjectCurrent));
                        // objectCurrent is not reset for each subject segment; the inner lap ends
                        // back at the object root, so every subject segment still meets every
                        // object segment.
                        do
                        {
                            if (!NodeUtils.IsCenter(objectCurrent))
                            {                                
                                Node nextNodeForObject = _FindMostOutNode(NodeUtils.GetNext(objectCurrent));
                                if (_IsNearIntersection(subjectCurrent, nextNodeForSubject, objectCurrent, nextNodeForObject))
                                {
                                    isStillChanged = true;
                                }
                            }
                            objectCurrent = NodeUtils.GetNext(objectCurrent);

                        } while (NodeUtils.GetCountCenter(objectCurrent) != NodeUtils.GetCountCenter(objectPolygon._Root));
                    }
                    subjectCurrent = NodeUtils.GetNext(subjectCurrent);

                } while (NodeUtils.GetCountCenter(subjectCurrent) != NodeUtils.GetCountCenter(_Root));
            }
        }

        /// <summary>
        /// For every pair of segments, one from this ring and one from subject, that cross strictly
        /// inside both, it creates one node per ring at the crossing. It links the two nodes to
        /// each other with SetNodeCrossReference and inserts each into its own ring in parameter
        /// order; _ExtractPath later hops between rings through these links.
        /// </summary>
        private void _JoinIntersectedPoints(Polygon subject)
        {
            NodePoint pointIntersect = NodePointUtils.Create(double.MaxValue, double.MaxValue);
            // Only slot 0 of either array is ever filled, because _CreateVertexIfIsOnSegment
            // reports at most one point.
            double[] central_BMatrix = new double[3];
            double[] central_AMatrix = new double[6];
            int pointCount = 0;

            // Nudges away near-end cases first, so the crossings found below lie strictly inside
            // both segments rather than on a vertex.
            _ClipSubjectAgainstObject(subject);

            Node current = _Root;
            Node subCurrent = subject._Root;

            do
            {
                // This walk depends on inserted nodes reporting IsCenter: they are skipped here
                // and by _FindMostOutNode, so segments keep their original ends while nodes are
                // added during the walk.
                if (!NodeUtils.IsCenter(current))
                {

                    Node nextNode = _FindMostOutNode(NodeUtils.GetNext(current));
                    int nextSubCountCenter;
                    do
                    {
                        if (!NodeUtils.IsCenter(subCurrent))
                        {
                            Node nextNodeForSubject = _FindMostOutNode(NodeUtils.GetNext(subCurrent));

                            if (_CreateVertexIfIsOnSegment(current, nextNode, subCurrent, nextNodeForSubject, ref pointCount, ref pointIntersect, central_AMatrix, central_BMatrix))
                            {
                                for (int i = 0; i < pointCount; i += 1)
                                {
                                    // The node for this ring takes the center point and direction
                                    // of its segment's start node, plus u_a, its position along
                                    // current→nextNode, as the parameter that orders it.
                                    Node auxiliaryNode = PolygonUtils.Create(
                                    pointIntersect,       //the start point
                                    NodeUtils.GetCenterPoint(current),       //the center point
                                    NodeUtils.GetDirection(current),          //the direction of the center point
                                    null, null, null, //the cross-reference of the node is only for the polyline intersection
                                    true,    //the node is an intersection
                                    null,    //external bool field
                                    central_AMatrix[i],    //current parameter
                                    false,  //the node is intersected or is a processing node
                                    false,   //the node to is processed
                                    GetPolygonId());


                                    // Its twin for subject takes u_b, its position along
                                    // subCurrent→nextNodeForSubject, along with the center point
                                    // and direction of subject's segment start.
                                    Node auxiliaryNodeSubject = PolygonUtils.Create(
                                    pointIntersect,       //the start point
                                    NodeUtils.GetCenterPoint(subCurrent),       //the center point
                                    NodeUtils.GetDirection(subCurrent),          //the direction of the center point
                                    null, null, null, //the cross-reference of the node is only for the polyline intersection
                                    true,    //the node is an intersection
                                    null,    //external bool field
                                    central_BMatrix[i],    //current parameter
                                    false,  //the node is intersected or is a processing node
                                    false,   //the node to is processed
                                    GetPolygonId());

                                    NodeUtils.SetNodeCrossReference(auxiliaryNode, auxiliaryNodeSubject);
                                    NodeUtils.SetNodeCrossReference(auxiliaryNodeSubject, auxiliaryNode);
                                    _AddIntersectionConst(auxiliaryNode, current, nextNode);
                                    // Called on subject so the node is counted in subject's
                                    // _PolygonType.
                                    subject._AddIntersectionConst(auxiliaryNodeSubject, subCurrent, nextNodeForSubject);
                                }
                            }
                        }
                        subCurrent = NodeUtils.GetNext(subCurrent);
                        nextSubCountCenter = NodeUtils.GetCountCenter(subCurrent);
                    } while (nextSubCountCenter != NodeUtils.GetCountCenter(subject._Root));
                }
                current = NodeUtils.GetNext(current);
            } while (NodeUtils.GetCountCenter(current) != NodeUtils.GetCountCenter(_Root));
        }

        /// <summary>
        /// Picks the starting in/out flag for each ring's IsCenter nodes by operation: Union gives
        /// this false and subject false, Intersection true and true, DifferenceAB false and true,
        /// DifferenceBA true and false. Any other value acts like Union.
        /// </summary>
        private void _ClipObjectAgainstSubject(Polygon subject, ClipOperation operationApplied)
        {

            bool isInObject;
            bool isInSubject;
            switch (operationApplied)
            {
                case ClipOperation.Union:
                    isInObject = false;
                    isInSubject = false;
                    break;
                case ClipOperation.Intersection:
                    isInObject = true;
                    isInSubject = true;
                    break;
                case ClipOperation.DifferenceAB:
                    isInObject = false;
                    isInSubject = true;
                    break;
                case ClipOperation.DifferenceBA:
                    isInObject = true;
                    isInSubject = false;
                    break;
                default:
                    isInObject = false;
                    isInSubject = false;
                    break;
            }

            // Runs on subject to test this ring's start against subject's outline and flag this
            // ring's IsCenter nodes; the next call does the same with the roles swapped.
            subject._IsInObjectNodes(this, isInObject);
            _IsInObjectNodes(subject, isInSubject);
        }

        /// <summary>
        /// Tests whether the start of the ring passed as subject lies inside this ring and flips
        /// the given flag if it does. It then walks the passed ring, setting the current value on
        /// each IsCenter node and toggling it after each one. Example: flag true with the start
        /// outside gives true, false, true and so on; with the start inside it gives false, true,
        /// false.
        /// </summary>
        private void _IsInObjectNodes(Polygon subject, bool isInSubject)
        {
            bool isInObject;
            Node subjectNode = subject._Root;

            if (_IsInSubject(subjectNode))
            {
                isInObject = (isInSubject ? (false) : (true));
            }
            else
            {
                isInObject = (isInSubject);
            }
            int countCenter;

            do
            {
                // Each of these nodes switches between inside and outside the other outline, hence
                // the toggle after every one.
                if (NodeUtils.IsCenter(subjectNode))
                {
                    NodeUtils.SetInOrOut(subjectNode, isInObject);
                    isInObject = (isInObject ? (false) : (true));
                }
                subjectNode = NodeUtils.GetNext(subjectNode);
                countCenter = NodeUtils.GetCountCenter(subjectNode);
            } while (countCenter != NodeUtils.GetCountCenter(subject._Root));
        }
        /// <summary>
        /// Traces result contours. From an unprocessed IsCenter node, it copies nodes forward when
        /// IsIn is set and backward otherwise, up to and including the next IsCenter node, then
        /// jumps to that node's twin in the other ring. It repeats until a jump lands on a node
        /// whose IsProcessingNode is set.
        /// </summary>
        private Polygon _ExtractPath(Polygon subject, ClipOperation operationApplied)
        {
            Polygon firstIntersectionPolygon = null;
            // Ends only once every IsCenter node in this ring reports IsProcessingNode, so
            // termination depends on the visited nodes being marked during the traces below.
            while (_CountUnprocessedCycle())
            {
                Node node = _FindIntersection();
                Polygon thisIntersectionPolygon = new Polygon(null);

                do
                {
                    NodeUtils.SetIsSelected(node, true);
                    if (NodeUtils.IsIn(node))
                    {
                        do
                        {
                            node = NodeUtils.GetNext(node);
                            Node auxiliaryNode = PolygonUtils.Create(
                                NodeUtils.GetStartPoint(node),       //the start point
                                NodeUtils.GetCenterPoint(node),       //the center point
                                NodeUtils.GetDirection(node),          //the direction of the center point
                                null, null, null, //the cross-reference of the node is only for the polyline intersection
                                false,   //before or after the service call
                                null,    //external bool field
                                double.MinValue,    //current parameter
                                false,  //the node is intersected or is a processing node
                                false,   //the node to is processed
                                GetPolygonId());
                            // Each copy goes to the tail of the contour, so the contour keeps the
                            // order of the trace even when walking backward.
                            thisIntersectionPolygon.AddFirstNode(auxiliaryNode);
                        } while (!NodeUtils.IsCenter(node));
                    }
                    else
                    {
                        do
                        {
                            node = NodeUtils.GetPrevious(node);
                            Node auxiliaryNode = PolygonUtils.Create(
                                NodeUtils.GetStartPoint(node),       //the start point
                                NodeUtils.GetCenterPoint(node),       //the center point
                                NodeUtils.GetDirection(node),          //the direction of the center point
                                null, null, null, //the cross-reference of the node is only for the polyline intersection
                                false,   //before or after the service call
                                null,    //external bool field
                                double.MinValue,    //current parameter
                                false,  //the node is intersected or is a processing node
                                false,   //the node to is processed
                                GetPolygonId());

                            thisIntersectionPolygon.AddFirstNode(auxiliaryNode);
                        } while (!NodeUtils.IsCenter(node));
                    }
                    // Hop to the twin made by _JoinIntersectedPoints, which lies in the other
                    // ring.
                    node = NodeUtils.GetNodeCrossReference(node);
                } while (!NodeUtils.IsProcessingNode(node)) ;
                //The path is ended by joining the fist node

                if (firstIntersectionPolygon != null)
                {
                    // Contours are chained through the first node's next-polygon link, newest
                    // first: the one just traced points to the one traced before it.
                    NodeUtils.SetNextPolygon(thisIntersectionPolygon.FirstNode, firstIntersectionPolygon);
                }

                firstIntersectionPolygon = thisIntersectionPolygon;

            }
            // Both rings lose their IsCenter nodes whether or not anything was traced.
            _Normalize();
            subject._Normalize();
            // No contour traced: Intersection returns a copy of subject, DifferenceAB a copy of
            // this ring, and any other operation null, which PolygonClipper reads as no result.
            if (firstIntersectionPolygon == null)
            {
                switch (operationApplied)
                {
                    case ClipOperation.Intersection:
                        firstIntersectionPolygon = subject._ComputeIntersection();
                        break;
                    case ClipOperation.DifferenceAB:
                        firstIntersectionPolygon = _ComputeIntersection();
                        break;
                    default:
                        firstIntersectionPolygon = null;
                        break;
                }
            }
            else
            {
                // When this ring's root carries a next-polygon link, the head contour's link is
                // set to it.
                if (NodeUtils.GetNextPolygon(_Root) != null)
                {
                    NodeUtils.SetNextPolygon(firstIntersectionPolygon.FirstNode, NodeUtils.GetNextPolygon(_Root));
                }
            }
            return firstIntersectionPolygon;
        }

        /// <summary>
        /// Builds a plain node with no cross reference and parameter double.MinValue, which keeps
        /// it ahead of every crossing in _AddIntersectionConst's ordering, and appends it at the
        /// ring tail.
        /// </summary>
        public void AddNode(NodePoint firstPoint, NodePoint centerPoint, int direction)
        {
            Node node = PolygonUtils.Create(
                firstPoint,       //the start point
                centerPoint,       //the center point
                direction,          //the direction of the center point
                null, null, null, //the cross-reference of the node is only for the polyline intersection
                false,   //before or after the service call
                null,    //external bool field
                double.MinValue,    //current parameter
                false,  //the node is intersected or is a processing node
                false,   //the node to is processed
                GetPolygonId());
            AddFirstNode(node);
        }
        /// <summary>
        /// The stages must run in this order: crossings must exist before in/out flags are set, and
        /// flags must be set before tracing. Both this polygon and cleppee are changed; the result
        /// is a chain of new Polygons linked through next-polygon, or null.
        /// </summary>
        public Polygon Clip(Polygon cleppee, ClipOperation clippingOperator)
        {  
            _JoinIntersectedPoints(cleppee);
            _ClipObjectAgainstSubject(cleppee, clippingOperator);
            
            return _ExtractPath(cleppee, clippingOperator);
        }
    }
}
