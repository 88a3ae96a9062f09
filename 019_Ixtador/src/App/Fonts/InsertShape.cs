using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Shapes;
namespace App.Fonts
{
	/// <summary>
	/// Class to resemble IxtadorShape Object Model.
    /// This class has following variables
    /// 1. name
    /// 2. point
    ///    a. Ixtador.Framework.Shapes	.IxtadorPoint
    /// 3. ScalingX, ScalingY, Rotation and Opacity
	/// </summary>
	internal sealed class InsertShape : LorderiaDxfShape
	{
        /// <summary>
        /// Block reference: block name, insertion point, X/Y scale and rotation, together with the
        /// block's shapes and base point used by ApplyTransform.
        /// </summary>
        private string name;
        private IxtadorPoint point;
        private float scalingX;
        private float scalingY;
        private float scalingZ;
        private float rotation;
        private float opacity;
        private IxtadorGroup blockDefinitionShape;
        private IxtadorPoint blockBasePoint;

		/// <summary>
		/// Constructor to initialize
		/// Set type of shape
		/// </summary>
		public InsertShape()
		{
			SetShapeType(DxfShapeType.Insert);
			point = new IxtadorPoint();
            blockBasePoint = new IxtadorPoint();
			// set defaults
			scalingX = 1.0f;
			scalingY = 1.0f;
			rotation = 0.0f;
		}

        /// <summary>
        /// Gets and sets name of the block.
        /// </summary>
        public string BlockName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gets and sets scalingX.
        /// </summary>
        public float ScalingX
        {
            get
            {
                return scalingX;
            }
            set
            {
                scalingX = value;
            }
        }

        /// <summary>
        /// Gets and sets scalingY.
        /// </summary>
        public float ScalingY
        {
            get
            {
                return scalingY;
            }
            set
            {
                scalingY = value;
            }
        }

        /// <summary>
        /// Sets the rotation of the inserting block and gets the rotation applied to it.
        /// </summary>
        public float Rotation
        {
            set
            {
                rotation = value;
            }
            get
            {
                return rotation;
            }
        }

        /// <summary>
        /// Gets and sets the scale along Z.
        /// </summary>
        public float ScaleZ
        {
            get { return scalingZ; }
            set { scalingZ = value; }
        }

        /// <summary>
        /// Gets location of insert.
        /// </summary>
        public IxtadorPoint Location
        {
            get
            {
                return point;
            }
        }

        /// <summary>
        /// Sets shapes of inserting block.
        /// </summary>
        /// <param name="blockDef">The block boundary to be set</param>
        public void SetBlockGroup(IxtadorGroup blockDef)
        {
            blockDefinitionShape = blockDef;
        }

        /// <summary>
        /// Sets base point of the block boundary.
        /// </summary>
        /// <param name="BasePoint">The point to be set as the Base Point</param>
        public void SetBlockOrigin(IxtadorPoint BasePoint)
        {
            // Stores a clone, so later changes to the caller's point do not move the base point.
            blockBasePoint = BasePoint.Clone();
        }

        /// <summary>
        /// Transforms the block boundary on which it has been called.
        /// </summary>
        public void ApplyTransform()
        {
            // Does nothing without a block group or with an empty one. Each call changes the group
            // in place, so calling twice applies the transform twice.
            if (blockDefinitionShape != null)
            {
                if (blockDefinitionShape.ShapeList.Count > 0)
                {
                    // Move the blockDefinition to origin
                    blockDefinitionShape.Move(-blockBasePoint.X, -blockBasePoint.Y);
                    // Scale the blockDefinition
                    blockDefinitionShape.Scale(ScalingX, ScalingY);
                    // Move the blockDefinition away from origin
                    blockDefinitionShape.Move(blockBasePoint.X, blockBasePoint.Y);
                    // Rotate the blockDefinition about its base point
                    blockDefinitionShape.Rotate(Rotation, blockBasePoint);
                    // Move the block definition to insertion point
                    blockDefinitionShape.Move(point.X - blockBasePoint.X, point.Y - blockBasePoint.Y);
                }
            }
        }
	}
}
