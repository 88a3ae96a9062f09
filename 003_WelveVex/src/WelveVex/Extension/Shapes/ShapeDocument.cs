/*
 * A layered shape document with a distance unit that is written to and read from a binary stream.
 * Serialize writes a format version first and passes it to every layer. Deserialize reads that
 * version back and passes it to each Layer.Deserialize, so layer data is read with the version it
 * was written under.
 */
using A;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#nullable disable
namespace WelveVex.Extension.Shapes
{
  public class ShapeDocument
  {
    private List<Layer> layers = new List<Layer>();
    private DistanceUnit distanceUnit;

    public ShapeDocument()
    {
      // A new document holds exactly one layer, and its name is set to QI.A(4023).
      this.DistanceUnit = (DistanceUnit) RI.A(6404);
      this.layers.Add(new Layer());
      this.layers[RI.A(6408)].LayerName = QI.A(4023);
    }

    public DistanceUnit DistanceUnit
    {
      get
      {
        try
        {
          return this.distanceUnit;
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
          this.distanceUnit = value;
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    public IList<Layer> LayerList
    {
      get
      {
        try
        {
          // Returns the live list, not a copy, so additions and removals through LayerList change
          // the document. Entries may be null after Deserialize.
          return (IList<Layer>) this.layers;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
    }

    public void Serialize(BinaryWriter writer)
    {
      float version = default (float);
      int index = default (int);
      Layer layer = default (Layer);
      try
      {
        version = K.A;
        writer.Write(version);
        // Order: version float, distance unit as an int, layer count, then for each layer a
        // presence flag followed by the layer's data when it is not null. Deserialize reads
        // exactly this order.
        int num = (int) this.DistanceUnit;
        DUB.A(writer, num);
        DUB.A(writer, this.layers.Count);
        index = RI.A(6380);
        while (index < this.layers.Count)
        {
          layer = this.layers[index];
          if (layer == null)
          {
            writer.Write(RI.A(6384) != 0);
          }
          else
          {
            writer.Write(RI.A(6388) != 0);
            layer.Serialize(writer, version);
          }
          index += RI.A(6392);
        }
      }
      catch (Exception ex)
      {
        QJ.C(ex, (object) this, (object) writer, (object) version, (object) index, (object) layer);
        throw;
      }
    }

    public void Deserialize(BinaryReader reader)
    {
      float num1 = default (float);
      int num2 = default (int);
      int index = default (int);
      Layer layer = default (Layer);
      try
      {
        num1 = reader.ReadSingle();
        this.DistanceUnit = (DistanceUnit) JUB.A(reader);
        num2 = JUB.A(reader);
        // Clearing drops the layer the constructor added, so after this only the stream decides
        // the layers. Absent entries are kept as null, so indexes match the saved list.
        this.layers.Clear();
        index = RI.A(6396);
        for (; index < num2; index += RI.A(6400))
        {
          if (reader.ReadBoolean())
          {
            layer = new Layer();
            layer.Deserialize(reader, num1);
            this.layers.Add(layer);
          }
          else
            this.layers.Add((Layer) null);
        }
      }
      catch (Exception ex)
      {
        QJ.F(ex, (object) this, (object) reader, (object) num1, (object) num2, (object) index, (object) layer);
        throw;
      }
    }
  }
}
