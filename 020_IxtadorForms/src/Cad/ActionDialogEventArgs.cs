/*
 * Event data carrying a single flag that tells a handler whether a dialog should be shown for an
 * action.
 */
namespace Ixtador.Forms.Cad
{
    using System;

    public class ActionDialogEventArgs : EventArgs
    {
        bool showDialog;

        public ActionDialogEventArgs() { }

        public ActionDialogEventArgs(bool showDialog)
        {
            this.showDialog = showDialog;
        }

        public bool ShowDialog
        {
            get { return showDialog; }
            set { showDialog = value; }
        }
    }
}
