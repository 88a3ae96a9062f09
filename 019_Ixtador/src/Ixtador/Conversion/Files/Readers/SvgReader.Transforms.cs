/*
 * Applies transform attributes, CSS class resolution, arc construction, length conversion and font
 * helpers for SvgReader shapes. ApplyTransformAttribute picks the operation by comparing the
 * attribute name with StringTable entries and mutates the shape it receives by reference. For the
 * six-value case it calls TransformShape, which chooses a path by shape type: arcs are exploded to
 * points and rebuilt, Bezier paths are decomposed by ApplyMatrix, several other types call
 * Transform directly, and groups recurse. Most geometric steps sit between InvertShapes,
 * InvertYAlgin or Negate calls, so their results depend on those helpers. The code also reads
 * shared reader state: styleSheet, viewportWidth, viewportHeight, characterSetting,
 * DocumentOfShapes and ErrorInformationInstance.
 */
using App.Fonts;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Native;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.Compression;

namespace Ixtador.Conversion.Files.Readers
{
    /// <summary>
    /// Reads an SVG file and converts it into shapes and groups
    /// </summary>
    public sealed partial class SvgReader : FileReader, IDisposable
    {
        /// <summary>
        ///  Transforms a shape based on the value of the attribute name
        ///  The list of values to apply are in the paramter; values
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="attributeName"></param>
        /// <param name="values"></param>
        /// <param name="move"></param>
        /// <param name="lineNumberAndColumnNumber"></param>
        private void ApplyTransformAttribute(ref IxtadorShape shape, string attributeName, IList<float> values, IxtadorPoint move, int lineNumberAndColumnNumber)
        {
            // Only the rotate branch reads these; they stay 0 when that branch gets neither two
            // nor three values.
            float x = 0;
            float y = 0;

            // A null shape leaves shape, move and values untouched. An attribute name that matches
            // none of the compared entries does the same.
            if (shape != null)
            {
                #region transform

                // This branch moves the shape. The move happens between two InvertShapes calls,
                // and the offsets are copied into move so the caller can read them after the call.
                if (attributeName == StringTable.A(8071))
                {
                    // With two values the shape moves by (values[0], values[1]). For example,
                    // values 5 and 7 call Move(5, 7) and set move to (5, 7).
                    if (values.Count == 2)
                    {
                        shape = InvertShapes(shape);
                        shape.Move(values[0], values[1]);
                        shape = InvertShapes(shape);

                        move.X = values[0];
                        move.Y = values[1];
                    }
                    else
                    {
                        // Any other count moves the shape horizontally only and sets move.Y to 0.
                        // An empty list fails here when values[0] is read.
                        shape = InvertShapes(shape);
                        shape.Move(values[0], 0);
                        shape = InvertShapes(shape);

                        move.X = values[0];
                        move.Y = 0;
                    }
                }

                #endregion transform

                #region matrix

                else if (attributeName == StringTable.A(15756))
                {
                    // Only exactly six values are handled; any other count leaves the shape as it
                    // was.
                    if (values.Count == 6)
                    {
                        // The second and third values change places before they reach
                        // TransformShape. TransformShape passes them on to ApplyMatrix as mSkewY
                        // and mSkewX in that swapped order.
                        var transformedShape = TransformShape(shape, values[0], values[2], values[1], values[3], values[4], values[5], lineNumberAndColumnNumber);

                        // TransformShape returns null for shape types it does not handle. In that
                        // case the original shape is kept and goes on to InvertShapes unchanged.
                        if (transformedShape != null)
                        {
                            shape = null; shape = transformedShape;
                        }

                        // The transformed or original shape goes through InvertShapes once more,
                        // and the values list is then handed to ClearTransformValues.
                        shape = InvertShapes(shape);
                        ClearTransformValues(values);
                    }
                }

                #endregion matrix

                #region scale

                else if (attributeName == StringTable.A(8103))
                {
                    // Scaling is wrapped in InvertShapes like the move branch. After it, the
                    // values list is passed to ClearTransformValues.
                    shape = InvertShapes(shape);
                    if (values.Count == 2)
                    {
                        shape.Scale(values[0], values[1]);
                    }
                    else
                    {
                        // Any count other than two scales uniformly by values[0], so an empty list
                        // fails on that index.
                        shape.Scale(values[0]);
                    }
                    shape = InvertShapes(shape);
                    ClearTransformValues(values);
                }

                #endregion scale

                #region rotate

                else if (attributeName == StringTable.A(8090))
                {
                    // The polyline and non-polyline paths make the same calls. Angles go through
                    // ToNegativeRadians before Rotate, and a given center has its Y passed through
                    // Negate.
                    if (shape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        if (values.Count == 1)
                        {
                            shape.Rotate(ToNegativeRadians(values[0]));
                        }
                        else
                        {
                            // Two values give the center (values[1], 0) and three give (values[1],
                            // values[2]). Four or more leave x and y at 0, so the rotation happens
                            // about the origin.
                            if (values.Count == 2)
                            {
                                x = values[1];
                                y = 0;
                            }
                            else if (values.Count == 3)
                            {
                                x = values[1];
                                y = values[2];
                            }
                            shape.Rotate(ToNegativeRadians(values[0]), new IxtadorPoint(x, Negate(y)));
                        }
                    }
                    else
                    {
                        if (values.Count == 1)
                        {
                            // A single value rotates with the one-argument overload, so no center
                            // point is passed.
                            shape.Rotate(ToNegativeRadians(values[0]));
                        }
                        else
                        {
                            if (values.Count == 2)
                            {
                                x = values[1];
                                y = 0;
                            }
                            else if (values.Count == 3)
                            {
                                x = values[1];
                                y = values[2];
                            }
                            shape.Rotate(ToNegativeRadians(values[0]), new IxtadorPoint(x, Negate(y)));
                        }
                    }
                }

                #endregion rotate

                #region skewX

                else if (attributeName == StringTable.A(15769))
                {
                    // Only exactly one value is used. Math.Tan reads it as radians and no
                    // conversion happens here, so 0.5 gives a factor of about 0.546.
                    if (values.Count == 1)
                    {
                        // The returned shape replaces the original. The tangent sits in the second
                        // of the six Transform arguments, while skewY below places it in the
                        // third.
                        shape = shape.Transform(1, (float)Math.Tan(values[0]), 0, 1, 0, 0);
                    }
                }

                #endregion skewX

                #region skewY

                else if (attributeName == StringTable.A(15780))
                {
                    if (values.Count == 1)
                    {
                        shape = shape.Transform(1, 0, (float)Math.Tan(values[0]), 1, 0, 0);
                    }
                }

                #endregion skewY
            }
        }

        /// <summary>
        /// Rebuilds the value list so that each command entry is followed by its own non-command
        /// values. The command groups come out in reverse order. For example, [M,1,2,L,3,4] (where
        /// IsCommand is true only for M and L) becomes [L,3,4,M,1,2].
        /// </summary>
        private static SvgAttribute FilterValues(SvgAttribute prAttribute)
        {
            SvgAttribute attribute = new SvgAttribute();

            string previous = null;
            int end = prAttribute.Values.Count - 1, start;

            // The walk goes backwards so that end always marks the last index of the group that
            // starts at the current command.
            for (int i = prAttribute.Values.Count - 1; i >= 0; i--)
            {
                ValueInfo vi = prAttribute.Values[i];
                previous = vi.AttributeValue;
                if (IsCommand(previous))
                {
                    attribute.Values.Add(prAttribute.Values[i]);
                    // Copies the values after the command up to end. Commands inside that range
                    // are skipped; the range can include one because end is set to a command's own
                    // index.
                    for (start = i + 1; start <= end; start++)
                    {
                        if (!IsCommand(prAttribute.Values[start].AttributeValue))
                            attribute.Values.Add(prAttribute.Values[start]);
                    }
                    // The next command found lower in the list stops its group just before this
                    // one.
                    end = i;
                }
            }

            // Values that come before the first command are never copied, and an input without any
            // command yields an attribute with no values.
            return attribute;
        }

        /// <summary>
        /// Perform the transformation based on the 6 value matrix
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="f"></param>
        /// <param name="lineNumberAndColumnNumber"></param>
        private IxtadorShape TransformShape(IxtadorShape shape, float a, float b, float c, float d, float e, float f, int lineNumberAndColumnNumber)
        {
            IxtadorShape errorShape = null;


            // Picks the path by ShapeType. The result is a new or mutated shape, or null for types
            // not listed here.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.EllipticalArc:
                    // Arcs are exploded, their points transformed, and the result rebuilt by
                    // TransformEllipticalArc, which may return an arc or a polyline. That result
                    // then goes through InvertShapes.
                    errorShape = TransformEllipticalArc(shape, a, b, c, d, e, f);
                    errorShape = InvertShapes(errorShape);
                    break;
                case IxtadorShapeType.BezierPath:
                    errorShape = InvertShapes(shape);
                    // Bezier paths do not use a full matrix multiply. ApplyMatrix decomposes the
                    // matrix into scale, rotation and translation and applies those to shape.
                    errorShape = ApplyMatrix(shape, a, b, c, d, e, f, lineNumberAndColumnNumber);
                    break;
                case IxtadorShapeType.Polyline:
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Text:
                case IxtadorShapeType.Image:
                    errorShape = InvertShapes(shape);
                    // These types take all six coefficients directly through their own Transform
                    // method, after InvertShapes.
                    errorShape = errorShape.Transform(a, b, c, d, e, f);
                    break;
                case IxtadorShapeType.Group:

                    // A fresh group is filled with transformed copies of the children, so the
                    // original group's list is not modified here.
                    IxtadorGroup shapeGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);

                    foreach (IxtadorShape child in ((IxtadorGroup)shape).ShapeList)
                    {
                        // Recursion handles nested groups. A child whose type is not handled adds
                        // a null entry to the new list.
                        shapeGroup.ShapeList.Add(TransformShape(child, a, b, c, d, e, f, lineNumberAndColumnNumber));
                    }
                    errorShape = shapeGroup;
                    break;
            }
            return errorShape;

        }

        /// <summary>
        /// Transform a shape based on a 6 value matrix.
        /// This will support scaling, translations and rotations.
        /// It can not be used to transform arcs to cubic beziers.
        /// Scale first, then rotate, then translate
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="mScaleX"> Horizontal scale </param>
        /// <param name="mSkewY"> Vertical skew </param>
        /// <param name="mSkewX"> Horizontal skew</param>
        /// <param name="mScaleY"> Vertical scale</param>
        /// <param name="mTranslateX"> Horizontal translation</param>
        /// <param name="mTranslateY"> Vertical translation</param>
        private IxtadorShape ApplyMatrix(IxtadorShape shape, float mScaleX, float mSkewY, float mSkewX,
            float mScaleY, float mTranslateX, float mTranslateY, int lineNumberAndColumnNumber)
        {
            // If the determinant check fails these defaults are never used, and the shape is
            // returned without any change.
            float sX = 1;
            float sY = 1;

            #region variables
            float cosRotation, rotationAngle;
            bool mAfterChangeMove = true;
            bool mIsRotate = false;
            bool mIsMove = false;
            bool mIsScale = false;
            #endregion variables

            // A zero determinant means the 2x2 part collapses the shape onto a line or a point.
            // Such a matrix is only logged to ErrorInformation, with the line and column number,
            // and not applied.
            if ((mScaleX * mScaleY - mSkewX * mSkewY) == 0)
            {
                String err = String.Format(CultureInfo.InvariantCulture,
                ErrorMessages.ErrLog_AttributeTransformationIncorrect, lineNumberAndColumnNumber, StringTable.A(15756), StringTable.A(8127));
                ErrorInformationInstance.ErrorInformation.Add(err);
            }
            else
            {
                if (mTranslateX == 0 && mTranslateY == 0)
                {
                    mIsMove = true;
                }
                else
                {
                    mIsMove = true;
                }

                // Compute the norm
                cosRotation = (float)(Math.Pow(mScaleX, 2) + Math.Pow(mSkewY, 2));
                // sX is the length of the first column (mScaleX, mSkewY), which is then scaled to
                // unit length. For a=3, b=4 this gives sX=5 and a column of (0.6, 0.8).
                sX = (float)Math.Sqrt(cosRotation);
                mIsScale = true;
                mScaleX /= sX;
                mSkewY /= sX;

                // Orthogonalize the second row
                cosRotation = mScaleX * mSkewX + mSkewY * mScaleY;
                // Subtracts the projection onto the unit first column, so the second column
                // becomes perpendicular to it. The projection amount itself is not applied to the
                // shape, so only scale, rotation and translation reach it.
                mSkewX -= mScaleX * cosRotation;
                mScaleY -= mSkewY * cosRotation;

                cosRotation = (float)(Math.Pow(mSkewX, 2) + Math.Pow(mScaleY, 2));
                // sY is the length of the orthogonalized second column. For a diagonal matrix a=2,
                // d=3 the projection is 0, so sY=3.
                sY = (float)Math.Sqrt(cosRotation);
                mSkewX /= sY;
                mScaleY /= sY;

                cosRotation /= sY;
                mAfterChangeMove = true;
                // With both columns normalized, a determinant of exactly -1 marks a reflection.
                // The comparison is an exact float test, so values only close to -1 keep
                // mAfterChangeMove true.
                if ((mScaleX * mScaleY - mSkewY * mSkewX) == -1)
                {
                    mAfterChangeMove = false;
                }

                // Right hand coordinate
                cosRotation = (float)Math.Atan2(mSkewY, mScaleX);
                // The angle of the first unit column, converted to degrees. For the pure rotation
                // a=0, b=1, c=-1, d=0 it gives atan2(1, 0), which is 90 degrees.
                rotationAngle = (float)(cosRotation * 180 / Math.PI);
                mIsRotate = true;

                if (mIsScale && mAfterChangeMove != false)
                {
                    // Scaling comes before rotation and translation, so the scale factors act on
                    // the shape's unrotated axes.
                    shape.Scale(sX, sY);
                }
                else if (mIsScale && !mAfterChangeMove)
                {
                    // In the reflection case the Y scale is forced to 1. For a=-1, d=1 this gives
                    // Scale(1, 1) followed by Rotate(180), because atan2(0, -1) is 180 degrees.
                    sY = 1;
                    shape.Scale(sX, sY);
                }

                if (mIsRotate && rotationAngle != 0)
                {
                    // A zero angle skips the Rotate call.
                    shape.Rotate(rotationAngle);
                }

                if (mIsMove)
                {
                    // The translation is applied last and unscaled. For example, e=10 and f=20
                    // always end in Move(10, 20).
                    shape.Move(mTranslateX, mTranslateY);
                }

            }

            // The same instance that came in is returned, mutated in place unless the determinant
            // was zero.
            return shape;
        }

        /// <summary>
        /// Transform a polygon or a path with polyline to a transformed polyline
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        private static IxtadorShape TransformExplodedShape(IxtadorShape shape, float a, float b, float c, float d, float e, float f)
        {
            List<IxtadorPoint> ixtadorPoints = new List<IxtadorPoint>();
            // A fixed segment length of 0.001 is used whatever the size of the shape.
            float segmentlength = 0.001f;
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape,
                ExplodeOption.DotsAndPolylines,
                false, segmentlength);

            // After the loop, ixtadorPoints refers to the Vertices list of the final result
            // polyline. With no results it stays the empty list created above. A result that is
            // not an IxtadorPolyline makes the cast throw.
            for (int i = 0; i < result.ResultShapes.Count; i++)
            {
                IxtadorPolyline poly = (IxtadorPolyline)result.ResultShapes[i];
                ixtadorPoints = poly.Vertices;
            }
            // Each point is transformed in place between two InvertYAlgin calls. Because the list
            // is the exploded polyline's own Vertices, that polyline sees the changes too.
            InvertYAlgin(ixtadorPoints);

            for (int i = 0; i < ixtadorPoints.Count; i++)
            {
                ixtadorPoints[i].Transform(a, b, c, d, e, f);
            }
            InvertYAlgin(ixtadorPoints);
            // The transformed points are returned as a polyline, whatever the input type was.
            IxtadorPolyline transformedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            transformedPolyline.Vertices = ixtadorPoints;


            return transformedPolyline;
        }

        /// <summary>
        /// Transform ellipse based on the 6 value matrix
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="e"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        private static IxtadorShape TransformEllipticalArc(IxtadorShape shape, float a, float b, float c, float d, float e, float f)
        {
            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)shape;
            List<IxtadorPoint> ixtadorPoints = new List<IxtadorPoint>();

            // The segment length scales with the arc's MajorLength, so MajorLength 50 gives 0.05.
            // A zero length falls back to 0.001 so the explode step still gets a positive value.
            float segmentlength = arc.MajorLength * 0.001f;
            if (segmentlength == 0)
            {
                segmentlength = 0.001f;
            }
            bool arcClockwise;
            ShapeExplodeResult result = ShapeExploder.ExplodeShapes(shape,
                ExplodeOption.DotsAndPolylines,
                    false, segmentlength);

            for (int i = 0; i < result.ResultShapes.Count; i++)
            {
                IxtadorPolyline poly = (IxtadorPolyline)result.ResultShapes[i];
                ixtadorPoints = poly.Vertices;
            }
            InvertYAlgin(ixtadorPoints);

            for (int i = 0; i < ixtadorPoints.Count; i++)
            {
                ixtadorPoints[i].Transform(a, b, c, d, e, f);
            }
            InvertYAlgin(ixtadorPoints);


            // A positive SweepAngle counts as clockwise for rebuilding the arc after the
            // transform.
            arcClockwise = arc.SweepAngle > 0;

            // At least six transformed points are needed before EllipseUtil.CreateCircularArc is
            // tried with the original manipulator type.
            if (ixtadorPoints.Count >= 6)
            {
                IxtadorEllipticalArc transformedArc = EllipseUtil.CreateCircularArc(ixtadorPoints, arcClockwise, shape.Manipulator.ManipulatorType);
                if (transformedArc != null)
                {
                    return transformedArc;
                }
                else
                {
                    // When no arc can be fitted, the transformed points are kept as a polyline so
                    // the geometry is not lost.
                    IxtadorPolyline transformedPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    transformedPolyline.Vertices = ixtadorPoints;
                    return transformedPolyline;
                }
            }

            // Fewer than six points always produce a polyline.
            IxtadorPolyline transformedPolyline2 = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            transformedPolyline2.Vertices = ixtadorPoints;
            return transformedPolyline2;



        }

        /// <summary>
        /// Resolves the class: expands its style values into properties and adds the properties
        /// of the referenced class that are not present yet
        /// </summary>
        /// <param name="prCssClass"></param>
        /// <returns></returns>
        private CssClass ResolveCssClass(CssClass prCssClass)
        {
            // A new class is built under the same name, so prCssClass itself is not modified here.
            CssClass cssClass = new CssClass(prCssClass.Name);
            // This empty default is used when no reference property is present, and then adds
            // nothing in the merge below.
            CssClass originalCssClass = new CssClass(prCssClass.Name);
            if (prCssClass.Properties != null)
            {
                for (int i = 0; i < prCssClass.Properties.Count; i++)
                {
                    // This property names another class. Its first value is looked up in
                    // styleSheet, and that class supplies the fallback properties merged at the
                    // end.
                    if (prCssClass.Properties[i].Name == StringTable.A(15814))
                    {
                        originalCssClass = styleSheet.FindClass(prCssClass.Properties[i].Values[0].AttributeValue);
                    }
                    else if (prCssClass.Properties[i].Name == StringTable.A(14254))
                    {
                        // The values are read in steps of three: a name at j, its value at j+1,
                        // and one more entry that is skipped. For example, [n1, v1, s, n2, v2, s]
                        // gives n1=v1 and n2=v2.
                        for (int j = 0; j < prCssClass.Properties[i].Values.Count - 1; j++)
                        {
                            ValueInfo pair = prCssClass.Properties[i].Values[j];
                            SvgAttribute newAtrribute = new SvgAttribute(pair.AttributeValue);
                            if (newAtrribute.Name == StringTable.A(16095))
                            {

                                // For one attribute name, a specific token at j+1 means the value
                                // takes four entries: the token plus the three entries after it.
                                if (prCssClass.Properties[i].Values[j + 1].AttributeValue == StringTable.A(16133))
                                {
                                    newAtrribute.Values.Add(new ValueInfo(StringTable.A(16133)));
                                    newAtrribute.Values.Add(prCssClass.Properties[i].Values[j + 2]);
                                    newAtrribute.Values.Add(prCssClass.Properties[i].Values[j + 3]);
                                    newAtrribute.Values.Add(prCssClass.Properties[i].Values[j + 4]);
                                    // Together with the += 2 below and the loop increment, this
                                    // moves j six places past a four-part value instead of three.
                                    j += 3;
                                }
                                else
                                {
                                    newAtrribute.Values.Add(prCssClass.Properties[i].Values[j + 1]);
                                }
                            }
                            else
                            {
                                newAtrribute.Values.Add(prCssClass.Properties[i].Values[j + 1]);
                            }
                            cssClass.Properties.Add(newAtrribute);
                            j += 2;
                        }
                    }
                    else
                    {
                        // Any other property is copied unchanged.
                        cssClass.Properties.Add(prCssClass.Properties[i]);
                    }
                }

                // Properties from the referenced class are added only when the resolved class has
                // none of the same name. Values set directly on the class therefore take
                // precedence over inherited ones.
                if (originalCssClass.Properties != null)
                {
                    if (originalCssClass.Properties.Count > 0)
                    {
                        for (int j = 0; j < originalCssClass.Properties.Count; j++)
                        {
                            if (!cssClass.ContainsProperty(originalCssClass.Properties[j].Name))
                            {
                                cssClass.Properties.Add(originalCssClass.Properties[j]);
                            }
                        }

                    }
                }

                return cssClass;
            }
            else
            {
                // Without properties, the result is an empty class that carries only the name.
                return cssClass;
            }
        }


        /// <summary>
        /// Creates an elliptical arc from the start point and the arc parameters
        /// </summary>
        /// <param name="startpointlowercase"></param>
        /// <param name="prParams"></param>
        /// <returns></returns>
        private static IxtadorShape CreateSvgArc(IxtadorPoint startpointlowercase, IList<float> prParams)
        {
            // This instance is what gets returned when prParams does not hold exactly seven
            // values, with whatever defaults ShapeFactory sets.
            IxtadorEllipticalArc ellps = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            float rx, ry, phi, totalRotation, cosPhi, sinPhi, x1, y1, px, py;
            double x1s, y1s, rxSquare, rySquare, lambda, coefficient, cx, cy, ux, uy, vx, vy, uxs, uys, vxs, vys, theta1;

            int fA, fS;

            bool arc = true;



            IxtadorPoint endpointuppercase = new IxtadorPoint(0, 0), centoid = new IxtadorPoint(0, 0);
            phi = 0;
            rx = 0;
            ry = 0;
            fA = 0;
            fS = 0;


            // Two pi
            float twopi = 2 * (float)Math.PI;

            // The seven values are, in order: the two radii, the axis rotation, the two flags, and
            // the end point.
            if (prParams.Count == 7) //rx, ry, x-axis-rotation, large-arc-flag, sweep-flag, point.x point.y
            {

                rx = Math.Abs(prParams[0]);
                ry = Math.Abs(prParams[1]);
                // The axis angle goes through ToNegativeRadians and is then reduced modulo 2π. C#
                // % keeps the sign of the dividend, so a negative angle stays negative.
                phi = ToNegativeRadians(prParams[2]);
                phi = (float)(phi % twopi);
                // The flags are truncated by the int cast, so 0.9 becomes 0. The checks further
                // down turn any other nonzero value into 1.
                fA = (int)prParams[3];
                fS = (int)prParams[4];
                endpointuppercase.X = prParams[5];
                // Only the end point's Y goes through Negate here; startpointlowercase is used
                // exactly as it was passed in.
                endpointuppercase.Y = Negate(prParams[6]);

                // When the start and end points coincide, no arc is computed and null is returned.
                // The zero-radius check below still runs first, though.
                if ((startpointlowercase.X == endpointuppercase.X) &&
                    (startpointlowercase.Y == endpointuppercase.Y))
                {
                    arc = false;
                }





                #region check for errors
                // A zero radius in either direction yields a straight Line from the start point to
                // the end point instead of an arc.
                if (rx == 0 || ry == 0)
                {
                    // line instead of arc
                    IxtadorLine aLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    aLine.StartPoint = startpointlowercase;
                    aLine.EndPoint = endpointuppercase;
                    return aLine;
                }
                #endregion

                // Equal radii switch the shape to a circle manipulator with ratio 1. MajorLength
                // and RatioMinorMajor are still set again later.
                if (rx == ry)
                {
                    ellps.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Circle);
                    ellps.RatioMinorMajor = 1;
                }

                if (fS != 0)
                {
                    fS = 1;
                }

                if (fA != 0)
                {
                    fA = 1;
                }

                if (arc)
                {
                    // Following "Conversion from endpoint to center parameterization"
                    // http://www.w3.org/TR/SVG/implnote.html#ArcConversionEndpointToCenter

                    // Step 1: Compute (x1', y1')
                    cosPhi = (float)Math.Cos(phi);
                    sinPhi = (float)Math.Sin(phi);
                    // The half-difference of the endpoints is rotated by the axis angle, so the
                    // ellipse's own axes line up with the coordinate axes.
                    x1 = cosPhi * ((startpointlowercase.X - endpointuppercase.X) / 2) + sinPhi * ((startpointlowercase.Y - endpointuppercase.Y) / 2);
                    y1 = -sinPhi * ((startpointlowercase.X - endpointuppercase.X) / 2) + cosPhi * ((startpointlowercase.Y - endpointuppercase.Y) / 2);


                    // Ensure radii are large enough
                    x1s = Math.Pow(x1, 2);
                    y1s = Math.Pow(y1, 2);

                    rxSquare = Math.Pow(rx, 2);
                    rySquare = Math.Pow(ry, 2);

                    // lambda above 1 means the given radii are too small to reach from the start
                    // point to the end point.
                    lambda = x1s / rxSquare + y1s / rySquare;


                    if (lambda > 1)
                    {
                        // Both radii grow by sqrt(lambda), keeping their ratio, so the ellipse
                        // just reaches both points. For example, lambda 4 doubles rx and ry.
                        rx = (float)Math.Sqrt(lambda) * rx;
                        ry = (float)Math.Sqrt(lambda) * ry;
                        rxSquare = Math.Pow(rx, 2);
                        rySquare = Math.Pow(ry, 2);
                    }

                    // Step 2: Compute (cx', cy')
                    coefficient = (rxSquare * rySquare - rxSquare * y1s - rySquare * x1s) /
                            (rxSquare * y1s + rySquare * x1s);

                    // Math.Abs keeps rounding noise that makes the value slightly negative from
                    // producing NaN. After the radius correction above, that value can be zero.
                    coefficient = Math.Sqrt(Math.Abs(coefficient));
                    cx = coefficient * (rx * y1 / ry);
                    cy = coefficient * -(ry * x1 / rx);

                    // The flags choose which of the two possible centers is used. Equal flags keep
                    // the sign computed above.
                    if (fA != fS)
                    {
                        cx *= -1;
                        cy *= -1;
                    }

                    // Step 3: Compute the center point
                    px = (float)(cosPhi * cx + -sinPhi * cy + (startpointlowercase.X + endpointuppercase.X) / 2);
                    py = (float)(sinPhi * cx + cosPhi * cy + (startpointlowercase.Y + endpointuppercase.Y) / 2);

                    // The center point is rotated back by the axis angle and shifted to the
                    // midpoint of the two endpoints.
                    centoid = new IxtadorPoint(px, py);

                    // Step 4: Compute the start angle and the sweep angle
                    ux = (x1 - cx) / rx;
                    uy = (y1 - cy) / ry;
                    vx = (-x1 - cx) / rx;
                    vy = (-y1 - cy) / ry;

                    uxs = Math.Pow(ux, 2);
                    uys = Math.Pow(uy, 2);
                    vxs = Math.Pow(vx, 2);
                    vys = Math.Pow(vy, 2);

                    // The start angle is measured from the positive x axis. Acos only covers 0 to
                    // π, so a negative uy flips its sign.
                    theta1 = Math.Acos(ux / Math.Sqrt(uxs + uys));

                    if (uy < 0)
                    {
                        theta1 *= -1;
                    }

                    // Acos returns 0 to π, so this is the unsigned angle between the start vector
                    // and the end vector. The flag checks below then set the direction and choose
                    // large or small.
                    totalRotation =
                        (float)Math.Acos((ux * vx + uy * vy) /
                        (Math.Sqrt(uxs + uys) * Math.Sqrt(vxs + vys)));



                    totalRotation = (float)(totalRotation % twopi);


                    ellps.StartAngle = (float)(theta1);

                    // Rotate in correct direction
                    if ((fS == 0) && (totalRotation < 0))
                    {
                        totalRotation += twopi;
                    }

                    // A sweep flag of 1 turns a positive sweep into the matching negative sweep.
                    if ((fS == 1) && (totalRotation > 0))
                    {
                        totalRotation -= twopi;
                    }

                    // If the size of the sweep does not agree with the large-arc flag, the sweep
                    // is replaced by the complementary angle, negated when the sweep flag is 1.
                    if (((fA == 1) && (Math.Abs(totalRotation) < Math.PI)) ||
                        ((fA == 0) && (Math.Abs(totalRotation) > Math.PI)))
                    {
                        totalRotation = twopi - Math.Abs(totalRotation);
                        if (fS == 1)
                        {
                            totalRotation *= -1;
                        }
                    }

                    // For example, start (0,0), end (2,0), rx=ry=1, angle 0 and both flags 0 give
                    // center (1,0), StartAngle π and SweepAngle π.
                    ellps.SweepAngle = totalRotation;

                    ellps.MajorLength = rx;
                    // The ratio is ry/rx, so it exceeds 1 when ry is the larger radius.
                    ellps.RatioMinorMajor = ry / rx;
                    ellps.CenterPoint = centoid;
                    ellps.AxisAngle = phi;
                }
                else
                {
                    ellps = null;
                }


            }
            // Returns an arc, null for coinciding endpoints, or the unmodified factory arc when
            // the parameter count is not seven.
            return ellps;
        }

        /// <summary>
        /// Unit calculation
        /// </summary>
        /// <param name="prAttrib"></param>
        /// <param name="prUnit"></param>
        /// <returns></returns>
        private float ConvertLength(ValueInfo prAttrib, Justify prUnit)
        {
            string lUnit, lShapeUnit;
            float factor, val;

            // An unparsable value leaves 0 as the result.
            float lVal = 0.0f;
            lUnit = prAttrib.Unit;

            // A null unit is made empty so that it compares equal to an empty document unit name.
            if (string.IsNullOrEmpty(lUnit))
            {
                lUnit = String.Empty;
            }

            lShapeUnit = DocumentOfShapes.Units.UnitName;

            // float.TryParse without a culture argument parses using the current culture's number
            // format.
            if (float.TryParse(prAttrib.AttributeValue, out val))
            {
                lVal = val;
            }

            // No conversion happens when the value's unit matches the document's unit name.
            if (lUnit != lShapeUnit)
            {
                // An empty unit name falls back to the UnitType enum's name for the comparisons
                // below.
                if (string.IsNullOrEmpty(lShapeUnit))
                {
                    lShapeUnit = DocumentOfShapes.Units.UnitType.ToString();
                }

                // Each known source unit has its own table of factors keyed by the document unit.
                // A target unit that is not in the table returns the parsed value unconverted.
                if (lUnit == StringTable.A(9024))
                {
                    if (lShapeUnit == StringTable.A(6911))
                    {
                        factor = 10.0f;
                    }
                    else if (lShapeUnit == StringTable.A(6898))
                    {
                        factor = 0.394f;
                    }
                    else if (lShapeUnit == StringTable.A(14265))
                    {
                        factor = 35.43307f;
                    }
                    else if (lShapeUnit == StringTable.A(15728))
                    {
                        factor = 2.3622046f;
                    }
                    else if (lShapeUnit == StringTable.A(7901))
                    {
                        factor = 28.346457f;
                    }
                    else
                    {
                        return lVal;
                    }
                    // For example, a value of 3 whose document unit matches the first comparison
                    // is multiplied by 10.0, giving 30.
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(15396))
                {
                    if (lShapeUnit == StringTable.A(15733))
                    {
                        factor = 0.1f;
                    }
                    else if (lShapeUnit == StringTable.A(6898))
                    {
                        factor = 0.0394f;
                    }
                    else if (lShapeUnit == StringTable.A(14265))
                    {
                        factor = 3.543307f;
                    }
                    else if (lShapeUnit == StringTable.A(15728))
                    {
                        factor = 0.23622046f;
                    }
                    else if (lShapeUnit == StringTable.A(7901))
                    {
                        factor = 2.8346455f;
                    }
                    else
                    {
                        return lVal;
                    }
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(15401))
                {
                    if (lShapeUnit == StringTable.A(15733))
                    {
                        factor = 2.5380712f;
                    }
                    else if (lShapeUnit == StringTable.A(6911))
                    {
                        factor = 25.38071f;
                    }
                    else if (lShapeUnit == StringTable.A(14265))
                    {
                        factor = 90.0f;
                    }
                    else if (lShapeUnit == StringTable.A(15728))
                    {
                        factor = 6.0f;
                    }
                    else if (lShapeUnit == StringTable.A(7901))
                    {
                        factor = 72.0f;
                    }
                    else
                    {
                        return lVal;
                    }
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(15381))
                {
                    if (lShapeUnit == StringTable.A(15733))
                    {
                        factor = 0.028222224f;
                    }
                    else if (lShapeUnit == StringTable.A(6911))
                    {
                        factor = 0.28222224f;
                    }
                    else if (lShapeUnit == StringTable.A(6898))
                    {
                        factor = 0.011111111f;
                    }
                    else if (lShapeUnit == StringTable.A(15728))
                    {
                        factor = 0.06666667f;
                    }
                    else if (lShapeUnit == StringTable.A(7901))
                    {
                        factor = 0.8f;
                    }
                    else
                    {
                        return lVal;
                    }
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(15391))
                {
                    if (lShapeUnit == StringTable.A(15733))
                    {
                        factor = 0.42333335f;
                    }
                    else if (lShapeUnit == StringTable.A(6911))
                    {
                        factor = 4.2333336f;
                    }
                    else if (lShapeUnit == StringTable.A(6898))
                    {
                        factor = 0.16666667f;
                    }
                    else if (lShapeUnit == StringTable.A(14265))
                    {
                        factor = 15.0f;
                    }
                    else if (lShapeUnit == StringTable.A(7901))
                    {
                        factor = 12.0f;
                    }
                    else
                    {
                        return lVal;
                    }
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(15386))
                {
                    if (lShapeUnit == StringTable.A(15733))
                    {
                        factor = 0.035277776f;
                    }
                    else if (lShapeUnit == StringTable.A(6911))
                    {
                        factor = 0.35277778f;
                    }
                    else if (lShapeUnit == StringTable.A(6898))
                    {
                        factor = 0.013888889f;
                    }
                    else if (lShapeUnit == StringTable.A(14265))
                    {
                        factor = 1.25f;
                    }
                    else if (lShapeUnit == StringTable.A(15728))
                    {
                        factor = 0.083333336f;
                    }
                    else
                    {
                        return lVal;
                    }
                    lVal = lVal * factor;
                }
                else if (lUnit == StringTable.A(3978))
                {
                    // For this unit, prUnit selects the reference length. Left uses the viewport
                    // width, Center the viewport height, Right the diagonal divided by √2, and
                    // anything else returns the number unconverted.
                    switch (prUnit)
                    {
                        case Justify.Left:
                            // For example, 50 with a viewportWidth of 200 gives 100.
                            lVal = viewportWidth * (lVal / 100);
                            break;

                        case Justify.Center:
                            lVal = viewportHeight * (lVal / 100);
                            break;

                        // length is calculated as sqrt(width^2 + height^2) / sqrt(2)
                        case Justify.Right:
                            // For example, a width of 300 and a height of 400 give 500/√2, about
                            // 353.6, so a value of 10 becomes about 35.36.
                            lVal = (float)(Math.Sqrt(viewportWidth * viewportWidth + viewportHeight * viewportHeight) / Math.Sqrt(2) * (lVal / 100));
                            break;

                        default:
                            return lVal;
                    }
                }
                else if (lUnit == StringTable.A(15371))
                {
                    // This unit is scaled by the current characterSetting.TextHeight times 1.2, so
                    // 2 with a height of 5 gives 12.
                    lVal = lVal * characterSetting.TextHeight * 1.2f;
                }
            }

            // A unit that is not recognized falls through here with the parsed number unchanged.
            return lVal;
        }

        /// <summary>
        /// Sets FontStyle to exactly one System.Drawing.FontStyle value, replacing any earlier
        /// style instead of combining flags. A string that matches none of the entries leaves the
        /// style unchanged.
        /// </summary>
        private static void ApplyFontStyle(string pScalar, CharacterSetting pCharsetting)
        {
            //Bold
            if (pScalar == StringTable.A(16187))
            {
                pCharsetting.FontStyle = System.Drawing.FontStyle.Bold;
            }
            //Italic
            else if (pScalar == StringTable.A(16196))
            {
                pCharsetting.FontStyle = System.Drawing.FontStyle.Italic;
            }
            //normal
            else if (pScalar == StringTable.A(16209))
            {
                pCharsetting.FontStyle = System.Drawing.FontStyle.Regular;
            }
            //Strikethrough
            else if (pScalar == StringTable.A(16224))
            {
                pCharsetting.FontStyle = System.Drawing.FontStyle.Strikeout;
            }
            //Underline
            else if (pScalar == StringTable.A(16243))
            {
                pCharsetting.FontStyle = System.Drawing.FontStyle.Underline;
            }
        }

        /// <summary>
        /// Returns the height given by FileConversionUtil.MapAndGetTextHeight for the font face and
        /// the current height, without writing it back to the setting.
        /// </summary>
        private static float GetMappedTextHeight(CharacterSetting prCharacterSetting)
        {
            float textHeight = prCharacterSetting.TextHeight;
            textHeight = FileConversionUtil.MapAndGetTextHeight(prCharacterSetting.FontFaceName, textHeight);
            return textHeight;
        }

        private static void CalibrateTextHeight(CharacterSetting prChar)
        {
            // A temporary native text handle is set up with the character setting's font face and
            // style. It is then released before the height is adjusted.
            IntPtr Text = TextNativeMethods.CreateAndInitializeTextHandle();
            int err = TextNativeMethods.FinishText(Text);
            TextNativeMethods.SetDefaults(Text);
            err = TextNativeMethods.SetFontFace(Text, prChar.FontFaceName);
            TextNativeMethods.SetFontStyle(Text, App.Fonts.TextOutlineLoader.ToTtfFontStyle(prChar.FontStyle));
            // The sample text is laid out at height 1, so the ascent and descent returned for it
            // serve as per-unit font metrics.
            err = TextNativeMethods.SetTextHeight(Text, 1);
            err = TextNativeMethods.AppendCharacters(Text, StringTable.A(3996));
            // Only the first entry is read below, so the call must return at least one entry.
            CharacterLineGapInfo[] charGaps = TextUtil.GetCharacterLineGaps(Text);
            err = TextNativeMethods.FinishText(Text);
            TextNativeMethods.ReleaseTextHandle(Text);
            // The height is raised by 20%, multiplied by 10000, and divided by the sample's ascent
            // minus descent. For example, 10 becomes 12 and then 120000, which a difference of
            // 12000 brings back to 10.
            prChar.TextHeight += prChar.TextHeight * 0.2f;

            prChar.TextHeight *= 10000f;
            prChar.TextHeight /= ((float)charGaps[0].Ascent - (float)charGaps[0].Decent);

        }
    }
}
