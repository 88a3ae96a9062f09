using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes
{
    using System.Collections.Generic;

    /// <summary>
    /// Class that holds a list of IxtadorLayer and implements the IEnumerable
    /// interface. This class holds IXTADOR shapes primitives that
    /// may be used for machine cutting or simulation.
    /// </summary>
    [Serializable]
    public partial class ShapeDocument : IEnumerable<IxtadorShape>
    {
        private List<IxtadorLayer> layerList;
        private Unit units;
        private Mediator shapeAssociations;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShapeDocument()
        {
            layerList = new List<IxtadorLayer>();
            // A new document starts in inches with one named layer, so it is never empty of
            // layers.
            units = new Unit(UnitType.Inch);
            layerList.Add(new IxtadorLayer());
            layerList[0].LayerName = Ixtador.Framework.Resources.sLayer0;
            shapeAssociations = new Mediator();
        }

        /// <summary>
        ///  Gets the shape associations.
        /// </summary>
        /// <value>The shape associations of type Mediator to get or set.</value>
        public Mediator ShapeAssociations
        {
            get { return shapeAssociations; }
            set { shapeAssociations = value; }
        }

        /// <summary>
        /// Gets the document units.
        /// </summary>
        /// <value>The unit property.</value>
        public Unit Units
        {
            get { return units; }
            set { units = value; }
        }

        /// <summary>
        /// Gets the document's bounding box. If valid, a IxtadorRectangle defining the document's
        /// bounding box will be returned, otherwise a null reference will be returned.
        /// </summary>
        /// <value>The document's bounding box.</value>
        public IxtadorRectangle DocumentBoundingBox
        {
            get
            {
                IxtadorRectangle returnBoundingBox = new IxtadorRectangle();

                // The helper fills the rectangle and reports whether a box could be found; null is
                // returned when it cannot, for example when there are no shapes.
                if (ShapeUtil.Boundary(this, returnBoundingBox))
                {
                    return returnBoundingBox;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the document's layerList.
        /// </summary>
        /// <value>A list of doc type layerList.</value>
        public IList<IxtadorLayer> LayerList
        {
            get { return layerList; }
        }

        public IList<IxtadorLayer> Layers { get { return LayerList; } }

        #region members the path text undo commands use
        public IList<IxtadorLayer> GetLayers() { return LayerList; }
        public CompositeIndex GetCompostieIndexForShape(IxtadorShape shape) { return FindShapeIndex(shape); }
        public IEnumerable<IShapeAssociationHandler> GetShapeAssociations(IxtadorShape shape) { return ShapeAssociations.GetHandlers(shape); }
        #endregion

        #region Methods
        /// <summary>
        /// Clears the document, leaving a single empty layer.
        /// </summary>
        public void ClearDocument()
        {
            layerList.Clear();
            layerList.Add(new IxtadorLayer());
            layerList[0].LayerName = Ixtador.Framework.Resources.sLayer0;
            // Associations refer to shapes by position, so they are cleared with the layers to
            // avoid pointing at shapes that are gone.
            shapeAssociations.Clear();
        }

        /// <summary>
        /// Find a shape given its ID.
        /// </summary>
        /// <param name="shapeId">The shape id</param>
        /// <returns>Shapes</returns>
        public IxtadorShape FindShape(int shapeId)
        {
            bool foundShape;
            IxtadorShape returnShape = null;

            foundShape = false;
            // The outer test on foundShape stops the layer scan once the inner break finds a
            // match. The first shape with that id wins if ids repeat, and null is returned when
            // none match.
            for (int IxtadorALayerCounter = 0; IxtadorALayerCounter < LayerList.Count && !foundShape; IxtadorALayerCounter++)
            {
                IList<IxtadorShape> shapeList = LayerList[IxtadorALayerCounter].ShapeList;
                for (int shapeCounter = 0; shapeCounter < shapeList.Count; shapeCounter += 1)
                {
                    if (shapeList[shapeCounter].Id == shapeId)
                    {
                        returnShape = shapeList[shapeCounter];
                        foundShape = true;
                        break;
                    }
                }
            }
            return returnShape;
        }

        /// <summary>
        /// Finds the shape.
        /// </summary>
        /// <param name="index">CompositeIndex that describes the layer and the shape in the layer for a shape.</param>
        /// <returns>IxtadorShape or null</returns>
        public IxtadorShape FindShape(CompositeIndex index)
        {
            // No bounds check: an index outside the layer or shape lists throws rather than
            // returning null.
            return layerList[index.LayerIndex].ShapeList[index.ShapeIndex];
        }

        /// <summary>
        /// Finds the shape index given a shape in the document.
        /// </summary>
        /// <param name="shape">The shape for which the index is to be generated for.</param>
        /// <returns>CompositeIndex or null</returns>
        public CompositeIndex FindShapeIndex(IxtadorShape shape)
        {
            int layerCounter;
            int shapeCounter;
            IxtadorLayer layer;

            for (layerCounter = 0; layerCounter < this.layerList.Count; layerCounter++)
            {
                layer = this.layerList[layerCounter];
                for (shapeCounter = 0; shapeCounter < layer.ShapeList.Count; shapeCounter++)
                {
                    // The cast to object compares references, so an equal but separate copy of a
                    // shape is not found.
                    if ((object)layer.ShapeList[shapeCounter] == (object)shape)
                    {
                        return new CompositeIndex(layerCounter, shapeCounter);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the documents bounding box without including any shapes that don't match
        /// the shapeFlags bit mask.
        /// </summary>
        /// <param name="shapeFlags">IxtadorShapeFlags that describe bits of shape types to
        /// look for/ no look for in the bounding box calulaation.</param>
        /// <returns>A IxtadorRectanble describing the document's bounding box.</returns>
        public IxtadorRectangle GetDocumentBoundingBoxWithoutShapeFlags(IxtadorShapeFlags shapeFlags)
        {
            IxtadorRectangle returnBoundingBox = new IxtadorRectangle();

            if (ShapeUtil.BoundaryWithoutShapeFlags(this, shapeFlags, returnBoundingBox))
            {
                return returnBoundingBox;
            }
            return null;
        }
        #endregion

        //------------------------------ IEnumerable ---------------------------

        #region IEnumerable Members
        /// <summary>
        /// Gets the shape enumerator.
        /// </summary>
        /// <returns>IEnumerator that enumerates each shape in the ShapeDocument</returns>
        public IEnumerator<IxtadorShape> GetEnumerator()
        {
            return CreateEnumerable().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return CreateEnumerable().GetEnumerator();
        }

        /// <summary>
        /// Creates an IEnumerable for the shape document and all of the shapes part of document
        /// </summary>
        /// <returns>IEnumerable of all the shapes in the document</returns>
        public IEnumerable<IxtadorShape> CreateEnumerable()
        {
            // Shapes come in layer order, then list order. Changing a layer's shape list while
            // enumerating throws.
            foreach (IxtadorLayer currentLayer in layerList)
            {
                foreach (IxtadorShape shape in currentLayer.ShapeList)
                {
                    yield return shape;
                }
            }
        }
        #endregion

        #region IBinarySerializable Members

        /// <summary>
        /// Serializes out the document.
        /// </summary>
        /// <param name="writer">Open filestream</param>
        public void Serialize(BinaryWriter writer)
        {
            // Versions up to 2.1 store the unit as a plain int; versions from 3.0 let the unit
            // write itself. A version between 2.1 and 3.0 writes nothing at all.
            if (Ixtador.Framework.FileHeader.Version <= 2.1f)
            {
                float serializeVersion = Ixtador.Framework.FileHeader.Version;

                writer.Write(serializeVersion);
                writer.Write((int)this.units.UnitType);
                writer.Write(layerList.Count);

                foreach (IxtadorLayer tempLayer in layerList)
                {
                    // A presence flag goes before each layer so that null entries in the list
                    // survive a round trip.
                    if (tempLayer == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        tempLayer.Serialize(writer, serializeVersion);
                    }
                }
                // Associations are written last, after all layers, since they locate shapes in the
                // layers just written.
                shapeAssociations.Serialize(this, writer, serializeVersion);

            }
            else if (Ixtador.Framework.FileHeader.Version >= 3.0f)
            {
                float serializeVersion = Ixtador.Framework.FileHeader.Version;

                writer.Write(serializeVersion);
                this.units.Serialize(writer, serializeVersion);
                writer.Write(layerList.Count);

                foreach (IxtadorLayer tempLayer in layerList)
                {
                    if (tempLayer == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        tempLayer.Serialize(writer, serializeVersion);
                    }
                }
                shapeAssociations.Serialize(this, writer, serializeVersion);

            }
        }

        /// <summary>
        /// Deserializes in a document.
        /// </summary>
        /// <param name="reader">An opened file stream</param>
        public void Deserialize(BinaryReader reader)
        {
            int layerCounter;
            int IxtadorALayerListCount;
            IxtadorLayer temporaryLayer;
            bool isIxtadorALayers;
            // The version is read first and chooses the layout for the rest of the stream; the
            // same version is handed down to layers and associations.
            float deserializeVersion = reader.ReadSingle();

            if (deserializeVersion <= 2.1f)
            {
                this.units.UnitType = (UnitType)reader.ReadInt32();
                IxtadorALayerListCount = reader.ReadInt32();
                // The existing layers are only dropped after the header reads succeed; a version
                // between 2.1 and 3.0 leaves the document untouched.
                layerList.Clear();
                for (layerCounter = 0; layerCounter < IxtadorALayerListCount; layerCounter++)
                {
                    isIxtadorALayers = reader.ReadBoolean();
                    if (isIxtadorALayers)
                    {
                        temporaryLayer = new IxtadorLayer();
                        temporaryLayer.Deserialize(reader, deserializeVersion);
                        layerList.Add(temporaryLayer);
                    }
                    else
                    {
                        // A false flag restores a null entry, so layer positions keep matching
                        // stored composite indexes.
                        layerList.Add(null);
                    }
                }
                shapeAssociations.Deserialize(this, reader, deserializeVersion);
            }
            else if (deserializeVersion >= 3.0f)
            {
                this.units.Deserialize(reader, deserializeVersion);
                IxtadorALayerListCount = reader.ReadInt32();
                layerList.Clear();
                for (layerCounter = 0; layerCounter < IxtadorALayerListCount; layerCounter++)
                {
                    isIxtadorALayers = reader.ReadBoolean();
                    if (isIxtadorALayers)
                    {
                        temporaryLayer = new IxtadorLayer();
                        temporaryLayer.Deserialize(reader, deserializeVersion);
                        layerList.Add(temporaryLayer);
                    }
                    else
                    {
                        layerList.Add(null);
                    }
                }
                shapeAssociations.Deserialize(this, reader, deserializeVersion);
            }
        }
        #endregion
    }
}
