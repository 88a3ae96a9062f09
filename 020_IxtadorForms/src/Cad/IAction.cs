/*
 * Declares an interactive canvas tool: it is set up with an action receiver, fed key and mouse
 * events, draws its own feedback, reports results through ActionCompleted, and has Terminate to
 * end it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Cad.Factory;

namespace Ixtador.Forms.Cad
{
    public interface IAction
    {
        event System.EventHandler<ActionResultEventArgs> ActionCompleted;
        void Draw(IShapeDraw graphics);
        /// <summary>
        /// Items are appended into the caller's list rather than returned.
        /// </summary>
        void AppendToContextMenu(IList<ContextMenuItemInfo> menus);
        void Initialize(IActionReceiver actReceiver);
        void KeyDown(CanvasKeyEventArgs keyEventArgs);
        void KeyUp(CanvasKeyEventArgs keyEventArgs);
        void MouseDown(CanvasMouseEventArgs mouseEventArgs);
        void MouseMove(CanvasMouseEventArgs mouseEventArgs);
        void MouseUp(CanvasMouseEventArgs mouseEventArgs);
        void MouseWheel(CanvasMouseEventArgs mouseEventArgs);
        void Terminate();
    }
}
