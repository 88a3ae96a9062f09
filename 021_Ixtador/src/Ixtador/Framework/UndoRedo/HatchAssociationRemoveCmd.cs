using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undoable command class for removing a hatch associated shape so that the hatch does no longer refer to it..
    /// </summary>
    [Serializable]
    public class HatchAssociationRemoveCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The shape index which the hatch being manipulate is at.
        /// </summary>
        private int shapeIndex;

        /// <summary>
        /// layer index that the hatch being manipulate with
        /// </summary>
        private int layerIndex;

        /// <summary>
        /// A list of CompositeIndex which boundaries shapes refer to.
        /// Since references are made between containers, seriablization can only save the indices.
        /// </summary>
        private List<CompositeIndex> boundaryShapeIndices;

        /// <summary>
        /// A flag indicating whether invalid references mapping is found and re-mapped.
        /// </summary>
        private bool referenceMappingInvalid;

        /// <summary>
        /// UndoRedo info document id
        /// </summary>
        private int undoRedoDocumentTargetId;

        private IxtadorHatch hatch;

        private List<IxtadorShape> beforeBoundaryList;

        private List<IxtadorShape> afterBoundaryList;

        /// <summary>
        /// Constructor for undoable command for changing hatch association shape.
        /// </summary>
        public HatchAssociationRemoveCmd(int undoRedoDocumentTargetId, ShapeDocument document, IxtadorHatch hatch, IEnumerable<IxtadorShape> beforeBoundaryList, IEnumerable<IxtadorShape> afterBoundaryList)
        {
            // The three references are kept only for the life of this instance; serialization
            // keeps index positions and copied shape data instead, and Undo and Redo rebuild the
            // references from the document.
            this.hatch = hatch;
            // Both lists are copied into new lists, so later changes to the caller's sequences do
            // not alter the recorded states.
            this.afterBoundaryList = new List<IxtadorShape>(afterBoundaryList);
            this.beforeBoundaryList = new List<IxtadorShape>(beforeBoundaryList);
            this.undoRedoDocumentTargetId = undoRedoDocumentTargetId;
            // This must run after beforeBoundaryList is assigned, because it walks that list to
            // record each boundary shape's position.
            this.InitBoundaryShapeCompositeIndex(document);
            // This must run after hatch is assigned, because it looks up this.hatch in the
            // document.
            this.InitLocatedShapeCompositeIndex(document);
        }

        /// <summary>
        /// Constructor for deserialization
        /// </summary>
        protected HatchAssociationRemoveCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Each key must match the key used for the same field in GetObjectData.
            shapeIndex = info.GetInt32(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e);
            layerIndex = info.GetInt32(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8);

            undoRedoDocumentTargetId = info.GetInt32(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa);

            boundaryShapeIndices = new List<CompositeIndex>();
            // The empty list created above only supplies the type for GetValue; the stored list
            // replaces it.
            boundaryShapeIndices = (List<CompositeIndex>)info.GetValue(U04cd151c29df4d02aae99ebfcc4b86c3.Uacc7c78744d24296a666292c8e62fc75, boundaryShapeIndices.GetType());

            byte[] reader = new byte[0];
            reader = (byte[])info.GetValue(U37e150ba8f1b4576bb72062d79fc6c2d.U08bd68e7948a4c25b0842920486d984d, reader.GetType());
            BinaryReader binaryReader = new BinaryReader(new MemoryStream(reader));
            // The stream holds a count, then a type code and the shape data for each shape, in the
            // order GetObjectData wrote them.
            var afterBoundaryListCount = binaryReader.ReadInt32();
            afterBoundaryList = new List<IxtadorShape>();
            for (var i = 0; i < afterBoundaryListCount; i += 1)
            {
                // The type code has to be read first, because the factory needs it to create the
                // shape before its data can be read.
                var shape = Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)binaryReader.ReadInt32());
                shape.Deserialize(binaryReader, FileHeader.Version);
                afterBoundaryList.Add(shape);
            }
            // The hatch and the before-boundary shapes are not stored as objects, so Undo or Redo
            // must resolve them from the stored indices on first use.
            referenceMappingInvalid = true;
            return;
        }

        /// <summary>
        /// Initialize the composite index at which the hatch is located in the document
        /// </summary>
        /// <param name="document"></param>
        private void InitLocatedShapeCompositeIndex(ShapeDocument document)
        {
            // Only the layer and shape positions are kept, because those are what GetObjectData
            // writes.
            CompositeIndex index = document.FindShapeIndex(this.hatch);
            this.shapeIndex = index.ShapeIndex;
            this.layerIndex = index.LayerIndex;
        }

        /// <summary>
        /// Initialize boundary shape composite index list pointing to boundary shape list in beforeboundartylist
        /// </summary>
        /// <param name="document"></param>
        private void InitBoundaryShapeCompositeIndex(ShapeDocument document)
        {
            // There is one index per before-boundary shape, in the same order, so Undo rebuilds
            // the list in its original order. These positions must still point at the same shapes
            // when Undo resolves them.
            this.boundaryShapeIndices = new List<CompositeIndex>();
            foreach (var item in beforeBoundaryList)
            {
                var index = document.FindShapeIndex(item);
                this.boundaryShapeIndices.Add(index);
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // no execute need
        }

        /// <summary>
        /// Restore the boundaries of the hatch before the change
        /// </summary>
        /// <param name="undoRedoInfoProvider">undo redo info provider</param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // This is only taken on the first Undo or Redo after deserialization. Clearing the
            // flag makes later calls reuse the resolved references.
            if (this.referenceMappingInvalid)
            {
                this.beforeBoundaryList = new List<IxtadorShape>();
                var document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(this.undoRedoDocumentTargetId);
                var boundaryShapeIndicesEnumerator = this.boundaryShapeIndices.GetEnumerator();
                while (boundaryShapeIndicesEnumerator.MoveNext())
                {
                    CompositeIndex boundaryShapeIndex = boundaryShapeIndicesEnumerator.Current;
                    this.beforeBoundaryList.Add(document.Layers[boundaryShapeIndex.LayerIndex].ShapeList[boundaryShapeIndex.ShapeIndex]);
                }

                // The cast throws if the shape stored at that position is not a hatch.
                this.hatch = (IxtadorHatch)document.Layers[this.layerIndex].ShapeList[this.shapeIndex];

                referenceMappingInvalid = false;
            }

            // Clearing first makes the hatch end up with exactly the recorded boundaries rather
            // than a merge with its current ones.
            hatch.ClearBoundaryShapes();
            hatch.AddBoundaryShapes(beforeBoundaryList);
            // Both Undo and Redo leave the hatch associative, whatever its state was before.
            hatch.Associativity = true;
        }

        /// <summary>
        /// Apply the boundaries of the hatch after the change
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // This resolves references the same way Undo does, so Redo also works as the first
            // call after deserialization.
            if (this.referenceMappingInvalid)
            {
                this.beforeBoundaryList = new List<IxtadorShape>();
                var document = (ShapeDocument)undoRedoInfoProvider.GetTargetById(this.undoRedoDocumentTargetId);
                var boundaryShapeIndicesEnumerator = this.boundaryShapeIndices.GetEnumerator();
                while (boundaryShapeIndicesEnumerator.MoveNext())
                {
                    CompositeIndex boundaryShapeIndex = boundaryShapeIndicesEnumerator.Current;
                    this.beforeBoundaryList.Add(document.Layers[boundaryShapeIndex.LayerIndex].ShapeList[boundaryShapeIndex.ShapeIndex]);
                }

                this.hatch = (IxtadorHatch)document.Layers[this.layerIndex].ShapeList[this.shapeIndex];

                referenceMappingInvalid = false;
            }

            hatch.ClearBoundaryShapes();
            // After deserialization, these are the shapes rebuilt from the byte stream.
            hatch.AddBoundaryShapes(this.afterBoundaryList);
            hatch.Associativity = true;

        }

        // Security attribute needed to eliminate a static code analysis violation.
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The key names are shared with the deserializing constructor and must stay identical.
            info.AddValue(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e, this.shapeIndex);
            info.AddValue(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8, this.layerIndex);

            info.AddValue(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa, this.undoRedoDocumentTargetId);

            info.AddValue(U04cd151c29df4d02aae99ebfcc4b86c3.Uacc7c78744d24296a666292c8e62fc75, this.boundaryShapeIndices, this.boundaryShapeIndices.GetType());

            // The after-boundary shapes are written as full shape data, each one prefixed by its
            // type code, because they are recreated from the stream on deserialization.
            var writer = new MemoryStream();
            var binaryWriter = new BinaryWriter(writer);
            binaryWriter.Write(this.afterBoundaryList.Count);
            foreach (var item in this.afterBoundaryList)
            {
                binaryWriter.Write((int)item.ShapeType);
                item.Serialize(binaryWriter, FileHeader.Version);
            }
            // Flushing first ensures everything written has reached the MemoryStream before
            // ToArray copies it.
            binaryWriter.Flush();
            byte[] byteData = writer.ToArray();
            info.AddValue(U37e150ba8f1b4576bb72062d79fc6c2d.U08bd68e7948a4c25b0842920486d984d, byteData, byteData.GetType());
        }
    }
}
