/*
 * Holds the two factories through which shapes and extenders are created, and forwards creation
 * requests to whichever one is set.
 */
using A;
using System;

#nullable disable
namespace WelveVex.Extension.Shapes
{
  /// <summary>
  /// Process-wide factories shared by all deserialization. While either one is unset, the matching
  /// Create method returns null instead of throwing.
  /// </summary>
  public static class ShapeCreator
  {
    /// <summary>
    /// Read by CreateExtender, which ShapeBase.Deserialize calls once for each stored property
    /// name.
    /// </summary>
    private static ExtenderPropertyFactory extenderPropertyFactory;
    private static ShapeCreationFactory shapeFactory;

    public static ExtenderPropertyFactory ExtenderPropertyFactory
    {
      get
      {
        try
        {
          return ShapeCreator.extenderPropertyFactory;
        }
        catch (Exception ex)
        {
          QJ.C(ex);
          throw;
        }
      }
      set
      {
        try
        {
          ShapeCreator.extenderPropertyFactory = value;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) value);
          throw;
        }
      }
    }

    public static ShapeCreationFactory ShapeFactory
    {
      get
      {
        try
        {
          return ShapeCreator.shapeFactory;
        }
        catch (Exception ex)
        {
          QJ.C(ex);
          throw;
        }
      }
      set
      {
        try
        {
          ShapeCreator.shapeFactory = value;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) value);
          throw;
        }
      }
    }

    internal static ShapeBase CreateShape(ShapeType shapeType)
    {
      try
      {
        // Forwards to ShapeCreationFactory.CreateShape, so ShapeType.None and types without a case
        // also give null.
        return ShapeCreator.shapeFactory != null ? ShapeCreator.shapeFactory.CreateShape(shapeType) : (ShapeBase) null;
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) shapeType);
        throw;
      }
    }

    internal static IExtender CreateExtender(string propertyName)
    {
      try
      {
        // The name is the key ShapeBase.Deserialize read from the stream. The factory and the name
        // go to TGC.A.
        return ShapeCreator.extenderPropertyFactory != null ? TGC.A(ShapeCreator.extenderPropertyFactory, propertyName) : (IExtender) null;
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) propertyName);
        throw;
      }
    }
  }
}
