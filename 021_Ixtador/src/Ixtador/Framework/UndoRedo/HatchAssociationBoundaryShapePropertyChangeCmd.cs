using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework.Shapes;


namespace Ixtador.Framework.UndoRedo
{
    /// <summary>
    /// Undo/Redo command for hatch association.
    /// </summary>
    [Serializable()]
    public class HatchAssociationBoundaryShapePropertyChangeCmd : ICommand, ISerializable
    {
        #region Constructors
        /// <summary>
        /// Public constructor for <see cref="HatchAssociationBoundaryShapePropertyChangeCmd"/>.
        /// </summary>
        /// <param name="undoRedoTargetDocumentId">Id of the <see cref="ShapeDocument"/> which contains the hatch.</param>
        /// <param name="document">The document that this hatch is part of</param>
        /// <param name="hatch">Associated hatch of the boundary shape</param>
        public HatchAssociationBoundaryShapePropertyChangeCmd(int undoRedoTargetDocumentId, ShapeDocument document,
            IxtadorHatch hatch)
        {
            this.hatch = hatch;
            // Captures the hatch's position now; undo and redo after deserialization rely on the
            // hatch still being at this layer and shape index.
            CompositeIndex ci = document.FindShapeIndex(hatch);
            shapeIndex = ci.ShapeIndex;
            layerIndex = ci.LayerIndex;
            undoRedoTargetId = undoRedoTargetDocumentId;
        }

        /// <summary>
        /// A serialization constructor.
        /// </summary>
        protected HatchAssociationBoundaryShapePropertyChangeCmd(SerializationInfo info, StreamingContext context)
        {
            //1. Serialized member data.
            shapeIndex = info.GetInt32(Literals.SHAPE_INDEX);
            layerIndex = info.GetInt32(Literals.LAYER_INDEX);
            undoRedoTargetId = info.GetInt32(Literals.UNDOREDO_TARGET_ID);
            // Only the indices are stored, so the hatch must be looked up in the document before
            // first use.
            referenceMappingInvalid = true;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Do nothing.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {

        }
        /// <summary>
        /// Undoing the value change.  Change back the old value.
        /// </summary>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                IxtadorLayer layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).Layers[layerIndex];
                hatch = (IxtadorHatch)layer.ShapeList[shapeIndex];
                // The flag stays true, so the hatch is looked up by index on every call once
                // deserialized.
                referenceMappingInvalid = true;                
            }
            // Undo and Redo do the same thing: the hatch recomputes from its boundary shapes in
            // whatever state they are now.
            hatch.InvalidateLoadedData();
        }

        /// <summary>
        /// Redoing the value change.  Change back to the new value.
        /// </summary>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (referenceMappingInvalid)
            {
                IxtadorLayer layer = ((ShapeDocument)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).Layers[layerIndex];
                hatch = (IxtadorHatch)layer.ShapeList[shapeIndex];
                referenceMappingInvalid = true;
            }
            hatch.InvalidateLoadedData();
        }
   
        /// <summary>
        /// A serialization routine.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //1. Serialized member data.

            info.AddValue(Literals.SHAPE_INDEX, shapeIndex);
            // The hatch reference is not written; it is recovered from these indices on load.
            info.AddValue(Literals.LAYER_INDEX, layerIndex);
            info.AddValue(Literals.UNDOREDO_TARGET_ID, undoRedoTargetId);
        }
        #endregion Methods

        #region Fields

        private IxtadorHatch hatch;

        /// <summary>
        /// IxtadorHatch's index
        /// </summary>
        private int shapeIndex;

        /// <summary>
        /// Layer index which hatch is in.
        /// </summary>
        private int layerIndex;

        /// <summary>
        /// Document id on which this command should be performed.
        /// </summary>
        private int undoRedoTargetId;

        /// <summary>
        /// The object created at the time of serialization, and has to be remapped
        /// </summary>
        /// <remarks>
        /// created while serialization
        /// </remarks>
        private bool referenceMappingInvalid;

        #endregion Fields
    }
}
