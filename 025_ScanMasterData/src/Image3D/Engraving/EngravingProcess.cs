/*
 * Holds the settings of a 3D engraving job: the id of the Model3D it refers to, an ordered list of
 * engraving sections, a LaserProperties object, the names of functions run before and after each
 * layer, and hatching and Z flags. Serialize writes the base name, the model id, the
 * count-prefixed sections, the two names and the four flags, in that order. Deserialize reads the
 * same order back but gates each later field on serializingVersion, so older data leaves those
 * properties at their current values, which are the constructor defaults on a fresh instance.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Ixtador.Framework.Serialize;

using ScanMaster.Data.Laser;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.Engraving
{
    public class EngravingProcess : MarkingProcess
    {        
        /// <summary>
        /// Set only in the constructor and in Deserialize. Deserialize clears and refills the
        /// existing instance, so code holding a reference to it sees the loaded sections in stored
        /// order.
        /// </summary>
        public ObservableCollection<EngravingSection> EngravingSectionList { get; private set; }

        public LaserProperties LaserProperties { get; set; }
        public string BeforeLayerFunctionName { get; set; }
        public string AfterLayerFunctionName { get; set; }

        public Guid IdModel3D { get; set; }

        public bool InvertHatchingEnabled { get; set; }
        public double InvertHatchOffset { get; set; }
        public bool OmitZValues { get; set; }
        public bool ExcludeLayerBoundaryWhenMarking { get; set; }

        public override Process3DType MarkingProcessType => Process3DType.Engraving;

        public EngravingProcess()
        {
            this.LaserProperties = new LaserProperties();
            this.EngravingSectionList = new ObservableCollection<EngravingSection>();
            this.InvertHatchingEnabled = false;
            this.OmitZValues = false;
            this.ExcludeLayerBoundaryWhenMarking = false;
        }
     

        public override void Serialize(BinaryWriter writer, float serializingVersion)
        {
            base.Serialize(writer, serializingVersion);
            // Exactly 16 bytes, matching the fixed ReadBytes(16) in Deserialize.
            writer.Write(IdModel3D.ToByteArray(), 0, 16);
            writer.Write(this.EngravingSectionList.Count);
            foreach (var section in this.EngravingSectionList)
            {
                section.Serialize(writer, serializingVersion);
            }

            SerializeHelper.SerializeStringAsBytes(writer, this.BeforeLayerFunctionName);
            SerializeHelper.SerializeStringAsBytes(writer, this.AfterLayerFunctionName);

            writer.Write(InvertHatchingEnabled);
            writer.Write(InvertHatchOffset);
            writer.Write(OmitZValues);
            writer.Write(ExcludeLayerBoundaryWhenMarking);
        }

        public override void Deserialize(BinaryReader reader, float serializingVersion)
        {
            base.Deserialize(reader, serializingVersion);
            IdModel3D = new System.Guid(reader.ReadBytes(16));

            var cnt = reader.ReadInt32();
            if(this.EngravingSectionList == null)
            {
                this.EngravingSectionList = new ObservableCollection<EngravingSection>();
            }
            this.EngravingSectionList.Clear();
            for (int i = 0; i < cnt; ++i)
            {
                // Each section is constructed with this process's LaserProperties before it reads
                // its own data.
                var section = new EngravingSection(this.LaserProperties); 
                section.Deserialize(reader, serializingVersion);
                this.EngravingSectionList.Add(section);
            }

            // Streams older than 20.05 carry a count-prefixed list of length-prefixed byte blocks
            // here. They are read and discarded only to move the reader past them. A block longer
            // than what a seekable stream has left throws InvalidDataException before ReadBytes
            // runs.
            if (serializingVersion < 20.05f)
            {
                cnt = reader.ReadInt32();
                for (int i = 0; i < cnt; ++i)
                {
                    var size = reader.ReadInt32();
                    if (size > 0)
                    {
                        Stream stream = reader.BaseStream;
                        if (stream.CanSeek && size > stream.Length - stream.Position)
                        {
                            throw new InvalidDataException();
                        }
                        reader.ReadBytes(size);
                    }
                }
            }

            // The version gates are nested. A 20.05 stream has the two function names but not the
            // flags, so InvertHatchingEnabled, InvertHatchOffset and OmitZValues keep their
            // current values.
            if (serializingVersion >= 20.04f)
            {
                this.BeforeLayerFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);
                this.AfterLayerFunctionName = SerializeHelper.DeserializeStringAsBytes(reader);

                if (serializingVersion >= 20.07f)
                {
                    InvertHatchingEnabled = reader.ReadBoolean();
                    InvertHatchOffset = reader.ReadDouble();
                    OmitZValues = reader.ReadBoolean();
                }
            }

            // Read only from 20.15 on; older data leaves ExcludeLayerBoundaryWhenMarking as it
            // was, which is false on a fresh instance.
            if(serializingVersion >= 20.15f)
            {
                ExcludeLayerBoundaryWhenMarking = reader.ReadBoolean();
            }
            
        }
    }
}
