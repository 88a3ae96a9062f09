// System
using System;
using System.ComponentModel;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// This class represents the Box Shape Type.
    /// </summary>
    public sealed class BoxShape3D : Shape3D
    {
        #region Fields
        /// <summary>
        /// Edge lengths of the box. FillProperties writes them straight from native slots 5 to 7,
        /// so values read from the model skip the setter checks.
        /// </summary>
        double width;
        double height;
        double length;
        /// <summary>
        /// One counter shared by every box. IncrementAndGetIndex raises it, Serialize writes it,
        /// and Deserialize overwrites it with the stored value, so after a load the later indices
        /// continue from the saved number.
        /// </summary>
        static int boxIndex;
        /// <summary>
        /// Twelve doubles taken from the native shape when saving. After Deserialize, Build applies
        /// them to the newly created box so it regains its saved placement.
        /// </summary>
        double[] transformationMatrix;
        #endregion Fields

        #region Properties

        [Category( "Geometric Properties" )]
        public double Width
        {
            get { return width; }
            set
            {
                // Zero and negative widths are ignored and the old width stays.
                if ( value <= 0 )
                    return;

                width = value;
            }
        }

        [Category( "Geometric Properties" )]
        public double Height
        {
            get { return height; }
            set
            {
                if ( value <= 0 )
                    return;

                // The value is also handed to the base class Height, so both copies agree. A value
                // of zero or below updates neither.
                height = value;
                base.Height = value;
            }
        }

        [Category( "Geometric Properties" )]
        public double Length
        {
            get { return length; }
            set
            {
                if ( value <= 0 )
                    return;

                length = value;
            }
        }

        public override ShapeType ShapeType
        {
            get { return ShapeType.Box; }
        }

        #endregion Properties

        #region Constructor

        // Constructor for Creating Box
        public BoxShape3D()
        { }

        public BoxShape3D( IntPtr dataModel, string shapeId )
        {
            DataModel = dataModel;
            ShapeId = shapeId;
            FillProperties( dataModel );
        }

        #endregion Constructor

        #region Method

        public override void ModifyShape( IntPtr dataModel )
        {
            // The order is location, then width, length and height, which is the same order as
            // native slots 5 to 7 that FillProperties reads.
            double[] shapeProperties = new double[]{ LocationX, LocationY, LocationZ, width, length, height };

            // The model's current unit is read from the native side and passed in with the six
            // values.
            IntPtr holder = ThreeDCoreMain.GetShapeModifyDataHolder( shapeProperties, shapeProperties.Length, NativeMethods.OnGet3DModelUnit(dataModel) );

            ThreeDCoreMain.AddShapeIdToHolder( holder, ShapeId );
            ModifyDataHolder( dataModel, holder );
            // The holder is released right after ModifyDataHolder returns, so nothing may keep it
            // past this call.
            ThreeDCoreMain.FreeOperationDataHolder( holder );
        }
        public override void Build(IntPtr dataModel)
        {
                // Only a box without an id is created. Calling Build on a box that is already
                // built does nothing.
                if (string.IsNullOrEmpty(ShapeId))
                {
                    // CreateBox takes length before width, which is not the order ModifyShape
                    // uses.
                    ShapeId = ThreeDCoreMain.CreateBox(Name, dataModel, LocationX, LocationY, LocationZ, Length, Width, Height);
                    DataModel = dataModel;
                    // The matrix is set only by Deserialize or by an earlier Serialize with a
                    // model, so a transform is applied only to a box that has one.
                    if (transformationMatrix != null)
                    {
							ThreeDCoreMain.ApplyShapeTransformation(dataModel, ShapeId, transformationMatrix,true);
                    }
                }
        }

        // To Serialize the Box
        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize( writer );
            // With a model attached, the current transform is fetched fresh and replaces any
            // matrix kept from loading.
            if (DataModel != IntPtr.Zero)
            {
                transformationMatrix = new double[12];
                ThreeDCoreMain.GetShapeTransformation(DataModel, ShapeId, transformationMatrix);
            }
            // After the common header the record is an int count (12), twelve doubles, width,
            // height, length, and then the shared index as an int.
            writer.Write(transformationMatrix.Length);
            for (int i = 0; i < transformationMatrix.Length; i++)
            {
                writer.Write(transformationMatrix[i]);
            }
            writer.Write(width);
            writer.Write(height);
            writer.Write(length);          
            writer.Write(boxIndex);
        }

        // To DeSerialize the Box        
        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize( reader );
            int count = reader.ReadInt32();
            // Any count other than 12 ends the load with InvalidDataException before the matrix or
            // the sizes are read.
            if (count != 12)
            {
                throw new InvalidDataException("Unexpected transformation matrix length: " + count);
            }
            transformationMatrix = new double[count];
            for (int i = 0; i < count; i++)
            {
                transformationMatrix[i] = reader.ReadDouble();
            }
            width = reader.ReadDouble();
            height = reader.ReadDouble();
            length = reader.ReadDouble();
            // The saved value goes into the static counter, so it affects every box, not just this
            // one.
            boxIndex = reader.ReadInt32();
        }

        /// <summary>
        /// Gets the original position of Box Shape via the native Core.
        /// </summary>
        /// <param name="dataModel">Current Data Model</param>
        public override void FillProperties( IntPtr dataModel )
        {
            int resultedCount = 0;
            double[] shapeState = new double[8];
            // Slot 1 holds visibility (0 means visible), slots 2 to 4 hold the center, and slots 5
            // to 7 hold width, length and height. resultedCount tells SetPropertyList how many
            // slots were filled.
            NativeMethods.OnGetProperties(dataModel, ShapeId, shapeState, ref resultedCount);
            // Visibility is assigned before SuppressEvents is raised. The location, size and name
            // assignments happen while it is set.
            Visibility = (shapeState[1] == 0) ? true : false;
            SuppressEvents = true;
            //Center
            LocationX = shapeState[2];
            LocationY = shapeState[3];
            LocationZ = shapeState[4];
            //Length Of Edge
            width = shapeState[5];
            length = shapeState[6];
            height = shapeState[7];
            Name = GetNameOfShape(dataModel, ShapeId);
            GetBoundingBox(dataModel);
            SuppressEvents = false;
            SetPropertyList(shapeState, resultedCount); // to support Count
        }

        public static int IncrementAndGetIndex()
        {
            // Pre-increment, so on a counter still at 0 the first call returns 1.
            ++boxIndex;
            return boxIndex;
        }
        #endregion Method
    }
}
