/*
 * Maps a ShapeType value to a new shape instance made with its parameterless constructor.
 */
using A;
using System;

#nullable disable
namespace WelveVex.Extension.Shapes
{
  public class ShapeCreationFactory
  {
    public ShapeCreationFactory()
    {
    }

    /// <summary>
    /// Virtual, so a subclass installed as ShapeCreator.ShapeFactory can handle other types or
    /// return other instances.
    /// </summary>
    public virtual ShapeBase CreateShape(ShapeType shapeType)
    {
      ShapeBase shapeBase = default (ShapeBase);
      try
      {
        // ShapeType.None and any value without a case return null, so callers must check the
        // result before using it.
        shapeBase = (ShapeBase) null;
        switch (shapeType)
        {
          case ShapeType.None:
            shapeBase = (ShapeBase) null;
            break;
          // Each call returns a fresh instance, and nothing is cached between calls.
          case ShapeType.Dot:
            shapeBase = (ShapeBase) new Dot();
            break;
          case ShapeType.Line:
            shapeBase = (ShapeBase) new WelveVex.Extension.Shapes.Line();
            break;
          case ShapeType.Arc:
            shapeBase = (ShapeBase) new WelveVex.Extension.Shapes.Arc();
            break;
          case ShapeType.Circle:
            shapeBase = (ShapeBase) new Circle();
            break;
          case ShapeType.Polyline:
            shapeBase = (ShapeBase) new Polyline();
            break;
          case ShapeType.LinearBarcode:
            shapeBase = (ShapeBase) new LinearBarcode();
            break;
          case ShapeType.DataMatrixBarcode:
            shapeBase = (ShapeBase) new DataMatrixBarcode();
            break;
          case ShapeType.QRCodeBarcode:
            shapeBase = (ShapeBase) new QRCodeBarcode();
            break;
          case ShapeType.Group:
            shapeBase = (ShapeBase) new Group();
            break;
          case ShapeType.Hatch:
            shapeBase = (ShapeBase) new Hatch();
            break;
          case ShapeType.TextBox:
            shapeBase = (ShapeBase) new TextBox();
            break;
        }
        return shapeBase;
      }
      catch (Exception ex)
      {
        QJ.B(ex, (object) this, (object) shapeType, (object) shapeBase);
        throw;
      }
    }
  }
}
