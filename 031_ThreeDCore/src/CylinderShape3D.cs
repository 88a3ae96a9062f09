// System
using System;
using System.ComponentModel;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// This class represents the Cylinder Shape Type.
    /// </summary>
    public sealed class CylinderShape3D : Shape3D
    {
        #region Fields
        /// <summary>
        /// Radius and height as last read from the model or set by the caller. FillProperties
        /// writes them directly, so the setter checks do not apply.
        /// </summary>
        double radius;
        double height;
        /// <summary>
        /// One counter shared by every cylinder. Each Deserialize overwrites it with the saved
        /// value.
        /// </summary>
        static int cylinderIndex;
        /// <summary>
        /// Twelve-value transform, captured when saving and applied by Build after a load.
        /// </summary>
        double[] transformationMatrix;
        #endregion Fields

        #region Properties

        [Category( "Geometric Properties" )]
        public double Radius
        {
            get { return radius; }
            set
            {
                // Zero and negative radii are ignored.
                if ( value <= 0 )
                    return;

                radius = value;
            }
        }

        [Category( "Geometric Properties" )]
        public double Height
        {
            get { return height; }
            set
            {
                // Only negative values are ignored. A height of 0 is stored and also passed to
                // base.Height.
                if ( value < 0 )
                    return;

                height = value;
                base.Height = value;
            }
        }

        public override ShapeType ShapeType
        {
            get { return ShapeType.Cylinder; }
        }

        #endregion Properties

        #region Constructor

        // Constructor for Creating Cylinder
        public CylinderShape3D()
        { }

        public CylinderShape3D( IntPtr dataModel, string shapeId )
        {
            DataModel = dataModel;
            ShapeId = shapeId;
            FillProperties( dataModel );
        }
        #endregion Constructor

        #region Method

        public override void ModifyShape( IntPtr dataModel )
        {
            // Five values: location, radius and height, matching native slots 5 and 6 read in
            // FillProperties.
            double[] shapeProperties = new double[]{ LocationX, LocationY, LocationZ, radius, height };

            // The model's unit is read natively and passed in with the values.
            IntPtr holder = ThreeDCoreMain.GetShapeModifyDataHolder( shapeProperties, shapeProperties.Length, NativeMethods.OnGet3DModelUnit(dataModel) );

            ThreeDCoreMain.AddShapeIdToHolder( holder, ShapeId );
            ModifyDataHolder( dataModel, holder );
            // The holder is freed once ModifyDataHolder returns.
            ThreeDCoreMain.FreeOperationDataHolder( holder );
        }

        public override void Build(IntPtr dataModel)
           {
                // Build creates the cylinder only if it has no id yet. Repeated calls do nothing.
                if (string.IsNullOrEmpty(ShapeId))
                {
                    ShapeId = ThreeDCoreMain.CreateCylinder(Name, dataModel, LocationX, LocationY, LocationZ, Radius, Height);
                    DataModel = dataModel;
                    // Null for a cylinder that was never deserialized or saved with a model, and
                    // then no transform is applied.
                    if (transformationMatrix != null)
                    {
							ThreeDCoreMain.ApplyShapeTransformation(dataModel, ShapeId, transformationMatrix, true);
                    }
                }
           }

        // To Serialize the Cylinder
        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize( writer );
            // With a model attached, the live transform overwrites any matrix kept from loading.
            if (DataModel != IntPtr.Zero)
            {
                transformationMatrix = new double[12];
                ThreeDCoreMain.GetShapeTransformation(DataModel, ShapeId, transformationMatrix);
            }
            // After the header the record is an int count (12), twelve doubles, radius, height,
            // and then the shared index as an int.
            writer.Write(transformationMatrix.Length);
            for (int i = 0; i < transformationMatrix.Length; i++)
            {
                writer.Write(transformationMatrix[i]);
            }
            writer.Write(radius);
            writer.Write(height);
            writer.Write(cylinderIndex);
        }

        // To DeSerialize the Cylinder
        public override void Deserialize(BinaryReader reader)
        {
            CommonDeserialize( reader );
            int count = reader.ReadInt32();
            // A count other than 12 throws InvalidDataException and stops the read.
            if (count != 12)
            {
                throw new InvalidDataException("Unexpected transformation matrix length: " + count);
            }
            transformationMatrix = new double[count];
            for (int i = 0; i < count; i++)
            {
                transformationMatrix[i] = reader.ReadDouble();
            }
            radius = reader.ReadDouble();
            height = reader.ReadDouble();
            cylinderIndex = reader.ReadInt32();
        }

        /// <summary>
        /// Gets the original position of Cylinder Shape via the native Core.
        /// </summary>
        /// <param name="dataModel">Current Data Model</param>
        public override void FillProperties( IntPtr dataModel )
        {
            int resultedCount = 0;
            // Seven slots: slot 1 is visibility (0 means visible), slots 2 to 4 the center, slot 5
            // the radius and slot 6 the height.
            double[] shapeState = new double[7];
            NativeMethods.OnGetProperties(dataModel, ShapeId, shapeState, ref resultedCount);
            Visibility = (shapeState[1] == 0) ? true : false;
            SuppressEvents = true;
            //Center
            LocationX = shapeState[2];
            LocationY = shapeState[3];
            LocationZ = shapeState[4];
            //Radius
            radius = shapeState[5];
            //Height
            height = shapeState[6];
            Name = GetNameOfShape(dataModel, ShapeId);
            GetBoundingBox(dataModel);
            SuppressEvents = false;
            SetPropertyList(shapeState, resultedCount); // to support Count
        }

        public static int IncrementAndGetIndex()
        {
            // The counter is incremented first and then returned, so on a fresh counter the first
            // call gives 1.
            cylinderIndex++;
            return cylinderIndex;
        }
        #endregion Method
    }
}
