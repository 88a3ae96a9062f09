/*
 * A custom CAD shape whose geometry lives in a half-edge structure. Drawing and hit-testing both
 * treat each half-edge as a segment from its origin to the origin of its Next edge. The mesh is
 * drawn in black on the axis layer, and a point selects the mesh when it lies within a tolerance
 * of any such segment. Initialize must supply the action receiver and the structure must be
 * assigned before either is used.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.CustomShape
{
    public class RectangularPolyMesh : ICustomShape
    {
        /// <summary>
        /// Set only by Initialize; selection and drawing dereference it without a check.
        /// </summary>
        private IActionReceiver _actReceiver;

        /// <summary>
        /// Read without a null check by selection and drawing.
        /// </summary>
        private HalfEdgeStructure _halfEdgeStructure;

        public HalfEdgeStructure HalfEdgeStructure
        {
            get
            {
                return _halfEdgeStructure;
            }

            set
            {
                _halfEdgeStructure = value;
            }
        }

        public RectangularPolyMesh()
        {
        }

        /// <summary>
        /// Stops at the first segment within the threshold: with threshold 2 and edge distances 5
        /// then 1.5, it returns true on the second edge. An empty structure returns false.
        /// </summary>
        private bool SelectShapeInAABB(IxtadorPoint point)
        {
            bool ret = false;
            float affectance = TatCad.PixelPrecission(_actReceiver.Project);
            // The returned value is the distance threshold compared against each segment below.
            float cpx = _actReceiver.Mouse(affectance);

            using (IEnumerator<HalfEdge> halfEdges = HalfEdgeStructure.HalfEdges.GetEnumerator())
            {
                while (halfEdges.MoveNext())
                {
                    HalfEdge halfEdge = halfEdges.Current;
                    HEVertex currentVertex = halfEdge.Origin;
                    HEVertex nextVertex = halfEdge.Next.Origin;

                    double distance = point.PointToSegmentDistanceF(currentVertex.X, currentVertex.Y, nextVertex.X, nextVertex.Y);
                    if (distance <= cpx)
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("The received actReceiver passed as an argument is null.");
            }
            this._actReceiver = actReceiver;
        }

        public void DrawOnBottom(IShapeDraw graphics)
        {
        }

        public IAction GetEditingAction()
        {
            // The action holds a reference to this instance, so edits change this mesh.
            RectangularPolyMeshEditingAction pmea = new RectangularPolyMeshEditingAction();
            pmea.RectangularPolyMesh = this;
            return pmea;
        }

        public bool SelectShape(IxtadorPoint point)
        {
            bool ret = false;

            // Only closeness to an edge counts, so a point deep inside a face is not selected.
            if (SelectShapeInAABB(point))
            {
                ret = true;
            }

            return ret;
        }

        public void DrawOnTopOfSnapping(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfActions(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfShapes(IShapeDraw graphics)
        {
        }

        public void DrawOnTopOfAxis(IShapeDraw graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("The graphics parameter is null.");
            }

            // This is the only drawing layer that draws anything; the other Draw methods are
            // empty.
            int pen = _actReceiver.Black_Pen();
            graphics.SetPenColor(pen);

            for (int i = 0; i < _halfEdgeStructure.HalfEdges.Count; i++)
            {
                graphics.DrawLine(_halfEdgeStructure.HalfEdges[i].Origin.X, _halfEdgeStructure.HalfEdges[i].Origin.Y, _halfEdgeStructure.HalfEdges[i].Next.Origin.X, _halfEdgeStructure.HalfEdges[i].Next.Origin.Y);
            }
        }

        public void DrawOnTopOfGrid(IShapeDraw graphics)
        {
        }
    }
}
