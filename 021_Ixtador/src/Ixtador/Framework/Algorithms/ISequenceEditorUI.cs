using System;
using System.Collections.Generic;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// The view of the sequence editor, driven by a <see cref="SequenceManager"/>.
    /// Selection changes are raised with <see cref="SelectionChangedEventArgs"/>.
    /// </summary>
    public interface ISequenceEditorUI
    {
        event EventHandler TerminateClicked;

        event EventHandler Accepted;

        event EventHandler UpShapeClicked;

        event EventHandler DownShapeClicked;

        event EventHandler UpLayerClicked;

        event EventHandler DownLayerClicked;

        event EventHandler ReverseShapeClicked;

        event EventHandler ShapeSelectedChanged;

        event EventHandler LayerSelectedChanged;

        /// <summary>
        /// Shows the layers and selects the given layer.
        /// </summary>
        void ShowSequences(List<SequenceEditorLayer> layerList, int selectedLayerIndex);

        /// <summary>
        /// Shows the shapes of the selected layer and selects the given shape.
        /// </summary>
        void ShowFirstSequenceItem(List<SequenceEditorLayer> layerList, int selectedLayerIndex, int selectedShapeIndex);
    }
}
