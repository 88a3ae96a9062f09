using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// 3D model related
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public abstract class Model3D
    {
        private ModelAxisVector _centerAxis;
        private Point3D _centerPoint;

        /// <summary>
        /// The unit distance
        /// </summary>
        private const float UnitDistance = 1f;

        private bool _isDirty;
        private string _jsonContentType;
        private string _jsonString;

        private float _version;

        /// <summary>
        /// Gets the type of the model.
        /// </summary>
        /// <value>
        /// The type of the model.
        /// </value>
        public abstract ModelType ModelType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Model3D"/> class.
        /// </summary>
        public Model3D()
        {
            // The same constant seeds the serialized "content_type" value; deserialization
            // replaces it through the private ContentType setter.
            _jsonString = "SURFACE_MARKING_MODEL";
            // The identity state matrix is what BasePoint and GetAxisComponents pass through, so
            // it must exist before either is read.
            CurrentStateMatrix = new TransformMatrix();
            _centerAxis = new ModelAxisVector();
            _centerPoint = new Point3D();
            Unit = WelveVex.ScanDevice.Base.DistanceUnit.Millimeters;
            _jsonContentType = _jsonString;
            _isDirty = false;
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [JsonProperty("version")]
        public float Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>
        /// The type of the content.
        /// </value>
        [JsonProperty("content_type")]
        private string ContentType
        {
            get { return _jsonContentType; }
            set
            {
                _isDirty = true;
                _jsonContentType = value;
            }
        }

        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        /// <value>
        /// The type of the shape.
        /// </value>
        [JsonProperty("shape")]
        public string ShapeType
        {
            get
            {
                string result = string.Empty;
                switch (this.ModelType)
                {
                    case ModelType.Cone:
                        result = "TRUNK_CONE";
                        break;
                    case ModelType.Sphere:
                        result = "SPHERE";
                        break;
                    case ModelType.Cylinder:
                        result = "CIRCULAR_CYLINDER";
                        break;
                    case ModelType.Revolve:
                        result = "CONCAVE_EDGE_REVOLVE";
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// The base point
        /// </summary>
        public Point3D BasePoint
        {
            // Reads return the stored point passed through the current state matrix, so Move,
            // Rotate and Scale show up here without altering the stored value.
            get { return global::A.MatrixTransform.GetTransformed(_centerPoint, this.CurrentStateMatrix); }
            set { _centerPoint = value; }
        }

        /// <summary>
        /// The direction of center axis.
        /// </summary>
        public ModelAxisVector DirectionOfCenterAxis { 
            // Write-only: reads go through GetAxisComponents, which applies the state matrix.
            set { _centerAxis = value; }
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        public DistanceUnit Unit { get; set; }

        internal TransformMatrix CurrentStateMatrix { get; set; }

        /// <summary>
        /// The base point, under the name the models' own code uses.
        /// </summary>
        internal Point3D OriginPoint { get { return BasePoint; } set { BasePoint = value; } }

        /// <summary>
        /// Gets or sets the axis vector as an array of its Ui, Uj and Uk components.
        /// </summary>
        /// <value>
        /// The axis vector.
        /// </value>
        [JsonProperty("axis_vector")]
        private float[] AxisVector
        {
            get
            {
                float[] vector = new float[3];
                float ui = 0, uj = 0, uk = 0;
                // Serializes the axis after the state matrix is applied, so a saved model stores
                // the transformed direction rather than the raw one.
                this.GetAxisComponents(ref ui, ref uj, ref uk);
                vector[0] = ui;
                vector[1] = uj;
                vector[2] = uk;
                return vector;
            }
            set
            {
                float[] vector = value;
                // Arrays with fewer than three elements are ignored and keep the previous axis;
                // entries past the third are dropped.
                if (vector.Length > 2)
                {
                    _centerAxis = new ModelAxisVector();
                    _centerAxis.Ui = vector[0];
                    _centerAxis.Uj = vector[1];
                    _centerAxis.Uk = vector[2];
                    this.DirectionOfCenterAxis = _centerAxis;
                }
            }
        }

        /// <summary>
        /// Moves the model by the given offsets.
        /// </summary>
        /// <param name="dx">The DX.</param>
        /// <param name="dy">The dy.</param>
        /// <param name="dz">The dz.</param>
        public virtual void Move(float dx, float dy, float dz)
        {
            this.CurrentStateMatrix.Move(dx, dy, dz);
        }

        /// <summary>
        /// Move the 3D Model to new position without rotating it.
        /// </summary>
        /// <param name="referenceStyle">The reference style.</param>
        /// <param name="referenceLevel">The reference level.</param>
        /// <param name="refPosition">Position to which the model is to be moved</param>
        public virtual void MoveTo(ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel, Point3D refPosition)
        {
            // The offset is measured from the reference point of the current bounding box, so the
            // chosen corner or center lands exactly on refPosition.
            IxtadorPoint modelReferencePosition = Model3DUtil.FindReferenceIxtadorPoint(this, referenceStyle, referenceLevel);
            // A null reference point or null target makes this a no-op rather than a partial move.
            if (modelReferencePosition != null && refPosition != null)
            {
                float dx = refPosition.X - modelReferencePosition.X;
                float dy = refPosition.Y - modelReferencePosition.Y;
                float dz = refPosition.Z - modelReferencePosition.Z;
                this.Move(dx, dy, dz);
            }
        }

        /// <summary>
        /// Rotates about the axis through the reference position of the solid.
        /// </summary>
        /// <param name="angle">The angle.</param>
        /// <param name="rotationReferenceAxis">The rotation reference axis.</param>
        /// <param name="referenceStyle">The reference style.</param>
        /// <param name="referenceLevel">The reference level.</param>
        public virtual void Rotate(float angle, ThreeDRotationAxis rotationReferenceAxis, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel)
        {
            IxtadorPoint modelReferencePosition = Model3DUtil.FindReferenceIxtadorPoint(this, referenceStyle, referenceLevel);
            if (modelReferencePosition != null)
            {
                // Rotation composes into the state matrix about the reference point, so repeated
                // calls accumulate.
                this.CurrentStateMatrix.Rotate(angle, modelReferencePosition, rotationReferenceAxis);
            }
        }

        /// <summary>
        /// Scale the solid with respect to the reference position.
        /// </summary>
        /// <param name="scaleFactor">The scale factor.</param>
        /// <param name="referenceStyle">The reference style.</param>
        /// <param name="referenceLevel">The reference level.</param>
        public virtual void Scale(float scaleFactor, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel)
        {
            IxtadorPoint modelReferencePosition = Model3DUtil.FindReferenceIxtadorPoint(this, referenceStyle, referenceLevel);
            if (modelReferencePosition != null)
            {
                this.CurrentStateMatrix.Scale(scaleFactor, modelReferencePosition);
            }
        }

        /// <summary>
        /// Set axis components.
        /// </summary>
        /// <param name="ui">The i direction component</param>
        /// <param name="uj">The j direction component</param>
        /// <param name="uk">The k direction component</param>
        public void SetAxisComponents(float ui, float uj, float uk)
        {
            // Writes the untransformed axis; GetAxisComponents will return it after the state
            // matrix is applied.
            _centerAxis.Ui = ui;
            _centerAxis.Uj = uj;
            _centerAxis.Uk = uk;
        }

        /// <summary>
        /// Get axis components.
        /// </summary>
        /// <param name="ui">The i direction component</param>
        /// <param name="uj">The j direction component</param>
        /// <param name="uk">The k direction component</param>
        public void GetAxisComponents(ref float ui, ref float uj, ref float uk)
        {
            var centerAxisScaled = global::A.MatrixTransform.TransformVector(_centerAxis, CurrentStateMatrix);
            ui = centerAxisScaled.Ui;
            uj = centerAxisScaled.Uj;
            uk = centerAxisScaled.Uk;
        }
    }
}
