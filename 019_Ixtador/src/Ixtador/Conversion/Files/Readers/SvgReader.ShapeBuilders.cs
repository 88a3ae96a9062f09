/*
 * Converts parsed SVG shape elements (rect, circle, ellipse, polyline, polygon, text and path)
 * into Ixtador shapes built by ShapeFactory. Each builder walks the element's attributes once and
 * copies the ones it recognises into the shape's geometry. It collects every other attribute into
 * a CssClass, then applies that class with ApplyStyles and any transform attribute with
 * ApplyTransform. Y values are passed through Negate and X values are not. The text builder also
 * reads and writes the reader's shared characterSetting, currentClass and classStack, so its
 * result depends on the elements converted before it. RegisterElementIds converts child elements
 * and stores their shapes under their id in elementAttributes.
 */
namespace Ixtador.Conversion.Files.Readers
{

    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using App.Fonts;
    using Framework;
    using Framework.Shapes;
    using Ixtador.Conversion.Files.Common;
    using Ixtador.Conversion.Files.Readers.Svg;
    using Ixtador.Conversion.Files.Writers.Svg;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.Text;
    #endregion


    /// <summary>
    /// Class to read the specified SVG File. 
    /// </summary>
    public sealed partial class SvgReader : FileReader, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Reads a rectangle element.
        /// </summary>
        /// <param name="element">The rectangle element</param>
        /// <returns>The shape, or null when the width or height is zero</returns>
        private IxtadorShape BuildRectangleShape(SvgElement element)
        {
            // Width and height stay 0 and the radii stay 0 unless the matching attribute is
            // present, so a rectangle with no width attribute is built with zero width and is not
            // treated as invalid.
            float width, height, radiusX, radiusY;
            SvgAttribute transform = null;
            IxtadorPoint position = new IxtadorPoint();
            IxtadorPolyline rectangle;
            bool isTransform = false;
            // Set only by an explicit zero width or height; checked after the attribute loop so
            // that every attribute's errors are logged before null is returned.
            bool isInvalid = false;
            // Becomes true as soon as an rx or ry attribute appears, even with a zero value, and
            // then sends the element down the rounded-path branch.
            bool isRounded = false;
            string strMsgLog;

            // Receives every attribute that is not geometry or transform; ApplyStyles reads it
            // later to style the finished shape.
            CssClass selected = new CssClass(Values.Elements.Rect);

            width = 0f;
            height = 0f;
            radiusX = 0f;
            radiusY = 0f;
            // Default origin used when x or y is absent; Y goes through Negate like every parsed Y
            // value.
            position = new IxtadorPoint(0f, Negate(0f));

            // Created before the attributes are read but used only for square corners; the rounded
            // branch returns a separate path and leaves this polyline unused.
            rectangle = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            rectangle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);

            foreach (SvgAttribute sattribute in element.Attributes)
            {
                // Attributes with an empty value list are skipped entirely, so they reach neither
                // the geometry nor the style class.
                if (sattribute.Values.Count > 0)
                {
                    switch (sattribute.Name)
                    {
                        case Values.Attribute.PosX:
                            position.X = GetValueInPoints(sattribute.Values[0], Justify.Horizontal);
                            break;
                        case Values.Attribute.PosY:
                            // Y is negated on read, and the corner calculation below depends on
                            // that sign.
                            position.Y = Negate(GetValueInPoints(sattribute.Values[0], Justify.Vertical));
                            break;
                        case Values.Attribute.Width:
                            width = GetValueInPoints(sattribute.Values[0], Justify.Horizontal);
                            // A negative width is logged and building continues with that value;
                            // only an exact zero sets isInvalid and makes the method return null.
                            if (width < 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                            }
                            else if (width == 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsZero,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                                isInvalid = true;
                            }
                            break;
                        case Values.Attribute.Height:
                            height = GetValueInPoints(sattribute.Values[0], Justify.Vertical);
                            // Handled like width: a negative value is logged and kept, and zero is
                            // logged and invalidates the element.
                            if (height < 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                            }
                            else if (height == 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsZero,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                                isInvalid = true;
                            }
                            break;
                        case Values.Attribute.RadiusX:
                            isRounded = true;
                            // Radii use the Diagonal justification, unlike x and width
                            // (Horizontal) or y and height (Vertical).
                            radiusX = GetValueInPoints(sattribute.Values[0], Justify.Diagonal);
                            if (radiusX < 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                            }
                            break;
                        case Values.Attribute.RadiusY:
                            isRounded = true;
                            radiusY = GetValueInPoints(sattribute.Values[0], Justify.Diagonal);
                            if (radiusY < 0f)
                            {
                                strMsgLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeValueIsNegative,
                                    element.LineNo,
                                    sattribute.Name,
                                    element.Name);
                                ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                            }
                            break;
                        case Values.Attribute.Transform:
                            // Kept aside rather than applied at once, because the transform must
                            // act on the finished geometry after styling.
                            transform = sattribute;
                            isTransform = true;
                            break;
                        default:
                            // Any attribute not matched above, such as fill or stroke, is left to
                            // ApplyStyles to interpret.
                            selected.Properties.Add(sattribute);
                            break;
                    }
                }
            }

            if (isInvalid)
            {
                return null;
            }

            // When only one of rx or ry was given, the other is still 0 here; ClampCornerRadii
            // receives both by ref together with the final width and height and may change either.
            if (isRounded)
            {
                List<float> values = new List<float>();
                ClampCornerRadii(ref radiusX, ref radiusY, width, height);
                // The values go into the list in the order x, y, width, height, rx, ry, and
                // CreateRoundedRectPath receives them in that order.
                values.Add(position.X);
                values.Add(position.Y);
                values.Add(width);
                values.Add(height);
                values.Add(radiusX);
                values.Add(radiusY);

                IxtadorPath path = CreateRoundedRectPath(values);
                // Styles are applied to the path before it is transformed, so the transformed
                // shape carries the styles.
                ApplyStyles(selected, path, element.Name, element.LineNo);
                if (isTransform)
                {
                    path = (IxtadorPath)ApplyTransform(path, transform, element);
                }
                return path;
            }

            // Height is subtracted from the already negated Y; with position (10, -20), width 30
            // and height 5 the corner is (40, -25).
            IxtadorPoint corner = new IxtadorPoint(position.X + width, position.Y - height);
            // Vertices go in the order start, down, opposite corner, across: (10, -20), (10, -25),
            // (40, -25), (40, -20) for the example above.
            rectangle.Vertices.Add(position);
            rectangle.Vertices.Add(new IxtadorPoint(position.X, corner.Y));
            rectangle.Vertices.Add(corner);
            rectangle.Vertices.Add(new IxtadorPoint(corner.X, position.Y));
            // Closed supplies the fourth edge from the last vertex back to the first, so the first
            // vertex is not added a second time.
            rectangle.Closed = true;

            ApplyStyles(selected, rectangle, element.Name, element.LineNo);
            if (isTransform)
            {
                rectangle = (IxtadorPolyline)ApplyTransform(rectangle, transform, element);
            }

            return rectangle;
        }

        /// <summary>
        /// Reads a circle element.
        /// </summary>
        /// <param name="element">The circle element</param>
        /// <returns>The shape</returns>
        private IxtadorShape BuildCircleShape(SvgElement element)
        {
            IxtadorEllipticalArc circle = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            circle.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
            // A sweep of 2π radians makes the elliptical arc a full circle.
            circle.SweepAngle = (float)(Math.PI * 2.0);
            // Default centre and zero radius apply when cx, cy or the radius attribute is missing.
            circle.CenterPoint = new IxtadorPoint(0, Negate(0f));
            circle.MajorLength = 0;

            SvgAttribute transform = null;
            CssClass selected = new CssClass(element.Name);
            IxtadorShape shape;

            foreach (SvgAttribute sattribute in element.Attributes)
            {
                if (sattribute.Values.Count > 0)
                {
                    switch (sattribute.Name)
                    {
                        case Values.Attribute.CenterX:
                            circle.CenterPoint.X = GetValueInPoints(sattribute.Values[0], Justify.Horizontal);
                            break;
                        case Values.Attribute.CenterY:
                            circle.CenterPoint.Y = Negate(GetValueInPoints(sattribute.Values[0], Justify.Vertical));
                            break;
                        // The radius is stored as the arc's MajorLength; no ratio is set, so the
                        // circle keeps whatever ratio ShapeFactory gave it.
                        case Values.Attribute.Raduis:
                            circle.MajorLength = GetValueInPoints(sattribute.Values[0], Justify.Diagonal);
                            break;
                        case Values.Attribute.Transform:
                            transform = sattribute;
                            break;
                        default:
                            selected.Properties.Add(sattribute);
                            break;
                    }
                }
            }

            // Unlike the rectangle, the transform is applied first and the styles are then put on
            // the transformed shape.
            if (transform != null)
            {
                shape = ApplyTransform(circle, transform, element);
                ApplyStyles(selected, shape, element.Name, element.LineNo);
                return shape;
            }

            ApplyStyles(selected, circle, element.Name, element.LineNo);
            return circle;
        }

        /// <summary>
        /// Reads an ellipse element.
        /// </summary>
        /// <param name="element">The ellipse element</param>
        /// <returns>The shape</returns>
        private IxtadorShape BuildEllipseShape(SvgElement element)
        {
            IxtadorShape shape = null;
            SvgAttribute transform = null;
            bool isTransform = false;
            float minorRadius = 0f;
            bool isMinorRadius = false;
            CssClass selected = new CssClass(element.Name);
            // Built in the same way as the circle, with a full 2π sweep and a zero MajorLength as
            // default, but with the Ellipse manipulator.
            IxtadorEllipticalArc ellipticalArc = (IxtadorEllipticalArc) ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ellipticalArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Ellipse);
            ellipticalArc.SweepAngle = (float)(Math.PI * 2.0);
            ellipticalArc.CenterPoint = new IxtadorPoint(0, Negate(0f));
            ellipticalArc.MajorLength = 0;

            // As in the circle reader, attributes the ellipse reader does not recognise are
            // collected into the style class.
            foreach (SvgAttribute sattribute in element.Attributes)
            {
                if (sattribute.Values.Count > 0)
                {
                    switch (sattribute.Name)
                    {
                        case Values.Attribute.CenterX:
                            ellipticalArc.CenterPoint.X = GetValueInPoints(sattribute.Values[0], Justify.Horizontal);
                            break;
                        case Values.Attribute.CenterY:
                            ellipticalArc.CenterPoint.Y = Negate(GetValueInPoints(sattribute.Values[0], Justify.Vertical));
                            break;
                        case Values.Attribute.RadiusX:
                            // rx becomes the major length no matter whether it is larger than ry.
                            ellipticalArc.MajorLength = GetValueInPoints(sattribute.Values[0], Justify.Diagonal);
                            break;
                        case Values.Attribute.RadiusY:
                            // ry is only stored here; the ratio is computed after the loop, so the
                            // result is the same whether rx or ry comes first in the element.
                            minorRadius = GetValueInPoints(sattribute.Values[0], Justify.Diagonal);
                            isMinorRadius = true;
                            break;
                        case Values.Attribute.Transform:
                            transform = sattribute;
                            isTransform = true;
                            break;
                        default:
                            selected.Properties.Add(sattribute);
                            break;
                    }
                }
            }

            // For rx 40 and ry 10 the ratio is 10 / 40 = 0.25; without an ry attribute the
            // factory's ratio is left unchanged.
            if (isMinorRadius)
            {
                ellipticalArc.RatioMinorMajor = minorRadius / ellipticalArc.MajorLength;
            }

            // As in the circle builder, the transform is applied before the styles.
            if (isTransform)
            {
                shape = ApplyTransform(ellipticalArc, transform, element);
                ApplyStyles(selected, shape, element.Name, element.LineNo);
                return shape;
            }

            ApplyStyles(selected, ellipticalArc, element.Name, element.LineNo);
            return ellipticalArc;
        }

        /// <summary>
        /// Returns an open polyline whose vertices and styles are filled by ReadPolyline.
        /// </summary>
        private IxtadorPolyline BuildPolylineShape(SvgElement element)
        {
            IxtadorPolyline func = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            // The shape is passed by ref, so ReadPolyline may replace the instance as well as fill
            // it.
            ReadPolyline(ref func, element, element.Name);

            return func;
        }

        private IxtadorPolyline BuildPolygonShape(SvgElement element)
        {
            IxtadorPolyline func = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            // Closed is set before ReadPolyline runs; this is the only difference from
            // BuildPolylineShape.
            func.Closed = true;

            ReadPolyline(ref func, element, element.Name);

            return func;
        }

        /// <summary>
        /// Returns every shape produced for one text element, including those from its child
        /// elements; the list is empty when the styling steps report that no text should be drawn.
        /// </summary>
        private IList<IxtadorShape> BuildTextShapes(SvgElement element)
        {
            IList<IxtadorShape> listOfshape = new List<IxtadorShape>();
            bool isText = true;
            bool isTransform = false;
            SvgAttribute transform = null;
            string strLine = string.Empty;

            #region Style determination
            
            // Starts from the class left by the previous text element, which is replaced below
            // when a stack entry or stylesheet class exists.
            CssClass selectedClass = currentClass;
            CssClass defaultClass = new CssClass(element.Name);
            // Works on a clone, so changes reach the shared characterSetting only through the
            // copy-back after styling.
            CharacterSetting currentCharacter = this.characterSetting.Clone();
            // Text height is reset to the default for every text element before its own style
            // properties can override it.
            currentCharacter.TextHeight = ConvertLength(new ValueInfo(TextValues.Height, TextValues.Default), Justify.Vertical);

            #endregion

            // The x, y and offset lists collect per-character positions from the attributes and
            // from child elements, and LayoutText uses them to place the characters.
            List<IxtadorShape> shapeLine = new List<IxtadorShape>();
            List<float> xpoints = new List<float>();
            List<float> ypoints = new List<float>();
            List<float> xoffsetPoints = new List<float>();
            List<float> yoffsetPoints = new List<float>();
            List<CharacterSetting> characters = new List<CharacterSetting>();

            #region Styling configure

            // The innermost class on classStack takes precedence; the stylesheet lookup by element
            // name is used only when the stack is empty.
            if (classStack.Count > 0)
            {
                selectedClass = classStack[classStack.Count - 1];
            }
            else if (!styleSheet.IsEmpty())
            {
                selectedClass = styleSheet.FindClass(element.Name);
            }

            // Fills the position lists, puts style attributes into defaultClass, captures the
            // transform, and returns whether the element should produce text.
            isText = this.ApplyAttributes(element.Attributes,
                    xpoints, ypoints,
                    xoffsetPoints, yoffsetPoints,
                    ref defaultClass, ref transform, ref isTransform);

            // Attributes on the element itself are merged with the inherited or stylesheet class.
            selectedClass = this.MergeClasses(selectedClass, defaultClass);

            if (selectedClass.Properties != null)
            {
                if (selectedClass.Properties.Count > 0)
                {
                    // When the merged class has properties, its result replaces the value from
                    // ApplyAttributes, so styling alone decides whether text is generated.
                    isText = this.ApplyStyleProperties(selectedClass, currentCharacter, ypoints);
                }
            }

            // The styled settings and class are written back to the reader, so the child elements
            // converted below and later text elements inherit them.
            this.characterSetting = currentCharacter.Clone();
            currentClass = selectedClass;
            // From here on isTransform no longer refers to a transform; it records whether a text
            // node or child element has already been processed, and the transform stays in
            // transform.
            isTransform = false;

            #endregion

            #region Text Generation

            if (isText)
            {
                foreach (SvgElement svgelement in element.ElementList)
                {
                    if (svgelement.NodeType == XmlNodeType.Text )
                    {
                        // Text nodes are turned into characters in place, and element nodes such
                        // as tspan are converted recursively.
                        strLine = svgelement.Value;

                        // Only the literal character sequence "&#xA;" is removed; other whitespace
                        // in the text is kept.
                        strLine = strLine.Replace("&#xA;", string.Empty);

                        if (isTransform)
                        {
                            // Every text node after the first gets a leading space, so consecutive
                            // text runs are separated by one space.
                            strLine = ' ' + strLine;
                        }
                        isTransform = true;

                        // Adds the characters of this run to the pending characters list with the
                        // current settings and class.
                        BuildCharacters(strLine, currentCharacter, characters, selectedClass);
                    }
                    else
                    {
                        // The child receives the pending characters and the shared position lists;
                        // when it returns shapes, those characters count as laid out and a new
                        // list is started.
                        listOfshape = this.ConvertElement(svgelement, currentCharacter, characters,
                                                          xpoints, ypoints,
                                                          xoffsetPoints, yoffsetPoints);

                        if (listOfshape.Count > 0)
                        {
                            AddShapes(shapeLine, listOfshape);
                            listOfshape = new List<IxtadorShape>();
                            characters = new List<CharacterSetting>();
                            isTransform = true;
                        }
                        else
                        {
                            // The flag is set even when the child produced nothing, so the next
                            // text node still gets its leading space.
                            isTransform = true;
                        }
                    }
                }

                // no next characters, just generate the current string
                if (isTransform & characters.Count > 0)
                {
                    // Characters left over after the last child are laid out here with the same
                    // position lists.
                    shapeLine.AddRange(LayoutText(
                                                xpoints, ypoints,
                                                xoffsetPoints, yoffsetPoints,
                                                characters
                                     ));
                }
                
                // Each shape is styled and then transformed on its own with the element's
                // transform, so the whole text run is not transformed as one group.
                for ( int i = 0; i < shapeLine.Count ; i++)
                {
                    this.ApplyStyles(selectedClass, shapeLine[i], element.Name, element.LineNo);
                    if (transform != null)
                    {
                        shapeLine[i] = ApplyTransform(shapeLine[i], transform, element);                        
                    }
                }
            }

            #endregion

            // When isText is false, no children are converted and the empty list is returned.
            return shapeLine;
        }

        /// <summary>
        /// Reads a path of the drawing
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        /// <seealso href="https://www.w3.org/TR/2003/REC-SVG11-20030114/paths.html#PathData" />
        private IList<IxtadorShape> BuildPathShapes(SvgElement element)
        {
            // The path data is first scanned only to count command kinds, and the counts then
            // choose one of four conversion routes.
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            int cubicCount = 0;
            int arcCount = 0;
            int quadraticCount = 0;
            int smoothCubicCount = 0;
            int smoothQuadraticCount = 0;
            int lineCount = 0;
            SvgAttribute transform = null;
            CssClass result = new CssClass(element.Name);

            foreach (SvgAttribute attrib in element.Attributes)
            {
                if (attrib.Values.Count > 0)
                {
                    if (attrib.Name == Values.Attribute.PathData)
                    {
                        for (int i = 0; i < attrib.Values.Count; i++)
                        {
                            // Move commands and numbers match no case and are not counted; close
                            // path is counted as a line command.
                            switch (attrib.Values[i].AttributeValue)
                            {
                                case Values.PathTypes.ClosePath:          // closed path
                                case Values.PathTypes.ClosePath2:
                                case Values.PathTypes.AbsoluteLine:       // line
                                case Values.PathTypes.RelativeLine:
                                case Values.PathTypes.AbsoluteVerticalLine:   // vertical line
                                case Values.PathTypes.RelativeVerticalLine:
                                case Values.PathTypes.AbsoluteHorizontalLine: // horizontal line
                                case Values.PathTypes.RelativeHorizontalLine:
                                    lineCount++;
                                    break;
                                case Values.PathTypes.AbsoluteArc:        // arc
                                case Values.PathTypes.RelativeArc:
                                    arcCount++;
                                    break;
                                case Values.PathTypes.AbsoluteCubicCurve:     // cubic curve
                                case Values.PathTypes.RelativeCubicCurve:
                                    cubicCount++;
                                    break;
                                case Values.PathTypes.AbsoluteQuadraticCurve: // quad curve
                                case Values.PathTypes.RelativeQuadraticCurve:
                                    quadraticCount++;
                                    break;
                                case Values.PathTypes.AbsoluteSmoothCubicCurve:
                                case Values.PathTypes.RelativeSmoothCubicCurve:
                                    smoothCubicCount++;
                                    break;
                                case Values.PathTypes.AbsoluteSmoothQuadraticCurve:
                                case Values.PathTypes.RelativeSmoothQuadraticCurve:
                                    smoothQuadraticCount++;
                                    break;
                            }

                            // The scan stops at the first line-type command or at a second arc,
                            // because either one already sends the whole path to ConvertPathToPath.
                            // Commands after that point are never counted.
                            if (lineCount > 0 || arcCount > 1)
                            {
                                break;
                            }
                        }

                        // Any line-type command, including close path, sends the whole path to
                        // ConvertPathToPath.
                        if (lineCount > 0)
                        {
                            // create polyline
                            shapes = ConvertPathToPath(attrib, element.LineNo);
                        }
                        else if (arcCount == 1 && cubicCount == 0 && quadraticCount == 0
                                 && smoothCubicCount == 0 && smoothQuadraticCount == 0)
                        {
                            shapes.Add(ConvertPathToLine(attrib));
                        }
                        else if (arcCount == 0 && smoothCubicCount == 0 && smoothQuadraticCount == 0
                                 && (cubicCount > 0 || quadraticCount > 0))
                        {
                            IxtadorBezierPath path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

                            ParsePathData(path, attrib, element);

                            // may be there is nothing to create bezier
                            if (path != null)
                            {
                                if (path.ControlPoints.Count > 0)
                                {
                                    shapes.Add(path);
                                }
                            }
                        }
                        else if (arcCount == 0 && cubicCount == 0 && quadraticCount == 0
                                 && (smoothCubicCount > 0 || smoothQuadraticCount > 0))
                        {
                            IxtadorBezierPath path = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);

                            ConvertQuadraticToCubicBezier(path, attrib, element);

                            // may be there is nothing to create bezier
                            if (path != null)
                            {
                                if (path.ControlPoints.Count > 0)
                                {
                                    shapes.Add(path);
                                }
                            }
                        }
                        else
                        {
                            // Every other mix, such as an arc with a cubic curve or data with only
                            // move commands (all counts zero), goes to ConvertPathToPath.
                            shapes = ConvertPathToPath(attrib, element.LineNo);
                        }
                    }
                    else if (attrib.Name == Values.Attribute.Transform)
                    {
                        // A second path-data attribute would replace the shapes built from the
                        // first, because shapes is reassigned.
                        transform = attrib;
                    }
                    else
                    {
                        // Styles are applied after the loop, so attribute order does not matter
                        // and a style attribute placed before d still reaches the shapes.
                        result.Properties.Add(attrib);
                    }
                }
            }

            // no property definition to shapes, let current properties affected
            if (result.Properties.Count > 0)
            {
                for (int i = 0; i < shapes.Count; i++)
                {
                    this.ApplyStyles(result, shapes[i], element.Name, element.LineNo);
                }
            }

            if ( transform != null )
            {
                for ( int i = 0; i < shapes.Count; i ++ )
                {
                    // Each shape is replaced by its transformed result, so the list holds the
                    // transformed shapes.
                    shapes[i] = ApplyTransform(shapes[i], transform, element);
                }
            }

            return shapes;
        }

        /// <summary>
        /// Convert Points to Bezier
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="attrib"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        /// <seealso href="https://www.w3.org/TR/2003/REC-SVG11-20030114/paths.html#PathData" />
        /// <remarks>
        /// + According to path specification, 
        ///   + context on new path will follow the end point of last path
        /// </remarks>
        private IxtadorBezierPath ParsePathData(IxtadorBezierPath shape, SvgAttribute attrib, SvgElement element)
        {
            // Holds the numbers read since the last command; it is converted into a curve when the
            // next curve or move command arrives, or after the loop.
            IList<float> pointList = new List<float>();
            string pathType = string.Empty;
            string command;
            string strMsgLog;
            // Turns false on any unsupported command and only suppresses the flush after the loop;
            // the commands and numbers that follow are still read.
            bool isValue = true;
            float value;
            IxtadorPoint currentpoint = new IxtadorPoint();
            IList<IxtadorBezierPath> bezierPath = new List<IxtadorBezierPath>();
            // Alternates between 0 and 1, so numbers are read as horizontal then vertical; every
            // command resets it, which keeps each command's pairs aligned.
            int j = 0;

            for (int i = 0; i < attrib.Values.Count; i++)
            {
                command = attrib.Values[i].AttributeValue;

                if (IsCommand(command))
                {
                    if (command == Values.PathTypes.AbsoluteMove
                        || command == Values.PathTypes.RelativeMove)
                    {
                        // A move that follows a curve first flushes that curve's pending points,
                        // so the curve is emitted before a new subpath starts.
                        if (pathType != string.Empty
                            && pathType != Values.PathTypes.AbsoluteMove
                            && pathType != Values.PathTypes.RelativeMove
                            && pointList.Count > 0)
                        {
                            bezierPath = ConvertPathToCurve(currentpoint, ref shape, pathType, pointList, false);

                            // The flushed curve holds currentpoint, so a copy of its end point
                            // becomes the current point the move starts from.
                            if (shape.ControlPoints.Count > 0)
                            {
                                currentpoint = shape.ControlPoints[shape.ControlPoints.Count - 1].Clone();
                            }
                        }
                        // A move discards any numbers still pending, including those of an earlier
                        // move.
                        pointList = new List<float>();
                        pathType = command;
                        j = 0;
                    }
                    else if (command == Values.PathTypes.AbsoluteCubicCurve
                             || command == Values.PathTypes.RelativeCubicCurve
                             || command == Values.PathTypes.AbsoluteQuadraticCurve
                             || command == Values.PathTypes.RelativeQuadraticCurve)
                    {
                        // Points collected after a move command only set the start of the next
                        // curve and are not emitted. The move's first pair is used, so "M 10 20 C
                        // ..." starts the curve at (10, -20); "m" adds it to the current point.
                        if (pathType == Values.PathTypes.AbsoluteMove)
                        {
                            currentpoint.X = pointList[0];
                            currentpoint.Y = Negate(pointList[1]);
                            pointList = new List<float>();
                        }
                        else if (pathType == Values.PathTypes.RelativeMove)
                        {
                            currentpoint = new IxtadorPoint(currentpoint.X + pointList[0], currentpoint.Y + Negate(pointList[1]));
                            pointList = new List<float>();
                        }
                        else
                        {
                            // A curve command following another curve flushes the earlier one and
                            // continues from the last control point it produced.
                            bezierPath = ConvertPathToCurve(currentpoint, ref shape, pathType, pointList, false);

                            if (shape.ControlPoints.Count > 0)
                            {
                                currentpoint = shape.ControlPoints[shape.ControlPoints.Count - 1].Clone();
                            }

                            pointList = new List<float>();
                        }

                        pathType = command;
                        j = 0;
                    }
                    else
                    {
                        // Any other command letter, for example an arc or a smooth curve mixed
                        // into this path, is logged as an incorrect attribute value.
                        strMsgLog = string.Format(CultureInfo.InvariantCulture,
                                                  ErrorMessages.ErrLog_AttributeValueIsIncorrect,
                                                  element.LineNo,
                                                  attrib.Name,
                                                  element.Name);
                        ErrorInformationInstance.ErrorInformation.Add(strMsgLog);
                        isValue = false;
                    }
                }
                else
                {
                    // For "C 1 2 3 4 5 6" the values 1, 3 and 5 use Horizontal and 2, 4 and 6 use
                    // Vertical.
                    if (j == 0)
                    {
                        value = GetValueInPoints(attrib.Values[i], Justify.Horizontal);
                        j++;
                    }
                    else
                    {
                        value = GetValueInPoints(attrib.Values[i], Justify.Vertical);
                        j = 0;
                    }
                    pointList.Add(value);
                }
            }

            // The last command's points are converted only when every command was valid; otherwise
            // the curves already flushed in the loop are kept.
            if (isValue)
            {
                bezierPath = ConvertPathToCurve(currentpoint, ref shape, pathType, pointList, false);
            }
            else if (shape.ControlPoints.Count == 0)
            {
                if (bezierPath.Count > 0)
                {
                    bezierPath[0] = null;
                }
            }

            // Returns the first entry of the last ConvertPathToCurve result, or null when there is
            // none; the shape passed in has been filled either way.
            return bezierPath.Count > 0 ? bezierPath[0] : null;
        }

        /// <summary>
        /// Converts the child elements and registers the shapes of those with an id
        /// </summary>
        /// <param name="element">The SvgElement</param>
        private void RegisterElementIds(SvgElement element)
        {
            string key = null;
            IList<IxtadorShape> shapes = new List<IxtadorShape>();
            foreach (SvgElement elem in element.ElementList)
            {
                // Every child is converted, even one without an id; only shapes of children with a
                // non-empty id are stored.
                shapes = ConvertElement(elem);
                if (!string.IsNullOrEmpty(elem.Id))
                {
                    key = elem.Id;
                    // The value stored is the full shape list for that child, so a group or text
                    // child stores several shapes under one id.
                    elementAttributes.Add(key, shapes);
                }
            }
        }

        #endregion
    }
}
