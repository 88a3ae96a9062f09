using System;
using System.Windows.Forms;
using Ixtador.Forms.Cad;

namespace A
{
    internal partial class TrayCellEditorControl
    {
        /// <summary>
        /// The canvas's context menu: with scan images selected, their rotate and scale items (each
        /// starting its canvas operation) and the field size item join the request's items, and the
        /// menu is shown where it was asked for.
        /// </summary>
        private void OnCanvasContextMenuRequested(object sender, ContextMenuRequestedEventArgs e)
        {
            ContextMenuStrip menu = default(ContextMenuStrip);
            try
            {
                if (e.Handled)
                {
                    return;
                }
                if (CellCanvas.SelectedShapes.Count > 0)
                {
                    rotateMenuItem.Tag = CanvasOperation.Rotate;
                    scaleMenuItem.Tag = CanvasOperation.Scale;
                    e.Menus.Add(rotateMenuItem);
                    e.Menus.Add(scaleMenuItem);
                    e.Menus.Add(fieldSizeMenuItem);
                }
                menu = new ContextMenuStrip();
                menu.Items.AddRange(CreateMenuItems(e.Menus).ToArray());
                menu.Show(e.Control, e.Point);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, sender, e, menu);
                throw;
            }
        }
    }
}
