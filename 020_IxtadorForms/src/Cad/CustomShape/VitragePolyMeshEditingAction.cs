/*
 * Lets a user edit a half-edge polygon mesh interactively on a canvas. MouseDown hit-tests the
 * face handle, the vertices and the half edges, records the hits in shared selection fields and
 * sets the edit mode. MouseMove updates the drag end point or the join target, and MouseUp writes
 * the drag into the mesh. The context menu handlers insert a midpoint vertex, merge the two faces
 * beside an edge, or start join mode, in which the next click splits a face. Draw previews every
 * mode on a fresh clone of the structure, so only MouseUp and the menu handlers change the mesh
 * itself, and Initialize must run first because every tolerance and redraw goes through the
 * receiver it stores.
 */
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// HalfEdge Polygon Mesh Editing Action
    /// </summary>
    public sealed class VitragePolyMeshEditingAction : IAction
    {
        #region Private Fields and Properties


        /// <summary>
        /// Mesh whose HalfEdgeStructure is edited in place by the menu handlers, SplitFace and
        /// MouseUp. Every hit test and drawing method reads it without a null check, so it must be
        /// set before the action receives events.
        /// </summary>
        private VitragePolyMesh _polyMesh;
        /// <summary>
        /// Set by Initialize and used for every world-space tolerance and every Invalidate call, so
        /// no mouse, key or draw call may come before Initialize.
        /// </summary>
        private IActionReceiver _actionReceiver;
        /// <summary>
        /// Current edit mode. Draw, MouseDown, MouseMove and MouseUp each branch on it, and the
        /// menu handlers and SplitFace move it between states.
        /// </summary>
        private EditMode _modef;
        /// <summary>
        /// Half edge set by OverHalfEdge, always to the side that is not on the boundary. It stays
        /// set when a later click misses every edge, and only a successful face merge clears it.
        /// </summary>
        private HalfEdge _selectedEdge;
        /// <summary>
        /// Vertex set by OverVertex on a hit. It is not cleared on a miss, so the break menu item
        /// and the filled handle keep using the last vertex that was hit.
        /// </summary>
        private HEVertex _selectedVertex;
        /// <summary>
        /// Second vertex of a pending join. FindJoinHotspot sets it on each mouse move in Join mode
        /// and sets it to null when no vertex is under the cursor.
        /// </summary>
        private HEVertex _joinP2;
        /// <summary>
        /// first pt of the drag
        /// </summary>
        private IxtadorPoint _rbP1;
        /// <summary>
        /// second pt of the drag
        /// </summary>
        private IxtadorPoint _rbP2;
        /// <summary>
        /// Menu items are built once by AppendToContextMenu and reused on later calls.
        /// </summary>
        private ContextMenuItemInfo _joinMenu1;
        private ContextMenuItemInfo _breakMenu;
        private ContextMenuItemInfo _separateMenu;

        /// <summary>
        /// Editing modes of the action
        /// </summary>
        private enum EditMode
        {
            /// <summary>
            /// Default mode: Draw shows the whole structure and the highlight.
            /// </summary>
            Idle = 0,
            /// <summary>
            /// Waiting for the click that joins _selectedVertex to _joinP2.
            /// </summary>
            Join = 1,
            /// <summary>
            /// Dragging the whole structure by its face handle; MouseUp offsets it by the drag
            /// vector.
            /// </summary>
            MoveAll = 2,
            /// <summary>
            /// Dragging _selectedVertex; MouseUp runs CreatePolygon on the real structure.
            /// </summary>
            MoveVertex = 3,
            /// <summary>
            /// Set after a menu edit, so Draw shows only the highlight of the selected edge and the
            /// vertex handles.
            /// </summary>
            EdgeEdited = 4,
            Reserved = 5
        }


        private void OnJoinEdgeToolMenu(object sender, EventArgs e)
        {
            // Splits the selected edge pair at its midpoint. The selected edge and its opposite
            // each keep their origin and now end at the new vertex, and two new half edges carry
            // the rest of the edge to the old end points.
            HalfEdgeStructure heS = _polyMesh.HalfEdgeStructure;
            if (_selectedEdge != null)
            {
                //new t-joint
                HEVertex newV = HEVertex.CreateVertex();
                heS.HEVertices.Add(newV);
                // Midpoint of the two end points; an edge from (0,0) to (4,2) gets its new vertex
                // at (2,1).
                newV.X = (_selectedEdge.OriginVertex.X + _selectedEdge.OppositeEdge.OriginVertex.X) / 2;
                newV.Y = (_selectedEdge.OriginVertex.Y + _selectedEdge.OppositeEdge.OriginVertex.Y) / 2;

                // newE will run from the new vertex to the old origin of the opposite edge, and
                // pwE from the new vertex to the old origin of the selected edge.
                HalfEdge newE = HalfEdge.CreateHalfEdge();
                HalfEdge pwE = HalfEdge.CreateHalfEdge();
                HalfEdge selOppE = _selectedEdge.OppositeEdge;

                // Both new half edges start at the new vertex. newE is linked in just after the
                // selected edge in its face, and pwE just after the opposite edge in the other
                // face, so each face loop gains one edge.
                newV.IncidentEdge = newE;
                // hop holds the old successor so it can be linked after newE before the selected
                // edge's NextEdge is overwritten.
                HalfEdge hop = _selectedEdge.NextEdge;
                hop.PrevEdge = newE;
                newE.NextEdge = hop;
                newE.PrevEdge = _selectedEdge;
                _selectedEdge.NextEdge = newE;
                newE.OppositeEdge = selOppE;
                newE.OriginVertex = newV;
                newE.Face = _selectedEdge.Face;
                // The same splice on the opposite face, this time placing pwE after the opposite
                // edge.
                hop = selOppE.NextEdge;
                hop.PrevEdge = pwE;
                pwE.NextEdge = hop;
                pwE.PrevEdge = selOppE;
                selOppE.NextEdge = pwE;
                pwE.OppositeEdge = _selectedEdge;
                pwE.OriginVertex = newV;
                pwE.Face = selOppE.Face;
                // Opposites are re-paired to match the halves: with origins A and B, edge A→new
                // pairs with pwE (new→A), and edge B→new pairs with newE (new→B).
                _selectedEdge.OppositeEdge = pwE;
                selOppE.OppositeEdge = newE;


                //now fix the loop
                _selectedEdge.NextEdge.PrevEdge = _selectedEdge;
                selOppE.NextEdge.PrevEdge = selOppE;
                // Both new half edges are added to the structure's list before UpdateEditables is
                // called.
                heS.HalfEdges.Add(newE);
                heS.HalfEdges.Add(pwE);
                heS.UpdateEditables();
                // The structure has changed, so Draw switches to the highlight-only view.
                _modef = EditMode.EdgeEdited;
            }
        }

        private void OnSplitFaceToolMenu(object sender, EventArgs e)
        {
            // Merges the two faces on either side of the selected edge by removing the edge pair.
            // This happens only when both end points have more than two incident edges, so no
            // vertex is left hanging on a single edge.
            HalfEdgeStructure heS = _polyMesh.HalfEdgeStructure;
            if (_selectedEdge != null)
            {
                // Stepping with NextEdge.OppositeEdge visits each half edge that ends at the
                // selected edge's far vertex, so i1 counts that vertex's degree. A corner with two
                // edges gives 2 and blocks the merge; a T-joint gives 3 and allows it.
                int i1 = 0;
                HalfEdge hop = _selectedEdge;
                do
                {
                    i1++;
                    hop = hop.NextEdge.OppositeEdge;
                } while (hop != _selectedEdge);

                if (i1 > 2)
                {
                    i1 = 0;
                    // Same count for the other end point, starting from the opposite half edge.
                    hop = _selectedEdge.OppositeEdge;
                    do
                    {
                        i1++;
                        hop = hop.NextEdge.OppositeEdge;
                    } while (hop != _selectedEdge.OppositeEdge);

                    if (i1 > 2)
                    {
                        HalfEdge endHe = _selectedEdge.OppositeEdge;
                        // The face of the selected edge is dropped, and the face of endHe takes
                        // over all of its edges.
                        heS.Faces.Remove(_selectedEdge.Face);
                        //the edges of the removed face now belong to the opposite face
                        hop = _selectedEdge.NextEdge;
                        do
                        {
                            hop.Face = endHe.Face;
                            hop = hop.NextEdge;
                        } while (hop != _selectedEdge);

                        // endHe is about to be removed, so the surviving face needs an inner edge
                        // that stays in the loop.
                        endHe.Face.InnerHalfEdge = endHe.NextEdge;
                        // These four links splice the two face loops into one. Each removed half
                        // edge's predecessor now leads to the other removed edge's successor.
                        _selectedEdge.PrevEdge.NextEdge = endHe.NextEdge;
                        endHe.PrevEdge.NextEdge = _selectedEdge.NextEdge;
                        _selectedEdge.NextEdge.PrevEdge = endHe.PrevEdge;
                        endHe.NextEdge.PrevEdge = _selectedEdge.PrevEdge;
                        // Each end point gets an incident edge that leaves it and survives,
                        // because the removed half edges may have been the stored ones.
                        _selectedEdge.OriginVertex.IncidentEdge = endHe.NextEdge;
                        endHe.OriginVertex.IncidentEdge = _selectedEdge.NextEdge;

                        heS.HalfEdges.Remove(_selectedEdge);
                        heS.HalfEdges.Remove(endHe);
                        // Cleared so that Draw and the context menu do not use a half edge that
                        // has been removed.
                        _selectedEdge = null;
                    }
                }
                // Runs whether or not a merge happened, and the mode is set to EdgeEdited in both
                // cases.
                heS.UpdateEditables();
                this._modef = EditMode.EdgeEdited;
            }
        }

        private void OnBreakFaceToolMenu(object sender, EventArgs e)
        {
            // Only changes the mode. The next MouseDown then calls DragVertex, with
            // _selectedVertex as the start and the vertex under the cursor as the end.
            _modef = EditMode.Join;
        }


        /// <summary>
        /// Determine a face's center 
        /// Ref : http://stackoverflow.com/questions/9815699/how-to-calculate-centroid
        /// </summary>
        /// <param name="F"> The face </param>
        /// <returns> its center </returns>
        private static IxtadorPoint GetFaceCenter(HEFace F)
        {
            // Shoelace centroid: a sums the cross products, which gives twice the signed area, and
            // dX and dY sum the coordinate-weighted cross products over each edge of the face
            // loop.
            var he = F.InnerHalfEdge;
            HalfEdge he1;
            var p = new IxtadorPoint();
            double a = 0.0, d = 0.0, dX = 0.0, dY = 0.0;
            do
            {
                he1 = he.NextEdge;
                d = ((he.OriginVertex.X * he1.OriginVertex.Y) - (he1.OriginVertex.X * he.OriginVertex.Y));
                a += d;
                dX += ((he.OriginVertex.X + he1.OriginVertex.X) * d);
                dY += ((he.OriginVertex.Y + he1.OriginVertex.Y) * d);

                he = he.NextEdge;
            } while (he != F.InnerHalfEdge);
            // The centroid is the sum divided by three times a. For the square
            // (0,0),(2,0),(2,2),(0,2), a = 8 and dX = dY = 24, which gives (1,1). A face with zero
            // area divides by zero here and yields non-finite coordinates.
            p.X = (float)(dX / a / 3.0); p.Y = (float)(dY / a / 3.0);
            return p;

        }




        /// <summary>
        /// Get a PolyMesh instance with no fillings
        /// </summary>
        public VitragePolyMesh VitragePolyMesh
        {
            get { return _polyMesh; }
            set { _polyMesh = value; }
        }

        /// <summary> Test if the cursor is over the face handle</summary>
        /// <param name="point"> The mouse X and Y position </param>
        /// <returns> True if urged else False </returns>
        bool OverVertexHotSpot(IxtadorPoint point)
        {
            // The mouse detection size from the viewport is converted to a world length, so the
            // hit area keeps the same size on screen at any zoom.
            var mdsize = MathHelper.GetMouseDetectSize(ViewHelper.GetViewport(_actionReceiver));
            var tolerance = ViewHelper.ToWorldLength(_actionReceiver, mdsize);
            // The handle sits at the centroid of Faces[0], the same point DrawFoo draws it at, so
            // the structure must hold at least one face.
            var h = GetFaceCenter(_polyMesh.HalfEdgeStructure.Faces[0]);
            // Square of side 2 × tolerance around the handle. A center at (10,10) with tolerance 2
            // accepts points from 8 to 12 on each axis.
            var bounds = new RectangleF(h.X - tolerance, h.Y - tolerance, 2 * tolerance, 2 * tolerance);
            if (bounds.Contains(point))
                return true;
            return false;
        }

        /// <summary>
        /// Test if an halfEdge is being targeted
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        bool OverHalfEdge(IxtadorPoint point)
        {
            HEVertex ov, tv;
            // Each half edge is tested as the segment from its origin to its opposite's origin.
            // The first one within tolerance wins, so both halves of a pair can match and list
            // order decides which one is hit.
            HalfEdge heE = null;
            bool f = false;
            var mdsize = MathHelper.GetMouseDetectSize(ViewHelper.GetViewport(_actionReceiver));
            var tolerance = ViewHelper.ToWorldLength(_actionReceiver, mdsize);
            //look for half edges
            foreach (var hE in _polyMesh.HalfEdgeStructure.HalfEdges)
            {
                ov = hE.OriginVertex;
                tv = hE.OppositeEdge.OriginVertex;
                if (HEComputation.DistanceBetwPointSeg(point, ov.X, ov.Y, tv.X, tv.Y) <= tolerance)
                {
                    f = true; heE = hE;
                    // A boundary half edge is swapped for its opposite so the selection always
                    // belongs to a face that DrawHighlight can walk.
                    if (_polyMesh.HalfEdgeStructure.IsBoundary(heE))
                        _selectedEdge = heE.OppositeEdge;
                    else _selectedEdge = heE;
                    break;

                }
            }
            // On a miss _selectedEdge is left unchanged.
            return f;
        }
        /// <summary>
        /// Test if a vertex is being targeted for drag operation
        /// </summary>
        /// <param name="point"> The current mouse point</param>
        /// <returns> True if targeted else false</returns>
        bool OverVertex(IxtadorPoint point)
        {
            // Returns on the first vertex whose distance is strictly less than the tolerance. The
            // distance is made non-negative before the comparison.
            var mdsize = MathHelper.GetMouseDetectSize(ViewHelper.GetViewport(_actionReceiver));
            var tolerance = ViewHelper.ToWorldLength(_actionReceiver, mdsize);
            float d;
            foreach (var v in _polyMesh.HalfEdgeStructure.HEVertices)
            {
                d = HEComputation.DistanceBetwPoints(point, v.X, v.Y);
                if (d < 0)
                    d = -d;
                if (d < tolerance)
                {
                    _selectedVertex = v;
                    return true;
                }
            }
            return false;
        }

        public bool FindJoinHotspot(float pointCursorX, float pointCursorY)
        {
            // Uses the same vertex test as OverVertex, but stores the hit in _joinP2 and does not
            // touch _selectedVertex.
            var p = new IxtadorPoint();
            p.X=pointCursorX;
            p.Y=pointCursorY;
            var mdsize = MathHelper.GetMouseDetectSize(ViewHelper.GetViewport(_actionReceiver));
            var tolerance = ViewHelper.ToWorldLength(_actionReceiver, mdsize);
            float d;
            foreach (var v in _polyMesh.HalfEdgeStructure.HEVertices)
            {
                d = HEComputation.DistanceBetwPoints(p, v.X, v.Y);
                if (d < 0)
                    d = -d;
                if (d < tolerance)
                {
                  
                    _joinP2 = v;//second
                    return true;
                }
            }
            // Clearing on a miss removes the join preview line, because DrawJoinCandidates draws
            // it only when _joinP2 is set.
            _joinP2 = null;//second
            return false;
        }


        /// <summary>
        /// Draw Half Edge Structure
        /// </summary>
        /// <param name="graphics"> IShapeDraw to use </param>
        /// <param name="structure"> The structure </param>
        private void DrawFoo(IShapeDraw graphics, HalfEdgeStructure structure)
        {
            // k is the number of sides of a handle polygon, and tolerance is the handle size
            // converted to world units.
            int k = MathHelper.GetHandleSides(ViewHelper.GetViewport(_actionReceiver));
            float tolerance = ViewHelper.ToWorldLength(_actionReceiver, MathHelper.GetHandleSize(ViewHelper.GetViewport(_actionReceiver)));
            //Draw Half Edges as segments
            graphics.SetColor(MathHelper.GetActionForegroundColor(ViewHelper.GetViewport(_actionReceiver)));
            // Each half edge draws the segment to its opposite's origin, so every edge pair is
            // drawn twice over the same segment.
            foreach (HalfEdge hE in structure.HalfEdges)
            {

                graphics.DrawLine(
                    hE.OriginVertex.X,
                    hE.OriginVertex.Y,
                    hE.OppositeEdge.OriginVertex.X,
                    hE.OppositeEdge.OriginVertex.Y
                    );
            }

            //Draw Face Handle
            if (structure.Faces.Count > 0)
            {
                // Draws the face handle at the same point that OverVertexHotSpot tests.
                var fc = GetFaceCenter(structure.Faces[0]);
                graphics.DrawPolygon(fc.X, fc.Y, tolerance, k);

            }
        }

        /// <summary>
        /// Draw Faces' Ids
        /// </summary>
        /// <param name="graphics"> IShapeDraw to use </param>
        /// <param name="structure"> The structure </param>
        private void DrawFaceNms(IShapeDraw graphics, HalfEdgeStructure structure)
        {
            HEFace f;
            // Text height is 20 view units converted to world units.
            float tolerance = ViewHelper.ToWorldLength(_actionReceiver, 20f);
            // Labels start at Faces[1], and each face is labelled with its index minus one. With
            // three faces, Faces[1] shows "0" and Faces[2] shows "1", and Faces[0] gets no label.
            for (int j = 0; j < structure.Faces.Count - 1; j++)
            {
                f = structure.Faces[j + 1];
                graphics.SetColor(Color.Blue);
                if (f.ContainsHalfEdge(_selectedEdge))
                    graphics.DrawString(
                    MathHelper.ComputerModernRoman12,
                    FontStyle.Regular,
                    GetFaceCenter(f).X,
                    GetFaceCenter(f).Y,
                    tolerance, 0f, j.ToString(CultureInfo.InvariantCulture));
                else
                    graphics.DrawString(
                    MathHelper.ComputerModernRoman12,
                    FontStyle.Regular,
                    GetFaceCenter(f).X,
                    GetFaceCenter(f).Y,
                    tolerance, 0f, j.ToString(CultureInfo.InvariantCulture));
            }

        }
        /// <summary>
        /// Draw the face of the selected half edge and the half edge itself
        /// </summary>
        /// <param name="graphics"> The graphic renderer </param>
        private void DrawHighlight(IShapeDraw graphics)
        {
            HalfEdge hop;

            // Requires a selected edge that has a face. Its face loop is drawn in gray, and the
            // edge itself is drawn afterwards in red on top.
            hop = _selectedEdge.Face.InnerHalfEdge;
            graphics.SetColor(Color.Gray);
            do
            {
                graphics.DrawLine(
                    hop.OriginVertex.X,
                    hop.OriginVertex.Y,
                    hop.OppositeEdge.OriginVertex.X,
                    hop.OppositeEdge.OriginVertex.Y
                    );
                hop = hop.NextEdge;


            } while (_selectedEdge.Face.InnerHalfEdge != hop);

            //draw half edge
            graphics.SetColor(Color.Red);

            graphics.DrawLine(
                _selectedEdge.OriginVertex.X,
                _selectedEdge.OriginVertex.Y,
                _selectedEdge.OppositeEdge.OriginVertex.X,
                _selectedEdge.OppositeEdge.OriginVertex.Y
                );

        }

        /// <summary>
        /// Draw the vertices the selected vertex can be joined to,
        /// plus the join line toward the vertex under the cursor
        /// </summary>
        /// <param name="graphics"> The graphic renderer </param>
        private void DrawJoinCandidates(IShapeDraw graphics)
        {
            // For every face that contains the selected vertex, fills the handle of each other
            // vertex of that face whose straight link to the selected vertex meets no existing
            // edge with IntersectionTypes.Intersect.
            HalfEdgeStructure heS = _polyMesh.HalfEdgeStructure;
            int k = MathHelper.GetHandleSides(ViewHelper.GetViewport(_actionReceiver));
            float tolerance = ViewHelper.ToWorldLength(_actionReceiver, MathHelper.GetHandleSize(ViewHelper.GetViewport(_actionReceiver)));
            // inFace and canJoin add up over all faces: inFace turns true once any face holds both
            // vertices, and canJoin turns false once any check fails. The preview line needs both
            // conditions plus a non-null _joinP2.
            bool inFace = false;
            bool canJoin = true;
            HEFace face;
            HEVertex v;
            IxtadorPoint pt = new IxtadorPoint();
            for (int n = 0; n < heS.Faces.Count; n++)
            {
                face = heS.Faces[n];
                if (face.ContainsVertex(_selectedVertex))
                {
                    for (int q = 0; q < heS.HEVertices.Count; q++)
                    {
                        v = heS.HEVertices[q];
                        if (face.ContainsVertex(v) && !v.Equals(_selectedVertex))
                        {
                            bool free = true;
                            foreach (var hE in heS.HalfEdges)
                            {
                                IntersectionTypes it = HEComputation.LineIntersection(hE.OriginVertex.X, hE.OriginVertex.Y, hE.OppositeEdge.OriginVertex.X, hE.OppositeEdge.OriginVertex.Y, v.X, v.Y, _selectedVertex.X, _selectedVertex.Y, pt);
                                // free keeps the && over every half edge in the structure, so a
                                // single crossing hides the candidate.
                                free = free && it != IntersectionTypes.Intersect;
                            }
                            if (free)
                                graphics.FillPolygon(v.X, v.Y, tolerance, k);
                        }
                    }
                    if (_joinP2 != null)
                    {
                        if (face.ContainsVertex(_joinP2))
                        {
                            inFace = true;
                            // Joining a vertex to itself is never previewed.
                            if (_joinP2.Equals(_selectedVertex))
                                canJoin = false;
                            else
                            {
                                foreach (var hE in heS.HalfEdges)
                                {
                                    IntersectionTypes it = HEComputation.LineIntersection(hE.OriginVertex.X, hE.OriginVertex.Y, hE.OppositeEdge.OriginVertex.X, hE.OppositeEdge.OriginVertex.Y, _selectedVertex.X, _selectedVertex.Y, _joinP2.X, _joinP2.Y, pt);
                                    canJoin = canJoin && it != IntersectionTypes.Intersect;
                                }
                            }
                        }
                    }
                }
            }
            if (_joinP2 != null && canJoin && inFace)
                graphics.DrawLine(_selectedVertex.X, _selectedVertex.Y, _joinP2.X, _joinP2.Y);
        }

        /// <summary>
        /// Split a face with a new pair of half edges
        /// joining two of its vertices
        /// </summary>
        /// <param name="fromThisVertex"> The first vertex </param>
        /// <param name="toThisVertex"> The second vertex </param>
        private void SplitFace(HEVertex fromThisVertex, HEVertex toThisVertex)
        {
            HalfEdgeStructure heS = _polyMesh.HalfEdgeStructure;
            // The two half edges are created before any check. If no face qualifies, they are
            // never added to the structure.
            HalfEdge newE = HalfEdge.CreateHalfEdge();
            HalfEdge pwE = HalfEdge.CreateHalfEdge();
            HalfEdge hax = null;
            HalfEdge hay = null;
            if (fromThisVertex == toThisVertex)
                return;
            IxtadorPoint pt = new IxtadorPoint();
            for (int n = 0; n < heS.Faces.Count; n++)
            {
                HEFace face = heS.Faces[n];
                // Uses the first face that holds both vertices and whose chord meets no existing
                // edge with IntersectionTypes.Intersect. That face is split in place, and a new
                // face is added for the other side.
                if (face.ContainsVertex(fromThisVertex) && face.ContainsVertex(toThisVertex) && !fromThisVertex.Equals(toThisVertex))
                {
                    //the new edge must not cross any segment
                    bool done = true;
                    foreach (var hE in heS.HalfEdges)
                    {
                        IntersectionTypes it = HEComputation.LineIntersection(hE.OriginVertex.X, hE.OriginVertex.Y, hE.OppositeEdge.OriginVertex.X, hE.OppositeEdge.OriginVertex.Y, fromThisVertex.X, fromThisVertex.Y, toThisVertex.X, toThisVertex.Y, pt);
                        done = done && it != IntersectionTypes.Intersect;
                    }
                    if (done)
                    {
                        // newE runs from toThisVertex to fromThisVertex, and pwE runs the other
                        // way; the two are each other's opposite.
                        newE.OriginVertex = (toThisVertex);
                        pwE.OriginVertex = (fromThisVertex);
                        newE.OppositeEdge = (pwE);
                        pwE.OppositeEdge = (newE);
                        heS.HalfEdges.Add(newE);
                        heS.HalfEdges.Add(pwE);
                        HalfEdge he = face.InnerHalfEdge;

                        // hax becomes the face edge that leaves fromThisVertex, and hay the one
                        // that leaves toThisVertex. For the square face A,B,C,D with A to C, hax
                        // is A→B and hay is C→D.
                        do
                        {
                            if (he.OriginVertex == fromThisVertex)
                                hax = he;
                            if (he.OriginVertex == toThisVertex)
                                hay = he;
                            he = he.NextEdge;
                        } while (he != face.InnerHalfEdge);
                        // The face keeps hax as its inner edge, so it stays on the newE → hax side
                        // of the split.
                        face.InnerHalfEdge = hax;
                        // The predecessors are saved before hax and hay are relinked. After this the
                        // face runs old predecessor of hay → newE → hax, and old predecessor of
                        // hax → pwE → hay.
                        newE.PrevEdge = (hay.PrevEdge);
                        pwE.PrevEdge = (hax.PrevEdge);
                        // newE stays in the original face. In the square example that face becomes
                        // A→B, B→C, C→A.
                        newE.Face = (hax.Face);

                        newE.NextEdge = hax;
                        pwE.NextEdge = hay;
                        newE.PrevEdge.NextEdge = newE;
                        pwE.PrevEdge.NextEdge = pwE;
                        hax.PrevEdge = newE;
                        hay.PrevEdge = pwE;

                        //new face
                        face = HEFace.CreateHEFace();
                        heS.Faces.Add(face); face.InnerHalfEdge = pwE;
                        he = pwE;
                        do
                        {
                            he.Face = (face);
                            he = he.NextEdge;
                        } while (he != pwE);
                        heS.UpdateEditables();
                        // Returns after the first split, so at most one face is divided per call.
                        _modef = EditMode.Idle;
                        return;
                    }
                }
            }
            // No face qualified, so the structure is unchanged and the action leaves join mode.
            _modef = EditMode.Idle;
        }

        /// <summary>
        /// Join the selected vertex to the vertex under the cursor
        /// </summary>
        /// <param name="X"> The cursor X </param>
        /// <param name="Y"> The cursor Y </param>
        private void DragVertex(float X, float Y)
        {
            HalfEdgeStructure heS = _polyMesh.HalfEdgeStructure;

            // The first face that holds both vertices starts one SplitFace call, which tries
            // every face with its own crossing check and stops after one split.
            for (int j = 0; j < heS.Faces.Count; j++)
            {
                var face = heS.Faces[j];
                if (face.ContainsVertex(_selectedVertex))
                {
                    if (face.ContainsVertex(_joinP2) && !_joinP2.Equals(_selectedVertex))
                    {
                        var v = _joinP2;
                        SplitFace(_selectedVertex, v);
                        _modef = EditMode.Idle;
                        break;
                    }
                }
            }
            // Every path ends in Idle, so one click always ends join mode, whether or not a split
            // happened.
            _modef = EditMode.Idle;

        }

        /// <summary>
        /// Move the selected vertex of a structure to the end of the drag,
        /// unless its edges would then cross other edges
        /// </summary>
        /// <param name="structure"> The structure to change </param>
        private void CreatePolygon(HalfEdgeStructure structure)
        {
            if (_selectedVertex != null)
            {
                HEVertex hV = HEVertex.CreateVertex();
                // Looks up the vertex at the same index that _selectedVertex has in the mesh, so a
                // clone passed in from Draw must keep the mesh's vertex order.
                hV = structure.HEVertices[_polyMesh.HalfEdgeStructure.HEVertices.IndexOf(_selectedVertex)];
                bool f = true;

                // The old position is kept so the move can be undone if any crossing is found.
                float cx = hV.X;
                float cy = hV.Y;
                hV.X = _rbP2.X;
                hV.Y = _rbP2.Y;
                // The outer and inner walks both step with NextEdge.OppositeEdge and stop when
                // they come back to hV.IncidentEdge, or as soon as f is false.
                HalfEdge sHEdge = hV.IncidentEdge;
                HalfEdge faceEdge, aroundEdge;
                var p = new IxtadorPoint();
                do
                {
                    // faceEdge starts two edges ahead of sHEdge in its face loop and walks the
                    // rest of that loop up to sHEdge.
                    faceEdge = sHEdge.NextEdge.NextEdge;
                    do
                    {
                        aroundEdge = hV.IncidentEdge;
                        // Tests the path of the move, from the new position back to the old one,
                        // against the current face edge.
                        if (HEComputation.LineIntersection(hV.X, hV.Y, cx, cy, faceEdge.OriginVertex.X, faceEdge.OriginVertex.Y, faceEdge.OppositeEdge.OriginVertex.X, faceEdge.OppositeEdge.OriginVertex.Y, p) == IntersectionTypes.Intersect)
                            f = false;
                        do
                        {
                            // Tests each edge reached by the rotation from hV.IncidentEdge against
                            // the same face edge.
                            if (HEComputation.LineIntersection(aroundEdge.OriginVertex.X, aroundEdge.OriginVertex.Y, aroundEdge.OppositeEdge.OriginVertex.X, aroundEdge.OppositeEdge.OriginVertex.Y, faceEdge.OriginVertex.X, faceEdge.OriginVertex.Y, faceEdge.OppositeEdge.OriginVertex.X, faceEdge.OppositeEdge.OriginVertex.Y, p) == IntersectionTypes.Intersect)
                                f = false;
                            aroundEdge = aroundEdge.NextEdge.OppositeEdge;
                        } while (aroundEdge != hV.IncidentEdge && f);
                        faceEdge = faceEdge.NextEdge;
                    } while (faceEdge != sHEdge && f);
                    sHEdge = sHEdge.NextEdge.OppositeEdge;
                } while (sHEdge != hV.IncidentEdge && f);
                // Any Intersect result puts the vertex back at its old position, so a move that
                // would cross edges leaves the structure unchanged.
                if (!f)
                {
                    hV.X = cx;
                    hV.Y = cy;
                }
            }
        }

        #endregion

        #region IAction Interface Implementation
        /// <summary>
        /// Occurs when the action has completed its task
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// Draw the editing shape
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            // The vertex outline and the filled selection use the same handle side count.
            int i1 = MathHelper.GetHandleSides(ViewHelper.GetViewport(_actionReceiver));
            int i2 = MathHelper.GetHandleSides(ViewHelper.GetViewport(_actionReceiver));
            var tolerance = ViewHelper.ToWorldLength(_actionReceiver, MathHelper.GetHandleSize(ViewHelper.GetViewport(_actionReceiver)));
            bool selectedEdgeHasBeenDrawned = false;
            // A new clone on every draw holds the previews, so the drag previews never change the
            // mesh itself.
            HalfEdgeStructure cloned = _polyMesh.HalfEdgeStructure.Clone();
            // In Idle the real structure is drawn in full with DrawFoo, and the highlight is drawn
            // over it.
            if (_modef == EditMode.Idle)
            {
                HalfEdgeStructure heS;
                heS = _polyMesh.HalfEdgeStructure;
                selectedEdgeHasBeenDrawned = true;
                DrawFoo(graphics, heS);
                if (_selectedEdge != null)
                    DrawHighlight(graphics);
            }
            if (_modef == EditMode.EdgeEdited)
            {
                selectedEdgeHasBeenDrawned = true;
                if (_selectedEdge != null)
                    DrawHighlight(graphics);
            }

            if (_modef == EditMode.Join)
            {
                DrawJoinCandidates(graphics);
            }
            // vertex being dragged
            if (_modef == EditMode.MoveVertex)
            {
                selectedEdgeHasBeenDrawned = true;
                // Moves the clone's copy of the vertex to the drag end, or leaves it in place if
                // that would cross an edge, and then draws the clone's edges. The filled handle
                // that follows stays at _selectedVertex's position, which the preview does not
                // move.
                CreatePolygon(cloned);
                graphics.FillPolygon(_selectedVertex.X, _selectedVertex.Y, tolerance, i2);
                graphics.SetColor(MathHelper.GetActionForegroundColor(ViewHelper.GetViewport(_actionReceiver)));
                foreach (HalfEdge hE in cloned.HalfEdges)
                {
                    graphics.DrawLine(
                        hE.OriginVertex.X,
                        hE.OriginVertex.Y,
                        hE.OppositeEdge.OriginVertex.X,
                        hE.OppositeEdge.OriginVertex.Y
                        );
                }
            }
            if (_modef == EditMode.MoveAll)
            {
                selectedEdgeHasBeenDrawned = true;
                // Drag vector applied to the clone; a drag from (1,1) to (4,3) draws the structure
                // shifted by (3,2).
                float dw = _rbP2.X - _rbP1.X;
                float dh = _rbP2.Y - _rbP1.Y;
                cloned.Offset(dw, dh);
                graphics.SetColor(MathHelper.GetActionForegroundColor(ViewHelper.GetViewport(_actionReceiver)));
                foreach (HalfEdge hE in cloned.HalfEdges)
                {
                    graphics.DrawLine(
                        hE.OriginVertex.X,
                        hE.OriginVertex.Y,
                        hE.OppositeEdge.OriginVertex.X,
                        hE.OppositeEdge.OriginVertex.Y
                        );
                }
            }
            // Vertex outlines come from the clone, so they follow the MoveAll and MoveVertex
            // previews.
            foreach (HEVertex v in cloned.HEVertices)
            {
                graphics.DrawPolygon(v.X, v.Y, tolerance, i1);
            }
            // Face labels are drawn in Idle, EdgeEdited, MoveVertex and MoveAll, and not in Join.
            if (selectedEdgeHasBeenDrawned)
            {
                DrawFaceNms(graphics, cloned);
            }
            //draw the selected vertex
            if (_selectedVertex != null)
            {
                // The selected vertex is filled last so it sits on top of the outlines.
                graphics.FillPolygon(_selectedVertex.X, _selectedVertex.Y, tolerance, i2);
            }

        }

        /// <summary>
        /// Add items to the context menu
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // Edge items are offered while an edge is selected, and the break item while a vertex
            // is selected. Both selections persist after misses, so the items match the last hits.
            if (menus == null)
            {
                throw new ArgumentNullException("menus");
            }
            if (_joinMenu1 == null)
            {
                _joinMenu1 = CustomContextMenu.CreateMenuItemContextInfo(
                    "Joindre", "joindre un point", OnJoinEdgeToolMenu);
            }
            if (_separateMenu == null)
            {
                _separateMenu = CustomContextMenu.CreateMenuItemContextInfo(
                    "Diviser", "Diviser l'arrête courante", OnSplitFaceToolMenu);
            }
            if (_breakMenu == null)
            {
                _breakMenu = CustomContextMenu.CreateMenuItemContextInfo(
                    "Fragmenter", "Fragmentation du polygon", OnBreakFaceToolMenu);
            }
            if (_selectedEdge != null)
            {
                CustomContextMenu.AddItem(menus, _joinMenu1);
                CustomContextMenu.AddItem(menus, _separateMenu);
            }
            if (_selectedVertex != null)
            {
                CustomContextMenu.AddItem(menus, _breakMenu);
            }
        }

        /// <summary>
        /// Initialises the action when it is started.
        /// </summary>
        /// <param name="actReceiver">The action associated to the action.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            // Any earlier mode is dropped, so the action always starts in Idle.
            _modef = EditMode.Idle;
            _actionReceiver = actReceiver;
        }

        /// <summary>
        /// Key down event occured
        /// </summary>
        /// <param name="keyEventArgs">The event arguments of the event.</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            // Escape ends the action through Terminate.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                Terminate();
            }
        }

        /// <summary>
        /// Key up event occured 
        /// </summary>
        /// <param name="keyEventArgs">The event arguments of the event.</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Mouse down event occured
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments of the event.</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            bool done = false;
            bool fD = false;

            IxtadorPoint mp = new IxtadorPoint();
            mp.X=mouseEventArgs.MouseX;
            mp.Y=mouseEventArgs.MouseY;
            // In Join mode any click performs the join with the current _joinP2 and skips all hit
            // tests.
            if (_modef == EditMode.Join) // join the selected vertex
            {
                DragVertex(mouseEventArgs.MouseX, mouseEventArgs.MouseY);
                if (mouseEventArgs.Button == MouseButtons.Left)
                    mouseEventArgs.Handled = true;
                return;
            }
            //detect if the cursor is hovering over the face handle
            if (OverVertexHotSpot(mp))
                fD = true;
            if (OverVertex(mp))
                done = true;
            // An edge hit sets Idle, but a vertex or handle hit at the same point overrides this
            // below.
            if (OverHalfEdge(mp)) //if cursor is over a halfEdge
            {
                _modef = EditMode.Idle;//set to default behaviour
                if (mouseEventArgs.Button == MouseButtons.Left)
                    mouseEventArgs.Handled = true;
            }

            if (done || fD)
            {
                // Both drag points start at the same snapped point, so the drag vector begins at
                // zero.
                _rbP1 = MathHelper.SnapToGrid(mouseEventArgs.MouseX, mouseEventArgs.MouseY);
                _rbP2 = MathHelper.SnapToGrid(mouseEventArgs.MouseX, mouseEventArgs.MouseY);
                // A vertex hit wins over the face handle when both are under the cursor.
                if (done)
                    _modef = EditMode.MoveVertex;//it was over a vertex
                else if (fD)
                    _modef = EditMode.MoveAll;//it was over the face handle
                if (mouseEventArgs.Button == MouseButtons.Left)
                    mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Mouse move event occured
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments of the event.</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            // Only the drag modes follow the cursor; in other modes _rbP2 is left unchanged.
            if (_modef == EditMode.MoveAll || _modef == EditMode.MoveVertex)
                MathHelper.SnapToGrid(_rbP2, mouseEventArgs.MouseX, mouseEventArgs.MouseY);//update the end point
            if (_modef == EditMode.Join)
            {
                // Refreshes _joinP2 so that the next Draw can show or hide the join line.
                bool mightDraw = FindJoinHotspot(mouseEventArgs.MouseX, mouseEventArgs.MouseY);
            }
            // The action layers are redrawn on every move, so the previews follow the cursor.
            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Mouse up event occured 
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments of the event.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // Applies the finished drag to the real structure. The MoveAll branch sets Idle first,
            // so at most one of the two branches runs.
            if (_modef == EditMode.MoveAll || _modef == EditMode.MoveVertex)
            {
                if (_modef == EditMode.MoveAll)
                {
                    float _w = _rbP2.X - _rbP1.X;
                    float _h = _rbP2.Y - _rbP1.Y;
                    // The real structure is shifted by the same drag vector that Draw previewed.
                    _polyMesh.HalfEdgeStructure.Offset(_w, _h);
                    _modef = EditMode.Idle;
                }
                //move the vertex

                if (_modef == EditMode.MoveVertex)
                {
                    // Moves the real vertex to _rbP2, or leaves it where it was if the move would
                    // cross an edge.
                    CreatePolygon(_polyMesh.HalfEdgeStructure);
                    _modef = EditMode.Idle;
                }
                // Shape layers are invalidated because the mesh itself has changed, not only the
                // preview.
                _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Mouse wheel event occured
        /// </summary>
        /// <param name="mouseEventArgs">The event arguments of the event.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Terminate the action
        /// </summary>
        public void Terminate()
        {


            //raise event handler
            if (ActionCompleted != null)
                ActionCompleted(this, new ActionResultEventArgs(true, false));

            //force re-draw
            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
        #endregion

    }
}
