using System.Collections.Generic;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Shapes that are added, moved and marked together.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class GroupShape : ScanShape
    {
        private readonly List<ScanShape> shapeList = new List<ScanShape>();

        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.GroupShape; }
        }

        public GroupShape() : base()
        {
            ((IScanShape)this).ShapeName = "Group";
        }

        /// <summary>
        /// The member shapes, in marking order.
        /// </summary>
        public IList<ScanShape> ShapeList
        {
            get { return shapeList; }
        }

        [SmapiCppIncluded]
        public void AddShape(ScanShape shape)
        {
            shapeList.Add(shape);
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            GroupShape returnShape = new GroupShape();
            returnShape.Copy(this);
            return returnShape;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            GroupShape source = (GroupShape)sourceShape;
            foreach (ScanShape shape in source.ShapeList)
            {
                shapeList.Add(shape.Clone());
            }
        }
    }
}
