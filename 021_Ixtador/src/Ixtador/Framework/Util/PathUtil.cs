using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Helpers for paths.
    /// </summary>
    public static class PathUtil
    {
        /// <summary>
        /// A new path holding a copy of the subpath, starting at a copy of the point.
        /// </summary>
        public static IxtadorPath CreateIxtadorPath(Subpath subpath, IxtadorPoint startPoint)
        {
            IxtadorPath path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            path.StartPoint = new IxtadorPoint(startPoint);
            path.AddSubpaths(new[] { subpath.Clone() });
            return path;
        }
    }
}
