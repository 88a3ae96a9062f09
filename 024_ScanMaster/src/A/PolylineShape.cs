/*
 * Presents a PQJ polyline to the converter's IShape interface and reads every value from the
 * polyline when it is asked. Numeric settings pass straight through. The flag properties turn
 * integer fields of the polyline into booleans by comparing each one with its own ROK value.
 * LaserProperties combines the laser property holder with the outline power into a new
 * LaserMarkParameters. Each getter passes an exception and the instance to QPK.A and rethrows it.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace A;

internal class PolylineShape : ScanMaster.ViewModel.WinMarkProConverter.IShape
{
    /// <summary>
    /// The polyline is kept as given; a null one only fails on the first property read.
    /// </summary>
    private PQJ _polyline;

    public PolylineShape(PQJ polyline) 
    {
      this._polyline = polyline;
    }

    public LaserMarkParameters LaserProperties
    {
      get
      {
        try
        {
          // A new LaserMarkParameters is built on every read from the layer's laser settings and the outline
          // power, so callers that keep it will not see later changes.
          return new LaserMarkParameters(this._polyline.LaserPropertyHolder, this._polyline.PolylineOutlinePower);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Returns true only when PolylineFilled equals the ROK value exactly, and any other integer
    /// reads as not hatched. PolylineFilled below still exposes the raw number.
    /// </summary>
    public bool IsHatched
    {
      get
      {
        try
        {
          return this._polyline.PolylineFilled == ROK.A(39479);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// HatchSpacing comes from HatchOffset and HatchAngle comes from HatchStepAngle, so the
    /// converter's names differ from the polyline's names.
    /// </summary>
    public float HatchSpacing
    {
      get
      {
        try
        {
          return this._polyline.HatchOffset;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float HatchAngle
    {
      get
      {
        try
        {
          return this._polyline.HatchStepAngle;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int PolylineFilled
    {
      get
      {
        try
        {
          return this._polyline.PolylineFilled;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float Resolution
    {
      get
      {
        try
        {
          return this._polyline.Resolution;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Like IsHatched, each flag from here down is an equality test against a separate ROK
    /// constant. Any stored value other than that constant counts as false.
    /// </summary>
    public bool IsBiDirectionalRaster
    {
      get
      {
        try
        {
          return this._polyline.BiDirectionalRaster == ROK.A(39483);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool IsMarkOutline
    {
      get
      {
        try
        {
          return this._polyline.PolylineMarkOutline == ROK.A(39487);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool IsRasterScanDirectionVertical
    {
      get
      {
        try
        {
          return this._polyline.RasterScanDir == ROK.A(39491);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// MarkArray and ShowArray read separate fields, MarkArrayShape and ShowArrayShape, so one can
    /// be on while the other is off.
    /// </summary>
    public bool MarkArray
    {
      get
      {
        try
        {
          return this._polyline.MarkArrayShape == ROK.A(39495);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool ShowArray
    {
      get
      {
        try
        {
          return this._polyline.ShowArrayShape == ROK.A(39499);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Array rows, columns, angle and spacings pass through unchanged, with ColumnSpacing and
    /// RowSpacing exposed as ColumnOffset and RowOffset. TextShape negates and rescales its array
    /// angle and negates its row spacing, but this class does neither.
    /// </summary>
    public int RowCount
    {
      get
      {
        try
        {
          return this._polyline.ArrayRows;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int ColumnCount
    {
      get
      {
        try
        {
          return this._polyline.ArrayColumns;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ArrayAngle
    {
      get
      {
        try
        {
          return this._polyline.ArrayAngle;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ColumnOffset
    {
      get
      {
        try
        {
          return this._polyline.ColumnSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float RowOffset
    {
      get
      {
        try
        {
          return this._polyline.RowSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Shape returns a fixed QOK string that does not depend on the polyline, unlike the other
    /// properties.
    /// </summary>
    public string Shape
    {
      get
      {
        try
        {
          return QOK.A(92921);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public void AddShapeFromExtentionDLL(
      ICollection<WelveVex.ScanDevice.ScanShape> iShapeBase)
    {
      try
      {
      }
      catch (Exception ex)
      {
        QPK.D(ex, this, iShapeBase);
        throw;
      }
    }
}
