using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Represents a details for use with Path optimization
    /// </summary>
    public class PathOptimizerShapeDetail
    {
        /// <summary>
        /// StartPoint
        /// </summary>
        private IxtadorPoint startPoint;

        /// <summary>
        /// EndPoint
        /// </summary>
        private IxtadorPoint endPoint;

        /// <summary>
        /// Shape
        /// </summary>
        private IxtadorShape shape;

        /// <summary>
        /// LowerLeft
        /// </summary>
        private IxtadorPoint lowerLeft;

        /// <summary>
        /// UpperRight
        /// </summary>
        private IxtadorPoint upperRight;

        /// <summary>
        /// Initializes a new instance of the PathOptimizerShapeDetail class with the specified shape, starting point, end point, and flag to indicate whether the shape can be reversed when doing the optimisation.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="shapeCanReversible">A flag to indicate whether the shape can be reversed when doing the optimisation</param>
        public PathOptimizerShapeDetail(IxtadorShape shape, IxtadorPoint startPoint, IxtadorPoint endPoint, bool shapeCanReversible)
        {
            // Stores the references as given; nothing is copied and no argument is checked.
            this.shape = shape;
            this.startPoint = startPoint;
            this.endPoint = endPoint;
            this.ShapeCanReversible = shapeCanReversible;
        }

        /// <summary>
        /// Initializes a new instance of the PathOptimizerShapeDetail class.
        /// </summary>
        public PathOptimizerShapeDetail()
        {
        }

        /// <summary>
        /// Gets or sets the can reversible.
        /// </summary>
        /// <value>
        /// The can reversible.
        /// </value>
        public bool ShapeCanReversible
        {
            // Whether the path ordering may run this shape from end to start.
            get;
            set;
        }

        /// <summary>
        /// Set when the ordering has chosen to run the shape backwards; nothing in this class sets
        /// it, and nothing here swaps StartPoint and EndPoint.
        /// </summary>
        public bool ShapeReversed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the StartPoint.
        /// </summary>
        /// <value>
        /// The start point.
        /// </value>
        public IxtadorPoint StartPoint
        {
            get { return this.startPoint; }
            set { this.startPoint = value; }
        }

        /// <summary>
        /// Gets or sets the EndPoint.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public IxtadorPoint EndPoint
        {
            get { return this.endPoint; }
            set { this.endPoint = value; }
        }

        /// <summary>
        /// Gets or sets the Shape.
        /// </summary>
        /// <value>
        /// The shape.
        /// </value>
        public IxtadorShape Shape
        {
            get { return this.shape; }
            set { this.shape = value; }
        }

        /// <summary>
        /// The names the directional optimizer gives the start and end point, the shape and
        /// whether it may be reversed.
        /// </summary>
        public IxtadorPoint FirstPoint { get { return this.startPoint; } set { this.startPoint = value; } }
        public IxtadorPoint LastPoint { get { return this.endPoint; } set { this.endPoint = value; } }
        public IxtadorShape ShapeForProcessing { get { return this.shape; } set { this.shape = value; } }
        public bool Reversible { get { return ShapeCanReversible; } set { ShapeCanReversible = value; } }

        /// <summary>
        /// Gets or sets the LowerLeft.
        /// </summary>
        /// <value>
        /// The lower left.
        /// </value>
        public IxtadorPoint LowerLeft
        {
            // Bounds are never set by a constructor and stay unset until a caller assigns them.
            get { return this.lowerLeft; }
            set { this.lowerLeft = value; }
        }

        /// <summary>
        /// Gets or sets the UpperRight.
        /// </summary>
        /// <value>
        /// The upper right.
        /// </value>
        public IxtadorPoint UpperRight
        {
            get { return this.upperRight; }
            set { this.upperRight = value; }
        }

        /// <summary>
        /// The shape's extent across the sort, from its low to its high side (the SMAPI
        /// directional optimizer records them).
        /// </summary>
        public float MinimumOptimizationDimension { get; set; }

        public float MaximumOptimizationDimension { get; set; }
    }
}
