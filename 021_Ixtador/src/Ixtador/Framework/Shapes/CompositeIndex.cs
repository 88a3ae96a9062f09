using System;
using Ixtador.Framework.Serialize;
using System.IO;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Holds a layerIndex and a shapeIndex that locate a shape in a document.
    /// </summary>
    [Serializable]
    public class CompositeIndex : IBinarySerializable
    {
        private int layerIndex;
        private int shapeIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeIndex"/> class.
        /// </summary>
        /// <param name="layerIndex">Index of the layer.</param>
        /// <param name="shapeIndex">Index of the shape.</param>
        public CompositeIndex(int layerIndex, int shapeIndex)
        {
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
        }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public CompositeIndex()
        {
        }

        /// <summary>
        /// Gets the index of the document layer in a layer list or a value indicating no layer.
        /// </summary>
        /// <value>The index of the layer.</value>
        public int LayerIndex
        {
            get { return layerIndex; }
            set { layerIndex = value; }
        }

        /// <summary>
        /// Gets the index of  a shape in the document layer list. Will return a value of none
        /// if there is no layer at the layer index.
        /// </summary>
        /// <value>The index of the shape.</value>
        public int ShapeIndex
        {
            get { return shapeIndex; }
            set { shapeIndex = value; }
        }

        #region members the path text undo commands use
        public int CompositeLayerIndex { get { return LayerIndex; } }
        public int CompositeShapeIndex { get { return ShapeIndex; } }
        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// Serializes out the index.
        /// </summary>
        /// <param name="writer">Open filestream</param>
        /// <param name="serializeVersion">The version of the IO.</param>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Written as two 32-bit ints, layer first; Deserialize reads them back in the same
            // order and ignores the version.
            writer.Write(layerIndex);
            writer.Write(shapeIndex);
        }

        /// <summary>
        /// Deserializes in the index.
        /// </summary>
        /// <param name="reader">An opened file stream</param>
        /// <param name="deserializeVersion">The version of the IO.</param>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            layerIndex = reader.ReadInt32();
            shapeIndex = reader.ReadInt32();
        }
        #endregion
    }
}
