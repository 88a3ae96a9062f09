/*
 * Holds one named hatch pattern entry: a fixed pattern string and a float line gap, both taken
 * from QOK and ROK lookups in the constructor. Both setters are private, so neither value can
 * change after construction. Failures in any accessor go to QPK with the instance and are
 * rethrown.
 */
using System;

#nullable disable

namespace A;

internal class LineGapLayerMarker : INamedBarcodeHatchPattern
{
  private string _pattern;
    private float _lineGap;

    public LineGapLayerMarker()
    {
      Pattern = QOK.A(111337);
      // ROK.esw supplies a float here, which matches the float type of the line gap field.
      Line_Gap = ROK.esw(39675);
    }

    public string Pattern
    {
      get
      {
        try
        {
          return this._pattern;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
      private set
      {
        try
        {
          this._pattern = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }

    public float Line_Gap
    {
      get
      {
        try
        {
          return this._lineGap;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
      private set
      {
        try
        {
          this._lineGap = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }
}
