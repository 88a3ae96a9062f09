/*
 * Implements IShapeManipulator for text shapes, and every operation starts by casting the incoming
 * IxtadorShape to IxtadorText, so a shape of any other kind fails at that cast and the exception
 * goes to QPK before being rethrown. Move, Rotate, Scale and Transform change the text's Location,
 * TextAngle, ScaleX, ScaleY and ItalicAngle. Size changes also go through ScaleText, which resizes
 * the RTF content, the line spacing, the text box and any dynamic text height. Hit tests and
 * distance queries turn the loaded text data into transformed segments and isolated points and
 * test those, while bounding-box queries explode the text into shapes and let ShapeUtil measure
 * them. The class has no fields, so calls share no state beyond the text object they change, and
 * each method declares its working locals before its try so the catch block can pass their last
 * values on.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Factory;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Shapes.Manipulator;
    using Ixtador.Framework.Util;
    using ScanMaster.Data.Shapes;
    using ScanMaster.Geom;

    /// <summary>
    /// The class has no fields and its constructor does nothing, so each call works only on the
    /// shape it is given.
    /// </summary>
    internal class TextShapeManipulator : IShapeManipulator
    {
        // Methods
        public TextShapeManipulator()
        {
        }

        /// <summary>
        /// Picks whichever axis factor lies farther from the reference value read for it from
        /// ROK.esw, and returns that factor's magnitude; a tie goes to scaleY because the
        /// comparison is strict. Example with reference r: scaleX = r + 2 and scaleY = r - 0.5
        /// differ from r by 2 and 0.5, so |scaleX| is returned. The two-factor Scale uses this to
        /// turn a non-uniform request into the single factor that text content can take.
        /// </summary>
        private static float GetDominantScale(float scaleX, float scaleY)
        {
            float scale = 0;
            try
            {
                scale = Math.Abs(scaleX);
                if (Math.Abs(scaleX - ROK.esw(88295)) > Math.Abs(scaleY - ROK.esw(88299)))
                {
                    scale = Math.Abs(scaleX);
                }
                else
                {
                    scale = Math.Abs(scaleY);
                }
                return scale;
            }
            catch (Exception ex)
            {
                QPK.B(ex, scaleX, scaleY, scale);
                throw;
            }
        }

        /// <summary>
        /// Joins GetDominantScale's choice of axis with the steps of ScaleText, and scales the RTF
        /// text, the matching line spacing, the box width and height, and the dynamic text height
        /// by the chosen magnitude. reserved1 and reserved2 are only passed to QPK.D when something
        /// fails.
        /// </summary>
        private static void ScaleTextByDominantScale(IxtadorText text, float scaleX, float scaleY, float reserved1, float reserved2)
        {
            float scale = 0;
            float textHeight = 0;
            try
            {
                scale = Math.Abs(scaleX);
                // Both branches do the same resizing steps; only the axis factor whose magnitude
                // becomes the scale differs.
                if (Math.Abs(scaleX - ROK.esw(88303)) > Math.Abs(scaleY - ROK.esw(88307)))
                {
                    scale = Math.Abs(scaleX);
                    text.Text = TextUtil.ScaleRtfText(text.Text, scale, ROK.A(88311) != 0);
                    if ((int)text.LineSpaceStyle == ROK.A(88315))
                    {
                        text.LineSpace *= scale;
                    }
                    text.TextBoxWidth *= scale;
                    text.TextBoxHeight *= scale;
                }
                else
                {
                    scale = Math.Abs(scaleY);
                    text.Text = TextUtil.ScaleRtfText(text.Text, scale, ROK.A(88319) != 0);
                    if ((int)text.LineSpaceStyle == ROK.A(88323))
                    {
                        text.LineSpace *= scale;
                    }
                    text.TextBoxWidth *= scale;
                    text.TextBoxHeight *= scale;
                }
                // Only dynamic text carries its own TextHeight in TextProperties, and that height
                // is read, multiplied by the same scale and written back through the extender.
                if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                {
                    textHeight = text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight;
                    textHeight *= scale;
                    text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight = textHeight;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, text, scaleX, scaleY, reserved1, reserved2, scale, textHeight);
                throw;
            }
        }

        /// <summary>
        /// Breaks the text into plain shapes with ShapeExploder, using a fixed ExplodeOption and a
        /// tolerance. The tolerance is ROK.esw(88327) unless it equals ROK.esw(88331), in which
        /// case ROK.esw(88335) is used. Every boundary query below calls this again, so each one
        /// pays for a full explosion of the current text.
        /// </summary>
        private IList<IxtadorShape> ExplodeText(IxtadorShape shape)
        {
            float tolerance = 0;
            try
            {
                IxtadorText text = (IxtadorText)shape;
                tolerance = ROK.esw(88327);
                float value;
                if (tolerance != ROK.esw(88331))
                {
                    value = tolerance;
                }
                else
                {
                    value = ROK.esw(88335);
                }
                tolerance = value;
                return ShapeExploder.ExplodeShapes(text, (ExplodeOption)ROK.A(88339), ROK.A(88343) != 0, tolerance)
                                    .ResultShapes;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, tolerance);
                throw;
            }
        }

        /// <summary>
        /// Resizes the content by the magnitude of scaleFactor: ScaleRtfText rewrites the RTF
        /// string, LineSpace is multiplied only when LineSpaceStyle equals ROK.A(88351), and the
        /// text box grows in both directions. Because of Math.Abs, a factor of -2 doubles every
        /// size just as 2 does. Any sign in the factor reaches the text only through the ScaleX and
        /// ScaleY that the Scale methods assign.
        /// </summary>
        private void ScaleText(IxtadorText text, float scaleFactor)
        {
            float scale = 0;
            float textHeight = 0;
            try
            {
                scale = Math.Abs(scaleFactor);
                text.Text = TextUtil.ScaleRtfText(text.Text, scale, ROK.A(88347) != 0);
                if ((int)text.LineSpaceStyle == ROK.A(88351))
                {
                    text.LineSpace *= scale;
                }
                text.TextBoxWidth *= scale;
                text.TextBoxHeight *= scale;
                if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                {
                    textHeight = text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight;
                    textHeight *= scale;
                    text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight = textHeight;
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, text, scaleFactor, scale, textHeight);
                throw;
            }
        }

        /// <summary>
        /// Reports a fixed manipulator type taken from ROK.A(88355), whatever the shape.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get
            {
                try
                {
                    return (IxtadorManipulatorType)ROK.A(88355);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Makes a new shape of one fixed type from ShapeFactory and fills it with
        /// copy.Copy(shape); the caller gets the new object, and the Copy implementation decides
        /// which values carry over.
        /// </summary>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            try
            {
                IxtadorShape copy = ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(88359));
                copy.Copy(shape);
                return copy;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shape);
                throw;
            }
        }

        /// <summary>
        /// Converts a world-space displacement into the text's own coordinate space before it moves
        /// the Location. A fixed reference point and (dx, dy) both go through
        /// InverseTransformationMatrix, and their difference is the local displacement. Subtracting
        /// one transformed point from the other cancels the translation part of the matrix, so only
        /// its linear part acts on the offset.
        /// </summary>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // The locals start as null or zero before the try, so the catch block can hand
            // whatever values were reached to QPK.E.
            IxtadorText text = null;
            IxtadorPoint location = null;
            IxtadorPoint origin = null;
            float localDx = 0;
            float localDy = 0;
            try
            {
                text = (IxtadorText)shape;
                location = text.Location.ToIxtadorPoint();
                origin = new IxtadorPoint(ROK.esw(88363), ROK.esw(88367));
                origin.Transform(text.InverseTransformationMatrix);
                IxtadorPoint offset = new IxtadorPoint(dx, dy);
                offset.Transform(text.InverseTransformationMatrix);
                localDx = offset.X - origin.X;
                localDy = offset.Y - origin.Y;
                location.Move(localDx, localDy);
                text.SetLocation(location);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, dx, dy, text, location, origin, localDx, localDy);
                throw;
            }
        }

        /// <summary>
        /// Delegates to the shape's own two-argument Rotate, with a newly constructed IxtadorPoint
        /// as the centre; the casts check that shape is an IxtadorText and then select the
        /// IxtadorShape method.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle)
        {
            try
            {
                ((IxtadorShape)(IxtadorText)shape).Rotate(angle, new IxtadorPoint());
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, angle);
                throw;
            }
        }

        /// <summary>
        /// Rotates the text about refPoint. The centre comes from refPoint.Clone() and is mapped
        /// into the text's local space with InverseTransformationMatrix. The angle is then added to
        /// TextAngle, and the Location is turned by the same angle about that local centre.
        /// </summary>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            IxtadorText text = null;
            IxtadorPoint center = null;
            float m12 = 0;
            float m21 = 0;
            float m22 = 0;
            IxtadorPoint location = null;

            try
            {
                text = (IxtadorText)shape;
                center = refPoint.Clone();
                center.Transform(text.InverseTransformationMatrix);

                float m11 = text.TransformationMatrix.Elements[ROK.A(88371)];
                m12 = text.TransformationMatrix.Elements[ROK.A(88375)];
                m21 = text.TransformationMatrix.Elements[ROK.A(88379)];
                m22 = text.TransformationMatrix.Elements[ROK.A(88383)];
                // m11*m22 - m12*m21 is the determinant of these four elements, and when it is
                // negative the frame is mirrored. In that case the angle is multiplied by
                // ROK.esw(88387), and the adjusted angle is used for both TextAngle and the
                // location.
                if (m11 * m22 < m12 * m21)
                {
                    angle *= ROK.esw(88387);
                }
                text.TextAngle += angle;
                location = text.Location.ToIxtadorPoint();
                location.Rotate(angle, center);
                text.SetLocation(location);
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, shape, angle, refPoint, text, center, m12, m21, m22, location);
                throw;
            }
        }

        /// <summary>
        /// Scales uniformly. The Location is scaled by scaleFactor and the content is resized by
        /// |scaleFactor| through ScaleText. ScaleX and ScaleY are then assigned scaleFactor itself,
        /// which replaces any earlier values instead of multiplying them. Example: a factor of -1.5
        /// makes the fonts and the text box 1.5 times larger, while ScaleX and ScaleY become -1.5.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorText text = null;
            IxtadorPoint location = null;

            try
            {
                text = (IxtadorText)shape;
                location = text.Location.ToIxtadorPoint();
                location.Scale(scaleFactor);
                ScaleText(text, scaleFactor);
                text.SetLocation(location);
                text.ScaleX = scaleFactor;
                text.ScaleY = scaleFactor;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, shape, scaleFactor, text, location);
                throw;
            }
        }

        /// <summary>
        /// Scales per axis. The Location is scaled by scaleX and scaleY, the content is resized by
        /// the one factor GetDominantScale picks, and ScaleX and ScaleY take the two requested
        /// factors as given. The text content has only one size, so the axis farther from its
        /// reference value decides how large glyphs, line spacing and the text box become.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorText text = null;
            IxtadorPoint corner = null;
            Matrix matrix = null;
            IxtadorPoint location = null;
            float scale = 0;

            try
            {
                text = (IxtadorText)shape;
                IxtadorPoint origin = new IxtadorPoint(ROK.esw(88391), ROK.esw(88395));
                corner = new IxtadorPoint(ROK.esw(88399), ROK.esw(88403));
                matrix = TextUtil.GetTransformMatrixWithoutMirrorTransform(text);
                origin.Transform(matrix);
                corner.Transform(matrix);
                origin.Scale(scaleX, scaleY);
                corner.Scale(scaleX, scaleY);
                location = text.Location.ToIxtadorPoint();
                location.Scale(scaleX, scaleY);
                scale = GetDominantScale(scaleX, scaleY);
                ScaleText(text, scale);
                text.SetLocation(location);
                text.ScaleX = scaleX;
                text.ScaleY = scaleY;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, shape, scaleX, scaleY, text, corner, matrix, location, scale);
                throw;
            }
        }

        /// <summary>
        /// Scales the text until its bounding box is |scaleX| by |scaleY| times its starting size,
        /// adjusting ScaleX, ScaleY, TextAngle and ItalicAngle along the way. It then moves the
        /// text so that the chosen boundary point lands on refPoint. The box of rotated or slanted
        /// text does not follow the factors exactly, so the scaling runs as a bounded loop that
        /// measures the box again after each pass and rescales by the ratio still missing.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorText text = null;
            IxtadorRectangle boundary = null;
            IxtadorPoint lowerLeft = null;
            IxtadorPoint lowerRight = null;
            float baseAngle = 0;
            IxtadorRectangle currentBoundary = null;
            float targetWidth = 0;
            float targetHeight = 0;
            float originalObliqueAngle = 0;
            float requestedScaleX = 0;
            float requestedScaleY = 0;
            float obliqueAngle = 0;
            ReferencePositionStyle reference = default;
            IxtadorPointReadOnly anchor = null;
            float moveX = 0;
            float moveY = 0;
            int iteration = 0;
            float stepScaleX = 0;
            float stepScaleY = 0;

            try
            {
                text = (IxtadorText)shape;
                boundary = new IxtadorRectangle();
                bool hasBoundary = ((IxtadorShape)text).Boundary(boundary);
                lowerLeft = new IxtadorPoint(boundary.LowerLeftPoint.X, boundary.LowerLeftPoint.Y, ROK.esw(88407));
                lowerRight = new IxtadorPoint(boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y, ROK.esw(88411));
                lowerLeft.Transform(text.InverseTransformationMatrix);
                lowerRight.Transform(text.InverseTransformationMatrix);
                // baseAngle is the direction of the boundary's bottom edge in the text's local
                // space, measured by Atan2 from the lower-right toward the lower-left corner;
                // inside the loop, TextAngle is handled relative to it.
                baseAngle = (float)Math.Atan2(lowerLeft.Y - lowerRight.Y, (double)(lowerLeft.X - lowerRight.X));
                currentBoundary = new IxtadorRectangle();
                bool hasCurrentBoundary = ((IxtadorShape)text).Boundary(currentBoundary);
                // The targets are fixed from the box before any change is made, and Math.Abs makes
                // a mirroring factor ask for the same size as the positive one. Example: width 10
                // with scaleX -2 gives a targetWidth of 20.
                targetWidth = Math.Abs(currentBoundary.Width * scaleX);
                targetHeight = Math.Abs(currentBoundary.Height * scaleY);
                // This is the slant as it looks under the current ScaleX and ScaleY: tan(result) =
                // ScaleX * tan(ItalicAngle) / ScaleY. Example: ScaleX 2, ScaleY 1 and
                // tan(ItalicAngle) 0.25 give tan 0.5. The loop stops once the slant it computes
                // comes back to this value.
                originalObliqueAngle = (float)Math.Atan(text.ScaleX * (float)Math.Tan(text.ItalicAngle) / text.ScaleY);
                requestedScaleX = scaleX;
                requestedScaleY = scaleY;
                obliqueAngle = originalObliqueAngle;

                // The loop's start, bound and step come from ROK.A, so the number of passes is
                // capped even if the slant never settles. Inside the loop, scaleX and scaleY hold
                // the factors still missing, while the requested ones stay in requestedScaleX and
                // requestedScaleY.
                for (iteration = ROK.A(88415); iteration < ROK.A(88439); iteration += ROK.A(88435))
                {
                    // The step factors are reset on every pass before CalculateTextScale fills
                    // them by reference, from the missing factors and the text angle relative to
                    // baseAngle.
                    stepScaleX = ROK.esw(88419);
                    stepScaleY = ROK.esw(88423);
                    TextUtil.CalculateTextScale(scaleX, scaleY, text.TextAngle - baseAngle, ref stepScaleX, ref stepScaleY);
                    // CalculateObliqueAngle and CalculateTextAngle both read TextAngle before the
                    // next line overwrites it, so these two lines must stay in this order.
                    obliqueAngle = TextUtil.CalculateObliqueAngle(scaleX, scaleY, text.ScaleX, text.ScaleY, text.TextAngle - baseAngle, text.ItalicAngle);
                    text.TextAngle = TextUtil.CalculateTextAngle(scaleX, scaleY, text.TextAngle - baseAngle) + baseAngle;
                    text.ScaleX *= stepScaleX;
                    text.ScaleY *= stepScaleY;
                    // resultingAngle is the visible slant after this pass's scale change.
                    // ItalicAngle is then set so that the visible slant under the new ScaleX and
                    // ScaleY equals originalObliqueAngle again. Example: ScaleX 2, ScaleY 1 and
                    // tan(original) 0.5 give tan(ItalicAngle) 0.25, which shows as 2 * 0.25 / 1 =
                    // 0.5.
                    float resultingAngle = (float)Math.Atan(text.ScaleX * (float)Math.Tan(obliqueAngle) / text.ScaleY);
                    text.ItalicAngle = (float)Math.Atan(text.ScaleY * (float)Math.Tan(originalObliqueAngle) / text.ScaleX);
                    ((IxtadorShape)text).Boundary(currentBoundary);
                    // After the box is measured again, the factor still missing on each axis is
                    // the target divided by the current size. Example: a width of 10 with scaleX 2
                    // gives a target of 20; if this pass yields a width of 16, the next pass
                    // scales by 1.25.
                    scaleX = targetWidth / currentBoundary.Width;
                    scaleY = targetHeight / currentBoundary.Height;
                    // The loop ends early once this pass's visible slant is within ROK.esx(88427)
                    // of the original slant; otherwise another pass refines the size.
                    if (Math.Abs(resultingAngle - originalObliqueAngle) < ROK.esx(88427))
                    {
                        break;
                    }
                }

                // After the loop, the ItalicAngle set inside it is replaced by the obliqueAngle
                // that CalculateObliqueAngle returned on the last pass.
                text.ItalicAngle = obliqueAngle;
                reference = ((IxtadorShape)text).ReferencePosition;
                // Three reference styles are folded into the single style ROK.A(88455) before the
                // anchor is looked up, and the five-argument Scale folds them the same way.
                if ((int)reference == ROK.A(88443) || (int)reference == ROK.A(88447) || (int)reference == ROK.A(88451))
                {
                    reference = (ReferencePositionStyle)ROK.A(88455);
                }
                // The anchor is found on the text after scaling, with the style corrected by
                // GetCorrectedReferenceStyleForScaling from the originally requested factors, not
                // the missing ones left by the loop. Moving by refPoint minus anchor places that
                // point on refPoint.
                anchor = ShapeUtil.FindPointOfShapeAccordingToBoundaryBox(
                    TextUtil.GetCorrectedReferenceStyleForScaling(reference, requestedScaleX, requestedScaleY), shape);
                moveX = refPoint.X - anchor.X;
                moveY = refPoint.Y - anchor.Y;
                ((IxtadorShape)text).Move(moveX, moveY);
            }
            catch (Exception ex)
            {
                // Every local, including the loop counter and the last step factors, goes into an
                // array at its ROK.A index and is passed to QPK.A before the exception is
                // rethrown.
                object[] values = new object[ROK.A(88459)];
                values[ROK.A(88463)] = this;
                values[ROK.A(88467)] = shape;
                values[ROK.A(88471)] = scaleX;
                values[ROK.A(88475)] = scaleY;
                values[ROK.A(88479)] = refPoint;
                values[ROK.A(88483)] = text;
                values[ROK.A(88487)] = boundary;
                values[ROK.A(88491)] = lowerLeft;
                values[ROK.A(88495)] = lowerRight;
                values[ROK.A(88499)] = baseAngle;
                values[ROK.A(88503)] = currentBoundary;
                values[ROK.A(88507)] = targetWidth;
                values[ROK.A(88511)] = targetHeight;
                values[ROK.A(88515)] = originalObliqueAngle;
                values[ROK.A(88519)] = requestedScaleX;
                values[ROK.A(88523)] = requestedScaleY;
                values[ROK.A(88527)] = obliqueAngle;
                values[ROK.A(88531)] = reference;
                values[ROK.A(88535)] = anchor;
                values[ROK.A(88539)] = moveX;
                values[ROK.A(88543)] = moveY;
                values[ROK.A(88547)] = iteration;
                values[ROK.A(88551)] = stepScaleX;
                values[ROK.A(88555)] = stepScaleY;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Works out where the text's reference point should end up and then delegates to the
        /// shape's three-argument Scale. Moving the anchor by -offset makes (anchor - lower-left)
        /// equal the original anchor minus refPoint. The target is therefore refPoint plus that
        /// vector scaled per axis, which is the anchor scaled about refPoint.
        /// </summary>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            float offsetX = 0;
            float offsetY = 0;
            ReferencePositionStyle reference = default;
            IxtadorPoint anchor = null;
            float scaledX = 0;
            float scaledY = 0;
            IxtadorPoint target = null;

            try
            {
                offsetX = refPoint.X - shapeBoundary.LowerLeftPoint.X;
                offsetY = refPoint.Y - shapeBoundary.LowerLeftPoint.Y;
                reference = shape.ReferencePosition;
                // Three reference styles are folded into ROK.A(88571) before the boundary point is
                // looked up, the same way as in the four-argument Scale.
                if ((int)reference == ROK.A(88559) || (int)reference == ROK.A(88563) || (int)reference == ROK.A(88567))
                {
                    reference = (ReferencePositionStyle)ROK.A(88571);
                }
                anchor = ShapeUtil.FindPointOfShapeAccordingToBoundaryBox(reference, shape).ToIxtadorPoint();
                anchor.Move(-offsetX, -offsetY);
                scaledX = scaleX * (anchor.X - shapeBoundary.LowerLeftPoint.X);
                scaledY = scaleY * (anchor.Y - shapeBoundary.LowerLeftPoint.Y);
                // Example: with lower-left (0, 0), refPoint (10, 0) and anchor (5, 5), the shifted
                // anchor is (-5, 5), scaling by 2 gives (-10, 10), and the target is (0, 10),
                // which is (5, 5) scaled by 2 about (10, 0).
                target = new IxtadorPoint(refPoint.X + scaledX, refPoint.Y + scaledY);
                shape.Scale(scaleX, scaleY, target);
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(88575)];
                values[ROK.A(88579)] = this;
                values[ROK.A(88583)] = shape;
                values[ROK.A(88587)] = scaleX;
                values[ROK.A(88591)] = scaleY;
                values[ROK.A(88595)] = shapeBoundary;
                values[ROK.A(88599)] = refPoint;
                values[ROK.A(88603)] = offsetX;
                values[ROK.A(88607)] = offsetY;
                values[ROK.A(88611)] = reference;
                values[ROK.A(88615)] = anchor;
                values[ROK.A(88619)] = scaledX;
                values[ROK.A(88623)] = scaledY;
                values[ROK.A(88627)] = target;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Splits the matrix values into a move, a per-axis scale and a rotation, and applies them
        /// in that order through the shape's own methods. A step is skipped when its values equal
        /// the ROK constants they are compared with. The same text object is returned.
        /// </summary>
        public IxtadorShape Transform(
            IxtadorShape shape,
            float a,
            float b,
            float c,
            float d,
            float xShift,
            float yShift)
        {
            IxtadorText text = null;
            float scaleX = 0;
            float scaleY = 0;
            double angle = 0;

            try
            {
                text = (IxtadorText)shape;
                if (xShift != ROK.esw(88631) || yShift != ROK.esw(88635))
                {
                    ((IxtadorShape)text).Move(xShift, yShift);
                }
                // The angle comes from Atan2(c, d), and a and d are divided by its cosine.
                // Example: a 30-degree rotation with uniform scale 2 gives a = d = 2cos30 and c =
                // 2sin30, so the angle is 30 degrees and scaleX = scaleY = 2.
                angle = Math.Atan2(c, d);
                scaleX = (float)(a / Math.Cos(angle));
                scaleY = (float)(d / Math.Cos(angle));
                if (scaleX != ROK.esw(88639) || scaleY != ROK.esw(88643))
                {
                    ((IxtadorShape)text).Scale(scaleX, scaleY);
                }
                if (angle != ROK.esx(88647))
                {
                    ((IxtadorShape)text).Rotate((float)angle);
                }
                return text;
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(88655)];
                values[ROK.A(88659)] = this;
                values[ROK.A(88663)] = shape;
                values[ROK.A(88667)] = a;
                values[ROK.A(88671)] = b;
                values[ROK.A(88675)] = c;
                values[ROK.A(88679)] = d;
                values[ROK.A(88683)] = xShift;
                values[ROK.A(88687)] = yShift;
                values[ROK.A(88691)] = text;
                values[ROK.A(88695)] = scaleX;
                values[ROK.A(88699)] = scaleY;
                values[ROK.A(88703)] = angle;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Returns the value fixed by ROK.A(88707), whatever shape and point are given.
        /// </summary>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            try
            {
                return ROK.A(88707) != 0;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, point);
                throw;
            }
        }

        /// <summary>
        /// Returns the PointLocation fixed by ROK.A(88711) and does not look at shape or point.
        /// </summary>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            try
            {
                return (PointLocation)ROK.A(88711);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, point);
                throw;
            }
        }

        /// <summary>
        /// Turns the loaded text data into world-space segment endpoints and isolated points
        /// through the text's transform matrix, which is disposed as soon as the points exist. The
        /// first segment that crosses rect ends the search, and isolated points play no part in
        /// this test.
        /// </summary>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorText text = null;
            Matrix matrix = null;
            PointF[] isolatedPoints = null;
            PointF[] segmentPoints = null;
            int index = 0;
            PointF start = default;
            PointF end = default;

            try
            {
                text = (IxtadorText)shape;
                matrix = TextUtil.GetTransformMatrix(text);
                segmentPoints = TextUtil.ConvertTextDataToPoints(text.GetLoadedData(), matrix, out isolatedPoints, text);
                matrix.Dispose();
                // Each start point is read at index and its end at index + ROK.A(88719), stepping
                // by ROK.A(88727), so segmentPoints must hold whole start/end groups for the end
                // read to stay in range.
                for (index = ROK.A(88715); index < segmentPoints.Length; index += ROK.A(88727))
                {
                    start = segmentPoints[index];
                    end = segmentPoints[index + ROK.A(88719)];
                    if (RectangleUtil.CrossesRectangle(start.X, start.Y, end.X, end.Y, rect))
                    {
                        return ROK.A(88723) != 0;
                    }
                }
                return ROK.A(88731) != 0;
            }
            catch (Exception ex)
            {
                QPK.H(ex, this, shape, rect, text, matrix, isolatedPoints, segmentPoints, index, start, end);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when every segment and every isolated point lies inside rect. The
        /// first segment or point found outside ends the search, and text with no points reaches
        /// the final return.
        /// </summary>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorText text = null;
            Matrix matrix = null;
            PointF[] isolatedPoints = null;
            PointF[] segmentPoints = null;
            int index = 0;
            PointF start = default;
            PointF end = default;
            int pointIndex = 0;

            try
            {
                text = (IxtadorText)shape;
                matrix = TextUtil.GetTransformMatrix(text);
                segmentPoints = TextUtil.ConvertTextDataToPoints(text.GetLoadedData(), matrix, out isolatedPoints, text);
                matrix.Dispose();
                for (index = ROK.A(88735); index < segmentPoints.Length; index += ROK.A(88747))
                {
                    start = segmentPoints[index];
                    end = segmentPoints[index + ROK.A(88739)];
                    if (!RectangleUtil.InsideRectangle(start.X, start.Y, end.X, end.Y, rect))
                    {
                        return ROK.A(88743) != 0;
                    }
                }
                for (pointIndex = ROK.A(88751); pointIndex < isolatedPoints.Length; pointIndex += ROK.A(88759))
                {
                    if (!rect.PointIsInside(isolatedPoints[pointIndex].X, isolatedPoints[pointIndex].Y))
                    {
                        return ROK.A(88755) != 0;
                    }
                }
                return ROK.A(88763) != 0;
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(88767)];
                values[ROK.A(88771)] = this;
                values[ROK.A(88775)] = shape;
                values[ROK.A(88779)] = rect;
                values[ROK.A(88783)] = text;
                values[ROK.A(88787)] = matrix;
                values[ROK.A(88791)] = isolatedPoints;
                values[ROK.A(88795)] = segmentPoints;
                values[ROK.A(88799)] = index;
                values[ROK.A(88803)] = start;
                values[ROK.A(88807)] = end;
                values[ROK.A(88811)] = pointIndex;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Succeeds on the first segment that crosses rect or lies inside it, or, if there is none,
        /// on the first isolated point inside it; the final return runs only when nothing
        /// qualifies.
        /// </summary>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorText text = null;
            Matrix matrix = null;
            PointF[] isolatedPoints = null;
            PointF[] segmentPoints = null;
            int index = 0;
            PointF start = default;
            PointF end = default;
            int pointIndex = 0;

            try
            {
                text = (IxtadorText)shape;
                matrix = TextUtil.GetTransformMatrix(text);
                segmentPoints = TextUtil.ConvertTextDataToPoints(text.GetLoadedData(), matrix, out isolatedPoints, text);
                matrix.Dispose();
                for (index = ROK.A(88815); index < segmentPoints.Length; index += ROK.A(88827))
                {
                    start = segmentPoints[index];
                    end = segmentPoints[index + ROK.A(88819)];
                    if (RectangleUtil.CrossesRectangle(start.X, start.Y, end.X, end.Y, rect) ||
                        RectangleUtil.InsideRectangle(start.X, start.Y, end.X, end.Y, rect))
                    {
                        return ROK.A(88823) != 0;
                    }
                }
                for (pointIndex = ROK.A(88831); pointIndex < isolatedPoints.Length; pointIndex += ROK.A(88839))
                {
                    if (rect.PointIsInside(isolatedPoints[pointIndex].X, isolatedPoints[pointIndex].Y))
                    {
                        return ROK.A(88835) != 0;
                    }
                }
                return ROK.A(88843) != 0;
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(88847)];
                values[ROK.A(88851)] = this;
                values[ROK.A(88855)] = shape;
                values[ROK.A(88859)] = rect;
                values[ROK.A(88863)] = text;
                values[ROK.A(88867)] = matrix;
                values[ROK.A(88871)] = isolatedPoints;
                values[ROK.A(88875)] = segmentPoints;
                values[ROK.A(88879)] = index;
                values[ROK.A(88883)] = start;
                values[ROK.A(88887)] = end;
                values[ROK.A(88891)] = pointIndex;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Returns the smallest distance from point to any transformed segment or isolated point of
        /// the text. It compares squared distances and takes one square root at the end.
        /// minimumSquared starts at ROK.esw(88895), so text with no points yields the square root
        /// of that starting value.
        /// </summary>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorText text = null;
            float minimumSquared = 0;
            Matrix matrix = null;
            PointF[] isolatedPoints = null;
            PointF[] segmentPoints = null;
            int index = 0;
            float startX = 0;
            float startY = 0;
            float segmentX = 0;
            float segmentY = 0;
            float toPointX = 0;
            float toPointY = 0;
            float projection = 0;
            float lengthSquared = 0;
            float ratio = 0;
            float segmentDistanceSquared = 0;
            int pointIndex = 0;
            float pointDistanceSquared = 0;

            try
            {
                text = (IxtadorText)shape;
                minimumSquared = ROK.esw(88895);
                matrix = TextUtil.GetTransformMatrix(text);
                segmentPoints = TextUtil.ConvertTextDataToPoints(text.GetLoadedData(), matrix, out isolatedPoints, text);
                matrix.Dispose();
                for (index = ROK.A(88899); index < segmentPoints.Length; index += ROK.A(88915))
                {
                    startX = segmentPoints[index].X;
                    startY = segmentPoints[index].Y;
                    segmentX = segmentPoints[index + ROK.A(88903)].X - startX;
                    segmentY = segmentPoints[index + ROK.A(88907)].Y - startY;
                    toPointX = point.X - startX;
                    toPointY = point.Y - startY;
                    // projection is the dot product of the segment vector with the vector to
                    // point, and projection / |segment|² places the foot of the perpendicular
                    // along the segment.
                    projection = segmentX * toPointX + segmentY * toPointY;
                    // The ratio is kept inside [0, 1]. A point whose foot falls beyond an end is
                    // measured against that end point.
                    ratio = 0f;
                    // Example: for segment (0, 0)-(4, 0) and point (1, 3), projection is 4 and
                    // length squared is 16, so ratio is 0.25, the nearest point is (1, 0) and the
                    // squared distance is 9. For point (6, 1), projection 24 exceeds 16, so ratio
                    // stays 1 and the end (4, 0) gives 5.
                    if (projection > ROK.esw(88911))
                    {
                        lengthSquared = segmentX * segmentX + segmentY * segmentY;
                        ratio = 1f;
                        if (lengthSquared > projection)
                        {
                            ratio = projection / lengthSquared;
                        }
                    }
                    // This is the squared distance from point to start + ratio * segment vector,
                    // the nearest point on the segment.
                    segmentDistanceSquared = (ratio * segmentX + startX - point.X) * (ratio * segmentX + startX - point.X) +
                                             (ratio * segmentY + startY - point.Y) * (ratio * segmentY + startY - point.Y);
                    if (minimumSquared > segmentDistanceSquared)
                    {
                        minimumSquared = segmentDistanceSquared;
                    }
                }
                // Isolated points count as zero-length pieces and are compared directly by squared
                // distance.
                for (pointIndex = ROK.A(88919); pointIndex < isolatedPoints.Length; pointIndex += ROK.A(88923))
                {
                    pointDistanceSquared = (point.X - isolatedPoints[pointIndex].X) * (point.X - isolatedPoints[pointIndex].X) +
                                           (point.Y - isolatedPoints[pointIndex].Y) * (point.Y - isolatedPoints[pointIndex].Y);
                    if (minimumSquared > pointDistanceSquared)
                    {
                        minimumSquared = pointDistanceSquared;
                    }
                }
                return (float)Math.Sqrt(minimumSquared);
            }
            catch (Exception ex)
            {
                object[] values = new object[ROK.A(88927)];
                values[ROK.A(88931)] = this;
                values[ROK.A(88935)] = shape;
                values[ROK.A(88939)] = point;
                values[ROK.A(88943)] = text;
                values[ROK.A(88947)] = minimumSquared;
                values[ROK.A(88951)] = matrix;
                values[ROK.A(88955)] = isolatedPoints;
                values[ROK.A(88959)] = segmentPoints;
                values[ROK.A(88963)] = index;
                values[ROK.A(88967)] = startX;
                values[ROK.A(88971)] = startY;
                values[ROK.A(88975)] = segmentX;
                values[ROK.A(88979)] = segmentY;
                values[ROK.A(88983)] = toPointX;
                values[ROK.A(88987)] = toPointY;
                values[ROK.A(88991)] = projection;
                values[ROK.A(88995)] = lengthSquared;
                values[ROK.A(88999)] = ratio;
                values[ROK.A(89003)] = segmentDistanceSquared;
                values[ROK.A(89007)] = pointIndex;
                values[ROK.A(89011)] = pointDistanceSquared;
                QPK.A(ex, values);
                throw;
            }
        }

        /// <summary>
        /// Returns null for every shape and point, so callers must handle a null result.
        /// </summary>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            try
            {
                return null;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, point);
                throw;
            }
        }

        /// <summary>
        /// Explodes the text and lets ShapeUtil measure the resulting shapes, passing minimumX by
        /// reference for ShapeUtil to fill; the bool comes straight from ShapeUtil, and the other
        /// boundary queries below follow the same pattern.
        /// </summary>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            try
            {
                return ShapeUtil.BoundaryMinimumX(ExplodeText(shape), ref minimumX);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, minimumX);
                throw;
            }
        }

        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            try
            {
                return ShapeUtil.BoundaryMinimumY(ExplodeText(shape), ref minimumY);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, minimumY);
                throw;
            }
        }

        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            try
            {
                return ShapeUtil.BoundaryMaximumX(ExplodeText(shape), ref maximumX);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, maximumX);
                throw;
            }
        }

        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            try
            {
                return ShapeUtil.BoundaryMaximumY(ExplodeText(shape), ref maximumY);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, maximumY);
                throw;
            }
        }

        /// <summary>
        /// The caller's lowerLeftCorner object is handed to ShapeUtil to fill from the exploded
        /// shapes.
        /// </summary>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            try
            {
                return ShapeUtil.BoundaryLowerLeftCorner(ExplodeText(shape), lowerLeftCorner);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, lowerLeftCorner);
                throw;
            }
        }

        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            try
            {
                return ShapeUtil.BoundaryUpperRightCorner(ExplodeText(shape), upperRightCorner);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, upperRightCorner);
                throw;
            }
        }

        /// <summary>
        /// Fills shapeBoundary with the combined box of the shapes ShapeExploder produces for the
        /// current text, so the result follows those outlines and not TextBoxWidth or
        /// TextBoxHeight.
        /// </summary>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            try
            {
                return ShapeUtil.Boundary(ExplodeText(shape), shapeBoundary);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, shapeBoundary);
                throw;
            }
        }

        /// <summary>
        /// Measured over a fresh explosion of the text, the same way as Boundary.
        /// </summary>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            try
            {
                return ShapeUtil.BoundaryWidth(ExplodeText(shape), ref width);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, width);
                throw;
            }
        }

        /// <summary>
        /// Works like BoundaryWidth for the vertical extent, exploding the text again on each call.
        /// </summary>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            try
            {
                return ShapeUtil.BoundaryHeight(ExplodeText(shape), ref height);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, height);
                throw;
            }
        }
    }
}
