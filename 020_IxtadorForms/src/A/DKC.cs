using System;
using System.Collections;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace A
{
    internal sealed class DKC
    {
        internal static IxtadorPoint A(List<IxtadorPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class ZIC
    {
        internal static int A(List<IxtadorPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class APC
    {
        internal static void A(List<IxtadorPoint> points, IxtadorPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class CPC
    {
        internal static List<IxtadorPoint> A()
        {
            return new List<IxtadorPoint>();
        }
    }

    internal sealed class ZOC
    {
        internal static List<IxtadorPoint> A(IEnumerable<IxtadorPoint> collection)
        {
            return new List<IxtadorPoint>(collection);
        }
    }

    internal sealed class DUD
    {
        internal static void A(List<IxtadorPoint> points, IEnumerable<IxtadorPoint> collection)
        {
            points.AddRange(collection);
        }
    }

    internal sealed class HTD
    {
        internal static void A(List<IxtadorPoint> points, int index)
        {
            points.RemoveAt(index);
        }
    }

    internal sealed class XJE
    {
        internal static void A(List<IxtadorPoint> points, int index, IxtadorPoint point)
        {
            points.Insert(index, point);
        }
    }

    internal sealed class WTD
    {
        internal static void A(List<IxtadorPoint> points)
        {
            points.Clear();
        }
    }

    internal sealed class IHF
    {
        internal static void A(List<IxtadorPoint> points)
        {
            points.Reverse();
        }
    }

    internal sealed class CJF
    {
        internal static void A(List<IxtadorPoint> points, int index, int count)
        {
            points.RemoveRange(index, count);
        }
    }

    internal sealed class MSD
    {
        internal static List<IxtadorPoint>.Enumerator A(List<IxtadorPoint> points)
        {
            return points.GetEnumerator();
        }
    }

    internal sealed class JSD
    {
        internal static bool A(ref List<IxtadorPoint>.Enumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal sealed class LSD
    {
        internal static IxtadorPoint A(ref List<IxtadorPoint>.Enumerator enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class ZJC
    {
        internal static IxtadorPoint A(IList<IxtadorPoint> points, int index)
        {
            return points[index];
        }
    }

    internal sealed class YJC
    {
        internal static int A(ICollection<IxtadorPoint> points)
        {
            return points.Count;
        }
    }

    internal sealed class FZC
    {
        internal static void A(ICollection<IxtadorPoint> points, IxtadorPoint point)
        {
            points.Add(point);
        }
    }

    internal sealed class AWD
    {
        internal static void A(ICollection<IxtadorPoint> points)
        {
            points.Clear();
        }
    }

    internal sealed class QWC
    {
        internal static IEnumerator<IxtadorPoint> A(IEnumerable<IxtadorPoint> points)
        {
            return points.GetEnumerator();
        }
    }

    internal sealed class PWC
    {
        internal static IxtadorPoint A(IEnumerator<IxtadorPoint> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class FN
    {
        internal static bool A(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal sealed class ZR
    {
        internal static void A(IDisposable disposable)
        {
            disposable.Dispose();
        }
    }

    internal sealed class CWD
    {
        internal static IEnumerator<BezierConnectionMode> A(IEnumerable<BezierConnectionMode> modes)
        {
            return modes.GetEnumerator();
        }
    }

    internal sealed class BWD
    {
        internal static BezierConnectionMode A(IEnumerator<BezierConnectionMode> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class DVD
    {
        internal static void A(ICollection<BezierConnectionMode> modes, BezierConnectionMode mode)
        {
            modes.Add(mode);
        }
    }

    internal sealed class DWD
    {
        internal static void A(ICollection<BezierConnectionMode> modes)
        {
            modes.Clear();
        }
    }

    internal sealed class IWD
    {
        internal static List<BezierConnectionMode> A()
        {
            return new List<BezierConnectionMode>();
        }
    }

    internal sealed class ZVD
    {
        internal static void A(List<BezierConnectionMode> modes, BezierConnectionMode mode)
        {
            modes.Add(mode);
        }
    }

    internal sealed class MN
    {
        internal static IxtadorShape A(List<IxtadorShape> shapes, int index)
        {
            return shapes[index];
        }
    }

    internal sealed class ON
    {
        internal static int A(List<IxtadorShape> shapes)
        {
            return shapes.Count;
        }
    }

    internal sealed class ES
    {
        internal static void A(List<IxtadorShape> shapes, IxtadorShape shape)
        {
            shapes.Add(shape);
        }
    }

    internal sealed class XPB
    {
        internal static void A(List<IxtadorShape> shapes, IEnumerable<IxtadorShape> collection)
        {
            shapes.AddRange(collection);
        }
    }

    internal sealed class LS
    {
        internal static List<IxtadorShape> A()
        {
            return new List<IxtadorShape>();
        }
    }

    internal sealed class IZC
    {
        internal static void A(List<IxtadorShape> shapes)
        {
            shapes.Clear();
        }
    }

    internal sealed class ATD
    {
        internal static List<IxtadorShape> A(List<IxtadorShape> shapes, int index, int count)
        {
            return shapes.GetRange(index, count);
        }
    }

    internal sealed class QKF
    {
        internal static void A(List<IxtadorShape> shapes, int index, IxtadorShape shape)
        {
            shapes[index] = shape;
        }
    }

    internal sealed class AT
    {
        internal static IxtadorShape A(IList<IxtadorShape> shapes, int index)
        {
            return shapes[index];
        }
    }

    internal sealed class ZS
    {
        internal static int A(ICollection<IxtadorShape> shapes)
        {
            return shapes.Count;
        }
    }

    internal sealed class DW
    {
        internal static int A(ICollection<IxtadorShape> shapes)
        {
            return shapes.Count;
        }
    }

    internal sealed class DS
    {
        internal static void A(ICollection<IxtadorShape> shapes, IxtadorShape shape)
        {
            shapes.Add(shape);
        }
    }

    internal sealed class MT
    {
        internal static void A(IList<IxtadorShape> shapes, int index)
        {
            shapes.RemoveAt(index);
        }
    }

    internal sealed class DHC
    {
        internal static IList<IxtadorShape> A()
        {
            return new List<IxtadorShape>();
        }
    }

    internal sealed class UWD
    {
        internal static void A(ICollection<IxtadorShape> shapes)
        {
            shapes.Clear();
        }
    }

    internal sealed class TT
    {
        internal static List<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return new List<IxtadorShape>(shapes);
        }
    }

    internal sealed class HU
    {
        internal static IList<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return new List<IxtadorShape>(shapes);
        }
    }

    internal sealed class AS
    {
        internal static IEnumerator<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return shapes.GetEnumerator();
        }
    }

    internal sealed class OOC
    {
        internal static IList<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return ShapeUtil.CreateDeepClone(shapes);
        }
    }

    internal sealed class UM
    {
        internal static List<float> A()
        {
            return new List<float>();
        }
    }

    internal sealed class QM
    {
        internal static float A(List<float> values, int index)
        {
            return values[index];
        }
    }

    internal sealed class RM
    {
        internal static int A(List<float> values)
        {
            return values.Count;
        }
    }

    internal sealed class SM
    {
        internal static void A(List<float> values, float value)
        {
            values.Add(value);
        }
    }

    internal sealed class CTD
    {
        internal static int A(List<float> values, float value)
        {
            return values.IndexOf(value);
        }
    }

    internal sealed class QIB
    {
        internal static void A(List<float> values)
        {
            values.Sort();
        }
    }

    internal sealed class TM
    {
        internal static void A(List<float> values)
        {
            values.Clear();
        }
    }

    internal sealed class MLC
    {
        internal static List<BezierParameter> A()
        {
            return new List<BezierParameter>();
        }
    }

    internal sealed class KLC
    {
        internal static BezierParameter A(List<BezierParameter> parameters, int index)
        {
            return parameters[index];
        }
    }

    internal sealed class JLC
    {
        internal static int A(List<BezierParameter> parameters)
        {
            return parameters.Count;
        }
    }

    internal sealed class YIF
    {
        internal static void A(List<BezierParameter> parameters, BezierParameter parameter)
        {
            parameters.Add(parameter);
        }
    }

    internal sealed class ZIF
    {
        internal static void A(List<BezierParameter> parameters)
        {
            parameters.Sort();
        }
    }

    internal sealed class MJC
    {
        internal static BezierParameter A(IList<BezierParameter> parameters, int index)
        {
            return parameters[index];
        }
    }

    internal sealed class KJC
    {
        internal static int A(ICollection<BezierParameter> parameters)
        {
            return parameters.Count;
        }
    }

    internal sealed class JKF
    {
        internal static List<PathParameter> A()
        {
            return new List<PathParameter>();
        }
    }

    internal sealed class EKF
    {
        internal static PathParameter A(List<PathParameter> parameters, int index)
        {
            return parameters[index];
        }
    }

    internal sealed class FKF
    {
        internal static int A(List<PathParameter> parameters)
        {
            return parameters.Count;
        }
    }

    internal sealed class BPF
    {
        internal static void A(List<PathParameter> parameters, int index, int count)
        {
            parameters.RemoveRange(index, count);
        }
    }

    internal sealed class MJF
    {
        internal static void A(List<PolylineParameter> parameters)
        {
            parameters.Sort();
        }
    }

    internal sealed class GAE
    {
        internal static List<Subpath> A()
        {
            return new List<Subpath>();
        }
    }

    internal sealed class VZD
    {
        internal static Subpath A(List<Subpath> subpaths, int index)
        {
            return subpaths[index];
        }
    }

    internal sealed class WZD
    {
        internal static int A(List<Subpath> subpaths)
        {
            return subpaths.Count;
        }
    }

    internal sealed class TZD
    {
        internal static void A(List<Subpath> subpaths, Subpath subpath)
        {
            subpaths.Add(subpath);
        }
    }

    internal sealed class RIF
    {
        internal static void A(List<Subpath> subpaths, IEnumerable<Subpath> collection)
        {
            subpaths.AddRange(collection);
        }
    }

    internal sealed class SHE
    {
        internal static void A(List<Subpath> subpaths)
        {
            subpaths.Clear();
        }
    }

    internal sealed class XOC
    {
        internal static Subpath A(IList<Subpath> subpaths, int index)
        {
            return subpaths[index];
        }
    }

    internal sealed class SKC
    {
        internal static int A(ICollection<Subpath> subpaths)
        {
            return subpaths.Count;
        }
    }

    internal sealed class NIF
    {
        internal static void A(ICollection<Subpath> subpaths, Subpath subpath)
        {
            subpaths.Add(subpath);
        }
    }

    internal sealed class IHE
    {
        internal static void A(ICollection<Subpath> subpaths)
        {
            subpaths.Clear();
        }
    }

    internal sealed class WIF
    {
        internal static List<BezierSubpath> A()
        {
            return new List<BezierSubpath>();
        }
    }

    internal sealed class OIF
    {
        internal static BezierSubpath A(List<BezierSubpath> subpaths, int index)
        {
            return subpaths[index];
        }
    }

    internal sealed class MIF
    {
        internal static int A(List<BezierSubpath> subpaths)
        {
            return subpaths.Count;
        }
    }

    internal sealed class VIF
    {
        internal static void A(List<BezierSubpath> subpaths, BezierSubpath subpath)
        {
            subpaths.Add(subpath);
        }
    }

    internal sealed class EEE
    {
        internal static void A(ICollection<Ixtador.Framework.UndoRedo.ICommand> commands, Ixtador.Framework.UndoRedo.ICommand command)
        {
            commands.Add(command);
        }
    }

    internal sealed class FHF
    {
        internal static IList<ShapeArrangeDetails> A()
        {
            return new List<ShapeArrangeDetails>();
        }
    }

    internal sealed class DHF
    {
        internal static ShapeArrangeDetails A(IList<ShapeArrangeDetails> details, int index)
        {
            return details[index];
        }
    }

    internal sealed class YGF
    {
        internal static int A(ICollection<ShapeArrangeDetails> details)
        {
            return details.Count;
        }
    }
}
