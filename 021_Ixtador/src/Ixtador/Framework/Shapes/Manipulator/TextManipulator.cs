using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Shapes.Manipulator
{
	/// <summary>
	/// Manipulator for text
	/// </summary>
	public sealed class TextManipulator : IShapeManipulator
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public TextManipulator()
		{
		}

		#endregion

		/// <summary>
		/// Scalesthe font size.  This is moved to a new method so that it can be tested.
		/// </summary>
		/// <param name="thisText">The text shape. </param>
		/// <param name="scaleX">x scale factor.</param>
		/// <param name="scaleY">y scale factor.</param>
		/// <param name="width0">Text width before scales are applied.</param>
		/// <param name="height0">Text width before scales are applied.</param>
		private static void ScaleFontSize(IxtadorText thisText, float scaleX, float scaleY, float width0, float height0)
		{
			// The axis whose scale factor is further from 1 decides the branch, so a pure
			// horizontal stretch takes this path and a pure vertical stretch the other; on a tie
			// the Y branch is used.
			if (Math.Abs(scaleX - 1.0f) > Math.Abs(scaleY - 1.0f))
			{
				// Making the text bigger or smaller.
				float scale = Math.Abs(scaleX);
				// The font, em size and text height all take the same absolute factor so they stay
				// in step; a negative scale only mirrors and never shrinks the font.
				thisText.Text = TextUtil.ScaleRtfText(thisText.Text, scale, true);
				if (thisText.FontSizeType == FontSizeType.CharacterHeightInViewport)
				{
					thisText.CharacterHeightInViewPort = thisText.CharacterHeightInViewPort * scale;
				}
				thisText.TextEmSize = thisText.TextEmSize * scale;
				thisText.TextHeight = thisText.TextHeight * scale;
				// Here the pre-scale height feeds the character width, so a 2x stretch on a height
				// of 10 gives a character width of 5.
				thisText.TextCharWidth = height0 / scale;
				// Compares the ratio of the two factors, so a zero scaleX gives an infinite or NaN
				// ratio and the check is then false.
				if (scaleY / scaleX < 1.0f)
				{
					// Nudges the width up by one part in ten thousand only when Y shrinks relative
					// to X, so the two axes never end up exactly equal.
					thisText.TextCharWidth = thisText.TextCharWidth * 1.0001f;
				}
			}
			else
			{
				// Stretching the text, this only works on the current TrueType fonts being used for most standard fonts.
				float scale = Math.Abs(scaleY);
				// Same font update as the X branch, but driven by the Y factor.
				thisText.Text = TextUtil.ScaleRtfText(thisText.Text, scale, true);
				if (thisText.FontSizeType == FontSizeType.CharacterHeightInViewport)
				{
					thisText.CharacterHeightInViewPort = thisText.CharacterHeightInViewPort * scale;
				}
				thisText.TextEmSize = thisText.TextEmSize * scale;
				thisText.TextHeight = thisText.TextHeight * scale;
				// Mirrors the X branch: the pre-scale width feeds the character height, so a 2x
				// stretch on a width of 8 gives 4.
				thisText.TextCharHeight = width0 / scale;
				if (scaleY / scaleX < 1.0f)
				{
					thisText.TextCharWidth = thisText.TextCharWidth * 1.0001f;
				}
			}
		}

		/// <summary>
		/// Gets the text transformation matrix.
		/// </summary>
		/// <param name="thisText">This text.</param>
		/// <returns>The transformation matrix.</returns>
		private static Matrix TextTransform(IxtadorText thisText)
		{
			// This is a matrix that producess world coordinates when the
			// text character bounding box is in character coordinates.
			// Using this matrix with GetBoundary gives the to get the 
			// bounding box in world coordinates.
			return TextUtil.GetTransformMatrix(thisText);
		}

		/// <summary>
		/// Gets the text transformation matrix.
		/// </summary>
		/// <param name="thisText">This text.</param>
		/// <returns>The transformation matrix.</returns>
		private static Matrix ShapeTransform(IxtadorText thisText)
		{
			// This matrix produces viewport coordinates when
			// the bounding box is in wold coordinates.  This
			// matrix develops the text in viewport coordinates.
			return thisText.InverseTransformationMatrix;
		}

		/// <summary>
		/// Measures the text by exploding it into standard lines and reading their extent, so every
		/// boundary query below pays for a full explode.
		/// </summary>
		private IList<IxtadorShape> ExplodeTextStandardLines(IxtadorShape shape)
		{
			IxtadorText text = (IxtadorText)shape;
			// Determining a scale factor so that short text lines go to an edge of at least 1 mm.
			float scale = 0.382f;
			// Guards against a zero scale so the explode never receives 0; with the constant above
			// this always keeps 0.382.
			scale = (scale == 0.0f) ? 1.0f : scale;
			return ShapeExploder.ExplodeShapes(text, ExplodeOption.StandardLines, false, scale).ResultShapes;
		}

		/// <summary>
		/// Gets the manipulator type.
		/// </summary>
		/// <value>The type of the manipulator.</value>
		public IxtadorManipulatorType ManipulatorType => IxtadorManipulatorType.Text;

		/// <summary>
		/// Clones the specified shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <returns></returns>
		public IxtadorShape Clone(IxtadorShape shape)
		{
			IxtadorShape result = ShapeFactory.CreateShape(IxtadorShapeType.Text);
			// Builds a fresh text shape and copies all state into it, so the result shares no
			// identity with the source shape.
			result.Copy(shape);
			return result;
		}

		/// <summary>
		/// Moves the specified shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="dx">The dx.</param>
		/// <param name="dy">The dy.</param>
		public void Move(IxtadorShape shape, float dx, float dy)
		{
			IxtadorText thisText = (IxtadorText)shape;

			// Works on a copy so the shape's stored position is only replaced through the
			// TextPosition setter.
			IxtadorPoint position = IxtadorPoint.Clone(thisText.Position);
			position.Offset(dx, dy);
			thisText.TextPosition = position;
		}

		/// <summary>
		/// The method handles the transformation needed for the text rotation.
		/// </summary>
		/// <param name="shape">The shape to rotate</param>
		/// <param name="angle">The angle to be rotated</param>
		public void Rotate(IxtadorShape shape, float angle)
		{
			IxtadorText thisText = (IxtadorText)shape;
			// The angle is added to the stored rotation, so repeated calls accumulate.
			thisText.TextRotation += angle;
			IxtadorPoint position = IxtadorPoint.Clone(thisText.Position);
			// With no reference point, the position is rotated about the point's own default
			// origin rather than about the text.
			position.Rotate(angle);

			thisText.TextPosition = position;
		}

		/// <summary>
		/// The method handles the transformation needed for the text rotation.
		/// </summary>
		/// <param name="shape">The shape</param>
		/// <param name="angle">The angle to rotate</param>
		/// <param name="refPoint">The reference point to rotate about</param>
		public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
		{
			IxtadorText thisText = (IxtadorText)shape;

			// Modify the rotation angle.
			thisText.TextRotation += angle;

			// Adjust the text position.
			IxtadorPoint position = IxtadorPoint.Clone(thisText.Position);
			// Rotating the position about refPoint while adding the same angle keeps the text's
			// orientation consistent with where it lands.
			position.Rotate(angle, refPoint);
			thisText.TextPosition = position;

		}

		/// <summary>
		/// Scales the specified shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="scaleFactor">The scale factor.</param>
		public void Scale(IxtadorShape shape, float scaleFactor)
		{
			IxtadorText thisText = (IxtadorText)shape;

			// Getting the boundary reference points.
			IxtadorPoint lowerLeft = IxtadorPoint.New(0.0f, 0.0f);
			// The unit square corners are mapped through the inverse shape transform to get two
			// reference points that follow the text's current orientation.
			IxtadorPoint upperRight = IxtadorPoint.New(1.0f, 1.0f);

			// Transform the points to viewport coordinates.
			Matrix transform = ShapeTransform(thisText);
			lowerLeft.Transform(transform);
			upperRight.Transform(transform);
			
			// Scale the points.
			lowerLeft.Scale(scaleFactor);
			// The reference points are scaled about the world origin, the same as the position
			// below, so their relation to the position is kept.
			upperRight.Scale(scaleFactor);

			// Getting the position point.
			IxtadorPoint position = IxtadorPoint.Clone(thisText.Position);
			position.Scale(scaleFactor);

			thisText.TextPosition = position;

			// Getting the rotation angle.
			thisText.TextRotation = IxtadorMath.LineRotationAngle(position, lowerLeft);
			float rotation = IxtadorMath.LineRotationAngle(position, upperRight);
			float angle = IxtadorMath.RadiansToDegrees((float)(thisText.TextRotation + Constants.SmallAngle - rotation));
			thisText.RatioArc = angle;

			// Determine the amount of scaling in terms of dpi for the character size
			float scale = Math.Abs(scaleFactor);
			// A uniform scale changes font size, em size and height by the same absolute factor.
			thisText.Text = TextUtil.ScaleRtfText(thisText.Text, scale, true);
			if (thisText.FontSizeType == FontSizeType.CharacterHeightInViewport)
			{
				thisText.CharacterHeightInViewPort = thisText.CharacterHeightInViewPort * scale;
			}
			thisText.TextEmSize = thisText.TextEmSize * scale;
			thisText.TextHeight = thisText.TextHeight * scale;
		}

		/// <summary>
		/// Method to handle the transformation of the text shape.
		/// </summary>
		/// <param name="shape">The initial shape.</param>
		/// <param name="scaleX">The scale in the x-direction</param>
		/// <param name="scaleY">The scale in the y-direction</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY)
		{
			IxtadorText thisText = (IxtadorText)shape;

			// Getting the boundary reference points.
			IxtadorPoint lowerLeft = IxtadorPoint.New(0.0f, 0.0f);
			IxtadorPoint upperRight = IxtadorPoint.New(1.0f, 1.0f);

			// Transform the points to viewport coordinates.
			Matrix transform = ShapeTransform(thisText);
			lowerLeft.Transform(transform);
			upperRight.Transform(transform);

			// Scale the points.
			lowerLeft.Scale(scaleX, scaleY);
			upperRight.Scale(scaleX, scaleY);

			// Getting the position point.
			IxtadorPoint position = IxtadorPoint.Clone(thisText.Position);
			position.Scale(scaleX, scaleY);
			thisText.TextPosition = position;

			// Apply the rotation and scaling when they are different.
			if (scaleX != scaleY)
			{
				// The height and width come from the distances between the position and the scaled
				// reference points, converted by the standard height and viewport scale; the width
				// is also reduced by the cosine of RatioArc.
				float height = IxtadorMath.LineLength(position, lowerLeft) / Constants.DefaultStandardHeight * ShapeTransformationHelper.ViewportScaleFactor();
				float width = IxtadorMath.LineLength(position, upperRight) / Constants.DefaultStandardHeight
					* ShapeTransformationHelper.ViewportScaleFactor() * (float)Math.Cos(thisText.RatioArc);
				// The height goes in as width0 and the width as height0, matching the crossed use
				// of these values inside ScaleFontSize.
				ScaleFontSize(thisText, scaleX, scaleY, height, width);
			}
			else
			{
				// With equal factors the font just grows uniformly, like the one-factor Scale.
				float scale = Math.Abs(scaleX);
				thisText.Text = TextUtil.ScaleRtfText(thisText.Text, scale, true);
				if (thisText.FontSizeType == FontSizeType.CharacterHeightInViewport)
				{
					thisText.CharacterHeightInViewPort = thisText.CharacterHeightInViewPort * scale;
				}
				thisText.TextEmSize = thisText.TextEmSize * scale;
				thisText.TextHeight = thisText.TextHeight * scale;

			}
			// Rotation and RatioArc are recomputed after the font update, from points that already
			// include this scale.
			thisText.TextRotation = IxtadorMath.LineRotationAngle(position, lowerLeft);
			float rotation = IxtadorMath.LineRotationAngle(position, upperRight);
			float angle = IxtadorMath.RadiansToDegrees((float)(thisText.TextRotation + Constants.SmallAngle - rotation));
			thisText.RatioArc = angle;
		}

		/// <summary>
		/// The method handles the transformation needed to scale the text shape.
		/// </summary>
		/// <param name="shape">The initial shape.</param>
		/// <param name="scaleX">The scale in the x-direction</param>
		/// <param name="scaleY">The scale in the y-direction</param>
		/// <param name="refPoint">The reference point to which the transformation uses</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
		{
			IxtadorText thisText = (IxtadorText)shape;

			// Preserving the initial shape boundary.
			IxtadorRectangle initialShapeBoundary = IxtadorRectangle.New();
			// The boundary is read twice, once here to find the baseline angle and once below to
			// find the sizes to aim for.
			bool valid = thisText.Boundary(initialShapeBoundary);
			// Preserving the initial text boundary.
			IxtadorPoint boundleLowerLeft = IxtadorPoint.New((float)initialShapeBoundary.LowerLeftCorner.X, (float)initialShapeBoundary.LowerLeftCorner.Y, 0.0f);
			// Both points share the lower-left Y, so they describe the bottom edge of the
			// boundary.
			IxtadorPoint boundleUpperRight = IxtadorPoint.New((float)initialShapeBoundary.UpperRightCorner.X, (float)initialShapeBoundary.LowerLeftCorner.Y, 0.0f);
			boundleLowerLeft.Transform(thisText.InverseTransformationMatrix);
			boundleUpperRight.Transform(thisText.InverseTransformationMatrix);

			// The angle of the baseline after the local transform; the rotation steps below work
			// relative to it.
			float angle = (float)Math.Atan2(boundleLowerLeft.Y - boundleUpperRight.Y, boundleLowerLeft.X - boundleUpperRight.X);

			// Scaling the text in the viewport.
			IxtadorRectangle boundle = IxtadorRectangle.New();
			valid = thisText.Boundary(boundle);
			// The aimed-for width and height are the current boundary scaled by the requested
			// factors; the loop then re-measures against them.
			float width0 = (float)Math.Abs(boundle.Width * scaleX);
			float height0 = (float)Math.Abs(boundle.Height * scaleY);
			float ratio = (float)IxtadorMath.RoundNum(thisText.TextCharHeight * (float)IxtadorMath.CosD(thisText.RatioArc) / thisText.TextCharWidth);
			float scaleX1 = (float)scaleX;
			float scaleY1 = (float)scaleY;
			float ratio1 = ratio;
			// The step of 9 means this loop body runs at most once, with i equal to 1.
			for (int i = 1; i < 10; i = i + 9)
			{
				float lastWidth = 0.0f;
				float lastHeight = 0.0f;
				TextUtil.CalculateTextScale(scaleX, scaleY, thisText.TextRotation - angle, ref lastWidth, ref lastHeight);
				ratio1 = TextUtil.CalculateObliqueAngle(scaleX, scaleY, thisText.TextCharHeight, thisText.TextCharWidth, thisText.TextRotation - angle, thisText.RatioArc);
				// Rotation is worked out relative to the baseline angle and then the baseline
				// angle is added back, so the baseline stays the frame of reference.
				thisText.TextRotation = TextUtil.CalculateTextAngle(scaleX, scaleY, thisText.TextRotation - angle) + angle;
				thisText.TextCharHeight = thisText.TextCharHeight * lastWidth;
				thisText.TextCharWidth = thisText.TextCharWidth * lastHeight;
				float ratio2 = (float)IxtadorMath.RoundNum(thisText.TextCharHeight * (float)IxtadorMath.CosD(ratio1) / thisText.TextCharWidth);
				thisText.RatioArc = (float)IxtadorMath.RoundNum(thisText.TextCharWidth * (float)IxtadorMath.CosD(ratio) / thisText.TextCharHeight);
				bool valid1 = thisText.Boundary(boundle);
				// The factors are re-derived from the target size and the new boundary, so any
				// further pass would only correct what is left over.
				scaleX = width0 / boundle.Width;
				scaleY = height0 / boundle.Height;
				if (Math.Abs(ratio2 - ratio) < 0.001)
				{
					break;
				}
			}

			// The stored RatioArc ends as ratio1 from the last pass, replacing the value set
			// inside the loop.
			thisText.RatioArc = ratio1;
			var refPositionStyle = thisText.ReferencePosition;
			if (refPositionStyle == ReferencePositionStyle.TextTopLeft || refPositionStyle == ReferencePositionStyle.TextHeightBottom
				|| refPositionStyle == ReferencePositionStyle.TextHeightTop)
			{
				// Top and text-height reference styles are mapped to bottom-left so the anchor
				// point stays on the baseline while scaling.
				refPositionStyle = ReferencePositionStyle.TextBottomLeft;
			}
			// The anchor is computed with the requested factors kept from before the loop, not the
			// corrected ones.
			IxtadorPointReadOnly position = ReferencePositionStyleExtender.GetReferencePointOfShape(TextUtil.GetCorrectedReferenceStyleForScaling(refPositionStyle, scaleX1, scaleY1), shape);

			// Setting the text's position.
			float OffsetFromLLX = refPoint.X - position.X;
			float OffsetFromLLY = refPoint.Y - position.Y;

			// Shifts the text by the gap between refPoint and the anchor, so the anchor ends up on
			// refPoint.
			thisText.Move(OffsetFromLLX, OffsetFromLLY);
		}

		/// <summary>
		/// The method handles the transformation needed to scale the text shape.
		/// This is a special Scale method to carefully control the origin of text instead of the origin of world coordinates.
		/// </summary>
		/// <param name="shape">The initial shape.</param>
		/// <param name="scaleX">The scale in the x-direction</param>
		/// <param name="scaleY">The scale in the y-direction</param>
		///<param name="shapeBoundary">The shape's boundary.</param>
		/// <param name="refPoint">The reference point to which the transformation uses</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
		{
			// The offset of refPoint from the boundary's lower-left corner; it is taken off the
			// anchor below.
			float offsetX = refPoint.X - shapeBoundary.LowerLeftCorner.X;
			float offsetY = refPoint.Y - shapeBoundary.LowerLeftCorner.Y;
			ReferencePositionStyle reference = shape.ReferencePosition;
			//if the reference point is any of the following 3, use the textbottomleft, otherwise the text is jumping around when scaling happens.
			if (((reference == ReferencePositionStyle.TextTopRight) || (reference == ReferencePositionStyle.TextTopLeft) || (reference == ReferencePositionStyle.TextHeightTop))) 
			{
				// This list differs from the one in the four-argument Scale: here TextTopRight is
				// mapped but TextHeightBottom is not.
				reference = ReferencePositionStyle.TextBottomLeft;
			}
			IxtadorPoint position = IxtadorPoint.Clone(ReferencePositionStyleExtender.GetReferencePointOfShape(reference, shape));
			position.Offset(-offsetX, -offsetY);
			// The anchor's offset from the lower-left corner is scaled per axis and then placed
			// relative to refPoint; for example, an offset of 4 with a scaleX of 2 gives 8.
			float newLLX = scaleX * (position.X - shapeBoundary.LowerLeftCorner.X);
			float newLLY = scaleY * (position.Y - shapeBoundary.LowerLeftCorner.Y);
			IxtadorPoint newPosition = IxtadorPoint.New(refPoint.X + newLLX, refPoint.Y + newLLY);
			shape.Scale(scaleX, scaleY, newPosition);
		}

		/// <summary>
		/// Transforms the specified shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <param name="c">The c.</param>
		/// <param name="d">The d.</param>
		/// <param name="xShift">The x shift.</param>
		/// <param name="yShift">The y shift.</param>
		/// <returns></returns>
		public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
		{
			IxtadorText thisText = (IxtadorText)shape;
			// Shifting comes first, so the later scale and rotate act on the shifted text.
			if (xShift != 0.0f || yShift != 0.0f)
			{
				thisText.Move(xShift, yShift);
			}

			float scaleX = 1.0f;
			float scaleY = 1.0f;
			// The rotation is read from c and d, and both factors divide by its cosine, so an
			// angle of plus or minus 90 degrees gives a zero cosine and infinite or huge factors.
			double textRotation = Math.Atan2(c, d);
			scaleX = (float)(a / Math.Cos(textRotation));
			scaleY = (float)(d / Math.Cos(textRotation));
			if (scaleX != 1.0f || scaleY != 1.0f)
			{
				// Scaling before rotating keeps the factors on the text's unrotated axes.
				thisText.Scale(scaleX, scaleY);
			}
			if (textRotation != 0.0)
			{
				thisText.Rotate((float)textRotation);
			}

			return thisText;
		}

		#region Low-level methods

		/// <summary>
		/// Determines whether [is point on the shape] [the specified shape].
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="point">The point.</param>
		/// <returns>
		///   <c>true</c> if [is point on the shape] [the specified shape]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
		{
			// Text never reports a hit on a single point; selection goes through the rectangle and
			// distance tests.
			return false;
		}

		/// <summary>
		/// Determines where the point is relative to the shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="point">The point.</param>
		/// <returns></returns>
		public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
		{
			return PointLocation.Outside;
		}

		/// <summary>
		/// Determines whether the shape crosses the specified rectangle.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="rect">The rect.</param>
		/// <returns>
		///   <c>true</c> if the shape crosses the specified rectangle; otherwise, <c>false</c>.
		/// </returns>
		public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			IxtadorText thisText = (IxtadorText)shape;
			Matrix transform = TextTransform(thisText);
			PointF[] ptFCharacterBox;
			PointF[] myPoints = TextUtil.ConvertTextDataToPoints(thisText.GetLoadedData(), transform, out ptFCharacterBox, thisText);
			// The matrix is only needed for the conversion, so it is disposed right after.
			transform.Dispose();

			// The polygon holds pairs of points, each pair one segment; an odd count would read
			// past the end.
			for (int i = 0; i < myPoints.Length; i = i + 2)
			{
				if (IxtadorMath.LineCrossesRectangle(myPoints[i].X, myPoints[i].Y, myPoints[(i + 1)].X, myPoints[(i + 1)].Y, rect))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the shape is inside the specified rectangle.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="rect">The rect.</param>
		/// <returns>
		///   <c>true</c> if [is inside rectangle] [the specified shape]; otherwise, <c>false</c>.
		/// </returns>
		public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			IxtadorText thisText = (IxtadorText)shape;
			Matrix transform = TextTransform(thisText);
			PointF[] ptFCharacterBox;
			PointF[] chracterBoxPolygon = TextUtil.ConvertTextDataToPoints(thisText.GetLoadedData(), transform, out ptFCharacterBox, thisText);
			transform.Dispose();
			// Empty text, with no segments and no box points, never counts as inside.
			if ((chracterBoxPolygon.Length != 0) || (ptFCharacterBox.Length != 0))
			{
				for (int i = 0; i < chracterBoxPolygon.Length; i = i + 2)
				{
					if (!IxtadorMath.LineInsideRectangle(chracterBoxPolygon[i].X, chracterBoxPolygon[i].Y, chracterBoxPolygon[(i + 1)].X,
						chracterBoxPolygon[(i + 1)].Y, rect))
					{
						return false;
					}
				}
				// Only every seventh box point is sampled, so box points between samples are not
				// checked.
				for (int i = 0; i < ptFCharacterBox.Length; i = i + 7)
				{
					if (!IxtadorMath.ContainsPoint(rect, ptFCharacterBox[i].X, ptFCharacterBox[i].Y))
					{
						return false;
					}
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Determines whether the shape is crosses the specified rectangle or it is inside the rectangle.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="rect">The rect.</param>
		/// <returns>
		///   <c>true</c> if [is crosses or inside rectangle] [the specified shape]; otherwise, <c>false</c>.
		/// </returns>
		public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			IxtadorText thisText = (IxtadorText)shape;
			Matrix transform = TextTransform(thisText);
			PointF[] ptFCharacterBox;
			PointF[] chracterBoxPolygon = TextUtil.ConvertTextDataToPoints(thisText.GetLoadedData(), transform, out ptFCharacterBox, thisText);
			transform.Dispose();

			for (int i = 0; i < chracterBoxPolygon.Length; i = i + 2)
			{
				if (IxtadorMath.LineCrossesRectangle(chracterBoxPolygon[i].X, chracterBoxPolygon[i].Y, chracterBoxPolygon[(i + 1)].X,
					chracterBoxPolygon[(i + 1)].Y, rect) ||
					IxtadorMath.LineInsideRectangle(chracterBoxPolygon[i].X, chracterBoxPolygon[i].Y, chracterBoxPolygon[(i + 1)].X,
					chracterBoxPolygon[(i + 1)].Y, rect))
				{
					return true;
				}
			}

			for (int i = 0; i < ptFCharacterBox.Length; i = i + 7)
			{
				if (IxtadorMath.ContainsPoint(rect, ptFCharacterBox[i].X, ptFCharacterBox[i].Y))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines the shortest distance between a shape and the specified point.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="point">The point.</param>
		/// <returns>The distance from the point to the nearest point on the shape</returns>
		public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
		{
			IxtadorText thisText = (IxtadorText)shape;
			// Starts at LargeValue; the first segment or box point measured below replaces it.
			float minSQDst = Constants.LargeValue;
			float minDst = Constants.DefaultDifferenceFromZero;
			Matrix transform = TextTransform(thisText);
			PointF[] ptFCharacterBox;
			PointF[] chracterBoxPolygon = TextUtil.ConvertTextDataToPoints(thisText.GetLoadedData(), transform, out ptFCharacterBox, thisText);
			transform.Dispose();
			if ((chracterBoxPolygon.Length != 0) || (ptFCharacterBox.Length != 0))
			{
				for (int i = 0; i < chracterBoxPolygon.Length; i = i + 2)
				{
					// Compute the squared distance in case the length of the shape is less than the squared distance.
					float x1 = chracterBoxPolygon[i].X;
					float y1 = chracterBoxPolygon[i].Y;
					float x2 = chracterBoxPolygon[(i + 1)].X - x1;
					float y2 = chracterBoxPolygon[(i + 1)].Y - y1;
					float x0 = point.X - x1;
					float y0 = point.Y - y1;
					float temp = x2 * x0 + y2 * y0;
					// u is kept inside [0, 1]; a point whose projection falls beyond an end is
					// measured against that end point.
					float u = 0.0f;
					if (temp > 0.0f)
					{
						float squareLength = x2 * x2 + y2 * y2;
						u = 1.0f;
						if (squareLength > temp)
						{
							// u is the fraction along the segment; for example, temp 3 over
							// squared length 12 gives 0.25.
							u = (float)(temp / squareLength);
						}
					}
					float length = (u * x2 + x1 - point.X) * (u * x2 + x1 - point.X) + (u * y2 + y1 - point.Y) * (u * y2 + y1 - point.Y);
					if (minSQDst > length)
					{
						minSQDst = length;
					}
				}
				CommonOperation.ScopeLock();
				for (int i = 0; i < ptFCharacterBox.Length; i = i + 7)
				{
					float m_lengthSqr = ((((point.X - ptFCharacterBox[i].X) * (point.X - ptFCharacterBox[i].X)) +
										((point.Y - ptFCharacterBox[i].Y) * (point.Y - ptFCharacterBox[i].Y))));
					if (minSQDst > m_lengthSqr)
					{
						minSQDst = m_lengthSqr;
					}
				}

				// One square root at the end, since the minimum of the squared distances gives the
				// same nearest point.
				minDst = (float)IxtadorMath.Sqrt(minSQDst);
			}

			// With no geometry at all the result is DefaultDifferenceFromZero, not a large
			// distance.
			return minDst;
		}

		/// <summary>
		/// Returns the point on a shape closest to a specified point.  This is
		/// different from ShortestDistanceFromPoint which returns the distance between the point
		/// and a shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="point">The point.</param>
		/// <returns>
		/// The location of the shape point closest to the referenced point
		/// </returns>
		public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
		{
			// There is no closest point for text, so callers always get null.
			return null;
		}

		/// <summary>
		/// Gets the boundary minimum X.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="minimumX">The minimum X.</param>
		/// <returns></returns>
		public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
		{
			return ShapeUtil.BoundaryMinimumX(ExplodeTextStandardLines(shape), ref minimumX);
		}

		/// <summary>
		/// Gets the boundary minimum Y.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="minimumY">The minimum Y.</param>
		/// <returns></returns>
		public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
		{
			return ShapeUtil.BoundaryMinimumY(ExplodeTextStandardLines(shape), ref minimumY);
		}

		/// <summary>
		/// Gets the boundary maximum X.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="maximumX">The maximum X.</param>
		/// <returns></returns>
		public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
		{
			return ShapeUtil.BoundaryMaximumX(ExplodeTextStandardLines(shape), ref maximumX);
		}

		/// <summary>
		/// Gets the boundary maximum Y.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="maximumY">The maximum Y.</param>
		/// <returns></returns>
		public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
		{
			return ShapeUtil.BoundaryMaximumY(ExplodeTextStandardLines(shape), ref maximumY);
		}

		/// <summary>
		/// Gets the boundary lower left corner.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="lowerLeftCorner">The lower left corner.</param>
		/// <returns></returns>
		public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
		{
			return ShapeUtil.BoundaryLowerLeftCorner(ExplodeTextStandardLines(shape), lowerLeftCorner);
		}

		/// <summary>
		/// Gets the boundary upper right corner.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="upperRightCorner">The upper right corner.</param>
		/// <returns></returns>
		public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
		{
			return ShapeUtil.BoundaryUpperRightCorner(ExplodeTextStandardLines(shape), upperRightCorner);
		}

		/// <summary>
		/// Gets the boundary rectangle of the shape.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="shapeBoundary">The shape boundary.</param>
		/// <returns></returns>
		public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
		{
			return ShapeUtil.Boundary(ExplodeTextStandardLines(shape), shapeBoundary);
		}

		/// <summary>
		/// Gets the boundary width.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="width">The width.</param>
		/// <returns></returns>
		public bool BoundaryWidth(IxtadorShape shape, ref float width)
		{
			return ShapeUtil.BoundaryWidth(ExplodeTextStandardLines(shape), ref width);
		}

		/// <summary>
		/// Gets the boundary height.
		/// </summary>
		/// <param name="shape">The shape.</param>
		/// <param name="height">The height.</param>
		/// <returns></returns>
		public bool BoundaryHeight(IxtadorShape shape, ref float height)
		{
			return ShapeUtil.BoundaryHeight(ExplodeTextStandardLines(shape), ref height);
		}
		#endregion
	}
}
