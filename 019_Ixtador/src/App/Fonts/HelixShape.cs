using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Shapes;
namespace App.Fonts
{
    /// <summary>
    /// Object Model to store Helix information
    /// </summary>
	internal sealed class HelixShape : LorderiaDxfShape
	{
		#region Other fields and properties
        /// <summary>
        /// Data holder for a helix entity. No geometry is derived from these values here.
        /// </summary>
        private IxtadorPoint axis;
        private IxtadorPoint base_point;
        private float radius = 0;
        private float ending_angle = 0;
        private float turns = 0;
        private float turn_height = 0;
        private float taper_angle = 0;
        private float twist = 0;
        private int number_of_steps = 0;
        private int number_of_spline_seg = 0;
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor for Helix, set type of shape
		/// </summary>
		public HelixShape()
		{
			// Axis and base point start as new points so readers can set their coordinates without
			// null checks.
			SetShapeType(DxfShapeType.Helix);
            axis = new IxtadorPoint();
            base_point = new IxtadorPoint();
		}
		#endregion

		#region Properties
        /// <summary>
        /// Gets axis vector.
        /// </summary>
        public IxtadorPoint Axis
        {
            // There is no setter, so callers change the axis in place through the returned point.
            get
            {
                return axis;
            }
        }

        /// <summary>
        /// Gets and sets base point for Helix.
        /// </summary>
        public IxtadorPoint BasePoint
        {
            get
            {
                return base_point;
            }
            set
            {
                base_point = value;
            }
        }

        /// <summary>
        /// Gets and sets radius of Helix.
        /// </summary>
        public float Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        /// <summary>
        /// Gets and sets starting angle of Helix.
        /// </summary>
        public float StartingAngle
        {
            get
            {
                return ending_angle;
            }
            set
            {
                ending_angle = value;
            }
        }

        /// <summary>
        /// Gets and sets number of turns of Helix.
        /// </summary>
        public float Turns
        {
            get
            {
                return turns;
            }
            set
            {
                turns = value;
            }
        }

        /// <summary>
        /// Gets and sets spacing between successive turns of Helix.
        /// </summary>
        public float TurnHeight
        {
            get
            {
                return turn_height;
            }
            set
            {
                turn_height = value;
            }
        }

        /// <summary>
        /// Gets and sets taper angle of Helix.
        /// </summary>
        public float TaperAngle
        {
            get
            {
                return taper_angle;
            }
            set
            {
                taper_angle = value;
            }
        }

        /// <summary>
        /// Gets and sets twist of Helix.
        /// </summary>
        public float Twist
        {
            get
            {
                return twist;
            }
            set
            {
                twist = value;
            }
        }

        /// <summary>
        /// Gets and sets number of steps of Helix.
        /// </summary>
        public int NoOfSteps
        {
            get
            {
                return number_of_steps;
            }
            set
            {
                number_of_steps = value;
            }
        }

        /// <summary>
        /// Gets and sets number of spline segments of Helix.
        /// </summary>
        public int NoOfSplineSeg
        {
            get
            {
                return number_of_spline_seg;
            }
            set
            {
                number_of_spline_seg = value;
            }
        }
		#endregion
	}
}
