using System;
using System.Collections;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;

namespace A
{
    internal sealed class EYE
    {
        internal static TwoDTree A()
        {
            return new TwoDTree();
        }
    }

    internal sealed class ZXE
    {
        internal static void A(TwoDTree tree, ITwoDTreeElement element)
        {
            tree.AddElement(element);
        }
    }

    internal sealed class IYE
    {
        internal static ITwoDTreeElement[] A(TwoDTree tree, float x, float y, float threshold)
        {
            return tree.NearestSet(x, y, threshold);
        }
    }

    internal sealed class GYE
    {
        internal static float A(ITwoDTreeElement element)
        {
            return element.X;
        }
    }

    internal sealed class FYE
    {
        internal static float A(ITwoDTreeElement element)
        {
            return element.Y;
        }
    }

    internal sealed class JYE
    {
        internal static PathOptimizerShapeDetail A()
        {
            return new PathOptimizerShapeDetail();
        }
    }

    internal sealed class BYE
    {
        internal static IxtadorPoint A(PathOptimizerShapeDetail shapeDetail)
        {
            return shapeDetail.StartPoint;
        }
    }

    internal sealed class YXE
    {
        internal static IxtadorShape A(PathOptimizerShapeDetail shapeDetail)
        {
            return shapeDetail.Shape;
        }
    }

    internal sealed class HYE
    {
        internal static bool A(PathOptimizerShapeDetail shapeDetail)
        {
            return shapeDetail.ShapeCanReversible;
        }
    }

    internal sealed class NYE
    {
        internal static void A(PathOptimizerShapeDetail shapeDetail, bool value)
        {
            shapeDetail.ShapeReversed = value;
        }
    }

    internal sealed class YL
    {
        internal static List<IxtadorShape> A()
        {
            return new List<IxtadorShape>();
        }
    }

    internal sealed class SL
    {
        internal static void A(List<IxtadorShape> shapes, IxtadorShape shape)
        {
            shapes.Add(shape);
        }
    }

    internal sealed class SYE
    {
        internal static List<PathOptimizerShapeDetail> A()
        {
            return new List<PathOptimizerShapeDetail>();
        }
    }

    internal sealed class KYE
    {
        internal static void A(List<PathOptimizerShapeDetail> shapeDetails, PathOptimizerShapeDetail shapeDetail)
        {
            shapeDetails.Add(shapeDetail);
        }
    }

    internal sealed class WYE
    {
        internal static void A(List<PathOptimizerShapeDetail> shapeDetails, IEnumerable<PathOptimizerShapeDetail> collection)
        {
            shapeDetails.AddRange(collection);
        }
    }

    internal sealed class VYE
    {
        internal static int A(List<PathOptimizerShapeDetail> shapeDetails)
        {
            return shapeDetails.Count;
        }
    }

    internal sealed class UYE
    {
        internal static PathOptimizerShapeDetail A(List<PathOptimizerShapeDetail> shapeDetails, int index)
        {
            return shapeDetails[index];
        }
    }

    internal sealed class MYE
    {
        internal static int A(IList<PathOptimizerShapeDetail> shapeDetails)
        {
            return shapeDetails.Count;
        }
    }

    internal sealed class LYE
    {
        internal static PathOptimizerShapeDetail A(IList<PathOptimizerShapeDetail> shapeDetails, int index)
        {
            return shapeDetails[index];
        }
    }

    internal sealed class DYE
    {
        internal static IEnumerator<PathOptimizerShapeDetail> A(IEnumerable<PathOptimizerShapeDetail> shapeDetails)
        {
            return shapeDetails.GetEnumerator();
        }
    }

    internal sealed class CYE
    {
        internal static PathOptimizerShapeDetail A(IEnumerator<PathOptimizerShapeDetail> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class TYE
    {
        internal static List<List<PathOptimizerShapeDetail>> A()
        {
            return new List<List<PathOptimizerShapeDetail>>();
        }
    }

    internal sealed class RYE
    {
        internal static void A(List<List<PathOptimizerShapeDetail>> sections, List<PathOptimizerShapeDetail> section)
        {
            sections.Add(section);
        }
    }

    internal sealed class PYE
    {
        internal static List<PathOptimizerShapeDetail> A(List<List<PathOptimizerShapeDetail>> sections, int index)
        {
            return sections[index];
        }
    }

    internal sealed class YYE
    {
        internal static IEnumerator<List<PathOptimizerShapeDetail>> A(IEnumerable<List<PathOptimizerShapeDetail>> sections)
        {
            return sections.GetEnumerator();
        }
    }

    internal sealed class XYE
    {
        internal static List<PathOptimizerShapeDetail> A(IEnumerator<List<PathOptimizerShapeDetail>> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class OYE
    {
        internal static int A(IList<IxtadorRectangle> rectangles)
        {
            return rectangles.Count;
        }
    }

    internal sealed class QYE
    {
        internal static IxtadorRectangle A(IList<IxtadorRectangle> rectangles, int index)
        {
            return rectangles[index];
        }
    }

    internal sealed class VL
    {
        internal static IEnumerator<IxtadorShape> A(IEnumerable<IxtadorShape> shapes)
        {
            return shapes.GetEnumerator();
        }
    }

    internal sealed class UL
    {
        internal static IxtadorShape A(IEnumerator<IxtadorShape> enumerator)
        {
            return enumerator.Current;
        }
    }

    internal sealed class DE
    {
        internal static bool A(IEnumerator enumerator)
        {
            return enumerator.MoveNext();
        }
    }

    internal sealed class CE
    {
        internal static void A(IDisposable disposable)
        {
            disposable.Dispose();
        }
    }
}
