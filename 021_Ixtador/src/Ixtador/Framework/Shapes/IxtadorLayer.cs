/*
 * Holds a layer of shapes together with its flags, angle, offsets, name, colour, thickness and an
 * optional property extender, and writes or reads all of them in a versioned binary layout.
 * Serialize and Deserialize split on the version number. Versions of 2.01 and below go to the
 * legacy routines, versions of 2.1 and above go to the current one, and a version in between
 * matches neither, so no data is moved. Every layout writes the header fields, then a shape count,
 * then a type code and the shape's data for each slot. Later layouts add colour, thickness and an
 * extender presence flag. For any given version, the writer and the reader must stay in step field
 * for field.
 */
namespace Ixtador.Framework.Shapes
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Serialize;

    using SflLayerFlag = Ixtador.Framework.Shapes.IxtadorLayerFlags;

    /// <summary>
    /// Shape를 담는 객체입니다.
    /// </summary>
    [Serializable]
    public class IxtadorLayer : IBinarySerializable
    {
        //layer에 추가적인 형상을 그리고 싶을때 사용하는 extender
        private IPropertyExtender layerExtender = null;
        /// <summary>
        /// This field is skipped by runtime serialization of this [Serializable] class. Shapes are
        /// persisted only through the binary Serialize and Deserialize methods, which write one
        /// type code plus its data per slot.
        /// </summary>
        [NonSerialized]
        private PagedList<IxtadorShape> layerShapes = null;
        /// <summary>
        /// The name may be null. The 2.01 layout keeps that distinction with a presence flag, while
        /// the other layouts write null as an empty string, so it reads back as empty.
        /// </summary>
        private string lyrName = null;
        private SflLayerFlag layerFlag;
        private float angle = 0.0F;
        private float offsetX = 0.0F;
        private float offsetY = 0.0F;
        private float thickness;
        private int color;
        private int uid = 0;

        /// <summary>
        /// 생성자
        /// </summary>
        public IxtadorLayer()
        {
            // The list is created here so that deserialization can append to it. Deserialize never
            // clears it, so reading into a layer that already holds shapes adds the stored shapes
            // after them.
            layerShapes = new PagedList<IxtadorShape>();

            // The id comes from IdFactory at construction but is overwritten by the value read
            // from a stream, so a deserialized layer keeps its stored id. Copy does not transfer
            // it.
            uid = Ixtador.Framework.Factory.IdFactory.GetUniqueId();
        }

        /// <summary>
        /// 레이어의 색을 가져오거나 설정합니다.
        /// </summary>
        public int Color
        {
            get { return this.color; }
            set { this.color = value; }
        }

        /// <summary>
        /// 레이어의 두께를 가져오거나 설정합니다.
        /// </summary>
        public float Thickness
        {
            get { return this.thickness; }
            set { this.thickness = value; }
        }
        
        /// <summary>
        /// 레이어의 각도를 테겨오거나 설정합니다.
        /// </summary>
        public float Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }

        /// <summary>
        /// 레이어의 상태를 가져오거나 설정합니다.
        /// </summary>
        public SflLayerFlag LayerFlag
        {
            get { return this.layerFlag; }
            set { this.layerFlag = value; }
        }

        /// <summary>
        /// This is a second name for LayerFlag; both read and write the same field.
        /// </summary>
        public SflLayerFlag LayerFlags { get { return LayerFlag; } set { LayerFlag = value; } }

        /// <summary>
        /// 해당 레이어의 id를 가져옵니다.
        /// </summary>
        public int Id
        {
            get { return uid; }
        }

        /// <summary>
        /// 레이어의 X방향 오프셋을 가져오거나 설정합니다.
        /// </summary>
        public float OffsetX
        {
            get { return this.offsetX; }
            set { this.offsetX = value; }
        }

        /// <summary>
        /// 레이어의 Y방향 오프셋을 가져오거나 설정합니다.
        /// </summary>
        public float OffsetY
        {
            get { return this.offsetY; }
            set { this.offsetY = value; }
        }

        /// <summary>
        /// 레이어에 담아둔 도형의 리스트를 가져옵니다.
        /// </summary>
        public IList<IxtadorShape> ShapeList
        {
            get
            {
                // Returns the layer's own list rather than a copy, so adding or removing through
                // it changes the layer directly. After a load, slots may hold null where a shape
                // type could not be created.
                return layerShapes;
            }
        }

        /// <summary>
        /// This is the same live list that ShapeList returns.
        /// </summary>
        public IList<IxtadorShape> ShapeCollection { get { return ShapeList; } }

        #region members the path text undo commands use
        public IList<IxtadorShape> Shapes { get { return ShapeList; } }
        /// <summary>
        /// Reads the slot at the given index, which may be null for a shape that could not be
        /// created on load.
        /// </summary>
        public IxtadorShape GetShape(int index) { return ShapeList[index]; }
        #endregion

        /// <summary>
        /// 레이어의 이름을 가져오거나 설정합니다.
        /// </summary>
        public string LayerName
        {
            get { return this.lyrName; }
            set { this.lyrName = value; }
        }

        /// <summary>
        /// 레이어 확장자를 가져오거나 설정합니다.
        /// </summary>
        public IPropertyExtender Extender
        {
            get { return this.layerExtender; }
            set { this.layerExtender = value; }
        }

        /// <summary>
        /// Reads the layout for version 2.1 and later, matching SerializeHigherVersion field for
        /// field: flag, angle, id, both offsets, name, colour, thickness, the shape slots, and then
        /// an extender presence flag.
        /// </summary>
        private void DeserializeToHigherVersion(BinaryReader reader, float deserializeVersion)
        {
            this.layerFlag = (SflLayerFlag)reader.ReadInt32();
            this.angle = reader.ReadSingle();
            this.uid = reader.ReadInt32();
            this.offsetX = reader.ReadSingle();
            this.offsetY = reader.ReadSingle();
            this.lyrName = reader.ReadString();
            this.color = reader.ReadInt32();
            this.thickness = reader.ReadSingle();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each slot starts with a shape type code. The factory builds an empty shape of
                // that type, which then reads its own data from the stream at the same version.
                IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();

                IxtadorShape shape = ShapeFactory.CreateShape(type);

                // When the factory returns no shape, nothing more is read for this slot and a null
                // is kept in its place, so slot positions and the count survive the round trip.
                // For a null slot, the writer emits the None code with no data.
                if (shape != null)
                {
                    shape.Deserialize(reader, deserializeVersion);
                    layerShapes.Add(shape);
                }
                else
                {
                    // Deserialize를 하지 못하므로
                    layerShapes.Add(null);
                }
            }

            // The serializer writes this presence flag. When it is false, the extender field keeps
            // its current value, which is null for a new layer.
            if (reader.ReadBoolean())
            {
                layerExtender = new PropertyExtender();
                layerExtender.Deserialize(reader, deserializeVersion);
            }
        }

        private void DeserializeIncompatibleVersion(BinaryReader reader, float deserializeVersion)
        {
            // Version 1.0 is matched exactly. It carries no colour, thickness or extender, so
            // those keep their current values, which are zero, zero and null for a new layer.
            if (deserializeVersion == 1.0F)
            {
                this.layerFlag = (SflLayerFlag)reader.ReadInt32();
                this.angle = reader.ReadSingle();
                this.uid = reader.ReadInt32();
                this.offsetX = reader.ReadSingle();
                this.offsetY = reader.ReadSingle();
                this.lyrName = reader.ReadString();

                int firstCount = reader.ReadInt32();
                for (int i = 0; i < firstCount; i++)
                {
                    IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();

                    IxtadorShape shape = ShapeFactory.CreateShape(type);

                    if (shape != null)
                    {
                        shape.Deserialize(reader, deserializeVersion);
                        layerShapes.Add(shape);
                    }
                    else
                    {
                        layerShapes.Add(null);
                    }
                }
                return;
            }

            // Any other version up to 2.0, for example 1.5 or 0.5, uses the 1.0 layout plus
            // colour, thickness and the extender flag.
            if (deserializeVersion <= 2.0F)
            {
                this.layerFlag = (SflLayerFlag)reader.ReadInt32();
                this.angle = reader.ReadSingle();
                this.uid = reader.ReadInt32();
                this.offsetX = reader.ReadSingle();
                this.offsetY = reader.ReadSingle();
                this.lyrName = reader.ReadString();
                this.color = reader.ReadInt32();
                this.thickness = reader.ReadSingle();

                int secondCount = reader.ReadInt32();
                for (int i = 0; i < secondCount; i++)
                {
                    IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();

                    IxtadorShape shape = ShapeFactory.CreateShape(type);

                    if (shape != null)
                    {
                        shape.Deserialize(reader, deserializeVersion);
                        layerShapes.Add(shape);
                    }
                    else
                    {
                        layerShapes.Add(null);
                    }
                }
                if (reader.ReadBoolean())
                {
                    layerExtender = new PropertyExtender();
                    layerExtender.Deserialize(reader, deserializeVersion);
                }
                return;
            }

            if (deserializeVersion > 2.01F)
                return;

            // This path is reached for versions above 2.0 up to 2.01, such as 2.01 itself. The
            // layout is the 2.0 one, except that the name is preceded by a presence flag.
            this.layerFlag = (SflLayerFlag)reader.ReadInt32();
            this.angle = reader.ReadSingle();
            this.uid = reader.ReadInt32();
            this.offsetX = reader.ReadSingle();
            this.offsetY = reader.ReadSingle();

            // A false flag means the name was null when written and no string follows, so lyrName
            // keeps its current value.
            if (reader.ReadBoolean())
                this.lyrName = reader.ReadString();

            this.color = reader.ReadInt32();
            this.thickness = reader.ReadSingle();

            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                IxtadorShapeType type = (IxtadorShapeType)reader.ReadInt32();

                IxtadorShape shape = ShapeFactory.CreateShape(type);

                if (shape != null)
                {
                    shape.Deserialize(reader, deserializeVersion);
                    layerShapes.Add(shape);
                }
                else
                {
                    layerShapes.Add(null);
                }
            }
            if(reader.ReadBoolean())
            {
                layerExtender = new PropertyExtender();
                layerExtender.Deserialize(reader, deserializeVersion);
            }
        }

        /// <summary>
        /// Writes the layout for version 2.1 and later, which DeserializeToHigherVersion reads
        /// back; the two must change together.
        /// </summary>
        private void SerializeHigherVersion(BinaryWriter writer, float serializeVersion)
        {
            writer.Write((int)this.layerFlag);
            writer.Write(this.angle);
            writer.Write(this.uid);
            writer.Write(this.offsetX);
            writer.Write(this.offsetY);
            // A null name is written as an empty string, so it reads back as empty rather than
            // null.
            writer.Write(this.lyrName ?? string.Empty);
            writer.Write(this.color);
            writer.Write(this.thickness);

            int count = layerShapes.Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                // A null slot is written as the None code alone, which keeps the count accurate
                // without any shape data.
                if (layerShapes[i] == null)
                {
                    writer.Write((int)IxtadorShapeType.None);
                    continue;
                }
                // The type code comes before the shape's own data so that the reader can create
                // the right shape type before asking it to read.
                writer.Write((int)layerShapes[i].ShapeType);
                layerShapes[i].Serialize(writer, serializeVersion);
            }

            // The presence flag tells the reader whether extender data follows.
            if (layerExtender == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            layerExtender.Serialize(writer, serializeVersion);
        }

        private void SerializeIncompatibleVersion(BinaryWriter writer, float serializeVersion)
        {
            // Version 1.0 is matched exactly and pairs with the first branch of
            // DeserializeIncompatibleVersion; no colour, thickness or extender are written.
            if (serializeVersion == 1.0F)
            {
                writer.Write((int)this.layerFlag);
                writer.Write(this.angle);
                writer.Write(this.uid);
                writer.Write(this.offsetX);
                writer.Write(this.offsetY);
                writer.Write(this.lyrName ?? string.Empty);

                writer.Write(layerShapes.Count);
                for (int i = 0; i < layerShapes.Count; i++)
                {
                    if (layerShapes[i] == null)
                    {
                        writer.Write((int)IxtadorShapeType.None);
                        continue;
                    }
                    writer.Write((int)layerShapes[i].ShapeType);
                    layerShapes[i].Serialize(writer, serializeVersion);
                }
                return;
            }

            // Other versions up to 2.0 add colour, thickness and the extender after the 1.0
            // fields.
            if (serializeVersion <= 2.0F)
            {
                writer.Write((int)this.layerFlag);
                writer.Write(this.angle);
                writer.Write(this.uid);
                writer.Write(this.offsetX);
                writer.Write(this.offsetY);
                writer.Write(this.lyrName ?? string.Empty);
                writer.Write(this.color);
                writer.Write(this.thickness);

                writer.Write(layerShapes.Count);
                for (int i = 0; i < layerShapes.Count; i++)
                {
                    if (layerShapes[i] == null)
                    {
                        writer.Write((int)IxtadorShapeType.None);
                        continue;
                    }
                    writer.Write((int)layerShapes[i].ShapeType);
                    layerShapes[i].Serialize(writer, serializeVersion);
                }

                if (layerExtender == null)
                {
                    writer.Write(false);
                    return;
                }

                writer.Write(true);
                layerExtender.Serialize(writer, serializeVersion);
                return;
            }

            if (serializeVersion > 2.01F)
                return;

            // Versions above 2.0 up to 2.01 write the name behind a presence flag so that a null
            // name survives. The rest matches the 2.0 layout.
            writer.Write((int)this.layerFlag);
            writer.Write(this.angle);
            writer.Write(this.uid);
            writer.Write(this.offsetX);
            writer.Write(this.offsetY);
            if (this.lyrName == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                writer.Write(this.lyrName);
            }

            writer.Write(this.color);
            writer.Write(this.thickness);

            int count = layerShapes.Count;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                if (layerShapes[i] == null)
                {
                    writer.Write((int)IxtadorShapeType.None);
                    continue;
                }
                writer.Write((int)layerShapes[i].ShapeType);
                layerShapes[i].Serialize(writer, serializeVersion);
            }

            if (layerExtender == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                layerExtender.Serialize(writer, serializeVersion);
            }
        }

        /// <summary>
        /// 해당 레이어의 특징을 충분히 복제합니다.
        /// </summary>
        /// <param name="sourceLayer">복제된 레이어</param>
        public void Copy(IxtadorLayer sourceLayer)
        {
            // Copies only the appearance and placement settings. This layer's id and shape list
            // are left untouched, so it keeps its own id and its own shapes.
            this.Angle = sourceLayer.Angle;
            this.Color = sourceLayer.Color;
            this.LayerFlag = sourceLayer.LayerFlag;
            this.LayerName = sourceLayer.LayerName;
            this.OffsetX = sourceLayer.OffsetX;
            this.OffsetY = sourceLayer.OffsetY;
            this.Thickness = sourceLayer.Thickness;

            // The extender is cloned rather than shared. A source without an extender clears this
            // layer's extender.
            if (sourceLayer.Extender != null)
            {
				this.Extender = sourceLayer.Extender.Clone();
            }
            else
                this.Extender = null;
        }

        /// <summary>
        /// 해당 레이어에 도형들을 추가합니다.
        /// </summary>
        /// <param name="shapes"></param>
        public void AddShapes(IEnumerable<IxtadorShape> shapes)
        {
            // Appends each shape after the existing ones, in enumeration order. A null sequence
            // makes the foreach throw NullReferenceException.
            foreach (IxtadorShape s in shapes)
            {
                layerShapes.Add(s);
            }
        }

        /// <summary>
        /// 해당 레이어에 도형을 추가합니다.
        /// </summary>
        /// <param name="shape"></param>
        public void AddShapes(IxtadorShape shape)
        {
            layerShapes.Add(shape);
        }

        #region IBinarySerializable Members

        /// <summary>
        /// 객체를 직렬화 합니다.
        /// </summary>
        /// <param name="writer">객체를 쓰는 writer</param>
        /// <param name="serializeVersion">직렬화 버전</param>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Versions of 2.01 and below use the legacy layouts, and 2.1 and above use the current
            // one. A version such as 2.05 matches neither branch, so nothing is written for the
            // layer.
            if (serializeVersion <= 2.01F)
                SerializeIncompatibleVersion(writer, serializeVersion);
            else if (serializeVersion >= 2.1F)
                this.SerializeHigherVersion(writer, serializeVersion);
        }

        /// <summary>
        /// 객체를 역직렬화 합니다.
        /// </summary>
        /// <param name="reader">객체를 읽는 reader</param>
        /// <param name="deserializeVersion">역직렬화 버전</param>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Uses the same version split as Serialize. A stream must be read with the version it
            // was written with, because the layouts differ in which fields are present.
            if (deserializeVersion <= 2.01F)
                DeserializeIncompatibleVersion(reader, deserializeVersion);
            else if (deserializeVersion >= 2.1F)
                this.DeserializeToHigherVersion(reader, deserializeVersion);
        }
        #endregion
    }
}
