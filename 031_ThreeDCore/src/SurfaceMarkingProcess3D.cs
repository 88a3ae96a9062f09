/*
 * Runs surface marking in native code using the process's data model, data holder and shape
 * intersector holder, and can separately project a boundary.
 */
using System.Runtime;

namespace ThreeDCore
{
    public class SurfaceMarkingProcess3D : Process3D
    {
        public override void ExecuteProcess()
        {
            NativeMethods.OnDoSurfaceMarking(this.DataModel, this.DataHolder, this.ShapeIntersectorHolder);
        }

        public void ProjectBoundary()
        {
            NativeMethods.ProjectBoundary(this.DataModel, this.DataHolder);
        }
    }
}
