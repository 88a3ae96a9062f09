/*
 * Records the 3D scene lighting before and after a change (a light list plus a default-light flag
 * for each side) and reapplies one side through Model3DEditorVM.SetLights on undo or redo. The
 * constructor clones every light, so later edits to the live lights do not change the stored
 * lists. For serialization, both lists are packed into one byte array, each as a count followed by
 * the lights' own serialized bytes with the before list first, and the serialization constructor
 * reads them back in that order, rebuilding each light from its type code.
 */
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Image3D.Lighting;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using ThreeDCore;

namespace ScanMaster.UndoRedo
{
    [Serializable]
    class Model3DLightChangeCommand : ICommand, ISerializable
    {
        /// <summary>
        /// Resolved to a Model3DEditorVM on each undo or redo instead of holding a reference to the
        /// editor.
        /// </summary>
        int undoRedoTargetId;
        bool isDefautLightOnBefore;
        bool isDefautLightOnAfter;
        ObservableCollection<LightBase> lightListBefore;
        ObservableCollection<LightBase> lightListAfter;

        public Model3DLightChangeCommand(int undoRedoTargetId
            , ObservableCollection<LightBase> lightListBefore
            , ObservableCollection<LightBase> lightListAfter
            , bool isDefautLightOnBefore
            , bool isDefautLightOnAfter)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            // New collections, so the caller's collections are not held.
            this.lightListBefore = new ObservableCollection<LightBase>();
            this.lightListAfter = new ObservableCollection<LightBase>();
            foreach (var item in lightListBefore)
            {
                this.lightListBefore.Add(item.Clone());
            }
            foreach (var item in lightListAfter)
            {
                this.lightListAfter.Add(item.Clone());
            }
            this.isDefautLightOnBefore = isDefautLightOnBefore;
            this.isDefautLightOnAfter = isDefautLightOnAfter;
        }

        private Model3DLightChangeCommand(SerializationInfo info, StreamingContext context)
        {
            this.undoRedoTargetId = info.GetInt32("undoRedoTargetId");
            this.isDefautLightOnBefore = info.GetBoolean("isDefautLightOnBefore");
            this.isDefautLightOnAfter = info.GetBoolean("isDefautLightOnAfter");

            // The array is used only for GetType(), which yields byte[]; its contents are never
            // read.
            byte[] deserializeByteArray = new byte[300];
            using (MemoryStream memoryStream = new MemoryStream((byte[])info.GetValue("serializeByteArray", deserializeByteArray.GetType())))
            {
                // No field initializers exist, so both lists are null at this point and are always
                // created here.
                if(lightListBefore == null )
                {
                    lightListBefore = new ObservableCollection<LightBase>();
                    lightListAfter = new ObservableCollection<LightBase>();
                }
                BinaryReader reader = new BinaryReader(memoryStream);
                // The order must match GetObjectData: the before list, then the after list.
                DeserializeLightList(reader, lightListBefore);
                DeserializeLightList(reader, lightListAfter);
                reader.Close();
            }
        }

        /// <summary>
        /// Empty because the lighting change was applied before the command was recorded.
        /// </summary>
        public void Execute(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
        }

        public void Redo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((ScanMaster.AutoBuild.Model3DEditorVM)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).SetLights(lightListAfter, isDefautLightOnAfter);
        }

        public void Undo(IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            ((ScanMaster.AutoBuild.Model3DEditorVM)undoRedoInfoProvider.GetTargetById(undoRedoTargetId)).SetLights(lightListBefore, isDefautLightOnBefore);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("undoRedoTargetId", undoRedoTargetId);
            info.AddValue("isDefautLightOnBefore", isDefautLightOnBefore);
            info.AddValue("isDefautLightOnAfter", isDefautLightOnAfter);
            // Byte layout: Int32 count and each light's bytes for the before list, then the same
            // for the after list.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(memoryStream);
                int lightBeforeCount = lightListBefore.Count;
                writer.Write(lightBeforeCount);
                for(int i = 0; i < lightBeforeCount; i++)
                {
                    lightListBefore[i].Serialize(writer);
                }
                int lightAfterCount = lightListAfter.Count;
                writer.Write(lightAfterCount);
                for (int i = 0; i < lightAfterCount; i++)
                {
                    lightListAfter[i].Serialize(writer);
                }
                // Flushing makes sure every written byte is in the stream before ToArray copies
                // it.
                writer.Flush();
                byte[] serializeByteArray = memoryStream.ToArray();
                info.AddValue("serializeByteArray",
                serializeByteArray,
                serializeByteArray.GetType());
                writer.Close();
            }
        }

        private static void DeserializeLightList(BinaryReader reader, ObservableCollection<LightBase> lightList)
        {
            // Clearing first leaves the list holding only the decoded lights.
            lightList.Clear();
            Int32 lightCount = reader.ReadInt32();           

            for ( var i = 0; i < lightCount; ++i )
            {
                LightBase lightBase = null;
                // The reader expects each light's bytes to begin with its LightType as an Int32,
                // followed by the body that the concrete light's Deserialize reads.
                LightType tmpLightType = (LightType)reader.ReadInt32();                

                switch ( tmpLightType )
                {
                    case LightType.Ambient:
                        lightBase = new AmbientLight();
                        break;
                    case LightType.Directional:
                        lightBase = new DirectionalLight();
                        break;
                    case LightType.Point:
                        lightBase = new PointLight();
                        break;
                    case LightType.Spot:
                        lightBase = new Spotlight();
                       break;
                    default:
                        break;
                }

                // For a type code outside the four handled, no body is read and that light is left
                // out of the list.
                if ( lightBase == null )
                    continue;             

                lightBase.Deserialize( reader );
                lightList.Add( lightBase );
            }
        }
    }
}
