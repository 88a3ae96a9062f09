using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Util
{
	/// <summary>
	/// This class defines a box locate within a ScanObject.
	/// </summary>
	public class AlignedBoundingBox
	{
		/// <summary>
		/// Created in the constructor so Location is never null on a new box.
		/// </summary>
		private Point3D location;
		private float width;
		private float height;
		/// <summary>
		/// No unit is fixed here; callers must agree whether the angle is degrees or radians.
		/// </summary>
		private float angle;

		/// <summary>
		/// Initialize an instance of class AlignedBoundingBox
		/// </summary>
		public AlignedBoundingBox()
		{
			this.location = new Point3D();
		}

		/// <summary>
		/// Gets or sets the box location
		/// </summary>
		public Point3D Location
		{
			get
			{
				return this.location;
			}
			set
			{
				this.location = value;
			}
		}

		/// <summary>
		/// Gets or sets the box width
		/// </summary>
		public float Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}

		/// <summary>
		/// Gets or sets the box height
		/// </summary>
		public float Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle
		/// </summary>
		public float Angle
		{
			get
			{
				return this.angle;
			}
			set
			{
				this.angle = value;
			}
		}

		/// <summary>
		/// Gets or sets the center point in the local coordinates system
		/// </summary>
		public Point3D ReferencePoint
		{
			// Has no default and stays null until set, unlike Location.
			get;
			set;
		}
	}
}
