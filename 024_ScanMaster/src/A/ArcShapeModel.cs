/*
 * Wraps an ArcEntity from the WinMarkPro converter and exposes its fields as IShape properties,
 * deriving the hatch, array and flag values from the entity's settings. Every getter reads the
 * wrapped entity when it is called, so the model keeps no separate copy of those values. Each
 * accessor passes any exception to a QPK method, along with this instance and any partial result,
 * and then rethrows it, so callers still see the original failure. AddShapeFromExtentionDLL is the
 * export step: it scales the centre and radius, converts both angles and appends a new ArcShape to
 * the caller's collection.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;
using ScanMaster.ViewModel.WinMarkProConverter.Variables;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;

namespace A
{
	/// <summary>
	/// The entity is stored by the constructor without a null check, and nothing else assigns it.
	/// With a null entity, every getter that reads it throws a NullReferenceException; Shape does
	/// not read it.
	/// </summary>
	internal class ArcShapeModel : IShape
	{
		private ScanMaster.ViewModel.WinMarkProConverter.ArcEntity arcData;

		public LaserMarkParameters LaserProperties
		{
			get
			{
				try
				{
					// Builds a new LaserMarkParameters on every read from the entity's property
					// holder and its outline power, so two reads return two distinct objects.
					return new LaserMarkParameters(arcData.LaserPropertyHolder, arcData.ArcOutlinePower);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public string Shape
		{
			get
			{
				try
				{
					// Does not depend on the entity: the text comes from QOK.A with a constant
					// argument.
					return QOK.A(109148);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public List<float> Center
		{
			get
			{
				try
				{
					return arcData.Center;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float Radius
		{
			get
			{
				try
				{
					return arcData.Radius;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float Start_Angle
		{
			get
			{
				try
				{
					return arcData.Start_Angle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float Sweep_Angle
		{
			get
			{
				try
				{
					return arcData.Sweep_Angle;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public global::ScanMaster.ViewModel.WinMarkProConverter.Variables.LaserProperties Laser_Properties
		{
			get
			{
				try
				{
					return arcData.Laser_Properties;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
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
					return arcData.Hatch_Patterns;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float HatchSpacing
		{
			get
			{
				try
				{
					// Float division by the entity's Resolution, so a higher resolution gives a
					// proportionally smaller spacing. A Resolution of zero yields an infinite or
					// NaN spacing instead of throwing.
					return (float)ROK.esw(38135) / arcData.Resolution;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float HatchPatternAngle
		{
			get
			{
				float result = default(float);
				try
				{
					// Starts from one constant angle and switches to a second one only when
					// RasterScanDir equals the compared value. The result is declared outside the
					// try so the catch can report whichever value was reached.
					result = (float)ROK.esw(38139);
					if (arcData.RasterScanDir == ROK.A(38143))
					{
						result = (float)ROK.esw(38147);
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public HatchLineStyle HatchPattrenLineStyle
		{
			get
			{
				HatchLineStyle result = default(HatchLineStyle);
				try
				{
					// Same two-way choice as the angle, this time keyed on BiDirectionalRaster:
					// one style by default, the other only on an exact match.
					result = (HatchLineStyle)ROK.A(38151);
					if (arcData.BiDirectionalRaster == ROK.A(38155))
					{
						result = (HatchLineStyle)ROK.A(38159);
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public bool IsHatched
		{
			get
			{
				try
				{
					// True only when ArcFilled equals the compared value; any other value means
					// the arc is treated as unfilled.
					return arcData.ArcFilled == ROK.A(38163);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public virtual HatchPattern HatchPattern
		{
			get
			{
				HatchPattern result = default(HatchPattern);
				try
				{
					// Returns null for an unfilled arc. Otherwise it builds a new HatchPatternLine
					// from the three getters above on each read, so changes to the entity show up
					// on the next read.
					result = null;
					if (IsHatched)
					{
						result = new HatchPatternLine
						{
							Spacing = HatchSpacing,
							Angle = HatchPatternAngle,
							LineStyle = HatchPattrenLineStyle
						};
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public int RowCount
		{
			get
			{
				try
				{
					return arcData.ArrayRows;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public int ColumnCount
		{
			get
			{
				try
				{
					return arcData.ArrayColumns;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float ArrayAngle
		{
			get
			{
				try
				{
					// Negates the entity's angle before applying the ratio of two constants. If
					// the ratio is positive, an entity angle of 30 comes out negative.
					// DataMatrixShapeModel.ArrayAngle uses the same sign flip.
					return (0f - arcData.ArrayAngle) * (float)ROK.esw(38167) / (float)ROK.esw(38171);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float ColumnOffset
		{
			get
			{
				try
				{
					return arcData.ColumnSpacing;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float RowOffset
		{
			get
			{
				try
				{
					// Only the row spacing is negated, so rows step opposite to the entity's sign
					// while columns keep it. For example, a RowSpacing of 5 gives a RowOffset of
					// -5.
					return 0f - arcData.RowSpacing;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public IxtadorShapeFlags ArrayShapeFlag
		{
			get
			{
				IxtadorShapeFlags result = default(IxtadorShapeFlags);
				try
				{
					// Begins from a base flag and ORs in one extra bit for each of ShowArrayShape
					// and MarkArrayShape that differs from its compared value, so both bits can be
					// set together.
					result = (IxtadorShapeFlags)ROK.A(38175);
					if (arcData.ShowArrayShape != ROK.A(38179))
					{
						result |= (IxtadorShapeFlags)ROK.A(38183);
					}
					if (arcData.MarkArrayShape != ROK.A(38187))
					{
						result |= (IxtadorShapeFlags)ROK.A(38191);
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public IxtadorShapeFlags ShapeFlag
		{
			get
			{
				IxtadorShapeFlags result = default(IxtadorShapeFlags);
				try
				{
					// Only the outline setting contributes to this flag.
					result = (IxtadorShapeFlags)ROK.A(38195);
					if (arcData.ArcMarkOutline != ROK.A(38199))
					{
						result |= (IxtadorShapeFlags)ROK.A(38203);
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public IxtadorShapeFlags HatchShapeFlag
		{
			get
			{
				IxtadorShapeFlags result = default(IxtadorShapeFlags);
				try
				{
					// Keyed on MarkObject rather than on ArcFilled, so this flag is independent of
					// IsHatched.
					result = (IxtadorShapeFlags)ROK.A(38207);
					if (arcData.MarkObject != ROK.A(38211))
					{
						result |= (IxtadorShapeFlags)ROK.A(38215);
					}
					return result;
				}
				catch (Exception ex)
				{
					QPK.D(ex, (object)this, (object)result);
					throw;
				}
			}
		}

		public ArcShapeModel(ScanMaster.ViewModel.WinMarkProConverter.ArcEntity arcData)
		{
			this.arcData = arcData;
		}

		public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
		{
			float num = default(float);
			float num2 = default(float);
			float num3 = default(float);
			float num4 = default(float);
			ArcShape arcShape = default(ArcShape);
			try
			{
				// A single factor scales all three centre coordinates and the radius so they stay
				// consistent, while each angle uses its own constant ratio. Center must hold an
				// entry at every index read here, or the List indexer throws
				// ArgumentOutOfRangeException.
				num = ROK.esw(38219);
				num2 = Center[ROK.A(38223)] * num;
				num3 = Center[ROK.A(38227)] * num;
				num4 = Center[ROK.A(38231)] * num;
				arcShape = new ArcShape();
				arcShape.CenterPoint = new Point3D(num2, num3, num4);
				arcShape.Radius = Radius * num;
				arcShape.StartAngle = Start_Angle * (float)ROK.esw(38235) / (float)ROK.esw(38239);
				arcShape.SweepAngle = Sweep_Angle * (float)ROK.esw(38243) / (float)ROK.esw(38247);
				// Add is the last step, so a failure in any earlier conversion leaves the caller's
				// collection unchanged.
				iShapeBase.Add(arcShape);
			}
			catch (Exception ex)
			{
				QPK.D(ex, (object)this, (object)iShapeBase, (object)num, (object)num2, (object)num3, (object)num4, (object)arcShape);
				throw;
			}
		}
	}
}
