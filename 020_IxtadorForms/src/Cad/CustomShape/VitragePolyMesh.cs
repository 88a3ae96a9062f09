/*
 * A custom shape made of a half-edge mesh that is drawn as lines and can be picked by clicking
 * near an edge. Initialize must supply the action receiver, and HalfEdgeStructure must be set,
 * before selection or drawing. Only the top-of-axis layer draws anything; the editing action links
 * back to this shape.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;
using System;

namespace Ixtador.Forms.Cad.CustomShape
{
    public class VitragePolyMesh : ICustomShape
    {
        private IActionReceiver actionReceiver;
        private HalfEdgeStructure hes;

        public HalfEdgeStructure HalfEdgeStructure
        {
            get
            {
                return this.hes;
            }
            set
            {
                this.hes = value;
            }
        }

        /// <summary>
        /// Returns true as soon as any half-edge lies within the tolerance of the point, and false
        /// for a mesh with no half-edges.
        /// </summary>
        private bool SelectEdge(IxtadorPoint pn)
        {
            bool flag = false;
            float edgeHint = this.actionReceiver.Configuration.EdgeHint;
            // EdgeHint is converted into world units by the action receiver, so the pick distance
            // follows the current view.
            float tolerance = this.actionReceiver.GetSizeInWorldCoordinate(edgeHint);
            foreach (HalfEdge halfEdge in this.HalfEdgeStructure.HalfEdges)
            {
                HEVertex source = halfEdge.Source;
                // A half-edge runs from its own source to its twin's source.
                HEVertex target = halfEdge.Twin.Source;
                if (pn.DistanceToEdge(source.X, source.Y, target.X, target.Y) <= tolerance)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException(nameof(actReceiver));
            }

            this.actionReceiver = actReceiver;
        }

        public void DrawOnBottom(IShapeDraw graphics)
        {
        }

        /// <summary>
        /// Each call creates a new editing action tied to this shape.
        /// </summary>
        public IAction GetEditingAction()
        {
            VitragePolyMeshEditingAction meshEditingAction = new VitragePolyMeshEditingAction();
            meshEditingAction.RelatedShape = this;
            return meshEditingAction;
        }

        public bool SelectShape(IxtadorPoint point)
        {
            bool flag = false;
            if (this.SelectEdge(point))
            {
                flag = true;
            }
            return flag;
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

        /// <summary>
        /// Throws on null graphics; draws each half-edge from its source to its twin's source with
        /// the map view pen, so an edge whose two halves are both in the list is drawn twice.
        /// </summary>
        public void DrawOnTopOfAxis(IShapeDraw graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException(nameof(graphics));
            }

            int penInMapView = MapView.GetPenInMapView();
            graphics.CurrentPen = penInMapView;
            for (int index = 0; index < this.HalfEdgeStructure.HalfEdges.Count; ++index)
            {
                graphics.DrawLine(this.HalfEdgeStructure.HalfEdges[index].Source.X, this.HalfEdgeStructure.HalfEdges[index].Source.Y, this.HalfEdgeStructure.HalfEdges[index].Twin.Source.X, this.HalfEdgeStructure.HalfEdges[index].Twin.Source.Y);
            }
        }

        public void DrawOnTopOfGrid(IShapeDraw graphics)
        {
        }
    }
}
