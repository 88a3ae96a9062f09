using System;
using System.ComponentModel;
using System.IO;

namespace ThreeDCore
{
    /// <summary>
    /// A sphere defined by its centre location and radius. Its stored transformation is reapplied
    /// when the shape is rebuilt from a stream.
    /// </summary>
    public sealed class SphereShape3D : Shape3D
    {
        /// <summary>
        /// This property is to get or set sphere Radius.
        /// </summary>
        [Category("Geometric Properties")]
        public double Radius
        {
            get { return this.radius; }
            set
            {
                // Non-positive radii are ignored silently. Height is updated so the cached Z
                // bounds stay centred on the location.
                if (value > 0)
                {
                    this.radius = value;
                    this.Height = value;
                }
            }
        }

        /// <summary>
        /// Gets the shape type of the Sphere shape.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Sphere; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape3D"/> class.
        /// </summary>
        public SphereShape3D()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SphereShape3D"/> class.
        /// </summary>
        /// <param name="dataModel">the DataModel.</param>
        /// <param name="shapeId">the shape Id.</param>
        public SphereShape3D(IntPtr dataModel, string shapeId)
        {
            this.DataModel = dataModel;
            this.ShapeId = shapeId;
            this.FillProperties(dataModel);
        }

        public override void ModifyShape(IntPtr dataModel)
        {
            // The modify values are absolute: centre X, Y and Z followed by the radius, in the
            // model's unit.
            double[] modificationValues = new double[4] { this.LocationX, this.LocationY, this.LocationZ, this.radius };
            IntPtr holder = ThreeDCoreMain.GetShapeModifyDataHolder(modificationValues, modificationValues.Length, NativeMethods.OnGet3DModelUnit(dataModel));
            ThreeDCoreMain.AddShapeIdToHolder(holder, this.ShapeId);
            this.ModifyDataHolder(dataModel, holder);
            // The holder is freed after ModifyDataHolder has finished with it.
            ThreeDCoreMain.FreeOperationDataHolder(holder);
        }

        /// <summary>
        /// Build the sphere shape from the DataModel.
        /// </summary>
        /// <param name="dataModel">the DataModel.</param>
        public override void Build(IntPtr dataModel)
        {
            if (string.IsNullOrEmpty(this.ShapeId))
            {
                this.ShapeId = ThreeDCoreMain.CreateSphere(this.Name, dataModel, this.LocationX, this.LocationY, this.LocationZ, this.Radius);
                if (this.transformationMatrix != null && this.transformationMatrix.Length > 0)
                {
                    // Reapplies the transformation saved by Serialize. It is null for shapes that
                    // were not deserialized, and empty when none was saved.
                    ThreeDCoreMain.ApplyShapeTransformation(dataModel, this.ShapeId, this.transformationMatrix, true);
                }
            }
        }

        /// <summary>
        /// Serialize all the paramters of Sphere Shape including Common Shape properties
        /// </summary>
        /// <param name="writer">The BinaryWriter.</param>
        public override void Serialize(BinaryWriter writer)
        {
            this.CommonSerialize(writer);
            if (this.DataModel != IntPtr.Zero)
            {
                // When bound to a model, the current 12-value transformation is fetched fresh.
                // When unbound, the array from Deserialize is written instead.
                transformationMatrix = new double[12];
                ThreeDCoreMain.GetShapeTransformation(this.DataModel, this.ShapeId, transformationMatrix);
            }

            double[] matrix = this.transformationMatrix ?? new double[0];
            writer.Write(matrix.Length);
            for (int i = 0; i < matrix.Length; i++)
            {
                writer.Write(matrix[i]);
            }

            writer.Write(this.radius);
            // The static counter shared by all spheres is saved with each shape.
            writer.Write(sphereIndex);
        }

        /// <summary>
        /// Deserialize all the paramters of Sphere Shape including Common Shape properties
        /// </summary>
        /// <param name="reader">The BinaryReader.</param>
        public override void Deserialize(BinaryReader reader)
        {
            this.CommonDeserialize(reader);
            int transMatrixLength = ReadCount(reader, sizeof(double));
            this.transformationMatrix = new double[transMatrixLength];
            for (int i = 0; i < transMatrixLength; i++)
            {
                this.transformationMatrix[i] = reader.ReadDouble();
            }

            this.radius = reader.ReadDouble();
            // Overwrites the class-wide counter, so loading a sphere affects the indices of every
            // sphere.
            sphereIndex = reader.ReadInt32();
        }

        /// <summary>
        /// This function is to get boundary presentation, Transformation, MassProperties of Sphere Shape.
        /// </summary>
        /// <param name="dataModel">The dataModel.</param>
        public override void FillProperties(IntPtr dataModel)
        {
            double[] resultPropertyList;
            int propertyListSize = 0;
            resultPropertyList = new double[6];
            NativeMethods.OnGetProperties(dataModel, this.ShapeId, resultPropertyList, ref propertyListSize);
            // A zero flag in slot 1 means visible.
            this.Visibility = resultPropertyList[1] == 0;
            // Locations read from the model must not queue movement for Move.
            this.SuppressEvents = true;
            this.LocationX = resultPropertyList[2];
            this.LocationY = resultPropertyList[3];
            this.LocationZ = resultPropertyList[4];
            this.radius = resultPropertyList[5];
            this.Name = GetNameOfShape(dataModel, this.ShapeId);
            this.GetBoundingBox(dataModel);
            this.SuppressEvents = false;
            this.SetPropertyList(resultPropertyList, propertyListSize);
        }

        /// <summary>
        /// Increments the sphere index and returns it.
        /// </summary>
        /// <returns>Returns the incremented sphere index</returns>
        public static int IncrementAndGetIndex()
        {
            sphereIndex = sphereIndex + 1;
            return sphereIndex;
        }

        /// <summary>
        /// The product is computed in long to avoid int overflow when the count is multiplied by
        /// the element size.
        /// </summary>
        private static int ReadCount(BinaryReader reader, int elementSize)
        {
            int count = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            if (count > 0 && stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }

            return count;
        }

        #region Private Members
        private double radius;
        private static int sphereIndex = 0;
        private double[] transformationMatrix;

        #endregion
    }
}
