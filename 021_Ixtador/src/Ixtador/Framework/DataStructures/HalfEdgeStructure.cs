using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// Represents a collection of vertices, faces and edges, also called half-edges
    /// </summary>
    [Serializable]
    public partial class HalfEdgeStructure : IBinarySerializable
    {
        #region Fields 
        /// <summary>
        /// List of faces
        /// </summary>
        private List<HEFace> faces;
        /// <summary>
        /// List of vertices
        /// </summary>
        private List<HEVertex> vertices;
        /// <summary>
        /// List of edges
        /// </summary>
        private List<HalfEdge> edges;
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public HalfEdgeStructure()
        {
            this.faces = new List<HEFace>();
            this.vertices = new List<HEVertex>();
            this.edges = new List<HalfEdge>();
        }

        /// <summary>
        /// Constructor from a list of Gsilines
        /// This constructor will determine the structure from the geometric data of the input lines --each line
        /// becomes an edge
        /// </summary>
        /// <param name="shapeList">List of IxtadorShape's</param>
        public HalfEdgeStructure(IEnumerable<Shapes.IxtadorShape> shapeList)
        {
            faces = new List<HEFace>();
            vertices = new List<HEVertex>();
            edges = new List<HalfEdge>();
            // We are going to pass in a list of shapes and extract out the Glines and GLine chains here
            float epsilon = 0.0001f;
            List<IxtadorLine> gslList = GetGslList(shapeList);

            int ifx, iy;
            IxtadorLine gsl1, gsl2;
            HEVertex vt, vi = null, vj = null;
            HalfEdge halfEdge1, halfEdge2;
            bool isQInside = false;
            bool boolV1Inside = false;
            bool boolV2Inside = false;

            for (ifx = 0; ifx < gslList.Count; ifx++)
            {
                gsl1 = gslList[ifx];
                // Zero-length lines are skipped, because they would give a half-edge whose twin
                // starts at the same vertex. This compares the points with ==, with no tolerance
                // applied.
                if ((gsl1.StartPoint == gsl1.EndPoint))
                {
                    continue; // Do not consider zero length lines
                }
                for (iy = 0; iy < ifx; iy = iy + 1)
                {
                    gsl2 = gslList[iy];
                    // A line is dropped when IsSameLine matches it against any earlier line,
                    // compared with the same tolerance used for vertex merging.
                    if (IsSameLine(gsl1, gsl2, epsilon))
                    {
                        isQInside = true;
                        break;
                    }
                }
                if (isQInside == false)
                {
                    halfEdge1 = new HalfEdge();
                    halfEdge2 = new HalfEdge();
                    for (int vIndex = 0; vIndex < vertices.Count; vIndex++)
                    {
                        vt = vertices[vIndex];
                        // Endpoints within epsilon of an existing vertex reuse that vertex, so
                        // lines that touch share a corner. If several vertices match, the last one
                        // in the list wins.
                        if (IsEqualTo(gsl1.StartPoint.X, gsl1.StartPoint.Y, vt, epsilon))
                        {
                            vi = vt;
                            boolV1Inside = true;
                        }
                        if (IsEqualTo(gsl1.EndPoint.X, gsl1.EndPoint.Y, vt, epsilon))
                        {
                            vj = vt;
                            boolV2Inside = true;
                        }
                    }
                    // Add the vertex if they are not currently there
                    if (!boolV1Inside)
                    {
                        vi = new HEVertex();
                        vi.X = gsl1.StartPoint.X;
                        vi.Y = gsl1.StartPoint.Y;
                        // A new start vertex points at halfEdge2, the half-edge leaving it,
                        // because halfEdge2 starts at vi. Likewise a new end vertex points at
                        // halfEdge1. A reused vertex keeps the half-edge it already had.
                        vi.HEdge = halfEdge2;
                        vertices.Add(vi);
                    }
                    if (!boolV2Inside)
                    {
                        vj = new HEVertex();
                        vj.X = gsl1.EndPoint.X;
                        vj.Y = gsl1.EndPoint.Y;
                        vj.HEdge = halfEdge1;
                        vertices.Add(vj);
                    }
                    // Update half-edges and add to edge list
                    // Edges are added in a twined fashon --i.e. following each
                    // other, unless they are any future sorting updates, this
                    // twining will be maintained
                    halfEdge1.StartVertex = vj;
                    halfEdge2.StartVertex = vi;
                    halfEdge1.Twin = halfEdge2;
                    halfEdge2.Twin = halfEdge1;
                    edges.Add(halfEdge1);
                    edges.Add(halfEdge2);

                    // Reset bools
                    boolV1Inside = false;
                    boolV2Inside = false;
                }
                // The flag is reset for every line, including the skipped ones. Without this, one
                // dropped line would cause every line after it to be dropped too.
                isQInside = false;

            }
            this.Restructure();
        }
        #endregion

        #region Properties
        /// <summary>
        /// List of faces
        /// </summary>
        public IList<HEFace> FaceList
        {
            get { return faces; }
        }
        /// <summary>
        /// List of edges
        /// </summary>
        public IList<HalfEdge> EdgeList
        {
            get { return edges; }
        }
        /// <summary>
        /// List of vertices
        /// </summary>
        public IList<HEVertex> VertexList
        {
            get { return vertices; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a copy of the structure
        /// </summary>
        /// <returns></returns>
        public HalfEdgeStructure Clone()
        {
            HalfEdgeStructure str = new HalfEdgeStructure();
            IList<HEFace> fcs = str.faces;
            IList<HEVertex> vts = str.vertices;
            IList<HalfEdge> eds = str.edges;

            for (int k = 0; k < this.faces.Count; k++)
            {
                HEFace fc = new HEFace();
                fcs.Add(fc);
            }

            for (int k = 0; k < this.vertices.Count; k++)
            {
                HEVertex vt = new HEVertex();

                // Only the coordinates are copied here. All links are set in the mapping passes
                // below, once every object in the copy exists.
                vt.X = this.vertices[k].X;
                vt.Y = this.vertices[k].Y;
                vts.Add(vt);
            }

            for (int k = 0; k < this.edges.Count; k++)
            {
                HalfEdge ed = new HalfEdge();
                eds.Add(ed);
            }

            // Map references:
            for (int k = 0; k < this.faces.Count; k++)
            {
                // The copy is matched by list position: item k of each new list mirrors item k of
                // this structure. Any reference that points outside these lists gives IndexOf -1,
                // which throws here.
                fcs[k].Edge = eds[this.edges.IndexOf(this.faces[k].Edge)];
            }

            for (int k = 0; k < this.vertices.Count; k++)
            {
                vts[k].HEdge = eds[this.edges.IndexOf(this.vertices[k].HEdge)];
            }

            for (int k = 0; k < this.edges.Count; k++)
            {
                eds[k].StartVertex = vts[this.vertices.IndexOf(this.edges[k].StartVertex)];
                eds[k].Face = fcs[this.faces.IndexOf(this.edges[k].Face)];
                eds[k].Last = eds[this.edges.IndexOf(this.edges[k].Last)];
                eds[k].Next = eds[this.edges.IndexOf(this.edges[k].Next)];
                eds[k].Twin = eds[this.edges.IndexOf(this.edges[k].Twin)];
            }

            return str;
        }
        /// <summary>
        /// Translates the structure
        /// </summary>
        /// <param name="dx">Change in x direction</param>
        /// <param name="dy">Change in y direction</param>
        public void Move(float dx, float dy)
        {
            // Only vertices carry coordinates, so shifting them moves the edges and faces with
            // them. For example, dx=2 and dy=-1 turns (3,4) into (5,3).
            for (int k = 0; k < this.vertices.Count; k++)
            {
                vertices[k].X = vertices[k].X + dx;
                vertices[k].Y = vertices[k].Y + dy;
            }
        }
        /// <summary>
        /// Returns true if the given edge lies on the outer boundary of the structure
        /// </summary>
        /// <param name="ed">Edge to be tested</param>
        /// <returns></returns>
        public bool IsEdgeOnOuterFace(HalfEdge ed)
        {
            // This relies on Restructure having placed the outer face at index 0. It throws if
            // there are no faces.
            return this.faces[0].IsEdgeOnFace(ed);
        }
        /// <summary>
        /// Finds all distinct faces in the structure and moves the outer face
        /// to the beginning of the face list
        /// </summary>
        public void Restructure()
        {
            HEFace fc;
            List<HEFace> fcnew = new List<HEFace>();
            List<HalfEdge> edlst = new List<HalfEdge>();
            Comparison<HalfEdge> comparison = new Comparison<HalfEdge>(CompareTwoEdges);


            // 1. Sort edges by their coordinates
            this.edges.Sort(comparison);

            // 2. Determine faces
            bool[] edlstinds = new bool[edges.Count];
            HalfEdge startEdge, nextEdge, followEdge;
            int k;
            for (k = 0; k < this.edges.Count; k = k + 1)
            {
                startEdge = this.edges[k];
                nextEdge = this.edges[k];
                // edlstinds is indexed by position in the sorted list, which is why IndexOf is
                // called on every lookup. Each call is a linear search, so building the faces
                // takes time quadratic in the number of edges.
                if (!edlstinds[this.edges.IndexOf(nextEdge)])
                {
                    // A.) Initialize
                    fc = new HEFace();
                    fcnew.Add(fc);
                    fc.Edge = nextEdge;

                    do
                    {
                        // B.) Gather up all the edges that end at the start vertex of the current edge
                        foreach (HalfEdge ed in this.edges)
                        {
                            // This collects every half-edge that ends at the start vertex of
                            // nextEdge, because an edge ends where its twin starts. nextEdge.Twin
                            // always matches, so edlst is never empty and its IndexOf in step D is
                            // never -1.
                            if (nextEdge.StartVertex == ed.Twin.StartVertex)
                            {
                                edlst.Add(ed);
                            }
                        }
                        // C.) Sort those edges in accordance with standard angle sorting
                        edlst.Sort(CompareTwoEdgesByAngle);

                        // D.) Select the edge that follows the twin of the current edge in the sorted list
                        if (edlst.IndexOf(nextEdge.Twin) == edlst.Count - 1)
                        {
                            followEdge = edlst[0];
                        }
                        else
                        {
                            followEdge = edlst[edlst.IndexOf(nextEdge.Twin) + 1];
                        }
                        // E.) Link the edges, also set the edge's Face property
                        nextEdge.Next = followEdge;
                        // Next and Last are written only during this walk. A half-edge that is
                        // never reached keeps whatever links it had before, and for freshly built
                        // edges those links are unset.
                        followEdge.Last = nextEdge;
                        nextEdge.Face = fc;

                        // F.) Loop back until you arrive at the initial edge that was selected
                        edlstinds[this.edges.IndexOf(nextEdge)] = true;
                        edlst.Clear();
                        nextEdge = followEdge;
                    }
                    while (startEdge != nextEdge);
                }
            }
            // Assign faces to the tructure
            this.faces = fcnew;

            // 3. Find the outer face and put it at the beginning of the face list
            bool isFaceFoundM = false;
            foreach (HEFace item in this.faces)
            {
                foreach (HEFace other in this.faces)
                {
                    // The first test for the outer face: a face that contains the first vertex of
                    // another face, without that vertex lying on its own boundary, is treated as
                    // enclosing it. That face is swapped into index 0.
                    if (item.IsPointInFace(other.Edge.StartVertex.X, other.Edge.StartVertex.Y))
                    {
                        if (!item.IsVertexOnFace(other.Edge.StartVertex))
                        {
                            this.faces[this.faces.IndexOf(item)] = this.faces[0];
                            this.faces[0] = item;
                            isFaceFoundM = true;
                            break;
                        }
                    }
                }
                if (isFaceFoundM)
                {
                    break;
                }
            }
            if (!isFaceFoundM)
            {
                foreach (HEFace item in this.faces)
                {
                    foreach (HalfEdge ed in this.edges)
                    {
                        // The fallback test uses the midpoint of each edge. A face that contains
                        // an edge midpoint, where neither half of that edge lies on the face, is
                        // moved to the front.
                        if (item.IsPointInFace((ed.StartVertex.X + ed.Twin.StartVertex.X) / 2f, (ed.StartVertex.Y + ed.Twin.StartVertex.Y) / 2f))
                        {
                            if (!item.IsEdgeOnFace(ed) && !item.IsEdgeOnFace(ed.Twin))
                            {
                                this.faces[this.faces.IndexOf(item)] = this.faces[0];
                                this.faces[0] = item;
                                isFaceFoundM = true;
                                break;
                            }
                        }
                    }
                    if (isFaceFoundM)
                    {
                        break;
                    }
                }
            }


            // Lastly take the face with the most edges and
            // put this face at the beginning of the face list:
            if (!isFaceFoundM)
            {
                int indOfFace2 = 0;
                int MaxSize = 0;
                foreach (HEFace currFace in faces)
                {
                    int numOfVertices = 1;
                    HalfEdge currHalfEdge = currFace.Edge;
                    do
                    {
                        numOfVertices++;

                        currHalfEdge = currHalfEdge.Next;
                    } while (currHalfEdge != currFace.Edge);

                    if (numOfVertices > MaxSize)
                    {
                        indOfFace2 = faces.IndexOf(currFace);
                        MaxSize = numOfVertices;
                    }
                }

                // This check keeps an empty structure from failing at faces[0]. The same guard is
                // not present in the two searches above, since those loops simply do not run when
                // there are no faces.
                if (faces.Count > 0)
                {
                    // Exchange the two faces at index = 0 and index ind
                    HEFace temp2 = faces[indOfFace2];
                    faces[indOfFace2] = faces[0];
                    faces[0] = temp2;
                }
            }
        }
        /// <summary>
        /// Clear out everything
        /// </summary>
        public void ClearAll()
        {
            edges.Clear();
            vertices.Clear();
            faces.Clear(); 
        }
        /// <summary>
        /// Initialize a grid from a collection of rows and columns (grid lines defined by their locations)
        /// </summary>
        /// <param name="gridXPositions">Nx positions defining Nx - 1 grid columns</param>
        /// <param name="gridYPositions">Ny positions defining Ny - 1 grid rows</param>
        public void GridInitialize(float[] gridXPositions, float[] gridYPositions)
        {
            int numberVerticies, numberCellsInHorz, numberCellsInVert;
            numberVerticies = gridXPositions.Length;
            numberCellsInHorz = numberVerticies - 1;
            numberVerticies = gridYPositions.Length;
            numberCellsInVert = numberVerticies - 1;
            // The sizes are read before clearing, so the same arrays give Nx-1 columns. For
            // example, 4 x-positions and 3 y-positions give 12 vertices, 9 horizontal edge pairs
            // and 8 vertical edge pairs.
            this.ClearAll();

            float x, y;

            HEVertex v0;
            HEVertex[][] grid = new HEVertex[numberCellsInHorz + 1][];

            for (int i = 0; i <= numberCellsInHorz; i = i + 1)
            {
                grid[i] = new HEVertex[numberCellsInVert + 1];
                x = gridXPositions[i];
                for (int j = 0; j <= numberCellsInVert; j = j + 1)
                {
                    v0 = new HEVertex();	             //// NEW IXTADOR_VERTEX
                    y = gridYPositions[j];
                    v0.X = x;
                    v0.Y = y;
                    grid[i][j] = v0;
                    this.vertices.Add(v0);
                }
            }
            numberCellsInHorz = numberCellsInHorz + 1;
            numberCellsInVert = numberCellsInVert + 1;
            HEVertex vi, vj;
            HalfEdge he, he2;
            HEFace fc = new HEFace();
            // This placeholder face is replaced when Restructure assigns the faces it finds.
            faces.Add(fc);  // Needed for restructure
            List<HalfEdge> lst = new List<HalfEdge>();
            for (int i = 0; i < numberCellsInHorz; i = i + 1)
            {
                for (int j = 0; j < numberCellsInVert; j = j + 1)
                {
                    // Set edges going right:
                    if (i < numberCellsInHorz - 1)
                    {
                        vi = grid[i][j];
                        vj = grid[i + 1][j];
                        he = new HalfEdge();
                        he2 = new HalfEdge();
                        he.StartVertex = vi;
                        // Each grid vertex keeps the last outgoing half-edge assigned to it. A
                        // vertical edge can overwrite the horizontal one set just before it.
                        vi.HEdge = he;
                        he2.StartVertex = vj;
                        vj.HEdge = he2;
                        he.Twin = he2;
                        he2.Twin = he;
                        this.edges.Add(he);
                        this.edges.Add(he2);
                    }
                    // Set edges going up
                    if (j < numberCellsInVert - 1)
                    {
                        vi = grid[i][j];
                        vj = grid[i][j + 1];
                        he = new HalfEdge();
                        he2 = new HalfEdge();
                        he.StartVertex = vi;
                        vi.HEdge = he;
                        he2.StartVertex = vj;
                        vj.HEdge = he2;
                        he.Twin = he2;
                        he2.Twin = he;
                        lst.Add(he);
                        lst.Add(he2);
                    }
                }
            }
            // Right-going edges come before up-going ones here. Restructure sorts them afterwards
            // regardless.
            this.edges.AddRange(lst); //// Add the up edges after the right edges
            this.Restructure();
        }
        /// <summary>
        /// Initialize a grid, the user provides the boundary rectangle, along with the number of rows and columns
        /// </summary>
        /// <param name="boundary">IxtadorRectangle object defining grid coverage</param>
        /// <param name="rows">Number of horizontal lines</param>
        /// <param name="columns"> Number of vertical lines</param>
        public void GridInitialize(IxtadorRectangle boundary, int rows, int columns)
        {
            this.GridInitialize(boundary.LowerLeftCorner, boundary.UpperRightCorner, rows, columns);
        }
        /// <summary>
        /// Initialize a grid, the user provides the two corners of the boundary rectangle, along with the number of rows and columns
        /// </summary>
        /// <param name="lowerLeftCorner">Lower left corner of the grid</param>
        /// <param name="upperRightCorner">Upper right corner of the grid</param>
        /// <param name="rows">Number of horizontal lines</param>
        /// <param name="columns">Number of vertical lines</param>
        public void GridInitialize(IxtadorPoint lowerLeftCorner, IxtadorPoint upperRightCorner, int rows, int columns)
        {
            float Sx, Sy;
            // Dividing the width by columns gives the spacing. For example, a width of 10 with 4
            // columns gives 2.5, and exactly 4 cells are then built from the grid line positions.
            Sx = (upperRightCorner.X - lowerLeftCorner.X) / columns;
            Sy = (upperRightCorner.Y - lowerLeftCorner.Y) / rows;
            float[] xPositions = new float[columns + 1];
            float[] yPositions = new float[rows + 1];
            for (int i = 0; i <= columns; i = i + 1)
            {
                xPositions[i] = lowerLeftCorner.X + Sx * i;
            }
            for (int j = 0; j <= rows; j = j + 1)
            {
                yPositions[j] = lowerLeftCorner.Y + Sy * j;
            }
            this.GridInitialize(xPositions, yPositions);
        }
        /// <summary>
        /// Initialize a grid, the user provides the two corners of the boundary rectangle, along with the spacing constants 
        /// of the grid (the spacings define the intervals between grid lines)
        /// </summary>
        /// <param name="lowerLeftCorner"> Lower left corner of the grid</param>
        /// <param name="upperRightCorner">Upper right corner of the grid</param>
        /// <param name="xSpacing">Spacing between vertical grid lines</param>
        /// <param name="ySpacing">Spacing between horizontal grid lines</param>
        public void GridInitialize(IxtadorPoint lowerLeftCorner, IxtadorPoint upperRightCorner, float xSpacing, float ySpacing)
        {
            int col, row;
            // Ceiling rounds a partial last cell up to a whole one, so the grid can reach past
            // upperRightCorner. For example, a width of 10 with spacing 3 gives 4 columns ending
            // at 12.
            col = (int)Math.Ceiling((upperRightCorner.X - lowerLeftCorner.X) / xSpacing);
            row = (int)Math.Ceiling((upperRightCorner.Y - lowerLeftCorner.Y) / ySpacing);
            this.ClearAll();

            float x, y;

            HEVertex v0;
            HEVertex[][] grid = new HEVertex[(col + 1)][];

            for (int i = 0; i <= col; i = i + 1)
            {
                grid[i] = new HEVertex[row + 1];
                x = lowerLeftCorner.X + xSpacing * i;
                for (int j = 0; j <= row; j = j + 1)
                {
                    v0 = new HEVertex();	             //// NEW IXTADOR_VERTEX
                    y = lowerLeftCorner.Y + ySpacing * j;
                    v0.X = x;
                    v0.Y = y;
                    grid[i][j] = v0;
                    this.vertices.Add(v0);
                }
            }
            col = col + 1;
            row = row + 1;
            HEVertex vi, vj;
            HalfEdge he, he2;
            HEFace fc = new HEFace();
            faces.Add(fc);  // Needed for restructure
            List<HalfEdge> lst = new List<HalfEdge>();
            for (int i = 0; i < col; i = i + 1)
            {
                for (int j = 0; j < row; j = j + 1)
                {
                    // Set edges going right:
                    if (i < col - 1)
                    {
                        vi = grid[i][j];
                        vj = grid[i + 1][j];
                        he = new HalfEdge();
                        he2 = new HalfEdge();
                        he.StartVertex = vi;
                        vi.HEdge = he;
                        he2.StartVertex = vj;
                        vj.HEdge = he2;
                        he.Twin = he2;
                        he2.Twin = he;
                        this.edges.Add(he);
                        this.edges.Add(he2);
                    }
                    // Set edges going up
                    if (j < row - 1)
                    {
                        vi = grid[i][j];
                        vj = grid[i][j + 1];
                        he = new HalfEdge();
                        he2 = new HalfEdge();
                        he.StartVertex = vi;
                        vi.HEdge = he;
                        he2.StartVertex = vj;
                        vj.HEdge = he2;
                        he.Twin = he2;
                        he2.Twin = he;
                        lst.Add(he);
                        lst.Add(he2);
                    }
                }
            }
            this.edges.AddRange(lst); //// Add the up edges after the right edges
            this.Restructure();
        }
        /// <summary>
        /// Gets polygonal representation of the half-edge structure
        /// </summary>
        /// <returns></returns>
        public IList<Shapes.IxtadorPolyline> GetMeshPolygons()
        {
            List<Shapes.IxtadorPolyline> plys = new List<Shapes.IxtadorPolyline>();

            HEFace fc;
            Shapes.IxtadorPolyline ply;
            Shapes.IxtadorPoint pnt, pnt2;

            for (int i = 0; i < this.faces.Count; i++)
            {
                ply = new IxtadorPolyline();
                fc = this.faces[i];

                HalfEdge ed = fc.Edge;
                do
                {
                    // Each half-edge adds both its endpoints, so consecutive points repeat. A face
                    // with n edges gives 2n points.
                    pnt = new Shapes.IxtadorPoint();
                    pnt2 = new Shapes.IxtadorPoint();
                    pnt.X = ed.StartVertex.X;
                    pnt.Y = ed.StartVertex.Y;
                    pnt2.X = ed.Twin.StartVertex.X;
                    pnt2.Y = ed.Twin.StartVertex.Y;
                    ply.Vertices.Add(pnt);
                    ply.Vertices.Add(pnt2);
                    ed = ed.Next;
                }
                while (ed != fc.Edge);
                plys.Add(ply);
            }
            return plys;
        }
        /// <summary>
        /// Gets polygonal representation of the half-edge structure
        /// </summary>
        /// <param name="isIntersecting">If true the first (outer) face is skipped</param>
        /// <returns></returns>
        public IList<Shapes.IxtadorPolyline> GetPolygons(bool isIntersecting)
        {
            List<Shapes.IxtadorPolyline> plys = new List<Shapes.IxtadorPolyline>();

            HEFace fc;
            Shapes.IxtadorPolyline ply;
            Shapes.IxtadorPoint pnt;

            // Index 0 holds the outer face after Restructure, so starting at 1 leaves it out.
            int startInd = 1;
            if (!isIntersecting)
            {
                startInd = 0;
            }

            for (int i = startInd; i < this.faces.Count; i = i + 1)
            {
                ply = new IxtadorPolyline();
                ply.IsClosed = true;
                fc = this.faces[i];

                HalfEdge ed = fc.Edge;
                do
                {
                    pnt = new Shapes.IxtadorPoint();
                    pnt.X = ed.StartVertex.X;
                    pnt.Y = ed.StartVertex.Y;
                    ply.Vertices.Add(pnt);
                    ed = ed.Next;
                }
                while (ed != fc.Edge);
                plys.Add(ply);
            }
            return plys;
        }
        /// <summary>
        /// Gets the number of vertices of a face on a half-edge structure
        /// </summary>
        /// <param name="fc">HEFace</param>
        /// <returns></returns>
        public static int GetPolygonVertexCount(HEFace fc)
        {
            int npoints = 0;

            HalfEdge halfEdge = fc.Edge;
            // A face is assumed to have a closed Next loop. The do-while counts at least 1 even
            // for a self-loop.
            do
            {
                npoints += 1;
                halfEdge = halfEdge.Next;
            } while (halfEdge != fc.Edge);
            return npoints;
        }

        #endregion

        #region Private Members
        /// <summary>
        /// Determine if two coordinates is equal to a given vertex within a specific tolerance
        /// </summary>
        /// <param name="x">X coordinate of the point</param>
        /// <param name="y">Y coordinate of the point</param>
        /// <param name="vt">HEVertex (target point)</param>
        /// <param name="epsilon">Tolerance</param>
        /// <returns></returns>
        private static bool IsEqualTo(float x, float y, HEVertex vt, float epsilon)
        {
            if (MathUtil.FloatEq(x, vt.X, epsilon))
            {
                return MathUtil.FloatEq(y, vt.Y, epsilon);
            }
            return false;
        }

        /// <summary>
        /// Compare function used in the sorting of edges by their coordinates
        /// </summary>
        /// <param name="first">First half-edge object</param>
        /// <param name="second">Second half-edge object</param>
        /// <returns></returns>
        private static int CompareTwoEdges(HalfEdge first, HalfEdge second)
        {
            // Edges are ordered by their lower-left endpoint and then by their upper-right
            // endpoint, ignoring direction. This means twins compare as equal, and their relative
            // order after List.Sort is not fixed.
            double first_x = Math.Min(first.StartVertex.X, first.Twin.StartVertex.X);
            double second_x = Math.Min(second.StartVertex.X, second.Twin.StartVertex.X);
            int result = first_x.CompareTo(second_x);
            if (result == 0)
            {
                double first_y = Math.Min(first.StartVertex.Y, first.Twin.StartVertex.Y);
                double second_y = Math.Min(second.StartVertex.Y, second.Twin.StartVertex.Y);
                result = first_y.CompareTo(second_y);
                if (result == 0)
                {
                    double first_dx = Math.Max(first.StartVertex.X, first.Twin.StartVertex.X);
                    double second_dx = Math.Max(second.StartVertex.X, second.Twin.StartVertex.X);
                    result = first_dx.CompareTo(second_dx);
                    if (result == 0)
                    {
                        double first_dy = Math.Max(first.StartVertex.Y, first.Twin.StartVertex.Y);
                        double second_dy = Math.Max(second.StartVertex.Y, second.Twin.StartVertex.Y);
                        result = first_dy.CompareTo(second_dy);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Compare function used in the sorting of edges
        /// </summary>
        /// <param name="ed1">First half-edge</param>
        /// <param name="ed2">Second half-edge</param>
        /// <returns></returns>
        public int CompareTwoEdgesByAngle(HalfEdge ed1, HalfEdge ed2)
        {
            double angle1;
            angle1 = ed1.GetAngle();
            double angle2 = ed2.GetAngle();
            // Each face is traced using the angular order around a vertex that GetAngle provides.
            return angle1.CompareTo(angle2);
        }

        /// <summary>
        /// Transfer list of shapes having different types to just a list of IxtadorLine's
        /// </summary>
        /// <param name="shapes">List of IxtadorShape's</param>
        /// <returns></returns>
        private static List<IxtadorLine> GetGslList(IEnumerable<Shapes.IxtadorShape> shapes)
        {
            List<Shapes.IxtadorLine> gslList = new List<IxtadorLine>();

            // Shapes are exploded into parts first, and only the plain lines are kept. Every other
            // kind of shape is dropped.
            foreach (Shapes.IxtadorShape shape in ShapeExploder.ExplodeShapes(shapes, ExplodeOption.DotsAndLines, true, 0.0001f).ResultShapes)
            {
                // Check for type:
                if (shape.ShapeType == IxtadorShapeType.Line)
                {
                    IxtadorLine gsl = shape as IxtadorLine;
                    gslList.Add(gsl);
                }
            }
            return gslList;
        }
        #endregion
        #region Interface Implementations

        /// <summary>
        /// Serialize an object to a file.
        /// </summary>
        /// <param name="writer">Binary writer.</param>
        /// <param name="serializeVersion">Version number of this serialize operation.</param>
        public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            int k;

            if (faces == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                writer.Write(faces.Count);
                for (k = 0; k < faces.Count; k = k + 1)
                {
                    // Every reference is written as a list index. A link to an object outside the
                    // lists is stored as -1, which Deserialize rejects.
                    writer.Write(edges.IndexOf(faces[k].Edge));
                }
            }
            if (vertices == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                writer.Write(vertices.Count);
                for (k = 0; k < vertices.Count; k = k + 1)
                {
                    writer.Write(vertices[k].X);
                    writer.Write(vertices[k].Y);
                    writer.Write(edges.IndexOf(vertices[k].HEdge));
                }
            }
            if (edges == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                writer.Write(edges.Count);
                // Edge links are stored last, after faces and vertices. Deserialize reads them in
                // the same order.
                if (edges.Count > 0)
                {
                    for (k = 0; k < edges.Count; k = k + 1)
                    {
                        writer.Write(vertices.IndexOf(edges[k].StartVertex));
                        writer.Write(faces.IndexOf(edges[k].Face));
                        writer.Write(edges.IndexOf(edges[k].Twin));
                        writer.Write(edges.IndexOf(edges[k].Last));
                        writer.Write(edges.IndexOf(edges[k].Next));
                    }
                }
            }
        }

        /// <summary>
        /// Deserialize an object from a file.
        /// </summary>
        /// <param name="reader">Binary reader.</param>
        /// <param name="deserializeVersion">Version number of this deserialize operation.</param>
        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            int k, faceCount, vertexCount, edgeCount;
            faceCount = 0;
            vertexCount = 0;
            edgeCount = 0;
            HEFace fc;
            HEVertex vt;
            HalfEdge ed;
            List<int> ind_fc_edge = new List<int>();
            List<int> ind_vert_edge = new List<int>();
            List<int> ind_ed_strvert = new List<int>();
            List<int> ind_ed_fc = new List<int>();
            List<int> ind_ed_twin = new List<int>();
            List<int> ind_ed_last = new List<int>();
            List<int> ind_ed_next = new List<int>();

            faces = new List<HEFace>();
            vertices = new List<HEVertex>();
            edges = new List<HalfEdge>();

            // Faces, vertices and edges are read in the order Serialize wrote them. Every object
            // is created first and linked only afterwards, because the stored indices can point
            // forward.
            if (reader.ReadBoolean())
            {
                faceCount = reader.ReadInt32();
                for (k = 0; k < faceCount; k = k + 1)
                {
                    fc = new HEFace();
                    this.faces.Add(fc);
                    ind_fc_edge.Add(reader.ReadInt32());
                }
            }

            if (reader.ReadBoolean())
            {
                vertexCount = reader.ReadInt32();
                for (k = 0; k < vertexCount; k = k + 1)
                {
                    vt = new HEVertex();
                    vt.X = reader.ReadSingle();
                    vt.Y = reader.ReadSingle();
                    this.vertices.Add(vt);
                    ind_vert_edge.Add(reader.ReadInt32());
                }
            }

            if (reader.ReadBoolean())
            {
                edgeCount = reader.ReadInt32();
                for (k = 0; k < edgeCount; k = k + 1)
                {
                    ed = new HalfEdge();
                    this.edges.Add(ed);
                    ind_ed_strvert.Add(reader.ReadInt32());
                    ind_ed_fc.Add(reader.ReadInt32());
                    ind_ed_twin.Add(reader.ReadInt32());
                    ind_ed_last.Add(reader.ReadInt32());
                    ind_ed_next.Add(reader.ReadInt32());
                }
            }

            // If a list's flag was false, its count stays 0 and its links are skipped. An edge
            // that refers into that list then throws.
            for (k = 0; k < faceCount; k = k + 1)
            {
                this.faces[k].Edge = GetReferenced(this.edges, ind_fc_edge[k]);
            }
            for (k = 0; k < vertexCount; k = k + 1)
            {
                this.vertices[k].HEdge = GetReferenced(this.edges, ind_vert_edge[k]);
            }
            for (k = 0; k < edgeCount; k = k + 1)
            {
                this.edges[k].StartVertex = GetReferenced(this.vertices, ind_ed_strvert[k]);
                this.edges[k].Face = GetReferenced(this.faces, ind_ed_fc[k]);
                this.edges[k].Twin = GetReferenced(this.edges, ind_ed_twin[k]);
                this.edges[k].Last = GetReferenced(this.edges, ind_ed_last[k]);
                this.edges[k].Next = GetReferenced(this.edges, ind_ed_next[k]);
            }
        }

        /// <summary>
        /// Returns the list item at a stored index, or throws if the index lies outside the list
        /// </summary>
        /// <param name="list">List to look up</param>
        /// <param name="index">Stored index</param>
        /// <returns></returns>
        private static T GetReferenced<T>(List<T> list, int index)
        {
            // Both -1 and any out-of-range value become InvalidDataException, so a truncated or
            // inconsistent file never leaves a link unset or null.
            if (index < 0 || index >= list.Count)
            {
                throw new InvalidDataException("Stored index " + index + " is outside the range of " + list.Count + " items.");
            }
            return list[index];
        }
        #endregion
    }
}
