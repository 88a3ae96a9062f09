/*
 * Converts SVG geometry and text into Ixtador shapes: a rounded rectangle becomes a closed path of
 * four straight edges joined by corner arcs, a point list becomes polyline vertices, and text
 * becomes one setting per character that is then laid out into shapes. For text, ConvertElement
 * drives the work recursively. ApplyAttributes sorts an element's attributes into coordinate lists
 * and a merged CSS class, and ApplyStyleProperties turns that class into font settings and shifts
 * the y values by a height taken from font metrics. BuildCharacters then makes one setting per
 * character, and LayoutText places them at absolute or relative positions. Coordinate lists are
 * passed from parent to child calls and changed in place, so a child's layout can move where the
 * parent's next text starts. Fonts that MapSvgSdkFonts does not map are recorded in the shared
 * fontNames list, and deferTextLayout is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using App.Fonts;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Font = System.Drawing.Font;
using SvgElement = Ixtador.Conversion.Files.Writers.Svg.SvgElement;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// Class SvgReader - deals with Svg file formats
    /// </summary>
    /// <seealso cref="FileReader" />
    /// <seealso cref="IDisposable" />
    public sealed partial class SvgReader : FileReader, IDisposable
    {
        /// <summary>
        /// Creates a rounded rectangle path.
        /// </summary>
        /// <param name="attributeValueList">The attribute value list.</param>
        /// <returns>IxtadorPath.</returns>
        private static IxtadorPath CreateRoundedRectPath(IList<float> attributeValueList)
        {
            IxtadorPoint startPoint;
            IxtadorPoint endPoint;
            float cx;
            float cy;
            float rx;
            float ry;
            float x;
            float y;
            Subpath subpath;

            IxtadorPath ixtadorPath;
            IxtadorPolyline ixtadorPolyline;
            IxtadorShape ixtadorEllipticalArcShape;
            Subpath subpathEllipticalArc;

            ixtadorPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
            ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            // The list must hold at least six values in this order: cx and cy are the corner the
            // outline is built around, rx and ry are the full extent along x and y, and x and y
            // are the corner radii. Vertical extents are subtracted from cy, so the shape grows
            // toward smaller y. Example with cx=0, cy=0, rx=100, ry=50, x=10, y=5: the edges run
            // (10,0)→(90,0), (100,-5)→(100,-45), (90,-50)→(10,-50) and (0,-45)→(0,-5), with an arc
            // between each pair.
            cx = attributeValueList[0];
            cy = attributeValueList[1];
            rx = attributeValueList[2];
            ry = attributeValueList[3];
            x = attributeValueList[4];
            y = attributeValueList[5];

            startPoint = new IxtadorPoint();
            endPoint = new IxtadorPoint();

            // The path begins after the first corner radius, so the top edge's first vertex sits x
            // past cx rather than on the corner itself.
            startPoint.X = cx + x;
            startPoint.Y = cy;

            ixtadorPath.StartPointOfPath = startPoint;

            ixtadorPolyline.Vertices.Add(startPoint);

            endPoint.X = cx + rx - x;
            endPoint.Y = cy;

            ixtadorPolyline.Vertices.Add(endPoint);

            subpath = new PolylineSubpath();

            subpath.SetShape(ixtadorPolyline);

            ixtadorPath.SubpathList.Add(subpath);

            // These seven values are laid out like an SVG arc command: x and y radii, rotation 0,
            // large-arc flag 0, sweep flag 1, then the end point at indexes 5 and 6. Only the end
            // point is overwritten between corners, so the radii and flags stay the same for all
            // four arcs.
            IList<float> ellipticalAttributeValueList = new List<float>();

            ellipticalAttributeValueList.Add(x);
            ellipticalAttributeValueList.Add(y);
            ellipticalAttributeValueList.Add(0);
            ellipticalAttributeValueList.Add(0);
            ellipticalAttributeValueList.Add(1);

            // The arc starts at the point where the top edge ended, so the two subpaths share that
            // point.
            startPoint = endPoint;

            endPoint = new IxtadorPoint((cx + rx), cy - y);
            // Every arc end point handed to CreateSvgArc has its Y passed through Negate, while
            // the start points passed with it keep the values computed here.
            endPoint.Y = Negate(endPoint.Y);
            ellipticalAttributeValueList.Add(endPoint.X);
            ellipticalAttributeValueList.Add(endPoint.Y);
            ixtadorEllipticalArcShape = CreateSvgArc(startPoint, ellipticalAttributeValueList);
            // A corner gets a subpath only when CreateSvgArc returns a non-null shape of type
            // EllipticalArc; any other result adds nothing for that corner, so the neighbouring
            // straight edges are not joined there.
            if (ixtadorEllipticalArcShape != null)
            {
                if (ixtadorEllipticalArcShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathEllipticalArc = new EllipticalArcSubpath();
                    subpathEllipticalArc.SetShape(ixtadorEllipticalArcShape);
                    ixtadorPath.SubpathList.Add(subpathEllipticalArc);
                }
            }

            // A new polyline is created for each edge because the previous instance is still
            // referenced by the subpath added above; reusing it would add vertices to that earlier
            // edge.
            ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            startPoint = new IxtadorPoint((cx + rx), (cy - y));
            ixtadorPolyline.Vertices.Add(startPoint);

            endPoint = new IxtadorPoint((cx + rx), (cy - ry + y));
            ixtadorPolyline.Vertices.Add(endPoint);

            subpath = new PolylineSubpath();

            subpath.SetShape(ixtadorPolyline);

            ixtadorPath.SubpathList.Add(subpath);

            // Only the arc end point in the shared list is replaced; the radii and flags set for
            // the first corner carry over to this one.
            ellipticalAttributeValueList[5] = (cx + rx - x);
            ellipticalAttributeValueList[6] = Negate((cy - ry));

            startPoint = endPoint;

            endPoint = new IxtadorPoint((cx + rx - x), (cy - ry));
            endPoint.Y = Negate(endPoint.Y);
            ixtadorEllipticalArcShape = CreateSvgArc(startPoint, ellipticalAttributeValueList);
            if (ixtadorEllipticalArcShape != null)
            {
                if (ixtadorEllipticalArcShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathEllipticalArc = new EllipticalArcSubpath();
                    subpathEllipticalArc.SetShape(ixtadorEllipticalArcShape);
                    ixtadorPath.SubpathList.Add(subpathEllipticalArc);
                }
            }

            ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            startPoint = new IxtadorPoint((cx + rx - x), (cy - ry));
            ixtadorPolyline.Vertices.Add(startPoint);

            endPoint = new IxtadorPoint((cx + x), (cy - ry));
            ixtadorPolyline.Vertices.Add(endPoint);

            subpath = new PolylineSubpath();

            subpath.SetShape(ixtadorPolyline);

            ixtadorPath.SubpathList.Add(subpath);

            // The third arc ends at (cx, cy - ry + y) before negation, which is the top of the
            // left edge.
            ellipticalAttributeValueList[5] = cx;
            ellipticalAttributeValueList[6] = Negate((cy - ry + y));


            startPoint = endPoint;

            endPoint = new IxtadorPoint(cx, (cy - ry + y));

            ixtadorEllipticalArcShape = CreateSvgArc(startPoint, ellipticalAttributeValueList);
            if (ixtadorEllipticalArcShape != null)
            {
                if (ixtadorEllipticalArcShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathEllipticalArc = new EllipticalArcSubpath();
                    subpathEllipticalArc.SetShape(ixtadorEllipticalArcShape);
                    ixtadorPath.SubpathList.Add(subpathEllipticalArc);
                }
            }

            ixtadorPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

            // The left edge starts from the point (cx, cy - ry + y), built without negation, and
            // runs to (cx, cy - y).
            startPoint = endPoint;
            ixtadorPolyline.Vertices.Add(startPoint);

            endPoint = new IxtadorPoint(cx, (cy - y));
            ixtadorPolyline.Vertices.Add(endPoint);

            subpath = new PolylineSubpath();

            subpath.SetShape(ixtadorPolyline);

            ixtadorPath.SubpathList.Add(subpath);

            // The last arc ends at (cx + x, cy) before negation, which is where the path started.
            ellipticalAttributeValueList[5] = (cx + x);
            ellipticalAttributeValueList[6] = Negate(cy);

            startPoint = endPoint;

            ixtadorEllipticalArcShape = CreateSvgArc(startPoint, ellipticalAttributeValueList);
            if (ixtadorEllipticalArcShape != null)
            {
                if (ixtadorEllipticalArcShape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    subpathEllipticalArc = new EllipticalArcSubpath();
                    subpathEllipticalArc.SetShape(ixtadorEllipticalArcShape);
                    ixtadorPath.SubpathList.Add(subpathEllipticalArc);
                }
            }

            // Closed marks the path as closed after the final corner arc; no separate segment back
            // to the start point is added.
            ixtadorPath.Closed = true;

            return ixtadorPath;
        }

        /// <summary>
        /// Reads an element's point-list attribute into vertices of the given polyline and routes
        /// the other attributes into a CSS class for styling. The polyline is passed by ref because
        /// ApplyTransform may return a different instance, which then replaces the caller's.
        /// </summary>
        private void ReadPolyline(ref IxtadorPolyline ixtadorPolyline, SvgElement svgElement, string strSvgClassAttrValue)
        {
            IxtadorPoint ixtadorPoint;
            bool definedHeight = false;
            SvgAttribute svgHeightAttribute = null;
            CssClass combineCssClass;
            string strErr;

            // The class that collects non-geometry attributes is built from strSvgClassAttrValue,
            // so ApplyStyles receives those attributes together with that class value.
            combineCssClass = new CssClass(strSvgClassAttrValue);

            foreach (SvgAttribute svgAttribute in svgElement.Attributes)
            {
                // Attributes with no values are skipped entirely, including an empty point list or
                // an empty StringTable.A(15608) attribute.
                if (svgAttribute.Values.Count <= 0)
                {
                    continue;
                }

                if (svgAttribute.Name == StringTable.A(15791))
                {
                    // Points come as x,y pairs, so an odd count means a coordinate is missing. The
                    // error is logged with the element's line number, and the whole attribute is
                    // skipped, so none of its points are added.
                    if (svgAttribute.Values.Count % 2 != 0)
                    {
                        strErr = string.Format(CultureInfo.InvariantCulture,
                        ErrorMessages.ErrLog_AttributeFormatIncorrect,
                        svgElement.LineNo,
                        svgAttribute.Name,
                        svgElement.Name);

                        ErrorInformationInstance.ErrorInformation.Add(strErr);
                        continue;
                    }

                    int outerCount = 0;
                    // Example: the values 0 0 10 5 20 0 give three vertices, (0,0), (10,5) and
                    // (20,0), with each Y passed through Negate. X is converted with Justify.Left
                    // and Y with Justify.Center.
                    while (outerCount < svgAttribute.Values.Count - 1)
                    {
                        ixtadorPoint = new IxtadorPoint();

                        ixtadorPoint.X = GetValueInPoints(svgAttribute.Values[outerCount], Justify.Left);

                        ixtadorPoint.Y = Negate(GetValueInPoints(svgAttribute.Values[outerCount + 1], Justify.Center));

                        ixtadorPolyline.Vertices.Add(ixtadorPoint);

                        outerCount += 2;
                    }
                }
                else if (svgAttribute.Name == StringTable.A(15608))
                {
                    // Only the last attribute with this name is kept. It is applied once, after
                    // every point has been read, so the transform sees the complete vertex list.
                    svgHeightAttribute = svgAttribute;
                    definedHeight = true;
                }
                else
                {
                    combineCssClass.Properties.Add(svgAttribute);
                }
            }

            if (definedHeight)
            {
                ixtadorPolyline = (IxtadorPolyline)ApplyTransform(ixtadorPolyline, svgHeightAttribute, svgElement);
            }

            // Styles are applied last, to whichever polyline instance ApplyTransform returned.
            ApplyStyles(combineCssClass, ixtadorPolyline, strSvgClassAttrValue, svgElement.LineNo);
        }

        /// <summary>
        /// Sorts one element's attributes into groups. The four coordinate attributes append
        /// converted values to the caller's lists and set isHeightDefinedFlag. A class reference
        /// merges the matching style sheet class, and the StringTable.A(15608) attribute is handed
        /// back through isHeightDefined. Every other attribute joins combineCssClass. Values are
        /// appended and never cleared, so the caller must pass empty lists to get only this
        /// element's values.
        /// </summary>
        private bool ApplyAttributes(IList<SvgAttribute> inputCssAttributeList,
                                     IList<float> xCoordinate,
                                     IList<float> yCoordinate,
                                     IList<float> radiusX,
                                     IList<float> radiusY,
                                     ref CssClass combineCssClass,
                                     ref SvgAttribute isHeightDefined,
                                     ref bool isHeightDefinedFlag)
        {
            bool isValid = true;

            foreach (SvgAttribute svgAttribute in inputCssAttributeList)
            {
                SvgAttribute newSvgAttribute = svgAttribute;
                string attributeName = newSvgAttribute.Name;

                if (attributeName == StringTable.A(9959))
                {
                    foreach (ValueInfo valueInfo in newSvgAttribute.Values)
                    {
                        ValueInfo newValueInfo = valueInfo;
                        // One attribute can carry several values, and each becomes its own entry;
                        // for example, the values 10 20 30 add three x coordinates, each converted
                        // with Justify.Left.
                        xCoordinate.Add(GetValueInPoints(newValueInfo, Justify.Left));
                    }

                    isHeightDefinedFlag = true;
                }
                else if (attributeName == StringTable.A(7715))
                {
                    foreach (ValueInfo valueInfo in newSvgAttribute.Values)
                    {
                        float yValue;
                        yValue = GetValueInPoints(valueInfo, Justify.Center);
                        // Y values are negated as they are stored, matching the Y handling in
                        // ReadPolyline.
                        yCoordinate.Add(Negate(yValue));
                    }

                    isHeightDefinedFlag = true;
                }
                else if (attributeName == StringTable.A(15804))
                {
                    foreach (ValueInfo valueInfo in newSvgAttribute.Values)
                    {
                        // Both radius lists use Justify.Right. LayoutText treats a non-empty
                        // radius list as a request for relative placement.
                        radiusX.Add(GetValueInPoints(valueInfo, Justify.Right));
                    }

                    isHeightDefinedFlag = true;
                }
                else if (attributeName == StringTable.A(15809))
                {
                    foreach (ValueInfo valueInfo in newSvgAttribute.Values)
                    {
                        radiusY.Add(GetValueInPoints(valueInfo, Justify.Right));
                    }

                    isHeightDefinedFlag = true;
                }
                else if (attributeName == StringTable.A(15814))
                {
                    // The class lookup is skipped when the style sheet is empty. Only the first
                    // value names the class, and a class with null or no properties leaves
                    // combineCssClass unchanged.
                    if (!styleSheet.IsEmpty())
                    {
                        CssClass style = styleSheet.FindClass(newSvgAttribute.Values[0].AttributeValue);
                        if (style.Properties != null && style.Properties.Count > 0)
                        {
                            combineCssClass = MergeClasses(combineCssClass, style);
                        }
                    }
                }
                else if (attributeName == StringTable.A(15608))
                {
                    // This attribute is returned to the caller but does not set
                    // isHeightDefinedFlag; only the four coordinate attributes do.
                    isHeightDefined = newSvgAttribute;
                }
                else
                {
                    combineCssClass.Properties.Add(newSvgAttribute);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Sets the font face, text height and style on characterSetting from the merged class,
        /// then shifts every y coordinate by a height taken from the font's metrics. Returns false
        /// when the StringTable.A(16017) attribute parses to a negative number, and ConvertElement
        /// then skips the element's children.
        /// </summary>
        private bool ApplyStyleProperties(CssClass combineCssClass, CharacterSetting characterSetting, IList<float> yCoordinate)
        {
            float characterHeight = 0;
            bool isValid = true;

            foreach (SvgAttribute combineCssAttribute in combineCssClass.Properties)
            {
                string attributeName = combineCssAttribute.Name;

                if (attributeName == StringTable.A(15825))
                {
                    string fontName = combineCssAttribute.Values[0].AttributeValue;
                    characterSetting.FontFaceName = fontName;
                }
                else if (attributeName == StringTable.A(15848))
                {
                    // The direct property is converted with ConvertLength, while the same name
                    // inside the StringTable.A(14254) pair list below is converted with
                    // GetValueInPoints.
                    characterSetting.TextHeight = ConvertLength(combineCssAttribute.Values[0], Justify.Center);
                }
                else if (attributeName == StringTable.A(15867))
                {
                    ValueInfo valueInfo = combineCssAttribute.Values[0];
                    ApplyFontStyle(valueInfo.AttributeValue, characterSetting);
                }
                else if (attributeName == StringTable.A(15814))
                {
                    // A referenced class is applied recursively with a throwaway y list. The
                    // nested call updates the font, but its height shift never reaches this
                    // element's coordinates; only the outer call shifts them.
                    if (!styleSheet.IsEmpty())
                    {
                        CssClass style = styleSheet.FindClass(combineCssAttribute.Values[0].AttributeValue);
                        if (style.Properties.Count > 0)
                        {
                            isValid = ApplyStyleProperties(style, characterSetting, new List<float>());
                        }
                    }
                }
                else if (attributeName == StringTable.A(14254))
                {
                    // The values hold name/value pairs in sequence, and the loop stops before a
                    // trailing name that has no value. Example: five values give pairs at indexes
                    // 0-1 and 2-3, and index 4 is ignored. Only the font face, height and style
                    // names are acted on.
                    for (int outCnt = 0; outCnt < combineCssAttribute.Values.Count - 1; outCnt += 2)
                    {
                        string propertyName = combineCssAttribute.Values[outCnt].AttributeValue;

                        if (propertyName == StringTable.A(15825))
                        {
                            characterSetting.FontFaceName = combineCssAttribute.Values[outCnt + 1].AttributeValue;
                        }
                        else if (propertyName == StringTable.A(15848))
                        {
                            characterSetting.TextHeight = GetValueInPoints(combineCssAttribute.Values[outCnt + 1], Justify.Center);
                        }
                        else if (propertyName == StringTable.A(15867))
                        {
                            ValueInfo valueInfo = combineCssAttribute.Values[outCnt + 1];
                            ApplyFontStyle(valueInfo.AttributeValue, characterSetting);
                        }
                    }
                }
                else if (attributeName == StringTable.A(16017))
                {
                    // Only a parsable negative number marks the element invalid. An unparsable or
                    // non-negative value leaves isValid as it is.
                    if (float.TryParse(combineCssAttribute.Values[0].AttributeValue, out float tempFontAngle))
                    {
                        if (tempFontAngle < 0)
                        {
                            isValid = false;
                        }
                    }
                }
            }

            // A face that MapSvgSdkFonts does not accept sets deferTextLayout and is recorded once
            // in fontNames, so later elements using the same face add no duplicates.
            if (!MapSvgSdkFonts(characterSetting.FontFaceName))
            {
                deferTextLayout = true;

                if (!fontNames.Contains(characterSetting.FontFaceName))
                {
                    fontNames.Add(characterSetting.FontFaceName);
                }
            }

            // characterHeight is still zero on every path here, so the height is always derived
            // from the font's metrics.
            if (characterHeight == 0)
            {
                float textHeight = GetMappedTextHeight(characterSetting);

                // The Font is created only to read its family's metrics and is disposed at the end
                // of the block. Design units are scaled to the mapped text height: with emHeight
                // 1000, ascent 800, descent 200 and height 12, ascent becomes 9.6, descent becomes
                // 2.4, and characterHeight is 9.6 + 2 × 2.4 = 14.4.
                using (Font font = new Font(characterSetting.FontFaceName, textHeight))
                {
                    float cellAscent = font.FontFamily.GetCellAscent(characterSetting.FontStyle);
                    float cellDescent = font.FontFamily.GetCellDescent(characterSetting.FontStyle);
                    float emHeight = font.FontFamily.GetEmHeight(characterSetting.FontStyle);

                    cellAscent = cellAscent / emHeight * textHeight;
                    cellDescent = cellDescent / emHeight * textHeight;

                    characterHeight = cellAscent + 2f * cellDescent;
                }
            }

            // Every y coordinate of this element moves by the same amount; with the height above,
            // a stored y of -100 becomes -85.6.
            for (int outCnt = 0; outCnt < yCoordinate.Count; outCnt++)
            {
                yCoordinate[outCnt] += characterHeight;
            }

            return isValid;
        }

        /// <summary>
        /// Expands a string into one CharacterSetting per UTF-16 code unit. Each setting is cloned
        /// from characterSetting and appended to characterSettingList, and a per-character rotation
        /// is applied when the merged class carries the StringTable.A(8090) attribute.
        /// </summary>
        private static void BuildCharacters(String characterString,
                                            CharacterSetting characterSetting,
                                            IList<CharacterSetting> characterSettingList,
                                            CssClass combineCssClass)
        {
            char character;
            List<float> rotateAngleList = new List<float>();

            bool isRotateFlag = false;

            foreach (SvgAttribute svgAttribute in combineCssClass.Properties)
            {
                // Only the first matching attribute is used, because of the break. Angle i goes to
                // character i, characters past the last value get 0, and surplus values are
                // dropped. Example: the text abc with the values 10 20 gives the angles 10, 20 and
                // 0.
                if (svgAttribute.Name == StringTable.A(8090))
                {
                    isRotateFlag = true;
                    for (int outerCount = 0; outerCount < characterString.Length; outerCount++)
                    {
                        if (svgAttribute.Values.Count > outerCount)
                        {
                            float rotateAngleValue;

                            // An unparsable angle adds 0, so every later angle stays on its own
                            // character.
                            if (float.TryParse(svgAttribute.Values[outerCount].AttributeValue, out rotateAngleValue))
                            {
                                rotateAngleList.Add(rotateAngleValue);
                            }
                            else
                            {
                                rotateAngleList.Add(0);
                            }
                        }
                        else
                        {
                            rotateAngleList.Add(0);
                        }
                    }
                    break;
                }
            }

            for (int cntOuter = 0; cntOuter < characterString.Length; cntOuter++)
            {
                // A substring of length 1 is one UTF-16 code unit, so a character outside the
                // basic plane becomes two entries.
                character = Convert.ToChar(characterString.Substring(cntOuter, 1), CultureInfo.InvariantCulture);

                // Each character gets its own clone, so the rotation and calibration below alter
                // neither the caller's setting nor the other characters.
                CharacterSetting newCharacterSetting = characterSetting.Clone();

                if (isRotateFlag)
                {
                    // The angle list was filled to the string's length, so this index is always in
                    // range when the flag is set.
                    newCharacterSetting.CharacterRotation = ToNegativeRadians(rotateAngleList[cntOuter]);
                }

                CalibrateTextHeight(newCharacterSetting);

                newCharacterSetting.Character = character;

                characterSettingList.Add(newCharacterSetting);
            }
        }

        /// <summary>
        /// Converts one text element and, recursively, its children into shapes. xCoordinate,
        /// yCoordinate, radiusX, radiusY and characterSettingList belong to the caller. Text in an
        /// element without coordinates of its own is queued in characterSettingList. An element
        /// that has coordinates first lays out whatever the caller's list holds at the caller's
        /// position, then lays out its own text. It then moves the caller's x and y lists to where
        /// its own text left off.
        /// </summary>
        private IList<IxtadorShape> ConvertElement(SvgElement svgElement,
                                               CharacterSetting characterSetting,
                                               IList<CharacterSetting> characterSettingList,
                                               IList<float> xCoordinate,
                                               IList<float> yCoordinate,
                                               IList<float> radiusX,
                                               IList<float> radiusY)
        {
            string createText = string.Empty;
            IList<float> attributeValueOfXCoordinate = new List<float>();
            IList<float> attributeValueOfYCoordinate = new List<float>();
            IList<float> attributeValueOfRadiusX = new List<float>();
            IList<float> attributeValueOfRadiusY = new List<float>();
            bool isHeightDefined = false;
            bool isValid = true;
            CssClass combineCssClass = new CssClass(svgElement.Name);
            CssClass svgCssClass = new CssClass(svgElement.Name);
            SvgAttribute svgHeightAttribute = null;
            List<IxtadorShape> spiritShapeList = new List<IxtadorShape>();
            IList<IxtadorShape> ixtadorShapeList = new List<IxtadorShape>();
            List<CharacterSetting> copyCharacterSettingList;
            IxtadorRectangle tempRekt = new IxtadorRectangle();
            IxtadorPoint setPoint = new IxtadorPoint();

            // currentClass is a field. When it has properties it becomes the starting class, and
            // this element's attributes are merged on top of it.
            if (currentClass.Properties != null)
            {
                combineCssClass = currentClass; // Presentation attribute와 합치기 위하여
            }

            // The setting is cloned so that font changes from this element's styles reach its own
            // text and children but not the caller's setting.
            CharacterSetting copyCharacterSetting = characterSetting.Clone();

            // The coordinate lists passed here are new, so they hold only this element's own
            // values. isHeightDefined becomes true when any of the four coordinate attributes is
            // present.
            isValid = ApplyAttributes(svgElement.Attributes, attributeValueOfXCoordinate, attributeValueOfYCoordinate,
                                      attributeValueOfRadiusX, attributeValueOfRadiusY, ref svgCssClass, ref svgHeightAttribute,
                                      ref isHeightDefined);

            combineCssClass = MergeClasses(combineCssClass, svgCssClass);

            if (combineCssClass.Properties != null)
            {
                if (combineCssClass.Properties.Count > 0)
                {
                    // Besides setting the font, this shifts the element's own y values by the
                    // character height, and a false result skips every child.
                    isValid = ApplyStyleProperties(combineCssClass, copyCharacterSetting, attributeValueOfYCoordinate);
                }
            }

            if (isValid)
            {
                foreach (SvgElement innerSvgElement in svgElement.ElementList)
                {
                    if (innerSvgElement.NodeType == XmlNodeType.Text)
                    {
                        createText = innerSvgElement.Value;

                        if (isHeightDefined)
                        {
                            copyCharacterSettingList = new List<CharacterSetting>();

                            BuildCharacters(createText, copyCharacterSetting, copyCharacterSettingList, combineCssClass);

                            // Characters already in the caller's list are laid out first, at the
                            // caller's coordinates, and their shapes come before this element's
                            // own.
                            if (characterSettingList.Count > 0)
                            {
                                ixtadorShapeList = LayoutText(xCoordinate,
                                                          yCoordinate,
                                                          radiusX,
                                                          radiusY,
                                                          characterSettingList);

                                AddShapes(spiritShapeList, ixtadorShapeList);
                            }

                            if (ixtadorShapeList.Count > 0)
                            {
                                // A missing x or y falls back to the caller's last value, so an
                                // element with only one coordinate continues from the caller's
                                // position on the other axis. The caller's list must not be empty
                                // in that case.
                                if (attributeValueOfXCoordinate.Count == 0)
                                {
                                    attributeValueOfXCoordinate.Add(xCoordinate[xCoordinate.Count - 1]);
                                }

                                if (attributeValueOfYCoordinate.Count == 0)
                                {
                                    attributeValueOfYCoordinate.Add(yCoordinate[yCoordinate.Count - 1]);
                                }

                                ixtadorShapeList = LayoutText(attributeValueOfXCoordinate,
                                                          attributeValueOfYCoordinate,
                                                          attributeValueOfRadiusX,
                                                          attributeValueOfRadiusY,
                                                          copyCharacterSettingList);

                                AddShapes(spiritShapeList, ixtadorShapeList);
                            }
                            else
                            {
                                if (attributeValueOfXCoordinate.Count == 0)
                                {
                                    attributeValueOfXCoordinate.Add(xCoordinate[xCoordinate.Count - 1]);
                                }

                                if (attributeValueOfYCoordinate.Count == 0)
                                {
                                    attributeValueOfYCoordinate.Add(yCoordinate[yCoordinate.Count - 1]);
                                }

                                ixtadorShapeList = LayoutText(attributeValueOfXCoordinate,
                                                          attributeValueOfYCoordinate,
                                                          attributeValueOfRadiusX,
                                                          attributeValueOfRadiusY,
                                                          copyCharacterSettingList);

                                AddShapes(spiritShapeList, ixtadorShapeList);
                            }

                            //다음 text 그리기 위해 최종 point 값 세팅 하기
                            if (spiritShapeList.Count > 0)
                            {
                                // Boundary's result only decides whether the update happens;
                                // tempRekt itself is not read afterwards. On success, the caller's
                                // x and y lists are collapsed to this element's last coordinate,
                                // so the caller's next text continues from there.
                                if (spiritShapeList[spiritShapeList.Count - 1].Boundary(tempRekt))
                                {
                                    setPoint.X = attributeValueOfXCoordinate[attributeValueOfXCoordinate.Count - 1];
                                    setPoint.Y = attributeValueOfYCoordinate[attributeValueOfYCoordinate.Count - 1];

                                    xCoordinate.Clear();
                                    yCoordinate.Clear();

                                    xCoordinate.Add(setPoint.X);
                                    yCoordinate.Add(setPoint.Y);
                                }
                            }

                            // The lists are reset for each text node so that one node's shapes and
                            // characters are not laid out again with the next node.
                            ixtadorShapeList = new List<IxtadorShape>();
                            copyCharacterSettingList = new List<CharacterSetting>();
                        }
                        else
                        {
                            // Text of an element without coordinates is padded with one space on
                            // each side and queued in the caller's list. For example, foo becomes
                            // five settings, the two spaces included, which are placed by
                            // whichever call lays out that list.
                            createText = " " + createText + " ";
                            BuildCharacters(createText, copyCharacterSetting, characterSettingList, combineCssClass);
                        }
                    }
                    else
                    {
                        // Child elements get a new queue, and this element's coordinate lists
                        // become their caller lists, so a child with coordinates of its own can
                        // move where this element's following text starts.
                        copyCharacterSettingList = new List<CharacterSetting>();

                        ixtadorShapeList = ConvertElement(innerSvgElement,
                                                      copyCharacterSetting,
                                                      copyCharacterSettingList,
                                                      attributeValueOfXCoordinate,
                                                      attributeValueOfYCoordinate,
                                                      attributeValueOfRadiusX,
                                                      attributeValueOfRadiusY);

                        AddShapes(spiritShapeList, ixtadorShapeList);
                        ixtadorShapeList = new List<IxtadorShape>();
                    }
                }
            }

            // Every collected shape, including those returned by children, gets this element's
            // style applied after the child's own. When isValid was false the list is empty, and
            // nothing is styled.
            foreach (IxtadorShape ixtadorShape in spiritShapeList)
            {
                ParseStyleAttribute(combineCssClass, ixtadorShape, svgElement.LineNo);
            }

            return spiritShapeList;
        }

        /// <summary>
        /// Adds the shapes to the list.
        /// </summary>
        /// <param name="ixtadorShapeList">The spirit shape list.</param>
        /// <param name="spiritShape">The spirit shape.</param>
        private static void AddShapes(IList<IxtadorShape> ixtadorShapeList, IList<IxtadorShape> spiritShape)
        {
            // Shapes are appended in order, and duplicates are not filtered; the source list is
            // left unchanged.
            if (spiritShape.Count > 0)
            {
                foreach (IxtadorShape ixtadorShape in spiritShape)
                {
                    ixtadorShapeList.Add(ixtadorShape);
                }
            }
        }

        /// <summary>
        /// Lays out the text shapes.
        /// </summary>
        /// <param name="attributeValueOfXCoordinate">The attribute value of x coordinate.</param>
        /// <param name="attributeValueOfYCoordinate">The attribute value of y coordinate.</param>
        /// <param name="attributeValueOfRadiusX">The attribute value of radius x.</param>
        /// <param name="attributeValueOfRadiusY">The attribute value of radius y.</param>
        /// <param name="characterSettingList">The character setting list.</param>
        /// <returns>IList&lt;IxtadorShape&gt;.</returns>
        private IList<IxtadorShape> LayoutText(IList<float> attributeValueOfXCoordinate,
                                           IList<float> attributeValueOfYCoordinate,
                                           IList<float> attributeValueOfRadiusX,
                                           IList<float> attributeValueOfRadiusY,
                                           IList<CharacterSetting> characterSettingList)
        {
            IList<IxtadorShape> ixtadorShapeList = new List<IxtadorShape>();

            IxtadorPoint startPoint = new IxtadorPoint();

            // Any radius value switches to relative placement starting from the last x and y, so
            // both coordinate lists must then be non-empty. Afterwards the lists are collapsed to
            // the single point that startPoint holds, so the next call continues from there.
            // Example: x [10, 20] and y [-5] with one radius value start at (20, -5), and each
            // list ends with one entry.
            if ((attributeValueOfRadiusX.Count > 0) || (attributeValueOfRadiusY.Count > 0))
            {
                startPoint.X = attributeValueOfXCoordinate[attributeValueOfXCoordinate.Count - 1];
                startPoint.Y = attributeValueOfYCoordinate[attributeValueOfYCoordinate.Count - 1];
                ixtadorShapeList = CreateRelativeTextShapes(startPoint, attributeValueOfRadiusX, attributeValueOfRadiusY, characterSettingList);

                attributeValueOfXCoordinate.Clear();
                attributeValueOfYCoordinate.Clear();

                attributeValueOfXCoordinate.Add(startPoint.X);
                attributeValueOfYCoordinate.Add(startPoint.Y);
            }
            else
            {
                // Without radius values, the full x and y lists are passed to
                // CreateAbsoluteTextShapes and are not collapsed afterwards.
                ixtadorShapeList = CreateAbsoluteTextShapes(attributeValueOfXCoordinate,
                                                        attributeValueOfYCoordinate,
                                                        characterSettingList);
            }

            return ixtadorShapeList;
        }
    }
}
