using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// to store the outermost parent and the childs inside of it.
    /// </summary>
    public class ShapeNode
    {
        public IxtadorShape shape;
        public List<ShapeNode> InnerList;
        public bool IsChild;
        public float Area;
        public ShapeNode(IxtadorShape shapeParam)
        {
            this.shape = shapeParam;
            InnerList = new List<ShapeNode>();
            // A node starts as a top-level shape with no inner nodes; containment is filled in
            // later by whoever builds the tree.
            IsChild = false;
            // Only polyline shapes can be stored. Any other shape makes the cast give null, and
            // reading Area then throws.
            Area = Ixtador.Framework.Algorithms.AreaCalculator.AreaOfShape(shape as IxtadorPolyline);
        }
    }
}
