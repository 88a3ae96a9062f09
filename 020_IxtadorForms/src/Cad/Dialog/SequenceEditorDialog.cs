using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Algorithms;

namespace Ixtador.Forms.Cad.Dialog
{
    /// <summary>
    /// The sequence editor's view: the layers and the shapes of the selected layer in marking
    /// order, with buttons that move the selected layer or shape up or down or reverse the shape.
    /// A SequenceManager drives it through <see cref="ISequenceEditorUI"/>.
    /// </summary>
    public class SequenceEditorDialog : Form, ISequenceEditorUI, ICanvasDialog
    {
        private ListBox layerList = new ListBox();
        private ListBox shapeList = new ListBox();
        private bool filling;

        public event EventHandler TerminateClicked;
        public event EventHandler Accepted;
        public event EventHandler UpShapeClicked;
        public event EventHandler DownShapeClicked;
        public event EventHandler UpLayerClicked;
        public event EventHandler DownLayerClicked;
        public event EventHandler ReverseShapeClicked;
        public event EventHandler ShapeSelectedChanged;
        public event EventHandler LayerSelectedChanged;

        public SequenceEditorDialog()
        {
            Text = "Sequence";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            AddButton(buttons, "Layer up", () => UpLayerClicked);
            AddButton(buttons, "Layer down", () => DownLayerClicked);
            AddButton(buttons, "Shape up", () => UpShapeClicked);
            AddButton(buttons, "Shape down", () => DownShapeClicked);
            AddButton(buttons, "Reverse", () => ReverseShapeClicked);
            AddButton(buttons, "OK", () => Accepted);
            AddButton(buttons, "Cancel", () => TerminateClicked);
            layerList.Dock = DockStyle.Left;
            shapeList.Dock = DockStyle.Fill;
            layerList.SelectedIndexChanged += (s, e) => Raise(LayerSelectedChanged, layerList.SelectedIndex, Constants.NONE);
            shapeList.SelectedIndexChanged += (s, e) => Raise(ShapeSelectedChanged, layerList.SelectedIndex, shapeList.SelectedIndex);
            Controls.Add(shapeList);
            Controls.Add(layerList);
            Controls.Add(buttons);
        }

        public IActionReceiver ActionReceiver { get; set; }

        public CanvasDialogType DialogType => CanvasDialogType.SequenceEdit;

        public void ShowSequences(List<SequenceEditorLayer> layers, int selectedLayerIndex)
        {
            Fill(layerList, layers, selectedLayerIndex);
        }

        public void ShowFirstSequenceItem(List<SequenceEditorLayer> layers, int selectedLayerIndex, int selectedShapeIndex)
        {
            List<SequenceEditorShape> shapes = new List<SequenceEditorShape>();
            if (layers != null && selectedLayerIndex != Constants.NONE)
            {
                shapes.AddRange(layers[selectedLayerIndex].ShapeList);
            }
            Fill(shapeList, shapes, selectedShapeIndex);
        }

        /// <summary>
        /// Refills a list without raising selection events, then selects the given item, which
        /// reports the selection to the manager.
        /// </summary>
        private void Fill<T>(ListBox list, List<T> items, int selectedIndex)
        {
            filling = true;
            list.Items.Clear();
            if (items != null)
            {
                foreach (T item in items)
                {
                    list.Items.Add(item is SequenceEditorLayer layer ? layer.LayerName : item);
                }
            }
            filling = false;
            if (selectedIndex >= 0 && selectedIndex < list.Items.Count)
            {
                list.SelectedIndex = selectedIndex;
            }
        }

        private void Raise(EventHandler handler, int layerIndex, int shapeIndex)
        {
            if (!filling && handler != null)
            {
                handler(this, new SelectionChangedEventArgs(layerIndex, shapeIndex));
            }
        }

        private void AddButton(FlowLayoutPanel panel, string text, Func<EventHandler> handler)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => handler()?.Invoke(this, EventArgs.Empty);
            panel.Controls.Add(button);
        }
    }
}
