/*
 * Exposes an NQJ image to the converter's IShape interface. Each property reads its value from the
 * wrapped image at the moment it is asked, so nothing is cached here. Shape is the only property
 * that returns a fixed QOK string instead of image data. Every getter hands an exception and the
 * instance to QPK.A and rethrows it, so the original failure still reaches the caller.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace A;

internal class ImageShape : ScanMaster.ViewModel.WinMarkProConverter.IShape
{
    /// <summary>
    /// The image is stored as given and never replaced. Because no check is made here, a null image
    /// only fails when a property is first read, with the error coming from that getter.
    /// </summary>
    private NQJ _image;

    public ImageShape(NQJ image) 
    {
      this._image = image;
    }

    public string Shape
    {
      get
      {
        try
        { 
          return QOK.A(109409);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw; 
        }
      }
    }

    public string Path
    {
      get
      {
        try
        {
          return this._image.Path;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Location, DPI and Energy_Profile hand back whatever list the image returns. No copy is made
    /// in this class, so the caller receives the image's own result.
    /// </summary>
    public List<float> Location
    {
      get
      {
        try
        { 
          return this._image.Location;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float Width
    {
      get
      {
        try
        {
          return this._image.Width;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float Height
    {
      get
      {
        try
        {
          return this._image.Height;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float Angle
    {
      get
      {
        try
        {
          return this._image.Angle;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool Is_Flip_Horizontal
    {
      get
      {
        try
        {
          return this._image.Is_Flip_Horizontal;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool Is_Flip_Vertical
    {
      get
      {
        try
        {
          return this._image.Is_Flip_Vertical;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int Scan_Direction
    {
      get
      {
        try
        {
          return this._image.Scan_Direction;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// This property reads the image member spelled Pixlization_Direction, so a search for one
    /// spelling will not find the other.
    /// </summary>
    public int Pixelization_Direction
    {
      get
      {
        try
        {
          return this._image.Pixlization_Direction;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public List<float> DPI
    {
      get
      {
        try
        {
          return this._image.DPI;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public List<float> Energy_Profile
    {
      get
      {
        try
        {
          return this._image.Energy_Profile;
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
