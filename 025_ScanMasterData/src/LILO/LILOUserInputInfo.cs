/*
 * Holds the lead-in/lead-out settings the user chooses: overlap and clip distances, a
 * preserve-points flag, a direction mode and the lead shape itself. Because the shape is
 * polymorphic, Copy and Deserialize rebuild it through CreateShapeInfo from a LILOType before
 * filling it, and Serialize writes that type ahead of the shape's data. LILOProperties owns one
 * instance and forwards its direction mode and shape type.
 */
using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using System.IO;


namespace ScanMaster.Data.LILO
{
    public class LILOUserInputInfo
    {
        #region member Data

        private float ovelapDistance;
        private float clipDistance;
        private bool preservePoints;

        private LILOShapeInfo leadInOutData;
        private LILODirectionMode leadInOutDirectionMode;

        #endregion        

        public float OverlapDistance
        {
            get { return ovelapDistance; }
            set { ovelapDistance = value; }
        }

        public float ClipDistance
        {
            get { return clipDistance; }
            set { clipDistance = value; }
        }

        public LILOShapeInfo LeadInOutData
        {
            get { return leadInOutData; }
            set { leadInOutData = value; }
        }

        public bool PreservePoints
        {
            get { return preservePoints; }
            set { preservePoints = value; }
        }

        public LILODirectionMode LeadInOutDirectionMode
        {
            get { return leadInOutDirectionMode; }
            set { leadInOutDirectionMode = value; }
        }

        #region Public Methods

        /// <summary>
        /// Maps Line and Arc to new LILOLineInfo and LILOArcInfo instances, and any other value to
        /// null, in the same way as LILOProperties.CreateShapeInfo.
        /// </summary>
        private static LILOShapeInfo CreateShapeInfo(LILOType type)
        {
            LILOShapeInfo newInfo = null;
            switch (type)
            {
                case LILOType.Line:
                    {
                        newInfo = new LILOLineInfo();
                        break;
                    }

                case LILOType.Arc:
                    {
                        newInfo = new LILOArcInfo();
                        break;
                    }
            }

            return newInfo;
        }

        /// <summary>
        /// Gives every new instance a line lead, so LeadInOutData is non-null unless it is later
        /// set to null.
        /// </summary>
        public LILOUserInputInfo()
        {
            this.leadInOutData = CreateShapeInfo(LILOType.Line);
        }

        /// <summary>
        /// Copies the four scalars, then builds a new shape of the source's type so that its typed
        /// Copy cast succeeds. If the source shape is null, this instance keeps its own.
        /// </summary>
        public void Copy(LILOUserInputInfo source)
        {
            this.preservePoints = source.preservePoints;
            this.ovelapDistance = source.ovelapDistance;
            this.clipDistance = source.clipDistance;            
            this.leadInOutDirectionMode = source.leadInOutDirectionMode;
            if (source.leadInOutData != null)
            {               
                LILOType type = source.leadInOutData.ShapeType;
                this.leadInOutData = CreateShapeInfo(type);
                this.leadInOutData.Copy(source.leadInOutData);
            }            
        }

        /// <summary>
        /// Equal when both distances, the flag and the direction mode match exactly and the lead
        /// shapes are equal by LILOShapeInfo.Equals, which checks the shape type before the
        /// type-specific fields. Throws if obj is not a LILOUserInputInfo or if this LeadInOutData
        /// is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            LILOUserInputInfo info = (LILOUserInputInfo)obj;
            if (this.ClipDistance == info.ClipDistance && this.OverlapDistance == info.OverlapDistance && this.PreservePoints == info.PreservePoints && this.LeadInOutDirectionMode == info.LeadInOutDirectionMode
                && this.LeadInOutData.Equals(info.LeadInOutData))
            {
                isEqual = true;
            }

            return isEqual;
        }

        #endregion

        #region Serialize/Deserialize methods
        /// <summary>
        /// Layout: a bool, two floats, the direction mode as a four-byte int, and a presence flag.
        /// When the flag is true, an int LILOType and the shape's own data follow.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(preservePoints);
            writer.Write(ovelapDistance);
            writer.Write(clipDistance);
            writer.Write((int)this.leadInOutDirectionMode);
            if (this.leadInOutData != null)
            {
                writer.Write(true);
                writer.Write((int)this.leadInOutData.ShapeType);
                this.leadInOutData.Serialize(writer, serializeVersion);
            }
            else
            {
                writer.Write(false);
            }
        }
                
        /// <summary>
        /// Reads in the order Serialize writes, and the direction mode comes back from the same
        /// four bytes. If the presence flag is false, the current shape stays, which by default is
        /// the line the constructor made.
        /// </summary>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            this.preservePoints = reader.ReadBoolean();
            this.ovelapDistance = reader.ReadSingle();
            this.clipDistance = reader.ReadSingle();
            this.leadInOutDirectionMode = (LILODirectionMode)reader.ReadUInt32();

            // leadInOutData type is with a boolean value set true
            if (reader.ReadBoolean() == true)
            {
                LILOType type = (LILOType)reader.ReadInt32();
                this.leadInOutData = CreateShapeInfo(type);
                this.leadInOutData.Deserialize(reader, deserializeVersion);
            }            
        }

        #endregion
    }
}
