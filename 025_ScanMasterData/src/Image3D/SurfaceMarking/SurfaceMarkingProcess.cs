/*
 * Marking process that places surface-marking models on a 3D model. It keeps the model id, a list
 * of projection or wrapping model data, the names of functions run before and after marking, and a
 * break distance. Serialize extends the base name with the id, the count-prefixed models, the two
 * names and BreakDistance. Deserialize reads the same order, using each model's leading Method tag
 * to pick its class. It reads the names and the distance only when serializingVersion is new
 * enough.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using ThreeDCore;

using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Image3D.SurfaceMarking
{
    public class SurfaceMarkingProcess : MarkingProcess
    {
        public ObservableCollection<SurfaceMarkingModelData> SurfaceMarkingModelDataCollection { get; private set; }

        public Guid IdModel3D { get; set; }

        public string AfterMarkingFunctionName { get; set; }

        public string BeforeMarkingFunctionName { get; set; }

        public double BreakDistance { get; set; }

        public override Process3DType MarkingProcessType => Process3DType.SurfaceMarking;

        public SurfaceMarkingProcess()
        {
            this.SurfaceMarkingModelDataCollection = new ObservableCollection<SurfaceMarkingModelData>();
            this.BreakDistance = 0.012;
        }

        public override void Serialize(BinaryWriter writer, float serializingVersion)
        {
            base.Serialize(writer, serializingVersion);
            writer.Write(IdModel3D.ToByteArray(), 0, 16);
            // Each model writes its own Method tag first, and Deserialize reads that tag before
            // constructing the model.
            writer.Write(this.SurfaceMarkingModelDataCollection.Count);
            foreach(var model in this.SurfaceMarkingModelDataCollection)
            {
                model.Serialize(writer, serializingVersion);
            }

            SerializeHelper.SerializeStringAsBytes(writer, this.BeforeMarkingFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, this.AfterMarkingFunctionName);
            writer.Write(this.BreakDistance);
        }

        public override void Deserialize(BinaryReader reader, float serializingVersion)
        {
            base.Deserialize(reader, serializingVersion);
            IdModel3D = new System.Guid(reader.ReadBytes(16));
            var cnt = reader.ReadInt32();
            
            // Models are appended to the existing collection. A tag other than projection or
            // wrapping leaves model null and adds nothing.
            for(int i = 0; i < cnt; i++)
            {
                var method = (SurfaceMarkingMethod)reader.ReadInt32();
                SurfaceMarkingModelData model = null;

                switch (method)
                {
                    case SurfaceMarkingMethod.Projection:
                        model = new ProjectionModelData();
                        break;
                    case SurfaceMarkingMethod.Wrapping:
                        model = new WrappingModelData();
                        break;
                }

                if(model != null)
                {
                    model.Deserialize(reader, serializingVersion);
                    SurfaceMarkingModelDataCollection.Add(model);
                }
            }

            // Before 20.05 the names are not in the stream and keep their current values.
            if (serializingVersion >= 20.05f)
            {
                this.BeforeMarkingFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
                this.AfterMarkingFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
            }

            // Before 25.01 BreakDistance keeps its current value, which is the constructor default
            // on a fresh instance.
            if (serializingVersion >= 25.01f)
            {
                this.BreakDistance = reader.ReadDouble();
            }
        }
    }
}
