/*
 * Layer keeps an ordered list of shapes together with a name, a visibility flag and a markable
 * flag, and writes them to and reads them from a binary stream. Serialize writes the name,
 * Visible, Markable and the shape count, then for each shape an int type tag followed by that
 * shape's own data. Deserialize reads the same fields in the same order and builds each shape from
 * its tag through ShapeCreator before the shape reads its own data. Copy moves only the three
 * settings across. Every accessor and method catches any exception, passes it and its local state
 * to QJ, and rethrows it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using A;
using WelveVex.Extension.Util;

namespace WelveVex.Extension.Shapes;

/// <summary>
/// Layer is an aggregation of shapes.
/// </summary>
public class Layer : IBinarySerializable
{
    /// <summary>
    /// Gets the shape list.
    /// </summary>
    /// <value>The shape list.</value>
    private IList<ShapeBase> shapeList;

    private bool markable;

    /// <summary>
    /// Gets or sets a value indicating whether this instance is visible.
    /// </summary>
    /// <value>
    ///   <c>True</c> if this instance is visible; otherwise, <c>false</c>.
    /// </value>
    private bool visible;

    /// <summary>
    /// Gets or sets the string of the layer name.
    /// </summary>
    /// <value>The string of the layer name.</value>
    private string layerName;

    /// <summary>
    /// There is no setter, because the list is created once in the constructor; callers add to it
    /// in place rather than replace it.
    /// </summary>
    public IList<ShapeBase> ShapeList
    {
        get
        {
            try
            {
                return shapeList;
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
    }

    public bool Markable
    {
        get
        {
            try
            {
                return markable;
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                markable = value;
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, value);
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
                return visible;
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                visible = value;
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, value);
                throw;
            }
        }
    }

    public string LayerName
    {
        get
        {
            try
            {
                return layerName;
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }
        set
        {
            try
            {
                layerName = value;
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, value);
                throw;
            }
        }
    }

    /// <summary>
    /// Defines a initialization for a <see cref="T:WelveVex.Extension.Shapes.Layer" />.
    /// </summary>
    public Layer()
    {
        // A new layer starts with an empty list, visible and not markable, and its LayerName stays
        // null until it is set or deserialized.
        shapeList = new List<ShapeBase>();
        Markable = false;
        Visible = true;
    }

    /// <summary>
    ///  Method adds the source <see cref="T:System.Collections.IEnumerator" />.
    /// </summary>
    /// <param name="shapes">The source <see cref="T:System.Collections.IEnumerator" />.</param>
    public void AddShapes(IEnumerable<ShapeBase> shapes)
    {
        List<ShapeBase> list = default(List<ShapeBase>);
        int num = default(int);
        try
        {
            // The sequence is turned into a list once, so a lazy source is enumerated a single
            // time; the items are then appended in order, and nulls and duplicates are kept as
            // they are.
            list = shapes.ToList();
            for (num = 0; num < list.Count; num++)
            {
                ShapeList.Add(list[num]);
            }
        }
        catch (Exception ex)
        {
            QJ.E(ex, this, shapes, list, num);
            throw;
        }
    }

    /// <summary>
    /// Resumes the data of <see cref="T:WelveVex.Extension.Shapes.Layer" /> from copy source.
    /// </summary>
    /// <param name="sourceLayer">Copy source.</param>
    public void Copy(Layer sourceLayer)
    {
        try
        {
            // Only the settings are copied; the shapes of both layers stay as they were, so a
            // caller who also wants the shapes must add them separately.
            Markable = sourceLayer.Markable;
            Visible = sourceLayer.Visible;
            LayerName = sourceLayer.LayerName;
        }
        catch (Exception ex)
        {
            QJ.D(ex, this, sourceLayer);
            throw;
        }
    }

    /// <summary>
    /// Insert a  <see cref="T:WelveVex.Extension.Shapes.ShapeBase" /> into last of the collection.
    /// </summary>
    /// <param name="shape"><see cref="T:WelveVex.Extension.Shapes.ShapeBase" /> instance to add.</param>
    public void AddShapes(ShapeBase shape)
    {
        try
        {
            // The shape is appended with no null or duplicate check, so a null entry can later
            // reach Serialize.
            ShapeList.Add(shape);
        }
        catch (Exception ex)
        {
            QJ.D(ex, this, shape);
            throw;
        }
    }

    public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
    {
        int num = default(int);
        try
        {
            ShapeUtil.A(writer, LayerName);
            writer.Write(Visible);
            writer.Write(Markable);
            // The count includes null entries, so the reader expects exactly this many tagged
            // slots.
            writer.Write(ShapeList.Count);
            for (num = 0; num < ShapeList.Count; num++)
            {
                if (ShapeList[num] == null)
                {
                    // A null slot is written as only the Undefined tag, with no shape data after
                    // it.
                    writer.Write((int)ShapeType.Undefined);
                    continue;
                }
                // The tag comes before the shape's data so that the reader can construct the right
                // shape type before reading its fields.
                writer.Write((int)ShapeList[num].ShapeType);
                ShapeList[num].Serialize(writer, serializeVersion);
            }
        }
        catch (Exception ex)
        {
            QJ.E(ex, this, writer, serializeVersion, num);
            throw;
        }
    }

    public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
    {
        int num = default(int);
        int num2 = default(int);
        ShapeBase val = default(ShapeBase);
        try
        {
            // The order must match Serialize exactly (name, Visible, Markable, count); changing
            // one side without the other shifts every later field.
            LayerName = ShapeUtil.A(reader);
            Visible = reader.ReadBoolean();
            Markable = reader.ReadBoolean();
            // The stored count drives the loop; a count of zero adds nothing, and new shapes are
            // appended to whatever the list already holds instead of replacing it.
            num = reader.ReadInt32();
            for (num2 = 0; num2 < num; num2++)
            {
                ShapeType shapeType = (ShapeType)reader.ReadInt32();
                val = ShapeCreator.CreateShape(shapeType);
                // The shape reads its own data with the same version number that was passed to its
                // Serialize.
                val.Deserialize(reader, deserializeVersion);
                ShapeList.Add(val);
            }
        }
        catch (Exception ex)
        {
            // The catch hands the count, the index reached and the last shape created to QJ, then
            // rethrows the original exception.
            QJ.F(ex, this, reader, deserializeVersion, num, num2, val);
            throw;
        }
    }
}
