using Ixtador.Framework.Shapes;
using System;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Provides information about the event that changed the sequence.
    /// </summary>
    public class SequenceEditorEventArgs : EventArgs
    {
        private System.Collections.Generic.IList<SequenceEditorLayer> _layerList;
        private IxtadorShape _selectedShape;

        /// <summary>
        /// Initializes an instance of the <see cref="SequenceEditorEventArgs"/> class.
        /// </summary>
        /// <param name="layerList">A collection of <see cref="SequenceEditorLayer"/> that wrap a <see cref="IxtadorLayer"/> object with its list of <see cref="IxtadorShape"/>.</param>
        /// <param name="selectedShape">The selected shape.</param>
        public SequenceEditorEventArgs(
            System.Collections.Generic.IList<SequenceEditorLayer> layerList,
            IxtadorShape selectedShape)
        {
            // Keeps the manager's live list rather than a copy, so a handler sees later edits and
            // can also change the list itself.
            this._layerList = layerList;
            _selectedShape = selectedShape;
        }

        /// <summary>
        /// Gets the selected shape.
        /// </summary>
        public IxtadorShape SelectedShape => _selectedShape;

        /// <summary>
        /// Gets the collection of <see cref="SequenceEditorLayer"/> that wrap a <see cref="IxtadorLayer"/> object with its list of <see cref="IxtadorShape"/>.
        /// </summary>
        public System.Collections.Generic.IList<SequenceEditorLayer> LayerList => _layerList;
    }
}
