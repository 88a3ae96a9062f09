using WelveVex.ScanDevice;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Operation;

namespace     A
{
  /// <summary>The smapi shape exploder helper.</summary>
  internal static class SmapiShapeExploderHelper
  {
    #region Private Member Functions

    /// <summary>Explode a 'ScanShape' to 'IxtadorShape'</summary>
    /// <param name="smapiShape">The smapi shape.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'IxtadorShape'</returns>
    private static IList<IxtadorShape> ExplodeToIxtadorShapes(ScanShape smapiShape, ExplodeMode explodeMode, float sweepAngle)
    {
      // Starts as an empty list, so a shape that cannot be converted explodes to nothing rather
      // than to null.
      IList<IxtadorShape> ixtadorShapes = ONE.A();
      IxtadorShape baseIxtadorShape = ScanToIxtadorConverter.ToIxtadorShape(smapiShape);
      // A null conversion result means the shape type has no Ixtador equivalent; it is skipped,
      // not reported.
      if (baseIxtadorShape != null)
      {
        ixtadorShapes = SmapiShapeExploderHelper.Explode(baseIxtadorShape, explodeMode, sweepAngle);
      }
      return ixtadorShapes;
    }

    /// <summary>Converts the smapi Explode mode to ExplodeOption</summary>
    /// <param name="explodeMode">The explode mode.</param>
    /// <returns>The corresponding 'ExplodeOption'</returns>
    private static ExplodeOption ToExplodeOption(ExplodeMode explodeMode)
    {
      ExplodeOption explodeOption = (ExplodeOption)YME.A(0);
      // Only two modes are mapped explicitly; every other mode falls through with the default
      // option chosen above.
      if (explodeMode != 0)
      {
        if ((int)explodeMode == YME.A(4))
        {
          explodeOption = (ExplodeOption)YME.A(12);
        }
      }
      else
      {
        explodeOption = (ExplodeOption)YME.A(8);
      }

      return explodeOption;
    }
    #endregion

    #region Public Member Functions

    /// <summary>Explodes the scan layers.</summary>
    /// <param name="scanLayers">The scan layers.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of Scan layers.</returns>
    public static IList<ScanLayer> ExplodeScanLayers(IList<ScanLayer> scanLayers, ExplodeMode explodeMode, float sweepAngle)
    {
      // Layers are exploded one at a time and appended in input order, so the result has exactly
      // one layer per input layer.
      List<ScanLayer> explodedScanLayers = UNE.A();
      IEnumerator<ScanLayer> enumerator = TNE.A(scanLayers);
      try
      {
        while (QNE.A(enumerator))
        {
          ScanLayer scanLayer = SNE.A(enumerator);
          RNE.A(explodedScanLayers, SmapiShapeExploderHelper.ExplodeScanLayer(scanLayer, explodeMode, sweepAngle));
        }
      }
      finally
      {
        if (enumerator != null)
        {
          // Disposes the enumerator even when exploding a layer throws, so the source collection
          // is released.
          PNE.A(enumerator);
        }
      }
      return explodedScanLayers;
    }

    /// <summary>Explodes the shapes of a scan layer into a new scan layer</summary>
    /// <param name="scanLayer"> Scan Layer </param>
    /// <param name="explodeMode"> Explode mode </param>
    /// <param name="sweepAngle"> Sweep angel</param>
    /// <returns>The exploded scan layer</returns>
    public static ScanLayer ExplodeScanLayer(ScanLayer scanLayer, ExplodeMode explodeMode, float sweepAngle)
    {
      // A fresh layer is built, so the input layer and its shape list stay unchanged.
      ScanLayer newScanLayer = FOE.A();
      List<ScanShape> scanShapes = EOE.A();
      DOE.A(scanShapes, SmapiShapeExploderHelper.ExplodeScanShapes(AOE.A(scanLayer), explodeMode, sweepAngle));
      List<ScanShape>.Enumerator enumerator = COE.A(scanShapes);
      try
      {
        while (YNE.A(ref enumerator))
        {
          ScanShape scanShape = BOE.A(ref enumerator);
          ZNE.A(AOE.A(newScanLayer), scanShape);
        }
      }
      finally
      {
        enumerator.Dispose();
      }
      // Copies the source layer's colour value onto the new layer; a layer without one leaves the
      // new layer's default.
      if (XNE.A(scanLayer) != null)
      {
        VNE.A(newScanLayer, WNE.A(XNE.A(scanLayer)));
      }
      return newScanLayer;
    }

    /// <summary>Explodes the list of 'ScanShapes'</summary>
    /// <param name="scanShapes">The list of smapi shapes.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'ScanShape'</returns>
    public static IList<ScanShape> ExplodeScanShapes(IList<ScanShape> scanShapes, ExplodeMode explodeMode, float sweepAngle)
    {
      // Each input shape may yield zero, one or several shapes; all of them are flattened into one
      // list in input order.
      List<ScanShape> explodedScanShapes = EOE.A();
      IEnumerator<ScanShape> enumerator = HOE.A(scanShapes);
      try
      {
        while (QNE.A(enumerator))
        {
          ScanShape smapiScanShape = GOE.A(enumerator);
          DOE.A(explodedScanShapes, ExplodeScanShape(smapiScanShape, explodeMode, sweepAngle));
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      return explodedScanShapes;
    }

    /// <summary>Explode a 'ScanShape' to its equivalent 'ScanShape'</summary>
    /// <param name="smapiShape">The smapi shape.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'ScanShape'</returns>
    public static IList<ScanShape> ExplodeScanShape(ScanShape smapiShape, ExplodeMode explodeMode, float sweepAngle)
    {
      List<ScanShape> scanShapes = EOE.A();
      IEnumerator<IxtadorShape> enumerator = LOE.A(SmapiShapeExploderHelper.ExplodeToIxtadorShapes(smapiShape, explodeMode, sweepAngle));
      try
      {
        while (QNE.A(enumerator))
        {
          // A null result means the Ixtador shape could not be turned back into scan shapes and is
          // dropped.
          IList<ScanShape> scanShapesFromIxtadorShape = IxtadorToScanConverter.ToScanShapes(KOE.A(enumerator));
          if (scanShapesFromIxtadorShape != null)
          {
            // Each resulting shape receives its own copy of the source shape's colour value, so
            // the exploded pieces keep the original's colour.
            if (JOE.A(smapiShape) != null)
            {
              IEnumerator<ScanShape> shapeEnumerator = HOE.A(scanShapesFromIxtadorShape);
              try
              {
                while (QNE.A(shapeEnumerator))
                {
                  IOE.A(GOE.A(shapeEnumerator), WNE.A(JOE.A(smapiShape)));
                }
              }
              finally
              {
                if (shapeEnumerator != null)
                {
                  PNE.A(shapeEnumerator);
                }
              }
            }
            DOE.A(scanShapes, scanShapesFromIxtadorShape);
          }
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      return scanShapes;
    }

    /// <summary>Explodes the specified smapi 'ScanLayer'</summary>
    /// <param name="smapiScanLayers">The smapi scan layers.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'IxtadorLayer'</returns>
    public static IList<IxtadorLayer> ToIxtadorLayers(IList<ScanLayer> smapiScanLayers, float sweepAngle)
    {
      List<IxtadorLayer> ixtadorLayers = NOE.A();
      IEnumerator<ScanLayer> enumerator = TNE.A(smapiScanLayers);
      try
      {
        while (QNE.A(enumerator))
        {
          ScanLayer smapiScanLayer = SNE.A(enumerator);
          // This overload always uses one fixed explode mode; callers that need another mode use
          // the overload that takes one.
          MOE.A(ixtadorLayers, SmapiShapeExploderHelper.ToIxtadorLayer(smapiScanLayer, (ExplodeMode)YME.A(16), sweepAngle));
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      return ixtadorLayers;
    }

    /// <summary> Convert scan layer list to ixtador layers</summary>
    /// <param name="scanLayers"> Scan Layers</param>
    /// <param name="explodeMode"> Explode mode</param>
    /// <param name="sweepAngle"> Sweep angle</param>
    /// <returns>ixtador layers</returns>
    public static IList<IxtadorLayer> ToIxtadorLayers(IList<ScanLayer> scanLayers, ExplodeMode explodeMode, float sweepAngle)
    {
      List<IxtadorLayer> ixtadorLayers = NOE.A();
      IEnumerator<ScanLayer> enumerator = TNE.A(scanLayers);
      try
      {
        while (QNE.A(enumerator))
        {
          ScanLayer scanLayer = SNE.A(enumerator);
          MOE.A(ixtadorLayers, SmapiShapeExploderHelper.ToIxtadorLayer(scanLayer, explodeMode, sweepAngle));
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      return ixtadorLayers;
    }

    /// <summary> Convert Scan Layer to Ixtador Layer.</summary>
    /// <param name="scanLayer">The smapi Layer</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The 'Layer' with exploded 'IxtadorShape'</returns>
    public static IxtadorLayer ToIxtadorLayer(ScanLayer scanLayer, ExplodeMode explodeMode, float sweepAngle)
    {
      // The new layer is derived from the scan layer itself; only its shapes are filled in below.
      IxtadorLayer newIxtadorLayer = ScanToIxtadorConverter.ToIxtadorLayer(scanLayer);
      List<IxtadorShape> ixtadorShapes = ONE.A();
      TOE.A(ixtadorShapes, SmapiShapeExploderHelper.ToIxtadorShapes(AOE.A(scanLayer), explodeMode, sweepAngle));
      List<IxtadorShape>.Enumerator enumerator = SOE.A(ixtadorShapes);
      try
      {
        while (OOE.A(ref enumerator))
        {
          IxtadorShape ixtadorShape = ROE.A(ref enumerator);
          POE.A(QOE.A(newIxtadorLayer), ixtadorShape);
        }
      }
      finally
      {
        enumerator.Dispose();
      }
      return newIxtadorLayer;
    }

    /// <summary>Explodes the specified smapi shapes.</summary>
    /// <param name="smapiScanShapes">The smapi scan shapes.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'IxtadorShape'</returns>
    public static IList<IxtadorShape> ToIxtadorShapes(IList<ScanShape> smapiScanShapes, ExplodeMode explodeMode, float sweepAngle)
    {
      List<IxtadorShape> ixtadorShapes = ONE.A();
      IEnumerator<ScanShape> enumerator = HOE.A(smapiScanShapes);
      try
      {
        while (QNE.A(enumerator))
        {
          ScanShape smapiScanShape = GOE.A(enumerator);
          TOE.A(ixtadorShapes, SmapiShapeExploderHelper.ToIxtadorShapes(smapiScanShape, explodeMode, sweepAngle));
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      return ixtadorShapes;
    }

    /// <summary>Explodes the specified smapi shape.</summary>
    /// <param name="smapiScanShape">The smapi scan shape.</param>
    /// <param name="explodeMode">The explode mode.</param>
    /// <param name="sweepAngle">The sweep angle.</param>
    /// <returns>The exploded list of 'IxtadorShape'</returns>
    public static IList<IxtadorShape> ToIxtadorShapes(ScanShape smapiScanShape, ExplodeMode explodeMode, float sweepAngle)
    {
      IList<IxtadorShape> ixtadorShapes = SmapiShapeExploderHelper.ExplodeToIxtadorShapes(smapiScanShape, explodeMode, sweepAngle);
      // Applies the source shape's colour value to the whole exploded list, so every piece keeps
      // that shape's colour.
      IxtadorToScanConverter.SetLaserParameters(ixtadorShapes, JOE.A(smapiScanShape));
      return ixtadorShapes;
    }

    /// <summary> Explodes the IxtadorShape</summary>
    /// <param name="ixtadorShape">The Ixtador Shape</param>
    /// <param name="explodeMode">The explode mode</param>
    /// <param name="sweepAngle">The sweep angle</param>
    /// <returns>The exploded shapes</returns>
    internal static IList<IxtadorShape> Explode(IxtadorShape ixtadorShape, ExplodeMode explodeMode, float sweepAngle)
    {
      List<IxtadorShape> ixtadorShapes = ONE.A();
      ExplodeOption explodeOption = SmapiShapeExploderHelper.ToExplodeOption(explodeMode);
      // Must run before the explode call on the next line, since it prepares state that call
      // relies on.
      XJE.A((YJE)YME.A(20), (Delegate)null, Array.Empty<object>());
      // The boolean argument is fixed by a constant; the sweep angle is passed through unchanged.
      ShapeExplodeResult result = XOE.A(ixtadorShape, explodeOption, YME.A(24) != 0, sweepAngle);
      IEnumerator<IxtadorShape> enumerator = LOE.A(WOE.A(result));
      try
      {
        while (QNE.A(enumerator))
        {
          IxtadorShape explodedShape = KOE.A(enumerator);
          UOE.A(ixtadorShapes, explodedShape);
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      enumerator = LOE.A(VOE.A(result));
      try
      {
        while (QNE.A(enumerator))
        {
          IxtadorShape hatchShape = KOE.A(enumerator);
          UOE.A(ixtadorShapes, hatchShape);
        }
      }
      finally
      {
        if (enumerator != null)
        {
          PNE.A(enumerator);
        }
      }
      // Runs once both lists are gathered, so it sees the complete result, hatch lines included.
      IxtadorToScanConverter.CopyLaserParameters(ixtadorShape, ixtadorShapes);
      return ixtadorShapes;
    }
    #endregion
  }
}
