/*
 * Shared state of one surface-marking model: placement, scale, angle, step sizes, a 12-value
 * transformation matrix, laser properties, per-shape data and keystone ratios. Subclasses write
 * their Method tag, then call CommonSerialize and add their own fields. On reading, the caller
 * consumes the tag and the subclass calls CommonDeserialize, which gates later fields on
 * serializingVersion. Copy and Clone produce a copy with the same values, switching on Method to
 * copy the subclass fields. Init sets up the matrix and collection that all of this relies on.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;

using ScanMaster.Data.Laser;
using ThreeDCore;

namespace ScanMaster.Data.Image3D.SurfaceMarking
{
    public abstract class SurfaceMarkingModelData
    {
        /// <summary>
        /// Created by Init with 12 entries. CommonSerialize and CommonDeserialize always handle
        /// exactly 12, and GetTransformationMatrix hands out this same array.
        /// </summary>
        private double[] transformationMatrix;

        public Guid Associated2DImageId { get; set; }
        public double PositionX { get; set; }
        public double PositionY { get; set; }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double Angle { get; set; }

        public abstract SurfaceMarkingMethod Method { get; }
        public abstract void Serialize(BinaryWriter writer, float serializingVersion);

        public abstract void Deserialize(BinaryReader reader, float serializingVersion);

        public double PositionStep { get; set; }

        public double AngleStep { get; set; }

        public bool IsApplied { get; set; }

        public double PositionXWithMouse { get; set; }

        public double PositionYWithMouse { get; set; }

        public LaserProperties LaserProperties { get; set; }

        public ObservableCollection<SurfaceMarkingShapeData> SurfaceMarkingShapeCollection { get; private set; }

        public double KeystoneVerticalRatio { get; set; }

        public double KeystoneHorizontalRatio { get; set; }

        public void CommonSerialize(BinaryWriter writer, float serializingVersion)
        {
            writer.Write(Associated2DImageId.ToByteArray(), 0, 16);
            writer.Write(PositionX);
            writer.Write(PositionY);
            writer.Write(ScaleX);
            writer.Write(ScaleY);
            writer.Write(Angle);
            writer.Write(PositionStep);
            writer.Write(AngleStep);
            writer.Write(IsApplied);
            writer.Write(PositionXWithMouse);
            writer.Write(PositionYWithMouse);

            for (int i = 0; i < 12; i++)
            {
                writer.Write(transformationMatrix[i]);
            }

            LaserProperties.Serialize(writer, serializingVersion);

            // Count-prefixed; CommonDeserialize reads this list only for version 20.15 and later.
            writer.Write(this.SurfaceMarkingShapeCollection.Count);
            for (int i = 0; i < SurfaceMarkingShapeCollection.Count; i++)
            {
                SurfaceMarkingShapeCollection[i].Serialize(writer, serializingVersion);
            }

            writer.Write(this.KeystoneVerticalRatio);
            writer.Write(this.KeystoneHorizontalRatio);
        }

        public void CommonDeserialize(BinaryReader reader, float serializingVersion)
        {
            this.Associated2DImageId = new Guid(reader.ReadBytes(16));
            this.PositionX = reader.ReadDouble();
            this.PositionY = reader.ReadDouble();
            this.ScaleX = reader.ReadDouble();
            this.ScaleY = reader.ReadDouble();
            this.Angle = reader.ReadDouble();
            this.PositionStep = reader.ReadDouble();
            this.AngleStep = reader.ReadDouble();
            this.IsApplied = reader.ReadBoolean();
            this.PositionXWithMouse = reader.ReadDouble();
            this.PositionYWithMouse = reader.ReadDouble();
            for (int i = 0; i < 12; i++)
            {
                // Writes into the existing array, so Init must have run before this.
                transformationMatrix[i] = reader.ReadDouble();
            }

            // A fresh default LaserProperties replaces the old one. It is filled from the stream
            // only from version 20.14, so older data ends up with defaults.
            this.LaserProperties = new LaserProperties();
            if (serializingVersion >= 20.14f)
            {
                this.LaserProperties.Deserialize(reader, serializingVersion);
            }

            if(serializingVersion >= 20.15f)
            {
                var cnt = reader.ReadInt32();
                for(int i = 0; i < cnt; i++)
                {
                    SurfaceMarkingShapeData shapeData = new SurfaceMarkingShapeData();
                    shapeData.Deserialize(reader, serializingVersion);
                    // Appended to the existing collection without clearing it first.
                    this.SurfaceMarkingShapeCollection.Add(shapeData);
                }
            }

            // Older data keeps the keystone ratios as they were, which is zero on a fresh
            // instance.
            if (serializingVersion >= 25.02f)
            {
                this.KeystoneVerticalRatio = reader.ReadDouble();
                this.KeystoneHorizontalRatio = reader.ReadDouble();
            }
        }

        public void Copy(SurfaceMarkingModelData source)
        {
            this.Associated2DImageId = source.Associated2DImageId;
            this.PositionX = source.PositionX;
            this.PositionY = source.PositionY;
            this.ScaleX = source.ScaleX;
            this.ScaleY = source.ScaleY;
            this.Angle = source.Angle;
            this.PositionStep = source.PositionStep;
            this.AngleStep = source.AngleStep;
            this.IsApplied = source.IsApplied;
            this.PositionXWithMouse = source.PositionXWithMouse;
            this.PositionYWithMouse = source.PositionYWithMouse;
            this.KeystoneHorizontalRatio = source.KeystoneHorizontalRatio;
            this.KeystoneVerticalRatio = source.KeystoneVerticalRatio;
            // LaserProperties is copied into, so the target keeps its own instance rather than
            // sharing the source's.
            if (LaserProperties == null)
            {
                this.LaserProperties = new LaserProperties();
            }
            LaserProperties.Copy(source.LaserProperties);

            int length = source.transformationMatrix.Length;
            // Copies into this object's own array, so the two models do not share matrix storage.
            Array.Copy(source.transformationMatrix, this.transformationMatrix, length);

            // Mixed methods, such as copying a wrapping model into a projection model, throw
            // NotImplementedException after the common fields have already been copied.
            if(this.Method == source.Method)
            {
                switch (this.Method)
                {
                    case SurfaceMarkingMethod.Projection:
                        ((ProjectionModelData)this).CopyProjection((ProjectionModelData)source);
                        break;
                    case SurfaceMarkingMethod.Wrapping:
                        ((WrappingModelData)this).CopyWrapping((WrappingModelData)source);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            // Each shape is cloned, so edits to a copied model's shapes leave the source
            // untouched.
            this.SurfaceMarkingShapeCollection.Clear();
            foreach (SurfaceMarkingShapeData c in source.SurfaceMarkingShapeCollection)
            {
                this.SurfaceMarkingShapeCollection.Add(c.Clone());
            }

        }

        public SurfaceMarkingModelData Clone()
        {
            SurfaceMarkingModelData clone = null;

            // Chooses the clone's type from the runtime type; any other subclass gets null.
            if (this is ProjectionModelData)
            {
                clone = new ProjectionModelData();
            }
            else if (this is WrappingModelData)
            {
                clone = new WrappingModelData();
            }

            if (clone != null)
            {
                clone.Copy(this);
            }

            return clone;
        }

        public double[] GetTransformationMatrix()
        {
            // Returns the live array, so changes made through it change this model.
            return this.transformationMatrix;
        }

        protected void Init()
        {
            this.transformationMatrix = new double[12];

            // Entries 0, 4 and 8 become 1.0; the other nine stay 0.
            transformationMatrix[0] = 1.0;
            transformationMatrix[4] = 1.0;
            transformationMatrix[8] = 1.0;

            this.ScaleX = 1.0;
            this.ScaleY = 1.0;
            this.Angle = 0.0;
            
            SurfaceMarkingShapeCollection = new System.Collections.ObjectModel.ObservableCollection<SurfaceMarkingShapeData>();
        }
    }
}
