/*
 * Declares a custom shape the canvas can host: it receives the action receiver on Initialize, gets
 * one draw callback per canvas layer, may supply an editing action, and answers hit tests by
 * point.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad;

namespace Ixtador.Forms.Cad.CustomShape
{
    public interface ICustomShape
    {
        void Initialize(IActionReceiver actReceiver);
        void DrawOnTopOfSnapping(IShapeDraw graphics);
        void DrawOnTopOfActions(IShapeDraw graphics);
        void DrawOnTopOfShapes(IShapeDraw graphics);
        void DrawOnTopOfAxis(IShapeDraw graphics);
        void DrawOnTopOfGrid(IShapeDraw graphics);
        void DrawOnBottom(IShapeDraw graphics);
        IAction GetEditingAction();
        bool SelectShape(IxtadorPoint point);
    }
}
