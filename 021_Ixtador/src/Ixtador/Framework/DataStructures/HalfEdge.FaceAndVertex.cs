/*
 * Holds the face and vertex records of a half-edge mesh and answers membership queries by walking
 * HalfEdge links. A face keeps one boundary half-edge and follows Next until it returns to it; a
 * vertex keeps one half-edge and circles through Opposite and Prev links. Every walk needs the
 * stored reference set and the links to close back on the start.
 */
namespace Ixtador.Framework.DataStructures
{
    public class HEFace
    {
        #region Constructor

        public HEFace() { }

        #endregion

        #region Private Variables

        /// <summary>
        /// The single boundary half-edge that reaches this face; every query starts its walk here.
        /// </summary>
        private HalfEdge halfEdge;

        #endregion

        #region Public Properties

        public HalfEdge Edge
        {
            get { return halfEdge; }
            set { halfEdge = value; }
        }

        #endregion

        #region Public Functions

        public bool IsEdgeOnFace(HalfEdge edge)
        {
            // The stored edge is tested before Edge.Next is read, then the rest of the loop is
            // scanned until it returns to Edge.
            if (Edge == edge)
            {
                return true;
            }

            HalfEdge currentEdge = Edge.Next;
            while (currentEdge != Edge)
            {
                if (currentEdge == edge)
                {
                    return true;
                }

                currentEdge = currentEdge.Next;
            }

            return false;
        }

        public bool IsVertexOnFace(HEVertex vertex)
        {
            HalfEdge currentEdge = Edge;
            // do-while, so the stored edge's own Vertex is tested before the first Next step; a
            // three-edge face is tested three times.
            do
            {
                if (currentEdge.Vertex == vertex)
                {
                    return true;
                }

                currentEdge = currentEdge.Next;
            } while (currentEdge != Edge);

            return false;
        }

        /// <summary>
        /// Casts a ray from (x, y) toward +x and counts each boundary edge it crosses: the point
        /// is inside when the count is odd.
        /// </summary>
        public bool IsPointInFace(float x, float y)
        {
            int proof = 0;
            HalfEdge currentEdge = Edge;
            do
            {
                // The product of the two Y offsets is at most zero only when y lies between the
                // edge's end Ys, inclusive.
                if (((y - currentEdge.Prev.Vertex.Y) * (y - currentEdge.Vertex.Y) <= 0.0f))
                {
                    float kx = currentEdge.Vertex.Y - currentEdge.Prev.Vertex.Y;
                    float ky = currentEdge.Vertex.X - currentEdge.Prev.Vertex.X;
                    // X where the edge meets the horizontal through y, by linear interpolation:
                    // Prev (0,0), Vertex (2,4), y = 1 gives 1 * 2 / 4 + 0 = 0.5.
                    float intersection = ((y - currentEdge.Prev.Vertex.Y) * ky) / kx + currentEdge.Prev.Vertex.X;
                    if (((intersection - currentEdge.Prev.Vertex.X) * (intersection - currentEdge.Vertex.X) <= 0.0f) && (intersection >= x))
                    {
                        // The crossing counts only when Factorize on the edge's Y and X deltas
                        // lands strictly inside (0, 1) or (-1, 0); other values add nothing.
                        double vecMult = Utilites.Factorize(currentEdge.Vertex.Y - currentEdge.Prev.Vertex.Y, currentEdge.Vertex.X - currentEdge.Prev.Vertex.X);
                        if (vecMult > 0.0f && vecMult < 1.0f)
                        {
                            // In the positive range a crossing exactly on the Prev vertex is
                            // skipped; the negative range below skips one on the current vertex
                            // instead.
                            if ((intersection == currentEdge.Prev.Vertex.X) && (y == currentEdge.Prev.Vertex.Y))
                            {
                                currentEdge = currentEdge.Next;
                                continue;
                            }
                            proof++;
                            currentEdge = currentEdge.Next;
                            continue;
                        }
                        if ((vecMult < 0.0f) && (vecMult > -1.0f))
                        {
                            if ((intersection != currentEdge.Vertex.X) || (y != currentEdge.Vertex.Y))
                            {
                                proof++;
                            }
                        }
                    }
                }
                currentEdge = currentEdge.Next;
            } while (currentEdge != Edge);

            return proof % 2 == 1;
        }

        #endregion
    }

    public class HEVertex
    {
        #region Constructors

        public HEVertex() { }

        #endregion

        #region Private Variables

        private float x;
        private float y;
        private HalfEdge halfEdge;

        #endregion

        #region Public Properties

        public float X
        {
            get { return x; }
            set { x = value; }
        }
        public float Y
        {
            get { return y; }
            set { y = value; }
        }

        public HalfEdge Edge
        {
            get { return halfEdge; }
            set { halfEdge = value; }
        }

        /// <summary>
        /// Same field as Edge under a second name.
        /// </summary>
        public HalfEdge HEdge { get { return halfEdge; } set { halfEdge = value; } }

        public bool IsVerticesOnSameEdge(HEVertex vertex)
        {
            // Starts at Edge.Opposite, tests each step's Next.Vertex and moves on through
            // Prev.Opposite, stopping when back at Edge.Opposite, so Edge must be set and that
            // ring must close.
            HalfEdge currentEdge = Edge.Opposite;
            do
            {
                if (currentEdge.Next.Vertex == vertex)
                {
                    return true;
                }

                currentEdge = currentEdge.Prev.Opposite;
            } while (currentEdge != Edge.Opposite);

            return false;
        }

        #endregion
    }
}
