using System;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// A class that provides information about selection has changed.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Either index may be the none value; the layer move handlers send none as the shape
        /// index.
        /// </summary>
        private int _layerIndex;
        private int _shapeIndex;

        /// <summary>
        /// Initializes an instance of the <see cref="SelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="layerIndex">The layer index.</param>
        /// <param name="shapeIndex">The shape index.</param>
        public SelectionChangedEventArgs(int layerIndex, int shapeIndex)
        {
            _layerIndex = layerIndex;
            _shapeIndex = shapeIndex;
        }

        /// <summary>
        /// Gets the index of the shape.
        /// </summary>
        public int ShapeIndex => _shapeIndex;

        /// <summary>
        /// Gets the index of the layer.
        /// </summary>
        public int LayerIndex => _layerIndex;
    }
}
