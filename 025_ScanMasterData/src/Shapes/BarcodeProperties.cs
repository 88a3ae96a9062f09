/*
 * Per-shape barcode settings stored as property type 20069: whether the barcode is dynamic, its
 * variable name and dot duration, an optional embed list of ints, and serialization options. The
 * binary format carries its own int version. Writing always uses version 3, while reading accepts
 * versions 1 to 3, and older streams leave the newer fields at their current values. Clone builds
 * a new instance field by field.
 */
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using System;
using System.IO;

namespace ScanMaster.Data.Shapes
{
    public class BarcodeProperties : IPropertyType, IBinarySerializable, ICloneable
    {
        public const int BarcodePropertiesPropertyType = 20069;
        public static readonly String PropertyName = "BarcodeProperties";

        /// <summary>
        /// Format versions compared with the number read in Deserialize. version0003 is the one
        /// that gets written.
        /// </summary>
        int version0001 = 1;
        int version0002 = 2;
        int version0003 = 3;

        public bool IsDynamic
        {
            get
            {
                return isDynamic;
            }
            set
            {
                isDynamic = value;
            }
        }

        bool isDynamic;

        public string VariableName
        {
            get
            {
                return barcodeVariableName;
            }
            set
            {
                barcodeVariableName = value;
            }
        }

        /// <summary>
        /// For variable Barcode only
        /// </summary>
        public int DotDuration
        {
            get
            {
                return dotDuration;
            }
            set
            {
                dotDuration = value;
            }
        }

        string barcodeVariableName;

        /// <summary>
        /// Stores the dot duration for variable Barcode only
        /// </summary>
        int dotDuration;

        bool embed;
        int[] embedList;
        bool isSerializationSupport;
        int serializationVariableId;
        bool isIgnoreNewLineInSerailizationText;

        /// <summary>
        /// Defaults are an empty variable name, serialization variable id -1, new lines ignored in
        /// serialization text and a dot duration of 100. Embed starts false and the embed list
        /// null.
        /// </summary>
        public BarcodeProperties()
        {
            barcodeVariableName = string.Empty;
            this.serializationVariableId = -1;
            this.isIgnoreNewLineInSerailizationText = true;
            this.dotDuration = 100;
        }

        #region IPropertyType Members

        /// <summary>
        /// Gets the property type of BarcodeProperties object.
        /// </summary>
        public int PropertyType
        {
            get
            {
                return BarcodePropertiesPropertyType;
            }
        }
        #endregion

        public bool Embed
        {
            get { return embed; }
            set { embed = value; }
        }

        /// <summary>
        /// Stores the caller's array itself, so later changes to that array show through
        /// GetEmbedList.
        /// </summary>
        public void SetEmbedList(int[] embedArray)
        {
            this.embedList = embedArray;
        }

        public int[] GetEmbedList()
        {
            return this.embedList;
        }

        public bool IsSerializationSupport
        {
            get
            {
                return isSerializationSupport;
            }

            set
            {
                isSerializationSupport = value;
            }
        }

        public int SerializationVariableId
        {
            get
            {
                return this.serializationVariableId;
            }

            set
            {
                this.serializationVariableId = value;
            }
        }

        public bool IsIgnoreNewLineInSerailizationText
        {
            get
            {
                return isIgnoreNewLineInSerailizationText;
            }

            set
            {
                isIgnoreNewLineInSerailizationText = value;
            }
        }

        #region IBinarySerializable Members

        /// <summary>
        /// Layout: int version 3, bool dynamic, the variable name, int dot duration, bool embed, an
        /// int count (0 when the list is null), the ints, then a bool, an int id and a bool for the
        /// serialization options. Example: the embed list {4, 7} writes count 2 followed by 4 and
        /// 7.
        /// </summary>
        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(this.version0003);
            
            writer.Write(this.isDynamic);
            SerializeHelper.SerializeStringAsBytes(writer, this.barcodeVariableName);
            writer.Write(this.dotDuration);

            writer.Write(this.Embed);

            if (this.embedList != null)
            {
                writer.Write(this.embedList.Length);
            }
            else
            {
                writer.Write(0);
            }

            if(this.embedList != null)
            {
                for(int i = 0; i < this.embedList.Length; i++)
                {
                    writer.Write(this.embedList[i]);
                }
            }

            writer.Write(this.isSerializationSupport);
            writer.Write(this.serializationVariableId);
            writer.Write(this.isIgnoreNewLineInSerailizationText);
        }

        /// <summary>
        /// Reads in the order Serialize writes, guarded by the stored version. Version 1 stops
        /// after the dot duration, version 2 adds the embed data and version 3 adds the
        /// serialization options.
        /// </summary>
        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            int version = reader.ReadInt32();

            this.isDynamic = reader.ReadBoolean();

            this.barcodeVariableName = SerializeHelper.DeserializeStringAsBytes(reader);

            this.dotDuration = reader.ReadInt32();

            if (version >= version0002)
            {
                this.embed = reader.ReadBoolean();

                int embedListCount = reader.ReadInt32();

                // Reads the values even when Embed is false, so the reader stays aligned with the
                // fields that follow. They are kept only when Embed is true. With a count of 0, or
                // Embed false, the current embed list is left as it was.
                if (embedListCount > 0)
                {
                    int[] embedValues = new int[embedListCount];

                    for (int i = 0; i < embedListCount; i++)
                    {
                        embedValues[i] = reader.ReadInt32();
                    }

                    if (this.Embed)
                    {
                        this.embedList = embedValues;
                    }
                }
            }

            if (version >= version0003)
            {
                this.isSerializationSupport = reader.ReadBoolean();
                this.serializationVariableId = reader.ReadInt32();
                this.isIgnoreNewLineInSerailizationText = reader.ReadBoolean();
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// The new instance gets the same embed array, not a copy, so both objects share it.
        /// </summary>
        public object Clone()
        {
            return new BarcodeProperties()
            {
                DotDuration = this.DotDuration,
                VariableName = this.VariableName,
                IsDynamic = this.IsDynamic,
                embed = this.Embed,
                embedList = this.GetEmbedList(),
                IsSerializationSupport = this.IsSerializationSupport,
                SerializationVariableId = this.SerializationVariableId,
                IsIgnoreNewLineInSerailizationText = this.IsIgnoreNewLineInSerailizationText
            };
        }

        #endregion
    }
}
