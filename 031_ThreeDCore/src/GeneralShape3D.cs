// System
using System;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// This class represents the General Shape Type.
    /// </summary>
    public sealed class GeneralShape3D : Shape3D
    {
        #region Fields
        /// <summary>
        /// The native shape as bytes. It is loaded by Deserialize or refreshed by Serialize while a
        /// model is attached, and Build consumes it through CreateBrepShapeFromBuffer.
        /// </summary>
        byte[] shapeBuffer;
        #endregion Fields

        #region Properties

        public override ShapeType ShapeType
        {
            get { return ShapeType.GeneralShape; }
        }
        #endregion Properties

        #region Constructor

        // Constructor for Creating General Shape
        public GeneralShape3D()
        { }

        public GeneralShape3D(IntPtr dataModel, string shapeId)
        {
            DataModel = dataModel;
            ShapeId = shapeId;
            FillProperties( dataModel );
        }
        #endregion Constructor

        #region Method
        public override void Build(IntPtr dataModel)
        {
            // Both conditions must hold: no id yet and a buffer present. Without a loaded buffer
            // the shape is never built.
            if (string.IsNullOrEmpty(ShapeId) && (shapeBuffer != null))
            {
                DataModel = dataModel;
                ShapeId = ThreeDCoreMain.CreateBrepShapeFromBuffer(dataModel, shapeBuffer, shapeBuffer.Length);
            }
        }

        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize(writer);
            // With no model attached, the buffer kept from loading is written instead, since Deserialize
            // always reads a length.
            if (DataModel != IntPtr.Zero)
            {
                int size;
                // The native side hands back an allocated buffer and its size. It is copied into
                // managed bytes, written as a length plus the data, then freed with
                // FreeArrayMemory.
                IntPtr buffer = ThreeDCoreMain.GetBrepShapeBuffer(DataModel, ShapeId, out size);
                shapeBuffer = new byte[size];
                System.Runtime.InteropServices.Marshal.Copy(buffer, shapeBuffer, 0, size);
                writer.Write(shapeBuffer.Length);
                writer.Write(shapeBuffer);
                ThreeDCoreMain.FreeArrayMemory(buffer);
            }
            else
            {
                // With no buffer at all a zero length is written, so a later load gets an empty
                // array.
                byte[] data = shapeBuffer ?? new byte[0];
                writer.Write(data.Length);
                writer.Write(data);
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize(reader);
            int length = reader.ReadInt32();
            // As many bytes are read as the length prefix written by Serialize says.
            shapeBuffer = reader.ReadBytes(length);
        }

        public override void FillProperties(IntPtr dataModel)
        {
            int count = 0;
            // Five slots: slot 1 is visibility (0 means visible) and slots 2 to 4 are the
            // location. No size values are read for this type.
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

        public override void ModifyShape(IntPtr dataModel)
        {
            // Only the location is applied, through Move.
            Move(dataModel);
        }
        #endregion Method
    }
}
