using System;
using System.Drawing;
using Ixtador.Framework.Factory;


namespace Ixtador.Framework.Shapes.Manipulator
{
	/// <summary>
	/// IXTADOR Image Manipulator
	/// </summary>
	public sealed class ImageManipulator : IShapeManipulator
	{
		#region Constructors

		public ImageManipulator()
		{
		}

		#endregion
		#region public properties
		
		/// <summary>
		/// Gets the IXTADOR Manipulator type enumeration
		/// </summary>
		public IxtadorManipulatorType ManipulatorType {get {return IxtadorManipulatorType.Image;}}

		#endregion
		#region public methods
		
		/// <summary>
		/// Clones a Ixtador Image object
		/// </summary>
		/// <param name="shape">Ixtador image to be cloned</param>
		/// <returns>cloned IxtadorShape object</returns>
		public IxtadorShape Clone(IxtadorShape shape)
		{
			IxtadorShape returnval = ShapeFactory.CreateShape(IxtadorShapeType.Image);
			
			returnval.Copy(shape);

			return returnval;
		}
		
		/// <summary>
		/// Moves the image by given deltas in X and Y direction
		/// </summary>
		/// <param name="shape">Ixtador object (image) to be moved</param>
		/// <param name="dx">X displacement</param>
		/// <param name="dy">Y displacement</param>
		public void Move(IxtadorShape shape, float dx, float dy)
		{
			// Every transform rebuilds three reference points from InsertionPoint, Width, Height,
			// Angle and AuxY, transforms those points, then derives the properties back from them;
			// changing how the points are built must be mirrored in how Angle and AuxY are
			// recovered below.
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var vecDown = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			// The lower-left edge point is offset sideways by Height * tan(AuxY), so AuxY acts as
			// a skew angle; the three points (insertion, width end, height end) fully describe the
			// skewed, rotated image. Example: Height 10, AuxY 0.1 rad gives an offset of about
			// 1.003.
			IxtadorPointProperties.VectorSum(vecDown, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(vecDown, img.Angle, vecIniUpLeft);
			// All three points are shifted by the same delta, so Angle and AuxY come out unchanged
			// apart from floating point rounding.
			IxtadorPointProperties.VectorSum(vecIniUpLeft, dx, dy);
			IxtadorPointProperties.VectorSum(vecHeightWidth, dx, dy);
			IxtadorPointProperties.VectorSum(vecDown, dx, dy);
			
			// A new point is assigned so the image does not share the working vector with later
			// calls.
			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			// With a negative Width the width point lies behind the insertion point along the
			// angle, so the segment is taken in reverse to recover the same Angle instead of one
			// offset by pi.
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			// AuxY is recovered as the deviation of the height edge from the perpendicular to the
			// width edge; with no skew the height edge sits at Angle + pi/2, giving AuxY 0.
			img.AuxY = (float)(-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecDown) - img.Angle - (float)(Math.PI / 2)));
		}

		/// <summary>
		/// Rotates the image by the angle given, using the origin as the
		/// center of rotation
		/// </summary>
		/// <param name="shape">Shape object to be rotated</param>
		/// <param name="angle">Angle of rotation</param>
		public void Rotate(IxtadorShape shape, float angle)
		{
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var vecDown = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecDown, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(vecDown, img.Angle, vecIniUpLeft);

			// Rotating all three reference points about the origin keeps width, height and skew;
			// only the insertion point and Angle change.
			IxtadorPointProperties.RotateAboutOrigin(vecIniUpLeft, angle);
			IxtadorPointProperties.RotateAboutOrigin(vecHeightWidth, angle);
			IxtadorPointProperties.RotateAboutOrigin(vecDown, angle);

			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			img.AuxY = (float)(-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecDown) - img.Angle - Math.PI / 2));
		}

		/// <summary>
		/// Rotates the image by the angle given, using the reference point as the reference of 
		/// center of rotation
		/// </summary>
		/// <param name="shape">Shape object to be rotated</param>
		/// <param name="angle">Angle of rotation</param>
		/// <param name="refPoint">Reference point</param>
		public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
		{
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var refPointNew = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(refPointNew, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(refPointNew, img.Angle, vecIniUpLeft);

			// Same as the origin rotation, but about refPoint; refPoint itself is only read, the
			// local refPointNew holds the height edge point.
			IxtadorPointProperties.RotateAboutPoint(vecIniUpLeft, angle, refPoint);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, angle, refPoint);
			IxtadorPointProperties.RotateAboutPoint(refPointNew, angle, refPoint);

			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			img.AuxY = (float)-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, refPointNew) - img.Angle - Math.PI / 2);
		}

		/// <summary>
		/// Scales the image using the origin as the reference for the scaling
		/// </summary>
		/// <param name="shape">Shape object to be scaled</param>
		/// <param name="scaleFactor">Scaling factor</param>
		public void Scale(IxtadorShape shape, float scaleFactor)
		{
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var refPoint0 = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(refPoint0, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(refPoint0, img.Angle, vecIniUpLeft);
			// The signs are captured before scaling because the recomputed lengths below are
			// always non-negative distances, and the original orientation has to be restored from
			// these flags.
			bool widthNegative = img.Width < 0.0f;
			bool heightNegative = img.Height< 0.0f;

			// Scaling every point about the origin moves the insertion point too, so the image is
			// scaled and relocated together.
			IxtadorPointProperties.ScalarMult(vecIniUpLeft, scaleFactor);
			IxtadorPointProperties.ScalarMult(vecHeightWidth, scaleFactor);
			IxtadorPointProperties.ScalarMult(refPoint0, scaleFactor);

			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			img.AuxY = (float)(-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, refPoint0) - img.Angle
					- Math.PI / 2));
			if(widthNegative)
			{
				// Width is the distance between the scaled insertion and width points, signed to
				// match the original Width.
				img.Width = - IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			else
			{
				img.Width = IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			if(heightNegative)
			{
				// Height is taken as the perpendicular distance from the height point to the width
				// edge line, not the slanted edge length, so a skewed image keeps its skew in AuxY
				// rather than in Height.
				img.Height = - IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			else
			{
				img.Height = IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			// A negative factor mirrors through the origin, which equals a half-turn; flipping
			// both signs and adding pi to Angle keeps the stored corners describing the same
			// region. Example: factor -2 on Width 5 gives Width -10 and Angle + pi before this
			// step undoes the sign.
			if(scaleFactor < 0.0f)
			{
				img.Width = - img.Width;
				img.Angle = img.Angle + (float)Math.PI;
				img.Height = - img.Height;
			}

		}

		/// <summary>
		/// Scales the image using the origin as the reference for the scaling
		/// and using and X and Y scale factor
		/// </summary>
		/// <param name="shape">Shape object to be scaled</param>
		/// <param name="scaleX">Scaling factor in the X direction</param>
		/// <param name="scaleY">Scaling factor in the Y direction</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY)
		{
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var refPoint0 = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(refPoint0, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(refPoint0, img.Angle, vecIniUpLeft);
			bool widthNegative = img.Width < 0.0f;
			bool heightNegative = img.Height< 0.0f;

			// Non-uniform scaling can change the angle between the width and height edges, which
			// is why AuxY is recomputed from the scaled points rather than kept.
			IxtadorPointProperties.ScalarMult(vecIniUpLeft, scaleX, scaleY);
			IxtadorPointProperties.ScalarMult(vecHeightWidth, scaleX, scaleY);
			IxtadorPointProperties.ScalarMult(refPoint0, scaleX, scaleY);

			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			img.AuxY = (float)(-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, refPoint0) - img.Angle
					- Math.PI / 2));
			if(widthNegative)
			{
				img.Width = - IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			else
			{
				img.Width = IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			if(heightNegative)
			{
				img.Height = - IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			else
			{
				img.Height = IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			// A negative X factor mirrors horizontally, handled by negating Width and turning
			// Angle by pi; a negative Y factor only needs Height negated.
			if (scaleX < 0.0f)
			{
				img.Width = -img.Width;
				img.Angle = img.Angle + (float)Math.PI;
			}
			if (scaleY < 0.0f)
			{
				img.Height = -img.Height;
			}
		}

		/// <summary>
		/// Scales the image using the image reference point as the reference for the scaling
		/// and using and X and Y scale factor
		/// </summary>
		/// <param name="shape">Shape object to be scaled</param>
		/// <param name="scaleX">Scaling factor in the X direction</param>
		/// <param name="scaleY">Scaling factor in the Y direction</param>
		/// <param name="refPoint">Reference point</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
		{
			var img = (IxtadorImage)shape;
			var vecIniUpLeft = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			var vecHeightWidth = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(vecHeightWidth, img.Width, 0.0f);
			IxtadorPointProperties.RotateAboutPoint(vecHeightWidth, img.Angle, vecIniUpLeft);
			var refPoint0 = new IxtadorPoint(img.InsertionPoint.X, img.InsertionPoint.Y);
			IxtadorPointProperties.VectorSum(refPoint0, (float)(img.Height * Math.Tan(img.AuxY)), img.Height);
			IxtadorPointProperties.RotateAboutPoint(refPoint0, img.Angle, vecIniUpLeft);
			bool widthNegative = img.Width < 0.0f;
			bool heightNegative = img.Height< 0.0f;

			// Same as the origin version, but each point is scaled relative to refPoint, so
			// refPoint stays fixed.
			IxtadorPointProperties.ScalarMult(vecIniUpLeft, scaleX, scaleY, refPoint);
			IxtadorPointProperties.ScalarMult(vecHeightWidth, scaleX, scaleY, refPoint);
			IxtadorPointProperties.ScalarMult(refPoint0, scaleX, scaleY, refPoint);

			img.InsertionPoint = new IxtadorPoint(vecIniUpLeft);
			if (img.Width < 0.0f)
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecHeightWidth, vecIniUpLeft);
			}
			else
			{
				img.Angle = IxtadorPointProperties.SegmentAngle(vecIniUpLeft, vecHeightWidth);
			}
			img.AuxY = (float)(-(IxtadorPointProperties.SegmentAngle(vecIniUpLeft, refPoint0) - img.Angle
					- Math.PI / 2));
			if(widthNegative)
			{
				img.Width = - IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			else
			{
				img.Width = IxtadorPointProperties.PointLength(vecIniUpLeft, vecHeightWidth);
			}
			if(heightNegative)
			{
				img.Height = - IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			else
			{
				img.Height = IxtadorPointProperties.DistanceToLine(vecIniUpLeft, img.Angle, refPoint0);
			}
			if (scaleX < 0.0f)
			{
				img.Width = -img.Width;
				img.Angle = img.Angle + (float)Math.PI;
			}
			if (scaleY < 0.0f)
			{
				img.Height = -img.Height;
			}
		}

		/// <summary>
		/// Scales the image using the image reference point as the reference for the scaling
		/// and using and X and Y scale factor and the Boundary of the container in which the 
		/// image resides
		/// </summary>
		/// <param name="shape">Shape object to be scaled</param>
		/// <param name="scaleX">Scaling factor in the X direction</param>
		/// <param name="scaleY">Scaling factor in the Y direction</param>
		/// <param name="shapeBoundary">Boundary of the Object in which the image resides</param>
		/// <param name="refPoint">Reference point</param>
		public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, 
			IxtadorPoint refPoint)
		{
			// shapeBoundary is not used; scaling goes through the refPoint overload only.
			Scale(shape, scaleX, scaleY, refPoint);
		}

		/// <summary>
		/// Linear transformation of the shape, given the parameters.
		/// Not implemented at the moment.
		/// </summary>
		/// <param name="shape">Shape object to be transformed</param>
		/// <param name="a">Transformation coefficient</param>
		/// <param name="b">Transformation coefficient</param>
		/// <param name="c">Transformation coefficient</param>
		/// <param name="d">Transformation coefficient</param>
		/// <param name="xShift">Shift in the X direction</param>
		/// <param name="yShift">Shift in the Y direction</param>
		public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, 
			float yShift)
		{
			// Always returns null; callers must not expect a transformed shape from this
			// manipulator.
			return null;
		}

		/// <summary>
		/// Returns true if the point lies on the shape
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="point">Point whose position needs to be evaluated</param>
		public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
		{
			// Always returns true regardless of the point.
			return true;
		}

		/// <summary>
		/// Identifies where the point lies in respect to the shape.
		/// On shape or outside.
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="point">Point whose position needs to be evaluated</param>
		public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
		{
			var img = (IxtadorImage)shape;
			// The rectangle is built in the image's own unrotated frame from InsertionPoint, Width
			// and Height; AuxY skew is not taken into account here.
			var shapeBoundary = new IxtadorRectangle(img.InsertionPoint.X,
				img.InsertionPoint.X + img.Width,
				img.InsertionPoint.Y, img.InsertionPoint.Y + img.Height);
			var pointMod = new IxtadorPoint(point);
			// The query point is rotated back by -Angle about the insertion point so it can be
			// tested against the unrotated rectangle.
			IxtadorPointProperties.RotateAboutPoint(pointMod, -img.Angle, img.InsertionPoint);

			if(shapeBoundary.IsPointInRectangle(pointMod))
			{
				return PointLocation.OnTheShape;
			}
			return PointLocation.Outside;
		}
	
		/// <summary>
		/// Returns true if the shape crosses the boundary of the rectangle
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="rect">Rectangle boundary</param>
		public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			var img = (IxtadorImage)shape;
			// The four corners are built unrotated and in order around the perimeter, so
			// consecutive indices form the edges; skew from AuxY is not applied.
			var pointvertices = new IxtadorPoint[4];
			pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
			IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
			IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
			IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);
			foreach (IxtadorPoint k in pointvertices){
				IxtadorPointProperties.RotateAboutPoint(k, img.Angle, img.InsertionPoint);
			}
			
			// The modulo closes the outline by joining the last corner back to the first.
			for (int i=0; i < 4; i = i + 1)
			{
				if(rect.IntersectsWithLineSegment
					(pointvertices[i], pointvertices[(i+1)%4]))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true if the shape lies inside of the rectangle.
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="rect">Rectangle boundary</param>
		public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
		{
			var img = (IxtadorImage)shape;
			var pointvertices = new IxtadorPoint[4];
			pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
			pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
			IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
			IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
			IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);
			bool inside = true;

			foreach (IxtadorPoint k in pointvertices)
			{
				IxtadorPointProperties.RotateAboutPoint(k, img.Angle, img.InsertionPoint);
				// All four corners must be in the rectangle; the loop stops at the first corner
				// outside, leaving the rest unrotated, which is fine because they are not used
				// afterwards.
				if (!rect.IsPointInRectangle(k))
				{
					inside = false;
					break;
				}
			}

			return inside;
		}

		/// <summary>
		/// Returns true if the shape either crosses the boundary of the rectangle or lies inside of it.
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="rect">Rectangle boundary</param>
		public bool CrossesOrInsideRectangle( IxtadorShape shape, IxtadorRectangle rect)
		{
			// Crossing is tested first; InsideRectangle only runs when no edge enters the
			// rectangle.
			if(CrossesRectangle(shape, rect) || InsideRectangle(shape, rect))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the shortest distance from the point given to the boundary of the given shape.
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="point">Point whose position needs to be evaluated</param>
		public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
		{
			var img = (IxtadorImage)shape;
			var shapeBoundary = new IxtadorRectangle(img.InsertionPoint.X, img.InsertionPoint.X + img.Width, 
				img.InsertionPoint.Y, img.InsertionPoint.Y + img.Height);
			var pointMod = new IxtadorPoint(point);
			IxtadorPointProperties.RotateAboutPoint(pointMod, -img.Angle, img.InsertionPoint);

			// Points inside the image return 0, so this gives distance to the outline only for
			// points outside.
			if(shapeBoundary.IsPointInRectangle(pointMod))
			{
				return 0.0F;
			}
			// Corners come from the unrotated rectangle to match the point rotated into the image
			// frame; distances are unaffected by that rotation.
			var uplx = new IxtadorPoint(shapeBoundary.UpperLeftCorner);
			var uprx = new IxtadorPoint(shapeBoundary.LowerRightCorner.X, 
				shapeBoundary.UpperLeftCorner.Y);
			var lowrx = new IxtadorPoint(shapeBoundary.LowerRightCorner);
			var lowlx = new IxtadorPoint(shapeBoundary.UpperLeftCorner.X, 
				shapeBoundary.LowerRightCorner.Y);
			
			float minlength = IxtadorPointProperties.ShortestDistanceFromPointToSegment(pointMod, uplx, uprx);
			minlength = Math.Min(IxtadorPointProperties.ShortestDistanceFromPointToSegment(pointMod, 
				uprx, lowrx), minlength);
			minlength = Math.Min(IxtadorPointProperties.ShortestDistanceFromPointToSegment(pointMod, 
				lowrx, lowlx), minlength);
			minlength = Math.Min(IxtadorPointProperties.ShortestDistanceFromPointToSegment(pointMod, 
				lowlx, uplx), minlength);

			return minlength;
		}

		/// <summary>
		/// Point in the shape boundary closest to the point parameter.
		/// Not implemented at the moment; returns null.
		/// </summary>
		/// <param name="shape">Shape Object</param>
		/// <param name="point">Point whose closest point needs to be evaluated.</param>
		public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
		{
			return null;
		}

		/// <summary>
		/// Returns the shape's minimum features in the X direction
		/// </summary>
		/// <param name="shape">IXTADOR shape</param>
		/// <param name="minimumX">get the minimum coodinate in X</param>
		public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
		{
			var img = (IxtadorImage)shape;

			// A null InsertionPoint returns false and leaves the ref value untouched, so callers
			// should check the result before using it.
			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices){
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				for (int i = 0; i < pointvertices.Length; i++)
				{
					// The first vertex seeds the minimum, so the ref input value never affects the
					// result.
					if (i == 0)
					{
						minimumX = pointvertices[i].X;
					}
					if (minimumX > pointvertices[i].X)
					{
						minimumX = pointvertices[i].X;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's minimum features in the Y direction
		/// </summary>
		/// <param name="shape">IXTADOR shape</param>
		/// <param name="minimumY">get the minimum coodinate in Y</param>
		public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if(i==0)
					{
						minimumY = pointvertices[i].Y;
					}
					if (minimumY > pointvertices[i].Y)
					{
						minimumY = pointvertices[i].Y;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's maximum features in the X direction
		/// </summary>
		/// <param name="shape">IXTADOR shape</param>
		/// <param name="maximumX">get the Max coodinate in X</param>
		public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						maximumX = pointvertices[i].X;
					}
					if (maximumX < pointvertices[i].X)
					{
						maximumX = pointvertices[i].X;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's maximum features in the Y direction
		/// </summary>
		/// <param name="shape">IXTADOR Shape object</param>
		/// <param name="maximumY">get the Max coodinate in Y</param>
		public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						maximumY = pointvertices[i].Y;
					}
					if (maximumY < pointvertices[i].Y)
					{
						maximumY = pointvertices[i].Y;
					}
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's lower left corner point.
		/// </summary>
		/// <param name="shape">Shape object</param>
		/// <param name="lowerLeftCorner">IxtadorPoint object </param>
		public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				float lowerCornerX, lowerCornerY;

				// The float maximum is only a placeholder; the first vertex always overwrites it.
				lowerCornerX = 3.402823E+38F;
				lowerCornerY = 3.402823E+38F;

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if(i==0)
					{
						lowerCornerX = pointvertices[i].X; 
						lowerCornerY = pointvertices[i].Y; 
					}
					if (lowerCornerY > pointvertices[i].Y)
					{
						lowerCornerY = pointvertices[i].Y;
					}
					if(lowerCornerX > pointvertices[i].X)
					{
						lowerCornerX = pointvertices[i].X;
					}
				}

				// The result is written into the caller's point, which must not be null; it takes
				// the smallest X and Y over all four rotated corners.
				lowerLeftCorner.X = lowerCornerX; 
				lowerLeftCorner.Y = lowerCornerY;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's upper right corner point.
		/// </summary>
		/// <param name="shape">Shape object</param>
		/// <param name="upperRightCorner">IxtadorPoint object</param>
		public bool BoundaryUpperRightCorner( IxtadorShape shape, IxtadorPoint upperRightCorner)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				float highYDistance;
				float highXDistance;

				highXDistance = -3.402823E+38F;
				highYDistance = -3.402823E+38F;

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						highXDistance = pointvertices[i].X;
						highYDistance = pointvertices[i].Y;
					}
					if (highYDistance < pointvertices[i].Y)
					{
						highYDistance = pointvertices[i].Y;
					}
					if (highXDistance < pointvertices[i].X)
					{
						highXDistance = pointvertices[i].X;
					}
				}

				// Takes the largest X and Y over the rotated corners, which may come from
				// different corners.
				upperRightCorner.X = highXDistance;
				upperRightCorner.Y = highYDistance;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's boundary in the form of 2 IxtadorPoint points inside of the rectangle
		/// structure IxtadorRectangle.  The lower left and upper right corners.
		/// </summary>
		/// <param name="shape">IXTADOR shape parameter</param>
		/// <param name="shapeBoundary"> rectangle that will contain the shape data</param>
		public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices){
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}
				
				float lowerCornerX, lowerCornerY, highYDistance, highXDistance;

				highXDistance = -3.402823E+38F;
				highYDistance = -3.402823E+38F;
				lowerCornerX = 3.402823E+38F;
				lowerCornerY = 3.402823E+38F;

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						highYDistance = pointvertices[i].Y;
						highXDistance = pointvertices[i].X; 
						lowerCornerX = pointvertices[i].X; 
						lowerCornerY = pointvertices[i].Y; 
					}
					if (highYDistance < pointvertices[i].Y)
					{
						highYDistance = pointvertices[i].Y;
					}
					if (lowerCornerY > pointvertices[i].Y)
					{
						lowerCornerY = pointvertices[i].Y;
					}
					if(highXDistance < pointvertices[i].X)
					{
						highXDistance = pointvertices[i].X;
					}
					if(lowerCornerX > pointvertices[i].X)
					{
						lowerCornerX = pointvertices[i].X;
					}
				}

				// UpperLeftCorner receives the minimum coordinates and LowerRightCorner the
				// maximum, so this is an axis aligned box around the rotated image; both corner
				// objects must already exist.
				shapeBoundary.UpperLeftCorner.X = lowerCornerX; 
				shapeBoundary.UpperLeftCorner.Y = lowerCornerY; 
				shapeBoundary.LowerRightCorner.X = highXDistance; 
				shapeBoundary.LowerRightCorner.Y = highYDistance;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's width
		/// </summary>
		/// <param name="shape">Shape object</param>
		/// <param name="width">Shape's width</param>
		public bool BoundaryWidth(IxtadorShape shape, ref float width)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				float lowerCornerX, highXDistance;

				highXDistance = -3.402823E+38F;
				lowerCornerX = 3.402823E+38F;

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						highXDistance = pointvertices[i].X;
						lowerCornerX = pointvertices[i].X; 
					}
					if (highXDistance < pointvertices[i].X)
					{
						highXDistance = pointvertices[i].X;
					}
					if (lowerCornerX > pointvertices[i].X)
					{
						lowerCornerX = pointvertices[i].X;
					}
				}

				// This is the width of the axis aligned box, not img.Width. Example: Width 4,
				// Height 0, Angle pi/2 gives about 0.
				width = highXDistance - lowerCornerX;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the shape's height
		/// </summary>
		/// <param name="shape">Shape object</param>
		/// <param name="height">Shape's height</param>
		public bool BoundaryHeight(IxtadorShape shape, ref float height)
		{
			var img = (IxtadorImage)shape;

			if (img.InsertionPoint != null)
			{
				var pointvertices = new IxtadorPoint[4];
				pointvertices[0] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[1] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[2] = new IxtadorPoint(img.InsertionPoint);
				pointvertices[3] = new IxtadorPoint(img.InsertionPoint);
				IxtadorPointProperties.VectorSum(pointvertices[1], img.Width, 0.0f);
				IxtadorPointProperties.VectorSum(pointvertices[2], img.Width, img.Height);
				IxtadorPointProperties.VectorSum(pointvertices[3], 0.0f, img.Height);

				foreach (IxtadorPoint vertices in pointvertices)
				{
					IxtadorPointProperties.RotateAboutPoint(vertices, img.Angle, img.InsertionPoint);
				}

				float lowerCornerY, highYDistance;

				highYDistance = -3.402823E+38F;
				lowerCornerY = 3.402823E+38F;

				for (int i = 0; i < pointvertices.Length; i++)
				{
					if (i == 0)
					{
						highYDistance = pointvertices[i].Y;
						lowerCornerY = pointvertices[i].Y; 
					}
					if (highYDistance < pointvertices[i].Y)
					{
						highYDistance = pointvertices[i].Y;
					}
					if (lowerCornerY > pointvertices[i].Y)
					{
						lowerCornerY = pointvertices[i].Y;
					}
				}

				// Height of the axis aligned box around the rotated corners, always non-negative,
				// which can differ from img.Height.
				height = highYDistance - lowerCornerY;

				return true;
			}

			return false;
		}
		#endregion
	}
}
