/*
 * Implements ICustomShape as a four-vertex polyline built in the constructor from a shape type and
 * coordinates read through ROK. The draw callbacks and Initialize do nothing with their arguments,
 * GetEditingAction gives no action, and SelectShape answers from a ROK value instead of the point
 * given. Every interface method passes any exception to QPK, together with itself and its
 * argument, and then rethrows it.
 */
using System;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
namespace A
{
    internal class TrayOutlineShape : ICustomShape
    {
        /// <summary>
        /// The vertices are appended in the constructor in a fixed order, so the outline's vertex
        /// order is the order of the Add calls.
        /// </summary>
        private IxtadorPolyline outline;

        public TrayOutlineShape()
        {
            // The shape type comes from ROK.A and the cast assumes the factory returns a
            // IxtadorPolyline, otherwise construction throws InvalidCastException.
            outline = (IxtadorPolyline)ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(132814));
            // Each vertex takes X and Y from consecutive ROK.esw indices, stepping by four per
            // coordinate from 132818 to 132846.
            outline.Vertices.Add(new IxtadorPoint(ROK.esw(132818), ROK.esw(132822)));
            outline.Vertices.Add(new IxtadorPoint(ROK.esw(132826), ROK.esw(132830)));
            outline.Vertices.Add(new IxtadorPoint(ROK.esw(132834), ROK.esw(132838)));
            outline.Vertices.Add(new IxtadorPoint(ROK.esw(132842), ROK.esw(132846)));
        }

        /// <summary>
        /// Nothing is drawn on the bottom layer, and the same holds for the other DrawOnTop
        /// methods.
        /// </summary>
        public void DrawOnBottom(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        public void DrawOnTopOfActions(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        public void DrawOnTopOfAxis(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        public void DrawOnTopOfGrid(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        public void DrawOnTopOfShapes(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        public void DrawOnTopOfSnapping(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw;
            }
        }

        /// <summary>
        /// Returns null, so callers get no IAction from this shape.
        /// </summary>
        public IAction GetEditingAction()
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// actReceiver is not stored, so the shape keeps no link to the receiver after this call.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, actReceiver);
                throw;
            }
        }

        /// <summary>
        /// The result ignores point: it is true when ROK.A(132810) is nonzero, so every point gets
        /// the same answer.
        /// </summary>
        public bool SelectShape(IxtadorPoint point)
        {
            try
            {
                return ROK.A(132810) != 0;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, point);
                throw;
            }
        }
    }
}
