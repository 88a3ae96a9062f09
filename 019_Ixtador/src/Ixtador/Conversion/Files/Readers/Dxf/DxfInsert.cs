using System.Linq.Expressions;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// An <see cref="LorderiaDxfShape"/> object that maps to the DXF Insert entity.
    /// </summary>
    internal sealed class DxfInsert : LorderiaDxfShape
    {
        /// <summary>
        /// Holds one block reference. ProcessInsert applies its scale, rotation and placement by
        /// calling Move, Scale and Rotate on the group set through SetInsertingGroup.
        /// </summary>
        private string blockName;
        private IxtadorPoint insertionPoint;
        private float xScaleFactor;
        private float yScaleFactor;
        private float zScaleFactor;
        private float rotationAngle;
        private IxtadorGroup insertingGroup;
        private IxtadorPoint blockBasePoint;

        /// <summary>
        /// Initialize an instance of <see cref="DxfInsert"/>
        /// with insertion point (0, 0), scale factors 1 and rotation angle 0.
        /// </summary>
        public DxfInsert()
        {
            // Scale factors of 1 and a base point at the origin let ProcessInsert run unchanged
            // when the file gives no values for them.
            SetShapeType(DxfShapeType.Insert);
            insertionPoint = new IxtadorPoint();
            blockBasePoint = new IxtadorPoint();
            xScaleFactor = 1;
            yScaleFactor = 1;
            zScaleFactor = 1;
        }

        /// <summary>
        /// Gets or sets BlockName
        /// </summary>
        public string BlockName
        {
            get { return blockName; }
            set { blockName = value; }
        }

        /// <summary>
        /// Gets or sets XScaleFactor.
        /// </summary>
        public float XScaleFactor
        {
            get { return xScaleFactor; }
            set { xScaleFactor = value;}
        }

        /// <summary>
        /// Gets or sets YScaleFactor.
        /// </summary>
        public float YScaleFactor
        {
            get { return yScaleFactor; }
            set { yScaleFactor = value; }
        }

        /// <summary>
        /// Set ZScaleFactor.
        /// </summary>
        public float ZScaleFactor
        {
            set { zScaleFactor = value; }
        }

        /// <summary>
        /// Gets or sets RotationAngle
        /// </summary>
        public float RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        /// <summary>
        /// Gets InsertionPoint.
        /// </summary>
        public IxtadorPoint InsertionPoint
        {
            get { return insertionPoint; }
        }

        /// <summary>
        /// Set insert group.
        /// </summary>
        /// <param name="group"></param>
        public void SetInsertingGroup(IxtadorGroup group)
        {
            insertingGroup = group;
        }

        /// <summary>
        /// Set reference point of the inserting block.
        /// </summary>
        /// <param name="referencePoint">Reference point.</param>
        public void SetBlockReferecePoint(IxtadorPoint referencePoint)
        {
            // Stores the result of Clone, not the caller's instance.
            this.blockBasePoint = referencePoint.Clone();
        }

        /// <summary>
        /// Modifiy the shape of the inserting group based on insert group attribute.
        /// </summary>
        public void ProcessInsert()
        {
            // With no group, or an empty one, the insert changes nothing.
            if (insertingGroup != null && insertingGroup.ShapeList.Count > 0)
            {
                // Step 1: Move the group
                insertingGroup.Move(- blockBasePoint.X, - blockBasePoint.Y);

                // Step 2: Scale the group
                insertingGroup.Scale(this.XScaleFactor, this.YScaleFactor);
                // Moving to the base point, scaling and moving back makes the scale act about the
                // base point. Example: base (10, 0), point (12, 0), scale 2 gives (2, 0), then (4,
                // 0), then (14, 0). Rotation then turns it about the base point. The final shift is
                // InsertionPoint minus the base point, so base (10, 0) and insertion (50, 20)
                // shift by (40, 20).
                insertingGroup.Move(blockBasePoint.X, blockBasePoint.Y);
              
                // Step 3: Rotate the group
                insertingGroup.Rotate(this.RotationAngle, blockBasePoint);

                // Step 4: Move the group
                insertingGroup.Move(this.InsertionPoint.X - blockBasePoint.X, this.InsertionPoint.Y - blockBasePoint.Y);                
            }
        }
    }
}
