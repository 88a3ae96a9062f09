// System
using System;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// This class represents the Compound Shape Type.
    /// </summary>
    public sealed class CompoundShape3D : Shape3D
    {
        #region Fields
        /// <summary>
        /// The native shape as raw bytes. Deserialize fills it, and so does Serialize while a model
        /// is attached. Build passes it to CreateBrepShapeFromBuffer.
        /// </summary>
        byte[] shapeBuffer;
        #endregion Fields

        #region Properties

        public override ShapeType ShapeType
        {
            get { return ShapeType.CompoundShape; }
        }
        #endregion Properties

        #region Constructor

        // Constructor for Creating Compound Shape
        public CompoundShape3D()
        { }

        public CompoundShape3D( IntPtr dataModel, string shapeId )
        {
            DataModel = dataModel;
            ShapeId = shapeId;
            FillProperties( dataModel );
        }
        #endregion Constructor

        #region Method
        public override void Build(IntPtr dataModel)
        {
            // Building needs both an empty id and a loaded buffer. A compound made with the
            // default constructor and never deserialized stays unbuilt.
            if (string.IsNullOrEmpty(ShapeId) && (shapeBuffer != null))
            {
                DataModel = dataModel;
                ShapeId = ThreeDCoreMain.CreateBrepShapeFromBuffer(dataModel, shapeBuffer, shapeBuffer.Length);
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
            // With no model attached, the buffer read by Deserialize is written back as it was,
            // so a length is always written.
            if (DataModel != IntPtr.Zero)
            {
                int size;
                // The native side allocates the buffer and reports its size. The bytes are copied
                // into a managed array, written as a length and then the bytes, and only then
                // released with FreeArrayMemory.
                IntPtr buffer = ThreeDCoreMain.GetBrepShapeBuffer(DataModel, ShapeId, out size);
                shapeBuffer = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(buffer, shapeBuffer, 0, size);
                writer.Write(shapeBuffer.Length);
                writer.Write(shapeBuffer);
                ThreeDCoreMain.FreeArrayMemory(buffer);
            }
            else
            {
                // With no buffer at all a zero length is written, and Deserialize reads that back
                // as an empty array.
                byte[] data = shapeBuffer ?? new byte[0];
                writer.Write(data.Length);
                writer.Write(data);
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
            int length = reader.ReadInt32();
            // The length prefix written by Serialize sets how many bytes are read here.
            shapeBuffer = reader.ReadBytes(length);
        }

        public override void FillProperties(IntPtr dataModel)
        {
            int count = 0;
            // Only five slots are used: slot 1 is visibility (0 means visible) and slots 2 to 4
            // are the location. This type has no size values.
            double[] shapeState = new double[5];
            NativeMethods.OnGetProperties(dataModel, ShapeId, shapeState, ref count);
            Visibility = (shapeState[1] == 0) ? true : false;
            SuppressEvents = true;
            Name = GetNameOfShape(dataModel, ShapeId);
            LocationX = shapeState[2];
            LocationY = shapeState[3];
            LocationZ = shapeState[4];
            GetBoundingBox(dataModel);
            SuppressEvents = false;
            SetPropertyList(shapeState, count);
        }

        public override void ModifyShape( IntPtr dataModel )
        {
            // Only a location change is applied, through Move, rather than through a modify data
            // holder.
            Move(dataModel);
        }
        #endregion Method
    }
}
