/*
 * Extension methods that read and write per-shape settings on an IxtadorShape: maximum
 * segmentation error, cutter compensation, LILO and laser properties, a Z height, and arbitrary
 * named values. Each setter follows one pattern: create a PropertyExtender on the shape if it has
 * none, then call SetProperty when the key is already registered or RegisterProperty when it is
 * not. Getters never create an extender and fall back to null, default(T) or a computed value when
 * the key is absent. Z lives in the shape's own geometry for the shape types handled in the
 * switches and in the extender for every other type, so GetZ, SetZ and ShiftZ must keep matching
 * cases. Every method hands its locals to a QPK method in its catch and then rethrows.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;

namespace A
{
    internal static class ShapeExtenderExtensions
	{
		/// <summary>
		/// Returns the value stored under QOK.A(81850) when the extender has it; otherwise derives
		/// one from the diagonal of the bounding rectangle, scaled by ROK.esw(56679). For a 3 by 4
		/// boundary the diagonal is sqrt(9 + 16) = 5, so the result is 5 times that factor. The
		/// derived value is not stored, so it is recomputed on every call and follows later
		/// geometry changes.
		/// </summary>
		public static float GetMaximumSegmentationError(this IxtadorShape shape)
		{
			// Declared before the try so the catch can pass the rectangle to QPK.D, still null if
			// the failure came before it was created.
			IxtadorRectangle ixtadorRectangle = null;
			try
			{
				if (shape.Extender != null)
				{
					if (shape.Extender.IsPropertyRegistered(QOK.A(81850)))
					{
						return shape.Extender.GetProperty<float>(QOK.A(81850));
					}
				}
				ixtadorRectangle = new IxtadorRectangle();
				// Boundary receives the rectangle, and its Height and Width are read only
				// afterwards, so the rectangle must exist before this call.
				shape.Boundary(ixtadorRectangle);
				return (float)Math.Sqrt((double)(ixtadorRectangle.Height * ixtadorRectangle.Height + ixtadorRectangle.Width * ixtadorRectangle.Width)) * ROK.esw(56679);
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, ixtadorRectangle);
				throw;
			}
		}

		/// <summary>
		/// Returns the compensation stored under QOK.A(158314), or null when the shape has no
		/// extender or the key is not registered; no extender is created.
		/// </summary>
		public static CutterCompensationProperties GetCutterCompensation(this IxtadorShape shape)
		{
			CutterCompensationProperties cutterCompensationProperties = null;
			try
			{
				cutterCompensationProperties = null;
				if (shape.Extender != null)
				{
                    if (shape.Extender.IsPropertyRegistered(QOK.A(158314)))
                    {
						cutterCompensationProperties = shape.Extender.GetProperty<CutterCompensationProperties>(QOK.A(158314));
					}
				}
				return cutterCompensationProperties;
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, cutterCompensationProperties);
				throw;
			}
		}

		/// <summary>
		/// Stores the value that GetMaximumSegmentationError checks before its diagonal fallback,
		/// so once it is set the boundary-based value is no longer used for this shape.
		/// </summary>
		public static void SetMaximumSegmentationError(this IxtadorShape shape, float value)
		{
			try
			{
				if (shape.Extender != null)
				{
					if (shape.Extender.IsPropertyRegistered(QOK.A(81850)))
					{
						shape.Extender.SetProperty(QOK.A(81850), value);
					}
					else
					{
						shape.Extender.RegisterProperty(QOK.A(81850), value);
					}
				}
				else
				{
					shape.Extender = new PropertyExtender();
					shape.Extender.RegisterProperty(QOK.A(81850), value);
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, value);
				throw;
			}
		}

		public static void SetCutterCompensation(this IxtadorShape shape, CutterCompensationProperties properties)
		{
			try
			{
                // A null argument is ignored rather than stored, so this method cannot remove
                // compensation that is already registered.
                if (properties != null)
                {
					if (shape.Extender != null)
					{
                        if (shape.Extender.IsPropertyRegistered(QOK.A(158314)))
                        {
							shape.Extender.SetProperty(QOK.A(158314), properties);
						}
						else
						{
							shape.Extender.RegisterProperty(QOK.A(158314), properties);
						}
					}
					else
					{
						shape.Extender = new PropertyExtender();
						shape.Extender.RegisterProperty(QOK.A(158314), properties);
					}
				}
            }
			catch (Exception ex)
			{
				QPK.D(ex, shape, properties);
				throw;
			}
		}

		/// <summary>
		/// Returns a Z height taken from one representative point of the shape's geometry, chosen
		/// by shape type; types without a case read the extender key QOK.A(82505). When nothing
		/// applies, the result stays at the starting value ROK.esw(56683).
		/// </summary>
		public static float GetZ(this IxtadorShape shape)
		{
			// Locals are declared before the try so QPK.C in the catch receives whatever they held
			// when the failure happened.
			float num = 0f;
			IxtadorPolyline ixtadorPolyline = null;
			IxtadorBezierPath ixtadorBezierPath = null;
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			try
			{
				num = ROK.esw(56683);
				shapeType = shape.ShapeType;
				// The shape type is offset by ROK.A(56687) before matching, so the case labels are
				// relative to it; SetZ and ShiftZ use their own ROK.A offsets with the same
				// labels.
				switch ((int)shapeType - ROK.A(56687))
				{
				case 3:
					// Only the start point is read; SetZ gives both ends the same Z, but a line
					// whose ends differ reports the start's height.
					num = (shape as IxtadorLine).StartPoint.Z;
					break;
				case 1:
				{
					ixtadorPolyline = shape as IxtadorPolyline;
					// The vertex is read only when Count exceeds ROK.A(56691); otherwise num keeps
					// its starting value.
					if (ixtadorPolyline.Vertices.Count > ROK.A(56691))
					{
						num = ixtadorPolyline.Vertices[ROK.A(56695)].Z;
					}
					break;
				}
				case 6:
				{
					ixtadorBezierPath = shape as IxtadorBezierPath;
					if (ixtadorBezierPath.ControlPoints.Count > ROK.A(56699))
					{
						num = ixtadorBezierPath.ControlPoints[ROK.A(56703)].Z;
					}
					break;
				}
				case 2:
					num = (shape as IxtadorEllipticalArc).CenterPoint.Z;
					break;
				case 0:
					num = (shape as IxtadorDot).Z;
					break;
				case 11:
					num = (shape as IxtadorSpiral).CenterPoint.Z;
					break;
				case 14:
					num = (shape as IxtadorBarcode).Location.Z;
					break;
				case 9:
					num = (shape as IxtadorText).Location.Z;
					break;
				case 17:
					num = (shape as IxtadorPolarArray).Center.Z;
					break;
				case 4:
					num = (shape as IxtadorImage).Location.Z;
					break;
				case 13:
					num = (shape as IxtadorLogo).Location.Z;
					break;
				case 5:
					num = (shape as IxtadorPath).StartPointOfPath.Z;
					break;
				// Shape types without a case keep their height only in the extender, under the
				// same key that SetZ and ShiftZ write.
				default:
					if (shape.Extender != null)
					{
						if (shape.Extender.IsPropertyRegistered(QOK.A(82505)))
						{
							num = shape.Extender.GetProperty<float>(QOK.A(82505));
						}
					}
					break;
				}
			}
			catch (Exception ex)
			{
				QPK.C(ex, shape, num, ixtadorPolyline, ixtadorBezierPath, shapeType);
				throw;
			}
			return num;
		}

		/// <summary>
		/// Writes the height into geometry for each handled shape type, setting every point that
		/// carries Z for lines, polylines and Bezier paths but only the anchor point for the
		/// others. All other types store it under QOK.A(82505) in the extender, which is created
		/// when absent.
		/// </summary>
		public static void SetZ(this IxtadorShape shape, float value)
		{
			IxtadorPoint ixtadorPoint = null;
			IxtadorPoint ixtadorPoint2 = null;
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			List<IxtadorPoint>.Enumerator enumerator = default(List<IxtadorPoint>.Enumerator);
			IEnumerator<IxtadorPoint> enumerator2 = null;
			IxtadorBarcode ixtadorBarcode = null;
			IxtadorPoint location = null;
			try
			{
				shapeType = shape.ShapeType;
				switch ((int)shapeType - ROK.A(56707))
				{
				case 3:
					(shape as IxtadorLine).StartPoint.Z = value;
					(shape as IxtadorLine).EndPoint.Z = value;
					return;
				case 1:
					// Points are changed in place through the enumerator; the list itself is not
					// modified, so the enumeration is not disturbed.
					using (enumerator = (shape as IxtadorPolyline).Vertices.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							enumerator.Current.Z = value;
						}
					}
					break;
				case 6:
					using (enumerator2 = (shape as IxtadorBezierPath).ControlPoints.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							enumerator2.Current.Z = value;
						}
					}
					break;
				case 2:
					(shape as IxtadorEllipticalArc).CenterPoint.Z = value;
					return;
				case 0:
					(shape as IxtadorDot).Z = value;
					return;
				case 11:
					(shape as IxtadorSpiral).CenterPoint.Z = value;
					return;
				case 14:
				{
					ixtadorBarcode = shape as IxtadorBarcode;
					// The barcode gets a newly built point assigned to Location instead of having
					// the Z of its current Location edited.
					location = new IxtadorPoint(ixtadorBarcode.Location.X, ixtadorBarcode.Location.Y, value);
					ixtadorBarcode.Location = location;
					return;
				}
				case 9:
				{
					IxtadorText ixtadorText = shape as IxtadorText;
					// Text and logo locations are turned into a point with ToIxtadorPoint, edited,
					// and written back through SetLocation rather than edited in place.
					ixtadorPoint = (shape as IxtadorText).Location.ToIxtadorPoint();
					ixtadorPoint.Z = value;
					ixtadorText.SetLocation(ixtadorPoint);
					return;
				}
				case 17:
					(shape as IxtadorPolarArray).Center.Z = value;
					return;
				case 4:
					(shape as IxtadorImage).Location.Z = value;
					return;
				case 13:
				{
					IxtadorLogo ixtadorLogo = shape as IxtadorLogo;
					ixtadorPoint2 = (shape as IxtadorLogo).Location.ToIxtadorPoint();
					ixtadorPoint2.Z = value;
					ixtadorLogo.SetLocation(ixtadorPoint2);
					return;
				}
				case 5:
					(shape as IxtadorPath).StartPointOfPath.Z = value;
					return;
				default:
					if (shape.Extender != null)
					{
						if (shape.Extender.IsPropertyRegistered(QOK.A(82505)))
						{
							shape.Extender.SetProperty(QOK.A(82505), value);
						}
						else
						{
							shape.Extender.RegisterProperty(QOK.A(82505), value);
						}
					}
					else
					{
						shape.Extender = new PropertyExtender();
						shape.Extender.RegisterProperty(QOK.A(82505), value);
					}
					break;
				}
			}
			catch (Exception ex)
			{
				QPK.E(ex, shape, value, ixtadorPoint, ixtadorPoint2, shapeType, enumerator, enumerator2, ixtadorBarcode, location);
				throw;
			}
		}

		/// <summary>
		/// Adds offset to every Z that SetZ would write, so relative heights within a shape are
		/// preserved: a line from Z 1 to Z 3 shifted by 2 ends at Z 3 and Z 5.
		/// </summary>
		public static void ShiftZ(this IxtadorShape shape, float offset)
		{
			IxtadorPoint ixtadorPoint = null;
			IxtadorPoint ixtadorPoint2 = null;
			IxtadorShapeType shapeType = default(IxtadorShapeType);
			List<IxtadorPoint>.Enumerator enumerator = default(List<IxtadorPoint>.Enumerator);
			IEnumerator<IxtadorPoint> enumerator2 = null;
			IxtadorBarcode ixtadorBarcode = null;
			IxtadorPoint location = null;
			float num = 0f;
			try
			{
				shapeType = shape.ShapeType;
				switch ((int)shapeType - ROK.A(56711))
				{
				case 3:
					(shape as IxtadorLine).StartPoint.Z += offset;
					(shape as IxtadorLine).EndPoint.Z += offset;
					return;
				case 1:
					using (enumerator = (shape as IxtadorPolyline).Vertices.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							enumerator.Current.Z += offset;
						}
					}
					break;
				case 6:
					using (enumerator2 = (shape as IxtadorBezierPath).ControlPoints.GetEnumerator())
					{
						while (enumerator2.MoveNext())
						{
							enumerator2.Current.Z += offset;
						}
					}
					break;
				case 2:
					(shape as IxtadorEllipticalArc).CenterPoint.Z += offset;
					return;
				case 0:
					(shape as IxtadorDot).Z += offset;
					return;
				case 11:
					(shape as IxtadorSpiral).CenterPoint.Z += offset;
					return;
				case 14:
				{
					ixtadorBarcode = shape as IxtadorBarcode;
					// Adds the offset to the current barcode Z and replaces Location, matching how
					// SetZ handles this type.
					location = new IxtadorPoint(ixtadorBarcode.Location.X, ixtadorBarcode.Location.Y, ixtadorBarcode.Location.Z + offset);
					ixtadorBarcode.Location = location;
					return;
				}
				case 9:
				{
					IxtadorText ixtadorText = shape as IxtadorText;
					ixtadorPoint = (shape as IxtadorText).Location.ToIxtadorPoint();
					ixtadorPoint.Z += offset;
					ixtadorText.SetLocation(ixtadorPoint);
					return;
				}
				case 17:
					(shape as IxtadorPolarArray).Center.Z += offset;
					return;
				case 4:
					(shape as IxtadorImage).Location.Z += offset;
					return;
				case 13:
				{
					IxtadorLogo ixtadorLogo = shape as IxtadorLogo;
					ixtadorPoint2 = (shape as IxtadorLogo).Location.ToIxtadorPoint();
					ixtadorPoint2.Z += offset;
					ixtadorLogo.SetLocation(ixtadorPoint2);
					return;
				}
				case 5:
					(shape as IxtadorPath).StartPointOfPath.Z += offset;
					return;
				default:
				{
					// Reads the current height through GetZ first so a shape with no stored height is
					// shifted from GetZ's starting value rather than from zero.
					num = ShapeExtenderExtensions.GetZ(shape) + offset;
					// With 2 stored and an offset of 0.5, 2.5 is written back under the same key
					// that GetZ reads.
					if (shape.Extender != null)
					{
						if (shape.Extender.IsPropertyRegistered(QOK.A(82505)))
						{
							shape.Extender.SetProperty(QOK.A(82505), num);
						}
						else
						{
							shape.Extender.RegisterProperty(QOK.A(82505), num);
						}
					}
					else
					{
						shape.Extender = new PropertyExtender();
						shape.Extender.RegisterProperty(QOK.A(82505), num);
					}
					return;
				}
				}
			}
			catch (Exception ex)
			{
				QPK.H(ex, shape, offset, ixtadorPoint, ixtadorPoint2, shapeType, enumerator, enumerator2, ixtadorBarcode, location, num);
				throw;
			}
		}

		/// <summary>
		/// Checks for a key without creating an extender; when the shape has none, the answer is
		/// ROK.A(56715) != 0 instead of a registry lookup.
		/// </summary>
		public static bool HasExtenderProperty(this IxtadorShape shape, string propertyName)
		{
			try
			{
				if (shape.Extender != null)
				{
					return shape.Extender.IsPropertyRegistered(propertyName);
				}
				return ROK.A(56715) != 0;
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, propertyName);
				throw;
			}
		}

		/// <summary>
		/// Generic form of the register-or-set pattern used by the typed setters; unlike
		/// SetCutterCompensation it stores a null value as given.
		/// </summary>
		public static void SetExtenderProperty(this IxtadorShape shape, string propertyName, object value)
		{
			try
			{
				if (shape.Extender == null)
				{
					shape.Extender = new PropertyExtender();
				}
				if (shape.Extender.IsPropertyRegistered(propertyName))
				{
					shape.Extender.SetProperty(propertyName, value);
				}
				else
				{
					shape.Extender.RegisterProperty(propertyName, value);
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, shape, propertyName, value);
				throw;
			}
		}

		/// <summary>
		/// Returns default(T) when the extender or key is missing, for example 0 for float or null
		/// for a class. Otherwise the stored object is cast to T; a boxed value of another type,
		/// such as a float read as double, throws InvalidCastException, which the catch rethrows
		/// after QPK.B.
		/// </summary>
		public static T GetExtenderProperty<T>(this IxtadorShape shape, string propertyName)
		{
			T result = default(T);
			try
			{
				if (shape.Extender == null || !shape.Extender.IsPropertyRegistered(propertyName))
				{
					result = default(T);
				}
				else
				{
					result = (T)((object)shape.Extender.GetProperty(propertyName));
				}
			}
			catch (Exception ex)
			{
				QPK.B(ex, shape, propertyName, result);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Returns the LILO properties stored under QOK.A(84401), or null when they are absent; no
		/// extender is created.
		/// </summary>
		public static LILOProperties GetLILOProperties(this IxtadorShape shape)
		{
			LILOProperties liloproperties = null;
			try
			{
				liloproperties = null;
				if (shape.Extender != null)
				{
                    if (shape.Extender.IsPropertyRegistered(QOK.A(84401)))
                    {
						liloproperties = shape.Extender.GetProperty<LILOProperties>(QOK.A(84401));
					}
				}
				return liloproperties;
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, liloproperties);
				throw;
			}
		}

		/// <summary>
		/// Stores under LaserProperties.LaserPropertiesPropertyName, the key GetLaserProperties
		/// reads; a null argument is stored as is, unlike in SetCutterCompensation.
		/// </summary>
		public static void SetLaserProperties(this IxtadorShape shape, LaserProperties properties)
		{
			try
			{
				if (shape.Extender != null)
				{
					if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
					{
						shape.Extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, properties);
					}
					else
					{
						shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, properties);
					}
				}
				else
				{
					shape.Extender = new PropertyExtender();
					shape.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, properties);
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, properties);
				throw;
			}
		}

		/// <summary>
		/// Returns null when there is no extender or no laser entry, so callers must handle a shape
		/// that never went through SetLaserProperties.
		/// </summary>
		public static LaserProperties GetLaserProperties(this IxtadorShape shape)
		{
			LaserProperties laserProperties = null;
			try
			{
				laserProperties = null;
				if (shape.Extender != null)
				{
                    if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                    {
						laserProperties = shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
					}
				}
				return laserProperties;
			}
			catch (Exception ex)
			{
				QPK.D(ex, shape, laserProperties);
				throw;
			}
		}
	}
}
