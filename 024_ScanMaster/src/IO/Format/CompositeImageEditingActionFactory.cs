/*
 * Chooses the editing action for shapes about to be edited, returning a composite-image action
 * only when the shape, or the first shape of a list, has one particular type code, and null
 * otherwise. The single-shape path wraps the shape as a BoxGroupShape. The list path gathers every
 * shape into a list handed to an XCK built on the same ICompositeImageEditor. The noEditing flag
 * tells the caller whether a custom action was supplied.
 */
using A;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad.Edit;

namespace IO.Format
{
    class CompositeImageEditingActionFactory : EditingActionFactory
    {
        /// <summary>
        /// Editor handed to every action this factory creates, so all of them share one instance.
        /// </summary>
        private ICompositeImageEditor core;

        public CompositeImageEditingActionFactory(ICompositeImageEditor vpCore)
        {
            core = vpCore;
        }

        protected override ShapeEditingAction CreateCustomEditingAction(IxtadorShape shape, ShapeEditingStyle editingStyle, ref bool noEditing)
        {
            if (shape.ShapeType == (IxtadorShapeType)1206)
            {
                noEditing = false;
                // The as-cast leaves CompositeShape null if a shape with this type code is not a
                // BoxGroupShape.
                return new CompositeImageEditingAction(core) { CompositeShape = shape as BoxGroupShape };
            }

            noEditing = true;
            return null;
        }

        protected override ShapeEditingAction CreateCustomEditingAction(IList<IxtadorShape> shapeList, ShapeEditingStyle editingStyle, ref bool noEditing)
        {
            if (shapeList != null)
            {
                // Only the first shape's type is checked here; a list holding any other shape
                // returns null below, so the generic multiple editing action edits every shape.
                // An empty list fails on this index.
                if(shapeList[0].ShapeType == (IxtadorShapeType)1206)
                {
                    noEditing = false;
                    XCK cmls = new XCK(core);
                    List<BoxGroupShape> lcl = new List<BoxGroupShape>();
                    foreach (IxtadorShape sh in shapeList)
                    {
                        BoxGroupShape f = sh as BoxGroupShape;
                        // One shape that is not a BoxGroupShape discards the gathered list and
                        // returns null, with noEditing already set to false.
                        if (f == null)
                        {
                            return null;
                        }
                        lcl.Add(f);
                    }
                    if(lcl.Count > 0)
                    {
                        cmls.A = lcl;
                    }
                    return cmls;
                }
            }
            return null;
        }
    }
}
