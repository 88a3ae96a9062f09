using System;
using System.Collections;
using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using WelveVex.Extension.SMAPI.Operation;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A
{
    // The small forwarders the explode helper and the operations call: each passes its call on to
    // the list, enumerator, layer or shape member its callers use it for.

    internal static class ONE
    {
        internal static List<IxtadorShape> A() { return new List<IxtadorShape>(); }
    }

    internal static class UNE
    {
        internal static List<ScanLayer> A() { return new List<ScanLayer>(); }
    }

    internal static class NOE
    {
        internal static List<IxtadorLayer> A() { return new List<IxtadorLayer>(); }
    }

    internal static class EOE
    {
        internal static List<ScanShape> A() { return new List<ScanShape>(); }
    }

    internal static class FOE
    {
        internal static ScanLayer A() { return new ScanLayer(); }
    }

    internal static class CCF
    {
        internal static IxtadorLayer A() { return new IxtadorLayer(); }
    }

    internal static class QNE
    {
        internal static bool A(IEnumerator enumerator) { return enumerator.MoveNext(); }
    }

    internal static class PNE
    {
        internal static void A(IDisposable disposable) { disposable.Dispose(); }
    }

    internal static class TNE
    {
        internal static IEnumerator<ScanLayer> A(IList<ScanLayer> list) { return list.GetEnumerator(); }
    }

    internal static class SNE
    {
        internal static ScanLayer A(IEnumerator<ScanLayer> enumerator) { return enumerator.Current; }
    }

    internal static class UBF
    {
        internal static IEnumerator<IxtadorLayer> A(IList<IxtadorLayer> list) { return list.GetEnumerator(); }
    }

    internal static class TBF
    {
        internal static IxtadorLayer A(IEnumerator<IxtadorLayer> enumerator) { return enumerator.Current; }
    }

    internal static class HOE
    {
        internal static IEnumerator<ScanShape> A(IList<ScanShape> list) { return list.GetEnumerator(); }
    }

    internal static class GOE
    {
        internal static ScanShape A(IEnumerator<ScanShape> enumerator) { return enumerator.Current; }
    }

    internal static class LOE
    {
        internal static IEnumerator<IxtadorShape> A(IList<IxtadorShape> list) { return list.GetEnumerator(); }
    }

    internal static class KOE
    {
        internal static IxtadorShape A(IEnumerator<IxtadorShape> enumerator) { return enumerator.Current; }
    }

    internal static class COE
    {
        internal static List<ScanShape>.Enumerator A(List<ScanShape> list) { return list.GetEnumerator(); }
    }

    internal static class YNE
    {
        internal static bool A(ref List<ScanShape>.Enumerator enumerator) { return enumerator.MoveNext(); }
    }

    internal static class BOE
    {
        internal static ScanShape A(ref List<ScanShape>.Enumerator enumerator) { return enumerator.Current; }
    }

    internal static class SOE
    {
        internal static List<IxtadorShape>.Enumerator A(List<IxtadorShape> list) { return list.GetEnumerator(); }
    }

    internal static class OOE
    {
        internal static bool A(ref List<IxtadorShape>.Enumerator enumerator) { return enumerator.MoveNext(); }
    }

    internal static class ROE
    {
        internal static IxtadorShape A(ref List<IxtadorShape>.Enumerator enumerator) { return enumerator.Current; }
    }

    internal static class RNE
    {
        internal static void A(List<ScanLayer> list, ScanLayer layer) { list.Add(layer); }
    }

    internal static class MOE
    {
        internal static void A(List<IxtadorLayer> list, IxtadorLayer layer) { list.Add(layer); }
    }

    internal static class DHH
    {
        internal static void A(IList<IxtadorLayer> list, IxtadorLayer layer) { list.Add(layer); }
    }

    internal static class ZNE
    {
        internal static void A(IList<ScanShape> list, ScanShape shape) { list.Add(shape); }
    }

    internal static class POE
    {
        internal static void A(IList<IxtadorShape> list, IxtadorShape shape) { list.Add(shape); }
    }

    internal static class UOE
    {
        internal static void A(List<IxtadorShape> list, IxtadorShape shape) { list.Add(shape); }
    }

    internal static class DOE
    {
        internal static void A(List<ScanShape> list, IList<ScanShape> shapes) { list.AddRange(shapes); }
    }

    internal static class TOE
    {
        internal static void A(List<IxtadorShape> list, IList<IxtadorShape> shapes) { list.AddRange(shapes); }
    }

    internal static class FNH
    {
        internal static void A(IList<IxtadorShape> list) { list.Clear(); }
    }

    internal static class AOE
    {
        internal static IList<ScanShape> A(ScanLayer layer) { return layer.ShapeList; }
    }

    internal static class QOE
    {
        internal static IList<IxtadorShape> A(IxtadorLayer layer) { return layer.Shapes; }
    }

    internal static class DYF
    {
        internal static void A(IxtadorLayer layer, IxtadorShape shape) { layer.AddShapes(shape); }
    }

    internal static class GNH
    {
        internal static void A(IxtadorLayer layer, IxtadorLayer source) { layer.Copy(source); }
    }

    internal static class VAF
    {
        internal static IxtadorShapeType A(IxtadorShape shape) { return shape.ShapeType; }
    }

    internal static class XNE
    {
        internal static LaserParameters A(ScanLayer layer) { return layer.LaserParameters; }
    }

    internal static class VNE
    {
        internal static void A(ScanLayer layer, LaserParameters laserParameters) { layer.LaserParameters = laserParameters; }
    }

    internal static class JOE
    {
        internal static LaserParameters A(ScanShape shape) { return shape.LaserParameters; }
    }

    internal static class IOE
    {
        internal static void A(ScanShape shape, LaserParameters laserParameters) { shape.LaserParameters = laserParameters; }
    }

    internal static class WNE
    {
        internal static LaserParameters A(LaserParameters laserParameters) { return laserParameters.Clone(); }
    }

    internal static class XOE
    {
        internal static ShapeExplodeResult A(IxtadorShape shape, ExplodeOption option, bool forceToExplode, float minimumSegmentSize)
        {
            return ShapeExploder.ExplodeShapes(shape, option, forceToExplode, minimumSegmentSize);
        }
    }

    internal static class WOE
    {
        internal static IList<IxtadorShape> A(ShapeExplodeResult result) { return result.ResultShapes; }
    }

    internal static class VOE
    {
        internal static IList<IxtadorShape> A(ShapeExplodeResult result) { return result.ResultShapesNotMatchingDestinationTypes; }
    }

    internal static class DNH
    {
        internal static void A(IxtadorPolyline polyline, float tolerance) { PolylineSimplifier.SimplifyPolyline(polyline, tolerance); }
    }

    internal static class ENH
    {
        internal static float A(SimplifyPolylineOperation operation) { return operation.SimplifyTolerance; }
    }

    internal static class THH
    {
        internal static float A(BreakOperation operation) { return operation.MaximumLength; }
    }

    internal static class SHH
    {
        internal static OperationCompleteEventHandler A(OperationCompleteEventHandler context) { return context; }
    }
}
