/*
 * Abstract base for shapes. It holds the state they all share: visibility, markability, colour and
 * a dictionary of named IExtender properties. Copy, Serialize and Deserialize handle that shared
 * state, and subtype data is left to CopyShape and to overrides of the virtual serialization
 * methods. Subclasses supply moving, rotating, scaling, distance and BoundingBox tests, drawing on
 * an ICanvasDraw, and Explode into a list of shapes.
 */
using A;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Util;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

#nullable disable
namespace WelveVex.Extension.Shapes
{
  public abstract class ShapeBase : IBinarySerializable
  {
    private bool markable;
    private bool visible;
    private Color color;
    /// <summary>
    /// May be null after Copy from a shape whose dictionary is null. Copy, Serialize and
    /// Deserialize each check for that.
    /// </summary>
    private Dictionary<string, IExtender> customizedProperties;

    protected ShapeBase()
    {
      this.visible = RI.A(6372) != 0;
      this.markable = RI.A(6376) != 0;
      this.color = WFC.A();
      this.customizedProperties = new Dictionary<string, IExtender>();
    }

    public bool Markable
    {
      get
      {
        try
        {
          return this.markable;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.markable = value;
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    public bool Visible
    {
      get
      {
        try
        {
          return this.visible;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.visible = value;
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    public Color Color
    {
      get
      {
        try
        {
          return this.color;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.color = value;
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    public Dictionary<string, IExtender> CustomizedProperties
    {
      get
      {
        try
        {
          return this.customizedProperties;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      // The setter is private, so only Copy and Deserialize replace the dictionary. Outside code
      // can change its contents but cannot swap it.
      private set
      {
        try
        {
          this.customizedProperties = value;
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    public abstract ShapeType ShapeType { get; }

    public void Copy(ShapeBase sourceShape)
    {
      Dictionary<string, IExtender>.Enumerator enumerator = default (Dictionary<string, IExtender>.Enumerator);
      KeyValuePair<string, IExtender> keyValuePair = default (KeyValuePair<string, IExtender>);
      string key = default (string);
      IExtender extender = default (IExtender);
      try
      {
        this.Visible = sourceShape.Visible;
        this.Markable = sourceShape.Markable;
        this.Color = sourceShape.Color;
        if (sourceShape.CustomizedProperties != null)
        {
          // A new dictionary replaces the old one rather than clearing it, so a reference taken
          // earlier from CustomizedProperties keeps the previous entries.
          this.CustomizedProperties = new Dictionary<string, IExtender>();
          enumerator = sourceShape.CustomizedProperties.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              keyValuePair = enumerator.Current;
              key = keyValuePair.Key;
              // Each extender is cloned through ICloneable, so the copy holds its own property
              // objects. An extender that does not implement ICloneable makes the cast throw
              // InvalidCastException. By then visibility, markability and colour have already been
              // copied.
              extender = (IExtender) ((ICloneable) keyValuePair.Value).Clone();
              this.CustomizedProperties.Add(key, extender);
            }
          }
          finally
          {
            enumerator.Dispose();
          }
        }
        else
          this.CustomizedProperties = (Dictionary<string, IExtender>) null;
        // Runs last, so overrides see the base fields and properties already copied.
        this.CopyShape(sourceShape);
      }
      catch (Exception ex)
      {
        QJ.F(ex, (object) this, (object) sourceShape, (object) enumerator, (object) keyValuePair, (object) key, (object) extender);
        throw;
      }
    }

    /// <summary>
    /// Copy calls this after the shared state. Overrides copy their subtype-specific data from
    /// sourceShape.
    /// </summary>
    protected abstract void CopyShape(ShapeBase sourceShape);

    public abstract ShapeBase Clone();

    public abstract void Move(float dx, float dy, float dz);

    public abstract void Rotate(float angle, float refPointX, float refPointY);

    public abstract void Rotate(float angle);

    public abstract void Scale(float scaleFactor);

    public abstract float ShortestDistanceFromPoint(Point3D point);

    public abstract void Draw(ICanvasDraw graphics);

    public abstract bool CrossesRectangle(BoundingBox rect);

    public abstract bool InsideRectangle(BoundingBox rect);

    public abstract bool CrossesOrInsideRectangle(BoundingBox rect);

    public abstract bool Boundary(BoundingBox shapeBoundary);

    public virtual string ShapeTypeName
    {
      get
      {
        ShapeType shapeType = default (ShapeType);
        try
        {
          // Gives the enum member name, for example ShapeType.Circle gives "Circle".
          shapeType = this.ShapeType;
          return shapeType.ToString();
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) shapeType);
          throw;
        }
      }
    }

    public abstract void Explode(IList<ShapeBase> explodedShapeList);

    public virtual void Serialize(BinaryWriter writer, float serializeVersion)
    {
      Color color = default (Color);
      Dictionary<string, IExtender>.Enumerator enumerator = default (Dictionary<string, IExtender>.Enumerator);
      KeyValuePair<string, IExtender> keyValuePair = default (KeyValuePair<string, IExtender>);
      try
      {
        color = this.Color;
        // Order: colour as an ARGB int, Visible, Markable, a presence flag, and then, when the
        // dictionary is not null, its count and each key followed by the extender's own data.
        // Deserialize reads the same order, so any change here must be mirrored there.
        DUB.A(writer, color.ToArgb());
        writer.Write(this.Visible);
        writer.Write(this.Markable);
        if (this.CustomizedProperties == null)
        {
          writer.Write(RI.A(6356) != 0);
        }
        else
        {
          writer.Write(RI.A(6360) != 0);
          DUB.A(writer, this.CustomizedProperties.Count);
          enumerator = this.CustomizedProperties.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              keyValuePair = enumerator.Current;
              // The key comes before the extender data because Deserialize needs it to create the
              // extender through ShapeCreator before reading that data.
              ShapeUtil.A(writer, keyValuePair.Key);
              keyValuePair.Value.Serialize(writer, serializeVersion);
            }
          }
          finally
          {
            enumerator.Dispose();
          }
        }
      }
      catch (Exception ex)
      {
        QJ.F(ex, (object) this, (object) writer, (object) serializeVersion, (object) color, (object) enumerator, (object) keyValuePair);
        throw;
      }
    }

    public virtual void Deserialize(BinaryReader reader, float deserializeVersion)
    {
      int count = default (int);
      int index = default (int);
      string text = default (string);
      IExtender extender = default (IExtender);
      try
      {
        this.Color = Color.FromArgb(JUB.A(reader));
        this.Visible = reader.ReadBoolean();
        this.Markable = reader.ReadBoolean();
        // When the presence flag reads false, CustomizedProperties is left as it was. It is
        // neither cleared nor set to null.
        if (!reader.ReadBoolean())
          return;
        count = JUB.A(reader);
        // Entries are added to the existing dictionary without clearing it, so a key already
        // present makes Dictionary.Add throw ArgumentException.
        if (this.CustomizedProperties == null)
          this.CustomizedProperties = new Dictionary<string, IExtender>();
        index = RI.A(6364);
        for (; index < count; index += RI.A(6368))
        {
          text = ShapeUtil.A(reader);
          // ShapeCreator.ExtenderPropertyFactory must be set. Otherwise CreateExtender returns
          // null and the next call throws NullReferenceException.
          extender = ShapeCreator.CreateExtender(text);
          extender.Deserialize(reader, deserializeVersion);
          this.CustomizedProperties.Add(text, extender);
        }
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) reader, (object) deserializeVersion, (object) count, (object) index, (object) text, (object) extender);
        throw;
      }
    }
  }
}
