/*
 * Holds a layer id that can be cloned and written to or read from a binary stream. Serialize
 * passes the tag 1000 and then a value from this instance along with the writer, and Deserialize
 * takes a second value from the reader only after the first equals 1000, so both sides must keep
 * the same tag and order.
 */
using System;
using System.IO;
using A;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI
{
    [SmapiCppIgnored]
    internal class LayerIdExtender : IPropertyExtender, ICloneable, IBinarySerializable
    {
        private int layerId;

        private const int SerializationTag = 1000;

        public int LayerId
        {
            get
            {
                return layerId;
            }
            set
            {
                layerId = value;
            }
        }

        public LayerIdExtender(int layerId)
        {
            HNH.A(this, layerId);
        }

        public object Clone()
        {
            LayerIdExtender layerIdExtender = new LayerIdExtender(INH.A(this));
            HNH.B(layerIdExtender, INH.A(this));
            return layerIdExtender;
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Any other leading value means nothing more is taken from the reader, and this
            // instance stays as it was.
            if (YAH.A(reader) == 1000)
            {
                HNH.A(this, YAH.A(reader));
            }
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            JNH.A(writer, 1000);
            JNH.A(writer, INH.A(this));
        }
    }
}
