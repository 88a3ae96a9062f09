/*
 * Event data for a context menu request, carrying the menu item list, the control and the point,
 * and letting a handler report through Handled that it dealt with the request.
 */
namespace Ixtador.Forms.Cad
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class ContextMenuRequestedEventArgs : EventArgs
    {
        private IList<ContextMenuItemInfo> menus;
        private Control control;
        private bool handled;
        private Point point;

        public ContextMenuRequestedEventArgs(IList<ContextMenuItemInfo> menuItems, Control control, Point point)
        {
            this.menus = menuItems;
            this.control = control;
            this.point = point;
        }

        /// <summary>
        /// Starts false. It is the only property a handler can change after construction, so it is
        /// the way a handler reports back.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }

        public Control Control
        {
            get { return control; }
        }

        public Point Point
        {
            get { return point; }
        }

        public IList<ContextMenuItemInfo> Menus
        {
            get { return menus; }
        }

    }
}
