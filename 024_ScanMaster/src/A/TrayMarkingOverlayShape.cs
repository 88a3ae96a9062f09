/*
 * Provides a canvas layer that paints the tray's cell outlines above the drawing and answers point
 * hits against them. Only DrawOnTopOfShapes and SelectShape do any work. The other draw layers are
 * empty and GetEditingAction returns null. Both working methods read scale settings from the
 * receiver, so Initialize must run before either is called.
 */
using System;
using System.Drawing;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Automation.TrayMarking.CellViewer;

namespace A
{
    internal class TrayMarkingOverlayShape : ICustomShape
    {
        /// <summary>
        /// Supplies the tray whose cells are drawn and hit-tested.
        /// </summary>
        ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject automationObject;
        /// <summary>
        /// Set only by Initialize and null until then.
        /// </summary>
        IActionReceiver receiver;
        public TrayMarkingOverlayShape(ScanMaster.Data.Automation.TrayMarking.TrayMarkingAutomationObject automationObject)
        {
            this.automationObject = automationObject;
        }
        #region ICustomShape 메서드

        public void DrawOnBottom(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, graphics);
                throw ;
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
                throw ;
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
                throw ;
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
                throw ;
            }
        }

        /// <summary>
        /// Draws the cell shapes in coral, with a line thickness derived from the hotspot size
        /// divided by a constant. The thickness is then set back to a constant so that later
        /// drawing does not inherit the overlay's width.
        /// </summary>
        public void DrawOnTopOfShapes(IShapeDraw graphics)
        {
            float hotspotSize = default(float);
            try
            {
                graphics.SetDrawingColor(IxtadorColor.GetIxtadorColor(Color.Coral));
                hotspotSize = receiver.DistanceToReal(receiver.Environment.HotspotPixelSize);
                graphics.SetLineThickness(hotspotSize / ROK.esw(134214));

                graphics.DrawShapes(TrayMarkingHelper.GetCellShapes(automationObject));
                graphics.SetLineThickness(ROK.esw(134218));
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, graphics, hotspotSize);
                throw ;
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
                throw ;
            }
        }

        /// <summary>
        /// Returns no editing action, so the overlay offers nothing to edit.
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
                throw ;
            }
        }

        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                receiver = actReceiver;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, actReceiver);
                throw ;
            }
        }

        /// <summary>
        /// Converts the selection pixel distance with the receiver and lets TrayMarkingHelper
        /// decide whether the point lies within that distance of any cell shape of the marking
        /// tray.
        /// </summary>
        public bool SelectShape(IxtadorPoint point)
        {
            float selectionDistance = default(float);
            try
            {
                selectionDistance = receiver.DistanceToReal(receiver.Environment.SelectionPixelDistance);
                return TrayMarkingHelper.IsNearCellShape(automationObject.MarkingTray, selectionDistance, point);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, point, selectionDistance);
                throw ;
            }
        }

        #endregion
    }
}
