/*
 * A list view that raises UserScrolled for two window messages before handling them normally, and
 * drops background-erase and left-button messages entirely; the double-buffering styles set in the
 * constructor go with the skipped erase.
 */
using System;
using System.Windows.Forms;

namespace EC1000ScriptAssistant.Logging
{
    class ListViewVertualized : ListView
    {
        public event EventHandler UserScrolled;

        public ListViewVertualized()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // UserScrolled fires before base handling, so subscribers run before the list has
                // actually moved.
                case 0x115:
                case 0x020A:
                    if (UserScrolled != null)
                    {
                        UserScrolled(this, EventArgs.Empty);
                    }
                    base.WndProc(ref m);
                    break;

                case 0x14: // WM_ERASEBKGND
                case 0x201:  // WM_LBUTTONDOWN
                case 0x202: // WM_LBUTTONUP
                case 0x203: // WM_LBUTTONDBLCLK
                    // There is no base call here, so the list view's own handling of these
                    // messages never runs.
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
