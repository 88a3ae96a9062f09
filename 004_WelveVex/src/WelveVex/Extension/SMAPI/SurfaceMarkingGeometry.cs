/*
 * Static geometry helpers for surface marking: they move and rotate the shapes held in layers,
 * measure their bounding box, resample image shapes, and find where a line along Z through a point
 * meets a cone, cylinder, surface of revolution or sphere. Each Intersect overload shifts the
 * input point by the model's center and builds a segment along Z through it. It turns that segment
 * into a frame whose +Z runs along the model's axis with RotateToAxis, solves the surface equation
 * there, and maps hits back with RotateFromAxis. Where two hits are found, the one with the
 * greater Z after mapping back is reported. Bounds start from a 0,0 to 254,254 box that
 * UpdateBounds only widens, and both CenterLayers and GetReferencePoint read that box. Many
 * methods change the points and shapes passed to them in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using WelveVex.Extension.SMAPI.SurfaceMarking;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ImageMagick;

namespace WelveVex.Extension.SMAPI
{
	internal static class SurfaceMarkingGeometry
	{
		/// <summary>
		/// Moves every shape of every layer by the same amount through the shape's own Offset,
		/// narrowing both offsets to float; unlike OffsetLayers it does not pick shapes by type.
		/// </summary>
		public static void OffsetShapes(double xOffset, double yOffset, IList<IxtadorLayer> layers)
		{
			foreach (IxtadorLayer layer in layers)
			{
				foreach (IxtadorShape shape in layer.Shapes)
				{
					shape.Offset((float)xOffset, (float)yOffset);
				}
			}
		}

		/// <summary>
		/// Calls Rotate with the same angle on every shape in every layer; units and pivot are
		/// whatever the shape's Rotate uses. RotatePolylines, by contrast, rotates only polyline
		/// nodes.
		/// </summary>
		public static void RotateShapes(float angle, IList<IxtadorLayer> layers)
		{
			foreach (IxtadorLayer layer in layers)
			{
				foreach (IxtadorShape shape in layer.Shapes)
				{
					shape.Rotate(angle);
				}
			}
		}

		/// <summary>
		/// Even-odd ray casting: a ray from (x, y) toward +X is tested against each edge from
		/// vertex j to vertex i, and each crossing flips the answer. Only the first count entries
		/// of xs and ys are read; count 0 skips the loop and returns false. On the square below, a
		/// point on the left edge counts as inside and one on the right edge as outside.
		/// </summary>
		public static bool IsPointInPolygon(int count, double[] xs, double[] ys, double x, double y)
		{
			bool inside = false;
			int i = 0;
			// j trails i by one vertex, so the first pass tests the closing edge from the last
			// vertex back to vertex 0.
			int j = count - 1;
			while (i < count)
			{
				// The first test keeps only edges that straddle the horizontal line through y,
				// which also makes ys[j] - ys[i] nonzero before it is divided by. The second test
				// compares x with where the edge crosses that line. Example, square
				// (0,0),(2,0),(2,2),(0,2) and point (1,1): only the edges at x = 0 and x = 2
				// straddle y = 1, only 1 < 2 holds, so one flip gives true.
				if ((ys[i] > y) != (ys[j] > y) && x < (xs[j] - xs[i]) * (y - ys[i]) / (ys[j] - ys[i]) + xs[i])
				{
					inside = !inside;
				}
				j = i++;
			}
			return inside;
		}

		/// <summary>
		/// Rotates the point in place into a frame whose +Z runs along the axis (axisX, axisY,
		/// axisZ). It turns first about Y by minus the yaw, which clears the axis's X part, then
		/// about X by the pitch, which clears its Y part. Traced on the axis itself, it lands on
		/// (0, 0, length). A zero axis gives yaw and pitch of 0 and leaves the point unchanged.
		/// RotateFromAxis is its inverse.
		/// </summary>
		public static void RotateToAxis(double axisX, double axisY, double axisZ, IxtadorPoint point)
		{
			double yaw = Math.Atan2(axisX, axisZ);
			double pitch = Math.Atan2(axisY, Math.Sqrt(axisX * axisX + axisZ * axisZ));
			double cosYaw = Math.Cos(-yaw);
			double sinYaw = Math.Sin(-yaw);
			double cosPitch = Math.Cos(pitch);
			double sinPitch = Math.Sin(pitch);
			// The old coordinates are copied first because all three new ones are built from them.
			double x = point.X;
			double y = point.Y;
			double z = point.Z;
			point.X = (float)(cosYaw * x + sinYaw * z);
			point.Y = (float)(sinPitch * sinYaw * x + cosPitch * y - sinPitch * cosYaw * z);
			point.Z = (float)(-cosPitch * sinYaw * x + sinPitch * y + cosPitch * cosYaw * z);
		}

		/// <summary>
		/// Moves polylines node by node and images through their own Offset plus Offset on each
		/// pixel label. Dots, lines and other shape types stay where they are, though UpdateBounds
		/// does count dots and lines.
		/// </summary>
		public static void OffsetLayers(float xOffset, float yOffset, IList<IxtadorLayer> layers)
		{
			foreach (IxtadorLayer layer in layers)
			{
				foreach (IxtadorShape shape in layer.Shapes)
				{
					switch (shape.ShapeType)
					{
					case IxtadorShapeType.Polyline:
						OffsetPolyline(xOffset, yOffset, shape as IxtadorPolyline);
						break;
					case IxtadorShapeType.Image:
						IxtadorImage ixtadorImage = shape as IxtadorImage;
						ixtadorImage.Offset(xOffset, yOffset);
						// An image with no pixel label collection is moved without touching
						// labels.
						PixelLabelCollection pixelLabelCollection = PixelLabelCollection.ConvertFrom(ixtadorImage);
						if (pixelLabelCollection != null)
						{
							Point3D[] labels = pixelLabelCollection.PixelLabels;
							for (int i = 0; i < labels.Length; i++)
							{
								Point3D label = labels[i];
								label.Offset(xOffset, yOffset);
							}
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Finds x where the polyline reaches height y by linear interpolation between the two
		/// nodes around y, writing x only on success; on failure x keeps its value. The index guess
		/// assumes node heights rise from the first node to the last fairly evenly, and the walks
		/// from the guessed node then find the bracketing pair.
		/// </summary>
		public static bool TryGetXAtY(double y, ref double x, IxtadorPolyline polyline)
		{
			bool result = false;
			// Fewer than two nodes give no segment to interpolate on.
			if (polyline.Nodes.Count < 2)
			{
				return result;
			}
			IxtadorPoint lower = polyline.Nodes[0];
			IxtadorPoint last = polyline.Nodes[polyline.Nodes.Count - 1];
			// Guesses the node by where y falls between the first and last heights. Example: five
			// nodes at heights 0 to 4 and y = 2.5 give 5 * 2.5 / 4 - 1 = 2.125, so index 2.
			int index = (int)(polyline.Nodes.Count * (y - lower.Y) / (last.Y - lower.Y) - 1.0);
			// A y below the first height, or well beyond the last, makes a guess outside the list
			// and returns false.
			if (index < 0 || index >= polyline.Nodes.Count)
			{
				return result;
			}
			IxtadorPoint upper = polyline.Nodes[index];
			lower = upper;
			// If the guessed node is at or below y, walk forward to the first node at or above y;
			// otherwise walk back to the first node at or below y.
			if (upper.Y <= y)
			{
				// Example continued: node 2 (height 2) is at or below 2.5, so node 3 (height 3) is
				// the first at or above it, with lower = node 2.
				while (++index < polyline.Nodes.Count)
				{
					upper = polyline.Nodes[index];
					if (upper.Y >= y)
					{
						result = true;
						break;
					}
					lower = upper;
				}
			}
			else
			{
				while (--index >= 0)
				{
					upper = polyline.Nodes[index];
					if (upper.Y <= y)
					{
						result = true;
						// The backward walk meets the nodes in the opposite order, so they are
						// swapped to keep lower as the lower-height node and upper as the higher
						// one.
						IxtadorPoint swap = lower;
						lower = upper;
						upper = swap;
						break;
					}
					lower = upper;
				}
			}
			if (result)
			{
				if (upper.Y != lower.Y)
				{
					// Accepts y between the two heights, with a small tolerance on the product for
					// rounding. Example continued: x = lower.X + (upper.X - lower.X) * 0.5.
					if ((lower.Y - y) * (upper.Y - y) <= 1E-10)
					{
						result = true;
						if (lower.X != upper.X)
						{
							x = lower.X + (upper.X - lower.X) * (y - lower.Y) / (upper.Y - lower.Y);
						}
						else
						{
							x = lower.X;
						}
					}
				}
				else if (lower.Y == y)
				{
					// Two nodes on the same height as y form a flat run, and the larger of their X
					// values is returned.
					result = true;
					if (lower.X > upper.X)
					{
						x = lower.X;
					}
					else
					{
						x = upper.X;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rotates the point in place about the X axis by an angle in radians. Y and Z are both
		/// computed from the old values before either is stored, and the arithmetic is done in
		/// float.
		/// </summary>
		public static void RotateAroundX(double angle, IxtadorPoint point)
		{
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			float y = point.Y * cos - point.Z * sin;
			float z = point.Y * sin + point.Z * cos;
			point.Y = y;
			point.Z = z;
		}

		/// <summary>
		/// Rotates about the Y axis in place, turning Z toward X for a positive angle; Y is
		/// untouched.
		/// </summary>
		public static void RotateAroundY(double angle, IxtadorPoint point)
		{
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			float z = point.Z * cos - point.X * sin;
			float x = point.Z * sin + point.X * cos;
			point.X = x;
			point.Z = z;
		}

		/// <summary>
		/// Rotates about the Z axis in place, turning X toward Y for a positive angle; Z is
		/// untouched.
		/// </summary>
		public static void RotateAroundZ(double angle, IxtadorPoint point)
		{
			float cos = (float)Math.Cos(angle);
			float sin = (float)Math.Sin(angle);
			float x = point.X * cos - point.Y * sin;
			float y = point.X * sin + point.Y * cos;
			point.X = x;
			point.Y = y;
		}

		/// <summary>
		/// Moves layers so the middle of their bounding box lands at the origin. The box is seeded
		/// with 0,0 and 254,254, so it never shrinks below that square: with every shape inside it
		/// the offset is -127, -127. Only polylines and images are moved, as OffsetLayers decides.
		/// </summary>
		public static void CenterLayers(IList<IxtadorLayer> layers)
		{
			IxtadorPoint leftBottom = GeoHelper.Create(0f, 0f);
			IxtadorPoint rightTop = GeoHelper.Create(254f, 254f);
			UpdateBounds(layers, leftBottom, rightTop);
			float xOffset = -(leftBottom.X + rightTop.X) / 2f;
			float yOffset = -(leftBottom.Y + rightTop.Y) / 2f;
			OffsetLayers(xOffset, yOffset, layers);
		}

		/// <summary>
		/// Fills the image's pixel label collection with a position for each pixel of the rendered
		/// bitmap. RenderImage runs before ToBitmap, so the bitmap is taken after image.Image has
		/// been replaced.
		/// </summary>
		public static void BuildPixelPositions(IxtadorImage image)
		{
			PixelLabelCollection pixelLabelCollection = PixelLabelCollection.ConvertFrom(image);
			RenderImage(image);
			Bitmap bitmap = ToBitmap(image);
			float x = image.Origin.X;
			float y = image.Origin.Y;
			float width = image.Width;
			float height = image.Height;
			// Step per pixel in the image's own units. Example: an image 10 wide drawn as 100
			// pixels gives a step of 0.1.
			float xStep = width / bitmap.Width;
			float yStep = height / bitmap.Height;
			float[] positions = new float[bitmap.Width * bitmap.Height * 6];
			pixelLabelCollection.PositionArray = positions;
			int index = 0;
			// Rows run from the last bitmap row to the first while y climbs from the origin, so
			// the bottom row of the bitmap sits at Origin.Y. Each pixel writes x, y and a zero Z,
			// and x resets to Origin.X at every row.
			for (int row = bitmap.Height - 1; row >= 0; row--)
			{
				for (int column = 0; column < bitmap.Width; column++)
				{
					positions[index++] = x;
					positions[index++] = y;
					positions[index++] = 0f;
					x += xStep;
				}
				y += yStep;
				x = image.Origin.X;
			}
		}

		/// <summary>
		/// Half-angle of the cone in radians, from how much the radius shrinks over the height.
		/// Example: bottom 10, top 5, height 10 give atan(0.5), about 0.464.
		/// </summary>
		public static float GetConeHalfAngle(ConeModel cone)
		{
			return (float)Math.Atan((cone.BottomRadius - cone.TopRadius) / cone.Height);
		}

		/// <summary>
		/// Distance from the bottom circle to where the cone's sides meet, by similar triangles.
		/// Example: bottom 10, top 5, height 10 give 10 * 10 / 5 = 20.
		/// </summary>
		public static float GetConeApexHeight(ConeModel cone)
		{
			return (float)(cone.BottomRadius * (cone.Height / (cone.BottomRadius - cone.TopRadius)));
		}

		/// <summary>
		/// Finds where a line along Z through the point meets the cone's surface. The point passed
		/// in is changed in place to be relative to the cone's center. Returns null when the line
		/// misses.
		/// </summary>
		public static ConeMarkerIntersectResult Intersect(IxtadorPoint point, ConeModel cone)
		{
			ConeMarkerIntersectResult result = null;
			point.X = point.X - cone.Center.X;
			point.Y = point.Y - cone.Center.Y;
			point.Z = point.Z - cone.Center.Z;
			// The segment spans 50 cone heights either side of the point before it is turned into
			// the cone's axis frame.
			IxtadorPoint start = GeoHelper.Create(point.X, point.Y, cone.Height * 50f);
			IxtadorPoint end = GeoHelper.Create(point.X, point.Y, -cone.Height * 50f);
			float axisX = 0f;
			float axisY = 0f;
			float axisZ = 0f;
			cone.GetAngle(ref axisX, ref axisY, ref axisZ);
			RotateToAxis(axisX, axisY, axisZ, start);
			RotateToAxis(axisX, axisY, axisZ, end);
			float apexHeight = GetConeApexHeight(cone);
			double halfAngle = GetConeHalfAngle(cone);
			// Maps each z to apexHeight - z, so frame z = 0 lands at apexHeight and apexHeight
			// lands at 0. The quadratics below solve x² + y² = slope² z², a double cone with its
			// apex at the new z = 0.
			start.Z = -start.Z + apexHeight;
			end.Z = -end.Z + apexHeight;
			double slope = (cone.BottomRadius - cone.TopRadius) / cone.Height;
			double x1 = 0.0;
			double y1 = 0.0;
			double z1 = 0.0;
			double x2 = 0.0;
			double y2 = 0.0;
			double z2 = 0.0;
			// General case: Y and Z are written as linear functions of X along the segment and
			// substituted into the cone equation, giving quadA x² + quadB x + quadC = 0. Both
			// roots are kept, and they may lie on either nappe of the double cone.
			if (end.X - start.X != 0f)
			{
				double yByX = (end.Y - start.Y) / (end.X - start.X);
				double yAtX0 = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
				double zByX = (end.Z - start.Z) / (end.X - start.X);
				double zAtX0 = (end.X * start.Z - start.X * end.Z) / (end.X - start.X);
				double quadA = 1.0 + yByX * yByX - slope * slope * zByX * zByX;
				double quadB = 2.0 * (yByX * yAtX0 - slope * slope * zByX * zAtX0);
				double quadC = yAtX0 * yAtX0 - slope * slope * zAtX0 * zAtX0;
				double discriminant = quadB * quadB - 4.0 * quadA * quadC;
				if (discriminant >= 0.0)
				{
					discriminant = Math.Sqrt(discriminant);
					x1 = (-quadB + discriminant) / (2.0 * quadA);
					y1 = yByX * x1 + yAtX0;
					z1 = x1 * zByX + zAtX0;
					x2 = (-quadB - discriminant) / (2.0 * quadA);
					y2 = yByX * x2 + yAtX0;
					z2 = x2 * zByX + zAtX0;
					result = new ConeMarkerIntersectResult();
				}
			}
			else if (start.Y != end.Y)
			{
				// Segment with constant X in this frame: Z is written as a function of Y, and the
				// same cone equation becomes a quadratic in Y with x² moved into quadC.
				x1 = start.X;
				x2 = start.X;
				double zByY = (end.Z - start.Z) / (end.Y - start.Y);
				double zAtY0 = (start.Z * end.Y - end.Z * start.Y) / (end.Y - start.Y);
				double quadA = 1.0 - slope * slope * zByY * zByY;
				double quadB = -2.0 * slope * slope * zByY * zAtY0;
				double quadC = -slope * slope * zAtY0 * zAtY0 + x1 * x1;
				double discriminant = quadB * quadB - 4.0 * quadA * quadC;
				if (discriminant >= 0.0)
				{
					discriminant = Math.Sqrt(discriminant);
					y1 = (-quadB + discriminant) / (2.0 * quadA);
					z1 = zByY * y1 + zAtY0;
					y2 = (-quadB - discriminant) / (2.0 * quadA);
					z2 = zByY * y2 + zAtY0;
					result = new ConeMarkerIntersectResult();
				}
			}
			else
			{
				// Segment parallel to the cone's axis: both hits share x and y and sit at z =
				// ±distance/slope. Example: distance 5 and slope 0.5 give z = 10 and -10.
				x1 = start.X;
				x2 = start.X;
				y1 = start.Y;
				y2 = start.Y;
				z1 = Math.Sqrt(x1 * x1 + y1 * y1) / slope;
				z2 = -z1;
				result = new ConeMarkerIntersectResult();
			}
			if (result != null)
			{
				// Undoes the Z flip and keeps the ReverseConvert result of the still-unrotated
				// point for the angle, then rotates the point back out of the axis frame.
				IxtadorPoint first = GeoHelper.Create((float)x1, (float)y1, (float)(apexHeight - z1));
				IxtadorPoint firstLocal = CoordinateTransform.ReverseConvert(first);
				RotateFromAxis(axisX, axisY, axisZ, first);
				IxtadorPoint second = GeoHelper.Create((float)x2, (float)y2, (float)(apexHeight - z2));
				IxtadorPoint secondLocal = CoordinateTransform.ReverseConvert(second);
				RotateFromAxis(axisX, axisY, axisZ, second);
				// Reports the hit with the greater Z after rotating back; a tie goes to the first.
				// LinearOffset is the distance from the apex along the slanted side, z /
				// cos(half-angle): 20 / cos(atan 0.5) is about 22.36.
				if (second.Z > first.Z)
				{
					result.HitPoint = second;
					result.DistanceToAxis = Math.Sqrt(x2 * x2 + y2 * y2);
					result.LinearOffset = z2 / Math.Cos(halfAngle);
					result.ReferenceAngle = Math.Atan2(secondLocal.Y, secondLocal.X);
				}
				else
				{
					result.HitPoint = first;
					result.DistanceToAxis = Math.Sqrt(x1 * x1 + y1 * y1);
					result.LinearOffset = z1 / Math.Cos(halfAngle);
					result.ReferenceAngle = Math.Atan2(firstLocal.Y, firstLocal.X);
				}
			}
			return result;
		}

		/// <summary>
		/// Same set-up as the cone overload: the point is moved in place relative to the center,
		/// and a segment 50 cylinder heights either side is turned into the axis frame.
		/// IntersectCircle then finds where its XY path crosses the circle of the cylinder's
		/// radius, taking Z from the segment. Returns null on a miss.
		/// </summary>
		public static CylinderMarkerIntersectResult Intersect(IxtadorPoint point, CylinderModel cylinder)
		{
			CylinderMarkerIntersectResult result = null;
			point.X = point.X - cylinder.Center.X;
			point.Y = point.Y - cylinder.Center.Y;
			point.Z = point.Z - cylinder.Center.Z;
			IxtadorPoint start = GeoHelper.Create(point.X, point.Y, cylinder.CylinderHeight * 50f);
			IxtadorPoint end = GeoHelper.Create(point.X, point.Y, -cylinder.CylinderHeight * 50f);
			float axisX = 0f;
			float axisY = 0f;
			float axisZ = 0f;
			cylinder.GetAngle(ref axisX, ref axisY, ref axisZ);
			RotateToAxis(axisX, axisY, axisZ, start);
			RotateToAxis(axisX, axisY, axisZ, end);
			IxtadorPoint first = null;
			IxtadorPoint second = null;
			bool intersects = IntersectCircle(start, end, (double)cylinder.CylinderRadius, ref first, ref second);
			if (intersects)
			{
				result = new CylinderMarkerIntersectResult();
				IxtadorPoint firstLocal = CoordinateTransform.ReverseConvert(first);
				IxtadorPoint secondLocal = CoordinateTransform.ReverseConvert(second);
				RotateFromAxis(axisX, axisY, axisZ, first);
				RotateFromAxis(axisX, axisY, axisZ, second);
				// The hit with the greater Z after rotating back wins, a tie going to the second.
				// LinearOffset and ReferenceAngle come from the ReverseConvert result taken before
				// rotating back.
				if (first.Z > second.Z)
				{
					result.HitPoint = first;
					result.LinearOffset = firstLocal.Z;
					result.ReferenceAngle = Math.Atan2(firstLocal.Y, firstLocal.X);
				}
				else
				{
					result.HitPoint = second;
					result.LinearOffset = secondLocal.Z;
					result.ReferenceAngle = Math.Atan2(secondLocal.Y, secondLocal.X);
				}
			}
			return result;
		}

		/// <summary>
		/// Intersects the line along Z through the point with a surface of revolution whose profile
		/// nodes hold radius in X and height along the axis in Y. The point is moved in place
		/// relative to the center. Each hit's angle, offset and axis distance come from axis-frame
		/// coordinates saved before rotating back. Returns null when nothing is hit.
		/// </summary>
		public static RevolveMarkerIntersectResult Intersect(IxtadorPoint point, RevolveModel revolve)
		{
			RevolveMarkerIntersectResult result = null;
			point.X = point.X - revolve.Center.X;
			point.Y = point.Y - revolve.Center.Y;
			point.Z = point.Z - revolve.Center.Z;
			// The half-length of the segment is (X + Y + 100) * 10, so it depends on where the
			// point is rather than on the model's size.
			IxtadorPoint start = GeoHelper.Create(point.X, point.Y, (point.X + point.Y + 100f) * 10f);
			IxtadorPoint end = GeoHelper.Create(point.X, point.Y, -(point.X + point.Y + 100f) * 10f);
			float axisX = 0f;
			float axisY = 0f;
			float axisZ = 0f;
			revolve.GetAngle(ref axisX, ref axisY, ref axisZ);
			RotateToAxis(axisX, axisY, axisZ, end);
			RotateToAxis(axisX, axisY, axisZ, start);
			IxtadorPolyline profile = revolve.Profile;
			// The four cases below follow which coordinates change along the segment in the axis
			// frame: X and Z, X only, Z only, or neither.
			if (start.X - end.X != 0f)
			{
				double yByX = (end.Y - start.Y) / (end.X - start.X);
				double yAtX0 = (start.Y * end.X - end.Y * start.X) / (end.X - start.X);
				// General case: X is linear in Z and Y is linear in X. For each profile segment
				// the radius is linear in Z too, so x² + y² = radius² becomes a quadratic in Z.
				if (start.Z - end.Z != 0f)
				{
					double xByZ = (end.X - start.X) / (end.Z - start.Z);
					double xAtZ0 = (start.X * end.Z - end.X * start.Z) / (end.Z - start.Z);
					double previousRadius = profile.Nodes[0].X;
					double previousHeight = profile.Nodes[0].Y;
					IxtadorPoint first = null;
					IxtadorPoint second = null;
					for (int i = 1; i < profile.Nodes.Count; i++)
					{
						double radius = profile.Nodes[i].X;
						double height = profile.Nodes[i].Y;
						// Flat profile segments are skipped, since their height difference is the
						// divisor below.
						if (height != previousHeight)
						{
							double radiusByZ = (radius - previousRadius) / (height - previousHeight);
							double radiusAtZ0 = (previousRadius * height - radius * previousHeight) / (height - previousHeight);
							double quadA = xByZ * xByZ * (1.0 + yByX * yByX) - radiusByZ * radiusByZ;
							double quadB = 2.0 * ((1.0 + yByX * yByX) * xAtZ0 + yByX * yAtX0) * xByZ - 2.0 * radiusByZ * radiusAtZ0;
							double quadC = (1.0 + yByX * yByX) * xAtZ0 * xAtZ0 + 2.0 * yByX * yAtX0 * xAtZ0 + yAtX0 * yAtX0 - radiusAtZ0 * radiusAtZ0;
							double discriminant = quadB * quadB - 4.0 * quadA * quadC;
							if (discriminant >= 0.0)
							{
								discriminant = Math.Sqrt(discriminant);
								double z = (-quadB + discriminant) / (2.0 * quadA);
								// A root counts only when it lies strictly between the segment's
								// two heights, so a crossing exactly at a node is not taken.
								// Example: heights 0 and 10 with z = 4 give 4 * -6 < 0, which is
								// accepted.
								if ((z - previousHeight) * (z - height) < 0.0)
								{
									double x = xByZ * z + xAtZ0;
									double y = yByX * x + yAtX0;
									// The first accepted root fills first and every later one
									// replaces second, so with more than two crossings second
									// holds the last one found.
									if (first == null)
									{
										first = GeoHelper.Create((float)x, (float)y, (float)z);
									}
									else
									{
										second = GeoHelper.Create((float)x, (float)y, (float)z);
									}
								}
								z = (-quadB - discriminant) / (2.0 * quadA);
								if ((z - previousHeight) * (z - height) < 0.0)
								{
									double x = xByZ * z + xAtZ0;
									double y = yByX * x + yAtX0;
									if (first == null)
									{
										first = GeoHelper.Create((float)x, (float)y, (float)z);
									}
									else
									{
										second = GeoHelper.Create((float)x, (float)y, (float)z);
									}
								}
							}
						}
						previousRadius = radius;
						previousHeight = height;
					}
					// With two hits, the one higher after rotating back is reported, a tie going
					// to first.
					if (first != null && second != null)
					{
						double firstY = first.Y;
						double firstX = first.X;
						double firstZ = first.Z;
						double secondY = second.Y;
						double secondX = second.X;
						double secondZ = second.Z;
						RotateFromAxis(axisX, axisY, axisZ, first);
						RotateFromAxis(axisX, axisY, axisZ, second);
						result = new RevolveMarkerIntersectResult();
						if (first.Z < second.Z)
						{
							result.HitPoint = second;
							result.ReferenceAngle = Math.Atan2(secondY, secondX);
							result.LinearOffset = secondZ;
							result.DistanceToAxis = Math.Sqrt(secondX * secondX + secondY * secondY);
						}
						else
						{
							result.HitPoint = first;
							result.ReferenceAngle = Math.Atan2(firstY, firstX);
							result.LinearOffset = firstZ;
							result.DistanceToAxis = Math.Sqrt(firstX * firstX + firstY * firstY);
						}
					}
					else if (first != null)
					{
						double firstY = first.Y;
						double firstX = first.X;
						double firstZ = first.Z;
						RotateFromAxis(axisX, axisY, axisZ, first);
						result = new RevolveMarkerIntersectResult();
						result.HitPoint = first;
						result.ReferenceAngle = Math.Atan2(firstY, firstX);
						result.LinearOffset = firstZ;
						result.DistanceToAxis = Math.Sqrt(firstX * firstX + firstY * firstY);
					}
					else if (second != null)
					{
						double secondY = second.Y;
						double secondX = second.X;
						double secondZ = second.Z;
						result = new RevolveMarkerIntersectResult();
						result.HitPoint = second;
						result.ReferenceAngle = Math.Atan2(secondY, secondX);
						result.LinearOffset = secondZ;
						result.DistanceToAxis = Math.Sqrt(secondX * secondX + secondY * secondY);
					}
				}
				else
				{
					// The segment keeps one Z in this frame. The code finds the first profile
					// segment whose heights straddle that plane, interpolates the radius there and
					// intersects the segment's XY path with that circle. Example: heights 0 to 10,
					// radii 5 to 15 and a plane at 4 give radius 9.
					double previousRadius = profile.Nodes[0].X;
					double previousHeight = profile.Nodes[0].Y;
					double planeHeight = start.Z;
					IxtadorPoint first = null;
					IxtadorPoint second = null;
					for (int i = 1; i < profile.Nodes.Count; i++)
					{
						double radius = profile.Nodes[i].X;
						double height = profile.Nodes[i].Y;
						if ((planeHeight - previousHeight) * (planeHeight - height) < 0.0)
						{
							double planeRadius = previousRadius + (radius - previousRadius) * (planeHeight - previousHeight) / (height - previousHeight);
							bool intersects = IntersectCircle(start, end, planeRadius, ref first, ref second);
							if (intersects)
							{
								double firstY = first.Y;
								double firstX = first.X;
								double firstZ = first.Z;
								double secondY = second.Y;
								double secondX = second.X;
								double secondZ = second.Z;
								RotateFromAxis(axisX, axisY, axisZ, first);
								RotateFromAxis(axisX, axisY, axisZ, second);
								result = new RevolveMarkerIntersectResult();
								if (first.Z < second.Z)
								{
									result.HitPoint = second;
									result.ReferenceAngle = Math.Atan2(secondY, secondX);
									result.LinearOffset = secondZ;
									result.DistanceToAxis = Math.Sqrt(secondX * secondX + secondY * secondY);
								}
								else
								{
									result.HitPoint = first;
									result.ReferenceAngle = Math.Atan2(firstY, firstX);
									result.LinearOffset = firstZ;
									result.DistanceToAxis = Math.Sqrt(firstX * firstX + firstY * firstY);
								}
							}
							// Only the first straddling profile segment is used, whether or not
							// its circle is hit.
							break;
						}
						previousHeight = height;
						previousRadius = radius;
					}
				}
			}
			else if (end.Z - start.Z != 0f)
			{
				// Segment with constant X: Y is linear in Z, and each profile segment gives a
				// quadratic in Z with x² moved into quadC.
				double previousRadius = profile.Nodes[0].X;
				double previousHeight = profile.Nodes[0].Y;
				double yByZ = (end.Y - start.Y) / (end.Z - start.Z);
				double yAtZ0 = (start.Y * end.Z - start.Z * end.Y) / (end.Z - start.Z);
				IxtadorPoint first = null;
				IxtadorPoint second = null;
				for (int i = 1; i < profile.Nodes.Count; i++)
				{
					double radius = profile.Nodes[i].X;
					double height = profile.Nodes[i].Y;
					double radiusByZ = (radius - previousRadius) / (height - previousHeight);
					double radiusAtZ0 = (previousRadius * height - radius * previousHeight) / (height - previousHeight);
					double quadA = yByZ * yByZ - radiusByZ * radiusByZ;
					double quadB = 2.0 * (yByZ * yAtZ0 - radiusByZ * radiusAtZ0);
					double quadC = yAtZ0 * yAtZ0 - radiusAtZ0 * radiusAtZ0 + start.X * start.X;
					double discriminant = quadB * quadB - 4.0 * quadA * quadC;
					if (discriminant >= 0.0)
					{
						discriminant = Math.Sqrt(discriminant);
						double z = (-quadB + discriminant) / (2.0 * quadA);
						// Here the plus root goes to first and the minus root to second, so a
						// later profile segment's accepted root replaces an earlier one.
						if ((z - previousHeight) * (z - height) < 0.0)
						{
							double x = start.X;
							double y = yByZ * z + yAtZ0;
							first = GeoHelper.Create((float)x, (float)y, (float)z);
						}
						z = (-quadB - discriminant) / (2.0 * quadA);
						if ((z - previousHeight) * (z - height) < 0.0)
						{
							double x = start.X;
							double y = yByZ * z + yAtZ0;
							second = GeoHelper.Create((float)x, (float)y, (float)z);
						}
					}
					previousRadius = radius;
					previousHeight = height;
				}
				if (first != null && second != null)
				{
					double firstY = first.Y;
					double firstX = first.X;
					double firstZ = first.Z;
					double secondY = second.Y;
					double secondX = second.X;
					double secondZ = second.Z;
					RotateFromAxis(axisX, axisY, axisZ, first);
					RotateFromAxis(axisX, axisY, axisZ, second);
					result = new RevolveMarkerIntersectResult();
					if (first.Z < second.Z)
					{
						result.HitPoint = second;
						result.ReferenceAngle = Math.Atan2(secondY, secondX);
						result.LinearOffset = secondZ;
						result.DistanceToAxis = Math.Sqrt(secondX * secondX + secondY * secondY);
					}
					else
					{
						result.HitPoint = first;
						result.ReferenceAngle = Math.Atan2(firstY, firstX);
						result.LinearOffset = firstZ;
						result.DistanceToAxis = Math.Sqrt(firstX * firstX + firstY * firstY);
					}
				}
				else if (first != null)
				{
					double firstY = first.Y;
					double firstX = first.X;
					double firstZ = first.Z;
					RotateFromAxis(axisX, axisY, axisZ, first);
					result = new RevolveMarkerIntersectResult();
					result.HitPoint = first;
					result.ReferenceAngle = Math.Atan2(firstY, firstX);
					result.LinearOffset = firstZ;
					result.DistanceToAxis = Math.Sqrt(firstX * firstX + firstY * firstY);
				}
				else if (second != null)
				{
					double secondY = second.Y;
					double secondX = second.X;
					double secondZ = second.Z;
					RotateFromAxis(axisX, axisY, axisZ, second);
					result = new RevolveMarkerIntersectResult();
					result.HitPoint = second;
					result.ReferenceAngle = Math.Atan2(secondY, secondX);
					result.LinearOffset = secondZ;
					result.DistanceToAxis = Math.Sqrt(secondX * secondX + secondY * secondY);
				}
			}
			else
			{
				// Segment with constant X and Z, so it runs along Y. The code finds the radius at
				// that height as above, with -1 marking none found; the hits are then (x,
				// ±sqrt(radius² − x²)). Example: radius 5 and x = 3 give y = ±4.
				double planeHeight = start.Z;
				double previousHeight = profile.Nodes[0].Y;
				double planeRadius = -1.0;
				for (int i = 1; i < profile.Nodes.Count; i++)
				{
					double height = profile.Nodes[i].Y;
					if ((planeHeight - previousHeight) * (planeHeight - height) < 0.0)
					{
						double previousRadius = profile.Nodes[i - 1].X;
						double radius = profile.Nodes[i].X;
						planeRadius = previousRadius + (radius - previousRadius) * (planeHeight - previousHeight) / (height - previousHeight);
						break;
					}
					previousHeight = height;
				}
				if (planeRadius >= 0.0)
				{
					double x = start.X;
					double ySquared = planeRadius * planeRadius - x * x;
					// Strictly greater: a line just touching the circle counts as a miss.
					if (ySquared > 0.0)
					{
						double y = Math.Sqrt(ySquared);
						IxtadorPoint first = GeoHelper.Create((float)x, (float)y, (float)planeHeight);
						RotateFromAxis(axisX, axisY, axisZ, first);
						y = -Math.Sqrt(ySquared);
						IxtadorPoint second = GeoHelper.Create((float)x, (float)y, (float)planeHeight);
						RotateFromAxis(axisX, axisY, axisZ, second);
						if (second.Z > first.Z)
						{
							result = new RevolveMarkerIntersectResult();
							result.HitPoint = second;
							result.ReferenceAngle = Math.Atan2(y, x);
							result.LinearOffset = planeHeight;
							result.DistanceToAxis = Math.Sqrt(x * x + y * y);
						}
						else
						{
							result = new RevolveMarkerIntersectResult();
							result.HitPoint = first;
							// y holds the negative root at this point, so -y gives the angle of
							// the first, positive-root hit.
							result.ReferenceAngle = Math.Atan2(-y, x);
							result.LinearOffset = planeHeight;
							result.DistanceToAxis = Math.Sqrt(x * x + y * y);
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Moves the point in place to be relative to the sphere's center and turns a segment 50
		/// radii either side into the model's axis frame. It then intersects that segment with the
		/// sphere of the model's radius. Hits need a strictly positive discriminant, so a tangent
		/// line misses and null is returned.
		/// </summary>
		public static SphereMarkerIntersectResult Intersect(IxtadorPoint point, SphereModel sphere)
		{
			SphereMarkerIntersectResult result = null;
			point.X = point.X - sphere.Center.X;
			point.Y = point.Y - sphere.Center.Y;
			point.Z = point.Z - sphere.Center.Z;
			IxtadorPoint start = GeoHelper.Create(point.X, point.Y, sphere.SphereRadius * 50f);
			IxtadorPoint end = GeoHelper.Create(point.X, point.Y, -sphere.SphereRadius * 50f);
			float axisX = 0f;
			float axisY = 0f;
			float axisZ = 0f;
			sphere.GetAngle(ref axisX, ref axisY, ref axisZ);
			RotateToAxis(axisX, axisY, axisZ, start);
			RotateToAxis(axisX, axisY, axisZ, end);
			IxtadorPoint first = null;
			IxtadorPoint second = null;
			// General case: Y and Z are linear in X and substituted into x² + y² + z² = R².
			if (start.X - end.X != 0f)
			{
				double yByX = (end.Y - start.Y) / (end.X - start.X);
				double yAtX0 = (end.X * start.Y - end.Y * start.X) / (end.X - start.X);
				double zByX = (end.Z - start.Z) / (end.X - start.X);
				double zAtX0 = (end.X * start.Z - end.Z * start.X) / (end.X - start.X);
				double quadA = 1.0 + yByX * yByX + zByX * zByX;
				double quadB = 2.0 * (yByX * yAtX0 + zByX * zAtX0);
				double quadC = yAtX0 * yAtX0 + zAtX0 * zAtX0 - sphere.SphereRadius * sphere.SphereRadius;
				double discriminant = quadB * quadB - 4.0 * quadA * quadC;
				if (discriminant > 0.0)
				{
					result = new SphereMarkerIntersectResult();
					discriminant = Math.Sqrt(discriminant);
					double x = (-quadB + discriminant) / (2.0 * quadA);
					double y = yByX * x + yAtX0;
					double z = zByX * x + zAtX0;
					first = GeoHelper.Create((float)x, (float)y, (float)z);
					x = (-quadB - discriminant) / (2.0 * quadA);
					y = yByX * x + yAtX0;
					z = zByX * x + zAtX0;
					second = GeoHelper.Create((float)x, (float)y, (float)z);
					RotateFromAxis(axisX, axisY, axisZ, first);
					RotateFromAxis(axisX, axisY, axisZ, second);
					if (first.Z > second.Z)
					{
						result.HitPoint = first;
					}
					else
					{
						result.HitPoint = second;
					}
				}
			}
			else if (start.Z - end.Z != 0f)
			{
				// Constant X: Y is linear in Z, and the quadratic is in Z with x² moved into
				// quadC.
				double x = start.X;
				double yByZ = (end.Y - start.Y) / (end.Z - start.Z);
				double yAtZ0 = (end.Z * start.Y - end.Y * start.Z) / (end.Z - start.Z);
				double quadA = 1.0 + yByZ * yByZ;
				double quadB = 2.0 * yByZ * yAtZ0;
				double quadC = yAtZ0 * yAtZ0 + x * x - sphere.SphereRadius * sphere.SphereRadius;
				double discriminant = quadB * quadB - 4.0 * quadA * quadC;
				if (discriminant > 0.0)
				{
					discriminant = Math.Sqrt(discriminant);
					double z = (-quadB + discriminant) / (2.0 * quadA);
					double y = yByZ * z + yAtZ0;
					first = GeoHelper.Create((float)x, (float)y, (float)z);
					z = (-quadB - discriminant) / (2.0 * quadA);
					y = yByZ * z + yAtZ0;
					second = GeoHelper.Create((float)x, (float)y, (float)z);
					RotateFromAxis(axisX, axisY, axisZ, first);
					RotateFromAxis(axisX, axisY, axisZ, second);
					result = new SphereMarkerIntersectResult();
					if (first.Z > second.Z)
					{
						result.HitPoint = first;
					}
					else
					{
						result.HitPoint = second;
					}
				}
			}
			else
			{
				// Constant X and Z: the segment runs along Y, so y = ±sqrt(R² − x² − z²). Example:
				// R 5, x 3 and z 0 give y = ±4.
				double z = start.Z;
				double x = start.X;
				double ySquared = sphere.SphereRadius * sphere.SphereRadius - x * x - z * z;
				if (ySquared > 0.0)
				{
					ySquared = Math.Sqrt(ySquared);
					double y = ySquared;
					first = GeoHelper.Create((float)x, (float)y, (float)z);
					y = -ySquared;
					second = GeoHelper.Create((float)x, (float)y, (float)z);
					RotateFromAxis(axisX, axisY, axisZ, first);
					RotateFromAxis(axisX, axisY, axisZ, second);
					result = new SphereMarkerIntersectResult();
					if (first.Z > second.Z)
					{
						result.HitPoint = first;
					}
					else
					{
						result.HitPoint = second;
					}
				}
			}
			if (result != null)
			{
				// Both angles come from the hit after rotating back, which is still relative to
				// the center: the negated X–Z and Y–Z angles. Example: hit (0, 0, 5) gives
				// ReferenceAngleX = -π/2 and ReferenceAngleY = 0.
				result.ReferenceAngleX = -Math.Atan2(result.HitPoint.Z, result.HitPoint.X);
				result.ReferenceAngleY = -Math.Atan2(result.HitPoint.Y, result.HitPoint.Z);
			}
			return result;
		}

		/// <summary>
		/// Bounds start from the same 0,0 to 254,254 box as CenterLayers. The right-side styles
		/// take rightTop.X itself. Unlisted styles return null.
		/// </summary>
		public static IxtadorPoint GetReferencePoint(ReferencePositionStyle style, IList<IxtadorLayer> layers)
		{
			IxtadorPoint leftBottom = GeoHelper.Create(0f, 0f);
			IxtadorPoint rightTop = GeoHelper.Create(254f, 254f);
			UpdateBounds(layers, leftBottom, rightTop);
			IxtadorPoint result = null;
			switch (style)
			{
			case ReferencePositionStyle.pLeftBottom:
				// Returns the bounds object itself; the other cases build new points.
				result = leftBottom;
				break;
			case ReferencePositionStyle.pMidBottom:
				result = GeoHelper.Create((leftBottom.X + rightTop.X) / 2f, leftBottom.Y);
				break;
			case ReferencePositionStyle.pRightBottom:
				result = GeoHelper.Create(rightTop.X, leftBottom.Y);
				break;
			case ReferencePositionStyle.pLeftMid:
				result = GeoHelper.Create(leftBottom.X, (leftBottom.Y + rightTop.Y) / 2f);
				break;
			case ReferencePositionStyle.pMidMid:
				result = GeoHelper.Create((leftBottom.X + rightTop.X) / 2f, (leftBottom.Y + rightTop.Y) / 2f);
				break;
			case ReferencePositionStyle.pRightMid:
				result = GeoHelper.Create(rightTop.X, (leftBottom.Y + rightTop.Y) / 2f);
				break;
			case ReferencePositionStyle.pLeftTop:
				result = GeoHelper.Create(leftBottom.X, rightTop.Y);
				break;
			case ReferencePositionStyle.pMidTop:
				result = GeoHelper.Create((leftBottom.X + rightTop.X) / 2f, rightTop.Y);
				break;
			case ReferencePositionStyle.pRightTop:
				result = GeoHelper.Create(rightTop.X, rightTop.Y);
				break;
			}
			return result;
		}

		/// <summary>
		/// Widens leftBottom and rightTop in place to take in every dot, polyline node, line end
		/// and image pixel label of every layer; other shape types add nothing. The caller seeds
		/// both corners, and the box only grows.
		/// </summary>
		public static void UpdateBounds(IList<IxtadorLayer> layers, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			foreach (IxtadorLayer layer in layers)
			{
				foreach (IxtadorShape shape in layer.Shapes)
				{
					switch (shape.ShapeType)
					{
					case IxtadorShapeType.Dot:
						UpdateBounds(shape as IxtadorDot, leftBottom, rightTop);
						break;
					case IxtadorShapeType.Polyline:
						UpdateBounds(shape as IxtadorPolyline, leftBottom, rightTop);
						break;
					case IxtadorShapeType.Line:
						UpdateBounds(shape as IxtadorLine, leftBottom, rightTop);
						break;
					case IxtadorShapeType.Image:
						UpdateBounds(shape as IxtadorImage, leftBottom, rightTop);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Each node widens the box in turn.
		/// </summary>
		public static void UpdateBounds(IxtadorPolyline polyline, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			foreach (IxtadorPoint node in polyline.Nodes)
			{
				UpdateBounds(node, leftBottom, rightTop);
			}
		}

		/// <summary>
		/// Takes the dot's X and Y as a point.
		/// </summary>
		public static void UpdateBounds(IxtadorDot dot, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			UpdateBounds(GeoHelper.Create(dot.X, dot.Y), leftBottom, rightTop);
		}

		/// <summary>
		/// An image counts only through its pixel labels; its origin and size are not read, and an
		/// image without a label collection adds nothing.
		/// </summary>
		public static void UpdateBounds(IxtadorImage image, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			PixelLabelCollection pixelLabelCollection = PixelLabelCollection.ConvertFrom(image);
			if (pixelLabelCollection != null)
			{
				Point3D[] array = pixelLabelCollection.PixelLabels;
				for (int i = 0; i < array.Length; i++)
				{
					Point3D point3D = array[i];
					UpdateBounds(GeoHelper.Create(point3D.X, point3D.Y), leftBottom, rightTop);
				}
			}
		}

		/// <summary>
		/// Grows the box so the point lies inside it. Example: box 0,0 to 254,254 and point (300,
		/// -5) make rightTop.X 300 and leftBottom.Y -5.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void UpdateBounds(IxtadorPoint point, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			if (point.X > rightTop.X)
			{
				rightTop.X = point.X;
			}
			if (point.Y > rightTop.Y)
			{
				rightTop.Y = point.Y;
			}
			if (point.X < leftBottom.X)
			{
				leftBottom.X = point.X;
			}
			if (point.Y < leftBottom.Y)
			{
				leftBottom.Y = point.Y;
			}
		}

		/// <summary>
		/// Resamples the image's pixels into a new ARGB bitmap sized from the label collection's
		/// DPI, then stores the result back in image.Image.
		/// </summary>
		public static void RenderImage(IxtadorImage image)
		{
			PixelLabelCollection pixelLabelCollection = PixelLabelCollection.ConvertFrom(image);
			float dpiX = pixelLabelCollection.DpiX;
			float dpiY = pixelLabelCollection.DpiY;
			PixelModulation pixelModulation = pixelLabelCollection.PixelModulation;
			double width = dpiX * image.Width;
			double height = dpiY * image.Height;
			// Caps the pixel count at 60000, dividing both sides by the same factor to keep the
			// aspect. Example: DPI 10 on a 100 by 100 image gives 1000 by 1000, so the scale is
			// 16.67 and its root 4.08. Each side becomes 244.95, which rounds to 245, or 60025
			// pixels.
			int maxPixels = 60000;
			if (height * width > maxPixels)
			{
				double scale = height * width / maxPixels;
				height /= Math.Sqrt(scale);
				width /= Math.Sqrt(scale);
			}
			height = (int)Math.Round(height);
			width = (int)Math.Round(width);
			// The two corner modulations round each side up to a multiple of 8: 245 becomes 245 +
			// (8 - 5) % 8 = 248, while 248 stays 248.
			if (pixelModulation == PixelModulation.GreyscaleWithCorner || pixelModulation == PixelModulation.Color8WithCorner)
			{
				width += (8.0 - width % 8.0) % 8.0;
				height += (8.0 - height % 8.0) % 8.0;
			}
			// A side that rounds to zero makes this constructor throw.
			Bitmap bitmap = new Bitmap((int)width, (int)height, PixelFormat.Format32bppArgb);
			Graphics graphics = Graphics.FromImage(bitmap);
			// SourceCopy writes source pixels over the target instead of blending, and
			// nearest-neighbour sampling keeps scaled pixel values unmixed.
			graphics.CompositingMode = CompositingMode.SourceCopy;
			graphics.CompositingQuality = CompositingQuality.HighSpeed;
			graphics.SmoothingMode = SmoothingMode.None;
			graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
			// Identity colour matrix except for alpha, which is scaled by 0.7; red, green and blue
			// pass through.
			float[][] newColorMatrix = new float[][]
			{
				new float[] { 1f, 0f, 0f, 0f, 0f },
				new float[] { 0f, 1f, 0f, 0f, 0f },
				new float[] { 0f, 0f, 1f, 0f, 0f },
				new float[] { 0f, 0f, 0f, 0.7f, 0f },
				new float[] { 0f, 0f, 0f, 0f, 1f }
			};
			ColorMatrix matrix = new ColorMatrix(newColorMatrix);
			ImageAttributes imageAttributes = new ImageAttributes();
			imageAttributes.SetColorMatrix(matrix);
			Bitmap source = ToBitmap(image);
			// The whole source is stretched onto the whole target bitmap.
			graphics.DrawImage(source, new Rectangle(0, 0, (int)width, (int)height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, imageAttributes);
			graphics.Flush();
			image.Image = ToMagickImage(bitmap);
		}

		/// <summary>
		/// Thin wrapper over PixelLabelConvert; RenderImage and BuildPixelPositions both go through
		/// it.
		/// </summary>
		public static Bitmap ToBitmap(IxtadorImage image)
		{
			return PixelLabelConvert.ConvertToBitmap(image);
		}

		/// <summary>
		/// Thin wrapper over BitmapConvert, used by RenderImage to store its result.
		/// </summary>
		public static MagickImage ToMagickImage(Bitmap bitmap)
		{
			return BitmapConvert.ConvertToMagickImage(bitmap);
		}

		/// <summary>
		/// Intersects the segment's XY path with the circle x² + y² = radius² around the axis and
		/// gives each hit the Z the segment has there. Outputs are written only on success; on a
		/// miss, first and second keep their values.
		/// </summary>
		private static bool IntersectCircle(IxtadorPoint start, IxtadorPoint end, double radius, ref IxtadorPoint first, ref IxtadorPoint second)
		{
			bool result = false;
			if (end.X != start.X)
			{
				// Writes y = slope·x + intercept; substituting into the circle gives (1 +
				// slope²)x² + 2·slope·intercept·x + intercept² − radius² = 0, whose quarter
				// discriminant is computed below. Example: slope 0, intercept 3 and radius 5 give
				// 16, so x = ±4.
				double slope = (end.Y - start.Y) / (end.X - start.X);
				double intercept = (end.X * start.Y - end.Y * start.X) / (end.X - start.X);
				double discriminant = -intercept * intercept + radius * radius * (1.0 + slope * slope);
				// A tangent line (zero discriminant) counts as a hit here, while the constant-X
				// branch below needs a positive value.
				if (discriminant >= 0.0)
				{
					result = true;
					double x = (-slope * intercept + Math.Sqrt(discriminant)) / (1.0 + slope * slope);
					double y = slope * x + intercept;
					double z = InterpolateZ(start, end, x, y);
					first = GeoHelper.Create((float)x, (float)y, (float)z);
					x = (-slope * intercept - Math.Sqrt(discriminant)) / (1.0 + slope * slope);
					y = slope * x + intercept;
					z = InterpolateZ(start, end, x, y);
					second = GeoHelper.Create((float)x, (float)y, (float)z);
				}
			}
			else
			{
				// Constant X: y = ±sqrt(radius² − x²).
				double x = start.X;
				double ySquared = radius * radius - x * x;
				if (ySquared > 0.0)
				{
					result = true;
					double y = Math.Sqrt(ySquared);
					double z = InterpolateZ(start, end, x, y);
					first = GeoHelper.Create((float)x, (float)y, (float)z);
					y = -Math.Sqrt(ySquared);
					z = InterpolateZ(start, end, x, y);
					second = GeoHelper.Create((float)x, (float)y, (float)z);
				}
			}
			return result;
		}

		/// <summary>
		/// Interpolates Z linearly along the segment by X, or by Y when X is constant; a segment of
		/// constant Z gives that Z.
		/// </summary>
		private static double InterpolateZ(IxtadorPoint start, IxtadorPoint end, double x, double y)
		{
			double result = 0.0;
			if (start.Z == end.Z)
			{
				result = start.Z;
			}
			else if (start.X != end.X)
			{
				result = start.Z + (end.Z - start.Z) * (x - start.X) / (end.X - start.X);
			}
			else
			{
				result = start.Z + (end.Z - start.Z) * (y - start.Y) / (end.Y - start.Y);
			}
			return result;
		}

		/// <summary>
		/// Inverse of RotateToAxis: rotates about X by minus the pitch, then about Y by the yaw,
		/// bringing a point from the axis frame back to the model's frame. Each Intersect overload
		/// uses the same axis for both calls.
		/// </summary>
		internal static void RotateFromAxis(double axisX, double axisY, double axisZ, IxtadorPoint point)
		{
			double yaw = Math.Atan2(axisX, axisZ);
			double pitch = Math.Atan2(axisY, Math.Sqrt(axisX * axisX + axisZ * axisZ));
			double cosYaw = Math.Cos(yaw);
			double sinYaw = Math.Sin(yaw);
			double cosPitch = Math.Cos(-pitch);
			double sinPitch = Math.Sin(-pitch);
			double x = point.X;
			double y = point.Y;
			double z = point.Z;
			point.X = (float)(cosYaw * x + sinYaw * sinPitch * y + sinYaw * cosPitch * z);
			point.Y = (float)(cosPitch * y - sinPitch * z);
			point.Z = (float)(-sinYaw * x + cosYaw * sinPitch * y + cosYaw * cosPitch * z);
		}

		/// <summary>
		/// Moves each node through its own Offset.
		/// </summary>
		private static void OffsetPolyline(float xOffset, float yOffset, IxtadorPolyline polyline)
		{
			foreach (IxtadorPoint ixtadorPoint in polyline.Nodes)
			{
				ixtadorPoint.Offset(xOffset, yOffset);
			}
		}

		/// <summary>
		/// Rotates only polyline shapes, node by node; other shapes are skipped, unlike in
		/// RotateShapes.
		/// </summary>
		public static void RotatePolylines(float angle, IList<IxtadorLayer> layers)
		{
			foreach (IxtadorLayer layer in layers)
			{
				foreach (IxtadorShape shape in layer.Shapes)
				{
					if (shape.ShapeType == IxtadorShapeType.Polyline)
					{
						RotatePolyline(angle, shape as IxtadorPolyline);
					}
				}
			}
		}

		/// <summary>
		/// Calls Rotate with the same angle on each node; the pivot is whatever IxtadorPoint.Rotate
		/// uses.
		/// </summary>
		private static void RotatePolyline(float angle, IxtadorPolyline polyline)
		{
			foreach (IxtadorPoint node in polyline.Nodes)
			{
				node.Rotate(angle);
			}
		}

		/// <summary>
		/// A line adds both of its end points to the box.
		/// </summary>
		private static void UpdateBounds(IxtadorLine line, IxtadorPoint leftBottom, IxtadorPoint rightTop)
		{
			UpdateBounds(line.StartPoint, leftBottom, rightTop);
			UpdateBounds(line.EndPoint, leftBottom, rightTop);
		}
	}
}
