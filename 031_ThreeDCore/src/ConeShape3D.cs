// System
using System;
using System.ComponentModel;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// Holds a cone given by its center, base radius, top radius and height. FillProperties,
    /// ModifyShape and Build move these values to and from the native model, and Serialize and
    /// Deserialize move them to and from a binary stream.
    /// </summary>
    public sealed class ConeShape3D : Shape3D
    {
        #region Fields
        double baseRadius;
        double topRadius;
        double height;
        /// <summary>
        /// One counter shared by every cone. Deserialize overwrites it with the saved value, so
        /// later IncrementAndGetIndex calls continue from that number.
        /// </summary>
        static int coneIndex;
        /// <summary>
        /// Twelve-value transform, captured when saving and applied by Build to a cone restored
        /// from a stream.
        /// </summary>
        double[] transformationMatrix;
        #endregion Fields

        #region Properties

        [Category( "Geometric Properties" )]
        public double BaseRadius
        {
            get { return baseRadius; }
            set
            {
                // A value is dropped only when it equals the current top radius and is zero or
                // below. Example: setting 0 while topRadius is 0 is ignored, but setting 0 while
                // topRadius is 2 is stored.
                if ( ( value == topRadius ) && ( value <= 0 ) )
                    return;

                baseRadius = value;
            }
        }

        [Category( "Geometric Properties" )]
        public double TopRadius
        {
            get { return topRadius; }
            set
            {
                // This mirrors the base radius rule but compares against BaseRadius. Setting 0
                // while BaseRadius is 0 is ignored.
                if ( ( value == BaseRadius ) && ( value <= 0 ) )
                    return;

                topRadius = value;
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

                // A height of zero or below changes neither this field nor base.Height.
                height = value;
                base.Height = value;
            }
        }

        public override ShapeType ShapeType
        {
            get { return ShapeType.Cone; }
        }

        #endregion Properties

        #region Constructor

        // Constructor for Creating Cone
        public ConeShape3D()
        { }

        public ConeShape3D( IntPtr dataModel, string shapeId )
        {
            DataModel = dataModel;
            ShapeId = shapeId;
            FillProperties( dataModel );
        }
        #endregion Constructor

        #region Method

        public override void ModifyShape( IntPtr dataModel )
        {
            // The values are location, base radius, top radius and height, in the same order as
            // native slots 5 to 7.
            double[] shapeProperties = new double[]{ LocationX, LocationY, LocationZ, BaseRadius, topRadius, height };

            IntPtr holder = ThreeDCoreMain.GetShapeModifyDataHolder( shapeProperties, shapeProperties.Length, NativeMethods.OnGet3DModelUnit(dataModel) );

            ThreeDCoreMain.AddShapeIdToHolder( holder, ShapeId );
            ModifyDataHolder( dataModel, holder );
            // The holder is released here and must not be used after this call.
            ThreeDCoreMain.FreeOperationDataHolder( holder );
        }

        public override void Build(IntPtr dataModel)
           {
                // Creation happens once. A cone that already has an id is left as it is.
                if (string.IsNullOrEmpty(ShapeId))
                {
                    // CreateCone takes the base radius, then the top radius, then the height,
                    // after the center.
                    ShapeId = ThreeDCoreMain.CreateCone(Name, dataModel, LocationX, LocationY, LocationZ, BaseRadius, TopRadius, Height);
                    DataModel = dataModel;
                    if (transformationMatrix != null)
                    {
							ThreeDCoreMain.ApplyShapeTransformation(dataModel, ShapeId, transformationMatrix, true);
                    }
                }
           }

        // To Serialize the Cone
        public override void Serialize(BinaryWriter writer)
        {
            CommonSerialize( writer );
            if (DataModel != IntPtr.Zero)
            {
                transformationMatrix = new double[12];
                // While attached to a model, the live transform replaces the matrix read at load
                // time.
                ThreeDCoreMain.GetShapeTransformation(DataModel, ShapeId, transformationMatrix);
            }
            // After the header the record is an int count (12), twelve doubles, base radius, top
            // radius, height, and then the shared index as an int.
            writer.Write(transformationMatrix.Length);
            for (int i = 0; i < transformationMatrix.Length; i++)
            {
                writer.Write(transformationMatrix[i]);
            }
            writer.Write(baseRadius);
            writer.Write(topRadius);
            writer.Write(height);
            writer.Write(coneIndex);
        }

        // To DeSerialize the Cone
        public override void Deserialize( BinaryReader reader )
        {
            CommonDeserialize( reader );
            int count = reader.ReadInt32();
            // Any matrix length other than 12 stops the load with InvalidDataException.
            if (count != 12)
            {
                throw new InvalidDataException("Unexpected transformation matrix length: " + count);
            }
            transformationMatrix = new double[count];
            for (int i = 0; i < count; i++)
            {
                transformationMatrix[i] = reader.ReadDouble();
            }
            baseRadius = reader.ReadDouble();
            topRadius = reader.ReadDouble();
            height = reader.ReadDouble();
            // Loading a cone resets the counter shared by every cone.
            coneIndex = reader.ReadInt32();
        }

        /// <summary>
        /// Gets the original position of Cone Shape via the native Core.
        /// </summary>
        /// <param name="dataModel">Current Data Model</param>
        public override void FillProperties( IntPtr dataModel )
        {
            int resultedCount = 0;
            double[] shapeState = new double[8];
            // Slot 1 is visibility (0 means visible), slots 2 to 4 the center, slots 5 and 6 the
            // base and top radius, and slot 7 the height.
            NativeMethods.OnGetProperties(dataModel, ShapeId, shapeState, ref resultedCount);
            Visibility = (shapeState[1] == 0) ? true : false;
            SuppressEvents = true;
            //Center
            LocationX = shapeState[2];
            LocationY = shapeState[3];
            LocationZ = shapeState[4];
            //Radius
            BaseRadius = shapeState[5];
            // The base radius above goes through its setter, so its equal-and-not-positive rule
            // applies. The top radius and the height are written straight to their fields.
            topRadius = shapeState[6];
            //Height
            height = shapeState[7];
            Name = GetNameOfShape(dataModel, ShapeId);
            GetBoundingBox(dataModel);
            SuppressEvents = false;
            SetPropertyList(shapeState, resultedCount); // to support Count
        }

        public static int IncrementAndGetIndex()
        {
            // Pre-increment, so on a fresh counter the first call returns 1.
            ++coneIndex;
            return coneIndex;
        }

        #endregion Method
    }
}
