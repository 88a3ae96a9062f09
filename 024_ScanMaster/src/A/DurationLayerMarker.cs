/*
 * Holds one named hatch pattern entry: a fixed pattern string and an integer duration, both set in
 * the constructor from QOK and ROK lookups. Pattern can be set only inside the class, while
 * Duration stays writable from outside. Every accessor passes a failure, the instance and any
 * incoming value to QPK, then rethrows it so callers still see the original exception.
 */
using System;

#nullable disable

namespace A;

internal class DurationLayerMarker : INamedBarcodeHatchPattern
{
    private string _pattern;
    private int _duration;

    /// <summary>
    /// The constructor assigns through the property setters, not the fields, so a failure here also
    /// reaches QPK.D with the value being stored.
    /// </summary>
    public DurationLayerMarker()
    {
        Pattern = QOK.A(109119);
        Duration = ROK.A(39671);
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

    public int Duration
    {
      get
      {
        try
        {
          return this._duration;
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
          this._duration = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }
}
