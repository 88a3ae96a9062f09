/*
 * Keeps undo/redo associations between a hatch and its boundary shapes intact; Execute does
 * nothing, and Undo and Redo both do the same work. Each call looks up the ShapeDocument through
 * the undo/redo target id. It then registers a HatchEdgeModified association handler with the
 * document's Mediator for every boundary shape of the hatch that does not have one yet. Only the
 * target id and the hatch's layer and shape indices are serialized. After deserialization the
 * first Undo or Redo finds the hatch again from those indices, so the document layout must still
 * match.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 해치 연관
    /// </summary>
    [Serializable]
    class HatchAssociationAddCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Position of the hatch within its layer, taken from FindShape at construction; used to
        /// find the hatch again after deserialization.
        /// </summary>
        private int shapeIndex;

        private int layerIndex;

        /// <summary>
        /// Key passed to IUndoRedoInfoProvider.GetTarget to get the ShapeDocument; it is kept
        /// instead of a document reference because it can be serialized.
        /// </summary>
        private int undoRedoDocumentTargetId;

        /// <summary>
        /// Live hatch reference; it is not serialized and stays null after deserialization until
        /// Undo or Redo resolves it.
        /// </summary>
        private IxtadorHatch hatch;

        /// <summary>
        /// Set only by the serialization constructor; while true, Undo and Redo must rebuild the
        /// hatch reference from layerIndex and shapeIndex before using it.
        /// </summary>
        private bool referenceMappingInvalid = false;

        #region [ps]
        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="undoRedoDocumentTargetId">UnduRedo가 적용될 문서 타겟의 Hashcode</param>
        /// <param name="document">Undo / Redo 가 필요한 도형이 포함된 문서</param>
        /// <param name="hatch">연관 해치</param>
        public HatchAssociationAddCmd(int undoRedoDocumentTargetId, ShapeDocument document, IxtadorHatch hatch)
        {
            this.hatch = hatch;
            this.undoRedoDocumentTargetId = undoRedoDocumentTargetId;

            // The hatch must already be in the document here, because the indices are read
            // straight from the FindShape result.
            SetHatchIndex(document);
        }

        /// <summary>
        /// ISerializable 생성자
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>    
        protected HatchAssociationAddCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndex = info.GetInt32(Resources.ShapeIndex);
            this.layerIndex = info.GetInt32(Resources.LayerIndex);
            this.undoRedoDocumentTargetId = info.GetInt32(Resources.UndoRedoDocumentTargetId);
            // The hatch reference could not be restored, so the lookup is deferred until a
            // document is available through the provider.
            referenceMappingInvalid = true;
        }
        #endregion
        #region [private method]

        /// <summary>
        /// 해치 연관정보 적용
        /// </summary>
        /// <param name="hatch"></param>
        /// <param name="undoRedoInfoProvider"></param>
        private void SetHatchAssociation(IxtadorHatch hatch, IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // The document is fetched on every call rather than stored, so this also works on a
            // deserialized instance.
            ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
            Mediator documentAffair = document.GetAffair<Mediator>();

            // Duplicate guard: a boundary shape is skipped if any of its handlers already has this
            // hatch as Master, so repeated Undo or Redo calls do not stack handlers. For example,
            // with 3 boundary shapes of which 1 is already linked, 2 handlers are added.
            foreach (IxtadorShape edgeShape in hatch.GetBoundaryCompositeShapes())
            {
                bool containsAssociation = false;
                foreach (IShapeAssociationHandler association in documentAffair.GetAssociationHandlers(edgeShape))
                {
                    if (association.Master == hatch)
                    {
                        containsAssociation = true;
                        break;
                    }
                }

                if (containsAssociation == false)
                {
                    // The member pair (hatch, edgeShape) is set before the handler is registered
                    // under the edge shape.
                    IShapeAssociationHandler associationHandler = AssociationHandlerFactory.GetHandler(IxtadorAssociationHandlerType.HatchEdgeModified, document);
                    associationHandler.SetMember(hatch, edgeShape);
                    document.GetAffair<Mediator>().AddAssociationHandler(edgeShape, associationHandler);
                }
            }
        }

        /// <summary>
        /// 해치 도형 인덱스 설정
        /// </summary>
        /// <param name="document"></param>
        private void SetHatchIndex(ShapeDocument document)
        {
            CompositeIndex hatchIndex = document.FindShape(hatch);
            shapeIndex = hatchIndex.ShapeIndex;
            layerIndex = hatchIndex.LayerIndex;
        }
        #endregion
        #region [public method]

        /// <summary>
        /// 실행
        /// - 아무것도 하지 않는다.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// 이전 실행 취소
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Resolution happens once; clearing the flag lets later calls reuse the restored
            // reference.
            if (this.referenceMappingInvalid == true)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
                // The cast throws InvalidCastException if the shape at the stored index is no
                // longer an IxtadorHatch.
                hatch = (IxtadorHatch)document.Layers[layerIndex].Shapes[shapeIndex];
                this.referenceMappingInvalid = false;

            }

            // The hatch is flagged as modified before its associations are restored.
            hatch.IsModified = true;
            SetHatchAssociation(hatch, undoRedoInfoProvider);
        }

        /// <summary>
        /// Undo의 상반작업
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (this.referenceMappingInvalid == true)
            {
                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
                hatch = (IxtadorHatch)document.Layers[layerIndex].Shapes[shapeIndex];
                this.referenceMappingInvalid = false;
            }

            // Same steps as Undo.
            hatch.IsModified = true;
            SetHatchAssociation(hatch, undoRedoInfoProvider);
        }

        /// <summary>
        /// 직렬화 추가 값 재정의
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read in the serialization constructor.
            info.AddValue(Resources.ShapeIndex, this.shapeIndex);
            info.AddValue(Resources.LayerIndex, this.layerIndex);
            info.AddValue(Resources.UndoRedoDocumentTargetId, this.undoRedoDocumentTargetId);
        }
    }
    #endregion
}
