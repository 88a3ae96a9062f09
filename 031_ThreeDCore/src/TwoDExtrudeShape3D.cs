/*
 * Represents an extruded shape made from one or more base polylines and an extrude height, and
 * moves it between the native model and a binary stream. FillProperties reads the location, height
 * and polylines of a shape already in a model. Serialize writes the common properties, a
 * transformation, the polylines and the height, and Deserialize reads them back in the same order.
 * Build then recreates a deserialized shape in a model and reapplies any saved transformation.
 * ModifyShape pushes an edited location and height back through a Modify operation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Ixtador.Framework.Shapes;
using System.Runtime.InteropServices;

namespace ThreeDCore
{
    public class TwoDExtrudeShape3D : Shape3D
    {
        /// <summary>
        /// This property is to get or set extrude height.
        /// </summary>
        [Category("Geometric Properties")]
        public double ExtrudeHeight
        {
            get
            {
                return this.extrudeHight;
            }

            set
            {
                this.extrudeHight = value;
            }
        }

        /// <summary>
        /// This property is to get or set base point.
        /// </summary>
        [Category("Geometric Properties")]
        public IxtadorPoint BasePoint
        {
            get
            {
                return this.basePoint;
            }

            set
            {
                // The base point is not serialized: FillProperties sets it to the location and
                // Deserialize resets it to a default point.
                this.basePoint = value;
            }
        }

        /// <summary>
        /// Gets the shape type of the TwoDExtrude shape.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.TwoDExtrude; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoDExtrudeShape3D"/> class.
        /// </summary>
        public TwoDExtrudeShape3D()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoDExtrudeShape3D"/> class.
        /// </summary>
        /// <param name="dataModel">the DataModel.</param>
        /// <param name="shapeId">the shape Id.</param>
        public TwoDExtrudeShape3D(IntPtr dataModel, string shapeId)
        {
            this.DataModel = dataModel;
            this.ShapeId = shapeId;
            this.FillProperties(dataModel);
        }

        /// <summary>
        /// Build the TwoDExtrude shape from the DataModel.
        /// </summary>
        /// <param name="dataModel">the DataModel.</param>
        public override void Build(IntPtr dataModel)
        {
            // Only a shape without an id is created, so shapes already in a model, such as those
            // loaded by the constructor, are left untouched.
            if (string.IsNullOrEmpty(this.ShapeId))
            {
                this.DataModel = dataModel;
                // Exactly one polyline goes through Create2DExtrude with a flat buffer. Zero or
                // several polylines go through CreateExtrudeForCharacter with the whole list.
                if (this.basePolylineList.Count == 1)
                {
                    var basePolyline = this.basePolylineList[0];
                    // Points are flattened to x, y, z triples, with point i filling slots 3i to
                    // 3i+2. A 4-point polyline therefore needs 12 doubles, and the native call is
                    // given the point count (4), not the buffer length.
                    double[] polylineBuffer = new double[basePolyline.Length * 3];
                    for (int i = 0; i < basePolyline.Length; i++)
                    {
                        IxtadorPoint pt = basePolyline[i];
                        polylineBuffer[3 * i] = pt.X;
                        polylineBuffer[(3 * i) + 1] = pt.Y;
                        polylineBuffer[(3 * i) + 2] = pt.Z;
                    }

                    this.ShapeId = ThreeDCoreMain.Create2DExtrude(this.Name, dataModel, polylineBuffer, basePolyline.Length, extrudeHight, this.LocationX, this.LocationY, this.LocationZ);
                    // The matrix stays null until Serialize or Deserialize assigns it. After
                    // Deserialize it is always an array, possibly of length zero.
                    if (this.transformationMatrix != null)
                    {
                        ThreeDCoreMain.ApplyShapeTransformation(dataModel, this.ShapeId, this.transformationMatrix, true);
                    }
                }
                else
                {
                    this.ShapeId = ThreeDCoreMain.CreateExtrudeForCharacter(this.basePolylineList, extrudeHight, dataModel, this.Name, this.LocationX, this.LocationY, this.LocationZ);
                    if (this.transformationMatrix != null)
                    {
                        ThreeDCoreMain.ApplyShapeTransformation(dataModel, this.ShapeId, this.transformationMatrix, true);
                    }
                }
            }
        }

        /// <summary>
        /// Deserialize all the paramters of TwoDExtrude Shape including Common Shape properties
        /// </summary>
        /// <param name="reader">The BinaryReader.</param>
        public override void Deserialize(BinaryReader reader)
        {
            this.CommonDeserialize(reader);
            // The reads mirror Serialize: the transformation count and its doubles, the polyline
            // count, each polyline's point count and coordinates, and then the extrude height.
            int transMatrixLength = ReadCount(reader, sizeof(double));
            this.transformationMatrix = new double[transMatrixLength];
            for (int i = 0; i < transMatrixLength; i++)
            {
                this.transformationMatrix[i] = reader.ReadDouble();
            }

            // Each polyline takes at least its own 4-byte count, so sizeof(int) is the smallest
            // per-entry size that can be checked against the remaining bytes.
            int basePolylineListLength = ReadCount(reader, sizeof(int));
            this.basePolylineList = new List<IxtadorPoint[]>();

            for (int i = 0; i < basePolylineListLength; i++)
            {
                // Each point is three 4-byte singles, or 12 bytes, so a count of 10 needs at least
                // 120 bytes left in a seekable stream.
                int basePolylineLength = ReadCount(reader, 3 * sizeof(float));

                this.basePolylineList.Add(new IxtadorPoint[basePolylineLength]);

                for (int j = 0; j < basePolylineLength; j++)
                {
                    double x = reader.ReadSingle();
                    double y = reader.ReadSingle();
                    double z = reader.ReadSingle();
                    this.basePolylineList[i][j] = new IxtadorPoint((float)x, (float)y, (float)z);
                }
            }

            this.extrudeHight = reader.ReadDouble();
            this.basePoint = new IxtadorPoint();
        }

        /// <summary>
        /// This function is to get boundary presentation, Transformation, MassProperties of TwoDExtrude Shape.
        /// </summary>
        /// <param name="dataModel">The dataModel.</param>
        public override void FillProperties(IntPtr dataModel)
        {
            double[] resultPropertyList;
            int propertyListSize = 0;
            // Slots read here: 1 is the visibility flag (zero means visible), 2 to 4 are the
            // location, 5 is the extrude height and 6 is the polyline count.
            resultPropertyList = new double[8];
            NativeMethods.OnGetProperties(dataModel, this.ShapeId, resultPropertyList, ref propertyListSize);
            this.Visibility = resultPropertyList[1] == 0;
            // With events suppressed, the location assignments below set the position without
            // adding to the pending MovementX, MovementY and MovementZ.
            this.SuppressEvents = true;
            this.LocationX = resultPropertyList[2];
            this.LocationY = resultPropertyList[3];
            this.LocationZ = resultPropertyList[4];
            this.extrudeHight = resultPropertyList[5];
            int numberOfPolylines = (int)resultPropertyList[6];
            this.basePoint = new IxtadorPoint((float)this.LocationX, (float)this.LocationY, (float)this.LocationZ);

            int[] polylineLengthArray = new int[numberOfPolylines];

            // The lengths are fetched first so each unmanaged buffer can be sized before the
            // native call fills in the coordinates.
            NativeMethods.GetBasePolylineLengthArrayOfExtrude(dataModel, this.ShapeId, polylineLengthArray, numberOfPolylines);

            IntPtr[] polylinePtrArray = new IntPtr[numberOfPolylines];

            for (int i = 0; i < numberOfPolylines; i++)
            {
                int polylineLength = polylineLengthArray[i];
                // Each point takes three doubles, so a 5-point polyline gets 5 * 3 * 8 = 120
                // bytes.
                IntPtr polylinePtr = Marshal.AllocCoTaskMem(sizeof(double) * polylineLength * 3);
                polylinePtrArray[i] = polylinePtr;
            }

            NativeMethods.GetBasePolylineOfExtrude(dataModel, this.ShapeId, polylinePtrArray, polylineLengthArray, numberOfPolylines);

            this.basePolylineList = new List<IxtadorPoint[]>();

            for (int i = 0; i < numberOfPolylines; i++)
            {
                int polylineLength = polylineLengthArray[i];
                double[] buffer = new double[polylineLength * 3];
                Marshal.Copy(polylinePtrArray[i], buffer, 0, polylineLength * 3);
                // Each buffer is freed right after its copy, because the managed array now holds
                // the data.
                Marshal.FreeCoTaskMem(polylinePtrArray[i]);

                IxtadorPoint[] polyline = new IxtadorPoint[polylineLength];
                for (int j = 0; j < polylineLength; j++)
                {
                    IxtadorPoint point = new IxtadorPoint((float)buffer[3 * j], (float)buffer[(3 * j) + 1], (float)buffer[(3 * j) + 2]);
                    polyline[j] = point;
                }

                this.basePolylineList.Add(polyline);
            }

            this.Name = GetNameOfShape(dataModel, this.ShapeId);
            this.GetBoundingBox(dataModel);
            // Events are enabled again only after the location, polylines and bounding box are all
            // loaded.
            this.SuppressEvents = false;
            // Only the first propertyListSize entries reported by the native call are kept in
            // PropertyList.
            this.SetPropertyList(resultPropertyList, propertyListSize);
        }

        public override void ModifyShape(IntPtr dataModel)
        {
            // The values are sent in the order location X, Y, Z and then height, along with the
            // model's unit, in the holder that the Modify operation reads.
            double[] modificationValues = new double[4] { this.LocationX, this.LocationY, this.LocationZ, this.extrudeHight };
            IntPtr holder = ThreeDCoreMain.GetShapeModifyDataHolder(modificationValues, modificationValues.Length, NativeMethods.OnGet3DModelUnit(dataModel));
            ThreeDCoreMain.AddShapeIdToHolder(holder, this.ShapeId);
            this.ModifyDataHolder(dataModel, holder);
            // ModifyDataHolder has already run the operation, raised ShapePropertyChange on
            // success and reset the movement values, so the holder is no longer needed.
            ThreeDCoreMain.FreeOperationDataHolder(holder);
        }

        /// <summary>
        /// Serialize all the paramters of TwoDExtrude Shape including Common Shape properties
        /// </summary>
        /// <param name="writer">The BinaryWriter.</param>
        public override void Serialize(BinaryWriter writer)
        {
            this.CommonSerialize(writer);

            // With a model bound, the live transformation of 12 doubles is fetched. Otherwise the
            // matrix last read or fetched is written.
            if (this.DataModel != IntPtr.Zero)
            {
                transformationMatrix = new double[12];

                ThreeDCoreMain.GetShapeTransformation(this.DataModel, this.ShapeId, transformationMatrix);
            }

            writer.Write(this.transformationMatrix.Length);

            for (int i = 0; i < this.transformationMatrix.Length; i++)
            {
                writer.Write(this.transformationMatrix[i]);
            }

            // Layout: the polyline count, then for each polyline its point count followed by X, Y
            // and Z for each point, the layout Deserialize reads back.
            writer.Write(this.basePolylineList.Count);

            for (int i = 0; i < this.basePolylineList.Count; i++)
            {
                IxtadorPoint[] polyline = this.basePolylineList[i];
                writer.Write(polyline.Length);

                for (int j = 0; j < polyline.Length; j++)
                {
                    IxtadorPoint point = polyline[j];
                    writer.Write(point.X);
                    writer.Write(point.Y);
                    writer.Write(point.Z);
                }
            }

            writer.Write(this.extrudeHight);
        }

        /// <summary>
        /// Increments the extrude shape index and returns it.
        /// </summary>
        /// <returns>Returns the incremented extrude shape index</returns>
        public static int IncrementAndGetIndex()
        {
            // The counter is static and shared by every instance, starting at 0, so the first call
            // returns 1 and each later call returns one more.
            extrudeShapeIndex = extrudeShapeIndex + 1;
            return extrudeShapeIndex;
        }

        private static int ReadCount(BinaryReader reader, int elementSize)
        {
            int count = reader.ReadInt32();
            Stream stream = reader.BaseStream;
            // A positive count is rejected when its data cannot fit in the rest of a seekable
            // stream, before any array is allocated. The long cast keeps the product from
            // overflowing: 300,000,000 * 12 would overflow an int.
            if (count > 0 && stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
            {
                throw new EndOfStreamException();
            }

            return count;
        }

        #region Private Members
        private double extrudeHight;
        /// <summary>
        /// Each array is one polyline, and the number of arrays decides which native create call
        /// Build uses.
        /// </summary>
        private List<IxtadorPoint[]> basePolylineList;
        private IxtadorPoint basePoint;
        private double[] transformationMatrix;
        private static int extrudeShapeIndex = 0;
        #endregion
    }
}
