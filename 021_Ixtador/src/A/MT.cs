using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
    internal sealed class MT
    {
        internal static IList<Subpath> A(IxtadorPath path)
        {
            return path.SubpathList;
        }
    }

    internal sealed class KT
    {
        internal static int A(IList<Subpath> subpaths)
        {
            return subpaths.Count;
        }
    }

    internal sealed class DU
    {
        internal static Subpath A(IList<Subpath> subpaths, int index)
        {
            return subpaths[index];
        }
    }

    internal sealed class CU
    {
        internal static SubpathType A(Subpath subpath)
        {
            return subpath.SubpathType;
        }
    }

    internal sealed class LW
    {
        internal static IxtadorPoint A(Subpath subpath)
        {
            return subpath.SubpathEndPoint;
        }
    }

    internal sealed class OPD
    {
        internal static void A(Subpath subpath, IxtadorShape shape)
        {
            subpath.SetShape(shape);
        }
    }

    internal sealed class NZE
    {
        internal static void A(IList<Subpath> subpaths, int index, Subpath subpath)
        {
            subpaths.Insert(index, subpath);
        }
    }

    internal sealed class UX
    {
        internal static void A(IList<Subpath> subpaths, Subpath subpath)
        {
            subpaths.Add(subpath);
        }
    }

    internal sealed class SZE
    {
        internal static void A(IList<Subpath> subpaths, int index)
        {
            subpaths.RemoveAt(index);
        }
    }

    internal sealed class RZE
    {
        internal static void A(IxtadorPath path, int index, IEnumerable<Subpath> subpaths)
        {
            path.InsertSubpaths(index, subpaths);
        }
    }

    internal sealed class HBB
    {
        internal static void A(IxtadorPath path, IEnumerable<Subpath> subpaths)
        {
            path.AddSubpaths(subpaths);
        }
    }

    internal sealed class MW
    {
        internal static IxtadorPoint A(IxtadorPath path)
        {
            return path.StartPointOfPath;
        }
    }

    internal sealed class JBB
    {
        internal static void A(IxtadorPath path, IxtadorPoint point)
        {
            path.StartPointOfPath = point;
        }
    }

    internal sealed class ZX
    {
        internal static PolylineSubpath A(IEnumerable<IxtadorPoint> vertices)
        {
            return new PolylineSubpath(vertices);
        }
    }
}
