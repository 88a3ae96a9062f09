/*
 * Records a change to a hatch's boundary list so that Undo restores the earlier boundaries and
 * Redo applies the new ones; Execute does nothing. Both Undo and Redo remove all of the hatch's
 * association handlers and then call SetBoundaryList with the stored list. The two lists are
 * serialized differently. Earlier boundary shapes are live document shapes, so they are saved as
 * CompositeIndex positions. New boundary shapes are written by value as a byte block of type codes
 * and Version3 shape data. After deserialization, the first Undo or Redo resolves the hatch and
 * the earlier boundaries from their indices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 해치 꼭지점 연관정보 추가 작업 - 항상추가
    /// </summary>
    [Serializable]
    public class HatchAssociationAlwaysAddCmd : ICommand, ISerializable
    {
        /// <summary>
        /// Position of the hatch within its layer, captured at construction.
        /// </summary>
        private int shapeIndex;

        private int layerIndex;

        /// <summary>
        /// One CompositeIndex per entry of beforeBoundaryList, in the same order; this is the only
        /// form in which the earlier boundaries are serialized.
        /// </summary>
        private List<CompositeIndex> boundaryShapeIndices;

        private int undoRedoDocumentTargetId;

        /// <summary>
        /// Null after deserialization until the first Undo or Redo.
        /// </summary>
        private IxtadorHatch hatch;

        /// <summary>
        /// Earlier boundary shapes taken from the document; rebuilt from boundaryShapeIndices after
        /// deserialization.
        /// </summary>
        private List<IxtadorShape> beforeBoundaryList;

        /// <summary>
        /// New boundary shapes; after deserialization they are new objects created from the saved
        /// bytes, not shapes found in the document.
        /// </summary>
        private List<IxtadorShape> afterBoundaryList;

        /// <summary>
        /// True only after the serialization constructor; it triggers the index lookups in Undo and
        /// Redo.
        /// </summary>
        private bool referenceMappingInvalid = false;

        #region [public method]

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="undoRedoDocumentTargetId">UnduRedo가 적용될 문서 타겟의 Hashcode</param>
        /// <param name="document">Undo / Redo 가 필요한 도형이 포함된 문서</param>
        /// <param name="hatch">연관 해치</param>
        /// <param name="beforeBoundaryList">연관되기 이전의 경계 목록</param>
        /// <param name="afterBoundaryList">연관된 이후의 경계 목록</param>
        public HatchAssociationAlwaysAddCmd(int undoRedoDocumentTargetId, ShapeDocument document, IxtadorHatch hatch, IEnumerable<IxtadorShape> beforeBoundaryList, IEnumerable<IxtadorShape> afterBoundaryList)
        {
            this.hatch = hatch;
            // Both sequences are copied into new lists, so later changes to the caller's
            // collections do not affect the stored lists.
            this.afterBoundaryList = new List<IxtadorShape>(afterBoundaryList);
            this.beforeBoundaryList = new List<IxtadorShape>(beforeBoundaryList);
            this.undoRedoDocumentTargetId = undoRedoDocumentTargetId;

            // Each earlier boundary shape must be findable in the document at this point, because
            // its index is recorded immediately.
            SetBeforeBoundaryList(document);
            SetHatchIndex(document);
        }

        /// <summary>
        /// ISerializable 생성자
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected HatchAssociationAlwaysAddCmd(SerializationInfo info, StreamingContext context)
        {
            this.shapeIndex = info.GetInt32(Resources.ShapeIndex);
            this.layerIndex = info.GetInt32(Resources.LayerIndex);
            this.undoRedoDocumentTargetId = info.GetInt32(Resources.UndoRedoDocumentTargetId);

            boundaryShapeIndices = new List<CompositeIndex>();
            // The empty list only supplies the Type for GetValue; the result replaces it.
            boundaryShapeIndices = (List<CompositeIndex>)info.GetValue(Resources.BoundaryShapeIndices, boundaryShapeIndices.GetType());

            byte[] boundaryListBytes = new byte[0];
            // The empty array likewise only supplies the Type.
            boundaryListBytes = (byte[])info.GetValue(Resources.BoundaryListBytes, boundaryListBytes.GetType());
            MemoryStream memoryStream = new MemoryStream(boundaryListBytes);
            BinaryReader reader = new BinaryReader(memoryStream);
            // Layout: an Int32 count, then for each shape an Int32 IxtadorShapeType followed by
            // its Version3 data; it must match GetObjectData.
            int bounaryCount = reader.ReadInt32();

            afterBoundaryList = new List<IxtadorShape>();
            for (int i = 0; i < bounaryCount; i++)
            {
                // The factory creates a blank shape of the stored type, which ReadObjectData then
                // fills from the stream.
                IxtadorShape shape = IxtadorShapeFactory.GetIxtadorShape((IxtadorShapeType)reader.ReadInt32());
                shape.ReadObjectData(reader, IxtadorSerializationVersion.Version3);
                afterBoundaryList.Add(shape);
            }

            // The hatch and the earlier boundaries cannot be rebuilt without a document, so this
            // is deferred.
            referenceMappingInvalid = true;
        }
        #endregion
        #region [private method]

        /// <summary>
        /// 해치의 연관정보 추가
        /// </summary>
        /// <param name="hatch"></param>
        /// <param name="undoRedoInfoProvider"></param>
        private void SetHatchAssociation(IxtadorHatch hatch, IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            // Adds a HatchEdgeModified handler for each boundary shape that has no handler whose
            // Master is this hatch.
            ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
            Mediator documentAffair = document.GetAffair<Mediator>();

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
                    IShapeAssociationHandler associationHandler = AssociationHandlerFactory.GetHandler(IxtadorAssociationHandlerType.HatchEdgeModified, document);
                    associationHandler.SetMember(hatch, edgeShape);
                    document.GetAffair<Mediator>().AddAssociationHandler(edgeShape, associationHandler);
                }
            }
        }

        /// <summary>
        /// 해치의 인덱스 설정
        /// </summary>
        /// <param name="document"></param>
        private void SetHatchIndex(ShapeDocument document)
        {
            CompositeIndex hatchIndex = document.FindShape(hatch);
            shapeIndex = hatchIndex.ShapeIndex;
            layerIndex = hatchIndex.LayerIndex;
        }

        /// <summary>
        /// 경계 목록 설정
        /// - 실행후 경계가 연관될 경우 실행 이전 경계 정보는 추가가 불가능 한다.
        /// 따라서 실행 전 경계 기준정보를 통해 별도로 추가하고 인덱스 정보를 추가한다.
        /// </summary>
        /// <param name="document"></param>
        private void SetBeforeBoundaryList(ShapeDocument document)
        {
            // Built in the same order as beforeBoundaryList, so a rebuild from these indices gives
            // the same ordering.
            boundaryShapeIndices = new List<CompositeIndex>();
            foreach (IxtadorShape item in this.beforeBoundaryList)
            {
                CompositeIndex compositeIndex = document.FindShape(item);
                boundaryShapeIndices.Add(compositeIndex);
            }
        }
        #endregion 
        #region [public mehtod]

        /// <summary>
        /// 동작
        /// - 아무것도 하지 않는다.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        /// <summary>
        /// 이전실행 취소
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (this.referenceMappingInvalid == true)
            {
                // A fresh list is filled in index order, replacing whatever the field held.
                this.beforeBoundaryList = new List<IxtadorShape>();

                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
                foreach (CompositeIndex item in this.boundaryShapeIndices)
                {
                    IxtadorShape shape = (IxtadorShape)document.Layers[item.LayerIndex].Shapes[item.ShapeIndex];
                    this.beforeBoundaryList.Add(shape);
                }

                this.hatch = (IxtadorHatch)document.Layers[layerIndex].Shapes[shapeIndex];
                this.referenceMappingInvalid = false;
            }

            // Handlers are cleared before the boundary swap; Undo and Redo differ only in which
            // list is passed to SetBoundaryList.
            this.hatch.RemoveAllAssociationHandler();
            hatch.SetBoundaryList(this.beforeBoundaryList);
            hatch.IsModified = true;
        }

        /// <summary>
        /// Undo의 상반작업
        /// </summary>
        /// <param name="undoRedoInfoProvider"></param>
        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            if (this.referenceMappingInvalid == true)
            {
                this.beforeBoundaryList = new List<IxtadorShape>();

                ShapeDocument document = (ShapeDocument)undoRedoInfoProvider.GetTarget(undoRedoDocumentTargetId);
                foreach (CompositeIndex item in this.boundaryShapeIndices)
                {
                    IxtadorShape shape = (IxtadorShape)document.Layers[item.LayerIndex].Shapes[item.ShapeIndex];
                    this.beforeBoundaryList.Add(shape);
                }

                this.hatch = (IxtadorHatch)document.Layers[layerIndex].Shapes[shapeIndex];
                this.referenceMappingInvalid = false;
            }

            // Same resolution and clearing as Undo, but the new boundaries are applied.
            this.hatch.RemoveAllAssociationHandler();
            hatch.SetBoundaryList(this.afterBoundaryList);
            hatch.IsModified = true;
        }

        /// <summary>
        /// 직렬화 추가 값 재정의 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)
        ]
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(Resources.ShapeIndex, this.shapeIndex);
            info.AddValue(Resources.LayerIndex, this.layerIndex);
            info.AddValue(Resources.UndoRedoDocumentTargetId, this.undoRedoDocumentTargetId);

            // The index list is handed to the formatter with its runtime type.
            info.AddValue(Resources.BoundaryShapeIndices, this.boundaryShapeIndices, this.boundaryShapeIndices.GetType());

            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memoryStream);

            // The count is written first so the reader knows how many shape records follow.
            writer.Write(this.afterBoundaryList.Count());
            foreach (IxtadorShape shape in this.afterBoundaryList)
            {
                writer.Write((int)shape.ShapeType);
                shape.WriteObjectData(writer, IxtadorSerializationVersion.Version3);
            }

            // Flush pushes any buffered bytes into the stream before ToArray copies them out.
            writer.Flush();

            byte[] buffer = memoryStream.ToArray();
            info.AddValue(Resources.BoundaryListBytes, buffer, buffer.GetType());
        }

        #endregion
    }
}
