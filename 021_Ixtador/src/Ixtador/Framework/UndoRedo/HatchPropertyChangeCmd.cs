/*
 * Restores a hatch's properties on undo and redo by copying a stored before or after snapshot into
 * the live hatch, then rebuilding its boundary shapes. The caller supplies the before snapshot,
 * and the after snapshot is cloned when the command is built, so the command must be created once
 * the change has been applied. The undoExecuted flag makes Undo and Redo alternate: each acts only
 * when the other ran last, so repeated calls do nothing. After deserialization the live hatch is
 * not held, and the first Undo or Redo looks it up by layer and shape index in the document
 * returned by the info provider.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Permissions;

namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undo Redo Command for shape property changing
    /// </summary>
    [Serializable]
    public class HatchPropertyChangeCmd : ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The changed shape
        /// </summary>
        private IxtadorHatch changedShape;

        /// <summary>
        /// The same shape but before change
        /// </summary>
        private IxtadorHatch shapeBeforeState;

        /// <summary>
        /// The same shape but after change
        /// </summary>
        private IxtadorHatch shapeAfterState;

        /// <summary>
        /// The shape index which the shape being manipulate is at
        /// </summary>
        private int shapeIndex;

        /// <summary>
        /// The layer index which the shape being manipulate is at
        /// </summary>
        private int layerIndex;

        /// <summary>
        /// The flag indicating whether the undo is executed.
        /// </summary>
        private bool undoExecuted;

        /// <summary>
        /// undo redo target id registered undo redo info provider
        /// </summary>
        private int undoRedoTargetId;

        /// <summary>
        /// indicate whether reference mapping is invalid
        /// </summary>
        private bool referenceMappingInvalid;

        /// <summary>
        /// Constructor for default way
        /// </summary>
        public HatchPropertyChangeCmd(int undoRedoTargetDocumentId, IxtadorHatch changedHatch, IxtadorHatch snapshotOfShapeBeforeChange, int shapeIndex, int layerIndex)
        {
            // The indices are kept so the live hatch can be found in the document again after the
            // command is deserialized.
            this.undoRedoTargetId = undoRedoTargetDocumentId;
            this.layerIndex = layerIndex;
            this.shapeIndex = shapeIndex;
            this.changedShape = changedHatch;
            this.shapeBeforeState = snapshotOfShapeBeforeChange;
            // The clone is taken here, so the redo state is the hatch as it stands when the
            // command is built; the before snapshot is stored as passed in.
            this.shapeAfterState = (IxtadorHatch)changedHatch.Clone();
        }

        /// <summary>
        /// Constructor used to serialization
        /// </summary>
        protected HatchPropertyChangeCmd(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.shapeIndex = info.GetInt32(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e);
            this.layerIndex = info.GetInt32(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8);
            this.undoRedoTargetId = info.GetInt32(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa);
            // Restoring this flag lets Undo and Redo keep alternating from where they stood when
            // the command was saved.
            this.undoExecuted = info.GetBoolean(U35d0fb8d5e564a94a37b8fe267fc6ac4.U0a3cfd1292f64387afbf95b5fde21eb6);

            byte[] simpleShapeData = new byte[0];
            simpleShapeData = (byte[])info.GetValue(Ud8fd383e7b1d47e09b3864d5ff0ececd.U19e0a1217c344b09a292f71fb62e9900, simpleShapeData.GetType());
            BinaryReader reader = new BinaryReader(new MemoryStream(simpleShapeData));
            // Only one shape type is stored, and it was written from the before state. Both
            // snapshots are created from it and read back in the order GetObjectData wrote them.
            IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();
            this.shapeBeforeState = (IxtadorHatch)Ixtador.Framework.Factory.ShapeFactory.CreateShape(type);
            this.shapeBeforeState.Deserialize(reader, FileHeader.Version);
            this.shapeAfterState = (IxtadorHatch)Ixtador.Framework.Factory.ShapeFactory.CreateShape(type);
            this.shapeAfterState.Deserialize(reader, FileHeader.Version);
            // The live hatch is not in the stream, so changedShape stays null until Undo or Redo
            // resolves it through the stored indices.
            this.referenceMappingInvalid = true;
            return;

        }

        /// <summary>
        /// Re-attach the contour shapes to the changed hatch after a state has been assigned to it
        /// </summary>
        private static void ChangeShapeAddContourShape(IxtadorHatch stateShape, IxtadorHatch changedShape, bool isAssociated, ReadOnlyCollection<IxtadorShape> contourShapeCollection)
        {
            // The associativity captured before Copy is put back, so the hatch keeps the
            // associativity it had before the snapshot was applied.
            changedShape.Associativity = isAssociated;
            if (!changedShape.Associativity)
            {
                // Not associative: the boundaries come from the snapshot's own list, so Undo uses
                // shapeBeforeState.BoundaryShapeList and Redo uses
                // shapeAfterState.BoundaryShapeList.
                changedShape.ClearBoundaryShapes();
                changedShape.AddBoundaryShapes(stateShape.BoundaryShapeList.ToList());
            }
            else
            {
                // Associative: the boundary collection the hatch held before Copy is re-added
                // instead of the snapshot's.
                changedShape.ClearBoundaryShapes();
                changedShape.AddBoundaryShapes(contourShapeCollection);
            }
            // Called only after both the properties and the boundary shapes are in their final
            // form.
            changedShape.InvalidateLoadedData();
        }

        /// <summary>
        /// Change the property
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Resolves the live hatch only once after deserialization; clearing the flag lets
            // later calls reuse the reference.
            if (this.referenceMappingInvalid)
            {
                this.referenceMappingInvalid = false;
                var doc = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                var layer = doc.Layers[this.layerIndex];
                this.changedShape = (IxtadorHatch)layer.ShapeList[this.shapeIndex];
                this.referenceMappingInvalid = false;
            }

            // Acts only when construction or a Redo came last; a second Undo in a row changes
            // nothing.
            if (undoExecuted == false)
            {
                undoExecuted = true;

                //before is assoc
                var beforeContourShapeIsAssoc = changedShape.Associativity;
                // Both values are read before Copy so the hatch's current associativity and
                // boundary shapes can be reapplied after the snapshot overwrites its properties.
                var changedShapeContourShapeCollection = changedShape.BoundaryShapeList;

                changedShape.Copy(this.shapeBeforeState);

                // Passing shapeBeforeState gives a non-associative hatch the snapshot's
                // boundaries.
                ChangeShapeAddContourShape(shapeBeforeState, changedShape, beforeContourShapeIsAssoc, changedShapeContourShapeCollection);
            }
        }

        /// <summary>
        /// Change the property
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // This is the same lookup as in Undo, because either call may be the first one after
            // deserialization.
            if (this.referenceMappingInvalid)
            {
                this.referenceMappingInvalid = false;
                var doc = (ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                var layer = doc.Layers[this.layerIndex];
                this.changedShape = (IxtadorHatch)layer.ShapeList[this.shapeIndex];
                this.referenceMappingInvalid = false;
            }

            // Acts only after an Undo; with no earlier Undo the hatch already holds the after
            // state.
            if (undoExecuted == true)
            {
                undoExecuted = false;

                //before is assoc 
                var beforeContourShapeIsAssoc = changedShape.Associativity;
                var changedShapeContourShapeCollection = changedShape.BoundaryShapeList;

                // Applies the after snapshot, then the same boundary rules as Undo through
                // ChangeShapeAddContourShape.
                changedShape.Copy(this.shapeAfterState);

                ChangeShapeAddContourShape(shapeAfterState, changedShape, beforeContourShapeIsAssoc, changedShapeContourShapeCollection);
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Do nothing
            return;
        }

        /// <summary>
        /// Context pointing to serialization stream destination
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only the indices, the target id, the alternation flag and the two snapshots are
            // stored; changedShape is left out and looked up again after loading.
            info.AddValue(U2d33665b5073428da58fdab63dde0b7d.Ud1b1b4d220f3434fa743638f3cb6b21e, this.shapeIndex);
            info.AddValue(U72b4f47553624f13a28d5571d4235f03.Ue229cc5915c04b2a8affbcfce2c494b8, this.layerIndex);
            info.AddValue(U17b07e745d324f23990c9bd0c02c3e09.Uaf7fc1312f1948e2a63ac2759537e0fa, this.undoRedoTargetId);
            info.AddValue(U35d0fb8d5e564a94a37b8fe267fc6ac4.U0a3cfd1292f64387afbf95b5fde21eb6, this.undoExecuted);
            MemoryStream writer = new MemoryStream();
            BinaryWriter Writer = new BinaryWriter(writer);
            // The type is written once, before both snapshots, and the deserialization constructor
            // creates both with it, so the two must share one shape type.
            Writer.Write((int)this.shapeBeforeState.ShapeType);
            this.shapeBeforeState.Serialize(Writer, FileHeader.Version);
            this.shapeAfterState.Serialize(Writer, FileHeader.Version);
            Writer.Flush();
            byte[] byteData = writer.ToArray();
            info.AddValue(Ud8fd383e7b1d47e09b3864d5ff0ececd.U19e0a1217c344b09a292f71fb62e9900, byteData, byteData.GetType());
            Writer.Close();
            writer.Close();
        }
    }
}
