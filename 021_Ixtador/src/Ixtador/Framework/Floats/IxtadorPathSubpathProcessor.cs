using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Floats
{
	/// <summary>
	/// Turns the subpaths of a path into standalone shapes and points.
	/// </summary>
	public static class IxtadorPathSubpathProcessor
	{
		/// <summary>
		/// Returns a new point with the coordinates of the given one.
		/// </summary>
		public static IxtadorPoint CopyPoint(IxtadorPoint point)
		{
			return new IxtadorPoint(point);
		}

		/// <summary>
		/// Returns the subpath as a standalone shape that starts at startPoint.
		/// </summary>
		public static IxtadorShape GetSubpath(Subpath subpath, IxtadorPoint startPoint)
		{
			return subpath.GetShape(startPoint);
		}

		/// <summary>
		/// Returns the point where the subpath ends.
		/// </summary>
		public static IxtadorPoint GetSubpathEndPoint(Subpath subpath)
		{
			return subpath.SubpathEndPoint;
		}
	}
}
