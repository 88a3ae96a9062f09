/*
 * Holds one named hatch pattern entry for raster fill. It has a fixed pattern string, a float line
 * gap, and two flags, one for vertical and one for serpentine scanning, all seeded in the
 * constructor from QOK and ROK lookups. Pattern cannot change after construction, while the gap
 * and both flags are publicly writable. Each accessor passes any exception, the instance and any
 * incoming value to QPK and rethrows it.
 */
using System;

#nullable disable

namespace A;

internal class RasterLayerMarker : INamedBarcodeHatchPattern
{
    private string _pattern;
    private float _lineGap;
    private bool _isVertical;
    private bool _isSerpentine;

    public RasterLayerMarker()
    {
      Pattern = QOK.A(109126);
      // ROK.esw supplies a float, which matches the type of the line gap field.
      Line_Gap = ROK.esw(39655);
      // ROK.A returns an int, so each flag comes from comparing it with zero: any non-zero value
      // gives true and zero gives false.
      Is_Vertical = ROK.A(39659) != 0;
      IsSerpentine = ROK.A(39663) != 0;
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
      set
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

    public bool Is_Vertical
    {
      get
      {
        try
        {
          return this._isVertical;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          this._isVertical = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }

    public bool IsSerpentine
    {
      get
      {
        try
        {
          return this._isSerpentine;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
      set
      {
        try
        {
          this._isSerpentine = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }
}
