using WelveVex.Extension.SMAPI.Surfacecheck.ToRemove;
using WelveVex.Extension.SMAPI.Viewer;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.Base.CanonicalApi;
using WelveVex.ScanDevice.Viewer;
using Renbetix.Math.Plane;
using Ixtador.Framework.Shapes;
using Kitware.VTK;
using Newtonsoft.Json;
using System;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
	/// <summary>
	/// Base class for 3D model objects
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class Model3D
	{
		private ModelAxisVector axis;
		private Point3D m_vBasePoint;
		/// <summary>
		/// 1.0f
		/// </summary>
		private const float m_fVersion = 1.0f;
		private string m_s3DModelContentType;
		private string m_s3DModelType;
		private float m_piVersion;
		private DistanceUnit m_model3DUnit;
		private ModelStateMatrix m_mModelStateMatrix;
		/// <summary>
		/// Model type
		/// </summary>
		public abstract ModelType ModelType { get; }
		/// <summary>
		/// Creates a Model3D
		/// </summary>
		public Model3D()
		{
			m_s3DModelType = Model.MODEL_TYPE;
			m_mModelStateMatrix = new ModelStateMatrix();
			axis = new ModelAxisVector();
			m_vBasePoint = new Point3D();
			m_piVersion = m_fVersion;
			// Content type starts equal to the model type string. Deserialization can overwrite
			// it.
			m_s3DModelContentType = m_s3DModelType;
		}
		/// <summary>
		/// Version
		/// </summary>
		[JsonProperty(PropertyName = "version")]
		public float Version
		{
			get { return m_piVersion; }
			set { m_piVersion = value; }
		}
		/// <summary>
		/// Private, but still written and read as "content_type" because it carries JsonProperty
		/// under opt-in serialization.
		/// </summary>
		[JsonProperty(PropertyName = "content_type")]
		private string _ModelContentType
		{
			get { return m_s3DModelContentType; }
			set { m_s3DModelContentType = value; }
		}
		/// <summary>
		/// Base model3D shape-type string
		/// </summary>
		[JsonProperty(PropertyName = "shape")]
		public string ShapeType
		{
			get
			{
				// Any ModelType not listed below yields an empty shape name.
				string _hapeName = string.Empty;
				switch (ModelType)
				{
					case ModelType.Cone: _hapeName = ModelType3DCone.TYPENAME; break;
					case ModelType.Sphere: _hapeName = ModelType3DSphere.TYPENAME; break;
					case ModelType.Cylinder: _hapeName = ModelType3DCylinder.TYPENAME; break;
					case ModelType.Revolve: _hapeName = ModelType3DRevolve.TYPENAME; break;
				}
				return _hapeName;
			}
		}
		/// <summary>
		/// Get or set the base point
		/// </summary>
		public Point3D BasePoint
		{
			// The getter applies the current state matrix, but the setter stores the value
			// untransformed. A point that is set and then read back after a Move or Rotate comes
			// back transformed.
			get { return m_vBasePoint.GetPoint3D(CurrentStateMatrix); }
			set { m_vBasePoint = value; }
		}
		/// <summary>
		/// Get or set the components of the center axis vector
		/// </summary>
		[JsonProperty(PropertyName = "axis_vector")]
		private float[] DirectionOfCenterAxisVector
		{
			get
			{
				float[] _ixedValues = new float[SMAPIS3DConstant.VECTOR_AXIS3D];
				float ui = 0.0f, uj = 0.0f, uk = 0.0f;
				GetAxisComponents(ref ui, ref uj, ref uk);
				_ixedValues[SMAPIS3DConstant.I] = (float)ui;
				_ixedValues[SMAPIS3DConstant.J] = (float)uj;
				_ixedValues[SMAPIS3DConstant.K] = (float)uk;
				return _ixedValues;
			}
			set
			{
				float[] _values = value;
				if (_values.Length >= SMAPIS3DConstant.VECTOR_AXIS3D)
				{
					axis = new ModelAxisVector();
					axis.Ui = (float)_values[SMAPIS3DConstant.I];
					axis.Uj = (float)_values[SMAPIS3DConstant.J];
					axis.Uk = (float)_values[SMAPIS3DConstant.K];
					DirectionOfCenterAxis = axis;
				}
			}

		}
		/// <summary>
		/// Set the model3D's axis
		/// </summary>
		public ModelAxisVector DirectionOfCenterAxis
		{
			set { axis = value; }
		}

		/// <summary>
		/// Unit of the value of the base point, model radius, and height.
		/// </summary>
		public DistanceUnit Unit
		{
			get { return m_model3DUnit; }
			set { m_model3DUnit = value; }
		}
		/// <summary>
		/// Used to get or set the current state's matrix object
		/// </summary>
		internal ModelStateMatrix CurrentStateMatrix
		{
			get { return m_mModelStateMatrix; }
			set { m_mModelStateMatrix = value; }
		}
		/// <summary>
		/// Move the model.
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="dz"></param>
		public virtual void Move(float dx, float dy, float dz)
		{
			// Translations accumulate in the state matrix. The stored base point and axis stay as
			// they were set.
			this.CurrentStateMatrix.Translate(dx, dy, dz);
		}

		/// <summary>
		///  Move the model to the specified position.
		/// </summary>
		/// <param name="referenceStyle"></param>
		/// <param name="referenceLevel"></param>
		/// <param name="refPosition"></param>
		public virtual void MoveTo(ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel, Point3D refPosition)
		{
			// Finds the point for the chosen reference style and level, then moves by its offset
			// to refPosition so that point lands there. For example, a reference point of (10, 0,
			// 5) and a target of (12, 3, 5) give Move(2, 3, 0). If either point is null, the model
			// is left unchanged.
			IxtadorPoint _PointLevel = Model3DUtil.ApplyTransform(this, referenceStyle, referenceLevel);
			if (_PointLevel != null)
			{
				if (refPosition != null)
				{
					float _dx = refPosition.X - _PointLevel.X;
					float _dy = refPosition.Y - _PointLevel.Y;
					float _dz = refPosition.Z - _PointLevel.Z;

					Move(_dx, _dy, _dz);
				}
			}
		}
		/// <summary>
		/// Rotates the model based on a specified axis and angle.
		/// </summary>
		/// <param name="angle"></param>
		/// <param name="rotationReferenceAxis"></param>
		/// <param name="referenceLevel"></param>
		/// <param name="referenceStyle"></param>
		public virtual void Rotate(float angle, ThreeDRotationAxis rotationReferenceAxis, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel)
		{
			IxtadorPoint _PointLevel = Model3DUtil.ApplyTransform(this, referenceStyle, referenceLevel);
			if (_PointLevel != null)
			{
				// Rotates about the reference point rather than the origin. When no reference
				// point is found, nothing rotates.
				CurrentStateMatrix.RotateWXYZ(angle, _PointLevel, rotationReferenceAxis);
			}
		}
		/// <summary>
		/// Performs a scaling operation on the model.
		/// </summary>
		/// <param name="scaleFactor"></param>
		/// <param name="referenceStyle"></param>
		/// <param name="referenceLevel"></param>
		public virtual void Scale(float scaleFactor, ReferencePositionType referenceStyle, ReferenceLevelType referenceLevel)
		{
			IxtadorPoint _PointLevel = Model3DUtil.ApplyTransform(this, referenceStyle, referenceLevel);
			if (_PointLevel != null)
			{
				// Scales about the reference point, so that point stays fixed. When no reference
				// point is found, nothing scales.
				CurrentStateMatrix.Scale(scaleFactor, _PointLevel);
			}
		}
		/// <summary>
		/// Set the directional components of height axis 
		/// </summary>
		/// <param name="ui"></param>
		/// <param name="uj"></param>
		/// <param name="uk"></param>
		public void SetAxisComponents(float ui, float uj, float uk)
		{
			// Writes the untransformed axis. Transforms already held in the state matrix still
			// apply when it is read.
			axis.Ui = ui;
			axis.Uj = uj;
			axis.Uk = uk;
		}
		/// <summary>
		/// Set the directional components of height axis and return as reference. 
		/// </summary>
		/// <param name="ui"></param>
		/// <param name="uj"></param>
		/// <param name="uk"></param>
		public void GetAxisComponents(ref float ui, ref float uj, ref float uk)
		{
			// Reads the axis through the state matrix, so after Rotate the components differ from
			// those passed to SetAxisComponents.
			ModelAxisVector _axis = axis.GetAxisVector(this.CurrentStateMatrix);

			ui = _axis.Ui;
			uj = _axis.Uj;
			uk = _axis.Uk;
		}
	}
}
