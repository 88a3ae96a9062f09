/*
 * Writes a document's shapes as an SVG XML document through one XmlTextWriter. Initialize creates
 * the writer over WritingStream. OnBeforeWritingShapes then reads the settings, derives the scale,
 * writes the prolog and comments, collects hatch boundary shapes and opens the root element with
 * its viewBox. Each WriteShape* override clones its shape, scales the clone, flips its Y values
 * against m_DocumentHeight and builds an SvgElement/SvgAttribute tree, which WriteElement
 * serialises. Text, hatch, spiral, barcode and logo shapes are exploded into dots and polylines
 * and written as a group. m_InnerShapes and m_IsBoundaryPolylineInHatch together decide whether a
 * shape is drawn. OnAfterWrittenShapes closes the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.IO;

using App.Fonts;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Conversion.Files.Util;
using System.IO.Compression;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Util;
using ImageMagick;
using Ixtador.Conversion.Files.Resources;

namespace Ixtador.Conversion.Files.Writers
{
  /// <summary>
  /// Class for writing Shapes as SVG format.
  /// </summary>
  [FileConversionComponent(ConversionType.Write, typeof(SvgWriter), "SVG")]
  public sealed class SvgWriter : FileWriter
  {
    /// <summary>
    /// 180 divided by π, so a value in radians multiplied by it gives degrees, for example π/2
    /// becomes 90.
    /// </summary>
    private const Double RadianToDegree = 57.29577951308232;

    /// <summary>
    /// Set in OnBeforeWritingShapes to the base Scale, multiplied by CustomUnitsPerInch when the
    /// unit type is Custom. Every coordinate is multiplied by it before the Y flip.
    /// </summary>
    private Single m_Scale;
    /// <summary>
    /// Created in Initialize and closed in OnAfterWrittenShapes. Every writer method writes through
    /// it, so none may run outside that window.
    /// </summary>
    private XmlTextWriter m_XmlTextWriter;
    /// <summary>
    /// Holds the setting's stroke width already multiplied by m_Scale, so it is in output units.
    /// Dots use half of it as their radius.
    /// </summary>
    private Single m_StrokeWidth;
    /// <summary>
    /// When Relative, the path builders emit the relative command strings and coordinate deltas
    /// instead of absolute points.
    /// </summary>
    private WritingCoordinateType m_SvgWritingCoordinateType;
    private String m_Description;
    /// <summary>
    /// Holds the boundary shapes of every hatch on every layer, each one once. IsShapeDrawable uses
    /// it to skip these shapes when they are reached outside a hatch.
    /// </summary>
    private List<IxtadorShape> m_InnerShapes;
    /// <summary>
    /// Set when any layer holds a ClipRgn, DynamicTag or StateTag shape. It makes the root element
    /// carry the onload attribute.
    /// </summary>
    private Boolean m_ContainDynamicShape;
    /// <summary>
    /// The drawing's scaled top edge. Every Y flip computes m_DocumentHeight - y from it.
    /// </summary>
    private Single m_DocumentHeight;
    // fill 된 영역에 polyline에 포함되는것이 파악되기 전에 shape를 그리는 경우가 발생하여 polyline에 포함되는 경우 그리지 않게 처리.
    private Boolean m_IsBoundaryPolylineInHatch = false;
    /// <summary>
    /// Supplies a distinct id for each rectangular array's defs group. It increases once per array
    /// written, so the ids stay unique within one document.
    /// </summary>
    private Int32 m_ImageIndex = 0;

    /// <summary>
    /// Constructor, Initializes a new instance of the SvgWriter class
    /// </summary>
    public SvgWriter()
    {
      // OnBeforeWritingShapes casts this instance to SvgWriterSetting, so any replacement must be
      // of that type.
      WriterSettingInstance = new SvgWriterSetting();
    }

    /// <summary>
    /// Emits a line element with x1, y1, x2 and y2 taken from the scaled and flipped end points,
    /// plus a stroke-only style.
    /// </summary>
    protected override void WriteShapeLine(IxtadorLine line)
    {
      if (IsShapeDrawable(line))
      {
        SvgElement attrElement;
        SvgAttribute attribute;

        // The clone takes the scaling and flipping, so the document's own line is never changed by
        // writing it.
        IxtadorLine scaledLine = (IxtadorLine)line.Clone();
        scaledLine.Scale(m_Scale);

        // 축척을 적용한 형상의 점들을 Y좌표가 반전된 좌표계에 맞게 수정.
        AdjustYCoordinateOfPoint(scaledLine.StartPoint);
        AdjustYCoordinateOfPoint(scaledLine.EndPoint);

        attrElement = new SvgElement(SvgStrings.LineTagName);

        attribute = new SvgAttribute(SvgStrings.LineAttributeNameX1);
        attribute.Values.Add(new ValueInfo(scaledLine.StartPoint.X.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.LineAttributeNameY1);
        attribute.Values.Add(new ValueInfo(scaledLine.StartPoint.Y.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.LineAttributeNameX2);
        attribute.Values.Add(new ValueInfo(scaledLine.EndPoint.X.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.LineAttributeNameY2);
        attribute.Values.Add(new ValueInfo(scaledLine.EndPoint.Y.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        // false leaves out fill:none, because a line encloses no area.
        attrElement.Attributes.Add(GetStyleAttribute(scaledLine, false));

        WriteElement(attrElement);
      }
    }

    protected override void WriteShapePolyline(IxtadorPolyline polyline)
    {
      if (IsShapeDrawable(polyline))
      {
        // A closed polyline whose manipulator is the rectangle manipulator goes out as a rect
        // element. Any other closed polyline goes out as a polygon, and an open one as a polyline
        // element.
        if (polyline.Closed && (polyline.Manipulator == ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle)))
        {
          WriteShapeRectanglePolyline(polyline);
        }
        else
        {
          if (polyline.Closed)
          {
            WriteShapeClosedPolyline(polyline);
          }
          else
          {
            // An open polyline is written as a polyline element with one "points" attribute.
            SvgAttribute attribute;
            SvgElement attrElement;
            attrElement = new SvgElement(SvgStrings.PolylineTagName);
            attribute = new SvgAttribute(SvgStrings.PolylineAttributeNamePoints);

            IxtadorPolyline scaledPolyline = (IxtadorPolyline)polyline.Clone();
            scaledPolyline.Scale(m_Scale);

            // 축척을 적용한 형상의 점들을 Y좌표가 반전된 좌표계에 맞게 수정.
            AdjustYCoordinateOfPointList(scaledPolyline.Vertices);

            // Each vertex becomes one value, "x" plus the separator plus "y". WriteAttributeValue
            // puts the same separator between values, so all coordinates end up in one flat list.
            for (int vertexIndex = 0; vertexIndex < scaledPolyline.Vertices.Count; vertexIndex++)
            {
              String vertex = scaledPolyline.Vertices[vertexIndex].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[vertexIndex].Y.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(vertex));
            }

            attrElement.Attributes.Add(attribute);

            attrElement.Attributes.Add(GetStyleAttribute(scaledPolyline, true));

            WriteElement(attrElement);
          }
        }
      }
    }

    /// <summary>
    /// A dot becomes a circle whose radius is half the stroke width. The radius is divided by
    /// m_Scale because WriteShapeCircle scales it again and m_StrokeWidth is already scaled. With a
    /// setting of 0.2 and m_Scale 10, m_StrokeWidth is 2, MajorLength is 0.1 and the written radius
    /// is 1.
    /// </summary>
    protected override void WriteShapeDot(IxtadorDot dot)
    {
      IxtadorEllipticalArc circle = new IxtadorEllipticalArc();
      circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
      circle.CenterPoint = new IxtadorPoint(dot.X, dot.Y);
      circle.MajorLength = m_StrokeWidth / 2 / m_Scale;

      // The drawable check inside WriteShapeCircle runs on this new circle, which is never in
      // m_InnerShapes.
      this.WriteShapeCircle(circle);
    }

    protected override void WriteShapeCircle(IxtadorEllipticalArc circle)
    {
      if (IsShapeDrawable(circle))
      {
        SvgAttribute attribute;
        SvgElement attrElement;
        IxtadorEllipticalArc scaledCircle = (IxtadorEllipticalArc)circle.Clone();
        scaledCircle.Scale(this.m_Scale);

        attrElement = new SvgElement(SvgStrings.CircleTagName);

        attribute = new SvgAttribute(SvgStrings.CircleAttributeNameCX);
        attribute.Values.Add(new ValueInfo(scaledCircle.CenterPoint.X.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        // cx has already been written from the unflipped centre. The flip here only affects cy,
        // since X is unchanged by it.
        attribute = new SvgAttribute(SvgStrings.CircleAttributeNameCY);
        AdjustYCoordinateOfPoint(scaledCircle.CenterPoint);
        attribute.Values.Add(new ValueInfo(scaledCircle.CenterPoint.Y.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        // The radius is MajorLength after scaling. The minor ratio is not used for a circle.
        attribute = new SvgAttribute(SvgStrings.CircleAttributeNameR);
        attribute.Values.Add(new ValueInfo(scaledCircle.MajorLength.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attrElement.Attributes.Add(GetStyleAttribute(scaledCircle, true));

        WriteElement(attrElement);
      }
    }

    /// <summary>
    /// A circular arc is written by the elliptical-arc path code, which runs the drawable check
    /// again.
    /// </summary>
    protected override void WriteShapeCircularArc(IxtadorEllipticalArc circularArc)
    {
      if (IsShapeDrawable(circularArc))
      {
        WriteShapeEllipticalArc(circularArc);
      }
    }

    protected override void WriteShapeEllipse(IxtadorEllipticalArc ellipse)
    {
      if (IsShapeDrawable(ellipse))
      {
        SvgAttribute attribute;
        SvgElement attrElement;
        Single xScale, yScale;
        Single ellipseXR, ellipseYR;
        IxtadorEllipticalArc scaledEllipse = (IxtadorEllipticalArc)ellipse.Clone();
        scaledEllipse.Scale(m_Scale);

        // rx is the scaled major length and ry is rx times the minor/major ratio. MajorLength 10
        // with ratio 0.5 gives rx 10 and ry 5.
        xScale = scaledEllipse.MajorLength;
        yScale = xScale * scaledEllipse.RatioMinorMajor;
        ellipseXR = xScale;
        ellipseYR = yScale;

        attrElement = new SvgElement(SvgStrings.EllipseTagName);

        AdjustYCoordinateOfPoint(scaledEllipse.CenterPoint);
        // For a rotated ellipse the centre appears only inside the transform string, built from
        // the flipped centre and the angle, and no cx or cy attributes are written. Otherwise cx
        // and cy carry the flipped centre.
        if (scaledEllipse.AxisAngle != 0.0f)
        {
          // The angle is negated because flipping Y reverses the direction of rotation. An
          // AxisAngle of π/6 becomes -30 degrees.
          Double degreeOfAngle = -scaledEllipse.AxisAngle * RadianToDegree;
          String strTransform = SvgStrings.Transform_Rotate_start + scaledEllipse.CenterPoint.X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledEllipse.CenterPoint.Y.ToString(CultureInfo.CurrentCulture) + SvgStrings.Transform_Rotate_mid + degreeOfAngle.ToString(CultureInfo.CurrentCulture) + SvgStrings.Transform_Rotate_end;
          attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameTransform);
          attribute.Values.Add(new ValueInfo(strTransform));
          attrElement.Attributes.Add(attribute);
        }
        else
        {
          attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameCX);
          attribute.Values.Add(new ValueInfo(scaledEllipse.CenterPoint.X.ToString(CultureInfo.CurrentCulture)));
          attrElement.Attributes.Add(attribute);

          attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameCY);
          attribute.Values.Add(new ValueInfo(scaledEllipse.CenterPoint.Y.ToString(CultureInfo.CurrentCulture)));
          attrElement.Attributes.Add(attribute);
        }

        attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameRX);
        attribute.Values.Add(new ValueInfo(ellipseXR.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameRY);
        attribute.Values.Add(new ValueInfo(ellipseYR.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attrElement.Attributes.Add(GetStyleAttribute(scaledEllipse, true));

        WriteElement(attrElement);
      }
    }

    /// <summary>
    /// Writes a single path element whose d data starts with a moveTo, because isChainPath is
    /// false, followed by one arc command.
    /// </summary>
    protected override void WriteShapeEllipticalArc(IxtadorEllipticalArc ellipticalArc)
    {
      if (IsShapeDrawable(ellipticalArc))
      {
        SvgElement attrElement = new SvgElement(SvgStrings.PathTagName);
        SvgAttribute attribute = new SvgAttribute(SvgStrings.PathAttributeNameD);
        this.MakePathAttributeValue(attribute, ellipticalArc, false);
        attrElement.Attributes.Add(attribute);

        attrElement.Attributes.Add(GetStyleAttribute(ellipticalArc, true));

        WriteElement(attrElement);
      }
    }

    /// <summary>
    /// Writes a single path element from the Bezier control points, starting with a moveTo because
    /// isChainPath is false.
    /// </summary>
    protected override void WriteShapeBezierPath(IxtadorBezierPath bezierPath)
    {
      if (IsShapeDrawable(bezierPath))
      {
        SvgElement attrElement = new SvgElement(SvgStrings.PathTagName);
        SvgAttribute attribute = new SvgAttribute(SvgStrings.PathAttributeNameD);
        this.MakePathAttributeValue(attribute, bezierPath, false);
        attrElement.Attributes.Add(attribute);

        attrElement.Attributes.Add(GetStyleAttribute(bezierPath, true));

        WriteElement(attrElement);
      }
    }

    /// <summary>
    /// Joins all subpaths into one d attribute. Only the first subpath starts with a moveTo, and
    /// each later one continues from the current point.
    /// </summary>
    protected override void WriteShapePath(IxtadorPath path)
    {
      if (IsShapeDrawable(path))
      {
        SvgElement attrElement;
        SvgAttribute attribute;

        attrElement = new SvgElement(SvgStrings.PathTagName);
        attribute = new SvgAttribute(SvgStrings.PathAttributeNameD);

        Boolean isFirstSubpath = true;
        IList<Subpath> subpathes = path.SubpathList;
        // Each subpath builds its shape from the end point of the previous subpath, and the first
        // one builds it from the path's own start point. This keeps the chained commands
        // continuous.
        for (int subpathIndex = 0; subpathIndex < subpathes.Count; subpathIndex++)
        {
          IxtadorShape shape = null;

          // Path의 첫 부분의 StartPoint가 PathShape의 StartPoint와 일치하지 않는 경우가 발생.
          // svg viewer에서는 첫 path를 그리기 위해 moveTo(pathStartPoint)가 필요하다.
          if (isFirstSubpath)
          {
            shape = subpathes[subpathIndex].GetShape(path.StartPointOfPath);
          }
          else
          {
            shape = subpathes[subpathIndex].GetShape(subpathes[subpathIndex - 1].SubpathEndPoint);
          }
          // A null shape adds nothing, and so does a shape type not listed below. The next subpath
          // still starts from the end point of the previous subpath.
          if (shape != null)
          {
            switch (shape.ShapeType)
            {
              case IxtadorShapeType.Polyline:
                // 시작부분 subpath에서만 moveTo(pathStartPoint) record 생성.
                if (isFirstSubpath)
                {
                  MakePathAttributeValue(attribute, shape as IxtadorPolyline, false);
                }
                else
                {
                  MakePathAttributeValue(attribute, shape as IxtadorPolyline, true);
                }
                break;
              case IxtadorShapeType.BezierPath:
                // 시작부분 subpath에서만 moveTo(pathStartPoint) record 생성.
                if (isFirstSubpath)
                {
                  MakePathAttributeValue(attribute, shape as IxtadorBezierPath, false);
                }
                else
                {
                  MakePathAttributeValue(attribute, shape as IxtadorBezierPath, true);
                }
                break;
              case IxtadorShapeType.EllipticalArc:
                // 시작부분 subpath에서만 moveTo(pathStartPoint) record 생성.
                IxtadorEllipticalArc arc = shape as IxtadorEllipticalArc;
                if (isFirstSubpath)
                {
                  MakePathAttributeValue(attribute, arc, false);
                }
                else
                {
                  MakePathAttributeValue(attribute, arc, true);
                }
                break;
            }
          }
          // The flag is cleared after the first iteration whether or not that subpath produced a
          // shape.
          if (isFirstSubpath)
          {
            isFirstSubpath = false;
          }
        }
        //Closed인 경우만 Z옵션이 의미가 있다. 그렇지 않으면, closed인 경우 z옵션에 의해 line이 더 그려지고
        //closed가 아닌 경우 z에 의해 다른 끝점에 직선이 표시되어 오차가 발생한다.
        if (path.Closed)
        {
          attribute.Values.Add(new ValueInfo(SvgStrings.PathDataZ));
        }
        attrElement.Attributes.Add(attribute);

        attrElement.Attributes.Add(GetStyleAttribute(path, true));

        WriteElement(attrElement);
      }
    }

    /// <summary>
    /// Explodes a clone of the text into dots and polylines and writes them as one group. Before
    /// the group it emits a CommentTagName element whose text is FillStyle.
    /// </summary>
    protected override void WriteShapeText(IxtadorText text)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();

      IxtadorText textClone = (IxtadorText)text.Clone();
      WriteSvgElement(SvgStrings.FillStyle);

      // false and MinSegmentSizeToExplode are passed the same way by every exploding writer in
      // this class.
      explodedResult = ShapeExploder.ExplodeShapes(textClone, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      WriteShapeGroup(groupShape);
    }

    protected override void WriteShapeGroup(IxtadorGroup group)
    {
      WriteSvgGroup(group);
    }

    /// <summary>
    /// Writes each exploded instance of the array inside one g element, preceded by a
    /// CommentTagName element carrying NoFillStyle.
    /// </summary>
    protected override void WriteShapePolarArray(IxtadorPolarArray polarArray)
    {
      IxtadorPolarArray array = (IxtadorPolarArray)polarArray.Clone();
      WriteSvgElement(SvgStrings.NoFillStyle);
      m_XmlTextWriter.WriteStartElement(SvgStrings.GroupTagName);
      // The enumerator is drained into a list because WriteShapeList takes a list.
      IEnumerator<IxtadorShape> arrayShapes = array.ExplodedArrayShapes.GetEnumerator();
      List<IxtadorShape> ls = new List<IxtadorShape>();
      while (arrayShapes.MoveNext())
      {
        ls.Add(arrayShapes.Current);
      }
      WriteShapeList(ls);
      m_XmlTextWriter.WriteEndElement();
    }

    /// <summary>
    /// Writes the basic shapes once as a template in a defs group with a generated id. It then
    /// places one use element per row and column that refers to that id.
    /// </summary>
    protected override void WriteShapeRectangularArray(IxtadorRectangularArray rectangularArray)
    {
      IxtadorRectangularArray array = (IxtadorRectangularArray)rectangularArray.Clone();
      // One clone is moved so the template sits at the origin. The other is scaled to give the
      // placement positions, so the original array stays untouched.
      IxtadorRectangularArray cloneRectangularArray = (IxtadorRectangularArray)rectangularArray.Clone();
      WriteSvgElement(SvgStrings.NoFillStyle);

      // make unit image
      IxtadorPoint firstShapeBottomleftpntIdx = new IxtadorPoint();
      m_XmlTextWriter.WriteStartElement(SvgStrings.DefsTagName);      //  <defs>

      m_XmlTextWriter.WriteStartElement(SvgStrings.GroupTagName);     //   <g>

      SvgAttribute imageGroupAttr = new SvgAttribute(SvgStrings.IdAttributeName);
      String id = SvgStrings.ImageIdName + (m_ImageIndex++);
      imageGroupAttr.Values.Add(new ValueInfo(id));
      WriteAttributeValue(imageGroupAttr);

      // Fills firstShapeBottomleftpntIdx with the unscaled lower-left corner of the array's
      // boundary.
      Boolean result = cloneRectangularArray.BoundaryLowerLeftCorner(firstShapeBottomleftpntIdx);
      // Moves the template so its lower-left corner goes to (0, m_DocumentHeight/m_Scale), which
      // scales to m_DocumentHeight and flips to 0. With a height of 200, scale 1 and a lower-left
      // Y of 50, the shift is +150. The template's lower-left corner therefore lands at SVG (0,0)
      // and the shapes extend into negative y.
      cloneRectangularArray.Move(-firstShapeBottomleftpntIdx.X, -(firstShapeBottomleftpntIdx.Y - m_DocumentHeight / m_Scale));    //  SVG Y axis Transform.

      // The template shapes go through the normal shape writers, which scale and flip them, so the
      // move above already allows for both steps.
      this.WriteShapeList(cloneRectangularArray.BasicShapeList);

      // Closes the template's g, then the next WriteEndElement closes defs.
      m_XmlTextWriter.WriteEndElement();

      m_XmlTextWriter.WriteEndElement();

      // The scaled array gives the corner and offsets in output units. The corner point is reused,
      // overwritten with the scaled lower-left.
      array.Scale(this.m_Scale);
      array.BoundaryLowerLeftCorner(firstShapeBottomleftpntIdx);
      Single firstShapeBottomleftpntIdx_Y = firstShapeBottomleftpntIdx.Y;
      // The flip works on a copy, so the unflipped corner stays available for computing each row's
      // start.
      IxtadorPoint onePointBottomLeft = firstShapeBottomleftpntIdx.Clone();
      // SVG Y axis Transform.
      this.AdjustYCoordinateOfPoint(onePointBottomLeft);

      m_XmlTextWriter.WriteStartElement(SvgStrings.GroupTagName);     //  <g>

      // Each cell emits a use element at the current point, and X advances by ColumnOffset. After
      // a row, X goes back to the first column and Y is recomputed from the unflipped corner plus
      // (row+1)×RowOffset, then flipped. With a corner Y of 10, RowOffset 5 and height 100, row 1
      // starts at 15, which flips to 85.
      for (int row = 0; row < array.RowCount; row++)
      {
        for (int column = 0; column < array.ColumnCount; column++)
        {
          SvgElement xlinkUseAttrElement = new SvgElement(SvgStrings.XlinkUseTagName);
          SvgAttribute attribute = new SvgAttribute(SvgStrings.XlinkUseAttributeNameX);
          attribute.Values.Add(new ValueInfo(onePointBottomLeft.X.ToString(CultureInfo.CurrentCulture)));
          xlinkUseAttrElement.Attributes.Add(attribute);

          attribute = new SvgAttribute(SvgStrings.XlinkUseAttributeNameY);
          attribute.Values.Add(new ValueInfo(onePointBottomLeft.Y.ToString(CultureInfo.CurrentCulture)));
          xlinkUseAttrElement.Attributes.Add(attribute);

          attribute = new SvgAttribute(SvgStrings.XlinkUseAttributeNameXLinkHref);
          attribute.Values.Add(new ValueInfo(SvgStrings.XlinkUseHrefFirstUrlValue + id));
          xlinkUseAttrElement.Attributes.Add(attribute);
          WriteElement(xlinkUseAttrElement);

          onePointBottomLeft.X += array.ColumnOffset;
        }
        onePointBottomLeft.X = firstShapeBottomleftpntIdx.X;
        onePointBottomLeft.Y = firstShapeBottomleftpntIdx_Y + (row + 1) * array.RowOffset;
        AdjustYCoordinateOfPoint(onePointBottomLeft);
      }

      m_XmlTextWriter.WriteEndElement();
    }

    /// <summary>
    /// Explodes the hatch into dots and polylines and writes them as one group, preceded by a
    /// FillStyle marker element.
    /// </summary>
    protected override void WriteShapeHatch(IxtadorHatch hatch)
    {
      IxtadorGroup groupShape = new IxtadorGroup();
      WriteSvgElement(SvgStrings.FillStyle);

      ShapeExplodeResult hatchExplodeResult = ShapeExploder.ExplodeShapes(hatch, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in hatchExplodeResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      //boundary가 associative가 아닌 경우 Boundary정보로부터 hackshape을 생성할 수 있다.
      //associate인 경우(현재 dxf경우에만 존재)boundary를 포함해서 그려준다. 이후 updateshape()을 해주어야
      // databnoundary로부터 다시 만들어질 수 있다.
      if (hatch.Associativity)
      {
        // For an associative hatch the boundary shapes join the group. IsShapeDrawable skips them
        // everywhere else because they are in m_InnerShapes.
        foreach (IxtadorShape boundaryShape in hatch.BoundaryShapeList)
        {
          groupShape.ShapeList.Add(boundaryShape);
        }
      }
      // hatch밑에 있는 polyline을 그리지 않게 하기 위해.
      m_IsBoundaryPolylineInHatch = true;
      WriteShapeGroup(groupShape);
      m_IsBoundaryPolylineInHatch = false;
    }

    /// <summary>
    /// Embeds the image as BMP data from ImageMagick, deflate-compressed and base64-encoded,
    /// prefixed with ImageData and written as the href of an image element.
    /// </summary>
    protected override void WriteShapeImage(IxtadorImage image)
    {
      String imageMagickImageEncoding = String.Empty;
      IxtadorImage imageClone = (IxtadorImage)image.Clone();
      SvgElement attrElement;
      SvgAttribute attribute = new SvgAttribute();

      using (MemoryStream outputStream = new MemoryStream())
      {
        // Closing deflateStream writes its final compressed block into outputStream before ToArray
        // reads it. ToArray still returns the data after a MemoryStream is closed.
        using (DeflateStream deflateStream = new DeflateStream(outputStream, CompressionLevel.Fastest))
        {
          using (MemoryStream memStreamTemp = new MemoryStream())
          {
            imageClone.ImageMagickImageData.Write(memStreamTemp, MagickFormat.Bmp);
            memStreamTemp.Seek(0, SeekOrigin.Begin);
            memStreamTemp.CopyTo(deflateStream);
            memStreamTemp.Close();
            deflateStream.Close();
          }
          Byte[] encodedDataBytes = outputStream.ToArray();
          if (encodedDataBytes != null)
          {
            imageMagickImageEncoding = Convert.ToBase64String(encodedDataBytes);
          }
          outputStream.Close();
        }
      }

      imageMagickImageEncoding = SvgStrings.ImageData + imageMagickImageEncoding;
      // Scaling happens after encoding, so it changes only the location and size, not the pixel
      // data.
      imageClone.Scale(m_Scale);

      attrElement = new SvgElement(SvgStrings.ImageTagName);

      attribute = new SvgAttribute(SvgStrings.ImageAttributeNameX);
      attribute.Values.Add(new ValueInfo(imageClone.Location.X.ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attribute = new SvgAttribute(SvgStrings.ImageAttributeNameY);
      // SVG Y axis Transform.
      imageClone.Location.Y += imageClone.ImageHeight;
      this.AdjustYCoordinateOfPoint(imageClone.Location);
      attribute.Values.Add(new ValueInfo(imageClone.Location.Y.ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attribute = new SvgAttribute(SvgStrings.ImageAttributeNameWidth);
      attribute.Values.Add(new ValueInfo(imageClone.ImageWidth.ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attribute = new SvgAttribute(SvgStrings.ImageAttributeNameHeight);
      attribute.Values.Add(new ValueInfo(imageClone.ImageHeight.ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attribute = new SvgAttribute(SvgStrings.ImageAttributeNameXLinkHref);
      attribute.Values.Add(new ValueInfo(imageMagickImageEncoding));
      attrElement.Attributes.Add(attribute);

      WriteElement(attrElement);
    }

    /// <summary>
    /// Same sequence as WriteShapeText, applied to a clone of the path text: a FillStyle marker
    /// element, an explode into dots and polylines, then one group.
    /// </summary>
    protected override void WriteShapePathText(IxtadorPathText pathText)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();
      IxtadorPathText pathTextClone = (IxtadorPathText)pathText.Clone();
      // Style 설정
      WriteSvgElement(SvgStrings.FillStyle);

      explodedResult = ShapeExploder.ExplodeShapes(pathTextClone, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      WriteShapeGroup(groupShape);
    }

    /// <summary>
    /// Unlike the other exploding writers, this one explodes the logo itself rather than a clone
    /// and writes no style marker element before the group.
    /// </summary>
    protected override void WriteShapeLogo(IxtadorLogo logo)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();
      explodedResult = ShapeExploder.ExplodeShapes(logo, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      WriteShapeGroup(groupShape);
    }

    /// <summary>
    /// Same sequence as WriteShapeText, applied to a clone of the simple text.
    /// </summary>
    protected override void WriteShapeSimpleText(IxtadorSimpleText simpleText)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();

      IxtadorSimpleText simpleTextClone = (IxtadorSimpleText)simpleText.Clone();
      // Style 설정
      WriteSvgElement(SvgStrings.FillStyle);

      explodedResult = ShapeExploder.ExplodeShapes(simpleTextClone, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      WriteShapeGroup(groupShape);
    }

    /// <summary>
    /// Same sequence as WriteShapeText, applied to a clone of the spiral.
    /// </summary>
    protected override void WriteShapeSpiral(IxtadorSpiral spiral)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();

      IxtadorSpiral spiralClone = (IxtadorSpiral)spiral.Clone();

      // Style 설정
      WriteSvgElement(SvgStrings.FillStyle);

      explodedResult = ShapeExploder.ExplodeShapes(spiralClone, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      this.WriteShapeGroup(groupShape);
    }

    /// <summary>
    /// Same sequence as WriteShapeText, applied to a clone of the barcode.
    /// </summary>
    protected override void WriteShapeBarcode(IxtadorBarcode barcode)
    {
      ShapeExplodeResult explodedResult;
      IxtadorGroup groupShape = new IxtadorGroup();

      IxtadorBarcode barcodeClone = (IxtadorBarcode)barcode.Clone();

      // Style 설정
      WriteSvgElement(SvgStrings.FillStyle);

      explodedResult = ShapeExploder.ExplodeShapes(barcodeClone, ExplodeOption.DotsAndPolylines, false, this.MinSegmentSizeToExplode);
      foreach (IxtadorShape resultShape in explodedResult.ResultShapes)
      {
        groupShape.ShapeList.Add(resultShape);
      }
      WriteShapeGroup(groupShape);
    }

    /// <summary>
    /// Builds a polyline through the first three corners and back to the first, then writes it
    /// through WriteShapePolyline. Corners beyond the third are not used.
    /// </summary>
    protected override void WriteShapeThreeDFace(Ixtador3DFace threeDFace)
    {
      IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
      polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());
      polyline.Vertices.Add(threeDFace.SecondCornerPoint.Clone());
      polyline.Vertices.Add(threeDFace.ThirdCornerPoint.Clone());
      polyline.Vertices.Add(threeDFace.FirstCornerPoint.Clone());

      WriteShapePolyline(polyline);
    }

    /// <summary>
    /// Creates the XML writer over WritingStream with a null encoding. An IOException makes this
    /// return false; any other exception propagates.
    /// </summary>
    protected override Boolean Initialize()
    {
      bool result = true;

      try
      {
        m_XmlTextWriter = new XmlTextWriter(WritingStream, null);
      }
      catch (System.IO.IOException)
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// The order matters. Settings and scale must be known before the comments and viewBox use
    /// them. WriteSvgStateInfo must run before WriteSvgDocumentAttributes, because the onload
    /// attribute depends on m_ContainDynamicShape. The root element is left open for the shapes.
    /// </summary>
    protected override void OnBeforeWritingShapes()
    {
      base.OnBeforeWritingShapes();

      m_StrokeWidth = ((SvgWriterSetting)this.WriterSettingInstance).StrokeWidth;
      m_SvgWritingCoordinateType = ((SvgWriterSetting)this.WriterSettingInstance).CoordinateTypeOfWriting;
      m_Description = ((SvgWriterSetting)this.WriterSettingInstance).FileDescription;

      m_Scale = Scale;
      // For Custom units the scale is multiplied by the units per inch. A Scale of 1 with 96 units
      // per inch gives m_Scale 96.
      if (this.DocumentOfShapes.Units.UnitType == UnitType.Custom)
      {
        m_Scale = m_Scale * this.DocumentOfShapes.Units.CustomUnitsPerInch;
      }

      // Scaling the stroke width here keeps it in the same output units as every scaled
      // coordinate.
      m_StrokeWidth = m_StrokeWidth * m_Scale;

      m_XmlTextWriter.Formatting = Formatting.Indented;
      m_XmlTextWriter.WriteStartDocument();
      m_XmlTextWriter.WriteDocType(ResourceStrings.SvgWriterFileType, ResourceStrings.SvgWriterDocTypePubId, ResourceStrings.SvgWriterDocTypeSysId, null);

      // annotation 정보 기술
      WriteSvgDocumentComment();
      // hatch 경계 형상 및 동적 형상 정보 수집
      WriteSvgStateInfo();
      // SVG document의 View Region 설정
      WriteSvgDocumentAttributes();
    }

    /// <summary>
    /// WriteEndDocument closes any elements still open, including the root svg element started in
    /// WriteSvgDocumentAttributes.
    /// </summary>
    protected override void OnAfterWrittenShapes()
    {
      base.OnAfterWrittenShapes();

      m_XmlTextWriter.WriteEndDocument();
      if (m_XmlTextWriter != null)
      {
        m_XmlTextWriter.Close();
      }
    }

    /// <summary>
    /// elementAttribute에 Attribute의 Name/Values 정보를 기술한다.
    /// </summary>
    /// <param name="elementAttribute">SvgAttribute</param>
    private void WriteAttributeValue(SvgAttribute elementAttribute)
    {
      // Writes every value into one attribute, each value followed by its Unit. Values are joined
      // with the CommaAndSpace separator and the last has none after it, so values a, b, c become
      // a, sep, b, sep, c.
      m_XmlTextWriter.WriteStartAttribute(elementAttribute.Name);

      for (Int32 valueIndex = 0; valueIndex < elementAttribute.Values.Count; valueIndex++)
      {
        ValueInfo valueInfo = elementAttribute.Values[valueIndex];
        String attributeValue = valueInfo.AttributeValue + elementAttribute.Values[valueIndex].Unit;
        if (valueIndex == elementAttribute.Values.Count - 1)
        {
          m_XmlTextWriter.WriteString(attributeValue);
        }
        else
        {
          m_XmlTextWriter.WriteString(attributeValue + BasicStrings.CommaAndSpace);
        }
      }

      m_XmlTextWriter.WriteEndAttribute();
    }

    private SvgAttribute GetStyleAttribute(IxtadorShape shape, Boolean isWithFill)
    {
      SvgAttribute retAttribute = new SvgAttribute(SvgStrings.CommonAttributeNameStyle);
      // Only closed or area shapes pass true and get fill:none. Lines are written with stroke
      // only. The declarations make one value, as an attribute's values are joined with ", ".
      String fill = isWithFill ? SvgStrings.StyleAttributeValueFillNone : String.Empty;
      // The stroke colour comes from shape.Color as ARGB and is converted to an HTML hex colour,
      // which drops alpha. The stroke width is the same m_StrokeWidth for every shape.
      retAttribute.Values.Add(new ValueInfo(fill + SvgStrings.StyleAttributeValueStroke + ColorTranslator.ToHtml(Color.FromArgb(shape.Color)) + SvgStrings.StyleAttributeValueSemiColon
        + SvgStrings.StyleAttributeValueStrokeWidth + m_StrokeWidth.ToString(CultureInfo.CurrentCulture)));
      return retAttribute;
    }

    /// <summary>
    /// Writes the element recursively. Only Element nodes get a start and end tag, so a Text child
    /// adds its Value as text inside the parent. Attributes are written before any text or
    /// children, as XmlTextWriter requires.
    /// </summary>
    private void WriteElement(SvgElement element)
    {
      if (element.NodeType == XmlNodeType.Element)
      {
        m_XmlTextWriter.WriteStartElement(element.Name);
      }

      // Write Attributes
      for (int i = 0; i < element.Attributes.Count; i++)
      {
        this.WriteAttributeValue(element.Attributes[i]);
      }

      if (!String.IsNullOrEmpty(element.Value))
      {
        m_XmlTextWriter.WriteString(element.Value);
      }

      if (element.ElementList.Count > 0)
      {
        foreach (SvgElement obj in element.ElementList)
        {
          WriteElement(obj);
        }
      }

      if (element.NodeType == XmlNodeType.Element)
      {
        m_XmlTextWriter.WriteEndElement();
      }
    }

    /// <summary>
    /// Builds a CommentTagName element holding one text child with the given content, then writes
    /// it as an ordinary element.
    /// </summary>
    private void WriteSvgElement(String elementContent)
    {
      SvgElement commentElement = new SvgElement(SvgStrings.CommentTagName);

      SvgElement contentElement = new SvgElement(BasicStrings.EmptyString);
      contentElement.NodeType = XmlNodeType.Text;
      contentElement.Value = elementContent;
      commentElement.ElementList.Add(contentElement);

      this.WriteElement(commentElement);
    }

    /// <summary>
    /// Writes XML comments with the description, the application's product name, the current local
    /// time and the bounding box both raw and multiplied by m_Scale.
    /// </summary>
    private void WriteSvgDocumentComment()
    {
      DateTime timeNow;
      // This empty rectangle is replaced by the document's bounding box below.
      IxtadorRectangle boundingBox = new IxtadorRectangle();

      // Skechbook Information
      m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentDescription + m_Description);
      m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentCreator + System.Windows.Forms.Application.ProductName);
      timeNow = DateTime.Now;
      m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentDate + timeNow.ToString());

      boundingBox = DocumentOfShapes.DocumentBoundingBox;
      if (boundingBox != null)
      {
        // Document Size Information
        m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentUpperRightX + boundingBox.UpperRightPoint.X + SvgStrings.DocumentCommentMid + boundingBox.UpperRightPoint.Y + SvgStrings.DocumentCommentEnd);
        m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentLowerLeftX + boundingBox.LowerLeftPoint.X + SvgStrings.DocumentCommentMid + boundingBox.LowerLeftPoint.Y + SvgStrings.DocumentCommentEnd);
        // Document Size Information(with Scale & Unit)
        m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentUpperRightXScaled + boundingBox.UpperRightPoint.X * m_Scale + SvgStrings.DocumentCommentMid + boundingBox.UpperRightPoint.Y * m_Scale + SvgStrings.DocumentCommentEnd);
        m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentLowerLeftXScaled + boundingBox.LowerLeftPoint.X * m_Scale + SvgStrings.DocumentCommentMid + boundingBox.LowerLeftPoint.Y * m_Scale + SvgStrings.DocumentCommentEnd);
      }
      // 축척, Frame의 Width/Height 정보, 단위정보는 SVG Root Element의 attribute로 표현한다.
      m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentHeight + boundingBox.Height * m_Scale);
      m_XmlTextWriter.WriteComment(SvgStrings.DocumentCommentWidth + boundingBox.Width * m_Scale);
    }

    private void WriteSvgDocumentAttributes()
    {
      IxtadorRectangle boundingBox = DocumentOfShapes.DocumentBoundingBox;
      // width and height are the unscaled bounding-box size with the document's unit suffix, while
      // the viewBox uses the scaled size. The viewer therefore fits the scaled coordinates onto a
      // canvas measured in document units.
      Single width = boundingBox.Width;
      String strWidthTemp = width.ToString(CultureInfo.CurrentCulture);
      Single height = boundingBox.Height;
      String strHeightTemp = height.ToString(CultureInfo.CurrentCulture);
      ValueInfo valWidth, valHeight;

      this.ConvertToValueInfoForWritingUnits(strWidthTemp, strHeightTemp, out valWidth, out valHeight);
      // This has to be assigned before any AdjustYCoordinate call, including the one just below
      // and every shape writer. The flip takes the drawing's scaled top edge to y 0 and its
      // bottom edge to the scaled height.
      m_DocumentHeight = boundingBox.UpperRightPoint.Y * this.m_Scale;      // SVG Y axis Transform

      // The viewBox min-x/min-y is the drawing's upper left corner, scaled, then flipped: with a
      // drawing from (5,3) to (15,8) and m_Scale 1 it is (5,0).
      IxtadorPoint originPoint = new IxtadorPoint(boundingBox.LowerLeftPoint.X, boundingBox.UpperRightPoint.Y);
      originPoint.Scale(m_Scale);
      this.AdjustYCoordinateOfPoint(originPoint);

      // SVG 문서 경계 기술
      m_XmlTextWriter.WriteStartElement(SvgStrings.DocumentTagName);

      SvgAttribute element = new SvgAttribute(SvgStrings.DocumentAttributeNameWidth);
      element.Values.Add(valWidth);
      this.WriteAttributeValue(element);

      element = new SvgAttribute(SvgStrings.DocumentAttributeNameHeight);
      element.Values.Add(valHeight);
      this.WriteAttributeValue(element);

      element = new SvgAttribute();
      element.Name = SvgStrings.DocumentAttributeViewBox;
      element.Values.Add(new ValueInfo(originPoint.X.ToString(CultureInfo.CurrentCulture)));
      element.Values.Add(new ValueInfo(originPoint.Y.ToString(CultureInfo.CurrentCulture)));
      // The viewBox is made of four values: the scaled and flipped corner, then width × m_Scale
      // and height × m_Scale.
      element.Values.Add(new ValueInfo((boundingBox.Width * m_Scale).ToString(CultureInfo.CurrentCulture)));
      element.Values.Add(new ValueInfo((boundingBox.Height * m_Scale).ToString(CultureInfo.CurrentCulture)));
      this.WriteAttributeValue(element);
      element = new SvgAttribute(SvgStrings.DocumentAttributeNameVersion);
      element.Values.Add(new ValueInfo(SvgStrings.DocumentAttributeValueVersion));
      this.WriteAttributeValue(element);
      // The onload attribute is written only when a clip region, dynamic tag or state tag shape
      // was found.
      if (m_ContainDynamicShape)
      {
        element = new SvgAttribute(SvgStrings.DocumentAttributeNameOnLoad);
        element.Values.Add(new ValueInfo(SvgStrings.DocumentAttributeValueOnLoad));
        this.WriteAttributeValue(element);
      }
      element = new SvgAttribute(SvgStrings.DocumentAttributeNameXmlns);
      element.Values.Add(new ValueInfo(SvgStrings.DocumentAttributeValueXmlns));
      this.WriteAttributeValue(element);
    }

    /// <summary>
    /// polyline 형상을 SVG Rect 형상으로 표현한다.
    /// <remarks>
    /// 회전된 경우 transform 속성으로 회전을 표현한다.
    /// </remarks>
    /// </summary>
    /// <param name="polyline">IxtadorPolyline</param>
    private void WriteShapeRectanglePolyline(IxtadorPolyline polyline)
    {
      SvgAttribute attribute;
      SvgElement attrElement;

      IxtadorPolyline scaledPolyline = (IxtadorPolyline)polyline.Clone();
      scaledPolyline.Scale(m_Scale);

      attrElement = new SvgElement(SvgStrings.RectTagName);

      // 축척을 적용한 형상의 점들을 Y좌표가 반전된 좌표계에 맞게 수정.
      AdjustYCoordinateOfPointList(scaledPolyline.Vertices);

      // The first edge's direction is taken in flipped coordinates, so it already matches the SVG
      // orientation. An edge of any non-zero angle makes the rectangle rotated.
      Double firstSegmentAngle = scaledPolyline.Vertices[0].DirectionAngleTo(scaledPolyline.Vertices[1]) * RadianToDegree;
      // When rotated, the position is carried by the rotate transform about vertex 3 and x and y
      // are written as zero. Otherwise x and y are vertex 3 itself.
      if (firstSegmentAngle != 0)
      {
        String strTransform = SvgStrings.Transform_Rotate_start + scaledPolyline.Vertices[3].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[3].Y.ToString(CultureInfo.CurrentCulture) + SvgStrings.Transform_Rotate_mid + firstSegmentAngle.ToString(CultureInfo.CurrentCulture) + SvgStrings.Transform_Rotate_end;
        attribute = new SvgAttribute(SvgStrings.EllipseAttributeNameTransform);
        attribute.Values.Add(new ValueInfo(strTransform));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.RectAttributeNameX);
        attribute.Values.Add(new ValueInfo(BasicStrings.ZeroString));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.RectAttributeNameY);
        attribute.Values.Add(new ValueInfo(BasicStrings.ZeroString));
        attrElement.Attributes.Add(attribute);
      }
      else
      {
        attribute = new SvgAttribute(SvgStrings.RectAttributeNameX);
        attribute.Values.Add(new ValueInfo(scaledPolyline.Vertices[3].X.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);

        attribute = new SvgAttribute(SvgStrings.RectAttributeNameY);
        attribute.Values.Add(new ValueInfo(scaledPolyline.Vertices[3].Y.ToString(CultureInfo.CurrentCulture)));
        attrElement.Attributes.Add(attribute);
      }

      attribute = new SvgAttribute(SvgStrings.RectAttributeNameWidth);
      attribute.Values.Add(new ValueInfo(scaledPolyline.Vertices[0].DistanceTo(scaledPolyline.Vertices[1]).ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attribute = new SvgAttribute(SvgStrings.RectAttributeNameHeight);
      attribute.Values.Add(new ValueInfo(scaledPolyline.Vertices[1].DistanceTo(scaledPolyline.Vertices[2]).ToString(CultureInfo.CurrentCulture)));
      attrElement.Attributes.Add(attribute);

      attrElement.Attributes.Add(GetStyleAttribute(scaledPolyline, true));

      WriteElement(attrElement);
    }

    /// <summary>
    /// 닫힌 polyline 형상을 SVG Polygon 형상으로 표현한다.
    /// </summary>
    /// <param name="polyline">IxtadorPolyline</param>
    private void WriteShapeClosedPolyline(IxtadorPolyline polyline)
    {
      SvgAttribute attribute;
      SvgElement attrElement;

      IxtadorPolyline scaledPolyline = (IxtadorPolyline)polyline.Clone();
      scaledPolyline.Scale(m_Scale);

      attrElement = new SvgElement(SvgStrings.PolygonTagName);
      attribute = new SvgAttribute(SvgStrings.PolylineAttributeNamePoints);

      // 축척을 적용한 형상의 점들을 Y좌표가 반전된 좌표계에 맞게 수정.
      AdjustYCoordinateOfPointList(scaledPolyline.Vertices);

      for (int vertexIndex = 0; vertexIndex < scaledPolyline.Vertices.Count; vertexIndex++)
      {
        String vertex = scaledPolyline.Vertices[vertexIndex].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[vertexIndex].Y;
        attribute.Values.Add(new ValueInfo(vertex));
      }

      attrElement.Attributes.Add(attribute);

      attrElement.Attributes.Add(GetStyleAttribute(scaledPolyline, true));

      WriteElement(attrElement);
    }

    /// <summary>
    /// IxtadorEllipticalArc형상을 Path로 변환한다
    /// </summary>
    /// <param name="attribute">다른 형상의 Path값과 연결되는 경우 Path 속성값</param>
    /// <param name="ea">IxtadorEllipticalArc형상</param>
    /// <param name="isChainPath">다른 형상과 연결되는 경우 attribute에 A가 설정된다. 반대인 경우 M으로
    /// Path가 설정된다.</param>
    private void MakePathAttributeValue(SvgAttribute attribute, IxtadorEllipticalArc ea, Boolean isChainPath)
    {
      // path로 ellipArc표현하기 참조:
      // http://www.w3.org/TR/SVG/implnote.html#ArcSyntax
      float startAngle, endAngle, xR, yR, axisAngle, sweepAngle;
      int arcParm;
      int dirParm;
      IxtadorPoint ellipseCenterPnt, startPnt, endPnt;

      IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc)ea.Clone();
      ellipticalArc.Scale(m_Scale);

      startAngle = ellipticalArc.StartAngle;
      xR = ellipticalArc.MajorLength;
      yR = ellipticalArc.RatioMinorMajor * xR;
      axisAngle = ellipticalArc.AxisAngle;
      ellipseCenterPnt = ellipticalArc.CenterPoint;
      sweepAngle = ellipticalArc.SweepAngle;
      endAngle = startAngle + sweepAngle;
      // Both points are computed in drawing coordinates from the parametric angles and flipped
      // afterwards. The centre itself is never flipped, since only the end points are written.
      startPnt = CalculatePoint(startAngle, xR, yR, axisAngle, ellipseCenterPnt);
      endPnt = CalculatePoint(endAngle, xR, yR, axisAngle, ellipseCenterPnt);

      if (sweepAngle < 0)
      {
        dirParm = 1;
      }
      else
      {
        dirParm = 0;
      }

      if (Math.Abs(sweepAngle) > Math.PI)
      {
        arcParm = 1;
      }
      else
      {
        arcParm = 0;
      }

      AdjustYCoordinateOfPoint(startPnt);
      AdjustYCoordinateOfPoint(endPnt);

      // In relative mode the arc's end point is written as a delta from the start point, which is
      // also the current point after the optional moveTo.
      if (m_SvgWritingCoordinateType == WritingCoordinateType.Relative)
      {
        IxtadorPoint delta = new IxtadorPoint(endPnt.X - startPnt.X, endPnt.Y - startPnt.Y);
        MakePathAttributeValue(attribute, SvgStrings.PathDataRMoveTo, SvgStrings.PathDataRArcTo, startPnt, delta, axisAngle, arcParm, dirParm, xR, yR, isChainPath);
      }
      else
      {
        MakePathAttributeValue(attribute, SvgStrings.PathDataMoveTo, SvgStrings.PathDataArcTo, startPnt, endPnt, axisAngle, arcParm, dirParm, xR, yR, isChainPath);
      }
    }

    /// <summary>
    /// IxtadorBezierPath형상을 Path로 변환한다
    /// </summary>
    /// <param name="attribute">다른 형상의 Path값과 연결되는 경우 Path 속성값</param>
    /// <param name="bezierPath">IxtadorBezierPath형상</param>
    /// <param name="isChainPath">다른 형상과 연결되는 경우 attribute에 A가 설정된다. 반대인 경우 M으로
    /// Path가 설정된다.</param>
    private void MakePathAttributeValue(SvgAttribute attribute, IxtadorBezierPath bezierPath, Boolean isChainPath)
    {
      Single currX, currY;
      IxtadorBezierPath cloneBezierPath = (IxtadorBezierPath)bezierPath.Clone();
      String attributeValue = String.Empty;
      //축척 반영
      cloneBezierPath.Scale(m_Scale);
      // 클라이언트의 Y 좌표계에 따른 변경
      AdjustYCoordinateOfPointList(cloneBezierPath.ControlPoints);
      // path로 beizer표현하기 참조:
      // http://www.w3.org/TR/SVG/implnote.html#ArcSyntax
      // http://www.w3.org/TR/SVG/shapes.html#PathDataCurveCommands
      List<IxtadorPoint> controlPtList = PointUtil.CreateClone(cloneBezierPath.ControlPoints);
      // Relative deltas of the first curve are measured from point 0. Those of each later group
      // are measured from the point just before the group's index, for example P3 for the group at
      // 4.
      if (m_SvgWritingCoordinateType == WritingCoordinateType.Relative)
      {
        IxtadorPoint prevControlPt = new IxtadorPoint();
        if (!isChainPath)
        {
          attributeValue = SvgStrings.PathDataRMoveTo + controlPtList[0].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[0].Y.ToString(CultureInfo.CurrentCulture);
          attribute.Values.Add(new ValueInfo(attributeValue));
        }
        // delta 좌표값으로 표시. 시작점에서 이동 좌표값.
        currX = controlPtList[1].X - controlPtList[0].X;
        currY = controlPtList[1].Y - controlPtList[0].Y;
        attributeValue = SvgStrings.PathDataCommandBezierTo + currX + BasicStrings.CommaAndSpace + currY;
        attribute.Values.Add(new ValueInfo(attributeValue));
        for (int ptIdx = 2; ptIdx < 4; ptIdx++)
        {
          currX = controlPtList[ptIdx].X - controlPtList[0].X;
          currY = controlPtList[ptIdx].Y - controlPtList[0].Y;
          attributeValue = currX.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + currY.ToString(CultureInfo.CurrentCulture);
          attribute.Values.Add(new ValueInfo(attributeValue));
        }
        if (controlPtList.Count > 4)
        {
          for (int ptIdx = 4; ptIdx < controlPtList.Count; ptIdx += 3)
          {
            prevControlPt = controlPtList[ptIdx - 1];
            if ((ptIdx + 2) < controlPtList.Count)
            {
              currX = controlPtList[ptIdx + 1].X - prevControlPt.X;
              currY = controlPtList[ptIdx + 1].Y - prevControlPt.Y;
              if (ptIdx == 4)
              {
                attributeValue = SvgStrings.PathDataCommandRQuadraticTo + currX.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + currY.ToString(CultureInfo.CurrentCulture);
                attribute.Values.Add(new ValueInfo(attributeValue));
              }
              else
              {
                attributeValue = currX.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + currY.ToString(CultureInfo.CurrentCulture);
                attribute.Values.Add(new ValueInfo(attributeValue));
              }
              currX = controlPtList[ptIdx + 2].X - prevControlPt.X;
              currY = controlPtList[ptIdx + 2].Y - prevControlPt.Y;
              attributeValue = currX.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + currY.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
          }
        }
      }
      else
      {
        if (!isChainPath)
        {
          attributeValue = SvgStrings.PathDataMoveTo + controlPtList[0].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[0].Y.ToString(CultureInfo.CurrentCulture);
          attribute.Values.Add(new ValueInfo(attributeValue));
        }
        attributeValue = SvgStrings.PathDataCommandBezier + controlPtList[1].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[1].Y.ToString(CultureInfo.CurrentCulture);
        attribute.Values.Add(new ValueInfo(attributeValue));
        for (int ptIdx = 2; ptIdx < 4; ptIdx++)
        {
          attributeValue = controlPtList[ptIdx].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[ptIdx].Y.ToString(CultureInfo.CurrentCulture);
          attribute.Values.Add(new ValueInfo(attributeValue));
        }
        if (controlPtList.Count > 4)
        {
          for (int ptIdx = 4; ptIdx < controlPtList.Count; ptIdx += 3)
          {
            if ((ptIdx + 2) < controlPtList.Count)
            {
              if (ptIdx == 4)
              {
                attributeValue = SvgStrings.PathDataCommandQuadraticTo + controlPtList[ptIdx + 1].X + BasicStrings.CommaAndSpace + controlPtList[ptIdx + 1].Y;
                attribute.Values.Add(new ValueInfo(attributeValue));
              }
              else
              {
                attributeValue = controlPtList[ptIdx + 1].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[ptIdx + 1].Y.ToString(CultureInfo.CurrentCulture);
                attribute.Values.Add(new ValueInfo(attributeValue));
              }
              attributeValue = controlPtList[ptIdx + 2].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + controlPtList[ptIdx + 2].Y.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
          }
        }
      }
    }

    /// <summary>
    /// IxtadorPolyline형상을 Path로 변환한다
    /// </summary>
    /// <param name="attribute">다른 형상의 Path값과 연결되는 경우 Path 속성값</param>
    /// <param name="polyline">IxtadorPolyline형상</param>
    /// <param name="isChainPath">다른 형상과 연결되는 경우 attribute에 H 또는 V가 설정된다. 반대인 경우 M으로
    /// Path가 설정된다.</param>
    private void MakePathAttributeValue(SvgAttribute attribute, IxtadorPolyline polyline, Boolean isChainPath)
    {
      String attributeValue;

      IxtadorPolyline scaledPolyline = (IxtadorPolyline)polyline.Clone();
      scaledPolyline.Scale(m_Scale);

      // 축척을 적용한 형상의 점들을 Y좌표가 반전된 좌표계에 맞게 수정.
      AdjustYCoordinateOfPointList(scaledPolyline.Vertices);

      Int32 vertexCount = scaledPolyline.Vertices.Count;
      Single xOrDelta, yOrDelta;

      if (vertexCount > 0)
      {
        if (m_SvgWritingCoordinateType == WritingCoordinateType.Relative)
        {
          if (!isChainPath)
          {
            attributeValue = SvgStrings.PathDataRMoveTo + scaledPolyline.Vertices[0].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[0].Y.ToString(CultureInfo.CurrentCulture);
            attribute.Values.Add(new ValueInfo(attributeValue));
          }
          // Relative deltas are taken between consecutive flipped vertices, so a drawing move
          // upward gives a negative Y delta.
          for (int index = 0; index < scaledPolyline.Vertices.Count - 1; index++)
          {
            if (scaledPolyline.Vertices[index].X == scaledPolyline.Vertices[index + 1].X)  //  X 좌표가 같은 경우
            {
              yOrDelta = scaledPolyline.Vertices[index + 1].Y - scaledPolyline.Vertices[index].Y;
              attributeValue = SvgStrings.PathDataRLineV + yOrDelta.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
            else if (scaledPolyline.Vertices[index].Y == scaledPolyline.Vertices[index + 1].Y)  //  Y 좌표가 같은 경우
            {
              xOrDelta = scaledPolyline.Vertices[index + 1].X - scaledPolyline.Vertices[index].X;
              attributeValue = SvgStrings.PathDataRLineH + xOrDelta.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
            else
            {
              xOrDelta = scaledPolyline.Vertices[index + 1].X - scaledPolyline.Vertices[index].X;
              yOrDelta = scaledPolyline.Vertices[index + 1].Y - scaledPolyline.Vertices[index].Y;
              attributeValue = SvgStrings.PathDataRLineTo + xOrDelta.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + yOrDelta.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
          }
        }
        else
        {
          if (!isChainPath)
          {
            attributeValue = SvgStrings.PathDataMoveTo + scaledPolyline.Vertices[0].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[0].Y.ToString(CultureInfo.CurrentCulture);
            attribute.Values.Add(new ValueInfo(attributeValue));
          }
          for (int index = 0; index < scaledPolyline.Vertices.Count - 1; index++)
          {
            if (scaledPolyline.Vertices[index].X == scaledPolyline.Vertices[index + 1].X)  // X 좌표가 같은 경우
            {
              attributeValue = SvgStrings.PathDataLineV + scaledPolyline.Vertices[index + 1].Y.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
            else if (scaledPolyline.Vertices[index].Y == scaledPolyline.Vertices[index + 1].Y)  // Y 좌표가 같은 경우
            {
              attributeValue = SvgStrings.PathDataLineH + scaledPolyline.Vertices[index + 1].X.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
            else
            {
              attributeValue = SvgStrings.PathDataLineTo + scaledPolyline.Vertices[index + 1].X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + scaledPolyline.Vertices[index + 1].Y.ToString(CultureInfo.CurrentCulture);
              attribute.Values.Add(new ValueInfo(attributeValue));
            }
          }
        }
      }
    }

    /// <summary>
    /// Wraps the group's shapes in one g element. When the hatch flag is set on entry, it stays set
    /// while the shapes are listed and is cleared when they are done.
    /// </summary>
    private void WriteSvgGroup(IxtadorGroup shape)
    {
      m_XmlTextWriter.WriteStartElement(SvgStrings.GroupTagName);
      if (m_IsBoundaryPolylineInHatch)
      {
        m_IsBoundaryPolylineInHatch = true;
        WriteShapeList(shape.ShapeList);
        m_IsBoundaryPolylineInHatch = false;
      }
      else
      {
        WriteShapeList(shape.ShapeList);
      }
      m_XmlTextWriter.WriteEndElement();
    }

    /// <summary>
    /// Hatch의 경계 형상들을 수집하고, 동적 형상(clipRgn, dynamicTag, stateTag)의 포함 여부를 확인한다.
    /// </summary>
    private void WriteSvgStateInfo()
    {
      IList<IxtadorLayer> layerList = DocumentOfShapes.LayerList;
      m_InnerShapes = new List<IxtadorShape>();
      foreach (IxtadorLayer layer in layerList)
      {
        foreach (IxtadorShape shape in layer.ShapeList)
        {
          switch (shape.ShapeType)
          {
            case IxtadorShapeType.Hatch:
              IxtadorHatch hatch = (IxtadorHatch)shape;
              foreach (IxtadorShape boundaryShape in hatch.BoundaryShapeList)
              {
                if (!m_InnerShapes.Contains(boundaryShape))
                  m_InnerShapes.Add(boundaryShape);
              }
              break;
            case IxtadorShapeType.ClipRgn:
              m_ContainDynamicShape = true;
              break;
            case IxtadorShapeType.DynamicTag:
              m_ContainDynamicShape = true;
              break;
            case IxtadorShapeType.StateTag:
              m_ContainDynamicShape = true;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Attaches a unit suffix to the root width and height by unit type. Custom and Millimeter use
    /// the same suffix string, and any other unit type sets no unit here.
    /// </summary>
    private void ConvertToValueInfoForWritingUnits(String strWidth, String strHeight, out ValueInfo valWidth, out ValueInfo valHeight)
    {
      valWidth = new ValueInfo(strWidth);
      valHeight = new ValueInfo(strHeight);

      switch (this.DocumentOfShapes.Units.UnitType)
      {
        case UnitType.Millimeter:
          valWidth.Unit = SvgStrings.AttributeUnitWidth;
          valHeight.Unit = SvgStrings.AttributeUnitWidth;
          break;
        case UnitType.Centimeter:
          valWidth.Unit = SvgStrings.AttributeUnitCm;
          valHeight.Unit = SvgStrings.AttributeUnitCm;
          break;
        case UnitType.Inch:
          valWidth.Unit = SvgStrings.AttributeUnitIn;
          valHeight.Unit = SvgStrings.AttributeUnitIn;
          break;
        case UnitType.Custom:
          valWidth.Unit = SvgStrings.AttributeUnitWidth;
          valHeight.Unit = SvgStrings.AttributeUnitWidth;
          break;
      }
    }

    /// <summary>
    ///  Y축을 스케치북의 y축의 방향에 맞게 변환하여 준다.
    /// </summary>
    /// <param name="point"></param>
    private void AdjustYCoordinateOfPoint(IxtadorPoint point)
    {
      // This maps a drawing Y (upward) into SVG space (downward) as y' = m_DocumentHeight - y. For
      // example, with a top edge of 200, y = 50 becomes 150. Applying it twice returns the
      // original value. It must run only after m_DocumentHeight is set and only on points that
      // are already scaled, because m_DocumentHeight is itself a scaled top edge.
      point.Y = m_DocumentHeight - point.Y;
    }

    /// <summary>
    /// Y축을 스케치북에 맞게 변환하여 준다.
    /// </summary>
    /// <param name="pntList"></param>
    private void AdjustYCoordinateOfPointList(IList<IxtadorPoint> pntList)
    {
      // Applies the same flip as AdjustYCoordinateOfPoint to each point in place, so the list must
      // already be scaled and must not be flipped twice.
      foreach (IxtadorPoint point in pntList)
      {
        point.Y = m_DocumentHeight - point.Y;
      }
    }

    /// <summary>
    ///  중첩된 도형에 대해 그리지 않는다. Hatch에 associate된 경우 Hatch영역이 어디부터 어디까지인지 파악되기 전에
    ///  boundary를 그리는 경우가 발생한다.
    /// </summary>
    /// <param name="shape"></param>
    /// <returns></returns>
    private Boolean IsShapeDrawable(IxtadorShape shape)
    {
      // Any shape is drawable while a hatch group is being written. Outside that, hatch boundary
      // shapes are skipped, so they appear only through an associative hatch.
      bool isValid = false;
      if (m_IsBoundaryPolylineInHatch)
      {
        isValid = true;
      }
      else if (!m_InnerShapes.Contains(shape))
      {
        isValid = true;
      }

      return isValid;
    }

    /// <summary>
    /// Returns the point at parametric angle startAngle on an ellipse with radii xR and yR, rotated
    /// by axisAngle about the centre. With the centre at (0,0), radii 2 and 1, no rotation and an
    /// angle of π/2, the result is (0,1).
    /// </summary>
    private static IxtadorPoint CalculatePoint(float startAngle, float xR, float yR, float axisAngle, IxtadorPoint ellipseCenterPoint)
    {
      IxtadorPoint retPointValue = new IxtadorPoint();

      double tempAxisAngleCos = Math.Cos(axisAngle);
      double tempAxisAngleSin = Math.Sin(axisAngle);

      double startAngleCos = Math.Cos(startAngle);
      double startAngleSin = Math.Sin(startAngle);

      retPointValue.X = (float)(ellipseCenterPoint.X + xR * startAngleCos * tempAxisAngleCos - yR * startAngleSin * tempAxisAngleSin);
      retPointValue.Y = (float)(ellipseCenterPoint.Y + xR * startAngleCos * tempAxisAngleSin + yR * startAngleSin * tempAxisAngleCos);

      return retPointValue;
    }

    /// <summary>
    /// Path의 Arc 형상의 경우, to-Point(endPnt-startPnt), rotate degree, sweepflag, largearcflag, 
    /// </summary>
    /// <param name="attribute">Element Attribute</param>
    /// <param name="strCommandR">MoveTo Command string</param>
    /// <param name="strCommandA">ArcTo Command string</param>
    /// <param name="pnt1">Start Point</param>
    /// <param name="pnt2">End Point</param>
    /// <param name="axisAngle">rotate degree</param>
    /// <param name="arcFlag"></param>
    /// <param name="sweepFlag"></param>
    /// <param name="xRadius"></param>
    /// <param name="yRadius"></param>
    /// <param name="isChainPath">복수의 도형이 연결된 경우의 PathData 설정에 대해 처리</param>
    private static void MakePathAttributeValue(SvgAttribute attribute, String strCommandR, String strCommandA, IxtadorPoint pnt1, IxtadorPoint pnt2, Single axisAngle, Int32 arcFlag, Int32 sweepFlag, Single xRadius, Single yRadius, Boolean isChainPath)
    {
      if (!isChainPath)
      {
        attribute.Values.Add(new ValueInfo(strCommandR + pnt1.X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + pnt1.Y.ToString(CultureInfo.CurrentCulture)));
      }
      attribute.Values.Add(new ValueInfo(strCommandA + xRadius.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + yRadius.ToString(CultureInfo.CurrentCulture)));
      attribute.Values.Add(new ValueInfo((-(axisAngle * RadianToDegree)).ToString(CultureInfo.CurrentCulture)));
      attribute.Values.Add(new ValueInfo(arcFlag.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + sweepFlag.ToString(CultureInfo.CurrentCulture)));
      attribute.Values.Add(new ValueInfo(pnt2.X.ToString(CultureInfo.CurrentCulture) + BasicStrings.CommaAndSpace + pnt2.Y.ToString(CultureInfo.CurrentCulture)));
    }
  }
}
