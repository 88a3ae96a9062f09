/*
 * Builds a rotated PolylineShape from a polyline mark entity that describes a rectangle. The
 * getters read the entity live: corner, size, angle, winding, laser and hatch settings, fill and
 * outline options. AddShapeFromExtentionDLL takes its vertices from the entity's ListOfPoint3D,
 * not from Lower_Left, Width or Height. It scales each vertex and derives a center from two of
 * those points. It then rotates the shape about that center by the converted Angle and appends it
 * to the caller's collection.
 */
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using System;
using System.Collections.Generic;

namespace A
{
	internal class ConvertedRectangle : IShape
	{
		/// <summary>
		/// This is the only field; the constructor sets it, and the getters and the shape builder
		/// all read it at call time.
		/// </summary>
		private ScanMaster.Model.Entity.TargetDLL.PolylineMarkEntity source;

		public string Shape
		{
			get
			{
				try
				{
					// The shape name comes from EYJ, so it is the same for every instance.
					return EYJ.A(90530);
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<float> Lower_Left
		{
			get
			{
				try
				{
					return source.Lower_Left;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Width
		{
			get
			{
				try
				{
					return source.Width;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Height
		{
			get
			{
				try
				{
					return source.Height;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float Angle
		{
			get
			{
				try
				{
					return source.Angle;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public bool Is_Clockwise
		{
			get
			{
				try
				{
					return source.Is_Clockwise;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public LaserProperties Laser_Properties
		{
			get
			{
				try
				{
					return source.Laser_Properties;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public List<WinMarkProConverter.Tools.LinePattern> Hatch_Patterns
		{
			get
			{
				try
				{
					return source.Hatch_Patterns;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int PolylineFilled
		{
			get
			{
				try
				{
					return source.PolylineFilled;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float HatchBaseAngle
		{
			get
			{
				try
				{
					return source.HatchBaseAngle;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float HatchSeparation
		{
			get
			{
				try
				{
					return source.HatchSeparation;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float HatchOffset
		{
			get
			{
				try
				{
					return source.HatchOffset;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int HatchNumber
		{
			get
			{
				try
				{
					return source.HatchNumber;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float HatchStepAngle
		{
			get
			{
				try
				{
					return source.HatchStepAngle;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public int PolylineMarkOutline
		{
			get
			{
				try
				{
					return source.PolylineMarkOutline;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		public float PolylineOutlinePower
		{
			get
			{
				try
				{
					return source.PolylineOutlinePower;
				}
				catch (Exception ex)
				{
					EZJ.A(ex, this);
					throw;
				}
			}
		}

		/// <summary>
		/// The entity is stored without a null check, so a null fails only when a getter or the
		/// shape builder reads it.
		/// </summary>
		public ConvertedRectangle(ScanMaster.Model.Entity.TargetDLL.PolylineMarkEntity source)
		{
			this.source = source;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			// These are declared before the try so that the catch can pass their current values to
			// EZJ.G.
			float unitScale = default(float);
			PolylineShape polylineShape = null;
			float centerX = default(float);
			float centerY = default(float);
			List<Point3D>.Enumerator enumerator = default(List<Point3D>.Enumerator);
			Point3D current = default(Point3D);
			try
			{
				unitScale = FYJ.egw(33843);
				polylineShape = new PolylineShape();
				// The closed flag is a fixed FYJ integer, where any nonzero value means closed; it
				// does not come from the entity.
				polylineShape.Closed = FYJ.A(33847) != 0;
				// Vertices are added in list order. ListOfPoint3D must also contain the points
				// indexed below, or the center lookup throws.
				enumerator = source.ListOfPoint3D.GetEnumerator();
				while (enumerator.MoveNext())
				{
					current = enumerator.Current;
					polylineShape.AddVertex(new Point3D(current.X * unitScale, current.Y * unitScale, current.Z * unitScale));
				}
				// centerX is the sum of the X values of two chosen points, scaled and then divided
				// by an FYJ value. For example, X values of 0 and 10, a scale of 1 and a divisor
				// of 2 give 5.
				centerX = (source.ListOfPoint3D[FYJ.A(33851)].X + source.ListOfPoint3D[FYJ.A(33855)].X) * unitScale / FYJ.egw(33859);
				// centerY is found the same way from its own pair of indices. Both centers are
				// already scaled, so the rotation that follows turns the scaled vertices about
				// (centerX, centerY, an FYJ Z value). The rotation angle is Angle multiplied by
				// one FYJ value and divided by another.
				centerY = (source.ListOfPoint3D[FYJ.A(33863)].Y + source.ListOfPoint3D[FYJ.A(33867)].Y) * unitScale / FYJ.egw(33871);
				((ScanShape)polylineShape).Rotate(Angle * FYJ.egw(33875) / FYJ.egw(33879), new Point3D(centerX, centerY, FYJ.egw(33883)));
				// The shape is added only after the rotation succeeds, so a failure leaves the
				// caller's collection unchanged.
				iShapeBase.Add(polylineShape);
			}
			catch (Exception ex)
			{
				EZJ.G(ex, this, iShapeBase, unitScale, polylineShape, centerX, centerY, enumerator, current);
				throw;
			}
		}
	}
}
