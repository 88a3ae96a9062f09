/*
 * Backs the property page for circle shapes, editing the center X, Y and Z, the radius and the
 * direction of each selected shape treated as an IxtadorEllipticalArc. Each public property hands
 * a per-shape getter or setter delegate to base-class helpers and, on success, copies the value
 * into the property store. Radius maps to the arc's MajorLength, and the direction is flipped by
 * negating SweepAngle. For a shape that is not an IxtadorEllipticalArc, the as-cast yields null,
 * so the accessors throw NullReferenceException, which is logged and rethrown.
 */
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using A;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	[DataTemplateViewAttribute(typeof(CirclePropertyPage))]
	class CirclePropertyPageVM : TwoDShapePropertyPageVM
	{
		public CirclePropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService propertyPageService)
			: base(shapeList, propertyPageService)
		{
		}

		public float? CenterX
		{
			get
			{
				try
				{
					float? result = GetFloatPropertyValue(GetCenterX);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// A null value is ignored; the nullable getters can produce one. A value is
					// stored only if it passes location validation and the base helper applies it,
					// and then the reference-position display is refreshed.
					if (value.HasValue)
					{
						if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetCenterX, value.Value))
						{
							SetToStore(() => CenterX, value);
							UpdateReferencePositionUI();
						}
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public float? CenterY
		{
			get
			{
				try
				{
					float? result = GetFloatPropertyValue(GetCenterY);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value.HasValue)
					{
						if (ValidateLocationProperty(value.Value) && SetFloatPropertyValue(SetCenterY, value.Value))
						{
							SetToStore(() => CenterY, value);
							UpdateReferencePositionUI();
						}
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public float? CenterZ
		{
			get
			{
				try
				{
					float? result = GetFloatPropertyValue(GetCenterZ);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value.HasValue)
					{
						// Unlike CenterX and CenterY, a Z change does not refresh the
						// reference-position display.
						if (ValidateLocationProperty(value.Value))
						{
							if (SetFloatPropertyValue(SetCenterZ, value.Value))
							{
								SetToStore(() => CenterZ, value);
							}
						}
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public float? Radius
		{
			get
			{
				try
				{
					float? result = GetFloatPropertyValue(GetRadius);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (value.HasValue)
					{
						// The radius is checked as a length, not as a location. Like the X and Y
						// center setters, it refreshes the reference-position display.
						if (ValidateLengthProperty(value.Value) && SetFloatPropertyValue(SetRadius, value.Value))
						{
							SetToStore(() => Radius, value);
							UpdateReferencePositionUI();
						}
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		public bool? IsClockwise
		{
			get
			{
				try
				{
					bool? result = GetBoolPropertyValue(IsArcClockwise);
					return result;
				}
				catch (Exception ex)
				{
					ZWK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					// The nullable value goes to the helper unchanged, and the store is written
					// only when the helper returns true.
					if (SetBoolPropertyValue(SetClockwise, value))
					{
						SetToStore(() => IsClockwise, value);
					}
				}
				catch (Exception ex)
				{
					ZWK.D(ex, this, value);
					throw;
				}
			}
		}

		float GetCenterX(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorEllipticalArc).CenterPoint.X;
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		void SetCenterX(IxtadorShape shape, float centerX)
		{
			try
			{
				(shape as IxtadorEllipticalArc).CenterPoint.X = centerX;
			}
			catch (Exception ex)
			{
				ZWK.B(ex, this, shape, centerX);
				throw;
			}
		}

		float GetCenterY(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorEllipticalArc).CenterPoint.Y;
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		void SetCenterY(IxtadorShape shape, float centerY)
		{
			try
			{
				(shape as IxtadorEllipticalArc).CenterPoint.Y = centerY;
			}
			catch (Exception ex)
			{
				ZWK.B(ex, this, shape, centerY);
				throw;
			}
		}

		float GetCenterZ(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorEllipticalArc).CenterPoint.Z;
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		void SetCenterZ(IxtadorShape shape, float centerZ)
		{
			try
			{
				(shape as IxtadorEllipticalArc).CenterPoint.Z = centerZ;
			}
			catch (Exception ex)
			{
				ZWK.B(ex, this, shape, centerZ);
				throw;
			}
		}

		float GetRadius(IxtadorShape shape)
		{
			try
			{
				// The radius is read from MajorLength, and SetRadius writes the same field.
				return (shape as IxtadorEllipticalArc).MajorLength;
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		void SetRadius(IxtadorShape shape, float radius)
		{
			try
			{
				(shape as IxtadorEllipticalArc).MajorLength = radius;
			}
			catch (Exception ex)
			{
				ZWK.B(ex, this, shape, radius);
				throw;
			}
		}

		void SetClockwise(IxtadorShape shape, bool clockwise)
		{
			IxtadorEllipticalArc arc = default(IxtadorEllipticalArc);
			float sweepAngle = default(float);
			try
			{
				arc = shape as IxtadorEllipticalArc;
				sweepAngle = arc.SweepAngle;
				// The XOR is true only when the requested direction differs from the current one;
				// then the sweep is negated, otherwise it is kept. For example, an arc reported
				// clockwise with sweep 90 becomes -90 when false is requested, and stays 90 when
				// true is requested.
				arc.SweepAngle = (!(clockwise ^ TwoDShapePropertyPageVM.IsEllipticalArcClockwise(arc))) ? sweepAngle : (-sweepAngle);
			}
			catch (Exception ex)
			{
				ZWK.C(ex, this, shape, clockwise, arc, sweepAngle);
				throw;
			}
		}

		bool IsArcClockwise(IxtadorShape shape)
		{
			try
			{
				return TwoDShapePropertyPageVM.IsEllipticalArcClockwise(shape as IxtadorEllipticalArc);
			}
			catch (Exception ex)
			{
				ZWK.D(ex, this, shape);
				throw;
			}
		}

		protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
		{
			try
			{
				// A change of reference position re-raises only the three center properties;
				// Radius and IsClockwise are not raised again.
				RaisePropertyChanged(() => CenterX);
				RaisePropertyChanged(() => CenterY);
				RaisePropertyChanged(() => CenterZ);
			}
			catch (Exception ex)
			{
				ZWK.A(ex, this);
				throw;
			}
		}
	}
}
