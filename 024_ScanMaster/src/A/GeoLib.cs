/*
 * Clips one polygon against another for union, intersection and either difference. Each
 * ClipPolygon keeps its vertices in a circular doubly linked ring of ClipVertex objects, and each
 * vertex carries geometry coordinates plus separate ClipPoint data. Clip first snaps crossings
 * that fall near an endpoint, then finds every crossing between an original edge of one polygon
 * and an original edge of the other. For each crossing it splices a pair of intersection vertices,
 * linked through Neighbor, into both rings in alpha order. It then sets Entry flags and builds the
 * result polygons by walking from intersection to intersection, switching polygons through
 * Neighbor. Afterwards it strips the intersections from both inputs, and when nothing was traced
 * it chooses the result by point-in-polygon tests on the head vertices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ScanMaster.Customize;

namespace A
{
    #region CLIP ALGORITHMUS

    #region GEO-LIB

    //********************************************************************
    //Class: ClipPolygon (polygon data representation)
    //********************************************************************

    internal class ClipPolygon
    {
        // ****** Class field definitions ****** \\ 

        //local constants

        private enum VertexKind
        {
            None, Entry, Exit// internal enum type for vertex classification
        }

        //class data
        private const int Scale = 100000000;
        /// <summary>
        /// Set only in the constructor, from a ROK.A value. NewVertexId combines it with
        /// vertexCount; nothing else in the class changes it.
        /// </summary>
        private int contourCount;		//number of contours in polygon
        /// <summary>
        /// Counts every vertex in the ring, intersections included. InsertVertex and
        /// InsertIntersection add to it and RemoveVertex subtracts from it. While it is zero,
        /// InsertVertex treats the next vertex as the first one and makes it the head, whatever
        /// head already holds.
        /// </summary>
        private int vertexCount; //total number of vertices in polygon
        /// <summary>
        /// Entry point into the circular ring. Each traversal starts here and stops when a vertex
        /// with the same Id() comes round again.
        /// </summary>
        private ClipVertex head;// first vertex of the polygon
        /// <summary>
        /// Tolerance for the snapping tests. It is compared against a squared difference of alpha
        /// values, so an alpha counts as near a reference value only when it lies within the square
        /// root of epsilon of it.
        /// </summary>
        private double epsilon = Math.Pow(ROK.esx(81779), ROK.esx(81787));

        //******END class field definitions ****** 
        //****** Class methods ****** 

        public ClipPolygon(ClipVertex first) //constructor
        {
            // vertexCount stays zero even when first is not null, so a later AddVertex replaces
            // this head rather than linking to it.
            head = first;
            contourCount += ROK.A(81795);
        } //end constructor
        public ClipVertex Head
        {
            get
            {
                try
                {
                    // Every try/catch in these classes passes the exception and the values in
                    // scope to a QPK method, then rethrows with throw;, which keeps the original
                    // exception and stack trace for the caller.
                    return head;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }

        } //End accessor
        private int NewVertexId()	//get a unique ID tag for a new vertex from the contour and vertex counts
        {
            try
            {
                int returnValue;

                // Shifts contourCount left by a ROK.A amount and ORs in vertexCount. The
                // ClipVertex constructor replaces the id it receives with its own static counter,
                // so this value never reaches ClipVertex.Id().
                returnValue = contourCount << ROK.A(80719) | vertexCount;
                return returnValue;
            }
            catch (Exception b)
            {

                QPK.A(b, this);
                throw;
            }
        }

        //==============================
        //add a new vertex to the polygon
        //==============================
        private void InsertVertex(ClipVertex vertex)
        {
            ClipPoint point = null;
            ClipVertex first = null;
            ClipVertex tail = null;
            ClipPoint vertexPoint = null;
            ClipPoint tailPoint = null;
            try
            {
                //add the first vertex
                if (vertexCount == 0)
                {
                    // The first vertex forms a ring of one that links to itself in both
                    // directions.
                    head = vertex;
                    head.Next = vertex;
                    head.Prev = vertex;
                    // The Point setter writes alternatePoint, so these two lines copy the head's
                    // own point into its alternate slot.
                    point = head.Point;
                    head.Point = point;
                }
                else
                {
                    //add new vertices to the end of the list
                    //fix next and prev field
                    first = head;
                    // The head's Prev is the tail. The new vertex goes between the tail and the
                    // head, so it becomes the new tail and the ring keeps insertion order.
                    tail = first.Prev;
                    first.Prev = vertex;
                    vertex.Next = first;
                    vertex.Prev = tail;
                    tail.Next = vertex;
                    // Keeps the rule that each vertex's alternatePoint is its predecessor's point.
                    // The head now follows the new vertex, and the new vertex follows the old
                    // tail. Example: appending C to ring A,B gives A.alternate = C.point and
                    // C.alternate = B.point.
                    vertexPoint = vertex.Point;
                    tailPoint = tail.Point;
                    first.Point = vertexPoint;
                    vertex.Point = tailPoint;
                }
                vertexCount += ROK.A(80723);
            }
            catch (Exception n)
            {
                // Passes the polygon, the new vertex and every local to QPK.D before rethrowing,
                // so the caller receives the same exception object.
                QPK.D(n, this, vertex, point, first, tail, vertexPoint, tailPoint);
                throw;
            }
        } //end insertV


        //==============================
        //remove a vertex from the polygon
        //==============================
        private ClipVertex RemoveVertex(ClipVertex vertex)
        {
            ClipVertex previous = null;
            ClipVertex next = null;
            ClipPoint point = null;
            try
            {
                // Unlinks the vertex by joining its two neighbours directly. The removed vertex
                // keeps its own Next and Prev. The successor's alternatePoint is reset to the new
                // predecessor's point, which keeps the predecessor rule.
                previous = vertex.Prev;
                next = vertex.Next;

                previous.Next = next;
                next.Prev = previous;
                point = previous.Point;
                next.Point = point;

                vertexCount -= ROK.A(80727);
                // Returning the successor lets RemoveIntersections continue at the same place when
                // several intersections sit next to each other.
                return next;
            }
            catch (Exception n)
            {
                QPK.C(n, this, vertex, previous, next, point);
                throw;
            }
        }

        //==============================
        //remove all intersections from the polygon
        //==============================
        private void RemoveIntersections()
        {
            ClipVertex vertex = null;
            try
            {
                // Starts after the head and removes each run of intersection vertices it meets.
                // The walk ends when it lands on the vertex with the head's Id, because after the
                // inner loop the current vertex is always a non-intersection.
                vertex = Head;
                double id;
                do
                {
                    vertex = vertex.Next; // go over all vertices...
                    // The loop body is empty on purpose. The increment removes the current
                    // intersection and moves to its successor until a non-intersection vertex is
                    // reached.
                    for (; vertex.IsIntersection;
                            vertex = RemoveVertex(vertex))//...and drop the intersections
                    { }
                    id = vertex.Id();
                }
                while (id != head.Id());
            }
            catch (Exception f)
            {
                QPK.D(f, this, vertex);
                throw;
            }
        }


        //==============================
        //make a duplicate of a polygon
        //==============================
        private ClipPolygon Duplicate()
        {
            ClipPolygon copy = null;
            ClipVertex vertex = null;
            try
            {
                // Builds the copy through AddVertex, so it gets fresh vertices and a ring of its
                // own. Point data is read through PointX, PointY and PointContour, with flags
                // taken from ROK.A. In Clip this runs after RemoveIntersections, so only original
                // vertices are copied.
                copy = new ClipPolygon(null);
                vertex = Head;
                double id, headId;
                do
                {
                    copy.AddVertex(vertex.X, vertex.Y,
                    vertex.PointX(ROK.A(80731) != 0),
                    vertex.PointY(ROK.A(80735) != 0),
                    vertex.PointContour(ROK.A(80739) != 0));
                    vertex = vertex.Next;
                    id = vertex.Id(); headId = head.Id();
                }
                while (id != headId);

                return copy;
            }
            catch (Exception fa)
            {
                QPK.B(fa, this, copy, vertex);
                throw;
            }
        }

        //==============================
        //         mergeEdges
        //==============================

        //Split the edge from start to end, inserting the intersection sorted by its alpha
        private void InsertIntersection(ClipVertex intersection, ClipVertex start, ClipVertex end)
        {
            ClipVertex vertex = null;
            ClipVertex previous = null;
            ClipPoint previousPoint = null;
            ClipPoint intersectionPoint = null;
            try
            {
                // Walks from the edge's start toward its end, passing each vertex whose alpha is
                // below the new intersection's alpha. This keeps the intersections on one edge
                // sorted by alpha, and the walk stops at end at the latest. Example: if the walk
                // meets intersections with alpha 0.2 and 0.7, a new one with alpha 0.5 passes the
                // first and is linked in just before the second.
                vertex = start;
                while (vertex.Id() != end.Id() && vertex.Alpha < intersection.Alpha)
                {
                    vertex = vertex.Next; //search low to high for place to insert the intersection
                }
                // Splices the intersection in front of the vertex where the walk stopped and keeps
                // the alternatePoint rule: the intersection takes its predecessor's point, and the
                // vertex after it takes the intersection's own point.
                intersection.Next = vertex;
                previous = vertex.Prev;
                intersection.Prev = previous;
                previous.Next = intersection;
                vertex.Prev = intersection;
                previousPoint = previous.Point;
                intersection.Point = previousPoint;
                intersectionPoint = intersection.Point;
                vertex.Point = intersectionPoint;
                vertexCount += ROK.A(80743);
            }
            catch (Exception n)
            {
                QPK.G(n, this, intersection, start, end, vertex, previous, previousPoint, intersectionPoint);
                throw;
            }
        } //end mergeEdges


        //==============================
        //         skip intersections
        //==============================

        //return the first vertex from the given one on that is not an intersection
        private static ClipVertex SkipIntersections(ClipVertex vertex)
        {
            ClipVertex result = null;
            try
            {
                result = vertex;
                // Returns the first vertex at or after the given one that is not an intersection,
                // which is the far end of the original edge. The null check ends the walk if a
                // Next link is null.
                while (result != null && result.IsIntersection)
                {
                    result = result.Next;
                }
                return result;
            }
            catch (Exception g)
            {
                QPK.D(g, vertex, result);
                throw;
            }
        }

        //==============================
        //          hasUndoneIntersection
        //==============================
        private bool HasUndoneIntersection()/*Is there an intersection not done yet?*/
        {
            bool returnValue = false;
            ClipVertex vertex = null;
            try
            {
                // The scan visits every vertex, the head included, and does not stop early.
                // returnValue starts from one ROK.A value and is replaced by another each time an
                // intersection with Done still false is seen. Clip uses it as the loop condition
                // for tracing.
                returnValue = ROK.A(80747) != 0;
                vertex = head;
                double id;
                do
                {
                    if (
                           vertex.IsIntersection/*Is intersection*/&&
                           !vertex.Done/*intersection isn't done*/)
                    {
                        returnValue = ROK.A(80751) != 0;
                    }
                    vertex = vertex.Next;
                    id = vertex.Id();
                }
                while (id != head.Id());

                return returnValue;
            }
            catch (Exception f)
            {
                QPK.B(f, this, returnValue, vertex);
                throw;
            }
        }


        //==============================
        //         firstNotDone
        //==============================
        private ClipVertex FirstNotDone()
        {
            ClipVertex returnPtr = null;
            try
            {
                // Starts after the head and stops at the first intersection whose Done is false.
                // If it walks all the way round, it returns the head itself. Clip calls it only
                // after HasUndoneIntersection has reported an unfinished intersection.
                returnPtr = head;
                while (true)
                {
                    returnPtr = returnPtr.Next;
                    if (returnPtr.Id() == head.Id())
                    {
                        break;
                    }
                    if (returnPtr.IsIntersection)
                    {
                        if (!returnPtr.IsIntersection/*isIntersection*/
                                || !returnPtr.Done/*not done*/)
                        {
                            break;
                        }
                    }
                }
                return returnPtr;
            }
            catch (Exception n)
            {
                QPK.D(n, this, returnPtr);
                throw;
            }
        }

        //==============================
        //         snapEndpoints
        //==============================
        private void SnapEndpoints(ClipVertex a1, ClipVertex a2, ClipVertex b1, ClipVertex b2, double alphaA, double alphaB)
        {

            try
            {
                // Squared test on alphaA: true when alphaA lies within the square root of epsilon
                // of zero. In that case a1 is moved along the line through a1 and a2 by a fraction
                // read from ROK.esx.
                if (alphaA * alphaA < epsilon)
                {
                    a1.X = a1.X + ROK.esx(80755) * (a2.X - a1.X);
                    a1.Y = a1.Y + ROK.esx(80763) * (a2.Y - a1.Y);
                }
                else if ((ROK.esx(80771) - alphaA) * (ROK.esx(80779) - alphaA) < epsilon)
                {
                    // Reached through the same squared-distance test against a ROK.esx constant.
                    // Here a2 is moved instead, computed from the unchanged a1 and the old a2.
                    // Because of the if/else, at most one endpoint of edge a moves per call.
                    a2.X = a1.X + ROK.esx(80787) * (a2.X - a1.X);
                    a2.Y = a1.Y + ROK.esx(80795) * (a2.Y - a1.Y);
                }

                // Edge b is tested on its own, so one call can move an endpoint of each edge.
                // These are the polygons' own vertex objects, so the moves change the input
                // coordinates, and RemoveIntersections does not undo them.
                if (alphaB * alphaB < epsilon)
                {
                    b1.X = b1.X + ROK.esx(80803) * (b2.X - b1.X);
                    b1.Y = b1.Y + ROK.esx(80811) * (b2.Y - b1.Y);
                }
                else if ((ROK.esx(80819) - alphaB) * (ROK.esx(80827) - alphaB) < epsilon)
                {
                    b2.X = b1.X + ROK.esx(80835) * (b2.X - b1.X);
                    b2.Y = b1.Y + ROK.esx(80843) * (b2.Y - b1.Y);
                }
            }
            catch (Exception x)
            {
                QPK.D(x, this, a1, a2, b1, b2, alphaA, alphaB);
                throw;
            }
        }

        /// <summary>
        /// IsOutside uses this to test its probe segment against one polygon edge. touching is
        /// passed by ref and written only when an alpha exactly equals one of the ROK.esx
        /// constants; otherwise the caller's value is left unchanged.
        /// </summary>
        private static bool EdgesCross(ClipVertex a1, ClipVertex a2, ClipVertex b1, ClipVertex b2, ref bool touching)
        {
            bool result = false;
            double x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0, x3 = 0.0, y3 = 0.0, x4 = 0.0, y4 = 0.0;
            double denominator = 0.0, alphaA = 0.0, alphaB = 0.0;
            try
            {
                result = ROK.A(80851) != 0;
                x1 = a1.X;
                y1 = a1.Y;
                x2 = a2.X;
                y2 = a2.Y;
                x3 = b1.X;
                y3 = b1.Y;
                x4 = b2.X;
                y4 = b2.Y;
                // denominator is the 2D cross product of the two edge directions. alphaA is the
                // position along a1-a2 and alphaB the position along b1-b2, so the meeting point
                // is a1 + alphaA*(a2-a1). Example: a1=(0,0), a2=(2,0), b1=(1,-1), b2=(1,1) give
                // denominator 2*2-0*0=4, alphaA=(0*1-2*(-1))/4=0.5 and alphaB=(2*1-0*(-1))/4=0.5,
                // so the edges meet at (1,0).
                denominator = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
                if (denominator != ROK.esx(80855))
                {
                    alphaA = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / denominator;
                    alphaB = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / denominator;
                    // The touching case is decided by exact equality, with no tolerance. A strict
                    // in-range test on both alphas then decides a real crossing, and all other
                    // positions give the third result. A denominator equal to the ROK.esx constant
                    // goes to the outer else branch.
                    if (alphaA == ROK.esx(80863) || alphaA == ROK.esx(80871) || alphaB == ROK.esx(80879) || alphaB == ROK.esx(80887))
                    {
                        touching = ROK.A(80895) != 0;
                        result = ROK.A(80899) != 0;
                    }
                    else if (alphaA > ROK.esx(80903) && alphaA < ROK.esx(80911) && alphaB > ROK.esx(80919) && alphaB < ROK.esx(80927))
                    {
                        result = ROK.A(80935) != 0;
                    }
                    else
                    {
                        result = ROK.A(80939) != 0;
                    }
                }
                else
                {
                    result = ROK.A(80943) != 0;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Gathers the arguments and every local into an array that is sized and indexed by
                // ROK.A values, then passes it to QPK.A before rethrowing.
                object[] values = new object[ROK.A(80947)];
                values[ROK.A(80951)] = a1;
                values[ROK.A(80955)] = a2;
                values[ROK.A(80959)] = b1;
                values[ROK.A(80963)] = b2;
                values[ROK.A(80967)] = touching;
                values[ROK.A(80971)] = result;
                values[ROK.A(80975)] = x1;
                values[ROK.A(80979)] = y1;
                values[ROK.A(80983)] = x2;
                values[ROK.A(80987)] = y2;
                values[ROK.A(80991)] = x3;
                values[ROK.A(80995)] = y3;
                values[ROK.A(80999)] = x4;
                values[ROK.A(81003)] = y4;
                values[ROK.A(81007)] = denominator;
                values[ROK.A(81011)] = alphaA;
                values[ROK.A(81015)] = alphaB;
                QPK.A(ex, values);
                throw;
            }
        }
        /// <summary>
        /// Uses the same parameter computation as EdgesCross but looks only for near-endpoint cases
        /// within the epsilon tolerance. Its boolean result is what SnapToPolygon checks after each
        /// pair of edges.
        /// </summary>
        private bool SnapNearIntersection(ClipVertex a1, ClipVertex a2, ClipVertex b1, ClipVertex b2)
        {
            bool result = false;
            double x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0, x3 = 0.0, y3 = 0.0, x4 = 0.0, y4 = 0.0;
            double denominator = 0.0, alphaA = 0.0, alphaB = 0.0;
            try
            {
                result = ROK.A(81019) != 0;
                x1 = a1.X;
                y1 = a1.Y;
                x2 = a2.X;
                y2 = a2.Y;
                x3 = b1.X;
                y3 = b1.Y;
                x4 = b2.X;
                y4 = b2.Y;
                denominator = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
                if (denominator != ROK.esx(81023))
                {
                    alphaA = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / denominator;
                    alphaB = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / denominator;
                    if (alphaA * alphaA < epsilon || (ROK.esx(81031) - alphaA) * (ROK.esx(81039) - alphaA) < epsilon || alphaB * alphaB < epsilon || (ROK.esx(81047) - alphaB) * (ROK.esx(81055) - alphaB) < epsilon)
                    {
                        // Any of the four squared tests is enough to move endpoints. SnapEndpoints
                        // then decides which endpoint of each edge, if any, moves.
                        SnapEndpoints(a1, a2, b1, b2, alphaA, alphaB);
                        result = ROK.A(81063) != 0;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(81067)];
                values[ROK.A(81071)] = this;
                values[ROK.A(81075)] = a1;
                values[ROK.A(81079)] = a2;
                values[ROK.A(81083)] = b1;
                values[ROK.A(81087)] = b2;
                values[ROK.A(81091)] = result;
                values[ROK.A(81095)] = x1;
                values[ROK.A(81099)] = y1;
                values[ROK.A(81103)] = x2;
                values[ROK.A(81107)] = y2;
                values[ROK.A(81111)] = x3;
                values[ROK.A(81115)] = y3;
                values[ROK.A(81119)] = x4;
                values[ROK.A(81123)] = y4;
                values[ROK.A(81127)] = denominator;
                values[ROK.A(81131)] = alphaA;
                values[ROK.A(81135)] = alphaB;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Clip uses this for every pair of original edges. A crossing is written into the four
        /// output arrays at a ROK.A index, and count, which Clip uses as its loop bound, is set
        /// from ROK.A.
        /// </summary>
        private bool Intersect(ClipVertex a1, ClipVertex a2, ClipVertex b1, ClipVertex b2, ref int count, double[] xs, double[] ys, double[] alphasA, double[] alphasB)
        {
            bool result = false;
            double x1 = 0.0, y1 = 0.0, x2 = 0.0, y2 = 0.0, x3 = 0.0, y3 = 0.0, x4 = 0.0, y4 = 0.0;
            double denominator = 0.0, alphaA = 0.0, alphaB = 0.0, ix = 0.0, iy = 0.0;
            try
            {
                result = ROK.A(81139) != 0;
                // count is reset on every call. A near-endpoint or non-crossing result therefore
                // leaves count at this value, and no stale entry from an earlier pair is reused.
                count = ROK.A(81143);
                x1 = a1.X;
                y1 = a1.Y;
                x2 = a2.X;
                y2 = a2.Y;
                x3 = b1.X;
                y3 = b1.Y;
                x4 = b2.X;
                y4 = b2.Y;
                denominator = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
                if (denominator != ROK.esx(81147))
                {
                    alphaA = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / denominator;
                    alphaB = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / denominator;
                    // Near-endpoint cases are checked before the in-range test. A crossing within
                    // the tolerance of an endpoint is therefore never recorded here; SnapEndpoints
                    // moves the endpoints instead.
                    if (alphaA * alphaA < epsilon || (ROK.esx(81155) - alphaA) * (ROK.esx(81163) - alphaA) < epsilon || alphaB * alphaB < epsilon || (ROK.esx(81171) - alphaB) * (ROK.esx(81179) - alphaB) < epsilon)
                    {
                        SnapEndpoints(a1, a2, b1, b2, alphaA, alphaB);
                        result = ROK.A(81187) != 0;
                    }
                    else if (alphaA > ROK.esx(81191) && alphaA < ROK.esx(81199) && alphaB > ROK.esx(81207) && alphaB < ROK.esx(81215))
                    {
                        // The point is computed from edge a's parameter. Both alphaA and alphaB
                        // are kept so that each copy of the intersection can be sorted along its
                        // own edge by InsertIntersection.
                        ix = x1 + alphaA * (x2 - x1);
                        iy = y1 + alphaA * (y2 - y1);
                        ys[ROK.A(81223)] = iy;
                        xs[ROK.A(81227)] = ix;
                        alphasA[ROK.A(81231)] = alphaA;
                        alphasB[ROK.A(81235)] = alphaB;
                        count = ROK.A(81239);
                        result = ROK.A(81243) != 0;
                    }
                    else
                    {
                        result = ROK.A(81247) != 0;
                    }
                }
                else
                {
                    result = ROK.A(81251) != 0;
                }
                return result;
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(81255)];
                values[ROK.A(81259)] = this;
                values[ROK.A(81263)] = a1;
                values[ROK.A(81267)] = a2;
                values[ROK.A(81271)] = b1;
                values[ROK.A(81275)] = b2;
                values[ROK.A(81279)] = count;
                values[ROK.A(81283)] = xs;
                values[ROK.A(81287)] = ys;
                values[ROK.A(81291)] = alphasA;
                values[ROK.A(81295)] = alphasB;
                values[ROK.A(81299)] = result;
                values[ROK.A(81303)] = x1;
                values[ROK.A(81307)] = y1;
                values[ROK.A(81311)] = x2;
                values[ROK.A(81315)] = y2;
                values[ROK.A(81319)] = x3;
                values[ROK.A(81323)] = y3;
                values[ROK.A(81327)] = x4;
                values[ROK.A(81331)] = y4;
                values[ROK.A(81335)] = denominator;
                values[ROK.A(81339)] = alphaA;
                values[ROK.A(81343)] = alphaB;
                values[ROK.A(81347)] = ix;
                values[ROK.A(81351)] = iy;
                QPK.A(ex, values);
                throw;
            }
        }


        //==============================
        //       isOutside
        //==============================
        private bool IsOutside(ClipVertex vertex)
        {
            int crossings = 0;
            bool touching = false;
            double y = 0.0;
            ClipVertex rayStart = null;
            ClipVertex edgeStart = null;
            try
            {
                crossings = ROK.A(81355);
                touching = ROK.A(81359) != 0;
                // The probe is a copy that shares Next and Prev with the original vertex, which is
                // how the retry below reaches the vertex after it in the tested vertex's ring.
                vertex = new ClipVertex(vertex);
                y = vertex.Y;
                // rayStart uses a fixed x from ROK.esx and the first vertex's y, and it is built
                // once. After a retry, the probe segment runs from this same start to the next
                // vertex.
                rayStart = new ClipVertex(ROK.esx(81363), y, ROK.esx(81371), ROK.esx(81379), ROK.A(81387), null, null, null, ROK.A(81391) != 0, null, ROK.esx(81395), ROK.A(81403) != 0, ROK.A(81407) != 0, NewVertexId());
                // Each pass scans every original edge of this polygon and counts crossings with
                // EdgesCross. When an edge meets the probe exactly at an endpoint, the probe moves
                // to the next vertex, the count is reset and the scan starts over. The final
                // answer depends on whether the count divides evenly by a ROK.A value.
                while (touching)
                {
                    edgeStart = head;
                    touching = ROK.A(81411) != 0;

                    do
                    {
                        if (!edgeStart.IsIntersection/*not intersection*/)
                        {
                            // Edges run only between original vertices, and any intersection
                            // vertices inserted by Clip are skipped. The test therefore sees the
                            // input outline even while intersections are present in the ring.
                            if (EdgesCross(rayStart, vertex, edgeStart, SkipIntersections(edgeStart.Next)/*adjacent edge*/, ref touching))
                            {
                                crossings += ROK.A(81415);
                            }
                            if (touching)
                            {
                                vertex = new ClipVertex(vertex.Next);
                                crossings = ROK.A(81419);
                                break;
                            }
                        }
                        edgeStart = edgeStart.Next;
                    }
                    while (edgeStart.Id() != head.Id());
                }
                if (crossings % ROK.A(81423) == 0)
                {
                    return ROK.A(81427) != 0;
                }
                return ROK.A(81431) != 0;
            }
            catch (Exception n)
            {
                QPK.D(n, this, vertex, crossings, touching, y, rayStart, edgeStart);
                throw;
            }
        }


        //==============================
        //       snapToPolygon
        //==============================
        private void SnapToPolygon(ClipPolygon other)
        {
            ClipVertex vertex = null, otherVertex = null;
            bool snapped = false;
            ClipVertex edgeEnd = null, otherEdgeEnd = null;
            try
            {
                // Repeats full passes over every pair of original edges, one from each polygon,
                // until a pass snaps nothing, because moving an endpoint can bring it near another
                // edge. Each pass does work proportional to the product of the two edge counts.
                vertex = head;
                otherVertex = other.Head;
                snapped = ROK.A(81435) != 0;
                while (snapped)
                {
                    snapped = ROK.A(81439) != 0;
                    double id, headId;
                    do
                    {
                        if (!vertex.IsIntersection/*not intersection*/)
                        {
                            edgeEnd = SkipIntersections(vertex.Next/*adjacent edge*/);
                            double otherId, otherHeadId;

                            do
                            {
                                if (!otherVertex.IsIntersection/*not intersection*/)
                                {
                                    otherEdgeEnd = SkipIntersections(otherVertex.Next/*adjacent edge*/);
                                    if (SnapNearIntersection(vertex, edgeEnd, otherVertex, otherEdgeEnd))
                                    {
                                        snapped = ROK.A(81443) != 0;
                                    }
                                }
                                // otherVertex is never reset to other's head. The inner loop ends
                                // exactly when it is back there, though, so every inner pass
                                // starts at other's head.
                                otherVertex = otherVertex.Next;
                                otherId = otherVertex.Id(); otherHeadId = other.head.Id();
                            }
                            while (otherId != otherHeadId);
                        }
                        vertex = vertex.Next;
                        id = vertex.Id(); headId = head.Id();
                    }
                    while (id != headId);

                }
            }
            catch (Exception x)
            {

                QPK.D(x, this, other, vertex, otherVertex, snapped, edgeEnd, otherEdgeEnd);
                throw;
            }
        }



        //==============================
        //       newPolygon
        //==============================
        public void AddVertex(double x, double y, double pointX, double pointY, int contour)
        {
            ClipVertex vertex = null;
            try
            {
                // Flags and alpha come from ROK values. The point is built from pointX, pointY and
                // contour and is kept apart from the x and y used for geometry. InsertVertex
                // appends the vertex as the new tail.
                vertex = new ClipVertex(x, y, pointX, pointY, contour, null, null, null, ROK.A(81447) != 0, null, ROK.esx(81451), ROK.A(81459) != 0, ROK.A(81463) != 0, NewVertexId());
                InsertVertex(vertex);
            }
            catch (Exception n)
            {
                QPK.D(n, this, x, y, pointX, pointY, contour, vertex);
                throw;
            }
        } //end newPolygon


        //==============================
        //       clip
        //       --------------------
        //       clip a polygon at the current level
        //==============================
        public List<ClipPolygon> Clip(ClipPolygon other, ClipOperation operation)
        {
            ClipPolygon current = null;
            List<ClipPolygon> list = null;
            int count = 0;
            double[] xs = null;
            double[] ys = null;
            double[] alphas = null;
            double[] otherAlphas = null;
            ClipVertex vertex = null;
            ClipVertex otherVertex = null;
            bool thisEntry = false;
            bool otherEntry = false;
            bool entry = false;
            ClipVertex edgeEnd = null;
            int otherIndex = 0;
            ClipVertex otherEdgeEnd = null;
            int i = 0;
            ClipVertex intersection = null;
            ClipVertex otherIntersection = null;
            ClipVertex walker = null;
            ClipPolygon piece = null;
            ClipVertex forwardCopy = null;
            ClipVertex backwardCopy = null;

            try
            {
                current = null;
                // The crossing buffers are sized from ROK.A once and reused for every pair of
                // edges; Intersect overwrites them on each call.
                list = new List<ClipPolygon>();
                count = ROK.A(81467);
                xs = new double[ROK.A(81471)];
                ys = new double[ROK.A(81475)];
                alphas = new double[ROK.A(81479)];
                otherAlphas = new double[ROK.A(81483)];
                // Snapping runs before any intersection is inserted and may move vertices of both
                // polygons that lie within the tolerance of a crossing.
                SnapToPolygon(other);
                vertex = head;
                otherVertex = other.Head;


                double vertexId, headId;
                // The outer loop runs over this polygon's original edges and the inner loop over
                // other's. Intersection vertices inserted during the loops are skipped by the
                // IsIntersection tests and by SkipIntersections, so each edge is measured between
                // its original endpoints.
                do
                {
                    if (!vertex.IsIntersection/*not intersection*/)
                    {
                        edgeEnd = SkipIntersections(vertex.Next/*adjacent edge*/);
                        otherIndex = ROK.A(81487);

                        double otherId, otherHeadId;
                        do
                        {
                            if (!otherVertex.IsIntersection/*not intersection*/)
                            {
                                otherEdgeEnd = SkipIntersections(otherVertex.Next/*adjacent edge*/);
                                if (Intersect(vertex, edgeEnd, otherVertex, otherEdgeEnd, ref count, xs, ys, alphas, otherAlphas))
                                {
                                    for (i = ROK.A(81491); i < count; i += ROK.A(81543))
                                    {
                                        // Each crossing becomes two vertices, one per polygon, at
                                        // the same coordinates. Each carries the alpha of its own
                                        // edge, and the two are linked to each other through
                                        // Neighbor. Point data is copied from the start vertex of
                                        // the edge through PointX, PointY and PointContour.
                                        intersection = new ClipVertex(xs[i], ys[i], vertex.PointX(ROK.A(81495) != 0), vertex.PointY(ROK.A(81499) != 0), vertex.PointContour(ROK.A(81503) != 0), null, null, null, ROK.A(81507) != 0, null, alphas[i], ROK.A(81511) != 0, ROK.A(81515) != 0, NewVertexId());
                                        otherIntersection = new ClipVertex(xs[i], ys[i], otherVertex.PointX(ROK.A(81519) != 0), otherVertex.PointY(ROK.A(81523) != 0), otherVertex.PointContour(ROK.A(81527) != 0), null, null, null, ROK.A(81531) != 0, null, otherAlphas[i], ROK.A(81535) != 0, ROK.A(81539) != 0, NewVertexId());
                                        intersection.Neighbor = otherIntersection;
                                        otherIntersection.Neighbor = intersection;

                                        // Both copies are spliced between the original endpoints
                                        // of their edges, sorted by alpha among the intersections
                                        // already found on that edge.
                                        InsertIntersection(intersection, vertex, edgeEnd);
                                        other.InsertIntersection(otherIntersection, otherVertex, otherEdgeEnd);
                                    }
                                }//if(intersect)
                            }
                            otherVertex = otherVertex.Next;
                            otherIndex += ROK.A(81547);
                            otherId = otherVertex.Id(); otherHeadId = other.head.Id();
                        }
                        while (otherId != otherHeadId);

                    }
                    vertex = vertex.Next;
                    vertexId = vertex.Id(); headId = head.Id();
                }
                while (vertexId != headId);


                // The operation picks the starting entry values for each polygon from ROK.A. Any
                // value not listed falls through to the default pair.
                switch (operation)
                {
                    case ClipOperation.Union:
                        thisEntry = ROK.A(81551) != 0;
                        otherEntry = ROK.A(81555) != 0;
                        break;
                    case ClipOperation.Intersection:
                        thisEntry = ROK.A(81559) != 0;
                        otherEntry = ROK.A(81563) != 0;
                        break;
                    case ClipOperation.DifferenceAB:
                        thisEntry = ROK.A(81567) != 0;
                        otherEntry = ROK.A(81571) != 0;
                        break;
                    case ClipOperation.DifferenceBA:
                        thisEntry = ROK.A(81575) != 0;
                        otherEntry = ROK.A(81579) != 0;
                        break;
                    default:
                        thisEntry = ROK.A(81583) != 0;
                        otherEntry = ROK.A(81587) != 0;
                        break;
                }
                vertex = head;

                // The head always stays an original vertex, because intersections are spliced in
                // only after an edge's start. Whether the head lies outside the other polygon
                // decides the entry value of the first intersection after it: it is thisEntry as
                // is, or thisEntry compared with a ROK.A value.
                if (other.IsOutside(vertex))
                {
                    entry = (thisEntry ? 1 : 0) == ROK.A(81591);
                }
                else
                {
                    entry = thisEntry;
                }
                double markId, markHeadId;
                do
                {
                    // Walking from the head, each intersection receives the current entry value.
                    // entry is then recomputed from itself by the same comparison with a ROK.A
                    // value, which carries the state from one intersection to the next along the
                    // ring.
                    if (vertex.IsIntersection)
                    {
                        vertex.Entry = entry;
                        entry = (entry ? 1 : 0) == ROK.A(81595);
                    }
                    vertex = vertex.Next;
                    markId = vertex.Id(); markHeadId = head.Id();
                }
                while (markId != markHeadId);

                otherVertex = other.head;
                // Applies the same marking to the other polygon, using otherEntry and this polygon
                // as the containment test.
                if (IsOutside(otherVertex))
                {
                    entry = (otherEntry ? 1 : 0) == ROK.A(81599);
                }
                else
                {
                    entry = otherEntry;
                }
                double otherMarkId, otherMarkHeadId;
                do
                {
                    if (otherVertex.IsIntersection)
                    {
                        otherVertex.Entry = entry;
                        entry = (entry ? 1 : 0) == ROK.A(81603);
                    }
                    otherVertex = otherVertex.Next;
                    otherMarkId = otherVertex.Id(); otherMarkHeadId = other.head.Id();
                }
                while (otherMarkId != otherMarkHeadId);



                // Each round of tracing starts at an intersection that is not yet done and builds
                // one output polygon. Setting Done also marks the Neighbor, so each crossing is
                // used only once, from whichever polygon reaches it first.
                while (HasUndoneIntersection())
                {
                    walker = FirstNotDone();
                    piece = new ClipPolygon(null);
                    do
                    {
                        walker.Done = ROK.A(81607) != 0;
                        // An Entry intersection walks forward along Next; any other walks backward
                        // along Prev. Each vertex is copied up to and including the next
                        // intersection, whose Neighbor then continues the walk in the other
                        // polygon.
                        if (walker.Entry)
                        {
                            do
                            {
                                walker = walker.Next;
                                // Fresh vertices are created, so the output shares no nodes with
                                // the input rings. Point data is read through the walker's
                                // accessors, which for intersections comes from the Neighbor.
                                forwardCopy = new ClipVertex(walker.X, walker.Y, walker.PointX(ROK.A(81611) != 0), walker.PointY(ROK.A(81615) != 0), walker.PointContour(ROK.A(81619) != 0), null, null, null, ROK.A(81623) != 0, null, ROK.esx(81627), ROK.A(81635) != 0, ROK.A(81639) != 0, NewVertexId());
                                piece.InsertVertex(forwardCopy);
                            }
                            while (!walker.IsIntersection);
                        }
                        else
                        {
                            do
                            {
                                walker = walker.Prev;
                                backwardCopy = new ClipVertex(walker.X, walker.Y, walker.PointX(ROK.A(81643) != 0), walker.PointY(ROK.A(81647) != 0), walker.PointContour(ROK.A(81651) != 0), null, null, null, ROK.A(81655) != 0, null, ROK.esx(81659), ROK.A(81667) != 0, ROK.A(81671) != 0, NewVertexId());
                                piece.InsertVertex(backwardCopy);
                            }
                            while (!walker.IsIntersection);
                        }
                        // Jumps to the twin in the other polygon. The trace ends on reaching an
                        // intersection already marked done, such as the one where this piece
                        // started.
                        walker = walker.Neighbor;
                    }
                    while (!walker.Done);
                    // Chains the pieces: each piece's head Owner refers to the piece built before
                    // it, and current ends up as the last piece.
                    if (current != null)
                    {//get the polygons in the right order
                        piece.head.Owner = current;
                    }
                    current = piece;
                    list.Add(current);
                }
                // Both rings are restored to their original vertices whether or not pieces were
                // found. Coordinates moved by snapping stay moved.
                RemoveIntersections();
                other.RemoveIntersections();
                // No piece was traced, so the result follows from containment tests on each
                // polygon's head vertex.
                if (current == null)
                {
                    switch (operation)
                    {
                        case ClipOperation.Union:
                            vertex = head;
                            otherVertex = other.head;
                            // If this head is found outside other, only other is returned.
                            // Otherwise, if other's head is found outside this, only this is
                            // returned; failing both, both are returned, this first.
                            if (other.IsOutside(vertex))
                            {
                                current = other;
                                list.Add(current);
                            }
                            else
                            {
                                if (IsOutside(otherVertex))
                                {
                                    current = this;
                                    list.Add(current);
                                }
                                else
                                {
                                    list.Add(this);
                                    current = other;
                                    list.Add(current);
                                }
                            }
                            break;
                        // Runs the same tests as the union but returns this in the first case and
                        // other in the second. If neither holds, the list stays empty.
                        case ClipOperation.Intersection:
                            vertex = head;
                            otherVertex = other.head;
                            if (other.IsOutside(vertex))
                            {
                                current = this;
                                list.Add(current);
                            }
                            else if (IsOutside(otherVertex))
                            {
                                current = other;
                                list.Add(current);
                            }
                            else
                            {
                                current = null;
                            }
                            break;
                        case ClipOperation.DifferenceAB:
                            vertex = head;
                            otherVertex = other.head;
                            // current wraps this polygon's head in a new ClipPolygon that shares
                            // its vertices. The branches below return both inputs, null, or this
                            // polygon alone.
                            current = new ClipPolygon(vertex);
                            if (IsOutside(otherVertex))
                            {
                                list.Add(this);
                                list.Add(other);
                            }
                            else if (other.IsOutside(vertex))
                            {
                                // In this case the method returns null rather than an empty list,
                                // so callers must handle a null result.
                                list = null;
                            }
                            else
                            {
                                current = this;
                                list.Add(current);
                            }
                            break;
                        case ClipOperation.DifferenceBA:
                            // Returns a copy of other, made after its intersections were removed,
                            // when other's head is not found outside this. Otherwise the list
                            // stays empty.
                            if (!IsOutside(other.head))
                            {
                                current = other.Duplicate();
                                list.Add(current);
                            }
                            break;
                        default:
                            // Any other operation value returns a copy of this polygon.
                            current = Duplicate();
                            list.Add(current);
                            break;
                    }
                }
                else if (head.Owner != null)
                {
                    // When this polygon's head has an Owner, the last piece takes it over and is
                    // added to the list again, so it appears in the list twice.
                    current.head.Owner = head.Owner;
                    list.Add(current);
                }

                return list;
            }
            catch (Exception n)
            {
                object[] values = new object[ROK.A(81675)];
                values[ROK.A(81679)] = this;
                values[ROK.A(81683)] = other;
                values[ROK.A(81687)] = operation;
                values[ROK.A(81691)] = current;
                values[ROK.A(81695)] = list;
                values[ROK.A(81699)] = count;
                values[ROK.A(81703)] = xs;
                values[ROK.A(81707)] = ys;
                values[ROK.A(81711)] = alphas;
                values[ROK.A(81715)] = otherAlphas;
                values[ROK.A(81719)] = vertex;
                values[ROK.A(81723)] = otherVertex;
                values[ROK.A(81727)] = thisEntry;
                values[ROK.A(81731)] = otherEntry;
                values[ROK.A(81735)] = entry;
                values[ROK.A(81739)] = edgeEnd;
                values[ROK.A(81743)] = otherIndex;
                values[ROK.A(81747)] = otherEdgeEnd;
                values[ROK.A(81751)] = i;
                values[ROK.A(81755)] = intersection;
                values[ROK.A(81759)] = otherIntersection;
                values[ROK.A(81763)] = walker;
                values[ROK.A(81767)] = piece;
                values[ROK.A(81771)] = forwardCopy;
                values[ROK.A(81775)] = backwardCopy;
                QPK.A(n, values);
                throw;
            }
        }

        //************** end class ClipPolygon ***************
    }

    #endregion


    #region OBJECT-RELATIONAL CLIPPER CLASSES

    //-----point type-----

    //POINT: point (x,y) with contour ID

    internal class ClipPoint
    {
        // ****** Class field definitions ****** 
        //data members
        private double x, y;
        private int contourId;
        //******END class field definitions ****** 
        //****** Class methods ****** 
        public ClipPoint(double x, double y, int contourId)
        {
            // There are no setters, so a ClipPoint keeps these values for its whole life.
            this.x = x;
            this.y = y;
            this.contourId = contourId;
        }
        public double X
        {
            get
            {
                try
                {
                    return x;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);

                    throw;
                }
            }

        } //End accessor
        public double Y
        {
            get
            {

                try
                {
                    return y;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }

        } //End accessor
        public int ContourId()
        {
            try
            {
                return contourId;
            }
            catch (Exception b)
            {

                QPK.A(b, this);
                throw;
            }
        }
    }

    //*************** end class ClipPoint ***************


    //----- vertex type -----

    internal class ClipVertex
    {

        // ****** Class field definitions ****** \\ 

        //Vertex data
        private double x, y;//coordinates																
        /// <summary>
        /// Ring links maintained by ClipPolygon's insert and remove methods. A lone vertex links to
        /// itself.
        /// </summary>
        private ClipVertex next, prev;//next and previous vertices in a contour
        /// <summary>
        /// point is this vertex's own data. alternatePoint is written only through the Point
        /// setter, and ClipPolygon uses it to hold the predecessor's point.
        /// </summary>
        private ClipPoint point, alternatePoint;//point data (X,Y,contour)
        private ClipPolygon owner;//owner polygon
        /// <summary>
        /// Set only by the constructors; there is no setter.
        /// </summary>
        private bool isIntersection;//true if vertex is an intersection
        /// <summary>
        /// Links an intersection to its twin in the other polygon. The Done setter and the PointX,
        /// PointY and PointContour accessors follow this link.
        /// </summary>
        private ClipVertex neighbor;//used only in intersections

        /// <summary>
        /// The position along the original edge. It is set only by the constructors, and
        /// InsertIntersection sorts by it.
        /// </summary>
        private double alpha;//used only in intersections
        private bool entry;//used only in intersections
        //variables used to facilitate vertex traversal
        private bool done;//true once the vertex has been visited
        /// <summary>
        /// Taken from the shared static counter in the main constructor, or copied by the copy
        /// constructor, so a copy compares equal to its source in Id() tests.
        /// </summary>
        private int id;//local unique vertex ID
        //used to assign a unique ID to vertices

        private static int nextId;
        //****** END class field definitions ****** 
        //****** Class methods ****** 

        //Constructors

        //copy constructor
        public ClipVertex(ClipVertex source)
        {
            // Makes a shallow copy: the links, the neighbor and both ClipPoint references are
            // shared with the source, and the id is reused rather than drawn from nextId.
            x = source.X;
            y = source.Y;
            next = source.next;
            prev = source.prev;
            owner = source.owner;
            isIntersection = source.isIntersection;
            neighbor = source.neighbor;
            alpha = source.alpha;
            entry = source.entry;
            done = source.done;
            id = source.id;
            point = source.point;
            alternatePoint = source.alternatePoint;
        }
        public ClipVertex(double x, double y, double pointX,
                      double pointY, int contour, ClipVertex next, ClipVertex prev, ClipPolygon owner, bool isIntersection,
                      ClipVertex neighbor, double alpha, bool entry, bool done, int vertexId)
        {
            this.x = x;
            this.y = y;
            this.next = next;
            this.prev = prev;
            this.owner = owner;
            this.isIntersection = isIntersection;
            this.neighbor = neighbor;
            this.alpha = alpha;
            this.entry = entry;
            this.done = done;
            // The vertexId argument is replaced by the next value of the static counter shared by
            // all vertices, which advances by a ROK.A step on each construction.
            int current = nextId;
            nextId = current + ROK.A(81811);
            vertexId = current;
            id = vertexId;
            // This constructor always builds a new ClipPoint. alternatePoint is not assigned here,
            // so it stays null until the Point setter is called.
            point = new ClipPoint(pointX, pointY, contour);
        }
        //************** end constructors ***************

        // ***** Accessor methods *****

        public double X // X field
        {
            get
            {
                try
                {
                    return x;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            // SnapEndpoints uses this setter to move vertices in place, so every ring that holds
            // this object sees the new position.
            set
            {
                try
                {
                    x = value;
                }
                catch (Exception n)
                {
                    QPK.D(n, this, value);

                    throw;
                }
            }
        }

        public double Y // Y field
        {
            get
            {
                try
                {
                    return y;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            set
            {

                try
                {
                    y = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        public ClipVertex Next // next field
        {
            get
            {
                try
                {

                    return next;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }


            // Changing Next alone does not update the other vertex's Prev. The ClipPolygon ring
            // methods set both sides.
            set
            {
                try
                {

                    next = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }

        }

        public ClipVertex Prev // prev field    
        {
            get
            {
                try
                {
                    return prev;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    prev = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        public ClipPoint Point
        {
            get
            {
                try
                {
                    return point;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            // The setter writes alternatePoint while the getter returns point, so reading Point
            // after setting it does not return the value just set.
            set
            {
                try
                {
                    alternatePoint = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        public ClipPolygon Owner
        {
            get
            {
                try
                {
                    return owner;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            // Clip uses the head vertex's Owner to link each result piece to the one built before
            // it.
            set
            {
                try
                {
                    owner = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        public ClipVertex Neighbor
        {
            get
            {
                try
                {
                    return neighbor;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            set
            {

                try
                {
                    neighbor = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read-only: alpha can be set only through the constructors.
        /// </summary>
        public double Alpha
        {
            get
            {

                try
                {
                    return alpha;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }

        }
        public bool IsIntersection
        {
            get
            {
                try
                {
                    return isIntersection;
                }
                catch (Exception b)
                {

                    QPK.A(b, this);
                    throw;
                }
            }

        }

        public bool Done
        {
            get
            {
                try
                {
                    return done;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            set
            {

                try
                {
                    // When the neighbor is not yet done, it is updated through its own setter.
                    // That nested call checks this vertex, whose done field already holds the new
                    // value.
                    done = value;
                    if (
                           neighbor
                           != null && //if I have a sibling
                           !neighbor.Done/*and my sibling isn't done*/)
                    {
                        neighbor.Done = ROK.A(81799) != 0;//I can be too
                    }
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }

        }

        public bool Entry
        {
            get
            {
                try
                {
                    return entry;
                }
                catch (Exception m)
                {

                    QPK.A(m, this);
                    throw;
                }
            }
            // Set by Clip's marking loops. PointX, PointY and PointContour read it on the twin to
            // choose between point and alternatePoint.
            set
            {

                try
                {
                    entry = value;
                }
                catch (Exception n)
                {

                    QPK.D(n, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the int id widened to double. Ring walks compare these values to find their way
        /// back to the head.
        /// </summary>
        public double Id()
        {

            try
            {
                return id;
            }
            catch (Exception b)
            {

                QPK.A(b, this);
                throw;
            }
        }

        //return the X of the point data, taken from the neighbor for intersections
        public double PointX(bool primary)
        {
            try
            {
                // An intersection takes its data from its twin: the twin's own point when the twin
                // is an entry, otherwise the twin's alternatePoint, which holds the point of the
                // vertex before it. The primary flag is not used in this branch.
                if (IsIntersection)
                {
                    if (neighbor.Entry)
                    {
                        return neighbor.point.X;
                    }
                    else
                    {
                        return neighbor.alternatePoint.X;
                    }

                }
                else if (primary)
                {
                    // For an original vertex, the flag picks either the vertex's own point or its
                    // alternate.
                    return point.X;
                }
                else
                {
                    return alternatePoint.X;
                }
            }
            catch (Exception n)
            {
                QPK.D(n, this, primary);
                throw;
            }
        }

        //return the Y of the point data, taken from the neighbor for intersections
        public double PointY(bool primary)
        {
            try
            {
                // Makes the same choice as PointX, for the Y value.
                if (IsIntersection)
                {
                    if (neighbor.Entry)
                    {
                        return neighbor.point.Y;
                    }
                    else
                    {
                        return neighbor.alternatePoint.Y;
                    }
                }
                else if (primary)
                {

                    return point.Y;
                }
                else
                {
                    return alternatePoint.Y;
                }
            }
            catch (Exception n)
            {
                QPK.D(n, this, primary);
                throw;
            }
        }

        public int PointContour(bool primary)
        {
            try
            {
                if (IsIntersection)
                {
                    if (neighbor.Entry)
                    {
                        return neighbor.point.ContourId();
                    }
                    else
                    {
                        // A contour read from an alternatePoint is multiplied by a ROK.A factor; a
                        // contour from the primary point is returned unchanged.
                        return ROK.A(81803)
                               * neighbor.alternatePoint.ContourId();
                    }
                }
                else if (primary)
                {
                    return point.ContourId();
                }
                else
                {
                    return ROK.A(81807) * alternatePoint.ContourId();
                }
            }
            catch (Exception n)
            {
                QPK.D(n, this, primary);
                throw;
            }
        }
    }

    #endregion

    #endregion
}
