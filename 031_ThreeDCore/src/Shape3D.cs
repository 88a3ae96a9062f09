using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ThreeDCore
{
    /// <summary>
    /// Base for all shapes. Geometry lives in the native model reached through DataModel and
    /// ShapeId. This class mirrors location, bounding box and name on the managed side, and raises
    /// ShapePropertyChange after a successful native edit.
    /// </summary>
    public abstract class Shape3D
    {

        /// <summary>
        /// Handler to be triggered when the property of the shape changes
        /// </summary>
        private EventHandler<EventArgs> shapePropertyChange;

        /// <summary>
        /// Gets the shape type of the shape.
        /// </summary>
        public abstract ShapeType ShapeType { get; }

        /// <summary>
        /// Explicit accessors forward to the private delegate so OnShapePropertyChange can read it
        /// directly.
        /// </summary>
        public event EventHandler<EventArgs> ShapePropertyChange
        {
            add
            {
                this.shapePropertyChange += value;
            }

            remove
            {
                this.shapePropertyChange -= value;
            }
        }

        /// <summary>
        /// Gets the parameters of the corresponding shape
        /// </summary>
        public Collection<double> PropertyList { get; private set; }

        /// <summary>
        /// Gets or sets the identifier of the shape.
        /// </summary>
        public string ShapeId { get; set; }

        /// <summary>
        /// Gets or sets the data model of the shape.
        /// </summary>
        protected IntPtr DataModel { get; set; }

        /// <summary>
        /// Gets the movement in X-axis direction
        /// </summary>
        public double MovementX { get; protected set; }

        /// <summary>
        /// Gets the movement in Y-axis direction
        /// </summary>
        public double MovementY { get; protected set; }

        /// <summary>
        /// Gets the movement in Z-axis direction
        /// </summary>
        public double MovementZ { get; protected set; }

        /// <summary>
        /// Gets the name of the shape
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// True to suppress the property change events
        /// </summary>
        public bool SuppressEvents { get; protected set; }

        #region Protected Member


        /// <summary>
        /// This function is to set CommonProperties
        /// </summary>
        /// <param name="writer">Takes BinaryWriter</param>
        protected void CommonSerialize(BinaryWriter writer)
        {
            // The type tag is written first but CommonDeserialize does not read it back. The
            // caller has to consume it to pick the subclass (for example through
            // CreateShapeInstanceFromType) before calling Deserialize.
            writer.Write((int)this.ShapeType);
            // A placeholder zero float is always written in this slot. CommonDeserialize reads and
            // ignores it, so both sides must keep it to stay aligned.
            float approxVolume = 0;
            writer.Write(approxVolume);
            // The name is stored as a byte count followed by UTF-16 bytes. For example, "Ab" is
            // stored as 4 followed by 4 bytes.
            byte[] name = Encoding.Unicode.GetBytes(this.Name);
            writer.Write(name.Length);
            writer.Write(name);
            writer.Write(this.LocationX);
            writer.Write(this.LocationY);
            writer.Write(this.LocationZ);
            // Field order here must match CommonDeserialize exactly: volume, name length, name, X,
            // Y, Z, visibility.
            writer.Write(this.Visibility);
        }

        /// <summary>
        /// This function is to get CommonProperties
        /// </summary>
        /// <param name="reader">Takes BinaryReader</param>
        protected void CommonDeserialize(BinaryReader reader)
        {
            float approxVolume = reader.ReadSingle();
            int nameLength = reader.ReadInt32();
            // A zero or negative length reads no bytes and leaves the name empty.
            if (nameLength > 0)
            {
                Stream stream = reader.BaseStream;
                // On a seekable stream, a length larger than the remaining bytes is rejected
                // before allocating. This keeps a corrupt length from requesting a huge buffer.
                // Non-seekable streams skip this check.
                if (stream.CanSeek && nameLength > stream.Length - stream.Position)
                {
                    throw new EndOfStreamException();
                }

                byte[] name = reader.ReadBytes(nameLength);
                this.Name = Encoding.Unicode.GetString(name);
            }
            else
            {
                this.Name = string.Empty;
            }

            // The loaded location is where the shape is built, not a move, so no Movement delta
            // is recorded for it.
            this.SuppressEvents = true;
            this.LocationX = reader.ReadDouble();
            this.LocationY = reader.ReadDouble();
            this.LocationZ = reader.ReadDouble();
            this.SuppressEvents = false;
            this.Visibility = reader.ReadBoolean();
        }

        /// <summary>
        /// Queries the native bounding box and caches it together with the extents. For example,
        /// min (0,0,1) and max (4,2,3) give length 4, width 2 and height 2.
        /// </summary>
        protected void GetBoundingBox(IntPtr dataModel)
        {
            // Rebinds the shape to this model, so later parameterless calls such as ScalShape use
            // it.
            this.DataModel = dataModel;
            double minX = 0;
            double minY = 0;
            double minZ = 0;
            double maxX = 0;
            double maxY = 0;
            double maxZ = 0;
            NativeMethods.OnGetboundingBox(dataModel, this.ShapeId, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            this.minX = minX;
            this.minY = minY;
            this.minZ = minZ;
            this.maxX = maxX;
            this.maxY = maxY;
            this.maxZ = maxZ;
            this.length = maxX - minX;
            this.width = maxY - minY;
            this.height = maxZ - minZ;
        }

        /// <summary>
        /// Sends the pending MovementX/Y/Z delta to the native model as a move operation. The delta
        /// is in the model's current unit.
        /// </summary>
        protected void Move(IntPtr dataModel)
        {
            IntPtr moveDataHolder = ThreeDCoreMain.GetMoveDataHolder(
                MovementX,
                MovementY,
                MovementZ,
                NativeMethods.OnGet3DModelUnit(dataModel));
            ThreeDCoreMain.AddShapeIdToHolder(moveDataHolder, ShapeId);

            Operation3D move = OperationFactory3D.CreateOperation(Operation3DType.Move);
            move.DataModel = dataModel;
            move.DataHolder = moveDataHolder;
            OperationResult result = move.DoOperation();

            if (result != OperationResult.OperationResultOk)
            {
                // A failure is shown to the user and not thrown, and no change event is raised.
                MessageBox.Show(result.ToString(), LocalizingResources.ErrorMsg_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            else
            {
                ShapePropertyChanged();
            }

            // The holder is freed on both success and failure, and only after the operation has
            // used it.
            ThreeDCoreMain.FreeOperationDataHolder(moveDataHolder);
            // Pending movement is cleared even on failure, so a rejected move is not retried by
            // the next Move.
            this.MovementX = 0;
            this.MovementY = 0;
            this.MovementZ = 0;
        }

        /// <summary>
        /// Runs a modify operation on a holder the caller built. The caller keeps ownership and
        /// frees the holder afterwards.
        /// </summary>
        protected void ModifyDataHolder(IntPtr dataModel, IntPtr modificationDataHolder)
        {
            Operation3D modifyShape = OperationFactory3D.CreateOperation(Operation3DType.Modify);
            modifyShape.DataModel = dataModel;
            modifyShape.DataHolder = modificationDataHolder;
            OperationResult result = modifyShape.DoOperation();

            if (result != OperationResult.OperationResultOk)
            {
                MessageBox.Show(result.ToString(), LocalizingResources.ErrorMsg_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            else
            {
                ShapePropertyChanged();
            }

            // Clears pending movement because the modify values already carry the absolute
            // location.
            this.MovementX = 0;
            this.MovementY = 0;
            this.MovementZ = 0;
        }

        /// <summary>
        /// This function is to Modify the shape
        /// </summary>
        /// <param name="dataModel">the DataHolder</param>
        public abstract void ModifyShape(IntPtr dataModel);

        /// <summary>
        /// This function is to Scale the shape
        /// </summary>
        /// <param name="xFactor">the x Factor</param>
        /// <param name="yFactor">the y Factor</param>
        /// <param name="zFactor">the z Factor</param>
        public void ScalShape(double xFactor, double yFactor, double zFactor)
        {
            // Factors scale about the centre of the bounding volume, so that centre stays fixed.
            // For example, a factor of 2 on a box spanning 0..4 gives -2..6.
            IntPtr scaleDataHolder = ThreeDCoreMain.GetScaleDataHolder(xFactor, yFactor, zFactor, BasePoint.CenterOfBoundingVolume);
            ThreeDCoreMain.AddShapeIdToHolder(scaleDataHolder, ShapeId);

            Operation3D scaleOperation = OperationFactory3D.CreateOperation(Operation3DType.Scale);
            // Uses the model remembered from the constructor or GetBoundingBox, not a parameter.
            scaleOperation.DataModel = this.DataModel;
            scaleOperation.DataHolder = scaleDataHolder;

            OperationResult result = scaleOperation.DoOperation();

            if (result != OperationResult.OperationResultOk)
            {
                MessageBox.Show(result.ToString(), LocalizingResources.ErrorMsg_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            else
            {
                ShapePropertyChanged();
            }

            ThreeDCoreMain.FreeOperationDataHolder(scaleDataHolder);
        }

        /// <summary>
        /// This function is to fill the property(which includes transformation, bounding volumes, mass Properties)
        /// of the corresponding shape.
        /// </summary>
        /// <param name="dataModel">the DataHolder</param>
        public abstract void FillProperties(IntPtr dataModel);

        /// <summary>
        /// This is to Property changed notification
        /// </summary>
        protected void ShapePropertyChanged()
        {
            this.OnShapePropertyChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Set a collection of double property from double array
        /// </summary>
        /// <param name="propertyListArray">Takes the double property Elements</param>
        protected void SetPropertyList(double[] propertyListArray, int listSize)
        {
            if (this.PropertyList == null)
            {
                this.PropertyList = new Collection<double>();
            }
            else
            {
                this.PropertyList.Clear();
            }

            for (int i = 0; i < listSize; i++)
            {
                this.PropertyList.Add(propertyListArray[i]);
            }
        }
        #endregion

        #region Private Member
        /// <summary>
        /// This function is to raise ShapePropertyChange event
        /// </summary>
        /// <param name="sender">It is an Object Reference</param>
        /// <param name="e">It is EventArgs</param>
        private void OnShapePropertyChange(object sender, EventArgs e)
        {
            // The delegate is copied to a local first so that a handler removed concurrently
            // cannot cause a null call.
            EventHandler<EventArgs> handler = this.shapePropertyChange;

            handler?.Invoke(this, e);
        }

        #region Bounding Box

        private double minX;

        private double minY;

        private double minZ;

        private double maxX;

        private double maxY;

        private double maxZ;

        [Category("Bounding Box")]
        public double MinX
        {
            get { return this.minX; }
        }

        [Category("Bounding Box")]
        public double MinY
        {
            get { return this.minY; }
        }

        [Category("Bounding Box")]
        public double MinZ
        {
            get { return this.minZ; }
        }

        [Category("Bounding Box")]
        public double MaxX
        {
            get { return this.maxX; }
        }

        [Category("Bounding Box")]
        public double MaxY
        {
            get { return this.maxY; }
        }

        [Category("Bounding Box")]
        public double MaxZ
        {
            get { return this.maxZ; }
        }

        #endregion

        #region Geometric Properties

        private double width;

        private double height;

        private double length;

        #endregion

        #region Location Properties

        private double locationX;

        [Category("Location")]
        public double LocationX
        {
            get { return this.locationX; }
            set
            {
                // The setter records the change relative to the old value, not the new absolute
                // value. For example, going from 2 to 5 sets MovementX to 3. A second set before
                // Move adds to the first: 2 to 5 to 7 leaves 5.
                double movedist = value - this.locationX;
                this.locationX = value;
                // While SuppressEvents is true (during FillProperties), the stored location
                // changes but no movement is queued for Move.
                if (!this.SuppressEvents)
                {
                    this.MovementX += movedist;
                }
            }
        }

        private double locationY;

        [Category("Location")]
        public double LocationY
        {
            get { return this.locationY; }
            set
            {
                double movedist = value - this.locationY;
                this.locationY = value;
                if (!this.SuppressEvents)
                {
                    this.MovementY += movedist;
                }
            }
        }

        private double locationZ;

        [Category("Location")]
        public double LocationZ
        {
            get { return this.locationZ; }
            set
            {
                double movedist = value - this.locationZ;
                this.locationZ = value;
                if (!this.SuppressEvents)
                {
                    this.MovementZ += movedist;
                }

                // For box, cylinder and cone, the location is the base, so Z extends upward by
                // height. For a sphere, the location is the centre and Z spans plus or minus the
                // radius. Other types keep their cached Z bounds.
                if (this.ShapeType == ShapeType.Box || this.ShapeType == ShapeType.Cylinder || this.ShapeType == ShapeType.Cone)
                {
                    this.minZ = value;
                    this.maxZ = this.height + value;
                }
                else
                {
                    if (this.ShapeType == ShapeType.Sphere)
                    {
                        // The cast is valid because only SphereShape3D reports ShapeType.Sphere.
                        this.minZ = value - ((SphereShape3D)this).Radius;
                        this.maxZ = value + ((SphereShape3D)this).Radius;
                    }
                }
            }
        }

        #endregion

        [Category("Geometric Properties")]
        public virtual double Width
        {
            get { return this.width; }
        }

        [Category("Geometric Properties")]
        public virtual double Height
        {
            get { return this.height; }
            protected set
            {
                // Box-like shapes span Z from the location upward. A sphere spans the value on
                // both sides of the location, so the value acts as a radius there.
                if (this.ShapeType == ShapeType.Box || this.ShapeType == ShapeType.Cylinder || this.ShapeType == ShapeType.Cone)
                {
                    this.height = value;
                    this.maxZ = this.locationZ + value;
                    this.minZ = this.locationZ;
                }
                else
                {
                    if (this.ShapeType == ShapeType.Sphere)
                    {
                        this.maxZ = this.locationZ + value;
                        this.minZ = this.locationZ - value;
                    }
                }
            }
        }

        [Category("Geometric Properties")]
        public virtual double Length
        {
            get { return this.length; }
        }

        /// <summary>
        /// Fixed limits: 100 in inch mode and 2540 in millimetre mode, which equal 100 inches.
        /// </summary>
        public static float MaximumDimensionsInchMode
        {
            get { return 100; }
        }

        public static float MaximumDimensionsMillimeterMode
        {
            get { return 2540; }
        }

        public static float MaxLocationLimitInchMode
        {
            get { return 100; }
        }

        public static float MaxLocationLimitMillimeterMode
        {
            get { return 2540; }
        }

        public bool Visibility { get; set; }

        private const int MaxPropertySize = 50;

        #endregion

        #region Public Methods

        /// <summary>
        /// This function is to build the shape from the created shapes
        /// </summary>
        /// <param name="dataModel">the dataModel</param>
        public abstract void Build(IntPtr dataModel);

        /// <summary>
        /// This function is to Serialize the shape
        /// </summary>
        /// <param name="writer">Takes BinaryWriter</param>
        public abstract void Serialize(BinaryWriter writer);

        /// <summary>
        /// This function is to Deserialize the shape
        /// </summary>
        /// <param name="reader">Takes BinaryReader</param>
        public abstract void Deserialize(BinaryReader reader);

        /// <summary>
        /// This function is to change the name of the shape.
        /// </summary>
        /// <param name="dataModel">the dataModel</param>
        /// <param name="name">the new name of the shape</param>
        public void ChangeName(IntPtr dataModel, string name)
        {
            // Renaming to the same name does nothing and raises no event. Name must not be null
            // here.
            if (!this.Name.Equals(name))
            {
                // The native model is updated first. The managed name and the event follow only
                // after that call returns.
                SetNameOfShape(dataModel, this.ShapeId, name);
                this.Name = name;
                ShapePropertyChanged();
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// This function is to create shape instance from shape type
        /// </summary>
        /// <param name="shapeType">This takes the shape type to create the instance</param>
        /// <returns>Returns the created shape instance</returns>
        public static Shape3D CreateShapeInstanceFromType(ShapeType shapeType)
        {
            // Unknown types return null, so callers must check the result before using it.
            switch (shapeType)
            {
                case ShapeType.Box:
                    return new BoxShape3D();

                case ShapeType.GeneralShape:
                    return new GeneralShape3D();

                case ShapeType.Sphere:
                    return new SphereShape3D();

                case ShapeType.Cone:
                    return new ConeShape3D();

                case ShapeType.Cylinder:
                    return new CylinderShape3D();

                case ShapeType.CompoundShape:
                    return new CompoundShape3D();

                case ShapeType.TwoDExtrude:
                    return new TwoDExtrudeShape3D();

                case ShapeType.Mesh:
                    return new MeshShape3D();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Get the shape type
        /// </summary>
        /// <param name="dataModel">the DataHolder</param>
        /// <param name="shapeId">the shape ID</param>
        /// <returns>shape type</returns>
        public static ShapeType GetShapeType(IntPtr dataModel, string shapeId)
        {
            return (ShapeType)NativeMethods.OnGetShapeType(dataModel, shapeId);
        }

        /// <summary>
        /// Gets name of the given shape
        /// </summary>
        /// <param name="dataModel">the DataHolder</param>
        /// <param name="shapeId">the shape ID</param>
        public static string GetNameOfShape(IntPtr dataModel, string shapeId)
        {
            // The native string is copied into managed memory before it is freed. Swapping these
            // two lines would read freed memory.
            IntPtr namePtr = NativeMethods.OnGetNameOfShape(dataModel, shapeId);
            string name = Marshal.PtrToStringAnsi(namePtr);
            NativeMethods.FreeString(namePtr);
            return name;
        }

        /// <summary>
        /// Changes name of the given shape
        /// </summary>
        /// <param name="dataModel">The DataModel</param>
        /// <param name="shapeId">Identity of the shape</param>
        /// <param name="name">New Name of the shape</param>
        public static void SetNameOfShape(IntPtr dataModel, string shapeId, string name)
        {
            NativeMethods.OnSetNameOfShape(dataModel, shapeId, name);
        }
        #endregion
    }
}
