/*
 * Holds one named hatch pattern entry: a fixed pattern string and a float radius, both taken from
 * QOK and ROK lookups in the constructor. Both setters are private, so neither value can change
 * after construction. Failures in any accessor go to QPK with the instance and any incoming value,
 * and are then rethrown.
 */
using System;

#nullable disable

namespace A;

internal class RadiusLayerMarker : INamedBarcodeHatchPattern
{
  private string _pattern;
    private float _radius;

    public RadiusLayerMarker()
    {
      Pattern = QOK.A(109135);
      // ROK.esw returns the float the radius field needs, while ROK.A elsewhere supplies integers.
      Radius = ROK.esw(39667);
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

    public float Radius
    {
      get
      {
        try
        {
          return this._radius;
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
          this._radius = value;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, value);
          throw;
        }
      }
    }
}
