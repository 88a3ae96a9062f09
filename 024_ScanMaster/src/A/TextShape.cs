/*
 * Presents a TextObjectEntity to the converter's IShape interface and derives drawing values from
 * it. These include font style and name, text box size and center from the vertex list, array
 * flags and angle, and a line hatch pattern. Most properties pass one entity field through, and
 * the derived ones compare stored integers with ROK constants or combine vertices. HatchPattern is
 * built from Resolution, HatchPatternAngle and HatchPattrenLineStyle. Every getter passes an
 * exception to QPK and rethrows it.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;

#nullable disable

namespace A;

internal class TextShape : ScanMaster.ViewModel.WinMarkProConverter.IShape
{
    /// <summary>
    /// The entity is stored as given and never checked, so a null entity fails on the first
    /// property read.
    /// </summary>
    private TextObjectEntity _text;

    public TextShape(TextObjectEntity text) 
    {
      this._text = text;
    }

    public LaserMarkParameters LaserProperties
    {
      get
      {
        try
        {
          // A new LaserMarkParameters is built on every read from the text's laser settings and outline power.
          return new LaserMarkParameters(this._text.LaserPropertyHolder, this._text.TextOutlinePower);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Shape returns a fixed QOK string instead of entity data.
    /// </summary>
    public string Shape
    {
      get
      {
        try
        {
          return QOK.A(96258);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Text, TextHeight, TextWidth and LineSpace read TextCaption, TextHeight, TextWidth and
    /// LineSpacing directly, with no conversion here.
    /// </summary>
    public string Text
    {
      get
      {
        try
        {
          return this._text.TextCaption;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextHeight
    {
      get
      {
        try
        {
          return this._text.TextHeight;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextWidth
    {
      get
      {
        try
        {
          return this._text.TextWidth;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float LineSpace
    {
      get
      {
        try
        {
          return this._text.LineSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public FontStyle FontStyle
    {
      get
      {
        try
        {
          // Bold is tested first and italic second; when bold is off, italic alone is checked
          // through TextItalic.
          if (this._text.TextBold != ROK.A(39503))
          {
            if (this._text.TextItalics != ROK.A(39507))
            {
              // Three of the four outcomes, including the final fallback, are an integer from ROK
              // cast to FontStyle. Only the italic-only case uses the FontStyle.Italic member
              // directly.
              return (FontStyle) ROK.A(39511);
            }

            return (FontStyle) ROK.A(39515);
          }

          if (this.TextItalic)
            return FontStyle.Italic;
          return (FontStyle) ROK.A(39519);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// FontStyle also uses this property when bold is off, so this ROK comparison decides the
    /// italic-only result.
    /// </summary>
    public bool TextItalic
    {
      get
      {
        try
        {
          return this._text.TextItalics == ROK.A(39523);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float CharacterGap
    {
      get
      {
        try
        {
          return this._text.ExtraCharSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// FontType decides which field supplies the font name. One ROK value selects StrokeFont and
    /// another selects OpenTypeFont. Any other value, including an unknown one, falls back to
    /// TrueTypeFont.
    /// </summary>
    public string FontName
    {
      get
      {
        try
        {
          if (this._text.FontType == ROK.A(39527))
          {
            return this._text.StrokeFont;
          }

          if (this._text.FontType == ROK.A(39531))
            return this._text.OpenTypeFont;
          return this._text.TrueTypeFont;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Returns the raw integer that FontName switches on.
    /// </summary>
    public int FontType
    {
      get
      {
        try
        {
          return this._text.FontType;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Turned into a boolean by equality with a ROK constant, so any other stored value reads as
    /// false.
    /// </summary>
    public bool TextOutlineFilled
    {
      get
      {
        try
        {
          return this._text.TextOutlineFilled == ROK.A(39535);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int TextJustfication
    {
      get
      {
        try
        {
          return this._text.TextJustification;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Width and height are the absolute difference of two vertices' X or Y values, so the result
    /// is never negative, whatever order the corners are stored in. For vertices at X 10 and 35 the
    /// width is 25. A vertex list shorter than the ROK indices makes the list indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public float TextBoxWidth
    {
      get
      {
        try
        {
          return Math.Abs(this._text.VertexList[ROK.A(39539)].X - this._text.VertexList[ROK.A(39543)].X);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextBoxHeight
    {
      get
      {
        try
        {
          return Math.Abs(this._text.VertexList[ROK.A(39547)].Y - this._text.VertexList[ROK.A(39551)].Y);
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Builds a point from the X, Y and Z of vertices at separate ROK indices, read through
    /// Point3Dlist. The values a and b are declared outside the try so they reach QPK.B if a later
    /// read fails.
    /// </summary>
    public Point3D TextLocation
    {
      get
      {
        float a = default (float), b = default (float);

        try
        {
          var x = (Point3Dlist[ROK.A(39555)].X);

          a = (Point3Dlist[ROK.A(39559)].Y);
          b = (Point3Dlist[ROK.A(39563)].Z);

          return new Point3D(x, a, b);
        }
        catch (Exception ex)
        {
          QPK.B(ex, this, a, b);
          throw;
        }
      }
    }

    /// <summary>
    /// Each center coordinate is the sum of two vertices' values divided by a ROK float. The Z
    /// coordinate is a further ROK float, not a vertex value.
    /// </summary>
    public Point3D TextBoxCenterPoint
    {
      get
      {
        float a = default (float);

        try
        {
          var centerX = ((Point3Dlist[ROK.A(39567)].X + Point3Dlist[ROK.A(39571)].X) / ROK.esw(39575));

          a = ((Point3Dlist[ROK.A(39579)].Y + Point3Dlist[ROK.A(39583)].Y) / ROK.esw(39587));
          return new Point3D(centerX, a, ROK.esw(39591));
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, a);
          throw;
        }
      }
    }

    public int HorizontalAlign
    {
      get
      {
        try
        {
          return this._text.TextJustification;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int VerticalAlign
    {
      get
      {
        try
        {
          return this._text.TextJustification;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Returns the entity's VertexList as the entity gives it. TextLocation, TextBoxCenterPoint and
    /// the box size properties all index into this same list on each access.
    /// </summary>
    public List<Point3D> Point3Dlist
    {
      get
      {
        try
        {
          return this._text.VertexList;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public bool Mirrored
    {
      get
      {
        try
        {
          return this._text.Mirrored;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// M11 through M22 pass the entity's four matrix entries through unchanged.
    /// </summary>
    public float M11
    {
      get
      {
        try
        {
          return this._text.M11;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float M12
    {
      get
      {
        try
        {
          return this._text.M12;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float M21
    {
      get
      {
        try
        {
          return this._text.M21;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float M22
    {
      get
      {
        try
        {
          return this._text.M22;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ObjectLeftPos
    {
      get
      {
        try
        {
          return this._text.ObjectLeftPos;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ObjectRightPos
    {
      get
      {
        try
        {
          return this._text.ObjectRightPos;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ObjectTopPos
    {
      get
      {
        try
        {
          return this._text.ObjectTopPos;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float ObjectBottomPos
    {
      get
      {
        try
        {
          return this._text.ObjectBottomPos;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// This is the same integer that HatchPatternAngle tests to choose between its two angles.
    /// </summary>
    public int RasterScanDir
    {
      get
      {
        try
        {
          return this._text.RasterScanDir;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int RowCount
    {
      get
      {
        try
        {
          return this._text.ArrayRows;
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
          return this._text.ArrayColumns;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// The stored array angle is negated and then scaled by the ratio of two ROK floats. Its sign
    /// is therefore flipped compared with PolylineShape, which passes its angle through unchanged.
    /// </summary>
    public float ArrayAngle
    {
      get
      {
        try
        {
          return -this._text.ArrayAngle * ROK.esw(39595) / ROK.esw(39599);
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
          return this._text.ColumnSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// Row spacing is negated while ColumnOffset keeps its sign, so a stored row spacing of 5 is
    /// reported as -5.
    /// </summary>
    public float RowOffset
    {
      get
      {
        try
        {
          return -this._text.RowSpacing;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// The flags start from a ROK base value. One ROK value is ORed in when ShowArrayShape differs
    /// from its ROK constant, and another when MarkArrayShape does. The two tests are independent,
    /// so both, one or neither may be added.
    /// </summary>
    public IxtadorShapeFlags ArrayShapeFlag
    {
      get
      {
        IxtadorShapeFlags ixtadorShapeFlags = default (IxtadorShapeFlags);

        try
        {
          ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(39603);
          if (this._text.ShowArrayShape != ROK.A(39607))
          {
            ixtadorShapeFlags |= (IxtadorShapeFlags) ROK.A(39611);
          }

          if (this._text.MarkArrayShape != ROK.A(39615))
            ixtadorShapeFlags |= (IxtadorShapeFlags) ROK.A(39619);
          return ixtadorShapeFlags;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, ixtadorShapeFlags);
          throw;
        }
      }
    }

    /// <summary>
    /// Follows the same pattern as ArrayShapeFlag with a single test: when MarkObject differs from
    /// its ROK constant, one more ROK value is ORed into the base.
    /// </summary>
    public IxtadorShapeFlags ShapeFlag
    {
      get
      {
        IxtadorShapeFlags ixtadorShapeFlags = default (IxtadorShapeFlags);

        try
        {
          ixtadorShapeFlags = (IxtadorShapeFlags) ROK.A(39623);
          if (this._text.MarkObject != ROK.A(39627))
            ixtadorShapeFlags |= (IxtadorShapeFlags) ROK.A(39631);
          return ixtadorShapeFlags;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, ixtadorShapeFlags);
          throw;
        }
      }
    }

    /// <summary>
    /// TextFilled, InvertFilledText and the border, outline, resolution, curve and radius values
    /// below are raw passthroughs. Of these, only Resolution is used in a calculation, by
    /// HatchPattern.
    /// </summary>
    public int TextFilled
    {
      get
      {
        try
        {
          return this._text.TextFilled;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public int InvertFilledText
    {
      get
      {
        try
        {
          return this._text.InvertFilledText;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float InvertedTextBorder
    {
      get
      {
        try
        {
          return this._text.InvertedTextBorder;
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
          return this._text.Resolution;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextOutlinePower
    {
      get
      {
        try
        {
          return this._text.TextOutlinePower;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float FontResolution
    {
      get
      {
        try
        {
          return this._text.FontResolution;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextCurveDetail
    {
      get
      {
        try
        {
          return this._text.TextCurveDetail;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    public float TextRadius
    {
      get
      {
        try
        {
          return this._text.TextRadius;
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// The angle defaults to one ROK float. It switches to another only when RasterScanDir equals a
    /// specific ROK integer, and every other scan direction keeps the default.
    /// </summary>
    public float HatchPatternAngle
    {
      get
      {
        float num = default (float);

        try
        {
          num = ROK.esw(39635);
          if (this._text.RasterScanDir == ROK.A(39639))
          {
            num = ROK.esw(39643);
          }

          return num;
        }
        catch (Exception ex)
        {
          QPK.D(ex, this, num);
          throw;
        }
      }
    }

    /// <summary>
    /// The spacing is a ROK float divided by Resolution, so a Resolution of zero gives infinity or
    /// NaN in float arithmetic instead of an exception. The angle and line style come from the
    /// properties on either side of this one, and subclasses can override the whole pattern.
    /// </summary>
    public virtual HatchPattern HatchPattern
    {
      get
      {
        try
        {
          return new HatchPatternLine()
          {
            Spacing = (ROK.esw(39647) / Resolution),
            Angle = this.HatchPatternAngle,
            LineStyle = this.HatchPattrenLineStyle
          };
        }
        catch (Exception ex)
        {
          QPK.A(ex, this);
          throw;
        }
      }
    }

    /// <summary>
    /// The line style is a fixed ROK integer cast to HatchLineStyle and does not depend on the
    /// entity.
    /// </summary>
    public HatchLineStyle HatchPattrenLineStyle
    {
      get
      {
        try
        {
          return (HatchLineStyle) ROK.A(39651);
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
